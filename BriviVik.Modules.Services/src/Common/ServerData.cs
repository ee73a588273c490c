/*
 * Tracks whether the quote servers cover the markets they should. Each recount groups the channels
 * from the market data center by service type, counts for every market how many connected channels
 * support it, stores that table, and reports one connected or not-connected result through
 * RefreshConnectStatusAction. Connected and Disconnected only raise a flag.
 * CheckRefreshConnectStatus is polled by its caller, sees the flag and runs the full recount, so
 * the recount happens on the next check rather than inside the connection callbacks. Connected
 * also raises ServerStatusChanged at once, carrying the error note.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BriviVik.Modules.Services.Common
{
    public class ServerData
    {
        /// <summary>
        /// Raised only from Connected, with IsConnected set to true and the error's note as the
        /// message.
        /// </summary>
        public event EventHandler<ServerStatusEventArgs> ServerStatusChanged;


        /// <summary>
        /// 获取服务器列表
        /// </summary>
        /// <returns></returns>
        public static List<ServerEntity> GetServerList()
        {
            var serverEntities = new List<ServerEntity>();

            var nativeQuoteChannels = GetAllQuoteServer();

            foreach (var nativeQuoteChannel in nativeQuoteChannels)
            {
                // Gives one entity per channel, in the order the data center returned them; an
                // empty channel list gives an empty result.
                serverEntities.Add(new ServerEntity(nativeQuoteChannel));
            }
            return serverEntities;
        }

        /// <summary>
        /// 获取行情服务器列表
        /// </summary>
        /// <returns></returns>
        public static List<NativeQuoteChannel> GetAllQuoteServer()
        {
            // Static pass-through to the shared data center instance; both GetServerList and the
            // null case of RefreshConnectMarketTimes read from here.
            return DataManager.Instance.MarketDataCenter.getServer();
        }

        /// <summary>
        /// 重新计算各个行情服务器(每秒触发一次)
        /// </summary>
        /// <param name="lsServers">计算刷新的行情服务器</param>
        /// <param name="ignoreRealTime">是否忽略实时行情的状态</param>
        public void RefreshConnectMarketTimes(List<NativeQuoteChannel> lsServers, bool ignoreRealTime)
        {
            // The flag is cleared first, so a Connected or Disconnected callback that fires during
            // this recount sets it again and is picked up by the next check instead of being lost.
            m_bNeedRefreshConnectStatus = false;
            // A null list means recount over the data center's full channel list;
            // CheckRefreshConnectStatus always passes null.
            if (lsServers == null)
            {
                lsServers = GetAllQuoteServer();
            }
            //按服务类型分行情品种
            ConcurrentDictionary<NativeServiceType, ConcurrentDictionary<NativeMarketType, int>> dtServerConnectMarketTimes = new ConcurrentDictionary<NativeServiceType, ConcurrentDictionary<NativeMarketType, int>>();
            ConcurrentDictionary<NativeMarketType, int> lsMarketCount;
            foreach (NativeQuoteChannel qc in lsServers)
            {
                var serverType = qc.serviceType;
                // Every service type that appears gets an entry even when none of its channels are
                // connected, so an empty inner table later means the type is present but covers no
                // market.
                if (!dtServerConnectMarketTimes.TryGetValue(serverType, out lsMarketCount))
                {
                    lsMarketCount = new ConcurrentDictionary<NativeMarketType, int>();
                    dtServerConnectMarketTimes.TryAdd(serverType, lsMarketCount);
                }
                //该服务器已连接，则记录占用情况，否则不占用
                if (qc.status == NativeServerStatus.kConnect)
                {
                    // Only connected channels add to the counts. Example: two connected history
                    // channels that both support one market give that market a count of 2, and a
                    // disconnected third channel adds nothing.
                    foreach (var nativeMarketType in qc.supportMarkets)
                    {
                        int count;
                        if (lsMarketCount.TryGetValue(nativeMarketType, out count))
                        {
                            lsMarketCount[nativeMarketType] = count + 1;
                        }
                        else
                        {
                            lsMarketCount[nativeMarketType] = 1;
                        }
                    }
                }
            }
            // The table is built in a local and published with one assignment, so
            // RefreshConnectStatus, which reads this field, sees either the old table or the
            // complete new one.
            m_dtServerConnectMarketTimes = dtServerConnectMarketTimes;

            RefreshConnectStatus(ignoreRealTime);
        }

        /// <summary>
        /// 延时刷新,每秒触发一次
        /// </summary>
        /// <param name="ignoreRealTime"></param>
        public void CheckRefreshConnectStatus(bool ignoreRealTime)
        {
            // The recount runs only when a connection callback has asked for one; the flag starts
            // true, so the first check after construction always recounts.
            if (m_bNeedRefreshConnectStatus)
            {
                RefreshConnectMarketTimes(null, ignoreRealTime);
            }
        }

        //链接状态有变化时刷新
        public Action<bool> RefreshConnectStatusAction
        {
            get;
            set;
        }

        //行情服务器连接状态
        //是否连接/是否有备机
        private void RefreshConnectStatus(bool ignoreRealTime)
        {
            // Without a listener the status is not computed at all.
            if (RefreshConnectStatusAction == null)
            {
                return;
            }
            // A local copy of the reference, so a concurrent swap in RefreshConnectMarketTimes
            // cannot change the table partway through the loop.
            var dtConnectMarketTime = m_dtServerConnectMarketTimes;
            ConcurrentDictionary<NativeMarketType, int> lsMarketCount = null;
            // Reports false as soon as any checked service type is missing or has an empty market
            // table, and true only when every checked type passes. Example: real-time and history
            // cover their markets but no stock snapshot channel is connected, so that inner table
            // is empty and the result is false.
            foreach (var qc in m_lsCheckConnectServerTypes)
            {
                // With ignoreRealTime set, the result depends only on the history and stock
                // snapshot types.
                if (ignoreRealTime && qc == NativeServiceType.kRealTime)
                {
                    //忽略实时行情
                    continue;
                }
                if (!dtConnectMarketTime.TryGetValue(qc, out lsMarketCount) || lsMarketCount.IsEmpty)
                {
                    //没有该类型行情，则未连接行情服务器
                    RefreshConnectStatusAction(false);
                    return;
                }
                else
                {
                    foreach (var pair in lsMarketCount)
                    {
                        if (pair.Value < 1)
                        {
                            //有个市场行情状态未连接，则未连接行情服务器
                            RefreshConnectStatusAction(false);
                            return;
                        }
                    }
                }
            }
            RefreshConnectStatusAction(true);
        }

        /// <summary>
        /// Only raises the refresh flag, so the status callback runs on the next
        /// CheckRefreshConnectStatus; the channel and error arguments are not read.
        /// </summary>
        public void Disconnected(NativeQuoteChannel quoteChannel, NativeError error)
        {
            //若检测到服务器断开，更新状态
            m_bNeedRefreshConnectStatus = true;
        }

        public void Connected(NativeQuoteChannel quoteChannel, NativeError error)
        {
            // error.note is read here, so error must be non-null.
            ServerStatusChanged?.Invoke(this, new ServerStatusEventArgs() { IsConnected = true, Msg = error.note });
            //若检测到服务器连接，更新状态
            m_bNeedRefreshConnectStatus = true;
        }
        /// <summary>
        /// Maps service type to a table of market to the number of connected channels supporting
        /// it; replaced whole on each recount and only read after it is published.
        /// </summary>
        private ConcurrentDictionary<NativeServiceType, ConcurrentDictionary<NativeMarketType, int>> m_dtServerConnectMarketTimes = new ConcurrentDictionary<NativeServiceType, ConcurrentDictionary<NativeMarketType, int>>();

        /// <summary>
        /// Starts true so the first CheckRefreshConnectStatus performs a recount.
        /// </summary>
        private bool m_bNeedRefreshConnectStatus = true;

        //检查连接情况的服务类型集合
        private List<NativeServiceType> m_lsCheckConnectServerTypes = new List<NativeServiceType>() { NativeServiceType.kRealTime, NativeServiceType.kHistory, NativeServiceType.kStockSnap };

        private ConcurrentDictionary<NativeMarketType, bool> isFirstConnected = new ConcurrentDictionary<NativeMarketType, bool>();
    }
}
