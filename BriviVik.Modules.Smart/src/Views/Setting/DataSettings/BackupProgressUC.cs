/*
 * Runs one data operation and mirrors its progress on WinForms controls: a progress bar with text,
 * a text box used as a log that ignores typing, and a label for the current detail. RunAsync first
 * clears the display, starts any queued pre-tasks one after another, then builds the operator
 * through BROperatorFactory on the thread pool, subscribes to its events and awaits DoAsync. Every
 * event handler forwards to a method that routes its UI change through the label's TryInvoke.
 * Failures become status lines and leave HaveError set, and Cancel signals the token shared with
 * the operator.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Collections.Generic;
    using CyvaNix;
    using BriviVik.Common;
    using BriviVik.Modules.Smart.Properties;
    using Resources = BriviVik.Modules.Smart.Properties.Resources;
    using Log = CyvaNix.Log;
    using BriviVik.Modules.Services.Futures;
    using System.Windows.Forms.Controls;
    // ReSharper disable once LocalizableElement

    /// <summary>
    /// 备份或者恢复时后的进度条样式
    /// </summary>
    public class BackupProgressUC : IDisposable
    {
        private const int MINPROGRESS = 0;
        /// <summary>
        /// 10000 steps give the bar a resolution of 0.01 percent.
        /// </summary>
        private const int MAXPROGRESS = 10000;

        private readonly ProgressBarEx progBar;
        private readonly TextBox tbInfo;
        private readonly Label lbCopyDetail;

        /// <summary>
        /// Its token goes to Task.Run and to the operator; after Dispose, Cancel does nothing.
        /// </summary>
        private readonly CancellationTokenSource tokenSource;
        private OperationParamBase operationParam;

        // 是否协助云备份操作
        private readonly bool usedoncloud;

        // 作用：文本输出TextBox
        private readonly TextBoxWriter writer;

        internal CancellationToken Token => this.tokenSource.Token;

        /// <summary>
        /// Reset at the start of RunAsync and set by MarkError on any caught failure.
        /// </summary>
        internal bool HaveError { get; set; }

        internal string BackupFileName { get; set; } = string.Empty;
        private string MsgPrefix = "";

        #region
        internal BackupProgressUC(ProgressBarEx progBar, TextBox tbInfo, Label lbCopyDetail, OperationParamBase operationParam,string msgPrefix,bool usedoncloud)
        {
            this.progBar     = progBar;
            progBar.Minimum  = MINPROGRESS;
            progBar.Maximum  = MAXPROGRESS;

            this.tbInfo = tbInfo;
            // Every key press is marked handled, so the user cannot type into the log box.
            this.tbInfo.KeyPress += TbInfo_KeyPress;
            this.lbCopyDetail   = lbCopyDetail;
            this.operationParam = operationParam;
            // A null or empty prefix falls back to the default text shown before the percentage.
            if (string.IsNullOrEmpty(msgPrefix))
            {
                this.MsgPrefix = "当前总进度";
            }
            else
            {
                this.MsgPrefix = msgPrefix;
            }

            // When true, earlier log text is kept between runs, and BROperatorFactory forwards the
            // flag to backups.
            this.usedoncloud    = usedoncloud;
            this.tokenSource    = new CancellationTokenSource();
            this.writer = new TextBoxWriter(tbInfo);
        }

        private void TbInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void MarkError()
        {
            HaveError = true;
            this.OnProgressClear();
        }
        /// <summary>
        /// Tasks queued here must not be started yet, because RunAsync calls Start on each and
        /// Start throws for a task that is already running.
        /// </summary>
        private readonly List<Task> preTasks =new List<Task>();
        internal void AddPreTask(Task preTask)
        {
            this.preTasks.Add(preTask);
        }

        internal async Task RunAsync()
        {
            // Reset before the run so a previous failure does not carry over.
            this.HaveError = false;
            DoCleanJob();

            var opName = operationParam.Name;
            try
            {
                // Pre-tasks run strictly in order, and an exception from any of them skips the
                // operation and lands in the catch blocks below.
                foreach (var task in this.preTasks)
                {
                    task.Start();
                    await task;
                }

                // The token passed here only stops the delegate from starting if it is already
                // cancelled; once running, the operator has to check the token itself.
                await Task.Run(async () =>
                {
                    var bRBase = BROperatorFactory.Create(this.operationParam, this.Token,usedoncloud);
                    if (bRBase == null)
                    {
                        this.OnStatusChanged("非法枚举！");
                        return;
                    }

                    // Read before subscribing to the operator, so events raised inside ReadZipFile
                    // are not shown.
                    this.BackupFileName = bRBase.ReadZipFile();

                    //监听备份过程
                    this.ListenOperator(bRBase);

                    //备份
                    await bRBase.DoAsync();

                    // Reached only if DoAsync finished without throwing; otherwise Succeed keeps
                    // its earlier value.
                    this.OnProgressCompleted();

                    this.operationParam.Succeed = true;
                }, this.Token);
            }
            catch (OperationCanceledException)
            {
                // A cancellation, whether from Cancel or raised inside the operator, is logged as
                // information rather than as an error.
                var msg = string.Format(Resources.UserStopOperationString, opName);
                Log.Logger.Info(msg);
                this.OnStatusChanged(msg);
                MarkError();
            }
            catch (NotSupportedFormatException)
            {
                // A backup file format problem gets a fixed message instead of the exception text.
                Log.Logger.Info(Resources.IllegalBackupFileFormatException2String);
                this.OnStatusChanged(Resources.IllegalBackupFileFormatException2String);
                MarkError();
            }
            catch (Exception ex)
            {
                // Any other exception writes three status lines: the operation error, the raw
                // message and a prompt.
                Log.Logger.Error(opName + "过程中发生致命错误！",ex);
                this.OnStatusChanged(string.Format(Resources.ErrorWhenOperationFormatString,opName));
                this.OnStatusChanged(ex.Message);
                this.OnStatusChanged(string.Format(Resources.OperationErrorPromptFormatString,opName));
                MarkError();
            }
            finally
            {
                // The detail label is cleared on every outcome, while the progress bar keeps its
                // last state.
                this.ResetDetail();
            }
        }


        private void DoCleanJob()
        {
            // Cloud-assisted runs keep earlier log lines, so consecutive steps add to one log.
            if (!this.usedoncloud)
            {
                this.writer.Clear();
            }
            this.OnProgressClear();
        }
        #endregion


        #region Event Handler
        private void ListenOperator(BRBase bRBase)
        {
            bRBase.ProgressChanged += this.PathCopy_ProgressChanged;
            bRBase.StatusChanged += this.PathCopy_StatusChanged;
            bRBase.DetailChanged += this.PathCopy_DetailChanged;
        }
        private void PathCopy_StatusChanged(object sender, string e)
        {
            this.OnStatusChanged(e);
        }

        private void PathCopy_ProgressChanged(object sender, BRBase.Measure e)
        {
            this.OnProgressChanged(e);
        }

        private void PathCopy_DetailChanged(object sender, string e)
        {
            this.OnDetailChanged(e);
        }

        private void TryInvoke(Action action)
        {
            // All UI changes, including those to the bar and the text box, are routed through the
            // detail label's TryInvoke.
            this.lbCopyDetail.TryInvoke(action);
        }

        private void ResetDetail()
        {
            TryInvoke(()=>
            {
                this.lbCopyDetail.Text = string.Empty;
            });
        }

        //刷新状态
        internal void OnStatusChanged(string status)
        {
            TryInvoke(()=>
            {
                this.writer.WriteLine(status);
            });
        }

        private void OnDetailChanged(string status)
        {
            TryInvoke(()=>
            {
                this.lbCopyDetail.Text = status;
            });
        }

        /// <summary>
        /// 刷新进度条
        /// </summary>
        /// <param name="m"></param>
        private void OnProgressChanged(BRBase.Measure m)
        {
            TryInvoke(()=>
            {
                var passRemain = m.Remain;
                var passProgress = m.Progress;

                // A progress of 1, such as CompletedMeasure, is shown as completion rather than as
                // a percentage.
                if (Math.Abs(passProgress - 1) < 1e-8)
                {
                    this.OnProgressCompleted();
                    return;
                }

                //往下舍，保持小数点后两位
                var prog = Math.Floor(passProgress * MAXPROGRESS)/100;
                // prog above is a percentage with two decimals: 0.123456 becomes floor(1234.56) /
                // 100 = 12.34. Under 100 seconds the remaining time is shown as whole seconds
                // rounded up, so 42.3 gives 43; longer spans go through FormatTimeSpan.
                var totalseconds = passRemain.TotalSeconds;
                var time = (totalseconds < 100)
                            ? string.Format(Resources.CurrentProgressFormat3String, this.MsgPrefix, prog, Math.Ceiling(totalseconds))
                            : string.Format(Resources.CurrentProgressFormatString, this.MsgPrefix, prog, FormatTimeSpan(passRemain));
                this.progBar.Text = time;

                // While running, the bar is clamped to 1..9999 so it never looks empty or full;
                // only OnProgressCompleted sets 10000. Example: progress 0 shows 1.
                this.progBar.Value = (int)Math.Min(MAXPROGRESS-1, Math.Max(1,(passProgress * MAXPROGRESS)));
            });
        }

        /// <summary>
        /// 清空进度条
        /// </summary>
        private void OnProgressClear()
        {
            TryInvoke(()=>
            {
                this.progBar.Text = string.Empty;
                // Also used by MarkError, so a failed run ends with an empty bar.
                this.progBar.Value = MINPROGRESS;
            });

        }

        /// <summary>
        /// 完成操作
        /// </summary>
        private void OnProgressCompleted()
        {
            TryInvoke(()=>
            {
                this.progBar.Text  = string.Format(Resources.CurrentProgressFormat2String,this.MsgPrefix);
                this.progBar.Value = MAXPROGRESS;
            });

        }
        #endregion

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// 取消操作
        /// </summary>
        public void Cancel()
        {
            // Skipped after Dispose, since cancelling a disposed CancellationTokenSource throws.
            if (!disposedValue)
            {
                this.tokenSource.Cancel();
            }
        }

        /// <summary>
        /// 资源处理
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (disposedValue)
            {
                return;
            }

            if (disposing)
            {
                this.tokenSource.Dispose();
            }

            disposedValue = true;
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Static

        private static readonly string TimeSpanDayFormat = @"d\" + Resource.DayString + @"\ hh\:mm\:ss";


        //不足24小时的格式，举例 06:39:39
        private const string TimeSpanZeroDayFormat = @"hh\:mm\:ss";

        /// <summary>
        /// Spans of a day or more use the day format, so 1 day 2 hours 3 minutes 4 seconds shows 1,
        /// the day word, then 02:03:04.
        /// </summary>
        internal static string FormatTimeSpan(TimeSpan timeSpan)
        {
            return timeSpan.ToString(timeSpan.Days>0?TimeSpanDayFormat:TimeSpanZeroDayFormat);
        }
        #endregion

        /// <summary>
        /// Writer for TextBox.
        /// </summary>
        /// <remarks>
        /// If the last val ends with return-code '\n', it appends a string.
        /// Otherwise , it overwrites the last added string.
        /// </remarks>
        private class TextBoxWriter
        {
            private readonly TextBox textBox;
            /// <summary>
            /// Text length right after the last completed write; overrides replace everything from
            /// this position to the end.
            /// </summary>
            private int lastAppendEnd;
            
            private string lastAppendMessage;
            /// <summary>
            /// Set by OverrideLastWrite so the next write replaces the temporary text instead of
            /// following it.
            /// </summary>
            private bool overrideOccured;
            public TextBoxWriter(TextBox textBox)
            {
                this.textBox = textBox;
            }
            public void Clear()
            {
                this.textBox.Clear();
            }

            public void WriteLine()
            {
                AppendCore(Environment.NewLine);
            }

            public void WriteLine(string message)
            {
                AppendCore(message + Environment.NewLine);
            }
            private void AppendCore(string message)
            {
                try
                {
                    // A repeat of the previous message is not written again; if an override is
                    // pending, its temporary text is only erased.
                    if (message == this.lastAppendMessage)
                    {
                        if (this.overrideOccured)
                        {
                            OverrideLastWriteCore(string.Empty, false);
                        }
                        return;
                    }

                    if (this.overrideOccured)
                    {
                        // A new message takes the place of the overridden text rather than being
                        // appended after it.
                        OverrideLastWriteCore(message, false);
                        return;
                    }
                    
                    this.textBox.AppendText(message);
                    Log.Logger.Info(message.Trim());
                }
                finally
                {
                    // Runs even when the write throws, so the bookkeeping always points at the
                    // current end of the box and any pending override is cleared.
                    this.lastAppendEnd = this.textBox.TextLength;
                    this.lastAppendMessage = message;
                    this.overrideOccured = false;
                }
                
            }
            public void OverrideLastWrite(string message)
            {
                OverrideLastWriteCore(message, true);
            }
            private void OverrideLastWriteCore(string message,bool writeFlag)
            {
                // lastAppendEnd is not moved here, so repeated overrides keep replacing the same
                // tail.
                this.textBox.Select(this.lastAppendEnd, this.textBox.TextLength + 1);
                this.textBox.SelectedText = message;  //替换选中文字
                Log.Logger.Info(message.Trim());
                this.textBox.DeselectAll();
                // writeFlag is false when AppendCore itself does the replacement, so nothing is
                // left pending.
                this.overrideOccured = writeFlag;
            }
        }
    }
}
