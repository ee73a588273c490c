/*
 * Handler signature taking a sender and ChartDivSelectionChangedEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void ChartDivSelectionChangedDelegate(object sender, ChartDivSelectionChangedEventArgs e);
}
