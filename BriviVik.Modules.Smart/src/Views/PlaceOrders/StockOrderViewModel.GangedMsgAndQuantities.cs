/*
 * Handles the stock order panel's reactions to linked messages, its startup settings, and the
 * quantity and price values it shows. ReceiveGangedMsg applies incoming account or contract
 * changes and switches between single and multiple stock codes. LoadSettings seeds the order rule
 * type and value, and may restore a saved trade pattern. SetContractCode loads the new contract,
 * its tick data, its price and its positions in a fixed order. The quantity rule conversion, the
 * maximum buy and sell limits and the price helpers all share the current tick entity, the
 * contract property entity and the selected trade accounts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Tactic;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// 我要下单面板的合约代码变动：来自外部调用
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Collapses a multi-stock selection to the given code, then loads that code's contract
            // properties. Both calls to this function go through here.
            void changeSingCode(NativeCodeID code)
            {
                // Runs only when more than one code is held; all codes except the given one are
                // removed, which leaves that code as the only entry.
                if (StockCodeIDList.Count > 1)
                {
                    RemoveCodeIDs(StockCodeIDList.Where(c => !c.Equals(code)).ToList(), true);
                }

                SetCPEntity(DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(code.id, true, false), false, false);
            }

            // The base handler runs first, so shared linked-message handling comes before the view
            // checks below.
            base.ReceiveGangedMsg(gangedMsg);

            // There is nothing to update when the view control is missing, has no handle yet or is
            // disposed; IsRefresh is not set in that case.
            if (control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }

            // 来自账户联动，设置持仓账户
            if (gangedMsg.GangedType == GangedType.TradeAccount)
            {
                // Updates the checked state in the account service and shows the same accounts in
                // the view, so the two stay in step.
                placeOrderAccountService.UpdateTradeAccountChecked(gangedMsg.TradeAccounts);
                ((IBasePlaceOrderCommonView)view)?.SetTradeAccounts(gangedMsg.TradeAccounts);
            }
            else // 来自合约联动
            if (gangedMsg.GangedType == GangedType.CodeID && UnlockContractProperty)
            {
                // 如果是过期合约，不处理
                if (gangedMsg.ContractCodeId.IsExpiredContract())
                {
                    // An expired contract ends handling here, before IsRefresh is set.
                    return;
                }

                // 如果不是股票合约，抛事件出去
                if (!gangedMsg.ContractCodeId.IsStockContract())
                {
                    // A non-stock code is passed to CodeCategoryChanged subscribers and is not
                    // loaded into this panel.
                    CodeCategoryChanged?.Invoke(gangedMsg.ContractCodeId);
                    return;
                }

                // 多股票并且不包含这个代码，那么切换为单股票
                if (IsMulGoods && StockCodeIDList.Count > 1 && !StockCodeIDList.Contains(gangedMsg.ContractCodeId))
                {
                    // A code outside the current multi-stock list replaces the whole list with
                    // that single code.
                    changeSingCode(gangedMsg.ContractCodeId);
                    return;
                }

                // 如果代码不同，切换合约
                if (!gangedMsg.ContractCodeId.Equals(currentCodeId))
                {
                    // The contract is reloaded only when the code differs from the current one, so
                    // repeated messages for the same code do no work.
                    SetCPEntity(DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id, true, false), false, false);
                }
            }
            else if (gangedMsg.GangedType == GangedType.CodeIDList && UnlockContractProperty)
            {
                // Keeps only codes that are unexpired stock contracts; a null ContractCodeIds
                // gives a null list, which the next check handles.
                List<NativeCodeID> codes = gangedMsg.ContractCodeIds?.Where(c => !c.IsExpiredContract() && c.IsStockContract()).ToList();
                if (codes.IsNullOrEmpty()) return;

                // The first remaining code becomes the single active code, and any others are then
                // added back as a multi-stock list.
                changeSingCode(codes.First());

                if (codes.Count > 1)
                {
                    AddCodeIDs(codes, false, true);
                }
            }

            // Marks the panel for a refresh after any account or contract change that got this
            // far.
            IsRefresh = true;
        }

        /// <summary>
        /// Reads the trade settings into panel properties, then sets the default quantity rule, the
        /// trigger defaults and the volume, in that order.
        /// </summary>
        private void LoadSettings()
        {
            IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
            IsJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.UseAccountUserDefMultiple;
            SelectedPlaceOrderPriceType = SysGlobals.GlSysSettings.SysTradeSettings.StockQuickOrderSettings.PlaceOrderPriceType;

            // Runs after the settings above are read, so the quantity rule is set up with the
            // current order options.
            SetDefOrderRuleTypeNum();

            // The trigger side always starts as a buy at an appointed price, and the open price
            // type starts as UseSystem8.
            TriggerDirect = torsafen.FutureBiz.Direct.Buy;
            SelectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.AppointPrice;
            OpenPlaceOrderPriceType = PlaceOrderPriceType.UseSystem8;

            // Recomputes the volume once the rule type and value have been set.
            RefreshVolume();
        }

        //设置股票下单窗口默认下单数量
        private void SetDefOrderRuleTypeNum()
        {
            // Restores whether the amount was last shown in the Wan unit.
            isAmountWan = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastIsAmountWan;

            // An explicit default quantity takes priority: rule type 0 is selected and the raw
            // number is used without rounding.
            if (defOrderNum.HasValue)
            {
                SelectedPlaceOrderRuleType = 0;
                SetSelectedPlaceOrderRuleType(SelectedPlaceOrderRuleType);
                SelectedPlaceOrderRuleValue = defOrderNum.Value;
            }
            else
            if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderNumberType ==
                EPlaceOrderNumberType.LastNumber)
            {
                // With the LastNumber option, the saved rule type and value are used; otherwise
                // the last-used type and value are used.
                SelectedPlaceOrderRuleType =
                    SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleType;
                SetSelectedPlaceOrderRuleType(SelectedPlaceOrderRuleType);

                // SetSelectedPlaceOrderRuleType has already set BaseShares and IncrementalShares
                // for the current contract, so type 0 quantities are rounded to those lot steps.
                if (SelectedPlaceOrderRuleType == 0)
                {
                    SelectedPlaceOrderRuleValue =
                        TradeHelper.RoundQuantity(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleValue,
                        BaseShares, IncrementalShares);
                }
                else
                {
                    SelectedPlaceOrderRuleValue =
                        SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleValue;
                }
            }
            else
            {
                // Falls back to the last-used rule type and value. As above, the value is set
                // after SetSelectedPlaceOrderRuleType, so it replaces the value that method
                // converted.
                SelectedPlaceOrderRuleType =

                    SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleType;
                SetSelectedPlaceOrderRuleType(SelectedPlaceOrderRuleType);

                if (SelectedPlaceOrderRuleType == 0)
                {
                    SelectedPlaceOrderRuleValue =
                        TradeHelper.RoundQuantity(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue,
                        BaseShares, IncrementalShares);
                }
                else
                {
                    SelectedPlaceOrderRuleValue =
                        SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue;
                }
            }

            // The saved trade pattern is not restored on the Handicap or StockHandicap panes, or
            // when no pattern name is saved.
            if (PlaceOrderPaneIndex != PlaceOrderPane.Handicap &&
                PlaceOrderPaneIndex != PlaceOrderPane.StockHandicap)
            {
                if (!string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPatternSetting?.Name))
                {
                    // Looks up the saved pattern by name and authorization; if the lookup gives
                    // null, the trade model setting stays as it is.
                    var tp = TacticService.Instance.GetTradeRuleProerty(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPatternSetting.Name,
                        true, SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPatternSetting.Auth);

                    if (tp != null)
                    {
                        SelectPattern = new CPatternItem(tp);
                        enableTradeModelSetting = true;
                        RaisePropertyChanged(nameof(EnableTradeModelSetting));
                        SetEnableTradeRule(enableTradeModelSetting);

                        // Copies the saved parameter values into the current pattern tactics.
                        // Tactics are matched by strategy key, and parameters by type and code;
                        // anything without a match keeps its current value.
                        var comparer = new CNativeStrategyKeyComparer();
                        PatternTacticSettings?.ForEach(x =>
                        {
                            var findTactic = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPatternSetting.TacticSettings.FirstOrDefault(c => comparer.Equals(x.Master.NativeStrategyKey, c.Master.NativeStrategyKey));
                            if (findTactic != null)
                            {
                                x.Parameters.ForEach(p =>
                                {
                                    var fitem = findTactic.Parameters.FirstOrDefault(c => c.EqualTypeAndCode(p));
                                    if (fitem != null)
                                    {
                                        p.Value = fitem.Value;
                                    }
                                });
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 读取交易账户
        /// </summary>
        private void LoadTradeAccData()
        {
            UpdateLoginedTradeAccountVersion();

            // Accounts carried by the current linked message take priority; without them the
            // default account selection is applied.
            var gangedMsg = GetGangedMsg();
            if (gangedMsg.TradeAccounts == null)
            {
                SetSelectedTradeAccount();
            }
            else
            {
                SetTradeAccounts(gangedMsg.TradeAccounts);
            }
        }

        // 当行情变化时，更新股票当下单界面的价格信息
        private void UpdateStockOrderWhenMarketDataChanged()
        {
            if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.AppointPrice)
            {
                SetPlaceOrderPrice(SelectedPlaceOrderPriceType);
            }
            SetShowPriceText();
        }

        /// <summary>
        /// Sets each position's needed return funds and quantity to the smaller of the returned
        /// amount and what is available. For example, returned 5000 with 3000 available gives 3000.
        /// </summary>
        private void InitTradeAccPositionFund()
        {
            foreach (var item in StockTradeAccPostionList)
            {
                item.NeedReturnFunds = Math.Min(item.ReturnedFunds, item.AvailbaleTrade);
                item.NeedReturnQuantity = Math.Min(item.ReturnedQuantity, item.KeHuanQuantity);
            }
        }

        /// <summary>
        /// Checks the account list against the privilege type that applies to this pane.
        /// </summary>
        protected override void ResetOrderPanePermission()
        {
            NativePrivilegeType npt = GetNativePrivilegeType();
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), npt);
        }

        /// <summary>
        /// The limits are reset to zero first, so any early return leaves both limits at 0.
        /// </summary>
        protected virtual void SetMaxBuySellNumber()
        {
            MaxBuyNumber = 0;
            MaxSellNumber = 0;

            if (SelectedTradeAccounts == null || SelectedTradeAccounts.Count <= 0 ||
                CurrentTickEntity == null)
            {
                return;
            }

            // Only the first selected account is used for the limits.
            var tradeAccID = SelectedTradeAccounts.FirstOrDefault();
            var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccID);

            if (capitalEntity == null)
            {
                return;
            }

            long buy = 0, sell = 0;

            // 判断方向
            if (StockPoEntity.PO.detail.direct.IsMargin())
            {
                // For margin directions, one figure is computed and used as both the buy limit and
                // the sell limit.
                buy = GetFtMtMaxBuyNumber(CurrentCodeId, tradeAccID, capitalEntity.AvailbaleTrade);
                sell = buy;
            }
            else
            {

                // Other directions take the buy and sell quantities from the selected or first
                // position entity.
                GetMaxBuyNumber(ref buy, ref sell);
            }

            MaxBuyNumber = buy;
            MaxSellNumber = sell;
        }

        /// <summary>
        /// Works out the margin trade limit for one account. Account positions are required;
        /// without them, or for any direction other than MarginBuying and ShortSelling, the result
        /// is 0.
        /// </summary>
        private int GetFtMtMaxBuyNumber(NativeCodeID codeID, NativeTradeAccountID tradeAccID, double availbaleTrade)
        {
            int ret = 0;

            var psList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(new List<NativeTradeAccountID> { tradeAccID });
            if (psList == null || psList.Count == 0)
            {
                return ret;
            }

            // 融资买入可用数量＝（可用资金＋融资标的持仓市值*56%）/ 买入价格 / 保证金比例
            if (StockPoEntity.PO.detail.direct == torsafen.FutureBiz.Direct.MarginBuying)
            {
                // Adds 56% of the long market value of every held position whose code is a
                // financing target for this account.
                double mtValue = 0;
                foreach (var item in psList)
                {
                    if (DataManager.Instance.DataCenter.FinancingTargetData.IsFinancingTarget(new List<NativeTradeAccountID> { tradeAccID }, item.CodeID))
                    {
                        mtValue += item.LongMarketValue * 0.56;
                    }
                }

                var ftEntity = DataManager.Instance.DataCenter.FinancingTargetData.GetFinancingTarget(tradeAccID, codeID);
                if (ftEntity != null)
                {
                    // A zero margin ratio or a zero last price returns 0, which avoids a division
                    // by zero below.
                    if (ftEntity.LongMarginRatio.IsZero(1e-6))
                    {
                        return ret;
                    }
                    if (CurrentTickEntity.Last.IsZero(1e-6))
                    {
                        return ret;
                    }

                    // For example, 100000 available, no eligible holdings, a ratio of 1 and a last
                    // price of 10 give 10000, which RegularLots then adjusts.
                    ret = TradeHelper.RegularLots((availbaleTrade + mtValue) / (ftEntity.LongMarginRatio * CurrentTickEntity.Last), false);
                }
            }
            else if (StockPoEntity.PO.detail.direct == torsafen.FutureBiz.Direct.ShortSelling)
            {
                // For short selling, the limit is the MarginAvailable of the first margin target
                // that matches the code; with no match it stays 0.
                var mtList = DataManager.Instance.DataCenter.MarginTargetData.GetMarginTargetList(new List<NativeTradeAccountID> { tradeAccID });
                if (mtList != null)
                {
                    var findMtList = mtList.Where(it => it.CodeID.Equals(codeID));
                    if (findMtList.Any())
                    {
                        ret = findMtList.FirstOrDefault().MarginAvailable;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// If no position entity is found, buy and sell keep the values the caller passed in.
        /// </summary>
        private void GetMaxBuyNumber(ref long buy, ref long sell, NativeTradeAccountID tradeAccountID = null)
        {
            TradeAccPositionEntity positionEntity = GetSelectOrFirstTradeAccPositionEntity(tradeAccountID);
            if (positionEntity == null)
            {
                return;
            }

            // 可用全部
            buy = positionEntity.BuyQuantity;
            sell = positionEntity.SellQuantity;
        }

        /// <summary>
        /// Loads a contract, and the order is fixed: first the properties and tick data, then the
        /// optional linked message and the order entity's code, then prices from the new tick, then
        /// positions, and finally the quantity steps.
        /// </summary>
        protected virtual void SetContractCode(NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
        {
            // An empty code string leaves all current state unchanged.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }

            currentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);

            // The tick entity must be set before the price and position steps, because both read
            // CurrentTickEntity.
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();

            if (sendgangedmsg)
            {
                SendCodeId(codeId, false);
            }

            // The code is set before ResetPoEntityPrice, so the price reset applies to the new
            // contract.
            StockPoEntity.CodeId = codeId;

            ResetPoEntityPrice();

            UpdateStockOrderWhenMarketDataChanged();

            // 如果没有选中需要跳过设置仓位获取的条件，那么更新持仓
            if (!ignoreCode && !OrderListLocking && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                // Positions and funds are rebuilt only when ignoreCode is false, the order list is
                // not locked and the selected rule type does not ignore the code.
                UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);
                TradeHelper.SetStockTradeAccPosition(StockTradeAccPostionList, positionSizeList);
                GetPoTradeAccInfoCmdExeucte();
                TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
                CheckResetTradeAccPostionList();
                SetFundsAndQuantity();
            }

            // Runs last, so the quantity step reflects the new contract's base and incremental
            // shares.
            SetSelectedPlaceOrderNumIncrement();

            IsRefresh = true;
        }

        /// <summary>
        /// Sets the rule value from the selected ratio. The limits are refreshed first, because the
        /// volume branch scales them.
        /// </summary>
        private void SetSelectedStockRatioType()
        {
            SetMaxBuySellNumber();

            //已委托当前数量的比例［有效数量］（stockOrder 和Draw）
            if (PlaceOrderPaneIndex == PlaceOrderPane.StockHandicap || PlaceOrderRuleTypeList.IsRatio(SelectedPlaceOrderRuleType))
            {
                // On the StockHandicap pane, or for ratio rule types, the ratio's value is used as
                // it is.
                SelectedPlaceOrderRuleValue = PlaceOrderRuleTypeList.Value(SelectedStockRatioType);
            }
            //可买（卖）数量（总数量）的比例［有效数量］（stockOrder 和Draw）
            else if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
            {
                //得到最大可买数量
                double maxValue = 0;
                if (CurrentDirect.IsBuy())
                {
                    maxValue = MaxBuyNumber;
                }
                else if (CurrentDirect.IsSell())
                {
                    maxValue = MaxSellNumber;
                }

                // The ratio is a percentage of the limit for the current direction. For example, a
                // 5000 share limit at 50 gives 2500; a direction that is neither buy nor sell
                // gives 0.
                double targetVal = maxValue * PlaceOrderRuleTypeList.Value(SelectedStockRatioType) / 100;

                // When the quantity is not shown in shares, the value goes through ConvertNumber
                // into the lot unit.
                if (!IsShares)
                {
                    //手
                    targetVal = ConvertNumber(targetVal, true);
                }

                SelectedPlaceOrderRuleValue = targetVal;
            }
        }

        protected override void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            // Refreshes the account order information whatever the flag passed in.
            GetPoTradeAccInfo();
        }


        public void GetPoTradeAccInfo()
        {
            // Fetches the account info first, then applies the placed-order quantities to the
            // positions, then checks the position list.
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);

            CheckResetTradeAccPostionList();
        }

        /// <summary>
        /// Returns a clone of the entity that carries the price. Callers must assign the result
        /// back, because the price is written only to the clone.
        /// </summary>
        protected PlaceOrderEntity SetPoEntityPrice(PlaceOrderEntity poe, double orderPrice)
        {
            var ret = poe.Clone() as PlaceOrderEntity;

            // The price is rounded to the contract's NPriceExponent only when a contract code is
            // loaded.
            if (!string.IsNullOrEmpty(CurrentCPEntity.Code))
            {
                //精度使用行情精度
                orderPrice = TickDeepLevelEntity.GetRound(orderPrice, currentCPEntity.NPriceExponent);
            }

            ret.PO.detail.price = orderPrice;
            // PoEntityPrice is updated for both the stock entity and the trigger entity, so it
            // holds the most recent price set by either one.
            PoEntityPrice = orderPrice;

            // This reference check is true when the caller passed the triggerPoEntity field by
            // ref, so only trigger prices update the trigger text.
            if (poe == triggerPoEntity)
            {
                TriggerPoEntityPrice = $@"{orderPrice}";
            }

            // The display prices are written to the entity passed in, not to the returned clone.
            poe.PlaceOrderDisplayPrice.BuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.SellPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerBuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerSellPrice = orderPrice;

            return ret;
        }

        /// <summary>
        /// Sets the rule type and then converts the existing value into it.
        /// ChangePlaceOrderRuleValue reads SelectedPlaceOrderRuleType, so callers set that property
        /// before calling.
        /// </summary>
        protected void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            currentPlaceOrderRule.type = selectedPlaceOrderRuleType;
            ChangePlaceOrderRuleValue(CurrentTickEntity);

            ResetEnablePlaceOrderRuleSetting();

            // The rule type sets the digit count shown, and then the step size is updated.
            SelectedPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(selectedPlaceOrderRuleType);
            SetSelectedPlaceOrderNumIncrement();
        }

        /// <summary>
        /// Sets the lot sizes and the step for the up and down control. Without a stock contract,
        /// both lot sizes default to 1.
        /// </summary>
        protected void SetSelectedPlaceOrderNumIncrement()
        {
            int iInc = 1;
            int iBase = 1;

            if (CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                //增量股数
                iInc = CurrentCPEntity.NativeCodeProperty.incrementalShares;

                //基准股数
                iBase = CurrentCPEntity.NativeCodeProperty.baseShares;
            }

            IncrementalShares = iInc;
            BaseShares = iBase;

            // Volume rules step by the base lot, lever or ratio rules step by 0.01, and all other
            // rules step by 1.
            if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = iBase;
            }
            else if (PlaceOrderRuleTypeList.IsLeverOrRadio(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = 0.01m;
            }
            else
            {
                SelectedPlaceOrderNumIncrement = 1;
            }
        }

        /// <summary>
        /// 下单规则类型变化时，换算下单规则值
        /// </summary>
        /// <param name="tickEntity"></param>
        private void ChangePlaceOrderRuleValue(TickDeepLevelEntity tickEntity)
        {
            // With no account or no tick data, only the type is recorded. The value is left
            // unconverted, and the next conversion starts from this type.
            if (SelectedTradeAccounts.Count == 0 || tickEntity == null)
            {
                LastSelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
                return;
            }

            ContractPropertyEntity contract = tickEntity.GetContractProperty();

            // Converts in two stages: first the old type's value into a lot count, then that lot
            // count into the new type's unit.
            var lastValue = currentPlaceOrderRule.value;
            var targetValue = 1.0d;
            double tradeAccBalance = TradeHelper.GetBenchmarkBalance(SelectedTradeAccounts[0]);   //账户可用资金
            // For example, a price of 10, a big point value of 1 and a contract unit of 100 give
            // 1000 per lot.
            var lotMoney = TradeHelper.GetBenchmarkPrice(contract) * contract.FBigPointValue * contract.NContractUnit;         //一手市值= 价格 * 大点数值 * 合约单位

            // Close types store money, so dividing by the lot value gives lots. Open and funds
            // types store a fraction of the balance, so multiplying by the balance first gives
            // lots. Ratio types store a percentage, so it is divided by 100.
            switch (LastSelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.AvailableCloseVolume:
                case ETraderVolumeRule.AvailableCloseLong:
                case ETraderVolumeRule.AvailableCloseShort:
                    lastValue = lotMoney.EqualsZero() ? 0d : currentPlaceOrderRule.value / lotMoney;
                    break;
                case ETraderVolumeRule.AvailableOpenVolume:
                case ETraderVolumeRule.AvailableFunds:
                case ETraderVolumeRule.AvailableBuyVolume:
                    lastValue = lotMoney.EqualsZero() ? 0d : currentPlaceOrderRule.value * tradeAccBalance / lotMoney;
                    break;
                default:
                    //比例类型
                    if (PlaceOrderRuleTypeList.IsRatio(LastSelectedPlaceOrderRuleType))
                    {
                        lastValue = lastValue / 100;
                    }
                    break;
            }

            // For example, with AvailableFunds at 0.5 and a balance of 20000, the lot count is 10.
            // Switching to a close type then gives 10 × 1000 = 10000.
            switch (SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.AvailableCloseVolume:
                case ETraderVolumeRule.AvailableCloseLong:
                case ETraderVolumeRule.AvailableCloseShort:
                    targetValue = lastValue * lotMoney;
                    break;
                case ETraderVolumeRule.AvailableOpenVolume:
                case ETraderVolumeRule.AvailableFunds:
                case ETraderVolumeRule.AvailableBuyVolume:
                    // A zero balance gives 0 and avoids a division by zero.
                    targetValue = tradeAccBalance.EqualsZero() ? 0d : lastValue * lotMoney / tradeAccBalance;
                    break;
                default:
                    if (PlaceOrderRuleTypeList.IsRatio(SelectedPlaceOrderRuleType))
                    {
                        targetValue = lastValue * 100;
                    }
                    else
                    {
                        targetValue = lastValue;
                    }
                    break;
            }
            // Only the displayed value is rounded to two decimals; the stored rule value keeps
            // full precision.
            SelectedPlaceOrderRuleValue = Double.Parse(Convert.ToDouble(targetValue).ToString("0.00"));
            currentPlaceOrderRule.value = targetValue;
            LastSelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
        }

        /// <summary>
        /// Gives two lines of text for the first account position: its quantity, and its market
        /// value at the benchmark price. For example, 200 × 10 × 1 × 100 is shown as 200,000. With
        /// no positions, it gives an empty string.
        /// </summary>
        public string OrderRuleInfo
        {
            get
            {
                long qty = 0;


                if (StockTradeAccPostionList.Count > 0)
                {
                    qty = StockTradeAccPostionList.First().GetOriginalQuantity();
                }
                else
                {
                    return string.Empty;
                }

                double preSettlementPrice = TradeHelper.GetBenchmarkPrice(CurrentCPEntity);
                double value = qty * preSettlementPrice
                    * CurrentCPEntity.FBigPointValue
                    * CurrentCPEntity.NContractUnit;

                var text = new System.Text.StringBuilder();
                text.AppendLine($@"数量：{qty} {QunantityUnitDesc}");
                text.AppendLine(@"市值：" + value.ToString(@"N0"));

                return text.ToString();
            }
        }

        /// <summary>
        /// Applies the same checked state to every account position.
        /// </summary>
        public override void CheckAllTradeAccOrder(bool isCheckedAll)
        {
            foreach (var tradeAccPosition in StockTradeAccPostionList)
            {
                tradeAccPosition.IsChecked = isCheckedAll;
            }
        }

        public override void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        {
            foreach (var accPosition in StockTradeAccPostionList)
            {
                // Checks only the positions that equal the given one, so the selection is
                // exclusive.
                accPosition.IsChecked = accPosition.Equals(tradeAccPosition);
            }
        }

        /// <summary>
        /// Applies the same price type to both the stock entity and the trigger entity. Each gets
        /// its own offset step, and is then assigned back to its property.
        /// </summary>
        protected void SetPlaceOrderPrice(PlaceOrderPriceType poPriceType)
        {
            // The base price has to be set before the offset is calculated, because the offset
            // step works on the entity that comes back from here.
            SetGangedPlaceOrderPrice(ref stockPoEntity, poPriceType, CurrentTickEntity);
            CalcOffsetPrice(ref stockPoEntity, CurrentCPEntity, true);
            StockPoEntity = stockPoEntity;

            SetGangedPlaceOrderPrice(ref triggerPoEntity, poPriceType, CurrentTickEntity);
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, true);
            TriggerPoEntity = triggerPoEntity;
        }

        /// <summary>
        /// Picks a price from the tick by price type and stores it through SetPoEntityPrice, which
        /// replaces poe with a priced clone.
        /// </summary>
        protected void SetGangedPlaceOrderPrice(ref PlaceOrderEntity poe, PlaceOrderPriceType placeOrderPriceType, TickDeepLevelEntity tickEntity)
        {
            if (tickEntity == null)
            {
                return;
            }

            bool bOrder = true;
            double value = 0;
            bool isBreak = false;

            switch (placeOrderPriceType)
            {

                case PlaceOrderPriceType.LastPrice:
                    {
                        value = tickEntity.Last;
                    }
                    break;
                // UseSystem8 sets only the display prices (ask for buy, bid for sell) and leaves
                // the order price unchanged.
                case PlaceOrderPriceType.UseSystem8:
                    {
                        isBreak = true;
                        poe.PlaceOrderDisplayPrice.BuyPrice = tickEntity.Ask0;
                        poe.PlaceOrderDisplayPrice.SellPrice = tickEntity.Bid0;
                    }
                    break;
                case PlaceOrderPriceType.UpperLimitPrice:
                    {
                        value = tickEntity.UpperLimit;
                    }
                    break;
                case PlaceOrderPriceType.LowerLimitPrice:
                    {
                        value = tickEntity.LowerLimit;
                    }
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    {
                        value = tickEntity.Ask0;
                    }
                    break;
                case PlaceOrderPriceType.BidOnePrice:
                    {
                        value = tickEntity.Bid0;
                    }
                    break;
                case PlaceOrderPriceType.HighPrice:
                    {
                        value = tickEntity.High;
                    }
                    break;
                case PlaceOrderPriceType.LowPrice:
                    {
                        value = tickEntity.Low;
                    }
                    break;
                // Any other price type leaves the entity unchanged.
                default:
                    bOrder = false;
                    break;
            }

            // Prices are written only for the price types listed above. The check skips the
            // UseSystem8 case as well as types outside the list.
            if (bOrder && !isBreak)
            {
                poe = SetPoEntityPrice(poe, value);
            }
        }

    }
}
