/*
 * Answers trading-calendar questions for one exchange code through the native CNativeEnumConvert
 * calls. TradeDateValidator stores an exchange code and passes it to the matching
 * TradeDateValidatorCore static method. Core exposes ready-made instances for the default futures
 * and stock codes. Dates go to the native side as Unix milliseconds or as an integer from ToInt,
 * and come back through ToTime. Next and previous lookups fall back to one calendar day when the
 * native call returns 0.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using torsafen;
using CyvaNix.Common;
using LogMaker = CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    [SuppressMessage("ReSharper", "LocalizableElement")]
    public class TradeDateValidator : ITradeDateValidator
    {
        readonly string codeExch;
        public TradeDateValidator(string codeExch)
        {
            this.codeExch = codeExch;
        }

        public DateTime GetLastTradeDate() => TradeDateValidatorCore.GetLastTradeDate(codeExch);

        public bool IsTradingDate(DateTime date) => TradeDateValidatorCore.IsTradingDate(codeExch, date);

        public DateTime GetNextTradeDate(DateTime date) => TradeDateValidatorCore.GetNextTradeDate(codeExch, date);

        public DateTime GetPrevTradeDate(DateTime date) => TradeDateValidatorCore.GetPrevTradeDate(codeExch, date);
    }

    [SuppressMessage("ReSharper", "LocalizableElement")]
    public static class TradeDateValidatorCore
    {
        public static string GetFutureCodeMark() => CNativeEnumConvert.defaultFutureCodeEx();
        public static string GetStockCodeMark() => CNativeEnumConvert.defaultStockCodeEx();
        /// <summary>
        /// Both validators are created when the class is first used, and at that point they call
        /// the native default-code functions.
        /// </summary>
        public static readonly TradeDateValidator Future = new TradeDateValidator(GetFutureCodeMark());
        public static readonly TradeDateValidator Stock = new TradeDateValidator(GetStockCodeMark());

        public static DateTime GetLastTradeDate(string codeExch)
        {
            // Asks for the trading day found by searching backward from the current time.
            return CNativeEnumConvert.getTradingDay(codeExch, NormalCommon.DateTimeToUnixMillTime(DateTime.Now),
                NativeTrdDayDirction.DR_BACKWARD).ToTime();
        }

        public static bool IsTradingDate(string codeExch, DateTime date)
        {
            // Truncated to midnight so the comparison below ignores time of day.
            date = date.Date;
            int tradingday = CNativeEnumConvert.getTradingDay(codeExch, NormalCommon.DateTimeToUnixMillTime(date),
                NativeTrdDayDirction.DR_BACKWARD);
            // A date is a trading day only if the backward search from it returns the same day. A
            // weekend date that resolves to the Friday before yields false.
            return tradingday.ToTime() == date;
        }

        public static DateTime GetNextTradeDate(string codeExch, DateTime date)
        {
            var val = CNativeEnumConvert.getNextTradingDay(codeExch, date.ToInt());
            // A result of 0 is treated as no answer, and the next calendar day is returned, which
            // may not be a trading day.
            if (val == 0)
            {
                LogMaker.Logger.Warn("getNextTradingDay方法返回0，返回+1天");
                return date.Date.AddDays(1);
            }
            return val.ToTime();
        }

        public static DateTime GetPrevTradeDate(string codeExch, DateTime date)
        {
            var val = CNativeEnumConvert.getPreTradingDay(codeExch, date.ToInt());
            // Same fallback as the next-day lookup, one calendar day earlier.
            if (val == 0)
            {
                LogMaker.Logger.Warn("getPreTradingDay方法返回0，返回-1天");
                return date.Date.AddDays(-1);
            }
            return val.ToTime();
        }
    }
}
