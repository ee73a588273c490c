/*
 * Converts a count of seconds since 1970-01-01 UTC into a local DateTime.
 */
using System;

namespace BriviVik.Modules.Entities.Utils
{
    public class Utils
    {
        /// <summary>
        /// 转换时间
        /// </summary>
        /// <param name="lDate"></param>
        public static DateTime LongDateToDateTime(long lDate)
        {
            DateTime dtStart;

            dtStart = new DateTime(1970, 1, 1, 0, 0, 0);
            dtStart = dtStart.AddSeconds(lDate);

            // The start value has Unspecified kind, which ToLocalTime treats as UTC. For example,
            // 86400 becomes one day after the epoch, shifted by the local offset.
            return dtStart.ToLocalTime();
        }
    }
}
