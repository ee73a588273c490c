/*
 * Fee basis: currency per lot 0, ticks per lot 1, or parts per ten thousand of turnover 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //滑点手续费计费方式
    public enum ETradeServiceCharge
    {
        [EnumDescription("元/手")]
        AccountByNum=0,
        [EnumDescription("跳/手")]
        PointByNum=1,
        [EnumDescription("成交金额万分比")]
        PercentOfTotalAccount=2
    }

}
