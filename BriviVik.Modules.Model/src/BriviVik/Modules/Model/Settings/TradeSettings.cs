/*
 * Collects trading preferences: chart and zigzag thresholds, order-prompt and display toggles,
 * login time strings, and nested objects for futures and stock order defaults, quick orders,
 * position-adjust orders, programmatic trading and risk control. The constructor fills in the
 * non-zero defaults, and properties it does not touch start as false, zero or null. Only
 * DisplayThousand raises a change notification, and only when its value actually changes. The
 * futures and stock order setters force the IsStock flag on whatever object they receive.
 */
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Sys;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 交易设置
    /// </summary>
    public class TradeSettings : BindableBase
    {
        public TradeSettings()
        {
            // Defaults are assigned through plain auto-properties, so no notifications fire.
            // CoordinatePercent 1.5 means 1.5 percent, following that property's own unit.
            this.CoordinatePercent = 1.5;
            // The zigzag values are percentages: 20 for the main threshold, 10 and 30 for the two
            // forced thresholds, and 1 for the exclusion condition.
            this.KLineZigZagPercent = 20;
            this.KLineZigZagMustPercent = 10.0;
            this.KLineZigZagMustPercent1 = 30.0;
            this.KLineZigZagIgnorePercent = 1;
            this.DisplayGraphLimit = 4;
            this.CenterValueType = CenterValueTypeEnum.CLOSEPRICE;
            this.IsScroll = true;
            this.IsShowOrderPromptBox = true;
            this.IsCheckOverClose = true;
            this.IsJump2Order = true;
            this.IsIgnoreHistory = true;
            this.CffexStockPositionnum = 20;
            this.IsShowOrderFillInfo = true;
            this.IsShowHighLowInfo = true;
            this.ShowKlineIndexBar = true;
            ChooseOrder = ChooseOrderEnum.NormalOrder;
            this.EnableTemplate1 = true;
            this.EnableTemplate2 = true;
            this.EnableTemplate3 = true;
        }

        /// <summary>
        /// 订单未成交提示
        /// </summary>
        public bool IsShowOrderPmt { get; set; }

        /// <summary>
        /// 手动下单弹窗显示价格的时分秒
        /// </summary>
        public bool IsEnableTime { get; set; }

        public bool IsShowOrderPromptBox { get; set; }

        public bool IsCheckOverClose { get; set; }

        public bool IsJump2Order { get; set; }

        public bool IsIgnoreHistory { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts false, as do IsShowOrderPmt, IsEnableTime,
        /// IsFixCoordinate and IsTradeAutoLogin.
        /// </summary>
        public bool IsFollowCrosshair { get; set; }

        /// <summary>
        /// 是否显示高低点
        /// </summary>
        public bool IsShowHighLowInfo { get; set; }

        /// <summary>
        /// 是否显示k线成交明细
        /// </summary>
        public bool ShowKlineDealDetails { get; set; }

        /// <summary>
        /// 是否显示k线控制台
        /// </summary>
        public bool ShowKlineConsole { get; set; }

        /// <summary>
        /// 是否显示指标选项卡
        /// </summary>
        public bool ShowKlineIndexBar { get; set; }

        /// <summary>
        /// zigzag折线阈值(百分比)
        /// </summary>
        public double KLineZigZagPercent { get; set; }

        /// <summary>
        /// zigzag折线强制阈值(百分比)
        /// </summary>
        public double KLineZigZagMustPercent { get; set; }

        /// <summary>
        /// zigzag折线强制阈值(百分比)
        /// </summary>
        public double KLineZigZagMustPercent1 { get; set; }

        /// <summary>
        /// zigzag排除条件(百分比)
        /// </summary>
        public double KLineZigZagIgnorePercent { get; set; }

        /// <summary>
        /// 最大可创建走势图数量
        /// </summary>
        public int DisplayGraphLimit { get; set; }

        /// <summary>
        /// 是否使用固定坐标
        /// </summary>
        public bool IsFixCoordinate { get; set; }

        /// <summary>
        /// 坐标百分比 1.0为1%
        /// </summary>
        public double CoordinatePercent { get; set; }

        /// <summary>
        /// 坐标中心点值类型
        /// </summary>
        public CenterValueTypeEnum CenterValueType { get; set; }

        /// <summary>
        /// 平仓时选择平仓方向设置
        /// </summary>
        public ChooseOrderEnum ChooseOrder { get; set; }

        /// <summary>
        /// 是否交易自动登录
        /// </summary>
        public bool IsTradeAutoLogin { get; set; }

        /// <summary>
        /// 显示成交信息
        /// </summary>
        public bool IsShowOrderFillInfo { get; set; }

        /// <summary>
        /// 鼠标滚轮是否滚动持仓
        /// </summary>
        public bool IsScroll { get; set; }

        /// <summary>
        /// 设置中金所的股指期货套利套保账户的可交易品种数为20
        /// </summary>
        public int CffexStockPositionnum { get; set; }

        private bool displayThousand = true;
        /// <summary>
        /// 快速下单区显示千门
        /// </summary>
        public bool DisplayThousand
        {
            get { return displayThousand; }
            set
            {
                // The equality check skips the notification for repeated assignments. For example,
                // setting true on the default true raises nothing.
                if (displayThousand != value)
                {
                    displayThousand = value;
                    RaisePropertyChanged("DisplayThousand");
                }
            }
        }

        /// <summary>
        /// 数据列表显示类型
        /// </summary>
        public EDisplayType DataListDisplayType { get; set; } = EDisplayType.Futures;

        /// 期货
        /// <summary>
        /// 登录时间1
        /// </summary>
        public string LoginTime1 { get; set; }

        /// <summary>
        /// 登出时间1
        /// </summary>
        public string LogoutTime1 { get; set; }

        /// <summary>
        /// 登录时间2
        /// </summary>
        public string LoginTime2 { get; set; }

        /// <summary>
        /// 登出时间2
        /// </summary>
        public string LogoutTime2 { get; set; }

        /// 股票
        /// <summary>
        /// 股票登录时间
        /// </summary>
        public string StockLoginTime { get; set; }

        /// <summary>
        /// 股票登出时间
        /// </summary>
        public string StockLogoutTime { get; set; }

        #region 下单设置
        /// <summary>
        /// Futures defaults: last price with zero offset for placing orders, an offset of 2 for the
        /// adjust, open-trigger and cover-trigger prices, and a user-defined ratio rule with value
        /// 1.
        /// </summary>
        private PlaceOrderSettings placeOrderSettings = new PlaceOrderSettings
        {
            IsStock = false,
            PlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            Offset = 0,
            AdjustPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            AdjustOffset = 2,
            OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            OpenTiggerOffset = 2,
            CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            CoverTiggerOffset = 2,
            LastPriceOffset = 2,
            AppointPriceOffset = 0,
            OpponentPriceOffset = 2,
            RestingPriceOffset = 0,
            PlaceOrderRuleType = ETraderVolumeRule.UserDefRatio,
            PlaceOrderRuleValue = 1
        };

        /// <summary>
        /// 期货下单设置
        /// </summary>
        public PlaceOrderSettings PlaceOrderSettings
        {
            get { return placeOrderSettings; }
            set
            {
                // Marks the incoming object as futures before storing it, changing the caller's
                // object in place. A null value throws here because IsStock is set on it.
                value.IsStock = false;
                placeOrderSettings = value;
            }
        }

        /// <summary>
        /// Same as the futures defaults apart from IsStock and a rule value of 100 instead of 1.
        /// </summary>
        private PlaceOrderSettings stockOrderSettings = new PlaceOrderSettings
        {
            IsStock = true,
            PlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            Offset = 0,
            AdjustPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            AdjustOffset = 2,
            OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            OpenTiggerOffset = 2,
            CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            CoverTiggerOffset = 2,
            LastPriceOffset = 2,
            AppointPriceOffset = 0,
            OpponentPriceOffset = 2,
            RestingPriceOffset = 0,
            PlaceOrderRuleType = ETraderVolumeRule.UserDefRatio,
            PlaceOrderRuleValue = 100
        };

        /// <summary>
        /// 股票下单设置
        /// </summary>
        public PlaceOrderSettings StockOrderSettings
        {
            get { return stockOrderSettings; }
            set
            {
                // Mirror of the futures setter. If the same object is assigned to both slots, it
                // keeps the IsStock value set by whichever setter ran last.
                value.IsStock = true;
                stockOrderSettings = value;
            }
        }

        /// <summary>
        /// Quick-order defaults set only the price type and an offset of 2. IsStock and the rule
        /// fields keep whatever PlaceOrderSettings gives them, and neither quick-order setter
        /// forces IsStock.
        /// </summary>
        private PlaceOrderSettings quickOrderSettings = new PlaceOrderSettings()
        {
            PlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            Offset = 2
        };

        /// <summary>
        /// 期货快速下单设置
        /// </summary>
        public PlaceOrderSettings QuickOrderSettings
        {
            get { return quickOrderSettings; }
            set
            {
                quickOrderSettings = value;
            }
        }

        private PlaceOrderSettings stockQuickOrderSettings = new PlaceOrderSettings()
        {
            PlaceOrderPriceType = PlaceOrderPriceType.LastPrice,
            Offset = 2
        };

        /// <summary>
        /// 股票快速下单设置
        /// </summary>
        public PlaceOrderSettings StockQuickOrderSettings
        {
            get { return stockQuickOrderSettings; }
            set
            {
                stockQuickOrderSettings = value;
            }
        }
        #endregion

        #region 调仓单设置

        /// <summary>
        /// Defaults to rounding, with no one-lot minimum.
        /// </summary>
        private AdjustOrderSettings adjustOrderSettings = new AdjustOrderSettings
        {
            AdjustCalType = AdjustCalType.Rounding,
            IsMinOne = false
        };

        /// <summary>
        /// 调仓单设置
        /// </summary>
        public AdjustOrderSettings AdjustOrderSettings
        {
            get { return adjustOrderSettings; }
            set
            {
                adjustOrderSettings = value;
            }
        }

        #endregion

        #region 程序化设置

        public BriviVik.Modules.Entities.QuoteCustomField TradeUnitCodeType { get; set; }

        public BriviVik.Modules.Entities.QuoteCustomField PositionSizeCodeType { get; set; }


        /// <summary>
        /// Created at construction, so the property is non-null until something assigns null. The
        /// same holds for RiskManageSetting below.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.ProgramTradeSysSetting programTradeSysSetting = new ZenleTec.Modules.Entities.TradeUnit.ProgramTradeSysSetting();
        public ZenleTec.Modules.Entities.TradeUnit.ProgramTradeSysSetting ProgramTradeSysSetting
        {
            get { return programTradeSysSetting; }
            set
            {
                programTradeSysSetting = value;
            }
        }

        #endregion

        #region 风控设置

        private CRiskManageSetting riskManageSetting = new CRiskManageSetting();
        public CRiskManageSetting RiskManageSetting
        {
            get { return riskManageSetting; }
            set
            {
                riskManageSetting = value;
            }
        }

        #endregion

        /// <summary>
        /// 模板一快捷键启用
        /// </summary>
        public bool EnableTemplate1 { get; set; }

        /// <summary>
        /// 模板二快捷键启用
        /// </summary>
        public bool EnableTemplate2 { get; set; }

        /// <summary>
        /// 模板三快捷键启用
        /// </summary>
        public bool EnableTemplate3 { get; set; }
    }

    /// <summary>
    /// 调仓单设置
    /// </summary>
    public class AdjustOrderSettings
    {
        /// <summary>
        /// Plain holder without notifications. A standalone instance starts at the enum's zero
        /// value, whereas the default instance in TradeSettings sets Rounding explicitly.
        /// </summary>
        AdjustCalType adjustCalType;
        /// <summary>
        /// 调仓数量计算方式
        /// </summary>
        public AdjustCalType AdjustCalType
        {
            get { return adjustCalType; }
            set
            {
                adjustCalType = value;
            }
        }

        bool isMinOne = false;
        /// <summary>
        /// 最小叫单一手
        /// </summary>
        public bool IsMinOne
        {
            get { return isMinOne; }
            set
            {
                isMinOne = value;
            }
        }
    }
}
