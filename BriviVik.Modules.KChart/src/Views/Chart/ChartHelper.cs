/*
 * Turns a contract's trading-time periods into lists of TradeSession begin and end times of day,
 * and maps native plot types to chart plot types. GetTradePeriods asks the native trade-time
 * object for the periods around a date. When that returns nothing, it falls back to
 * GetVecSessions, which reads the periods from the contract property and reloads the property for
 * a past date. Both paths end in a GetTradeSessions overload: one decodes packed integer times,
 * the other Unix millisecond timestamps. Null inputs give empty lists, and null entries are
 * skipped.
 */
using System;
using System.Collections.Generic;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Entities;
using ZenleTec.Services.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class ChartHelper
    {
        public static List<TradeSession> GetVecSessions(torsafen.NativeCodeID codeId, int offsetDays)
        {
            var tick = CodeIDExtensions.GetTickDeepLevelEntity(codeId);
            // Passing DateTime.MaxValue keeps the cached property when it has periods; a reload
            // happens only when it has none.
            return GetVecSessions(tick, DateTime.MaxValue, offsetDays);
        }
        public static List<TradeSession> GetVecSessions(TickDeepLevelEntity tickEntity, DateTime dateTime, int offsetDays)
        {
            if (tickEntity == null)
                return new List<TradeSession>();

            var tempPeriods = tickEntity.GetContractProperty()?.NativeCodeProperty?.tradingTimePeriods?.timePeriods;
            // Reloads when the property has no periods, or when a real date before today is given,
            // because the cached property is not used for a past date. DateTime.MinValue counts as
            // no date here.
            if (tempPeriods == null || (dateTime != DateTime.MinValue && dateTime.Date < DateTime.Today))
            {
                // DateTime.MaxValue means no date was given (the latest property); with a positive
                // offset the current time is the base date, so AddDays cannot overflow.
                DateTime date = (dateTime == DateTime.MaxValue && offsetDays > 0 ? DateTime.Now : dateTime).AddDays(offsetDays);
                //合约属性过老，尝试重新读取

                var error = GoodsPropertyService.Instance.GetCodeProperty(
                   tickEntity.CodeID, date, out NativeCodeProperty property);
                // A failed reload is only logged; if the property then has no periods, the result
                // is an empty list.
                if (!string.IsNullOrEmpty(error))
                {
                    Logger.Error($"读取合约[{tickEntity.Code}]的合约属性出错:{error}");
                }
                tempPeriods = property?.tradingTimePeriods?.timePeriods;
            }

            return GetTradeSessions(tempPeriods);
        }

        /// <summary>
        /// Sessions keep the input order; null entries are skipped, so the result can be shorter
        /// than the array.
        /// </summary>
        public static List<TradeSession> GetTradeSessions(torsafen.NativeTimePeriod[] timePeriods)
        {
            List<TradeSession> vecSession = new List<TradeSession>();
            if (timePeriods == null)
                return vecSession;

            foreach (var period in timePeriods)
            {
                if (period == null)
                    continue;
                // Times are packed as hour·10^7 + minute·10^5 + second·10^3 + millisecond and are
                // split by the decoder below.
                TimeSpan sessionBegin = GetTradingTimePeriodTimeSpan(period.nBeginTime);
                TimeSpan sessionEnd = GetTradingTimePeriodTimeSpan(period.nEndTime);

                var session = new TradeSession()
                {
                    BeginHour = sessionBegin.Hours,
                    BeginMinute = sessionBegin.Minutes,
                    SessionBegin = sessionBegin,
                    EndHour = sessionEnd.Hours,
                    EndMinute = sessionEnd.Minutes,
                    SessionEnd = sessionEnd,
                };
                vecSession.Add(session);
            }
            return vecSession;
        }

        /// <summary>
        /// Example: 93000000 gives hour 9, then (93000000 − 90000000) / 100000 = 30 minutes,
        /// leaving 0 seconds and 0 ms, so 09:30:00. An hour of 24 or more makes a TimeSpan longer
        /// than a day, whose Hours then wraps (hour 25 gives Hours 1).
        /// </summary>
        private static TimeSpan GetTradingTimePeriodTimeSpan(int timePeriod)
        {
            int hour = timePeriod / 10000000;
            int minute = (timePeriod - (hour * 10000000)) / 100000;
            int seconds = (timePeriod - (hour * 10000000) - (minute * 100000)) / 1000;
            int millsec = (timePeriod - (hour * 10000000) - (minute * 100000)) - seconds * 1000;
            return new TimeSpan(0, hour, minute, seconds, millsec);
        }

        public static List<TradeSession> GetTradeSessions(List<NativeUtcTimePeriod> timePeriods)
        {
            List<TradeSession> vecSession = new List<TradeSession>();
            if (timePeriods == null)
                return vecSession;

            foreach (var period in timePeriods)
            {
                if (period == null)
                    continue;
                // Only the time of day is kept, so a period that crosses midnight gets an end
                // earlier than its begin.
                TimeSpan sessionBegin = NormalCommon.UnixMillTimeToDateTime(period.begin).TimeOfDay;
                TimeSpan sessionEnd = NormalCommon.UnixMillTimeToDateTime(period.end).TimeOfDay;

                var session = new TradeSession()
                {
                    BeginHour = sessionBegin.Hours,
                    BeginMinute = sessionBegin.Minutes,
                    SessionBegin = sessionBegin,
                    EndHour = sessionEnd.Hours,
                    EndMinute = sessionEnd.Minutes,
                    SessionEnd = sessionEnd,
                };
                vecSession.Add(session);
            }
            return vecSession;
        }

        public static List<TradeSession> GetTradePeriods(torsafen.NativeCodeID codeID, DateTime dateTime, int offsetDays)
        {
            var vecSession = new List<TradeSession>();

            var list = new List<NativeUtcTimePeriod>();

            // Both sentinel dates become the current time before the offset is added. The fallback
            // below also receives this replaced date.
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
            {
                dateTime = DateTime.Now;
            }

            DateTime date = dateTime.AddDays(offsetDays);
            // A zero offset also searches toward previous trading days.
            NativeTrdDayDirction direcion = offsetDays > 0 ?
                NativeTrdDayDirction.EDD_DAY_NEXT : 
                NativeTrdDayDirction.EDD_DAY_PRE;

            // The native object is disposed by the using block whether or not the lookup succeeds;
            // a failed lookup is only logged.
            using (CNativeTradeTime native = new CNativeTradeTime(codeID.id))
            {
                // The native call receives the date as Unix milliseconds.
                long sec = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(date);
                if (!native.GetCanTradePeriods(sec, ref list, direcion))
                {
                    Logger.Error(string.Format("读取合约[{0}({1})]的交易时段失败.", codeID.code, date));
                }
            }
            // With no periods from the native lookup, sessions come from the contract property
            // instead. Because dateTime is never a sentinel here, GetVecSessions reloads only for
            // a date before today or when the cached property has no periods.
            if (list.Count == 0)
            {
                return GetVecSessions(CodeIDExtensions.GetTickDeepLevelEntity(codeID), dateTime, offsetDays);
            }
            return GetTradeSessions(list);
        }

        /// <summary>
        /// Maps the six native drawing types one to one; every other value, including
        /// TB_S_PLOTYPE_NONE, yields PLOT_TYPE_NONE.
        /// </summary>
        public static EPlotItemType ConvertToPlotItemType(NativeTBPlotItemType tbPloteItemType)
        {
            EPlotItemType plotItemType = EPlotItemType.PLOT_TYPE_NONE;//>>无任何标识
            switch (tbPloteItemType)
            {
                case NativeTBPlotItemType.TB_S_PLOTYPE_STICKLINE:
                    plotItemType = EPlotItemType.PLOT_TYPE_STICKLINE;
                    break;
                case NativeTBPlotItemType.TB_S_PLOTYPE_STEPLINE:
                    plotItemType = EPlotItemType.PLOT_TYPE_STEPLINE;
                    break;
                case NativeTBPlotItemType.TB_S_PLOTYPE_CIRCLE:
                    plotItemType = EPlotItemType.PLOT_TYPE_CIRCLE;
                    break;
                case NativeTBPlotItemType.TB_S_PLOTYPE_STICK:
                    plotItemType = EPlotItemType.PLOT_TYPE_STICK;//>>柱状线，束线
                    break;
                case NativeTBPlotItemType.TB_S_PLOTYPE_LINESTICK:
                    plotItemType = EPlotItemType.PLOT_TYPE_LINESTICK;
                    break;
                case NativeTBPlotItemType.TB_S_PLOTYPE_CROSS:
                    plotItemType = EPlotItemType.PLOT_TYPE_CROSS;
                    break;
                default:
                    break;
            }
            return plotItemType;
        }
    }
}
