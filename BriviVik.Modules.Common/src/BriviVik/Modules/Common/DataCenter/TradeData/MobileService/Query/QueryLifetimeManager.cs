/*
 * Keeps a thread-safe map from query id to QueryIdentity for the data-query flow. CreateBeginReply
 * registers a new identity before starting its query, so an immediate poll with the returned id
 * already finds it. TryGetData and TryGetPageData report an unknown id as failure with a message,
 * and pending data as failure with an empty message. Remove drops the entry, and later requests
 * with that id get the unknown-id message.
 */
using System.Collections.Concurrent;
using CyvaNix.Log;
using Logger = CyvaNix.Log.Logger;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryLifetimeManager
    {
        private readonly ConcurrentDictionary<long, QueryIdentity> identities;

        public QueryLifetimeManager()
        {
            identities = new ConcurrentDictionary<long, QueryIdentity>();
        }

        /// <summary>
        /// Above 100 held identities it only logs a warning; nothing is evicted.
        /// </summary>
        private void InformIfTooManyIdentities()
        {
            var count = identities.Count;
            if (count > 100)
            {
                Logger.Warn($"移动端账户历史(数据)：存在 {count} 个历史数据缓存未销毁");
            }
        }

        public BeginQueryReply CreateBeginReply(BeginQueryReq req)
        {
            InformIfTooManyIdentities();

            var identity = new QueryIdentity();
            identities[identity.Id] = identity;

            Logger.Info($"移动端账户历史(数据)：创建返回 `id({identity.Id})` begin reply");

            return identity.CreateBeginReply(req);
        }

        public bool TryGetData(QueryReq query, out QueryReply reply, out string err)
        {
            InformIfTooManyIdentities();

            // A null query throws here when Id is read, which the service turns into an error
            // reply with id -1.
            var id = query.Id;
            if (!identities.TryGetValue(id, out var identity))
            {
                reply = null;
                err = $"移动端账户历史(主数据)：请求`id({id})` 目标已销毁或尚未创建";
                return false;
            }

            if (!identity.TryGetData(out reply))
            {
                Logger.Info($"移动端账户历史(主数据)：请求`id({id})` 目标数据尚未计算完成");
                err = string.Empty;
                return false;
            }

            Logger.Info($"移动端账户历史(主数据)：请求`id({id})` 成功获取数据");
            err = string.Empty;
            return true;
        }

        internal bool TryGetPageData(QueryPageReq req, PageDataType type, out ReplyByIdO reply, out string err)
        {
            // Chooses the label used in log and error text. An unknown page type throws here,
            // before any lookup.
            string GetKey()
            {
                switch (type)
                {
                    case PageDataType.Position:
                        return "持仓数据";
                    case PageDataType.Order:
                        return "委托数据";
                    case PageDataType.Trade:
                        return "成交数据";
                    default:
                        throw new System.NotSupportedException($"非法枚举值{type}");
                }
            }

            InformIfTooManyIdentities();

            var key = GetKey();
            var id = req.Id;
            if (!identities.TryGetValue(id, out var identity))
            {
                reply = null;
                err = $"移动端账户历史({key})：请求`id({id})` 目标已销毁或尚未创建";
                return false;
            }

            // The identity builds the page reply itself; false here only means the query has not
            // finished.
            if (!identity.TryGetPage(req, type, out reply))
            {
                Logger.Info($"移动端账户历史({key})：请求`id({id})` 目标数据尚未计算完成");
                err = string.Empty;
                return false;
            }

            Logger.Info($"移动端账户历史({key})：请求`id({id})` 成功获取数据");
            err = string.Empty;
            return true;
        }

        public void Remove(QueryReq queryReq)
        {
            Logger.Info($"移动端账户历史(数据)：请求`id({queryReq.Id})` 移除缓存");
            // Removing an id that is absent does nothing.
            identities.TryRemove(queryReq.Id, out _);
        }
    }
}
