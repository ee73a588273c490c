/*
 * Signature for events that format a cell's display text.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void CellFormattingDisplayTextEventHandler(object sender, CellFormattingDisplayTextEventArgs e);

}
