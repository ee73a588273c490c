/*
 * Two task modes for a stock unit, numbered 0 and 1 by default.
 */
namespace BriviVik.Common.StockUnit
{
    public enum EStockUnitTaskMode
    {
        SyncData,
        Execute,
    }
}
