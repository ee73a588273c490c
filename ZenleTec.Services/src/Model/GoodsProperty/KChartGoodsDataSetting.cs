/*
 * Holds the K-chart data options for one goods and converts them to and from the native quote and
 * layer bit flags. The options cover rights adjustment, day/night range, KCut trade-time handling,
 * data source and quote mode. UpdateByFlag decodes a quote word and a layer word into the typed
 * properties. GetLayerFlag rebuilds a layer word by OR-ing bits derived from DataSourceType onto
 * the stored raw LayerFlag. The copy constructor, CopyFrom, CopyKCutSetting and CopyProperty move
 * subsets of the options between instances, and CheckChange reports whether any compared option
 * differs.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix;

namespace ZenleTec.Services.Model.GoodsProperty
{
    /// <summary>
    /// Trading sessions the chart data covers. UpdateByFlag picks Day or Night from the native
    /// only-day and only-night bits, and All when neither is set.
    /// </summary>
    public enum EKChartDataRange
    {
        [EnumDescription("日盘")]
        Day = 0,
        [EnumDescription("夜盘")]
        Night,
        [EnumDescription("全部")]
        All,
    }

    /// <summary>
    /// Rights-adjustment mode. UpdateByFlag and the bool FormerRights view only ever produce None
    /// or Back, so Pre survives only when set directly, copied by the copy constructor, or copied
    /// via CopyProperty with "eFormerRights".
    /// </summary>
    public enum EFormerRights
    {
        [EnumDescription("不复权")]
        None = 0,
        [EnumDescription("前复权")]
        Pre, 
        [EnumDescription("后复权")]
        Back, 
    }

    /// <summary>
    /// How KCut bars relate to trading hours. UpdateByFlag maps the equidistant bit to Normal, the
    /// trade-time-normal bit to Distant, and neither bit to Include; KCutTradeTimeFlagToTip gives
    /// the hint text for each.
    /// </summary>
    public enum EKCutTradeTimeFlag
    {
        [EnumDescription("连续时间等距")]
        Normal = 0,
        [EnumDescription("有效交易时段")]
        Include = 1,
        [EnumDescription("完全交易时段")]
        Distant = 2,
    }

    /// <summary>
    /// Data-source bits. UpdateByFlag sets exactly one of ByUser or ByFormular and may add NotRpt,
    /// and GetLayerFlag turns each set bit back into a native layer bit.
    /// </summary>
    [Flags]
    public enum eDataSourceType
    {
        None = 0,
        ByUser = 1,
        ByFormular = 2,
        NotRpt = 4,
    }

    /// <summary>
    /// Bits choosing what to copy; All is 7, the OR of the three single bits.
    /// </summary>
    [Flags]
    public enum EDataRangeCopyFlag
    {
        GoodsKey = 1,
        Term = 2,
        Range = 4,
        All = GoodsKey | Term | Range,
    }

    public enum ERangeUnit
    {
        [EnumDescription("天")]
        Day = 1,
        [EnumDescription("周")]
        Week = 2,
        [EnumDescription("月")]
        Month = 3,
        [EnumDescription("年")]
        Year = 4,
    }

    /// <summary>
    /// Msec through Month are lengths in milliseconds, for example Hour is 60*60*1000 = 3,600,000.
    /// Tick, Kline500Tick, Kline1000Tick and TERM_CROSS take the values 500 to 503, which lie below
    /// Seconds at 1000.
    /// </summary>
    public enum ETerm : uint
    {
        [EnumDescription("Tick")]
        Tick = 500,
        [EnumDescription("秒")]
        Seconds = 1 * 1000,
        [EnumDescription("分钟")]
        Minitus = 1 * 60 * 1000,
        [EnumDescription("小时")]
        Hour = 1 * 60 * 60 * 1000,
        [EnumDescription("日")]
        Day = 1 * 24 * 3600 * 1000,
        [EnumDescription("周")]
        Week = 1 * 7 * 24 * 3600 * 1000,
        /// <summary>
        /// The 1u operand keeps the product unsigned. 30*24*3600*1000 is 2,592,000,000, which is
        /// above int.MaxValue (2,147,483,647), so int arithmetic would be a compile-time overflow;
        /// the value fits the uint base type.
        /// </summary>
        [EnumDescription("月")]
        Month = 1u * 30 * 24 * 3600 * 1000,
        [EnumDescription("毫秒")]
        Msec = 1,
        [EnumDescription("500Tick")]
        Kline500Tick = 501,
        [EnumDescription("1000Tick")]
        Kline1000Tick = 502,
        [EnumDescription("跨周期")]
        TERM_CROSS = 503,
    }

    /// <summary>
    /// Whether the goods follows its own quote setting or takes no quote; UpdateByFlag picks
    /// NoQuote only when the no-quote-data bit is present.
    /// </summary>
    public enum eTradeQuoteType
    {
        ByGoodsSetting = 0, //按品种设置走
        NoQuote,            //不走行情
    }

    public class KChartGoodsDataSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults are no rights adjustment, All sessions, the quote per goods setting and the
        /// ByUser data source; the FormerRights and eFormerRights assignments both leave None.
        /// </summary>
        public KChartGoodsDataSetting()
        {
            FormerRights = false;
            eKChartDataRange = EKChartDataRange.All;
            eFormerRights = EFormerRights.None;
            TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
            DataSourceType = eDataSourceType.ByUser;
        }

        /// <summary>
        /// Clones src option by option. eFormerRights is copied directly, so Pre survives.
        /// LayerFlag takes src.GetLayerFlag(), which merges src's DataSourceType bits into the raw
        /// word. IsBuildUserIndex is not copied and stays false.
        /// </summary>
        public KChartGoodsDataSetting(KChartGoodsDataSetting src)
        {
            eFormerRights = src.eFormerRights;
            eKChartDataRange = src.eKChartDataRange;
            EnableCC = src.EnableCC;
            EnableKCutTradeTime = src.EnableKCutTradeTime;
            KCutTradeTimeFlag = src.KCutTradeTimeFlag;
            EnableKCutShowEndTime = src.EnableKCutShowEndTime;
            TradeQuoteType = src.TradeQuoteType;
            DataSourceType = src.DataSourceType;
            IsAutoSwapPosition = src.IsAutoSwapPosition;
            LayerFlag = src.GetLayerFlag();
            IsOnlyLocalData = src.IsOnlyLocalData;
        }

        /// <summary>
        /// Builds an instance purely from native flag words; layerFlag defaults to 0, which decodes
        /// as the ByFormular data source.
        /// </summary>
        public KChartGoodsDataSetting(int flag, int layerFlag=0)
        {
            UpdateByFlag(flag, layerFlag);
        }

        public void UpdateByFlag(int flag, int layerFlag)
        {
            // Each test below checks one bit with (flags & bit) == bit, so bits not named here
            // have no effect on the result.
            var quoteFlags = (torsafen.NativeQuoteFlagType)flag;

            if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_NO_QUOTEDATA) == torsafen.NativeQuoteFlagType.QUOTEFLAG_NO_QUOTEDATA)
            {
                TradeQuoteType = eTradeQuoteType.NoQuote;
            }
            else
            {
                TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
            }

            if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_ROLLOVER_FORWARD)
                == torsafen.NativeQuoteFlagType.QUOTEFLAG_ROLLOVER_FORWARD)
            {
                eFormerRights = EFormerRights.Back;
            }else
            {
                eFormerRights = EFormerRights.None;
            }

            // Only-day is tested first, so a word that carries both the only-day and only-night
            // bits gives Day.
            if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_DAY) == torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_DAY)
            {
                eKChartDataRange = EKChartDataRange.Day;
            }
            else if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_NIGHT) == torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_NIGHT)
            {
                eKChartDataRange = EKChartDataRange.Night;
            }else
            {
                eKChartDataRange = EKChartDataRange.All;
            }
            EnableCC = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_CC_DATA) == torsafen.NativeQuoteFlagType.QUOTEFLAG_CC_DATA;
            EnableKCutTradeTime = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME) ==
                torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME;
            // When both bits are set, equidistant wins over trade-time-normal; when neither is
            // set, the mode falls back to Include.
            if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_EQUIDISTANT)
                == torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_EQUIDISTANT)
            {
                KCutTradeTimeFlag = EKCutTradeTimeFlag.Normal;
            }else if ((quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME_NORMAL)
                == torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME_NORMAL)
             {
                KCutTradeTimeFlag = EKCutTradeTimeFlag.Distant;
            }else
            {
                KCutTradeTimeFlag = EKCutTradeTimeFlag.Include;
            }
            EnableKCutShowEndTime = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_SHOW_ENDTIME)
                == torsafen.NativeQuoteFlagType.QUOTEFLAG_KCUT_SHOW_ENDTIME;

            // The raw layer word is kept as given, so GetLayerFlag can later return bits that this
            // method does not decode.
            LayerFlag = layerFlag;
            var layerFlagType = (torsafen.NativeLayerFlagType)layerFlag;
            // Example: a layer word with the user-set and not-report bits gives ByUser | NotRpt
            // (5), and a word of 0 gives ByFormular (2).
            var dataSourceType = eDataSourceType.None;
            //解析数据模式
            if ((layerFlagType & torsafen.NativeLayerFlagType.LAYERFLAG_USER_SET) ==
     torsafen.NativeLayerFlagType.LAYERFLAG_USER_SET)
            {
                dataSourceType |= eDataSourceType.ByUser;
            }
            else
            {
                dataSourceType |= eDataSourceType.ByFormular;
            }
            if ((layerFlagType & torsafen.NativeLayerFlagType.LAYERFLAG_NOT_REPORT) ==
torsafen.NativeLayerFlagType.LAYERFLAG_NOT_REPORT)
            {
                dataSourceType |= eDataSourceType.NotRpt;
            }
            DataSourceType = dataSourceType;

            // These three are auto-properties, so unlike the options above, setting them raises no
            // PropertyChanged.
            IsBuildUserIndex = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_BUILD_USERINDEX) == torsafen.NativeQuoteFlagType.QUOTEFLAG_BUILD_USERINDEX;
            IsAutoSwapPosition = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_AUTO_SWAPPOSITION)
    == torsafen.NativeQuoteFlagType.QUOTEFLAG_AUTO_SWAPPOSITION;

            IsOnlyLocalData = (quoteFlags & torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_LOCAL) ==
    torsafen.NativeQuoteFlagType.QUOTEFLAG_ONLY_LOCAL;
        }

        /// <summary>
        /// True when any compared option differs. TradeQuoteType, IsBuildUserIndex and
        /// IsOnlyLocalData are not compared, and LayerFlag is compared as the raw stored words
        /// rather than through GetLayerFlag.
        /// </summary>
        public bool CheckChange(KChartGoodsDataSetting src)
        {
            return this.eFormerRights != src.eFormerRights
                || this.eKChartDataRange != src.eKChartDataRange
                || this.EnableCC != src.EnableCC
                || this.EnableKCutTradeTime != src.EnableKCutTradeTime
                || this.KCutTradeTimeFlag != src.KCutTradeTimeFlag
                || this.EnableKCutShowEndTime != src.EnableKCutShowEndTime
                || this.IsAutoSwapPosition != src.IsAutoSwapPosition
                || this.LayerFlag != src.LayerFlag
                || !(this.DataSourceType == src.DataSourceType);
        }

        #region 属性
        /// <summary>
        /// 是否除权，此属性请用eFormerRights
        /// </summary>
        [XmlIgnore]
        public bool FormerRights
        {
            // Bool view over eFormerRights: it reads true only for Back, so Pre reads as false;
            // setting true stores Back and setting false stores None.
            get { return this.eFormerRights == EFormerRights.Back; }
            set { this.eFormerRights = value ? EFormerRights.Back : EFormerRights.None; }
        }

        /// <summary>
        /// Stored as an XML attribute; FormerRights is XmlIgnore, so this enum is the only
        /// serialized form of the rights setting.
        /// </summary>
        [XmlAttribute]
        public EFormerRights eFormerRights
        {
            get { return eformerRights; }
            // The change is raised under the name FormerRights, the name of the bool view, not
            // eFormerRights.
            set { eformerRights = value; OnNotifyPropertyChanged("FormerRights"); }
        }
        [XmlAttribute]
        public EKChartDataRange eKChartDataRange
        {
            get { return kchartDataRange; }
            set { kchartDataRange = value; OnNotifyPropertyChanged("eKChartDataRange"); }
        }
        [XmlAttribute]
        public bool EnableCC
        {
            get { return enableCC; }
            set { enableCC = value; OnNotifyPropertyChanged("EnableCC"); }
        }
        [XmlAttribute]
        public bool EnableKCutTradeTime
        {
            get { return enableKCutTradeTime; }
            set { enableKCutTradeTime = value; OnNotifyPropertyChanged("EnableKCutTradeTime"); }
        }
        [XmlAttribute]
        public EKCutTradeTimeFlag KCutTradeTimeFlag
        {
            get { return eKCutTradeTimeFlag; }
            set { eKCutTradeTimeFlag = value; OnNotifyPropertyChanged("KCutTradeTimeFlag"); }
        }
        [XmlAttribute]
        public bool EnableKCutShowEndTime
        {
            get { return enableKCutShowEndTime; }
            set { enableKCutShowEndTime = value; OnNotifyPropertyChanged("EnableKCutShowEndTime"); }

        }

        /// <summary>
        /// 行情选项方式用此结构和普
        /// 通的用区分开
        /// </summary>
        [XmlIgnore]
        public eTradeQuoteType TradeQuoteType
        {
            // Not persisted, so a deserialized instance keeps the constructor's ByGoodsSetting
            // until UpdateByFlag or a copy sets it.
            get;
            set;
        }

        /// <summary>
        /// 数据方式的选择
        /// </summary>
        [XmlAttribute]
        public eDataSourceType DataSourceType
        {
            // Serialized, yet raises no PropertyChanged; a deserialized instance starts from the
            // constructor's ByUser and takes the stored value when the attribute is present.
            get;
            set;
        }

        /// <summary>
        /// 建立用户指标的设置
        /// </summary>
        [XmlIgnore]
        public bool IsBuildUserIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 是否头寸上下翻转
        /// </summary>
        [XmlAttribute]
        public bool IsAutoSwapPosition
        {
            get;
            set;
        }

        /// <summary>
        /// 是否只走本地数据
        /// </summary>
        [XmlIgnore]
        public bool IsOnlyLocalData
        {
            // Not persisted; its value comes only from the only-local quote bit or from a copy.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Backing fields for the properties whose setters raise PropertyChanged.
        /// </summary>
        private EFormerRights eformerRights;
        private EKChartDataRange kchartDataRange;
        private bool enableCC;
        private bool enableKCutTradeTime;
        private EKCutTradeTimeFlag eKCutTradeTimeFlag;
        private bool enableKCutShowEndTime;
        /// <summary>
        /// 该字段不能直接原样返回，必须经过特殊处理，包含传入数据的来源
        /// </summary>
        private int LayerFlag;

        /// <summary>
        /// Starts from the stored raw word and ORs in user-set for ByUser, strategy-set for
        /// ByFormular and not-report for NotRpt. Bits are only added, never cleared, so a user-set
        /// bit already in LayerFlag stays even when DataSourceType is ByFormular. Example:
        /// LayerFlag 0 with ByFormular | NotRpt returns strategy-set | not-report.
        /// </summary>
        public int GetLayerFlag()
        {
            var layerFlagType = (torsafen.NativeLayerFlagType)LayerFlag;
            if ((DataSourceType & eDataSourceType.ByUser) == eDataSourceType.ByUser)
            {
                layerFlagType |= torsafen.NativeLayerFlagType.LAYERFLAG_USER_SET;
            }
            if ((DataSourceType & eDataSourceType.ByFormular) == eDataSourceType.ByFormular)
            {
                layerFlagType |= torsafen.NativeLayerFlagType.LAYERFLAG_STRATEGY_SET;
            }
            if ((DataSourceType & eDataSourceType.NotRpt) == eDataSourceType.NotRpt)
            {
                layerFlagType |= torsafen.NativeLayerFlagType.LAYERFLAG_NOT_REPORT;
            }
            return (int)layerFlagType;
        }

        /// <summary>
        /// Copies the same options as the copy constructor, but eFormerRights goes through the bool
        /// FormerRights, so a src value of Pre arrives as None. With CopyType false, TradeQuoteType
        /// and DataSourceType are kept, yet LayerFlag still takes src.GetLayerFlag(), which carries
        /// src's data-source bits.
        /// </summary>
        public void CopyFrom(KChartGoodsDataSetting src, bool CopyType = true)
        {
            this.FormerRights = src.FormerRights;
            this.eKChartDataRange = src.eKChartDataRange;
            this.EnableCC = src.EnableCC;
            this.EnableKCutTradeTime = src.EnableKCutTradeTime;
            this.KCutTradeTimeFlag = src.KCutTradeTimeFlag;
            this.EnableKCutShowEndTime = src.EnableKCutShowEndTime;
            if (CopyType)
            {
                this.TradeQuoteType = src.TradeQuoteType;
                this.DataSourceType = src.DataSourceType;
            }
            IsAutoSwapPosition = src.IsAutoSwapPosition;
            LayerFlag = src.GetLayerFlag();
            IsOnlyLocalData = src.IsOnlyLocalData;
        }

        /// <summary>
        /// Copies only the three KCut options and leaves rights, range, data source and flags as
        /// they are.
        /// </summary>
        public void CopyKCutSetting(KChartGoodsDataSetting src)
        {
            this.EnableKCutTradeTime = src.EnableKCutTradeTime;
            this.KCutTradeTimeFlag = src.KCutTradeTimeFlag;
            this.EnableKCutShowEndTime = src.EnableKCutShowEndTime;
        }

        /// <summary>
        /// Copies one option chosen by name; any other name, including those of the
        /// auto-properties, is ignored. The eFormerRights setter raises the name FormerRights, and
        /// passing "FormerRights" here copies only Back or None, whereas "eFormerRights" copies Pre
        /// exactly.
        /// </summary>
        public void CopyProperty(KChartGoodsDataSetting src, string propertyName)
        {
            switch (propertyName)
            {
                case "FormerRights":
                    this.FormerRights = src.FormerRights;
                    break;
                case "eFormerRights":
                    this.eFormerRights = src.eFormerRights;
                    break;
                case "eKChartDataRange":
                    this.eKChartDataRange = src.eKChartDataRange;
                    break;
                case "EnableCC":
                    this.EnableCC = src.EnableCC;
                    break;
                case "EnableKCutTradeTime":
                    this.EnableKCutTradeTime = src.EnableKCutTradeTime;
                    break;
                case "KCutTradeTimeFlag":
                    this.KCutTradeTimeFlag = src.KCutTradeTimeFlag;
                    break;
                case "EnableKCutShowEndTime":
                    this.EnableKCutShowEndTime = src.EnableKCutShowEndTime;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears auto-swap and the raw layer word; DataSourceType is untouched, so GetLayerFlag
        /// afterwards returns only the bits derived from it.
        /// </summary>
        public void ResetCoreFlags()
        {
            IsAutoSwapPosition = false;
            LayerFlag = 0;
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached; with no handler
        /// attached, the change goes unreported.
        /// </summary>
        void OnNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// Normal and Include each get their own hint text; Distant, like any other value, falls to
        /// the default text.
        /// </summary>
        public static string KCutTradeTimeFlagToTip(EKCutTradeTimeFlag flag)
        {
            switch (flag)
            {
                case EKCutTradeTimeFlag.Normal:
                    return "开始结束可能在非交易时段";
                case EKCutTradeTimeFlag.Include:
                    return "结束可能在非交易时段";
                default:
                    return "均在交易时段";
            }
        }
    }

}
