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

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// 获取是否正在加载交易单元列表
        /// </summary>
        public bool IsLoadingUnits { get { return barStatus.Visible; } }

        public TradeUnitView()
        {
            this.InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.TradeUnitView.Clone() as ModuleItem;
            ViewModel = new ProgramTradeViewModel(ServiceLocator.Current.GetInstance<ITradeUnitTimeOptimizeService>()) { View = this };
            // Enum.GetNames and Enum.GetValues both return items in the same order, by underlying
            // value, so index i pairs each name with its own value. The keys are the enum member
            // names, and Timer_Tick matches column FieldName against them.
            string[] name = Enum.GetNames(typeof(ETradeUnitSortColumn));
            var value = Enum.GetValues(typeof(ETradeUnitSortColumn));
            for (int i = 0; i < name.Length; i++)
            {
                tradeUnitSortColumnDic.Add(name[i], (ETradeUnitSortColumn)value.GetValue(i));
            }
            // The height is scaled for the display. For example, with ScaleY 1.5 the item is 30
            // pixels tall instead of 20.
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
            // The menu and toolbar are only rearranged in TBSmart mode. Otherwise the designer
            // layout stays as it is.
            if (!AppHelper.IsTBSmart) return;

            // Adding tsMulOrder here moves it under the order menu.
            tsOrder.DropDownItems.Add(tsMulOrder);

            miBatchInsertOptimizeTask.Visibility = BarItemVisibility.Never;
            tsBatchInsertOptimizeTask.Visible = false;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ticks do nothing until OnLoad has finished and set m_loaded, so the handlers below
            // never run against a tree list that BindData has not yet set up.
            if (!m_loaded) return;

            // The timer is stopped for the whole tick and restarted in finally, so a slow tick
            // never overlaps the next one, and an exception is logged without ending the
            // quarter-second refresh.
            timer.Stop();
            try
            {
                if (columnSortChange)
                {
                    // The sort key is built by OR-ing the enum values of every sorted column whose
                    // FieldName matches an enum name. Columns with other field names add nothing,
                    // and with no matching sorted column the key stays 0.
                    ETradeUnitSortColumn sortColumn = 0;
                    for (int i = 0; i < tlSpace.SortedColumnCount; i++)
                    {
                        TreeListColumn column = tlSpace.GetSortColumn(i);
                        if (column != null && tradeUnitSortColumnDic.ContainsKey(column.FieldName))
                        {
                            sortColumn |= tradeUnitSortColumnDic[column.FieldName];
                        }
                    }

                    // The flag is cleared before the new key is handed to the view model. If
                    // reading the columns throws, the flag stays set and the next tick tries
                    // again.
                    columnSortChange = false;
                    ViewModel.SortColumn = sortColumn;
                    ViewModel.SortFirst = true;
                }

                HandleProgress();

                HandleNodeChange();
                HandlePropertyChanged();
                // The ID list is rebuilt only when the visible node count, the visible row count
                // or the view model's goods state changes. On other ticks the existing list is
                // reused.
                if (
                    tlSpace.VisibleNodesCount != currentVisibleNodesCount ||
                    tlSpace.ViewInfo.VisibleRowCount != currentVisibleRowCount ||
                    ViewModel.IsRecreateTradeGoods()
                )
                {
                    RecreateTradeUnitIDList();
                }
                // Data is refreshed on every tick. The page-active flag is passed along with it.
                ViewModel.RefreshData(GetPageIsActive());
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("TradeUnitForm.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        private IServiceLocator _services;
        private IModuleService _moduleService;

        private Dictionary<string, TreeListColumn> columnLocator;

        private TreeListColumnMetadata[] defaultMetadataBackup;
        private TreeListUIHelper treeListUIHelper;

        /// <summary>
        /// 是否从配置文件中加载配置数据
        /// </summary>
        public bool IsRestoredFromConfig { get; set; } = true;

        /// <summary>
        /// These counts are compared with the tree list on each tick to decide whether the trade
        /// unit ID list must be rebuilt.
        /// </summary>
        int currentVisibleNodesCount = 0;
        int currentVisibleRowCount = 0;

        /// <summary>
        /// 当前是否选择多个策略
        /// </summary>
        private bool IsSelectedMultiTradeUnit = false;

        /// <summary>
        /// This maps enum member names to their values. It is filled once in the constructor, and
        /// Dictionary.Add would throw if a name were added again.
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

        private Stopwatch watchRefresh = new Stopwatch();

        private Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();
        private Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();
        private Dictionary<int, bool> htSelectedTradeUnit = new Dictionary<int, bool>();
        private TradeUnitSummaryModel SelectedSummaryData = new TradeUnitSummaryModel();

        #region 行是否被选中，是列表记录的，数据刷新后在重新加载。

        /// <summary>
        /// The selection state of each row is kept here so that it can be applied again after the
        /// data refreshes.
        /// </summary>
        private Dictionary<int, bool> htSelected = new Dictionary<int, bool>();

        #endregion

        #region UI 初始化

        /// <summary>
        /// 初始化策略空间界面
        /// </summary>
        private void BindData()
        {
            // The helper wraps this tree list, and it is created before any options are set.
            treeListUIHelper = new TreeListUIHelper(tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            // Clicking a selected row does not keep the rest of the selection, so a plain click
            // collapses a multi-row selection to one row.
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            // A right click does not change the selection, so the context menu acts on the rows
            // that were already selected.
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            // The summary footer is drawn by the CustomDrawFooterCell handler that is subscribed
            // below.
            tlSpace.OptionsView.ShowSummaryFooter = true;
            // 排序让出界面响应，排序之后上面的panel不能滚动
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            // Every subscription here has a matching unsubscription in RemoveControlEventHandler,
            // and the two lists must be kept in step.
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
            // The progress bar starts again from 0 each time. Once the bar is visible,
            // IsLoadingUnits reports true until HandleProgress sees a finished entry or
            // HideBarStatus runs.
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
            // Every queued progress entry is drained in one call, so only the last one decides
            // what the bar shows after this tick.
            TradeUnitProgressInfo pi = ViewModel.PopProgressInfo();
            if (pi == null) return;

            do
            {
                // A finished entry hides the bar, and IsLoadingUnits turns false at the same
                // moment because it reads barStatus.Visible.
                if (pi.IsFinish)
                {
                    barStatus.Visible = false;
                }
                else
                {
                    miProcName.Caption = $"{pi.ProcName}({pi.Current}/{pi.Total})";
                    // Multiplying by 1.0 makes the division floating-point, so the percentage does
                    // not truncate to 0. For example, Current 3 and Total 12 give 25.
                    miProgress.EditValue = (pi.Current * 1.0 / pi.Total) * 100;
                }
                pi = ViewModel.PopProgressInfo();
            } while (pi != null);

        }

        private void TradeUnitForm_IsMaximizeChanged(object sender, EventArgs e)
        {
            // Only a BaseUserControl sender is taken into account. The maximize state, hint and
            // image are copied from that sender so the button matches it.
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
            // Tick is unhooked before the timer stops, so a Timer_Tick whose finally block is
            // still running cannot keep the refresh alive by restarting the timer.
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

            // These unsubscriptions have to match the subscriptions in BindData one for one.
            // Otherwise the collection or this control keeps delegates to a view that has been
            // cleaned up.
            ViewModel.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;
            this.IsMaximizeChanged -= TradeUnitForm_IsMaximizeChanged;
        }

        bool m_unload = false;
        bool m_loaded = false;
        private System.Windows.Forms.Timer timer;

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
            base.OnLoad(e);
            // OnLoad can be raised more than once. The m_loaded guard keeps the setup from running
            // twice, which would subscribe handlers twice and create a second timer.
            if (m_loaded) return;

            // The view model receives the import setting before the permission check and the data
            // binding, because both of those can depend on it.
            ViewModel.ModuleImportSetting = ImportSetting;

            // When the import setting does not allow UI changes, the items that create, close,
            // import or export units, and batch setting of strategies, are hidden.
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

            if (UsedOnTacticRunManager)
            {
                miActiveTacticAccount.Visibility = BarItemVisibility.Always;
            }
            else
            {
                miActiveTacticAccount.Visibility = BarItemVisibility.Never;
            }

            OnWorkspaceNameChanged();

            InitOnLoad();
            // Event binding is skipped in the designer, since a ViewModel subscription there would
            // have no runtime data behind it.
            if (!DesignMode) BindData();

            // The 250 ms timer is created only after binding. Because m_loaded is set last, any
            // tick that fires earlier returns without doing anything.
            timer = new System.Windows.Forms.Timer { Interval = 250 };
            timer.Tick += Timer_Tick;
            timer.Start();

            LoadToolBarImage();
            // This flag has to be the final step of loading, since Timer_Tick and the re-entry
            // guard above both depend on it.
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
            // This click handler is attached inside image loading, so it is added only once,
            // through the m_loaded guard in OnLoad.
            barSubTradingDay.ItemClick += BarSubTradingDay_ItemClick;
            miGangedGroup.ImageOptions.Image = Resources.GangedGroup;
            // The group-ID control is initialised with the view model, so that the view model must
            // already exist.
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
            // This returns false instead of throwing when no view model has been assigned.
            get { return ViewModel != null && ViewModel.WorkspaceIsChanged; }
        }
        #endregion

        #region 界面响应事件
        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            // The view model may not exist yet when the setting arrives. In that case OnLoad
            // passes the setting on later, from ImportSetting.
            if (ViewModel != null)
            {
                ViewModel.ModuleImportSetting = importSetting;
            }
        }
        #endregion
    }
}
