/*
 * Four button directions with explicit values zero through three.
 */
namespace SELREREX.TradeChart.Common
{
    public enum EButtonDirect
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }
}
