using System;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 交易账户：包装 NativeTradeAccountID，供账户列表勾选、启用和备注
    /// </summary>
    public class TradeAccountEntity : ObservableEntity, ICloneable
    {
        private NativeTradeAccountID tradeAccount;

        private string tradeId;
        private string tradeInvestor;
        private bool isChecked;
        private bool isEnabled = true;
        private string comment;

        public TradeAccountEntity(NativeTradeAccountID tradeAccount)
        {
            SetTradeAccount(tradeAccount);
        }

        /// <summary>
        /// 账户标识刷新时，账号和投资者名随之更新
        /// </summary>
        public void SetTradeAccount(NativeTradeAccountID tradeAccount)
        {
            this.tradeAccount = tradeAccount;
            TradeId = tradeAccount?.tradeId;
            TradeInvestor = tradeAccount?.userName;
        }

        public NativeTradeAccountID GetTradeAccount()
        {
            return tradeAccount;
        }

        public string TradeId
        {
            get { return tradeId; }
            set { SetProperty(ref tradeId, value); }
        }

        public string TradeInvestor
        {
            get { return tradeInvestor; }
            set { SetProperty(ref tradeInvestor, value); }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetProperty(ref isEnabled, value); }
        }

        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        // 是否单账户下单
        public bool IsSingle { get; set; }

        public bool IsStockAccount => GetIsStockAccount(tradeAccount);

        /// <summary>
        /// 股票账户：市场类型为国内股票
        /// </summary>
        public static bool GetIsStockAccount(NativeTradeAccountID tradeAccount)
        {
            return tradeAccount != null && tradeAccount.marketType == NativeMarketType.CHNStockMarket;
        }

        public bool TradeAccountIDEquals(NativeTradeAccountID other)
        {
            return tradeAccount != null && tradeAccount.Equals(other);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
