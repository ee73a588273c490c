/*
 * Hosts a futures and a stock account-based position-adjustment panel under two tabs, and creates
 * each panel only when it is first needed. InitTradeAccounts stores the account list, creates the
 * panel that suits the accounts and passes the list to every panel that exists so far. On first
 * load, SwitchUI picks the tab. A tab change creates that page's panel, and a panel created this
 * way gets the stored list. When broker functions are disabled, the stock panel replaces the tab
 * control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraTab;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.Views.Trade;
using BriviVik.Common;
using CyvaNix.Common;
using torsafen;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class AccPositionIndexOrder : BaseUserControl
    {
        /// <summary>
        /// Guards OnLoad so SwitchUI runs at most once.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Holds the list from InitTradeAccounts, so a panel created later by a tab change can get
        /// the same accounts; it stays null until that call.
        /// </summary>
        private List<NativeTradeAccountID> initTradeAccList;

        private IContainer components;

        private XtraTabControl tcMain;

        private XtraTabPage xtpFutures;

        private XtraTabPage xtpStock;

        /// <summary>
        /// True if any account is not a stock account; also true while no list has been given, so
        /// the futures side is the default before initialization.
        /// </summary>
        private bool HasFutureAccount
        {
            get
            {
                if (initTradeAccList != null)
                {
                    return initTradeAccList.Any((NativeTradeAccountID it) => !TradeAccountEntity.GetIsStockAccount(it));
                }
                return true;
            }
        }

        public FutureAdjustPositionByAccUC FutureOrder { get; private set; }

        public StockAdjustPositionByAccUC StockOrder { get; private set; }

        /// <summary>
        /// Panels created later copy base.IsGlobalGanged when they are built, so setting this only
        /// has to reach the panels that already exist.
        /// </summary>
        public bool IsGlobalGanged
        {
            get
            {
                return base.IsGlobalGanged;
            }
            set
            {
                base.IsGlobalGanged = value;
                if (FutureOrder != null)
                {
                    FutureOrder.IsGlobalGanged = value;
                }
                if (StockOrder != null)
                {
                    StockOrder.IsGlobalGanged = value;
                }
            }
        }

        /// <summary>
        /// The size comes from the module item's width and height times the DPI scale, e.g. width
        /// 1000 at ScaleX 1.25 gives 1250 pixels.
        /// </summary>
        public AccPositionIndexOrder()
        {
            InitializeComponent();
            base.ModuleItemInfo = ModuleItemConstant.AdjustPositionByAccPlaceOrder;
            base.Size = new System.Drawing.Size((int)((double)base.ModuleItemInfo.Width * CyvaNix.Common.Win32Helper.ScaleX), (int)((double)base.ModuleItemInfo.Height * CyvaNix.Common.Win32Helper.ScaleY));
        }

        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccList)
        {
            initTradeAccList = tradeAccList;
            // The futures panel is chosen only if some account is non-stock and broker functions
            // are enabled; an empty list gives no futures account and so selects the stock panel.
            if (HasFutureAccount && !AppHelper.BrokerCommFuncDisabled)
            {
                EnsureFutureUC();
            }
            else
            {
                EnsureStockUC();
            }
            // Each panel that exists gets the list, including one created earlier by a tab change,
            // so a repeated call refreshes both.
            FutureOrder?.InitTradeAccounts(tradeAccList);
            StockOrder?.InitTradeAccounts(tradeAccList);
        }

        /// <summary>
        /// Unlike InitTradeAccounts, this choice ignores BrokerCommFuncDisabled and also sets the
        /// selected tab, index 0 for futures and 1 for stock, matching the order in
        /// InitializeComponent.
        /// </summary>
        private void SwitchUI()
        {
            if (HasFutureAccount)
            {
                EnsureFutureUC();
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                EnsureStockUC();
                tcMain.SelectedTabPageIndex = 1;
            }
        }

        private void EnsureStockUC()
        {
            if (StockOrder == null)
            {
                StockOrder = new StockAdjustPositionByAccUC();
                StockOrder.IsGlobalGanged = base.IsGlobalGanged;
                // With broker functions disabled, the tab control is hidden and the stock panel
                // sits directly on this control, so only the stock view can be reached.
                if (AppHelper.BrokerCommFuncDisabled)
                {
                    tcMain.Visible = false;
                    base.Controls.Add(StockOrder);
                }
                else
                {
                    xtpStock.SuspendLayout();
                    xtpStock.Controls.Add(StockOrder);
                    xtpStock.ResumeLayout(performLayout: true);
                }
                ControlAppearance.ControlAutoSize(StockOrder, false, false, false, false);
            }
        }

        private void EnsureFutureUC()
        {
            if (FutureOrder == null)
            {
                FutureOrder = new FutureAdjustPositionByAccUC();
                FutureOrder.IsGlobalGanged = base.IsGlobalGanged;
                xtpFutures.SuspendLayout();
                xtpFutures.Controls.Add(FutureOrder);
                xtpFutures.ResumeLayout(performLayout: true);
                ControlAppearance.ControlAutoSize(FutureOrder, false, false, false, false);
            }
        }

        private void tcMain_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == xtpStock)
            {
                bool isNew = StockOrder == null;
                EnsureStockUC();
                // Only a panel created just now is given the stored list, because panels that
                // already existed got it in InitTradeAccounts.
                if (isNew && initTradeAccList != null)
                {
                    StockOrder.InitTradeAccounts(initTradeAccList);
                }
            }
            else
            {
                bool isNew = FutureOrder == null;
                EnsureFutureUC();
                if (isNew && initTradeAccList != null)
                {
                    FutureOrder.InitTradeAccounts(initTradeAccList);
                }
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // The UI choice waits for load, so any InitTradeAccounts call made before it has
            // already set the list used by HasFutureAccount.
            if (!isLoaded)
            {
                isLoaded = true;
                SwitchUI();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab control with the futures page at index 0 and the stock page at index 1,
        /// and wires the page-change handler.
        /// </summary>
        private void InitializeComponent()
        {
            tcMain = new XtraTabControl();
            xtpFutures = new XtraTabPage();
            xtpStock = new XtraTabPage();
            ((ISupportInitialize)tcMain).BeginInit();
            tcMain.SuspendLayout();
            xtpFutures.SuspendLayout();
            base.SuspendLayout();
            tcMain.Dock = DockStyle.Fill;
            tcMain.Location = new System.Drawing.Point(0, 0);
            tcMain.Name = "tcMain";
            tcMain.SelectedTabPage = xtpFutures;
            tcMain.Size = new System.Drawing.Size(1042, 400);
            tcMain.TabIndex = 0;
            tcMain.TabPages.AddRange(new XtraTabPage[] { xtpFutures, xtpStock });
            tcMain.SelectedPageChanged += tcMain_SelectedPageChanged;
            xtpFutures.Name = "xtpFutures";
            xtpFutures.Size = new System.Drawing.Size(1036, 371);
            xtpFutures.Text = "期货模式";
            xtpStock.Name = "xtpStock";
            xtpStock.Size = new System.Drawing.Size(1036, 371);
            xtpStock.Text = "股票模式";
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(tcMain);
            base.Name = "账户调仓";
            base.Size = new System.Drawing.Size(1042, 400);
            ((ISupportInitialize)tcMain).EndInit();
            tcMain.ResumeLayout(false);
            xtpFutures.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
