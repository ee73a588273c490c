using System;
using System.ComponentModel;
using System.Globalization;

namespace torsafen
{
    /// <summary>
    /// Conversions between the engine's enums, their names and descriptions, time zones and trading
    /// days. Times in UTC are Unix milliseconds; local times are numbers of the form
    /// yyyyMMddHHmmssfff; days are numbers of the form yyyyMMdd. Trading days are the weekdays.
    /// </summary>
    public static class CNativeEnumConvert
    {
        // Base UTC offsets in hours, indexed by NativeTimeZone (TZ_UNKNOWN counts as UTC+8).
        private static readonly int[] s_zoneHours = { 8, 8, 8, 9, 8, 8, 8, 9, 1, 0, -6, -5, 0 };

        /// <summary>The name of a value as the engine writes it, e.g. an exchange suffix "SSE".</summary>
        public static string ConvertToName(Enum value)
        {
            return value.ToString();
        }

        public static string ConvertToName(NativePriceMode priceMode, NativeOrderChangeMode changeMode)
        {
            return ConvertToName(priceMode) + "." + ConvertToName(changeMode);
        }

        /// <summary>The [Description] of a value, else its name.</summary>
        public static string ConvertToDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attrs = field == null ? null : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attrs != null && attrs.Length > 0 ? attrs[0].Description : value.ToString();
        }

        public static string ConvertToChName(NativeTBLDataType type)
        {
            return ConvertToDescription(type);
        }

        /// <summary>The optimisation target whose description or name is given.</summary>
        public static NativeOptimizeFlag ConvertToOptimizeFlag(string desc)
        {
            foreach (NativeOptimizeFlag flag in Enum.GetValues(typeof(NativeOptimizeFlag)))
            {
                if (ConvertToDescription(flag) == desc)
                {
                    return flag;
                }
            }
            return (NativeOptimizeFlag)Enum.Parse(typeof(NativeOptimizeFlag), desc, true);
        }

        public static NativeExchange NameToNativeExchange(string name)
        {
            NativeExchange exchange;
            return Enum.TryParse(name, true, out exchange) ? exchange : NativeExchange.UnknownExchange;
        }

        public static NativeStageTargetType NameToStageTargetType(string name)
        {
            foreach (NativeStageTargetType type in Enum.GetValues(typeof(NativeStageTargetType)))
            {
                if (ConvertToDescription(type) == name)
                {
                    return type;
                }
            }
            return (NativeStageTargetType)Enum.Parse(typeof(NativeStageTargetType), name, true);
        }

        public static bool IsBuySide(NativeSide side)
        {
            return side == NativeSide.S_BUY || side == NativeSide.S_MarginBuying || side == NativeSide.S_SecurityReimbursement;
        }

        /// <summary>The base offset of a time zone from UTC, in whole hours.</summary>
        public static int BaseLocalOffset(NativeTimeZone timeZone)
        {
            int index = (int)timeZone;
            return index >= 0 && index < s_zoneHours.Length ? s_zoneHours[index] : 0;
        }

        public static string BaseUTCOffset(NativeTimeZone timeZone)
        {
            int hours = BaseLocalOffset(timeZone);
            return string.Format("UTC{0}{1:00}:00", hours < 0 ? "-" : "+", Math.Abs(hours));
        }

        /// <summary>The zone whose base offset is this machine's.</summary>
        public static NativeTimeZone LocalTimeZone()
        {
            int hours = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalHours;
            if (hours == 8)
            {
                return NativeTimeZone.TZ_AS_SHANGHAI;
            }
            int index = Array.IndexOf(s_zoneHours, hours, 1);
            return index > 0 ? (NativeTimeZone)index : NativeTimeZone.TZ_UTC;
        }

        public static long localTime2Utc(long localTime, NativeTimeZone timeZone)
        {
            var local = DateTime.ParseExact(localTime.ToString(), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            var utc = DateTime.SpecifyKind(local.AddHours(-BaseLocalOffset(timeZone)), DateTimeKind.Utc);
            return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        public static long utcTime2Local(long utcTime, NativeTimeZone timeZone)
        {
            var local = new DateTime(1970, 1, 1).AddMilliseconds(utcTime).AddHours(BaseLocalOffset(timeZone));
            return long.Parse(local.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture));
        }

        public static string defaultFutureCodeEx()
        {
            return "tbf000." + ConvertToName(NativeExchange.CFFE);
        }

        public static string defaultStockCodeEx()
        {
            return "000001." + ConvertToName(NativeExchange.SSE);
        }

        /// <summary>
        /// The trading day of a UTC time: the day itself when it is a weekday, else the nearest
        /// weekday forward or backward as asked (0 when no direction is given).
        /// </summary>
        public static int getTradingDay(string codeExch, long utcTime, NativeTrdDayDirction direction)
        {
            var day = new DateTime(1970, 1, 1).AddMilliseconds(utcTime).AddHours(8).Date;
            if (IsTradingDay(day))
            {
                return ToInt(day);
            }
            if (direction == NativeTrdDayDirction.DR_NONE)
            {
                return 0;
            }
            return ToInt(Step(day, direction == NativeTrdDayDirction.DR_FORWARD ? 1 : -1));
        }

        public static int getNextTradingDay(string codeExch, int day)
        {
            return ToInt(Step(ToDate(day), 1));
        }

        public static int getPreTradingDay(string codeExch, int day)
        {
            return ToInt(Step(ToDate(day), -1));
        }

        private static bool IsTradingDay(DateTime day)
        {
            return day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday;
        }

        private static DateTime Step(DateTime day, int step)
        {
            do
            {
                day = day.AddDays(step);
            }
            while (!IsTradingDay(day));
            return day;
        }

        private static DateTime ToDate(int day)
        {
            return new DateTime(day / 10000, day / 100 % 100, day % 100);
        }

        private static int ToInt(DateTime day)
        {
            return day.Year * 10000 + day.Month * 100 + day.Day;
        }
    }
}
