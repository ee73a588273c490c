/*
 * Receives callbacks from the native trade-unit set and buffers them for consumers on other
 * threads. Orders, status changes and account bindings are queued. For status and binding, only
 * the newest entry per unit id stays unflagged, and older queued ones get Cancel set. Market data
 * is kept as one live ProgramUnitData per unit id in two dictionaries, and the shared quoteTimes
 * counter records pushes since the last list read so pollers can ask HavaNewData. Plot items are
 * routed to the read-tape service by widget name, and dialog requests are forwarded with a
 * callback that hands results back to the owning service.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using CyvaNix;

namespace BriviVik.Modules.TradeUnit.Services
{
    internal class ProgramTradeSpi : CNativeTradeUnitSetSpi
    {
        /// <summary>
        /// Owning service; Close sets it to null, which is why the calls that use it go through the
        /// null-conditional operator.
        /// </summary>
        private ProgramTradeService m_service;

        /// <summary>
        /// Number of data pushes since the last list read. OnData and RemoveTradeUnit increment it,
        /// both Read...List methods reset it to 0, and HavaNewData tests it, all through
        /// Interlocked because callbacks and readers run on different threads.
        /// </summary>
        private int quoteTimes = 0;
        public ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> TradeUnitLayerSettingDic { get; } = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();

        /// <summary>
        /// Latest data object per unit id. OnData updates an existing entry in place rather than
        /// replacing it, and ReleaseTradeUnit removes it.
        /// </summary>
        public ConcurrentDictionary<int, ProgramUnitData> NativeTradeUnitDataDic { get; } = new ConcurrentDictionary<int, ProgramUnitData>();

        /// <summary>
        /// Holds the same objects as NativeTradeUnitDataDic. ReleaseTradeUnit does not remove from
        /// it, so a released unit's last data stays reachable here.
        /// </summary>
        public ConcurrentDictionary<int, ProgramUnitData> SummaryTradeUnitDataDic { get; } = new ConcurrentDictionary<int, ProgramUnitData>();


        /// <summary>
        /// Newest status per unit id, kept so that the next update for that id can flag the
        /// superseded queued entry.
        /// </summary>
        private ConcurrentDictionary<int, ProgramTradeStatusInfo> m_htTradeUnitStatus = new ConcurrentDictionary<int, ProgramTradeStatusInfo>();

        private ConcurrentDictionary<int, ProgramTradeBindAccountInfo> m_htTradeUnitBindAccounts = new ConcurrentDictionary<int, ProgramTradeBindAccountInfo>();

        private IQuantReadTapeManagerService m_QuantReadTapeManagerService;
        private IStockSelectService m_StockSelectService;
        private IStrategyShowDialogService m_StrategyShowDialogService;

        public ProgramTradeSpi() : base() { }

        /// <summary>
        /// The three services come from the service locator, so they must be registered before this
        /// constructor runs. The parameterless constructor leaves them and all four queues null.
        /// </summary>
        public ProgramTradeSpi(ProgramTradeService servie): base()
        {
            m_QuantReadTapeManagerService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            m_StockSelectService = ServiceLocator.Current.GetInstance<IStockSelectService>();
            m_StrategyShowDialogService = ServiceLocator.Current.GetInstance<IStrategyShowDialogService>();

            this.m_service = servie;
            OrderConfirmQueue = new ConcurrentQueue<TradeUnitOrderInfo>();
            StatusQueue = new ConcurrentQueue<ProgramTradeStatusInfo>();
            BindAccountQueue = new ConcurrentQueue<ProgramTradeBindAccountInfo>();
            StrategyBlinkQueue = new ConcurrentQueue<TradeUnitSignalBlink>();
        }

        internal ConcurrentQueue<TradeUnitOrderInfo> OrderConfirmQueue { get; private set; }

        internal ConcurrentQueue<ProgramTradeStatusInfo> StatusQueue { get; private set; }

        internal ConcurrentQueue<ProgramTradeBindAccountInfo> BindAccountQueue { get; private set; }

        public ConcurrentQueue<TradeUnitSignalBlink> StrategyBlinkQueue { get; private set; }

        /// <summary>
        /// Only drops references. Dictionaries, queues and the counter keep their contents.
        /// </summary>
        public void Close()
        {
            m_QuantReadTapeManagerService = null;
            m_StockSelectService = null;
            m_StrategyShowDialogService = null;
            m_service = null;
        }

        public override void OnLayerSetting(int id, List<NativeLayerSetting> layerSettings, NativeStrategyTradeSetting tradeSetting,  bool rerun)
        {
            // An existing entry is reused and updated in place, keeping the trade setting it was
            // created with. A new entry starts with an empty goods list and this call's
            // tradeSetting.
            if (!TradeUnitLayerSettingDic.TryGetValue(id, out TradeUnitRecreateTradeGoodsInfo tradeUnitRecreateTradeGoodsInfo))
            {
                tradeUnitRecreateTradeGoodsInfo = new TradeUnitRecreateTradeGoodsInfo(id, new List<LayerGoodsSettingModel>(), tradeSetting);
            }

            CyvaNix.Log.Logger.Info($"ProgramTradeService.OnLayerSetting TradeID:{id}, Count:{layerSettings.Count()}, Rerun:{rerun} Start...");

            // Each native layer is turned into a model from ObjectManager and filled by Update.
            // ToList materialises the list once, so EmptyBarCount and UpdateInfo see the same
            // model objects.
            var nativeLayerModelList = layerSettings.Select(layerInfo =>
            {
                var layerModel = ObjectManager.Instance.GetLayerGoodsSettingModel();
                layerModel.Update(layerInfo);
                return layerModel;
            }).ToList();
            
            // On a rerun, bar counts of the unit's existing data are emptied for these layers. If
            // no data has arrived for the id yet, this step is skipped.
            if (rerun && NativeTradeUnitDataDic.TryGetValue(id, out ProgramUnitData quoteTradeUnitData))
            {
                quoteTradeUnitData.EmptyBarCount(nativeLayerModelList);
            }

            tradeUnitRecreateTradeGoodsInfo.UpdateInfo(nativeLayerModelList);

            // True for a fresh setting, false for a rerun.
            tradeUnitRecreateTradeGoodsInfo.Update = !rerun;

            TradeUnitLayerSettingDic.AddOrUpdate(id, tradeUnitRecreateTradeGoodsInfo, (key, value) => { return tradeUnitRecreateTradeGoodsInfo; });
            CyvaNix.Log.Logger.Info($"ProgramTradeService.OnLayerSetting:{id}, Count:{layerSettings.Count()}, Rerun:{rerun} End");
        }

        public override void OnOrder(int id, NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting)
        {
            // Nothing is processed here; id, request and algo setting are bundled and queued for a
            // consumer.
            OrderConfirmQueue.Enqueue(new TradeUnitOrderInfo(id, orderInfo, algoSetting));
        }

        public override void OnStatusUpdate(int id, NativeAutoTradeStatus status)
        {
            // The superseded status is flagged so a consumer dequeuing it can skip it. For
            // example, two updates for id 5 before the consumer runs leave both queued, with the
            // first one's Cancel set to true.
            if (m_htTradeUnitStatus.TryRemove(id, out ProgramTradeStatusInfo otodStatusInfo))
            {
                otodStatusInfo.Cancel = true;
            }

            ProgramTradeStatusInfo tradeUnitStatus = new ProgramTradeStatusInfo(id, status);
            // If another thread adds a status for the same id between TryRemove and TryAdd, TryAdd
            // fails and this status is neither stored nor queued.
            if (m_htTradeUnitStatus.TryAdd(id, tradeUnitStatus))
            {
                StatusQueue.Enqueue(tradeUnitStatus);
            }
        }

        public override void OnAccountBindInfo(int id, NativeTradeAccountBindingInfo[] infos)
        {
            // Same supersede-and-flag pattern as OnStatusUpdate, applied to account bindings.
            if (m_htTradeUnitBindAccounts.TryRemove(id, out ProgramTradeBindAccountInfo otodBindInfo))
            {
                otodBindInfo.Cancel = true;
            }

            ProgramTradeBindAccountInfo tradeUnitBindAccount = new ProgramTradeBindAccountInfo(id, infos);
            if (m_htTradeUnitBindAccounts.TryAdd(id, tradeUnitBindAccount))
            {
                BindAccountQueue.Enqueue(tradeUnitBindAccount);
            }
        }

        public void RestoreSummaryTradeUnit()
        {
            // Iterates a snapshot of the keys. TryGetValue skips ids released while the loop runs.
            foreach (var key in NativeTradeUnitDataDic.Keys.ToList())
            {
                if (NativeTradeUnitDataDic.TryGetValue(key, out ProgramUnitData tradeUnitData))
                {
                    SummaryTradeUnitDataDic.AddOrUpdate(key, tradeUnitData, (k, value) => { return tradeUnitData; });
                }
            }
        }

        /// <summary>
        /// 处理策略行情数据
        /// </summary>
        /// <param name="id">交易单元ID</param>
        /// <param name="nativeTradeUnitData">策略行情数据</param>
        public override void OnData(int id, NativeTradeUnitData nativeTradeUnitData)
        {
            // The summary setting receives the stored trading day before CopyFrom overwrites it,
            // so this order must be kept.
            if (NativeTradeUnitDataDic.TryGetValue(id, out ProgramUnitData programData))
            {
                m_service?.TradingSummarySetting.AddTradingDay(id, programData.TradingDay, nativeTradeUnitData.tradingDay);
                programData.CopyFrom(nativeTradeUnitData);
            }
            else
            {
                // For the first data of a unit, the previous trading day is passed as 0.
                programData = new ProgramUnitData(nativeTradeUnitData);
                m_service?.TradingSummarySetting.AddTradingDay(id, 0, nativeTradeUnitData.tradingDay);
                NativeTradeUnitDataDic.AddOrUpdate(id, programData, (key, value) => { return programData; });
            }

            // The summary entry always points to the same object as the native one.
            SummaryTradeUnitDataDic.AddOrUpdate(id, programData, (key, value) => { return programData; });

            Interlocked.Increment(ref quoteTimes);
        }

        public bool HavaNewData()
        {
            // CompareExchange with 0 and 0 is an atomic read that never changes the value.
            return Interlocked.CompareExchange(ref quoteTimes, 0, 0) > 0;
        }

        public override void OnStrategyTBPlotItem(int id, NativeTBPlotRedirect redirect, Dictionary<string, List<NativeTBPlotItem>> plotItems)
        {
            string logStr = $"TradeSolutionSpi Recevie Market StrategyTBPlot, id:{id}, PlotBarCount:{plotItems.Count}";
            CyvaNix.Log.Logger.Debug(logStr + " Start");

            if (redirect != null && plotItems.Count > 0)
            {
                // For the first widget literal with no redirect name, data goes to the default
                // read tape under the unit's ref id and is dropped when no ref id is found. With a
                // name, it goes to that named read tape, even if the ref id is null.
                if (string.Compare(redirect.redirectWidget, "量化看盘") == 0)
                {
                    if (string.IsNullOrEmpty(redirect.redirectName))
                    {
                        string refID = m_service?.TryGetRefID(id);
                        if (!string.IsNullOrEmpty(refID))
                        {
                            m_QuantReadTapeManagerService.AddData(id, refID, plotItems);
                        }
                    }
                    else
                    {
                        m_QuantReadTapeManagerService.AddDataToAssignReadTape( id, m_service?.TryGetRefID(id), redirect.redirectName, plotItems);
                    }
                }
                else if (string.Compare(redirect.redirectWidget, ModuleItemConstant.SelectStockViewPage.ModuleTitle) == 0 || string.Compare(redirect.redirectWidget, "策略选股回测") == 0)
                {
                    // Forwarded only when the stock-selection service is running a model for this
                    // same unit id and this same service object. The ref id is empty and the
                    // widget name is the target.
                    if (m_StockSelectService.RunningInfo.RunModel != null && m_StockSelectService.RunningInfo.UnitID == id && m_StockSelectService.RunningInfo.ServiceObj == m_service)
                    {
                        m_QuantReadTapeManagerService.AddDataToModuleReadTape(id, string.Empty, redirect.redirectWidget, plotItems);
                    }
                }
            }
        }

        public override void OnShowDialog(int id, NativeShowDialogProperty property)
        {
            // The dialog result returns through setShowDialogData, which passes the unit id and
            // result to the service.
            m_StrategyShowDialogService?.OnNativeShowDialog(m_service?.TryGetGroupKey(id), property, id, setShowDialogData);
        }

        private void setShowDialogData(int unitid, NativeShowDialogResult ret)
        {            
            m_service?.SetShowDialogData(unitid, ret);
        }

        /// <summary>
        /// Pairs a unit id with its live data object. ReadTradeUnitLastData can return null, so the
        /// type is a reference type, and the pair shares the object that OnData keeps updating.
        /// </summary>
        internal class TradeUnitDataInfo
        {
            public int ID { get; set; }
            public ProgramUnitData TradeUnitData { get; set; }
        }

        /// <summary>
        /// Builds a new list per call, in input order, skipping ids without data. Resetting the
        /// counter makes HavaNewData false until the next push.
        /// </summary>
        public List<TradeUnitDataInfo> ReadTradeUnitDataListForSort(List<int> listTradeUnitID)
        {
            List<TradeUnitDataInfo> listQuoteTradeUnitData = new List<TradeUnitDataInfo>();

            foreach (var TradeUnitID in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(TradeUnitID, out ProgramUnitData quoteTradeUnitData))
                {
                    listQuoteTradeUnitData.Add(new TradeUnitDataInfo()
                    {
                        ID = TradeUnitID,
                        TradeUnitData = quoteTradeUnitData
                    });
                }
            }

            Interlocked.Exchange(ref quoteTimes, 0);

            return listQuoteTradeUnitData;
        }


        private List<TradeUnitDataInfo> listTradeUnitDataList = new List<TradeUnitDataInfo>();

        /// <summary>
        /// Clears and refills the one shared list, so a result returned earlier changes on the next
        /// call, and two concurrent callers would write to the same list.
        /// </summary>
        public List<TradeUnitDataInfo> ReadTradeUnitDataList(List<int> listTradeUnitID)
        {
            listTradeUnitDataList.Clear();

            foreach (var TradeUnitID in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(TradeUnitID, out ProgramUnitData quoteTradeUnitData))
                {
                    listTradeUnitDataList.Add(new TradeUnitDataInfo()
                    {
                        ID = TradeUnitID,
                        TradeUnitData = quoteTradeUnitData
                    });
                }
            }

            Interlocked.Exchange(ref quoteTimes, 0);

            return listTradeUnitDataList;
        }


        public ProgramUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            if (NativeTradeUnitDataDic.TryGetValue(tradeUnitID, out ProgramUnitData quoteTradeUnitData))
            {
                return quoteTradeUnitData;
            }

            return null;
        }

        /// <summary>
        /// Removes nothing. It only bumps the counter so pollers see pending data and refresh.
        /// </summary>
        public void RemoveTradeUnit(int tradeUnitID)
        {
            Interlocked.Increment(ref quoteTimes);
        }


        /// <summary>
        /// The released object stays referenced from SummaryTradeUnitDataDic.
        /// </summary>
        public void ReleaseTradeUnit(int tradeUnitID)
        {
            if (NativeTradeUnitDataDic.TryRemove(tradeUnitID, out ProgramUnitData quoteTradeUnitData))
            {
                quoteTradeUnitData.ReleaseOrignalObject();
            }
        }

        /// <summary>
        /// A queued status entry; Cancel is set once a newer status for the same id replaces it.
        /// </summary>
        internal class ProgramTradeStatusInfo
        {
            public ProgramTradeStatusInfo(int id, NativeAutoTradeStatus info)
            {
                ID = id;
                Info = info;
                Cancel = false;
            }

            public int ID { get; private set; }

            public NativeAutoTradeStatus Info { get; private set; }

            public bool Cancel { get; set; }
        }

        /// <summary>
        /// A queued account-binding entry, flagged through Cancel in the same way as
        /// ProgramTradeStatusInfo.
        /// </summary>
        internal class ProgramTradeBindAccountInfo
        {
            public ProgramTradeBindAccountInfo(int id, NativeTradeAccountBindingInfo[] infos)
            {
                ID = id;
                Infos = infos;
                Cancel = false;
            }

            public int ID { get; private set; }

            public NativeTradeAccountBindingInfo[] Infos { get; private set; }

            public bool Cancel { get; set; }
        }

        /// <summary>
        /// Key of unit id plus goods id. It also serves as its own equality comparer.
        /// </summary>
        internal class TradeUnitQuoteKey : IEqualityComparer<TradeUnitQuoteKey>
        {
            public TradeUnitQuoteKey(int id, int instrumentSeq)
            {
                ID = id;
                GoodsID = instrumentSeq;
            }

            public int ID { get; private set; }

            public int GoodsID { get; private set; }

            public override bool Equals(object obj)
            {
                // The type test also returns false for null.
                if (!(obj is TradeUnitQuoteKey))
                {
                    return false;
                }

                TradeUnitQuoteKey other = obj as TradeUnitQuoteKey;
                return ID == other.ID && GoodsID == other.GoodsID;
            }

            public override int GetHashCode()
            {
                // The id goes into the high 32 bits and GoodsID is XORed into the low bits. The
                // long hash then folds both halves. For ID 1 and GoodsID 2, the value 0x1_00000002
                // gives 2 ^ 1 = 3.
                long hash = ID;
                hash = (hash << 32) ^ GoodsID;
                return hash.GetHashCode();
            }

            /// <summary>
            /// Same equality rule as Equals(object), so an instance can be passed wherever an
            /// IEqualityComparer is needed.
            /// </summary>
            public bool Equals(TradeUnitQuoteKey x, TradeUnitQuoteKey y)
            {
                return x.ID == y.ID && x.GoodsID == y.GoodsID;
            }

            public int GetHashCode(TradeUnitQuoteKey obj)
            {
                long hash = obj.ID;
                hash = (hash << 32) ^ obj.GoodsID;
                return hash.GetHashCode();
            }
        }

        /// <summary>
        /// Same shape as the status entry, holding a native strategy and its own Cancel flag.
        /// </summary>
        internal class ProgramTradeStrategyInfo
        {
            public ProgramTradeStrategyInfo(int id, NativeTradeUnitStrategy strategy)
            {
                ID = id;
                Info = strategy;
                Cancel = false;
            }

            public int ID { get; private set; }

            public NativeTradeUnitStrategy Info { get; private set; }

            public bool Cancel { get; set; }
        }
    }
}
