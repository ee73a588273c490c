/*
 * Sortable columns of the order list, from Index at 0 numbered by position up to Comments at 14.
 */
namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 委托单的列枚举
    /// </summary>
    public enum EOriginalSortedColumn
    {
        Index = 0,
        Account,
        Goods,
        BuySell,
        EntryExit,
        Status,
        Speed,
        Amount,
        FinAmount,
        FinRate,
        AvgPrice,
        OrderPrice,
        StartTime,
        RunInfos,
        Comments
    }
}
