/*
 * Turns the trade panel's editing entities into order lists and works out the price labels,
 * offsets and display prices shown for them. CalcPlaceOrder, CalcTriggerPlaceOrder and
 * CalcModePlaceOrder pass PoEntity or TriggerPoEntity through MultiOrderCal, which splits one
 * order across the chosen trade accounts. Each resulting PlaceOrder is then wrapped in a
 * PlaceOrderEntity and added to RspPlaceOrderList. Each of these methods, and the adjust-position
 * path, clears RspPlaceOrderList before refilling it, so only the latest calculation is kept.
 * m_OrderImportData and m_CustomImportData are used by one calculation and then set back to null.
 * GetPOTradeAccInfoList reads RspPlaceOrderList, so it only reflects a calculation that has
 * already run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Model;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Common;

namespace DalnoTia.Modules.Trader.ViewModel
{
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region 开仓Trigger时，设置的敲入类型

        protected void SetAdjustOpenImplementRule()
        {
            // The value is cleared first, so it is nonzero only in the AppointPrice branch when
            // TriggerPoEntityPrice has text.
            TiggerOpenImplementRule.value = 0;
            // In common mode the rule comes only from the global adjust settings. A market setting
            // means no offset. Any other setting becomes opponent price with AdjustOffset.
            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType ==
                    PlaceOrderPriceType.MarketPrice)
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustOffset;

                }
            }
            else
            {
                // The entity's offset is taken first. The AppointPrice and MarketPrice cases then
                // reset it to 0, while the opponent, last and resting cases keep it. A price type
                // with no case keeps the offset but leaves type as it was before the call.
                TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
                switch (OpenPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.AppointPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                        if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                        {
                            TiggerOpenImplementRule.value = 0;
                        }
                        else
                        {
                            // Non-empty text must parse as a number in the current culture,
                            // because double.Parse throws otherwise. Null or empty text leaves
                            // value at 0.
                            TiggerOpenImplementRule.value = double.Parse(TriggerPoEntityPrice);
                        }
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.OpponentPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.RestingOrderPrice;
                        break;
                }
            }
        }

        #endregion

        protected void CopyToTriggerPOEntity(PlaceOrderEntity poe, PlaceOrderEntity triggerPoe)
        {
            // Only the code and aim type are carried over. The trigger entity's own direction,
            // offsets and prices are left as the user set them.
            triggerPoe.CodeId = poe.CodeId;
            triggerPoe.PO.detail.aimType = poe.PO.detail.aimType;
        }

        /// <summary>
        /// 普通下单的显示价格计算
        /// </summary>
        protected void CalcOffsetPrice()
        {
            // Both calls pass useDisplayPrice true. The offsets are therefore added to the prices
            // currently shown, not to PO.detail.price, so each result builds on what was last
            // written there.
            CalcOffsetPrice(ref poEntity, CurrentCPEntity, true);
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, true);
        }

        /// <summary>
        /// 普通下单的显示价格计算
        /// </summary>
        /// <param name="poe"></param>
        /// <param name="cpe"></param>
        protected void CalcOffsetPrice(ref PlaceOrderEntity poe, ContractPropertyEntity cpe,bool useDisplayPrice = false)
        {
            if (poe == null || cpe == null) return;
            // Offsets are counted in ticks. For example, Offset 2 with PriceTick 0.2 gives 0.4, so
            // a base of 100 becomes BuyPrice 100.4 and SellPrice 99.6. The buy side always moves
            // up and the sell side down by the same amount.
            double offset = poe.Offset * cpe.PriceTick;
            double buyPrice = 0;
            double sellPrice = 0;
            if (useDisplayPrice)
            {
                buyPrice = poe.PlaceOrderDisplayPrice.BuyPrice;
                sellPrice = poe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                buyPrice = sellPrice = poe.PO.detail.price;
            }

            poe.PlaceOrderDisplayPrice.BuyPrice = buyPrice + offset;
            poe.PlaceOrderDisplayPrice.SellPrice = sellPrice - offset;
        }

        /// <summary>
        /// 条件单的显示价格计算
        /// </summary>
        /// <param name="triggerPoe"></param>
        /// <param name="cpe"></param>
        protected virtual void CalcTriggerOffsetPrice(ref PlaceOrderEntity triggerPoe, ContractPropertyEntity cpe, bool useDisplayPrice = false)
        {
            if (triggerPoe == null || cpe == null) return;

            double buyPrice = 0;
            double sellPrice = 0;

            if (useDisplayPrice)
            {
                buyPrice = triggerPoe.PlaceOrderDisplayPrice.BuyPrice;
                sellPrice = triggerPoe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                buyPrice = sellPrice = triggerPoe.PO.detail.price;
            }

            // Prices are built in two steps: the trigger price is the base plus or minus
            // TriggerOffset ticks, and the order price is the trigger price plus or minus Offset
            // ticks. For example, base 100, tick 0.5, TriggerOffset 2 and Offset 1 give TriggerBuy
            // 101, TriggerSell 99, Buy 101.5 and Sell 98.5.
            double triggerOffset= triggerPoe.TriggerOffset * cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice = buyPrice + triggerOffset;
            triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice = sellPrice - triggerOffset;

            double offset = triggerPoe.Offset * cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.BuyPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice + offset;
            triggerPoe.PlaceOrderDisplayPrice.SellPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice - offset;
        }

        protected void SetOffsetMax(AdjustPositionPara adjustPosition)
        {
            // When ReduceOffsetType is true the bound is 100, and a ReduceOffset above it is
            // pulled down to 100. Otherwise the bound is int.MaxValue and ReduceOffset is not
            // touched. Only AdjustPositionParams is read and written.
            if (AdjustPositionParams.ReduceOffsetType)
            {
                AdjustPositionParams.OffsetMax = 100;
                if (AdjustPositionParams.ReduceOffset > AdjustPositionParams.OffsetMax)
                {
                    AdjustPositionParams.ReduceOffset = AdjustPositionParams.OffsetMax;
                }
            }
            else
            {
                AdjustPositionParams.OffsetMax = int.MaxValue;
            }
        }

        //设置条件单Offset最小值
        protected void SetTiggerMin()
        {
            // Outside the Add mode the trigger offset cannot go below 0, and a negative value
            // already set is raised to 0. Add mode allows any int, because the minimum becomes
            // int.MinValue.
            if (SelectedTiggerLastPriceType != TiggerLastPriceType.Add)
            {
                TiggerOffsetMin = 0;
                if (TriggerPoEntity.TriggerOffset < TiggerOffsetMin)
                {
                    TriggerPoEntity.TriggerOffset = TiggerOffsetMin;
                }
            }
            else
            {
                TiggerOffsetMin = int.MinValue;
            }
        }

        protected List<PlaceOrder> MultiOrderCal(PlaceOrderEntity poe)
        {
            var tradeAccs = new List<NativeTradeAccountID>();
            // Accounts are filtered by the PTA_TRADERS permission only when a template is enabled
            // and the pane is not Mode. In every other case all selected accounts are used. An
            // empty selection is passed on as an empty list.
            if (EnableTemplate)
            {
                if (PlaceOrderPaneIndex == PlaceOrderPane.Mode)
                {
                    tradeAccs = SelectedTradeAccounts.ToList();
                }
                else
                {
                    foreach (var id in SelectedTradeAccounts)
                    {
                        if (TradeHelper.GetTradeAccPermissionStatus(id, NativePrivilegeType.PTA_TRADERS))
                        {
                            tradeAccs.Add(id);
                        }
                    }
                }
            }
            else
            {
                tradeAccs = SelectedTradeAccounts.ToList();
            }



            // TradeHelper.MultiOrderCal gets the order detail, the translated place-order rule,
            // the rule switch, IsMinOne and the current code IDs, and returns one PlaceOrder per
            // split.
            return TradeHelper.MultiOrderCal(tradeAccs, poe.PO.detail,TransPlaceOrderRule(currentPlaceOrderRule), UsePlaceOrderRuleSetting, IsMinOne, GetCodeIDs());
        }

        protected List<PlaceOrder> CalcPlaceOrder(string direct)
        {
            // When the adjust flags match the selected rule type and value, the direction, import
            // data and per-order setup below are skipped. The whole list then comes from the
            // adjust-position calculation, priced with the selected price type.
            if (AdjustPositionParams.CheckSetAdjustFlags(SelectedPlaceOrderRuleType,SelectedPlaceOrderRuleValue))
            {
                AdjustPositionParams.EnableTradeAccMultiple = UsePlaceOrderRuleSetting;
                return CalcAdjustPositionPlaceOrder(SelectedPlaceOrderPriceType);
            }

            Direct tempDirect;
            // The text must name a Direct value. If it doesn't, a close order falls back to Buy,
            // and an open order keeps whatever direction PoEntity already had.
            if (Enum.TryParse(direct, out tempDirect))
            {
                PoEntity.Direct = tempDirect;
            }
            else if (PoEntity.PsType.IsClose())
            {
                PoEntity.Direct = Direct.Buy;
            }
            PoEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
            PoEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            // Imported order data takes the place of the computed split for one call only. It is
            // cleared right after, so the next call splits PoEntity normally.
            var pos = m_OrderImportData == null ? MultiOrderCal(PoEntity) : TradeHelper.GetOrderImportPoList(SelectedTradeAccounts,m_OrderImportData) ;
            m_OrderImportData = null;
            RspPlaceOrderList.Clear();
            foreach (var po in pos)
            {
                // Only stock sell orders have their quantity passed through RoundQuantity with
                // BaseShares and IncrementalShares. Buys and non-stock orders keep the split
                // quantity.
                if (IsStock && po.detail.direct == Direct.Sell)
                {
                    po.quantity = TradeHelper.RoundQuantity(po.quantity, BaseShares, IncrementalShares);
                }
                // Each order gets a fresh GUID string, so orders from one calculation carry
                // distinct client flags.
                po.clientOrderFlag = Guid.NewGuid().ToString();
                var rspPo = new PlaceOrderEntity(po);
                rspPo.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                // The entity is created from po before the price type is applied. The label,
                // offset, insert time and order price type set here land on the entity's order
                // detail.
                setPlaceOrderPriceType(rspPo, SelectedPlaceOrderPriceType);
                po.detail.instructionType = InstructionType;
                TradeHelper.FillOrderLeverMV(rspPo);
                RspPlaceOrderList.Add(rspPo);
            }
            RaiseOrderColorChanged();
            return pos;
        }

        private void setPlaceOrderPriceType(PlaceOrderEntity poe, PlaceOrderPriceType priceType)
        {
            // Offset starts at 0 and the label starts from CommonHelper's text for the type. A
            // price type with no case below keeps those two values and still gets an order price
            // type at the end.
            poe.Offset = 0;
            poe.ShowPlacePrice = CommonHelper.GetPriceTypeString(priceType);
            if (IsCommonPlaceOrder)
            {
                // In common mode the opponent, last and resting types take NormOffset. The market,
                // limit-up, limit-down and appointed types stay at 0.
                switch (priceType)
                {
                    case PlaceOrderPriceType.OpponentPrice:
                        poe.ShowPlacePrice = "对手价";
                        poe.Offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        poe.ShowPlacePrice = "最新价";
                        poe.Offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        poe.ShowPlacePrice = "挂单价";
                        poe.Offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        poe.ShowPlacePrice = "市价";
                        poe.Offset = 0;
                        break;
                    case PlaceOrderPriceType.UpperLimitPrice:
                        poe.ShowPlacePrice = "涨停价";
                        poe.Offset = 0;
                        // The limit-up and limit-down cases overwrite the order's own price with
                        // the current tick's limit, so CurrentTickEntity must be set when either
                        // type is chosen.
                        poe.PO.detail.price = CurrentTickEntity.UpperLimit;
                        break;
                    case PlaceOrderPriceType.LowerLimitPrice:
                        poe.ShowPlacePrice = "跌停价";
                        poe.Offset = 0;
                        poe.PO.detail.price = CurrentTickEntity.LowerLimit;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        poe.ShowPlacePrice = (PoEntityPrice +
                                              SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AppointPriceOffset *
                                              CurrentCPEntity.PriceTick).ToString();
                        poe.Offset = 0;
                        break;
                }
            }
            else
            {
                // Outside common mode no case sets an offset, so the offset stays 0 for every
                // price type. The appointed price is shown without any settings offset.
                switch (priceType)
                {
                    case PlaceOrderPriceType.OpponentPrice:
                        poe.ShowPlacePrice = "对手价";
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        poe.ShowPlacePrice = "最新价";
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        poe.ShowPlacePrice = "挂单价";
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        poe.ShowPlacePrice = "市价";
                        poe.Offset = 0;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        poe.ShowPlacePrice = PoEntityPrice.ToString();
                        poe.Offset = 0;
                        break;
                }
            }
            poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            poe.PO.detail.orderPriceType = GetOrderPriceType(priceType);
        }

        /// <summary>
        /// 获取报价类型
        /// </summary>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        protected OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            // Only MarketPrice and the four named stock and futures types map to their own codes.
            // Every other type, including opponent, last, resting and appointed price, becomes
            // OT_LIMIT. The initial value is always replaced by one of the branches.
            OrderPriceType result = OrderPriceType.OT_FUTR_MARKET;
            if (placeOrderPriceType == PlaceOrderPriceType.MarketPrice)
            {
                result = OrderPriceType.OT_FUTR_MARKET;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtStkBestToCancel)
            {
                result = OrderPriceType.OT_STK_BEST_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtStkBestToLimit)
            {
                result = OrderPriceType.OT_STK_BEST_TO_LIMIT;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel)
            {
                result = OrderPriceType.OT_FUTR_FIVELEVEL_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToLimit)
            {
                result = OrderPriceType.OT_FUTR_FIVELEVEL_TO_LIMIT;
            }
            else
            {
                result = OrderPriceType.OT_LIMIT;
            }
            return result;
        }

        protected List<PlaceOrder> CalcTriggerPlaceOrder(string direct)
        {
            Direct temp;
            // The parse result is not checked. Text that doesn't name a Direct leaves temp at
            // default(Direct), and that value is assigned to the trigger entity.
            Enum.TryParse(direct, out temp);

            CopyToTriggerPOEntity(PoEntity, TriggerPoEntity);

            TriggerPoEntity.Direct = temp;
            TriggerPoEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
            TriggerPoEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            var pos = MultiOrderCal(TriggerPoEntity);

            RspPlaceOrderList.Clear();
            foreach (var po in pos)
            {
                if (IsStock && po.detail.direct == Direct.Sell)
                {
                    po.quantity = TradeHelper.RoundQuantity(po.quantity, BaseShares, IncrementalShares);
                }
                po.clientOrderFlag = Guid.NewGuid().ToString();
                // When the open price type is market, the raw order is switched to a market order
                // type before it is wrapped. Other types keep what MultiOrderCal produced.
                if (OpenPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    po.detail.orderPriceType = OrderPriceType.OT_FUTR_MARKET;
                }
                var rspPo = new PlaceOrderEntity(po);
                // Every response entity takes the trigger entity's display prices, so the list
                // shows the prices that CalcTriggerOffsetPrice last computed.
                rspPo.PlaceOrderDisplayPrice = TriggerPoEntity.PlaceOrderDisplayPrice;
                rspPo.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                // In common mode the label depends only on the settings' open-trigger price type.
                // For a non-market setting, open orders take OpenTiggerOffset and other position
                // types take CoverTiggerOffset.
                if (IsCommonPlaceOrder)
                {
                    if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType ==
                        PlaceOrderPriceType.MarketPrice)
                    {
                        rspPo.ShowPlacePrice = "市价";
                        rspPo.Offset = 0;
                    }
                    else
                    {
                        rspPo.ShowPlacePrice = "对手价";
                        if (rspPo.PsType.IsOpen())
                        {
                            rspPo.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                        }
                        else
                        {
                            rspPo.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                        }
                    }
                }
                else
                {
                    rspPo.Offset = TriggerPoEntity.Offset;
                    // The market and appointed cases reset the offset to 0. The other listed cases
                    // keep TriggerPoEntity.Offset. A price type with no case keeps that offset and
                    // leaves ShowPlacePrice unset here.
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.OpponentPrice:
                            rspPo.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            rspPo.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            rspPo.ShowPlacePrice = "市价";
                            rspPo.Offset = 0;
                            break;
                        case PlaceOrderPriceType.HighPrice:
                            rspPo.ShowPlacePrice = "最高价";
                            break;
                        case PlaceOrderPriceType.LowPrice:
                            rspPo.ShowPlacePrice = "最低价";
                            break;
                        case PlaceOrderPriceType.AppointPrice:
                            rspPo.ShowPlacePrice = TriggerPoEntityPrice;
                            rspPo.Offset = 0;
                            break;
                    }
                }
                // Wizard orders show a fixed dynamic-trigger label with no trigger offset.
                // Otherwise the trigger label and offset follow
                // SelectedPlaceOrderPriceTypeTrigger.
                if (PlaceOrderWizardFlag)
                {
                    rspPo.ShowTriggerPrice = "动态条件单";
                    rspPo.TriggerOffset = 0;
                }
                else
                {
                    rspPo.TriggerOffset = TriggerPoEntity.TriggerOffset;
                    switch (SelectedPlaceOrderPriceTypeTrigger)
                    {
                        case PlaceOrderPriceType.AppointPrice:
                            if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                            {
                                rspPo.ShowTriggerPrice = 0.ToString();
                            }
                            else
                            {
                                rspPo.ShowTriggerPrice = TriggerPoEntityPrice;
                            }
                            rspPo.TriggerOffset = 0;
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            rspPo.ShowTriggerPrice = "最新价";
                            // In Reduce mode the stored offset is negated, so a TriggerOffset of 3
                            // becomes -3. Any other mode keeps +3.
                            rspPo.TriggerOffset = SelectedTiggerLastPriceType == TiggerLastPriceType.Reduce
                                ? -TriggerPoEntity.TriggerOffset
                                : TriggerPoEntity.TriggerOffset;
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            rspPo.ShowTriggerPrice = "市价";
                            rspPo.TriggerOffset = 0;
                            break;
                    }
                }
                rspPo.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(rspPo);
            }
            return pos;
        }

        private List<PlaceOrder> CalcAdjustPositionPlaceOrder(PlaceOrderPriceType? priceType = null)
         {
            //确定最大可用Offset
             SetRiskOffsetMax(AdjustPositionParams);

            // The custom path reads m_CustomImportData, and that field is cleared right after, so
            // it is used by one calculation only. The standard path sizes orders from
            // positionSizeList for the current code IDs.
            List<PlaceOrder> poList = AdjustPositionParams.IsAdjustCustom()
                ? TradeHelper.GetCustomPoList(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, m_CustomImportData)
                : TradeHelper.GetPoList(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, GetCodeIDs());
            m_CustomImportData = null;
            // The full poList is returned, including orders with zero quantity.
            // AddPlaceOrder2RspOrders adds only positive-quantity orders to RspPlaceOrderList.
            AddPlaceOrder2RspOrders(poList, priceType);
            return poList;
        }

        private List<PlaceOrderEntity> AddPlaceOrder2RspOrders(List<PlaceOrder> poList, PlaceOrderPriceType? priceType = null, bool isClearOld = true)
        {
            // Callers passing isClearOld false can append to orders already in the list. The
            // returned list holds only the entities added by this call.
            if (isClearOld)
                RspPlaceOrderList.Clear();
            List<PlaceOrderEntity> result = new List<PlaceOrderEntity>();
            foreach (var po in poList)
            {
                po.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                var rspPo = new PlaceOrderEntity(po);
                // An explicit price type goes through setPlaceOrderPriceType. Without one, common
                // mode uses the adjust settings. Otherwise the trigger entity's offset and open
                // price type are used, and types with no case keep that offset with no label.
                if (priceType != null)
                    setPlaceOrderPriceType(rspPo, (PlaceOrderPriceType)priceType);
                else if (IsCommonPlaceOrder)
                {
                    if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType ==
                        PlaceOrderPriceType.MarketPrice)
                    {
                        rspPo.ShowPlacePrice = "市价";
                        rspPo.Offset = 0;
                    }
                    else
                    {
                        rspPo.ShowPlacePrice = "对手价";
                        rspPo.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustOffset;
                    }
                }
                else
                {
                    rspPo.Offset = TriggerPoEntity.Offset;
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.LastPrice:
                            rspPo.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.OpponentPrice:
                            rspPo.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            rspPo.ShowPlacePrice = "市价";
                            rspPo.Offset = 0;
                            break;
                    }
                }

                rspPo.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                // This line runs after the branches above, so the order price type from
                // setPlaceOrderPriceType is replaced by the plain order's type.
                rspPo.PO.detail.orderPriceType = poEntity.PO.detail.orderPriceType;
                // Orders with zero or negative quantity are neither shown nor returned here, and
                // they also skip the lever and market value fill.
                if (rspPo.Quantity > 0)
                {
                    TradeHelper.FillOrderLeverMV(rspPo);
                    RspPlaceOrderList.Add(rspPo);
                    result.Add(rspPo);
                }
            }
            RaiseOrderColorChanged();
            return result;
        }

        private bool CheckModeTradeAccPosIsChecked(NativeCodeID codeID, NativeTradeAccountID tradeAccID)
        {
            // Returns true when at least one checked row matches both the code and the account.
            // Unchecked rows never count.
            return TradeAccPostionList.FindIndex(it =>
            {
                if (it.IsChecked)
                {
                    if (it.CodeId.Equals(codeID))
                    {
                        if (it.TradeAcc.Equals(tradeAccID))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }) >= 0;
        }

        private List<PlaceOrder> CalcModePlaceOrder()
        {
            //clean
            RspPlaceOrderList.Clear();
            var pos = new List<PlaceOrder>();
            // One clone of TriggerPoEntity is made per current code ID. Each clone is stamped with
            // the pane's order source and then split across accounts, and the splits are joined
            // into one list.
            foreach (var codeId in GetCodeIDs())
            {
                var poe = new PlaceOrderEntity();
                poe = TriggerPoEntity.Clone() as PlaceOrderEntity;
                poe.CodeId = codeId;
                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                poe.PO.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                var tempPosLow = MultiOrderCal(poe);
                pos.AddRange(tempPosLow);
            }
            foreach (var po in pos)
            {
                po.clientOrderFlag = Guid.NewGuid().ToString();
                var rspPo = new PlaceOrderEntity(po);
                // In common mode the label is always opponent price, whatever the open-trigger
                // price type setting is. Only the offset depends on whether the position type is
                // open.
                if (IsCommonPlaceOrder)
                {
                    rspPo.ShowPlacePrice = "对手价";
                    if (rspPo.PsType.IsOpen())
                    {
                        rspPo.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                    }
                    else
                    {
                        rspPo.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                    }
                }
                else
                {
                    rspPo.Offset = TriggerPoEntity.Offset;
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.OpponentPrice:
                            rspPo.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            rspPo.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            rspPo.ShowPlacePrice = "市价";
                            rspPo.Offset = 0;
                            break;
                    }
                }

                rspPo.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                rspPo.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(rspPo);
            }

            return pos;
        }

        protected virtual List<PlaceOrder> CalcRiskControlOrder()
        {
            // The base class produces no risk-control orders. Derived classes override this to
            // supply them.
            return new List<PlaceOrder>();
        }

        private void GetPOTradeAccInfoList()
        {
            // Without a current tick the old list is kept as it is, and no change notification is
            // raised.
            if (CurrentTickEntity == null) return;
            POTradeAccInfoList.Clear();
            foreach (var po in RspPlaceOrderList)
            {
                // Entries without a TradeId are skipped, so they get no account info row.
                if (!String.IsNullOrEmpty(po.TradeId))
                {
                    var poInfo = new POTradeAccInfo(po.PO.tradeAcc)
                    {
                        Direct = po.Direct,
                        PsType = po.PsType,
                    };

                    poInfo.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(po.PO.tradeAcc);
                    SetQtyPOTradeAccInfo(ref poInfo, po);


                    var cp = CurrentTickEntity.GetContractProperty();
                    var blance = TradeHelper.GetBenchmarkBalance(po.PO.tradeAcc);
                    var price = TradeHelper.GetBenchmarkPrice(cp);
                    // Market value is quantity times the benchmark price times contract unit times
                    // big point value, and margin is that value times the margin rate. For
                    // example, 2 lots at 4000 with unit 10 and big point 1 give 80000, and a rate
                    // of 0.1 gives 8000.
                    poInfo.MarketValue = po.Quantity * price * cp.NContractUnit * cp.FBigPointValue;
                    poInfo.Margin = poInfo.MarketValue * (cp.FMarginRate );

                    var capital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(po.PO.tradeAcc);
                    // Lever, risk and the projected figures are filled only when the account has a
                    // capital entity. They are ratios to the benchmark balance, so a zero balance
                    // gives infinity or NaN instead of an exception.
                    if (capital != null)
                    {
                        poInfo.Lever = poInfo.MarketValue / blance;
                        poInfo.Risk = poInfo.Margin / blance;
                        // Cover and CoverToday subtract this order's margin and market value from
                        // the account's current totals, while all other position types add them.
                        // For example, a current margin of 50000 with an order margin of 8000
                        // gives 58000 for an open and 42000 for a close. RiskTo also adds the
                        // frozen margin.
                        poInfo.MarginTo = capital.Margin +
                                              poInfo.Margin * ((poInfo.PsType == PositionType.Cover ||
                                                                poInfo.PsType == PositionType.CoverToday)
                                                    ? -1
                                                    : 1);
                        poInfo.MarketValueTo = capital.TotalMarketValue + poInfo.MarketValue *
                                                                ((poInfo.PsType == PositionType.Cover ||
                                                                  poInfo.PsType == PositionType.CoverToday)
                                                                    ? -1
                                                                    : 1);
                        poInfo.LeverTo = poInfo.MarketValueTo / blance;
                        poInfo.RiskTo = (poInfo.MarginTo + capital.FrozenMargin) / blance;
                    }
                    POTradeAccInfoList.Add(poInfo);
                }
            }
            // The property name is passed as a string, so it must match the bound property
            // exactly.
            RaisePropertyChanged(@"POTradeAccInfoList");
        }

        private void SetQtyPOTradeAccInfo(ref POTradeAccInfo poInfo, PlaceOrderEntity po)
        {
            // An open with Buy fills QuantityBull and an open with Sell fills QuantityBear. For
            // closes the mapping is the other way round: a Sell closes long lots and fills
            // QuantityBull, a Buy closes short lots and fills QuantityBear. Keep both branches in
            // step when changing either one.
            if (poInfo.PsType.IsOpen())
            {
                if (poInfo.Direct == Direct.Buy)
                {
                    poInfo.QuantityBull = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBear = po.Quantity;
                }
            }
            else
            {
                if (poInfo.Direct == Direct.Sell)
                {
                    poInfo.QuantityBull = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBear = po.Quantity;
                }
            }

            // Only Cover and CoverToday subtract from the held totals. Every other position type,
            // including any other close type, adds.
            int symbol = poInfo.PsType == PositionType.Cover
                              || poInfo.PsType == PositionType.CoverToday
                              ? -1 : 1;

            // The projected totals are the held long and short totals plus or minus this order's
            // lots. For example, holding 5 long and selling 2 to close gives QuantityBull 2, so
            // ToQuantityBull is 5 - 2 = 3.
            var ps = DataManager.Instance.DataCenter.PsData.GetPositionSize(po.PO.tradeAcc, po.CodeId);
            if (ps != null)
            {
                poInfo.ToQuantityBull =
                    ps.GetPositionSizeInfo().Long.total +
                    poInfo.QuantityBull * symbol;
                poInfo.ToQuantityBear =
                    ps.GetPositionSizeInfo().Short.total + poInfo.QuantityBear * symbol;
            }
            else
            {
                // With no position record the projection starts from zero, so a close gives a
                // negative total that the lines below raise to 0.
                poInfo.ToQuantityBull = poInfo.QuantityBull * symbol;
                poInfo.ToQuantityBear = poInfo.QuantityBear * symbol;
            }


            // Projected totals are floored at 0, so closing more lots than are held shows 0, not a
            // negative position.
            poInfo.ToQuantityBull = poInfo.ToQuantityBull < 0 ? 0 : poInfo.ToQuantityBull;
            poInfo.ToQuantityBear = poInfo.ToQuantityBear < 0 ? 0 : poInfo.ToQuantityBear;
        }
    }
}
