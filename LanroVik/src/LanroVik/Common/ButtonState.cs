/*
 * Lists a button's three visual states: normal, hover and pressed by mouse.
 */
namespace LanroVik.Common
{
    public enum ButtonState
    {
        Normal,
        Hover,
        Pressed
    }
}
