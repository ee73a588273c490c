/*
 * Scope of a trade setting: category 0, big category 1, all goods 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum ESetCategoryTradeSettingFlag
    {
        Category=0,
        BigCategory=1,
        AllGoods=2
    }
}
