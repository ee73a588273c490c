/*
 * Defines a report page filled asynchronously from a torsafen.CNativePerformReport, and its
 * exporter. The exporter writes into a DevExpress rich-edit Document or, when CanCsv holds, to a
 * CSV file. RefreshLoadStatuInfoAction receives the page itself with a status string. Release and
 * Close end the use of the page and the exporter.
 */
using System;
using System.Threading.Tasks;
using DevExpress.XtraRichEdit.API.Native;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public interface IStrategyProfitPage
    {
        System.Threading.Tasks.Task SetData(torsafen.CNativePerformReport performReport);
        IExportPdf PdfExporter { get; }
        Action<IStrategyProfitPage, string> RefreshLoadStatuInfoAction { get; set; }
        void Release();
    }
    /// <summary>
    /// pdf 导出
    /// </summary>
    public interface IExportPdf
    {
        string Name { get; }
        bool Can { get; }

        /// <summary>
        /// 当前实现的子类可以导出CSV
        /// </summary>
        bool CanCsv { get; }
        RootOptions RootOptions { get; }
        /// <summary>
        /// csvOptions
        /// </summary>
        RootOptions CsvRootOptions { get; }
        Task DoAsync(Document document, DocInfo docInfo);
        Task DoCsvAsync(string csvFileName, DocInfo docInfo);
        void Close();
    }
}
