/*
 * Keeps the view model for a grid of trade orders. RefreshOrderData merges incoming OrderEntity
 * batches into a dictionary keyed by Order and into OrderEntityList. The subset that passes the
 * status-flag filter is mirrored into FilterOrderList. On each refresh, orders outside the chosen
 * trade account, or outside the account list carried by the ganged message, are dropped. Commands
 * route cancel requests through CancelOrder to the DataManager trade center, with or without a
 * confirmation dialog from the IOrderList view. Loading and account filtering go through empty
 * virtual hooks that derived classes may override; InitOnLoad runs them once, and ganged messages
 * are ignored until then.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Common;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using CyvaNix.Common;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// Derived classes build on the protected virtual hooks, orderEntityDic and BindDataSource.
    /// </summary>
    public class OrderListViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// Set at the end of InitOnLoad; it makes a second InitOnLoad call do nothing and makes
        /// ReceiveGangedMsg a no-op before loading.
        /// </summary>
        bool inited;
        #region 公开属性 
        /// <summary>
        /// When set, only orders whose TradeAccount equals it pass FilterHandler; when null, the
        /// ganged message's account list decides instead.
        /// </summary>
        public NativeTradeAccountID ChoseTradeAccount { get; set; }
        #endregion

        #region 命令
        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        private DelegateCommand<OrderEntity> cancelOrderCmd;
        public DelegateCommand<OrderEntity> CancelOrderCmd
        {
            get
            {
                return cancelOrderCmd ?? (cancelOrderCmd = new DelegateCommand<OrderEntity>(CancelOrderCmdExecute));
            }
        }
        private DelegateCommand<OrderEntity> directCancelOrderCmd;
        public DelegateCommand<OrderEntity> DirectCancelOrderCmd
        {
            get
            {
                return directCancelOrderCmd ?? (directCancelOrderCmd = new DelegateCommand<OrderEntity>(DirectCancelOrderCmdExecute));
            }
        }
        private DelegateCommand<OrderEntity> selectOrderCmd;
        public DelegateCommand<OrderEntity> SelectOrderCmd
        {
            get
            {
                return selectOrderCmd ?? (selectOrderCmd = new DelegateCommand<OrderEntity>(SelectOrderCmdExecute));
            }
        }
        private DelegateCommand cancelAllOrderCmd;
        public DelegateCommand CancelAllOrderCmd
        {
            get
            {
                return cancelAllOrderCmd ?? (cancelAllOrderCmd = new DelegateCommand(CancelAllOrderCmdExecute));
            }
        }
        private DelegateCommand directCancelAllOrderCmd;
        public DelegateCommand DirectCancelAllOrderCmd
        {
            get
            {
                return directCancelAllOrderCmd ?? (directCancelAllOrderCmd = new DelegateCommand(DirectCancelAllOrderCmdExecute));
            }
        }
        private DelegateCommand<Object> restoreDefaultLayoutCmd;
        public DelegateCommand<Object> RestoreDefaultLayoutCmd
        {
            get
            {
                return restoreDefaultLayoutCmd ?? (restoreDefaultLayoutCmd = new DelegateCommand<Object>(RestoreDefaultLayoutCmdExecute));
            }
        }
        #endregion
        #region 公开属性 
        /// <summary>
        /// 委托单列表 (业务对象)
        /// </summary>
        protected ConcurrentDictionary<Order, OrderEntity> orderEntityDic = new ConcurrentDictionary<Order, OrderEntity>();
        /// <summary>
        /// Holds every in-scope order regardless of the status filter, while FilterOrderList holds
        /// the status-filtered subset. Replacing it through the setter raises change notification
        /// but leaves FilterOrderList and orderEntityDic as they were.
        /// </summary>
        private BindingList<OrderEntity> orderEntityList = new BindingList<OrderEntity>();
        public BindingList<OrderEntity> OrderEntityList
        {
            get
            {
                return orderEntityList;
            }
            set
            {
                orderEntityList = value;
                RaisePropertyChanged("OrderEntityList");
            }
        }
        /// <summary>  
        /// 筛选后的委托单列表 (界面绑定对象)
        /// </summary>
        public BindingList<OrderEntity> FilterOrderList { get; set; } = new BindingList<OrderEntity>();
        /// <summary>
        /// Appends the entity to FilterOrderList only if the current FilterType admits it.
        /// </summary>
        private void AddFilterOrderEntity(OrderEntity orderEntity)
        {
            var isShow = IsShowOrderByFilter(orderEntity);
            if (isShow)
            {
                FilterOrderList.Add(orderEntity);
            }
        }
        /// <summary>
        /// FilterType is a flag set: each set flag admits a group of statuses, and the order passes
        /// if any group matches. Ordered admits Unfilled, PartiallyFilled, Uncommitted and
        /// UnknownStatus; Traded admits PartiallyCancelled, PartiallyFilled, Filled and Cancelled;
        /// Canceled admits Cancelled. Example: with FilterType Ordered, a Filled order returns
        /// false; with Ordered|Traded it returns true from the Traded block.
        /// </summary>
        public bool IsShowOrderByFilter(OrderEntity orderEntity)
        {
            // This is an equality test, not a bit test, so only the exact All value
            // short-circuits.
            if (FilterType == EOrderFilterType.All)
            {
                return true;
            }
            if ((FilterType & EOrderFilterType.Ordered) == EOrderFilterType.Ordered)
            {
                if (orderEntity.Status == torsafen.FutureBiz.OrderStatus.Unfilled
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.PartiallyFilled
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.Uncommitted
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.UnknownStatus)
                {
                    return true;
                }
            }
            if ((FilterType & EOrderFilterType.Traded) == EOrderFilterType.Traded)
            {
                if (orderEntity.Status == torsafen.FutureBiz.OrderStatus.PartiallyCancelled
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.PartiallyFilled
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.Filled)
                {
                    return true;
                }
            }
            if ((FilterType & EOrderFilterType.Traded) == EOrderFilterType.Traded)
            {
                if (orderEntity.Status == torsafen.FutureBiz.OrderStatus.Cancelled
                    || orderEntity.Status == torsafen.FutureBiz.OrderStatus.Filled)
                {
                    return true;
                }
            }
            if ((FilterType & EOrderFilterType.Canceled) == EOrderFilterType.Canceled
                && orderEntity.Status == torsafen.FutureBiz.OrderStatus.Cancelled)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The index is a FilterOrderList position; the caller scans backwards so each removal
        /// doesn't shift unvisited items.
        /// </summary>
        private void RemoveFilterOrderEntity(int index)
        {
            FilterOrderList.RemoveAt(index);
        }
        public TBTradeRegion TradeRegion { get; set; }
        TBTradeCompement tradeCompement = TBTradeCompement.Order;
        public TBTradeCompement TradeCompement
        {
            get
            {
                return tradeCompement;
            }
            set
            {
                tradeCompement = value;
            }
        }

        EDisplayType displayType;
        /// <summary>
        /// 显示类型
        /// </summary>
        public EDisplayType DisplayType
        {
            get
            {
                return displayType;
            }
            set
            {
                displayType = value;
                RaisePropertyChanged("DisplayType");
                // Writes the choice back to the global trade settings only when it differs, so the
                // persisted setting follows the grid's display type.
                if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
                {
                    SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
                }
            }
        }
        /// <summary>
        /// Starts with the Ordered, Traded and Canceled flags combined.
        /// </summary>
        EOrderFilterType filterType = EOrderFilterType.Ordered | EOrderFilterType.Ordered | EOrderFilterType.Traded | EOrderFilterType.Canceled;
        /// <summary>
        /// 委托单筛选类型
        /// </summary>
        public EOrderFilterType FilterType
        {

            get
            {
                return filterType;
            }
            // Setting this only raises change notification; SetOrderFilterType is what re-runs the
            // filter over the entities.
            set
            {
                filterType = value;
                RaisePropertyChanged("FilterType");
            }
        }



        bool m_bHistory;
        public bool IsHistory => m_bHistory;
        #endregion

        #region 构造函数
        /// <summary>
        /// bHistory is exposed through IsHistory. The DisplayType assignment runs through the
        /// setter, so it also syncs the global setting.
        /// </summary>
        public OrderListViewModel(IOrderList view,bool bHistory)
            : base(view)
        {
            m_bHistory = bHistory;
            // Kept in this class's own private field, which the commands, cancel dialogs and
            // RefreshUI calls use.
            this.view = view;
            DisplayType = this.GetDefaultDisplayType();
        }
        #endregion
        #region 私有变量
        private IOrderList view;
        #endregion
        #region 成员方法
        protected virtual void InitEvent() { }
        protected virtual void LoadOrderData() { }
        protected virtual void FilterData(List<TradeAccountEntity> tradeAccounts) { }
        public virtual void SetData(List<Order> lsDatas) { }
        /// <summary>
        /// Runs InitEvent before LoadOrderData and only then marks inited, so events are hooked
        /// before data loads and any later call returns at once.
        /// </summary>
        public override void InitOnLoad()
        {
            if (inited) return;
            InitEvent();
            LoadOrderData();
            inited = true;
        }
        /// <summary>
        /// Only the dictionary is cleared; the bound lists keep their items, and RefreshOrderData
        /// returns early whenever IsCleaned is set.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            orderEntityDic.Clear();
        }
        /// <summary>
        /// 委托单撤单命令
        /// </summary>
        /// <param name="orderEntity"></param>
        private void CancelOrderCmdExecute(OrderEntity orderEntity)
        {
            // Single-order cancel that asks for confirmation first; the label passed as
            // cancelSource travels with the request.
            CancelOrder(orderEntity, "撤单", true);
        } 
        /// <summary>
        /// 委托单直接撤单命令
        /// </summary>
        /// <param name="orderEntity"></param>
        private void DirectCancelOrderCmdExecute(OrderEntity orderEntity)
        {
            // Same as the confirmed cancel, but without the dialog.
            CancelOrder(orderEntity, "撤单");
        }
        /// <summary>
        /// 委托单选中命令
        /// </summary>
        /// <param name="orderEntity"></param>
        private void SelectOrderCmdExecute(OrderEntity orderEntity)
        {
            // A null selection is ignored; otherwise the order's contract code is passed on
            // through SendCodeId.
            if (orderEntity == null) return;
            SendCodeId(orderEntity.CodeID);
        }
        /// <summary>
        /// 全撤
        /// </summary>
        private void CancelAllOrderCmdExecute()
        {
            // Delegates to the view, which shows its own cancel-all interface.
            view?.ShowCancelAllOrder();
        }
        /// <summary>
        /// 全撤直接
        /// </summary>
        private void DirectCancelAllOrderCmdExecute()
        {
            // Asks once for the whole batch, then sends one unconfirmed cancel per entry of
            // OrderEntityList, the full list rather than the filtered one. CancelOrder still skips
            // orders that its status check rejects.
            if (OrderEntityList.Count > 0)
            {
                var info = string.Format("您确定要撤消所有委托单？");
                // Any answer other than an explicit true, including null, aborts.
                if (view.ShowConfirmDialog(info) != true) return;
                for (int i = 0; i < OrderEntityList.Count; i++)
                {
                    var orderEntity = OrderEntityList[i];
                    CancelOrder(orderEntity, "全撤");
                }
            }
        }

        #region 表格布局命令实现
        private void RestoreDefaultLayoutCmdExecute(Object obj)
        {
            if (view == null) return;
            view.RestoreDefaultLayout();
        }
        #endregion
        /// <summary>
        /// 设置委托单筛选类型
        /// </summary>
        /// <param name="orderFilterType"></param>
        public void SetOrderFilterType(EOrderFilterType orderFilterType)
        {
            // Stores the new flags, then runs the filter over a snapshot copy of OrderEntityList.
            FilterType = orderFilterType;
            LoadFilterOrderList(OrderEntityList.ToList());
        }
        /// <summary>
        /// 加载筛选委托单数据
        /// </summary>
        /// <param name="orderEntities"></param>
        private void LoadFilterOrderList(List<OrderEntity> orderEntities)
        {
            // Matches are collected first, so the bound list is only touched inside one
            // BatchUpdate scope, where they are appended.
            var lsEntities = new List<OrderEntity>(orderEntities.Count);
            foreach (var orderEntity in orderEntities)
            {
                if (IsShowOrderByFilter(orderEntity))
                {
                    lsEntities.Add(orderEntity);
                }
            }
            using (FilterOrderList.BatchUpdate(true))
            {
                lsEntities.ForEach(it => FilterOrderList.Add(it));
            }
        }
        /// <summary>
        /// Maps a row index back to its entity in FilterOrderList; out-of-range indices, including
        /// negatives, yield null.
        /// </summary>
        public OrderEntity GetOrderEntity(int dataSourceRowIndex)
        {
            if (dataSourceRowIndex >= FilterOrderList.Count || dataSourceRowIndex < 0) return null;
            return FilterOrderList[dataSourceRowIndex];
        }
        /// <summary>
        /// 刷新委托单列表
        /// </summary>
        /// <param name="oeList"></param>
        /// <param name="isRemove"></param>
        public void RefreshOrderData(List<OrderEntity> oeList, bool isRemove = false)
        {
            // Merges a batch into the lists. With isRemove the whole batch is deleted; otherwise
            // each order is checked for account scope and then updated, added or dropped. Removals
            // are only flagged inside the loop and applied afterwards by backward scans. Returns
            // at once when IsCleaned is set.
            if (IsCleaned) return;
            var deleteEntity = default(OrderEntity);
            bool filterByAccountScope = false;
            bool filterByFilterType = false;
            bool needUiUpdate = false;
            // The account list is read before the loop, so FilterHandler can test every order
            // against msg.TradeAccounts.
            var msg = GetGangedMsg();
            msg.ReadTradeAccountList();
            Order order;
            // Count before the merge; the view is refreshed only if the total changes.
            var tcount = OrderEntityList.Count;
            var newOrderCount = oeList.Count;
            try
            {
                // For more than ten incoming orders, per-item list notifications are suppressed
                // and replaced by one ResetBindings in finally. For example, 50 new orders produce
                // one reset instead of 50 add events, while batches of ten or fewer notify item by
                // item.
                if (newOrderCount > 10)
                {
                    OrderEntityList.RaiseListChangedEvents = false;
                    FilterOrderList.RaiseListChangedEvents = false;
                }

                if (isRemove)
                {
                    foreach (var orderE in oeList)
                    {
                        // Entities are matched by the Order from GetOrder, used as the dictionary
                        // key. The flag is set on the stored entity, which is the instance held in
                        // the lists.
                        order = orderE.GetOrder();
                        // TryRemove leaves deleteEntity null when the key is absent, so orders
                        // that were never stored are ignored.
                        orderEntityDic.TryRemove(order, out deleteEntity);
                        if (deleteEntity != null)
                        {
                            deleteEntity.IsNeedDelete = true;
                        }
                    }
                }
                else
                {
                    
                    foreach (var orderE in oeList)
                    {
                        order = orderE.GetOrder();
                        // An order now outside the account scope is removed like a deletion, and
                        // filterByFilterType makes the removal scans run.
                        filterByAccountScope = FilterHandler(orderE, msg.TradeAccounts);
                        if (!filterByAccountScope)
                        {
                            orderEntityDic.TryRemove(order, out deleteEntity);
                            if (deleteEntity != null)
                            {
                                deleteEntity.IsNeedDelete = true;
                                filterByFilterType = true;
                            }
                        }
                        else if (filterByAccountScope)
                        {
                            OrderEntity item = null;
                            if (orderEntityDic.ContainsKey(order))
                            {
                                item = orderEntityDic[order];
                                // The stored entity is updated in place, so it keeps its position
                                // in both lists.
                                item.SetOrder(orderE.GetOrder());

                                // An entity that is already shown and no longer matches the filter
                                // is flagged for removal from FilterOrderList; a hidden one that
                                // now matches is added to it.
                                if (FilterType != EOrderFilterType.All)
                                {
                                    // Contains is a linear search of FilterOrderList and runs up
                                    // to twice for each updated order.
                                    if (FilterOrderList.Contains(item) && !IsShowOrderByFilter(item))
                                    {
                                        item.IsNeedFilter = true;
                                        // needUiUpdate makes the filtered-list scan run even when
                                        // nothing was deleted.
                                        needUiUpdate = true;
                                    }
                                    else if (!FilterOrderList.Contains(item) && IsShowOrderByFilter(item))
                                    {
                                        FilterOrderList.Add(item);
                                    }
                                }
                                // The symbol name is looked up again from the contract property
                                // data on every update.
                                item.CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(item.CodeID);
                                
                            }
                            else //添加新的委托单
                            {
                                // For a new order, the incoming entity itself becomes the stored
                                // instance in the dictionary and the lists.
                                item = orderE;
                                OrderEntityList.Add(item);
                                AddFilterOrderEntity(item);
                                //添加
                                orderEntityDic.AddOrUpdate(order, item, (key, oldValue) => item);
                            }
                            // Applies to both updated and newly added entities.
                            item.StatusText = CommonHelper.GetOrderStatusText(item.Status);
                        }
                    }
                }


                //从列表中移除列表
                if (isRemove || filterByFilterType)
                {
                    // Backward scans ensure RemoveAt never shifts an index not yet visited.
                    for (int i = OrderEntityList.Count - 1; i >= 0; i--)
                    {
                        if (OrderEntityList[i].IsNeedDelete)
                        {
                            OrderEntityList.RemoveAt(i);
                        }
                    }
                }

                //从过滤列表中移除列表
                if (isRemove || needUiUpdate || filterByFilterType)
                {
                    // Entries leave the filtered list when deleted or no longer matching.
                    // IsNeedFilter is then cleared so the entity can be shown again later, while
                    // IsNeedDelete stays set.
                    for (int i = FilterOrderList.Count - 1; i >= 0; i--)
                    {
                        var entity = FilterOrderList[i];
                        if (entity.IsNeedDelete || entity.IsNeedFilter)
                        {
                            RemoveFilterOrderEntity(i);
                            entity.IsNeedFilter = false;
                        }
                    }
                }
            }
            finally
            {
                // Restores notifications even if the merge throws, then resets both lists so bound
                // views re-read them.
                if (newOrderCount > 10)
                {
                    OrderEntityList.RaiseListChangedEvents = true;
                    FilterOrderList.RaiseListChangedEvents = true;
                    OrderEntityList.ResetBindings();
                    FilterOrderList.ResetBindings();
                }
            }
            
            var count = OrderEntityList.Count;

            if (tcount != count)
            {
                view?.RefreshUI(count);
            }

            
        }
        /// <summary>
        /// 设置刷新绑定数据源
        /// </summary>
        /// <param name="bsOrders"></param>
        public void SetBindingOrders(BindingList<OrderEntity> bsOrders)
        {
            // Swaps in the new list, which raises OrderEntityList change, and refreshes the view
            // only if the row count differs; FilterOrderList and the dictionary are not rebuilt.
            var fcount = OrderEntityList.Count;
            OrderEntityList = bsOrders;
            var count = OrderEntityList.Count;
            if (fcount != count)
            {
                view?.RefreshUI(count);
            }
        }
        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="cancelSource"></param>
        /// <param name="isConfirm"></param>
        private void CancelOrder(OrderEntity orderEntity, string cancelSource, bool isConfirm = false)
        {
            // A null entity, or one without an underlying Order, is ignored.
            if (orderEntity == null || orderEntity.GetOrder() == null)
            {
                return;
            }
            // When CommonHelper.CheckOrderIsCanCancel returns true for the status, no request is
            // sent.
            if (CommonHelper.CheckOrderIsCanCancel(orderEntity.Status))
            {
                return;
            }

            // The request identifies the order by trade account, contract code and local order
            // number, plus the source label.
            var req = new CancelOrder()
            {
                tradeAcc = orderEntity.TradeAccount,
                codeId = orderEntity.CodeID,
                localOrderNo = orderEntity.LocalOrderNo,
                cancelSource = cancelSource
            };

            CallResult result;
            if (isConfirm)
            {
                // The prompt names the account and the order number; string.Format with Trim turns
                // a null OrderNo into an empty string.
                string info = string.Format("您确定要对账户【{0}】下的【{1}】委托单进行快速撤单？", orderEntity.TradeId, string.Format("{0}", orderEntity.OrderNo).Trim());
                if (view.ShowConfirmDialog(info) != true)
                {
                    return;
                }
            }

            // The returned CallResult is checked once; a failure is reported in a message box with
            // the account, order number, error text and code, and is not retried.
            result = DataManager.Instance.TradeCenterClr.ReqCancelOrder(req);
            if (!result.Succcess)
            {
                var failMsg = string.Format("账户【{0}】撤单【{1}】失败【{2}】（{3}）", orderEntity.TradeId, string.Format("{0}", orderEntity.OrderNo).Trim(), result.errMsg, result.errCode);
                CyvaNix.Common.ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, failMsg);
            }
        }
        /// <summary>
        /// 数据源绑定
        /// </summary>
        protected void BindDataSource(List<OrderEntity> orderEntities)
        {
            // Adds all entities to OrderEntityList inside one BatchUpdate scope, then fills the
            // filtered list the same way and refreshes the view with the total count.
            using (OrderEntityList.BatchUpdate(true))
            {
                orderEntities.ForEach(it => OrderEntityList.Add(it));
            }
            //筛选列表
            LoadFilterOrderList(orderEntities);
            view?.RefreshUI(OrderEntityList.Count);
        }

        /// <summary>
        /// 数据源筛选处理
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="tradeAccounts"></param>
        /// <returns></returns>
        protected bool FilterHandler(OrderEntity orderEntity, List<TradeAccountEntity> tradeAccounts)
        {
            // Combines the chosen-account test with the ganged account list. For example, with
            // ChoseTradeAccount null and a list holding A and B, an order on C is rejected. With
            // ChoseTradeAccount set to A, only A passes and the list is ignored. With both null,
            // every order passes.
            bool bFilter = true;
            var filtResult = FilterByChoseTradeAccountInfo(orderEntity);
            if (filtResult == false) return false;

            if (filtResult == null && tradeAccounts != null)
            {
                bFilter = tradeAccounts.Any(o => o.TradeAccountIDEquals(orderEntity.TradeAccount));
                return bFilter;
            }

            return bFilter;
        }
        /// <summary>
        /// 按客户过滤
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <returns></returns>
        private bool? FilterByChoseTradeAccountInfo(OrderEntity orderEntity)
        {
            // Returns a three-valued result: null means no account is chosen, false a mismatch,
            // true a match.
            if (ChoseTradeAccount == null)
            {
                return null;
            }
            if (!ChoseTradeAccount.Equals((orderEntity.TradeAccount)))
            {
                return false;
            }
            return true;
        }
        #region 子类需要实现的方法
        /// <summary>
        /// CSV export is handled by the view; nothing happens without one.
        /// </summary>
        protected override void DataGridExportCSVFileCmdExecute(Object dataGridObj)
        {
            if (view != null)
            {
                view.ExportToCsvFile();
            }
        }
        #endregion
        #endregion

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Messages that arrive before InitOnLoad has finished are dropped, not queued.
            if (!inited)
                return;
            var lastReceiveGangedType = gangedMsg.GangedType;
            switch (lastReceiveGangedType)
            {
                
                // Only trade-account list changes are acted on, by passing the new accounts to the
                // FilterData hook.
                case GangedType.TradeAccountList:
                    {
                        FilterData(gangedMsg.TradeAccounts);
                        break;
                    }
                default: break;
            }

            
        }
    }
}
