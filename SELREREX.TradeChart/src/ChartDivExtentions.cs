/*
 * Counts the plots in a ChartDiv's PlotList whose LineType equals the given EPlotType, offered as
 * an extension method.
 */
using System.Linq;

namespace SELREREX.TradeChart
{
    public static class ChartDivExtentions
    {
        /// <summary>
        /// 获取指定类型有效指标的数量
        /// </summary>
        /// <param name="chartDiv"></param>
        /// <param name="plotType"></param>
        /// <returns></returns>
        public static int GetPlotCount(this ChartDiv chartDiv, EPlotType plotType)
        {
            // Walks the whole list on every call and returns zero when no plot matches.
            return chartDiv.PlotList.Where(x => x.LineType == plotType).Count();
        }
    }
}
