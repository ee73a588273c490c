namespace BriviVik.Modules.Smart.Model
{
    /// <summary>
    /// 调仓比例类型
    /// </summary>
    public enum AdjustModelType
    {
        /// <summary>
        /// 加仓比例
        /// </summary>
        PositionAdd = 0,
        /// <summary>
        /// 减仓比例
        /// </summary>
        PositionReduce,
        /// <summary>
        /// 调整仓位
        /// </summary>
        PositionAdjust
    }

    /// <summary>
    /// 调仓意向
    /// </summary>
    public enum AdjustIntent
    {
        /// <summary>
        /// Default before an intent is chosen.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 按资金
        /// </summary>
        Capital,
        /// <summary>
        /// 按风险
        /// </summary>
        Risk,
        /// <summary>
        /// 按市场价值
        /// </summary>
        MarketValue,
        /// <summary>
        /// 按杠杆
        /// </summary>
        Lever,
        /// <summary>
        /// 按净持仓比例
        /// </summary>
        NetPosition,
        /// <summary>
        /// 意向数 
        /// </summary>
        IntentNum
    }

    /// <summary>
    /// 调仓账户的持仓类型
    /// </summary>
    public enum AdjustPositionType
    {
        /// <summary>
        /// 按账户
        /// </summary>
        PerAccount = 0,
        /// <summary>
        /// 按品种
        /// </summary>
        CodeIdType,
        /// <summary>
        /// 按所有账户
        /// </summary>
        AllAccount,
        /// <summary>
        /// Default when none of the above applies; it has no explicit number, so it follows
        /// AllAccount.
        /// </summary>
        Unknown,
        /// <summary>
        /// 间接交易账号
        /// </summary>
        IndirectAccount
    }
}
