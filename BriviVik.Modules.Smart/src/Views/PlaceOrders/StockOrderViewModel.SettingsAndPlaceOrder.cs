/*
 * Builds, checks and sends stock orders for an order panel, and holds the panel settings that
 * steer that path. The dialog, over-close and jump-to-order switches save their values through
 * SysGlobals as well as raising change notifications. The algorithm-template and high-frequency
 * switches each pass an account-permission check first, and turning either one on turns the other
 * off. StockOrderCmdExecute validates, may rebuild RspPlaceOrderList through LoadMultiple and
 * CalcPlaceOrder, then sends the list directly, hands it to CallTradeModelOrder for pattern
 * trading, or opens a confirmation view. CallTradeModelOrder checks the pattern's tactics against
 * the orders, fills direction parameters and prices, and creates trading units through the pattern
 * trade service.
 */
using DalnoTia.Modules.Trader.ViewModel;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    using Microsoft.Practices.ServiceLocation;
    using Common;
    using Entities;
    using Interface;
    using KChart.Services;
    using Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Entities.Trade;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Entities.StrategyCreator;
    using ZenleTec.Modules.Interfaces.TradeUnit;
    using ZenleTec.Modules.Trade.Services;
    using ZenleTec.Services.Model.GoodsProperty;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using DevExpress.Mvvm;
    using BriviVik.Modules.Common;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using DalnoTia.Modules.Trader.Model;
    using DalnoTia.Modules.Trader.ViewModel;
    using DalnoTia.Modules.Trader.Common;
    using torsafen;
    using torsafen.FutureBiz;
    using CyvaNix.Common;

    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// Overridable hook whose base behaviour only re-applies the selected trade account.
        /// </summary>
        protected virtual void CheckTradeAccountCmdExecute()
        {
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// 刷新[是否设置交易规则]
        /// </summary>
        protected virtual void ResetEnablePlaceOrderRuleSetting()
        {
            // Rule settings are offered only for the UserPosRatio and Adjust volume rules, and
            // never on the StockNormal or StockMode panes. For example, Adjust on StockMode gives
            // false, and Adjust on any other pane gives true.
            var isAdjustTradeAccount = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserPosRatio ||
                                        SelectedPlaceOrderRuleType == ETraderVolumeRule.Adjust;
            EnablePlaceOrderRuleSetting = isAdjustTradeAccount &&
                                !(PlaceOrderPaneIndex == PlaceOrderPane.StockNormal ||
                                  PlaceOrderPaneIndex == PlaceOrderPane.StockMode);
        }

        /// <summary>
        /// 快速批量配置交易账户
        /// </summary>
        public DelegateCommand ShowAccountTradeSettingsCmd
        {
            get
            {
                // The command is created on first read and cached in its field, so every binding
                // gets the same instance.
                return showAccountTradeSettingsCmd
                       ??
                       (showAccountTradeSettingsCmd = new DelegateCommand(ShowAccountTradeSettingsCmdExecute));
            }
        }

        private void ShowAccountTradeSettingsCmdExecute()
        {
            // With no view attached there is no dialog to show, so the position list is not
            // rebound either.
            if (view == null)
            {
                return;
            }
            view.ShowAccountUserDefMultiple();
            // Runs after the multiple dialog call returns, so the list reflects any multiples
            // changed there.
            SetTradeAccPositionList(); //重新绑定实体属性
        }

        public bool UnlockContractProperty
        {
            get { return unlockContractProperty; }
            set
            {
                // There is no equality check, so every assignment raises a notification, even when
                // the value is unchanged.
                unlockContractProperty = value;
                RaisePropertyChanged("UnlockContractProperty");
            }
        }

        #region 是否弹出设置

        /// <summary>
        /// 封装个性化属性
        /// </summary>
        public bool IsShowOrderDialog
        {
            get { return isShowOrderDialog; }
            set
            {
                // The getter reads only the local field, so the value saved through SysGlobals is
                // not read back here.
                isShowOrderDialog = value;
                RaisePropertyChanged("IsShowOrderDialog");
                SysGlobals.SetIsShowOrderDialogSetting(value);
            }
        }

        /// <summary>
        /// 平仓时，自动增减平仓量勾选项
        /// </summary>
        public bool IsCheckOverClose
        {
            // There is no backing field: reads go straight to the global trade settings, so a
            // change made elsewhere shows on the next read.
            get { return SysGlobals.GlSysSettings.SysTradeSettings.IsCheckOverClose; }
            set
            {
                SysGlobals.SetIsCheckOverCloseSetting(value);
                RaisePropertyChanged("IsCheckOverClose");
                // EnableCover is notified too, so its bindings re-read it after this switch
                // changes.
                RaisePropertyChanged("EnableCover");
            }
        }

        /// <summary>
        /// 是否跳转到下单对话框，true:有手数设置、false独立界面无窗体[默认，配置保存]
        /// </summary>
        public bool IsJump2Order
        {
            get { return isJump2Order; }
            set
            {
                // As with IsShowOrderDialog, the local field serves reads and the global setting
                // is only written.
                isJump2Order = value;
                RaisePropertyChanged("IsJump2Order");
                SysGlobals.SetIsJump2OrderSetting(value);
            }
        }

        public bool IsJump2OrderVisible
        {
            // The jump option is shown only when no Jump2OrderAction is assigned. The action is an
            // auto-property that raises no notification, so bindings see a change only when they
            // next read this property.
            get { return Jump2OrderAction == null; }
        }

        public Action Jump2OrderAction { get; set; }

        #endregion
        #region tac
        public DelegateCommand TemplateSettingCommand
        {
            get
            {
                return templateSettingCommand
                       ??
                       (templateSettingCommand = new DelegateCommand(TemplateSettingCmdExecute));
            }
        }

        private void TemplateSettingCmdExecute()
        {
            // Passes whether the current code is in the stock category. The callback runs with the
            // template the user picks.
            SetAlgorithmTradeTemplate(m_AlgoSetting, CurrentCodeId.category == NativeCategory.CategoryStocks, selectedTemplate =>
            {

                // Applying a picked template also turns algorithm sending on, whatever the
                // EnableTemplate switch was.
                m_AlgoSetting.UpdateTemplateSetting(selectedTemplate);
                m_AlgoSetting.EnableAlgo = true;
            });
        }

        public bool EnableTemplate
        {
            get
            {
                return enableTemplate;
            }
            set
            {
                // When the permission check returns true, the change is refused. The notification
                // is still raised so a bound checkbox snaps back to the stored value.
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                    return;
                }
                enableTemplate = value;
                RaisePropertyChanged("EnableTemplate");
                // The switch is stored even when no algorithm setting exists yet; only the
                // setting's flag update is skipped.
                if (m_AlgoSetting != null)
                {
                    m_AlgoSetting.EnableAlgo = value;
                }

                // Only turning the template on clears high frequency. The EnableHighFreq setter
                // clears the template only when it is set to true, so the two setters cannot call
                // each other in a loop.
                if (value)
                {
                    EnableHighFreq = false;
                }
            }
        }
        #endregion
        #region 高频逻辑
        public DelegateCommand HighFreqSettingCommand
        {
            get
            {
                return highFreqSettingCommand
                       ??
                       (highFreqSettingCommand = new DelegateCommand(HighFreqSettingCmdExecute));
            }
        }

        private void HighFreqSettingCmdExecute()
        {
            // Opens the parameter dialog owned by the view's form with the current setting, and
            // stores whatever the service returns as the new setting.
            HighFreqParamSetting = ServiceLocator.Current.GetInstance<IModuleService>().ShowHighFreqParamSetting(ClientHelper.GetOwnerForm(view), HighFreqParamSetting);
        }

        public bool EnableHighFreq
        {
            get
            {
                return isEnableHighFreq;
            }
            set
            {
                // Same refusal rule as EnableTemplate: a true check result keeps the old value and
                // re-notifies so the UI reverts.
                if (CheckTradeAccountHighFreqRight(value))
                {
                    RaisePropertyChanged("EnableHighFreq");
                    return;
                }
                // Unlike EnableTemplate, a repeated value returns early, so it neither re-notifies
                // nor clears the template again.
                if (value == isEnableHighFreq)
                {
                    return;
                }
                isEnableHighFreq = value;
                RaisePropertyChanged("EnableHighFreq");

                if (value)
                {
                    EnableTemplate = false;
                }
            }
        }

        /// <summary>
        /// May be null. ValidatePlaceOrder rejects an order when high frequency is on and this
        /// setting or its CurrentItem is missing.
        /// </summary>
        public CPatternHighFreqParamSetting HighFreqParamSetting { get; set; }
        #endregion
        /// <summary>
        /// 一键下单的命令
        /// </summary>
        public DelegateCommand<Direct> StockOrderCmd
        {
            get
            {
                // The command parameter is the direction of the button pressed. UnknownDirect
                // means use the list as it stands.
                return stockOrderCmd
                       ??
                       (stockOrderCmd = new DelegateCommand<Direct>(StockOrderCmdExecute));
            }
        }



        private void StockOrderCmdExecute(Direct direct)
        {
            // This first check covers permissions and account selection before any list is
            // rebuilt. The list-based overload runs later.
            if (!ValidatePlaceOrder())
            {
                return;
            }

            // The order list is captured again after any recalculation below; that list is passed
            // to the later validation, the share-multiple check and the direct or pattern send,
            // so it matches RspPlaceOrderList as rebuilt.
            var originPolist = RspPlaceOrderList.Select(c => c.PO).ToList();
            // The list is recalculated when a real direction is given or when there is nothing to
            // send yet. With UnknownDirect and a filled list, the user's current list is kept as
            // is.
            if (direct != Direct.UnknownDirect || RspPlaceOrderList.IsNullOrEmpty())
            {
                // Custom-adjust rule types never recalculate here, so their list is sent as it
                // stands.
                if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType) == false)
                {
                    // Multiples are reloaded first because CalcPlaceOrder sizes the orders from
                    // the position entries they fill.
                    LoadMultiple();
                    CalcPlaceOrder(direct);
                }
            }
            originPolist = RspPlaceOrderList.Select(c => c.PO).ToList();
            if (!ValidatePlaceOrder(originPolist))
                return;
            UpdateConfirmPoSummaries();
            // The pattern path needs both the trade-model switch and a chosen pattern. Otherwise
            // the order goes out directly or through the confirmation dialog.
            if (EnableTradeModelSetting && SelectPattern != null)
            {
                CallTradeModelOrder(originPolist, direct.IsBuy());
            }
            else
            {
                if (!IsShowOrderDialog)
                {
                    // The message tells the user the quantity, less BaseShares, must be a whole
                    // multiple of IncrementalShares.
                    if (!ValidateSharesMultiple(originPolist))
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                                       ENotifyMsgLevel.Error,
                                                       string.Format("下单数量必须减去{0}后，为{1}的整数倍", BaseShares,
                                                                     IncrementalShares));
                        return;
                    }

                    StockOrder(originPolist);
                    return;
                }
                // Before the confirmation view opens, every entity's price label, offset, price
                // type and insert time are reset from the selected price type.
                foreach (var placeOrderEntity in RspPlaceOrderList)
                {
                    setPlaceOrderPriceType(placeOrderEntity, SelectedPlaceOrderPriceType);
                }
                view.ShowConfirmPlaceOrder(this, PlaceOrderPane.Normal);
            }
        }

        private void CallTradeModelOrder(List<PlaceOrder> poList, bool bBuy)
        {
            // The same share-multiple rule as the direct path applies before any pattern checks.
            if (!ValidateSharesMultiple(poList))
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                               ENotifyMsgLevel.Error,
                                               string.Format("下单数量必须减去{0}后，为{1}的整数倍", BaseShares,
                                                             IncrementalShares));
                return;
            }

            var tacSettings = PatternTacticSettings;
            // An empty or missing tactic set means the pattern can no longer run, so nothing is
            // sent.
            if (tacSettings == null || tacSettings.Count < 1)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Error, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            StrategyKeyCollection invaildStratageKeys = new StrategyKeyCollection();
            // The copy helper collects the keys of invalid or uncompiled formulas into the
            // collection passed in. Any entry aborts the run.
            tacSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(tacSettings, invaildStratageKeys, true);
            if (invaildStratageKeys.Count > 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Error, string.Format("含有无效或未编译公式[{0}]，请选择其他模式或到模式生成器重新生成！", string.Join(", ", invaildStratageKeys.ToString())));
                return;
            }

            // A batch (stacked) data source covers many goods, so tactics may not carry default
            // volume or price parameters; either kind stops the run.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                if (tacSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.UserPosRatio))))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, "模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }

                if (tacSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, "模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }

            // An entry-only pattern rejects the whole list if any order sells; an exit-only
            // pattern rejects any buy.
            if (SelectPattern.IsOnlyEntry())
            {
                if (poList.Any(c => c.detail.direct.IsSell()))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, "仅进场模式不能含有卖出单！");
                    return;
                }
            }

            if (SelectPattern.IsOnlyExit())
            {
                if (poList.Any(c => c.detail.direct.IsBuy()))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, "仅出场模式不能含有买入单！");
                    return;
                }
            }

            // Needs at least one order. The first order supplies the direction and position type
            // for side parameters, and later the contract for a single-goods unit.
            var poSetting = poList[0];

            // Collects every default trade-direction parameter across all tactics. These receive a
            // value taken from the first order.
            var parameters = tacSettings.SelectMany(c => c.Parameters).Where(c => CPatternItem.IsDefaultSideParam(c.DataType, c.Name, false)).ToList();
            if (parameters.Count > 0)
            {
                var isFirstSell = poSetting.detail.direct.IsSell();
                // A side parameter holds one direction, so mixed buy and sell lists are refused. A
                // single order always passes.
                if (poList.Count > 1 && poList.Any(c => c.detail.direct.IsSell() != isFirstSell))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, string.Format("下单列表含有多方向下单信息，无法使用含有单交易方向参数的模式下单"));
                    return;
                }

                string desc = CPatternItem.GetDirectPsTypeDesc(poSetting.detail.direct, poSetting.detail.psType);
                string descExt = CPatternItem.GetDirectPsTypeDescExt(desc);
                foreach (var parameter in parameters)
                {
                    // Each parameter takes the plain description when it has no enum list or lists
                    // that description. Otherwise it takes the extended form, and if neither is
                    // listed the run stops. For example, with enums containing only descExt, the
                    // parameter gets descExt.
                    if (parameter.Enums == null
                            || parameter.Enums.Count == 0
                            || parameter.Enums.Contains(desc))
                    {
                        parameter.Value = desc;
                    }
                    else
                    {
                        if (parameter.Enums.Contains(descExt))
                        {
                            parameter.Value = descExt;
                        }
                        else
                        {
                            ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                            ENotifyMsgLevel.Error, "交易方向参数枚举项中不支持[" + desc + "]");
                            return;
                        }
                    }
                }
            }
            //自动计算价格时，修改委托价格
            if (EnablePriceUC)
            {
                // Prices are cached per code and direction, so two accounts buying the same code
                // trigger one lookup and get the same price.
                var dictMark = new Dictionary<string, double>(); // 主要针对同品种的买卖价获取
                double price = 0;
                foreach (var poItem in poList)
                {
                    var key = string.Format("{0}_{1}", poItem.detail.codeId.id, poItem.detail.direct);
                    // On a cache hit, TryGetValue overwrites price, and the cached value is
                    // assigned without a new lookup.
                    if (dictMark.TryGetValue(key, out price))
                    {
                        poItem.detail.price = price;
                        continue;
                    }

                    // Uses the code's offset and sell flag with the selected price type; a
                    // non-empty return string is an error message.
                    var error = TradeHelper.GetCodeOffsetPrice(poItem.detail.codeId.id,
                        SelectedPlaceOrderPriceType,
                        poItem.detail.offset, poItem.detail.direct.IsSell(), ref price);
                    if (!string.IsNullOrEmpty(error))
                    {
                        CyvaNix.Common.ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Error, error);
                        return;
                    }
                    dictMark.Add(key, price);
                    poItem.detail.price = price;
                }
            }


            // The user must confirm the warning before any unit is created; cancelling leaves
            // everything unchanged.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认", null))
            {
                return;
            }
            // The sampling settings are applied to the data range before any of the three creation
            // paths reads it.
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);//更新采样设置

            string resultMsg = string.Empty;
            int brandCount = 0;
            // A pattern without its own data source gets a unit with no data range and no goods
            // name. The batch and single-contract paths follow.
            if (!SelectPattern.EnableDataSource)
            {
                resultMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams

                    {
                        PatternItem = SelectPattern,
                        PatternSet = SelectPatternItem.PatternSet,
                        DataRange = null,
                        GoodsName = string.Empty,
                        Tactics = tacSettings,
                        AccountOrders = poList,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref brandCount);
                // In this branch a message is shown as information but does not abort: units
                // already counted in brandCount are still saved.
                if (!string.IsNullOrEmpty(resultMsg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, resultMsg);
                }
                if (brandCount > 0)
                {
                    // Saving runs on a started task that is not awaited, so the UI continues while
                    // configs are written.
                    Task task = new Task(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                    });
                    task.Start();
                    // The success callback and the remembered order rule apply only when creation
                    // produced no message.
                    if (string.IsNullOrEmpty(resultMsg))
                    {
                        OnModelSuccess(SelectPattern, tacSettings);

                        SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                    }
                }
                return;
            }
            else if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                // The batch path uses the pattern set's own data range and does not return a unit
                // count.
                resultMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(new CreateUnitParams
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = SelectPatternItem.PatternSet.DataRangeSetting,
                    Tactics = tacSettings,
                    AccountOrders = poList,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                });
                // Here any message counts as failure and stops before the success steps.
                if (!string.IsNullOrEmpty(resultMsg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, resultMsg);
                    return;
                }
                OnModelSuccess(SelectPattern, tacSettings);

                SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                return;
            }

            // Looks up the first order's contract; a missing entry or blank code ends the run
            // silently.
            var data = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(poSetting.detail.codeId.id, true, false);
            if (data == null || string.IsNullOrWhiteSpace(data.CodeID.code))
                return;

            // Builds a new range setting from the pattern set's setting and points its goods key
            // at this contract.
            var dataRange = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);
            dataRange.DataRange.GoodsKey = new GoodsKey(data.CodeID);

            resultMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
            {
                PatternItem = SelectPattern,
                PatternSet = SelectPatternItem.PatternSet,
                DataRange = dataRange,
                GoodsName = data.StrSymbolName,
                Tactics = tacSettings,
                AccountOrders = poList,
                EnableTradeRule = EnableTradeRule,
                IgnoreHistory = IsIgnoreHistory,
                PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
            }, ref brandCount);
            // A message aborts this path before any config save.
            if (!string.IsNullOrEmpty(resultMsg))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, resultMsg);
                return;
            }

            if (brandCount > 0)
            {
                Task task = new Task(() =>
                {
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                });
                task.Start();
                if (string.IsNullOrEmpty(resultMsg))
                {
                    OnModelSuccess(SelectPattern, tacSettings);

                    SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                }
            }
        }

        /// <summary>
        /// 确认下单的验证
        /// </summary>
        /// <returns></returns>
        protected bool ValidatePlaceOrder()
        {
            // Checks run in this order: template permission, high-frequency permission, accounts,
            // template validity, high-frequency setting. The first failure returns false.
            if (CheckTradeAccountRight(EnableTemplate))
            {
                return false;
            }
            if (CheckTradeAccountHighFreqRight(EnableHighFreq))
            {
                return false;
            }
            if (SelectPattern != null)
            {
                // A pattern that does not trade skips the account checks; with no pattern, the
                // accounts are always checked.
                if (SelectPattern.EnableTrade && !this.EnsureSelectedTradeAccounts())
                {
                    return false;
                }
            }
            else
            {
                if (!this.EnsureSelectedTradeAccounts())
                {
                    return false;
                }
            }
            if (EnableTemplate)
            {
                if (m_AlgoSetting != null)
                {
                    // The setting's algorithm flag is switched on before its template is
                    // validated.
                    m_AlgoSetting.EnableAlgo = true;
                }
                if (!CAlgorithmTradeHelper.Instance.ValidatingSendOrderAlgoTemplate(m_AlgoSetting.Template))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "请设置品种的算法交易模板");
                    return false;
                }
            }

            if (EnableHighFreq)
            {
                // The null-conditional read covers both a missing setting and a setting with no
                // current item.
                if (HighFreqParamSetting?.CurrentItem == null)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "请设置算法代理配置");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when any trade account is present. Otherwise the login view is opened and false is
        /// returned, so the caller stops and the user must try again after logging in.
        /// </summary>
        public bool ValidateTradeAccLogin()
        {
            if (TradeAccList.Count > 0)
            {
                return true;
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowTradeLogin();
            return false;
        }

        private bool EnsureSelectedTradeAccounts()
        {
            // Login is checked first, so a user with no accounts sees the login view instead of
            // the selection message.
            if (!ValidateTradeAccLogin())
            {
                return false;
            }
            if (SelectedTradeAccounts.Count <= 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                               ENotifyMsgLevel.Error,
                                               string.Format("{0}", "请先选取交易账户"));
                return false;
            }
            return true;
        }

        private void LoadMultiple()
        {
            // Replaces each position entry's MultipleValue with the user-defined multiple
            // configured for its account.
            for (var i = 0; i < StockTradeAccPostionList.Count; i++)
            {
                var tradeAccPositionEntity = StockTradeAccPostionList[i];
                var tradeAccountInfoEntity =
                    DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPositionEntity.TradeAcc);
                tradeAccPositionEntity.MultipleValue = tradeAccountInfoEntity;
            }
        }

        protected List<PlaceOrder> CalcPlaceOrder(Direct direct)
        {
            // When the adjust flags apply, the adjust-position calculation builds the list instead
            // and returns early. UsePlaceOrderRuleSetting decides whether it uses per-account
            // multiples.
            if (AdjustPositionParams.CheckSetAdjustFlags(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue))
            {
                AdjustPositionParams.EnableTradeAccMultiple = UsePlaceOrderRuleSetting;
                return CalcAdjustPositionPlaceOrder(SelectedPlaceOrderPriceType);
            }

            // One timestamp is taken so every order in this batch, and the template entity, carry
            // the same insert time.
            int iInsertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            StockPoEntity.Direct = direct;
            StockPoEntity.PO.detail.insertTime = iInsertTime;
            StockPoEntity.PO.detail.psType = GetPositionType(direct);
            // Imported order data, when present, replaces the multiple calculation and is built
            // from the selected accounts.
            var setups = this.m_OrderImportData == null ? MultiOrderCal(StockPoEntity) : TradeHelper.GetOrderImportPoList(this.SelectedTradeAccounts, this.m_OrderImportData);
            // The import is cleared even when no orders come back, so it is used at most once.
            this.m_OrderImportData = null;
            // A null result leaves RspPlaceOrderList untouched and returns null to the caller.
            if (setups == null)
                return setups;
            RspPlaceOrderList.Clear();
            
            foreach (var odt in setups)
            {
                // Each order gets a fresh GUID as its client flag, so recalculating never reuses
                // an earlier identifier.
                odt.clientOrderFlag = Guid.NewGuid().ToString();
                PlaceOrderEntity po = new PlaceOrderEntity(odt);

                po.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                setPlaceOrderPriceType(po, SelectedPlaceOrderPriceType);
                po.PO.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                // setPlaceOrderPriceType stamps its own time, so the batch time is written again
                // here and wins.
                po.PO.detail.insertTime = iInsertTime;
                // Quantities are rounded to BaseShares plus IncrementalShares steps before the
                // leverage fields are filled.
                RoundQuantity(po, BaseShares, IncrementalShares);
                TradeHelper.FillOrderLeverMV(po);
                RspPlaceOrderList.Add(po);
            }
            RaiseOrderColorChanged();
            return setups;
        }

        private void setPlaceOrderPriceType(PlaceOrderEntity poe, PlaceOrderPriceType priceType)
        {
            // The offset and label are reset first, so price types not named in the switches keep
            // a zero offset and the helper's label.
            poe.Offset = 0;
            poe.ShowPlacePrice = CommonHelper.GetPriceTypeString(priceType);
            // Common orders put NormOffset on the opponent, last and resting prices, and set
            // limit-up or limit-down prices from the current tick. Other orders never get an
            // offset.
            if (IsCommonPlaceOrder)
            {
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
                        poe.PO.detail.price = CurrentTickEntity.UpperLimit;
                        break;
                    case PlaceOrderPriceType.LowerLimitPrice:
                        poe.ShowPlacePrice = "跌停价";
                        poe.Offset = 0;
                        poe.PO.detail.price = CurrentTickEntity.LowerLimit;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        // The shown appointed price is the entered price plus the configured tick
                        // offset times the contract's tick size. For example, 10.00 + 2 × 0.01 =
                        // 10.02. Only the label changes; Offset stays 0.
                        poe.ShowPlacePrice =
                            (PoEntityPrice +
                             SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AppointPriceOffset *
                             CurrentCPEntity.PriceTick).ToString();
                        poe.Offset = 0;
                        break;
                }
            }
            else
            {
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
                        // Outside common mode the appointed price is shown without any tick
                        // offset.
                        poe.ShowPlacePrice = PoEntityPrice.ToString();
                        poe.Offset = 0;
                        break;
                }
            }

            // The insert time is refreshed on every call, so opening the confirmation view
            // restamps the orders with the current time.
            poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            poe.PO.detail.orderPriceType = GetOrderPriceType(priceType);
        }
    }
}
