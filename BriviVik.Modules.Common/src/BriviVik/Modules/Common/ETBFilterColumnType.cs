/*
 * Filter column kinds String, Numberic and Date, numbered 0, 1 and 2.
 */
namespace BriviVik.Modules.Common
{
    public enum ETBFilterColumnType
    {
        String = 0,
        Numberic,
        Date,
    }
}
