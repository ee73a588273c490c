/*
 * Advances one registered worker's progress on a timer, for work whose own progress cannot be
 * measured. Each tick calls CompletePayload with a fixed fraction, so pName must already be
 * registered with the helper and Start must have been called, or the tick throws. The timer stops
 * when the token is cancelled or when the helper reports Finished.
 */
using System;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace BriviVik.Base
{
    /// <summary>
    /// 计时增长进度助手
    /// </summary>
    public class StopwatchProgressor : IDisposable
    {
        private readonly ProgressHelper progressHelper;
        /// <summary>
        /// 支付方名称
        /// </summary>
        private readonly string pName;
        private readonly double increament;
        private readonly CancellationToken token;
        private readonly Timer timer;
        /// <summary>
        /// Defaults to one tick every 1000 ms.
        /// </summary>
        public StopwatchProgressor(ProgressHelper progressHelper, string pName, double increament,CancellationToken token) : this(progressHelper,pName,increament,1000,token)
        {

        }
        public StopwatchProgressor(ProgressHelper progressHelper, string pName, double increament,double interval, CancellationToken token)
        {
            this.progressHelper = progressHelper;
            progressHelper.ProgressChanged += ProgressHelper_ProgressChanged;
            this.pName = pName;
            // Each tick pays this fraction of the worker's share; e.g. 0.1 fills the share after
            // ten ticks, and further ticks add nothing.
            if (increament <= 0 || increament > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(increament));
            }

            this.increament = increament;
            this.token = token;
            timer = new Timer {Interval = interval};
            timer.Elapsed += Timer_Elapsed;
            token.Register(()=> timer.Stop());
            timer.Start();
        }

        private void ProgressHelper_ProgressChanged(object sender, double value, TimeSpan leftTime)
        {
            if (progressHelper.Finished)
            {
                timer.Stop();
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            progressHelper.CompletePayload(pName, increament);
        }

        public void Dispose()
        {
            progressHelper.ProgressChanged -= ProgressHelper_ProgressChanged;
            timer.Elapsed -= Timer_Elapsed;
            timer.Dispose();
        }
    }
}
