#region using

using DevExpress.Export;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.DevExpressEx;
using static BriviVik.Modules.Common.DevExpressEx.TreeListEx;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Quote;
using ZenleTec.Services.Tactic;
using DalnoTia.Modules.Account.Properties;
using Resource = DalnoTia.Modules.Account.Properties.Resource;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.DataList;
using DalnoTia.Modules.Entities.Account;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using torsafen.FutureBiz;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Smart.Views.Account;
#endregion

namespace DalnoTia.Modules.Account.View.DataList
{
    public class OrderTradeList : BaseUserControl, IOrderTradeList, IDataList, IUserControl, IScrollDataRow
    {
        private Dictionary<long, List<long>> htTradeUnitID = new Dictionary<long, List<long>>();
        private int currentVisibleNodesCount = 0;
        private int currentVisibleRowCount = 0;

        //成交单缓存节点，Key=OrderIndex
        private Dictionary<long, TreeParentNodeInfo<OrderEntity, TradeEntity>> htCacheTreeListNode = new Dictionary<long, TreeParentNodeInfo<OrderEntity, TradeEntity>>();

        internal ConcurrentQueue<List<TradeAccountEntity>> AccountFilterQueue { get; private set; } = new ConcurrentQueue<List<TradeAccountEntity>>();

        private List<TradeAccountEntity> FiltedTradeAccountList { get; set; } = new List<TradeAccountEntity>();

        internal ConcurrentQueue<TreeNodeChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<TreeNodeChangeInfo>();

        internal ConcurrentQueue<NodePropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<NodePropertyChangeInfo>();

        private System.Diagnostics.Stopwatch watchRefresh = new System.Diagnostics.Stopwatch();

        private readonly CountRefresher countRefresher;
        private Rectangle cancelAllRect;
        private UCGangedGroup ucGangedGroup;
        private OrderTradeListViewModel viewModel;

        protected System.Windows.Forms.Button btnCancelAllOrder;
        protected System.Windows.Forms.Button btnCancelSingleOrder;
        protected System.Windows.Forms.Button btnChangeOrderPrice;
        protected System.Windows.Forms.Button btnChasingOrderPrice;
        private System.Windows.Forms.ContextMenuStrip cmsChangePriceMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.TreeList treeListOrderTradeList;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        protected System.Windows.Forms.Panel panelBottom;
        protected System.Windows.Forms.FlowLayoutPanel flpToolBar;
        private System.Windows.Forms.Button btnFilterAll;
        private LanroVik.DoubleCheckBox chkFilterOrdered;
        private LanroVik.DoubleCheckBox chkFilterTraded;
        private LanroVik.DoubleCheckBox chkFilterCancelled;
        private LanroVik.DoubleCheckBox chkFilterError;
        private System.Windows.Forms.CheckBox chkExpand;

        private PopupControlContainer pccGangedGroup = new PopupControlContainer() { AutoSize = true };

        /// <summary>
        /// 界面刷新定时器
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new System.Windows.Forms.Timer() { Interval = 500 };
                    refreshTimer.Tick += new EventHandler(Timer_Tick);
                }
                return refreshTimer;
            }
        }

        private Timer refreshTimer;

        /// <summary>
        /// 获取父节点
        /// </summary>
        /// <param name="parentid"></param>
        /// <param name="parentNodeInfo"></param>
        /// <returns></returns>
        private bool TryGetParentNodeInfo(long parentid, out TreeParentNodeInfo<OrderEntity, TradeEntity> parentNodeInfo)
        {
            if (htCacheTreeListNode.ContainsKey(parentid))
            {
                parentNodeInfo = htCacheTreeListNode[parentid];
                return true;
            }
            else
            {
                parentNodeInfo = null;
                return false;
            }
        }

        TreeListUIHelper treeListUIHelper;
        private List<string> FiltedSourceList
        {
            get;
            set;
        }

        public void SetFiltedSourceList(List<string> lsSource)
        {
            this.FiltedSourceList = lsSource;
            InternalAccountFilter();
        }

        /// <summary>
        /// An order is shown only if its status passes the status filter, its account is in the
        /// account filter, and its source is in the source list; a null source list means no source
        /// filtering, but an empty account list hides every order.
        /// </summary>
        private bool NodeIsVisible(OrderEntity orderEntity)
        {
            // Trade rows are not checked on their own: the row filter passes the parent order to
            // this method, so fills always follow their order's visibility.
            return IsShowOrderByFilter(orderEntity)
                && this.FiltedTradeAccountList.Any(x => x.TradeAccountIDEquals(orderEntity.TradeAccount))
                && (FiltedSourceList == null || FiltedSourceList.Contains(orderEntity.OrderSource));
        }

        /// <summary>
        /// Collects the orders whose tree node is visible now, which makes "cancel all" act only on
        /// what the current filters show. A collapsed parent still counts because its own node
        /// stays visible.
        /// </summary>
        private List<OrderEntity> ReadVisibleOrderList()
        {
            List<OrderEntity> lsOrderIndex = new List<OrderEntity>();
            foreach (var item in htCacheTreeListNode.Values)
            {
                if (item.Node.Visible)
                {
                    lsOrderIndex.Add(item.Data);
                }
            }
            return lsOrderIndex;
        }

        private void HandleAccountFilte()
        {
            //获取账户过滤消息
            List<TradeAccountEntity> lsAccount = null;
            List<TradeAccountEntity> tmpAccountList;

            // Only the newest queued account list matters: the first dequeue returns early on an
            // empty queue and the loop below skips every older list, so a burst of filter changes
            // leads to a single refilter.
            if (!AccountFilterQueue.TryDequeue(out tmpAccountList))
                return;
            lsAccount = tmpAccountList;

            while (AccountFilterQueue.TryDequeue(out tmpAccountList))
                lsAccount = tmpAccountList;


            // The list is refilled in place rather than replaced, so NodeIsVisible always reads
            // the same instance.
            FiltedTradeAccountList.Clear();
            FiltedTradeAccountList.AddRange(lsAccount);
            InternalAccountFilter();
        }

        /// <summary>
        /// FilterNodes runs the CustomRowFilter handler again on every node, so all status, account
        /// and source changes come through here; BeginUpdate/EndUpdate keep it to one repaint.
        /// </summary>
        private void InternalAccountFilter()
        {
            treeListOrderTradeList.BeginUpdate();
            treeListOrderTradeList.FilterNodes();
            treeListOrderTradeList.EndUpdate();
        }

        /// <summary>
        /// 数据变化时,消息监听及界面刷新
        /// </summary>
        private void InitTreeList()
        {
            treeListUIHelper = new TreeListUIHelper(this.treeListOrderTradeList);

            var lsOrder = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
            foreach (var itOrder in lsOrder)
            {
                itOrder.PropertyChanged += TreeParent_PropertyChanged;
                itOrder.Childs.CollectionChanged += TreeChild_CollectionChanged;
                foreach (TradeEntity itTradeEntity in itOrder.Childs)
                {
                    itTradeEntity.PropertyChanged += TreeChild_PropertyChanged;
                }
            }

            UnitsChangeQueue.Enqueue(new TreeNodeChangeInfo()
            {
                 NodeType = eTreeNodeType.TreeNodeType_Parent,
                EventData = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, lsOrder)
            });

            // Both this timer and the lazily built RefreshTimer go to Timer_Tick, but only this
            // one is started and stopped here; Timer_Tick always restarts this one, whichever
            // timer raised the tick.
            this.timer = new Timer() { Interval = 250 };
            this.timer.Tick += new EventHandler(Timer_Tick);
            this.timer.Start();
        }

        private Timer timer;

        bool m_loaded = false;

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ticks before OnLoad finishes are ignored, because InitTreeByManual has not yet built
            // the columns, the helper or the subscriptions that the handlers rely on.
            if (!m_loaded) return;
            // The timer is stopped while the queues are drained and restarted in finally, so a
            // slow pass cannot overlap the next tick and a thrown exception still leaves the timer
            // running.
            timer.Stop();
            try
            {
                HandleAccountFilte();
                HandleNodeChange();
                HandlePropertyChanged();
            }
            catch (Exception ex)
            {
                Logger.Error("TradeUnitForm.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        #region Tackle the node changed

        private void HandleNodeChange()
        {
            TreeNodeChangeInfo treeChange;
            if (!UnitsChangeQueue.TryDequeue(out treeChange))
                return;

            this.watchRefresh.Restart();
            int TopVisibleNodeIndex = this.treeListOrderTradeList.TopVisibleNodeIndex;
            this.treeListOrderTradeList.BeginUnboundLoad();
            // The node at the top of the view is taken before the load starts, so it can be found
            // again afterwards and the scroll position kept even when rows are added above it.
            TreeListNode node = treeListOrderTradeList.GetNodeByVisibleIndex(treeListOrderTradeList.TopVisibleNodeIndex);
            TreeListNode fnode = this.treeListOrderTradeList.FocusedNode;

            while (true)
            {
                switch (treeChange.NodeType)
                {
                    case eTreeNodeType.TreeNodeType_Parent:
                        HandleParentNodeChange(treeChange.EventData);
                        break;
                    case eTreeNodeType.TreeNodeType_Child:
                        HandleChildNodeChanged(treeChange.EventData);
                        break;
                }
                this.watchRefresh.Stop();
                // The 200 ms budget bounds one tick's tree rebuild: when it runs out the rest of
                // the queue waits for the next tick, so a burst of changes never freezes the UI
                // thread for long. The stopwatch is stopped while the break condition runs and
                // restarted after it, so only handler time counts against the budget.
                if (this.watchRefresh.ElapsedMilliseconds > 200 || !UnitsChangeQueue.TryDequeue(out treeChange)) break;
                this.watchRefresh.Start();
            }

            treeListOrderTradeList.EndUnboundLoad();
            int newIndex = treeListOrderTradeList.GetVisibleIndexByNode(node);
            // When the list was already scrolled to the very top it stays there, so newly added
            // rows show at the top instead of the view following the old first row down.
            if (TopVisibleNodeIndex != 0)
                this.treeListOrderTradeList.TopVisibleNodeIndex = newIndex;
        }

        #endregion

        #region Tackle the property changed

        private void HandlePropertyChanged()
        {
            NodePropertyChangeInfo propChange;
            if (!PropertyChangeQueue.TryDequeue(out propChange))
                return;
            this.treeListOrderTradeList.BeginUpdate();
            do
            {
                HandlePropertyChanged(propChange.Sender, propChange.EventData);

            } while (PropertyChangeQueue.TryDequeue(out propChange));

            this.treeListOrderTradeList.EndUpdate();
        }

        #endregion

        #region Tackle OrderEntity Change

        /// <summary>
        /// Runs on whatever thread changes OrderCollection. It only wires or unwires handlers and
        /// queues the event; the tree itself is changed later on the UI thread by HandleNodeChange.
        /// </summary>
        private void TreeParent_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var it in e.NewItems)
                    {
                        var order = it as OrderEntity;
                        if(order != null)
                        {
                            order.PropertyChanged += TreeParent_PropertyChanged;
                            order.Childs.CollectionChanged += TreeChild_CollectionChanged;
                            foreach (TradeEntity itTradeEntity in order.Childs)
                            {
                                itTradeEntity.PropertyChanged += TreeChild_PropertyChanged;
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var it in e.OldItems)
                    {
                        var order = it as OrderEntity;
                        if (order != null)
                        {
                            order.PropertyChanged -= TreeParent_PropertyChanged;
                            order.Childs.CollectionChanged -= TreeChild_CollectionChanged;
                        }
                    }
                    break;
                // Reset is queued without being handled here, because HandleParentNodeChange
                // unhooks every cached order from its cache before clearing.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    Logger.Info(string.Format("OrderTradeList.Parent_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }

            UnitsChangeQueue.Enqueue(new TreeNodeChangeInfo() { NodeType = eTreeNodeType.TreeNodeType_Parent, EventData = e });;
        }

        /// <summary>
        /// 处理主体节点的增加、删除、清空等操作
        /// </summary>
        /// <param name="e"></param>
        private void HandleParentNodeChange(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach (var it in e.NewItems)
                        {
                            var order = it as OrderEntity;
                            // Fills are stored only as data and get no nodes at this point (Node =
                            // null, IsLoadChild = false); BeforeExpand creates their nodes the
                            // first time the order is opened.
                            if (order == null || this.htCacheTreeListNode.ContainsKey(order.Index)) continue;
                            TreeListNode node = this.treeListOrderTradeList.AppendNode(treeListUIHelper.ConvertToRowData(order), null, order);

                            var newInfo = new TreeParentNodeInfo<OrderEntity, TradeEntity>
                            {
                                Seq = order.Index,
                                Data = order,
                                Node = node,
                                IsLoadChild = false
                            };
                            this.htCacheTreeListNode.Add(order.Index, newInfo);

                            //将所有现有的子节点也加入Childs集合
                            if (order.Childs.Count > 0)
                            {
                                // HasChildren is set by hand so the expand button shows even
                                // though no child nodes exist yet; without it the lazy load in
                                // BeforeExpand could never be reached.
                                node.HasChildren = order.Childs.Count > 0;
                                foreach (TradeEntity child in order.Childs.ToList())
                                {
                                    if (!newInfo.Childs.ContainsKey(child.Seq))
                                        newInfo.Childs.Add(child.Seq, new TreeChildNodeInfo<TradeEntity>
                                        {
                                            Data = child,
                                            Node = null
                                        });
                                }

                                // Visibility is set right away only for orders that already have
                                // fills; other new rows are left to the tree's filter pass.
                                node.Visible = NodeIsVisible(order);
                                foreach (TreeListNode chNode in node.Nodes)
                                {
                                    chNode.Visible = node.Visible;
                                }

                                // Expanding here fires BeforeExpand, which builds the child nodes
                                // from the Childs map just filled, so the map must be filled
                                // before this call.
                                if (!isCollapseAll) node.Expand();
                            }
                        }
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var it in e.OldItems)
                        {
                            var order = it as OrderEntity;
                            TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
                            if (order != null && TryGetParentNodeInfo(order.Index, out parentInfo))
                            {
                                // The Tag is cleared before removal so handlers that read Tag
                                // during removal, or a late property change, see no entity and
                                // skip the node.
                                parentInfo.Node.Tag = null ;
                                treeListOrderTradeList.Nodes.Remove(parentInfo.Node);
                                htCacheTreeListNode.Remove(order.Index);
                            }
                        }
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    {
                        //先将子节点中的成交单事件绑定取消
                        foreach(var it in htCacheTreeListNode.Values)
                        {
                            it.Data.PropertyChanged -= TreeParent_PropertyChanged;
                            it.Data.Childs.CollectionChanged -= TreeChild_CollectionChanged;
                            foreach (var item in it.Childs.ReadChildList())
                            {
                                item.Data.PropertyChanged -= TreeChild_PropertyChanged;
                                item.Node = null;
                            }
                            it.Node = null;
                        }
                        treeListOrderTradeList.Nodes.Clear();
                        htCacheTreeListNode.Clear();
                    }
                    break;
            }
        }

        #endregion

        #region Tackle TradeEntity Change

        /// <summary>
        /// Fill collections raise this, and the queued event is handled later by
        /// HandleChildNodeChanged. A fill is matched to its order by its own Index, which must
        /// equal the parent order's Index key.
        /// </summary>
        private void TreeChild_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach(var it in e.NewItems)
                        {
                            var trade = it as TradeEntity;
                            if(trade != null)
                            {
                                trade.PropertyChanged += TreeChild_PropertyChanged;
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var it in e.OldItems)
                        {
                            var trade = it as TradeEntity;
                            if (trade != null)
                            {
                                trade.PropertyChanged -= TreeChild_PropertyChanged;
                            }
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("OrderTradeList.TreeChild_CollectionChanged :{0} NoHandled", e.Action));
                    break; 
            }

            UnitsChangeQueue.Enqueue(new TreeNodeChangeInfo() { NodeType = eTreeNodeType.TreeNodeType_Child, EventData = e });
        }

        /// <summary>
        /// 处理分支节点(成交)的增加、删除、清空等操作。
        /// </summary>
        /// <param name="e"></param>
        private void HandleChildNodeChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach (var it in e.NewItems)
                        {
                            var trade = it as TradeEntity;
                            TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
                            if (trade != null && TryGetParentNodeInfo(trade.Index, out parentInfo))
                            {
                                TreeListNode childNode = null;
                                if (!parentInfo.Node.HasChildren)
                                    parentInfo.Node.HasChildren = true;
                                if (!isCollapseAll) parentInfo.Node.Expand();
                                if (!parentInfo.Childs.ContainsKey(trade.Seq))
                                {
                                    if (parentInfo.IsLoadChild)
                                    {
                                        // A fill inserted at position 0 is moved to the first
                                        // child slot so the newest-first order is kept; any other
                                        // position is appended at the end.
                                        if (e.NewStartingIndex == 0)
                                        {
                                            childNode = parentInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(trade));
                                            this.treeListOrderTradeList.SetNodeIndex(childNode, e.NewStartingIndex);
                                            childNode.Tag = trade;
                                        }
                                        else
                                        {
                                            childNode = parentInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(trade));
                                            childNode.Tag = trade;
                                        }
                                    }
                                    parentInfo.Childs.Add(trade.Seq, new TreeChildNodeInfo<TradeEntity>
                                    {
                                        Data = trade,
                                        Node = childNode
                                    });
                                }
                            }
                        }
                    }
                    break;
                // The node is removed only when one was created, so fills recorded before the
                // first expand are only taken out of the map.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var it in e.OldItems)
                        {
                            var trade = it as TradeEntity;
                            TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
                            TreeChildNodeInfo<TradeEntity> childInfo;
                            if (trade != null && TryGetParentNodeInfo(trade.Index, out parentInfo)
                                && parentInfo.Childs.TryGet(trade.Seq, out childInfo))
                            {
                                TreeListNode childNode = childInfo.Node;
                                if (childNode != null)
                                {
                                    childNode.Tag = null;
                                    parentInfo.Node.Nodes.Remove(childNode);
                                }
                                parentInfo.Childs.Remove(trade.Seq);
                            }
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("OrderTradeList.HandleChildNodeChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        #endregion

        #region 其他消息处理

        /// <summary>
        /// Property changes from orders and fills go into one queue and are applied in arrival
        /// order on the next tick, which keeps the work off the thread that raised them.
        /// </summary>
        private void TreeParent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new NodePropertyChangeInfo()
            {
                Sender = sender,
                EventData = e
            });
        }

        private void TreeChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new NodePropertyChangeInfo()
            {
                Sender = sender,
                EventData = e
            });
        }

        /// <summary>
        /// 当节点属性变化时，引发此函数，处理节点属性变化，进行界面刷新操作。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OrderEntity order;
            TradeEntity trade;
            if (sender is OrderEntity && (order = sender as OrderEntity) != null)
            {
                TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
                if (!TryGetParentNodeInfo(order.Index, out parentInfo))
                    return;
                if (parentInfo.Node == null) return;
                // 无属性名的通知（委托收到新回报）：各列都重读
                foreach (var fieldName in string.IsNullOrEmpty(e.PropertyName) ? this.treeListOrderTradeList.Columns.Select(c => c.FieldName).Where(f => f != string.Empty).ToArray() : new[] { e.PropertyName })
                    parentInfo.Node.SetValue(fieldName, treeListUIHelper.ReadClumnValue(fieldName, order));
            }
            else if (sender is TradeEntity && (trade = sender as TradeEntity) != null)
            {
                TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
                if (!TryGetParentNodeInfo(trade.Index, out parentInfo))
                    return;
                TreeChildNodeInfo<TradeEntity> childInfo;
                if (!parentInfo.Childs.TryGet(trade.Seq, out childInfo))
                    return;
                if (childInfo.Node == null) return;
                childInfo.Node.SetValue(e.PropertyName, treeListUIHelper.ReadClumnValue(e.PropertyName, trade));
            }
        }

        #endregion

        #region Create GridColumn
        protected TreeListColumn treeColID;
        protected TreeListColumn treeColumnCancelOrder;
        protected TreeListColumn treeColIsOrder;
        protected TreeListColumn treeColTradeId;
        protected TreeListColumn treeColTradeInvestor;
        protected TreeListColumn treeColCodeID;
        protected TreeListColumn treeColPrice;
        protected TreeListColumn treeColInsertTime;
        protected TreeListColumn treeColStatus;
        protected TreeListColumn treeColDirect;
        protected TreeListColumn treeColPsType;
        protected TreeListColumn treeColOrderVolume;
        protected TreeListColumn treeColFilledVolume;
        protected TreeListColumn treeColFillPrice;
        protected TreeListColumn treeColTradeTime;
        protected TreeListColumn treeColTradeCost;
        protected TreeListColumn treeColCommissionCharge;
        protected TreeListColumn treeColSurplusVolume;
        protected TreeListColumn treeColAimType;
        protected TreeListColumn treeColTradeNo;
        protected TreeListColumn treeColOrderNo;
        protected TreeListColumn treeColOrderSource;
        protected TreeListColumn treeColUser;
        protected TreeListColumn treeColFailReason;
        protected TreeListColumn treeColInstructionType;
        protected TreeListColumn treeColIndex;
        protected TreeListColumn treeColCompetitorPrice;
        protected TreeListColumn treeColTheoryPrice;
        protected TreeListColumn treeColSlidePoint;
        protected TreeListColumn treeColSlidePointEx;
        protected TreeListColumn treeColSlideDifference;
        protected TreeListColumn treeColCancelTime;
        protected TreeListColumn treeColCancelSource;

        protected virtual void CreateGridColumn()
        {
            var cols = new TreeColumnDeclare.OrderTradeListColumnDeclare();
            this.treeColID = cols.treeColID;
            this.treeColumnCancelOrder = cols.treeColumnCancelOrder;
            this.treeColIsOrder = cols.treeColIsOrder;
            this.treeColTradeId = cols.treeColTradeId;
            this.treeColTradeInvestor = cols.treeColTradeInvestor;
            this.treeColCodeID = cols.treeColCodeID;
            this.treeColInsertTime = cols.treeColInsertTime;
            this.treeColPrice = cols.treeColPrice;
            this.treeColStatus = cols.treeColStatus;
            this.treeColDirect = cols.treeColDirect;
            this.treeColPsType = cols.treeColPsType;
            this.treeColOrderVolume = cols.treeColOrderVolume;
            this.treeColFillPrice = cols.treeColFillPrice;
            this.treeColTradeCost = cols.treeColTradeCost;
            this.treeColCommissionCharge = cols.treeColCommissionCharge;
            this.treeColInstructionType = cols.treeColInstructionType;
            this.treeColSurplusVolume = cols.treeColSurplusVolume;
            this.treeColAimType = cols.treeColAimType;
            this.treeColOrderNo = cols.treeColOrderNo;
            this.treeColOrderSource = cols.treeColOrderSource;
            this.treeColUser = cols.treeColUser;
            this.treeColFailReason = cols.treeColFailReason;
            this.treeColIndex = CreateIndexCoulmn(Resource.DelegateIndexString, "Index");
            this.treeColCompetitorPrice = cols.treeColCompetitorPrice;
            this.treeColTheoryPrice = cols.treeColTheoryPrice;
            this.treeColSlidePoint = cols.treeColSlidePoint;
            this.treeColSlidePointEx = cols.treeColSlidePointEx;
            this.treeColSlideDifference = CreateIndexCoulmn(Resource.SlideDifferenceString, "SlideDifference");
            this.treeColSlideDifference.VisibleIndex = 9;
            this.treeColSlideDifference.AppearanceCell.Options.UseTextOptions = true;
            this.treeColSlideDifference.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeColCancelTime = cols.treeColCancelTime;
            this.treeColCancelSource = cols.treeColCancelSource;
#pragma warning disable CS0618 // 类型或成员已过时
            this.treeListOrderTradeList.BeginInit();
#pragma warning restore CS0618 // 类型或成员已过时
            this.treeListOrderTradeList.Columns.AddRange(new TreeListColumn[] { 
                this.treeColID,
                treeColumnCancelOrder,
                treeColIsOrder,
                treeColTradeId,
                treeColTradeInvestor,
                treeColCodeID,
                treeColStatus, 
                treeColInsertTime,
                
                treeColPrice,
                treeColFillPrice,
                treeColOrderVolume,

                treeColCompetitorPrice,
                treeColTheoryPrice,
                treeColSlideDifference,
                treeColSlidePoint,
                treeColSlidePointEx, 
                treeColSurplusVolume,
                treeColDirect, 
                treeColPsType,
                
                treeColTradeCost,
                treeColCommissionCharge,
                treeColInstructionType,
                treeColOrderNo,
                treeColOrderSource,
                treeColUser,
                treeColFailReason,
                treeColAimType,
                treeColIndex,
                treeColCancelTime,
                treeColCancelSource
            });
#pragma warning disable CS0618 // 类型或成员已过时
            this.treeListOrderTradeList.EndInit();
#pragma warning restore CS0618 // 类型或成员已过时
        }

        private void AddIndexColumn(TreeList treeList)
        {
        }

        /// <summary>
        /// 创建序号列  
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private static TreeListColumn CreateIndexCoulmn(string title, string fieldName)
        {
            var treeCol = new TreeListColumn()
            {
                Caption = title,
                FieldName = fieldName,
                FilterMode = ColumnFilterMode.DisplayText,
                Visible = false
            };
            treeCol.OptionsColumn.AllowSort = true;
            treeCol.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            treeCol.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            return treeCol;
        }

        #endregion

        #region Init TreeList

        /// <summary>
        /// 初始化treeListOrderTradeList
        /// </summary>
        private void InitTreeByBinding()
        {
            ViewModel.NeedBeginUpdate += ViewModel_NeedBeginUpdate;
            ViewModel.NeedEndUpdate += ViewModel_NeedEndUpdate;
            treeListOrderTradeList.RootValue = Guid.Empty;
            treeListOrderTradeList.OptionsNavigation.AutoFocusNewNode = false;
            treeListOrderTradeList.DataSource = ViewModel.OrderTradeEntityList;
            treeListOrderTradeList.Load += TreeListOrderTradeList_Load;
            treeListOrderTradeList.CustomColumnDisplayText += TreeListOrderTradeList_CustomColumnDisplayText;
            treeListOrderTradeList.CustomDrawColumnHeader += TreeListOrderTradeList_CustomDrawColumnHeader;
            treeListOrderTradeList.NodeCellStyle += TreeListOrderTradeList_NodeCellStyle;
            treeListOrderTradeList.MouseClick += TreeListOrderTradeList_MouseClick;
            treeListOrderTradeList.CustomDrawNodeCell += TreeListOrderTradeList_CustomDrawNodeCell;
            treeListOrderTradeList.MouseDown += GridViewOrderList_MouseDown;
            treeListOrderTradeList.MouseUp += GridViewOrderList_MouseUp;
        }

        /// <summary>
        /// 刷新成交数据
        /// </summary>
        /// <param name="teList">成交列表</param>
        /// <param name="isRemove">是否移除全部成交</param>
        public void RefreshTradeData(IEnumerable<TradeEntity> teList, bool isRemove)
        {
            if (IsDisposed || IsCleared) return;
            if (InvokeRequired) { BeginInvoke(new Action(() => { RefreshTradeData(teList, isRemove); })); return; }
            if (ViewModel != null)
            {
                using (CreateTreeListScrollRestorer())
                {
                    ViewModel.RefreshTradeData(teList, isRemove);
                    countRefresher.Refresh();
                }
            }
        }

        /// <summary>
        /// 刷新委托单数据
        /// </summary>
        /// <param name="oeList">子委托单列表</param>
        /// <param name="isRemove">是否移除全部子委托单</param>
        public void RefreshOrderData(IEnumerable<OrderEntity> oeList, bool isRemove)
        {
            if (IsDisposed || IsCleared) return;
            if (InvokeRequired) { BeginInvoke(new Action(() => { RefreshOrderData(oeList, isRemove); })); return; }
            if (ViewModel != null)
            {
                using (CreateTreeListScrollRestorer())
                {
                    ViewModel.RefreshOrderData(oeList, isRemove);
                    countRefresher.Refresh();
                }
            }
        }

        /// <summary>
        /// Saves the top visible row index and puts it back when disposed, so view-model refreshes
        /// inside the using block do not jump the scroll position.
        /// </summary>
        private IDisposable CreateTreeListScrollRestorer()
        {
            var top = treeListOrderTradeList.TopVisibleNodeIndex;
            return DisposeMaker.Make(() => { }, () => treeListOrderTradeList.TopVisibleNodeIndex = top);
        }

        /// <summary>
        /// 重绑数据源
        /// </summary>
        public void RaiseDataSourceChanged()
        {
            if (IsDisposed || IsCleared) return;
            countRefresher.Refresh();
            isCollapseAll = true;
        }

        /// <summary>
        /// 订单改价（不可用方法,暂时保留）
        /// </summary>
        private void OrderChangePrice_Old(EOrderChangePriceType priceType)
        {
            if (this.treeListOrderTradeList.FocusedNode == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var info = this.treeListOrderTradeList.FocusedNode;
            var oe = this.treeListOrderTradeList.GetRow(info.Id) as OrderTradeEntity;
            if (oe == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var res = TacticService.Instance.GetTradeRuleProerty("委托改价", true);
            if (res == null || res.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                MessageBox.Show(@"获取[委托改价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            double marketPrice = oe.Price;
            bool reloadMarketPrice = priceType == EOrderChangePriceType.Custom;
            bool noMarketData = false;
            if (!reloadMarketPrice)
            {
                NativeDepthMarketData market = new NativeDepthMarketData();
                if (string.IsNullOrEmpty(QuoteService.Instance.GetLastMarketData(new GoodsKey(oe.CodeID), ref market)))
                {
                    if (market != null)
                    {
                        if (priceType == EOrderChangePriceType.Last)
                        {
                            noMarketData = true;
                            marketPrice = market.last;
                        }
                        else
                        {
                            var bid_ask = market.bidAsks?.FirstOrDefault();
                            if (bid_ask != null)
                            {
                                noMarketData = true;
                                var isBuy = oe.Direct == Direct.Buy || oe.Direct == Direct.Buy || oe.Direct == Direct.Buy;
                                switch (priceType)
                                {
                                    case EOrderChangePriceType.Ask:
                                        marketPrice = isBuy ? bid_ask.ask : bid_ask.bid;
                                        break;
                                    case EOrderChangePriceType.Bid:
                                        marketPrice = isBuy ? bid_ask.bid : bid_ask.ask;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowChangePriceModePlaceOrder(this.Form, oe, marketPrice, reloadMarketPrice || !noMarketData, new CPatternItem(res));
        }

        /// <summary>
        /// 委托追价（不可用方法,暂时保留）
        /// </summary>
        private void OrderAppendPrice_Old()
        {
            if (this.treeListOrderTradeList.FocusedNode == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            TreeListNode info = this.treeListOrderTradeList.FocusedNode;
            OrderTradeEntity oe = this.treeListOrderTradeList.GetRow(info.Id) as OrderTradeEntity;
            if (oe == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var res = TacticService.Instance.GetTradeRuleProerty("委托追价", true);
            if (res == null || res.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                MessageBox.Show(@"获取[委托追价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAppendPriceModePlaceOrder(this.Form, oe, new CPatternItem(res));
        }

        private void TreeListOrderTradeList_Load(object sender, EventArgs e)
        {
            treeListOrderTradeList.TopVisibleNodeIndex = 0;
        }

        private void TreeListOrderTradeList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Guards the index into OrderTradeEntityList because node Ids can run ahead of or
            // behind the list while it is being changed.
            if (e.Value == null || e.Node == null || ViewModel == null || ViewModel.OrderTradeEntityList == null ||
                e.Node.Id < 0 || e.Node.Id >= ViewModel.OrderTradeEntityList.Count)
                return;
            var rowDataEntity = ViewModel.OrderTradeEntityList[e.Node.Id];
            if (rowDataEntity == null)
                return;
            // Fill rows leave the order-only columns blank so they do not repeat the parent
            // order's values.
            if (!rowDataEntity.IsOrder && (e.Column == treeColTradeId || e.Column == treeColTradeInvestor || e.Column == treeColPrice
                || e.Column == treeColInsertTime || e.Column == treeColStatus || e.Column == treeColDirect || e.Column == treeColPsType
                || e.Column == treeColOrderVolume || e.Column == treeColSurplusVolume))
                {
                    e.DisplayText = string.Empty;
                    return;
                }

            if (e.Column == treeColumnCancelOrder)
                e.DisplayText = "撤";
            else if (e.Column == treeColCodeID) //代码
                e.DisplayText = BriviVik.Common.CommonHelper.GetCodeIDSymbolName((NativeCodeID)e.Value);
            else if (e.Column == treeColStatus)
                e.DisplayText = BriviVik.Common.CommonHelper.GetOrderStatusText((OrderStatus)e.Value);
            else if (e.Column == treeColDirect)
                e.DisplayText = BriviVik.Common.CommonHelper.GetDirectText((Direct)e.Value);
            else if (e.Column == treeColPsType)
                e.DisplayText = BriviVik.Common.CommonHelper.GetPositionTypeText((PositionType)e.Value);
            else if (e.Column == treeColPrice || e.Column == treeColFillPrice)
                e.DisplayText = BriviVik.Common.CommonHelper.FormatNumberString((double)e.Value, rowDataEntity.CodeID);
            else if (e.Column == treeColAimType)
                e.DisplayText = BriviVik.Common.CommonHelper.GetAimTypeText((AimType)e.Value);
            else if (e.Column == treeColTradeTime)
                e.DisplayText = ((DateTime)e.Value) == DateTime.MinValue ? string.Empty : e.DisplayText;
            else if (e.Column == treeColTradeCost)
                e.DisplayText = ((double)e.Value).ToCommaString();

        }

        private bool isCollapseAll = true;
        private Color darkRed = Color.FromArgb(187, 14, 42);
        private Color tintRed = Color.FromArgb(221, 135, 149);
        private Color hotColor = Color.FromArgb(44, 78, 115);
        private Color borderColor = Color.FromArgb(166, 166, 166);
        private SolidBrush brush = new SolidBrush(Color.Gray);
        /// <summary>
        /// Same header drawing with a fixed 17 px offset and a 16 px icon; it sets the same
        /// cancelAllRect.
        /// </summary>
        private void TreeListOrderTradeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            if (e.Column == treeColumnCancelOrder)
            {
                int offset = 17;
                Font btnFont = new Font(treeListOrderTradeList.Appearance.Row.Font, FontStyle.Regular);
                SolidBrush sbBrush = new SolidBrush(Color.Black);
                cancelAllRect = new Rectangle(e.Bounds.X + offset, e.Bounds.Y, e.Bounds.Width - offset, e.Bounds.Height);
                cancelAllRect.Inflate(-2, -2);
                sbBrush.Color = e.HotTrack ? hotColor : darkRed;
                e.Graphics.FillRectangle(sbBrush, cancelAllRect);
                e.Graphics.DrawImage(isCollapseAll ? BriviVik.Common.Resources.Add : BriviVik.Common.Resources.minimize_b_16, 2, 3, 16, 16);
                sbBrush.Color = Color.White;

                e.Graphics.DrawString(e.Caption, btnFont, sbBrush, e.CaptionRect.X + offset, e.CaptionRect.Y + 1);
                ControlPaint.DrawBorder(e.Graphics, e.Bounds, borderColor, ButtonBorderStyle.Solid);
                sbBrush.Dispose();
                btnFont.Dispose();
                e.Handled = true;
            }
        }

        private void TreeListOrderTradeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Node == null || e.Column == null || e.Node[e.Column] == null)
                return;
            if (e.Column == treeColDirect)
                e.Appearance.ForeColor = BriviVik.Common.CommonHelper.DataToColor((Direct)e.Node[e.Column], true);
            else if (e.Column == treeColPsType)
                e.Appearance.ForeColor = BriviVik.Common.CommonHelper.DataToColor((PositionType)e.Node[e.Column]);

        }

        /// <summary>
        /// List单击(注销)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeListOrderTradeList_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ViewModel == null || treeListOrderTradeList.FocusedNode == null)
                return;
            //行内有效
            var eMouse = e as MouseEventArgs;
            if (eMouse != null)
            {
                if (treeListOrderTradeList.CalcHitInfo(eMouse.Location).HitInfoType !=
                    DevExpress.XtraTreeList.HitInfoType.Cell)
                    return;                    
            }

            int currentRow = treeListOrderTradeList.FocusedNode.Id;
            //撤单
            if (treeListOrderTradeList.FocusedColumn == treeColumnCancelOrder)
            {
                var row = treeListOrderTradeList.GetRow(currentRow) as OrderTradeEntity;
                ViewModel.CancelOrderCmd.Execute(row);
                return;
            }

            OrderTradeEntity entity = treeListOrderTradeList.GetRow(currentRow) as OrderTradeEntity;
            ViewModel.SelectOrderTradeCmd.Execute(entity);
        }

        private void TreeListOrderTradeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.CellValue == null || ViewModel == null)
            {
                return;
            }
            if (e.Column == treeColumnCancelOrder)
            {
                var row = this.treeListOrderTradeList.GetRow(e.Node.Id) as OrderTradeEntity;
                if (row == null || !row.IsOrder) { return; }
                if (BriviVik.Common.CommonHelper.CheckOrderIsCanCancel((OrderStatus)e.CellValue))
                    brush.Color = tintRed;
                else
                    brush.Color = darkRed;
                e.Cache.Graphics.FillRectangle(brush, e.Bounds);
                // Column width is reset on every cell paint to 40 px times the DPI scale, so a
                // user's resize does not last.
                e.Column.Width = (int)(40f * Win32Helper.ScaleX);
            }
        }

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewOrderList_MouseDown(object sender, MouseEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                TreeListHitInfo hitInfo = this.treeListOrderTradeList.CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.HitTest == null || hitInfo.HitTest.Column == null
                    || hitInfo.HitTest.Column != treeColumnCancelOrder || hitInfo.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Column)
                    return;
                if (cancelAllRect.Contains(e.Location))
                {
                    ViewModel.CancelAllOrderCmd.Execute(null);
                }
                else
                {
                    isCollapseAll = !isCollapseAll;
                    CollapseNodes();
                }
            }
        }

        private void GridViewOrderList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)//非右键操作
            {
                return;
            }
            TreeListHitInfo hitInfo = this.treeListOrderTradeList.CalcHitInfo(new Point(e.X, e.Y));
            if (hitInfo.Node == null || hitInfo.HitTest == null)
            {
                return;
            }
            var pt = PointToScreen(e.Location);
            ShowContextMenu(pt, true);
        }

        /// <summary>
        /// 初始化treeListOrderTradeList
        /// </summary>
        private void InitTreeByManual()
        {
            //视图选项
            treeListOrderTradeList.OptionsNavigation.AutoFocusNewNode = false;
            treeListOrderTradeList.OptionsNavigation.AutoMoveRowFocus = true;

            this.treeListOrderTradeList.OptionsBehavior.AutoScrollOnSorting = false;
            treeListOrderTradeList.OptionsSelection.KeepSelectedOnClick = false;

            treeListOrderTradeList.OptionsView.EnableAppearanceEvenRow = true; //启用双数行颜色
            treeListOrderTradeList.OptionsView.EnableAppearanceOddRow = true;

            this.treeListOrderTradeList.OptionsSelection.SelectNodesOnRightClick = false; //右键时是否选中Node
            //Column事件绑定
            //显示交易类型
            treeListOrderTradeList.CustomColumnDisplayText += OrderTradeList_CustomColumnDisplayText;

            treeListOrderTradeList.CustomDrawColumnHeader += OrderTradeList_CustomDrawColumnHeader;

            treeListOrderTradeList.CustomDrawNodeCell += OrderTradeList_CustomDrawNodeCell;

            treeListOrderTradeList.CustomColumnSort += OrderTradeList_CustomColumnSort;

            treeListOrderTradeList.CustomRowFilter += OrderTradeList_CustomRowFilter;

            treeListOrderTradeList.NodeCellStyle += OrderTradeList_NodeCellStyle;

            treeListOrderTradeList.MouseClick += OrderTradeList_MouseClick;
            treeListOrderTradeList.MouseDoubleClick += OrderTradeList_MouseDoubleClick;

            treeListOrderTradeList.MouseDown += OrderTradeList_MouseDown;
            treeListOrderTradeList.MouseUp += OrderTradeList_MouseUp;

            this.treeListOrderTradeList.TopVisibleNodeIndexChanged += OrderTradeList_TopVisibleNodeIndexChanged;


            //展开折叠
            this.treeListOrderTradeList.BeforeExpand += OrderTradeList_BeforeExpand;
            this.treeListOrderTradeList.AfterCollapse += OrderTradeList_AfterCollapse;

            var dataSource = this.ViewModel.OrderCollection;
            dataSource.CollectionChanged += TreeParent_CollectionChanged;

            InitTreeList();
        }

        public void RaiseAccountFilterChanged(List<TradeAccountEntity> tradeAccountList)
        {
            AccountFilterQueue.Enqueue(tradeAccountList);
        }

        #endregion
        /// <summary>
        /// 订单改价
        /// </summary>
        private void OrderChangePrice(EOrderChangePriceType priceType)
        {
            if (treeListOrderTradeList.FocusedNode == null || treeListOrderTradeList.FocusedNode.Tag == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            double marketPrice = 0;
            NativeCodeID codeID;
            Direct direct = Direct.Buy;
            OrderTradeEntity oe = null;
            OrderEntity order_entity;
            if ((order_entity = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) != null)
            {
                codeID = order_entity.CodeID;
                marketPrice = order_entity.Price;
                direct = order_entity.Direct;
                oe = new OrderTradeEntity(order_entity);
            }
            else
            {
                TradeEntity trade_entity;
                if ((trade_entity = treeListOrderTradeList.FocusedNode.Tag as TradeEntity) != null)
                {
                    codeID = trade_entity.CodeID;
                    marketPrice = trade_entity.Price;
                    direct = trade_entity.Direct;
                    oe = new OrderTradeEntity(trade_entity);
                }
                else
                {
                    MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // A fill row is first wrapped as an entity. If the underlying order cannot be read, it
            // counts as finished, so repricing is refused.
            if (oe.GetOrderEntity()?.GetOrder()?.IsFinish() ?? true)
            {
                MessageBox.Show(@"请选择未完成的委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var res = TacticService.Instance.GetTradeRuleProerty("委托改价", true);
            if (res == null || res.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                MessageBox.Show(@"获取[委托改价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Custom keeps the order's own price and asks the dialog to load the market price
            // itself. Last, Ask and Bid use the latest quote when there is one; noMarketData,
            // despite its name, becomes true only when a quote was found.
            bool reloadMarketPrice = priceType == EOrderChangePriceType.Custom;
            bool noMarketData = false;
            if (!reloadMarketPrice)
            {
                NativeDepthMarketData market = new NativeDepthMarketData();
                // An empty return string from GetLastMarketData counts as success; any other
                // string means the quote could not be read and the order's price is kept.
                if (string.IsNullOrEmpty(QuoteService.Instance.GetLastMarketData(new GoodsKey(codeID), ref market)))
                {
                    if (market != null)
                    {
                        if (priceType == EOrderChangePriceType.Last)
                        {
                            noMarketData = true;
                            marketPrice = market.last;
                        }
                        else
                        {
                            var bid_ask = market.bidAsks?.FirstOrDefault();
                            if (bid_ask != null)
                            {
                                noMarketData = true;
                                // Buy and close-short directions take the ask for "对手价" and the
                                // bid for "挂单价"; sell directions take the reverse side of the
                                // first depth level.
                                var isBuy = direct == Direct.Buy || direct == Direct.Buy || direct == Direct.Buy;
                                switch (priceType)
                                {
                                    case EOrderChangePriceType.Ask:
                                        marketPrice = isBuy ? bid_ask.ask : bid_ask.bid;
                                        break;
                                    case EOrderChangePriceType.Bid:
                                        marketPrice = isBuy ? bid_ask.bid : bid_ask.ask;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowChangePriceModePlaceOrder(this.Form, oe, marketPrice, reloadMarketPrice || !noMarketData, new CPatternItem(res));

        }

        private enum EOrderChangePriceType
        {
            Last,
            Ask,
            Bid,
            Custom
        }

        /// <summary>
        /// 委托追价
        /// </summary>
        private void OrderAppendPrice()
        {
            if (treeListOrderTradeList.FocusedNode == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            OrderTradeEntity oe = null;
            OrderEntity order_entity;
            if ((order_entity = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) != null)
            {
               
                oe = new OrderTradeEntity(order_entity);
            }
            else
            {
                TradeEntity trade_entity;
                if ((trade_entity = treeListOrderTradeList.FocusedNode.Tag as TradeEntity) != null)
                {
                    
                    oe = new OrderTradeEntity(trade_entity);
                }
                else
                {
                    MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            if (oe.GetOrderEntity()?.GetOrder()?.IsFinish() ?? true)
            {
                MessageBox.Show(@"请选择未完成的委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var res = TacticService.Instance.GetTradeRuleProerty("委托追价", true);
            if (res == null || res.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                MessageBox.Show(@"获取[委托追价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAppendPriceModePlaceOrder(this.Form, oe, new CPatternItem(res));
        }

        private void OrderTradeList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            TradeEntity entity;
            if ((entity = e.Node.Tag as TradeEntity) != null)
            {
                if (e.Column == treeColCodeID || e.Column == treeColTradeId || e.Column == treeColTradeInvestor)
                    e.DisplayText = string.Empty;
                else if (e.Column == treeColSlidePointEx)
                    e.DisplayText = entity.SlidePoint;
                else if (e.Column == treeColSlideDifference)
                    e.DisplayText = entity.SlideDifference;
            }
            else
            {
                OrderEntity o;
                if ((o = e.Node.Tag as OrderEntity) != null)
                {
                    // Shown value is SlidePointEx divided by filled volume, to two decimals: for
                    // example SlidePointEx 3 over 2 filled lots shows "1.50". An order with
                    // nothing filled or no value shows "-", which also avoids dividing by zero.
                    if (e.Column == treeColSlidePointEx)
                        e.DisplayText = o.SlidePointEx.HasValue && o.FilledVolume != 0 ? $"{o.SlidePointEx / o.FilledVolume:F2}" : "-";
                    else if (e.Column == treeColSlideDifference)     
                        e.DisplayText = o.SlideDifference.HasValue ? o.SlideDifference.Value.ToPercentagePercentage().ToFixedFraction(2) : "-";
                }
            }
        }
    
        /// <summary>
        /// cancelAllRect is worked out again on each paint and later used by mouse-down hit
        /// testing, so the header must be painted before a click can hit it. At 150% scaling the
        /// offset is 28 px and the icon 27 px.
        /// </summary>
        private void OrderTradeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            if (e.Column == treeColumnCancelOrder)
            {
                float scale = Win32Helper.ScaleX;
                int offset = (int)(19f * scale);
                int btImgSize = (int)(18f * scale);

                Font btnFont = new Font(treeListOrderTradeList.Appearance.Row.Font, FontStyle.Regular);
                SolidBrush sbBrush = new SolidBrush(Color.Black);
                cancelAllRect = new Rectangle(e.Bounds.X + offset, e.Bounds.Y, e.Bounds.Width - offset, e.Bounds.Height);
                cancelAllRect.Inflate(-2, -2);
                sbBrush.Color = e.HotTrack ? hotColor : darkRed;
                e.Graphics.FillRectangle(sbBrush, cancelAllRect);
                e.Graphics.DrawImage(isCollapseAll ? BriviVik.Common.Resources.Add : BriviVik.Common.Resources.minimize_b_16, 2, 3, btImgSize, btImgSize);
                sbBrush.Color = Color.White;
                e.Graphics.DrawString(e.Caption, btnFont, sbBrush, e.CaptionRect.X + offset, e.CaptionRect.Y + 1);
                ControlPaint.DrawBorder(e.Graphics, e.Bounds, borderColor, ButtonBorderStyle.Solid);
                sbBrush.Dispose();
                btnFont.Dispose();
                e.Handled = true;
            }
        }

        private void OrderTradeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            OrderEntity entity;
            if ((entity = e.Node.Tag as OrderEntity) != null)
            {
                if (e.Column == treeColDirect)
                    e.Appearance.ForeColor = BriviVik.Common.CommonHelper.DataToColor(entity.Direct, true);
                else if (e.Column == treeColPsType)
                    e.Appearance.ForeColor = BriviVik.Common.CommonHelper.DataToColor(entity.PsType);
            }
        }

        private void OrderTradeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is OrderEntity))
                return;
            if (e.Column == treeColumnCancelOrder)
            {
                var entity = e.Node.Tag as OrderEntity;
                if (BriviVik.Common.CommonHelper.CheckOrderIsCanCancel(entity.Status))
                    brush.Color = tintRed;
                else
                    brush.Color = darkRed;
                e.Cache.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        /// <summary>
        /// Only fills are ordered here, newest trade time first; for order rows and other columns
        /// Result is left alone, so the default comparison decides.
        /// </summary>
        private void OrderTradeList_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            //成交排序,委托不需要排序,排序会导致错乱
            if (e.Column == treeColInsertTime && e.SortOrder == SortOrder.Descending)
            {
                var entity1 = e.Node1.Tag as TradeEntity;
                var entity2 = e.Node2.Tag as TradeEntity;
                if (entity1 != null && entity2 != null)
                {
                    e.Result = -entity1.TradeTime.CompareTo(entity2.TradeTime);
                }
            }
        }

        /// <summary>
        /// Trade rows take their visibility from the parent order's Tag, so a fill is shown only
        /// when its order passes NodeIsVisible. The custom result is used only for rows the default
        /// filter already keeps.
        /// </summary>
        private void OrderTradeList_CustomRowFilter(object sender, CustomRowFilterEventArgs e)
        {
            OrderEntity orderEntity;
            if ((orderEntity = e.Node.Tag as OrderEntity) != null)
            {
                if (e.IsFitDefaultFilter)
                {
                    e.Visible = NodeIsVisible(orderEntity);
                    e.Handled = true;
                }
            }
            else if (e.Node.Tag is TradeEntity)
            {
                orderEntity = e.Node.ParentNode.Tag as OrderEntity;
                if (e.IsFitDefaultFilter)
                {
                    e.Visible = NodeIsVisible(orderEntity);
                    e.Handled = true;
                }
            }
        }

        private void OrderTradeList_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ViewModel == null || treeListOrderTradeList.FocusedNode == null)
                return;
            //行内有效
            if (treeListOrderTradeList.CalcHitInfo(e.Location).HitInfoType != DevExpress.XtraTreeList.HitInfoType.Cell)
                return;

            if (treeListOrderTradeList.FocusedColumn == treeColumnCancelOrder)
            {
                OrderEntity row;
                if ((row = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) != null)
                {
                    ViewModel.CancelOrderCmdByOrder.Execute(row);
                    return;
                }
            }
            else
            {
                OrderEntity row;
                if ((row = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) != null)
                {
                    ViewModel.SelectedCodeIDCmd.Execute(row.CodeID);
                    return;
                }
                TradeEntity row2;
                if ((row2 = treeListOrderTradeList.FocusedNode.Tag as TradeEntity) != null)
                {
                    ViewModel.SelectedCodeIDCmd.Execute(row2.CodeID);
                    return;
                }
            }
        }

        /// <summary>
        /// A double click on an order cancels it; a double click on a fill cancels its parent
        /// order.
        /// </summary>
        private void OrderTradeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ViewModel == null || treeListOrderTradeList.FocusedNode == null)
                return;
            TreeListHitInfo eTreeHit = treeListOrderTradeList.CalcHitInfo(e.Location);
            if (eTreeHit.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell ||
                eTreeHit.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Row)
            {
                OrderEntity row;
                if ((row = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) != null)
                {
                    ViewModel.CancelOrderCmdByOrder.Execute(row);
                    return;
                }
                //成交双击撤销其委托
                if (treeListOrderTradeList.FocusedNode.Tag is TradeEntity && treeListOrderTradeList.FocusedNode.ParentNode != null)
                {
                    OrderEntity oe;
                    if ((oe = treeListOrderTradeList.FocusedNode.ParentNode.Tag as OrderEntity) != null)
                    {
                        ViewModel.CancelOrderCmdByOrder.Execute(oe);
                    }
                }
            }
        }

        private void OrderTradeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                TreeListHitInfo hitInfo = this.treeListOrderTradeList.CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.HitTest == null || hitInfo.HitTest.Column == null
                    || hitInfo.HitTest.Column != treeColumnCancelOrder || hitInfo.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Column)
                    return;
                if (cancelAllRect.Contains(e.Location))
                {
                    ViewModel.DirectCancelOrderListCmd.Execute(ReadVisibleOrderList());
                }
                else
                {
                    isCollapseAll = !isCollapseAll;
                    CollapseNodes();
                }
            }
        }

        /// <summary>
        /// A right click on a node selects it before the menu opens, so the menu items act on that
        /// node; a click on empty space shows the menu without the cell-specific items.
        /// </summary>
        private void OrderTradeList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)//非右键操作
            {
                return;
            }
            TreeListHitInfo hitInfo = this.treeListOrderTradeList.CalcHitInfo(new Point(e.X, e.Y));
            var pt = PointToScreen(e.Location);
            if (hitInfo.Node == null || hitInfo.HitTest == null)
            {
                if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Empty)
                {
                    ShowContextMenu(pt, false);
                }
                return;
            }
            treeListOrderTradeList.BeginSelection();
            treeListOrderTradeList.Selection.Add(hitInfo.Node);
            treeListOrderTradeList.EndSelection();
            ShowContextMenu(pt, true);
        }

        private void OrderTradeList_SelectionChanged(object sender, EventArgs e)
        {
        }

        private void OrderTradeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
        }


        private void OrderTradeList_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        private void RecreateTradeUnitIDList()
        {
            currentVisibleNodesCount = treeListOrderTradeList.VisibleNodesCount;
            htTradeUnitID.Clear();
            currentVisibleRowCount = treeListOrderTradeList.ViewInfo.VisibleRowCount;

            for (int i = treeListOrderTradeList.TopVisibleNodeIndex; i < treeListOrderTradeList.TopVisibleNodeIndex + treeListOrderTradeList.ViewInfo.VisibleRowCount + 1; i++)
            {
                var node = treeListOrderTradeList.GetNodeByVisibleIndex(i);

                if (node == null || node.Tag == null)
                    continue;
                OrderEntity or;
                if ((or = node.Tag as OrderEntity) != null)
                {
                    if (!htTradeUnitID.ContainsKey(or.Index))
                        htTradeUnitID.Add(or.Index, new List<long>());


                }
                else
                {
                    TradeEntity te;
                    if ((te = node.Tag as TradeEntity) != null)
                    {
                        if (!htTradeUnitID.ContainsKey(te.Index))
                            htTradeUnitID.Add(te.Index, new List<long>());
                        htTradeUnitID[te.Index].Add(te.Seq);
                    }
                }
            }
        }

        /// <summary>
        /// 展开节点时，加载相应的子节点数据.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderTradeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            OrderEntity orderEntity;
            if (e.Node == null || e.Node.Tag == null || (orderEntity = e.Node.Tag as OrderEntity) == null)
                return;
            TreeParentNodeInfo<OrderEntity, TradeEntity> parentInfo;
            if (!TryGetParentNodeInfo(orderEntity.Index, out parentInfo))
                return;
            if (!parentInfo.IsLoadChild)
            {
                //Load child Node
                this.treeListOrderTradeList.BeginUnboundLoad();
                foreach (var childNode in parentInfo.Childs.ReadChildList())
                {
                    TreeListNode node = parentInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(childNode.Data));
                    node.Tag = childNode.Data;
                    childNode.Node = node;
                }
                this.treeListOrderTradeList.EndUnboundLoad();
                parentInfo.IsLoadChild = true;
            }
        }

        private void OrderTradeList_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                var o = e.Node.Tag as OrderEntity;
            }
        }

        #region Event Handler

        private void ViewModel_NeedBeginUpdate(object sender, EventArgs e)
        {
            treeListOrderTradeList.BeginUnboundLoad();
        }

        private void ViewModel_NeedEndUpdate(object sender, EventArgs e)
        {
            treeListOrderTradeList.EndUnboundLoad();
        }

        #endregion

        #region Message Listen

        private void ListenCodeFilter()
        {
            Messenger.Default.Register<CodeInfoMessage>(this, OnFilterMessageArrived);
            Messenger.Default.Register<CellFilterMessage>(this, OnCellFilterMessageArrived);
        }

        private void StopListenCodeFilter()
        {
            Messenger.Default.Unregister<CodeInfoMessage>(this);
            Messenger.Default.Unregister<CellFilterMessage>(this);
        }

        private void OnFilterMessageArrived(CodeInfoMessage message)
        {
            if (this.viewModel.IsHistory != message.IsHistory) return;

            this.treeListOrderTradeList.AddFilter("CodeID", message.GetNames(), SysGlobals.GetControlLoadedFlag(this));
        }

        private void OnCellFilterMessageArrived(CellFilterMessage message)
        {
            if (message.FilterObject == ECellFilterOpearateObject.Pattern) return;
            if (this.PageCode != message.PageCode || this.viewModel.IsHistory != message.IsHistory) return;

            if (string.IsNullOrEmpty(message.FieldName) || string.IsNullOrEmpty(message.FilterExpString))
            {
                this.treeListOrderTradeList.ClearCellFilter();
                return;
            }
            this.treeListOrderTradeList.AddCellFilter(message.FieldName, message.FilterExpString);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 合约联动组
        /// </summary>
        private UCGangedGroup UCGangedGroup
        {
            get { return ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(this.ViewModel)); }
        }

        public bool ShowBoder
        {
            get { return treeListOrderTradeList.BorderStyle != BorderStyles.NoBorder; }
            set { treeListOrderTradeList.BorderStyle = value ? BorderStyles.Default : BorderStyles.NoBorder; }
        }

        public new OrderTradeListViewModel ViewModel
        {
            get { return viewModel; }
            private set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        public bool UsedOnTacticRunManager { get; set; }

        #endregion

        #region IDataList live cycle

        /// <summary>
        /// 当前的过滤标志
        /// </summary>
        public EOrderFilterType FilterType { get; set; } = EOrderFilterType.Ordered | EOrderFilterType.Traded | EOrderFilterType.Canceled | EOrderFilterType.Error;


        /// <summary>
        /// Columns are created before InternalInit, because LoadLayoutConfig there and
        /// SwitchSingleAccountView read treeColTradeId.
        /// </summary>
        public OrderTradeList()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                CreateToolBar(this.barManager1);
                CreateGridColumn();
            }
            InternalInit();
            countRefresher = new CountRefresher(this);
        }

        /// <summary>
        /// The loaded flag guards against running setup twice when the control is loaded again, for
        /// example after moving to another monitor. m_loaded is set last so Timer_Tick starts only
        /// after everything is wired.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            void SetSortCol()
            {
                // ForceInitialize comes first so the columns exist before sorting is set; the
                // default sort is by insert time, newest first.
                this.treeListOrderTradeList.ForceInitialize();
                this.treeColumnCancelOrder.OptionsColumn.AllowSort = false;
                treeListOrderTradeList.ClearSorting();
                treeColInsertTime.SortOrder = SortOrder.Descending;

            }
            base.OnLoad(e);
            if (SysGlobals.GetControlLoadedFlag(this)) return;//显示器发生切换
            this.ViewModel.InitOnLoad();
            InitTreeByManual();
            SetSortCol();
            m_loaded = true;
        }

        protected virtual void CreateToolBar(BarManager barManager)
        {
            CreateBottomToolBar();
        }

        ZenleTec.Modules.Entities.TradeUnit.TBLayoutConfig currentLayoutConfig;
        public TBLayoutConfig CurrentLayoutConfig
        {
            get { return currentLayoutConfig; }
            set { currentLayoutConfig = value; }
        }

        /// <summary>
        /// 创建底部按钮工具栏
        /// </summary>
        private void CreateBottomToolBar()
        {
            this.btnCancelAllOrder = new Button();
            this.btnCancelSingleOrder = new Button();
            this.btnChangeOrderPrice = new Button();
            this.btnChasingOrderPrice = new Button();
            this.flpToolBar.SuspendLayout();

            // 
            // flpToolBar
            // 
            this.flpToolBar.Controls.Add(this.btnCancelAllOrder);
            this.flpToolBar.Controls.Add(this.btnCancelSingleOrder);
            this.flpToolBar.Controls.Add(this.btnChangeOrderPrice);
            this.flpToolBar.Controls.Add(this.btnChasingOrderPrice);
            // 
            // btnCancelAllOrder
            // 
            this.btnCancelAllOrder.Location = new Point(300, 3);
            this.btnCancelAllOrder.Name = "btnCancelAllOrder";
            this.btnCancelAllOrder.Size = new Size(60, 25);
            this.btnCancelAllOrder.TabIndex = 1;
            this.btnCancelAllOrder.Text = "全撤";
            this.btnCancelAllOrder.UseVisualStyleBackColor = true;
            this.btnCancelAllOrder.Click += new EventHandler(this.btnCancelAllOrder_Click);
            // 
            // btnCancelSingleOrder
            // 
            this.btnCancelSingleOrder.Location = new Point(375, 3);
            this.btnCancelSingleOrder.Name = "btCancel";
            this.btnCancelSingleOrder.Size = new Size(60, 25);
            this.btnCancelSingleOrder.TabIndex = 1;
            this.btnCancelSingleOrder.Text = "撤单";
            this.btnCancelSingleOrder.UseVisualStyleBackColor = true;
            this.btnCancelSingleOrder.Click += new EventHandler(this.btnCancelSingleOrder_Click);
            // 
            // btnChangeOrderPrice
            // 
            this.btnChangeOrderPrice.Location = new Point(450, 3);
            this.btnChangeOrderPrice.Name = "btnChangeOrderPrice";
            this.btnChangeOrderPrice.Size = new Size(60, 25);
            this.btnChangeOrderPrice.TabIndex = 1;
            this.btnChangeOrderPrice.Text = "改价";
            this.btnChangeOrderPrice.UseVisualStyleBackColor = true;
            this.btnChangeOrderPrice.Click += new EventHandler(this.btnChangeOrderPrice_Click);
            // 
            // btnChasingOrderPrice
            // 
            this.btnChasingOrderPrice.Location = new Point(525, 3);
            this.btnChasingOrderPrice.Name = "btnChasingOrderPrice";
            this.btnChasingOrderPrice.Size = new Size(60, 25);
            this.btnChasingOrderPrice.TabIndex = 1;
            this.btnChasingOrderPrice.Text = "追价";
            this.btnChasingOrderPrice.UseVisualStyleBackColor = true;
            this.btnChasingOrderPrice.Click += new EventHandler(this.btnChasingOrderPrice_Click);
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();

            // 
            // cmsChangePriceMenu
            // 
            this.cmsChangePriceMenu =new ContextMenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripMenuItem();
#pragma warning disable CS0618 // 类型或成员已过时
            this.cmsChangePriceMenu.SuspendLayout();
#pragma warning restore CS0618 // 类型或成员已过时
            this.cmsChangePriceMenu.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.cmsChangePriceMenu.Name = "cmsChangePriceMenu";
            this.cmsChangePriceMenu.Size = new Size(193, 92);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(192, 22);
            this.toolStripMenuItem1.Text = "最新价";
            this.toolStripMenuItem1.Click += (EventHandler)((o, e)=> {
                this.OrderChangePrice(EOrderChangePriceType.Last);
            });
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(192, 22);
            this.toolStripMenuItem2.Text = "对手价";
            this.toolStripMenuItem2.Click += (EventHandler)((o, e) => {
                this.OrderChangePrice(EOrderChangePriceType.Ask);
            });
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(192, 22);
            this.toolStripMenuItem3.Text = "挂单价";
            this.toolStripMenuItem3.Click += (EventHandler)((o, e) => {
                this.OrderChangePrice(EOrderChangePriceType.Bid);
            });

            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new Size(192, 22);
            this.toolStripMenuItem4.Text = "自定义";
            this.toolStripMenuItem4.Click += (EventHandler)((o, e) => {
                this.OrderChangePrice(EOrderChangePriceType.Custom);
            });
#pragma warning disable CS0618 // 类型或成员已过时
            this.cmsChangePriceMenu.ResumeLayout(false);
#pragma warning restore CS0618 // 类型或成员已过时
            this.cmsChangePriceMenu.PerformLayout();
        }

        protected TBLayoutConfig ReadCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType);
            return CurrentLayoutConfig;
        }

        protected void ResetCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType);
        }

        protected void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType, CurrentLayoutConfig);
        }

        /// <summary>
        /// 全撤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelAllOrder_Click(object sender, EventArgs e)
        {
            var vm = this.ViewModel; if (vm == null) return;
            vm.DirectCancelOrderListCmd.Execute(ReadVisibleOrderList());
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelSingleOrder_Click(object sender, EventArgs e)
        {
            // A focused fill is mapped to its parent order through the cache, so the cancel button
            // always acts on an order.
            if (treeListOrderTradeList.FocusedNode == null || treeListOrderTradeList.FocusedNode.Tag == null)
            {
                MessageBox.Show(@"请先选择委托单！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            OrderEntity order_entity = null;
            if ((order_entity = treeListOrderTradeList.FocusedNode.Tag as OrderEntity) == null)
            {
                TradeEntity trade_entity;
                if ((trade_entity = treeListOrderTradeList.FocusedNode.Tag as TradeEntity) != null)
                {
                    if(htCacheTreeListNode.ContainsKey(trade_entity.Index))
                    {
                        order_entity = htCacheTreeListNode[trade_entity.Index].Data;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            ViewModel.CancelOrderCmdByOrder.Execute(order_entity);
        }
        /// <summary>
        /// 改价订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeOrderPrice_Click(object sender, EventArgs e)
        {
            this.cmsChangePriceMenu.Show(this.btnChangeOrderPrice, this.btnChangeOrderPrice.Width, 0);
        }

        /// <summary>
        /// 追价订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChasingOrderPrice_Click(object sender, EventArgs e)
        {
            OrderAppendPrice();
        }

        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            this.ViewModel.HandleAccountFilter(tradeAccountList);
        }

        #endregion
        /// <summary>
        /// 释放资源，取消对象绑定
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            StopListenCodeFilter();
            if(timer != null)
            {
                timer.Stop();
                timer.Tick -= Timer_Tick;
                timer = null;
            }
            if (m_loaded)
            {
                foreach (var itOrder in DataManager.Instance.DataCenter.OrderData.GetOrderEntityList())
                    UnhookOrder(itOrder);
                foreach (var it in htCacheTreeListNode.Values)
                    UnhookOrder(it.Data);
            }
            if (ucGangedGroup != null)
                ucGangedGroup.Cleanup();
            this.pccGangedGroup.Dispose();
            if (this.ViewModel != null)
            {
                this.ViewModel.OrderCollection.CollectionChanged -= TreeParent_CollectionChanged;
                this.ViewModel.Cleanup();
                this.ViewModel = null;
            }
            this.brush.Dispose();
            //告诉Messenger不再监听消息
            Messenger.Default.Unregister<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType);
        }

        private void UnhookOrder(OrderEntity order)
        {
            order.PropertyChanged -= TreeParent_PropertyChanged;
            order.Childs.CollectionChanged -= TreeChild_CollectionChanged;
            foreach (TradeEntity itTradeEntity in order.Childs)
            {
                itTradeEntity.PropertyChanged -= TreeChild_PropertyChanged;
            }
        }

        void InternalInit()
        {
            ControlAppearance.ControlAutoSize(this, false, true, false, false);
            this.ViewModel = new OrderTradeListViewModel(this);
            ListenCodeFilter();
            LoadLayoutConfig();
            base.ModuleItemInfo = ModuleItemConstant.OrderTradeList;
            //告诉Messenger来监听消息 
            Messenger.Default.Register<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType, SetDisplayType);

            var gct = new GridControlTag
            {
                Tag = barManager1,
                RestoreDisplayLayoutAction = RestoreDisplayLayout,
                SaveDisplayLayoutAction = SaveDisplayLayout,
                PopColumnEditorAction = PopColumnEditorDlg
            };
            this.treeListOrderTradeList.AttachLayoutChangedEvent(true, gct);
        }

        private void LoadLayoutConfig()
        {
            this.ReadCurrentLayoutConfig();
            this.treeListOrderTradeList.AdjustColumn(CurrentLayoutConfig);
            SwitchSingleAccountView();
        }

        private void RestoreDisplayLayout()
        {
            this.ResetCurrentLayoutConfig();
            this.treeListOrderTradeList.AdjustColumn(CurrentLayoutConfig);
        }

        private void SaveDisplayLayout()
        {
            this.treeListOrderTradeList.UpdateColumn(this.CurrentLayoutConfig);
            this.SaveCurrentLayoutConfig();
        }
        private void PopColumnEditorDlg()
        {
            this.CurrentLayoutConfig.SetColumnVisible(treeColTradeId.FieldName, treeColTradeId.Visible, treeColTradeId.VisibleIndex);
            var columnEditor = new ViewModel.PopColumnEditor(this.ViewModel.TradeCompement, this.ViewModel.TradeRegion, 
                    this.ViewModel.DisplayType ,CurrentLayoutConfig);
            var vm = columnEditor.CreateEditorViewModel();
            using (PopColumnEditor.ShowDlg(this.Form, "委托成交---字段管理器", vm))
            {
                if (vm.Succeed)
                {
                    columnEditor.SaveEditorViewModel(vm);
                    LoadLayoutConfig();
                }
            }
        }

        string GetLayoutFileName()
        {
            return string.Format("{0}\\{1}{2}TreeList_V1009.xml", SystemConfig.UserLayoutFilePath, GetModuleContentName(), this.ViewModel.DisplayType );
        }

        public void SetDisplayType(BriviVik.Modules.Model.EDisplayType displayType)
        {
            this.ViewModel.DisplayType = displayType;
            LoadLayoutConfig();
        }

        private void SetNormalDisplayType()
        {
            this.SetFuturesDisplayType();
        }

        /// <summary>
        /// Column positions start two past the account column, so the account and cancel columns
        /// keep the first places. The account column's index is -1 when it is hidden, which gives
        /// 1, and the check then moves it to 2.
        /// </summary>
        private void SetStockDisplayType()
        {
            int visibleIndex = treeColTradeId.VisibleIndex + 2;
            if (visibleIndex == 0) visibleIndex = 2;
            treeListOrderTradeList.BeginUpdate();
            treeColCodeID.Caption = @"证券名称";
            treeColCodeID.VisibleIndex = visibleIndex++;
            treeColStatus.VisibleIndex = visibleIndex++;
            treeColInsertTime.VisibleIndex = visibleIndex++;
            treeColPrice.VisibleIndex = visibleIndex++;
            treeColFillPrice.VisibleIndex = visibleIndex++;
            treeColOrderVolume.VisibleIndex = visibleIndex++;
            treeColCompetitorPrice.VisibleIndex = visibleIndex++;
            treeColTheoryPrice.VisibleIndex = visibleIndex++;
            treeColSlidePoint.VisibleIndex = visibleIndex++;
            treeColSurplusVolume.VisibleIndex = visibleIndex++;
            treeColDirect.Caption = @"方向";
            treeColDirect.VisibleIndex = visibleIndex++;
            treeColPsType.Visible = false;
            treeColTradeCost.VisibleIndex = visibleIndex++;
            treeColCommissionCharge.VisibleIndex = visibleIndex++;
            treeColInstructionType.VisibleIndex = visibleIndex++;
            treeColOrderNo.VisibleIndex = visibleIndex++;
            treeColOrderSource.VisibleIndex = visibleIndex++;
            treeColUser.VisibleIndex = visibleIndex++;
            treeColFailReason.VisibleIndex = visibleIndex++;
            treeColAimType.Visible = false;
            treeColIndex.VisibleIndex = -1;
            treeColSlideDifference.VisibleIndex = -1;
            treeColCancelTime.VisibleIndex = -1;
            treeColCancelSource.VisibleIndex = -1;
            treeListOrderTradeList.EndUpdate();
        }

        private void SetFuturesDisplayType()
        {
            int visibleIndex = treeColTradeId.VisibleIndex + 2;
            if (visibleIndex == 0) visibleIndex = 2;
            treeListOrderTradeList.BeginUpdate();
            treeColCodeID.Caption = @"商品名称";
            treeColCodeID.VisibleIndex = visibleIndex++;
            treeColStatus.VisibleIndex = visibleIndex++;
            treeColInsertTime.VisibleIndex = visibleIndex++;
            treeColPrice.VisibleIndex = visibleIndex++;
            treeColFillPrice.VisibleIndex = visibleIndex++;
            treeColOrderVolume.VisibleIndex = visibleIndex++;
            treeColCompetitorPrice.VisibleIndex = visibleIndex++;
            treeColTheoryPrice.VisibleIndex = visibleIndex++;
            treeColSlidePoint.VisibleIndex = visibleIndex++;
            treeColSurplusVolume.VisibleIndex = visibleIndex++;
            treeColDirect.Caption = @"买卖";
            treeColDirect.VisibleIndex = visibleIndex++;
            treeColPsType.VisibleIndex = visibleIndex++;
            treeColTradeCost.VisibleIndex = visibleIndex++;
            treeColCommissionCharge.VisibleIndex = visibleIndex++;
            treeColInstructionType.VisibleIndex = visibleIndex++;
            treeColOrderNo.VisibleIndex = visibleIndex++;
            treeColOrderSource.VisibleIndex = visibleIndex++;
            treeColUser.VisibleIndex = visibleIndex++;
            treeColFailReason.VisibleIndex = visibleIndex++;
            treeColAimType.Visible = false;
            treeColIndex.VisibleIndex = -1;
            treeColSlideDifference.VisibleIndex = -1;
            treeColCancelTime.VisibleIndex = -1;
            treeColCancelSource.VisibleIndex = -1;
            treeListOrderTradeList.EndUpdate();
        }

        private void HideTreeColumns()
        {
            foreach (TreeListColumn col in treeListOrderTradeList.Columns)
            {
                if (col != treeColTradeId && col != treeColumnCancelOrder)
                {
                    col.Visible = false;
                }
            }
        }

        /// <summary>
        /// 根据匿名单账户适度增减相关列
        /// </summary>
        public void SwitchSingleAccountView()
        {
            // The account column is shown only when more than one trade account exists, and then
            // it is pinned first; history views keep their layout.
            if (this.ViewModel.IsHistory)
                return;
            treeColTradeId.Visible = DataManager.Instance.DataCenter.TradeAccountData.IsMultipleAccount();
            if (treeColTradeId.Visible)
            {
                treeColTradeId.VisibleIndex = 0;
            }
        }

        private void chkExpand_CheckedChanged(object sender, EventArgs e)
        {
            isCollapseAll = !isCollapseAll;
            CollapseNodes();
        }
        /// <summary>
        /// 合拢和展开节点
        /// </summary>
        private void CollapseNodes()
        {
            if (isCollapseAll)
            {
                treeListOrderTradeList.CollapseAll();
            }
            else
            {
                treeListOrderTradeList.ExpandAll();
            }
        }
        private void ShowContextMenu(Point pt, bool showFocusedMenu)
        {
            if (ViewModel == null)
                return;
            popupMenu.ItemLinks.Clear();
            var bsiDisplayType = new BarSubItem { Name = @"bsiDisplayType", Caption = @"显示风格" };
            popupMenu.ItemLinks.Add(bsiDisplayType);
            CreateDisplayStyleMenu(bsiDisplayType);

            var bsiFilterType = new BarSubItem { Name = @"bsiFilterType", Caption = @"状态过滤" };
            popupMenu.ItemLinks.Add(bsiFilterType);
            CreateOrderFilterMenu(bsiFilterType);

            if (showFocusedMenu)
                this.treeListOrderTradeList.LoadFilterFocusedCellContextMenu(popupMenu, ViewModel.IsHistory);
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);

            var bbiExportCSVFile = new BarButtonItem
            {
                Name = @"bbiExportCSVFile",
                Caption = @"导出",
                ImageIndex = 3
            };
            bbiExportCSVFile.ItemClick += (o, e) =>
                {
                    ExportToCsvFile();
                };
            popupMenu.ItemLinks.Add(bbiExportCSVFile);

            var bbiZoomWindow = new BarButtonItem
            {
                Name = @"bbiZoomWindow",
                Caption = @"弹出窗口",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : @"F3"
            };
            bbiZoomWindow.ItemClick += (o, e) =>
                {
                    ViewModel.ZoomWindowCmd.Execute(null);
                    popupMenu.HidePopup();
                };
            popupMenu.ItemLinks.Add(bbiZoomWindow, true);

            var bbiMax = new BarButtonItem
            {
                Name = @"bbiMax",
                Caption = IsMaximize || OutermostBaseUC.IsMaximize ? @"还原" : @"最大化",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : @"F2"
            };
            bbiMax.ItemClick += (o, e) => MaximizeOrRestore(OutermostBaseUC);
            popupMenu.ItemLinks.Add(bbiMax);

            popupMenu.ShowPopup(pt);
        }

        protected BarSubItem CreateOrderFilterMenu(BarSubItem bsiDisplayType)
        {
            void AddGroup(EOrderFilterType type)
            {
                BarCheckItem barCheckItemType = null;
                if (this.htFilterItem.ContainsKey(type))
                {
                    barCheckItemType = this.htFilterItem[type];
                }
                else
                {
                    barCheckItemType = new BarCheckItem
                    {
                        Name = String.Format("barCheckItemType{0}", type),
                        Caption = NormalCommon.GetDesciption(type)
                    };
                    barCheckItemType.ItemClick +=
                        (o, e) =>
                        {
                            switch (type)
                            {
                                case EOrderFilterType.All:
                                    this.btnFilterAll_Click(this, EventArgs.Empty);
                                    break;
                                case EOrderFilterType.Ordered:
                                    this.chkFilterOrdered.Checked = true;
                                    this.HandleFilterOther();
                                    break;
                                case EOrderFilterType.Traded:
                                    this.chkFilterTraded.Checked = true;
                                    this.HandleFilterOther();
                                    break;
                                case EOrderFilterType.Canceled:
                                    this.chkFilterCancelled.Checked = true;
                                    this.HandleFilterOther();
                                    break;
                                case EOrderFilterType.Error:
                                    this.chkFilterError.Checked = true;
                                    this.HandleFilterOther();
                                    break;
                            }
                        };
                    this.htFilterItem.Add(type, barCheckItemType);
                }
                bsiDisplayType.ItemLinks.Add(barCheckItemType);
                // The check marks are recomputed each time the menu opens, so they match the
                // current FilterType even though the items are cached in htFilterItem.
                barCheckItemType.Checked = (this.FilterType & type) == type;
            }
            AddGroup(EOrderFilterType.All);
            AddGroup(EOrderFilterType.Ordered);
            AddGroup(EOrderFilterType.Traded);
            AddGroup(EOrderFilterType.Canceled);
            AddGroup(EOrderFilterType.Error);
            return bsiDisplayType;
        }

        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            void AddGroup(EDisplayType type)
            {
                BarCheckItem barCheckItemType = null;
                if (this.htDisplayItem.ContainsKey(type))
                {
                    barCheckItemType = this.htDisplayItem[type];
                }
                else
                {
                    barCheckItemType = new BarCheckItem
                    {
                        Name = String.Format("barCheckItemType{0}", type),
                        Caption = NormalCommon.GetDesciption(type)
                    };
                    barCheckItemType.ItemClick +=
                        (o, e) =>
                        {
                            this.SelectDisplayType(type);
                        };
                    this.htDisplayItem.Add(type, barCheckItemType);
                }
                if(type == EDisplayType.Futures)
                    bsiDisplayType.ItemLinks.Add(barCheckItemType, true);//插入
                else
                    bsiDisplayType.ItemLinks.Add(barCheckItemType);
                barCheckItemType.Checked = this.ViewModel?.DisplayType == type;
            }

            var barButtonItemRestoreCurrentStyleLayout = new BarButtonItem { Caption = @"恢复当前风格字段默认布局" };
            barButtonItemRestoreCurrentStyleLayout.ItemClick +=
                (o, eventArgs) =>
                    {
                        this.RestoreDisplayLayout();
                    };
            bsiDisplayType.ItemLinks.Add(barButtonItemRestoreCurrentStyleLayout);

            AddGroup(EDisplayType.Futures);

            var showFull = !BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo);
            if (showFull)
            {
                AddGroup(EDisplayType.Stocks);
                AddGroup(EDisplayType.FuturesS);
            }

            AddGroup(EDisplayType.Normal);

            if (showFull)
            {
                AddGroup(EDisplayType.Common);
            }

            return bsiDisplayType;
        }

        private void SelectDisplayType(EDisplayType displayType)
        {
            this.SetDisplayType(displayType);
            Messenger.Default.Send(displayType, MessageIDs.RefreshDataListDisplayType);
            SysGlobals.SaveSysTradeSettings();
            DevWfHelper.SaveGridControlLayout(this.treeListOrderTradeList);
        }

        /// <summary>
        /// The cancel column is written empty, and code IDs are written as their symbol names
        /// instead of raw values.
        /// </summary>
        private void ExportOptions_CustomizeCell(CustomizeCellEventArgs e)
        {
            // 列表区数据替换
            if (e.AreaType != SheetAreaType.DataArea)
                return;
            var category = e as CustomizeCellEventArgsExtended;
            if (category != null && category.Column.Header == treeColumnCancelOrder.Caption)
            {
                e.Value = null;
                e.Handled = true;
            }
            else if (e.ColumnFieldName == nameof(NativeCodeID))
            {
                var codeId = (NativeCodeID)e.Value;
                e.Value = BriviVik.Common.CommonHelper.GetCodeIDSymbolName(codeId);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 判断是否显示插入的新委托单
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <returns></returns>
        public bool IsShowOrderByFilter(OrderEntity orderEntity)
        {
            // Only a FilterType equal to 定向 with nothing else set shows everything; combined with
            // other flags it is not checked on its own.
            if (this.FilterType == EOrderFilterType.All)
                return true;

            if ((this.FilterType & EOrderFilterType.Ordered) == EOrderFilterType.Ordered)
            {
                if (orderEntity.Status == OrderStatus.Unfilled
                    || orderEntity.Status == OrderStatus.Uncommitted
                    || orderEntity.Status == OrderStatus.UnknownStatus
                    || orderEntity.Status == OrderStatus.Uncommitted/*价格追价暂挂追价中*/)
                    return true;
            }

            if ((this.FilterType & EOrderFilterType.Traded) == EOrderFilterType.Traded)
            {
                if (orderEntity.Status == OrderStatus.Filled
                    || orderEntity.Status == OrderStatus.Uncommitted
                    || orderEntity.Status == OrderStatus.PartiallyFilled)
                    return true;
            }

            if ((this.FilterType & EOrderFilterType.Canceled) == EOrderFilterType.Canceled)
            {
                if (orderEntity.Status == OrderStatus.Cancelled
                    || orderEntity.Status == OrderStatus.PartiallyFilled)
                    return true;
            }

            if ((this.FilterType & EOrderFilterType.Error) == EOrderFilterType.Error)
            {
                if (orderEntity.Status == OrderStatus.SysCancelled)
                    return true;
            }
            return false;
        }

        protected Dictionary<EOrderFilterType, BarCheckItem> htFilterItem = new Dictionary<EOrderFilterType, BarCheckItem>();
        protected Dictionary<EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();

        private void btnFilterAll_Click(object sender, EventArgs e)
        {
            this.chkFilterOrdered.Checked = true;
            this.chkFilterTraded.Checked = true;
            this.chkFilterCancelled.Checked = true;
            this.chkFilterError.Checked = true;
            this.FilterType = EOrderFilterType.Ordered | EOrderFilterType.Traded | EOrderFilterType.Canceled | EOrderFilterType.Error;
            InternalAccountFilter();
        }

        /// <summary>
        /// A double click keeps only this checkbox checked, unless the control set Cancel; the
        /// filter is recomputed in either case.
        /// </summary>
        private void chkFilterOrdered_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = true;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = false;
            }

            HandleFilterOther();
        }

        private void chkFilterTraded_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = true;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = false;
            }

            HandleFilterOther();
        }

        private void chkFilterCancelled_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = true;
                chkFilterError.Checked = false;
            }

            HandleFilterOther();
        }

        private void chkFilterError_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = true;
            }

            HandleFilterOther();
        }

        /// <summary>
        /// Rebuilds FilterType from the four checkboxes and refilters. With all four unchecked the
        /// flags are 0 and nothing is shown.
        /// </summary>
        private void HandleFilterOther()
        {
            EOrderFilterType filterType = 0;
            if (chkFilterOrdered.Checked)
            {
                filterType |= EOrderFilterType.Ordered;
            }
            if (chkFilterTraded.Checked)
            {
                filterType |= EOrderFilterType.Traded;
            }
            if (chkFilterCancelled.Checked)
            {
                filterType |= EOrderFilterType.Canceled;
            }
            if (chkFilterError.Checked)
            {
                filterType |= EOrderFilterType.Error;
            }
            this.FilterType = filterType;
            InternalAccountFilter();
        }

        /// <summary>
        /// 导出报表
        /// </summary>
        public void ExportToCsvFile()
        {
            CsvExportOptionsEx csvExportOptions = new CsvExportOptionsEx();
            csvExportOptions.CustomizeCell += ExportOptions_CustomizeCell;
            DevWfHelper.ExportCSVFile(this.treeListOrderTradeList, csvExportOptions, Title);
        }

        public void RestoreDefaultLayout()
        {
        }

        public void ScrollGridToDataRow(object data)
        {
        }

        public override bool? ShowConfirmDialog(string confirmMsg)
        {
            return MessageBox.Show(confirmMsg, BriviVik.Common.Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK;
        }

        public void SwitchColumnVisible(string columnName)
        {
        }

        public void ShowAccIdColumn()
        {
            if (IsDisposed || IsCleared) return;
            if (InvokeRequired) { BeginInvoke(new Action(() => { SwitchSingleAccountView(); })); return; }
            SwitchSingleAccountView();
        }

        /// <summary>
        /// 一键全撤
        /// </summary>
        public void ShowCancelAllOrder()
        {
            var uc = new CancelAllOrder();

            var options = new FormOptions("一键全撤")
            {
                ShowDialog = true,
                ShowMaximizeBox = true,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = uc.Size
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options);
        }

        public void CancelAllGroup()
        {
            this.ViewModel.CancelAllGroupCmd.Execute(null);
        }

        public void SelectGroup(GroupID groupID)
        {
            this.ViewModel.SelectGroupCmd.Execute(groupID);
        }

        /// <summary>
        /// The second try after 300 ms covers rows that arrive through the queued tick after the
        /// first call. The timer stops itself after one run.
        /// </summary>
        public void LocateToLastData()
        {
            InternalLocateToLastOrder();
            var locateTimer = new System.Windows.Forms.Timer() { Interval = 300 };
            locateTimer.Tick += (s, ag) =>
            {
                locateTimer.Stop();
                InternalLocateToLastOrder();
            };
            locateTimer.Start();
        }

        /// <summary>
        /// Focuses and selects the first visible row and scrolls to the top; with the newest-first
        /// insert-time sort this is the latest order.
        /// </summary>
        private void InternalLocateToLastOrder()
        {
            if (treeListOrderTradeList.Nodes.Count == 0)
                return;
            TreeListNode firstNode = treeListOrderTradeList.GetNodeByVisibleIndex(0);
            if (firstNode == null)
                return;
            treeListOrderTradeList.FocusedNode = firstNode;
            treeListOrderTradeList.BeginSelection();
            treeListOrderTradeList.Selection.Clear();
            treeListOrderTradeList.Selection.Add(firstNode);
            treeListOrderTradeList.EndSelection();
            treeListOrderTradeList.TopVisibleNodeIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeListOrderTradeList = new DevExpress.XtraTreeList.TreeList();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.flpToolBar = new System.Windows.Forms.FlowLayoutPanel();
            this.chkExpand = new System.Windows.Forms.CheckBox();
            this.btnFilterAll = new System.Windows.Forms.Button();
            this.chkFilterOrdered = new LanroVik.DoubleCheckBox();
            this.chkFilterTraded = new LanroVik.DoubleCheckBox();
            this.chkFilterCancelled = new LanroVik.DoubleCheckBox();
            this.chkFilterError = new LanroVik.DoubleCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.treeListOrderTradeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.flpToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeListOrderTradeList
            // 
            this.treeListOrderTradeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListOrderTradeList.Location = new System.Drawing.Point(0, 0);
            this.treeListOrderTradeList.Name = "treeListOrderTradeList";
            this.treeListOrderTradeList.Size = new System.Drawing.Size(1224, 432);
            this.treeListOrderTradeList.TabIndex = 0;
            // 
            // popupMenu
            // 
            this.popupMenu.Manager = this.barManager1;
            this.popupMenu.Name = "popupMenu";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1224, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 457);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1224, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 457);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1224, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 457);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.flpToolBar);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 432);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1224, 30);
            this.panelBottom.TabIndex = 5;
            // 
            // flpToolBar
            // 
            this.flpToolBar.AutoSize = true;
            this.flpToolBar.Controls.Add(this.chkExpand);
            this.flpToolBar.Controls.Add(this.btnFilterAll);
            this.flpToolBar.Controls.Add(this.chkFilterOrdered);
            this.flpToolBar.Controls.Add(this.chkFilterTraded);
            this.flpToolBar.Controls.Add(this.chkFilterCancelled);
            this.flpToolBar.Controls.Add(this.chkFilterError);
            this.flpToolBar.Location = new System.Drawing.Point(5, 0);
            this.flpToolBar.Margin = new System.Windows.Forms.Padding(0);
            this.flpToolBar.Name = "flpToolBar";
            this.flpToolBar.Size = new System.Drawing.Size(1500, 25);
            this.flpToolBar.TabIndex = 0;
            // 
            // chkExpand
            // 
            this.chkExpand.AutoSize = true;
            this.chkExpand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chkExpand.Location = new System.Drawing.Point(0, 3);
            this.chkExpand.Name = "chkExpand";
            this.chkExpand.Size = new System.Drawing.Size(45, 30);
            this.chkExpand.TabIndex = 3;
            this.chkExpand.Text = "展开";
            this.chkExpand.UseVisualStyleBackColor = true;
            this.chkExpand.CheckedChanged += new System.EventHandler(this.chkExpand_CheckedChanged);
            // 
            // btnFilterAll
            // 
            this.btnFilterAll.Location = new System.Drawing.Point(0, 3);
            this.btnFilterAll.Name = "btnFilterAll";
            this.btnFilterAll.Size = new System.Drawing.Size(60, 25);
            this.btnFilterAll.TabIndex = 4;
            this.btnFilterAll.Text = "全部";
            this.btnFilterAll.UseVisualStyleBackColor = true;
            this.btnFilterAll.Click += new System.EventHandler(this.btnFilterAll_Click);
            // 
            // chkFilterOrdered
            // 
            this.chkFilterOrdered.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chkFilterOrdered.AutoSize = true;
            this.chkFilterOrdered.Checked = true;
            this.chkFilterOrdered.Location = new System.Drawing.Point(75, 3);
            this.chkFilterOrdered.Name = "chkFilterOrdered";
            this.chkFilterOrdered.Size = new System.Drawing.Size(75, 30);
            this.chkFilterOrdered.TabIndex = 5;
            this.chkFilterOrdered.Text = "挂单";
            this.chkFilterOrdered.UseVisualStyleBackColor = true;
            this.chkFilterOrdered.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterOrdered_MockDoubleClick);
            // 
            // chkFilterTraded
            // 
            this.chkFilterTraded.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chkFilterTraded.AutoSize = true;
            this.chkFilterTraded.Checked = true;
            this.chkFilterTraded.Location = new System.Drawing.Point(150, 3);
            this.chkFilterTraded.Name = "chkFilterTraded";
            this.chkFilterTraded.Size = new System.Drawing.Size(75, 30);
            this.chkFilterTraded.TabIndex = 6;
            this.chkFilterTraded.Text = "已成";
            this.chkFilterTraded.UseVisualStyleBackColor = true;
            this.chkFilterTraded.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterTraded_MockDoubleClick);
            // 
            // chkFilterCancelled
            // 
            this.chkFilterCancelled.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chkFilterCancelled.AutoSize = true;
            this.chkFilterCancelled.Checked = true;
            this.chkFilterCancelled.Location = new System.Drawing.Point(225, 3);
            this.chkFilterCancelled.Name = "chkFilterCancelled";
            this.chkFilterCancelled.Size = new System.Drawing.Size(75, 30);
            this.chkFilterCancelled.TabIndex = 7;
            this.chkFilterCancelled.Text = "已撤";
            this.chkFilterCancelled.UseVisualStyleBackColor = true;
            this.chkFilterCancelled.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterCancelled_MockDoubleClick);
            // 
            // chkFilterError
            // 
            this.chkFilterError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chkFilterError.AutoSize = true;
            this.chkFilterError.Checked = true;
            this.chkFilterError.Location = new System.Drawing.Point(300, 3);
            this.chkFilterError.Name = "chkFilterCancelled";
            this.chkFilterError.Size = new System.Drawing.Size(75, 30);
            this.chkFilterError.TabIndex = 8;
            this.chkFilterError.Text = "错单";
            this.chkFilterError.UseVisualStyleBackColor = true;
            this.chkFilterError.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterError_MockDoubleClick);
            // 
            // OrderTradeList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.treeListOrderTradeList);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OrderTradeList";
            this.Size = new System.Drawing.Size(1224, 457);
            ((System.ComponentModel.ISupportInitialize)(this.treeListOrderTradeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region 计数刷新

        private class CountRefresher
        {
            private readonly OrderTradeList view;
            private readonly OrderTradeListViewModel vm;
            private readonly string head;
            private int _orderCount;
            private int _tradeCount;
            private int _accountCount;
            public CountRefresher(OrderTradeList view)
            {
                head = view.ModuleItemInfo.ModuleTitle;
                this.view = view;
                SetTitle(0, 0);
                this.vm = view.viewModel;
            }

            private void SetTitle(int orderCount, int tradeCount)
            {
            }

            /// <summary>
            /// The title and account column are refreshed only when the order, trade or account
            /// count changed since the last call. Fills are counted as every row that is not an
            /// order.
            /// </summary>
            public void Refresh()
            {
                var orderCount = this.vm.OrderTradeEntityList.Count(it => it.IsOrder);
                var tradeCount = this.vm.OrderTradeEntityList.Count - orderCount;
                var accountCount = DataManager.Instance.DataCenter.TradeAccountData.Count();
                if (orderCount != _orderCount || tradeCount != _tradeCount || accountCount != _accountCount)
                {
                    _orderCount = orderCount;
                    _tradeCount = tradeCount;
                    _accountCount = accountCount;
                    SetTitle(_orderCount, _tradeCount);
                    view.SwitchSingleAccountView();
                }

            }
        }

        #endregion
    }
}
