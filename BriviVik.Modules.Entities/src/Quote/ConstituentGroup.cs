/*
 * A weighted list of constituent contracts stamped with a day. The day is kept both as a local
 * calendar date and as a UTC value from the native time-zone converter. Of the members here, only
 * TimeString and FormattedContracts are left for XML serialization, and RefreshLocalTimeWhenImport
 * rebuilds the two times from that string. GroupExtensions truncates local times to midnight
 * before conversion, except in CreateWhenDownload.
 */
namespace BriviVik.Modules.Entities.Quote
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using torsafen;

    public class ConstituentGroup : ObservableEntity
    {
        [XmlIgnore]
        public List<ConstituentWeightItem> ConstituentWeightItems { get; set; } = new List<ConstituentWeightItem>();

        [XmlIgnore]
        public long SystemTime { get; set; }

        [XmlIgnore]
        private DateTime localTime;

        [XmlIgnore]
        public DateTime LocalTime
        {
            get => localTime;
            set
            {
                localTime = value;
                // Writing LocalTime always rewrites TimeString, the serialized form. It uses the
                // current culture's long date pattern, so reading it back needs the same culture.
                TimeString = value.ToLongDateString();
            }
        }
        private string timeString;
        public string TimeString
        {
            get => timeString;
            set => SetProperty(ref timeString, value, nameof(TimeString));
        }

        public string FormattedContracts { get; set; }

        [Obsolete("请使用`GroupExtensions`扩展方法`Create`")]
        public ConstituentGroup()
        {
        }
    }

    [Serializable]
    [XmlInclude(typeof(NativeCodeID))]
    public class ConstituentWeightItem
    {
        public NativeCodeID CodeID { get; set; }

        /// <summary>
        /// Reads through CodeID, so CodeID must be set.
        /// </summary>
        [XmlIgnore]
        public string Code => CodeID.code;

        /// <summary>
        /// The 1.0f float default widens to exactly 1.0 as a double.
        /// </summary>
        [XmlAttribute]
        public double Weight { get; set; } = 1.0f;

        [XmlIgnore]
        public string StrSymbolName { get; set; }
    }

    public static class GroupExtensions
    {
        public static DateTime GetDefaultTime()
        {
            return DefaultAddTime;
        }

        public static NativeTimeZone GetDefaultTimeZone()
        {
            return NativeTimeZone.TZ_NA_NEWYORK;
        }

        public static void ChangeWithLocalTime(this ConstituentGroup group, DateTime localTime,
            NativeTimeZone timeZone)
        {
            // Truncates to midnight, so the stored date and its UTC value both describe the start
            // of the day.
            localTime = localTime.PreProcess();

            group.LocalTime = localTime;
            group.SystemTime = localTime.ToSystemTime(timeZone);
        }

        public static void RefreshLocalTimeWhenImport(this ConstituentGroup group, NativeTimeZone timeZone)
        {
            // Parses TimeString under the current culture, the inverse of the LocalTime setter's
            // ToLongDateString.
            var localTime = DateTime.Parse(group.TimeString).PreProcess();

            group.LocalTime = localTime;
            group.SystemTime = localTime.ToSystemTime(timeZone);
        }

        public static DateTime PreProcess(this DateTime localTime)
        {
            return new DateTime(localTime.Year, localTime.Month, localTime.Day);
        }

        private static long ToSystemTime(this DateTime localTime, NativeTimeZone timeZone)
        {
            // Encodes the time as a 17-digit yyyyMMddHHmmssfff number and passes it to the native
            // converter with the zone; after PreProcess the last nine digits are zero.
            return CNativeEnumConvert.localTime2Utc(Convert.ToInt64(localTime.ToString("yyyyMMddHHmmssfff")),
                timeZone);
        }

        public static ConstituentGroup CreateWhenDownload(long utcTime)
        {
            // No PreProcess is applied here, so LocalTime keeps whatever hour, minute and
            // millisecond the conversion produces.
            return new ConstituentGroup
            {
                SystemTime = utcTime,
                LocalTime = utcTime.ToLocalTime(GetDefaultTimeZone())
            };
        }

        public static ConstituentGroup Create(NativeTimeZone timeZone)
        {
            // Uses the fixed DefaultAddTime date in the given zone.
            return Create(DefaultAddTime, timeZone);
        }

        public static ConstituentGroup Create()
        {
            return Create(DefaultAddTime, GetDefaultTimeZone());
        }

        public static ConstituentGroup Create(DateTime localTime, NativeTimeZone timeZone)
        {
            localTime = localTime.PreProcess();
            return new ConstituentGroup { SystemTime = localTime.ToSystemTime(timeZone), LocalTime = localTime };
        }

        private static DateTime ToLocalTime(this long utcTime, NativeTimeZone timeZone)
        {
            // Expects the converter's result to print in the same 17-digit layout: year in
            // characters 0 to 3, then month, day, hour, minute and second in pairs, then three
            // millisecond digits. A shorter string makes Substring throw.
            var tempStr = CNativeEnumConvert.utcTime2Local(utcTime, timeZone).ToString();

            var index = 0;
            int year = Convert.ToInt32(tempStr.Substring(index, 4));
            index += 4;
            int month = Convert.ToInt32(tempStr.Substring(index, 2));
            index += 2;
            int day = Convert.ToInt32(tempStr.Substring(index, 2));
            index += 2;
            int hour = Convert.ToInt32(tempStr.Substring(index, 2));
            index += 2;
            int min = Convert.ToInt32(tempStr.Substring(index, 2));
            index += 2;
            int sec = Convert.ToInt32(tempStr.Substring(index, 2));
            index += 2;
            int milliSecond = Convert.ToInt32(tempStr.Substring(index, 3));
            index += 3;
            return new DateTime(year, month, day, hour, min, sec, milliSecond);
        }

        public readonly static DateTime DefaultAddTime = new DateTime(1984, 1, 1);
    }
}
