/*
 * Uploads one local file to the cloud backup folder through an OSS upload service, reports
 * progress through a ProgressHelper, and deletes the local file on success. Run does all the work
 * synchronously and returns an already completed task. Failures are not thrown but recorded in
 * HaveError and ExceptionMsg. Cancelling the token stops the upload service, and a checkpoint
 * folder created beside the file is removed afterwards.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using BriviVik.Base.Oss;

namespace BriviVik.Common
{
    /// <summary>
    /// 这个类用来限制所有上传任务的进度和一些更新频繁的需求矛盾的情况下使用的，当不会有冲突时直接使用UploadTask就可以了
    /// </summary>
    internal class Uploader
    {
        private readonly string _filePath;
        private readonly CancellationToken _token;

        public Uploader(string filePath, AccessToken ossAccessToken, CancellationToken token)
        {
            _filePath = filePath;
            OssAccessToken = ossAccessToken;
            _token = token;
            OssPath = GetDestPath();
            ProgressHelper = new ProgressHelper();
        }

        public ProgressHelper ProgressHelper { get; }

        public AccessToken OssAccessToken { get; private set; }

        public string OssPath { get; private set; }

        public bool HaveError { get; private set; }

        public string ExceptionMsg { get; private set; } = string.Empty;

        private string GetDestPath()
        {
            // Keeps only the file name under LogPathConsts.CloudBackDir and turns directory
            // separators into the alternate separator, so on Windows a backslash becomes a forward
            // slash.
            return Path.Combine(LogPathConsts.CloudBackDir, Path.GetFileName(_filePath)).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        private string CreateTempCheckPointPath()
        {
            var ret = Path.Combine(Path.GetDirectoryName(_filePath), "checkpoint");

            ret.EnsureDirectoryExists();

            return ret;
        }

        public Task Run()
        {
            try
            {
                using (var ossSvr = new OssUploadService(OssAccessToken))
                {
                    // Cancellation stops the service from the token's callback, which is why the
                    // finally block below skips a second Stop in that case.
                    _token.Register(() => ossSvr.Stop());
                    ossSvr.Start();
                    ProgressHelper.RegisterPayload("Uploader", 1);
                    ProgressHelper.Start();

                    var checkPointPath = CreateTempCheckPointPath();

                    try
                    {
                        var transInfo = _filePath.Create(OssPath, checkPointPath);

                        using (var ossTask = ossSvr.CreateUploadTask(transInfo))
                        {
                            var lastP = 0.0;
                            ossTask.ProgressChanged += (sender, e) =>
                            {
                                // The event reports cumulative progress, so only the increase
                                // since the last event is completed; if it runs from 0 to 1, the
                                // increments add up to the payload weight of 1 registered above.
                                ProgressHelper.CompletePayload("Uploader", e - lastP);
                                lastP = e;
                            };
                            if (!ossTask.Run())
                            {
                                // A failed run is reported as a user cancellation when the token
                                // was cancelled, and otherwise as a NetworkException; both are
                                // recorded by the catch below.
                                if (_token.IsCancellationRequested)
                                {
                                    throw new ApplicationException("用户取消上传");
                                }

                                throw new NetworkException();
                            }

                            _filePath.EnsureFileDeleted();
                            ProgressHelper.Finish();
                        }
                    }
                    catch (Exception ex)
                    {
                        HaveError = true;
                        ExceptionMsg = ex.Message;
                    }
                    finally
                    {
                        checkPointPath.EnsureDirectoryDeleted();
                        if (!_token.IsCancellationRequested)
                        {
                            ossSvr.Stop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HaveError = true;
                ExceptionMsg = ex.Message;
            }

            return TaskEx.CompletedTask;
        }
    }
}
