/*
 * Partial stock order view model covering trigger-order pricing, the current contract and code
 * lists, custom account/contract rows, and trade-account selection. Trigger properties recompute
 * the trigger entity's display prices and its order price type whenever a price mode or offset
 * setting changes. SetCPEntity and SetCodeId switch contracts, move the market data subscription
 * and refresh the code lists, while the code-list and custom-row methods keep RspPlaceOrderList,
 * StockCodeIDList and StockTradeAccPostionList consistent and then call RaiseOrderColorChanged.
 * Account methods mark TradeAccList entries checked or enabled, hand the list to the view, and
 * rebuild SelectedTradeAccounts and its summary text from what the view reports.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using torsafen;
using torsafen.FutureBiz;
using System.Linq;
using BriviVik.Modules.Services;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Services;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class StockOrderViewModel:BasePlaceOrderCommon
    {
        #region 触发

        /// <summary>
        /// 触发价格类型
        /// </summary>
        public TiggerLastPriceType SelectedTiggerLastPriceType
        {
            get { return selectedTiggerLastPriceType; }
            set
            {
                // The notification goes out before SetTiggerMin, so TiggerOffsetMin and any
                // clamped TriggerOffset follow the new mode, and the preview text is rebuilt last
                // from the clamped offset.
                selectedTiggerLastPriceType = value; RaisePropertyChanged("SelectedTiggerLastPriceType");
                SetTiggerMin();
                SetTriggerShowPriceText();
            }
        }

        /// <summary>
        /// 触发报单价类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceTypeTrigger
        {
            get { return selectedPlaceOrderPriceTypeTrigger; }
            set
            {
                selectedPlaceOrderPriceTypeTrigger = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceTypeTrigger");
                // Only the opponent-price mode sends a limit order; every other trigger mode,
                // including UseSystem7, sets the market order type on the trigger entity.
                TriggerPoEntity.PO.detail.orderPriceType = selectedPlaceOrderPriceTypeTrigger ==
                                                           PlaceOrderPriceType.OpponentPrice
                    ? OrderPriceType.OT_LIMIT
                    : OrderPriceType.OT_FUTR_MARKET;
                // The manual trigger price box is shown only in UseSystem7 mode, and the offset is
                // enabled only in modes other than UseSystem7 and OpponentPrice.
                TriggerPoPriceVisible = value == PlaceOrderPriceType.UseSystem7;
                TriggerOffsetEnable = value != PlaceOrderPriceType.UseSystem7 &&
                                      value != PlaceOrderPriceType.OpponentPrice;
                SetTriggerShowPriceText();
            }
        }

        public bool TriggerPoPriceVisible
        {
            get { return triggerPoPriceVisible; }
            set { triggerPoPriceVisible = value; RaisePropertyChanged("TriggerPoPriceVisible"); }
        }

        /// <summary>
        /// 触发追价使能
        /// </summary>
        public bool TriggerOffsetEnable
        {
            get { return triggerOffsetEnable; }
            set
            {
                triggerOffsetEnable = value;
                RaisePropertyChanged("TriggerOffsetEnable");
                // Turning the offset off recalculates the trigger entity's display prices at once;
                // turning it on changes nothing until another recalculation.
                if (!value)
                {
                    ChangeTriggerOrderOffsetCmdExecute();
                }
            }
        }

        public bool TriggerPriceOffsetVisible
        {
            get { return triggerPriceOffsetVisible; }
            set { triggerPriceOffsetVisible = value; RaisePropertyChanged("TriggerPriceOffsetVisible"); }
        }

        public int TiggerOffsetMin
        {
            get { return tiggerOffsetMin; }
            set { tiggerOffsetMin = value;RaisePropertyChanged("TiggerOffsetMin"); }
        }

        /// <summary>
        /// Copies only the contract code and aim type into the trigger entity; price, direction and
        /// offsets keep their earlier values.
        /// </summary>
        protected void CopyToTriggerPOEntity(PlaceOrderEntity poe, PlaceOrderEntity triggerPoe)
        {
            triggerPoe.CodeId = poe.CodeId;
            triggerPoe.PO.detail.aimType = poe.PO.detail.aimType;
        }

        #region 启用下单配置

        public bool UseTriggerAssistantSetting
        {
            get { return useTriggerAssistantSetting; }
            set {useTriggerAssistantSetting = value;RaisePropertyChanged("UseTriggerAssistantSetting");}
        }

        public bool UseTriggerSetting
        {
            get { return useTriggerSetting; }
            set { useTriggerSetting = value;RaisePropertyChanged("UseTriggerSetting"); }
        }
        #endregion

        private void ChangeTriggerOrderOffsetCmdExecute()
        {
            // The field is passed by ref and then assigned back through the TriggerPoEntity
            // property, so whatever that setter does runs after the display prices change.
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity);
            TriggerPoEntity = triggerPoEntity;
            SetTriggerShowPriceText();
        }

        public void OnPoEntityPriceChanged()
        {
            // Sets the main order's price type, not SelectedPlaceOrderPriceTypeTrigger, to
            // UseSystem7, then rebuilds the trigger preview and asks for a refresh.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.UseSystem7;
            SetTriggerShowPriceText();
            IsRefresh = true;
        }

        #region 配置触发条件
        protected void SetTiggerOpenImplementRule()
        {
            // Cleared first so the value from an earlier call stays only where the UseSystem7
            // branch parses a new one.
            TiggerOpenImplementRule.value = 0;
            // In common mode the rule comes only from the global stock order settings; otherwise
            // it comes from the selected open price type and the trigger entity.
            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice)
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                    TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerOffset;
                }
            }
            else
            {
                // Default offset for the switch below; the UseSystem7 and OpponentPrice cases
                // overwrite it with 0.
                TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
                switch (OpenPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.UseSystem7:
                        TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                        if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                        {
                            TiggerOpenImplementRule.value = 0;
                        }
                        else
                        {
                            // Null or empty text, or text that is not a number, is mapped to 0.
                            double.TryParse(TriggerPoEntityPrice, out TiggerOpenImplementRule.value);
                        }
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.OpponentPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        // AppointPrice maps to the LastPrice rule type and LastPrice maps to
                        // AppointPrice; both keep the entity's offset.
                        TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                        break;
                    default:
                        TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors SetTiggerOpenImplementRule for the cover rule. In common mode it also checks
        /// OpenTiggerPlaceOrderPriceType but takes CoverTiggerOffset, and in custom mode it
        /// switches on OpenPlaceOrderPriceType as well.
        /// </summary>
        protected void SetTiggerCoverImplementRule()
        {
            TiggerCoverImplementRule.value = 0;

            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice)
                {
                    TiggerCoverImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerCoverImplementRule.offset = 0;
                }
                else
                {
                    TiggerCoverImplementRule.type = ImplementRuleType.LastPrice;
                    TiggerCoverImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.CoverTiggerOffset;
                }
            }
            else
            {
                TiggerCoverImplementRule.offset = TriggerPoEntity.Offset;
                switch (OpenPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.UseSystem7:
                        TiggerCoverImplementRule.type = ImplementRuleType.AppointPrice;
                        if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                        {
                            TiggerCoverImplementRule.value = 0;
                        }
                        else
                        {
                            double.TryParse(TriggerPoEntityPrice, out TiggerCoverImplementRule.value);
                        }
                        TiggerCoverImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.OpponentPrice:
                        TiggerCoverImplementRule.type = ImplementRuleType.OpponentPrice;
                        TiggerCoverImplementRule.offset = 0;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        TiggerCoverImplementRule.type = ImplementRuleType.LastPrice;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        TiggerCoverImplementRule.type = ImplementRuleType.AppointPrice;
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        TiggerCoverImplementRule.type = ImplementRuleType.MarketPrice;
                        break;
                    // Unlike the open rule, an unmatched price type leaves the cover rule's type
                    // as it was from the previous call.
                    default:
                        break;
                }
            }
            
        }

        
        #endregion

        /// <summary>
        /// Builds the trigger entity's display prices in ticks: trigger prices move away from the
        /// base price by TriggerOffset ticks, and order prices then move further by Offset ticks.
        /// Buys go up and sells go down.
        /// </summary>
        private void CalcTriggerOffsetPrice(ref PlaceOrderEntity triggerPoe, ContractPropertyEntity cpe, bool useDisplayPrice = false)
        {
            if (triggerPoe == null || cpe == null)
            {
                return;
            }
            double buyPrice = 0, sellPrice = 0;
            // With useDisplayPrice the current display buy and sell prices are the base; otherwise
            // both sides start from the order detail price.
            if (useDisplayPrice)
            {
                buyPrice = triggerPoe.PlaceOrderDisplayPrice.BuyPrice;
                sellPrice = triggerPoe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                buyPrice = sellPrice = triggerPoe.PO.detail.price;
            }

            // Example: base 10.00, PriceTick 0.01, TriggerOffset 2 gives a trigger buy of 10.02
            // and a trigger sell of 9.98.
            var triggerPrice = triggerPoe.TriggerOffset * cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice = buyPrice + triggerPrice;
            triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice = sellPrice - triggerPrice;

            // Continuing the example, Offset 1 gives buy 10.03 and sell 9.97. A negative Offset
            // moves the prices toward the base instead.
            var offsetPrice = triggerPoe.Offset*cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.BuyPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice +
                                                         offsetPrice;
            triggerPoe.PlaceOrderDisplayPrice.SellPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice -
                                                          offsetPrice;
        }

        private void SetTriggerShowPriceText()
        {
            // With no tick yet the preview text stays unchanged. CurrentCPEntity is always
            // non-null because its getter creates one on demand.
            if (CurrentTickEntity == null) return;
            var triggerOffsetPrice = TriggerPoEntity.TriggerOffset * CurrentCPEntity.PriceTick;
            // In UseSystem7 mode the preview shows the typed price text as entered, with no tick
            // offset applied.
            if (SelectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.UseSystem7)
            {
                TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = TriggerPoEntityPrice;
                return;
            }
            double triggerPrice = CurrentTickEntity.Last;
            // Example with last 10.00, TriggerOffset 3 and PriceTick 0.01: Reduce shows 9.97, Add
            // shows 10.03, and any other mode picks by direction, so a buy shows 10.03 and a sell
            // shows 9.97.
            if (SelectedTiggerLastPriceType == TiggerLastPriceType.Reduce)
            {
               triggerPrice = triggerPrice - triggerOffsetPrice;
            }
            else if (SelectedTiggerLastPriceType == TiggerLastPriceType.Add)
            {
                triggerPrice = triggerPrice + triggerOffsetPrice;
            }
            else
            {
                if(TriggerPoEntity.Direct.IsBuy())triggerPrice = triggerPrice + triggerOffsetPrice;
                else triggerPrice = triggerPrice - triggerOffsetPrice;
            }
            // Uses the default double formatting, so the text is not rounded to the tick size.
            TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = triggerPrice.ToString();
        }

        /// <summary>
        /// Every mode except Offset keeps the trigger offset at zero or above and clamps a negative
        /// value to 0. Offset mode allows negative offsets down to int.MinValue.
        /// </summary>
        protected void SetTiggerMin()
        {
            if (SelectedTiggerLastPriceType != TiggerLastPriceType.Offset)
            {
                TiggerOffsetMin = 0;
                if (TriggerPoEntity.TriggerOffset < TiggerOffsetMin) TriggerPoEntity.TriggerOffset = TiggerOffsetMin;
            }
            else
            {
                TiggerOffsetMin = int.MinValue;
            }
        }
        #endregion


        /// <summary>
        /// Read-only here; it changes only through SetCodeId or direct field writes in this class.
        /// </summary>
        public NativeCodeID CurrentCodeId
        {
            get { return currentCodeId; }
        }

        public Action<NativeCodeID> CodeCategoryChanged { get; internal set; }

        /// <summary>
        ///     订单线条颜色:
        ///     只存在买单，显示红色
        ///     只存在卖单，显示绿色
        ///     买单卖单同时存在，显示蓝色
        /// </summary>
        public Color OrderColor
        {
            // Reading the color also updates the cached flag, so RaiseOrderColorChanged notifies
            // only when the flag differs from the value last computed on either path.
            get
            {
                checkOrderColorFlagChange();
                if (m_lastOrderColorFlag == 0) return Color.FromArgb(200, 61, 61);
                if (m_lastOrderColorFlag == 1) return Color.FromArgb(43, 177, 99);
                return Color.Blue;
            }
        }

        public void RaiseOrderColorChanged()
        {
            if (checkOrderColorFlagChange())
                RaisePropertyChanged("OrderColor");
        }

        /// <summary>
        /// Derives the color flag. With no response orders, the main stock entity's direction
        /// decides, and sell gives 1. Otherwise, sells with buys give 2, only sells give 1, and
        /// only buys give 0. Returns whether the flag changed and stores the new value.
        /// </summary>
        private bool checkOrderColorFlagChange()
        {
            int orderColorFlag = 0; //0 红 1 绿2 蓝
            if (RspPlaceOrderList.IsNullOrEmpty())
            {
                if (StockPoEntity != null)
                {
                    if (StockPoEntity.Direct.IsSell()) orderColorFlag = 1;
                }
            }
            else if (RspPlaceOrderList.Any(c => c.Direct.IsSell()))
            {
                orderColorFlag = RspPlaceOrderList.Any(c => c.Direct.IsBuy()) ? 2 : 1;
            }
            if (m_lastOrderColorFlag == orderColorFlag)
                return false;
            m_lastOrderColorFlag = orderColorFlag;
            return true;
        }


        /// <summary>
        /// Switching to the code already current does nothing. Otherwise the code lists update, the
        /// old code's market data is dropped before the new one is subscribed, and listeners get
        /// the requested codeID even when an empty code was replaced by the default.
        /// </summary>
        private void SetCodeId(NativeCodeID codeID, bool sendgangedmsg, bool ignoreCode = false)
        {
            if (codeID.Equals(currentCodeId))
            {
                return;
            }
            SetCodeIDs(codeID, ignoreCode);
            SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);
            // An empty code falls back to the global default contract, but a code of only spaces
            // passes this check and becomes current as it is.
            if (string.IsNullOrEmpty(codeID.code))
            {
                currentCodeId = SysGlobals.GetDefaultCodeID(true, true);
            }
            else
            {
                currentCodeId = codeID;
            }
            RaisePropertyChanged("CurrentCodeId");
            SetContractCode(currentCodeId, sendgangedmsg, ignoreCode);
            //证券用订阅
            SubscribeHelper.SubscribeMarketData(currentCodeId.id);
            CodeIDChanged?.Invoke(codeID);
        }

        /// <summary>
        /// Applies only in multi-goods mode with a non-blank code. The matching futures or stock
        /// list is replaced by this single code only when it holds fewer than two entries, so a
        /// list with two or more entries is left as it is.
        /// </summary>
        private void SetCodeIDs(NativeCodeID codeID, bool ignoreCode = false)
        {
            if (!IsMulGoods || string.IsNullOrWhiteSpace(codeID.code))
            {
                return;
            }
            bool isUpdate = false;
            if (codeID.IsFutureContract())
            {
                if (FutureCodeIDList.Count < 2)
                {
                    FutureCodeIDList.Clear();
                    FutureCodeIDList.Add(codeID);
                    isUpdate = true;
                }
            }
            else
            {
                if (StockCodeIDList.Count < 2)
                {
                    StockCodeIDList.Clear();
                    StockCodeIDList.Add(codeID);
                    isUpdate = true;
                }
            }
            // The description properties are raised even when neither list changed.
            RaisePropertyChanged("OrderTypeDesc");
            RaisePropertyChanged("MulGoodsDesc");

            // Account positions are rebuilt only when a list really changed and neither the caller
            // nor the rule type asks to ignore the code.
            if (isUpdate && !ignoreCode && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                SetTradeAccPositionList(false);
            }
        }

        /// <summary>
        /// 移除一组合约, 若清空则重置合约选择
        /// </summary>
        /// <param name="codeIDs"></param>
        /// <param name="setPosList"></param>
        public void RemoveCodeIDs(List<NativeCodeID> codeIDs, bool setPosList = true)
        {
            if (codeIDs == null)
            {
                return;
            }
            var tempCodeIDList = StockCodeIDList;
            foreach (var code in codeIDs)
            {
                tempCodeIDList?.Remove(code);
            }

            //当全部被删除、没有自定义加合约时，重置状态
            if (tempCodeIDList != null && codeIDs.Count > 0 && tempCodeIDList.Count == 0)
            {
                // The empty entity carries code " " and id 0, so SetCPEntity switches to it
                // through SetCodeId, and the code text is then cleared to an empty string.
                SetCPEntity(GetEmptyCodeExtity(), false);
                currentCodeId.code = string.Empty;
                CurrentTickEntity = null;
                IsRefresh = true;
            }

            RaisePropertyChanged("OrderTypeDesc");
            RaisePropertyChanged("MulGoodsDesc");

            // Callers that rebuild positions themselves, such as RemoveCustomItems, pass false to
            // skip this refresh and the color update.
            if (setPosList && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                SetTradeAccPositionList(false);
                RaiseOrderColorChanged();
            }
        }

        /// <summary>
        /// 清空合约栏位、账户选择、交易面板等数据
        /// </summary>
        public void ClearCodeAndInfos()
        {
            StockCodeIDList?.Clear();
            RspPlaceOrderList.Clear();
            StockTradeAccPostionList.Clear();
            SetCPEntity(GetEmptyCodeExtity(), false);
            currentCodeId.code = string.Empty;
            CurrentTickEntity = null;
            RaisePropertyChanged("OrderTypeDesc");
            RaisePropertyChanged("MulGoodsDesc");
            RaiseOrderColorChanged();
            IsRefresh = true;
        }

        /// <summary>
        /// Builds a placeholder contract from the current code with code " ", id 0 and category
        /// "-", used to show a blank contract.
        /// </summary>
        public ContractPropertyEntity GetEmptyCodeExtity()
        {
            var empCodeID = CurrentCodeId;
            empCodeID.code = " ";
            empCodeID.id = 0;
            return new ContractPropertyEntity(empCodeID) {CategoryName = "-"};
        }

        #region 自定义合约

        /// <summary>
        /// Adds each distinct code, then drops existing response orders with the same account and
        /// code, so adding the same pair again replaces its order instead of duplicating it.
        /// </summary>
        public void AddCustomInfos(List<TraderAddCustomInfo> infos)
        {
            AddCodeIDs(infos.Select(c => c.CodeID).Distinct().ToList(), false, false);
            RspPlaceOrderList.RemoveAll(c => infos.Exists(d => d.AccountID.Equals(c.PO.tradeAcc) && d.CodeID.Equals(c.CodeId)));

            //增加为资源
            List<torsafen.FutureBiz.PlaceOrder> customPOs = TradeHelper.GetAccCustomPoListByInfos(positionSizeList, !PlaceOrderRuleTypeList.IsAdjustAcc(SelectedPlaceOrderRuleType), infos);
            var customRspList = AddPlaceOrder2RspOrders(customPOs, SelectedPlaceOrderPriceType, false);
            //先添加栏位的新账户（因为后台可能返回账户组），再统计状态
            int currStockTradeAccPostionCount = stockTradeAccPostionList.Count;
            List<TradeAccPositionEntity> tradeAccPositions = PlaceOrderAccountHelper.ReadOrderPositionList(ref stockTradeAccPostionList, customRspList, false);
            if (StockTradeAccPostionList.Count > currStockTradeAccPostionCount)
            {
                // Example: with 4 rows before and 6 after, GetRange(4, 2) passes just the two new
                // rows.
                TradeHelper.SetTradeAccPosition(StockTradeAccPostionList.ToList().GetRange(currStockTradeAccPostionCount, StockTradeAccPostionList.Count - currStockTradeAccPostionCount), positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(tradeAccPositions, customRspList);
            RaiseOrderColorChanged();
        }

        /// <summary>
        /// Removes each item's response orders by account and code first, so codes no longer used
        /// by any remaining response order can then be dropped from the code list.
        /// </summary>
        public void RemoveCustomItems(List<TradeAccPositionEntity> items)
        {
            items.ForEach((item) =>
            {
                RspPlaceOrderList.RemoveAll(c => item.TradeAcc.Equals(c.PO.tradeAcc) && item.CodeId.Equals(c.CodeId));
            });

            var temps = items.Where(c => !RspPlaceOrderList.Exists(d => c.CodeId.Equals(d.CodeId))).Select(c => c.CodeId).Distinct().ToList();
            if (!temps.IsEmpty())
            {
                // setPosList is false here, so RemoveCodeIDs skips its own position and color
                // refresh; the color is raised once at the end.
                RemoveCodeIDs(temps, false);
            }
            // The rows are removed inside one batch update so the list signals once for the whole
            // batch.
            using (StockTradeAccPostionList.BatchUpdate())
            {
                items.ForEach((item) =>
                {
                    StockTradeAccPostionList.Remove(item);
                });
            }
            RaiseOrderColorChanged();
        }


        /// <summary>
        /// 重置根据条件的账户下单
        /// </summary>
        public void ResetImportInfos()
        {
            // Rebuilds the account rows from scratch: clears orders and rows, reloads account
            // positions, and in the adjust-custom rule type seeds the rows from the order list
            // before quantities are set.
            RspPlaceOrderList.Clear();
            StockTradeAccPostionList.Clear();
            //获取账户资源组合列表
            SetTradeAccPositionList(false);
            //按照账户规则不可编辑的时候按照账户列表初始化
            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                PlaceOrderAccountHelper.ReadOrderPositionList(ref stockTradeAccPostionList, RspPlaceOrderList, true);

                TradeHelper.SetTradeAccPosition(StockTradeAccPostionList, positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
            RaiseOrderColorChanged();
        }

        #endregion



        #region 合约属性设置
        /// <summary>
        /// 合约相关属性
        /// </summary>
        public ContractPropertyEntity CurrentCPEntity
        {
            // Lazily creates an empty entity, so readers never get null even before a contract is
            // set.
            get
            {
                if (currentCPEntity == null)
                {
                    currentCPEntity = new ContractPropertyEntity();
                }
                return currentCPEntity;
            }
            set { SetCPEntity(value, true); }
        }

        /// <summary>
        /// The field is stored before the comparison, so passing the current contract or null still
        /// replaces the stored entity but skips the notification and code switch.
        /// </summary>
        public void SetCPEntity(ContractPropertyEntity contractPropertyEntity, bool sendgangedmsg, bool ignoreCode = false)
        {
            currentCPEntity = contractPropertyEntity;
            if (currentCPEntity == null || currentCPEntity.CodeID.Equals(CurrentCodeId))
            {
                return;
            }

            RaisePropertyChanged("CurrentCPEntity");
            SetCodeId(currentCPEntity.CodeID, sendgangedmsg, ignoreCode);

            // Non-stock contracts use increment 1 and base 1. Stock contracts take their share
            // increments and unit description from the native code property.
            int increment = 1, basement = 1;
            if (currentCPEntity!=null && currentCPEntity.CodeID.IsStockContract())
            {
                increment = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                basement = CurrentCPEntity.NativeCodeProperty.baseShares;
                QunantityUnitDesc = CNativeEnumConvert.ConvertToDescription(currentCPEntity.NativeCodeProperty.unitType);
            }
            IncrementalShares = increment;
            BaseShares = basement;
        }
        #endregion

        public bool? IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                isAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
            }
        }

        public string SelectedTradeInfo
        {
            get { return selectedTradeInfo; }
            set
            {
                selectedTradeInfo = value;
                RaisePropertyChanged("SelectedTradeInfo");
            }
        }

        public BindingList<TradeAccountEntity> TradeAccList
        {
            get { return tradeAccList; }
            set
            {
                tradeAccList = value; RaisePropertyChanged("TradeAccList");
            }
        }

        public ObservableCollection<NativeTradeAccountID> SelectedTradeAccounts
        {
            get { return selectedTradeAccounts; }
        }

        /// <summary>
        /// Converts entities to account IDs and applies them through the overload below; a null
        /// sequence does nothing.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (tradeAccounts == null)
            {
                return;
            }
            SetTradeAccounts(tradeAccounts.Select(it => it.GetTradeAccount()).ToList());
        }
        /// <summary>
        /// Returns false without changes when the IDs are null or there are no accounts. An empty
        /// ID list checks every account; otherwise an account is checked only when a stock account
        /// ID in the list matches it.
        /// </summary>
        public bool SetTradeAccounts(IEnumerable<NativeTradeAccountID> tradeAccIDs)
        {
            if (tradeAccIDs == null || TradeAccList.Count == 0)
            {
                return false;
            }
            foreach (var account in TradeAccList)
            {
                //未设置任何交易账户，默认全选
                bool defaultChecked = false;
                if (tradeAccIDs.Count() == 0)
                {
                    defaultChecked = true;
                }
                else
                {
                    foreach (var tradeAcc in tradeAccIDs)
                    {
                        if (TradeAccountEntity.GetIsStockAccount(tradeAcc) && tradeAcc.Equals(account.GetTradeAccount()))
                        {
                            defaultChecked = true;
                            break;
                        }
                    }
                }
                account.IsChecked = defaultChecked;
            }

            // Permissions are reset before the view binds, then the selection is rebuilt from what
            // the view reports.
            ResetOrderPanePermission();

            view.BindTradeAccounts(TradeAccList);
            SetSelectedTradeAccount();
            return true;
        }

        /// <summary>
        /// Applies permissions to every account, which unchecks disabled ones, and rebinds without
        /// rebuilding the selection.
        /// </summary>
        private void BindTradeAccountsOnUI()
        {
            foreach (var account in TradeAccList)
            {
                SetTradeAccPermission(account);
            }

            view.BindTradeAccounts(TradeAccList);
        }

        /// <summary>
        /// 判断该账户是否有交易权限
        /// </summary>
        /// <param name="tradeAcc"></param>
        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            // A disabled account is also unchecked, so it cannot stay in the selection.
            NativePrivilegeType privilegeType = GetNativePrivilegeType();

            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, privilegeType);

            if (!tradeAcc.IsEnabled)
            {
                tradeAcc.IsChecked = false;
            }
        }

        /// <summary>
        /// Rebuilds the selection from the view's list and counts only accounts that are both
        /// checked and enabled.
        /// </summary>
        protected override void SetSelectedTradeAccount()
        {
            int checkedCount = 0;
            string id = string.Empty;

            SelectedTradeAccounts.Clear();
            var tradeAccountEntities = view.GetSelectedTradeAccount(TradeAccList);
            if (tradeAccountEntities != null)
            {
                foreach (var account in tradeAccountEntities)
                {
                    if (account.IsChecked && account.IsEnabled)
                    {
                        SelectedTradeAccounts.Add(account.GetTradeAccount());
                        id = account.TradeId;
                        checkedCount++;
                    }
                }
            }
            // IsAllChecked is true only when at least one account is selected and every account in
            // TradeAccList is. Example: 3 of 5 checked gives false and the text "多账户 (3)"; 1
            // checked shows that account's TradeId; 0 shows the prompt.
            IsAllChecked = checkedCount > 0 && checkedCount == TradeAccList.Count ? true : false;
            SelectedTradeInfo = checkedCount == 0 ? "请选取账户" : checkedCount > 1 ? $"多账户 ({checkedCount})" : $"账户：{id}";
            // Position rows and the view's maximum buy quantity are refreshed after each selection
            // change.
            SetTradeAccPositionList(tradeAccountEntities, true);
            view.SetMaxBuyNumber();
        }

        #region CMD
        /// <summary>
        /// Created on first access and reused afterwards; the same applies to CheckTradeAccountCmd.
        /// </summary>
        public DelegateCommand<bool?> CheckAllTradeAccountCmd
        {
            get
            {
                if (checkAllTradeAccountCmd == null)
                    checkAllTradeAccountCmd = new DelegateCommand<bool?>(CheckAllTradeAccountCmdExecute);
                return checkAllTradeAccountCmd;
            }
        }

        /// <summary>
        /// 账户列表Checked、Unchecked事件
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            get
            {
                if (checkTradeAccountCmd == null)
                    checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute);
                return checkTradeAccountCmd;
            }
        }

        private void CheckAllTradeAccountCmdExecute(bool? isChecked)
        {
            // Disabled accounts are always set unchecked, whatever the requested state, and the
            // selection is then rebuilt.
            bool itemChecked = isChecked.Value;
            foreach (var account in TradeAccList)
            {
                account.IsChecked = account.IsEnabled ? itemChecked : false;
            }
            SetSelectedTradeAccount();
        }

        #endregion
    }
}
