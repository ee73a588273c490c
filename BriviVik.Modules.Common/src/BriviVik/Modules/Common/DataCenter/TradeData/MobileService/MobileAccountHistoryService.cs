/*
 * Handles account-history requests arriving from the mobile side and routes each one by its topic.
 * Account-list and data-query requests share one protocol. A begin topic creates an entry and
 * returns its id, and a fetch topic is polled with that id until data is ready. Page topics read
 * slices of the query result, and a destroy topic frees the entry. Each JSON body is unwrapped
 * from ReqWrapper, every branch answers through SetResult, SetError or SetEmptyResult, and an
 * exception becomes an error reply.
 */
using System;
using Newtonsoft.Json;
using BriviVik.Common;
using BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts;
using BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Services.DAL;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService
{
    public class MobileAccountHistoryService : MobileRequestHandleServiceBase
    {
        /// <summary>
        /// Both managers live as long as this service, so begin, fetch and destroy requests for one
        /// id must reach the same instance.
        /// </summary>
        private readonly AccountLifetimeManager accountLifetimeManager;
        private readonly QueryLifetimeManager queryLifetimeManager;

        public MobileAccountHistoryService(MobileRequest mobileRequest)
            : base(mobileRequest)
        {
            mobileRequest.AccountHistoryRequestArrived += MobileRequest_AccountHistoryRequestArrived;

            accountLifetimeManager = new AccountLifetimeManager();
            queryLifetimeManager = new QueryLifetimeManager();
        }

        private void MobileRequest_AccountHistoryRequestArrived(object sender, MobileRequestBody e)
        {
            // Shared by the three page topics, which differ only in which list of the query result
            // is sliced.
            void ByPage(PageDataType type)
            {
                var queryPage = JsonHelper.DeserializeObject<ReqWrapper<QueryPageReq>>(e.Json).Data;
                if (queryLifetimeManager.TryGetPageData(queryPage, type, out var pageReply, out var pageErr))
                {
                    SetResult(e, pageReply);
                }
                else
                {
                    // A non-empty error means the id is unknown or already destroyed. An empty one
                    // means the data is still being computed, so the client gets an empty reply
                    // and may poll again.
                    if (!string.IsNullOrWhiteSpace(pageErr))
                    {
                        SetError(e, queryPage.Id, pageErr);
                    }
                    else
                    {
                        SetEmptyResult(e, queryPage.Id);
                    }
                }
            }

            try
            {
                // Logs the topic and the raw request body for every request.
                Logger.Info("topic: " + e.Topic+ ", json: "+e.Json);
                var topic = e.Topic;
                if (topic == MobileAccountHistoryTopics.BeginAccounts)
                {
                    // Needs no request body; the reply only carries the new id.
                    var reply = accountLifetimeManager.CreateBeginReply();
                    SetResult(e, reply);
                }
                else if (topic == MobileAccountHistoryTopics.Accounts)
                {
                    var accountsReq = JsonHelper.DeserializeObject<ReqWrapper<AccountsReq>>(e.Json).Data;
                    if (accountLifetimeManager.TryGetData(accountsReq, out var accountReply, out var err))
                    {
                        SetResult(e, accountReply);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(err))
                        {
                            SetError(e, accountsReq.Id, err);
                        }
                        else
                        {
                            SetEmptyResult(e, accountsReq.Id);
                        }
                    }
                }
                else if (topic == MobileAccountHistoryTopics.DestroyAccounts)
                {
                    // Removing an id that does not exist is silent, so the destroy reply is an
                    // empty result even then.
                    var destroyReq = JsonHelper.DeserializeObject<ReqWrapper<AccountsReq>>(e.Json).Data;
                    accountLifetimeManager.Remove(destroyReq);
                    SetEmptyResult(e, destroyReq.Id);
                }
                else if (topic == MobileAccountHistoryTopics.BeginQuery)
                {
                    var beginQueryReq =
                        JsonHelper.DeserializeObject<ReqWrapper<BeginQueryReq>>(e.Json).Data;
                    // Returns at once while the trading data is fetched in the background, so the
                    // following Query polls may come back empty before it is ready.
                    var beginReply = queryLifetimeManager.CreateBeginReply(beginQueryReq);
                    SetResult(e, beginReply);
                }
                else if (topic == MobileAccountHistoryTopics.Query)
                {
                    var queryReq = JsonHelper.DeserializeObject<ReqWrapper<QueryReq>>(e.Json).Data;
                    if (queryLifetimeManager.TryGetData(queryReq, out var queryReply, out var queryErr))
                    {
                        SetResult(e, queryReply);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(queryErr))
                        {
                            SetError(e, queryReq.Id, queryErr);
                        }
                        else
                        {
                            SetEmptyResult(e, queryReq.Id);
                        }
                    }
                }
                else if (topic == MobileAccountHistoryTopics.GetQueryPositionPage)
                {
                    ByPage(PageDataType.Position);
                }
                else if (topic == MobileAccountHistoryTopics.GetQueryOrderPage)
                {
                    ByPage(PageDataType.Order);
                }
                else if (topic == MobileAccountHistoryTopics.GetQueryTradePage)
                {
                    ByPage(PageDataType.Trade);
                }
                else if (topic == MobileAccountHistoryTopics.DestroyQuery)
                {
                    var destroyQuery =
                        JsonHelper.DeserializeObject<ReqWrapper<QueryReq>>(e.Json).Data;
                    queryLifetimeManager.Remove(destroyQuery);
                    SetEmptyResult(e, destroyQuery.Id);
                }
                else
                {
                    // Unknown topics fall through to the catch below and are answered as an error.
                    throw new NotSupportedException("非法topic");
                }
            }
            catch (Exception ex)
            {
                // Id -1 marks a failure that cannot be tied to a request id, such as an unknown
                // topic or a body whose Data is null.
                SetError(e, -1, ex.Message);
            }
        }

        /// <summary>
        /// Replies with the id, no data and an empty error text; used both for destroy
        /// acknowledgements and for data that is not ready yet.
        /// </summary>
        private static void SetEmptyResult(MobileRequestBody e, long id)
        {
            SetReplyCore(e, JsonConvert.SerializeObject(new ReplyByIdO(id), jsonSetting), string.Empty);
        }

        /// <summary>
        /// Same id-only payload as the empty result; only the error text passed to SetReplyCore
        /// differs.
        /// </summary>
        private static void SetError(MobileRequestBody e, long id, string err)
        {
            SetReplyCore(e, JsonConvert.SerializeObject(new ReplyByIdO(id), jsonSetting), err);
        }
    }
}
