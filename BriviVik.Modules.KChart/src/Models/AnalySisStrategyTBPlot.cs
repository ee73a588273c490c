/*
 * Holds a list of wrapped plot items; the constructor starts it empty, so callers can add to it
 * without a null check.
 */
using System.Collections.Generic;
using BriviVik.Modules.KChart.Plot;

namespace BriviVik.Modules.KChart.Models
{
    public class AnalySisStrategyTBPlot
    {
        public List<WrapTBPlotItem> PlotItemList { get; set; }

        public AnalySisStrategyTBPlot()
        {
            PlotItemList = new List<WrapTBPlotItem>();
        }
     
    }
}
