/*
 * Hosts a performance report in a tab control whose pages get their content only when first
 * needed, and exports the visible pages either as one PDF or as CSV files, with a modal progress
 * dialog. SetData stores PerformData and sends it to the selected page only, or clears every
 * created page when the report becomes null. Selecting a tab either re-sends the data or creates
 * the content through AddControlToPage and loads it through SetDataCore, which also wires the
 * status callback. The exporting flag is shared between the export methods and the tab handler, so
 * that tab switches made by an export do not trigger a second data load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraTab;
using torsafen;
using BriviVik.Base;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public class StrategyProfitPageUC : UserControl
    {
        /// <summary>
        /// Kept so that content created later (trade detail, stage summary) gets the same layout
        /// flag as the constructor received.
        /// </summary>
        private bool m_bDockLeft;
        public StrategyProfitPageUC(bool bDockLeft)
        {
            InitializeComponent();

            m_bDockLeft = bDockLeft;

            if (bDockLeft)
            {
                SetPagesDockLeft();
            }

            // Subscribing first and then calling the handler directly with null arguments creates
            // and loads content for the tab that is already selected; the handler never reads
            // sender or e.
            tcPages.SelectedPageChanged += TcPages_SelectedPageChanged;

            TcPages_SelectedPageChanged(null, null);
        }
        /// <summary>
        /// Hides the strategy analysis tab until SetData shows it, moves the headers to the left
        /// and makes titles vertical by putting a newline between characters, so "策略指标" becomes
        /// four one-character lines.
        /// </summary>
        private void SetPagesDockLeft()
        {
            pageStrategyAnalysis.PageVisible = false;
            tcPages.HeaderLocation = TabHeaderLocation.Left;
            foreach (XtraTabPage page in tcPages.TabPages)
            {
                page.Text = string.Join(Environment.NewLine, page.Text.ToCharArray());
            }
        }

        public Action<string> RefreshLoadStatuInfoAction { get; set; }

        /// <summary>
        /// Forwards status text only from the selected page, or when the selected tab has no page
        /// content, so a page loading in the background does not overwrite the status shown for the
        /// visible one.
        /// </summary>
        void HandleRefreshLoadStatuInfo(IStrategyProfitPage strategyProfitPage, string info)
        {
            var uc = GetSelectUC();
            if (uc == null || uc == strategyProfitPage)
            {
                RefreshLoadStatuInfoAction?.Invoke(info);
            }
        }

        /// <summary>
        /// Holds the bStrategyAnaVis flag passed to the most recent SetData call.
        /// </summary>
        public bool IsSummary
        {
            get;
            private set;
        }

        public void SetData(CNativePerformReport performData, bool bStrategyAnaVis = false)
        {
            IsSummary = bStrategyAnaVis;
            if (pageStrategyAnalysis.PageVisible != bStrategyAnaVis)
                pageStrategyAnalysis.PageVisible = bStrategyAnaVis;

            // Captured before PerformData is overwritten: a null report when there was already
            // none returns at once, while a null after real data clears every page that has
            // content.
            var hasData = PerformData != null;
            PerformData = performData;
            if (performData != null)
            {
                // Only the selected page is loaded here; other pages with content receive
                // PerformData when they are selected, because the tab handler calls SetData again.
                var uc = GetSelectUC();
                if (uc != null)
                {
                    uc.SetData(performData);
                }
            }
            else
            {
                if (!hasData)
                {
                    return;
                }

                // Content is always Controls[0], since AddControlToPage adds exactly one filled
                // control per page.
                foreach (XtraTabPage tp in tcPages.TabPages)
                {
                    if (tp.Controls.Count > 0)
                    {
                        if (tp.Controls[0] is IStrategyProfitPage uc)
                        {
                            uc.SetData(null);
                        }
                    }
                }
            }
        }

        public bool HasData => PerformData != null;

        public CNativePerformReport PerformData { get; private set; }

        private void TcPages_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // During export the export loop selects tabs itself and awaits its own load, so the
            // handler returns to avoid starting a second load.
            if (exporting)
            {
                return;
            }

            var page = tcPages.SelectedTabPage;
            if (page == null)
            {
                return;
            }

            // Existing content: SetData pushes PerformData to the newly selected page and passes
            // the current visibility so the strategy analysis tab stays as it is; IsSummary is
            // reset to that visibility as well.
            if (page.Controls.Count > 0)
            {
                SetData(PerformData, pageStrategyAnalysis.PageVisible);
            }
            else
            {
                // New content: SetDataCore hooks the status callback and starts the load, and the
                // returned task is not awaited, so the handler returns while loading continues.
                if (AddControlToPage(page) is IStrategyProfitPage uc)
                {
                    var _ = SetDataCore(uc, PerformData);
                }
            }
        }

        /// <summary>
        /// Maps a tab's Name to its content type; pageCategoryAnalysis has no case, so it gets null
        /// and stays empty.
        /// </summary>
        private UserControl AddControlToPage(XtraTabPage page)
        {
            UserControl CreatePageContent()
            {
                switch (page.Name)
                {
                    case nameof(pageStrategyAnalysis):
                        return new StrategyAnalysisUC();
                    case nameof(pageTradeSummary):
                        return new TradeSummaryUC();
                    case nameof(pageTradeDetail):
                        return new TradeDetailUC(m_bDockLeft);
                    case nameof(pageProfitDetail):
                        return new ProfitDetailUC();
                    case nameof(pageStageSummary):
                        return new StageSummaryUC(m_bDockLeft);
                    case nameof(pageChartAnalysis):
                        return new ChartAnalysisUC();
                    case nameof(pageSysSetting):
                        return new SysSettingUC();

                    default:
                        return null;
                }
            }

            var uc = CreatePageContent();
            void AddControlToPage()
            {
                uc.Dock = DockStyle.Fill;
                page.Controls.Add(uc);
            }
            // A null result adds nothing to the page, and callers see null, which fails their
            // IStrategyProfitPage checks.
            if (uc == null)
            {
                return null;
            }

            AddControlToPage();
            return uc;
        }

        /// <summary>
        /// Calls Release on every page that has content; tabs never opened have no control and are
        /// skipped.
        /// </summary>
        public void ReleaseControl()
        {
            foreach (XtraTabPage tp in tcPages.TabPages)
            {
                if (tp.Controls.Count > 0)
                {
                    if (tp.Controls[0] is IStrategyProfitPage uc)
                    {
                        uc.Release();
                    }
                }
            }
        }

        /// <summary>
        /// The status callback is attached before the null check, so a page gets it even when no
        /// report is available; a null report yields an already completed Task&lt;bool&gt; holding
        /// false.
        /// </summary>
        Task SetDataCore(IStrategyProfitPage page, CNativePerformReport report)
        {
            page.RefreshLoadStatuInfoAction = HandleRefreshLoadStatuInfo;
            if (report == null)
            {
                return Task.FromResult(false);
            }

            return page.SetData(report);
        }
        private async Task SetDataCoreAsync(IStrategyProfitPage page, CNativePerformReport report)
        {
            await SetDataCore(page, report);
        }

        /// <summary>
        /// Returns null when no tab is selected, the tab has no content yet, or its content is not
        /// an IStrategyProfitPage.
        /// </summary>
        private IStrategyProfitPage GetSelectUC()
        {
            var page = tcPages.SelectedTabPage;
            if (page != null && page.Controls.Count > 0)
            {
                if (page.Controls[0] is IStrategyProfitPage uc)
                {
                    return uc;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects visible tabs in tab order and creates content for tabs never opened, without
        /// loading data, which happens later during export. It keeps only pages whose PdfExporter
        /// reports Can, so hidden tabs such as category analysis are never exported.
        /// </summary>
        private IStrategyProfitPage[] GetExportablePages()
        {
            XtraTabPage[] GetVisiblePages()
            {
                return tcPages.TabPages.Where(x => x.PageVisible).ToArray();
            }

            var pages = GetVisiblePages();
            var list = new List<IStrategyProfitPage>();
            foreach (var page in pages)
            {
                Control GetPageControl()
                {
                    if (page.Controls.Count > 0)
                    {
                        return page.Controls[0];
                    }

                    return AddControlToPage(page);
                }

                if (GetPageControl() is IStrategyProfitPage uc)
                {
                    if (uc.PdfExporter.Can)
                    {
                        list.Add(uc);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Same collection as GetExportablePages, filtered by CanCsv instead of Can.
        /// </summary>
        private IStrategyProfitPage[] GetExportableCsvPages()
        {
            XtraTabPage[] GetVisiblePages()
            {
                return tcPages.TabPages.Where(x => x.PageVisible).ToArray();
            }

            var pages = GetVisiblePages();
            var list = new List<IStrategyProfitPage>();
            foreach (var page in pages)
            {
                Control GetPageControl()
                {
                    if (page.Controls.Count > 0)
                    {
                        return page.Controls[0];
                    }

                    return AddControlToPage(page);
                }

                if (GetPageControl() is IStrategyProfitPage uc)
                {
                    if (uc.PdfExporter.CanCsv)
                    {
                        list.Add(uc);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// True only between AllStart and AllEnd of an export; TcPages_SelectedPageChanged reads
        /// it.
        /// </summary>
        private bool exporting;
        /// <summary>
        /// Builds one document: a table-of-contents section, then one section per page in array
        /// order, each loaded and then written by its own exporter. After that, fields are updated
        /// and the PDF is written, with attachments and watermark, on a separate thread.
        /// </summary>
        internal async Task ExportPdfCoreAsync(string filePath, string reportName, IStrategyProfitPage[] pages, IProgressControl progressControl, CancellationToken token)
        {
            string GetSetDataPayloadName(string pageName)
            {
                return pageName + "_setData";
            }

            token.ThrowIfCancellationRequested();
            var exportStatus = new ExportStatus();
            ProgressHelper CreateProgressHelper()
            {
                var pageCount = pages.Length;
                // Progress weights add up to 1: 0.03 for contents, 0.1 for writing, and 0.87
                // shared by the pages, each split 30% data load and 70% export. With 5 pages,
                // pageWeight = 0.174, setDataWeight = 0.0522 and exportWeight = 0.1218.
                var pageWeight = 0.87 / pageCount;
                var setDataWeight = 0.3 * pageWeight;
                var exportWeight = 0.7 * pageWeight;

                var helper = new ProgressHelper();
                // These two payload names must match the strings passed to BeginWorker and
                // CompleteWorker on the worker thread, or their progress is never counted.
                helper.RegisterPayload("更新目录、页码", 0.03);
                helper.RegisterPayload("写入文件", 0.1);
                foreach (var page in pages)
                {
                    var name = page.GetPdfName();
                    // The "_setData" payload is completed in this method after each load; the
                    // bare-name payload is not completed here, and the exporter receives
                    // progressHelper through DocInfo.
                    helper.RegisterPayload(GetSetDataPayloadName(name), setDataWeight);
                    helper.RegisterPayload(name, exportWeight);
                }

                return helper;
            }

            var progressHelper = CreateProgressHelper();

            // Progress may be raised off the UI thread, so the update is marshalled with
            // TryInvoke; after Finish it shows completion, otherwise the current step name from
            // exportStatus and the progress as a percentage.
            void ProgressChanged(object sender, double value, TimeSpan leftTime)
            {
                this.TryInvoke(() =>
                {
                    if (progressHelper.Finished)
                    {
                        progressControl.CompleteAdv("打印Pdf报告");
                    }
                    else
                    {
                        var text = $"正在执行`{exportStatus.Name}`中...当前进度：{value.Truncate(4):P2}";
                        progressControl.Apply(value, text);
                    }
                });
            }

            progressHelper.Start();
            using (var server = new RichEditDocumentServer())
            {
                // AllEnd reverses AllStart step by step in the opposite order (EndUpdate, clear
                // the flag, detach the handler), and both are passed together to DisposeMaker.Make
                // in a using block.
                void AllStart()
                {
                    progressHelper.ProgressChanged += ProgressChanged;
                    exporting = true;
                    server.BeginUpdate();
                }

                void AllEnd()
                {
                    server.EndUpdate();

                    // Native images held by the document are disposed after EndUpdate; the
                    // null-conditional skips entries without one.
                    server.Document.Images.Select(x => x.Image.NativeImage).ForEach(x => x?.Dispose());

                    exporting = false;
                    progressHelper.ProgressChanged -= ProgressChanged;
                }

                using (DisposeMaker.Make(AllStart, AllEnd))
                {
                    server.Options.Bookmarks.DisplayBookmarksInPdfNavigationPane = (PdfBookmarkDisplayMode)2;

                    var title = DocumentConsts.GetTitle(reportName);

                    // The first section holds the table of contents plus header and footer
                    // settings; AppendAndSetSection then starts the section that page content goes
                    // into.
                    var doc = server.Document;
                    {
                        doc.AddTOC(title);

                        var firstSection = doc.Sections[0];
                        firstSection.SetTCSetting();
                        firstSection.AddHeaderFooter();

                        doc.AppendAndSetSection();

                        doc.SetTitle(title);
                    }

                    var attachments = new List<DocInfo.AttachmentTempObject>();
                    for (var i = 0; i < pages.Length; i++)
                    {
                        token.ThrowIfCancellationRequested();

                        Section AppendSectionIfNeed()
                        {
                            // The first page reuses the section appended after the contents, and
                            // each later page appends its own, so pages never share a section.
                            var newSection = i == 0 ? doc.Sections.Last() : doc.AppendSection();
                            newSection.SetCommonSetting();
                            return newSection;
                        }

                        var section = AppendSectionIfNeed();

                        var pageControl = pages[i];
                        void TcSelected()
                        {
                            // Switching the tab shows the page being exported; because exporting
                            // is set, the tab handler does nothing and the load is awaited
                            // explicitly below.
                            tcPages.SelectedTabPage = (XtraTabPage)((Control)pageControl).Parent;
                        }

                        TcSelected();

                        var name = pageControl.GetPdfName();

                        token.ThrowIfCancellationRequested();

                        await SetDataCoreAsync(pageControl, PerformData);
                        progressHelper.CompletePayload(GetSetDataPayloadName(name), 1);

                        token.ThrowIfCancellationRequested();

                        // One-based: with i = 0 the first page is catalogued as 1.
                        var pageNumber = i + 1;
                        doc.AppendCatalogue(name, new[] { pageNumber });

                        var context = new DocInfo(pageNumber, progressHelper, exportStatus, token);
                        await pageControl.PdfExporter.DoAsync(doc, context);

                        // Attachments are gathered from every page and embedded only after the
                        // whole PDF has been rendered.
                        if (context.HasAttachment)
                        {
                            attachments.AddRange(context.Attachments);
                        }
                    }

                    // Field update and file writing run on a dedicated thread whose outcome
                    // reaches the awaiting caller through tcs. Cancellation aborts that thread,
                    // and the resulting ThreadAbortException becomes a cancelled task.
                    var tcs = new TaskCompletionSource<bool>();
                    var thread = new Thread(() =>
                    {
                        try
                        {
                            token.ThrowIfCancellationRequested();

                            exportStatus.Name = "更新目录、页码";
                            progressHelper.BeginWorker("更新目录、页码");

                            // Fills the table of contents and page number fields now that every
                            // page is in the document.
                            doc.Fields.Update();

                            progressHelper.CompleteWorker("更新目录、页码");

                            token.ThrowIfCancellationRequested();

                            exportStatus.Name = "写入文件";
                            progressHelper.BeginWorker("写入文件");
                            // The PDF is rendered to memory and rewound so the processor can read
                            // it from the start, add attachments and the watermark, and only then
                            // save to filePath.
                            using (var stream = new MemoryStream())
                            {
                                server.ExportToPdf(stream, ExportExtensions.PdfExportOptions);
                                stream.Position = 0;

                                using (var processor = PdfExtensions.CreateFromStream(stream))
                                {
                                    if (attachments.IsNotEmpty())
                                    {
                                        processor.AddAttachments(attachments, token);
                                    }

                                    processor.AddWatermark(DocumentConsts.GetWatermark(), token);
                                    processor.Save(filePath, token);
                                }
                            }
                            progressHelper.CompleteWorker("写入文件");

                            // The temporary attachment files are deleted once the saved PDF
                            // contains them.
                            foreach (var att in attachments)
                            {
                                att.Path.EnsureFileDeleted();
                            }

                            tcs.TrySetResult(true);
                        }
                        catch (ThreadAbortException)
                        {
                            tcs.TrySetCanceled();
                        }
                        catch (Exception e)
                        {
                            tcs.TrySetException(e);
                        }
                    });

                    void TokenCanceled()
                    {
                        thread.Abort();
                    }

                    token.Register(TokenCanceled);
                    thread.Start();

                    await tcs.Task;

                    // Reached only when the export completes; cancellation or an error leaves through
                    // the exception first. The progress handler is still attached, so the dialog sees it.
                    progressHelper.Finish();
                }
            }
        }

        /// <summary>
        /// Without data, the message goes to info when a caller supplied one, otherwise to a
        /// message box, and the task holds false. With data, the modal dialog blocks in ShowDialog,
        /// so the returned task is already complete.
        /// </summary>
        public Task ExportPdfAsync(string reportName, PatternReportInfo info = null)
        {
            if (!this.HasData)
            {
                if (info != null)
                {
                    info.ErrorMsg = "请先计算报告";
                }
                else
                {
                    MessageBox.Show("请先计算报告", "信息");
                }

                return TaskEx.FalseCompletedTask;
            }

            var pages = GetExportablePages();
            var uc = new PdfExportProgressUC(this, reportName, pages, info);
            var opt = new FormOptions(uc.Title)
            {
                Owner = this.FindForm(),
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = new Size(uc.Width, uc.Height + 30),
                NoResize = true
            };

            using (var frm = FormHelper.CreateUserControlForm(uc, opt))
            {
                frm.ShowDialog();
            }

            return TaskEx.CompletedTask;
        }

        /// <summary>
        /// Has the same progress layout as the PDF export but builds no document: each page writes
        /// its own CSV output through DoCsvAsync. The two fixed payloads are marked complete at the
        /// end so the total can reach 1.
        /// </summary>
        internal async Task ExportCsvCoreAsync(string filePath, string reportName, IStrategyProfitPage[] pages, IProgressControl progressControl, CancellationToken token)
        {
            string GetSetDataPayloadName(string pageName)
            {
                return pageName + "_setData";
            }

            token.ThrowIfCancellationRequested();
            var exportStatus = new ExportStatus();
            ProgressHelper CreateProgressHelper()
            {
                var pageCount = pages.Length;
                var pageWeight = 0.87 / pageCount;
                var setDataWeight = 0.3 * pageWeight;
                var exportWeight = 0.7 * pageWeight;

                var helper = new ProgressHelper();
                helper.RegisterPayload("更新目录、页码", 0.03);
                helper.RegisterPayload("写入文件", 0.1);
                foreach (var page in pages)
                {
                    var name = page.GetPdfName();
                    helper.RegisterPayload(GetSetDataPayloadName(name), setDataWeight);
                    helper.RegisterPayload(name, exportWeight);
                }

                return helper;
            }

            var progressHelper = CreateProgressHelper();

            void ProgressChanged(object sender, double value, TimeSpan leftTime)
            {
                this.TryInvoke(() =>
                {
                    if (progressHelper.Finished)
                    {
                        progressControl.CompleteAdv("导出csv报告");
                    }
                    else
                    {
                        var text = $"正在执行`{exportStatus.Name}`中...当前进度：{value.Truncate(4):P2}";
                        progressControl.Apply(value, text);
                    }
                });
            }

            void AllStart()
            {
                progressHelper.ProgressChanged += ProgressChanged;
                exporting = true;
            }

            void AllEnd()
            {

                exporting = false;
                progressHelper.ProgressChanged -= ProgressChanged;
            }

            progressHelper.Start();
            // Only the handler and the exporting flag are scoped here; there is no document server
            // to update.
            using (DisposeMaker.Make(AllStart,AllEnd))
            {
                DocumentConsts.GetTitle(reportName);

                for (var i = 0; i < pages.Length; i++)
                {
                    token.ThrowIfCancellationRequested();

                    var pageControl = pages[i];

                    var name = pageControl.GetPdfName();

                    token.ThrowIfCancellationRequested();

                    await SetDataCoreAsync(pageControl, PerformData);
                    progressHelper.CompletePayload(GetSetDataPayloadName(name), 1);

                    token.ThrowIfCancellationRequested();

                    // Unlike the PDF export, the zero-based index is passed to DocInfo.
                    var context = new DocInfo(i, progressHelper, exportStatus, token);

                    // Drops the extension and keeps the folder, so "D:\\reports\\run1.csv" becomes
                    // "D:\\reports\\run1", which is the base path handed to every page.
                    var outputPath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
                    await pageControl.PdfExporter.DoCsvAsync(outputPath, context);
                }

                progressHelper.CompletePayload("更新目录、页码", 1);
                progressHelper.CompletePayload("写入文件", 1);
                progressHelper.Finish();
            }
        }

        /// <summary>
        /// Mirrors ExportPdfAsync, but collects CSV-capable pages and shows the CSV progress
        /// dialog.
        /// </summary>
        public Task ExportCsvAsync(string reportName, PatternReportInfo info = null)
        {
            if (!this.HasData)
            {
                if (info != null)
                {
                    info.ErrorMsg = "请先计算报告";
                }
                else
                {
                    MessageBox.Show("请先计算报告", "信息");
                }

                return TaskEx.FalseCompletedTask;
            }

            var pages = GetExportableCsvPages();
            var uc = new CsvExportProgressUC(this, reportName, pages, info);
            var opt = new FormOptions(uc.Title)
            {
                Owner = this.FindForm(),
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = new Size(uc.Width, uc.Height + 30),
                NoResize = true
            };

            using (var frm = FormHelper.CreateUserControlForm(uc, opt))
            {
                frm.ShowDialog();
            }

            return TaskEx.CompletedTask;
        }

        /// <summary>
        /// Acts only for a pending info that has no error and has zip data enabled. A missing file
        /// becomes an error; otherwise the PDF is read as Base64, and a read error clears the data,
        /// while success marks info finished.
        /// </summary>
        internal void CheckPatternReportInfoWithPdf(string pdfPath, PatternReportInfo info)
        {
            if (info == null || !string.IsNullOrEmpty(info.ErrorMsg) || info.IsFinished || !info.EnableZipData)
            {
                return;
            }

            if (!File.Exists(pdfPath))
            {
                info.ErrorMsg = "PDF文件生成失败";
                return;
            }

            info.RunningInfo = "获取pdf数据...";
            var errorMsg = string.Empty;
            info.ReportBase64Data = PatternReportInfo.GetReportBase64DataFromFile(pdfPath, ref errorMsg);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                info.ReportBase64Data = null;
                info.ErrorMsg = errorMsg;
                return;
            }

            info.RunningInfo = "报告生成完成";
            info.IsFinished = true;
        }

        private IContainer components;
        private XtraTabControl tcPages;
        private XtraTabPage pageStrategyAnalysis;
        private XtraTabPage pageCategoryAnalysis;
        private XtraTabPage pageTradeSummary;
        private XtraTabPage pageTradeDetail;
        private XtraTabPage pageProfitDetail;
        private XtraTabPage pageStageSummary;
        private XtraTabPage pageChartAnalysis;
        private XtraTabPage pageSysSetting;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order starts with the trade summary, which is also selected at start; the category
        /// analysis tab is hidden from the outset.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcPages = new XtraTabControl();
            this.pageStrategyAnalysis = new XtraTabPage();
            this.pageCategoryAnalysis = new XtraTabPage();
            this.pageTradeSummary = new XtraTabPage();
            this.pageTradeDetail = new XtraTabPage();
            this.pageProfitDetail = new XtraTabPage();
            this.pageStageSummary = new XtraTabPage();
            this.pageChartAnalysis = new XtraTabPage();
            this.pageSysSetting = new XtraTabPage();
            ((ISupportInitialize)(this.tcPages)).BeginInit();
            this.tcPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcPages
            // 
            this.tcPages.AppearancePage.HeaderActive.ForeColor = Color.CornflowerBlue;
            this.tcPages.AppearancePage.HeaderActive.Options.UseForeColor = true;
            this.tcPages.Dock = DockStyle.Fill;
            this.tcPages.HeaderLocation = TabHeaderLocation.Bottom;
            this.tcPages.HeaderOrientation = TabOrientation.Horizontal;
            this.tcPages.Location = new Point(0, 0);
            this.tcPages.Margin = new Padding(0);
            this.tcPages.Name = "tcPages";
            this.tcPages.SelectedTabPage = this.pageTradeSummary;
            this.tcPages.Size = new Size(762, 474);
            this.tcPages.TabIndex = 1;
            this.tcPages.TabPages.AddRange(new XtraTabPage[] {
            this.pageTradeSummary,
            this.pageStrategyAnalysis,
            this.pageCategoryAnalysis,
            this.pageStageSummary,
            this.pageChartAnalysis,
            this.pageTradeDetail,
            this.pageProfitDetail,
            this.pageSysSetting});
            // 
            // pageStrategyAnalysis
            // 
            this.pageStrategyAnalysis.Name = "pageStrategyAnalysis";
            this.pageStrategyAnalysis.Size = new Size(756, 445);
            this.pageStrategyAnalysis.Text = "策略分析";
            // 
            // pageCategoryAnalysis
            // 
            this.pageCategoryAnalysis.Name = "pageCategoryAnalysis";
            this.pageCategoryAnalysis.PageVisible = false;
            this.pageCategoryAnalysis.Size = new Size(756, 445);
            this.pageCategoryAnalysis.Text = "品种分析";
            // 
            // pageTradeSummary
            // 
            this.pageTradeSummary.Name = "pageTradeSummary";
            this.pageTradeSummary.Size = new Size(756, 445);
            this.pageTradeSummary.Text = "策略指标";
            // 
            // pageTradeDetail
            // 
            this.pageTradeDetail.Name = "pageTradeDetail";
            this.pageTradeDetail.Size = new Size(756, 445);
            this.pageTradeDetail.Text = "交易记录";
            // 
            // pageProfitDetail
            // 
            this.pageProfitDetail.Name = "pageProfitDetail";
            this.pageProfitDetail.Size = new Size(756, 445);
            this.pageProfitDetail.Text = "资产变化";
            // 
            // pageStageSummary
            // 
            this.pageStageSummary.Name = "pageStageSummary";
            this.pageStageSummary.Size = new Size(756, 445);
            this.pageStageSummary.Text = "阶段总结";
            // 
            // pageChartAnalysis
            // 
            this.pageChartAnalysis.Name = "pageChartAnalysis";
            this.pageChartAnalysis.Size = new Size(756, 445);
            this.pageChartAnalysis.Text = "图表分析";
            // 
            // pageSysSetting
            // 
            this.pageSysSetting.Name = "pageSysSetting";
            this.pageSysSetting.Size = new Size(756, 445);
            this.pageSysSetting.Text = "策略参数";
            // 
            // StrategyProfitPageUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tcPages);
            this.Name = "StrategyProfitPageUC";
            this.Size = new Size(762, 474);
            ((ISupportInitialize)(this.tcPages)).EndInit();
            this.tcPages.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
