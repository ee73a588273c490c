/*
 * Internal to this assembly; four flags numbered 0 to 3 by default.
 */
namespace BriviVik.Common.StockUnit
{
    internal enum StockUnitUIActionFlag
    {
        Recreate,
        Data,
        Status,
        Complete,
    }
}
