// Stand-in for the native engine behind CNativeTradeUnitSet (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeTradeUnitSet
    {
        // The stand-in keeps its trade units in memory: each is a trade solution (its instruments and
        // strategies) with the settings given to it (each contract's by its layer number); a started unit runs until stopped or deleted, and
        // every change of its run or auto-trade state is reported to the registered SPI; while it runs, its
        // strategies subscribe to the general events events.xml declares for them.
        private class Unit
        {
            public CNativeTradeSolution Solution;
            public Dictionary<int, NativeTradeUnitBreedSetting> Breeds = new Dictionary<int, NativeTradeUnitBreedSetting>();
            public SortedSet<int> RunDays = new SortedSet<int>();
            public int LastSeq;
            public bool Running;
            public bool AutoTrade;
            public bool OrderConfirm;
            public NativeModuleMode Mode;
            public NativeIgnoreAutoTrade Ignore;
            public NativeAccountSetting Account;
        }

        private readonly Dictionary<int, Unit> m_units = new Dictionary<int, Unit>();
        private CNativeTradeUnitSetSpi m_spi;

        private Unit Find(int id)
        {
            Unit unit;
            lock (m_units)
                return m_units.TryGetValue(id, out unit) ? unit : null;
        }

        private static NativeError NoUnit(int id)
        {
            return new NativeError(NativeErrCode.EN_INVALID_PARAM, "交易单元不存在: " + id);
        }

        private NativeError Run(int id, bool running)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Running = running;
            int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
            if (running)
                unit.RunDays.Add(today);
            unit.Solution.Subscribe(running);
            ReportStatus(id, unit);
            if (running)
                m_spi?.OnData(id, new NativeTradeUnitData { sourceData = CNativeTradeSolution.LayerData(unit.Breeds.Select(b => new KeyValuePair<int, NativeDataRange>(b.Key, b.Value.dataRange))), tradingDay = today });
            return new NativeError();
        }

        private void ReportStatus(int id, Unit unit)
        {
            var status = new NativeAutoTradeStatus
            {
                tradeFlag = unit.AutoTrade ? 1 : 0,
                loadStatus = !unit.Running ? NativeLoadStatus.LS_FLAG_FINISH : unit.AutoTrade ? NativeLoadStatus.LS_FLAG_AUTO_TRADE : NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE,
            };
            m_spi?.OnStatusUpdate(id, status);
        }

        public int AddTradeUnit(torsafen.NativeGroupKey groupKey, object unitType)
        {
            var unit = new Unit { Solution = new CNativeTradeSolution() };
            unit.Solution.SetName(groupKey);
            lock (m_units)
                m_units[unit.Solution.ID()] = unit;
            return unit.Solution.ID();
        }

        public torsafen.NativeError AssignmentCodeSeq(int id, int count, System.Collections.Generic.List<int> codeSeq)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            for (int i = 0; i < count; i++)
                codeSeq.Add(++unit.LastSeq);
            return new NativeError();
        }

        public torsafen.NativeError DeleteAllInstrument(int id)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Breeds.Clear();
            unit.Solution.RemoveAllInstrument();
            return new NativeError();
        }

        public torsafen.NativeError DeleteAllStrategy(int id)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Solution.DeleteAllStrategy();
            return new NativeError();
        }

        public void DeleteAllTradeUnit()
        {
            lock (m_units)
                m_units.Clear();
        }

        public torsafen.NativeError DeleteInstrument(int id, int goodsId)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Breeds.Remove(goodsId);
            unit.Solution.RemoveInstrument(new List<int> { goodsId });
            return new NativeError();
        }

        public torsafen.NativeError DeleteStrategy(int id, string strategyCode)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            return unit.Solution.RemoveStrategy(strategyCode) ? new NativeError() : new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在: " + strategyCode);
        }

        public torsafen.NativeError DeleteTradeUnit(int id)
        {
            Find(id)?.Solution.Subscribe(false);
            lock (m_units)
                return m_units.Remove(id) ? new NativeError() : NoUnit(id);
        }

        public bool GetAutoStrategyTradeStatus(int id)
        {
            var unit = Find(id);
            return unit != null && unit.AutoTrade;
        }

        public void getCreateSource(int id, ref string[] sources)
        {
            // A running unit's strategies are event sources (see CNativeTradeSolution.Subscribe).
            var unit = Find(id);
            sources = new string[0];
            unit?.Solution.getCreateSource(ref sources);
        }

        public string GetCreateSource(int id, string strategyCode)
        {
            return Find(id)?.Solution.GetCreateSource(strategyCode) ?? string.Empty;
        }

        public int getExecuteMaxBarsBack(int id)
        {
            // The stand-in detects no count while running (it runs no strategy): it executes with the count set.
            return getSetedMaxBarsBack(id);
        }

        public static bool getGlobeIgnoreStatus()
        {
            return globeIgnore;
        }

        /// <summary>Whether every unit's auto trading is ignored (the main form's 忽略所有自动交易).</summary>
        private static volatile bool globeIgnore;

        public System.Collections.Generic.Dictionary<int, torsafen.NativeKLineData> GetLastkline(int id)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<torsafen.NativeMarkSymbolInfo> GetMarkSymbols(int id)
        {
            // The stand-in runs no strategy, so a unit has put no signal on any layer.
            return new List<NativeMarkSymbolInfo>();
        }

        public System.Collections.Generic.List<torsafen.NativePlotValue> GetPlotNumericValue(int id, string strategyName, string plotName)
        {
            throw new NotSupportedException();
        }

        public void getProfitData(int id, int goodsId, long beginMillTime, long endMillTime, ref torsafen.NativeProfitData profitData)
        {
            throw new NotSupportedException();
        }

        public int getSetedMaxBarsBack(int id)
        {
            // The largest count the unit's strategies were inserted with (0, the engine's default, when none was set).
            var strategies = new List<NativeStrategyInfo>();
            Find(id)?.Solution.GetStrategySetting(ref strategies);
            return strategies.Select(s => s.nMaxBarBack).DefaultIfEmpty(0).Max();
        }

        public void GetTradeSetting(int id, ref torsafen.NativeStrategyTradeSetting setting)
        {
            Find(id)?.Solution.GetTradeSetting(ref setting);
        }

        public torsafen.CNativeTradeSolution GetTradeSolution(int id)
        {
            return Find(id)?.Solution;
        }

        public torsafen.NativeError InsertInstrument(int id, System.Collections.Generic.List<torsafen.NativeTradeUnitBreedSetting> breedSettings, System.Collections.Generic.List<int> layerIds)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            for (int i = 0; i < breedSettings.Count; i++)
                unit.Breeds[layerIds[i]] = breedSettings[i];
            return new NativeError();
        }

        public torsafen.NativeError InsertInstrument(int id, torsafen.NativeDataRange dataRange, torsafen.NativeInstrumentTradeSetting instrumentTradeSetting, int layerIndex)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            var err = unit.Solution.InsertInstrument(dataRange, instrumentTradeSetting, layerIndex);
            if (err.no == NativeErrCode.EN_OK)
                unit.Breeds[layerIndex] = new NativeTradeUnitBreedSetting { dataRange = dataRange, tradeSetting = instrumentTradeSetting };
            return err;
        }

        public torsafen.NativeError InsertStrategy(int id, System.Collections.Generic.List<torsafen.NativeStrategyInfo> strategyInfos)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            strategyInfos.ForEach(info => unit.Solution.InsertStrategy(info));
            return new NativeError();
        }

        public torsafen.NativeError RefreshData(int id, int layerId, object refreshRange)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Solution.ReFreshData(layerId, (NativeRefreshRange)refreshRange);
            return new NativeError();
        }

        public void RegisterSpi(object spi)
        {
            m_spi = (CNativeTradeUnitSetSpi)spi;
        }

        public torsafen.NativeError SetAccountSetting(System.Collections.Generic.List<torsafen.NativeStrategyAccountSetting> settings)
        {
            foreach (var setting in settings)
            {
                var unit = Find(setting.id);
                if (unit == null)
                    return NoUnit(setting.id);
                unit.Account = setting.accountSetting;
            }
            return new NativeError();
        }

        public torsafen.NativeError SetAlgoSetting(System.Collections.Generic.List<torsafen.NativeTradeUnitAlgoSetting> algoSettings)
        {
            // The stand-in runs no strategy, so no signal of the units is sent as an algorithm order.
            var missing = algoSettings.FirstOrDefault(setting => Find(setting.tradeUnitId) == null);
            return missing == null ? new NativeError() : NoUnit(missing.tradeUnitId);
        }

        public torsafen.NativeError SetAutoStrategyTradeStatus(System.Collections.Generic.List<torsafen.NativeAutoTradeStatusSetting> settings)
        {
            foreach (var setting in settings)
            {
                var unit = Find(setting.id);
                if (unit == null)
                    return NoUnit(setting.id);
                unit.AutoTrade = setting.status;
                if (unit.Running)
                    ReportStatus(setting.id, unit);
            }
            return new NativeError();
        }

        public torsafen.NativeError SetBreedSetting(torsafen.NativeTradeUnitBreedSetting breedSetting)
        {
            // Each named contract of each unit keeps the parts of the setting whose flags are set.
            foreach (var id in breedSetting.ids)
            {
                var unit = Find(id.id);
                if (unit == null)
                    return NoUnit(id.id);
                foreach (int seq in id.codeSeqs)
                {
                    NativeTradeUnitBreedSetting breed;
                    if (!unit.Breeds.TryGetValue(seq, out breed))
                        return new NativeError(NativeErrCode.EN_INVALID_PARAM, "合约不存在: " + seq);
                    if (breedSetting.isSettingPeriod || breedSetting.isSettingRange || breedSetting.isSettingDayOrNight || breedSetting.isSettingCCData || breedSetting.isSettingKCut || breedSetting.isSettingRollover)
                    {
                        breed.dataRange = breedSetting.dataRange;
                        unit.Solution.SetDataRange(seq, breedSetting.dataRange);
                    }
                    if (breedSetting.isTradeRate || breedSetting.isTradeCommission || breedSetting.isTradeSlipPoint)
                        breed.tradeSetting = breedSetting.tradeSetting;
                    if (breedSetting.isDeviation_mapping)
                        breed.deviationMapping = breedSetting.deviationMapping;
                    if (breedSetting.isEntrustment_deviation)
                        breed.entrustmentDeviation = breedSetting.entrustmentDeviation;
                }
            }
            return new NativeError();
        }

        public void SetEventTarget(int id, string unitName)
        {
            // Strategy events of the unit are published under its name; the stand-in publishes none.
        }

        public static void setGlobeIgnoreStatus(bool enable)
        {
            globeIgnore = enable;
        }

        public torsafen.NativeError SetIgnoreSingle(torsafen.NativeTradeUnitIgnoreAutoTrade ignoreSetting)
        {
            foreach (int id in ignoreSetting.tradeUnitIds)
            {
                var unit = Find(id);
                if (unit == null)
                    return NoUnit(id);
                unit.Ignore = ignoreSetting.ignore;
            }
            return new NativeError();
        }

        public void SetInstrumentRange(int id, int layerId, torsafen.NativeDataRange dataRange)
        {
            Find(id)?.Solution.SetDataRange(layerId, dataRange);
        }

        public torsafen.NativeError SetLockRun(int id, bool lockRun)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(id) == null ? NoUnit(id) : new NativeError();
        }

        public torsafen.NativeError SetLockTrade(int id, bool lockTrade)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(id) == null ? NoUnit(id) : new NativeError();
        }

        public void SetModuleMode(int id, torsafen.NativeModuleMode moduleMode)
        {
            Find(id).Mode = moduleMode;
        }

        public void setOrderConfirm(int id, bool orderUserConfirm)
        {
            Find(id).OrderConfirm = orderUserConfirm;
        }

        public void SetShowDialogEnable(int id, bool manual)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError SetStrategyParam(int id, string code, System.Collections.Generic.List<torsafen.NativeStrategyParam> strategyParams)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(id) == null ? NoUnit(id) : new NativeError();
        }

        public torsafen.NativeError SetTradeSetting(torsafen.NativeStrategySetting setting)
        {
            foreach (int id in setting.tradeUnitIds)
            {
                var unit = Find(id);
                if (unit == null)
                    return NoUnit(id);
                unit.Solution.SetTradeSetting(setting.strategyTradeSetting);
            }
            return new NativeError();
        }

        public void SetTradeType(int id, torsafen.NativeTradeTypeSetting tradeType)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError StartTradeUnit(int id)
        {
            return Run(id, true);
        }

        public torsafen.NativeError StopTradeUnit(int id)
        {
            return Run(id, false);
        }

        public torsafen.NativeError SwitchInstrument(int id, int layerIndex, torsafen.NativeDataRange dataRange, torsafen.NativeInstrumentTradeSetting tradeSetting, torsafen.NativeEntrustmentDeviation entrustmentDeviation)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Breeds[layerIndex] = new NativeTradeUnitBreedSetting { dataRange = dataRange, tradeSetting = tradeSetting, entrustmentDeviation = entrustmentDeviation };
            unit.Solution.RemoveInstrument(new List<int> { layerIndex });
            return unit.Solution.InsertInstrument(dataRange, tradeSetting, layerIndex);
        }

        public void UpdateTradeUnitName(int id, torsafen.NativeGroupKey groupKey)
        {
            Find(id).Solution.SetName(groupKey);
        }

        public torsafen.NativeError InsertStrategy(int id, torsafen.NativeStrategyInfo strategyInfo)
        {
            var unit = Find(id);
            if (unit == null)
                return NoUnit(id);
            unit.Solution.InsertStrategy(strategyInfo);
            return new NativeError();
        }

        public torsafen.NativeError SetShowDialogData(int id, torsafen.NativeShowDialogResult result)
        {
            throw new NotSupportedException();
        }

        public void setIsMonitor(int id, bool enable)
        {
            throw new NotSupportedException();
        }

        public void getUnitCapitals(int[] ids, ref torsafen.NativeUnitCapital[] capitals)
        {
            throw new NotSupportedException();
        }

        public void getUnitCapitals(int[] ids, ref torsafen.NativeUnitHisCapital[] capitals)
        {
            // In the order of the ids: the stand-in runs no strategy, so each day the unit ran keeps its initial
            // capital (the trade setting's) with no margin, profit or drawdown, each contract holds no position,
            // and no layer has a signal.
            capitals = ids.Select(id =>
            {
                var unit = Find(id);
                var capital = new NativeUnitHisCapital { capitals = new List<NativeDayCapital>(), layerPositions = new List<NativeLayerDayPosition>(), showSingals = new List<List<NativeShowSingal>>() };
                if (unit == null)
                    return capital;
                var setting = new NativeStrategyTradeSetting();
                unit.Solution.GetTradeSetting(ref setting);
                double init = setting != null && setting.isSettingInitCapital ? setting.dInitCapital : 0;
                capital.capitals.AddRange(unit.RunDays.Select(day => new NativeDayCapital { tradingDay = day, initCapital = init, currentCapital = init, currentEquity = init }));
                foreach (var breed in unit.Breeds.OrderBy(b => b.Key))
                {
                    capital.layerPositions.Add(new NativeLayerDayPosition { code = breed.Value.dataRange.CodeID.code, dayPositions = unit.RunDays.Select(day => new NativeDayPosition { tradingDay = day, longPos = "0", shortPos = "0" }).ToList() });
                    capital.showSingals.Add(new List<NativeShowSingal>());
                }
                return capital;
            }).ToArray();
        }
    }
}
