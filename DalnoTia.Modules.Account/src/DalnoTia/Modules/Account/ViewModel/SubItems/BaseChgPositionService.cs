/*
 * Turns a request to resize one held position into a list of orders and sends it. The constructor
 * records the position, its trade account and a contract value, and points the order template at
 * the position's code. CalcByChgOperater records how the change is measured and hands the value to
 * a virtual hook. Subclasses override the hooks, build orders and store them through
 * AddPlaceOrder, and SendAdjustOrder later submits that stored list. The order source label
 * depends on both the position operation and the change measure. Two small classes carry
 * XML-serialised column tips.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using torsafen;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    class BaseChgPositionService
    {
        /// <summary>
        /// Both lists start with exactly the one position and account added by the constructor; the
        /// account list is what orders get split across.
        /// </summary>
        public List<PositionSizeEntity> PositionSizeList { get; private set; } = new List<PositionSizeEntity>();
        public List<NativeTradeAccountID> SelectedTradeAccountList { get; private set; } = new List<NativeTradeAccountID>();
        #region ...
        private string qunantityUnitDesc = "手";
        #endregion

        /// <summary>
        /// Template for orders built from this service: limit price and speculative aim, with the
        /// code filled in by the constructor.
        /// </summary>
        private PlaceOrderEntity poEntity = new PlaceOrderEntity()
        {
            PO = {
                detail = {
                    orderPriceType = OrderPriceType.OT_LIMIT
                    , orderSource = "持仓增仓%"
                    , aimType = AimType.Speculate
                }
            }
        };

        /// <summary>
        /// Orders waiting to be sent. AddPlaceOrder replaces the whole list and a zero change
        /// clears it, so it always reflects the latest calculation that stored orders.
        /// </summary>
        protected List<PlaceOrder> PlaceOrderList { get; set; } = new List<PlaceOrder>();

        public BaseChgPositionService(EPositionOperater ePositionOperater, PositionSizeEntity positionSizeEntity)
        {            
            PositionOperater = ePositionOperater;
            Orignal = positionSizeEntity;

            // Contract value is units per contract times point value, e.g. 100 units at 1.0 gives
            // 100. Without contract data it falls back to 1, so price-times-value products stay
            // usable.
            var contractProperty = positionSizeEntity.CodeID.GetContractPropertyEntity();
            if (contractProperty != null)
            {
                ContractValue = contractProperty.NContractUnit * contractProperty.FBigPointValue;
            }
            else
            {
                ContractValue = 1.0f;
            }

            PositionSizeList.Add(positionSizeEntity);
            SelectedTradeAccountList.Add(positionSizeEntity.GetTradeAccountID());
            
            // Only the code is set here; the other template fields keep the initializer's values.
            poEntity.PO.detail.codeId = positionSizeEntity.CodeID;
        }

        public Double ContractValue
        { get; set; }

        public string QunantityUnitDesc { get; set; }

        public EPositionOperater PositionOperater { get; set; }

        public PositionSizeEntity Orignal
        { get; private set; }

        /// <summary>
        /// 调整量
        /// </summary>
        public string Quantity
        { get; set; }

        /// <summary>
        /// 总的调整量
        /// </summary>
        public Int32 TotalVolumn
        { get; set; }

        public PlaceOrderEntity PoEntity
        {
            get { return poEntity; }
            set { poEntity = value; }
        }

        public EChgOperater ChgOperater { get; private set; }
        /// <summary>
        /// ChgOperater is stored before anything else because GetPlaceOrderSource reads it to
        /// choose the label suffix for orders built during this call.
        /// </summary>
        public void CalcByChgOperater(EChgOperater eChgOperater, Double chgvalue)
        {
            ChgOperater = eChgOperater;
            // Values within 1e-06 of zero clear the display and any earlier order list.
            if (CyvaNix.Common.NormalCommon.IsZero(chgvalue, 1e-06))
            {
                Quantity = "0";
                TotalVolumn = 0;
                this.PlaceOrderList.Clear();
                return;
            }

            // Each case goes to a virtual hook. An enum value with no case leaves Quantity,
            // TotalVolumn and the order list as they were.
            switch (eChgOperater)
            {
                case EChgOperater.EChgOperater_AddPositionPercent:
                    CalcByAddPositionPercent(chgvalue);
                    break;

                case EChgOperater.EChgOperater_SubPositionPercent:
                    CalcBySubPositionPercent(chgvalue);
                    break;

                case EChgOperater.EChgOperater_BackhandPercent:
                    CalcByBackhandPercent(chgvalue);
                    break;

                case EChgOperater.EChgOperater_MarketValue:
                    CalcByMarketValue(chgvalue);
                    break;

                case EChgOperater.EChgOperater_Quantity:
                    CalcByQuantity(chgvalue);
                    break;
            }
        }

        protected virtual void CalcByAddPositionPercent(Double chgvalue) { }
        protected virtual void CalcBySubPositionPercent(Double chgvalue) { }
        protected virtual void CalcByBackhandPercent(Double chgvalue) { }
        protected virtual void CalcByMarketValue(Double chgvalue) { }
        protected virtual void CalcByQuantity(Double chgvalue) { }

        /// <summary>
        /// Clearing first makes each calculation replace the previous orders, so repeated edits of
        /// the input never stack orders.
        /// </summary>
        protected void AddPlaceOrder(List<PlaceOrder> placeOrderList)
        {
            this.PlaceOrderList.Clear();
            this.PlaceOrderList.AddRange(placeOrderList);
        }

        /// <summary>
        /// Builds the label for orders and error messages. The base part comes from
        /// PositionOperater and defaults to the add-position label. The suffix comes from
        /// ChgOperater: market value and quantity have their own text, and every other measure gets
        /// the percent suffix. E.g. backhand by market value gives the backhand label followed by
        /// the market-value suffix.
        /// </summary>
        protected string GetPlaceOrderSource()
        {
            var soruce = "持仓---加仓";
            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    soruce = "持仓---减仓";
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    soruce = "持仓---反手";
                    break;
                case EPositionOperater.EPositionOperater_Composite:
                    soruce = "持仓---组合";
                    break;
                case EPositionOperater.EPositionOperater_Exercise:
                    soruce = "持仓---行权";
                    break;
                default:
                    break;
            }

            switch (this.ChgOperater)
            {
                case EChgOperater.EChgOperater_MarketValue:
                    soruce += "按市值";
                    break;
                case EChgOperater.EChgOperater_Quantity:
                    soruce += "按手数";
                    break;
                default:
                    soruce += "按%";
                    break;
            }

            return soruce;
        }

        /// <summary>
        /// Submits the current order list with the given rule through the trade center. A non-zero
        /// error code only shows an error message carrying the source label. The list is passed to
        /// the order data store whether or not the request succeeded.
        /// </summary>
        public void SendAdjustOrder(ImplementRule openImplementRule)
        {
            var cr = BriviVik.Modules.Services.Futures.DataManager.Instance.TradeCenterClr.ReqPlaceOrder(this.PlaceOrderList, openImplementRule);
            if (cr.errCode != 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, GetPlaceOrderSource() + " 失败: " + cr.errMsg);
            }
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(this.PlaceOrderList);
        }
    }

    /// <summary>
    /// One tip entry; both values serialise as XML attributes of its element.
    /// </summary>
    public class TipItem
    {
        [System.Xml.Serialization.XmlAttribute]
        public string FieldName
        { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string ColumnTip
        { get; set; }
    }

    /// <summary>
    /// Named group of tips: Name is an attribute, and TipItems serialise as child elements and
    /// start as an empty list.
    /// </summary>
    public class Tips
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Name
        { get; set; }

        public List<TipItem> TipItems { get; set; } = new List<TipItem>();
    }
}
