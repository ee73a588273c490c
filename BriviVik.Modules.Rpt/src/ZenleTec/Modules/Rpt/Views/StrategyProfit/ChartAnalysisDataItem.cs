/*
 * Holds the profit curve point and the bench and alpha net values shown for one chart time.
 */
using torsafen;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    internal class ChartAnalysisDataItem
    {
        public NativeProfitCurve ProfitCurve { get; set; }

        public NativeNetValue BenchNetValue { get; set; }

        public NativeNetValue AlphaNetValue { get; set; }
    }
}
