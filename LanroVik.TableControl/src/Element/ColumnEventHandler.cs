/*
 * Signature for events that carry column event arguments.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

}
