namespace BriviVik.Modules.Smart.Views.Trade.Stock
{
	partial class MarginInfoList
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgMarginInfo = new DevExpress.XtraGrid.GridControl();
            this.gvMarginInfo = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTradeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStrSymbolName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcMarginQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAvailbaleQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMarginInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMarginInfo)).BeginInit();
            this.btnPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.dgMarginInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPanel, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(520, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgMarginInfo
            // 
            this.dgMarginInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgMarginInfo.Location = new System.Drawing.Point(8, 8);
            this.dgMarginInfo.MainView = this.gvMarginInfo;
            this.dgMarginInfo.Margin = new System.Windows.Forms.Padding(8);
            this.dgMarginInfo.Name = "dgMarginInfo";
            this.dgMarginInfo.Size = new System.Drawing.Size(504, 408);
            this.dgMarginInfo.TabIndex = 0;
            this.dgMarginInfo.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMarginInfo});
            // 
            // gvMarginInfo
            // 
            this.gvMarginInfo.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTradeId,
            this.gcCode,
            this.gcStrSymbolName,
            this.gcMarginQuantity,
            this.gcAvailbaleQuantity});
            this.gvMarginInfo.GridControl = this.dgMarginInfo;
            this.gvMarginInfo.Name = "gvMarginInfo";
            // 
            // gcTradeId
            // 
            this.gcTradeId.Caption = "资金账户";
            this.gcTradeId.FieldName = "TradeId";
            this.gcTradeId.Name = "gcTradeId";
            this.gcTradeId.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcTradeId.Visible = true;
            this.gcTradeId.VisibleIndex = 0;
            this.gcTradeId.Width = 120;
            // 
            // gcCode
            // 
            this.gcCode.Caption = "代码";
            this.gcCode.FieldName = "CurrentCPEntity.Code";
            this.gcCode.Name = "gcCode";
            this.gcCode.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcCode.Visible = true;
            this.gcCode.VisibleIndex = 1;
            this.gcCode.Width = 80;
            // 
            // gcStrSymbolName
            // 
            this.gcStrSymbolName.Caption = "名称";
            this.gcStrSymbolName.FieldName = "CurrentCPEntity.StrSymbolName";
            this.gcStrSymbolName.Name = "gcStrSymbolName";
            this.gcStrSymbolName.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcStrSymbolName.Visible = true;
            this.gcStrSymbolName.VisibleIndex = 2;
            this.gcStrSymbolName.Width = 100;
            // 
            // gcMarginQuantity
            // 
            this.gcMarginQuantity.Caption = "融券数量";
            this.gcMarginQuantity.FieldName = "MarginQuantity";
            this.gcMarginQuantity.Name = "gcMarginQuantity";
            this.gcMarginQuantity.OptionsFilter.AllowFilter = false;
            this.gcMarginQuantity.Visible = true;
            this.gcMarginQuantity.VisibleIndex = 3;
            this.gcMarginQuantity.Width = 80;
            // 
            // gcAvailbaleQuantity
            // 
            this.gcAvailbaleQuantity.Caption = "持仓数量";
            this.gcAvailbaleQuantity.FieldName = "SecuritiesQuantity";
            this.gcAvailbaleQuantity.Name = "gcAvailbaleQuantity";
            this.gcAvailbaleQuantity.OptionsFilter.AllowFilter = false;
            this.gcAvailbaleQuantity.Visible = true;
            this.gcAvailbaleQuantity.VisibleIndex = 4;
            this.gcAvailbaleQuantity.Width = 80;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(335, 0);
            this.btnOk.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(420, 0);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&O)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnPanel
            // 
            this.btnPanel.Controls.Add(this.btnOk);
            this.btnPanel.Controls.Add(this.btnCancel);
            this.btnPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPanel.Location = new System.Drawing.Point(3, 427);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(514, 30);
            this.btnPanel.TabIndex = 3;
            // 
            // MarginInfoList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MarginInfoList";
            this.Size = new System.Drawing.Size(520, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgMarginInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMarginInfo)).EndInit();
            this.btnPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl dgMarginInfo;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMarginInfo;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcCode;
        private DevExpress.XtraGrid.Columns.GridColumn gcStrSymbolName;
        private DevExpress.XtraGrid.Columns.GridColumn gcMarginQuantity;
        private DevExpress.XtraGrid.Columns.GridColumn gcAvailbaleQuantity;
        private System.Windows.Forms.Panel btnPanel;
    }
}
