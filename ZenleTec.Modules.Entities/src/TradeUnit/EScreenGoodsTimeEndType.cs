/*
 * Screening end time choice: ApplyTime 0, WholeTime 1, HalfTime 2.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EScreenGoodsTimeEndType
    {
        ApplyTime = 0,
        WholeTime = 1,
        HalfTime =2,
    }
}
