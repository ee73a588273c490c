/*
 * Base for the data operations (backup, restore, export, clean) that BROperatorFactory creates.
 * Each subclass implements DoAsync and reports through three events, which a host such as
 * BackupProgressUC subscribes to. Detail messages are shortened by stripping the application and
 * data-center root directories before they are raised. The nested RemainMeasurer turns byte counts
 * into a Measure of fraction done and estimated remaining time, and raises ProgressChanged on its
 * owning operation.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Text;
    using System.Threading.Tasks;
    using BriviVik.Common;
    using BriviVik.Modules.Services.Common;
    using BriviVik.Modules.Services.Futures;

    /// <summary>
    /// 操作基础类
    /// </summary>
    public abstract class BRBase
    {
        protected const char ZipEntryDirEnd = '\\';
        /// <summary>
        /// Cancellation token supplied by the caller, kept for subclasses to check during DoAsync.
        /// </summary>
        protected readonly CancellationToken token;
        #region Event
        public event EventHandler<string> DetailChanged;
        public event EventHandler<string> StatusChanged;
        public event EventHandler<Measure> ProgressChanged;
        #endregion

        #region Methods
        protected void OnStatusChanged(string status)
        {
            this.StatusChanged?.Invoke(this, status);
        }
        protected void OnProgressChanged(Measure m)
        {
            this.ProgressChanged?.Invoke(this, m);
        }
        protected void OnDetailChanged(string detail)
        {
            // Detail text goes through SimpleDetail first, so handlers see paths relative to the
            // roots rather than full paths.
            this.DetailChanged?.Invoke(this, SimpleDetail(detail));
        }

        /// <summary>
        /// Both roots are read once, when BRBase is first used, so DcRoot needs the authentication
        /// service of DataManager to be ready at that point.
        /// </summary>
        internal static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEndDirectorySeperator();
        internal static readonly string DcRoot = DataManager.Instance.AuthenService.GetDataCenterDir().TrimEndDirectorySeperator();

        private static string SimpleDetail(string detail)
        {
            var builder = new StringBuilder(detail);
            // Replace removes every occurrence, not just a leading one; for example Root +
            // "\Data\a.txt" becomes "\Data\a.txt".
            builder.Replace(Root, string.Empty);
            builder.Replace(DcRoot, string.Empty);
            return builder.ToString();
        }
        #endregion

        #region Nested Class

        /// <summary>
        /// 剩余时间和进度的测定
        /// </summary>
        public class Measure
        {
            /// <summary>
            /// Shared instance with Progress 1 and no remaining time; the progress view treats a
            /// value of 1 as completion.
            /// </summary>
            public static readonly Measure CompletedMeasure = new Measure(1, TimeSpan.Zero);

            public Measure(double progress, TimeSpan remain)
            {
                this.Progress = progress;
                this.Remain = remain;
            }

            /// <summary>
            /// 使用比例，浮点数表示
            /// </summary>
            public double Progress { get; }

            /// <summary>
            /// 剩余时间
            /// </summary>
            public TimeSpan Remain { get; }
        }

        /// <summary>
        /// Accumulates processed bytes against a fixed total and reports on every Increase; use one
        /// instance per operation, since the start time is taken in the constructor.
        /// </summary>
        internal class RemainMeasurer
        {
            private readonly long _totalSize;
            private double _currentSize;
            const double MaxProg = 0.999999;

            //初始化时间
            private readonly DateTime _startTime;

            //容器
            private readonly BRBase _bRBase;

            /// <summary>
            /// 初始化
            /// </summary>
            /// <param name="bRBase">容器</param>
            /// <param name="totalSize">总文件大小</param>
            public RemainMeasurer(BRBase bRBase, long totalSize)
            {
                _bRBase = bRBase;
                _totalSize = totalSize;
                _currentSize = 0;
                _startTime = DateTime.Now;
            }

            public void Increase(long size)
            {
                var current = DateTime.Now;
                _currentSize += size;

                // Capped just below 1 so that only Complete reports a finished state.
                var progress = Math.Min(_currentSize / _totalSize, MaxProg);
                var passTicks = (current - _startTime).Ticks;
                // Estimated total duration is elapsed ticks divided by the fraction done, and
                // 1E-20 keeps the division defined while progress is still 0. Example: 25% done
                // after 10 s gives 40 s in total, so 30 s remain on the next line.
                var ticksPerProg = passTicks / (progress+ 1E-20);
                var expectRemain = new TimeSpan((long)(ticksPerProg - passTicks));
                _bRBase.OnProgressChanged(new Measure(progress, expectRemain));
            }

            public void Complete()
            {
                // Reports CompletedMeasure however many bytes were actually counted.
                _currentSize = _totalSize;
                _bRBase.OnProgressChanged(Measure.CompletedMeasure);
            }
        }
        #endregion

        #region
        /// <summary>
        /// 构造类
        /// </summary>
        /// <param name="token">异步操作取消标志</param>
        public BRBase(CancellationToken token)
        {
            this.token = token;
        }
        /// <summary>
        /// Default returns an empty string; BackupProgressUC stores the result as BackupFileName
        /// before DoAsync runs.
        /// </summary>
        public virtual string ReadZipFile()
        {
            return string.Empty;
        }
        //操作方法
        public abstract  Task DoAsync();

        #endregion
    }
}
