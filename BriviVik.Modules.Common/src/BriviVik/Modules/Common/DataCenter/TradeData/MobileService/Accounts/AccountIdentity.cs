/*
 * Represents one asynchronous account-list query for the mobile service. Construction assigns a
 * process-wide unique Id. CreateBeginReply starts the query on the thread pool and returns at once
 * with that Id, and callers then poll TryGetData until a result is published. GetData queries the
 * trade center once per source mode (local, import, stock, simulator, cloud) and converts each
 * result into AccountData. It publishes the whole group in one atomic exchange, or a reply with
 * empty lists if anything throws.
 */
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules;
using ZenleTec.Modules.Rpt;
using ZenleTec.Modules.Rpt.Views;
using torsafen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Account = ZenleTec.Modules.Rpt.Views.Account;
using CyvaNix.Log;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    /// <summary>
    /// [x]一次性
    /// [x]不考虑外部对象更新状态(RPT的平仓盈亏问题），然后返回query失败
    /// [x]不是一个专门为RPT而写的东西
    /// </summary>
    public class AccountIdentity
    {
        /// <summary>
        /// Starts at -1 so the first Interlocked.Increment yields 0. The increment is atomic, so
        /// instances created concurrently get distinct ids.
        /// </summary>
        static long globalId = -1;
        public AccountIdentity()
        {
            Id = Interlocked.Increment(ref globalId);
        }
        public long Id { get; }
        public BeginAccountReply CreateBeginReply()
        {
            // The task is not awaited. The reply carrying only the Id is returned before the data
            // exists, and exceptions are handled inside GetData.
            Task.Run(() =>
            {
                GetData();
            });
            return new BeginAccountReply(Id);
        }
        /// <summary>
        /// Null until GetData finishes and is written once per instance. Volatile makes the
        /// published reply visible to polling threads.
        /// </summary>
        volatile AccountsReply data;
        public bool TryGetData(out AccountsReply d)
        {
            // The field is read once, so the returned flag and the out value always agree.
            d = data;
            return d != null;
        }
        ITradeCenterClr TradeCenter => DataManager.Instance.TradeCenterClr;
        void GetData()
        {
            IEnumerable<NativeTradingDataInfo> GetInfosOfSource(SourceMode source)
            {
                // Empty id, code and source lists, with a trading-day range of 0 to int.MaxValue.
                // The flags OR the source's own value with the capital, position, order and fill
                // bits.
                var rstSourceReq = new NativeTradingDataReq()
                {
                    tids = new List<NativeTradeAccountID>(),
                    codeIds = new List<NativeCodeID>(),
                    sources = new List<string>(),
                    beginTradingDay = 0, //从第一个交易日开始
                    endTradingDay = int.MaxValue,//截止到当前最新的交易日
                    flags = (int)source.Value | (int)NativeTradingDataReqFlag.TDR_Capital | (int)NativeTradingDataReqFlag.TDR_Pos | (int)NativeTradingDataReqFlag.TDR_Order |
                            (int)NativeTradingDataReqFlag.TDR_Fill/*账户*/
                 };
                List<NativeTradingDataInfo> rstInfos = new List<NativeTradingDataInfo>();

                // A failed call or a null list becomes an empty sequence, so the InfoCache getter
                // for that source receives nothing instead of an exception.
                if (!TradeCenter.GetTradingDataInfo(rstSourceReq, out rstInfos).Succcess || rstInfos == null) //接口返回出错
                {
                    return Enumerable.Empty<NativeTradingDataInfo>();
                }
                return rstInfos;
            }
            IEnumerable<AccountData> Convert(IEnumerable<Account> accounts_, SourceMode source)
            {
                // Accounts with a null Core are dropped. ToArray runs the query now, so the
                // published reply holds materialized arrays.
                return accounts_
                .Where(x => x.Core != null)
                .Select(x => new AccountData(x.Core, source, x.Display))
                .ToArray();
            }
            try
            {
                var dg = new AccountDataGroup();
                var data_ = new AccountsReply(Id)
                {
                    Data = dg,
                };

                // Sources are queried one after another, and each InfoCache getter receives only
                // the infos returned for its own source.
                var infosOfSource = GetInfosOfSource(SourceMode.Local);
                dg.Locals = Convert(InfoCache.GetLocalAccounts(infosOfSource), SourceMode.Local);
                infosOfSource = GetInfosOfSource(SourceMode.Import);
                dg.Futures = Convert(InfoCache.GetFutureAccounts(infosOfSource), SourceMode.Import);
                infosOfSource = GetInfosOfSource(SourceMode.Stock);
                dg.Stocks = Convert(InfoCache.GetStockAccounts(infosOfSource), SourceMode.Stock);
                infosOfSource = GetInfosOfSource(SourceMode.Simulator);
                dg.Simulators = Convert(InfoCache.GetSimltAccounts(infosOfSource), SourceMode.Simulator);
                infosOfSource = GetInfosOfSource(SourceMode.Cloud);
                dg.Clouds = Convert(InfoCache.GetCloudAccounts(infosOfSource), SourceMode.Cloud);
                // Published only after all five groups are filled, so TryGetData never sees a
                // half-built reply.
                Interlocked.Exchange(ref data, data_);
            }
            catch (Exception ex)
            {
                Logger.Error("移动端账户历史(账户列表)：获取出错，" + ex.ToString());
                ClientMessage.Fatal("移动端账户历史(账户列表)", ENotifyMsgType.G_MSG_MOBILE_APP, ex.Message);

                // Even on failure, data becomes non-null with empty Locals, Futures, Stocks and
                // Simulators, so pollers get a reply instead of waiting indefinitely.
                Interlocked.Exchange(ref data,
                new AccountsReply(Id)
                {
                    Data = new AccountDataGroup()
                    {
                        Locals = Enumerable.Empty<AccountData>(),
                        Futures = Enumerable.Empty<AccountData>(),
                        Stocks = Enumerable.Empty<AccountData>(),
                        Simulators = Enumerable.Empty<AccountData>(),
                    },
                });
            }
        }
    }
}
