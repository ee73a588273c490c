using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms.Controls;
using PdfSharp.Pdf.IO;
using torsafen;
using Xunit;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace Tests.Rpt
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

        /// <summary>Exports the stand-in account's report with the given pages to a PDF file and gives its path.</summary>
        private static string Export(params IStrategyProfitPage[] pages)
        {
            var spi = new ReportSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting(), spi);
            var report = new StrategyProfitPageUC(false);
            // The selected page's own load goes on on this thread, as in the program: run off it, it drew beside the export.
            report.SetData(spi.Report);
            // The export's awaits go on off this thread, which runs no message loop.
            SynchronizationContext.SetSynchronizationContext(null);
            var path = Path.Combine(Path.GetTempPath(), "rpt029-export.pdf");
            File.Delete(path);
            report.ExportPdfCoreAsync(path, "策略报告", pages, new Progress(), CancellationToken.None).Wait();
            return path;
        }

        /// <summary>Each page's lines of text, its glyphs read back through its fonts' ToUnicode maps.</summary>
        private static List<string[]> PageLines(string path)
        {
            var pages = new List<string[]>();
            foreach (var page in PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages)
            {
                var map = new Dictionary<string, char>();
                var fonts = page.Resources.Elements.GetDictionary("/Font");
                foreach (var name in fonts.Elements.Keys)
                {
                    var cmap = Encoding.ASCII.GetString(fonts.Elements.GetDictionary(name).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue);
                    foreach (Match m in Regex.Matches(cmap, "<(\\w{4})><\\w{4}><(\\w{4})>")) map[m.Groups[1].Value] = (char)Convert.ToInt32(m.Groups[2].Value, 16);
                }
                var content = Encoding.ASCII.GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue);
                pages.Add(Regex.Matches(content, "<(\\w*)>\\s*Tj").Cast<Match>()
                    .Select(m => new string(Enumerable.Range(0, m.Groups[1].Length / 4).Select(i => map[m.Groups[1].Value.Substring(4 * i, 4)]).ToArray())).ToArray());
            }
            return pages;
        }

        [Fact]
        public void ExportWritesAPdfFile()
        {
            var path = Export(new TradeSummaryUC());

            var bytes = File.ReadAllBytes(path);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.True(PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount >= 2);
        }

        /// <summary>交易汇总 runs onto a second page: every printed page carries its own number out of the pages printed.</summary>
        [Fact]
        public void EveryPrintedPageIsNumberedOutOfThePagesPrinted()
        {
            var pages = PageLines(Export(new TradeSummaryUC()));

            Assert.True(pages.Count >= 3);
            for (int i = 0; i < pages.Count; i++)
                Assert.Equal(new[] { $"{i + 1} / {pages.Count}" }, pages[i].Where(l => Regex.IsMatch(l, "^\\d+ / \\d+$")));
        }

        /// <summary>
        /// 图表分析's page (after the contents) holds its charts' pictures under its heading, drawn (the dark title and scale
        /// text), also while the print's progress dialog is modal (Mono then disables the report's window).
        /// </summary>
        [Fact]
        public void ChartAnalysisPagePrintsItsCharts()
        {
            var page = new ChartAnalysisUC();
            var tab = new DevExpress.XtraTab.XtraTabPage();
            tab.Controls.Add(page);
            new System.Windows.Forms.Form { Enabled = false }.Controls.Add(tab);
            var path = Export(page);

            int index = PageLines(path).FindLastIndex(lines => lines.Any(l => l.Contains("图表分析")));
            var xObjects = PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages[index].Resources.Elements.GetDictionary("/XObject");
            var images = xObjects.Elements.Values.Select(v => (PdfSharp.Pdf.PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)v).Value).Where(d => d.Elements.GetName("/Subtype") == "/Image");
            Assert.Contains(images, image =>
            {
                var rgb = image.Stream.UnfilteredValue;
                return Enumerable.Range(0, rgb.Length / 3).Any(i => rgb[3 * i] < 64 && rgb[3 * i + 1] < 64 && rgb[3 * i + 2] < 64);
            });
        }

        /// <summary>系统设置 prints the rows of its settings list, as its page's table lists them.</summary>
        [Fact]
        public void SysSettingSectionListsItsSettingsRows()
        {
            var lines = PageLines(Export(new SysSettingUC())).SelectMany(p => p).ToList();

            Assert.Contains("    Name: 模拟账户", lines);
            Assert.DoesNotContain(lines, l => l.Contains("BindingList"));
        }
    }
}
