/*
 * Tactic run function: OrderTrade 0, TacticMonitor 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 策略运行功能
    /// </summary>
    public enum ETacticRunFunction
    {
        OrderTrade = 0,

        TacticMonitor
    }
}
