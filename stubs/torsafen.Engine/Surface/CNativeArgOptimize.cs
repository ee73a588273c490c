// Stand-in for the native engine behind CNativeArgOptimize (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies. The stand-in has
// no optimiser: a run is reported over with its run count (OptSize) and nothing tested to the registered status
// callback, with an empty result, as batch optimisation (CNativeMultiArgOptimize) does.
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
            var spi = m_statusSpi;
            System.Threading.Tasks.Task.Run(() =>
            {
                spi?.onStatus(new NativeCurrentOptInfo { opt_status = NativeOptimizeStatus.ARG_OPT_OVER, total_test_count = OptSize.Of(arg0).total_count, progress = 1 });
                spi?.onFilterData(new NativeOptimalResult { @params = new NativeOptimalParams[0], report = new NativeSummaryReport[0], finishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), note = string.Empty });
            });
            return true;
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:1396, 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:478
        public void CancelOptimize()
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:584
        public void clearPersistReports()
        {
            // No run keeps a report.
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
        // A run tests nothing, so it has no parameter sets to give.
        public torsafen.NativeError GetSummaryParams(object arg0, int arg1, ref torsafen.NativeStrategyArgParam[][] arg2)
        {
            arg2 = new NativeStrategyArgParam[0][];
            return new NativeError();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1649
        // A run tests nothing: its report has no rows and no time span.
        public System.Collections.Generic.IEnumerable<torsafen.NativeSummaryReport> getSummaryReport(object arg0, torsafen.NativeReportSetting arg1, ref long arg2, ref long arg3, int arg4)
        {
            return new NativeSummaryReport[0];
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:510, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:2895
        public void registerStatusSpi(object arg0)
        {
            m_statusSpi = arg0 as CNativeArgOptimizeSpi;
        }

        private CNativeArgOptimizeSpi m_statusSpi;

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitReFilterAction.cs:41
        public void ResetFilterSetting(string arg0, torsafen.NativeFilterSetting arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:583
        public void saveSummaryReport(object arg0)
        {
            // A run has no summary report to save.
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Services/BatchOptimizeService.cs:972
        public void SetPersistPath(object arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/ResearchUnitExecOptAction.cs:448
        public bool SetTradeSlnSetting(torsafen.NativeTradeSlnSetting arg0)
        {
            return true;
        }

        // 036_BriviVikModulesTradeUnit/src/Services/StrategyResearchService.cs:1691
        public void Stop(int arg0)
        {
            // A report is answered at once, so none is left to stop.
        }
    }
}
