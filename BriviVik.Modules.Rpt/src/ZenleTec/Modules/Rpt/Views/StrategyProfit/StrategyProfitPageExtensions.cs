/*
 * Extension methods that read the PDF name and the PDF and CSV export flags from a page's
 * PdfExporter.
 */
namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public static class StrategyProfitPageExtensions
    {
        public static string GetPdfName(this IStrategyProfitPage page) => page.PdfExporter.Name;
        public static bool GetPdfCan(this IStrategyProfitPage page) => page.PdfExporter.Can;

        public static bool GetCsvCan(this IStrategyProfitPage page) => page.PdfExporter.CanCsv;
    }
}
