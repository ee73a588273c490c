namespace BriviVik.Modules.Smart.Views.Common
{
    partial class BenchmarkPrice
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
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgBenchmarkPrice = new DevExpress.XtraGrid.GridControl();
            this.gvBenchmarkPrice = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcExch = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCodeType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcBenchmarkPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gcCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSymbolName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCustomField1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPreClosePrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcButton = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcDifference = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnSyncAllBpPrice = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBenchmarkPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBenchmarkPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.dgBenchmarkPrice, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnSyncAllBpPrice, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnAdd, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnImport, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnExport, 6, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgBenchmarkPrice
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dgBenchmarkPrice, 7);
            this.dgBenchmarkPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgBenchmarkPrice.Location = new System.Drawing.Point(8, 8);
            this.dgBenchmarkPrice.MainView = this.gvBenchmarkPrice;
            this.dgBenchmarkPrice.Margin = new System.Windows.Forms.Padding(8);
            this.dgBenchmarkPrice.Name = "dgBenchmarkPrice";
            this.dgBenchmarkPrice.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1,
            this.repositoryItemTextEdit});
            this.dgBenchmarkPrice.Size = new System.Drawing.Size(684, 408);
            this.dgBenchmarkPrice.TabIndex = 0;
            this.dgBenchmarkPrice.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvBenchmarkPrice});
            // 
            // gvBenchmarkPrice
            // 
            this.gvBenchmarkPrice.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcExch,
            this.gcCodeType,
            this.gcBenchmarkPrice,
            this.gcCode,
            this.gcSymbolName,
            this.gcCustomField1,
            this.gcPreClosePrice,
            this.gcButton,
            this.gcDifference});
            this.gvBenchmarkPrice.GridControl = this.dgBenchmarkPrice;
            this.gvBenchmarkPrice.Name = "gvBenchmarkPrice";
            // 
            // gcExch
            // 
            this.gcExch.Caption = "交易所";
            this.gcExch.FieldName = "Exch";
            this.gcExch.Name = "gcExch";
            this.gcExch.OptionsColumn.AllowEdit = false;
            this.gcExch.OptionsColumn.ReadOnly = true;
            this.gcExch.Visible = true;
            this.gcExch.VisibleIndex = 0;
            this.gcExch.Width = 100;
            // 
            // gcCodeType
            // 
            this.gcCodeType.Caption = "品种类别";
            this.gcCodeType.FieldName = "CodeType";
            this.gcCodeType.Name = "gcCodeType";
            this.gcCodeType.OptionsColumn.AllowEdit = false;
            this.gcCodeType.OptionsColumn.ReadOnly = true;
            this.gcCodeType.Visible = true;
            this.gcCodeType.VisibleIndex = 1;
            this.gcCodeType.Width = 65;
            // 
            // gcBenchmarkPrice
            // 
            this.gcBenchmarkPrice.Caption = "基准价格";
            this.gcBenchmarkPrice.FieldName = "BenchmarkPrice";
            this.gcBenchmarkPrice.Name = "gcBenchmarkPrice";
            this.gcBenchmarkPrice.Visible = true;
            this.gcBenchmarkPrice.VisibleIndex = 2;
            this.gcBenchmarkPrice.Width = 65;
            // 
            // gcCode
            // 
            this.gcCode.Caption = "主力合约";
            this.gcCode.FieldName = "Code";
            this.gcCode.Name = "gcCode";
            this.gcCode.OptionsColumn.AllowEdit = false;
            this.gcCode.OptionsColumn.ReadOnly = true;
            this.gcCode.Visible = true;
            this.gcCode.VisibleIndex = 3;
            this.gcCode.Width = 65;
            // 
            // gcSymbolName
            // 
            this.gcSymbolName.Caption = "商品名称";
            this.gcSymbolName.FieldName = "SymbolName";
            this.gcSymbolName.Name = "gcSymbolName";
            this.gcSymbolName.OptionsColumn.AllowEdit = false;
            this.gcSymbolName.OptionsColumn.ReadOnly = true;
            this.gcSymbolName.Visible = true;
            this.gcSymbolName.VisibleIndex = 4;
            this.gcSymbolName.Width = 100;
            // 
            // gcCustomField1
            // 
            this.gcCustomField1.Caption = "分类1";
            this.gcCustomField1.FieldName = "CustomField1";
            this.gcCustomField1.Name = "gcCustomField1";
            this.gcCustomField1.OptionsColumn.AllowEdit = false;
            this.gcCustomField1.OptionsColumn.ReadOnly = true;
            this.gcCustomField1.Visible = true;
            this.gcCustomField1.VisibleIndex = 5;
            this.gcCustomField1.Width = 80;
            // 
            // gcPreClosePrice
            // 
            this.gcPreClosePrice.Caption = "昨收盘";
            this.gcPreClosePrice.FieldName = "PreClosePrice";
            this.gcPreClosePrice.Name = "gcPreClosePrice";
            this.gcPreClosePrice.OptionsColumn.AllowEdit = false;
            this.gcPreClosePrice.OptionsColumn.ReadOnly = true;
            this.gcPreClosePrice.Visible = true;
            this.gcPreClosePrice.VisibleIndex = 6;
            this.gcPreClosePrice.Width = 80;
            // 
            // gcButton
            // 
            this.gcButton.ColumnEdit = this.repositoryItemButtonEdit1;
            this.gcButton.Name = "gcButton";
            this.gcButton.Visible = true;
            this.gcButton.VisibleIndex = 7;
            this.gcButton.Width = 25;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            serializableAppearanceObject1.Options.UseTextOptions = true;
            serializableAppearanceObject1.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "<<", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gcDifference
            // 
            this.gcDifference.Caption = "差值";
            this.gcDifference.FieldName = "Difference";
            this.gcDifference.Name = "gcDifference";
            this.gcDifference.Visible = true;
            this.gcDifference.VisibleIndex = 8;
            this.gcDifference.Width = 50;
            // 
            // btnSyncAllBpPrice
            // 
            this.btnSyncAllBpPrice.AutoSize = true;
            this.btnSyncAllBpPrice.Location = new System.Drawing.Point(133, 427);
            this.btnSyncAllBpPrice.Name = "btnSyncAllBpPrice";
            this.btnSyncAllBpPrice.Size = new System.Drawing.Size(144, 28);
            this.btnSyncAllBpPrice.TabIndex = 1;
            this.btnSyncAllBpPrice.Text = "同步所有基准价";
            this.btnSyncAllBpPrice.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(283, 427);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(77, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "添加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(366, 427);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(77, 25);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "删除(&D)";
            this.btnDel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(449, 427);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(77, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(532, 427);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(77, 25);
            this.btnImport.TabIndex = 5;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(615, 427);
            this.btnExport.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(77, 25);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // BenchmarkPrice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BenchmarkPrice";
            this.Size = new System.Drawing.Size(700, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBenchmarkPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBenchmarkPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl dgBenchmarkPrice;
        private DevExpress.XtraGrid.Views.Grid.GridView gvBenchmarkPrice;
        private System.Windows.Forms.Button btnSyncAllBpPrice;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private DevExpress.XtraGrid.Columns.GridColumn gcExch;
        private DevExpress.XtraGrid.Columns.GridColumn gcCodeType;
        private DevExpress.XtraGrid.Columns.GridColumn gcBenchmarkPrice;
        private DevExpress.XtraGrid.Columns.GridColumn gcCode;
        private DevExpress.XtraGrid.Columns.GridColumn gcSymbolName;
        private DevExpress.XtraGrid.Columns.GridColumn gcCustomField1;
        private DevExpress.XtraGrid.Columns.GridColumn gcPreClosePrice;
        private DevExpress.XtraGrid.Columns.GridColumn gcDifference;
        private DevExpress.XtraGrid.Columns.GridColumn gcButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
    }
}
