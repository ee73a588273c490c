/*
 * Uploads the meta file and then the zip through an object-storage upload service, both into the
 * folder built by GetOSSDir. A checkpoint folder beside the zip is used during the uploads and
 * removed afterwards. Cancelling the token stops the service, which makes the running task return
 * false. Run then throws ApplicationException if the token was cancelled and NetworkException
 * otherwise. Only the zip upload feeds ProgressHelper.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using BriviVik.Base.Oss;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace DumpSender.Create
{
    /// <summary>
    /// Uploads the meta file and then the zip to object storage under a per-day folder, deleting
    /// each local file once its upload has succeeded.
    /// </summary>
    internal class Uploader
    {
        private readonly string filePath;
        private readonly string metaPath;
        private readonly CancellationToken token;

        public ProgressHelper ProgressHelper { get; }

        public Uploader(string filePath, string metaPath, CancellationToken token)
        {
            this.filePath = filePath;
            this.metaPath = metaPath;
            this.token = token;
            this.ProgressHelper = new ProgressHelper();
        }

        /// <summary>
        /// This builds a path such as "dump/DalnoTia/2024/03/20240315", with separators forced to
        /// "/" for object keys.
        /// </summary>
        private string GetOSSDir()
        {
            var now = DateTime.Today;
            return System.IO.Path.Combine("dump", "DalnoTia", now.ToString("yyyy"), now.ToString("MM"), now.ToString("yyyyMMdd")).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        private string GetDestPath(string ossDir, string filename)
        {
            return System.IO.Path.Combine(ossDir, filename).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Builds dump/&lt;yyyyMMdd&gt;/&lt;zip file name&gt;, without the extra folder levels that
        /// GetOSSDir adds.
        /// </summary>
        private string GetDestPath()
        {
            return System.IO.Path.Combine("dump", System.IO.Path.Combine(DateTime.Today.ToString("yyyyMMdd"), Path.GetFileName(filePath))).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }


        private string CreateTempCheckPointPath()
        {
            // The checkpoint folder sits beside the zip and is shared by both upload tasks. Run
            // deletes it in its finally, on success or failure.
            var checkPointDir = Path.Combine(Path.GetDirectoryName(filePath), "checkpoint");
            checkPointDir.EnsureDirectoryExists();
            return checkPointDir;
        }

        public Task Run()
        {
            // The service is disposed on leaving this block, including when an upload throws.
            // Finish and Stop below run only after both uploads succeed.
            using (OssUploadService uploadService = new OssUploadService(AccessTokens.GetSetedToken()))
            {
                // Stopping the service on cancellation is what makes a running task's Run return
                // false.
                token.Register(() => uploadService.Stop());
                uploadService.Start();

                // A single payload of weight 1.0 stands for the whole upload; the meta upload
                // reports nothing to it.
                ProgressHelper.RegisterPayload("Uploader", 1.0);
                ProgressHelper.Start();

                string checkPointDir = CreateTempCheckPointPath();

                try
                {
                    var dir = GetOSSDir();
                    // 首先上传元数据
                    var metaDestPath = GetDestPath(dir, Path.GetFileName(metaPath));
                    var metaTaskInfo = OssTransInfoExtensions.Create(metaPath, metaDestPath, checkPointDir);
                    using (var metaTask = uploadService.CreateUploadTask(metaTaskInfo))
                    {
                        // A failed metadata upload stops here and keeps the meta file; it is
                        // deleted only after a successful run.
                        if (!metaTask.Run())
                        {
                            if (token.IsCancellationRequested)
                            {
                                throw new ApplicationException("用户取消上传");
                            }
                            else
                            {
                                throw new NetworkException();
                            }
                        }
                        metaPath.EnsureFileDeleted();
                    }

                    // 然后上传压缩包
                    var destPath = GetDestPath(dir, Path.GetFileName(filePath));
                    var taskInfo = OssTransInfoExtensions.Create(filePath, destPath, checkPointDir);
                    using (var task = uploadService.CreateUploadTask(taskInfo))
                    {
                        double lastP = 0;
                        // ProgressChanged reports a running total, while CompletePayload takes
                        // increments, so each event passes the difference from the previous value.
                        // For example, totals of 0.2 then 0.5 add 0.2 and then 0.3.
                        EventHandler<double> evtMethod = (sender, e) =>
                        {
                            ProgressHelper.CompletePayload("Uploader", e - lastP);
                            lastP = e;
                        };
                        task.ProgressChanged += evtMethod;
                        // This uses the same cancel-or-network decision as the meta file. The zip
                        // is deleted only after its upload succeeds.
                        if (!task.Run())
                        {
                            if (token.IsCancellationRequested)
                            {
                                throw new ApplicationException("用户取消上传");
                            }
                            else
                            {
                                throw new NetworkException();
                            }
                        }
                        filePath.EnsureFileDeleted();
                    }
                }
                finally
                {
                    checkPointDir.EnsureDirectoryDeleted();
                }

                ProgressHelper.Finish();
                uploadService.Stop();
            }
            // Everything above ran synchronously, so the returned task is already complete.
            return TaskEx.CompletedTask;
        }
    }
}
