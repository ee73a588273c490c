/*
 * Signature for events that carry row cell style arguments.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

}
