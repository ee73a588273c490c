namespace BriviVik.Modules.TradeUnit.Views
{
    partial class StrategyResearchDataUC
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StrategyResearchDataUC));
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barRealTime = new DevExpress.XtraBars.Bar();
            this.barIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miReloadTactic = new DevExpress.XtraBars.BarButtonItem();
            this.miRunTasks = new DevExpress.XtraBars.BarButtonItem();
            this.miParallelTasks = new DevExpress.XtraBars.BarButtonItem();
            this.miOverTasks = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchNewResearchUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miCloseResearchUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miImportTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miExportTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miSetDataSource = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miSetTactics = new DevExpress.XtraBars.BarButtonItem();
            this.miGoodsSwitch = new DevExpress.XtraBars.BarButtonItem();
            this.miSyncKLine = new DevExpress.XtraBars.BarButtonItem();
            this.miTaskSetting = new DevExpress.XtraBars.BarButtonItem();
            this.barBtOptimizeThreadSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miOpenReport = new DevExpress.XtraBars.BarButtonItem();
            this.miOpenMultiReport = new DevExpress.XtraBars.BarButtonItem();
            this.miArgOptCopy = new DevExpress.XtraBars.BarButtonItem();
            this.miGroupRename = new DevExpress.XtraBars.BarButtonItem();
            this.miUnitRename = new DevExpress.XtraBars.BarButtonItem();
            this.miMoveUpTask = new DevExpress.XtraBars.BarButtonItem();
            this.miMoveDownTask = new DevExpress.XtraBars.BarButtonItem();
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
            this.colGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnitName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTacticDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsAbbr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTermDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCodeType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colStartTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colEndTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBarCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTargetDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTaskStateDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colTotalNum = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colElapsedDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colLeaveDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colCreateTimeDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDetail = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imgMain = new System.Windows.Forms.ImageList(this.components);
            this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsSaveAsDefaultSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRestoreDefaultSort = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMoveUpTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMoveDownTask = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchNewResearchUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCloseResearchUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsImportTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExportOptimizeUnits = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsRunTasks = new System.Windows.Forms.ToolStripMenuItem();
            this.tsParallelTasks = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOverTasks = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAppendSubGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGoodsSwitch = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsClearDatas = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRestoreCategorySetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSyncByMainRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsEditorTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsReloadTactic = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsResetTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsTaskSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsArgOptCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOptimizeThreadSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsResetTargetTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOptimizeParamClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSplitOptimizeTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchInsertOptimizeTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSyncKLine = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOpenMultiReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCombiRpt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSameTacticCombination = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCrossCombination = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdd2PortfolioReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGroupRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUnitRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddToCustQuote = new System.Windows.Forms.ToolStripMenuItem();
            this.tsApplyUnitChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipSpace = new DevExpress.Utils.ToolTipController(this.components);
            this.tsmiMoveBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMoveTop = new System.Windows.Forms.ToolStripMenuItem();
            this.miMoveTopTask = new DevExpress.XtraBars.BarButtonItem();
            this.miMoveBottomTask = new DevExpress.XtraBars.BarButtonItem();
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
            this.miGoodsSwitch,
            this.miGroupRename,
            this.miUnitRename,
            this.miOpenReport,
            this.miOpenMultiReport,
            this.miBatchNewResearchUnit,
            this.miCloseResearchUnit,
            this.miSetDataSource,
            this.miSetTactics,
            this.miArgOptCopy,
            this.miImportTradeUnit,
            this.miExportTradeUnit,
            this.miReloadTactic,
            this.miRunTasks,
            this.miBatchSetting,
            this.miSyncKLine,
            this.miParallelTasks,
            this.miOverTasks,
            this.miMoveUpTask,
            this.miMoveDownTask,
            this.miTaskSetting,
            this.barButtonMax,
            this.miProcName,
            this.miProgress,
            this.barBtOptimizeThreadSetting,
            this.miMoveTopTask,
            this.miMoveBottomTask});
            this.barManager.MaxItemId = 32;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.miReloadTactic),
            new DevExpress.XtraBars.LinkPersistInfo(this.miRunTasks, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miParallelTasks),
            new DevExpress.XtraBars.LinkPersistInfo(this.miOverTasks),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchNewResearchUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCloseResearchUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miImportTradeUnit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miExportTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSetDataSource, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSetTactics),
            new DevExpress.XtraBars.LinkPersistInfo(this.miGoodsSwitch),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSyncKLine, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTaskSetting, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtOptimizeThreadSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miOpenReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.miOpenMultiReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.miArgOptCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miGroupRename, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miUnitRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.miMoveUpTask, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miMoveDownTask),
            new DevExpress.XtraBars.LinkPersistInfo(this.miMoveTopTask),
            new DevExpress.XtraBars.LinkPersistInfo(this.miMoveBottomTask)});
            this.barRealTime.OptionsBar.AllowQuickCustomization = false;
            this.barRealTime.OptionsBar.DisableClose = true;
            this.barRealTime.OptionsBar.DrawBorder = false;
            this.barRealTime.OptionsBar.DrawDragBorder = false;
            this.barRealTime.OptionsBar.RotateWhenVertical = false;
            this.barRealTime.Text = "Main menu";
            // 
            // barIcon
            // 
            this.barIcon.Caption = "策略研究";
            this.barIcon.Id = 0;
            this.barIcon.Name = "barIcon";
            this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barIcon.Size = new System.Drawing.Size(0, 20);
            // 
            // miReloadTactic
            // 
            this.miReloadTactic.Caption = "公式重新加载";
            this.miReloadTactic.Hint = "公式重新加载";
            this.miReloadTactic.Id = 16;
            this.miReloadTactic.Name = "miReloadTactic";
            this.miReloadTactic.Size = new System.Drawing.Size(0, 20);
            this.miReloadTactic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miReloadTactic_ItemClick);
            // 
            // miRunTasks
            // 
            this.miRunTasks.Caption = "运行选中任务";
            this.miRunTasks.Hint = "运行选中任务";
            this.miRunTasks.Id = 17;
            this.miRunTasks.Name = "miRunTasks";
            this.miRunTasks.Size = new System.Drawing.Size(0, 20);
            this.miRunTasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miRunTasks_ItemClick);
            // 
            // miParallelTasks
            // 
            this.miParallelTasks.Caption = "并行运行选中任务";
            this.miParallelTasks.Hint = "并行运行选中任务";
            this.miParallelTasks.Id = 20;
            this.miParallelTasks.Name = "miParallelTasks";
            this.miParallelTasks.Size = new System.Drawing.Size(0, 20);
            this.miParallelTasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miParallelTasks_ItemClick);
            // 
            // miOverTasks
            // 
            this.miOverTasks.Caption = "终止选中任务";
            this.miOverTasks.Hint = "终止选中任务";
            this.miOverTasks.Id = 21;
            this.miOverTasks.Name = "miOverTasks";
            this.miOverTasks.Size = new System.Drawing.Size(0, 20);
            this.miOverTasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miOverTasks_ItemClick);
            // 
            // miBatchNewResearchUnit
            // 
            this.miBatchNewResearchUnit.Caption = "新建单元";
            this.miBatchNewResearchUnit.Hint = "新建单元";
            this.miBatchNewResearchUnit.Id = 9;
            this.miBatchNewResearchUnit.Name = "miBatchNewResearchUnit";
            this.miBatchNewResearchUnit.Size = new System.Drawing.Size(0, 20);
            this.miBatchNewResearchUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchNewResearchUnit_ItemClick);
            // 
            // miCloseResearchUnit
            // 
            this.miCloseResearchUnit.Caption = "删除单元";
            this.miCloseResearchUnit.Hint = "删除单元";
            this.miCloseResearchUnit.Id = 10;
            this.miCloseResearchUnit.Name = "miCloseResearchUnit";
            this.miCloseResearchUnit.Size = new System.Drawing.Size(0, 20);
            this.miCloseResearchUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCloseResearchUnit_ItemClick);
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
            // miGoodsSwitch
            // 
            this.miGoodsSwitch.Caption = "切换商品";
            this.miGoodsSwitch.Hint = "切换商品";
            this.miGoodsSwitch.Id = 4;
            this.miGoodsSwitch.Name = "miGoodsSwitch";
            this.miGoodsSwitch.Size = new System.Drawing.Size(0, 20);
            this.miGoodsSwitch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miGoodsSwitch_ItemClick);
            // 
            // miSyncKLine
            // 
            this.miSyncKLine.Caption = "打开K线";
            this.miSyncKLine.Hint = "打开K线";
            this.miSyncKLine.Id = 19;
            this.miSyncKLine.Name = "miSyncKLine";
            this.miSyncKLine.Size = new System.Drawing.Size(0, 20);
            this.miSyncKLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSyncKLine_ItemClick);
            // 
            // miTaskSetting
            // 
            this.miTaskSetting.Caption = "优化任务属性";
            this.miTaskSetting.Hint = "优化任务属性";
            this.miTaskSetting.Id = 24;
            this.miTaskSetting.Name = "miTaskSetting";
            this.miTaskSetting.Size = new System.Drawing.Size(0, 20);
            this.miTaskSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTaskSetting_ItemClick);
            // 
            // barBtOptimizeThreadSetting
            // 
            this.barBtOptimizeThreadSetting.Caption = "优化线程设置";
            this.barBtOptimizeThreadSetting.Hint = "优化线程设置";
            this.barBtOptimizeThreadSetting.Id = 29;
            this.barBtOptimizeThreadSetting.Name = "barBtOptimizeThreadSetting";
            this.barBtOptimizeThreadSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtOptimizeThreadSetting_ItemClick);
            // 
            // miOpenReport
            // 
            this.miOpenReport.Caption = "优化任务结果";
            this.miOpenReport.Hint = "优化任务结果";
            this.miOpenReport.Id = 7;
            this.miOpenReport.Name = "miOpenReport";
            this.miOpenReport.Size = new System.Drawing.Size(0, 20);
            this.miOpenReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miOpenReport_ItemClick);
            // 
            // miOpenMultiReport
            // 
            this.miOpenMultiReport.Caption = "多任务组合报告";
            this.miOpenMultiReport.Hint = "多任务组合报告";
            this.miOpenMultiReport.Id = 8;
            this.miOpenMultiReport.Name = "miOpenMultiReport";
            this.miOpenMultiReport.Size = new System.Drawing.Size(0, 20);
            this.miOpenMultiReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miOpenMultiReport_ItemClick);
            // 
            // miArgOptCopy
            // 
            this.miArgOptCopy.Caption = "优化参数复制";
            this.miArgOptCopy.Hint = "优化参数复制";
            this.miArgOptCopy.Id = 13;
            this.miArgOptCopy.Name = "miArgOptCopy";
            this.miArgOptCopy.Size = new System.Drawing.Size(0, 20);
            this.miArgOptCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miArgOptCopy_ItemClick);
            // 
            // miGroupRename
            // 
            this.miGroupRename.Caption = "组名重命名";
            this.miGroupRename.Hint = "组名重命名";
            this.miGroupRename.Id = 5;
            this.miGroupRename.Name = "miGroupRename";
            this.miGroupRename.Size = new System.Drawing.Size(0, 20);
            this.miGroupRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miGroupRename_ItemClick);
            // 
            // miUnitRename
            // 
            this.miUnitRename.Caption = "单元重命名";
            this.miUnitRename.Hint = "单元重命名";
            this.miUnitRename.Id = 6;
            this.miUnitRename.Name = "miUnitRename";
            this.miUnitRename.Size = new System.Drawing.Size(0, 20);
            this.miUnitRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miUnitRename_ItemClick);
            // 
            // miMoveUpTask
            // 
            this.miMoveUpTask.Caption = "上移";
            this.miMoveUpTask.Hint = "上移";
            this.miMoveUpTask.Id = 22;
            this.miMoveUpTask.Name = "miMoveUpTask";
            this.miMoveUpTask.Size = new System.Drawing.Size(0, 20);
            this.miMoveUpTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miMoveUpTask_ItemClick);
            // 
            // miMoveDownTask
            // 
            this.miMoveDownTask.ActAsDropDown = true;
            this.miMoveDownTask.Caption = "下移";
            this.miMoveDownTask.Hint = "下移";
            this.miMoveDownTask.Id = 23;
            this.miMoveDownTask.Name = "miMoveDownTask";
            this.miMoveDownTask.Size = new System.Drawing.Size(0, 20);
            this.miMoveDownTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miMoveDownTask_ItemClick);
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
            this.barRight.Visible = false;
            // 
            // barButtonMax
            // 
            this.barButtonMax.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonMax.Caption = "barButtonItem1";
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
            this.miProgress.Caption = "barEditItem2";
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
            this.barDockControlTop.Size = new System.Drawing.Size(2813, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 425);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(2813, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 396);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(2813, 29);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 396);
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.label1);
            this.plContent.Controls.Add(this.tlSpace);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 29);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(2813, 396);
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
            this.label1.Size = new System.Drawing.Size(2813, 1);
            this.label1.TabIndex = 1;
            // 
            // tlSpace
            // 
            this.tlSpace.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSeq,
            this.colGroupName,
            this.colUnitName,
            this.colTacticDesc,
            this.colGoodsCode,
            this.colGoodsAbbr,
            this.colTermDesc,
            this.colGoodsCodeType,
            this.colStartTime,
            this.colEndTime,
            this.colBarCount,
            this.colTargetDesc,
            this.colTaskStateDesc,
            this.colTotalNum,
            this.colElapsedDesc,
            this.colLeaveDesc,
            this.colCreateTimeDesc,
            this.colDetail});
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
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(2813, 396);
            this.tlSpace.TabIndex = 0;
            this.tlSpace.ToolTipController = this.toolTipSpace;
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
            this.colSeq.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colSeq.Visible = true;
            this.colSeq.VisibleIndex = 0;
            this.colSeq.Width = 70;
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
            this.colGroupName.VisibleIndex = 1;
            this.colGroupName.Width = 70;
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
            this.colUnitName.VisibleIndex = 2;
            this.colUnitName.Width = 80;
            // 
            // colTacticDesc
            // 
            this.colTacticDesc.Caption = "公式";
            this.colTacticDesc.FieldName = "TacticDesc";
            this.colTacticDesc.Name = "colTacticDesc";
            this.colTacticDesc.OptionsColumn.AllowEdit = false;
            this.colTacticDesc.OptionsColumn.AllowMove = false;
            this.colTacticDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colTacticDesc.Visible = true;
            this.colTacticDesc.VisibleIndex = 3;
            this.colTacticDesc.Width = 120;
            // 
            // colGoodsCode
            // 
            this.colGoodsCode.Caption = "代码";
            this.colGoodsCode.FieldName = "GoodsCode";
            this.colGoodsCode.Name = "colGoodsCode";
            this.colGoodsCode.OptionsColumn.AllowEdit = false;
            this.colGoodsCode.OptionsColumn.AllowMove = false;
            this.colGoodsCode.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsCode.Visible = true;
            this.colGoodsCode.VisibleIndex = 4;
            this.colGoodsCode.Width = 90;
            // 
            // colGoodsAbbr
            // 
            this.colGoodsAbbr.Caption = "名称";
            this.colGoodsAbbr.FieldName = "GoodsAbbr";
            this.colGoodsAbbr.Name = "colGoodsAbbr";
            this.colGoodsAbbr.OptionsColumn.AllowEdit = false;
            this.colGoodsAbbr.OptionsColumn.AllowMove = false;
            this.colGoodsAbbr.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsAbbr.Visible = true;
            this.colGoodsAbbr.VisibleIndex = 5;
            this.colGoodsAbbr.Width = 90;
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
            this.colTermDesc.VisibleIndex = 6;
            this.colTermDesc.Width = 50;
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
            this.colGoodsCodeType.VisibleIndex = 7;
            this.colGoodsCodeType.Width = 80;
            // 
            // colStartTime
            // 
            this.colStartTime.Caption = "起始日期";
            this.colStartTime.FieldName = "StartTime";
            this.colStartTime.Name = "colStartTime";
            this.colStartTime.OptionsColumn.AllowEdit = false;
            this.colStartTime.OptionsColumn.AllowMove = false;
            this.colStartTime.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colStartTime.Visible = true;
            this.colStartTime.VisibleIndex = 8;
            this.colStartTime.Width = 130;
            // 
            // colEndTime
            // 
            this.colEndTime.Caption = "结束日期";
            this.colEndTime.FieldName = "EndTime";
            this.colEndTime.Name = "colEndTime";
            this.colEndTime.OptionsColumn.AllowEdit = false;
            this.colEndTime.OptionsColumn.AllowMove = false;
            this.colEndTime.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colEndTime.Visible = true;
            this.colEndTime.VisibleIndex = 9;
            this.colEndTime.Width = 130;
            // 
            // colBarCount
            // 
            this.colBarCount.AppearanceCell.Options.UseTextOptions = true;
            this.colBarCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colBarCount.Caption = "bar数";
            this.colBarCount.FieldName = "BarCount";
            this.colBarCount.Name = "colBarCount";
            this.colBarCount.OptionsColumn.AllowEdit = false;
            this.colBarCount.OptionsColumn.AllowMove = false;
            this.colBarCount.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colBarCount.Visible = true;
            this.colBarCount.VisibleIndex = 10;
            this.colBarCount.Width = 100;
            // 
            // colTargetDesc
            // 
            this.colTargetDesc.Caption = "策略目标";
            this.colTargetDesc.FieldName = "TargetDesc";
            this.colTargetDesc.Name = "colTargetDesc";
            this.colTargetDesc.OptionsColumn.AllowEdit = false;
            this.colTargetDesc.OptionsColumn.AllowMove = false;
            this.colTargetDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colTargetDesc.Visible = true;
            this.colTargetDesc.VisibleIndex = 11;
            this.colTargetDesc.Width = 100;
            // 
            // colTaskStateDesc
            // 
            this.colTaskStateDesc.Caption = "运行状态";
            this.colTaskStateDesc.FieldName = "TaskStateDesc";
            this.colTaskStateDesc.Name = "colTaskStateDesc";
            this.colTaskStateDesc.OptionsColumn.AllowEdit = false;
            this.colTaskStateDesc.OptionsColumn.AllowMove = false;
            this.colTaskStateDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colTaskStateDesc.Visible = true;
            this.colTaskStateDesc.VisibleIndex = 12;
            this.colTaskStateDesc.Width = 100;
            // 
            // colTotalNum
            // 
            this.colTotalNum.AppearanceCell.Options.UseTextOptions = true;
            this.colTotalNum.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTotalNum.Caption = "运行次数";
            this.colTotalNum.FieldName = "TotalNum";
            this.colTotalNum.Format.FormatString = "N0";
            this.colTotalNum.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTotalNum.Name = "colTotalNum";
            this.colTotalNum.OptionsColumn.AllowEdit = false;
            this.colTotalNum.OptionsColumn.AllowMove = false;
            this.colTotalNum.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Bound;
            this.colTotalNum.Visible = true;
            this.colTotalNum.VisibleIndex = 13;
            this.colTotalNum.Width = 80;
            // 
            // colElapsedDesc
            // 
            this.colElapsedDesc.Caption = "已用时间";
            this.colElapsedDesc.FieldName = "ElapsedDesc";
            this.colElapsedDesc.Name = "colElapsedDesc";
            this.colElapsedDesc.OptionsColumn.AllowEdit = false;
            this.colElapsedDesc.OptionsColumn.AllowMove = false;
            this.colElapsedDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colElapsedDesc.Visible = true;
            this.colElapsedDesc.VisibleIndex = 14;
            this.colElapsedDesc.Width = 70;
            // 
            // colLeaveDesc
            // 
            this.colLeaveDesc.Caption = "剩余时间";
            this.colLeaveDesc.FieldName = "LeaveDesc";
            this.colLeaveDesc.Format.FormatString = "P2";
            this.colLeaveDesc.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colLeaveDesc.Name = "colLeaveDesc";
            this.colLeaveDesc.OptionsColumn.AllowEdit = false;
            this.colLeaveDesc.OptionsColumn.AllowMove = false;
            this.colLeaveDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colLeaveDesc.Visible = true;
            this.colLeaveDesc.VisibleIndex = 15;
            this.colLeaveDesc.Width = 80;
            // 
            // colCreateTimeDesc
            // 
            this.colCreateTimeDesc.Caption = "创建时间";
            this.colCreateTimeDesc.FieldName = "CreateTimeDesc";
            this.colCreateTimeDesc.Name = "colCreateTimeDesc";
            this.colCreateTimeDesc.OptionsColumn.AllowEdit = false;
            this.colCreateTimeDesc.OptionsColumn.AllowMove = false;
            this.colCreateTimeDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colCreateTimeDesc.Visible = true;
            this.colCreateTimeDesc.VisibleIndex = 16;
            this.colCreateTimeDesc.Width = 130;
            // 
            // colDetail
            // 
            this.colDetail.Caption = "详情";
            this.colDetail.FieldName = "Detail";
            this.colDetail.Name = "colDetail";
            this.colDetail.OptionsColumn.AllowEdit = false;
            this.colDetail.OptionsColumn.AllowMove = false;
            this.colDetail.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colDetail.Visible = true;
            this.colDetail.VisibleIndex = 17;
            this.colDetail.Width = 130;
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
            this.tsMoveUpTask,
            this.tsMoveDownTask,
            this.tsmiMoveTop,
            this.tsmiMoveBottom,
            this.toolStripSeparator2,
            this.tsTradeUnit,
            this.toolStripSeparator4,
            this.tsDataSource,
            this.toolStripSeparator3,
            this.tsClearDatas,
            this.tsBatchSetting,
            this.tsRestoreCategorySetting,
            this.tsSyncByMainRange,
            this.toolStripSeparator5,
            this.tsEditorTactics,
            this.tsReloadTactic,
            this.tsSetTactics,
            this.tsBatchSetTactics,
            this.tsResetTactics,
            this.toolStripSeparator6,
            this.tsTaskSetting,
            this.tsArgOptCopy,
            this.tsOptimizeThreadSetting,
            this.tsResetTargetTemplate,
            this.tsOptimizeParamClose,
            this.toolStripSeparator7,
            this.tsSplitOptimizeTask,
            this.tsBatchInsertOptimizeTask,
            this.tsSyncKLine,
            this.tsOpenMultiReport,
            this.tsCombiRpt,
            this.tsAdd2PortfolioReport,
            this.toolStripSeparator10,
            this.tsRename,
            this.toolStripSeparator8,
            this.tsAddToCustQuote,
            this.tsApplyUnitChart});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(221, 718);
            // 
            // tsSaveAsDefaultSort
            // 
            this.tsSaveAsDefaultSort.Name = "tsSaveAsDefaultSort";
            this.tsSaveAsDefaultSort.Size = new System.Drawing.Size(220, 22);
            this.tsSaveAsDefaultSort.Text = "保存为默认排序";
            this.tsSaveAsDefaultSort.Click += new System.EventHandler(this.tsSaveAsDefaultSort_Click);
            // 
            // tsRestoreDefaultSort
            // 
            this.tsRestoreDefaultSort.Name = "tsRestoreDefaultSort";
            this.tsRestoreDefaultSort.Size = new System.Drawing.Size(220, 22);
            this.tsRestoreDefaultSort.Text = "恢复默认排序";
            this.tsRestoreDefaultSort.Click += new System.EventHandler(this.tsRestoreDefaultSort_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(217, 6);
            // 
            // tsMoveUpTask
            // 
            this.tsMoveUpTask.Name = "tsMoveUpTask";
            this.tsMoveUpTask.Size = new System.Drawing.Size(220, 22);
            this.tsMoveUpTask.Text = "上移";
            this.tsMoveUpTask.Click += new System.EventHandler(this.tsMoveUpTask_Click);
            // 
            // tsMoveDownTask
            // 
            this.tsMoveDownTask.Name = "tsMoveDownTask";
            this.tsMoveDownTask.Size = new System.Drawing.Size(220, 22);
            this.tsMoveDownTask.Text = "下移";
            this.tsMoveDownTask.Click += new System.EventHandler(this.tsMoveDownTask_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(217, 6);
            // 
            // tsTradeUnit
            // 
            this.tsTradeUnit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBatchNewResearchUnit,
            this.tsCloseResearchUnit,
            this.toolStripSeparator9,
            this.tsImportTradeUnit,
            this.tsExportTradeUnit,
            this.tsmiExportOptimizeUnits,
            this.toolStripSeparator11,
            this.tsRunTasks,
            this.tsParallelTasks,
            this.tsOverTasks});
            this.tsTradeUnit.Name = "tsTradeUnit";
            this.tsTradeUnit.Size = new System.Drawing.Size(220, 22);
            this.tsTradeUnit.Text = "策略单元";
            // 
            // tsBatchNewResearchUnit
            // 
            this.tsBatchNewResearchUnit.Name = "tsBatchNewResearchUnit";
            this.tsBatchNewResearchUnit.Size = new System.Drawing.Size(182, 22);
            this.tsBatchNewResearchUnit.Text = "新建";
            this.tsBatchNewResearchUnit.Click += new System.EventHandler(this.tsBatchNewResearchUnit_Click);
            // 
            // tsCloseResearchUnit
            // 
            this.tsCloseResearchUnit.Name = "tsCloseResearchUnit";
            this.tsCloseResearchUnit.Size = new System.Drawing.Size(182, 22);
            this.tsCloseResearchUnit.Text = "删除选中";
            this.tsCloseResearchUnit.Click += new System.EventHandler(this.tsCloseResearchUnit_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(179, 6);
            // 
            // tsImportTradeUnit
            // 
            this.tsImportTradeUnit.Name = "tsImportTradeUnit";
            this.tsImportTradeUnit.Size = new System.Drawing.Size(182, 22);
            this.tsImportTradeUnit.Text = "导入";
            this.tsImportTradeUnit.Click += new System.EventHandler(this.tsImportTradeUnit_Click);
            // 
            // tsExportTradeUnit
            // 
            this.tsExportTradeUnit.Name = "tsExportTradeUnit";
            this.tsExportTradeUnit.Size = new System.Drawing.Size(182, 22);
            this.tsExportTradeUnit.Text = "导出";
            this.tsExportTradeUnit.Click += new System.EventHandler(this.tsExportTradeUnit_Click);
            // 
            // tsmiExportOptimizeUnits
            // 
            this.tsmiExportOptimizeUnits.Name = "tsmiExportOptimizeUnits";
            this.tsmiExportOptimizeUnits.Size = new System.Drawing.Size(182, 22);
            this.tsmiExportOptimizeUnits.Text = "导出前N个最优单元";
            this.tsmiExportOptimizeUnits.Click += new System.EventHandler(this.tsmiExportOptimizeUnits_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(179, 6);
            // 
            // tsRunTasks
            // 
            this.tsRunTasks.Name = "tsRunTasks";
            this.tsRunTasks.Size = new System.Drawing.Size(182, 22);
            this.tsRunTasks.Text = "运行";
            this.tsRunTasks.Click += new System.EventHandler(this.tsRunTasks_Click);
            // 
            // tsParallelTasks
            // 
            this.tsParallelTasks.Name = "tsParallelTasks";
            this.tsParallelTasks.Size = new System.Drawing.Size(182, 22);
            this.tsParallelTasks.Text = "并发运行";
            this.tsParallelTasks.Click += new System.EventHandler(this.tsParallelTasks_Click);
            // 
            // tsOverTasks
            // 
            this.tsOverTasks.Name = "tsOverTasks";
            this.tsOverTasks.Size = new System.Drawing.Size(182, 22);
            this.tsOverTasks.Text = "终止运行";
            this.tsOverTasks.Click += new System.EventHandler(this.tsOverTasks_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
            // 
            // tsDataSource
            // 
            this.tsDataSource.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAppendSubGoods,
            this.tsGoodsSwitch,
            this.tsDeleteDataSource,
            this.tsBatchSetDataSource});
            this.tsDataSource.Name = "tsDataSource";
            this.tsDataSource.Size = new System.Drawing.Size(220, 22);
            this.tsDataSource.Text = "数据源";
            // 
            // tsAppendSubGoods
            // 
            this.tsAppendSubGoods.Name = "tsAppendSubGoods";
            this.tsAppendSubGoods.Size = new System.Drawing.Size(124, 22);
            this.tsAppendSubGoods.Text = "添加商品";
            this.tsAppendSubGoods.Click += new System.EventHandler(this.tsAppendSubGoods_Click);
            // 
            // tsGoodsSwitch
            // 
            this.tsGoodsSwitch.Name = "tsGoodsSwitch";
            this.tsGoodsSwitch.Size = new System.Drawing.Size(124, 22);
            this.tsGoodsSwitch.Text = "切换商品";
            this.tsGoodsSwitch.Click += new System.EventHandler(this.tsGoodsSwitch_Click);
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
            // 
            // tsClearDatas
            // 
            this.tsClearDatas.Name = "tsClearDatas";
            this.tsClearDatas.Size = new System.Drawing.Size(220, 22);
            this.tsClearDatas.Text = "清空数据";
            this.tsClearDatas.Click += new System.EventHandler(this.tsClearDatas_Click);
            // 
            // tsBatchSetting
            // 
            this.tsBatchSetting.Name = "tsBatchSetting";
            this.tsBatchSetting.Size = new System.Drawing.Size(220, 22);
            this.tsBatchSetting.Text = "策略单元设置";
            this.tsBatchSetting.Click += new System.EventHandler(this.tsBatchSetting_Click);
            // 
            // tsRestoreCategorySetting
            // 
            this.tsRestoreCategorySetting.Name = "tsRestoreCategorySetting";
            this.tsRestoreCategorySetting.Size = new System.Drawing.Size(220, 22);
            this.tsRestoreCategorySetting.Text = "恢复品种交易设置";
            this.tsRestoreCategorySetting.Click += new System.EventHandler(this.tsRestoreCategorySetting_Click);
            // 
            // tsSyncByMainRange
            // 
            this.tsSyncByMainRange.Name = "tsSyncByMainRange";
            this.tsSyncByMainRange.Size = new System.Drawing.Size(220, 22);
            this.tsSyncByMainRange.Text = "同步为主商品数据范围";
            this.tsSyncByMainRange.Click += new System.EventHandler(this.tsSyncByMainRange_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(217, 6);
            // 
            // tsEditorTactics
            // 
            this.tsEditorTactics.Name = "tsEditorTactics";
            this.tsEditorTactics.Size = new System.Drawing.Size(220, 22);
            this.tsEditorTactics.Text = "公式编辑";
            this.tsEditorTactics.Click += new System.EventHandler(this.tsEditorTactics_Click);
            // 
            // tsReloadTactic
            // 
            this.tsReloadTactic.Name = "tsReloadTactic";
            this.tsReloadTactic.Size = new System.Drawing.Size(220, 22);
            this.tsReloadTactic.Text = "公式重新加载";
            this.tsReloadTactic.Click += new System.EventHandler(this.tsReloadTactic_Click);
            // 
            // tsSetTactics
            // 
            this.tsSetTactics.Name = "tsSetTactics";
            this.tsSetTactics.Size = new System.Drawing.Size(220, 22);
            this.tsSetTactics.Text = "公式应用设置";
            this.tsSetTactics.Click += new System.EventHandler(this.tsSetTactics_Click);
            // 
            // tsBatchSetTactics
            // 
            this.tsBatchSetTactics.Name = "tsBatchSetTactics";
            this.tsBatchSetTactics.Size = new System.Drawing.Size(220, 22);
            this.tsBatchSetTactics.Text = "公式批量应用";
            this.tsBatchSetTactics.Click += new System.EventHandler(this.tsBatchSetTactics_Click);
            // 
            // tsResetTactics
            // 
            this.tsResetTactics.Name = "tsResetTactics";
            this.tsResetTactics.Size = new System.Drawing.Size(220, 22);
            this.tsResetTactics.Text = "公式重置";
            this.tsResetTactics.Click += new System.EventHandler(this.tsResetTactics_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(217, 6);
            // 
            // tsTaskSetting
            // 
            this.tsTaskSetting.Name = "tsTaskSetting";
            this.tsTaskSetting.Size = new System.Drawing.Size(220, 22);
            this.tsTaskSetting.Text = "优化参数设置";
            this.tsTaskSetting.Click += new System.EventHandler(this.tsTaskSetting_Click);
            // 
            // tsArgOptCopy
            // 
            this.tsArgOptCopy.Name = "tsArgOptCopy";
            this.tsArgOptCopy.Size = new System.Drawing.Size(220, 22);
            this.tsArgOptCopy.Text = "优化参数复制";
            this.tsArgOptCopy.Click += new System.EventHandler(this.tsArgOptCopy_Click);
            // 
            // tsOptimizeThreadSetting
            // 
            this.tsOptimizeThreadSetting.Name = "tsOptimizeThreadSetting";
            this.tsOptimizeThreadSetting.Size = new System.Drawing.Size(220, 22);
            this.tsOptimizeThreadSetting.Text = "优化线程设置";
            this.tsOptimizeThreadSetting.Click += new System.EventHandler(this.tsOptimizeThreadSetting_Click);
            // 
            // tsResetTargetTemplate
            // 
            this.tsResetTargetTemplate.Name = "tsResetTargetTemplate";
            this.tsResetTargetTemplate.Size = new System.Drawing.Size(220, 22);
            this.tsResetTargetTemplate.Text = "重设目标和筛选";
            this.tsResetTargetTemplate.Click += new System.EventHandler(this.tsResetTargetTemplate_Click);
            // 
            // tsOptimizeParamClose
            // 
            this.tsOptimizeParamClose.Name = "tsOptimizeParamClose";
            this.tsOptimizeParamClose.Size = new System.Drawing.Size(220, 22);
            this.tsOptimizeParamClose.Text = "应用所选参数";
            this.tsOptimizeParamClose.Click += new System.EventHandler(this.tsOptimizeParamClose_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(217, 6);
            // 
            // tsSplitOptimizeTask
            // 
            this.tsSplitOptimizeTask.Name = "tsSplitOptimizeTask";
            this.tsSplitOptimizeTask.Size = new System.Drawing.Size(220, 22);
            this.tsSplitOptimizeTask.Text = "分段新建优化任务";
            this.tsSplitOptimizeTask.Click += new System.EventHandler(this.tsSplitOptimizeTask_Click);
            // 
            // tsBatchInsertOptimizeTask
            // 
            this.tsBatchInsertOptimizeTask.Name = "tsBatchInsertOptimizeTask";
            this.tsBatchInsertOptimizeTask.Size = new System.Drawing.Size(220, 22);
            this.tsBatchInsertOptimizeTask.Text = "新建优化任务";
            this.tsBatchInsertOptimizeTask.Click += new System.EventHandler(this.tsBatchInsertOptimizeTask_Click_1);
            // 
            // tsSyncKLine
            // 
            this.tsSyncKLine.Name = "tsSyncKLine";
            this.tsSyncKLine.Size = new System.Drawing.Size(220, 22);
            this.tsSyncKLine.Text = "打开K线";
            this.tsSyncKLine.Click += new System.EventHandler(this.tsSyncKLine_Click);
            // 
            // tsOpenMultiReport
            // 
            this.tsOpenMultiReport.Name = "tsOpenMultiReport";
            this.tsOpenMultiReport.Size = new System.Drawing.Size(220, 22);
            this.tsOpenMultiReport.Text = "打开策略报告";
            this.tsOpenMultiReport.Click += new System.EventHandler(this.tsOpenMultiReport_Click);
            // 
            // tsCombiRpt
            // 
            this.tsCombiRpt.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSameTacticCombination,
            this.tsCrossCombination});
            this.tsCombiRpt.Name = "tsCombiRpt";
            this.tsCombiRpt.Size = new System.Drawing.Size(220, 22);
            this.tsCombiRpt.Text = "策略组合优化报告";
            // 
            // tsSameTacticCombination
            // 
            this.tsSameTacticCombination.Name = "tsSameTacticCombination";
            this.tsSameTacticCombination.Size = new System.Drawing.Size(124, 22);
            this.tsSameTacticCombination.Text = "同参数组合";
            this.tsSameTacticCombination.Click += new System.EventHandler(this.tsSameTacticCombination_Click);
            // 
            // tsCrossCombination
            // 
            this.tsCrossCombination.Name = "tsCrossCombination";
            this.tsCrossCombination.Size = new System.Drawing.Size(124, 22);
            this.tsCrossCombination.Text = "交叉组合";
            this.tsCrossCombination.Click += new System.EventHandler(this.tsCrossCombination_Click);
            // 
            // tsAdd2PortfolioReport
            // 
            this.tsAdd2PortfolioReport.Name = "tsAdd2PortfolioReport";
            this.tsAdd2PortfolioReport.Size = new System.Drawing.Size(220, 22);
            this.tsAdd2PortfolioReport.Text = "添加到投资分析";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(217, 6);
            // 
            // tsRename
            // 
            this.tsRename.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGroupRename,
            this.tsUnitRename});
            this.tsRename.Name = "tsRename";
            this.tsRename.Size = new System.Drawing.Size(220, 22);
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
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(217, 6);
            // 
            // tsAddToCustQuote
            // 
            this.tsAddToCustQuote.Name = "tsAddToCustQuote";
            this.tsAddToCustQuote.Size = new System.Drawing.Size(220, 22);
            this.tsAddToCustQuote.Text = "添加到自选";
            this.tsAddToCustQuote.Click += new System.EventHandler(this.tsAddToCustQuote_Click);
            // 
            // tsApplyUnitChart
            // 
            this.tsApplyUnitChart.Name = "tsApplyUnitChart";
            this.tsApplyUnitChart.Size = new System.Drawing.Size(220, 22);
            this.tsApplyUnitChart.Text = "应用参数到图表和策略单元";
            this.tsApplyUnitChart.Click += new System.EventHandler(this.tsApplyUnitChart_Click);
            // 
            // toolTipSpace
            // 
            this.toolTipSpace.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipSpace_GetActiveObjectInfo);
            // 
            // tsmiMoveBottom
            // 
            this.tsmiMoveBottom.Name = "tsmiMoveBottom";
            this.tsmiMoveBottom.Size = new System.Drawing.Size(220, 22);
            this.tsmiMoveBottom.Text = "移动到底";
            this.tsmiMoveBottom.Click += new System.EventHandler(this.tsmiMoveBottom_Click);
            // 
            // tsmiMoveTop
            // 
            this.tsmiMoveTop.Name = "tsmiMoveTop";
            this.tsmiMoveTop.Size = new System.Drawing.Size(220, 22);
            this.tsmiMoveTop.Text = "移动到顶";
            this.tsmiMoveTop.Click += new System.EventHandler(this.tsmiMoveTop_Click);
            // 
            // miMoveTopTask
            // 
            this.miMoveTopTask.Caption = "移动到顶";
            this.miMoveTopTask.Hint = "移动到顶";
            this.miMoveTopTask.Id = 30;
            this.miMoveTopTask.Name = "miMoveTopTask";
            this.miMoveTopTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miMoveTopTask_ItemClick);
            // 
            // miMoveBottomTask
            // 
            this.miMoveBottomTask.Caption = "移动到底";
            this.miMoveBottomTask.Hint = "移动到底";
            this.miMoveBottomTask.Id = 31;
            this.miMoveBottomTask.Name = "miMoveBottomTask";
            this.miMoveBottomTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miMoveBottomTask_ItemClick);
            // 
            // StrategyResearchDataUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "StrategyResearchDataUC";
            this.Size = new System.Drawing.Size(2813, 454);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.plContent.ResumeLayout(false);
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
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colTermDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsCodeType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colStartTime;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnitName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colTacticDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsAbbr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colEndTime;
        private DevExpress.XtraBars.BarButtonItem miGoodsSwitch;
        private DevExpress.XtraBars.BarButtonItem miGroupRename;
        private DevExpress.XtraBars.BarButtonItem miUnitRename;
        private DevExpress.XtraBars.BarButtonItem miOpenReport;
        private DevExpress.XtraBars.BarButtonItem miOpenMultiReport;

        private DevExpress.XtraBars.BarButtonItem miBatchNewResearchUnit;
        private DevExpress.XtraBars.BarButtonItem miCloseResearchUnit;
        private DevExpress.XtraBars.BarButtonItem miSetDataSource;
        private DevExpress.XtraBars.BarButtonItem miSetTactics;
        private DevExpress.XtraBars.BarButtonItem miArgOptCopy;
        private DevExpress.XtraBars.BarButtonItem miImportTradeUnit;
        private DevExpress.XtraBars.BarButtonItem miExportTradeUnit;
        private DevExpress.XtraBars.BarButtonItem miReloadTactic;
        private DevExpress.XtraBars.BarButtonItem miRunTasks;
        private DevExpress.XtraBars.BarButtonItem miBatchSetting;
        private DevExpress.XtraBars.BarButtonItem miSyncKLine;
        private DevExpress.XtraBars.BarButtonItem miParallelTasks;
        private DevExpress.XtraBars.BarButtonItem miOverTasks;
        private DevExpress.XtraBars.BarButtonItem miMoveUpTask;
        private DevExpress.XtraBars.BarButtonItem miMoveDownTask;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colBarCount;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colTargetDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colTaskStateDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colTotalNum;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colElapsedDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLeaveDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCreateTimeDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDetail;
        private DevExpress.XtraBars.BarButtonItem miTaskSetting;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private System.Windows.Forms.ToolStripMenuItem tsSaveAsDefaultSort;
        private System.Windows.Forms.ToolStripMenuItem tsRestoreDefaultSort;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsBatchNewResearchUnit;
        private System.Windows.Forms.ToolStripMenuItem tsCloseResearchUnit;
        private System.Windows.Forms.ToolStripMenuItem tsRunTasks;
        private System.Windows.Forms.ToolStripMenuItem tsImportTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsExportTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsDataSource;
        private System.Windows.Forms.ToolStripMenuItem tsAppendSubGoods;
        private System.Windows.Forms.ToolStripMenuItem tsGoodsSwitch;
        private System.Windows.Forms.ToolStripMenuItem tsDeleteDataSource;
        private System.Windows.Forms.ToolStripMenuItem tsBatchSetDataSource;
        private System.Windows.Forms.ToolStripMenuItem tsBatchSetting;
        private System.Windows.Forms.ToolStripMenuItem tsRestoreCategorySetting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tsEditorTactics;
        private System.Windows.Forms.ToolStripMenuItem tsSetTactics;
        private System.Windows.Forms.ToolStripMenuItem tsBatchSetTactics;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem tsTaskSetting;
        private System.Windows.Forms.ToolStripMenuItem tsArgOptCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tsRename;
        private System.Windows.Forms.ToolStripMenuItem tsGroupRename;
        private System.Windows.Forms.ToolStripMenuItem tsUnitRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem tsResetTargetTemplate;
        private System.Windows.Forms.ToolStripMenuItem tsOptimizeParamClose;
        private System.Windows.Forms.ToolStripMenuItem tsSyncKLine;
        private System.Windows.Forms.ToolStripMenuItem tsSplitOptimizeTask;
        private System.Windows.Forms.ToolStripMenuItem tsBatchInsertOptimizeTask;
        private System.Windows.Forms.ToolStripMenuItem tsOpenMultiReport;
        private System.Windows.Forms.ToolStripMenuItem tsCombiRpt;
        private System.Windows.Forms.ToolStripMenuItem tsSameTacticCombination;
        private System.Windows.Forms.ToolStripMenuItem tsCrossCombination;
        private System.Windows.Forms.ImageList imgMain;
        private DevExpress.XtraBars.Bar barRight;
        private DevExpress.XtraBars.BarButtonItem barButtonMax;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarStaticItem miProcName;
        private DevExpress.XtraBars.BarEditItem miProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private System.Windows.Forms.ToolStripMenuItem tsMoveUpTask;
        private System.Windows.Forms.ToolStripMenuItem tsMoveDownTask;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsClearDatas;
        private System.Windows.Forms.ToolStripMenuItem tsReloadTactic;
        private System.Windows.Forms.ToolStripMenuItem tsResetTactics;
        private System.Windows.Forms.ToolStripMenuItem tsParallelTasks;
        private System.Windows.Forms.ToolStripMenuItem tsOverTasks;
        private DevExpress.Utils.ToolTipController toolTipSpace;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem tsAddToCustQuote;
        private System.Windows.Forms.ToolStripMenuItem tsSyncByMainRange;
        private DevExpress.XtraBars.BarButtonItem barBtOptimizeThreadSetting;
        private System.Windows.Forms.ToolStripMenuItem tsOptimizeThreadSetting;
        private System.Windows.Forms.ToolStripMenuItem tsApplyUnitChart;
        private System.Windows.Forms.ToolStripMenuItem tsAdd2PortfolioReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem tsmiExportOptimizeUnits;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem tsmiMoveTop;
        private System.Windows.Forms.ToolStripMenuItem tsmiMoveBottom;
        private DevExpress.XtraBars.BarButtonItem miMoveTopTask;
        private DevExpress.XtraBars.BarButtonItem miMoveBottomTask;
    }
}
