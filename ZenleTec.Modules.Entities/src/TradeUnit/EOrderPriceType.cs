/*
 * Order price types 1 to 4: specified, latest, opposite, and batch order price, the last without a
 * label.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EOrderPriceType
    {
        [EnumDescription("代码价格")]
        ORDER_PRICE_SPECIFY = 1,
        [EnumDescription("最新价")]
        ORDER_PRICE_LATEST = 2,
        [EnumDescription("对手价")]
        ORDER_PRICE_OPP = 3,
        /// <summary>
        /// 批量下单价格
        /// </summary>
        OrderPriceType_BatchOrderPrice = 4
    }
}
