/*
 * Hosts a futures order-entry control (TraderFutureOrderUC) and can widen into a "super" layout
 * that adds deal details, a time-sharing chart, a K-line chart and an order/trade list module. The
 * order control's view model is shared through a BindingSource with the account-setting panel.
 * Changes to the current code are pushed to the detail and chart children. Account settings show
 * either inline in panelAccOrders or, once the super layout or an ISwitchUI host exists, through
 * that host under index 4. ResetFormSize recomputes the owning form's size from whichever panels
 * are visible.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.XtraLayout;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels;
using torsafen;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using CyvaNix.Common;
using static System.FormattableString;
using SmartViewModelBase = BriviVik.Modules.Common.ViewModels.ViewModelCore;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public partial class FutureSuperOrderUC : BaseUserControl
    {
        #region 视图模型
        /// <summary>
        /// Read through OrderUC, so this returns null after Cleanup has cleared OrderUC; that is
        /// why later callers use ControlModel?.
        /// </summary>
        public TraderFutureViewModel ControlModel => OrderUC?.ControlModel as TraderFutureViewModel;
        /// <summary>
        /// Its DataSource is set to ControlModel in Init, and the same instance is handed to each
        /// TradeAccountSettingV2 so both views bind the one model.
        /// </summary>
        private BindingSource bs = new BindingSource();

        #endregion

        private bool isLoaded;
        /// <summary>
        /// Created lazily by InitTradeAccountSetting and recreated if it has been disposed.
        /// </summary>
        private TradeAccountSettingV2 tradeAccountSetting;
        #region 控件
        public ISwitchUI AccountManageUI { get; set; }
        public TraderFutureOrderUC OrderUC { get; private set; } = new TraderFutureOrderUC();

        public bool IsExpandedNavi { get; private set; } = true;
        public bool IsExpanded { get; private set; }
        /// <summary>
        /// Write-only: setting true collapses the navigation menu, which widens the form by 100 in
        /// ResetFormSize when false.
        /// </summary>
        public bool DisableNaviMenu
        {
            set { IsExpandedNavi = !value; }
        }

        public bool DisableSuperUI { get; set; }
        /// <summary>
        /// Becomes true once InitSuperTrader has built the deal details and stays true even after
        /// the super layout is collapsed.
        /// </summary>
        public bool IsSuperUI => dealDetails != null;
        #endregion

        public FutureSuperOrderUC()
        {
            InitializeComponent();

            // OrderUC is created by its field initializer before this body runs, so ControlModel
            // is already available here.
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.Normal;
            ControlModel.Jump2OrderAction = OnJump2Order;

            // Chained assignment: both the top tab and the navigation flag start as false.
            IsExpandedNavi = OrderUC.HasTopTab = false;
            Init();
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // OnLoad can run more than once if the control is re-parented; the guard binds trade
            // accounts only on the first load.
            if (isLoaded)
                return;

            isLoaded = true;
            SetBindings();
        }
        bool iscleanup = false;
        public override void Cleanup()
        {
            // Makes Cleanup idempotent, since it nulls and disposes members that a second pass
            // would touch.
            if (iscleanup) return;
            iscleanup = true;
            base.Cleanup();
          
            if (bs != null)
            {
                bs.Dispose();
                bs = null;
            }
            if (tradeAccountSetting != null)
            {
                tradeAccountSetting.Dispose();
                tradeAccountSetting = null;
            }
            if (dealDetails != null)
            {
            // Detaches the callback into OrderUC before OrderUC is cleaned up and cleared below.
            dealDetails.SetOpenPriceOrderAction = null;
            }

            if (OrderUC != null)
            {
                OrderUC.AccPositionsCustomAction = null;
                OrderUC.AccPositionsClickAction = null;
                OrderUC.Set3Or4KeyAction = null;
                OrderUC.Cleanup();
                OrderUC = null;
            }
        }
        public Action<bool> ExpandNaviMenuAction;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The top panel height depends on the tick info, and the K-line chart takes half the
            // control height, leaving the rest to the time-sharing chart.
            OnTickInfoHeightChanged();
            panelChartBottom.Height = Height / 2;
        }
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.FutureTraderPlaceOrder;
            ControlModel.InitMultiCode();
            // The view model is assigned before InitControls, so the base ViewModel and the
            // binding source see it from the start.
            bs.DataSource = ViewModel = ControlModel;
			ControlModel.CodeIDChanged = CodeIDChanged;
            InitControls();
            ControlAppearance.ControlAutoSize(this);
            splitterH.Paint += (o, e) =>
                               (o as Splitter)?.SplitterHorizontalPaint(e);


            void InitControls()
            {
                panelMain.Controls.Add(OrderUC);
                OrderUC.AccPositionsCustomAction = OnAccountPosiontsInfoCustom;
                OrderUC.AccPositionsClickAction = OnAccountPosiontsInfoClick;
                OrderUC.Set3Or4KeyAction = OnSet3Or4Key;

                panelMain.Width = OrderUC.Width;

                // IsExpandedNavi is false at this point (set in the constructor), so the host is
                // told to collapse navigation if it has already attached a handler.
                if (!IsExpandedNavi)
                    ExpandNaviMenuAction?.Invoke(IsExpandedNavi);
            }
        }
        private void SetBindings()
        {
            ControlModel.BindTradeAccounts();
        }
        private void OnSet3Or4Key(bool is3)
        {
            tradeAccountSetting?.Set3Or4Key(is3);
        }
        private void InitTradeAccountSetting()
        {
            if (tradeAccountSetting == null || tradeAccountSetting.IsDisposed)
            {
                tradeAccountSetting = new TradeAccountSettingV2(bs);
                tradeAccountSetting.Set3Or4Key(OrderUC.Is3Key);
            }
        }
        private void OnAccountPosiontsInfoCustom()
        {
            // Makes sure the settings panel is built and visible first, so tradeAccountSetting
            // exists before OnOrderRuleCustom is called.
            if (!panelAccOrders.Controls.Contains(tradeAccountSetting)
                || !panelAccOrders.Visible)
                OnAccountPosiontsInfoClick();

            tradeAccountSetting.OnOrderRuleCustom();
        }
        private void OnAccountPosiontsInfoClick()
        {
            ControlModel?.GetPoTradeAccInfo();

            // Once the super layout exists or a host is assigned, settings go to the host's slot 4
            // instead of the inline panel.
            if (IsSuperUI || AccountManageUI != null)
            {
                ShowAccountSetting();
                AccountManageUI?.SwitchUI(4);
                return;
            }

            InitTradeAccountSetting();
            if (!panelAccOrders.Controls.Contains(tradeAccountSetting))
                panelAccOrders.Controls.Add(tradeAccountSetting);
            // Toggles the inline panel, so a second click hides it again; the form is then resized
            // to add or remove its 720 width.
            panelAccOrders.Visible = !panelAccOrders.Visible;
            ResetFormSize();
        }
        public void ShowAccountSetting()
        {
            InitTradeAccountSetting();
            AccountManageUI?.AddOrUpdateUI(4, tradeAccountSetting);
        }
        public void ResetFormSize()
        {
            // When expanded, the left block docks right so the charts panel can fill the space
            // beside it.
            panelLeft.Dock = IsExpanded ? DockStyle.Right : DockStyle.Fill;
            if (Form == null || Form.IsMdiChild)
                return;
            // The extra 100 covers the navigation menu when there is no top tab, and the 30 on
            // height covers the top tab.
            var width = ModuleItemInfo.Width + ((OrderUC.HasTopTab == false && IsExpandedNavi) ? 100 : 0);
            var height = IsExpanded ? ModuleItemConstant.SuperOrder.Height
                : ModuleItemInfo.Height + (OrderUC.HasTopTab ? 30 : 0);
            // Deal details add 550+450, otherwise the account panel adds 720. For example, a base
            // width of 300 with navigation shown gives 400, then 1400 with details visible or 1120
            // with only the account panel, before DPI scaling.
            Size sz = Win32Helper.DpiSize(panelDetails.Visible ? width + 550+450 : (panelAccOrders.Visible ? width + 720 : width), height);
			
            Form?.ResetFormSize(sz, sz); ;
        }
       
        private void CodeIDChanged(NativeCodeID codeID)
        {
            // Children are updated only while expanded. ExpandSuperUI resends the current code on
            // expansion, so changes made while collapsed are not lost.
            if (!IsExpanded || string.IsNullOrWhiteSpace(codeID.code))
                return;

            dealDetails?.ViewModel?.ChangeCodeIDExecute(codeID, false);
            if (timeSharingChart != null)
                timeSharingChart.CurCodeID = codeID;
            if (klineChart != null)
                klineChart.CurCodeID = codeID;
        }
        private void OnJump2Order()
        {
            AccountManageUI?.SwitchUI(2);
        }
        public void ExpandSuperUI(bool isExpand, bool resetFormSize)
        {
            void SwitchUI()
            {
                IsExpanded = isExpand;
                panelDetails.Visible = IsExpanded;
                panelCharts.Visible = IsExpanded;
                panelOrders.Visible = IsExpanded;
                splitterH.Visible = IsExpanded;
            }

     
            // Builds the children first and sets IsExpanded before CodeIDChanged, because that
            // method returns early unless expanded.
            InitSuperTrader();
            SwitchUI();
            CodeIDChanged(ControlModel.CurrentCodeId);
            if (resetFormSize)
                ResetFormSize();
        }
        DealDetails dealDetails;
        SuperChart timeSharingChart;
        SuperChart klineChart;

        private void InitSuperTrader()
        {
            // Runs only once: the deal details control in panelDetails marks the children as
            // built, and collapsing only hides them.
            if (panelDetails.Controls.Count > 0)
                return;

            dealDetails = new DealDetails(ControlModel.CurrentCodeId);
            // Links the deal details to the order control through OrderUC.SetOpenPrice.
            dealDetails.SetOpenPriceOrderAction = OrderUC.SetOpenPrice;
            dealDetails.DealsLocation = new Point(dealDetails.HeadWidth, 0);
            dealDetails.DetailsType = EDetailsType.InSuperOrder;

            dealDetails.TickInfoHeightChanged = OnTickInfoHeightChanged;
            dealDetails.ViewModel.CancelAllGroupCmd.Execute(null);
            panelDetails.Controls.Add(dealDetails);

            timeSharingChart = new SuperChart(false);
            timeSharingChart.IgnoreTitle = true;
            timeSharingChart.CurCodeID = ControlModel.CurrentCodeId;
            timeSharingChart.TimeSharingChartInstance.IsShowDealDetails = false;
            timeSharingChart.TimeSharingChartInstance.IsShowTermsAndIndexBar = false;
            timeSharingChart.ViewModel.CancelAllGroupCmd.Execute(null);

            panelChartTop.Controls.Add(timeSharingChart);
            klineChart = new SuperChart(true, ControlModel.CurrentCodeId);
            klineChart.InsertStrategyesByCode("MA");
            klineChart.KLineChartInstance.KLineChart.IsShowHighLowInfo = false;

            klineChart.IgnoreTitle = true;
            klineChart.ViewModel.CancelAllGroupCmd.Execute(null);

            panelChartBottom.Controls.Add(klineChart);

            var userControl = ServiceLocator.Current.GetInstance<IModuleService>().GetUserControl(ModuleUserControlID.OrderTradeList);
            panelOrders.Controls.Add(userControl);
            // Stays null if the list module does not implement ISwitchUI, which leaves account
            // settings falling back to the inline panel.
            AccountManageUI = userControl as ISwitchUI;
        }
        void OnTickInfoHeightChanged()
        {
            if (IsSuperUI)
            {
                // Keeps the top panel at least as tall as its designed 277 pixels (DPI-scaled) and
                // lets it grow to fit the tick info.
                panelTop.Height = Math.Max(Win32Helper.GetDpiAwareY(277), dealDetails.TickInfoHeight);
            }
        }


        #region ---------------------------组装设计器 -----------------------------


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Panel panelOrders;
        private Panel panelTop;
        private Panel panelDetails;
        private Panel panelMain;
        private Panel panelLeft;
        private Panel panelChartBottom;
        private Panel panelChartTop;

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelOrders = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelAccOrders = new System.Windows.Forms.Panel();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelChartTop = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.splitterH = new System.Windows.Forms.Splitter();
            this.panelChartBottom = new System.Windows.Forms.Panel();
            this.panelCharts = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelCharts.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOrders
            // 
            this.panelOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrders.Location = new System.Drawing.Point(0, 282);
            this.panelOrders.Name = "panelOrders";
            this.panelOrders.Size = new System.Drawing.Size(800, 218);
            this.panelOrders.TabIndex = 163;
            this.panelOrders.Visible = false;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelAccOrders);
            this.panelTop.Controls.Add(this.panelDetails);
            this.panelTop.Controls.Add(this.panelMain);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(800, 277);
            this.panelTop.TabIndex = 164;
            // 
            // panelAccOrders
            // 
            this.panelAccOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccOrders.Location = new System.Drawing.Point(800, 0);
            this.panelAccOrders.Name = "panelAccOrders";
            this.panelAccOrders.Size = new System.Drawing.Size(0, 277);
            this.panelAccOrders.TabIndex = 203;
            this.panelAccOrders.Visible = false;
            // 
            // panelDetails
            // 
            this.panelDetails.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDetails.Location = new System.Drawing.Point(275, 0);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(525, 277);
            this.panelDetails.TabIndex = 201;
            this.panelDetails.Visible = false;
            // 
            // panelMain
            // 
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(275, 277);
            this.panelMain.TabIndex = 200;
            // 
            // panelChartTop
            // 
            this.panelChartTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChartTop.Location = new System.Drawing.Point(0, 0);
            this.panelChartTop.Name = "panelChartTop";
            this.panelChartTop.Size = new System.Drawing.Size(480, 277);
            this.panelChartTop.TabIndex = 204;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelOrders);
            this.panelLeft.Controls.Add(this.splitterH);
            this.panelLeft.Controls.Add(this.panelTop);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(800, 500);
            this.panelLeft.TabIndex = 205;
            // 
            // splitterH
            // 
            this.splitterH.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterH.Location = new System.Drawing.Point(0, 277);
            this.splitterH.Name = "splitterH";
            this.splitterH.Size = new System.Drawing.Size(800, 5);
            this.splitterH.TabIndex = 0;
            this.splitterH.TabStop = false;
            this.splitterH.Visible = false;
            // 
            // panelChartBottom
            // 
            this.panelChartBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelChartBottom.Location = new System.Drawing.Point(0, 277);
            this.panelChartBottom.Name = "panelChartBottom";
            this.panelChartBottom.Size = new System.Drawing.Size(480, 223);
            this.panelChartBottom.TabIndex = 202;
            // 
            // panelCharts
            // 
            this.panelCharts.Controls.Add(this.panelChartTop);
            this.panelCharts.Controls.Add(this.panelChartBottom);
            this.panelCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCharts.Location = new System.Drawing.Point(800, 0);
            this.panelCharts.Name = "panelCharts";
            this.panelCharts.Size = new System.Drawing.Size(480, 500);
            this.panelCharts.TabIndex = 0;
            this.panelCharts.Visible = false;
            // 
            // FutureSuperOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelCharts);
            this.Controls.Add(this.panelLeft);
            this.Name = "FutureSuperOrderUC";
            this.Size = new System.Drawing.Size(1280, 500);
            this.panelTop.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelCharts.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private Splitter splitterH;
        /// <summary>
        /// Holds the inline TradeAccountSettingV2 when no ISwitchUI host is used.
        /// </summary>
        private Panel panelAccOrders;

        private Panel panelCharts;
        #endregion
    }
}
