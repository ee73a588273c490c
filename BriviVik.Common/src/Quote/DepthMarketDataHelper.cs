/*
 * Refreshes latest depth market data for a list of tick models on a background task. The models
 * are split into batches of 100, and each batch's code IDs go to the quote service. Each returned
 * tick is written back to the entity found by its id. ProgressChanged reports fractions from 0.01
 * up to 1.0. Each new refresh cancels the one still running through the shared cancelSource, so
 * only the latest call's work continues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using CyvaNix.Log;
using ZenleTec.Services.Quote;

namespace BriviVik.Common.Quote
{
    public class DepthMarketDataHelper : IDisposable
    {
        /// <summary>
        /// Token source of the refresh currently running; it is replaced on every non-empty refresh
        /// call.
        /// </summary>
        CancellationTokenSource cancelSource;

        /// <summary>
        /// Receives progress in the range 0 to 1; it is invoked from the worker thread during
        /// batches.
        /// </summary>
        public Action<double> ProgressChanged;

        public DepthMarketDataHelper()
        {
        }

        /// <summary>
        /// An empty or null list returns at once, without touching a running refresh and without
        /// reporting progress.
        /// </summary>
        public async void RefreshLastMarketDatas(List<TickDeepLevelModel> tickDeepLevelModels)
        {
            if (tickDeepLevelModels == null || tickDeepLevelModels.Count == 0)
            {
                return;
            }

            ReleaseThreadSource(true);
            // Kept locally so the run can tell later whether a newer call has already replaced
            // cancelSource.
            var source = cancelSource;
            try
            {
                await Execute(tickDeepLevelModels, source.Token);
                // Only the latest run releases the source; a superseded run must not dispose its
                // successor's source.
                if (cancelSource == source)
                {
                    ReleaseThreadSource(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"GetLastMarketData {ex.ToString()}");
            }
            finally
            {
                // Progress ends at 1.0 in every case: completion, cancellation or a logged error.
                ProgressChanged?.Invoke(1.0);
            }

            // With 250 models this runs three batches and reports 0.01, then 1/3, 2/3 and 1.
            Task Execute(List<TickDeepLevelModel> models, CancellationToken token)
            {
                return Task.Run(() =>
                {
                    var grpModels = CalculateTickDeepLevel(models);
                    var totalCount = grpModels.Count;
                    ProgressChanged?.Invoke(0.01);
                    List<NativeTickDeepLevel> datas = null;
                    for (var i = 0; i < grpModels.Count; i++)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        var grpCodeIds = grpModels[i].Select(x => x.TickEntity.CodeID).ToList();
                        // The service fills datas by ref and returns an error text; the text is
                        // logged, and the batch is still processed.
                        var info = QuoteService.Instance.GetLastMarketDatas(grpCodeIds, ref datas);
                        if (!string.IsNullOrEmpty(info))
                        {
                            Logger.Error(info);
                        }
                        foreach (var item in datas)
                        {
                            if (item != null)
                            {
                                // Entities whose id lookup yields null are skipped.
                                item.id.GetTickDeepLevelEntity()?.SetTick(item);
                            }
                        }
                        ProgressChanged?.Invoke((double)(i + 1) / totalCount);
                    }
                }, token);
            }

            // Cancels and disposes any existing source; isInit decides whether a fresh one is
            // created for a new run.
            void ReleaseThreadSource(bool isInit)
            {
                if (cancelSource != null)
                {
                    cancelSource.Cancel();
                    cancelSource.Dispose();
                    cancelSource = null;
                }
                if (isInit)
                {
                    cancelSource = new CancellationTokenSource();
                }
            }
            List<IEnumerable<TickDeepLevelModel>> CalculateTickDeepLevel(List<TickDeepLevelModel> models)
            {
                //每批次上限100
                var commonCount = 100;

                var tmpList = new List<IEnumerable<TickDeepLevelModel>>();
                var tmp = commonCount;
                for (int i = 0; i < models.Count; i += commonCount)
                {
                    // Lazy slices: i=100 takes the first 200 models and skips 100, giving models
                    // 100 to 199; the last slice may be shorter.
                    tmpList.Add(models.Take(tmp).Skip(i));
                    tmp += commonCount;
                }
                return tmpList;
            }
        }

        public void Dispose()
        {
            cancelSource?.Dispose();
            ProgressChanged = null;
        }
    }
}
