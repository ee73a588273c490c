/*
 * Handler signature taking a sender and ChartMouseUpEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void ChartMouseUpDelegate(object sender, ChartMouseUpEventArgs e);
}
