/*
 * Groups named plot items of one strategy for a layer and time.
 */
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Modules.Interfaces.KChart
{
    public class CStrategyPlotItem
    {

        public CStrategyPlotItem()
        {
            this.StrategyName = string.Empty;
            // DealTime starts at -1 rather than 0, and the name and dictionary are non-null right
            // after construction.
            this.DealTime = -1;
            this.PlotItems = new Dictionary<string, NativePlotItem>();
        }

        public string StrategyName { get; set; }
        public long LayerIndex { get; set; }
        public long DealTime { get; set; }

        public Dictionary<string, NativePlotItem> PlotItems { get; set; }
    }
}
