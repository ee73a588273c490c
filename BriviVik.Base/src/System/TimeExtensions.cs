/*
 * Helpers for time spans, dates and date ranges, such as remaining-time text, yyyyMMdd integers,
 * inclusive day ranges and sortable timestamps. Range, GetLength and ToPages all treat both the
 * start and the end day as part of the range, and DateSection measures its length with GetLength.
 * ToAdvRemainString picks one of the two format fields at the bottom of the class.
 */
using System;
using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// 时间扩展
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// 获取剩余时间并以以xx秒(xx天xx时xx分)格式输出
        /// </summary>
        /// <param name="remain"></param>
        /// <returns></returns>
        public static string ToAdvRemainString(this TimeSpan remain, double totalThresholdSeconds = 100)
        {
            // The day-free format prints only the Hours component (0–23), so the day format is
            // needed whenever Days is positive or whole days would be lost.
            string GetRemainString()
            {
                return remain.ToString(remain.Days > 0 ? TimeSpanDayFormat : TimeSpanZeroDayFormat);
            }

            //剩余时间较少简易显示秒
            double totalSeconds = remain.TotalSeconds;
            // Anything under the threshold, negative spans included, is shown as plain seconds
            // instead of the clock format.
            if (totalSeconds < totalThresholdSeconds)
            {
                // Rounds up, so 12.3 remaining seconds shows as 13.
                return string.Format("{0}秒", Math.Ceiling(totalSeconds));
            }

            return GetRemainString();
        }

        /// <summary>
        /// Cuts a span down to whole days: 7.5 days gives 7.00:00:00.
        /// </summary>
        public static TimeSpan Normalize(this TimeSpan span) => TimeSpan.FromDays(Math.Floor(span.TotalDays));

        public static string ToDateString(this DateTime time) => time.ToString("yyyy-MM-dd");

        public static DateTime ToDate(this string time) => DateTime.Parse(time);

        /// <summary>
        /// 从int类型时间（20130302） 换算成 DateTime 类型
        /// </summary>
        /// <param name="time">20130324</param>
        /// <returns>2013-03-24</returns>
        public static DateTime ToTime(this int time)
        {
            // For 20130324, year = 2013 and the remainder 324 splits into month 3 and day 24. A
            // month or day out of range makes the DateTime constructor throw.
            var year = time / 10000;
            time %= 10000;//0324
            var month = time / 100;
            var day = time % 100;

            return new DateTime(year, month, day);
        }

        /// <summary>
        /// 从DateTime 换算成 int类型时间（20130302）
        /// </summary>
        /// <param name="time">2013-03-24</param>
        /// <returns>20130324</returns>
        public static int ToInt(this DateTime time)
        {
            var year = time.Year;
            var month = time.Month;
            var day = time.Day;

            // This is the inverse of ToTime, and the time of day is dropped: 2013-03-24 15:00
            // gives 20130324.
            return year * 10000 + month * 100 + day;
        }

        /// <summary>
        /// 按照日粒度获取较大的一个
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static DateTime MaxByDate(DateTime val1, DateTime val2)
        {
            // Both values lose their time of day here, so the result comes back with its time
            // cleared even when it is the later value.
            val1 = val1.Date;
            val2 = val2.Date;

            return val1 > val2 ? val1 : val2;
        }

        /// <summary>
        /// 按照日粒度获取较小的一个
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static DateTime MinByDate(DateTime val1, DateTime val2)
        {
            val1 = val1.Date;
            val2 = val2.Date;

            return val1 > val2 ? val2 : val1;
        }

        /// <summary>
        /// When the two values are equal, val1 is returned.
        /// </summary>
        public static TimeSpan Min(TimeSpan val1, TimeSpan val2) => val1 > val2 ? val2 : val1;

        /// <summary>
        /// 枚举指定日期之间的每一天，且第一天是起始日
        /// </summary>
        /// <param name="b"></param>
        /// <param name="e"></param>
        public static IEnumerable<DateTime> Range(DateTime b, DateTime e)
        {
            // Cutting off the time lets a late time on b still yield b, and an early time on e
            // still yield e. If b falls after e, nothing is yielded.
            b = b.Date;
            e = e.Date;
            while (b <= e)
            {
                yield return b;
                b = b.AddDays(1);
            }
        }

        /// <summary>
        /// The day count includes both ends, and TotalDays is cut toward zero, so the time of day
        /// matters. The 1st to the 3rd gives 3, while 10:00 to 09:00 the next day gives 1.
        /// </summary>
        public static int GetLength(DateTime begin, DateTime end) => (int)(end - begin).TotalDays + 1;

        /// <summary>
        /// 注意，结果中的TimeSpan精度不会特别高
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="datePerDay"></param>
        /// <returns></returns>
        public static IEnumerable<DateSection> ToPages(DateTime beginDate, DateTime endDate, int datePerDay)
        {
            if (beginDate > endDate)
            {
                throw new ArgumentException("beginDate greater than endDate");
            }

            // Each section covers datePerDay days including both ends. With Jan 1 to Jan 10 and 4
            // days per section, this yields Jan 1–4, Jan 5–8 and Jan 9–10.
            var add = datePerDay - 1;
            var begin = beginDate;
            while(true)
            {
                var stop = begin.AddDays(add);
                // A stop that lands on or after endDate is clamped to endDate, and that section is
                // the last one yielded.
                if (stop < endDate)
                {
                    yield return new DateSection(begin, stop);
                }
                else
                {
                    yield return new DateSection(begin, endDate);
                    break;
                }

                begin = stop.AddDays(1);
            }
        }

        public struct DateSection
        {
            public DateTime Begin { get; }
            public DateTime End { get; }

            public DateSection(DateTime begin, DateTime end)
            {
                this.Begin = begin;
                this.End = end;
            }

            /// <summary>
            /// Counts the days in the section including both ends, by the same rule as GetLength.
            /// </summary>
            public int Length
            {
                get => GetLength(Begin, End);
            }

            public override string ToString() => string.Format("b{0} e{1}", Begin, End);
        }

        #region 和SuperQuote正确的用法
        /// <summary>
        /// 和直接存储DateTime和string互转相比，通过这个存储和读取出来的值顺序是一样的
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp() => GetTimeStamp(DateTime.Now);


        /// <summary>
        /// Uses 24-hour HH, so afternoon stamps sort after morning ones.
        /// </summary>
        public static string GetTimeStamp(this DateTime time) => time.ToString("yyyyMMddHHmmss");

        /// <summary>
        /// 和直接存储DateTime和string互转相比，通过这个存储和读取出来的值顺序是一样的
        /// </summary>
        /// <returns></returns>
        public static string GetSuperTimeStamp() => GetSuperTimeStamp(DateTime.Now);

        public static string GetSuperTimeStamp(this DateTime time) => time.ToString("yyyyMMddHHmmssfff");
        /// <summary>
        /// In these formats the backslashes escape literal characters, d prints the whole day count
        /// and hh prints zero-padded hours.
        /// </summary>
        private static readonly string TimeSpanDayFormat = @"d\天\ hh\:mm\:ss";

        private const string TimeSpanZeroDayFormat = @"hh\:mm\:ss";

        #endregion
    }
}
