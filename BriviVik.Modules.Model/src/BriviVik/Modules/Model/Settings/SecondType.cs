namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 时间类型
    /// </summary>
    public enum SecondType
    {
        /// <summary>
        /// 1s
        /// </summary>
        T1,
        /// <summary>
        /// 10s
        /// </summary>
        S10,
        /// <summary>
        /// 秒 N
        /// </summary>
        SN
    }
}
