/*
 * Builds a trade summary from a performance report on a background task and keeps only the result
 * of the newest request. SetData takes a value from m_times before awaiting the summary, then
 * stores it through the manager only if no later call has changed m_times.Times meanwhile.
 */
using System;
using System.Threading.Tasks;

using DevExpress.Mvvm;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public class TradeSummaryViewModel : BindableBase
    {
        private StrategyProfitPageSetTimes m_times = new StrategyProfitPageSetTimes();
        public async Task<bool> SetData(CNativePerformReport performReport)
        {
            // Passing the report already held returns false and skips recomputing.
            if (performReport == PerformReport)
                return false;

            PerformReport = performReport;

            int times = m_times.AddTimes();

            // A null report gives a null summary through the null-conditional call.
            var summary = await Task.Run(() => performReport?.getSummary());
            // A newer SetData call started during the await, so this stale summary is dropped.
            if (times != m_times.Times)
                return false;

            summaryManager.Update(summary);

            return (times == m_times.Times);
        }

        private CNativePerformReport PerformReport { get; set; }

        public NativeSummary Summary { get { return summaryManager.Summary; } }
        private RptTradeSummaryManager summaryManager = new RptTradeSummaryManager();

        public TradeSummaryViewModel()
        {

        }
    }

    public class RptTradeSummaryManager
    {
        public void Update(NativeSummary nativeSummary)
        {
            Summary = nativeSummary;
        }

        public NativeSummary Summary { get; private set; }
    }
}
