/*
 * Sort direction: None 0, Ascending 1, Descending 2.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum TBSortOrder
    {
        None = 0,
        Ascending,
        Descending
    }
}
