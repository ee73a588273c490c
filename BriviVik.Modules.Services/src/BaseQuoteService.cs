/*
 * Base for quote receivers that pass tick depth data to the data center's DepthQuoteDataStore,
 * either at once or in batches. When the data center's WindowIdleTime is positive, incoming ticks
 * collect in a dictionary keyed by tick id. A background task started by the constructor hands
 * that batch to the store and empties it every WindowIdleTime plus offsetMS milliseconds. Stop
 * cancels the loop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 传递行情服务的基类
     /// </summary>
     public abstract class BaseQuoteService
     {
          public int SpiID { get; set; }
          private readonly CancellationTokenSource cts = new CancellationTokenSource();

          protected IDepthQuoteDataCenter dataCenter;



          /// <summary>
          /// Static, so every instance buffers and flushes under this same lock.
          /// </summary>
          private static Object lockHelper = new object();

          /// <summary>
          /// 缓冲Tick数据, key=tickid
          /// </summary>
          private ConcurrentDictionary<long, NativeTickDeepLevel> ticksDic = new ConcurrentDictionary<long, NativeTickDeepLevel>();

          private int offsetMS = 3;

          public BaseQuoteService(IDepthQuoteDataCenter dataCenter, int offsetMS = 3)
          {
               this.dataCenter = dataCenter;
               this.offsetMS = offsetMS;
               RefreshTicks();
          }

          public void Stop()
          {
               this.cts.Cancel();
               this.cts.Dispose();
          }

          private void RefreshTicks()
          {
               Task tickTask = new Task(async () =>
              {
                   while (!cts.IsCancellationRequested)
                   {
                        lock (lockHelper)
                        {
                             if (ticksDic.Count > 0)
                             {
                                  this.dataCenter.DepthQuoteDataStore.AddTickDeepLevel(ticksDic.Values);
                                  // The hand-over and the Clear happen under one lock, so a tick
                                  // buffered by OnMarketData lands either in this batch or in the
                                  // next one.
                                  ticksDic.Clear();
                             }
                        }
                        // With WindowIdleTime 200 and offsetMS 3, the store gets a batch about
                        // every 203 ms.
                        await Task.Delay(dataCenter.WindowIdleTime + offsetMS);
                   }
                   return;
              }, this.cts.Token, TaskCreationOptions.LongRunning);
               tickTask.Start();
          }

          protected void OnMarketData(List<NativeTickDeepLevel> ticks)
          {
               if (dataCenter.WindowIdleTime > 0)
               {
                    lock (lockHelper)
                    {
                         foreach (var tick in ticks)
                         {
                              // A later tick with the same id replaces the earlier one, so ids 5,
                              // 7, 5 in one window leave two entries.
                              ticksDic.AddOrUpdate(tick.id, tick, (key, oldValue) => tick);
                         }
                    }
               }
               else
               {
                    this.dataCenter.DepthQuoteDataStore.AddTickDeepLevel(ticks);
                    // The caller's list is emptied after the store receives it.
                    ticks.Clear();
               }
          }

          protected void OnMarketData(NativeTickDeepLevel tick)
          {
               OnMarketData(new List<NativeTickDeepLevel>() { tick });
          }
     }
}
