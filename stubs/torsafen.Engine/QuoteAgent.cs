// Stand-in for the native engine behind CNativeQuoteAgent (the C++ half of torsafen is not here): the members
// of IQuoteAgentClr that called into native code. Quotes are the contracts and ticks of market.xml/ticks.csv,
// pushed on a timer to the depth, deal-list and time-sales callbacks subscribed to their contract (no history
// before the first push, but for a time-sales day's minutes from bars_<code>.csv). Members no client path reaches
// throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using torsafen.FutureBiz;

namespace torsafen
{
    public partial class CNativeQuoteAgent
    {
        private readonly Dictionary<int, CNativeDepthSpi> depthSpis = new Dictionary<int, CNativeDepthSpi>();
        private readonly Dictionary<int, HashSet<long>> subscribed = new Dictionary<int, HashSet<long>>();
        private Timer timer;
        private readonly Dictionary<int, CNativeDealListsSpi> dealSpis = new Dictionary<int, CNativeDealListsSpi>();
        private readonly Dictionary<int, CNativeTimeSalesSpi> timeSalesSpis = new Dictionary<int, CNativeTimeSalesSpi>();
        private readonly Dictionary<int, long> dealCodes = new Dictionary<int, long>();
        private readonly Dictionary<int, long> timeSalesCodes = new Dictionary<int, long>();

        private readonly object pushing = new object();

        // The engine calls its callbacks from one thread: a timer tick while the last push still runs is skipped.
        private void PushQuotes(object state)
        {
            if (!Monitor.TryEnter(pushing))
                return;
            try
            {
                Push();
            }
            finally
            {
                Monitor.Exit(pushing);
            }
        }

        private void Push()
        {
            List<KeyValuePair<CNativeDepthSpi, long[]>> targets;
            List<KeyValuePair<int, long>> deals;
            List<KeyValuePair<CNativeTimeSalesSpi, long>> sales;
            lock (depthSpis)
            {
                targets = depthSpis.Select(kv => new KeyValuePair<CNativeDepthSpi, long[]>(kv.Value, subscribed[kv.Key].ToArray())).ToList();
                // A deal-list subscription whose callback is gone (unregistered, or after exit) gets no tick.
                deals = dealCodes.Where(kv => dealSpis.ContainsKey(kv.Key)).ToList();
                sales = timeSalesCodes.Select(kv => new KeyValuePair<CNativeTimeSalesSpi, long>(timeSalesSpis[kv.Key], kv.Value)).ToList();
            }
            // A contract moves when a depth, deal-list or time-sales subscription holds it.
            var ticks = targets.SelectMany(t => t.Value).Concat(deals.Select(d => d.Value)).Concat(sales.Select(t => t.Value)).Distinct().ToDictionary(id => id, id => StandInEngine.NextTick(StandInEngine.Contracts.First(c => c.CodeId.id == id)));
            foreach (var t in targets)
            {
                foreach (long id in t.Value)
                {
                    t.Key.onQuote(ticks[id]);
                }
            }
            // Deals and time sales are stamped in Unix milliseconds, as their views read them; a time sale is a
            // minute's summary, stamped with the start of its minute (the minutes of the time-sharing axis).
            long now = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            long minute = now - now % 60000;
            NativeTickDeepLevel tick;
            foreach (var d in deals)
            {
                tick = ticks[d.Value];
                // Handed out under the lock, to a subscription that still holds the contract: one unsubscribed or moved
                // to another contract since the lists above gets no deal of the old one (its caller clears its list
                // after unsubscribing and takes every later deal as its new contract's).
                lock (depthSpis)
                {
                    if (dealCodes.TryGetValue(d.Key, out long id) && id == d.Value && dealSpis.TryGetValue(d.Key, out var spi))
                        spi.onDealLists(new List<NativeDealList> { new NativeDealList { time = now, price = tick.last, volume = tick.tickVol, openInt = tick.openInt } }, 0);
                }
            }
            foreach (var t in sales)
            {
                tick = ticks[t.Value];
                t.Key.onTimeSales(new List<NativeTimeSale> { new NativeTimeSale { time = minute, price = tick.last, avgPrice = tick.avgPrice, turnOver = tick.totalTurnOver, volume = tick.tickVol, openInt = tick.openInt } });
            }
        }

        public void exit()
        {
            lock (depthSpis)
            {
                timer?.Dispose();
                timer = null;
                depthSpis.Clear();
                subscribed.Clear();
                dealSpis.Clear();
                dealCodes.Clear();
                timeSalesSpis.Clear();
                timeSalesCodes.Clear();
            }
        }

        public int registerStatusSpi(CNativeQuoteStatusSpi pQuoteSpi)
        {
            int handle = Module1.GetRequestID();
            var channel = getServer()[0];
            channel.status = NativeServerStatus.kConnect;
            pQuoteSpi.onStatus(channel, new NativeError());
            return handle;
        }

        public void unregisterStatusSpi(int quoteHandle)
        {

        }

        public List<NativeQuoteChannel> getServer()
        {
            // The stand-in's contracts are Chinese futures: each server serves that market.
            return StandInEngine.Market.Elements("server").Select(e => new NativeQuoteChannel { name = (string)e.Attribute("name"), address = (string)e.Attribute("address"), status = NativeServerStatus.kConnect,
                supportMarkets = new List<NativeMarketType> { NativeMarketType.CHNFutureMarket } }).ToList();
        }

        public void addServer(List<NativeQuoteChannel> costomizeserver)
        {
            throw new NotSupportedException();
        }

        public void removeServer(List<NativeQuoteChannel> costomizeserver)
        {
            throw new NotSupportedException();
        }

        public void switchServer(NativeQuoteChannel selectquoteserver)
        {
            throw new NotSupportedException();
        }

        public int registerSpi(CNativeDealListsSpi passivityCallBackDealLists)
        {
            int handle = Module1.GetRequestID();
            lock (depthSpis)
            {
                dealSpis[handle] = passivityCallBackDealLists;
            }
            return handle;
        }

        public int registerSpi(CNativeTimeSalesSpi passivityCallBackTimeSales)
        {
            int handle = Module1.GetRequestID();
            lock (depthSpis)
            {
                timeSalesSpis[handle] = passivityCallBackTimeSales;
            }
            return handle;
        }

        public int registerSpi(CNativeDepthSpi passivityCallBackKDepth)
        {
            int handle = Module1.GetRequestID();
            lock (depthSpis)
            {
                depthSpis[handle] = passivityCallBackKDepth;
                subscribed[handle] = new HashSet<long>();
            }
            return handle;
        }

        public void subscribeQuote(int requestId, List<NativeCodeID> ids)
        {
            // requestId is the handle registerSpi gave; the timer pushes the next tick of each subscribed
            // contract to it every interval of market.xml.
            lock (depthSpis)
            {
                subscribed[requestId].UnionWith(ids.Select(id => StandInEngine.Find(id)).Where(c => c != null).Select(c => c.CodeId.id));
                StartTimer();
            }
        }

        // Called under the lock of depthSpis.
        private void StartTimer()
        {
            if (timer == null)
            {
                int interval = (int)StandInEngine.Num(StandInEngine.Market, "interval");
                timer = new Timer(PushQuotes, null, interval, interval);
            }
        }

        public void unsubscribeQuote(int requestId, List<NativeCodeID> ids)
        {
            lock (depthSpis)
            {
                subscribed[requestId].ExceptWith(ids.Select(id => id.id));
            }
        }

        public void subscribeSnapshot(int requestId, List<NativeCodeID> ids)
        {
            var levels = ids.Select(id => StandInEngine.Find(id)).Where(c => c != null).Select(c => StandInEngine.Quote(c)).ToList();
            CNativeDepthSpi spi;
            lock (depthSpis)
            {
                spi = depthSpis[requestId];
            }
            spi.onSnapshot(levels);
        }

        public void unsubscribeSnapshot(int requestId, List<NativeCodeID> ids)
        {

        }

        public void setHistoryPeriod(int requestId, bool isHistory, int offset, NativeDatePeriod period)
        {
            throw new NotSupportedException();
        }

        public void subscribeTimeSales(int timeSalesHandle, NativeTimeSalesReq timeSalesReq)
        {
            // The answer heads the feed, centred on the previous close, with the sessions of one trading day:
            // the latest (baseTime long.MaxValue) or the one at the yyyyMMdd baseTime moved by days. Only the
            // current day is real-time and gets the pushed ticks. The day's minutes before now follow the answer:
            // the contract's one-minute bars at the same clock times (its one recorded session stands for every
            // trading day's, as the rows of ticks.csv do for every day's ticks).
            var c = StandInEngine.Find(timeSalesReq.codeid);
            CNativeTimeSalesSpi spi;
            lock (depthSpis)
            {
                spi = timeSalesSpis[timeSalesHandle];
                timeSalesCodes.Remove(timeSalesHandle);
            }
            if (c == null)
            {
                spi.onError(new NativeError(NativeErrCode.EN_INVALID_PARAM, "合约不存在: " + timeSalesReq.codeid.code));
                return;
            }
            DateTime day = timeSalesReq.baseTime == long.MaxValue ? DateTime.Now
                : DateTime.ParseExact(timeSalesReq.baseTime.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(timeSalesReq.days);
            var periods = new List<NativeUtcTimePeriod>();
            using (var tradeTime = new CNativeTradeTime(c.CodeId.id))
            {
                tradeTime.GetCanTradePeriods(new DateTimeOffset(day).ToUnixTimeMilliseconds(), ref periods, NativeTrdDayDirction.DR_BACKWARD);
                // The latest trading day is one that has begun: before today's first session it is the day before.
                if (timeSalesReq.baseTime == long.MaxValue && periods.Count > 0 && periods[0].begin > DateTimeOffset.Now.ToUnixTimeMilliseconds())
                {
                    periods.Clear();
                    tradeTime.GetCanTradePeriods(new DateTimeOffset(day.Date.AddDays(-1)).ToUnixTimeMilliseconds(), ref periods, NativeTrdDayDirction.DR_BACKWARD);
                }
            }
            bool today = periods.Count > 0 && DateTimeOffset.FromUnixTimeMilliseconds(periods[0].begin).LocalDateTime.Date == DateTime.Today;
            if (today)
            {
                lock (depthSpis)
                {
                    timeSalesCodes[timeSalesHandle] = c.CodeId.id;
                    StartTimer();
                }
            }
            int tradingDate = periods.Count > 0 ? int.Parse(DateTimeOffset.FromUnixTimeMilliseconds(periods[0].begin).LocalDateTime.ToString("yyyyMMdd")) : 0;
            spi.onTimesalesInit(new NativeTimeSalesRsp
            {
                flag = today ? 1 : 0,
                centerPrice = StandInEngine.Quote(c).preClosePrice,
                periods = new List<NativeTimeSalesPeriod> { new NativeTimeSalesPeriod { periods = periods, tradingDate = tradingDate } },
            });
            var sales = new List<NativeTimeSale>();
            double turnOver = 0;
            long volume = 0;
            foreach (var bar in periods.Count == 0 ? new List<NativeKLineData>() : StandInEngine.Bars(c.CodeId))
            {
                long time = new DateTimeOffset(DateTimeOffset.FromUnixTimeMilliseconds(periods[0].begin).LocalDateTime.Date + DateTimeOffset.FromUnixTimeMilliseconds(bar.Time).LocalDateTime.TimeOfDay).ToUnixTimeMilliseconds();
                if (time >= DateTimeOffset.Now.ToUnixTimeMilliseconds() || !periods.Any(p => p.begin <= time && time < p.end))
                    continue;
                volume += bar.Vol;
                turnOver += bar.ClosePrice * bar.Vol * c.Multiplier;
                sales.Add(new NativeTimeSale { time = time, price = bar.ClosePrice, avgPrice = volume == 0 ? bar.ClosePrice : turnOver / volume / c.Multiplier, turnOver = turnOver, volume = bar.Vol });
            }
            spi.onTimeSales(sales);
        }

        public void unsubscribeTimeSales(int timeSalesHandle)
        {
            lock (depthSpis)
            {
                timeSalesCodes.Remove(timeSalesHandle);
            }
        }

        public void subscribeDealLists(int quoteHandle, NativeMDQuery mdq)
        {
            lock (depthSpis)
            {
                var c = StandInEngine.Find(mdq.codeID);
                if (c != null)
                {
                    dealCodes[quoteHandle] = c.CodeId.id;
                    StartTimer();
                }
            }
        }

        public void unsubscribeDealLists(int quoteHandle)
        {
            lock (depthSpis)
            {
                dealCodes.Remove(quoteHandle);
            }
        }

        public void unregisterSpi(int TKHandle)
        {
            lock (depthSpis)
            {
                depthSpis.Remove(TKHandle);
                subscribed.Remove(TKHandle);
                dealSpis.Remove(TKHandle);
                dealCodes.Remove(TKHandle);
                timeSalesSpis.Remove(TKHandle);
                timeSalesCodes.Remove(TKHandle);
            }
        }
    }
}
