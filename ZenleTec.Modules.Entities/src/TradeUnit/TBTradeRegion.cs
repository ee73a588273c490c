/*
 * Trade data region: Real 0, History 1, Local 2.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum TBTradeRegion
    {
        Real,
        History,
        Local
    }
}
