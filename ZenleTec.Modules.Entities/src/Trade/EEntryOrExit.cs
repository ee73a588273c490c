/*
 * Open or close side of a trade: 0 opens, 1 to 4 close (general, yesterday's, today's, automatic),
 * and 5 is unknown.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EEntryOrExit
    {
        [EnumDescription("开仓")]
        Entry = 0,
        [EnumDescription("平仓")]
        Exit = 1,
        [EnumDescription("平昨仓")]
        ExitYesterday = 2,
        [EnumDescription("平今仓")]
        ExitToday = 3,
        [EnumDescription("平仓自动")]
        ExitAuto = 4,
        [EnumDescription("未知")]
        Unknown = 5
    }
}
