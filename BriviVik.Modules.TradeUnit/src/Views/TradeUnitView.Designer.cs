using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace BriviVik.Modules.TradeUnit.Views
{
    partial class TradeUnitView
    {
        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradeUnitView));
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.barRealTime = new DevExpress.XtraBars.Bar();
            this.barIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.miStartAutoTrade = new DevExpress.XtraBars.BarButtonItem();
            this.miStopAutoTrade = new DevExpress.XtraBars.BarButtonItem();
            this.miLockTrade = new DevExpress.XtraBars.BarButtonItem();
            this.miLockRun = new DevExpress.XtraBars.BarButtonItem();
            this.miUnLock = new DevExpress.XtraBars.BarButtonItem();
            this.miStartTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miStopTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchNewTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miCloseTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miImportTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miExportTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miSetDataSource = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miSetTactics = new DevExpress.XtraBars.BarButtonItem();
            this.miTacticTradeSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miShowKChart = new DevExpress.XtraBars.BarButtonItem();
            this.miProfitTest = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchInsertOptimizeTask = new DevExpress.XtraBars.BarButtonItem();
            this.miTimerOptimizeTaskSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miActiveTacticAccount = new DevExpress.XtraBars.BarButtonItem();
            this.barSubTradingDay = new DevExpress.XtraBars.BarButtonItem();
            this.miGangedGroup = new DevExpress.XtraBars.BarButtonItem();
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
            this.label1 = new System.Windows.Forms.Label();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.colSeq = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoTradeStatusNote = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnitName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colFormular = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsAbbr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTermDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCodeType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colEnableAlgoDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colStartDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colEndDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUpdateTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBarCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colPosition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colPositionShort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTodayProfit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colPositionProfit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colLastPriceStr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colChangeCPercent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBaseAccountTotal = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBaseAccountTotalShort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBaseAccountRatio = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTotalProfit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colMaxRetreat = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTradingDay = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip();
            this.tsSaveAsDefaultSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRestoreDefaultSort = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchNewTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCloseTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCloneTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsImportTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdjustTradeSeq = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAppendSubGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSwitchGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRestoreCategorySetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSyncByMainRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartAllAutoTrade = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartAutoTrade = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsStartAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopAllAutoTrade = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopAutoTrade = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsStopAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiEventSend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLinkReadTapes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsEditorTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTacticArgCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiParamDynamicChange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCopyAccountRates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTacticTradeSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGroupRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUnitRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBatchInsertOptimizeTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAppendTimerOptimizeTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsShowKChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsLayerDetailData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportCapital = new System.Windows.Forms.ToolStripMenuItem();
            this.tsProfitTest = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdd2PortfolioReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdd2CapitalCurve = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsQuickOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTrader = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAppendToCustomQuote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tsColumnEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMulOrder = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.plContent.SuspendLayout();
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
            this.miStartAutoTrade,
            this.miStopAutoTrade,
            this.miLockTrade,
            this.miUnLock,
            this.miSelectAll,
            this.miBatchNewTradeUnit,
            this.miCloseTradeUnit,
            this.miSetDataSource,
            this.miSetTactics,
            this.miTacticTradeSetting,
            this.miImportTradeUnit,
            this.miExportTradeUnit,
            this.miStartTradeUnit,
            this.miStopTradeUnit,
            this.miBatchSetting,
            this.miShowKChart,
            this.miBatchInsertOptimizeTask,
            this.miProfitTest,
            this.miTimerOptimizeTaskSetting,
            this.miActiveTacticAccount,
            this.barSubTradingDay,
            this.miGangedGroup,
            this.miLockRun,
            this.barButtonMax,
            this.miProcName,
            this.miProgress});
            this.barManager.MaxItemId = 29;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.miStartAutoTrade, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStopAutoTrade),
            new DevExpress.XtraBars.LinkPersistInfo(this.miLockTrade),
            new DevExpress.XtraBars.LinkPersistInfo(this.miLockRun),
            new DevExpress.XtraBars.LinkPersistInfo(this.miUnLock),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStartTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStopTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchNewTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCloseTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miImportTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miExportTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSetDataSource, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSetTactics),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTacticTradeSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miShowKChart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miProfitTest),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchInsertOptimizeTask, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTimerOptimizeTaskSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miActiveTacticAccount),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubTradingDay),
            new DevExpress.XtraBars.LinkPersistInfo(this.miGangedGroup)});
            this.barRealTime.OptionsBar.AllowQuickCustomization = false;
            this.barRealTime.OptionsBar.DisableClose = true;
            this.barRealTime.OptionsBar.DrawBorder = false;
            this.barRealTime.OptionsBar.DrawDragBorder = false;
            this.barRealTime.OptionsBar.RotateWhenVertical = false;
            this.barRealTime.Text = "Main menu";
            // 
            // barIcon
            // 
            this.barIcon.Caption = "策略交易";
            this.barIcon.Id = 0;
            this.barIcon.Name = "barIcon";
            this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barIcon.Size = new System.Drawing.Size(0, 20);
            // 
            // miSelectAll
            // 
            this.miSelectAll.Caption = "全选";
            this.miSelectAll.Hint = "全选";
            this.miSelectAll.Id = 8;
            this.miSelectAll.Name = "miSelectAll";
            this.miSelectAll.Size = new System.Drawing.Size(0, 20);
            this.miSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSelectAll_ItemClick);
            // 
            // miStartAutoTrade
            // 
            this.miStartAutoTrade.Caption = "启动自动交易";
            this.miStartAutoTrade.Hint = "启动自动交易";
            this.miStartAutoTrade.Id = 4;
            this.miStartAutoTrade.Name = "miStartAutoTrade";
            this.miStartAutoTrade.Size = new System.Drawing.Size(0, 20);
            this.miStartAutoTrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStartAutoTrade_ItemClick);
            // 
            // miStopAutoTrade
            // 
            this.miStopAutoTrade.Caption = "关闭自动交易";
            this.miStopAutoTrade.Hint = "关闭自动交易";
            this.miStopAutoTrade.Id = 5;
            this.miStopAutoTrade.Name = "miStopAutoTrade";
            this.miStopAutoTrade.Size = new System.Drawing.Size(0, 20);
            this.miStopAutoTrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStopAutoTrade_ItemClick);
            // 
            // miLockTrade
            // 
            this.miLockTrade.Caption = "锁定交易";
            this.miLockTrade.Hint = "锁定交易";
            this.miLockTrade.Id = 6;
            this.miLockTrade.Name = "miLockTrade";
            this.miLockTrade.Size = new System.Drawing.Size(0, 20);
            this.miLockTrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miLockTrade_ItemClick);
            // 
            // miLockRun
            // 
            this.miLockRun.Caption = "锁定运行";
            this.miLockRun.Hint = "锁定运行";
            this.miLockRun.Id = 24;
            this.miLockRun.Name = "miLockRun";
            this.miLockRun.Size = new System.Drawing.Size(0, 20);
            this.miLockRun.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miLockRun_ItemClick);
            // 
            // miUnLock
            // 
            this.miUnLock.Caption = "解锁";
            this.miUnLock.Hint = "解锁";
            this.miUnLock.Id = 7;
            this.miUnLock.Name = "miUnLock";
            this.miUnLock.Size = new System.Drawing.Size(0, 20);
            this.miUnLock.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miUnLock_ItemClick);
            // 
            // miStartTradeUnit
            // 
            this.miStartTradeUnit.Caption = "启动策略单元";
            this.miStartTradeUnit.Hint = "启动策略单元";
            this.miStartTradeUnit.Id = 16;
            this.miStartTradeUnit.Name = "miStartTradeUnit";
            this.miStartTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miStartTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStartTradeUnit_ItemClick);
            // 
            // miStopTradeUnit
            // 
            this.miStopTradeUnit.Caption = "停止策略单元";
            this.miStopTradeUnit.Hint = "停止策略单元";
            this.miStopTradeUnit.Id = 17;
            this.miStopTradeUnit.Name = "miStopTradeUnit";
            this.miStopTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miStopTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStopTradeUnit_ItemClick);
            // 
            // miBatchNewTradeUnit
            // 
            this.miBatchNewTradeUnit.Caption = "新建策略单元";
            this.miBatchNewTradeUnit.Hint = "新建策略单元";
            this.miBatchNewTradeUnit.Id = 9;
            this.miBatchNewTradeUnit.Name = "miBatchNewTradeUnit";
            this.miBatchNewTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miBatchNewTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchNewTradeUnit_ItemClick);
            // 
            // miCloseTradeUnit
            // 
            this.miCloseTradeUnit.Caption = "删除策略单元";
            this.miCloseTradeUnit.Hint = "删除策略单元";
            this.miCloseTradeUnit.Id = 10;
            this.miCloseTradeUnit.Name = "miCloseTradeUnit";
            this.miCloseTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miCloseTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCloseTradeUnit_ItemClick);
            // 
            // miImportTradeUnit
            // 
            this.miImportTradeUnit.Caption = "导入策略单元";
            this.miImportTradeUnit.Hint = "导入策略单元";
            this.miImportTradeUnit.Id = 14;
            this.miImportTradeUnit.Name = "miImportTradeUnit";
            this.miImportTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miImportTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miImportTradeUnit_ItemClick);
            // 
            // miExportTradeUnit
            // 
            this.miExportTradeUnit.Caption = "导出策略单元";
            this.miExportTradeUnit.Hint = "导出策略单元";
            this.miExportTradeUnit.Id = 15;
            this.miExportTradeUnit.Name = "miExportTradeUnit";
            this.miExportTradeUnit.Size = new System.Drawing.Size(0, 20);
            this.miExportTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miExportTradeUnit_ItemClick);
            // 
            // miSetDataSource
            // 
            this.miSetDataSource.Caption = "数据源设置";
            this.miSetDataSource.Hint = "数据源设置";
            this.miSetDataSource.Id = 11;
            this.miSetDataSource.Name = "miSetDataSource";
            this.miSetDataSource.Size = new System.Drawing.Size(0, 20);
            this.miSetDataSource.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSetDataSource_ItemClick);
            // 
            // miBatchSetting
            // 
            this.miBatchSetting.Caption = "策略单元设置";
            this.miBatchSetting.Hint = "策略单元设置";
            this.miBatchSetting.Id = 18;
            this.miBatchSetting.Name = "miBatchSetting";
            this.miBatchSetting.Size = new System.Drawing.Size(0, 20);
            this.miBatchSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchSetting_ItemClick);
            // 
            // miSetTactics
            // 
            this.miSetTactics.Caption = "公式应用设置";
            this.miSetTactics.Hint = "公式应用设置";
            this.miSetTactics.Id = 12;
            this.miSetTactics.Name = "miSetTactics";
            this.miSetTactics.Size = new System.Drawing.Size(0, 20);
            this.miSetTactics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSetTactics_ItemClick);
            // 
            // miTacticTradeSetting
            // 
            this.miTacticTradeSetting.Caption = "头寸管理器";
            this.miTacticTradeSetting.Hint = "头寸管理器";
            this.miTacticTradeSetting.Id = 13;
            this.miTacticTradeSetting.Name = "miTacticTradeSetting";
            this.miTacticTradeSetting.Size = new System.Drawing.Size(0, 20);
            this.miTacticTradeSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTacticTradeSetting_ItemClick);
            // 
            // miShowKChart
            // 
            this.miShowKChart.Caption = "打开K线";
            this.miShowKChart.Hint = "打开K线";
            this.miShowKChart.Id = 19;
            this.miShowKChart.Name = "miShowKChart";
            this.miShowKChart.Size = new System.Drawing.Size(0, 20);
            this.miShowKChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miShowKChart_ItemClick);
            // 
            // miProfitTest
            // 
            this.miProfitTest.Caption = "打开组合报告";
            this.miProfitTest.Hint = "打开组合报告";
            this.miProfitTest.Id = 21;
            this.miProfitTest.Name = "miProfitTest";
            this.miProfitTest.Size = new System.Drawing.Size(0, 20);
            this.miProfitTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miProfitTest_ItemClick);
            // 
            // miBatchInsertOptimizeTask
            // 
            this.miBatchInsertOptimizeTask.Caption = "新建优化任务";
            this.miBatchInsertOptimizeTask.Hint = "新建优化任务";
            this.miBatchInsertOptimizeTask.Id = 20;
            this.miBatchInsertOptimizeTask.Name = "miBatchInsertOptimizeTask";
            this.miBatchInsertOptimizeTask.Size = new System.Drawing.Size(0, 20);
            this.miBatchInsertOptimizeTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchInsertOptimizeTask_ItemClick);
            // 
            // miTimerOptimizeTaskSetting
            // 
            this.miTimerOptimizeTaskSetting.Caption = "定时优化设置";
            this.miTimerOptimizeTaskSetting.Hint = "定时优化设置";
            this.miTimerOptimizeTaskSetting.Id = 22;
            this.miTimerOptimizeTaskSetting.Name = "miTimerOptimizeTaskSetting";
            this.miTimerOptimizeTaskSetting.Size = new System.Drawing.Size(0, 20);
            this.miTimerOptimizeTaskSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTimerOptimizeTaskSetting_ItemClick);
            // 
            // miActiveTacticAccount
            // 
            this.miActiveTacticAccount.Caption = "激活策略监控页";
            this.miActiveTacticAccount.Hint = "激活策略监控页";
            this.miActiveTacticAccount.Id = 30;
            this.miActiveTacticAccount.Name = "miActiveTacticAccount";
            this.miActiveTacticAccount.Size = new System.Drawing.Size(0, 20);
            this.miActiveTacticAccount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miActiveTacticAccount_ItemClick);
            // 
            // barSubTradingDay
            // 
            this.barSubTradingDay.Hint = "交易日统计选项";
            this.barSubTradingDay.Id = 29;
            this.barSubTradingDay.Name = "barSubTradingDay";
            this.barSubTradingDay.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barSubTradingDay.Size = new System.Drawing.Size(0, 20);
            // 
            // miGangedGroup
            // 
            this.miGangedGroup.ActAsDropDown = true;
            this.miGangedGroup.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.miGangedGroup.Caption = "联动分组";
            this.miGangedGroup.Hint = "联动分组";
            this.miGangedGroup.Id = 23;
            this.miGangedGroup.Name = "miGangedGroup";
            this.miGangedGroup.Size = new System.Drawing.Size(0, 20);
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
            this.miProcName.Caption = "正在加载策略单元";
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
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1705, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 427);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1705, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 398);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1705, 29);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 398);
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.label1);
            this.plContent.Controls.Add(this.tlSpace);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 29);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1705, 398);
            this.plContent.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1705, 1);
            this.label1.TabIndex = 1;
            // 
            // tlSpace
            // 
            this.tlSpace.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSeq,
            this.colAutoTradeStatusNote,
            this.colGroupName,
            this.colUnitName,
            this.colFormular,
            this.colGoodsCode,
            this.colGoodsAbbr,
            this.colTermDesc,
            this.colGoodsCodeType,
            this.colEnableAlgoDesc,
            this.colStartDate,
            this.colEndDate,
            this.colUpdateTime,
            this.colBarCount,
            this.colPosition,
            this.colPositionShort,
            this.colTodayProfit,
            this.colPositionProfit,
            this.colLastPriceStr,
            this.colChangeCPercent,
            this.colBaseAccountTotal,
            this.colBaseAccountTotalShort,
            this.colBaseAccountRatio,
            this.colTotalProfit,
            this.colMaxRetreat,
            this.colDescription,
            this.colTradingDay});
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.ContextMenuStrip = this.cmMain;
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.OptionsView.AutoWidth = false;
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(1705, 398);
            this.tlSpace.TabIndex = 0;
            // 
            // colSeq
            // 
            this.colSeq.Caption = "序号";
            this.colSeq.FieldName = "Seq";
            this.colSeq.ImageIndex = 0;
            this.colSeq.Name = "colSeq";
            this.colSeq.OptionsColumn.AllowEdit = false;
            this.colSeq.OptionsColumn.AllowMove = false;
            this.colSeq.OptionsColumn.ReadOnly = true;
            this.colSeq.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colSeq.SummaryFooterStrFormat = "新序号:{0}";
            this.colSeq.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colSeq.Visible = true;
            this.colSeq.VisibleIndex = 0;
            this.colSeq.Width = 58;
            // 
            // colAutoTradeStatusNote
            // 
            this.colAutoTradeStatusNote.Caption = "状态";
            this.colAutoTradeStatusNote.FieldName = "AutoTradeStatusNote";
            this.colAutoTradeStatusNote.MinWidth = 40;
            this.colAutoTradeStatusNote.Name = "colAutoTradeStatusNote";
            this.colAutoTradeStatusNote.OptionsColumn.AllowEdit = false;
            this.colAutoTradeStatusNote.OptionsColumn.AllowMove = false;
            this.colAutoTradeStatusNote.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colAutoTradeStatusNote.SummaryFooterStrFormat = "选中单元:{0}个";
            this.colAutoTradeStatusNote.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAutoTradeStatusNote.Visible = true;
            this.colAutoTradeStatusNote.VisibleIndex = 1;
            this.colAutoTradeStatusNote.Width = 82;
            // 
            // colGroupName
            // 
            this.colGroupName.Caption = "组名";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 2;
            this.colGroupName.Width = 49;
            // 
            // colUnitName
            // 
            this.colUnitName.AppearanceCell.Options.UseTextOptions = true;
            this.colUnitName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colUnitName.Caption = "单元名";
            this.colUnitName.FieldName = "UnitName";
            this.colUnitName.Name = "colUnitName";
            this.colUnitName.OptionsColumn.AllowEdit = false;
            this.colUnitName.OptionsColumn.AllowMove = false;
            this.colUnitName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colUnitName.Visible = true;
            this.colUnitName.VisibleIndex = 3;
            this.colUnitName.Width = 89;
            // 
            // colFormular
            // 
            this.colFormular.Caption = "公式";
            this.colFormular.FieldName = "Formular";
            this.colFormular.Name = "colFormular";
            this.colFormular.OptionsColumn.AllowEdit = false;
            this.colFormular.OptionsColumn.AllowMove = false;
            this.colFormular.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colFormular.Visible = true;
            this.colFormular.VisibleIndex = 4;
            this.colFormular.Width = 77;
            // 
            // colGoodsCode
            // 
            this.colGoodsCode.Caption = "商品代码";
            this.colGoodsCode.FieldName = "GoodsCode";
            this.colGoodsCode.Name = "colGoodsCode";
            this.colGoodsCode.OptionsColumn.AllowEdit = false;
            this.colGoodsCode.OptionsColumn.AllowMove = false;
            this.colGoodsCode.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsCode.Visible = true;
            this.colGoodsCode.VisibleIndex = 5;
            this.colGoodsCode.Width = 68;
            // 
            // colGoodsAbbr
            // 
            this.colGoodsAbbr.Caption = "商品简称";
            this.colGoodsAbbr.FieldName = "GoodsAbbr";
            this.colGoodsAbbr.Name = "colGoodsAbbr";
            this.colGoodsAbbr.OptionsColumn.AllowEdit = false;
            this.colGoodsAbbr.OptionsColumn.AllowMove = false;
            this.colGoodsAbbr.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsAbbr.Visible = true;
            this.colGoodsAbbr.VisibleIndex = 6;
            this.colGoodsAbbr.Width = 68;
            // 
            // colTermDesc
            // 
            this.colTermDesc.Caption = "周期";
            this.colTermDesc.FieldName = "TermDesc";
            this.colTermDesc.Name = "colTermDesc";
            this.colTermDesc.OptionsColumn.AllowEdit = false;
            this.colTermDesc.OptionsColumn.AllowMove = false;
            this.colTermDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colTermDesc.Visible = true;
            this.colTermDesc.VisibleIndex = 7;
            this.colTermDesc.Width = 54;
            // 
            // colGoodsCodeType
            // 
            this.colGoodsCodeType.Caption = "分类";
            this.colGoodsCodeType.FieldName = "GoodsCodeType";
            this.colGoodsCodeType.Name = "colGoodsCodeType";
            this.colGoodsCodeType.OptionsColumn.AllowEdit = false;
            this.colGoodsCodeType.OptionsColumn.AllowMove = false;
            this.colGoodsCodeType.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsCodeType.Visible = true;
            this.colGoodsCodeType.VisibleIndex = 8;
            this.colGoodsCodeType.Width = 49;
            // 
            // colEnableAlgoDesc
            // 
            this.colEnableAlgoDesc.Caption = "算法";
            this.colEnableAlgoDesc.FieldName = "EnableAlgoDesc";
            this.colEnableAlgoDesc.Name = "colEnableAlgoDesc";
            this.colEnableAlgoDesc.OptionsColumn.AllowEdit = false;
            this.colEnableAlgoDesc.OptionsColumn.AllowMove = false;
            this.colEnableAlgoDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colEnableAlgoDesc.Visible = false;
            this.colEnableAlgoDesc.VisibleIndex = -1;
            this.colEnableAlgoDesc.Width = 46;
            // 
            // colStartDate
            // 
            this.colStartDate.Caption = "起始日期";
            this.colStartDate.FieldName = "BeginTime";
            this.colStartDate.Name = "colStartDate";
            this.colStartDate.OptionsColumn.AllowEdit = false;
            this.colStartDate.OptionsColumn.AllowMove = false;
            this.colStartDate.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colStartDate.Visible = true;
            this.colStartDate.VisibleIndex = 10;
            this.colStartDate.Width = 84;
            // 
            // colEndDate
            // 
            this.colEndDate.Caption = "结束日期";
            this.colEndDate.FieldName = "EndTime";
            this.colEndDate.Name = "colEndDate";
            this.colEndDate.OptionsColumn.AllowEdit = false;
            this.colEndDate.OptionsColumn.AllowMove = false;
            this.colEndDate.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colEndDate.Visible = true;
            this.colEndDate.VisibleIndex = 11;
            this.colEndDate.Width = 84;
            // 
            // colUpdateTime
            // 
            this.colUpdateTime.Caption = "更新时间";
            this.colUpdateTime.FieldName = "UpdateTime";
            this.colUpdateTime.Name = "colUpdateTime";
            this.colUpdateTime.OptionsColumn.AllowEdit = false;
            this.colUpdateTime.OptionsColumn.AllowMove = false;
            this.colUpdateTime.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colUpdateTime.Visible = true;
            this.colUpdateTime.VisibleIndex = 12;
            this.colUpdateTime.Width = 93;
            // 
            // colBarCount
            // 
            this.colBarCount.AppearanceCell.Options.UseTextOptions = true;
            this.colBarCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBarCount.AppearanceHeader.Options.UseTextOptions = true;
            this.colBarCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBarCount.Caption = "bar数";
            this.colBarCount.FieldName = "BarCount";
            this.colBarCount.Name = "colBarCount";
            this.colBarCount.OptionsColumn.AllowEdit = false;
            this.colBarCount.OptionsColumn.AllowMove = false;
            this.colBarCount.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colBarCount.Visible = true;
            this.colBarCount.VisibleIndex = 13;
            this.colBarCount.Width = 56;
            // 
            // colPosition
            // 
            this.colPosition.AppearanceCell.Options.UseTextOptions = true;
            this.colPosition.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPosition.AppearanceHeader.Options.UseTextOptions = true;
            this.colPosition.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPosition.Caption = "多仓";
            this.colPosition.FieldName = "PositionLong";
            this.colPosition.Name = "colPosition";
            this.colPosition.OptionsColumn.AllowEdit = false;
            this.colPosition.OptionsColumn.AllowMove = false;
            this.colPosition.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colPosition.Visible = true;
            this.colPosition.VisibleIndex = 14;
            this.colPosition.Width = 55;
            // 
            // colPositionShort
            // 
            this.colPositionShort.AppearanceCell.Options.UseTextOptions = true;
            this.colPositionShort.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPositionShort.AppearanceHeader.Options.UseTextOptions = true;
            this.colPositionShort.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPositionShort.Caption = "空仓";
            this.colPositionShort.FieldName = "PositionShort";
            this.colPositionShort.Name = "colPositionShort";
            this.colPositionShort.OptionsColumn.AllowEdit = false;
            this.colPositionShort.OptionsColumn.AllowMove = false;
            this.colPositionShort.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colPositionShort.Visible = true;
            this.colPositionShort.VisibleIndex = 15;
            this.colPositionShort.Width = 43;
            // 
            // colTodayProfit
            // 
            this.colTodayProfit.AppearanceCell.Options.UseTextOptions = true;
            this.colTodayProfit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTodayProfit.AppearanceHeader.Options.UseTextOptions = true;
            this.colTodayProfit.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTodayProfit.Caption = "当日盈亏";
            this.colTodayProfit.FieldName = "TodayProfit";
            this.colTodayProfit.Format.FormatString = "N2";
            this.colTodayProfit.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTodayProfit.Name = "colTodayProfit";
            this.colTodayProfit.OptionsColumn.AllowEdit = false;
            this.colTodayProfit.OptionsColumn.AllowMove = false;
            this.colTodayProfit.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colTodayProfit.SummaryFooterStrFormat = "{0:N2}";
            this.colTodayProfit.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colTodayProfit.Visible = true;
            this.colTodayProfit.VisibleIndex = 16;
            this.colTodayProfit.Width = 64;
            // 
            // colPositionProfit
            // 
            this.colPositionProfit.AppearanceCell.Options.UseTextOptions = true;
            this.colPositionProfit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPositionProfit.AppearanceHeader.Options.UseTextOptions = true;
            this.colPositionProfit.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPositionProfit.Caption = "持仓盈亏";
            this.colPositionProfit.FieldName = "PositionProfit";
            this.colPositionProfit.Format.FormatString = "N2";
            this.colPositionProfit.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPositionProfit.Name = "colPositionProfit";
            this.colPositionProfit.OptionsColumn.AllowEdit = false;
            this.colPositionProfit.OptionsColumn.AllowMove = false;
            this.colPositionProfit.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colPositionProfit.SummaryFooterStrFormat = "{0:N2}";
            this.colPositionProfit.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colPositionProfit.Visible = true;
            this.colPositionProfit.VisibleIndex = 17;
            this.colPositionProfit.Width = 78;
            // 
            // colLastPriceStr
            // 
            this.colLastPriceStr.AppearanceCell.Options.UseTextOptions = true;
            this.colLastPriceStr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colLastPriceStr.AppearanceHeader.Options.UseTextOptions = true;
            this.colLastPriceStr.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colLastPriceStr.Caption = "最新价";
            this.colLastPriceStr.FieldName = "LastPrice";
            this.colLastPriceStr.Name = "colLastPriceStr";
            this.colLastPriceStr.OptionsColumn.AllowEdit = false;
            this.colLastPriceStr.OptionsColumn.AllowMove = false;
            this.colLastPriceStr.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colLastPriceStr.Visible = true;
            this.colLastPriceStr.VisibleIndex = 18;
            this.colLastPriceStr.Width = 59;
            // 
            // colChangeCPercent
            // 
            this.colChangeCPercent.AppearanceCell.Options.UseTextOptions = true;
            this.colChangeCPercent.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colChangeCPercent.AppearanceHeader.Options.UseTextOptions = true;
            this.colChangeCPercent.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colChangeCPercent.Caption = "涨幅C%";
            this.colChangeCPercent.FieldName = "ChangeCPercent";
            this.colChangeCPercent.Format.FormatString = "P2";
            this.colChangeCPercent.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colChangeCPercent.Name = "colChangeCPercent";
            this.colChangeCPercent.OptionsColumn.AllowEdit = false;
            this.colChangeCPercent.OptionsColumn.AllowMove = false;
            this.colChangeCPercent.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colChangeCPercent.Visible = true;
            this.colChangeCPercent.VisibleIndex = 19;
            this.colChangeCPercent.Width = 66;
            // 
            // colBaseAccountTotal
            // 
            this.colBaseAccountTotal.AppearanceCell.Options.UseTextOptions = true;
            this.colBaseAccountTotal.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountTotal.AppearanceHeader.Options.UseTextOptions = true;
            this.colBaseAccountTotal.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountTotal.Caption = "多头市值";
            this.colBaseAccountTotal.FieldName = "DBaseAccountTotalLong";
            this.colBaseAccountTotal.Name = "colBaseAccountTotal";
            this.colBaseAccountTotal.OptionsColumn.AllowEdit = false;
            this.colBaseAccountTotal.OptionsColumn.AllowMove = false;
            this.colBaseAccountTotal.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colBaseAccountTotal.SummaryFooterStrFormat = "{0:N2}";
            this.colBaseAccountTotal.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colBaseAccountTotal.Visible = true;
            this.colBaseAccountTotal.VisibleIndex = 20;
            this.colBaseAccountTotal.Width = 77;
            // 
            // colBaseAccountTotalShort
            // 
            this.colBaseAccountTotalShort.AppearanceCell.Options.UseTextOptions = true;
            this.colBaseAccountTotalShort.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountTotalShort.AppearanceHeader.Options.UseTextOptions = true;
            this.colBaseAccountTotalShort.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountTotalShort.Caption = "空头市值";
            this.colBaseAccountTotalShort.FieldName = "DBaseAccountTotalShort";
            this.colBaseAccountTotalShort.Name = "colBaseAccountTotalShort";
            this.colBaseAccountTotalShort.OptionsColumn.AllowEdit = false;
            this.colBaseAccountTotalShort.OptionsColumn.AllowMove = false;
            this.colBaseAccountTotalShort.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colBaseAccountTotalShort.SummaryFooterStrFormat = "{0:N2}";
            this.colBaseAccountTotalShort.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colBaseAccountTotalShort.Visible = true;
            this.colBaseAccountTotalShort.VisibleIndex = 21;
            this.colBaseAccountTotalShort.Width = 73;
            // 
            // colBaseAccountRatio
            // 
            this.colBaseAccountRatio.AppearanceCell.Options.UseTextOptions = true;
            this.colBaseAccountRatio.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountRatio.AppearanceHeader.Options.UseTextOptions = true;
            this.colBaseAccountRatio.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBaseAccountRatio.Caption = "杠杆";
            this.colBaseAccountRatio.FieldName = "BaseAccountRatio";
            this.colBaseAccountRatio.Format.FormatString = "N2";
            this.colBaseAccountRatio.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBaseAccountRatio.Name = "colBaseAccountRatio";
            this.colBaseAccountRatio.OptionsColumn.AllowEdit = false;
            this.colBaseAccountRatio.OptionsColumn.AllowMove = false;
            this.colBaseAccountRatio.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colBaseAccountRatio.Visible = true;
            this.colBaseAccountRatio.VisibleIndex = 22;
            this.colBaseAccountRatio.Width = 52;
            // 
            // colTotalProfit
            // 
            this.colTotalProfit.AppearanceCell.Options.UseTextOptions = true;
            this.colTotalProfit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTotalProfit.AppearanceHeader.Options.UseTextOptions = true;
            this.colTotalProfit.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTotalProfit.Caption = "累计盈亏";
            this.colTotalProfit.FieldName = "TotalProfit";
            this.colTotalProfit.Format.FormatString = "P2";
            this.colTotalProfit.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTotalProfit.Name = "colTotalProfit";
            this.colTotalProfit.OptionsColumn.AllowEdit = false;
            this.colTotalProfit.OptionsColumn.AllowMove = false;
            this.colTotalProfit.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colTotalProfit.SummaryFooterStrFormat = "{0:P2}";
            this.colTotalProfit.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colTotalProfit.Visible = true;
            this.colTotalProfit.VisibleIndex = 23;
            this.colTotalProfit.Width = 65;
            // 
            // colMaxRetreat
            // 
            this.colMaxRetreat.AppearanceCell.Options.UseTextOptions = true;
            this.colMaxRetreat.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colMaxRetreat.AppearanceHeader.Options.UseTextOptions = true;
            this.colMaxRetreat.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colMaxRetreat.Caption = "最大回撤率";
            this.colMaxRetreat.FieldName = "MaxRetreat";
            this.colMaxRetreat.Format.FormatString = "P2";
            this.colMaxRetreat.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMaxRetreat.Name = "colMaxRetreat";
            this.colMaxRetreat.OptionsColumn.AllowEdit = false;
            this.colMaxRetreat.OptionsColumn.AllowMove = false;
            this.colMaxRetreat.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            this.colMaxRetreat.Visible = true;
            this.colMaxRetreat.VisibleIndex = 24;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "详情";
            this.colDescription.FieldName = "AutoTradeStatusDesc";
            this.colDescription.Name = "colDescription";
            this.colDescription.OptionsColumn.AllowEdit = false;
            this.colDescription.OptionsColumn.AllowMove = false;
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 25;
            this.colDescription.Width = 50;
            // 
            // colTradingDay
            // 
            this.colTradingDay.Caption = "交易日";
            this.colTradingDay.FieldName = "TradingDay";
            this.colTradingDay.Name = "colTradingDay";
            this.colTradingDay.OptionsColumn.AllowEdit = false;
            this.colTradingDay.OptionsColumn.AllowMove = false;
            this.colTradingDay.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colTradingDay.Visible = true;
            this.colTradingDay.VisibleIndex = 26;
            this.colTradingDay.Width = 62;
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
            this.tsSaveAsDefaultSort,
            this.tsRestoreDefaultSort,
            this.toolStripSeparator1,
            this.tsTradeUnit,
            this.toolStripSeparator2,
            this.tsDataSource,
            this.tsBatchSetting,
            this.tsRestoreCategorySetting,
            this.tsSyncByMainRange,
            this.toolStripSeparator4,
            this.tsStart,
            this.tsStop,
            this.toolStripSeparator5,
            this.tsmiEventSend,
            this.tsmiLinkReadTapes,
            this.toolStripSeparator3,
            this.tsEditorTactics,
            this.tsSetTactics,
            this.tsBatchSetTactics,
            this.tsTacticArgCopy,
            this.tsmiParamDynamicChange,
            this.toolStripSeparator6,
            this.tsCopyAccountRates,
            this.tsTacticTradeSetting,
            this.toolStripSeparator7,
            this.tsRename,
            this.toolStripSeparator10,
            this.tsBatchInsertOptimizeTask,
            this.tsAppendTimerOptimizeTask,
            this.tsShowKChart,
            this.tsLayerDetailData,
            this.tsExportCapital,
            this.tsProfitTest,
            this.tsAdd2PortfolioReport,
            this.tsAdd2CapitalCurve,
            this.toolStripSeparator11,
            this.tsOrder,
            this.toolStripSeparator12,
            this.tsAppendToCustomQuote,
            this.toolStripSeparator13,
            this.tsColumnEditor});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(197, 664);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsSaveAsDefaultSort
            // 
            this.tsSaveAsDefaultSort.Name = "tsSaveAsDefaultSort";
            this.tsSaveAsDefaultSort.Size = new System.Drawing.Size(196, 22);
            this.tsSaveAsDefaultSort.Text = "保存为默认排序";
            this.tsSaveAsDefaultSort.Click += new System.EventHandler(this.tsSaveAsDefaultSort_Click);
            // 
            // tsRestoreDefaultSort
            // 
            this.tsRestoreDefaultSort.Name = "tsRestoreDefaultSort";
            this.tsRestoreDefaultSort.Size = new System.Drawing.Size(196, 22);
            this.tsRestoreDefaultSort.Text = "恢复默认排序";
            this.tsRestoreDefaultSort.Click += new System.EventHandler(this.tsRestoreDefaultSort_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(193, 6);
            // 
            // tsTradeUnit
            // 
            this.tsTradeUnit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBatchNewTradeUnit,
            this.tsCloseTradeUnit,
            this.tsCloneTradeUnit,
            this.tsImportTradeUnit,
            this.tsExportTradeUnit,
            this.tsAdjustTradeSeq});
            this.tsTradeUnit.Name = "tsTradeUnit";
            this.tsTradeUnit.Size = new System.Drawing.Size(196, 22);
            this.tsTradeUnit.Text = "策略单元";
            // 
            // tsBatchNewTradeUnit
            // 
            this.tsBatchNewTradeUnit.Name = "tsBatchNewTradeUnit";
            this.tsBatchNewTradeUnit.Size = new System.Drawing.Size(124, 22);
            this.tsBatchNewTradeUnit.Text = "新建";
            this.tsBatchNewTradeUnit.Click += new System.EventHandler(this.tsBatchNewTradeUnit_Click);
            // 
            // tsCloseTradeUnit
            // 
            this.tsCloseTradeUnit.Name = "tsCloseTradeUnit";
            this.tsCloseTradeUnit.Size = new System.Drawing.Size(124, 22);
            this.tsCloseTradeUnit.Text = "删除选中";
            this.tsCloseTradeUnit.Click += new System.EventHandler(this.tsCloseTradeUnit_Click);
            // 
            // tsCloneTradeUnit
            // 
            this.tsCloneTradeUnit.Name = "tsCloneTradeUnit";
            this.tsCloneTradeUnit.Size = new System.Drawing.Size(124, 22);
            this.tsCloneTradeUnit.Text = "克隆";
            this.tsCloneTradeUnit.Click += new System.EventHandler(this.tsCloneTradeUnit_Click);
            // 
            // tsImportTradeUnit
            // 
            this.tsImportTradeUnit.Name = "tsImportTradeUnit";
            this.tsImportTradeUnit.Size = new System.Drawing.Size(124, 22);
            this.tsImportTradeUnit.Text = "导入";
            this.tsImportTradeUnit.Click += new System.EventHandler(this.tsImportTradeUnit_Click);
            // 
            // tsExportTradeUnit
            // 
            this.tsExportTradeUnit.Name = "tsExportTradeUnit";
            this.tsExportTradeUnit.Size = new System.Drawing.Size(124, 22);
            this.tsExportTradeUnit.Text = "导出";
            this.tsExportTradeUnit.Click += new System.EventHandler(this.tsExportTradeUnit_Click);
            // 
            // tsAdjustTradeSeq
            // 
            this.tsAdjustTradeSeq.Name = "tsAdjustTradeSeq";
            this.tsAdjustTradeSeq.Size = new System.Drawing.Size(124, 22);
            this.tsAdjustTradeSeq.Text = "上移下移";
            this.tsAdjustTradeSeq.Click += new System.EventHandler(this.tsAdjustTradeSeq_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(193, 6);
            // 
            // tsDataSource
            // 
            this.tsDataSource.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAppendSubGoods,
            this.tsSwitchGoods,
            this.tsDeleteDataSource,
            this.tsBatchSetDataSource});
            this.tsDataSource.Name = "tsDataSource";
            this.tsDataSource.Size = new System.Drawing.Size(196, 22);
            this.tsDataSource.Text = "数据源";
            // 
            // tsAppendSubGoods
            // 
            this.tsAppendSubGoods.Name = "tsAppendSubGoods";
            this.tsAppendSubGoods.Size = new System.Drawing.Size(124, 22);
            this.tsAppendSubGoods.Text = "添加商品";
            this.tsAppendSubGoods.Click += new System.EventHandler(this.tsAppendSubGoods_Click);
            // 
            // tsSwitchGoods
            // 
            this.tsSwitchGoods.Name = "tsSwitchGoods";
            this.tsSwitchGoods.Size = new System.Drawing.Size(124, 22);
            this.tsSwitchGoods.Text = "切换商品";
            this.tsSwitchGoods.Click += new System.EventHandler(this.tsSwitchGoods_Click);
            // 
            // tsDeleteDataSource
            // 
            this.tsDeleteDataSource.Name = "tsDeleteDataSource";
            this.tsDeleteDataSource.Size = new System.Drawing.Size(124, 22);
            this.tsDeleteDataSource.Text = "删除商品";
            this.tsDeleteDataSource.Click += new System.EventHandler(this.tsDeleteDataSource_Click);
            // 
            // tsBatchSetDataSource
            // 
            this.tsBatchSetDataSource.Name = "tsBatchSetDataSource";
            this.tsBatchSetDataSource.Size = new System.Drawing.Size(124, 22);
            this.tsBatchSetDataSource.Text = "批量应用";
            this.tsBatchSetDataSource.Click += new System.EventHandler(this.tsBatchSetDataSource_Click);
            // 
            // tsBatchSetting
            // 
            this.tsBatchSetting.Name = "tsBatchSetting";
            this.tsBatchSetting.Size = new System.Drawing.Size(196, 22);
            this.tsBatchSetting.Text = "策略单元设置";
            this.tsBatchSetting.Click += new System.EventHandler(this.tsBatchSetting_Click);
            // 
            // tsRestoreCategorySetting
            // 
            this.tsRestoreCategorySetting.Name = "tsRestoreCategorySetting";
            this.tsRestoreCategorySetting.Size = new System.Drawing.Size(196, 22);
            this.tsRestoreCategorySetting.Text = "恢复品种交易设置";
            this.tsRestoreCategorySetting.Click += new System.EventHandler(this.tsRestoreCategorySetting_Click);
            // 
            // tsSyncByMainRange
            // 
            this.tsSyncByMainRange.Name = "tsSyncByMainRange";
            this.tsSyncByMainRange.Size = new System.Drawing.Size(196, 22);
            this.tsSyncByMainRange.Text = "同步为主商品数据范围";
            this.tsSyncByMainRange.Click += new System.EventHandler(this.tsSyncByMainRange_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(193, 6);
            // 
            // tsStart
            // 
            this.tsStart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStartAllAutoTrade,
            this.tsStartAutoTrade,
            this.toolStripSeparator8,
            this.tsStartAllTradeUnit,
            this.tsStartTradeUnit});
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(196, 22);
            this.tsStart.Text = "启动";
            // 
            // tsStartAllAutoTrade
            // 
            this.tsStartAllAutoTrade.Name = "tsStartAllAutoTrade";
            this.tsStartAllAutoTrade.Size = new System.Drawing.Size(172, 22);
            this.tsStartAllAutoTrade.Text = "全部启动自动交易";
            this.tsStartAllAutoTrade.Click += new System.EventHandler(this.tsStartAllAutoTrade_Click);
            // 
            // tsStartAutoTrade
            // 
            this.tsStartAutoTrade.Name = "tsStartAutoTrade";
            this.tsStartAutoTrade.Size = new System.Drawing.Size(172, 22);
            this.tsStartAutoTrade.Text = "选中启动自动交易";
            this.tsStartAutoTrade.Click += new System.EventHandler(this.tsStartAutoTrade_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(169, 6);
            // 
            // tsStartAllTradeUnit
            // 
            this.tsStartAllTradeUnit.Name = "tsStartAllTradeUnit";
            this.tsStartAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartAllTradeUnit.Text = "全部启动策略单元";
            this.tsStartAllTradeUnit.Click += new System.EventHandler(this.tsStartAllTradeUnit_Click);
            // 
            // tsStartTradeUnit
            // 
            this.tsStartTradeUnit.Name = "tsStartTradeUnit";
            this.tsStartTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartTradeUnit.Text = "选中启动策略单元";
            this.tsStartTradeUnit.Click += new System.EventHandler(this.tsStartTradeUnit_Click);
            // 
            // tsStop
            // 
            this.tsStop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStopAllAutoTrade,
            this.tsStopAutoTrade,
            this.toolStripSeparator9,
            this.tsStopAllTradeUnit,
            this.tsStopTradeUnit});
            this.tsStop.Name = "tsStop";
            this.tsStop.Size = new System.Drawing.Size(196, 22);
            this.tsStop.Text = "停止";
            // 
            // tsStopAllAutoTrade
            // 
            this.tsStopAllAutoTrade.Name = "tsStopAllAutoTrade";
            this.tsStopAllAutoTrade.Size = new System.Drawing.Size(172, 22);
            this.tsStopAllAutoTrade.Text = "全部关闭自动交易";
            this.tsStopAllAutoTrade.Click += new System.EventHandler(this.tsStopAllAutoTrade_Click);
            // 
            // tsStopAutoTrade
            // 
            this.tsStopAutoTrade.Name = "tsStopAutoTrade";
            this.tsStopAutoTrade.Size = new System.Drawing.Size(172, 22);
            this.tsStopAutoTrade.Text = "选中关闭自动交易";
            this.tsStopAutoTrade.Click += new System.EventHandler(this.tsStopAutoTrade_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(169, 6);
            // 
            // tsStopAllTradeUnit
            // 
            this.tsStopAllTradeUnit.Name = "tsStopAllTradeUnit";
            this.tsStopAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopAllTradeUnit.Text = "全部停止策略单元";
            this.tsStopAllTradeUnit.Click += new System.EventHandler(this.tsStopAllTradeUnit_Click);
            // 
            // tsStopTradeUnit
            // 
            this.tsStopTradeUnit.Name = "tsStopTradeUnit";
            this.tsStopTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopTradeUnit.Text = "选中停止策略单元";
            this.tsStopTradeUnit.Click += new System.EventHandler(this.tsStopTradeUnit_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(193, 6);
            // 
            // tsmiEventSend
            // 
            this.tsmiEventSend.Name = "tsmiEventSend";
            this.tsmiEventSend.Size = new System.Drawing.Size(196, 22);
            this.tsmiEventSend.Text = "事件发送";
            this.tsmiEventSend.Click += new System.EventHandler(this.tsmiEventSend_Click);
            // 
            // tsmiLinkReadTapes
            // 
            this.tsmiLinkReadTapes.Name = "tsmiLinkReadTapes";
            this.tsmiLinkReadTapes.Size = new System.Drawing.Size(196, 22);
            this.tsmiLinkReadTapes.Text = "关联量化看盘";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(193, 6);
            // 
            // tsEditorTactics
            // 
            this.tsEditorTactics.Name = "tsEditorTactics";
            this.tsEditorTactics.Size = new System.Drawing.Size(196, 22);
            this.tsEditorTactics.Text = "公式编辑";
            this.tsEditorTactics.Click += new System.EventHandler(this.tsEditorTactics_Click);
            // 
            // tsSetTactics
            // 
            this.tsSetTactics.Name = "tsSetTactics";
            this.tsSetTactics.Size = new System.Drawing.Size(196, 22);
            this.tsSetTactics.Text = "公式应用设置";
            this.tsSetTactics.Click += new System.EventHandler(this.tsSetTactics_Click);
            // 
            // tsBatchSetTactics
            // 
            this.tsBatchSetTactics.Name = "tsBatchSetTactics";
            this.tsBatchSetTactics.Size = new System.Drawing.Size(196, 22);
            this.tsBatchSetTactics.Text = "公式批量应用";
            this.tsBatchSetTactics.Click += new System.EventHandler(this.tsBatchSetTactics_Click);
            // 
            // tsTacticArgCopy
            // 
            this.tsTacticArgCopy.Name = "tsTacticArgCopy";
            this.tsTacticArgCopy.Size = new System.Drawing.Size(196, 22);
            this.tsTacticArgCopy.Text = "公式参数复制";
            this.tsTacticArgCopy.Click += new System.EventHandler(this.tsTacticArgCopy_Click);
            // 
            // tsmiParamDynamicChange
            // 
            this.tsmiParamDynamicChange.Name = "tsmiParamDynamicChange";
            this.tsmiParamDynamicChange.Size = new System.Drawing.Size(196, 22);
            this.tsmiParamDynamicChange.Text = "参数动态修改";
            this.tsmiParamDynamicChange.Click += new System.EventHandler(this.tsmiParamDynamicChange_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(193, 6);
            // 
            // tsCopyAccountRates
            // 
            this.tsCopyAccountRates.Name = "tsCopyAccountRates";
            this.tsCopyAccountRates.Size = new System.Drawing.Size(196, 22);
            this.tsCopyAccountRates.Text = "头寸复制";
            this.tsCopyAccountRates.Click += new System.EventHandler(this.tsCopyAccountRates_Click);
            // 
            // tsTacticTradeSetting
            // 
            this.tsTacticTradeSetting.Name = "tsTacticTradeSetting";
            this.tsTacticTradeSetting.Size = new System.Drawing.Size(196, 22);
            this.tsTacticTradeSetting.Text = "头寸管理";
            this.tsTacticTradeSetting.Click += new System.EventHandler(this.tsTacticTradeSetting_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(193, 6);
            // 
            // tsRename
            // 
            this.tsRename.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGroupRename,
            this.tsUnitRename});
            this.tsRename.Name = "tsRename";
            this.tsRename.Size = new System.Drawing.Size(196, 22);
            this.tsRename.Text = "重命名";
            // 
            // tsGroupRename
            // 
            this.tsGroupRename.Name = "tsGroupRename";
            this.tsGroupRename.Size = new System.Drawing.Size(136, 22);
            this.tsGroupRename.Text = "组名";
            this.tsGroupRename.Click += new System.EventHandler(this.tsGroupRename_Click);
            // 
            // tsUnitRename
            // 
            this.tsUnitRename.Name = "tsUnitRename";
            this.tsUnitRename.Size = new System.Drawing.Size(136, 22);
            this.tsUnitRename.Text = "策略单元名";
            this.tsUnitRename.Click += new System.EventHandler(this.tsUnitRename_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(193, 6);
            // 
            // tsBatchInsertOptimizeTask
            // 
            this.tsBatchInsertOptimizeTask.Name = "tsBatchInsertOptimizeTask";
            this.tsBatchInsertOptimizeTask.Size = new System.Drawing.Size(196, 22);
            this.tsBatchInsertOptimizeTask.Text = "新建优化任务";
            this.tsBatchInsertOptimizeTask.Click += new System.EventHandler(this.tsBatchInsertOptimizeTask_Click);
            // 
            // tsAppendTimerOptimizeTask
            // 
            this.tsAppendTimerOptimizeTask.Name = "tsAppendTimerOptimizeTask";
            this.tsAppendTimerOptimizeTask.Size = new System.Drawing.Size(196, 22);
            this.tsAppendTimerOptimizeTask.Text = "新建定时优化";
            this.tsAppendTimerOptimizeTask.Click += new System.EventHandler(this.tsAppendTimerOptimizeTask_Click);
            // 
            // tsShowKChart
            // 
            this.tsShowKChart.Name = "tsShowKChart";
            this.tsShowKChart.Size = new System.Drawing.Size(196, 22);
            this.tsShowKChart.Text = "打开K线";
            this.tsShowKChart.Click += new System.EventHandler(this.tsShowKChart_Click);
            // 
            // tsLayerDetailData
            // 
            this.tsLayerDetailData.Name = "tsLayerDetailData";
            this.tsLayerDetailData.Size = new System.Drawing.Size(196, 22);
            this.tsLayerDetailData.Text = "图层详细数据";
            this.tsLayerDetailData.Click += new System.EventHandler(this.tsLayerDetailData_Click);
            // 
            // tsExportCapital
            // 
            this.tsExportCapital.Name = "tsExportCapital";
            this.tsExportCapital.Size = new System.Drawing.Size(196, 22);
            this.tsExportCapital.Text = "导出单元资金";
            this.tsExportCapital.Click += new System.EventHandler(this.tsExportCapital_Click);
            // 
            // tsProfitTest
            // 
            this.tsProfitTest.Name = "tsProfitTest";
            this.tsProfitTest.Size = new System.Drawing.Size(196, 22);
            this.tsProfitTest.Text = "打开策略报告";
            this.tsProfitTest.Click += new System.EventHandler(this.tsProfitTest_Click);
            // 
            // tsAdd2PortfolioReport
            // 
            this.tsAdd2PortfolioReport.Name = "tsAdd2PortfolioReport";
            this.tsAdd2PortfolioReport.Size = new System.Drawing.Size(196, 22);
            this.tsAdd2PortfolioReport.Text = "添加到投资分析";
            // 
            // tsAdd2CapitalCurve
            // 
            this.tsAdd2CapitalCurve.Name = "tsAdd2CapitalCurve";
            this.tsAdd2CapitalCurve.Size = new System.Drawing.Size(196, 22);
            this.tsAdd2CapitalCurve.Text = "添加到实时资金曲线";
            this.tsAdd2CapitalCurve.Click += new System.EventHandler(this.tsAdd2CapitalCurve_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(193, 6);
            // 
            // tsOrder
            // 
            this.tsOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsQuickOrder,
            this.tsTrader});
            this.tsOrder.Name = "tsOrder";
            this.tsOrder.Size = new System.Drawing.Size(196, 22);
            this.tsOrder.Text = "下单";
            // 
            // tsQuickOrder
            // 
            this.tsQuickOrder.Name = "tsQuickOrder";
            this.tsQuickOrder.Size = new System.Drawing.Size(124, 22);
            this.tsQuickOrder.Text = "快速下单";
            this.tsQuickOrder.Click += new System.EventHandler(this.tsQuickOrder_Click);
            // 
            // tsTrader
            // 
            this.tsTrader.Name = "tsTrader";
            this.tsTrader.Size = new System.Drawing.Size(124, 22);
            this.tsTrader.Text = "交易师";
            this.tsTrader.Click += new System.EventHandler(this.tsTrader_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(193, 6);
            // 
            // tsAppendToCustomQuote
            // 
            this.tsAppendToCustomQuote.Name = "tsAppendToCustomQuote";
            this.tsAppendToCustomQuote.Size = new System.Drawing.Size(196, 22);
            this.tsAppendToCustomQuote.Text = "添加到自选";
            this.tsAppendToCustomQuote.Click += new System.EventHandler(this.tsAppendToCustomQuote_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(193, 6);
            // 
            // tsColumnEditor
            // 
            this.tsColumnEditor.Name = "tsColumnEditor";
            this.tsColumnEditor.Size = new System.Drawing.Size(196, 22);
            this.tsColumnEditor.Text = global::BriviVik.Modules.TradeUnit.Properties.Resources.ColumnEditorCaptionString;
            this.tsColumnEditor.Click += new System.EventHandler(this.tsColumnEditor_Click);
            // 
            // tsMulOrder
            // 
            this.tsMulOrder.Name = "tsMulOrder";
            this.tsMulOrder.Size = new System.Drawing.Size(124, 22);
            this.tsMulOrder.Text = "批量下单";
            this.tsMulOrder.Click += new System.EventHandler(this.tsMulOrder_Click);
            // 
            // TradeUnitView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TradeUnitView";
            this.Size = new System.Drawing.Size(1705, 456);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.plContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.cmMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
