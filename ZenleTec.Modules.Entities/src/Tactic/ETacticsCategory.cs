/*
 * Tactic category: function 0 or formula 1, with labels.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticsCategory
    {
        [EnumDescription("函数")]
        Func = 0,
        [EnumDescription("公式")]
        Formular = 1,
    }
}
