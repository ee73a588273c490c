/*
 * Feeds a tick-by-tick trade list for one contract. It subscribes to deal-list pushes through a
 * DealListsService, turns each pushed record into a DealEntity and keeps at most MaxVisibleCount
 * of them, oldest-first or newest-first. The latest depth quote for the contract is tracked from a
 * data-center event, and a tip shows the code and name. The contract comes from the constructor
 * argument, else the last linked message, else a default, and the first subscription runs on a
 * background task. Changing contract unsubscribes, clears the list and resubscribes; Cleanup
 * detaches the event and the service.
 */
using DevExpress.Mvvm;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class MarketDetailsViewModel : BaseGangedViewModel, IDealLists
    {
        /// <summary>
        /// Raised when a linked message names a different contract; the view-model does not switch
        /// contract itself, the handler is expected to call ChangeCodeIDExecute.
        /// </summary>
        public Action<torsafen.NativeCodeID> ActionReceiveGangedMsg;

        protected IDealDetails view;

        private DateTime? startDate;
        
        /// <summary>
        /// Passed to FormatDealListTime, where the row at Count minus MaxRow always gets a full
        /// time stamp.
        /// </summary>
        public int MaxRow = 0;

        private List<DealEntity> dealList;

        private torsafen.NativeCodeID curCodeID;

        /// <summary>
        /// 最近一次最新
        /// </summary>
        private DealEntity lastDeal;

        /// <summary>
        /// True appends the newest deal at the end and trims from the front; false inserts at the
        /// front and trims from the end.
        /// </summary>
        private bool normalOrder = false;
        /// <summary>
        /// Once set, ReceiveGangedMsg ignores all linked messages.
        /// </summary>
        private BaseGangedViewModel parentViewModel;
        private TickDeepLevelEntity currentTickEntity;
        private string codeIdtip;

        /// <summary>
        /// 当前合约
        /// </summary>
        public torsafen.NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                // Setting the contract refreshes the depth quote and the tip but does not
                // subscribe; the tip falls back to the bare code when no depth entity exists.
                CurrentTickEntity = curCodeID.GetTickDeepLevelEntity();
                CodeIdtip = string.Format("{0}  {1}", curCodeID.code, 
                    CurrentTickEntity != null ? CurrentTickEntity.StrSymbolName : string.Empty);
            }
        }

        /// <summary>
        /// 当前深度行情
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity
        {
            get { return currentTickEntity; }
            set
            {
                currentTickEntity = value;
                RaisePropertyChanged("CurrentTickEntity");
            }
        }

        public string CodeIdtip
        {
            get { return codeIdtip; }
            set
            {
                codeIdtip = value;
                RaisePropertyChanged("CodeIdtip");
            }
        }

        private void UnSubscribeDealList(torsafen.NativeCodeID codeID)
        {
            // The service is created only on the first successful subscribe, so it can still be
            // null here.
            if (DealListsService != null)
            {
                DataManager.Instance.MarketDataCenter
                    .unsubscribeDealLists(DealListsService.SpiID);
            }
            ClearData();
            lastDeal = null;
        }

         private void SubscribeDealList(torsafen.NativeCodeID codeID)
        {
            // An empty code neither subscribes nor creates the service.
            if (string.IsNullOrEmpty(codeID.code))
                return;

            if (DealListsService == null)
            {
                DealListsService = new DealListsService(this);
                DealListsService.RegisterSpi();
            }

            torsafen.NativeMDQuery query = new torsafen.NativeMDQuery();
            query.codeID = codeID;

            // The start defaults to today; when the helper returns trading periods searched
            // backward from that date, the first period's begin replaces the plain date time.
            DateTime date = startDate.HasValue ? (DateTime)startDate : DateTime.Today;
            long startTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(date);

            var canTradePeroids = ChartHelper.GetCanTradePeriods(codeID, date, torsafen.NativeTrdDayDirction.DR_BACKWARD);
            if (canTradePeroids.Count > 0)
            {
                startTime = canTradePeroids.First().begin;
            }

            query.nBeginTime = startTime;
            // End time and count are unbounded, so every deal from the start time onward is
            // requested.
            query.nEndTime = long.MaxValue;
            query.nMaxCount = long.MaxValue;
            DataManager.Instance.MarketDataCenter
                .subscribeDealLists(DealListsService.SpiID, query);
        }

        /// <summary>
        /// 历史成交明细列表
        /// </summary>
        public List<DealEntity> DealList
        {
            get { return dealList ?? (dealList = new List<DealEntity>()); }
            // The setter replaces the whole list and raises a change; OnDealLists relies on this
            // by publishing a new list instead of editing the bound one.
            set
            {
                dealList = value;
                RaisePropertyChanged("DealList");
            }
        }
        /// <summary>
        /// Zero or a negative value turns trimming off.
        /// </summary>
        public int MaxVisibleCount = 100;
        public MarketDetailsViewModel(IDealDetails view, torsafen.NativeCodeID codeId, bool normalOrder, DateTime? startDate = null)
            :base(view)
        {
            this.view = view;
            this.startDate = startDate;
            this.normalOrder = normalOrder;
            // An empty code falls back first to the last linked contract, then to the default
            // code.
            if (string.IsNullOrEmpty(codeId.code))
            {
                CurCodeID = base.GetGangedMsg().ContractCodeId;
                if (string.IsNullOrEmpty(CurCodeID.code))
                {
                    CurCodeID = SysGlobals.GetDefaultCodeID(false, true);
                }
            }
            else
            {
                CurCodeID = codeId;
            }
            // The depth event is attached before the background load starts, so a quote arriving
            // meanwhile still updates CurrentTickEntity.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged +=
                MarketDataDeepLevelData_DataDeepLevelDataChanged;

            // LoadInitData runs on the thread pool and logs its own exceptions instead of
            // throwing.
            Task.Run(() =>
            {
                LoadInitData();
            });
        }

        public override void Cleanup()
        {
            try
            {
                // A repeated Cleanup returns at once rather than unsubscribing twice.
                if (IsCleaned)
                {
                    return;
                }

                DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -=
                    MarketDataDeepLevelData_DataDeepLevelDataChanged;
                // Unsubscribing clears the list and lastDeal before the service's SPI is
                // unregistered.
                UnSubscribeDealList(CurCodeID);
                if (DealListsService != null)
                {
                    DealListsService.UnregisterSpi();
                }
                base.Cleanup();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        private void LoadInitData()
        {
            try
            {
                CurrentTickEntity = CurCodeID.GetTickDeepLevelEntity();

                SubscribeDealList(CurCodeID);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 接收联动消息
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (parentViewModel != null)
                return;

            // Only code-type messages with a non-empty code that differs from the current contract
            // are passed on.
            if (gangedMsg.GangedType == GangedType.CodeID && !string.IsNullOrEmpty(gangedMsg.ContractCodeId.code))
            {
                if (!gangedMsg.ContractCodeId.Equals(this.CurCodeID))
                {
                    if (ActionReceiveGangedMsg != null)
                    {
                        ActionReceiveGangedMsg(gangedMsg.ContractCodeId);
                    }
                }
            }
        }

        /// <summary>
        /// 发送CodeID联动消息
        /// </summary>
        /// <param name="codeId"></param>
        public void SendCodeId(torsafen.NativeCodeID codeId)
        {
            base.SendCodeId(codeId, false, null);
        }

        public void SetParentViewModel(BaseGangedViewModel parentViewModel)
        {
            this.parentViewModel = parentViewModel;
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (string.IsNullOrEmpty(curCodeID.code))
            {
                return;
            }

            foreach (var item in e.TickEntitys)
            {
                if (item.CodeID.Equals(curCodeID))
                {
                    CurrentTickEntity = item;
                    return;
                }
            }
        }

        #region IDealLists 成员

        public DealListsService DealListsService
        {
            get;
            set;
        }
        public void OnDealLists(List<torsafen.NativeDealList> dataList)
        {
            // Works on a copy so the bound list is not changed in place; the copy is published in
            // one assignment after the loop.
            List<DealEntity> list = new List<DealEntity>(DealList);
            foreach (var item in dataList)
            {
                // The first deal after a subscribe gets null for the previous deal, price and up
                // flag.
                DealEntity deal = new DealEntity(item, lastDeal == null ? null : lastDeal.GetDeal());
                deal.SetIsUp(lastDeal?.Price, item.price, lastDeal?.IsUp);

                lastDeal = deal;
                if (normalOrder)
                {
                    
                    list.Add(deal);
                    // Example: with MaxVisibleCount 100 and 100 rows, adding a deal gives 101 and
                    // RemoveAt(0) drops the oldest.
                    if (MaxVisibleCount > 0 && list.Count > MaxVisibleCount)
                        list.RemoveAt(0);
                }
                else
                {
                    list.Insert(0, deal);
                    if (MaxVisibleCount > 0 && list.Count > MaxVisibleCount)
                        list.RemoveAt(list.Count - 1);
                }
                
            }
            DealList = list;
            if (normalOrder)
            {
                // Only oldest-first order asks the view to reposition its top row.
                view.LocateTopRowIndex();
            }
            FormatDealListTime(list, MaxRow);
        }

        public void FormatDealListTime(List<DealEntity> list, int maxRow)
        {
            if (list == null || list.Count <= 0)
                return;
            DealEntity old = null;
            // The first row, any row whose minute differs from the row before, and the row at
            // Count minus maxRow get HH:mm:ss; the others show seconds only. Example: 09:30:58,
            // 09:30:59, 09:31:00 show as 09:30:58, 59, 09:31:00. A maxRow of 0 puts start past the
            // end, so that rule never fires.
            int start = list.Count - maxRow;
            int index = 0;
            foreach (var item in list)
            {
                var time = item.GetTime();
                if (index == start || old == null || time.Minute != old.GetTime().Minute)
                {
                    item.FormatTime = time.ToString("HH:mm:ss");
                }
                else
                {
                    item.FormatTime = time.ToString("ss");
                }
                old = item;
                index++;
            }
        }

        #endregion

        public void ClearData()
        {
            // Assigns a new list rather than clearing, so the view gets a property change.
            DealList = new List<DealEntity>();
        }

        /// <summary>
        /// 修改CodeID
        /// </summary>
        /// <param name="codeID"></param>
        public void ChangeCodeIDExecute(torsafen.NativeCodeID codeID)
        {
            // The same contract is a no-op. Otherwise the order is unsubscribe, which clears the
            // deals and lastDeal, then set the contract, then subscribe.
            if (CurCodeID.Equals(codeID))
            {
                return;
            }

            UnSubscribeDealList(CurCodeID);
            CurCodeID = codeID;
            SubscribeDealList(CurCodeID);
        }
    }
}
