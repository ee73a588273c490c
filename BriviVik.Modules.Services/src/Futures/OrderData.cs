/*
 * Keeps an in-memory book of futures orders: each incoming Order maps to one OrderEntity. That
 * entity is indexed by the Order itself and by its local order number, and is also held in an
 * observable collection. Batch adds and deletes update these stores, then raise OrderDataChanged
 * once with the changed entities. Trades reach their order only through the local-number index, so
 * a trade for an order not yet added, or already deleted, is logged and dropped.
 */
using System;
using CyvaNix.Log;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Modules.Entities;
using CyvaNix;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Services.Futures {
    public class OrderData {
        #region Field

        /// <summary>
        /// Keyed by the Order object itself, so whether an update finds an existing entry depends
        /// on how Order compares for equality.
        /// </summary>
        private ConcurrentDictionary<Order, OrderEntity> orderEntityDic = new ConcurrentDictionary<Order, OrderEntity>();
        /// <summary>
        /// Filled only when an entity is first inserted with a non-empty LocalOrderNo, and emptied
        /// by the delete paths.
        /// </summary>
        private ConcurrentDictionary<string, OrderEntity> orderNoEntityDic = new ConcurrentDictionary<string, OrderEntity>();
        private ConcurrentDictionary<OrderTradeEntity, OrderTradeEntity> orderTradeEntityDic = new ConcurrentDictionary<OrderTradeEntity, OrderTradeEntity>();

        /// <summary>
        /// Holds the same entity instances as orderEntityDic. An item is added on first insert and
        /// removed on delete, so in-place updates show without re-adding.
        /// </summary>
        public ObservableCollection<OrderEntity> OrderTradeCollection { get; set; } = new ObservableCollection<OrderEntity>();

        private object objLock = new object();

        /// <summary>
        /// Tape Place Order
        /// </summary>
        List<PlaceOrder> placeOrderList;
        #endregion

        #region Methods

        private void RemoveFromOrderCollection(OrderEntity orderEntity) {
            this.OrderTradeCollection.Remove(orderEntity);
        }

        private void AddOnOrderCollection(OrderEntity orderEntity) {
            this.OrderTradeCollection.Add(orderEntity);
        }

        /// <summary>
        /// Raised by the batch add and both delete paths. The args carry the changed entities in
        /// ChangedOEList.
        /// </summary>
        public event EventHandler<OrderDataArgs> OrderDataChanged = null;

        /// <summary>
        /// 获取订单列表
        /// </summary>
        public List<OrderEntity> GetOrderEntityList() {
            List<OrderEntity> list = new List<OrderEntity>();

            // ToList copies the concurrent values first, so the returned list is unaffected by
            // later adds or removes.
            foreach (OrderEntity item in orderEntityDic.Values.ToList()) {
                list.Add(item);
            }

            return list;
        }

        public void SetPlaceOrderList(List<PlaceOrder> poList) {
            placeOrderList = poList;
        }

        public void AddOrderBatch(IEnumerable<Order> orderList) {
            List<OrderEntity> changedOrderList = new List<OrderEntity>();
            foreach (var order in orderList) {
                // The trade user is looked up per order from the account's user id and is attached
                // on both the insert and the update paths.
                TradeUserEntity tradeUserEntity = TradeUserData.GetTradeUser(order.tradeAcc.userId);
                //这里用新创建的OrderEntity的原因是，要返回一个快照，以防止在IsTagFilter过滤中出现快照不一致的情况
                OrderEntity newOrderEntity = AddOrUpdateOrder(order, tradeUserEntity);
                changedOrderList.Add(newOrderEntity);
            }

            // Only the batch add raises this event. Action is not set here, unlike the delete
            // paths, which set Remove.
            if (OrderDataChanged != null) {
                OrderDataArgs arg = new OrderDataArgs {
                    ChangedOEList = changedOrderList,
                };
                OrderDataChanged(this, arg);
            }
        }

        /// <summary>
        /// 增加或更新订单
        /// 快照不是线程安全的操作类型，但是作为一个输入参数，是能保持在被激活方法调用前不被改变的，所以不会发生实时数据对快照的并发更改情况
        /// </summary>
        private OrderEntity AddOrUpdateOrder(Order order, TradeUserEntity tradeUser) {
            OrderEntity oldOrder;
            // An existing entity is updated in place. Because the collection holds that same
            // instance, it shows the new data without being re-added.
            if (orderEntityDic.TryGetValue(order, out oldOrder)) {
                oldOrder.UpdateOrder(order);
                oldOrder.TradeUser = tradeUser;
            } else {
                OrderEntity newOrder = new OrderEntity(order) {
                    TradeUser = tradeUser,
                    CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(order.codeId)
                };
                // If another thread inserted the same key after TryGetValue, the update delegate
                // replaces that entry with newOrder. The stored value is returned either way.
                oldOrder = orderEntityDic.AddOrUpdate(order, newOrder, (key, oldValue) => { return newOrder; });
                //订单表格增加
                AddOnOrderCollection(oldOrder);
                AddOrUpdateOrderNumberDic(oldOrder);
            }

            // The symbol name is copied from the stored entity, so the contract lookup runs only
            // when an order is first inserted.
            return new OrderEntity(order) {
                TradeUser = tradeUser,
                CodeSymbolName = oldOrder.CodeSymbolName
            };
        }

        /// <summary>
        /// 增加或更新成交到订单中
        /// </summary>
        public void AddOrUpdateTradeOnOrder(TradeEntity newTrade) {
            OrderEntity existOrder;
            // A trade is matched by its UserOrderLocalID against the local order numbers recorded
            // on insert.
            if (orderNoEntityDic.TryGetValue(newTrade.UserOrderLocalID, out existOrder)) {
                Order order = existOrder.GetOrder();
                if (order != null) {
                    existOrder.Status = order.status;
                }
                if (existOrder.Childs.Count == 0) {
                    existOrder.Childs.Add(newTrade);
                } else {
                    // Trades are deduplicated by Seq. A repeated Seq updates the existing trade
                    // instead of adding a second one.
                    TradeEntity oldTrade = existOrder.Childs.FirstOrDefault(c => c.Seq == newTrade.Seq);
                    if (oldTrade == null) {
                        existOrder.Childs.Add(newTrade);
                    } else {
                        // The old trade's slide is subtracted before it is replaced, so it is not
                        // counted twice. For example, totals of 2 and 6 from slide 2 × volume 3
                        // drop to 0 and 0, then a resend with slide 1 × volume 3 brings them to 1
                        // and 3.
                        if (oldTrade.SlideValue != null) {
                            existOrder.SlidePoint -= oldTrade.SlideValue.Value;
                            existOrder.SlidePointEx -= oldTrade.SlideValue.Value * oldTrade.TradeVolume;
                        }
                        oldTrade.SetTrade(newTrade.GetTrade());
                    }
                }
                if (newTrade.SlideValue != null) {
                    // When SlidePoint is still null, it is set directly rather than added to,
                    // because lifted nullable addition would keep it null.
                    if (existOrder.SlidePoint != null) {
                        existOrder.SlidePoint += newTrade.SlideValue.Value;
                        existOrder.SlidePointEx += newTrade.SlideValue.Value * newTrade.TradeVolume;
                    } else {
                        existOrder.SlidePoint = newTrade.SlideValue.Value;
                        existOrder.SlidePointEx = newTrade.SlideValue.Value * newTrade.TradeVolume;
                    }
                }
            } else {
                Logger.Warn(string.Format("AddOrUpdateOrderTrade: NoOrder, Code:{0}, Index;{1}, OrderSysID:{2}, TradeId:{3}, TradeNo:{4}, UserOrderLocalID:{5}, Price:{6}, TradePrice:{7}, Volume:{8},  TradeVolume:{9}",
                    newTrade.Code, newTrade.Index, newTrade.OrderSysID, newTrade.TradeId, newTrade.TradeNo, newTrade.UserOrderLocalID,
                    newTrade.Price, newTrade.TradePrice, newTrade.Volume, newTrade.TradeVolume));
            }
        }

        /// <summary>
        /// 增加或更新本地委托号和订单实体的字典
        /// </summary>
        private void AddOrUpdateOrderNumberDic(OrderEntity orderEntity) {
            // Entities with no local number cannot be reached by trades, so they are skipped.
            if (orderEntity == null || string.IsNullOrEmpty(orderEntity.LocalOrderNo)) return;

            // The first entity stored under a number keeps that slot, and later entities with the
            // same number are not indexed.
            if (!orderNoEntityDic.ContainsKey(orderEntity.LocalOrderNo)) {
                orderNoEntityDic[orderEntity.LocalOrderNo] = orderEntity;
            }
        }

        /// <summary>
        /// 根据本地委托号获取订单实体
        /// </summary>
        public OrderEntity GetOrderEntity(string localOrderNo) {
            // Returns null when the number is unknown. A null localOrderNo makes TryGetValue throw
            // ArgumentNullException.
            OrderEntity oe = null;
            OrderEntity existOrder;
            if (orderNoEntityDic.TryGetValue(localOrderNo, out existOrder)) {
                oe = existOrder;
            }
            return oe;
        }

        /// <summary>
        /// Set Tag In Place Order
        /// </summary>
        /// <param name="orderEntity"></param>
        void TagPlaceOrder(OrderEntity orderEntity) {
            // A null or empty list leaves IsTag untouched. The first matching clientOrderFlag sets
            // it, and the loop stops there.
            if (placeOrderList == null || placeOrderList.Count <= 0) return;

            foreach (var po in placeOrderList) {
                if (po.clientOrderFlag == orderEntity.ClientOrderFlag) {
                    orderEntity.IsTag = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        public void DeleteOrder(Order order) {
            OrderEntity removeOld;
            // The number index is cleared using the incoming order's number, even when the order
            // itself turns out to be absent.
            if (order.localOrderNo != null) orderNoEntityDic.TryRemove(order.localOrderNo, out removeOld);
            OrderEntity oldOeItem;
            // An order not in the book ends the call, and no event is raised.
            if (!orderEntityDic.TryRemove(order, out oldOeItem)) return;

            // The flag marks the removed instance so that anyone still holding it, including the
            // event receivers, can tell it was deleted.
            oldOeItem.IsNeedDelete = true;

            RemoveFromOrderCollection(oldOeItem);

            if (OrderDataChanged != null) {
                OrderDataArgs arg = new OrderDataArgs {
                    Action = DataCollectionChangedAction.Remove,
                    ChangedOEList = new List<OrderEntity> { oldOeItem }
                };
                OrderDataChanged(this, arg);
            }
        }

        /// <summary>
        /// 批量删除订单
        /// </summary>
        public void DeleteOrder(IEnumerable<Order> orderList) {
            List<OrderEntity> changedOEList = new List<OrderEntity>();
            foreach (Order order in orderList) {
                OrderEntity oldOeItem;
                if (orderEntityDic.TryRemove(order, out oldOeItem)) {
                    oldOeItem.IsNeedDelete = true;
                    OrderEntity removeOld;
                    // This batch path clears the index with the stored entity's number, where the
                    // single delete uses the incoming order's number.
                    orderNoEntityDic.TryRemove(oldOeItem.LocalOrderNo, out removeOld);
                    changedOEList.Add(oldOeItem);
                }
            }
            // Scanning backwards lets RemoveAt drop every flagged item in one pass without
            // shifting the items still to be visited.
            for (int i = this.OrderTradeCollection.Count - 1; i >= 0; i--) {
                if (this.OrderTradeCollection[i].IsNeedDelete) {
                    this.OrderTradeCollection.RemoveAt(i);
                }
            }

            // The event fires even when none of the given orders were found, with an empty
            // ChangedOEList.
            if (OrderDataChanged != null) {
                OrderDataArgs arg = new OrderDataArgs {
                    Action = DataCollectionChangedAction.Remove,
                    ChangedOEList = changedOEList
                };
                OrderDataChanged(this, arg);
            }
        }

        public List<Order> GetOrderList(NativeInterLoginId loginId) {
            List<Order> list = new List<Order>();
            //此方法为命令线程调用，此转型方法不会导致失败
            foreach (var item in orderEntityDic.Keys.ToList()) {
                // Orders are kept when their account user id equals loginId, and the matching
                // Order keys themselves are returned.
                if (item.tradeAcc.userId.Equals(loginId)) {
                    list.Add(item);
                }
            }

            return list;
        }

        public IEnumerable<OrderTradeEntity> GetOrderTradeEntityCaches() {
            // ToList returns a copy of the current values, so callers can enumerate it while the
            // dictionary changes.
            return orderTradeEntityDic.Values.ToList() as IEnumerable<OrderTradeEntity>;
        }
        #endregion
    }
}
