/*
 * Default parameter name endings for patterns, numbered by position from AccountID at 0 to DicKey
 * at 11.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
   public enum EPatternDefaultParamEndName
    {
        AccountID,
        Symbol,
        TradeVolume,
        TradeSide,
        TradePrice,
        NetMarketValue,
        Date,
        DateTime,
        CreateDateTime,
        Industry,
        IndustryID,
        DicKey,
    }
}
