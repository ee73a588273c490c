/*
 * Represents one data query started by a mobile client. CreateBeginReply hands out the id and
 * starts GetData on the thread pool. GetData fills wholeData with either the query result or
 * QueryData.Empty on any exception. Until then wholeData is null, which TryGetData and TryGetPage
 * report as not ready, so callers poll. PageDataType picks which list a page request reads.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Rpt.Views;
using CyvaNix.Common;
using Task = System.Threading.Tasks.Task;
using Logger = CyvaNix.Log.Logger;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryIdentity
    {
        /// <summary>
        /// Starts at -1, so the first Interlocked.Increment yields id 0; ids are unique across
        /// instances and threads in the process.
        /// </summary>
        private static long globalId = -1;

        public long Id { get; }

        public QueryIdentity()
        {
            Id = Interlocked.Increment(ref globalId);
        }

        public BeginQueryReply CreateBeginReply(BeginQueryReq req)
        {
            if (req == null)
            {
                throw new ArgumentNullException(nameof(req));
            }

            // Not awaited: GetData catches its own exceptions, and the begin reply goes back
            // before any data exists.
            Task.Run(() => { GetData(req); });

            return new BeginQueryReply(Id);
        }

        private ITradeCenterClr TradeCenter => DataManager.Instance.TradeCenterClr;

        /// <summary>
        /// Volatile so polling threads see the value written by the background task; null means the
        /// query has not finished.
        /// </summary>
        private volatile QueryData wholeData;

        private void GetData(BeginQueryReq req)
        {
            QueryData GetCore()
            {
                // Code and source lists are left empty. The flags combine the source mode value
                // with capital, position, order and fill requests, plus calculation when
                // CloseSettle is true.
                var req1 = new NativeTradingDataReq()
                {
                    tids = req.Accounts.ToList(),
                    codeIds = new System.Collections.Generic.List<NativeCodeID>(),
                    sources = new System.Collections.Generic.List<string>(),
                    beginTradingDay = req.Begin,
                    endTradingDay = req.End,
                    flags = (int)req.SourceMode.Value |
                            (int)NativeTradingDataReqFlag.TDR_Capital |
                            (int)NativeTradingDataReqFlag.TDR_Pos |
                            (int)NativeTradingDataReqFlag.TDR_Order |
                            (int)NativeTradingDataReqFlag.TDR_Fill |
                            (req.CloseSettle ? (int)NativeTradingDataReqFlag.TDR_Calc : 0),
                };
                var dataS = new System.Collections.Generic.List<NativeTradingData>();
                CallResult result = TradeCenter.GetTradingData(req1, out dataS);
                // A failed call or a null list yields the empty result without logging or
                // notifying the client.
                if (!result.Succcess || dataS == null)
                {
                    return QueryData.Empty;
                }

                var capitalEntities = dataS.SelectMany(x =>
                {
                    return x.datas.Select(y => new CapitalEntity(y.capital));
                }).ToArray();

                // Orders from every item and inner entry are flattened, then sorted by TradeId
                // ascending, TradeDate descending and Code ascending.
                var orderEntities =
                (from data in dataS
                 from data1 in data.datas
                 from order in data1.orders
                 select new OrderEntity(order)
                 {
                     CodeSymbolName = CommonHelper.GetCodeIDSymbolName(order.codeId)
                 })
                    .OrderBy(x => x.TradeId).ThenByDescending(x => x.TradeDate).ThenBy(x => x.Code).ToArray();

                var trades =
                (from data in dataS
                 from data1 in data.datas
                 from order in data1.fills
                 select new TradeEntity(order, DataManager.Instance.NativeCodeProperty)
                 {
                     CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(order.codeId)
                 })
                    .OrderBy(x => x.TradeId).ThenByDescending(x => x.TradeTime).ThenBy(x => x.Code).ToArray();

                // Each position takes its TradingDay from its inner entry and passes through
                // SetCodeType, then is sorted by TradingDay descending within TradeId.
                var positions =
                (from data in dataS
                 from data1 in data.datas
                 from position in data1.poss
                 select new PositionSizeEntity(position, DataManager.Instance.NativeCodeProperty)
                 {
                     CodeSymbolName = CommonHelper.GetCodeIDSymbolName(position.codeId),
                     TradingDay = data1.tradingDay
                 }).Do(x =>
                 {
                     DataManager.Instance.DataCenter.PsData.SetCodeType(x);
                 })
                    .OrderBy(x => x.TradeId).ThenByDescending(x => x.TradingDay).ThenBy(x => x.Code)
                    .ToArray();

                // Derived from the capital, position and trade arrays built above, so it must come
                // last.
                var codeTypes = CalcCodeTypePosition.GetCodeTypePositions(capitalEntities, positions, trades).UnsafeToArray();

                return new QueryData
                {
                    Capitals = capitalEntities,
                    Orders = orderEntities,
                    Trades = trades,
                    Positions = positions,
                    CodeTypes = codeTypes,
                };
            }

            try
            {
                // Null or empty accounts become an exception so they follow the failed-query path:
                // logged, reported to the client and stored as the empty result.
                if (req.Accounts.IsNullOrEmpty())
                {
                    throw new ArgumentNullException("Accounts");
                }

                // This line and the catch both store a non-null value, so polls stop reporting not
                // ready once GetData ends, whether it succeeded or not.
                Interlocked.Exchange(ref wholeData, GetCore());
            }
            catch (Exception ex)
            {
                Logger.Error("移动端账户历史(数据)：查询出错，" + ex.ToString());
                ClientMessage.Fatal("移动端账户历史(数据)", ENotifyMsgType.G_MSG_MOBILE_APP, ex.Message);
                Interlocked.Exchange(ref wholeData, QueryData.Empty);
            }
        }

        public bool TryGetData(out QueryReply data_)
        {
            if (wholeData == null)
            {
                data_ = null;
                return false;
            }

            // Every reply shares the same QueryData object.
            data_ = new QueryReply(Id)
            {
                Data = wholeData
            };

            return true;
        }

        internal bool TryGetPage(QueryPageReq req, PageDataType type, out ReplyByIdO data)
        {
            if (wholeData == null)
            {
                data = null;
                return false;
            }


            data = new ReplyByIdO(Id)
            {
                Data = wholeData.GetPage(req.PageNumber, req.CountPerPage, type)
            };

            return true;
        }
    }

    internal enum PageDataType
    {
        Position,
        Order,
        Trade
    }
}
