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
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private Task<bool> queryTask;

        public SuperQuery(Control owner, Func<IProgressControl> progress, TradeDataModel vm, DateTime start, DateTime stop)
        {
            this.owner = owner;
            this.progress = progress;
            this.vm = vm;
            this.start = start;
            this.stop = stop;
        }

        public bool Working => queryTask != null && !queryTask.IsCompleted;

        public async Task StartAsync()
        {
            vm.StartTime = start;
            vm.StopTime = stop;
            if (!vm.CanQuery())
            {
                return;
            }
            var control = progress();
            control.Clear();
            var helper = new ProgressHelper();
            helper.ProgressChanged += (sender, value, leftTime) => control.ApplyAdv("查询", value, leftTime);
            queryTask = vm.QueryAsync(helper, cts.Token);
            try
            {
                await queryTask;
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
