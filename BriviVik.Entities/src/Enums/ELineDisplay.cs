/*
 * Two line display modes, with Interval as the zero default.
 */
namespace BriviVik.Entities.Enums
{
    public enum ELineDisplay
    {
        Interval=0,
        Series=1
    }
}
