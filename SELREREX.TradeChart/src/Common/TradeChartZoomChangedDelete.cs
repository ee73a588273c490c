/*
 * Handler signature taking a sender and TradeChartZoomChangedEventArgs; returns nothing.
 */
using System.Windows.Forms;
namespace SELREREX.TradeChart.Common
{
    public delegate void TradeChartZoomChangedDelete(object sender, TradeChartZoomChangedEventArgs e);
}
