/*
 * Creates pattern trading units from the current selections and exposes the order-entry properties
 * that the view binds to. The two mode methods turn the selected trade accounts or goods codes
 * into PlaceOrder entries and pack them with the pattern, tactics and rule settings into
 * CreateUnitParams. They pass these to the high-frequency or the regular pattern service, resolved
 * through ServiceLocator, and show any returned text as a message. When units were created, they
 * save every unit config on a background task. On full success, OnModelSuccess closes the hosting
 * form and opens a monitor. The property setters store their backing field, raise change
 * notifications and cascade into shared state such as StockPoEntity, StockTradeAccPostionList,
 * currentPlaceOrderRule and CalWithPositionFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Trade;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.ViewModel;
using ZenleTec.Modules.Entities.StrategyCreator;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Smart.Common;
using CommonHelper = BriviVik.Common.CommonHelper;
using TradeHelper = BriviVik.Modules.Smart.Common.TradeHelper;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 一般交易视图模型
    /// </summary>
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// 模式执行（无商品）
        /// </summary>
        /// <param name="lsTactic"></param>
        public void ModePlaceOrderCmdExecByNoGoods(List<CTacticSetting> lsTactic, bool haveTradeAccount)
        {
            // Stays empty when haveTradeAccount is false, so the unit is then created with no
            // account orders at all.
            List<PlaceOrder> lsTradeAcc = new List<PlaceOrder>();
            if (haveTradeAccount)
            {
                // Used only as a seen-set, so an account listed more than once in
                // SelectedTradeAccounts yields a single PlaceOrder entry.
                Dictionary<NativeTradeAccountID, bool> dictTempTradeAccDic = new Dictionary<NativeTradeAccountID, bool>();
                foreach (NativeTradeAccountID data in SelectedTradeAccounts)
                {
                    if (!dictTempTradeAccDic.ContainsKey(data))
                    {
                        dictTempTradeAccDic.Add(data, true);
                        // There are no goods on this path, so detail is null. Under the Lever rule
                        // the quantity is the rule value truncated to long (2.7 becomes 2); under
                        // every other rule it is 1.
                        lsTradeAcc.Add(new PlaceOrder { tradeAcc = data, detail = null, quantity = SelectedPlaceOrderRuleType == ETraderVolumeRule.Lever ? (long)SelectedPlaceOrderRuleValue : 1 });
                    }
                }
            }
            // Runs on the selected pattern set before that set is placed into the create
            // parameters below.
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            var modelResult = string.Empty;
            // Passed by ref to the service. A value above zero is what triggers the config save
            // and the success handling.
            int count = 0;
            // DataRange is null and GoodsName is empty because this path creates a unit that is
            // not tied to any goods code.
            var createParam = new CreateUnitParams
            {
                PatternItem = SelectPattern,
                PatternSet = SelectPatternItem.PatternSet,
                DataRange = null,
                GoodsName = string.Empty,
                Tactics = lsTactic,
                AccountOrders = lsTradeAcc,
                EnableTradeRule = EnableTradeRule,
                IgnoreHistory = IsIgnoreHistory,
                PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
            };
            // The pattern's EnableHighFreq flag picks the service. Both branches then handle the
            // result and count in the same way.
            if (SelectPattern.EnableHighFreq)
            {
                // A non-empty return string is treated as text for the user. Success handling
                // needs both an empty string and a positive count.
                modelResult = ServiceLocator.Current.GetInstance<IPatternHighFreqService>().CreatePatternUnit(createParam, ref count);
                if (!string.IsNullOrEmpty(modelResult))
                {
                    ClientMessage.ShowMessage("模式运行",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, modelResult);
                }
                // When count is positive but a message was returned, configs are still saved. The
                // form stays open and no monitor is shown.
                if (count > 0)
                {
                    // The task is started but not awaited. SaveAllUnitConfigs runs on the thread
                    // pool, OnModelSuccess may run before it finishes, and no exception from it
                    // reaches this method.
                    new System.Threading.Tasks.Task(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternHighFreqService>().SaveAllUnitConfigs();
                    }).Start();
                    if (string.IsNullOrEmpty(modelResult))
                    {
                        OnModelSuccess(SelectPattern, lsTactic);
                    }
                }
            }
            else
            {
                // Same flow as the high-frequency branch, but through IPatternTradeService.
                modelResult = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(createParam, ref count);
                if (!string.IsNullOrEmpty(modelResult))
                {
                    ClientMessage.ShowMessage("模式运行"
                        , ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, modelResult);
                }
                if (count > 0)
                {
                    new System.Threading.Tasks.Task(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                    }).Start();
                    if (string.IsNullOrEmpty(modelResult))
                    {
                        OnModelSuccess(SelectPattern, lsTactic);
                    }
                }
            }
        }
        /// <summary>
        /// Closes the form that hosts this view, then opens a pattern monitor. Putting the monitor
        /// step in finally makes it run even when the guard returns early or Close throws.
        /// </summary>
        private void OnModelSuccess(CPatternItem item, List<CTacticSetting> lsTactic)
        {
            try
            {
                // Nothing is closed when there is no control, its handle is not yet created, it is
                // disposed, or the view sits in the Normal pane. This return still runs the
                // finally block.
                if (control == null || !control.IsHandleCreated || control.IsDisposed || PlaceOrderPaneIndex == PlaceOrderPane.Normal)
                    return;
                control.FindForm().Close();
            }
            finally
            {
                // A high-frequency pattern always opens the high-frequency monitor. Otherwise the
                // user pattern monitor opens only when IsShowSuccessGoto is set.
                if (item.EnableHighFreq)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternHighFreqMonitor();
                }
                else if (IsShowSuccessGoto)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowUserPatternMonitor();
                }
            }
        }
        /// <summary>
        /// 模式执行
        /// </summary>
        /// <param name="lsTactic"></param>
        /// <param name="codeIDs"></param>
        /// <param name="haveTradeAccount"></param>
        public void ModePlaceOrderCmdExec(List<CTacticSetting> lsTactic, IEnumerable<NativeCodeID> codeIDs, bool haveTradeAccount)
        {
            // codeIDs is enumerated twice, by Count and by Any. An empty sequence, or any single
            // blank code, rejects the whole request with a warning.
            if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
            {
                ClientMessage.ShowMessage(
                        "模式运行",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                        "请选择商品！");
                return;
            }
            if (haveTradeAccount)
            {
                // These parameter checks apply only when trade accounts are used and the pattern
                // data type is ERuleDT_SINGLE. The first failing check shows its warning and stops
                // the run.
                if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    // Despite its name, tempLsTactic is a bool. It is true when any tactic has any
                    // parameter that IsDefaultVolumeParam matches for the Lever rule. The second
                    // check reuses it for price parameters.
                    var tempLsTactic = lsTactic.Exists(c =>
                   c.Parameters.Exists(d =>
                       CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.Lever))
                       );
                    if (tempLsTactic)
                    {
                        ClientMessage.ShowMessage(
                            "模式运行",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "模式数据源为叠加方式，不能含有手数类的参数！");
                        return;
                    }
                    tempLsTactic = lsTactic.Exists(c =>
                   c.Parameters.Exists(d =>
                       CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))
                       );
                    if (tempLsTactic)
                    {
                        ClientMessage.ShowMessage(
                            "模式运行",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "模式数据源为叠加方式，不能含有价格类的参数！");
                        return;
                    }
                }
            }
            List<PlaceOrder> lsTradeAcc = new List<PlaceOrder>();
            if (haveTradeAccount)
            {
                // With accounts, orders come from the checked rows of StockTradeAccPostionList
                // that have a non-blank code, each with that row's own quantity. codeIDs decides
                // which of these rows are used only on the per-code path further down.
                foreach (TradeAccPositionEntity data in StockTradeAccPostionList)
                {
                    if (data.IsChecked && !string.IsNullOrWhiteSpace(data.CodeId.code))
                        lsTradeAcc.Add(new PlaceOrder { tradeAcc = data.TradeAcc, detail = new PlaceOrderData { codeId = data.CodeId }, quantity = data.Quantity });
                }
            }
            else
            {
                // Without accounts, each non-blank code gets one order with a null account and
                // quantity 1.
                foreach (var item in codeIDs)
                {
                    if (!string.IsNullOrWhiteSpace(item.code))
                        lsTradeAcc.Add(new PlaceOrder { tradeAcc = null, detail = new PlaceOrderData { codeId = item }, quantity = 1 });
                }
            }
            // Returns silently when no order could be built, for example when no account row is
            // checked.
            if (lsTradeAcc.Count == 0)
                return;
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            var modelResult = string.Empty;
            // For ERuleDT_SINGLE, one batch call receives all orders together with the pattern
            // set's own data range setting. Its result alone decides between showing a message and
            // calling OnModelSuccess; no count is involved.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
            {
                modelResult = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(new CreateUnitParams
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = SelectPatternItem.PatternSet.DataRangeSetting,
                    Tactics = lsTactic,
                    AccountOrders = lsTradeAcc,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                });
                if (!string.IsNullOrEmpty(modelResult))
                {
                    ClientMessage.ShowMessage("模式运行"
                        , ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info
                        , modelResult);
                }
                else
                {
                    OnModelSuccess(SelectPattern, lsTactic);
                }
            }
            else
            {
                // Otherwise one unit is created per code. The same count variable is passed by ref
                // to every call, so after the loop it reflects all of them.
                int count = 0;
                foreach (var codeId in codeIDs)
                {
                    // The goods are looked up by the code's id. Codes with no entity, or with a
                    // blank code on the entity, are skipped without a message.
                    ContractPropertyEntity goodsEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
                    if (goodsEntity == null || string.IsNullOrWhiteSpace(goodsEntity.CodeID.code))
                        continue;
                    // Picks the orders for this code. Checked account rows whose code is not in
                    // codeIDs are never sent. detail is non-null here because every entry built in
                    // this method sets it.
                    var lsTemp = lsTradeAcc.Where(it => it.detail.codeId.Equals(codeId)).ToList();
                    // A new DataRangeSetting is built from the pattern set's setting for each
                    // code, and its GoodsKey is then set to that code's goods.
                    var dataRange = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);
                    dataRange.DataRange.GoodsKey = new GoodsKey(goodsEntity.CodeID);
                    modelResult = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
                    {
                        PatternItem = SelectPattern,
                        PatternSet = SelectPatternItem.PatternSet,
                        DataRange = dataRange,
                        GoodsName = goodsEntity.StrSymbolName,
                        Tactics = lsTactic,
                        AccountOrders = lsTemp,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref count);
                    // The first non-empty result is shown and ends the loop, so later codes get no
                    // unit. Units created before that still count toward the save below.
                    if (!string.IsNullOrEmpty(modelResult))
                    {
                        ClientMessage.ShowMessage("模式运行"
                            , ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info
                            , modelResult);
                        break;
                    }
                }
                // Same save rule as the no-goods path: save when anything was created, and show
                // the monitor only if the last result was empty.
                if (count > 0)
                {
                    new System.Threading.Tasks.Task(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                    }).Start();
                    if (string.IsNullOrEmpty(modelResult))
                    {
                        OnModelSuccess(SelectPattern, lsTactic);
                    }
                }
            }
        }
        #region 交易视图属性
        /// <summary>
        /// 当前报单行情实体
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }
        /// <summary>
        /// Recomputed on every read from CurrentTickEntity. CurrentTickEntity raises no
        /// notification when set, so a binding to CodeInfo does not refresh by itself.
        /// </summary>
        public string CodeInfo
        {
            get
            {
                return PlaceOrderHelper.GetCodeIDInfo(CurrentTickEntity);
            }
        }
        
        /// <summary>
        /// 是否为股份
        /// </summary>
        public bool IsShares
        {
            get
            {
                return isShares;
            }
            // Also notifies Unit, so any bound unit text is read again.
            set
            {
                isShares = value;
                base.RaisePropertiesChanged("IsShares");
                base.RaisePropertyChanged("Unit");
            }
        }
        /// <summary>
        /// 当前报单方向
        /// </summary>
        public Direct CurrentDirect
        {
            get
            {
                return currentDirect;
            }
            set
            {
                currentDirect = value;
                base.RaisePropertyChanged("CurrentDirect");
            }
        }
        /// <summary>
        /// 最大买进数量
        /// </summary>
        public long MaxBuyNumber
        {
            get
            {
                return maxBuyNumber;
            }
            set
            {
                maxBuyNumber = value;
                base.RaisePropertiesChanged("MaxBuyNumber");
            }
        }
        /// <summary>
        /// 最大卖出数量
        /// </summary>
        public long MaxSellNumber
        {
            get
            {
                return maxSellNumber;
            }
            set
            {
                maxSellNumber = value;
                base.RaisePropertiesChanged("MaxSellNumber");
            }
        }
        /// <summary>
        /// 选择的仓位比例设置类型
        /// </summary>
        public EStockRatioType SelectedStockRatioType
        {
            get { return selectedStockRatioType; }
            set
            {
                // After the notification, SetSelectedStockRatioType applies the new ratio type.
                selectedStockRatioType = value;
                base.RaisePropertiesChanged("SelectedStockRatioType");
                SetSelectedStockRatioType();
            }
        }
        /// <summary>
        /// 手数/股份加减值
        /// </summary>
        public decimal SelectedPlaceOrderNumIncrement
        {
            get { return selectedPlaceOrderNumIncrement; }
            set
            {
                selectedPlaceOrderNumIncrement = value;
                base.RaisePropertyChanged("SelectedPlaceOrderNumIncrement");
            }
        }

        /// <summary>
        /// 下单类型(交易类型)
        /// </summary>
        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get
            {
                return selectedPlaceOrderRuleType;
            }
            set
            {
                // An unchanged value returns early. LastSelectedPlaceOrderRuleType therefore
                // always holds the previous distinct rule.
                if (value == selectedPlaceOrderRuleType)
                    return;
                // The old rule must be captured before the field is overwritten, because the
                // reload decision below compares old against new.
                LastSelectedPlaceOrderRuleType = selectedPlaceOrderRuleType;
                selectedPlaceOrderRuleType = value;
                base.RaisePropertyChanged("SelectedPlaceOrderRuleType");
                base.RaisePropertyChanged("Unit");
                base.RaisePropertyChanged("OrderTypeDesc");
                // Every rule change resets the position flag to Min, which
                // CheckResetTradeAccPostionList treats the same as Long.
                CalWithPositionFlag = ECalWithPositionFlag.Min;
                // Subscribers are notified after the property notifications and before any account
                // list reload.
                OrderRuleChangedEvent?.Invoke(this, EventArgs.Empty);
                // The account position list is reloaded only when the new rule is not
                // AdjustCustom, and either the old rule was AdjustCustom or the AdjustAcc result
                // differs between old and new. A switch between two rules that are both
                // non-AdjustAcc and non-custom keeps the list.
                if (!PlaceOrderRuleTypeList.IsAdjustCustom(value))
                {
                    if (PlaceOrderRuleTypeList.IsAdjustCustom(LastSelectedPlaceOrderRuleType) || PlaceOrderRuleTypeList.IsAdjustAcc(value) != PlaceOrderRuleTypeList.IsAdjustAcc(LastSelectedPlaceOrderRuleType))
                    {
                        base.SetTradeAccPositionList(false);
                    }
                }
                // The rule is applied and volume refreshed only after the list decision. The
                // computed properties that depend on the rule are then notified.
                SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
                RefreshVolume();
                RaisePropertyChanged("EnableValueChange");
                RaisePropertyChanged("EnablePsType");
                RaisePropertyChanged("NumOfAmount");
                RaisePropertyChanged("EnableCover");
            }
        }

        /// <summary>
        /// False for any custom rule type, so the value editor is disabled for those.
        /// </summary>
        public bool EnableValueChange
        {
            get
            {
                return !PlaceOrderRuleTypeList.IsAnyCustom(SelectedPlaceOrderRuleType);
            }
        }

        public bool EnablePsType
        {
            get
            {
                return PlaceOrderRuleTypeList.EnablePsType(SelectedPlaceOrderRuleType);
            }
        }

        public bool EnableCover
        {
            get
            {
                // Covering needs a rule that allows the position type, plus either an existing
                // position or the over-close check turned off.
                return EnablePsType && (IsHavePosition || !IsCheckOverClose);
            }
        }

        public string OrderTypeDesc
        {
            get
            {
                string desc = PlaceOrderRuleTypeList.OrderDesc(SelectedPlaceOrderRuleType);
                // The plain description is used unless multiple goods are on and more than one
                // stock code is listed.
                if (!IsMulGoods || null == StockCodeIDList || StockCodeIDList.Count <= 1)
                    return desc;
                ETraderVolumeRule type = PlaceOrderRuleTypeList.GetStockVolumeRuleBy2(SelectedPlaceOrderRuleType);
                // Even with several codes, no prefix is added when the mapped stock rule is an
                // adjust-root or custom type.
                if (PlaceOrderRuleTypeList.IsAdjustRoot(type) || PlaceOrderRuleTypeList.IsAnyCustom(type))
                    return desc;
                return "多品种" + desc;
            }
        }

        /// <summary>
        /// Raised from the SelectedPlaceOrderRuleType setter once per distinct change.
        /// </summary>
        public event EventHandler OrderRuleChangedEvent = null;

        /// <summary>
        /// 下单类型单位是否为金额
        /// </summary>
        bool isAmountRule => PlaceOrderRuleTypeList.RuleType(SelectedPlaceOrderRuleType) == ETraderVolumeRuleType.Amount;
        /// <summary>
        /// Toggles the amount display between 元 and 万. It only works for amount rules. The stored
        /// rule value never changes; only NumOfAmount and Unit read it differently.
        /// </summary>
        public void ChangeAmountUnit()
        {
            if (!isAmountRule)
                return;
            isAmountWan = !isAmountWan;
            RaisePropertyChanged("Unit");
            RaisePropertyChanged("NumOfAmount");
        }

        /// <summary>
        /// Display view of SelectedPlaceOrderRuleValue. For an amount rule shown in 万, 250000 is
        /// shown as 25, and entering 3 stores 30000. In every other case the value passes through
        /// unchanged.
        /// </summary>
        public double NumOfAmount
        {
            get
            {
                if (!isAmountRule || !isAmountWan)
                    return SelectedPlaceOrderRuleValue;
                return SelectedPlaceOrderRuleValue / 10000;
            }
            set
            {
                if (isAmountRule && isAmountWan)
                {
                    SelectedPlaceOrderRuleValue = value * 10000;
                    return;
                }
                SelectedPlaceOrderRuleValue = value;
            }
        }

        /// <summary>
        /// 下单类型对应的合约单位
        /// </summary>
        public string Unit
        {
            get
            {
                if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
                {
                    return QunantityUnitDesc;
                }
                if (isAmountRule)
                {
                    if (!isAmountWan)
                        return "元";
                    else
                        return "万";
                }
                // Only rules that are neither volume nor amount rules reach the helper, which
                // takes the current code into account.
                return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType, CurrentCodeId);
            }
        }

        /// <summary>
        /// 下单类型对应的合约单位,带单数
        /// </summary>
        public string UnitEx
        {
            get
            {
                return CommonHelper.GetOrderRuleTypeToUnitText(SelectedPlaceOrderRuleType, CurrentCodeId);
            }
        }

        public string RuleDesc
        {
            get
            {
                return CommonHelper.GetOrderRuleTypeRuleText(SelectedPlaceOrderRuleType, CurrentCodeId);
            }
        }

        /// <summary>
        /// 下单类型对应的值
        /// </summary>
        public double SelectedPlaceOrderRuleValue
        {
            get { return selectedPlaceOrderRuleValue; }
            set
            {
                // NaN and infinity are stored as 0. A change smaller than 1e-6 returns early, with
                // no notification and no quantity recalculation.
                double tempValue = (double.IsNaN(value) || double.IsInfinity(value)) ? 0 : value;
                if (NormalCommon.IsZero(tempValue - selectedPlaceOrderRuleValue, 1e-6))
                    return;
                selectedPlaceOrderRuleValue = tempValue;
                base.RaisePropertyChanged("SelectedPlaceOrderRuleValue");
                // The flag is reset to Min only when CalWithPositionFlagChanging is not set.
                if (!CalWithPositionFlagChanging)
                    CalWithPositionFlag = ECalWithPositionFlag.Min;
                // Pushes the value into the current rule and recomputes each account's quantity.
                SetSelectedPlaceOrderRuleValue(selectedPlaceOrderRuleValue);
                // For an amount rule still shown in 元, reaching 100000 or more (IsZero covers the
                // exact value) switches the display to 万. For example, 150000 then shows as 15
                // while the stored value stays 150000.
                if (isAmountRule && !isAmountWan)
                {
                    if (tempValue > 100000 || NormalCommon.IsZero(tempValue - 100000, 1e-6))
                    {
                        ChangeAmountUnit();
                    }
                }
            }
        }
         
        /// <summary>
        /// 设置下单规则值
        /// </summary>
        /// <param name="selectedplaceOrderRuleValue"></param>
        protected void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            // Steps run in order: store the value on the rule, fetch account info, fill row
            // quantities from the place-order responses, then let CheckResetTradeAccPostionList
            // override those quantities.
            currentPlaceOrderRule.value = selectedplaceOrderRuleValue;
            GetPoTradeAccInfoCmdExeucte();            
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }
        /// <summary>
        /// For each account row, sets its quantity and multiple. Rows matched in InitVolumnList
        /// take that volume. Unmatched rows take the long available position when the flag is Long
        /// or Min. Otherwise the row keeps the quantity set earlier and tempFlag skips the scaling
        /// step.
        /// </summary>
        private void CheckResetTradeAccPostionList()
        {
            bool tempFlag = false;
            foreach (TradeAccPositionEntity tradeAccPostionEntity in StockTradeAccPostionList)
            {
                // tempFlag must be reset for every row, because it marks only the current row as
                // not reset here.
                tempFlag = false;
                // A null InitVolumnList yields null, which sends every row to the position-flag
                // branch. A match needs both the account and the goods code to be equal.
                PmVolumnData data = InitVolumnList?.FirstOrDefault(c => c.AccountId.Equals(tradeAccPostionEntity.TradeAcc) && c.Goods.Equals(tradeAccPostionEntity.CodeId));
                if (data != null)
                {
                    tradeAccPostionEntity.Quantity = data.Volume;
                }
                else
                {
                    if (CalWithPositionFlag == ECalWithPositionFlag.Long || CalWithPositionFlag == ECalWithPositionFlag.Min)
                    {
                        tradeAccPostionEntity.Quantity = tradeAccPostionEntity.LongAvailablePosition;
                    }
                    else
                        tempFlag = true;
                }
                // The multiple is 1 unless the rule setting or the account-multiple option is on;
                // otherwise the configured multiple for that account is used. With only the
                // account-multiple option on, the multiple is stored but the quantity is not
                // scaled.
                tradeAccPostionEntity.MultipleValue = !UsePlaceOrderRuleSetting && !(AdjustPositionParams?.EnableTradeAccMultiple ?? false) ? 1 : DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPostionEntity.TradeAcc);
                // Scaling applies only to quantities set in this loop. Quantity 300 with multiple
                // 1.5 goes to RegularLots as 450, and the result is truncated to long.
                if (!tempFlag && UsePlaceOrderRuleSetting)
                    tradeAccPostionEntity.Quantity = (long)TradeHelper.RegularLots(tradeAccPostionEntity.Quantity * tradeAccPostionEntity.MultipleValue, false);
            }
            // These derived flags depend on the new quantities, so they are notified once after
            // the loop.
            RaisePropertyChanged("EnableOrder");
            RaisePropertyChanged("IsHavePosition");
            RaisePropertyChanged("EnableCover");
        }

        /// <summary>
        ///  交易数值小数位数
        /// </summary>
        public int SelectedPlaceOrderRuleDigit
        {
            get { return selectedPlaceOrderRuleDigit; }
            set { selectedPlaceOrderRuleDigit = value; RaisePropertyChanged("SelectedPlaceOrderRuleDigit"); }
        }

        /// <summary>
        /// 交易方式
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get { return selectedPlaceOrderPriceType; }
            set
            {
                selectedPlaceOrderPriceType = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceType");
                // The price is reset only for LastPrice and Average, before the offset and price
                // text are updated.
                SetSelectedPlaceOrderPriceType(value);
                SetNormlOffset();
                SetShowPriceText();
                // RestingPrice and MyTopPrice turn PoPyVisible on and PoPriceVisible off. Every
                // other type gets the reverse.
                if (value == PlaceOrderPriceType.RestingPrice || value == PlaceOrderPriceType.MyTopPrice)
                {
                    PoPyVisible = true;
                    PoPriceVisible = false;
                }
                else
                {
                    PoPyVisible = false;
                    PoPriceVisible = true;
                }
                // The price offset is disabled for the six OtStk types listed here and enabled for
                // all others. SetPoPriceHidden checks the same six types.
                if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkOwnBest
                    && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkOpponetBest
                    && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkTotalFilledOrCancel
                    && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkFixPrice
                    && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkBestToLimit
                    && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OtStkBestToCancel
                    )
                {
                    PriceOffsetEnable = true;
                }
                else
                {
                    PriceOffsetEnable = false;
                }              
                SetPoPriceHidden();
                IsRefresh = true;
                RaisePropertyChanged("OrderPriceText");   //修改价格类型时刷新通知价格反馈  
                // A local function that captures value. It hides the price for the six OtStk
                // types, and PoPriceHiddenEx is false only for LastPrice.
                void SetPoPriceHidden()
                {
                    if (value == PlaceOrderPriceType.OtStkOwnBest
                        || value == PlaceOrderPriceType.OtStkOpponetBest
                        || value == PlaceOrderPriceType.OtStkTotalFilledOrCancel
                        || value == PlaceOrderPriceType.OtStkFixPrice
                        || value == PlaceOrderPriceType.OtStkBestToLimit
                        || value == PlaceOrderPriceType.OtStkBestToCancel)
                    {
                        PoPriceHidden = true;
                    }
                    else
                    {
                        PoPriceHidden = false;
                    }
                    if (value == PlaceOrderPriceType.LastPrice)
                        PoPriceHiddenEx = false;
                    else
                        PoPriceHiddenEx = true;
                }
            }
        }
        private void SetSelectedPlaceOrderPriceType(PlaceOrderPriceType value, bool requireResetPrice = true)
        {
            if (requireResetPrice)
            {
                if (value == PlaceOrderPriceType.LastPrice || value == PlaceOrderPriceType.Average)
                    ResetPoEntityPrice();
            }
            // Reads the backing field, which the setter has already assigned, and writes the
            // converted type onto the order detail.
            StockPoEntity.PO.detail.orderPriceType = GetOrderPriceType(selectedPlaceOrderPriceType);
        }
        private void ResetPoEntityPrice()
        {
            // Without a tick entity, both prices stay 0 and that 0 is written into the entities.
            double qnPrice = 0, cnPrice = 0;
            if (CurrentTickEntity != null)
            {
                qnPrice = CurrentTickEntity.Last;
                // Falls back to the last price when TodayClose is zero. For example, TodayClose 0
                // and Last 10.5 give 10.5.
                cnPrice = ClientUtils.EqualsZero(CurrentTickEntity.TodayClose) ? CurrentTickEntity.Last : CurrentTickEntity.TodayClose;
            }
            // Every reset also restores the stock order offset from the system settings, before
            // any price is set.
            StockPoEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.Offset;
            if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
            {
                StockPoEntity = SetPoEntityPrice(StockPoEntity, qnPrice);
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.Average)
            {
                StockPoEntity = SetPoEntityPrice(StockPoEntity, cnPrice);
            }
            // The trigger entity is updated independently, whenever the trigger price type is
            // LastPrice, even if the main type is Average.
            if (SelectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.LastPrice)
            {
                TriggerPoEntity = SetPoEntityPrice(triggerPoEntity, qnPrice);
            }
        }
        /// <summary>
        /// Assigning NormOffset runs its setter, which refreshes the price text and sets IsRefresh.
        /// MyTopPrice uses the last-price offset, RestingPrice the opponent-price offset, and every
        /// other type the quick-order offset.
        /// </summary>
        private void SetNormlOffset()
        {
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.MyTopPrice:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPriceOffset;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpponentPriceOffset;
                    break;
                default:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.StockQuickOrderSettings.Offset;
                    break;
            }
        }

        /// <summary>
        /// 交易方式对应名称
        /// </summary>
        public string OrderPriceText
        {
            get
            {
                var tempText = CommonHelper.GetPriceTypeString(SelectedPlaceOrderPriceType);
                if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice || SelectedPlaceOrderPriceType == PlaceOrderPriceType.Midrange || SelectedPlaceOrderPriceType == PlaceOrderPriceType.MyTopPrice)
                {
                    // The offset suffix is added only for these three types. Offset 3 gives " +3",
                    // -2 gives " -2", and 0 leaves just a trailing space.
                    tempText = tempText + " " + (NormOffset == 0 ? "" : (NormOffset > 0) ? string.Format("+{0}", NormOffset) : string.Format("{0}", NormOffset));
                }
                return tempText;
            }
        }

        /// <summary>
        /// 最新价、对手价、排队价加减值
        /// </summary>
        public int NormOffset
        {
            get { return normOffset; }
            set
            {
                normOffset = value;
                RaisePropertyChanged("NormOffset");
                SetShowPriceText();
                IsRefresh = true;
            }
        }

        /// <summary>
        /// 交易记录实体
        /// </summary>
        public PlaceOrderEntity StockPoEntity
        {
            get { return stockPoEntity; }
            set
            {
                stockPoEntity = value;
                // Notifies only outside the Normal pane, the same condition used for
                // TriggerPoEntity.
                if (PlaceOrderPaneIndex != PlaceOrderPane.Normal)
                    RaisePropertyChanged("StockPoEntity");
            }
        }

        /// <summary>
        /// 交易记录实体的价格
        /// </summary>
        public double PoEntityPrice
        {
            get
            {
                return poEntityPrice;
            }
            set
            {
                poEntityPrice = value;
                RaisePropertyChanged("PoEntityPrice");
                // Writes through to the order detail, so StockPoEntity must already be set before
                // this setter runs.
                StockPoEntity.PO.detail.price = value;
                SetShowPriceText();
            }
        }

        public string Mask => "########0.00";
        #endregion
        /// <summary>
        /// 改变条件单价格偏移
        /// </summary>
        public DelegateCommand ChangeTriggerOrderOffsetCmd
        {
            get
            {
                // Created lazily on the first read and reused afterwards.
                return changeTriggerOrderOffsetCmd ?? (changeTriggerOrderOffsetCmd = new DelegateCommand(ChangeTriggerOrderOffsetCmdExecute));
            }
        }

        /// <summary>
        /// 条件规则交易记录实体
        /// </summary>
        public PlaceOrderEntity TriggerPoEntity
        {
            get
            {
                return triggerPoEntity;
            }
            set
            {
                triggerPoEntity = value;
                if (PlaceOrderPaneIndex != PlaceOrderPane.Normal)
                    RaisePropertyChanged("TriggerPoEntity");
            }
        }
        /// <summary>
        /// 条件方向：用于触发报单
        /// </summary>
        public Direct TriggerDirect
        {
            get
            {
                return triggerDirect;
            }
            set
            {
                triggerDirect = value;
                RaisePropertyChanged("TriggerDirect");
                // Pushes the direction onto the trigger entity, recomputes the trigger offset, and
                // then reapplies the current rule value so account quantities are recomputed.
                // TriggerPoEntity must be set first.
                TriggerPoEntity.Direct = value;
                ChangeTriggerOrderOffsetCmdExecute();
                SetSelectedPlaceOrderRuleValue(SelectedPlaceOrderRuleValue);
            }
        }
        /// <summary>
        /// 条件规则交易记录实体价格
        /// </summary>
        public string TriggerPoEntityPrice
        {
            get
            {
                return triggerPoEntityPrice;
            }
            set
            {
                triggerPoEntityPrice = value;
                RaisePropertyChanged("TriggerPoEntityPrice");
                double tempPrice;
                // The TryParse result is not checked. Unparseable text leaves tempPrice at 0, so
                // the entity price becomes 0 while the property keeps the typed string.
                double.TryParse(value, out tempPrice);
                TriggerPoEntity.PO.detail.price = tempPrice;
            }
        }
    }
}
