/*
 * Wraps a native trade manager behind a shared instance. InitDelegates gives the two spi adapters
 * the caller's delegate set and initialises the manager with them; after that, account queries,
 * login and logout checks, logout, password change, orders and cancels go to the manager. Native
 * results come back as NativeError values and become message strings that are empty when there is
 * no error. Logout, SendOrder and CancelOrder run on a task and return at once. The spi classes
 * turn native callbacks into model objects for the delegates, and Close or Dispose releases the
 * manager.
 */
using System;
using System.Collections.Generic;
using torsafen;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.TradeAccount;
using System.Threading.Tasks;

namespace ZenleTec.Services.Trade
{
    /// <summary>
    /// 交易服务
    /// 注意：1.需要用程序先初始化CNativeProxyMsgSpi，外部CNativeProxyMsgSpiDelegate初始化一致性
    /// 2.封装了内部异步逻辑，即登录时等待服务器返回时间较长。内部开启了线程，不在用户主线程，但是登出时会等待，也有可能线程会出现问题。
    /// </summary>
    public class TradeService : IDisposable
    {
        /// <summary>
        /// Set by Close before releasing, so a second Close or Dispose returns without releasing
        /// again; GetAccountPosition also checks it and stops querying afterwards.
        /// </summary>
        private bool m_isDisposed = false;

        /// <summary>
        /// Created eagerly when the class is first used; the constructor is public too, so further
        /// instances with their own spi objects and manager can exist beside this one.
        /// </summary>
        private static TradeService m_Instance = new TradeService();
        public static TradeService Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public DateTime SendCodeDateTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// The spi objects are created with the service but get their delegates only in
        /// InitDelegates; until then their callbacks forward nothing.
        /// </summary>
        private CNativeProxyMsgSpi m_NativeProxyMsgSpi = new CNativeProxyMsgSpi();
        private CNativeProxyDataSpi m_NativeProxyDataSpi = new CNativeProxyDataSpi();
        CNativeTradeManager m_TradeNativeProxy = new CNativeTradeManager();
        public TradeService()
        {
        }

        /// <summary>
        /// 关闭交易数据服务
        /// </summary>
        public void Close()
        {
            if (m_isDisposed)
                return;

            m_isDisposed = true;
            IRelease();
        }

        /// <summary>
        /// Must be called before any login or order: the manager is initialised here with the
        /// message spi and the data spi.
        /// </summary>
        public void InitDelegates(CNativeProxyMsgSpiDelegate delegates)
        {
            // Both spis get the same delegate set before the manager is initialised with them, so
            // one consumer receives message and data callbacks alike; without this call the
            // manager is never initialised.
            m_NativeProxyMsgSpi.InitDelegates(delegates);
            m_NativeProxyDataSpi.InitDelegates(delegates);
            m_TradeNativeProxy.Init(m_NativeProxyMsgSpi, m_NativeProxyDataSpi);
        }

        public bool IsLoginOrLogoutStatus(NativeAccountStatus status)
        {
            // Any other account status gives false.
            return status == NativeAccountStatus.AS_LOGINED || status == NativeAccountStatus.AS_LOGOUT;
        }

        //外部不要调用此接口
        public CNativeTradeManager NativeTradeManager { get { return m_TradeNativeProxy; } }

        /// <summary>
        /// 获取已经登录 且 有自动交易权限 的 子账户，注意本函数 有可能会较长时间
        /// </summary>
        /// <returns></returns>
        public List<InvestorAccountID> GetAllLoginedAndEnableAutoAccounts()
        {
            List<InvestorAccountID> allDatas = new List<InvestorAccountID>();
            // Each account the manager returns costs one procedural-order privilege query, and
            // only those whose result reports Enable are kept; these per-account queries are why
            // the call can be slow.
            foreach (NativeInvestorAccountID nativeAccountId in m_TradeNativeProxy.GetAllInvestorAccountID())
            {
                //检查该账号是否具有当日交易权限   查看该子账户权限 是否有交易的权限
                if (AuthenService.Instance.QryTradeAccountPrivilege(nativeAccountId.UserCode, nativeAccountId.BrokerCode.id, NativePrivilegeType.PTA_PROCEDURALORDER, false).Enable)
                {
                    // Marked as logged in, as GetAllLoginInvestorAccount does for the same manager
                    // list.
                    InvestorAccountID temp = new InvestorAccountID(nativeAccountId);
                    temp.bLogined = true;
                    allDatas.Add(temp);
                }
            }

            return allDatas;
        }

        public Dictionary<string, InvestorAccountID> ReadDTLoginedInvestorAccounts()
        {
            // Keys come from InvestorAccountID.Key; when two accounts share a key the later one
            // overwrites the earlier, since the indexer assigns rather than adds.
            List<InvestorAccountID> accountIDs = GetAllLoginInvestorAccount();
            Dictionary<string, InvestorAccountID> dict = new Dictionary<string, InvestorAccountID>();
            foreach (InvestorAccountID accountID in accountIDs)
            {
                dict[accountID.Key] = accountID;
            }

            return dict;
        }

        public void RefreshAllAccountIDs()
        {
        }

        /// <summary>
        /// 返回投资账户s
        /// 当登陆时返回才有意义，返回后可以访问UI获取你的证券账户ID
        /// </summary>
        public List<InvestorAccountID> GetInvestorAccountID(TradingAccountID accountID)
        {
            // Lists the investor accounts under one trading account regardless of their status,
            // without setting bLogined.
            return IGetInvestorAccountIDIgnoreStatus(accountID);
        }

        /// <summary>
        /// 与服务器确认退出
        /// </summary>
        /// <returns>直接返回，开启线程登出</returns>
        public string Logout(TradingAccountID accountID)
        {
            // The task is started and not awaited, so the message from ILogout is discarded and
            // any exception stays inside the task; the empty return only means the task was
            // started.
            Task task = new Task(() => ILogout(accountID));
            task.Start();
            return string.Empty;
        }

        public string PwdUpdate(AccountPasswordUpdateInfo info)
        {
            return IPwdUpdate(info);
        }

        /// <summary>
        /// 获取当前系统的内部状态
        /// </summary>
        /// <returns></returns>
        public string GetStatus(TradingAccountID accountID)
        {
            return IGetStatus(accountID);
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="order_req"></param>
        /// <returns>直接返回，开启线程下单</returns>
        public string SendOrder(NativeOrderReq order_req)
        {
            // As with Logout, the message from ISendOrder is dropped and the empty string says
            // nothing about the order's outcome.
            Task task = new Task(() => ISendOrder(order_req));
            task.Start();
            return string.Empty;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="cancel_req"></param>
        /// <returns>直接返回，开启线程撤单</returns>
        public string CancelOrder(NativeCancelOrderReq cancel_req)
        {
            // Same fire-and-forget pattern: the cancel result from ICancelOrder is not returned.
            Task task = new Task(() => ICancelOrder(cancel_req));
            task.Start();
            return string.Empty;
        }

        //---------------helper interface---------------

        public string CanLogin(TradingAccountID accountID)
        {
            // An empty result means the manager reported no error for this account; otherwise the
            // text is the native note.
            return GetFormatErrorMsg(m_TradeNativeProxy.CanLogin(accountID.ConverToNativeProxyAccountID()));
        }

        public string CanLogout(TradingAccountID accountID)
        {
            return GetFormatErrorMsg(m_TradeNativeProxy.CanLogout(accountID.ConverToNativeProxyAccountID()));
        }

        public string CanLogout(InvestorAccountID accountID)
        {
            return GetFormatErrorMsg(m_TradeNativeProxy.CanLogout(accountID.ConverToNativeProxyAccountID()));
        }

        public string GetAccountPosition(InvestorAccountID AccountID, List<NativeAccountPosition> AccountPositionList)
        {
            // After Close this returns empty without touching the released manager, so callers
            // cannot tell it from success.
            if (m_isDisposed)
                return string.Empty;

            return GetFormatErrorMsg(m_TradeNativeProxy.GetAccountPosition(AccountID.ConverToNativeInvestorAccountID(), AccountPositionList));
        }
        //---------------helper interface---------------

        private string IRelease()
        {
            // The text goes back to Close, which does not use it.
            var error = GetFormatErrorMsg(m_TradeNativeProxy.Release());

            return error;
        }
        private string ILogout(TradingAccountID accountID)
        {
            return GetFormatErrorMsg(m_TradeNativeProxy.Logout(accountID.ConverToNativeProxyAccountID()));
        }

        private string IPwdUpdate(AccountPasswordUpdateInfo info)
        {
            return GetFormatErrorMsg(m_TradeNativeProxy.PasswordUpdate(info.ConverToNativeProxyInfo()));
        }

        private String IGetStatus(TradingAccountID accountID)
        {
            return GetFormatStatus(m_TradeNativeProxy.GetTradeStatus(accountID.ConverToNativeProxyAccountID()));
        }

        /// <summary>
        /// 返回当前系统内账户
        /// </summary>
        /// <param name="isCheckSingle"></param>
        /// <returns></returns>
        public List<InvestorAccountID> GetAllInvestorAccount(bool isCheckSingle = true)
        {
            // In single-trade-account mode, unless the caller passes false, only logged-in
            // accounts are returned.
            if (isCheckSingle && CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount)
                return GetAllLoginInvestorAccount();

            List<InvestorAccountID> allDatas = new List<InvestorAccountID>();
            // Otherwise every investor account the manager knows is listed regardless of status,
            // and bLogined is not set here.
            foreach (NativeInvestorAccountID nativeAccountId in m_TradeNativeProxy.GetAllInvestorAccountIDIgnoreStatus())
            {
                var templateAccountId = new InvestorAccountID(nativeAccountId);
                allDatas.Add(templateAccountId);
            }

            return allDatas;
        }

        /// <summary>
        /// 返回当前系统内已登录账户
        /// </summary>
        /// <returns></returns>
        public List<InvestorAccountID> GetAllLoginInvestorAccount()
        {
            List<InvestorAccountID> allDatas = new List<InvestorAccountID>();
            foreach (NativeInvestorAccountID nativeAccountId in m_TradeNativeProxy.GetAllInvestorAccountID())
            {
                var templateAccountId = new InvestorAccountID(nativeAccountId);
                templateAccountId.bLogined = true;
                allDatas.Add(templateAccountId);
            }

            return allDatas;
        }

        private List<InvestorAccountID> IGetInvestorAccountIDIgnoreStatus(TradingAccountID accountID)
        {
            List<InvestorAccountID> allDatas = new List<InvestorAccountID>();
            foreach (NativeInvestorAccountID nativeAccountId in m_TradeNativeProxy.GetInvestorAccountIDIgnoreStatus(accountID.ConverToNativeProxyAccountID()))
            {
                allDatas.Add(new InvestorAccountID(nativeAccountId));
            }

            return allDatas;
        }

        /// <summary>
        /// 获取所有可以交易的母账户
        /// </summary>
        /// <returns></returns>
        public List<TradingAccountID> GetAllAccountID()
        {
            List<TradingAccountID> allDatas = new List<TradingAccountID>();
            // Each native trading account id becomes a TradingAccountID; no filter is applied on
            // this side.
            foreach (NativeAccountID nativeID in m_TradeNativeProxy.GetAllAccountID())
            {
                allDatas.Add(new TradingAccountID(nativeID));
            }

            return allDatas;
        }

        //线程下单
        private string ISendOrder(NativeOrderReq order_req)
        {
            // Uses the static ErrorMsg helper, which also tolerates a null error, unlike this
            // class's own GetFormatErrorMsg.
            return ErrorMsg.GetFormatErrorMsg(m_TradeNativeProxy.SendOrder(order_req));
        }

        //线程撤单
        private string ICancelOrder(NativeCancelOrderReq cancel_req)
        {
            return ErrorMsg.GetFormatErrorMsg(m_TradeNativeProxy.CancelOrder(cancel_req));
        }

        private string IGetAccountPosition(NativeInvestorAccountID tAccountID, List<NativeAccountPosition> AccountPositionList)
        {
            return GetFormatErrorMsg(m_TradeNativeProxy.GetAccountPosition(tAccountID, AccountPositionList));
        }

        public String GetFormatErrorMsg(NativeError err)
        {
            // err is read directly here, so it must not be null; a zero code or an empty note
            // gives the empty string.
            if (!ErrorMsg.IsError((int)err.no, err.note))
            {
                return string.Empty;
            }

            return err.note;
        }

        /// <summary>
        /// 直接根据错误码给出相应的消息
        /// </summary>
        /// <returns></returns>
        public string GetFormatErrorMsgByInt(int nErrCode)
        {
            if (0 == nErrCode)
            {
                return string.Empty;
            }

            // Any non-zero value is cast to NativeErrCode unchecked, so the converter also
            // receives codes with no named member.
            return CNativeEnumConvert.ConvertToDescription((NativeErrCode)nErrCode);
        }

        /// <summary>
        /// 直接把某个账户的状态信息转换成文本信息
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public string GetFormatStatus(NativeTradeStatus status)
        {
            return status.note;
        }

        /// <summary>
        /// 直接把某个账户的状态转为账户的状态的文本信息
        /// </summary>
        /// <param name="nStatus"></param>
        /// <returns></returns>
        public string GetFormatStatusByInt(int nStatus)
        {
            // The integer is cast to NativeAccountStatus without validation before being
            // described.
            return CNativeEnumConvert.ConvertToDescription((NativeAccountStatus)nStatus);
        }

        //---------------dispose pattner---------------
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            // Both Dispose paths end in Close, so disposing after Close does nothing.
            Close();
        }
    }

    /// <summary>
    /// Adapts native message callbacks to the delegate set, wrapping account ids in
    /// TradingAccountID.
    /// </summary>
    public class CNativeProxyMsgSpi : CNativeTradeMsgSpi
    {
        private CNativeProxyMsgSpiDelegate m_delegates;

        public void InitDelegates(CNativeProxyMsgSpiDelegate delegates)
        {
            m_delegates = delegates;
        }

        public override void OnRspStatus(NativeAccountID id, NativeAccountStatusInfo status)
        {
            // These null checks let callbacks arrive before InitDelegates, or with only some
            // delegates set; such callbacks are dropped.
            if (m_delegates != null && m_delegates.OnRspStatus != null)
                m_delegates.OnRspStatus(new TradingAccountID(id), status);
        }

        public override void OnRspError(NativeAccountID id, NativeError err)
        {
            // The error is split into note and numeric code with no IsError check, so a zero-code
            // error is forwarded as well.
            if (m_delegates != null && m_delegates.OnRspError != null)
                m_delegates.OnRspError(new TradingAccountID(id), err.note, (int)err.no);
        }
    }

    /// <summary>
    /// Turns native position, funds, fill and order callbacks into AccountRecord models, one new
    /// model per callback, each passed to its matching delegate.
    /// </summary>
    public class CNativeProxyDataSpi : CNativeTradeDataSpi
    {
        private CNativeProxyMsgSpiDelegate m_delegates;

        public void InitDelegates(CNativeProxyMsgSpiDelegate delegates)
        {
            m_delegates = delegates;
        }

        /// <summary>
        /// 账户持仓
        /// </summary>
        /// <param name="acc_id"></param>
        /// <param name="pos"></param>
        public override void OnPositionSnapshot(NativeInvestorAccountID acc_id, NativeAccountPosition pos)
        {
            // Uses the same null checks as the message spi: an unset delegate means the snapshot
            // is dropped.
            if (m_delegates != null && m_delegates.OnAccountPositionData != null)
                m_delegates.OnAccountPositionData(new ZenleTec.Services.Model.AccountRecord.AccountPositionModel(acc_id, pos));
        }

        /// <summary>
        /// 账户资金
        /// </summary>
        /// <param name="acc_id"></param>
        /// <param name="acc"></param>
        public override void OnTradingAccount(NativeInvestorAccountID acc_id, NativeInvestorAccount acc)
        {
            if (m_delegates != null && m_delegates.OnAccountSummaryData != null)
                m_delegates.OnAccountSummaryData(new ZenleTec.Services.Model.AccountRecord.AccountSummaryModel(acc_id, acc));
        }

        /// <summary>
        /// 成交记录
        /// </summary>
        /// <param name="fill_record"></param>
        public override void OnOrderFillReport(NativeTradeOrderRecord fill_record)
        {
            if (m_delegates != null && m_delegates.OnAccountTradedRecordData != null)
                m_delegates.OnAccountTradedRecordData(new ZenleTec.Services.Model.AccountRecord.AccountTradedRecordModel(fill_record));
        }

        /// <summary>
        /// 报单记录
        /// </summary>
        /// <param name="order_record"></param>
        public override void OnOrderSnapshot(NativeOrderRecord order_record)
        {
            if (m_delegates != null && m_delegates.OnAccountOrderRecordData != null)
                m_delegates.OnAccountOrderRecordData(new ZenleTec.Services.Model.AccountRecord.AccountOrderRecordModel(order_record));
        }
    }

}
