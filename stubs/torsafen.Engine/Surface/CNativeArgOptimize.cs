// Stand-in for the native engine behind CNativeArgOptimize (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies. The stand-in has
// no optimiser: a run is reported over with its run count (OptSize) and nothing tested to the registered status
// callback, with an empty result, as batch optimisation (CNativeMultiArgOptimize) does.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeArgOptimize
    {
        public void BeginOptimize(torsafen.NativeArgOptProfile profile)
        {
            throw new NotSupportedException();
        }

        public bool BeginOptimize(torsafen.NativeArgOptProfile profile, int threadNums)
        {
            var spi = m_statusSpi;
            System.Threading.Tasks.Task.Run(() =>
            {
                spi?.onStatus(new NativeCurrentOptInfo { opt_status = NativeOptimizeStatus.ARG_OPT_OVER, total_test_count = OptSize.Of(profile).total_count, progress = 1 });
                spi?.onFilterData(new NativeOptimalResult { @params = new NativeOptimalParams[0], report = new NativeSummaryReport[0], finishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), note = string.Empty });
            });
            return true;
        }

        public void CancelOptimize()
        {
            throw new NotSupportedException();
        }

        public void clearPersistReports()
        {
            // No run keeps a report.
        }

        public torsafen.NativeDataLayerInfo[] getDataLayerInfo()
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.IEnumerable<torsafen.NativeLayerStrategyInfo> getMultiLayerStrategyInfo(object summaryPath)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeOptTaskParamSize GetParamSize()
        {
            return OptSize.Of(m_argProfile);
        }

        // A run tests nothing, so it has no parameter sets to give.
        public torsafen.NativeError GetSummaryParams(object summaryPath, int limitCount, ref torsafen.NativeStrategyArgParam[][] argParams)
        {
            argParams = new NativeStrategyArgParam[0][];
            return new NativeError();
        }

        // A run tests nothing: its report has no rows and no time span.
        public System.Collections.Generic.IEnumerable<torsafen.NativeSummaryReport> getSummaryReport(object taskId, torsafen.NativeReportSetting reportSetting, ref long beginTime, ref long endTime, int actID)
        {
            return new NativeSummaryReport[0];
        }

        public void registerStatusSpi(object spi)
        {
            m_statusSpi = spi as CNativeArgOptimizeSpi;
        }

        private CNativeArgOptimizeSpi m_statusSpi;

        public void ResetFilterSetting(string filePath, torsafen.NativeFilterSetting setting)
        {
            throw new NotSupportedException();
        }

        public void saveSummaryReport(object summaryPath)
        {
            // A run has no summary report to save.
        }

        public void SetPersistPath(object optimizeRptArgs, string taskId)
        {
            throw new NotSupportedException();
        }

        public bool SetTradeSlnSetting(torsafen.NativeTradeSlnSetting tradeSlnSetting)
        {
            return true;
        }

        public void Stop(int actId)
        {
            // A report is answered at once, so none is left to stop.
        }
    }
}
