/*
 * Hosts a futures and a stock contract-based position-adjustment panel under two tabs, and creates
 * each panel only when it is first needed. Setting CurCodeID looks up the contract's properties,
 * creates the panel for that contract type and gives it those properties. On first load, SwitchUI
 * selects the tab for the current contract, and a tab change only makes sure that page's panel
 * exists. When broker functions are disabled, the stock panel replaces the tab control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraTab;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.Views.Trade;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using torsafen;
using BriviVik.Common;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class AdjustPositionIndexOrder : BaseUserControl
    {
        /// <summary>
        /// Backing field for CurCodeID; it keeps its default value until the setter runs.
        /// </summary>
        private NativeCodeID curCodeID;

        /// <summary>
        /// Guards OnLoad so SwitchUI runs at most once.
        /// </summary>
        private bool isLoaded;

        private IContainer components;

        private XtraTabControl tcMain;

        private XtraTabPage xtpFutures;

        private XtraTabPage xtpStock;

        public NativeCodeID CurCodeID
        {
            get
            {
                return curCodeID;
            }
            set
            {
                curCodeID = value;
                // The property entity is looked up before branching, so either panel can receive
                // the same lookup result.
                ContractPropertyEntity cpEntity = CodeIDExtensions.GetContractPropertyEntity(curCodeID);
                if (CodeIDExtensions.IsFutureContract(CurCodeID))
                {
                    // A futures contract with broker functions disabled only gets the stock panel
                    // created, and returns early without giving the entity to any panel.
                    if (AppHelper.BrokerCommFuncDisabled)
                    {
                        EnsureStockUC();
                        return;
                    }
                    EnsureFutureUC();
                    FutureOrder.ControlModel.CurrentCPEntity = cpEntity;
                }
                else
                {
                    EnsureStockUC();
                    StockOrder.ControlModel.CurrentCPEntity = cpEntity;
                }
            }
        }

        public FutureAdjustPositionByCodeUC FutureOrder { get; private set; }

        public StockAdjustPositionByCodeUC StockOrder { get; private set; }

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
        /// The size comes from the module item's width and height times the DPI scale, e.g. height
        /// 400 at ScaleY 1.5 gives 600 pixels.
        /// </summary>
        public AdjustPositionIndexOrder()
        {
            InitializeComponent();
            base.ModuleItemInfo = ModuleItemConstant.AdjustPositionByCodeIDPlaceOrder;
            base.Size = new System.Drawing.Size((int)((double)base.ModuleItemInfo.Width * CyvaNix.Common.Win32Helper.ScaleX), (int)((double)base.ModuleItemInfo.Height * CyvaNix.Common.Win32Helper.ScaleY));
        }

        /// <summary>
        /// Selects index 0 for a futures contract and 1 otherwise, matching the page order in
        /// InitializeComponent; if CurCodeID was never set, its default value decides.
        /// </summary>
        private void SwitchUI()
        {
            if (CodeIDExtensions.IsFutureContract(CurCodeID))
            {
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 1;
            }
        }

        /// <summary>
        /// With broker functions disabled, the tab control is hidden and the stock panel sits
        /// directly on this control.
        /// </summary>
        private void EnsureStockUC()
        {
            if (StockOrder == null)
            {
                StockOrder = new StockAdjustPositionByCodeUC();
                StockOrder.IsGlobalGanged = base.IsGlobalGanged;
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
                FutureOrder = new FutureAdjustPositionByCodeUC();
                FutureOrder.IsGlobalGanged = base.IsGlobalGanged;
                xtpFutures.SuspendLayout();
                xtpFutures.Controls.Add(FutureOrder);
                xtpFutures.ResumeLayout(performLayout: true);
                ControlAppearance.ControlAutoSize(FutureOrder, false, false, false, false);
            }
        }

        /// <summary>
        /// Only creates the panel; a panel created here gets no contract entity until CurCodeID is
        /// set again.
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == xtpStock)
            {
                EnsureStockUC();
            }
            else
            {
                EnsureFutureUC();
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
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
            base.Name = "合约调仓";
            base.Size = new System.Drawing.Size(1042, 400);
            ((ISupportInitialize)tcMain).EndInit();
            tcMain.ResumeLayout(false);
            xtpFutures.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
