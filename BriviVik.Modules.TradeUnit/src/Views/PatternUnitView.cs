/*
 * Shows pattern trade units in a DevExpress tree list, one root row per unit with its goods as
 * child rows, plus two grids listing the signal orders and the account orders of the focused row.
 * Collection and property events from the view model's models are not applied when they arrive:
 * the handlers queue them in UnitsChangeQueue and PropertyChangeQueue. A 250 ms timer drains both
 * queues once OnLoad has set m_loaded, adding or removing nodes in one unbound-load batch and
 * updating cells in one BeginUpdate/EndUpdate batch. htCacheTreeListNode maps each unit ID to its
 * node and a record of its goods; goods of a collapsed unit are recorded but get tree nodes only
 * on first expand. Each tick also works out which unit and goods IDs are on screen and passes them
 * to the view model, and Cleanup detaches the handlers and releases the view model and MVVM
 * context.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    public partial class PatternUnitView : BaseUserControl, ICleanup
    {
        /// <summary>
        /// Created in the constructor with only a view model type; the actual ViewModel instance is
        /// attached in OnLoad and detached, disposed and nulled in Cleanup.
        /// </summary>
        private MVVMContext mvvmContext;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and every queue-draining step that
        /// touches tlSpace runs there.
        /// </summary>
        private Timer timer;

        //刷新列表缓存
        private Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();

        /// <summary>
        /// 选中模式单元
        /// </summary>
        private Dictionary<int, bool> htSelectedTradeUnit = new Dictionary<int, bool>();

        /// <summary>
        /// Per-unit cache keyed by PatternTreeUnitModel.ID, holding the root node, the model,
        /// whether child nodes exist yet, and the goods records keyed by GoodsID. Goods events find
        /// their unit through goodsModel.DataObject.ID, so a goods change is applied only when that
        /// value matches a cached unit ID.
        /// </summary>
        private Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();
        /// <summary>
        /// Snapshot of tlSpace.VisibleNodesCount taken by RecreateTradeUnitIDList. Writing -1 here
        /// forces the next tick to rebuild the visible ID list, because a real count is never
        /// negative.
        /// </summary>
        private int currentVisibleNodesCount = 0;
        /// <summary>
        /// Snapshot of ViewInfo.VisibleRowCount from the last rebuild; reset to -1 together with
        /// currentVisibleNodesCount to force a rebuild.
        /// </summary>
        private int currentVisibleRowCount = 0;
        /// <summary>
        /// Built in BindData from tlSpace's columns; every node this control appends gets its cell
        /// array from it, and its MemoFont draws the goods count.
        /// </summary>
        private TreeListUIHelper treeListUIHelper;
        /// <summary>
        /// Set by the selection, expand and collapse handlers: true when the selection spans more
        /// than one unit ID, or one expanded unit together with other selected rows.
        /// </summary>
        private bool IsSelectedMultiTradeUnit = false;

        /// <summary>
        /// 节点变动队列
        /// </summary>
        /// <remarks>由UI线程设置，主线程通向处理该队列添加节点到界面中。</remarks>
        internal ConcurrentQueue<TradeUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitChangeInfo>();

        /// <summary>
        /// 属性变更事件通知队列
        /// </summary>
        /// <remarks>由UI线程设置，主线程通向处理该队列添加节点到界面中。</remarks>
        internal ConcurrentQueue<TradeUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitPropertyChangeInfo>();

        /// <summary>
        /// Times the loop in HandleNodeChange so a single tick stops applying queued node changes
        /// once about 200 ms of work has built up, leaving the rest queued for later ticks.
        /// </summary>
        private Stopwatch watchRefresh = new Stopwatch();

        /// <summary>
        /// The order matters: InitializeComponent creates the controls, the view model is resolved
        /// and given this view, and only then does BindData read ViewModel.TradeUnits and the order
        /// collections.
        /// </summary>
        public PatternUnitView()
        {
            InitializeComponent();

            // The maximise button is hidden unconditionally, although its hint and image are still
            // kept in step by TradeUnitForm_IsMaximizeChanged and LoadToolBarImage.
            barButtonMax.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

            // When AppHelper.IsQuasaTec is set, the pattern-creator entry is removed from the
            // context menu; the other menu items stay.
            if (AppHelper.IsQuasaTec) {
                tsmiPatternCreator.Visible = false;
            }

            ModuleItemInfo = ModuleItemConstant.PatternUnitView.Clone() as Model.ModuleItem;
            this.ViewModel = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            // View is set before BindData so the view model already has its view when BindData
            // subscribes to its collections and replays the existing units.
            ViewModel.View = this;

            if (!DesignMode)
            {
                // BindData wires the tree events, queues the already existing units and binds both
                // order grids; it is skipped when DesignMode reports true.
                BindData();
            }

            // The context is created here but stays without a view model instance until OnLoad
            // calls SetViewModel.
            mvvmContext = new MVVMContext
            {
                ContainerControl = this,
                ViewModelType = typeof(PatternTradeViewModel)
            };

            // The timer starts immediately, but Timer_Tick returns at once until OnLoad sets
            // m_loaded, so nothing queued is applied before the control has loaded.
            timer = new Timer()
            {
                Interval = 250
            };
            timer.Tick += Timer_Tick;
            timer.Start();

            // Overrides the designer's splitter width of 3 and adds a vertical margin.
            splitter2.Width = 2;
            splitter2.Margin = new Padding(0, 3, 0, 3);

            // Subscribed and then called once by hand so the left panel gets its share of the
            // width at construction, not only after the first resize.
            this.plContent.SizeChanged += this.PlContent_SizeChanged;
            this.PlContent_SizeChanged(null, EventArgs.Empty);
            ControlAutoSize();
        }

        /// <summary>
        /// Keeps the signal panel at 35 percent of the content width, truncated to an int: a
        /// content width of 1619 gives (int)566.65 = 566. The account order panel is docked Fill,
        /// so it takes whatever remains to the right of splitter2.
        /// </summary>
        private void PlContent_SizeChanged(Object sender, EventArgs e)
        {
            tableLayoutPanel1.Width = (int)(plContent.Width * 0.35);
        }

        private void ControlAutoSize() {
            ControlAppearance.ControlAutoSize(this);
        }

        /// <summary>
        /// Stops the timer while working and restarts it in finally, so ticks cannot pile up behind
        /// a slow one and an exception only ends the current tick. Structural node changes are
        /// applied before property changes so that a property update can find a node added in the
        /// same tick through htCacheTreeListNode.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // m_loaded is set at the end of OnLoad, after the view model is attached to the MVVM
            // context.
            if (!m_loaded)
            {
                return;
            }

            timer.Stop();
            try
            {
                HandleProgress();
                HandleNodeChange();
                HandlePropertyChanged();

                // 判断显示行是否发生变化，如果发生变化则界面发生滚动，重新生成当前可看见的商品列表
                bool rowChanged = (tlSpace.VisibleNodesCount != currentVisibleNodesCount
                                || tlSpace.ViewInfo.VisibleRowCount != currentVisibleRowCount
                                || ViewModel.IsRecreateTradeGoods());
                // A rebuild happens when the visible counts differ from the last snapshot, when a
                // handler has reset them to -1, or when the view model asks through
                // IsRecreateTradeGoods.
                if (rowChanged)
                {
                    RecreateTradeUnitIDList();
                }

                // Runs on every loaded tick, whether or not the visible list was rebuilt.
                ViewModel.RefreshData(true);

                // The return still passes through finally, so the timer is restarted on success as
                // well.
                return;
            }
            catch (Exception exc)
            {
                // Any exception from the steps above is logged and swallowed; the finally block
                // still restarts the timer.
                Logger.Error("PatternUnitForm.Timer_Tick 发生异常:", exc);
            }
            finally
            {
                timer.Start();
            }
        }

        private void BindData()
        {
            // The helper records each column's VisibleIndex at this moment, so it must be built
            // after InitializeComponent and before any node is appended.
            treeListUIHelper = new TreeListUIHelper(tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = true;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            // Right-clicking does not change the selection, so the context menu acts on the rows
            // already selected.
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = false;
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            // Every subscription made here except the grid TopRowChanged handlers is undone in
            // RemoveControlEventHandler; a handler added here needs a matching removal there.
            this.tlSpace.NodeCellStyle += this.TlSpace_NodeCellStyle;
            this.tlSpace.SelectionChanged += this.TlSpace_SelectionChanged;
            this.tlSpace.FocusedNodeChanged += this.TlSpace_FocusedNodeChanged;
            this.tlSpace.CustomDrawNodeCell += TlSpace_CustomDrawNodeCell;
            this.tlSpace.MouseClick += this.TlSpace_MouseClick;
            this.tlSpace.TopVisibleNodeIndexChanged += this.TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand += this.TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse += this.TlSpace_AfterCollapse;


            ViewModel.TradeUnits.CollectionChanged += TradeUnits_CollectionChanged;
            this.IsMaximizeChanged += TradeUnitForm_IsMaximizeChanged;

            // The existing units are replayed as one synthetic Add with a null sender, so they
            // take the same queued path as later additions. HandleUnitNodeChange skips IDs it has
            // already cached, so a unit that also arrives through a real Add is not appended
            // twice.
            List<PatternTreeUnitModel> list = ViewModel.TradeUnits.ToList();
            TradeUnits_CollectionChanged(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));


            // Both grids are bound directly to view model collections; TlSpace_FocusedNodeChanged
            // clears and refills them through the view model when the focused row changes.
            DevWfHelper.InitGridControl(gcInventOrders);
            gvInventOrders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvInventOrders.OptionsView.ShowFooter = false;
            gvInventOrders.OptionsView.ColumnAutoWidth = true;
            gcInventOrders.DataSource = ViewModel.InventOrders;

            DevWfHelper.InitGridControl(gcActualOrders);
            gvActualOrders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvActualOrders.OptionsView.ShowFooter = false;
            gvActualOrders.OptionsView.ColumnAutoWidth = true;
            gcActualOrders.DataSource = ViewModel.ActualOrders;

            // These two handlers keep the signal and account grids scrolled to the same top row.
            gvInventOrders.TopRowChanged += GvInventOrders_TopRowChanged;
            gvActualOrders.TopRowChanged += GvActualOrders_TopRowChanged;

        }

        /// <summary>
        /// The inequality check stops the two handlers from calling each other forever: setting the
        /// other grid's TopRowIndex raises its TopRowChanged, which then finds equal indexes and
        /// does nothing. Any exception from the assignment is ignored, and the grids simply stay
        /// out of step for that scroll.
        /// </summary>
        private void GvActualOrders_TopRowChanged(object sender, EventArgs e)
        {
            if (gvActualOrders.TopRowIndex != gvInventOrders.TopRowIndex)
            {
                try { gvInventOrders.TopRowIndex = gvActualOrders.TopRowIndex; } catch { }
            }
        }

        /// <summary>
        /// The mirror of GvActualOrders_TopRowChanged, copying the signal grid's top row into the
        /// account grid.
        /// </summary>
        private void GvInventOrders_TopRowChanged(object sender, EventArgs e)
        {
            if (gvActualOrders.TopRowIndex != gvInventOrders.TopRowIndex)
            {
                try { gvActualOrders.TopRowIndex = gvInventOrders.TopRowIndex; } catch { }
            }
        }

        #region 处理进度信息
        /// <summary>
        /// Resets the progress bar to 0 and shows the status bar with the given caption;
        /// HandleProgress then updates the bar and hides it when a finished item arrives.
        /// </summary>
        public void ShowBarStatus(string procName)
        {
            miProcName.Caption = procName;
            miProgress.EditValue = 0;
            barStatus.Visible = true;
        }

        private void HideBarStatus()
        {
            barStatus.Visible = false;
        }

        /// <summary>
        /// Drains every pending progress item in one call. Each unfinished item overwrites the
        /// caption and percentage, so only the last one stays visible. Example: ProcName "X",
        /// Current 3, Total 8 gives caption "X(3/8)" and 3 * 1.0 / 8 * 100 = 37.5. The division is
        /// done in floating point, so a Total of 0 yields a non-finite double and no exception.
        /// </summary>
        public void HandleProgress()
        {
            // The first pop sits outside the loop so the common no-progress case returns without
            // entering it.
            TradeUnitProgressInfo progressInfo = ViewModel.PopProgressInfo();
            if (progressInfo == null)
            {
                return;
            }
            do
            {
                // A finished item hides the bar; unfinished items that come after it in the same
                // drain update the caption and value without showing the bar again.
                if (progressInfo.IsFinish)
                {
                    barStatus.Visible = false;
                }
                else
                {
                    miProcName.Caption = string.Format("{0}({1}/{2})", progressInfo.ProcName, progressInfo.Current, progressInfo.Total);
                    miProgress.EditValue = (progressInfo.Current * 1.0 / progressInfo.Total) * 100;
                }
                progressInfo = ViewModel.PopProgressInfo();
            }
            while (progressInfo != null);
        }
        #endregion
        /// <summary>
        /// Colours a footer value black when NormalCommon.RoundIsZero reports it as zero at digit
        /// decimals, green when it is negative and red when it is positive.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, CustomDrawFooterCellEventArgs e)
        {
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0.00)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }
        /// <summary>
        /// Writes the node's collapsed state back into the unit model's Expand flag, which
        /// HandleUnitNodeChange reads as IsLoadChild if the unit is ever appended again. With
        /// exactly one unit selected, collapsing also clears IsSelectedMultiTradeUnit.
        /// </summary>
        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || (e.Node.Tag as PatternTreeUnitModel) == null)
                return;

            (e.Node.Tag as PatternTreeUnitModel).Expand = e.Node.Expanded;

            if (htSelectedTradeUnit.Count == 1)
            {
                IsSelectedMultiTradeUnit = false;
            }

        }


        /// <summary>
        /// Creates goods nodes lazily. The first expand of a unit whose children were only recorded
        /// adds one node per recorded goods, in insertion order, inside a single unbound-load
        /// batch. Each record gets its Node filled in, so later property updates and removals can
        /// reach it.
        /// </summary>
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || (e.Node.Tag as PatternTreeUnitModel) == null)
                return;

            var unitNodeInfo = e.Node.Tag as PatternTreeUnitModel;

            if (!htCacheTreeListNode.ContainsKey(unitNodeInfo.ID))
                return;

            TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[unitNodeInfo.ID];

            (nodeInfo.Data as PatternBaseModel).Expand = !e.Node.Expanded;

            if (nodeInfo.IsLoadChild == false)
            {
                tlSpace.BeginUnboundLoad();
                var childList = nodeInfo.Childs.ReadChildList();
                foreach (var child in childList)
                {
                    TreeListNode node = nodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(child.Data));
                    node.Tag = child.Data;
                    child.Node = node;
                }
                tlSpace.EndUnboundLoad();
                // When the unit row is selected, its newly created goods rows join the selection
                // so the selection covers the whole unit.
                if (e.Node.Selected)
                {
                    tlSpace.BeginSelection();
                    foreach (var child in childList)
                    {
                        tlSpace.Selection.Add(child.Node);
                    }
                    tlSpace.EndSelection();
                }
                // Once set, this branch never runs again for the unit; goods added later are given
                // nodes directly by HandleGoodsNodeChanged.
                nodeInfo.IsLoadChild = true;
            }
            else
            {
                // For a unit whose children already exist, expanding the only selected unit while
                // other rows are also selected marks the selection as multi-row.
                if (htSelectedTradeUnit.Count == 1 && IsSelectedMultiTradeUnit == false)
                {
                    if (tlSpace.Selection.Count > 1)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }
            }

        }

        /// <summary>
        /// Takes the maximised state from the sender, not from this control, and switches the
        /// button's hint and icon to match; a sender that is not a BaseUserControl is ignored.
        /// </summary>
        private void TradeUnitForm_IsMaximizeChanged(object sender, EventArgs e)
        {
            var ctrl = sender as BaseUserControl;
            if (ctrl != null) 
            {
                this.IsMaximize = ctrl.IsMaximize;
                this.barButtonMax.Hint = this.IsMaximize ? "还原" : "最大化";
                this.barButtonMax.ImageOptions.Image = this.IsMaximize ? Resources.restore_b_16 : Resources.maximize_b_16;
            }
        }

        /// <summary>
        /// Only marks the snapshot as stale by setting -1; the next timer tick does the actual
        /// rebuild, so fast scrolling does not rebuild the list once per event.
        /// </summary>
        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // 重置当前可见节点数
            currentVisibleNodesCount = -1;
            // 重置当前可见行数
            currentVisibleRowCount = -1;
        }

        /// <summary>
        /// Walks the rows on screen and groups them into unit ID mapped to the list of goods IDs
        /// shown for it. Unit rows and goods rows both carry a PatternBaseModel, so a unit row and
        /// its expanded goods rows add to the same list. The same dictionary instance is cleared,
        /// refilled and handed to the view model on every rebuild.
        /// </summary>
        private void RecreateTradeUnitIDList()
        {
            // 更新当前可见节点数
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            // 清空缓存
            htTradeUnitID.Clear();
            // 更新当前可见行数
            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;

            // Covers one row past the visible row count: with TopVisibleNodeIndex 10 and
            // VisibleRowCount 20, indexes 10 through 30 are read. Indexes past the last node give
            // null and are skipped.
            int stop = tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount + 1;
            // 遍历从开始可见行到结束可见行的内容
            for (int i = tlSpace.TopVisibleNodeIndex; i < stop; i++)
            {
                TreeListNode node = tlSpace.GetNodeByVisibleIndex(i);
                if (node == null) continue;
                if (node.Tag == null) continue;
                if ((node.Tag as PatternBaseModel) == null) continue;

                var tradeGoods = node.Tag as PatternBaseModel;
                if (htTradeUnitID.ContainsKey(tradeGoods.DataObject.ID))
                {
                    htTradeUnitID[tradeGoods.DataObject.ID].Add(tradeGoods.GoodsID);
                }
                else
                {
                    var list = new List<int>() { tradeGoods.GoodsID };
                    htTradeUnitID.Add(tradeGoods.DataObject.ID, list);
                }
            }
            ViewModel.SetRefreshTradeUnitList(htTradeUnitID);
        }


        private void TlSpace_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks are handled; right clicks go to the context menu.
            if (e.Button != MouseButtons.Left) return;

            Point point = new Point(e.X, e.Y);
            var info = tlSpace.CalcHitInfo(point);
            if (info.Column == null)
            {
                return;
            }
           
            // A header click on the Seq column counts only inside a 16-pixel strip starting 2
            // pixels from the header's left edge: with the header at x 0, clicks at x 2 to 17
            // toggle.
            if (info.HitInfoType == HitInfoType.Column)
            {
                // 点击了排序列
                if (string.Compare(info.Column.FieldName, "Seq") == 0)
                {
                    ColumnInfo ci = tlSpace.ViewInfo.ColumnsInfo[info.Column];
                    Rectangle rect = new Rectangle(ci.Bounds.Left + 2, ci.Bounds.Top, 16, ci.Bounds.Height);
                    if (rect.Contains(point))
                    {
                        // The command runs first, and the ViewModel.IsExpand value it leaves
                        // decides the header image (index 1 for Expand.png, 0 for Collapse.png in
                        // imgMain) and whether every node is expanded or collapsed.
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
                }
            } else if (info.HitInfoType == HitInfoType.ExpandButton || info.HitInfoType == HitInfoType.Button)
            {
                // Clicks on expand buttons are handled only for unit rows that have a cache entry.
                if (info.Node == null || info.Node.Tag == null || (info.Node.Tag as PatternTreeUnitModel) == null)
                    return;
                // 点击了展开按钮
                var unitNodeInfo = info.Node.Tag as PatternTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unitNodeInfo.ID))
                    return;

                TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[unitNodeInfo.ID];

                // Units whose goods nodes do not exist yet are left to TlSpace_BeforeExpand, which
                // handles their selection when it creates the nodes.
                if (!nodeInfo.IsLoadChild)
                {
                    // 尚未展开的单元，不对情况进行处理
                    return;
                }

                // A selected unit that is not expanded when this handler runs gets all its goods
                // rows added to the selection. An unselected unit has its goods rows removed from
                // the selection whatever its expand state.
                if (info.Node.Selected)
                {
                    // 选中且展开后，子商品跟随选中
                    if (!info.Node.Expanded)
                    {
                        tlSpace.BeginSelection();
                        foreach (var child in nodeInfo.Childs.ReadChildList())
                        {
                            tlSpace.Selection.Add(child.Node);
                        }
                        tlSpace.EndSelection();
                    }
                }
                else
                {
                    // 未选中的单元，取消子商品的选中
                    tlSpace.BeginSelection();
                    foreach (var child in nodeInfo.Childs.ReadChildList())
                    {
                        tlSpace.Selection.Remove(child.Node);
                    }
                    tlSpace.EndSelection();
                }
            }
        }

        /// <summary>
        /// Styles every cell. Rows whose model Source is User get a light-yellow background unless
        /// selected, so the selection highlight wins. In the status column, a running unit is green
        /// with an empty StatusEx and red otherwise, a waiting unit is red, and any other state and
        /// every goods row is black.
        /// </summary>
        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column == null)
            {
                return;
            }

            if (e.Node == null || e.Node.Tag == null || (e.Node.Tag as PatternBaseModel) == null)
                return;

            var unitNodeInfo = e.Node.Tag as PatternBaseModel;

            //商品背景色
            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else
            {
                if (unitNodeInfo.Source == eTradeGoodsSource.User)
                {
                    e.Appearance.BackColor = Color.LightYellow;
                }
                else
                {
                    e.Appearance.BackColor = e.Appearance.GetBackColor();
                }
            }

            if (e.Column.FieldName == colRunStatuDesc.FieldName)
            {
                PatternTreeUnitModel treeUnitModel = unitNodeInfo as PatternTreeUnitModel;
                if (treeUnitModel != null)
                {
                    if (treeUnitModel.RunStatu == EPatternRunStatu.Running)
                    {
                        e.Appearance.ForeColor = string.IsNullOrEmpty(treeUnitModel.StatusEx) ? Color.Green : Color.Red;
                    } else if (treeUnitModel.RunStatu == EPatternRunStatu.Wait)
                    {
                        e.Appearance.ForeColor = Color.Red;
                    } else
                    {
                        e.Appearance.ForeColor = Color.Black;
                    }
                }
                else
                {
                    e.Appearance.ForeColor = Color.Black;
                }
            }
        }


        /// <summary>
        /// The long version of the sign colouring: 0 is black, negatives green, positives red; the
        /// comparison with 0.00 promotes the long to double.
        /// </summary>
        private void FormatNumbericColor(long dataValue, GetCustomNodeCellStyleEventArgs e)
        {
            if (dataValue == 0)
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0.00)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Same rule as the footer overload, but for tree cells: zero after
        /// NormalCommon.RoundIsZero at digit decimals is black, below zero green, above zero red.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, GetCustomNodeCellStyleEventArgs e)
        {
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0.00)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Points the view model at the focused row's model, which can be a unit or a goods row, or
        /// at null when there is no focused node or its Tag is missing. The order data is then
        /// cleared before the view model is asked to reload it, and each grid that has rows is
        /// focused on its first row.
        /// </summary>
        private void TlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {

            if (e.Node == null || e.Node.Tag == null)
            { //树已经清空了，不需做什么
                ViewModel.CurrentTradeUnit = null;
            }
            else
            {
                ViewModel.CurrentTradeUnit = e.Node.Tag as PatternBaseModel;
            }

            ViewModel.ClearOrderData();
            ViewModel.CheckRefreshOrderInfo();
            if (ViewModel.InventOrders.Count > 0)
            {
                gvInventOrders.FocusedRowHandle = 0;
            }

            if (ViewModel.ActualOrders.Count > 0)
            {
                gvActualOrders.FocusedRowHandle = 0;
            }
        }

        /// <summary>
        /// Rebuilds SelectedTradeUnits and htSelectedTradeUnit from scratch on every change.
        /// htSelectedTradeUnit maps each unit ID touched by the selection to the expanded state of
        /// that unit, or of the goods row's parent; the first row seen for an ID decides its value.
        /// </summary>
        private void TlSpace_SelectionChanged(object sender, EventArgs e)
        {
            ViewModel.SelectedTradeUnits.Clear();
            htSelectedTradeUnit.Clear();
            for (int i = 0; i < tlSpace.Selection.Count; i++)
            {
                TreeListNode node = tlSpace.Selection[i];
                if (node.Tag == null) continue;
                if ((node.Tag as PatternBaseModel) == null) continue;

                var tradeUnit = node.Tag as PatternBaseModel;
                ViewModel.SelectedTradeUnits.Add(tradeUnit);

                if (node.Tag is PatternTreeUnitModel)
                {
                    // 一定要有展开/未展开状态，如果当前是第一次选中单元，则htSelectedTradeUnit一定是空
                    if (!htSelectedTradeUnit.ContainsKey(tradeUnit.DataObject.ID))
                    {
                        htSelectedTradeUnit.Add(tradeUnit.DataObject.ID, node.Expanded);
                    }
                }
                else
                {
                    if (!htSelectedTradeUnit.ContainsKey(tradeUnit.DataObject.ID))
                    {
                        // Goods rows are only ever created under a unit node here, so ParentNode
                        // is set for them.
                        htSelectedTradeUnit.Add(tradeUnit.DataObject.ID, node.ParentNode.Expanded);
                    }
                }


                // 如果没有展开的单元被选中，需要依赖更新的树替换
                if (node.Tag is PatternTreeUnitModel && htCacheTreeListNode.ContainsKey(tradeUnit.DataObject.ID))
                {
                    TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[tradeUnit.DataObject.ID];
                    if (!nodeInfo.IsLoadChild) // 没有展开的单元
                    {
                        foreach (var child in nodeInfo.Childs.ReadChildList())
                        {
                            ViewModel.SelectedTradeUnits.Add(child.Data);
                        }
                    }
                }
            }

            // Example: one expanded unit selected together with its two goods rows gives one ID
            // with value true and three selected nodes, so the flag becomes true. The same unit
            // collapsed, or two units in any state, follow the other branches.
            if (htSelectedTradeUnit.Count > 1)
            {
                IsSelectedMultiTradeUnit = true;
            }
            else
            {
                // 如果选中了一个单元，并且该单元关联了多个商品，则显示完单元列表和商品列表后，IsSelectedMultiTradeUnit为True
                IsSelectedMultiTradeUnit = false;
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    if (htSelectedTradeUnit.First().Value == true)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }

            }
        }

        /// <summary>
        /// Only the goods code column is drawn by hand; every other cell uses the default painting.
        /// </summary>
        private void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            string fieldName = e.Column.FieldName;
            if (fieldName == "GoodsCode")
            {
                HandleCustomDrawGoodsCode(e);
            }
        }

        /// <summary>
        /// Applies only to unit rows with more than one goods, treating a null GoodsCount as 0. It
        /// draws the code on the left and the count in red MemoFont on the right, then sets Handled
        /// so the default text is not drawn over it. Example: bounds at x 100, width 120, and a
        /// count "3" measured 8 wide give a count box at x 100 + 120 - 8 - 3 = 209 and a text box
        /// at x 103, width 109.
        /// </summary>
        private void HandleCustomDrawGoodsCode(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || (e.Node.Tag as PatternTreeUnitModel) == null)
                return;

            var treeUnitModel = e.Node.Tag as PatternTreeUnitModel;

            var goodsCount = treeUnitModel.GoodsCount ?? 0;
            if (goodsCount <= 1)
            {
                // 单一商品
                return;
            }

            // 主商品颜色
            if (!e.Node.Selected&&treeUnitModel.Source==eTradeGoodsSource.User)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }

            // 以下处理多商品
            string strGoodsCount = goodsCount.ToString();
            StringFormat sf = e.Appearance.GetStringFormat();
            Font f = e.Appearance.Font;

            SizeF countSize = e.Cache.Graphics.MeasureString(strGoodsCount, f, e.Bounds.Width, sf);
            int width = (int)countSize.Width;

            Rectangle countBound = new Rectangle(e.Bounds.Left + e.Bounds.Width - width - 3, e.Bounds.Top, width, e.Bounds.Height);
            Rectangle bound = new Rectangle(e.Bounds.Left + 3, e.Bounds.Top, e.Bounds.Width - width - 3, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, f, e.Appearance.GetForeBrush(e.Cache), bound, sf);
            e.Cache.DrawString(strGoodsCount, treeListUIHelper.MemoFont, Brushes.Red, countBound, sf);

            e.Handled = true;
        }


        #region 节点改变处理

        /// <summary>
        /// 处理节点改变
        /// </summary>
        private void HandleNodeChange()
        {
            // Returns before starting the stopwatch or a load batch when nothing is queued.
            TradeUnitChangeInfo info;
            if (!UnitsChangeQueue.TryDequeue(out info))
            {
                return;
            }

            // At least one item is always applied. The stopwatch is paused while the queue is
            // checked, and the loop ends once the handling time passes 200 ms or the queue is
            // empty. Unhandled items stay queued in order for the next tick, and the whole run
            // sits in one unbound-load batch so the tree is rebuilt once.
            watchRefresh.Restart();
            tlSpace.BeginUnboundLoad();
            while (true)
            {
                // Items with any other node type are dequeued and dropped.
                switch (info.NodeType)
                {
                    case eNodeType.NodeType_Unit:
                        HandleUnitNodeChange(info.EventData);
                        break;
                    case eNodeType.NodeType_Goods:
                        HandleGoodsNodeChanged(info.EventData);
                        break;
                }

                watchRefresh.Stop();
                if (watchRefresh.ElapsedMilliseconds > 200 || !UnitsChangeQueue.TryDequeue(out info))
                {
                    break;
                }
                watchRefresh.Start();
            }

            tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// Unlike node changes, property changes are drained completely with no time limit.
        /// BeginUpdate and EndUpdate make the tree repaint once after all of them.
        /// </summary>
        private void HandlePropertyChanged()
        {
            TradeUnitPropertyChangeInfo info;
            if (!PropertyChangeQueue.TryDequeue(out info))
            {
                return;
            }

            tlSpace.BeginUpdate();
            do
            {
                HandlePropertyChanged(info.Sender, info.EventData);
            }
            while (PropertyChangeQueue.TryDequeue(out info));
            tlSpace.EndUpdate();
        }
        #endregion

        #region 模式集合处理

        /// <summary>
        /// Subscribes to or unsubscribes from the model events at once and defers all node work by
        /// queuing the event args. On Add, the unit, its Goods collection and each goods already
        /// present get handlers. On Remove, the unit and its Goods collection lose theirs. Reset is
        /// handled later in HandleUnitNodeChange, which unsubscribes through the cache. Every
        /// action is queued, including ones only logged here.
        /// </summary>
        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object item in e.NewItems)
                    {
                        if (item is PatternTreeUnitModel)
                        {
                            (item as PatternTreeUnitModel).PropertyChanged += TradeUnit_PropertyChanged;
                            PatternTreeUnitModel unitModel = item as PatternTreeUnitModel;
                            unitModel.Goods.CollectionChanged += TreeGoods_CollectionChanged;
                            foreach (var goods in unitModel.Goods)
                            {
                                goods.PropertyChanged += TradeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is PatternTreeUnitModel)
                        {
                            (item as PatternTreeUnitModel).PropertyChanged -= TradeUnit_PropertyChanged;
                            (item as PatternTreeUnitModel).Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                        }

                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    Logger.Info($"TradeUnit.TradeUnits_CollectionChanged :{e.Action} NoHandled");
                    break;
            }

            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo {
                NodeType = eNodeType.NodeType_Unit,
                EventData = e
            });
        }

        /// <summary>
        /// 加载模式集合
        /// </summary>
        /// <param name="e"></param>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {
            // On Add, units already cached are skipped. Each new unit gets a root node whose Tag
            // is the model. IsLoadChild takes the model's Expand flag: an expanded unit gets its
            // goods nodes at once, while a collapsed one only records its goods for
            // TlSpace_BeforeExpand. A unit with no goods gets no children and no expand button.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object item in e.NewItems)
                    {
                        if (item is PatternTreeUnitModel)
                        {
                            var unitModel = item as PatternTreeUnitModel;
                            if (!htCacheTreeListNode.ContainsKey(unitModel.ID))
                            {
                                TreeListNode node = tlSpace.AppendNode(this.treeListUIHelper.ConvertToRowData(unitModel), null, unitModel);
                                TreeUnitListNodeInfo listNodeInfo = new TreeUnitListNodeInfo { ID = unitModel.ID, Data = unitModel, Node = node, IsLoadChild = unitModel.Expand };
                                htCacheTreeListNode.Add(unitModel.ID, listNodeInfo);
                                if (unitModel.Goods.Count > 0)
                                {
                                    if (unitModel.Expand == false)
                                    {
                                        // HasChildren makes the expand button appear although no
                                        // child node exists yet.
                                        node.HasChildren = unitModel.Goods.Count > 0;
                                        var goodsList = unitModel.Goods.ToList();
                                        foreach (var goods in goodsList)
                                        {
                                            // A goods ID that appears twice in one unit's Goods is
                                            // recorded once; the first occurrence wins.
                                            if (!listNodeInfo.Childs.ContainsKey(goods.GoodsID))
                                            {
                                                listNodeInfo.Childs.Add(goods.GoodsID, new TreeGoodsListNodeInfo() { Data = goods, Node = null });
                                            }
                                        }
                                        continue;
                                    }

                                    var goodsListX = unitModel.Goods.ToList();
                                    foreach (var goods in goodsListX)
                                    {
                                        if (!listNodeInfo.Childs.ContainsKey(goods.GoodsID))
                                        {
                                            TreeListNode goodsnode = tlSpace.AppendNode(this.treeListUIHelper.ConvertToRowData(goods), node, goods);
                                            listNodeInfo.Childs.Add(goods.GoodsID, new TreeGoodsListNodeInfo() { Data = goods, Node = goodsnode });
                                        }
                                    }

                                    // The cache entry already has IsLoadChild true at this point,
                                    // so the BeforeExpand raised by this call takes its
                                    // already-loaded branch and creates no second set of goods
                                    // nodes.
                                    node.Expand();
                                }
                            }
                        }
                    }
                    break;
                // Tag is cleared before removal so that tree handlers reached during it find no
                // model and return early. Removing the root takes its goods nodes with it, and the
                // cache entry goes too.
                case NotifyCollectionChangedAction.Remove:

                    foreach (object item in e.OldItems)
                    {
                        if (item is PatternTreeUnitModel)
                        {
                            var unitModel = item as PatternTreeUnitModel;
                            if (htCacheTreeListNode.ContainsKey(unitModel.ID))
                            {
                                TreeUnitListNodeInfo listNodeInfo = htCacheTreeListNode[unitModel.ID];
                                listNodeInfo.Node.Tag = null;
                                tlSpace.Nodes.Remove(listNodeInfo.Node);
                                htCacheTreeListNode.Remove(unitModel.ID);
                            }
                        }
                    }
                    break;
                // Unsubscribes through the cache rather than the event args, because a reset
                // carries no old items. Only goods recorded in Childs lose their property handler.
                // Node references are nulled before the tree and the cache are cleared.
                case NotifyCollectionChangedAction.Reset:
                    foreach (var item in htCacheTreeListNode.Values)
                    {
                        item.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                        item.Data.Goods.CollectionChanged -= TreeGoods_CollectionChanged;

                        foreach (var child in item.Childs.ReadChildList())
                        {
                            child.Data.PropertyChanged -= TradeGoods_PropertyChanged;
                            child.Node = null;
                        }
                        item.Node = null;
                    }
                    tlSpace.Nodes.Clear();
                    htCacheTreeListNode.Clear();
                    break;
                // Replace and Move leave the tree unchanged.
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 商品集合处理
        /// <summary>
        /// Handlers for a goods item are attached or detached when the collection changes, and the
        /// tree change itself is queued as a goods item. Actions other than Add and Remove are
        /// logged here and again when dequeued, and change nothing.
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object item in e.NewItems)
                    {
                        if (item is PatternTreeGoodsModel)
                        {
                            (item as PatternTreeGoodsModel).PropertyChanged += TradeGoods_PropertyChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is PatternTreeGoodsModel)
                        {
                            (item as PatternTreeGoodsModel).PropertyChanged -= TradeGoods_PropertyChanged;
                        }
                    }
                    break;
                default:
                    Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    break;
            }
            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo
            {
                NodeType = eNodeType.NodeType_Goods,
                EventData = e
            });
        }

        /// <summary>
        /// 加载商品集合
        /// </summary>
        /// <param name="e"></param>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            // On Add, each goods is matched to its unit through DataObject.ID and skipped if its
            // GoodsID is already recorded. If the unit's goods nodes exist, a node is created: at
            // the top when NewStartingIndex is 0, otherwise at the end. If not, the goods is only
            // recorded, with a null Node, for TlSpace_BeforeExpand.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object item in e.NewItems)
                    {
                        if (item is PatternTreeGoodsModel)
                        {
                            var goodsModel = item as PatternTreeGoodsModel;
                            if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                            {
                                TreeUnitListNodeInfo listNodeInfo = htCacheTreeListNode[goodsModel.DataObject.ID];

                                TreeListNode node = null;

                                // Set even when no node is created, so a unit that had no goods
                                // gains an expand button.
                                if (!listNodeInfo.Node.HasChildren)
                                {
                                    listNodeInfo.Node.HasChildren = true;
                                }

                                if (!listNodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                {
                                    if (listNodeInfo.IsLoadChild)
                                    {
                                        if (e.NewStartingIndex == 0)
                                        {
                                            //让商品排到第一个
                                            node = listNodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(goodsModel));
                                            tlSpace.SetNodeIndex(node, e.NewStartingIndex);
                                            node.Tag = goodsModel;
                                        }
                                        else
                                        {
                                            node = listNodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(goodsModel));
                                            node.Tag = goodsModel;
                                        }
                                    }
                                    listNodeInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo() { Data = goodsModel, Node = node });
                                }
                            }
                        }

                    }
                    break;
                // Clears the goods row's Tag and removes its node when one exists; the record is
                // removed either way, so a later lazy load does not recreate it.
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is PatternTreeGoodsModel)
                        {
                            var goodsModel = item as PatternTreeGoodsModel;
                            if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                            {
                                TreeUnitListNodeInfo listNodeInfo = htCacheTreeListNode[goodsModel.DataObject.ID];
                                if (listNodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                {
                                    var node = listNodeInfo.Childs[goodsModel.GoodsID].Node;
                                    if (node != null)
                                    {
                                        node.Tag = null;
                                        listNodeInfo.Node.Nodes.Remove(node);
                                    }

                                    listNodeInfo.Childs.Remove(goodsModel.GoodsID);
                                }
                            }
                        }
                    }
                    break;
                default:
                    Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    break;
            }
        }

        #endregion

        #region 属性改变处理
        /// <summary>
        /// Both property handlers only queue the event. Tree access stays in the timer tick, and
        /// the concurrent queue lets the thread that raises a change differ from the one that
        /// drains it.
        /// </summary>
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            });
        }

        /// <summary>
        /// Goods and unit changes share one queue; HandlePropertyChanged tells them apart by the
        /// sender's type.
        /// </summary>
        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData= e
            });
        }


        /// <summary>
        /// 处理属性改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies one changed property into its cell, using the property name as the column
            // field name. A unit with no cache entry or node is skipped; the row built for it
            // later reads the model's values at that time. AutoTradeStatus is filled from
            // AutoTradeStatusNote, and CreateTime is formatted the same way ConvertToRowData
            // formats it. Unlisted names are ignored, so a new column needs a case here as well as
            // in ConvertToRowData.
            if (sender is PatternTreeUnitModel)
            {
                var unitNodeInfo = sender as PatternTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unitNodeInfo.ID))
                {
                    return;
                }
                var nodeInfo = htCacheTreeListNode[unitNodeInfo.ID];
                if (nodeInfo.Node == null)
                {
                    return;
                }

                switch (e.PropertyName)
                {
                    case "Seq":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.Seq);
                        break;
                    case "RunStatuDesc":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.RunStatuDesc);
                        break;
                    case "AutoTradeStatus":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.AutoTradeStatusNote);
                        break;
                    case "PatternDataTypeDesc":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.PatternDataTypeDesc);
                        break;
                    case "GroupName":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.GroupName);
                        break;
                    case "UnitName":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.UnitName);
                        break;
                    case "AccountDesc":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.AccountDesc);
                        break;
                    // A goods ID change has no cell of its own. Resetting both snapshots makes the
                    // next tick rebuild the visible unit and goods IDs sent to the view model.
                    case "GoodsID":
                        this.currentVisibleNodesCount = -1;
                        this.currentVisibleRowCount = -1;
                        break;
                    case "GoodsCode":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.GoodsCode);
                        break;
                    case "GoodsAbbr":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.GoodsAbbr);
                        break;
                    case "CreateTime":
                        nodeInfo.Node.SetValue(e.PropertyName, NormalCommon.DateTimeToSecFormatString(unitNodeInfo.CreateTime));
                        break;
                    case "VolumeDesc":
                        nodeInfo.Node.SetValue(e.PropertyName, unitNodeInfo.VolumeDesc);
                        break;
                    default:
                        break;
                }

            }
            else if (sender is PatternTreeGoodsModel)
            {
                // Goods rows react only to code and name changes, and only when their node exists.
                // Nodes created later take the current values.
                var goodsNodeInfo = sender as PatternTreeGoodsModel;
                if (!htCacheTreeListNode.ContainsKey(goodsNodeInfo.DataObject.ID))
                {
                    return;
                }
                var nodeInfo = htCacheTreeListNode[goodsNodeInfo.DataObject.ID];
                if (!nodeInfo.Childs.ContainsKey(goodsNodeInfo.GoodsID))
                {
                    return;
                }
                var goodsNode = nodeInfo.Childs[goodsNodeInfo.GoodsID].Node;
                if (goodsNode == null)
                {
                    return;
                }


                switch (e.PropertyName)
                {
                    case "GoodsCode":
                        goodsNode.SetValue(e.PropertyName, goodsNodeInfo.GoodsCode);
                        break;
                    case "GoodsAbbr":
                        goodsNode.SetValue(e.PropertyName, goodsNodeInfo.GoodsAbbr);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// The timer handler is detached first, so no tick runs while the tree and view model
        /// handlers are being removed.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            timer.Tick -= Timer_Tick;
            timer.Stop();

            this.tlSpace.NodeCellStyle -= this.TlSpace_NodeCellStyle;
            this.tlSpace.SelectionChanged -= this.TlSpace_SelectionChanged;
            this.tlSpace.FocusedNodeChanged -= this.TlSpace_FocusedNodeChanged;
            this.tlSpace.CustomDrawNodeCell -= TlSpace_CustomDrawNodeCell;
            this.tlSpace.MouseClick -= this.TlSpace_MouseClick;

            this.tlSpace.TopVisibleNodeIndexChanged -= this.TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand -= this.TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse -= this.TlSpace_AfterCollapse;


            ViewModel.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;
            this.IsMaximizeChanged -= TradeUnitForm_IsMaximizeChanged;
        }

        /// <summary>
        /// Runs its body once. The view model is bound to the MVVM context and the toolbar images
        /// are loaded before m_loaded is set, so the first working timer tick comes after that
        /// binding.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (m_loaded) return;

            OnWorkspaceNameChanged();
            mvvmContext.SetViewModel(typeof(PatternTradeViewModel), ViewModel);

            LoadToolBarImage();

            m_loaded = true;
        }

        private void LoadToolBarImage()
        {
            // Images are assigned here, not in the designer; the maximise image follows the
            // current IsMaximize value.
            barIcon.ImageOptions.Image = Resources.bar_15_161;
            miSelectAll.ImageOptions.Image = Resources.SelectAll;
            miCloseTradeUnit.ImageOptions.Image = Resources.Close;
            miParamSetting.ImageOptions.Image = Resources.TacticSetting;

            barBtnPatternSetting.ImageOptions.Image = Resources.DataSourceSetting;
            miStartTradeUnit.ImageOptions.Image = Resources.StartTradeUnit;
            miStopTradeUnit.ImageOptions.Image = Resources.StopTradeUnit;
            miShowKChart.ImageOptions.Image = Resources.KChart;
            barBtnOpenOrderHistory.ImageOptions.Image = Resources.OptimizeReport;
            barButtonMax.ImageOptions.Image = this.IsMaximize ? Resources.restore_b_16 : Resources.maximize_b_16;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

#region
        /// <summary>
        /// The cache entry for one unit. IsLoadChild tells whether goods nodes exist under Node.
        /// Childs records every goods of the unit even when its node has not been created.
        /// </summary>
        private class TreeUnitListNodeInfo
        {
            public int ID { set; get; }

            public TreeListNode Node { set; get; }

            public PatternTreeUnitModel Data { set; get; }

            public bool IsLoadChild { set; get; }

            public ChildNodeManager Childs { set; get; } = new ChildNodeManager();
        }

        /// <summary>
        /// Keeps goods records both in a dictionary, for lookup by GoodsID, and in a list that
        /// holds insertion order, which TlSpace_BeforeExpand uses to order new nodes.
        /// </summary>
        private class ChildNodeManager
        {
            private Dictionary<int, TreeGoodsListNodeInfo> htChild { set; get; } = new Dictionary<int, TreeGoodsListNodeInfo>();

            private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();

            private object objLock = new object();

            /// <summary>
            /// Dictionary.Add throws on a duplicate ID before the list is touched, so the two
            /// stores stay in step; callers check ContainsKey first.
            /// </summary>
            public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
            {
                htChild.Add(id, treeGoodsListNodeInfo);
                listChild.Add(treeGoodsListNodeInfo);
            }
            /// <summary>
            /// Unknown IDs are ignored; known ones leave both the list and the dictionary.
            /// </summary>
            public void Remove(int id)
            {
                if (htChild.ContainsKey(id))
                {
                    TreeGoodsListNodeInfo tg = htChild[id];
                    listChild.Remove(tg);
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
                    return htChild[id];
                }
            }

            /// <summary>
            /// Returns a new list, so callers can loop over it while Add or Remove changes the
            /// manager.
            /// </summary>
            public List<TreeGoodsListNodeInfo> ReadChildList()
            {
                return listChild.ToList();
            }
        }

        /// <summary>
        /// Node stays null until the goods row is actually created in the tree.
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            public PatternTreeGoodsModel Data { set; get; }
            public TreeListNode Node { set; get; }
        }

        /// <summary>
        /// Builds the object array for a tree row, putting each value at the index of its column.
        /// Goods rows fill only the code and name cells and leave the rest null. MemoFont is one
        /// point smaller than the first column's font.
        /// </summary>
        private class TreeListUIHelper
        {
            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            public TreeListUIHelper(TreeList treeList)
            {
                // With the designer's columns this is 11, the length of every row array.
                ColumnCount = treeList.Columns.Count;
                for (int i = 0; i < treeList.Columns.Count; i++)
                {
                    TreeListColumn column = treeList.Columns[i];
                    // Each column's position is taken from VisibleIndex, which matches its place
                    // in Columns only while the designer keeps the two in step. A duplicate
                    // FieldName would make Add throw.
                    htNameMapIndex.Add(column.FieldName, column.VisibleIndex);
                }

                Font font = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(font.FontFamily, font.Size - 1f);
                SS01 = Resources.SS01;
                SS03 = Resources.SS03;
                SS04 = Resources.SS04;
                SS05 = Resources.SS05;
            }

            public Font MemoFont { get; private set; }

            public Icon SS01 { get; private set; }

            public Icon SS03 { get; private set; }

            public Icon SS04 { get; private set; }

            public Icon SS05 { get; private set; }

            public int ColumnCount { get; set; }

            public object[] ConvertToRowData(PatternTreeUnitModel obj)
            {
                // Every key used below must be a column FieldName, or the dictionary lookup
                // throws; the eleven names match the eleven designer columns.
                object[] row = new object[ColumnCount];
                row[htNameMapIndex["Seq"]] = obj.Seq;
                row[htNameMapIndex["RunStatuDesc"]] = obj.RunStatuDesc;
                row[htNameMapIndex["AutoTradeStatus"]] = obj.AutoTradeStatusNote;
                row[htNameMapIndex["PatternDataTypeDesc"]] = obj.PatternDataTypeDesc;
                row[htNameMapIndex["GroupName"]] = obj.GroupName;
                row[htNameMapIndex["UnitName"]] = obj.UnitName;
                row[htNameMapIndex["VolumeDesc"]] = obj.VolumeDesc;
                row[htNameMapIndex["AccountDesc"]] = obj.AccountDesc;
                row[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                row[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                row[htNameMapIndex["CreateTime"]] = NormalCommon.DateTimeToSecFormatString(obj.CreateTime);
                return row;
            }

            public object[] ConvertToRowData(PatternTreeGoodsModel obj)
            {
                object[] row = new object[ColumnCount];
                row[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                row[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                return row;
            }
        }
#endregion

        /// <summary>
        /// Set in the constructor and nulled by Cleanup.
        /// </summary>
        public PatternTradeViewModel ViewModel { get; set; }

        /// <summary>
        /// Makes a second Cleanup call return at once.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Set once by OnLoad; Timer_Tick does nothing until it is true.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Teardown order: the base cleanup, then every handler detached and the timer stopped,
        /// then, under a lock on the view model, CloseWinCommand and the release of both
        /// references. Last, the MVVM context is unbound and disposed. lock reads ViewModel once on
        /// entry, so nulling the property inside still releases the same object.
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload) return;

            m_unload = true;

            base.Cleanup();

            Logger.Info("PatternUnitForm.Cleanup Start...");

            RemoveControlEventHandler();

            lock (ViewModel)
            {
                ViewModel.CloseWinCommand.Execute(null);
                ViewModel.View = null;
                ViewModel = null;
            }
            mvvmContext.SetViewModel(typeof(PatternTradeViewModel), null);
            mvvmContext.Dispose();
            mvvmContext.ContainerControl = null;
            mvvmContext = null;
            Logger.Info("PatternUnitForm.Cleanup End");
        }

        protected override void OnWorkspaceNameChanged()
        {
            base.OnWorkspaceNameChanged();
        }

        /// <summary>
        /// 选择所有商品
        /// </summary>
        /// <remarks>用于快捷键操作</remarks>
        public void SelectAllGoods()
        {
            // Selects every node, both units and goods rows.
            this.tlSpace.SelectAll();
        }

        public void ResetColsVisible()
        {
        }

        private void miStartAutoTrade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void miStopAutoTrade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.StopAutoTradeCommand.Execute(null);
        }

        private void miLockTrade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.LockTradeCommand.Execute(null);
        }

        private void miLockRun_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.LockRunCommand.Execute(null);
        }

        private void miUnLock_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.UnLockCommand.Execute(null);
        }

        /// <summary>
        /// The toolbar button reuses the context menu handler, so both select the same startable
        /// units.
        /// </summary>
        private void miSelectAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.tsmiSelectAllUnit_Click(sender, e);
        }

        private void miBatchNewTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void miCloseTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void miSetDataSource_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.SetDataSourceCommand.Execute(null);
        }

        private void miBatchSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.BatchSettingCommand.Execute(null);
        }

        private void miSetTactics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }
        private void miParamSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ParamSettingCommand.Execute(null);
        }

        private void miImportTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void miExportTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        /// <summary>
        /// The toolbar start button runs StartAutoTradeCommand, the same command as the "start
        /// selected" menu item.
        /// </summary>
        private void miStartTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }

        /// <summary>
        /// Runs StopTradeUnitCommand, the same command as the "stop selected" menu item.
        /// </summary>
        private void miStopTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void miShowKChart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ShowKChartCommand.Execute(null);
        }

        private void miBatchInsertOptimizeTask_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void miProfitTest_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ProfitTestCommand.Execute(null);
        }

        private void miTimerOptimizeTaskSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.TimerOptimizeTaskSettingCommand.Execute(null);
        }

        #region
        /// <summary>
        /// Renumbers the units' Seq in their on-screen order, skipping goods rows: nodeIndex walks
        /// every visible row and index counts only units. Example: visible rows unit A, goods a1,
        /// unit B give A.Seq 1 and B.Seq 2. It then marks the workspace as changed and reorders the
        /// collection through tsRestoreDefaultSort_Click.
        /// </summary>
        private void tsSaveAsDefaultSort_Click(object sender, EventArgs e)
        {
            var vm = this.ViewModel;
            int count = tlSpace.VisibleNodesCount;
            for (int index = 1, nodeIndex = 0; index <= count && nodeIndex < count; nodeIndex++)
            {
                TreeListNode node = tlSpace.GetNodeByVisibleIndex(nodeIndex);
                if (node == null) continue;
                if (node.Tag == null) continue;
                if ((node.Tag as PatternTreeUnitModel) == null) continue;
                (node.Tag as PatternTreeUnitModel).Seq = index++;
            }
            vm.WorkspaceIsChanged = true;

            tsRestoreDefaultSort_Click(sender, e);
        }
        /// <summary>
        /// Sorts a copy of TradeUnits by Seq, then clears the collection and adds the units back in
        /// that order. Any change events that raises go through TradeUnits_CollectionChanged into
        /// the queue, so the tree is rebuilt by later timer ticks. ClearSorting then drops any
        /// column sort so the collection order shows.
        /// </summary>
        private void tsRestoreDefaultSort_Click(object sender, EventArgs e)
        {
            PatternTradeViewModel vm = this.ViewModel;
            var list = vm.TradeUnits.ToList();
            list.Sort(delegate (PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });
            vm.TradeUnits.Clear();
            foreach (var item in list)
            {
                vm.TradeUnits.Add(item);
            }
            tlSpace.ClearSorting();
        }
        private void tsBatchNewTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void tsCloseTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void tsCloneTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloneTradeUnitCommand.Execute(null);
        }

        private void tsImportTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void tsExportTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            ViewModel.AppendSubGoodsCommand.Execute(null);
        }
        private void tsSwitchGoods_Click(object sender, EventArgs e)
        {
            ViewModel.SwitchGoodsCommand.Execute(null);
        }
        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            ViewModel.DeleteDataSourceCommand.Execute(null);
        }

        private void tsBatchSetDataSource_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSetDataSourceCommand.Execute(null);
        }

        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSettingCommand.Execute(null);
        }
        private void tsSyncByMainRange_Click(object sender, EventArgs e)
        {
            ViewModel.SyncByMainRangeCommand.Execute(null);
        }
        private void tsStartAllAutoTrade_Click(object sender, EventArgs e)
        {
            ViewModel.StartAllAutoTradeCommand.Execute(null);
        }
        private void tsStartAutoTrade_Click(object sender, EventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }
        /// <summary>
        /// The status bar is shown before the command runs, so progress items picked up by
        /// HandleProgress have a visible bar to update.
        /// </summary>
        private void tsStartAllTradeUnit_Click(object sender, EventArgs e)
        {
            ShowBarStatus("正在启动模式单元");
            ViewModel.StartAllAutoTradeCommand.Execute(null);
        }

        private void tsStartTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }
        private void tsStopAllAutoTrade_Click(object sender, EventArgs e)
        {
            ViewModel.StopAllAutoTradeCommand.Execute(null);
        }
        private void tsStopAutoTrade_Click(object sender, EventArgs e)
        {
            ViewModel.StopAutoTradeCommand.Execute(null);
        }
        private void tsStopAllTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StopAllTradeUnitCommand.Execute(null);
        }

        private void tsStopTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StopTradeUnitCommand.Execute(null);
        }
        private void tsEditorTactics_Click(object sender, EventArgs e)
        {
            ViewModel.EditorTacticsCommand.Execute(null);
        }
        private void tsSetTactics_Click(object sender, EventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }

        private void tsBatchSetTactics_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsTacticArgCopy_Click(object sender, EventArgs e)
        {
            ViewModel.TacticsAryCopyCommand.Execute(null);
        }

        private void tsCopyAccountRates_Click(object sender, EventArgs e)
        {
            ViewModel.CopyAccountRatesCommand.Execute(null);
        }

        private void tsGroupRename_Click(object sender, EventArgs e)
        {
            ViewModel.GroupRenameCommand.Execute(null);
        }
        private void tsUnitRename_Click(object sender, EventArgs e)
        {
            ViewModel.UnitRenameCommand.Execute(null);
        }

        private void tsBatchInsertOptimizeTask_Click(object sender, EventArgs e)
        {
            ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void tsAppendTimerOptimizeTask_Click(object sender, EventArgs e)
        {
            ViewModel.AppendTimerOptimizeTaskCommand.Execute(null);
        }

        private void tsShowKChart_Click(object sender, EventArgs e)
        {
            ViewModel.ShowKChartCommand.Execute(null);
        }

        private void tsLayerDetailData_Click(object sender, EventArgs e)
        {
            ViewModel.LayerDetailDataCommand.Execute(null);
        }

        private void tsOpenSummaryRpt_Click(object sender, EventArgs e)
        {
            ViewModel.OpenSummaryRptCommand.Execute(null);
        }

        private void tsProfitTest_Click(object sender, EventArgs e)
        {
            ViewModel.ProfitTestCommand.Execute(null);
        }

        private void tsQuickOrder_Click(object sender, EventArgs e)
        {
            ViewModel.QuickOrderCommand.Execute(null);
        }

        private void tsTrader_Click(object sender, EventArgs e)
        {
            ViewModel.TraderCommand.Execute(null);
        }

        /// <summary>
        /// 选中多个模式单元，批量下单
        /// </summary>
        private void tsMulOrder_Click(object sender, EventArgs e)
        {
            ViewModel.MulOrderCommand.Execute(null);
        }

        private void tsAppendToCustomQuote_Click(object sender, EventArgs e)
        {
            // Unlike the other commands, this one gets the view itself as its parameter.
            ViewModel.AppendToCustomQuoteCommand.Execute(this);
        }
#endregion

        private void barButtonMax_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Passes the parent, or null when the parent is not a BaseUserControl, to
            // MaximizeOrRestore.
            BaseUserControl form = this.Parent as BaseUserControl;
            MaximizeOrRestore(form);
        }

        private void cmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #region  模式单元右键菜单点击事件

        /// <summary>
        /// Rebuilds the selection from scratch, selecting only top-level unit rows whose
        /// RunStatuCanStart is true; goods rows are never selected directly. The Begin/EndSelection
        /// pair applies the whole change as one batch.
        /// </summary>
        private void tsmiSelectAllUnit_Click(object sender, EventArgs e)
        {
            this.tlSpace.BeginSelection();
            this.tlSpace.Selection.Clear();
            foreach (TreeListNode node in this.tlSpace.Nodes)
            {
                PatternTreeUnitModel unitModel = node.Tag as PatternTreeUnitModel;
                if (unitModel != null)
                {
                    if (unitModel.RunStatuCanStart)
                    {
                        this.tlSpace.SelectNode(node);
                    }
                }
            }
            this.tlSpace.EndSelection();
        }

        private void tsmiCloseTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void tsmiParamSetting_Click(object sender, EventArgs e)
        {
            ViewModel.ParamSettingCommand.Execute(null);
        }

        private void tsmiShowKChart_Click(object sender, EventArgs e)
        {
            ViewModel.ShowKChartCommand.Execute(null);
        }

        private void tsmiPatternCreator_Click(object sender, EventArgs e)
        {
            ViewModel.PatternCreatorCommand.Execute(null);
        }

        private void barBtnPatternSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }

        private void tsmiPatternSetting_Click(object sender, EventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }

        private void barBtnOpenOrderHistory_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ShowOrderHistoryCommand.Execute(null);
        }

        private void tsmiOpenOrderHistory_Click(object sender, EventArgs e)
        {
            ViewModel.ShowOrderHistoryCommand.Execute(null);
        }

        private void tsmiClonePatternRun_Click(object sender, EventArgs e)
        {
            // Calls a view model method directly rather than a command.
            ViewModel.ClonePatternUnitRun();
        }
        #endregion
    }
}
