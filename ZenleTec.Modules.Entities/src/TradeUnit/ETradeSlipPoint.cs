/*
 * Slippage basis: currency per lot (0) or ticks per lot (1).
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //滑点冲抵计费方式
    public enum ETradeSlipPoint
    {
        [EnumDescription("元/手")]
        AccountByNum =0,
        [EnumDescription("跳/手")]
        PointByNum =1
    }
}
