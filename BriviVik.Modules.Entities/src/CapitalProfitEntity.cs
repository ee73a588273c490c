/*
 * Turns a per-account capital or profit record into an observable entity whose properties raise
 * change notifications for display. Either constructor first stores the trade account, then copies
 * one of two record kinds, CapitalRecord or NativeTimeSpanProfit, onto the same set of properties;
 * the two SetCapitalRecord overloads map differently named source fields to the same targets. Each
 * setter skips an unchanged value so no notification is raised. Invalid numbers become 0 on the
 * way in: drawdowns through ReviseDoubleValue, today's profit and net value in their own setters.
 */
using System;
using BriviVik.Modules.Entities.Utils;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;

namespace BriviVik.Modules.Entities
{
    public class CapitalProfitEntity : ObservableEntity
    {
        /// <summary>
        /// A public field, not a property, so reassigning it directly raises no notification and
        /// leaves TradeId as it was; SetTradeAccount keeps the two in step.
        /// </summary>
        public NativeTradeAccountID TradeAccount;

        /// <summary>
        /// The account is set before the record. A null record leaves every value property at its
        /// default, 0 or DateTime.MinValue.
        /// </summary>
        public CapitalProfitEntity(NativeTradeAccountID tradeAcc, CapitalRecord capitalRecord)
        {
            this.SetTradeAccount(tradeAcc);
            this.SetCapitalRecord(capitalRecord);
        }

        public CapitalProfitEntity(NativeTradeAccountID tradeAcc, NativeTimeSpanProfit capitalRecord)
        {
            SetTradeAccount(tradeAcc);
            SetCapitalRecord(capitalRecord);
        }

        /// <summary>
        /// A null account is stored as null but leaves TradeId at its previous value, since tradeId
        /// is only read from a non-null account.
        /// </summary>
        public void SetTradeAccount(NativeTradeAccountID tradeAcc)
        {
            this.TradeAccount = tradeAcc;
            if (null != tradeAcc)
            {
                this.TradeId = tradeAcc.tradeId;
            }
        }

        /// <summary>
        /// Null input returns before any property is touched, so earlier values stay.
        /// </summary>
        public void SetCapitalRecord(CapitalRecord capitalRecord)
        {
            if (null == capitalRecord)
            {
                return;
            }
            // insertDate is taken as a DateTime as it stands, unlike the other overload, which
            // converts it.
            this.InsertDate = capitalRecord.insertDate;
            this.SettleEquity = capitalRecord.current_equity;
            this.CloseEquity = capitalRecord.close_equity;
            this.Commission = capitalRecord.commission;
            this.TotalCommission = capitalRecord.totalCommission;
            this.TodayDeposit = capitalRecord.today_deposit;
            this.TodayDrawing = capitalRecord.today_drawing;
            this.TodayProfit = capitalRecord.todayProfit;
            this.NetValue = capitalRecord.netValue;
            // The cast to long happens before the division, so this is integer division that drops
            // the remainder: 1234567.9 becomes 1234567, then 1234.
            this.MaxRetreatTime = Utils.Utils.LongDateToDateTime((long)capitalRecord.maxRetreatTime / 1000);
            // Only the drawdowns go through ReviseDoubleValue; figures such as SettleEquity or
            // TotalProfit are copied unchanged, NaN included.
            this.MaxRetreat = this.ReviseDoubleValue(capitalRecord.maxRetreat);
            this.TodayRetreat = this.ReviseDoubleValue(capitalRecord.todayRetreat);
            this.TodayProfitPecent = capitalRecord.todayProfitPecent;
            this.TotalProfit = capitalRecord.totalProfit;
        }

        /// <summary>
        /// Null input leaves all properties unchanged, as in the other overload.
        /// </summary>
        public void SetCapitalRecord(NativeTimeSpanProfit capitalRecord)
        {
            if (null == capitalRecord)
            {
                return;
            }
            // insertDate arrives as Unix milliseconds here and goes through
            // NormalCommon.UnixMillTimeToDateTime, so both overloads end with a DateTime in
            // InsertDate.
            this.InsertDate = NormalCommon.UnixMillTimeToDateTime(capitalRecord.insertDate);
            this.SettleEquity = capitalRecord.dEquit;
            this.CloseEquity = capitalRecord.close_equity;
            this.Commission = capitalRecord.dCommission;
            this.TotalCommission = capitalRecord.dTotalCommission;
            this.TodayDeposit = capitalRecord.dDeposit;
            this.TodayDrawing = capitalRecord.dWithdraw;
            // The cycle values of this record fill the properties named for today, so TodayProfit
            // and TodayProfitPecent hold the cycle figures when built from this kind of record.
            this.TodayProfit = capitalRecord.cycleProfit;
            this.NetValue = capitalRecord.netValue;
            // Same integer division as in the other overload: the value is cut by 1000 with the
            // remainder dropped, e.g. 86400999 becomes 86400.
            this.MaxRetreatTime = Utils.Utils.LongDateToDateTime((long) capitalRecord.maxRetreatTime/1000);
            this.MaxRetreat = this.ReviseDoubleValue(capitalRecord.maxRetreat);
            this.TodayRetreat = this.ReviseDoubleValue(capitalRecord.currentRetreat);
            this.TodayProfitPecent = capitalRecord.cycleProfitPercent;
            this.TotalProfit = capitalRecord.totalProfit;
        }

        /// <summary>
        /// 引擎以非数或极值表示无效的回撤，显示为 0
        /// </summary>
        private double ReviseDoubleValue(double value)
        {
            // Example: double.MaxValue or NaN returns 0, while -0.15 passes through as -0.15. The
            // comparison with MaxValue and MinValue is exact, so a value just below MaxValue is
            // kept.
            if (double.IsNaN(value) || double.IsInfinity(value) || value == double.MaxValue || value == double.MinValue)
            {
                return 0;
            }
            return value;
        }

        private string tradeId;

        public string TradeId
        {
            get { return this.tradeId; }
            set
            {
                // String equality is by value, so assigning an equal string raises no
                // notification; null to null also counts as unchanged.
                if (value == tradeId)
                { 
                    return;
                }
                this.tradeId = value;
                this.RaisePropertyChanged("TradeId");
            }
        }

        /// <summary>
        /// 插入日期
        /// </summary>
        private DateTime insertDate;

        public DateTime InsertDate
        {
            get { return this.insertDate; }
            set
            {
                // DateTime equality compares ticks only, so two values that differ only in Kind
                // count as the same and raise nothing.
                if (value == insertDate)
                {
                    return;
                }
                this.insertDate = value;
                this.RaisePropertyChanged("InsertDate");
            }
        }

        /// <summary>
        /// 今结
        /// </summary>
        private double settleEquity;

        public double SettleEquity
        {
            get { return this.settleEquity; }
            set
            {
                // NaN never equals itself, so assigning NaN again fails this check and raises a
                // notification each time. The same holds for the other double setters without a
                // NaN guard.
                if (value == this.settleEquity)
                {
                    return;
                }
                this.settleEquity = value;
                this.RaisePropertyChanged("SettleEquity");
            }
        }

        /// <summary>
        /// 实权
        /// </summary>
        private double closeEquity;

        public double CloseEquity
        {
            get { return this.closeEquity; }
            set
            {
                if (value == this.closeEquity)
                {
                    return;
                }
                this.closeEquity = value;
                this.RaisePropertyChanged("CloseEquity");
            }
        }

        /// <summary>
        /// 手续费
        /// </summary>
        private double commission;

        public double Commission
        {
            get { return this.commission; }
            set
            {
                if (value == this.commission)
                {
                    return;
                }
                this.commission = value;
                this.RaisePropertyChanged("Commission");
            }
        }

        /// <summary>
        /// 总手续费
        /// </summary>
        private double totalCommission;

        public double TotalCommission
        {
            get { return this.totalCommission; }
            set
            {
                if (value == this.totalCommission)
                {
                    return;
                }
                this.totalCommission = value;
                this.RaisePropertyChanged("TotalCommission");
            }
        }

        /// <summary>
        /// 入金
        /// </summary>
        private double todayDeposit;

        public double TodayDeposit
        {
            get { return this.todayDeposit; }
            set
            {
                if (value == this.todayDeposit)
                {
                    return;
                }
                this.todayDeposit = value;
                this.RaisePropertyChanged("TodayDeposit");
            }
        }

        /// <summary>
        /// 出金
        /// </summary>
        private double todayDrawing;

        public double TodayDrawing
        {
            get { return this.todayDrawing; }
            set
            {
                if (value == this.todayDrawing)
                {
                    return;
                }
                this.todayDrawing = value;
                this.RaisePropertyChanged("TodayDrawing");
            }
        }

        /// <summary>
        /// 当日盈亏
        /// </summary>
        private double todayProfit;

        public double TodayProfit
        {
            get { return this.todayProfit; }
            set
            {
                if (value == this.todayProfit)
                {
                    return;
                }
                // The NaN check runs after the equality test. A NaN arriving while the stored
                // value is 0 therefore passes through, becomes 0 and raises a notification even
                // though nothing changed.
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                this.todayProfit = value;
                this.RaisePropertyChanged("TodayProfit");
            }
        }

        /// <summary>
        /// 净值
        /// </summary>
        private double netValue;

        public double NetValue
        {
            get { return this.netValue; }
            set
            {
                if (value == this.netValue)
                {
                    return;
                }
                // Same NaN-to-0 rule as TodayProfit; infinities are stored as given.
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                this.netValue = value;
                this.RaisePropertyChanged("NetValue");
            }
        }

        /// <summary>
        /// 最大回撤时间
        /// </summary>
        private DateTime maxRetreatTime;

        public DateTime MaxRetreatTime
        {
            get { return this.maxRetreatTime; }
            set
            {
                if (value == this.maxRetreatTime)
                {
                    return;
                }
                this.maxRetreatTime = value;
                this.RaisePropertyChanged("MaxRetreatTime");
            }
        }

        /// <summary>
        /// 最大回撤
        /// </summary>
        private double maxRetreat;

        public double MaxRetreat
        {
            get { return this.maxRetreat; }
            set
            {
                if (value == this.maxRetreat)
                {
                    return;
                }
                // Values that reach here through SetCapitalRecord are already finite and not at
                // the double extremes, but a direct assignment skips that check.
                this.maxRetreat = value;
                this.RaisePropertyChanged("MaxRetreat");
            }
        }

        /// <summary>
        /// 今日回撤
        /// </summary>
        private double todayRetreat;

        public double TodayRetreat
        {
            get { return this.todayRetreat; }
            set
            {
                if (value == this.todayRetreat)
                {
                    return;
                }
                this.todayRetreat = value;
                this.RaisePropertyChanged("TodayRetreat");
            }
        }

        /// <summary>
        /// 每日盈利百分比
        /// </summary>
        private double todayProfitPecent;

        public double TodayProfitPecent
        {
            get { return this.todayProfitPecent; }
            set
            {
                if (value == this.todayProfitPecent)
                {
                    return;
                }
                this.todayProfitPecent = value;
                this.RaisePropertyChanged("TodayProfitPecent");
            }
        }

        /// <summary>
        /// 总盈利
        /// </summary>
        private double totalProfit;

        public double TotalProfit
        {
            get { return this.totalProfit; }
            set
            {
                if (value == this.totalProfit)
                {
                    return;
                }
                this.totalProfit = value;
                this.RaisePropertyChanged("TotalProfit");
            }
        }
    }
}
