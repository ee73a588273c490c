/*
 * Signature for events that carry row changed arguments.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void RowChangedHandler(object sender, RowChangedEventArgs e);   
}
