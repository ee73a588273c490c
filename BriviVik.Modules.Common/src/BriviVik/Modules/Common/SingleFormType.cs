namespace BriviVik.Modules.Common
{
    /// <summary>
    /// 独立窗口类型
    /// </summary>
    public enum SingleFormType
    {
        /// <summary>
        /// 交易-普通模式窗口
        /// </summary>
        TraderOrder = 0,
        /// <summary>
        /// 交易-保证金模式窗口
        /// </summary>
        MarginOrder,
        /// <summary>
        /// 交易-网格模式窗口
        /// </summary>
        ModeOrder,
        /// <summary>
        /// 交易-双向组合下单
        /// </summary>
        SuperOrder,
        /// <summary>
        /// 交易-组合计算
        /// </summary>
        CompositionCalc,
    }
}
