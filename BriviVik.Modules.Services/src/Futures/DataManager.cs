/*
 * Process-wide singleton that lazily creates the native service wrappers (authentication, trade
 * center, quote agent, common native functions) and owns the market data subscription state.
 * Callers describe the code id sets they want through SubscribeMarketData and SubscribeSnapshot,
 * which only compute pending diffs against the applied sets under lockHelper. A background loop
 * started by SubscribeAll, which Init calls, applies those diffs every 100 ms through the quote
 * agent using the depth handler's SpiID. UnSubscriber ends that loop and unregisters the handlers.
 * System events are requested through NativeCommon and tracked in SystemEventInfoDic.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CyvaNix.Common;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.DAL;


namespace BriviVik.Modules.Services.Futures
{
    public class DataManager
    {
        /// <summary>
        /// Created on first access with the shared MobileRequest; this getter takes no lock.
        /// </summary>
        public NoticeService NoticeService
        {
            get
            {
                if (noticeService == null)
                {
                    noticeService = new NoticeService(this.MobileRequest);
                }
                return noticeService;
            }
        }

        /// <summary>
        /// Reads the property only to force the notice service to be created now rather than on
        /// first use.
        /// </summary>
        public void InitNoticeService()
        {
            NoticeService nService = this.NoticeService;
        }

        /// <summary>
        /// Private so the only instance is the one created by Instance.
        /// </summary>
        private DataManager() { }

        public string SettingDirPath { get; set; }

        private NoticeService noticeService = null;
        /// <summary>
        /// Polled by the background loop in SubscribeAll; once UnSubscriber sets it the loop ends,
        /// and SubscribeAll never restarts it because depthQuoteService is then already set.
        /// </summary>
        private bool bExit = false;

        private static readonly object lockManager = new object();
        private static readonly object lockHelper = new object();

        //实现单例模式
        private static volatile DataManager _instance = null;
        /// <summary>
        /// Double-checked locking: the volatile field lets the unlocked null check see a fully
        /// built instance, and the second check inside the lock stops two threads from each
        /// creating one.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (lockManager)
                    {
                        if (_instance == null)
                        {
                            _instance = new DataManager();
                        }
                    }
                }
                return _instance;
            }
        }

        private IAuthenticationClr athenService = null;
        private GlobalMsgNotify globalMsgNotify = null;
        private torsafen.ITradeDataCallbackClr tradeDataCallback = null;
        private MobileRequest mobileRequest = null;

        /// <summary>
        /// On first access the soft version is set before Init, and Init receives GlobalMsgNotify
        /// and MobileRequest, creating those two as well if needed.
        /// </summary>
        public IAuthenticationClr AuthenService
        {
            get
            {
                if (athenService == null)
                {
                    athenService = new CAuthenticationWrapper();
                    athenService.SetSoftVersion(DefineHelper.Instance.NativeSoftVersion);
                    athenService.Init(this.GlobalMsgNotify, MobileRequest);
                }
                return athenService;
            }
        }

        public GlobalMsgNotify GlobalMsgNotify
        {
            get
            {
                return globalMsgNotify ?? (globalMsgNotify = new GlobalMsgNotify());
            }
        }

        public MobileRequest MobileRequest
        {
            get
            {
                return mobileRequest ?? (mobileRequest = new MobileRequest());
            }
        }

        private ITradeServiceClr tradeService = null;
        public ITradeServiceClr TradeService
        {
            get
            {
                return tradeService ?? (tradeService = CServiceFactory.CreateService());
            }
        }

        private torsafen.ITradeCenterClr tradeCenterClr = null;

        /// <summary>
        /// Under lockManager the data callback is built on DataCenter and attached before the trade
        /// center is returned, so no caller gets a trade center without its callback. Monitor locks
        /// are reentrant, so taking lockManager here after Instance did is harmless.
        /// </summary>
        public ITradeCenterClr TradeCenterClr
        {
            get
            {
                lock (lockManager)
                {
                    if (tradeCenterClr == null)
                    {
                        tradeDataCallback = new TradeDataCallback(this.DataCenter);
                        tradeCenterClr = TradeService.GetTradeCenter();
                        tradeCenterClr.SetTradeDataCallback(tradeDataCallback);
                    }
                    return tradeCenterClr;
                }
            }
        }
        /// <summary>
        /// Returns null until TradeCenterClr has been accessed once, since only that getter creates
        /// the callback.
        /// </summary>
        public TradeDataCallback TradeDataCallback
        {
            get
            {
                if (tradeDataCallback!=null)
                {
                    return this.tradeDataCallback as TradeDataCallback;
                }
                return null;
            }
        }

        private IQuoteAgentClr quoteAgent = null;
        /// <summary>
        /// Locked so that concurrent first readers create the quote agent only once.
        /// </summary>
        public IQuoteAgentClr MarketDataCenter
        {
            get
            {
                lock (lockManager)
                {
                    InitMarketDataCenter();
                    return quoteAgent;
                }
            }
        }

        /// <summary>
        /// Not locked itself; the MarketDataCenter getter calls it under lockManager, while Init
        /// calls it directly.
        /// </summary>
        private void InitMarketDataCenter()
        {
            if (quoteAgent == null)
            {
                quoteAgent = TradeService.GetQuoteAgent();
            }
        }

        private CNativeCodeProperty nativeCodeProperty = null;
        public CNativeCodeProperty NativeCodeProperty
        {
            get
            {
                return nativeCodeProperty ?? (nativeCodeProperty = new CNativeCodeProperty());
            }
        }

        private CNativeCommon nativeCommon = null;
        public CNativeCommon NativeCommon
        {
            get
            {
                if (nativeCommon == null)
                {
                    nativeCommon = new CNativeCommon();
                    // The system event handler is registered with this manager as soon as the
                    // native common object is created, before any caller can request an event.
                    nativeCommon.registerSystemEventSpi(new Common.SystemEventSpi(this));
                }
                return nativeCommon;
            }
        }

        private Common.TradeAccountConfig tradeAccountConfig = null;
        public Common.TradeAccountConfig TradeAccountConfig
        {
            get
            {
                return tradeAccountConfig ?? (tradeAccountConfig = new Common.TradeAccountConfig());
            }
        }

        private IAdjustPositionClr adjustPositionClr = null;
        public IAdjustPositionClr AdjustPositionClr
        {
            get
            {
                if (adjustPositionClr == null)
                {
                    adjustPositionClr = TradeService.GetAdjustPosition();
                }
                return adjustPositionClr;
            }
        }

        private IMobileServiceClr mobileServiceClr = null;

        public IMobileServiceClr MobileServiceClr
        {
            get
            {
                if (mobileServiceClr == null)
                {
                    mobileServiceClr = TradeService.GetMobileService();
                }
                return mobileServiceClr;
            }
        }

        #region 系统通知
        public Action<NativeSystemEventType, NativeError> OnNativeSystemEvent { get; set; }
        /// <summary>
        /// ReqNativeSystemEvent resets the entry for a requested event type to false.
        /// </summary>
        public ConcurrentDictionary<NativeSystemEventType, bool> SystemEventInfoDic = new ConcurrentDictionary<NativeSystemEventType, bool>();
        public Action<NativeSystemEventType> OnReqNativeSystemEvent { get; set; }
        #endregion
        #region 梳理产品属性变化
        public Action<List<NativeCategory>> OnUpdateCodeProperty { get; set; }
        public Action<NativeCodeID, bool> OnUserCodePropertyChange { get; set; }
        public Action<bool> OnUserCodeImporting { get; set; }
        #endregion

        public event EventHandler<bool> OnSoftReset;

        /// <summary>
        /// Per-broker-id cache filled by GetTradeChannels under lockTCHelper; only successful
        /// lookups are stored.
        /// </summary>
        private Dictionary<string, List<TradeChannel>> TradeChannelDic = new Dictionary<string, List<TradeChannel>>();

        /// <summary>
        /// Not cached: every call queries the authentication service. With bOnlyHaveIps, channels
        /// whose server list is null or empty are dropped. The result is always sorted by Seat and
        /// is empty if the service returns nothing.
        /// </summary>
        public List<Entities.TradeChannelEntity> GetTradeChannelEntityList(Broker broker, bool bOnlyHaveIps = false)
        {
            List<TradeChannelEntity> list = new List<TradeChannelEntity>();
            List<TradeChannel> lists = new List<torsafen.TradeChannel>();
            this.AuthenService.GetTradeChannelsByBroker(broker, out lists);
            if (lists != null && lists.Count > 0)
            {
                if (bOnlyHaveIps)
                {
                    lists = lists.Where(c=>c.serverList!=null&&c.serverList.Count>0).ToList();
                }
                list = lists.Select(item => new Entities.TradeChannelEntity(item)).ToList();
            }
            return list.OrderBy(item => item.Seat).ToList();
        }

        /// <summary>
        /// A failed lookup shows a warning and returns an empty list without caching it, so the
        /// next call for that broker queries again.
        /// </summary>
        public List<TradeChannel> GetTradeChannels(Broker broker)
        {
            List<TradeChannel> lists = new List<TradeChannel>();
            lock (lockTCHelper)
            {
                if (this.TradeChannelDic.ContainsKey(broker.id))
                {
                    lists = this.TradeChannelDic[broker.id];
                }
                else
                {
                    var ltcs = new List<TradeChannel>();
                    var cr = this.AuthenService.GetTradeChannelsByBroker(broker, out ltcs);
                    if (cr.Succcess)
                    {
                        ltcs = ltcs.OrderBy(item => item.seat).ToList();
                        this.TradeChannelDic.Add(broker.id, ltcs);
                        lists = ltcs;
                    }
                    else
                    {
                        ClientMessage.ShowMessage("通道查询失败", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, cr.note);
                    }
                }

            }
            return lists;
        }

        static readonly object lockTCHelper = new object();
        /// <summary>
        /// Queries the authentication service on every call and returns the brokers sorted by
        /// Broker, or an empty list.
        /// </summary>
        public List<Entities.TradeBrokerEntity> GetAllBrokers()
        {
            List<Entities.TradeBrokerEntity> list = new List<TradeBrokerEntity>();
            List<Broker> lists = new List<Broker>();
            this.AuthenService.GetAllBrokers(out lists);
            if (lists != null && lists.Count > 0)
            {
                list = lists.Select(item => new Entities.TradeBrokerEntity(item)).ToList();
            }
            return list.OrderBy(item => item.Broker).ToList();
        }

        /// <summary>
        /// A fresh request id is taken for each call, the request is sent with its retry count and
        /// interval, the event type is marked false in SystemEventInfoDic, and only then is the
        /// optional listener told.
        /// </summary>
        public void ReqNativeSystemEvent(NativeSystemEventType systemEventType, int tryTimes = 1, long intervalMillSecs = 0)
        {
            int id = NativeCommon.getRequestID();
            NativeCommon.reqSystemEvent(systemEventType, id, tryTimes, intervalMillSecs);
            SystemEventInfoDic[systemEventType] = false;

            if (OnReqNativeSystemEvent != null)
            {
                OnReqNativeSystemEvent(systemEventType);
            }
        }

        /// <summary>
        /// Order matters: the quote agent exists before SubscribeAll registers handlers on it, and
        /// the after-soft-login event is requested last, once. The market privilege and event mask
        /// are set only when isCydaVik is true.
        /// </summary>
        public void Init(bool isCydaVik)
        {
            InitMarketDataCenter();
            if (isCydaVik == true)
            {
                NativeCommon.setSystemEventMarketPrivilege((int)SystemEventPrivilege.IsCydaVik);
                NativeCommon.setSystemEventMaskType((int)NativeSystemEventType.SE_MsgNotify);
            }
            this.SubscribeAll();
            this.ReqNativeSystemEvent(NativeSystemEventType.SE_AfterSoftLogin, 1);
        }

        public void ReqSoftReset(bool isResetOther)
        {
            // Either reset kind is requested with 3 tries spaced 60000 ms apart.
            this.ReqNativeSystemEvent(isResetOther ? NativeSystemEventType.SE_SoftResetOther : NativeSystemEventType.SE_SoftReset, 3, 60000);
        }
        /// <summary>
        /// Raises OnSoftReset with this manager as the sender; nothing happens if no handler is
        /// attached.
        /// </summary>
        public void RspSoftReset(bool bResetOther)
        {
            if (OnSoftReset != null)
            {
                OnSoftReset(this, bResetOther);
            }
        }
        #region 行情的接口 包括批量订阅 实时报价等
        /// <summary>
        /// Registers the status handler only once and keeps its SpiID so UnSubscriber can
        /// unregister it.
        /// </summary>
        private void InitQuoteStatusService()
        {
            if (quoteStatusService == null)
            {
                quoteStatusService = new QuoteStatusService(this.DataCenter);
                quoteStatusService.SpiID = MarketDataCenter.registerStatusSpi(quoteStatusService);
            }
        }

        DepthQuoteService depthQuoteService = null;
        QuoteStatusService quoteStatusService = null;
        /// <summary>
        /// Runs once: the depth handler doubles as the already-started marker. A background loop
        /// then flushes pending quote and snapshot changes every 100 ms until UnSubscriber sets
        /// bExit.
        /// </summary>
        private void SubscribeAll()
        {
            if (depthQuoteService != null)
                return;
            InitQuoteStatusService();
            //负责动态行情数据分发
            this.depthQuoteService = new DepthQuoteService(this.DataCenter);
            this.depthQuoteService.SpiID = this.MarketDataCenter.registerSpi(this.depthQuoteService);
            Task.Run(async () =>
            {
                while (bExit == false)
                {
                    await Task.Delay(100);
                    SubscribeMarketData();
                }
            });
        }

        /// <summary>
        /// Offline mode registers only the status handler; no depth handler is created and no
        /// background loop is started.
        /// </summary>
        public void SubscribeAllOffLine()
        {
            InitQuoteStatusService();
        }

        /// <summary>
        /// Sets the exit flag first so the loop stops its next pass, then unregisters each handler
        /// that was created, using its stored SpiID, and stops the trade data callback if
        /// TradeCenterClr ever created it.
        /// </summary>
        public void UnSubscriber()
        {
            this.bExit = true;
            if (this.quoteStatusService != null)
            {
                MarketDataCenter.unregisterStatusSpi(this.quoteStatusService.SpiID);
            }
            if (depthQuoteService != null)
            {
                MarketDataCenter.unregisterSpi(this.depthQuoteService.SpiID);
                this.depthQuoteService.Stop();
            }
            var tdc = this.tradeDataCallback as TradeDataCallback;
            if (tdc != null)
            {
                tdc.Stop();
            }
        }

        #region 行情批量订阅
        /// <summary>
        /// lastCodeIds is the set already applied to the quote agent; keepCodeIDs and delCodeIDs
        /// are the pending additions and removals that the loop applies next. The three snapshot
        /// lists below play the same roles.
        /// </summary>
        List<long> lastCodeIds = new List<long>();
        List<long> keepCodeIDs = new List<long>();
        List<long> delCodeIDs = new List<long>();

        List<long> lastSnapshotCodeIds = new List<long>();
        List<long> keepSnapshotCodeIDs = new List<long>();
        List<long> delSnapshotCodeIDs = new List<long>();
        //网络开通时，清空上次的合约，再重新订阅
        public void ResetSubscribeCodeIDs()
        {
            lock (lockHelper)
            {
                var tempLastCodeIds = new List<long>(this.lastCodeIds);
                SubscribeMarketData(new List<long>());
                SubscribeMarketData();
                SubscribeMarketData(tempLastCodeIds);
            }
        }

        /// <summary>
        /// Returns copies taken under the lock, so callers never share the live lists with the
        /// loop.
        /// </summary>
        public void GetSubscribeCodeIDs(out List<long> tempLastCodeIds, out List<long> tempLastSnapshotCodeIds)
        {
            lock (lockHelper)
            {
                tempLastCodeIds = new List<long>(this.lastCodeIds);
                tempLastSnapshotCodeIds = new List<long>(this.lastSnapshotCodeIds);
            }
        }

        /// <summary>
        /// 获取批量请求的合约
        /// </summary>
        public bool SubscribeMarketData(List<long> newCodeIds)
        {
            lock (lockHelper)
            {
                keepCodeIDs = newCodeIds.Except(lastCodeIds).ToList();
                delCodeIDs = lastCodeIds.Except(newCodeIds).ToList();
                return keepCodeIDs.Count > 0 || delCodeIDs.Count > 0;
            }
        }
        /// <summary>
        /// Same diffing as SubscribeMarketData, applied to the snapshot lists.
        /// </summary>
        public bool SubscribeSnapshot(List<long> newCodeIds)
        {
            lock (lockHelper)
            {
                keepSnapshotCodeIDs = newCodeIds.Except(lastSnapshotCodeIds).ToList();
                delSnapshotCodeIDs = lastSnapshotCodeIds.Except(newCodeIds).ToList();
                return keepSnapshotCodeIDs.Count > 0 || delSnapshotCodeIDs.Count > 0;
            }
        }
        //全部退订
        public void UnSubscribeSnapshot()
        {
            this.SubscribeSnapshot(new List<long>());
        }

        /// <summary>
        /// Applies the pending diffs to the applied sets and copies them out under lockHelper, then
        /// calls the quote agent outside the lock so native calls never hold it. Removals go out
        /// before additions, and both quote and snapshot requests use the depth handler's SpiID.
        /// </summary>
        private void SubscribeMarketData()
        {
            List<long> llUnsubscribe = null;
            List<long> llSubscribe = null;

            List<long> llSnapUnsubscribe = null;
            List<long> llSnapSubscribe = null;

            lock (lockHelper)
            {
                lastCodeIds.AddRange(keepCodeIDs);
                foreach (var item in delCodeIDs)
                {
                    lastCodeIds.Remove(item);
                }
                if (delCodeIDs.Count > 0)
                {
                    llUnsubscribe = new List<long>(delCodeIDs);
                    delCodeIDs.Clear();
                }
                if (keepCodeIDs.Count > 0)
                {
                    llSubscribe = new List<long>(keepCodeIDs);
                    keepCodeIDs.Clear();
                }

                lastSnapshotCodeIds.AddRange(keepSnapshotCodeIDs);
                foreach (var item in delSnapshotCodeIDs)
                {
                    lastSnapshotCodeIds.Remove(item);
                }
                if (delSnapshotCodeIDs.Count > 0)
                {
                    llSnapUnsubscribe = new List<long>(delSnapshotCodeIDs);
                    delSnapshotCodeIDs.Clear();
                }
                if (keepSnapshotCodeIDs.Count > 0)
                {
                    llSnapSubscribe = new List<long>(keepSnapshotCodeIDs);
                    keepSnapshotCodeIDs.Clear();
                }

            }
            if (llUnsubscribe != null)
            {
                // The long ids are turned into native code ids through ContractPropertyData before
                // being sent.
                this.MarketDataCenter.unsubscribeQuote(this.depthQuoteService.SpiID, this.DataCenter.ContractPropertyData.GetCodeIDs(llUnsubscribe));
            }
            if (llSubscribe != null)
            {
                this.MarketDataCenter.subscribeQuote(this.depthQuoteService.SpiID, this.DataCenter.ContractPropertyData.GetCodeIDs(llSubscribe));
            }

            if (llSnapUnsubscribe != null)
            {
                this.MarketDataCenter.unsubscribeSnapshot(this.depthQuoteService.SpiID, this.DataCenter.ContractPropertyData.GetCodeIDs(llSnapUnsubscribe));
            }
            if (llSnapSubscribe != null)
            {
                this.MarketDataCenter.subscribeSnapshot(this.depthQuoteService.SpiID, this.DataCenter.ContractPropertyData.GetCodeIDs(llSnapSubscribe));
            }
        }

        /// <summary>
        /// Conditional on DEBUG, so calls to it are removed from builds without that symbol; it
        /// prints a header with the list name and count, then one line per code.
        /// </summary>
        [Conditional("DEBUG")]
        private void OutputCodeList(List<long> codeIds, string name)
        {
            if (codeIds == null)
                return;
            Console.WriteLine(string.Format("---- {0} {1} ----", name, codeIds.Count));
            foreach (var item in codeIds)
            {
                var nCodeId = item.GetCodeID();
                Console.WriteLine(name + " " + nCodeId.code);
            }
        }
        #endregion

        #endregion
        #region 处理数据服务
        /// <summary>
        /// Created together with the manager and shared by the trade data callback and the quote
        /// handlers built above.
        /// </summary>
        private DataCenter dataCenter = new DataCenter();
        public DataCenter DataCenter
        {
            get
            {
                return this.dataCenter;
            }
        }
        #endregion

        public bool IsAfterSoftLogin
        {
            get;
            set;
        }

        #region MyRegion
        /// <summary>
        /// Shows an error only when the call failed and carries a non-empty message; successes and
        /// failures without a message are ignored.
        /// </summary>
        private void ProcessCallResult(CallResult cr)
        {
            if (!cr.Succcess && !string.IsNullOrEmpty(cr.errMsg))
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, cr.errMsg);
        }

        #endregion

    }
}
