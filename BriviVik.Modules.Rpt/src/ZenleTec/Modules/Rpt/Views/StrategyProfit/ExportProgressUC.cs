using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 报告导出进度：载入后选文件（有 PatternReportInfo 时写到临时目录），导出并显示进度，取消则中止导出。
    /// </summary>
    public abstract class ExportProgressUC : UserControl, IProgressControl
    {
        private readonly ProgressBarEx progressBar = ProgressBarExtensions.CreateSmoothInstance();
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        protected readonly StrategyProfitPageUC host;
        protected readonly string reportName;
        protected readonly IStrategyProfitPage[] pages;
        protected readonly PatternReportInfo info;

        protected ExportProgressUC(StrategyProfitPageUC host, string reportName, IStrategyProfitPage[] pages, PatternReportInfo info)
        {
            this.host = host;
            this.reportName = reportName;
            this.pages = pages;
            this.info = info;
            Size = new System.Drawing.Size(400, 70);
            progressBar.Dock = DockStyle.Top;
            Controls.Add(progressBar);
            var btnCancel = new Button { Text = "取消", Dock = DockStyle.Bottom };
            btnCancel.Click += (s, e) => cts.Cancel();
            Controls.Add(btnCancel);
        }

        public abstract string Title { get; }

        protected abstract string Ext { get; }

        protected abstract Task ExportCoreAsync(string filePath, CancellationToken token);

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string filePath = Path.Combine(Path.GetTempPath(), reportName + Ext);
            if (info == null)
            {
                using (var dlg = new SaveFileDialog { FileName = reportName + Ext, Filter = "*" + Ext + "|*" + Ext })
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        FindForm()?.Close();
                        return;
                    }
                    filePath = dlg.FileName;
                }
            }
            try
            {
                await ExportCoreAsync(filePath, cts.Token);
                if (info != null)
                {
                    host.CheckPatternReportInfoWithPdf(filePath, info);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                if (info != null)
                    info.ErrorMsg = ex.Message;
                else
                    MessageBox.Show(ex.Message, Title);
            }
            FindForm()?.Close();
        }

        #region IProgressControl

        public double Value { get; private set; }

        public event EventHandler<double> ProgressChanged;

        public void Clear() => Apply(0, string.Empty);

        public void Apply(double value, string text)
        {
            Value = value;
            var barValue = (int)(value.LimitToRange(0.0, 1.0) * ProgressBarExtensions.ProgressBarMaxValue);
            Action show = () => progressBar.SetValueText(barValue, text);
            if (progressBar.InvokeRequired) progressBar.BeginInvoke(show); else show();
            ProgressChanged?.Invoke(this, value);
        }

        public void Complete(string text)
        {
            Apply(1, text);
        }

        #endregion
    }

    public class PdfExportProgressUC : ExportProgressUC
    {
        public PdfExportProgressUC(StrategyProfitPageUC host, string reportName, IStrategyProfitPage[] pages, PatternReportInfo info)
            : base(host, reportName, pages, info) { }

        public override string Title => "导出PDF";

        protected override string Ext => ".pdf";

        protected override Task ExportCoreAsync(string filePath, CancellationToken token)
        {
            return host.ExportPdfCoreAsync(filePath, reportName, pages, this, token);
        }
    }

    public class CsvExportProgressUC : ExportProgressUC
    {
        public CsvExportProgressUC(StrategyProfitPageUC host, string reportName, IStrategyProfitPage[] pages, PatternReportInfo info)
            : base(host, reportName, pages, info) { }

        public override string Title => "导出CSV";

        protected override string Ext => ".csv";

        protected override Task ExportCoreAsync(string filePath, CancellationToken token)
        {
            return host.ExportCsvCoreAsync(filePath, reportName, pages, this, token);
        }
    }
}
