// Stand-in for the native engine behind CNativePerformReport (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace torsafen
{
    partial class CNativePerformReport
    {
        // The stand-in report: the fills of the simulated account (with the closed profit after each),
        // or, for a merged report, those of its child reports once calcReport has run.
        private List<KeyValuePair<FutureBiz.Trade, double>> m_fills;
        private readonly List<CNativePerformReport> m_children;
        private readonly NativeCalcSetting m_setting;
        private NativeCodeID m_benchCodeId;

        internal CNativePerformReport(NativeCalcSetting setting)
        {
            lock (StandInEngine.Fills)
                m_fills = StandInEngine.Fills.ToList();
            m_setting = setting;
        }

        public CNativePerformReport(List<CNativePerformReport> reports, NativeCalcSetting setting)
        {
            m_fills = new List<KeyValuePair<FutureBiz.Trade, double>>();
            m_children = reports;
            m_setting = setting;
        }

        private static long Ms(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.3.cs:523, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:1326
        public void calcReport()
        {
            if (m_children != null)
                m_fills = m_children.SelectMany(r => r.m_fills).OrderBy(f => f.Key.tradeTime).ToList();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.3.cs:366, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:967
        public torsafen.BeginEndTime getBeginEndTime()
        {
            return m_fills.Count == 0 ? new BeginEndTime(0, 0) : new BeginEndTime(Ms(m_fills.First().Key.tradeTime), Ms(m_fills.Last().Key.tradeTime));
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:97, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:161
        public object getBenchCodeID()
        {
            return m_benchCodeId;
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.cs:570, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:559
        public System.Collections.Generic.List<torsafen.NativeSysSetting> getSysSetting()
        {
            return new List<NativeSysSetting> { new NativeSysSetting { strName = "模拟账户", stCalcSetting = m_setting } };
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:965
        public bool isEquityStyle()
        {
            return false;
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:117
        public System.Collections.Generic.List<torsafen.NativeMultiNetValue> reqNetValues()
        {
            double capital = StandInEngine.Num(StandInEngine.Account, "capital");
            return new List<NativeMultiNetValue>
            {
                new NativeMultiNetValue { type = NativeNetValueType.Alpha, values = m_fills.Select(f => new NativeNetValue { dTime = Ms(f.Key.tradeTime), dNetValue = (capital + f.Value) / capital }).ToList() }
            };
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.6.cs:151, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:496
        public torsafen.NativeError saveCsv(string arg0)
        {
            var lines = new List<string> { "时间,合约,买卖,开平,成交价,数量,平仓盈亏" };
            lines.AddRange(m_fills.Select(f => string.Join(",", f.Key.tradeTime.ToString("yyyy-MM-dd HH:mm:ss"), f.Key.codeId.code, f.Key.direct, f.Key.psType,
                f.Key.tradePrice.ToString(CultureInfo.InvariantCulture), f.Key.tradeVolume, f.Value.ToString(CultureInfo.InvariantCulture))));
            File.WriteAllLines(arg0, lines, System.Text.Encoding.UTF8);
            return new NativeError();
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/PortfolioReportViewModel.cs:561, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyDetailViewModel.cs:546
        public torsafen.NativeError saveTradeReview(string arg0)
        {
            return saveCsv(Path.Combine(arg0, "trades.csv"));
        }

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:164, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/StrategyProfit/ChartAnalysisViewModel.cs:184
        public void setBenchCodeID(torsafen.NativeCodeID arg0)
        {
            m_benchCodeId = arg0;
        }
    }
}
