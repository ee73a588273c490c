/*
 * A single button on this control uploads diagnostic data and logs without creating a memory dump,
 * and the same button cancels the upload. WorkStatus drives the button: its setter raises the
 * vetoable WorkStatusChanging event and then updates the button's text and enabled state. RunCore
 * creates a fresh CancellationTokenSource for each run and passes its token to UploaderWrapper;
 * the cancel branch only signals that source. Failures are logged and shown on the progress
 * control. The finally block sets the status back to NotWorking and hides the notice.
 */
using DumpSender.Create;
using DumpSender.Properties;
using DumpSender.Settings;
using log4net;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DumpSender.Views
{
    internal partial class LogUC : UserControl, IHasStatus
    {
        private readonly ProgramArgSetting setting;   // 外不可改
        private readonly ExtraData extraData;         // 外不可改
        private readonly System.Windows.Forms.Controls.IProgressControl progress;  // 外不可改
        private WorkStatus workStatus;
        /// <summary>
        /// Null until the first run. Replaced at the start of each run, read by UploadAsync for the
        /// uploader's token, and cancelled by CancelCreateAsync.
        /// </summary>
        private System.Threading.CancellationTokenSource cts;

        public LogUC(ProgramArgSetting setting, ExtraData extraData, System.Windows.Forms.Controls.IProgressControl progress)
        {
            InitializeComponent();
            this.setting = setting;
            this.extraData = extraData;
            this.progress = progress;

            // Every click goes through RunCore, which decides from WorkStatus whether the click
            // starts or cancels a run.
            btnNoCreateUpload.Click += this.BtnNoCreateUpload_Click;
        }

        private void NoticeWhenNoCreate()
        {
            // The notice stays visible for the whole run until ResetNotice hides it in RunCore's
            // finally block.
            this.lbNotice.Visible = true;
            this.lbNotice.Text = Resources.NoticeWhenNoCreateString;
        }


        #region 不创建转储文件直接发送的按钮处理
        /// <summary>
        /// The method is async void because event handlers require that signature. RunCore handles
        /// the run's errors inside its own catch blocks.
        /// </summary>
        private async void BtnNoCreateUpload_Click(object sender, EventArgs e)
        {
            await RunCore();
        }
        #endregion


        #region 工作状态(WorkStatus)的变化表现为按钮文本的变化

        /// <summary>
        /// 工作状态变化前引发
        /// </summary>
        public event EventHandler<CancelStatusEventArgs> WorkStatusChanging;

        public WorkStatus WorkStatus
        {
            get { return workStatus; }
            // A WorkStatusChanging handler can veto the change; the old status and button text
            // then stay as they were.
            private set
            {
                var e = new CancelStatusEventArgs(value);
                WorkStatusChanging?.Invoke(this, e);
                if (!e.Cancel)
                {
                    workStatus = value;
                    RefreshButtonStatus();
                }
            }
        }

        private void RefreshButtonStatus()
        {
            // Any status not listed here leaves the button's text and enabled state unchanged.
            switch (this.WorkStatus)
            {
                case WorkStatus.NotWorking:
                    this.btnNoCreateUpload.Text = "发送";
                    this.btnNoCreateUpload.Enabled = true;
                    break;
                case WorkStatus.Working:
                    this.btnNoCreateUpload.Text = "取消";
                    this.btnNoCreateUpload.Enabled = true;
                    break;
                case WorkStatus.Cancelling:
                    this.btnNoCreateUpload.Text = "取消中...";
                    this.btnNoCreateUpload.Enabled = false;
                    break;
                default: break;
            }
        }

        #endregion

        /// <summary>
        /// One button drives this: a click while idle starts an upload, a click while working
        /// requests cancellation, and clicks while cancelling are ignored.
        /// </summary>
        private async Task RunCore()
        {
            try
            {
                switch (this.WorkStatus)
                {
                    case WorkStatus.NotWorking:
                        this.WorkStatus = WorkStatus.Working;

                        try
                        {
                            // Only the idle branch reaches this, so the previous run has finished
                            // and its token source can be replaced.
                            cts?.Dispose();
                            cts = new System.Threading.CancellationTokenSource();
                            var dumpInfo = this.extraData.Create();

                            // An empty dump list makes the upload send only the diagnostic data
                            // and logs, with no memory dump.
                            dumpInfo.Dumps = Enumerable.Empty<DumpOne>();
                            NoticeWhenNoCreate();
                            await UploadAsync(dumpInfo);

                            // The status goes back to NotWorking before Thanks.Thank runs. The
                            // finally block sets it again, so WorkStatusChanging is raised a
                            // second time.
                            this.WorkStatus = WorkStatus.NotWorking;
                            Thanks.Thank(this);
                        }
                        catch (NormalInterruptionException)
                        {
                        }
                        catch when (cts.IsCancellationRequested)
                        {
                            // This filter comes before the typed catches. After a cancel request,
                            // any exception type is reported as a user cancellation rather than as
                            // a network or service error.
                            progress.ClearApply("用户取消运行");
                        }
                        catch (BriviVik.Base.Oss.CreateServiceFailedException)
                        {
                            logger.Fatal(Resources.CreateServiceFailedExceptionString);
                            progress.ClearApply(Resources.CreateServiceFailedExceptionString);
                        }
                        catch (BriviVik.Base.Oss.NetworkException)
                        {
                            logger.Fatal(Resources.NetworkExceptionString);
                            progress.ClearApply(Resources.NetworkExceptionString);
                        }
                        catch (Exception e)
                        {
                            // The full exception text goes to the log, while the user sees only a
                            // generic message.
                            logger.Fatal(e.ToString());
                            progress.ClearApply("运行过程发生错误");
                        }
                        finally
                        {
                            // This runs on success, on cancellation and on every caught error, so
                            // the button returns to "发送" unless a WorkStatusChanging handler
                            // vetoes the change.
                            this.WorkStatus = WorkStatus.NotWorking;
                            this.ResetNotice();
                        }
                        break;
                    case WorkStatus.Working:
                        // Cancelling disables the button, so further clicks cannot cancel a second
                        // time.
                        this.WorkStatus = WorkStatus.Cancelling;
                        await CancelCreateAsync();
                        break;
                    // A click while cancelling does nothing. The button is disabled in that state
                    // anyway.
                    case WorkStatus.Cancelling:
                    default: break;
                }
            }
            catch (NormalInterruptionException) { }
        }

        #region 送信

        private async Task UploadAsync(DumpInfo info)
        {
            this.progress.ClearApply("准备发送中...");

            // The uploader gets the token from the cts created for this run, so
            // CancelCreateAsync's Cancel reaches it.
            var uploader = new UploaderWrapper(info, this.extraData.ZipSavePath, this.progress, cts.Token);
            await uploader.RunAsync();
        }

        #endregion


        #region 取消
        private Task CancelCreateAsync()
        {
            this.progress.StayApply("正在取消中...");
            // This only signals the token; the run that the first click started ends through its
            // own catch and finally.
            cts.Cancel();

            // Nothing is awaited here, so an already completed task is returned.
            return TaskEx.CompletedTask;
        }
        #endregion


        private void ResetNotice()
        {
            this.lbNotice.Visible = false;
        }

        /// <summary>
        /// A single static logger is shared by all instances of the control.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(LogUC));
    }
}
