/*
 * Bit flags, so Goods and Tactics can be combined as value 3.
 */
using System;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 股票树的数据类型
    /// </summary>
    [Flags]
    [Serializable]
    public enum EStockTreeGoodsDataMode
    {
        /// <summary>
        /// Zero stands for no flags set.
        /// </summary>
        None = 0x0,
        Goods = 0x1,
        Tactics = 0x2
    }
}
