/*
 * Operators for comparing a screening strategy value with quote data.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 选股策略与行情数据比较的操作符
    /// </summary>
    [Serializable]
    public enum EScreenTacticsPlotCompareOperator
    {
        /// <summary>
        /// G, GE, L, LE, E and NE mean &gt;, &gt;=, &lt;, &lt;=, == and != in that order.
        /// </summary>
        [EnumDescription("大于")]
        G,
        [EnumDescription("大于等于")]
        GE,
        [EnumDescription("小于")]
        L,
        [EnumDescription("小于等于")]
        LE,
        [EnumDescription("等于")]
        E,
        [EnumDescription("不等于")]
        NE,
    }
}
