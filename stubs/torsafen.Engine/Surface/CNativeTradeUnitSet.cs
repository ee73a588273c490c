// Stand-in for the native engine behind CNativeTradeUnitSet (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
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

        public int AddTradeUnit(torsafen.NativeGroupKey arg0, object arg1)
        {
            var unit = new Unit { Solution = new CNativeTradeSolution() };
            unit.Solution.SetName(arg0);
            lock (m_units)
                m_units[unit.Solution.ID()] = unit;
            return unit.Solution.ID();
        }

        public torsafen.NativeError AssignmentCodeSeq(int arg0, int arg1, System.Collections.Generic.List<int> arg2)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            for (int i = 0; i < arg1; i++)
                arg2.Add(++unit.LastSeq);
            return new NativeError();
        }

        public torsafen.NativeError DeleteAllInstrument(int arg0)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Breeds.Clear();
            unit.Solution.RemoveAllInstrument();
            return new NativeError();
        }

        public torsafen.NativeError DeleteAllStrategy(int arg0)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Solution.DeleteAllStrategy();
            return new NativeError();
        }

        public void DeleteAllTradeUnit()
        {
            lock (m_units)
                m_units.Clear();
        }

        public torsafen.NativeError DeleteInstrument(int arg0, int arg1)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Breeds.Remove(arg1);
            unit.Solution.RemoveInstrument(new List<int> { arg1 });
            return new NativeError();
        }

        public torsafen.NativeError DeleteStrategy(int arg0, string arg1)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            return unit.Solution.RemoveStrategy(arg1) ? new NativeError() : new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在: " + arg1);
        }

        public torsafen.NativeError DeleteTradeUnit(int arg0)
        {
            Find(arg0)?.Solution.Subscribe(false);
            lock (m_units)
                return m_units.Remove(arg0) ? new NativeError() : NoUnit(arg0);
        }

        public bool GetAutoStrategyTradeStatus(int arg0)
        {
            var unit = Find(arg0);
            return unit != null && unit.AutoTrade;
        }

        public void getCreateSource(int arg0, ref string[] arg1)
        {
            // A running unit's strategies are event sources (see CNativeTradeSolution.Subscribe).
            var unit = Find(arg0);
            arg1 = new string[0];
            unit?.Solution.getCreateSource(ref arg1);
        }

        public string GetCreateSource(int arg0, string arg1)
        {
            return Find(arg0)?.Solution.GetCreateSource(arg1) ?? string.Empty;
        }

        public int getExecuteMaxBarsBack(int arg0)
        {
            // The stand-in detects no count while running (it runs no strategy): it executes with the count set.
            return getSetedMaxBarsBack(arg0);
        }

        public static bool getGlobeIgnoreStatus()
        {
            return globeIgnore;
        }

        /// <summary>Whether every unit's auto trading is ignored (the main form's 忽略所有自动交易).</summary>
        private static volatile bool globeIgnore;

        public System.Collections.Generic.Dictionary<int, torsafen.NativeKLineData> GetLastkline(int arg0)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<torsafen.NativeMarkSymbolInfo> GetMarkSymbols(int arg0)
        {
            // The stand-in runs no strategy, so a unit has put no signal on any layer.
            return new List<NativeMarkSymbolInfo>();
        }

        public System.Collections.Generic.List<torsafen.NativePlotValue> GetPlotNumericValue(int arg0, string arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        public void getProfitData(int arg0, int arg1, long arg2, long arg3, ref torsafen.NativeProfitData arg4)
        {
            throw new NotSupportedException();
        }

        public int getSetedMaxBarsBack(int arg0)
        {
            // The largest count the unit's strategies were inserted with (0, the engine's default, when none was set).
            var strategies = new List<NativeStrategyInfo>();
            Find(arg0)?.Solution.GetStrategySetting(ref strategies);
            return strategies.Select(s => s.nMaxBarBack).DefaultIfEmpty(0).Max();
        }

        public void GetTradeSetting(int arg0, ref torsafen.NativeStrategyTradeSetting arg1)
        {
            Find(arg0)?.Solution.GetTradeSetting(ref arg1);
        }

        public torsafen.CNativeTradeSolution GetTradeSolution(int arg0)
        {
            return Find(arg0)?.Solution;
        }

        public torsafen.NativeError InsertInstrument(int arg0, System.Collections.Generic.List<torsafen.NativeTradeUnitBreedSetting> arg1, System.Collections.Generic.List<int> arg2)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            for (int i = 0; i < arg1.Count; i++)
                unit.Breeds[arg2[i]] = arg1[i];
            return new NativeError();
        }

        public torsafen.NativeError InsertInstrument(int arg0, torsafen.NativeDataRange arg1, torsafen.NativeInstrumentTradeSetting arg2, int arg3)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            var err = unit.Solution.InsertInstrument(arg1, arg2, arg3);
            if (err.no == NativeErrCode.EN_OK)
                unit.Breeds[arg3] = new NativeTradeUnitBreedSetting { dataRange = arg1, tradeSetting = arg2 };
            return err;
        }

        public torsafen.NativeError InsertStrategy(int arg0, System.Collections.Generic.List<torsafen.NativeStrategyInfo> arg1)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            arg1.ForEach(info => unit.Solution.InsertStrategy(info));
            return new NativeError();
        }

        public torsafen.NativeError RefreshData(int arg0, int arg1, object arg2)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Solution.ReFreshData(arg1, (NativeRefreshRange)arg2);
            return new NativeError();
        }

        public void RegisterSpi(object arg0)
        {
            m_spi = (CNativeTradeUnitSetSpi)arg0;
        }

        public torsafen.NativeError SetAccountSetting(System.Collections.Generic.List<torsafen.NativeStrategyAccountSetting> arg0)
        {
            foreach (var setting in arg0)
            {
                var unit = Find(setting.id);
                if (unit == null)
                    return NoUnit(setting.id);
                unit.Account = setting.accountSetting;
            }
            return new NativeError();
        }

        public torsafen.NativeError SetAlgoSetting(System.Collections.Generic.List<torsafen.NativeTradeUnitAlgoSetting> arg0)
        {
            // The stand-in runs no strategy, so no signal of the units is sent as an algorithm order.
            var missing = arg0.FirstOrDefault(setting => Find(setting.tradeUnitId) == null);
            return missing == null ? new NativeError() : NoUnit(missing.tradeUnitId);
        }

        public torsafen.NativeError SetAutoStrategyTradeStatus(System.Collections.Generic.List<torsafen.NativeAutoTradeStatusSetting> arg0)
        {
            foreach (var setting in arg0)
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

        public torsafen.NativeError SetBreedSetting(torsafen.NativeTradeUnitBreedSetting arg0)
        {
            // Each named contract of each unit keeps the parts of the setting whose flags are set.
            foreach (var id in arg0.ids)
            {
                var unit = Find(id.id);
                if (unit == null)
                    return NoUnit(id.id);
                foreach (int seq in id.codeSeqs)
                {
                    NativeTradeUnitBreedSetting breed;
                    if (!unit.Breeds.TryGetValue(seq, out breed))
                        return new NativeError(NativeErrCode.EN_INVALID_PARAM, "合约不存在: " + seq);
                    if (arg0.isSettingPeriod || arg0.isSettingRange || arg0.isSettingDayOrNight || arg0.isSettingCCData || arg0.isSettingKCut || arg0.isSettingRollover)
                    {
                        breed.dataRange = arg0.dataRange;
                        unit.Solution.SetDataRange(seq, arg0.dataRange);
                    }
                    if (arg0.isTradeRate || arg0.isTradeCommission || arg0.isTradeSlipPoint)
                        breed.tradeSetting = arg0.tradeSetting;
                    if (arg0.isDeviation_mapping)
                        breed.deviationMapping = arg0.deviationMapping;
                    if (arg0.isEntrustment_deviation)
                        breed.entrustmentDeviation = arg0.entrustmentDeviation;
                }
            }
            return new NativeError();
        }

        public void SetEventTarget(int arg0, string arg1)
        {
            // Strategy events of the unit are published under its name; the stand-in publishes none.
        }

        public static void setGlobeIgnoreStatus(bool arg0)
        {
            globeIgnore = arg0;
        }

        public torsafen.NativeError SetIgnoreSingle(torsafen.NativeTradeUnitIgnoreAutoTrade arg0)
        {
            foreach (int id in arg0.tradeUnitIds)
            {
                var unit = Find(id);
                if (unit == null)
                    return NoUnit(id);
                unit.Ignore = arg0.ignore;
            }
            return new NativeError();
        }

        public void SetInstrumentRange(int arg0, int arg1, torsafen.NativeDataRange arg2)
        {
            Find(arg0)?.Solution.SetDataRange(arg1, arg2);
        }

        public torsafen.NativeError SetLockRun(int arg0, bool arg1)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(arg0) == null ? NoUnit(arg0) : new NativeError();
        }

        public torsafen.NativeError SetLockTrade(int arg0, bool arg1)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(arg0) == null ? NoUnit(arg0) : new NativeError();
        }

        public void SetModuleMode(int arg0, torsafen.NativeModuleMode arg1)
        {
            Find(arg0).Mode = arg1;
        }

        public void setOrderConfirm(int arg0, bool arg1)
        {
            Find(arg0).OrderConfirm = arg1;
        }

        public void SetShowDialogEnable(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError SetStrategyParam(int arg0, string arg1, System.Collections.Generic.List<torsafen.NativeStrategyParam> arg2)
        {
            // The stand-in runs no strategy, so the setting has nothing to act on.
            return Find(arg0) == null ? NoUnit(arg0) : new NativeError();
        }

        public torsafen.NativeError SetTradeSetting(torsafen.NativeStrategySetting arg0)
        {
            foreach (int id in arg0.tradeUnitIds)
            {
                var unit = Find(id);
                if (unit == null)
                    return NoUnit(id);
                unit.Solution.SetTradeSetting(arg0.strategyTradeSetting);
            }
            return new NativeError();
        }

        public void SetTradeType(int arg0, torsafen.NativeTradeTypeSetting arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError StartTradeUnit(int arg0)
        {
            return Run(arg0, true);
        }

        public torsafen.NativeError StopTradeUnit(int arg0)
        {
            return Run(arg0, false);
        }

        public torsafen.NativeError SwitchInstrument(int arg0, int arg1, torsafen.NativeDataRange arg2, torsafen.NativeInstrumentTradeSetting arg3, torsafen.NativeEntrustmentDeviation arg4)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Breeds[arg1] = new NativeTradeUnitBreedSetting { dataRange = arg2, tradeSetting = arg3, entrustmentDeviation = arg4 };
            unit.Solution.RemoveInstrument(new List<int> { arg1 });
            return unit.Solution.InsertInstrument(arg2, arg3, arg1);
        }

        public void UpdateTradeUnitName(int arg0, torsafen.NativeGroupKey arg1)
        {
            Find(arg0).Solution.SetName(arg1);
        }

        public torsafen.NativeError InsertStrategy(int arg0, torsafen.NativeStrategyInfo arg1)
        {
            var unit = Find(arg0);
            if (unit == null)
                return NoUnit(arg0);
            unit.Solution.InsertStrategy(arg1);
            return new NativeError();
        }

        public torsafen.NativeError SetShowDialogData(int arg0, torsafen.NativeShowDialogResult arg1)
        {
            throw new NotSupportedException();
        }

        public void setIsMonitor(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        public void getUnitCapitals(int[] arg0, ref torsafen.NativeUnitCapital[] arg1)
        {
            throw new NotSupportedException();
        }

        public void getUnitCapitals(int[] arg0, ref torsafen.NativeUnitHisCapital[] arg1)
        {
            // In the order of the ids: the stand-in runs no strategy, so each day the unit ran keeps its initial
            // capital (the trade setting's) with no margin, profit or drawdown, each contract holds no position,
            // and no layer has a signal.
            arg1 = arg0.Select(id =>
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
