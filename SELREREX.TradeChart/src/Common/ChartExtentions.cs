/*
 * Two extension helpers: one counts a ChartDiv's plots of a given type, the other reuses or
 * creates the args object passed to button painting.
 */
namespace SELREREX.TradeChart.Common
{
    using System;
    using System.Drawing;
    using System.Linq;

    public static class ChartExtentions
    {
        public static int GetPlotCount(this ChartDiv chartDiv, EPlotType plotType)
        {
            return chartDiv.PlotList.Where(x => x.LineType == plotType).Count();
        }

        public static TableButtonPaintEventArgs GetChartButtonPaintEventArgs(this TableButtonPaintEventArgs e, Graphics g)
        {
            // A null args object is replaced by a fresh one. Otherwise the same instance comes
            // back with only its Graphics swapped, so one object can be reused across paints.
            if (e == null)
            {
                return new TableButtonPaintEventArgs(g);
            }

            e.Graphics = g;
            return e;
        }
    }
}
