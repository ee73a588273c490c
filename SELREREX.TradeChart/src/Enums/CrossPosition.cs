namespace SELREREX.TradeChart.Enums
{
    /// <summary>
    /// These are sequential values written in hex, not bits. HomeFirst, 0x0003, equals First |
    /// Last, so compare members with == only.
    /// </summary>
    public enum CrossPosition
    {
        /// <summary>
        /// 第一个可见元素处
        /// </summary>
        First = 0x0001,
        /// <summary>
        /// 最后一个可见元素处
        /// </summary>
        Last = 0x0002,
        /// <summary>
        /// 最左侧可见部分
        /// </summary>
        HomeFirst = 0x0003,
        /// <summary>
        /// 最右侧可见部分
        /// </summary>
        EndLast = 0x0004,
        /// <summary>
        /// 当前位置
        /// </summary>
        Current = 0x0005
    }
}
