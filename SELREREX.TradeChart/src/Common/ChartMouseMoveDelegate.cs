/*
 * Handler signature taking a sender and ChartMouseMoveEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void ChartMouseMoveDelegate(object sender, ChartMouseMoveEventArgs e);
}
