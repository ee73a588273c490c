namespace BriviVik.Modules.KChart.Views
{
    partial class ApplyToTradeUnitsUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gcDatas = new DevExpress.XtraGrid.GridControl();
            this.gvDatas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.rbCover = new System.Windows.Forms.RadioButton();
            this.rbAppend = new System.Windows.Forms.RadioButton();
            this.rbRemove = new System.Windows.Forms.RadioButton();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInfo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcDatas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDatas)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.gcDatas, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbCover, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rbAppend, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rbRemove, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btOK, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 4, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(384, 338);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gcDatas
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gcDatas, 5);
            this.gcDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcDatas.Location = new System.Drawing.Point(3, 3);
            this.gcDatas.MainView = this.gvDatas;
            this.gcDatas.Name = "gcDatas";
            this.gcDatas.Size = new System.Drawing.Size(378, 303);
            this.gcDatas.TabIndex = 0;
            this.gcDatas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDatas});
            // 
            // gvDatas
            // 
            this.gvDatas.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colInfo});
            this.gvDatas.GridControl = this.gcDatas;
            this.gvDatas.Name = "gvDatas";
            this.gvDatas.OptionsBehavior.Editable = false;
            this.gvDatas.OptionsBehavior.ReadOnly = true;
            this.gvDatas.OptionsCustomization.AllowColumnMoving = false;
            this.gvDatas.OptionsCustomization.AllowFilter = false;
            this.gvDatas.OptionsCustomization.AllowGroup = false;
            this.gvDatas.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvDatas.OptionsCustomization.AllowSort = false;
            this.gvDatas.OptionsDetail.EnableMasterViewMode = false;
            this.gvDatas.OptionsView.ShowGroupPanel = false;
            // 
            // rbCover
            // 
            this.rbCover.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.rbCover.AutoSize = true;
            this.rbCover.Location = new System.Drawing.Point(3, 312);
            this.rbCover.Name = "rbCover";
            this.rbCover.Size = new System.Drawing.Size(58, 23);
            this.rbCover.TabIndex = 1;
            this.rbCover.Text = "覆盖";
            this.rbCover.UseVisualStyleBackColor = true;
            // 
            // rbAppend
            // 
            this.rbAppend.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.rbAppend.AutoSize = true;
            this.rbAppend.Checked = true;
            this.rbAppend.Location = new System.Drawing.Point(67, 312);
            this.rbAppend.Name = "rbAppend";
            this.rbAppend.Size = new System.Drawing.Size(58, 23);
            this.rbAppend.TabIndex = 2;
            this.rbAppend.TabStop = true;
            this.rbAppend.Text = "追加";
            this.rbAppend.UseVisualStyleBackColor = true;
            // 
            // rbRemove
            // 
            this.rbRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.rbRemove.AutoSize = true;
            this.rbRemove.Location = new System.Drawing.Point(131, 312);
            this.rbRemove.Name = "rbRemove";
            this.rbRemove.Size = new System.Drawing.Size(58, 23);
            this.rbRemove.TabIndex = 3;
            this.rbRemove.Text = "删除";
            this.rbRemove.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(225, 312);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 4;
            this.btOK.Text = "确定(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(306, 312);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 5;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // colName
            // 
            this.colName.Caption = "策略单元";
            this.colName.FieldName = "strName";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colName.OptionsFilter.AllowFilter = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            // 
            // colInfo
            // 
            this.colInfo.Caption = "商品信息";
            this.colInfo.FieldName = "strInfo";
            this.colInfo.Name = "colInfo";
            this.colInfo.OptionsColumn.AllowEdit = false;
            this.colInfo.OptionsColumn.AllowMove = false;
            this.colInfo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colInfo.OptionsFilter.AllowFilter = false;
            this.colInfo.Visible = true;
            this.colInfo.VisibleIndex = 1;
            // 
            // ApplyToTradeUnitsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ApplyToTradeUnitsUC";
            this.Size = new System.Drawing.Size(384, 338);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcDatas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDatas)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gcDatas;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDatas;
        private System.Windows.Forms.RadioButton rbCover;
        private System.Windows.Forms.RadioButton rbAppend;
        private System.Windows.Forms.RadioButton rbRemove;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colInfo;
    }
}
