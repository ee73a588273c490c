namespace SELREREX.TradeChart
{
    /// <summary>
    /// 数据的数据类型
    /// </summary>
    public enum BarStyle
    {
        /// <summary>
        /// 数据线
        /// </summary>
        Line,
        /// <summary>
        /// 柱形图
        /// </summary>
        Bar,
    }

    /// <summary>
    /// The numbers are explicit, so integer casts keep their meaning if members are reordered.
    /// </summary>
    public enum CDirect
    {
        Buy = 0,
        Sell = 1,
        UnknownDirect = 2,
    }

    public enum CPositionType
    {
        Open = 0,
        Cover = 1,
        UnknownPositionType = 2,
    }

    public enum CandleStyle
    {
        Standard,//标准k线
        American,//美国线
        Line,//线形
        HollowStandard//空心k线
    }
}
