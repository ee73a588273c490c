/*
 * Receives depth quote callbacks and routes them. Snapshot lists and single quotes go to the
 * buffered OnMarketData of BaseQuoteService, with a 3 ms offset. History period notices update the
 * data center's DatePeriodSetting. Progress notices are copied into the data center's
 * SnapshotProgress, and then OnHistorySnapshotProgress is raised with the progress value.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using torsafen;
using BriviVik.Modules.Entities;
using CyvaNix;
using CyvaNix.Common;

namespace BriviVik.Modules.Services
{
     public class DepthQuoteService : BaseQuoteService, CNativeDepthSpi
     {
          /// <summary>
          /// Optional; the null-conditional call skips it when nothing is attached.
          /// </summary>
          public Action<double> OnHistorySnapshotProgress;
          public DepthQuoteService(IDepthQuoteDataCenter dataCenter) :
               base(dataCenter, 3)
          {
          }

          public void onHistoryPeriod(NativeDatePeriod datePeriod)
          {
               // A period whose begin and end are both int.MaxValue clears the setting: subscribe
               // type becomes Realtime and the section date becomes MinValue.
               if (datePeriod.begin == datePeriod.end && datePeriod.begin == int.MaxValue)
               {
                    dataCenter.DatePeriodSetting.QuoteSubscribeType = Entities.Settings.EQuoteSubscribeType.Realtime;
                    dataCenter.DatePeriodSetting.SectionDate = DateTime.MinValue;
               }
               else if (dataCenter.DatePeriodSetting.QuoteSubscribeType == Entities.Settings.EQuoteSubscribeType.Section)
               {
                    // In Section mode only the begin date is used, as the section date.
                    dataCenter.DatePeriodSetting.SectionDate = NormalCommon.GetDateFromNDate(datePeriod.begin);
               }
               else
               {
                    // In any mode other than Section, and outside the clearing case, both begin
                    // and end are stored as dates.
                    dataCenter.DatePeriodSetting.BeginDate = NormalCommon.GetDateFromNDate(datePeriod.begin);
                    dataCenter.DatePeriodSetting.EndDate = NormalCommon.GetDateFromNDate(datePeriod.end);
               }
          }

          public void onSnapshot(List<NativeTickDeepLevel> ticks)
          {
               this.OnMarketData(ticks);
          }

          public void onQuote(NativeTickDeepLevel tickDeepLevel)
          {
               // A single quote is wrapped in a one-item list and follows the same buffered path.
               this.OnMarketData(tickDeepLevel);
          }

          public void onProgress(NativeSnapshotProgress snapshotProgress)
          {
               // Fields are copied into the existing object rather than replacing it, so anything
               // holding dataCenter.SnapshotProgress sees the new values.
               CopySnapshotProgress(snapshotProgress, dataCenter.SnapshotProgress);
               OnHistorySnapshotProgress?.Invoke(snapshotProgress.progress);
          }

          public void CopySnapshotProgress(NativeSnapshotProgress srcProgress,NativeSnapshotProgress destProgress)
          {
               destProgress.send = srcProgress.send;
               destProgress.total = srcProgress.total;
               destProgress.progress = srcProgress.progress;
               destProgress.note = srcProgress.note;
          }
     }
}
