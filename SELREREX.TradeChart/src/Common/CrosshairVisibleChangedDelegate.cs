/*
 * Handler signature taking a sender and CrosshairVisibleChangedEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void CrosshairVisibleChangedDelegate(object sender, CrosshairVisibleChangedEventArgs e);
}
