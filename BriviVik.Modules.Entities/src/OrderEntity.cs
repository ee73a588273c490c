using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 委托单：包装交易中心的 Order，成交明细挂在 Childs 下
    /// </summary>
    public class OrderEntity : ObservableEntity
    {
        private Order order;
        private static readonly CNativeCodeProperty codePropertyService = new CNativeCodeProperty();

        public OrderEntity(Order order)
        {
            SetOrder(order);
        }

        public Order GetOrder()
        {
            return order;
        }

        /// <summary>
        /// A null order is ignored and the previous order stays in place.
        /// </summary>
        public void SetOrder(Order order)
        {
            if (order == null) return;
            this.order = order;
            TradeAccount = order.tradeAcc;
            TradeId = order.tradeAcc == null ? string.Empty : order.tradeAcc.tradeId;
            TradeInvestor = order.tradeAcc == null ? string.Empty : order.tradeAcc.userName;
            CodeID = order.codeId;
            OrderNo = order.orderNo;
            LocalOrderNo = order.localOrderNo ?? string.Empty;
            Index = string.IsNullOrWhiteSpace(order.localOrderNo) ? 0 : Convert.ToInt64(order.localOrderNo);
            Status = order.status;
            OrderVolume = order.quantity;
            FillAmount = GetFillAmount(order);
            FilledVolume = order.fillAmount;
            SurplusVolume = order.quantity - order.fillAmount;
            FillPrice = order.fillPrice;
            if (order.detail != null)
            {
                Direct = order.detail.direct;
                PsType = order.detail.psType;
                AimType = order.detail.aimType;
                Price = order.detail.price;
                // insertTime is in seconds since 1970.
                InsertTime = ClientUtils.LongDateToDateTime(order.detail.insertTime);
                TradeDate = InsertTime.ToString("yyyyMMdd");
                OrderSource = Convert.ToString(order.detail.orderSource);
                InstructionTypeDesc = CNativeEnumConvert.ConvertToDescription(order.detail.instructionType);
            }
            // Lists that show the entity (the order lists' real-time sources) read it again.
            RaisePropertyChanged(null);
        }

        /// <summary>
        /// 成交额 = 成交均价 * 成交手数 * 合约单位 * 合约乘数，与成交列表的成交额一致
        /// </summary>
        private static long GetFillAmount(Order order)
        {
            NativeCodeProperty codeProperty = null;
            codePropertyService.GetCodePropertyByCodeid(order.codeId, ref codeProperty);
            return codeProperty == null ? 0 : (long)Math.Round(order.fillPrice * order.fillAmount * codeProperty.contractUnit * codeProperty.bigPointValue);
        }

        /// <summary>
        /// 已有的委托收到新的回报
        /// </summary>
        public void UpdateOrder(Order order)
        {
            SetOrder(order);
        }

        public string ClientOrderFlag { get; set; }

        // 成交明细
        public ObservableCollection<TradeEntity> Childs { get; } = new ObservableCollection<TradeEntity>();

        public TradeUserEntity TradeUser { get; set; }
        public NativeTradeAccountID TradeAccount { get; set; }
        public string TradeId { get; set; }
        public string TradeInvestor { get; set; }
        public string LoginUser { get; set; }
        public NativeCodeID CodeID { get; set; }
        public string Code => CodeID.code;
        public string CodeSymbolName { get; set; }
        public string OrderNo { get; set; }
        public string LocalOrderNo { get; set; }
        public long Index { get; set; }
        public OrderStatus Status { get; set; }
        private string statusText;
        public string StatusText { get { return statusText; } set { SetProperty(ref statusText, value); } }
        public Direct Direct { get; set; }
        public PositionType PsType { get; set; }
        public AimType AimType { get; set; }
        public double Price { get; set; }
        public DateTime InsertTime { get; set; }
        public string TradeDate { get; set; }
        public string OrderSource { get; set; }
        public string InstructionTypeDesc { get; set; }
        public long OrderVolume { get; set; }
        public long FillAmount { get; set; }
        public long FilledVolume { get; set; }
        public long SurplusVolume { get; set; }

        public double FillPrice { get; set; }
        public double CompetitorPrice { get; set; }
        public double TheoryPrice { get; set; }
        public double CommissionCharge { get; set; }
        public long CancelTime { get; set; }
        public string CancelSource { get; set; }
        public string FailReason { get; set; }

        // 滑点：成交相对理论价的差，按成交累计
        public double? SlidePoint { get; set; }
        public double? SlidePointEx { get; set; }
        public double? SlideDifference { get; set; }

        // 供删除/过滤/标记使用
        public bool IsNeedDelete { get; set; }
        public bool IsNeedFilter { get; set; }
        public bool IsTag { get; set; }
    }
}
