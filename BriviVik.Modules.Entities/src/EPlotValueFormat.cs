/*
 * Numeric display formats with descriptions. N0 to N4 mean zero to four decimals, so each value is
 * one above its decimal count (N2 is 3). NString uses ten-thousand and hundred-million units.
 */
using System.ComponentModel;
using System.Resources;

namespace BriviVik.Modules.Entities
{
    public enum EPlotValueFormat
    {
        [Description("无")]
        EPlotValueFormat_None = 0,
        [Description("整数")]
        EPlotValueFormat_N0,
        [Description("一位小数")]
        EPlotValueFormat_N1,
        [Description("二位小数")]
        EPlotValueFormat_N2,
        [Description("三位小数")]
        EPlotValueFormat_N3,
        [Description("四位小数")]
        EPlotValueFormat_N4,
        [Description("万/亿")]
        EPlotValueFormat_NString,
    }
}
