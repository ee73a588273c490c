/*
 * Parses a semicolon-separated list of daily trading sessions into time ranges and derives the
 * total trading minutes and the number of clock hours touched per day. Assigning DealTimes is the
 * only entry point: it raises the change event, then rebuilds TradeTimeRanges, MinutePerDay and
 * HourPerDay in one pass. Sessions whose start hour is later than their end hour are treated as
 * crossing midnight. CTimeRange stores one session to the second and offers copying, widening by
 * merge, and a time-of-day containment test that also handles ranges crossing midnight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace ZenleTec.Services.Model.GoodsProperty
{
    public class CCategoryDealTimes : INotifyPropertyChanged
    {
        public CCategoryDealTimes()
        {
        }

        #region Interface
        /// <summary>
        /// Starts empty, and because the setter ignores null or empty input it can never be set
        /// back to empty once a value is assigned.
        /// </summary>
        private string m_DealTimes = string.Empty;
        private List<CTimeRange> m_TradeTimeRanges = new List<CTimeRange>();
        public string DealTimes
        {
            get
            {
                return m_DealTimes;
            }
            set
            {
                // Null or empty input is ignored completely: no event is raised, and the previous
                // ranges and totals are kept.
                if (string.IsNullOrEmpty(value))
                    return;
                m_DealTimes = value;
                // The event fires before parsing, so a handler that reads TradeTimeRanges,
                // MinutePerDay or HourPerDay inside it still sees the values from the previous
                // string.
                OnNotifyPropertyChanged("DealTimes");
                // The ranges and minute total are rebuilt from scratch on each assignment.
                // HourPerDay is reassigned only when a segment parses, so a string with no valid
                // segment keeps the previous value.
                m_TradeTimeRanges.Clear();
                string[] ss = m_DealTimes.Split(';');
                _MinutePerDay = 0;
                // One dictionary is shared by every segment, so an hour covered by two sessions is
                // counted only once in HourPerDay.
                Dictionary<int, bool> hoursWithTradeTime = new Dictionary<int, bool>();
                foreach (string s in ss)
                {
                    if (s.Length == 0)
                        continue;
                    // A segment such as "21:00-02:30" splits on both separators into "21", "00",
                    // "02", "30", which are the start hour, start minute, end hour and end minute.
                    string[] timePart = s.Split(new char[] { '-', ':' });
                    // Segments with fewer than four parts are skipped, and parts after the fourth
                    // are ignored. A non-numeric part makes Convert.ToInt16 throw, which leaves
                    // the parse stopped partway.
                    if (timePart.Length < 4)
                        continue;
                    CTimeRange range = new CTimeRange();
                    range.StartHour = Convert.ToInt16(timePart[0]);
                    range.StartMinute = Convert.ToInt16(timePart[1]);
                    range.StartSecond = 0;
                    range.EndHour = Convert.ToInt16(timePart[2]);
                    range.EndMinute = Convert.ToInt16(timePart[3]);
                    range.EndSecond = 0;

                    {//开收市时间设置
                        // The overnight branch is chosen on hours alone. For example, 21:00-02:30
                        // has start hour 21 and end hour 2, so it takes this branch.
                        if (range.StartHour > range.EndHour)
                        {
                            // Putting the end on the following day keeps the difference positive.
                            // For 21:00-02:30 this gives 02:30 on the next day minus 21:00, which
                            // is 330 minutes.
                            _MinutePerDay += (int)(new DateTime(1970, 1, 2, range.EndHour, range.EndMinute, range.EndSecond) -
                                new DateTime(1970, 1, 1, range.StartHour, range.StartMinute, range.StartSecond)).TotalMinutes;
                            // For 21:00-02:30 this loop marks hours 21, 22 and 23, the next loop
                            // marks 0 and 1, and the non-zero end minute marks hour 2, giving 6
                            // hours.
                            for (int hour = range.StartHour; hour < 24; hour++)
                            {
                                if (hoursWithTradeTime.ContainsKey(hour)==false)
                                    hoursWithTradeTime.Add(hour, true);
                            }
                            for (int hour = 0; hour < range.EndHour; hour++)
                            {
                                if (hoursWithTradeTime.ContainsKey(hour) == false)
                                    hoursWithTradeTime.Add(hour, true);
                            }
                            // An end minute of zero, as in 23:00-01:00, means no part of the end
                            // hour is traded, so that hour is not marked.
                            if (range.EndMinute > 0)
                            {
                                if (hoursWithTradeTime.ContainsKey(range.EndHour) == false)
                                    hoursWithTradeTime.Add(range.EndHour, true);
                            }
                        }
                        else
                        {
                            // Same-day case. For example, 09:00-11:30 adds 150 minutes and marks
                            // hours 9 and 10, and the end-minute check then marks 11.
                            _MinutePerDay += (int)(new DateTime(1970, 1, 1, range.EndHour, range.EndMinute, range.EndSecond) -
                                new DateTime(1970, 1, 1, range.StartHour, range.StartMinute, range.StartSecond)).TotalMinutes;
                            for (int hour = range.StartHour; hour < range.EndHour; hour++)
                            {
                                if (hoursWithTradeTime.ContainsKey(hour) == false)
                                    hoursWithTradeTime.Add(hour, true);
                            }
                            if (range.EndMinute > 0)
                            {
                                if (hoursWithTradeTime.ContainsKey(range.EndHour) == false)
                                    hoursWithTradeTime.Add(range.EndHour, true);
                            }
                        }
                        _HourPerDay = hoursWithTradeTime.Count;
                    }
                    m_TradeTimeRanges.Add(range);
                }
            }
        }
        /// <summary>
        /// Returns the internal list itself, so callers see it cleared and refilled in place each
        /// time DealTimes is assigned.
        /// </summary>
        public List<CTimeRange> TradeTimeRanges
        {
            get
            {
                return m_TradeTimeRanges;
            }
        }

        #endregion
        #region 用户添加属性
        /// <summary>
        /// Sum of the minutes of all parsed sessions, reset to zero on each assignment of
        /// DealTimes.
        /// </summary>
        private int _MinutePerDay;
        /// <summary>
        /// 交易时人的时间单位（按分钟计）
        /// </summary>
        public int MinutePerDay { get { return _MinutePerDay; } }
        /// <summary>
        /// Count of distinct clock hours that contain any trading minute across all sessions.
        /// </summary>
        private int _HourPerDay;
        public int HourPerDay { get { return _HourPerDay; } }
        #endregion

        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
    /// <summary>
    /// A session boundary pair, held as separate hour, minute and second fields.
    /// </summary>
    public class CTimeRange
    {
        public CTimeRange()
        {
        }
        public CTimeRange(CTimeRange src)
        {
            StartHour = src.StartHour;
            StartMinute = src.StartMinute;
            StartSecond = src.StartSecond;
            EndHour = src.EndHour;
            EndMinute = src.EndMinute;
            EndSecond = src.EndSecond;
        }

        public short StartHour { get; set; }
        public short StartMinute { get; set; }
        public short StartSecond { get; set; }
        public short EndHour { get; set; }
        public short EndMinute { get; set; }
        public short EndSecond { get; set; }

        public void CopyFrom(CTimeRange src)
        {
            StartHour = src.StartHour;
            StartMinute = src.StartMinute;
            StartSecond = src.StartSecond;
            EndHour = src.EndHour;
            EndMinute = src.EndMinute;
            EndSecond = src.EndSecond;
        }

        /// <summary>
        /// Widens this range to cover both ranges by comparing times packed as HHMMSS integers, for
        /// example 09:30:00 as 93000. It keeps the earlier start and the later end, so it does not
        /// account for ranges that cross midnight.
        /// </summary>
        public void Merge(CTimeRange right)
        {
            if (StartHour * 10000 + StartMinute * 100 + StartSecond > right.StartHour * 10000 + right.StartMinute * 100 + right.StartSecond)
            {
                StartHour = right.StartHour;
                StartMinute = right.StartMinute;
                StartSecond = right.StartSecond;
            }
            if (EndHour * 10000 + EndMinute * 100 + EndSecond < right.EndHour * 10000 + right.EndMinute * 100 + right.EndSecond)
            {
                EndHour = right.EndHour;
                EndMinute = right.EndMinute;
                EndSecond = right.EndSecond;
            }
        }

        /// <summary>
        /// Compares only the time of day, and both bounds are inclusive. For 21:00-02:30 the start
        /// 210000 is greater than the end 23000, so 23:15:00 (231500) and 01:00:00 (10000) both
        /// match, while 12:00:00 does not.
        /// </summary>
        public bool IsIncludeTime(DateTime dt)
        {
            int this_int = dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
            int start_int = StartHour * 10000 + StartMinute * 100 + StartSecond;
            int end_int = EndHour * 10000 + EndMinute * 100 + EndSecond;
            if (start_int > end_int)
                return (this_int >= start_int || this_int <= end_int);
            return (this_int >= StartHour * 10000 + StartMinute * 100 + StartSecond && this_int <= EndHour * 10000 + EndMinute * 100 + EndSecond);
        }
    }
}
