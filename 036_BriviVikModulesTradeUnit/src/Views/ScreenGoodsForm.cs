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

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart
    {
        #region Controls
        private System.Windows.Forms.Timer timer;
        private bool m_unload;
        private bool m_loaded;
        #endregion

        #region PrivateField
        BindingSource m_bsUnit = new BindingSource();
        BindingSource m_bsStock = new BindingSource();
        BindingSource m_bsOutput = new BindingSource();
        TradeUnitSummaryModel SelectedSummaryData = new TradeUnitSummaryModel();
        Dictionary<int, bool> htSelected = new Dictionary<int, bool>();
        Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();
        Dictionary<string, bool> htSelectedTradeUnit = new Dictionary<string, bool>();
        Dictionary<string, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<string, TreeUnitListNodeInfo>();
        TreeListUIHelper goodsTreeListUIHelper;
        TacticsTreeListUIHelper tacticsTreeListUIHelper;

        /// <summary>
        /// These queues can be filled from any thread. The form drains them only from the UI timer,
        /// so tree changes are applied on the UI thread.
        /// </summary>
        internal ConcurrentQueue<StockUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitChangeInfo>();
        internal ConcurrentQueue<StockUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitPropertyChangeInfo>();

        Dictionary<int, TacticGroupListNodeInfo> htCacheTacticGroupTreeListNode = new Dictionary<int, TacticGroupListNodeInfo>();
        internal ConcurrentQueue<StockUnitChangeInfo> TacticsChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitChangeInfo>();
        internal ConcurrentQueue<StockUnitPropertyChangeInfo> TacticsPropertyChangeQueue { get; private set; } = new ConcurrentQueue<StockUnitPropertyChangeInfo>();

        private int OrignalWidth = 1600;
        #endregion

        #region Stopwatch


        System.Diagnostics.Stopwatch watchRefresh = new System.Diagnostics.Stopwatch();


        #endregion

        public ScreenGoodsForm()
        {
            InitializeComponent();
            // The width is read after InitializeComponent, so it is the designer width. It is used
            // as the base for scale-ratio calculations.
            OrignalWidth = this.Width;//保存原始宽度,用于缩放比例计算

            // Double-clicking the formula text is handled in edtTacticCode_DoubleClick.
            edtTacticCode.DoubleClick += edtTacticCode_DoubleClick;
            plMainContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            plOutContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      
            ModuleItemInfo = ModuleItemConstant.ScreenGoodsView.Clone() as ModuleItem;
           
            ViewModel = ServiceLocator.Current.GetInstance<ScreenGoodsViewModel>();
            // The views are attached to the view models before BindData runs, so the view models
            // can call back into this form once bindings exist.
            ViewModel.ResultViewModel.View = this;
            ViewModel.UnitViewModel.View = this;

            // Columns and bindings are built only at run time, which keeps the designer from
            // touching the view models.
            if (!DesignMode)
            {
                CreateDataSourceTreeColumns();
                CreateTacticsTreeColumns();
                CreateGridColumns();

                BindData();
            }



            // A 250 ms interval bounds how long a queued change or progress update waits before it
            // shows on screen.
            timer = new System.Windows.Forms.Timer() { Interval = 250 };
            timer.Tick += Timer_Tick;

            timer.Start();
            // The quick-order menu item is always hidden on this screen.
            tsQuickOrder.Visible = false;
            ControlAutoSize();
        }

        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this,false,true,true, true);
        }


        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }
            // The timer is stopped while the handlers run so a slow pass cannot be re-entered by
            // the next tick, and the finally block restarts it even when a handler throws. Before
            // the form is loaded the method returns without stopping, so the timer keeps polling
            // every 250 ms until m_loaded is set.
            timer.Stop();

            try
            {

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

        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            if (ViewModel != null)
            {
                // The import setting is passed to the model only when a view model exists. The
                // base class always receives it.
                ViewModel.StockUnitModel.ModuleImportSetting = importSetting;
            }
        }
        #endregion

        #region xw.Grid 数据绑定
        /// <summary>
        /// Creates a read-only, fixed-position column; the caller adds it to the tree. The visible
        /// index passed in is used as given.
        /// </summary>
        private TreeListColumn CreateTreeColumn(string filename, string caption, int visibleindex, int width)
        {
            TreeListColumn col = new TreeListColumn();
            col.Caption = caption;
            col.FieldName = filename;
            // Column names are "col" plus the field name, for example "colGoodsCode", so field
            // names must be unique within one tree or grid.
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }

        /// <summary>
        /// Unlike CreateTreeColumn, this method adds the column to tlSpace itself, so callers must
        /// not add it again.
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
        /// Cells are right-aligned numbers. The footer summary is Custom, so its value has to be
        /// supplied by a custom summary handler.
        /// </summary>
        private TreeListColumn CreateTreeNumericSummaryColumn(string filename, string caption, int visibleindex, int width, int digit)
        {

            TreeListColumn col = new TreeListColumn();
            tlSpace.Columns.Add(col);
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            col.Caption = caption;
            col.FieldName = filename;
            // The format string comes from digit; with digit 2 it is "N2", and 1234.5 is shown as
            // "1,234.50".
            col.Format.FormatString = string.Format("N{0}", digit);
            col.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            // The footer uses the same precision as the cells; with digit 2 this gives "{0:N2}".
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
            int index = 0;
            // BeginInit and EndInit group the column additions so the tree lays out once.
            // AutoWidth is off so the fixed widths below are kept.
            this.tlSpace.BeginInit();
            this.tlSpace.OptionsView.AutoWidth = false;

            TreeListColumn gNameCol = CreateTreeColumn("GroupName", "组名", index++, 90);
            tlSpace.Columns.Add(gNameCol);
            // Only the group-name column carries an image, index 0 of the tree's image list.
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
            int index = 0;
            this.tlTactics.BeginInit();
            this.tlTactics.OptionsView.AutoWidth = false;

            // The group number is shown in bold so each formula group stands out in the conditions
            // tree.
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
            int index = 0;
            this.gridOutput.BeginInit();

            // Grid columns are bound by field name to the items in ResultGoods, so each field name
            // must match a property of those items.
            viewOutput.Columns.Add(CreateGridColumn("Seq", "序号", index++, 80));
            viewOutput.Columns.Add(CreateGridColumn("GoodsCode", "代码", index++, 80));
            viewOutput.Columns.Add(CreateGridColumn("GoodsAbbr", "名称", index++, 100));
            viewOutput.Columns.Add(CreateGridColumn("TacticDesc", "选中公式", index++, 260));//还是叫选中公式


            this.gridOutput.EndInit();
        }


        private void BindData()
        {
            this.m_bsUnit.DataSource = ViewModel.UnitViewModel;
            // OnPropertyChanged pushes each edit in the memo to LogicalOptertionSetting as it is
            // typed, not only when focus leaves the control.
            this.edtTacticCode.DataBindings.Add("Text", this.m_bsUnit, "LogicalOptertionSetting", false, DataSourceUpdateMode.OnPropertyChanged);

            this.m_bsStock.DataSource = ViewModel.StockUnitModel;
            // The status captions follow RunStatusInfo and TimerStatusInfo on StockUnitModel
            // through the binding source, so the view model updates them without touching the
            // controls.
            this.miProcName.DataBindings.Add("Caption", this.m_bsStock, "RunStatusInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            this.miTimerStatusInfo.DataBindings.Add("Caption", this.m_bsStock, "TimerStatusInfo", false, DataSourceUpdateMode.OnPropertyChanged);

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
            // KeepFocusedRowOnUpdate together with ImmediateUpdateRowPosition = false keeps the
            // user's focused row in place while results are refreshed.
            viewOutput.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            viewOutput.OptionsBehavior.ImmediateUpdateRowPosition = false;
            viewOutput.OptionsFind.AllowFindPanel = false;

            viewOutput.OptionsSelection.EnableAppearanceHideSelection = false;
            viewOutput.OptionsSelection.EnableAppearanceFocusedCell = false;
            // Alpha 64 gives a translucent blue. Focused row and focused cell reuse the same
            // colour, so a focused row looks the same as any other selected row.
            viewOutput.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 0x01, 0x73, 0xc7);
            viewOutput.Appearance.FocusedRow.BackColor = viewOutput.Appearance.SelectedRow.BackColor;
            viewOutput.Appearance.FocusedCell.BackColor = viewOutput.Appearance.FocusedRow.BackColor;
            // Keeping the row fore colour on the focused cell stops the focused cell's text from
            // changing colour.
            viewOutput.Appearance.FocusedCell.ForeColor = viewOutput.Appearance.Row.ForeColor;
            // This assignment comes after the one above, so ReadOnly ends up false. Editable is
            // still false.
            viewOutput.OptionsBehavior.ReadOnly = false;        //表格允许编辑
            viewOutput.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            viewOutput.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;

            // DataSourceUpdateMode.Never makes this a one-way binding: the grid reads ResultGoods
            // but never assigns back to it.
            this.gridOutput.DataBindings.Add("DataSource", this.m_bsOutput, "ResultGoods", false, DataSourceUpdateMode.Never);
        }
        private void InitGoodsTreeList()
        {
            goodsTreeListUIHelper = new TreeListUIHelper(this.tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            // With multi-select and right-click selection turned off, right-clicking opens a menu
            // for the existing selection without changing it.
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = false;
            // This keeps the scroll position when the tree is re-sorted.
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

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
            miProcName.Caption = procName;
            // Each new task resets the progress bar to 0 before the status bar is shown.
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
        /// Zero after rounding to digit places is black, negative values are green and positive
        /// values are red. With digit 2, 0.004 counts as zero and is black, and -0.5 is green.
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
        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            // After a collapse, Expanded is false, so the model is brought back in line with the
            // tree. Nodes whose Tag is not a StockTreeUnitModel are ignored here.
            if (e.Node == null || e.Node.Tag == null ||
                !(e.Node.Tag is StockTreeUnitModel)) return;

            (e.Node.Tag as StockTreeUnitModel).Expand = e.Node.Expanded;
        }

        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (e.Node.Tag is StockTreeUnitModel)
            {
                StockTreeUnitModel stockTuModel = e.Node.Tag as StockTreeUnitModel;
                // A unit node whose RefUnitID is not in the cache gets no children loaded and its
                // expand state is not recorded.
                if (!htCacheTreeListNode.ContainsKey(stockTuModel.DataObject.RefUnitID))
                    return;
                TreeUnitListNodeInfo tuln = htCacheTreeListNode[stockTuModel.DataObject.RefUnitID];
                // BeforeExpand fires before the node's state changes, so the model stores the
                // negated current state; a collapsed node being expanded records true.
                tuln.Data.Expand = !e.Node.Expanded;

                // Children are loaded lazily on first expand only. IsLoadChild is set after the
                // nodes are added, so later expands reuse the existing child nodes instead of
                // adding duplicates.
                if (!tuln.IsLoadChild)  //未加载子节点
                {
                    // Batching the additions between BeginUnboundLoad and EndUnboundLoad keeps the
                    // tree from relayouting once per added child.
                    tlSpace.BeginUnboundLoad();

                    var blocks = tuln.Childs.ReadChildList();
                    foreach (var blockinfo in blocks)
                    {
                        var childNode = tuln.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(blockinfo.Data));
                        childNode.Tag = blockinfo.Data;
                        blockinfo.Node = childNode;

                        // HasChildren shows the expand button without creating the grandchildren
                        // yet; they are built when that node itself is expanded.
                        if (blockinfo.Data.Childs.Count > 0)//只有分组
                        {
                            childNode.HasChildren = true;
                        }
                    }

                    tlSpace.EndUnboundLoad();
                    // When the expanded parent is selected, its newly created children are added
                    // to the selection, so a selection made on a collapsed group still covers its
                    // members.
                    if (e.Node.Selected)//继承选中状态
                    {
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
                if (!htCacheTreeListNode.ContainsKey(stockTgoodsModel.DataObject.RefUnitID))
                    return;
                TreeUnitListNodeInfo tuln = htCacheTreeListNode[stockTgoodsModel.DataObject.RefUnitID];
                // A goods node is looked up in two levels of cache, first its unit by RefUnitID
                // and then itself by GoodsID; if either is missing, expansion loads nothing.
                if (!tuln.Childs.ContainsKey(stockTgoodsModel.GoodsID))
                    return;
                TreeGoodsListNodeInfo tgln = tuln.Childs[stockTgoodsModel.GoodsID];
                // As in the unit branch, the negated state is stored because the expansion has not
                // happened yet.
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
    }
}
