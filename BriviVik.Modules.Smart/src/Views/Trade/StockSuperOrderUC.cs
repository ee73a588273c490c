/*
 * Hosts the stock order-entry control OrderUC and can widen into an expanded layout with deal
 * details, a time-sharing chart, a K-line chart and an account-management control underneath. The
 * view model comes from OrderUC and is shared through the BindingSource bs with the
 * account-settings view. The expanded pieces are built lazily on the first ExpandSuperUI call;
 * from then on, code changes from the view model are forwarded to those pieces only while
 * IsExpanded is true. Account settings appear either as a RiskControl page of AccountManageUI or
 * as a toggled side panel in panelAccOrders.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 股票闪电下单
    /// </summary>
    public partial class StockSuperOrderUC : BaseUserControl
    {
        /// <summary>
        /// 下单与统计
        /// </summary>
        public TraderStockOrderUC OrderUC { get; private set; } = new TraderStockOrderUC();

        /// <summary>
        /// 账户设置
        /// </summary>
        private StockAccountSettingV2 stockAccountSetting;

        /// <summary>
        /// 分时及详单
        /// </summary>
        private DealDetails dealDetails;

        /// <summary>
        /// 分时行情
        /// </summary>
        private SuperChart timeSharingChart;

        /// <summary>
        /// K线行情
        /// </summary>
        private SuperChart klineChart;

        /// <summary>
        /// KeyElementUC接口
        /// </summary>
        public ViewModels.TraderStockViewModel ControlModel => OrderUC?.ControlModel as ViewModels.TraderStockViewModel;

        /// <summary>
        /// 当前界面的切换接口
        /// </summary>
        public ISwitchUI AccountManageUI { get; set; }

        /// <summary>
        /// 是否折叠的ACTION
        /// </summary>
        public Action<bool> ExpandNaviMenuAction;

        /// <summary>
        /// 是否折叠右侧功能菜单
        /// </summary>
        public bool IsExpanded { get; private set; } = false;

        /// <summary>
        /// 是否禁用导航菜单
        /// </summary>
        public bool DisableNaviMenu { set => IsExpandedNavi = !value; }

        /// <summary>
        /// 是否折叠右侧导航菜单
        /// </summary>
        public bool IsExpandedNavi { get; private set; } = true;

        /// <summary>
        /// 当前实例是否为闪电下单
        /// </summary>
        public bool IsSuperUI => dealDetails != null;

        /// <summary>
        /// 是否禁止切换超级/普通界面
        /// </summary>
        public bool DisableSuperUI { get; set; }

        /// <summary>
        /// Its DataSource is the control model, and it is handed to every StockAccountSettingV2
        /// created here; Cleanup disposes it and sets it to null.
        /// </summary>
        private BindingSource bs = new BindingSource();

        /// <summary>
        /// 构造函数
        /// </summary>
        public StockSuperOrderUC()
        {
            // ControlModel is read through OrderUC, which the property initializer has already
            // created, so it can be used here. If OrderUC's model is not a TraderStockViewModel,
            // the `as` cast yields null and the following assignments throw.
            InitializeComponent();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.Normal;
            ControlModel.Jump2OrderAction = OnJump2Order;
            OrderUC.HasTopTab = false;
            IsExpandedNavi = false;
            Init();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // ResetFormSize reads Width and Height from ModuleItemInfo, so it has to be set before
            // any resize.
            ModuleItemInfo = ModuleItemConstant.StockTraderPlaceOrder;
            ControlModel.InitMultiCode();

            // ControlModel.CodeIDChanged is routed to this control's CodeIDChanged, which is the
            // only path by which code changes reach the details and charts.
            bs.DataSource = ViewModel = ControlModel;
            ControlModel.CodeIDChanged = CodeIDChanged;
            InitControls();
            SetBinding();

            ControlAppearance.ControlAutoSize(this, true, false, false, false);
            // The splitter is painted by the SplitterHorizontalPaint extension rather than by the
            // default splitter drawing.
            splitterH.Paint += (o, e) =>
            {
                if (o is Splitter splitter) splitter.SplitterHorizontalPaint(e);
            };

            void InitControls()
            {
                OrderUC.AccPositionsCustomAction = OnAccountPosiontsInfoCustom;
                OrderUC.AccPositionsClickAction = OnAccountPosiontsInfoClick;
                panelMain.Controls.Add(OrderUC);

                // panelDetails is docked left after panelMain, so matching panelMain's width to
                // OrderUC puts the details directly to the right of the order control.
                panelMain.Width = OrderUC.Width;
                if (!IsExpandedNavi) ExpandNaviMenuAction?.Invoke(IsExpandedNavi);
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = ControlModel;
            // Only trade accounts whose IsChecked is true are passed on as the active accounts.
            ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        /// <summary>
        /// 切换行情
        /// </summary>
        /// <param name="codeID"></param>
        private void CodeIDChanged(NativeCodeID codeID)
        {
            // Changes are ignored while collapsed and when the code is blank or whitespace.
            // ExpandSuperUI calls this after setting IsExpanded, so the views catch up with the
            // current code whenever the layout is expanded.
            if (!IsExpanded || string.IsNullOrWhiteSpace(codeID.code)) return;
            dealDetails?.ViewModel?.ChangeCodeIDExecute(codeID, false);
            if (timeSharingChart != null) timeSharingChart.CurCodeID = codeID;
            if (klineChart != null) klineChart.CurCodeID = codeID;
        }

        /// <summary>
        /// 打开账户设置-快捷键
        /// </summary>
        private void OnAccountPosiontsInfoCustom()
        {
            // The settings view is opened first when it is missing from panelAccOrders or hidden.
            // Both branches of the click handler create stockAccountSetting, so it is non-null by
            // the time OnOrderRuleCustom is called.
            if (!panelAccOrders.Controls.Contains(stockAccountSetting) || !panelAccOrders.Visible) OnAccountPosiontsInfoClick();
            stockAccountSetting.OnOrderRuleCustom();
        }

        /// <summary>
        /// 打开账户设置-点击
        /// </summary>
        private void OnAccountPosiontsInfoClick()
        {
            // Once InitSuperTrader has run, or when a switch UI was supplied, settings are
            // registered as the RiskControl page and shown there. Otherwise each click toggles the
            // side panel on or off.
            if (IsSuperUI || AccountManageUI != null)
            {
                ShowAccountSetting();
                AccountManageUI?.SwitchUI((int)PlaceOrderPane.RiskControl);
            }
            else
            {
                InitTradeAccountSetting();
                if (!panelAccOrders.Controls.Contains(stockAccountSetting)) panelAccOrders.Controls.Add(stockAccountSetting);
                panelAccOrders.Visible = !panelAccOrders.Visible;
                // BringToFront docks the settings panel as a fill to the right of the left-docked
                // panels, and ResetFormSize then adds 690 to the form width while it is visible.
                panelTop.Dock = DockStyle.Fill;
                panelAccOrders.BringToFront();
                ResetFormSize();
            }
        }

        /// <summary>
        /// s显示账户设置界面
        /// </summary>
        public void ShowAccountSetting()
        {
            InitTradeAccountSetting();
            AccountManageUI?.AddOrUpdateUI((int)PlaceOrderPane.RiskControl, stockAccountSetting);
        }

        /// <summary>
        /// 切换到下单界面
        /// </summary>
        private void OnJump2Order()
        {
            AccountManageUI?.SwitchUI((int)PlaceOrderPane.Normal);
        }

        /// <summary>
        /// 初始化账户设置
        /// </summary>
        private void InitTradeAccountSetting()
        {
            // An existing instance is reused unless it is null or already disposed.
            if (stockAccountSetting == null || stockAccountSetting.IsDisposed)
                stockAccountSetting = new StockAccountSettingV2(bs);
        }

        /// <summary>
        /// 重新设置大小
        /// </summary>
        public void ResetFormSize()
        {
            // For example, with ModuleItemInfo.Width 400, no top tab and IsExpandedNavi true, the
            // width is 500. Visible details make that 1500; otherwise a visible account panel
            // makes it 1190. The preferred height is 100 more than the minimum, and both sizes are
            // scaled by DpiSize.
            panelLeft.Dock = IsExpanded ? DockStyle.Left : DockStyle.Fill;
            var form = Form;
            // The form is not resized when the control has no form or is inside an MDI child,
            // though the dock change above still applies.
            if (form == null || form.IsMdiChild) return;

            var width = ModuleItemInfo.Width + (!OrderUC.HasTopTab && IsExpandedNavi ? 100 : 0);
            var height = IsExpanded ? ModuleItemConstant.SuperOrder.Height
                : ModuleItemInfo.Height + (OrderUC.HasTopTab ? 30 : 0);
            var wh = panelDetails.Visible ? width + 1000
                : panelAccOrders.Visible ? width + 690 : width;
            var size = Win32Helper.DpiSize(wh, height + 100);
            var minSize = Win32Helper.DpiSize(wh, height);
            form?.ResetFormSize(size, minSize, false);
        }

        /// <summary>
        /// 切换是否折叠详单和分时界面
        /// </summary>
        public void ExpandSuperUI(bool isExpand, bool resetFormSize)
        {
            // This runs on collapse as well; InitSuperTrader returns early once panelDetails has
            // children.
            InitSuperTrader();
            SwitchUI();
            CodeIDChanged(ControlModel.CurrentCodeId);
            if (resetFormSize) ResetFormSize();

            void SwitchUI()
            {
                IsExpanded = isExpand;
                panelDetails.Visible = IsExpanded;
                panelCharts.Visible = IsExpanded;
                panelOrders.Visible = IsExpanded;
                splitterH.Visible = IsExpanded;
            }
        }

        /// <summary>
        /// 初始化详单及行情
        /// </summary>
        private void InitSuperTrader()
        {
            // Children in panelDetails mark the expanded views as already built, so each view is
            // created only once.
            if (panelDetails.Controls.Count > 0) return;

            dealDetails = new DealDetails(ControlModel.CurrentCodeId);
            dealDetails.SetOpenPriceOrderAction = OrderUC.SetOpenPrice;
            // The deals list starts at x equal to HeadWidth, to the right of the head area.
            dealDetails.DealsLocation = new Point(dealDetails.HeadWidth, 0);
            dealDetails.DetailsType = EDetailsType.InSuperOrder;
            dealDetails.TickInfoHeightChanged = OnTickInfoHeightChanged;
            dealDetails.ViewModel.CancelAllGroupCmd.Execute(null);
            panelDetails.Controls.Add(dealDetails);

            timeSharingChart = new SuperChart(false);
            timeSharingChart.IgnoreTitle = true;
            timeSharingChart.CurCodeID = ControlModel.CurrentCodeId;
            timeSharingChart.TimeSharingChartInstance.IsShowDealDetails = false;
            timeSharingChart.ViewModel.CancelAllGroupCmd.Execute(null);
            panelChartTop.Controls.Add(timeSharingChart);

            klineChart = new SuperChart(true, ControlModel.CurrentCodeId);
            klineChart.InsertStrategyesByCode("MA");
            klineChart.KLineChartInstance.KLineChart.IsShowHighLowInfo = false;
            klineChart.IgnoreTitle = true;
            klineChart.ViewModel.CancelAllGroupCmd.Execute(null);
            panelChartBottom.Controls.Add(klineChart);

            // The account-management control replaces any AccountManageUI set from outside. From
            // then on, account settings are opened through its RiskControl page.
            var accUI = ServiceLocator.Current.GetInstance<IModuleService>().GetUserControl(ModuleUserControlID.AccountManageTypeOneStock);
            panelOrders.Controls.Add(accUI);
            AccountManageUI = accUI as ISwitchUI;
        }

        /// <summary>
        /// 根据行情信息调整高度
        /// </summary>
        private void OnTickInfoHeightChanged()
        {
            if (!IsSuperUI) return;
            // The top panel is at least 277 DPI-scaled pixels tall and grows if the tick info
            // needs more room.
            panelTop.Height = Math.Max(Win32Helper.GetDpiAwareY(277), dealDetails.TickInfoHeight);
        }

        /// <summary>
        /// 尺寸变化
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            OnTickInfoHeightChanged();
            // The K-line chart takes half of the control's height, and the time-sharing chart
            // above it fills the rest.
            panelChartBottom.Height = Height / 2;
        }

        /// <summary>
        /// 清理
        /// </summary>
        private bool iscleanup;
        public override void Cleanup()
        {
            // The flag makes Cleanup run only once; later calls return immediately.
            if (iscleanup) return;
            iscleanup = true;

            base.Cleanup();
            if (bs != null)
            {
                bs.Dispose();
                bs = null;
            }
            if (stockAccountSetting != null)
            {
                // ReleaseUI runs before Dispose, and the field is then nulled, so
                // InitTradeAccountSetting would create a new instance if called again.
                stockAccountSetting.ReleaseUI();
                stockAccountSetting.Dispose();
                stockAccountSetting = null;
            }
            if (dealDetails != null)
            {
                // Only the price callback into OrderUC is detached; dealDetails itself is not
                // disposed here.
                dealDetails.SetOpenPriceOrderAction = null;
            }
            if (OrderUC != null)
            {
                OrderUC.AccPositionsCustomAction = null;
                OrderUC.AccPositionsClickAction = null;
                OrderUC.Cleanup();
                // After this line, ControlModel evaluates to null through the null-conditional
                // access.
                OrderUC = null;
            }
        }
    }
}
