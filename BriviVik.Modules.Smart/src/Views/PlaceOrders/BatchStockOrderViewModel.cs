/*
 * Drives a batch stock order pane. It keeps a list of target rows, each a stock with a signed
 * weight, a share of the total weight, a base leverage, a market value and a lot count, plus
 * category rows that total those figures by CustomField1. Account, rule, weight and leverage
 * changes mostly end in UpdateTargetCpNormalWeight, which reaches CalcTargetCpOther to turn each
 * share into market value, leverage and rounded lots for the one selected account;
 * LoadTargetCodeTypeList then rebuilds or refreshes the category totals. IsUpdating guards against
 * nested recalculation, and CurrUpdateTargetCpe marks a row whose leverage a BaseLevel-mode pass
 * keeps. Placing orders clones the rows per selected account, builds orders, lets the position
 * service reshape them by batch type, adds templates and rule flags, and then either sends them or
 * shows a confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Smart.Interface;

using Microsoft.Practices.ServiceLocation;


using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;using DalnoTia.Modules.Trader.ViewModel;

using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;
using CyvaNix.Common;
using DevExpress.Mvvm.POCO;
using BasePlaceOrderViewModel = BriviVik.Modules.Smart.ViewModels.BasePlaceOrderViewModel;
namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// Derives from the shared place-order view model, which supplies TradeAccList,
    /// SelectedTradeAccounts and the rule type and value. The overrides below feed rule and account
    /// changes into the recalculations of this class.
    /// </summary>
    public class BatchStockOrderViewModel : BasePlaceOrderViewModel
    {
        /// <summary>
        /// Set while the list is being recalculated, so that changing the rule value does not start
        /// a second recalculation on top of it.
        /// </summary>
        public bool IsUpdating = false;

        /// <summary>
        /// The row whose BaseLever is being set directly. Base-leverage recalculation leaves this
        /// row's BaseLever unchanged.
        /// </summary>
        public TargetCpEntity CurrUpdateTargetCpe;

        /// <summary>
        /// Per-category algorithm templates, one entry per exchange-and-category GoodsKey.
        /// UpdateAlgoSettingsInfo rebuilds it from the current rows, the template dialog writes
        /// into it by index, and BatchPlaceOrderCmdExecute looks templates up by key when it builds
        /// orders.
        /// </summary>
        List<CAlgorithmTradeTemplateInfo> AlgorithmTradeTemplateInfos = new List<CAlgorithmTradeTemplateInfo>();

        /// <summary>
        /// The same view passed to the base constructor, kept under its batch-specific interface.
        /// Every use is null-checked, so the calculations still run without a view and only the
        /// refresh and dialog calls are skipped.
        /// </summary>
        private IBatchOrderView view;

        #region BindingProperty
 
        private bool? isToCodeType;

        public bool? IsToCodeType
        {
            get { return isToCodeType; }
            set
            {
                isToCodeType = value;
                base.RaisePropertyChanged("IsToCodeType");
            }
        }

        /// <summary>
        /// 是否锁定分类权重
        /// </summary>
        private bool isLockCodeType = false;

        /// <summary>
        /// Locking changes how a weight edit spreads: rows are rescaled within their own category
        /// while each category's normalized weight stays fixed. Adding, deleting, importing and
        /// leverage edits all clear the lock before they change the list.
        /// </summary>
        public bool IsLockCodeType
        {
            get { return isLockCodeType; }
            set
            {
                isLockCodeType = value;
                base.RaisePropertyChanged("IsLockCodeType");
                base.RaisePropertyChanged("IsNoLockCodeType");
            }
        }


        /// <summary>
        /// 是否没有锁定分类权重
        /// </summary>
        private bool isNoLockCodeType;

        /// <summary>
        /// Derived, not stored. Its change notification is raised by the IsLockCodeType setter, so
        /// bindings stay in step without a setter here.
        /// </summary>
        public bool IsNoLockCodeType
        {
            get { return !IsLockCodeType; }
        }

        /// <summary>
        /// 选择账户字段
        /// </summary>
        private TradeAccountEntity selectSigleTradeAcc;

        /// <summary>
        /// Picks the account whose benchmark balance, capital and multiple drive the rows on
        /// screen. The setter only stores the value and tells the view. It raises no change
        /// notification and does not recalculate, so the callers here follow it with
        /// UpdateCpByTradeAcc or a list reload.
        /// </summary>
        public TradeAccountEntity SelectSingleTradeAcc
        {
            get { return selectSigleTradeAcc; }
            set
            {
                selectSigleTradeAcc = value;
                if (view != null)
                {
                    view.SelectTradeAccount(value);
                }
            }
        }

        private BindingList<TargetCpEntity> targetCpList = new BindingList<TargetCpEntity>();

        /// <summary>
        /// The getter replaces a null field with an empty list, so the code below reads Count and
        /// iterates without null checks. Replacing the instance raises a change. Additions and
        /// removals are reported by the BindingList itself.
        /// </summary>
        public BindingList<TargetCpEntity> TargetCpList
        {
            get { return targetCpList ?? (targetCpList = new BindingList<TargetCpEntity>()); }
            set
            {
                targetCpList = value;
                RaisePropertyChanged("TargetCpList");
            }
        }

        private BindingList<TradeAccountEntity> singleTradeAccList;

        /// <summary>
        /// Holds clones of the accounts that are both checked and enabled in TradeAccList.
        /// LoadSingleTradeAccData replaces the whole list each time and then re-picks the selected
        /// account.
        /// </summary>
        public BindingList<TradeAccountEntity> SingleTradeAccList
        {
            get { return singleTradeAccList ?? (singleTradeAccList = new BindingList<TradeAccountEntity>()); }
            set
            {
                singleTradeAccList = value;
                RaisePropertyChanged("SingleTradeAccList");
            }
        }


        /// <summary>
        /// 目标分类
        /// </summary>
        private BindingList<TargetCodeTypeEntity> targetCodeTypeList = new BindingList<TargetCodeTypeEntity>();

        /// <summary>
        /// One row per distinct CustomField1 among the target rows, holding summed weights, shares,
        /// leverage and market value. LoadTargetCodeTypeList either rebuilds it or updates the
        /// existing row objects.
        /// </summary>
        public BindingList<TargetCodeTypeEntity> TargetCodeTypeList
        {
            get { return targetCodeTypeList; }
            set
            {
                targetCodeTypeList = value;
                RaisePropertyChanged("TargetCodeTypeList");
            }
        }

        private bool isReadOnly = true;

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                RaisePropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// 是否启用交易规则
        /// </summary>
        private bool enableTradeRule;

        public bool EnableTradeRule
        {
            get { return enableTradeRule; }
            set
            {
                enableTradeRule = value;
                RaisePropertyChanged("EnableTradeRule");
            }
        }

        private bool isEnableTemplate;

        public bool EnableTemplate
        {
            get { return isEnableTemplate; }
            set
            {
                // CheckTradeAccountRight returns true when some selected account lacks the
                // algorithm-trade right. The change is then refused, and the property is raised
                // again so the checkbox falls back.
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                    return;
                }
                isEnableTemplate = value;
                RaisePropertyChanged("EnableTemplate");
                RaisePropertyChanged("EnableUseAssistantSetting");
            }
        }

        private BatchOrderType selectedBatchOrderType = BatchOrderType.Open;

        public BatchOrderType SelectedBatchOrderType
        {
            get { return selectedBatchOrderType; }
            set
            {
                selectedBatchOrderType = value;
                RaisePropertyChanged("SelectedBatchOrderType");

                if (view != null)
                {
                    view.SetSelectedBatchOrderType(value);
                }
            }
        }


        /// <summary>
        /// Copied into every built order's detail and into the ImplementRule. The market-price rule
        /// and the market-price display row reset it to zero.
        /// </summary>
        private int priceOffset = 0;

        public int PriceOffset
        {
            get { return priceOffset; }
            set
            {
                priceOffset = value;
                RaisePropertyChanged("PriceOffset");
            }
        }

        private object stockPriceTypes = null;

        /// <summary>
        /// Built once and cached as anonymous Title/Value items: Title is the DescriptionAttribute
        /// text of each stock price type. Each returned enum member needs that attribute, because
        /// its Description is read without a null check.
        /// </summary>
        public object StockPriceTypes
        {
            get
            {
                if (stockPriceTypes == null)
                {
                    stockPriceTypes = PlaceOrderPriceTypeList.GetStockOrderPriceTypes(false)
                        .Cast<PlaceOrderPriceType>()
                        .Select(value => new { Title = (((DescriptionAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()),typeof(DescriptionAttribute))).Description), Value = value }).ToList();
                }

                return stockPriceTypes;
            }
        }
        #endregion


        #region Command
        DelegateCommand<TradeAccountEntity> selecteTradeAccCmd;

        public DelegateCommand<TradeAccountEntity> SelecteTradeAccCmd
        {
          get { return selecteTradeAccCmd ?? (selecteTradeAccCmd = new DelegateCommand<TradeAccountEntity>(SelecteTradeAccCmdExecute)); }
        }

        DelegateCommand autoWeightCJECmd;

        /// <summary>
        /// The three auto-weight commands differ only in the quote field they pass to
        /// AutoWeightByQuoteData: 1 for TurnOver, 2 for OpenCapital, 3 for their sum.
        /// </summary>
        public DelegateCommand AutoWeightCJECmd
        {
            get { return autoWeightCJECmd ?? (autoWeightCJECmd = new DelegateCommand(AutoWeightCJECmdExecute)); }
        }

        DelegateCommand autoWeightCCECmd;
        
        public DelegateCommand AutoWeightCCECmd
        {
            get { return autoWeightCCECmd ?? (autoWeightCCECmd = new DelegateCommand(AutoWeightCCECmdExecute)); }
        }

        DelegateCommand autoWeightCJECCECmd;

        public DelegateCommand AutoWeightCJECCECmd
        {
            get { return autoWeightCJECCECmd ?? (autoWeightCJECCECmd = new DelegateCommand(AutoWeightCJECCECmdExecute)); }
        }

        DelegateCommand templateSettingCommand;

        public DelegateCommand TemplateSettingCommand
        {
            get { return templateSettingCommand ?? (templateSettingCommand = new DelegateCommand(TemplateSettingCmdExecute)); }
        }

        DelegateCommand batchPlaceOrderCmd;

        /// <summary>
        /// Created lazily like the other commands. It runs the whole batch flow in
        /// BatchPlaceOrderCmdExecute, from validation to sending or showing the confirmation.
        /// </summary>
        public DelegateCommand BatchPlaceOrderCmd
        {
            get { return batchPlaceOrderCmd ?? (batchPlaceOrderCmd = new DelegateCommand(BatchPlaceOrderCmdExecute)); }
        }
        #endregion

        /// <summary>
        /// The base constructor receives the view too. This class keeps it as IBatchOrderView and
        /// marks the pane as the batch stock order pane through PlaceOrderPaneIndex.
        /// </summary>
        public BatchStockOrderViewModel(IBatchOrderView view) : base(view)
        {
            this.view = view;
            PlaceOrderPaneIndex = PlaceOrderPane.BatchStockOrder;
        }

        /// <summary>
        /// Order matters here. The base load runs first. The settings subscription is made before
        /// any data loads. The first recalculation in InitTargetCodeType runs only after settings,
        /// accounts and the empty target list exist.
        /// </summary>
        public override void InitOnLoad()
        {
            base.InitOnLoad();

            // Paired with the Unregister in Cleanup. RefreshChangeBench receives the id of the
            // changed setting.
            Messenger.Default.Register<string>(this, MessageIDs.RefreshSysSettings, RefreshChangeBench);
 
            LoadInitData();

            InitTargetCodeType();

        }

        void InitTargetCodeType()
        {
            // ChangePlaceOrderRuleType reads SelectedPlaceOrderRuleValue itself for the
            // calculation and returns at once if IsUpdating is already set.
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
        }


        private void LoadInitData()
        {
            // FixedAmount is the fallback rule. LoadSettings overrides it only with a saved
            // FixedAmount or UserDefRatio rule.
            SelectedPlaceOrderRuleType = ETraderVolumeRule.FixedAmount;
            LoadSettings();

            //初始化交易账号列表
            LoadTradeAccData();

            //设置交易账号
            var gangedMsg = GetGangedMsg();
            // Applies the account selection from the current linked message to TradeAccList.
            // LoadSingleTradeAccData below reads the IsChecked and IsEnabled flags, so it runs
            // after both the list load and this step.
            SetTradeAccounts(gangedMsg.TradeAccounts);

            //设置交易账号
            LoadSingleTradeAccData();

            // Called without codes, so the list starts empty. The recalculation inside still runs
            // and leaves an empty category list.
            LoadTargetCpList();
        }

        /// <summary>
        /// The saved rule is taken from the configured rule when the order-number type is
        /// RuleNumber, otherwise from the last used rule. In either case only FixedAmount or
        /// UserDefRatio replaces the current rule. Any other saved type leaves the rule and its
        /// value unchanged.
        /// </summary>
        private void LoadSettings()
        {
            IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;

            IsJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;

            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType == ETraderVolumeRule.FixedAmount
                    || SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType == ETraderVolumeRule.UserDefRatio)
                {
                    SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType;
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleValue;
                }
            }
            else
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType == ETraderVolumeRule.FixedAmount
                  || SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType == ETraderVolumeRule.UserDefRatio)
                {
                    SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType;
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue;
                }
            }
        }

        private void LoadTradeAccData()
        {
            // Only stock accounts are kept, ordered by TradeId. Each one is added as a clone
            // marked checked, so this pane's check state lives on its own copies.
            var tradeAccList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy((item) => item.TradeId).ToList();

            TradeAccList.Clear();
            foreach (var item in tradeAccList)
            {
                if (!item.IsStockAccount)
                    continue;
                var finItem = (TradeAccountEntity) item.Clone();
                finItem.IsChecked = true;
                TradeAccList.Add(finItem);
            }

            SetSelectedTradeAccount();
        }

        private void LoadSingleTradeAccData()
        {
            if (TradeAccList != null)
            {
                var singleTradeAccounList = new List<TradeAccountEntity>();
                foreach (var tradeAcc in TradeAccList)
                {
                    // An account must be both checked and enabled. Accounts disabled by
                    // SetTradeAccPermission are left out.
                    if (tradeAcc.IsChecked && tradeAcc.IsEnabled)
                    {
                        var item = (TradeAccountEntity) tradeAcc.Clone();
                        item.IsChecked = true;
                        singleTradeAccounList.Add(item);
                    }
                }
                SingleTradeAccList =new BindingList<TradeAccountEntity>(singleTradeAccounList);
            }

            // If no account qualifies, the selection becomes null. The row calculations then use a
            // zero benchmark balance and skip the capital-based values.
            SelectSingleTradeAcc = (SingleTradeAccList.Count > 0) ? SingleTradeAccList.FirstOrDefault() : null;
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            base.ReceiveGangedMsg(gangedMsg);
            // Only account-list messages are handled beyond what the base class does. They
            // re-apply the account selection.
            if (gangedMsg.GangedType == GangedType.TradeAccountList)
            {
                SetTradeAccounts(gangedMsg.TradeAccounts);
            }
        }

        protected override void ResetOrderPanePermission()
        {
            // Checks the batch-order permission over a snapshot of TradeAccList. The account
            // objects themselves are shared with the live list.
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), NativePrivilegeType.PTA_BATCHORDER);
        }

        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            // Enabled and checked move together, so an account without the batch-order privilege
            // is also unchecked.
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, NativePrivilegeType.PTA_BATCHORDER);
            tradeAcc.IsChecked = tradeAcc.IsEnabled;
        }

        /// <summary>
        /// 刷新变更基准
        /// </summary>
        /// <param name="fieldCode"></param>
        private void RefreshChangeBench(string fieldCode)
        {
            // Only the two benchmark setting ids trigger work. The recalculation runs for the
            // selected account with the current rule value and rebuilds the category list. It does
            // not set IsUpdating.
            if (fieldCode.Equals(MessageIDs.SettingIds.ChangeBenchmarkInterest) || fieldCode.Equals(MessageIDs.SettingIds.ChangeBenchmarkPrice))
            {
                UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, false, TargetTypeOpt.Weight);
            }
        }

        public void ReLoadCalcCodeType(BoCodeTypeItemMessage obj)
        {
            if (obj == null) return;
            var action = obj.Action;
            // Only Add actions change the list. With IsDefWeight, AddDefineWeight restarts all
            // rows at equal ±1 weights; otherwise AddCpToListNew applies the leverage each BoCP
            // carries. Focus returns to the view for any non-null message.
            if (action == MsgAction.Add)
            {
                if (obj.IsDefWeight)
                {
                    AddDefineWeight(obj.BoCpList);
                }
                else
                {
                    AddCpToListNew(obj.BoCpList);
                }
            }

            if (view != null)
            {
                view.FocuseToView();
            }
        }

        public void InsertGoods(NativeCodeID codeID)
        {
            IsLockCodeType = false;
            var codeIDList = new List<BoCP>();
            // The single code is wrapped as a BoCP with only BoCodeID set. GetTargetCpList gives
            // it weight -1 only when its BaseLevel is negative.
            codeIDList.Add(new BoCP() { BoCodeID = codeID });
            AddDefineWeight(codeIDList);
        }

        /// <summary>
        /// Rebuilds the per-category template list. The event arguments are not used.
        /// </summary>
        private void TargetCpListChanged(object sender, EventArgs e)
        {
            UpdateAlgoSettingsInfo();
        }

        private void UpdateAlgoSettingsInfo()
        {
            // Templates found earlier are kept per category, so settings chosen in the template
            // dialog survive a rebuild.
            var prveAlgorithmTradeTemplateInfo = new List<CAlgorithmTradeTemplateInfo>(AlgorithmTradeTemplateInfos);

            AlgorithmTradeTemplateInfos.Clear();
            foreach (var targetCpEntity in TargetCpList)
            {
                // Each row's code maps to its exchange and category. That pair becomes the
                // GoodsKey under which templates are stored here and matched again at order time.
                NativeCategoryID allCatagoryID = new NativeCategoryID();
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(
                    new GoodsKey(targetCpEntity.CodeID),
                    ref allCatagoryID);

                var targetCategory = GoodsKey.GetGoodsEx(allCatagoryID.ExchangeID, allCatagoryID.CategoryCode);
                var orginalItem =
                    prveAlgorithmTradeTemplateInfo.FirstOrDefault(x => x.Goods == targetCategory);
                if (orginalItem != null && orginalItem.AlgorithmTradeTemplate != null)
                {
                    // Several stocks may share one category. Each category is added only once.
                    if (
                        !AlgorithmTradeTemplateInfos.Exists(
                            x => x.Goods == targetCategory))
                    {
                        AlgorithmTradeTemplateInfos.Add(orginalItem);
                    }
                }
                else
                {
                    // A category with no template found is not added, so TemplateSettingCmdExecute
                    // and BatchPlaceOrderCmdExecute treat it as missing.
                    var cAlgorithmTradeTemplate =
                        CAlgorithmTradeHelper.Instance.GetAlgorithmTradeTemplate(
                            targetCategory);
                    if (cAlgorithmTradeTemplate != null)
                    {
                        AlgorithmTradeTemplateInfos.Add(
                            new CAlgorithmTradeTemplateInfo(targetCategory,
                                cAlgorithmTradeTemplate));
                        // Adding the new template to the previous list too lets later rows of the
                        // same category reuse it, instead of looking it up again.
                        prveAlgorithmTradeTemplateInfo.Add(
                            new CAlgorithmTradeTemplateInfo(targetCategory,
                                cAlgorithmTradeTemplate));
                    }
                }
            }
        }

        public void DelCpWithoutMsg(List<NativeCodeID> codeIDList)
        {
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            // DelFromList also clears the lock and hands the removed share to the remaining rows.
            // This wrapper adds only the empty-list reset.
            DelFromList(codeIDList);

            if (TargetCpList.Count == 0)
            {
                // With an empty list the rule value is reset to a multiple of 1.
                ChangePlaceOrderVal(1, true);
            }
        }

        public void LoadTargetCpList(List<NativeCodeID> codeIDList = null)
        {
            // Each code starts at weight 1. The overload for codes fills no CustomField1, so the
            // category lookup happens in the loop below.
            var originalTargetCpList = GetTargetCpList(codeIDList);

            TargetCpList.Clear();
            foreach (var item in originalTargetCpList)
            {
                var customType = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(item.CodeID.id);
                if (customType != null)
                {
                    item.CustomField1 = customType.CustomField1;
                }
                TargetCpList.Add(item);
            }

            // Recalculates every row for the selected account and rebuilds the categories.
            // Example: three codes at weight 1 each get NormalizedWeight 1/3.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        /// <summary>
        /// A null list returns an empty list instead of null. CustomField1 is left for the caller
        /// to fill.
        /// </summary>
        public List<TargetCpEntity> GetTargetCpList(List<NativeCodeID> codeIDList)
        {
            var targetCpList = new List<TargetCpEntity>();
            if (codeIDList == null)
            {
                return targetCpList;
            }

            foreach (var codeID in codeIDList)
            {
                var item = new TargetCpEntity();
                item.CodeID = codeID;
                item.Weight = 1;
                targetCpList.Add(item);
            }

            return targetCpList;
        }

        public List<TargetCpEntity> GetTargetCpList(List<BoCP> boCpList)
        {
            var targetCpList = new List<TargetCpEntity>();
            if (boCpList == null)
            {
                return targetCpList;
            }

            foreach (var boCp in boCpList)
            {
                var item = new TargetCpEntity();
                item.CodeID = boCp.BoCodeID;
                // Only the sign of BaseLevel is used: a negative value gives weight -1, zero or
                // positive gives +1. Example: BaseLevel -0.3 gives -1 and 0.5 gives 1. Unlike
                // AddCpToListNew, the leverage value itself is not kept.
                item.Weight = (boCp.BaseLevel < 0 ? -1 : 1);

                var customType = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(item.CodeID.id);
                if (customType != null)
                {
                    item.CustomField1 = customType.CustomField1;
                }

                targetCpList.Add(item);
            }

            return targetCpList;
        }

        /// <summary>
        /// 更新权重
        /// </summary>
        /// <param name="tradeAcc"></param>
        private void UpdateCpByTradeAcc(TradeAccountEntity tradeAcc)
        {
            // IsUpdating stops ChangePlaceOrderRuleType from running again while weights are being
            // recalculated.
            IsUpdating = true;
            // Weights stay as they are. Shares, market value, leverage and lots are recomputed
            // from the existing Weight values for tradeAcc.
            UpdateTargetCpNormalWeight(TargetCpList, tradeAcc, SelectedPlaceOrderRuleValue, false, TargetTypeOpt.Weight);
            LoadTargetCodeTypeList();
            IsUpdating = false;
        }

        /// <summary>
        /// isUpdate false builds new category rows from the target rows and replaces the list
        /// contents. isUpdate true zeroes and refills the existing objects. Categories match on
        /// CustomField1 with ==. Either mode ends by asking the view to refresh its category
        /// summary.
        /// </summary>
        private void LoadTargetCodeTypeList(bool isUpdate = false)
        {
            if (isUpdate)
            {
                if (TargetCodeTypeList != null)
                {
                    foreach (var item in TargetCodeTypeList)
                    {
                        // The existing category rows are set to zero and summed again, so the
                        // bound objects stay in place.
                        item.Weight = 0;
                        item.NormalizedWeight = 0;
                        item.BaseLever = 0;
                        item.Lever = 0;
                        item.MarketValue = 0;
                    }

                    var tempTargetCodeTypeList = TargetCodeTypeList.ToList();
                    // In this mode a row whose category is not already listed is skipped, and a
                    // category whose rows are gone stays at zero. Only a rebuild adds or drops
                    // category rows.
                    foreach (var targetCp in TargetCpList)
                    {
                        var finItem =
                            tempTargetCodeTypeList.Find(it => it.CustomField1 == targetCp.CustomField1);
                        if (finItem != null)
                        {
                            // Weight, BaseLever and Lever are summed as absolute values, so long
                            // and short rows add up. Example: weights 1 and -2 give category
                            // weight 3.
                            finItem.Weight += Math.Abs(targetCp.Weight);
                            finItem.NormalizedWeight += targetCp.NormalizedWeight;
                            finItem.BaseLever += Math.Abs(targetCp.BaseLever);
                            finItem.Lever += Math.Abs(targetCp.Lever);
                            finItem.MarketValue += targetCp.MarketValue;
                        }
                    }
                }
            }
            else
            {
                var tempTargetCodeTypeList = new List<TargetCodeTypeEntity>();
                foreach (var targetCp in TargetCpList)
                {
                    // A linear lookup per row. The row's figures are added to the first category
                    // row with the same CustomField1.
                    var matchedItems = tempTargetCodeTypeList.Where(it => it.CustomField1 == targetCp.CustomField1);
                    TargetCodeTypeEntity item = null;
                    if (matchedItems != null && matchedItems.Count() > 0)
                    {
                        item = matchedItems.FirstOrDefault();
                    }
                    if (item != null)
                    {
                        item.Weight += Math.Abs(targetCp.Weight);
                        item.NormalizedWeight += targetCp.NormalizedWeight;
                        item.BaseLever += Math.Abs(targetCp.BaseLever);
                        item.Lever += Math.Abs(targetCp.Lever);
                        item.MarketValue += targetCp.MarketValue;
                    }
                    else
                    {
                        var itemNew = new TargetCodeTypeEntity();
                        itemNew.CustomField1 = targetCp.CustomField1;
                        itemNew.Weight = Math.Abs(targetCp.Weight);
                        itemNew.NormalizedWeight = targetCp.NormalizedWeight;
                        itemNew.BaseLever = Math.Abs(targetCp.BaseLever);
                        itemNew.Lever = Math.Abs(targetCp.Lever);
                        itemNew.MarketValue = targetCp.MarketValue;

                        tempTargetCodeTypeList.Add(itemNew);
                    }
                }

                // List events are paused during the rebuild, then raised once by ResetBindings.
                TargetCodeTypeList.RaiseListChangedEvents = false;
                TargetCodeTypeList.Clear();
                foreach (var targetCodeType in tempTargetCodeTypeList)
                {
                    TargetCodeTypeList.Add(targetCodeType);
                }
                TargetCodeTypeList.RaiseListChangedEvents = true;
                TargetCodeTypeList.ResetBindings();
                tempTargetCodeTypeList.Clear();
            }

            UpdateTargetCodeTypeSummaries(TargetCodeTypeList);
        }

        /// <summary>
        /// 添加合约到下单列表
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddCpToList(List<NativeCodeID> codeIDList, bool isDefWeight = false)
        {
            if (codeIDList == null || TradeAccList == null)
            {
                return;
            }

            // Held across every per-row calculation below and cleared only once all rows are
            // placed.
            IsUpdating = true;

            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            var calcTargetCpList = new List<TargetCpEntity>();
            // Duplicates and stocks already in the list are skipped.
            var codeIDListNew = codeIDList.Distinct().ToList();
            foreach (var codeId in codeIDListNew)
            {
                // Codes already in the list are skipped, so they keep their current weight and
                // leverage.
                if (TargetCpList.Any(it => it.CodeID.Equals(codeId)))
                {
                    continue;
                }

                var item = new TargetCpEntity();
                item.CodeID = codeId;

                var customType = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(codeId.id);
                if (customType != null)
                {
                    item.CustomField1 = customType.CustomField1;
                }
                // Without isDefWeight, Weight is left at its default until the leverage pass
                // derives it.
                if (isDefWeight)
                {
                    item.Weight = 1;
                }
                // The row is added before any calculation, so the totals computed below already
                // include it.
                TargetCpList.Add(item);

                calcTargetCpList.Add(item);
            }
            if (isDefWeight)
            {
                // Each new row goes through ChangeTargetCpWeight with old value 0. The lock is
                // cleared above, so every call recalculates the whole list, once per new row.
                CalcTargetCpWeightByCodeIDList(calcTargetCpList);
            }
            else
            {
                // Without a given weight, a new row's leverage starts at its average net position
                // leverage across the accounts that hold it.
                CalcTargetCpBaseLeverByCodeIDList(calcTargetCpList, codeIDListNew);
            }

            // Categories are rebuilt once, after all new rows are placed.
            LoadTargetCodeTypeList();

            IsUpdating = false;
        }

        /// <summary>
        /// 添加合约到下单列表(windows下预览器送过来的用于批量下单一系列的合约，有基本杠杆值(开仓杠杆值))(发身份变更是添加)
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddCpToListNew(List<BoCP> codeIDList)
        {
            if (codeIDList == null || TradeAccList == null)
            {
                return;
            }

            IsUpdating = true;

            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            var calcTargetCpList = new List<TargetCpEntity>();
            var codeIDListNew = codeIDList.Distinct().ToList();

            // First pass: stocks already listed have their leverage set to zero and the rest
            // rebalanced, before the new values are applied.
            foreach (var it in codeIDListNew)
            {
                // First pass. An existing row's leverage is zeroed, and ChangeTargetCpBaseLever
                // takes it out of the totals, scaling the rule value by others / (others + |old|).
                // Example: others 0.6 and old 0.4 give a factor of 0.6.
                var itemList = TargetCpList.Where(item => item.CodeID.Equals(it.BoCodeID));
                if (itemList.Count() > 0)
                {
                    var item = itemList.FirstOrDefault();
                    var baseLever = item.BaseLever;
                    item.BaseLever = 0;
                    ChangeTargetCpBaseLever(item, baseLever);
                }
            }

            foreach (var it in codeIDListNew)
            {
                var item = new TargetCpEntity();
                item.CodeID = it.BoCodeID;
                var customType =
                    DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(
                        it.BoCodeID.id);
                if (customType != null)
                {
                    item.CustomField1 = customType.CustomField1;
                }

                // Matching is by BoCodeID, and only the first matching row is used.
                var itemList = TargetCpList.Where(tmp => tmp.CodeID.Equals(it.BoCodeID));
                if (itemList.Count() > 0)
                {
                    // An existing row is cloned, so the new BaseLever is staged on a copy and
                    // written in the loop below.
                    item = itemList.FirstOrDefault().Clone() as TargetCpEntity;
                }
                else
                {
                    // The list receives a clone made before BaseLever is set. A new row therefore
                    // enters with its default leverage and gets the incoming value only in the
                    // loop below.
                    TargetCpList.Add(item.Clone() as TargetCpEntity);
                }
                // BaseLevel is stored as given, sign included. ChangeTargetCpBaseLever later uses
                // its sign for direction and its absolute value for shares.
                item.BaseLever = it.BaseLevel;
                calcTargetCpList.Add(item);
            }

            // Every row, incoming or not, passes through ChangeTargetCpBaseLever with its own
            // prior leverage, one after another. Rows outside the batch keep their BaseLever, but
            // shares, weights and the rule value are derived again on each pass.
            foreach (var cp in TargetCpList)
            {
                var orignalBaseLever = cp.BaseLever;
                // CurrUpdateTargetCpe is not reset after the loop. It keeps pointing at the last
                // row for any later BaseLevel-mode recalculation.
                CurrUpdateTargetCpe = cp;

                var matching = calcTargetCpList.Where(it => it.CodeID.Equals(cp.CodeID));
                if (matching != null && matching.Count() > 0) {
                    // The incoming BaseLever is written to the live row before the rebalance.
                    // CurrUpdateTargetCpe marks this row so CalcTargetCpOther keeps its value.
                    CurrUpdateTargetCpe.BaseLever = matching.FirstOrDefault().BaseLever;
                }

                // The rule value scales by (others + |new|) / (others + |old|). Example: a new row
                // with default leverage 0 and incoming 0.4, next to others totalling 0.8, gives a
                // factor of 1.5.
                ChangeTargetCpBaseLever(cp, orignalBaseLever);
            }

            LoadTargetCodeTypeList();
            IsUpdating = false;
        }

        /// <summary>
        /// 添加定义权重合约
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddDefineWeight(List<BoCP> codeIDList)
        {
            if (codeIDList == null || codeIDList.Count <= 0)
            {
                return;
            }

            IsUpdating = true;

            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            // Incoming rows are ±1 by the sign of their BaseLevel. Their leverage values are
            // dropped.
            var calcTargetCpList = GetTargetCpList(codeIDList);
            foreach (var item in TargetCpList)
            {
                // Existing rows are reset to ±1 by their direction, so the whole list starts from
                // equal weights.
                item.Weight = (item.Direct == WeightDirect.Long) ? 1 : -1;
            }

            foreach (var appendCp in calcTargetCpList)
            {
                var matching = TargetCpList.Where(it => it.CodeID.Equals(appendCp.CodeID));
                if (matching != null && matching.Count() > 0)
                {
                    // An existing row takes the incoming ±1, which can flip its direction. A new
                    // row is appended with its CustomField1 already filled.
                    matching.FirstOrDefault().Weight = appendCp.Weight;
                }
                else
                {
                    TargetCpList.Add(appendCp);
                }
            }

            // One full recalculation turns the ±1 weights into equal shares. Example: four rows
            // each get NormalizedWeight 0.25 and the same market value.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);

            IsUpdating = false;
        }

        private void CalcTargetCpWeightByCodeIDList(List<TargetCpEntity> calcTargetCpList)
        {
            if (calcTargetCpList == null || calcTargetCpList.Count <= 0)
            {
                return;
            }

            foreach (var item in calcTargetCpList)
            {
                // The weight set in AddCpToList is already on the row. The old value 0 matters
                // only if the lock check rejects the edit and rolls the weight back.
                ChangeTargetCpWeight(item, 0);
            }
            
        }

        private void CalcTargetCpBaseLeverByCodeIDList(List<TargetCpEntity> calcTargetCpList, List<NativeCodeID> codeIDList)
        {
            if (calcTargetCpList == null || calcTargetCpList.Count <= 0 || TradeAccList == null)
            {
                return;
            }

            var tradeAccInfoList = TradeAccList.Select(it => it.GetTradeAccount()).ToList();
            // Positions are requested for every account in TradeAccList, checked or not. They
            // cover all codes passed in, including codes skipped earlier as already listed.
            var psList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(tradeAccInfoList, codeIDList, false);

            foreach (var item in calcTargetCpList)
            {
               var psListTemp = new List<PositionSizeEntity>();
               foreach (var ps in psList)
               {
                   if (ps.CodeID.Equals(item.CodeID))
                   {
                       psListTemp.Add(ps);
                   }
               }

                double sumPsNetLever = 0;
                // Dividing by the number of distinct accounts averages the net leverage. count
                // stays 1 when nobody holds the stock.
                double count = 1;

                sumPsNetLever = psListTemp.Sum(it => it.NetLever);
              
                // Accounts are counted from each position's tradeAcc after Distinct, so several
                // positions in one account count once.
                var tradeAccountIdList = psListTemp.Select(it => it.GetPositionSizeInfo().tradeAcc).Distinct().ToList();
                if (tradeAccountIdList.Count > 0)
                {
                    count = tradeAccountIdList.Count;
                }

                // Example: two accounts holding net leverage 0.4 and 0.2 give 0.3. No position
                // gives 0.
                item.BaseLever = sumPsNetLever / count;
                // Old value 0 counts the row's leverage as new on top of the others, scaling the
                // rule value by (others + |new|) / others.
                ChangeTargetCpBaseLever(item, 0);
            }
        }

        /// <summary>
        /// 删除合约对应的行
        /// </summary>
        /// <param name="codeIDList"></param>
        public void DelFromList(IList<NativeCodeID> codeIDList)
        {
            if (codeIDList == null)
            {
                return;
            }

            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            var removedTargetCpList = new List<TargetCpEntity>();
            foreach (var codeID in codeIDList)
            {
                // A code with an empty code string also matches rows whose Code is empty.
                var matching = TargetCpList.Where(it => it.CodeID.Equals(codeID) || (string.IsNullOrEmpty(codeID.code) && it.Code == codeID.code));

                if (matching == null || matching.Count() == 0)
                {
                    continue;
                }

                // Only the first matching row is removed per code. Removed rows are collected so
                // their shares can be totalled.
                var finItem = matching.FirstOrDefault();
                removedTargetCpList.Add(finItem);           
                TargetCpList.Remove(finItem);    
            }
            var normalizedWeightSum = removedTargetCpList.Sum(it => it.NormalizedWeight);
            var targetCpNormalizedWeightSum = TargetCpList.Sum(it => it.NormalizedWeight);
          
            foreach (var item in TargetCpList)
            {
                var normalizedWeight = 0d;
                // If the remaining shares sum to zero, nothing is redistributed and each remaining
                // row keeps share 0.
                if (!ClientUtils.EqualsZero(targetCpNormalizedWeightSum))
                {
                    normalizedWeight = item.NormalizedWeight / targetCpNormalizedWeightSum;
                }
                // Removed weight is shared out to the remaining rows in proportion. Example:
                // removing 0.2 where the others hold 0.5 and 0.3 gives 0.625 and 0.375.
                item.NormalizedWeight += normalizedWeight * normalizedWeightSum;
                // The default opt is Weight, so BaseLever is recomputed for every remaining row
                // while Weight itself stays as it was.
                CalcTargetCpOther(item, this.SelectSingleTradeAcc, SelectedPlaceOrderRuleValue);
            }

            // The view's row summary is refreshed before the categories are rebuilt from the
            // updated rows.
            UpdateTargetCpSummaries(this.TargetCpList);
            LoadTargetCodeTypeList();
        }

        /// <summary>
        /// 是否使用交易账号的基准总资产
        /// </summary>
        public void ChangeUsePlaceOrderRuleSetting()
        {
            IsUpdating = true;

            // GetMultiple now returns a different multiple, so market value, leverage and lots are
            // recomputed for every row. This runs under IsUpdating like the other full
            // recalculations.
            UpdateTargetCpNormalWeight(this.TargetCpList, this.SelectSingleTradeAcc, this.SelectedPlaceOrderRuleValue, false, TargetTypeOpt.Weight);
            IsUpdating = false;
        }

        protected override void SetUsePlaceOrderRuleSetting(bool usePlaceOrderRuleSetting)
        {
            // The base stores the flag first, so GetMultiple sees the new value during the
            // recalculation.
            base.SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            ChangeUsePlaceOrderRuleSetting();
        }

        /// <summary>
        /// 修改交易额规则
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            base.SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
            if (view != null)
            {
                // The view's input mask changes before the value is converted and the rows are
                // recalculated.
                view.ChangedPorSpinEditMask();
            }
            // Converts between amount and ratio with the selected account's benchmark balance. The
            // conversion happens only if LastSelectedPlaceOrderRuleType differs from the new type.
            CalcdPlaceOrderRuleValues(SelectSingleTradeAcc, SelectedPlaceOrderRuleType , SelectedPlaceOrderRuleValue);
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
            if (view != null)
            {
                view.SetPlaceOrderRuleType(selectedPlaceOrderRuleType);
            }
            // Unit is raised last, so bindings re-read it for the new rule type.
            RaisePropertyChanged("Unit");
        }

        public void ChangePlaceOrderRuleType(ETraderVolumeRule placeOrderRuleType, double val)
        {
            if (IsUpdating)
            {
                return;
            }

            IsUpdating = true;

            // Neither argument reaches the recalculation. It uses SelectedPlaceOrderRuleValue and
            // the current rule type.
            UpdateTargetCpNormalWeight(this.TargetCpList, this.SelectSingleTradeAcc, this.SelectedPlaceOrderRuleValue, false, TargetTypeOpt.Weight);
            IsUpdating = false;
        }

        /// <summary>
        /// 更改合约权重
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="oldValue"></param>
        public void ChangeTargetCpWeight(TargetCpEntity upDateTargetCp, double oldValue)
        {
            // Stays null when the lock is off. ChangeTargetCpWeightByOptEnum then ignores it and
            // recalculates the whole list.
            IEnumerable<TargetCpEntity> upTargetCpList = null;
            if (IsLockCodeType)
            {
                upTargetCpList =TargetCpList.Where(it => it.CustomField1 == upDateTargetCp.CustomField1);
                // IsPassValidated judges the category as a whole, not the edited row alone.
                if (!IsPassValidated(upTargetCpList.ToList(), upDateTargetCp))
                {
                    upDateTargetCp.Weight = oldValue;
                    // With the category weights locked, a row whose category holds no weight
                    // cannot be reweighted, so the edit is rolled back to the old value and the
                    // user is asked to unlock first.
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请取消锁定分类权重后重试！");
                    return;
                }


            }

            // Weight edits are passed on as Lever, not Weight, so CalcTargetCpOther recomputes
            // BaseLever for every row from the new market value.
            ChangeTargetCpWeightByOptEnum(upDateTargetCp, upTargetCpList, TargetTypeOpt.BaseLevel);
        }

        /// <summary>
        /// 更新权重基于枚举类型
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="upTargetCpList"></param>
        /// <param name="opt"></param>
        private void ChangeTargetCpWeightByOptEnum(TargetCpEntity upDateTargetCp, IEnumerable<TargetCpEntity> upTargetCpList, TargetTypeOpt opt = TargetTypeOpt.Weight)
        {
            if (!IsLockCodeType)
            {
                UpdateTargetCpNormalWeight(this.TargetCpList, this.SelectSingleTradeAcc, this.SelectedPlaceOrderRuleValue, false, opt);
            }
                //更新锁定分类的权重
            else
            {
                // Locked path. The category row's NormalizedWeight is held fixed and shared among
                // its rows by |Weight|. Example: category share 0.6 and row weights 1 and -2 give
                // shares 0.2 and 0.4.
                var upTargetCodeTypeList = TargetCodeTypeList.Where(it => it.CustomField1 == upDateTargetCp.CustomField1);

                // Returns without any recalculation if the category row or the row list is
                // missing.
                if (upTargetCodeTypeList == null || upTargetCodeTypeList.Count() <= 0 || upTargetCpList == null)
                {
                    return;
                }

                var upTargetCodeType = upTargetCodeTypeList.FirstOrDefault();
                //更改同类下合约的权重
                double upTargetCpWeightSum = upTargetCpList.Sum(it => Math.Abs(it.Weight));
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 == upTargetCodeType.CustomField1)
                    {
                        //更新标准化权重
                        item.NormalizedWeight = (Math.Abs(item.Weight) / upTargetCpWeightSum) * upTargetCodeType.NormalizedWeight;
                        // Recomputed with the caller's opt. Rows of other categories keep their
                        // shares and only have their Weight rescaled below.
                        CalcTargetCpOther(item, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, opt);
                    }
                }
                //更改其它合约的权重
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 == upTargetCodeType.CustomField1)
                    {
                        continue;
                    }
                    // The edited row is the scale between NormalizedWeight and Weight. Rows in
                    // other categories get Weight = NormalizedWeight * |edited Weight| / edited
                    // NormalizedWeight, keeping their sign. If the edited row's weight or
                    // normalized weight is zero, they are left as they are.
                    if (!ClientUtils.EqualsZero(upDateTargetCp.NormalizedWeight) && !ClientUtils.EqualsZero(upDateTargetCp.Weight))
                    {
                        int mul = GetMul(item.Weight);
                        // Example: the edited row has weight 2 and share 0.4. Another row with
                        // share 0.3 and weight -1 becomes 0.3 * 2 / 0.4 * -1 = -1.5. mul is read
                        // before the overwrite, so the sign survives.
                        item.Weight = (item.NormalizedWeight * Math.Abs(upDateTargetCp.Weight) / upDateTargetCp.NormalizedWeight) * mul;
                    }
                }

                UpdateTargetCpSummaries(TargetCpList);
                // The category list is refreshed in place (isUpdate = true), so the category rows
                // the user has locked stay the same objects.
                LoadTargetCodeTypeList(true);
            }
        }

        /// <summary>
        /// 更改合约目标杠杆
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="oldValue"></param>
        public void ChangeTargetCpBaseLever(TargetCpEntity upDateTargetCp, double oldValue)
        {
            // Leverage edits always act on the whole list, so the category lock is dropped first.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }
            var weightSum = 0d;
            var deltaMinTargetCpLever = 0d;
            var deltaSumTargetCpLever = 0d;
            var benchmarkAndMulWeight = 0d;
            if (TargetCpList != null)
            {
                // The sum of |BaseLever| over all other rows. It decides both the new normalized
                // weights and how far the rule value is scaled.
                benchmarkAndMulWeight =
                    TargetCpList.Where(it => !it.CodeID.Equals(upDateTargetCp.CodeID))
                        .Sum(it => Math.Abs(it.BaseLever));
                // weightSum is the leverage total before the edit, and deltaMinTargetCpLever the
                // total after it. Their ratio scales the rule value further down.
                weightSum = benchmarkAndMulWeight + Math.Abs(oldValue);
                deltaMinTargetCpLever = benchmarkAndMulWeight + Math.Abs(upDateTargetCp.BaseLever);
                
                foreach (var targetCp in TargetCpList)
                {
                    // NormalizedWeight is each row's share of the new total |BaseLever|. Example:
                    // levers 0.2, 0.3 and 0.5 give 0.2, 0.3 and 0.5.
                    targetCp.NormalizedWeight = !ClientUtils.EqualsZero(deltaMinTargetCpLever)
                        ? Math.Abs(targetCp.BaseLever)/deltaMinTargetCpLever
                        : 0;
                }

                var targetCpsNotEqualsZeroNormalizedWeight = TargetCpList.Where(it => !ClientUtils.EqualsZero(it.NormalizedWeight));
                if (targetCpsNotEqualsZeroNormalizedWeight.Count() > 0)
                {
                    // The smallest non-zero share becomes the divisor, so the smallest row gets
                    // weight ±1 and the others get multiples of it. Example: shares 0.2, 0.3 and
                    // 0.5 give weights 1, 1.5 and 2.5.
                    deltaSumTargetCpLever =
                        targetCpsNotEqualsZeroNormalizedWeight.Min(it1 => Math.Abs(it1.NormalizedWeight));
                }
                foreach (var targetCp in TargetCpList)
                {
                    // Rows with zero share get weight 0. If no row has a share, every weight is 0.
                    var normalizedsWeight = !ClientUtils.EqualsZero(deltaSumTargetCpLever) ? (targetCp.NormalizedWeight/deltaSumTargetCpLever) : 0;
                    // Unlike GetMul, a BaseLever of exactly zero counts as a sell here.
                    var mul = (targetCp.BaseLever > 0) ? 1 : -1;
                    targetCp.Weight = normalizedsWeight*mul;
                }
               
            }
            // Only the edited row's category is passed on. The lock was just cleared, so
            // ChangeTargetCpWeightByOptEnum ignores this list and recalculates all rows.
            var targetCpSUM = TargetCpList.Where(it => it.CustomField1 == upDateTargetCp.CustomField1);
            var deltaFlag = false;
            double placeOrderRuleVal = 1;

            // With a single row, no other leverage, or a zero rule value, there is nothing to
            // scale from. The rule value is then set outright from the edited row's leverage
            // divided by the account multiple.
            if (TargetCpList.Count == 1 || ClientUtils.EqualsZero(benchmarkAndMulWeight) ||
                ClientUtils.EqualsZero(SelectedPlaceOrderRuleValue))
            {
                deltaFlag = true;
                var multiple = GetMultiple(SelectSingleTradeAcc);
                // Example: BaseLever -0.8 with multiple 2 gives 0.4. ChangePlaceOrderVal then sets
                // it outright as the ratio, or, for FixedAmount, converts it through the benchmark
                // balance.
                placeOrderRuleVal = (!ClientUtils.EqualsZero(multiple))
                    ? Math.Abs(upDateTargetCp.BaseLever)/multiple
                    : 0;
            }
              
            else if (!ClientUtils.EqualsZero(weightSum))
            {
                // Scales the rule value by new total / old total leverage. Example: old total 1.0
                // and new total 1.2 multiply the capital by 1.2.
                placeOrderRuleVal =  deltaMinTargetCpLever/ weightSum;
            }
            
            // The rule value changes before the recalculation, so the market values below already
            // use it.
            ChangePlaceOrderVal(placeOrderRuleVal, deltaFlag);
            // The recalculation derives NormalizedWeight again from |Weight|, which reproduces the
            // shares computed above: weights 1, 1.5 and 2.5 sum to 5 and give 0.2, 0.3 and 0.5.
            ChangeTargetCpWeightByOptEnum(upDateTargetCp, targetCpSUM, TargetTypeOpt.BaseLevel);
        }

        /// <summary>
        /// 修改合约交易规则值
        /// </summary>
        /// <param name="multiple"></param>
        /// <param name="isValue"></param>
        public void ChangePlaceOrderVal(double multiple, bool isValue)
        {
            // isValue sets the rule value outright (for Capital it is converted through the
            // benchmark balance). Otherwise multiple is a factor applied to the current value.
            if (isValue)
            {
                // Rule types other than FixedAmount and UserDefRatio leave the value unchanged.
                switch (SelectedPlaceOrderRuleType)
                {
                    case ETraderVolumeRule.FixedAmount:
                        // Goes through CalcdPlaceOrderRuleValues, which does nothing when the last
                        // rule type equals Capital. In that case the value here is ignored.
                        CalcdPlaceOrderRuleValues(SelectSingleTradeAcc, SelectedPlaceOrderRuleType, multiple);
                        break;
                    case ETraderVolumeRule.UserDefRatio:
                        SelectedPlaceOrderRuleValue = multiple;
                        break;
                }
            }
            else
            {
                // Example: rule value 1,000,000 with multiple 1.2 becomes 1,200,000. As a ratio,
                // 0.5 becomes 0.6.
                SelectedPlaceOrderRuleValue *= multiple;
            }
        }


        /// <summary>
        /// 计算交易额的值
        /// </summary>
        /// <param name="tradeAcc"></param>
        /// <param name="placeOrderRuleType"></param>
        /// <param name="placeOrderRuleTypeVal">倍数</param>
        private void CalcdPlaceOrderRuleValues(TradeAccountEntity tradeAcc, ETraderVolumeRule placeOrderRuleType,
                                               double placeOrderRuleTypeVal)
        {
            // The conversion runs only when the rule type actually changes, so the same value is
            // not converted twice.
            if (tradeAcc == null || LastSelectedPlaceOrderRuleType == placeOrderRuleType )
            {
                return;
            }

            var benchmarkBalance = TradeHelper.GetBenchmarkBalance(tradeAcc.GetTradeAccount());
            switch (placeOrderRuleType)
            {
                //下单资金
                case ETraderVolumeRule.FixedAmount:
                    // For Capital the value is a multiple of the benchmark balance. Example: ratio
                    // 0.5 on a balance of 1,000,000 gives 500,000.
                    SelectedPlaceOrderRuleValue = placeOrderRuleTypeVal * benchmarkBalance;
                    break;

                    //下单比例
                case ETraderVolumeRule.UserDefRatio:
                    // A zero benchmark balance would divide by zero, so the value is kept
                    // unconverted.
                    if (NormalCommon.IsZero(benchmarkBalance,1e-6) )
                    {
                        SelectedPlaceOrderRuleValue = placeOrderRuleTypeVal;
                    }
                    else
                    {
                        // Example: an amount of 500,000 on a balance of 2,000,000 gives ratio
                        // 0.25.
                        SelectedPlaceOrderRuleValue = placeOrderRuleTypeVal / benchmarkBalance;
                    }
                    break;
            }
        }

        protected override void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            base.SetSelectedPlaceOrderRuleValue(selectedplaceOrderRuleValue);
            // The base stores the value first. The recalculation then runs only if no other
            // calculation holds IsUpdating.
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
        }

        /// <summary>
        /// Passes or fails on the category rows alone; upDateTargetCp is not consulted. An empty
        /// category fails. So does a lone row with zero share or weight, and so do several rows
        /// whose shares sum to zero.
        /// </summary>
        private bool IsPassValidated(List<TargetCpEntity> targetCpList, TargetCpEntity upDateTargetCp)
        {
            if (targetCpList == null || targetCpList.Count <= 0)
            {
                return false;
            }

            if (targetCpList.Count == 1)
            {
                if (ClientUtils.EqualsZero(targetCpList[0].NormalizedWeight) || ClientUtils.EqualsZero(targetCpList[0].Weight))
                {
                    return false;
                }
            }

            if (targetCpList.Count > 1)
            {
                if (ClientUtils.EqualsZero(targetCpList.Sum(it => Math.Abs(it.NormalizedWeight))))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 更新目标合约
        /// </summary>
        /// <param name="upDateTargetCpList"></param>
        /// <param name="tradeAcc"></param>
        /// <param name="val"></param>
        /// <param name="isUpdate"></param>
        /// <param name="opt"></param>
        public void UpdateTargetCpNormalWeight(IEnumerable<TargetCpEntity> upDateTargetCpList, TradeAccountEntity tradeAcc, double val, bool isUpdate = false,TargetTypeOpt opt = TargetTypeOpt.Weight)
        {
            // Null input does nothing. Otherwise the rows are computed, the view's row summary is
            // refreshed, and the categories are rebuilt (isUpdate false) or refreshed in place
            // (isUpdate true).
            if (upDateTargetCpList == null)
            {
                return;
            }
            //计算公共部分
            UpdateTargetCpNormalWeightOnlyCalc(upDateTargetCpList, tradeAcc, val, opt);

            //更新品种
            UpdateTargetCpSummaries(upDateTargetCpList);
            LoadTargetCodeTypeList(isUpdate);
        }

        /// <summary>
        /// 更新目标合约 只计算合约的值,不更新汇总的值
        /// </summary>
        /// <param name="upDateTargetCpList"></param>
        /// <param name="tradeAcc"></param>
        /// <param name="val"></param>
        /// <param name="opt"></param>
        public void UpdateTargetCpNormalWeightOnlyCalc(IEnumerable<TargetCpEntity> upDateTargetCpList, TradeAccountEntity tradeAcc, double val, TargetTypeOpt opt = TargetTypeOpt.Weight)
        {

            // Does not touch the view or the category list, which is why CalcPlaceOrder can run it
            // on per-account clones. Direction comes from the sign of Weight and shares from
            // |Weight|.
            double sumWeight = upDateTargetCpList.Sum(
                it => Math.Abs(CommonHelper.ConvertDoubleValue(it.Weight)));
            foreach (var targetCp in upDateTargetCpList)
            {
                // Shares of the total |Weight|. If every weight is zero, dividing by 1 leaves all
                // shares at zero. Example: weights 1, -1 and 2 give 0.25, 0.25 and 0.5.
                targetCp.NormalizedWeight = Math.Abs(targetCp.Weight) / ((sumWeight != 0) ? sumWeight : 1);
                CalcTargetCpOther(targetCp, tradeAcc, val, opt);
            }
        }


        /// <summary>
        /// 计算Cp其它属性
        /// </summary>
        /// <param name="item"></param>
        /// <param name="tradeAcc"></param>
        private void CalcTargetCpOther(TargetCpEntity item, TradeAccountEntity tradeAcc, double val, TargetTypeOpt opt = TargetTypeOpt.Weight)
        {
            double benchmarkBalance = 0;
            // mul is +1 for a positive weight and -1 otherwise. With no account, the balance stays
            // 0.
            int mul = GetMul(item.Weight);
            if (tradeAcc != null)
            {
                benchmarkBalance = TradeHelper.GetBenchmarkBalance(tradeAcc.GetTradeAccount());
            }

            CalcTargetCpOther1(item, benchmarkBalance, mul, val, tradeAcc);

            // Weight mode recomputes every row's BaseLever from its new market value. BaseLevel
            // mode skips the row held in CurrUpdateTargetCpe.
            if (opt == TargetTypeOpt.BaseLevel)
            {
                if (CurrUpdateTargetCpe != null)
                {
                    if (!item.CodeID.Equals(CurrUpdateTargetCpe.CodeID))
                    {
                        // If CurrUpdateTargetCpe is null, no row's BaseLever is recomputed in this
                        // mode.
                        item.BaseLever = CalcBaseLever(item.MarketValue, benchmarkBalance, mul);
                    }
                }
            }
            else
            {
                item.BaseLever = CalcBaseLever(item.MarketValue, benchmarkBalance, mul);
            }
        }

        private int GetMul(double weight)
        {
            // A zero weight counts as a sell (-1).
            return weight > 0 ? 1 : -1;
        }

        /// <summary>
        /// Falls back to 1 without an account or when UsePlaceOrderRuleSetting is off. Otherwise it
        /// returns the account's user-defined multiple.
        /// </summary>
        private double GetMultiple(TradeAccountEntity tradeAcc)
        {
            var mul = 1d;
            if (tradeAcc == null)
            {
                return mul;
            }
            if (UsePlaceOrderRuleSetting)
            {
                mul = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAcc.GetTradeAccount());
            }
            return mul;
        }

        /// <summary>
        /// Example: market value 500,000, benchmark balance 2,000,000 and mul -1 give -0.25.
        /// </summary>
        private double CalcBaseLever(double marketValue, double benchmarkBalance, int mul)
        {
            // A benchmark balance of zero makes this infinity or NaN before ConvertDoubleValue.
            return CommonHelper.ConvertDoubleValue(marketValue / benchmarkBalance * mul);
        }

        private void CalcTargetCpOther1(TargetCpEntity item, double benchmarkBalance, int mul, double val,
            TradeAccountEntity tradeAcc)
        {
            // Direct is reset from Weight on every call. A zero weight becomes Short, matching
            // GetMul.
            item.Direct = item.Weight > 0 ? WeightDirect.Long : WeightDirect.Short;

            // Missing contract data gives a benchmark price of 0, which later yields zero lots.
            var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(
                item.CodeID.id);
            var benchmarkPrice = contractProperty != null
                ? TradeHelper.GetBenchmarkPrice(contractProperty)
                : 0;

            CapitalEntity capital = null;
            if (tradeAcc != null)
            {
                capital =
                   DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(
                       tradeAcc.GetTradeAccount());
            }
            // Without an account or a capital record, MarketValue and Lever keep their previous
            // values, and the lots below are worked out from that previous MarketValue.
            if (capital != null)
            {
                var multiple = GetMultiple(tradeAcc);
                switch (SelectedPlaceOrderRuleType)
                {
                    //下单资金
                    case ETraderVolumeRule.FixedAmount:
                        // Capital: market value = capital * multiple * share. Example: 1,000,000 *
                        // 1 * 0.25 = 250,000.
                        item.MarketValue = val * multiple * item.NormalizedWeight;
                        break;
                    //下单比例
                    case ETraderVolumeRule.UserDefRatio:
                        // Ratio: the value is a fraction of the benchmark balance. Example: 0.5 *
                        // 2,000,000 * 1 * 0.25 = 250,000.
                        item.MarketValue = val * benchmarkBalance * multiple * item.NormalizedWeight;
                        break;
                }

                // The balance is signed by direction, so Lever carries the weight's sign.
                var benchmarkTotalLiquidationValue = capital.Balance * mul;
                // Example: market value 250,000 on a capital balance of 1,000,000 with mul -1
                // gives Lever -0.25. A zero balance gives 0.
                item.Lever = !ClientUtils.EqualsZero(benchmarkTotalLiquidationValue) ? item.MarketValue / benchmarkTotalLiquidationValue : 0;
                item.Lever = CommonHelper.ConvertDoubleValue(item.Lever);
            }

            var unitValue = 0D;
            if (contractProperty != null)
            {
                // Example: price 12.5, unit 100 and big point value 1 give 1,250 per lot, so a
                // market value of 250,000 is 200 lots before rounding.
                unitValue = benchmarkPrice * contractProperty.NContractUnit *
                    contractProperty.FBigPointValue;
            }
            // Lots = market value / (price * contract unit * big point value). The result is 0
            // when there is no price or contract data.
            unitValue = !ClientUtils.EqualsZero(unitValue) ? item.MarketValue / unitValue : 0; 
            unitValue = CommonHelper.ConvertDoubleValue(unitValue);

            // The raw lot count passes through RegularLots first. Stock contracts are rounded
            // again below.
            item.OrderNum = TradeHelper.RegularLots(unitValue, false);

            if (item.CodeID.IsStockContract())
            {
                var product = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeID.id);
                // Both the code and the stored contract must be stock contracts; otherwise the
                // RegularLots result stands.
                if (product != null && product.CodeID.IsStockContract())
                {
                    // Stock quantities are rounded to the board-lot rules (baseShares plus
                    // multiples of incrementalShares).
                    item.OrderNum = TradeHelper.RoundQuantity(item.OrderNum,product.NativeCodeProperty.baseShares, product.NativeCodeProperty.incrementalShares);
                }
            }
        }

        /// <summary>
        /// 更新权重基于目标分类权重改变(选中分类的时候)
        /// </summary>
        public void UpdateTargetCodeTypeWeight(TargetCodeTypeEntity targetCodeType, double oldWeight)
        {
            if (targetCodeType == null || TargetCpList == null)
            {
                return;
            }

            // When the categories are locked, editing a category weight changes nothing here.
            if (!IsLockCodeType)
            {
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 == targetCodeType.CustomField1)
                    {
                        // Row weights in the category are scaled by new/old category weight,
                        // keeping their direction. Example: old 2, new 4, row weight -1 gives -2.
                        item.Weight = (!ClientUtils.EqualsZero(oldWeight))
                           ? targetCodeType.Weight * Math.Abs(item.Weight) / oldWeight
                           : 0;
                        // The direction comes back from Direct rather than from the scaled value's
                        // sign, so a row keeps its long or short side whatever the signs of the
                        // category weights.
                        item.Weight = Math.Abs(item.Weight) * ((item.Direct == WeightDirect.Long) ? 1 : -1);
                    }
                }

                // isUpdate true keeps the existing category objects, including the one just
                // edited, instead of rebuilding the list.
                UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, true, TargetTypeOpt.Weight);
            }
        }

        /// <summary>
        /// 更新价格权重
        /// </summary>
        /// <param name="summaryTargetCpList"></param>
        private void UpdateTargetCpSummaries(IEnumerable<TargetCpEntity> summaryTargetCpList)
        {
            // The list argument is not passed on. Only the view is told to refresh its summary;
            // UpdateTargetCodeTypeSummaries below does the same for categories.
            if (view != null)
            {
                view.UpdateTargetCpSummary();
            }
        }

        /// <summary>
        /// 更新价格权重
        /// </summary>
        /// <param name="summaryTargetCodeTypeList"></param>
        private void UpdateTargetCodeTypeSummaries(IEnumerable<TargetCodeTypeEntity> summaryTargetCodeTypeList)
        {
            if (view != null)
            {
                view.UpdateTargetCodeTypeSummary();
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Drops the settings subscription made in InitOnLoad.
            Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
        }

        //导入csv
        public void ImportCsv(string fullFileName)
        {
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            // A null result leaves the current rows in place, but they are still recalculated
            // below.
            var importResult = CsvHelper.ImportCSV<StockTargetCpEntityExport>(fullFileName);

            if (importResult != null)
            {
                var importTargetCpList = importResult;
                // A successful import replaces all rows.
                TargetCpList.Clear();
                foreach (var it in importTargetCpList)
                {
                    var targetCp = new TargetCpEntity();

                    var product = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(it.Code);

                    // If the code is not found in contract data, CodeID stays at its default.
                    if (product != null)
                    {
                        targetCp.CodeID = new NativeCodeID(product.Code, product.CodeID.exch, product.CodeID.id);
                    }

                    var customType = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(it.Code);
                    if (customType != null)
                    {
                        targetCp.CustomField1 = customType.CustomField1;
                    }

                    targetCp.Weight = it.Weight;
                    // The imported OrderNum is overwritten when UpdateCpByTradeAcc recalculates
                    // the lots from the weights.
                    targetCp.OrderNum = it.OrderNum;
        
                    TargetCpList.Add(targetCp);
                }
            }

            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        //导出csv
        public void ExportCsv(string fullFileName)
        {
            if (this.TargetCpList == null)
            {
                return;
            }

            var exportTargetCpList = new List<StockTargetCpEntityExport>();

            foreach (var it in TargetCpList)
            {
                // Code is the numeric contract id, the same value ImportCsv looks up again.
                var targetCpEntity = new StockTargetCpEntityExport()
                {
                    Code = it.CodeID.id,
                    Weight = it.Weight,
                    OrderNum = it.OrderNum
                };

                exportTargetCpList.Add(targetCpEntity);
            }

            CsvHelper.ExportCSV(exportTargetCpList, fullFileName);
        }

        /// <summary>
        /// 根据行情数据联动权重
        /// </summary>
        /// <param name="type">1:成交量，2：持仓量，3：成交量+持仓量</param>
        private void AutoWeightByQuoteData(int type)
        {
            if (TargetCpList == null)
            {
                return;
            }
            var denominator = 0d;
            var numerator = 0d;
            // Quote values keyed by CodeID.id. The first pass fills them and the second pass reads
            // them.
            var dic = new Dictionary<long, double>();

            foreach (var it in TargetCpList)
            {
                numerator = 0d;
                var tickDeepLevelEntity = it.CodeID.GetTickDeepLevelEntity();
                if (tickDeepLevelEntity != null)
                {
                    if (1 == type)
                    {
                        numerator = tickDeepLevelEntity.TurnOver;
                    }
                    else if (2 == type)
                    {
                        numerator = tickDeepLevelEntity.OpenCapital;
                    }
                    else if (3 == type)
                    {
                        numerator = tickDeepLevelEntity.TurnOver + tickDeepLevelEntity.OpenCapital;
                    }
                }

                // numerator is reset per row, so a row with no tick data counts as zero.
                dic[it.CodeID.id] = numerator;

                denominator = denominator + numerator;
            }

            foreach (var it in TargetCpList)
            {
                var weight = 0d;
                // A zero total sets every weight to 0. Example: TurnOver 300 and 700 give 0.3 and
                // 0.7, and if the second row is short it becomes -0.7.
                if (!ClientUtils.EqualsZero(denominator))
                {
                    // Shares are rounded to two decimals and keep the row's direction, so the
                    // weights may not sum exactly to 1.
                    weight = (Math.Round(dic[it.CodeID.id] / denominator, 2)) * ((it.Direct == WeightDirect.Long) ? 1 : -1);
                }
                it.Weight = weight;
                // Each row then runs ChangeTargetCpWeight with old value 0, recalculating the list
                // once per row. Under the lock, a row in a category with no weight is rolled back
                // to 0 and the unlock prompt shows.
                ChangeTargetCpWeight(it, 0);
            }
        }
        #region Command Execute

        private void SelecteTradeAccCmdExecute(TradeAccountEntity selectedTradeAcc)
        {
            if (selectedTradeAcc == null)
            {
                return;
            }
            // A null argument is ignored. Otherwise the account becomes the selection and every
            // row is recalculated for it.
            SelectSingleTradeAcc = selectedTradeAcc;
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        private void AutoWeightCJECmdExecute()
        {
            AutoWeightByQuoteData(1);
        }

        private void AutoWeightCCECmdExecute()
        {
            AutoWeightByQuoteData(2);
        }

        private void AutoWeightCJECCECmdExecute()
        {
            AutoWeightByQuoteData(3);
        }

        private void TemplateSettingCmdExecute()
        {
            // Rebuilt first, so the dialog sees templates for the current rows.
            UpdateAlgoSettingsInfo();

            // Only categories with a template are listed, so an empty list means no row has one.
            if (AlgorithmTradeTemplateInfos.Where(x => x.AlgorithmTradeTemplate != null).Count() == 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请设置品种的算法交易模板");

                return;
            }

            var userControl = new CatagoryTemplateSettingsUC();
            var viewModel = userControl.ViewModel;
            viewModel.Init(AlgorithmTradeTemplateInfos);
           
            // The callback writes each chosen template back into the same list and marks it usable
            // for algorithm trading.
            viewModel.OnAlgorithmTradeSettingButtonClicked += ( s, e) =>
                    {
                        foreach (var item in viewModel.MatchedAlgoTradeTemplateSettings)
                        {
                            // Index refers to positions in AlgorithmTradeTemplateInfos as passed
                            // to Init. The list must not be rebuilt while the dialog is open.
                            this.AlgorithmTradeTemplateInfos[item.Index].AlgorithmTradeTemplate = item.AlgorithmTradeTemplate;
                            this.AlgorithmTradeTemplateInfos[item.Index].AlgorithmTradeTemplate.bCanAlgoTrade = true;
                        }
                    };

            FormOptions viewOptions = ClientHelper.GetFormOptions("本次下单的品种模板设置", 300, 300, false, false, true, true, false);
            viewOptions.Owner = ClientHelper.GetOwnerForm(this.view);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(userControl, viewOptions);

        }

        //批量下单
        private void BatchPlaceOrderCmdExecute()
        {
            // ValidatePlaceOrder also checks the algorithm-trade privilege when templates are on.
            if (!ValidatePlaceOrder())
            {
                return;
            } if (EnableTemplate)
            {
                // Templates are refreshed from the current rows before the orders are built.
                UpdateAlgoSettingsInfo();

                if (AlgorithmTradeTemplateInfos.Where(x => x.AlgorithmTradeTemplate != null).Count() == 0)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请设置品种的算法交易模板");

                    return;
                }
            }

            // Builds orders for every selected account and reshapes them by batch type. Rows that
            // round to zero lots are already gone.
            var placeOrderList = CalcPlaceOrder(TargetCpList.ToList(), SelectedBatchOrderType);

            foreach (var it in placeOrderList)
            {
                CAlgorithmTradeTemplate template = null;
                #region set template & algotradeflag
                // Flags: bit 0 (value 1) means use an algorithm template, bit 1 (value 2) means
                // apply trade rules. They combine with OR.
                it.orderType = 0;
                it.algorithmTradeDatas = null;

                // A category without a template keeps flag 1 with null data.
                if (EnableTemplate)
                {
                    it.orderType = 1;
                    it.algorithmTradeDatas = null;

                    NativeCategoryID allCatagoryID = new NativeCategoryID();
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(
                       new GoodsKey(it.detail.codeId), ref allCatagoryID);
                    var key = GoodsKey.GetGoodsEx(allCatagoryID.ExchangeID, allCatagoryID.CategoryCode);

                    // This matches on the same exchange-and-category GoodsKey that
                    // UpdateAlgoSettingsInfo uses to key the list.
                    var matchings = AlgorithmTradeTemplateInfos.Where(x => x.Goods == key);
                    if (matchings.Count() != 0)
                    {
                        template = matchings.FirstOrDefault().AlgorithmTradeTemplate;
                    }
                    
                    if (template != null)
                    {
                        template.bCanAlgoTrade = true;
                        // The template is converted to its API form and serialized to JSON for the
                        // order.
                        var jsonStr = ObjectToJsonStringHelper.ObjectToString(template.ConvertToApi());
                        it.algorithmTradeDatas = jsonStr;
                    }
                }

                if (EnableTradeRule)
                {
                    it.orderType |= 2;
                }
                #endregion
            }

            // The confirmation rows are built from the same orders, with a price label set per
            // price type.
            RspPlaceOrderList = GetPlaceOrderEntityList(placeOrderList, OpenPlaceOrderPriceType);

            UpdateConfirmPoSummaries();

            // Recomputes the rows for the selected account, because CalcPlaceOrder works on clones
            // for each account.
            SelecteTradeAccCmdExecute(SelectSingleTradeAcc);

            // Without the confirmation dialog the orders are sent at once; otherwise the view
            // shows the confirmation.
            if (!IsShowOrderDialog)
            {
                var implementRule = GetImplementRule(OpenPlaceOrderPriceType);
                BriviVik.Modules.Smart.Common.TradeHelper.PlaceOrderWithConditions(placeOrderList, implementRule, implementRule);
            }
            else
            {
                if (view != null)
                {
                    view.ShowConfirmPlaceOrder(this, PlaceOrderPane.BatchStockOrder);
                }
            }
        }

        private List<PlaceOrder> CalcPlaceOrder(List<TargetCpEntity> targetCpEntityList, BatchOrderType batchOrderType)
        {
            var placeOrderList = new List<PlaceOrder>();
            if (targetCpEntityList == null)
            {
                return placeOrderList;
            }
            // SelectedTradeAccounts holds plain account records. Each one is wrapped in a new
            // TradeAccountEntity for the calculation.
            foreach (var it in SelectedTradeAccounts)
            {
                // Each account works on clones, so the per-account recalculation does not
                // overwrite the rows shown for the single selected account.
                var targetCpEntityListNew = targetCpEntityList.Select(it1 => it1.Clone() as TargetCpEntity).ToList();

                // Uses this account's own benchmark balance, capital and multiple, together with
                // the shared rule value.
                UpdateTargetCpNormalWeightOnlyCalc(targetCpEntityListNew, new TradeAccountEntity(it), SelectedPlaceOrderRuleValue);
                foreach (var item in targetCpEntityListNew)
                {
                    var po = new PlaceOrder();

                    po.tradeAcc = it;

                    po.detail = new PlaceOrderData();
                    po.detail.codeId = item.CodeID;
                    po.detail.orderSource = "批量下单";
                    po.detail.orderPriceType = GetOrderPriceType(OpenPlaceOrderPriceType);
                    // Direction combines the row's sign with the batch type. The position type
                    // comes from the batch type alone.
                    po.detail.direct = GetDirect(item.Direct, batchOrderType);
                    po.detail.psType = GetPositionType(batchOrderType);
                    po.quantity = item.OrderNum;
                    po.detail.aimType = AimType.Speculate;
                    // Price is 0 here. The price rule is passed separately as the ImplementRule
                    // when sending.
                    po.detail.price = 0;

                    // Buy orders for stocks are rounded to the lot rules again. Sells keep the
                    // lots computed for the row.
                    if (item.CodeID.IsStockContract() && po.detail.direct == Direct.Buy)
                    {
                        var product = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeID.id);
                        if (product != null && product.CodeID.IsStockContract())
                        {
                            po.quantity = TradeHelper.RoundQuantity(item.OrderNum, product.NativeCodeProperty.baseShares, product.NativeCodeProperty.incrementalShares);
                        }
                    }
                    placeOrderList.Add(po);
                }
            }

            // AutoOpenCover hands all orders to CalcAutoOpenCover. Open and Cover build adjust
            // parameters and let the position service recompute them by code or by account.
            // CoverToday and other types keep the list as built.
            if (batchOrderType == BatchOrderType.AutoOpenCover)
            {
                placeOrderList = DataManager.Instance.AdjustPositionClr.CalcAutoOpenCover(placeOrderList);
            }
            //按品种批量开仓
            else if (batchOrderType == BatchOrderType.Open || batchOrderType == BatchOrderType.Cover)
            {
                var tradeAccountCodeIdList = TradeHelper.GetAdjustParamList(placeOrderList);
                if (batchOrderType == BatchOrderType.Open)
                {
                    placeOrderList = DataManager.Instance.AdjustPositionClr.BatchOrdersPositionsByCodeIds(tradeAccountCodeIdList);
                }
                else
                {
                    placeOrderList = DataManager.Instance.AdjustPositionClr.BatchOdersPotisionsByAccount(tradeAccountCodeIdList);
                }
            }

            // All orders in one batch share the same insert time, and each gets its own client
            // flag.
            int sendTimeTmp = ClientUtils.DateTimeToLongDate(DateTime.Now);

            foreach (var po in placeOrderList)
            {
                po.clientOrderFlag = Guid.NewGuid().ToString();
                po.detail.offset = PriceOffset;
                po.detail.insertTime = sendTimeTmp;
            }

            // Rows that round to zero lots are dropped.
            return placeOrderList.Where(it => it.quantity != 0).ToList();
        }

        private List<PlaceOrderEntity> GetPlaceOrderEntityList(List<PlaceOrder> poList, PlaceOrderPriceType placeOrderPriceType)
        {
            var rspPlaceOrderList = new List<PlaceOrderEntity>();
            foreach (var it in poList)
            {
                var rspPlaceOrder = new PlaceOrderEntity(it);
                // Each row also carries currentPlaceOrderRule after TransPlaceOrderRule.
                rspPlaceOrder.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                switch (placeOrderPriceType)
                {
                    case PlaceOrderPriceType.OpponentPrice:
                        rspPlaceOrder.ShowPlacePrice = "对手价";
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        rspPlaceOrder.ShowPlacePrice = "最新价";
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        rspPlaceOrder.ShowPlacePrice = "挂单价";
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        rspPlaceOrder.ShowPlacePrice = "市价";
                        // Market-price rows show no offset. Price types not listed keep the
                        // default label and offset.
                        rspPlaceOrder.Offset = 0;
                        break;
                }

                rspPlaceOrderList.Add(rspPlaceOrder);
            }
            return rspPlaceOrderList;
        }

        protected ImplementRule GetImplementRule(PlaceOrderPriceType placeOrderPriceType)
        {
            // Starts as OpponentPrice with the current offset. AppointPrice and unlisted types
            // keep that default, and LastPrice maps to the AppointPrice rule type.
            var implementRule = new ImplementRule
            {
                type = ImplementRuleType.OpponentPrice,
                value = 0,
                offset = PriceOffset
            };

            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.OpponentPrice:
                    implementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    implementRule.type = ImplementRuleType.AppointPrice;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    implementRule.type = ImplementRuleType.MarketPrice;
                    implementRule.offset = 0;
                    break;
            }

            return implementRule;
        }

        private PositionType GetPositionType(BatchOrderType batchOrderType)
        {
            // Any batch type other than Open, Cover and CoverToday, such as AutoOpenCover, gets
            // CoverAutoOpenClose.
            var psType = PositionType.CoverAutoOpenClose;
            switch (batchOrderType)
            {
                case BatchOrderType.Open:
                    psType = PositionType.Open;
                    break;
                case BatchOrderType.Cover:
                    psType = PositionType.CoverCloseYesterday;
                    break;
                case BatchOrderType.CoverToday:
                    psType = PositionType.CoverToday;
                    break;
            }
            return psType;
        }

        private OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            OrderPriceType orderPriceType;
            // Only market price maps to OT_FUTR_MARKET; every other type becomes a limit order.
            if (placeOrderPriceType == PlaceOrderPriceType.MarketPrice)
            {
                orderPriceType = OrderPriceType.OT_FUTR_MARKET;
            }
            else
            {
                orderPriceType = OrderPriceType.OT_LIMIT;
            }
            return orderPriceType;
        }

        //批量下单目标方向与权重的正负如何关系
        private Direct GetDirect(WeightDirect weightDirect, BatchOrderType batchOrderType)
        {
            Direct direct = Direct.Buy;
            // Closing reverses the weight's sign: a long target closes by selling and a short one
            // by buying, while Open follows the sign.
            bool isCover = batchOrderType == BatchOrderType.Cover ||
                           batchOrderType == BatchOrderType.CoverToday;


            if ((batchOrderType == BatchOrderType.Open && weightDirect == WeightDirect.Long) ||
                (isCover && weightDirect == WeightDirect.Short))
            {
                direct = Direct.Buy;
            }
            else if ((batchOrderType == BatchOrderType.Open && weightDirect == WeightDirect.Short) ||
                   (isCover && weightDirect == WeightDirect.Long))
            {
                direct = Direct.Sell;
            }
            else
            {
                // Batch types other than Open, Close and CloseToday simply follow the weight's
                // sign.
                direct = (weightDirect == WeightDirect.Long) ? Direct.Buy : Direct.Sell;
            }

            return direct;
        }

        protected override void CheckTradeAccountCmdExecute()
        {
            base.CheckTradeAccountCmdExecute();

            // After the base applies the account selection, the check flags are synced and the
            // rows are recalculated for the newly selected single account.
            SetTargetCodeTypeTradeAccList();
        }

        public void SetTargetCodeTypeTradeAccList()
        {
            if (SelectedTradeAccounts == null)
            {
                return;
            }

            // SelectedTradeAccounts must hold no duplicates, because ToDictionary throws on a
            // repeated key. The dictionary gives key lookups against each GetTradeAccount result.
            var varSelectedTradeAccounts =
            SelectedTradeAccounts.ToDictionary(it => it, it => it);


            if (TradeAccList != null)
            {
                foreach (var item in TradeAccList)
                {
                    // Every account is unchecked first, so accounts dropped from the selection
                    // lose their check.
                    item.IsChecked = false;
                    if (varSelectedTradeAccounts.ContainsKey(item.GetTradeAccount()))
                    {
                        item.IsChecked = true;
                    }
                }

            }
            // The single-account list and its selection are rebuilt from the new flags before
            // every row is recalculated.
            LoadSingleTradeAccData();
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        protected override void SendPlaceOrderCmdExecute()
        {
            if (!ValidatePlaceOrder())
            {
                return;
            }

            var poList = new List<PlaceOrder>();
            foreach (var it in RspPlaceOrderList)
            {
                // Only rows left checked in the confirmation dialog are sent.
                if (it.IsChecked)
                {
                    // Before sending, buy quantities for stocks must fit the lot rule, because the
                    // user may have edited them in the confirmation dialog. The first breach stops
                    // the whole send.
                    if (it.CodeId.IsStockContract() && it.Direct == Direct.Buy)
                    {
                        var product = it.CodeId.GetContractPropertyEntity();
                        // The defaults of 1 are replaced once a stock contract is found. Without
                        // one, the lot check is skipped.
                        var baseShares = 1;
                        var incrementalShares = 1;
                        if (product != null && product.CodeID.IsStockContract())
                        {
                            baseShares = product.NativeCodeProperty.baseShares;
                            incrementalShares = product.NativeCodeProperty.incrementalShares;
                            if (!TradeHelper.IsRoundQuantity(it.Quantity, baseShares, incrementalShares))
                            {
                                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error,
                                    string.Format("{0}下单数量必须减去{1}后，为{2}的整数倍",
                                        product.StrSymbolName, baseShares, incrementalShares));
                                return;
                            }
                        }
                    }

                    poList.Add(it.PO);
                }
            }
            // The same rule is passed for both rule arguments.
            var implementRule = GetImplementRule(OpenPlaceOrderPriceType);

            BriviVik.Modules.Smart.Common.TradeHelper.PlaceOrderWithConditions(poList, implementRule, implementRule);
            if (view != null)
            {
                // The confirmation closes only after sending. A failed lot check returns earlier
                // and leaves it open.
                view.HideConfirmPlaceOrder();
            }
        }

        protected override bool ValidatePlaceOrder()
        {
            // CheckTradeAccountRight returns true on failure, so a missing algorithm-trade right
            // stops the send before the base checks run.
            if (CheckTradeAccountRight(EnableTemplate))
            {
                return false;
            }
            return base.ValidatePlaceOrder();
        }

        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            // Returns true when the check fails, after showing an error that lists every selected
            // account without the algorithm-trade privilege. Returns false when templates are off
            // or every account passes.
            if (enableTemplate)
            {
                var notAuthedList = new List<string>();
                foreach (var item in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(item, NativePrivilegeType.PTA_ALGOTRADE))
                    {
                        notAuthedList.Add(item.tradeId);
                    }
                }

                if (notAuthedList.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error,
                        string.Format("启用算法交易失败, 以下帐户没有权限: {0}",
                            string.Join(";", notAuthedList)));

                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Same shape and message as CheckTradeAccountRight, but it checks the PSA_FLASHTRADE
        /// privilege.
        /// </summary>
        private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            if (enable)
            {
                var notAuthedList = new List<string>();
                foreach (var item in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(item, NativePrivilegeType.PSA_FLASHTRADE))
                    {
                        notAuthedList.Add(item.tradeId);
                    }
                }

                if (notAuthedList.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error,
                        string.Format("启用算法交易失败, 以下帐户没有权限: {0}",
                            string.Join(";", notAuthedList)));

                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }


        }
        #endregion
    }
}
