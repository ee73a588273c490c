/*
 * Builds TooltipObject values for chart hover tooltips, with one path for K-line bars and one for
 * time-sharing ticks. Both paths use the shared static DateFormatString and a local weekday label
 * table indexed by DayOfWeek. The K-line path picks its time format from the bar period through
 * GetTimeFormatString and works out its own change figures. The tick path uses a fixed hour-minute
 * format and hands its change figures to CommonHelper with the center value type from the global
 * trade settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BriviVik.Common;
using static BriviVik.Common.SysGlobals;
using ZenleTec.Modules.Entities.KChart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using torsafen;
using CyvaNix.Common;
using DevExpress.Utils.VisualEffects;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.Common
{
    public class TradeChartHelper
    {
        //日期转化字符串
        public static string DateFormatString ="yyyy/MM/dd";
        //时间格式化字符串
        public static string TimeFormatString = "HH:mm:ss";
        /// <summary>
        /// 时间格式化字符串，每趟不一样
        /// </summary>
        /// <param name="tType"></param>
        /// <returns></returns>
        public static string GetTimeFormatString(NativeTimeType tType)
        {
            string timeFormat = "";
            // Each non-empty format starts with a space so it can follow the date text. Weekly,
            // monthly and any unlisted period return an empty string, so no time is shown.
            // Example: M5 gives " HH:mm", so a bar at 09:35 shows " 09:35".
            switch (tType)
            {
                // Tick-level bars keep milliseconds, e.g. " 09:35:12.250".
                case NativeTimeType.T1:
                    timeFormat = " HH:mm:ss.fff";
                    break;
                case NativeTimeType.S10:
                    timeFormat = " HH:mm:ss";
                    break;
                case NativeTimeType.M1:
                case NativeTimeType.M5:
                case NativeTimeType.M15:
                case NativeTimeType.M30:
                case NativeTimeType.H1:
                case NativeTimeType.D1:
                    timeFormat = " HH:mm";
                    break;
                case NativeTimeType.W1:
                case NativeTimeType.MON1:
                default:
                    timeFormat = "";
                    break;
            }
            return timeFormat;
        }
        /// <summary>
        /// 获取生成提示框所需要的参数
        /// </summary>
        /// <param name="kline">K线实体</param>
        /// <param name="prevPrice">前一个价格</param>
        /// <returns></returns>
        public static TooltipObject GetTooltipObject(NativeCodeID codeId, NativeTimeType tType, KLineDataModel kline,double prevPrice,List<IndexTooltip> indexTooltipList)
        {
            // Indexed by (int)DayOfWeek, where Sunday is 0. A Wednesday therefore uses index 3.
            string[] weeks = { "日", "一", "二", "三", "四", "五", "六" };
            TooltipObject tooltip = new TooltipObject();
            var t = TradeChartHelper.GetTimeFormatString(tType);
            // kline.time is cast to long and converted as a millisecond timestamp. X keeps the
            // unconverted value.
            DateTime dt = ClientUtils.LongDateToDateTimeWithMS((long)kline.time);
            tooltip.Time = dt;
            tooltip.X = kline.time;
            tooltip.CodeID = codeId;
            // When DateFormatString is non-empty, DateInfo is the formatted date followed by the
            // weekday label in square brackets. Setting the static format to empty suppresses the
            // date in both tooltip builders.
            tooltip.DateInfo = !string.IsNullOrEmpty(DateFormatString)
                ? string.Format("{0}[{1}]", dt.ToString(DateFormatString), weeks[(int)dt.DayOfWeek]) : string.Empty;
            // TimeInfo is empty for weekly and monthly bars because GetTimeFormatString returns ""
            // for them.
            tooltip.TimeInfo = !string.IsNullOrEmpty(t) ? dt.ToString(t) : string.Empty;
            tooltip.Open = kline.open;
            tooltip.High = kline.high;
            tooltip.Low = kline.low;
            tooltip.Close = kline.close;
            tooltip.Volume = kline.vol;
            // For stock contracts the OpenInt slot carries turnover; for other contracts it
            // carries open interest.
            tooltip.OpenInt = codeId.IsStockContract() ? kline.turnOver : kline.openint;
            tooltip.IndexTooltipList = indexTooltipList;
            tooltip.IsKline = true;
            decimal d;
            d = 0;
            decimal d1;
            d1 = 0;
            // The absolute and relative change go through double text and decimal.TryParse. A
            // failed parse leaves the value at 0. Example: close 105 and prevPrice 100 give 5 and
            // 0.05 (a ratio, not a percent). When prevPrice is 0, the division yields infinity or
            // NaN, which does not parse, so FluctuationSpread stays 0.
            decimal.TryParse((kline.close - prevPrice).ToString(), out d);
            decimal.TryParse(((kline.close - prevPrice) / prevPrice).ToString(), out d1);
            tooltip.Fluctuation = d;
            tooltip.FluctuationSpread = d1;
            return tooltip;
        }
        /// <summary>
        /// 获取提示框的数据
        /// </summary>
        /// <param name="timeSale"></param>
        /// <param name="centerPrice"></param>
        /// <returns></returns>
        public static TooltipObject GetTimeSharingTooltipObject(NativeCodeID codeID,NativeTimeSale timeSale, double centerPrice)
        {
            // Same weekday table as the K-line tooltip, where index 0 is Sunday.
            string[] weeks = { "日", "一", "二", "三", "四", "五", "六" };
            TooltipObject tooltip = new TooltipObject();
            // The format is fixed for ticks and does not depend on any bar period.
            string timeFormat = "HH: mm";
            tooltip.CodeID = codeID;
            // timeSale.time is a Unix millisecond timestamp converted through NormalCommon.
            tooltip.Time = NormalCommon.UnixMillTimeToDateTime(timeSale.time);
            tooltip.DateInfo = !string.IsNullOrEmpty(DateFormatString)
                ? string.Format("{0}[{1}]", tooltip.Time.ToString(DateFormatString), weeks[(int)tooltip.Time.DayOfWeek]) : string.Empty;
            tooltip.TimeInfo = !string.IsNullOrEmpty(timeFormat) ? tooltip.Time.ToString(timeFormat) : string.Empty;
            tooltip.Volume = timeSale.volume;
            // Same turnover-versus-open-interest choice as for K-line bars.
            tooltip.OpenInt = tooltip.CodeID.IsStockContract() ? timeSale.turnOver : timeSale.openInt;
            tooltip.Price = timeSale.price;
            tooltip.AvgPrice = timeSale.avgPrice;
            // Marks a tick tooltip. Open, High, Low and Close are left unset here, and Price and
            // AvgPrice are filled instead.
            tooltip.IsKline = false;
            // The same centerPrice fills all three reference-price arguments. The CenterValueType
            // from the global trade settings is passed through unchanged.
            tooltip.Fluctuation = CommonHelper.GetFluction(codeID, timeSale.price, centerPrice, centerPrice, centerPrice,
                GlSysSettings.SysTradeSettings.CenterValueType);
            tooltip.FluctuationSpread = CommonHelper.GetFluctionSpread(codeID, timeSale.price, centerPrice, centerPrice, centerPrice,
                GlSysSettings.SysTradeSettings.CenterValueType);
            return tooltip;
        }
    }
}
