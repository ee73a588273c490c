/*
 * Bit flags that choose which data a reset covers; values can be combined with bitwise OR.
 */
using System;

namespace BriviVik.Common
{

    //数据重置的范围
    [Flags]
    public enum EResetDataFlag
    {
        None = 0X0000,
        Trade_AccountConfig =  0X0001,
        Trade_AccountRecord =  0X0002,
        Trade_TriggerData   =  0X0004,
        Basic_GoodsAndTacticDB = 0X0008,
        Basic_MulitOptimizeData = 0X0010,

        /// <summary>
        /// All is 0xFFFF, so it includes every flag defined above.
        /// </summary>
        All = 0XFFFF,
    }
}
