/*
 * Lets a plotting module take a plot item's data for a named shape.
 */
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 处理需要相应的类型的模块绘图插件请实现本接口
    /// </summary>
    public interface IPlotDataSetter
    {
        void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet);
    }
}
