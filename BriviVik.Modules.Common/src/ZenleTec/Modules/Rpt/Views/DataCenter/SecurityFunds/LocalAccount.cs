/*
 * Builds LocalAccount entries by pairing trade users with investor account IDs from TradeService.
 * Users are matched to accounts by comparing the user's accountIndex.hashCode with the account's
 * userId.hashCode. Get filters users with a predicate, while GetStocks, GetSimlts and GetClouds
 * keep a user when any trade channel of the user's broker has a given counter type. Because this
 * is an inner join, a user with no matching account is dropped, and a user matching several
 * accounts yields several entries. Each call queries both sources again and returns a materialized
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    static class LocalAccounts
    {
        /// <summary>
        /// The always-true predicate keeps every user, so this returns every matched user-account
        /// pair.
        /// </summary>
        public static IEnumerable<LocalAccount> GetAll() => Get(x => true);

        public static IEnumerable<LocalAccount> Get(Predicate<TradeUser> filter)
        {
            // The user list is materialized before the join so the filter runs once per user.
            var users = TradeUserData
                .GetTradeUserEntityList(false)
                .Where(x => filter(x.TradeUser))
                .Select(x => x.TradeUser)
                .ToArray();
            var accounts = TradeService
                .Instance
                .GetAllInvestorAccount(true)
                .Select(x => x.ConverToNativeTradeAccountID());
            return users
                .Join(accounts,
                    x => x.accountIndex.hashCode,
                    x => x.userId.hashCode,
                    (x, y) => new LocalAccount(y, x))
                .ToArray();
        }

        /// <summary>
        /// Keeps users whose trade type counts as OTC and whose market type includes a futures or
        /// global flag.
        /// </summary>
        public static IEnumerable<LocalAccount> GetOTCFirms()
        {
            return Get(u => IsOTC(u) && IsFuture(u.marketType));
        }

        public static IEnumerable<LocalAccount> GetStocks()
        {
            var users = TradeUserData
                .GetTradeUserEntityList(false)
                .Select(x => x.TradeUser)
                .Where(x =>
                {
                    // One channel lookup per user, keyed by a Broker built from the user's ComdId
                    // and broker name.
                    var channels = DataManager.Instance.GetTradeChannels(new Broker
                    {
                        id = x.ComdId,
                        name = x.broker
                    });
                    // A user qualifies if at least one of the broker's channels has this counter
                    // type; other channel types do not exclude it.
                    return channels.Any(y => y.counterType == NativeTellerType.kTBSZSTK);
                })
                .ToArray();
            var accounts = TradeService
                .Instance
                .GetAllInvestorAccount(true)
                .Select(x => x.ConverToNativeTradeAccountID());
            return users
                .Join(accounts,
                    x => x.accountIndex.hashCode,
                    x => x.userId.hashCode,
                    (x, y) => new LocalAccount(y, x))
                .ToArray();
        }

        public static IEnumerable<LocalAccount> GetSimlts()
        {
            var users = TradeUserData
                .GetTradeUserEntityList(false)
                .Select(x => x.TradeUser)
                .Where(x =>
                {
                    var channels = DataManager.Instance.GetTradeChannels(new Broker
                    {
                        id = x.ComdId,
                        name = x.broker
                    });
                    return channels.Any(y => y.counterType == NativeTellerType.kLocal);
                })
                .ToArray();
            var accounts = TradeService
                .Instance
                .GetAllInvestorAccount(true)
                .Select(x => x.ConverToNativeTradeAccountID());
            return users
                .Join(accounts,
                    x => x.accountIndex.hashCode,
                    x => x.userId.hashCode,
                    (x, y) => new LocalAccount(y, x))
                .ToArray();
        }

        public static IEnumerable<LocalAccount> GetClouds()
        {
            var users = TradeUserData
                .GetTradeUserEntityList(false)
                .Select(x => x.TradeUser)
                .Where(x =>
                {
                    var channels = DataManager.Instance.GetTradeChannels(new Broker
                    {
                        id = x.ComdId,
                        name = x.broker
                    });
                    return channels.Any(y => y.counterType == NativeTellerType.kTBCloud);
                })
                .ToArray();
            var accounts = TradeService
                .Instance
                .GetAllInvestorAccount(true)
                .Select(x => x.ConverToNativeTradeAccountID());
            return users
                .Join(accounts,
                    x => x.accountIndex.hashCode,
                    x => x.userId.hashCode,
                    (x, y) => new LocalAccount(y, x))
                .ToArray();
        }

        /// <summary>
        /// HasFlag tests each flag separately, so a market type with either flag set qualifies, for
        /// example GlobalMarket alone returns true.
        /// </summary>
        public static bool IsFuture(NativeMarketType m)
        {
            return
                m.HasFlag(NativeMarketType.CHNFutureMarket) ||
                m.HasFlag(NativeMarketType.GlobalMarket);
        }

        /// <summary>
        /// Any trade type other than 0 or 1 counts here.
        /// </summary>
        internal static bool IsOTC(TradeUser u)
        {
            var ft = u.tradeType;
            return ft != 0 && ft != 1;
        }
    }

    /// <summary>
    /// Wraps one matched account ID and its trade user. TradeId appends the broker after a space,
    /// so tradeId "8001" with broker "B1" gives "8001 B1", while CoreTradeId stays "8001".
    /// </summary>
    public class LocalAccount
    {
        public LocalAccount(NativeTradeAccountID id, TradeUser user)
        {
            Id = id;
            User = user;
            CoreTradeId = id.tradeId;
            TradeId = id.tradeId + " " + user.broker;
        }

        public NativeTradeAccountID Id { get; }

        public TradeUser User { get; }

        public string CoreTradeId { get; }

        public string TradeId { get; }
    }
}
