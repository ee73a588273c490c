/*
 * Coordinate override kind; Value is zero, so it is the default.
 */
namespace BriviVik.Entities.Enums
{
    public enum OverriedCoordinateType
    {
        Value,
        Percent
    }
}
