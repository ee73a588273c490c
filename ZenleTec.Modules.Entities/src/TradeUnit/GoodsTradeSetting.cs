/*
 * Holds one instrument's trading fee parameters for a trade unit as bindable properties that
 * XmlSerializer stores as attributes: margin rates, an interest percent, open, close and
 * close-today commissions, and slippage. Values come in from another GoodsTradeSetting, either
 * whole or in groups, or from a NativeInstrumentTradeSetting. They go back out through
 * CopyToNative, which reverses the import conversions: a whole percent becomes a fraction, and
 * margins outside the Ratio model are divided by 100. The setters for the flags and the slippage
 * mode also raise change notifications for their matching description text, so bound labels
 * refresh.
 */
using ZenleTec.Modules.Entities.Account;
using torsafen;
using System.Xml.Serialization;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 交易单元商品交易的服务费、比例(参数设置)
    /// </summary>
    public class GoodsTradeSetting : BindableBase
    {
        /// <summary>
        /// 拷贝
        /// </summary>
        public GoodsTradeSetting(GoodsTradeSetting src)
        {
            // Copies every persisted setting, but not TradeServiceDirection, so the new object
            // keeps that property's default value.
            CurrentPercent = src.CurrentPercent;
            LongMargin = src.LongMargin;
            ShortMargin = src.ShortMargin;
            CommissionFlag = src.CommissionFlag;
            MarginFlag = src.MarginFlag;
            CommissionOpen = src.CommissionOpen;
            CommissionClose = src.CommissionClose;
            CommissionCloseToday = src.CommissionCloseToday;
            SlipPointMode = src.SlipPointMode;
            SlipPointValue = src.SlipPointValue;
        }

        /// <summary>
        /// 转换
        /// </summary>
        public GoodsTradeSetting(NativeInstrumentTradeSetting src)
        {
            // Native interest rate is a fraction and CurrentPercent is a whole percent; the value
            // is rounded to the nearest whole percent, so 0.0125 becomes 1, not 1.25.
            CurrentPercent = (int)System.Math.Round(src.dInterestRate * 100.0);
            // The margin model decides both the scale and the flag. A Ratio model keeps the
            // margins as they are and maps to AccountByNum. Any other model type is multiplied by
            // 100 and maps to PercentOfTotalAccount, so 0.12 becomes 12.0.
            if (src.marginRate.modelType == FeeModelType.Ratio)
            {
                LongMargin = src.marginRate.longMargin;
                ShortMargin = src.marginRate.shortMargin;
            }
            else
            {
                LongMargin = src.marginRate.longMargin * 100.0;
                ShortMargin = src.marginRate.shortMargin * 100.0;
            }
            MarginFlag = src.marginRate.modelType == FeeModelType.Ratio ? ETradeSimulatorMarginFlag.AccountByNum : ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            // Commission values are copied without scaling under either model; only the flag
            // follows the model type, with Ratio giving AccountByNum.
            CommissionFlag = src.commissionRate.modelType == FeeModelType.Ratio ? ETradeSimulatorCommissionFlag.AccountByNum : ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            CommissionOpen = src.commissionRate.open;
            CommissionClose = src.commissionRate.close;
            CommissionCloseToday = src.commissionRate.closeToday;
            // The integer is cast to the enum without a range check, so an unknown native value
            // yields an undefined ETradeSlipPoint, which SlipPointModeDesc treats like any
            // non-PointByNum mode.
            SlipPointMode = (ETradeSlipPoint)src.nSlippageType;
            SlipPointValue = src.dSlippage;
        }


        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs. Defaults are 10.0 margins on both
        /// sides in percent mode, percent commissions of 1.0, and a slippage of 1.0 in PointByNum
        /// mode.
        /// </summary>
        public GoodsTradeSetting()
        {
            CurrentPercent = 0;
            LongMargin = 10.0;
            ShortMargin = 10.0;
            CommissionFlag = ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            MarginFlag = ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            CommissionOpen = 1.0;
            CommissionClose = 1.0;
            CommissionCloseToday = 1.0;
            SlipPointMode = ETradeSlipPoint.PointByNum;
            SlipPointValue = 1.0;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public void CopyFrom(NativeInstrumentTradeSetting src)
        {
            // Same conversion as the converting constructor, but applied to an existing instance,
            // so each changed property raises its notification to bound views.
            CurrentPercent = (int)System.Math.Round(src.dInterestRate * 100.0);
            if (src.marginRate.modelType == FeeModelType.Ratio)
            {
                LongMargin = src.marginRate.longMargin;
                ShortMargin = src.marginRate.shortMargin;
            }
            else
            {
                LongMargin = src.marginRate.longMargin * 100.0;
                ShortMargin = src.marginRate.shortMargin * 100.0;
            }
            MarginFlag = src.marginRate.modelType == FeeModelType.Ratio ? ETradeSimulatorMarginFlag.AccountByNum : ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            CommissionFlag = src.commissionRate.modelType == FeeModelType.Ratio ? ETradeSimulatorCommissionFlag.AccountByNum : ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            CommissionOpen = src.commissionRate.open;
            CommissionClose = src.commissionRate.close;
            CommissionCloseToday = src.commissionRate.closeToday;
            SlipPointMode = (ETradeSlipPoint)src.nSlippageType;
            SlipPointValue = src.dSlippage;
        }

        /// <summary>
        /// Copies only the chosen groups. bPercent covers the interest percent, both margins and
        /// the margin flag; bService covers the commission flag and the three commission values;
        /// bSlipPoint covers the slippage mode and value. TradeServiceDirection is never copied.
        /// </summary>
        public void CopyFrom(GoodsTradeSetting src, bool bPercent = true, bool bService = true, bool bSlipPoint = true)
        {
            if (bPercent)
            {
                this.CurrentPercent = src.CurrentPercent;
                this.LongMargin = src.LongMargin;
                this.ShortMargin = src.ShortMargin;
                this.MarginFlag = src.MarginFlag;
            }

            if (bService)
            {
                this.CommissionFlag = src.CommissionFlag;
                this.CommissionOpen = src.CommissionOpen;
                this.CommissionClose = src.CommissionClose;
                this.CommissionCloseToday = src.CommissionCloseToday;
            }

            if (bSlipPoint)
            {
                this.SlipPointMode = src.SlipPointMode;
                this.SlipPointValue = src.SlipPointValue;
            }
        }

        /// <summary>
        /// 保证金(多方)
        /// </summary>
        [XmlAttribute]
        public double LongMargin
        {
            get { return GetProperty(() => LongMargin); }
            set { SetProperty(() => LongMargin, value); }
        }

        /// <summary>
        /// 保证金(空方)
        /// </summary>
        [XmlAttribute]
        public double ShortMargin
        {
            get { return GetProperty(() => ShortMargin); }
            set { SetProperty(() => ShortMargin, value); }
        }

        /// <summary>
        /// 当前比例
        /// </summary>
        [XmlAttribute]
        public int CurrentPercent
        {
            get { return GetProperty(() => CurrentPercent); }
            set { SetProperty(() => CurrentPercent, value); }
        }

        /// <summary>
        /// 保证金标志
        /// </summary>
        [XmlAttribute]
        public ETradeSimulatorMarginFlag MarginFlag
        {
            get { return GetProperty(() => MarginFlag); }
            // SecurityChargeDesc is computed from this flag, so its change is raised here for
            // bindings to re-read the unit text.
            set { SetProperty(() => MarginFlag, value); RaisePropertyChanged(() => SecurityChargeDesc); }
        }

        /// <summary>
        /// 服务费标志
        /// </summary>
        [XmlAttribute]
        public ETradeSimulatorCommissionFlag CommissionFlag
        {
            get { return GetProperty(() => CommissionFlag); }
            // ServiceChargeDesc is computed from this flag and is refreshed the same way.
            set { SetProperty(() => CommissionFlag, value); RaisePropertyChanged(() => ServiceChargeDesc); }
        }

        /// <summary>
        /// 手续费开仓
        /// </summary>
        [XmlAttribute]
        public double CommissionOpen
        {
            get { return GetProperty(() => CommissionOpen); }
            set { SetProperty(() => CommissionOpen, value); }
        }

        /// <summary>
        /// 手续费平仓
        /// </summary>
        [XmlAttribute]
        public double CommissionClose
        {
            get { return GetProperty(() => CommissionClose); }
            set { SetProperty(() => CommissionClose, value); }
        }

        /// <summary>
        /// 手续费平今
        /// </summary>
        [XmlAttribute]
        public double CommissionCloseToday
        {
            get { return GetProperty(() => CommissionCloseToday); }
            set { SetProperty(() => CommissionCloseToday, value); }
        }

        /// <summary>
        /// 保证金标志描述
        /// </summary>
        [XmlIgnore]
        public string SecurityChargeDesc
        {
            get
            {
                // Only AccountByNum gets the amount unit; every other flag value gets the percent
                // sign.
                return this.MarginFlag == ETradeSimulatorMarginFlag.AccountByNum ? "元" : "%";
            }
        }

        /// <summary>
        /// 服务费标志描述
        /// </summary>
        [XmlIgnore]
        public string ServiceChargeDesc
        {
            get
            {
                // Uses the same AccountByNum test as SecurityChargeDesc; any other flag value
                // returns the two-character text instead.
                return this.CommissionFlag == ETradeSimulatorCommissionFlag.AccountByNum ? "元" : "%%";
            }
        }

        /// <summary>
        /// 手续费产生方向
        /// </summary>
        [XmlIgnore]
        public ETradeServiceDirection TradeServiceDirection
        {
            // No constructor or copy method sets this property and it is excluded from XML, so it
            // holds the enum's default value until assigned at run time.
            get { return GetProperty(() => TradeServiceDirection); }
            set { SetProperty(() => TradeServiceDirection, value); }
        }

        /// <summary>
        /// 滑点类型
        /// </summary>
        [XmlAttribute]
        public ETradeSlipPoint SlipPointMode
        {
            get { return GetProperty(() => SlipPointMode); }
            // Raises SlipPointModeDesc so the unit label follows the mode.
            set { SetProperty(() => SlipPointMode, value); RaisePropertyChanged(() => SlipPointModeDesc); }
        }

        /// <summary>
        /// 滑点数值
        /// </summary>
        [XmlAttribute]
        public double SlipPointValue
        {
            get { return GetProperty(() => SlipPointValue); }
            set { SetProperty(() => SlipPointValue, value); }
        }

        [XmlIgnore]
        public string SlipPointModeDesc
        {
            get
            {
                var mode = this.SlipPointMode;
                // Only PointByNum gives the amount unit; every other mode, including undefined
                // values produced by the int cast, gives the other label.
                return mode == ETradeSlipPoint.PointByNum ? "元" : "跳";
            }
        }

        /// <summary>
        /// 转为商品交易设置
        /// </summary>
        /// <returns></returns>
        public NativeInstrumentTradeSetting ConvertToNativeInstrumentTradeSetting()
        {
            // Builds a new native object and fills its margin, interest, commission and slippage
            // fields through CopyToNative.
            var nativeSet = new NativeInstrumentTradeSetting();
            CopyToNative(nativeSet);
            return nativeSet;
        }

        public void CopyToNative(NativeMarginRateDetail dest)
        {
            // Reverses the import mapping. AccountByNum becomes Ratio with the margins copied
            // unchanged; every other flag becomes Unit with the margins divided by 100, so the
            // default 10.0 becomes 0.1. Any imported non-Ratio model type is therefore written
            // back as Unit.
            dest.modelType = (this.MarginFlag == ETradeSimulatorMarginFlag.AccountByNum) ? FeeModelType.Ratio : FeeModelType.Unit;
            if (dest.modelType == FeeModelType.Unit)
            {
                dest.longMargin = this.LongMargin / 100;
                dest.shortMargin = this.ShortMargin / 100;
            }
            else
            {
                dest.longMargin = this.LongMargin;
                dest.shortMargin = this.ShortMargin;
            }
        }

        public void CopyToNative(NativeInstrumentTradeSetting dest)
        {
            // A new margin detail replaces whatever dest held, and the overload above then fills
            // it.
            dest.marginRate = new NativeMarginRateDetail();
            CopyToNative(dest.marginRate);
            // Dividing by 100.0 keeps the result in floating point; integer division would turn a
            // CurrentPercent of 1 into 0 instead of 0.01.
            dest.dInterestRate = CurrentPercent / 100.0;
            // Commissions go out unscaled, matching how they are read in; only the model type is
            // derived from CommissionFlag.
            dest.commissionRate = new NativeCommissionRateDetail() { open = CommissionOpen, close = CommissionClose, closeToday = CommissionCloseToday, modelType = (this.CommissionFlag == ETradeSimulatorCommissionFlag.AccountByNum) ? FeeModelType.Ratio : FeeModelType.Unit };
            dest.nSlippageType = (int)SlipPointMode;
            dest.dSlippage = SlipPointValue;
        }
    }
}
