/*
 * Price type codes for algorithm orders. Members are declared out of numeric order, so the
 * explicit code, not the position, gives the value: opposite 0, latest 1, bid/ask 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //AlgoOrderPriceType
    //委托价格类型：1=最新价（对T0算法单，相当于Contract2.LastPrice）,
    //              2=买卖价（买开/卖平按照买一(AskPriceSold)提交，卖开/买平按照卖一(BidPriceBuy)提交，
    //              相当于Contract2.BidPriceBuy和Contract2.AskPriceSold）,
    //              0=对手价（先检查order.orderprice是否大于0,大于0按照order.orderprice提交，
    //              小于0相当于OrderPriceType= 2，买卖价,其他情况都按照Dictionary.ini中配置的对手价滑点冲抵设置（不支持成本滑点冲抵）

    public enum EAlgoOrderPriceType
    {
        [EnumDescription("对手价")]
        ORDER_PRICE_OPP = 0,
        [EnumDescription("买卖价")]
        ORDER_PRICE_BUYSELL = 2,
        [EnumDescription("最新价")]
        ORDER_PRICE_LATEST = 1,
    }
}
