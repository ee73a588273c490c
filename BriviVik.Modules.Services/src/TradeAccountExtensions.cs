/*
 * Builds a trade user's login body from the broker's trade channels supplied by
 * DataManager.Instance. TryGetLoginBody picks a channel, then picks a server from that channel's
 * list, and converts the user with both. It fails only when the broker has no channels. Both
 * lookups log and fall back to the first entry when the requested id or address is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Services
{
    public static class TradeAccountExtensions
    {
        public static IEnumerable<TradeChannel> GetChannelsFromService(this TradeUserEntity tradeUser)
        {
            return DataManager.Instance.GetTradeChannels(tradeUser.GetBroker());
        }

        public static bool TryGetLoginBody(this TradeUserEntity tradeUser, out TradeUserLogin tul)
        {
            TradeChannel tradeChannel;
            if (!TryGetChannel(tradeUser, out tradeChannel))
            {
                tul = null;
                return false;
            }

            Server s = GetServer(tradeUser, tradeChannel.serverList, tradeUser.TradeServer);
            tul = tradeUser.Convert(tradeChannel, s);

            return true;
        }

        /// <summary>
        /// Returns false only when no channels come back. An unmatched TradeChannelId falls back to
        /// the first channel, so a true result may not be the user's chosen channel.
        /// </summary>
        private static bool TryGetChannel(TradeUserEntity tradeUser, out TradeChannel tradeChannel)
        {
            var csl = GetChannelsFromService(tradeUser);
            if (csl.IsNullOrEmpty())
            {
                CyvaNix.Log.Logger.Error("无法获取经纪商的交易通道: " + tradeUser.ComdId + " " + tradeUser.Broker);
                tradeChannel = null;
                return false;
            }

            tradeChannel = csl.FirstOrDefault(c => c.id == tradeUser.TradeChannelId);
            if (tradeChannel == null)
            {
                tradeChannel = csl.FirstOrDefault();
                CyvaNix.Log.Logger.Error("无法获取指定交易通道：" + tradeUser.TradeChannelId + "，改用默认第一个 " + DebugOuputs.GetSimpleInfo(tradeChannel));
            }

            return true;
        }

        /// <summary>
        /// Matches the previous server by IP. An empty list returns oldServer unchanged, even if it
        /// is null, and no match returns the first listed server.
        /// </summary>
        private static Server GetServer(TradeUserEntity tradeUser, IEnumerable<Server> csl, Server oldServer)
        {
            if(csl.IsNullOrEmpty())
            {
                CyvaNix.Log.Logger.Warn("获取的交易地址列表为空，改用 " + DebugOuputs.GetSimpleInfo(oldServer));
                return oldServer;
            }

            Server rs = csl.FirstOrDefault(x => oldServer != null && oldServer.ip.IpEquals(x.ip));

            if(rs == null)
            {
                rs = csl.FirstOrDefault();
                CyvaNix.Log.Logger.Warn("无法获取指定的交易地址，改用默认第一个 " + DebugOuputs.GetSimpleInfo(rs));
            }

            return rs;
        }
    }
}
