// Stand-in for the native engine behind CNativeTradeSolution (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeTradeSolution
    {
        // The stand-in solution: its instruments by layer, answered with the bars of the layer's period made
        // from the one-minute bars of bars_<code>.csv (the last RangeValue of them for a SAMPLESIZE range),
        // and its strategies.
        private static readonly Dictionary<int, CNativeTradeSolution> s_solutions = new Dictionary<int, CNativeTradeSolution>();
        private readonly int m_id;
        private readonly Dictionary<int, NativeDataRange> m_layers = new Dictionary<int, NativeDataRange>();
        private readonly Dictionary<int, NativeInstrumentTradeSetting> m_instrumentSettings = new Dictionary<int, NativeInstrumentTradeSetting>();
        private readonly List<NativeStrategyInfo> m_strategies = new List<NativeStrategyInfo>();
        private NativeGroupKey m_name;
        private NativeStrategyTradeSetting m_tradeSetting;
        private int m_lastSeq;
        private CNativeTradeSolutionObserver m_observer;

        public CNativeTradeSolution()
        {
            lock (s_solutions)
            {
                m_id = s_solutions.Count == 0 ? 1 : s_solutions.Keys.Max() + 1;
                s_solutions[m_id] = this;
            }
        }

        private static List<NativeKLineData> LayerBars(NativeDataRange range)
        {
            var contract = StandInEngine.Find(range.CodeID);
            var bars = contract == null ? new List<NativeKLineData>() : StandInEngine.Bars(contract.CodeId);
            // A longer period takes the minutes of each period of local time: first open, highest high,
            // lowest low, last close, summed volume.
            if (range.Term > 60000)
                bars = bars.GroupBy(b => (b.Time + (long)TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(b.Time)).TotalMilliseconds) / range.Term).Select(g => new NativeKLineData
                {
                    Time = g.First().Time,
                    OpenPrice = g.First().OpenPrice,
                    HighPrice = g.Max(b => b.HighPrice),
                    LowPrice = g.Min(b => b.LowPrice),
                    ClosePrice = g.Last().ClosePrice,
                    Vol = g.Sum(b => b.Vol),
                    TurnOver = g.Sum(b => b.TurnOver),
                    OpenInt = g.Sum(b => b.OpenInt),
                }).ToList();
            if (range.RangeType == NativeDataRangeType.SAMPLESIZE && range.RangeValue > 0 && range.RangeValue < bars.Count)
                bars = bars.Skip(bars.Count - (int)range.RangeValue).ToList();
            return bars;
        }

        /// <summary>Each layer's data as a running trade unit reports it: its bars' count and span (all loaded) and the last price.</summary>
        internal static List<NativeTradeUnitSourceData> LayerData(IEnumerable<KeyValuePair<int, NativeDataRange>> layers)
        {
            return layers.Select(l =>
            {
                var bars = LayerBars(l.Value);
                var contract = StandInEngine.Find(l.Value.CodeID);
                long end = bars.Count > 0 ? bars[bars.Count - 1].Time : 0;
                return new NativeTradeUnitSourceData
                {
                    codeSeq = l.Key,
                    barCount = (uint)bars.Count,
                    beginTime = bars.Count > 0 ? bars[0].Time : 0,
                    endTime = end,
                    updateTime = end,
                    klineReqProgress = 1,
                    lastPrice = contract == null ? 0 : StandInEngine.Quote(contract).last,
                };
            }).ToList();
        }

        /// <summary>Sends the bars of the layer to the observer as its whole history; false if there is no such layer.</summary>
        private bool PushBars(int layer)
        {
            NativeDataRange range;
            if (!m_layers.TryGetValue(layer, out range))
                return false;
            var bars = LayerBars(range).ToArray();
            if (m_observer != null)
                m_observer.OnKlineDataUpdate((ulong)layer, range.CodeID, range.Term, (int)NativeKLineOption.OPT_HIST_FIRST, bars, (ulong)bars.Length);
            return true;
        }

        public void AssignmentCodeSeq(int count, ref System.Collections.Generic.List<int> indexList)
        {
            // Layer numbers not in use: above every layer held and every number handed out before.
            indexList = indexList ?? new List<int>();
            for (int i = 0; i < count; i++)
            {
                m_lastSeq = Math.Max(m_lastSeq, m_layers.Keys.DefaultIfEmpty(0).Max()) + 1;
                indexList.Add(m_lastSeq);
            }
        }

        public bool DeleteAllStrategy()
        {
            m_strategies.Clear();
            return true;
        }

        public void getCreateSource(ref string[] sources)
        {
            lock (CNativeGeneralEventManager.Subscriptions)
                sources = m_strategies.Select(s => Source(s.name)).Where(CNativeGeneralEventManager.Subscriptions.ContainsKey).ToArray();
        }

        public string GetCreateSource(string strategyCode)
        {
            lock (CNativeGeneralEventManager.Subscriptions)
                return CNativeGeneralEventManager.Subscriptions.ContainsKey(Source(strategyCode)) ? Source(strategyCode) : string.Empty;
        }

        // A strategy of a running solution is the event source "code#solution id".
        private string Source(string code)
        {
            return code + "#" + m_id;
        }

        /// <summary>
        /// While the solution runs (a started trade unit), each of its strategies subscribes to the general events
        /// events.xml declares for it, as a running strategy declares them; stopped, it subscribes to none.
        /// </summary>
        internal void Subscribe(bool running)
        {
            lock (CNativeGeneralEventManager.Subscriptions)
                foreach (var strategy in m_strategies)
                {
                    if (running)
                        CNativeGeneralEventManager.Subscriptions[Source(strategy.name)] = CNativeGeneralEventManager.Declared(strategy.name);
                    else
                        CNativeGeneralEventManager.Subscriptions.Remove(Source(strategy.name));
                }
        }

        public bool GetDataLayers(ref torsafen.NativeDataLayer[] layers)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>> GetEventSub()
        {
            string[] sources = null;
            getCreateSource(ref sources);
            lock (CNativeGeneralEventManager.Subscriptions)
                return sources.ToDictionary(s => s, s => CNativeGeneralEventManager.Subscriptions[s].ToDictionary(e => e.Key, e => new List<string>(e.Value)));
        }

        public int getExecuteMaxBarsBack()
        {
            // The stand-in runs no strategy: no bar has been looked back.
            return 0;
        }

        public bool GetLayerData(int layerId, ref System.Collections.Generic.List<torsafen.NativeKLineData> layerData)
        {
            NativeDataRange range;
            if (!m_layers.TryGetValue(layerId, out range))
                return false;
            layerData = LayerBars(range);
            return true;
        }

        public NativeGroupKey GetName()
        {
            return m_name;
        }

        public int getSetedMaxBarsBack()
        {
            // None is set on a solution here: the client's trade settings carry no bar count back.
            return 0;
        }

        public void GetStrategyPrintData(int layerId, ref torsafen.NativeStrategyPrintData strategyPrintData)
        {
            throw new NotSupportedException();
        }

        public bool GetStrategySetting(ref System.Collections.Generic.List<torsafen.NativeStrategyInfo> strategyInfos)
        {
            strategyInfos = new List<NativeStrategyInfo>(m_strategies);
            return true;
        }

        public void GetTradeSetting(ref torsafen.NativeStrategyArgParam[] argParams)
        {
            argParams = m_strategies.Select(s => new NativeStrategyArgParam { strategy_name = s.name, strategy_path = s.dllPath, nMaxBarBack = s.nMaxBarBack, @params = s.@params?.ToArray() }).ToArray();
        }

        public void GetTradeSetting(ref torsafen.NativeStrategyTradeSetting setting)
        {
            setting = m_tradeSetting;
        }

        public static torsafen.CNativeTradeSolution GetTradeSolution(int id)
        {
            CNativeTradeSolution solution;
            lock (s_solutions)
                return s_solutions.TryGetValue(id, out solution) ? solution : null;
        }

        public int ID()
        {
            return m_id;
        }

        public torsafen.NativeError InsertInstrument(torsafen.NativeDataRange dataRange, torsafen.NativeInstrumentTradeSetting tradeSetting, int layerIndex)
        {
            if (StandInEngine.Find(dataRange.CodeID) == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "没有该合约的数据");
            m_layers[layerIndex] = dataRange;
            m_instrumentSettings[layerIndex] = tradeSetting;
            PushBars(layerIndex);
            return new NativeError();
        }

        // The solution as an optimisation task keeps it (CNativeMultiArgOptimize): its trade setting and its
        // layers' data ranges and trade settings.
        internal NativeTradeSlnProfile Profile()
        {
            return new NativeTradeSlnProfile
            {
                stratTradeSetting = m_tradeSetting ?? new NativeStrategyTradeSetting(),
                instrumentInfos = m_layers.OrderBy(l => l.Key).Select(l => new NativeInstrumentInfo { layerFlag = l.Key, dataRange = l.Value, instrumentTradeSetting = m_instrumentSettings[l.Key] }).ToArray()
            };
        }

        public NativeError InsertInstrument(System.Collections.Generic.List<torsafen.NativeDataRange> listDataRange, System.Collections.Generic.List<torsafen.NativeInstrumentTradeSetting> listInstrumentTradeSetting, System.Collections.Generic.List<int> listLayerIndex, torsafen.NativeLayerMappingInfo[] layerMappingInfos, torsafen.NativeOrderPriceOffset[] orderPriceOffsets, System.Collections.Generic.List<torsafen.NativeAutoTradeAlgoSettingInfo> autoTradeAlgoSettingInfos)
        {
            // Each layer as the single overload takes it; the mappings, offsets and algorithm settings act
            // on no strategy here. The first failure is answered.
            var result = new NativeError();
            for (int i = 0; i < listDataRange.Count; i++)
            {
                var err = InsertInstrument(listDataRange[i], listInstrumentTradeSetting[i], listLayerIndex[i]);
                if (err.no != NativeErrCode.EN_OK && result.no == NativeErrCode.EN_OK)
                    result = err;
            }
            return result;
        }

        public bool InsertStrategy(torsafen.NativeStrategyInfo strategyInfo)
        {
            m_strategies.Add(strategyInfo);
            // The strategy is loaded (its formula is compiled); it trades only once auto trading is switched on.
            m_observer?.OnAutoStrategyTradeStatus(new NativeAutoTradeStatus { loadStatus = NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE });
            return true;
        }

        public void PauseStrategy()
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public bool ReFreshData(int layerId, torsafen.NativeRefreshRange refreshRange)
        {
            return PushBars(layerId);
        }

        public void RegObserver(object observer)
        {
            m_observer = observer as CNativeTradeSolutionObserver;
        }

        public bool RemoveAllInstrument()
        {
            m_layers.Clear();
            return true;
        }

        public bool RemoveInstrument(System.Collections.Generic.List<int> layerIds)
        {
            return layerIds.All(m_layers.Remove);
        }

        public bool RemoveStrategy(string strategyCode)
        {
            return m_strategies.RemoveAll(s => s.name == strategyCode) > 0;
        }

        public void ReRun()
        {
            throw new NotSupportedException();
        }

        public static void ResetAllTradeSolution()
        {
            lock (s_solutions)
                foreach (var solution in s_solutions.Values)
                {
                    solution.m_layers.Clear();
                    solution.m_strategies.Clear();
                }
        }

        public void SetAlgoSetting(System.Collections.Generic.List<torsafen.NativeAutoTradeAlgoSettingInfo> algoSettings)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public void SetAutoStrategyTradeStatus(bool enableAuto, bool byManual)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public bool SetDataRange(int layerId, torsafen.NativeDataRange dataRange)
        {
            if (!m_layers.ContainsKey(layerId))
                return false;
            m_layers[layerId] = dataRange;
            // As the engine does, the client is told to drop the layer's rows before the new range's history.
            m_observer?.ReSetCodeSeqData((ulong)layerId);
            return PushBars(layerId);
        }

        public void SetIgnoreSingle(torsafen.NativeIgnoreAutoTrade ignoreSetting)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public bool SetInstrumentTradeSetting(int layerId, torsafen.NativeInstrumentTradeSetting tradeSetting)
        {
            if (!m_layers.ContainsKey(layerId))
                return false;
            m_instrumentSettings[layerId] = tradeSetting;
            return true;
        }

        public torsafen.NativeError SetLayerMapping(torsafen.NativeLayerMappingInfo[] mappings)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
            return new NativeError();
        }

        public void SetModuleMode(torsafen.NativeModuleMode moduleMode)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public void SetName(torsafen.NativeGroupKey groupKey)
        {
            m_name = groupKey;
        }

        public void setOrderConfirm(bool confirm)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public void SetPriceOffset(torsafen.NativeOrderPriceOffset[] priceOffsets)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public void SetShowDialogData(torsafen.NativeShowDialogResult result)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public void setShowDialogEnable(bool enable)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public bool SetStrategyParams(string code, System.Collections.Generic.List<torsafen.NativeStrategyParam> strategyParams)
        {
            var strategy = m_strategies.FirstOrDefault(s => s.name == code);
            if (strategy == null)
                return false;
            strategy.@params = strategyParams;
            return true;
        }

        public void SetSubWithQuant()
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public torsafen.NativeError SetTradeAccountBinding(torsafen.NativeTradeAccountBindingInfo[] bindings)
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
            return new NativeError();
        }

        public void SetTradeSetting(torsafen.NativeStrategyTradeSetting setting)
        {
            m_tradeSetting = setting;
        }

        public void StartStrategy()
        {
            // The stand-in solution runs no strategy, so there is nothing for this to act on.
        }

        public NativeError SwitchInstrument(int layerId, torsafen.NativeDataRange dataRange, torsafen.NativeInstrumentTradeSetting tradeSetting, torsafen.NativeEntrustmentDeviation entrustmentDeviation)
        {
            // A layer held before drops its rows ahead of the new contract's history, as in SetDataRange.
            if (m_layers.ContainsKey(layerId))
                m_observer?.ReSetCodeSeqData((ulong)layerId);
            return InsertInstrument(dataRange, tradeSetting, layerId);
        }
    }
}
