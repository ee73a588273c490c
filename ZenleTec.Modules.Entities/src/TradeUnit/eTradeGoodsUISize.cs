/*
 * UI size choice: Larger 0, Smalle 1.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum eTradeGoodsUISize
    {
        Larger,//大
        Smalle//小
    }
}
