/*
 * Market kinds as bit flags so they can be combined; All is 15, the sum of the four bits 1 + 2 + 4
 * + 8.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    [Flags]
    public enum EStrategyCreatorMarketType
    {
        [EnumDescription("期货")]
        Future = 1,
        [EnumDescription("股票")]
        Stoke = 2,
        [EnumDescription("选股")]
        ScreenGoods = 4,
        [EnumDescription("期权")]
        Options=8,
        [EnumDescription("全部")]
        All =15
    }
}
