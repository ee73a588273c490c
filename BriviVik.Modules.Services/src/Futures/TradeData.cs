/*
 * Stores trades in a concurrent dictionary keyed by Trade, plus a secondary index from user order
 * local id to the most recent trade for that order. AddTadeBatch either refreshes an existing
 * entity or inserts the new one with a sequence number, attaches its trade user and tells
 * OrderData about it, then updates the index and raises one TradeDataChanged for the whole batch.
 * Deletions remove from both maps and raise a Remove event. GetTradeListEx groups the current
 * trades by account and returns those belonging to the requested accounts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 只包含期货、证券账户成交。不包含权限账户成交。2018年2月23日
    /// </summary>
    public class TradeData
    {
        public event EventHandler<TradeDataArgs> TradeDataChanged;

        /// <summary>
        /// Primary store; the Trade value is the key and its entity the value shown in lists.
        /// </summary>
        ConcurrentDictionary<Trade, TradeEntity> tradeEntityDic = new ConcurrentDictionary<Trade, TradeEntity>();
        /// <summary>
        /// Index by UserOrderLocalID holding the trade with the latest TradeTime seen for that
        /// order.
        /// </summary>
        ConcurrentDictionary<string, TradeEntity> orderNoEntityDic = new ConcurrentDictionary<string, TradeEntity>();

        public List<TradeEntity> GetTradeEntityList()
        {
            return tradeEntityDic.Values.ToList();
        }

        /// <summary>
        /// Starts at 0 and is post-incremented only for newly inserted trades, so the first gets
        /// Seq 0, the next 1.
        /// </summary>
        private int TradeSeq
        {
            get;
            set;
        }

        public void AddTadeBatch(IEnumerable<TradeEntity> tradeList)
        {
            var changed = new List<TradeEntity>();
            foreach (var tradeEntity in tradeList)
            {
                var trade = tradeEntity.GetTrade();

                TradeEntity te;
                // For a known trade the stored entity is kept and refreshed; the incoming entity
                // is dropped and Seq stays unchanged.
                if (tradeEntityDic.TryGetValue(trade, out te))
                {
                    te.SetTrade(trade); // 乾隆 U380 重启后重新生成TradeAccout\TradeUser
                }
                else
                {
                    tradeEntity.Seq = TradeSeq++;
                    // The update delegate returns the incoming entity in any case.
                    te = tradeEntityDic.AddOrUpdate(trade, tradeEntity, (key, oldValue) => {
                        return tradeEntity;
                    });
                    te.TradeUser = TradeUserData.GetTradeUser(te.TradeAccount.userId); // 在UpdateOrderTradeData前须更新TradeUser
                    DataManager.Instance.DataCenter.OrderData.AddOrUpdateTradeOnOrder(te);  // ★★ 添加成交在报单上的临时标识。假如用户报单时没有收到推送值
                }
                this.AddOrUpdateOrderNumberDic(te); // 保存唯一报单的成交主推值
                // Both refreshed and new entries are reported; with a handler attached, even an
                // empty batch raises the event with an empty list.
                changed.Add(te);
            }

            if (null != TradeDataChanged)
            {
                TradeDataArgs e = new TradeDataArgs();
                e.ChangedTEList = changed;
                TradeDataChanged(this, e);
            }
        }

        private void AddOrUpdateOrderNumberDic(TradeEntity tradeEntity)
        {
            // Trades without a local order id are never indexed.
            if (null == tradeEntity || string.IsNullOrEmpty(tradeEntity.UserOrderLocalID))
            {
                return;
            }
            if (this.orderNoEntityDic.ContainsKey(tradeEntity.UserOrderLocalID))
            {
                // Equal times also replace, so among same-time trades the last one added wins.
                if (this.orderNoEntityDic[tradeEntity.UserOrderLocalID].TradeTime <= tradeEntity.TradeTime) // 总取最近的主推值（最新的主推值应该是更改后的授权成交属性）；
                {
                    this.orderNoEntityDic[tradeEntity.UserOrderLocalID] = tradeEntity;
                }
            }
            else
            {
                this.orderNoEntityDic[tradeEntity.UserOrderLocalID] = tradeEntity;
            }
        }

        /// <summary>
        /// 匹配报单与成交时，获取报单号对应的成交（保证成交交易员有效）
        /// </summary>
        public TradeEntity GetTradeEntity(string localOrderNo)
        {
            TradeEntity retTradeEntity = null;
            // Returns null when absent; a null key makes ConcurrentDictionary throw
            // ArgumentNullException.
            this.orderNoEntityDic.TryGetValue(localOrderNo, out retTradeEntity);
            return retTradeEntity;
        }

        public List<Trade> GetTradeByUserId(NativeInterLoginId loginId)
        {
            var list = new List<Trade>();
            foreach (var key in tradeEntityDic.Keys)
            {
                if (key.tradeAcc.userId.Equals(loginId))
                {
                    list.Add(key);
                }
            }

            return list;
        }
        
        public void DeleteTrade(Trade trade)
        {
            TradeEntity v = null;
            // The index entry under that local order id is removed whatever trade it currently
            // points to.
            if (tradeEntityDic.TryRemove(trade, out v) && !string.IsNullOrEmpty(v.UserOrderLocalID))
            {
                TradeEntity tradeData;
                orderNoEntityDic.TryRemove(v.UserOrderLocalID, out tradeData);
            }

            // No event when the trade was not stored.
            if (TradeDataChanged != null && null != v)
            {
                TradeDataArgs e = new TradeDataArgs();
                e.Action = DataCollectionChangedAction.Remove;
                e.ChangedTEList = new List<TradeEntity>() { v };
                TradeDataChanged(this, e);
            }
        }

        public void DeleteTrade(IEnumerable<Trade> tradeList)
        {
            TradeEntity v = null;
            var changed = new List<TradeEntity>();
            foreach (var trade in tradeList)
            {
                if (tradeEntityDic.TryRemove(trade, out v))
                {
                    TradeEntity tradeData;
                    if (!string.IsNullOrEmpty(v.UserOrderLocalID))
                    {
                        orderNoEntityDic.TryRemove(v.UserOrderLocalID, out tradeData);
                    }
                    changed.Add(v);
                }
            }


            // A single event for the batch, raised only if at least one trade was actually
            // removed.
            if (TradeDataChanged != null && changed.Count > 0)
            {
                TradeDataArgs e = new TradeDataArgs();
                e.Action = DataCollectionChangedAction.Remove;
                e.ChangedTEList = changed;
                TradeDataChanged(this, e);
            }
        }


        public IEnumerable<TradeEntity> GetTradeList(IEnumerable<NativeTradeAccountID> tradeAccs)
        {
            return GetTradeListEx(tradeAccs, InvokeMode.Client);
        }

        internal IEnumerable<TradeEntity> GetTradeListEx(IEnumerable<torsafen.NativeTradeAccountID> tradeAccs_, InvokeMode invokeMode)
        {
            List<TradeEntity> list = new List<TradeEntity>();

            // A null account list yields an empty result.
            if (tradeAccs_ == null) return list;

            // 按账户进行分组
            var tempDic = tradeEntityDic.Keys.GroupBy(x => x.tradeAcc).ToDictionary(x => x.Key, x => x.ToArray());
            var tradeAccs = tradeAccs_.ToList(); // 对 NativeTradeAccountID 无法进行深拷贝
            // Walking backwards keeps RemoveAt(i) from shifting entries not yet visited.
            for (int i = tradeAccs.Count - 1; i >= 0; --i)
            {
                var account = tradeAccs[i];

                // 必须采用这个函数来获取 // 作用：保证成交列表界面，只要对应交易员在线，那么就会显示成交
                Trade[] values;
                // Accounts with no trades add nothing to the result.
                if (!tempDic.TryGetValue(account, out values))
                {
                    if (TradeUserDataExtensions.IsOnline_Safe_HasCapital(account))
                    {
                        tradeAccs.RemoveAt(i);
                    }
                    continue; // ★ 对于离线交易员，没有成交
                }

                // 有成交的全部先删掉
                foreach (Trade trade in values)
                {
                    TradeEntity te = null;
                    // A key from the snapshot may have been deleted since; such trades are logged
                    // as a warning and skipped.
                    if (tradeEntityDic.TryGetValue(trade, out te))
                    {
                        list.Add(te);
                    }
                    else // 经常验证数据的存在性，以防其它地方引起数据不一致
                    {
                        CyvaNix.Log.Logger.Warn("GetTradeListEx：发现潜在的数据丢失！");
                    }
                }

                tradeAccs.RemoveAt(i);
            }

            return list;
        }
    }
}
