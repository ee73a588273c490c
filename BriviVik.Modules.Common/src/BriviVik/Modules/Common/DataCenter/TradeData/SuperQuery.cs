using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using BriviVik.Base;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;

namespace BriviVik.Modules.Common.DataCenter.TradeData
{
    /// <summary>
    /// 按起止日期查询交易记录，进度显示在 progress 给出的进度控件上；StopAsync 取消并等查询结束。
    /// </summary>
    public class SuperQuery : IDisposable
    {
        private readonly Control owner;
        private readonly Func<IProgressControl> progress;
        private readonly TradeDataModel vm;
        private readonly DateTime start;
        private readonly DateTime stop;
        private readonly bool alert;
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private Task<bool> queryTask;

        /// <param name="alert">false: a query the model refuses is dropped without a message box.</param>
        public SuperQuery(Control owner, Func<IProgressControl> progress, TradeDataModel vm, DateTime start, DateTime stop, bool alert = true)
        {
            this.owner = owner;
            this.progress = progress;
            this.vm = vm;
            this.start = start;
            this.stop = stop;
            this.alert = alert;
        }

        /// <summary>
        /// Raised once the model accepted the query, just before the download starts.
        /// </summary>
        public event EventHandler DownloadBegined;

        public bool Working => queryTask != null && !queryTask.IsCompleted;

        /// <summary>
        /// True once the query ran to its end; false while it runs, or when it was refused or stopped.
        /// </summary>
        public bool IsFinished { get; private set; }

        public async Task StartAsync()
        {
            vm.StartTime = start;
            vm.StopTime = stop;
            if (!(alert ? vm.CanQuery() : vm.CanQueryNoAlert()))
            {
                return;
            }
            var control = progress();
            control.Clear();
            var helper = new ProgressHelper();
            helper.ProgressChanged += (sender, value, leftTime) => control.ApplyAdv("查询", value, leftTime);
            DownloadBegined?.Invoke(this, EventArgs.Empty);
            queryTask = vm.QueryAsync(helper, cts.Token);
            try
            {
                await queryTask;
                IsFinished = true;
                control.Complete("查询完成");
            }
            catch (OperationCanceledException)
            {
                control.Apply(0, "查询已停止");
            }
        }

        public async Task StopAsync()
        {
            cts.Cancel();
            try
            {
                await (queryTask ?? Task.FromResult(true));
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void Dispose()
        {
            cts.Cancel();
            cts.Dispose();
        }
    }
}
