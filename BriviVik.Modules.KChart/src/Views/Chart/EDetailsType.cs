namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// Which header the details view attaches to.
    /// </summary>
    public enum EDetailsType
    {
        /// <summary>
        /// 默认的
        /// </summary>
        Default,
        /// <summary>
        /// 依附超级下单表头
        /// </summary>
        InSuperOrder,
        /// <summary>
        /// 依附交易表头
        /// </summary>
        InTrader,
        /// <summary>
        /// 依附行情表头
        /// </summary>
        InHandicap
    }
}
