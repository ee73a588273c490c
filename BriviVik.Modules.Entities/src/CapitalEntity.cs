using System;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 账户资金：包装引擎的 Capital，另有汇总和显示用的值由调用方写入
    /// </summary>
    public class CapitalEntity : ObservableEntity
    {
        private Capital capital;

        public CapitalEntity()
        {
        }

        public CapitalEntity(Capital capital)
        {
            SetCaptial(capital);
        }

        public Capital GetCaptial()
        {
            return capital;
        }

        public NativeTradeAccountID GetTradeAccountID()
        {
            return capital?.tradeAcccount;
        }

        /// <summary>
        /// A null capital is ignored and the previous values stay.
        /// </summary>
        public void SetCaptial(Capital capital)
        {
            if (capital == null) return;
            this.capital = capital;
            TradeId = capital.tradeAcccount == null ? string.Empty : capital.tradeAcccount.tradeId;
            Balance = capital.balance;
            AvailbaleTrade = capital.available;
            Margin = capital.margin;
            Fee = capital.commission;
            PositionProfit = capital.positionProfit;
            CloseProfit = capital.closeProfit;
            FutureBalance = capital.futureBalance;
            PreBalance = capital.preBalance;
            Deposite = capital.deposit;
            Withdraw = capital.withdraw;
            TotalMarketValue = capital.totalMarketValue;
            TotalLever = capital.totalLever;
            Risk = capital.risk;
            TradingDay = capital.tradingDay == 0 ? DateTime.MinValue : DateTime.ParseExact(capital.tradingDay.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            RaisePropertyChanged(null);
        }

        /// <summary>
        /// 汇总前清零：所有金额归 0
        /// </summary>
        public void Empty()
        {
            foreach (var property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(double) && property.CanWrite)
                {
                    property.SetValue(this, 0d);
                }
            }
            RaisePropertyChanged(null);
        }

        public string TradeId { get; set; }
        public DateTime TradingDay { get; set; }
        public bool IsSelected { get; set; }
        public bool SimulatorEnable { get; set; }
        public string SimulatorExpireDate { get; set; }

        // 权益、资金
        public double Balance { get; set; }
        public double PreBalance { get; set; }
        public double PreBalanceC { get; set; }
        public double PreBalanceS { get; set; }
        public double PreCloseBalance { get; set; }
        public double CapitalBalance { get; set; }
        public double FutureBalance { get; set; }
        public double BuybackBalance { get; set; }
        public double AvailbaleTrade { get; set; }
        public double AvalbaleWithdraw { get; set; }
        public double Deposite { get; set; }
        public double Withdraw { get; set; }
        public double Margin { get; set; }
        public double FrozenMargin { get; set; }
        public double Fee { get; set; }
        public double OtherFee { get; set; }
        public double FillAmount { get; set; }
        public double NetValue { get; set; }

        // 盈亏
        public double PositionProfit { get; set; }
        public double CloseProfit { get; set; }
        public double CloseProfitO { get; set; }
        public double CloseProfitS { get; set; }
        public double PreCloseProfit { get; set; }
        public double TodayFloatingProfit { get; set; }
        public double FloatProfitC { get; set; }
        public double FloatProfitO { get; set; }
        public double FloatProfitP { get; set; }
        public double FloatProfitS { get; set; }
        public double TodayProfitC { get; set; }
        public double TodayProfitS { get; set; }
        public double AmassProfit { get; set; }
        public double ProfitRatio { get; set; }

        // 市值、杠杆、风险度
        public double TotalMarketValue { get; set; }
        public double LongMarketValue { get; set; }
        public double ShortMarketValue { get; set; }
        public double NetMarketValue { get; set; }
        public double CashMarketValue { get; set; }
        public double OTCMarketValue { get; set; }
        public double NetLever { get; set; }
        public double NetAbsLever { get; set; }
        public double TotalLever { get; set; }
        public double PosLever { get; set; }
        public double Risk { get; set; }
        public double RiskStock { get; set; }
    }
}
