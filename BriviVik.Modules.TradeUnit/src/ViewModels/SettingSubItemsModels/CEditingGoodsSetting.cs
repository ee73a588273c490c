/*
 * Holds an editable copy of one category's trade settings: commission, margin, slippage and the
 * market-order mode with its step. An instance is built either from fixed defaults or from an
 * existing CategoryTradeSetting. ConvertTradeSetting writes the values back into a new
 * CategoryTradeSetting. The two directions flatten and rebuild the same fields. The nested
 * DefaultTradeSetting and DefaultDelegateSetting become flat properties here. Their
 * EnableMarketPrice/OrderPriceType pair is folded into the single OrderMode value.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Account;

namespace BriviVik.Modules.TradeUnit.ViewModels.SettingSubItemsModels
{
    /// <summary>
    /// 编辑品种参数设置模型
    /// </summary>
    public class CEditingGoodsSetting
    {
        /// <summary>
        /// 品种参数
        /// </summary>
        public torsafen.NativeCommissionRate Rate;

        /// <summary>
        /// 保证金参数
        /// </summary>
        public torsafen.NativeMarginRate Margin;

        /// <summary>
        /// Default constructor for a new entry. Category, BigCategory, ExchangeID, ExchangeName,
        /// BigCategoryDesc, Key and SortKey are not assigned, so the strings stay null and the rest
        /// keep their type defaults until set.
        /// </summary>
        public CEditingGoodsSetting()
        {
            CategoryCode = "默认";

            // Commission starts as AccountByNum with 1 for open, close and close-today alike.
            CommissionFlag = ETradeSimulatorCommissionFlag.AccountByNum;
            CommissionOpen = 1;

            CommissionClose = 1;

            CommissionCloseToday = 1;

            // Long and short margin both start at 10 under PercentOfTotalAccount.
            MarginFlag = ETradeSimulatorMarginFlag.PercentOfTotalAccount;

            LongMargin = 10;

            ShortMargin = 10;

            SlipPointMode = ETradeSlipPoint.PointByNum;
            SlipPointValue = 1;


            // NewPrice1 is not EOrderMode.Default, so converting an untouched default instance
            // turns market price on and sets OrderPriceType to
            // (EOrderPriceType)EOrderMode.NewPrice1.
            OrderMode = EOrderMode.NewPrice1;
            MarketStep = 10;
        }

        /// <summary>
        /// src, src.DefaultTradeSetting and src.DefaultDelegateSetting must all be non-null, since
        /// their members are read directly. The change flags, Key and SortKey are carried over
        /// unchanged, so a later ConvertTradeSetting keeps them.
        /// </summary>
        public CEditingGoodsSetting(CategoryTradeSetting src)
        {
            BigCategory = src.BigCategory;
            Category = src.Category;
            CategoryCode = src.CategoryCode;


            CommissionClose = src.DefaultTradeSetting.CommissionClose;
            CommissionCloseToday = src.DefaultTradeSetting.CommissionCloseToday;
            CommissionFlag = src.DefaultTradeSetting.CommissionFlag;
            CommissionOpen = src.DefaultTradeSetting.CommissionOpen;

            ExchangeID = src.ExchangeID;
            ExchangeName = src.ExchangeName;

            BigCategoryDesc = src.BigCategoryDesc;
            IsMarginChanged = src.IsMarginChanged;
            IsMarginEmpty = src.IsMarginEmpty;
            IsRateChanged = src.IsRateChanged;
            IsRateEmpty= src.IsRateEmpty;
            Key=src.Key;
            SortKey = src.SortKey;

            LongMargin = src.DefaultTradeSetting.LongMargin;
            MarginFlag = src.DefaultTradeSetting.MarginFlag;

            // MarketStep is taken whether or not market price is enabled, so the step survives a
            // round trip even while OrderMode is Default.
            MarketStep = src.DefaultDelegateSetting.MarketStep;

            // Disabled market price is represented only by OrderMode.Default; in that case
            // OrderPriceType is not read at all.
            if (!src.DefaultDelegateSetting.EnableMarketPrice)
            {
                OrderMode = EOrderMode.Default;
            }
            else
            {
                // A numeric cast between two enums, so each OrderPriceType value maps to the
                // EOrderMode member with the same underlying number.
                OrderMode = (EOrderMode)src.DefaultDelegateSetting.OrderPriceType;
            }

            ShortMargin = src.DefaultTradeSetting.ShortMargin;
            SlipPointMode = src.DefaultTradeSetting.SlipPointMode;
            SlipPointValue = src.DefaultTradeSetting.SlipPointValue;
        }

        /// <summary>
        /// 转换为品种交易设置
        /// </summary>
        /// <returns></returns>
        public CategoryTradeSetting ConvertTradeSetting()
        {
            // Always returns a fresh object rather than updating the one passed to the
            // constructor. It relies on the CategoryTradeSetting constructor providing
            // DefaultTradeSetting and DefaultDelegateSetting, because their members are written
            // without creating them here.
            CategoryTradeSetting src = new CategoryTradeSetting();

            src.BigCategory = BigCategory;
            src.Category = Category;
            src.CategoryCode = CategoryCode;

            src.DefaultTradeSetting.CommissionClose = CommissionClose;
            src.DefaultTradeSetting.CommissionCloseToday = CommissionCloseToday;
            src.DefaultTradeSetting.CommissionFlag = CommissionFlag;
            src.DefaultTradeSetting.CommissionOpen = CommissionOpen;

            src.ExchangeID = ExchangeID;
            src.ExchangeName = ExchangeName;

            src.BigCategoryDesc = BigCategoryDesc;
            src.IsMarginChanged = IsMarginChanged;
            src.IsMarginEmpty = IsMarginEmpty;
            src.IsRateChanged = IsRateChanged;
            src.IsRateEmpty = IsRateEmpty;
            src.Key = Key;
            src.SortKey = SortKey;

            src.DefaultTradeSetting.LongMargin = LongMargin;
            src.DefaultTradeSetting.MarginFlag = MarginFlag;

            src.DefaultDelegateSetting.MarketStep = MarketStep;

            // Reverse of the constructor's mapping. Default switches market price off; every other
            // mode switches it on and casts back to EOrderPriceType by number.
            if (OrderMode == EOrderMode.Default)
            {
                // OrderPriceType is left at whatever the new CategoryTradeSetting holds, so its
                // earlier value is not kept.
                src.DefaultDelegateSetting.EnableMarketPrice = false;
            }
            else
            {
                src.DefaultDelegateSetting.EnableMarketPrice = true;
                src.DefaultDelegateSetting.OrderPriceType = (EOrderPriceType)OrderMode;
            }

            src.DefaultTradeSetting.ShortMargin = ShortMargin;
            src.DefaultTradeSetting.SlipPointMode = SlipPointMode;
            src.DefaultTradeSetting.SlipPointValue = SlipPointValue;

            return src;
        }


        /// <summary>
        /// 品种
        /// </summary>
        public torsafen.NativeCategoryID Category { get; set; }

        /// <summary>
        /// 大品种
        /// </summary>
        public torsafen.NativeCategory BigCategory { get; set; }

		/// <summary>
		/// Text for BigCategory, passed through unchanged in both directions; nothing in this class
		/// derives it from BigCategory.
		/// </summary>
		public string BigCategoryDesc { get; set; }

        /// <summary>
        /// 交易所ID
        /// </summary>
        public torsafen.NativeExchange ExchangeID { get; set; }

        /// <summary>
        /// 交易所名称
        /// </summary>
        public string ExchangeName { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        public string CategoryCode{ get; set; }


        /// <summary>
        /// 交易合约类型，绝对值or比例
        /// </summary>
        public ETradeSimulatorCommissionFlag CommissionFlag { get; set; }

        /// <summary>
        /// 开仓手续费率
        /// </summary>
        public double CommissionOpen { get; set; }

        /// <summary>
        /// 平仓手续费率
        /// </summary>
        public double CommissionClose { get; set; }

        /// <summary>
        /// 平今仓手续费率
        /// </summary>
        public double CommissionCloseToday { get; set; }


        /// <summary>
        /// 合约保证金类型，手数 or 金额
        /// </summary>
        public ETradeSimulatorMarginFlag MarginFlag { get; set; }

        /// <summary>
        /// 多头合约保证金
        /// </summary>
        public double LongMargin { get; set; }

        /// <summary>
        /// 空头合约保证金
        /// </summary>
        public double ShortMargin { get; set; }


        /// <summary>
        /// 滑点类型
        /// </summary>
        public ETradeSlipPoint SlipPointMode { get; set; }

        /// <summary>
        /// 滑点默认值
        /// </summary>
        public double SlipPointValue { get; set; }

        /// <summary>
        /// 市价报单类型
        /// </summary>
        public EOrderMode OrderMode { get; set; }

        /// <summary>
        /// 市价价格步长
        /// </summary>
        public int MarketStep { get; set; }



        /// <summary>
        /// 交易参数是否来自于主题
        /// </summary>
        public bool IsRateChanged { get; set; }
        /// <summary>
        /// 交易参数 是否为空
        /// </summary>
        public bool IsRateEmpty { get; set; }
        /// <summary>
        /// 保证金是否来自于主题
        /// </summary>
        public bool IsMarginChanged { get; set; }
        /// <summary>
        /// 保证金是否为空
        /// </summary>
        public bool IsMarginEmpty { get; set; }
        /// <summary>
        /// 对应mapKey
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 本地化排序所需字段，初始态为设置时拿到的顺序值
        /// </summary>
        public string SortKey { get; set; }
    }
}
