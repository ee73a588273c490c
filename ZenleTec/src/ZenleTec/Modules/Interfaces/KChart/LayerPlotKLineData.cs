/*
 * Pairs a layer index with a list of kline models; LayerStrategyPlotKLineData creates one per key.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.KChart;

namespace ZenleTec.Modules.Interfaces.KChart
{
    public class LayerPlotKLineData
    {
        public long LayerIndex { get; set; }
        public List<KLineDataModel> KLineList { get; set; }
    }
}
