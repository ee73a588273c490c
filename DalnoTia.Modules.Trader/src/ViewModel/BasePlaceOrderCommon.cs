/*
 * Shared base view model for the order-entry panes. It tracks the active pane, the selected
 * trading pattern and its tactic parameters, the stock and futures code lists, the batch goods
 * items, and the response list from a batch order. A pattern is chosen through
 * EnableTradeModelSetting, which calls ShowTradeSelectModel. That sets SelectPattern, whose setter
 * looks up SelectPatternItem, whose setter loads PatternTacticSettings through
 * GetPatternTacticSettings and rebuilds PatternParams. InitPattern sets the m_bIniting flag so it
 * can apply ready-made values without the service lookups in those setters. Derived panes plug in
 * through empty virtual hooks such as SetPlaceOrderPane, SetTradeAccPositionList and
 * RefreshVolume.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;

namespace DalnoTia.Modules.Trader.ViewModel
{
    /// <summary>
    /// Derived panes get their pane-specific behaviour by overriding the empty virtual hooks. The
    /// pattern, pane and code-list state here is shared by all of them.
    /// </summary>
    public class BasePlaceOrderCommon : BaseGangedViewModel
    {
        /// <summary>
        /// 多商品单账户下单
        /// </summary>
        public bool IsMulGoodsOrder { get; set; } = true;

        public bool IsShowSuccessGoto { get; set; } = true;

        #region 规则参数

        /// <summary>
        /// 当前策略规则
        /// </summary>
        protected PlaceOrderRule currentPlaceOrderRule = new PlaceOrderRule() {@type = ETraderVolumeRule.UserDefVolume, value = 1};

        /// <summary>
        /// 缓存持仓，持仓服务未更新时使用
        /// </summary>
        protected List<PositionSizeEntity> cachePositionSizeList;
        /// <summary>
        /// Reads the position list from the global data center and passes the version counter by
        /// ref. A non-null result replaces the cache. A null result returns the last cached list,
        /// so callers always get the most recent list seen.
        /// </summary>
        protected List<PositionSizeEntity> positionSizeList
        {
            get
            {
                var positionList = DataManager.Instance.DataCenter.PsData.GetPositionList(ref cachePositionSizeVersion);
                if (positionList != null)
                {
                    cachePositionSizeList = positionList;
                }

                return cachePositionSizeList;
            }
            // Writes only the cache. The next read still overwrites it whenever the data center
            // returns a non-null list.
            set { cachePositionSizeList = value; }
        }

        public List<PositionSizeEntity> GetPositionSizeList()
        {
            return positionSizeList;
        }

        protected PlaceOrderPane placeOrderPaneIndex;

        /// <summary>
        /// 下单界面序号
        /// </summary>
        public PlaceOrderPane PlaceOrderPaneIndex
        {
            get { return placeOrderPaneIndex; }
            // Every assignment resets CalWithPositionFlag to None, even if the same pane is
            // assigned again. SetPlaceOrderPane runs last, so a derived pane sees the new index
            // and the cleared flag.
            set
            {
                placeOrderPaneIndex = value;
                RaisePropertyChanged("PlaceOrderPaneIndex");
                CalWithPositionFlag = ECalWithPositionFlag.None;
                SetPlaceOrderPane();
            }
        }

        public bool IsModeOrder
        {
            get { return PlaceOrderPaneIndex == PlaceOrderPane.Mode || PlaceOrderPaneIndex == PlaceOrderPane.StockMode; }
        }

        public bool IsMulGoods
        {
            // IsMulGoodsOrder defaults to true, so by default this is true on every pane, and
            // MulGoodsDesc returns a description instead of an empty string.
            get { return IsMulGoodsOrder || IsModeOrder; }
        }

        /// <summary>
        /// Starts at -1 and is updated by the data center through the ref argument in
        /// positionSizeList.
        /// </summary>
        private int cachePositionSizeVersion = -1;

        public string MulGoodsDesc
        {
            get
            {
                if (!IsMulGoods)
                {
                    return string.Empty;
                }
                // Relies on the enum order: panes at or after StockNormal use the stock code list,
                // the others use the futures list. For example, three stock codes on a stock pane
                // give the multi-goods text with the count 3, and one code gives that code's text.
                var goodsList = PlaceOrderPaneIndex >= PlaceOrderPane.StockNormal ? StockCodeIDList : FutureCodeIDList;
                switch (goodsList.Count)
                {
                    case 0:
                        return "商品：无";
                    case 1:
                        return "商品：" + goodsList[0].code;
                    default:
                        return string.Format("多商品({0})", goodsList.Count);
                }
            }
        }
        #endregion

        #region  批量下单成功信息

        public bool OrderListLocking { get; set; }

        /// <summary>
        /// 持仓-开盘情况
        /// </summary>
        public List<PositionSizeEntity> InitPositionSizeList { get; set; }

        /// <summary>
        /// 波动量-开盘情况
        /// </summary>
        public List<PmVolumnData> InitVolumnList { get; set; }

        #endregion

        #region 模式相关属性

        /// <summary>
        /// 当前为平仓模式
        /// </summary>
        public bool IsCoverMode
        {
            get
            {
                // Cover mode holds only on a mode pane when some tactic setting has a default side
                // parameter whose value is a close side. Without loaded settings it is false.
                if (IsModeOrder && PatternTacticSettings != null)
                {
                    return PatternTacticSettings.Exists(c =>
                    {
                        return c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name)
                                                        && CPatternItem.IsCloseSide(d.Value));
                    }
                    );
                }
                return false;
            }
        }

        /// <summary>
        /// 是否需要按持仓计算
        /// </summary>
        public ECalWithPositionFlag CalWithPositionFlag { get; set; }

        /// <summary>
        /// 计算方式正在变化中
        /// </summary>
        public bool CalWithPositionFlagChanging { get; set; }

        /// <summary>
        /// Runs once per params object, because it sets the Inited flag. While m_bIniting is true,
        /// the SelectPattern setter skips the service lookup and the SelectPatternItem setter skips
        /// its reload, so the tactic settings from initParams are kept and not fetched again. The
        /// refresh calls then run on those settings.
        /// </summary>
        public void InitPattern(ModelInitPatternParams initParams)
        {
            if (initParams == null || initParams.Inited)
            {
                return;
            }
            initParams.Inited = true;

            m_bIniting = true;

            // Assigned in this order so that the pattern's flags and tooltip update first. The
            // ready item then goes in without a lookup.
            SelectPattern = initParams.PatternItem;
            SelectPatternItem = initParams.PatternCreatorItem;

            PatternParams.Clear();
            PatternTacticSettings = initParams.TacticSettings;
            this.RefreshPatternParams();

            // The batch rule type and volume hooks run after PatternParams is rebuilt, so
            // overrides see the new parameters.
            this.RefreshBatchSelectRuleType();
            this.RefreshVolume();
            m_bIniting = false;
        }

        public bool EnablePriceUC
        {
            get
            {
                // The price control is enabled when no pattern is selected, or when the pattern's
                // settings have more than three default move-position parameters.
                return SelectPattern == null || CPatternItem.GetDefaultMovePositionParams(PatternTacticSettings).Count > 3;
            }
        }

        private bool m_bIniting;

        private CPatternItem selectPattern;
        public CPatternItem SelectPattern
        {
            get { return selectPattern; }
            set
            {
                // In mode panes the privilege type depends on SelectPattern, so it is read before
                // and after the assignment. The tooltip callback gets true when the required
                // privilege changed.
                NativePrivilegeType privilegeType = GetNativePrivilegeType();
                selectPattern = value;
                RaisePropertyChanged("SelectPatternDesc");
                RaisePropertyChanged("ChangePatternDesc");

                NativePrivilegeType privilegeType1 = GetNativePrivilegeType();
                SetPatternToolTipAction?.Invoke(value?.StrategyDesc, (privilegeType != privilegeType1));

                // Clearing the pattern also clears the item. Outside initialisation, that empties
                // PatternTacticSettings and PatternParams through the SelectPatternItem setter.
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
                    // Position lists are recalculated only when a pattern is set, passing false so
                    // the recalculation is not marked as custom.
                    this.SetTradeAccPositionList(false);
                    
                    if (!this.m_bIniting)
                    { 
                        // Looks up the creator item by strategy name and author. Its setter then
                        // validates and loads the tactic settings.
                        SelectPatternItem = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetStrategyItem(value, value.StrategyName, value.Author);
                    }
                }
                // Raised last because EnablePriceUC reads PatternTacticSettings, which the item
                // assignment above may have just replaced.
                RaisePropertyChanged("EnablePriceUC");
            }
        }

        public string SelectPatternDesc
        {
            get
            {
                return selectPattern?.StrategyName ?? "...";
            }
        }
        public string ChangePatternDesc
        {
            get
            {
                return "...";
            }
        }

        private bool selectedPatternDataSource = true;
        public bool SelectedPatternDataSource
        {
            get { return selectedPatternDataSource; }
            set
            {
                selectedPatternDataSource = value;
                RaisePropertyChanged("SelectedPatternDataSource");
            }
        }

        private bool selectedPatternTrade = true;
        public bool SelectedPatternTrade
        {
            get { return selectedPatternTrade; }
            set
            {
                selectedPatternTrade = value;
                RaisePropertyChanged("SelectedPatternTrade");
                // UsePlaceOrderRuleSetting is ANDed with this flag in its getter, so its bound
                // value changes too.
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
            }
        }
        private bool isShowAllPatternParam;
        public bool IsShowAllPatternParam
        {
            get { return isShowAllPatternParam; }
            set
            {
                isShowAllPatternParam = value;
                RaisePropertyChanged("IsShowAllPatternParam");
                // Rebuilds the list right away, so switching between all and required-only
                // parameters takes effect without reloading the pattern.
                RefreshPatternParams();
            }
        }

        public ObservableCollection<CTacticsParameter> PatternParams { get; set; } = new ObservableCollection<CTacticsParameter>();

        private CPatternCreatorItem selectPatternItem;
        public CPatternCreatorItem SelectPatternItem
        {
            get { return selectPatternItem; }
            set
            {
                selectPatternItem = value;
                // Outside initialisation, a null item clears the settings. Otherwise the settings
                // are reloaded, and that reload may show message boxes and give null. The refresh
                // hooks then run on whatever was loaded.
                if (!m_bIniting)
                {
                    PatternParams.Clear();
                    PatternTacticSettings = value == null ? null : GetPatternTacticSettings();
                    RefreshPatternParams();
                    RefreshBatchSelectRuleType();
                    RefreshVolume();
                }
                // Raised on every assignment, including during initialisation, because both
                // properties read the item directly.
                RaiseMaxTradeTimesChanged();
                RaisePropertyChanged("IsMaxTradeTimesVisible");
            }
        }
        public Action<string, bool> SetPatternToolTipAction { get; set; }

        public bool IsMaxTradeTimesVisible
        {
            get { return SelectPatternItem != null && SelectPatternItem.PatternSet.MaxTradeCountIsMust; }
        }
        public int MaxTradeTimes
        {
            // -1 when no item is selected.
            get { return SelectPatternItem != null ? SelectPatternItem.PatternSet.MaxTradeCount : -1; }
            // Writes straight into the item's pattern set. It does nothing without an item and
            // raises no change notification.
            set { if (SelectPatternItem != null) SelectPatternItem.PatternSet.MaxTradeCount = value; }
        }

        public void RaiseMaxTradeTimesChanged()
        {
            RaisePropertyChanged("MaxTradeTimes");
        }

        /// <summary>
        /// Keeps a parameter only if it is required, or if all parameters are shown, and it is not
        /// a default hidden or volume parameter. For example, with a required A and an optional B,
        /// only A appears until IsShowAllPatternParam is turned on.
        /// </summary>
        private void RefreshPatternParams()
        {
            PatternParams.Clear();
            var tacticSettings = PatternTacticSettings;
            if (tacticSettings == null)
                return;
            bool isAll = isShowAllPatternParam;
            foreach (CTacticSetting c in tacticSettings)
            {
                foreach (CTacticsParameter d in c.Parameters)
                {
                    if (isAll || d.IsMust)
                    {
                        if (!CPatternItem.IsDefaultHideOrVolumeParam(d))
                        {
                            PatternParams.Add(d);
                        }
                    }
                }
            }
        }
        public List<CTacticSetting> PatternTacticSettings { get; set; }

        /// <summary>
        /// Callback from the pattern creator. It replaces the selection only when the recreated
        /// pattern has the same strategy name. Assigning SelectPattern then runs the full lookup
        /// and reload again.
        /// </summary>
        private void OnPatternReCreated(CPatternItem item)
        {
            if (SelectPattern != null && string.Compare(item.StrategyName, SelectPattern.StrategyName) == 0)
            {
                SelectPattern = item;
            }
        }

        public virtual void RefreshVolume()
        {

        }
        protected virtual void RefreshBatchSelectRuleType()
        {

        }
       
        /// <summary>
        /// Has three outcomes. With no error it returns the validated settings. A function-only
        /// error shows an information box and returns null. Any other error offers to open the
        /// pattern creator, with OnPatternReCreated as the callback, and returns null whether or
        /// not the user accepts.
        /// </summary>
        public List<CTacticSetting> GetPatternTacticSettings()
        {
            if (SelectPatternItem == null)
            {
                return null;
            }

            string error = null;
            List<CTacticSetting> tacticSettings;
            bool funcError, exprError;

            error = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetValidTacticSettings(SelectPatternItem,out tacticSettings, out funcError, out exprError);
            
            if(!String.IsNullOrEmpty(error))
            {
                if (funcError && !exprError)
                {
                    MessageBox.Show(error, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }
                if (MessageBox.Show(error + "，确定跳转到模式生成器重新生成？", "跳转确认", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Reads SelectPattern for the name and author. When called from the
                    // SelectPatternItem setter, SelectPattern has already been assigned.
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(SelectPattern.StrategyName,
                        SelectPattern.Author, true, OnPatternReCreated);
                }
                return null;
            }

            return tacticSettings;
        }

        private PlaceOrderEntity confirmPoeSummary;
        public PlaceOrderEntity ConfirmPoeSummary
        {
            get
            {
                // Created on first read with an empty display price and an empty trade account, so
                // bindings to PO.tradeAcc always find an object.
                if (confirmPoeSummary == null)
                {
                    confirmPoeSummary = new PlaceOrderEntity {PlaceOrderDisplayPrice = new PlaceOrderDisplayPriceEntity()};
                    confirmPoeSummary.PO.tradeAcc = new NativeTradeAccountID(default(NativeInterLoginId), string.Empty, string.Empty, 0, default(NativeMarketType));
                }
                return confirmPoeSummary;
            }
            set
            {
                confirmPoeSummary = value;
                RaisePropertyChanged("ConfirmPoeSummary");
            }
        }
        private PlaceOrderEntity firstPoEntity;
        public PlaceOrderEntity FirstPoEntity
        {
            get
            {
                // Recomputed on each read. When there are no responses, a fresh empty entity is
                // returned each time rather than a shared one.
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
        private List<PlaceOrderEntity> rspPlaceOrderList;
        public List<PlaceOrderEntity> RspPlaceOrderList
        {
            // Created on first read, so this getter never returns null.
            get { return rspPlaceOrderList ?? (rspPlaceOrderList = new List<PlaceOrderEntity>()); }
            set
            {
                rspPlaceOrderList = value;
                RaisePropertyChanged("RspPlaceOrderList");
            }
        }

        /// <summary>
        /// 当前下单报价类型是否有模式
        /// </summary>
        public bool IsPriceTypeHavePattern { get; set; }

        protected bool enableTradeModelSetting;

        public bool EnableTradeModelSetting
        {
            get
            {
                return enableTradeModelSetting;
            }
            set
            {
                // Repeated assignments of the same value are ignored, so the selector dialog is
                // not opened twice.
                if (value == enableTradeModelSetting)
                {
                    return;
                }

                if (value)
                {
                    ShowTradeSelectModel();
                }
                else
                {
                    SelectPattern = null;
                }
                // The stored flag reflects whether a pattern actually ended up selected. For
                // example, requesting true and then cancelling the selector leaves the flag false,
                // and the hook receives false.
                enableTradeModelSetting = (SelectPattern != null);
                RaisePropertyChanged("EnableTradeModelSetting");
                RaisePropertyChanged("StrEnableTradeModel");

                SetEnableTradeRule(enableTradeModelSetting);
            }
        }

        public string StrEnableTradeModel
        {
            get
            {
                if (!enableTradeModelSetting)
                    return "启用模式";

                return string.Empty;
            }
        }

        public void ShowTradeSelectModel()
        {
            // Returns with nothing changed when the selector is cancelled, or when the chosen
            // pattern has the same strategy name and author as the current one.
            var newMode = ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternItemsSelectUC(null, false, NativeRuleVisualType.ERuleVisual_Trade);
            if (newMode == null ||
                (newMode.StrategyName.Equals(SelectPattern?.StrategyName) &&
                 newMode.Author.Equals(SelectPattern?.Author)))
                return;
            //判断批量限制
            var accMoreArr = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetBatchAccountVolumeError(newMode);
            // A non-empty batch account volume error blocks the pattern. The warning shows its
            // text and the current selection stays.
            if (!string.IsNullOrEmpty(accMoreArr))
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Warning, "启用模式" + newMode.StrategyName + "失败，" + accMoreArr);
                return;
            }
            // Assigning the pattern loads its tactic settings and rebuilds PatternParams, which
            // the search below depends on.
            SelectPattern = newMode;

            // The parameter dialog opens only if some shown parameter is not a default side
            // parameter. A pattern whose only parameters are side parameters needs no extra input.
            var index = PatternParams.FindIndex(c => !CPatternItem.IsDefaultSideParam(c.DataType, c.Name));
            if (index >= 0) //含非开平参数的展示
            {
                ServiceLocator.Current.GetInstance<IModuleService>()
                    .ShowPatternParamSettingUC(SelectPattern, PatternTacticSettings, out bool isChanged, false, false, null, true);
            }
        }

        public virtual void SetEnableTradeRule(bool enable)
        {

        }

        bool enablePlaceOrderRuleSetting = false;

        /// <summary>
        /// 是否启用下单参数配置
        /// </summary>
        public bool EnablePlaceOrderRuleSetting
        {
            get
            {
                return enablePlaceOrderRuleSetting;
            }
            // Turning the setting off also forces UsePlaceOrderRuleSetting to false before the
            // hook runs, so the hook never sees the setting disabled while it is still in use.
            set
            {
                enablePlaceOrderRuleSetting = value;
                RaisePropertyChanged("EnablePlaceOrderRuleSetting");

                if(!enablePlaceOrderRuleSetting)
                {
                    UsePlaceOrderRuleSetting = false;
                }
                SetEnablePlaceOrderRuleSetting(enablePlaceOrderRuleSetting);
            }
        }

        bool usePlaceOrderRuleSetting = false;
        /// <summary>
        /// 是否应用下单参数配置
        /// </summary>
        public bool UsePlaceOrderRuleSetting
        {
            get
            {
                // The stored value is kept while pattern trading is off, and it reads as true
                // again once SelectedPatternTrade is true.
                return SelectedPatternTrade && usePlaceOrderRuleSetting;
            }
            set
            {
                usePlaceOrderRuleSetting = value;
                RaisePropertyChanged("UsePlaceOrderRuleSetting");

                // The hook gets the stored value, not the getter's result, which is also ANDed
                // with SelectedPatternTrade.
                SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            }
        }

        /// <summary>
        /// 全选批量账户
        /// </summary>
        DelegateCommand<object> checkAllConfirmTradeAccountCmd;
        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        public DelegateCommand<object> CheckAllConfirmTradeAccountCmd
        {
            get
            {
                return checkAllConfirmTradeAccountCmd ??
                    (checkAllConfirmTradeAccountCmd = new DelegateCommand<object>(CheckAllConfirmTradeAccountCmdExute));
            }
        }

        protected virtual void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {

        }

        protected virtual void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {

        }

        /// <summary>
        /// The view is cast to IUserControl for the base class. A view that does not implement that
        /// interface makes the cast throw.
        /// </summary>
        public BasePlaceOrderCommon(IBasePlaceOrderCommonView view)
            : base((IUserControl)view)
        {
        }

        /// <summary>
        /// TradeId holds the number of response orders as text, and Quantity holds their total. For
        /// example, orders of 2, 5 and 1 give TradeId "3" and Quantity 8.
        /// </summary>
        public virtual void UpdateConfirmPoSummaries()
        {
            if (RspPlaceOrderList == null)
            {
                ConfirmPoeSummary.TradeId = "0";
                return;
            }
            ConfirmPoeSummary.TradeId = RspPlaceOrderList.Count.ToString();
            // Reset before summing, so repeated calls do not add up.
            ConfirmPoeSummary.Quantity = 0;
            foreach (var item in RspPlaceOrderList)
            {
                ConfirmPoeSummary.Quantity += item.Quantity;
            }
            // The view is asked to redraw the total only if it implements the base view interface.
            if (this.view != null && this.view is IBasePlaceOrderCommonView bView)
                bView.UpdateTotalSummary();
        }
        /// <summary>
        /// The command parameter must be a boxed bool, otherwise the cast throws. A null parameter
        /// does nothing.
        /// </summary>
        private void CheckAllConfirmTradeAccountCmdExute(object obj)
        {
            if (RspPlaceOrderList == null || obj == null)
                return;

            bool isSelected = (bool)obj;
            foreach (var item in RspPlaceOrderList)
            {
                item.IsChecked = isSelected;
            }
        }

        protected virtual void ResetOrderPanePermission()
        {

        }

        protected virtual void SetSelectedTradeAccount()
        {
            
        }
        /// <summary>
        /// Permissions are reset before the accounts are bound, and the selection is restored only
        /// after binding, so the selection hook sees the new list.
        /// </summary>
        public void RefreshAccountsOnPatternChanged(BindingList<TradeAccountEntity> tradeAccList)
        {
            this.ResetOrderPanePermission();
            if (this.view != null && this.view is IBasePlaceOrderCommonView v)
                v.BindTradeAccounts(tradeAccList);

            this.SetSelectedTradeAccount();
        }

        protected virtual void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {

        }

        protected virtual void SetPlaceOrderPane()
        {
            
        }
        protected virtual  void SetTradeAccPositionList(bool isCustomRecal = false)
        {

        }

        /// <summary>
        /// Panes not listed here, such as Normal, keep the default source label. Stock and futures
        /// variants of each pane share a label.
        /// </summary>
        protected virtual string GetPlaceOrderSource(PlaceOrderPane placeOrderPane)
        {
            string source = "交易师";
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
                default:
                    break;
            }
            return source;
        }

        /// <summary>
        /// 交易界面权限映射
        /// </summary>
        /// <returns></returns>
        protected virtual NativePrivilegeType GetNativePrivilegeType()
        {
            // Panes not listed here need no privilege (Unknown).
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
                    // A mode pane needs the model-order privilege only for a pattern with an
                    // authorisation condition and without super authorisation. Otherwise it needs
                    // none.
                    privilegeType = (SelectPattern != null && SelectPattern.IsAuthCondition
                                     && !SelectPattern.IsSuperAuth())
                        ? NativePrivilegeType.PTA_MODELORDER
                        : NativePrivilegeType.Unknown;
                    break;
                case PlaceOrderPane.MarginBuying:
                case PlaceOrderPane.ShortSelling:
                case PlaceOrderPane.SellingReimbursement:
                case PlaceOrderPane.SecurityReimbursement:
                case PlaceOrderPane.ReturnFund:
                case PlaceOrderPane.ReturnSec:
                    privilegeType = NativePrivilegeType.PTA_MARGINTRADING;
                    break;
                case PlaceOrderPane.Handicap:
                case PlaceOrderPane.StockHandicap:
                    privilegeType = NativePrivilegeType.PTA_QUICKORDER;
                    break;
                default:
                    break;
            }
            return privilegeType;
        }

        public BindingList<NativeCodeID> StockCodeIDList { get; private set; } = new BindingList<NativeCodeID>();

        public BindingList<NativeCodeID> FutureCodeIDList { get; private set; } = new BindingList<NativeCodeID>();

        /// <summary>
        /// Recreates either list only when it is null. Existing lists and their contents are left
        /// alone.
        /// </summary>
        public void InitMultiCode()
        {
            if (this.StockCodeIDList == null)
            {
                this.StockCodeIDList = new BindingList<NativeCodeID>();
            }

            if (this.FutureCodeIDList == null)
            {
                this.FutureCodeIDList = new BindingList<NativeCodeID>();
            }
        }

        /// <summary>
        /// Each code goes to the stock or futures list according to IsStockContract. Codes already
        /// present, by Contains equality, are skipped. A null argument returns before any position
        /// recalculation.
        /// </summary>
        public void AddCodeIDs(List<NativeCodeID> codeIDs, bool isInit = false, bool setPosList = true)
        {
            if (codeIDs == null)
                return;
            foreach (var codeID in codeIDs)
            {
                if (codeID.IsStockContract())
                {
                    if (!this.StockCodeIDList.Contains(codeID))
                    {
                        this.StockCodeIDList.Add(codeID);
                    }
                }
                else
                {
                    if (!this.FutureCodeIDList.Contains(codeID))
                    {
                        this.FutureCodeIDList.Add(codeID);
                    }
                }
            }
            // Position lists are recalculated by default after codes are added. Callers adding in
            // bulk can pass false and recalculate once themselves.
            if (setPosList) 
            {
                SetTradeAccPositionList();
            }
        }

        /// <summary>
        /// 批量下单默认商品
        /// </summary>
        /// <param name="codeIDs"></param>
        public void InitCodeIDs(List<NativeCodeID> codeIDs)
        {
            // Both lists are cleared before adding. A null argument leaves them empty and skips
            // the position recalculation, because AddCodeIDs returns early.
            FutureCodeIDList?.Clear();
            StockCodeIDList?.Clear();

            this.AddCodeIDs(codeIDs, true);
        }

        public virtual void  CheckAllTradeAccOrder(bool isCheckedAll)
        {

        }

        public virtual void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        { 

        }

        /// <summary>
        /// 批量下单商品项
        /// </summary>
        public BindingList<GoodsItem> GoodsItems { get; private set; } = new BindingList<GoodsItem>();

        /// <summary>
        /// Replaces all goods items with the given ones, in order. The argument must not be null.
        /// </summary>
        public void InitGoodsItems(List<GoodsItem> items)
        {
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
                // Duplicates are found by CodeID equality, not by object identity, so an item for
                // a code already listed is ignored.
                if (GoodsItems.FindIndex(c => c.CodeID.Equals(item.CodeID)) < 0)
                {
                    GoodsItems.Add(item);
                }
            }
        }

        public void RemoveGoodsItems(List<GoodsItem> items)
        {
            foreach (var item in items)
            {
                // Removal uses the item's own equality. An item that is not present is skipped
                // without error.
                GoodsItems.Remove(item);
            }
        }

        /// <summary>
        /// Opens a modal template dialog loaded with the current template. The callback runs only
        /// when the dialog closes with OK, and it receives the setting from the dialog's view
        /// model.
        /// </summary>
        protected void SetAlgorithmTradeTemplate(GoodsAlgorithmTradeSetting AlgoSetting, bool bStock, Action<CAlgorithmTradeTemplate> actionAfterSelect)
        {
            AlgorithmTradeOptionsUC tCtrl = new AlgorithmTradeOptionsUC();
            var tvm = tCtrl.ViewModel;

            tvm.Init(AlgoSetting.Template, string.Empty, bStock);

            FormOptions fOptions = new FormOptions("算法交易设置模板")
            {
                Owner = null,
                FormSize = tCtrl.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };

            IModuleService modSvr = ServiceLocator.Current.GetInstance<IModuleService>();

            // The owner form is taken from this view, so the dialog stays tied to the pane that
            // opened it.
            fOptions.Owner =  ClientHelper.GetOwnerForm(view);
            if (modSvr.DialogUserControl(tCtrl, fOptions) == System.Windows.Forms.DialogResult.OK)
            {
                actionAfterSelect(tvm.AlgoTradeSetting);
            }
        }

        /// <summary>
        /// Stores the last rule type and value in the global trade settings and saves them at once.
        /// The pattern and its tactic settings are stored as well, but only on non-mode panes.
        /// </summary>
        protected virtual void SaveLastPlaceOrderRule(ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType = placeOrderRuleType;
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue = placeOrderRuleValue;

            if (PlaceOrderPaneIndex != PlaceOrderPane.Mode && PlaceOrderPaneIndex != PlaceOrderPane.StockMode)
            {
                SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPatternSetting = new BriviVik.Modules.Model.Settings.PlaceOrderPatternSetting(SelectPattern, PatternTacticSettings);
            }

            SysGlobals.SaveSysTradeSettings();
        }
        #endregion
    }
}
