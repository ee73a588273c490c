namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// Whether the chart shows one graph or several.
    /// </summary>
    public enum EKChartDisplayMode
    {
        Single,
        Multi
    }

    /// <summary>
    /// K线折线线型
    /// </summary>
    public enum ELineType
    {
        /// <summary>
        /// 线
        /// </summary>
        [CyvaNix.EnumDescriptionAttribute("线")]
        Line = 1,

        /// <summary>
        /// 柱状图
        /// </summary>
        [CyvaNix.EnumDescriptionAttribute("柱状图")]
        Bar = 2,

        /// <summary>
        /// 点
        /// </summary>
        [CyvaNix.EnumDescriptionAttribute("点")]
        Point = 3,

        /// <summary>
        /// 十字线
        /// </summary>
        [CyvaNix.EnumDescriptionAttribute("十字线")]
        Cross = 4
    }
}
