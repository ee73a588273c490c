namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// How a chart data range is bounded: by sample count, since the Nth item, or by time.
    /// </summary>
    public enum RangeType
    {
        /// <summary>
        /// 采样数
        /// </summary>
        SampleNum,
        /// <summary>
        /// 第N个以来的时间
        /// </summary>
        SinceN,
        /// <summary>
        /// 时间
        /// </summary>
        DateTime
    }
}
