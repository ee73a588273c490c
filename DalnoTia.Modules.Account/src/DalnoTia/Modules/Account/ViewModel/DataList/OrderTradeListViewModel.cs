/*
 * Drives a combined order-and-trade grid: it turns order and trade updates into OrderTradeEntity
 * rows, keeps them in the keyed OrderTradeEntityList cache, and offers commands that cancel orders
 * through the trade center. Every change to that list is registered as an action on a refresh
 * scope from CreateRefreshScope rather than applied directly. TryGetCache looks rows up by key, so
 * a later update modifies the existing row instead of adding a second one. ReserveByAccountFilter
 * keeps or drops each row by comparing its account with the ganged message's accounts plus
 * ChoseTradeAccount. Trade rows are linked to their order row through ParentID, matched by
 * LocalOrderNo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public partial class OrderTradeListViewModel : BaseGangedViewModel
    {
        #region 事件

        /// <summary>
        /// Each command field below starts null and is created on the first read of its property;
        /// later reads return the same instance.
        /// </summary>
        private DelegateCommand<OrderEntity> cancelOrderCmdByOrder;
        private DelegateCommand<List<OrderEntity>> directCancelOrderListCmd;

        private DelegateCommand<NativeCodeID> selectedCodeIDCmd;
        private DelegateCommand<OrderTradeEntity> cancelOrderCmd;
        private DelegateCommand cancelAllOrderCmd;
        private DelegateCommand<OrderTradeEntity> selectOrderTradeCmd;

        /// <summary>
        /// 快速撤单命令
        /// </summary>
        public DelegateCommand<OrderEntity> CancelOrderCmdByOrder
        {
            get
            {
                return cancelOrderCmdByOrder ??
                       (cancelOrderCmdByOrder = new DelegateCommand<OrderEntity>(CancelOrderCmdByOrderExecute));
            }
        }

        /// <summary>
        /// 直接撤单命令
        /// </summary>
        public DelegateCommand<List<OrderEntity>> DirectCancelOrderListCmd
        {
            get
            {
                return directCancelOrderListCmd ??
                       (directCancelOrderListCmd = new DelegateCommand<List<OrderEntity>>(DirectCancelOrderListCmdExecute));
            }
        }

        /// <summary>
        /// 选择商品ID命令
        /// </summary>
        public DelegateCommand<NativeCodeID> SelectedCodeIDCmd
        {
            get
            {
                return selectedCodeIDCmd ??
                       (selectedCodeIDCmd = new DelegateCommand<NativeCodeID>(SelectedCodeIDCmdExecute));
            }
        }

        /// <summary>
        /// 快速撤单命令方法
        /// </summary>
        /// <param name="orderTradeEntity"></param>
        private void CancelOrderCmdByOrderExecute(OrderEntity orderTradeEntity)
        {
            // Quick cancel of a single order: the user is asked first, and the request carries the
            // single-cancel source label.
            CancelOrder(orderTradeEntity, "撤单", true);
        }

        /// <summary>
        /// 撤销委托
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="cancelSource"></param>
        /// <param name="isConfirm">是否撤单确认</param>
        private void CancelOrder(OrderEntity orderEntity, string cancelSource, bool isConfirm = false)
        {
            // 条件检查
            if (orderEntity == null || orderEntity.GetOrder() == null)
                return;
            // The request is not sent when CommonHelper.CheckOrderIsCanCancel returns true for the
            // current status; every other status goes on to build a request.
            if (CommonHelper.CheckOrderIsCanCancel(orderEntity.Status))
                return;

            // 撤单
            var cancelOrder = new CancelOrder()
            {
                tradeAcc = orderEntity.TradeAccount,
                codeId = orderEntity.CodeID,
                localOrderNo = orderEntity.LocalOrderNo,
                cancelSource = cancelSource
            };

            // Confirmation is shown only when isConfirm is set; batch callers pass false because
            // they have already asked once for the whole batch.
            if (isConfirm)
            {
                // 弹出撤单提示
                string strConfirmCancel = string.Format("您确定要对账户【{0}】下的【{1}】委托单进行快速撤单？",
                                                       orderEntity.TradeId,
                                                       string.Format("{0}", orderEntity.OrderNo).Trim());
                // ShowConfirmDialog is compared with true, so both a false answer and a null
                // result abort the cancel.
                if (view.ShowConfirmDialog(strConfirmCancel) != true)
                    return;
            }

            // 发送撤单
            CallResult result = DataManager.Instance.TradeCenterClr.ReqCancelOrder(cancelOrder);
            // 撤单请求发送失败
            if (!result.Succcess)
            {
                // Only a failed send is reported; a successful call shows nothing here. The
                // message carries the trade id, the trimmed order number, the error text and the
                // error code.
                string strMsg = string.Format("账户【{0}】撤单【{1}】失败【{2}】（{3}）",
                                               orderEntity.TradeId,
                                               string.Format("{0}", orderEntity.OrderNo).Trim(),
                                               result.errMsg,
                                               result.errCode
                                               );
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Error, strMsg);
            }
        }

        /// <summary>
        /// 直接撤单命令方法
        /// </summary>
        /// <param name="orderlist"></param>
        private void DirectCancelOrderListCmdExecute(List<OrderEntity> orderlist)
        {
            //弹出撤单提示           
            if (orderlist.Count > 0)
            {
                // One confirmation covers the whole list; an empty list does nothing and shows no
                // dialog.
                string strConfirmCancel = "您确定要撤消所有显示没有成交的委托单？";
                if (view.ShowConfirmDialog(strConfirmCancel) != true)
                    return;

                foreach (var order in orderlist)
                {
                    // Each order is cancelled without a second prompt and with the batch source
                    // label; orders that fail the null or status checks in CancelOrder are skipped
                    // without notice, and each failed send raises its own error message.
                    CancelOrder(order, "全撤", false);
                }
            }
        }

        /// <summary>
        /// Same batch flow as DirectCancelOrderListCmdExecute, but over every entry of
        /// OrderCollection instead of a passed-in list.
        /// </summary>
        private void DirectCancelAllOrderCmdByOrderExecute()
        {
            //弹出撤单提示           
            if (OrderCollection.Count > 0)
            {
                string strConfirmCancel = "您确定要撤消所有委托单？";
                if (view.ShowConfirmDialog(strConfirmCancel) != true)
                    return;
                // ToList takes a snapshot, so the loop is not disturbed if OrderCollection changes
                // while the cancels are being sent.
                foreach (var order in OrderCollection.ToList())
                {
                    CancelOrder(order, "全撤", false);
                }
            }
        }

        /// <summary>
        /// 选择商品ID命令方法
        /// </summary>
        /// <param name="codeID"></param>
        private void SelectedCodeIDCmdExecute(NativeCodeID codeID)
        {
            // Forwards the chosen code unchanged to SendCodeId.
            SendCodeId(codeID);
        }

        #region IOrderTradeListViewModel 方法

        /// <summary>
        /// 账户过滤框选择更改
        /// </summary>
        public void RaiseAccountFilterChanged()
        {
            var msg = GetGangedMsg();

            var tradeAccountlist = new List<TradeAccountEntity>();

            // A ganged message with null TradeAccounts means no account restriction, so the filter
            // gets every account the data center lists; otherwise it gets the accounts read from
            // the message.
            if (msg.TradeAccounts == null)
                tradeAccountlist.AddRange(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());
            else
                tradeAccountlist.AddRange(msg.ReadTradeAccountList());

            RaiseAccountFilterChanged(tradeAccountlist);
        }

        public void RaiseAccountFilterChanged(List<TradeAccountEntity> tradeAccountList)
        {
            // Does nothing when no view is attached.
            view?.RaiseAccountFilterChanged(tradeAccountList);
        }
        #endregion


        /// <summary>
        /// 快速撤单命令
        /// </summary>
        public DelegateCommand<OrderTradeEntity> CancelOrderCmd
        {
            get
            {
                return cancelOrderCmd ?? (cancelOrderCmd = new DelegateCommand<OrderTradeEntity>(CancelOrderCmdExecute));
            }
        }
        /// <summary>
        /// 撤销全部委托命令
        /// </summary>
        public DelegateCommand CancelAllOrderCmd
        {
            get { return cancelAllOrderCmd ?? (cancelAllOrderCmd = new DelegateCommand(CancelAllOrderCmdExecute)); }
        }
        /// <summary>
        /// 选择订单命令
        /// </summary>
        public DelegateCommand<OrderTradeEntity> SelectOrderTradeCmd
        {
            get
            {
                return selectOrderTradeCmd ??
                       (selectOrderTradeCmd = new DelegateCommand<OrderTradeEntity>(SelectOrderTradeCmdExecute));
            }
        }
        /// <summary>
        /// 快速撤单命令方法
        /// </summary>
        /// <param name="orderTradeEntity"></param>
        private void CancelOrderCmdExecute(OrderTradeEntity orderTradeEntity)
        {
            // Row-level quick cancel: asks first, then sends.
            CancelOrder(orderTradeEntity, true);
        }

        /// <summary>
        /// Same checks, confirmation and error reporting as the OrderEntity overload, but it starts
        /// from a grid row, unwraps its order with GetOrderEntity, and leaves cancelSource unset on
        /// the request.
        /// </summary>
        private void CancelOrder(OrderTradeEntity orderTradeEntity, bool isConfirm = false)
        {
            // The null-conditional call stops a null row from throwing here; the check below then
            // returns.
            var orderEntity = orderTradeEntity?.GetOrderEntity();
            // 条件检查
            if (orderTradeEntity == null || orderEntity == null || orderEntity.GetOrder() == null)
                return;
            if (CommonHelper.CheckOrderIsCanCancel(orderEntity.Status))
                return;

            // 撤单
            var cancelOrder = new CancelOrder()
            {
                tradeAcc = orderEntity.TradeAccount,
                codeId = orderEntity.CodeID,
                localOrderNo = orderEntity.LocalOrderNo
            };

            if (isConfirm)
            {
                // 弹出撤单提示
                string strConfirmCancel = string.Format("您确定要对账户【{0}】下的【{1}】委托单进行快速撤单？",
                                                       orderEntity.TradeId,
                                                       string.Format("{0}", orderEntity.OrderNo).Trim());
                if (view.ShowConfirmDialog(strConfirmCancel) != true)
                    return;
            }

            // 发送撤单
            CallResult result = DataManager.Instance.TradeCenterClr.ReqCancelOrder(cancelOrder);
            // 撤单请求发送失败
            if (!result.Succcess)
            {
                string strMsg = string.Format("账户【{0}】撤单【{1}】失败【{2}】（{3}）",
                                               orderEntity.TradeId,
                                               string.Format("{0}", orderEntity.OrderNo).Trim(),
                                               result.errMsg,
                                               result.errCode
                                               );
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Error, strMsg);
            }
        }


        /// <summary>
        /// Cancels nothing itself: it only asks the view to show its cancel-all prompt, and does
        /// nothing without a view.
        /// </summary>
        private void CancelAllOrderCmdExecute()
        {
            //弹出撤单提示
            view?.ShowCancelAllOrder();
        }

        /// <summary>
        /// 选择订单命令方法
        /// </summary>
        /// <param name="orderEntity"></param>
        private void SelectOrderTradeCmdExecute(OrderTradeEntity orderEntity)
        {
            // A null row is ignored; otherwise its code is passed to SendCodeId.
            if (null == orderEntity)
                return;

            SendCodeId(orderEntity.CodeID);
        }

        public void RefreshOrderData(IEnumerable<OrderEntity> oeList, bool isRemove)
        {
            // Updates that arrive after cleanup are dropped.
            if (IsCleaned)
                return;
            // Each order is wrapped in a new OrderTradeEntity. The wrapper is used as a lookup
            // key, so when a cached row exists, that row is updated rather than this copy.
            OrderTradeEntity[] oteList = oeList.Select(x => new OrderTradeEntity(x)).ToArray();
            RefreshDataCore(oteList, isRemove);
        }

        /// <summary>
        /// Shared merge step for order and trade updates. Every change is an action on one refresh
        /// scope, and the using block disposes that scope on both exits, including the early return
        /// of the remove path.
        /// </summary>
        private void RefreshDataCore(IEnumerable<OrderTradeEntity> datas,bool isRemove)
        {
            using (var scope = CreateRefreshScope())
            {
                //移除的数据
                if (isRemove)
                {
                    // Removal needs no account check: each incoming row is removed from the list
                    // through the scope.
                    foreach (var item in datas)
                    {
                        scope.Add(list => list.Remove(item));
                    }
                    return;
                }

                //缓存监控的账户
                List<TradeAccountEntity> tradeAccounts = GetGangedMsg().TradeAccounts;
                // tradeAccounts is read once per batch. Unlike RaiseAccountFilterChanged, a null
                // list is not widened to all accounts here, so with null TradeAccounts only rows
                // of ChoseTradeAccount pass the filter.
                foreach (var item in datas)
                {
                    //监控的账户
                    if (ReserveByAccountFilter(item, tradeAccounts))
                    {
                        OrderTradeEntity cache;

                        //存在缓存
                        if (TryGetCache(item,out cache))
                        {
                            // An existing row is updated in place with the part matching the
                            // incoming kind: order data through SetOrder, trade data through
                            // SetTrade.
                            if (item.IsOrder)
                            {
                                scope.Add(_ => cache.SetOrder(item.GetOrderEntity()));
                            }
                            else
                            {
                                scope.Add(_ => cache.SetTrade(item.GetTradeEntity()));
                            }
                        }
                        else
                        {
                            // A new row is added as is, and cache is pointed at it, so the
                            // status-text action below works on the same object in both branches.
                            scope.Add(list => list.Add(item));
                            cache = item;
                        }
                        // cache is declared inside the loop, so each lambda captures its own row.
                        // This action is registered after the update action, and derives the text
                        // from the row's Status.
                        scope.Add(_ => {
                            //缓存的状态文本
                            cache.StatusText = CommonHelper.GetOrderStatusText(cache.Status);
                        });
                    }
                    else
                    {
                        // A row whose account fails the filter is removed from the list rather
                        // than just skipped.
                        scope.Add(list => list.Remove(item));
                    }
                }
            }
        }

        /// <summary>
        /// 收到成交回报
        /// </summary>
        /// <param name="teList"></param>
        /// <param name="isRemove"></param>
        public void RefreshTradeData(IEnumerable<TradeEntity> teList, bool isRemove)
        {
            if (IsCleaned)
                return;
            // Trades go through the same merge as orders first; the parent linking below runs
            // afterwards in its own scope, once RefreshDataCore has returned.
            var otes = teList.Select(x => new OrderTradeEntity(x)).ToArray();

            RefreshDataCore(otes,isRemove);

            // Linking is skipped for removals.
            if (!isRemove)
            {
                using (var scope = CreateRefreshScope())
                {
                    //缓存的订单
                    foreach (var ote in otes)
                    {
                        OrderTradeEntity cachesTrade;
                        // The trade's order is fetched from the data center by LocalOrderNo and
                        // mapped to its cached row. Linking needs both that order row and the
                        // trade row to be in the list. An order row whose TradeTime is earlier
                        // than the trade's takes the trade's time; a later or equal one is left
                        // alone. ParentID is set in both cases.
                        var order = DataManager.Instance.DataCenter.OrderData.GetOrderEntity(ote.LocalOrderNo);
                        var cachedOrder = GetCache(order);
                        if (cachedOrder != null
                            && TryGetCache(ote, out cachesTrade))
                        {
                            // 如果tradeOTE.TradeTime > cachedOTE.TradeTime, 刷新缓存成交时间
                            if (cachesTrade.TradeTime > cachedOrder.TradeTime)
                                scope.Add(_ => cachedOrder.TradeTime = cachesTrade.TradeTime);
                            //在更新订单缓存后，设置成交缓存的父级ID
                            scope.Add(_ => cachesTrade.ParentID = cachedOrder.UID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list for the current account filter from the data center's full
        /// OrderTradeEntity cache. Rows already in the list are kept as they are, missing entries
        /// are added as fresh rows, and rows outside the filtered set are removed. Finally the view
        /// is told that its data source changed.
        /// </summary>
        private void FilterData()
        {
            var msg = GetGangedMsg();

            // 根据账户过滤
            List<OrderTradeEntity> allOTEList = DataManager.Instance.DataCenter.OrderData.GetOrderTradeEntityCaches()
                                    .Where(x => ReserveByAccountFilter(x, msg.TradeAccounts)).ToList();

            // caches collects the existing list rows that survive the filter; newDatas holds
            // copies of entries not yet in the list, each built from its underlying order or trade
            // entity.
            HashSet<OrderTradeEntity> caches = new HashSet<OrderTradeEntity>();
            List<OrderTradeEntity> newDatas = new List<OrderTradeEntity>();
            foreach (var item in allOTEList)
            {
                OrderTradeEntity orderTradeEntity;
                if (TryGetCache(item, out orderTradeEntity))
                {
                    caches.Add(orderTradeEntity);
                }
                else
                {
                    newDatas.Add(item.IsOrder ? new OrderTradeEntity(item.GetOrderEntity()) : new OrderTradeEntity(item.GetTradeEntity()));
                }
            }

            //对比缓存KeyBindingList<OrderTradeEntity>
            using (var scope = CreateRefreshScope())
            {
                //缓存不存在，但却有数据
                if (caches.Count == 0)
                {
                    // No surviving rows means every current row is stale, so the whole list is
                    // cleared in one action.
                    if (OrderTradeEntityList.Count > 0)
                        scope.Add(list => list.Clear());
                }
                //删除大于缓存的
                else if (OrderTradeEntityList.Count > caches.Count)
                {
                    // Removal runs only when the list holds more rows than survived; with equal
                    // counts nothing is removed. ToList collects the rows first, so enumeration is
                    // finished before any removal is queued.
                    foreach (var item in OrderTradeEntityList.Where(x => !caches.Contains(x)).ToList())
                    {
                        scope.Add(list => list.Remove(item));
                    }
                }

                //追平添加
                if (newDatas.Count > 0)
                {
                    //生成KeyValuePair，用于更新成交的父级ID
                    var kvList = newDatas.Where(x => x.IsOrder).ToDictionary(x => x.LocalOrderNo);

                    //添加数据源
                    foreach (var item in newDatas)
                    {
                        // A new trade's ParentID is the UID of the new order row with the same
                        // LocalOrderNo. If that order was already in the list, and so not in
                        // newDatas, or is absent, the trade gets Guid.Empty. The lookup dictionary
                        // comes from ToDictionary, which throws if two new orders share a
                        // LocalOrderNo.
                        if (!item.IsOrder)
                        {
                            //填充父级ID
                            OrderTradeEntity y;
                            item.ParentID = kvList.TryGetValue(item.LocalOrderNo, out y) ? y.UID : Guid.Empty;
                        }
                        else
                        {
                            //查找委托对应的成交
                            TradeEntity trade = DataManager.Instance.DataCenter.TradeData.GetTradeEntity(item.LocalOrderNo);
                            if (trade != null)
                            {
                                // A new order row takes the time of the trade the data center
                                // returns for its LocalOrderNo; without such a trade, TradeTime is
                                // left unchanged.
                                item.TradeTime = trade.TradeTime;
                            }
                        }

                        // Status text is set directly before the add here, whereas the refresh
                        // path registers it as a scope action.
                        item.StatusText = CommonHelper.GetOrderStatusText(item.Status);
                        scope.Add(list => list.Add(item));
                    }
                }
            }

            //刷新经过过滤器后的流数据源
            view.RaiseDataSourceChanged();
        }

        /// <summary>
        /// Keeps a row when its TradeAccount equals one of the filter accounts or
        /// ChoseTradeAccount. The local function builds a fresh account list on every call.
        /// Example: tradeAccounts null and ChoseTradeAccount null give an empty list, so every row
        /// is rejected.
        /// </summary>
        private bool ReserveByAccountFilter(OrderTradeEntity orderTradeEntity,IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            //可选择的账号
            IEnumerable<NativeTradeAccountID> choseAccount()
            {
                List<NativeTradeAccountID> accounts = new List<NativeTradeAccountID>();
                if (tradeAccounts != null)
                {
                    accounts.AddRange(tradeAccounts.Select(x => x.GetTradeAccount()));
                }
                if (ChoseTradeAccount != null)
                {
                    //添加临时选中的账户信息，在撤单并且还未更新当前账户时
                    accounts.Add(ChoseTradeAccount);
                }
                return accounts;
            }

            return choseAccount().Any(x => x.Equals(orderTradeEntity.TradeAccount));
        }

        /// <summary>
        /// Set in the constructor to the data center's OrderTradeCollection; the
        /// cancel-all-by-order method cancels whatever it holds.
        /// </summary>
        public ObservableCollection<OrderEntity> OrderCollection { get; set; }

        /// <summary>
        /// 构造一个刷新作用域
        /// </summary>
        /// <returns></returns>
        private RefreshScope<KeyBindingList<OrderTradeEntity>, OrderTradeEntity> CreateRefreshScope()
        {
            // Every scope wraps OrderTradeEntityList, so every list change in this class goes
            // through it.
            return OrderTradeEntityList.CreateRefreshScope();
        }

        private bool TryGetCache(OrderTradeEntity e,out OrderTradeEntity cache)
        {
            // Lookup goes through OrderTradeEntityList's TryGetValue, which lets a freshly built
            // wrapper find the cached row it corresponds to.
            return OrderTradeEntityList.TryGetValue(e, out cache);
        }

        private OrderTradeEntity GetCache(OrderEntity order)
        {
            if (order == null)
                return null;
            // A throwaway row built from the order serves only as the lookup key; a null order or
            // a miss returns null, and a hit returns the cached row.
            OrderTradeEntity target = new OrderTradeEntity(order);
            if (!OrderTradeEntityList.TryGetValue(target, out target))
                return null;
            return target;
        }

        private void DebugBeginTest()
        {

        }

        private void DebugEndTest()
        {
        }

        /// <summary>
        /// 选择的账户信息
        /// </summary>
        public NativeTradeAccountID ChoseTradeAccount;

        public TBTradeRegion TradeRegion { get; set; }

        private EDisplayType displayType;
        //委托成交显示类型
        public EDisplayType DisplayType
        {
            get { return displayType; }
            set
            {
                displayType = value;
                RaisePropertyChanged("DisplayType");
                // The value is written back to the global trade settings only when it differs, so
                // reapplying the saved value leaves the settings untouched.
                if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
                    SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
            }
        }

        public bool IsHistory
        {
            get { return false; }
        }

        /// <summary>
        /// KeyBindingList<OrderTradeEntity> 缓存对象
        /// </summary>
        public KeyBindingList<OrderTradeEntity> OrderTradeEntityList { get; } = new KeyBindingList<OrderTradeEntity>();

        public TBTradeCompement TradeCompement { get; set; } = TBTradeCompement.OrderTrade;
        #endregion
    }
}
