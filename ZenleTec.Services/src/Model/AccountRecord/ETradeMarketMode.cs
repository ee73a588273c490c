using System;
using CyvaNix;

namespace ZenleTec.Services.Model.AccountRecord
{
    /// <summary>
    /// 交易方式
    /// </summary>
    [Flags]
    public enum ETradeMarketMode
    {
        /// <summary>
        /// Flag bits that combine. ALL is 1 | 2 | 4 | 8 = 15. A combined value matches no single
        /// description.
        /// </summary>
        None = 0,

        /// <summary>
        /// 买
        /// </summary>
        [EnumDescription("多头开仓")]
        Buy = 1,

        /// <summary>
        /// 卖
        /// </summary>
        [EnumDescription("多头平仓")]
        Sell = 2,

        /// <summary>
        /// 卖空
        /// </summary>
        [EnumDescription("空头开仓")]
        SellShort = 4,

        /// <summary>
        /// 买平
        /// </summary>
        [EnumDescription("空头平仓")]
        BuyToCover = 8,

        /// <summary>
        /// 所有
        /// </summary>
        ALL = Buy | Sell | SellShort | BuyToCover,
    }
}
