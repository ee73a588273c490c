/*
 * Backs the batch order pane: it keeps a list of target contracts with signed weights, normalizes
 * those weights, and from the selected single account's benchmark balance and capital derives each
 * target's market value, leverage, BaseLever and lots. It then rolls the targets up into one row
 * per CustomField1 code type. Targets arrive from linkage messages, pasting, CSV import or
 * quote-based auto weighting, and the edit paths end in UpdateTargetCpNormalWeight or
 * ChangeTargetCpBaseLever, which refresh the view summaries and the code-type rows. The public
 * IsUpdating flag brackets recalculations so ChangePlaceOrderRuleType does not start a nested one
 * while values are being set. Placing orders clones the targets per selected account, recomputes
 * lots for that account, passes them through position adjustment, and either sends them at once or
 * shows a confirmation that SendPlaceOrderCmdExecute later submits.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using BasePlaceOrderViewModel = BriviVik.Modules.Smart.ViewModels.BasePlaceOrderViewModel;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 批量下单ViewModel
    /// </summary>
    public class BatchOrderViewModel : BasePlaceOrderViewModel
    {
        /// <summary>
        /// 是否更新下单数据
        /// </summary>
        public bool IsUpdating = false;

        /// <summary>
        /// 当前被调整权重值的品种
        /// </summary>
        public TargetCpEntity CurrUpdateTargetCpe = null;

        /// <summary>
        /// 算法交易模板参数列表
        /// </summary>
        private List<CAlgorithmTradeTemplateInfo> AlgorithmTradeTemplateInfos = new List<CAlgorithmTradeTemplateInfo>();

        /// <summary>
        /// 批量下单界面
        /// </summary>
        private IBatchOrderView view;

        /// <summary>
        /// 按代码类型下单
        /// </summary>
        private bool? isToCodeType;
        /// <summary>
        /// Three-state flag for the view; this class only stores the value and raises the change
        /// notice.
        /// </summary>
        public bool? IsToCodeType
        {
            get { return isToCodeType; }
            set {
                isToCodeType = value;
                RaisePropertyChanged("IsToCodeType");
            }
        }

        /// <summary>
        /// 锁定代码类型权重
        /// </summary>
        private bool isLockCodeType = false;
        public bool IsLockCodeType
        {
            get { return isLockCodeType; }
            set
            {
                isLockCodeType = value;
                // IsNoLockCodeType is computed as the negation of this flag and has no setter of
                // its own, so both notices are raised here to keep bindings of either property
                // current.
                RaisePropertyChanged("IsLockCodeType"); RaisePropertyChanged("IsNoLockCodeType");
            }
        }
        /// <summary>
        /// 非锁定代码类型权重
        /// </summary>
        private bool isNoLockCodeType = false;
        public bool IsNoLockCodeType
        {
            get { return !IsLockCodeType; }
        }

        /// <summary>
        /// 选择的交易单元
        /// </summary>
        private TradeAccountEntity selectSigleTradeAcc;
        public TradeAccountEntity SelectSingleTradeAcc
        {
            get { return selectSigleTradeAcc; }
            set
            {
                // No PropertyChanged is raised; the view is told directly to select the account.
                // Figures are not recalculated here, so callers that need fresh lots call
                // UpdateCpByTradeAcc afterwards, as SelecteTradeAccCmdExecute and
                // SetTargetCodeTypeTradeAccList do.
                selectSigleTradeAcc = value;
                if (view != null)
                {
                    view.SelectTradeAccount(value);
                }
            }
        }

        /// <summary>
        /// 批量下单标的品种列表
        /// </summary>
        private BindingList<TargetCpEntity> targetCpList = new BindingList<TargetCpEntity>();
        public BindingList<TargetCpEntity> TargetCpList
        {
            // If the field was set to null, the getter creates a new empty list, so readers can
            // enumerate TargetCpList without a null check.
            get { return targetCpList != null ? targetCpList : (targetCpList = new BindingList<TargetCpEntity>()); }
            set { targetCpList = value; RaisePropertyChanged("TargetCpList"); }
        }

        /// <summary>
        /// 单账户列表
        /// </summary>
        private BindingList<TradeAccountEntity> singleTradeAccList;
        public BindingList<TradeAccountEntity> SingleTradeAccList
        {
            // Same lazy recreation as TargetCpList, so SingleTradeAccList.Count in
            // LoadSingleTradeAccData is safe to read even before the first load.
            get { return singleTradeAccList != null ? singleTradeAccList : (singleTradeAccList = new BindingList<TradeAccountEntity>()); }
            set { singleTradeAccList = value; RaisePropertyChanged("SingleTradeAccList"); }
        }

        /// <summary>
        /// 按代码类型权重下单集合
        /// </summary>
        private BindingList<TargetCodeTypeEntity> targetCodeTypeList = new BindingList<TargetCodeTypeEntity>();
        public BindingList<TargetCodeTypeEntity> TargetCodeTypeList
        {
            get { return targetCodeTypeList; }
            set { targetCodeTypeList = value; RaisePropertyChanged("TargetCodeTypeList"); }
        }

        private bool isReadOnly = true;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; RaisePropertyChanged("IsReadOnly"); }
        }

        /// <summary>
        /// 开启交易规则
        /// </summary>
        private bool enableTradeRule;
        public bool EnableTradeRule
        {
            get { return enableTradeRule; }
            set { enableTradeRule = value; RaisePropertyChanged("EnableTradeRule"); }
        }

        /// <summary>
        /// 启用模板
        /// </summary>
        private bool isEnableTemplate;

        public bool EnableTemplate
        {
            get { return isEnableTemplate; }
            set
            {
                // CheckTradeAccountRight returns true only when template mode is being switched on
                // and at least one selected account lacks the super-order privilege. In that case
                // the backing field keeps its old value and the notice makes the binding read it
                // back, so the control returns to its previous state. Switching off always passes,
                // because the check returns false for false.
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                }
                else
                {
                    isEnableTemplate = value ;
                    RaisePropertyChanged("EnableTemplate");
                }
            }
        }


        /// <summary>
        /// 批量下单类型
        /// </summary>
        private BatchOrderType selectedBatchOrderType = BatchOrderType.AdjustByCodeID;
        public BatchOrderType SelectedBatchOrderType
        {
            get { return selectedBatchOrderType; }
            set
            {
                selectedBatchOrderType = value;
                // The view is also told directly, since it changes its own layout for the chosen
                // adjustment type; CalcPlaceOrder later reads this value to pick direction,
                // position type and the adjustment routine.
                RaisePropertyChanged("SelectedBatchOrderType");
                if (view != null)
                {
                    view.SetSelectedBatchOrderType(value);
                }
            }
        }

        private int priceOffset;
        public int PriceOffset
        {
            get { return priceOffset; }
            // Tick offset copied into each order's detail in CalcPlaceOrder and into the
            // ImplementRule; market-price orders reset it to 0 on both paths.
            set { priceOffset = value; RaisePropertyChanged("PriceOffset"); }
        }

        private object stockPriceTypes;
        /// <summary>
        /// 适用于股票的委托价格类型
        /// </summary>
        public object StockPriceTypes
        {
            get
            {
                if (stockPriceTypes == null)
                {
                    // Built on first read and cached: every PlaceOrderPriceType returned by the
                    // system list becomes an anonymous object whose Display is the enum field's
                    // DescriptionAttribute text and whose Return is the enum value, giving a
                    // display/value pair for binding.
                    stockPriceTypes = PlaceOrderPriceTypeList.GetSystemPriceTypes().Cast<PlaceOrderPriceType>().Select(value => new { Display = (System.Attribute.GetCustomAttribute((typeof(PlaceOrderPriceType)).GetField(value.ToString()), typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute).Description, Return = value }).ToList();
                }
                return stockPriceTypes;
            }
        }

        private DelegateCommand<TradeAccountEntity> selecteTradeAccCmd;
        /// <summary>
        /// 选择账户改变
        /// </summary>
        public DelegateCommand<TradeAccountEntity> SelecteTradeAccCmd
        {
            // Commands are created on first access and then reused, so every binding sees the same
            // instance.
            get { return selecteTradeAccCmd ?? (selecteTradeAccCmd = new DelegateCommand<TradeAccountEntity>(SelecteTradeAccCmdExecute)); }
        }

        private DelegateCommand autoWeightCJECmd;
        /// <summary>
        /// CJE自动分配权重
        /// </summary>
        public DelegateCommand AutoWeightCJECmd
        {
            // Type code 1 makes AutoWeightByQuoteData weight targets by each quote's TurnOver.
            get { return autoWeightCJECmd ?? (autoWeightCJECmd = new DelegateCommand(AutoWeightCJECmdExecute)); }
        }

        private DelegateCommand autoWeightCCECmd;
        /// <summary>
        /// CCE自动分配权重
        /// </summary>
        public DelegateCommand AutoWeightCCECmd
        {
            // Type code 2 weights targets by each quote's OpenCapital.
            get { return autoWeightCCECmd ?? (autoWeightCCECmd = new DelegateCommand(AutoWeightCCECmdExecute)); }
        }

        private DelegateCommand autoWeightCJECCECmd;
        /// <summary>
        /// CJE+CCE自动分配权重
        /// </summary>
        public DelegateCommand AutoWeightCJECCECmd
        {
            // Type code 3 weights targets by TurnOver plus OpenCapital.
            get { return autoWeightCJECCECmd ?? (autoWeightCJECCECmd = new DelegateCommand(AutoWeightCJECCECmdExecute)); }
        }

        private DelegateCommand templateSettingCommand;
        /// <summary>
        /// 算法交易模板设置Command
        /// </summary>
        public DelegateCommand TemplateSettingCommand
        {
            get { return templateSettingCommand ?? (templateSettingCommand = new DelegateCommand(TemplateSettingCmdExecute)); }
        }

        /// <summary>
        /// 批量下单命令
        /// </summary>
        private DelegateCommand batchPlaceOrderCmd;
        /// <summary>
        /// 批量下单命令
        /// </summary>
        public DelegateCommand BatchPlaceOrderCmd
        {
            // Builds orders for every selected account from the current targets and either sends
            // them or opens the confirmation view.
            get { return batchPlaceOrderCmd ?? (batchPlaceOrderCmd = new DelegateCommand(BatchPlaceOrderCmdExecute)); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view"></param>
        public BatchOrderViewModel(IBatchOrderView view):base(view)
        {
            // Typed reference kept for the IBatchOrderView calls made throughout; every use is
            // null-checked.
            this.view = view;
            // Marks this pane as the batch order pane for logic shared through the base class.
            PlaceOrderPaneIndex = PlaceOrderPane.BatchOrder;
        }

        /// <summary>
        /// 加载界面状态
        /// </summary>
        public override void InitOnLoad()
        {
            base.InitOnLoad();
            // Subscribes to settings refresh broadcasts; Cleanup unregisters the same message
            // token so the messenger stops delivering to this model.
            DevExpress.Mvvm.Messenger.Default.Register<string>(this, MessageIDs.RefreshSysSettings, RefreshChangeBench);

            // Must run before InitTargetCodeType, because loading fixes the rule type and value,
            // the account lists and the selected single account that the recalculation reads.
            LoadInitData();
            InitTargetCodeType();
        }

        /// <summary>
        /// 按当前交易规则初始化标的品种及代码类型
        /// </summary>
        private void InitTargetCodeType()
        {
            // Recalculates the current targets with the selected rule value; the call returns at
            // once if an update is already running.
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
        }

        /// <summary>
        /// 加载属性信息
        /// </summary>
        private void LoadInitData()
        {
            // UserDefRatio is the default; LoadSettings replaces it only when the saved rule type
            // is UserDefRatio or UserPosRatio.
            SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefRatio;
            LoadSettings();

            LoadTradeAccData();

            GangedMsg gangedMsg = GetGangedMsg();
            // The linked-panel message supplies the initial account selection; this runs before
            // the single-account list is built from TradeAccList.
            SetTradeAccounts(gangedMsg.TradeAccounts);

            LoadSingleTradeAccData();

            // Starts with an empty target list, since a null code list yields no entries; the load
            // still selects the current account and rebuilds the code-type rows.
            LoadTargetCpList(null);
        }

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        private void LoadSettings()
        {
            // Dialog, jump and history flags plus the per-account multiple switch come straight
            // from the global trade settings.
            IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
            IsJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;
            // With LastNumber the rule type and value come from PlaceOrderRuleType and
            // PlaceOrderRuleValue, otherwise from LastPlaceOrderRuleType and
            // LastPlaceOrderRuleValue. In both cases a type other than UserDefRatio or
            // UserPosRatio is ignored and the value is left untouched.
            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.LastNumber)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType == ETraderVolumeRule.UserDefRatio ||
                    SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType == ETraderVolumeRule.UserPosRatio)
                {
                    SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType;
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleValue;
                }
            }
            else
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType == ETraderVolumeRule.UserDefRatio ||
                    SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType == ETraderVolumeRule.UserPosRatio)
                {
                    SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType;
                    SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue;
                }
            }
        }

        /// <summary>
        /// 加载交易账户数据
        /// </summary>
        private void LoadTradeAccData()
        {
            // Accounts are listed in TradeId order; stock accounts are left out.
            List<TradeAccountEntity> tradeAccountEntityList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy(item => item.TradeId).ToList();
            TradeAccList.Clear();
            foreach (TradeAccountEntity item in tradeAccountEntityList)
            {
                if (!item.IsStockAccount)
                {
                    // Each listed entry is the Clone of the data-center entity with IsChecked set
                    // to true; permissions then decide which stay enabled and checked.
                    var tradeAccountEntity = (TradeAccountEntity)item.Clone();
                    tradeAccountEntity.IsChecked = true;
                    TradeAccList.Add(tradeAccountEntity);
                }
            }
            // Permission reset must follow filling the list, because it walks TradeAccList; the
            // selection is applied last.
            ResetOrderPanePermission();
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// 加载单交易账户数据
        /// </summary>
        private void LoadSingleTradeAccData()
        {
            // Only accounts that are both checked and enabled qualify, and each is cloned and
            // checked again for the single-account list.
            if (TradeAccList != null)
            {
                List<TradeAccountEntity> singleTradeAccList = new List<TradeAccountEntity>();
                foreach (TradeAccountEntity item in TradeAccList)
                {
                    if (item.IsChecked && item.IsEnabled)
                    {
                        var tradeAccountEntity = (TradeAccountEntity)item.Clone();
                        tradeAccountEntity.IsChecked = true;
                        singleTradeAccList.Add(tradeAccountEntity);
                    }
                }
                // The list is replaced as a whole, so one property notice updates the binding.
                SingleTradeAccList = new BindingList<TradeAccountEntity>(singleTradeAccList);
            }
            // Defaults to the first qualifying account, or null when none qualify. With null,
            // CalcTargetCpOther uses a benchmark balance of 0 and skips market value and leverage.
            SelectSingleTradeAcc = (SingleTradeAccList.Count > 0) ? SingleTradeAccList.FirstOrDefault() : null;
        }

        /// <summary>
        /// 接受联动
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            base.ReceiveGangedMsg(gangedMsg);
            // Beyond the base handling, only trade-account linkage changes this pane, by taking
            // over the linked accounts.
            if (gangedMsg.GangedType == GangedType.TradeAccount)
            {
                SetTradeAccounts(gangedMsg.TradeAccounts);
            }
        }

        /// <summary>
        /// 根据交易权限重置下单面板交易权限
        /// </summary>
        protected override void ResetOrderPanePermission()
        {
            // Checks every listed account against the ordinary order privilege;
            // SetTradeAccPermission below gives the per-account rule.
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), NativePrivilegeType.PTA_ORDINARYORDER);
        }

        /// <summary>
        /// 设置交易账户权限状态
        /// </summary>
        /// <param name="tradeAcc"></param>
        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, NativePrivilegeType.PTA_ORDINARYORDER);
            // IsChecked mirrors IsEnabled, so an account without ordinary-order permission is both
            // disabled and unticked.
            tradeAcc.IsChecked = tradeAcc.IsEnabled;
        }

        /// <summary>
        /// 界面查看设置时，修改界面值
        /// </summary>
        /// <param name="fieldCode"></param>
        private void RefreshChangeBench(string fieldCode)
        {
            // Only the benchmark interest and benchmark price settings trigger a full
            // recalculation with rows rebuilt; any other setting ID is ignored.
            if (fieldCode.Equals(MessageIDs.SettingIds.ChangeBenchmarkInterest)
                || fieldCode.Equals(MessageIDs.SettingIds.ChangeBenchmarkPrice))
            {
                UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, false, TargetTypeOpt.None);
            }
        }

        public void ReLoadCalcCodeType(BoCodeTypeItemMessage obj)
        {
            // A null message is ignored. Only the Add action changes the list; the view still gets
            // focus for any other action.
            if (obj == null)
                return;

            var action = obj.Action;
            if (action == MsgAction.Add)
            {
                // Messages flagged IsDefWeight are pasted with equal ±1 weights; the others carry
                // BaseLevel values applied through AddCpToListNew.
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
        /// <summary>
        /// 复制粘贴或行情推送增加标的
        /// </summary>
        /// <param name="codeID"></param>
        public void InsertGoods(NativeCodeID codeID)
        {
            // Unlocks code-type weights and pastes the single code through AddDefineWeight, so all
            // existing weights are reset to ±1 and the new code joins with an equal share.
            IsLockCodeType = false;
            List<BoCP> boCpList = new List<BoCP>();
            boCpList.Add(new BoCP() { BoCodeID = codeID });
            AddDefineWeight(boCpList);
        }

        /// <summary>
        /// 批量下单标的品种列表改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TargetCpListChanged(object sender, System.EventArgs e)
        {
            //重新计算算法交易参数信息
            UpdateAlgoSettingsInfo();
        }

        private void UpdateAlgoSettingsInfo()
        {
            // Rebuilds AlgorithmTradeTemplateInfos from the current targets while keeping earlier
            // entries that already hold a template, so templates edited in the settings dialog
            // survive a rebuild.
            var oldalgos = new List<CAlgorithmTradeTemplateInfo>(AlgorithmTradeTemplateInfos);
            AlgorithmTradeTemplateInfos.Clear();
            foreach (var target in TargetCpList)
            {
                NativeCategoryID categoryID = new NativeCategoryID();
                // Targets are grouped by product category, not by contract: the category's
                // exchange and code form the goods key, so two contracts of the same product share
                // one template entry.
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new GoodsKey(target.CodeID), ref categoryID, false);
                string calcGoods = GoodsKey.GetGoodsEx(categoryID.ExchangeID, categoryID.CategoryCode);

                //存在不更新，不存在则添加
                var algoInfo = oldalgos.FirstOrDefault(x => x.Goods == calcGoods);
                // A previous entry with a template is reused; the Exists check keeps one entry per
                // goods key when several contracts map to it.
                if (algoInfo != null && algoInfo.AlgorithmTradeTemplate != null)
                {
                    if (!AlgorithmTradeTemplateInfos.Exists(x => x.Goods == calcGoods))
                        AlgorithmTradeTemplateInfos.Add(algoInfo);
                }
                else
                {
                    // Only a found template creates an entry. Recording it in oldalgos too lets
                    // later contracts of the same product take the reuse branch instead of
                    // querying the helper again.
                    var algoTpl = CAlgorithmTradeHelper.Instance.GetAlgorithmTradeTemplate(calcGoods);
                    if (algoTpl != null)
                    {
                        AlgorithmTradeTemplateInfos.Add(new CAlgorithmTradeTemplateInfo(calcGoods, algoTpl));
                        oldalgos.Add(new CAlgorithmTradeTemplateInfo(calcGoods, algoTpl));
                    }
                }
            }
        }

        /// <summary>
        /// 剔除代码类型时不弹出提示框，直接删除
        /// </summary>
        /// <param name="codeIDList"></param>
        public void DelCpWithoutMsg(List<NativeCodeID> codeIDList)
        {
            // Deleting breaks the locked code-type shares, so the lock is released first.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            DelFromList(codeIDList);
            // An emptied list resets the rule value through ChangePlaceOrderVal with multiple 1:
            // for UserPosRatio the value becomes 1, for UserDefRatio it is passed to
            // CalcdPlaceOrderRuleValues.
            if (TargetCpList.Count == 0)
                ChangePlaceOrderVal(1, true);
        }

        /// <summary>
        /// 批量下单标的品种列表加载
        /// </summary>
        /// <param name="codeIDList"></param>
        public void LoadTargetCpList(List<NativeCodeID> codeIDList = null)
        {
            // Replaces the whole list; targets built from plain code IDs all start at weight 1.
            List<TargetCpEntity> targetCpListTemp = GetTargetCpList(codeIDList);
            TargetCpList.Clear();
            foreach (TargetCpEntity targetCp in targetCpListTemp)
            {
                // CustomField1 is the code-type key used by the roll-up; a code with no custom
                // type entry keeps the default value and groups with other such codes.
                var codeCustomTypeEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(targetCp.CodeID.id);
                if (codeCustomTypeEntity != null)
                {
                    targetCp.CustomField1 = codeCustomTypeEntity.CustomField1;
                }
                TargetCpList.Add(targetCp);
            }

            // Normalizes weights, derives values for the selected account and rebuilds the
            // code-type rows.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        /// <summary>
        /// 获得标的品种在品种列表中的对象
        /// </summary>
        /// <param name="codeIDList"></param>
        /// <returns></returns>
        public List<TargetCpEntity> GetTargetCpList(List<NativeCodeID> codeIDList)
        {
            List<TargetCpEntity> targetCpList = new List<TargetCpEntity>();
            // Null input gives an empty list, which LoadTargetCpList turns into an empty target
            // list.
            if (codeIDList == null)
            {
                return targetCpList;
            }

            foreach (var codeID in codeIDList)
            {
                var targetCp = new TargetCpEntity();
                targetCp.CodeID = codeID;
                // Every code starts at weight 1, so after normalization all share equally; e.g.
                // four codes give 0.25 each.
                targetCp.Weight = 1;


                targetCpList.Add(targetCp);
            }
            return targetCpList;
        }

        /// <summary>
        /// 获得标的品种在品种列表中的对象
        /// </summary>
        /// <param name="boCpList"></param>
        /// <returns></returns>
        public List<TargetCpEntity> GetTargetCpList(List<BoCP> boCpList)
        {
            List<TargetCpEntity> targetCpList = new List<TargetCpEntity>();
            // Null input gives an empty list, so AddDefineWeight then only resets the existing
            // weights.
            if (boCpList == null)
            {
                return targetCpList;
            }

            foreach (var boCp in boCpList)
            {
                var targetCp = new TargetCpEntity();
                targetCp.CodeID = boCp.BoCodeID;
                // Only the sign of BaseLevel is used: negative gives -1 (short), anything else
                // including 0 gives +1, so pasted codes get equal magnitudes.
                targetCp.Weight = boCp.BaseLevel < 0 ? -1 : 1;

                var codeCustomTypeEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(targetCp.CodeID.id);
                if (codeCustomTypeEntity != null)
                {
                    targetCp.CustomField1 = codeCustomTypeEntity.CustomField1;
                }

                targetCpList.Add(targetCp);
            }
            return targetCpList;
        }

        /// <summary>
        /// 根据选择的交易账户计算下单标的品种权重和手数
        /// </summary>
        /// <param name="tradeAcc"></param>
        private void UpdateCpByTradeAcc(TradeAccountEntity tradeAcc)
        {
            // IsUpdating is raised around the recalculation so ChangePlaceOrderRuleType calls made
            // while values are being set return at once instead of recalculating again.
            IsUpdating = true;
            UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue);
            LoadTargetCodeTypeList();
            IsUpdating = false;
        }

        /// <summary>
        /// 更新标的品种的权重和手数
        /// </summary>
        /// <param name="isUpdate"></param>
        private void LoadTargetCodeTypeList(bool isUpdate = false)
        {
            // Update mode keeps the existing row objects and re-sums them; rebuild mode below
            // replaces all rows.
            if (isUpdate)
            {
                if (TargetCodeTypeList != null)
                {
                    // Every row is zeroed and then re-summed from the targets. No rows are added
                    // here: a target whose CustomField1 has no row contributes nothing.
                    foreach (var item in TargetCodeTypeList)
                    {
                        item.Weight = 0;
                        item.NormalizedWeight = 0;
                        item.BaseLever = 0;
                        item.Lever = 0;
                        item.MarketValue = 0;
                    }
                    var codeTypeCalcTargetCpList = TargetCodeTypeList.ToList();
                    foreach (var targetCp in TargetCpList)
                    {
                        var results = codeTypeCalcTargetCpList.Find(it => it.CustomField1 == targetCp.CustomField1);
                        if (results != null)
                        {
                            // Weight, BaseLever and Lever are summed as absolute values so long
                            // and short members add up instead of cancelling; NormalizedWeight and
                            // MarketValue are summed as stored.
                            results.Weight += Math.Abs(targetCp.Weight);
                            results.NormalizedWeight += targetCp.NormalizedWeight;
                            results.BaseLever += Math.Abs(targetCp.BaseLever);
                            results.Lever += Math.Abs(targetCp.Lever);
                            results.MarketValue += targetCp.MarketValue;
                        }
                    }
                }
            }
            else
            {
                //按类型汇总标的品种个数
                var targetCodeTypeList = new List<TargetCodeTypeEntity>();
                // Groups targets by CustomField1 in first-seen order. E.g. A (type X, weight 2), B
                // (type X, weight -1) and C (type Y, weight 1) give row X with Weight 3 and row Y
                // with Weight 1.
                foreach (var targetCp in TargetCpList)
                {
                    IEnumerable<TargetCodeTypeEntity> results = targetCodeTypeList.Where(it => it.CustomField1 == targetCp.CustomField1);
                    TargetCodeTypeEntity codetypeEntity = null;
                    if (results != null && results.Count() > 0)
                    {
                        codetypeEntity = results.FirstOrDefault();
                    }

                    if (codetypeEntity != null)
                    {
                        codetypeEntity.Weight += Math.Abs(targetCp.Weight);
                        codetypeEntity.NormalizedWeight += targetCp.NormalizedWeight;
                        codetypeEntity.BaseLever += Math.Abs(targetCp.BaseLever);
                        codetypeEntity.Lever += Math.Abs(targetCp.Lever);
                        codetypeEntity.MarketValue += targetCp.MarketValue;
                    }
                    else
                    {

                        var codeTypeEntity = new TargetCodeTypeEntity();
                        codeTypeEntity.CustomField1 = targetCp.CustomField1;
                        codeTypeEntity.Weight = Math.Abs(targetCp.Weight);
                        codeTypeEntity.NormalizedWeight = targetCp.NormalizedWeight;
                        codeTypeEntity.BaseLever = Math.Abs(targetCp.BaseLever);
                        codeTypeEntity.Lever = Math.Abs(targetCp.Lever);
                        codeTypeEntity.MarketValue = targetCp.MarketValue;
                        targetCodeTypeList.Add(codeTypeEntity);
                    }
                }
                // List-changed events are suspended while the bound list is refilled, and a single
                // ResetBindings follows, so bound controls get one reset instead of one event per
                // row.
                TargetCodeTypeList.RaiseListChangedEvents = false;
                TargetCodeTypeList.Clear();
                foreach (TargetCodeTypeEntity item in targetCodeTypeList)
                {
                    TargetCodeTypeList.Add(item);
                }
                TargetCodeTypeList.RaiseListChangedEvents = true;
                TargetCodeTypeList.ResetBindings();
                // Clears the local buffer only; its rows now live in TargetCodeTypeList.
                targetCodeTypeList.Clear();
            }
            // The view recomputes its type-row totals once the rows are final.
            UpdateTargetCodeTypeSummaries(TargetCodeTypeList);
        }


        /// <summary>
        /// 添加到标的品种列表（下单界面增加的标的品种保留权重值）
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddCpToList(List<NativeCodeID> codeIDList, bool isDefWeight = false)
        {
            // Nothing happens for a null code list or before the account list exists.
            if (codeIDList == null || TradeAccList == null)
            {
                return;
            }

            IsUpdating = true;
            // Adding targets breaks the locked code-type shares, so the lock is released first.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            List<TargetCpEntity> appendTargetCpList = new List<TargetCpEntity>();
            // Duplicates in the input are dropped and codes already in the list are skipped, so
            // existing targets keep their weights and only appended entries are weighted below.
            var codeList = codeIDList.Distinct().ToList();
            foreach (NativeCodeID codeId in codeList)
            {
                if (!TargetCpList.Any(it => it.CodeID.Equals(codeId)))
                {
                    var appendTargetCp = new TargetCpEntity();
                    appendTargetCp.CodeID = codeId;
                    var codeCustomTypeEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(codeId.id);
                    if (codeCustomTypeEntity != null)
                    {
                        appendTargetCp.CustomField1 = codeCustomTypeEntity.CustomField1;
                    }

                    // With isDefWeight a new entry gets weight 1; otherwise it keeps the default
                    // weight and is weighted from its BaseLever, derived from current positions.
                    if (isDefWeight)
                    {
                        appendTargetCp.Weight = 1;
                    }

                    TargetCpList.Add(appendTargetCp);
                    appendTargetCpList.Add(appendTargetCp);
                }
            }
            if (isDefWeight)
            {
                // Each appended entry goes through ChangeTargetCpWeight, so the whole list is
                // re-normalized once per new entry.
                CalcTargetCpWeightByCodeIDList(appendTargetCpList);
            }
            else
            {
                // Positions are fetched for the deduplicated code list, not only the appended
                // codes, but only appended entries receive a BaseLever.
                CalcTargetCpBaseLeverByCodeIDList(appendTargetCpList, codeList);
            }
            // Both branches already refresh the code-type rows; this final rebuild follows the
            // last change.
            LoadTargetCodeTypeList();
            IsUpdating = false;
        }


        /// <summary>
        /// 适用于三级联动的加算法
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddCpToListNew(List<BoCP> codeIDList)
        {
            // Same guards as AddCpToList: null codes or no account list ends the call.
            if (codeIDList == null || TradeAccList == null)
            {
                return;
            }

            IsUpdating = true;
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            List<TargetCpEntity> appendTargetCpList = new List<TargetCpEntity>();
            // Distinct uses BoCP's own equality to drop repeats.
            var codeList = codeIDList.Distinct().ToList();

            foreach (BoCP bocp in codeList)
            {
                // First pass: each code already present has its BaseLever set to 0 and the change
                // propagated, so its old share leaves the weight distribution before the new
                // levels are applied.
                var newCp = TargetCpList.Where(it => it.CodeID.Equals(bocp.BoCodeID));
                if (newCp.Count() > 0)
                {
                    TargetCpEntity item = newCp.FirstOrDefault();
                    double oldLever = item.BaseLever;
                    item.BaseLever = 0;
                    ChangeTargetCpBaseLever(item, oldLever);
                }
            }
            foreach (BoCP bocp in codeList)
            {
                // Second pass builds a separate entry per code carrying the requested BaseLevel.
                // For an existing code it is a clone of the list entry; for a new code a clone of
                // the fresh entry is added to the list, so the list still holds the old or default
                // BaseLever at this point.
                var appendTargetCp = new TargetCpEntity();
                appendTargetCp.CodeID = bocp.BoCodeID;
                var codeCustomTypeEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(bocp.BoCodeID.id);
                if (codeCustomTypeEntity != null)
                {
                    appendTargetCp.CustomField1 = codeCustomTypeEntity.CustomField1;
                }
                var resultlist = TargetCpList.Where(it => it.CodeID.Equals(bocp.BoCodeID));
                if (resultlist.Count() > 0)
                {
                    appendTargetCp = resultlist.FirstOrDefault().Clone() as TargetCpEntity;
                }
                else
                {
                    TargetCpList.Add(appendTargetCp.Clone() as TargetCpEntity);
                }
                // The requested level is kept on the separate copy and reaches the list entry only
                // in the third pass.
                appendTargetCp.BaseLever = bocp.BaseLevel;
                appendTargetCpList.Add(appendTargetCp);
            }
            // Third pass walks the whole list, including targets not in the message, which are
            // re-run with their own level as both old and new value.
            foreach (TargetCpEntity cp in TargetCpList)
            {
                double oldVal = cp.BaseLever;
                // CurrUpdateTargetCpe makes CalcTargetCpOther, under the BaseLevel option, keep
                // this entry's assigned BaseLever and recompute the others from their market
                // values.
                CurrUpdateTargetCpe = cp;
                var changeResultCpList = from it in appendTargetCpList where it.CodeID.Equals(cp.CodeID) select it;
                if ((changeResultCpList != null) &&
                    (changeResultCpList.Count() > 0))
                {
                    // The matching requested level replaces the current one before the change is
                    // propagated, with the pre-change value passed as oldVal.
                    CurrUpdateTargetCpe.BaseLever = changeResultCpList.FirstOrDefault().BaseLever;
                };
                ChangeTargetCpBaseLever(cp, oldVal);
            }

            LoadTargetCodeTypeList();
            IsUpdating = false;
        }

        /// <summary>
        /// 复制指标方式
        /// </summary>
        /// <param name="codeIDList"></param>
        public void AddDefineWeight(List<BoCP> codeIDList)
        {
            // A null or empty paste changes nothing and leaves the lock as it is.
            if (codeIDList == null || codeIDList.Count <= 0)
            {
                return;
            }

            IsUpdating = true;
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            //获得粘贴目标对象列表
            List<TargetCpEntity> appendList = GetTargetCpList(codeIDList);
            foreach (var item in TargetCpList)
            {
                // All existing weights are reset to +1 or -1 by direction before pasting, so after
                // normalization every existing and pasted target carries an equal share; e.g. four
                // targets give 0.25 each.
                item.Weight = (item.Direct == WeightDirect.Long) ? 1 : -1;
            }
            foreach (TargetCpEntity appendCp in appendList)
            {
                // A pasted code already in the list only takes the pasted ±1 weight; otherwise the
                // new entry is appended.
                var resultcplist = TargetCpList.Where(it => it.CodeID.Equals(appendCp.CodeID));
                if ((resultcplist != null) &&
                  (resultcplist.Count() > 0))
                {
                    //存在则覆盖权重值
                    resultcplist.FirstOrDefault().Weight = appendCp.Weight;
                }
                else
                {  //本来就不存在，则添加
                    TargetCpList.Add(appendCp);
                }
            }
            //不管存不存在，都需重新计算权重 
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
            IsUpdating = false;
        }


        /// <summary>
        /// 改变单品种的权重
        /// </summary>
        /// <param name="calcTargetCpList"></param>
        private void CalcTargetCpWeightByCodeIDList(List<TargetCpEntity> calcTargetCpList)
        {
            // A null or empty list does nothing.
            if (calcTargetCpList == null || calcTargetCpList.Count <= 0)
            {
                return;
            }

            foreach (var targetCp in calcTargetCpList)
            {
                // An oldValue of 0 is only used to restore a rejected edit in lock mode; the lock
                // is released by the caller, so each call re-normalizes the full list.
                ChangeTargetCpWeight(targetCp, 0);
            }
        }

        /// <summary>
        /// 计及新笼方式
        /// </summary>
        /// <param name="calcTargetCpList"></param>
        /// <param name="codeIDList"></param>
        private void CalcTargetCpBaseLeverByCodeIDList(List<TargetCpEntity> calcTargetCpList, List<NativeCodeID> codeIDList)
        {
            // Returns early for an empty list or a missing account list.
            if (calcTargetCpList == null || calcTargetCpList.Count <= 0 || TradeAccList == null)
            {
                return;
            }
            // Positions are read once for every account in TradeAccList, not only checked ones,
            // and for the whole code list.
            var targetAccList = TradeAccList.Select(it => it.GetTradeAccount()).ToList();
            var psList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(targetAccList, codeIDList, false);
            foreach (var targetItem in calcTargetCpList)
            {
                List<PositionSizeEntity> psCalList = new List<PositionSizeEntity>();
                double tempLever = 0;
                double factor = 1;
                foreach (var ps in psList)
                {
                    if (ps.CodeID.Equals(targetItem.CodeID))
                        psCalList.Add(ps);
                }

                // BaseLever is the average net lever over distinct accounts holding the code:
                // NetLever 0.4 in one account and 0.2 in another give 0.6 / 2 = 0.3. With no
                // positions the sum is 0 and the factor stays 1, giving 0.
                var selTradeAccList = psCalList.Select(it => it.GetPositionSizeInfo().tradeAcc).Distinct().ToList();
                tempLever = psCalList.Sum(it => it.NetLever);
                if (selTradeAccList.Count > 0)
                    factor = selTradeAccList.Count;

                //按当前笼子计算
                targetItem.BaseLever = tempLever / factor;
                // The old value 0 means the full new level counts as added when the rule value is
                // rescaled.
                ChangeTargetCpBaseLever(targetItem, 0);
            }

        }


        /// <summary>
        /// 先计算总计，再清除数据，删除item
        /// </summary>
        /// <param name="codeIDList"></param>
        public void DelFromList(IList<NativeCodeID> codeIDList)
        {
            // A null list does nothing and leaves the lock as it is.
            if (codeIDList == null)
            {
                return;
            }
            // Removing targets breaks the locked code-type shares, so the lock is released first.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            List<TargetCpEntity> delTargetCpList = new List<TargetCpEntity>();
            foreach (NativeCodeID codeID in codeIDList)
            {
                var results = TargetCpList.Where(it => it.CodeID.Equals(codeID) || string.IsNullOrEmpty(codeID.code) && it.Code == codeID.code);
                // Codes not in the list are skipped; for a match only the first entry is removed.
                if (results == null || results.Count() == 0)
                {
                    continue;
                }

                //计算剩余权重比
                var targetCp = results.FirstOrDefault();
                delTargetCpList.Add(targetCp);
                TargetCpList.Remove(targetCp);
            }

            //被剔除的总权重
            var delTotalWeight = delTargetCpList.Sum(it => it.NormalizedWeight);
            //之前剩余的总权重
            var totalWeight = TargetCpList.Sum(it => it.NormalizedWeight);

            // The removed share is redistributed in proportion to the remaining shares, so the
            // total stays unchanged.
            foreach (var item in TargetCpList)
            {
                //剔除权重部分
                var delWeight = ClientUtils.EqualsZero(totalWeight) ? 0 : item.NormalizedWeight / totalWeight;
                // E.g. remaining shares 0.3 and 0.2 (total 0.5) and a removed share of 0.5:
                // fractions 0.6 and 0.4 give 0.3 + 0.3 = 0.6 and 0.2 + 0.2 = 0.4. If the remaining
                // total is 0, shares stay as they are.
                item.NormalizedWeight = item.NormalizedWeight + delWeight * delTotalWeight;
                // Market value, leverage, BaseLever and lots are recomputed from the new share
                // without re-normalizing weights.
                CalcTargetCpOther(item, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue);
            }

            UpdateTargetCpSummaries(TargetCpList); LoadTargetCodeTypeList();
        }

        /// <summary>
        /// 改变是否使用自定义交易规则下单
        /// </summary>
        public void ChangeUsePlaceOrderRuleSetting()
        {
            // GetMultiple reads UsePlaceOrderRuleSetting, so toggling it changes every market
            // value and needs this recalculation.
            IsUpdating = true;
            UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue);
            IsUpdating = false;
        }

        protected override void SetUsePlaceOrderRuleSetting(bool usePlaceOrderRuleSetting)
        {
            base.SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            // Runs after the base stores the new flag, so the recalculation reads the new value.
            ChangeUsePlaceOrderRuleSetting();
        }

        /// <summary>
        /// 改变交易规则类型
        /// </summary>
        /// <param name="selectedPlaceOrderRuleType"></param>
        protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            // The base stores the new type before the view's input mask is switched and the value
            // is converted.
            base.SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
            if (view != null)
            {
                view.ChangedPorSpinEditMask();
            }
            // Converts the current rule value into the new type's unit (amount versus ratio of the
            // benchmark balance) before recalculating.
            CalcdPlaceOrderRuleValues(SelectSingleTradeAcc, SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);

            if (view != null)
            {
                view.SetPlaceOrderRuleType(selectedPlaceOrderRuleType);
            }
            // Tells bindings that the displayed unit, which follows the rule type, may have
            // changed.
            RaisePropertyChanged("Unit");
        }

        /// <summary>
        /// 改变交易规则类型
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        public void ChangePlaceOrderRuleType(ETraderVolumeRule placeOrderRuleType, double val)
        {
            // Re-entry guard: while another recalculation holds IsUpdating, this call does
            // nothing. The recalculation reads the selected rule value from the properties.
            if (IsUpdating)
            {
                return;
            }

            IsUpdating = true;
            UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue);
            IsUpdating = false;
        }

        /// <summary>
        /// 改变单个品种的权重
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="oldValue"></param>
        public void ChangeTargetCpWeight(TargetCpEntity upDateTargetCp, double oldValue)
        {
            List<TargetCpEntity> upTargetCpList = null;
            //当锁定代码类型权重中某个代码类型的成分证券品种列表，重新调整了证券品种下单权重
            if (IsLockCodeType)
            {
                // In lock mode the edited target's code-type group is validated as a whole,
                // because the group's share is fixed and must be split over its members.
                upTargetCpList = (from it in TargetCpList where it.CustomField1 == upDateTargetCp.CustomField1 select it).ToList();
                if (!IsPassValidated(upTargetCpList, upDateTargetCp))
                {
                    // A rejected edit restores the previous weight and asks the user to unlock the
                    // code-type weights first.
                    upDateTargetCp.Weight = oldValue;

                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, @"请取消锁定分类权重后重试！");
                    return;
                }
            }
            // Weight edits pass the Weight option, so BaseLever is recomputed for every target.
            ChangeTargetCpWeightByOptEnum(upDateTargetCp, upTargetCpList, TargetTypeOpt.Weight);
        }

        /// <summary>
        /// 根据当前调整拆分方式，自动调整
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="upTargetCpList"></param>
        /// <param name="opt"></param>
        private void ChangeTargetCpWeightByOptEnum(TargetCpEntity upDateTargetCp, IEnumerable<TargetCpEntity> upTargetCpList, TargetTypeOpt opt= TargetTypeOpt.None)
        {
            if (!IsLockCodeType)
            {
                // Unlocked: weights are simply re-normalized across the whole list with the given
                // option.
                UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, false, opt);
            }
            else
            {
                //当品种权重变化时，自动调整锁定代码类型权重的品种数量
                var results = TargetCodeTypeList.Where(it => it.CustomField1 == upDateTargetCp.CustomField1);
                // Without a matching type row or a group list nothing is recomputed.
                if (results == null || results.Count() <= 0 || upTargetCpList == null)
                {
                    return;
                }
                var targetCodeType = results.FirstOrDefault();
                //当前已修改权重的绝对值之和
                double totalUpWeight = upTargetCpList.Sum(it => Math.Abs(it.Weight));
                //重新调整该代码类型下的证券品种权重、手续、成交额
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 == targetCodeType.CustomField1)
                    {
                        // The group's fixed share is split by the members' absolute weights: a
                        // type share 0.6 over weights 2 and 1 gives 0.4 and 0.2.
                        item.NormalizedWeight = Math.Abs(item.Weight) / totalUpWeight * targetCodeType.NormalizedWeight;
                        CalcTargetCpOther(item, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, opt);
                    }
                }

                //重新调整其它代码类型的权重
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 != targetCodeType.CustomField1
                        && !ClientUtils.EqualsZero(upDateTargetCp.NormalizedWeight)
                        && !ClientUtils.EqualsZero(upDateTargetCp.Weight))
                    {
                        // Other types' weights are rescaled to the edited target's
                        // weight-per-share ratio so all weights stay on one scale. E.g. edited
                        // weight 2 at share 0.4 gives ratio 5, so a target with share 0.4 gets
                        // weight 2, keeping its sign. A zero share or weight on the edited target
                        // skips this step.
                        var mul = GetMul(item.Weight);
                        item.Weight = item.NormalizedWeight * Math.Abs(upDateTargetCp.Weight) / upDateTargetCp.NormalizedWeight * mul;
                    }
                }

                // Update mode keeps the locked type rows and only re-sums them.
                UpdateTargetCpSummaries(TargetCpList); LoadTargetCodeTypeList(true);
            }
        }

        /// <summary>
        /// 下单方式： 按惯量(base_level)
        /// </summary>
        /// <param name="upDateTargetCp"></param>
        /// <param name="oldValue"></param>
        public void ChangeTargetCpBaseLever(TargetCpEntity upDateTargetCp, double oldValue)
        {
            // Level edits release the lock, so the final call below takes the unlocked branch.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }

            //重新计算全部权重
            double benchmarkMarketValue = 0;
            double newBenchmarkMarketValue = 0;
            double minVal = 0;

            double totalBaseLever = 0;
            if (TargetCpList != null)
            {
                // Sum of absolute levels of all other targets. E.g. A 0.2, B -0.3 and C being
                // changed from 0.1 to 0.5 give 0.5, so before = 0.5 + 0.1 = 0.6 and after = 0.5 +
                // 0.5 = 1.0.
                totalBaseLever = TargetCpList.Where(it => !it.CodeID.Equals(upDateTargetCp.CodeID))
                  .Sum(it => Math.Abs(it.BaseLever));
            }

            benchmarkMarketValue = totalBaseLever + Math.Abs(oldValue); //变化前的成交额
            newBenchmarkMarketValue = totalBaseLever + Math.Abs(upDateTargetCp.BaseLever);//变化后的成交额

            if (TargetCpList != null)
            {
                foreach (var item in TargetCpList)
                {
                    // Shares are the absolute levels over the new total: A 0.2, B 0.3, C 0.5; a
                    // zero total makes every share 0.
                    item.NormalizedWeight = !ClientUtils.EqualsZero(newBenchmarkMarketValue) ? Math.Abs(item.BaseLever) / newBenchmarkMarketValue : 0;
                }
                //取规范化后的最小权重值
                var vaildTargetCpList = TargetCpList.Where(it => !ClientUtils.EqualsZero(it.NormalizedWeight));
                if (vaildTargetCpList.Count() > 0)
                {
                    // The smallest nonzero share becomes the unit for weights; zero shares are
                    // left out so they do not force a division by 0.
                    minVal = vaildTargetCpList.Min(it1 => Math.Abs(it1.NormalizedWeight));
                }

                foreach (var item in TargetCpList)
                {
                    // Weights are shares over that unit with the level's sign: with unit 0.2, A 1,
                    // B -1.5, C 2.5. A level of exactly 0 gives weight 0.
                    var newNormalizedWeight = !ClientUtils.EqualsZero(minVal) ? item.NormalizedWeight / minVal : 0;
                    var factor = item.BaseLever > 0 ? 1 : -1;
                    item.Weight = newNormalizedWeight * factor;
                }
            }

            //权重参数保存: 同类型代码及进行保存，如果不存在，直接不保存
            var results = from it in TargetCpList where it.CustomField1 == upDateTargetCp.CustomField1 select it;
            bool checkflag = false;
            double multiple = 1;
            // With a single target, no other levels, or a zero rule value, there is no ratio to
            // scale by, so the rule value is set from this target's level: |BaseLever| / user
            // multiple, e.g. 0.5 / 2 = 0.25. A user multiple of 0 gives 0.
            if (TargetCpList.Count == 1 || ClientUtils.EqualsZero(totalBaseLever) || ClientUtils.EqualsZero(SelectedPlaceOrderRuleValue))
            {
                checkflag = true;
                var userMul = GetMultiple(SelectSingleTradeAcc);
                multiple = !ClientUtils.EqualsZero(userMul) ? Math.Abs(upDateTargetCp.BaseLever) / userMul : 0;
            }
            else if (!ClientUtils.EqualsZero(benchmarkMarketValue))
            {
                // Otherwise the rule value is scaled by the change in total level: 1.0 / 0.6 ≈
                // 1.67 in the example.
                multiple = newBenchmarkMarketValue / benchmarkMarketValue;
            }

            ChangePlaceOrderVal(multiple, checkflag);
            // The BaseLevel option keeps CurrUpdateTargetCpe's level as assigned and recomputes
            // the other targets' levels from their new market values.
            ChangeTargetCpWeightByOptEnum(upDateTargetCp, results, TargetTypeOpt.BaseLevel);
        }

        public void ChangePlaceOrderVal(double multiple, bool isValue)
        {
            // isValue sets the value from multiple: for UserPosRatio it becomes multiple, for
            // UserDefRatio it goes through CalcdPlaceOrderRuleValues. Other rule types are left
            // alone.
            if (isValue)
            {
                switch (SelectedPlaceOrderRuleType)
                {
                    case ETraderVolumeRule.UserDefRatio:
                        CalcdPlaceOrderRuleValues(SelectSingleTradeAcc, SelectedPlaceOrderRuleType, multiple);
                        break;
                    case ETraderVolumeRule.UserPosRatio:
                        SelectedPlaceOrderRuleValue = multiple;
                        break;
                }
            }
            else
            {
                // Otherwise the current value is scaled, e.g. 100,000 × 1.67 ≈ 167,000.
                SelectedPlaceOrderRuleValue *= multiple;
            }
        }

        /// <summary>
        /// 计算下单资金比率、下单倍数
        /// </summary>
        /// <param name="tradeAcc"></param>
        /// <param name="placeOrderRuleType"></param>
        /// <param name="placeOrderRuleTypeVal"></param>
        private void CalcdPlaceOrderRuleValues(TradeAccountEntity tradeAcc, ETraderVolumeRule placeOrderRuleType, double placeOrderRuleTypeVal)
        {
            // Does nothing without an account or when LastSelectedPlaceOrderRuleType equals the
            // requested type.
            if (tradeAcc == null || LastSelectedPlaceOrderRuleType == placeOrderRuleType)
            {
                return;
            }
            double benchmarkBalance = TradeHelper.GetBenchmarkBalance(tradeAcc.GetTradeAccount());
            switch (placeOrderRuleType)
            {
                case ETraderVolumeRule.UserDefRatio:
                    // UserDefRatio holds an amount: a ratio 0.5 of a benchmark balance of
                    // 1,000,000 becomes 500,000.
                    SelectedPlaceOrderRuleValue = placeOrderRuleTypeVal * benchmarkBalance;
                    break;
                case ETraderVolumeRule.UserPosRatio:
                    // UserPosRatio holds a ratio: an amount of 500,000 over a benchmark balance of
                    // 1,000,000 becomes 0.5.
                    SelectedPlaceOrderRuleValue = placeOrderRuleTypeVal / benchmarkBalance;
                    break;
            }
        }
        /// <summary>
        /// 修改资金比率，倍数等
        /// </summary>
        /// <param name="selectedplaceOrderRuleValue"></param>
        protected override void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            base.SetSelectedPlaceOrderRuleValue(selectedplaceOrderRuleValue);
            // The base stores the value first, then targets are recalculated unless an update is
            // already running.
            ChangePlaceOrderRuleType(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
        }
        /// <summary>
        /// 验证列表通过状态
        /// </summary>
        /// <param name="targetCpList"></param>
        /// <returns></returns>
        private bool IsPassValidated(List<TargetCpEntity> targetCpList, TargetCpEntity upDateTargetCp)
        {
            // An empty or null group fails, so ChangeTargetCpWeight restores the old weight.
            if (targetCpList == null || targetCpList.Count <= 0)
            {
                return false;
            }

            // A lone member with a zero share or weight would leave the type's share impossible to
            // derive, so it fails.
            if (targetCpList.Count == 1)
            {
                //标的保留1个品种时不能将代码类型权重改为0，因为保留1个品种时，无法反推代码类型的权重
                if (ClientUtils.EqualsZero(targetCpList[0].NormalizedWeight) || ClientUtils.EqualsZero(targetCpList[0].Weight))
                {
                    return false;
                }
            }
            // Several members fail only if all shares or all weights sum to zero.
            if (targetCpList.Count > 1)
            {
                //保留多个品种时，其所属代码类型权重不能全部改为0
                if (ClientUtils.EqualsZero(targetCpList.Sum(it => Math.Abs(it.NormalizedWeight)))
                    || ClientUtils.EqualsZero(targetCpList.Sum(it => Math.Abs(it.Weight))))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="upDateTargetCpList"></param>
        /// <param name="tradeAcc"></param>
        public void UpdateTargetCpNormalWeight(IEnumerable<TargetCpEntity> upDateTargetCpList, TradeAccountEntity tradeAcc, double val, bool isUpdate = false, TargetTypeOpt opt = TargetTypeOpt.None)
        {
            // A null list does nothing.
            if (upDateTargetCpList == null)
            {
                return;
            }

            UpdateTargetCpNormalWeightOnlyCalc(upDateTargetCpList, tradeAcc, val, opt);

            // Summaries and code-type rows are refreshed after all targets are recomputed;
            // isUpdate chooses between re-summing and rebuilding rows.
            UpdateTargetCpSummaries(upDateTargetCpList); LoadTargetCodeTypeList(isUpdate);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="upDateTargetCpList"></param>
        /// <param name="tradeAcc"></param>
        public void UpdateTargetCpNormalWeightOnlyCalc(IEnumerable<TargetCpEntity> upDateTargetCpList, TradeAccountEntity tradeAcc, double val, TargetTypeOpt opt = TargetTypeOpt.None)
        {
            // Shares are absolute weights over their total: weights 2, -1 and 1 give 0.5, 0.25 and
            // 0.25. An all-zero list divides by 1, giving all zeros.
            double totalWeight = upDateTargetCpList.Sum(it => Math.Abs(CommonHelper.ConvertDoubleValue(it.Weight)));
            foreach (var item in upDateTargetCpList)
            {
                item.NormalizedWeight = Math.Abs(item.Weight) / (totalWeight != 0 ? totalWeight : 1);
                // Called without summary or row refresh, which CalcPlaceOrder relies on when it
                // recomputes cloned targets per account.
                CalcTargetCpOther(item, tradeAcc, val, opt);
            }

        }

        /// <summary>
        /// 计算其他值
        /// </summary>
        /// <param name="item"></param>
        /// <param name="tradeAcc"></param>
        private void CalcTargetCpOther(TargetCpEntity item, TradeAccountEntity tradeAcc, double val, TargetTypeOpt opt = TargetTypeOpt.None)
        {
            double benchmarkBalance = 0;
            var mul = GetMul(item.Weight);

            // Without an account the benchmark balance stays 0.
            if (tradeAcc != null)
            {
                benchmarkBalance = TradeHelper.GetBenchmarkBalance(tradeAcc.GetTradeAccount());
            }


            //计算方向、手数、权重占比、杠杆比例
            CalcTargetCpOther1(item, benchmarkBalance, mul, val, tradeAcc);


            // Under the BaseLevel option the target being edited keeps its assigned level and only
            // the others are recomputed; with no CurrUpdateTargetCpe none are recomputed.
            if (opt == TargetTypeOpt.BaseLevel)
            {
                if (CurrUpdateTargetCpe != null)
                {
                    if (!item.CodeID.Equals(CurrUpdateTargetCpe.CodeID))
                    {
                        //计算惯量
                        item.BaseLever = CalcBaseLever(item.MarketValue, benchmarkBalance, mul);
                    }
                }
            }
            else
            {
                //计算惯量
                item.BaseLever = CalcBaseLever(item.MarketValue, benchmarkBalance, mul);
            }

        }

        /// <summary>
        /// 获得符号
        /// </summary>
        /// <param name="weight"></param>
        /// <returns></returns>
        private int GetMul(double weight)
        {
            // Weights above 0 give +1; 0 and negatives give -1.
            return weight > 0 ? (1) : (-1);
        }

        /// <summary>
        /// 获得用户倍数
        /// </summary>
        /// <param name="tradeAcc"></param>
        /// <returns></returns>
        private double GetMultiple(TradeAccountEntity tradeAcc)
        {
            // Without an account, or with the per-account multiple switched off, the multiple is
            // 1.
            double userMultiple = 1;
            if (tradeAcc == null)
            {
                return userMultiple;
            }
            if (UsePlaceOrderRuleSetting)
            {
                userMultiple = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAcc.GetTradeAccount());
            }
            return userMultiple;
        }

        /// <summary>
        /// 计算惯量
        /// </summary>
        /// <param name="marketValue"></param>
        /// <param name="benchmarkBalance"></param>
        /// <param name="mul"></param>
        /// <returns></returns>
        private double CalcBaseLever(double marketValue, double benchmarkBalance, int mul)
        {
            // BaseLever is market value over benchmark balance with the weight's sign: 250,000 /
            // 1,000,000 × -1 = -0.25.
            return CommonHelper.ConvertDoubleValue(marketValue / benchmarkBalance * mul);
        }

        /// <summary>
        /// 计算方向、手数、权重占比、杠杆比例
        /// </summary>
        /// <param name="item"></param>
        /// <param name="benchmarkBalance"></param>
        /// <param name="marketValue"></param>
        private void CalcTargetCpOther1(TargetCpEntity item, double benchmarkBalance, int mul, double val, TradeAccountEntity tradeAcc)
        {

            // A weight of exactly 0 counts as short.
            item.Direct = (item.Weight > 0 ? WeightDirect.Long : WeightDirect.Short);

            //合约权益
            var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeID.id, true, false);
            // Without contract properties the benchmark price is 0 and the lots below stay 0.
            double benchmarkPrice = contractPropertyEntity != null ? TradeHelper.GetBenchmarkPrice(contractPropertyEntity) : 0;
            //资金
            var cap = tradeAcc != null ? DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc.GetTradeAccount()) : null;
            if (cap != null)
            {
                var userMultiple = GetMultiple(tradeAcc);
                switch (SelectedPlaceOrderRuleType)
                {
                    case ETraderVolumeRule.UserDefRatio:
                        // UserDefRatio: amount × multiple × share, e.g. 1,000,000 × 1 × 0.25 =
                        // 250,000.
                        item.MarketValue = val * userMultiple * item.NormalizedWeight; break;
                    case ETraderVolumeRule.UserPosRatio:
                        // UserPosRatio: ratio × benchmark balance × multiple × share, e.g. 0.5 ×
                        // 2,000,000 × 1 × 0.25 = 250,000.
                        item.MarketValue = val * benchmarkBalance * userMultiple * item.NormalizedWeight; break;
                }

                double equity = cap.Balance * mul;
                // Leverage is market value over signed capital balance: 250,000 / 1,000,000 × -1 =
                // -0.25; a zero balance gives 0.
                item.Lever = !ClientUtils.EqualsZero(equity) ? item.MarketValue / equity : 0;
                item.Lever = CommonHelper.ConvertDoubleValue(item.Lever);
            }
            double orderNum = 0;
            if (contractPropertyEntity != null)
            {
                // One lot's value is benchmark price × contract unit × big point value; e.g.
                // 250,000 / (4,000 × 10 × 1) = 6.25 before RegularLots rounds it to tradable lots.
                double calcDivide = benchmarkPrice * contractPropertyEntity.NContractUnit * contractPropertyEntity.FBigPointValue;
                orderNum = !ClientUtils.EqualsZero(calcDivide) ? item.MarketValue / calcDivide : 0;
            }
            orderNum = CommonHelper.ConvertDoubleValue(orderNum);
            item.OrderNum = BriviVik.Modules.Smart.Common.TradeHelper.RegularLots(orderNum, false);
        }

        /// <summary>
        /// 改变单类型的权重值
        /// </summary>
        /// <param name="targetCodeType"></param>
        /// <param name="oldWeight"></param>
        public void UpdateTargetCodeTypeWeight(TargetCodeTypeEntity targetCodeType, double oldWeight)
        {
            // Nothing happens without a type row or a target list.
            if (targetCodeType == null || TargetCpList == null)
            {
                return;
            }
            // Type weights are editable only while unlocked; in lock mode the edit is not applied
            // to the targets.
            if (!IsLockCodeType)
            {
                foreach (var item in TargetCpList)
                {
                    if (item.CustomField1 == targetCodeType.CustomField1)
                    {
                        // Members scale with the type's new weight: type weight from 3 to 6 turns
                        // a member of |2| into 4; an old weight of 0 zeroes the members.
                        item.Weight = !ClientUtils.EqualsZero(oldWeight) ? targetCodeType.Weight * Math.Abs(item.Weight) / oldWeight : 0;
                        // The sign comes from the stored direction, not from the old weight.
                        item.Weight = Math.Abs(item.Weight) * (item.Direct == WeightDirect.Short ? -1 : 1);
                    }
                }
                // Update mode re-sums the existing type rows instead of rebuilding them.
                UpdateTargetCpNormalWeight(TargetCpList, SelectSingleTradeAcc, SelectedPlaceOrderRuleValue, true);
            }
        }

        /// <summary>
        /// 更新下单标的品种的统计值
        /// </summary>
        /// <param name="summaryTargetCpList"></param>
        private void UpdateTargetCpSummaries(IEnumerable<TargetCpEntity> summaryTargetCpList)
        {
            if (view != null)
            {
                // The view computes the totals itself; only the refresh is triggered here.
                view.UpdateTargetCpSummary();
            }
        }

        /// <summary>
        /// 更新代码类型的统计值
        /// </summary>
        /// <param name="summaryTargetCodeTypeList"></param>
        private void UpdateTargetCodeTypeSummaries(IEnumerable<TargetCodeTypeEntity> summaryTargetCodeTypeList)
        {
            if (view != null)
            {
                // Same pattern as UpdateTargetCpSummaries for the code-type rows.
                view.UpdateTargetCodeTypeSummary();
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // Matches the registration in InitOnLoad.
            DevExpress.Mvvm.Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
        }

        /// <summary>
        /// 导入下单标的品种列表
        /// </summary>
        /// <param name="fullFileName"></param>
        public void ImportCsv(string fullFileName)
        {
            // Importing replaces all targets, so the lock is released first.
            if (IsLockCodeType)
            {
                IsLockCodeType = false;
            }
            // Each CSV row supplies a code, a weight and lots; a null result leaves the list
            // unchanged but still recalculates it.
            List<TargetCpEntityExport> targetCpListImport = CsvHelper.ImportCSV<TargetCpEntityExport>(fullFileName);
            if (targetCpListImport != null)
            {
                List<TargetCpEntityExport> targetCpListTemp = targetCpListImport;
                TargetCpList.Clear();
                foreach (TargetCpEntityExport item in targetCpListTemp)
                {
                    var targetCp = new TargetCpEntity();
                    // Codes are resolved through contract properties; for an unknown code CodeID
                    // keeps its default.
                    var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.Code, true, false);
                    if (contractPropertyEntity != null)
                    {
                        targetCp.CodeID = new NativeCodeID(contractPropertyEntity.Code, contractPropertyEntity.CodeID.exch, contractPropertyEntity.CodeID.id);
                    }
                    var codeCustomTypeEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(item.Code);
                    if (codeCustomTypeEntity != null)
                    {
                        targetCp.CustomField1 = codeCustomTypeEntity.CustomField1;
                    }
                    targetCp.Weight = item.Weight;
                    // The imported lots are replaced by the recalculation below, which derives
                    // lots from weights.
                    targetCp.OrderNum = item.OrderNum;

                    TargetCpList.Add(targetCp);
                }
            }

            // Normalizes imported weights and rebuilds the code-type rows for the selected
            // account.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        /// <summary>
        /// 导出下单标的品种列表
        /// </summary>
        /// <param name="fullFileName"></param>
        public void ExportCsv(string fullFileName)
        {
            if (TargetCpList == null)
            {
                return;
            }
            List<TargetCpEntityExport> targetCpListExp = new List<TargetCpEntityExport>();
            foreach (var item in TargetCpList)
            {

                // Writes the contract's id, its signed weight and its current lots per target, the
                // same fields ImportCsv reads back.
                var targetCp = new TargetCpEntityExport
                {
                    Code = item.CodeID.id,
                    Weight = item.Weight,
                    OrderNum = item.OrderNum
                };

                targetCpListExp.Add(targetCp);
            }
            CsvHelper.ExportCSV<TargetCpEntityExport>(targetCpListExp, fullFileName);
        }

        /// <summary>
        /// CJE分配
        /// </summary>
        private void AutoWeightByQuoteData(int type)
        {
            // Does nothing without a target list.
            if (TargetCpList == null) { return; }

            double totalVolumeOrAmount = 0;
            double volumeOrAmount = 0;
            Dictionary<long, double> dic = new Dictionary<long, double>();
            foreach (var target in TargetCpList)
            {
                volumeOrAmount = 0;
                TickDeepLevelEntity quote = target.CodeID.GetTickDeepLevelEntity();
                if (quote != null)
                {
                    if (type == 1)
                    {
                        // Each target's measure is read from its latest quote; a missing quote
                        // counts as 0.
                        volumeOrAmount = quote.TurnOver;
                    }
                    else if (type == 2)
                    {
                        volumeOrAmount = quote.OpenCapital;
                    }
                    else if (type == 3)
                    {
                        volumeOrAmount = quote.TurnOver + quote.OpenCapital;
                    }
                    
                }
                // Keyed by contract id, so targets sharing an id share one measure.
                dic[target.CodeID.id] = volumeOrAmount;
                totalVolumeOrAmount += volumeOrAmount;
            }

            //调整权重到页面上
            foreach (var target in TargetCpList)
            {
                double weight = 0;
                if (!ClientUtils.EqualsZero(totalVolumeOrAmount))
                    weight = Math.Round(dic[target.CodeID.id] / totalVolumeOrAmount, 2) * (target.Direct == WeightDirect.Long ? 1 : -1);

                target.Weight = weight;
                // Each weight change re-normalizes the whole list; in lock mode
                // ChangeTargetCpWeight may reject it and restore weight 0.
                ChangeTargetCpWeight(target, 0);
            }
        }

        #region Command处理逻辑
        /// <summary>
        /// 选择账户改变Command
        /// </summary>
        private void SelecteTradeAccCmdExecute(TradeAccountEntity selectedTradeAcc)
        {
            // A null selection is ignored.
            if (selectedTradeAcc == null)
            {
                return;
            }

            SelectSingleTradeAcc = selectedTradeAcc;
            // Stores the account, then recomputes market values and lots against it.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }

        /// <summary>
        /// CJE分配Command
        /// </summary>
        private void AutoWeightCJECmdExecute()
        {
            AutoWeightByQuoteData(1);
        }

        /// <summary>
        /// CCE分配Command
        /// </summary>
        private void AutoWeightCCECmdExecute()
        {
            AutoWeightByQuoteData(2);
        }

        /// <summary>
        /// CJE+CCE分配Command
        /// </summary>
        private void AutoWeightCJECCECmdExecute()
        {
            AutoWeightByQuoteData(3);
        }

        /// <summary>
        /// 设置模板
        /// </summary>
        private void TemplateSettingCmdExecute()
        {
            // Refreshes templates from the current targets before the dialog shows them.
            UpdateAlgoSettingsInfo();

            // Without a single template there is nothing to configure, so the user is told to set
            // templates first.
            if (AlgorithmTradeTemplateInfos.Where(x => x.AlgorithmTradeTemplate != null).Count() == 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, "请设置品种的算法交易模板");
                return;
            }

            var view = new CatagoryTemplateSettingsUC();
            var viewModel = view.ViewModel;
            // The dialog receives this model's list; settings.Index below indexes into the same
            // list, so it must not be rebuilt while the dialog is open.
            viewModel.Init(AlgorithmTradeTemplateInfos);
            viewModel.OnAlgorithmTradeSettingButtonClicked += (s, e) =>
            {
                foreach (var settings in viewModel.MatchedAlgoTradeTemplateSettings)
                {
                    AlgorithmTradeTemplateInfos[settings.Index].AlgorithmTradeTemplate = settings.AlgorithmTradeTemplate;
                    // Applied templates are marked as allowed for algorithmic trading.
                    AlgorithmTradeTemplateInfos[settings.Index].AlgorithmTradeTemplate.bCanAlgoTrade = true;
                }
            };

            var option = ClientHelper.GetFormOptions("本次下单的品种模板设置", 300, 300, false, false, true, true, false);
            // The local view is the settings control; the owner comes from this model's pane view.
            option.Owner = ClientHelper.GetOwnerForm(this.view);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, option);
        }

        /// <summary>
        /// 批量下单Command
        /// </summary>
        private void BatchPlaceOrderCmdExecute()
        {
            // Stops when template permissions or the base checks fail.
            if (!ValidatePlaceOrder())
            {
                return;
            }

            if (EnableTemplate)
            {
                //重新计算算法交易参数信息
                UpdateAlgoSettingsInfo();

                if (AlgorithmTradeTemplateInfos.Where(x => x.AlgorithmTradeTemplate != null).Count() == 0)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, "请设置品种的算法交易模板");
                    return;
                }
            }
            // Builds orders for every selected account from the current targets and the chosen
            // adjustment type.
            List<PlaceOrder> poList = CalcPlaceOrder(TargetCpList.ToList(), SelectedBatchOrderType);

            foreach (var po in poList)
            {
                CAlgorithmTradeTemplate template = null;
                // orderType bits: 1 when an algorithm template is attached, 2 when the trade rule
                // is enabled, so 0 to 3.
                po.orderType = 0;
                po.algorithmTradeDatas = null;
                if (EnableTemplate)
                {
                    po.orderType = 1;
                    po.algorithmTradeDatas = null;

                    NativeCategoryID categoryID = new NativeCategoryID();
                    // The template is found by the order contract's goods key, the same key
                    // UpdateAlgoSettingsInfo uses; a product without a template still gets bit 1
                    // but no algorithm data.
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new GoodsKey(po.detail.codeId), ref categoryID, false);
                    string calcGoods = GoodsKey.GetGoodsEx(categoryID.ExchangeID, categoryID.CategoryCode);
                    var algoInfos = AlgorithmTradeTemplateInfos.Where(x => x.Goods == calcGoods);
                    if (algoInfos.Count() != 0)
                    {
                        template = algoInfos.FirstOrDefault().AlgorithmTradeTemplate;
                    }
                    if (template != null)
                    {
                        template.bCanAlgoTrade = true;
                        // The template is converted to its API form and serialized to a string for
                        // the order.
                        string tempStr = ObjectToJsonStringHelper.ObjectToString(template.ConvertToApi());
                        po.algorithmTradeDatas = tempStr;
                    }
                }

                if (EnableTradeRule)
                {
                    po.orderType = po.orderType | 2;
                }
            }

            // Confirmation rows are built for both paths; the confirmation view shows them.
            RspPlaceOrderList = GetPlaceOrderEntityList(poList, OpenPlaceOrderPriceType);
            UpdateConfirmPoSummaries();
            
            // Re-running the account command recalculates the displayed targets for the selected
            // account.
            SelecteTradeAccCmd.Execute(SelectSingleTradeAcc);
            if (!IsShowOrderDialog)
            {
                // Without a confirmation dialog orders are sent at once with the same rule for
                // both rule arguments.
                var implementRule = GetImplementRule(OpenPlaceOrderPriceType);
                BriviVik.Modules.Smart.Common.TradeHelper.PlaceOrderWithConditions(poList, implementRule, implementRule);
            }
            else
            {
                if (view != null)
                {
                    // With a confirmation dialog, SendPlaceOrderCmdExecute sends the checked rows
                    // later.
                    view.ShowConfirmPlaceOrder(this, PlaceOrderPane.Normal);
                }
            }
        }

       
        /// <summary>
        /// 按手数计算委托手数
        /// </summary>
        /// <returns></returns>
        private List<PlaceOrder> CalcPlaceOrder(List<TargetCpEntity> targetCpEntityList, BatchOrderType batchOrderType)
        {
            List<PlaceOrder> poList = new List<PlaceOrder>();
            // A null list gives no orders.
            if (targetCpEntityList == null)
            {
                return poList;
            }

            foreach (var tradeAccItem in SelectedTradeAccounts)
            {
                // Targets are cloned per account so recomputing lots for one account leaves the
                // displayed targets and the other accounts' orders untouched.
                List<TargetCpEntity> updateTargetCpList = targetCpEntityList.Select(it => it.Clone() as TargetCpEntity).ToList();
                // Lots follow each account's own benchmark balance and capital at the shared rule
                // value.
                UpdateTargetCpNormalWeightOnlyCalc(updateTargetCpList, new TradeAccountEntity(tradeAccItem), SelectedPlaceOrderRuleValue);

                foreach (var updateTargetCp in updateTargetCpList)
                {
                    PlaceOrder poItem = new PlaceOrder() { tradeAcc = tradeAccItem };
                    poItem.detail = new PlaceOrderData();
                    poItem.detail.codeId = updateTargetCp.CodeID;
                    poItem.detail.orderSource = "批量下单";
                    poItem.detail.orderPriceType = GetOrderPriceType(OpenPlaceOrderPriceType);

                    //买卖方向
                    poItem.detail.direct = GetDirect(updateTargetCp.Direct, batchOrderType);
                    poItem.detail.psType = GetPositionType(batchOrderType);
                    poItem.quantity = updateTargetCp.OrderNum;
                    poItem.detail.aimType = AimType.Hedging;
                    // Price 0 leaves pricing to the price type and execution rule.
                    poItem.detail.price = 0;
                    poList.Add(poItem);
                }
            }

            //调整委托单
            if (batchOrderType == BatchOrderType.AutoOpenCover)
            {
                // The adjustment step may replace, merge or split the raw orders before they are
                // sent.
                poList = DataManager.Instance.AdjustPositionClr.CalcAutoOpenCover(poList);
            }
            else if (batchOrderType == BatchOrderType.AdjustByCodeID || batchOrderType == BatchOrderType.AdjustByAccount)
            {
                List<AdjustParam> adJustParams = TradeHelper.GetAdjustParamList(poList);
                if (batchOrderType == BatchOrderType.AdjustByCodeID)
                    poList = DataManager.Instance.AdjustPositionClr.BatchOrdersPositionsByCodeIds(adJustParams);
                else
                    poList = DataManager.Instance.AdjustPositionClr.BatchOdersPotisionsByAccount(adJustParams);
            }

            // Every order of one batch shares one insert time and gets its own client flag and the
            // pane's price offset.
            var curDateTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
            foreach (var po in poList)
            {
                po.clientOrderFlag = Guid.NewGuid().ToString();
                po.detail.offset = this.PriceOffset;
                po.detail.insertTime = curDateTime;
            }
            // Orders with zero lots are dropped.
            return poList.Where(it => it.quantity != 0).ToList();
        }

        /// <summary>
        /// 获取PlaceOrderEntityList由PlaceOrderList
        /// </summary>
        /// <param name="poList"></param>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        private List<PlaceOrderEntity> GetPlaceOrderEntityList(List<PlaceOrder> poList, PlaceOrderPriceType placeOrderPriceType)
        {
            List<PlaceOrderEntity> poEntityList = new List<PlaceOrderEntity>();
            foreach (var po in poList)
            {
                var poEntity = new PlaceOrderEntity(po);
                // Each row carries the current place-order rule for display.
                poEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));

                switch (placeOrderPriceType)
                {
                    case PlaceOrderPriceType.OpponentPrice:
                        poEntity.ShowPlacePrice = "对手价";
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        poEntity.ShowPlacePrice = "最新价";
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        poEntity.ShowPlacePrice = "挂单价";
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        poEntity.ShowPlacePrice = "市价";
                        // Market-price rows show offset 0, matching GetImplementRule.
                        poEntity.Offset = 0;
                        break;
                }
                poEntityList.Add(poEntity);
            }
            return poEntityList;
        }

        /// <summary>
        /// 获取执行规则
        /// </summary>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        protected ImplementRule GetImplementRule(PlaceOrderPriceType placeOrderPriceType)
        {
            // Defaults to opponent price with the pane's offset; RestingPrice and any unlisted
            // type keep this default.
            var implementRule = new ImplementRule() {
                type = ImplementRuleType.OpponentPrice,
                value = 0,
                offset = this.PriceOffset
            };
            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.OpponentPrice:
                    implementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    implementRule.type = ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    // Market price runs as opponent price without an offset.
                    implementRule.type = ImplementRuleType.OpponentPrice;
                    implementRule.offset = 0;
                    break;
            }
            return implementRule;
        }

        private PositionType GetPositionType(BatchOrderType batchOrderType)
        {
            // Adjustment types map to position types; any other type stays UnknownPositionType.
            PositionType positionType = PositionType.UnknownPositionType;
            switch (batchOrderType)
            {
                case BatchOrderType.AutoOpenCover:
                    positionType = PositionType.CoverAutoOpenClose;
                    break;
                case BatchOrderType.AdjustByCodeID:
                    positionType = PositionType.Cover;
                    break;
                case BatchOrderType.AdjustByAccount:
                    positionType = PositionType.Open;
                    break;
            }
            return positionType;
        }

        /// <summary>
        /// 获取下单价格类型
        /// </summary>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        private OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            // Market price maps to the best opponent price type; every other price type is a limit
            // order.
            return placeOrderPriceType == PlaceOrderPriceType.MarketPrice ? OrderPriceType.OT_STK_OPPONENT_BEST : OrderPriceType.OT_LIMIT;
        }

        /// <summary>
        /// 获取委托方向
        /// </summary>
        /// <param name="weightDirect"></param>
        /// <param name="batchOrderType"></param>
        /// <returns></returns>
        private Direct GetDirect(WeightDirect weightDirect, BatchOrderType batchOrderType)
        {
            Direct direct = Direct.Buy;

            // For adjust-by-code and adjust-by-account, directions are inverted: short buys and
            // long sells. AutoOpenCover keeps long buying and short selling.
            bool isSpecialtyApi = (batchOrderType == BatchOrderType.AdjustByCodeID) || (batchOrderType == BatchOrderType.AdjustByAccount);
            //Buy
            if ((batchOrderType == BatchOrderType.AutoOpenCover && weightDirect == WeightDirect.Long)
                 || (isSpecialtyApi && weightDirect == WeightDirect.Short))
            {

                direct = Direct.Buy;
            }
            //Sell
            else if ((batchOrderType == BatchOrderType.AutoOpenCover && weightDirect == WeightDirect.Short)
                  || (isSpecialtyApi && weightDirect == WeightDirect.Long))
            {
                direct = Direct.Sell;
            }
            else
            {
                // Any other order type follows the weight: long buys, short sells.
                direct = weightDirect == WeightDirect.Long ? Direct.Buy : Direct.Sell;
            }

            return direct;
        }

        /// <summary>
        /// 选择交易账户观察是否需要更新交单标的品种
        /// </summary>
        protected override void CheckTradeAccountCmdExecute()
        {
            base.CheckTradeAccountCmdExecute();
            // After the base updates the selection, the checked flags, single-account list and
            // target figures follow it.
            SetTargetCodeTypeTradeAccList();
        }

        public void SetTargetCodeTypeTradeAccList()
        {
            // Without a selection nothing changes.
            if (SelectedTradeAccounts == null)
            {
                return;
            }
            // Selected accounts become a lookup set; ToDictionary requires them to be distinct.
            var selectedTradeAccounts = SelectedTradeAccounts.ToDictionary(it => it, it => it);
            if (TradeAccList != null)
            {
                foreach (var item in TradeAccList)
                {
                    // Exactly the selected accounts end up checked.
                    item.IsChecked = false;
                    if (selectedTradeAccounts.ContainsKey(item.GetTradeAccount()))
                    {
                        item.IsChecked = true;
                    }
                }
            }
            LoadSingleTradeAccData();
            // Recomputes targets for the single account picked by LoadSingleTradeAccData.
            UpdateCpByTradeAcc(SelectSingleTradeAcc);
        }


        /// <summary>
        /// 下单Command
        /// </summary>
        protected override void SendPlaceOrderCmdExecute()
        {
            // The same validation as direct sending runs again before confirmed orders go out.
            if (!ValidatePlaceOrder())
            {
                return;
            }
            List<PlaceOrder> poList = new List<PlaceOrder>();
            foreach (var placeOrderEntity in RspPlaceOrderList)
            {
                // Only rows still checked in the confirmation view are sent.
                if (placeOrderEntity.IsChecked)
                {
                    poList.Add(placeOrderEntity.PO);
                }
            }

            //组装交易设置
            var implementRule = GetImplementRule(OpenPlaceOrderPriceType);
            // Sends with the same execution rule for both rule arguments, as the direct path does.
            BriviVik.Modules.Smart.Common.TradeHelper.PlaceOrderWithConditions(poList, implementRule, implementRule);

            if (view != null)
            {
                // Closes the confirmation once orders are sent.
                view.HideConfirmPlaceOrder();
            }
        }

        /// <summary>
        /// 校验交易账户列表是否有权限
        /// </summary>
        /// <returns></returns>
        protected override bool ValidatePlaceOrder()
        {
            bool isValid;
            // A true result from the template permission check blocks sending before the base
            // checks run.
            if (CheckTradeAccountRight(EnableTemplate))
            {
                isValid = false;
            }
            else
            {
                isValid = base.ValidatePlaceOrder();
            }
            return isValid;
        }

        /// <summary>
        /// 检查已经选择的交易账户是否有启用算法交易的权限
        /// </summary>
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            // Returns true when template mode is on and some selected account lacks the
            // super-order privilege, after listing those trade IDs in a warning; otherwise false.
            if (enableTemplate)
            {
                //账号鉴权
                var NoPermissionAccs = new List<string>();
                foreach (var acc in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(acc, NativePrivilegeType.PTA_SUPERORDER))
                        NoPermissionAccs.Add(acc.tradeId);
                }
                if (NoPermissionAccs.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"启用算法交易失败, 以下帐户没有权限: {string.Join(";", NoPermissionAccs)}");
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
        /// 检查已经选择的交易账户是否有启用高级频次的权限
        /// </summary>
        private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            // Same pattern as CheckTradeAccountRight, checking the flash-trade privilege: returns
            // true and warns when any selected account lacks it.
            if (enable)
            {
                //账号鉴权
                var NoPermissionAccs = new List<string>();
                foreach (var acc in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(acc, NativePrivilegeType.PSA_FLASHTRADE))
                        NoPermissionAccs.Add(acc.tradeId);
                }
                if (NoPermissionAccs.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"启用算法交易失败, 以下帐户没有权限: {string.Join(";", NoPermissionAccs)}");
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
