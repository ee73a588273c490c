/*
 * Provides a stock-trading control that shows a deal-details view in the left panel and an order
 * control in the middle panel, with an account and positions view that opens on demand in the
 * right panel. The view model comes from the order control, and one BindingSource over that model
 * is shared with the account view. The constructor lays out the panels, binds the model and routes
 * code changes to the deal-details view. Each time the account panel is shown or hidden, the host
 * window is resized to fit. Cleanup detaches the callbacks and releases the views once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Smart.ViewModels;
using torsafen;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public class TraderStockUC : BaseUserControl
    {
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Read through OrderUC on each access, so it is null after Cleanup clears OrderUC; the
        /// constructor and Init dereference it and rely on OrderUC's model being a
        /// TraderStockViewModel.
        /// </summary>
        private TraderStockViewModel ControlModel => OrderUC?.ControlModel as TraderStockViewModel;

        /// <summary>
        /// 展开左侧导航栏
        /// </summary>
        public bool IsExpandedNavi { get; private set; } = true;
        public TraderStockOrderUC OrderUC { get; private set; } = new TraderStockOrderUC();
        StockAccountSettingV2 stockAccountSetting;
        BriviVik.Modules.KChart.Views.Chart.DealDetails dealDetails;
        public Action<bool> ExpandNaviMenuAction;

        public TraderStockUC()
        {
            InitializeComponent();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.AccPosition;
            // Both flags become false, so the top-tab extra height and the 100-unit navigation
            // width in ResetFormSize are not added.
            IsExpandedNavi = OrderUC.HasTopTab = false;
            Init();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ResetFormSize();
        }

        bool iscleanup;
        /// <summary>
        /// The iscleanup flag makes repeated calls return at once; each owned resource is released
        /// and its field set to null.
        /// </summary>
        public override void Cleanup()
        {
            if (iscleanup)
                return;

            iscleanup = true;
            base.Cleanup();

            if (bs != null)
            {
                bs.Dispose();
                bs = null;
            }

            if (stockAccountSetting != null)
            {
                stockAccountSetting.ReleaseUI();
                stockAccountSetting.Dispose();
                stockAccountSetting = null;
            }

            if (dealDetails != null)
            {
                // Clearing the delegate stops the deal-details view from calling into an OrderUC
                // that is cleaned up next.
                dealDetails.SetOpenPriceOrderAction = null;
            }

            if (OrderUC != null)
            {
                OrderUC.AccPositionsCustomAction = null;
                OrderUC.AccPositionsClickAction = null;
                OrderUC.Cleanup();
                OrderUC = null;
            }
        }

        void Init()
        {
            ModuleItemInfo = ModuleItemConstant.StockTraderPlaceOrder;
            ControlModel.InitMultiCode();
            // The same BindingSource is later handed to StockAccountSettingV2, so the account view
            // binds to this model.
            bs.DataSource = ViewModel = ControlModel;
            ControlModel.CodeIDChanged = CodeIDChanged;//切换左侧数据变更
            InitControls();
            this.ControlAutoSize();
        }

        void InitControls()
        {
            panelMain.Controls.Add(OrderUC);
            OrderUC.AccPositionsCustomAction = OnAccountPosiontsInfoCustom;
            OrderUC.AccPositionsClickAction = OnAccountPosiontsInfoClick;

            if (!IsExpandedNavi)
                this.ExpandNaviMenuAction?.Invoke(IsExpandedNavi);
            dealDetails = new DealDetails(this.ControlModel.CurrentCodeId);
            dealDetails.SetOpenPriceOrderAction = OrderUC.SetOpenPrice;
            dealDetails.DetailsType = EDetailsType.InTrader;
            dealDetails.ViewModel.CancelAllGroupCmd.Execute(null);
            dealDetails.Height = ModuleItemInfo.Height;

            panelLeft.Controls.Add(dealDetails);
            dealDetails.Dock = DockStyle.Fill;
            // Overrides the designer width of 275; panelAccOrders is docked Fill and takes the
            // rest of the width.
            panelLeft.Width = 262;
            panelMain.Width = OrderUC.Width;
        }

        //切换左侧数据变更
        void CodeIDChanged(NativeCodeID codeID)
        {
            // A blank code is ignored; isSendMsg false keeps the change local to the deal-details
            // view.
            if (!string.IsNullOrWhiteSpace(codeID.code))//左侧切换不需要更改对应模块的代码
            {
                this.dealDetails?.ViewModel?.ChangeCodeIDExecute(codeID, isSendMsg: false);
            }
        }

        /// <summary>
        /// 设置显示账户持仓面板
        /// </summary>
        public void SetAccountPosiontsInfoVisible()
        {
            // Calls the toggle only when the account view is not already shown, so this method
            // only ever opens it.
            if (!panelAccOrders.Controls.Contains(stockAccountSetting) || (!panelAccOrders.Visible))
                OnAccountPosiontsInfoClick();
        }

        /// <summary>
        /// 触发定制选单按钮
        /// </summary>
        void OnAccountPosiontsInfoCustom()
        {
            SetAccountPosiontsInfoVisible();
            // Safe to dereference because the preceding call leaves stockAccountSetting created
            // and added to the panel.
            stockAccountSetting.OnOrderRuleCustom();
        }

        /// <summary>
        /// 触发账户菜单按钮
        /// </summary>
        void OnAccountPosiontsInfoClick()
        {
            // Hiding keeps the view inside the panel, so the next click reuses it; a new one is
            // built only when it is null or disposed.
            if (panelAccOrders.Controls.Contains(stockAccountSetting) && panelAccOrders.Visible)
            {
                panelAccOrders.Visible = false;
            }
            else
            {
                if (stockAccountSetting == null || stockAccountSetting.IsDisposed)
                    stockAccountSetting = new StockAccountSettingV2(bs);

                if (!panelAccOrders.Controls.Contains(stockAccountSetting))
                    panelAccOrders.Controls.Add(stockAccountSetting);

                panelAccOrders.Visible = true;
                panelAccOrders.BringToFront();
            }

            ResetFormSize();
        }

        public void ResetFormSize()
        {
            var form = this.Form;
            // Without a top-level form, or as an MDI child, the window size is left to the host.
            if (form == null || form.IsMdiChild)
                return;

            OrderUC.SetAccPositionVisibleState(panelAccOrders.Visible);
            // With OrderUC 500 wide, DpiW(16) giving 16 and panelLeft 262 (navigation collapsed),
            // width is 500 + 16 + 0 + 262 = 778; with the account panel visible and DpiW(550)
            // giving 550 the form width is 1328 and the minimum is 664.
            var width = OrderUC.Width + Win32Helper.DpiW(16) + (!OrderUC.HasTopTab && IsExpandedNavi ? Win32Helper.DpiW(100) : 0) + panelLeft.Width;
            var height = this.ModuleItemInfo.Height + (OrderUC.HasTopTab ? 30 : 0);
            float formWidth = panelAccOrders.Visible ? width + Win32Helper.DpiW(550) : width;
            var formSize = new Size((int)formWidth, Win32Helper.DpiH(height));
            // height / 2 is integer division done before DPI scaling.
            var minSize = new Size((int)(formWidth / 2), Win32Helper.DpiH((height / 2)));
            form?.ResetFormSize(formSize, minSize);
        }

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelAccOrders;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelLeft;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelAccOrders = new System.Windows.Forms.Panel();

            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelAccOrders);
            this.panelTop.Controls.Add(this.panelMain);
            this.panelTop.Controls.Add(this.panelLeft);
            this.panelTop.Dock = DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1080, 244);
            this.panelTop.TabIndex = 167;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = SystemColors.Control;
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(275, 244);
            this.panelLeft.TabIndex = 1;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = SystemColors.Control;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(275, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(275, 244);
            this.panelMain.TabIndex = 2;
            // 
            // panelAccOrders
            // 
            this.panelAccOrders.Dock = DockStyle.Fill;
            this.panelAccOrders.Location = new System.Drawing.Point(550, 0);
            this.panelAccOrders.Name = "panelAccOrders";
            this.panelAccOrders.Size = new System.Drawing.Size(530, 244);
            this.panelAccOrders.TabIndex = 3;
            this.panelAccOrders.Visible = false;
            // 
            // TraderStockUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelTop);
            this.Name = "TraderStockUC";
            this.Size = new System.Drawing.Size(1080, 244);

            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
