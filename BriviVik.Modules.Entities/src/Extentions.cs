/*
 * Extension helpers that join a Server's ip and line into one space-separated description and
 * split it back again. Clone deep-copies a TradeChannel, so the copy's server list holds new
 * Server objects rather than the originals.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.Entities
{
    public static class Extentions
    {
        public static string GetDesc(this Server server)
        {
            if (string.IsNullOrEmpty(server.line))
            {
                return server.ip;
            }

            return server.ip + " " + server.line;
        }

        public static void SetDesc(this Server server, string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                server.ip = string.Empty;
                server.line = string.Empty;
                return;
            }

            // Splits at the last space, so "a b c" gives ip "a b" and line "c". With no space, or
            // a space only at the very end, the whole text becomes ip and line is empty.
            int index = desc.LastIndexOf(' ');
            if (index < 0 || index >= desc.Length -1)
            {
                server.ip = desc;
                server.line = string.Empty;
                return;
            }

            server.ip = desc.Substring(0, index);
            server.line = desc.Substring(index + 1);
        }

        public static Server Clone(this Server server)
        {
            return new Server() { ip = server.ip, line = server.line };
        }

        public static TradeChannel Clone(this TradeChannel orgChannel)
        {
            TradeChannel channel = new TradeChannel();

            channel.id = orgChannel.id;
            // A null source list still yields an empty list in the copy, so code reading the clone
            // never meets a null serverList.
            channel.serverList = new List<Server>();
            if (orgChannel.serverList != null)
            {
                foreach (var server in orgChannel.serverList)
                {
                    channel.serverList.Add(server.Clone());
                }
            }

            channel.port = orgChannel.port;
            channel.brokerId = orgChannel.brokerId;
            channel.channeltype = orgChannel.channeltype;
            channel.counterType = orgChannel.counterType;
            channel.seat = orgChannel.seat;
            channel.authCode = orgChannel.authCode;
            channel.appID = orgChannel.appID;

            return channel;
        }
    }
}
