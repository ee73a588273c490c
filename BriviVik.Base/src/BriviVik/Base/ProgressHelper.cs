/*
 * Turns progress reported by several registered workers into one overall fraction with a
 * remaining-time estimate. Each worker is given a share of the total before Start. After Start,
 * CompletePayload, BeginWorker and CompleteWorker add a fraction of that share, clamp it to the
 * share, and add the real increase to a running total under a lock. Each such call raises
 * ProgressChanged, and the total stays below 1 until Finish sets it to exactly 1.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace BriviVik.Base
{
    /// <summary>
    /// 通过累加切片的位置计算总进度的帮助类
    /// </summary>
    public class ProgressHelper
    {
        public delegate void ProgressChangedDelegate(object sender, double value, TimeSpan leftTime);
        /// <summary>
        /// Cap for the accumulated total, so only Finish can make it exactly 1, which is what
        /// Finished checks.
        /// </summary>
        private const double MaxProg = 0.999999;

        /// <summary>
        /// Per worker: the share of the whole it owns, and below it, how much of that share it has
        /// paid so far; RegisterPayload creates both entries.
        /// </summary>
        private readonly ConcurrentDictionary<object, double> partPercentages;
        private readonly ConcurrentDictionary<object, double> partCompleteds;

        private bool started;
        private DateTime startTime;
        /// <summary>
        /// Sum of all workers' paid amounts, from 0 up to MaxProg, or exactly 1 after Finish.
        /// </summary>
        private double allCompleteds;

        private readonly object syncRoot = new object();
        
        /// <summary>
        /// 初始化对象
        /// </summary>
        public ProgressHelper()
        {
            partPercentages = new ConcurrentDictionary<object, double>();
            partCompleteds = new ConcurrentDictionary<object, double>();
        }

        /// <summary>
        /// 注册进度支付方
        /// </summary>
        /// <param name="worker">呈现进度的支付方</param>
        /// <param name="payload">支付方支付的进度在总进度的百分比</param>
        /// <exception cref="NotSupportedException">Start方法调用后，此方法不再允许调用</exception>
        public void RegisterPayload(object worker, double payload)
        {
            if (started)
            {
                throw new NotSupportedException("务必在调用Start方法前调用RegisterPayload");
            }

            if (payload < 0 || payload > 1)
            {
                throw new NotSupportedException("payload不能小于0，大于1");
            }
            
            // Registering the same worker again replaces its share and resets its paid amount to
            // 0.
            partPercentages[worker] = payload;
            partCompleteds[worker] = 0;
        }

        /// <summary>
        /// 开始处理
        /// </summary>
        public void Start()
        {
            if (started)
            {
                return;
            }

            started = true;
            startTime = DateTime.Now;
        }

        /// <summary>
        /// 当前进度值发生变化时触发的事件
        /// </summary>
        public event ProgressChangedDelegate ProgressChanged;

        private void RaiseProgressChanged(double value,TimeSpan leftTime)
        {
            ProgressChanged?.Invoke(this, value,leftTime);
        }

        /// <summary>
        /// 最近一次支付进度的支付方
        /// </summary>
        public object AtiveWorker { get; private set; }

        /// <summary>
        /// 支付方开始，将其设为当前活动的支付方
        /// </summary>
        /// <param name="worker">支付方</param>
        public void BeginWorker(object worker)
        {
            CompletePayload(worker, 0);
        }

        /// <summary>
        /// 支付方完成，将全部完成剩余的支付部分
        /// </summary>
        /// <param name="worker">支付方</param>
        public void CompleteWorker(object worker)
        {
            CompletePayload(worker, 1);
        }

        /// <summary>
        /// 支付方支付其中一部分
        /// </summary>
        /// <param name="worker">支付方</param>
        /// <param name="partPayload">支付方需要支付的进度在总进度的百分比</param>
        /// <exception cref="NotSupportedException">未调用Start()方法</exception>
        public void CompletePayload(object worker, double partPayload)
        {
            if (!started)
            {
                throw new NotSupportedException("未调用Start方法");
            }

            if (partPayload < 0 || partPayload > 1)
            {
                throw new NotSupportedException("partPayload不能小于0，大于1");
            }

            // The indexer throws KeyNotFoundException if the worker was never registered.
            var shouldPay = partPercentages[worker];
            var current = partPayload * shouldPay;

            lock (syncRoot)
            {
                AtiveWorker = worker;
                var last = partCompleteds[worker];
                // The worker's total is clamped to its share and only the real increase is added,
                // so repeated calls cannot overpay; e.g. share 0.4, paid 0.3, partPayload 0.5
                // gives 0.2, next clamps to 0.4, and current becomes 0.1.
                var next = Math.Min(shouldPay, current + last);
                partCompleteds[worker] = next;
                current = next - last;
                // Once Finish has set the total to 1, it is left unchanged.
                if (allCompleteds != 1)
                    allCompleteds = Math.Min(MaxProg, current + allCompleteds);
                var ticks = (DateTime.Now - startTime).Ticks;
                // This assumes a constant rate: elapsed ticks divided by the fraction done gives
                // the projected total time, so 10 s elapsed at 0.25 done projects 40 s and reports
                // 30 s left; the tiny addend avoids dividing by zero.
                var total = ticks / (allCompleteds + 1e-20);
                
                // The event is raised inside the lock, so handlers run one at a time and see the
                // totals in order.
                RaiseProgressChanged(allCompleteds,new TimeSpan((long)(total - ticks)));
            }
        }

        /// <summary>
        /// 返回是否已经处理完成
        /// </summary>
        public bool Finished
        {
            get
            {
                return Volatile.Read(ref allCompleteds) == 1;
            }
        }

        /// <summary>
        /// 强制处理完成
        /// </summary>
        public void Finish()
        {
            if (!started)
            {
                throw new NotSupportedException("未调用Start方法");
            }

            lock (syncRoot)
            {
                if (Finished)
                    return;

                // Listeners receive the total after it is set to 1.
                Interlocked.Exchange(ref allCompleteds, 1);
                RaiseProgressChanged(1,TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Treats a value within 0.000001 of 1 as finished.
        /// </summary>
        public static bool IsValueFinished(double value)
        {
            return Math.Abs(value - 1) < 0.000001;
        }
    }
}
