/*
 * Converts the native plot item type and the tactic scale mode into the chart library's mark
 * style, plot item type and scale mode. Each conversion is an extension method built on a single
 * switch. None of them throws on an unmatched value; each falls back to a default.
 */
using torsafen;
using SELREREX.TradeChart;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.KChart
{
    public static class ChartExtensions
    {
        /// <summary>
        /// Circle marks become up arrows and diamond marks become down arrows. Bars and every other
        /// type, triangle marks included, fall through to Cycle.
        /// </summary>
        public static MarkStyle ConvertToMarkStyle(this NativeTBPlotItemType plotItemType)
        {
            switch (plotItemType)
            {
                case NativeTBPlotItemType.tbPIT_MARK_CIRCLEMARK:
                    return MarkStyle.UpArrow;
                case NativeTBPlotItemType.tbPIT_MARK_DIAMONDMARK:
                    return MarkStyle.DownArrow;
                case NativeTBPlotItemType.PlotType_Bar:
                default:
                    return MarkStyle.Cycle;
            }
        }

        /// <summary>
        /// Seven native types map one-to-one to chart types of matching names. Any other value
        /// yields PlotType_UnKown rather than an exception, so callers have to test for it.
        /// </summary>
        public static EPlotItemType ConvertToPlotItemType(this NativeTBPlotItemType tbPloteItemType)
        {
            switch (tbPloteItemType)
            {
                case NativeTBPlotItemType.PlotType_Line:
                    return EPlotItemType.PlotType_Line;
                case NativeTBPlotItemType.tbPIT_MARK_CIRCLEMARK:
                    return EPlotItemType.ePIT_MARK_CIRCLEMARK;
                case NativeTBPlotItemType.tbPIT_MARK_TRIANGLEMARK:
                    return EPlotItemType.ePIT_MARK_TRIANGLEMARK;
                case NativeTBPlotItemType.tbPIT_VLine:
                    return EPlotItemType.VLine;
                case NativeTBPlotItemType.PlotType_Bar:
                    return EPlotItemType.PlotType_Bar;
                case NativeTBPlotItemType.tbPIT_VStick:
                    return EPlotItemType.VStick;
                case NativeTBPlotItemType.tbPIT_MARK_DIAMONDMARK:
                    return EPlotItemType.ePIT_MARK_DIAMONDMARK;
                default:
                    return EPlotItemType.PlotType_UnKown;
            }
        }

        /// <summary>
        /// Only LinearLog selects logarithmic scaling; Linear and any unlisted mode give Normal.
        /// </summary>
        public static EScaleMode ConvertToChartType(this ETacticScaleMode taticsScaleMode)
        {
            switch (taticsScaleMode)
            {
                case ETacticScaleMode.LinearLog:
                    return EScaleMode.Log;
                case ETacticScaleMode.Linear:
                default:
                    return EScaleMode.Normal;
            }
        }
    }
}
