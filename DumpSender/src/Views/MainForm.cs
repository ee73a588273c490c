using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using DumpSender.Create;
using DumpSender.Settings;
using log4net;

namespace DumpSender.Views
{
    /// <summary>
    /// Hosts the view of the run mode (LogUC for log, else CollectUC) above a note box and a
    /// progress bar.
    /// </summary>
    class MainForm : Form
    {
        public MainForm(ProgramArgSetting setting)
        {
            Text = "发送错误报告";
            Size = new System.Drawing.Size(600, 340);

            var log = setting.Log;
            var extraData = new ExtraData
            {
                ZipSavePath = Path.Combine(ProcessExtensions.Root, "dump", MetadataManager.GetMetadata().GetNewDumpZipName()),
                LogPaths = log == null ? null : new[] { log.Main, log.Dc, log.Cloud }.Where(x => !string.IsNullOrWhiteSpace(x)).ToArray(),
            };

            var tbMark = new TextBox { Dock = DockStyle.Top };
            tbMark.TextChanged += (s, e) => extraData.Mark = tbMark.Text;
            var lbMark = new Label { Dock = DockStyle.Top, Text = "问题描述：", AutoSize = true };

            var bar = this.CreateSmoothProgressBar();
            bar.Dock = DockStyle.Bottom;
            bar.Height = 25;
            var progress = new ProgressBarExControl(bar);

            Control view = setting.Mode == RunMode.Log
                ? new LogUC(setting, extraData, progress)
                : (Control)new CollectUC(setting.ArgCollectSetting, extraData, progress);
            view.Dock = DockStyle.Fill;

            Controls.Add(view);
            Controls.Add(tbMark);
            Controls.Add(lbMark);
            Controls.Add(bar);
        }
    }

    /// <summary>
    /// Shows progress (0..1) on a smooth ProgressBarEx, from any thread.
    /// </summary>
    class ProgressBarExControl : IProgressControl
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(ProgressBarExControl));
        readonly ProgressBarEx bar;

        public ProgressBarExControl(ProgressBarEx bar)
        {
            this.bar = bar;
        }

        public double Value { get; private set; }

        public event EventHandler<double> ProgressChanged;

        public void Clear() => Apply(0, string.Empty);

        public void Apply(double value, string text)
        {
            Value = value;
            var barValue = (int)(value.LimitToRange(0.0, 1.0) * ProgressBarExtensions.ProgressBarMaxValue);
            Action show = () => bar.SetValueText(barValue, text);
            if (bar.InvokeRequired) bar.BeginInvoke(show); else show();
            ProgressChanged?.Invoke(this, value);
        }

        public void Complete(string text)
        {
            logger.Info(text);
            Apply(1, text);
        }
    }
}
