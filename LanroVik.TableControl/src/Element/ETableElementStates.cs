/*
 * Element states as distinct single-bit values, so several can be combined with bitwise OR; None
 * is zero.
 */
namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Represents element states.
    /// </summary>	
    public enum ETableElementStates
    {
        None = 0,
        Displayed = 0x01,
        Frozen = 0x02,
        ReadOnly = 0x04,
        Resizable = 0x08,
        ResizableSet = 0x10,
        Selected = 0x20,
        Visible = 0x40
    }

}
