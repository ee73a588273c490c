/*
 * Writes line or bar data point by point: each DX value is the x position, and the matching DY
 * value goes into the shape's own series. When the InitShapeRet names extra color, style or
 * locator series, the same x also gets a value in each of them.
 */
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

using torsafen;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 曲线，柱线 数据设置
    /// </summary>
    public class PlotLineOrBarDataSetter : PlotDataSetter
    {
        public PlotLineOrBarDataSetter(TradeChart tradeChart) : base(tradeChart)
        {
        }

        public override void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet)
        {
            if (plotItem.DX == null) {
                return;
            }

            for (int i = 0; i < plotItem.DX.Count; i++) {
                double x = plotItem.DX[i];
                // DY may be shorter than DX, and the missing points become NaN; with 3 DX values
                // and 2 DY values, the third point is NaN.
                double y = ((i < plotItem.DY.Count) ? plotItem.DY[i] : double.NaN);
                tradeChart.SetValue(shapeName, y, x);

                if (initShapeRet != null && !string.IsNullOrEmpty(initShapeRet.ColorFlag)) {
                    // Stays null unless the item's style has a color, which is then written as its
                    // ARGB int.
                    int? color = null;
                    if (plotItem.PlotItemStyle != null) {
                        if (plotItem.PlotItemStyle.Color != null) {
                            color = plotItem.PlotItemStyle.Color.Value.ToArgb();
                        }
                    }
                    tradeChart.SetValue(initShapeRet.ColorFlag, color, x);
                }

                if (initShapeRet != null && !string.IsNullOrEmpty(initShapeRet.StyleFlag)) {
                    // Style is written as 0 when the item has no style value.
                    int style = 0;
                    if (plotItem.PlotItemStyle != null) {
                        if (plotItem.PlotItemStyle.Style != null) {
                            style = (int)plotItem.PlotItemStyle.Style.Value;
                        }
                    }
                    tradeChart.SetValue(initShapeRet.StyleFlag, style, x);
                }

                if (initShapeRet != null && !string.IsNullOrEmpty(initShapeRet.LocatorFlag)) {
                    double loctaor = (i < plotItem.Locator.Count ? plotItem.Locator[i] : double.NaN);
                    tradeChart.SetValue(initShapeRet.LocatorFlag, loctaor, x);
                }
            }
        }
    }
}
