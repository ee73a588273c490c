/*
 * Base view model for the order-placing panes. It holds the selected pattern, its tactic settings
 * and the visible parameter list, a summary of the response orders awaiting confirmation, and the
 * stock and futures code lists plus goods items. Selecting a pattern flows from SelectPattern to
 * SelectPatternItem. That path loads tactic settings through IPatternCreatorService, rebuilds
 * PatternParams and calls the refresh hooks. InitPattern sets the same state from prepared
 * parameters, with m_bIniting suppressing those lookups. Most virtual methods here are empty hooks
 * that the base calls at fixed points: pane change, code list changes and rule-setting toggles.
 * The position list is read through a version-tracked cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Common;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using BriviVik.Modules.Common;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class BasePlaceOrderCommon : BaseGangedViewModel
    {
        /// <summary>
        /// Last position list handed out by the data center; returned when a later read yields
        /// nothing new.
        /// </summary>
        protected List<PositionSizeEntity> cachePositionSizeList = null;


        /// <summary>
        /// Each read passes the cached version by ref, so the data center can update it. A non-null
        /// result replaces the cache; a null result leaves the previous list in place, so callers
        /// keep seeing the last list returned.
        /// </summary>
        protected List<PositionSizeEntity> positionSizeList
        {
            get
            {
                var ps_list = DataManager.Instance.DataCenter.PsData.GetPositionList(ref cachePositionSizeVersion);
                if (ps_list != null)
                {
                    cachePositionSizeList = ps_list;
                }
                return cachePositionSizeList;
            }
            set
            {
                // Replacing the cache does not touch the version, so the next read still swaps in
                // any list the data center returns.
                cachePositionSizeList = value;
            }
        }

        /// <summary>
        /// Starts at -1 before the first read of the position list.
        /// </summary>
        private int cachePositionSizeVersion = -1;

        /// <summary>
        /// True only while InitPattern runs. It stops the pattern setters from resolving the item
        /// through the service and from reloading tactic settings, which would overwrite the
        /// settings passed in.
        /// </summary>
        private bool m_bIniting = false;

        protected PlaceOrderPane placeOrderPaneIndex;

        public PlaceOrderPane PlaceOrderPaneIndex
        {
            get { return placeOrderPaneIndex; }
            // Order matters: the position flag is reset to None before the SetPlaceOrderPane hook
            // runs, so the hook always sees a fresh flag for the new pane.
            set
            {
                placeOrderPaneIndex = value;
                RaisePropertyChanged("PlaceOrderPaneIndex");
                CalWithPositionFlag = ECalWithPositionFlag.None;
                SetPlaceOrderPane();//设置下单窗口
            }
        }

        public bool IsModeOrder
        {
            get
            {
                // True for both the futures and the stock mode pane.
                return PlaceOrderPaneIndex == PlaceOrderPane.Mode
                    || PlaceOrderPaneIndex == PlaceOrderPane.StockMode;
            }
        }

        public List<PositionSizeEntity> InitPositionSizeList { get; set; }

        public List<PmVolumnData> InitVolumnList { get; set; }

        public bool IsCoverMode
        {
            get
            {
                // True only in a mode pane when some tactic setting has a default side parameter
                // whose value is a close side.
                if (IsModeOrder && PatternTacticSettings != null)
                {
                    return PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name) && CPatternItem.IsCloseSide(d.Value)));
                }
                return false;
            }
        }

        public ECalWithPositionFlag CalWithPositionFlag { get; set; }

        public bool CalWithPositionFlagChanging { get; set; }

        public BasePlaceOrderCommon(IBasePlaceOrderCommonView view)
            : base(view)
        {
        }
        /// <summary>
        /// Runs once per params object and ignores null. Pattern and item are assigned with
        /// m_bIniting set, so the setters skip the service lookup. The tactic settings supplied by
        /// the caller are then used, and must be assigned before the refresh calls that read them.
        /// </summary>
        public void InitPattern(ModelInitPatternParams initParams)
        {
            if (initParams == null || initParams.Inited)
            {
                return;
            }
            // Marked before any work, so a repeated call with the same object returns immediately
            // even if this one fails partway.
            initParams.Inited = true;

            m_bIniting = true;

            SelectPattern = initParams.PatternItem;
            SelectPatternItem = initParams.PatternCreatorItem;
            PatternParams.Clear();
            PatternTacticSettings = initParams.TacticSettings;
            RefreshPatternParams();
            RefreshBatchSelectRuleType();
            RefreshVolume();
            m_bIniting = false;
        }

        private CPatternItem selectPattern;
        public CPatternItem SelectPattern
        {
            get { return selectPattern; }
            set
            {
                // Captured before the assignment because GetNativePrivilegeType reads
                // SelectPattern in mode panes. For example, switching from a pattern without
                // IsAuthCondition to one with it moves Unknown to PTA_MODELORDER and reports a
                // rights change.
                var nativePrivilegeType = GetNativePrivilegeType();

                selectPattern = value;
                RaisePropertyChanged("SelectPatternDesc");

                var isModelRightChanged = nativePrivilegeType != GetNativePrivilegeType();
                SetPatternToolTipAction?.Invoke(value?.StrategyDesc, isModelRightChanged);

                if (value == null)
                {
                    // With no pattern, both flags return to true and the item is cleared. Outside
                    // init this also empties the parameters and tactic settings.
                    SelectedPatternTrade = true;
                    SelectedPatternDataSource = true;
                    SelectPatternItem = null;
                    return;
                }
                SelectedPatternTrade = value.EnableTrade;
                SelectedPatternDataSource = value.EnableDataSource;

                // Runs before the init check, so the account hook also fires during InitPattern.
                SetTradeAccPositionList();//通知资金账户

                if (m_bIniting)
                {
                    return;
                }
                // The item is looked up by the pattern's strategy name and author. Assigning it
                // triggers the tactic-setting reload in SelectPatternItem.
                SelectPatternItem = ServiceLocator.Current.GetInstance<IPatternCreatorService>()
                    .GetStrategyItem(value, value.StrategyName, value.Author);
            }
        }

        public string SelectPatternDesc
        {
            // Change notification for this comes from the SelectPattern setter.
            get { return selectPattern?.StrategyName; }
        }

        private bool selectedPatternDataSource = true;
        public bool SelectedPatternDataSource
        {
            get
            {
                return selectedPatternDataSource;
            }
            set
            {
                selectedPatternDataSource = value;
                RaisePropertyChanged("SelectedPatternDataSource");
            }
        }

        private bool selectedPatternTrade = true;
        public bool SelectedPatternTrade
        {
            get
            {
                return selectedPatternTrade;
            }
            set
            {
                selectedPatternTrade = value;
                RaisePropertyChanged("SelectedPatternTrade");

                // UsePlaceOrderRuleSetting depends on this flag, so its binding must be refreshed
                // too.
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
            }
        }

        private bool isShowAllPatternParam = false;
        public bool IsShowAllPatternParam
        {
            get
            {
                return isShowAllPatternParam;
            }
            set
            {
                isShowAllPatternParam = value;
                RaisePropertyChanged("IsShowAllPatternParam");
                // Rebuilds the parameter list to show all or only required parameters.
                RefreshPatternParams();
            }
        }

        private CPatternCreatorItem selectPatternItem;

        public CPatternCreatorItem SelectPatternItem
        {
            get { return selectPatternItem; }
            set
            {
                selectPatternItem = value;

                // Outside init, the whole parameter state is rebuilt from the new item. A null
                // item gives null tactic settings and an empty list. GetPatternTacticSettings may
                // show dialogs and return null on error.
                if (!m_bIniting)
                {
                    PatternParams.Clear();
                    PatternTacticSettings = value == null ? null : GetPatternTacticSettings();
                    RefreshPatternParams();
                    RefreshBatchSelectRuleType();
                    RefreshVolume();
                }

                // Raised on every assignment, including during init, because both properties read
                // from the item.
                RaiseMaxTradeTimesChanged();
                RaisePropertyChanged("IsMaxTradeTimesVisible");
            }
        }

        public Action<string, bool> SetPatternToolTipAction { get; set; }

        public bool IsMaxTradeTimesVisible
        {
            get
            {
                // Shown only when an item exists and its pattern set marks the max trade count as
                // required.
                return SelectPatternItem != null && SelectPatternItem.PatternSet.MaxTradeCountIsMust;
            }
        }

        public int MaxTradeTimes
        {
            get
            {
                // Reads -1 without an item; the setter silently ignores values while no item is
                // selected.
                return SelectPatternItem == null ? -1 : SelectPatternItem.PatternSet.MaxTradeCount;
            }
            set
            {
                if (SelectPatternItem != null)
                {
                    SelectPatternItem.PatternSet.MaxTradeCount = value;
                }
            }
        }

        public void RaiseMaxTradeTimesChanged()
        {
            RaisePropertyChanged("MaxTradeTimes");
        }

        /// <summary>
        /// 刷新模式参数列表PatternParams
        /// </summary>
        private void RefreshPatternParams()
        {
            // Cleared first so repeated refreshes do not duplicate entries. Take a setting with
            // parameters A (required), B (optional) and the default volume parameter. By default
            // only A is listed; with show-all, A and B are listed. The volume parameter is never
            // listed.
            PatternParams.Clear();

            var oTacticSettings = PatternTacticSettings;
            if (oTacticSettings == null)
            {
                return;
            }
            bool bAll = isShowAllPatternParam;
            foreach (var onceItem in oTacticSettings)
            {
                foreach (var param in onceItem.Parameters)
                {
                    if (bAll || param.IsMust)
                    {
                        if (!CPatternItem.IsDefaultVolumeParam(param.DataType, param.Name)) //量参数不在此处单独处理
                        {
                            PatternParams.Add(param);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook, called after the parameter list is rebuilt both in InitPattern and on item
        /// change.
        /// </summary>
        public virtual void RefreshVolume()
        {

        }

        /// <summary>
        /// Empty hook, called between the parameter refresh and the volume refresh.
        /// </summary>
        protected virtual void RefreshBatchSelectRuleType()
        {
            
        }

        /// <summary>
        /// Refresh code clears and refills this same instance rather than replacing it.
        /// </summary>
        public ObservableCollection<CTacticsParameter> PatternParams { get; set; } = new ObservableCollection<CTacticsParameter>();

        public List<CTacticSetting> PatternTacticSettings { get; set; }

        /// <summary>
        /// Callback handed to the pattern creator. It replaces the selection only when the
        /// recreated pattern has the same strategy name. The replacement runs the full
        /// SelectPattern setter, which re-resolves the item and reloads its settings.
        /// </summary>
        private void OnPatternReCreated(CPatternItem item)
        {
            if (SelectPattern != null && string.Compare(item.StrategyName, SelectPattern.StrategyName) == 0)
            {
                SelectPattern = item;
            }
        }

        /// <summary>
        /// Returns null when no item is selected or the service reports an error. When a volume
        /// parameter exists but the parameter count is invalid, only an information box is shown.
        /// Any other error offers to open the pattern creator, with OnPatternReCreated as the
        /// callback.
        /// </summary>
        public List<CTacticSetting> GetPatternTacticSettings()
        {
            if (SelectPatternItem == null)
            {
                return null;
            }
            var oService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            string strError = oService.GetValidTacticSettings(
                SelectPatternItem,
                out var ret,
                out bool existsVol,
                out bool validParamCount);
            if (!string.IsNullOrEmpty(strError))
            {
                if (existsVol && !validParamCount)
                {
                    MessageBox.Show(strError, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    var oRet = MessageBox.Show(strError + "，确定跳转到模式生成器重新生成？", "跳转确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (oRet == DialogResult.OK)
                    {
                        var oMS = ServiceLocator.Current.GetInstance<IModuleService>();
                        oMS.ShowPatternCreator(SelectPattern.StrategyName, SelectPattern.Author, true, OnPatternReCreated);
                    }
                }
                return null; //出错则不给打开界面
            }
            return ret;
        }

        #region Confirm

        private PlaceOrderEntity confirmPoeSummary = null;
        public PlaceOrderEntity ConfirmPoeSummary
        {
            get
            {
                if (confirmPoeSummary == null)
                {
                    // Created lazily with an empty display price and a default trade account, so
                    // bindings reading PO.tradeAcc find a value.
                    confirmPoeSummary = new PlaceOrderEntity
                    {
                        PlaceOrderDisplayPrice = new PlaceOrderDisplayPriceEntity(),
                    };
                    confirmPoeSummary.PO.tradeAcc = new NativeTradeAccountID(default(NativeInterLoginId), string.Empty, 0, 0);
                }
                return confirmPoeSummary;
            }
            set
            {
                confirmPoeSummary = value;
                RaisePropertyChanged("ConfirmPoeSummary");
            }
        }

        private PlaceOrderEntity firstPoEntity = null;
        public PlaceOrderEntity FirstPoEntity
        {
            get
            {
                // Recomputed on every read: either the first response order or a new empty entity.
                // Reading it raises no change notification.
                if (RspPlaceOrderList != null && RspPlaceOrderList.Count > 0)
                {
                    firstPoEntity = RspPlaceOrderList.FirstOrDefault();
                }
                else
                {
                    firstPoEntity = new PlaceOrderEntity();
                }
                return firstPoEntity;
            }
        }

        private List<PlaceOrderEntity> rspPlaceOrderList = null;
        public List<PlaceOrderEntity> RspPlaceOrderList
        {
            get
            {
                // Created lazily, so the getter always returns a list.
                return rspPlaceOrderList ?? (rspPlaceOrderList = new List<PlaceOrderEntity>());
            }
            set
            {
                rspPlaceOrderList = value;
                RaisePropertyChanged("RspPlaceOrderList");
            }
        }

        private bool enablePlaceOrderRuleSetting = false;
        public bool EnablePlaceOrderRuleSetting
        {
            get
            {
                return enablePlaceOrderRuleSetting;
            }
            set
            {
                enablePlaceOrderRuleSetting = value;
                RaisePropertyChanged(nameof(EnablePlaceOrderRuleSetting));
                // Disabling also clears UsePlaceOrderRuleSetting, whose own hook therefore runs
                // before SetEnablePlaceOrderRuleSetting.
                if (!enablePlaceOrderRuleSetting)
                {
                    UsePlaceOrderRuleSetting = false;
                }

                SetEnablePlaceOrderRuleSetting(enablePlaceOrderRuleSetting);
            }
        }

        private bool usePlaceOrderRuleSetting = false;
        public bool UsePlaceOrderRuleSetting
        {
            get
            {
                // The stored flag is kept while pattern trading is off, so turning trading back on
                // restores its effective value.
                return selectedPatternTrade 
                    && usePlaceOrderRuleSetting;
            }
            set
            {
                usePlaceOrderRuleSetting = value;
                RaisePropertyChanged(nameof(UsePlaceOrderRuleSetting));

                SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            }
        }
        /// <summary>
        /// Default rule is a user-defined volume with a value of 1.0.
        /// </summary>
        protected PlaceOrderRule currentPlaceOrderRule = new PlaceOrderRule
        {
            type = ETraderVolumeRule.UserDefVolume,
            value = 1.0
        };

        /// <summary>
        /// 更新确认汇总信息
        /// </summary>
        public virtual void UpdateConfirmPoSummaries()
        {
            if (RspPlaceOrderList == null)
            {
                ConfirmPoeSummary.TradeId = "0";
                return;
            }

            // TradeId carries the order count and Quantity the summed quantities. For example,
            // three orders with quantities 2, 3 and 5 give TradeId "3" and Quantity 10. The fields
            // are set directly without change notification, so the view is told to refresh its
            // totals afterwards.
            ConfirmPoeSummary.TradeId = RspPlaceOrderList.Count.ToString();
            ConfirmPoeSummary.Quantity = 0;
            foreach (var poEntity in RspPlaceOrderList)
            {
                ConfirmPoeSummary.Quantity += poEntity.Quantity;
            }

            if (view is IBasePlaceOrderCommonView)
            {
                ((IBasePlaceOrderCommonView)view).UpdateTotalSummary();
            }
        }
       
        #endregion

        private DelegateCommand<object> checkAllConfirmTradeAccountCmd = null;
        public DelegateCommand<object> CheckAllConfirmTradeAccountCmd
        {
            get
            {
                // Created on first access and reused afterwards.
                return checkAllConfirmTradeAccountCmd ?? (checkAllConfirmTradeAccountCmd = new DelegateCommand<object>(CheckAllConfirmTradeAccountCmdExute));
            }
        }

        private void CheckAllConfirmTradeAccountCmdExute(object obj)
        {
            if (RspPlaceOrderList == null || obj == null)
            {
                return;
            }

            // The parameter must be a boxed bool; null is ignored above, and any other type fails
            // the cast.
            bool isChecked = (bool)obj;
            foreach (var poEntity in RspPlaceOrderList)
            {
                poEntity.IsChecked = isChecked;
            }
        }

        protected virtual void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {

        }
        protected virtual void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {

        }

        protected virtual void ResetOrderPanePermission()
        {

        }

        /// <summary>
        /// 选择交易账户或模式后，如果模式没有资金账户的话，需要自动选择交易账户
        /// </summary>
        protected virtual void SetSelectedTradeAccount()
        {

        }

        public void RefreshAccountsOnPatternChanged(BindingList<TradeAccountEntity> tradeAccList)
        {
           
            // Order: permissions are reset, then the accounts are bound to the view, then an
            // account is auto-selected from the freshly bound list.
            ResetOrderPanePermission();

            if (view is IBasePlaceOrderCommonView) 
            {
                ((IBasePlaceOrderCommonView)view).BindTradeAccounts(tradeAccList);
            }

            SetSelectedTradeAccount();
        }

        protected virtual void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {

        }

        /// <summary>
        /// 设置下单窗口
        /// </summary>
        protected virtual void SetPlaceOrderPane()
        {
            
        }

        /// <summary>
        /// 设置交易账户持仓列表
        /// </summary>
        protected virtual void SetTradeAccPositionList()
        {

        }

        /// <summary>
        /// 获取下单来源
        /// </summary>
        protected virtual string GetPlaceOrderSource(PlaceOrderPane placeOrderPane)
        {
            // Any pane not listed below, such as the normal panes, keeps the default label. Stock
            // and futures variants of a pane share one label.
            string source = "普通下单";
            switch (placeOrderPane)
            {
                case PlaceOrderPane.Mode:
                case PlaceOrderPane.StockMode:
                    source = "模式运行";
                    break;
                case PlaceOrderPane.Handicap:
                case PlaceOrderPane.StockHandicap:
                    source = "盘口下单";
                    break;
                case PlaceOrderPane.AccPosition:
                case PlaceOrderPane.StockAccPosition:
                    source = "账户调仓";
                    break;
                case PlaceOrderPane.AdjustPosition:
                case PlaceOrderPane.StockAdjustPosition:
                    source = "合约调仓";
                    break;
                case PlaceOrderPane.BatchOrder:
                case PlaceOrderPane.BatchStockOrder:
                    source = "批量下单";
                    break;
                case PlaceOrderPane.MarginBuying:
                case PlaceOrderPane.ShortSelling:
                case PlaceOrderPane.SellingReimbursement:
                case PlaceOrderPane.SecurityReimbursement:
                case PlaceOrderPane.ReturnFund:
                case PlaceOrderPane.ReturnSec:
                    source = "融资融券";
                    break;
            }
            return source;
        }

        /// <summary>
        /// 获取当前下单窗口对应的权限类型
        /// </summary>
        protected virtual NativePrivilegeType GetNativePrivilegeType()
        {
            // Panes not listed below yield Unknown. The mode panes depend on the selected
            // pattern's IsAuthCondition, which is why SelectPattern compares the result before and
            // after assignment.
            NativePrivilegeType privilegeType = NativePrivilegeType.Unknown;
            switch (PlaceOrderPaneIndex)
            {
                case PlaceOrderPane.Normal:
                case PlaceOrderPane.StockNormal:
                    privilegeType = NativePrivilegeType.PTA_ORDINARYORDER;
                    break;
                case PlaceOrderPane.AdjustPosition:
                case PlaceOrderPane.StockAdjustPosition:
                    privilegeType = NativePrivilegeType.PTA_CONTRACTTRANSFER;
                    break;
                case PlaceOrderPane.AccPosition:
                case PlaceOrderPane.StockAccPosition:
                    privilegeType = NativePrivilegeType.PTA_ACCOUNTTRANSFER;
                    break;
                case PlaceOrderPane.Mode:
                case PlaceOrderPane.StockMode:
                    privilegeType = SelectPattern != null && SelectPattern.IsAuthCondition ? NativePrivilegeType.PTA_MODELORDER : NativePrivilegeType.Unknown;
                    break;
                case PlaceOrderPane.MarginBuying:
                case PlaceOrderPane.ShortSelling:
                case PlaceOrderPane.SellingReimbursement:
                case PlaceOrderPane.SecurityReimbursement:
                case PlaceOrderPane.ReturnFund:
                case PlaceOrderPane.ReturnSec:
                    privilegeType = NativePrivilegeType.PTA_MARGINTRADING;
                    break;
            }
            return privilegeType;
        }

        #region 下单那边代码

        #region 品种代码
        /// <summary>
        /// Both code lists stay null until InitMultiCode runs.
        /// </summary>
        public BindingList<NativeCodeID> StockCodeIDList { get; private set; }
        public BindingList<NativeCodeID> FutureCodeIDList { get; private set; }

        public void InitMultiCode()
        {
            if (StockCodeIDList == null)
            {
                StockCodeIDList = new BindingList<NativeCodeID>();
            }
            if (FutureCodeIDList == null)
            {
                FutureCodeIDList = new BindingList<NativeCodeID>();
            }
        }

        /// <summary>
        /// Each code goes to the stock or the futures list according to the contract data. A code
        /// already present in its list is skipped. The list access has no null checks, so
        /// InitMultiCode must have run first. The position hook runs once after all codes are
        /// added.
        /// </summary>
        public void AddCodeIDs(List<NativeCodeID> codeIDs, bool isInit = false)
        {
            if (codeIDs == null)
            {
                return;
            }

            foreach (var codeID in codeIDs)
            {
                if (DataManager.Instance.DataCenter.ContractPropertyData.IsStockContract(codeID))
                {
                    if (!StockCodeIDList.Contains(codeID))
                    {
                        StockCodeIDList.Add(codeID);
                    }
                }
                else
                {
                    if (!FutureCodeIDList.Contains(codeID))
                    {
                        FutureCodeIDList.Add(codeID);
                    }
                }
            }

            SetTradeAccPositionList();
        }

        public void InitCodeIDs(List<NativeCodeID> codeIDs)
        {
            // The clears tolerate missing lists, but the following add still needs both lists to
            // exist.
            FutureCodeIDList?.Clear();
            StockCodeIDList?.Clear();
            AddCodeIDs(codeIDs, true);
        }

        public void RemoveCodeIDs(List<NativeCodeID> codeIDs)
        {
            if (codeIDs == null)
            {
                return;
            }

            // Each code is removed from both lists, since it could be in either; the position hook
            // runs once afterwards.
            foreach (NativeCodeID codeID in codeIDs)
            {
                StockCodeIDList?.Remove(codeID);
                FutureCodeIDList?.Remove(codeID);
            }

            SetTradeAccPositionList();
        }
        #endregion

        #region 优先份额处理
        internal virtual void CheckAllTradeAccOrder(bool isCheckedAll)
        {

        }
        internal virtual void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        {

        }
        #endregion

        #region 组合交易品种代码
        /// <summary>
        /// Created eagerly, so the goods methods can use it without initialization.
        /// </summary>
        public BindingList<GoodsItem> GoodsItems { get; private set; } = new BindingList<GoodsItem>();

        public void InitGoodsItems(List<GoodsItem> items)
        {
            // Replaces the contents while keeping the same bound instance.
            GoodsItems.Clear();
            foreach (var item in items)
            {
                GoodsItems.Add(item);
            }
        }

        public void AddGoodsItems(List<GoodsItem> items)
        {
            foreach (var item in items)
            {
                // Duplicates are detected by matching CodeID, not by item identity.
                var FindIndex = GoodsItems.FindIndex(c => c.CodeID.Equals(item.CodeID));
                if (FindIndex < 0)
                {
                    GoodsItems.Add(item);
                }
            }
        }

        public void RemoveGoodsItems(List<GoodsItem> items)
        {
            foreach (GoodsItem item in items)
            {
                // Removal uses the item's own equality, unlike AddGoodsItems, which matches by
                // CodeID.
                GoodsItems.Remove(item);
            }
        }
        #endregion

        /// <summary>
        /// 算法交易设置
        /// </summary>
        /// <param name="AlgoSetting"></param>
        /// <param name="bStock"></param>
        /// <param name="actionAfterSelect"></param>
        protected void SetAlgorithmTradeTemplate(GoodsAlgorithmTradeSetting AlgoSetting, bool bStock, Action<CAlgorithmTradeTemplate> actionAfterSelect)
        {
            // Shows the algorithm template editor as a modal, centered, fixed-size dialog owned by
            // the view's form. The callback receives the edited setting only when the dialog
            // returns OK; cancelling leaves the caller's setting untouched.
            var ctrlAlgoOption = new AlgorithmTradeOptionsUC();

            var aModel = ctrlAlgoOption.ViewModel;
            aModel.Init(AlgoSetting.Template, string.Empty, bStock);

            var formOption = new FormOptions("算法交易设置模板")
            {
                Owner = null,
                FormSize = ctrlAlgoOption.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };

            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();

            // Overrides the null owner set in the initializer with the form hosting this view.
            formOption.Owner = (Form)ClientHelper.GetOwnerForm(view);
            if (service.ShowUserControl(ctrlAlgoOption, formOption).DialogResult == DialogResult.OK)
            {
                actionAfterSelect.Invoke(aModel.AlgoTradeSetting);
            }
        }
        protected virtual void SaveLastPlaceOrderRule(ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            // The last used rule type and value are written into the global trade settings and
            // then persisted immediately.
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType = placeOrderRuleType;
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue = placeOrderRuleValue;

            BriviVik.Common.SysGlobals.SaveSysTradeSettings();
        }
        #endregion
    }
}
