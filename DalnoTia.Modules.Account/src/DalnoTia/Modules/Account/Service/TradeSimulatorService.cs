/*
 * Wraps a native trade simulator. Request methods forward calls to CNativeTradeSimulator after an
 * initialization check, and the same object is registered as that simulator's callback sink.
 * Callbacks only write into locked caches: per-account capital and order data, a settlement queue,
 * a message queue and the latest progress status. Refresh then drains those caches into the
 * BsCapitals, BsOrders and BsMsgs binding lists, in this order: settlements, capitals, the
 * selection-driven order rebuild, order deltas, then messages. Init must be called before any
 * request can succeed, and after Close every request returns an initialization error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Interfaces.Account;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Trade;
using CyvaNix.Common;

namespace DalnoTia.Modules.Account.Service
{
    /// <summary>
    /// Exported as one shared instance, so every importer sees the same caches and binding lists.
    /// </summary>
    [Export(typeof(ITradeSimulatorService)), PartCreationPolicy(CreationPolicy.Shared)]
    public class TradeSimulatorService : ITradeSimulatorService, INativeTradeSimulatorSpi
    {
        //trade拿到的账户信息
        public BindingList<CapitalEntity> BsCapitals { get; private set; } = new BindingList<CapitalEntity>();

        //当前选中账户拿到的持仓委托数据
        public BindingList<OrderEntity> BsOrders { get; private set; } = new BindingList<OrderEntity>();
        /// <summary>
        /// Holds the unfinished orders of every known account, newest first; BsOrders holds only
        /// the subset whose account is selected in BsCapitals.
        /// </summary>
        private List<OrderEntity> m_lsOrders = new List<OrderEntity>();

        //异步异常信息流
        public BindingList<TradeSimulatorMsg> BsMsgs { get; private set; } = new BindingList<TradeSimulatorMsg>();

        private CNativeTradeSimulator m_NativeTradeSimulator;
        /// <summary>
        /// Incremented after each asynchronous request (export, import, settle, reset, unregister);
        /// the callbacks receive a requestId but do not read it.
        /// </summary>
        private int m_nextRequestId = 0;
        /// <summary>
        /// Settlement notices keyed by tradeId, so repeats for one account collapse into one;
        /// filled by onSettleAccount and emptied by refreshSettleAccounts.
        /// </summary>
        private Dictionary<string, NativeTradeAccountID> m_dtSettleAccounts = new Dictionary<string, NativeTradeAccountID>();
        /// <summary>
        /// Per-account caches keyed by tradeId, written by callbacks and read by Refresh; every
        /// change or copy of it locks the dictionary itself.
        /// </summary>
        private Dictionary<string, AccountCacheInfo> m_dtAccountInfos = new Dictionary<string, AccountCacheInfo>();
        /// <summary>
        /// Fill errors from onRspFillError wait here until refreshMsgs moves them into BsMsgs.
        /// </summary>
        private ConcurrentQueue<TradeSimulatorMsg> m_queueMsgs = new ConcurrentQueue<TradeSimulatorMsg>();
        /// <summary>
        /// Set when the shown orders must be rebuilt from m_lsOrders; read and cleared in one step
        /// by getAccountSelectChanged.
        /// </summary>
        private bool m_isAccountSelectChanged = false;
        private const int C_MAXCOUNTPERTIMES = 100;
        /// <summary>
        /// Holds only the most recent settle, reset, export, import or unregister progress report;
        /// each of those callbacks overwrites it.
        /// </summary>
        private TradeSimulatorRspSettleStatu m_rspSettleStatu = null;
        #region 接口
        /// <summary>
        /// 初始化推送服务
        /// </summary>
        public void Init()
        {
            // A second Init keeps the existing simulator and its registration.
            if (m_NativeTradeSimulator != null)
            {
                return;
            }
            m_NativeTradeSimulator = new CNativeTradeSimulator();
            // Registering this object routes the native callbacks to the INativeTradeSimulatorSpi
            // methods below.
            m_NativeTradeSimulator.registerDataSpi(this);
        }
        /// <summary>
        /// 关闭推送服务
        /// </summary>
        public void Close()
        {
            if (m_NativeTradeSimulator == null)
            {
                return;
            }
            // The field is nulled after release, so checkInit fails every later request until Init
            // runs again.
            m_NativeTradeSimulator.release();
            m_NativeTradeSimulator = null;
        }

        /// <summary>
        /// Returns EN_OK when the simulator exists; otherwise it logs the caller's name and returns
        /// EN_INITIALIZE_FAILD, which each public request passes back unchanged.
        /// </summary>
        private NativeError checkInit(string funcName)
        {
            if (m_NativeTradeSimulator != null) return new NativeError() { no = NativeErrCode.EN_OK };
            CyvaNix.Log.Logger.Info($"TradeSimulatorService checkInit Fail By {funcName}");
            return new NativeError() { no = NativeErrCode.EN_INITIALIZE_FAILD, note = "服务未初始化或已释放" };
        }

        /// <summary>
        /// 注册账户
        /// </summary>
        /// <param name="userCode">用户代码</param>
        /// <param name="pwd">密码</param>
        /// <param name="broker">经纪公司ID</param>
        /// <returns>初始化错误代码</returns>
        public NativeError RegisterAccount(string userCode, string pwd, string broker)
        {
            NativeError error = checkInit(nameof(RegisterAccount));
            // The native registration result is returned as is; no local cache entry exists until
            // callbacks for the account arrive.
            if (error.Succcess) error = m_NativeTradeSimulator?.registerAccount(userCode, pwd, broker);
            return error;
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="dir">路径</param>
        /// <returns>初始化错误代码</returns>
        public NativeError ExportData(string dir)
        {
            NativeError error = checkInit(nameof(ExportData));
            // The id is consumed even when the native call fails, so ids stay unique but may skip
            // numbers.
            if (error.Succcess) error = m_NativeTradeSimulator?.exportData(dir, m_nextRequestId++);
            return error;
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="dir">路径</param>
        /// <returns>初始化错误代码</returns>
        public NativeError ImportData(string dir)
        {
            NativeError error = checkInit(nameof(ImportData));
            if (error.Succcess) error = m_NativeTradeSimulator?.importData(dir, m_nextRequestId++);
            return error;
        }

        /// <summary>
        /// 入金
        /// </summary>
        /// <param name="account">交易账户</param>
        ///<param name="amount">金额</param>
        /// <returns>错误代码</returns>
        public NativeError Deposit(NativeTradeAccountID account, double amount)
        {
            NativeError error = checkInit(nameof(Deposit));
            if (error.Succcess) error = m_NativeTradeSimulator?.deposit(account, amount);
            return error;
        }

        /// <summary>
        /// 出金
        /// </summary>
        /// <param name="account">交易账户</param>
        ///<param name="amount">金额</param>
        /// <returns></returns>
        public NativeError Withdraw(NativeTradeAccountID account, double amount)
        {
            NativeError error = checkInit(nameof(Withdraw));
            if (error.Succcess) error = m_NativeTradeSimulator?.withdraw(account, amount);
            return error;
        }

        /// <summary>
        /// 获取手续费比例
        /// </summary>
        /// <param name="lsRates">手续费比例集合</param>
        /// <returns>初始化错误代码</returns>
        public NativeError GetCommissionRate(out List<NativeCommissionRate> lsRates)
        {
            // Stays null when the service is not initialized; otherwise it receives the list the
            // native call filled, even if that call reported an error.
            lsRates = null;
            NativeError error = checkInit(nameof(GetCommissionRate));
            if (error.Succcess)
            {
                List<NativeCommissionRate> coms = new List<NativeCommissionRate>();
                error = m_NativeTradeSimulator?.getCommissionRate(ref coms);
                lsRates = coms;
            }
            return error;
        }

        /// <summary>
        /// 获取保证金比例
        /// </summary>
        /// <param name="lsMargins">保证金比例集合</param>
        /// <returns>初始化错误代码</returns>
        public NativeError GetMarginRate(out List<NativeMarginRate> lsMargins)
        {
            lsMargins = null;
            NativeError error = checkInit(nameof(GetMarginRate));
            if (error.Succcess)
            {
                List<NativeMarginRate> ms = new List<NativeMarginRate>();
                error = m_NativeTradeSimulator?.getMarginRate(ref ms);
                lsMargins = ms;
            }
            return error;
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="data">交易</param>
        /// <returns>初始化错误代码</returns>
        public NativeError Fill(Trade data)
        {
            NativeError error = checkInit(nameof(Fill));
            if (error.Succcess) error = m_NativeTradeSimulator?.fill(data);
            return error;
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="account">交易账户</param>
        /// <returns>初始化错误代码</returns>
        public NativeError Settle(NativeTradeAccountID account, int beginDay)
        {
            NativeError error = checkInit(nameof(Settle));
            // Progress arrives later through onRspSettle and is read back via GetRspSettleStatu.
            if (error.Succcess) error = m_NativeTradeSimulator?.settle(account, beginDay, m_nextRequestId++);
            return error;
        }

        /// <summary>
        /// 重置账户
        /// </summary>
        /// <param name="account">交易账户</param>
        /// <returns>初始化错误代码</returns>
        public NativeError ResetAccount(NativeTradeAccountID account)
        {
            NativeError error = checkInit(nameof(ResetAccount));
            if (error.Succcess) error = m_NativeTradeSimulator?.reset(account, m_nextRequestId++);
            return error;
        }

        /// <summary>
        /// 注销账户
        /// </summary>
        /// <param name="account">交易账户</param>
        /// <returns>初始化错误代码</returns>
        public NativeError UnregisterAccount(NativeTradeAccountID account)
        {
            NativeError error = checkInit(nameof(UnregisterAccount));
            if (error.Succcess) error = m_NativeTradeSimulator?.unregisterAccount(account, m_nextRequestId++);
            return error;
        }
        /// <summary>
        /// Returns the latest stored progress report, or null before any has arrived; reading it
        /// does not clear it.
        /// </summary>
        public TradeSimulatorRspSettleStatu GetRspSettleStatu()
        {
            return m_rspSettleStatu;
        }
        #endregion

        public void SetAccountSelectChanged()
        {
            m_isAccountSelectChanged = true;
        }

        private bool getAccountSelectChanged()
        {
            // Reading clears the flag, so one change triggers exactly one order rebuild in
            // Refresh.
            bool ret = m_isAccountSelectChanged;
            if (ret) m_isAccountSelectChanged = false;
            return ret;
        }

        private AccountCacheInfo[] getAccountCacheInfos()
        {
            // Returns null rather than an empty array when no account is cached, and Refresh
            // relies on that to skip the account and order steps.
            AccountCacheInfo[] infos = null;
            if (m_dtAccountInfos.Count > 0)
            {
                lock (m_dtAccountInfos)
                {
                    // The values are copied under the lock so callers can iterate while callbacks
                    // keep adding accounts.
                    infos = m_dtAccountInfos.Values.ToArray();
                }
            }
            return infos;
        }

        public void RefreshAccountEnables()
        {
            refreshAccountEnables(getAccountCacheInfos());
        }

        private void refreshAccountEnables(AccountCacheInfo[] infos, bool onNull = false)
        {
            if (infos != null)
            {
                infos.ForEach(x =>
                {
                    // Fills a missing ComdId from the simulated trade user before
                    // CheckRefreshEnableDate runs; it stays unset if no user is found.
                    if (string.IsNullOrEmpty(x.ComdId))
                    {
                        x.ComdId = TradeUserData.GetSimltTradeUser(x.Account.tradeId)?.ComdId;
                    }
                    x.CheckRefreshEnableDate(onNull);
                });
            }
        }

        /// <summary>
        /// 刷新账户及委托信息
        /// </summary>
        /// <returns>true - 委托信息发生变化, false - 委托信息未发生变化</returns>
        public bool Refresh()
        {
            // Settlements are applied first because they can remove capitals and set the selection
            // flag that this same pass then reads.
            refreshSettleAccounts();
            AccountCacheInfo[] ary = getAccountCacheInfos();
            if (ary != null)
            {
                refreshAccounts(ary);
            }

            bool orderChanged = false;
            // When the selection changed, BsOrders receives, in m_lsOrders order, each cached
            // order whose account is selected. The flag can come from SetAccountSelectChanged, a
            // settled selected account or a newly added capital.
            if (getAccountSelectChanged())
            {
                using (BsOrders.BatchUpdate(true))
                {
                    List<string> tradeIds = BsCapitals.Where(c => c.IsSelected).Select(c => c.TradeId).ToList();
                    if (tradeIds.Count > 0)
                    {
                        foreach (OrderEntity o in m_lsOrders)
                        {
                            if (tradeIds.Contains(o.TradeId))
                            {
                                BsOrders.Add(o);
                            }
                        }
                    }
                }
                orderChanged = true;
            }
            // Order deltas are applied after the rebuild, so orders that arrived since the last
            // pass are merged into the rebuilt list.
            if (ary != null)
            {
                orderChanged |= refreshOrders(ary);
                refreshTrades(ary);
            }
            refreshMsgs();

            // True if the selection changed or refreshOrders touched BsOrders; capital and message
            // changes do not affect the result.
            return orderChanged;
        }

        private void refreshSettleAccounts()
        {
            // The unlocked count check lets the common case with no settlements skip both locks.
            if (m_dtSettleAccounts.Count == 0) return;
            List<string> lsCurAccounts = null;
            lock (m_dtAccountInfos)
            {
                lsCurAccounts = m_dtAccountInfos.Keys.ToList();
            }
            List<NativeTradeAccountID> lsSettled = null;
            lock (m_dtSettleAccounts)
            {
                lsSettled = m_dtSettleAccounts.Values.ToList();
                // Draining under the lock means each settlement notice is handled by exactly one
                // Refresh.
                m_dtSettleAccounts.Clear();
            }

            // Compares the settled count with the number of shown capitals. Settling 3 accounts
            // while 3 capitals are shown clears every cached order; settling 2 of 3 removes only
            // those accounts' orders.
            bool isCapitalAllSettled = lsSettled.Count >= BsCapitals.Count;
            bool isCapitalSelectedSettled = false;
            using (BsCapitals.BatchUpdate(false))
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited. A settled
                // capital is dropped only when its account is gone from m_dtAccountInfos, which
                // happens on the delete path of onSettleAccount.
                for (int i = BsCapitals.Count - 1; i >= 0; i--)
                {
                    CapitalEntity curCapital = BsCapitals[i];
                    if (lsSettled.Exists(c => c.tradeId.Equals(curCapital.TradeId)))
                    {
                        if (curCapital.IsSelected) isCapitalSelectedSettled = true;
                        if (!lsCurAccounts.Contains(curCapital.TradeId)) BsCapitals.RemoveAt(i);
                    }
                }
            }

            if (isCapitalAllSettled)
            {
                m_lsOrders.Clear();
            }
            else
            {
                for (int i = m_lsOrders.Count - 1; i >= 0; i--)
                {
                    if (lsSettled.Exists(c => c.tradeId.Equals(m_lsOrders[i].TradeId))) m_lsOrders.RemoveAt(i);
                }
            }
            //完全结算情况下，BsOrders将不会改变，需要应用触发刷新
            if (isCapitalSelectedSettled) SetAccountSelectChanged();
        }

        private void refreshAccounts(AccountCacheInfo[] aryInfos)
        {
            // Enable dates are checked with onNull true here, while the public
            // RefreshAccountEnables passes false.
            refreshAccountEnables(aryInfos, true);
            // This is a lazy query, so Count() and ForEach each run the IsCapitalChanged filter
            // again.
            var lsChanged = aryInfos.Where(c => c.IsCapitalChanged);
            if (lsChanged.Count() == 0) return;
            bool bHaveNew = false;
            using (BsCapitals.BatchUpdate(false))
            {
                lsChanged.ForEach(x =>
                {
                    var cap = x.GetCapital();
                    int index = BsCapitals.FindIndex(c => c.TradeId.Equals(cap.TradeId));
                    if (index >= 0)
                    {
                        // Copies the old IsSelected onto the new entry so a capital update keeps
                        // the current selection.
                        cap.IsSelected = BsCapitals[index].IsSelected;
                        BsCapitals[index] = cap;
                    }
                    else
                    {
                        BsCapitals.Add(cap);
                        bHaveNew = true;
                    }
                });
            }

            // New capitals set the flag so this same Refresh rebuilds BsOrders from m_lsOrders.
            if (bHaveNew) SetAccountSelectChanged();
        }

        private bool refreshOrders(AccountCacheInfo[] aryInfos)
        {
            // Only accounts with pending order updates are processed; their dictionaries are
            // drained under lock so callbacks can keep writing.
            var lsChanged = aryInfos.Where(c => c.DtOrders.Count > 0);
            if (lsChanged.Count() == 0) return false;
            bool bOrderChanged = false;
            lsChanged.ForEach(x =>
                {
                    List<OrderEntity> lsOrders = null;
                    lock (x.DtOrders)
                    {
                        lsOrders = x.DtOrders.Values.ToList();
                        x.DtOrders.Clear();
                    }
                    lsOrders.ForEach(y =>
                    {
                        // Matches on LocalOrderNo. A finished update removes the cached order, an
                        // unfinished one replaces it, a new unfinished one goes to the front, and
                        // a new finished one is ignored.
                        int index = m_lsOrders.FindIndex(c => c.LocalOrderNo.Equals(y.LocalOrderNo));
                        if (index >= 0)
                        {
                            if (y.GetOrder().IsFinish())
                            {
                                m_lsOrders.RemoveAt(index);
                            }
                            else
                            {
                                m_lsOrders[index] = y;
                            }
                        }
                        else if (!y.GetOrder().IsFinish())
                        {
                            m_lsOrders.Insert(0, y);
                        }

                        // The same rules apply to BsOrders, except that a new unfinished order is
                        // inserted only when its capital is shown and selected; updating or
                        // removing a shown order also counts as a change.
                        index = BsOrders.FindIndex(c => c.LocalOrderNo.Equals(y.LocalOrderNo));
                        if (index >= 0)
                        {
                            if (y.GetOrder().IsFinish())
                            {
                                BsOrders.RemoveAt(index);
                            }
                            else
                            {
                                BsOrders[index] = y;
                            }
                            bOrderChanged = true;
                        }
                        else if (!y.GetOrder().IsFinish())
                        {
                            CapitalEntity cap = BsCapitals.FirstOrDefault(c => c.TradeId.Equals(y.TradeId));
                            if (cap != null && cap.IsSelected)
                            {
                                BsOrders.Insert(0, y);
                                bOrderChanged = true;
                            }
                        }
                    });
                });
            return bOrderChanged;
        }

        private void refreshTrades(AccountCacheInfo[] aryInfos)
        {
        }

        private void refreshMsgs()
        {
            // Moves at most 100 messages per call, placing the newest at the top; 250 queued
            // messages take three Refresh calls (100, 100, 50).
            for (int i = 0; i < C_MAXCOUNTPERTIMES; i++)
            {
                TradeSimulatorMsg msg;
                if (!m_queueMsgs.TryDequeue(out msg)) break;
                BsMsgs.Insert(0, msg);
            }
        }

        public void onTradingAccount(Capital data)
        {
            // The capital is cached per account, creating the cache entry if needed, and reaches
            // BsCapitals when a later refreshAccounts finds it changed.
            getOrAddAccountInfo(data.tradeAcccount).SetCapital(new CapitalEntity(data));
        }

        public void onFillUpdate(Trade data)
        {
        }

        public void onFillSnapshot(List<Trade> lsItems)
        {
            lsItems?.ForEach(x => onFillUpdate(x));
        }

        public void onOrderUpdate(Order data)
        {
            AccountCacheInfo info = getOrAddAccountInfo(data.tradeAcc);
            // The symbol name is resolved here in the callback, so Refresh does not look it up.
            OrderEntity order = new OrderEntity(data) { CodeSymbolName = CommonHelper.GetCodeIDSymbolName(data.codeId) };
            lock (info.DtOrders)
            {
                // Keyed by localOrderNo, so several updates to one order before the next Refresh
                // collapse to the latest.
                info.DtOrders[data.localOrderNo] = order;
            }
        }

        public void onOrderSnapshot(List<Order> lsItems)
        {
            lsItems?.ForEach(x => onOrderUpdate(x));
        }

        private AccountCacheInfo getOrAddAccountInfo(NativeTradeAccountID account)
        {
            AccountCacheInfo info = null;
            // Lookup and insert share one lock, so two callbacks for a new tradeId create only one
            // entry; the ComdId lookup runs outside the lock.
            lock (m_dtAccountInfos)
            {
                if (!m_dtAccountInfos.TryGetValue(account.tradeId, out info))
                {
                    m_dtAccountInfos.Add(account.tradeId, info = new AccountCacheInfo(account));
                }
            }
            if (string.IsNullOrEmpty(info.ComdId))
            {
                info.ComdId = TradeUserData.GetSimltTradeUser(account.tradeId)?.ComdId;
            }
            return info;
        }

        public void onSettleAccount(List<NativeTradeAccountID> lsAccounts)
        {
            onSettleAccount(lsAccounts, false);
        }

        public void onSettleAccount(List<NativeTradeAccountID> lsAccounts, bool isDelete)
        {
            AccountCacheInfo info = null;
            lock (m_dtAccountInfos)
            {
                // With isDelete the account cache is removed entirely; otherwise ClearOrders runs
                // on an existing entry and the entry stays.
                lsAccounts?.ForEach(x =>
                {
                    if (isDelete)
                    {
                        m_dtAccountInfos.Remove(x.tradeId);
                    }
                    else if (m_dtAccountInfos.TryGetValue(x.tradeId, out info))
                    {
                        info?.ClearOrders();
                    }
                });
            }
            // Each listed account is queued for refreshSettleAccounts in both modes; a null list
            // changes nothing.
            lock (m_dtSettleAccounts)
            {
                lsAccounts?.ForEach(x =>
                {
                    m_dtSettleAccounts[x.tradeId] = x;
                });
            }
        }

        public void onRspFillError(NativeError data)
        {
            m_queueMsgs.Enqueue(new TradeSimulatorMsg(data));
        }

        public void onRspSettle(NativeTradeAccountID account, NativeError error, int percent, int requestId)
        {
            // The requestId is not stored, so overlapping requests share one status slot.
            m_rspSettleStatu = new TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag.Settle, account, error, percent);
        }

        public void onRspReset(NativeTradeAccountID account, NativeError error, int percent, int requestId)
        {
            m_rspSettleStatu = new TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag.Reset, account, error, percent);
        }

        public void onExportData(NativeError error, int percent, int requestId)
        {
            m_rspSettleStatu = new TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag.Export, null, error, percent);
        }

        public void onImportData(NativeError error, int percent, int requestId)
        {
            m_rspSettleStatu = new TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag.Import, null, error, percent);
        }

        public void onRspUnregisterAccount(NativeTradeAccountID account, NativeError error, int percent, int requestId)
        {
            m_rspSettleStatu = new TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag.Unregister, account, error, percent);
            // A percent of 100 or more is treated as complete, and a null error also counts as
            // success.
            if (percent >= C_MAXCOUNTPERTIMES)
            {
                if (error == null || error.Succcess)
                {
                    //去除该账户的交易信息
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // Runs on a task so the callback returns before the server unbind.
                        // Deleting the cache and queueing a settlement lets the next Refresh drop
                        // the account's capital and orders.
                        onSettleAccount(new List<NativeTradeAccountID>() { account }, true);
                        unbindAccount(account);
                    });
                }
            }
        }

        private void unbindAccount(NativeTradeAccountID account)
        {
            // Without a simulated trade user, the server unbind is not attempted and a failure
            // message is shown.
            TradeUserEntity user = TradeUserData.GetSimltTradeUser(account.tradeId);
            if (user == null)
            {
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("注销交易账户{0}失败，账户获取失败", account.tradeId));
                return;
            }

            NativeError error = DataManager.Instance.AuthenService.UnBindTradeLoginUser(account.tradeId, user.ComdId, user.Broker);

            if (error.Succcess)
            {
                // On success the user is removed from the local list, then account IDs and trade
                // authentication are reloaded.
                TradeUserData.DtTradeUsers.TryRemove(user.AccountIndex, out user);
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("注销交易账户{0}成功！", account.tradeId));
                TradeService.Instance.RefreshAllAccountIDs();
                bool bRefreshed = false;
                AuthenService.Instance.RefreshTradeAuthenFromServer(out bRefreshed);
            }
            else
            {
                // The server's error note is appended to the failure message.
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("注销交易账户{0}失败,{1}", account.tradeId, error.note));
            }
        }
    }
}
