/*
 * A WinForms control that shows financing records in a three-column grid bound to a list held by
 * its view model, with a close button below. The constructor builds the designer controls, creates
 * the view model, subscribes to its closing request, then calls Init to bind the grid and wire the
 * button. The host window is closed either by the button, which always cancels, or by the view
 * model's request, which maps its result to OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Smart.ViewModels.Trade.Stock;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 融资信息列表
    /// </summary>
	public class FinancingInfoList : BaseUserControl
    {
        public FinancingInfoListViewModel ViewModel
        {
            get { return viewModel; }
            // Assigning both the typed field and the base property keeps the base class working
            // with the same view model instance.
            set { this.viewModel = value; base.ViewModel = value; }
        }

        private FinancingInfoListViewModel viewModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FinancingInfoList()
        {
            this.InitializeComponent();

            // This must run before Init, because Init binds the grid to this view model's list.
            this.ViewModel = new FinancingInfoListViewModel();

            this.ViewModel.ClosingRequest += new EventHandler<DialogEventArgs>(this.ViewModel_ClosingRequest);
            this.Init(false);

            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        #region Init

        /// <param name="isList">给通用model窗口使用</param>
        public void Init(bool isList)
        {
            this.btnClose.Visible = !isList;
            DevWfHelper.InitGridControl(this.gdFinancingInfo, false, "", "", false, true);
            this.gvFinancingInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            #region SetDataBind

            // The grid keeps the list instance present at this moment, so a view model assigned
            // later is not shown until Init binds again.
            this.gdFinancingInfo.DataSource = this.ViewModel.FinancingInfoList;

            #endregion

            #region Event

            // Each Init call adds one more Click subscription, and the constructor has already
            // made one call.
            this.btnClose.Click += new EventHandler(this.BtnClose_Click);

            #endregion
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            base.Form.DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region AssemblyEvents

        public override void Cleanup()
        {
            base.Cleanup();

            #region  清除显式的事件绑定 防止内存泄漏

            DevWfHelper.ClearEventHandle(gdFinancingInfo);
            #endregion
        }

        /// <summary>
		/// 关闭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // Only a DialogResult of true gives OK, so both false and null close with Cancel.
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.gdFinancingInfo = new DevExpress.XtraGrid.GridControl();
            this.gvFinancingInfo = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTradeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFinancingFunds = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAvailbaleFunds = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdFinancingInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvFinancingInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.gdFinancingInfo, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(420, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(335, 427);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(77, 25);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // gdFinancingInfo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gdFinancingInfo, 2);
            this.gdFinancingInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdFinancingInfo.Location = new System.Drawing.Point(8, 8);
            this.gdFinancingInfo.MainView = this.gvFinancingInfo;
            this.gdFinancingInfo.Margin = new System.Windows.Forms.Padding(8);
            this.gdFinancingInfo.Name = "gdFinancingInfo";
            this.gdFinancingInfo.Size = new System.Drawing.Size(404, 408);
            this.gdFinancingInfo.TabIndex = 1;
            this.gdFinancingInfo.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvFinancingInfo});
            // 
            // gvFinancingInfo
            // 
            this.gvFinancingInfo.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTradeId,
            this.gcFinancingFunds,
            this.gcAvailbaleFunds});
            this.gvFinancingInfo.GridControl = this.gdFinancingInfo;
            this.gvFinancingInfo.Name = "gvFinancingInfo";
            // 
            // gcTradeId
            // 
            this.gcTradeId.Caption = "资金账户";
            this.gcTradeId.FieldName = "TradeId";
            this.gcTradeId.Name = "gcTradeId";
            this.gcTradeId.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcTradeId.Visible = true;
            this.gcTradeId.VisibleIndex = 0;
            this.gcTradeId.Width = 150;
            // 
            // gcFinancingFunds
            // 
            this.gcFinancingFunds.Caption = "融资金额";
            this.gcFinancingFunds.FieldName = "FinancingFunds";
            this.gcFinancingFunds.Name = "gcFinancingFunds";
            this.gcFinancingFunds.OptionsFilter.AllowFilter = false;
            this.gcFinancingFunds.Visible = true;
            this.gcFinancingFunds.VisibleIndex = 1;
            this.gcFinancingFunds.Width = 110;
            // 
            // gcAvailbaleFunds
            // 
            this.gcAvailbaleFunds.Caption = "可用资金";
            this.gcAvailbaleFunds.FieldName = "AvailbaleFunds";
            this.gcAvailbaleFunds.Name = "gcAvailbaleFunds";
            this.gcAvailbaleFunds.OptionsFilter.AllowFilter = false;
            this.gcAvailbaleFunds.Visible = true;
            this.gcAvailbaleFunds.VisibleIndex = 2;
            this.gcAvailbaleFunds.Width = 110;
            // 
            // FinancingInfoList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FinancingInfoList";
            this.Size = new System.Drawing.Size(420, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdFinancingInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvFinancingInfo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnClose;
        /// <summary>
        /// The grid's column FieldNames must match property names on the items in the bound list.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gdFinancingInfo;
        private DevExpress.XtraGrid.Views.Grid.GridView gvFinancingInfo;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcFinancingFunds;
        private DevExpress.XtraGrid.Columns.GridColumn gcAvailbaleFunds;
    }
}
