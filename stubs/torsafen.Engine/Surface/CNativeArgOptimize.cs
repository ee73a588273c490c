// Stand-in for the native engine behind CNativeArgOptimize (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeArgOptimize
    {
        // 036_BriviVikModulesTradeUnit/src/Services/TradeUnitTimeOptimizeTask.cs:114
        public void BeginOptimize(torsafen.NativeArgOptProfile arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:1320, 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:455
        public bool BeginOptimize(torsafen.NativeArgOptProfile arg0, int arg1)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:1396, 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:478
        public void CancelOptimize()
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:584
        public void clearPersistReports()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Rpt/COptimizeRptArgs.cs:388
        public torsafen.NativeDataLayerInfo[] getDataLayerInfo()
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1887
        public System.Collections.Generic.IEnumerable<torsafen.NativeLayerStrategyInfo> getMultiLayerStrategyInfo(object arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1336
        public torsafen.NativeOptTaskParamSize GetParamSize()
        {
            return OptSize.Of(m_argProfile);
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1670
        public torsafen.NativeError GetSummaryParams(object arg0, int arg1, ref torsafen.NativeStrategyArgParam[][] arg2)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1649
        public System.Collections.Generic.IEnumerable<torsafen.NativeSummaryReport> getSummaryReport(object arg0, torsafen.NativeReportSetting arg1, ref long arg2, ref long arg3, int arg4)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:510, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:2895
        public void registerStatusSpi(object arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitReFilterAction.cs:41
        public void ResetFilterSetting(string arg0, torsafen.NativeFilterSetting arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:583
        public void saveSummaryReport(object arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Services/BatchOptimizeService.cs:972
        public void SetPersistPath(object arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:448
        public bool SetTradeSlnSetting(torsafen.NativeTradeSlnSetting arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1691
        public void Stop(int arg0)
        {
            throw new NotSupportedException();
        }
    }
}
