/*
 * Drives packing of a DumpInfo into a zip, mirrors the packer's progress on a progress control,
 * then runs the upload step. PackAsync shows an initial zero state and attaches UpdateZipProgress
 * to the packer's ProgressHelper only while Packer.Run is awaited. Each progress event becomes a
 * status text with remaining time, which is logged and applied to the control.
 */
using DumpSender.Views;
using log4net;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms.Controls;
using BriviVik.Base;

namespace DumpSender.Create
{
    /// <summary>
    /// 打包上传包装
    /// </summary>
    class UploaderWrapper
    {
        private static readonly ILog logger=LogManager.GetLogger(typeof(UploaderWrapper));
        private readonly DumpInfo info;
        private readonly string zipPath;
        private readonly IProgressControl progressControl;
        private readonly CancellationToken token;

        public UploaderWrapper(
             DumpInfo info,
             string zipPath,
             IProgressControl progressControl,
             CancellationToken token)
        {
            this.info = info;
            this.zipPath = zipPath;
            this.progressControl = progressControl;
            this.token = token;
        }

        /// <summary>
        /// 执行到文件上传界面
        /// </summary>
        public async Task RunAsync()
        {
            await PackAsync();//打包
            await UploadAsync();//上传
        }

        private async Task PackAsync()
        {
            // A token cancelled before packing throws here, before the control is touched or the
            // packer created.
            token.ThrowIfCancellationRequested();
            progressControl.ZeroApply("正在打包文件中...");//显示初值，避免什么都没显示
            var packer = new Packer(zipPath, info, token);//开始生成压缩包
            using (DisposeMaker.Make(() =>
            {
                packer.ProgressHelper.ProgressChanged += UpdateZipProgress;//监听打包动作
            }, () =>
            {
                packer.ProgressHelper.ProgressChanged -= UpdateZipProgress;
            }))
            {
                await packer.Run();//等待打包动作完成
            }
        }

        private void UpdateZipProgress(object sender, double value, TimeSpan leftTime)
        {
            var helper = (ProgressHelper)sender;
            if (helper.Finished)
            {
                progressControl.Complete("打包文件成功！");
                return;
            }
            // Runtime files, logs and the metadata entry all get the generic collecting text, and
            // only names ending in .dmp are shown by name. A null worker falls through to the
            // named text with an empty name.
            if (helper.AtiveWorker is string worker && !worker.EndsWith(".dmp", StringComparison.OrdinalIgnoreCase))
            {
                ApplyProgress("正在收集错误信息中...", value, leftTime);
                return;
            }
            ApplyProgress(string.Format("正在打包 {0} 文件中...", helper.AtiveWorker), value, leftTime);
        }

        private void ApplyProgress(string text, double value, TimeSpan leftTime)
        {
            // Remaining time is raised to at least one second, so 0.3 s is shown as 1 s.
            leftTime = TimeSpan.FromSeconds(Math.Max(leftTime.TotalSeconds, 1));
            text = text + " 剩余时间：" + TimeExtensions.ToAdvRemainString(leftTime, 100);
            logger.Info(text);
            progressControl.Apply(value, text);
        }

        private Task UploadAsync()
        {
            return TaskEx.CompletedTask;
        }
    }
}
