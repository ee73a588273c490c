/*
 * Holds per-layer plots for one named strategy, creating a layer's container on first request.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class StrategyPlot
    {
        public StrategyPlot(string strategyName)
        {
            StrategyName = strategyName;
            LayerPlotList = new List<LayerPlot>(KChartAtrribute.LayerLimit);
        }

        /// <summary>
        /// Lookup by layer index; LayerLimit is a starting capacity only.
        /// </summary>
        Dictionary<long, LayerPlot> layerPlotDic = new Dictionary<long, LayerPlot>(KChartAtrribute.LayerLimit);

        public string StrategyName { get; private set; }
        public List<LayerPlot> LayerPlotList { get; private set; }

        /// <summary>
        /// Get-or-create: a new layer goes into both the dictionary and LayerPlotList, so the list
        /// stays in first-request order.
        /// </summary>
        public LayerPlot SureLayerPlot(long layerIndex)
        {
            if (layerPlotDic.ContainsKey(layerIndex))
            {
                return layerPlotDic[layerIndex];
            }

            var layerPlot = new LayerPlot(layerIndex);
            layerPlotDic.Add(layerIndex, layerPlot);
            LayerPlotList.Add(layerPlot);

            return layerPlot;
        }
    }
}
