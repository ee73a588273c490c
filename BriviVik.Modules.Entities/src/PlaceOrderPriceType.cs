/*
 * Declares the order price types, with explicit values from 0 to 45 and Description labels, and
 * PlaceOrderRule, which pairs an ETraderVolumeRule with a number. CompositionOrderEntity maps only
 * BidOnePrice, AskOnePrice, LastPrice and AppointPrice to a leg price, and any other type gives
 * that leg a price of 0.
 */
namespace BriviVik.Modules.Entities
{
    using System.ComponentModel;
    using CyvaNix;

    //下单价格类型
    public enum PlaceOrderPriceType
    {
        /// <summary>
        /// Ways to price an order. Values are explicit and may be stored or sent elsewhere, so
        /// existing numbers must not change. The later members are labelled as exchange-specific
        /// order types.
        /// </summary>
        [Description("未指定的类型")]
        UnknownType = 0,

        /// <summary>
        /// UnknownType is 0 and so is the default value, which means an unset price type reads as
        /// unknown rather than as UpperLimitPrice.
        /// </summary>
        [Description("涨停价")]
        UpperLimitPrice = 1,
        [Description("买一价")]
        BidOnePrice = 2,
        [Description("最新价")]
        LastPrice = 3,
        [Description("卖一价")]
        AskOnePrice = 4,
        [Description("跌停价")]
        LowerLimitPrice = 5,
        [Description("最高价")]
        HighPrice = 6,
        [Description("最低价")]
        LowPrice = 7,
        /// <summary>
        /// Under AppointPrice, CompositionOrderEntity returns the leg's own stored price instead of
        /// a value from the wrapped tick.
        /// </summary>
        [Description("指定价")]
        AppointPrice = 8,
        [Description("对手价")]
        OpponentPrice = 9,
        [Description("挂单价")]
        RestingPrice = 10,
        [Description("市价")]
        MarketPrice = 11,
        [Description("今日最高价")]
        TodayHighPrice = 12,
        [Description("今日最低价")]
        TodayLowPrice = 13,

        /// <summary>
        /// Values 14 to 23 are the exchange-specific types. Their labels name the exchanges they
        /// apply to.
        /// </summary>
        [Description("本方最优价(深)")]
        OtStkOwnBest = 14,

        [Description("对手最优价(深)")]
        OtStkOpponetBest = 15,

        [Description("最优五档即时成交剩余撤单(沪深)")]
        OtStkBestToCancel = 16,

        [Description("最优五档即时成交剩余转限价(沪深)")]
        OtStkBestToLimit = 17,

        [Description("全成交或撤单(深)")]
        OtStkTotalFilledOrCancel = 18,

        [Description("盘后固定价交易(沪)")]
        OtStkFixPrice = 19,

        [Description("五档市价(中金所)")]
        OtFutrFiveLevelToCancel = 20,

        [Description("五档市价转限价(中金所)")]
        OtFutrFiveLevelToLimit = 21,

        [Description("最优价(中金所)")]
        OtFutrOneLevelToCancel = 22,

        [Description("最优价转限价(中金所)")]
        OtFutrOneLevelToLimit = 23,

        // 下单面板价格选项(BriviVik.Modules.Model.PlaceOrderPriceTypeList)
        [Description("本方高价")]
        MyTopPrice = 24,
        [Description("本方低价")]
        MyBottomPrice = 25,
        [Description("中间价")]
        Midrange = 26,
        [Description("均价")]
        Average = 27,
        [Description("涨停价即时")]
        TopIns = 28,
        [Description("跌停价即时")]
        BottomIns = 29,
        [Description("右侧即时")]
        RIns = 30,
        [Description("左侧即时")]
        LIns = 31,
        [Description("可卖0")]
        SellAble0 = 32,
        [Description("可卖3")]
        SellAble3 = 33,
        [Description("可卖6")]
        SellAble6 = 34,
        [Description("可卖9")]
        SellAble9 = 35,
        [Description("可买3")]
        BusyAble3 = 36,
        [Description("可买6")]
        BusyAble6 = 37,

        // 交易师(DalnoTia.Modules.Trader)自带价格的类型
        [Description("平仓价")]
        CloseOutPr = 38,
        /// <summary>
        /// UseSystem7 to UseSystem10 hold 39 to 42 and, unlike the members around them, carry no
        /// Description attribute.
        /// </summary>
        UseSystem7 = 39,
        UseSystem8 = 40,
        UseSystem9 = 41,
        UseSystem10 = 42,
        // 对手价档位(市价类，下单面板隐藏价格输入)
        [Description("对手3档")]
        PriceTypeOtherSide3 = 43,
        /// <summary>
        /// PriceTypeOtherSide5 is 44, and PriceTypeOtherSide10 at 45 is the highest value in the
        /// enum.
        /// </summary>
        [Description("对手5档")]
        PriceTypeOtherSide5 = 44,
        [Description("对手10档")]
        PriceTypeOtherSide10 = 45,
    }

    /// <summary>
    /// A sizing rule paired with its number; how the number is read depends on the rule type.
    /// </summary>
    public struct PlaceOrderRule
    {
        /// <summary>
        /// The struct has no constructor, so a default PlaceOrderRule holds type UserDefVolume and
        /// value 0.
        /// </summary>
        public ETraderVolumeRule type;  //规则类型
        public double value;//数值
    }
}
