/*
 * Runs the two stages of sending a report: packing the zip with Packer, then uploading it with
 * Uploader. Both stages report progress to one progress control. Each stage first checks
 * cancellation and resets the control's text. Its progress handler stays attached only while the
 * stage runs, through DisposeMaker's begin and end actions. Exceptions from either stage reach the
 * caller of RunAsync, and a failed pack skips the upload.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace DumpSender.Create
{
    internal class UploaderWrapper
    {
        private readonly DumpInfo info;
        private readonly string zipPath;
        private readonly string metaPath;
        private readonly System.Windows.Forms.Controls.IProgressControl progressControl;
        private readonly CancellationToken token;
        private static readonly ILog logger = LogManager.GetLogger(typeof(UploaderWrapper));

        public UploaderWrapper(DumpInfo info, string zipPath, System.Windows.Forms.Controls.IProgressControl progressControl, CancellationToken token)
        {
            this.info = info;
            this.zipPath = zipPath;
            // The meta file sits beside the zip with a .txt extension; for example, out/report.zip
            // gives out/report.txt. Packer writes this file and Uploader deletes it after its
            // upload.
            this.metaPath = Path.Combine(Path.GetDirectoryName(zipPath), Path.GetFileNameWithoutExtension(zipPath) + ".txt");
            this.progressControl = progressControl;
            this.token = token;
        }

        public async Task RunAsync()
        {
            await PackAsync();
            await UploadAsync();
        }

        private async Task PackAsync()
        {
            token.ThrowIfCancellationRequested();
            this.progressControl.ClearApply("正在打包文件中...");
            var packer = new Packer(zipPath, metaPath, info, token);
            using (DisposeMaker.Make(begin: () =>
            {
                packer.ProgressHelper.ProgressChanged += CreateProgressSaver2;
            }, end: () =>
            {
                packer.ProgressHelper.ProgressChanged -= CreateProgressSaver2;
            }))
            {
                await packer.Run();
            }
        }

        private async Task UploadAsync()
        {
            token.ThrowIfCancellationRequested();
            this.progressControl.ClearApply("正在上传报告中...");
            // Uploader.Run does all its work before returning, so Task.Run keeps that blocking
            // work off the calling thread.
            await Task.Run(async () =>
            {
                Uploader uper = new Uploader(zipPath, metaPath, token);
                using (DisposeMaker.Make(begin: () =>
                {
                    uper.ProgressHelper.ProgressChanged += CreateProgressSaver1;
                }, end: () =>
                {
                    uper.ProgressHelper.ProgressChanged -= CreateProgressSaver1;
                }))
                {
                    await uper.Run();
                }
            });
        }

        private void CreateProgressSaver2(object sender, double value, TimeSpan leftTime)
        {
            // Events from any sender other than a ProgressHelper are ignored.
            switch (sender)
            {
                case BriviVik.Base.ProgressHelper h:
                    // The local function floors the remaining time to one second, so the text
                    // never shows less than that. It then applies the captured progress value.
                    void PackProgress(string text)
                    {
                        if (leftTime.TotalSeconds < 1)
                        {
                            leftTime = TimeSpan.FromSeconds(1);
                        }
                        text += " 剩余时间：" + leftTime.ToAdvRemainString();
                        progressControl.Apply(value, text);
                    }
                    if (h.Finished)
                    {
                        progressControl.CompleteAdv("打包文件成功！");
                    }
                    else
                    {
                        // Worker names ending in .dmp (in any case) or containing "log" get a
                        // per-file message, and any other name gets the generic message. A null
                        // worker matches neither case, so the control is left unchanged.
                        switch (h.AtiveWorker)
                        {
                            case string item when (item.EndsWith(".dmp", StringComparison.OrdinalIgnoreCase) || item.ToLower().Contains("log")):
                                PackProgress("正在打包 " + item + " 文件中...");
                                break;
                            case string _:
                                PackProgress("正在收集错误信息中...");
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Works like the pack handler, but with one fixed message, because Uploader registers only
        /// one payload.
        /// </summary>
        private void CreateProgressSaver1(object sender, double value, TimeSpan leftTime)
        {
            switch (sender)
            {
                case BriviVik.Base.ProgressHelper h:
                    if (h.Finished)
                    {
                        progressControl.CompleteAdv("上传报告成功！");
                    }
                    else
                    {
                        if (leftTime.TotalSeconds < 1)
                        {
                            leftTime = TimeSpan.FromSeconds(1);
                        }
                        var txt = "上传报告中... 剩余时间：" + leftTime.ToAdvRemainString();
                        progressControl.Apply(value, txt);
                    }
                    break;
            }

        }
    }
}
