namespace BriviVik.Entities.Enums
{
    /// <summary>
    /// Members after the first take implicit sequential values, so inserting or reordering a member
    /// shifts every later number and changes the meaning of any stored integer.
    /// </summary>
    public enum EPlotType
    {
        /// <summary>
        /// 线性回归带  
        /// </summary>
        [System.ComponentModel.Description("线性回归带")]
        LinearRegressionBand = 0,
        /// <summary>
        /// 线性回归通道
        /// </summary>
        [System.ComponentModel.Description("线性回归通道")]
        LinearRegressionChannel,
        /// <summary>
        /// 线性回归线
        /// </summary>
        [System.ComponentModel.Description("线性回归线")]
        LinearRegressionLine,
        /// <summary>
        /// 下箭头
        /// </summary>
        [System.ComponentModel.Description("标注↓")]
        DownArrow,
        /// <summary>
        /// 圆
        /// </summary>
        [System.ComponentModel.Description("标注圆")]
        Ellipse,
        /// <summary>
        /// 斐波那契圆
        /// </summary>
        [System.ComponentModel.Description("斐波那契圆")]
        FibonacciEllipse,
        /// <summary>
        /// 斐波那契扇形线
        /// </summary>
        [System.ComponentModel.Description("斐波那契扇形线")]
        FibonacciFanLines,
        /// <summary>
        /// 斐波那契时间周期线
        /// </summary>
        [System.ComponentModel.Description("斐波那契时间周期线")]
        FibonacciTimeZones,
        /// <summary>
        /// 江恩箱
        /// </summary>
        [System.ComponentModel.Description("江恩箱")]
        GannBox,
        /// <summary>
        /// 江恩网格
        /// </summary>
        [System.ComponentModel.Description("江恩网格")]
        GannGrid,
        /// <summary>
        /// 江恩线
        /// </summary>
        [System.ComponentModel.Description("江恩线")]
        GannLine,
        /// <summary>
        /// 黄金分割线
        /// </summary>
        [System.ComponentModel.Description("黄金分割线")]
        GoldenRatioLine,
        /// <summary>
        /// 水平线
        /// </summary>
        [System.ComponentModel.Description("水平线")]
        Horizontal,
        /// <summary>
        /// 百分比线
        /// </summary>
        [System.ComponentModel.Description("百分比线")]
        Percent,
        /// <summary>
        /// 周期线
        /// </summary>
        [System.ComponentModel.Description("PeriodicLine")]
        PeriodicLine,
        /// <summary>
        /// 价格签条
        /// </summary>
        [System.ComponentModel.Description("价格签条")]
        PriceTag,
        /// <summary>
        /// 矩形
        /// </summary>
        [System.ComponentModel.Description("Rectangle")]
        Rectangle,
        /// <summary>
        /// 线段
        /// </summary>
        [System.ComponentModel.Description("两点线段")]
        Segment,
        /// <summary>
        /// 折线
        /// </summary>
        [System.ComponentModel.Description("折线")]
        MulSegment,
        /// <summary>
        /// 正弦线
        /// </summary>
        [System.ComponentModel.Description("SineLine")]
        SineLine,
        /// <summary>
        /// 阻速线
        /// </summary>
        [System.ComponentModel.Description("阻速线")]
        SpeedResistanceLines,
        /// <summary>
        /// 时间尺
        /// </summary>
        [System.ComponentModel.Description("TimeRuler")]
        TimeRuler,
        /// <summary>
        /// 趋势线
        /// </summary>
        [System.ComponentModel.Description("趋势线")]
        Trend,
        /// <summary>
        /// 三角形线
        /// </summary>
        [System.ComponentModel.Description("三角形")]
        Triangle,
        /// <summary>
        /// 上箭头
        /// </summary>
        [System.ComponentModel.Description("标注↑")]
        UpArrow,
        /// <summary>
        /// 垂直线
        /// </summary>
        [System.ComponentModel.Description("垂直线")]
        Vertical,
        /// <summary>
        /// 波浪尺
        /// </summary>
        [System.ComponentModel.Description("波浪尺")]
        WaveRuler,
        /// <summary>
        /// 区域统计
        /// </summary>
        [System.ComponentModel.Description("区域统计")]
        RegionSatistics
    }
}
