// Stand-in for the native engine behind CNativeTradeSolution (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeSolution
    {
        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:301
        public void AssignmentCodeSeq(int arg0, ref System.Collections.Generic.List<int> arg1)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:522
        public bool DeleteAllStrategy()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:331
        public void getCreateSource(ref string[] arg0)
        {
            throw new NotSupportedException();
        }

        // 006_ZenleTecModulesRptViews/src/GeneralEventManagerViewModel.cs:351, 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.deal_with_action.cs:560
        public string GetCreateSource(string arg0)
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/TradeUnit/TradeUnitModel.cs:254
        public bool GetDataLayers(ref torsafen.NativeDataLayer[] arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:322
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>> GetEventSub()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Views/StrategySettingViewModel.cs:204
        public int getExecuteMaxBarsBack()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:420, 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:437
        public bool GetLayerData(int arg0, ref System.Collections.Generic.List<torsafen.NativeKLineData> arg1)
        {
            throw new NotSupportedException();
        }

        // 006_ZenleTecModulesRptViews/src/GeneralEventManagerViewModel.cs:343, 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.cs:200
        public NativeGroupKey GetName()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Views/StrategySettingViewModel.cs:205
        public int getSetedMaxBarsBack()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:446
        public void GetStrategyPrintData(int arg0, ref torsafen.NativeStrategyPrintData arg1)
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/TradeUnit/TradeUnitModel.cs:289, 027_BriviVikModulesKChart/src/Views/Chart/TimeSharingChartViewModel.cs:950
        public bool GetStrategySetting(ref System.Collections.Generic.List<torsafen.NativeStrategyInfo> arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.9.cs:105
        public void GetTradeSetting(ref torsafen.NativeStrategyArgParam[] arg0)
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/TradeUnit/TradeUnitModel.cs:280
        public void GetTradeSetting(ref torsafen.NativeStrategyTradeSetting arg0)
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Rpt/CStrategyQuotePlotData.cs:722, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/QuantReadTapeModel.cs:211
        public static torsafen.CNativeTradeSolution GetTradeSolution(int arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.9.cs:101, 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.cs:171
        public int ID()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:31, 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:361
        public torsafen.NativeError InsertInstrument(torsafen.NativeDataRange arg0, torsafen.NativeInstrumentTradeSetting arg1, int arg2)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:86
        public NativeError InsertInstrument(System.Collections.Generic.List<torsafen.NativeDataRange> arg0, System.Collections.Generic.List<torsafen.NativeInstrumentTradeSetting> arg1, System.Collections.Generic.List<int> arg2, torsafen.NativeLayerMappingInfo[] arg3, torsafen.NativeOrderPriceOffset[] arg4, System.Collections.Generic.List<torsafen.NativeAutoTradeAlgoSettingInfo> arg5)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:209, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:458
        public bool InsertStrategy(torsafen.NativeStrategyInfo arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:550
        public void PauseStrategy()
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:245, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:158
        public bool ReFreshData(int arg0, torsafen.NativeRefreshRange arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:85, 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:67
        public void RegObserver(object arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:367, 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:484
        public bool RemoveAllInstrument()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:399, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:203
        public bool RemoveInstrument(System.Collections.Generic.List<int> arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:215, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:490
        public bool RemoveStrategy(string arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:176
        public void ReRun()
        {
            throw new NotSupportedException();
        }

        // 013_CalvaVia/src/View/Base/BaseMainForm.cs:252
        public static void ResetAllTradeSolution()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:620
        public void SetAlgoSetting(System.Collections.Generic.List<torsafen.NativeAutoTradeAlgoSettingInfo> arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:683
        public void SetAutoStrategyTradeStatus(bool arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:336, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:128
        public bool SetDataRange(int arg0, torsafen.NativeDataRange arg1)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:705
        public void SetIgnoreSingle(torsafen.NativeIgnoreAutoTrade arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:239
        public bool SetInstrumentTradeSetting(int arg0, torsafen.NativeInstrumentTradeSetting arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:312, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:727
        public torsafen.NativeError SetLayerMapping(torsafen.NativeLayerMappingInfo[] arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:157, 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:170
        public void SetModuleMode(torsafen.NativeModuleMode arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.5.cs:114, 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.5.cs:134
        public void SetName(torsafen.NativeGroupKey arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:801
        public void setOrderConfirm(bool arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:761
        public void SetPriceOffset(torsafen.NativeOrderPriceOffset[] arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionSpi.cs:2005
        public void SetShowDialogData(torsafen.NativeShowDialogResult arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:823
        public void setShowDialogEnable(bool arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/CTradeSolutionService.cs:395
        public bool SetStrategyParams(string arg0, System.Collections.Generic.List<torsafen.NativeStrategyParam> arg1)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Views/KChartGraphUserControlModel.cs:196
        public void SetSubWithQuant()
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:307, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:872
        public torsafen.NativeError SetTradeAccountBinding(torsafen.NativeTradeAccountBindingInfo[] arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Chart/ChartService.cs:300, 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:597
        public void SetTradeSetting(torsafen.NativeStrategyTradeSetting arg0)
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:570
        public void StartStrategy()
        {
            throw new NotSupportedException();
        }

        // 027_BriviVikModulesKChart/src/Services/TradeSolutionAction.cs:283
        public NativeError SwitchInstrument(int arg0, torsafen.NativeDataRange arg1, torsafen.NativeInstrumentTradeSetting arg2, torsafen.NativeEntrustmentDeviation arg3)
        {
            throw new NotSupportedException();
        }
    }
}
