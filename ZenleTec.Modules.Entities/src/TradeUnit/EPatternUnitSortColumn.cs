using System;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 排序指标
    /// </summary>
    [Flags]
    public enum EPatternUnitSortColumn
    {
        /// <summary>
        /// Marked Flags, yet the values are sequential from 0 to 13 and overlap as bits; for
        /// example UpdateTime, 3, equals BeginTime|EndTime. Compare with ==, not with HasFlag.
        /// </summary>
        None = 0,

        /// <summary>
        /// 开始时间
        /// </summary>
        BeginTime = 1,
        /// <summary>
        /// 结束时间
        /// </summary>
        EndTime = 2,
        /// <summary>
        /// 更新时间
        /// </summary>
        UpdateTime = 3,
        /// <summary>
        /// K线数
        /// </summary>
        BarCount = 4,

        Position = 5,
        TodayProfit = 6,
        PositionProfit = 7,
        LastPrice = 8,
        ChangeCPercent = 9,
        DBaseAccountTotal = 10,
        BaseAccountRatio = 11,
        TotalProfit = 12,
        MaxRetreat = 13
    }
}
