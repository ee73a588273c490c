/*
 * Event data telling whether the chart zoom state is maximized.
 */
namespace SELREREX.TradeChart.Common
{
    public class TradeChartZoomChangedEventArgs
    {
        public bool IsMaximize { get; set; }
    }
}
