namespace BriviVik.Modules.Model
{
    /// <summary>
    /// What a risk trigger compares against. Unknown is zero, the default; Offset and Percent both
    /// adjust the settlement price.
    /// </summary>
    public enum RiskTiggerType
    {
        /// <summary>
        /// 无
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 结算价
        /// </summary>
        Price = 1,
        /// <summary>
        /// 结算价(偏移)
        /// </summary>
        Offset = 2,
        /// <summary>
        /// 结算价(百分比)
        /// </summary>
        Percent = 3,
        /// <summary>
        /// 权益
        /// </summary>
        Capital = 4,
    }
}
