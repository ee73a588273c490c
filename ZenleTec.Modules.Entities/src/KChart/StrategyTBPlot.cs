using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// 策略内部绘图描述
    /// </summary>
    public class StrategyTBPlot
    {
        Dictionary<long, long> layerIndexDic = new Dictionary<long, long>();

        public StrategyTBPlot(string strategyName)
        {
            StrategyName = strategyName;
            // Starts with no plot items; lists are added per plot name.
            PlotItems = new Dictionary<string, List<NativeTBPlotItem>>();
        }

        /// <summary>
        /// 绘图序号
        /// </summary>
        public ulong Seq { get; set; }

        /// <summary>
        /// 层次序号
        /// </summary>
        public long LayerIndex { get; set; }

        /// <summary>
        /// 策略名称
        /// </summary>
        public string StrategyName { get; private set; }

        /// <summary>
        /// 绘图项
        /// key:为绘图名字，与策略一致
        /// </summary>
        public Dictionary<string, List<NativeTBPlotItem>> PlotItems { get; private set; }
    }


    /// <summary>
    /// 层级信号闪动
    /// </summary>
    public class LayerSignalBlink
    {
        /// <summary>
        /// 层次序号
        /// </summary>
        public long LayerIndex { get; set; }

        /// <summary>
        /// 生成时间
        /// </summary>
        public long GeneratedTime { get; set; }
    }

    /// <summary>
    /// TradeUnit信号闪动
    /// </summary>
    public class TradeUnitSignalBlink : LayerSignalBlink
    {
        /// <summary>
        /// 交易单元编号
        /// </summary>
        public int TradeUnitID { get; set; }
    }
}
