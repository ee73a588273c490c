/*
 * Order confirm side: buy 0, sell 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EOrderConfirmSideFlag
    {
        [EnumDescription("买")]
        Buy = 0,
        [EnumDescription("卖")]
        Sell
    }
}
