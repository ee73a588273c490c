/*
 * Fill-docked control that paints by handing its Graphics to the assigned ReportTableInfo,
 * repainting when a new one is set and disposing it along with itself.
 */
using System.Windows.Forms;
using ZenleTec.Modules.Rpt.Models;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit.ChartAnalysis
{
    public class ChartAnalysisTableUC : Control
    {
        public ChartAnalysisTableUC()
        {
            Width = 1000;
            Height = 720;
            Dock = DockStyle.Fill;
        }

        private ReportTableInfo reportDataInfo;

        public ReportTableInfo ReportDataInfo
        {
            get { return reportDataInfo; }
            set
            {
                reportDataInfo = value;
                // Schedules a repaint so the new table shows without the caller refreshing the
                // control.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var info = ReportDataInfo;
            // Until a table is assigned, only the base background is painted.
            if (info == null)
            {
                return;
            }
            info.Draw(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            ReportDataInfo?.Dispose();
            base.Dispose(disposing);
        }
    }
}
