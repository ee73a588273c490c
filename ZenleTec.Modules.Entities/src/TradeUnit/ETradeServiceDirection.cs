/*
 * Which trades pay a fee: closes only 0, all but today's closes 1, both sides 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //手续费计费范围
    public enum ETradeServiceDirection
    {
        [EnumDescription("只收平仓的手续费")]
        OnlyClose = 0,
        [EnumDescription("不收平今仓的手续费")]
        NotCloseToday = 1,
        [EnumDescription("双向收手续费")]
        All = 2,
    }
}
