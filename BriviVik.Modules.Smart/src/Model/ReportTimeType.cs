namespace BriviVik.Modules.Smart.Model
{
    /// <summary>
    /// 结算类型
    /// </summary>
    public enum ReportTimeType
    {
        /// <summary>
        /// 以往清单
        /// </summary>
        All,
        /// <summary>
        /// Preset report periods; Custom uses a user-chosen range.
        /// </summary>
        OneWeek,
        OneMonth,
        ThreeMonths,
        SixMonths,
        OneYear,
        Custom
    }
}
