/*
 * Declares the calls that carry chart data to the drawing graphs: bar lists go to a CKLineGraph,
 * plot, commentary, print and plot-kline payloads go to a CIndicatorGraph, and signals arrive as a
 * layer. History and market refreshes both take a List<KLineDataModel>. Each graph kind has its
 * own update calls and its own ClearData overload.
 */
using System.Collections.Generic;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.TradeUnit;
using System.Drawing;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Interfaces.KChart;
using System;

namespace BriviVik.Modules.KChart.Interface
{
    public interface IKLineChart
    {
        void ChangeGraph(CKLineGraph klineGraph);

        void UpdateHistoryDataToGraph(CKLineGraph klineGraph, List<KLineDataModel> klineDatas);

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="klineGraph"></param>
        /// <param name="klineDatas"></param>
        void UpdateMarketDataToGraph(CKLineGraph klineGraph, List<KLineDataModel> klineDatas);

        /// <summary>
        /// 清掉数据
        /// </summary>
        /// <param name="klineGraph"></param>
        void ClearData(CKLineGraph klineGraph);

        /// <summary>
        /// 更新指标数据
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyPlot"></param>
        void UpdateIndicator(CIndicatorGraph cIndicatorGraph, StrategyPlot strategyPlot);

        void UpdateTBIndicator(CIndicatorGraph cIndicatorGraph, StrategyTBPlot strategyTBPlot);
        void UpdateCommentary(CIndicatorGraph cIndicatorGraph, StrategyCommentary strategyCommentary);
        void UpdatePrint(CIndicatorGraph cIndicatorGraph, BarPrint strategyPrint);
        /// <summary>
        /// List form of UpdatePrint, taking many prints in one call.
        /// </summary>
        void BatchUpdatePrint(CIndicatorGraph cIndicatorGraph, List<BarPrint> strategyPrint);

        /// <summary>
        /// The ClearData overloads are picked at compile time by the static type of the graph
        /// passed.
        /// </summary>
        void ClearData(CIndicatorGraph cIndicatorGraph);
        /// <summary>
        /// Takes no graph argument, unlike the other update calls.
        /// </summary>
        void UpdateSignalToGraph(LayerTradeSignal layerSignals);
        void ClearData(CSignalGraph signalGraph);

        /// <summary>
        /// Sets the line type and four colors together in one call.
        /// </summary>
        void SetStyle(CKLineGraph klineGraph, EKLineType klinestyle, Color upcolor, Color downcolor, Color udcolor, Color ddcolor);

        void UpdatePlotKLine(CIndicatorGraph cIndicatorGraph, List<LayerPlotKLineData> layerPlotKLines);

        DateTime GetDateTime(int barIndex);

        void GangeLocateKLine(ConsoleItem ci);
    }
}
