namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternUnitView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternUnitView));
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.barRealTime = new DevExpress.XtraBars.Bar();
            this.barIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.miStartTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miStopTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miCloseTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miParamSetting = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPatternSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miShowKChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnOpenOrderHistory = new DevExpress.XtraBars.BarButtonItem();
            this.barRight = new DevExpress.XtraBars.Bar();
            this.barButtonMax = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.miProcName = new DevExpress.XtraBars.BarStaticItem();
            this.miProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.plContent = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gcActualOrders = new DevExpress.XtraGrid.GridControl();
            this.gvActualOrders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn19 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn16 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn15 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn17 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.gcInventOrders = new DevExpress.XtraGrid.GridControl();
            this.gvInventOrders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn18 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.colSeq = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colRunStatuDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colVolume = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAccountDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsAbbr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colCreateTimeDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnitName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoTradeStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip();
            this.tsStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSelectAllUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCloseTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiParamSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPatternSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPatternCreator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiShowKChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenOrderHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.tsmiClonePatternRun = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.plContent.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcActualOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvActualOrders)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcInventOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInventOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.cmMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barRealTime,
            this.barRight,
            this.barStatus});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barIcon,
            this.miSelectAll,
            this.miCloseTradeUnit,
            this.miStartTradeUnit,
            this.miStopTradeUnit,
            this.barButtonMax,
            this.miProcName,
            this.miProgress,
            this.miShowKChart,
            this.miParamSetting,
            this.barBtnPatternSetting,
            this.barBtnOpenOrderHistory});
            this.barManager.MaxItemId = 33;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            // 
            // barRealTime
            // 
            this.barRealTime.BarName = "Main menu";
            this.barRealTime.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barRealTime.DockCol = 0;
            this.barRealTime.DockRow = 0;
            this.barRealTime.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barRealTime.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
            this.barRealTime.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSelectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStartTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStopTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCloseTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miParamSetting, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnPatternSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miShowKChart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnOpenOrderHistory)});
            this.barRealTime.OptionsBar.AllowQuickCustomization = false;
            this.barRealTime.OptionsBar.DisableClose = true;
            this.barRealTime.OptionsBar.DrawBorder = false;
            this.barRealTime.OptionsBar.DrawDragBorder = false;
            this.barRealTime.OptionsBar.RotateWhenVertical = false;
            this.barRealTime.Text = "Main menu";
            // 
            // barIcon
            // 
            this.barIcon.Caption = "模式运行监控器";
            this.barIcon.Id = 0;
            this.barIcon.Name = "barIcon";
            this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barIcon.Size = new System.Drawing.Size(0, 20);
            // 
            // miSelectAll
            // 
            this.miSelectAll.Caption = "选择可启动单元";
            this.miSelectAll.Hint = "选择可启动单元";
            this.miSelectAll.Id = 8;
            this.miSelectAll.Name = "miSelectAll";
            this.miSelectAll.Size = new System.Drawing.Size(0, 20);
            this.miSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSelectAll_ItemClick);
            // 
            // miStartTradeUnit
            // 
            this.miStartTradeUnit.Caption = "启动模式单元";
            this.miStartTradeUnit.Hint = "启动模式单元";
            this.miStartTradeUnit.Id = 16;
            this.miStartTradeUnit.Name = "miStartTradeUnit";
            this.miStartTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miStartTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStartTradeUnit_ItemClick);
            // 
            // miStopTradeUnit
            // 
            this.miStopTradeUnit.Caption = "停止模式单元";
            this.miStopTradeUnit.Hint = "停止模式单元";
            this.miStopTradeUnit.Id = 17;
            this.miStopTradeUnit.Name = "miStopTradeUnit";
            this.miStopTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miStopTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStopTradeUnit_ItemClick);
            // 
            // miCloseTradeUnit
            // 
            this.miCloseTradeUnit.Caption = "删除模式单元";
            this.miCloseTradeUnit.Hint = "删除模式单元";
            this.miCloseTradeUnit.Id = 10;
            this.miCloseTradeUnit.Name = "miCloseTradeUnit";
            this.miCloseTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miCloseTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCloseTradeUnit_ItemClick);
            // 
            // miParamSetting
            // 
            this.miParamSetting.Caption = "参数设置";
            this.miParamSetting.Hint = "参数设置";
            this.miParamSetting.Id = 30;
            this.miParamSetting.Name = "miParamSetting";
            this.miParamSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miParamSetting_ItemClick);
            // 
            // barBtnPatternSetting
            // 
            this.barBtnPatternSetting.Caption = "模式属性";
            this.barBtnPatternSetting.Hint = "模式属性";
            this.barBtnPatternSetting.Id = 31;
            this.barBtnPatternSetting.Name = "barBtnPatternSetting";
            this.barBtnPatternSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnPatternSetting_ItemClick);
            // 
            // miShowKChart
            // 
            this.miShowKChart.Caption = "打开K线";
            this.miShowKChart.Hint = "打开K线";
            this.miShowKChart.Id = 29;
            this.miShowKChart.Name = "miShowKChart";
            this.miShowKChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miShowKChart_ItemClick);
            // 
            // barBtnOpenOrderHistory
            // 
            this.barBtnOpenOrderHistory.Caption = "成交K线";
            this.barBtnOpenOrderHistory.Hint = "成交K线";
            this.barBtnOpenOrderHistory.Id = 32;
            this.barBtnOpenOrderHistory.Name = "barBtnOpenOrderHistory";
            this.barBtnOpenOrderHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnOpenOrderHistory_ItemClick);
            // 
            // barRight
            // 
            this.barRight.BarName = "barRight";
            this.barRight.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barRight.DockCol = 1;
            this.barRight.DockRow = 0;
            this.barRight.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barRight.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
            this.barRight.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonMax)});
            this.barRight.Offset = 10000;
            this.barRight.OptionsBar.AllowQuickCustomization = false;
            this.barRight.OptionsBar.DisableClose = true;
            this.barRight.OptionsBar.DrawDragBorder = false;
            this.barRight.OptionsBar.RotateWhenVertical = false;
            this.barRight.Text = "barRight";
            // 
            // barButtonMax
            // 
            this.barButtonMax.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonMax.Caption = "最大化";
            this.barButtonMax.Hint = "最大化";
            this.barButtonMax.Id = 25;
            this.barButtonMax.Name = "barButtonMax";
            this.barButtonMax.Size = new System.Drawing.Size(0, 20);
            this.barButtonMax.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonMax_ItemClick);
            // 
            // barStatus
            // 
            this.barStatus.BarName = "barStatus";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miProcName),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miProgress, "", false, true, true, 256)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableClose = true;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawBorder = false;
            this.barStatus.Text = "barStatus";
            this.barStatus.Visible = false;
            // 
            // miProcName
            // 
            this.miProcName.Caption = "正在加载模式单元";
            this.miProcName.Id = 26;
            this.miProcName.Name = "miProcName";
            // 
            // miProgress
            // 
            this.miProgress.Caption = "任务进度";
            this.miProgress.Edit = this.repositoryItemProgressBar1;
            this.miProgress.Id = 28;
            this.miProgress.Name = "miProgress";
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(3, 3);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1619, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(3, 634);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1619, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(3, 32);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 602);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1622, 32);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 602);
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.tableLayoutPanel2);
            this.plContent.Controls.Add(this.splitter2);
            this.plContent.Controls.Add(this.tableLayoutPanel1);
            this.plContent.Controls.Add(this.splitter1);
            this.plContent.Controls.Add(this.tlSpace);
            this.plContent.Controls.Add(this.label1);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(3, 32);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1619, 602);
            this.plContent.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.gcActualOrders, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(622, 378);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(997, 224);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // gcActualOrders
            // 
            this.gcActualOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcActualOrders.Location = new System.Drawing.Point(3, 17);
            this.gcActualOrders.MainView = this.gvActualOrders;
            this.gcActualOrders.MenuManager = this.barManager;
            this.gcActualOrders.Name = "gcActualOrders";
            this.gcActualOrders.Size = new System.Drawing.Size(991, 204);
            this.gcActualOrders.TabIndex = 4;
            this.gcActualOrders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvActualOrders});
            // 
            // gvActualOrders
            // 
            this.gvActualOrders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn7,
            this.gridColumn19,
            this.gridColumn16,
            this.gridColumn15,
            this.gridColumn8,
            this.gridColumn9,
            this.gridColumn11,
            this.gridColumn12,
            this.gridColumn13,
            this.gridColumn14,
            this.gridColumn17,
            this.gridColumn10});
            this.gvActualOrders.GridControl = this.gcActualOrders;
            this.gvActualOrders.Name = "gvActualOrders";
            this.gvActualOrders.OptionsCustomization.AllowColumnMoving = false;
            this.gvActualOrders.OptionsCustomization.AllowFilter = false;
            this.gvActualOrders.OptionsCustomization.AllowGroup = false;
            this.gvActualOrders.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvActualOrders.OptionsCustomization.AllowSort = false;
            this.gvActualOrders.OptionsDetail.EnableMasterViewMode = false;
            this.gvActualOrders.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn7
            // 
            this.gridColumn7.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn7.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn7.Caption = "委托时间";
            this.gridColumn7.FieldName = "StrTime";
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn7.OptionsColumn.AllowEdit = false;
            this.gridColumn7.OptionsColumn.AllowMove = false;
            this.gridColumn7.OptionsColumn.AllowShowHide = false;
            this.gridColumn7.OptionsFilter.AllowFilter = false;
            this.gridColumn7.Visible = true;
            this.gridColumn7.VisibleIndex = 0;
            this.gridColumn7.Width = 160;
            // 
            // gridColumn19
            // 
            this.gridColumn19.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn19.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn19.Caption = "商品";
            this.gridColumn19.FieldName = "GoodsCode";
            this.gridColumn19.Name = "gridColumn19";
            this.gridColumn19.OptionsColumn.AllowEdit = false;
            this.gridColumn19.OptionsColumn.AllowMove = false;
            this.gridColumn19.OptionsColumn.AllowShowHide = false;
            this.gridColumn19.OptionsFilter.AllowFilter = false;
            this.gridColumn19.Visible = true;
            this.gridColumn19.VisibleIndex = 1;
            // 
            // gridColumn16
            // 
            this.gridColumn16.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn16.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn16.Caption = "委托编号";
            this.gridColumn16.FieldName = "ExchID";
            this.gridColumn16.Name = "gridColumn16";
            this.gridColumn16.OptionsColumn.AllowEdit = false;
            this.gridColumn16.OptionsColumn.AllowMove = false;
            this.gridColumn16.OptionsColumn.AllowShowHide = false;
            this.gridColumn16.OptionsFilter.AllowFilter = false;
            this.gridColumn16.Visible = true;
            this.gridColumn16.VisibleIndex = 2;
            this.gridColumn16.Width = 100;
            // 
            // gridColumn15
            // 
            this.gridColumn15.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn15.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn15.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn15.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn15.Caption = "状态";
            this.gridColumn15.FieldName = "StrStatus";
            this.gridColumn15.Name = "gridColumn15";
            this.gridColumn15.OptionsColumn.AllowEdit = false;
            this.gridColumn15.OptionsColumn.AllowMove = false;
            this.gridColumn15.OptionsColumn.AllowShowHide = false;
            this.gridColumn15.OptionsFilter.AllowFilter = false;
            this.gridColumn15.Visible = true;
            this.gridColumn15.VisibleIndex = 3;
            this.gridColumn15.Width = 70;
            // 
            // gridColumn8
            // 
            this.gridColumn8.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn8.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn8.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn8.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn8.Caption = "方向";
            this.gridColumn8.FieldName = "StrSide";
            this.gridColumn8.Name = "gridColumn8";
            this.gridColumn8.OptionsColumn.AllowEdit = false;
            this.gridColumn8.OptionsColumn.AllowMove = false;
            this.gridColumn8.OptionsColumn.AllowShowHide = false;
            this.gridColumn8.OptionsFilter.AllowFilter = false;
            this.gridColumn8.Visible = true;
            this.gridColumn8.VisibleIndex = 4;
            this.gridColumn8.Width = 60;
            // 
            // gridColumn9
            // 
            this.gridColumn9.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn9.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn9.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn9.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn9.Caption = "开平";
            this.gridColumn9.FieldName = "StrClose";
            this.gridColumn9.Name = "gridColumn9";
            this.gridColumn9.OptionsColumn.AllowEdit = false;
            this.gridColumn9.OptionsColumn.AllowMove = false;
            this.gridColumn9.OptionsColumn.AllowShowHide = false;
            this.gridColumn9.OptionsFilter.AllowFilter = false;
            this.gridColumn9.Visible = true;
            this.gridColumn9.VisibleIndex = 5;
            this.gridColumn9.Width = 60;
            // 
            // gridColumn11
            // 
            this.gridColumn11.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn11.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn11.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn11.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn11.Caption = "委托数量";
            this.gridColumn11.FieldName = "StrVolume";
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn11.OptionsColumn.AllowEdit = false;
            this.gridColumn11.OptionsColumn.AllowMove = false;
            this.gridColumn11.OptionsColumn.AllowShowHide = false;
            this.gridColumn11.OptionsFilter.AllowFilter = false;
            this.gridColumn11.Visible = true;
            this.gridColumn11.VisibleIndex = 6;
            this.gridColumn11.Width = 70;
            // 
            // gridColumn12
            // 
            this.gridColumn12.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn12.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn12.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn12.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn12.Caption = "委托价";
            this.gridColumn12.FieldName = "StrPrice";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            this.gridColumn12.OptionsColumn.AllowMove = false;
            this.gridColumn12.OptionsColumn.AllowShowHide = false;
            this.gridColumn12.OptionsFilter.AllowFilter = false;
            this.gridColumn12.Visible = true;
            this.gridColumn12.VisibleIndex = 7;
            this.gridColumn12.Width = 70;
            // 
            // gridColumn13
            // 
            this.gridColumn13.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn13.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn13.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn13.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn13.Caption = "成交数量";
            this.gridColumn13.FieldName = "StrTradeVolume";
            this.gridColumn13.Name = "gridColumn13";
            this.gridColumn13.OptionsColumn.AllowEdit = false;
            this.gridColumn13.OptionsColumn.AllowMove = false;
            this.gridColumn13.OptionsColumn.AllowShowHide = false;
            this.gridColumn13.OptionsFilter.AllowFilter = false;
            this.gridColumn13.Visible = true;
            this.gridColumn13.VisibleIndex = 8;
            this.gridColumn13.Width = 70;
            // 
            // gridColumn14
            // 
            this.gridColumn14.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn14.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn14.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn14.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn14.Caption = "成交均价";
            this.gridColumn14.FieldName = "StrTradeAvgPrice";
            this.gridColumn14.Name = "gridColumn14";
            this.gridColumn14.OptionsColumn.AllowEdit = false;
            this.gridColumn14.OptionsColumn.AllowMove = false;
            this.gridColumn14.OptionsColumn.AllowShowHide = false;
            this.gridColumn14.OptionsFilter.AllowFilter = false;
            this.gridColumn14.Visible = true;
            this.gridColumn14.VisibleIndex = 9;
            this.gridColumn14.Width = 70;
            // 
            // gridColumn17
            // 
            this.gridColumn17.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn17.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn17.Caption = "最后成交时间";
            this.gridColumn17.FieldName = "StrLastTradeTime";
            this.gridColumn17.Name = "gridColumn17";
            this.gridColumn17.OptionsColumn.AllowEdit = false;
            this.gridColumn17.OptionsColumn.AllowMove = false;
            this.gridColumn17.OptionsColumn.AllowShowHide = false;
            this.gridColumn17.OptionsFilter.AllowFilter = false;
            this.gridColumn17.Visible = true;
            this.gridColumn17.VisibleIndex = 10;
            this.gridColumn17.Width = 160;
            // 
            // gridColumn10
            // 
            this.gridColumn10.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn10.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn10.Caption = "详情";
            this.gridColumn10.FieldName = "Details";
            this.gridColumn10.Name = "gridColumn10";
            this.gridColumn10.OptionsColumn.AllowEdit = false;
            this.gridColumn10.OptionsColumn.AllowMove = false;
            this.gridColumn10.OptionsColumn.AllowShowHide = false;
            this.gridColumn10.OptionsFilter.AllowFilter = false;
            this.gridColumn10.Visible = true;
            this.gridColumn10.VisibleIndex = 11;
            this.gridColumn10.Width = 143;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 2);
            this.label3.Margin = new System.Windows.Forms.Padding(1, 2, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "账户委托：";
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(619, 378);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 224);
            this.splitter2.TabIndex = 7;
            this.splitter2.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gcInventOrders, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 378);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(619, 224);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(1, 2, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "策略信号：";
            // 
            // gcInventOrders
            // 
            this.gcInventOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcInventOrders.Location = new System.Drawing.Point(3, 17);
            this.gcInventOrders.MainView = this.gvInventOrders;
            this.gcInventOrders.MenuManager = this.barManager;
            this.gcInventOrders.Name = "gcInventOrders";
            this.gcInventOrders.Size = new System.Drawing.Size(613, 204);
            this.gcInventOrders.TabIndex = 3;
            this.gcInventOrders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvInventOrders});
            // 
            // gvInventOrders
            // 
            this.gvInventOrders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn18,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn4});
            this.gvInventOrders.GridControl = this.gcInventOrders;
            this.gvInventOrders.Name = "gvInventOrders";
            this.gvInventOrders.OptionsCustomization.AllowColumnMoving = false;
            this.gvInventOrders.OptionsCustomization.AllowFilter = false;
            this.gvInventOrders.OptionsCustomization.AllowGroup = false;
            this.gvInventOrders.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvInventOrders.OptionsCustomization.AllowSort = false;
            this.gvInventOrders.OptionsDetail.EnableMasterViewMode = false;
            this.gvInventOrders.OptionsView.ShowGroupPanel = false;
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
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 160;
            // 
            // gridColumn18
            // 
            this.gridColumn18.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn18.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn18.Caption = "商品";
            this.gridColumn18.FieldName = "GoodsCode";
            this.gridColumn18.Name = "gridColumn18";
            this.gridColumn18.OptionsColumn.AllowEdit = false;
            this.gridColumn18.OptionsColumn.AllowMove = false;
            this.gridColumn18.OptionsColumn.AllowShowHide = false;
            this.gridColumn18.OptionsFilter.AllowFilter = false;
            this.gridColumn18.Visible = true;
            this.gridColumn18.VisibleIndex = 1;
            // 
            // gridColumn2
            // 
            this.gridColumn2.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn2.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn2.Caption = "方向";
            this.gridColumn2.FieldName = "StrSide";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowMove = false;
            this.gridColumn2.OptionsColumn.AllowShowHide = false;
            this.gridColumn2.OptionsFilter.AllowFilter = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 2;
            this.gridColumn2.Width = 82;
            // 
            // gridColumn3
            // 
            this.gridColumn3.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn3.Caption = "开平";
            this.gridColumn3.FieldName = "StrClose";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.AllowMove = false;
            this.gridColumn3.OptionsColumn.AllowShowHide = false;
            this.gridColumn3.OptionsFilter.AllowFilter = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 3;
            this.gridColumn3.Width = 82;
            // 
            // gridColumn5
            // 
            this.gridColumn5.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn5.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn5.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn5.Caption = "数量";
            this.gridColumn5.FieldName = "StrVolume";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.OptionsColumn.AllowMove = false;
            this.gridColumn5.OptionsColumn.AllowShowHide = false;
            this.gridColumn5.OptionsFilter.AllowFilter = false;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 4;
            this.gridColumn5.Width = 82;
            // 
            // gridColumn6
            // 
            this.gridColumn6.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn6.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColumn6.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn6.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn6.Caption = "价格";
            this.gridColumn6.FieldName = "StrPrice";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.OptionsColumn.AllowEdit = false;
            this.gridColumn6.OptionsColumn.AllowMove = false;
            this.gridColumn6.OptionsColumn.AllowShowHide = false;
            this.gridColumn6.OptionsFilter.AllowFilter = false;
            this.gridColumn6.Visible = true;
            this.gridColumn6.VisibleIndex = 5;
            this.gridColumn6.Width = 93;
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
            this.gridColumn4.OptionsColumn.AllowShowHide = false;
            this.gridColumn4.OptionsFilter.AllowFilter = false;
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 6;
            this.gridColumn4.Width = 127;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 375);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1619, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // tlSpace
            // 
            this.tlSpace.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSeq,
            this.colRunStatuDesc,
            this.colGroupName,
            this.colDataType,
            this.colVolume,
            this.colAccountDesc,
            this.colGoodsCode,
            this.colGoodsAbbr,
            this.colCreateTimeDesc,
            this.colUnitName,
            this.colAutoTradeStatus});
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.ContextMenuStrip = this.cmMain;
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlSpace.Location = new System.Drawing.Point(0, 1);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(1619, 374);
            this.tlSpace.TabIndex = 0;
            // 
            // colSeq
            // 
            this.colSeq.AppearanceHeader.Options.UseTextOptions = true;
            this.colSeq.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSeq.Caption = "序号";
            this.colSeq.FieldName = "Seq";
            this.colSeq.ImageIndex = 0;
            this.colSeq.Name = "colSeq";
            this.colSeq.OptionsColumn.AllowEdit = false;
            this.colSeq.OptionsColumn.AllowMove = false;
            this.colSeq.OptionsColumn.AllowSort = false;
            this.colSeq.OptionsColumn.FixedWidth = true;
            this.colSeq.OptionsColumn.ReadOnly = true;
            this.colSeq.OptionsFilter.AllowFilter = false;
            this.colSeq.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colSeq.Visible = true;
            this.colSeq.VisibleIndex = 0;
            this.colSeq.Width = 60;
            // 
            // colRunStatuDesc
            // 
            this.colRunStatuDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colRunStatuDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colRunStatuDesc.Caption = "状态";
            this.colRunStatuDesc.FieldName = "RunStatuDesc";
            this.colRunStatuDesc.MinWidth = 40;
            this.colRunStatuDesc.Name = "colRunStatuDesc";
            this.colRunStatuDesc.OptionsColumn.AllowEdit = false;
            this.colRunStatuDesc.OptionsColumn.AllowMove = false;
            this.colRunStatuDesc.OptionsColumn.AllowSort = false;
            this.colRunStatuDesc.OptionsFilter.AllowFilter = false;
            this.colRunStatuDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colRunStatuDesc.Visible = true;
            this.colRunStatuDesc.VisibleIndex = 1;
            this.colRunStatuDesc.Width = 80;
            // 
            // colGroupName
            // 
            this.colGroupName.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroupName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroupName.Caption = "模式";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.OptionsColumn.AllowSort = false;
            this.colGroupName.OptionsFilter.AllowFilter = false;
            this.colGroupName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 2;
            this.colGroupName.Width = 130;
            // 
            // colDataType
            // 
            this.colDataType.AppearanceCell.Options.UseTextOptions = true;
            this.colDataType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDataType.AppearanceHeader.Options.UseTextOptions = true;
            this.colDataType.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDataType.Caption = "数据源方式";
            this.colDataType.FieldName = "PatternDataTypeDesc";
            this.colDataType.Name = "colDataType";
            this.colDataType.OptionsColumn.AllowEdit = false;
            this.colDataType.OptionsColumn.AllowMove = false;
            this.colDataType.OptionsColumn.AllowSort = false;
            this.colDataType.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colDataType.Visible = true;
            this.colDataType.VisibleIndex = 3;
            this.colDataType.Width = 85;
            // 
            // colVolume
            // 
            this.colVolume.AppearanceCell.Options.UseTextOptions = true;
            this.colVolume.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colVolume.AppearanceHeader.Options.UseTextOptions = true;
            this.colVolume.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colVolume.Caption = "数量";
            this.colVolume.FieldName = "VolumeDesc";
            this.colVolume.Name = "colVolume";
            this.colVolume.OptionsColumn.AllowEdit = false;
            this.colVolume.OptionsColumn.AllowMove = false;
            this.colVolume.OptionsColumn.AllowSort = false;
            this.colVolume.OptionsFilter.AllowFilter = false;
            this.colVolume.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colVolume.Visible = true;
            this.colVolume.VisibleIndex = 4;
            this.colVolume.Width = 70;
            // 
            // colAccountDesc
            // 
            this.colAccountDesc.AppearanceCell.Options.UseTextOptions = true;
            this.colAccountDesc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccountDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colAccountDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccountDesc.Caption = "账户";
            this.colAccountDesc.FieldName = "AccountDesc";
            this.colAccountDesc.Name = "colAccountDesc";
            this.colAccountDesc.OptionsColumn.AllowEdit = false;
            this.colAccountDesc.OptionsColumn.AllowMove = false;
            this.colAccountDesc.OptionsColumn.AllowSort = false;
            this.colAccountDesc.OptionsFilter.AllowFilter = false;
            this.colAccountDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAccountDesc.Visible = true;
            this.colAccountDesc.VisibleIndex = 5;
            this.colAccountDesc.Width = 140;
            // 
            // colGoodsCode
            // 
            this.colGoodsCode.AppearanceCell.Options.UseTextOptions = true;
            this.colGoodsCode.AppearanceHeader.Options.UseTextOptions = true;
            this.colGoodsCode.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsCode.Caption = "商品";
            this.colGoodsCode.FieldName = "GoodsCode";
            this.colGoodsCode.Name = "colGoodsCode";
            this.colGoodsCode.OptionsColumn.AllowEdit = false;
            this.colGoodsCode.OptionsColumn.AllowMove = false;
            this.colGoodsCode.OptionsColumn.AllowSort = false;
            this.colGoodsCode.OptionsFilter.AllowFilter = false;
            this.colGoodsCode.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsCode.Visible = true;
            this.colGoodsCode.VisibleIndex = 6;
            this.colGoodsCode.Width = 70;
            // 
            // colGoodsAbbr
            // 
            this.colGoodsAbbr.AppearanceCell.Options.UseTextOptions = true;
            this.colGoodsAbbr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsAbbr.AppearanceHeader.Options.UseTextOptions = true;
            this.colGoodsAbbr.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsAbbr.Caption = "名称";
            this.colGoodsAbbr.FieldName = "GoodsAbbr";
            this.colGoodsAbbr.Name = "colGoodsAbbr";
            this.colGoodsAbbr.OptionsColumn.AllowEdit = false;
            this.colGoodsAbbr.OptionsColumn.AllowMove = false;
            this.colGoodsAbbr.OptionsColumn.AllowSort = false;
            this.colGoodsAbbr.OptionsFilter.AllowFilter = false;
            this.colGoodsAbbr.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsAbbr.Visible = true;
            this.colGoodsAbbr.VisibleIndex = 7;
            this.colGoodsAbbr.Width = 100;
            // 
            // colCreateTimeDesc
            // 
            this.colCreateTimeDesc.AppearanceCell.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.Caption = "创建时间";
            this.colCreateTimeDesc.FieldName = "CreateTime";
            this.colCreateTimeDesc.Name = "colCreateTimeDesc";
            this.colCreateTimeDesc.OptionsColumn.AllowEdit = false;
            this.colCreateTimeDesc.OptionsColumn.AllowMove = false;
            this.colCreateTimeDesc.OptionsColumn.AllowSort = false;
            this.colCreateTimeDesc.OptionsFilter.AllowFilter = false;
            this.colCreateTimeDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colCreateTimeDesc.Visible = true;
            this.colCreateTimeDesc.VisibleIndex = 8;
            this.colCreateTimeDesc.Width = 140;
            // 
            // colUnitName
            // 
            this.colUnitName.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitName.Caption = "编号";
            this.colUnitName.FieldName = "UnitName";
            this.colUnitName.Name = "colUnitName";
            this.colUnitName.OptionsColumn.AllowEdit = false;
            this.colUnitName.OptionsColumn.AllowMove = false;
            this.colUnitName.OptionsColumn.AllowSort = false;
            this.colUnitName.OptionsFilter.AllowFilter = false;
            this.colUnitName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colUnitName.Visible = true;
            this.colUnitName.VisibleIndex = 9;
            this.colUnitName.Width = 130;
            // 
            // colAutoTradeStatus
            // 
            this.colAutoTradeStatus.AppearanceHeader.Options.UseTextOptions = true;
            this.colAutoTradeStatus.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAutoTradeStatus.Caption = "详情";
            this.colAutoTradeStatus.FieldName = "AutoTradeStatus";
            this.colAutoTradeStatus.MinWidth = 40;
            this.colAutoTradeStatus.Name = "colAutoTradeStatus";
            this.colAutoTradeStatus.OptionsColumn.AllowEdit = false;
            this.colAutoTradeStatus.OptionsColumn.AllowMove = false;
            this.colAutoTradeStatus.OptionsColumn.AllowSort = false;
            this.colAutoTradeStatus.OptionsFilter.AllowFilter = false;
            this.colAutoTradeStatus.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAutoTradeStatus.Visible = true;
            this.colAutoTradeStatus.VisibleIndex = 10;
            this.colAutoTradeStatus.Width = 120;
            // 
            // imgMain
            // 
            this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
            this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMain.Images.SetKeyName(0, "Collapse.png");
            this.imgMain.Images.SetKeyName(1, "Expand.png");
            // 
            // cmMain
            // 
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStart,
            this.tsStop,
            this.toolStripSeparator1,
            this.tsmiSelectAllUnit,
            this.tsmiClonePatternRun,
            this.tsmiCloseTradeUnit,
            this.toolStripSeparator2,
            this.tsmiParamSetting,
            this.tsmiPatternSetting,
            this.tsmiPatternCreator,
            this.toolStripSeparator3,
            this.tsmiShowKChart,
            this.tsmiOpenOrderHistory});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(181, 264);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsStart
            // 
            this.tsStart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStartTradeUnit,
            this.tsStartAllTradeUnit});
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(180, 22);
            this.tsStart.Text = "启动";
            // 
            // tsStartTradeUnit
            // 
            this.tsStartTradeUnit.Name = "tsStartTradeUnit";
            this.tsStartTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartTradeUnit.Text = "启动选中模式单元";
            this.tsStartTradeUnit.Click += new System.EventHandler(this.tsStartTradeUnit_Click);
            // 
            // tsStartAllTradeUnit
            // 
            this.tsStartAllTradeUnit.Name = "tsStartAllTradeUnit";
            this.tsStartAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartAllTradeUnit.Text = "启动全部模式单元";
            this.tsStartAllTradeUnit.Click += new System.EventHandler(this.tsStartAllTradeUnit_Click);
            // 
            // tsStop
            // 
            this.tsStop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStopTradeUnit,
            this.tsStopAllTradeUnit});
            this.tsStop.Name = "tsStop";
            this.tsStop.Size = new System.Drawing.Size(180, 22);
            this.tsStop.Text = "停止";
            // 
            // tsStopTradeUnit
            // 
            this.tsStopTradeUnit.Name = "tsStopTradeUnit";
            this.tsStopTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopTradeUnit.Text = "停止选中模式单元";
            this.tsStopTradeUnit.Click += new System.EventHandler(this.tsStopTradeUnit_Click);
            // 
            // tsStopAllTradeUnit
            // 
            this.tsStopAllTradeUnit.Name = "tsStopAllTradeUnit";
            this.tsStopAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopAllTradeUnit.Text = "停止全部模式单元";
            this.tsStopAllTradeUnit.Click += new System.EventHandler(this.tsStopAllTradeUnit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiSelectAllUnit
            // 
            this.tsmiSelectAllUnit.Name = "tsmiSelectAllUnit";
            this.tsmiSelectAllUnit.Size = new System.Drawing.Size(180, 22);
            this.tsmiSelectAllUnit.Text = "选择可启动单元";
            this.tsmiSelectAllUnit.Click += new System.EventHandler(this.tsmiSelectAllUnit_Click);
            // 
            // tsmiCloseTradeUnit
            // 
            this.tsmiCloseTradeUnit.Name = "tsmiCloseTradeUnit";
            this.tsmiCloseTradeUnit.Size = new System.Drawing.Size(180, 22);
            this.tsmiCloseTradeUnit.Text = "删除模式单元";
            this.tsmiCloseTradeUnit.Click += new System.EventHandler(this.tsmiCloseTradeUnit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiParamSetting
            // 
            this.tsmiParamSetting.Name = "tsmiParamSetting";
            this.tsmiParamSetting.Size = new System.Drawing.Size(180, 22);
            this.tsmiParamSetting.Text = "参数设置";
            this.tsmiParamSetting.Click += new System.EventHandler(this.tsmiParamSetting_Click);
            // 
            // tsmiPatternSetting
            // 
            this.tsmiPatternSetting.Name = "tsmiPatternSetting";
            this.tsmiPatternSetting.Size = new System.Drawing.Size(180, 22);
            this.tsmiPatternSetting.Text = "模式属性";
            this.tsmiPatternSetting.Click += new System.EventHandler(this.tsmiPatternSetting_Click);
            // 
            // tsmiPatternCreator
            // 
            this.tsmiPatternCreator.Name = "tsmiPatternCreator";
            this.tsmiPatternCreator.Size = new System.Drawing.Size(180, 22);
            this.tsmiPatternCreator.Text = "模式生成";
            this.tsmiPatternCreator.Click += new System.EventHandler(this.tsmiPatternCreator_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiShowKChart
            // 
            this.tsmiShowKChart.Name = "tsmiShowKChart";
            this.tsmiShowKChart.Size = new System.Drawing.Size(180, 22);
            this.tsmiShowKChart.Text = "打开K线";
            this.tsmiShowKChart.Click += new System.EventHandler(this.tsmiShowKChart_Click);
            // 
            // tsmiOpenOrderHistory
            // 
            this.tsmiOpenOrderHistory.Name = "tsmiOpenOrderHistory";
            this.tsmiOpenOrderHistory.Size = new System.Drawing.Size(180, 22);
            this.tsmiOpenOrderHistory.Text = "成交K线";
            this.tsmiOpenOrderHistory.Click += new System.EventHandler(this.tsmiOpenOrderHistory_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1619, 1);
            this.label1.TabIndex = 1;
            // 
            // tsmiClonePatternRun
            // 
            this.tsmiClonePatternRun.Name = "tsmiClonePatternRun";
            this.tsmiClonePatternRun.Size = new System.Drawing.Size(180, 22);
            this.tsmiClonePatternRun.Text = "复制模式运行";
            this.tsmiClonePatternRun.Click += new System.EventHandler(this.tsmiClonePatternRun_Click);
            // 
            // PatternUnitView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PatternUnitView";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(1625, 666);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.plContent.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcActualOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvActualOrders)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcInventOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInventOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.cmMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barRealTime;
        private DevExpress.XtraBars.BarStaticItem barIcon;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.Panel plContent;
        private DevExpress.XtraTreeList.TreeList tlSpace;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colSeq;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colRunStatuDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnitName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsAbbr;
        private DevExpress.XtraBars.BarButtonItem miSelectAll;
        private DevExpress.XtraBars.BarButtonItem miCloseTradeUnit;
        private DevExpress.XtraBars.BarButtonItem miStartTradeUnit;
        private DevExpress.XtraBars.BarButtonItem miStopTradeUnit;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private System.Windows.Forms.ToolStripMenuItem tsStart;
        private System.Windows.Forms.ToolStripMenuItem tsStartAllTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStartTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStop;
        private System.Windows.Forms.ToolStripMenuItem tsStopAllTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStopTradeUnit;
        private System.Windows.Forms.ImageList imgMain;
        private DevExpress.XtraBars.Bar barRight;
        private DevExpress.XtraBars.BarButtonItem barButtonMax;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarStaticItem miProcName;
        private DevExpress.XtraBars.BarEditItem miProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAccountDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCreateTimeDesc;
        private DevExpress.XtraBars.BarButtonItem miShowKChart;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAutoTradeStatus;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraGrid.GridControl gcInventOrders;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInventOrders;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.GridControl gcActualOrders;
        private DevExpress.XtraGrid.Views.Grid.GridView gvActualOrders;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private System.Windows.Forms.Splitter splitter1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn15;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn16;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colVolume;
        private DevExpress.XtraBars.BarButtonItem miParamSetting;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn17;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectAllUnit;
        private System.Windows.Forms.ToolStripMenuItem tsmiCloseTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiParamSetting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowKChart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.ToolStripMenuItem tsmiPatternCreator;
        private DevExpress.XtraBars.BarButtonItem barBtnPatternSetting;
        private System.Windows.Forms.ToolStripMenuItem tsmiPatternSetting;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDataType;
        private DevExpress.XtraBars.BarButtonItem barBtnOpenOrderHistory;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenOrderHistory;
        private System.Windows.Forms.ToolStripMenuItem tsmiClonePatternRun;
    }
}
