/*
 * Holds the trade list and the latest depth tick for one contract, subscribes to the market data
 * center for trades and passes results to the view through delegates. Resubscribe and
 * ChangeCodeIDExecute first unsubscribe and clear the data, then SubscribeDealList registers a
 * DealListsService on first use, sets the start of the trading day and queries up to
 * MaxVisibleCount trades. Batches arrive in OnDealLists, which filters out earlier trades, adds
 * the rest in the configured order, trims the list, formats the time labels and notifies the view.
 * A separate depth event replaces CurrentTickEntity when its contract updates. Linked views change
 * the contract through ReceiveGangedMsg unless a parent view model is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class DealDetailsViewModel : BaseGangedViewModel, IDealLists
    {
        /// <summary>
        /// Optional day whose trading periods set the start of the trade filter; null means today.
        /// </summary>
        private DateTime? startDate;

        /// <summary>
        /// 加载盘口信息
        /// </summary>
        public bool IsLoadSubscribe { get; set; } = true;

        /// <summary>
        /// Visible row count taken from the view after each batch.
        /// </summary>
        public int MaxRow = 0;

        private NativeCodeID curCodeID;

        /// <summary>
        /// Previous trade, used to derive each new trade's up/down state; cleared on unsubscribe so
        /// the first trade of a new subscription has no predecessor.
        /// </summary>
        private DealEntity lastDeal;

        /// <summary>
        /// While set, ganged messages are ignored.
        /// </summary>
        private BaseGangedViewModel parentViewModel;

        public Func<int> GetMaxCount;

        public Action<int> OnDealListAction;

        public Action RefreshUIAction;

        public bool NormalOrder => SysGlobals.GlSysSettings.SysTradeSettings.ChooseOrder == ChooseOrderEnum.NormalOrder;

        private TickDeepLevelEntity currentTickEntity;

        private string codeIdtip;

        private List<DealEntity> dealList;

        /// <summary>
        /// Unix-millisecond start of the trading day; OnDealLists drops trades earlier than this or
        /// uses them to reset the list.
        /// </summary>
        private long lastTradeDate = 0;

        public NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                // An empty code falls back to CommonHelper.GetPreCodeID(); the setter does not
                // resubscribe, so callers pair it with Resubscribe or use ChangeCodeIDExecute.
                if (string.IsNullOrEmpty(value.code))
                {
                    curCodeID = CommonHelper.GetPreCodeID();
                }
                else
                {
                    curCodeID = value;
                }
                CurrentTickEntity = curCodeID.GetTickDeepLevelEntity();
                CodeIdtip = $"{curCodeID.code}  {(CurrentTickEntity != null ? CurrentTickEntity.StrSymbolName : string.Empty)}";
                // The financial-data request uses the code and exchange joined as "code.exch".
                ZenleTec.Services.FinanceInfoService.Instance.ReqStockFinancialData(new List<string> { $"{curCodeID.code}.{curCodeID.exch}" });
            }
        }

        public TickDeepLevelEntity CurrentTickEntity
        {
            get { return currentTickEntity; }
            set
            {
                currentTickEntity = value;
                RaisePropertyChanged(nameof(CurrentTickEntity));
            }
        }

        public string CodeIdtip
        {
            get { return codeIdtip; }
            set
            {
                codeIdtip = value;
                RaisePropertyChanged(nameof(CodeIdtip));
            }
        }

        private bool isVisible = true;

        /// <summary>
        /// Also sent as the query's nMaxCount; zero or less turns off trimming in OnDealLists.
        /// </summary>
        public int MaxVisibleCount = 100;

        /// <summary>
        /// With isVisible false, the resubscribe only unsubscribes, because SubscribeDealList
        /// returns early.
        /// </summary>
        public void SetIsVisible(bool isVisible, bool needSubscribe = true)
        {
            this.isVisible = isVisible;
            if (needSubscribe)
            {
                Resubscribe();
            }
        }

        private void UnSubscribeDealList(NativeCodeID codeID)
        {
            // The data center is only told to unsubscribe once a service has been registered; the
            // list and lastDeal are cleared either way.
            if (DealListsService != null)
            {
                DataManager.Instance.MarketDataCenter.unsubscribeDealLists(DealListsService.SpiID);
                SubscribeHelper.UnSubscribeMarketData(codeID.id);
            }
            ClearData();
            lastDeal = null;
        }

        private void SubscribeDealList(NativeCodeID codeID)
        {
            // The repaint comes before the early return, so the cleared list is drawn even when
            // nothing is subscribed.
            RefreshUIAction?.Invoke();
            if (string.IsNullOrEmpty(codeID.code) || !isVisible) { return; }
            RegisterDealLists();
            // Set before the query is sent so the filter in OnDealLists already applies to the
            // first batch.
            lastTradeDate = GetBeginTime(codeID);
            NativeMDQuery query = new NativeMDQuery();
            query.codeID = codeID;
            // The query covers the full time range and is bounded only by nMaxCount.
            query.nBeginTime = 0;
            query.nEndTime = long.MaxValue;
            query.nMaxCount = MaxVisibleCount;
            DataManager.Instance.MarketDataCenter.subscribeDealLists(DealListsService.SpiID, query);
            SubscribeHelper.SubscribeMarketData(curCodeID.id);
        }

        private long GetBeginTime(NativeCodeID codeID, DateTime? date = null)
        {
            // Date order of precedence: the explicit argument, then startDate, then today.
            DateTime dateTime = date ?? startDate ?? DateTime.Today;
            long beginTime = NormalCommon.DateTimeToUnixMillTime(dateTime);
            List<NativeUtcTimePeriod> canTradePeriods = ChartHelper.GetCanTradePeriods(codeID, dateTime, NativeTrdDayDirction.DR_BACKWARD);
            // Uses the begin of the first trading period found by searching backward from the
            // date, or the date's own start when none is found.
            return canTradePeriods.Count > 0 ? canTradePeriods.First().begin : beginTime;
        }

        public List<DealEntity> DealList
        {
            // Created lazily without raising PropertyChanged.
            get { return dealList ?? (dealList = new List<DealEntity>()); }
            set
            {
                dealList = value;
                RaisePropertyChanged(nameof(DealList));
            }
        }

        public DealDetailsViewModel(IUserControl view, NativeCodeID codeId, DateTime? startDate = null) : base(view)
        {
            this.startDate = startDate;
            CurCodeID = codeId;
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public override void Cleanup()
        {
            try
            {
                // Makes a repeated Cleanup a no-op; any exception is logged, not rethrown.
                if (IsCleaned) { return; }
                DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
                UnSubscribeDealList(CurCodeID);
                DealListsService?.UnregisterSpi();
                base.Cleanup();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        public void LoadInitData()
        {
            try
            {
                // An empty code is only logged; loading continues.
                if (string.IsNullOrWhiteSpace(CurCodeID.code))
                {
                    Logger.Info("初始化盘口明细时，读取合约属性出错！");
                }
                CurrentTickEntity = CurCodeID.GetTickDeepLevelEntity();

                if (IsLoadSubscribe)
                {
                    Resubscribe();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (parentViewModel != null) { return; }
            if (gangedMsg.GangedType == GangedType.CodeID && !string.IsNullOrWhiteSpace(gangedMsg.ContractCodeId.code))
            {
                // The same contract is ignored, and ChangeCodeIDExecute runs with isSendMsg false
                // so the received code is not broadcast again.
                if (!gangedMsg.ContractCodeId.Equals(CurCodeID))
                {
                    ChangeCodeIDExecute(gangedMsg.ContractCodeId);
                }
            }
        }

        public void SetParentViewModel(BaseGangedViewModel parentViewModel)
        {
            this.parentViewModel = parentViewModel;
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            // With no current tick, updates are ignored; otherwise the first entity with a
            // matching CodeID replaces it.
            if (currentTickEntity == null) { return; }
            foreach (var tickEntity in e.TickEntitys)
            {
                if (tickEntity.CodeID.Equals(currentTickEntity.CodeID))
                {
                    CurrentTickEntity = tickEntity;
                    RefreshUIAction?.Invoke();
                    break;
                }
            }
        }

        public DealListsService DealListsService { get; set; }

        public void OnDealLists(List<NativeDealList> dataList)
        {
            // Example: with lastTradeDate at 09:00, a batch at 08:59 and 09:01 keeps only the
            // 09:01 trade and clears the list first; if every trade is older, the start is
            // recomputed from the last trade's date and the batch is filtered again.
            bool containsOldData = dataList.Exists(x => x.time < lastTradeDate);
            var reqData = dataList.Where(x => x.time >= lastTradeDate);
            if (containsOldData)
            {
                if (!reqData.Any() && dataList.Count > 0)
                {
                    DateTime currentReqTime = NormalCommon.UnixMillTimeToDateTime(dataList.Last().time);
                    lastTradeDate = GetBeginTime(CurCodeID, currentReqTime);
                    reqData = dataList.Where(x => x.time >= lastTradeDate);
                }
                // Any trade older than the start marks the batch as a fresh snapshot, so the list
                // is replaced instead of extended.
                DealList.Clear();
            }
            foreach (var deal in reqData)
            {
                // Each entity is built from the previous trade, and SetIsUp compares the previous
                // and new prices.
                DealEntity dealEntity = new DealEntity(deal, lastDeal?.GetDeal());
                dealEntity.SetIsUp(lastDeal?.Price, deal.price, lastDeal?.IsUp);
                lastDeal = dealEntity;
                if (NormalOrder)
                {
                    DealList.Add(dealEntity);
                    // Normal order appends the newest at the end and drops index 0; reverse order
                    // inserts at 0 and drops the last item. With MaxVisibleCount 100, the 101st
                    // trade removes one at the far end.
                    if (MaxVisibleCount > 0 && DealList.Count > MaxVisibleCount)
                    {
                        DealList.RemoveAt(0);
                    }
                }
                else
                {
                    DealList.Insert(0, dealEntity);
                    if (MaxVisibleCount > 0 && DealList.Count > MaxVisibleCount)
                    {
                        DealList.RemoveAt(DealList.Count - 1);
                    }
                }
            }
            MaxRow = GetMaxCount();
            FormatDealListTime(DealList, MaxRow);
            // Passes the full batch size, including trades the filter removed.
            OnDealListAction?.Invoke(dataList.Count);
        }

        public void FormatDealListTime(List<DealEntity> list, int maxRow)
        {
            if (list == null || list.Count <= 0) { return; }
            DealEntity lastShowDeal = null;
            // The item at Count − maxRow always gets a full stamp, e.g. 120 items with maxRow 30
            // give index 90; when maxRow exceeds Count the index is negative and never matches.
            int startReqtIndex = list.Count - maxRow;
            int i = 0;
            foreach (var item in list)
            {
                DateTime dateTime = item.GetTime();
                // A full HH:mm:ss is shown for the first item and whenever the minute differs from
                // the previous item, otherwise only seconds: 10:15:59, 10:16:02, 10:16:05 show as
                // "10:15:59", "10:16:02", "05".
                if (i == startReqtIndex || lastShowDeal == null || dateTime.Minute != lastShowDeal.GetTime().Minute)
                {
                    item.FormatTime = dateTime.ToString("HH:mm:ss");
                }
                else
                {
                    item.FormatTime = dateTime.ToString("ss");
                }
                lastShowDeal = item;
                i++;
            }
        }

        public void ClearData()
        {
            // A new list is assigned instead of calling Clear, so PropertyChanged is raised.
            DealList = new List<DealEntity>();
        }

        public void Resubscribe()
        {
            UnSubscribeDealList(CurCodeID);
            SubscribeDealList(CurCodeID);
        }

        public void ChangeCodeIDExecute(NativeCodeID codeID, bool isSendMsg = false)
        {
            // An unchanged contract does nothing, with no resubscribe and no broadcast.
            if (CurCodeID.Equals(codeID)) { return; }
            UnSubscribeDealList(CurCodeID);
            CurCodeID = codeID;
            SubscribeDealList(CurCodeID);
            if (isSendMsg) { SendCodeId(codeID); }
        }

        void RegisterDealLists()
        {
            // Created and registered once per view model and reused by later subscriptions.
            if (DealListsService == null)
            {
                DealListsService = new DealListsService(this);
                DealListsService.RegisterSpi();
            }
        }
    }
}
