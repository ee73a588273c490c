/*
 * Signature for custom cell drawing; it takes the same arguments as the cell style handler.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellStyleEventArgs e);
}
