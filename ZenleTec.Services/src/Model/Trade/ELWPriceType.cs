using CyvaNix;

namespace ZenleTec.Services.Model.Trade
{
    /// <summary>
    /// 连环乐价格类型
    /// </summary>
    public enum ELWPriceType
    {
        /// <summary>
        /// 最新价
        /// </summary>
        [EnumDescription("最新价")]
        LastPrice,
        /// <summary>
        /// 涨跌停价
        /// </summary>
        [EnumDescription("涨跌停价")]
        LimitPrice,
        /// <summary>
        /// 对手价
        /// </summary>
        [EnumDescription("叫买叫卖价")]
        BidAskPrice,
    }
}
