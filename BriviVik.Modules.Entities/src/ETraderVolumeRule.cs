/*
 * Lists the order sizing rules as int values counted up from 0, which PlaceOrderRule pairs with a
 * number. Every member up to and including Unknown has an EnumDescription label for display. After
 * Unknown, only Price has one. Group heads such as OverWeightByPercent, Adjust and AdjustAcc come
 * first, and their own options follow directly after them.
 */
namespace BriviVik.Modules.Entities
{
    using CyvaNix;

    /// <summary>
    /// Order sizing rules. Values after UserDefVolume are implicit, so inserting a member shifts
    /// every stored number after it. Some labels repeat, for example the net, long and short
    /// options under each percent action, so the label alone does not tell members apart.
    /// </summary>
    public enum ETraderVolumeRule : int
    {
        /// <summary>
        /// UserDefVolume is pinned to 0, which is also default(ETraderVolumeRule). A PlaceOrderRule
        /// whose type was never set therefore reads as this rule.
        /// </summary>
        [EnumDescription("按数量")]
        UserDefVolume = 0,
        [EnumDescription("按风险度")]
        FixedCapitalRatio,
        [EnumDescription("按固定保证金")]
        FixedAmount,
        /// <summary>
        /// Shows the same label as UserDefVolume.
        /// </summary>
        [EnumDescription("按数量")]
        FixedOriginal,
        [EnumDescription("按市值")]
        MarketValue,
        [EnumDescription("按杠杆")]
        Lever,
        [EnumDescription("按权益")]
        Equity,
        /// <summary>
        /// Counting from 0, UserDefRatio is 7 and UserPosRatio is 8.
        /// </summary>
        [EnumDescription("按比例")]
        UserDefRatio,
        [EnumDescription("按持仓比例")]
        UserPosRatio,
        [EnumDescription("按可开数量")]
        AvailableOpenVolume,
        [EnumDescription("按可平数量")]
        AvailableCloseVolume,
        [EnumDescription("净仓")]
        AvailableCloseNet,
        [EnumDescription("多仓")]
        AvailableCloseLong,
        [EnumDescription("空仓")]
        AvailableCloseShort,
        [EnumDescription("按可买数量")]
        AvailableBuyVolume,
        [EnumDescription("按可卖数量")]
        AvailableSellVolume,
        [EnumDescription("按可用资金")]
        AvailableFunds,
        /// <summary>
        /// OverWeightByPercent is 17, and its net, long and short options are 18, 19 and 20. The
        /// under-weight group repeats this head-plus-three layout at 21 and the backhand group at
        /// 25.
        /// </summary>
        [EnumDescription("按百分比加仓")]
        OverWeightByPercent,
        [EnumDescription("按净仓")]
        OverWeightByPercentNet,
        [EnumDescription("按多仓")]
        OverWeightByPercentLong,
        [EnumDescription("按空仓")]
        OverWeightByPercentShort,
        [EnumDescription("按百分比减仓")]
        UnderWeightByPercent,
        [EnumDescription("按净仓")]
        UnderWeightByPercentNet,
        [EnumDescription("按多仓")]
        UnderWeightByPercentLong,
        [EnumDescription("按空仓")]
        UnderWeightByPercentShort,
        [EnumDescription("按百分比反手")]
        BackhandByPercent,
        [EnumDescription("按净仓")]
        BackhandByPercentNet,
        [EnumDescription("按多仓")]
        BackhandByPercentLong,
        [EnumDescription("按空仓")]
        BackhandByPercentShort,
        /// <summary>
        /// Custom is 29, so the contract adjustment head Adjust that follows is 30.
        /// </summary>
        [EnumDescription("自定义")]
        Custom,
        /// <summary>
        /// Adjust and AdjustAcc head the per-contract and per-account adjustment groups whose
        /// options follow them.
        /// </summary>
        [EnumDescription("合约调仓至")]
        Adjust,
        [EnumDescription("按净持仓")]
        AdjustByNetPosition,
        [EnumDescription("按净多持仓")]
        AdjustByNetPositionLong,
        [EnumDescription("按净空持仓")]
        AdjustByNetPositionShort,
        [EnumDescription("按持仓")]
        AdjustByPosition,
        [EnumDescription("按净杠杆")]
        AdjustByNetLever,
        [EnumDescription("按净多杠杆")]
        AdjustByNetLeverLong,
        [EnumDescription("按净空杠杆")]
        AdjustByNetLeverShort,
        [EnumDescription("按杠杆")]
        AdjustByLever,
        [EnumDescription("按风险度")]
        AdjustByRiskRatio,
        [EnumDescription("按保证金")]
        AdjustByDeposit,
        [EnumDescription("按总市值")]
        AdjustByTotalMarket,
        [EnumDescription("按净多市值")]
        AdjustByMarketLong,
        [EnumDescription("按净空市值")]
        AdjustByMarketShort,
        [EnumDescription("按自定义")]
        AdjustByCustom,
        /// <summary>
        /// AdjustAcc is 45, and its five account options take 46 to 50.
        /// </summary>
        [EnumDescription("账户调仓至")]
        AdjustAcc,
        [EnumDescription("按保证金")]
        AdjustAccByMargin,
        [EnumDescription("按风险度")]
        AdjustAccByRisk,
        [EnumDescription("按杠杆")]
        AdjustAccByLever,
        [EnumDescription("按总市值")]
        AdjustAccByTotalMarket,
        [EnumDescription("按自定义")]
        AdjustAccByCustom,
        /// <summary>
        /// Unknown is 51 but is not the largest value. The members after it continue from 52
        /// upward, so a range test against Unknown also takes in those rules.
        /// </summary>
        [EnumDescription("未定义")]
        Unknown,
        // 交易师(DalnoTia.Modules.Trader)的平仓、按资金和按权益规则
        Coverage_SameSite,
        /// <summary>
        /// Coverage_SameSide is 53, one above Coverage_SameSite. The names differ by one letter,
        /// but they are two separate values.
        /// </summary>
        Coverage_SameSide,
        Coverage_SameSide_SellToSell,
        Coverage_SameSide_BuyToBuy,
        Coverage_SameSide_NetPosition,
        Coverage_SameSite_EvenlyDistribute,
        Coverage_SameSite_Percent,
        Coverage_SameSite_WithMaxPosition,
        Coverage_OppositeSite,
        Coverage_OppositeSite_EvenlyDistribute,
        Coverage_OppositeSite_Percent,
        Coverage_NetPosition_EvenlyDistribute,
        Coverage_EvenlyDistribute,
        Coverage_Percent,
        /// <summary>
        /// InitMarginCost is 66, and the three margin cost members after it take 67 to 69.
        /// </summary>
        InitMarginCost,
        MaintenanceMarginCost,
        InitMarginCost_PER,
        MaintenanceMarginCost_PER,
        Long_MarketValue,
        Short_MarketValue,
        BigFloatLoss,
        ExtremePrice,
        NAV,
        NAV_SEC,
        TotalEquity,
        TotalEquity_SEC,
        Balance,
        /// <summary>
        /// FloatProfitLoss is 79, so Price is 80 and FollowContractOnce is 81.
        /// </summary>
        FloatProfitLoss,
        // 下单面板以价格列表代入(BaseFuturePlaceOrderViewModel)
        [EnumDescription("按价格")]
        Price,
        // 移动端回传参数时按合约只跟随一次
        FollowContractOnce
    }
}
