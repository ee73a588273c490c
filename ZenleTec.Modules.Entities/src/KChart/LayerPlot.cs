/*
 * Holds the BarPlot entries for one layer index, fixed at construction, in a list that starts
 * empty.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class LayerPlot
    {
        public LayerPlot(long layerIndex)
        {
            LayerIndex = layerIndex;
            BarPlotList = new List<BarPlot>();
        }

        public long LayerIndex { get; private set; }
        public List<BarPlot> BarPlotList { get; private set; }
    }
}
