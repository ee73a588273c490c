/*
 * Enums for how a trade service fee is charged, which trade directions it applies to, and how
 * slippage is computed, each carrying a description for display.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Chart
{
    /// <summary>
    /// 交易服务计费
    /// </summary>
    public enum ETradeServiceCharge
    {   
        /// <summary>
        /// No explicit values, so PercentOfTotalAccount is 2 here, while the same name in
        /// ETradeSimulatorCommissionFlag is 1.
        /// </summary>
        [EnumDescriptionAttribute("元/手")]
        AccountByNum,
        [EnumDescriptionAttribute("跳/手")]
        PointByNum,
        [EnumDescriptionAttribute("成交金额万分比")]
        PercentOfTotalAccount
    }

    /// <summary>
    /// 交易服务方向
    /// </summary>
    public enum ETradeServiceDirection
    {
        /// <summary>
        /// 只收平仓
        /// </summary>
        [EnumDescriptionAttribute("只收平仓的手续费")]
        OnlyClose,
        /// <summary>
        /// 不收平今仓
        /// </summary>
        [EnumDescriptionAttribute("不收平今仓的手续费")]
        NotCloseToday,

        /// <summary>
        /// 开平都收
        /// </summary>
        [EnumDescriptionAttribute("双向收手续费")]
        All
    }

    /// <summary>
    /// 滑点计算方式
    /// </summary>
    public enum ETradeSlipPoint
    {
        /// <summary>
        /// The values are explicit, so AccountByNum stays 0 and PointByNum stays 1.
        /// </summary>
        [EnumDescriptionAttribute("元/手")]
        AccountByNum = 0,
        [EnumDescriptionAttribute("跳/手")]
        PointByNum = 1
    }
}
