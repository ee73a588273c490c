namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqParamUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gcParams = new DevExpress.XtraGrid.GridControl();
            this.gvParams = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colParamDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colParamValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPatternTypes = new DevExpress.XtraTab.XtraTabControl();
            this.pageUnits = new DevExpress.XtraTab.XtraTabPage();
            this.gcUnits = new DevExpress.XtraGrid.GridControl();
            this.gvUnits = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pagePatterns = new DevExpress.XtraTab.XtraTabPage();
            this.gcPatterns = new DevExpress.XtraGrid.GridControl();
            this.gvPatterns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcPatternTypes)).BeginInit();
            this.tcPatternTypes.SuspendLayout();
            this.pageUnits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUnits)).BeginInit();
            this.pagePatterns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcPatterns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPatterns)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btOK, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(837, 413);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(678, 387);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "确定(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(759, 387);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.gcParams, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tcPatternTypes, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(837, 384);
            this.tableLayoutPanel2.TabIndex = 7;
            // 
            // gcParams
            // 
            this.gcParams.Location = new System.Drawing.Point(421, 27);
            this.gcParams.MainView = this.gvParams;
            this.gcParams.Margin = new System.Windows.Forms.Padding(3, 27, 3, 3);
            this.gcParams.Name = "gcParams";
            this.gcParams.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gcParams.Size = new System.Drawing.Size(413, 354);
            this.gcParams.TabIndex = 6;
            this.gcParams.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvParams});
            // 
            // gvParams
            // 
            this.gvParams.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParamDesc,
            this.gridColumn1,
            this.colParamValue});
            this.gvParams.GridControl = this.gcParams;
            this.gvParams.Name = "gvParams";
            this.gvParams.OptionsBehavior.Editable = false;
            this.gvParams.OptionsBehavior.ReadOnly = true;
            this.gvParams.OptionsCustomization.AllowColumnMoving = false;
            this.gvParams.OptionsCustomization.AllowGroup = false;
            this.gvParams.OptionsDetail.EnableMasterViewMode = false;
            this.gvParams.OptionsView.ColumnAutoWidth = false;
            this.gvParams.OptionsView.ShowColumnHeaders = false;
            this.gvParams.OptionsView.ShowGroupPanel = false;
            // 
            // colParamDesc
            // 
            this.colParamDesc.Caption = "说明";
            this.colParamDesc.FieldName = "EventKey";
            this.colParamDesc.Name = "colParamDesc";
            this.colParamDesc.OptionsColumn.AllowEdit = false;
            this.colParamDesc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colParamDesc.OptionsColumn.AllowMove = false;
            this.colParamDesc.OptionsColumn.AllowShowHide = false;
            this.colParamDesc.OptionsColumn.ReadOnly = true;
            this.colParamDesc.OptionsFilter.AllowFilter = false;
            this.colParamDesc.Visible = true;
            this.colParamDesc.VisibleIndex = 0;
            this.colParamDesc.Width = 150;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "类型";
            this.gridColumn1.FieldName = "DataTypeDesc";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowShowHide = false;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 1;
            this.gridColumn1.Width = 100;
            // 
            // colParamValue
            // 
            this.colParamValue.Caption = "值";
            this.colParamValue.ColumnEdit = this.repositoryItemTextEdit1;
            this.colParamValue.FieldName = "Value";
            this.colParamValue.Name = "colParamValue";
            this.colParamValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colParamValue.OptionsColumn.AllowMove = false;
            this.colParamValue.OptionsColumn.AllowShowHide = false;
            this.colParamValue.OptionsFilter.AllowFilter = false;
            this.colParamValue.Visible = true;
            this.colParamValue.VisibleIndex = 2;
            this.colParamValue.Width = 110;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tcPatternTypes
            // 
            this.tcPatternTypes.Dock = System.Windows.Forms.DockStyle.Left;
            this.tcPatternTypes.Location = new System.Drawing.Point(3, 3);
            this.tcPatternTypes.Name = "tcPatternTypes";
            this.tcPatternTypes.SelectedTabPage = this.pageUnits;
            this.tcPatternTypes.Size = new System.Drawing.Size(412, 378);
            this.tcPatternTypes.TabIndex = 0;
            this.tcPatternTypes.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageUnits,
            this.pagePatterns});
            // 
            // pageUnits
            // 
            this.pageUnits.Controls.Add(this.gcUnits);
            this.pageUnits.Name = "pageUnits";
            this.pageUnits.Size = new System.Drawing.Size(406, 349);
            this.pageUnits.Text = "已有代理";
            // 
            // gcUnits
            // 
            this.gcUnits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcUnits.Location = new System.Drawing.Point(0, 0);
            this.gcUnits.MainView = this.gvUnits;
            this.gcUnits.Margin = new System.Windows.Forms.Padding(0);
            this.gcUnits.Name = "gcUnits";
            this.gcUnits.Size = new System.Drawing.Size(406, 349);
            this.gcUnits.TabIndex = 7;
            this.gcUnits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvUnits});
            // 
            // gvUnits
            // 
            this.gvUnits.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn4,
            this.gridColumn6});
            this.gvUnits.GridControl = this.gcUnits;
            this.gvUnits.Name = "gvUnits";
            this.gvUnits.OptionsCustomization.AllowColumnMoving = false;
            this.gvUnits.OptionsCustomization.AllowGroup = false;
            this.gvUnits.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvUnits.OptionsDetail.EnableMasterViewMode = false;
            this.gvUnits.OptionsFind.FindNullPrompt = "输入字符搜索...";
            this.gvUnits.OptionsFind.ShowClearButton = false;
            this.gvUnits.OptionsFind.ShowFindButton = false;
            this.gvUnits.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "代理";
            this.gridColumn4.FieldName = "GroupName";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowEdit = false;
            this.gridColumn4.OptionsColumn.AllowMove = false;
            this.gridColumn4.OptionsColumn.AllowShowHide = false;
            this.gridColumn4.OptionsFilter.AllowFilter = false;
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 0;
            this.gridColumn4.Width = 80;
            // 
            // gridColumn6
            // 
            this.gridColumn6.Caption = "代理事件目标";
            this.gridColumn6.FieldName = "UnitName";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.OptionsColumn.AllowEdit = false;
            this.gridColumn6.OptionsColumn.AllowMove = false;
            this.gridColumn6.OptionsColumn.AllowShowHide = false;
            this.gridColumn6.OptionsFilter.AllowFilter = false;
            this.gridColumn6.Visible = true;
            this.gridColumn6.VisibleIndex = 1;
            this.gridColumn6.Width = 120;
            // 
            // pagePatterns
            // 
            this.pagePatterns.Controls.Add(this.gcPatterns);
            this.pagePatterns.Name = "pagePatterns";
            this.pagePatterns.Size = new System.Drawing.Size(406, 349);
            this.pagePatterns.Text = "新建代理";
            // 
            // gcPatterns
            // 
            this.gcPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcPatterns.Location = new System.Drawing.Point(0, 0);
            this.gcPatterns.MainView = this.gvPatterns;
            this.gcPatterns.Margin = new System.Windows.Forms.Padding(0);
            this.gcPatterns.Name = "gcPatterns";
            this.gcPatterns.Size = new System.Drawing.Size(406, 349);
            this.gcPatterns.TabIndex = 6;
            this.gcPatterns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPatterns});
            // 
            // gvPatterns
            // 
            this.gvPatterns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn5});
            this.gvPatterns.GridControl = this.gcPatterns;
            this.gvPatterns.Name = "gvPatterns";
            this.gvPatterns.OptionsCustomization.AllowColumnMoving = false;
            this.gvPatterns.OptionsCustomization.AllowGroup = false;
            this.gvPatterns.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvPatterns.OptionsDetail.EnableMasterViewMode = false;
            this.gvPatterns.OptionsFind.FindNullPrompt = "输入字符搜索...";
            this.gvPatterns.OptionsFind.ShowClearButton = false;
            this.gvPatterns.OptionsFind.ShowFindButton = false;
            this.gvPatterns.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "代理模式";
            this.gridColumn2.FieldName = "StrategyName";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowMove = false;
            this.gridColumn2.OptionsColumn.AllowShowHide = false;
            this.gridColumn2.OptionsFilter.AllowFilter = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 0;
            this.gridColumn2.Width = 120;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "说明";
            this.gridColumn3.FieldName = "StrategyDesc";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.AllowMove = false;
            this.gridColumn3.OptionsColumn.AllowShowHide = false;
            this.gridColumn3.OptionsFilter.AllowFilter = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 1;
            this.gridColumn3.Width = 120;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "来源";
            this.gridColumn5.FieldName = "OwerDesc";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.OptionsColumn.AllowMove = false;
            this.gridColumn5.OptionsColumn.AllowShowHide = false;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 2;
            this.gridColumn5.Width = 50;
            // 
            // PatternHighFreqParamUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PatternHighFreqParamUC";
            this.Size = new System.Drawing.Size(837, 413);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcPatternTypes)).EndInit();
            this.tcPatternTypes.ResumeLayout(false);
            this.pageUnits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUnits)).EndInit();
            this.pagePatterns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcPatterns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPatterns)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraTab.XtraTabControl tcPatternTypes;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private DevExpress.XtraGrid.GridControl gcParams;
        private DevExpress.XtraGrid.Views.Grid.GridView gvParams;
        private DevExpress.XtraGrid.Columns.GridColumn colParamDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn colParamValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraTab.XtraTabPage pageUnits;
        private DevExpress.XtraTab.XtraTabPage pagePatterns;
        private DevExpress.XtraGrid.GridControl gcUnits;
        private DevExpress.XtraGrid.Views.Grid.GridView gvUnits;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.GridControl gcPatterns;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPatterns;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
