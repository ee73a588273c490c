/*
 * Lays out a deal-details panel on the left, the order-entry control in the middle and a
 * toggleable account-and-orders panel on the right, then sizes the host form to fit. The
 * constructor reaches the view model through OrderUC, so OrderUC must already exist when it runs;
 * Init then wires the shared BindingSource, the code-change callback and the child controls.
 * Clicks from the order control show or hide the account settings panel, which is created lazily
 * over the same BindingSource, and every toggle recomputes the form size. Cleanup runs once,
 * disposing owned objects and unhooking callbacks.
 */
using System;

namespace BriviVik.Modules.Smart.Views.Trade
{
    using System.Windows.Forms;
    using LanroVik;
    using BriviVik.Common;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.KChart.Views.Chart;
    using BriviVik.Modules.Smart.ViewModels;
    using BriviVik.Modules.Smart.Views.PlaceOrders;
    using CyvaNix.Common;

    public partial class TraderFutureUC : BaseUserControl
    {
        private bool isLoaded;
        private TradeAccountSettingV2 tradeAccountSetting;
        private DealDetails dealDetails;
        public Action<bool> ExpandNaviMenuAction;

        /// <summary>
        /// Read through OrderUC on every access, so it becomes null once Cleanup clears OrderUC;
        /// the null-conditional uses of ControlModel depend on this.
        /// </summary>
        private TraderFutureViewModel ControlModel => this.OrderUC?.ControlModel as TraderFutureViewModel;
        private BindingSource bs = new BindingSource();
        public bool IsExpandedNavi { get; private set; } = true;
        public TraderFutureOrderUC OrderUC { get; private set; } = new TraderFutureOrderUC();

        public TraderFutureUC()
        {
            InitializeComponent();
            this.ControlModel.PlaceOrderPaneIndex = BriviVik.Modules.Model.PlaceOrderPane.Normal;

            // Both flags end up false, so ResetFormSize adds no extra navigation width and no
            // 30-pixel tab height.
            this.IsExpandedNavi = this.OrderUC.HasTopTab = false;

            this.Init();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Form sizing happens only on the first load.
            if (isLoaded) return;
            isLoaded = true;
            this.ResetFormSize();
        }
        private bool iscleanup = false;
        public override void Cleanup()
        {
            // A second call returns here, so nothing is disposed or unhooked twice.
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
        private void Init()
        {
            this.ModuleItemInfo = ModuleItemConstant.FutureTraderPlaceOrder;
            this.ControlModel.InitMultiCode();

            // The BindingSource and the base ViewModel share one model instance, which is the
            // source the account settings control binds to later.
            this.bs.DataSource = this.ViewModel = this.ControlModel;
            // Mono's BindingSource made for a member ("TradeAccPostionList") reads it only once: it is given the new list.
            this.ControlModel.PropertyChanged += (s, e) => { if (e.PropertyName == "TradeAccPostionList" && bs?.GetRelatedCurrencyManager("TradeAccPostionList").List is BindingSource related) this.TryBeginInvoke(() => related.DataSource = ControlModel?.TradeAccPostionList); };

            this.ControlModel.CodeIDChanged = CodeIDChanged;

            InitControls();

            this.ControlAutoSize();
        }
        private void CodeIDChanged(torsafen.NativeCodeID codeID)
        {
            // A blank code leaves the deal details on their current instrument.
            if (!string.IsNullOrWhiteSpace(codeID.code))
            {
                this.dealDetails?.ViewModel?.ChangeCodeIDExecute(codeID, false);
            }
        }
        void InitControls()
        {
            this.panelMain.Controls.Add(this.OrderUC);
            this.OrderUC.AccPositionsCustomAction = this.OnAccountPosiontsInfoCustom;
            this.OrderUC.AccPositionsClickAction = this.OnAccountPosiontsInfoClick;
            this.OrderUC.Set3Or4KeyAction = this.OnSet3Or4Key;
            // IsExpandedNavi is false here, so any handler already assigned is told the navigation
            // menu is collapsed.
            if (!this.IsExpandedNavi) ExpandNaviMenuAction?.Invoke(IsExpandedNavi);

            this.dealDetails = new DealDetails(this.ControlModel.CurrentCodeId);
            // A price chosen in the deal details is passed on as the order's open price.
            this.dealDetails.SetOpenPriceOrderAction = this.OrderUC.SetOpenPrice;
            this.dealDetails.DetailsType = EDetailsType.InTrader;
            this.dealDetails.ViewModel.CancelAllGroupCmd.Execute(null);

            this.dealDetails.Height = this.ModuleItemInfo.Height;

            this.panelLeft.Controls.Add(this.dealDetails);
            this.dealDetails.Dock = DockStyle.Fill;
            this.panelLeft.Width = 262;
            this.panelMain.Width = this.OrderUC.Width;
        }
        void OnSet3Or4Key(bool is3Key)
        {
            tradeAccountSetting?.Set3Or4Key(is3Key);
        }

        void InitTradeAccountSetting()
        {
            // The settings control is rebuilt if it was never made or has been disposed, and it
            // takes the order control's current 3-or-4-key mode.
            if (tradeAccountSetting == null || tradeAccountSetting.IsDisposed)
            {
                tradeAccountSetting = new TradeAccountSettingV2(bs);
                tradeAccountSetting.Set3Or4Key(this.OrderUC.Is3Key);
            }
        }


        /// <summary>
        /// This only opens the panel: the click handler is called just when the settings are not
        /// already shown, so it never hides them.
        /// </summary>
        public void SetAccountPosiontsInfoVisible()
        {
            if (!this.panelAccOrders.Controls.Contains(this.tradeAccountSetting) || !this.panelAccOrders.Visible)
            {
                this.OnAccountPosiontsInfoClick();
            }
        }
        private void OnAccountPosiontsInfoCustom()
        {
            this.SetAccountPosiontsInfoVisible();
            // tradeAccountSetting is non-null here because the previous call either found it
            // already on the panel or created it.
            this.tradeAccountSetting.OnOrderRuleCustom();
        }
        private void OnAccountPosiontsInfoClick()
        {
            if (this.panelAccOrders.Controls.Contains(this.tradeAccountSetting) && this.panelAccOrders.Visible)
            {
                this.panelAccOrders.Visible = false;
            }
            else
            {
                // Account info is requested before the panel is shown, so the settings reflect
                // current data.
                ControlModel?.GetPoTradeAccInfo();
                this.InitTradeAccountSetting();

                if (!this.panelAccOrders.Controls.Contains(this.tradeAccountSetting))
                {
                    this.panelAccOrders.Controls.Add(this.tradeAccountSetting);
                }
                this.panelAccOrders.Visible = true;
                this.panelAccOrders.BringToFront();
            }
            this.ResetFormSize();
        }
        public void ResetFormSize()
        {
            // Sizing applies only to a standalone host form; MDI children and unhosted controls
            // are left alone.
            if (this.Form == null || this.Form.IsMdiChild) return;
            this.OrderUC.SetAccPositionVisibleState(this.panelAccOrders.Visible);
            // With HasTopTab false, IsExpandedNavi false, an OrderUC width of 275 and panelLeft at
            // 262, width is 537 + DpiW(16).
            int width = this.OrderUC.Width + Win32Helper.DpiW(16) + ((!this.OrderUC.HasTopTab && this.IsExpandedNavi) ? Win32Helper.DpiW(100) : 0) + this.panelLeft.Width;
            int height = this.ModuleItemInfo.Height + (this.OrderUC.HasTopTab ? 30 : 0);
            // A visible account panel widens the form by a further DpiW(550).
            var finalSize = this.panelAccOrders.Visible ? width + Win32Helper.DpiW(550) : width;
            var maximumSize = new System.Drawing.Size(finalSize, Win32Helper.DpiH(height));
            // The minimum is half of the maximum in each direction, using integer division.
            var minimumSize = new System.Drawing.Size((int)finalSize / 2, Win32Helper.DpiH(height / 2));
            this.Form?.ResetFormSize(maximumSize, minimumSize);
        }
    }
}
