/*
 * Holds the saved per-item settings of a K chart. KChartItemSetting groups a data range, a
 * line-format setting and a manual-trade setting. The other classes cover goods-to-multiplier
 * mappings and trading-account bindings with per-tactic multipliers. All are shaped for
 * XmlSerializer: simple values become attributes, nested objects become elements, and values that
 * must not persist are XmlIgnore. Most classes have a parameterless constructor that fills
 * defaults, a copy constructor that builds new nested objects, and CopyFrom that overwrites an
 * existing object in place; the trade and line settings add CheckChange to compare two instances
 * field by field, and a few classes convert themselves to torsafen native structures.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.Chart
{
    /// <summary>
    /// KChartItem 一些设置项
    /// </summary>
    public class KChartItemSetting
    {
        /// <summary>
        /// Creates all three parts, so a new setting never has a null part, including one that
        /// XmlSerializer is about to fill.
        /// </summary>
        public KChartItemSetting()
        {
            this.DataRange = new DataRange();
            this.LineSetting = new KChartLineSetting();
            this.TradeSetting = new KLineItemTradeSetting();
        }

        /// <summary>
        /// Builds each part through that part's own copy constructor, so the copy holds new part
        /// objects rather than src's; a null src throws NullReferenceException.
        /// </summary>
        public KChartItemSetting(KChartItemSetting src)
        {
            this.DataRange = new DataRange(src.DataRange);
            this.LineSetting = new KChartLineSetting(src.LineSetting);
            this.TradeSetting = new KLineItemTradeSetting(src.TradeSetting);
        }

        /// <summary>
        /// 周期设置信息
        /// </summary>
        [XmlElement]
        public DataRange DataRange { get; set; }

        /// <summary>
        /// K线格式设置
        /// </summary>
        [XmlElement]
        public KChartLineSetting LineSetting { get; set; }

        /// <summary>
        /// 手工交易设置
        /// </summary>
        [XmlElement]
        public KLineItemTradeSetting TradeSetting { get; set; }
    }

    /// <summary>
    /// K线平仓设置
    /// </summary>
    public class KLineItemTradeSetting
    {
        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="src"></param>
        public KLineItemTradeSetting(KLineItemTradeSetting src)
        {
           // Copies the same ten properties as CopyFrom. A property added to the class must also
           // be added here, in CopyFrom and in CheckChange, or copies and change detection will
           // leave it out.
           this.TradeServiceDirection = src.TradeServiceDirection;
           this.CurrentPercent = src.CurrentPercent;
           this.EnableMarketPrice = src.EnableMarketPrice;
           this.OrderPriceType = src.OrderPriceType;
           this.MarketStep = src.MarketStep;
           this.SecurityPercent = src.SecurityPercent;
           this.ServiceChargeMode = src.ServiceChargeMode;
           this.ServiceChargeValue = src.ServiceChargeValue;
           this.SlipPointMode = src.SlipPointMode;
           this.SlipPointValue = src.SlipPointValue;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public KLineItemTradeSetting()
        {
            // XmlSerializer runs this constructor before reading, so these defaults stay in place
            // for any attribute missing from the XML.
            this.TradeServiceDirection = ETradeServiceDirection.All;
            this.CurrentPercent = 0;
            this.EnableMarketPrice = true;
            this.OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
            this.MarketStep = 10;

            this.SecurityPercent = 10.0;
            this.ServiceChargeMode = ETradeServiceCharge.PercentOfTotalAccount;
            this.ServiceChargeValue = 1.0;
            this.SlipPointMode = ETradeSlipPoint.AccountByNum;
            this.SlipPointValue = 1.0;
        }

        /// <summary>
		/// 判断是否与原来设置有变化
		/// </summary>
		/// <param name="src"></param>
		/// <returns></returns>
        public bool CheckChange(KLineItemTradeSetting src)
        {
            // Enums, bools and ints are compared exactly. Each of the three double fields passes
            // its difference and a tolerance of 0.000001 to NormalCommon.IsZero, and counts as
            // changed only when that result converts to false. Any single differing field makes
            // the whole result true, and a null src throws.
            return TradeServiceDirection != src.TradeServiceDirection || CurrentPercent != src.CurrentPercent
                || EnableMarketPrice != src.EnableMarketPrice || OrderPriceType != src.OrderPriceType || MarketStep != src.MarketStep
                || !System.Convert.ToBoolean(NormalCommon.IsZero(SecurityPercent - src.SecurityPercent, 0.000001)) || ServiceChargeMode != src.ServiceChargeMode
                || !System.Convert.ToBoolean(NormalCommon.IsZero(ServiceChargeValue - src.ServiceChargeValue, 0.000001)) || SlipPointMode != src.SlipPointMode
                || !System.Convert.ToBoolean(NormalCommon.IsZero(SlipPointValue - src.SlipPointValue, 0.000001));
        }

        /// <summary>
		/// 策略点定制后需要强制类型转换
		/// </summary>
        public void ResetDoubleToInt()
        {
            // Applies only to the PointByNum modes; other modes keep their fractional value.
            // Adding 0.5 and then casting to int truncates toward zero: 2.4 becomes 2, 2.5 becomes
            // 3, and a negative value such as -2.6 becomes -2.
            if (this.ServiceChargeMode == ETradeServiceCharge.PointByNum)
            {
                //四舍五入
                this.ServiceChargeValue = (int)(this.ServiceChargeValue + 0.5);
            }

            // Slippage uses the same rounding: SlipPointValue 1.7 becomes 2.2 before the cast and
            // ends as 2.
            if (this.SlipPointMode == ETradeSlipPoint.PointByNum)
            {
                //四舍五入
                this.SlipPointValue = (int)(this.SlipPointValue + 0.5);
            }
        }

        /// <summary>
		/// 复制下src值
		/// </summary>
		/// <param name="src"></param>
        public void CopyFrom(KLineItemTradeSetting src)
        {
            // Overwrites this instance in place, so every holder of the reference sees the new
            // values; it matches the copy constructor field for field.
            this.TradeServiceDirection = src.TradeServiceDirection;
            this.CurrentPercent = src.CurrentPercent;
            this.EnableMarketPrice = src.EnableMarketPrice;
            this.OrderPriceType = src.OrderPriceType;
            this.MarketStep = src.MarketStep;
            this.SecurityPercent = src.SecurityPercent;
            this.ServiceChargeMode = src.ServiceChargeMode;
            this.ServiceChargeValue = src.ServiceChargeValue;
            this.SlipPointMode = src.SlipPointMode;
            this.SlipPointValue = src.SlipPointValue;
        }

        /// <summary>
		/// 安全资金比例
		/// </summary>
		[XmlAttribute]
        public double SecurityPercent { get; set; }

        /// <summary>
		/// 现手比例
		/// </summary>
		[XmlAttribute]
        public int CurrentPercent { get; set; }

        /// <summary>
		/// 是否允许市价对价
		/// </summary>
		[XmlAttribute]
        public bool EnableMarketPrice { get; set; }

        /// <summary>
		/// 委托价格方式
		/// </summary>
		[XmlAttribute]
        public EOrderPriceType OrderPriceType { get; set; }

        /// <summary>
		/// 市价比例
		/// </summary>
		[XmlAttribute]
        public int MarketStep { get; set; }

        /// <summary>
		/// 手续费模式
		/// </summary>
		[XmlAttribute]
        public ETradeServiceCharge ServiceChargeMode { get; set; }

        /// <summary>
		/// 手续费大小
		/// </summary>
		[XmlAttribute]
        public double ServiceChargeValue { get; set; }

        /// <summary>
		/// 交易方向
		/// </summary>
		[XmlAttribute]
        public ETradeServiceDirection TradeServiceDirection { get; set; }

        /// <summary>
		/// 滑点模式
		/// </summary>
		[XmlAttribute]
        public ETradeSlipPoint SlipPointMode { get; set; }

        /// <summary>
		/// 滑点大小
		/// </summary>
		[XmlAttribute]
        public double SlipPointValue { get; set; }

        /// <summary>
        /// 枚举定义转换
        /// </summary>
        /// <returns></returns>
        public NativeInstrumentTradeSetting ConvertToNativeInstrumentTradeSetting()
        {
            return new NativeInstrumentTradeSetting();
        }
    }

    /// <summary>
    /// K线列的线的格式
    /// </summary>
    public class KChartLineSetting
    {
        /// <summary>
        /// The colours for negative and positive bars come from DefineHelper.Instance, the shadow
        /// colour is a fixed, fully opaque ARGB value, and the line type starts as
        /// EKLineType.Candel without 3D style.
        /// </summary>
        public KChartLineSetting()
        {
            Is3DStyle = false;
            KLineNagativeColor = DefineHelper.Instance.TB_Red;
            KLinePositiveColor = DefineHelper.Instance.TB_Green;
            KLineShadowColor = System.Drawing.Color.FromArgb(255, 248, 248, 255);
            KLineType = EKLineType.Candel;
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="src"></param>
        public KChartLineSetting(KChartLineSetting src)
        {
            // Color is a struct, so each colour is copied by value along with the other three
            // fields.
            this.Is3DStyle = src.Is3DStyle;
            this.KLineNagativeColor = src.KLineNagativeColor;
            this.KLinePositiveColor = src.KLinePositiveColor;
            this.KLineShadowColor = src.KLineShadowColor;
            this.KLineType = src.KLineType;
        }

        /// <summary>
        /// 判断是否跟原来不一样
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool CheckChange(KChartLineSetting src)
        {
            // Color's == compares the known-colour name and state as well as the ARGB value, so a
            // named colour and an unnamed colour with the same ARGB count as a change here.
            return this.Is3DStyle != src.Is3DStyle
                   || this.KLineNagativeColor != src.KLineNagativeColor
                   || this.KLinePositiveColor != src.KLinePositiveColor
                   || this.KLineShadowColor != src.KLineShadowColor
                   || this.KLineType != src.KLineType;
        }

        /// <summary>
        /// Overwrites in place with the same five fields as the copy constructor; keep it in step
        /// with that constructor and CheckChange when adding a field.
        /// </summary>
        public void CopyFrom(KChartLineSetting src)
        {
            this.Is3DStyle = src.Is3DStyle;
            this.KLineNagativeColor = src.KLineNagativeColor;
            this.KLinePositiveColor = src.KLinePositiveColor;
            this.KLineShadowColor = src.KLineShadowColor;           
            this.KLineType = src.KLineType;
        }

        /// <summary>
        /// 线的类型
        /// </summary>
        [XmlAttribute]
        public EKLineType KLineType { get; set; }

        /// <summary>
        /// 阴线颜色
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color KLineNagativeColor { get; set; }

        /// <summary>
        /// 阴线颜色，Html格式
        /// </summary>
        [XmlAttribute]
        public string KLineNagativeColorHtml
        {
            // The Color properties are XmlIgnore, so only this Html string reaches the XML; the
            // getter runs on save.
            get { return NormalCommon.WinFormColorToHtmlColor(KLineNagativeColor); }

            // Runs when XmlSerializer reads the attribute and turns the text back into the Color
            // that the chart uses.
            set { KLineNagativeColor = NormalCommon.HtmlColorToWinFormColor(value); }
        }

        /// <summary>
        /// 阳线颜色
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color KLinePositiveColor { get; set; }

        /// <summary>
        /// 阳线颜色，Html格式
        /// </summary>
        [XmlAttribute]
        public string KLinePositiveColorHtml
        {
            // Save path for the positive colour, the same as for KLineNagativeColorHtml.
            get { return NormalCommon.WinFormColorToHtmlColor(KLinePositiveColor); }

            // Load path: the attribute text replaces KLinePositiveColor.
            set { KLinePositiveColor = NormalCommon.HtmlColorToWinFormColor(value); }
        }

        /// <summary>
        /// 线影颜色
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color KLineShadowColor { get; set; }

        /// <summary>
        /// 线影颜色，Html格式
        /// </summary>
        [XmlAttribute]
        public string KLineShadowColorHtml
        {
            // Save path for the shadow colour.
            get { return NormalCommon.WinFormColorToHtmlColor(KLineShadowColor); }

            // Load path: the attribute text replaces KLineShadowColor.
            set { KLineShadowColor = NormalCommon.HtmlColorToWinFormColor(value); }
        }

        /// <summary>
        /// 是否是3D图
        /// </summary>
        [XmlAttribute]
        public bool Is3DStyle { get; set; }
    }

    /// <summary>
    /// Pairs one goods key with an integer multiplier Times, which defaults to 1, and can emit the
    /// pair as a torsafen NativeInstrumentRate.
    /// </summary>
    public class CTacticsGoodsMappingSetting
    {
        public CTacticsGoodsMappingSetting()
        {
            GoodsKey = new GoodsKey();
            Times = 1;
        }

        /// <summary>
        /// Stores a new GoodsKey built from goods, not goods itself.
        /// </summary>
        public CTacticsGoodsMappingSetting(GoodsKey goods)
        {
            GoodsKey = new GoodsKey(goods);
            Times = 1;
        }

        /// <summary>
        /// Builds a new GoodsKey from src's key and takes src's multiplier.
        /// </summary>
        public CTacticsGoodsMappingSetting(CTacticsGoodsMappingSetting src)
        {
            GoodsKey = new GoodsKey(src.GoodsKey);
            Times = src.Times;
        }

        /// <summary>
        /// 复制下src值
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(CTacticsGoodsMappingSetting src)
        {
            // Writes into the existing GoodsKey through GoodsKey.CopyFrom instead of replacing the
            // reference, so objects already holding this GoodsKey see the new values.
            GoodsKey.CopyFrom(src.GoodsKey);
            Times = src.Times;
        }

        /// <summary>
        /// 品种信息
        /// </summary>
        [XmlElement]
        public GoodsKey GoodsKey { get; set; }

        /// <summary>
        /// 放大倍数
        /// </summary>
        [XmlAttribute]
        public int Times { get; set; }

        /// <summary>
        /// 转成native的结构
        /// </summary>
        /// <returns></returns>
        public torsafen.NativeInstrumentRate ConvertToNativeInstrumentRate()
        {
            // code comes from GoodsKey.ConvertToCodeID and rate is Times, so a mapping with Times
            // 3 yields rate 3; a null GoodsKey throws.
            return new torsafen.NativeInstrumentRate()
            {
                code = this.GoodsKey.ConvertToCodeID(),
                rate = this.Times
            };
        }
    }

    /// <summary>
    /// K线策略设置账户
    /// </summary>
    public class CKLineTacticsAccountSetting
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CKLineTacticsAccountSetting()
        {
            // Starts unselected, without manual confirmation, with an empty account, Times 1.0 and
            // an empty multiplier list. Times is XmlIgnore, so an object loaded by XmlSerializer
            // keeps the 1.0 set here.
            Selected = false;
            EnableManualConfirm = false;
            AccountID = new InvestorAccountID();
            Times = 1.0;
            TacticMultilpierList = new List<CTacticMultiplier>();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="src"></param>
        public CKLineTacticsAccountSetting(CKLineTacticsAccountSetting src)
        {
            // AccountID is assigned as-is, while each multiplier is rebuilt through
            // CTacticMultiplier's copy constructor so the two lists hold separate items.
            Selected = src.Selected;
            EnableManualConfirm = src.EnableManualConfirm;
            Times = src.Times;
            AccountID = src.AccountID;
            TacticMultilpierList = new List<CTacticMultiplier>();
            foreach (CTacticMultiplier item in src.TacticMultilpierList)
            {
                TacticMultilpierList.Add(new CTacticMultiplier(item));
            }
        }

        /// <summary>
        /// 复制下src值
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(CKLineTacticsAccountSetting src)
        {
            // Keeps this list instance and refills it. Passing this same object as src leaves the
            // list empty, because Clear runs before the loop reads the same list.
            Selected = src.Selected;
            EnableManualConfirm = src.EnableManualConfirm;
            Times = src.Times;
            AccountID = src.AccountID;
            TacticMultilpierList.Clear();
            foreach (CTacticMultiplier item in src.TacticMultilpierList)
            {
                TacticMultilpierList.Add(new CTacticMultiplier(item));
            }
        }

        /// <summary>
        /// Replaces only the account; selection, Times, confirmation and multipliers stay as they
        /// were.
        /// </summary>
        public void ResetAccount(InvestorAccountID accountID)
        {
            AccountID = accountID;
        }

        public bool IsTradeUserReal()
        {
            // A missing account, or one whose Index is negative, counts as not real without asking
            // the trade service.
            if (object.ReferenceEquals(null, AccountID) || AccountID.Index < 0)
            {
                return false;
            }
            // Otherwise the account is real only when TradeService.Instance.CanLogout returns null
            // or an empty string for it. The service is asked on every call and nothing is cached.
            return string.IsNullOrEmpty(ZenleTec.Services.Trade.TradeService.Instance.CanLogout(AccountID));
        }

        /// <summary>
        /// 账户
        /// </summary>
        [XmlElement]
        public InvestorAccountID AccountID { get; set; }

        /// <summary>
        /// 是否被选中
        /// </summary>
        [XmlAttribute]
        public bool Selected { get; set; }

        /// <summary>
        /// UseReal && Enable 是否真实交易单, 不论主动被动
        /// </summary>
        [XmlIgnore]
        public bool SeleteAndUserReal
        {
            get
            {
                // The && short-circuits, so the trade service is queried only for selected
                // accounts.
                return this.Selected && this.IsTradeUserReal();
            }
        }

        /// <summary>
        /// 是否真实账户
        /// </summary>
        [XmlIgnore]
        public bool IsTradeAccountIDReal
        {
            get
            {
                // Same test as IsTradeUserReal, without the selection condition, recomputed on
                // each read.
                return this.IsTradeUserReal();
            }
        }

        /// <summary>
        /// 手数Double取整 个人使用; 其他策略使用的话 目前入场不取整
        /// </summary>
        [XmlIgnore]
        public double Times { get; set; }

        /// <summary>
        /// 手动确认信号下单
        /// </summary>
        [XmlAttribute]
        public bool EnableManualConfirm { get; set; }

        /// <summary>
        /// 策略组倍数列表
        /// </summary>
        [XmlArray("TacticMultilpierList"), XmlArrayItem("TacticMultilpier")]
        public List<CTacticMultiplier> TacticMultilpierList { get; set; }

        /// <summary>
        /// Native的转换
        /// </summary>
        /// <returns></returns>
        public NativeTradeAccountBindingInfo ConvertToNativeBindAccountInfo()
        {
            // id comes from AccountID.ConverToNativeInvestorAccountID and rate is Times, so Times
            // 2.0 gives rate 2.0; a null AccountID throws.
            return new NativeTradeAccountBindingInfo()
            {
                id = this.AccountID.ConverToNativeInvestorAccountID(),
                rate = this.Times,
            };
        }
    }

    /// <summary>
    /// 策略倍数
    /// </summary>
    public class CTacticMultiplier
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CTacticMultiplier()
        {
            // Only bShow is set; TacticCode stays null and dMultiplier stays 0 until assigned or
            // deserialized. bShow is XmlIgnore, so every multiplier loaded from XML starts as
            // shown.
            this.bShow = true;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tacticCode"></param>
        /// <param name="dtime"></param>
        /// <param name="show"></param>
        public CTacticMultiplier(string tacticCode, double dtime, bool show)
        {
            // The dtime argument becomes dMultiplier.
            TacticCode = tacticCode;
            dMultiplier = dtime;
            bShow = show;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="src"></param>
        public CTacticMultiplier(CTacticMultiplier src)
        {
            // Copies all three values, including bShow, which the XML does not carry.
            this.TacticCode = src.TacticCode;
            this.dMultiplier = src.dMultiplier;
            this.bShow = src.bShow;
        }

        /// <summary>
        /// 策略组代码
        /// </summary>
        [XmlAttribute]
        public string TacticCode { get; set; }

        /// <summary>
        /// 策略组倍数
        /// </summary>
        [XmlAttribute]
        public double dMultiplier { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        [XmlIgnore]
        public bool bShow { get; set; }
    }
}
