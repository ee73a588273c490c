namespace SELREREX.TradeChart.Enums
{
    /// <summary>
    /// K线周期类型
    /// </summary>
    public enum EPeriodType
    {
        /// <summary>
        /// 日线
        /// </summary>
        ptDays = 0,
        /// <summary>
        /// 分钟线
        /// </summary>
        ptMinutes = 1,
        /// <summary>
        /// 跳数线
        /// </summary>
        ptTicks = 2,
        /// <summary>
        /// 金额线
        /// </summary>
        ptVolumes = 3,
        /// <summary>
        /// 周线
        /// </summary>
        ptWeeks = 4,
        /// <summary>
        /// 月线
        /// </summary>
        ptMonths = 5,
        Second = 6,
        CrossDay = 7
    }
}
