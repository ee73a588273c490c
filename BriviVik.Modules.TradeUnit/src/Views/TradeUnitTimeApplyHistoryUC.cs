/*
 * Shows a two-level read-only tree: one top-level row per apply unit from the view model's
 * ApplyUnits, with one child row per history item of that unit. Collection-change and
 * property-change events are not applied when they are raised. They are pushed onto two
 * ConcurrentQueue fields, and a 250 ms WinForms timer drains them on the UI thread once OnLoad has
 * set m_loaded. Each tick handles node changes first, within a time budget of about 200 ms, and
 * then applies every queued property change. A dictionary keyed by unit ID links each unit to its
 * tree node and to its child entries, which are keyed by Times. Child tree nodes are created only
 * when a unit is first expanded. Cleanup detaches every handler once and releases the view model.
 */
namespace BriviVik.Modules.TradeUnit.Views
{
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using FixedStyle = DevExpress.XtraGrid.Columns.FixedStyle;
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
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.Model;
    using ZenleTec.Modules.Entities.TradeUnit;
    using CyvaNix.Common;
    using CyvaNix.Log;

    public partial class TradeUnitTimeApplyHistoryUC : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// Runs Timer_Tick every 250 ms on the UI thread. The tick stops the timer while it works,
        /// so a long drain cannot overlap the next tick.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Holds collection changes for both tree levels, each tagged with its node type. Unit and
        /// history-item events share this one queue, so they are applied in the order they were
        /// raised.
        /// </summary>
        internal ConcurrentQueue<CombiRptChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptChangeInfo>();
        /// <summary>
        /// Holds PropertyChanged events from units and history items. The sender is kept with each
        /// event, and the property's value is read only when the change is applied.
        /// </summary>
        internal ConcurrentQueue<CombiRptPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptPropertyChangeInfo>();
        /// <summary>
        /// Maps a unit ID to its top-level node and its Childs entries, which are keyed by a
        /// history item's Times. A history item finds its parent through its own ID, so that ID
        /// must equal its unit's ID. Events for IDs that are not cached are dropped.
        /// </summary>
        private Dictionary<int, CombiRptListNodeInfo> htCacheTreeListNode = new Dictionary<int, CombiRptListNodeInfo>();
        /// <summary>
        /// Created in BindData. It turns a unit or history item into the row values passed to
        /// AppendNode and Nodes.Add.
        /// </summary>
        private TreeListUIHelper treeListUIHelper;
        /// <summary>
        /// Adds up only the time spent handling node changes in one tick, so HandleNodeChange can
        /// stop once the total passes 200 ms.
        /// </summary>
        private Stopwatch watchRefresh = new Stopwatch();
        /// <summary>
        /// Set by the first Cleanup call, so later calls return at once.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Stays false until OnLoad runs. Until then Timer_Tick returns at once and events wait in
        /// the queues.
        /// </summary>
        private bool m_loaded;

        /// <summary>
        /// The order matters. InitializeComponent creates tlSpace before columns are added, and
        /// ControlModel is resolved before BindData, because BindData subscribes to
        /// ControlModel.ApplyUnits.
        /// </summary>
        public TradeUnitTimeApplyHistoryUC()
        {
            this.InitializeComponent();

            // Keeps the object returned by Clone rather than the shared constant. The as-cast
            // gives null if Clone returns another type.
            this.ModuleItemInfo = ModuleItemConstant.TradeUnitTimeApplyHistoryView.Clone() as ModuleItem;
            // Must be set before BindData, which subscribes to this model's ApplyUnits collection.
            this.ControlModel = ServiceLocator.Current.GetInstance<TradeUnitTimeApplyHistoryViewModel>();

            // In design mode the tree keeps only its designer layout, with no columns and no data
            // subscriptions.
            if (!this.DesignMode)
            {
                this.CreateColumns();
                this.BindData();
            }

            // The timer starts here, before the control is loaded. Ticks return early until OnLoad
            // sets m_loaded.
            this.timer = new Timer() { Interval = 250 };
            this.timer.Tick += Timer_Tick;
            this.timer.Start();

            ControlAppearance.ControlAutoSize(this, false, true, false, false);
        }

        /// <summary>
        /// Stops the timer for the whole drain. The finally block restarts it, so an exception is
        /// logged but polling continues. Node changes run before property changes, so nodes added
        /// in this tick can take field updates in the same tick.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.m_loaded == false)
            {
                return;
            }

            timer.Stop();
            try
            {
                HandleNodeChange();
                HandlePropertyChanged();
            }
            catch (Exception ex)
            {
                Logger.Error("TradeUnitTimeApplyHistoryUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Adds a read-only column that cannot be moved, with centred cell and header text. The
        /// filename argument becomes FieldName and also names the column. For example, "Seq" gives
        /// the name "colSeq". FieldName must match the property names used by
        /// HandlePropertyChanged, because SetValue looks the column up by that string.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn CreateColumn(string filename, string caption, int visibleindex, int width)
        {
            var col = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            tlSpace.Columns.Add(col);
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
        /// Same as CreateColumn but keeps the default text alignment for cells and headers.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn CreateSummaryColumn(string filename, string caption, int visibleindex, int width)
        {
            var col = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlSpace.Columns.Add(col);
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
        /// Right-aligns cells and formats them as numbers with the given count of decimals. For
        /// example, digit 2 gives the format string "N2", so 1234.5 shows as 1,234.50, with
        /// separators set by the current culture.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn CreateNumericSummaryColumn(string filename, string caption, int visibleindex, int width, int digit)
        {
            var col = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlSpace.Columns.Add(col);
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            col.Caption = caption;
            col.FieldName = filename;
            col.Format.FormatString = string.Format("N{0}", digit);
            col.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.Name = string.Format("col{0}", filename);
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.Visible = true;
            col.VisibleIndex = visibleindex++;
            col.Width = width;
            return col;
        }

        /// <summary>
        /// Creates the twelve visible columns with indices 0 to 11, from Seq to ParamDesc.
        /// BeginInit and EndInit bracket the additions. The Seq header shows image 0 of imgMain,
        /// which TlSpace_MouseUp swaps when the user expands or collapses all rows.
        /// </summary>
        private void CreateColumns()
        {
            var columnIndex = 0;
            this.tlSpace.BeginInit();
            // Auto width is off while columns are added with fixed widths. BindData turns it back
            // on afterwards.
            this.tlSpace.OptionsView.AutoWidth = false;

            var columnSeq = this.CreateColumn("Seq", "序号", columnIndex++, 80);
            columnSeq.ImageIndex = 0;

            this.CreateColumn("GroupName", "组名", columnIndex++, 120);
            this.CreateColumn("UnitName", "单元名", columnIndex++, 160);
            this.CreateColumn("Formular", "公式", columnIndex++, 120);
            this.CreateColumn("GoodsCode", "商品代码", columnIndex++, 90);
            this.CreateColumn("GoodsAbbr", "商品简称", columnIndex++, 90);
            this.CreateColumn("TermDesc", "周期", columnIndex++, 50);
            this.CreateColumn("TotalTimes", "累计执行次数", columnIndex++, 90);
            this.CreateColumn("Times", "应用执行计次", columnIndex++, 90);
            this.CreateColumn("LastTimeDesc", "应用时间", columnIndex++, 100);
            this.CreateColumn("PrePosition", "应用前系统仓", columnIndex++, 90);
            this.CreateColumn("ParamDesc", "应用的参数", columnIndex++, 320);

            // Pins columns by position, so this relies on the creation order above: Seq, GroupName
            // and UnitName stay visible while the user scrolls sideways.
            tlSpace.Columns[0].Fixed = FixedStyle.Left;
            tlSpace.Columns[1].Fixed = FixedStyle.Left;
            tlSpace.Columns[2].Fixed = FixedStyle.Left;

            this.tlSpace.EndInit();
        }

        /// <summary>
        /// Sets the tree's behaviour and hooks its events, then subscribes to ApplyUnits. From then
        /// on, each collection change reaches UnitsChangeQueue.
        /// </summary>
        private void BindData()
        {
            this.treeListUIHelper = new TreeListUIHelper(tlSpace);

            // The tree is read-only and selects whole rows, several at a time. A right-click
            // leaves the selection as it is.
            tlSpace.OptionsBehavior.AllowExpandOnDblClick = true;
            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;
            tlSpace.OptionsView.AutoWidth = true;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.FixedLineWidth = 1;
            // These three handlers are removed again in RemoveControlEventHandler, so both lists
            // must be kept in step.
            tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;
            tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            tlSpace.MouseUp += TlSpace_MouseUp;

            this.ControlModel.ApplyUnits.CollectionChanged += CombiRptList_CollectionChanged;
        }

        /// <summary>
        /// Applies queued collection changes inside one unbound-load batch, so the tree is not
        /// rebuilt after every node. It returns before BeginUnboundLoad when the queue is empty. At
        /// least one event is handled each time it runs.
        /// </summary>
        private void HandleNodeChange()
        {
            CombiRptChangeInfo changeInfo;
            if (!UnitsChangeQueue.TryDequeue(out changeInfo))
            {
                return;
            }

            this.watchRefresh.Restart();
            this.tlSpace.BeginUnboundLoad();

            // The stopwatch runs only while an event is handled. It is stopped before the budget
            // check and resumed only after the next dequeue succeeds. For example, handling times
            // of 120 ms and then 90 ms total 210 ms, so the loop exits after the second event. The
            // rest stay queued for the next tick, 250 ms later.
            while (true)
            {
                switch (changeInfo.NodeType)
                {
                    case eNodeType.NodeType_Unit:
                        this.HandleCombiRptNodeChange(changeInfo.EventData);
                        break;
                    case eNodeType.NodeType_Goods:
                        this.HandleGoodsNodeChanged(changeInfo.EventData);
                        break;
                }

                // The event that crosses the budget has already been applied, so no event is lost
                // when the loop exits.
                this.watchRefresh.Stop();
                if (this.watchRefresh.ElapsedMilliseconds > 200)
                {
                    break;
                }

                if (!UnitsChangeQueue.TryDequeue(out changeInfo))
                {
                    break;
                }

                this.watchRefresh.Start();
            }

            this.tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// Drains every queued property change with no time limit. The first item is already
        /// dequeued, so the do-while handles it before trying the next. BeginUpdate and EndUpdate
        /// hold repainting until all of them are applied.
        /// </summary>
        private void HandlePropertyChanged()
        {
            CombiRptPropertyChangeInfo changeInfo;
            if (!PropertyChangeQueue.TryDequeue(out changeInfo))
            {
                return;
            }

            tlSpace.BeginUpdate();

            do
            {
                this.HandlePropertyChanged(changeInfo.Sender, changeInfo.EventData);
            }
            while (PropertyChangeQueue.TryDequeue(out changeInfo));

            tlSpace.EndUpdate();
        }

        /// <summary>
        /// Runs on whatever thread raises the event. Handlers are attached and detached at once, so
        /// property changes of new units and their history items are captured from the start.
        /// Creating the nodes is left to HandleCombiRptNodeChange on the timer. Reset needs no work
        /// here, because the cache used to detach everything is read only on the UI thread.
        /// </summary>
        private void CombiRptList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is CTradeUnitTimeOptimizeApplyUnit)
                        {
                            (item as CTradeUnitTimeOptimizeApplyUnit).PropertyChanged += CombiRptList_PropertyChanged;
                            (item as CTradeUnitTimeOptimizeApplyUnit).HistoryItems.CollectionChanged += TreeGoods_CollectionChanged;
                            foreach (var rptItem in (item as CTradeUnitTimeOptimizeApplyUnit).HistoryItems)
                            {
                                rptItem.PropertyChanged += TreeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is CTradeUnitTimeOptimizeApplyUnit)
                        {
                            (item as CTradeUnitTimeOptimizeApplyUnit).PropertyChanged -= CombiRptList_PropertyChanged;
                            (item as CTradeUnitTimeOptimizeApplyUnit).HistoryItems.CollectionChanged -= TreeGoods_CollectionChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    Logger.Info(string.Format("MultiStrategyProfit.CombiRptList_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }

            // Every action is enqueued, including Reset and the ones only logged above.
            // HandleCombiRptNodeChange ignores actions other than Add, Remove and Reset.
            this.UnitsChangeQueue.Enqueue(new CombiRptChangeInfo() { NodeType = eNodeType.NodeType_Unit, EventData = e });
        }

        /// <summary>
        /// Applies a unit-level collection change to the tree and the cache. An Add for a unit ID
        /// already in the cache is ignored. A Remove for an ID that is not cached does nothing.
        /// </summary>
        private void HandleCombiRptNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is CTradeUnitTimeOptimizeApplyUnit)
                        {
                            CTradeUnitTimeOptimizeApplyUnit combiHistory = item as CTradeUnitTimeOptimizeApplyUnit;
                            if (htCacheTreeListNode.ContainsKey(combiHistory.ID) == false)
                            {
                                // The unit is passed as the node's tag. TlSpace_BeforeExpand
                                // relies on this to find the unit again.
                                var treeListNode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(combiHistory), null, combiHistory);
                                var nodeInfo = new CombiRptListNodeInfo()
                                {
                                    ID = combiHistory.ID,
                                    Data = combiHistory,
                                    Node = treeListNode
                                };
                                htCacheTreeListNode.Add(combiHistory.ID, nodeInfo);
                                foreach (var rptItem in combiHistory.HistoryItems)
                                {
                                    // Records each history item without a tree node (Node is
                                    // null). For example, items with Times 1, 2 and 3 become keys
                                    // 1, 2 and 3. If two items share a Times value, only the first
                                    // is kept.
                                    if (nodeInfo.Childs.ContainsKey(rptItem.Times) == false)
                                    {
                                        nodeInfo.Childs.Add(rptItem.Times, new TreeGoodsListNodeInfo()
                                        {
                                            Data = rptItem,
                                            Node = null
                                        });
                                    }
                                }

                                // HasChildren shows the expand button even though no child nodes
                                // exist yet. TlSpace_BeforeExpand creates them on first expand.
                                treeListNode.HasChildren = combiHistory.HistoryItems.Count > 0;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is CTradeUnitTimeOptimizeApplyUnit)
                        {
                            CTradeUnitTimeOptimizeApplyUnit combiHistory = item as CTradeUnitTimeOptimizeApplyUnit;
                            if (htCacheTreeListNode.ContainsKey(combiHistory.ID) == true)
                            {
                                var nodeInfo = htCacheTreeListNode[combiHistory.ID];
                                // Clearing Tag before removal makes any later handler that reads
                                // this node treat it as having no unit.
                                nodeInfo.Node.Tag = null;
                                tlSpace.Nodes.Remove(nodeInfo.Node);
                                htCacheTreeListNode.Remove(combiHistory.ID);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A Reset event carries no old items, so the cache is the only record of what
                    // was subscribed. It is walked before the tree and the cache are cleared.
                    foreach (var item in this.htCacheTreeListNode.Values)
                    {
                        item.Data.PropertyChanged -= CombiRptList_PropertyChanged;//必须添加, 否则资源不能释放干净
                        item.Data.HistoryItems.CollectionChanged -= TreeGoods_CollectionChanged;//必须添加, 否则资源不能释放干净
                        foreach (var rptItem in item.Childs)
                        {
                            rptItem.Value.Data.PropertyChanged -= TreeGoods_PropertyChanged;
                            rptItem.Value.Node = null;
                        }

                        item.Node = null;
                    }

                    // Runs only after every cached unit and history item has been detached in the
                    // loop above.
                    tlSpace.Nodes.Clear();
                    htCacheTreeListNode.Clear();
                    break;
            }
        }

        /// <summary>
        /// Attaches or detaches PropertyChanged on history items as soon as any unit's HistoryItems
        /// collection changes. The event is then enqueued as a goods-type change, whatever its
        /// action, for HandleGoodsNodeChanged.
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is TradeUnitTimeOptimizeApplyHistory)
                        {
                            (item as TradeUnitTimeOptimizeApplyHistory).PropertyChanged += TreeGoods_PropertyChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is TradeUnitTimeOptimizeApplyHistory)
                        {
                            (item as TradeUnitTimeOptimizeApplyHistory).PropertyChanged -= TreeGoods_PropertyChanged;
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("MultiStrategyProfit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }

            UnitsChangeQueue.Enqueue(new CombiRptChangeInfo() { NodeType = eNodeType.NodeType_Goods, EventData = e });
        }

        /// <summary>
        /// Applies a history-item collection change under the parent whose cached ID equals the
        /// item's ID. On Add the parent always gets an expand button. A new Times value gets a tree
        /// node at once only if the parent's children are already loaded. Otherwise it is only
        /// recorded, and TlSpace_BeforeExpand builds its node later. On Remove, the tree node is
        /// deleted if it was ever created, and the Times entry is dropped.
        /// </summary>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is TradeUnitTimeOptimizeApplyHistory)
                        {
                            var data = item as TradeUnitTimeOptimizeApplyHistory;
                            if (htCacheTreeListNode.ContainsKey(data.ID) == true)
                            {
                                var combiNodeInfo = htCacheTreeListNode[data.ID];
                                TreeListNode treeListNode = null;
                                if (combiNodeInfo.Node.HasChildren == false)
                                {
                                    combiNodeInfo.Node.HasChildren = true;
                                }

                                if (combiNodeInfo.Childs.ContainsKey(data.Times) == false)
                                {
                                    if (combiNodeInfo.IsLoadChild == true)
                                    {
                                        // An insert at collection index 0 moves the new node to
                                        // the top of the parent's children. An insert at any other
                                        // index appends the node at the end, whatever that index
                                        // is. For example, an insert at index 5 lands last.
                                        if (e.NewStartingIndex == 0)
                                        {
                                            treeListNode = combiNodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(data));
                                            tlSpace.SetNodeIndex(treeListNode, e.NewStartingIndex);
                                            treeListNode.Tag = data;
                                        }
                                        else
                                        {
                                            treeListNode = combiNodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(data));
                                            treeListNode.Tag = data;
                                        }
                                    }

                                    // Node stays null here when the parent was never expanded.
                                    // HandlePropertyChanged and the Remove branch both check for
                                    // that null.
                                    combiNodeInfo.Childs.Add(data.Times, new TreeGoodsListNodeInfo()
                                    {
                                        Data = data,
                                        Node = treeListNode
                                    });
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is TradeUnitTimeOptimizeApplyHistory)
                        {
                            var data = item as TradeUnitTimeOptimizeApplyHistory;
                            if (htCacheTreeListNode.ContainsKey(data.ID) == true)
                            {
                                var combiNodeInfo = htCacheTreeListNode[data.ID];
                                if (combiNodeInfo.Childs.ContainsKey(data.Times) == true)
                                {
                                    var nodeinfo = combiNodeInfo.Childs[data.Times];
                                    var node = nodeinfo.Node;
                                    if (node != null)
                                    {
                                        node.Tag = null;
                                        combiNodeInfo.Node.Nodes.Remove(node);
                                    }
                                    combiNodeInfo.Childs.Remove(data.Times);
                                }
                            }

                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("MultiStrategyProfit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// Unit property changes are only queued here. HandlePropertyChanged later tells them apart
        /// from history-item changes by the sender's type.
        /// </summary>
        private void CombiRptList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo() { Sender = sender, EventData = e });
        }

        /// <summary>
        /// Shares PropertyChangeQueue with unit changes, so changes from both levels are applied in
        /// the order they were raised.
        /// </summary>
        private void TreeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo() { Sender = sender, EventData = e });
        }

        /// <summary>
        /// Writes the sender's current property value into the column whose FieldName equals the
        /// property name. The value is read at apply time, so several queued changes to one
        /// property all write its latest value. For units, all twelve column names are handled. For
        /// history items, only Times, LastTimeDesc, PrePosition and ParamDesc are handled. Other
        /// names are ignored, and so are senders whose unit is not cached.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is CTradeUnitTimeOptimizeApplyUnit)
            {
                var member = sender as CTradeUnitTimeOptimizeApplyUnit;
                if (!htCacheTreeListNode.ContainsKey(member.ID))
                {
                    return;
                }

                var info = htCacheTreeListNode[member.ID];
                var node = info.Node;
                switch (e.PropertyName)
                {
                    case "Seq":
                        node.SetValue(e.PropertyName, member.Seq);
                        break;
                    case "GroupName":
                        node.SetValue(e.PropertyName, member.GroupName);
                        break;
                    case "UnitName":
                        node.SetValue(e.PropertyName, member.UnitName);
                        break;
                    case "Formular":
                        node.SetValue(e.PropertyName, member.Formular);
                        break;
                    case "GoodsCode":
                        node.SetValue(e.PropertyName, member.GoodsCode);
                        break;
                    case "GoodsAbbr":
                        node.SetValue(e.PropertyName, member.GoodsAbbr);
                        break;
                    case "TermDesc":
                        node.SetValue(e.PropertyName, member.TermDesc);
                        break;
                    case "TotalTimes":
                        node.SetValue(e.PropertyName, member.TotalTimes);
                        break;
                    case "Times":
                        node.SetValue(e.PropertyName, member.Times);
                        break;
                    case "LastTimeDesc":
                        node.SetValue(e.PropertyName, member.LastTimeDesc);
                        break;
                    case "PrePosition":
                        node.SetValue(e.PropertyName, member.PrePosition);
                        break;
                    case "ParamDesc":
                        node.SetValue(e.PropertyName, member.ParamDesc);
                        break;
                    default:
                        break;
                }
            }
            else if (sender is TradeUnitTimeOptimizeApplyHistory)
            {
                var tgvmodel = sender as TradeUnitTimeOptimizeApplyHistory;
                if (htCacheTreeListNode.ContainsKey(tgvmodel.ID) == true)
                {
                    var combiNodeInfo = htCacheTreeListNode[tgvmodel.ID];
                    if (combiNodeInfo.Childs.ContainsKey(tgvmodel.Times) == true)
                    {
                        var treeListNode = combiNodeInfo.Childs[tgvmodel.Times].Node;
                        // The child row has not been created yet because its parent was never
                        // expanded. It will show current data when TlSpace_BeforeExpand builds it.
                        if (treeListNode == null)
                        {
                            return;
                        }

                        switch (e.PropertyName)
                        {
                            case "Times":
                                treeListNode.SetValue(e.PropertyName, tgvmodel.Times);
                                break;
                            case "LastTimeDesc":
                                treeListNode.SetValue(e.PropertyName, tgvmodel.LastTimeDesc);
                                break;
                            case "PrePosition":
                                treeListNode.SetValue(e.PropertyName, tgvmodel.PrePosition);
                                break;
                            case "ParamDesc":
                                treeListNode.SetValue(e.PropertyName, tgvmodel.ParamDesc);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses the subscriptions made by the constructor and BindData, and stops the timer. It
        /// reads ControlModel, so it must run before Cleanup sets ControlModel to null.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            this.timer.Tick -= Timer_Tick;
            this.timer.Stop();
            tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;
            tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
            tlSpace.MouseUp -= TlSpace_MouseUp;
            this.ControlModel.ApplyUnits.CollectionChanged -= CombiRptList_CollectionChanged;
        }

        /// <summary>
        /// Builds a unit's child rows the first time it is expanded, in the enumeration order of
        /// its Childs dictionary. IsLoadChild is set afterwards, so later expands do nothing, and
        /// later additions are placed by HandleGoodsNodeChanged. The Tag check skips removed nodes,
        /// which have no tag, and child rows, which are tagged with history items.
        /// </summary>
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || (e.Node.Tag is CTradeUnitTimeOptimizeApplyUnit) == false)
            {
                return;
            }

            CTradeUnitTimeOptimizeApplyUnit combirpt = e.Node.Tag as CTradeUnitTimeOptimizeApplyUnit;
            if (htCacheTreeListNode.ContainsKey(combirpt.ID) == false)
            {
                return;
            }

            var combiNodeInfo = htCacheTreeListNode[combirpt.ID];
            if (combiNodeInfo.IsLoadChild == false)
            {
                this.tlSpace.BeginUnboundLoad();
                foreach (var item in combiNodeInfo.Childs)
                {
                    var node = combiNodeInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(item.Value.Data));
                    node.Tag = item.Value.Data;
                    // Storing the node lets property changes and removals reach this row later.
                    item.Value.Node = node;
                }
                this.tlSpace.EndUnboundLoad();
                combiNodeInfo.IsLoadChild = true;
            }
        }

        /// <summary>
        /// Handles left clicks on the Seq column header. A click on the image area runs the model's
        /// expand-all command and then follows IsExpand: image 1 with ExpandAll, or image 0 with
        /// CollapseAll. Sorting by this column is turned off for image clicks and back on for
        /// clicks on the rest of the header.
        /// </summary>
        private void TlSpace_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.ControlModel == null)
            {
                return;
            }

            var pt = new Point(e.X, e.Y);
            TreeListHitInfo hitInfo = tlSpace.CalcHitInfo(pt);
            if (hitInfo.Column == null || hitInfo.HitInfoType != HitInfoType.Column)
            {
                return;
            }

            if (string.Compare(hitInfo.Column.FieldName, "Seq") == 0)
            {
                ColumnInfo colInfo = tlSpace.ViewInfo.ColumnsInfo[hitInfo.Column];
                // The image area is 16 px wide and starts 2 px inside the header's left edge. For
                // a header whose left edge is at x = 100, clicks from x = 102 to x = 117 count,
                // since Rectangle.Contains excludes the right edge.
                Rectangle imgRect = new Rectangle(colInfo.Bounds.Left + 2, colInfo.Bounds.Top, 16, colInfo.Bounds.Height);

                if (imgRect.Contains(pt) == true)
                {
                    hitInfo.Column.OptionsColumn.AllowSort = false;
                    this.ControlModel.ExpandAllTradeUnitCommand.Execute(null);
                    if (this.ControlModel.IsExpand)
                    {
                        hitInfo.Column.ImageIndex = 1;
                        tlSpace.ExpandAll();
                    }
                    else
                    {
                        hitInfo.Column.ImageIndex = 0;
                        tlSpace.CollapseAll();
                    }
                }
                else
                {
                    hitInfo.Column.OptionsColumn.AllowSort = true;
                }
            }
        }

        private void SetExpandImage(bool expand)
        {
        }

        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            var fieldName = e.Column.FieldName;
        }

        /// <summary>
        /// Colours a whole-number cell: black for zero, green for negative and red for positive.
        /// For example, -5 is shown in green.
        /// </summary>
        private void FormatNumbericColor(long dataValue, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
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
        /// Same colouring for a double. The zero test uses NormalCommon.RoundIsZero with the given
        /// number of decimals rather than an exact comparison with 0.
        /// </summary>
        private void FormatNumbericColor(double dataValue, int digit, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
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
                e.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Resolved in the constructor and set to null by Cleanup. TlSpace_MouseUp checks it for
        /// null before use.
        /// </summary>
        public TradeUnitTimeApplyHistoryViewModel ControlModel { get; set; }

        /// <summary>
        /// Marks the control as loaded only once. From the next timer tick on, queued events start
        /// being applied to the tree.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.m_loaded == true)
            {
                return;
            }

            this.m_loaded = true;
        }

        /// <summary>
        /// Runs its work only once, because m_unload makes later calls return at once. It stops the
        /// timer, detaches every handler, drops the view model, and then starts a garbage
        /// collection on a thread-pool thread so the UI thread does not wait for it.
        /// </summary>
        public override void Cleanup()
        {
            if (this.m_unload == true)
            {
                return;
            }

            this.m_unload = true;

            base.Cleanup();
            this.RemoveControlEventHandler();
            this.ControlModel = null;
            Task.Run(() =>
            {
                GC.Collect();
            });
        }

        /// <summary>
        /// The control keeps no workspace layout. It always reports no change, returns an empty
        /// setting string, and ignores the save and load calls.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get { return false; }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            return string.Empty;
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
        }
    }

}
