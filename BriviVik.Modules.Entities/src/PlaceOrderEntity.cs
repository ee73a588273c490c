using torsafen;
using torsafen.FutureBiz;
using ZenleTec.Modules.Trade.Views.TradeCenter;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 下单请求：包装 PlaceOrder，另带界面上的超价、触发价和显示价
    /// </summary>
    public class PlaceOrderEntity : ObservableEntity
    {
        public PlaceOrderEntity() : this(new PlaceOrder { detail = new PlaceOrderData() })
        {
        }

        public PlaceOrderEntity(PlaceOrder po)
        {
            PO = po;
        }

        public PlaceOrder PO { get; set; }

        public NativeTradeAccountID TradeAcc => PO.tradeAcc;

        private string tradeId;

        // 汇总行自填账户栏，否则取下单账户
        public string TradeId
        {
            get { return tradeId ?? (PO.tradeAcc == null ? string.Empty : PO.tradeAcc.tradeId); }
            set { tradeId = value; }
        }

        public NativeCodeID CodeId
        {
            get { return PO.detail.codeId; }
            set { PO.detail.codeId = value; RaisePropertyChanged("CodeId"); }
        }

        public Direct Direct
        {
            get { return PO.detail.direct; }
            set { PO.detail.direct = value; RaisePropertyChanged("Direct"); }
        }

        public PositionType PsType
        {
            get { return PO.detail.psType; }
            set { PO.detail.psType = value; RaisePropertyChanged("PsType"); }
        }

        public long Quantity
        {
            get { return PO.quantity; }
            set { PO.quantity = value; RaisePropertyChanged("Quantity"); }
        }

        // 超价、触发价偏移（跳数）
        public int Offset { get; set; }
        public int TriggerOffset { get; set; }
        public string ShowPlacePrice { get; set; }
        public string ShowTriggerPrice { get; set; }
        public PlaceOrderDisplayPriceEntity PlaceOrderDisplayPrice { get; set; } = new PlaceOrderDisplayPriceEntity();

        public string OrderSource { get; set; }
        public bool IsChecked { get; set; } = true;
        public bool UseAssistant { get; set; }
        public double OrderMarketValue { get; set; }
        public double OrderLever { get; set; }

        // 下单手数规则
        public PlaceOrderRule PlaceOrderRule { get; private set; }

        public void SetPlaceOrderRule(PlaceOrderRule rule)
        {
            PlaceOrderRule = rule;
        }

        /// <summary>
        /// 复制一份：请求和明细、显示价各自独立，账户与合约标识共用
        /// </summary>
        public object Clone()
        {
            var clone = (PlaceOrderEntity)MemberwiseClone();
            clone.PO = CopyFields(PO);
            clone.PO.detail = CopyFields(PO.detail);
            clone.PlaceOrderDisplayPrice = PlaceOrderDisplayPrice == null ? null : CopyFields(PlaceOrderDisplayPrice);
            return clone;
        }

        private static T CopyFields<T>(T source) where T : class, new()
        {
            if (source == null) return null;
            var copy = new T();
            foreach (var field in typeof(T).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                field.SetValue(copy, field.GetValue(source));
            }
            return copy;
        }
    }
}

namespace ZenleTec.Modules.Trade.Views.TradeCenter
{
    /// <summary>
    /// 下单面板显示的买卖价与触发价
    /// </summary>
    public class PlaceOrderDisplayPriceEntity
    {
        public double BuyPrice { get; set; }
        public double SellPrice { get; set; }
        public double TriggerBuyPrice { get; set; }
        public double TriggerSellPrice { get; set; }
        public string BuyShowPriceText { get; set; }
        public string SellShowPriceText { get; set; }
        public string TriggerShowPriceText { get; set; }
    }
}
