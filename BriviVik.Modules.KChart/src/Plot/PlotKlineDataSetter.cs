/*
 * Writes candlestick bars into the chart as four value series, one each for open, close, high and
 * low. Each point is placed at the bar's dateTime.
 */
using System.Collections.Generic;

using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

using torsafen;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// kline数据设置器
    /// </summary>
    public class PlotKlineDataSetter: PlotDataSetter
    {
        public PlotKlineDataSetter(TradeChart tradeChart): base(tradeChart)
        {
        }

        public override void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet)
        {
            List<NativeBar> navBarData = plotItem.NavBar1Data;
            // With no bar list, nothing is written.
            if (navBarData == null) {
                return;
            }

            // Series names join the shape name, the field and the layer id, so shape "K" on layer
            // 2 gives "KOPEN2" and different layers write to different series.
            string open = shapeName + "OPEN" + plotItem.LayerId;
            string close = shapeName + "CLOSE" + plotItem.LayerId;
            string high = shapeName + "HIGH" + plotItem.LayerId;
            string low = shapeName + "LOW" + plotItem.LayerId;
        
            for (int i = 0; i < navBarData.Count; i++) {
                NativeBar navBar = navBarData[i];

                tradeChart.SetValue(open, navBar.open, (double)navBar.dateTime);
                tradeChart.SetValue(close, navBar.close, (double)navBar.dateTime);
                tradeChart.SetValue(high, navBar.high, (double)navBar.dateTime);
                tradeChart.SetValue(low, navBar.low, (double)navBar.dateTime);
            }
        }
    }
}
