/*
 * Shows a normal order entry for one contract with a futures form on one tab and a stock form on
 * the other, each built only when first needed. Setting CurCodeID picks the form from contract
 * kind and broker style and gives it the contract's property entity; the first load selects the
 * tab for that kind, and showing a tab builds its form. A broker forcing one style gets that form
 * straight on the control with the tabs hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.Trade;
using torsafen;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 普通下单集成窗口
    /// </summary>
    public class NormalIndexOrder : BaseUserControl
    {
        private NativeCodeID curCodeID;
        public NativeCodeID CurCodeID
        {
            get { return curCodeID; }


            // The code is stored first because the check below reads it back through CurCodeID;
            // the tab selection is not changed here.
            set
            {
                curCodeID = value;
                var contractPropertyEntity = value.GetContractPropertyEntity();
                // Futures contracts normally get the futures form and stocks the stock form. A
                // broker that forces the opposite style gets that form instead, and that form
                // receives the contract's property entity.
                if (CurCodeID.IsFutureContract())
                {
                    //期货股票模式
                    if (BrokerInfoExtensions.NeedStockStyleDisplay(ImageConsts.BrokerInfo))
                    {
                        EnsureStockUC();
                        StockOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                        return;
                    }

                    EnsureFutureUC();
                    FutureOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                }
                else
                {
                    if (BrokerInfoExtensions.NeedFutureStyleDisplay(ImageConsts.BrokerInfo))
                    {
                        EnsureFutureUC();
                        FutureOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                        return;
                    }

                    EnsureStockUC();
                    StockOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                }
            }
        }


        /// <summary>
        /// Declared with new, not override, so only callers holding a NormalIndexOrder reach this
        /// propagation; through a base-class reference only the base flag changes.
        /// </summary>
        public new bool IsGlobalGanged
        {
            get { return base.IsGlobalGanged; }
            set
            {
                base.IsGlobalGanged = value;
                // Forms not yet built are skipped; the Ensure methods copy the current value when
                // they build them.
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

        public NormalIndexOrder()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.NormalPlaceOrder;
            // Scales the module's default size by the screen scale factors, truncating to whole
            // pixels: a width of 1000 at ScaleX 1.25 gives 1250.
            Size = new System.Drawing.Size((int) (ModuleItemInfo.Width*Win32Helper.ScaleX),
                (int) (ModuleItemInfo.Height*Win32Helper.ScaleY));
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // With the references dropped, a later Ensure call would build new forms rather than
            // reuse these.
            FutureOrder = null;
            StockOrder = null;
        }


        public FutureNormalOrderUC FutureOrder { get; private set; }
        public StockNormalOrderUC StockOrder { get; private set; }


        /// <summary>
        /// Index 0 is the futures page and 1 the stock page, chosen by contract kind alone; broker
        /// style is handled in the Ensure methods.
        /// </summary>
        private void SwitchUI()
        {
            if (CurCodeID.IsFutureContract())
            {
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 1;
            }
        }

        /// <summary>
        /// Builds the stock form once but calls ResetFormSize on every call. A stock-style broker
        /// gets the form directly on this control with the tabs hidden; otherwise it joins the
        /// stock page inside a layout suspend.
        /// </summary>
        private void EnsureStockUC()
        {
            if (StockOrder == null)
            {
                StockOrder = new StockNormalOrderUC();
                StockOrder.IsGlobalGanged = IsGlobalGanged;
                if (BrokerInfoExtensions.NeedStockStyleDisplay(ImageConsts.BrokerInfo))
                {
                    tcMain.Visible = false;
                    Controls.Add(StockOrder);
                }
                else
                {
                    xtpStock.SuspendLayout();
                    xtpStock.Controls.Add(StockOrder);
                    xtpStock.ResumeLayout(true);
                }
            }

            StockOrder.ResetFormSize();
        }

        /// <summary>
        /// Same steps as EnsureStockUC, for the futures form and page.
        /// </summary>
        private void EnsureFutureUC()
        {
            if (FutureOrder == null)
            {
                FutureOrder = new FutureNormalOrderUC();
                FutureOrder.IsGlobalGanged = IsGlobalGanged;
                if (BrokerInfoExtensions.NeedFutureStyleDisplay(ImageConsts.BrokerInfo))
                {
                    tcMain.Visible = false;
                    Controls.Add(FutureOrder);
                }
                else
                {
                    xtpFutures.SuspendLayout();
                    xtpFutures.Controls.Add(FutureOrder);
                    xtpFutures.ResumeLayout(true);
                }
            }

            FutureOrder.ResetFormSize();
        }

        /// <summary>
        /// A form is built no earlier than its page is shown or CurCodeID picks it.
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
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

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // isLoaded limits SwitchUI to the first load, so later loads keep whatever tab is
            // selected.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            // SwitchUI reads CurCodeID, so the code set before the first load decides the starting
            // tab.
            SwitchUI();
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtpFutures = new DevExpress.XtraTab.XtraTabPage();
            this.xtpStock = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).BeginInit();
            this.tcMain.SuspendLayout();
            this.xtpFutures.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPage = this.xtpFutures;
            this.tcMain.Size = new System.Drawing.Size(1000, 400);
            this.tcMain.TabIndex = 0;
            this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpFutures,
            this.xtpStock});
            this.tcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcMain_SelectedPageChanged);
            // 
            // xtpFutures
            // 
            this.xtpFutures.Name = "xtpFutures";
            this.xtpFutures.Size = new System.Drawing.Size(994, 371);
            this.xtpFutures.Text = "期货模式";
            // 
            // xtpStock
            // 
            this.xtpStock.Name = "xtpStock";
            this.xtpStock.Size = new System.Drawing.Size(994, 371);
            this.xtpStock.Text = "股票模式";
            // 
            // NormalIndexOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcMain);
            this.Name = "普通下单";
            this.Size = new System.Drawing.Size(1000, 400);
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.xtpFutures.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraTab.XtraTabControl tcMain;
        private DevExpress.XtraTab.XtraTabPage xtpFutures;
        private DevExpress.XtraTab.XtraTabPage xtpStock;

        private bool isLoaded = false;
    }
}
