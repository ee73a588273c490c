/*
 * Imports files as the crawler reports them downloaded. Two event handlers act as producers: one
 * queues each downloaded file path and the other sets a completion flag. A polling loop on a
 * worker thread consumes the queue. For each path the loop parses the file into trading data,
 * imports it into the trade center, writes the file into the archive and then deletes it. The loop
 * ends once the flag is set and the queue is empty, or when the token is cancelled. The handlers
 * are attached only while StartAsync runs, so events raised before it is called, or after it
 * returns, are not seen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip;
using torsafen;
using BriviVik.Modules.Common.DataCenter.TradeData;
using BriviVik.Modules.Services.Futures;
using LogMaker = CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    internal class CrawlerImporter
    {
        readonly Crawler crawler;
        readonly ProgressHelper progressHelper;
        readonly CountProgressor counter;
        readonly Compressor compressor;
        readonly CancellationToken token;
        /// <summary>
        /// Shared between the event handlers, which add paths, and the worker loop, which removes
        /// them; the concurrent queue lets both sides touch it without a lock.
        /// </summary>
        readonly ConcurrentQueue<string> files;

        /// <summary>
        /// Set by the completion event. The loop stops only when this flag is set and the queue is
        /// empty, so paths queued just before completion still get drained.
        /// </summary>
        bool allFileDownloaded = false;

        public CrawlerImporter(Crawler crawler, ProgressHelper progressHelper, CountProgressor counter, Compressor compressor, CancellationToken token)
        {
            this.crawler = crawler;
            this.progressHelper = progressHelper;
            this.counter = counter;
            this.compressor = compressor;
            this.token = token;
            files = new ConcurrentQueue<string>();
        }

        /// <summary>
        /// The handlers are subscribed before the first await, so a caller that starts this method
        /// before starting the download sees every FileDownloaded event.
        /// </summary>
        public async Task StartAsync()
        {
            this.crawler.FileDownloaded += Crawler_FileDownloaded;
            this.crawler.AllFileDownloadCompleted += Crawler_AllFileDownloadCompleted;

            try
            {
                // If the token is already cancelled when the task is scheduled, the delegate never
                // runs and the await throws. That bypasses the inner handlers, but the finally
                // block still detaches the events.
                await Task.Run(() =>
                {
                    LogMaker.Logger.Info("保证金下载 - 并行导入任务已启动");
                    try
                    {
                        // Cancellation noticed here ends the loop quietly. Only a throw from one
                        // of the cancellation checks below reports the user-cancelled message.
                        while (!token.IsCancellationRequested)
                        {
                            string filepath;
                            if (files.TryDequeue(out filepath))
                            {
                                token.ThrowIfCancellationRequested();
                                var date = PathCalculator.GetDateFromFilePath(filepath);
                                LogMaker.Logger.Info("正在导入 " + date.ToDateString());
                                // Parse signals failure through a non-empty message; on failure
                                // the parsed data is not imported.
                                string erroMsg = Exceller.Parse(filepath, out NativeTradingData ndata);
                                // The counter is advanced whether parsing succeeded or not.
                                // Together with the later steps, each file triggers 0.45 + 0.45 +
                                // 0.10 = 1.00, the same share an empty download report triggers at
                                // once.
                                progressHelper.CompletePayload(this, counter.Trigger(0.45));
                                if (!string.IsNullOrWhiteSpace(erroMsg))
                                {
                                    LogMaker.Logger.Info("导入失败 " + date.ToDateString() + " " + erroMsg);
                                }
                                else
                                {
                                    token.ThrowIfCancellationRequested();
                                    //导入
                                    var result = DataManager.Instance.TradeCenterClr.Import(new List<NativeTradingData> { ndata });
                                    if (!result.Succcess)
                                    {
                                        LogMaker.Logger.Info("导入失败 " + date.ToDateString() + " " + result.errMsg);
                                    }
                                    else
                                    {
                                        LogMaker.Logger.Info("导入成功 " + date.ToDateString());
                                    }
                                }
                                progressHelper.CompletePayload(this, counter.Trigger(0.45));
                                // The file is archived even when parsing or import failed, and
                                // only after that is it deleted from disk.
                                compressor.Write(PathCalculator.GetFileEntry(filepath), filepath);
                                progressHelper.CompletePayload(this, counter.Trigger(0.10));
                                filepath.EnsureFileDeleted();
                            }
                            else
                            {
                                // An empty queue before completion is signalled means more files
                                // may still arrive, so the loop keeps polling.
                                if (allFileDownloaded && files.IsEmpty)
                                    break;
                            }

                            // Waits up to 50 ms, or returns as soon as the token is cancelled,
                            // before the next pass. This pause also follows every processed file.
                            token.WaitHandle.WaitOne(50);
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        OutputUserCanceled();
                    }
                    catch (OperationCanceledException)
                    {
                        OutputUserCanceled();
                    }
                    catch (Exception e)
                    {
                        LogMaker.Logger.Error("导入出错 " + e.ToString());
                        RaiseErrorOccured("发生严重错误：" + e.Message);
                    }
                }, token);
            }
            finally
            {
                this.crawler.FileDownloaded -= Crawler_FileDownloaded;
                this.crawler.AllFileDownloadCompleted -= Crawler_AllFileDownloadCompleted;
            }
        }

        private void Crawler_AllFileDownloadCompleted(object sender, EventArgs e)
        {
            allFileDownloaded = true;
        }

        /// <summary>
        /// A blank path means a date produced no file. The full 1.00 share for that date is
        /// credited so the progress bar still reaches its end.
        /// </summary>
        private void Crawler_FileDownloaded(object sender, string e)
        {
            if (!string.IsNullOrWhiteSpace(e))
            {
                files.Enqueue(e);
                return;
            }
            //如果返回是空，则加速进度条
            progressHelper.CompletePayload(this, counter.Trigger(1.00));
        }

        /// <summary>
        /// Raised from the worker thread for cancellation and for unexpected errors.
        /// </summary>
        public event EventHandler<string> ErrorOccured;
        void RaiseErrorOccured(string msg) => ErrorOccured?.Invoke(this, msg);

        void OutputUserCanceled()
        {
            var msg = "用户取消了导入";
            LogMaker.Logger.Info(msg);
            RaiseErrorOccured(msg);
        }
    }
}
