/*
 * Receives native trade-unit callbacks and stores their payloads in concurrent queues and
 * dictionaries that the owning service polls. Orders and high-frequency events are queued as they
 * come; status and account-binding notices keep one live entry per id and mark the superseded one
 * Cancel. OnData keeps the latest data per id and bumps a counter that the list readers reset, so
 * HavaNewData reports arrivals since the last read. Plot items yield a log path per id and
 * high-frequency cells that GetHighFreqInfos hands out once; dialog requests go to the dialog
 * service with a callback into the service.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using CyvaNix;
namespace BriviVik.Modules.TradeUnit.Services
{
    internal class PatternHighFreqSpi : torsafen.CNativeTradeUnitSetSpi
    {
        /// <summary>
        /// Pairs a trade-unit id with the data snapshot held for it; the list readers build these.
        /// </summary>
        internal class TradeUnitDataInfo
        {
            /// <summary>
            /// 策略ID
            /// </summary>
            public int ID { get; set; }
            public NativeTradeUnitData TradeUnitData { get; set; }
        }

        #region 内部类
        /// <summary>
        /// Cancel is set when a newer status for the same id arrives, so a consumer of StatusQueue
        /// can skip entries already superseded.
        /// </summary>
        internal class PatternTradeStatusInfo
        {
            public PatternTradeStatusInfo(int id, NativeAutoTradeStatus info)
            {
                this.ID = id;
                this.Info = info;
                this.Cancel = false;
            }

            public int ID { get; private set; }
            public NativeAutoTradeStatus Info { get; private set; }
            public bool Cancel { get; set; }
        }

        /// <summary>
        /// Same replace-and-cancel scheme as the status info, applied to account bindings in
        /// BindAccountQueue.
        /// </summary>
        internal class ProgramTradeBindAccountInfo
        {
            public ProgramTradeBindAccountInfo(int id, NativeTradeAccountBindingInfo[] infos)
            {
                this.ID = id;
                this.Infos = infos;
                this.Cancel = false;
            }

            public int ID { get; private set; }
            public NativeTradeAccountBindingInfo[] Infos { get; private set; }
            public bool Cancel { get; set; }
        }

        /// <summary>
        /// Equality uses ID and GoodsID only; the type works both as its own dictionary key and as
        /// an external comparer.
        /// </summary>
        internal class TradeUnitQuoteKey : IEqualityComparer<TradeUnitQuoteKey>
        {
            public TradeUnitQuoteKey(int id, int instrumentSeq)
            {
                this.ID = id;
                this.GoodsID = instrumentSeq;
            }

            public int ID { get; private set; }
            public int GoodsID { get; private set; }

            public override bool Equals(object obj)
            {
                // A null or any other type compares unequal, since the is test fails for both.
                if (!(obj is TradeUnitQuoteKey))
                {
                    return false;
                }
                TradeUnitQuoteKey other = obj as TradeUnitQuoteKey;
                return ((this.ID == other.ID) && (this.GoodsID == other.GoodsID));
            }

            public override int GetHashCode()
            {
                Int64 key = this.ID;
                // Shift binds tighter than XOR, so ID fills the high 32 bits and GoodsID,
                // sign-extended, is XORed in; for ID 3 and GoodsID 5 the value is
                // 0x0000000300000005, which Int64.GetHashCode folds to 3 ^ 5 = 6.
                key = key << 32 ^ GoodsID;
                return key.GetHashCode();
            }

            public bool Equals(TradeUnitQuoteKey x, TradeUnitQuoteKey y)
            {
                return x.ID == y.ID && x.GoodsID == y.GoodsID;
            }

            public int GetHashCode(TradeUnitQuoteKey obj)
            {
                Int64 key = obj.ID;
                // Same hash as the override, so both equality paths agree.
                key = key << 32 ^ obj.GoodsID;
                return key.GetHashCode();
            }
        }

        /// <summary>
        /// Carries a strategy with the same Cancel flag pattern as the status and binding infos.
        /// </summary>
        internal class PatternTradeStrategyInfo
        {
            public PatternTradeStrategyInfo(int id, NativeTradeUnitStrategy strategy)
            {
                this.ID = id;
                this.Info = strategy;
                this.Cancel = false;
            }

            public int ID { get; private set; }
            public NativeTradeUnitStrategy Info { get; private set; }
            public bool Cancel { get; set; }
        }
        #endregion

        #region 私有变量
        private PatternHighFreqService m_service;
        /// <summary>
        /// Legend text that marks high-frequency detail items in OnStrategyTBPlotItem.
        /// </summary>
        private const string StrHighFreqDetail = "代理详情";
        /// <summary>
        /// Reused by ReadTradeUnitDataList, which clears and refills it on every call.
        /// </summary>
        private List<PatternHighFreqSpi.TradeUnitDataInfo> listTradeUnitDataList = new List<TradeUnitDataInfo>();
        #endregion 私有变量

        #region 积木模型
        /// <summary>
        /// One rebuilt goods-setting entry per id, written by OnLayerSetting.
        /// </summary>
        public ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> TradeUnitLayerSettingDic { get; } = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();
        /// <summary>
        /// Starts with SelectedCount 1 and every total at zero.
        /// </summary>
        public PatternUnitSummaryModel summaryData = new PatternUnitSummaryModel()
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
        /// Both dictionaries receive the same latest data per id in OnData; RemoveSummaryInfo
        /// removes only from this one.
        /// </summary>
        public ConcurrentDictionary<int, NativeTradeUnitData> NativeTradeUnitDataDic { get; } = new ConcurrentDictionary<int, NativeTradeUnitData>();
        public ConcurrentDictionary<int, NativeTradeUnitData> SummaryTradeUnitDataDic { get; } = new ConcurrentDictionary<int, NativeTradeUnitData>();
        public ConcurrentDictionary<int, bool> RemoveTradeUnitDic { get; } = new ConcurrentDictionary<int, bool>();
        /// <summary>
        /// Log path per id found in plot items, read back by ReadLogFileName(int).
        /// </summary>
        public ConcurrentDictionary<int, string> TradeUnitLogFileDic { get; } = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// Fixed-point scale for the Int64 totals below, letting them change with Interlocked.Add;
        /// 1.25 becomes 12,500,000.
        /// </summary>
        Int64 CCCTimes = (Int64)(10000000 * 1.0);

        #endregion 积木模型

        #region 构造函数

        public PatternHighFreqSpi()
            : base()
        {
        }

        public PatternHighFreqSpi(PatternHighFreqService servie)
            : base()
        {
            // Both services are resolved once, here, from the service locator.
            m_QuantReadTapeManagerService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            m_StrategyShowDialogService = ServiceLocator.Current.GetInstance<IStrategyShowDialogService>();
            m_service = servie;
            OrderConfirmQueue = new ConcurrentQueue<TradeUnitOrderInfo>();
            StatusQueue = new ConcurrentQueue<PatternTradeStatusInfo>();
            BindAccountQueue = new ConcurrentQueue<ProgramTradeBindAccountInfo>();
            StrategyBlinkQueue = new ConcurrentQueue<TradeUnitSignalBlink>();
            // A plain Dictionary, so OnStrategyTBPlotItem and GetHighFreqInfos lock on it for
            // every write and drain.
            m_DtHighFreqInfos = new Dictionary<String, PatternHighFreqInfo>();
            HighFreqEventQueue = new ConcurrentQueue<PatternHighFreqEvent>();
        }
        #endregion 构造函数

        #region 属性
        internal ConcurrentQueue<TradeUnitOrderInfo> OrderConfirmQueue { get; private set; }
        internal ConcurrentQueue<PatternTradeStatusInfo> StatusQueue { get; private set; }
        internal ConcurrentQueue<ProgramTradeBindAccountInfo> BindAccountQueue { get; private set; }
        public ConcurrentQueue<TradeUnitSignalBlink> StrategyBlinkQueue { get; private set; }
        internal Dictionary<string, PatternHighFreqInfo> m_DtHighFreqInfos { get; private set; }
        internal ConcurrentQueue<PatternHighFreqEvent> HighFreqEventQueue { get; private set; }
        #endregion 属性

        #region 基本功能

        /// <summary>
        /// 获得高频交易信号信息
        /// </summary>
        /// <returns>高频交易信号信息列表</returns>
        public PatternHighFreqInfo[] GetHighFreqInfos()
        {
            // Returns null rather than an empty array when nothing is pending; this count check
            // runs outside the lock as a quick exit.
            if (m_DtHighFreqInfos.Count == 0)
            {
                return null;
            }
            lock (m_DtHighFreqInfos)
            {
                // Copy then clear under one lock, so each cell is returned once unless a later
                // plot writes it again.
                PatternHighFreqInfo[] result = m_DtHighFreqInfos.Values.ToArray();
                m_DtHighFreqInfos.Clear();
                return result;
            }
        }

        #endregion 基本功能

        #region 程序化交易事件处理

        public void Close()
        {
            // Later dialog calls then pass a null group key and drop results, because they use
            // null-conditional access.
            m_service = null;
        }

        /// <summary>
        /// 布局设置与商品设置通知
        /// </summary>
        /// <param name="id">模型实例标王</param>
        /// <param name="layerSettings">布局设置与商品设置</param>
        /// <param name="rerun">true 表示该消息只供客户端算法代理使用，算法代理需要重新算，但是不能下单或者修改td状态</param>
        public override void OnLayerSetting(int id, List<NativeLayerSetting> layerSettings, NativeStrategyTradeSetting tradeSetting, bool rerun)
        {
            TradeUnitRecreateTradeGoodsInfo tradeUnitRecreateTradeGoodsInfo;
            // An existing entry for the id is reused and updated; otherwise a new one starts with
            // an empty goods list and this trade setting.
            if (!TradeUnitLayerSettingDic.TryGetValue(id, out tradeUnitRecreateTradeGoodsInfo))
            {
                tradeUnitRecreateTradeGoodsInfo = new TradeUnitRecreateTradeGoodsInfo(id, new List<LayerGoodsSettingModel>(), tradeSetting);
            }
            CyvaNix.Log.Logger.Info(String.Format("PatternHighFreqService.OnLayerSetting:{0}, {1} Start...", id, layerSettings.Count()));

            var items = layerSettings;

            List<LayerGoodsSettingModel> goodsSettings = new List<LayerGoodsSettingModel>(items.Count);
            foreach (NativeLayerSetting setting in items)
            {
                eTradeGoodsSource goodsSource = eTradeGoodsSource.Formular;
                // Layers whose flag does not report LAYERFLAG_NO_QUOTEREUSE are sourced as Plate;
                // the rest keep Formular.
                if (!setting.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.LAYERFLAG_NO_QUOTEREUSE))
                {
                    goodsSource =eTradeGoodsSource.Plate;
                }
                // One model per layer: LayerId comes from codeSeq and the algorithm setting is
                // converted through CLRConverter.
                var o = new LayerGoodsSettingModel()
                {
                    LayerId = setting.codeSeq,
                    GoodsSetting = new GoodsSettingModel(setting.dataRange, setting.instrumentTradeSetting,setting.deviation_mapping,setting.priceOffset,CLRConverter.ConvertToNativeAutoTradeAlgoSettingInfo(setting.algoSetting), goodsSource, setting.layerFlag)
                };
                goodsSettings.Add(o);
            }

            // The goods settings from this notice replace the list held for the id.
            tradeUnitRecreateTradeGoodsInfo.UpdateInfo(goodsSettings);
            // Per the rerun note, a rerun notice is only for recomputation, so Update stays false;
            // a normal notice sets it true.
            if (rerun)
            {
                tradeUnitRecreateTradeGoodsInfo.Update = false;
            }
            else
            {
                tradeUnitRecreateTradeGoodsInfo.Update = true;
            }

            // Either branch stores this same instance, so the dictionary ends with the object just
            // updated.
            TradeUnitLayerSettingDic.AddOrUpdate(id, tradeUnitRecreateTradeGoodsInfo, (key, value)=>tradeUnitRecreateTradeGoodsInfo);
        }

        /// <summary>
        /// 程序化交易算法布单通知
        /// </summary>
        /// <param name="id">模型实例标王</param>
        /// <param name="orderInfo">算法布单信息</param>
        public override void OnOrder(int id, NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting)
        {
            // Each order is queued as is; unlike status notices, several orders for one id can
            // wait together.
            OrderConfirmQueue.Enqueue(new TradeUnitOrderInfo(id, orderInfo,algoSetting));
        }

        /// <summary>
        /// Scans string items whose legend is "算法代理", gathers their change-col and change-data
        /// fields, and returns the change-data of the first whose change-col is "日志路径"; empty when
        /// none matches.
        /// </summary>
        private string ReadLogFileName(Dictionary<String, List<NativeTBPlotItem>> plotItems)
        {
            foreach (var plotItem in plotItems)
            {
                foreach (var item in plotItem.Value)
                {
                    if (item.nType == NativeTBPlotItemType.PlotType_String && String.Compare(item.key.legend, "算法代理")==0)
                    {
                        string changeAttribute = string.Empty;
                        var changeData = "";
                        foreach (var infoItem in item.item)
                        {
                            switch (infoItem.name)
                            {
                                case "change-col":
                                    // Non-string content becomes null; for change-col that fails
                                    // the compare, and a null change-data is filtered by the
                                    // caller's IsNullOrEmpty check.
                                    changeAttribute = infoItem.content as String;
                                    break;
                                case "change-data":
                                    changeData = infoItem.content as String;
                                    break;
                                default:
                                    break;
                            }
                        }
                        if (string.Compare(changeAttribute, "日志路径") == 0)
                        {
                            return changeData;
                        }
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// 接收到图元数据并存储
        /// </summary>
        /// <param name="id">布局标识号</param>
        /// <param name="redirect">附加说明</param>
        /// <param name="plotItems">画图数据结构</param>
        public override void OnStrategyTBPlotItem(int id, NativeTBPlotRedirect redirect, Dictionary<String, List<NativeTBPlotItem>> plotItems)
        {
            CyvaNix.Log.Logger.Debug(String.Format("HighFreqSpi Recevie Market StrategyTBPlot, id:{0}, PlotBarCount:{1} Start", id, plotItems.Count));

            var logFileName = ReadLogFileName(plotItems);
            // Only a found path is stored, so the last known path for an id survives plots that
            // carry none.
            if (!String.IsNullOrEmpty(logFileName))
            {
                TradeUnitLogFileDic.AddOrUpdate(id, logFileName, (key, value) => logFileName);
            }

            //处理高频交易信号信息
            if (redirect != null && String.Compare(redirect.redirectWidget, "代理监控") == 0)
            {
                // Nothing to scan; the log path step above has already run.
                if (plotItems.Count < 1)
                {
                    return;
                }
                // Keeps string items with at least three fields whose legend equals
                // StrHighFreqDetail, and drops those GetInfo turns into null.
                var highData = (from items in plotItems.Values
                    from c in items
                    where c.nType == NativeTBPlotItemType.PlotType_String && c.item != null &&
                    c.item.Count >= 3
                    && StrHighFreqDetail.Equals(c.key?.legend)
                    select PatternHighFreqInfo.GetInfo(id, c.item)
                    into c
                    where c != null
                    select c).ToList();
                if (highData.Count>0)
                {
                    //合成高频交易列表信息
                    lock (m_DtHighFreqInfos)
                    {
                        foreach (var c in highData)
                        {
                            // Keyed by id, row and column, e.g. "7@2@3", so a newer value for the
                            // same cell overwrites the older one until GetHighFreqInfos drains
                            // them.
                            m_DtHighFreqInfos[String.Format("{0}@{1}@{2}", c.ID, c.Row, c.Col)] = c;
                        }
                    }
                }
                //查找当前模型实例代理的高频交易事件信息
                var highEvents = (from items in plotItems.Values
                                  from c in items
                                  where c.nType == (NativeTBPlotItemType)(0x400) && c.item != null &&
                                  c.item.Count >= 2 && !String.IsNullOrEmpty(c.key?.legend)
                                  select PatternHighFreqEvent.GetEvent(id, c.key.legend, c.item) into c
                                  where c != null
                                  select c).ToList();
                // Every event is queued; none are merged per id.
                foreach (var item in highEvents)
                {
                    HighFreqEventQueue.Enqueue(item);
                }
            }

        }

        /// <summary>
        /// 策略状态通知
        /// </summary>
        /// <param name="id">布局标识号</param>
        /// <param name="state">策略状态与错误码</param>
        public override void OnStatusUpdate(int id, NativeAutoTradeStatus status)
        {
            PatternTradeStatusInfo old;
            // Marks the previous status for this id Cancel so the consumer can skip its queued
            // entry.
            if (m_htTradeUnitStatus.TryRemove(id, out old))
            {
                old.Cancel = true;
            }

            PatternTradeStatusInfo info = new PatternTradeStatusInfo(id, status);
            // If another callback for the same id adds first, TryAdd fails and this status is not
            // queued, keeping one live entry per id.
            if (m_htTradeUnitStatus.TryAdd(id, info))
            {
                StatusQueue.Enqueue(info);
            }
        }
        /// <summary>
        /// Latest live status per id, used to find and cancel the entry a new status replaces.
        /// </summary>
        private ConcurrentDictionary<Int32, PatternTradeStatusInfo> m_htTradeUnitStatus = new ConcurrentDictionary<Int32, PatternTradeStatusInfo>();

        /// <summary>
        /// 算法代理账号绑定通知
        /// </summary>
        /// <param name="id">布局标识号</param>
        /// <param name="infos">账号绑定信息</param>
        public override void OnAccountBindInfo(int id, NativeTradeAccountBindingInfo[] infos)
        {
            ProgramTradeBindAccountInfo old;
            // Same replace-and-cancel step as OnStatusUpdate, for account bindings.
            if (m_htTradeUnitBindAccounts.TryRemove(id, out old))
            {
                old.Cancel = true;
            }

            ProgramTradeBindAccountInfo info = new ProgramTradeBindAccountInfo(id, infos);
            if (m_htTradeUnitBindAccounts.TryAdd(id, info))
            {
                BindAccountQueue.Enqueue(info);
            }
        }
        /// <summary>
        /// 程序化交易积木模型，策略代理列表信息实例集合
        /// </summary>
        private ConcurrentDictionary<int, ProgramTradeBindAccountInfo> m_htTradeUnitBindAccounts = new ConcurrentDictionary<int, ProgramTradeBindAccountInfo>();

        /// <summary>
        /// 接收到数据信息通知
        /// </summary>
        /// <param name="id">实例ID</param>
        /// <param name="nativeTradeUnitData">通知给前端的数据信息</param>
        public override void OnData(int id, NativeTradeUnitData nativeTradeUnitData)
        {
            // Only the latest data per id is kept; the counter records that something arrived.
            NativeTradeUnitDataDic.AddOrUpdate(id, nativeTradeUnitData, (key, value) => nativeTradeUnitData);
            SummaryTradeUnitDataDic.AddOrUpdate(id, nativeTradeUnitData, (key, value) => nativeTradeUnitData);
            Interlocked.Increment(ref quoteTimes);
        }

        /// <summary>
        /// Raised by OnData and RemoveTradeUnit, reset by both list readers.
        /// </summary>
        private int quoteTimes = 0;
        public bool HavaNewData()
        {
            // CompareExchange with 0 and 0 is an atomic read that never changes the value.
            return Interlocked.CompareExchange(ref quoteTimes, 0, 0)>0;
        }

        #region IStrategyShowDialogService
        private IQuantReadTapeManagerService m_QuantReadTapeManagerService;
        private IStrategyShowDialogService m_StrategyShowDialogService;
        #endregion

        /// <summary>
        /// 接收到策略界弹出框窗口请求
        /// </summary>
        /// <param name="id">模型实例ID</param>
        /// <param name="property">属性信息</param>
        public override void OnShowDialog(int id, NativeShowDialogProperty property)
        {
            // The group key comes from the service and is null after Close; the dialog service
            // gets setShowDialogData to report the result.
            m_StrategyShowDialogService?.OnNativeShowDialog(this.m_service?.TryGetGroupKey(id), property, id, setShowDialogData);
        }

        private void setShowDialogData(int unitid, NativeShowDialogResult ret)
        {
            // Ignored once Close has cleared the service.
            m_service?.SetShowDialogData(unitid, ret);
        }

        #endregion 程序化交易事件处理

        #region 取列表数据相关
        public List<TradeUnitDataInfo> ReadTradeUnitDataListForSort(List<int> listTradeUnitID)
        {
            // A new list each call; ids with no data are skipped and order follows the input.
            List<TradeUnitDataInfo> dataList = new List<TradeUnitDataInfo>();
            foreach (int tradeUnitID in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(tradeUnitID, out NativeTradeUnitData nativeTradeUnitData))
                {
                    dataList.Add(new TradeUnitDataInfo() { ID = tradeUnitID, TradeUnitData = nativeTradeUnitData });
                }
            }
            // Resets the counter so HavaNewData reports false until the next OnData or
            // RemoveTradeUnit.
            Interlocked.Exchange(ref quoteTimes, 0);
            return dataList;
        }

        public List<TradeUnitDataInfo> ReadTradeUnitDataList(List<int> listTradeUnitID)
        {
            // Reuses the shared list, so a result held by a caller is cleared and refilled on the
            // next call.
            listTradeUnitDataList.Clear();
            foreach (int tradeUnitID in listTradeUnitID)
            {
                if (NativeTradeUnitDataDic.TryGetValue(tradeUnitID, out NativeTradeUnitData nativeTradeUnitData))
                {
                    listTradeUnitDataList.Add(new TradeUnitDataInfo() { ID = tradeUnitID, TradeUnitData = nativeTradeUnitData });
                }
            }
            Interlocked.Exchange(ref quoteTimes, 0);
            return listTradeUnitDataList;
        }

        public NativeTradeUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            if (NativeTradeUnitDataDic.TryGetValue(tradeUnitID, out NativeTradeUnitData nativeTradeUnitData))
            {
                return nativeTradeUnitData;
            }
            // No data received for this id.
            return null;
        }

        #endregion

        #region 处理策略界面相关

        /// <summary>
        /// 移除已经停止的代理
        /// </summary>
        /// <param name="tradeUnitID"></param>
        public void RemoveTradeUnit(int tradeUnitID)
        {
            // Only raises the new-data counter, so the next poll sees HavaNewData true and rereads
            // the list.
            Interlocked.Increment(ref quoteTimes);
        }

        public string ReadLogFileName(int tradeUnitID)
        {
            if (TradeUnitLogFileDic.TryGetValue(tradeUnitID, out string logFileName))
            {
                return logFileName;
            }
            // No log path seen for this id.
            return string.Empty;
        }
        #endregion 处理策略界面相关

        private void RemoveSummaryInfo(int tradeUnitID)
        {
            // Nothing to subtract if the id has no stored data.
            if (!NativeTradeUnitDataDic.TryRemove(tradeUnitID, out NativeTradeUnitData nativeTradeUnitData))
            {
                return;
            }
            double dLong = 0;
            double dShort = 0;

            foreach (var item in nativeTradeUnitData.sourceData)
            {
                // Absolute values, so positions of either sign add to the totals; long positions 2
                // and -3 give 5.
                dLong += Math.Abs(item.longPos);
                dShort += Math.Abs(item.shortPos);
            }

            // Negated so Interlocked.Add subtracts this unit's share; the cast truncates toward
            // zero, so 5 longs give -50,000,000.
            Int64 iLong = -(Int64)(dLong * CCCTimes);
            Int64 iShort =-(Int64)(dShort * CCCTimes);
            Int64 iTodayProfit =-(Int64)(nativeTradeUnitData.todayProfitRate * CCCTimes);
            Int64 iPositionProfit =-(Int64)(nativeTradeUnitData.positionProfitRate * CCCTimes);
            Int64 iTotalProfit =-(Int64)(nativeTradeUnitData.totalProfitRate * CCCTimes);
            Interlocked.Add(ref DBaseAccountTotalLong, iLong);
            Interlocked.Add(ref DBaseAccountTotalShort, iShort);
            Interlocked.Add(ref TodayProfit, iTodayProfit);
            Interlocked.Add(ref PositionProfit, iPositionProfit);
            Interlocked.Add(ref TotalProfit, iTotalProfit);
        }


        /// <summary>
        /// Running totals in units of 1/CCCTimes, changed through Interlocked so concurrent callers
        /// don't lose updates.
        /// </summary>
        Int64 DBaseAccountTotalLong = 0;
        Int64 DBaseAccountTotalShort = 0;
        Int64 TodayProfit = 0;
        Int64 PositionProfit = 0;
        Int64 TotalProfit = 0;
    }
}
