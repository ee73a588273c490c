/*
 * Handler signature taking a sender and CrosshairIndexChangedEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void CrosshairIndexChangedDelegate(object sender, CrosshairIndexChangedEventArgs e);
}
