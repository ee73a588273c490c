namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// D1 is a one-day period; DN is a period of N days.
    /// </summary>
    public enum DayType
    {
        /// <summary>
        /// 日线
        /// </summary>
        D1,
        /// <summary>
        /// 日线 N
        /// </summary>
        DN
    }
}
