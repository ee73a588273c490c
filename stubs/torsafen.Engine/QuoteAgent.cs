// Stand-in for the native engine behind CNativeQuoteAgent (the C++ half of torsafen is not here): the members
// of IQuoteAgentClr that called into native code. Quotes are the contracts and ticks of market.xml/ticks.csv,
// pushed on a timer to the depth callbacks; members no client path reaches throw NotSupportedException.
using System;
using System.Collections.Generic;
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

        private void PushQuotes(object state)
        {
            List<KeyValuePair<CNativeDepthSpi, long[]>> targets;
            lock (depthSpis)
            {
                targets = depthSpis.Select(kv => new KeyValuePair<CNativeDepthSpi, long[]>(kv.Value, subscribed[kv.Key].ToArray())).ToList();
            }
            var ticks = targets.SelectMany(t => t.Value).Distinct().ToDictionary(id => id, id => StandInEngine.NextTick(StandInEngine.Contracts.First(c => c.CodeId.id == id)));
            foreach (var t in targets)
            {
                foreach (long id in t.Value)
                {
                    t.Key.onQuote(ticks[id]);
                }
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
            return StandInEngine.Market.Elements("server").Select(e => new NativeQuoteChannel { name = (string)e.Attribute("name"), address = (string)e.Attribute("address"), status = NativeServerStatus.kConnect }).ToList();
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
            throw new NotSupportedException();
        }

        public int registerSpi(CNativeTimeSalesSpi passivityCallBackTimeSales)
        {
            throw new NotSupportedException();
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
                if (timer == null)
                {
                    int interval = (int)StandInEngine.Num(StandInEngine.Market, "interval");
                    timer = new Timer(PushQuotes, null, interval, interval);
                }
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
            throw new NotSupportedException();
        }

        public void unsubscribeTimeSales(int timeSalesHandle)
        {
            throw new NotSupportedException();
        }

        public void subscribeDealLists(int quoteHandle, NativeMDQuery mdq)
        {
            throw new NotSupportedException();
        }

        public void unsubscribeDealLists(int quoteHandle)
        {
            throw new NotSupportedException();
        }

        public void unregisterSpi(int TKHandle)
        {
            lock (depthSpis)
            {
                depthSpis.Remove(TKHandle);
                subscribed.Remove(TKHandle);
            }
        }
    }
}
