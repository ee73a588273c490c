namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Values are explicit and form two ranges: 0-5 are general panes, 6-18 are stock and margin
    /// panes. Keep existing numbers when adding panes, since stored or compared values depend on
    /// them.
    /// </summary>
    public enum PlaceOrderPane
    {
        /// <summary>
        /// 普通下单面板
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 账户调仓单面板
        /// </summary>
        AdjustPosition = 1,
        /// <summary>
        /// 账户建仓单面板
        /// </summary>
        AccPosition = 2,
        /// <summary>
        /// 模式运行面板
        /// </summary>
        Mode = 3,
        /// <summary>
        /// 风控设置面板
        /// </summary>
        RiskControl = 4,
        ///报价面板
        Handicap = 5,
        /// <summary>
        /// 股票下单
        /// </summary>
        StockNormal = 6,
        /// <summary>
        /// 股票调仓面板
        /// </summary>
        StockAdjustPosition = 7,
        /// <summary>
        /// 默认建仓面板
        /// </summary>
        StockAccPosition = 8,
        /// <summary>
        /// 模式下单
        /// </summary>
        StockMode = 9,
        /// <summary>
        /// 股票报价
        /// </summary>
        StockHandicap = 10,
        /// <summary>
        /// 融资买入
        /// </summary>
        MarginBuying = 11,
        /// <summary>
        /// 融券卖出
        /// </summary>
        ShortSelling = 12,
        /// <summary>
        /// 卖券还款
        /// </summary>
        SecurityReimbursement = 13,
        /// <summary>
        /// 卖券还汇
        /// </summary>
        SellingReimbursement = 14,
        /// <summary>
        /// 还券
        /// </summary>
        ReturnSec = 15,
        /// <summary>
        /// 还券划汇
        /// </summary>
        ReturnFund = 16,
        /// <summary>
        /// 批量下单
        /// </summary>
        BatchOrder = 17,
        /// <summary>
        /// 股票批量下单
        /// </summary>
        BatchStockOrder = 18,
        /// <summary>
        /// 多代码下单
        /// </summary>
        MultiCode = 19,
        /// <summary>
        /// 触发下单
        /// </summary>
        Trigger = 20,
        // 以下为交易确认窗 (CalvaVia ConfirmPlaceOrder) 区分的下单面板
        /// <summary>
        /// 条件单
        /// </summary>
        ConditionOrder,
        SingleOrder,
        StockAdjustOrder,
        StockFarAjustOrder,
        StockIntelligentTWAPOrder,
        IcebergOrder,
        AuctionOrder,
        StockForwardingOrder,
        StockTWAPOrder,
        StockVWAPOrder,
        StockStealthOrder,
        PercentageOrder,
        VwapOrder,
        TimeQueueOrder
    }
}
