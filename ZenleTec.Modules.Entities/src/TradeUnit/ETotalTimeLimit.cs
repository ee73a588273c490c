/*
 * Time window of a total: current day 0, current section 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum ETotalTimeLimit
    {
        [EnumDescription("当日内")]
        CurrentDay = 0,
        [EnumDescription("本小节内")]
        CurrentSection = 1
    }
}
