/*
 * Trade aims 0 to 2 carry labels; codes 3 to 5 are named directly in Chinese.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //交易目的
    public enum EAimType
    {
        [EnumDescription("投机")]
        Speculate = 0,
        [EnumDescription("保值")]
        Hedging = 1,
        [EnumDescription("套利")]
        Arbitrage = 2,
        保证金额 = 3,
        亏损金额 = 4,
        交易次数 = 5
    }
}
