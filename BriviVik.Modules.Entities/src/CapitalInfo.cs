namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 资金信息
    /// </summary>
    public class CapitalInfo
    {
        /// <summary>
        /// Fields keep their wire names so the data maps straight onto this type; no value is
        /// checked or derived here.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 资金账号
        /// </summary>
        public string cfmmc_id { get; set; }

        /// <summary>
        /// 日期时间
        /// </summary>
        public int dateline { get; set; }
        
        /// <summary>
        /// 昨日结存 = 前结存 + 保证金返还 + 手续费返还 + 资金入账 - 保证金扣费 - 手续费扣费 - 资金出账
        /// </summary>
        public double last_balance { get; set; }

        /// <summary>
        /// 当前权益
        /// </summary>
        public double current_equity { get; set; }

        /// <summary>
        /// 第三方入出账
        /// </summary>
        public double today_inout { get; set; }

        /// <summary>
        /// 质押支付
        /// </summary>
        public double pledge_payment { get; set; }
        
        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public double cover_lp { get; set; }

        /// <summary>
        /// 已用保证金
        /// </summary>
        public double bail_used { get; set; }
        
        /// <summary>
        /// 手续费金额
        /// </summary>
        public double commission { get; set; }

        /// <summary>
        /// 可用资金
        /// </summary>
        public double freeBalance { get; set; }

        /// <summary>
        /// 当前动态权益
        /// </summary>
        public double today_balance { get; set; }

        /// <summary>
        /// 风险率
        /// </summary>
        public double risk_degree { get; set; }

        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public double floating_pl { get; set; }

        /// <summary>
        /// 保证金补充
        /// </summary>
        public double bail_append { get; set; }

        /// <summary>
        /// 入金
        /// </summary>
        public double today_deposit { get; set; }

        /// <summary>
        /// 出金
        /// </summary>
        public double today_drawing { get; set; }
    }
}
