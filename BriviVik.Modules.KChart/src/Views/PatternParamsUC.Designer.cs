namespace BriviVik.Modules.KChart.Views
{
    partial class PatternParamsUC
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDirect = new System.Windows.Forms.Label();
            this.gcParams = new DevExpress.XtraGrid.GridControl();
            this.gvParams = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colParamName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colParamDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colParamValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.plTradeSide = new System.Windows.Forms.Panel();
            this.tlpTradeSide = new System.Windows.Forms.TableLayoutPanel();
            this.ckbShowAllParam = new System.Windows.Forms.CheckBox();
            this.plGroup = new System.Windows.Forms.Panel();
            this.tplGroup = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.plTradeSide.SuspendLayout();
            this.plGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblDirect, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gcParams, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.plTradeSide, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ckbShowAllParam, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.plGroup, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(400, 300);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblDirect
            // 
            this.lblDirect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDirect.AutoSize = true;
            this.lblDirect.Location = new System.Drawing.Point(3, 6);
            this.lblDirect.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblDirect.Name = "lblDirect";
            this.lblDirect.Size = new System.Drawing.Size(65, 12);
            this.lblDirect.TabIndex = 1;
            this.lblDirect.Text = "方向参数：";
            this.lblDirect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gcParams
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gcParams, 2);
            this.gcParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcParams.Location = new System.Drawing.Point(3, 138);
            this.gcParams.MainView = this.gvParams;
            this.gcParams.Name = "gcParams";
            this.gcParams.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gcParams.Size = new System.Drawing.Size(394, 159);
            this.gcParams.TabIndex = 5;
            this.gcParams.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvParams});
            // 
            // gvParams
            // 
            this.gvParams.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParamName,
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
            this.gvParams.OptionsView.ShowColumnHeaders = false;
            this.gvParams.OptionsView.ShowGroupPanel = false;
            // 
            // colParamName
            // 
            this.colParamName.Caption = "名称";
            this.colParamName.FieldName = "Name";
            this.colParamName.Name = "colParamName";
            this.colParamName.OptionsColumn.AllowEdit = false;
            this.colParamName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colParamName.OptionsColumn.AllowMove = false;
            this.colParamName.OptionsColumn.AllowShowHide = false;
            this.colParamName.OptionsColumn.ReadOnly = true;
            this.colParamName.OptionsFilter.AllowFilter = false;
            this.colParamName.Visible = true;
            this.colParamName.VisibleIndex = 0;
            this.colParamName.Width = 140;
            // 
            // colParamDesc
            // 
            this.colParamDesc.Caption = "说明";
            this.colParamDesc.FieldName = "Desc";
            this.colParamDesc.Name = "colParamDesc";
            this.colParamDesc.OptionsColumn.AllowEdit = false;
            this.colParamDesc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colParamDesc.OptionsColumn.AllowMove = false;
            this.colParamDesc.OptionsColumn.AllowShowHide = false;
            this.colParamDesc.OptionsColumn.ReadOnly = true;
            this.colParamDesc.OptionsFilter.AllowFilter = false;
            this.colParamDesc.Visible = true;
            this.colParamDesc.VisibleIndex = 1;
            this.colParamDesc.Width = 264;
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
            this.gridColumn1.VisibleIndex = 2;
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
            this.colParamValue.VisibleIndex = 3;
            this.colParamValue.Width = 140;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 113);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 22);
            this.label1.TabIndex = 3;
            this.label1.Text = "模式参数：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plTradeSide
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.plTradeSide, 2);
            this.plTradeSide.Controls.Add(this.tlpTradeSide);
            this.plTradeSide.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTradeSide.Location = new System.Drawing.Point(0, 21);
            this.plTradeSide.Margin = new System.Windows.Forms.Padding(0);
            this.plTradeSide.Name = "plTradeSide";
            this.plTradeSide.Size = new System.Drawing.Size(400, 40);
            this.plTradeSide.TabIndex = 8;
            // 
            // tlpTradeSide
            // 
            this.tlpTradeSide.AutoScroll = true;
            this.tlpTradeSide.ColumnCount = 2;
            this.tlpTradeSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpTradeSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 360F));
            this.tlpTradeSide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTradeSide.Location = new System.Drawing.Point(0, 0);
            this.tlpTradeSide.Margin = new System.Windows.Forms.Padding(0);
            this.tlpTradeSide.Name = "tlpTradeSide";
            this.tlpTradeSide.RowCount = 1;
            this.tlpTradeSide.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTradeSide.Size = new System.Drawing.Size(400, 40);
            this.tlpTradeSide.TabIndex = 0;
            // 
            // ckbShowAllParam
            // 
            this.ckbShowAllParam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckbShowAllParam.AutoSize = true;
            this.ckbShowAllParam.Location = new System.Drawing.Point(301, 116);
            this.ckbShowAllParam.Name = "ckbShowAllParam";
            this.ckbShowAllParam.Size = new System.Drawing.Size(96, 16);
            this.ckbShowAllParam.TabIndex = 4;
            this.ckbShowAllParam.Text = "列出全部参数";
            this.ckbShowAllParam.UseVisualStyleBackColor = true;
            // 
            // plGroup
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.plGroup, 2);
            this.plGroup.Controls.Add(this.tplGroup);
            this.plGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.plGroup.Location = new System.Drawing.Point(0, 61);
            this.plGroup.Margin = new System.Windows.Forms.Padding(0);
            this.plGroup.Name = "plGroup";
            this.plGroup.Size = new System.Drawing.Size(400, 52);
            this.plGroup.TabIndex = 12;
            // 
            // tplGroup
            // 
            this.tplGroup.AutoScroll = true;
            this.tplGroup.ColumnCount = 1;
            this.tplGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 390F));
            this.tplGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tplGroup.Location = new System.Drawing.Point(0, 0);
            this.tplGroup.Margin = new System.Windows.Forms.Padding(0);
            this.tplGroup.Name = "tplGroup";
            this.tplGroup.RowCount = 1;
            this.tplGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tplGroup.Size = new System.Drawing.Size(400, 52);
            this.tplGroup.TabIndex = 11;
            // 
            // PatternParamsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PatternParamsUC";
            this.Size = new System.Drawing.Size(400, 300);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.plTradeSide.ResumeLayout(false);
            this.plGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.GridControl gcParams;
        private DevExpress.XtraGrid.Views.Grid.GridView gvParams;
        private DevExpress.XtraGrid.Columns.GridColumn colParamName;
        private DevExpress.XtraGrid.Columns.GridColumn colParamDesc;
        private DevExpress.XtraGrid.Columns.GridColumn colParamValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private System.Windows.Forms.Label lblDirect;
        private System.Windows.Forms.Panel plTradeSide;
        private System.Windows.Forms.TableLayoutPanel tlpTradeSide;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tplGroup;
        private System.Windows.Forms.Panel plGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.CheckBox ckbShowAllParam;
    }
}
