/*
 * Candle parts styled separately, going by the labels: rising and falling bodies at 0 and 1, their
 * shadows at 2 and 3.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EKLineStyle
    {
        [EnumDescription("阳线")]
        Nagative = 0,
        [EnumDescription("阴线")]
        Positive = 1,
        [EnumDescription("阳线上/下影线")]
        NShadow = 2,
        [EnumDescription("阴线上/下影线")]
        PShadow = 3,
    }
}
