using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Common.Interface;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars.Docking;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 最大化按钮
        /// </summary>
        private BarButtonItem barButtonMax;
        /// <summary>
        /// 左侧条件菜单条
        /// </summary>
        private DevExpress.XtraBars.Bar barLogical;
        /// <summary>
        /// 逻辑图标
        /// </summary>
        private BarStaticItem barTacticIcon;
        /// <summary>
        /// 工具栏管理控件
        /// </summary>
        private BarManager barManager;
        /// <summary>
        /// 右侧部分的菜单栏
        /// </summary>
        private Bar barRight;
        /// <summary>
        /// 状态栏
        /// </summary>
        private Bar barStatus;
      
        /// <summary>
        /// 商品菜单栏
        /// </summary>
        private Bar barRealTime;
        /// <summary>
        /// 商品图标
        /// </summary>
        private BarStaticItem barGoodsIcon;
      
        /// <summary>
        /// 逻辑菜单
        /// </summary>
        private StandaloneBarDockControl toolLogical;
        /// <summary>
        /// 商品菜单
        /// </summary>
        private StandaloneBarDockControl toolGoods;
        /// <summary>
        /// 状态栏中进度提示
        /// </summary>
        private BarEditItem miProgress;

        private RepositoryItemProgressBar repositoryItemProgressBar1;
       
        private BarManagerCategory categoryRealTimeList;

        #region Private Fields

       
        /// <summary>
        /// Panel控件，面板
        /// </summary>
        private System.Windows.Forms.Panel plContent;
        /// <summary>
        /// 框架面板 商品上部和公式菜单
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl plMainContainer;
        /// <summary>
        /// 框架面板 逻辑菜单下部和输出
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl plOutContainer;
        private DevExpress.XtraGrid.Views.Grid.GridView viewOutput;
        /// <summary>
        /// 框架面板 商品和逻辑菜单左侧树控件和公式树控件
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl plDataSource;
        /// <summary>
        /// 商品业务树控件
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tlSpace;
        /// <summary>
        /// 公式业务树控件
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tlTactics;
        /// <summary>
        /// 商品树菜单
        /// </summary>
        private Bar barGoods;
        /// <summary>
        /// 最右侧菜单栏
        /// </summary>
        private StandaloneBarDockControl toolStatus;
        /// <summary>
        /// 商品菜单栏
        /// </summary>
        private Bar barOutput;
        /// <summary>
        /// 商品菜单
        /// </summary>
        private StandaloneBarDockControl toolOutPut;
        /// <summary>
        /// 公式菜单栏
        /// </summary>
        private Bar barTactics;
        /// <summary>
        /// 公式左菜单
        /// </summary>
        private StandaloneBarDockControl toolTactics;
        /// <summary>
        /// 菜单栏图标
        /// </summary>
        private BarManagerCategory categoryStatus;
        /// <summary>
        /// 条件栏图标
        /// </summary>
        private BarManagerCategory categoryLogical;
        /// <summary>
        /// 公式栏图标
        /// </summary>
        private BarManagerCategory categoryTactics;
        /// <summary>
        /// 公式图标
        /// </summary>
        private BarStaticItem barTacticsIcon;
        /// <summary>
        /// 输出结果图标
        /// </summary>
        private BarStaticItem barOutputIcon;
        /// <summary>
        /// 菜单栏图标
        /// </summary>
        private BarManagerCategory categoryGoods;
        #endregion Private Fields              
        private BarStaticItem miProcName;
        /// <summary>
        /// 导出到文件
        /// </summary>
        private BarButtonItem miExportToFile;
        private BarManagerCategory categoryOutput;
        /// <summary>
        /// 加入自选
        /// </summary>
        private BarButtonItem miAppendToCustom;
        /// <summary>
        /// 保存为板块
        /// </summary>
        private BarButtonItem miSaveAsPlate;

        /// <summary>
        /// 插入新的子商品
        /// </summary>
        private BarButtonItem miAppendSubGoods;
        /// <summary>
        /// 定时选股状态盒子
        /// </summary>
        private BarStaticItem miTimerStatusInfo;
        private BarButtonItem miLogicalSet;
        private BarButtonItem miDeleteGoods;
        private BarButtonItem miExportAsTradeUnit;
        /// <summary>
        /// 新增数据源
        /// </summary>
        private BarButtonItem miBatchNewTradeUnit;
        /// <summary>
        /// 创建分组
        /// </summary>
        private BarButtonItem miCreateGroup;
        /// <summary>
        /// 创建公式分组
        /// </summary>
        private BarButtonItem miCreateTacticsGroup;
        /// <summary>
        /// 删除公式分组
        /// </summary>
        private BarButtonItem miDeleteTacticsGroup;
        /// <summary>
        /// 新添加公式
        /// </summary>
        private BarButtonItem miAppendTacttic;
        /// <summary>
        /// 参数设置
        /// </summary>
        private BarButtonItem miParamSetting;
        /// <summary>
        /// 条件设置
        /// </summary>
        private BarButtonItem miTacticsCondition;
        /// <summary>
        /// 删除公式
        /// </summary>
        private BarButtonItem miDeleteTactic;
        /// <summary>
        /// 商品树 右键菜单
        /// </summary>
        private ContextMenuStrip cmMain;
        /// <summary>
        /// 创建菜单分组
        /// </summary>
        private ToolStripMenuItem tsCreateScreenGroup;
        /// <summary>
        /// 删除菜单分组
        /// </summary>
        private ToolStripMenuItem tsDeleteScreenGroup;
        /// <summary>
        /// 添加新交易单元
        /// </summary>
        private ToolStripMenuItem tsBatchNewTradeUnit;
        /// <summary>
        /// 插入新的子商品
        /// </summary>
        private ToolStripMenuItem tsAppendSubGoods;
        /// <summary>
        /// 公式树右键菜单
        /// </summary>
        private ContextMenuStrip cmTactics;
        /// <summary>
        /// 创建公式菜单分组
        /// </summary>
        private ToolStripMenuItem tsCreateTacticsGroup;
        /// <summary>
        /// 删除公式菜单分组
        /// </summary>
        private ToolStripMenuItem tsDeleteTacticsGroup;
        /// <summary>
        /// 添加新公式
        /// </summary>
        private ToolStripMenuItem tsAddTactics;
        /// <summary>
        /// 导出到文件
        /// </summary>
        private ToolStripMenuItem tsExportToFile;
        /// <summary>
        /// 添加到自选股
        /// </summary>
        private ToolStripMenuItem tsAddToCustomQuote;
        /// <summary>
        /// 保存为板块
        /// </summary>
        private ToolStripMenuItem tsSaveAsPlate;
        /// <summary>
        /// 删除公式
        /// </summary>
        private ToolStripMenuItem tsDeleteTactics;
        /// <summary>
        /// 参数修改
        /// </summary>
        private ToolStripMenuItem tsSetParams;
        /// <summary>
        /// 公式条件修改
        /// </summary>
        private ToolStripMenuItem tsSetConditions;
        /// <summary>
        /// 逻辑表达式文本编辑
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit edtTacticCode;
        /// <summary>
        /// 删除选中的条目
        /// </summary>
        private ToolStripMenuItem tsDeleteGoods;

        /// <summary>
        /// 删除数据源
        /// </summary>
        private BarButtonItem miCloseDataSource;

        /// <summary>
        /// 输出列表
        /// </summary>
        private GridControl gridOutput;
        private BarButtonItem miBatchSetting;
        private BarButtonItem miImportCommand;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsBatchSetting;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsImport;
        private ToolStripMenuItem tsDeleteDataSource;
        private ToolStripMenuItem tsExportAsTradeUnit;
        private ToolStripSeparator toolStripSeparator2;
        private ImageList imgMain;
        /// <summary>
        /// 执行选股
        /// </summary>
        private BarButtonItem miApplyScreenGoods;
        private BarButtonItem miTimeScreenGoods;
        private ToolStripMenuItem tsApplyScreenGoods;
        private ToolStripMenuItem tsTimeScreenGoods;
        /// <summary>
        /// 商品列表右键菜单
        /// </summary>
        private ContextMenuStrip cmOutput;
        /// <summary>
        /// 打标识
        /// </summary>
        private ToolStripMenuItem tsAppendMark;
        /// <summary>
        /// 加入打标识菜单
        /// </summary>
        private BarButtonItem barItemTagInOutput;
        /// <summary>
        /// 删除打标识菜单
        /// </summary>
        private BarButtonItem barItemTagOutOutput;
        /// <summary>
        /// 停止执行按钮
        /// </summary>
        private BarButtonItem miStop;
        /// <summary>
        /// 公式图标
        /// </summary>
        private BarStaticItem barItemCategoryTactics;
        /// <summary>
        /// 设置数据源分组
        /// </summary>
        private BarButtonItem miSetDataSource;
        /// <summary>
        /// 设置数据源分组
        /// </summary>
        private ToolStripMenuItem tsSetDataSoruceGroup;
        /// <summary>
        /// 快速下单
        /// </summary>
        private ToolStripMenuItem tsQuickOrder;
        private ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// 交易师
        /// </summary>
        private ToolStripMenuItem tsTrader;
        /// <summary>
        /// 批量下单
        /// </summary>
        private ToolStripMenuItem tsMulOrder;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsEditTactics;
        /// <summary>
        /// 工具栏停靠区域
        /// </summary>
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        #region Component Designer generated code       

        /// <summary>
        /// 必需的设计器支持 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraBars.Bar barLogical, barOutput, barTactics;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BriviVik.Modules.TradeUnit.Views.ScreenGoodsForm));
            this.barTacticIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miLogicalSet = new DevExpress.XtraBars.BarButtonItem();
            this.toolLogical = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barRealTime = new DevExpress.XtraBars.Bar();
            this.barGoodsIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miCreateGroup = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchNewTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miAppendSubGoods = new DevExpress.XtraBars.BarButtonItem();
            this.miCloseDataSource = new DevExpress.XtraBars.BarButtonItem();
            this.miBatchSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miImportCommand = new DevExpress.XtraBars.BarButtonItem();
            this.miExportAsTradeUnit = new DevExpress.XtraBars.BarButtonItem();
            this.miApplyScreenGoods = new DevExpress.XtraBars.BarButtonItem();
            this.miTimeScreenGoods = new DevExpress.XtraBars.BarButtonItem();
            this.miStop = new DevExpress.XtraBars.BarButtonItem();
            this.toolGoods = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barRight = new DevExpress.XtraBars.Bar();
            this.barButtonMax = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.miProcName = new DevExpress.XtraBars.BarStaticItem();
            this.miProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.miTimerStatusInfo = new DevExpress.XtraBars.BarStaticItem();
            this.barOutputIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miExportToFile = new DevExpress.XtraBars.BarButtonItem();
            this.miAppendToCustom = new DevExpress.XtraBars.BarButtonItem();
            this.miSaveAsPlate = new DevExpress.XtraBars.BarButtonItem();
            this.miDeleteGoods = new DevExpress.XtraBars.BarButtonItem();
            this.toolOutPut = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barTacticsIcon = new DevExpress.XtraBars.BarStaticItem();
            this.miCreateTacticsGroup = new DevExpress.XtraBars.BarButtonItem();
            this.miDeleteTacticsGroup = new DevExpress.XtraBars.BarButtonItem();
            this.miSetDataSource = new DevExpress.XtraBars.BarButtonItem();
            this.miAppendTacttic = new DevExpress.XtraBars.BarButtonItem();
            this.miParamSetting = new DevExpress.XtraBars.BarButtonItem();
            this.miTacticsCondition = new DevExpress.XtraBars.BarButtonItem();
            this.miDeleteTactic = new DevExpress.XtraBars.BarButtonItem();
            this.toolTactics = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.plContent = new System.Windows.Forms.Panel();
            this.plMainContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.plDataSource = new DevExpress.XtraEditors.SplitContainerControl();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.imgMain = new System.Windows.Forms.ImageList(this.components);
            this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsCreateScreenGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteScreenGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBatchNewTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAppendSubGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBatchSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportAsTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsApplyScreenGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTimeScreenGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.tlTactics = new DevExpress.XtraTreeList.TreeList();
            this.cmTactics = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCreateTacticsGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteTacticsGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetDataSoruceGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetParams = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetConditions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsEditTactics = new System.Windows.Forms.ToolStripMenuItem();
            this.plOutContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.edtTacticCode = new DevExpress.XtraEditors.MemoEdit();
            this.gridOutput = new DevExpress.XtraGrid.GridControl();
            this.cmOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsAppendMark = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddToCustomQuote = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSaveAsPlate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeleteGoods = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsQuickOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTrader = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMulOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.viewOutput = new DevExpress.XtraGrid.Views.Grid.GridView();
            barLogical = new DevExpress.XtraBars.Bar();
            barOutput = new DevExpress.XtraBars.Bar();
            barTactics = new DevExpress.XtraBars.Bar();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.plContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plMainContainer)).BeginInit();
            this.plMainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plDataSource)).BeginInit();
            this.plDataSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.cmMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlTactics)).BeginInit();
            this.cmTactics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plOutContainer)).BeginInit();
            this.plOutContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtTacticCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOutput)).BeginInit();
            this.cmOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewOutput)).BeginInit();
            this.SuspendLayout();
            barLogical.BarName = "barLogical";
            barLogical.DockCol = 0;
            barLogical.DockRow = 0;
            barLogical.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barLogical.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barTacticIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.miLogicalSet)});
            barLogical.OptionsBar.AllowQuickCustomization = false;
            barLogical.OptionsBar.DisableClose = true;
            barLogical.OptionsBar.DrawBorder = false;
            barLogical.OptionsBar.DrawDragBorder = false;
            barLogical.OptionsBar.RotateWhenVertical = false;
            barLogical.StandaloneBarDockControl = this.toolLogical;
            barLogical.Text = "逻辑表达式工具栏";
            // 
            // barTacticIcon
            // 
            this.barTacticIcon.Caption = "选股表达式";
            this.barTacticIcon.CategoryGuid = new System.Guid("02445a58-dc12-4b49-9ece-7f2cba54966b");
            this.barTacticIcon.Hint = "选股表达式";
            this.barTacticIcon.Id = 35;
            this.barTacticIcon.Name = "barTacticIcon";
            this.barTacticIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // miLogicalSet
            // 
            this.miLogicalSet.Caption = "逻辑设定";
            this.miLogicalSet.CategoryGuid = new System.Guid("02445a58-dc12-4b49-9ece-7f2cba54966b");
            this.miLogicalSet.Hint = "逻辑设定";
            this.miLogicalSet.Id = 45;
            this.miLogicalSet.Name = "miLogicalSet";
            this.miLogicalSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miLogicalSet_ItemClick);
            // 
            // toolLogical
            // 
            this.toolLogical.CausesValidation = false;
            this.toolLogical.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolLogical.Location = new System.Drawing.Point(0, 0);
            this.toolLogical.Manager = this.barManager;
            this.toolLogical.Margin = new System.Windows.Forms.Padding(2);
            this.toolLogical.Name = "toolLogical";
            this.toolLogical.Size = new System.Drawing.Size(317, 26);
            this.toolLogical.Text = "standaloneBarDockControl1";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barRealTime,
            this.barRight,
            this.barStatus,
            barLogical,
            barOutput,
            barTactics});
            this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Output", new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57")),
            new DevExpress.XtraBars.BarManagerCategory("Goods", new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad")),
            new DevExpress.XtraBars.BarManagerCategory("Logical", new System.Guid("02445a58-dc12-4b49-9ece-7f2cba54966b")),
            new DevExpress.XtraBars.BarManagerCategory("Status", new System.Guid("f61f7785-93b0-41cc-aad8-fbcd53f1d49a"))});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.toolLogical);
            this.barManager.DockControls.Add(this.toolOutPut);
            this.barManager.DockControls.Add(this.toolGoods);
            this.barManager.DockControls.Add(this.toolTactics);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barGoodsIcon,
            this.miCreateGroup,
            this.miBatchNewTradeUnit,
            this.barButtonMax,
            this.miProcName,
            this.miProgress,
            this.barTacticIcon,
            this.barOutputIcon,
            this.miExportToFile,
            this.miAppendToCustom,
            this.miSaveAsPlate,
            this.miAppendSubGoods,
            this.miTimerStatusInfo,
            this.miLogicalSet,
            this.miDeleteGoods,
            this.miCloseDataSource,
            this.miBatchSetting,
            this.miImportCommand,
            this.miExportAsTradeUnit,
            this.miCreateTacticsGroup,
            this.miDeleteTacticsGroup,
            this.miAppendTacttic,
            this.miParamSetting,
            this.miTacticsCondition,
            this.miDeleteTactic,
            this.miApplyScreenGoods,
            this.miTimeScreenGoods,
            this.miStop,
            this.barTacticsIcon,
            this.miSetDataSource});
            this.barManager.MaxItemId = 63;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            // 
            // barRealTime
            // 
            barRealTime.BarName = "Main menu";
            barRealTime.DockCol = 0;
            barRealTime.DockRow = 0;
            barRealTime.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barRealTime.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
            barRealTime.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barGoodsIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCreateGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchNewTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miAppendSubGoods),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCloseDataSource),
            new DevExpress.XtraBars.LinkPersistInfo(this.miBatchSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miImportCommand, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miExportAsTradeUnit),
            new DevExpress.XtraBars.LinkPersistInfo(this.miApplyScreenGoods, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTimeScreenGoods),
            new DevExpress.XtraBars.LinkPersistInfo(this.miStop)});
            barRealTime.OptionsBar.AllowQuickCustomization = false;
            barRealTime.OptionsBar.DisableClose = true;
            barRealTime.OptionsBar.DrawBorder = false;
            barRealTime.OptionsBar.DrawDragBorder = false;
            barRealTime.OptionsBar.RotateWhenVertical = false;
            barRealTime.StandaloneBarDockControl = this.toolGoods;
            barRealTime.Text = "Main menu";
            // 
            // barGoodsIcon
            // 
            this.barGoodsIcon.Caption = "数据源";
            this.barGoodsIcon.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.barGoodsIcon.Hint = "商品";
            this.barGoodsIcon.Id = 0;
            this.barGoodsIcon.Name = "barGoodsIcon";
            this.barGoodsIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barGoodsIcon.Size = new System.Drawing.Size(0, 20);
            // 
            // miCreateGroup
            // 
            this.miCreateGroup.Caption = "创建数据源分组";
            this.miCreateGroup.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miCreateGroup.Hint = "创建数据源分组";
            this.miCreateGroup.Id = 56;
            this.miCreateGroup.Name = "miCreateGroup";
            this.miCreateGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCreateGroup_ItemClick);
            // 
            // miBatchNewTradeUnit
            // 
            this.miBatchNewTradeUnit.Caption = "新增数据源";
            this.miBatchNewTradeUnit.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miBatchNewTradeUnit.Hint = "新增数据源";
            this.miBatchNewTradeUnit.Id = 9;
            this.miBatchNewTradeUnit.Name = "miBatchNewTradeUnit";
            this.miBatchNewTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchNewTradeUnit_ItemClick);
            // 
            // miAppendSubGoods
            // 
            this.miAppendSubGoods.Caption = "添加商品";
            this.miAppendSubGoods.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miAppendSubGoods.Hint = "添加商品";
            this.miAppendSubGoods.Id = 43;
            this.miAppendSubGoods.Name = "miAppendSubGoods";
            this.miAppendSubGoods.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miAppendSubGoods_ItemClick);
            // 
            // miCloseDataSource
            // 
            this.miCloseDataSource.Caption = "删除数据源";
            this.miCloseDataSource.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miCloseDataSource.Hint = "删除数据源";
            this.miCloseDataSource.Id = 47;
            this.miCloseDataSource.Name = "miCloseDataSource";
            this.miCloseDataSource.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCloseDataSource_ItemClick);
            // 
            // miBatchSetting
            // 
            this.miBatchSetting.Caption = "批量设置";
            this.miBatchSetting.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miBatchSetting.Hint = "批量设置";
            this.miBatchSetting.Id = 48;
            this.miBatchSetting.Name = "miBatchSetting";
            this.miBatchSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBatchSetting_ItemClick);
            // 
            // miImportCommand
            // 
            this.miImportCommand.Caption = "导入策略雷达";
            this.miImportCommand.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miImportCommand.Hint = "导入策略雷达";
            this.miImportCommand.Id = 49;
            this.miImportCommand.Name = "miImportCommand";
            this.miImportCommand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miImportCommand_ItemClick);
            // 
            // miExportAsTradeUnit
            // 
            this.miExportAsTradeUnit.Caption = "导出策略雷达";
            this.miExportAsTradeUnit.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miExportAsTradeUnit.Hint = "导出策略雷达";
            this.miExportAsTradeUnit.Id = 50;
            this.miExportAsTradeUnit.Name = "miExportAsTradeUnit";
            this.miExportAsTradeUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miExportAsTradeUnit_ItemClick);
            // 
            // miApplyScreenGoods
            // 
            this.miApplyScreenGoods.Caption = "执行选股";
            this.miApplyScreenGoods.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miApplyScreenGoods.Hint = "执行选股";
            this.miApplyScreenGoods.Id = 51;
            this.miApplyScreenGoods.Name = "miApplyScreenGoods";
            this.miApplyScreenGoods.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miApplyScreenGoods_ItemClick);
            // 
            // miTimeScreenGoods
            // 
            this.miTimeScreenGoods.Caption = "定时选股";
            this.miTimeScreenGoods.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miTimeScreenGoods.Hint = "定时选股";
            this.miTimeScreenGoods.Id = 52;
            this.miTimeScreenGoods.Name = "miTimeScreenGoods";
            this.miTimeScreenGoods.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTimeScreenGoods_ItemClick);
            // 
            // miStop
            // 
            this.miStop.Caption = "停止选股";
            this.miStop.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miStop.Hint = "停止正在进行的选股动作";
            this.miStop.Id = 60;
            this.miStop.Name = "miStop";
            this.miStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miStop_ItemClick);
            // 
            // toolGoods
            // 
            this.toolGoods.CausesValidation = false;
            this.toolGoods.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolGoods.Location = new System.Drawing.Point(0, 0);
            this.toolGoods.Manager = this.barManager;
            this.toolGoods.Margin = new System.Windows.Forms.Padding(2);
            this.toolGoods.Name = "toolGoods";
            this.toolGoods.Size = new System.Drawing.Size(890, 26);
            this.toolGoods.Text = "商品工具栏";
            // 
            // barRight
            // 
            this.barRight.BarName = "barRight";
            this.barRight.DockCol = 1;
            this.barRight.DockRow = 0;
            this.barRight.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barRight.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
            this.barRight.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonMax)});
            this.barRight.Offset = 10000;
            this.barRight.OptionsBar.AllowQuickCustomization = false;
            this.barRight.OptionsBar.DisableClose = true;
            this.barRight.OptionsBar.DrawBorder = false;
            this.barRight.OptionsBar.DrawDragBorder = false;
            this.barRight.OptionsBar.RotateWhenVertical = false;
            this.barRight.StandaloneBarDockControl = this.toolLogical;
            this.barRight.Text = "barRight";
            this.barRight.Visible = false;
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
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miProgress, "", false, true, true, 299),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTimerStatusInfo)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableClose = true;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawBorder = false;
            this.barStatus.Text = "状态栏";
            // 
            // miProcName
            // 
            this.miProcName.Caption = "正在加载选股单元";
            this.miProcName.CategoryGuid = new System.Guid("f61f7785-93b0-41cc-aad8-fbcd53f1d49a");
            this.miProcName.Id = 26;
            this.miProcName.Name = "miProcName";
            // 
            // miProgress
            // 
            this.miProgress.Caption = "barEditItem2";
            this.miProgress.CategoryGuid = new System.Guid("f61f7785-93b0-41cc-aad8-fbcd53f1d49a");
            this.miProgress.Edit = this.repositoryItemProgressBar1;
            this.miProgress.Id = 28;
            this.miProgress.Name = "miProgress";
            this.miProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 1;
            // 
            // miTimerStatusInfo
            // 
            this.miTimerStatusInfo.Caption = "定时选股状态";
            this.miTimerStatusInfo.CategoryGuid = new System.Guid("f61f7785-93b0-41cc-aad8-fbcd53f1d49a");
            this.miTimerStatusInfo.Id = 44;
            this.miTimerStatusInfo.Name = "miTimerStatusInfo";
            // 
            // barOutput
            // 
            barOutput.BarName = "barOutput";
            barOutput.DockCol = 0;
            barOutput.DockRow = 0;
            barOutput.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barOutput.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barOutputIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.miExportToFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.miAppendToCustom),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSaveAsPlate),
            new DevExpress.XtraBars.LinkPersistInfo(this.miDeleteGoods)});
            barOutput.OptionsBar.AllowQuickCustomization = false;
            barOutput.OptionsBar.DisableClose = true;
            barOutput.OptionsBar.DrawBorder = false;
            barOutput.OptionsBar.DrawDragBorder = false;
            barOutput.OptionsBar.RotateWhenVertical = false;
            barOutput.StandaloneBarDockControl = this.toolOutPut;
            barOutput.Text = "结果工具栏";
            // 
            // barOutputIcon
            // 
            this.barOutputIcon.Caption = "选中商品";
            this.barOutputIcon.CategoryGuid = new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57");
            this.barOutputIcon.Hint = "选中商品";
            this.barOutputIcon.Id = 37;
            this.barOutputIcon.Name = "barOutputIcon";
            this.barOutputIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // miExportToFile
            // 
            this.miExportToFile.Caption = "导出到文件";
            this.miExportToFile.CategoryGuid = new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57");
            this.miExportToFile.Hint = "导出到文件";
            this.miExportToFile.Id = 38;
            this.miExportToFile.Name = "miExportToFile";
            this.miExportToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miExportToFile_ItemClick);
            // 
            // miAppendToCustom
            // 
            this.miAppendToCustom.Caption = "加入自选";
            this.miAppendToCustom.CategoryGuid = new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57");
            this.miAppendToCustom.Hint = "加入自选";
            this.miAppendToCustom.Id = 40;
            this.miAppendToCustom.Name = "miAppendToCustom";
            this.miAppendToCustom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miAppendToCustom_ItemClick);
            // 
            // miSaveAsPlate
            // 
            this.miSaveAsPlate.Caption = "保存为板块";
            this.miSaveAsPlate.CategoryGuid = new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57");
            this.miSaveAsPlate.Hint = "保存为板块";
            this.miSaveAsPlate.Id = 41;
            this.miSaveAsPlate.Name = "miSaveAsPlate";
            this.miSaveAsPlate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSaveAsPlate_ItemClick);
            // 
            // miDeleteGoods
            // 
            this.miDeleteGoods.Caption = "删除选中条目";
            this.miDeleteGoods.CategoryGuid = new System.Guid("5d480710-3fbb-441e-9bfd-feddda901a57");
            this.miDeleteGoods.Id = 46;
            this.miDeleteGoods.Name = "miDeleteGoods";
            this.miDeleteGoods.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miDeleteGoods_ItemClick);
            // 
            // toolOutPut
            // 
            this.toolOutPut.CausesValidation = false;
            this.toolOutPut.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolOutPut.Location = new System.Drawing.Point(0, 0);
            this.toolOutPut.Manager = this.barManager;
            this.toolOutPut.Margin = new System.Windows.Forms.Padding(2);
            this.toolOutPut.Name = "toolOutPut";
            this.toolOutPut.Size = new System.Drawing.Size(317, 26);
            this.toolOutPut.Text = "standaloneBarDockControl1";
            // 
            // barTactics
            // 
            barTactics.BarName = "barTactics";
            barTactics.DockCol = 0;
            barTactics.DockRow = 0;
            barTactics.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barTactics.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barTacticsIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.miCreateTacticsGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.miDeleteTacticsGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSetDataSource),
            new DevExpress.XtraBars.LinkPersistInfo(this.miAppendTacttic, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miParamSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTacticsCondition),
            new DevExpress.XtraBars.LinkPersistInfo(this.miDeleteTactic)});
            barTactics.OptionsBar.AllowQuickCustomization = false;
            barTactics.OptionsBar.DisableClose = true;
            barTactics.OptionsBar.DrawBorder = false;
            barTactics.OptionsBar.DrawDragBorder = false;
            barTactics.OptionsBar.RotateWhenVertical = false;
            barTactics.StandaloneBarDockControl = this.toolTactics;
            barTactics.Text = "公式工具栏";
            // 
            // barTacticsIcon
            // 
            this.barTacticsIcon.Caption = "选股条件";
            this.barTacticsIcon.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.barTacticsIcon.Id = 61;
            this.barTacticsIcon.Name = "barTacticsIcon";
            this.barTacticsIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barTacticsIcon.Size = new System.Drawing.Size(0, 20);
            // 
            // miCreateTacticsGroup
            // 
            this.miCreateTacticsGroup.Caption = "创建公式分组";
            this.miCreateTacticsGroup.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miCreateTacticsGroup.Hint = "创建公式分组";
            this.miCreateTacticsGroup.Id = 57;
            this.miCreateTacticsGroup.Name = "miCreateTacticsGroup";
            this.miCreateTacticsGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miCreateTacticsGroup_ItemClick);
            // 
            // miDeleteTacticsGroup
            // 
            this.miDeleteTacticsGroup.Caption = "删除公式分组";
            this.miDeleteTacticsGroup.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miDeleteTacticsGroup.Hint = "删除公式分组";
            this.miDeleteTacticsGroup.Id = 59;
            this.miDeleteTacticsGroup.Name = "miDeleteTacticsGroup";
            this.miDeleteTacticsGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miDeleteTacticsGroup_ItemClick);
            // 
            // miSetDataSource
            // 
            this.miSetDataSource.Caption = "设置数据源分组";
            this.miSetDataSource.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miSetDataSource.Id = 62;
            this.miSetDataSource.Name = "miSetDataSource";
            this.miSetDataSource.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSetDataSource_ItemClick);
            // 
            // miAppendTacttic
            // 
            this.miAppendTacttic.Caption = "添加公式";
            this.miAppendTacttic.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miAppendTacttic.Hint = "添加公式";
            this.miAppendTacttic.Id = 53;
            this.miAppendTacttic.Name = "miAppendTacttic";
            this.miAppendTacttic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miAppendTacttic_ItemClick);
            // 
            // miParamSetting
            // 
            this.miParamSetting.Caption = "公式应用设置";
            this.miParamSetting.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miParamSetting.Hint = "公式应用设置";
            this.miParamSetting.Id = 54;
            this.miParamSetting.Name = "miParamSetting";
            this.miParamSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miParamSetting_ItemClick);
            // 
            // miTacticsCondition
            // 
            this.miTacticsCondition.Caption = "设置条件";
            this.miTacticsCondition.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miTacticsCondition.Hint = "设置条件";
            this.miTacticsCondition.Id = 58;
            this.miTacticsCondition.Name = "miTacticsCondition";
            this.miTacticsCondition.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTacticsCondition_ItemClick);
            // 
            // miDeleteTactic
            // 
            this.miDeleteTactic.Caption = "删除公式";
            this.miDeleteTactic.CategoryGuid = new System.Guid("5d387499-e7c3-4574-99ae-42428092f1ad");
            this.miDeleteTactic.Hint = "删除公式";
            this.miDeleteTactic.Id = 55;
            this.miDeleteTactic.Name = "miDeleteTactic";
            this.miDeleteTactic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miDeleteTactic_ItemClick);
            // 
            // toolTactics
            // 
            this.toolTactics.CausesValidation = false;
            this.toolTactics.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolTactics.Location = new System.Drawing.Point(0, 0);
            this.toolTactics.Manager = this.barManager;
            this.toolTactics.Margin = new System.Windows.Forms.Padding(2);
            this.toolTactics.Name = "toolTactics";
            this.toolTactics.Size = new System.Drawing.Size(370, 26);
            this.toolTactics.Text = "standaloneBarDockControl2";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlTop.Size = new System.Drawing.Size(1600, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 308);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlBottom.Size = new System.Drawing.Size(1600, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 308);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1600, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 308);
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.plMainContainer);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 0);
            this.plContent.Margin = new System.Windows.Forms.Padding(2);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1600, 308);
            this.plContent.TabIndex = 4;
            // 
            // plMainContainer
            // 
            this.plMainContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.plMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plMainContainer.Location = new System.Drawing.Point(0, 0);
            this.plMainContainer.Margin = new System.Windows.Forms.Padding(2);
            this.plMainContainer.Name = "plMainContainer";
            // 
            // plMainContainer.Panel1
            // 
            this.plMainContainer.Panel1.Controls.Add(this.plDataSource);
            this.plMainContainer.Panel1.MinSize = 65;
            this.plMainContainer.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.plMainContainer.Panel1.Text = "Panel1";
            // 
            // plMainContainer.Panel2
            // 
            this.plMainContainer.Panel2.Controls.Add(this.plOutContainer);
            this.plMainContainer.Panel2.Text = "Panel2";
            this.plMainContainer.Size = new System.Drawing.Size(1600, 308);
            this.plMainContainer.SplitterPosition = 1270;
            this.plMainContainer.TabIndex = 2;
            this.plMainContainer.Text = "splitContainerControl1";
            // 
            // plDataSource
            // 
            this.plDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plDataSource.Location = new System.Drawing.Point(0, 0);
            this.plDataSource.Margin = new System.Windows.Forms.Padding(0);
            this.plDataSource.Name = "plDataSource";
            // 
            // plDataSource.Panel1
            // 
            this.plDataSource.Panel1.Controls.Add(this.tlSpace);
            this.plDataSource.Panel1.Controls.Add(this.toolGoods);
            this.plDataSource.Panel1.Text = "Panel1";
            // 
            // plDataSource.Panel2
            // 
            this.plDataSource.Panel2.Controls.Add(this.tlTactics);
            this.plDataSource.Panel2.Controls.Add(this.toolTactics);
            this.plDataSource.Panel2.Text = "Panel2";
            this.plDataSource.Size = new System.Drawing.Size(1265, 304);
            this.plDataSource.SplitterPosition = 940;
            this.plDataSource.TabIndex = 2;
            this.plDataSource.Text = "splitContainerControl1";
            // 
            // tlSpace
            // 
            this.tlSpace.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.ContextMenuStrip = this.cmMain;
            this.tlSpace.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 26);
            this.tlSpace.Margin = new System.Windows.Forms.Padding(2);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(890, 278);
            this.tlSpace.TabIndex = 0;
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
            this.cmMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCreateScreenGroup,
            this.tsDeleteScreenGroup,
            this.toolStripSeparator5,
            this.tsBatchNewTradeUnit,
            this.tsAppendSubGoods,
            this.tsBatchSetting,
            this.tsDeleteDataSource,
            this.toolStripSeparator1,
            this.tsImport,
            this.tsExportAsTradeUnit,
            this.toolStripSeparator2,
            this.tsApplyScreenGoods,
            this.tsTimeScreenGoods});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(161, 242);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsCreateScreenGroup
            // 
            this.tsCreateScreenGroup.Name = "tsCreateScreenGroup";
            this.tsCreateScreenGroup.Size = new System.Drawing.Size(160, 22);
            this.tsCreateScreenGroup.Text = "创建数据源分组";
            this.tsCreateScreenGroup.Click += new System.EventHandler(this.tsCreateScreenGroup_Click);
            // 
            // tsDeleteScreenGroup
            // 
            this.tsDeleteScreenGroup.Name = "tsDeleteScreenGroup";
            this.tsDeleteScreenGroup.Size = new System.Drawing.Size(160, 22);
            this.tsDeleteScreenGroup.Text = "删除数据源分组";
            this.tsDeleteScreenGroup.Click += new System.EventHandler(this.tsDeleteScreenGroup_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(157, 6);
            // 
            // tsBatchNewTradeUnit
            // 
            this.tsBatchNewTradeUnit.Name = "tsBatchNewTradeUnit";
            this.tsBatchNewTradeUnit.Size = new System.Drawing.Size(160, 22);
            this.tsBatchNewTradeUnit.Text = "添加数据源";
            this.tsBatchNewTradeUnit.Click += new System.EventHandler(this.tsBatchNewTradeUnit_Click);
            // 
            // tsAppendSubGoods
            // 
            this.tsAppendSubGoods.Name = "tsAppendSubGoods";
            this.tsAppendSubGoods.Size = new System.Drawing.Size(160, 22);
            this.tsAppendSubGoods.Text = "添加商品";
            this.tsAppendSubGoods.Click += new System.EventHandler(this.tsAppendSubGoods_Click);
            // 
            // tsBatchSetting
            // 
            this.tsBatchSetting.Name = "tsBatchSetting";
            this.tsBatchSetting.Size = new System.Drawing.Size(160, 22);
            this.tsBatchSetting.Text = "批量设置";
            this.tsBatchSetting.Click += new System.EventHandler(this.tsBatchSetting_Click);
            // 
            // tsDeleteDataSource
            // 
            this.tsDeleteDataSource.Name = "tsDeleteDataSource";
            this.tsDeleteDataSource.Size = new System.Drawing.Size(160, 22);
            this.tsDeleteDataSource.Text = "删除数据源";
            this.tsDeleteDataSource.Click += new System.EventHandler(this.tsDeleteDataSource_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
            // 
            // tsImport
            // 
            this.tsImport.Name = "tsImport";
            this.tsImport.Size = new System.Drawing.Size(160, 22);
            this.tsImport.Text = "导入策略单元";
            this.tsImport.Click += new System.EventHandler(this.tsImport_Click);
            // 
            // tsExportAsTradeUnit
            // 
            this.tsExportAsTradeUnit.Name = "tsExportAsTradeUnit";
            this.tsExportAsTradeUnit.Size = new System.Drawing.Size(160, 22);
            this.tsExportAsTradeUnit.Text = "导出策略单元";
            this.tsExportAsTradeUnit.Click += new System.EventHandler(this.tsExportAsTradeUnit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(157, 6);
            // 
            // tsApplyScreenGoods
            // 
            this.tsApplyScreenGoods.Name = "tsApplyScreenGoods";
            this.tsApplyScreenGoods.Size = new System.Drawing.Size(160, 22);
            this.tsApplyScreenGoods.Text = "执行选股";
            this.tsApplyScreenGoods.Click += new System.EventHandler(this.tsApplyScreenGoods_Click);
            // 
            // tsTimeScreenGoods
            // 
            this.tsTimeScreenGoods.Name = "tsTimeScreenGoods";
            this.tsTimeScreenGoods.Size = new System.Drawing.Size(160, 22);
            this.tsTimeScreenGoods.Text = "定时选股";
            this.tsTimeScreenGoods.Click += new System.EventHandler(this.tsTimeScreenGoods_Click);
            // 
            // tlTactics
            // 
            this.tlTactics.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.tlTactics.ColumnsImageList = this.imgMain;
            this.tlTactics.ContextMenuStrip = this.cmTactics;
            this.tlTactics.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlTactics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlTactics.Location = new System.Drawing.Point(0, 26);
            this.tlTactics.Margin = new System.Windows.Forms.Padding(2);
            this.tlTactics.Name = "tlTactics";
            this.tlTactics.OptionsBehavior.PopulateServiceColumns = true;
            this.tlTactics.OptionsLayout.AddNewColumns = false;
            this.tlTactics.OptionsLayout.LayoutVersion = "1.0";
            this.tlTactics.RowHeight = 24;
            this.tlTactics.Size = new System.Drawing.Size(370, 278);
            this.tlTactics.TabIndex = 1;
            // 
            // cmTactics
            // 
            this.cmTactics.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmTactics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator8,
            this.tsCreateTacticsGroup,
            this.tsDeleteTacticsGroup,
            this.tsSetDataSoruceGroup,
            this.toolStripSeparator10,
            this.tsAddTactics,
            this.tsDeleteTactics,
            this.tsSetParams,
            this.tsSetConditions,
            this.tsEditTactics});
            this.cmTactics.Name = "cmMain";
            this.cmTactics.Size = new System.Drawing.Size(161, 192);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(157, 6);
            // 
            // tsCreateTacticsGroup
            // 
            this.tsCreateTacticsGroup.Name = "tsCreateTacticsGroup";
            this.tsCreateTacticsGroup.Size = new System.Drawing.Size(160, 22);
            this.tsCreateTacticsGroup.Text = "创建公式分组";
            this.tsCreateTacticsGroup.Click += new System.EventHandler(this.tsCreateTacticsGroup_Click);
            // 
            // tsDeleteTacticsGroup
            // 
            this.tsDeleteTacticsGroup.Name = "tsDeleteTacticsGroup";
            this.tsDeleteTacticsGroup.Size = new System.Drawing.Size(160, 22);
            this.tsDeleteTacticsGroup.Text = "删除公式分组";
            this.tsDeleteTacticsGroup.Click += new System.EventHandler(this.tsDeleteTacticsGroup_Click);
            // 
            // tsSetDataSoruceGroup
            // 
            this.tsSetDataSoruceGroup.Name = "tsSetDataSoruceGroup";
            this.tsSetDataSoruceGroup.Size = new System.Drawing.Size(160, 22);
            this.tsSetDataSoruceGroup.Text = "设置数据源分组";
            this.tsSetDataSoruceGroup.Click += new System.EventHandler(this.tsSetDataSoruceGroup_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(157, 6);
            // 
            // tsAddTactics
            // 
            this.tsAddTactics.Name = "tsAddTactics";
            this.tsAddTactics.Size = new System.Drawing.Size(160, 22);
            this.tsAddTactics.Text = "添加公式";
            this.tsAddTactics.Click += new System.EventHandler(this.tsAddTactics_Click);
            // 
            // tsDeleteTactics
            // 
            this.tsDeleteTactics.Name = "tsDeleteTactics";
            this.tsDeleteTactics.Size = new System.Drawing.Size(160, 22);
            this.tsDeleteTactics.Text = "删除公式";
            this.tsDeleteTactics.Click += new System.EventHandler(this.tsDeleteTactics_Click);
            // 
            // tsSetParams
            // 
            this.tsSetParams.Name = "tsSetParams";
            this.tsSetParams.Size = new System.Drawing.Size(160, 22);
            this.tsSetParams.Text = "公式应用设置";
            this.tsSetParams.Click += new System.EventHandler(this.tsSetParams_Click);
            // 
            // tsSetConditions
            // 
            this.tsSetConditions.Name = "tsSetConditions";
            this.tsSetConditions.Size = new System.Drawing.Size(160, 22);
            this.tsSetConditions.Text = "设置条件";
            this.tsSetConditions.Click += new System.EventHandler(this.tsSetConditions_Click);
            // 
            // tsEditTactics
            // 
            this.tsEditTactics.Name = "tsEditTactics";
            this.tsEditTactics.Size = new System.Drawing.Size(160, 22);
            this.tsEditTactics.Text = "公式编辑";
            this.tsEditTactics.Click += new System.EventHandler(this.tsEditTactics_Click);
            // 
            // plOutContainer
            // 
            this.plOutContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.plOutContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plOutContainer.Horizontal = false;
            this.plOutContainer.Location = new System.Drawing.Point(0, 0);
            this.plOutContainer.Margin = new System.Windows.Forms.Padding(2);
            this.plOutContainer.Name = "plOutContainer";
            // 
            // plOutContainer.Panel1
            // 
            this.plOutContainer.Panel1.Controls.Add(this.edtTacticCode);
            this.plOutContainer.Panel1.Controls.Add(this.toolLogical);
            this.plOutContainer.Panel1.Text = "Panel1";
            // 
            // plOutContainer.Panel2
            // 
            this.plOutContainer.Panel2.Controls.Add(this.gridOutput);
            this.plOutContainer.Panel2.Controls.Add(this.toolOutPut);
            this.plOutContainer.Panel2.Text = "Panel2";
            this.plOutContainer.Size = new System.Drawing.Size(321, 304);
            this.plOutContainer.SplitterPosition = 67;
            this.plOutContainer.TabIndex = 0;
            // 
            // edtTacticCode
            // 
            this.edtTacticCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edtTacticCode.Location = new System.Drawing.Point(0, 26);
            this.edtTacticCode.MenuManager = this.barManager;
            this.edtTacticCode.Name = "edtTacticCode";
            this.edtTacticCode.Properties.ReadOnly = true;
            this.edtTacticCode.Size = new System.Drawing.Size(317, 41);
            this.edtTacticCode.TabIndex = 1;
            // 
            // gridOutput
            // 
            this.gridOutput.ContextMenuStrip = this.cmOutput;
            this.gridOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridOutput.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gridOutput.Location = new System.Drawing.Point(0, 26);
            this.gridOutput.MainView = this.viewOutput;
            this.gridOutput.Margin = new System.Windows.Forms.Padding(2);
            this.gridOutput.MenuManager = this.barManager;
            this.gridOutput.Name = "gridOutput";
            this.gridOutput.Size = new System.Drawing.Size(317, 202);
            this.gridOutput.TabIndex = 1;
            this.gridOutput.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewOutput});
            // 
            // cmOutput
            // 
            this.cmOutput.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAppendMark,
            this.tsExportToFile,
            this.tsAddToCustomQuote,
            this.tsSaveAsPlate,
            this.tsDeleteGoods,
            this.toolStripSeparator4,
            this.tsQuickOrder,
            this.tsTrader,
            this.tsMulOrder});
            this.cmOutput.Name = "cmOutput";
            this.cmOutput.Size = new System.Drawing.Size(149, 186);
            // 
            // tsAppendMark
            // 
            this.tsAppendMark.Name = "tsAppendMark";
            this.tsAppendMark.Size = new System.Drawing.Size(148, 22);
            this.tsAppendMark.Text = "添加标记";
            this.tsAppendMark.Click += new System.EventHandler(this.tsAppendMark_Click);
            // 
            // tsExportToFile
            // 
            this.tsExportToFile.Name = "tsExportToFile";
            this.tsExportToFile.Size = new System.Drawing.Size(148, 22);
            this.tsExportToFile.Text = "导出到文件";
            this.tsExportToFile.Click += new System.EventHandler(this.tsExportToFile_Click);
            // 
            // tsAddToCustomQuote
            // 
            this.tsAddToCustomQuote.Name = "tsAddToCustomQuote";
            this.tsAddToCustomQuote.Size = new System.Drawing.Size(148, 22);
            this.tsAddToCustomQuote.Text = "加入自选";
            this.tsAddToCustomQuote.Click += new System.EventHandler(this.tsAddToCustomQuote_Click);
            // 
            // tsSaveAsPlate
            // 
            this.tsSaveAsPlate.Name = "tsSaveAsPlate";
            this.tsSaveAsPlate.Size = new System.Drawing.Size(148, 22);
            this.tsSaveAsPlate.Text = "保存为板块";
            this.tsSaveAsPlate.Click += new System.EventHandler(this.tsSaveAsPlate_Click);
            // 
            // tsDeleteGoods
            // 
            this.tsDeleteGoods.Name = "tsDeleteGoods";
            this.tsDeleteGoods.Size = new System.Drawing.Size(148, 22);
            this.tsDeleteGoods.Text = "删除选中条目";
            this.tsDeleteGoods.Click += new System.EventHandler(this.tsDeleteGoods_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(145, 6);
            // 
            // tsQuickOrder
            // 
            this.tsQuickOrder.Name = "tsQuickOrder";
            this.tsQuickOrder.Size = new System.Drawing.Size(148, 22);
            this.tsQuickOrder.Text = "快速下单";
            this.tsQuickOrder.Click += new System.EventHandler(this.tsQuickOrder_Click);
            // 
            // tsTrader
            // 
            this.tsTrader.Name = "tsTrader";
            this.tsTrader.Size = new System.Drawing.Size(148, 22);
            this.tsTrader.Text = "交易师";
            this.tsTrader.Click += new System.EventHandler(this.tsTrader_Click);
            // 
            // tsMulOrder
            // 
            this.tsMulOrder.Name = "tsMulOrder";
            this.tsMulOrder.Size = new System.Drawing.Size(148, 22);
            this.tsMulOrder.Text = "批量下单";
            this.tsMulOrder.Click += new System.EventHandler(this.tsMulOrder_Click);
            // 
            // viewOutput
            // 
            this.viewOutput.GridControl = this.gridOutput;
            this.viewOutput.Name = "viewOutput";
            this.viewOutput.OptionsBehavior.Editable = false;
            this.viewOutput.OptionsBehavior.ReadOnly = true;
            this.viewOutput.OptionsCustomization.AllowSort = false;
            this.viewOutput.OptionsLayout.Columns.AddNewColumns = false;
            this.viewOutput.OptionsSelection.MultiSelect = true;
            this.viewOutput.OptionsView.ColumnAutoWidth = false;
            this.viewOutput.OptionsView.ShowGroupPanel = false;
            // 
            // ScreenGoodsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ScreenGoodsForm";
            this.Size = new System.Drawing.Size(1600, 337);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.plContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.plMainContainer)).EndInit();
            this.plMainContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.plDataSource)).EndInit();
            this.plDataSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.cmMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlTactics)).EndInit();
            this.cmTactics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.plOutContainer)).EndInit();
            this.plOutContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.edtTacticCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOutput)).EndInit();
            this.cmOutput.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.viewOutput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
