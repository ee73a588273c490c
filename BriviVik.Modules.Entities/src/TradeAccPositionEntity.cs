using System;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 下单面板的一行：一个账户在一个合约上的持仓、资金和本次下单数量；
    /// 账户与合约相同即视为同一行
    /// </summary>
    public class TradeAccPositionEntity : ObservableEntity
    {
        public TradeAccPositionEntity(NativeTradeAccountID tradeAcc)
        {
            TradeAcc = tradeAcc;
        }

        public TradeAccPositionEntity(NativeTradeAccountID tradeAcc, NativeCodeID codeId) : this(tradeAcc)
        {
            CodeId = codeId;
        }

        public NativeTradeAccountID TradeAcc { get; set; }
        public string TradeId => TradeAcc == null ? string.Empty : TradeAcc.tradeId;
        public NativeCodeID CodeId { get; set; }
        // 行只为勾选的账户建立
        public bool IsChecked { get; set; } = true;
        public bool IsStockAccount { get; set; }

        // 本次下单
        private long quantity;
        public long Quantity { get => quantity; set => SetProperty(ref quantity, value); }
        public double MultipleValue { get; set; } = 1;
        private Direct direct;
        public Direct Direct { get => direct; set => SetProperty(ref direct, value); }
        public PositionType PsType { get; set; }
        public double OrderMarketValue { get; set; }
        public double OrderLever { get; set; }
        public long MaxOpen { get; set; }

        /// <summary>
        /// 按账户倍数放大前的数量
        /// </summary>
        public long GetOriginalQuantity()
        {
            return MultipleValue == 0 ? Quantity : (long)Math.Round(Quantity / MultipleValue);
        }

        // 持仓
        // 面板表格随持仓和下单数量刷新
        private long longTotal;
        public long LongTotal { get => longTotal; set => SetProperty(ref longTotal, value); }
        private long shortTotal;
        public long ShortTotal { get => shortTotal; set => SetProperty(ref shortTotal, value); }
        public double LongTodayPosition { get; set; }
        public double ShortTodayPosition { get; set; }
        public long LongAvailablePosition { get; set; }
        public long ShortAvailablePosition { get; set; }
        public long NetPosition { get; set; }
        public double NetMarketValue { get; set; }
        public double TotalMarketValue { get; set; }
        public double NetLever { get; set; }
        public double TodayProfit { get; set; }
        public double AvailbaleTrade { get; set; }

        // 股票与信用账户：可买、可卖、持券、可还
        public long BuyQuantity { get; set; }
        public long SellQuantity { get; set; }
        public long SecuritiesQuantity { get; set; }
        public long KeHuanQuantity { get; set; }
        public long ReturnedQuantity { get; set; }
        public long NeedReturnQuantity { get; set; }
        public double ReturnedFunds { get; set; }
        public double NeedReturnFunds { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as TradeAccPositionEntity;
            return other != null && Equals(TradeAcc, other.TradeAcc) && CodeId.Equals(other.CodeId);
        }

        public override int GetHashCode()
        {
            return (TradeAcc == null ? 0 : TradeAcc.GetHashCode()) ^ CodeId.GetHashCode();
        }
    }
}
