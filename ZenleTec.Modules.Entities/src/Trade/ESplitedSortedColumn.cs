/*
 * Sortable columns of the split-order list, from SubIndex at 0 through Note at 12 by position.
 */
namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 拆单的列枚举
    /// </summary>
    public enum ESplitedSortedColumn
    {
        SubIndex = 0,
        ContractID,
        RunState,
        OrderNum,
        OrderPrice,
        OrderTime,
        TradedNum,
        TradedPrice,
        CanceledNum,
        CancelTime,
        SlidedPrice,
        EntryOrExit,
        Note
    }
}
