/*
 * Hosts the trade unit tree: a DevExpress TreeList that shows each trade unit as a root row with
 * its instruments as child rows, driven by the TradeUnits collection of a ProgramTradeViewModel.
 * Collection and property handlers do no tree work themselves; they only wire model events and
 * push entries onto two concurrent queues. A 250 ms WinForms timer drains those queues on the UI
 * thread, building or removing nodes, writing changed cells and rebuilding the list of rows inside
 * the viewport, so that unsorted cell updates go only to rows on screen while the other changed
 * fields stay pending. Workspace settings are serialized from the view model and restored into it
 * on a background task, which locks the view model so the restore cannot interleave with Cleanup.
 * Menu and toolbar handlers forward to view-model commands, and when hosted in the tactic run
 * manager, clicks and selection changes send order and monitor filters through Messenger.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using torsafen;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using System.Linq;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
using System.Collections.Specialized;
using DevExpress.Mvvm;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using BriviVik.Modules.TradeUnit.Views.ColumnEditor;
using System.Collections;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.ViewInfo;
using LanroVik;
using DalnoTia.Modules.Entities.Account;
using DevExpress.Utils;
using System.Xml.Serialization;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using System.ComponentModel.Composition;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using SELREREX.TradeChart;
using BriviVik.Modules.TradeUnit.ViewModels;

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    /// <summary>
    /// 策略单元整体界面
    /// </summary>
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// 获取是否正在加载交易单元列表
        /// </summary>
        public bool IsLoadingUnits { get { return barStatus.Visible; } }

        public TradeUnitView()
        {
            this.InitializeComponent();
            // Clones the TradeUnitView module constant rather than using it directly;
            // SaveWorkspaceSetting later writes SettingsXml into this instance's object.
            ModuleItemInfo = ModuleItemConstant.TradeUnitView.Clone() as ModuleItem;
            // The view model gets a back reference to this view; Cleanup later sets both that
            // reference and ViewModel to null under a lock.
            ViewModel = new ProgramTradeViewModel(ServiceLocator.Current.GetInstance<ITradeUnitTimeOptimizeService>()) { View = this };
            // Builds a lookup from each ETradeUnitSortColumn member name to its value. A tree
            // column whose FieldName equals a member name counts as a sortable column in
            // TlSpace_MouseClick and contributes its flag in Timer_Tick.
            string[] name = Enum.GetNames(typeof(ETradeUnitSortColumn));
            var value = Enum.GetValues(typeof(ETradeUnitSortColumn));
            for (int i = 0; i < name.Length; i++)
            {
                tradeUnitSortColumnDic.Add(name[i], (ETradeUnitSortColumn)value.GetValue(i));
            }
            // Scales the button height by the vertical DPI factor, so ScaleY 1.5 turns the base 20
            // into a height of 30.
            miStartAutoTrade.Size = new Size(0, (int)(20 * Win32Helper.ScaleY));
            tsQuickOrder.Visible = false;
            SmartAdjustElements();
            ControlAppearance.ControlAutoSize(this, false, true, false, false);
        }

        /// <summary>
        /// 调整界面相关元素，使其符合TBSmart特性
        /// </summary>
        private void SmartAdjustElements()
        {
            // Only TBSmart builds change anything here; in every other build the designer settings
            // stay as they are.
            if (!AppHelper.IsTBSmart) return;

            // Places the multi-order item inside the order submenu.
            tsOrder.DropDownItems.Add(tsMulOrder);

            // The batch optimize task action is hidden both on the toolbar and in the context
            // menu.
            miBatchInsertOptimizeTask.Visibility = BarItemVisibility.Never;
            tsBatchInsertOptimizeTask.Visible = false;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ticks before OnLoad has finished are ignored, so no queue is drained before the
            // tree, the helper and the handlers exist.
            if (!m_loaded) return;

            // Stopped for the length of the tick and restarted in finally, so the next tick comes
            // one interval after this one ends, and a tick that throws still leaves the timer
            // running.
            timer.Stop();
            try
            {
                // Set by a header click on a sortable column. The flags of all columns the tree is
                // currently sorted by are OR-ed together, so sorted columns mapped to 1 and 4 give
                // SortColumn 5; columns not in the lookup add nothing, and with no sorted column
                // the value is 0. SortFirst is raised along with it.
                if (columnSortChange)
                {
                    ETradeUnitSortColumn sortColumn = 0;
                    for (int i = 0; i < tlSpace.SortedColumnCount; i++)
                    {
                        TreeListColumn column = tlSpace.GetSortColumn(i);
                        if (column != null && tradeUnitSortColumnDic.ContainsKey(column.FieldName))
                        {
                            sortColumn |= tradeUnitSortColumnDic[column.FieldName];
                        }
                    }

                    columnSortChange = false;
                    ViewModel.SortColumn = sortColumn;
                    ViewModel.SortFirst = true;
                }

                // Order matters: progress first, then structural node changes so that new nodes
                // exist before cell updates look for them, then the cell updates, and only then
                // the viewport rebuild, which reads the node layout just produced.
                HandleProgress();

                HandleNodeChange();
                HandlePropertyChanged();
                // The viewport list is rebuilt when the visible node count or visible row count
                // differs from the values saved at the last rebuild. Handlers set both saved
                // values to -1 to force a rebuild, since real counts are not negative; the view
                // model can also ask for one.
                if (
                    tlSpace.VisibleNodesCount != currentVisibleNodesCount ||
                    tlSpace.ViewInfo.VisibleRowCount != currentVisibleRowCount ||
                    ViewModel.IsRecreateTradeGoods()
                )
                {
                    RecreateTradeUnitIDList();
                }
                // Runs on every tick after the tree work, passing whether the page is currently
                // active.
                ViewModel.RefreshData(GetPageIsActive());
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed so that one failing update does not stop
                // the refresh loop.
                CyvaNix.Log.Logger.Error("TradeUnitForm.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Cached service locator and module service, filled on first use by the services and
        /// moduleService properties.
        /// </summary>
        private IServiceLocator _services;
        private IModuleService _moduleService;

        /// <summary>
        /// Maps a column key from GetKey to its TreeListColumn; built once from the designer
        /// columns in LoadDefaultColumnsCore and used to push metadata and locks onto columns.
        /// </summary>
        private Dictionary<string, TreeListColumn> columnLocator;

        /// <summary>
        /// Metadata snapshot of the designer columns, taken before any saved configuration is
        /// applied; GetMetadataCopy hands out clones so these defaults are not altered.
        /// </summary>
        private TreeListColumnMetadata[] defaultMetadataBackup;
        /// <summary>
        /// Created in BindData and released through ManualClose in Cleanup; maps field names to
        /// cell indexes and owns the memo font used in custom drawing.
        /// </summary>
        private TreeListUIHelper treeListUIHelper;

        /// <summary>
        /// 是否从配置文件中加载配置数据
        /// </summary>
        public bool IsRestoredFromConfig { get; set; } = true;

        /// <summary>
        /// Visible node count and visible row count recorded by the last RecreateTradeUnitIDList;
        /// -1 marks them stale and forces a rebuild on the next tick.
        /// </summary>
        int currentVisibleNodesCount = 0;
        int currentVisibleRowCount = 0;

        /// <summary>
        /// 当前是否选择多个策略
        /// </summary>
        private bool IsSelectedMultiTradeUnit = false;

        /// <summary>
        /// Filled in the constructor from the ETradeUnitSortColumn names; keys are compared with
        /// column FieldName values.
        /// </summary>
        private Dictionary<string, ETradeUnitSortColumn> tradeUnitSortColumnDic = new Dictionary<string, ETradeUnitSortColumn>();

        /// <summary>
        /// 交易单元变化队列
        /// </summary>
        internal ConcurrentQueue<TradeUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitChangeInfo>();

        /// <summary>
        /// 交易单元属性变化队列,RunState变化
        /// </summary>
        internal ConcurrentQueue<TradeUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitPropertyChangeInfo>();

        /// <summary>
        /// Measures the time spent applying node changes within one tick; HandleNodeChange stops
        /// pulling from the queue once the total passes 200 ms.
        /// </summary>
        private Stopwatch watchRefresh = new Stopwatch();

        /// <summary>
        /// Every trade unit the view knows about, keyed by unit ID. An entry can exist without a
        /// tree node when FilterTradeUnit names an ID before the unit has loaded; the node is
        /// attached to that entry when the unit's Add change is processed, taking the stored filter
        /// visibility.
        /// </summary>
        private Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();
        /// <summary>
        /// Unit ID mapped to the GoodsID values of its rows inside the viewport, rebuilt by
        /// RecreateTradeUnitIDList; with no column sorted, cell updates are written only for rows
        /// listed here.
        /// </summary>
        private Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();
        /// <summary>
        /// Distinct selected unit IDs, each mapped to whether its unit row, or the parent of a
        /// selected instrument row, is expanded; rebuilt on every selection change and read by the
        /// expand and collapse handlers.
        /// </summary>
        private Dictionary<int, bool> htSelectedTradeUnit = new Dictionary<int, bool>();
        /// <summary>
        /// Reused accumulator for footer totals while several units are selected; otherwise the
        /// footer shows ViewModel.SummaryData.
        /// </summary>
        private TradeUnitSummaryModel SelectedSummaryData = new TradeUnitSummaryModel();

        #region 行是否被选中，是列表记录的，数据刷新后在重新加载。

        /// <summary>
        /// Scratch set of unit IDs already counted while ReadSummaryData sums profits; cleared at
        /// the start of each multi-selection pass.
        /// </summary>
        private Dictionary<int, bool> htSelected = new Dictionary<int, bool>();

        #endregion

        #region UI 初始化

        /// <summary>
        /// 初始化策略空间界面
        /// </summary>
        private void BindData()
        {
            // Must run after InitOnLoad: the helper records each column's AbsoluteIndex when
            // constructed, and every row array built by ConvertToRowData relies on those indexes.
            treeListUIHelper = new TreeListUIHelper(tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = true;
            // 排序让出界面响应，排序之后上面的panel不能滚动
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            // Each handler added here is removed in RemoveControlEventHandler; the two lists have
            // to stay in step when handlers are added or dropped.
            this.tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;
            this.tlSpace.SelectionChanged += TlSpace_SelectionChanged;
            this.tlSpace.FocusedNodeChanged += TlSpace_FocusedNodeChanged;
            this.tlSpace.CustomDrawNodeCell += TlSpace_CustomDrawNodeCell;
            this.tlSpace.MouseClick += TlSpace_MouseClick;
            this.tlSpace.MouseDoubleClick += TlSpace_MouseDoubleClick;
            this.tlSpace.TopVisibleNodeIndexChanged += TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse += TlSpace_AfterCollapse;
            this.tlSpace.CustomDrawFooterCell += TlSpace_CustomDrawFooterCell;

            // Subscribing to the collection starts the path from view-model changes to tree nodes
            // through UnitsChangeQueue and the timer.
            ViewModel.TradeUnits.CollectionChanged += TradeUnits_CollectionChanged;
            this.IsMaximizeChanged += TradeUnitForm_IsMaximizeChanged;
        }

        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="isShowBarWithLoading"></param>
        public void ShowBarStatus(string procName, bool isShowBarWithLoading = true)
        {
            // Resets the bar to zero with the given caption and shows it; HandleProgress later
            // replaces the caption with the counted form and hides the bar when a finish entry
            // arrives.
            miProcName.Caption = procName;
            miProgress.EditValue = 0;
            barStatus.Visible = true;
        }

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        private void HideBarStatus()
        {
            barStatus.Visible = false;
        }

        /// <summary>
        /// 处理进度条
        /// </summary>
        public void HandleProgress()
        {
            // Drains every queued progress entry in one call, so only the last one decides what
            // stays on screen. A non-finished entry with Current 3 and Total 12 gives the caption
            // Name(3/12) and a value of 25.
            TradeUnitProgressInfo pi = ViewModel.PopProgressInfo();
            if (pi == null) return;

            do
            {
                if (pi.IsFinish)
                {
                    barStatus.Visible = false;
                }
                else
                {
                    miProcName.Caption = $"{pi.ProcName}({pi.Current}/{pi.Total})";
                    miProgress.EditValue = (pi.Current * 1.0 / pi.Total) * 100;
                }
                pi = ViewModel.PopProgressInfo();
            } while (pi != null);

        }

        private void TradeUnitForm_IsMaximizeChanged(object sender, EventArgs e)
        {
            // Only a BaseUserControl sender is handled; the maximize button's hint and image then
            // follow the new state.
            BaseUserControl control = sender as BaseUserControl;
            if (control != null)
            {
                IsMaximize = control.IsMaximize;
                this.barButtonMax.Hint = this.IsMaximize ? "还原" : "最大化";
                this.barButtonMax.ImageOptions.Image = this.IsMaximize ? Resources.restore_b_16 : Resources.maximize_b_16;
            }
        }

        /// <summary>
        /// 移除事件响应
        /// </summary>
        private void RemoveControlEventHandler()
        {
            // The timer is unhooked and stopped first, so no tick runs against a view model that
            // Cleanup is about to release.
            timer.Tick -= Timer_Tick;
            timer.Stop();

            this.tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;
            this.tlSpace.SelectionChanged -= TlSpace_SelectionChanged;
            this.tlSpace.FocusedNodeChanged -= TlSpace_FocusedNodeChanged;
            this.tlSpace.CustomDrawNodeCell -= TlSpace_CustomDrawNodeCell;
            this.tlSpace.MouseClick -= TlSpace_MouseClick;
            this.tlSpace.MouseDoubleClick -= TlSpace_MouseDoubleClick;
            this.tlSpace.TopVisibleNodeIndexChanged -= TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse -= TlSpace_AfterCollapse;
            this.tlSpace.CustomDrawFooterCell -= TlSpace_CustomDrawFooterCell;

            ViewModel.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;
            this.IsMaximizeChanged -= TradeUnitForm_IsMaximizeChanged;
        }

        /// <summary>
        /// m_unload makes Cleanup run once; m_loaded makes the OnLoad setup run once and gates
        /// Timer_Tick until that setup is done.
        /// </summary>
        bool m_unload = false;
        bool m_loaded = false;
        /// <summary>
        /// Created in OnLoad with a 250 ms interval; every queued UI update goes through its ticks.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Designer-managed components, disposed in Dispose.
        /// </summary>
        private IContainer components;
        private BarManager barManager;
        private Bar barRealTime;
        private BarStaticItem barIcon;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Panel plContent;
        private TreeList tlSpace;
        private TreeListColumn colSeq;
        private TreeListColumn colAutoTradeStatusNote;
        private TreeListColumn colGoodsCode;
        private TreeListColumn colTermDesc;
        private TreeListColumn colGoodsCodeType;
        private TreeListColumn colEnableAlgoDesc;
        private TreeListColumn colStartDate;
        private TreeListColumn colUnitName;
        private TreeListColumn colFormular;
        private TreeListColumn colGroupName;
        private TreeListColumn colGoodsAbbr;
        private TreeListColumn colEndDate;
        private TreeListColumn colUpdateTime;
        private BarButtonItem miStartAutoTrade;
        private BarButtonItem miStopAutoTrade;
        private BarButtonItem miLockTrade;
        private BarButtonItem miUnLock;
        private BarButtonItem miSelectAll;
        private BarButtonItem miBatchNewTradeUnit;
        private BarButtonItem miCloseTradeUnit;
        private BarButtonItem miSetDataSource;
        private BarButtonItem miSetTactics;
        private BarButtonItem miTacticTradeSetting;
        private BarButtonItem miImportTradeUnit;
        private BarButtonItem miExportTradeUnit;
        private BarButtonItem miStartTradeUnit;
        private BarButtonItem miStopTradeUnit;
        private BarButtonItem miBatchSetting;
        private BarButtonItem miShowKChart;
        private BarButtonItem miBatchInsertOptimizeTask;
        private BarButtonItem miProfitTest;
        private BarButtonItem miTimerOptimizeTaskSetting;
        private BarButtonItem miActiveTacticAccount;
        private BarButtonItem miGangedGroup;
        private BarButtonItem barSubTradingDay;
        private TreeListColumn colBarCount;
        private TreeListColumn colPosition;
        private TreeListColumn colTodayProfit;
        private TreeListColumn colPositionProfit;
        private TreeListColumn colLastPriceStr;
        private TreeListColumn colChangeCPercent;
        private TreeListColumn colBaseAccountTotal;
        private TreeListColumn colBaseAccountRatio;
        private TreeListColumn colTotalProfit;
        private TreeListColumn colMaxRetreat;
        private BarButtonItem miLockRun;
        private ContextMenuStrip cmMain;
        private ToolStripMenuItem tsSaveAsDefaultSort;
        private ToolStripMenuItem tsRestoreDefaultSort;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsTradeUnit;
        private ToolStripMenuItem tsBatchNewTradeUnit;
        private ToolStripMenuItem tsCloseTradeUnit;
        private ToolStripMenuItem tsCloneTradeUnit;
        private ToolStripMenuItem tsImportTradeUnit;
        private ToolStripMenuItem tsExportTradeUnit;
        private ToolStripMenuItem tsAdjustTradeSeq;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tsDataSource;
        private ToolStripMenuItem tsAppendSubGoods;
        private ToolStripMenuItem tsSwitchGoods;
        private ToolStripMenuItem tsDeleteDataSource;
        private ToolStripMenuItem tsBatchSetDataSource;
        private ToolStripMenuItem tsBatchSetting;
        private ToolStripMenuItem tsRestoreCategorySetting;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsStart;
        private ToolStripMenuItem tsStartAllAutoTrade;
        private ToolStripMenuItem tsStartAutoTrade;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem tsStartAllTradeUnit;
        private ToolStripMenuItem tsStartTradeUnit;
        private ToolStripMenuItem tsStop;
        private ToolStripMenuItem tsStopAllAutoTrade;
        private ToolStripMenuItem tsStopAutoTrade;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsStopAllTradeUnit;
        private ToolStripMenuItem tsStopTradeUnit;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsEditorTactics;
        private ToolStripMenuItem tsSetTactics;
        private ToolStripMenuItem tsBatchSetTactics;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsCopyAccountRates;
        private ToolStripMenuItem tsTacticTradeSetting;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsRename;
        private ToolStripMenuItem tsGroupRename;
        private ToolStripMenuItem tsUnitRename;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsBatchInsertOptimizeTask;
        private ToolStripMenuItem tsAppendTimerOptimizeTask;
        private ToolStripMenuItem tsShowKChart;
        private ToolStripMenuItem tsLayerDetailData;
        private ToolStripMenuItem tsExportCapital;
        private ToolStripMenuItem tsProfitTest;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem tsOrder;
        private ToolStripMenuItem tsQuickOrder;
        private ToolStripMenuItem tsTrader;
        private ToolStripMenuItem tsMulOrder;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem tsAppendToCustomQuote;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem tsColumnEditor;
        private ImageList imgMain;
        private Bar barRight;
        private BarButtonItem barButtonMax;
        private Label label1;
        private Bar barStatus;
        private BarStaticItem miProcName;
        private BarEditItem miProgress;
        private RepositoryItemProgressBar repositoryItemProgressBar1;
        private ToolStripMenuItem tsmiLinkReadTapes;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem tsTacticArgCopy;
        private ToolStripMenuItem tsSyncByMainRange;
        private TreeListColumn colDescription;
        private TreeListColumn colTradingDay;
        private ToolStripMenuItem tsmiEventSend;
        private ToolStripMenuItem tsmiParamDynamicChange;
        private ToolStripMenuItem tsAdd2PortfolioReport;
        private ToolStripMenuItem tsAdd2CapitalCurve;
        private TreeListColumn colPositionShort;
        private TreeListColumn colBaseAccountTotalShort;

        /// <summary>
        /// 初始化事件绑定
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Later calls return here, so the handlers and the timer are not wired twice.
            base.OnLoad(e);
            if (m_loaded) return;

            ViewModel.ModuleImportSetting = ImportSetting;

            // When the import setting does not allow UI changes, the create, close, import and
            // export toolbar actions, the unit submenu and batch tactic setting are hidden.
            if(!ModuleItem.IsUICanModify(ImportSetting))
            {
                miBatchNewTradeUnit.Visibility = BarItemVisibility.Never;
                miCloseTradeUnit.Visibility = BarItemVisibility.Never;
                miImportTradeUnit.Visibility = BarItemVisibility.Never;
                miExportTradeUnit.Visibility = BarItemVisibility.Never;
                toolStripSeparator1.Visible = false;
                tsTradeUnit.Visible = false;
                tsBatchSetTactics.Visible = false;
            }

            // The account activation button is shown only while the view is hosted in the tactic
            // run manager.
            if (UsedOnTacticRunManager)
            {
                miActiveTacticAccount.Visibility = BarItemVisibility.Always;
            }
            else
            {
                miActiveTacticAccount.Visibility = BarItemVisibility.Never;
            }

            // Pushes the current workspace name into the trade service before anything else loads.
            OnWorkspaceNameChanged();

            // Column defaults and the config listener must exist before BindData builds the
            // field-to-index map; BindData is skipped in the designer.
            InitOnLoad();
            if (!DesignMode) BindData();

            // The timer starts before m_loaded is set, but Timer_Tick ignores ticks until the flag
            // is true.
            timer = new System.Windows.Forms.Timer { Interval = 250 };
            timer.Tick += Timer_Tick;
            timer.Start();

            LoadToolBarImage();
            m_loaded = true;
        }

        /// <summary>
        /// 加载ToolBar图片
        /// </summary>
        private void LoadToolBarImage()
        {
            barIcon.ImageOptions.Image = Resources.TradeUnitManager;
            miStartAutoTrade.ImageOptions.Image = Resources.StartAutoTrade;
            miStopAutoTrade.ImageOptions.Image = Resources.StopAutoTrade;
            miLockTrade.ImageOptions.Image = Resources.LockAuto;
            miLockRun.ImageOptions.Image = Resources.LockRun;
            miUnLock.ImageOptions.Image = Resources.UnLockTrade;
            miSelectAll.ImageOptions.Image = Resources.SelectAll;
            miBatchNewTradeUnit.ImageOptions.Image = Resources.BatchNew;
            miCloseTradeUnit.ImageOptions.Image = Resources.Close;
            miSetDataSource.ImageOptions.Image = Resources.DataSourceSetting;
            miSetTactics.ImageOptions.Image = Resources.TacticSetting;
            miTacticTradeSetting.ImageOptions.Image = Resources.TacticTradeSetting1;
            miImportTradeUnit.ImageOptions.Image = Resources.Import;
            miExportTradeUnit.ImageOptions.Image = Resources.Export;
            miStartTradeUnit.ImageOptions.Image = Resources.StartTradeUnit;
            miStopTradeUnit.ImageOptions.Image = Resources.StopTradeUnit;
            miBatchSetting.ImageOptions.Image = Resources.BatchSetting;
            miShowKChart.ImageOptions.Image = Resources.KChart;
            miBatchInsertOptimizeTask.ImageOptions.Image = Resources.BatchInsertTask;
            miProfitTest.ImageOptions.Image = Resources.Profit;
            miTimerOptimizeTaskSetting.ImageOptions.Image = Resources.TradeUnitTimeOptimize;
            miActiveTacticAccount.ImageOptions.Image = Resources.RefreshSetting;
            barSubTradingDay.ImageOptions.Image = Resources.OptimizeReport_Filter;
            barSubTradingDay.ItemClick += BarSubTradingDay_ItemClick;
            miGangedGroup.ImageOptions.Image = Resources.GangedGroup;
            // Fills the linkage group control from the view model; it is released in Cleanup
            // through CleanupGangedGroupUC.
            ClientHelper.InitGroupIDControl(miGangedGroup, ViewModel);
            barButtonMax.ImageOptions.Image = this.IsMaximize ? Resources.restore_b_16 : Resources.maximize_b_16;
        }

        private void BarSubTradingDay_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.ShowTradingDayOptionDialog();
        }

        #endregion

        #region 界面响应事件

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        #endregion

        #region 数据刷新处理

        public bool WorkspaceIsChanged
        {
            // Reads false when there is no view model, as after Cleanup.
            get { return ViewModel != null && ViewModel.WorkspaceIsChanged; }
        }
        #endregion

        #region 界面响应事件
        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            // Keeps the view model's copy of the import setting in step with the control's.
            base.SetImportSetting(importSetting);
            if (ViewModel != null)
            {
                ViewModel.ModuleImportSetting = importSetting;
            }
        }
        #endregion

        public ProgramTradeViewModel ViewModel { get; set; }

        public bool UsedOnTacticRunManager
        {
            get
            {
                // With no view model the flag reads false and writes are ignored.
                if (this.ViewModel == null)
                    return false;
                return this.ViewModel.ProgramTradeService.UsedOnTacticRunManager;
            }
            set
            {
                if (this.ViewModel == null)
                    return;
                this.ViewModel.ProgramTradeService.UsedOnTacticRunManager = value;
                // Changing the hosting mode also resets the view model's summary data.
                this.ViewModel.ResetSummaryData();
            }
        }

        /// <summary>
        /// Invoked at the end of a successful restore, after units and column configuration have
        /// been loaded.
        /// </summary>
        public Action LoadFilterOnTacticRunManager { get; set; }

        /// <summary>
        /// Invoked to switch the host to a function page: TacticMonitor from the account button and
        /// OrderTrade on a row double click.
        /// </summary>
        public Action<ETacticRunFunction> ActiveFunctionPage { get; set; }

        public string GetWorkspaceSetting(string workspaceName)
        {
            // Returns an empty string when the view no longer has a view model.
            if(this.ViewModel == null)
            {
                return string.Empty;
            }

            // Serializing counts as saving, so the changed flag is cleared before the XML is
            // built.
            this.ViewModel.WorkspaceIsChanged = false;
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer Begin...");
            var lsUnits = new System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>();
            // The list is filled with nulls first so the parallel loop can write each slot by
            // index; every iteration writes a different slot and the list does not grow during the
            // loop, which keeps the saved order equal to the collection order.
            foreach (var item in this.ViewModel.TradeUnits)
            {
                lsUnits.Add(null);
            }

            int Threads = this.ViewModel.TradeUnits.Count;

            void DoAction(int index)
            {
                var tu = this.ViewModel.TradeUnits[index];
                lsUnits[index] = new ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel(tu.DataObject, 0);
            }
            // Each unit's DataObject is wrapped in a new TradeUnitModel on the thread pool; the
            // call returns only when all iterations have finished.
            System.Threading.Tasks.Parallel.For(0, Threads, DoAction);
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer Prepare...");
            // The Version written here is what LoadWorkspaceSetting tests later: a file whose
            // Version is empty has its goods trade settings migrated on load.
            string settingsXml = BriviVik.Common.Serializer.XmlSerializer(new ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer()
            {
                Version = ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer.UsedVersion.ToString(),
                EnableQuoteEx = this.ViewModel.EnableQuoteEx,
                TimeOptimizeModel = this.ViewModel.TimeOptimizeModel,
                TradeUnits = lsUnits,
                TreeListColumnConfig = this.ViewModel.TreeListColumnConfig,
                TradingDayOption = this.ViewModel.GetTradingDayOption()
            });
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer End");
            return settingsXml;
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // False while a restore is running; each return path inside the background task sets
            // it back to true.
            this.IsRestoredFromConfig = false;
            // Null or empty XML, or a missing view model, ends the call at once with nothing
            // loaded.
            if (this.ViewModel == null || String.IsNullOrEmpty(settingsXml))
            {
                this.IsRestoredFromConfig = true;
                return;
            }
            // The bar is shown here on the UI thread; progress pushed from the task reaches it
            // through HandleProgress on a later tick.
            this.ShowBarStatus("正在加载策略单元", true);
            // Cleanup may set ViewModel to null at any time, so the task works on the view model
            // taken here.
            var viewModel = this.ViewModel;
            System.Threading.Tasks.Task.Run(() =>
            {
                // Pushed on the early exits and when the file holds no units, so the bar receives
                // a 1/1 entry instead of staying at zero.
                var progress = new TradeUnitProgressInfo()
                {
                    ProcName = "正在加载策略单元",
                    Current = 1,
                    Total = 1
                };

                bool bValid = true;
                try
                {
                    // A true result reads the TradeUnitSerializer format, a false result reads a
                    // bare list of TradeUnitModel, and an exception ends the restore.
                    bValid = ValidationHelper.ValidateXmlNode(settingsXml, "TradeUnitSerializer");
                }
                catch
                {
                    viewModel.PushProgressInfo(progress);
                    this.IsRestoredFromConfig = true;
                    return;
                }
                // Loading the saved file does not count as a user change.
                viewModel.WorkspaceIsChanged = false;
                if (bValid)
                {
                    CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitDeserializer Begin...");
                    var tes = BriviVik.Common.Serializer.XmlDeserializer<ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer>(settingsXml);
                    CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitDeserializer End");
                    if (tes == null)
                    {
                        viewModel.PushProgressInfo(progress);
                        this.IsRestoredFromConfig = true;
                        return;
                    }

                    // Cleanup locks the view model too, so the restore and the teardown cannot run
                    // inside their locked blocks at the same time.
                    lock (viewModel)
                    {
                        // Checked again because Cleanup may have set ViewModel to null while the
                        // XML was being parsed or this restore waited for the lock.
                        if (this.ViewModel == null)
                        {
                            this.IsRestoredFromConfig = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(tes.Version))
                        {
                            //不存在Version 属性，需要进行数据转换
                            this.ViewModel.MigrateGoodsTradeSetting(tes.TradeUnits);
                        }

                        // An empty unit list still pushes the 1/1 progress entry so the bar can
                        // complete.
                        if (tes.TradeUnits.Count > 0)
                        {
                            this.ViewModel.LoadTradeUnits(tes.TradeUnits);
                        }
                        else
                        {
                            this.ViewModel.PushProgressInfo(progress);
                        }
                        // Time-optimize settings, the trading-day option and the column
                        // configuration are loaded after the units, still under the lock.
                        this.ViewModel.LoadTradeUnitTimeOptimize(tes.TimeOptimizeModel);
                        this.ViewModel.SetTradingDayOption(tes.TradingDayOption.SummaryType, tes.TradingDayOption.PointedValue);
                        //加载列设置信息
                        this.ViewModel.LoadMetadataConfig(tes.TreeListColumnConfig);
                        LoadFilterOnTacticRunManager?.Invoke();
                    }
                    this.IsRestoredFromConfig = true;
                }
                else
                {
                    // Older format: the whole XML is a list of TradeUnitModel with no version,
                    // column configuration or other options.
                    var data = BriviVik.Common.Serializer.XmlDeserializer<System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>(settingsXml);
                    if (data == null || data.Count < 1)
                    {
                        viewModel.PushProgressInfo(progress);
                        this.IsRestoredFromConfig = true;
                        return;
                    }
                    lock (viewModel)
                    {
                        // Null-conditional because Cleanup may have cleared ViewModel before this
                        // lock was taken.
                        this.ViewModel?.LoadTradeUnits(data);
                    }
                    this.IsRestoredFromConfig = true;
                }
            });
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Stores the serialized XML on this instance's module item.
            this.ModuleItemInfo.SettingsXml = this.GetWorkspaceSetting(workspaceName);
        }

        public override void Cleanup()
        {
            // Runs only once; later calls return at once.
            if (this.m_unload)
                return;
            this.m_unload = true;
            base.Cleanup();
            CyvaNix.Log.Logger.Info("TradeUnitForm.Cleanup Start...");
            // Handlers are removed first so neither timer ticks nor tree events reach the view
            // model while it closes.
            this.RemoveControlEventHandler();
            // Locked on the view model, so a restore task holding the same lock finishes first,
            // and a restore that gets the lock afterwards finds ViewModel null and stops.
            lock (this.ViewModel)
            {
                // Inside the lock the view model's window is closed, both references are broken,
                // and then the helper's font is released.
                this.ViewModel.CloseWinCommand.Execute(null);
                this.ViewModel.View = null;
                this.ViewModel = null;
                this.treeListUIHelper.ManualClose();
                this.treeListUIHelper = null;
            }
            ClientHelper.CleanupGangedGroupUC(this.miGangedGroup);
            CyvaNix.Log.Logger.Info("TradeUnitForm.Cleanup End");
        }

        protected override void OnWorkspaceNameChanged()
        {
            // Forwarded only when a view model and its trade service exist; the base handler runs
            // afterwards in either case.
            if (this.ViewModel != null && this.ViewModel.ProgramTradeService != null)
            {
                this.ViewModel.ProgramTradeService.WorkSpaceName = this.WorkspaceName;
            }
            base.OnWorkspaceNameChanged();
        }

        public void SelectAllGoods()
        {
            this.tlSpace.SelectAll();
        }

        private void miStartAutoTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void miStopAutoTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StopAutoTradeCommand.Execute(null);
        }

        private void miLockTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.LockTradeCommand.Execute(null);
        }

        private void miLockRun_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.LockRunCommand.Execute(null);
        }

        private void miUnLock_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnLockCommand.Execute(null);
        }

        private void miSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.tlSpace.SelectAll();
        }

        private void miBatchNewTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void miCloseTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void miSetDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.SetDataSourceCommand.Execute(null);
        }

        private void miBatchSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchSettingCommand.Execute(null);
        }

        private void miSetTactics_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.SetTacticsCommand.Execute(null);
        }

        private void miTacticTradeSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TacticTradeSettingCommand.Execute(null);
        }

        private void miImportTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void miExportTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void miStartTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StartTradeUnitCommand.Execute(null);
        }

        private void miStopTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void miShowKChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Takes focus before opening the chart.
            this.Focus();
            this.ViewModel.ShowKChartCommand.Execute(null);
        }

        private void miBatchInsertOptimizeTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void miProfitTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Focus();
            this.ViewModel.ProfitTestCommand.Execute(null);
        }

        private void miTimerOptimizeTaskSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TimerOptimizeTaskSettingCommand.Execute(null);
        }

        /// <summary>
        /// Switches the host to the monitor page, then sends every filter-visible unit to it.
        /// </summary>
        private void miActiveTacticAccount_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ActiveFunctionPage?.Invoke(ETacticRunFunction.TacticMonitor);
            this.FireFilterTacticMonintorOnAll();
        }

        private void barButtonMax_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Maximizes or restores within the parent when the parent is a BaseUserControl;
            // otherwise null is passed.
            var parentControl = this.Parent as BaseUserControl;
            this.MaximizeOrRestore(parentControl);
        }

        private void cmMain_Opening(object sender, CancelEventArgs e)
        {
            // Runs each time the context menu opens.
            this.Focus();
            // The portfolio submenu is built once, from every BatchLayerFlag value; each item's
            // lambda captures its own flag, because foreach declares a new variable per iteration.
            if (this.tsAdd2PortfolioReport.DropDownItems.Count == 0)
            {
                foreach (BatchLayerFlag item in Enum.GetValues(typeof(BatchLayerFlag)))
                {
                    var menuItem = new ToolStripMenuItem(NormalCommon.GetDesciption(item));
                    menuItem.Click += (o, eventArgs) =>
                    {
                        this.ViewModel?.AddDataSrcToPortfolioReport(item);
                    };
                    this.tsAdd2PortfolioReport.DropDownItems.Add(menuItem);
                }
            }

            // The link submenu is rebuilt on every opening because its contents depend on the
            // current selection.
            this.tsmiLinkReadTapes.DropDownItems.Clear();
            List<string> refIDs = this.ViewModel.GetSelectedRefIDs();
            // With no selected ref IDs the link submenu is disabled.
            if (refIDs.Count == 0)
            {
                this.tsmiLinkReadTapes.Enabled = false;
                return;
            }
            var readTapeService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            // Limited users without super authorization cannot change links either.
            if (!ModuleItem.IsSuperAuth(this.ImportSetting) && readTapeService.IsLimitUser)
            {
                this.tsmiLinkReadTapes.Enabled = false;
                return;
            }
            // On a system page the service list is scoped to this workspace's name; otherwise an
            // empty name is passed.
            bool isSystemPage = ServiceLocator.Current.GetInstance<IModuleService>().IsCurrentPageModuleSystem();
            List<Tuple<string, string>> serviceNames = readTapeService.GetServiceNames(isSystemPage ? this.WorkspaceName : string.Empty);
            // A none entry is inserted at index 0, ahead of the service list.
            serviceNames.Insert(0, new Tuple<string, string>(readTapeService.NoneName, readTapeService.NoneName));
            this.tsmiLinkReadTapes.Enabled = true;
            // The selected IDs ride on the submenu's Tag so Tsmi_Click can read them later.
            this.tsmiLinkReadTapes.Tag = refIDs;

            // With no current link the none entry at index 0 is checked; a link name missing from
            // the list makes FindIndex return -1, so no item is checked.
            int checkedIndex = 0;
            string linkName = readTapeService.GetLinkServiceName(refIDs);
            if (!string.IsNullOrEmpty(linkName))
            {
                checkedIndex = serviceNames.FindIndex(c => linkName.Equals(c.Item1));
            }

            int index = -1;
            foreach (var serviceName in serviceNames)
            {
                index++;
                // Tag holds the service key (Item1) that Tsmi_Click passes to SetLinkService; Text
                // holds the display name (Item2).
                var tsmi = new ToolStripMenuItem() { Tag = serviceName.Item1, Text = serviceName.Item2 };
                tsmi.Click += this.Tsmi_Click;
                this.tsmiLinkReadTapes.DropDownItems.Add(tsmi);
                if (index == checkedIndex)
                    tsmi.Checked = true;
            }
        }

        private void Tsmi_Click(object sender, EventArgs e)
        {
            // Uses the IDs saved on the submenu when the menu opened; an empty or missing list
            // does nothing.
            var alIDs = this.tsmiLinkReadTapes.Tag as List<string>;
            if (alIDs == null || alIDs.Count < 1)
                return;
            // The link is set on a thread-pool task, off the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().SetLinkService(alIDs, (sender as ToolStripMenuItem).Tag as string);
            });
        }

        private void tsSaveAsDefaultSort_Click(object sender, EventArgs e)
        {
            // Writes the current on-screen order into Seq: walking visible rows from the top, only
            // unit rows are numbered, starting at 1. Rows unit A, instrument a1, unit B give A.Seq
            // 1 and B.Seq 2; children of collapsed units are not visible rows and take no number.
            var viewModel = this.ViewModel;
            int visibleCount = this.tlSpace.VisibleNodesCount;
            for (int seq = 1, index = 0; seq <= visibleCount && index < visibleCount; index++)
            {
                TreeListNode node = this.tlSpace.GetNodeByVisibleIndex(index);
                if (node != null && node.Tag != null && node.Tag is TradeTreeUnitModel)
                {
                    (node.Tag as TradeTreeUnitModel).Seq = seq++;
                }
            }
            // Marks the workspace as changed, then reorders the collection by the new Seq and
            // clears the tree's sort so the saved order is what shows.
            viewModel.WorkspaceIsChanged = true;
            this.tsRestoreDefaultSort_Click(sender, e);
        }

        private void tsRestoreDefaultSort_Click(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel;
            // Rebuilds the collection in Seq order: Clear queues a Reset, which the next tick
            // turns into clearing every node and cache entry, and each Add queues the unit's node
            // to be built again. List.Sort is not stable, so units with equal Seq can change
            // places.
            List<TradeTreeUnitModel> units = viewModel.TradeUnits.ToList();
            units.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            viewModel.TradeUnits.Clear();
            foreach (var unit in units)
            {
                viewModel.TradeUnits.Add(unit);
            }
            // With column sorting cleared, the collection order becomes the display order.
            this.tlSpace.ClearSorting();
        }

        private void tsBatchNewTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void tsCloseTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void tsCloneTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.CloneTradeUnitCommand.Execute(null);
        }

        private void tsImportTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void tsExportTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void tsAdjustTradeSeq_Click(object sender, EventArgs e)
        {
            // After the adjustment the view model can ask for the Seq order to be applied to the
            // tree again.
            this.ViewModel.AdjustTradeUnitCommand.Execute(null);
            if (this.ViewModel.NeedClearSorting)
            {
                this.tsRestoreDefaultSort_Click(sender, e);
            }
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void tsSwitchGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.SwitchGoodsCommand.Execute(null);
        }

        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.DeleteDataSourceCommand.Execute(null);
        }

        private void tsBatchSetDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSetDataSourceCommand.Execute(null);
        }

        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsRestoreCategorySetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.RestoreCategorySettings();
        }

        private void tsSyncByMainRange_Click(object sender, EventArgs e)
        {
            this.ViewModel.SyncByMainRangeCommand.Execute(null);
        }

        private void tsStartAllAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartAllAutoTradeCommand.Execute(null);
        }

        private void tsStartAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void tsStartAllTradeUnit_Click(object sender, EventArgs e)
        {
            // Shows the bar before starting all units; progress entries from the view model update
            // it on later ticks.
            this.ShowBarStatus("正在启动策略单元", false);
            this.ViewModel.StartAllTradeUnitCommand.Execute(null);
        }

        private void tsStartTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartTradeUnitCommand.Execute(null);
        }

        private void tsStopAllAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAllAutoTradeCommand.Execute(null);
        }

        private void tsStopAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAutoTradeCommand.Execute(null);
        }

        private void tsStopAllTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAllTradeUnitCommand.Execute(null);
        }

        private void tsStopTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void tsEditorTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.EditorTacticsCommand.Execute(null);
        }

        private void tsSetTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.SetTacticsCommand.Execute(null);
        }

        private void tsmiParamDynamicChange_Click(object sender, EventArgs e)
        {
            this.ViewModel.ParamDynamicChangeCommand.Execute(null);
        }

        private void tsBatchSetTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSetTacticsCommand.Execute(null);
        }

        private void tsTacticArgCopy_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticsAryCopyCommand.Execute(null);
        }

        private void tsCopyAccountRates_Click(object sender, EventArgs e)
        {
            this.ViewModel.CopyAccountRatesCommand.Execute(null);
        }

        private void tsTacticTradeSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticTradeSettingCommand.Execute(null);
        }

        private void tsGroupRename_Click(object sender, EventArgs e)
        {
            this.ViewModel.GroupRenameCommand.Execute(null);
        }

        private void tsUnitRename_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitRenameCommand.Execute(null);
        }

        private void tsBatchInsertOptimizeTask_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void tsAppendTimerOptimizeTask_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendTimerOptimizeTaskCommand.Execute(null);
        }

        private void tsShowKChart_Click(object sender, EventArgs e)
        {
            this.ViewModel.ShowKChartCommand.Execute(null);
        }

        private void tsLayerDetailData_Click(object sender, EventArgs e)
        {
            this.ViewModel.LayerDetailDataCommand.Execute(null);
        }

        private void tsExportCapital_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportCapitalCommand.Execute(null);
        }

        private void tsProfitTest_Click(object sender, EventArgs e)
        {
            this.ViewModel.ProfitTestCommand.Execute(null);
        }

        private void tsAdd2CapitalCurve_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddDataSrcToCapitalCurve();
        }

        private void tsQuickOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.QuickOrderCommand.Execute(null);
        }

        private void tsTrader_Click(object sender, EventArgs e)
        {
            this.ViewModel.TraderCommand.Execute(null);
        }

        private void tsMulOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.MulOrderCommand.Execute(null);
        }

        private void tsAppendToCustomQuote_Click(object sender, EventArgs e)
        {
            // Passes this view as the command parameter.
            this.ViewModel.AppendToCustomQuoteCommand.Execute(this);
        }

        private void tsmiEventSend_Click(object sender, EventArgs e)
        {
            this.ViewModel.ShowEventSend();
        }

        /// <summary>
        /// 按策略单元ID过滤界面显示
        /// </summary>
        public void FilterTradeUnit(System.Collections.Generic.List<Tuple<int, bool>> tradeUnitIDList)
        {
            // Each tuple is (unit ID, visible). BeginUpdate with EndUpdate in finally batches all
            // visibility changes into one repaint.
            this.tlSpace.BeginUpdate();
            try
            {
                bool needRefreshVisibleData = false;
                var visibleIdSet = new System.Collections.Generic.HashSet<int>();
                foreach (var item in tradeUnitIDList)
                {
                    if (item.Item2)
                        visibleIdSet.Add(item.Item1);
                    // An unknown ID is cached with its visibility and no node;
                    // HandleUnitNodeChange applies the flag when the unit's node is created. No
                    // refresh is needed for it since nothing of that unit is on screen.
                    if (!this.htCacheTreeListNode.ContainsKey(item.Item1))
                    {
                        this.htCacheTreeListNode.Add(item.Item1, new TreeUnitListNodeInfo() { ID = item.Item1, FilterVisible = item.Item2 });
                        //只有界面已经有该tradeUnit的结点时，才需要refresh一下数据，因为压根没有查询界面显示
                    }
                    else
                    {
                        var eGood = this.htCacheTreeListNode[item.Item1];
                        // A refresh is needed only when a unit currently listed in the viewport
                        // changes visibility, since its cells may hold pending fields that were
                        // skipped while hidden.
                        if (!needRefreshVisibleData && eGood.FilterVisible != item.Item2 && this.htTradeUnitID.ContainsKey(item.Item1))
                        {
                            needRefreshVisibleData = true;
                        }
                        eGood.FilterVisible = item.Item2;
                        // The unit row and each of its built child rows take the new visibility.
                        if (eGood.Node != null)
                        {
                            eGood.Node.Visible = item.Item2;
                            foreach (TreeListNode itemSub in eGood.Node.Nodes)
                            {
                                itemSub.Visible = item.Item2;
                            }
                        }
                    }
                }
                // The trade service receives the set of IDs marked visible in this call.
                this.ViewModel.ProgramTradeService.SetVisibleTradeUnitIDSet(visibleIdSet);
                // Re-queues pending cell values of viewport rows so a unit that has just been
                // shown gets current data on the next tick.
                if (needRefreshVisibleData)
                    this.RefreshVisibleNodeData();
            }
            finally
            {
                this.tlSpace.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    

        /// <summary>
        /// GetService from IoC container
        /// </summary>
        private Microsoft.Practices.ServiceLocation.IServiceLocator services
        {
            get
            {
                // Resolved on first use and cached.
                if (_services == null)
                {
                    _services = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
                }
                return _services;
            }
        }

        private IModuleService moduleService
        {
            get
            {
                if (_moduleService == null)
                {
                    _moduleService = services.GetInstance<IModuleService>();
                }
                return _moduleService;
            }
        }

        #region ColumnConfig

        private void tsColumnEditor_Click(object sender, EventArgs e)
        {
            // Opens the column editor on a view model created from the current configuration;
            // vm.Succeed is read once ShowUserControl returns, and the returned form is disposed
            // after that check.
            var vm = ViewModel.CreateEditorViewModel();
            System.Windows.Forms.Form ShowForm()
            {
                var uc = new BriviVik.Modules.TradeUnit.Views.ColumnEditor.ColumnEditorUC(vm);
                var formOption=FormOptions.CreateSolid(
                    string.Format(Properties.Resources.FormTitleFormatString, Properties.Resources.ColumnEditorCaptionString), uc.Size);

                return moduleService.ShowUserControl(uc,formOption);
            }
            using (ShowForm())
            {
                if (vm.Succeed)
                {
                    var changedItems = vm.ChangedItems;
                    // Only the changed metadata returned by RefreshMetadata is pushed to the
                    // columns, and the configuration is then marked as ready to save.
                    PushConfig2UIColumns(ViewModel.RefreshMetadata(changedItems));
                    ViewModel.MarkConfigCanSave();
                }
            }
        }

        private void PushConfig2UIColumns(IEnumerable<TreeListColumnMetadata> changedItems)
        {
            // An empty change set returns before BeginUpdate, so no update pair is opened.
            if (changedItems.IsEmpty())
                return;
            tlSpace.BeginUpdate();

            // Metadata whose key has no column in columnLocator is skipped. Hidden columns are
            // applied first and visible ones in ascending VisibleIndex, so each visible column is
            // placed after the columns to its left have been set.
            void FillBack(IEnumerable<TreeListColumnMetadata> items)
            {
                foreach (var item in items)
                {
                    var key = item.GetKey();
                    if (columnLocator.ContainsKey(key))
                    {
                        item.FillBackToTreeListColumn(columnLocator[key]);
                    }
                }
            }

            //hide first
            FillBack(changedItems.Where(x => x.Visible == false));
            //reorder
            FillBack(changedItems.Where(x => x.Visible == true).OrderBy(x => x.VisibleIndex));

            tlSpace.EndUpdate();
        }

        private void SetColumnLock()
        {
            // Locks each key in LockColumnKeys that has a column; that array holds only Seq.
            Array.ForEach(LockColumnKeys, new Action<string>((key) =>
            {
                if (columnLocator.TryGetValue(key, out var column))
                {
                    column.SetLock();
                }
            }));
        }

        /// <summary>
        /// not guaranteed thread-safe
        /// </summary>
        private TreeListColumnMetadata[] GetMetadataCopy()
        {
            // Each entry is cloned so the view model can change its copy without touching the
            // defaults.
            return defaultMetadataBackup
                .Select(x => x.Clone())
                .ToArray();
        }

        private void LoadDefaultColumnsCore()
        {
            var clms = tlSpace.Columns;
            // Keys come from GetKey on each designer column; ToDictionary throws if two columns
            // produce the same key.
            columnLocator = clms.ToDictionary(x => x.GetKey());
            SetColumnLock();
            // Taken before any saved configuration is applied, so it records the designer
            // defaults.
            defaultMetadataBackup = clms
                .Select(c => c.CreateMetadata())
                .ToArray();
        }

        private void InitOnLoad()
        {
            // Order: locator and defaults first, then the view model receives the copy factory,
            // then the one-shot config listener and the width listener are attached.
            LoadDefaultColumnsCore();
            ViewModel.InitDefaultConfig(GetMetadataCopy);
            ViewModel.ColumnConfigLoaded += ViewModel_ColumnConfigLoaded;
            tlSpace.BeginInit();
            // From here on, every column width change is reported to the view model.
            tlSpace.ColumnWidthChanged += TlSpace_ColumnWidthChanged;
            tlSpace.EndInit();
        }

        private void ViewModel_ColumnConfigLoaded(object sender, object e)
        {
            void FillBack()
            {
                PushConfig2UIColumns(ViewModel.TreeListColumnMetadatas);
            }
            // Handles one load only: the handler removes itself before doing anything else.
            ViewModel.ColumnConfigLoaded -= ViewModel_ColumnConfigLoaded;
            // The event can be raised from a thread other than the tree's, so the fill-back is
            // marshaled with BeginInvoke in that case and run directly otherwise.
            if (tlSpace.InvokeRequired)
                tlSpace.BeginInvoke(new Action(FillBack));
            else
                FillBack();
        }

        /// <summary>
        /// save width whenever changed
        /// </summary>
        private void TlSpace_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            var column = e.Column;
            // Each width change is saved to the view model under the column's key.
            ViewModel.ChangeColumnWidth(column.GetKey(), column.Width);
        }
        #endregion


        #region xml
        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleNodeChange()
        {
            // Returns at once when nothing is queued, so an idle tick opens no unbound load.
            TradeUnitChangeInfo nodeInfo;
            if (!UnitsChangeQueue.TryDequeue(out nodeInfo))
                return;
            // The stopwatch runs only while a change is applied and its time adds up across the
            // loop; once the total passes 200 ms the rest of the queue waits for the next tick,
            // which keeps the UI responsive during large loads.
            watchRefresh.Restart();
            // BeginUnboundLoad and EndUnboundLoad wrap every node append and removal in this
            // batch.
            tlSpace.BeginUnboundLoad();
            do
            {
                switch (nodeInfo.NodeType)
                {
                    case eNodeType.NodeType_Unit:
                        {
                            HandleUnitNodeChange(nodeInfo.EventData);
                        }
                        break;
                    case eNodeType.NodeType_Goods:
                        {
                            HandleGoodsNodeChanged(nodeInfo.EventData);
                        }
                        break;
                    // Entries of any other node type are dropped.
                    default:
                        break;
                }
                watchRefresh.Stop();

                if (watchRefresh.ElapsedMilliseconds > 200 || !UnitsChangeQueue.TryDequeue(out nodeInfo)) break;
                watchRefresh.Start();
            } while (true);
            tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// 处理属性变化
        /// </summary>
        private void HandlePropertyChanged()
        {
            TradeUnitPropertyChangeInfo changeInfo;
            // Peek, apply, then dequeue: an entry leaves the queue only after it has been applied.
            if (!PropertyChangeQueue.TryPeek(out changeInfo))
            {
                //没事需要Update
                if (ViewModel.SummaryData.IsChanged)
                {
                    // With nothing queued, the footer is repainted only when the summary data has
                    // flagged a change, and the flag is cleared first.
                    ViewModel.SummaryData.IsChanged = false;
                    tlSpace.InvalidateSummaryFooterPanel();
                }

                return;
            }
            // Unlike HandleNodeChange this loop has no time limit; it runs until the queue is
            // empty, including entries added while it runs.
            tlSpace.BeginUpdate();
            do
            {
                HandlePropertyChanged(changeInfo.Sender, changeInfo.EventData);
                PropertyChangeQueue.TryDequeue(out changeInfo);
            } while (PropertyChangeQueue.TryPeek(out changeInfo));
            tlSpace.EndUpdate();
        }

        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on whatever thread raised the event; it only wires model events and enqueues,
            // leaving all tree work to the timer tick.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // For each added unit, its own PropertyChanged, its Goods collection and
                        // each goods item already in that collection are wired; goods added later
                        // are wired in TreeGoods_CollectionChanged.
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                (item as TradeTreeUnitModel).PropertyChanged += TradeUnit_PropertyChanged;
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                treeModel.Goods.CollectionChanged += TreeGoods_CollectionChanged;

                                foreach (var goods in treeModel.Goods)
                                {
                                    goods.PropertyChanged += TradeGoods_PropertyChanged;
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        // Removal unhooks the unit's PropertyChanged and its Goods collection.
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                (item as TradeTreeUnitModel).PropertyChanged -= TradeUnit_PropertyChanged;
                                (item as TradeTreeUnitModel).Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                            }
                        }
                        break;

                    }
                // Nothing is unwired here for Reset; HandleUnitNodeChange unwires every cached
                // unit when the Reset entry is processed.
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    {
                        CyvaNix.Log.Logger.Info($"TradeUnit.TradeUnits_CollectionChanged :{e.Action} NoHandled");
                        break;
                    }
            }
            // Every action, Reset and unhandled ones included, is queued so the tick replays the
            // changes in the order they happened.
            var nodeInfo = new TradeUnitChangeInfo
            {
                NodeType = eNodeType.NodeType_Unit,
                EventData = e
            };
            UnitsChangeQueue.Enqueue(nodeInfo);
        }

        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                TreeUnitListNodeInfo nodeInfo = null;
                                // An existing entry that already has a node means the unit is
                                // shown, so a repeated Add for it is skipped.
                                if (htCacheTreeListNode.ContainsKey(treeModel.ID))
                                {
                                    nodeInfo = htCacheTreeListNode[treeModel.ID];
                                    if (nodeInfo.Node != null)
                                        continue;
                                    //存在原先的， 说明刚创建,原先只创建内存数据， 并没有添加到 树 里 现在需要加入树
                                    //更新信息
                                    nodeInfo.Data = treeModel;

                                    //添加到树中
                                    nodeInfo.Node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(treeModel), null, treeModel);

                                    // IsLoadChild records whether child nodes are built now, for
                                    // an expanded unit, or on first expand.
                                    nodeInfo.IsLoadChild = treeModel.Expand;
                                }
                                else
                                {
                                    //创建
                                    nodeInfo = new TreeUnitListNodeInfo
                                    {
                                        ID = treeModel.ID,
                                        Data = treeModel,
                                        Node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(treeModel), null, treeModel),
                                        IsLoadChild = treeModel.Expand,
                                        FilterVisible = true,
                                    };
                                    //添加Node 节点 CacheMap 为了添加组合品种型套利单用的
                                    htCacheTreeListNode.Add(treeModel.ID, nodeInfo);
                                }
                                // The new node takes the cached filter visibility, which
                                // FilterTradeUnit may have set before the node existed.
                                TreeListNode parentNode = nodeInfo.Node;
                                parentNode.Visible = nodeInfo.FilterVisible;
                                List<TradeTreeGoodsModel> goodsModelList = treeModel.ReadAllGoods();
                                if (goodsModelList.Count == 0)
                                {
                                    //不包含自动套利
                                    continue;
                                }
                                // Collapsed unit: children are recorded with null nodes and
                                // HasChildren shows the expander; TlSpace_BeforeExpand builds the
                                // nodes later.
                                if (!treeModel.Expand)
                                {
                                    //缓存WCF下来的数据，等待UI展开加载
                                    parentNode.HasChildren = goodsModelList.Count > 0;

                                    foreach (var goodsModel in goodsModelList)
                                    {
                                        // A GoodsID already recorded under this unit is not added
                                        // again.
                                        if (!nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                        {
                                            nodeInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = null });
                                        }
                                    }
                                }
                                else
                                {
                                    //直接加载
                                    foreach (var goodsModel in goodsModelList)
                                    {
                                        // Expanded unit: each new child node is created now with
                                        // the unit's filter visibility, and the unit node is then
                                        // expanded.
                                        if (!nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                        {
                                            TreeListNode goodsNode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(goodsModel), parentNode, goodsModel);
                                            goodsNode.Visible = nodeInfo.FilterVisible;
                                            nodeInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = goodsNode });
                                        }
                                    }
                                    parentNode.Expand();
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                if (htCacheTreeListNode.ContainsKey(treeModel.ID))
                                {
                                    TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[treeModel.ID];
                                    //先解除关系
                                    nodeInfo.Node.Tag = null;
                                    // Clearing Tag first leaves the removed node without a model
                                    // reference; the cache entry is dropped too, so a later Add of
                                    // the same ID builds a fresh entry.
                                    tlSpace.Nodes.Remove(nodeInfo.Node);
                                    htCacheTreeListNode.Remove(treeModel.ID);
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        //清空所有节点  事件取消关系
                        foreach (TreeUnitListNodeInfo nodeInfo in htCacheTreeListNode.Values)
                        {
                            // Reset unwires every cached unit, its Goods collection and each
                            // recorded child, drops node references, then clears the tree and the
                            // whole cache, including filter flags stored for units that had no
                            // node.
                            nodeInfo.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                            nodeInfo.Data.Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                            foreach (var goodsInfo in nodeInfo.Childs.ReadChildList())
                            {
                                goodsInfo.Data.PropertyChanged -= TradeGoods_PropertyChanged;
                                goodsInfo.Node = null;
                            }
                            nodeInfo.Node = null;
                        }
                        tlSpace.Nodes.Clear();
                        htCacheTreeListNode.Clear();
                        break;
                    }
            }
        }

        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Wires or unwires goods items as they join or leave a unit's Goods, then queues the
            // change for HandleGoodsNodeChanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                (item as TradeTreeGoodsModel).PropertyChanged += TradeGoods_PropertyChanged;
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                (item as TradeTreeGoodsModel).PropertyChanged -= TradeGoods_PropertyChanged;
                            }
                        }
                        break;

                    }
                default:
                    {
                        CyvaNix.Log.Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                        break;
                    }
            }
            // Goods changes share the queue with unit changes, so both are applied in the order
            // they happened.
            var nodeInfo = new TradeUnitChangeInfo
            {
                NodeType = eNodeType.NodeType_Goods,
                EventData = e
            };
            UnitsChangeQueue.Enqueue(nodeInfo);
        }

        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                TradeTreeGoodsModel goodsModel = item as TradeTreeGoodsModel;
                                // A goods model's DataObject.ID is the ID of the unit that owns
                                // it; goods of a unit that is not cached are ignored.
                                if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                                {
                                    TreeUnitListNodeInfo unitInfo = htCacheTreeListNode[goodsModel.DataObject.ID];
                                    TreeListNode goodsNode = null;
                                    // The unit row gains an expander even if its children have not
                                    // been built yet.
                                    if (!unitInfo.Node.HasChildren)
                                    {
                                        //没有孩子的情况下  更新 
                                        unitInfo.Node.HasChildren = true;
                                    }

                                    // A GoodsID already recorded under the unit is ignored.
                                    if (!unitInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                    {
                                        // Nodes are built only for units whose children are
                                        // loaded; otherwise the child is recorded with a null node
                                        // for BeforeExpand to build.
                                        if (unitInfo.IsLoadChild)
                                        {
                                            // An item inserted at index 0 is appended and then
                                            // moved to the first position; an item at any other
                                            // index is appended at the end.
                                            if (e.NewStartingIndex == 0)
                                            {
                                                goodsNode = unitInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goodsModel));
                                                tlSpace.SetNodeIndex(goodsNode, e.NewStartingIndex);
                                                goodsNode.Tag = goodsModel;
                                            }
                                            else
                                            {
                                                goodsNode = unitInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goodsModel));
                                                goodsNode.Tag = goodsModel;
                                            }
                                        }
                                        unitInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = goodsNode });
                                    }
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                TradeTreeGoodsModel goodsModel = item as TradeTreeGoodsModel;
                                if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                                {
                                    TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[goodsModel.DataObject.ID];

                                    if (nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                    {
                                        // The node is null when the unit's children were never
                                        // built; the record is removed in both cases.
                                        TreeListNode node = nodeInfo.Childs[goodsModel.GoodsID].Node;
                                        //解除关系
                                        if (node != null)
                                        {
                                            node.Tag = null;
                                            nodeInfo.Node.Nodes.Remove(node);
                                        }
                                        nodeInfo.Childs.Remove(goodsModel.GoodsID);
                                    }
                                }
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Other actions are logged and leave the tree unchanged.
                        CyvaNix.Log.Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                        return;
                    }
            }
        }

        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only queued here; HandlePropertyChanged applies it on the next tick.
            TradeUnitPropertyChangeInfo changeInfo = new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            };
            PropertyChangeQueue.Enqueue(changeInfo);
        }

        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TradeUnitPropertyChangeInfo changeInfo = new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            };
            PropertyChangeQueue.Enqueue(changeInfo);
        }

        /// <summary>
        /// 处理属性变化
        /// </summary>
        private bool HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatches by sender type and returns false when the owning unit is not cached. An
            // exception while updating a cell is logged and the method still returns true.
            try
            {
                if (sender is TradeTreeUnitModel)
                {
                    //自动套利单
                    TradeTreeUnitModel treeUnitModel = sender as TradeTreeUnitModel;
                    if (!htCacheTreeListNode.ContainsKey(treeUnitModel.ID))
                        return false;

                    UpdateTreeCellValue(e.PropertyName, treeUnitModel);
                }
                else if (sender is TradeTreeGoodsModel)
                {
                    TradeTreeGoodsModel goodsModel = sender as TradeTreeGoodsModel;

                    if (!htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                        return false;

                    UpdateTreeCellValue(e.PropertyName, goodsModel);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("HandlePropertyChanged is Error, " + e.PropertyName + ", " + sender.ToString(), ex);
            }
            return true;
        }

        /// <summary>
        /// 根据树节点缓存属性 和当前缓存的属性名 来更新树的显示
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="treeUnitModel"></param>
        private void UpdateTreeCellValue(string fieldName, TradeTreeUnitModel treeUnitModel)
        {
            // Returns for unknown units and for units whose node has not been built.
            if (!htCacheTreeListNode.ContainsKey(treeUnitModel.ID))
                return;

            //树节点未创建
            TreeUnitListNodeInfo nodeCacheInfo = htCacheTreeListNode[treeUnitModel.ID];
            if (nodeCacheInfo.Node == null)
            {
                return;
            }
            // Visibility is reapplied from the filter flag on every update.
            nodeCacheInfo.Node.Visible = nodeCacheInfo.FilterVisible;
            // The field is marked pending first and unmarked only after the switch below, so each
            // early return leaves it pending for RefreshVisibleNodeData.
            nodeCacheInfo.CacheFieldNameSet.Add(fieldName);
            // A filtered-out unit keeps the field pending and gets no cell write.
            if (!nodeCacheInfo.FilterVisible)
            {
                return;
            }

            // With no sorted column, only units with a row in the viewport are written. When any
            // column is sorted, each cached, filter-visible unit is written, so sorted columns
            // hold current values for rows off screen too.
            if (this.tlSpace.SortedColumnCount == 0 &&
                !this.htTradeUnitID.ContainsKey(nodeCacheInfo.ID))
            {
                return;
            }

            switch (fieldName)
            {
                // A GoodsID change writes no cell; it sets both saved counts to -1, forcing the
                // next tick to rebuild the viewport list.
                case "GoodsID":
                    {
                        currentVisibleNodesCount = -1;
                        currentVisibleRowCount = -1;
                        break;
                    }
                case "Seq":
                    {
                        nodeCacheInfo.Node.SetValue("Seq", treeUnitModel.Seq);
                        break;
                    }
                case "AutoTradeStatusNote":
                    {
                        // The status note cell shows AutoTradeStatusNote followed directly by
                        // StatusEx, so a change to either property rewrites the whole cell: note X
                        // with StatusEx Y shows XY.
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusNote", treeUnitModel.AutoTradeStatusNote + treeUnitModel.StatusEx);
                        break;
                    }
                case "AutoTradeStatusDesc":
                    {
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusDesc", treeUnitModel.AutoTradeStatusDesc);
                        break;
                    }
                case "TradingDay":
                    {
                        nodeCacheInfo.Node.SetValue("TradingDay", treeUnitModel.TradingDay);
                        break;
                    }
                case "StatusEx":
                    {
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusNote", treeUnitModel.AutoTradeStatusNote + treeUnitModel.StatusEx);
                        break;
                    }
                case "GroupName":
                    {
                        nodeCacheInfo.Node.SetValue("GroupName", treeUnitModel.GroupName);
                        break;
                    }
                case "UnitName":
                    {
                        nodeCacheInfo.Node.SetValue("UnitName", treeUnitModel.UnitName);
                        break;
                    }
                case "Formular":
                    {
                        nodeCacheInfo.Node.SetValue("Formular", treeUnitModel.Formular);
                        break;
                    }
                case "GoodsCode":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsCode", treeUnitModel.GoodsCode);
                        break;
                    }
                case "GoodsAbbr":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsAbbr", treeUnitModel.GoodsAbbr);
                        break;
                    }
                case "TermDesc":
                    {
                        nodeCacheInfo.Node.SetValue("TermDesc", treeUnitModel.TermDesc);
                        break;
                    }
                case "GoodsCodeType":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsCodeType", treeUnitModel.GoodsCodeType);
                        break;
                    }
                case "EnableAlgoDesc":
                    {
                        nodeCacheInfo.Node.SetValue("EnableAlgoDesc", treeUnitModel.EnableAlgoDesc);
                        break;
                    }
                case "BeginTime":
                    {
                        // Times are Unix milliseconds, formatted as date strings for begin and end
                        // and as a time string for UpdateTime.
                        nodeCacheInfo.Node.SetValue("BeginTime", CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeUnitModel.BeginTime, true));
                        break;
                    }
                case "EndTime":
                    {
                        nodeCacheInfo.Node.SetValue("EndTime", CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeUnitModel.EndTime, true));
                        break;
                    }
                case "UpdateTime":
                    {
                        nodeCacheInfo.Node.SetValue("UpdateTime", CyvaNix.Common.NormalCommon.UnixMillTimeToTimeFormatString(treeUnitModel.UpdateTime));
                        break;
                    }
                case "BarCount":
                    {
                        nodeCacheInfo.Node.SetValue("BarCount", treeUnitModel.BarCount);
                        break;
                    }
                case "PositionLong":
                    {
                        nodeCacheInfo.Node.SetValue("PositionLong", treeUnitModel.PositionLong);
                        break;
                    }
                case "PositionShort":
                    {
                        nodeCacheInfo.Node.SetValue("PositionShort", treeUnitModel.PositionShort);
                        break;
                    }
                case "TodayProfit":
                    {
                        nodeCacheInfo.Node.SetValue("TodayProfit", treeUnitModel.TodayProfit);
                        break;
                    }
                case "PositionProfit":
                    {
                        nodeCacheInfo.Node.SetValue("PositionProfit", treeUnitModel.PositionProfit);
                        break;
                    }
                case "LastPrice":
                    {
                        // LastPrice is written as text formatted with the unit's DigitFormat.
                        nodeCacheInfo.Node.SetValue("LastPrice", treeUnitModel.LastPrice.ToString(treeUnitModel.DigitFormat));
                        break;
                    }
                case "ChangeCPercent":
                    {
                        nodeCacheInfo.Node.SetValue("ChangeCPercent", treeUnitModel.ChangeCPercent);
                        break;
                    }
                case "DBaseAccountTotalLong":
                    {
                        nodeCacheInfo.Node.SetValue("DBaseAccountTotalLong", treeUnitModel.DBaseAccountTotalLong);
                        break;
                    }
                case "DBaseAccountTotalShort":
                    {
                        nodeCacheInfo.Node.SetValue("DBaseAccountTotalShort", treeUnitModel.DBaseAccountTotalShort);
                        break;
                    }
                case "BaseAccountRatio":
                    {
                        nodeCacheInfo.Node.SetValue("BaseAccountRatio", treeUnitModel.BaseAccountRatio);
                        break;
                    }
                case "TotalProfit":
                    {
                        nodeCacheInfo.Node.SetValue("TotalProfit", treeUnitModel.TotalProfit);
                        break;
                    }
                case "MaxRetreat":
                    {
                        nodeCacheInfo.Node.SetValue("MaxRetreat", treeUnitModel.MaxRetreat);
                        break;
                    }
            }
            // Fields without a case are unmarked too, with no cell change.
            nodeCacheInfo.CacheFieldNameSet.Remove(fieldName);
        }
        #endregion
    

        //添加并修改树形缓存节点表
        private void UpdateTreeCellValue(string fieldName, TradeTreeGoodsModel treeGoodsModel)
        {
            // Same rules as the unit overload, applied to one instrument row under its unit.
            if (!htCacheTreeListNode.ContainsKey(treeGoodsModel.DataObject.ID))
                return;

            TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[treeGoodsModel.DataObject.ID];
            nodeInfo.Node.Visible = nodeInfo.FilterVisible;
            if (!nodeInfo.Childs.ContainsKey(treeGoodsModel.GoodsID))
                return;
            TreeGoodsListNodeInfo goodsNodeInfo = nodeInfo.Childs[treeGoodsModel.GoodsID];
            TreeListNode goodsNode = goodsNodeInfo.Node;
            if (goodsNode == null)
                return;
            // Marked pending before the filter and viewport checks, so skipped fields are
            // re-queued by RefreshVisibleNodeData later.
            goodsNodeInfo.CacheFieldNameSet.Add(fieldName);
            goodsNode.Visible = nodeInfo.FilterVisible;
            if (!nodeInfo.FilterVisible)
                return;

            // With no sorted column, both the unit and this GoodsID must be listed in the viewport
            // map for the cell to be written.
            if (tlSpace.SortedColumnCount == 0)
            {
                if (!htTradeUnitID.ContainsKey(nodeInfo.ID))
                    return;
                if (!htTradeUnitID[nodeInfo.ID].Contains(treeGoodsModel.GoodsID))
                    return;
            }

            // Only instrument columns are handled; unit-level columns such as profits are not
            // written to instrument rows.
            switch (fieldName)
            {
                case "GoodsCode":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsCode);
                    break;

                case "GoodsAbbr":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsAbbr);
                    break;

                case "TermDesc":
                    goodsNode.SetValue(fieldName, treeGoodsModel.TermDesc);
                    break;

                case "GoodsCodeType":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsCodeType);
                    break;

                case "EnableAlgoDesc":
                    goodsNode.SetValue(fieldName, treeGoodsModel.EnableAlgoDesc);
                    break;

                case "BeginTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeGoodsModel.BeginTime, true));
                    break;

                case "EndTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeGoodsModel.EndTime, true));
                    break;

                case "UpdateTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToTimeFormatString(treeGoodsModel.UpdateTime));
                    break;

                case "BarCount":
                    goodsNode.SetValue(fieldName, treeGoodsModel.BarCount);
                    break;

                case "PositionLong":
                    goodsNode.SetValue(fieldName, treeGoodsModel.PositionLong);
                    break;

                case "PositionShort":
                    goodsNode.SetValue(fieldName, treeGoodsModel.PositionShort);
                    break;

                case "LastPrice":
                    goodsNode.SetValue(fieldName, treeGoodsModel.LastPrice.ToString(treeGoodsModel.DigitFormat));
                    break;

                case "ChangeCPercent":
                    goodsNode.SetValue(fieldName, treeGoodsModel.ChangeCPercent);
                    break;

                case "DBaseAccountTotalLong":
                    goodsNode.SetValue(fieldName, treeGoodsModel.DBaseAccountTotalLong);
                    break;

                case "DBaseAccountTotalShort":
                    goodsNode.SetValue(fieldName, treeGoodsModel.DBaseAccountTotalShort);
                    break;

                case "BaseAccountRatio":
                    goodsNode.SetValue(fieldName, treeGoodsModel.BaseAccountRatio);
                    break;
            }
            // Unmarked once the switch has run, whether or not a cell was written.
            goodsNodeInfo.CacheFieldNameSet.Remove(fieldName);
        }

        /// <summary>
        /// Turns each pending field of viewport rows into a synthetic PropertyChanged entry on
        /// PropertyChangeQueue; HandlePropertyChanged applies them on a later tick. Both the unit
        /// row and each listed instrument row are covered.
        /// </summary>
        private void RefreshVisibleNodeData()
        {
            foreach (KeyValuePair<int, List<int>> kvUnit in htTradeUnitID)
            {
                if (!htCacheTreeListNode.ContainsKey(kvUnit.Key))
                    return;
                TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[kvUnit.Key];
                if (nodeInfo.CacheFieldNameSet.Count > 0)
                {
                    var unitCacheList = nodeInfo.CacheFieldNameSet.ToList();
                    foreach (var fieldName in unitCacheList)
                    {
                        PropertyChangedEventArgs e = new PropertyChangedEventArgs(fieldName);
                        PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                        {
                            Sender = nodeInfo.Data,
                            EventData = e
                        });
                    }
                }

                foreach (int goodsID in kvUnit.Value)
                {
                    // The unit row's own GoodsID is in the list as well, since
                    // RecreateTradeUnitIDList adds one entry per row, and that row was handled
                    // above, so it is skipped here.
                    if (goodsID == nodeInfo.Data.GoodsID)
                        continue;
                    // GoodsID values with no child record under the unit are skipped.
                    if (!nodeInfo.Childs.ContainsKey(goodsID))
                        continue;
                    var nodeGoodsInfo = nodeInfo.Childs[goodsID];
                    var goodsData = nodeGoodsInfo.Data;
                    if (nodeGoodsInfo.CacheFieldNameSet.Count > 0)
                    {
                        var goodsCacheList = nodeGoodsInfo.CacheFieldNameSet.ToList();
                        foreach (var fieldName in goodsCacheList)
                        {
                            PropertyChangedEventArgs e = new PropertyChangedEventArgs(fieldName);
                            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                            {
                                Sender = goodsData,
                                EventData = e
                            });
                        }
                    }
                }
 
            }
        }

        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // Scrolling invalidates the viewport list; -1 forces a rebuild on the next tick.
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        private void RecreateTradeUnitIDList()
        {
            // Records the counts that Timer_Tick compares against and clears the old map.
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            htTradeUnitID.Clear();

            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;
            // Reads rows from the top visible index through VisibleRowCount plus one more,
            // covering a partly shown last row: top 10 with 20 rows reads indexes 10 to 30.
            // Indexes past the end give null nodes and are skipped.
            int minIndex = tlSpace.TopVisibleNodeIndex;
            int maxIndex = tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount + 1;
            for (int i = minIndex; i < maxIndex; i++)
            {
                var node = tlSpace.GetNodeByVisibleIndex(i);
                if (node == null || node.Tag == null || !(node.Tag is TradeBaseModel))
                    continue;

                // Each row adds its GoodsID under its unit's ID, so a unit whose row and two
                // instrument rows are on screen maps to three GoodsID values, the unit row's
                // first.
                TradeBaseModel treeNodeModel = node.Tag as TradeBaseModel;
                if (htTradeUnitID.ContainsKey(treeNodeModel.DataObject.ID))
                {
                    htTradeUnitID[treeNodeModel.DataObject.ID].Add(treeNodeModel.GoodsID);
                }
                else
                {
                    List<int> goodsList = new List<int>() { treeNodeModel.GoodsID };
                    htTradeUnitID.Add(treeNodeModel.DataObject.ID, goodsList);
                }
            }
            // Pending fields of the new viewport rows are re-queued, then the map is handed to the
            // view model.
            RefreshVisibleNodeData();
            ViewModel.SetRefreshTradeUnitList(htTradeUnitID);
        }

        /// <summary>
        /// Set by a header click on a sortable column and consumed by the next Timer_Tick, by which
        /// time the tree has applied the new sort.
        /// </summary>
        private bool columnSortChange { get; set; } = false;

        private void TlSpace_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks are handled, and only on a column header or on a cell.
            if (e.Button != MouseButtons.Left)
                return;

            var pt = new Point(e.X, e.Y);
            TreeListHitInfo info = tlSpace.CalcHitInfo(pt);
            if (info.Column == null)
                return;

            if (info.HitInfoType == HitInfoType.Column)
            {
                // The leftmost 16 pixels of the Seq header act as an expand-all toggle: sorting is
                // turned off for that click so the toggle does not also sort, and a click
                // elsewhere on the header turns sorting back on.
                if (string.Compare(info.Column.FieldName, "Seq") == 0)
                {
                    var colInfo = tlSpace.ViewInfo.ColumnsInfo[info.Column];
                    Rectangle imgBound = new Rectangle(colInfo.Bounds.Left + 2, colInfo.Bounds.Top, 16, colInfo.Bounds.Height);
                    if (imgBound.Contains(pt))
                    {
                        info.Column.OptionsColumn.AllowSort = false;
                        // After the command, IsExpand decides the direction: image 1 with every
                        // node expanded, or image 0 with every node collapsed.
                        ViewModel.ExpandAllTradeUnitCommand.Execute(null);
                        if (ViewModel.IsExpand)
                        {
                            info.Column.ImageIndex = 1;
                            tlSpace.ExpandAll();
                        }
                        else
                        {
                            info.Column.ImageIndex = 0;
                            tlSpace.CollapseAll();
                        }
                    }
                    else
                        info.Column.OptionsColumn.AllowSort = true;
                    return;
                }
                else if (tradeUnitSortColumnDic.ContainsKey(info.Column.FieldName))
                {
                    // Any other sortable header click flags a sort change for the next tick.
                    columnSortChange = true;
                }
            }
            else if (info.HitInfoType == HitInfoType.Cell || info.HitInfoType == HitInfoType.RowIndicator)
            {
                // Cell clicks are handled only on unit rows.
                if (info.Node == null || info.Node.Tag == null || !(info.Node.Tag is ZenleTec.Modules.Entities.TradeUnit.TradeTreeUnitModel))
                    return;

                TradeTreeUnitModel unitModel = info.Node.Tag as TradeTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unitModel.ID))
                    return;

                TreeUnitListNodeInfo treeInfo = htCacheTreeListNode[unitModel.ID];
                // In the tactic run manager, a plain click, or Ctrl or Shift with nothing
                // selected, shows all units; Ctrl or Shift with a partial selection filters orders
                // and the monitor to the selection; with every visible row selected nothing is
                // sent from here.
                if (UsedOnTacticRunManager)
                {
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control || (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        if (tlSpace.Selection.Count <= 0)
                            FireCalcAllTradeUnit();
                        else if (tlSpace.Selection.Count != tlSpace.VisibleNodesCount)
                        {
                            FireFilterOrderTradeListOnSelection();
                            FireFilterTacticMonintorOnSelection();
                        }
                    }
                    else
                        FireCalcAllTradeUnit();
                }

                // Applies only when the unit's child rows exist: clicking a selected, collapsed
                // unit selects all its children, and a click that leaves the unit unselected
                // deselects them, so hidden children follow their unit.
                if (!treeInfo.IsLoadChild)
                    return;

                if (info.Node.Selected)
                {
                    if (!info.Node.Expanded)
                    {
                        tlSpace.BeginSelection();
                        var goodsList = treeInfo.Childs.ReadChildList();
                        foreach (TreeGoodsListNodeInfo goodsNodeInfo in goodsList)
                            tlSpace.Selection.Add(goodsNodeInfo.Node);
                        tlSpace.EndSelection();
                    }

                }
                else
                {
                    tlSpace.BeginSelection();
                    var goodsList = treeInfo.Childs.ReadChildList();
                    foreach (TreeGoodsListNodeInfo goodsNodeInfo in goodsList)
                        tlSpace.Selection.Remove(goodsNodeInfo.Node);
                    tlSpace.EndSelection();
                }

            }
        }

        private void FireCalcAllTradeUnit()
        {
            Console.WriteLine("FireCalcAllTradeUnit");
            if (!UsedOnTacticRunManager)
                return;
            // Sends an order filter with an empty FilterTextList, then a monitor message listing
            // every filter-visible unit.
            CellFilterMessage msgOrders = new CellFilterMessage
            {
                PageCode = this.GetPageCode(),
                IsHistory = false,
                FieldName = "OrderSource",
                FilterCompareMode = ECellFilterCompareMode.EQ,
                FilterText = string.Empty,
                FilterTextList = new List<string>(),
                FilterObject = ECellFilterOpearateObject.Order
            };
            Messenger.Default.Send(msgOrders);
            FireFilterTacticMonintorOnAll();
        }

        private void FireFilterTacticMonintorOnAll()
        {
            MonintorTradeUnitModel msgStrategyRun = new MonintorTradeUnitModel();
            // Cached units are included by their filter flag, even those whose node is not built
            // yet.
            var cacheList = htCacheTreeListNode.Values.ToList();
            foreach (TreeUnitListNodeInfo treeListNodeInfo in cacheList)
            {
                if (treeListNodeInfo.FilterVisible)
                {
                    msgStrategyRun.CalcTradeUnitList.Add(new Tuple<TradeTreeUnitModel, IProgramTradeService>(treeListNodeInfo.Data, ViewModel.ProgramTradeService));
                }
            }
            Messenger.Default.Send(msgStrategyRun);
        }

        private void FireFilterOrderTradeListOnSelection()
        {
            Console.WriteLine("FireFilterOrderTradeListOnSelection");
            // Walks the selection in order; each unit is counted once even when its own row and
            // several of its instruments are selected.
            HashSet<int> treeUnitSelection = new HashSet<int>();
            List<string> formulaWithWorkspace = new List<string>(128);
            for (int selectRowHandle = 0; selectRowHandle < tlSpace.Selection.Count; selectRowHandle++)
            {
                TreeListNode selectNode = tlSpace.Selection[selectRowHandle];
                if (selectNode.Tag == null || !(selectNode.Tag is TradeBaseModel))
                    continue;
                int tradeUnitID = (selectNode.Tag as TradeBaseModel).DataObject.ID;
                if (treeUnitSelection.Contains(tradeUnitID))
                    continue;

                // An instrument row takes its unit model from the parent node.
                TradeTreeUnitModel unitModel = selectNode.Tag as TradeTreeUnitModel ?? selectNode.ParentNode.Tag as TradeTreeUnitModel;
                treeUnitSelection.Add(tradeUnitID);
                TradeUnitModel dataObject = unitModel.DataObject;
                // One entry per formular, written as Code@WorkSpaceName@ShowName: code F1 in
                // workspace W for unit U gives F1@W@U.
                foreach (TradeFormularModel formular in dataObject.ReadTradeFormularList())
                    formulaWithWorkspace.Add(formular.Code + "@" + ViewModel.ProgramTradeService.WorkSpaceName + "@" + dataObject.ShowName);
            }
            CellFilterMessage msgOrders = new CellFilterMessage
            {
                PageCode = this.GetPageCode(),
                IsHistory = false,
                FieldName = "OrderSource",
                FilterCompareMode = ECellFilterCompareMode.EQ,
                FilterText = string.Empty,
                FilterTextList = formulaWithWorkspace,
                FilterObject = ECellFilterOpearateObject.Order
            };
            Messenger.Default.Send(msgOrders);

        }

        private void FireFilterTacticMonintorOnSelection()
        {
            // Same selection walk as FireFilterOrderTradeListOnSelection, sending each distinct
            // unit model with the trade service to the monitor.
            MonintorTradeUnitModel msgStrategyRun = new MonintorTradeUnitModel();
            HashSet<int> treeUnitSelection = new HashSet<int>();
            for (int selectRowHandle = 0; selectRowHandle < tlSpace.Selection.Count; selectRowHandle++)
            {
                var iSelectNode = tlSpace.Selection[selectRowHandle];
                if (iSelectNode.Tag == null || !(iSelectNode.Tag is TradeBaseModel))
                    continue;
                int unitID = (iSelectNode.Tag as TradeBaseModel).DataObject.ID;
                if (treeUnitSelection.Contains(unitID))
                    continue;

                TradeTreeUnitModel unitModel = iSelectNode.Tag as TradeTreeUnitModel ?? iSelectNode.ParentNode.Tag as TradeTreeUnitModel;
                treeUnitSelection.Add(unitID);
                msgStrategyRun.CalcTradeUnitList.Add(new Tuple<TradeTreeUnitModel, IProgramTradeService>(unitModel, ViewModel.ProgramTradeService));
            }
            Messenger.Default.Send(msgStrategyRun);
        }

        private void TlSpace_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Active only in the tactic run manager and only for the left button.
            if (!UsedOnTacticRunManager || e.Button != MouseButtons.Left)
                return;

            var pt = new Point(e.X, e.Y);
            TreeListHitInfo info = tlSpace.CalcHitInfo(pt);
            if (info.Column == null)
                return;

            if (info.HitInfoType == HitInfoType.Column)
            {
                return;
            }
            else if (info.HitInfoType == HitInfoType.Cell || info.HitInfoType == HitInfoType.RowIndicator)
            {
                if (info.Node == null || info.Node.Tag == null)
                    return;

                // Resolves the owning TradeUnitModel from a unit row or an instrument row; the
                // order filter then lists that unit's formulars in the Code@WorkSpaceName@ShowName
                // form.
                TradeUnitModel tradeUnitModel = null;
                TradeTreeUnitModel unitModel = info.Node.Tag as TradeTreeUnitModel;
                if (unitModel != null)
                {
                    tradeUnitModel = unitModel.DataObject;
                }
                else
                {
                    TradeTreeGoodsModel goodsModel = info.Node.Tag as TradeTreeGoodsModel;
                    if (goodsModel != null)
                    {
                        tradeUnitModel = goodsModel.DataObject;
                        unitModel = info.Node.ParentNode.Tag as TradeTreeUnitModel;
                    }
                    else
                        unitModel = info.Node.ParentNode.Tag as TradeTreeUnitModel;
                }

                List<string> formulaWithWorkspace = new List<string>(tradeUnitModel.Formulars.Count);
                foreach (TradeFormularModel formular in tradeUnitModel.ReadTradeFormularList())
                    formulaWithWorkspace.Add(formular.Code + "@" + ViewModel.ProgramTradeService.WorkSpaceName + "@" + tradeUnitModel.ShowName);

                // Switches the host to the order page before sending the filter.
                ActiveFunctionPage?.Invoke(ETacticRunFunction.OrderTrade);
                CellFilterMessage msgOrders = new CellFilterMessage
                {
                    PageCode = this.GetPageCode(),
                    IsHistory = false,
                    FieldName = "OrderSource",
                    FilterCompareMode = ECellFilterCompareMode.EQ,
                    FilterText = string.Empty,
                    FilterTextList = formulaWithWorkspace,
                    FilterObject = ECellFilterOpearateObject.Order
                };
                Messenger.Default.Send(msgOrders);
            }
        }

        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column == null)
                return;

            // Styling applies only to rows bound to a TradeBaseModel.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeBaseModel))
                return;

            var fieldName = e.Column.FieldName;
            TradeBaseModel dataModel = e.Node.Tag as TradeBaseModel;
            // Selected rows keep the appearance's back color; unselected rows from a Plate source
            // get light yellow.
            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else
            {
                if (dataModel.Source == eTradeGoodsSource.Plate)
                {
                    e.Appearance.BackColor = Color.LightYellow;
                }
                else
                {
                    e.Appearance.BackColor = e.Appearance.GetBackColor();
                }
            }

            switch (fieldName)
            {
                // GoodsCode is bold and colored by ownership: green (0, 180, 0) for the current
                // unit, orange (255, 128, 0) for another unit, black otherwise.
                case "GoodsCode":
                    e.Appearance.FontStyleDelta = FontStyle.Bold;
                    switch (dataModel.GoodsPostionStatus)
                    {
                        case ETradeUnitGoodsPostionStatus.CurrentUnitOwner:
                            e.Appearance.ForeColor = Color.FromArgb(255, 0, 180, 0);
                            break;
                        case ETradeUnitGoodsPostionStatus.OtherUnitOwner:
                            e.Appearance.ForeColor = Color.FromArgb(255, 255, 128, 0);
                            break;
                        case ETradeUnitGoodsPostionStatus.None:
                        default:
                            e.Appearance.ForeColor = Color.FromArgb(255, 0, 0, 0);
                            break;
                    }
                    break;

                case "PositionLong":
                    FormatNumbericColor(dataModel.PositionLong, e);
                    break;

                case "PositionShort":
                    // The short position is negated, so a non-zero short position is colored like
                    // a negative value, green.
                    FormatNumbericColor(-dataModel.PositionShort, e);
                    break;

                case "TodayProfit":
                    // Profit columns are colored only on unit rows; instrument rows return without
                    // a profit color.
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitposi = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitposi.TodayProfit, 2, e);
                    break;

                case "PositionProfit":
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitpp = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitpp.PositionProfit, 2, e);
                    break;

                case "ChangeCPercent":
                    FormatNumbericColor(dataModel.ChangeCPercent, 4, e);
                    break;

                case "DBaseAccountTotalLong":
                    // The account total columns get no color here; their text is formatted in
                    // TlSpace_CustomDrawNodeCell.
                    break;

                case "DBaseAccountTotalShort":
                    break;

                case "TotalProfit":
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitmodel = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitmodel.TotalProfit, 4, e);
                    break;
            }
        }

        /// <summary>
        /// Zero is black, negative green and positive red, so 5 shows red and -5 green.
        /// </summary>
        private void FormatNumbericColor(long dataValue, GetCustomNodeCellStyleEventArgs e)
        {
            if (dataValue == 0)
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Same color rule for doubles, where zero means RoundIsZero holds at the given digit
        /// count.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, GetCustomNodeCellStyleEventArgs e)
        {
            if (CyvaNix.Common.NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void TlSpace_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // The focused row's model, unit or instrument, becomes CurrentTradeUnit; no row or no
            // model gives null.
            if (e.Node == null || e.Node.Tag == null)
            {
                ViewModel.CurrentTradeUnit = null;
            }
            else
            {
                ViewModel.CurrentTradeUnit = e.Node.Tag as TradeBaseModel;
            }
        }
    

        #region private event methed
        private void TlSpace_SelectionChanged(object sender, EventArgs e)
        {
            // The view model's selected list and htSelectedTradeUnit are rebuilt from scratch on
            // each change.
            ViewModel.SelectedTradeUnits.Clear();
            htSelectedTradeUnit.Clear();
            for (int i = 0; i < tlSpace.Selection.Count; i++)
            {
                TreeListNode Node = tlSpace.Selection[i];
                if (Node.Tag != null && Node.Tag is TradeBaseModel)
                {
                    TradeBaseModel tradeUint = Node.Tag as TradeBaseModel;
                    this.ViewModel.SelectedTradeUnits.Add(tradeUint);
                    // A unit row records its own expanded state; an instrument row records its
                    // parent's; the first entry per unit wins.
                    if (Node.Tag is TradeTreeUnitModel)
                    {
                        if (!htSelectedTradeUnit.ContainsKey(tradeUint.DataObject.ID))
                        {
                            htSelectedTradeUnit.Add(tradeUint.DataObject.ID, Node.Expanded);
                        }
                    }
                    else
                    {
                        if (!htSelectedTradeUnit.ContainsKey(tradeUint.DataObject.ID))
                        {
                            htSelectedTradeUnit.Add(tradeUint.DataObject.ID, Node.ParentNode.Expanded);
                        }
                    }

                    // 交易组有修改子节点状态，或者有变化，兼容性要处理如果是非展开已经加载的情况
                    if (Node.Tag is TradeTreeUnitModel && this.htCacheTreeListNode.ContainsKey(tradeUint.DataObject.ID))
                    {
                        // For a unit whose children were never built, every recorded instrument is
                        // added as well, so commands see the whole unit though those rows do not
                        // exist.
                        var T = this.htCacheTreeListNode[tradeUint.DataObject.ID];
                        if (!T.IsLoadChild)
                        {
                            // 子节点尚未加载时，从缓存的子节点列表取得所有品种
                            var group = T.Childs.ReadChildList();
                            foreach (var child in group)
                            {
                                ViewModel.SelectedTradeUnits.Add(child.Data);
                            }
                        }
                    }
                }
            }
            // Several units selected turns on selection totals. When every visible row is
            // selected, a selected-unit count equal to the cached-unit count shows all units;
            // otherwise the selection is sent as a filter.
            if (htSelectedTradeUnit.Count > 1)
            {
                IsSelectedMultiTradeUnit = true;
                if (tlSpace.Selection.Count == tlSpace.VisibleNodesCount)
                {
                    if (htSelectedTradeUnit.Count == htCacheTreeListNode.Count)
                    {
                        FireCalcAllTradeUnit();
                    }
                    else
                    {
                        FireFilterOrderTradeListOnSelection();
                        FireFilterTacticMonintorOnSelection();
                    }

                }
            }
            else
            {
                IsSelectedMultiTradeUnit = false;
                // One unit with several selected rows also uses selection totals, but only while
                // that unit is expanded, for example a unit row plus two of its instruments.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    if (htSelectedTradeUnit.First().Value)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }
            }
            // Repaints the footer so it recomputes from the new selection.
            tlSpace.InvalidateSummaryFooterPanel();
        }

        /// <summary>
        /// Column keys locked by SetColumnLock.
        /// </summary>
        private static readonly string[] LockColumnKeys = new string[] { "Seq" };

        void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Custom drawing is chosen by field name; other fields draw as usual.
            string fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "AutoTradeStatusNote":
                    HandleCustomDrawTradeUnitStatus(e);
                    break;
                case "UnitName":
                    HandleCustomDrawUnitName(e);
                    break;
                case "BarCount":
                    HandleCustomDrawBarCount(e);
                    break;
                case "DBaseAccountTotalLong":
                case "DBaseAccountTotalShort":
                    // The account total columns show their value converted by
                    // DoubleFormatUnitString.
                    e.CellText = CommonHelper.DoubleFormatUnitString(Convert.ToDouble(e.CellValue));
                    break;
                default:
                    break;
            }
        }

        private void HandleCustomDrawTradeUnitStatus(CustomDrawNodeCellEventArgs e)
        {
            // Unit rows only; instrument rows draw normally.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            // Unselected rows whose Source is None get a light yellow fill before anything else is
            // drawn.
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            // Icon side: the full row height when it is under 12, otherwise the height minus 4 so
            // the icon sits 2 pixels from top and bottom; a 20-pixel row gives a 16-pixel icon at
            // top plus 2.
            int w = 12;
            int top = 2;
            if(e.Bounds.Height < w)
            {
                w = e.Bounds.Height;
            }
            else
            {
                w = e.Bounds.Height - top * 2;
            }
            Rectangle bound = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top+ top, w, w);
            Icon iconStatus = null;
            // Icon per AutoTradeStatus: LS_FLAG_ONINIT shows SS01 only when the unit is
            // run-locked, and any status without its own case uses SS01.
            switch (Data.AutoTradeStatus)
            {
                case NativeLoadStatus.LS_FLAG_TO_RUN:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS04.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_FORMULAR_LOADED:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS03.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_ERROR:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS05.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_ONINIT:
                    if (Data.DataObject.RunLock)
                    {
                        iconStatus = Icon.FromHandle(treeListUIHelper.SS01.Handle);
                    }
                    break;
                default:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS01.Handle);
                    break;
            }
            // A new Icon is created from the helper icon's handle for each draw and disposed right
            // after drawing.
            if (iconStatus != null)
            {
                e.Cache.Graphics.DrawIcon(iconStatus, bound);
                iconStatus.Dispose();
                iconStatus = null;
            }
            StringFormat sf = e.Appearance.GetStringFormat();
            int statusExWidth = 0;
            // StatusEx is measured in the memo font with a 1 appended, plus 2 pixels, to reserve
            // its width at the right.
            if (!string.IsNullOrEmpty(Data.StatusEx))
            {
                statusExWidth = (int)e.Cache.Graphics.MeasureString(Data.StatusEx + "1", treeListUIHelper.MemoFont, e.Bounds.Width, sf).Width + 2;
            }
            int textOffset = w + 4;
            // The note fills the space between the icon and the StatusEx area: in a 100-pixel cell
            // with a 16-pixel icon (offset 20) and a 30-pixel StatusEx, the note gets 50 pixels
            // and StatusEx is drawn in red at the right edge.
            Rectangle bounds = new Rectangle(e.Bounds.Left + textOffset, e.Bounds.Top, e.Bounds.Width - textOffset - statusExWidth, e.Bounds.Height);
            e.Cache.DrawString(Data.AutoTradeStatusNote, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, sf);
            if (statusExWidth != 0)
            {
                Rectangle statusExBounds = new Rectangle(e.Bounds.Left + e.Bounds.Width - statusExWidth + 2, e.Bounds.Top, statusExWidth, e.Bounds.Height);
                e.Cache.DrawString(Data.StatusEx, treeListUIHelper.MemoFont, Brushes.Red, statusExBounds, sf);
            }
            // Handled stops the tree from drawing its own cell content over this drawing.
            e.Handled = true;
        }

        private void HandleCustomDrawUnitName(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            // The unit's goods count is drawn at the right in green memo font, and the name fills
            // the rest less a 2-pixel gap: a 120-pixel cell with a 10-pixel count leaves the name
            // 108 pixels.
            string groupCount = Data.GoodsCount.ToString();
            StringFormat sf = e.Appearance.GetStringFormat();
            e.Appearance.FontStyleDelta = FontStyle.Bold;
            Font font = e.Appearance.Font;
            SizeF sizfGroupCount = e.Cache.Graphics.MeasureString(groupCount, font, e.Bounds.Width, sf);

            int wSpace = 2;
            int countWidth = (int)sizfGroupCount.Width;
            Rectangle countBounds = new Rectangle(e.Bounds.Left + e.Bounds.Width - countWidth, e.Bounds.Top, countWidth, e.Bounds.Height);
            Rectangle nameBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - countWidth - wSpace, e.Bounds.Height);
            Brush brush = e.Appearance.GetForeBrush(e.Cache);
            // The name's color follows TradeUnitPostionStatus, with the same green and orange as
            // GoodsCode.
            switch (Data.TradeUnitPostionStatus)
            {
                case ETradeUnitGoodsPostionStatus.CurrentUnitOwner:
                    brush = e.Cache.GetSolidBrush(Color.FromArgb(255, 0, 180, 0));
                    break;
                case ETradeUnitGoodsPostionStatus.OtherUnitOwner:
                    brush = e.Cache.GetSolidBrush(Color.FromArgb(255, 255, 128, 0));
                    break;
                default:
                    break;
            }
            e.Cache.DrawString(e.CellText, font, brush, nameBounds, sf);
            e.Cache.DrawString(groupCount, treeListUIHelper.MemoFont, Brushes.Green, countBounds, sf);
            e.Handled = true;
        }

        private void HandleCustomDrawBarCount(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeBaseModel))
            {
                return;
            }
            TradeBaseModel Data = e.Node.Tag as TradeBaseModel;
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            // Without progress text the cell is left to default drawing, after any fill above.
            if (string.IsNullOrEmpty(Data.Progress))
            {
                return;
            }

            StringFormat sf = e.Appearance.GetStringFormat();

            Font font = e.Appearance.Font;
            SizeF sizf = e.Cache.Graphics.MeasureString(Data.Progress, font, e.Bounds.Width, sf);

            int progressWidth = (int)sizf.Width;
            // Progress text is right-aligned in red memo font; the bar count is drawn in the space
            // to its left.
            Rectangle progressBounds = new Rectangle(e.Bounds.Left + e.Bounds.Width - progressWidth, e.Bounds.Top, progressWidth, e.Bounds.Height);
            Rectangle textBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - progressWidth, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, font, e.Appearance.GetForeBrush(e.Cache), textBounds, sf);
            e.Cache.DrawString(Data.Progress, treeListUIHelper.MemoFont, Brushes.Red, progressBounds, sf);
            e.Handled = true;
        }
        #endregion

        #region private methed

        /// <summary>
        /// Returns selection totals when IsSelectedMultiTradeUnit is set; otherwise returns the
        /// view model's summary with only NewSeq and SelectedCount taken from the focused row.
        /// </summary>
        private TradeUnitSummaryModel ReadSummaryData()
        {
            if (IsSelectedMultiTradeUnit)
            {
                htSelected.Clear();
                SelectedSummaryData.TodayProfit = 0;
                SelectedSummaryData.PositionProfit = 0;
                SelectedSummaryData.TotalProfit = 0;
                SelectedSummaryData.DBaseAccountTotalLong = 0;
                SelectedSummaryData.DBaseAccountTotalShort = 0;

                // Counts selected rows that are visible and either roots or under an expanded
                // unit. Account totals add up per row; profits are added once per unit ID, from
                // the unit row or from an instrument's parent. Selecting a unit with profit 100
                // and two of its instruments adds 100 once and the account totals of all three
                // rows.
                for (int I = 0; I < tlSpace.Selection.Count; I++)
                {
                    TreeListNode Node = tlSpace.Selection[I];
                    if (Node.Visible && Node.Tag != null && Node.Tag is TradeBaseModel)
                    {
                        if (Node.ParentNode == null || Node.ParentNode.Expanded)
                        {
                            TradeBaseModel dUnit = Node.Tag as TradeBaseModel;
                            SelectedSummaryData.DBaseAccountTotalLong += dUnit.DBaseAccountTotalLong;
                            SelectedSummaryData.DBaseAccountTotalShort += dUnit.DBaseAccountTotalShort;
                            if (Node.Tag is TradeTreeUnitModel)
                            {
                                if (!htSelected.ContainsKey(dUnit.DataObject.ID))
                                {
                                    TradeTreeUnitModel bUnit = Node.Tag as TradeTreeUnitModel;
                                    SelectedSummaryData.TodayProfit += bUnit.TodayProfit;
                                    SelectedSummaryData.PositionProfit += bUnit.PositionProfit;
                                    SelectedSummaryData.TotalProfit += bUnit.TotalProfit;
                                }
                            }
                            else
                            {
                                // Profit is kept only at group level. An instrument adds its
                                // parent group's profits unless an earlier node with the same ID
                                // has already counted. A group and its children share that ID, so
                                // selecting both adds the group's profit once.
                                if (!htSelected.ContainsKey(dUnit.DataObject.ID))
                                {
                                    if (Node.ParentNode != null && Node.ParentNode.Tag != null)
                                    {
                                        TradeTreeUnitModel bUnit = Node.ParentNode.Tag as TradeTreeUnitModel;
                                        SelectedSummaryData.TodayProfit += bUnit.TodayProfit;
                                        SelectedSummaryData.PositionProfit += bUnit.PositionProfit;
                                        SelectedSummaryData.TotalProfit += bUnit.TotalProfit;
                                    }
                                }
                            }
                            if (!htSelected.ContainsKey(dUnit.DataObject.ID))
                            {
                                htSelected.Add(dUnit.DataObject.ID, true);
                            }
                        }
                    }
                }
                // SelectedCount is the number of distinct units. NewSeq is the 1-based visible
                // index of the focused row's unit when exactly one unit is counted, else 0: a
                // focused instrument under a unit at visible index 4 gives 5.
                SelectedSummaryData.SelectedCount = htSelected.Count();
                if (SelectedSummaryData.SelectedCount == 1)
                {
                    if (tlSpace.FocusedNode != null)
                    {
                        if (tlSpace.FocusedNode.ParentNode != null)
                        {
                            SelectedSummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode.ParentNode) + 1;
                        }
                        else
                        {
                            SelectedSummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode) + 1;
                        }
                    }
                }
                else
                {
                    SelectedSummaryData.NewSeq = 0;
                }
                return SelectedSummaryData;
            }
            else
            {
                // Without multi-selection, a focused row gives a count of 1 and its unit's 1-based
                // position; no focus gives 0 and 0.
                if (tlSpace.FocusedNode != null)
                {
                    if (tlSpace.FocusedNode.ParentNode != null)
                    {
                        ViewModel.SummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode.ParentNode) + 1;
                    }
                    else
                    {
                        ViewModel.SummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode) + 1;
                    }
                    ViewModel.SummaryData.SelectedCount = 1;
                }
                else
                {
                    ViewModel.SummaryData.NewSeq = 0;
                    ViewModel.SummaryData.SelectedCount = 0;
                }
                return ViewModel.SummaryData;
            }
        }
        private void TlSpace_GetCustomSummaryValue(object sender, GetCustomSummaryValueEventArgs e)
        {
            // After Cleanup there is no view model, so no summary value is set.
            if (ViewModel == null)
            {
                return;
            }
            // The summary is recomputed for each requested column.
            TradeUnitSummaryModel data = ReadSummaryData();
            string fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "Seq":
                    e.CustomValue = data.NewSeq;
                    break;
                case "AutoTradeStatusNote":
                    e.CustomValue = data.SelectedCount;
                    break;
                case "TodayProfit":
                    e.CustomValue = data.TodayProfit;
                    break;
                case "PositionProfit":
                    e.CustomValue = data.PositionProfit;
                    break;
                case "DBaseAccountTotalLong":
                    e.CustomValue = data.DBaseAccountTotalLong;
                    break;
                case "DBaseAccountTotalShort":
                    e.CustomValue = data.DBaseAccountTotalShort;
                    break;
                case "TotalProfit":
                    e.CustomValue = data.TotalProfit;
                    break;
                default:
                    break;
            }
        }

        private void TlSpace_CustomDrawFooterCell(object sender, CustomDrawFooterCellEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            TradeUnitSummaryModel data = ReadSummaryData();
            // Footer text starts black; the profit columns then take the sign colors.
            e.Appearance.ForeColor = Color.Black;
            switch (e.Column.FieldName)
            {
                case "Seq":
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.NewSeq);
                    break;
                case "AutoTradeStatusNote":
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.SelectedCount);
                    break;
                case "TodayProfit":
                    FormatNumbericColor(data.TodayProfit, 2, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.TodayProfit);
                    break;
                case "PositionProfit":
                    FormatNumbericColor(data.PositionProfit, 2, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.PositionProfit);
                    break;
                case "TotalProfit":
                    FormatNumbericColor(data.TotalProfit, 4, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.TotalProfit);
                    break;
                case "DBaseAccountTotalLong":
                    e.Text = CommonHelper.DoubleFormatUnitString(data.DBaseAccountTotalLong);
                    break;
                case "DBaseAccountTotalShort":
                    e.Text = CommonHelper.DoubleFormatUnitString(data.DBaseAccountTotalShort);
                    break;
                default:
                    // Footer cells of other columns are filled white.
                    e.Cache.FillRectangle(Color.White, e.Bounds);
                    break;
            }
        }

        /// <summary>
        /// Same sign rule as the cell version: black when zero at the digit count, negative green,
        /// positive red.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, CustomDrawFooterCellEventArgs e)
        {
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                // 不能出现黄色
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Unit rows only: the model's Expand follows the node, and with one unit selected,
            // selection totals are switched off.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            (e.Node.Tag as TradeTreeUnitModel).Expand = e.Node.Expanded;
            if (htSelectedTradeUnit.Count == 1)
            {
                IsSelectedMultiTradeUnit = false;
            }
        }

        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            //懒加载展开节点和选择配合代码
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            // Expand is set to the state the node is about to take.
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            if (!htCacheTreeListNode.ContainsKey(Data.ID))
            {
                return;
            }
            var treeModel = htCacheTreeListNode[Data.ID];
            treeModel.Data.Expand = !e.Node.Expanded;
            // The first expand of a unit builds its child nodes from the records inside an unbound
            // load, storing each node back into its record; a selected unit gets all its new
            // children selected, and IsLoadChild then stays true.
            if (!treeModel.IsLoadChild )
            {
                // 延迟加载
                tlSpace.BeginUnboundLoad();
                var list = treeModel.Childs.ReadChildList();
                foreach (var child in list)
                {
                    TreeListNode tlNode = treeModel.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(child.Data));
                    tlNode.Tag = child.Data;
                    child.Node = tlNode;
                }
                tlSpace.EndUnboundLoad();
                if (e.Node.Selected)
                {
                    // 自动选择下面所有节点
                    tlSpace.BeginSelection();
                    foreach (var child in list)
                    {
                        // 展开选中，子网格随之选中
                        tlSpace.Selection.Add(child.Node);
                    }
                    tlSpace.EndSelection();
                }
                treeModel.IsLoadChild = true;
            }
            else
            {
                // Already loaded: expanding while one unit is selected across several rows
                // switches to selection totals.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    IsSelectedMultiTradeUnit = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// 交易组节点数据程序负责内存数据加载和创建TreeListNode，当TreeListNode从非加载状态变为加载状态还负责加载子节点
        /// </summary>
        private class TreeUnitListNodeInfo
        {
            /// <summary>
            /// Unit ID, also the key of this entry in htCacheTreeListNode.
            /// </summary>
            public int ID { get; set; }

            /// <summary>
            /// Null when the entry was created before the unit loaded, or after a Reset.
            /// </summary>
            public TreeListNode Node { get; set; }

            public TradeTreeUnitModel Data { get; set; }

            /// <summary>
            /// True once child nodes have been built, at node creation for an expanded unit or on
            /// first expand.
            /// </summary>
            public bool IsLoadChild { get; set; }

            /// <summary>
            /// Names of fields that changed but were not written to the row yet;
            /// RefreshVisibleNodeData re-queues them.
            /// </summary>
            public HashSet<string> CacheFieldNameSet { get; set; } = new HashSet<string>();

            /// <summary>
            /// Instrument records keyed by GoodsID, kept in insertion order.
            /// </summary>
            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            /// <summary>
            /// Visibility set by FilterTradeUnit; shown by default.
            /// </summary>
            public bool FilterVisible { get; set; } = true;
        }

        /// <summary>
        /// Keeps instrument records in a dictionary for lookup by GoodsID and in a list for
        /// insertion order; Add and Remove always change both together.
        /// </summary>
        private class ChildNodeManager
        {
            public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
            {
                // Dictionary.Add throws on a duplicate ID, so callers test ContainsKey first.
                htChild.Add(id, treeGoodsListNodeInfo);
                listChild.Add(treeGoodsListNodeInfo);
            }
            public void Remove(int id)
            {
                // Unknown IDs are ignored.
                if (htChild.ContainsKey(id))
                {
                    var info = htChild[id];
                    listChild.Remove(info);
                    htChild.Remove(id);
                }
            }
            public bool ContainsKey(int id)
            {
                return htChild.ContainsKey(id);
            }
            public TreeGoodsListNodeInfo this[int id]
            {
                get
                {
                    // Throws KeyNotFoundException for an unknown ID.
                    return htChild[id];
                }
            }

            public List<TreeGoodsListNodeInfo> ReadChildList()
            {
                // Returns a copy, so callers can loop over it while records are added or removed.
                return this.listChild.ToList();
            }

            private Dictionary<int, TreeGoodsListNodeInfo> htChild { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();
            private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();

            private object objLock = new object();
        }

        /// <summary>
        /// 交易单位节点创建
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            public TradeTreeGoodsModel Data { get; set; }

            /// <summary>
            /// Null until the row is built.
            /// </summary>
            public TreeListNode Node { get; set; }

            /// <summary>
            /// Field names changed but not yet written to this instrument row.
            /// </summary>
            public HashSet<string> CacheFieldNameSet { get; set; } = new HashSet<string>();
        }
    

        /// <summary>
        /// Builds value arrays for unbound TreeList rows and holds the font and icons used in
        /// custom drawing.
        /// </summary>
        class TreeListUIHelper
        {
            /// <summary>
            /// Maps each FieldName to its column's AbsoluteIndex; every row array is indexed
            /// through it.
            /// </summary>
            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
            public TreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var column = treeList.Columns[i];
                    // Dictionary.Add throws if two columns share a FieldName.
                    htNameMapIndex.Add(column.FieldName, column.AbsoluteIndex);
                }
                var oldFont = treeList.Columns[0].AppearanceCell.Font;
                // The memo font is two points smaller than the first column's cell font, so 9 pt
                // gives 7 pt.
                MemoFont = new Font(oldFont.FontFamily, oldFont.Size - 2);
                SS01 = BriviVik.Common.Resources.SS01;
                SS03 = BriviVik.Common.Resources.SS03;
                SS04 = BriviVik.Common.Resources.SS04;
                SS05 = BriviVik.Common.Resources.SS05;
            }

            /// <summary>
            /// Overwrites or adds the index of each current column.
            /// </summary>
            public void ResetNameMapIndex(TreeList treeList)
            {
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var column = treeList.Columns[i];
                    htNameMapIndex[column.FieldName] = column.AbsoluteIndex;
                }
            }
            public Font MemoFont { get; private set; }
            public System.Drawing.Icon SS01 { get; private set; }
            public System.Drawing.Icon SS03 { get; private set; }
            public System.Drawing.Icon SS04 { get; private set; }
            public System.Drawing.Icon SS05 { get; private set; }
            /// <summary>
            /// Length of every row array.
            /// </summary>
            public int ColumnCount { get; set; }
            /// <summary>
            /// 转为行数据
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public object[] ConvertToRowData(TradeTreeUnitModel obj)
            {
                // Unit row: each listed column gets a value and a missing key throws, except
                // EnableAlgoDesc, which is written only when such a column exists. Times are Unix
                // milliseconds formatted to text.
                var result = new object[ColumnCount];
                result[htNameMapIndex["Seq"]] = obj.Seq;
                result[htNameMapIndex["AutoTradeStatusNote"]] = obj.AutoTradeStatusNote;
                result[htNameMapIndex["AutoTradeStatusDesc"]] = obj.AutoTradeStatusDesc;
                result[htNameMapIndex["TradingDay"]] = obj.TradingDay;
                result[htNameMapIndex["GroupName"]] = obj.GroupName;
                result[htNameMapIndex["UnitName"]] = obj.UnitName;
                result[htNameMapIndex["Formular"]] = obj.Formular;
                result[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                result[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                result[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                result[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                int index;
                if (!htNameMapIndex.TryGetValue("EnableAlgoDesc", out index))
                {
                    index = -1;
                }
                if (index != -1)
                {
                    result[index] = obj.EnableAlgoDesc;
                }
                result[htNameMapIndex["BeginTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.BeginTime, true);
                result[htNameMapIndex["EndTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.EndTime, true);
                result[htNameMapIndex["UpdateTime"]] = NormalCommon.UnixMillTimeToTimeFormatString(obj.UpdateTime);
                result[htNameMapIndex["BarCount"]] = obj.BarCount;
                result[htNameMapIndex["PositionLong"]] = obj.PositionLong;
                result[htNameMapIndex["PositionShort"]] = obj.PositionShort;
                result[htNameMapIndex["TodayProfit"]] = obj.TodayProfit;
                result[htNameMapIndex["PositionProfit"]] = obj.PositionProfit;
                result[htNameMapIndex["LastPrice"]] = obj.LastPrice;
                result[htNameMapIndex["ChangeCPercent"]] = obj.ChangeCPercent;
                result[htNameMapIndex["DBaseAccountTotalLong"]] = obj.DBaseAccountTotalLong;
                result[htNameMapIndex["DBaseAccountTotalShort"]] = obj.DBaseAccountTotalShort;
                result[htNameMapIndex["BaseAccountRatio"]] = obj.BaseAccountRatio;
                result[htNameMapIndex["TotalProfit"]] = obj.TotalProfit;
                result[htNameMapIndex["MaxRetreat"]] = obj.MaxRetreat;
                return result;
            }

            public object[] ConvertToRowData(TradeTreeGoodsModel obj)
            {
                // Instrument row: only instrument columns are filled; unit-only columns such as
                // Seq, names and profits stay null.
                var result = new object[ColumnCount];
                result[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                result[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                result[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                result[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                int index;
                if (!htNameMapIndex.TryGetValue("EnableAlgoDesc", out index))
                {
                    index = -1;
                }
                if (index != -1)
                {
                    result[index] = obj.EnableAlgoDesc;
                }
                result[htNameMapIndex["BeginTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.BeginTime, true);
                result[htNameMapIndex["EndTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.EndTime, true);
                result[htNameMapIndex["UpdateTime"]] = NormalCommon.UnixMillTimeToTimeFormatString(obj.UpdateTime);
                result[htNameMapIndex["BarCount"]] = obj.BarCount;
                result[htNameMapIndex["PositionLong"]] = obj.PositionLong;
                result[htNameMapIndex["PositionShort"]] = obj.PositionShort;
                result[htNameMapIndex["LastPrice"]] = obj.LastPrice;
                result[htNameMapIndex["ChangeCPercent"]] = obj.ChangeCPercent;
                result[htNameMapIndex["DBaseAccountTotalLong"]] = obj.DBaseAccountTotalLong;
                result[htNameMapIndex["DBaseAccountTotalShort"]] = obj.DBaseAccountTotalShort;
                result[htNameMapIndex["BaseAccountRatio"]] = obj.BaseAccountRatio;
                return result;
            }
            public void ManualClose()
            {
                // Disposes the memo font; called from Cleanup.
                MemoFont?.Dispose();
            }
        }
    
    }
}
