/*
 * Drives a screening view with a tree of trade units, their goods and sub-goods, a flat tree of
 * tactic groups and a grid of screening results. Model collection and property events are not
 * applied to the trees directly: their handlers enqueue change records in concurrent queues, and a
 * 250 ms UI timer drains those queues once OnLoad has run. Dictionaries map each model to its tree
 * node, and rows under a collapsed unit are built only on its first expand. Toolbar, menu and
 * mouse handlers execute view model commands, copying the tree or grid selection into the view
 * model first where the command needs it.
 */
#define TRACE
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Rpt;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Log;
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using System.Diagnostics.Eventing.Reader;
using System.Security.Policy;
using BriviVik.Modules.TradeUnit.Views;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraTreeList.ViewInfo;
using SELREREX.TradeChart.Common;
using LanroVik.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraEditors.SearchControl;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout.Events;
using System.Collections.Specialized;
using TreeList = DevExpress.XtraTreeList.TreeList;
using BriviVik.Modules;
using static DevExpress.XtraGrid.Views.Base.GridMenuCreatorEventArgs;
using DevExpress.XtraGrid.Views.Grid.EditForm.Helpers;
using BriviVik.Modules.Interfaces;
using System.ComponentModel.Composition;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using CyvaNix;
using LanroVik;
using BriviVik.Modules.Common.Interface;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using CyvaNix.Common;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    /// <summary>
    /// 筛选行情窗口
    /// </summary>
    /// 策略雷达---股票
    public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart
    {
        #region Controls
        /// <summary>
        /// Polls the change queues; a Windows Forms timer ticks on the UI thread, so every tree
        /// edit it triggers happens there.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Set by the first Cleanup that finds a view model, so any later Cleanup call returns at
        /// once.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Set at the end of the first OnLoad; until then Timer_Tick returns without work, so
        /// changes raised earlier wait in the queues.
        /// </summary>
        private bool m_loaded;
        #endregion

        #region PrivateField
        BindingSource m_bsUnit = new BindingSource();
        BindingSource m_bsStock = new BindingSource();
        BindingSource m_bsOutput = new BindingSource();
        TradeUnitSummaryModel SelectedSummaryData = new TradeUnitSummaryModel();
        Dictionary<int, bool> htSelected = new Dictionary<int, bool>();
        Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();
        /// <summary>
        /// Rebuilt on every selection change: the key is a unit's RefUnitID, the value whether the
        /// row holding the first selected node of that unit (the unit row itself, or a goods row's
        /// parent) was expanded.
        /// </summary>
        Dictionary<string, bool> htSelectedTradeUnit = new Dictionary<string, bool>();
        /// <summary>
        /// Maps RefUnitID to the unit's tree node and its cached goods; every structural and
        /// property update finds its row through this map, and a key that is not present makes the
        /// update change nothing.
        /// </summary>
        Dictionary<string, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<string, TreeUnitListNodeInfo>();
        /// <summary>
        /// Built in InitGoodsTreeList after the columns exist; turns unit and goods models into row
        /// arrays laid out in column order.
        /// </summary>
        TreeListUIHelper goodsTreeListUIHelper;
        TacticsTreeListUIHelper tacticsTreeListUIHelper;

        /// <summary>
        /// Structural changes of units, goods and sub-goods, kept in the order their events were
        /// raised; a ConcurrentQueue lets whatever thread raises an event enqueue while the timer
        /// dequeues on the UI thread.
        /// </summary>
        internal ConcurrentQueue<StockUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitChangeInfo>();
        /// <summary>
        /// Property changes of units, goods and sub-goods; each tick drains it after the structural
        /// queue.
        /// </summary>
        internal ConcurrentQueue<StockUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitPropertyChangeInfo>();

        /// <summary>
        /// Tactic group rows keyed by TacticsGroup.Seq; a later group with a Seq already present
        /// gets no row.
        /// </summary>
        Dictionary<int, TacticGroupListNodeInfo> htCacheTacticGroupTreeListNode = new Dictionary<int, TacticGroupListNodeInfo>();
        /// <summary>
        /// Tactic collection changes, handled like UnitsChangeQueue but applied to tlTactics.
        /// </summary>
        internal ConcurrentQueue<StockUnitChangeInfo> TacticsChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitChangeInfo>();
        internal ConcurrentQueue<StockUnitPropertyChangeInfo> TacticsPropertyChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitPropertyChangeInfo>();

        /// <summary>
        /// Width the splitter positions were last scaled against; the constructor replaces it with
        /// the designer width and OnSizeChanged with each new client width.
        /// </summary>
        private int OrignalWidth = 1600;
        #endregion

        #region Stopwatch


        /// <summary>
        /// Time budget for the structural batches; each batch restarts it, so the goods tree and
        /// the tactics tree each get about 200 ms of handling per tick.
        /// </summary>
        System.Diagnostics.Stopwatch watchRefresh = new System.Diagnostics.Stopwatch();


        #endregion

        /// <summary>
        /// Order matters here: the columns must be created before BindData, because the UI helpers
        /// built there read the column list and the first column's font. The timer starts at once
        /// but does no work until OnLoad sets m_loaded.
        /// </summary>
        public ScreenGoodsForm()
        {
            InitializeComponent();
            OrignalWidth = this.Width;//保存原始宽度,用于缩放比例计算

            edtTacticCode.DoubleClick += edtTacticCode_DoubleClick;
            plMainContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            plOutContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      
            ModuleItemInfo = ModuleItemConstant.ScreenGoodsView.Clone() as ModuleItem;
           
            // The view model comes from the service locator, and both the result and unit
            // sub-view-models get this control as their View.
            ViewModel = ServiceLocator.Current.GetInstance<ScreenGoodsViewModel>();
            ViewModel.ResultViewModel.View = this;
            ViewModel.UnitViewModel.View = this;

            if (!DesignMode)
            {
                CreateDataSourceTreeColumns();
                CreateTacticsTreeColumns();
                CreateGridColumns();

                BindData();
            }



            // At a 250 ms interval each tick applies a time-boxed batch of queued tree changes.
            timer = new System.Windows.Forms.Timer() { Interval = 250 };
            timer.Tick += Timer_Tick;

            timer.Start();
            tsQuickOrder.Visible = false;
            ControlAutoSize();
        }

        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this,false,true,true, true);
        }


        /// <summary>
        /// Stopping the timer while work runs and restarting it in finally makes the next tick come
        /// a full interval after this batch ends, and an exception in one handler is logged without
        /// ending later ticks.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }
            timer.Stop();

            try
            {

                // Structural changes run before property changes so rows added in this batch can
                // take their cell updates; a property change whose row is still waiting in the
                // structural queue finds no cache entry and changes nothing.
                HandleProgress();
                HandleNodeChange();
                HandlePropertyChanged();
            }
            catch (Exception ex)
            {
                Logger.Error("ScreenGoodsForm.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }

        }



        #region xw.批量设置

        /// <summary>
        /// After Cleanup the view model is null, so the setting then reaches only the base class.
        /// </summary>
        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            if (ViewModel != null)
            {
                ViewModel.StockUnitModel.ModuleImportSetting = importSetting;
            }
        }
        #endregion

        #region xw.Grid 数据绑定
        /// <summary>
        /// Builds a read-only column that cannot be moved; the caller adds it to a tree, and
        /// FieldName is also the key used by SetValue and by the UI helpers' index maps.
        /// </summary>
        private TreeListColumn CreateTreeColumn(string filename, string caption, int visibleindex, int width)
        {
            TreeListColumn col = new TreeListColumn();
            col.Caption = caption;
            col.FieldName = filename;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }

        /// <summary>
        /// Unlike CreateTreeColumn this adds the column to tlSpace itself, so a caller must not add
        /// it again; the footer summary type is Custom, so the footer value has to be supplied by a
        /// custom summary handler and is shown with format {0}.
        /// </summary>
        private TreeListColumn CreateTreeSummaryColumn(string filename, string caption, int visibleindex, int width)
        {
            TreeListColumn col = new TreeListColumn();
            tlSpace.Columns.Add(col);
            col.Caption = caption;
            col.FieldName = filename;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            col.SummaryFooterStrFormat = "{0}";
            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }

        /// <summary>
        /// Right-aligned numeric column with digit decimals in both cell and footer; for digit 2
        /// the cell format string is N2 and the footer format is {0:N2}.
        /// </summary>
        private TreeListColumn CreateTreeNumericSummaryColumn(string filename, string caption, int visibleindex, int width, int digit)
        {

            TreeListColumn col = new TreeListColumn();
            tlSpace.Columns.Add(col);
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            col.Caption = caption;
            col.FieldName = filename;
            col.Format.FormatString = string.Format("N{0}", digit);
            col.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            col.SummaryFooterStrFormat = "{0:N" + digit.ToString() + "}";

            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }

        /// <summary>
        /// 创建球队treelist的列
        /// </summary>
        private void CreateDataSourceTreeColumns()
        {
            // Visible indices run 0 to 8 in call order, and TreeListUIHelper later uses them as
            // slots in each row array: GroupName is slot 0, Status 1, GoodsCode 2, and so on up to
            // SourceDesc at 8.
            int index = 0;
            this.tlSpace.BeginInit();
            // With AutoWidth off the tree keeps the pixel widths given below instead of stretching
            // the columns to fill its width.
            this.tlSpace.OptionsView.AutoWidth = false;

            TreeListColumn gNameCol = CreateTreeColumn("GroupName", "组名", index++, 90);
            tlSpace.Columns.Add(gNameCol);
            // Header image 0 marks the collapsed state of the expand-all toggle;
            // TlSpace_MouseClick switches it between 0 and 1.
            gNameCol.ImageIndex = 0;

            tlSpace.Columns.Add(CreateTreeColumn("Status", "状态", index++, 108));
            tlSpace.Columns.Add(CreateTreeColumn("GoodsCode", "代码", index++, 100));
            tlSpace.Columns.Add(CreateTreeColumn("GoodsAbbr", "名称", index++, 90));
        
            tlSpace.Columns.Add(CreateTreeColumn("TermDesc", "周期", index++, 50));
            tlSpace.Columns.Add(CreateTreeColumn("StartTime", "起始时间", index++, 130));
            tlSpace.Columns.Add(CreateTreeColumn("EndTime", "结束时间", index++, 130));
            tlSpace.Columns.Add(CreateTreeColumn("BarCount", "bar数", index++, 80));
            tlSpace.Columns.Add(CreateTreeColumn("SourceDesc", "来源", index++, 80));

            this.tlSpace.EndInit();

        }

        /// <summary>
        /// 创建指标条件treelist的列
        /// </summary>
        private void CreateTacticsTreeColumns()
        {
            // Slots for tactic rows: FormularSeq 0, DataSourceGroup 1, FormularCodeDesc 2,
            // FormularConditionDesc 3.
            int index = 0;
            this.tlTactics.BeginInit();
            this.tlTactics.OptionsView.AutoWidth = false;

            TreeListColumn fsCol = CreateTreeColumn("FormularSeq", "组号", index++, 40);
            fsCol.AppearanceCell.FontStyleDelta = System.Drawing.FontStyle.Bold;
            tlTactics.Columns.Add(fsCol);
            
            tlTactics.Columns.Add(CreateTreeColumn("DataSourceGroup", "数据源", index++, 80));
            tlTactics.Columns.Add(CreateTreeColumn("FormularCodeDesc", "公式", index++, 130));
            tlTactics.Columns.Add(CreateTreeColumn("FormularConditionDesc", "指标条件", index++, 100));

            tlTactics.EndInit();

        }


        /// <summary>
        /// 创建最终结果Grid列
        /// </summary>
        private GridColumn CreateGridColumn(string filename, string caption, int visibleindex, int width)
        {
            GridColumn col = new GridColumn();
            col.Caption = caption;
            col.FieldName = filename;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.ReadOnly = true;
            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }


        /// <summary>
        /// 创建最终结果Grid列
        /// </summary>
        private void CreateGridColumns()
        {
            // The result grid shows sequence, code, name and matched formula; these field names
            // must match properties of the rows in ResultGoods for the cells to fill.
            int index = 0;
            this.gridOutput.BeginInit();

            viewOutput.Columns.Add(CreateGridColumn("Seq", "序号", index++, 80));
            viewOutput.Columns.Add(CreateGridColumn("GoodsCode", "代码", index++, 80));
            viewOutput.Columns.Add(CreateGridColumn("GoodsAbbr", "名称", index++, 100));
            viewOutput.Columns.Add(CreateGridColumn("TacticDesc", "选中公式", index++, 260));//还是叫选中公式


            this.gridOutput.EndInit();
        }


        private void BindData()
        {
            // The tactic code box shows UnitViewModel.LogicalOptertionSetting, and with
            // OnPropertyChanged mode a change to the box's Text is written back at once.
            this.m_bsUnit.DataSource = ViewModel.UnitViewModel;
            this.edtTacticCode.DataBindings.Add("Text", this.m_bsUnit, "LogicalOptertionSetting", false, DataSourceUpdateMode.OnPropertyChanged);

            // The two status captions in the bar follow RunStatusInfo and TimerStatusInfo of the
            // stock unit model.
            this.m_bsStock.DataSource = ViewModel.StockUnitModel;
            this.miProcName.DataBindings.Add("Caption", this.m_bsStock, "RunStatusInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            this.miTimerStatusInfo.DataBindings.Add("Caption", this.m_bsStock, "TimerStatusInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's BindingSource over the model (a single object) does not pass its changes on: the captions are read again.
            ViewModel.StockUnitModel.PropertyChanged += (s, e) => { if (e.PropertyName == "RunStatusInfo" || e.PropertyName == "TimerStatusInfo") this.TryBeginInvoke(() => m_bsStock.ResetBindings(false)); };

            // These setups hook the view model collections and build the UI helpers, which index
            // the columns by field name, so they run after the columns exist.
            InitGoodsTreeList();
            InitTacticsTreeList();
            InitOutputGrid();

        }

        private void InitOutputGrid()
        {
            this.m_bsOutput.DataSource = ViewModel.ResultViewModel;

            viewOutput.OptionsDetail.EnableMasterViewMode = false;
            viewOutput.Appearance.Row.Options.UseForeColor = true;
            viewOutput.OptionsMenu.EnableColumnMenu = false;

            viewOutput.OptionsView.ShowIndicator = false;    //去掉显示自动编号的小竖条
            viewOutput.OptionsSelection.MultiSelect = true;

            viewOutput.OptionsView.ColumnAutoWidth = false;    //列宽不是每一列的均分

            viewOutput.OptionsView.ShowGroupPanel = false;

            viewOutput.FixedLineWidth = 1;  //修改列之间分割线的宽度
            viewOutput.OptionsBehavior.Editable = false;
            viewOutput.OptionsBehavior.ReadOnly = true;
            viewOutput.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            viewOutput.OptionsBehavior.ImmediateUpdateRowPosition = false;
            viewOutput.OptionsFind.AllowFindPanel = false;

            viewOutput.OptionsSelection.EnableAppearanceHideSelection = false;
            viewOutput.OptionsSelection.EnableAppearanceFocusedCell = false;
            // Selected rows get a translucent blue with alpha 64 of 255; focused row and focused
            // cell reuse that color, so the focused row looks like any other selected row and its
            // cell keeps the normal row text color.
            viewOutput.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 0x01, 0x73, 0xc7);
            viewOutput.Appearance.FocusedRow.BackColor = viewOutput.Appearance.SelectedRow.BackColor;
            viewOutput.Appearance.FocusedCell.BackColor = viewOutput.Appearance.FocusedRow.BackColor;
            viewOutput.Appearance.FocusedCell.ForeColor = viewOutput.Appearance.Row.ForeColor;
            viewOutput.OptionsBehavior.ReadOnly = false;        //表格允许编辑
            viewOutput.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            viewOutput.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;

            // The grid's DataSource follows ResultViewModel.ResultGoods; with update mode Never
            // the binding reads the list and never writes a value back to the view model.
            this.gridOutput.DataBindings.Add("DataSource", this.m_bsOutput, "ResultGoods", false, DataSourceUpdateMode.Never);
        }
        private void InitGoodsTreeList()
        {
            // The helper is created before the events are hooked and reads the nine columns added
            // in CreateDataSourceTreeColumns.
            goodsTreeListUIHelper = new TreeListUIHelper(this.tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.RowSelect;
            // Row multi-select lets several units and goods rows be selected together;
            // TlSpace_SelectionChanged copies them all to the view model.
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = false;
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            // SelectionChanged and FocusedNodeChanged keep the unit view model's selection current
            // for the toolbar commands, while BeforeExpand and AfterCollapse keep the node cache
            // and each model's Expand flag in step with the tree.
            tlSpace.SelectionChanged += TlSpace_SelectionChanged;
            tlSpace.FocusedNodeChanged += TlSpace_FocusedNodeChanged;
            tlSpace.CustomDrawNodeCell += TlSpace_CustomDrawNodeCell;
            tlSpace.MouseClick += TlSpace_MouseClick;
            tlSpace.TopVisibleNodeIndexChanged += TlSpace_TopVisibleNodeIndexChanged;
            tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            tlSpace.AfterCollapse += TlSpace_AfterCollapse;

            //监听集合的变化
            ViewModel.UnitViewModel.TradeUnits.CollectionChanged += this.StockUnits_CollectionChanged;
        }

        private void InitTacticsTreeList()
        {
            // Same setup as the goods tree; tactic rows are added as top-level rows only, so no
            // expand handlers are hooked.
            tacticsTreeListUIHelper = new TacticsTreeListUIHelper(this.tlTactics);

            tlTactics.OptionsBehavior.ReadOnly = true;
            tlTactics.OptionsView.AutoWidth = false;
            tlTactics.OptionsSelection.KeepSelectedOnClick = false;
            tlTactics.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.RowSelect;
            tlTactics.OptionsSelection.MultiSelect = true;
            tlTactics.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlTactics.OptionsSelection.SelectNodesOnRightClick = false;
            tlTactics.OptionsMenu.EnableColumnMenu = false;
            tlTactics.OptionsMenu.EnableFooterMenu = false;
            tlTactics.OptionsView.ShowIndicator = false;
            tlTactics.OptionsView.ShowSummaryFooter = false;
            tlTactics.OptionsBehavior.AutoScrollOnSorting = false;

            tlTactics.NodeCellStyle += tlTactics_NodeCellStyle;
            tlTactics.MouseDoubleClick += tlTactics_MouseDoubleClick;
            //监听集合的变化
            ViewModel.TacticViewModel.Tactics.CollectionChanged += this.Tactics_CollectionChanged;
        }
        #endregion


        #region xw.模块任务运行状态及进度条
        public void ShowBarStatus(string procName)
        {
            // Shows the status bar with the given caption and resets the progress editor to 0;
            // HideBarStatus only hides the bar again.
            miProcName.Caption = procName;
            this.miProgress.EditValue = 0;
            this.barStatus.Visible = true;
        }



        private void HideBarStatus()
        {
            this.barStatus.Visible = false;
        }

        public void HandleProgress()
        {
        }


        #endregion
        /// <summary>
        /// Colors a footer value: black when NormalCommon.RoundIsZero reports it as zero at digit
        /// decimals, green when it is negative, red otherwise.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, DevExpress.XtraTreeList.CustomDrawFooterCellEventArgs e)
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

        #region xw.全局树的展示、加载、展开、叶子节点事件处理
        /// <summary>
        /// Records the collapsed state in the unit model's Expand flag; goods rows have no flag set
        /// here.
        /// </summary>
        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null ||
                !(e.Node.Tag is StockTreeUnitModel)) return;

            (e.Node.Tag as StockTreeUnitModel).Expand = e.Node.Expanded;
        }

        /// <summary>
        /// Child rows are built lazily: the first expand of a unit or goods row creates nodes for
        /// the children cached when the parent was added, in their cached insertion order, and
        /// IsLoadChild keeps a later expand from adding them twice.
        /// </summary>
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (e.Node.Tag is StockTreeUnitModel)
            {
                StockTreeUnitModel stockTuModel = e.Node.Tag as StockTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(stockTuModel.DataObject.RefUnitID))
                    return;
                TreeUnitListNodeInfo tuln = htCacheTreeListNode[stockTuModel.DataObject.RefUnitID];
                // The node is still collapsed while BeforeExpand runs, so Expand becomes true.
                tuln.Data.Expand = !e.Node.Expanded;

                if (!tuln.IsLoadChild)  //未加载子节点
                {
                    tlSpace.BeginUnboundLoad();

                    // ReadChildList returns a copy of the cached list, in the order the entries
                    // were added.
                    var blocks = tuln.Childs.ReadChildList();
                    foreach (var blockinfo in blocks)
                    {
                        // Each new node is stored back into its cache entry so later property and
                        // remove events can find the row.
                        var childNode = tuln.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(blockinfo.Data));
                        childNode.Tag = blockinfo.Data;
                        blockinfo.Node = childNode;

                        if (blockinfo.Data.Childs.Count > 0)//只有分组
                        {
                            // HasChildren shows an expand button for a row whose own children
                            // exist only in the cache; this handler builds them when that row
                            // expands.
                            childNode.HasChildren = true;
                        }
                    }

                    tlSpace.EndUnboundLoad();
                    if (e.Node.Selected)//继承选中状态
                    {
                        // When the expanding row is selected, its new children join the selection
                        // inside one BeginSelection/EndSelection block, so the change is applied
                        // as one batch.
                        tlSpace.BeginSelection();
                        foreach (var blockinfo in blocks)
                        {
                            tlSpace.Selection.Add(blockinfo.Node);
                        }
                        tlSpace.EndSelection();
                    }
                    tuln.IsLoadChild = true;
                }


            }
            else if ((e.Node.Tag is StockTreeGoodsModel))
            {
                StockTreeGoodsModel stockTgoodsModel = e.Node.Tag as StockTreeGoodsModel;
                // A goods row is found through its unit entry first and then by GoodsID among that
                // unit's children; if either lookup fails the tree is left as it is.
                if (!htCacheTreeListNode.ContainsKey(stockTgoodsModel.DataObject.RefUnitID))
                    return;
                TreeUnitListNodeInfo tuln = htCacheTreeListNode[stockTgoodsModel.DataObject.RefUnitID];
                if (!tuln.Childs.ContainsKey(stockTgoodsModel.GoodsID))
                    return;
                TreeGoodsListNodeInfo tgln = tuln.Childs[stockTgoodsModel.GoodsID];
                tgln.Data.Expand = !e.Node.Expanded;
                if (!tgln.IsLoadChild)  //未加载子节点
                {
                    tlSpace.BeginUnboundLoad();
                    var blocks = tgln.Childs.ReadChildList();
                    foreach (var blockinfo in blocks)
                    {
                        var childNode = tgln.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(blockinfo.Data));
                        childNode.Tag = blockinfo.Data;
                        blockinfo.Node = childNode;

                        if (blockinfo.Data.Childs.Count > 0)//只有分组
                        {
                            childNode.HasChildren = true;
                        }

                    }
                    tlSpace.EndUnboundLoad();
                    if (e.Node.Selected)//继承选中状态
                    {
                        tlSpace.BeginSelection();
                        foreach (var blockinfo in blocks)
                        {
                            tlSpace.Selection.Add(blockinfo.Node);
                        }
                        tlSpace.EndSelection();
                    }
                    tgln.IsLoadChild = true;
                }
            }

        }

        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion

		#region 股票组处理

		/// <summary>
		/// 选择时查找是否有合并单元
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TlSpace_MouseClick(object sender, MouseEventArgs e) {
			// Only left clicks count: on the GroupName header the small icon area toggles
			// expand-all, and on a unit row's cell the click carries the unit's selection state
			// over to its goods rows.
			if(e.Button != MouseButtons.Left) return;

			System.Drawing.Point hitPoint = new System.Drawing.Point(e.X, e.Y);
			TreeListHitInfo hit = tlSpace.CalcHitInfo(hitPoint);
			// Clicks that hit no column, such as on empty space, are ignored.
			if(hit.Column == null) return;

			if(hit.HitInfoType == HitInfoType.Column) {
				//判断是否点中了展开列
				if(string.Compare(hit.Column.FieldName, "GroupName") == 0) {
					ColumnInfo ci = tlSpace.ViewInfo.ColumnsInfo[hit.Column];
					// The toggle area is 16 pixels wide and starts 2 pixels in from the column's
					// left edge; with the column at x = 0 it covers x 2 to 17.
					Rectangle r = new Rectangle(ci.Bounds.Left + 2, ci.Bounds.Top, 16, ci.Bounds.Height);
					if(r.Contains(hitPoint)) {
						// Sorting is switched off only for clicks on the icon so the same header
						// click does not also sort the column; a click elsewhere on the header
						// turns sorting back on.
						hit.Column.OptionsColumn.AllowSort = false;
						// The command flips the view model's expand state; IsExpand is read
						// afterwards to pick the header image and to expand or collapse every
						// node.
						ViewModel.UnitViewModel.ExpandAllTradeUnitCommand.Execute(null);
						if(ViewModel.UnitViewModel.IsExpand) {
							hit.Column.ImageIndex = 1;
							tlSpace.ExpandAll();
						} else {
							hit.Column.ImageIndex = 0;
							tlSpace.CollapseAll();
						}
					} else
						hit.Column.OptionsColumn.AllowSort = true;
				}
			} else if(hit.HitInfoType == HitInfoType.RightEdgeCell || hit.HitInfoType == HitInfoType.Cell) {
				// Only unit rows whose goods rows already exist are handled; a unit that was never
				// expanded has no goods rows to select.
				if(hit.Node == null || hit.Node.Tag == null || hit.Node.Tag is StockTreeUnitModel == false) return;
				//反选
				StockTreeUnitModel dataObject = hit.Node.Tag as StockTreeUnitModel;
				if(htCacheTreeListNode.ContainsKey(dataObject.DataObject.RefUnitID) == false) return;
				var nodeInfo = htCacheTreeListNode[dataObject.DataObject.RefUnitID];
				if(nodeInfo.IsLoadChild == false) return;
				// A selected, collapsed unit pulls all its goods rows into the selection; an
				// unselected unit removes them whether it is expanded or not, and a selected
				// expanded unit leaves the selection alone.
				if(hit.Node.Selected) {
					if(hit.Node.Expanded == false) {
						tlSpace.BeginSelection();
						foreach(var childItem in nodeInfo.Childs.ReadChildList()) {
							tlSpace.Selection.Add(childItem.Node);
						}
						tlSpace.EndSelection();
					}
				} else {
					tlSpace.BeginSelection();
					foreach(var childItem in nodeInfo.Childs.ReadChildList()) {
						tlSpace.Selection.Remove(childItem.Node);
					}
					tlSpace.EndSelection();
				}
			}
		}

		/// <summary>
		/// CurrentTradeUnit gets the focused row's model when it is a StockTreeGoodsModel, and null
		/// for an empty tag or a tag of any other type.
		/// </summary>
		private void TlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) {
				ViewModel.UnitViewModel.CurrentTradeUnit = null;
			} else {
				ViewModel.UnitViewModel.CurrentTradeUnit = e.Node.Tag as StockTreeGoodsModel;
			}
		}

		private void TlSpace_SelectionChanged(object sender, System.EventArgs e) {
			// The view model's list and the local map are rebuilt from the whole tree selection on
			// each change, so neither keeps rows that were deselected.
			ViewModel.UnitViewModel.SelectedTradeUnits.Clear();
			htSelectedTradeUnit.Clear();

			for(int i = 0; i < tlSpace.Selection.Count; i++) {
				TreeListNode node = tlSpace.Selection[i];
				if(node.Tag != null && node.Tag is StockTreeGoodsModel) {
					StockTreeGoodsModel dataObject = (node.Tag as StockTreeGoodsModel);
					ViewModel.UnitViewModel.SelectedTradeUnits.Add(dataObject);
					// Unit rows record their own expanded state, goods and sub-goods rows their
					// parent row's; only the first node seen for each RefUnitID is recorded.
					if(node.Tag is StockTreeUnitModel) {
						if(htSelectedTradeUnit.ContainsKey(dataObject.DataObject.RefUnitID) == false) {
							htSelectedTradeUnit.Add(dataObject.DataObject.RefUnitID, node.Expanded);
						}
					} else {
						if(htSelectedTradeUnit.ContainsKey(dataObject.DataObject.RefUnitID) == false) {
							htSelectedTradeUnit.Add(dataObject.DataObject.RefUnitID, node.ParentNode.Expanded);
						}
					}

					// A unit whose goods rows were never built adds its cached goods models
					// instead, so selecting a never-expanded unit still selects its goods in the
					// view model; once the rows exist, a goods row is added only when it is
					// selected itself.
					if(node.Tag is StockTreeUnitModel && htCacheTreeListNode.ContainsKey(dataObject.DataObject.RefUnitID)) {
						TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[dataObject.DataObject.RefUnitID];
						if(nodeInfo.IsLoadChild == false) {
							foreach(TreeGoodsListNodeInfo childItem in nodeInfo.Childs.ReadChildList()) {
								ViewModel.UnitViewModel.SelectedTradeUnits.Add(childItem.Data);
							}
						}
					}
				}
			}
		}

		private void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
			string fieldName = e.Column.FieldName;
			// Only GroupName and GoodsCode cells get custom drawing; all other cells draw
			// normally.
			switch(fieldName) {
				case "GroupName":
				HandleCustomDrawGroupName(e);
				break;
				case "GoodsCode":
				HandleCustomDrawGoodsCode(e);
				break;
			}
		}

		/// <summary>
		/// Draws a unit row's group name in bold with the unit count right-aligned in small green
		/// text; setting Handled stops the default drawing for such rows, while other rows return
		/// early and draw normally.
		/// </summary>
		private void HandleCustomDrawGroupName(CustomDrawNodeCellEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) return;
			if((e.Node.Tag is StockTreeUnitModel) == false) return;
			StockTreeUnitModel data = e.Node.Tag as StockTreeUnitModel;

			Rectangle bounds = e.Bounds;
			Font font = e.Appearance.Font;
			Brush foreBrush = e.Appearance.GetForeBrush(e.Cache);
			e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
			StringFormat stringFormat = e.Appearance.GetStringFormat();

			if(data.UnintCount > 0) {
				string unitCount = data.UnintCount.ToString();
				SizeF size = e.Cache.Graphics.MeasureString(unitCount, font, e.Bounds.Width, stringFormat);
				int paddingRight = 2;
				int width = (int)size.Width;
				// Example: in a 90 px cell with a count measured 14 px wide, the count fills the
				// last 14 px and the name area shrinks to 90 - 14 - 2 = 74 px, leaving a 2 px gap.
				Rectangle unitRect = new Rectangle(e.Bounds.Left + e.Bounds.Width - width, e.Bounds.Top, width, e.Bounds.Height);
				bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - width - paddingRight, e.Bounds.Height);

				e.Cache.DrawString(e.CellText, font, foreBrush, bounds, stringFormat);
				e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
			} else {
				e.Cache.DrawString(e.CellText, font, foreBrush, bounds, stringFormat);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Draws a goods or sub-goods code in bold with a green child count after it; unit rows
		/// return early and keep the default drawing, and so does a row whose GoodsModel is null.
		/// </summary>
		private void HandleCustomDrawGoodsCode(CustomDrawNodeCellEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) return;
			//单元格已经被处理
			if(e.Node.Tag is StockTreeUnitModel) return;
			StockTreeGoodsModel data = e.Node.Tag as StockTreeGoodsModel;
			if(data.GoodsModel == null) return;

			int childCount = data.GoodsCount;
			// A plate counts its plate members plus its children; any other goods uses GoodsCount.
			if(data.GoodsModel.GoodsType == ZenleTec.Modules.Entities.TradeUnit.eScreenGoodsType.Plate) {
				childCount = data.GoodsModel.Plate.Count + data.GoodsModel.Childs.Count;
			}
			string unitCount = childCount.ToString();

			StringFormat stringFormat = e.Appearance.GetStringFormat();
			e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
			Font font = e.Appearance.Font;
			SizeF size = e.Cache.Graphics.MeasureString(unitCount, font, e.Bounds.Width, stringFormat);
			int paddingRight = 2;
			int width = (int)size.Width;
			Rectangle unitRect = new Rectangle(e.Bounds.Left + e.Bounds.Width - width, e.Bounds.Top, width, e.Bounds.Height);
			Rectangle boundsRect = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - width - paddingRight, e.Bounds.Height);

			Brush foreBrush = e.Appearance.GetForeBrush(e.Cache);
			e.Cache.DrawString(e.CellText, font, foreBrush, boundsRect, stringFormat);

			// Only top-level goods show the count. A plate shows any count above 0, so 3 members
			// and 2 children show 5; other goods show only counts above 1, so a single stock shows
			// no number.
			if(data.IsHaveParent == false) {
				if(data.GoodsModel.GoodsType == ZenleTec.Modules.Entities.TradeUnit.eScreenGoodsType.Plate) {
					if(childCount > 0) e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
				} else {
					if(childCount > 1) e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
				}
			}
			e.Handled = true;
		}

		#endregion

		#region 策略组

		/// <summary>
		/// Bolds the FormularSeq cell on every tactic row.
		/// </summary>
		private void tlTactics_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e) {
			if(e.Column == null) return;
			string fieldName = e.Column.FieldName;
			if(fieldName == "FormularSeq") {
				e.Appearance.FontStyleDelta = FontStyle.Bold;
			}
		}

		#region 编辑和删除处理

		/// <summary>
		/// A double-click on a tactic cell picks the command by column: FormularSeq or
		/// FormularCodeDesc opens tactic settings, FormularConditionDesc edits the condition and
		/// DataSourceGroup sets the data source group. HandleTacticsSelection runs first because
		/// these commands read the current and selected tactics.
		/// </summary>
		private void tlTactics_MouseDoubleClick(object sender, MouseEventArgs e) {
			if(e.Button != MouseButtons.Left) return;

			System.Drawing.Point hitPoint = new System.Drawing.Point(e.X, e.Y);
			TreeListHitInfo hit = tlTactics.CalcHitInfo(hitPoint);
			if(hit.Column == null) return;

			if(hit.HitInfoType == HitInfoType.RightEdgeCell || hit.HitInfoType == HitInfoType.Cell) {
				//设置数据
				if(string.Compare(hit.Column.FieldName, "FormularSeq") == 0 || string.Compare(hit.Column.FieldName, "FormularCodeDesc") == 0) {
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
					//修改条件
				} else if(string.Compare(hit.Column.FieldName, "FormularConditionDesc") == 0) {
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
				} else if(string.Compare(hit.Column.FieldName, "DataSourceGroup") == 0) {
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
				}
			}
		}

		#endregion

		#endregion

		#region 界面刷新

		private void HandleNodeChange() {
			HandleGoodsTreeList_NodeChange();
			HandleTacticsTreeList_NodeChange();
		}
		/// <summary>
		/// Applies queued structural changes to tlSpace inside one unbound-load block and stops
		/// after about 200 ms of handling, so one tick cannot hold the UI for long; whatever is
		/// left stays queued for the next tick.
		/// </summary>
		private void HandleGoodsTreeList_NodeChange() {
			StockUnitChangeInfo eventArgs;
			// An empty queue skips BeginUnboundLoad, so an idle tick costs only the failed
			// dequeue.
			if(UnitsChangeQueue.TryDequeue(out eventArgs) == false) {
				return;
			}

			// The stopwatch runs only while a change is handled: it is stopped before the next
			// dequeue and started again after it, so dequeuing is not counted. Example: with
			// changes of 60 ms each the loop stops after the fourth, at 240 ms > 200.
			watchRefresh.Restart();
			tlSpace.BeginUnboundLoad();
			while(true) {
				// Unit, goods and sub-goods collection events share one queue, so a goods change
				// is handled after the unit add queued before it.
				switch(eventArgs.NodeType) {
					case eNodeType.NodeType_Unit:
					HandleUnitNodeChange(eventArgs.EventData);
					break;
					case eNodeType.NodeType_Goods:
					HandleGoodsNodeChanged(eventArgs.EventData);
					break;
					case eNodeType.NodeType_Child:
					HandleChildNodeChanged(eventArgs.EventData);
					break;
				}

				watchRefresh.Stop();
				if(watchRefresh.ElapsedMilliseconds > 200) {
					break;
				} else {
					if(UnitsChangeQueue.TryDequeue(out eventArgs) == false) {
						break;
					} else {
						watchRefresh.Start();
					}
				}
			}
			tlSpace.EndUnboundLoad();
		}

		/// <summary>
		/// Same time-boxed batch as for tlSpace; this queue carries only tactic group collection
		/// changes.
		/// </summary>
		private void HandleTacticsTreeList_NodeChange() {
			StockUnitChangeInfo eventArgs;
			if(TacticsChangeQueue.TryDequeue(out eventArgs) == false) {
				return;
			}

			watchRefresh.Restart();
			tlTactics.BeginUnboundLoad();
			while(true) {
				switch(eventArgs.NodeType) {
					case eNodeType.NodeType_Unit:
					HandleTacticsGroupNodeChange(eventArgs.EventData);
					break;
				}

				watchRefresh.Stop();
				if(watchRefresh.ElapsedMilliseconds > 200) {
					break;
				} else {
					if(TacticsChangeQueue.TryDequeue(out eventArgs) == false) {
						break;
					} else {
						watchRefresh.Start();
					}
				}
			}
			tlTactics.EndUnboundLoad();
		}

		private void HandlePropertyChanged() {
			HandleGoodsTreeList_PropertyChanged();
			HandleTacticsTreeList_PropertyChanged();
		}

		/// <summary>
		/// Property changes are drained completely, with no time limit, inside
		/// BeginUpdate/EndUpdate so the tree repaints once for the whole batch.
		/// </summary>
		private void HandleGoodsTreeList_PropertyChanged() {
			StockUnitPropertyChangeInfo eventchanged;
			if(PropertyChangeQueue.TryDequeue(out eventchanged) == false) {
				return;
			}
			tlSpace.BeginUpdate();
			do {
				// Unit and goods changes share one handler, which tells them apart by the sender's
				// runtime type.
				switch(eventchanged.NodeType) {
					case eNodeType.NodeType_Unit:
					case eNodeType.NodeType_Goods:
					HandlePropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
					case eNodeType.NodeType_Child:
					HandleChildPropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
				}
			} while(PropertyChangeQueue.TryDequeue(out eventchanged) == true);
			tlSpace.EndUpdate();
		}

		/// <summary>
		/// Drains every queued tactic group property change inside one update block.
		/// </summary>
		private void HandleTacticsTreeList_PropertyChanged() {
			StockUnitPropertyChangeInfo eventchanged;
			if(TacticsPropertyChangeQueue.TryDequeue(out eventchanged) == false) {
				return;
			}
			tlTactics.BeginUpdate();
			do {
				switch(eventchanged.NodeType) {
					case eNodeType.NodeType_Unit:
					case eNodeType.NodeType_Goods:
					HandleTacticsGroupPropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
				}
			} while(TacticsPropertyChangeQueue.TryDequeue(out eventchanged) == true);
			tlTactics.EndUpdate();
		}

		#endregion

		/// <summary>
		/// Hooks or unhooks handlers at once, down through goods and their sub-goods, but defers
		/// the tree edit: the event is queued for HandleUnitNodeChange to apply on a later tick.
		/// </summary>
		private void StockUnits_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						// Handlers are added for the goods and sub-goods present now; goods added
						// later get theirs in TreeGoods_CollectionChanged.
						unit.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
						unit.Goods.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
						foreach(var goods in unit.Goods) {
							goods.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
							goods.Childs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
							foreach(var child in goods.Childs) {
								child.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
							}
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						// Removing a newly created delegate works because delegates with the same
						// target and method compare equal.
						unit.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
						unit.Goods.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
						foreach(var goods in unit.Goods) {
							goods.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
							goods.Childs.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
							foreach(var child in goods.Childs) {
								child.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
							}
						}
					}
				}
				break;
				// Reset unhooks nothing here; HandleUnitNodeChange unhooks through the node cache
				// when the queued Reset is applied.
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
				break;
				default:
				CyvaNix.Log.Logger.Info(string.Format("TradeUnit.TradeUnits_CollectionChanged :{0} NoHandled", e.Action));
				break;
			}

			// Queued for every action, Reset and logged actions included; HandleUnitNodeChange
			// ignores actions it has no case for.
			UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() {
				NodeType = eNodeType.NodeType_Unit,
				EventData = e
			});
		}

		/// <summary>
		/// Applies one unit collection event to tlSpace and htCacheTreeListNode; unit rows are
		/// top-level nodes whose Tag is the unit model.
		/// </summary>
		private void HandleUnitNodeChange(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						// A unit whose RefUnitID is already cached is skipped, so the first unit
						// added with that RefUnitID keeps the row.
						if(htCacheTreeListNode.ContainsKey(unit.DataObject.RefUnitID) == false) {
							TreeListNode unitRowData = this.tlSpace.AppendNode(this.goodsTreeListUIHelper.ConvertToRowData(unit), null, unit);

							// IsLoadChild follows the model's Expand flag: an expanded unit gets
							// its goods rows now, a collapsed one only caches them.
							TreeUnitListNodeInfo unitListNodeInfo = new TreeUnitListNodeInfo() {
								ID = unit.ID,
								Data = unit,
								Node = unitRowData,
								IsLoadChild = unit.Expand
							};
							htCacheTreeListNode.Add(unit.DataObject.RefUnitID, unitListNodeInfo);

							if(unit.Goods.Count != 0) {
								// Collapsed unit: goods and their sub-goods go into the cache with
								// no node, and HasChildren shows the expand button;
								// TlSpace_BeforeExpand builds the rows on the first expand.
								if(unit.Expand == false) {
									unitRowData.HasChildren = unit.Goods.Count > 0;
									// ToList iterates a copy of the goods collection.
									foreach(var goodsItem in unit.Goods.ToList()) {
										if(unitListNodeInfo.Childs.ContainsKey(goodsItem.GoodsID) == false) {
											var goodsListNodeInfo = new TreeGoodsListNodeInfo() {
												Data = goodsItem,
												Node = null
											};
											unitListNodeInfo.Childs.Add(goodsItem.GoodsID, goodsListNodeInfo);
											foreach(var childItem in goodsItem.Childs) {
												var childListInfo = new TreeGoodsListNodeInfo() {
													Data = childItem,
													Node = null
												};
												goodsListNodeInfo.Childs.Add(childItem.GoodsID, childListInfo);
											}
										}
									}
								} else {
									// Expanded unit: goods rows are created now under the unit
									// row, and the row is then expanded.
									foreach(var goodsItem in unit.Goods.ToList()) {
										if(unitListNodeInfo.Childs.ContainsKey(goodsItem.GoodsID) == false) {
											TreeListNode goodsRowData = this.tlSpace.AppendNode(goodsTreeListUIHelper.ConvertToRowData(goodsItem), unitRowData, goodsItem);
											var goodsListNodeInfo = new TreeGoodsListNodeInfo() {
												Data = goodsItem,
												Node = goodsRowData
											};
											unitListNodeInfo.Childs.Add(goodsItem.GoodsID, goodsListNodeInfo);
										}
									}
									unitRowData.Expand();
								}
							}
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						// The Tag is cleared before the node is removed, so a handler that meets
						// the node afterwards, such as FocusedNodeChanged, treats it as empty; the
						// cache entry is dropped too, so later events for this unit change
						// nothing.
						if(htCacheTreeListNode.ContainsKey(unit.DataObject.RefUnitID)) {
							TreeUnitListNodeInfo unitListNodeInfo = htCacheTreeListNode[unit.DataObject.RefUnitID];
							unitListNodeInfo.Node.Tag = null;
							tlSpace.Nodes.Remove(unitListNodeInfo.Node);
							htCacheTreeListNode.Remove(unit.DataObject.RefUnitID);
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
				// Reset unhooks the unit and goods property handlers through the cache and drops
				// the node references, then clears the tree and the cache.
				foreach(var itemInfo in htCacheTreeListNode.Values) {
					itemInfo.Data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
					itemInfo.Data.Goods.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
					foreach(var goodsItem in itemInfo.Childs.ReadChildList()) {
						goodsItem.Data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goodsItem.Node = null;
					}
					itemInfo.Node = null;
				}
				tlSpace.Nodes.Clear();
				htCacheTreeListNode.Clear();
				break;
			}
		}
		/// <summary>
		/// Same pattern one level down: goods and their sub-goods are hooked or unhooked at once,
		/// and the event is queued as NodeType_Goods for HandleGoodsNodeChanged.
		/// </summary>
		private void TreeGoods_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeGoodsModel goods = itemData as StockTreeGoodsModel;
					if(goods != null) {
						goods.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goods.Childs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
						foreach(var child in goods.Childs) {
							child.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeGoodsModel goods = itemData as StockTreeGoodsModel;
					if(goods != null) {
						goods.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goods.Childs.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
						foreach(var child in goods.Childs) {
							child.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
						}
					}
				}
				break;
				default:
				CyvaNix.Log.Logger.Info(string.Format("StockUnit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
				break;
			}

			UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() {
				NodeType = eNodeType.NodeType_Goods,
				EventData = e
			});
		}
	

        /// <summary>
        /// Hooks or unhooks each sub-goods' property handler and queues the event as NodeType_Child
        /// for HandleChildNodeChanged.
        /// </summary>
        private void TreeChild_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is StockTreeGoodsModel)
                        {
                            (newItem as StockTreeGoodsModel).PropertyChanged += TradeChild_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var oldItem in e.OldItems)
                    {
                        if (oldItem is StockTreeGoodsModel)
                        {
                            (oldItem as StockTreeGoodsModel).PropertyChanged -= TradeChild_PropertyChanged;
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("StockUnit.TreeChild_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
            UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() { NodeType = eNodeType.NodeType_Child, EventData = e });
        }

        /// <summary>
        /// Finds the unit entry through the goods model's RefUnitID; goods of a unit not in the
        /// cache are ignored.
        /// </summary>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is StockTreeGoodsModel)
                        {
                            var model = newItem as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                TreeListNode newNode = null;

                                // The unit row gets an expand button even while its goods rows are
                                // not built yet.
                                if (!rowParent.Node.HasChildren)
                                {
                                    rowParent.Node.HasChildren = true;
                                }

                                // Goods already cached under their GoodsID are skipped.
                                if (!rowParent.Childs.ContainsKey(model.GoodsID))
                                {
                                    // A row is created only when the unit's goods rows already
                                    // exist; otherwise the goods is only cached and
                                    // TlSpace_BeforeExpand builds its row later.
                                    if (rowParent.IsLoadChild)
                                    {
                                        // An insert at index 0 is moved to the top; any other
                                        // index is appended last. Example: NewStartingIndex 3 puts
                                        // the new row after all existing goods rows.
                                        if (e.NewStartingIndex == 0)
                                        {
                                            newNode = rowParent.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                            tlSpace.SetNodeIndex(newNode, e.NewStartingIndex);
                                            newNode.Tag = model;
                                        }
                                        else
                                        {
                                            newNode = rowParent.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                            newNode.Tag = model;
                                        }
                                       
                                        newNode.HasChildren = (model.Childs.Count > 0);
                                    }
                                    var cacheNode = new TreeGoodsListNodeInfo { Data = model, Node = newNode };
                                    rowParent.Childs.Add(model.GoodsID, cacheNode);

                                    // Sub-goods are cached with no node, so their rows appear when
                                    // the new goods row is first expanded.
                                    foreach (var childItem in model.Childs)
                                    {
                                        cacheNode.Childs.Add(childItem.GoodsID, new TreeGoodsListNodeInfo() { Data = childItem, Node = null });
                                    }
                                }
                            }
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var oldItem in e.OldItems)
                    {
                        if (oldItem is StockTreeGoodsModel)
                        {
                            var model = oldItem as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                                // The cache entry is removed even when no row was built; a built
                                // row has its Tag cleared first, as for unit rows.
                                if (rowParent.Childs.ContainsKey(model.GoodsID))
                                {
                                    var delNode = rowParent.Childs[model.GoodsID].Node;
                                    if (delNode != null)
                                    {
                                        delNode.Tag = null;
                                        rowParent.Node.Nodes.Remove(delNode);
                                    }

                                    rowParent.Childs.Remove(model.GoodsID);
                                }
                            }
                        }
                    }
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// Sub-goods are found through three keys: RefUnitID picks the unit, ParentID the goods
        /// entry under it, and GoodsID the sub-goods within that goods entry.
        /// </summary>
        private void HandleChildNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is StockTreeGoodsModel)
                        {
                            var model = newItem as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                TreeListNode newNode = null;

                                if (!rowParent.Node.HasChildren)
                                {
                                    rowParent.Node.HasChildren = true;
                                }

                                if (rowParent.Childs.ContainsKey(model.ParentID))
                                {
                                    var childRow = rowParent.Childs[model.ParentID];

                                    if (!childRow.Childs.ContainsKey(model.GoodsID))
                                    {
                                        // A row is built only once the parent goods has loaded its
                                        // children; the index rule matches the goods case, where 0
                                        // moves the row to the top and any other index appends it.
                                        if (childRow.IsLoadChild)
                                        {
                                            if(e.NewStartingIndex == 0)
                                            {
                                                newNode = childRow.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));                                              
                                                tlSpace.SetNodeIndex(newNode, e.NewStartingIndex);
                                                newNode.Tag = model;
                                            }
                                            else
                                            {
                                                newNode = childRow.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                                newNode.Tag = model;
                                            }                                           
                                        }

                                        // The goods row's Node is null when that row was never
                                        // built.
                                        if (childRow.Node != null && !childRow.Node.HasChildren)
                                        {
                                            childRow.Node.HasChildren = true;
                                        }

                                        childRow.Childs.Add(model.GoodsID, new TreeGoodsListNodeInfo { Data = model, Node = newNode });
                                    }
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var oldItem in e.OldItems)
                    {
                        if (oldItem is StockTreeGoodsModel)
                        {
                            var model = oldItem as StockTreeGoodsModel;
                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                if (rowParent.Childs.ContainsKey(model.ParentID))
                                {
                                    var childRow = rowParent.Childs[model.ParentID];
                                    if (childRow.Childs.ContainsKey(model.GoodsID))
                                    {
                                        // A row built for the sub-goods is removed from its goods
                                        // row; the cache entry goes either way.
                                        var delNode = childRow.Childs[model.GoodsID].Node;
                                        if (delNode != null)
                                        {
                                            delNode.Tag = null;
                                            childRow.Node.Nodes.Remove(delNode);
                                        }
                                        childRow.Childs.Remove(model.GoodsID);
                                    }
                                }
                            }
                        }
                    }
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.TreeChild_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// The three property handlers only tag the event with its level and queue it; the tree
        /// changes on a later tick.
        /// </summary>
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Unit });
        }

        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Goods });
        }

        private void TradeChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Child });
        }

        /// <summary>
        /// Copies the changed property into the cell of the same field name; property names with no
        /// case here, and models whose row is not built, change nothing.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The unit test comes first, so a sender that is a StockTreeUnitModel always takes the
            // unit branch.
            if (sender is StockTreeUnitModel)
            {
                var model = sender as StockTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                if (rowParent.Node == null)
                    return;

                var row = rowParent.Node;

                switch (e.PropertyName)
                {
                    case "GroupName": row.SetValue(e.PropertyName, model.GroupName); return;
                    case "Status": row.SetValue(e.PropertyName, model.Status); return;
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return; 
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;

                }
            }
            else
            if (sender is StockTreeGoodsModel)
            {
                var model = sender as StockTreeGoodsModel;
                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                TreeListNode row;
                TreeGoodsListNodeInfo childRow = null;
                // A goods added before its real GoodsID is known is cached under its TempID; a
                // TempID of -1 means there is none, so no such lookup is tried.
                if (!rowParent.Childs.ContainsKey(model.GoodsID))
                {
                    if (model.TempID != -1 && rowParent.Childs.ContainsKey(model.TempID))
                    {
                        childRow = rowParent.Childs[model.TempID];
                        row = childRow.Node;
                    }
                    else
                        return;
                }
                else
                {
                    childRow = rowParent.Childs[model.GoodsID];
                    row = childRow.Node;
                }

                if (row == null)
                    return;

                switch (e.PropertyName)
                {
                    case "Status": row.SetValue(e.PropertyName, model.Status); return;
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return;
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;
                    // When the goods model arrives, the cache entry moves from TempID to the real
                    // GoodsID and TempID goes back to -1, so later lookups use GoodsID. Example:
                    // an entry under key 5 becomes key 42 and keeps its place in the child list.
                    // Each child of the new goods model is then wrapped, cached without a node and
                    // added to the tree model.
                    case "GoodsModel":
                        {
                            if (rowParent.Childs.ContainsKey(model.TempID))
                            {
                                rowParent.Childs.ChangeKey(model.TempID, model.GoodsID);
                                model.TempID = -1;
                                // HasChildren now follows the real child count of the goods model.
                                row.HasChildren = (model.GoodsModel.Childs.Count > 0);
                                foreach (var child in model.GoodsModel.Childs)
                                {
                                    var childModel = new StockTreeGoodsModel(model.DataObject, child);
                                    childRow.Childs.Add(childModel.GoodsID, new TreeGoodsListNodeInfo { Data = childModel, Node = null });

                                    // If AddChild raises an Add on the goods' Childs collection,
                                    // that queued event finds the GoodsID already cached here and
                                    // builds nothing.
                                    model.AddChild(childModel);
                                   

                                }
                            }
                        }
                        return; 
                }
            }
        }

        /// <summary>
        /// Updates a sub-goods row found through unit, parent goods and GoodsID; a model with no
        /// parent returns at once, and so does one whose row is not built.
        /// </summary>
        private void HandleChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is StockTreeGoodsModel)
            {
                var model = sender as StockTreeGoodsModel;

                if (!model.IsHaveParent)
                {
                    return;
                }

                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                if (!rowParent.Childs.ContainsKey(model.ParentID))
                    return;

                var childParent = rowParent.Childs[model.ParentID];

                if (!childParent.Childs.ContainsKey(model.GoodsID))
                    return;

                var row = childParent.Childs[model.GoodsID].Node;

                if (row == null)
                    return;

                switch (e.PropertyName)
                {
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return;
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;
                    case "GoodsModel":
                        {
                            // The sub-goods is cached under its parent goods (childParent.Childs),
                            // so the key is moved there.
                            childParent.Childs.ChangeKey(model.TempID, model.GoodsID);
                            model.TempID = -1;
                            
                        }
                        return; 
                }
            }
        }

        /// <summary>
        /// Undoes the tree event hookups and both view-model collection subscriptions made in
        /// InitGoodsTreeList and InitTacticsTreeList.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            ViewModel.UnitViewModel.TradeUnits.CollectionChanged -= new NotifyCollectionChangedEventHandler(StockUnits_CollectionChanged);
            this.tlSpace.SelectionChanged -= new EventHandler(this.TlSpace_SelectionChanged);
            this.tlSpace.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.TlSpace_FocusedNodeChanged);
            this.tlSpace.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(this.TlSpace_CustomDrawNodeCell);
            this.tlSpace.MouseClick -= new MouseEventHandler(this.TlSpace_MouseClick);
            this.tlSpace.TopVisibleNodeIndexChanged -= TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse -= TlSpace_AfterCollapse;
            ViewModel.TacticViewModel.Tactics.CollectionChanged -= new NotifyCollectionChangedEventHandler(Tactics_CollectionChanged);
            this.tlTactics.NodeCellStyle -= this.tlTactics_NodeCellStyle;
            this.tlTactics.MouseDoubleClick -= this.tlTactics_MouseDoubleClick;
        }

        #region Messages
        
        /// <summary>
        /// Hooks or unhooks each tactic group's property handler and queues the event for
        /// HandleTacticsGroupNodeChange; Reset unhooks nothing here because the queued Reset
        /// unhooks through the cache.
        /// </summary>
        private void Tactics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is StockTreeTacticsGroupModel)
                        {
                            (newItem as StockTreeTacticsGroupModel).PropertyChanged += Tactics_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var oldItem in e.OldItems)
                    {
                        if (oldItem is StockTreeTacticsGroupModel)
                        {
                            (oldItem as StockTreeTacticsGroupModel).PropertyChanged -= Tactics_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    //Do nothing.
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.Tactics_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }

            TacticsChangeQueue.Enqueue(new StockUnitChangeInfo() { NodeType = eNodeType.NodeType_Unit, EventData = e });
        }

        private void Tactics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TacticsPropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Unit });
        }

        /// <summary>
        /// Tactic groups are top-level rows keyed by TacticsGroup.Seq; a group whose Seq is already
        /// cached gets no second row.
        /// </summary>
        private void HandleTacticsGroupNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is StockTreeTacticsGroupModel)
                        {
                            var model = (newItem as StockTreeTacticsGroupModel);

                            if (!htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                            {
                                TreeListNode newNode = tlTactics.AppendNode(tacticsTreeListUIHelper.ConvertToRowData(model), null, model);
                                var cacheNode = new TacticGroupListNodeInfo { ID = model.TacticsGroup.Seq, Data = model, Node = newNode, IsLoadChild = model.Expand };
                                htCacheTacticGroupTreeListNode.Add(model.TacticsGroup.Seq, cacheNode);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var oldItem in e.OldItems)
                    {
                        if (oldItem is StockTreeTacticsGroupModel)
                        {
                            var model = (oldItem as StockTreeTacticsGroupModel);

                            if (htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                            {
                                var node = htCacheTacticGroupTreeListNode[model.TacticsGroup.Seq];

                                // The Tag is cleared before removal, as for unit rows, so code
                                // that reads it afterwards sees no group.
                                node.Node.Tag = null;
                                tlTactics.Nodes.Remove(node.Node);

                                htCacheTacticGroupTreeListNode.Remove(model.TacticsGroup.Seq);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset unhooks every cached group, then clears the tree and the cache.
                    foreach (var row in htCacheTacticGroupTreeListNode.Values)
                    {
                        row.Data.PropertyChanged -= Tactics_PropertyChanged;
                        row.Node = null;
                    }
                    tlTactics.Nodes.Clear();
                    htCacheTacticGroupTreeListNode.Clear();
                    break;
            }
        }

        /// <summary>
        /// Copies one of the four tactic fields into its cell; other property names, and groups
        /// with no cached row, are ignored.
        /// </summary>
        private void HandleTacticsGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is StockTreeTacticsGroupModel)
            {
                var model = sender as StockTreeTacticsGroupModel;

                if (!htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                    return;

                var rowGroup = htCacheTacticGroupTreeListNode[model.TacticsGroup.Seq];

                if (rowGroup.Node == null)
                    return;

                var row = rowGroup.Node;

                switch (e.PropertyName)
                {
                    case "DataSourceGroup":
                        row.SetValue(e.PropertyName, model.DataSourceGroup);
                        break;

                    case "FormularSeq":
                        row.SetValue(e.PropertyName, model.FormularSeq);
                        break;

                    case "FormularCodeDesc":
                        row.SetValue(e.PropertyName, model.FormularCodeDesc);
                        break;

                    case "FormularConditionDesc":
                        row.SetValue(e.PropertyName, model.FormularConditionDesc);
                        break;
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The body runs once; setting m_loaded at its end is what lets Timer_Tick start draining
        /// the queues.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (m_loaded)
                return;

            // When the import setting forbids UI changes, the create/delete group and add/delete
            // tactic items are hidden in both the bar and the tool strip, and the tactic count
            // becomes read-only.
            if (!ModuleItem.IsUICanModify(ImportSetting))
            {
                miCreateTacticsGroup.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miDeleteTacticsGroup.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miAppendTacttic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miDeleteTactic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                tsCreateTacticsGroup.Visible = false;
                tsDeleteTacticsGroup.Visible = false;
                tsAddTactics.Visible = false;
                tsDeleteTactics.Visible = false;

                ViewModel.TacticViewModel.IsTacticCountReadOnly = true;
            }

            LoadToolBarImage();

            m_loaded = true;
        }
        #endregion

       
    

        #region 窗口按比例伸缩
        /// <summary>
        /// 重载调整大小
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Resizes that happen before the control and its handle exist are skipped, so the
            // designer layout is not scaled. OrignalWidth also keeps its earlier value until the
            // first real resize. A zero width (the host minimized) is skipped too, so the ratio
            // is kept for the restore.
            if (!Created || !IsHandleCreated || ClientSize.Width == 0)
                return;
            // Each splitter keeps its share of the width. Example: with OrignalWidth 1600, a
            // splitter at 480 and a new width of 1200, it moves to 480 / 1600 * 1200 = 360.
            var newWidth = ClientSize.Width;
            //以下两句按比例设置
            plMainContainer.SplitterPosition = (int)(plMainContainer.SplitterPosition * 1.0 / OrignalWidth * newWidth);
            plDataSource.SplitterPosition = (int)(plDataSource.SplitterPosition * 1.0 / OrignalWidth * newWidth);
            OrignalWidth = newWidth;//两句之前赋值OriginalWidth不对
        }
        #endregion

        #region 加载工具栏图片
        /// <summary>
        /// 加载工具栏图片部分设置
        /// </summary>
        private void LoadToolBarImage()
        {
            // Toolbar images are set from the module's resources, once, from the first OnLoad.
            barGoodsIcon.ImageOptions.Image = Resources.TradeUnitManager;
            miCreateGroup.ImageOptions.Image = Resources.BatchInsertTask;
            miBatchNewTradeUnit.ImageOptions.Image = Resources.BatchNew;
            miAppendSubGoods.ImageOptions.Image = Resources.AppendSubGoods;
            miCloseDataSource.ImageOptions.Image = Resources.Close;
            miBatchSetting.ImageOptions.Image = Resources.BatchSetting;
            miImportCommand.ImageOptions.Image = Resources.Import;
            miExportAsTradeUnit.ImageOptions.Image = Resources.Export;
            miApplyScreenGoods.ImageOptions.Image = Resources.ImplementSelection;
            miTimeScreenGoods.ImageOptions.Image = Resources.TimeScreenGoods1;
            miStop.ImageOptions.Image = Resources.StopTradeUnit;

            barTacticsIcon.ImageOptions.Image = Resources.TradeUnitManager;
            miCreateTacticsGroup.ImageOptions.Image = Resources.GroupReName;
            miDeleteTacticsGroup.ImageOptions.Image = Resources.DeleteSelected;
            miAppendTacttic.ImageOptions.Image = Resources.Addtatics;
            miParamSetting.ImageOptions.Image = Resources.TacticSetting;
            miTacticsCondition.ImageOptions.Image = Resources.OptimizeParamsSet;
            miDeleteTactic.ImageOptions.Image = Resources.Delete;
            miSetDataSource.ImageOptions.Image = Resources.DataSourceSetting;

            barTacticIcon.ImageOptions.Image = Resources.bar_15_16;
            miLogicalSet.ImageOptions.Image = Resources.OptimizeParamsSet;

            barOutputIcon.ImageOptions.Image = Resources.bar_15_16;
            miExportToFile.ImageOptions.Image = Resources.ExportTask;
            miAppendToCustom.ImageOptions.Image = Resources.AppendToCustom;
            miSaveAsPlate.ImageOptions.Image = Resources.SaveAsPlate;
            miDeleteGoods.ImageOptions.Image = Resources.Delete;

        }
        #endregion

        /// <summary>
        /// 键盘按下事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        #region 工作区
        /// <summary>
        /// 获取工作区是否有改变
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                // Reports no change once Cleanup has cleared the view model.
                if (ViewModel == null)
                    return false;

                return ViewModel.WorkspaceIsChanged;
            }
        }

        /// <summary>
        /// 获取工作去配置字符串
        /// </summary>
        /// <param name="workspaceName"></param>
        /// <returns></returns>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // Reading the setting clears the change flag, so a caller that saves the returned XML
            // leaves the workspace marked unchanged.
            if (ViewModel == null)
                return string.Empty;

            ViewModel.WorkspaceIsChanged = false;
            // The stock unit model is copied with the true flag and stamped with a version;
            // LoadWorkspaceSetting only checks that some version is present.
            ZenleTec.Modules.Entities.StockUnit.StockUnitModel model = new ZenleTec.Modules.Entities.StockUnit.StockUnitModel(ViewModel.StockUnitModel, true);
            //用于标记现用的版本号
            model.Version = "1.0.0.1";
            return Serializer.XmlSerializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(model);
        }

        /// <summary>
        /// 加载工作区配置
        /// </summary>
        /// <param name="settingsXml"></param>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // A null or empty string, or no view model, leaves the current state alone; a document
            // that deserializes to null is ignored as well.
            if (ViewModel == null || string.IsNullOrEmpty(settingsXml))
                return;
            ZenleTec.Modules.Entities.StockUnit.StockUnitModel setting = Serializer.XmlDeserializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(settingsXml);

            if (setting != null)
            {
                //这个if语句是用于检查 是否是现用版本,保证工作区的正常加载
                if (setting.Version.IsNullOrEmpty())
                {
                    //老版本使用 给出该提示
                    CyvaNix.Common.ClientMessage.ShowMessage("策略雷达工作区恢复", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Info, "旧版的策略雷达文件已不支持!");
                    return;

                }

                // After loading, the change flag is cleared so the restored workspace counts as
                // unchanged.
                ViewModel.LoadStockUnits(setting);
                ViewModel.WorkspaceIsChanged = false;
            }
        }

        /// <summary>
        /// 保存工作去设置
        /// </summary>
        /// <param name="workspaceName"></param>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Stores the XML on the module item; through GetWorkspaceSetting this also clears the
            // change flag.
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// 设置主ViewModel为ViewModel
        /// </summary>
        public ScreenGoodsViewModel ViewModel { get; set; }
        #endregion

        /// <summary>
        /// Runs once: a second call, or a call after the view model is gone, returns at once. It
        /// disposes the binding sources, detaches the timer and control handlers, then executes
        /// CloseWinCommand and drops the view model inside a lock on that view model.
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload)
            {
                return;
            }
            if (ViewModel == null)
            {
                return;
            }
            m_unload = true;
            base.Cleanup();
            Logger.Info("ScreenGoodsForm.Cleanup Start...");

            //释放事件
            m_bsUnit.Dispose();
            m_bsStock.Dispose();
            m_bsOutput.Dispose();
            // The timer itself is not stopped, but its ticks no longer reach Timer_Tick.
            timer.Tick -= Timer_Tick;
            this.edtTacticCode.DoubleClick -= edtTacticCode_DoubleClick;
            RemoveControlEventHandler();

            lock (ViewModel)
            {
                this.ViewModel.CloseWinCommand.Execute(null);
                this.ViewModel = null;
            }
            Logger.Info("ScreenGoodsForm.Cleanup End");
        }

        #region barbutton事件处理
        /// <summary>
        /// The data source bar buttons run UnitViewModel commands directly; those commands see the
        /// selection that TlSpace_SelectionChanged and TlSpace_FocusedNodeChanged keep current.
        /// </summary>
        private void miCreateGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.CreateGoodsGroupCommand.Execute(null);
        }

        private void miBatchNewTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void miAppendSubGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void miCloseDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.CloseDataSourceCommand.Execute(null);
        }

        private void miBatchSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchSettingCommand.Execute(null);
        }

        private void miImportCommand_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ImportCommand.Execute(null);
        }

        private void miExportAsTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ExportCommand.Execute(null);
        }
        #endregion

        #region 策略
        /// <summary>
        /// Creating a tactic group is run without first copying the tactic selection.
        /// </summary>
        private void miCreateTacticsGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TacticViewModel.CreateTacticsGroupCommand.Execute(null);
        }

        private void miDeleteTacticsGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The tactic commands read CurrentTactic and SelectedTactics, so the tree selection is
            // copied into the view model first.
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticsGroupCommand.Execute(null);
        }

        private void miSetDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
        }

        private void miTacticsCondition_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
        }

        private void miAppendTacttic_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.AppendTactticCommand.Execute(null);
        }

        private void miParamSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
        }

        private void miDeleteTactic_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticCommand.Execute(null);
        }

        /// <summary>
        /// Apply, timed apply and stop run on the unit view model without copying any selection.
        /// </summary>
        private void miApplyScreenGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ApplyScreenGoodsCommand.Execute(null);
        }

        private void miTimeScreenGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.TimeScreenGoodsCommand.Execute(null);
        }

        private void miStop_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.StopScreenGoodsCommand.Execute(null);
        }
        #endregion

        #region 策略条件
        /// <summary>
        /// This item and a double-click in the tactic code box both open the logical operator
        /// editor.
        /// </summary>
        private void miLogicalSet_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ModifyLogicalOperatorCommand.Execute(null);

        }
        #endregion

        #region 输出
        private void miExportToFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.ExportCommand.Execute(null);
        }

        private void miAppendToCustom_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.AppendToCustomCommand.Execute(null);
        }

        private void miSaveAsPlate_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.SaveAsPlateCommand.Execute(null);
        }

        private void miDeleteGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteGoodsOnOutput();
        }

        /// <summary>
        /// 删除输出选中行
        /// </summary>
        private void DeleteGoodsOnOutput()
        {
            // SelectedGoods is rebuilt from the grid's selected row handles; a row that is not a
            // ScreenGoodsResultModel is added as null.
            int[] rows = this.viewOutput.GetSelectedRows();
            this.ViewModel.ResultViewModel.SelectedGoods.Clear();
            foreach (int i in rows)
            {
                this.ViewModel.ResultViewModel.SelectedGoods.Add(viewOutput.GetRow(i) as ScreenGoodsResultModel);
            }
            this.ViewModel.ResultViewModel.DeleteGoodsCommand.Execute(null);
        }
        #endregion

        private void HandleTacticsSelection()
        {
            // CurrentTactic follows the focused row and SelectedTactics the whole selection; both
            // are rebuilt on each call, and a row whose Tag is not a tactic group adds null.
            if (this.tlTactics.FocusedNode == null)
                this.ViewModel.TacticViewModel.CurrentTactic = null;
            else
                this.ViewModel.TacticViewModel.CurrentTactic = this.tlTactics.FocusedNode.Tag as StockTreeTacticsGroupModel;

            this.ViewModel.TacticViewModel.SelectedTactics.Clear();
            for (int i = 0; i < this.tlTactics.Selection.Count; i++)
            {
                var item = this.tlTactics.Selection[i];
                this.ViewModel.TacticViewModel.SelectedTactics.Add(item.Tag as StockTreeTacticsGroupModel);
            }
        }

        /// <summary>
        /// 缺省实现事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsCreateScreenGroup_Click(object sender, EventArgs e)
        {
            // The tool strip handlers mirror the bar items: the same commands, with
            // HandleTacticsSelection run before the tactic commands that need it.
            this.ViewModel.UnitViewModel.CreateGoodsGroupCommand.Execute(null);
        }

        private void tsDeleteScreenGroup_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.DeleteGoodsGroupCommand.Execute(null);
        }

        private void tsBatchNewTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.CloseDataSourceCommand.Execute(null);
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsImport_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ImportCommand.Execute(null);
        }

        private void tsExportAsTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ExportCommand.Execute(null);
        }

        private void tsCreateTacticsGroup_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticViewModel.CreateTacticsGroupCommand.Execute(null);
        }

        private void tsDeleteTacticsGroup_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticsGroupCommand.Execute(null);
        }

        private void tsSetDataSoruceGroup_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
        }

        private void tsDeleteTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticCommand.Execute(null);
        }

        private void tsAddTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.AppendTactticCommand.Execute(null);
        }

        private void miDeleteTactics_Click(object sender, EventArgs e)
        {

        }

        private void tsSetParams_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
        }

        private void tsSetConditions_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
        }

        private void tsEditTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.EditorTacticsCommand.Execute(null);
        }

        private void tsApplyScreenGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ApplyScreenGoodsCommand.Execute(null);
        }

        private void tsTimeScreenGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.TimeScreenGoodsCommand.Execute(null);
        }

        private void tsAppendMark_Click(object sender, EventArgs e)
        {
            // Same selection copy as DeleteGoodsOnOutput, followed by AppendMarkCommand.
            int[] rows = this.viewOutput.GetSelectedRows();
            this.ViewModel.ResultViewModel.SelectedGoods.Clear();
            foreach (int i in rows)
            {
                this.ViewModel.ResultViewModel.SelectedGoods.Add(viewOutput.GetRow(i) as ScreenGoodsResultModel);
            }
            this.ViewModel.ResultViewModel.AppendMarkCommand.Execute(null);
        }

        private void tsExportToFile_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.ExportCommand.Execute(null);
        }

        private void tsAddToCustomQuote_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.AppendToCustomCommand.Execute(null);
        }

        private void tsSaveAsPlate_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.SaveAsPlateCommand.Execute(null);
        }

        private void tsDeleteGoods_Click(object sender, EventArgs e)
        {
            DeleteGoodsOnOutput();
        }

        private void tsQuickOrder_Click(object sender, EventArgs e)
        {
            // The order commands act on the focused result row, so it is copied into CurrentGoods
            // first.
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.QuickOrderCommand.Execute(null);
        }

        /// <summary>
        /// 设置输出行情
        /// </summary>
        private void SetCurrentGoodsOnOutput()
        {
            // A focused handle of -1 clears CurrentGoods; any other handle sets it to that row
            // cast to ScreenGoodsResultModel, which is null for a row of another type.
            int rowhandle = viewOutput.FocusedRowHandle;
            if (rowhandle == -1)
            {
                this.ViewModel.ResultViewModel.CurrentGoods = null;
                return;
            }

            this.ViewModel.ResultViewModel.CurrentGoods = viewOutput.GetRow(rowhandle) as ScreenGoodsResultModel;
        }

        private void tsTrader_Click(object sender, EventArgs e)
        {
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.TraderCommand.Execute(null);
        }

        private void tsMulOrder_Click(object sender, EventArgs e)
        {
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.MulOrderCommand.Execute(null);
        }

        private void barButtonMax_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The cast gives null when the parent is not a BaseUserControl, and that null is
            // passed on as is.
            BaseUserControl dockControl = this.Parent as BaseUserControl;
            MaximizeOrRestore(dockControl);

        }

        private void cmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void edtTacticCode_DoubleClick(object sender, EventArgs e)
        {
            ViewModel.UnitViewModel.ModifyLogicalOperatorCommand.Execute(null);
        }

        /// <summary>
        /// Disposes the designer's components before the base class; Dispose does not call Cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    

        /// <summary>
        /// Cache entry for one unit row: the model, its tree node, its goods keyed by GoodsID, and
        /// whether goods rows exist under the node.
        /// </summary>
        private class TreeUnitListNodeInfo
        {
            public int ID
            {
                get;
                set;
            }

            public TreeListNode Node
            {
                get;
                set;
            }
            /// <summary>
            /// Key:GoodsID
            /// </summary>
            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            public StockTreeUnitModel Data
            {
                get;
                set;
            }

            /// <summary>
            /// True once goods rows are built under Node, either when an expanded unit is added or
            /// on the first expand.
            /// </summary>
            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        /// <summary>
        /// 每个节点的子节点信息
        /// </summary>
        private class ChildNodeManager
        {
            /// <summary>
            /// key:Goods.ID
            /// </summary>
            private Dictionary<int, TreeGoodsListNodeInfo> htChild { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();
            /// <summary>
            /// The list keeps insertion order for ReadChildList and the dictionary gives keyed
            /// lookup; both hold the same entry objects.
            /// </summary>
            private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();

            object objLock = new object();

            /// <summary>
            /// 向集合中添加子节点信息【其是一个Dictionary + List的双集合】
            /// </summary>
            /// <param name="id"></param>
            /// <param name="treeGoodsListNodeInfo"></param>
            public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
            {
                // A duplicate id is ignored, so the first entry added for an id stays.
                if (htChild.ContainsKey(id))
                {
                    return;
                }

                htChild.Add(id, treeGoodsListNodeInfo);
                listChild.Add(treeGoodsListNodeInfo);
            }

            public void Remove(int id)
            {
                // Removes the entry from both collections; an unknown id is ignored.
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

            /// <summary>
            /// Only the dictionary key changes, so the entry keeps its place in the list. An
            /// unknown oldid is ignored; if newid is already a key, including when it equals oldid,
            /// Dictionary.Add throws ArgumentException before anything is removed.
            /// </summary>
            public void ChangeKey(int oldid, int newid)
            {
                if (htChild.ContainsKey(oldid))
                {
                    var info = htChild[oldid];
                    htChild.Add(newid, info);
                    htChild.Remove(oldid);
                }
            }

            /// <summary>
            /// Throws KeyNotFoundException for an unknown id, so callers check ContainsKey first.
            /// </summary>
            public TreeGoodsListNodeInfo this[int id]
            {
                get
                {
                    return htChild[id];
                }
            }

            /// <summary>
            /// Returns a new list on each call, so a caller can change the manager while iterating
            /// the result.
            /// </summary>
            public List<TreeGoodsListNodeInfo> ReadChildList()
            {
                return this.listChild.ToList();
            }
        }
        /// <summary>
        /// ScreenGoodsForm 树的结点上的Data字段
        /// <para>为股票、板块的合集信息，合集单位要么包含股票，要么包含板块，不能又有</para>
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            /// <summary>
            /// 数据对象.
            /// 表要么对应股票，要么对应板块。
            /// </summary>
            public StockTreeGoodsModel Data
            {
                get;
                set;
            }

            /// <summary>
            /// Null until a row is built for this goods or sub-goods.
            /// </summary>
            public TreeListNode Node
            {
                get;
                set;
            }

            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            /// <summary>
            /// Set by TlSpace_BeforeExpand once this row's children have rows; new entries start
            /// false.
            /// </summary>
            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Cache entry for a tactic group row; ID holds TacticsGroup.Seq, which is also its cache
        /// key.
        /// </summary>
        private class TacticGroupListNodeInfo
        {
            public int ID
            {
                get;
                set;
            }

            public TreeListNode Node
            {
                get;
                set;
            }

            public StockTreeTacticsGroupModel Data
            {
                get;
                set;
            }

            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        /// <summary>
        /// 将列赋值给结点
        /// </summary>
        private class TreeListUIHelper
        {
            /// <summary>
            /// Captures each column's FieldName and VisibleIndex once, so the columns must be
            /// created first, and the map does not follow later changes of visible index. A
            /// repeated FieldName makes Add throw, and Columns[0] needs at least one column.
            /// MemoFont is 2 points smaller than that column's cell font, so 9 pt gives 7 pt.
            /// </summary>
            public TreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var col = treeList.Columns[i];
                    htNameMapIndex.Add(col.FieldName, col.VisibleIndex);
                }

                var font = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(font.FontFamily, font.Size - 2);
            }

            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            public Font MemoFont
            {
                get;
                private set;
            }

            public Icon SS01
            {
                get;
                private set;
            }

            public Icon SS03
            {
                get;
                private set;
            }

            public Icon SS04
            {
                get;
                private set;
            }

            public Icon SS05
            {
                get;
                private set;
            }

            /// <summary>
            /// 列的数量
            /// </summary>
            public int ColumnCount
            {
                get;
                set;
            }

            /// <summary>
            /// A unit row fills only GroupName and Status; every other slot stays null.
            /// </summary>
            public object[] ConvertToRowData(StockTreeUnitModel obj)
            {
                object[] rstData = new object[ColumnCount];
                rstData[this.htNameMapIndex["GroupName"]] = obj.GroupName;
                rstData[this.htNameMapIndex["Status"]] = ((StockTreeGoodsModel)obj).Status;
                return rstData;
            }

            /// <summary>
            /// Goods rows leave GroupName null and fill BarCount only when DataMode includes the
            /// Goods flag.
            /// </summary>
            public object[] ConvertToRowData(StockTreeGoodsModel obj)
            {
                object[] rstData = new object[ColumnCount];
                rstData[this.htNameMapIndex["Status"]] = obj.Status;
                rstData[this.htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                rstData[this.htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                rstData[this.htNameMapIndex["TermDesc"]] = obj.TermDesc;
                rstData[this.htNameMapIndex["StartTime"]] = obj.StartTime;
                rstData[this.htNameMapIndex["EndTime"]] = obj.EndTime;
                if ((obj.DataMode & EStockTreeGoodsDataMode.Goods) == EStockTreeGoodsDataMode.Goods)
                {
                    rstData[this.htNameMapIndex["BarCount"]] = obj.BarCount;
                }
                rstData[this.htNameMapIndex["SourceDesc"]] = obj.SourceDesc;
                return rstData;
            }
        }

        private class TacticsTreeListUIHelper
        {
            /// <summary>
            /// Same mapping as TreeListUIHelper, for the four tactic columns.
            /// </summary>
            public TacticsTreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var col = treeList.Columns[i];
                    htNameMapIndex.Add(col.FieldName, col.VisibleIndex);
                }

                var font = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(font.FontFamily, font.Size - 2);
            }

            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            public Font MemoFont
            {
                get;
                private set;
            }

            /// <summary>
            /// 列的数量
            /// </summary>
            public int ColumnCount
            {
                get;
                set;
            }

            /// <summary>
            /// Fills all four tactic slots: FormularSeq, DataSourceGroup, FormularCodeDesc and
            /// FormularConditionDesc.
            /// </summary>
            public object[] ConvertToRowData(StockTreeTacticsGroupModel obj)
            {
                object[] rstData = new object[ColumnCount];
                rstData[htNameMapIndex["FormularSeq"]] = obj.FormularSeq;
                rstData[htNameMapIndex["DataSourceGroup"]] = obj.DataSourceGroup;
                rstData[htNameMapIndex["FormularCodeDesc"]] = obj.FormularCodeDesc;
                rstData[htNameMapIndex["FormularConditionDesc"]] = obj.FormularConditionDesc;
                return rstData;
            }
        }
    
    }
}
