/*
 * Sub-goods append choices for screening, codes 0 to 4.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EScreenGoodsAppendSubType
    {
        MainGoods=0,
        Main000Goods=1,
        Main999Goods=2,
        DesignGoods=3,
        DesignPlate=4
    }
}
