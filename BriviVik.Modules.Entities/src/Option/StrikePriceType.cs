/*
 * Marks a strike row as MinOfGreater, MaxOfLess or Normal; TShapeTickEntity starts each row at
 * Normal.
 */
namespace BriviVik.Modules.Entities.Option
{
    public enum StrikePriceType
    {
        MinOfGreater = 0,
        MaxOfLess = 1,
        Normal = 2
    }
}
