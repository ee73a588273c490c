/*
 * Uploads a local backup zip to cloud storage on a worker thread, in the same way as the
 * downloader. An Uploader reports through its ProgressHelper, the handler is attached only while
 * the upload runs, and progress bar and text box updates go through the label's TryInvoke.
 */
using System;
using System.IO;
using System.Text;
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
	public class OssUploader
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
		/// Fixes the bar range at 0 to 100; handler values are cast to int and assigned directly.
		/// </summary>
		public OssUploader(string zipPath, ProgressBarEx progBar, TextBox tbInfo, Label lbCopyDetail, AccessToken ossAccessToken, CancellationToken token)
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
			// A token that is already cancelled throws here, before the worker starts.
			this.token.ThrowIfCancellationRequested();
			await Task.Run(async () =>
			{
				var uper = new Uploader(zipPath, this.ossAccessToken, this.token);

				void Uper_ProgressChanged(object sender, double value, TimeSpan leftTime)
				{
					if (uper.ProgressHelper.Finished)
					{
						OnProgressChanged("上传备份成功！", MAXPROGRESS);
						// Messages name the remote OssPath, whereas the downloader names only the
						// file.
						OnStatusChanged("上传备份:" + uper.OssPath + "成功");
						return;
					}
					// Clamped to at least one second, so the display never shows zero time left.
					leftTime = TimeSpan.FromSeconds(Math.Max(leftTime.TotalSeconds, 1d));
					var progressText = "上传备份中... 剩余时间：" + leftTime.ToAdvRemainString(100d);
					OnProgressChanged(progressText, (int)value);
				}

				// The handler is attached only for the using block, so no updates arrive once the
				// upload ends.
				using (DisposeMaker.Make(() => uper.ProgressHelper.ProgressChanged += Uper_ProgressChanged,
					() => uper.ProgressHelper.ProgressChanged -= Uper_ProgressChanged))
				{
					await uper.Run();
					//上传失败
					if (uper != null && uper.HaveError)
					{
						// On failure the local zip is deleted before the bar is reset and the
						// reason written, so a failed upload leaves no archive behind.
						zipPath.EnsureFileDeleted();
						OnProgressChanged(string.Empty, 0);
						OnStatusChanged("上传备份:" + uper.OssPath + "失败!原因:" + uper.ExceptionMsg);
					}
				}
			});
		}

		private void TryInvoke(Action action)
		{
			// Every control update is marshalled through lbCopyDetail's TryInvoke rather than set
			// from the worker thread.
			this.lbCopyDetail.TryInvoke(action);
		}

		private void OnStatusChanged(string status)
		{
			this.TryInvoke(() =>
			{
				writer.WriteLine(status);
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
}
