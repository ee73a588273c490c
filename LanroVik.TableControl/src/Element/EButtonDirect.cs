/*
 * Arrow directions; the vertical scroll bar gives its buttons Up and Down.
 */
namespace LanroVik.TableControl.Element
{
    public enum EButtonDirect : int
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }
}
