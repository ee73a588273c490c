/*
 * Names four tab strip styles, beveled or rectangular, vertical or horizontal, valued 0–3.
 */
namespace LanroVik
{
    public enum TabStripStyle
    {
        VerticalBevelAngle = 0,
        HorizontalBevelAngle = 1,
        VerticalRectangle = 2,
        HorizontalRectangle = 3
    }
}
