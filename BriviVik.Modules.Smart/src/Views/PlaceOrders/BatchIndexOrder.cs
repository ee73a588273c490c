/*
 * Hosts a batch futures order form and a batch stock order form in one control. They sit either on
 * two tabs or, for brokers needing a special display style, as one form filling the control with
 * the tabs hidden. Incoming code lists and formula code-type messages are split by contract kind
 * and given to the matching form. Switching tabs copies code-type visibility and size from the
 * form left to the form shown. When the hosting form closes, the selected tab's form is offered an
 * export if it holds target entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using torsafen;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class BatchIndexOrder : BaseUserControl
    {
        private BatchOrder futureOrder;
        /// <summary>
        /// Created on first read, so Init, ReloadData and the handlers all share one instance
        /// without a separate creation step.
        /// </summary>
        public BatchOrder FutureOrder
        {
            get
            {
                return futureOrder ?? (futureOrder = new BatchOrder());
            }

            private set
            {
                futureOrder = value;
            }
        }

        private BatchStockOrder stockOrder;
        /// <summary>
        /// Created on first read like FutureOrder; later reads return the same stock form.
        /// </summary>
        public BatchStockOrder StockOrder
        {
            get
            {
                return stockOrder ?? (stockOrder = new BatchStockOrder());
            }

            private set
            {
                stockOrder = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run before Init, which adds the forms to tcMain's pages; the
        /// message registration uses this control as recipient and Cleanup undoes it.
        /// </summary>
        public BatchIndexOrder()
        {
            InitializeComponent();

            ModuleItemInfo = ModuleItemConstant.BatchOrder;

            //注册公式代码类型消息
            Messenger.Default.Register<BoCodeTypeItemMessage>(this, CyvaNix.Common.MessageIDs.BoCodeType, ReLoadCalcCodeType);

            Init();
        }

        /// <summary>
        /// In the special style only one form is added straight to this control, and if the broker
        /// asks for neither stock nor futures style no form is added at all; otherwise each form
        /// fills its own tab page.
        /// </summary>
        private void Init()
        {
            if (BrokerInfoExtensions.NeedSpecialDisplayStyle(ImageConsts.BrokerInfo))
            {
                tcMain.Visible = false;
                if (BrokerInfoExtensions.NeedStockStyleDisplay(ImageConsts.BrokerInfo))
                {
                    StockOrder.Dock = DockStyle.Fill;
                    Controls.Add(StockOrder);
                    // The hidden tabs still pick the form ShowSaveDlg exports.
                    tcMain.SelectedTabPage = xtpStock;
                }
                else if (BrokerInfoExtensions.NeedFutureStyleDisplay(ImageConsts.BrokerInfo))
                {
                    FutureOrder.Dock = DockStyle.Fill;
                    Controls.Add(FutureOrder);
                }
            }
            else
            {
                //添加期货
                FutureOrder.Dock = DockStyle.Fill;
                xtpFutures.Controls.Add(FutureOrder);

                //添加股票
                StockOrder.Dock = DockStyle.Fill;
                xtpStock.Controls.Add(StockOrder);
            }
        }

        #region override

        /// <summary>
        /// 数据加载
        /// </summary>
        public void ReloadData(List<NativeCodeID> codeIDList)
        {
            // Null or empty lists change neither form nor the tab selection.
            if (codeIDList == null || codeIDList.Count < 1)
            {
                return;
            }

            //区分期货和股票
            var stockCodeList = new List<NativeCodeID>();
            var futureCodeList = new List<NativeCodeID>();
            // Anything that is not a futures category goes to the stock list, so each entry
            // reaches one form.
            foreach (var nativeCodeId in codeIDList)
            {
                if (CodeIDExtensions.IsFutureContract(nativeCodeId.category))
                {
                    futureCodeList.Add(nativeCodeId);
                }
                else
                {
                    stockCodeList.Add(nativeCodeId);
                }
            }

            //加载数据
            if (futureCodeList.Count > 0)
            {
                // A form is reloaded only if it received entries, so a futures-only list leaves
                // the stock form's data as it was.
                FutureOrder.ReloadData(futureCodeList);
            }
            if (stockCodeList.Count > 0)
            {
                StockOrder.ReloadData(stockCodeList);
            }

            //显示匹配的功能区
            if (CodeIDExtensions.IsStockContract(codeIDList.First().category))
            {
                // Reached when the first entry went to the stock form in the split above; index 1
                // is the stock tab. The other entries play no part.
                tcMain.SelectedTabPageIndex = 1;
                FutureOrder.FormSizeChanged = true;
            }
            else
            {
                // When the first entry is not a stock contract the selected tab is left as it is;
                // only the stock form is flagged.
                StockOrder.FormSizeChanged = true;
            }
        }

        /// <summary>
        /// The form becoming visible gets the other form's code-type visibility, minimum size and
        /// size through CheckResetCodeTypeVisible.
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            var isCodeTypeShowing = false;
            if (e.Page == xtpStock)
            {
                isCodeTypeShowing = FutureOrder.IsCodeTypeShowing;
                StockOrder.CheckResetCodeTypeVisible(isCodeTypeShowing, FutureOrder.MinimumSize, FutureOrder.Size);
            }
            else
            {
                isCodeTypeShowing = StockOrder.IsCodeTypeShowing;
                FutureOrder.CheckResetCodeTypeVisible(isCodeTypeShowing, StockOrder.MinimumSize, StockOrder.Size);
            }
        }

        /// <summary>
        /// The export prompt runs before the window closes; closing is never cancelled, whatever
        /// the answer.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            ShowSaveDlg();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If OnLoad runs again, isLoaded keeps the FormClosing handler from being attached a
            // second time, which would show the prompt twice.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            // With no hosting Form nothing is attached, and a later load does not retry because
            // isLoaded is already set.
            if (Form != null)
            {
                Form.FormClosing += Form_FormClosing;
            }
        }

        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
            //注销公式代码类型消息
            Messenger.Default.Unregister<BoCodeTypeItemMessage>(this, CyvaNix.Common.MessageIDs.BoCodeType);
        }

        #region private func

        /// <summary>
        /// 刷新公式代码类型
        /// </summary>
        /// <param name="obj"></param>
        private void ReLoadCalcCodeType(BoCodeTypeItemMessage obj)
        {
            // A null message or a null or empty list is ignored.
            if (obj == null || obj.BoCpList == null || obj.BoCpList.Count < 1)
            {
                return;
            }

            // The first entry's kind, read before the split, alone decides the tab selected at the
            // end.
            var isStock = obj.BoCpList.First().BoCodeID.IsStockContract();

            //区分期货和股票
            var futureCPList = new List<BoCP>();
            var stockCPList = new List<BoCP>();
            // Unlike ReloadData this split tests for stock, so anything that is not a stock
            // contract goes to the futures form.
            foreach (var boCp in obj.BoCpList)
            {
                if (boCp.BoCodeID.IsStockContract())
                {
                    stockCPList.Add(boCp);
                }
                else
                {
                    futureCPList.Add(boCp);
                }
            }

            //加载数据
            if (futureCPList.Count > 0)
            {
                // The same message object is reused with BoCpList replaced by each subset, so
                // afterwards it holds the stock subset if there was one, else the futures subset.
                obj.BoCpList = futureCPList;
                FutureOrder.ViewModel.ReLoadCalcCodeType(obj);
            }
            if (stockCPList.Count > 0)
            {
                obj.BoCpList = stockCPList;
                StockOrder.ViewModel.ReLoadCalcCodeType(obj);
            }

            //显示匹配的功能区
            if (isStock)
            {
                // For [future A, stock B, stock C] the futures form gets [A], the stock form [B,
                // C], tab 0 is selected and the stock form is flagged.
                tcMain.SelectedTabPageIndex = 1;
                FutureOrder.FormSizeChanged = true;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 0;
                StockOrder.FormSizeChanged = true;
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        private void ShowSaveDlg()
        {
            // Only the selected tab's form is considered; a null view model or empty TargetCpList
            // means no prompt is shown.
            var isNotHaveFutureData = (FutureOrder.ViewModel == null || FutureOrder.ViewModel.TargetCpList.Count <= 0);
            var isNotHaveStockData = (StockOrder.ViewModel == null || StockOrder.ViewModel.TargetCpList.Count <= 0);
            if (tcMain.SelectedTabPage == xtpStock)
            {
                if (isNotHaveStockData)
                {
                    return;
                }
            }
            else
            {
                if (isNotHaveFutureData)
                {
                    return;
                }
            }

            const string strMessage = "是否导出目标品种数据？";
            // Only a Yes answer exports, from the same tab's form that passed the check above.
            if (MessageBox.Show(string.Format("{0}", strMessage), Resources.Confirm, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                if (tcMain.SelectedTabPage == xtpStock)
                {
                    StockOrder.ImportExportData(ExportType.Export);
                }
                else
                {
                    FutureOrder.ImportExportData(ExportType.Export);
                }

            }
        }

        #endregion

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
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPage = this.xtpFutures;
            this.tcMain.Size = new System.Drawing.Size(1042, 400);
            this.tcMain.TabIndex = 0;
            this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpFutures,
            this.xtpStock});
            this.tcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcMain_SelectedPageChanged);
            // 
            // xtpFutures
            // 
            this.xtpFutures.Name = "xtpFutures";
            this.xtpFutures.Size = new System.Drawing.Size(1036, 371);
            this.xtpFutures.Text = "期货模式";
            // 
            // xtpStock
            // 
            this.xtpStock.Name = "xtpStock";
            this.xtpStock.Size = new System.Drawing.Size(1036, 371);
            this.xtpStock.Text = "股票模式";
            // 
            // BatchIndexOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcMain);
            this.Name = "BatchIndexOrder";
            this.Size = new System.Drawing.Size(1042, 400);
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The page order, futures then stock, is what the indices 0 and 1 used in this class rely
        /// on.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tcMain;
        private DevExpress.XtraTab.XtraTabPage xtpFutures;
        private DevExpress.XtraTab.XtraTabPage xtpStock;

        private bool isLoaded;
    }
}
