// Stand-in for the trade calendar of the native engine behind CNativeTradeTime (the C++ half of torsafen is
// not here): every contract of market.xml trades Monday to Friday in the sessions of market.xml, read as
// clock times of this machine; times are UTC milliseconds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    public class CNativeTradeTime : IDisposable
    {
        private readonly long codeId;

        public CNativeTradeTime(long codeId)
        {
            this.codeId = codeId;
        }

        public void Dispose()
        {
        }

        private static long UnixMill(DateTime local)
        {
            return new DateTimeOffset(local).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// The sessions of the trading day that holds unixMillTime; on a Saturday or Sunday those of the
        /// next (DR_FORWARD) or previous (DR_BACKWARD) trading day, none for DR_NONE. False for a contract
        /// the engine does not know.
        /// </summary>
        public bool GetCanTradePeriods(long unixMillTime, ref List<NativeUtcTimePeriod> periods, NativeTrdDayDirction direction)
        {
            if (StandInEngine.Contracts.All(c => c.CodeId.id != codeId))
                return false;
            DateTime day = DateTimeOffset.FromUnixTimeMilliseconds(unixMillTime).LocalDateTime.Date;
            Func<bool> weekend = () => day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday;
            while (weekend() && direction != NativeTrdDayDirction.DR_NONE)
                day = day.AddDays(direction == NativeTrdDayDirction.DR_FORWARD ? 1 : -1);
            if (weekend())
                return true;
            foreach (var session in ((string)StandInEngine.Market.Attribute("sessions")).Split(','))
            {
                var times = session.Split('-');
                periods.Add(new NativeUtcTimePeriod { begin = UnixMill(day + TimeSpan.Parse(times[0])), end = UnixMill(day + TimeSpan.Parse(times[1])) });
            }
            return true;
        }

        /// <summary>
        /// The start of the bar offsetBars bars before the bar that holds unixMillTime. term is the bar length in
        /// milliseconds; intraday bars start at each session's begin and count only trading time, a bar of a day or
        /// more counts term / day trading days and starts at the day's first session. False for an unknown contract.
        /// </summary>
        public bool GetPreBarBeginTime(uint term, int flag, long unixMillTime, ref long beginUnixMs, int offsetBars)
        {
            const long day = 24 * 3600 * 1000;
            if (term == 0 || StandInEngine.Contracts.All(c => c.CodeId.id != codeId))
                return false;
            bool first = true;
            long left = term >= day ? offsetBars * (term / day) : (long)offsetBars * term;
            DateTime date = DateTimeOffset.FromUnixTimeMilliseconds(unixMillTime).LocalDateTime.Date;
            for (int i = 0; i < 366 * 50; i++, date = date.AddDays(-1))
            {
                var periods = new List<NativeUtcTimePeriod>();
                GetCanTradePeriods(UnixMill(date), ref periods, NativeTrdDayDirction.DR_NONE);
                if (periods.Count == 0)
                    continue;
                if (term >= day)
                {
                    if (left-- == 0)
                    {
                        beginUnixMs = periods[0].begin;
                        return true;
                    }
                    continue;
                }
                foreach (var p in periods.Where(p => p.begin < unixMillTime).Reverse())
                {
                    long end = Math.Min(p.end, unixMillTime);
                    if (first)
                        end = p.begin + (end - p.begin) / term * term;
                    first = false;
                    if (end - p.begin >= left)
                    {
                        beginUnixMs = end - left;
                        return true;
                    }
                    left -= end - p.begin;
                }
            }
            return false;
        }

        public static bool IsInTradeTime(long codeId, long time)
        {
            var periods = new List<NativeUtcTimePeriod>();
            using (var tradeTime = new CNativeTradeTime(codeId))
                return tradeTime.GetCanTradePeriods(time, ref periods, NativeTrdDayDirction.DR_NONE) && periods.Any(p => p.begin <= time && time < p.end);
        }
    }
}
