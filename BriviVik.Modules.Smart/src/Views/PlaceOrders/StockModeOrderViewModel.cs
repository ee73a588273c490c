/*
 * View model for a stock-mode pattern order window. It keeps the logged-in stock trade accounts,
 * the chosen stock codes, the selected pattern and the working volume rule. From these it works
 * out one order row per account and code: CalcModePlaceOrder fills RspPlaceOrderList, and
 * CheckResetTradeAccPostionList then adjusts the position rows. ModePlaceOrderCmdExec checks this
 * state and hands it to IPatternTradeService to create pattern units. The constructor loads
 * position sizes and settings before it loads accounts, and only then subscribes to deep-level
 * market data; Cleanup and ReleaseUI undo that subscription. Changes from linked windows arrive
 * through ReceiveGangedMsg and are marshalled onto the UI thread.
 */
using FutureBiz = torsafen.FutureBiz;
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Services;
using CyvaNix.Common;
using torsafen;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Interfaces;
using System.Threading.Tasks;
using ETraderVolumeRule = BriviVik.Modules.Entities.ETraderVolumeRule;
using ServiceLocator = Microsoft.Practices.ServiceLocation.ServiceLocator;
using BriviVik.Modules.Smart.Common;
using TradeHelper = BriviVik.Modules.Smart.Common.TradeHelper;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// Takes part in ganged (linked) windows through BaseGangedViewModel. Most public setters start
    /// a chain that recalculates quantities. Setting the rule type converts the value, and setting
    /// the value rebuilds every position row, so the order of property assignments matters.
    /// </summary>
    public class StockModeOrderViewModel : BaseGangedViewModel
    {
        #region Fields
        /// <summary>
        /// This class only ever sets the flag to true: at construction, after a ganged message is
        /// handled, after a matching tick arrives, and after a contract change.
        /// </summary>
        public bool IsRefresh = true;
        /// <summary>
        /// Lot step for the current stock contract. It stays 1 until SetCPEntity or
        /// SetSelectedPlaceOrderNumIncrement copies incrementalShares from the contract properties.
        /// All quantity rounding in this class reads it.
        /// </summary>
        public int IncrementalShares { get; set; } = 1;
        /// <summary>
        /// Minimum lot for the current stock contract. It is copied from the contract properties
        /// together with IncrementalShares and defaults to 1 when the code is not a stock contract.
        /// </summary>
        public int BaseShares { get; set; } = 1;
        /// <summary>
        /// ReleaseUI sets this to null. Methods that check it for null then return early.
        /// </summary>
        protected IBasePlaceOrderCommonView view;
        /// <summary>
        /// The same object as view, cast to a WinForms Control. It is null when the view is not a
        /// Control, and then ganged messages are dropped and a successful run cannot close the
        /// form.
        /// </summary>
        protected Control control;

        /// <summary>
        /// （设置商品的时候需求给相关外挂提供的）代码ID变化时间
        /// </summary>
        public Action<NativeCodeID> CodeIDChanged;

        /// <summary>
        /// Backing list for TradeAccList. UpdateTradeAccList and UpdateTradeAccountData replace it
        /// with a new BindingList rather than editing it in place, and the TradeAccList setter
        /// raises the change.
        /// </summary>
        protected BindingList<TradeAccountEntity> tradeAccList = new BindingList<TradeAccountEntity>();
        /// <summary>
        /// Read-only instance. SetSelectedTradeAccount clears and refills it, so bindings to
        /// SelectedTradeAccounts keep working. It holds only accounts that are both checked and
        /// enabled.
        /// </summary>
        private readonly ObservableCollection<NativeTradeAccountID> selectedTradeAccounts = new ObservableCollection<NativeTradeAccountID>();
        /// <summary>
        /// When false, ReceiveGangedMsg ignores code changes from linked windows but still applies
        /// account changes.
        /// </summary>
        private bool unlockContractProperty = true;
        /// <summary>
        /// May be null. The CurrentCPEntity getter then creates an empty entity on first read.
        /// </summary>
        private ContractPropertyEntity currentCPEntity;
        private string selectedTradeInfo;
        /// <summary>
        /// Unit text shown by Unit when the rule is UserDefVolume. SetCPEntity replaces it with the
        /// description of the stock contract's unit type.
        /// </summary>
        private string qunantityUnitDesc="股";
        private DelegateCommand checkTradeAccountCmd;
        private bool enablePlaceOrderRuleSetting = false;
        private bool usePlaceOrderRuleSetting = false;
        private DelegateCommand showAccountTradeSettingsCmd;

        // 当前设置
        protected NativeCodeID currentCodeId = new NativeCodeID(null, NativeExchange.UnknownExchange, 0) { category = NativeCategory.CategoryReserve9 };
        /// <summary>
        /// Initial rule value before LoadSettings reads the saved settings.
        /// </summary>
        private double selectedPlaceOrderRuleValue = 100;
        /// <summary>
        /// Step of the value spinner. SetSelectedPlaceOrderNumIncrement recomputes it from the rule
        /// type and the contract's base shares.
        /// </summary>
        private decimal selectedPlaceOrderNumIncrement = 100;
        /// <summary>
        /// Holds the version number that is passed back to ReadTradeAccountListOnStock, so the
        /// service can compare it with its own account list version.
        /// </summary>
        private LoginedTradeAccountVersionInfo CurrentLoginedTradeAccountVersion = new LoginedTradeAccountVersionInfo();
        private PlaceOrderPositionVersionInfo CurrentPlaceOrderPositionVersion = new PlaceOrderPositionVersionInfo();
        /// <summary>
        /// Resolved in the field initializer, so it is available before the constructor body calls
        /// LoadTradeAccData.
        /// </summary>
        private IPlaceOrderAccountService placeOrderAccountService = ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>();

        /// <summary>
        /// When true, OnModelSuccess opens the pattern monitor after a run is created, even if the
        /// window cannot be closed.
        /// </summary>
        public bool IsShowSuccessGoto { get; set; } = true;

        /// <summary>
        /// Raised from ReceiveGangedMsg when a linked window selects a non-expired code that is not
        /// a stock contract. The stock window then keeps its own code. Cleanup clears it.
        /// </summary>
        public Action<NativeCodeID> CodeCategoryChanged { get; internal set; }

        public string QunantityUnitDesc
        {
            // The setter raises only its own name. Unit reads this value, but Unit is re-raised
            // only by the SelectedPlaceOrderRuleType setter.
            get { return qunantityUnitDesc; }
            set
            {
                qunantityUnitDesc = value;
                RaisePropertyChanged("QunantityUnitDesc");
            }
        }

        public NativeCodeID CurrentCodeId
        {
            // Read-only to callers. It changes through SetCodeId, and RemoveCodeIDs blanks its
            // code when the last stock code is removed.
            get { return currentCodeId; }
        }

        /// <summary>
        /// Replaced by SetContractCode when the code changes, and by UpdateTickEntity when fresh
        /// ticks for the same code arrive. ChangePlaceOrderRuleValue needs it to convert rule
        /// values, and position rows use it for prices.
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }

        /// <summary>
        /// 交易规则匹配: kept for the mode window; stock mode orders are sent without rule matching.
        /// </summary>
        public bool EnableTradeRule { get; set; }

        /// <summary>
        /// Parameters shown for the selected pattern. RefreshPatternParams rebuilds the list
        /// whenever the pattern, the pattern item or IsShowAllPatternParam changes.
        /// </summary>
        public ObservableCollection<CTacticsParameter> PatternParams { get; set; } = new ObservableCollection<CTacticsParameter>();

        /// <summary>
        /// Only stock contracts are added, without duplicates. With fewer than two entries,
        /// SetCodeIDs replaces the content with the newly selected code. With two or more, the list
        /// is kept, and ganged codes outside it are ignored.
        /// </summary>
        public BindingList<NativeCodeID> StockCodeIDList { get; private set; } = new BindingList<NativeCodeID>();

        /// <summary>
        /// Codes used when the pattern has a data source but trading is disabled.
        /// ModePlaceOrderCmdExec then converts each item's CodeID instead of using the position
        /// rows.
        /// </summary>
        public BindingList<GoodsItem> GoodsItems { get; private set; } = new BindingList<GoodsItem>();

        #endregion Fields
        /// <summary>
        /// Construction order matters. CalWithPositionFlag starts at None. InternalInit loads
        /// position sizes and saved rule settings; with no account selected yet, the rule setters
        /// only record the previous type and do not convert values. LoadTradeAccData then reads the
        /// accounts and the selection. The deep-level subscription is added last, so ticks never
        /// reach a half-built model.
        /// </summary>
        public StockModeOrderViewModel(IBasePlaceOrderCommonView view)
            : base(view)
        {
            CalWithPositionFlag = ECalWithPositionFlag.None;
            this.view = view;
            control = view as Control;

            InternalInit();
            LoadTradeAccData();

            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;

        }

        /// <summary>
        /// Passes every deep-level update straight to the view. After ReleaseUI the handler is
        /// detached; the null check covers events raised while that is under way.
        /// </summary>
        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (view == null)
            {
                return;
            }

            view.UpdateTickEntity(e.TickEntitys);
        }

        /// <summary>
        /// The positionSizeList setter stores the list in cachePositionSizeList. The
        /// version-tracked getter can then fall back to it when the data centre has no newer list.
        /// </summary>
        private void InternalInit()
        {
            positionSizeList = DataManager.Instance.DataCenter.PsData.GetPositionList();
            LoadSettings();
        }



        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Cleanup()
        {
            // Runs only once, guarded by IsCleaned. It unsubscribes market data for the code
            // current at that moment and drops both code-change delegates, so outside listeners
            // stop getting callbacks from a closed window.
            if (IsCleaned)
            {
                return;
            }

            base.Cleanup();
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);
            CodeIDChanged = null;
            CodeCategoryChanged = null;

        }

        // 公用方法
        public virtual void RefreshVolume()
        {
            // Derives the user-defined volume from positions. It runs only for UserDefVolume with
            // loaded tactic settings; otherwise the flag is cleared. A sell-short side sets Short
            // and a sell side sets Min. In both cases the first row's SellQuantity becomes the
            // value when rows exist and no initial volumes were supplied. Example: a sell pattern
            // whose first row has SellQuantity 300 gives value 300 with flag Min, and
            // CheckResetTradeAccPostionList then copies SellQuantity into every row.
            if (SelectedPlaceOrderRuleType != ETraderVolumeRule.UserDefVolume || PatternTacticSettings == null)
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
                return;
            }

            // While this is true, the SelectedPlaceOrderRuleValue setter leaves
            // CalWithPositionFlag alone, so the Short or Min flag chosen here survives the value
            // assignments below.
            CalWithPositionFlagChanging = true;
            bool isFromTradeAccPosition = false;
            if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_SellShort)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Short;
                if (TradeAccPostionList.Count > 0 && InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = TradeAccPostionList[0].SellQuantity;
                    isFromTradeAccPosition = true;
                }
            }
            else if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_Sell)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Min;
                if (TradeAccPostionList.Count > 0 && InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = TradeAccPostionList[0].SellQuantity;
                    isFromTradeAccPosition = true;
                }
            }
            else
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
            }

            // Buy-side or no-row case. The value becomes the first row's Quantity when it is
            // positive. Otherwise the current value is assigned to itself, which still runs the
            // setter and the whole recalculation.
            if (!isFromTradeAccPosition)
            {
                SelectedPlaceOrderRuleValue = TradeAccPostionList.Count > 0 && TradeAccPostionList[0].Quantity > 0 ? TradeAccPostionList[0].Quantity : SelectedPlaceOrderRuleValue;
            }

            CalWithPositionFlagChanging = false;
        }

        /// <summary>
        /// Only batch-data-type patterns take their rule type and value from the tactic settings.
        /// ruleValue starts at 1 and is overwritten by the service when it finds a batch rule;
        /// Unknown means there is none, and the current rule is kept.
        /// </summary>
        protected virtual void RefreshBatchSelectRuleType()
        {
            if (SelectPattern == null || SelectPattern.DataType != NativeRuleDataType.ERuleDT_BATCH)
            {
                return;
            }

            var tacitsSettings = PatternTacticSettings;
            if (tacitsSettings == null || tacitsSettings.Count < 1)
            {
                return;
            }

            double ruleValue = 1;
            var ruleType = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetFirstBatchDataType(true, tacitsSettings, ref ruleValue);
            if (ruleType == ETraderVolumeRule.Unknown)
            {
                return;
            }

            if (SelectedPlaceOrderRuleType != ruleType)
            {
                //必须先设置类型，因为设置手数时根据类型算值
                SelectedPlaceOrderRuleType = ruleType;
            }

            SelectedPlaceOrderRuleValue = ruleValue;
        }

        /// <summary>
        /// 接收组合信息
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // The base class handles the message first. The rest runs only when the control has a
            // live window handle, because BeginInvoke needs one to queue the work onto the UI
            // thread.
            base.ReceiveGangedMsg(gangedMsg);

            if (control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }
            // Order inside the queued action: account messages update the service's checked state
            // and the view. Code messages skip expired contracts, pass non-stock codes to
            // CodeCategoryChanged, and ignore codes outside a multi-code list. Every other code
            // goes to SetCPEntity without re-broadcasting, so linked windows do not echo it back.
            // Early returns also skip setting IsRefresh.
            control.BeginInvoke(new Action(() =>
            {
                if (gangedMsg.GangedType == GangedType.TradeAccount)
                {
                    placeOrderAccountService.UpdateTradeAccountChecked(gangedMsg.TradeAccounts);
                    view?.SetTradeAccounts(gangedMsg.TradeAccounts);
                }
                else if (gangedMsg.GangedType == GangedType.CodeID && UnlockContractProperty)
                {
                    if (gangedMsg.ContractCodeId.IsExpiredContract())
                    {
                        return;
                    }
                    if (!gangedMsg.ContractCodeId.IsStockContract())
                    {
                        CodeCategoryChanged?.Invoke(gangedMsg.ContractCodeId);
                        return;
                    }

                    if (StockCodeIDList.Count > 1 && !StockCodeIDList.Contains(gangedMsg.ContractCodeId))
                    {
                        return;
                    }

                    var cpEntity = gangedMsg.ContractCodeId.GetContractPropertyEntity();

                    // false here stops the received code from being sent out again as a new ganged
                    // message.
                    SetCPEntity(cpEntity, false);
                }
                IsRefresh = true;
            }));
        }

        private void LoadSettings()
        {
            // The IsIgnoreHistory setter writes the value back through SysGlobals, so loading also
            // saves it once.
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.UseAccountUserDefMultiple;
            // Type and value come before RefreshVolume, because RefreshVolume reads both the type
            // and the current value.
            SetDefOrderRuleTypeNum();

            RefreshVolume();
        }

        private void SetDefOrderRuleTypeNum()
        {
            // RuleNumber uses the configured default rule; any other number type restores the rule
            // last saved by SaveLastPlaceOrderRule. The type is assigned before the value because
            // the type setter converts and overwrites the value.
            if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber)
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleType;
                if (SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume)
                {
                    // Runs during construction, before any contract is selected, so BaseShares and
                    // IncrementalShares are still 1 and the rounding uses lots of 1.
                    SelectedPlaceOrderRuleValue = TradeHelper.RoundQuantity(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleValue, BaseShares, IncrementalShares);
                }
                else
                {
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.PlaceOrderRuleValue;
                }
            }
            else
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleType;
                if (SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume)
                {
                    SelectedPlaceOrderRuleValue = TradeHelper.RoundQuantity(SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue, BaseShares, IncrementalShares);
                }
                else
                {
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue;
                }
            }
        }

        private void LoadTradeAccData()
        {
            // Loads the account list and its permissions before any selection is applied.
            UpdateLoginedTradeAccountVersion();
            var gmsg = GetGangedMsg();
            // When the linked group carries no accounts, the selection comes from whatever the
            // view reports as checked; otherwise the group's accounts are checked.
            if (gmsg.TradeAccounts == null)
            {
                SetSelectedTradeAccount();
                return;
            }
            SetTradeAccounts(gmsg.TradeAccounts);
        }


        private void InitTradeAccPositionFund()
        {
            // Caps each amount to repay at what can be repaid now. Example: ReturnedFunds 5000
            // with AvailbaleTrade 3000 gives NeedReturnFunds 3000, and the quantity follows the
            // same rule.
            foreach (var item in TradeAccPostionList)
            {
                //初始化
                item.NeedReturnFunds = Math.Min(item.ReturnedFunds, item.AvailbaleTrade);
                item.NeedReturnQuantity = Math.Min(item.ReturnedQuantity, item.KeHuanQuantity);
            }
        }

        /// <summary>
        /// 根据权限重置界面程序权限
        /// </summary>
        protected virtual void ResetOrderPanePermission()
        {
            // The privilege depends on the selected pattern, so this runs again when the pattern
            // or the account selection changes.
            NativePrivilegeType privilege = GetNativePrivilegeType();
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), privilege);
        }

        private void ChangePlaceOrderRuleValue(TickDeepLevelEntity tickEntity)
        {
            // Without a selected account or a tick, no balance or price is available for a
            // conversion. The previous type is then set to the current one so a later change
            // converts from here.
            if (SelectedTradeAccounts.Count == 0 || tickEntity == null)
            {
                LastSelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
                return;
            }

            // Converts the rule value from the previous type to the new one through a share count.
            // The benchmark multiple is price × big point value × contract unit. Example:
            // FixedAmount 10000 with price 10, point value 1 and unit 100 gives a multiple of 1000
            // and 10 shares. Switching to FixedCapitalRatio with a balance of 100000 gives 10 ×
            // 1000 / 100000 = 0.1. A zero multiple or balance gives 0.
            var cpEntity = tickEntity.GetContractProperty();
            double lastRuleValue = 0;
            double newRuleValue = 1;
            var benchmarkBalance = TradeHelper.GetBenchmarkBalance(SelectedTradeAccounts[0]);
            var benchmarkPriceMultiple = TradeHelper.GetBenchmarkPrice(cpEntity) * cpEntity.FBigPointValue * cpEntity.NContractUnit;

            switch (LastSelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                    lastRuleValue = currentPlaceOrderRule.value;
                    break;
                case ETraderVolumeRule.FixedAmount:
                    lastRuleValue = CyvaNix.Common.ClientUtils.EqualsZero(benchmarkPriceMultiple) ? 0 : currentPlaceOrderRule.value / benchmarkPriceMultiple;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                    lastRuleValue = CyvaNix.Common.ClientUtils.EqualsZero(benchmarkPriceMultiple) ? 0 : currentPlaceOrderRule.value * benchmarkBalance / benchmarkPriceMultiple;
                    break;
                case ETraderVolumeRule.MarketValue:
                    lastRuleValue = currentPlaceOrderRule.value;
                    break;
                // A previous UserDefRatio leaves the share count at 0, and a new UserDefRatio
                // leaves the new value at its starting value of 1.
                case ETraderVolumeRule.UserDefRatio:
                    break;
            }
            switch (SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                    newRuleValue = lastRuleValue;
                    break;
                case ETraderVolumeRule.FixedAmount:
                    newRuleValue = lastRuleValue * benchmarkPriceMultiple;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                    newRuleValue = CyvaNix.Common.ClientUtils.EqualsZero(benchmarkBalance) ? 0 : lastRuleValue * benchmarkPriceMultiple / benchmarkBalance;
                    break;
                case ETraderVolumeRule.MarketValue:
                    newRuleValue = lastRuleValue;
                    break;
                case ETraderVolumeRule.UserDefRatio:
                    break;
            }

            // The shown value is rounded to two decimals through the setter, which also stores the
            // rounded value and recalculates the rows. The next line then writes the unrounded
            // value into the working rule. Example: 0.12345 is shown as 0.12, but the rule keeps
            // 0.12345.
            SelectedPlaceOrderRuleValue = double.Parse(Convert.ToDouble(newRuleValue).ToString("0.00"));
            currentPlaceOrderRule.value = newRuleValue;
        }

        /// <summary>
        /// 多账户下单拆分
        /// </summary>
        /// <param name="poe"></param>
        protected List<FutureBiz.PlaceOrder> MultiOrderCal(PlaceOrderEntity poe)
        {
            // Splits one order across all selected accounts, using a fresh copy of the working
            // rule and the per-account multiple flag.
            return TradeHelper.MultiOrderCal(SelectedTradeAccounts.ToList(), poe.PO.detail, TransPlaceOrderRule(currentPlaceOrderRule), UsePlaceOrderRuleSetting, false);
        }

        protected virtual void SaveLastPlaceOrderRule(ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            // Persisted settings that SetDefOrderRuleTypeNum reads back at the next construction
            // when the number type is not RuleNumber.
            SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleType = placeOrderRuleType;
            SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue = placeOrderRuleValue;
            SysGlobals.SaveSysTradeSettings();
        }

        protected virtual void SetTradeAccPositionList()
        {
            // After ReleaseUI there is no view to ask for the selection, so the rows are left as
            // they are.
            if (view == null)
            {
                return;
            }
            var tradeAccList = view.GetSelectedTradeAccount(TradeAccList);
            SetTradeAccPositionList(tradeAccList);
        }

        private void SetTradeAccPositionList(IList<TradeAccountEntity> tradeAccList)
        {
            // Order matters. Rows are reloaded first, orders are computed from them into
            // RspPlaceOrderList, and the computed quantities are copied back.
            // CheckResetTradeAccPostionList runs last because it overwrites those quantities with
            // initial volumes, sell quantities or multiples.
            UpdatePlaceOrderPosition(tradeAccList, CurrentTickEntity);
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        private void GetPoTradeAccInfoCmdExeucte()
        {
            // The returned list is discarded; callers read the result from RspPlaceOrderList.
            CalcModePlaceOrder();
        }

        public void ReleaseUI()
        {
            // Idempotent. It only detaches the view and the tick handler; Cleanup still has to
            // release market data and the delegates.
            if (isReleased)
            {
                return;
            }

            isReleased = true;
            view = null;

            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            bool bExist = false;
            //不是股票账户 不处理
            if (!tradeAccountEntity.IsStockAccount)
            {
                return;
            }
            TradeAccountEntity newTradeAccount = tradeAccountEntity.Clone() as TradeAccountEntity;


            //设置为已选择
            newTradeAccount.IsChecked = true;

            for (var i = 0; i < TradeAccList.Count; i++)
            {
                if (TradeAccList[i].Equals(tradeAccountEntity))
                {
                    bExist = true;
                    if (isRomove)
                    {
                        TradeAccList.Remove(TradeAccList[i]);
                        break;
                    }

                    newTradeAccount.IsChecked = TradeAccList[i].IsChecked;
                    TradeAccList[i] = newTradeAccount;
                    break;
                }
            }

            // Only new accounts get a permission check here; a disabled account is unchecked
            // before it is added.
            if (!bExist)
            {
                SetTradeAccPermission(newTradeAccount);
                TradeAccList.Add(newTradeAccount);
            }

            // The list is rebuilt ordered by TradeId and bound again. SetSelectedTradeAccount then
            // recomputes the selection, summary text and position rows.
            TradeAccList = new BindingList<TradeAccountEntity>(TradeAccList.OrderBy(it => it.TradeId).ToList());
            view.BindTradeAccounts(TradeAccList);
            SetSelectedTradeAccount();
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            // Ticks are applied only when a current tick exists, and only ticks with the same
            // CodeID; the first match replaces it.
            if (CurrentTickEntity == null)
            {
                return;
            }
            var list = tickEntitys.Where(it => it.CodeID.Equals(CurrentTickEntity.CodeID)).ToList();
            if (list.Count > 0)
            {
                CurrentTickEntity = list.FirstOrDefault();
                IsRefresh = true;
            }
        }

        protected PlaceOrderRule TransPlaceOrderRule(PlaceOrderRule placeOrderRule)
        {
            // Copies only type and value into a new rule, so later changes to the working rule do
            // not affect rules already handed out.
            return new PlaceOrderRule() { type = placeOrderRule.type, value = placeOrderRule.value };
        }

        public IList<NativeCodeID> GetCodeIDs()
        {
            // Returns the live StockCodeIDList. On the empty path the add goes into that same
            // list, so the first call with a non-empty current code stores it there, and later
            // calls return it from the list. An empty code adds nothing.
            IList<NativeCodeID> result = StockCodeIDList;
            if (result == null || result.Count == 0)
            {
                if (result == null)
                {
                    result = new List<NativeCodeID>();
                }
                if (!string.IsNullOrEmpty(CurrentCodeId.code))
                {
                    result.Add(CurrentCodeId);
                }
            }
            return result;
        }

        private void UpdateTradeAccList(BindingList<TradeAccountEntity> newTradeAccList)
        {
            // Check states are keyed by the entity's own equality. Dictionary.Add throws
            // ArgumentException if two old entries compare equal.
            Dictionary<TradeAccountEntity, Boolean> oldItemChecked = new Dictionary<TradeAccountEntity, bool>();

            foreach (var tradeAccountEntity in tradeAccList)
            {
                oldItemChecked.Add(tradeAccountEntity, tradeAccountEntity.IsChecked);
            }

            var set = new BindingList<TradeAccountEntity>();
            // Each incoming account is cloned, so the service's entities are never edited. An
            // account seen before keeps its old check state; a new one keeps the check state of
            // its clone.
            foreach (var tradeAccountEntity in newTradeAccList)
            {
                var item = tradeAccountEntity.Clone() as TradeAccountEntity;
                if (oldItemChecked.ContainsKey(item))
                {
                    item.IsChecked = oldItemChecked[item];
                }

                set.Add(item);
            }

            TradeAccList = set;
        }

        private void UpdateLoginedTradeAccountVersion()
        {
            // Reads with the stored version and true, stores the new version, then applies
            // permissions. Positions use CurrentTickEntity, which is still null during
            // construction.
            var ver = placeOrderAccountService.ReadTradeAccountListOnStock(CurrentLoginedTradeAccountVersion.Version, true);
            CurrentLoginedTradeAccountVersion = ver;
            UpdateTradeAccList(ver.TradeAccList);
            foreach (var item in TradeAccList)
            {
                SetTradeAccPermission(item);
            }
            UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);
        }

        private void UpdatePlaceOrderPosition(IList<TradeAccountEntity> tradeAccList, TickDeepLevelEntity tickDeepLevelEntity)
        {
            // Initial position sizes, when supplied, replace the per-account, per-code read.
            // Otherwise rows are read for the given accounts and every code returned by
            // GetCodeIDs. Both calls write into tradeAccPostionList by reference.
            if (InitPositionSizeList != null)
            {
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, InitPositionSizeList);
            }
            else
            {
                var codeIDs = GetCodeIDs();
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, tradeAccList, codeIDs, null, false);
            }


            // Stock position sizes, tick prices and the repayment caps are applied in that order
            // on top of the rows just read.
            TradeHelper.SetStockTradeAccPosition(TradeAccPostionList, positionSizeList);

            TradeHelper.UpdateTradeAccPositionEntity(TradeAccPostionList, tickDeepLevelEntity);

            InitTradeAccPositionFund();
        }

        public void ReloadPlaceOrderAccountInfo()
        {
            // Accounts are reloaded first, because the position read uses the whole account list.
            // It runs whether or not the reload returned a new version.
            ReloadTradeAccList();
            ReloadAccPositionList();
        }

        private bool ReloadTradeAccList()
        {
            // Passes false instead of the initial read's true. A null result keeps the current
            // list untouched and reports false.
            var ver = placeOrderAccountService.ReadTradeAccountListOnStock(CurrentLoginedTradeAccountVersion.Version, false);
            if (ver == null)
            {
                return false;
            }
            CurrentLoginedTradeAccountVersion = ver;
            UpdateTradeAccList(ver.TradeAccList);
            BindTradeAccountsOnUI();
            SetSelectedTradeAccount();
            return true;
        }

        private void ReloadAccPositionList()
        {
            // Like UpdatePlaceOrderPosition but for all accounts in the list, and without tick
            // prices or repayment caps.
            if (InitPositionSizeList != null)
            {
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, InitPositionSizeList);
            }
            else
            {
                var codeIDs = GetCodeIDs();
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, tradeAccList, codeIDs, null, false);
            }

            TradeHelper.SetStockTradeAccPosition(TradeAccPostionList, positionSizeList);
        }

        #region 模式

        /// <summary>
        /// 是否忽略历史设置
        /// </summary>
        public bool IsIgnoreHistory
        {
            // Every assignment is also written to SysGlobals, so the choice is saved immediately.
            get { return isIgnoreHistory; }
            set
            {
                isIgnoreHistory = value;
                RaisePropertyChanged("IsIgnoreHistory");
                SysGlobals.SetIsIgnoreHistorySetting(isIgnoreHistory);
            }
        }

        public DelegateCommand ModePlaceOrderCmd
        {
            get
            {
                // Created on first access and reused afterwards.
                return modePlaceOrderCmd ?? (modePlaceOrderCmd = new DelegateCommand(ModePlaceOrderCmdExec));
            }
        }

        private List<FutureBiz.PlaceOrder> CalcModePlaceOrder()
        {
            // Rebuilds RspPlaceOrderList from nothing. One order set is built per code from
            // GetCodeIDs and split across the selected accounts. Each order is then rounded to
            // lots, given a new client order flag, a fixed price label and an open or cover offset
            // from the stock settings, and stamped with the current time.
            RspPlaceOrderList.Clear();
            List<FutureBiz.PlaceOrder> items = new List<FutureBiz.PlaceOrder>();
            foreach (var item in GetCodeIDs())
            {
                var poe = new PlaceOrderEntity();
                poe.CodeId = item;
                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poe.PO.detail.insertTime = CyvaNix.Common.ClientUtils.DateTimeToLongDate(DateTime.Now);
                poe.PO.detail.orderSource = "模式运行";
                var polist = MultiOrderCal(poe);
                items.AddRange(polist);
            }

            foreach (var poInfo in items)
            {
                var poe = new PlaceOrderEntity(poInfo);
                int baseShares = 1;
                var cpEntity = poe.CodeId.GetContractPropertyEntity();
                // Non-stock or unknown contracts keep a base lot of 1.
                if (cpEntity != null && cpEntity.CodeID.IsStockContract())
                {
                    int incrementalShares = cpEntity.NativeCodeProperty.incrementalShares;
                    baseShares = cpEntity.NativeCodeProperty.baseShares;
                }

                // Sell-short patterns cap quantities at what can be sold; all other cases,
                // including no settings, round to lots of baseShares stepping by
                // IncrementalShares.
                if (PatternTacticSettings != null)
                {
                    if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_SellShort)))
                    {
                        SellRoundQuantity(poe, baseShares, IncrementalShares);
                    }
                    else
                    {
                        poInfo.quantity = TradeHelper.RoundQuantity(poInfo.quantity, baseShares, IncrementalShares);
                    }
                }
                else
                {
                    poInfo.quantity = TradeHelper.RoundQuantity(poInfo.quantity, baseShares, IncrementalShares);
                }
                poInfo.clientOrderFlag = Guid.NewGuid().ToString();
                poe.ShowPlacePrice = "对手价";
                if (poe.PsType.IsOpen())
                {
                    poe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerOffset;
                }
                else
                {
                    poe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.CoverTiggerOffset;
                }
                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poe.PO.detail.insertTime = CyvaNix.Common.ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(poe);
            }

            return items;
        }

        private void SellRoundQuantity(PlaceOrderEntity poe, int baseShares, int incrementalShares)
        {
            // Looks up the row with the same code and account. A quantity below SellQuantity is
            // rounded to lots, and one above is capped at SellQuantity without rounding. Example:
            // SellQuantity 350 turns 500 into 350. An equal quantity, or no matching row, is left
            // as it is.
            var tradeAccPosition = TradeAccPostionList.FirstOrDefault(c => c.CodeId.Equals(poe.CodeId) && c.TradeAcc.Equals(poe.PO.tradeAcc));
            if (tradeAccPosition != null)
            {
                if (poe.Quantity < tradeAccPosition.SellQuantity)
                {
                    poe.Quantity = (long)TradeHelper.RoundQuantity(poe.Quantity, baseShares, incrementalShares);
                }
                else if (poe.Quantity > tradeAccPosition.SellQuantity)
                {
                    poe.Quantity = tradeAccPosition.SellQuantity;
                }
            }
        }

        public void ModePlaceOrderCmdExec()
        {
            // Checks run in order and each failure shows one message and stops: a pattern is
            // selected, accounts are valid, tactic settings exist, every formula compiles, and
            // goods are chosen. The user must confirm for trading or high-frequency patterns. Only
            // then does the run branch by data source and trade mode.
            if (SelectPattern == null)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "请选择模式！");
                return;
            }

            if (!ValidatePlaceOrder())
            {
                return;
            }

            var tacticSettings = PatternTacticSettings; //get pattern tacticsetting
            if (tacticSettings == null || tacticSettings.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            var validKeys = new StrategyKeyCollection();
            // Builds a new set of tactic settings; any keys left in validKeys are invalid or
            // uncompiled formulas, and their presence aborts the run.
            tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(tacticSettings, validKeys, true);
            if (validKeys.Count > 0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, string.Format("含有无效或未编译公式[{0}]，请选择其他模式或到模式生成器重新生成！", string.Join(", ", validKeys.ToString())));
                return;
            }

            // With a data source, trading patterns need at least one code with text, while
            // non-trading patterns need at least one goods item.
            if (SelectPattern.EnableDataSource)
            {
                if (SelectPattern.EnableTrade)
                {
                    if (GetCodeIDs().FindIndex(it => !string.IsNullOrWhiteSpace(it.code)) < 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "请选择商品！");
                        return;
                    }
                }
                else
                {
                    if (GoodsItems.Count == 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "请选择商品！");
                        return;
                    }
                }
            }

            if (SelectPattern.EnableTrade || SelectPattern.EnableHighFreq)
            {
                // A declined confirmation ends the run without creating anything.
                if (!ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认"))
                {
                    return;
                }
            }

            if (!SelectPattern.EnableDataSource)
            {
                ModePlaceOrderCmdExecByNoGoods(tacticSettings, SelectPattern.EnableTrade);
                return;
            }
            if (SelectPattern.EnableTrade)
            {
                // Trading runs use the distinct codes of the checked position rows, not
                // GetCodeIDs, so unchecking a row leaves out its code.
                var codeIDs = TradeAccPostionList.Where(it => it.IsChecked).Select(it => it.CodeId).Distinct();
                if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "请选择商品！");
                    return;
                }
                ModePlaceOrderCmdExec(tacticSettings, codeIDs, SelectPattern.EnableTrade);
            }
            else
            {
                // Non-trading runs use the goods list.
                ModePlaceOrderCmdExec(tacticSettings, GoodsItems.Select(c => c.CodeID.ConvertToCodeID()), SelectPattern.EnableTrade);
            }
        }

        public void ModePlaceOrderCmdExecByNoGoods(List<CTacticSetting> lsTactic, bool haveTradeAccount)
        {
            // A run without goods. With trading, one order per distinct selected account is built,
            // with no detail and a quantity of the rule value for UserDefVolume or 1 otherwise.
            // Example: 300.7 is cast to 300. A single unit is created with no data range and no
            // goods name.
            var pos = new List<FutureBiz.PlaceOrder>();
            if (haveTradeAccount)
            {
                Dictionary<NativeTradeAccountID, bool> cache = new Dictionary<NativeTradeAccountID, bool>();

                foreach (var item in SelectedTradeAccounts)
                {
                    if (!cache.ContainsKey(item))
                    {
                        cache.Add(item, true);

                        pos.Add(new FutureBiz.PlaceOrder()
                        {
                            tradeAcc = item,
                            detail = null,
                            quantity = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume ? (long)SelectedPlaceOrderRuleValue : 1
                        });
                    }
                }
            }

            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);

            var errMsg = string.Empty;
            var successCount = 0;
            // The service reports problems in errMsg and adds the units it created to
            // successCount.
            errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
            {
                PatternItem = SelectPattern
            ,
                PatternSet = SelectPatternItem.PatternSet
            ,
                DataRange = null
            ,
                GoodsName = string.Empty
            ,
                Tactics = lsTactic
            ,
                AccountOrders = pos
            ,
                EnableTradeRule = false
            ,
                IgnoreHistory = IsIgnoreHistory
            ,
                PlaceOrderRuleType = SelectedPlaceOrderRuleType
            ,
                PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
            }, ref successCount);

            if (!string.IsNullOrEmpty(errMsg))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, errMsg);
            }

            //保存运行记录
            if (successCount > 0)
            {
                // The save is started without waiting, so the window can close while it runs. The
                // window is treated as a success only when no error was reported.
                Task.Factory.StartNew(() =>
                {
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                });

                if (string.IsNullOrEmpty(errMsg))
                {
                    OnModelSuccess(SelectPattern, lsTactic);
                }
            }
        }

        private void OnModelSuccess(CPatternItem item, List<CTacticSetting> lsTactic)
        {
            // A return inside try still runs finally, so the monitor opens whenever
            // IsShowSuccessGoto is true, even when the form cannot be closed.
            try
            {
                //关闭窗口
                if (control == null || !control.IsHandleCreated || control.IsDisposed)
                {
                    return;
                }
                control.FindForm().Close();
            }
            finally
            {
                //跳转到模式监控
                if (IsShowSuccessGoto)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowUserPatternMonitor();
                }
            }
        }

        public void ModePlaceOrderCmdExec(List<CTacticSetting> lsTactic, IEnumerable<NativeCodeID> codeIDs, bool haveTradeAccount)
        {
            // Rejects an empty code list or any code without text. For batch patterns with
            // trading, tactics may not carry default volume or price parameters.
            if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "请选择商品！");
                return;
            }
            if (haveTradeAccount && SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                if (lsTactic.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }
                if (lsTactic.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }

            // With trading, one order per checked position row that has a code, using that row's
            // quantity. Without trading, one order per code with no account and a quantity of 1.
            // If nothing is built, the run stops silently.
            var PlaceOrders = new List<FutureBiz.PlaceOrder>();
            if (haveTradeAccount)
            {
                foreach (var item in TradeAccPostionList)
                {
                    if (item.IsChecked && !string.IsNullOrWhiteSpace(item.CodeId.code))
                    {
                        PlaceOrders.Add(new FutureBiz.PlaceOrder()
                        {
                            tradeAcc = item.TradeAcc,
                            detail = new FutureBiz.PlaceOrderData() { codeId = item.CodeId },
                            quantity = item.Quantity
                        });
                    }
                }
            }
            else
            {
                foreach (var item in codeIDs)
                {
                    if (!string.IsNullOrWhiteSpace(item.code))
                    {
                        PlaceOrders.Add(new FutureBiz.PlaceOrder()
                        {
                            tradeAcc = null,
                            detail = new FutureBiz.PlaceOrderData() { codeId = item },
                            quantity = 1
                        });
                    }
                }
            }

            if (PlaceOrders.Count == 0)
            {
                return;
            }

            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);

            var errMsg = string.Empty;
            // Batch patterns create all goods in one call with the pattern's own data range, and
            // any error stops the run before success handling.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(new CreateUnitParams
                {
                    PatternItem = SelectPattern
                ,
                    PatternSet = SelectPatternItem.PatternSet
                ,
                    DataRange = SelectPatternItem.PatternSet.DataRangeSetting
                ,
                    Tactics = lsTactic
                ,
                    AccountOrders = PlaceOrders
                ,
                    EnableTradeRule = false
                ,
                    IgnoreHistory = IsIgnoreHistory
                ,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType
                ,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                });

                if (!string.IsNullOrEmpty(errMsg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, errMsg);
                    return;
                }

                OnModelSuccess(SelectPattern, lsTactic);
            }
            else
            {
                var successCount = 0;
                // Other patterns create one unit per code that has contract properties. Each unit
                // gets a copy of the data range keyed to that goods and only the orders for its
                // code. successCount builds up across calls, and the first error stops the loop.
                foreach (var codeID in codeIDs)
                {
                    var contractPropertys = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeID.id, true, false);

                    if (contractPropertys != null && !string.IsNullOrWhiteSpace(contractPropertys.CodeID.code))
                    {
                        var pos = PlaceOrders.Where(it => it.detail.codeId.Equals(codeID)).ToList();

                        // The copy keeps the shared data range setting unchanged while each unit
                        // gets its own goods key.
                        var data = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);
                        data.DataRange.GoodsKey = new GoodsKey(contractPropertys.CodeID);

                        errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
                        {
                            PatternItem = SelectPattern
                        ,
                            PatternSet = SelectPatternItem.PatternSet
                        ,
                            DataRange = data
                        ,
                            GoodsName = contractPropertys.StrSymbolName
                        ,
                            Tactics = lsTactic
                        ,
                            AccountOrders = pos
                        ,
                            EnableTradeRule = false
                        ,
                            IgnoreHistory = IsIgnoreHistory
                        ,
                            PlaceOrderRuleType = SelectedPlaceOrderRuleType
                        ,
                            PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                        }, ref successCount);

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, errMsg);
                            break;
                        }
                    }
                }

                //保存运行记录
                if (successCount > 0)
                {
                    Task.Factory.StartNew(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                    });

                    if (string.IsNullOrEmpty(errMsg))
                    {
                        OnModelSuccess(SelectPattern, lsTactic);
                    }
                }
            }
        }
        #endregion
        #region 模式数据
        protected List<PositionSizeEntity> positionSizeList
        {
            get
            {
                // The version is passed by reference, so the data centre can update it. A null
                // result keeps the last cached list, which starts empty.
                var list = DataManager.Instance.DataCenter.PsData.GetPositionList(ref cachePositionSizeVersion);
                if (list != null)
                {
                    cachePositionSizeList = list;
                }
                return cachePositionSizeList;
            }
            set
            {
                cachePositionSizeList = value;
            }
        }

        /// <summary>
        /// -1 before the first version-tracked read.
        /// </summary>
        protected int cachePositionSizeVersion = -1;
        protected List<PositionSizeEntity> cachePositionSizeList = new List<PositionSizeEntity>();
        /// <summary>
        /// When set, position rows come from this list instead of being read per account and code.
        /// </summary>
        public List<PositionSizeEntity> InitPositionSizeList { get; set; }
        /// <summary>
        /// Supplied volumes per account and goods. CheckResetTradeAccPostionList uses them before
        /// anything else, and while they are set RefreshVolume does not take sell quantities as the
        /// value.
        /// </summary>
        public List<PmVolumnData> InitVolumnList { get; set; }
        public void SetInitVolumnList(List<PmVolumnData> volumes)
        {
            // The type is set before the list is stored, so the RefreshVolume started by the type
            // setter still sees the previous InitVolumnList.
            if (!volumes.IsNullOrEmpty())
            {
                SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            }
            InitVolumnList = volumes;
        }

        #endregion
        /// <summary>
        /// None, Short or Min. Short and Min make each row's quantity equal its SellQuantity. The
        /// type setter resets it, and so does the value setter unless RefreshVolume is running.
        /// </summary>
        public ECalWithPositionFlag CalWithPositionFlag { get; set; }
        /// <summary>
        /// True only while RefreshVolume assigns values.
        /// </summary>
        public bool CalWithPositionFlagChanging { get; set; }
        /// <summary>
        /// Working rule copied into every computed order. The type comes from
        /// SetSelectedPlaceOrderRuleType; the value comes from SetSelectedPlaceOrderRuleValue and
        /// ChangePlaceOrderRuleValue.
        /// </summary>
        protected PlaceOrderRule currentPlaceOrderRule = new PlaceOrderRule() { type = ETraderVolumeRule.UserDefVolume, value = 1 };

        /// <summary>
        /// True only inside InitPattern. It stops the pattern and item setters from looking up the
        /// item again and reloading the tactic settings, so the injected settings are kept.
        /// </summary>
        bool m_bIniting = false;

        CPatternItem selectPattern;
        public void InitPattern(ModelInitPatternParams initParams)
        {
            // Each params object initializes once. Inited is set before any work, so a re-entrant
            // call returns at once.
            if (initParams == null || initParams.Inited)
            {
                return;
            }

            initParams.Inited = true;

            m_bIniting = true;

            SelectPattern = initParams.PatternItem;
            SelectPatternItem = initParams.PatternCreatorItem;
            PatternParams.Clear();
            // Injected settings are used as they are, and params, batch rule and volume are then
            // refreshed in the same order as in the SelectPatternItem setter.
            PatternTacticSettings = initParams.TacticSettings;

            RefreshPatternParams();
            RefreshBatchSelectRuleType();
            RefreshVolume();

            m_bIniting = false;
        }

        public CPatternItem SelectPattern
        {
            get { return selectPattern; }
            set
            {
                // The privilege is read before and after the change, so the tooltip callback
                // learns whether the permission level changed.
                var permissionStatus = GetNativePrivilegeType();

                selectPattern = value;
                RaisePropertyChanged("SelectPatternDesc");
                var permissionStatus2 = GetNativePrivilegeType();
                SetPatternToolTipAction?.Invoke(value?.StrategyDesc, permissionStatus != permissionStatus2);
                // No pattern means both flags are true and no item is selected. A pattern copies
                // its trade and data-source flags and refreshes the position rows. Outside
                // InitPattern it also looks up its item by name and author, which reloads the
                // tactic settings.
                if (value == null)
                {
                    SelectedPatternTrade = true;
                    SelectedPatternDataSource = true;
                    SelectPatternItem = null;
                }
                else
                {
                    SelectedPatternTrade = value.EnableTrade;
                    SelectedPatternDataSource = value.EnableDataSource;

                    SetTradeAccPositionList();

                    if (!m_bIniting)
                    {
                        SelectPatternItem = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetStrategyItem(value, value.StrategyName, value.Author);
                    }
                }
            }
        }

        public string SelectPatternDesc
        {
            // Changes are raised by the SelectPattern setter.
            get { return selectPattern?.StrategyName; }
        }


        bool selectedPatternDataSource = true;
        public bool SelectedPatternDataSource
        {
            get { return selectedPatternDataSource; }
            set
            {
                selectedPatternDataSource = value;
                RaisePropertyChanged("SelectedPatternDataSource");
            }
        }
        bool selectedPatternTrade = true;
        public bool SelectedPatternTrade
        {
            get { return selectedPatternTrade; }
            set
            {
                selectedPatternTrade = value;
                // UsePlaceOrderRuleSetting is raised too because its getter also requires this
                // flag.
                RaisePropertyChanged("SelectedPatternTrade");
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
            }
        }

        bool isShowAllPatternParam = false;
        public bool IsShowAllPatternParam
        { 
            get { return isShowAllPatternParam; } 
            set 
            {
                isShowAllPatternParam = value;
                RaisePropertyChanged("IsShowAllPatternParam");
                // Switches the list between required parameters only and all parameters.
                RefreshPatternParams();
            } 
        }

        CPatternCreatorItem selectPatternItem;
        public CPatternCreatorItem SelectPatternItem
        {
            get { return selectPatternItem; }
            set 
            {
                selectPatternItem = value;
                // Outside InitPattern the tactic settings are reloaded; a null item gives null
                // settings. GetPatternTacticSettings may show a message box here. The max-trade
                // properties are raised in both cases.
                if (!m_bIniting)
                {
                    PatternParams.Clear();
                    PatternTacticSettings = value == null ? null : GetPatternTacticSettings();
                    RefreshPatternParams();
                    RefreshBatchSelectRuleType();
                    RefreshVolume();
                }
                RaiseMaxTradeTimesChanged();
                RaisePropertyChanged("IsMaxTradeTimesVisible");
            }
        }
        
        public System.Action<string, bool> SetPatternToolTipAction { get; set; }

        public bool IsMaxTradeTimesVisible
        {
            get
            {
                // Visible only when the selected item's pattern set requires a maximum trade
                // count.
                return SelectPatternItem != null && SelectPatternItem.PatternSet.MaxTradeCountIsMust;
            } 
        }
        public int MaxTradeTimes
        {
            get
            {
                // -1 means no item is selected; writes are then ignored.
                if (SelectPatternItem != null)
                    return SelectPatternItem.PatternSet.MaxTradeCount;

                return -1;
            }
            set
            {
                if(SelectPatternItem !=null)
                    SelectPatternItem.PatternSet.MaxTradeCount = value;
            }
        }

        public void RaiseMaxTradeTimesChanged()
        {
            RaisePropertyChanged("MaxTradeTimes");
        }

        /// <summary>
        /// 加载参数
        /// </summary>
        private void RefreshPatternParams()
        {
            // Lists required parameters, or all of them when IsShowAllPatternParam is true. Hidden
            // and volume parameters are always left out. Null settings leave the list empty.
            PatternParams.Clear();

            var tacticSettings = PatternTacticSettings;
            if (tacticSettings == null)
            {
                return;
            }

            var isShowAll = isShowAllPatternParam;
            foreach (var tacticSetting in tacticSettings)
            {
                foreach (var item in tacticSetting.Parameters)
                {
                    if (isShowAll || item.IsMust)
                    {
                        if (!CPatternItem.IsDefaultHideOrVolumeParam(item))
                            PatternParams.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Null when no item is selected or its formulas failed validation; callers check for null
        /// before using it.
        /// </summary>
        public List<CTacticSetting> PatternTacticSettings { get; set; }


        /// <summary>
        /// 模式重生成
        /// </summary>
        /// <param name="item"></param>
        private void OnPatternReCreated(CPatternItem item)
        {
            // Callback passed to the pattern creator. The re-created pattern replaces the
            // selection only when the strategy names match exactly (case-sensitive). That
            // assignment runs the SelectPattern setter and reloads everything.
            if (SelectPattern != null && string.Compare(item.StrategyName, SelectPattern.StrategyName) == 0)
            {
                SelectPattern = item;
            }
        }

        public List<CTacticSetting> GetPatternTacticSettings()
        {
            if (SelectPatternItem == null)
            {
                return null;
            }

            string errMsg;
            List<CTacticSetting> tacticSettings;
            bool isInvalidFormulas;
            bool isFormulasTooMuch;
            errMsg = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetValidTacticSettings(SelectPatternItem, out tacticSettings, out isInvalidFormulas, out isFormulasTooMuch);
            // Any error returns null. Invalid formulas alone show an information box. Other cases
            // ask whether to open the pattern creator, which calls OnPatternReCreated when it is
            // done.
            if (!string.IsNullOrEmpty(errMsg))
            {
                if (isInvalidFormulas && !isFormulasTooMuch)
                {
                    MessageBox.Show(errMsg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (MessageBox.Show(errMsg + "，确定跳转到模式生成器重新生成？", "跳转确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(SelectPattern.StrategyName, SelectPattern.Author, true, OnPatternReCreated);
                    }
                }
                return null;
            }
            return tacticSettings;
        }

        /// <summary>
        /// Created on first read, so callers always get a list.
        /// </summary>
        public List<PlaceOrderEntity> RspPlaceOrderList { get => rspPlaceOrderList ?? (rspPlaceOrderList = new List<PlaceOrderEntity>()); set { rspPlaceOrderList = value; RaisePropertyChanged("RspPlaceOrderList"); } }
        public void RefreshAccountsOnPatternChanged(BindingList<TradeAccountEntity> tradeAccList)
        {
            // Permissions are checked before binding, so the view shows the current enabled state,
            // and the selection is recomputed afterwards.
            ResetOrderPanePermission();
            if (view != null)
            {
                view?.BindTradeAccounts(tradeAccList);
            }
            SetSelectedTradeAccount();
        }

        public void AddCodeIDs(List<NativeCodeID> codeIDs, bool isInit = false)
        {
            // Only stock contracts that are not already listed are added, and the position rows
            // are refreshed. On init, the first row's code becomes the current contract through
            // the CurrentCPEntity setter, which also broadcasts it to linked windows.
            if (codeIDs == null)
            {
                return;
            }
            foreach (var item in codeIDs)
            {
                if (item.IsStockContract() && !StockCodeIDList.Contains(item))
                {
                    StockCodeIDList.Add(item);
                }
            }
            SetTradeAccPositionList();

            if (isInit)
            {
                var tradeAccposition = TradeAccPostionList.FirstOrDefault();
                if (tradeAccposition != null)
                {
                    CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(tradeAccposition.CodeId.id);
                }
            }
        }

        public void InitCodeIDs(List<NativeCodeID> codeIDs)
        {
            // Clearing first means the list holds exactly the given stock codes.
            StockCodeIDList?.Clear();
            AddCodeIDs(codeIDs, true);
        }

        public void RemoveCodeIDs(List<NativeCodeID> codeIDs)
        {
            if (codeIDs == null)
            {
                return;
            }
            foreach (var item in codeIDs)
            {
                StockCodeIDList?.Remove(item);
            }
            // When a removal empties the list, the current code is blanked so GetCodeIDs does not
            // fall back to it.
            if (StockCodeIDList != null && codeIDs.Count > 0 && StockCodeIDList.Count == 0)
            {
                currentCodeId.code = string.Empty;
            }
            SetTradeAccPositionList();
        }
        #region 公用
        public string CodeInfo
        {
            get
            {
                // Built from the current tick, which can be null before a code is selected.
                return PlaceOrderHelper.GetCodeIDInfo(CurrentTickEntity);
            }
        }

        /// <summary>
        /// 设置代码ID
        /// </summary>
        private void SetCodeId(NativeCodeID codeID, bool sendgangedmsg)
        {
            // The same code does nothing. Otherwise the code list is updated, market data for the
            // old code is unsubscribed, and an empty code is replaced by the system default. The
            // new code is applied, and CodeIDChanged receives the code that was passed in, which
            // is not always the default that was stored.
            if (codeID.Equals(currentCodeId))
            {
                return;
            }

            SetCodeIDs(codeID);

            SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);
            if (string.IsNullOrEmpty(codeID.code))
            {
                currentCodeId = SysGlobals.GetDefaultCodeID(true, true);
            }
            else
            {
                currentCodeId = codeID;
            }

            RaisePropertyChanged("CurrentCodeId");
            SetContractCode(currentCodeId, sendgangedmsg);
            SubscribeHelper.SubscribeMarketData(currentCodeId.id);

            CodeIDChanged?.Invoke(codeID);
        }

        private void SetCodeIDs(NativeCodeID codeID)
        {
            bool bNeedSetTradeAccPosition = false;
            // With two or more codes the list is kept unchanged; a non-stock code never enters it.
            if (codeID.IsStockContract() && StockCodeIDList.Count < 2)
            {
                StockCodeIDList.Clear();
                StockCodeIDList.Add(codeID);
                bNeedSetTradeAccPosition = true;
            }
            if (bNeedSetTradeAccPosition)
            {
                SetTradeAccPositionList();
            }
        }

        protected virtual void SetContractCode(NativeCodeID codeId, bool sendgangedmsg)
        {
            // An empty code leaves everything as it is.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }

            // The tick is looked up before the positions are updated, because the rows take their
            // prices from it. Ganged broadcasting is optional so that codes received from linked
            // windows are not echoed. Rows, quantities and the lot step are then recomputed.
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();

            if (sendgangedmsg)
            {
                SendCodeId(codeId, false, null);
            }
            UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);
            TradeHelper.SetStockTradeAccPosition(TradeAccPostionList, positionSizeList);
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
            SetSelectedPlaceOrderNumIncrement();
            IsRefresh = true;
        }
        #region 合约属性

        public ContractPropertyEntity CurrentCPEntity
        {
            get
            {
                // Never returns null; an empty entity is created when none is set.
                return currentCPEntity ?? (currentCPEntity = new ContractPropertyEntity());
            }

            set
            {
                // Setting the property always broadcasts the code; internal callers use
                // SetCPEntity to choose.
                SetCPEntity(value, true);
            }
        }

        public void SetCPEntity(ContractPropertyEntity contractPropertyEntity, bool sendgangedmsg)
        {
            // The field is stored even for null or an unchanged code, but only a different code
            // notifies bindings, changes the current code and updates the lot sizes. Example: a
            // stock with base 100 and incremental 100 gives BaseShares 100 and IncrementalShares
            // 100, while a non-stock code gives 1 and 1.
            currentCPEntity = contractPropertyEntity;
            if (currentCPEntity == null || currentCPEntity.CodeID.Equals(CurrentCodeId))
            {
                return;
            }

            RaisePropertyChanged("CurrentCPEntity");

            //变化则刷新数据
            SetCodeId(currentCPEntity.CodeID, sendgangedmsg);

            int incrementalShares = 1;
            int baseShares = 1;
            if (currentCPEntity != null && currentCPEntity.CodeID.IsStockContract())
            {
                incrementalShares = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShares = CurrentCPEntity.NativeCodeProperty.baseShares;
                QunantityUnitDesc = CNativeEnumConvert.ConvertToDescription(currentCPEntity.NativeCodeProperty.unitType);
            }

            IncrementalShares = incrementalShares;
            BaseShares = baseShares;
        }

        #endregion
        protected virtual NativePrivilegeType GetNativePrivilegeType()
        {
            // Unknown, meaning no restriction, when there is no pattern, the pattern has no auth
            // condition, or it has super authority. Otherwise only accounts with the
            // ordinary-order privilege qualify.
            if (SelectPattern == null || !SelectPattern.IsAuthCondition || SelectPattern.IsSuperAuth())
            {
                return NativePrivilegeType.Unknown;
            }
            return NativePrivilegeType.PTA_ORDINARYORDER;
        }

        #endregion

        #region 交易账户

        public string SelectedTradeInfo
        {
            get
            {
                return selectedTradeInfo;
            }

            // Only SetSelectedTradeAccount writes it, and no change is raised.
            set
            {
                selectedTradeInfo = value;
            }
        }

        public BindingList<TradeAccountEntity> TradeAccList
        {
            get
            {
                return tradeAccList;
            }

            set
            {
                tradeAccList = value;
                RaisePropertyChanged("TradeAccList");
            }
        }

        public ObservableCollection<NativeTradeAccountID> SelectedTradeAccounts
        {
            get
            {
                return selectedTradeAccounts;
            }
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (tradeAccounts == null)
            {
                return;
            }

            // Converts entities to account IDs; a null sequence is ignored.
            SetTradeAccounts(tradeAccounts.Select(it => it.GetTradeAccount()).ToList());
        }

        public bool SetTradeAccounts(IEnumerable<NativeTradeAccountID> tradeAccIDs)
        {
            // Returns false when there are no IDs or no accounts. Otherwise each account is
            // checked exactly when a stock-account ID matches it, and all others are unchecked, so
            // the result mirrors the given set.
            if (tradeAccIDs == null || TradeAccList.Count == 0)
            {
                return false;
            }

            foreach (var item in TradeAccList)
            {
                var isChecked = false;
                foreach (var tradeAccID in tradeAccIDs)
                {
                   if(TradeAccountEntity.GetIsStockAccount(tradeAccID) &&tradeAccID.Equals(item.GetTradeAccount()))
                    {
                        isChecked = true;
                        break;
                    }
                }
                item.IsChecked = isChecked;
            }

            // Permissions are applied before binding, then the selection is recomputed; permission
            // checks may uncheck accounts again.
            ResetOrderPanePermission();
            view.BindTradeAccounts(TradeAccList);
            SetSelectedTradeAccount();
            return true;
        }

        private void BindTradeAccountsOnUI()
        {
            // Reapplies permissions to every account before binding the list.
            foreach (var item in TradeAccList)
            {
                SetTradeAccPermission(item);
            }

            view.BindTradeAccounts(TradeAccList);
        }

        protected virtual void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            NativePrivilegeType tradePermission = GetNativePrivilegeType();
            // A disabled account is also unchecked, so it cannot stay selected.
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, tradePermission);
            if (!tradeAcc.IsEnabled)
            {
                tradeAcc.IsChecked = false;
            }
        }

        protected virtual void SetSelectedTradeAccount()
        {
            int selectedTradeAccountCounts = 0;
            string tradeId = string.Empty;
            // Rebuilt from the view's list, keeping only checked and enabled accounts. The summary
            // text is a prompt for none, the count for several (3 gives "多账户 (3)") and the
            // account's TradeId for one. Rows are then recomputed for the view's list.
            SelectedTradeAccounts.Clear();
            var selectedTradeAccList = view.GetSelectedTradeAccount(TradeAccList);
            if (selectedTradeAccList != null)
            {
                foreach (var item in selectedTradeAccList)
                {
                    if (item.IsChecked && item.IsEnabled)
                    {
                        SelectedTradeAccounts.Add(item.GetTradeAccount());
                        tradeId = item.TradeId;
                        selectedTradeAccountCounts++;
                    }
                }
            }

            SelectedTradeInfo = selectedTradeAccountCounts == 0 ? "请选取账户" : selectedTradeAccountCounts > 1 ? string.Format("多账户 ({0})", selectedTradeAccountCounts) : string.Format("账户：{0}", tradeId);

            SetTradeAccPositionList(selectedTradeAccList);
        }

        public DelegateCommand CheckTradeAccountCmd
        {
            get
            {
                // Created on first access; running it recomputes the selection.
                return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute));
            }
        }

        protected virtual void CheckTradeAccountCmdExecute()
        {
            SetSelectedTradeAccount();
        }

        public bool EnablePlaceOrderRuleSetting
        {
            get { return enablePlaceOrderRuleSetting; }
            set
            {
                enablePlaceOrderRuleSetting = value;
                RaisePropertyChanged("EnablePlaceOrderRuleSetting");
                // Turning rule settings off also turns off their use, and either way the rows are
                // recalculated.
                if (!enablePlaceOrderRuleSetting)
                {
                    UsePlaceOrderRuleSetting = false;
                }
                SetEnablePlaceOrderRuleSetting(enablePlaceOrderRuleSetting);
            }
        }

        public bool UsePlaceOrderRuleSetting
        {
            // Reads as false whenever the selected pattern has trading disabled, whatever was
            // stored.
            get { return selectedPatternTrade && usePlaceOrderRuleSetting; }
            set
            {
                usePlaceOrderRuleSetting = value;
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
                SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            }
        }

        protected virtual void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            // The flag value is not used here; any change recalculates the orders and rows.
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        protected virtual void ResetEnablePlaceOrderRuleSetting()
        {
            // Only UserDefVolume and FixedAmount allow per-account rule settings. The setter runs
            // only on an actual change, which avoids a second recalculation.
            bool enableRuleSetting = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume || SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedAmount;
            if (EnablePlaceOrderRuleSetting != enableRuleSetting) { EnablePlaceOrderRuleSetting = enableRuleSetting; }

        }

        protected virtual void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            // The parameter is not used here; any change recalculates the orders and rows.
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        public DelegateCommand ShowAccountTradeSettingsCmd
        {
            get
            {
                return showAccountTradeSettingsCmd ?? (showAccountTradeSettingsCmd = new DelegateCommand(ShowAccountTradeSettingsCmdExecute));
            }
        }

        private void ShowAccountTradeSettingsCmdExecute()
        {
            if (view == null)
            {
                return;
            }
            // After the multiple settings dialog the rows are recomputed, so new per-account
            // multiples take effect.
            view.ShowAccountUserDefMultiple();
            SetTradeAccPositionList();

        }

        #endregion

        #region 代码属性
        public bool UnlockContractProperty
        {
            get
            {
                return unlockContractProperty;
            }
            set
            {
                // Toggles whether ReceiveGangedMsg follows code changes from linked windows.
                unlockContractProperty = value;
                RaisePropertyChanged("UnlockContractProperty");
            }
        }

        #endregion

        #region 下单规则
        private object stockOrderRules;
        public object StockOrderRules
        {
            get
            {
                // Built once as display-string to rule-type pairs for the rule combo box.
                if (stockOrderRules == null)
                {
                    stockOrderRules = (from ETraderVolumeRule value in BriviVik.Modules.Model.PlaceOrderRuleTypeList.GetStockOrderRules()
                                       select new KeyValuePair<string, ETraderVolumeRule>(BriviVik.Common.CommonHelper.GetPlaceOrderRuleTypeToStr(value), value)).ToList();
                }
                return stockOrderRules;
            }
        }

        /// <summary>
        /// Previous rule type, recorded by the type setter so ChangePlaceOrderRuleValue knows what
        /// to convert from.
        /// </summary>
        protected ETraderVolumeRule LastSelectedPlaceOrderRuleType;
        ETraderVolumeRule selectedPlaceOrderRuleType;
        /// <summary>
        /// 选择的订单规则类别
        /// </summary>
        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get
            {
                return selectedPlaceOrderRuleType;
            }
            set
            {
                // The old type is recorded before the new one is stored. After that, the flag is
                // reset, the rule is applied, which converts the value, and RefreshVolume runs
                // last because it reads the new type and value.
                LastSelectedPlaceOrderRuleType = selectedPlaceOrderRuleType;
                selectedPlaceOrderRuleType = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleType");
                RaisePropertyChanged("Unit");
                CalWithPositionFlag = ECalWithPositionFlag.None;
                SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
                RefreshVolume();
            }
        }

        public string Unit
        {
            get
            {
                // User-defined volume shows the contract's share unit; other rule types get their
                // unit from the rule type and the current code.
                if (SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume)
                {
                    return QunantityUnitDesc;
                }
                else
                {
                    return BriviVik.Common.CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType, CurrentCodeId);
                }
            }
        }

        int selectedPlaceOrderRuleDigit = 0;
        /// <summary>
        /// 选择的订单规则类别的小数点后的位数
        /// </summary>
        public int SelectedPlaceOrderRuleDigit
        {
            get { return selectedPlaceOrderRuleDigit; }
            set
            {
                selectedPlaceOrderRuleDigit = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleDigit");
            }
        }

        protected void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            // The type is stored first because the conversion, the rule-setting switch and the
            // spinner step all read the new type.
            currentPlaceOrderRule.type = selectedPlaceOrderRuleType;
            ChangePlaceOrderRuleValue(CurrentTickEntity);
            ResetEnablePlaceOrderRuleSetting();
            SelectedPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(selectedPlaceOrderRuleType);
            SetSelectedPlaceOrderNumIncrement();
        }

        public double SelectedPlaceOrderRuleValue
        {
            get { return selectedPlaceOrderRuleValue; }
            set
            {
                selectedPlaceOrderRuleValue = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleValue");
                // Any outside change to the value turns sell-quantity mode off; RefreshVolume's
                // own assignments keep it.
                if (!CalWithPositionFlagChanging)
                {
                    CalWithPositionFlag = ECalWithPositionFlag.None;
                }
                SetSelectedPlaceOrderRuleValue(selectedPlaceOrderRuleValue);
            }
        }

        public decimal SelectedPlaceOrderNumIncrement
        {
            get { return selectedPlaceOrderNumIncrement; }
            set
            {
                selectedPlaceOrderNumIncrement = value;
                RaisePropertyChanged("SelectedPlaceOrderNumIncrement");
            }
        }

        protected void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            // The value is stored before the orders are recomputed, because CalcModePlaceOrder
            // copies the working rule.
            currentPlaceOrderRule.value = selectedplaceOrderRuleValue;
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        private void CheckResetTradeAccPostionList()
        {
            var isSplitQuantity = false;
            // Priority per row: a matching initial volume wins, then SellQuantity in Short or Min
            // mode, and otherwise the split quantity from RspPlaceOrderList stays. Example: no
            // initial volume and flag Min with SellQuantity 400 gives 400.
            foreach (var item in TradeAccPostionList)
            {
                isSplitQuantity = false;
                
                // An initial volume matches on both account and goods.
                var pmVolumn = InitVolumnList?.FirstOrDefault(c => c.AccountId.Equals(item.TradeAcc) && c.Goods.Equals(item.CodeId));

                if (pmVolumn != null)
                {
                    item.Quantity = pmVolumn.Volume;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Short 
                    || CalWithPositionFlag == ECalWithPositionFlag.Min)
                {
                    item.Quantity = item.SellQuantity;
                }
                else
                {
                    isSplitQuantity = true;
                }

                // When UsePlaceOrderRuleSetting is false, for example because the pattern has
                // trading disabled, every row shows a multiple of 1.
                item.MultipleValue = UsePlaceOrderRuleSetting ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc) : 1;
                // The per-account multiple is applied only to quantities set in this loop.
                // Quantities from the split (isSplitQuantity true) are presumably already multiplied, because
                // UsePlaceOrderRuleSetting is passed to MultiOrderCal. Example: a quantity of 100
                // with multiple 2 gives RegularLots(200).
                if (!isSplitQuantity && UsePlaceOrderRuleSetting)
                {
                    item.Quantity = (long)TradeHelper.RegularLots(item.Quantity * item.MultipleValue);
                }

            }
        }

        protected void SetSelectedPlaceOrderNumIncrement()
        {
            int incrementalShares = 1;  //递增量
            int baseShares = 1;

            // Non-stock contracts use 1 for both lot sizes.
            if (CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                incrementalShares = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShares = CurrentCPEntity.NativeCodeProperty.baseShares;
            }
            IncrementalShares = incrementalShares;
            BaseShares = baseShares;

            //量
            if (SelectedPlaceOrderRuleType.IsVolume())
            {
                SelectedPlaceOrderNumIncrement = baseShares;
            }
            else if (SelectedPlaceOrderRuleType.IsLeverOrRadio())
            {
                SelectedPlaceOrderNumIncrement = 0.01M;
            }
            else
            {
                SelectedPlaceOrderNumIncrement = 1;
            }
        }

        protected bool ValidatePlaceOrder()
        {
            // Accounts are required unless a selected pattern has trading disabled.
            if (SelectPattern != null)
            {
                if (SelectPattern.EnableTrade)
                {
                    if (!EnsureSelectedTradeAccounts())
                        return false;
                }
            }
            else
            {
                if (!EnsureSelectedTradeAccounts())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 检查当前是否登录交易账户
        /// </summary>
        public bool ValidateTradeAccLogin()
        {
            // An empty account list opens the trade login and fails the check.
            if (TradeAccList.Count <= 0)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowTradeLogin();
                return false;
            }
            return true;
        }

        private bool EnsureSelectedTradeAccounts()
        {
            // Needs a login and at least one checked, enabled account; otherwise a message is
            // shown.
            if (!ValidateTradeAccLogin())
                return false;
            if (SelectedTradeAccounts.Count <= 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, string.Format("{0}", "请先选取交易账户"));
                return false;
            }
            return true;
        }

        private void LoadMultiple()
        {
            // Unlike CheckResetTradeAccPostionList, this assigns the multiple whether or not
            // UsePlaceOrderRuleSetting is on.
            foreach (var item in TradeAccPostionList)
            {
                item.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc);
            }
        }
        #endregion

        #region 下单委托持仓信息

        protected List<PlaceOrderEntity> rspPlaceOrderList;
        private bool isReleased;
        private bool isIgnoreHistory;
        private DelegateCommand modePlaceOrderCmd;

        BindingList<TradeAccPositionEntity> tradeAccPostionList;
        public BindingList<TradeAccPositionEntity> TradeAccPostionList
        {
            // Created on first read. It is also passed by reference to the position reads, which
            // may replace it without raising a change.
            get { return tradeAccPostionList ?? (tradeAccPostionList = new BindingList<TradeAccPositionEntity>()); }
            set { tradeAccPostionList = value; RaisePropertyChanged("TradeAccPostionList"); }
        }
        internal virtual void CheckAllTradeAccOrder(bool isCheckedAll)
        {
            // Checks or unchecks every row. Trading runs use only checked rows.
            foreach (var order in TradeAccPostionList)
            {
                order.IsChecked =  isCheckedAll;
            }
        }

        internal virtual void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        {
            foreach (var order in TradeAccPostionList)
            {
                // Leaves only rows equal to the given one checked, or none when there is no match.
                order.IsChecked = order.Equals(tradeAccPosition);
            }
        }
        #endregion
    }
}
