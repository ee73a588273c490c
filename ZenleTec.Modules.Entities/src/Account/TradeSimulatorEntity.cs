/*
 * Defines the data passed between the trade simulator and its views: progress reports for settle,
 * reset, import, export and unregister jobs, timestamped messages, category items grouping fee
 * settings per category, and two setting classes. TradeSimulatorCategoryDefaultSetting holds plain
 * default values. TradeSimulatorCategorySetting instead reads and writes through native commission
 * and margin objects and flags each edit. Its CheckInit rescales ratio-based native values into
 * the units the descriptions show, ten-thousandths for commission and percent for margin, so
 * values read after it are in those units.
 */
using DevExpress.Mvvm;
using System;

using tbnative = torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix;
using System.Collections.Generic;
using CyvaNix.Common;


namespace ZenleTec.Modules.Entities.Account
{
    /// <summary>
    /// 模拟成交结算状态
    /// </summary>
    public class TradeSimulatorRspSettleStatu
    {
        /// <summary>
        /// Percent is a whole number that GetStatuStr prints straight before a % sign.
        /// </summary>
        public TradeSimulatorRspSettleStatu(ETradeSimulatorStatuFlag flag,tbnative.NativeTradeAccountID account, tbnative.NativeError error, int pencent)
        {
            Flag = flag;
            Account = account;
            Error = error;
            Percent = pencent;
        }
        /// <summary>
        /// 结算进度标
        /// </summary>
        public ETradeSimulatorStatuFlag Flag { get; set; }
        /// <summary>
        /// 账户
        /// </summary>
        public tbnative.NativeTradeAccountID Account { get; set; }
        /// <summary>
        /// 错误原因
        /// </summary>
        public tbnative.NativeError Error { get; set; }
        /// <summary>
        /// 百分比
        /// </summary>
        public int Percent { get; set; }

        public string GetStatuStr()
        {
            string statusText = string.Empty;
            // Export and Import omit the account; Settle, Unregister and every other flag, Reset
            // included, append Account?.tradeId.
            switch (Flag)
            {
                case ETradeSimulatorStatuFlag.Export:
                    statusText = "导出进度";
                    break;
                case ETradeSimulatorStatuFlag.Import:
                    statusText = "导入进度";
                    break;
                case ETradeSimulatorStatuFlag.Settle:
                    statusText = "结算进度 " + Account?.tradeId;
                    break;
                case ETradeSimulatorStatuFlag.Unregister:
                    statusText = "注销进度 " + Account?.tradeId;
                    break;
                default:
                    statusText = "重置进度 " + Account?.tradeId;
                    break;
            }

            // A null Error or Account prints as an empty slot; e.g. Settle for account A1 at 50
            // with no error gives the settle label, then "A1 50% " with a trailing space.
            return string.Format("{0} {1}% {2}", statusText, Percent, Error?.note);
        }
    }

    /// <summary>
    /// 提示事件参数
    /// </summary>
    public class TradeSimulatorMsg
    {
        private tbnative.NativeError m_NativeError;
        /// <summary>
        /// Time comes from the local clock when the message object is built.
        /// </summary>
        public TradeSimulatorMsg(tbnative.NativeError nativeError) { m_NativeError = nativeError;  Time = DateTime.Now; }
        /// <summary>
        /// 消息
        /// </summary>
        public string note { get { return m_NativeError?.note; } }
        /// <summary>
        /// 消息时间
        /// </summary>
        public DateTime Time { get; private set; }
    }

    /// <summary>
    /// 全部
    /// </summary>
    public class TradeSimulatorBigCategoryItems: TradeSimulatorBigCategoryItem
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public const string parentld = "";
        /// <summary>
        /// 全部节点标识
        /// </summary>
        public const string Id = "*";
        /// <summary>
        /// Repeats the base constructor's assignments and copies CategoryName into Name; the Id
        /// constant "*" marks this item as the node for all categories.
        /// </summary>
        public TradeSimulatorBigCategoryItems(tbnative.NativeCategory category, List<TradeSimulatorCategorySetting> settings) : base(category, settings)
        {
            Category = category;
            // CategoryName is the description text the native converter gives for the category
            // enum.
            CategoryName = tbnative.CNativeEnumConvert.ConvertToDescription(category);
            Settings = settings;
            Name = CategoryName;
        }
        public string Name { get; set; }
    }

    /// <summary>
    /// 模拟账户交易品种默认设置
    /// </summary>
    public class TradeSimulatorBigCategoryDefaultItem
    {
        public TradeSimulatorBigCategoryDefaultItem(tbnative.NativeCategory category, List<TradeSimulatorCategoryDefaultSetting> settings)
        {
            Category = category;
            CategoryName = tbnative.CNativeEnumConvert.ConvertToDescription(category);
            Settings = settings;
        }
        public tbnative.NativeCategory Category { get; set; }
        public string CategoryName { get; set; }
        public List<TradeSimulatorCategoryDefaultSetting> Settings { get; set; }
    }

    /// <summary>
    /// 模拟账户交易品种项
    /// </summary>
    public class TradeSimulatorBigCategoryItem
    {
        public TradeSimulatorBigCategoryItem(tbnative.NativeCategory category, List<TradeSimulatorCategorySetting> settings)
        {
            Category = category;
            CategoryName = tbnative.CNativeEnumConvert.ConvertToDescription(category);
            Settings = settings;
        }
        public tbnative.NativeCategory Category { get; set; }
        public string CategoryName { get; set; }
        public List<TradeSimulatorCategorySetting> Settings { get; set; }
    }

    /// <summary>
    /// 默认模拟账户交易品种设置类
    /// </summary>
    public class TradeSimulatorCategoryDefaultSetting
    {
        public tbnative.NativeCommissionRate Rate;
        public tbnative.NativeMarginRate Margin;

        /// <summary>
        /// Defaults: commission 1 per lot for open, close and close-today; margin 1000 * 0.01 = 10
        /// for both sides on the percent basis; slip-point mode PointByNum with value 1;
        /// opponent-price orders; MarketStep 10. The Rate and Margin fields are not set here and
        /// stay null.
        /// </summary>
        public TradeSimulatorCategoryDefaultSetting()
        {
            CategoryCode = "默认";
            CommissionFlag = ETradeSimulatorCommissionFlag.AccountByNum;
            CommissionOpen = 1;
            CommissionClose = 1;
            CommissionCloseToday = 1;
            MarginFlag = ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            LongMargin = 1000 * 0.01;
            ShortMargin = 1000 * 0.01;
            SlipPointMode = ZenleTec.Modules.Entities.TradeUnit.ETradeSlipPoint.PointByNum;
            SlipPointValue = 1;
            OrderMode = ZenleTec.Modules.Entities.TradeUnit.EOrderMode.ORDER_PRICE_OPP;
            MarketStep = 10;
        }

        public tbnative.NativeCategoryID Category { get; set; }
        public bool IsRateChanged { get; set; }

        public bool IsRateEmpty { get; set; }
        public bool IsMarginChanged { get; set; }

        public bool IsMarginEmpty { get; set; }
        public string ExchangeName { get; set; }
        public string CategoryCode { get; set; }
        public string Key { get; set; }

        public ETradeSimulatorMarginFlag MarginFlag { get; set; }

        public double LongMargin { get; set; }

        public double ShortMargin { get; set; }

        public ETradeSimulatorCommissionFlag CommissionFlag { get; set; }

        public double CommissionOpen { get; set; }

        public double CommissionClose { get; set; }
        public double CommissionCloseToday { get; set; }
        public ETradeSlipPoint SlipPointMode { get; set; }

        public string SlipPointModeDesc
        {
            get
            {
                return NormalCommon.GetDesciption(SlipPointMode);
            }
        }

        public double SlipPointValue { get; set; }
        public EOrderMode OrderMode { get; set; }

        public string OrderModeDesc
        {
            get
            {
                return NormalCommon.GetDesciption(OrderMode);
            }
        }
        public int MarketStep { get; set; }
    }

    /// <summary>
    /// 模拟账户交易品种设置类
    /// </summary>
    public class TradeSimulatorCategorySetting
    {
        /// <summary>
        /// Native objects that the commission and margin properties read and write directly; either
        /// may be null, and CheckInit records that in IsRateEmpty and IsMarginEmpty.
        /// </summary>
        private tbnative.NativeCommissionRate Rate;
        private tbnative.NativeMarginRate Margin;

        public TradeSimulatorCategorySetting(tbnative.NativeCategoryID category, tbnative.NativeCommissionRate rate, tbnative.NativeMarginRate margin)
        {
            // An empty category code becomes "默认" before Category is stored, so CategoryCode and
            // Key never carry an empty code.
            if(string.IsNullOrEmpty(category.CategoryCode))
            {
                category.CategoryCode = "默认";
            }
            Category = category;
            // An unknown exchange gives an empty ExchangeName, so Key then starts with the dot.
            ExchangeName = category.ExchangeID == tbnative.NativeExchange.UnknownExchange ? string.Empty : tbnative.CNativeEnumConvert.ConvertToDescription(category.ExchangeID);
            // Example: exchange description E and code IO give "E.IO", and an options category
            // becomes "Options.E.IO", which keeps it apart from a non-option category with the
            // same exchange and code.
            Key = ExchangeName + "." + category.CategoryCode;
            if (category.BigCategory == tbnative.NativeCategory.CategoryOptions)
            {
                Key = "Options." + Key;
            }
            
            this.Rate = rate;
            this.Margin = margin;
        }

        public void CheckInit()
        {
            // A missing native object only sets the empty flag; the properties below dereference
            // Rate and Margin, so reading or writing them needs the matching object present.
            if (Rate == null)
            {
                IsRateEmpty = true;
            }
            // Ratio commission is multiplied by 10000 to show ten-thousandths: a native open rate
            // of 0.0001 becomes 1, written back into the native object.
            if (Rate != null && Rate.detail.modelType == tbnative.FeeModelType.Ratio)
            {
                double times = 10000;
                Rate.detail.open = Rate.detail.open * times;
                Rate.detail.close = Rate.detail.close * times;
                Rate.detail.closeToday = Rate.detail.closeToday * times;
            }
            if (Margin == null)
            {
                IsMarginEmpty = true;
            }
            if (Margin != null && Margin.detail.modelType == tbnative.FeeModelType.Ratio)
            {
                // Ratio margin is multiplied by 100 to show percent: a native 0.1 becomes 10.
                double times = 100;
                Margin.detail.longMargin = Margin.detail.longMargin * times;
                Margin.detail.shortMargin = Margin.detail.shortMargin * times;
            }
        }

        public tbnative.NativeCategoryID Category { get; private set; }
        public bool IsRateChanged { get; private set; }

        public bool IsRateEmpty { get; private set; }
        public bool IsMarginChanged { get; private set; }

        public bool IsMarginEmpty { get; private set; }

        public string ExchangeName { get; set; }
        public string CategoryCode { get { return Category.CategoryCode; } }
        public string Key { get; private set; }

        public ETradeSimulatorMarginFlag MarginFlag
        {
            get
            {
                // Unit reads as AccountByNum; every other model type reads as
                // PercentOfTotalAccount.
                return Margin.detail.modelType == tbnative.FeeModelType.Unit ?
                     ETradeSimulatorMarginFlag.AccountByNum : ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            }
            set
            {
                // Only the model type changes; the stored long and short values are not rescaled
                // when the basis switches.
                this.Margin.detail.modelType = value == ETradeSimulatorMarginFlag.AccountByNum ? tbnative.FeeModelType.Unit : tbnative.FeeModelType.Ratio;
                // Each write raises the changed flag, even when the new value equals the old one.
                IsMarginChanged = true;
            }
        }

        public double LongMargin
        {
            get
            {
                return Margin.detail.longMargin;
            }
            set
            {
                this.Margin.detail.longMargin = value;
                IsMarginChanged = true;
            }
        }

        public double ShortMargin
        {
            get
            {
                return Margin.detail.shortMargin;
            }
            set
            {
                this.Margin.detail.shortMargin = value;
                IsMarginChanged = true;
            }
        }

        public ETradeSimulatorCommissionFlag CommissionFlag
        {
            get
            {
                return Rate.detail.modelType == tbnative.FeeModelType.Unit ?
                    ETradeSimulatorCommissionFlag.AccountByNum : ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            }
            set
            {
                // Mirrors MarginFlag: AccountByNum writes Unit, the other flag writes Ratio, and
                // the amounts keep their current numbers.
                this.Rate.detail.modelType = value == ETradeSimulatorCommissionFlag.AccountByNum ? tbnative.FeeModelType.Unit : tbnative.FeeModelType.Ratio;
                IsRateChanged = true;
            }
        }

        public double CommissionOpen
        {
            get
            {
                return Rate.detail.open;
            }
            set
            {
                // The open, close and close-today setters each write the native detail directly
                // and raise IsRateChanged.
                Rate.detail.open = value;
                IsRateChanged = true;
            }
        }

        public double CommissionClose
        {
            get
            {
                return Rate.detail.close;
            }
            set
            {
                Rate.detail.close = value;
                IsRateChanged = true;
            }
        }

        public double CommissionCloseToday
        {
            get
            {
                return Rate.detail.closeToday;
            }
            set
            {
                Rate.detail.closeToday = value;
                IsRateChanged = true;
            }
        }
    }

    /// <summary>
    /// 用来传递 云端云平台功能跳转参数的类
    /// </summary>
    public class TradeCloudJumpArgs
    {
        /// <summary>
        ///说明
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 特权功能类型
        /// </summary>
        public tbnative.NativePrivilegeType PrivilegeType { get; set; }

        /// <summary>
        /// 券商
        /// </summary>
        public string BrokerId { get; set; }

        /// <summary>
        /// 统一账号id
        /// </summary>
        public string Comdid { get; set; }

        /// <summary>
        /// 交易账号
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 交易券商标识，如HTFUT
        /// </summary>
        public string TrdBrokerId { get; set; }

        /// <summary>
        /// 模拟交易维度 0：全部 1：实盘账户 2：模拟账户
        /// </summary>
        public int Source { get; set; }
    }
}
