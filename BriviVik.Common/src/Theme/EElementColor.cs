/*
 * Names the theme color slots for quote grids and data lists. Each slot carries a Chinese display
 * label in a DescriptionAttribute that can be read through reflection. Values are numbered
 * implicitly from zero, so adding a member in the middle shifts every later number.
 */
namespace BriviVik.Common.Theme
{
    public enum EElementColor
    {
        /// <summary>
        /// None is 0, the value a default EElementColor field holds.
        /// </summary>
        [System.ComponentModel.Description("无")]
        None,
        [System.ComponentModel.Description("报价的列头文本颜色")]
        QuoteColumnHeader,
        [System.ComponentModel.Description("报价的列头背景颜色")]
        QuoteColumnHeaderBg,
        [System.ComponentModel.Description("报价的行背景颜色")]
        QuoteRowBg,
        [System.ComponentModel.Description("报价的选中行背景颜色")]
        QuoteSelectedRowBg,
        [System.ComponentModel.Description("报价的常规文本颜色")]
        QuoteNormalText,
        [System.ComponentModel.Description("报价的上涨文本颜色")]
        QuoteTextUp,
        [System.ComponentModel.Description("报价的下跌文本颜色")]
        QuoteTextDown,
        [System.ComponentModel.Description("报价的分类颜色")]
        QuoteCustomField,
        [System.ComponentModel.Description("报价的交替分类颜色")]
        QuoteCustomFieldEven,
        [System.ComponentModel.Description("报价的其他数据文本颜色")]
        TextDefaultWhite,
        [System.ComponentModel.Description("报价的上涨边框颜色")]
        QuoteBorderUp,
        [System.ComponentModel.Description("报价的下跌边框颜色")]
        QuoteBorderDown,
        [System.ComponentModel.Description("报价的涨停背景颜色")]
        QuoteHighBg,
        [System.ComponentModel.Description("报价的跌停背景颜色")]
        QuoteLowBg,
        [System.ComponentModel.Description("报价的反显文字颜色")]
        QuoteHighLightText,
        [System.ComponentModel.Description("网格水平线的颜色")]
        QuoteHorzLine,
        /// <summary>
        /// The Cleared members repeat the normal, up, down, category and other-text slots for
        /// quotes with no market data.
        /// </summary>
        [System.ComponentModel.Description("报价无行情时的常规文本颜色")]
        QuoteNormalTextCleared,
        [System.ComponentModel.Description("报价无行情时的上涨文本颜色")]
        QuoteTextUpCleared,
        [System.ComponentModel.Description("报价无行情时的下跌文本颜色")]
        QuoteTextDownCleared,
        [System.ComponentModel.Description("报价无行情时的分类颜色")]
        QuoteCustomFieldCleared,
        [System.ComponentModel.Description("报价无行情时的交替分类颜色")]
        QuoteCustomFieldEvenCleared,
        [System.ComponentModel.Description("报价无行情时的其他数据文本颜色")]
        TextDefaultWhiteCleared,
        [System.ComponentModel.Description("常规文本颜色(深色)")]
        QuoteNormalTextDark,
        /// <summary>
        /// These slots serve data lists rather than quote grids, as their descriptions state.
        /// </summary>
        [System.ComponentModel.Description("数据列表文字颜色")]
        TextDefaultBlack,
        [System.ComponentModel.Description("数据列表的上涨文本颜色")]
        TextUpRedDark,
        [System.ComponentModel.Description("数据列表的下跌文本颜色")]
        TextDownGreenDark,
        [System.ComponentModel.Description("数据列表置灰文字颜色")]
        TextDefaultGrayDark,
        /// <summary>
        /// SellDark and BuyLight are background colors for sell and buy prices.
        /// </summary>
        [System.ComponentModel.Description("卖价深色背景颜色")]
        SellDark,
        [System.ComponentModel.Description("买价浅色背景颜色")]
        BuyLight,
        /// <summary>
        /// AmtVeryBig is the last member, so a member appended after it leaves all existing numbers
        /// unchanged.
        /// </summary>
        [System.ComponentModel.Description("大单金额颜色")]
        AmtBig,
        [System.ComponentModel.Description("特大单金额颜色")]
        AmtVeryBig,
    }
}
