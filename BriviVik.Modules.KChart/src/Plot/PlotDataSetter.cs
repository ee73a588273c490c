/*
 * Base class for the setters that write one plot item's data into the shared TradeChart under a
 * given shape name; subclasses implement SetPlotData, and the chart is fixed at construction.
 */
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

using torsafen;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 绘图数据设置
    /// </summary>
    public abstract class PlotDataSetter : IPlotDataSetter
    {
        /// <summary>
        /// k线图
        /// </summary>
        protected TradeChart tradeChart;

        public abstract void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet);

        public PlotDataSetter(TradeChart tradeChart)
        {
            this.tradeChart = tradeChart;
        }
    }
}
