/*
 * Order price modes with gaps in their codes; Default is an alias for None, so both are 0 and
 * compare equal.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EOrderMode
    {
        [EnumDescription("未启用偏移")]
        None = 0,
        [EnumDescription("对手价")]
        ORDER_PRICE_OPP = 3,
        //未启用市价委托(同None)
        Default = None,
        [EnumDescription("最新价")]
        NewPrice1 = 2,
        [EnumDescription("就近委托")]
        NearComparedWithLastPrice = 5,
        [EnumDescription("区域委托")]
        AreaOrder = 6
    }
}
