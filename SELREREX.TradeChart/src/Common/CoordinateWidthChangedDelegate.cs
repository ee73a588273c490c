/*
 * Declares CoordinateWidthChangedDelete, a void handler taking a sender and
 * CoordinateWidthChangedEventArgs.
 */
namespace SELREREX.TradeChart.Common
{
   public delegate void CoordinateWidthChangedDelete(object sender, CoordinateWidthChangedEventArgs e);
}
