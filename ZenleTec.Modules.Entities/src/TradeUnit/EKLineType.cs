/*
 * Bar chart styles from 1 to 4: candle, hollow candle, OHLC bar, close line.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EKLineType
    {
        [EnumDescription("蜡烛线")]
        Candel = 1,
        [EnumDescription("中空蜡烛线")]
        Hollow = 2,
        [EnumDescription("美国线")]
        Amer = 3,
        [EnumDescription("收盘线")]
        Close = 4
    }
}
