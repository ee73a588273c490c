/*
 * Caches one trade account's capital, orders and trades, and keeps the capital's simulator enable
 * and expiry fields in line with a privilege query. SetCapital stores the capital and then applies
 * the cached privilege result, or queries it through the authentication service if nothing is
 * cached. It then raises IsCapitalChanged, and GetCapital clears that flag, so the flag tells
 * whether a new capital arrived since the last read. Once a query has run, its result is cached
 * and later SetCapital calls reuse it.
 */
using BriviVik.Modules.Entities;
using ZenleTec.Services.Model.Authen;
using tbnative = torsafen;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Account
{
    public class AccountCacheInfo
    {

        /// <summary>
        /// Latest capital; resetCapSimulatorEnable changes this object in place rather than
        /// replacing it.
        /// </summary>
        private CapitalEntity m_capital;
        public Dictionary<string, OrderEntity> DtOrders { get; private set; } = new Dictionary<string, OrderEntity>();

        public ConcurrentQueue<TradeEntity> QueueTrades { get; private set; } = new ConcurrentQueue<TradeEntity>();
        public AccountCacheInfo(tbnative.NativeTradeAccountID account)
        {
            Account = account;
        }
        public tbnative.NativeTradeAccountID Account { get; set; }
        public string ComdId { get; set; }

        /// <summary>
        /// Cached result of the simulator-edit privilege query; stays null until
        /// CheckRefreshEnableDate gets past all of its checks.
        /// </summary>
        private PrivilegeQryResult m_privilegeQryResult;
        public bool IsCapitalChanged { get; private set; }
        public CapitalEntity GetCapital()
        {
            IsCapitalChanged = false;
            return m_capital;
        }

        public void SetCapital(CapitalEntity capital)
        {
            // Assigned before the privilege step because resetCapSimulatorEnable reads m_capital;
            // in the other order the previous capital would be stamped instead.
            m_capital = capital;
            if(m_privilegeQryResult != null)
            {
                resetCapSimulatorEnable(m_privilegeQryResult);
            }
            else
            {
                CheckRefreshEnableDate(false);
            }
            IsCapitalChanged = true;

        }

        public void CheckRefreshEnableDate(bool onNull = false)
        {
            // With onNull true, the query runs only when no result is cached yet.
            if (onNull && m_privilegeQryResult != null)
                return;
            int comdId;
            // The query needs the privilege service ready and ComdId parsing to an integer; e.g.
            // ComdId "abc" skips it, leaves the cache null, and the next SetCapital tries again.
            if (ZenleTec.Services.Authen.AuthenService.Instance.IsTradePrivilegeInited &&
                !string.IsNullOrEmpty(ComdId) &&
                Int32.TryParse(ComdId, out comdId))
            {
                resetCapSimulatorEnable(m_privilegeQryResult = ZenleTec.Services.Authen.AuthenService.Instance.QryTradeAccountPrivilege(
                            Account.tradeId, comdId, tbnative.NativePrivilegeType.PSA_SIMULATOR_EDIT));
            }
        }

        private void resetCapSimulatorEnable(PrivilegeQryResult qryResult)
        {
            CapitalEntity capital = m_capital;
            if (capital != null)
            {
                capital.SimulatorEnable = qryResult.Enable;
                capital.SimulatorExpireDate = qryResult.ExpireDate;
            }
        }

        public void ClearOrders()
        {
            // Locks on the dictionary object itself, so other code touching DtOrders has to lock
            // the same object to be held off during the clear.
            lock (DtOrders)
            {
                DtOrders.Clear();
            }
        }
    }
}
