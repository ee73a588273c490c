// Stand-in for the native engine behind CNativePerformReport (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativePerformReport
    {
        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.3.cs:523, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:1326
        public void calcReport()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.3.cs:366, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:967
        public torsafen.BeginEndTime getBeginEndTime()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:97, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:161
        public object getBenchCodeID()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.cs:570, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:559
        public System.Collections.Generic.List<torsafen.NativeSysSetting> getSysSetting()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:965
        public bool isEquityStyle()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:117
        public System.Collections.Generic.List<torsafen.NativeMultiNetValue> reqNetValues()
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.6.cs:151, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:496
        public torsafen.NativeError saveCsv(string arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.cs:561, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:546
        public torsafen.NativeError saveTradeReview(string arg0)
        {
            throw new NotSupportedException();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:164, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:184
        public void setBenchCodeID(torsafen.NativeCodeID arg0)
        {
            throw new NotSupportedException();
        }
    }
}
