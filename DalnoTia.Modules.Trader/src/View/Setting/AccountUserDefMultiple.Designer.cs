namespace DalnoTia.Modules.Trader.View.Setting
{
    partial class AccountUserDefMultiple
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgAccDefMultiple = new DevExpress.XtraGrid.GridControl();
            this.gvAccDefMultiple = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTradeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcBroker = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSeat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcMultipleValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAccDefMultiple)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvAccDefMultiple)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Controls.Add(this.dgAccDefMultiple, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnImport, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnExport, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 3, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(500, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgAccDefMultiple
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dgAccDefMultiple, 4);
            this.dgAccDefMultiple.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgAccDefMultiple.Location = new System.Drawing.Point(8, 8);
            this.dgAccDefMultiple.MainView = this.gvAccDefMultiple;
            this.dgAccDefMultiple.Margin = new System.Windows.Forms.Padding(8);
            this.dgAccDefMultiple.Name = "dgAccDefMultiple";
            this.dgAccDefMultiple.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
            this.dgAccDefMultiple.Size = new System.Drawing.Size(484, 409);
            this.dgAccDefMultiple.TabIndex = 0;
            this.dgAccDefMultiple.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvAccDefMultiple});
            // 
            // gvAccDefMultiple
            // 
            this.gvAccDefMultiple.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTradeId,
            this.gcBroker,
            this.gcSeat,
            this.gcMultipleValue});
            this.gvAccDefMultiple.GridControl = this.dgAccDefMultiple;
            this.gvAccDefMultiple.Name = "gvAccDefMultiple";
            // 
            // gcTradeId
            // 
            this.gcTradeId.Caption = "账户";
            this.gcTradeId.FieldName = "TradeAccountEntity.TradeId";
            this.gcTradeId.Name = "gcTradeId";
            this.gcTradeId.OptionsColumn.ReadOnly = true;
            this.gcTradeId.OptionsColumn.AllowEdit = false;
            this.gcTradeId.Visible = true;
            this.gcTradeId.VisibleIndex = 0;
            this.gcTradeId.Width = 120;
            // 
            // gcBroker
            // 
            this.gcBroker.Caption = "经纪商";
            this.gcBroker.FieldName = "TradeUserEntity.Broker";
            this.gcBroker.Name = "gcBroker";
            this.gcBroker.OptionsColumn.ReadOnly = true;
            this.gcBroker.OptionsColumn.AllowEdit = false;
            this.gcBroker.Visible = true;
            this.gcBroker.VisibleIndex = 1;
            this.gcBroker.Width = 120;
            // 
            // gcSeat
            // 
            this.gcSeat.Caption = "席位";
            this.gcSeat.FieldName = "TradeUserEntity.Seat";
            this.gcSeat.Name = "gcSeat";
            this.gcSeat.OptionsColumn.ReadOnly = true;
            this.gcSeat.OptionsColumn.AllowEdit = false;
            this.gcSeat.Visible = true;
            this.gcSeat.VisibleIndex = 2;
            this.gcSeat.Width = 100;
            // 
            // gcMultipleValue
            // 
            this.gcMultipleValue.AppearanceCell.Options.UseTextOptions = true;
            this.gcMultipleValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.gcMultipleValue.Caption = "倍数";
            this.gcMultipleValue.ColumnEdit = this.repositoryItemSpinEdit1;
            this.gcMultipleValue.FieldName = "MultipleValue";
            this.gcMultipleValue.Name = "gcMultipleValue";
            this.gcMultipleValue.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcMultipleValue.Visible = true;
            this.gcMultipleValue.VisibleIndex = 3;
            this.gcMultipleValue.Width = 100;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Mask.EditMask = "N2";
            this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.DisplayFormat.FormatString = "N2";
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(249, 428);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(77, 25);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(332, 428);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(77, 25);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(415, 428);
            this.btnOk.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 24);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // AccountUserDefMultiple
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AccountUserDefMultiple";
            this.Size = new System.Drawing.Size(500, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgAccDefMultiple)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvAccDefMultiple)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl dgAccDefMultiple;
        private DevExpress.XtraGrid.Views.Grid.GridView gvAccDefMultiple;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnOk;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcBroker;
        private DevExpress.XtraGrid.Columns.GridColumn gcSeat;
        private DevExpress.XtraGrid.Columns.GridColumn gcMultipleValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    }
}
