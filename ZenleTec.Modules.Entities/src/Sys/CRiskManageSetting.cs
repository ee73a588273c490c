/*
 * Holds the risk-control settings. The constructor seeds the defaults, and CopyFrom copies every
 * stored value one by one. MarketValueWan shows MarketValue in units of ten thousand and is left
 * out of XML. StrToDateTime builds DateTime values that differ only in time of day.
 */
using System;
using BriviVik.Common;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CRiskManageSetting
    {
        /// <summary>
        /// ConfigVersion, EnableNetPositionTrading, EnableSingleCap, EnableNoDealChechan and
        /// EnableSingleExchangeSecValue are not set here, so they start as 0 or false.
        /// </summary>
        public CRiskManageSetting()
        {
            SingleCap = 10000;
            ClockOpenCap = 90;
            PreMarketValuePercent = 2;
            MarketValue = 5000000;

            NetPosCloseToday = true;
            EnablePositionLimited = true;
            PositionLimited = 100;
            EnableOpenExitSwitch = true;
            StrAttachGoods = "IC.CFFEX;IF.CFFEX;IH.CFFEX;IM.CFFEX";
            StrNetPosionAttachGoods = string.Empty;
            EnableExitTodayHolding = true;
            EnableMarginLimitClose = true;
            TimeThreshold = 30;
            // This carries the fixed date from StrToDateTime; only its time of day differs from
            // other values built the same way.
            LockPositionStartTime = CRiskManageSetting.StrToDateTime("15:13:00");

            SingleExchangeSecValue = 5;

            DefaultDelayMillSec = 50;
        }

        /// <summary>
        /// Every stored property is listed here, and MarketValueWan follows along through
        /// MarketValue. A new stored property has to be added to this method, or it is silently
        /// lost when copying.
        /// </summary>
        public void CopyFrom(CRiskManageSetting src)
        {
            this.ConfigVersion = src.ConfigVersion;

            this.EnableNetPositionTrading = src.EnableNetPositionTrading;
            this.NetPosCloseToday = src.NetPosCloseToday;
            this.EnablePositionLimited = src.EnablePositionLimited;
            this.PositionLimited = src.PositionLimited;
            this.EnableOpenExitSwitch = src.EnableOpenExitSwitch;
            this.StrAttachGoods = src.StrAttachGoods;
            this.StrNetPosionAttachGoods = src.StrNetPosionAttachGoods;
            this.EnableExitTodayHolding = src.EnableExitTodayHolding;
            this.EnableMarginLimitClose = src.EnableMarginLimitClose;
            this.TimeThreshold = src.TimeThreshold;
            this.LockPositionStartTime = src.LockPositionStartTime;
            this.EnableSingleCap = src.EnableSingleCap;
            this.SingleCap = src.SingleCap;
            this.ClockOpenCap = src.ClockOpenCap;
            this.PreMarketValuePercent = src.PreMarketValuePercent;
            this.MarketValue = src.MarketValue;

            this.EnableNoDealChechan = src.EnableNoDealChechan;
            this.EnableSingleExchangeSecValue = src.EnableSingleExchangeSecValue;
            this.SingleExchangeSecValue = src.SingleExchangeSecValue;
            this.DefaultDelayMillSec = src.DefaultDelayMillSec;
        }

        //版本号，用来区分新旧客户端的默认值差异
        public int ConfigVersion { get; set; }

        //启用轧差交易
        public bool EnableNetPositionTrading { get; set; }

        //轧差优先平今
        public bool NetPosCloseToday { get; set; }

        //启用持仓限制
        public bool EnablePositionLimited { get; set; }

        //持仓限制(手)
        public int PositionLimited { get; set; }

        //启用开仓交易开关
        public bool EnableOpenExitSwitch { get; set; }

        //开仓交易开关附加品种
        public string StrAttachGoods { get; set; }

        //轧差交易开关附加品种
        public string StrNetPosionAttachGoods { set; get; }

        //启用离场时轧差全平
        public bool EnableExitTodayHolding { set; get; }

        //启用保证金停止开仓
        public bool EnableMarginLimitClose { get; set; }

        //可用资金预警线(%)
        public double TimeThreshold { get; set; }

        //指定好的上期所切换时间点
        public DateTime LockPositionStartTime { get; set; }

        //启用单笔资金
        public bool EnableSingleCap { get; set; }

        //单笔资金额度 设置的单位是万，具体应该乘以10000
        public int SingleCap { get; set; }

        //今日开仓剩余资金
        public int ClockOpenCap { get; set; }

        //预留估值比例
        public int PreMarketValuePercent { get; set; }

        //估值
        public double MarketValue { get; set; }
        /// <summary>
        /// XmlIgnore keeps only MarketValue in the file. With the default 5,000,000 the getter
        /// returns 500, and setting 300 stores 3,000,000.
        /// </summary>
        [XmlIgnore]
        public double MarketValueWan
        {
            get
            {
                return this.MarketValue / 10000;
            }
            set
            {
                this.MarketValue = value * 10000;
            }
        }

        //启用无成交撤单
        public bool EnableNoDealChechan { get; set; }

        //启用单一交易所流量控制
        public bool EnableSingleExchangeSecValue { get; set; }

        //单一交易所流量控制 5次/秒
        public int SingleExchangeSecValue { get; set; }

        //默认下单延迟时间
        public int DefaultDelayMillSec { get; set; }

        /// <summary>
        /// The time text is appended to a fixed date, so "15:13:00" yields that date at 15:13:00.
        /// Text that Convert.ToDateTime cannot parse throws a FormatException.
        /// </summary>
        public static DateTime StrToDateTime(string baseStr)
        {
            return Convert.ToDateTime("2014-01-01 " + baseStr);
        }
    }
}
