namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Which quantity a stop-loss setting is measured by. Unknown is zero, so a default value means
    /// none chosen.
    /// </summary>
    public enum RiskControlType
    {
        /// <summary>
        /// 无
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 止损生效资金
        /// </summary>
        Capital = 1,
        /// <summary>
        /// 止损风险资金
        /// </summary>
        Risk = 2,
        /// <summary>
        /// 止损杠杆值
        /// </summary>
        Lever = 3
    }
}
