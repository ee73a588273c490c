/*
 * Trade size basis: fixed contract count 0, share of capital 1, or fixed capital 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EVolType
    {
        [EnumDescription("固定合约数")]
        TRADE_VOLUMN_TYPE_VOL = 0,
        [EnumDescription("资金比例")]
        TRADE_VOLUMN_TYPE_RATE = 1,
        [EnumDescription("固定资金")]
        TRADE_VOLUMN_TYPE_CAPITAL = 2
    }
}
