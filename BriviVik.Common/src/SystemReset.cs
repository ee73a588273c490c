/*
 * Decides whether the current wall-clock minute falls in one of four daily activation windows: day
 * reset, night reset, stock day reset and version check. Each window's start is randomized once in
 * the constructor, and its end is fixed. Each window fires at most once per clock hour. Callers
 * poll a window property, act when it is true, then record that hour with the matching Add method
 * to suppress it. No window reports true until ten minutes after this object was created.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Common
{
    /// <summary>
    /// 系统重置信息
    /// </summary>
    public class SystemReset
    {
        /// <summary>
        /// Captured when this object is constructed; every window property requires at least ten
        /// minutes to have passed since then.
        /// </summary>
        private DateTime m_AppStartTime = DateTime.Now;
        private static SystemReset m_Instance = new SystemReset();

        public SystemReset()
        {
            Random r = new Random();
            // Times are HHMM integers. Next's upper bound is exclusive, so the start is 831 to 844
            // (08:31 to 08:44), while the end field is assigned 845 inside the argument. None of
            // these ranges crosses an hour boundary, so every drawn value is a valid minute.
            DayResetStartTime = r.Next(831, DayResetEndTime = 845);
            NightResetStartTime = r.Next(2031 ,NightResetEndTime = 2045);
            DayResetStockStartTime = r.Next(903,DayResetStockEndTime = 910);
            CheckVersionStartTime = r.Next(1600, CheckVersionEndTime = 1630);
        }


        public static SystemReset Instance
        {
            get { return m_Instance; }

        }

        /// <summary>
        /// 日盘重置激活时间
        /// </summary>
        public int DayResetStartTime { get; set; }
        /// <summary>
        /// 日盘重置激活结束时间
        /// </summary>
        public int DayResetEndTime { get; set; }
        /// <summary>
        /// 夜盘重置激活时间
        /// </summary>
        public int NightResetStartTime { get; set; }
        /// <summary>
        /// 夜盘重置激活结束时间
        /// </summary>
        public int NightResetEndTime { get; set; }
        /// <summary>
        /// 股票日盘重置激活时间
        /// </summary>
        public int DayResetStockStartTime { get; set; }
        /// <summary>
        /// 股票日盘重置激活结束时间
        /// </summary>
        public int DayResetStockEndTime { get; set; }

        /// <summary>
        /// 比版本激活时间
        /// </summary>
        public int CheckVersionStartTime { get; set; }
        /// <summary>
        /// 比版本激活结束时间
        /// </summary>
        public int CheckVersionEndTime { get; set; }

    


        /// <summary>
        /// Hours already handled per window, keyed by date plus hour with minutes and seconds
        /// zeroed; only the key's presence is checked.
        /// </summary>
        private Dictionary<DateTime, bool> _htDayResetTimes = new Dictionary<DateTime, bool>();
        private Dictionary<DateTime, bool> _htNightResetTimes = new Dictionary<DateTime, bool>();
        private Dictionary<DateTime, bool> _htStockResetTimes = new Dictionary<DateTime, bool>();
        private Dictionary<DateTime, bool> _htCheckVersionTimes = new Dictionary<DateTime, bool>();

        /// <summary>
        /// 是否日盘重置时间
        /// </summary>
        public bool DayResetTime
        {
            get
            {
                DateTime dt = DateTime.Now;
                // For example, 08:37 gives 8*100+37 = 837, which lies inside [start, 845] once
                // start ≤ 837.
                int nTime = dt.Hour * 100 + dt.Minute;
                // Truncates to the hour, e.g. today 08:00, so a mark recorded for that hour
                // suppresses the rest of the window.
                DateTime dtRequest = dt.Date.AddHours(dt.Hour);
                if (nTime >= DayResetStartTime && nTime <= DayResetEndTime
                    && !_htDayResetTimes.ContainsKey(dtRequest))
                {
                    // Inside the window but within ten minutes of start, this returns false; a
                    // later poll in the same window can still return true.
                    return (dt - m_AppStartTime).TotalMinutes >= 10;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否夜盘重置时间
        /// </summary>
        public bool NightResetTime
        {
            get
            {
                DateTime dt = DateTime.Now;
                int nTime = dt.Hour * 100 + dt.Minute;
                DateTime dtRequest = dt.Date.AddHours(dt.Hour);
                if (nTime >= NightResetStartTime && nTime <= NightResetEndTime
                    && !_htNightResetTimes.ContainsKey(dtRequest))
                {
                    return (dt - m_AppStartTime).TotalMinutes >= 10;
                }
                return false;
            }
        }

        public bool DayResetStockTime
        {
            get
            {


                DateTime dt = DateTime.Now;
                int nTime = dt.Hour * 100 + dt.Minute;
                DateTime dtRequest = dt.Date.AddHours(dt.Hour);
                if (nTime >= DayResetStockStartTime && nTime <= DayResetStockEndTime
                    && !_htStockResetTimes.ContainsKey(dtRequest))
                {
                    return (dt - m_AppStartTime).TotalMinutes >= 10;
                }
                return false;

            }
        }

        public bool CheckVersionTime
        {
            get
            {
                DateTime dt = DateTime.Now;
                int nTime = dt.Hour * 100 + dt.Minute;
                DateTime dtRequest = dt.Date.AddHours(dt.Hour);
                if (nTime >= CheckVersionStartTime && nTime <= CheckVersionEndTime
                    && !_htCheckVersionTimes.ContainsKey(dtRequest))
                {
                    return (dt - m_AppStartTime).TotalMinutes >= 10;
                }
                return false;
            }
        }

        /// <summary>
        /// Marks are never removed. Only a DateTime equal to the property's date-plus-hour key
        /// suppresses that window.
        /// </summary>
        public void AddDaySetTime(DateTime dt)
        {
            _htDayResetTimes[dt] = true;
        }
        public void AddNightSetTime(DateTime dt)
        {
            _htNightResetTimes[dt] = true;
        }

        public void AddStockSetTime(DateTime dt)
        {
            _htStockResetTimes[dt] = true;
        }

        public void AddCheckVersionSetTime(DateTime dt)
        {
            _htCheckVersionTimes[dt] = true;
        }

    }
}
