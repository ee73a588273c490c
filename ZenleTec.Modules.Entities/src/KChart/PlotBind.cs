/*
 * Stores plot output grouped by strategy, then by layer index, then by bar. StrategyPlotDs keeps a
 * dictionary and a list of LayerPlotDs for the same layers. SureLayerPlot returns the existing
 * layer for an index, or creates one and registers it in both, so the list keeps first-request
 * order. Each LayerPlotDs collects BarPlotDs entries, and each of those pairs a millisecond deal
 * time with an array of NativeTBPlotData. LayerPrint is a similar layer-indexed container of
 * BarPrint items.
 */
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Modules.Entities.KChart
{
    public class BarPlotDs
    {
        /// <summary>
        /// The array reference is stored as passed, so later changes the caller makes to its
        /// elements show through PlotDataSeries.
        /// </summary>
        public BarPlotDs(double dealTime, NativeTBPlotData[] plotDataSeries)
        {
            this.DealTime = dealTime;
            this.PlotDataSeries = plotDataSeries;
        }

        /// <summary>
        /// 毫秒数
        /// </summary>
        public double DealTime { get; private set; }

        public NativeTBPlotData[] PlotDataSeries { get; private set; }
    }

    /// <summary>
    /// 打印线
    /// </summary>
    public class LayerPrint
    {
        public LayerPrint(long layerIndex)
        {
            LayerIndex = layerIndex;
            BarPrintList = new List<BarPrint>();
        }

        /// <summary>
        /// 层索引
        /// </summary>
        public long LayerIndex { get; private set; }
        public List<BarPrint> BarPrintList { get; private set; }
    }

    /// <summary>
    /// 输出图形
    /// </summary>
    public class LayerPlotDs
    {
        public LayerPlotDs(long layerIndex)
        {
            LayerIndex = layerIndex;
            BarPlotDsList = new List<BarPlotDs>();
        }
        /// <summary>
        /// 层索引
        /// </summary>
        public long LayerIndex { get; private set; }
        public List<BarPlotDs> BarPlotDsList { get; private set; }
    }

    public class StrategyPlotDs
    {
        /// <summary>
        /// Gives fast lookup by layer index. LayerLimit only sets the initial capacity here and in
        /// the list, so more layers can still be added.
        /// </summary>
        private Dictionary<long, LayerPlotDs> layerPlotDic = new Dictionary<long, LayerPlotDs>(KChartAtrribute.LayerLimit);
        public StrategyPlotDs(string strategyName)
        {
            StrategyName = strategyName;
            LayerPlotDsList = new List<LayerPlotDs>(KChartAtrribute.LayerLimit);
        }
        /// <summary>
        /// 当前获取的策略名
        /// </summary>
        public string StrategyName { get; private set; }
        public List<LayerPlotDs> LayerPlotDsList { get; private set; }
        /// <summary>
        /// Lookup or create: calling with 3 twice returns the same LayerPlotDs both times and
        /// appends it to LayerPlotDsList only on the first call.
        /// </summary>
        public LayerPlotDs SureLayerPlot(long layerIndex)
        {
            if (layerPlotDic.ContainsKey(layerIndex))
            {
                return layerPlotDic[layerIndex];
            }
            LayerPlotDs data = new LayerPlotDs(layerIndex);
            // The dictionary and the list must be updated together; adding to only one would let
            // them disagree on which layers exist.
            layerPlotDic.Add(layerIndex, data);
            LayerPlotDsList.Add(data);
            return data;
        }
    }
}
