/*
 * Turns the trading panel's current settings into PlaceOrder requests and submits them in one of
 * four ways: directly to the trade center, as high-frequency orders, through a confirmation
 * dialog, or as pattern strategy units. PlaceOrderCmdExecute is the entry point. It validates the
 * input, builds or reuses the order list, and then routes it to CallTradeModelOrder, PlaceOrder or
 * the confirm view. SendPlaceOrderCmdExecute later submits the rows checked in that view.
 * PlaceOrder and PlaceAdjustOrder stamp source, algorithm and trade-rule data on each order on a
 * worker thread, then run the jump action after awaiting. The remaining handlers keep
 * TradeAccPostionList, rule values and account multiples consistent with PoEntity and the global
 * settings.
 */
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen.FutureBiz;
using CyvaNix.Common;
using System.Windows;
using BriviVik.Modules.Model.Quote;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Common;
using torsafen;
using ZenleTec.Modules.Entities.KChart;
using BriviVik.Modules.KChart.Services;
using static BriviVik.Common.SysGlobals;

namespace DalnoTia.Modules.Trader.ViewModel
{
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        /// <summary>
        /// A null or empty list returns before any work is scheduled. The per-order stamping and
        /// the submission run together inside Task.Run, so the native request and any error box
        /// happen off the caller's thread. Only after that task finishes does the method run
        /// Jump2OrderAction or, failing that, open the account pages when IsJump2Order is set.
        /// </summary>
        protected async Task PlaceOrder(List<PlaceOrder> poList, ImplementRule openImplementRule)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            await Task.Run(() =>
            {
                foreach (var item in poList)
                {
                    // The order source is derived from the active pane index, so every order in
                    // one call records the same pane.
                    item.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                    // With a template enabled, every order gets the same time-slice type and the
                    // same JSON built from m_AlgoSetting.Template. As a side effect,
                    // m_AlgoSetting.EnableAlgo is set to true.
                    if (EnableTemplate)
                    {
                        var type = (int)NativeOrderType.ORDER_TYPE_ALOG_TIME_SLICE;
                        m_AlgoSetting.EnableAlgo = true;
                        var value = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi());
                        item.orderType = type;
                        item.algorithmTradeDatas = value;
                    }
                    else
                    {
                        // Assigning NONE and null here, rather than leaving the old values, means
                        // an order object reused from an earlier templated submission does not
                        // keep its old algorithm type or data.
                        item.orderType = (int)NativeOrderType.ORDER_TYPE_NONE;
                        item.algorithmTradeDatas = null;
                    }
                    if (EnableTradeRule)
                    {
                        // The flag is OR-ed, not assigned, so it must come after the
                        // ORDER_TYPE_NONE/ORDER_TYPE_ALOG_TIME_SLICE choice above. Reversing the order would wipe the
                        // ORDER_TYPE_TRADE_RULE bit.
                        item.orderType |= (int)NativeOrderType.ORDER_TYPE_TRADE_RULE;
                    }
                }

                // The high-frequency branch sends through IModuleService with HighFreqParamSetting
                // and does not use openImplementRule. A non-empty returned string is treated as
                // the error text. This branch does not pass the list to
                // OrderData.SetPlaceOrderList.
                if (EnableHighFreq)
                {
                    string reqResult = ServiceLocator.Current.GetInstance<IModuleService>().ReqHighFreqOrder(poList, HighFreqParamSetting);
                    if (!string.IsNullOrEmpty(reqResult)) ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"下单失败: {reqResult}");
                }
                else
                {
                    // In the normal branch, any errCode other than EN_OK shows the error message.
                    // The list is still handed to OrderData.SetPlaceOrderList afterwards, whether
                    // or not the request succeeded.
                    var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, openImplementRule);
                    if (result.errCode != (int)NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"下单失败: {result.errMsg}");
                    }
                    DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
                }
                //保存上次下单设置
                SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
            });

            //跳转二级菜单页面
            if (Jump2OrderAction != null) Jump2OrderAction();
            else if (IsJump2Order) ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
        }

        /// <summary>
        /// Follows the same stamping steps as PlaceOrder but always submits through TradeCenterClr
        /// with TiggerOpenImplementRule. It has no high-frequency branch and does not save the last
        /// place-order rule.
        /// </summary>
        private async Task PlaceAdjustOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            await Task.Run(() =>
            {
                // Runs on the worker thread before any order is stamped or sent, so whatever it
                // prepares is in place by the time ReqPlaceOrder reads TiggerOpenImplementRule
                // below.
                SetAdjustOpenImplementRule();
                for (int i = 0; i < poList.Count; i++)
                {
                    poList[i].detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                    if (EnableTemplate)
                    {
                        var type = (int)NativeOrderType.ORDER_TYPE_ALOG_TIME_SLICE;
                        m_AlgoSetting.EnableAlgo = true;
                        var value = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi());
                        poList[i].orderType = type;
                        poList[i].algorithmTradeDatas = value;
                    }
                    else
                    {
                        poList[i].orderType = (int)NativeOrderType.ORDER_TYPE_NONE;
                        poList[i].algorithmTradeDatas = null;
                    }

                    if (EnableTradeRule)
                    {
                        poList[i].orderType |= (int)NativeOrderType.ORDER_TYPE_TRADE_RULE;
                    }
                }
                var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, TiggerOpenImplementRule);
                if (result.errCode != (int)NativeErrCode.EN_OK)
                {
                    // The failure box here has an empty title, unlike the titled box in
                    // PlaceOrder.
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"调仓失败: {result.errMsg}");
                }
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
            });

            //跳转二级菜单页面
            if (Jump2OrderAction != null) Jump2OrderAction();
            else if (IsJump2Order) ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
        }

        /// <summary>
        /// Returns early when the stored flag already equals the new value, so SaveSysTradeSettings
        /// only runs on a real change.
        /// </summary>
        private void SaveGlobalIsMinOne(bool isMinOne)
        {
            if (GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne == isMinOne) return;

            GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne = isMinOne;
            SaveSysTradeSettings();
        }
        
        /// <summary>
        /// A manual price edit switches the price type to AppointPrice before the shown price text
        /// is rebuilt, so the text reflects the appointed price. IsRefresh is then raised.
        /// </summary>
        public void OnPoEntityPriceChanged()
        {
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SetShowPriceText();
            IsRefresh = true;
        }

        private void SetSystemSettingCmdExecute()
        {

        }

        #region 改变委托方式，只对首单
        /// <summary>
        /// CalcOffsetPrice updates the poEntity field through ref. The result is then reassigned
        /// through the PoEntity property so that its setter runs with the recalculated entity.
        /// </summary>
        protected void ChangeOrderOffsetCmdExecute()
        {
            CalcOffsetPrice(ref poEntity, CurrentCPEntity, false);
            PoEntity = poEntity;
        }
        #endregion

        #region 改变开平，全部广播
        /// <summary>
        /// Broadcasts the first order's position type and direction to every account row. It then
        /// recalculates, so the per-account info matches the new open/close choice.
        /// </summary>
        protected void SetPsTypeCmdExecute()
        {
            TradeAccPostionList.ForEach(x =>
            {
                x.PsType = PoEntity.PsType;
                x.Direct = PoEntity.Direct;
            });

            GetPoTradeAccInfo();
        }
        #endregion

        #region 改变规则方式及其默认值

        /// <summary>
        /// The rule value is loaded first, then each account row's direction is set from the rule
        /// family. Same-side kinds give Sell and opposite-side kinds give Buy. All other rules go
        /// by net position: net 5 gives Sell, net -3 gives Buy, and net 0 gives Sell because the
        /// test is &gt;= 0.
        /// </summary>
        public void SetCoverRuleRadio(ETraderVolumeRule rule = ETraderVolumeRule.Coverage_SameSide_NetPosition)
        {
            SelectedPlaceOrderRuleType = rule;
            SelectedVolumeRatioType = EStockRatioType.NumRatioTypeAll;
            CheckSetSelectedPlaceOrderRuleValue(rule);
            switch (rule)
            {
                case ETraderVolumeRule.Coverage_SameSite:
                case ETraderVolumeRule.Coverage_SameSide_SellToSell:
                case ETraderVolumeRule.Coverage_SameSite_EvenlyDistribute:
                    TradeAccPostionList.ForEach(x => x.Direct = Direct.Sell);
                    break;
                case ETraderVolumeRule.Coverage_OppositeSite:
                case ETraderVolumeRule.Coverage_SameSide_BuyToBuy:
                case ETraderVolumeRule.Coverage_OppositeSite_EvenlyDistribute:
                    TradeAccPostionList.ForEach(x => x.Direct = Direct.Buy);
                    break;
                default:
                    TradeAccPostionList.ForEach(x => x.Direct = x.NetPosition >= 0 ? Direct.Sell : Direct.Buy);
                    break;
            }
        }

        /// <summary>
        /// Variant rules are folded into their base family before the settings lookup, so one
        /// stored value serves the whole family. For example, Coverage_SameSite_Percent and
        /// Coverage_SameSite_WithMaxPosition both read the Coverage_Percent value.
        /// </summary>
        public void CheckSetSelectedPlaceOrderRuleValue(ETraderVolumeRule rule, bool ignoreSame = false)
        {
            if (rule == ETraderVolumeRule.Coverage_SameSite_Percent || rule == ETraderVolumeRule.Coverage_OppositeSite_Percent || rule == ETraderVolumeRule.Coverage_SameSite_WithMaxPosition)
            {
                rule = ETraderVolumeRule.Coverage_Percent;
            }
            else if (rule == ETraderVolumeRule.Coverage_SameSide_NetPosition || rule == ETraderVolumeRule.Coverage_SameSide_SellToSell || rule == ETraderVolumeRule.Coverage_SameSide_BuyToBuy)
            {
                rule = ETraderVolumeRule.Coverage_SameSide;
            }
            else if (rule == ETraderVolumeRule.Coverage_NetPosition_EvenlyDistribute || rule == ETraderVolumeRule.Coverage_SameSite_EvenlyDistribute || rule == ETraderVolumeRule.Coverage_OppositeSite_EvenlyDistribute)
            {
                rule = ETraderVolumeRule.Coverage_EvenlyDistribute;
            }

            var rv = GlSysSettings.SysTradeSettings.PlaceOrderSettings.GetOrderRuleValue(rule);
            // When ignoreSame is true and the stored value equals the current one, the property is
            // left untouched, so its setter does not run again.
            if (ignoreSame && rv == SelectedPlaceOrderRuleValue) return;
            SelectedPlaceOrderRuleValue = rv;
        }
        #endregion

        #region 改变条件单随后单
        private void SetPsTrigggerTypeCmdExecute()
        {

        }
        #endregion

        #region 获取账户扩展信息 + 计算单笔下单量
        /// <summary>
        /// m_PoTradeAccInfoGetting blocks re-entry: a nested or concurrent call returns false
        /// without recalculating. The pane index picks the calculation. In the Normal pane, a
        /// closing position type passes an empty direction string instead of the entity's
        /// direction. The account info list is refreshed for every pane before the flag is cleared.
        /// </summary>
        private bool GetPoTradeAccInfoCmdExeucte()
        {
            if (m_PoTradeAccInfoGetting) return false;
            m_PoTradeAccInfoGetting = true;
            var direct = Direct.Buy.ToString();
            switch (PlaceOrderPaneIndex)
            {
                case PlaceOrderPane.Normal:
                    direct = (PoEntity.Direct).ToString();
                    CalcPlaceOrder(PoEntity.PsType.IsClose() ? string.Empty : direct);
                    break;
                case PlaceOrderPane.AdjustPosition:
                    CalcAdjustPositionPlaceOrder();
                    break;
                case PlaceOrderPane.Mode:
                    CalcModePlaceOrder();
                    break;
                case PlaceOrderPane.RiskControl:
                    CalcRiskControlOrder();
                    break;
            }
            GetPOTradeAccInfoList();
            m_PoTradeAccInfoGetting = false;
            return true;
        }

        #endregion

        #region 保存账户权重
        /// <summary>
        /// Only rows whose MultipleValue differs from the stored user multiple are written back to
        /// the config. Once an account has been written, later rows for the same account are
        /// skipped. The place-order data is then recalculated with the new weights, and view focus
        /// is reset.
        /// </summary>
        private void SaveTradeAccDefMultipleCmdExecute()
        {
            var dicModified = new Dictionary<NativeTradeAccountID, double>();
            foreach (var item in POTradeAccInfoList)
            {
                var key = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc);

                if (dicModified.ContainsKey(item.TradeAcc)) continue;
                if (!item.MultipleValue.Equals(key))
                {
                    dicModified.Add(item.TradeAcc, item.MultipleValue);
                    DataManager.Instance.TradeAccountConfig.SetUserDefineMultiple(item.TradeAcc, item.MultipleValue);
                }
            }

            GetPoTradeAccInfoCmdExeucte();

            if (placeOrderView != null)
            {
                placeOrderView.ResetFocus();
            }
        }
        #endregion

        #region 下单
        /// <summary>
        /// The direction string is compared with "buy" ignoring case. The lot-size check applies
        /// only to buys. With BaseShares 100, a value of 250 gives wholeNumber (int)(2.5)*100 =
        /// 200, which is not 250, so the order is refused. A value of 300 passes. Both sides are
        /// truncated to int first, so 300.5 also passes.
        /// </summary>
        protected void PlaceOrderCmdExecute(string direct)
        {
            if (!ValidatePlaceOrder()) return;
            var isBuy = string.Compare(direct, "buy", true) == 0;

            if (isBuy)
            {
                var wholeNumber = (int)(SelectedPlaceOrderRuleValue / BaseShares) * BaseShares;
                var vol = (int)SelectedPlaceOrderRuleValue;
                if (wholeNumber != vol) //不能整除
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"{string.Format("下单数量必须是{0}的整数倍!", BaseShares)}");
                    return;
                }
            }


            List<PlaceOrder> poList = null;
            // When there is no previewed list and the rule type is not a custom adjust rule,
            // multiples are reloaded and the orders are rebuilt from scratch. Otherwise the
            // previewed orders are reused.
            if (RspPlaceOrderList.IsNullOrEmpty() && !PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                LoadMultiple();
                poList = CalcPlaceOrder(direct);
            }
            else
            {
                // These are the same PlaceOrder objects held by RspPlaceOrderList. A non-empty
                // direction therefore overwrites the direction on PoEntity, on every account row
                // and on every reused order, and then the order colour is refreshed.
                poList = RspPlaceOrderList.Select(c => c.PO).ToList();
                if (!string.IsNullOrEmpty(direct))
                {
                    Direct eDirect = isBuy ? Direct.Buy : Direct.Sell;
                    PoEntity.Direct = eDirect;
                    TradeAccPostionList.ForEach(x =>
                    {
                        x.Direct = eDirect;
                    });
                    poList.ForEach(x => { x.detail.direct = eDirect; });

                    RaiseOrderColorChanged();
                }
            }

            // This second validation checks the concrete order list, after the first check at the
            // top covered the panel state.
            if (!ValidatePlaceOrder(poList)) return;

            // The confirm summaries are refreshed before branching, so every path below starts
            // from updated summaries.
            UpdateConfirmPoSummaries();
            //策略下单
            if (EnableTradeModelSetting && SelectPattern != null)
            {
                // The strategy path replaces direct submission entirely; nothing is sent to the
                // trade center from here.
                CallTradeModelOrder(poList);
                return;
            }

            //直接下单
            if (!IsShowOrderDialog)
            {
                // Without a confirmation dialog, the orders go straight to PlaceOrder with the
                // current open-implement rule.
                var openImplementRule = GetOpenImplementRule();
                PlaceOrder(poList, openImplementRule);
            }
            else
            {
                // With the dialog enabled, each previewed row gets the selected price type before
                // the confirm view opens. Submission then waits for SendPlaceOrderCmdExecute.
                foreach (var item in RspPlaceOrderList)
                {
                    setPlaceOrderPriceType(item, SelectedPlaceOrderPriceType);
                }
                placeOrderView.ShowConfirmPlaceOrder(this, PlaceOrderPaneIndex);
            }
        }

        /// <summary>
        /// Runs a chain of checks, each showing a warning and returning at the first failure. The
        /// checks cover: missing tactic settings, invalid or uncompiled formulas, volume or price
        /// parameters on a batch data source, close orders in an entry-only pattern, open orders in
        /// an exit-only pattern, and mixed directions when a side parameter exists. It then fills
        /// side and price values, asks the user to confirm, and creates the strategy units.
        /// </summary>
        private void CallTradeModelOrder(List<PlaceOrder> poList)
        {
            var tacticSettings = PatternTacticSettings;
            if (tacticSettings == null || tacticSettings.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            var ukeys = new StrategyKeyCollection();
            // GetNewTacticSettings returns the list to use from here on. It adds the offending
            // formulas to ukeys, so any entry in ukeys stops the run.
            tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(tacticSettings, ukeys, true);
            if (ukeys.Count > 0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"含有无效或未编译公式[{string.Join(", ", new string[] { ukeys.ToString() })}]，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            // Batch data-source patterns may not carry default volume or price parameters. Either
            // kind aborts before anything is created.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                if (tacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.MarketValue))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }

                if (tacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }

            if (SelectPattern.IsOnlyEntry())
            {
                if (poList.Any(c => c.detail.psType.IsClose()))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"仅进场模式不能含有平仓单！");
                    return;
                }
            }

            if (SelectPattern.IsOnlyExit())
            {
                if (poList.Any(c => c.detail.psType.IsOpen()))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"仅出场模式不能含有开仓单！");
                    return;
                }
            }

            //判断数据
            var poSetting = poList[0];
            // Side parameters are filled from the first order. They are only usable when all
            // orders share one side, so a list of one buy and one sell is rejected.
            var directPsTypeValues = tacticSettings.SelectMany(c => c.Parameters.Where(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name))).ToList();
            if (directPsTypeValues.Count > 0)
            {
                var isFirstSell = poSetting.detail.direct.IsSell();
                if (poList.Count > 1 && poList.Any(c => c.detail.direct.IsSell() != isFirstSell))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"下单列表含有多方向下单信息，无法使用含有单交易方向参数的模式下单");
                    return;
                }
                var desc = CPatternItem.GetDirectPsTypeDesc(poSetting.detail.direct, poSetting.detail.psType);
                var descExt = CPatternItem.GetDirectPsTypeDescExt(desc);
                foreach (var p in directPsTypeValues)
                {
                    // A parameter with no enum list, or one that contains the basic description,
                    // takes that description. Otherwise the extended description is tried. If
                    // neither is listed, the whole run is aborted.
                    if (p.Enums == null || p.Enums.Count == 0 || p.Enums.Contains(desc))
                    {
                        p.Value = desc;
                    }
                    else if (p.Enums.Contains(descExt))
                    {
                        p.Value = descExt;
                    }
                    else
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"交易方向参数枚举项中不支持[" + desc + "]");
                        return;
                    }
                }
            }
            // Prices are resolved once per "codeId_direction" key and cached. Two buy orders for
            // the same code share one lookup, while a buy and a sell of that code get separate
            // lookups.
            if (EnablePriceUC)
            {
                var ldic = new Dictionary<string, double>();
                double price = 0.0;
                foreach (var item in poList)
                {
                    var key = string.Format("{0}_{1}", item.detail.codeId.id, item.detail.direct);
                    if (ldic.TryGetValue(key, out price))
                    {
                        item.detail.price = price;
                        continue;
                    }

                    // Any non-empty error string from the price lookup aborts the run, even after
                    // earlier orders already had their price set.
                    var err = TradeHelper.GetCodeOffsetPrice(item.detail.codeId.id, SelectedPlaceOrderPriceType, item.detail.offset, item.detail.direct.IsSell(), ref price);
                    if (!string.IsNullOrEmpty(err))
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, err);
                        return;
                    }

                    ldic.Add(key, price);
                    item.detail.price = price;
                }
            }

            // If the user declines the auto-trade warning, no unit is created.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认"))
            {
                return;
            }

            //trade order options
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);

            //create solo/batch strategy with trade option
            var res = string.Empty;
            // CreatePatternUnit reports through this ref counter how many units it created. Saving
            // and success handling below depend on it.
            var createCount = 0;

            //solo, CumStar模式也走批量品种
            if (!SelectPattern.EnableDataSource)
            {
                // Patterns without a data source are created as a single unit, with no data range
                // and an empty goods name.
                res = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams()
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = null,
                    GoodsName = string.Empty,
                    Tactics = tacticSettings,
                    AccountOrders = poList,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue,
                    
                }, ref createCount);

                if (!string.IsNullOrEmpty(res))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, res);
                }

                // Unit configs are saved on a background task whenever any unit was created, even
                // if res also carries an error. OnModelSuccess and saving the last rule
                // additionally require res to be empty.
                if (createCount > 0)
                {
                    // The save task is started and not awaited, so this method returns without
                    // waiting for the configs to be written.
                    new Task(() => { ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs(); }).Start();

                    if (string.IsNullOrEmpty(res))
                    {
                        OnModelSuccess(SelectPattern, tacticSettings);
                        SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                    }
                }
                return;
            }
            //batch codes
            //CumStar模式
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                // The batch-goods path passes the pattern set's own DataRangeSetting and has no
                // created count. Success is judged by res alone.
                res = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(new CreateUnitParams()
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = SelectPatternItem.PatternSet.DataRangeSetting,
                    Tactics = tacticSettings,
                    AccountOrders = poList,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue,
                });

                if (!string.IsNullOrEmpty(res))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, res);
                }
                else
                {
                    OnModelSuccess(SelectPattern, tacticSettings);
                    SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                }

                return;
            }
            //CumParallelly模式
            var codeEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(poSetting.detail.codeId.id);
            // A missing contract entity or blank contract code ends the run silently, with no
            // message.
            if (codeEntity == null || string.IsNullOrWhiteSpace(codeEntity.CodeID.code))
            {
                return;
            }

            // A new DataRangeSetting is built from the pattern set's one, and its goods key is set
            // to the first order's contract. The unit therefore runs on that single contract.
            var dr = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);
            dr.DataRange.GoodsKey = new GoodsKey(codeEntity.CodeID);

            res = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams()
            {
                PatternItem = SelectPattern,
                PatternSet = SelectPatternItem.PatternSet,
                DataRange = dr,
                GoodsName = codeEntity.StrSymbolName,
                Tactics = tacticSettings,
                AccountOrders = poList,
                EnableTradeRule = EnableTradeRule,
                IgnoreHistory = IsIgnoreHistory,
                PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                PlaceOrderRuleValue = SelectedPlaceOrderRuleValue,
            },
            ref createCount);

            if (!string.IsNullOrEmpty(res))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, res);
                return;
            }

            // Follows the same save-then-succeed steps as the solo path, except that an error in
            // res has already returned above.
            if (createCount > 0)
            {
                new Task(() => { ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs(); }).Start();

                if (string.IsNullOrEmpty(res))
                {
                    OnModelSuccess(SelectPattern, tacticSettings);
                    SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                }
            }
        }

        #endregion

        /// <summary>
        /// Refreshes each account row's multiple from the stored user-defined value, so that
        /// CalcPlaceOrder works with the latest weights.
        /// </summary>
        private void LoadMultiple()
        {
            foreach (var item in TradeAccPostionList)
            {
                item.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc);
            }
        }

        /// <summary>
        /// Only rows checked in the confirm dialog are sent. If none are checked, an error is shown
        /// and the dialog stays open. Otherwise the orders go to PlaceOrder with the current
        /// open-implement rule, and the dialog is hidden.
        /// </summary>
        protected override void SendPlaceOrderCmdExecute()
        {
            if (!ValidatePlaceOrder()) return;

            var pos = new List<PlaceOrder>();
            foreach (var item in RspPlaceOrderList)
            {
                if (item.IsChecked) pos.Add(item.PO);
            }

            if (pos.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"请勾选需要发送的条目");
                return;
            }
            var openImplementRule = GetOpenImplementRule();
            PlaceOrder(pos, openImplementRule);
            placeOrderView.HideConfirmPlaceOrder();
        }

        /// <summary>
        /// Each call flips Calc; two calls restore the original state.
        /// </summary>
        protected virtual void CalculateCmdExecute()
        {
            Calc = !Calc;
        }

        /// <summary>
        /// Each call flips Deviation; two calls restore the original state.
        /// </summary>
        protected virtual void DeviationCmdExecute()
        {
            Deviation = !Deviation;
        }

        /// <summary>
        /// Mirrors ChangeOrderOffsetCmdExecute for the trigger entity. The ref update is followed
        /// by reassignment through TriggerPoEntity and a rebuild of the trigger price text.
        /// </summary>
        protected virtual void ChangeTriggerOrderOffsetCmdExecute()
        {
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, false);
            TriggerPoEntity = triggerPoEntity;

            SetTriggerShowPriceText();
        }
    }
}
