// Stand-in for the native engine behind CNativeAlgoManager (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace torsafen
{
    partial class CNativeAlgoManager
    {
        public torsafen.NativeError DeleteTemplate(int algoType, string templateName)
        {
            return templates.Remove(Tuple.Create(algoType, templateName)) ? new NativeError() : new NativeError(NativeErrCode.EN_NOT_EXIST, "模板不存在");
        }

        public NativeError GetAlgoOrder(int algoType, ref System.Collections.Generic.List<torsafen.NativeAlgoOrder> algoOrders)
        {
            lock (s_orders)
                algoOrders.AddRange(s_orders.Keys.Where(o => o.algoType == algoType));
            return new NativeError();
        }

        public NativeError GetSubOrders(long seq, ref System.Collections.Generic.List<torsafen.NativeOrderRecord> orderRecords)
        {
            lock (s_orders)
            {
                var order = s_orders.Keys.FirstOrDefault(o => o.index == seq);
                if (order == null)
                    return new NativeError(NativeErrCode.EN_NOT_EXIST, "算法单不存在");
                orderRecords.AddRange(s_orders[order]);
            }
            return new NativeError();
        }

        public System.Collections.Generic.List<string> GetTemplateNames(int algoType)
        {
            var names = new List<string>();
            foreach (var key in templates.Keys)
            {
                if (key.Item1 == algoType)
                    names.Add(key.Item2);
            }
            return names;
        }

        public NativeTemplateRelation GetTemplateParamsByName(int algoType, string templateName)
        {
            NativeTemplateRelation relation;
            return templates.TryGetValue(Tuple.Create(algoType, templateName), out relation) ? relation : new NativeTemplateRelation { jsonTemplate = "", products = new string[0] };
        }

        public void Init(string userCode)
        {
            // The stand-in keeps one book of algorithm orders for the engine, whoever signed in.
        }

        public void InitAlgoTradeParam(int algoType, object param)
        {
            // The algorithm centre's settings: the stand-in keeps the interval between two child orders.
            var match = Regex.Match(param as string ?? "", "\"exec_interval_millsecs\"\\s*:\\s*(\\d+)");
            if (match.Success)
                s_execInterval = int.Parse(match.Groups[1].Value);
        }

        public void RegisterSpi(object spi)
        {
            lock (s_spis)
                s_spis.Add((CNativeAlgoDataSpi)spi);
        }

        public void Reset()
        {
            lock (s_orders)
                s_orders.Clear();
        }

        public void SetTemplateParams(int algoType, string templateName, torsafen.NativeTemplateRelation relation)
        {
            templates[Tuple.Create(algoType, templateName)] = relation;
        }

        // The algorithm orders of the engine with their child orders, and the SPIs told of their changes.
        private static readonly Dictionary<NativeAlgoOrder, List<NativeOrderRecord>> s_orders = new Dictionary<NativeAlgoOrder, List<NativeOrderRecord>>();
        private static readonly List<CNativeAlgoDataSpi> s_spis = new List<CNativeAlgoDataSpi>();
        private static long s_lastIndex;
        private static int s_execInterval;

        /// <summary>
        /// Runs an algorithm order of the trade center (PlaceOrder.orderType bit 1): it is split into child
        /// orders of the template's SingleNum lots (the whole order when the template has none), one placed
        /// every exec_interval_millsecs as a plain order (a child with a limit beyond the quote rests until a
        /// tick reaches it); every child placed, filled or cancelled, and the parent finished when all have filled
        /// (cancelled when all are done and some were cancelled), are reported to the registered SPIs.
        /// </summary>
        internal static void Run(FutureBiz.PlaceOrder order, StandInEngine.Contract contract, Action<FutureBiz.PlaceOrder, Action<FutureBiz.Trade>> place)
        {
            var match = Regex.Match(order.algorithmTradeDatas ?? "", "\"SingleNum\"\\s*:\\s*(\\d+)");
            long lots = match.Success && long.Parse(match.Groups[1].Value) > 0 ? long.Parse(match.Groups[1].Value) : order.quantity;
            var tradeId = (string)StandInEngine.Account.Attribute("tradeId");
            var side = order.detail.direct == FutureBiz.Direct.Buy ? NativeSide.S_BUY : NativeSide.S_SELL;
            var algo = new NativeAlgoOrder
            {
                index = Interlocked.Increment(ref s_lastIndex), codeId = contract.CodeId, volume = order.quantity, price = order.detail.price, volumeMultiple = contract.Multiplier,
                side = side, algoType = NativeAlgoType.ALGO_TYPE_PRIO_TO_BUY_AT_CROSS_PRICE, algoParams = order.algorithmTradeDatas, status = NativeAlgoStatus.ALGO_STATUS_RUNNING,
                detailStatus = NativeAlgoDetailStatus.ALGO_DETAIL_ACCEPTED, createTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(), note = string.Empty,
                id = new NativeInvestorAccountID { UserCode = tradeId, BrokerCode = new NativeBrokerCode { name = (string)StandInEngine.Account.Attribute("brokerName") } },
                createSrcId = new NativeSourceID { name = order.detail.orderSource },
            };
            var children = new List<NativeOrderRecord>();
            long cancelled = 0;
            lock (s_orders)
                s_orders[algo] = children;
            for (long left = order.quantity; left > 0; left -= lots)
            {
                if (left < order.quantity)
                    Thread.Sleep(s_execInterval);
                long volume = Math.Min(lots, left);
                var child = new NativeOrderRecord
                {
                    InvestorAccountID = algo.id, CodeID = contract.CodeId, status = NativeOrderStatus.OS_NEW_DONE, OrderIndex = children.Count + 1, OrderTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                    volume = volume, price = order.detail.price, theoryPrice = order.detail.price, side = side, OrderDetails = string.Empty,
                };
                lock (s_orders)
                    children.Add(child);
                Report(algo, child);
                place(new FutureBiz.PlaceOrder { tradeAcc = order.tradeAcc, detail = order.detail, quantity = volume, clientOrderFlag = order.clientOrderFlag }, trade =>
                {
                    lock (s_orders)
                    {
                        if (trade == null)
                        {
                            child.status = NativeOrderStatus.OS_CANCELED;
                            child.CancelTradeTimeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                            cancelled += volume;
                        }
                        else
                        {
                            child.status = NativeOrderStatus.OS_ALL_FILL;
                            child.ExchOrderID = trade.orderSysID;
                            child.LastTradeTimeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                            child.TradeVolume = volume;
                            child.TradeAvgPrice = child.price = trade.tradePrice;
                            algo.fillVolume += volume;
                            algo.fillAmount += trade.tradePrice * volume * contract.Multiplier;
                        }
                        if (algo.fillVolume + cancelled == algo.volume)
                        {
                            algo.status = cancelled > 0 ? NativeAlgoStatus.ALGO_STATUS_CANCELED : NativeAlgoStatus.ALGO_STATUS_FINISHED;
                            algo.detailStatus = NativeAlgoDetailStatus.ALGO_DETAIL_FINISH;
                        }
                    }
                    Report(algo, child);
                });
            }
        }

        private static void Report(NativeAlgoOrder algo, NativeOrderRecord child)
        {
            lock (s_spis)
                s_spis.ForEach(spi => spi.OnAlgoOrderChg(algo, new List<NativeOrderRecord> { child }));
        }

        // The algorithm templates the client saved, by algorithm type and template name.
        private readonly Dictionary<Tuple<int, string>, NativeTemplateRelation> templates = new Dictionary<Tuple<int, string>, NativeTemplateRelation>();
    }
}
