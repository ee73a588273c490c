/*
 * Names four directions with explicit values, left 0 through down 3.
 */
namespace LanroVik
{
    public enum EDirection
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3
    }
}
