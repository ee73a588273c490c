using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms.Controls;
using torsafen;
using Xunit;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace Tests.Rpt029
{
    /// <summary>The strategy report's PDF export (029 StrategyProfitPageUC.ExportPdfCoreAsync) of the stand-in account's report.</summary>
    public class PdfExportTests
    {
        private class ReportSpi : CNativeReportComboSpi
        {
            public CNativePerformReport Report;
            public override void onPerformReport(CNativePerformReport report) { Report = report; }
        }

        private class Progress : IProgressControl
        {
            public double Value { get; private set; }
            public void Clear() { }
            public void Apply(double value, string text) { Value = value; }
            public void Complete(string text) { }
            public event EventHandler<double> ProgressChanged;
        }

        [Fact]
        public void ExportWritesAPdfFile()
        {
            var spi = new ReportSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting(), spi);
            var report = new StrategyProfitPageUC(false);
            var page = new TradeSummaryUC();
            // The export's awaits go on off this thread, which runs no message loop.
            SynchronizationContext.SetSynchronizationContext(null);
            report.SetData(spi.Report);
            var path = Path.Combine(Path.GetTempPath(), "rpt029-export.pdf");
            File.Delete(path);

            report.ExportPdfCoreAsync(path, "策略报告", new IStrategyProfitPage[] { page }, new Progress(), CancellationToken.None).Wait();

            var bytes = File.ReadAllBytes(path);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.True(PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount >= 2);
        }
    }
}
