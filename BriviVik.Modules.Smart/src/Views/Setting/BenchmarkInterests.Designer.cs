namespace BriviVik.Modules.Smart.Views.Setting
{
    partial class BenchmarkInterests
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl dgBenchmarkInterest;
        private DevExpress.XtraGrid.Views.Grid.GridView gvBenchmarkInterest;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnAppend;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSave;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcBenchmarkInterest;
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgBenchmarkInterest = new DevExpress.XtraGrid.GridControl();
            this.gvBenchmarkInterest = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTradeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcBenchmarkInterest = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnAppend = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBenchmarkInterest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBenchmarkInterest)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.dgBenchmarkInterest, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnImport, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnExport, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnAppend, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 5, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgBenchmarkInterest
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dgBenchmarkInterest, 6);
            this.dgBenchmarkInterest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgBenchmarkInterest.Location = new System.Drawing.Point(8, 8);
            this.dgBenchmarkInterest.MainView = this.gvBenchmarkInterest;
            this.dgBenchmarkInterest.Margin = new System.Windows.Forms.Padding(8);
            this.dgBenchmarkInterest.Name = "dgBenchmarkInterest";
            this.dgBenchmarkInterest.Size = new System.Drawing.Size(464, 409);
            this.dgBenchmarkInterest.TabIndex = 0;
            this.dgBenchmarkInterest.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvBenchmarkInterest});
            // 
            // gvBenchmarkInterest
            // 
            this.gvBenchmarkInterest.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTradeId,
            this.gcBenchmarkInterest});
            this.gvBenchmarkInterest.GridControl = this.dgBenchmarkInterest;
            this.gvBenchmarkInterest.Name = "gvBenchmarkInterest";
            // 
            // gcTradeId
            // 
            this.gcTradeId.Caption = "账户";
            this.gcTradeId.FieldName = "TradeId";
            this.gcTradeId.Name = "gcTradeId";
            this.gcTradeId.OptionsColumn.AllowEdit = false;
            this.gcTradeId.OptionsColumn.ReadOnly = true;
            this.gcTradeId.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcTradeId.Visible = true;
            this.gcTradeId.VisibleIndex = 0;
            this.gcTradeId.Width = 120;
            // 
            // gcBenchmarkInterest
            // 
            this.gcBenchmarkInterest.Caption = "基准权益(万元)";
            this.gcBenchmarkInterest.DisplayFormat.FormatString = "F2";
            this.gcBenchmarkInterest.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcBenchmarkInterest.FieldName = "BenchmarkInterest";
            this.gcBenchmarkInterest.Name = "gcBenchmarkInterest";
            this.gcBenchmarkInterest.OptionsFilter.AllowFilter = false;
            this.gcBenchmarkInterest.Visible = true;
            this.gcBenchmarkInterest.VisibleIndex = 1;
            this.gcBenchmarkInterest.Width = 140;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(229, 428);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(77, 25);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(312, 428);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(77, 25);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnAppend
            // 
            this.btnAppend.Location = new System.Drawing.Point(312, 428);
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Size = new System.Drawing.Size(77, 25);
            this.btnAppend.TabIndex = 2;
            this.btnAppend.Text = "添加(&A)";
            this.btnAppend.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(312, 428);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(77, 25);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(395, 428);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(77, 24);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // BenchmarkInterests
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BenchmarkInterests";
            this.Size = new System.Drawing.Size(480, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgBenchmarkInterest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBenchmarkInterest)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
