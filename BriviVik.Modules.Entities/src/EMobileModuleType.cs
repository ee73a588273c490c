/*
 * Bit flags for mobile modules. For example, StrategyResearch|StrategyRadar is 5, and None (0)
 * means no module.
 */
namespace BriviVik.Modules.Entities
{
    using System;

    [Flags]
    public enum EMobileModuleType
    {
        None     = 0,        //无模块                               
        StrategyResearch = (1 << 0),  //策略研究
        StrategyTrader = (1 << 1),    //策略交易
        StrategyRadar = (1 << 2),     //策略预警
        QuantReadTape = (1 << 3),     //量化盯盘

    }
}
