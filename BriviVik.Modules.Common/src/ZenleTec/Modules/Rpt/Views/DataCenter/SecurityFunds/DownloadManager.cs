/*
 * Runs the crawler's download for the requested dates and turns its exceptions into ErrorOccured
 * messages. Cancellation through the run's token is reported as a user cancel and swallowed. A
 * TaskCanceledException without that cancellation is treated as a timeout, logged and swallowed.
 * ApplicationException and any other exception are reported and then rethrown, which faults the
 * task the caller awaits. The filtered clauses must stay ahead of the plain TaskCanceledException
 * clause, which catches only what they leave.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using BriviVik.Common;
using LogMaker = CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    class DownloadManager
    {
        readonly Crawler crawler;
        readonly ProgressHelper progressHelper;
        readonly StorageGenerator fileStorageManager;
        readonly IEnumerable<DateTime> dates;
        readonly CancellationToken token;

        public DownloadManager(Crawler crawler, ProgressHelper progressHelper, StorageGenerator fileStorageManager, IEnumerable<DateTime> dates, CancellationToken token)
        {
            this.crawler = crawler;
            this.progressHelper = progressHelper;
            this.fileStorageManager = fileStorageManager;
            this.dates = dates;
            this.token = token;
        }

        public event EventHandler<string> ErrorOccured;
        void RaiseErrorOccured(string msg) => ErrorOccured?.Invoke(this, msg);

        public async Task StartAsync()
        {
            try
            {
                // Progress, storage and cancellation are all handled inside the crawler; this
                // class adds only the exception mapping.
                await crawler.DownloadAsync(dates, progressHelper, fileStorageManager, token);
            }
            catch (TaskCanceledException) when (token.IsCancellationRequested) { OuputUserCanceled(); }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { OuputUserCanceled(); }
            catch (TaskCanceledException) 
            {
                var msg = BriviVik.Modules.Common.Properties.Resources.DownloadTimeoutString;
                LogMaker.Logger.Error(msg);
                RaiseErrorOccured(msg);
            }
            catch (ApplicationException e)
            {
                //app exception为内部manager主动抛出错误，不需要再记录，忽略掉
                RaiseErrorOccured("内部主动引发异常：" + e.Message);
                throw;
            }
            catch (Exception e)
            {
                RaiseErrorOccured("发生严重错误：" + e.Message);
                throw;
            }
        }

        void OuputUserCanceled()
        {
            var msg = "用户取消了下载";
            LogMaker.Logger.Info(msg);
            RaiseErrorOccured(msg);
        }
    }
}
