/*
 * Buffers callbacks from a native trade-solution engine for one solution so that a separate
 * consumer can turn them into chart data. Each On* override stores its payload in a concurrent
 * queue or a per-layer cache for that kind of data. It then appends a matching
 * eTradeSolutionSpiEventType to m_EventTypeQueue, and the consumer calls PopEventType followed by
 * the Read* or Pop* method for that kind. Plot, commentary and trade-signal batches are stamped
 * with the layer's K-line Seq when they arrive, and the Read methods hold them back until
 * UpdateLayerDataSeq has registered that Seq. Trade signals are paired with earlier opens per
 * layer to mark each cover as profitable or not.
 */
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Rpt;
using CyvaNix.Log;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Services
{
    /// <summary>
    /// Implements the native observer callbacks and exposes ITradeSolutionSpi to the consumer. The
    /// hand-off queues are ConcurrentQueue so the On* overrides can enqueue while the consumer
    /// dequeues. The read-side scratch maps are plain Dictionary instances that are filled and
    /// emptied inside single Read calls.
    /// </summary>
    public class CTradeSolutionSpi : CNativeTradeSolutionObserver,  ITradeSolutionSpi,IDisposable 
    {
        #region const
        /// <summary>
        /// Bar-count chunk size. Callbacks split payloads holding more bars than this into several
        /// queued batches, and the merge loops in the Read methods stop once one layer's merged map
        /// reaches this many bars.
        /// </summary>
        private const int C_PLOTNUMPERDROW = 500000;
        /// <summary>
        /// Upper bound on how many queued batches one Read call dequeues, so a single call cannot
        /// keep looping while producers go on enqueuing.
        /// </summary>
        private const int C_BARNUMPERDRW = 1000000;
        #endregion

        #region PrivateMemberVals

        /// <summary>
        /// Raised synchronously from OnAutoStrategyTradeStatus after the status has been stored and
        /// its event type queued, so handlers run on the callback's thread and can already read it
        /// through GetLastTradeStatus.
        /// </summary>
        public event EventHandler<NativeAutoTradeStatus> AutoStrategyTradeStatusOccured;
        private void OnAutoStrategyTradeStatusOccured(NativeAutoTradeStatus status)
        {
            AutoStrategyTradeStatusOccured?.Invoke(this, status);
        }
        /// <summary>
        /// 货物k数据
        /// </summary>
        private ConcurrentDictionary<ulong, LayerKLineData> m_htGoodsKLineData = new ConcurrentDictionary<ulong, LayerKLineData>();

        /// <summary>
        /// Keeps only the latest progress per layer: each update replaces the previous entry, while
        /// ProgressDataQueue carries just the layer id to look up with ReadLayerKlineProgress.
        /// </summary>
        private ConcurrentDictionary<ulong, KlineDataProgressInfo> m_htProgressKLineData = new ConcurrentDictionary<ulong, KlineDataProgressInfo>();

        /// <summary>
        /// Per-layer accumulator for strategy plot K-lines. OnStrategyPlotKline pushes into it and
        /// enqueues the same object onto PlotKLineQueue on every call.
        /// </summary>
        private ConcurrentDictionary<ulong, LayerStrategyPlotKLineData> m_htPlotKLineData = new ConcurrentDictionary<ulong, LayerStrategyPlotKLineData>();

        /// <summary>
        /// Plot batches not yet read. ReadPlotList merges them per layer and releases only those
        /// whose Seq does not exceed the layer's registered Seq.
        /// </summary>
        private ConcurrentQueue<CLayerStrategyPlot> m_NoHandleStrategyPlotQueue = new ConcurrentQueue<CLayerStrategyPlot>();

        /// <summary>
        /// TB plot batches, read one per ReadTBPlotList call with no Seq gating and no merging.
        /// </summary>
        private ConcurrentQueue<CLayerStrategyTBPlot> m_NoHandleStrategyTBPlotQueue = new ConcurrentQueue<CLayerStrategyTBPlot>();

        /// <summary>
        /// Commentary batches, merged per layer and Seq-gated by ReadCommentaryList.
        /// </summary>
        private ConcurrentQueue<CLayerStrategyCommentary> m_NoHandleStrategyCommentaryQueue = new ConcurrentQueue<CLayerStrategyCommentary>();

        /// <summary>
        /// Trade-signal batches already converted to BarTradeSignal per bar, Seq-gated by
        /// ReadStrategyTradeSignalList.
        /// </summary>
        private ConcurrentQueue<CLayerStrategyTradeSignal> m_NoHandleStrategyTradeSignalQueue = new ConcurrentQueue<CLayerStrategyTradeSignal>();

        /// <summary>
        /// Print batches; they carry no layer or Seq, so ReadPrintList takes them in queue order.
        /// </summary>
        private ConcurrentQueue<CLayerStrategyPrint> m_NoHandleStrategyPrintQueue = new ConcurrentQueue<CLayerStrategyPrint>();

        /// <summary>
        /// Arrival-ordered list of what changed, and the consumer's only cue for what to read next.
        /// Producers pair each data enqueue with an event here, so several events can point at data
        /// that one Read call has already consumed.
        /// </summary>
        private ConcurrentQueue<eTradeSolutionSpiEventType> m_EventTypeQueue = new ConcurrentQueue<eTradeSolutionSpiEventType>();

        /// <summary>
        /// Layer-setting rebuild requests from OnLayerSetting, handed out one at a time by
        /// PopRecreateTradeGoodsInfo.
        /// </summary>
        private ConcurrentQueue<TradeUnitRecreateTradeGoodsInfo> m_RecreateTradeGoodsQueue = new ConcurrentQueue<TradeUnitRecreateTradeGoodsInfo>();

        /// <summary>
        /// Order requests from OnOrder awaiting confirmation, handed out by PopOrderConfirmInfo.
        /// </summary>
        private ConcurrentQueue<TradeUnitOrderInfo> m_OrderConfirmQueue = new ConcurrentQueue<TradeUnitOrderInfo>();

        /// <summary>
        /// Scratch map from layer index to merged plot batch, filled and cleared within a single
        /// ReadPlotList or ReadStrategyPlotList call.
        /// </summary>
        private Dictionary<long, CLayerStrategyPlot> m_LayerStrategyPlotDic = new Dictionary<long, CLayerStrategyPlot>();
        /// <summary>
        /// Scratch map from layer index to merged commentary batch, used within one
        /// ReadCommentaryList or ReadStrategyCommentaryList call.
        /// </summary>
        private Dictionary<long, CLayerStrategyCommentary> m_LayerStrategyCommentaryDic = new Dictionary<long, CLayerStrategyCommentary>();
        /// <summary>
        /// Scratch map from layer index to merged trade-signal batch, used within one
        /// ReadStrategyTradeSignalList call.
        /// </summary>
        private Dictionary<long, CLayerStrategyTradeSignal> m_LayerStrategyTradeSignalDic = new Dictionary<long, CLayerStrategyTradeSignal>();

        /// <summary>
        /// Scratch map from strategy name to StrategyPlot. HandleLayerStrategyPlot uses it to
        /// gather bars from all layers under one result per strategy, and clears it before and
        /// after each use.
        /// </summary>
        private Dictionary<string, StrategyPlot> m_PlotGroupByStrategyDic = new Dictionary<string, StrategyPlot>();
        /// <summary>
        /// Scratch map from strategy name to StrategyCommentary, used the same way by
        /// HandleStrategyCommentary.
        /// </summary>
        private Dictionary<string, StrategyCommentary> m_CommentaryGroupByStrategyDic = new Dictionary<string, StrategyCommentary>();

        /// <summary>
        /// Serializes ClearStrategyData and ClearAllQueue with each other; the On* producers do not
        /// take it.
        /// </summary>
        private object m_objLock = new object();
        /// <summary>
        /// Latest K-line Seq the consumer has registered per layer through UpdateLayerDataSeq; a
        /// layer with no entry reads as 0.
        /// </summary>
        private Dictionary<int, ulong> htLayerDataSeq = new Dictionary<int, ulong>();
        /// <summary>
        /// Held by PopEventType and by the event-queue rebuild in ClearStrategyData, so a pop
        /// cannot run while that rebuild drains and refills the queue.
        /// </summary>
        private object objLock = new object();

        /// <summary>
        /// Guards m_lastStatus and lastTradeStatus, which OnAutoStrategyTradeStatus writes
        /// together.
        /// </summary>
        private object m_lastStatuLock = new object();
        /// <summary>
        /// Guards m_lastAccountInfos between OnAccountBindInfo and GetLastAccountInfos.
        /// </summary>
        private object m_lastAccountInfoLock = new object();

        /// <summary>
        /// Per layer, the book of long opens (Buy signals) that BuyToCover signals are matched
        /// against; CLayerOpenSignalInfo keeps the committed and working lists.
        /// </summary>
        private Dictionary<long, CLayerOpenSignalInfo> m_BuyDictionary = new Dictionary<long, CLayerOpenSignalInfo>();
        /// <summary>
        /// Per layer, the book of short opens (SellShort signals) that Sell signals are matched
        /// against.
        /// </summary>
        private Dictionary<long, CLayerOpenSignalInfo> m_SellDictionary = new Dictionary<long, CLayerOpenSignalInfo>();
        /// <summary>
        /// Layers marked by ReSetCodeSeqData. The next first-history K-line batch for a marked
        /// layer removes the mark and emits a ClearKLineData event before the new bars are queued.
        /// </summary>
        private Dictionary<ulong, bool> m_htKLineDataClearQueue = new Dictionary<ulong, bool>();

        /// <summary>
        /// Most recent status, kept across reads; in contrast, GetLastStatus hands out m_lastStatus
        /// only once.
        /// </summary>
        private NativeAutoTradeStatus  lastTradeStatus=null;
        /// <summary>
        /// When true, the K-line, plot, commentary, trade-signal, print and TB plot callbacks
        /// return at once without buffering anything.
        /// </summary>
        private bool isDebugMemory = false;//调试

        /// <summary>
        /// Receives TB plot items redirected to the read-tape widget instead of the chart queues.
        /// </summary>
        private IQuantReadTapeManagerService m_QuantReadTapeManagerService;

        /// <summary>
        /// Set once Dispose(true) has run, so repeated Dispose calls do nothing.
        /// </summary>
        private bool disposedValue;
        #endregion
        #region 信号量
        /// <summary>
        /// Resolved in the constructor; OnShowDialog forwards to it only when it is not null.
        /// </summary>
        private IStrategyShowDialogService m_StrategyShowDialogService;


        /// <summary>
        /// Resolves both services from the global ServiceLocator, so they must be registered before
        /// a solution is wrapped. SolutionID is read once from the native solution and appears in
        /// every log line.
        /// </summary>
        public CTradeSolutionSpi( CNativeTradeSolution nativetradesolution)
        {
            RefID = "";
            m_QuantReadTapeManagerService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            m_StrategyShowDialogService = ServiceLocator.Current.GetInstance<IStrategyShowDialogService>();
            NativeTradeSolution = nativetradesolution;
            SolutionID = nativetradesolution.ID();
            KLineDataQueue = new ConcurrentQueue<LayerKLineData>();
            ProgressDataQueue = new ConcurrentQueue<ulong>();
            PlotKLineQueue = new ConcurrentQueue<LayerStrategyPlotKLineData>();
            StrategyClearQueue = new ConcurrentQueue<int>();
            KLineDataClearQueue = new ConcurrentQueue<long>();
            StrategyBlinkQueue = new ConcurrentQueue<LayerSignalBlink>();
            // By default every layer, and every strategy on every layer, counts as visible until
            // the owner replaces these delegates.
            FuncReadLayerDisplayMode = (layerid) =>
            {
                return true;
            };
            FuncReadStrategyLayerDisplayMode = (strategyName, layerid) =>
            {
                return true;
            };
        }

        /// <summary>
        /// K线数据层级的序列号
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="dataseq"></param>
        public void UpdateLayerDataSeq(int layerid, ulong dataseq)
        {
            // Overwrites the stored value rather than keeping the maximum. Once it is set to S,
            // the gated Read methods release batches for this layer with Seq up to S. For example,
            // with S = 4 a batch stamped 5 stays at the head of its queue and also blocks every
            // batch behind it, whatever their layer.
            if (htLayerDataSeq.ContainsKey(layerid))
                htLayerDataSeq[layerid] = dataseq;
            else
                htLayerDataSeq.Add(layerid, dataseq);
        }

        /// <summary>
        /// 读取当前k线层级的序列号
        /// </summary>
        /// <param name="layerid"></param>
        /// <returns></returns>
        private ulong ReadLayerDataSeq(int layerid)
        {
            // An unregistered layer reads as 0, so its batches pass the gate only if they were
            // stamped with Seq 0.
            if (htLayerDataSeq.ContainsKey(layerid))
                return htLayerDataSeq[layerid];
            return 0;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Taken from the native solution at construction; used for log context here.
        /// </summary>
        public int SolutionID { get; private set; }

        public CNativeTradeSolution NativeTradeSolution { get; private set; } 

        /// <summary>
        /// 货物k队列
        /// </summary>
        public ConcurrentQueue<LayerKLineData>  KLineDataQueue { get; private set; }

        /// <summary>
        /// Layer ids whose progress changed. A layer can appear several times, but
        /// ReadLayerKlineProgress returns only the latest info for it.
        /// </summary>
        public ConcurrentQueue<ulong> ProgressDataQueue { get; private set; }

        /// <summary>
        /// Holds references to the per-layer accumulators in m_htPlotKLineData. A layer pushed
        /// several times appears several times, and ReadLayerPlotKLineList skips entries that
        /// report no data.
        /// </summary>
        private ConcurrentQueue<LayerStrategyPlotKLineData> PlotKLineQueue { get; set; }

        /// <summary>
        /// A non-empty queue is the pending-strategy-clear flag behind IsClearStrategyData.
        /// ClearStrategyData adds a marker only when none is pending, and within this class only
        /// ClearAllQueue and Dispose remove markers.
        /// </summary>
        public ConcurrentQueue<int> StrategyClearQueue { get; private set; }

        /// <summary>
        /// Layer ids whose K-lines must be cleared. OnKlineDataUpdate queues them for layers that
        /// ReSetCodeSeqData has reset.
        /// </summary>
        public ConcurrentQueue<long> KLineDataClearQueue { get; private set; }

        public ConcurrentQueue<LayerSignalBlink> StrategyBlinkQueue { get; private set; } 

        public bool IsClearStrategyData
        {
            get
            {
                return !StrategyClearQueue.IsEmpty;
            }
        }

        public bool IsClearKLineData
        {
            get
            {
                return !KLineDataClearQueue.IsEmpty;
            }
        }

        private void ClearKLineData()
        {
            LayerKLineData ikline;
            // Drops only the queued references; the LayerKLineData objects and their bars stay in
            // m_htGoodsKLineData.
            while (KLineDataQueue.TryDequeue(out ikline))
            {

            }
        }

        private void ClearProgressData()
        {
            ulong klinedataprgress;
            while (ProgressDataQueue.TryDequeue(out klinedataprgress))
            {

            }
        }

        private void ClearPlotKLine()
        {
            LayerStrategyPlotKLineData plotkline;
            while (PlotKLineQueue.TryDequeue(out plotkline))
            {

            }
        }

        public void ClearStrategyData()
        {
            // Reached through ReSetStrategyData and Dispose. Drains every strategy-output queue
            // and resets both open-position books, so trade-signal pairing starts again with no
            // open positions. K-line and progress buffers are left alone.
            lock (m_objLock)
            {
                LayerStrategyPlotKLineData plotkline;
                while (PlotKLineQueue.TryDequeue(out plotkline))
                {

                }

                CLayerStrategyTradeSignal strategytradesignal;
                while (m_NoHandleStrategyTradeSignalQueue.TryDequeue(out strategytradesignal))
                {

                }

                CLayerStrategyPlot strategyplot;
                while (m_NoHandleStrategyPlotQueue.TryDequeue(out strategyplot))
                {

                }
                CLayerStrategyTBPlot layerStrategyTBPlot;
                while (m_NoHandleStrategyTBPlotQueue.TryDequeue(out layerStrategyTBPlot))
                {

                }
                
                CLayerStrategyCommentary strategycommentary;
                while (m_NoHandleStrategyCommentaryQueue.TryDequeue(out strategycommentary))
                {

                }

                CLayerStrategyPrint strategyprint;
                while (m_NoHandleStrategyPrintQueue.TryDequeue(out strategyprint))
                {

                }

                // Clears each accumulator in place rather than removing it, so later
                // OnStrategyPlotKline calls reuse the same objects. ToList snapshots the values
                // before the loop.
                foreach(var plotkdata in m_htPlotKLineData.Values.ToList())
                {
                    plotkdata.Clear();
                }

                // Forgetting all opens here keeps later covers from being matched against opens
                // from the discarded run.
                m_BuyDictionary.Clear();
                m_SellDictionary.Clear();

                // First clear since the consumer last drained StrategyClearQueue: add one marker
                // and one event. Stale strategy events stay in m_EventTypeQueue; their Read calls
                // then find empty queues and return null, or an empty list in the case of
                // ReadStrategyTradeSignalList.
                if (StrategyClearQueue.IsEmpty)
                {
                    StrategyClearQueue.Enqueue(1);
                    m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.ClearStrategyData);
                }
                else
                {
                    CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi.ClearStrategyData, remove no handle plot from eventQueue, SolutionID:{0}", SolutionID));

                    // A clear is already pending, so the event queue is rebuilt instead.
                    // Strategy-output events and older ClearStrategyData events are dropped, the
                    // rest keep their order, and a single ClearStrategyData goes to the tail.
                    // Example: [UpdateMarketKLineData, PlotItem, ClearStrategyData,
                    // AutoTradeStatu] becomes [UpdateMarketKLineData, AutoTradeStatu,
                    // ClearStrategyData].
                    var list = new List<eTradeSolutionSpiEventType>();
                    lock (objLock)
                    {
                        eTradeSolutionSpiEventType eventype;
                        while (m_EventTypeQueue.TryDequeue(out eventype))
                        {
                            // TBPlotItem is not in this filter, so such events survive the
                            // rebuild, and ReadTBPlotList returns null for them because its queue
                            // was drained above.
                            if (eventype == eTradeSolutionSpiEventType.PlotItem || eventype == eTradeSolutionSpiEventType.PlotKLine || eventype == eTradeSolutionSpiEventType.TradeSingal || eventype == eTradeSolutionSpiEventType.Commentary || eventype == eTradeSolutionSpiEventType.ClearStrategyData || eventype==eTradeSolutionSpiEventType.Print )
                            {
                                continue;
                            }
                            list.Add(eventype);
                        }

                        foreach (var kept in list)
                        {
                            m_EventTypeQueue.Enqueue(kept);
                        }
                        m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.ClearStrategyData);
                    }
                }
            }
        }

        private void ClearEventTypeQueue()
        {
            eTradeSolutionSpiEventType eventType;
            while (m_EventTypeQueue.TryDequeue(out eventType))
            {

            }
        }

        private void ClearRecreateTradeGoodsQueue()
        {
            TradeUnitRecreateTradeGoodsInfo recreateinfo;
            while (m_RecreateTradeGoodsQueue.TryDequeue(out recreateinfo))
            {

            }
        }

        public void PushLayerKlineData(ulong layerid, List<NativeKLineData> klinedatalist)
        {
            // Layer id 0 is ignored, so nothing is queued and no event is raised for it.
            if (layerid == 0) return;
            LayerKLineData ikline;
            // Get-or-create: after TryAdd the value is fetched again, so that if another thread
            // added an entry first, the stored instance is used rather than the local one.
            if (!m_htGoodsKLineData.TryGetValue(layerid, out ikline))
            {
                ikline = new LayerKLineData(layerid);
                m_htGoodsKLineData.TryAdd(layerid, ikline);
                m_htGoodsKLineData.TryGetValue(layerid, out ikline);
            }
            // CurrentBar becomes the number of bars pushed; for example, 250 bars gives 250.
            // Unlike OnKlineDataUpdate this path does not call NewSeq, so strategy batches that
            // arrive later keep the layer's existing Seq.
            ikline.CurrentBar = (ulong)klinedatalist.Count;
            ikline.PushHistoryData(klinedatalist);
            KLineDataQueue.Enqueue(ikline);
            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.UpdateHistoryKLineData);
        }

        /// <summary>
        /// 绘图数据动态取出
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        public Dictionary<string, List<CUIIndicator>> ReadStrategyPlotList()
        {
            // Older path: merges queued batches per layer without any Seq check and converts each
            // layer through the single-layer HandleLayerStrategyPlot into strategy name →
            // indicator list.
            m_LayerStrategyPlotDic.Clear();
            var index = 0;
            while (index++ < C_BARNUMPERDRW)
            {
                CLayerStrategyPlot layerStrategyPlot;
                if (!m_NoHandleStrategyPlotQueue.TryDequeue(out layerStrategyPlot))
                {
                    break;
                }

                CLayerStrategyPlot mergedPlot = null;

                // The later batch wins per bar because Remove then Add replaces that bar's map.
                // For example, merged bars {100, 200} plus a batch with {200, 300} give {100, 200
                // from the later batch, 300}. The first batch's own PlotItems dictionary is the
                // merge target and is modified.
                if (m_LayerStrategyPlotDic.ContainsKey(layerStrategyPlot.LayerIndex))
                {
                    mergedPlot = m_LayerStrategyPlotDic[layerStrategyPlot.LayerIndex];
                    foreach (var item in layerStrategyPlot.PlotItems)
                    {
                        mergedPlot.PlotItems.Remove(item.Key);
                        mergedPlot.PlotItems.Add(item.Key, item.Value);
                    }
                }
                else
                {
                    m_LayerStrategyPlotDic.Add(layerStrategyPlot.LayerIndex, layerStrategyPlot);
                    mergedPlot = layerStrategyPlot;
                }

                // Stops once one layer holds C_PLOTNUMPERDROW merged bars; the remaining batches
                // stay queued for the next call.
                if (mergedPlot.PlotItems.Count >= C_PLOTNUMPERDROW)
                {
                    break;
                }
            }

            Dictionary<string, List<CUIIndicator>> strategyPlotDic = new Dictionary<string, List<CUIIndicator>>();

            foreach (var layerStrategyPlot in m_LayerStrategyPlotDic.Values)
            {
                foreach (var plotdictionary in HandleLayerStrategyPlot(layerStrategyPlot))
                {
                    // A strategy that appears on several layers gets the indicator lists of all
                    // those layers concatenated under its name.
                    if (strategyPlotDic.ContainsKey(plotdictionary.Key))
                    {
                        strategyPlotDic[plotdictionary.Key].AddRange(plotdictionary.Value);
                    }
                    else
                    {
                        strategyPlotDic.Add(plotdictionary.Key, plotdictionary.Value);
                    }
                }               
            }

            return strategyPlotDic;
        }
        /// <summary>
        /// 绘图数据读取
        /// </summary>
        /// <returns></returns>
        public List<StrategyPlot> ReadPlotList()
        {
            // Returns null when nothing is queued. A non-null empty list means the head batch was
            // held back by the Seq gate.
            if (m_NoHandleStrategyPlotQueue.IsEmpty)
            {
                return null;
            }

            m_LayerStrategyPlotDic.Clear();

            var index = 0;
            while ( index++ < C_BARNUMPERDRW)
            {
                CLayerStrategyPlot layerStrategyPlot;

                // Peeks first so that a batch whose Seq is ahead of the consumer's K-line data is
                // not removed; the break leaves it, and everything behind it, for a later call.
                if (!m_NoHandleStrategyPlotQueue.TryPeek(out layerStrategyPlot))
                {
                    break;
                }

                var layerdataseq = this.ReadLayerDataSeq((int)layerStrategyPlot.LayerIndex);
                // The gate compares the batch stamp with the Seq registered for its layer. For
                // example, a batch stamped 3 passes when the registered Seq is 3 or more and is
                // logged and held when it is 2.
                if (layerStrategyPlot.Seq > layerdataseq)
                {
                    CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi.ReadPlotList, Layer:{0}, KLineLayer:{1}, StrategyLayer:{2}, SolutionID:{3}", layerStrategyPlot.LayerIndex,layerdataseq,layerStrategyPlot.Seq,SolutionID));
                    break;
                }

                // Dequeues only after the check; if the queue has been emptied in the meantime,
                // the loop stops.
                if (!m_NoHandleStrategyPlotQueue.TryDequeue(out layerStrategyPlot))
                {
                    break;
                }

                CLayerStrategyPlot mergedPlot = null;

                // Same later-wins merge per bar as ReadStrategyPlotList, again modifying the first
                // batch seen for the layer.
                if (m_LayerStrategyPlotDic.ContainsKey(layerStrategyPlot.LayerIndex))
                {
                    mergedPlot = m_LayerStrategyPlotDic[layerStrategyPlot.LayerIndex];
                    foreach (var item in layerStrategyPlot.PlotItems)
                    {
                        mergedPlot.PlotItems.Remove(item.Key);
                        mergedPlot.PlotItems.Add(item.Key, item.Value);
                    }
                }
                else
                {
                    m_LayerStrategyPlotDic.Add(layerStrategyPlot.LayerIndex, layerStrategyPlot);
                    mergedPlot = layerStrategyPlot;
                }

                // On reaching the bar cap, one extra PlotItem event is queued so the consumer
                // calls again for the batches still waiting.
                if (mergedPlot.PlotItems.Count >= C_PLOTNUMPERDROW)
                {
                    m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.PlotItem);
                    break;
                }
            }

            var list = m_LayerStrategyPlotDic.Values.ToList();

            // HandleLayerStrategyPlot also empties each merged batch's maps, so the grouped result
            // is the only holder of these bars afterwards.
            var strategyPlotList = HandleLayerStrategyPlot(list);

            list.Clear();
           
            m_LayerStrategyPlotDic.Clear();

            return strategyPlotList;
        }

        public List<StrategyTBPlot> ReadTBPlotList()
        {
            if (m_NoHandleStrategyTBPlotQueue.IsEmpty)
            {
                return null;
            }

            // Returns at most one batch per call, with no Seq gating or merging, and null if the
            // queue is empty or the dequeue finds nothing.
            CLayerStrategyTBPlot layerStrategyPlot = null;
            if (!m_NoHandleStrategyTBPlotQueue.TryPeek(out layerStrategyPlot))
            {
                return null;
            }
            if (!m_NoHandleStrategyTBPlotQueue.TryDequeue(out layerStrategyPlot))
            {
                return null;
            }
            return HandleLayerStrategyTBPlot(layerStrategyPlot);
        }
        /// <summary>
        /// 评论(动态)
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        public List<CUIIndicator> ReadStrategyCommentaryList()
        {
            // Older path: no Seq check. It merges per layer with later batches winning per bar and
            // flattens the result into indicators through HandleLayerStrategyCommentary.
            m_LayerStrategyCommentaryDic.Clear();
            int ret = 0;
            while (ret++ < C_BARNUMPERDRW)
            {
                CLayerStrategyCommentary layerStrategyCommentary;
                if (!m_NoHandleStrategyCommentaryQueue.TryDequeue(out layerStrategyCommentary))
                {
                    break;
                }

                CLayerStrategyCommentary mergedCommentary = null;

                if (m_LayerStrategyCommentaryDic.ContainsKey(layerStrategyCommentary.LayerIndex))
                {
                    mergedCommentary = m_LayerStrategyCommentaryDic[layerStrategyCommentary.LayerIndex];
                    foreach (var item in layerStrategyCommentary.Commentarys)
                    {
                        mergedCommentary.Commentarys.Remove(item.Key);
                        mergedCommentary.Commentarys.Add(item.Key, item.Value);
                    }
                }
                else
                {
                    m_LayerStrategyCommentaryDic.Add(layerStrategyCommentary.LayerIndex, layerStrategyCommentary);
                    mergedCommentary = layerStrategyCommentary;
                }

                if (mergedCommentary.Commentarys.Count >= C_PLOTNUMPERDROW)
                {
                    break;
                }
            }


            List<CUIIndicator> commentarylist = new List<CUIIndicator>();

            foreach (var layerStrategyCommentary in m_LayerStrategyCommentaryDic.Values)
            {
                commentarylist.AddRange(HandleLayerStrategyCommentary(layerStrategyCommentary));
            }

            return commentarylist;
        }
        /// <summary>
        /// 评论读取
        /// </summary>
        /// <returns></returns>
        public List<StrategyCommentary> ReadCommentaryList()
        {
            // Works like ReadPlotList, but reaching the bar cap only stops the loop; no extra
            // Commentary event is queued for the batches left behind.
            if (m_NoHandleStrategyCommentaryQueue.IsEmpty)
            {
                return null;
            }
            m_LayerStrategyCommentaryDic.Clear();
            int ret = 0;
            while (ret++ < C_BARNUMPERDRW)
            {
                CLayerStrategyCommentary layerStrategyCommentary;
                if (!m_NoHandleStrategyCommentaryQueue.TryPeek(out layerStrategyCommentary))
                {
                    break;
                }

                // Seq gate: a batch stamped later than its layer's registered Seq stops the loop
                // and stays queued together with everything behind it.
                var layerdataseq = this.ReadLayerDataSeq((int)layerStrategyCommentary.LayerIndex);
                if (layerStrategyCommentary.Seq > layerdataseq)
                {
                    break;
                }

                if (!m_NoHandleStrategyCommentaryQueue.TryDequeue(out layerStrategyCommentary))
                {
                    break;
                }



                CLayerStrategyCommentary mergedCommentary = null;

                // Later batches replace earlier ones per bar, merging into the first batch seen
                // for the layer.
                if (m_LayerStrategyCommentaryDic.ContainsKey(layerStrategyCommentary.LayerIndex))
                {
                    mergedCommentary = m_LayerStrategyCommentaryDic[layerStrategyCommentary.LayerIndex];
                    foreach (var item in layerStrategyCommentary.Commentarys)
                    {
                        mergedCommentary.Commentarys.Remove(item.Key);
                        mergedCommentary.Commentarys.Add(item.Key, item.Value);
                    }
                }
                else
                {
                    m_LayerStrategyCommentaryDic.Add(layerStrategyCommentary.LayerIndex, layerStrategyCommentary);
                    mergedCommentary = layerStrategyCommentary;
                }

                if (mergedCommentary.Commentarys.Count >= C_PLOTNUMPERDROW)
                {
                    break;
                }
            }

            var list = m_LayerStrategyCommentaryDic.Values.ToList();


            // The list goes to HandleStrategyCommentary, which clears the list itself but leaves
            // each batch's Commentarys map intact.
            m_LayerStrategyCommentaryDic.Clear();

            return HandleStrategyCommentary(list);
        }
        public List<BarPrint> ReadPrintList()
        {
            if (m_NoHandleStrategyPrintQueue.IsEmpty)
            {
                return null;
            }
            // Prints carry no layer or Seq, so every queued batch is taken, up to C_BARNUMPERDRW
            // of them.
            List<BarPrint> list = new List<BarPrint>();

            var index = 0;
            while (index++ < C_BARNUMPERDRW)
            {
                CLayerStrategyPrint layerStrategyPrint;
                if (!m_NoHandleStrategyPrintQueue.TryPeek(out layerStrategyPrint))
                {
                    break;
                }

                if (!m_NoHandleStrategyPrintQueue.TryDequeue(out layerStrategyPrint))
                {
                    break;
                }

                // Bars come out ascending within one batch, and batches are appended in queue
                // order, so the same bar in two batches yields two BarPrint entries.
                var barlist = layerStrategyPrint.Prints.Keys.ToList();
                barlist.Sort();
                foreach (var bar in barlist)
                {
                    var prints = layerStrategyPrint.Prints[bar];
                    // Bars with no strategy output add no BarPrint.
                    if (prints.Count == 0)
                    {
                        continue;
                    }

                    // Bar keys are long date values; ClientUtils converts them to a DateTime that
                    // keeps milliseconds.
                    BarPrint barPrint = new BarPrint(ClientUtils.LongDateToDateTimeWithMS(bar));
                    list.Add(barPrint);
                    foreach (var singledata in prints)
                    {
                        StrategyPrint strategyPrint = new StrategyPrint(singledata.Key, singledata.Value);
                        barPrint.StrategyPrintList.Add(singledata.Key, strategyPrint);
                    }
                }
            }

            return list;
        }
        public List<LayerTradeSignal> ReadStrategyTradeSignalList()
        {
            // Never returns null: with nothing queued, or with the head batch held back by the Seq
            // gate, it returns an empty list. Only the C_BARNUMPERDRW batch limit applies here,
            // with no per-layer bar cap.
            m_LayerStrategyTradeSignalDic.Clear();
            int index = 0;
            while (index++ < C_BARNUMPERDRW)
            {
                CLayerStrategyTradeSignal strategysignallayer;
                if (!m_NoHandleStrategyTradeSignalQueue.TryPeek(out strategysignallayer))
                {
                    break;
                }

                // Same Seq gate as ReadPlotList: a batch newer than its layer's registered Seq
                // stops the loop.
                var layerdataseq = this.ReadLayerDataSeq((int)strategysignallayer.LayerIndex);
                if (strategysignallayer.Seq > layerdataseq)
                {
                    break;
                }

                if (!m_NoHandleStrategyTradeSignalQueue.TryDequeue(out strategysignallayer))
                {
                    break;
                }

                // A later batch replaces the earlier BarTradeSignal for the same bar inside the
                // first batch seen for the layer.
                if (m_LayerStrategyTradeSignalDic.ContainsKey(strategysignallayer.LayerIndex))
                {
                    var stratesignallayer = m_LayerStrategyTradeSignalDic[strategysignallayer.LayerIndex];
                    foreach (var s in strategysignallayer.TradeSignals)
                    {
                        stratesignallayer.TradeSignals.Remove(s.Key);
                        stratesignallayer.TradeSignals.Add(s.Key, s.Value);
                    }
                }
                else
                {
                    m_LayerStrategyTradeSignalDic.Add(strategysignallayer.LayerIndex, strategysignallayer);
                }
            }

            List<LayerTradeSignal> list = new List<LayerTradeSignal>();
            foreach (var item in m_LayerStrategyTradeSignalDic)
            {
                List<BarTradeSignal> strategytraderlist = new List<BarTradeSignal>();
                // One LayerTradeSignal per layer, with bars sorted ascending. The BarTradeSignal
                // objects pass through unchanged, and their TradeSignals may be null for bars
                // queued by the non-history branch of OnStrategyTradeSignal.
                LayerTradeSignal layertdsignal = new LayerTradeSignal()
                {
                    LayerIndex = item.Key,
                    BarTradeSignalList = strategytraderlist,
                };
                list.Add(layertdsignal);
                var barlist = item.Value.TradeSignals.Keys.ToList();
                barlist.Sort();
                foreach (var bar in barlist)
                {
                    strategytraderlist.Add(item.Value.TradeSignals[bar]);
                }

            }
            m_LayerStrategyTradeSignalDic.Clear();
            return list;
        }

        /// <summary>
        /// Called by ReadLayerVisible with the layer index cast to int; a null delegate makes every
        /// layer invisible.
        /// </summary>
        public Func<int, bool> FuncReadLayerDisplayMode { get; set; }

        /// <summary>
        /// Filters layers out of each strategy's plot and commentary results; a null delegate turns
        /// the filter off and keeps every layer.
        /// </summary>
        public Func<string, long, bool> FuncReadStrategyLayerDisplayMode { get; set; }
        #endregion

        public Dictionary<string, List<LayerPlotKLineData>> ReadLayerPlotKLineList()
        {
            var index = 0;
            if (PlotKLineQueue.IsEmpty)
            {
                return null;
            }
            // Result maps each strategy name to one LayerPlotKLineData per layer. Data for the
            // same strategy and layer from several queue entries is appended into the first
            // entry's KLineList.
            Dictionary<string, List<LayerPlotKLineData>> strategyPlotKLineDic = new Dictionary<string, List<LayerPlotKLineData>>();
            while (index++ < C_BARNUMPERDRW)
            {
                LayerStrategyPlotKLineData plotkline;
                if (!PlotKLineQueue.TryDequeue(out plotkline))
                {
                    break;
                }

                if (!plotkline.HasData)
                {
                    continue;
                }

                foreach (var strategy in plotkline.ReadData())
                {
                    if (strategyPlotKLineDic.ContainsKey(strategy.Key))
                    {
                        var l = strategyPlotKLineDic[strategy.Key];
                        // Looks up the layer inside the strategy's list; a match grows in place,
                        // which modifies the LayerPlotKLineData object that ReadData returned
                        // earlier.
                        var existing = l.Find(c => c.LayerIndex == strategy.Value.LayerIndex);
                        if (existing != null)
                        {
                            existing.KLineList.AddRange(strategy.Value.KLineList);
                        }
                        else
                        {
                            l.Add(strategy.Value);
                        }
                    }
                    else
                    {
                        List<LayerPlotKLineData> List = new List<LayerPlotKLineData>();
                        List.Add(strategy.Value);
                        strategyPlotKLineDic.Add(strategy.Key, List);
                    }
                }
            }

            return strategyPlotKLineDic;
        }

        public eTradeSolutionSpiEventType PopEventType()
        {
            // Returns None when the queue is empty. The lock only keeps this pop from interleaving
            // with the rebuild in ClearStrategyData, since producers enqueue without it.
            lock (objLock)
            {
                eTradeSolutionSpiEventType eventtype;
                if (m_EventTypeQueue.TryDequeue(out eventtype))
                {
                    return eventtype;
                }
            }
            return eTradeSolutionSpiEventType.None;
        }

        public TradeUnitRecreateTradeGoodsInfo PopRecreateTradeGoodsInfo()
        {
            TradeUnitRecreateTradeGoodsInfo okinfo;

            // Returns null when no layer-setting request is pending.
            if (m_RecreateTradeGoodsQueue.TryDequeue(out okinfo))
            {
                return okinfo;
            }
            return null;
        }

        public TradeUnitOrderInfo PopOrderConfirmInfo()
        {
            TradeUnitOrderInfo confirm;

            // Returns null when no order request is pending; otherwise requests come out in
            // arrival order.
            if (m_OrderConfirmQueue.TryDequeue(out confirm))
            {
                return confirm;
            }
            return null;
        }

        public override void OnLayerSetting(List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting, bool rerun)
        {
            CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi.OnLayerSetting, LayerCount:{0}, SolutionID:{1}, ReRun:{2}", layerSetting.Count, SolutionID, rerun));

            // Pre-sized to the layer count. There is one model per native layer, with LayerId
            // taken from codeSeq and the data range, trade, deviation, price-offset and algo
            // settings wrapped into a GoodsSettingModel.
            List<LayerGoodsSettingModel> settinglist = new List<LayerGoodsSettingModel>(layerSetting.Count);
            foreach (var layerSet in layerSetting)
            {
                eTradeGoodsSource tradesource = eTradeGoodsSource.User;
                if (!layerSet.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.TRADING_LAYER))
                    tradesource = eTradeGoodsSource.User;
                settinglist.Add(new LayerGoodsSettingModel()
                {
                    LayerId = layerSet.codeSeq,
                    GoodsSetting = new GoodsSettingModel(layerSet.dataRange, layerSet.instrumentTradeSetting, layerSet.deviation_mapping, layerSet.priceOffset, CLRConverter.ConvertToNativeAutoTradeAlgoSettingInfo(layerSet.algoSetting), tradesource, layerSet.layerFlag),
                });
            }

            // On a rerun every buffered queue and per-layer cache is dropped before the new
            // setting is queued, so the LayerSetting event and the recreate request below survive
            // the wipe.
            if (rerun)
            {
                ClearAllQueue();
            }
            
            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.LayerSetting);
            // Unit id 0. Update is true for a plain settings change and false for a rerun, whose
            // buffers were already wiped above.
            TradeUnitRecreateTradeGoodsInfo recreateinfo = new TradeUnitRecreateTradeGoodsInfo(0, settinglist, tradeSetting);
            recreateinfo.Update = !rerun;
            m_RecreateTradeGoodsQueue.Enqueue(recreateinfo);
        }

        private void ClearAllQueue()
        {
            // Drains every hand-off queue, the per-layer K-line, progress and plot K-line caches,
            // the event and recreate queues and both open-position books. The order-confirm queue,
            // htLayerDataSeq and the per-layer clear marks are left as they are.
            lock (m_objLock)
            {
                CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi.ClearAllQueue, remove no handle message from eventQueue, SolutionID:{0}", SolutionID));

                LayerKLineData ivingitem;
                while (KLineDataQueue.TryDequeue(out ivingitem))
                {

                }

                ulong progress;
                while (ProgressDataQueue.TryDequeue(out progress))
                {

                }

                LayerStrategyPlotKLineData plotkline;
                while (PlotKLineQueue.TryDequeue(out plotkline))
                {

                }

                int clearstrategy;
                while (StrategyClearQueue.TryDequeue(out clearstrategy))
                {

                }

                long clearkline;
                while (KLineDataClearQueue.TryDequeue(out clearkline))
                {

                }

                LayerSignalBlink strategyblink;
                while (StrategyBlinkQueue.TryDequeue(out strategyblink))
                {

                }
                

                // Removing the per-layer objects means the next callback for a layer creates a
                // fresh LayerKLineData, and later batches are stamped with that new object's Seq.
                m_htGoodsKLineData.Clear();
                m_htProgressKLineData.Clear();
                m_htPlotKLineData.Clear();

                CLayerStrategyTradeSignal strategytradesignal;
                while (m_NoHandleStrategyTradeSignalQueue.TryDequeue(out strategytradesignal))
                {

                }

                CLayerStrategyPlot strategyplot;
                while (m_NoHandleStrategyPlotQueue.TryDequeue(out strategyplot))
                {

                }

                CLayerStrategyTBPlot layerStrategyTBPlot;
                while (m_NoHandleStrategyTBPlotQueue.TryDequeue(out layerStrategyTBPlot))
                {

                }

                CLayerStrategyCommentary strategycommentary;
                while (m_NoHandleStrategyCommentaryQueue.TryDequeue(out strategycommentary))
                {

                }

                CLayerStrategyPrint strategyprint;
                while (m_NoHandleStrategyPrintQueue.TryDequeue(out strategyprint))
                {

                }

                eTradeSolutionSpiEventType eventtype;
                while (m_EventTypeQueue.TryDequeue(out eventtype))
                {

                }

                TradeUnitRecreateTradeGoodsInfo recreateinfo;
                while (m_RecreateTradeGoodsQueue.TryDequeue(out recreateinfo))
                {

                }

                m_BuyDictionary.Clear();
                m_SellDictionary.Clear();
            }
        }

        /// <summary>
        /// Take-once copy of the latest status: GetLastStatus returns it and resets it to null.
        /// </summary>
        private NativeAutoTradeStatus m_lastStatus { get; set; }

        public NativeAutoTradeStatus GetLastStatus()
        {
            NativeAutoTradeStatus ret=null;
            // Returns null when no new status has arrived since the previous call.
            lock (m_lastStatuLock)
            {
                ret = m_lastStatus;
                m_lastStatus = null;
            }
            return ret;
        }
        /// <summary>
        /// Returns the latest status without consuming it, so repeated calls return the same object
        /// until a new status arrives.
        /// </summary>
        public NativeAutoTradeStatus GetLastTradeStatus()
        {
            NativeAutoTradeStatus ret = null;
            lock (m_lastStatuLock)
            {
                 ret = lastTradeStatus;
            }
            return ret;
        }

        public override void OnAutoStrategyTradeStatus(NativeAutoTradeStatus status)
        {
            // Both fields are set under the same lock, so GetLastStatus and GetLastTradeStatus
            // always see the same status.
            lock (m_lastStatuLock)
            {
                m_lastStatus = status;
                lastTradeStatus = status;
            }
            // The event type is queued before handlers run, and handlers run synchronously on the
            // callback thread.
            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.AutoTradeStatu);
            OnAutoStrategyTradeStatusOccured(status);
        }


        /// <summary>
        /// Take-once copy of the latest account bindings, handed out by GetLastAccountInfos.
        /// </summary>
        private List<NativeTradeAccountBindingInfo> m_lastAccountInfos { get; set; }

        public List<NativeTradeAccountBindingInfo> GetLastAccountInfos()
        {
            List<NativeTradeAccountBindingInfo> infos = null;
            // Null means nothing new since the last call; an empty list means the engine reported
            // no bindings.
            lock (m_lastAccountInfoLock)
            {
                infos = m_lastAccountInfos;
                m_lastAccountInfos = null;
            }
            return infos;
        }

        public override void OnAccountBindInfo(NativeTradeAccountBindingInfo[] infos)
        {
            // A null array is stored as an empty list, so the consumer can tell "no bindings"
            // apart from "nothing new".
            var list = infos == null ? new List<NativeTradeAccountBindingInfo>() : infos.ToList();
            lock (m_lastAccountInfoLock)
            {
                m_lastAccountInfos = list;
            }

            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.BindAccountInfo);
        }

        public override void OnKlineDataUpdate(ulong layerIndex, NativeCodeID codeId, uint term, int flags, NativeKLineData[] klines, ulong nBar)
        {
            // When the debug flag is set, the K-line update is dropped before any state changes.
            if(isDebugMemory)
                return;

            // Only first-history batches are logged, with their bar count.
            if((flags & (int)NativeKLineOption.OPT_HIST_FIRST) != 0)
            {
                CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Recevie KLindData, Layer:{0}, GoodsCode:{1}, Term:{2}, DataCount:{3}, SolutionID:{4}", layerIndex, codeId.code, term, klines.Length, SolutionID));
            }

            // For a layer marked by ReSetCodeSeqData, the first history batch after the reset
            // removes the mark and queues the layer in KLineDataClearQueue together with a
            // ClearKLineData event. Both are queued ahead of the UpdateHistoryKLineData event
            // below, so the consumer clears the old bars before loading the new history.
            if((flags & (int)NativeKLineOption.OPT_HIST_FIRST) != 0 && m_htKLineDataClearQueue.ContainsKey(layerIndex))
            {
                m_htKLineDataClearQueue.Remove(layerIndex);
                this.KLineDataClearQueue.Enqueue((long)layerIndex);
                CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Clear KLindData, Layer:{0}, GoodsCode:{1}, Term:{2}, DataCount:{3}, SolutionID:{4}", layerIndex, codeId.code, term, klines.Length, SolutionID));

                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.ClearKLineData);
            }


            LayerKLineData ikline;
            if (!m_htGoodsKLineData.TryGetValue(layerIndex, out ikline))
            {
                ikline = new LayerKLineData(layerIndex);
                m_htGoodsKLineData.TryAdd(layerIndex, ikline);
                m_htGoodsKLineData.TryGetValue(layerIndex, out ikline);
            }
            // CurrentBar is taken from the engine's nBar on every update, history or live.
            ikline.CurrentBar = nBar;

            // A first-history batch calls NewSeq before the bars are stored. Strategy batches that
            // arrive afterwards carry the new Seq and are held by the gated Read methods until the
            // consumer registers it through UpdateLayerDataSeq.
            if ((int)NativeKLineOption.OPT_HIST_FIRST == ((int)NativeKLineOption.OPT_HIST_FIRST & flags))
            {
                ikline.NewSeq();
                ikline.PushHistoryData(klines);
                KLineDataQueue.Enqueue(ikline);
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.UpdateHistoryKLineData);
            }
            else
            {
                // Other batches go through PushMarketData and keep the layer's current Seq.
                ikline.PushMarketData(klines);
                KLineDataQueue.Enqueue(ikline);
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.UpdateMarketKLineData);
            }
        }

        private LayerKLineData ReadLayerKLineData(ulong layerIndex)
        {
            LayerKLineData ikline;
            // Get-or-create, so strategy callbacks for a layer that has no K-lines yet still get a
            // Seq to stamp; that first value is whatever a new LayerKLineData starts with.
            if (!m_htGoodsKLineData.TryGetValue(layerIndex, out ikline))
            {
                ikline = new LayerKLineData(layerIndex);
                m_htGoodsKLineData.TryAdd(layerIndex, ikline);
                m_htGoodsKLineData.TryGetValue(layerIndex, out ikline);
            }
            return ikline;
        }



        public override void OnKlineProgressUpdate(ulong layerIndex, NativeCodeID codeId, NativeKlineDataInfo nativeklineDataInfo)
        {
            // Replaces the stored progress, so only the latest info per layer is kept even when
            // several ids for that layer are queued.
            if (m_htProgressKLineData.ContainsKey(layerIndex))
            {
                m_htProgressKLineData[layerIndex] = new KlineDataProgressInfo(layerIndex, codeId, nativeklineDataInfo);
            }
            else
            {
                m_htProgressKLineData.TryAdd(layerIndex, new KlineDataProgressInfo(layerIndex, codeId, nativeklineDataInfo));
            }

            ProgressDataQueue.Enqueue(layerIndex);

            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.ProgressKLineData);
        }

        public KlineDataProgressInfo ReadLayerKlineProgress(ulong layerIndex)
        {
            KlineDataProgressInfo Kinfo;
            // Returns null if no progress has arrived for the layer or if the caches have been
            // cleared since.
            m_htProgressKLineData.TryGetValue(layerIndex, out Kinfo);
            return Kinfo;
        }

        public override void OnStrategyCommentary(ulong layerIndex, Dictionary<long, Dictionary<string, string[]>> commentarys)
        {
            if (isDebugMemory)
                return;

            // Stamps the batch with the layer's current K-line Seq for gating in
            // ReadCommentaryList.
            var klinedata = this.ReadLayerKLineData(layerIndex);
            long layerid = (long)layerIndex;
            // Up to C_PLOTNUMPERDROW bars are queued as one batch that holds the caller's
            // dictionary itself.
            if (commentarys.Count <= C_PLOTNUMPERDROW)
            {
                m_NoHandleStrategyCommentaryQueue.Enqueue(new CLayerStrategyCommentary() { Seq = klinedata.Seq, LayerIndex = layerid, Commentarys = commentarys });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Commentary);
                return;
            }
            // Larger payloads are split into ascending chunks of C_PLOTNUMPERDROW bars, each with
            // its own Commentary event. For example, 1,200,000 bars become chunks of 500,000,
            // 500,000 and 200,000 with three events.
            var datetimelist = commentarys.Keys.ToList();
            datetimelist.Sort();
            int index = 0;
            Dictionary<long, Dictionary<string, string[]>> datacommentary = new Dictionary<long, Dictionary<string, string[]>>();
            foreach (var datetime in datetimelist)
            {
                Dictionary<string, string[]> commentary = commentarys[datetime];
                datacommentary.Add(datetime, commentary);
                if (++index >= C_PLOTNUMPERDROW)
                {
                    index = 0;
                    m_NoHandleStrategyCommentaryQueue.Enqueue(new CLayerStrategyCommentary() { Seq = klinedata.Seq, LayerIndex = layerid, Commentarys = datacommentary });
                    m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Commentary);
                    datacommentary = new Dictionary<long, Dictionary<string, string[]>>();
                }
            }
            // Queues the final partial chunk, if any; when the bar count is an exact multiple of
            // the chunk size, nothing is left over.
            if (datacommentary.Count > 0)
            {
                m_NoHandleStrategyCommentaryQueue.Enqueue(new CLayerStrategyCommentary() { Seq = klinedata.Seq, LayerIndex = layerid, Commentarys = datacommentary });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Commentary);
            }
        }

        public override void OnStrategyPlotItem(ulong layerIndex, Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> plotItems)
        {
            if (isDebugMemory)
                return;

            // Payloads of 100 bars or more are logged as history plot loads.
            if (plotItems.Count >= 100)
            {
                CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Recevie History StrategyPlot, Layer:{0}, PlotBarCount:{1} Start, SolutionID:{2}", layerIndex, plotItems.Count, SolutionID));
            }
            var klinedata = this.ReadLayerKLineData(layerIndex);
            long layerid = (long)layerIndex;

            // Same single-batch shortcut as for commentary: the caller's map is queued as is and
            // can later be modified by the merge in ReadPlotList.
            if (plotItems.Count <= C_PLOTNUMPERDROW)
            {
                m_NoHandleStrategyPlotQueue.Enqueue(new CLayerStrategyPlot() { Seq = klinedata.Seq, LayerIndex = layerid, PlotItems = plotItems });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.PlotItem);
                return;
            }
            var datetimelist = plotItems.Keys.ToList();
            datetimelist.Sort();
            int index = 0;

            // Capacity follows the bars still to be copied. For 1,200,000 bars the chunks are
            // pre-sized 500,000, then 500,000 with 700,000 left, then 200,000. This path runs only
            // above C_PLOTNUMPERDROW, so the first chunk always gets the full size.
            int count = datetimelist.Count;
            Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> dataplot;
            if (count >= C_PLOTNUMPERDROW)
            {
                dataplot = new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>(C_PLOTNUMPERDROW);
            }
            else
            {
                dataplot = new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>(count);
            }

            foreach (var datetime in datetimelist)
            {
                Dictionary<string, Dictionary<string, NativePlotItem>> plot = plotItems[datetime];
                dataplot.Add(datetime, plot);
                if (++index >= C_PLOTNUMPERDROW)
                {
                    index = 0;

                    m_NoHandleStrategyPlotQueue.Enqueue(new CLayerStrategyPlot() { Seq = klinedata.Seq, LayerIndex = layerid, PlotItems = dataplot });
                    m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.PlotItem);

                    // count holds the bars not yet placed in a finished chunk, so the last chunk
                    // is sized to exactly the remainder.
                    count -= C_PLOTNUMPERDROW;
                    if (count >= C_PLOTNUMPERDROW)
                        dataplot = new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>(C_PLOTNUMPERDROW);
                    else
                        dataplot = new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>(count);
                }
            }

            if (dataplot.Count > 0)
            {
                m_NoHandleStrategyPlotQueue.Enqueue(new CLayerStrategyPlot() { Seq = klinedata.Seq, LayerIndex = layerid, PlotItems = dataplot });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.PlotItem);
            }
        }

        [Obsolete]
        private Dictionary<string, List<CUIIndicator>> HandleLayerStrategyPlot(CLayerStrategyPlot layerStrategyPlot)
        {
            // Builds strategy name → indicators for one layer. Bars are taken ascending, each
            // bar's time is converted with milliseconds, and there is one CUIIndicator per plot
            // name.
            Dictionary<string, List<CUIIndicator>> strategyPlotDic = new Dictionary<string, List<CUIIndicator>>();

            long layerid = layerStrategyPlot.LayerIndex;
            var dateTimeList = layerStrategyPlot.PlotItems.Keys.ToList();
            dateTimeList.Sort();
            foreach (var datetime in dateTimeList)
            {
                var d = ClientUtils.LongDateToDateTimeWithMS(datetime);

                foreach (var strategyplotInfo in layerStrategyPlot.PlotItems[datetime])
                {
                    List<CUIIndicator> cUiPlotIndicatorls;
                    if (strategyPlotDic.ContainsKey(strategyplotInfo.Key))
                    {
                        cUiPlotIndicatorls=strategyPlotDic[strategyplotInfo.Key];
                    }
                    else
                    {
                        cUiPlotIndicatorls= new List<CUIIndicator>();
                        strategyPlotDic.Add(strategyplotInfo.Key, cUiPlotIndicatorls);
                        
                    }
                    
                    foreach (var plotItem in strategyplotInfo.Value)
                    {
                        CUIIndicator cUIIndicator = new CUIIndicator()
                        {
                            LayerIndex = layerStrategyPlot.LayerIndex,
                            DealTime = d,
                            PlotName = plotItem.Key,
                            Locator = plotItem.Value.dLocator,
                            Color = plotItem.Value.nColor,
                        };

                        cUiPlotIndicatorls.Add(cUIIndicator);

                        // DataType and DataValue are set only for Bool, Numeric and String items;
                        // any other type leaves them as constructed.
                        switch (plotItem.Value.nType)
                        {
                            case NativePlotItemType.Bool:
                                cUIIndicator.DataType = "Bool";
                                cUIIndicator.DataValue = plotItem.Value.bBoolValue.ToString();
                                break;
                            case NativePlotItemType.Numeric:
                                cUIIndicator.DataType = "Numeric";
                                cUIIndicator.DataValue = plotItem.Value.dDoubleValue.ToString();
                                break;
                            case NativePlotItemType.String:
                                cUIIndicator.DataType = "String";
                                cUIIndicator.DataValue = plotItem.Value.strStringValue;
                                break;
                        }
                    }
                }
            }

            return strategyPlotDic;
        }

        private List<StrategyPlot> HandleLayerStrategyPlot(List<CLayerStrategyPlot> layerStrategyPlotList)
        {
            // Groups all layers' bars by strategy. Each strategy gets one StrategyPlot, added to
            // the result in first-seen order, and each bar adds a BarPlot (bar value as double)
            // under the layer entry returned by SureLayerPlot.
            m_PlotGroupByStrategyDic.Clear();

            List<StrategyPlot> strategyPlotList = new List<StrategyPlot>();
            foreach (var layerstrategymodel in layerStrategyPlotList)
            {
                long layerid = layerstrategymodel.LayerIndex;
                var barList = layerstrategymodel.PlotItems.Keys.ToList();
                barList.Sort();
                foreach (var bar in barList)
                {
                    var plotitems = layerstrategymodel.PlotItems[bar];
                    // A bar with no strategies contributes nothing.
                    if (plotitems.Count == 0)
                    {
                        continue;
                    }

                    foreach (var singleData in plotitems)
                    {
                        StrategyPlot strategyPlot = null;
                        if (m_PlotGroupByStrategyDic.ContainsKey(singleData.Key))
                        {
                            strategyPlot = m_PlotGroupByStrategyDic[singleData.Key];
                        }
                        else
                        {
                            strategyPlot = new StrategyPlot(singleData.Key);

                            m_PlotGroupByStrategyDic.Add(strategyPlot.StrategyName, strategyPlot);
                            strategyPlotList.Add(strategyPlot);
                        }

                        strategyPlot.SureLayerPlot(layerid).BarPlotList.Add(new BarPlot((double)bar, singleData.Value));
                    }

                    // Clearing after copying empties the batch's per-bar and per-layer maps. The
                    // inner per-plot maps handed to BarPlot are separate objects and are not
                    // cleared here.
                    plotitems.Clear();
                }

                layerstrategymodel.PlotItems.Clear();
            }

            m_PlotGroupByStrategyDic.Clear();

            // Each strategy keeps only the layers the delegate accepts. Its list is replaced only
            // if something was dropped, and a strategy whose layers are all hidden stays in the
            // result with an empty LayerPlotList.
            if (FuncReadStrategyLayerDisplayMode != null)
            {
                foreach (var strategy in strategyPlotList)
                {
                    var layerPlotList = new List<LayerPlot>();
                    foreach (var layerplot in strategy.LayerPlotList)
                    {
                        if (FuncReadStrategyLayerDisplayMode(strategy.StrategyName, layerplot.LayerIndex))
                            layerPlotList.Add(layerplot);
                    }

                    if (layerPlotList.Count != strategy.LayerPlotList.Count)
                    {
                        strategy.LayerPlotList.Clear();
                        strategy.LayerPlotList.AddRange(layerPlotList);
                    }
                }
            }

            return strategyPlotList;
        }
        private List<StrategyTBPlot> HandleLayerStrategyTBPlot(CLayerStrategyTBPlot layerStrategyTBPlot)
        {
            // Splits one batch into one StrategyTBPlot per strategy name; each carries the batch's
            // layer and Seq and only its own item list.
            List<StrategyTBPlot> result = new List<StrategyTBPlot>();
            foreach (var strategyName in layerStrategyTBPlot.PlotItems.Keys.ToList())
            {
                if (layerStrategyTBPlot.PlotItems.ContainsKey(strategyName))
                {
                    List<NativeTBPlotItem> item= layerStrategyTBPlot.PlotItems[strategyName];
                    StrategyTBPlot s = new StrategyTBPlot(strategyName);
                    s.LayerIndex = layerStrategyTBPlot.LayerIndex;
                    s.Seq = layerStrategyTBPlot.Seq;
                    s.PlotItems.Add(strategyName, item);
                    result.Add(s);
                }
            }
            return result;
        }

        [Obsolete]
        private List<CUIIndicator> HandleLayerStrategyCommentary(CLayerStrategyCommentary layerStrategyCommentary)
        {
            // A bar present with no strategies produces one placeholder indicator with an empty
            // name and value; otherwise there is one indicator per text line of each strategy.
            List<CUIIndicator> list = new List<CUIIndicator>();
            long layerid = layerStrategyCommentary.LayerIndex;
            var barlist = layerStrategyCommentary.Commentarys.Keys.ToList();
            barlist.Sort();
            foreach (var bar in barlist)
            {
                var d = ClientUtils.LongDateToDateTimeWithMS(bar);

                var datalist = layerStrategyCommentary.Commentarys[bar];
                if (datalist.Count == 0)
                {
                    list.Add(new CUIIndicator
                    {
                        LayerIndex = layerStrategyCommentary.LayerIndex,
                        DealTime = d,
                        PlotName = string.Empty,
                        DataType = "Commentary",
                        DataValue = string.Empty
                    });
                    continue;
                }

                foreach (var singledata in datalist)
                {
                    foreach (var data in singledata.Value)
                    {
                        list.Add(new CUIIndicator
                        {
                            LayerIndex = layerStrategyCommentary.LayerIndex,
                            DealTime = d,
                            PlotName = singledata.Key,
                            DataType = "Commentary",
                            DataValue = data
                        });
                    }
                }
            }

            return list;
        }

        private List<StrategyCommentary> HandleStrategyCommentary( List<CLayerStrategyCommentary> layerStrategyCommentaryList)
        {
            // Same grouping by strategy as HandleLayerStrategyPlot, except that the source batch
            // maps are not cleared and empty bars are skipped rather than turned into
            // placeholders.
            m_CommentaryGroupByStrategyDic.Clear();
            List<StrategyCommentary> strategyCommentaryList = new List<StrategyCommentary>();
            foreach (var layerstrategymodel in layerStrategyCommentaryList)
            {
                long layerid = layerstrategymodel.LayerIndex;
                var barList = layerstrategymodel.Commentarys.Keys.ToList();
                barList.Sort();
                foreach (var bar in barList)
                {
                    var commentarys = layerstrategymodel.Commentarys[bar];
                    if (commentarys.Count == 0)
                    {
                        continue;
                    }
                    foreach (var singledata in commentarys)
                    {
                        StrategyCommentary strategyCommentary=null;
                        if (m_CommentaryGroupByStrategyDic.ContainsKey(singledata.Key))
                        {
                            strategyCommentary = m_CommentaryGroupByStrategyDic[singledata.Key];
                        }
                        else
                        {
                            strategyCommentary = new StrategyCommentary(singledata.Key);

                            m_CommentaryGroupByStrategyDic.Add(strategyCommentary.StrategyName, strategyCommentary);
                            strategyCommentaryList.Add(strategyCommentary);
                        }

                        strategyCommentary.SureLayerCommentary(layerid).BarCommentaryList.Add(new BarCommentary((double)bar, singledata.Value));
                    }
                }
                
            }

            m_CommentaryGroupByStrategyDic.Clear();
            // Clears the caller's list of batches, not the batches themselves.
            layerStrategyCommentaryList.Clear();

            // Same per-strategy layer filter as for plots: the layer list is replaced only when
            // the delegate rejected at least one layer.
            if (FuncReadStrategyLayerDisplayMode != null)
            {
                foreach (var strategy in strategyCommentaryList)
                {
                    var layerCommentaryList = new List<LayerCommentary>();
                    foreach (var layerComment in strategy.LayerCommentaryList)
                    {
                        if (FuncReadStrategyLayerDisplayMode(strategy.StrategyName, layerComment.LayerIndex))
                            layerCommentaryList.Add(layerComment);
                    }

                    if (layerCommentaryList.Count != strategy.LayerCommentaryList.Count)
                    {
                        strategy.LayerCommentaryList.Clear();
                        strategy.LayerCommentaryList.AddRange(layerCommentaryList);
                    }
                }
            }
            return strategyCommentaryList;
        }

        public override void OnStrategyTradeSignal(ulong layerIndex, Dictionary<long, NativeTradeSignal[]> tradeSignals)
        {
            if (isDebugMemory)
                return;

            if (tradeSignals.Count >= 100)
            {
                CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Recevie History StrategyTradeSignal, Layer:{0}, PlotBarCount:{1}, SolutionID:{2}", layerIndex, tradeSignals.Count, SolutionID));
            }
            long layerid = (long)layerIndex;

            LayerKLineData ikline = this.ReadLayerKLineData(layerIndex);

            // One batch per callback, stamped with the layer's Seq; trade signals are never split
            // into chunks.
            CLayerStrategyTradeSignal stratesignal = new CLayerStrategyTradeSignal()
            {
                Seq = ikline.Seq,
                LayerIndex = layerid,
                TradeSignals = new Dictionary<long, BarTradeSignal>(),
            };
            // Bars are sorted ascending before pairing, because the open books commit on each bar
            // change. First needs at least one bar, so an empty map throws
            // InvalidOperationException here.
            var bars = tradeSignals.Keys.ToList();
            bars.Sort();
            // When the first bar is at or before HistoryLastBar, bars whose signal array is empty
            // are left out. Otherwise every bar is kept, with null TradeSignals for empty ones. In
            // both branches the bar value is also the deal time.
            if (ikline.HistoryLastBar >= bars.First())
            {
                foreach (var bar in bars)
                {
                    NativeTradeSignal[] t = tradeSignals[bar];
                    var ls = HandleBarTradeSignal(layerid, bar, bar, t);
                    if (ls != null)
                    {
                        BarTradeSignal barSignal = new BarTradeSignal()
                        {
                            DealTime = (double)bar,
                            TradeSignals = ls,
                        };
                        stratesignal.TradeSignals.Add(bar, barSignal);
                    }
                }
            }
            else
            {
                foreach (var bar in bars)
                {
                    NativeTradeSignal[] t = tradeSignals[bar];
                    double day = bar;
                    BarTradeSignal barSignal = new BarTradeSignal()
                    {
                        DealTime = day,
                    };
                    barSignal.TradeSignals = HandleBarTradeSignal(layerid, bar, day, t);
                    stratesignal.TradeSignals.Add(bar, barSignal);
                }
            }
                

            m_NoHandleStrategyTradeSignalQueue.Enqueue(stratesignal);
            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.TradeSingal);
        }

        private List<ChartTradeSignal> HandleBarTradeSignal(long layerIndex, long bardatetime, double dealTime, NativeTradeSignal[] tradeSignals)
        {
            // Runs before the empty check, so the open books are committed or reset even for a bar
            // with no signals. A new bar commits the previous bar's matches; the same bar again
            // discards the opens recorded on it and restarts the bar from its start-of-bar state.
            RemoveBuySignalList(layerIndex, bardatetime);
            RemoveSellSignalList(layerIndex, bardatetime);
            // An empty signal array returns null once the books have been updated.
            if (tradeSignals.Length == 0)
            {
                return null;
            }


            COpenSignalInfo t_OpenSignalInfo = null;
            List< ChartTradeSignal> tradesignallist = new List<ChartTradeSignal>();
            // On first use per layer this creates the book with CurrenBar set to this bar. The
            // working copies then hold every committed open up to this bar.
            List<COpenSignalInfo> buySignalList = ReadBuySignalList(layerIndex, bardatetime);
            List<COpenSignalInfo> sellSignalList = ReadSellSignalList(layerIndex, bardatetime);


            foreach (var singleSignal in tradeSignals)
            {
                ChartTradeSignal tradesignalItem = new ChartTradeSignal(singleSignal);
                tradesignallist.Add(tradesignalItem);
                // Buy opens long, BuyToCover closes long as a sell, SellShort opens short and Sell
                // closes short as a buy. Any other signal type is returned with Direct and PsType
                // as ChartTradeSignal set them.
                switch (singleSignal.nSingalType)
                {
                    case NativeSignalType.Buy:
                        tradesignalItem.Direct = EDirect.Buy;
                        tradesignalItem.PsType = EPositionType.Open;
                        t_OpenSignalInfo = new COpenSignalInfo()
                        {
                            LayerIndex = layerIndex,
                            BarIndex = bardatetime,
                            DealTime = dealTime,
                            Price = singleSignal.dTradePrice,
                            TradeSize = singleSignal.nTradeSize,
                        };

                        // The open goes to the end of the master list and a copy goes to the end
                        // of the working list, which keeps working[i] aligned with master[i] for
                        // RemoveAtCurrenBar.
                        AddToBuyDictionary(t_OpenSignalInfo);
                        buySignalList.Add(new COpenSignalInfo(t_OpenSignalInfo));
                        break;
                    case NativeSignalType.BuyToCover:
                        tradesignalItem.Direct = EDirect.Sell;
                        tradesignalItem.PsType = EPositionType.Cover;
                        HandleBuyCover(layerIndex, tradesignalItem, buySignalList);
                        break;
                    case NativeSignalType.SellShort:
                        tradesignalItem.Direct = EDirect.Sell;
                        tradesignalItem.PsType = EPositionType.Open;
                        t_OpenSignalInfo = new COpenSignalInfo()
                        {
                            LayerIndex = layerIndex,
                            BarIndex = bardatetime,
                            DealTime = dealTime,
                            Price = singleSignal.dTradePrice,
                            TradeSize = singleSignal.nTradeSize,
                        };

                        AddToSellDictionary(t_OpenSignalInfo);
                        sellSignalList.Add(new COpenSignalInfo(t_OpenSignalInfo));
                        break;
                    case NativeSignalType.Sell:
                        tradesignalItem.Direct = EDirect.Buy;
                        tradesignalItem.PsType = EPositionType.Cover;
                        HandleSellCover(layerIndex, tradesignalItem, sellSignalList);
                        break;
                }
             }

            return tradesignallist;
        }

        private void HandleBuyCover(long layerIndex, ChartTradeSignal tradesignal, List<COpenSignalInfo> _OpenSignalInfoList)
        {
            // A zero or negative quantity matches nothing and leaves OpenDeals empty.
            if (tradesignal.Quantity <= 0)
            {
                return;
            }
            int tradesize = tradesignal.Quantity;

            // First-in first-out over unhandled opens. Each open gets an OpenDeals entry keyed by
            // its DealTime: true when the cover price is at least the open price (a difference
            // within 1e-6 counts as equal), false otherwise. Example: opens 2 @ 10 and 3 @ 12,
            // cover 4 @ 11. The first open is true and fully used, leaving 2; the second is false
            // and reduced to 1, and the loop stops.
            foreach (var opensignal in _OpenSignalInfoList)
            {
                if (!opensignal.IsHandled)
                {
                    //多头队列中res.real_price >= open.real_price 视为盈利
                    if (NormalCommon.IsZero(tradesignal.AvgPrice - opensignal.Price, 1E-6))
                    {
                        if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                        {
                            tradesignal.OpenDeals.Add(opensignal.DealTime, true);
                        }
                    }
                    else
                    {
                        if (tradesignal.AvgPrice > opensignal.Price)
                        {
                            if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                            {
                                tradesignal.OpenDeals.Add(opensignal.DealTime, true);
                            }
                        }
                        else
                        {
                            if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                            {
                                tradesignal.OpenDeals.Add(opensignal.DealTime, false);
                            }
                        }
                    }



                    // An exact fill marks the open used, a larger open is reduced, and a smaller
                    // one is used up with the rest carried to the next open. If the opens run out
                    // first, the remaining quantity stays unmatched. Only the working copies
                    // change here.
                    if (opensignal.TradeSize == tradesize)
                    {
                        opensignal.IsHandled = true;
                        break;
                    }

                    if (opensignal.TradeSize > tradesize)
                    {
                        opensignal.TradeSize -= tradesize;
                        break;
                    }

                    tradesize -= opensignal.TradeSize;
                    opensignal.IsHandled = true;
                }
            }


        }

        private void HandleSellCover(long layerIndex, ChartTradeSignal tradesignal, List<COpenSignalInfo> _OpenSignalInfoList)
        {
            if (tradesignal.Quantity <= 0)
            {
                return;
            }
            int tradesize = tradesignal.Quantity;

            foreach (var opensignal in _OpenSignalInfoList)
            {
                // Mirror of HandleBuyCover for shorts: an open counts as profitable (true) when
                // the cover price is at most the open price, ties within 1e-6 included; sizes are
                // consumed the same way.
                if (!opensignal.IsHandled)
                {
                    //空头队列中res.real_price <= open.real_price视为盈利
                    if (NormalCommon.IsZero(tradesignal.AvgPrice - opensignal.Price, 1E-6))
                    {
                        if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                        {
                            tradesignal.OpenDeals.Add(opensignal.DealTime, true);
                        }
                    }
                    else
                    {
                        if (tradesignal.AvgPrice > opensignal.Price)
                        {
                            if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                            {
                                tradesignal.OpenDeals.Add(opensignal.DealTime, false);
                            }
                        }
                        else
                        {
                            if (!tradesignal.OpenDeals.ContainsKey(opensignal.DealTime))
                            {
                                tradesignal.OpenDeals.Add(opensignal.DealTime, true);
                            }
                        }
                    }


                    if (opensignal.TradeSize == tradesize)
                    {
                        opensignal.IsHandled = true;
                        break;
                    }

                    if (opensignal.TradeSize > tradesize)
                    {
                        opensignal.TradeSize -= tradesize;
                        break;
                    }

                    tradesize -= opensignal.TradeSize;
                    opensignal.IsHandled = true;
                }
            }
        }

        private void AddToBuyDictionary(COpenSignalInfo signalinfo)
        {
            var index = signalinfo.LayerIndex;
            CLayerOpenSignalInfo _CLayerOpenSignalInfo;
            // The entry normally exists already, created by ReadBuySignalList earlier in the same
            // HandleBarTradeSignal call; the CurrenBar = -1 constructor is used only if it does
            // not.
            if (m_BuyDictionary.ContainsKey(index))
            {
                _CLayerOpenSignalInfo = m_BuyDictionary[index];
            }
            else
            {
                _CLayerOpenSignalInfo = new CLayerOpenSignalInfo(true);
                m_BuyDictionary.Add(index, _CLayerOpenSignalInfo);
            }
            _CLayerOpenSignalInfo.OpenSignalInfoList.Add(signalinfo);
        }

        private void AddToSellDictionary(COpenSignalInfo signalinfo)
        {
            long index = signalinfo.LayerIndex;
            CLayerOpenSignalInfo _CLayerOpenSignalInfo;
            if (m_SellDictionary.ContainsKey(index))
            {
                _CLayerOpenSignalInfo = m_SellDictionary[index];
            }
            else
            {
                _CLayerOpenSignalInfo = new CLayerOpenSignalInfo(false);
                m_SellDictionary.Add(index, _CLayerOpenSignalInfo);
            }
            _CLayerOpenSignalInfo.OpenSignalInfoList.Add(signalinfo);
        }

        /// <summary>
        /// 根据规则去除多头队列中当前bar上多余数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="barindex"></param>
        private void RemoveBuySignalList(long layerindex, long barindex)
        {
            // A layer with no book yet has nothing to commit or reset.
            if (m_BuyDictionary.ContainsKey(layerindex))
            {
                var signallayer = m_BuyDictionary[layerindex];
                signallayer.RemoveAtCurrenBar(barindex);
            }
        }

        /// <summary>
        /// 根据规则去除空头队列中当前bar上多余数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="barindex"></param>
        private void RemoveSellSignalList(long layerindex, long barindex)
        {
            if (m_SellDictionary.ContainsKey(layerindex))
            {
                var signallayer = m_SellDictionary[layerindex];
                signallayer.RemoveAtCurrenBar(barindex);
            }
        }
        /// <summary>
        /// 根据规则去除当前bar多余数据，并返回多头列表数据
        /// </summary>
        /// <param name="layerindex"></param>
        /// <param name="barindex"></param>
        /// <returns></returns>
        private List<COpenSignalInfo> ReadBuySignalList(long layerindex, long barindex)
        {
            // A new book starts with CurrenBar equal to this bar, so a later call for the same bar
            // takes the replay branch of RemoveAtCurrenBar and a later bar commits.
            if(!m_BuyDictionary.ContainsKey(layerindex))
            {
                m_BuyDictionary.Add(layerindex, new CLayerOpenSignalInfo(true, barindex));
            }
            return m_BuyDictionary[layerindex].ReadOpenSignalList(barindex);
        }

        private List<COpenSignalInfo> ReadSellSignalList(long layerindex, long barindex)
        {
            if (!m_SellDictionary.ContainsKey(layerindex))
            {
                m_SellDictionary.Add(layerindex, new CLayerOpenSignalInfo(false, barindex));
            }
            return m_SellDictionary[layerindex].ReadOpenSignalList(barindex);
        }

        public override void ReSetStrategyData()
        {
            CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Recevie ReSetStrategyData, SolutionID:{0}", SolutionID));
            ClearStrategyData();
        }

        public override void ReSetCodeSeqData(ulong layerIndex)
        {
            CyvaNix.Log.Logger.Info(string.Format("TradeSolutionSpi Recevie ReSetCodeSeqData, Layer:{0}, SolutionID:{1}", layerIndex, SolutionID));

            // Marks the layer so that its next first-history K-line batch emits a ClearKLineData
            // event; marking an already marked layer changes nothing.
            if (!m_htKLineDataClearQueue.ContainsKey(layerIndex))
            {
                m_htKLineDataClearQueue.Add(layerIndex, true);
            }

            // Clears the plot K-line accumulators of every layer, not only this one.
            foreach (var plotkdata in m_htPlotKLineData.Values.ToList())
            {
                plotkdata.Clear();
            }

            LayerKLineData ikline;
            if (!m_htGoodsKLineData.TryGetValue(layerIndex, out ikline))
            {
                return;
            }
            // CurrentBar goes back to 0 for a known layer; an unknown layer is not created here.
            ikline.CurrentBar = 0;
        }

        public override void OnStrategyPlotKline(ulong layerIndex, Dictionary<string, NativeKLineData[]> plotKlines)
        {
            if (isDebugMemory)
                return;

            // An empty payload queues nothing and raises no event.
            if (plotKlines.Count == 0)
            {
                return;
            }
            LayerStrategyPlotKLineData plotkline;
            if (!m_htPlotKLineData.TryGetValue(layerIndex, out plotkline))
            {
                plotkline = new LayerStrategyPlotKLineData((long)layerIndex);
                m_htPlotKLineData.TryAdd(layerIndex, plotkline);
                m_htPlotKLineData.TryGetValue(layerIndex, out plotkline);
            }

            // The same accumulator is pushed and enqueued each time, so the queue can hold several
            // references to it.
            plotkline.Push(plotKlines);

            PlotKLineQueue.Enqueue(plotkline);

            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.PlotKLine);
        }

        public override void OnStrategyPrint(Dictionary<long, Dictionary<string, string[]>> prints)
        {
            if (isDebugMemory)
                return;

            CyvaNix.Log.Logger.Debug(string.Format("TradeSolutionSpi Recevie StrategyPrint,PlotBarCount:{0}, SolutionID:{1}", prints.Count, SolutionID));
            // Same chunking as OnStrategyCommentary, but batches carry no layer or Seq and are
            // logged at debug level.
            if (prints.Count <= C_PLOTNUMPERDROW)
            {
                m_NoHandleStrategyPrintQueue.Enqueue(new CLayerStrategyPrint() {  Prints = prints });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Print);
                return;
            }
            var datetimelist = prints.Keys.ToList();
            datetimelist.Sort();
            int index = 0;
            Dictionary<long, Dictionary<string, string[]>> dataplot = new Dictionary<long, Dictionary<string, string[]>>();
            foreach (var datetime in datetimelist)
            {
                Dictionary<string, string[]> plot = prints[datetime];
                dataplot.Add(datetime, plot);
                if (++index >= C_PLOTNUMPERDROW)
                {
                    index = 0;
                    m_NoHandleStrategyPrintQueue.Enqueue(new CLayerStrategyPrint() {  Prints = dataplot });
                    m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Print);
                    dataplot = new Dictionary<long, Dictionary<string, string[]>>();
                }
            }
            if (dataplot.Count > 0)
            {
                m_NoHandleStrategyPrintQueue.Enqueue(new CLayerStrategyPrint() {  Prints = dataplot });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.Print);
            }
        }

        public override bool ReadLayerVisible(ulong layerIndex)
        {
            // False when no delegate is set; otherwise the delegate decides, using the layer index
            // cast to int.
            return FuncReadLayerDisplayMode != null && FuncReadLayerDisplayMode((int)layerIndex);
        }

        /// <summary>
        /// Passed with the solution id to the read-tape service; starts as an empty string.
        /// </summary>
        public string RefID { get; set; }

        public override void OnStrategyTBPlotItem(ulong layerIndex, NativeTBPlotRedirect redirect, Dictionary<string, List<NativeTBPlotItem>> plotItems)
        {
            if (isDebugMemory)
                return;

            // Batches redirected to the fixed read-tape widget name bypass the chart queues, and
            // an empty payload is dropped. Without a native solution the id sent is -1. An empty
            // redirectName goes to AddData; otherwise the named tape receives the items.
            if (redirect != null && String.Compare(redirect.redirectWidget, "量化看盘")==0)
            {
                if (plotItems.Count < 1)
                    return;
                int solutionid = NativeTradeSolution == null ? -1 : NativeTradeSolution.ID();
                if (String.IsNullOrEmpty(redirect.redirectName))
                {
                    m_QuantReadTapeManagerService.AddData(solutionid, RefID,plotItems);
                }
                else
                {
                    m_QuantReadTapeManagerService.AddDataToAssignReadTape(solutionid, RefID, redirect.redirectName,plotItems);
                }
            }
            else
            {
                // Other batches are queued with the layer's Seq, although ReadTBPlotList does not
                // gate on it.
                var klinedata = this.ReadLayerKLineData(layerIndex);
                long layerid = (long)layerIndex;
                m_NoHandleStrategyTBPlotQueue.Enqueue(new CLayerStrategyTBPlot() { Seq = klinedata.Seq, LayerIndex = layerid, PlotItems = plotItems });
                m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.TBPlotItem);
            }

        }

        public override void OnShowDialog(NativeShowDialogProperty propery)
        {
            if (m_StrategyShowDialogService != null)
            {
                // The solution name is null when no native solution is set, and the unit id is 0.
                // The service reports the result through setShowDialogData, which passes it back
                // to the native solution.
                m_StrategyShowDialogService.OnNativeShowDialog(NativeTradeSolution?.GetName(), propery, 0, setShowDialogData);
            }
        }

        private void setShowDialogData(int unitid,NativeShowDialogResult ret)
        {
            if (NativeTradeSolution != null)
            {
                NativeTradeSolution.SetShowDialogData(ret);
            }
        }


        #region 交易单元使用

        public override void OnOrder(NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting)
        {
            // Queued with unit id 0 and announced by an OrderConfirm event; PopOrderConfirmInfo
            // returns requests in arrival order.
            m_OrderConfirmQueue.Enqueue(new TradeUnitOrderInfo(0, orderInfo, algoSetting));
            m_EventTypeQueue.Enqueue(eTradeSolutionSpiEventType.OrderConfirm);
        }
        #endregion

        #region  自定义数据类型
        /// <summary>
        /// Plot batch. PlotItems maps bar time → strategy name → plot name → item, and Seq is the
        /// layer's K-line Seq at arrival.
        /// </summary>
        private class CLayerStrategyPlot
        {
            public ulong Seq { get; set; }

            public long LayerIndex { get; set; }

            public Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> PlotItems { get; set; }
        }

        /// <summary>
        /// TB plot batch mapping strategy name → item list, stamped like the plot batch.
        /// </summary>
        public class CLayerStrategyTBPlot
        {
            public ulong Seq { get; set; }

            public long LayerIndex { get; set; }

            public Dictionary<string, List<NativeTBPlotItem>> PlotItems { get; set; }
        }

        /// <summary>
        /// Commentary batch mapping bar time → strategy name → text lines.
        /// </summary>
        private class CLayerStrategyCommentary
        {
            public ulong Seq { get; set; }

            public long LayerIndex { get; set; }

            public Dictionary<long, Dictionary<string, string[]>> Commentarys { get; set; }
        }

        /// <summary>
        /// Print batch without layer or Seq, mapping bar time → strategy name → printed lines.
        /// </summary>
        private class CLayerStrategyPrint
        {
            public bool IsClear { get; set; }

            public Dictionary<long, Dictionary<string, string[]>> Prints { get; set; }
        }

        /// <summary>
        /// Trade-signal batch mapping bar time → converted BarTradeSignal.
        /// </summary>
        private class CLayerStrategyTradeSignal
        {
            public ulong Seq { get; set; }

            public long LayerIndex { get; set; }

            public Dictionary<long, BarTradeSignal> TradeSignals { get; set; }
        }

        /// <summary>
        /// One open position, or what is left of it, waiting for covers. TradeSize shrinks as
        /// covers consume it, and IsHandled marks it fully used.
        /// </summary>
        public class COpenSignalInfo
        {
            public COpenSignalInfo()
            {
                IsHandled = false;
            }

            /// <summary>
            /// Copies every field, so working copies can be reduced and marked without touching the
            /// master list until RemoveAtCurrenBar swaps them in.
            /// </summary>
            public COpenSignalInfo(COpenSignalInfo src)
            {
                IsHandled = src.IsHandled;
                LayerIndex = src.LayerIndex;
                BarIndex = src.BarIndex;
                Price = src.Price;
                TradeSize = src.TradeSize;
                DealTime = src.DealTime;
            }

            public bool IsHandled { get; set; }

            public long LayerIndex { get; set; }
            public long BarIndex { get; set; }
            public double DealTime { get; set; }

            public double Price { get; set; }

            public int TradeSize { get; set; }

            public override string ToString()
            {
                return string.Format("LayerIndex:{0}, BarIndex:{1}, TradeSize:{2}", LayerIndex, BarIndex, TradeSize);
            }
        }

        /// <summary>
        /// Per-layer, per-direction book of opens. OpenSignalInfoList is the committed master list
        /// in ascending bar order. m_PreOpenSignalList holds working copies of its first entries
        /// for the bar in CurrenBar, with working[i] mirroring master[i].
        /// </summary>
        public class CLayerOpenSignalInfo
        {
            public CLayerOpenSignalInfo(bool isbuy)
            {
                IsBuy = isbuy;
                // -1 means no bar has been seen yet, so the first RemoveAtCurrenBar always takes
                // the bar-change branch.
                CurrenBar = -1;
                OpenSignalInfoList = new List<COpenSignalInfo>();
            }

            public CLayerOpenSignalInfo(bool isbuy, long barIndex)
            {
                IsBuy = isbuy;
                CurrenBar = barIndex;
                OpenSignalInfoList = new List<COpenSignalInfo>();
            }


            public bool IsBuy { get; private set; }

            public List<COpenSignalInfo> OpenSignalInfoList { get; set; }

            public long CurrenBar { get; private set; }

            private List<COpenSignalInfo> m_PreOpenSignalList = new List<COpenSignalInfo>();

            public void RemoveAtCurrenBar(long barindex)
            {
                // Bar change commits the working copies. Handled copies pop the master head, and
                // the first unhandled copy replaces the head with its reduced TradeSize. Example:
                // master [A 2, B 3, C 1] with working [A' handled, B' size 1] gives master [B' 1,
                // C 1].
                if (barindex != CurrenBar)
                {
                    for (int i = 0; i < m_PreOpenSignalList.Count && OpenSignalInfoList.Count > 0; i++)
                    {
                        if (m_PreOpenSignalList[i].IsHandled)
                        {
                            OpenSignalInfoList.RemoveAt(0);
                            continue;
                        }

                        OpenSignalInfoList[0] = m_PreOpenSignalList[i];
                        break;
                    }

                    m_PreOpenSignalList.Clear();
                    CurrenBar = barindex;
                }
                else
                {
                    // Same bar again: the working copies are discarded and the opens recorded on
                    // this bar are dropped, so the bar is replayed from its starting state.
                    m_PreOpenSignalList.Clear();
                    OpenSignalInfoList.RemoveAll((c =>
                    {
                        return c.BarIndex == barindex;
                    } ));
                }
            }

            /// <summary>
            /// Copies the opens up to and including barindex that the working list does not hold
            /// yet into the working list and returns that
            /// same list, not a new one. Callers that add to the returned list also add to
            /// m_PreOpenSignalList, and RemoveAtCurrenBar depends on that. The loop stops at the
            /// first later bar, so OpenSignalInfoList must stay in ascending bar order.
            /// </summary>
            public List<COpenSignalInfo> ReadOpenSignalList(long barindex)
            {
                for (int i = m_PreOpenSignalList.Count; i < OpenSignalInfoList.Count; i++)
                {
                    var openSignalinfo = OpenSignalInfoList[i];
                    if (openSignalinfo.BarIndex > barindex)
                    {
                        break;
                    }
                    m_PreOpenSignalList.Add( new COpenSignalInfo(openSignalinfo));
                }
                return m_PreOpenSignalList;
            }
        }

        /// <summary>
        /// Standalone per-layer variant that produces TradeSignal models with its own buy and sell
        /// books; here OpenDeals is keyed by the open's BarIndex instead of DealTime.
        /// </summary>
        public class CLayerTradeSignal
        {
            public CLayerTradeSignal()
            {
                BuySymble = new CLayerOpenSignalInfo(true);
                SellSymble = new CLayerOpenSignalInfo(false);
            }
            public long LayerIndex { get; set; }

            private CLayerOpenSignalInfo BuySymble { get; set; }

            private CLayerOpenSignalInfo SellSymble { get; set; }

            public List<TradeSignal> HandleBarTradeSignal(long bardatetime, NativeTradeSignal[] tradeSignals)
            {
                List<TradeSignal> ret = new List<TradeSignal>();


                // Commits or resets both books for this bar before any signal is applied, with the
                // same rules as the outer class.
                BuySymble.RemoveAtCurrenBar(bardatetime);
                SellSymble.RemoveAtCurrenBar(bardatetime);

                double converBarDateTime = bardatetime;

                foreach (var singleSignal in tradeSignals)
                {
                    TradeSignal tradesig = new TradeSignal()
                    {
                        avgPrice = singleSignal.dTradePrice,
                        layerIndex = LayerIndex,
                        dealTime = bardatetime,
                        quantity = singleSignal.nTradeSize,
                        strategyName = singleSignal.strategyName,
                        openDeals = new Dictionary<long, bool>()
                    };
                    ret.Add(tradesig);

                    switch (singleSignal.nSingalType)
                    {
                        case NativeSignalType.Buy:
                            tradesig.direct = Direct.Buy;
                            tradesig.psType = PositionType.Open;
                            // Opens go only to the master list. A later cover on the same bar
                            // still picks them up through ReadOpenSignalList, because their
                            // BarIndex equals the bar.
                            BuySymble.OpenSignalInfoList.Add(new COpenSignalInfo()
                            {
                                LayerIndex = LayerIndex,
                                BarIndex = bardatetime,
                                DealTime = converBarDateTime,
                                Price = singleSignal.dTradePrice,
                                TradeSize = singleSignal.nTradeSize,
                            });
                            break;
                        case NativeSignalType.BuyToCover:
                            tradesig.direct = Direct.Sell;
                            tradesig.psType = PositionType.Cover;
                            HandleBuyCover(tradesig);
                            break;
                        case NativeSignalType.SellShort:
                            tradesig.direct = Direct.Sell;
                            tradesig.psType = PositionType.Open;
                            SellSymble.OpenSignalInfoList.Add(new COpenSignalInfo()
                            {
                                LayerIndex = LayerIndex,
                                BarIndex = bardatetime,
                                DealTime = converBarDateTime,
                                Price = singleSignal.dTradePrice,
                                TradeSize = singleSignal.nTradeSize,
                            });

                            break;
                        case NativeSignalType.Sell:
                            tradesig.direct = Direct.Buy;
                            tradesig.psType = PositionType.Cover;
                            HandleSellCover(tradesig);
                            break;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Processes bars ascending and removes each processed bar from the caller's
            /// dictionary, so the map is empty when the call returns.
            /// </summary>
            public List<TradeSignal> HandleBarTradeSignal(Dictionary<long, NativeTradeSignal[]> tradeSignals)
            {
                List<TradeSignal> ret = new List<TradeSignal>();

                var barlist = tradeSignals.Keys.ToList();
                barlist.Sort();
                foreach (var bardatetime in barlist)
                {
                    NativeTradeSignal[] value = tradeSignals[bardatetime];
                    tradeSignals.Remove(bardatetime);
                    ret.AddRange(HandleBarTradeSignal(bardatetime, value));
                }

                return ret;
            }

            private void HandleBuyCover(TradeSignal tradesignal)
            {
                if (tradesignal.quantity <= 0)
                {
                    return;
                }
                int tradesize = tradesignal.quantity;
                // Working copies of the opens up to the cover's bar. Matching marks only these
                // copies until the next bar change commits them.
                var openDigest=BuySymble.ReadOpenSignalList(tradesignal.dealTime);
                     
                // Same first-in first-out matching and profit rule as the outer HandleBuyCover,
                // skipping opens that are already used up.
                foreach (var opensignal in openDigest)
                {
                    if (opensignal.IsHandled)
                    {
                        continue;
                    }
                    //多头队列中res.real_price >= open.real_price 视为盈利
                    if (NormalCommon.IsZero(tradesignal.avgPrice - opensignal.Price, 1E-6))
                    {
                        if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                        {
                            tradesignal.openDeals.Add(opensignal.BarIndex, true);
                        }
                    }
                    else
                    {
                        if (tradesignal.avgPrice > opensignal.Price)
                        {
                            if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                            {
                                tradesignal.openDeals.Add(opensignal.BarIndex, true);
                            }
                        }
                        else
                        {
                            if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                            {
                                tradesignal.openDeals.Add(opensignal.BarIndex, false);
                            }
                        }
                    }
                   

                    if (opensignal.TradeSize == tradesize)
                    {
                        opensignal.IsHandled = true;
                        break;
                    }

                    if (opensignal.TradeSize > tradesize)
                    {
                        opensignal.TradeSize -= tradesize;
                        break;
                    }

                    tradesize -= opensignal.TradeSize;
                    opensignal.IsHandled = true;
                }


            }

            private void HandleSellCover(TradeSignal tradesignal)
            {

                if (tradesignal.quantity <= 0)
                {
                    return;
                }
                int tradesize = tradesignal.quantity;
                // Working copies of the short opens up to the cover's bar, matched first-in
                // first-out; a cover price at or below the open price counts as profitable.
                var openDigest = this.SellSymble.ReadOpenSignalList(tradesignal.dealTime);
                foreach (var opensignal in openDigest)
                {
                    if (opensignal.IsHandled)
                    {
                        continue;
                    }
                    //空头队列中res.real_price <= open.real_price视为盈利
                    if (NormalCommon.IsZero(tradesignal.avgPrice - opensignal.Price, 1E-6))
                    {
                        if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                        {
                            tradesignal.openDeals.Add(opensignal.BarIndex, true);
                        }
                    }
                    else
                    {
                        if (tradesignal.avgPrice > opensignal.Price)
                        {
                            if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                            {
                                tradesignal.openDeals.Add(opensignal.BarIndex, false);
                            }
                                
                        }
                        else
                        {
                            if (!tradesignal.openDeals.ContainsKey(opensignal.BarIndex))
                            {
                                tradesignal.openDeals.Add(opensignal.BarIndex, true);
                            }
                                
                        }
                    }

                    
                    if (opensignal.TradeSize == tradesize)
                    {
                        opensignal.IsHandled = true;
                        break;
                    }

                    if (opensignal.TradeSize > tradesize)
                    {
                        opensignal.TradeSize -= tradesize;
                        break;
                    }

                    tradesize -= opensignal.TradeSize;
                    opensignal.IsHandled = true;
                }
            }

        }

        /// <summary>
        /// Lazily creates one CLayerTradeSignal per layer index and returns the same instance on
        /// later calls.
        /// </summary>
        public class CTradeSignalManager
        {
            private Dictionary<long, CLayerTradeSignal> m_htLayerTradeSignal = new Dictionary<long, CLayerTradeSignal>();

            public CLayerTradeSignal ReadLayerTradeSignal(long layerindex)
            {
                if (m_htLayerTradeSignal.ContainsKey(layerindex))
                {
                    return m_htLayerTradeSignal[layerindex];
                }

                CLayerTradeSignal layertradesignal = new CLayerTradeSignal();
                m_htLayerTradeSignal.Add(layerindex, layertradesignal);
                return layertradesignal;
            }
        }
        #endregion
        

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs only once. It drains the same queues and caches as ClearAllQueue, plus
            // the read-side scratch maps and the per-layer clear marks; the order-confirm queue is
            // not touched.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ClearEventTypeQueue();
                    ClearRecreateTradeGoodsQueue();
                    // ClearStrategyData can add a StrategyClearQueue marker here; that queue is
                    // drained at the end of this block.
                    ClearStrategyData();

                    long clearkline;
                    while (KLineDataClearQueue.TryDequeue(out clearkline))
                    {

                    }

                    ClearKLineData();
                    ClearProgressData();


                    m_BuyDictionary.Clear();
                    m_CommentaryGroupByStrategyDic.Clear();
                    m_htGoodsKLineData.Clear();
                    m_htProgressKLineData.Clear();
                    m_htKLineDataClearQueue.Clear();
                    m_htPlotKLineData.Clear();
                    m_LayerStrategyCommentaryDic.Clear();
                    m_LayerStrategyPlotDic.Clear();
                    m_LayerStrategyTradeSignalDic.Clear();

                    CLayerStrategyCommentary strategycommentary;
                    while (m_NoHandleStrategyCommentaryQueue.TryDequeue(out strategycommentary))
                    {

                    }

                    CLayerStrategyPrint strategyprint;
                    while (m_NoHandleStrategyPrintQueue.TryDequeue(out strategyprint))
                    {

                    }

                    CLayerStrategyPlot strategyplot;
                    while (m_NoHandleStrategyPlotQueue.TryDequeue(out strategyplot))
                    {

                    }
                    CLayerStrategyTBPlot layerStrategyTBPlot;
                    while (m_NoHandleStrategyTBPlotQueue.TryDequeue(out layerStrategyTBPlot))
                    {

                    }

                    CLayerStrategyTradeSignal strategytradesignal;
                    while (m_NoHandleStrategyTradeSignalQueue.TryDequeue(out strategytradesignal))
                    {

                    }

                    m_SellDictionary.Clear();

                    LayerStrategyPlotKLineData plotkline;
                    while (PlotKLineQueue.TryDequeue(out plotkline))
                    {

                    }

                    LayerSignalBlink strategyblink;
                    while (StrategyBlinkQueue.TryDequeue(out strategyblink))
                    {

                    }

                    int clearstrategy;
                    while (StrategyClearQueue.TryDequeue(out clearstrategy))
                    {

                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
        }
    }
}
