using System;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 委托成交树的一行：或是一张委托（IsOrder），或是其下的一笔成交，成交行以 ParentID 指向所属委托行。
    /// 同一账户的同一委托（本地委托号）或同一成交（成交号）视为同一行
    /// </summary>
    public class OrderTradeEntity : ObservableEntity
    {
        private OrderEntity order;
        private TradeEntity trade;

        public OrderTradeEntity(OrderEntity order)
        {
            SetOrder(order);
        }

        public OrderTradeEntity(TradeEntity trade)
        {
            SetTrade(trade);
        }

        public bool IsOrder => order != null;

        public OrderEntity GetOrderEntity()
        {
            return order;
        }

        public TradeEntity GetTradeEntity()
        {
            return trade;
        }

        public void SetOrder(OrderEntity order)
        {
            this.order = order;
            TradeAccount = order.TradeAccount;
            TradeId = order.TradeId;
            CodeID = order.CodeID;
            Direct = order.Direct;
            PsType = order.PsType;
            Price = order.Price;
            LocalOrderNo = order.LocalOrderNo;
            OrderNo = order.OrderNo;
            Status = order.Status;
            RaisePropertyChanged(null);
        }

        public void SetTrade(TradeEntity trade)
        {
            this.trade = trade;
            TradeAccount = trade.TradeAccount;
            TradeId = trade.TradeId;
            CodeID = trade.CodeID;
            Direct = trade.Direct;
            PsType = trade.PsType;
            Price = trade.TradePrice;
            LocalOrderNo = trade.UserOrderLocalID;
            OrderNo = trade.OrderSysID;
            TradeTime = trade.TradeTime;
            Status = OrderStatus.Filled;
            RaisePropertyChanged(null);
        }

        public Guid UID { get; } = Guid.NewGuid();
        public Guid ParentID { get; set; }

        public NativeTradeAccountID TradeAccount { get; private set; }
        public string TradeId { get; private set; }
        public NativeCodeID CodeID { get; private set; }
        public Direct Direct { get; private set; }
        public PositionType PsType { get; private set; }
        public double Price { get; private set; }
        public string LocalOrderNo { get; private set; }
        public string OrderNo { get; private set; }
        public OrderStatus Status { get; private set; }
        public string StatusText { get; set; }
        // 委托行为最近一笔成交的时间
        public DateTime TradeTime { get; set; }

        private string Key => IsOrder ? order.LocalOrderNo : trade.TradeNo;

        public override bool Equals(object obj)
        {
            var other = obj as OrderTradeEntity;
            return other != null && other.IsOrder == IsOrder && other.TradeId == TradeId && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return (TradeId ?? string.Empty).GetHashCode() ^ (Key ?? string.Empty).GetHashCode() ^ IsOrder.GetHashCode();
        }
    }
}
