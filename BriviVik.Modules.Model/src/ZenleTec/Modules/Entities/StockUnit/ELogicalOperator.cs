/*
 * Chooses how two result sets combine: intersection for And, union for Or.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StockUnit
{
    [Serializable]
    public enum ELogicalOperator
    {
        [EnumDescription("")]
        None,
        [EnumDescription("交集")]
        And,
        [EnumDescription("并集")]
        Or
    }
}
