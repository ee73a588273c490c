/*
 * Keeps a thread-safe registry of trade accounts keyed by NativeTradeAccountID, with a separate
 * comment store under the same keys. Adding or removing an account raises TradeAccountDataChanged
 * with the affected entity. GetTradeAccountList copies stored comments onto the entities and sorts
 * them, so comments loaded by SetAccoutComments reach the entities only when that method next
 * runs. Lookups by login id scan the keys. The static helpers build per-account multiple rows from
 * the global DataManager account list and TradeAccountConfig.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 包含期货、证券、期权账户 2018年2月23日
    /// </summary>
    public class TradeAccountData
    {
        /// <summary>
        /// Handlers run synchronously on the thread that adds or deletes; add events leave Action
        /// at its default, delete events set Remove.
        /// </summary>
        public event EventHandler<TradeAccountArgs> TradeAccountDataChanged;

        ConcurrentDictionary<NativeTradeAccountID, TradeAccountEntity> tradeAccountDic = new ConcurrentDictionary<NativeTradeAccountID, TradeAccountEntity>();

        /// <summary>
        /// Returns the stored entity instances themselves, not copies, so callers that change them
        /// change the registry.
        /// </summary>
        public List<TradeAccountEntity> GetTradeAccountList()
        {
            var list = new List<TradeAccountEntity>();
            
            foreach (var acc in tradeAccountDic.Values)
            {
                // An account with no stored comment keeps whatever Comment its entity already had.
                if (tradeAccountCommentDic.ContainsKey(acc.GetTradeAccount()))
                {
                    acc.Comment = tradeAccountCommentDic[acc.GetTradeAccount()];
                }

                list.Add(acc);
            }

            // Sorting by TradeId gives a stable order regardless of dictionary enumeration order.
            list = list.OrderBy(tradeAcc => tradeAcc.TradeId).ToList();
            
            return list;
        }

        public void UpdateTradeAccountChecked(List<TradeAccountEntity> listTradeAccount)
        {
            // Every stored entity is unchecked first, so accounts missing from the argument end up
            // unchecked; e.g. stored A, B, C with argument [B] leaves only B checked.
            foreach (var account in tradeAccountDic.Values.ToList())
            {
                account.IsChecked = false;
            }

            foreach(var account in listTradeAccount)
            {
                var key = account.GetTradeAccount();
                // Ids not in the registry are skipped, and the flag goes on the stored entity, not
                // on the passed one.
                if (tradeAccountDic.ContainsKey(key))
                {
                    tradeAccountDic[key].IsChecked = true;
                }
            }
        }

        public List<NativeTradeAccountID> GetTradeAccountIDs()
        {
            return tradeAccountDic.Values.Select(it => it.GetTradeAccount()).ToList();
        }

        public bool IsEmpty()
        {
            return tradeAccountDic.Count() == 0;
        }

        public int Count()
        {
            return tradeAccountDic.Count();
        }

        public bool IsMultipleAccount()
        {
            return tradeAccountDic.Count() > 1;
        }

        public TradeAccountEntity GetSingleAccount()
        {
            // Returns null both when empty and when two or more accounts exist.
            return tradeAccountDic.Count() == 1 ? tradeAccountDic.First().Value : null;
        }

        public void AddTradeAccount(NativeTradeAccountID tradeAccount)
        {
            TradeAccountEntity ta;
            // An existing entity is reused so references held elsewhere keep their checked state
            // and comment; only its id fields are refreshed from the incoming value.
            tradeAccountDic.TryGetValue(tradeAccount, out ta);
            // ★★★ 经常验证数据的存在性（未添加过的数据，重新创建; 添加过的则覆盖）
            var newTradeAccount = ta ?? new TradeAccountEntity(tradeAccount);
            if (null != ta)
            {
                newTradeAccount.SetTradeAccount(tradeAccount);
            }
            // The update delegate ignores the old value, so the entity chosen above is always what
            // ends up stored.
            newTradeAccount = tradeAccountDic.AddOrUpdate(tradeAccount, newTradeAccount, (key, oldValue) =>
            {
                return newTradeAccount;
            });

            // Raised for both newly created and refreshed accounts.
            if (null != TradeAccountDataChanged)
            {
                TradeAccountArgs e = new TradeAccountArgs() { TradeAccountEntity = newTradeAccount };
                TradeAccountDataChanged(this, e);
            }
        }

        public bool DeleteTradeAccount(NativeTradeAccountID tradeAccId)
        {
            TradeAccountEntity tradeAccEntity = null;
            // An unknown id returns false and raises no event.
            tradeAccountDic.TryRemove(tradeAccId, out tradeAccEntity);
            if (tradeAccEntity == null)
                return false;

            if (TradeAccountDataChanged != null)
            {
                TradeAccountArgs e = new TradeAccountArgs();
                e.Action = DataCollectionChangedAction.Remove;
                e.TradeAccountEntity = tradeAccEntity;
                TradeAccountDataChanged(this, e);
            }
            return true;
        }

        public bool TryGetTradeAccountID(NativeInterLoginId loginId, out NativeTradeAccountID nativeTradeAccountID)
        {
            // Returns the first key whose userId matches; with several accounts under one login,
            // which one comes first depends on dictionary enumeration order.
            foreach (var key in tradeAccountDic.Keys)
            {
                if (key.userId.Equals(loginId))
                {
                    nativeTradeAccountID = key;
                    return true;
                }
            }
            nativeTradeAccountID = null;
            return false;
        }

        /// <summary>
        /// 根据登陆账户获取对应的交易账户
        /// </summary>
        /// <returns>如果不存在TradeAccountID则返回空的交易账户</returns>
        public NativeTradeAccountID GetTradeAccountID(NativeInterLoginId loginId)
        {
            NativeTradeAccountID nativeTradeAccountID;
            if (this.TryGetTradeAccountID(loginId, out nativeTradeAccountID))
            {
                return nativeTradeAccountID;
            }
            else
            {
                // When no account matches, a new id built from empty strings, zeros and
                // UnknowMarket is returned instead of null, so callers cannot test the result for
                // null.
                return new NativeTradeAccountID(new NativeInterLoginId("", 0), "", "", 0, NativeMarketType.UnknowMarket);
            }
        }

        public TradeAccountEntity GetTradeAccountEntity(NativeTradeAccountID tradeAcc)
        {
            // Matches on the entity's own GetTradeAccount value rather than a key lookup; returns
            // null when none matches.
            foreach (var tradeAccEntity in tradeAccountDic.Values)
            {
                if (tradeAccEntity.GetTradeAccount().Equals(tradeAcc))
                {
                    return tradeAccEntity;
                }
            }

            return null;
        }

        public static List<TradeAccDefMultipleEntity> GetTradeAccDefMultipleData()
        {
            var tradeAccDefMultipleList = new List<TradeAccDefMultipleEntity>();
            // Reads the global instance's list, so comments are applied there as a side effect.
            var tradeAccountList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            foreach (var tradeAcc in tradeAccountList)
            {
                // Each row gets a fresh, checked entity, so editing rows does not touch the
                // registry's entities.
                var realTradeAccount = new TradeAccountEntity(tradeAcc.GetTradeAccount()) { IsChecked = true };
                var tradeAccDefMultipleEntity = new TradeAccDefMultipleEntity() { TradeAccountEntity = realTradeAccount };
                tradeAccDefMultipleEntity.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(realTradeAccount.GetTradeAccount());
                tradeAccDefMultipleList.Add(tradeAccDefMultipleEntity);
            }

            return tradeAccDefMultipleList;
        }

        /// <summary>
        /// 按交易账户重建默认倍数列表：每个账户配上其交易用户和已保存的倍数；isInit 为 false 时保留列表中已有账户的倍数
        /// </summary>
        public static void InitTradeAccDefMultipleData(System.ComponentModel.BindingList<TradeAccDefMultipleEntity> list, List<TradeAccountEntity> tradeAccountList, List<TradeUserEntity> tradeUserEntityList, bool isInit)
        {
            // The old rows are snapshotted before Clear so their multiples can be reused; e.g.
            // with isInit false and an old row for A holding 3, A's new row keeps 3, while an
            // account with no old row takes the configured value.
            var old = list.ToList();
            list.Clear();
            // A null account list just leaves the binding list empty.
            foreach (var tradeAcc in tradeAccountList ?? new List<TradeAccountEntity>())
            {
                var accountId = tradeAcc.GetTradeAccount();
                var kept = isInit ? null : old.FirstOrDefault(c => c.TradeAccountEntity.GetTradeAccount().Equals(accountId));
                list.Add(new TradeAccDefMultipleEntity()
                {
                    TradeAccountEntity = tradeAcc,
                    TradeUserEntity = tradeUserEntityList?.FirstOrDefault(u => u.AccountIndex.Equals(accountId.userId)),
                    MultipleValue = kept != null ? kept.MultipleValue : DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(accountId)
                });
            }
        }

        /// <summary>
        /// Option accounts are counted as stock accounts here along with stock-market accounts.
        /// </summary>
        public static bool IsStockAccount(NativeTradeAccountID tradeAccount) { return tradeAccount.marketType == NativeMarketType.CHNStockMarket || tradeAccount.marketType == NativeMarketType.CHNOptionMarket; }

        public List<NativeTradeAccountID> GetStockTradeAccountIDs()
        {
            var retAccs = new List<NativeTradeAccountID>();
            // Goes through GetTradeAccountList, so it also copies comments onto entities, and it
            // uses each entity's IsStockAccount property rather than the static helper.
            foreach (var it in GetTradeAccountList())
            {
                if (it.IsStockAccount)
                {
                    retAccs.Add(it.GetTradeAccount());
                }
            }

            return retAccs;
        }

        #region 账户备注（1.2.5后提出的需求）
        /// <summary>
        /// 登陆账户对应的备注。此备注将直接展示在账户列表
        /// </summary>
        ConcurrentDictionary<NativeTradeAccountID, string> tradeAccountCommentDic = new ConcurrentDictionary<NativeTradeAccountID, string>();

        /// <summary>
        /// 在程序启动后，从数据库读取交易账户对应的备注信息
        /// </summary>
        /// <param name="accountCommentEntities">交易账户对应的备注信息</param>
        public void SetAccoutComments(IList<AccountComment> accountCommentEntities)
        {
            // A null list leaves current comments untouched; otherwise entries overwrite by id, a
            // later duplicate wins, and ids absent from the list keep their existing comment.
            if (null == accountCommentEntities)
            {
                return;
            }
            else
            {
                foreach (var item in accountCommentEntities)
                {
                    tradeAccountCommentDic[item.TradeAccountID] = item.Comment; // 必须经常对其进行赋值
                }
            }
        }

        public List<AccountComment> GetAccountComments()
        {
            var accCommentEntities = new List<AccountComment>();
            if (null != tradeAccountCommentDic)
            {
                // Yields one entry per stored comment, including ids that are no longer in the
                // account registry.
                foreach (var tradeAccountID in tradeAccountCommentDic.Keys)
                {
                    var entity = new AccountComment()
                    {
                        TradeAccountID = tradeAccountID,
                        Comment = tradeAccountCommentDic[tradeAccountID]
                    };

                    accCommentEntities.Add(entity);
                }
            }

            return accCommentEntities;
        }
        #endregion
    }
}
