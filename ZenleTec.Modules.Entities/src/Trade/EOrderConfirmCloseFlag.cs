/*
 * Order confirm open/close flag: Open 0, Close 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EOrderConfirmCloseFlag
    {
        [EnumDescription("开仓")]
        Open = 0,
        [EnumDescription("平仓")]
        Close
    }
}
