/*
 * Handler signature taking a sender and ChartDivMouseEnterEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void ChartDivMouseEnterDelegate(object sender, ChartDivMouseEnterEventArgs e);
}
