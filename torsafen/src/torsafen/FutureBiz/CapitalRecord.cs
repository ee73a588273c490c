/*
 * Holds one trading account's capital snapshot as public fields. These cover balances, equity,
 * margin use, commission, deposits and withdrawals, plus derived figures such as profit, net value
 * and drawdown. The constructor sets only the derived figures. tradeAcc, insertDate and the
 * balance fields keep their defaults, with insertDate at DateTime.MinValue.
 */
using System;

namespace torsafen.FutureBiz
{
    /// <summary>
    /// 交易账户资金信息
    /// </summary>
    public class CapitalRecord
    {
        /// <summary>
        /// tradeAcc is not set by the constructor, so a new record names no account until one is
        /// assigned.
        /// </summary>
        public NativeTradeAccountID tradeAcc;
        public DateTime insertDate;
        public double last_balance;
        public double current_equity;
        public double close_equity;
        public double today_inout;     
        public double pledge_payment;
        public double cover_lp;
        public double bail_used;
        public double commission;
        public double freeBalance;
        public double today_balance;
        public double risk_degree;
        public double floating_pl;
        public double bail_append;
        public double today_deposit;
        public double today_drawing;
        /// <summary>
        /// 总手续费
        /// </summary>
        public double totalCommission;
        /// <summary>
        /// 今日盈亏
        /// </summary>
        public double todayProfit;
        /// <summary>
        /// 今日盈亏率
        /// </summary>
        public double todayProfitPecent;
        /// <summary>
        /// 总盈亏
        /// </summary>
        public double totalProfit;
        /// <summary>
        /// 净值
        /// </summary>
        public double netValue;
        /// <summary>
        /// 今日回撤率
        /// </summary>
        public double todayRetreat;
        /// <summary>
        /// 最大回撤率
        /// </summary>
        public double maxRetreat;
        /// <summary>
        /// 最大回撤时间,毫秒
        /// </summary>
        public long maxRetreatTime;

        /// <summary>
        /// Setting these eight fields to 0 repeats the runtime default. A new record therefore
        /// reports no commission, profit or drawdown, and a net value of 0 rather than 1, until it
        /// is filled in.
        /// </summary>
        public CapitalRecord()
        {
            this.totalCommission = 0; //总手续费
            this.todayProfit = 0; //今日盈亏
            this.todayProfitPecent = 0;   //今日盈亏率
            this.totalProfit = 0; //总盈亏
            this.netValue = 0; //净值
            this.todayRetreat = 0;//今日回撤率
            this.maxRetreat = 0;//最大回撤率
            this.maxRetreatTime = 0;//最大回撤时间

        }

    }
}
