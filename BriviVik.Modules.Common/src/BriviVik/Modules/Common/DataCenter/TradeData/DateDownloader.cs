/*
 * Works out which trading days to download for one trade id between a begin date and an end date.
 * Callers first pass their range through Can, which pulls the end back to the day before the
 * latest trade date and reports whether any range is left. Do then calls DoSteps, which may fill
 * step2ExtraAppendDates with a catch-up set: the trailing recorded days that never got data, plus
 * the next trade day. Do merges these with the trading days in the range that are not yet
 * recorded, and returns them unique and sorted. ExcelDataFormatException carries a caller's detail
 * message beside a fixed base message.
 */
using DevExpress.XtraEditors;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;
using CyvaNix;

namespace BriviVik.Modules.Common.DataCenter.TradeData
{
    public class DateDownloader
    {
        private readonly ITradeDateValidator tradeDateValidator;
        private readonly string tradeId;
        private readonly DateTime beginDate;
        private readonly DateTime endDate;
        private readonly HashSet<DateTime> datesHasData;
        /// <summary>
        /// Dates already recorded as imported. Do skips them, and DoSteps reads them as the
        /// download history.
        /// </summary>
        private readonly HashSet<DateTime> step1ExcludeDates;
        /// <summary>
        /// Only DoSteps assigns this, so Do must run DoSteps before the Concat that reads it.
        /// </summary>
        private HashSet<DateTime> step2ExtraAppendDates;

        public DateDownloader(ITradeDateValidator tradeDateValidator,
            string tradeId,
            DateTime beginDate,
            DateTime endDate,
            IEnumerable<DateTime> excludeDates,
            IEnumerable<DateTime> datesHasData)
        {
            this.tradeDateValidator = tradeDateValidator;
            this.tradeId = tradeId;
            this.beginDate = beginDate;
            this.endDate = endDate;
            this.datesHasData = new HashSet<DateTime>(datesHasData);
            // A null excludeDates counts as no recorded dates.
            step1ExcludeDates = new HashSet<DateTime>(excludeDates ?? Enumerable.Empty<DateTime>());
        }


        //------------------------------------使用前调用的辅助方法---------------------- --------

        public static bool Can(ITradeDateValidator tradeDateValidator, ref DateTime begin, ref DateTime end)
        {
            //当前交易日开始有数据的处理过，当前交易日可能数据没有导入完成
            var tn = tradeDateValidator.GetLastTradeDate().AddDays(-1);
            // Example: if the latest trade date is the 10th, an end of the 12th becomes the 9th,
            // so a day whose import may still be running is left out. begin is not changed.
            end = TimeExtensions.MinByDate(end, tn);
            CyvaNix.Log.Logger.Info("Can 方法中 调整后下载起始结束时间段：" + begin.ToDateString() + " - " + end.ToDateString());
            return begin <= end;
        }

        //------------------------------------开始下载时间算法---------------------- --------
        public DateTime[] Do()
        {
            DoSteps(tradeId);

            // Takes the trading days in the range that are not recorded, adds any catch-up dates,
            // and filters to trading days again. It then removes duplicates and sorts ascending.
            var dates = TimeExtensions.
                Range(beginDate, endDate).
                Where(x => tradeDateValidator.IsTradingDate(x) && !step1ExcludeDates.Contains(x)).
                Concat(step2ExtraAppendDates).
                Where(x => tradeDateValidator.IsTradingDate(x)).
                Distinct().
                Select(x => x).
                OrderBy(x => x).
                ToArray();
            return dates;
        }

        /// <summary>
        /// 根据业务逻辑添加需要下载的交易日
        /// 减少有可能因为其它情况，没有下载到最后一个交易日
        /// (经过论证，这种补充下载的方式有可能会丢失最后一个交易日下载。最后一个交易日才导入完成，但一直有记录)
        /// </summary>
        private void DoSteps(string tradeId)
        {
            // The backward scans below treat this array as sorted ascending by date.
            var recordedDates = step1ExcludeDates.ToArray();//不为空的表达式，已经从数据库导入的日期排序

            step2ExtraAppendDates = new HashSet<DateTime>();

            //找到小于或等于下载结束时间的时刻
            int endIndex;
            for (endIndex = recordedDates.Length - 1; endIndex >= 0; endIndex--)
                if (recordedDates[endIndex] <= endDate)
                    break;

            // Every early return leaves step2ExtraAppendDates as an empty set, so Do appends
            // nothing.
            if (endIndex == -1)   //如果没有小于或等于下载结束时间
            {
                CyvaNix.Log.Logger.Warn("没有在记录中找到小于等于endDate: " + endDate.ToDateString() + " 的日期");
                return;
            }

            var endDateRecorded = recordedDates[endIndex];

            //
            //condition 1 如果下载结束时间没有下载过，则返回
            //
            if (endDateRecorded != endDate)
            {
                CyvaNix.Log.Logger.Info("不满足条件1，不添加额外的下载日期");
                return;
            }

            //获取尾部最后的14天交易日
            var tailRecordedDates = Enumerable.Range(endIndex - 14 + 1, 14).
                Where(x => x >= 0).
                Select(x => recordedDates[x]).
                ToArray();

            //condition 2 是否在尾部的14天，有从来没有下载数据的记录日期，如果没有，则不需要处理，直接返回
            int endTailRecordIndex = -1;
            // The tail holds up to 14 recorded dates ending at endIndex; an endIndex of 5 gives
            // indices 0 to 5. This loop walks back from the newest tail date while dates lack
            // data. Example: with five tail dates and data only on index 2, it stops with
            // endTailRecordIndex 3, the start of the no-data run. If the newest date has data, it
            // stays -1.
            for (int i = tailRecordedDates.Length - 1; i >= 0; i--)
            {
                if (datesHasData.Contains(tailRecordedDates[i]))
                {
                    break;
                }
                endTailRecordIndex = i;
            }

            if (endTailRecordIndex == -1)
            {
                CyvaNix.Log.Logger.Info("不满足条件2，尾部没有无数据记录，不进行补充下载");
                return;
            }

            /******************************************************
             * (经过论证，这种补充下载的方式有可能会丢失最后一个交易日下载。
             * 最后一个交易日才导入完成，但一直有记录)
             *******************************************************/

            //判断实际最新交易日和记录是不是一致
            var lastTrade = tradeDateValidator.GetLastTradeDate();
            CyvaNix.Log.Logger.Info($"当前时间：{DateTime.Now} 最新交易日时间：{lastTrade.ToDateString()}");

            //condition 3.1 如果当时没有交易，记录中的时刻是最新的了
            if (lastTrade <= endDateRecorded)
            {
                CyvaNix.Log.Logger.Info("条件3.1满足，无需额外补充下载。最新交易日：" + lastTrade.ToDateString() + "，无数据最后一天：" + endDateRecorded.ToDateString());
                return;
            }

            var nextTradeDate = tradeDateValidator.GetNextTradeDate(endDateRecorded);  //获取下个交易日
            // tNext is the trade day after the last recorded date, capped at the latest trade
            // date.
            var tNext = TimeExtensions.MinByDate(lastTrade, nextTradeDate);  //进行下载的交易日

            //condition 3.2.1 下个交易日已经下载过，不需要继续下载处理
            if (step1ExcludeDates.Contains(tNext))
            {
                CyvaNix.Log.Logger.Info("3.2.1 TNext=Min(下一交易日，最新交易日)=" + tNext.ToDateString() + " 有下载记录，退出，不补充下载");
                return;
            }

            // The catch-up set is the trailing no-data run plus tNext, keeping only trading days.
            var dates = tailRecordedDates.Skip(endTailRecordIndex).Concat(new DateTime[] { tNext }).Where(x => tradeDateValidator.IsTradingDate(x)).ToArray();//是交易日list

            //the rest adds
            step2ExtraAppendDates = new HashSet<DateTime>(dates);

            CyvaNix.Log.Logger.Info("自动添加了额外的下载日期：" + string.Join("| ", step2ExtraAppendDates.Select(x => x.ToDateString())));
            return;
        }
    }
    public class ExcelDataFormatException:Exception
    {
        public string ErrorMessage { get; }
        /// <summary>
        /// Message is always the fixed text. The caller's detail goes only to ErrorMessage.
        /// </summary>
        public ExcelDataFormatException(string errorMsg): base("Excel数据格式不正确，请下载保监中心`逐日盯市`文件")
        {
            this.ErrorMessage = errorMsg;
        }
    }

}
