/*
 * Table element states whose values are distinct single bits, so they combine bitwise; None is
 * zero.
 */
namespace SELREREX.TradeChart.Common
{
    public enum ETableElementStates
    {
        None = 0x0000,
        Displayed = 0x0001,
        Frozen = 0x0002,
        ReadOnly = 0x0004,
        Resizable = 0x0008,
        ResizableSet = 0x0010,
        Selected = 0x0020,
        Visible = 0x0040,
    }
}
