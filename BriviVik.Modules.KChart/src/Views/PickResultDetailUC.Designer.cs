using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace BriviVik.Modules.KChart.Views
{
    partial class PickResultDetailUC
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.pageRecords = new DevExpress.XtraTab.XtraTabPage();
            this.gcRecords = new DevExpress.XtraGrid.GridControl();
            this.gvRecords = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.pageKChart = new DevExpress.XtraTab.XtraTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gcGoods = new DevExpress.XtraGrid.GridControl();
            this.gvGoods = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colGoods = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.gcQuotesTypes = new DevExpress.XtraGrid.GridControl();
            this.gvQuotesTypes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colQuotesType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.pageRecords.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcRecords)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvRecords)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcQuotesTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvQuotesTypes)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "板块选择：";
            this.label1.Visible = false;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.xtraTabControl1.Location = new System.Drawing.Point(237, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.pageRecords;
            this.xtraTabControl1.Size = new System.Drawing.Size(1001, 552);
            this.xtraTabControl1.TabIndex = 2;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageRecords,
            this.pageKChart});
            // 
            // pageRecords
            // 
            this.pageRecords.Controls.Add(this.gcRecords);
            this.pageRecords.Name = "pageRecords";
            this.pageRecords.Size = new System.Drawing.Size(995, 523);
            this.pageRecords.Text = "记录";
            // 
            // gcRecords
            // 
            this.gcRecords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcRecords.Location = new System.Drawing.Point(0, 0);
            this.gcRecords.MainView = this.gvRecords;
            this.gcRecords.Name = "gcRecords";
            this.gcRecords.Size = new System.Drawing.Size(995, 523);
            this.gcRecords.TabIndex = 5;
            this.gcRecords.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvRecords});
            // 
            // gvRecords
            // 
            this.gvRecords.GridControl = this.gcRecords;
            this.gvRecords.Name = "gvRecords";
            this.gvRecords.OptionsBehavior.Editable = false;
            this.gvRecords.OptionsBehavior.ReadOnly = true;
            this.gvRecords.OptionsCustomization.AllowColumnMoving = false;
            this.gvRecords.OptionsCustomization.AllowColumnResizing = false;
            this.gvRecords.OptionsCustomization.AllowFilter = false;
            this.gvRecords.OptionsCustomization.AllowGroup = false;
            this.gvRecords.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvRecords.OptionsDetail.EnableMasterViewMode = false;
            this.gvRecords.OptionsView.ShowGroupPanel = false;
            // 
            // pageKChart
            // 
            this.pageKChart.Name = "pageKChart";
            this.pageKChart.Size = new System.Drawing.Size(995, 523);
            this.pageKChart.Text = "K线";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gcGoods);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.splitter2);
            this.panel1.Controls.Add(this.gcQuotesTypes);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(237, 552);
            this.panel1.TabIndex = 1;
            // 
            // gcGoods
            // 
            this.gcGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcGoods.Location = new System.Drawing.Point(0, 277);
            this.gcGoods.MainView = this.gvGoods;
            this.gcGoods.Name = "gcGoods";
            this.gcGoods.Size = new System.Drawing.Size(237, 275);
            this.gcGoods.TabIndex = 7;
            this.gcGoods.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGoods});
            // 
            // gvGoods
            // 
            this.gvGoods.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colGoods,
            this.gridColumn1});
            this.gvGoods.GridControl = this.gcGoods;
            this.gvGoods.Name = "gvGoods";
            this.gvGoods.OptionsBehavior.Editable = false;
            this.gvGoods.OptionsBehavior.ReadOnly = true;
            this.gvGoods.OptionsCustomization.AllowColumnMoving = false;
            this.gvGoods.OptionsCustomization.AllowColumnResizing = false;
            this.gvGoods.OptionsCustomization.AllowFilter = false;
            this.gvGoods.OptionsCustomization.AllowGroup = false;
            this.gvGoods.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvGoods.OptionsDetail.EnableMasterViewMode = false;
            this.gvGoods.OptionsView.ShowGroupPanel = false;
            // 
            // colGoods
            // 
            this.colGoods.Caption = "商品";
            this.colGoods.FieldName = "GoodsEx";
            this.colGoods.Name = "colGoods";
            this.colGoods.OptionsColumn.AllowEdit = false;
            this.colGoods.OptionsColumn.AllowMove = false;
            this.colGoods.OptionsColumn.AllowShowHide = false;
            this.colGoods.OptionsColumn.ReadOnly = true;
            this.colGoods.OptionsFilter.AllowFilter = false;
            this.colGoods.Visible = true;
            this.colGoods.VisibleIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 265);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "商品选择：";
            this.label2.Visible = false;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 262);
            this.splitter2.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(237, 3);
            this.splitter2.TabIndex = 5;
            this.splitter2.TabStop = false;
            // 
            // gcQuotesTypes
            // 
            this.gcQuotesTypes.Dock = System.Windows.Forms.DockStyle.Top;
            this.gcQuotesTypes.Location = new System.Drawing.Point(0, 12);
            this.gcQuotesTypes.MainView = this.gvQuotesTypes;
            this.gcQuotesTypes.Name = "gcQuotesTypes";
            this.gcQuotesTypes.Size = new System.Drawing.Size(237, 250);
            this.gcQuotesTypes.TabIndex = 4;
            this.gcQuotesTypes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvQuotesTypes});
            // 
            // gvQuotesTypes
            // 
            this.gvQuotesTypes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colQuotesType});
            this.gvQuotesTypes.GridControl = this.gcQuotesTypes;
            this.gvQuotesTypes.Name = "gvQuotesTypes";
            this.gvQuotesTypes.OptionsBehavior.Editable = false;
            this.gvQuotesTypes.OptionsBehavior.ReadOnly = true;
            this.gvQuotesTypes.OptionsCustomization.AllowColumnMoving = false;
            this.gvQuotesTypes.OptionsCustomization.AllowColumnResizing = false;
            this.gvQuotesTypes.OptionsCustomization.AllowFilter = false;
            this.gvQuotesTypes.OptionsCustomization.AllowGroup = false;
            this.gvQuotesTypes.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvQuotesTypes.OptionsDetail.EnableMasterViewMode = false;
            this.gvQuotesTypes.OptionsView.ShowGroupPanel = false;
            // 
            // colQuotesType
            // 
            this.colQuotesType.Caption = "板块";
            this.colQuotesType.FieldName = "TitleWithParent";
            this.colQuotesType.Name = "colQuotesType";
            this.colQuotesType.OptionsColumn.AllowEdit = false;
            this.colQuotesType.OptionsColumn.AllowMove = false;
            this.colQuotesType.OptionsColumn.AllowShowHide = false;
            this.colQuotesType.OptionsColumn.ReadOnly = true;
            this.colQuotesType.OptionsFilter.AllowFilter = false;
            this.colQuotesType.Visible = true;
            this.colQuotesType.VisibleIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(237, 0);
            this.splitter1.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 552);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "名称";
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowShowHide = false;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.OptionsFilter.AllowFilter = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 1;
            // 
            // PickResultDetailUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.panel1);
            this.Name = "PickResultDetailUC";
            this.Size = new System.Drawing.Size(1238, 552);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.pageRecords.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcRecords)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvRecords)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcQuotesTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvQuotesTypes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Label label1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage pageRecords;
        private DevExpress.XtraTab.XtraTabPage pageKChart;
        private Panel panel1;
        private Label label2;
        private Splitter splitter2;
        private DevExpress.XtraGrid.GridControl gcQuotesTypes;
        private DevExpress.XtraGrid.Views.Grid.GridView gvQuotesTypes;
        private GridColumn colQuotesType;
        private Splitter splitter1;
        private DevExpress.XtraGrid.GridControl gcRecords;
        private DevExpress.XtraGrid.Views.Grid.GridView gvRecords;
        private DevExpress.XtraGrid.GridControl gcGoods;
        private DevExpress.XtraGrid.Views.Grid.GridView gvGoods;
        private DevExpress.XtraGrid.Columns.GridColumn colGoods;
        private GridColumn gridColumn1;
    }
}
