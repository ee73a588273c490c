/*
 * Downloads a backup from cloud storage to a local path and reports progress to WinForms controls.
 * OssDownloader runs a Downloader on a worker thread, subscribes to its ProgressHelper only for
 * the length of the run, and routes progress bar and text box updates through the label's
 * TryInvoke. Downloader maps the local file name to a remote path under the cloud backup folder,
 * runs the transfer with a checkpoint folder next to the file, and records failures in HaveError
 * and ExceptionMsg instead of throwing.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using BriviVik.Base;
using BriviVik.Base.Oss;
using ZenleTec.Modules.Entities.Sys;
using CyvaNix;
using CyvaNix.Common;

namespace BriviVik.Common
{
	public class OssDownloader
	{
		private readonly string zipPath;
		private ProgressBarEx progBar;
		private TextBox tbInfo;
		private Label lbCopyDetail;
		private readonly AccessToken ossAccessToken;
		private readonly CancellationToken token;
		private const int MINPROGRESS = 0;
		private const int MAXPROGRESS = 100;
		private readonly TextBoxWriter writer;

		/// <summary>
		/// The progress bar range is fixed at 0 to 100 here, and handler values are cast to int and
		/// assigned directly.
		/// </summary>
		public OssDownloader(string zipPath, ProgressBarEx progBar, TextBox tbInfo, Label lbCopyDetail, AccessToken ossAccessToken, CancellationToken token)
		{
			this.zipPath = zipPath;
			this.progBar = progBar;
			this.progBar.Minimum = MINPROGRESS;
			this.progBar.Maximum = MAXPROGRESS;
			this.tbInfo = tbInfo;
			this.lbCopyDetail = lbCopyDetail;
			this.writer = new TextBoxWriter(tbInfo);
			this.ossAccessToken = ossAccessToken;
			this.token = token;
		}

		public async Task RunAsync()
		{
			// A token that is already cancelled throws here, before any work starts.
			this.token.ThrowIfCancellationRequested();
			await Task.Run(async () =>
			{
				var uper = new Downloader(zipPath, this.ossAccessToken, this.token);

				void Uper_ProgressChanged(object sender, double value, TimeSpan leftTime)
				{
					// Once the helper reports finished, the bar is set to 100 and the success line
					// is written, with no remaining time shown.
					if (uper.ProgressHelper.Finished)
					{
						OnProgressChanged("下载备份成功！", MAXPROGRESS);
						OnStatusChanged("下载备份:" + uper.OssFileName + "成功");
						return;
					}
					// Remaining time is clamped to at least one second, so an almost finished
					// download never shows zero.
					leftTime = TimeSpan.FromSeconds(Math.Max(leftTime.TotalSeconds, 1d));
					var progressText = "下载备份中... 剩余时间：" + leftTime.ToAdvRemainString(100d);
					OnProgressChanged(progressText, (int)value);
				}

				// DisposeMaker subscribes now and unsubscribes when the using block ends, so no
				// progress callbacks reach the controls after the run.
				using (DisposeMaker.Make(() => uper.ProgressHelper.ProgressChanged += Uper_ProgressChanged,
					() => uper.ProgressHelper.ProgressChanged -= Uper_ProgressChanged))
				{
					// Run returns an already completed task, so the transfer itself runs
					// synchronously on this worker thread.
					await uper.Run();
					//下载失败
					if (uper != null && uper.HaveError)
					{
						// On failure the bar is reset to empty text and 0 and the reason is
						// written; the shown code does not remove any partial target file.
						OnProgressChanged(string.Empty, 0);
						OnStatusChanged("下载备份:" + uper.OssFileName + "失败!原因:" + uper.ExceptionMsg);
					}
				}
			});
		}

		/// <summary>
		/// Every control update is routed through lbCopyDetail's TryInvoke instead of touching the
		/// controls directly from the worker thread.
		/// </summary>
		private void TryInvoke(Action action)
		{
			this.lbCopyDetail.TryInvoke(action);
		}

		private void OnStatusChanged(string status)
		{
			this.TryInvoke(() =>
			{
				this.writer.WriteLine(status);
			});
		}

		private void OnProgressChanged(string text, int process)
		{
			this.TryInvoke(() =>
			{
				this.progBar.Text = text;
				this.progBar.Value = process;
			});
		}
	}

	/// <summary>
	/// Holds one download's paths, token and outcome; HaveError and ExceptionMsg are its only
	/// failure signals.
	/// </summary>
	class Downloader
	{
		public ProgressHelper ProgressHelper { get; }
		public AccessToken OssAccessToken { get; private set; }
		public string OssPath { get; private set; }
		public string OssFileName { get; private set; }
		private readonly string filePath;
		private readonly CancellationToken token;


		public bool HaveError { get; private set; }
		public string ExceptionMsg { get; private set; } = string.Empty;

		public Downloader(string filePath, AccessToken ossAccessToken, CancellationToken token)
		{
			this.filePath = filePath;
			this.OssAccessToken = ossAccessToken;
			this.token = token;
			this.OssFileName = Path.GetFileName(filePath);
			this.OssPath = FormatOssFilePath(filePath);
			this.ProgressHelper = new ProgressHelper();
		}

		/// <summary>
		/// Only the file name is kept, so a local path ending in b.zip maps to CloudBackDir/b.zip.
		/// </summary>
		private string FormatOssFilePath(string filepath)
		{
			var fileName = Path.GetFileName(filepath);
			return LogPathConsts.CloudBackDir + "/" + fileName;
		}

		/// <summary>
		/// The checkpoint folder sits beside the target file and is deleted after the run whatever
		/// the outcome.
		/// </summary>
		private string CreateTempCheckPointPath()
		{
			var dirPath = Path.Combine(Path.GetDirectoryName(this.filePath), "checkpoint");
			dirPath.EnsureDirectoryExists();
			return dirPath;
		}

		public Task Run()
		{
			try
			{
				using (var ossClinet = new OssDownloadService(this.OssAccessToken))
				{
					// Cancelling the token stops the client from whichever thread does the
					// cancelling.
					this.token.Register(() =>
					{
						ossClinet.Stop();
					});
					ossClinet.Start();
					// Progress is tracked as one payload named Downloader with weight 1, and task
					// progress is fed into it as increments.
					this.ProgressHelper.RegisterPayload(nameof(Downloader), 1);
					this.ProgressHelper.Start();
					var tempCheckPointDir = this.CreateTempCheckPointPath();
					try
					{
						var ossTransInfo = OssTransInfoExtensions.Create(this.filePath, this.OssPath, tempCheckPointDir);
						using (var task = ossClinet.CreateDownloadTask(ossTransInfo))
						{
							double lastP = 0;
							//进度计算,订阅进度
							task.ProgressChanged += (sender, e) =>
							{
								// The task reports a running total, so only the difference since
								// the previous event is added: events of 30 then 50 add 30 and
								// then 20.
								this.ProgressHelper.CompletePayload(nameof(Downloader), e - lastP);
								lastP = e;
							};
							//运行
							if (!task.Run())
							{
								//下载失败,异常处理
								if (this.token.IsCancellationRequested)
								{
									// A failed run under a cancelled token is reported as a user
									// cancel and any other failure as a network error; both end in
									// the catch below.
									throw new ApplicationException("用户取消下载");
								}
								else
								{
									throw new NetworkException();
								}
							}
							// Finish is reached only when the task run succeeds.
							this.ProgressHelper.Finish();
						}
					}
					catch (Exception ex)
					{
						HaveError = true;
						ExceptionMsg = ex.Message;
					}
					finally
					{
						tempCheckPointDir.EnsureDirectoryDeleted();
						// When cancelled, the token callback has already stopped the client, so it
						// is not stopped again here.
						if (!this.token.IsCancellationRequested)
						{
							ossClinet.Stop();
						}
					}
					return TaskEx.CompletedTask;
				}
			}
			catch (Exception ex)
			{
				// This outer catch covers failures in creating or starting the client, before any
				// progress is registered.
				HaveError = true;
				ExceptionMsg = ex.Message;
			}
			return TaskEx.CompletedTask;
		}

	}
}
