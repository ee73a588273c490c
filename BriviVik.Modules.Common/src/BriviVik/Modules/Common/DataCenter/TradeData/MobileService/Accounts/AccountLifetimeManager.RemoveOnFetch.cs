/*
 * Keeps pending AccountIdentity queries, keyed by Id, between the begin request and the fetch of
 * their result. A query is registered when created and removed once its data is fetched
 * successfully or when Remove is called. As a result, each result can be fetched only once.
 */
using CyvaNix.Common;
using CyvaNix.Log;
using System;
using System.Collections.Concurrent;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class AccountLifetimeManager
    {
        readonly ConcurrentDictionary<long, AccountIdentity> identities;

        public AccountLifetimeManager()
        {
            this.identities = new ConcurrentDictionary<long, AccountIdentity>();
        }
        /// <summary>
        /// 一个阈值提示
        /// <para>理想情况下应该一次备选就寿终正寝了，所以 要么你已经凉了，要么我这边积压了 那么 就打印下提示</para>
        /// </summary>
        private void InformIfTooManyIdentities()
        {
            var count = identities.Count;
            // Only logs a warning above 100 pending entries; nothing is evicted.
            if (count > 100)
            {
                Logger.Warn($"移动端账户历史(账户列表)：存在 {count} 个账户缓存未销毁");
            }
        }
        /// <summary>
        ///  创建并返回一个begin型的数据结构 ，并在后台进行此查询
        /// </summary>
        /// <returns></returns>
        public BeginAccountReply CreateBeginReply()
        {
            InformIfTooManyIdentities();

            var t = new AccountIdentity();
            // The query is registered before its reply is returned, so a fetch using that Id can
            // find it.
            identities[t.Id] = t;
            Logger.Info($"移动端账户历史(账户列表)：创建返回 `id({t.Id})` begin reply");
            return t.CreateBeginRep();
        }
        /// <summary>
        ///  根据Id 获取一个可能已经成功的答复
        /// </summary>
        public bool TryGetData(AccountsReq accountsReq, out AccountsReply reply, out string err)
        {
            InformIfTooManyIdentities();
            var id = accountsReq.Id;
            AccountIdentity t;
            // There are three outcomes. An unknown Id returns false with a non-empty err. Data
            // still being computed returns false with an empty err. Ready data returns true and
            // removes the entry, so a second fetch with the same Id gets the unknown-Id error.
            if (!identities.TryGetValue(id, out t))  //已经凉了 或 本来就不存在
            {
                reply = null;
                err = $"移动端账户历史(账户列表)：请求`id({id})` 目标已销毁或尚未创建";
                return false;
            }

            if (!t.TryGetData(out reply)) //尚不成功
            {
                Logger.Info($"移动端账户历史(账户列表)：请求`id({id})` 目标数据尚未计算完成");
                err = String.Empty;
                return false;
            }

            Logger.Info($"移动端账户历史(账户列表)：请求`id({id})` 成功获取数据，将移除该对象");
            //可以删除数据返回了 result
            AccountIdentity x;
            // The TryRemove result is ignored, since a concurrent Remove may already have taken
            // the entry.
            identities.TryRemove(id, out x);  //ignore remove error

            err = String.Empty;
            return true;
        }
        public void Remove(AccountsReq accountsReq)
        {
            Logger.Info($"移动端账户历史(账户列表)：请求`id({accountsReq.Id})` 移除对象");
            AccountIdentity t;
            // TryRemove just returns false for an unknown Id, so repeated calls have no further
            // effect.
            identities.TryRemove(accountsReq.Id, out t);
        }
    }
}
