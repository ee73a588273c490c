/*
 * Horizontal axis scale kinds with explicit values zero through four; Unkown is zero.
 */
using System;

namespace SELREREX.TradeChart.Enums
{
    /// <summary>
    /// 水平坐标的刻度类型
    /// </summary>
    public enum XScaleType
    {
        Unkown = 0,
        Date = 1,
        Number = 2,
        NumberS = 3,
        Enum = 4
    }
}
