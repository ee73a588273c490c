/*
 * Screening target kind: single goods (0) or plate (1).
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum eScreenGoodsType
    {
        Goods = 0,//品种
        Plate = 1//板块
    }
}
