using System;
using System.Windows.Forms;
using System.Windows.Forms.Controls;

namespace BriviVik.Modules.Common.DataCenter.TradeData
{
    /// <summary>
    /// 进度(0~1)显示在平滑进度条上，可从任意线程调用。
    /// </summary>
    public class ProgressBarControl : IProgressControl
    {
        private readonly ProgressBarEx progressBar;

        public ProgressBarControl(ProgressBarEx progressBar)
        {
            this.progressBar = progressBar;
        }

        public double Value { get; private set; }

        public event EventHandler<double> ProgressChanged;

        public void Clear()
        {
            Apply(0, string.Empty);
        }

        public void Apply(double value, string text)
        {
            Value = Math.Max(0, Math.Min(1, value));
            progressBar.TryInvoke(() => progressBar.SetValueText((int)(Value * ProgressBarExtensions.ProgressBarMaxValue), text));
            ProgressChanged?.Invoke(this, Value);
        }

        public void Complete(string text)
        {
            Apply(1, text);
        }

        /// <summary>
        /// ProgressHelper 的进度与剩余时间
        /// </summary>
        public void UpdateProgress(ProgressState state, TimeSpan leftTime)
        {
            Apply(state.Step, string.Format("进度：{0:P2}   剩余时间：{1}", state.Step, leftTime.ToString(@"hh\:mm\:ss")));
        }
    }

    public class ProgressState
    {
        public double Step { get; set; }
    }
}
