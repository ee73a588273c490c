// Stand-in for the native engine behind CNativeTradeUnitSet (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeUnitSet
    {
        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:502, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:567
        public int AddTradeUnit(torsafen.NativeGroupKey arg0, object arg1)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:871, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:940
        public torsafen.NativeError AssignmentCodeSeq(int arg0, int arg1, System.Collections.Generic.List<int> arg2)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:936, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1208
        public torsafen.NativeError DeleteAllInstrument(int arg0)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:749, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1269
        public torsafen.NativeError DeleteAllStrategy(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:317
        public void DeleteAllTradeUnit()
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1179
        public torsafen.NativeError DeleteInstrument(int arg0, int arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1409
        public torsafen.NativeError DeleteStrategy(int arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:656, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:730
        public torsafen.NativeError DeleteTradeUnit(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:545
        public bool GetAutoStrategyTradeStatus(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2227
        public void getCreateSource(int arg0, ref string[] arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:322
        public string GetCreateSource(int arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:456
        public int getExecuteMaxBarsBack(int arg0)
        {
            throw new NotSupportedException();
        }

        // 013_CalvaVia/src/View/Base/BaseMainForm.cs:2169, 013_CalvaVia/src/View/Base/BaseMainForm.cs:2195
        public static bool getGlobeIgnoreStatus()
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:341
        public System.Collections.Generic.Dictionary<int, torsafen.NativeKLineData> GetLastkline(int arg0)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:322
        public System.Collections.Generic.List<torsafen.NativeMarkSymbolInfo> GetMarkSymbols(int arg0)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:331
        public System.Collections.Generic.List<torsafen.NativePlotValue> GetPlotNumericValue(int arg0, string arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2552
        public void getProfitData(int arg0, int arg1, long arg2, long arg3, ref torsafen.NativeProfitData arg4)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:460
        public int getSetedMaxBarsBack(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2313
        public void GetTradeSetting(int arg0, ref torsafen.NativeStrategyTradeSetting arg1)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:773, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1439
        public torsafen.CNativeTradeSolution GetTradeSolution(int arg0)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:883, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:949
        public torsafen.NativeError InsertInstrument(int arg0, System.Collections.Generic.List<torsafen.NativeTradeUnitBreedSetting> arg1, System.Collections.Generic.List<int> arg2)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1059
        public torsafen.NativeError InsertInstrument(int arg0, torsafen.NativeDataRange arg1, torsafen.NativeInstrumentTradeSetting arg2, int arg3)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:988, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1315
        public torsafen.NativeError InsertStrategy(int arg0, System.Collections.Generic.List<torsafen.NativeStrategyInfo> arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1237
        public torsafen.NativeError RefreshData(int arg0, int arg1, object arg2)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:113, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:113
        public void RegisterSpi(object arg0)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:818, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2365
        public torsafen.NativeError SetAccountSetting(System.Collections.Generic.List<torsafen.NativeStrategyAccountSetting> arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2090, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2099
        public torsafen.NativeError SetAlgoSetting(System.Collections.Generic.List<torsafen.NativeTradeUnitAlgoSetting> arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1974, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2011
        public torsafen.NativeError SetAutoStrategyTradeStatus(System.Collections.Generic.List<torsafen.NativeAutoTradeStatusSetting> arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2462
        public torsafen.NativeError SetBreedSetting(torsafen.NativeTradeUnitBreedSetting arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:583, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:894
        public void SetEventTarget(int arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 013_CalvaVia/src/View/Base/BaseMainForm.cs:2182, 013_CalvaVia/src/View/Base/BaseMainForm.cs:2199
        public static void setGlobeIgnoreStatus(bool arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2677, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2704
        public torsafen.NativeError SetIgnoreSingle(torsafen.NativeTradeUnitIgnoreAutoTrade arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2476
        public void SetInstrumentRange(int arg0, int arg1, torsafen.NativeDataRange arg2)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1989
        public torsafen.NativeError SetLockRun(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1984
        public torsafen.NativeError SetLockTrade(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:511, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:574
        public void SetModuleMode(int arg0, torsafen.NativeModuleMode arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2429, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2727
        public void setOrderConfirm(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:520
        public void SetShowDialogEnable(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:1387
        public torsafen.NativeError SetStrategyParam(int arg0, string arg1, System.Collections.Generic.List<torsafen.NativeStrategyParam> arg2)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:793, 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2255
        public torsafen.NativeError SetTradeSetting(torsafen.NativeStrategySetting arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:902
        public void SetTradeType(int arg0, torsafen.NativeTradeTypeSetting arg1)
        {
            throw new NotSupportedException();
        }

        // 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:550, 020_BriviVikCommon/src/StockUnit/StockUnitService.cs:760
        public torsafen.NativeError StartTradeUnit(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:532
        public torsafen.NativeError StopTradeUnit(int arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:2635
        public torsafen.NativeError SwitchInstrument(int arg0, int arg1, torsafen.NativeDataRange arg2, torsafen.NativeInstrumentTradeSetting arg3, torsafen.NativeEntrustmentDeviation arg4)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternHighFreqService.cs:872
        public void UpdateTradeUnitName(int arg0, torsafen.NativeGroupKey arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternTradeService.2.cs:501, 036_BriviVikModulesTradeUnit/src/Services/ProgramTradeService.cs
        public torsafen.NativeError InsertStrategy(int arg0, torsafen.NativeStrategyInfo arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternTradeService.4.cs:560, 036_BriviVikModulesTradeUnit/src/Services/ProgramTradeService.cs
        public torsafen.NativeError SetShowDialogData(int arg0, torsafen.NativeShowDialogResult arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternTradeService.2.cs:128
        public void setIsMonitor(int arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ProgramTradeService.cs
        public void getUnitCapitals(int[] arg0, ref torsafen.NativeUnitCapital[] arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ProgramTradeService.cs
        public void getUnitCapitals(int[] arg0, ref torsafen.NativeUnitHisCapital[] arg1)
        {
            throw new NotSupportedException();
        }
    }
}
