/*
 * Keeps a thread-safe map from reply id to AccountIdentity for the mobile account-list flow. A
 * client first gets a begin reply, which creates and registers an identity. It then polls
 * TryGetData with that id, and finally asks Remove to drop the entry.
 */
using System.Collections.Concurrent;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Rpt.Views;
using CyvaNix.Common;
using CyvaNix.Log;
using Logger = CyvaNix.Log.Logger;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class AccountLifetimeManager
    {
        private readonly ConcurrentDictionary<long, AccountIdentity> identities;

        public AccountLifetimeManager()
        {
            identities = new ConcurrentDictionary<long, AccountIdentity>();
        }

        /// <summary>
        /// Only logs a warning once more than 100 identities are held. Nothing is evicted, so
        /// entries stay until Remove is called.
        /// </summary>
        private void InformIfTooManyIdentities()
        {
            var count = identities.Count;
            if (count > 100)
            {
                Logger.Warn($"移动端账户历史(账户)：存在 {count} 个历史数据缓存未销毁");
            }
        }

        public BeginAccountReply CreateBeginReply()
        {
            InformIfTooManyIdentities();

            var identity = new AccountIdentity();
            identities[identity.Id] = identity;
            Logger.Info($"移动端账户历史(账户)：创建返回 `id({identity.Id})` begin reply");

            return identity.CreateBeginReply();
        }

        public bool TryGetData(AccountsReq query, out AccountsReply reply, out string err)
        {
            InformIfTooManyIdentities();

            var id = query.Id;
            if(!identities.TryGetValue(id, out var identity))
            {
                reply = null;
                err = $"移动端账户历史(账户)：请求`id({id})` 目标未创建";
                return false;
            }

            // Pending data returns false with an empty error, while an unknown id returns false
            // with a message. The caller uses that difference to send an empty reply instead of an
            // error.
            if (!identity.TryGetData(out reply))
            {
                Logger.Info($"移动端账户历史(账户)：请求`id({id})` 目标数据尚未计算完成");
                err = string.Empty;
                return false;
            }

            Logger.Info($"移动端账户历史(账户)：请求`id({id})` 成功获取数据");
            err = string.Empty;
            return true;
        }

        public void Remove(AccountsReq queryReq)
        {
            Logger.Info($"移动端账户历史(账户)：请求`id({queryReq.Id})` 移除缓存");
            identities.TryRemove(queryReq.Id, out _);
        }

    }
}
