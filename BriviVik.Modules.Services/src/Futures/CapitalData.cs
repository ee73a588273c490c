/*
 * Keeps a concurrent cache of capital entries keyed by trade account ID, and raises
 * CapitalDataChanged after each add or delete. Add methods update an existing CapitalEntity in
 * place or wrap the Capital in a new one, then store it with AddOrUpdate. Delete methods remove
 * entries by key and report them with a Remove action. Lookups read the same dictionary: directly
 * by account ID, by login ID through a scan of keys, or for a list of accounts with unmatched ones
 * dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Services.Futures
{
    public class CapitalData
    {
        //事件通知
        public event EventHandler<CapitalDataArgs> CapitalDataChanged;
        //返回此list引用会导致并发错误，今后有需要请使用Linq 返回新的List
        public List<CapitalEntity> GetCapitalList()
        {
            // ToList copies the values present at call time, so the caller can iterate while other
            // threads add or remove entries.
            return capitalEntityDic.Values.ToList();
        }
        
        //返回此mDic引用会导致并发错误，今后有需要请使用 Linq 返回新的Dictionary
        public Dictionary<NativeTradeAccountID,CapitalEntity> GetCapitalDic()
        {
            return capitalEntityDic.ToDictionary(c=>c.Key,c=>c.Value);
        }

        public List<CapitalEntity> GetCapitalList(IEnumerable<TradeAccountEntity> tradeAccs)
        {
            if (tradeAccs == null)
                return new List<CapitalEntity>();
            // Each TradeAccountEntity is turned into its account ID before delegating, so the same
            // lookup rules apply: null IDs and uncached accounts are dropped.
            return GetCapitalList(tradeAccs.Select(it => it.GetTradeAccount())).ToList();
        }

        //保存Capital对象
        public void AddCapitals(IEnumerable<Capital> capitals)
        {
            var clist = new List<CapitalEntity>();
            CapitalEntity entity = null;
            foreach (var capital in capitals)
            {
                // On a miss TryGetValue resets entity to null, so the value from the previous
                // iteration never carries over into this one.
                capitalEntityDic.TryGetValue(capital.tradeAcccount, out entity);
                if (entity == null)
                {
                    entity = new CapitalEntity(capital);
                }
                else
                {
                    entity.SetCaptial(capital);
                }
                // The update delegate returns this same entity, so whether or not another thread
                // added the key meanwhile, the stored and reported value is the one built here.
                entity = capitalEntityDic.AddOrUpdate(capital.tradeAcccount, entity, (key, oldValue) => entity);

                clist.Add(entity);
            }
            // The event fires once for the whole batch, even when the input was empty and clist is
            // empty.
            if (CapitalDataChanged != null)
                CapitalDataChanged(this, new CapitalDataArgs { ChangedCEList = clist });
        }

        //保存Capital对象
        public void AddCapital(Capital capital)
        {
            CapitalEntity entity = null;
            capitalEntityDic.TryGetValue(capital.tradeAcccount, out entity);
            if (entity == null)
            {
                entity = new CapitalEntity(capital);
            }
            else
            {
                entity.SetCaptial(capital);
            }
            entity = capitalEntityDic.AddOrUpdate(capital.tradeAcccount, entity, (key, oldValue) => entity);

            if (CapitalDataChanged != null)
                CapitalDataChanged(this, new CapitalDataArgs { ChangedCEList = new List<CapitalEntity> { entity } });
        }

        public void DelCapital(Capital capital)
        {
            CapitalEntity entity = null;
            // If the account is not cached, entity stays null and the event still fires with a
            // list holding one null item.
            capitalEntityDic.TryRemove(capital.tradeAcccount, out entity);
            if (CapitalDataChanged != null)
                CapitalDataChanged(this, new CapitalDataArgs { ChangedCEList = new List<CapitalEntity> { entity }, Action = DataCollectionChangedAction.Remove });
        }

        //这个IEnumerable<Capital>里一定没有null对象
        public void DelCapital(IEnumerable<Capital> capitalList)
        {
            CapitalEntity entity = null;
            var entityList = new List<CapitalEntity>();
            foreach (var c in capitalList)
            {
                capitalEntityDic.TryRemove(c.tradeAcccount, out entity);
                // A missing account adds a null entry here, so handlers can receive nulls mixed
                // with removed entities.
                entityList.Add(entity);
            }
            if (CapitalDataChanged != null)
                CapitalDataChanged(this, new CapitalDataArgs { ChangedCEList = entityList, Action = DataCollectionChangedAction.Remove });
        }
        public Capital GetCapitalEntity(NativeInterLoginId accountIndex)
        {
            CapitalEntity entity = null;
            // Every key is checked; when several keys share the login ID, the last one matched in
            // enumeration order wins.
            foreach (NativeTradeAccountID key in capitalEntityDic.Keys)
            {
                if (key.userId.Equals(accountIndex))
                    capitalEntityDic.TryGetValue(key, out entity);
            }
            // Returns the Capital held inside the entity, not the entity itself, or null when no
            // key matched.
            return entity != null ? entity.GetCaptial() : null;
        }

        internal IEnumerable<CapitalEntity>GetCapitalListEx(IEnumerable<NativeTradeAccountID> tradeAccs, InvokeMode invokeMode)
        {
            if (tradeAccs == null)
                return new List<CapitalEntity>();
            // The result can be shorter than the input because null IDs and accounts without a
            // cached entry are skipped. ToArray fixes the result at call time.
            var capitalList = tradeAccs.Where(x => x != null).Select(x =>
                     GetCapitalEntityEx(x, invokeMode)).Where(x => x != null).ToArray();


            return capitalList;
        }
        //根据tradeAccs里的TradeAccount返回对应的CapitalEntity
        //所以此方法要保证CapitalEntity没有null对象
        //若根据tradeAccs没能找到对应的CapitalEntity，则继续取下一个TradeAccount，最后返回一个list根据长度可知有没有找到对应CapitalEntity
        private IEnumerable<CapitalEntity> GetCapitalList(IEnumerable<NativeTradeAccountID> tradeAccs)
        {
            return GetCapitalListEx(tradeAccs, InvokeMode.Client);
        }

        public bool HasCacheCapital(NativeTradeAccountID tradeAccountID, out CapitalEntity capital)
        {
            capitalEntityDic.TryGetValue(tradeAccountID, out capital);
            // Presence is judged by a non-null value, so the out value and the return value always
            // agree.
            return capital != null;
        }
        private CapitalEntity GetCapitalEntityEx(NativeTradeAccountID tradeAccount, InvokeMode invokeMode)
        {
            CapitalEntity entity;
            if (HasCacheCapital(tradeAccount, out entity))
            {
                return entity;
            }
            return null;
        }
        //根据tradeAcc里的TradeAccount返回对应的CapitalEntity
        //若无法查询到，则返回Null
        public CapitalEntity GetCapitalEntity(NativeTradeAccountID tradeAccount)
        {
            // The null check is needed because ConcurrentDictionary throws on a null key.
            if (tradeAccount == null)
                return null;
            return GetCapitalEntityEx(tradeAccount, InvokeMode.Client);
        }

        /// <summary>
        /// The single store shared by all add, delete and lookup methods.
        /// </summary>
        ConcurrentDictionary<NativeTradeAccountID, CapitalEntity> capitalEntityDic = new ConcurrentDictionary<NativeTradeAccountID, CapitalEntity>();
    }
}
