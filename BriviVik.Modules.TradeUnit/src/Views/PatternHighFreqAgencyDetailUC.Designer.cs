namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqAgencyDetailUC
    {
        /// <summary>必需的设计器变量。</summary>
        private System.ComponentModel.IContainer components;

        /// <summary>清理所有正在使用的资源。</summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.panel2Right = new System.Windows.Forms.Panel();
            this.gcInfos = new DevExpress.XtraGrid.GridControl();
            this.gvInfos = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn18 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cmInfo = new System.Windows.Forms.ContextMenuStrip();
            this.tsmiParamEventSend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFilterEventSource = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.panel2Right.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcInfos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInfos)).BeginInit();
            this.panel1.SuspendLayout();
            this.cmInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2Right
            // 
            this.panel2Right.Controls.Add(this.gcInfos);
            this.panel2Right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2Right.Location = new System.Drawing.Point(0, 28);
            this.panel2Right.Name = "panel2Right";
            this.panel2Right.Size = new System.Drawing.Size(594, 517);
            this.panel2Right.TabIndex = 9;
            // 
            // gcInfos
            // 
            this.gcInfos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcInfos.Location = new System.Drawing.Point(0, 0);
            this.gcInfos.MainView = this.gvInfos;
            this.gcInfos.Name = "gcInfos";
            this.gcInfos.Size = new System.Drawing.Size(594, 517);
            this.gcInfos.TabIndex = 3;
            this.gcInfos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvInfos});
            // 
            // gvInfos
            // 
            this.gvInfos.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn2,
            this.gridColumn18,
            this.gridColumn3,
            this.gridColumn1,
            this.gridColumn5,
            this.gridColumnSource,
            this.gridColumn4});
            this.gvInfos.GridControl = this.gcInfos;
            this.gvInfos.Name = "gvInfos";
            this.gvInfos.OptionsCustomization.AllowColumnMoving = false;
            this.gvInfos.OptionsCustomization.AllowFilter = false;
            this.gvInfos.OptionsCustomization.AllowGroup = false;
            this.gvInfos.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvInfos.OptionsCustomization.AllowSort = true;
            this.gvInfos.OptionsDetail.EnableMasterViewMode = false;
            this.gvInfos.OptionsView.ColumnAutoWidth = false;
            this.gvInfos.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn2
            // 
            this.gridColumn2.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn2.Caption = "账户";
            this.gridColumn2.FieldName = "Account";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowMove = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 0;
            this.gridColumn2.Width = 115;
            // 
            // gridColumn18
            // 
            this.gridColumn18.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn18.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn18.Caption = "合约";
            this.gridColumn18.FieldName = "GoodsCode";
            this.gridColumn18.Name = "gridColumn18";
            this.gridColumn18.OptionsColumn.AllowEdit = false;
            this.gridColumn18.OptionsColumn.AllowMove = false;
            this.gridColumn18.Visible = true;
            this.gridColumn18.VisibleIndex = 1;
            this.gridColumn18.Width = 112;
            // 
            // gridColumn3
            // 
            this.gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn3.Caption = "状态";
            this.gridColumn3.FieldName = "StrStatus";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.AllowMove = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            this.gridColumn3.Width = 89;
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn1.Caption = "时间";
            this.gridColumn1.FieldName = "StrTime";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowShowHide = false;
            this.gridColumn1.OptionsFilter.AllowFilter = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 3;
            this.gridColumn1.Width = 138;
            // 
            // gridColumn5
            // 
            this.gridColumn5.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn5.Caption = "交易日";
            this.gridColumn5.FieldName = "StrTradeDate";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.OptionsColumn.AllowMove = false;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 6;
            this.gridColumn5.Width = 126;
            // 
            // gridColumnSource
            // 
            this.gridColumnSource.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumnSource.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumnSource.Caption = "操作源";
            this.gridColumnSource.FieldName = "Source";
            this.gridColumnSource.Name = "gridColumnSource";
            this.gridColumnSource.OptionsColumn.AllowEdit = false;
            this.gridColumnSource.OptionsColumn.AllowMove = false;
            this.gridColumnSource.Visible = true;
            this.gridColumnSource.VisibleIndex = 5;
            this.gridColumnSource.Width = 454;
            // 
            // gridColumn4
            // 
            this.gridColumn4.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn4.Caption = "详情";
            this.gridColumn4.FieldName = "Details";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowEdit = false;
            this.gridColumn4.OptionsColumn.AllowMove = false;
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 4;
            this.gridColumn4.Width = 400;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(594, 28);
            this.panel1.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(594, 28);
            this.label1.TabIndex = 0;
            this.label1.Text = "代理详情";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmInfo
            // 
            this.cmInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiParamEventSend,
            this.tsmiFilterEventSource,
            this.toolStripSeparator3});
            this.cmInfo.Name = "cmInfo";
            this.cmInfo.Size = new System.Drawing.Size(161, 54);
            this.cmInfo.Opening += new System.ComponentModel.CancelEventHandler(this.cmInfo_Opening);
            // 
            // tsmiParamEventSend
            // 
            this.tsmiParamEventSend.Name = "tsmiParamEventSend";
            this.tsmiParamEventSend.Size = new System.Drawing.Size(160, 22);
            this.tsmiParamEventSend.Text = "修改委托";
            this.tsmiParamEventSend.Click += new System.EventHandler(this.tsmiParamEventSend_Click);
            // 
            // tsmiFilterEventSource
            // 
            this.tsmiFilterEventSource.Name = "tsmiFilterEventSource";
            this.tsmiFilterEventSource.Size = new System.Drawing.Size(160, 22);
            this.tsmiFilterEventSource.Text = "过滤选中操作源";
            this.tsmiFilterEventSource.Click += new System.EventHandler(this.tsmiFilterEventSource_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(157, 6);
            // 
            // PatternHighFreqAgencyDetailUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ContextMenuStrip = this.cmInfo;
            this.Controls.Add(this.panel2Right);
            this.Controls.Add(this.panel1);
            this.Name = "PatternHighFreqAgencyDetailUC";
            this.Size = new System.Drawing.Size(594, 545);
            this.panel2Right.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcInfos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInfos)).EndInit();
            this.panel1.ResumeLayout(false);
            this.cmInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel2Right;
        private DevExpress.XtraGrid.GridControl gcInfos;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInfos;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip cmInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmiParamEventSend;
        private System.Windows.Forms.ToolStripMenuItem tsmiFilterEventSource;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
