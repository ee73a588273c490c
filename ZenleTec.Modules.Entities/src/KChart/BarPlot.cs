/*
 * Holds one bar's deal time with its plot items keyed by string, storing the dictionary it is
 * given rather than a copy.
 */
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Modules.Entities.KChart
{
    public class BarPlot
    {
        public BarPlot(double dealTime, Dictionary<string, NativePlotItem> plotItems)
        {
            DealTime = dealTime;
            PlotItems = plotItems;
        }

        public double DealTime { get; private set; }
        public Dictionary<string, NativePlotItem> PlotItems { get; private set; }
    }
}
