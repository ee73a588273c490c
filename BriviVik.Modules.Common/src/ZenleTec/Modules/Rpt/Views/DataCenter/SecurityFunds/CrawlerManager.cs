/*
 * Coordinates one user's download-and-import run and owns the crawler and the cancellation source
 * it uses. StartAsync cancels any earlier run. It then opens the account's archive, or backs it up
 * and recreates it, and runs a DownloadManager and a CrawlerImporter at the same time on the same
 * crawler and token, each registered as half of the progress. Error events from either worker are
 * forwarded through ErrorOccured and also stop the run. Working reflects whether a run is active;
 * the end-of-run cleanup only clears it while this run's source is still the current one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using BriviVik.Common;
using ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip;
using LogMaker = CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    public class CrawlerManager : IDisposable
    {
        Crawler crawler;
        CancellationTokenSource tokenSource;
        
        public UserContext UserContext { get; }

        public CrawlerManager(UserContext userContext)
        {
            this.UserContext = userContext;
            // Without a cookie no crawler is built. CheckUserTokenValidationAsync then reports
            // false until CreateCrawler is called.
            if (userContext.Cookie != null)
                CreateCrawler();
        }
        
        /// <summary>
        /// Returns false without asking the crawler when there is no crawler or the context is not
        /// logged in; otherwise the crawler tests its cookie.
        /// </summary>
        public Task<bool> CheckUserTokenValidationAsync(CancellationToken token)
        {
            if (crawler == null || !this.UserContext.IsLogined())
            {
                return Task.FromResult(false);
            }
            return crawler.TestCookieValidationAsync(token);
        }

        public bool HasUserToken => this.UserContext.IsLogined();

        /// <summary>
        /// The crawler is built from the current UserContext, so call this after the context's
        /// login data changes; any previous crawler is disposed first.
        /// </summary>
        public void CreateCrawler()
        {
            crawler?.Dispose();
            crawler = new Crawler(this.UserContext);
        }

        public void ClearUserToken()
        {
            crawler?.Dispose();
            this.UserContext.Name = string.Empty;
            this.UserContext.Cookie = null;
        }

        public void Dispose()
        {
            ClearUserToken();
            tokenSource?.Dispose();
        }

        public event EventHandler<bool> WorkingStateChanged;

        bool working;
        /// <summary>
        /// The setter raises WorkingStateChanged only on a real change, so setting false twice
        /// notifies once.
        /// </summary>
        public bool Working
        {
            get => working;
            private set
            {
                if (working == value)
                    return;
                working = value;
                WorkingStateChanged?.Invoke(this, value);
            }
        }
        
        public async Task StartAsync(ProgressHelper progressHelper, IEnumerable<DateTime> dates)
        {
            //取消任何
            if (tokenSource != null)
            {
                // Cancelling the old source stops the previous run's importer and downloader,
                // which share that token.
                tokenSource.Cancel();
                tokenSource.Dispose();
            }
            tokenSource = new CancellationTokenSource();
            // Kept locally so the cleanup below can tell whether a later StartAsync replaced
            // tokenSource; only the latest run may clear Working.
            var source = tokenSource;
            var token = source.Token;
            var account = this.UserContext.Account;

            using (StorageGenerator storage = new StorageGenerator(account))
            {
                //获取压缩器
                Compressor GetCom()
                {
                    var comPath = PathCalculator.GetCompressorPath(account);
                    //测试zip，确保无错
                    if (Decompressor.Test(comPath, account))
                    {
                        return Compressor.Get(comPath, account);
                    }
                    else
                    {
                        if (File.Exists(comPath))
                        {
                            var backupfilename = account + "." + TimeExtensions.GetTimeStamp() + ".bak";
                            LogMaker.Logger.Warn("现有的" + account + "文件不是有效的.tb.zip文件，将自动备份到" + backupfilename);
                            File.Move(comPath, PathCalculator.GetCompressorPath(backupfilename));
                        }
                        return Compressor.Create(comPath, account);
                    }
                }

                // Forwards the worker's message, then cancels the run. This also happens for
                // user-cancel messages; cancelling an already cancelled source has no further
                // effect.
                async void Crawler_ErrorOccured(object sender, string e)
                {
                    RaiseErrorOccured(e);
                    await StopAsync();
                }

                using (var compressor = GetCom())
                {
                    // The counter is sized by the number of requested dates, which matches the
                    // per-file and per-empty-date 1.00 shares the importer triggers.
                    var importer = new CrawlerImporter(this.crawler, progressHelper, new CountProgressor(dates.Count()), compressor, token);
                    progressHelper.RegisterPayload(importer, 0.5);
                    var downloader = new DownloadManager(this.crawler, progressHelper, storage, dates, token);
                    // The importer and the downloader each weigh 0.5 of the total progress.
                    progressHelper.RegisterPayload("Crawler", 0.5);

                    using (DisposeMaker.Make(() =>
                    {
                        this.Working = true;
                        importer.ErrorOccured += Crawler_ErrorOccured;
                        downloader.ErrorOccured += Crawler_ErrorOccured;
                    }, () =>
                    {
                        importer.ErrorOccured -= Crawler_ErrorOccured;
                        downloader.ErrorOccured -= Crawler_ErrorOccured;
                        // Skipped when a newer run has already replaced tokenSource, so this run's
                        // end does not mark the newer one as idle.
                        if (tokenSource == source)
                            this.Working = false;
                    }))
                    {
                        progressHelper.Start();
                        // The importer is started first so its FileDownloaded handler is attached
                        // before the downloader can raise the event.
                        var t1 = importer.StartAsync();
                        var t2 = downloader.StartAsync();
                        await Task.WhenAll(t1, t2);
                        // A cancelled run leaves the progress unfinished instead of marking it
                        // complete.
                        if (!token.IsCancellationRequested)
                            progressHelper.Finish();
                    }
                }
            }
        }

        public Task StopAsync()
        {
            // Cancels the current run and marks it idle at once, without waiting for the workers
            // to finish.
            tokenSource.Cancel();
            Working = false;
            return Task.FromResult(true);
        }

        public event EventHandler<string> ErrorOccured;
        void RaiseErrorOccured(string msg) => ErrorOccured?.Invoke(this, msg);
    }
}
