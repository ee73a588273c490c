/*
 * Kinds of input control, with an extension that turns a type name into one of them.
 */
using System;

namespace BriviVik.Modules.Entities
{
    public enum PlotControlType
    {
        Unknown,
        Button,
        CombBox,
        Input,
        Numinput,
        Radio,
        Date,
        Time
    }

    public static class PlotControlTypeExtensions
    {
        /// <summary>
        /// 策略输出的控件类型名(toolbar_ctl_type，不分大小写)转为控件类型；认不出的为Unknown
        /// </summary>
        public static PlotControlType ConvertToPlotCtronlType(this string value)
        {
            PlotControlType result;
            // Numeric strings parse too: "3" becomes Input, while "42" parses but fails IsDefined
            // and becomes Unknown, as does null.
            return Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(PlotControlType), result) ? result : PlotControlType.Unknown;
        }
    }
}
