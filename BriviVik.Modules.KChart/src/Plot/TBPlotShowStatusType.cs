namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 绘图插件显示状态
    /// </summary>
    public enum TBPlotShowStatusType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 绘图
        /// </summary>
        Paint = 1,

        /// <summary>
        /// 形状
        /// </summary>
        Shape = 2,

        /// <summary>
        /// K线
        /// </summary>
        Kline = 3,

        /// <summary>
        /// 序列
        /// </summary>
        DataSource = 4,
    }
}
