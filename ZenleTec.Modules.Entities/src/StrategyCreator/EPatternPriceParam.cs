/*
 * Price fields a pattern can read, pLastPrice 0 through pPreClosePrice 6.
 */
namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public enum EPatternPriceParam
    {
        pLastPrice,
        pAskPrice,
        pBidPrice,
        pOpenPrice,
        pHighPrice,
        pLowPrice,
        pPreClosePrice,
    }
}
