/*
 * Backs a dialog that resizes one existing position. Init picks a stock or futures adjustment
 * service for the contract, fills the display fields, selects the appointed-price type and builds
 * the list of adjustment modes. ChangeChgOperater then asks the service for the resulting
 * quantity. The order entity lives in that service and is reached through PoEntity, so the service
 * must exist before any price-type change. Choosing a price type cascades through the visibility
 * flags, the API order type, the tick offset from global settings and the buy/sell preview texts,
 * and SendAdjustOrder turns that choice into an execution rule for the service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using CyvaNix.Common;
namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    /// <summary>
    /// Mixes plain backing fields that raise notices by name with DevExpress
    /// GetProperty/SetProperty storage; both notify bound views.
    /// </summary>
    public class ChgPositionViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Has no storage of its own: it reads and writes the entity held by ChgPositionService, so
        /// any access before Init has assigned the service throws a NullReferenceException.
        /// </summary>
        public PlaceOrderEntity PoEntity
        {
            get { return ChgPositionService.PoEntity; }
            set
            {
                ChgPositionService.PoEntity = value;
            }
        }


        private double poEntityPrice = default(double);
        /// <summary>
        /// 下单价格
        /// </summary>
        public double PoEntityPrice
        {
            get { return poEntityPrice; }
            set
            {
                // Acts only on a real change. It then copies the price into the order detail and
                // rebuilds the preview texts, so both stay in step with the edit box.
                if (poEntityPrice != value)
                {
                    poEntityPrice = value;
                    RaisePropertyChanged();
                    this.PoEntity.PO.detail.price = poEntityPrice;
                    SetShowPriceText();//下单价显示价
                }
            }
        }

        /// <summary>
        /// 价格是否隐藏
        /// </summary>
        public bool PoPriceHidden
        {
            // Derived, not stored: it is always the inverse of PoPriceVisible, which is why
            // PoPriceVisible's setter also raises this name.
            get { return !PoPriceVisible; }

        }
        private bool poPriceHiddenEx = true;
        /// <summary>
        /// 价格是否开启
        /// </summary>
        public bool PoPriceHiddenEx
        {
            // Reads come from PoPriceHidden, not from the backing field; the setter stores the
            // value and raises notices for this name and PoPriceEnableEx.
            get { return PoPriceHidden; }
            set
            {
                poPriceHiddenEx = value;
                RaisePropertyChanged();
                RaisePropertyChanged("PoPriceEnableEx");
            }

        }
        /// <summary>
        /// Chains through PoPriceEnabled and PoPriceHidden, so it always equals PoPriceVisible.
        /// </summary>
        public bool PoPriceEnableEx
        {
            get { return PoPriceEnabled; }
        }
        /// <summary>
        /// 价格是否开启
        /// </summary>
        public bool PoPriceEnabled
        {
            get { return !PoPriceHidden; }
        }


        private bool poPriceVisible = true;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool PoPriceVisible
        {
            get { return poPriceVisible; }
            set
            {
                if (value != poPriceVisible)
                {
                    poPriceVisible = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("PoPriceHidden");
                }
            }
        }
        private bool priceOffsetVisible = true;

        public bool PriceOffsetVisible
        {
            get { return priceOffsetVisible; }
            // Raises a notice on every assignment, even when the value is unchanged, unlike the
            // neighbouring flags.
            set { priceOffsetVisible = value; RaisePropertyChanged("PriceOffsetVisible"); }
        }
        /// <summary>
        /// 价格Py是否可见
        /// </summary>
        private bool poPyVisible = false;
        public bool PoPyVisible
        {
            get { return poPyVisible; }
            set
            {
                if (value != poPyVisible)
                {
                    poPyVisible = value;
                    RaisePropertyChanged("PoPyVisible");
                }
            }
        }
        private bool priceOffsetEnable;
        /// <summary>
        /// 偏移是否可用
        /// </summary>
        public bool PriceOffsetEnable
        {
            get
            {
                return priceOffsetEnable;
            }
            set
            {
                // The price-type setter sets this to false only for market price and to true for
                // every other type.
                if (value != priceOffsetEnable)
                {
                    priceOffsetEnable = value;
                    RaisePropertyChanged("PriceOffsetEnable");
                }
            }
        }
        /// <summary>
        /// Builds the buy and sell preview texts from the latest tick. The offset in ticks is
        /// scaled by the contract's PriceTick, added on the buy side and subtracted on the sell
        /// side. For example, with NormOffset 2, PriceTick 0.5, OpponentPrice, Ask0 100 and Bid0
        /// 99.5, the buy text is "101" and the sell text is "98.5".
        /// </summary>
        private void SetShowPriceText()
        {
            if (null != CurrentTickEntity)
            {
                var ticktick = NormOffset * CurrentTickEntity.GetContractProperty().PriceTick;
                if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
                {
                    // Appointed price ignores the offset: both sides show the typed price.
                    PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = PoEntityPrice.ToString();
                }
                else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice ||
                    SelectedPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    // Opponent and market price cross the spread: buy starts from Ask0 and sell
                    // from Bid0.
                    PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Ask0 + ticktick).ToString();
                    PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Bid0 - ticktick).ToString();
                }
                else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice)
                {
                    // Resting price quotes on the order's own side of the book: buy starts from
                    // Bid0 and sell from Ask0.
                    PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Bid0 + ticktick).ToString(); ;
                    PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Ask0 - ticktick).ToString(); ;
                }
                else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
                {
                    // Last price moves both sides away from the last trade by the same amount.
                    PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Last + ticktick).ToString();
                    PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Last - ticktick).ToString();
                }
            }
            else
            {
                // With no tick loaded, both texts show 0 and the method returns without setting
                // IsRefresh.
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = 0.ToString();
                return;
            }
            // Price types with no branch above keep their old texts but still flag a refresh.
            IsRefresh = true;
        }
        private PlaceOrderPriceType selectedPlaceOrderPriceType;
        /// <summary>
        /// 选择价格
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get
            {
                // Reading has a side effect: it resets PoPriceVisible to whether the type is
                // AppointPrice, which raises notices when that value flips.
                PoPriceVisible = selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice;
                return selectedPlaceOrderPriceType;
            }
            set
            {
                // Nothing below runs when the same type is set again, so re-selecting AppointPrice
                // does not reseed the price.
                if (value != selectedPlaceOrderPriceType)
                {
                    selectedPlaceOrderPriceType = value;
                    RaisePropertyChanged("SelectedPlaceOrderPriceType");
                    // Order matters here. The price reset and the API order type are written
                    // first; SetNormlOffset then loads the offset, whose setter rebuilds the
                    // preview texts with the new type already stored.
                    SetSelectedPlaceOrderPriceType(value);
                    SetNormlOffset();
                    // This step sets PoPriceVisible again after IsShowPriceOffset, so its value is
                    // the one left when the setter returns.
                    if (value == PlaceOrderPriceType.LastPrice || value == PlaceOrderPriceType.OpponentPrice || value == PlaceOrderPriceType.RestingPrice)
                    {
                        PoPyVisible = true;
                        PoPriceVisible = false;
                    }
                    else
                    {
                        PoPyVisible = false;
                        PoPriceVisible = true;
                    }

                    // Reading the property here runs the getter's AppointPrice visibility reset
                    // once more.
                    if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                    {
                        PriceOffsetEnable = false;
                    }
                    else
                    {
                        PriceOffsetEnable = true;
                    }
                    IsRefresh = true;

                    // The label depends on both type and offset, so it is refreshed by name here;
                    // NormOffset's setter raises only NormOffset.
                    RaisePropertyChanged("OrderPriceText");
                }
            }
        }
        /// <summary>
        /// 根据选择的价格类型显示对应的误差值，只有在对手价，对方价等类型时，偏差才有意义
        /// </summary>
        private void SetNormlOffset()
        {
            // For the three offset-based types, copies the tick count from the global trade
            // settings. Any other type returns without touching NormOffset, so the previous value
            // stays.
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.LastPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPriceOffset;
                    return;
                case PlaceOrderPriceType.RestingPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.RestingPriceOffset;
                    return;
                case PlaceOrderPriceType.OpponentPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpponentPriceOffset;
                    return;
                default:
                    return;
            }
        }
        private int normOffset;

        /// <summary>
        /// 加价偏差
        /// </summary>
        public int NormOffset
        {
            get { return normOffset; }
            set
            {
                // Assigns and notifies even for an equal value, and always rebuilds the preview
                // texts.
                normOffset = value;
                RaisePropertyChanged("NormOffset");
                SetShowPriceText();
            }
        }

        /// <summary>
        /// 设置下单价格类型
        /// </summary>
        /// <param name="value"></param>
        private void SetSelectedPlaceOrderPriceType(PlaceOrderPriceType value, bool requireResetPrice = true)
        {
            // The only call in this class uses the default true, so switching to AppointPrice
            // always reseeds the price from the last trade.
            if (requireResetPrice && value == PlaceOrderPriceType.AppointPrice)
            {
                ResetPoEntityPrice();
            }

            // Reads the backing field, which already holds the new value, so the PO detail gets
            // the matching API order type.
            this.PoEntity.PO.detail.orderPriceType = ConvertOrderPriceType(selectedPlaceOrderPriceType);
            IsShowPriceOffset(this.SelectedPlaceOrderPriceType);
        }

        /// <summary>
        /// Seeds the price from the last trade, or from 0 when no tick is loaded. It rounds the
        /// price through SetPoEntityPrice and swaps in the returned copy as the order entity.
        /// </summary>
        private void ResetPoEntityPrice()
        {
            double orderPrice = 0;
            if (null != CurrentTickEntity)
            {
                orderPrice = CurrentTickEntity.Last;
            }

            if (this.IsCommonPlaceOrder)
            {
                // Common orders also take the default offset from the global order settings.
                this.PoEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.Offset;
            }

            if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
            {
                this.PoEntity = SetPoEntityPrice(this.PoEntity, orderPrice);
            }
        }
        /// <summary>
        /// Returns a clone whose detail carries the rounded price, while the buy, sell and trigger
        /// display prices are written on the entity passed in, not on the clone. CurrentCPEntity
        /// must be set, since its Code is read without a null check.
        /// </summary>
        protected PlaceOrderEntity SetPoEntityPrice(PlaceOrderEntity poe, double orderPrice)
        {
            PlaceOrderEntity tmpPlaceOrderEntity = poe.Clone() as PlaceOrderEntity;
            if (!string.IsNullOrEmpty(CurrentCPEntity.Code))
            {
                // Rounding uses the contract's price exponent and is skipped when the contract
                // code is empty.
                orderPrice = TickDeepLevelEntity.GetRound(orderPrice, CurrentCPEntity.NPriceExponent);
            }
            tmpPlaceOrderEntity.PO.detail.price = orderPrice;
            // This is a reference comparison. PoEntityPrice follows only when the argument is the
            // live entity, and that also refreshes the preview texts.
            if (poe == PoEntity)
            {
                PoEntityPrice = orderPrice;
            }

            poe.PlaceOrderDisplayPrice.BuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.SellPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerBuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerSellPrice = orderPrice;
            return tmpPlaceOrderEntity;
        }
        /// <summary>
        /// 控制是否显示偏移量
        /// </summary>
        /// <param name="value"></param>
        private void IsShowPriceOffset(PlaceOrderPriceType value)
        {
            // Appointed price shows only the typed price; market price shows neither price nor
            // offset; every other type shows the offset instead of the price.
            switch (value)
            {
                case PlaceOrderPriceType.AppointPrice: //自定义价格
                    PoPriceVisible = true;
                    //只有手工输入价格
                    PriceOffsetVisible = false;
                    break;
                case PlaceOrderPriceType.MarketPrice: //市价
                    PoPriceVisible = false;
                    PriceOffsetVisible = false;
                    break;
                default:
                    PoPriceVisible = false;
                    PriceOffsetVisible = true;
                    break;
            }
        }
        /// <summary>
        /// 下单价格对应api值
        /// </summary>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        protected torsafen.FutureBiz.OrderPriceType ConvertOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            // Every type without its own branch, including appointed, opponent, resting and last
            // price, maps to a limit order; the initial market value is always overwritten.
            torsafen.FutureBiz.OrderPriceType value = torsafen.FutureBiz.OrderPriceType.OT_FUTR_MARKET;

            if (placeOrderPriceType == PlaceOrderPriceType.MarketPrice)//市价
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_FUTR_MARKET;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtStkBestToCancel) //FAK
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_STK_INSTANT_FILLED_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtStkTotalFilledOrCancel) //FOK
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_STK_TOTAL_FILLED_OR_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtStkOwnBest) //交易所排队价
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_STK_OWN_BEST;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel) //五档市价
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_FUTR_FIVELEVEL_TO_CANCEL;
            }
            else
            {
                value = torsafen.FutureBiz.OrderPriceType.OT_LIMIT;
            }

            return value;
        }
        #endregion Properties

        /// <summary>
        /// 显示加价偏移下单类型文字
        /// </summary>
        public string OrderPriceText
        {
            get
            {
                // Offset-based types append a signed tick count. For example, NormOffset 3 gives
                // "<name> +3", -2 gives "<name> -2", and 0 leaves "<name> " with a trailing space.
                string strOrderPrice = BriviVik.Common.CommonHelper.GetPriceTypeString(this.SelectedPlaceOrderPriceType);
                if ((this.SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice ||
                    this.SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice ||
                    this.SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
                    )
                {
                    strOrderPrice += " " + (this.NormOffset == 0 ? string.Empty : this.NormOffset > 0 ? string.Format("+{0}", this.NormOffset) : string.Format("{0}", this.NormOffset));
                }
                return strOrderPrice;
            }
        }
        private object poPriceTypesEx;
        /// <summary>
        /// 获取扩展的价格列表(不包含自定义价 1510版本)
        /// </summary>
        public object PoPriceTypesEx
        {
            get
            {
                // Built once and then cached. Key is the member's description text and Value the
                // enum member. Each listed value must carry a DescriptionAttribute, or the as-cast
                // yields null and reading Description throws.
                if (poPriceTypesEx == null)
                {
                    poPriceTypesEx = (from value in PlaceOrderPriceTypeList.GetPoPriceTypesEx(false).Cast<PlaceOrderPriceType>()
                                      select new { Key = (Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute).Description, Value = value }).ToList();
                }
                return poPriceTypesEx;
            }
        }
        private object stockPriceTypes;
        /// <summary>
        /// 股票加价类型专用
        /// </summary>
        public object StockPriceTypes
        {
            get
            {
                // Uses the same caching and description rule as PoPriceTypesEx, over the stock
                // price-type list.
                if (stockPriceTypes == null)
                {
                    stockPriceTypes = (from value in PlaceOrderPriceTypeList.GetStockOrderPriceTypes(false).Cast<PlaceOrderPriceType>()
                                       select new { Key = (Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute).Description, Value = value }).ToList();
                }
                return stockPriceTypes;
            }
        }
        public void OnPoEntityPriceChanged()
        {
            // When AppointPrice is already selected the setter does nothing, so the preview texts
            // and the refresh flag are updated here directly.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SetShowPriceText();
            IsRefresh = true;
        }

        /// <summary>
        /// 岗位描述
        /// </summary>
        public string TradeAccountDesc
        {
            get { return GetProperty(() => TradeAccountDesc); }
            set { SetProperty(() => TradeAccountDesc, value); }
        }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string ContractCode
        {
            get { return GetProperty(() => ContractCode); }
            set { SetProperty(() => ContractCode, value); }
        }
        /// <summary>
        /// 当前持仓，多失/空平
        /// </summary>
        public string Position
        {
            get { return GetProperty(() => Position); }
            set { SetProperty(() => Position, value); }
        }
        /// <summary>
        /// 加减后数量
        /// </summary>
        public string Quantity
        {
            get { return GetProperty(() => Quantity); }
            set { SetProperty(() => Quantity, value); }
        }

        /// <summary>
        /// 调整总手数
        /// </summary>
        public int TotalVolumn { get; private set; }

        /// <summary>
        /// Chg准则
        /// </summary>
        public EChgOperater ChgOperater
        {
            get { return GetProperty(() => ChgOperater); }
            set { SetProperty(() => ChgOperater, value); }
        }
        public double Percent_ChgValue { get; set; }
        public double Market_ChgValue { get; set; }
        public double Quantity_ChgValue { get; set; }
        /// <summary>
        /// 编辑框值
        /// </summary>
        public double ChgValue
        {
            get { return GetProperty(() => ChgValue); }
            set { SetProperty(() => ChgValue, value); }
        }

        /// <summary>
        /// 编辑框后边单位
        /// </summary>
        public string ChgUnit
        {
            get { return GetProperty(() => ChgUnit); }
            set { SetProperty(() => ChgUnit, value); }
        }
        /// <summary>
        /// 编辑框输入值
        /// </summary>
        public double ChgTextValue { get; set; }
        /// <summary>
        /// 多头手数
        /// </summary>
        public int LongQuantity
        {
            get { return GetProperty(() => LongQuantity); }
            set { SetProperty(() => LongQuantity, value); }
        }

        /// <summary>
        /// 空头手数
        /// </summary>
        public int ShortQuantity
        {
            get { return GetProperty(() => ShortQuantity); }
            set { SetProperty(() => ShortQuantity, value); }
        }

        #region Logic
        /// <summary>
        /// Set by Init; it decides which percentage mode joins the operator list.
        /// </summary>
        public EPositionOperater PositionOperater { get; set; }

        /// <summary>
        /// Must run before anything touches PoEntity or the price type. Stock contracts show only
        /// the long available quantity; futures show the net position with long and short totals,
        /// for example "3 (5 - 2)".
        /// </summary>
        public void Init(EPositionOperater ePositionOperater, PositionSizeEntity positionSizeEntity)
        {
            PositionOperater = ePositionOperater;

            if (positionSizeEntity.CodeID.IsStockContract())
            {
                ChgPositionService = new StockChgPositionService(ePositionOperater, positionSizeEntity);
                Position = string.Format("{0}", positionSizeEntity.LongAvailablePosition);
            }
            else
            {
                ChgPositionService = new FutureChgPositionService(ePositionOperater, positionSizeEntity);
                Position = string.Format("{0} ({1} - {2})", positionSizeEntity.NetPosition, positionSizeEntity.LongTotal, positionSizeEntity.ShortTotal);
            }

            TradeAccountDesc = positionSizeEntity.TradeId;
            ContractCode = positionSizeEntity.Code;

            ChgValue = 0;


            LongQuantity = 0;
            ShortQuantity = 0;
            Quantity = "0";
            // Runs after the service is created, because selecting the price type inside SetCodeId
            // writes into the service's order entity.
            SetCodeId(positionSizeEntity.CodeID);

            // Appends to ListChgOperater without clearing it, so a second Init adds a second set
            // of entries. The final call computes an initial quantity with ChgValue 0.
            CreateChgOperaterList();
            this.ChangeChgOperater();
        }
        private void SetCodeId(torsafen.NativeCodeID nativeCodeID)
        {
            this.CodeID = nativeCodeID;
            this.CurrentCPEntity = nativeCodeID.GetContractPropertyEntity();
            // The contract and tick lookups come before the price-type change because the price
            // reset reads both. A null tick is tolerated, but the contract entity is dereferenced.
            this.CurrentTickEntity = nativeCodeID.GetTickDeepLevelEntity();
            this.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
        }
        public void ChangeChgTextValue(double chgValue)
        {
            // Keeps the raw input and the bound value equal, then recomputes the resulting
            // quantity for the current mode.
            this.ChgTextValue = chgValue;
            this.ChgValue = chgValue;
            this.ChangeChgOperater();
        }

        /// <summary>
        /// Bound list of adjustment modes; CreateChgOperaterList only ever appends to it.
        /// </summary>
        public List<ChgOperaterModel> ListChgOperater { get; set; } = new List<ChgOperaterModel>();

        private void CreateChgOperaterList()
        {
            // Only the three percentage modes add an entry of their own and select it. For any
            // other operator the list holds just market value and quantity, and ChgOperater is
            // left as it was.
            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_AddPositionPercent:
                    ListChgOperater.Add(new ChgOperaterModel() { ChgOperater = EChgOperater.EChgOperater_AddPositionPercent });
                    ChgOperater = EChgOperater.EChgOperater_AddPositionPercent;
                    break;
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    ListChgOperater.Add(new ChgOperaterModel() { ChgOperater = EChgOperater.EChgOperater_SubPositionPercent });
                    ChgOperater = EChgOperater.EChgOperater_SubPositionPercent;
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    ListChgOperater.Add(new ChgOperaterModel() { ChgOperater = EChgOperater.EChgOperater_BackhandPercent });
                    ChgOperater = EChgOperater.EChgOperater_BackhandPercent;
                    break;

            }
            ListChgOperater.Add(new ChgOperaterModel() { ChgOperater = EChgOperater.EChgOperater_MarketValue });
            ListChgOperater.Add(new ChgOperaterModel() { ChgOperater = EChgOperater.EChgOperater_Quantity });

            // Fills each entry's display text from the operator's description.
            ListChgOperater.ForEach(c =>
            {
                c.Desc = c.ChgOperater.GetDesciption();
            });
        }
        /// <summary>
        /// Created by Init as a stock or futures variant. It holds the order entity, performs the
        /// quantity calculation and sends the order.
        /// </summary>
        internal BaseChgPositionService ChgPositionService { get; set; }
        public void ChangeChgOperater()
        {
            var chgUnit = "%";

            // The service calculates first, so the Quantity and TotalVolumn copied at the end
            // reflect this operator and value. The unit is % by default, 元 for market value, and
            // the service's own unit for quantity.
            ChgPositionService.CalcByChgOperater(ChgOperater, ChgValue);
            switch (ChgOperater)
            {
                case EChgOperater.EChgOperater_MarketValue:
                    chgUnit = "元";
                    break;
                case EChgOperater.EChgOperater_Quantity:
                    chgUnit = ChgPositionService.QunantityUnitDesc;
                    break;
                default:
                    break;
            }

            ChgUnit = chgUnit;
            Quantity = ChgPositionService.Quantity;
            TotalVolumn = ChgPositionService.TotalVolumn;
        }

        /// <summary>
        /// 发送调整持仓指令
        /// </summary>
        public void SendAdjustOrder()
        {
            // The execution rule is built at send time from the current price type and offset.
            ChgPositionService.SendAdjustOrder(GetOpenImplementRule());
        }
        public NativeCodeID CodeID { get; private set; }
        #endregion

        /// <summary>
        /// Set to true by price and text updates; this class never sets it back to false.
        /// </summary>
        public bool IsRefresh { get; set; }
        public bool IsCommonPlaceOrder { get; set; } = true;

        /// <summary>
        /// May be null; SetShowPriceText and ResetPoEntityPrice fall back to 0 when it is.
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }
        public ContractPropertyEntity CurrentCPEntity
        {
            get { return GetProperty(() => CurrentCPEntity); }
            set { SetProperty(() => CurrentCPEntity, value); }
        }
        /// <summary>
        /// 获取开仓时报单执行规则
        /// </summary>
        public torsafen.FutureBiz.ImplementRule GetOpenImplementRule()
        {
            // Value and offset start at 0. AppointPrice carries the typed price in value, and the
            // three offset-based types carry NormOffset ticks in offset. Fixed stock price is sent
            // as a resting order with no offset, and one-level-to-cancel as market price. Any
            // other type keeps the default rule type.
            torsafen.FutureBiz.ImplementRule imple_rule = new torsafen.FutureBiz.ImplementRule() { value = 0.0, offset = 0.0 };
            switch (this.SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.AppointPrice;
                    imple_rule.value = this.PoEntityPrice;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
                    imple_rule.offset = this.NormOffset;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.LastPrice;
                    imple_rule.offset = this.NormOffset;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.RestingOrderPrice;
                    imple_rule.offset = this.NormOffset;
                    break;
                case PlaceOrderPriceType.OtStkFixPrice:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.RestingOrderPrice;
                    imple_rule.offset = 0.0;
                    break;
                case PlaceOrderPriceType.OtFutrOneLevelToCancel:
                    imple_rule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
                    imple_rule.offset = 0.0;
                    break;
                default:
                    break;
            }
            return imple_rule;
        }
    }
    /// <summary>
    /// List entry pairing an adjustment mode with its display text; CreateChgOperaterList fills
    /// both.
    /// </summary>
    public class ChgOperaterModel
    {
        public EChgOperater ChgOperater { get; set; }
        public string Desc { get; set; }
    }
}
