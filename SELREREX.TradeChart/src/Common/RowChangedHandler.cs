/*
 * Handler signature taking a sender and RowChangedEventArgs; returns nothing.
 */
namespace SELREREX.TradeChart.Common
{
   public delegate void RowChangedHandler(object sender,RowChangedEventArgs e);
}
