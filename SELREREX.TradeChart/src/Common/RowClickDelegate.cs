/*
 * Declares RowDoduleClickHandler, a void handler taking a sender and RowClickEventArgs.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void RowDoduleClickHandler(object sender,RowClickEventArgs e);
}
