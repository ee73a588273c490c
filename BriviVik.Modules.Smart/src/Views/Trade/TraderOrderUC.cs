/*
 * Hosts a left strip with futures and stock mode buttons and a tab list for each mode, beside a
 * content panel that shows one order-entry child view at a time. Child views are built on first
 * use, the futures views sharing one futures view model and the stock views sharing one stock view
 * model. The IsStock flag picks which tab list is visible and which checked button gives the
 * current pane; the contract, the saved workspace XML, broker display flags and the mode buttons
 * can each set it. Account, capital, tick, position and confirm-dialog calls are forwarded to the
 * selected child view when it exists, and a timer ticks the selected stock view. The constructor
 * tags the buttons, InitUI or LoadWorkspaceSetting picks and shows a pane, and OnLoad loads the
 * workspace once before attaching the click and mode handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.ViewModel;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using ZenleTec.Modules.Interfaces;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    ///     智能下单UC
    /// </summary>
    public partial class TraderOrderUC : BaseUserControl, IPlaceOrderView, IWorkspacePart, IStockOrderView
    {
        /// <summary>
        /// Set once in OnLoad and never cleared, so a later OnLoad skips both the workspace load
        /// and the event wiring.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Filled by Init in the order PTJY, HYTC, ZHTC. It stays null until Init runs, and
        /// AttachEvent and GetSelectedOrderPane both enumerate it.
        /// </summary>
        private RadioButton[] radioBtnsFuture;

        /// <summary>
        /// Filled by Init with the nine stock buttons. Its order sets which checked button
        /// GetSelectedOrderPane returns first.
        /// </summary>
        private RadioButton[] radioBtnsStock;

        #region 字段

        /// <summary>
        /// Written only through CurCodeID, so each assignment also recomputes IsStock.
        /// </summary>
        private NativeCodeID curCodeID;
        /// <summary>
        /// Starts true. The two normal order views copy it when they are first created, and the
        /// DisableSuperUI setter pushes later changes to them.
        /// </summary>
        private bool disableSuperUI = true;

        #endregion 字段

        /// <summary>
        ///     默认构造函数、主要是界面设计器使用
        /// </summary>
        public TraderOrderUC()
            : this(null)
        {
            // this(null) leaves CurCodeID unset, so IsStock is still false here and the flag goes
            // to the futures view unless broker common functions are disabled.
            SetIsGlobalGanged(true);
            // 绑定
            InitUI(null);
        }

        /// <summary>
        ///     带参数构造函数
        /// </summary>
        /// <param name="codeId">本地化代码标识</param>
        public TraderOrderUC(NativeCodeID? codeId = null)
        {
            InitializeComponent();
            // Assigned through the property, so base.ViewModel refers to the same instance from
            // the start.
            ViewModel = new TraderOrderViewModel(this);
            // OnLoad reads SettingsXml from this item, and SaveWorkspaceSetting writes it back, so
            // it must be set before the control loads.
            ModuleItemInfo = ModuleItemConstant.TraderOrder;
            // With no code given, curCodeID keeps its default value and IsStock stays false until
            // InitUI or a workspace setting changes it.
            if (codeId != null)
            {
                CurCodeID = codeId.Value;
            }

            // This must follow InitializeComponent, because it tags the designer's radio buttons.
            Init();
            // 设置UserControlAutoSize
            ControlAppearance.ControlAutoSize(this, false, false, true);
        }

        // 当前本地化CodeID
        public NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                // IsStock follows the contract here, but SetSelectedPlaceOrderPane and
                // LoadWorkspaceSetting may overwrite it later.
                IsStock = curCodeID.IsStockContract();
            }
        }

        /// <summary>
        /// The single mode flag. GetSelectedOrderPane, Timer_Tick, GetSelectedOrderView,
        /// SetIsGlobalGanged, InitUI, BindTradeAccounts and GetWorkspaceSetting all read it. It is
        /// written by the CurCodeID setter, the broker flags, the mode buttons and a loaded
        /// workspace.
        /// </summary>
        private bool IsStock { get; set; }
        public bool WorkspaceIsChanged { get; set; }

        /// <summary>
        /// Only the two normal order views have this setting. The adjust-position and margin views
        /// never receive it.
        /// </summary>
        public bool DisableSuperUI
        {
            get { return disableSuperUI; }
            set
            {
                disableSuperUI = value;
                // Views that already exist get the new value here. Views created later copy it in
                // their property getters.
                if (normalOrderView != null)
                {
                    normalOrderView.DisableSuperUI = value;
                }

                if (stockNormalOrderView != null)
                {
                    stockNormalOrderView.DisableSuperUI = value;
                }
            }
        }

        /// <summary>
        /// Assigning this auto-property directly leaves base.ViewModel unchanged, so assignments
        /// should go through ViewModel.
        /// </summary>
        public TraderOrderViewModel viewModel { get; set; }

        /// <summary>
        ///     ViewModelCore
        /// </summary>
        public TraderOrderViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                // base.ViewModel must be kept pointing at the same instance the base class works
                // with.
                base.ViewModel = value;
            }
        }

        /// <summary>
        ///     期货下单ViewModel
        /// </summary>
        private BaseFuturePlaceOrderViewModel FuturePlaceOrderViewModel
        {
            // All three futures views share this single view model instance.
            get { return futurePlaceOrderViewModel ?? (futurePlaceOrderViewModel = new BaseFuturePlaceOrderViewModel(this, PlaceOrderPane.Normal)); }
        }

        /// <summary>
        ///     股票下单ViewModel
        /// </summary>
        private StockOrderViewModel StockOrderViewModel
        {
            // All stock views, including the margin and repayment tabs, share this single view
            // model instance.
            get { return stockOrderViewModel ?? (stockOrderViewModel = new StockOrderViewModel(this, PlaceOrderPane.StockNormal)); }
        }

        /// <summary>
        ///     刷新定时器
        /// </summary>
        protected Timer RefreshTimer
        {
            // The timer is created and its Tick handler attached together, so the handler is
            // attached once however often the property is read.
            get
            {
                if (refreshTimer == null)
                {
                    // At 500 ms the selected stock view is refreshed twice a second. A Windows
                    // Forms Timer raises Tick on the UI thread.
                    refreshTimer = new Timer { Interval = 500 };
                    refreshTimer.Tick += Timer_Tick;
                }

                return refreshTimer;
            }
        }

        /// <summary>
        ///     期货普通交易委托UC
        /// </summary>
        public FutureNormalOrderUC NormalOrderView
        {
            get
            {
                if (normalOrderView == null)
                {
                    // Shares FuturePlaceOrderViewModel with the two futures adjust views, so state
                    // set on one is seen by the others.
                    normalOrderView = new FutureNormalOrderUC(FuturePlaceOrderViewModel);
                    // Lets the child view show or hide the left tab strip through ExpandNaviMenu.
                    normalOrderView.ExpandNaviMenuAction = ExpandNaviMenu;
                    normalOrderView.DisableSuperUI = DisableSuperUI;
                }
                return normalOrderView;
            }
        }

        /// <summary>
        ///     期货按代码调仓UC
        /// </summary>
        public FutureAdjustPositionByCodeUC AdjustPositionByCodeView
        {
            get
            {
                if (adjustPositionByCodeView == null)
                {
                    // Unlike the normal view, this view gets neither ExpandNaviMenuAction nor
                    // DisableSuperUI.
                    adjustPositionByCodeView = new FutureAdjustPositionByCodeUC(FuturePlaceOrderViewModel);
                }
                return adjustPositionByCodeView;
            }
        }

        /// <summary>
        ///     期货按账户调仓UC
        /// </summary>
        public FutureAdjustPositionByAccUC AdjustPositionByAccView
        {
            get
            {
                if (adjustPositionByAccView == null)
                {
                    adjustPositionByAccView = new FutureAdjustPositionByAccUC(FuturePlaceOrderViewModel);
                }
                return adjustPositionByAccView;
            }
        }

        /// <summary>
        ///     股票普通交易委托UC
        /// </summary>
        public StockNormalOrderUC StockNormalOrderView
        {
            get
            {
                if (stockNormalOrderView == null)
                {
                    // The nine stock views all wrap the same StockOrderViewModel, so
                    // CurrentCPEntity set in InitUI applies to whichever stock tab is shown.
                    stockNormalOrderView = new StockNormalOrderUC(StockOrderViewModel);
                    // Only the two normal order views are given the navigation callback. The other
                    // views cannot collapse the tab strip.
                    stockNormalOrderView.ExpandNaviMenuAction = ExpandNaviMenu;
                    stockNormalOrderView.DisableSuperUI = DisableSuperUI;
                }
                return stockNormalOrderView;
            }
        }

        /// <summary>
        ///     股票按代码调仓UC
        /// </summary>
        public StockAdjustPositionByCodeUC StockAdjustPositionOrderView
        {
            get
            {
                if (stockAdjustPositionOrderView == null)
                {
                    stockAdjustPositionOrderView = new StockAdjustPositionByCodeUC(StockOrderViewModel);
                }
                return stockAdjustPositionOrderView;
            }
        }

        /// <summary>
        ///     股票按账户调仓UC
        /// </summary>
        public StockAdjustPositionByAccUC StockAccPositionOrderView
        {
            get
            {
                if (stockAccPositionOrderView == null)
                {
                    stockAccPositionOrderView = new StockAdjustPositionByAccUC(StockOrderViewModel);
                }
                return stockAccPositionOrderView;
            }
        }

        /// <summary>
        ///     股票融资买入
        /// </summary>
        public StockMarginBuyingOrderUC MarginBuyingOrderView
        {
            get
            {
                if (marginBuyingOrderView == null)
                {
                    marginBuyingOrderView = new StockMarginBuyingOrderUC(StockOrderViewModel);
                }
                return marginBuyingOrderView;
            }
        }

        /// <summary>
        ///     股票融券卖出
        /// </summary>
        public StockShortSellingOrderUC ShortSellingOrderView
        {
            get
            {
                if (shortSellingOrderView == null)
                {
                    shortSellingOrderView = new StockShortSellingOrderUC(StockOrderViewModel);
                }
                return shortSellingOrderView;
            }
        }

        /// <summary>
        ///     股票买券还券
        /// </summary>
        public StockSecurityReimbursementOrderUC SecurityReimbursementOrderView
        {
            get
            {
                if (securityReimbursementOrderView == null)
                {
                    securityReimbursementOrderView = new StockSecurityReimbursementOrderUC(StockOrderViewModel);
                }
                return securityReimbursementOrderView;
            }
        }

        /// <summary>
        ///     股票卖券还款
        /// </summary>
        public StockSellingReimbursementOrderUC SellingReimbursementOrderView
        {
            get
            {
                if (sellingReimbursementOrderView == null)
                {
                    sellingReimbursementOrderView = new StockSellingReimbursementOrderUC(StockOrderViewModel);
                }
                return sellingReimbursementOrderView;
            }
        }

        /// <summary>
        ///     股票现券还券
        /// </summary>
        public StockReturnSecOrderUC ReturnSecOrderView
        {
            get
            {
                if (returnSecOrderView == null)
                {
                    returnSecOrderView = new StockReturnSecOrderUC(StockOrderViewModel);
                }
                return returnSecOrderView;
            }
        }

        /// <summary>
        ///     股票现金还款
        /// </summary>
        public StockReturnFundOrderUC ReturnFundOrderView
        {
            get
            {
                if (returnFundOrderView == null)
                {
                    returnFundOrderView = new StockReturnFundOrderUC(StockOrderViewModel);
                }
                return returnFundOrderView;
            }
        }

        /// <summary>
        ///     重载OnLoad方法
        /// </summary>
        /// <param name="e">EventArgs类</param>
        protected override void OnLoad(EventArgs e)
        {
            // The base load runs on every call, and only the code below is limited to the first
            // load.
            base.OnLoad(e);
            // OnLoad can run again when the control is re-parented. The flag keeps the workspace
            // load and the event wiring to one time each.
            if (isLoaded)
            {
                return;
            }

            isLoaded = true;
            // On the default-constructor path InitUI has already shown a pane. A valid saved
            // setting then re-applies the mode and shows the pane again.
            LoadWorkspaceSetting(ModuleItemInfo.SettingsXml);
            // Event handlers are attached only after the workspace setting has been applied, so
            // the Checked changes made while loading do not run SwitchOrderType.
            AttachEvent();
        }

        public override void Cleanup()
        {
            // The base cleanup runs first. The timer is then stopped but kept, so a later InitUI
            // can start it again.
            base.Cleanup();
            // RefreshTimer creates the timer if it is missing, so stopping it here is valid even
            // if InitUI never ran.
            RefreshTimer.Stop();
        }

        /// <summary>
        ///     定时器
        /// </summary>
        /// <param name="sender">object类</param>
        /// <param name="e">EventArgs类</param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Futures views get no periodic refresh. Stock views get one only when the selected
            // view exists and implements IStockOrderView.
            if (!IsStock)
            {
                // 期货暂时不刷新
            }
            else
            {
                // This is null when the selected stock view has never been shown, because the
                // lookup reads backing fields only.
                var curView = GetSelectedOrderView() as IStockOrderView;
                if (curView == null)
                {
                    return;
                }

                // The member name is spelled this way in IStockOrderView and must be kept to
                // match.
                curView.PerfromTick();
            }
        }

        /// <summary>
        /// Called from the constructor right after InitializeComponent and before any handler is
        /// attached.
        /// </summary>
        private void Init()
        {
            // RadioButtonOrder_Click and GetSelectedOrderPane cast Tag to PlaceOrderPane, so every
            // button placed in the two arrays must be tagged here.
            rBtnPTJY.Tag = PlaceOrderPane.Normal;
            rBtnHYTC.Tag = PlaceOrderPane.AdjustPosition;
            rBtnZHTC.Tag = PlaceOrderPane.AccPosition;

            rBtnStockPTJY.Tag = PlaceOrderPane.StockNormal;
            rBtnStockHYTC.Tag = PlaceOrderPane.StockAdjustPosition;
            rBtnStockZHTC.Tag = PlaceOrderPane.StockAccPosition;
            rBtnMarginBuying.Tag = PlaceOrderPane.MarginBuying;
            rBtnShortSelling.Tag = PlaceOrderPane.ShortSelling;
            rBtnSecurityReimbursement.Tag = PlaceOrderPane.SecurityReimbursement;
            rBtnSellingReimbursement.Tag = PlaceOrderPane.SellingReimbursement;
            rBtnReturnSec.Tag = PlaceOrderPane.ReturnSec;
            rBtnReturnFund.Tag = PlaceOrderPane.ReturnFund;
            // Array order decides which checked button GetSelectedOrderPane picks first.
            radioBtnsFuture = new[] { rBtnPTJY, rBtnHYTC, rBtnZHTC };
            radioBtnsStock = new[] { rBtnStockPTJY, rBtnStockHYTC, rBtnStockZHTC, rBtnMarginBuying, rBtnShortSelling, rBtnSecurityReimbursement, rBtnSellingReimbursement, rBtnReturnSec, rBtnReturnFund };
        }

        /// <summary>
        /// Futures and stock tab buttons share one click handler. The Tag on each button selects
        /// the pane.
        /// </summary>
        private void AttachEvent()
        {
            // Both mode buttons get the same handler, which reads rdBtnFuture to work out the new
            // mode.
            rdBtnFuture.CheckedChanged += RadioButtonFuture_CheckedChanged;
            rdBtnStock.CheckedChanged += RadioButtonFuture_CheckedChanged;
            var radioBtns = new List<RadioButton>();
            radioBtns.AddRange(radioBtnsFuture);
            radioBtns.AddRange(radioBtnsStock);
            foreach (var rBtn in radioBtns)
            {
                // Uses Click rather than CheckedChanged, so setting Checked in code never switches
                // the pane.
                rBtn.Click += RadioButtonOrder_Click;
            }
        }

        /// <summary>
        /// Both mode buttons share this handler and both raise CheckedChanged on one switch, so it
        /// runs twice. The second run finds SelectedPlaceOrderPane already matching and returns
        /// early in SwitchOrderType.
        /// </summary>
        private void RadioButtonFuture_CheckedChanged(object sender, EventArgs e)
        {
            // Clicking stock clears rdBtnFuture.Checked, so IsStock becomes true. Clicking futures
            // sets it back to false.
            IsStock = !rdBtnFuture.Checked;
            SwitchOrderType();
        }

        /// <summary>
        ///     窗体切换事件
        /// </summary>
        /// <param name="sender">object类</param>
        /// <param name="e">EventArgs类</param>
        private void RadioButtonOrder_Click(object sender, EventArgs e)
        {
            // Any sender that is not a tagged RadioButton is ignored.
            var btn = sender as RadioButton;
            if (btn == null || btn.Tag == null)
            {
                return;
            }

            // Unboxes the enum value that Init stored. A Tag of any other type would throw here.
            var placeOrderPane = (PlaceOrderPane)btn.Tag;
            // Clicking the tab that is already active does nothing, so the view is not rebound or
            // resized.
            if (SelectedPlaceOrderPane == placeOrderPane)
            {
                return;
            }

            // The outgoing pane's binding is cleared before SelectedPlaceOrderPane changes,
            // because HidePlaceOrderPane works from the old value.
            HidePlaceOrderPane(SelectedPlaceOrderPane);
            // Written before ShowPlaceOrderPane, so data pushes that arrive during the show
            // already see the new pane.
            SelectedPlaceOrderPane = placeOrderPane;
            ShowPlaceOrderPane(placeOrderPane);
        }

        /// <summary>
        ///     设置控件
        /// </summary>
        /// <param name="userControl">UserControl类</param>
        private void SetContent(UserControl userControl)
        {
            // panelContent is the host, so every pane view is placed in the same right-hand area.
            ClientHelper.SetContent(panelContent, userControl);
        }

        /// <summary>
        ///     获取前端选中的下单类型
        /// </summary>
        /// <returns>下单方式（普通交易、合约调仓、账户调仓）</returns>
        private PlaceOrderPane GetSelectedOrderPane()
        {
            // The first checked button in array order wins. If none is checked, the result is PTJY
            // in futures mode or StockPTJY in stock mode.
            var rBtns = new List<RadioButton>();
            // Fallback when no button in the active list is checked, for example PTJY in futures
            // mode.
            PlaceOrderPane defalutPane = PlaceOrderPane.Normal;
            if (IsStock)
            {
                defalutPane = PlaceOrderPane.StockNormal;
            }

            // Only the active mode's list is scanned, so a checked button in the hidden list never
            // leaks into the result.
            rBtns.AddRange(IsStock ? radioBtnsStock : radioBtnsFuture);
            foreach (var rBtn in rBtns)
            {
                if (rBtn.Checked)
                {
                    // Tags were set in Init, so this cast matches the pane for each button.
                    defalutPane = (PlaceOrderPane)rBtn.Tag;
                    break;
                }
            }

            return defalutPane;
        }

        private IBasePlaceOrderCommonView GetSelectedOrderView()
        {
            // The cast gives both branches of the conditional one common type. The result is null
            // whenever the pane's view has not been created.
            return IsStock ? GetSelectedStockOrderView() : (IBasePlaceOrderCommonView)GetSelectedFutureOrderView();
        }

        /// <summary>
        /// This reads the backing fields, not the lazy properties, so it returns null for a view
        /// that has never been shown and does not create one. In stock mode the pane is a stock
        /// pane, no case matches, and the result is null.
        /// </summary>
        private IPlaceOrderView GetSelectedFutureOrderView()
        {
            IPlaceOrderView selectedView = null;
            // In stock mode this returns a stock pane, no case matches, and the method returns
            // null.
            switch (GetSelectedOrderPane())
            {
                case PlaceOrderPane.Normal:
                    selectedView = normalOrderView;
                    break;
                case PlaceOrderPane.AdjustPosition:
                    selectedView = adjustPositionByCodeView;
                    break;
                case PlaceOrderPane.AccPosition:
                    selectedView = adjustPositionByAccView;
                    break;
            }

            return selectedView;
        }

        /// <summary>
        /// Like the futures lookup, this returns null for a stock view that has not been created
        /// yet. Callers rely on ?. or an as-cast check for that.
        /// </summary>
        private IStockOrderView GetSelectedStockOrderView()
        {
            IStockOrderView selectedView = null;
            // In futures mode this returns a futures pane, no case matches, and the method returns
            // null.
            switch (GetSelectedOrderPane())
            {
                case PlaceOrderPane.StockNormal:
                    selectedView = stockNormalOrderView;
                    break;
                case PlaceOrderPane.StockAdjustPosition:
                    selectedView = stockAdjustPositionOrderView;
                    break;
                case PlaceOrderPane.StockAccPosition:
                    selectedView = stockAccPositionOrderView;
                    break;
                case PlaceOrderPane.MarginBuying:
                    selectedView = marginBuyingOrderView;
                    break;
                case PlaceOrderPane.ShortSelling:
                    selectedView = shortSellingOrderView;
                    break;
                case PlaceOrderPane.SecurityReimbursement:
                    selectedView = securityReimbursementOrderView;
                    break;
                case PlaceOrderPane.SellingReimbursement:
                    selectedView = sellingReimbursementOrderView;
                    break;
                case PlaceOrderPane.ReturnSec:
                    selectedView = returnSecOrderView;
                    break;
                case PlaceOrderPane.ReturnFund:
                    selectedView = returnFundOrderView;
                    break;
            }

            return selectedView;
        }

        /// <summary>
        ///     下单控件初始化
        /// </summary>
        private void SetSelectedPlaceOrderPane()
        {
            // panelRTop holds the two mode buttons, so hiding it leaves the user unable to change
            // mode.
            if (ImageConsts.BrokerInfo.NeedSpecialDisplayStyle())
            {
                // 特殊券商显示，暂时屏蔽掉智能交易对应的所有界面
                panelRTop.Visible = false;
            }
            // Broker flags override IsStock from the contract or the saved workspace. The futures
            // check runs last, so it wins when both flags are set.
            if (ImageConsts.BrokerInfo.NeedStockStyleDisplay())
            {
                IsStock = true;
            }
            if (ImageConsts.BrokerInfo.NeedFutureStyleDisplay())
            {
                IsStock = false;
            }
            // Once AttachEvent has run, these assignments can raise CheckedChanged and run
            // SwitchOrderType, which may show the pane before the lines below show it again.
            rdBtnFuture.Checked = !IsStock;
            rdBtnStock.Checked = IsStock;
            // Both tab panels fill the same area below panelRTop, so only the one for the current
            // mode is visible.
            panelFutureTab.Visible = !IsStock;
            panelStockTab.Visible = IsStock;
            // 设置当前下单方式
            SelectedPlaceOrderPane = GetSelectedOrderPane();
            // Always shows the pane, even if it matches the current one, so its data and size are
            // refreshed.
            ShowPlaceOrderPane(SelectedPlaceOrderPane);
        }

        /// <summary>
        /// Runs only from the mode-button handler. The Checked assignments below match the state
        /// the user just set, so they raise no further events.
        /// </summary>
        private void SwitchOrderType()
        {
            rdBtnFuture.Checked = !IsStock;
            rdBtnStock.Checked = IsStock;
            panelFutureTab.Visible = !IsStock;
            panelStockTab.Visible = IsStock;
            // Reads the checked tab in the newly visible list. Switching back to futures, for
            // example, returns HYTC if that tab was left checked before.
            var placeOrderPane = GetSelectedOrderPane();
            if (SelectedPlaceOrderPane == placeOrderPane)
            {
                return;
            }

            // The old pane is cleared before the new one is shown, the same order as a tab click.
            HidePlaceOrderPane(SelectedPlaceOrderPane);
            SelectedPlaceOrderPane = placeOrderPane;
            ShowPlaceOrderPane(placeOrderPane);
        }

        /// <summary>
        ///     显示下单面板
        /// </summary>
        /// <param name="placeOrderPane">下单类型</param>
        private void ShowPlaceOrderPane(PlaceOrderPane placeOrderPane)
        {
            // Each property creates its view on first use. Later shows reuse the same instance and
            // only refresh its data and size.
            switch (placeOrderPane)
            {
                // 期货
                case PlaceOrderPane.Normal:
                    // Placing the view in the panel comes before UpdateUIData and the resize, so
                    // both act on a view that is already hosted.
                    SetContent(NormalOrderView);
                    NormalOrderView.UpdateUIData();
                    NormalOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.AdjustPosition:
                    SetContent(AdjustPositionByCodeView);
                    AdjustPositionByCodeView.UpdateUIData();
                    AdjustPositionByCodeView.ResetFormSize();
                    break;
                case PlaceOrderPane.AccPosition:
                    SetContent(AdjustPositionByAccView);
                    AdjustPositionByAccView.UpdateUIData();
                    // The account-based views, and the two return views below, call SetFormSize
                    // where the other views call ResetFormSize.
                    AdjustPositionByAccView.SetFormSize();
                    break;
                // 股票
                case PlaceOrderPane.StockNormal:
                    SetContent(StockNormalOrderView);
                    StockNormalOrderView.UpdateUIData();
                    StockNormalOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.StockAdjustPosition:
                    SetContent(StockAdjustPositionOrderView);
                    StockAdjustPositionOrderView.UpdateUIData();
                    StockAdjustPositionOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.StockAccPosition:
                    SetContent(StockAccPositionOrderView);
                    StockAccPositionOrderView.UpdateUIData();
                    StockAccPositionOrderView.SetFormSize();
                    break;
                case PlaceOrderPane.MarginBuying:
                    SetContent(MarginBuyingOrderView);
                    MarginBuyingOrderView.UpdateUIData();
                    MarginBuyingOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.ShortSelling:
                    SetContent(ShortSellingOrderView);
                    ShortSellingOrderView.UpdateUIData();
                    ShortSellingOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.SecurityReimbursement:
                    SetContent(SecurityReimbursementOrderView);
                    SecurityReimbursementOrderView.UpdateUIData();
                    SecurityReimbursementOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.SellingReimbursement:
                    SetContent(SellingReimbursementOrderView);
                    SellingReimbursementOrderView.UpdateUIData();
                    SellingReimbursementOrderView.ResetFormSize();
                    break;
                case PlaceOrderPane.ReturnSec:
                    SetContent(ReturnSecOrderView);
                    ReturnSecOrderView.UpdateUIData();
                    ReturnSecOrderView.SetFormSize();
                    break;
                case PlaceOrderPane.ReturnFund:
                    SetContent(ReturnFundOrderView);
                    ReturnFundOrderView.UpdateUIData();
                    ReturnFundOrderView.SetFormSize();
                    break;
            }
        }

        /// <summary>
        ///     隐藏下单面板
        /// </summary>
        /// <param name="placeOrderPane">下单方式</param>
        private void HidePlaceOrderPane(PlaceOrderPane placeOrderPane)
        {
            // These go through the lazy properties, so clearing a pane that was never shown
            // creates its view first.
            switch (placeOrderPane)
            {
                // A pane value that is not listed falls through and nothing is cleared.
                case PlaceOrderPane.Normal:
                    NormalOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.AdjustPosition:
                    AdjustPositionByCodeView.ClearBinding();
                    break;
                case PlaceOrderPane.AccPosition:
                    AdjustPositionByAccView.ClearBinding();
                    break;

                // 股票
                case PlaceOrderPane.StockNormal:
                    StockNormalOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.StockAdjustPosition:
                    StockAdjustPositionOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.StockAccPosition:
                    StockAccPositionOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.MarginBuying:
                    MarginBuyingOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.ShortSelling:
                    ShortSellingOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.SecurityReimbursement:
                    SecurityReimbursementOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.SellingReimbursement:
                    SellingReimbursementOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.ReturnSec:
                    ReturnSecOrderView.ClearBinding();
                    break;
                case PlaceOrderPane.ReturnFund:
                    ReturnFundOrderView.ClearBinding();
                    break;
            }
        }

        /// <summary>
        /// Called from the default constructor and from outside. The flag goes to only one child
        /// view, chosen by mode at the time of the call.
        /// </summary>
        public void SetIsGlobalGanged(bool isGlobalGanged)
        {
            // Stored on this control first, so the value passed to the child below comes from the
            // stored property.
            IsGlobalGanged = isGlobalGanged;
            // When broker common functions are disabled, the stock normal view receives the flag
            // even in futures mode. Reading the property creates that view if it is missing.
            if (IsStock || AppHelper.BrokerCommFuncDisabled)
            {
                // If the mode later changes to futures, this call is not repeated, so the futures
                // normal view does not get the flag.
                StockNormalOrderView.IsGlobalGanged = IsGlobalGanged;
            }
            else
            {
                NormalOrderView.IsGlobalGanged = IsGlobalGanged;
            }
        }
        /// <summary>
        ///     界面初始化
        /// </summary>
        /// <param name="codeId">本地化代码标识</param>
        public void InitUI(NativeCodeID? codeId)
        {
            // Setting CurCodeID also sets IsStock from the contract. SetSelectedPlaceOrderPane may
            // then override it, so the contract entity below is routed by the final mode.
            CurCodeID = codeId != null ? codeId.Value : ViewModel.GetCurrentCodeID();
            // Sets the mode buttons, tab panel and shown pane before the contract entity is
            // loaded, so the entity goes to the view model of the final mode.
            SetSelectedPlaceOrderPane();
            // The lookup uses only the id part of CurCodeID.
            var codeProptyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(CurCodeID.id, true, false);
            // In futures mode the entity is always assigned, even when null. In stock mode it is
            // assigned only if it is non-null and a stock contract, so a futures code never
            // replaces the stock entity.
            if (!IsStock)
            {
                // Shared by all three futures views, so the contract is set for whichever futures
                // tab is shown.
                FuturePlaceOrderViewModel.CurrentCPEntity = codeProptyEntity;
            }
            else
            {
                if (codeProptyEntity != null && codeProptyEntity.CodeID.IsStockContract())
                    StockOrderViewModel.CurrentCPEntity = codeProptyEntity;
            }
            // 启动定时器
            RefreshTimer.Start();
        }


        /// <summary>
        ///     展开或收起导航菜单
        /// </summary>
        /// <param name="isExpandNavi">是否展开导航菜单</param>
        private void ExpandNaviMenu(bool isExpandNavi)
        {
            // Hiding panelTabs also hides the mode buttons, and panelContent fills the freed
            // width.
            panelTabs.Visible = isExpandNavi;
        }

        /// <summary>
        /// Writes nothing to the module item. SaveWorkspaceSetting stores the returned XML.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // Only the mode and the workspace name are persisted. The selected tab is recovered
            // from the radio buttons when the panel is shown again.
            var tradeOrderSetting = new TradeOrderSetting();
            // Saves the current IsStock, which may already reflect a broker flag rather than the
            // user's choice.
            tradeOrderSetting.IsStock = IsStock;
            tradeOrderSetting.WorkspaceName = workspaceName;
            return Serializer.XmlSerializer(tradeOrderSetting);
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            // The same SettingsXml is read back by OnLoad on the next load.
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Once a valid setting has been applied, later calls, including the one from OnLoad,
            // are ignored.
            if (WorkspaceIsLoaded)
            {
                return;
            }
            // A null or failed result is handled below as an empty setting.
            var tradeOrderSetting = BriviVik.Common.Serializer.XmlDeserializer<TradeOrderSetting>(settingsXml);
            // An empty or unreadable setting leaves WorkspaceIsLoaded false, so a later call can
            // still apply a valid one. Meanwhile the current pane is shown as is.
            if (tradeOrderSetting == null)
            {
                // Shows the pane that was already selected again without changing the mode. Before
                // any pane has been selected, this is the enum's default value.
                ShowPlaceOrderPane(SelectedPlaceOrderPane);
                return;
            }
            // Set only after a setting has been read successfully, so a failed read does not block
            // a later one.
            WorkspaceIsLoaded = true;
            WorkspaceName = tradeOrderSetting.WorkspaceName;
            // The saved mode is applied, but broker flags in SetSelectedPlaceOrderPane can still
            // override it.
            IsStock = tradeOrderSetting.IsStock;
            // Re-runs the full selection, so the tab panels, mode buttons and shown pane all
            // follow the loaded mode unless a broker flag overrides it.
            SetSelectedPlaceOrderPane();
        }

        /// <summary>
        /// Goes to the futures lookup directly, not GetSelectedOrderView, so stock views never
        /// receive a focus reset.
        /// </summary>
        public void ResetFocus()
        {
            // Only futures views take focus. In stock mode the lookup yields null and nothing
            // happens.
            GetSelectedFutureOrderView()?.ResetFocus();
        }

        public void ShowAccPositionList(bool isShow)
        {
            // Dropped when no view exists for the selected pane.
            GetSelectedOrderView()?.ShowAccPositionList(isShow);
        }

        public void ShowAccountUserDefMultiple()
        {
            GetSelectedOrderView()?.ShowAccountUserDefMultiple();
        }

        /// <summary>
        /// The caller gets null both when no view exists and when the view itself returns null, so
        /// it cannot tell the two apart.
        /// </summary>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            // Returns null when no view is selected or the selected view is not yet created.
            return GetSelectedOrderView()?.ShowConfirmPlaceOrder(viewModel, placeOrderPane);
        }

        public void HideConfirmPlaceOrder()
        {
            GetSelectedOrderView()?.HideConfirmPlaceOrder();
        }

        /// <summary>
        /// The timer here calls PerfromTick on the selected child view. This control's own member
        /// of the interface does nothing.
        /// </summary>
        public void PerfromTick()
        {
        }

        public void UpdateTotalSummary()
        {
            GetSelectedOrderView()?.UpdateTotalSummary();
        }

        /// <summary>
        /// Only the first account is checked. In stock mode, a list starting with a futures account
        /// is dropped whole, while [stock, futures] is passed on unchanged.
        /// </summary>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            // 此处IsStock之时防止出现后台把期货账号推送给前端
            if (IsStock && tradeAccList.Count > 0 && !tradeAccList[0].IsStockAccount)
            {
                return;
            }

            // An empty list always passes the check above and reaches the view.
            GetSelectedOrderView()?.BindTradeAccounts(tradeAccList);
        }

        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // Null when the selected view does not exist or returns null itself.
            var selectedAccList = GetSelectedOrderView()?.GetSelectedTradeAccount(tradeAccList);
            // When no view exists, or the view returns null, every passed account counts as
            // selected. The list is a new copy of the input.
            return selectedAccList ?? new List<TradeAccountEntity>(tradeAccList);
        }

        /// <summary>
        /// Dropped when no view exists. The flag is passed through with its spelling as is.
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            GetSelectedOrderView()?.UpdateTradeAccountData(tradeAccountEntity, isRomove);
        }

        /// <summary>
        /// Forwarded only to a created view.
        /// </summary>
        public void UpdateDisplayText()
        {
            GetSelectedOrderView()?.UpdateDisplayText();
        }

        /// <summary>
        /// These stock-only calls still reach a futures view if that view implements
        /// IStockOrderView.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // Capital, tick, position, account and max-buy updates reach only a selected view that
            // exists and implements IStockOrderView. Otherwise they are dropped.
            var curView = GetSelectedOrderView() as IStockOrderView;
            if (curView == null)
            {
                return;
            }

            curView.UpdateCapitalData(changedCEList);
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            // In futures mode this is null unless the futures view implements IStockOrderView, so
            // tick updates are dropped.
            var curView = GetSelectedOrderView() as IStockOrderView;
            if (curView == null)
            {
                return;
            }

            curView.UpdateTickEntity(tickEntitys);
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            // The remove flag goes to the view unchanged.
            var curView = GetSelectedOrderView() as IStockOrderView;
            if (curView == null)
            {
                return;
            }

            curView.RefreshPositionData(changedPSEList, isRemove);
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            // Unlike BindTradeAccounts, this passes the accounts on without checking their type.
            var curView = GetSelectedOrderView() as IStockOrderView;
            if (curView == null)
            {
                return;
            }

            curView.SetTradeAccounts(tradeAccounts);
        }

        public void SetMaxBuyNumber()
        {
            // Dropped when the selected view is missing or is not a stock view.
            var curView = GetSelectedOrderView() as IStockOrderView;
            if (curView == null)
            {
                return;
            }

            curView.SetMaxBuyNumber();
        }

        /// <summary>
        /// Does nothing in this control, and no child view receives this call.
        /// </summary>
        public void SetBuySellBtnStyle()
        {
        }

        #region IDisposable组件实现

        /// <summary>
        ///     资源回收
        /// </summary>
        /// <param name="disposing">资源回收标识(true-回收资源；false-不回收资源)</param>
        protected override void Dispose(bool disposing)
        {
            // components holds bsStock, so it is released here together with the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base dispose runs whether or not disposing is true.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer组件初始化方法
        /// <summary>
        ///     描述:组件初始化
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelContent = new LanroVik.PanelEx();
            this.panelTabs = new System.Windows.Forms.Panel();
            this.panelFutureTab = new System.Windows.Forms.TableLayoutPanel();
            this.rBtnZHTC = new System.Windows.Forms.RadioButton();
            this.rBtnHYTC = new System.Windows.Forms.RadioButton();
            this.rBtnPTJY = new System.Windows.Forms.RadioButton();
            this.panelStockTab = new System.Windows.Forms.TableLayoutPanel();
            this.rBtnReturnFund = new System.Windows.Forms.RadioButton();
            this.rBtnReturnSec = new System.Windows.Forms.RadioButton();
            this.rBtnSellingReimbursement = new System.Windows.Forms.RadioButton();
            this.rBtnSecurityReimbursement = new System.Windows.Forms.RadioButton();
            this.rBtnShortSelling = new System.Windows.Forms.RadioButton();
            this.rBtnMarginBuying = new System.Windows.Forms.RadioButton();
            this.rBtnStockZHTC = new System.Windows.Forms.RadioButton();
            this.rBtnStockHYTC = new System.Windows.Forms.RadioButton();
            this.rBtnStockPTJY = new System.Windows.Forms.RadioButton();
            this.panelRTop = new System.Windows.Forms.Panel();
            this.rdBtnFuture = new System.Windows.Forms.RadioButton();
            this.rdBtnStock = new System.Windows.Forms.RadioButton();
            this.bsStock = new System.Windows.Forms.BindingSource(this.components);
            this.panelTabs.SuspendLayout();
            this.panelFutureTab.SuspendLayout();
            this.panelStockTab.SuspendLayout();
            this.panelRTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsStock)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(100, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(900, 600);
            this.panelContent.TabIndex = 0;
            // 
            // panelTabs
            // 
            this.panelTabs.Controls.Add(this.panelFutureTab);
            this.panelTabs.Controls.Add(this.panelStockTab);
            this.panelTabs.Controls.Add(this.panelRTop);
            this.panelTabs.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTabs.Location = new System.Drawing.Point(0, 0);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.Size = new System.Drawing.Size(100, 600);
            this.panelTabs.TabIndex = 1;
            // 
            // panelFutureTab
            // 
            this.panelFutureTab.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.panelFutureTab.ColumnCount = 1;
            this.panelFutureTab.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelFutureTab.Controls.Add(this.rBtnZHTC, 0, 2);
            this.panelFutureTab.Controls.Add(this.rBtnHYTC, 0, 1);
            this.panelFutureTab.Controls.Add(this.rBtnPTJY, 0, 0);
            this.panelFutureTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFutureTab.Location = new System.Drawing.Point(0, 50);
            this.panelFutureTab.Name = "panelFutureTab";
            this.panelFutureTab.RowCount = 4;
            this.panelFutureTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelFutureTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelFutureTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelFutureTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.panelFutureTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.panelFutureTab.Size = new System.Drawing.Size(100, 550);
            this.panelFutureTab.TabIndex = 0;
            // 
            // rBtnZHTC
            // 
            this.rBtnZHTC.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnZHTC.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnZHTC.FlatAppearance.BorderSize = 0;
            this.rBtnZHTC.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnZHTC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnZHTC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnZHTC.Location = new System.Drawing.Point(1, 61);
            this.rBtnZHTC.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnZHTC.Name = "rBtnZHTC";
            this.rBtnZHTC.Size = new System.Drawing.Size(98, 29);
            this.rBtnZHTC.TabIndex = 13;
            this.rBtnZHTC.Text = "账户调仓";
            this.rBtnZHTC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnZHTC.UseVisualStyleBackColor = true;
            // 
            // rBtnHYTC
            // 
            this.rBtnHYTC.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnHYTC.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnHYTC.FlatAppearance.BorderSize = 0;
            this.rBtnHYTC.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnHYTC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnHYTC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnHYTC.Location = new System.Drawing.Point(1, 31);
            this.rBtnHYTC.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnHYTC.Name = "rBtnHYTC";
            this.rBtnHYTC.Size = new System.Drawing.Size(98, 29);
            this.rBtnHYTC.TabIndex = 12;
            this.rBtnHYTC.Text = "合约调仓";
            this.rBtnHYTC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnHYTC.UseVisualStyleBackColor = true;
            // 
            // rBtnPTJY
            // 
            this.rBtnPTJY.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnPTJY.Checked = true;
            this.rBtnPTJY.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnPTJY.FlatAppearance.BorderSize = 0;
            this.rBtnPTJY.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnPTJY.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnPTJY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnPTJY.Location = new System.Drawing.Point(1, 1);
            this.rBtnPTJY.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnPTJY.Name = "rBtnPTJY";
            this.rBtnPTJY.Size = new System.Drawing.Size(98, 29);
            this.rBtnPTJY.TabIndex = 10;
            this.rBtnPTJY.TabStop = true;
            this.rBtnPTJY.Text = "普通交易";
            this.rBtnPTJY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnPTJY.UseVisualStyleBackColor = true;
            // 
            // panelStockTab
            // 
            this.panelStockTab.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.panelStockTab.ColumnCount = 1;
            this.panelStockTab.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelStockTab.Controls.Add(this.rBtnReturnFund, 0, 8);
            this.panelStockTab.Controls.Add(this.rBtnReturnSec, 0, 7);
            this.panelStockTab.Controls.Add(this.rBtnSellingReimbursement, 0, 6);
            this.panelStockTab.Controls.Add(this.rBtnSecurityReimbursement, 0, 5);
            this.panelStockTab.Controls.Add(this.rBtnShortSelling, 0, 4);
            this.panelStockTab.Controls.Add(this.rBtnMarginBuying, 0, 3);
            this.panelStockTab.Controls.Add(this.rBtnStockZHTC, 0, 2);
            this.panelStockTab.Controls.Add(this.rBtnStockHYTC, 0, 1);
            this.panelStockTab.Controls.Add(this.rBtnStockPTJY, 0, 0);
            this.panelStockTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelStockTab.Location = new System.Drawing.Point(0, 50);
            this.panelStockTab.Name = "panelStockTab";
            this.panelStockTab.RowCount = 10;
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.panelStockTab.Size = new System.Drawing.Size(100, 550);
            this.panelStockTab.TabIndex = 5;
            // 
            // rBtnReturnFund
            // 
            this.rBtnReturnFund.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnReturnFund.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnReturnFund.FlatAppearance.BorderSize = 0;
            this.rBtnReturnFund.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnReturnFund.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnReturnFund.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnReturnFund.Location = new System.Drawing.Point(1, 241);
            this.rBtnReturnFund.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnReturnFund.Name = "rBtnReturnFund";
            this.rBtnReturnFund.Size = new System.Drawing.Size(98, 29);
            this.rBtnReturnFund.TabIndex = 14;
            this.rBtnReturnFund.Text = "现金还款";
            this.rBtnReturnFund.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnReturnFund.UseVisualStyleBackColor = true;
            // 
            // rBtnReturnSec
            // 
            this.rBtnReturnSec.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnReturnSec.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnReturnSec.FlatAppearance.BorderSize = 0;
            this.rBtnReturnSec.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnReturnSec.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnReturnSec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnReturnSec.Location = new System.Drawing.Point(1, 211);
            this.rBtnReturnSec.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnReturnSec.Name = "rBtnReturnSec";
            this.rBtnReturnSec.Size = new System.Drawing.Size(98, 29);
            this.rBtnReturnSec.TabIndex = 13;
            this.rBtnReturnSec.Text = "现券还券";
            this.rBtnReturnSec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnReturnSec.UseVisualStyleBackColor = true;
            // 
            // rBtnSellingReimbursement
            // 
            this.rBtnSellingReimbursement.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnSellingReimbursement.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnSellingReimbursement.FlatAppearance.BorderSize = 0;
            this.rBtnSellingReimbursement.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnSellingReimbursement.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnSellingReimbursement.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnSellingReimbursement.Location = new System.Drawing.Point(1, 181);
            this.rBtnSellingReimbursement.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnSellingReimbursement.Name = "rBtnSellingReimbursement";
            this.rBtnSellingReimbursement.Size = new System.Drawing.Size(98, 29);
            this.rBtnSellingReimbursement.TabIndex = 12;
            this.rBtnSellingReimbursement.Text = "卖券还款";
            this.rBtnSellingReimbursement.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnSellingReimbursement.UseVisualStyleBackColor = true;
            // 
            // rBtnSecurityReimbursement
            // 
            this.rBtnSecurityReimbursement.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnSecurityReimbursement.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnSecurityReimbursement.FlatAppearance.BorderSize = 0;
            this.rBtnSecurityReimbursement.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnSecurityReimbursement.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnSecurityReimbursement.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnSecurityReimbursement.Location = new System.Drawing.Point(1, 151);
            this.rBtnSecurityReimbursement.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnSecurityReimbursement.Name = "rBtnSecurityReimbursement";
            this.rBtnSecurityReimbursement.Size = new System.Drawing.Size(98, 29);
            this.rBtnSecurityReimbursement.TabIndex = 11;
            this.rBtnSecurityReimbursement.Text = "买券还券";
            this.rBtnSecurityReimbursement.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnSecurityReimbursement.UseVisualStyleBackColor = true;
            // 
            // rBtnShortSelling
            // 
            this.rBtnShortSelling.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnShortSelling.Checked = true;
            this.rBtnShortSelling.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnShortSelling.FlatAppearance.BorderSize = 0;
            this.rBtnShortSelling.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnShortSelling.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnShortSelling.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnShortSelling.Location = new System.Drawing.Point(1, 121);
            this.rBtnShortSelling.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnShortSelling.Name = "rBtnShortSelling";
            this.rBtnShortSelling.Size = new System.Drawing.Size(98, 29);
            this.rBtnShortSelling.TabIndex = 10;
            this.rBtnShortSelling.TabStop = true;
            this.rBtnShortSelling.Text = "融券卖出";
            this.rBtnShortSelling.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnShortSelling.UseVisualStyleBackColor = true;
            // 
            // rBtnMarginBuying
            // 
            this.rBtnMarginBuying.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnMarginBuying.Checked = true;
            this.rBtnMarginBuying.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnMarginBuying.FlatAppearance.BorderSize = 0;
            this.rBtnMarginBuying.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnMarginBuying.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnMarginBuying.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnMarginBuying.Location = new System.Drawing.Point(1, 91);
            this.rBtnMarginBuying.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnMarginBuying.Name = "rBtnMarginBuying";
            this.rBtnMarginBuying.Size = new System.Drawing.Size(98, 29);
            this.rBtnMarginBuying.TabIndex = 15;
            this.rBtnMarginBuying.TabStop = true;
            this.rBtnMarginBuying.Text = "融资买入";
            this.rBtnMarginBuying.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnMarginBuying.UseVisualStyleBackColor = true;
            // 
            // rBtnStockZHTC
            // 
            this.rBtnStockZHTC.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnStockZHTC.Checked = true;
            this.rBtnStockZHTC.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnStockZHTC.FlatAppearance.BorderSize = 0;
            this.rBtnStockZHTC.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnStockZHTC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnStockZHTC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnStockZHTC.Location = new System.Drawing.Point(1, 61);
            this.rBtnStockZHTC.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnStockZHTC.Name = "rBtnStockZHTC";
            this.rBtnStockZHTC.Size = new System.Drawing.Size(98, 29);
            this.rBtnStockZHTC.TabIndex = 19;
            this.rBtnStockZHTC.TabStop = true;
            this.rBtnStockZHTC.Text = "账户调仓";
            this.rBtnStockZHTC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnStockZHTC.UseVisualStyleBackColor = true;
            // 
            // rBtnStockHYTC
            // 
            this.rBtnStockHYTC.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnStockHYTC.Checked = true;
            this.rBtnStockHYTC.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnStockHYTC.FlatAppearance.BorderSize = 0;
            this.rBtnStockHYTC.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnStockHYTC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnStockHYTC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnStockHYTC.Location = new System.Drawing.Point(1, 31);
            this.rBtnStockHYTC.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnStockHYTC.Name = "rBtnStockHYTC";
            this.rBtnStockHYTC.Size = new System.Drawing.Size(98, 29);
            this.rBtnStockHYTC.TabIndex = 18;
            this.rBtnStockHYTC.TabStop = true;
            this.rBtnStockHYTC.Text = "合约调仓";
            this.rBtnStockHYTC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnStockHYTC.UseVisualStyleBackColor = true;
            // 
            // rBtnStockPTJY
            // 
            this.rBtnStockPTJY.Appearance = System.Windows.Forms.Appearance.Button;
            this.rBtnStockPTJY.Checked = true;
            this.rBtnStockPTJY.Dock = System.Windows.Forms.DockStyle.Top;
            this.rBtnStockPTJY.FlatAppearance.BorderSize = 0;
            this.rBtnStockPTJY.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(242)))));
            this.rBtnStockPTJY.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.rBtnStockPTJY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rBtnStockPTJY.Location = new System.Drawing.Point(1, 1);
            this.rBtnStockPTJY.Margin = new System.Windows.Forms.Padding(0);
            this.rBtnStockPTJY.Name = "rBtnStockPTJY";
            this.rBtnStockPTJY.Size = new System.Drawing.Size(98, 29);
            this.rBtnStockPTJY.TabIndex = 17;
            this.rBtnStockPTJY.TabStop = true;
            this.rBtnStockPTJY.Text = "普通交易";
            this.rBtnStockPTJY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rBtnStockPTJY.UseVisualStyleBackColor = true;
            // 
            // panelRTop
            // 
            this.panelRTop.Controls.Add(this.rdBtnFuture);
            this.panelRTop.Controls.Add(this.rdBtnStock);
            this.panelRTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRTop.Location = new System.Drawing.Point(0, 0);
            this.panelRTop.Name = "panelRTop";
            this.panelRTop.Size = new System.Drawing.Size(100, 50);
            this.panelRTop.TabIndex = 4;
            // 
            // rdBtnFuture
            // 
            this.rdBtnFuture.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnFuture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(223)))), ((int)(((byte)(232)))));
            this.rdBtnFuture.Checked = true;
            this.rdBtnFuture.FlatAppearance.BorderSize = 0;
            this.rdBtnFuture.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(150)))), ((int)(((byte)(220)))));
            this.rdBtnFuture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnFuture.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.rdBtnFuture.Location = new System.Drawing.Point(0, 0);
            this.rdBtnFuture.Name = "rdBtnFuture";
            this.rdBtnFuture.Size = new System.Drawing.Size(50, 50);
            this.rdBtnFuture.TabIndex = 0;
            this.rdBtnFuture.TabStop = true;
            this.rdBtnFuture.Text = "期货模式";
            this.rdBtnFuture.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnFuture.UseVisualStyleBackColor = false;
            // 
            // rdBtnStock
            // 
            this.rdBtnStock.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnStock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(223)))), ((int)(((byte)(232)))));
            this.rdBtnStock.FlatAppearance.BorderSize = 0;
            this.rdBtnStock.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(150)))), ((int)(((byte)(220)))));
            this.rdBtnStock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnStock.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.rdBtnStock.Location = new System.Drawing.Point(50, 0);
            this.rdBtnStock.Name = "rdBtnStock";
            this.rdBtnStock.Size = new System.Drawing.Size(50, 50);
            this.rdBtnStock.TabIndex = 1;
            this.rdBtnStock.Text = "股票模式";
            this.rdBtnStock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnStock.UseVisualStyleBackColor = false;
            // 
            // TraderOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTabs);
            this.Name = "TraderOrderUC";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panelTabs.ResumeLayout(false);
            this.panelFutureTab.ResumeLayout(false);
            this.panelStockTab.ResumeLayout(false);
            this.panelRTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsStock)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Declared as Panel but built as LanroVik.PanelEx in InitializeComponent. It is the host
        /// that SetContent passes to ClientHelper.
        /// </summary>
        private Panel panelContent;

        /// <summary>
        /// The 100-pixel left strip that holds the mode buttons and both tab lists. ExpandNaviMenu
        /// toggles it.
        /// </summary>
        private Panel panelTabs;
        /// <summary>
        /// Shown only in stock mode. It shares its area with panelFutureTab.
        /// </summary>
        private TableLayoutPanel panelStockTab;

        /// <summary>
        /// The top of the strip, holding the two mode buttons. A special broker display style hides
        /// it.
        /// </summary>
        private Panel panelRTop;
        /// <summary>
        /// Checked in the designer, so futures mode starts on the Normal pane.
        /// </summary>
        private RadioButton rBtnPTJY;

        /// <summary>
        /// Checked in the designer, so the buttons start in futures mode until
        /// SetSelectedPlaceOrderPane sets them from IsStock.
        /// </summary>
        private RadioButton rdBtnFuture;

        private RadioButton rdBtnStock;

        private IContainer components;

        /// <summary>
        /// Shown only in futures mode, filling the area below panelRTop.
        /// </summary>
        private TableLayoutPanel panelFutureTab;

        private RadioButton rBtnHYTC;
        private RadioButton rBtnZHTC;
        private RadioButton rBtnReturnFund;
        private RadioButton rBtnReturnSec;
        private RadioButton rBtnSellingReimbursement;
        private RadioButton rBtnSecurityReimbursement;
        private RadioButton rBtnShortSelling;
        private RadioButton rBtnMarginBuying;
        private RadioButton rBtnStockPTJY;
        private RadioButton rBtnStockHYTC;
        private RadioButton rBtnStockZHTC;
        #endregion

        #region 绑定服务引用

        /// <summary>
        /// Created with components in the designer and nowhere else referenced in this control.
        /// </summary>
        private BindingSource bsStock;
        /// <summary>
        /// GetSelectedFutureOrderView and GetSelectedStockOrderView read these view fields
        /// directly. They stay null until the matching pane is first shown.
        /// </summary>
        private BaseFuturePlaceOrderViewModel futurePlaceOrderViewModel;
        /// <summary>
        /// Created on first use by StockOrderViewModel and shared by all nine stock views.
        /// </summary>
        private StockOrderViewModel stockOrderViewModel;
        /// <summary>
        /// Created by RefreshTimer, started in InitUI and stopped in Cleanup.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// The only futures view given ExpandNaviMenuAction and DisableSuperUI.
        /// </summary>
        private FutureNormalOrderUC normalOrderView;
        private FutureAdjustPositionByCodeUC adjustPositionByCodeView;
        private FutureAdjustPositionByAccUC adjustPositionByAccView;
        /// <summary>
        /// The only stock view given ExpandNaviMenuAction and DisableSuperUI. SetIsGlobalGanged can
        /// also create it in futures mode.
        /// </summary>
        private StockNormalOrderUC stockNormalOrderView;
        private StockAdjustPositionByCodeUC stockAdjustPositionOrderView;
        private StockAdjustPositionByAccUC stockAccPositionOrderView;
        private StockMarginBuyingOrderUC marginBuyingOrderView;
        private StockShortSellingOrderUC shortSellingOrderView;
        private StockSecurityReimbursementOrderUC securityReimbursementOrderView;
        private StockSellingReimbursementOrderUC sellingReimbursementOrderView;
        private StockReturnSecOrderUC returnSecOrderView;
        private StockReturnFundOrderUC returnFundOrderView;
        /// <summary>
        /// The pane currently shown. Tab clicks and mode switches compare against it to skip a
        /// redundant switch, and they read it for HidePlaceOrderPane before overwriting it.
        /// </summary>
        private PlaceOrderPane SelectedPlaceOrderPane;
        #endregion 绑定服务引用
    }
}
