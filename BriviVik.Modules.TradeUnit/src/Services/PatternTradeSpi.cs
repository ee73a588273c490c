/*
 * Receives callbacks from the native trade-unit set as overrides of CNativeTradeUnitSetSpi and
 * turns each into data that other threads pick up later. Orders, order records, status changes and
 * account bindings go onto concurrent queues. Layer settings and the newest data per unit ID are
 * kept in dictionaries that replace older values. For status and account bindings, a newer
 * callback marks the older queued item Cancel so a consumer can skip it. OnData raises a counter
 * that HavaNewData reads and the ReadTradeUnitDataList methods reset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    ///     这个就是整个存储过程响应的回调;
    /// </summary>
    internal class PatternTradeSpi : torsafen.CNativeTradeUnitSetSpi
    {
        /// <summary>
        /// Set by the second constructor and cleared by Close. Every use goes through ?., so after
        /// Close the dialog service receives a null group key and dialog results are dropped.
        /// </summary>
        private PatternTradeService m_service;

        /// <summary>
        /// Leaves the queues and both looked-up services unset; only the field initializers run.
        /// </summary>
        public PatternTradeSpi()
        {
        }

        /// <summary>
        /// ServiceLocator.Current must be configured before this runs, since both services are
        /// resolved here.
        /// </summary>
        public PatternTradeSpi(PatternTradeService servie)
        {
            m_QuantReadTapeManagerService
                = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Rpt.IQuantReadTapeManagerService>();
            m_StrategyShowDialogService
                = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Rpt.IStrategyShowDialogService>();
            m_service = servie;
            OrderConfirmQueue = new ConcurrentQueue<ZenleTec.Modules.Entities.TradeUnit.TradeUnitOrderInfo>();
            StatusQueue = new ConcurrentQueue<PatternTradeStatusInfo>();
            BindAccountQueue = new ConcurrentQueue<ProgramTradeBindAccountInfo>();
            StrategyBlinkQueue = new ConcurrentQueue<ZenleTec.Modules.Entities.KChart.TradeUnitSignalBlink>();
            OrderInfoQueue = new ConcurrentQueue<PatternTradeOrderInfo>();
        }

        /// <summary>
        /// Filled by OnOrder; nothing in this class dequeues, so a consumer must drain it away from
        /// the callback thread.
        /// </summary>
        internal ConcurrentQueue<ZenleTec.Modules.Entities.TradeUnit.TradeUnitOrderInfo> OrderConfirmQueue { get; private set; }
        /// <summary>
        /// Receives only the status items that won the TryAdd in OnStatusUpdate. An item's Cancel
        /// turns true once a newer status for the same ID arrives.
        /// </summary>
        internal ConcurrentQueue<PatternTradeStatusInfo> StatusQueue { get; private set; }
        /// <summary>
        /// Works like StatusQueue, fed by OnAccountBindInfo with the same Cancel marking.
        /// </summary>
        internal ConcurrentQueue<ProgramTradeBindAccountInfo> BindAccountQueue { get; private set; }
        public ConcurrentQueue<ZenleTec.Modules.Entities.KChart.TradeUnitSignalBlink> StrategyBlinkQueue { get; private set; }
        /// <summary>
        /// Filled by both OnInventOrder and OnActualOrder; the IsActual flag tells the two kinds
        /// apart.
        /// </summary>
        internal ConcurrentQueue<PatternTradeOrderInfo> OrderInfoQueue { get; private set; }

        /// <summary>
        ///     助手对象放在这里;
        /// </summary>
        private ConcurrentDictionary<int, PatternTradeStatusInfo> m_htTradeUnitStatus
            = new ConcurrentDictionary<int, PatternTradeStatusInfo>();

        /// <summary>
        /// Holds the latest bind-account info per unit ID, so the previous one can be flagged
        /// Cancel when a new one arrives.
        /// </summary>
        private ConcurrentDictionary<int, ProgramTradeBindAccountInfo> m_htTradeUnitBindAccounts
            = new ConcurrentDictionary<int, ProgramTradeBindAccountInfo>();

        /// <summary>
        /// Holds the newest layer settings per unit ID, built by OnLayerSetting.
        /// </summary>
        public ConcurrentDictionary<int, ZenleTec.Modules.Entities.StockUnit.TradeUnitRecreateTradeGoodsInfo>
            TradeUnitLayerSettingDic { get; }
            = new ConcurrentDictionary<int, ZenleTec.Modules.Entities.StockUnit.TradeUnitRecreateTradeGoodsInfo>();

        /// <summary>
        ///     汇总数据缓存;
        /// </summary>
        public ZenleTec.Modules.Entities.TradeUnit.PatternUnitSummaryModel summaryData
            = new ZenleTec.Modules.Entities.TradeUnit.PatternUnitSummaryModel
            {
                SelectedCount = 1,
                NewSeq = 0,
                DBaseAccountTotalLong = 0,
                DBaseAccountTotalShort = 0,
                PositionProfit = 0,
                TodayProfit = 0,
                TotalProfit = 0
            };

        /// <summary>
        ///     存储过程中最近一次的数据存储;
        /// </summary>
        public ConcurrentDictionary<int, torsafen.NativeTradeUnitData> NativeTradeUnitDataDic { get; }
            = new ConcurrentDictionary<int, torsafen.NativeTradeUnitData>();

        /// <summary>
        /// 有些数据非常大;计算时可能会抛异常;准备用为临时拷贝;
        /// </summary>
        public ConcurrentDictionary<int, torsafen.NativeTradeUnitData> SummaryTradeUnitDataDic { get; }
            = new ConcurrentDictionary<int, torsafen.NativeTradeUnitData>();

        public ConcurrentDictionary<int, bool> RemoveTradeUnitDic { get; }
            = new ConcurrentDictionary<int, bool>();

        private ZenleTec.Modules.Interfaces.Rpt.IQuantReadTapeManagerService m_QuantReadTapeManagerService;
        private ZenleTec.Modules.Interfaces.Rpt.IStrategyShowDialogService m_StrategyShowDialogService;

        public void Close()
        {
            m_service = null;
        }

        /// <summary>
        /// Converts the native layer settings into models and stores them in
        /// TradeUnitLayerSettingDic. An existing entry for the ID is updated in place; only a new
        /// entry takes the given tradeSetting.
        /// </summary>
        public override void OnLayerSetting(int id, List<torsafen.NativeLayerSetting> layerSettings,
            torsafen.NativeStrategyTradeSetting tradeSetting, bool rerun)
        {
            ZenleTec.Modules.Entities.StockUnit.TradeUnitRecreateTradeGoodsInfo stockUnitRecreateTradeGoodsInfo;
            if (!TradeUnitLayerSettingDic.TryGetValue(id, out stockUnitRecreateTradeGoodsInfo))
            {
                stockUnitRecreateTradeGoodsInfo =
                    new ZenleTec.Modules.Entities.StockUnit.TradeUnitRecreateTradeGoodsInfo(id,
                        new List<ZenleTec.Modules.Entities.TradeUnit.LayerGoodsSettingModel>(), tradeSetting);
            }

            CyvaNix.Log.Logger.Info($@"PatternTradeService.OnLayerSetting:{id}, {layerSettings.Count()} Start...");

            var nativeLayerSettingList = layerSettings;
            var modelList = new List<ZenleTec.Modules.Entities.TradeUnit.LayerGoodsSettingModel>(nativeLayerSettingList.Count);
            foreach (var nativeLayerSetting in nativeLayerSettingList)
            {
                // The goods source stays Formular when IsSingleQuoteFlagType reports
                // LAYERFLAG_NO_QUOTEREUSE for the layer flag; otherwise it becomes Plate.
                var tradeGoodsSource = ZenleTec.Modules.Entities.TradeUnit.eTradeGoodsSource.Formular;
                if (!ZenleTec.Modules.Entities.TradeUnit.NativeTypeExtension.IsSingleQuoteFlagType(nativeLayerSetting.layerFlag, torsafen.NativeLayerFlagType.LAYERFLAG_NO_QUOTEREUSE))
                {
                    tradeGoodsSource = ZenleTec.Modules.Entities.TradeUnit.eTradeGoodsSource.Plate;
                }

                modelList.Add(new ZenleTec.Modules.Entities.TradeUnit.LayerGoodsSettingModel
                {
                    LayerId = nativeLayerSetting.codeSeq,
                    GoodsSetting = new ZenleTec.Modules.Entities.TradeUnit.GoodsSettingModel(
                        nativeLayerSetting.dataRange,
                        nativeLayerSetting.instrumentTradeSetting,
                        nativeLayerSetting.deviation_mapping,
                        nativeLayerSetting.priceOffset,
                        BriviVik.Common.CLRConverter.ConvertToNativeAutoTradeAlgoSettingInfo(nativeLayerSetting.algoSetting),
                        tradeGoodsSource,
                        nativeLayerSetting.layerFlag
                    )
                });
            }

            stockUnitRecreateTradeGoodsInfo.UpdateInfo(modelList);
            // Update is true for a fresh setting and false when rerun is set.
            stockUnitRecreateTradeGoodsInfo.Update = !rerun;
            // The add and the update store the same object, so the outcome is the same for a new
            // ID or an existing one.
            TradeUnitLayerSettingDic.AddOrUpdate(id, stockUnitRecreateTradeGoodsInfo,
                (key, value) => stockUnitRecreateTradeGoodsInfo);
        }

        public override void OnOrder(int id, torsafen.NativeOrderReq orderInfo,
            torsafen.NativeAutoTradeAlgoSettingInfo algoSetting)
        {
            // Only enqueues the order, so the native callback returns at once and the order is
            // handled elsewhere.
            OrderConfirmQueue.Enqueue(new ZenleTec.Modules.Entities.TradeUnit.TradeUnitOrderInfo(id, orderInfo, algoSetting));
        }

        public override void OnInventOrder(int id, torsafen.NativeOrderRecord order)
        {
            // Virtual order records are queued with IsActual false; OnActualOrder queues the same
            // type with true.
            OrderInfoQueue.Enqueue(new PatternTradeOrderInfo(id, order, false));
        }

        public override void OnActualOrder(int id, torsafen.NativeOrderRecord order)
        {
            OrderInfoQueue.Enqueue(new PatternTradeOrderInfo(id, order, true));
        }

        public override void OnStatusUpdate(int id, torsafen.NativeAutoTradeStatus status)
        {
            // The old item may still sit in StatusQueue. Setting Cancel lets the consumer skip it
            // in favour of the newer one.
            if (m_htTradeUnitStatus.TryRemove(id, out var oldinfo) == true)
            {
                oldinfo.Cancel = true;
            }

            PatternTradeStatusInfo info = new PatternTradeStatusInfo(id, status);
            // If another callback for the same ID adds between the removal and here, TryAdd fails
            // and this status is not queued.
            if (m_htTradeUnitStatus.TryAdd(id, info) == true)
            {
                StatusQueue.Enqueue(info);
            }
        }

        public override void OnAccountBindInfo(int id, torsafen.NativeTradeAccountBindingInfo[] infos)
        {
            // Follows the same replace-and-cancel steps as OnStatusUpdate, for account bindings.
            if (m_htTradeUnitBindAccounts.TryRemove(id, out var oldinfo) == true)
            {
                oldinfo.Cancel = true;
            }

            ProgramTradeBindAccountInfo info = new ProgramTradeBindAccountInfo(id, infos);
            if (m_htTradeUnitBindAccounts.TryAdd(id, info) == true)
            {
                BindAccountQueue.Enqueue(info);
            }
        }

        public override void OnData(int id, torsafen.NativeTradeUnitData nativeTradeUnitData)
        {
            // Both dictionaries get the same object, replacing the previous data for that ID.
            NativeTradeUnitDataDic.AddOrUpdate(id, nativeTradeUnitData, (key, value) => nativeTradeUnitData);
            SummaryTradeUnitDataDic.AddOrUpdate(id, nativeTradeUnitData, (key, value) => nativeTradeUnitData);
            System.Threading.Interlocked.Increment(ref quoteTimes);
        }

        /// <summary>
        /// Counts OnData and RemoveTradeUnit calls since the last read; any value above zero means
        /// there is new data.
        /// </summary>
        private int quoteTimes = 0;
        public bool HavaNewData()
        {
            // CompareExchange with 0 and 0 writes nothing and returns the current value, which
            // makes this an atomic read.
            return System.Threading.Interlocked.CompareExchange(ref quoteTimes, 0, 0) > 0;
        }

        public override void OnShowDialog(int id, torsafen.NativeShowDialogProperty property)
        {
            // The service supplies the group key for the unit ID, and setShowDialogData is handed
            // over as the callback for the dialog's result.
            m_StrategyShowDialogService?.OnNativeShowDialog(m_service?.TryGetGroupKey(id),
                property,
                id,
                setShowDialogData);
        }

        private void setShowDialogData(int unitid, torsafen.NativeShowDialogResult ret)
        {
            m_service?.SetShowDialogData(unitid, ret);
        }

        /// <summary>
        ///     策略下单由于涉及到线程休眠，不能放到OnOrder中执行;
        /// </summary>
        internal class PatternTradeOrderInfo
        {
            public PatternTradeOrderInfo(int id, torsafen.NativeOrderRecord info, bool isActual)
            {
                ID = id;
                Info = info;
                IsActual = isActual;
            }

            public int ID { get; private set; }
            public torsafen.NativeOrderRecord Info { get; private set; }
            public bool IsActual { get; set; }
        }

        internal class PatternTradeStatusInfo
        {
            public PatternTradeStatusInfo(int id, torsafen.NativeAutoTradeStatus info)
            {
                ID = id;
                Info = info;
                Cancel = false;
            }

            public int ID { get; private set; }
            public torsafen.NativeAutoTradeStatus Info { get; private set; }
            public bool Cancel { get; set; }
        }

        internal class ProgramTradeBindAccountInfo
        {
            public ProgramTradeBindAccountInfo(int id, torsafen.NativeTradeAccountBindingInfo[] infos)
            {
                ID = id;
                Infos = infos;
                Cancel = false;
            }

            public int ID { get; private set; }
            public torsafen.NativeTradeAccountBindingInfo[] Infos { get; private set; }
            public bool Cancel { get; set; }
        }


        /// <summary>
        /// Pairs a unit ID with the data last stored for it, as returned by the read methods.
        /// </summary>
        internal class TradeUnitDataInfo
        {
            public int ID { get; set; }
            public torsafen.NativeTradeUnitData TradeUnitData { get; set; }
        }

        /// <summary>
        /// Key made of a unit ID and a goods ID. It works as its own dictionary key through the
        /// Equals and GetHashCode overrides, and also as an IEqualityComparer.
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

            /// <summary>
            /// Any object that is not a key, null included, is unequal. Equality needs both IDs to
            /// match, which agrees with GetHashCode.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is TradeUnitQuoteKey))
                {
                    return false;
                }

                TradeUnitQuoteKey other = obj as TradeUnitQuoteKey;
                return ID == other.ID && GoodsID == other.GoodsID;
            }

            public override int GetHashCode()
            {
                // The ID moves to the upper 32 bits and GoodsID is XORed in, then long.GetHashCode
                // folds the two halves. For example, ID 1 and GoodsID 2 give 4294967298, which
                // folds to 1 ^ 2 = 3.
                long v = ID;
                v = v << 32 ^ GoodsID;
                return v.GetHashCode();
            }

            public bool Equals(TradeUnitQuoteKey x, TradeUnitQuoteKey y)
            {
                return x.ID == y.ID && x.GoodsID == y.GoodsID;
            }

            public int GetHashCode(TradeUnitQuoteKey obj)
            {
                long v = obj.ID;
                v = v << 32 ^ obj.GoodsID;
                return v.GetHashCode();
            }
        }

        internal class PatternTradeStrategyInfo
        {
            public PatternTradeStrategyInfo(int id, torsafen.NativeTradeUnitStrategy strategy)
            {
                ID = id;
                Info = strategy;
                Cancel = false;
            }

            public int ID { get; private set; }
            public torsafen.NativeTradeUnitStrategy Info { get; private set; }
            public bool Cancel { get; set; }
        }
        private long CCCTimes = 10000000;
        private long DBaseAccountTotalLong;
        private long DBaseAccountTotalShort;
        private long TodayProfit;
        private long PositionProfit;
        private long TotalProfit;

        /// <summary>
        /// Reused by ReadTradeUnitDataList. Each call clears it, so a list returned earlier changes
        /// under whoever still holds it.
        /// </summary>
        private List<TradeUnitDataInfo> listTradeUnitDataList = new List<TradeUnitDataInfo>();
        /// <summary>
        /// Returns a new list with one entry per requested ID that has data, in the order of
        /// listTradeUnitID. IDs without data are skipped.
        /// </summary>
        public List<TradeUnitDataInfo> ReadTradeUnitDataListForSort(List<int> listTradeUnitID)
        {
            List<TradeUnitDataInfo> newlist = new List<TradeUnitDataInfo>();
            foreach (int id in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(id, out torsafen.NativeTradeUnitData nativeTradeUnitData))
                {
                    newlist.Add(new TradeUnitDataInfo { ID = id, TradeUnitData = nativeTradeUnitData });
                }
            }

            // Resetting the counter makes HavaNewData false until the next OnData.
            System.Threading.Interlocked.Exchange(ref quoteTimes, 0);
            return newlist;
        }

        /// <summary>
        /// Does the same lookup as the sort variant, but fills and returns the shared
        /// listTradeUnitDataList instead of a new list.
        /// </summary>
        public List<TradeUnitDataInfo> ReadTradeUnitDataList(List<int> listTradeUnitID)
        {
            listTradeUnitDataList.Clear();
            foreach (int id in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(id, out torsafen.NativeTradeUnitData nativeTradeUnitData))
                {
                    listTradeUnitDataList.Add(new TradeUnitDataInfo { ID = id, TradeUnitData = nativeTradeUnitData });
                }
            }

            System.Threading.Interlocked.Exchange(ref quoteTimes, 0);
            return listTradeUnitDataList;
        }

        public torsafen.NativeTradeUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            // Returns null when the unit has not sent any data yet.
            if (NativeTradeUnitDataDic.TryGetValue(tradeUnitID, out torsafen.NativeTradeUnitData nativeTradeUnitData))
            {
                return nativeTradeUnitData;
            }

            return null;
        }

        public void RemoveTradeUnit(int tradeUnitID)
        {
            // Only raises the counter so HavaNewData reports true; no stored data is removed here.
            System.Threading.Interlocked.Increment(ref quoteTimes);
        }

        private void RemoveSummaryInfo(int tradeUnitID)
        {
            if (!NativeTradeUnitDataDic.TryRemove(tradeUnitID, out var oldNativeTradeUnitData))
            {
                return;
            }

            double longTotal = 0;
            double shortTotal = 0;
            foreach (var item in oldNativeTradeUnitData.sourceData)
            {
                longTotal += Math.Abs(item.longPosValue);
                shortTotal += Math.Abs(item.shortPosValue);
            }

            var DBaseAccountTotalLongAdd = -(long)(longTotal * CCCTimes);
            var DBaseAccountTotalShortAdd = -(long)(shortTotal * CCCTimes);
            var TodayProfitAdd = -(long)(oldNativeTradeUnitData.todayProfitRate * CCCTimes);
            var PositionProfitAdd = -(long)(oldNativeTradeUnitData.positionProfitRate * CCCTimes);
            var TotalProfitAdd = -(long)(oldNativeTradeUnitData.totalProfitRate * CCCTimes);
            System.Threading.Interlocked.Add(ref DBaseAccountTotalLong, DBaseAccountTotalLongAdd);
            System.Threading.Interlocked.Add(ref DBaseAccountTotalShort, DBaseAccountTotalShortAdd);
            System.Threading.Interlocked.Add(ref TodayProfit, TodayProfitAdd);
            System.Threading.Interlocked.Add(ref PositionProfit, PositionProfitAdd);
            System.Threading.Interlocked.Add(ref TotalProfit, TotalProfitAdd);
        }

    }
}
