using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EOrderMode
    {
        /// <summary>
        /// The only values are 0 and 3. The number 3 matches ORDER_PRICE_OPP in EOrderPriceType,
        /// not in EAlgoOrderPriceType.
        /// </summary>
        [EnumDescription("未启用偏移")]
        None = 0,
        [EnumDescription("对手价")]
        ORDER_PRICE_OPP = 3
    }
}
