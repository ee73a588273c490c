/*
 * Holds per-layer commentary for one named strategy, creating a layer's container on first
 * request.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class StrategyCommentary
    {
        public StrategyCommentary(string strategyName)
        {
            StrategyName = strategyName;
            LayerCommentaryList = new List<LayerCommentary>(KChartAtrribute.LayerLimit);
        }

        /// <summary>
        /// Lookup by layer index; LayerLimit sets only the starting capacity, not a cap on layers.
        /// </summary>
        Dictionary<long, LayerCommentary> layerCommentaryDic = new Dictionary<long, LayerCommentary>(KChartAtrribute.LayerLimit);

        public string StrategyName { get; private set; }
        public List<LayerCommentary> LayerCommentaryList { get; private set; }

        /// <summary>
        /// Returns the existing container or creates one, registering it in both the dictionary and
        /// the list, which keeps layers in first-request order.
        /// </summary>
        public LayerCommentary SureLayerCommentary(long layerIndex)
        {
            if (layerCommentaryDic.ContainsKey(layerIndex))
            {
                return layerCommentaryDic[layerIndex];
            }

            var layerPlot = new LayerCommentary(layerIndex);
            layerCommentaryDic.Add(layerIndex, layerPlot);
            LayerCommentaryList.Add(layerPlot);

            return layerPlot;
        }
    }
}
