/*
 * Turns the selected price type and the latest depth tick into order prices and on-screen price
 * texts, toggles the offset flags used for position adjustment, sends adjustment orders and
 * registers pattern ("mode") trading units. Market data arrives through
 * MarketDataDeepLevelData_DataDeepLevelDataChanged, which replaces CurrentTickEntity on the UI
 * thread and then refreshes the normal and trigger order entities through
 * SetGangedPlaceOrderPrice, then the offset calculations, then the two price-text setters. Pattern
 * registration runs a chain of checks and a user confirmation. It then picks the no-goods, batch
 * or per-contract path through IPatternTradeService. When units are created, it saves their
 * configs on a background task and calls OnModelSuccess, which may close the hosting form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using DevExpress.Data;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;
using Microsoft.Practices.ServiceLocation;

namespace DalnoTia.Modules.Trader.ViewModel
{
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        /// <summary>
        /// 设置跳转为数值即为下单时每次增加的跳数
        /// </summary>
        private void SetNormlOffset()
        {
            // Picks how many ticks to offset by from the global settings for the current price
            // type; every other type, AppointPrice and the limit, high and low types included,
            // falls back to the quick-order offset. SetShowPriceText multiplies NormOffset by the
            // contract's price tick.
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.LastPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPriceOffset;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.RestingPriceOffset;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpponentPriceOffset;
                    break;
                default:
                    // Fallback for types that have no offset setting of their own.
                    NormOffset = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.QuickOrderSettings.Offset;
                    break;
            }
        }

        /// <summary>
        /// 设置界面价格显示
        /// </summary>
        private void SetShowPriceText()
        {
            // With no tick yet, both texts show "0" and IsRefresh is left untouched.
            if (CurrentTickEntity == null)
            {
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = 0.ToString();
                return;
            }
            // Offset in price units is ticks times tick size, e.g. NormOffset 2 with PriceTick 0.5
            // gives 1.0.
            double offsetPrice = NormOffset * CurrentTickEntity.GetContractProperty().PriceTick;
            if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
            {
                // An appointed price is shown unchanged on both sides, with no offset.
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = PoEntityPrice.ToString();
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice ||
                    SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtStkOpponetBest)
            {
                // Opponent pricing crosses the spread and the offset pushes further: ask 100, bid
                // 99, offset 1 shows buy 101 and sell 98.
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Ask0 + offsetPrice).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Bid0 - offsetPrice).ToString();
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice)
            {
                // Resting pricing joins the own side and the offset moves toward the other: bid
                // 99, ask 100, offset 0.5 shows buy 99.5 and sell 99.5.
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Bid0 + offsetPrice).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Ask0 - offsetPrice).ToString();
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
            {
                // Last-price pricing adds the offset for buys and subtracts it for sells, e.g.
                // last 50 with offset 0.4 shows 50.4 and 49.6.
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Last + offsetPrice).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Last - offsetPrice).ToString();
            }

            // Reached for every non-null tick, so types not matched above keep their previous
            // texts but still trigger a refresh.
            IsRefresh = true;
        }

        /// <summary>
        /// 设置小挂界面价格显示
        /// </summary>
        private void SetTriggerShowPriceText()
        {
            // Without a tick the existing trigger text is kept as it is.
            if (CurrentTickEntity == null)
            {
                return;
            }
            // Uses the trigger entity's own TriggerOffset and the price tick of CurrentCPEntity,
            // not the tick's contract property used for the normal order.
            double offsetPrice = TriggerPoEntity.TriggerOffset * CurrentCPEntity.PriceTick;
            if (SelectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.AppointPrice)
            {
                // An appointed trigger price is shown as entered, with no offset.
                TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = TriggerPoEntityPrice;
            }
            else
            {
                // Starts from the last price; an explicit Reduce or Add choice decides the sign,
                // and only when neither is selected does the order direction decide it. For
                // example, last 50, offset 0.4, no choice and a buy gives 50.4.
                double triggerPrice = CurrentTickEntity.Last;
                if (SelectedTiggerLastPriceType == TiggerLastPriceType.Reduce)
                {
                    triggerPrice -= offsetPrice;
                }
                else if (SelectedTiggerLastPriceType == TiggerLastPriceType.Add)
                {
                    triggerPrice += offsetPrice;
                }
                else if (TriggerPoEntity.Direct == torsafen.FutureBiz.Direct.Buy)
                {
                    triggerPrice += offsetPrice;
                }
                else
                {
                    triggerPrice -= offsetPrice;
                }
                TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = triggerPrice.ToString();
            }
        }

        /// <summary>
        /// The command parameter is the name of a PlaceOrderPriceType member; null or empty does
        /// nothing.
        /// </summary>
        private void SelectPlaceOrderPriceCmdExecute(String priceType)
        {
            if (String.IsNullOrEmpty(priceType))
            {
                return;
            }
            PlaceOrderPriceType poPriceType;
            // The TryParse result is not checked; if the string names no member, the out value is
            // the enum's default and execution continues with it.
            Enum.TryParse<PlaceOrderPriceType>(priceType, out poPriceType);
            PlaceOrderPriceType triggerPoPriceType;
            // The same string is parsed again, so the normal and trigger entities always receive
            // the same type here.
            Enum.TryParse<PlaceOrderPriceType>(priceType, out triggerPoPriceType);
            // Both selections are reset to AppointPrice before the quote is copied.
            // UpdatePlaceOrderWhenMarketDataChanged skips AppointPrice, so the price filled in
            // below stays fixed on later ticks instead of following the market.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SelectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.AppointPrice;
            SetPlaceOrderPrice(poPriceType, triggerPoPriceType);
        }

        /// <summary>
        /// Fills the normal and trigger entities from the current tick for the given types, then
        /// recalculates the offset prices so the displayed values match.
        /// </summary>
        protected void SetPlaceOrderPrice(PlaceOrderPriceType poPriceType, PlaceOrderPriceType triggerPoPriceType)
        {
            // Passed by ref because SetGangedPlaceOrderPrice may replace the entity with the one
            // SetPoEntityPrice returns.
            SetGangedPlaceOrderPrice(ref poEntity, poPriceType, CurrentTickEntity);
            SetGangedPlaceOrderPrice(ref triggerPoEntity, triggerPoPriceType, CurrentTickEntity);
            //界面价格需要重新计算
            CalcOffsetPrice();
        }

        /// <summary>
        /// Flips AddOffsetType for the position-adjust pane; for PositionAdd it first recomputes
        /// AddOffset from the position sizes, selected accounts and current contract.
        /// </summary>
        protected void AddOffsetTypeCmdExecute()
        {
            // A per-account adjustment keeps both offset types on, so the toggle is skipped.
            if (AdjustPositionParams.AdjustPositionType == Model.AdjustPositionType.PerAccount)
            {
                AdjustPositionParams.AddOffsetType = true;
                AdjustPositionParams.ReduceOffsetType = true;
                return;
            }
            // The recomputation happens before the flip, so AddOffset is converted using the
            // flag's state before the toggle.
            if (adjustPositionParams.AdjustModelType == Model.AdjustModelType.PositionAdd)
            {
                AdjustPositionParams.AddOffset = Common.TradeHelper.TransitionOffsetForType(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, CurrentCodeId);  
            }

            // Plain toggle: true becomes false, and false becomes true.
            if (AdjustPositionParams.AddOffsetType)
            {
                 AdjustPositionParams.AddOffsetType = false;
            }
            else
            {
                AdjustPositionParams.AddOffsetType = true;
            }
        }

        protected void ReduceOffsetTypeCmdExecute()
        {
            // Per-account adjustment forces both flags on and skips the toggle, the same as in
            // AddOffsetTypeCmdExecute.
            if (AdjustPositionParams.AdjustPositionType == Model.AdjustPositionType.PerAccount)
            {
                AdjustPositionParams.AddOffsetType = true;
                AdjustPositionParams.ReduceOffsetType = true;
                return;
            }
            if (adjustPositionParams.AdjustModelType == Model.AdjustModelType.PositionReduce)
            {
                // For PositionReduce, ReduceOffset is recomputed with the flag's state before the
                // toggle.
                AdjustPositionParams.ReduceOffset = Common.TradeHelper.TransitionOffsetForType(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, CurrentCodeId);  
            }
            if (AdjustPositionParams.ReduceOffsetType)
            {
                AdjustPositionParams.ReduceOffsetType = false;
            }
            else
            {
                AdjustPositionParams.ReduceOffsetType = true; 
            }

            // Unlike the add toggle, the reduce toggle finishes by recalculating the offset
            // maximum for the new flag state.
            SetOffsetMax(AdjustPositionParams);
        }

        private void AdjustToIntentChangedCmdExecute()
        {
            // Recomputes the adjustment parameters from the selected accounts, position sizes and
            // contract whenever the adjust intent changes.
            AdjustPositionParams.CalcAdjustPositionParam(SelectedTradeAccounts, positionSizeList, CurrentCodeId);
        }
         
        private void TemplateSettingCmdExecute()
        {
            // The stock flag is true only for a stock contract with a non-empty code; the callback
            // applies the selected template and turns the algorithm on.
            SetAlgorithmTradeTemplate(m_AlgoSetting,
                (CurrentCodeId.IsStockContract() && !String.IsNullOrEmpty(CurrentCodeId.code)), selectedTemplate =>
                {
                    m_AlgoSetting.UpdateTemplateSetting(selectedTemplate);
                    m_AlgoSetting.EnableAlgo = true;
                });
        }

        private void HighFreqSettingCmdExecute()
        {
            // Opens the high-frequency settings dialog owned by the view's form and stores
            // whatever setting it returns.
            HighFreqParamSetting = ServiceLocator.Current.GetInstance<IModuleService>().
                ShowHighFreqParamSetting(BriviVik.Modules.Common.ClientHelper.GetOwnerForm(view), HighFreqParamSetting);
        }

        private void AdjustPlaceOrderCmdExecute()
        {
            // Validation runs twice: first on the form's inputs, then below on the orders computed
            // from them.
            if (!ValidatePlaceOrder())
            {
                return;
            }
            //下单列表
            List<PlaceOrder> placeOrders = CalcAdjustPositionPlaceOrder();
            // Per-account position quantities are set from the response rows before the computed
            // orders are validated.
            Common.TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            if (!ValidatePlaceOrder(placeOrders))
            {
                return;
            }

            // Summaries are refreshed before either branch, so the confirm dialog shows current
            // figures.
            UpdateConfirmPoSummaries();

            //显示确认界面
            if (!IsShowOrderDialog)
            {
                // Without the confirm dialog the orders go out at once. Otherwise the confirm view
                // is shown, and SendAdjustPlaceOrderCmdExecute sends the rows ticked there.
                PlaceAdjustOrder(placeOrders);
            }
            else
            {
                placeOrderView.ShowConfirmPlaceOrder(
                    this, BriviVik.Modules.Model.PlaceOrderPane.AdjustPosition);
            }
        }

        /// <summary>
        /// For the Risk intent the offset is capped at 100, e.g. an entered 150 is clamped to 100.
        /// Every other intent gets Int32.MaxValue - 1 as its maximum, and its offset is not
        /// clamped.
        /// </summary>
        private void SetRiskOffsetMax(DalnoTia.Modules.Trader.Model.AdjustPositionPara adjustPositionParams)
        {
            if (adjustPositionParams.AdjustToIntent == Model.AdjustIntent.Risk)
            {
                adjustPositionParams.RiskMax = 100;
                if (Convert.ToDouble(adjustPositionParams.AdjustIntentOffset) > adjustPositionParams.RiskMax)
                {
                    adjustPositionParams.AdjustIntentOffset = adjustPositionParams.RiskMax;
                }
            }
            else
            {
                adjustPositionParams.RiskMax = Int32.MaxValue - 1;
            }
        }

        private void SendAdjustPlaceOrderCmdExecute()
        {
            // Only the rows ticked in the confirm list are collected, each contributing its
            // PlaceOrder.
            List<PlaceOrder> placeOrders = new List<PlaceOrder>();
            foreach (var item in RspPlaceOrderList)
            {
                if (item.IsChecked)
                {
                    placeOrders.Add(item.PO);
                }
            }

            // With nothing ticked, an error is shown and the confirm view stays open.
            if (placeOrders.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Error, "请勾选需要发送的条目");
                return;
            }
            PlaceAdjustOrder(placeOrders);
            // The confirm view is hidden only after the orders have been handed to
            // PlaceAdjustOrder.
            placeOrderView.HideConfirmPlaceOrder();
        }

        /// <summary>
        /// Checks in order: pattern selected, pattern passes ValidatePlaceOrder, tactics present,
        /// all formulas valid, goods chosen, user confirms. Each failure shows a warning and stops.
        /// </summary>
        public void ModePlaceOrderCmdExec()
        {
            if (SelectPattern == null)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Warning, "请选择模式！");
                return;
            }
            if (!ValidatePlaceOrder())
            {
                return;
            }
            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> lsTactic = this.PatternTacticSettings;
            // A null or empty tactic list means the pattern can no longer run and must be
            // regenerated.
            if (lsTactic == null || lsTactic.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Warning, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }
            // GetNewTacticSettings returns a new tactic list and fills invalidMasterKeys with any
            // invalid or uncompiled formulas; any entry aborts and the keys are listed in the
            // warning.
            ZenleTec.Modules.Entities.Tactic.StrategyKeyCollection invalidMasterKeys = new ZenleTec.Modules.Entities.Tactic.StrategyKeyCollection();
            lsTactic = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsTactic, invalidMasterKeys, true);
            if (invalidMasterKeys.Count > 0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Warning, String.Format("含有无效或未编译公式[{0}]，请选择其他模式或到模式生成器重新生成！", invalidMasterKeys.ToString()));
                return;
            }

            // Goods are checked only when the pattern uses a data source. With trading, at least
            // one ticked account row must carry a code; without trading, GoodsItems must not be
            // empty.
            if (SelectPattern.EnableDataSource)
            {
                if (SelectPattern.EnableTrade)
                {
                    if (TradeAccPostionList.FindIndex(it => it.IsChecked && !String.IsNullOrWhiteSpace(it.CodeId.code)) < 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                            ENotifyMsgLevel.Warning, "请选择商品！");
                        return;
                    }
                }
                else if (GoodsItems.Count == 0)
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Warning, "请选择商品！");
                    return;
                }
            }
            // Patterns that trade or use high frequency need the user to accept the auto-trade
            // warning; a false result cancels.
            if (SelectPattern.EnableTrade || SelectPattern.EnableHighFreq)
            {
                if (!ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认", null))
                {
                    return;
                }
            }
            // Logs the pattern key and the master codes of its tactics joined with ";", e.g.
            // "A;B".
            List<string> masters = new List<string>();
            foreach (var item in lsTactic)
            {
                masters.Add(item.Master.Code);
            }
            string szMasters = String.Join(";", masters);
            CyvaNix.Log.Logger.Info("BaseTradeViewModel.ModePlaceOrderCmdExec " + SelectPattern.Key + " 下单，公式列表:" + szMasters);
            // Patterns without a data source register once with no goods, and only accounts are
            // passed.
            if (!SelectPattern.EnableDataSource)
            {
                ModePlaceOrderCmdExecByNoGoods(lsTactic, SelectPattern.EnableTrade);
                return;
            }
            if (SelectPattern.EnableTrade)
            {
                // Distinct codes of the ticked rows. The query is lazy, so it is evaluated again
                // on each Count, Any and enumeration, including inside the called method.
                IEnumerable<torsafen.NativeCodeID> codeIDs 
                    = TradeAccPostionList.Where(it => it.IsChecked).Select(it => it.CodeId).Distinct();
                if (codeIDs.Count() == 0 || codeIDs.Any(it => String.IsNullOrWhiteSpace(it.code)))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Warning, "请选择商品！");
                    return;
                }
                ModePlaceOrderCmdExec(lsTactic, codeIDs, SelectPattern.EnableTrade);
            }
            else
            {
                // Without trading, the goods list supplies the codes and no account rows are used.
                ModePlaceOrderCmdExec(lsTactic, GoodsItems.Select(c => c.CodeID.ConvertToCodeID()), SelectPattern.EnableTrade);
            }
        }

        /// <summary>
        /// Registers a pattern that has no goods. When trading is on, one order is built per
        /// distinct selected account, with a null detail.
        /// </summary>
        public void ModePlaceOrderCmdExecByNoGoods(List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> lsTactic, bool haveTradeAccount)
        {
            var accountOrders = new List<PlaceOrder>();
            if (haveTradeAccount)
            {
                //去重
                Dictionary<torsafen.NativeTradeAccountID,bool> acctPool = new Dictionary<torsafen.NativeTradeAccountID,bool>();
                // The dictionary drops duplicate accounts, so each account gets one order even if
                // it appears more than once in the selection.
                foreach (var acct in this.SelectedTradeAccounts)
                {
                    if (!acctPool.ContainsKey(acct))
                    {
                        acctPool.Add(acct, true);
                        // Quantity is the rule value when the rule type is 0 (value 3 gives 3),
                        // otherwise 1.
                        accountOrders.Add(new PlaceOrder()
                        {
                            tradeAcc = acct,
                            detail = null,
                            quantity = this.SelectedPlaceOrderRuleType == 0 ? (long)this.SelectedPlaceOrderRuleValue : 1
                        });
                    }
                }
            }
            // Converts the sample setting into the data range before registering; DataRange itself
            // is passed as null here.
            this.SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            string msg = String.Empty;
            int unitCount = 0;
            // A non-empty returned message means an error; unitCount is increased through ref by
            // the units that were created.
            msg = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>().
                    CreatePatternUnit(new ZenleTec.Modules.Entities.StrategyCreator.CreateUnitParams()
                    {
                        PatternItem = this.SelectPattern,
                        PatternSet = this.SelectPatternItem.PatternSet,
                        DataRange = null,
                        GoodsName = string.Empty,
                        Tactics = lsTactic,
                        AccountOrders = accountOrders,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = this.IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref unitCount);

            if (!String.IsNullOrEmpty(msg))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Error, msg);
            }
            // Units created despite an error are still saved, but the success step runs only when
            // no message came back.
            if (unitCount > 0)
            {
                // Saving runs on a thread-pool task that is started but not awaited, so the UI
                // continues at once.
                new System.Threading.Tasks.Task(() =>
                {
                    ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();

                if (String.IsNullOrEmpty(msg))
                {
                    OnModelSuccess(this.SelectPattern, lsTactic);
                }
            }
        }

        /// <summary>
        /// Closes the form hosting the control after a successful registration, unless the control
        /// is missing, has no handle, is disposed or sits in the Normal pane. The finally block
        /// opens the pattern monitor when IsShowSuccessGoto is set, even on the early return or if
        /// Close throws.
        /// </summary>
        private void OnModelSuccess(ZenleTec.Modules.Entities.StrategyCreator.CPatternItem item, List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> lsTactic)
        {
            try
            {
                if (this.control == null || !this.control.IsHandleCreated || this.control.IsDisposed || this.PlaceOrderPaneIndex == PlaceOrderPane.Normal)
                {
                    return;
                }
                //关闭界面
                this.control.FindForm().Close();
            }
            finally
            {
                if (IsShowSuccessGoto)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowUserPatternMonitor();
                }
            }
        }

        /// <summary>
        /// 以多个商品的方式注册模型
        /// </summary>
        public void ModePlaceOrderCmdExec(List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> lsTactic, 
            IEnumerable<torsafen.NativeCodeID> codeIDs, bool haveTradeAccount)
        {
            // Repeats the goods check because this public method can be called directly.
            if (codeIDs.Count() == 0 || codeIDs.Any(it => String.IsNullOrWhiteSpace(it.code)))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Warning, "请选择商品！");
                return;
            }
            // Batch data sources with trading reject tactics that carry default volume or default
            // price parameters, since the warning says stacked data cannot use them.
            if (haveTradeAccount && SelectPattern.DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH)
            {
                if (lsTactic.Exists(c => c.Parameters.Exists(d => ZenleTec.Modules.Entities.StrategyCreator.CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, BriviVik.Modules.Entities.ETraderVolumeRule.UserDefVolume))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Warning, "模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }
                if (lsTactic.Exists(c => c.Parameters.Exists(d => ZenleTec.Modules.Entities.StrategyCreator.CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Warning, "模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }
            var accountOrders = new List<PlaceOrder>();
            if (haveTradeAccount)
            {
                // With accounts, each ticked row with a code becomes one order that keeps its own
                // account, code and quantity.
                foreach (var item in TradeAccPostionList)
                {
                    if (item.IsChecked && !String.IsNullOrWhiteSpace(item.CodeId.code))
                    {
                        accountOrders.Add(new PlaceOrder()
                        {
                            tradeAcc = item.TradeAcc,
                            detail = new PlaceOrderData()
                            {
                                codeId = item.CodeId
                            },
                            quantity = item.Quantity
                        });
                    }
                }
            }
            else
            {
                // Without accounts, each non-blank code becomes one order with a null account and
                // quantity 1.
                foreach (var codeId in codeIDs)
                {
                    if (String.IsNullOrWhiteSpace(codeId.code))
                    {
                        continue;
                    }
                    accountOrders.Add(new PlaceOrder()
                    {
                        tradeAcc = null,
                        detail = new PlaceOrderData()
                        {
                            codeId = codeId
                        },
                        quantity = 1
                    });
                }
            }
            // Nothing to register ends the method silently.
            if (accountOrders.Count == 0)
            {
                return;
            }

            // The sample setting is converted to the data range before either batch or
            // per-contract registration.
            this.SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            string msg = String.Empty;
            //叠加方式
            if (SelectPattern.DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH)
            {
                // Batch mode registers all goods in one call with the shared data range. An error
                // stops the method, and this path neither counts nor saves units itself.
                msg = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>().
                    CreatePatternUnitWithBatchGoods(new ZenleTec.Modules.Entities.StrategyCreator.CreateUnitParams()
                    {
                        PatternItem = this.SelectPattern,
                        PatternSet = this.SelectPatternItem.PatternSet,
                        DataRange = this.SelectPatternItem.PatternSet.DataRangeSetting,
                        Tactics = lsTactic,
                        AccountOrders = accountOrders,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = this.IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    });

                if (!String.IsNullOrEmpty(msg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Error, msg);
                    return;
                }

                // Batch success goes straight to OnModelSuccess.
                OnModelSuccess(this.SelectPattern, lsTactic);
                return;
            }
            //分散方式
            int unitCount = 0;
            // Per-contract mode: one registration for each code, each with its own data range and
            // matching orders.
            List<PlaceOrder> listAccountOrders = null;
            foreach (var codeID in codeIDs)
            {
                // Codes with no contract property or a blank code are skipped without a message.
                BriviVik.Modules.Entities.ContractPropertyEntity cp = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeID.id, true, false);
                if (cp == null || String.IsNullOrWhiteSpace(cp.CodeID.code))
                {
                    continue;
                }
                // Only the orders for this code are passed. Every order built above has a detail,
                // so codeId can be compared.
                listAccountOrders = accountOrders.Where(it => it.detail.codeId.Equals(codeID)).ToList();
                ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting dataRange
                     = new ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting(this.SelectPatternItem.PatternSet.DataRangeSetting);
                // A new DataRangeSetting is built from the pattern's setting and pointed at this
                // contract's goods key.
                dataRange.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(cp.CodeID);
                msg = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>().
                    CreatePatternUnit(new ZenleTec.Modules.Entities.StrategyCreator.CreateUnitParams()
                    {
                        PatternItem = this.SelectPattern,
                        PatternSet = this.SelectPatternItem.PatternSet,
                        DataRange = dataRange,
                        GoodsName = cp.StrSymbolName,
                        Tactics = lsTactic,
                        AccountOrders = listAccountOrders,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = this.IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref unitCount);

                if (!String.IsNullOrEmpty(msg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                        ENotifyMsgLevel.Error, msg);
                    // The first error stops the loop; units created for earlier codes still count
                    // and are saved below, but OnModelSuccess is skipped.
                    break;
                }
            }
            // Saving and the success step follow the same rule as in the no-goods path.
            if (unitCount > 0)
            {
                new System.Threading.Tasks.Task(() =>
                {
                    ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();

                if (String.IsNullOrEmpty(msg))
                {
                    OnModelSuccess(this.SelectPattern, lsTactic);
                }
            }
        }
        

        /// <summary>
        /// Called when depth data changes; it bails out early if there is no tick or no live
        /// control, then posts the work to the control's UI thread with BeginInvoke.
        /// </summary>
        protected void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, 
            BriviVik.Modules.Services.DataDeepLevelDataArgs e)
        {
            if (this.CurrentTickEntity == null || control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }
            control.BeginInvoke(new Action(() =>
            {
                // Checked again because the posted delegate runs later and the tick may have been
                // cleared by then.
                if (this.CurrentTickEntity == null)
                {
                    return;
                }
                // Keeps only entries for the current contract; the first match replaces
                // CurrentTickEntity.
                IEnumerable<BriviVik.Modules.Entities.TickDeepLevelEntity> ticks = 
                    e.TickEntitys.Where(it => it.CodeID.Equals(CurrentTickEntity.CodeID));
                if (ticks.Count() <= 0)
                {
                    return;
                }
                CurrentTickEntity = ticks.FirstOrDefault();
                // Order prices are updated first, then the subclass hook runs, then the refresh
                // flag is set.
                UpdatePlaceOrderWhenMarketDataChanged();
                OnDataDeepLevelDataChanged();

                IsRefresh = true;
            }));
        }

        /// <summary>
        /// Empty hook for derived view models to react after each depth update.
        /// </summary>
        protected virtual void OnDataDeepLevelDataChanged()
        { }

        /// <summary>
        /// 行情数据变化后需要重新设置下单价格，偏移等相关信息。考虑到性能只修订下单数据相关的价格显示即可。
        /// </summary>
        private void UpdatePlaceOrderWhenMarketDataChanged()
        {
            // AppointPrice is skipped so user-entered prices are not overwritten by incoming
            // ticks; the offset recalculation follows the new base price.
            if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.AppointPrice)
            {
                SetGangedPlaceOrderPrice(ref poEntity, SelectedPlaceOrderPriceType, CurrentTickEntity);
                CalcOffsetPrice(ref poEntity, CurrentCPEntity, true);
            }
            // The trigger entity follows the same rule with its own selected type and offset
            // calculation.
            if (SelectedPlaceOrderPriceTypeTrigger != PlaceOrderPriceType.AppointPrice)
            {
                SetGangedPlaceOrderPrice(ref triggerPoEntity, SelectedPlaceOrderPriceTypeTrigger, CurrentTickEntity);
                CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, true);
            }
            // The texts are set after the prices so they use the updated tick and offsets.
            SetShowPriceText();
            SetTriggerShowPriceText();
        }
        /// <summary>
        /// Copies quote prices from the tick into an order entity for the given price type; a null
        /// tick leaves the entity unchanged.
        /// </summary>
        protected void SetGangedPlaceOrderPrice(ref BriviVik.Modules.Entities.PlaceOrderEntity poe, BriviVik.Modules.Entities.PlaceOrderPriceType placeOrderPriceType, BriviVik.Modules.Entities.TickDeepLevelEntity tickEntity)
        {
            if (tickEntity == null)
            {
                return;
            }
            // Resting and opponent types write separate buy and sell prices straight into the
            // display price and skip SetPoEntityPrice. Single-price types pass dPrice to
            // SetPoEntityPrice, and unlisted types, AppointPrice among them, change nothing.
            bool isSetPrice = true;
            double dPrice = 0.0;
            bool is10SJBuySellReversal = false;
            switch (placeOrderPriceType)
            {
                case BriviVik.Modules.Entities.PlaceOrderPriceType.LastPrice:
                    dPrice = tickEntity.Last;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.RestingPrice:
                    is10SJBuySellReversal = true;
                    // Resting: buy at the best bid and sell at the best ask, e.g. bid 99 and ask
                    // 100 give buy 99 and sell 100.
                    poe.PlaceOrderDisplayPrice.BuyPrice = tickEntity.Bid0;
                    poe.PlaceOrderDisplayPrice.SellPrice = tickEntity.Ask0;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.OpponentPrice:
                    is10SJBuySellReversal = true;
                    // Opponent: the sides are swapped, so buy takes the ask and sell takes the
                    // bid.
                    poe.PlaceOrderDisplayPrice.BuyPrice = tickEntity.Ask0;
                    poe.PlaceOrderDisplayPrice.SellPrice = tickEntity.Bid0;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.UpperLimitPrice:
                    dPrice = tickEntity.UpperLimit;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.LowerLimitPrice:
                    dPrice = tickEntity.LowerLimit;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.AskOnePrice:
                    dPrice = tickEntity.Ask0;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.BidOnePrice:
                    dPrice = tickEntity.Bid0;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.HighPrice:
                    dPrice = tickEntity.High;
                    break;
                case BriviVik.Modules.Entities.PlaceOrderPriceType.LowPrice:
                    dPrice = tickEntity.Low;
                    break;
                // Unlisted types set no price.
                default:
                    isSetPrice = false;
                    break;
            }
            if (isSetPrice && !is10SJBuySellReversal)
            {
                // The entity returned by SetPoEntityPrice is written back through ref, so the
                // caller's field refers to it.
                poe = SetPoEntityPrice(poe, dPrice);
            }
        }
    }
}
