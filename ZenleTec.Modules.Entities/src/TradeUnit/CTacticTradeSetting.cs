/*
 * Holds the trade settings for one strategy inside a trade unit as a bindable, XML-serializable
 * object, and moves them to and from the engine's NativeStrategyTradeSetting. Most properties
 * store values through BindableBase GetProperty/SetProperty, so bound views get change notices;
 * the signal-start and trade-count properties are plain auto-properties and raise none. Values
 * come from defaults, from a full copy, from another instance through CopyFrom (optionally gated
 * by an EnableBatchSettingModel), or from the engine structure, whose initial capital is the only
 * field read back. CheckSetFirstStartTime stamps the signal start time once, and
 * ConvertToNativeStrategyTradeSetting then passes it to the engine together with the capital and
 * signal limits.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 交易单元中持有的媒体（策略）的交易设置
    /// </summary>
    public class CTacticTradeSetting : BindableBase
    {
        /// <summary>
        /// 无参构造函数（用于序列化）
        /// </summary>
        public CTacticTradeSetting()
        {
            // IgnoreHistorySignal, SignalBeginMillSecTime, EnableSignalBeginBar and
            // EnableMaxTradeCount are not assigned here and stay false or 0. A new instance
            // therefore has no start time, and CheckSetFirstStartTime will stamp one.
            AllowOpenOnEnd = false;
            CalExpandWhenOpti = true;
            RptByReturnRate = false;
            RptIncLossOutGain = false;

            IniMargin = 20000000;
            MaxOpenOnEndNum = 0;
            MaxPositionNum = 200;
            NumForAverDrawdownCal = 5;
            VolType = EVolType.TRADE_VOLUMN_TYPE_VOL;
            Vol = 1;
            ZXSPDefault = 95;
            ZXSPSampleSizeDefault = 10000;
            SignalBeginBar = 1;
            // MaxTradeCount is only flagged to the engine when EnableMaxTradeCount is true, and
            // that flag stays false after this constructor.
            MaxTradeCount = -1;
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="src"></param>
        public CTacticTradeSetting(CTacticTradeSetting src)
        {
            // Copies every stored property, including the signal-start and trade-count fields.
            // NotCalExpandWhenOpti needs no copy because it is computed from CalExpandWhenOpti.
            AllowOpenOnEnd = src.AllowOpenOnEnd;
            CalExpandWhenOpti = src.CalExpandWhenOpti;
            RptByReturnRate = src.RptByReturnRate;
            RptIncLossOutGain = src.RptIncLossOutGain;

            VolType = src.VolType;
            IniMargin = src.IniMargin;
            IgnoreHistorySignal = src.IgnoreHistorySignal;
            SignalBeginMillSecTime = src.SignalBeginMillSecTime;
            EnableSignalBeginBar = src.EnableSignalBeginBar;
            SignalBeginBar = src.SignalBeginBar;
            EnableMaxTradeCount = src.EnableMaxTradeCount;
            MaxTradeCount = src.MaxTradeCount;
            MaxOpenOnEndNum = src.MaxOpenOnEndNum;
            MaxPositionNum = src.MaxPositionNum;
            NumForAverDrawdownCal = src.NumForAverDrawdownCal;
            Vol = src.Vol;
            ZXSPDefault = src.ZXSPDefault;
            ZXSPSampleSizeDefault = src.ZXSPSampleSizeDefault;
        }

        /// <summary>
        /// Only the initial capital is taken from the engine structure. Every other property keeps
        /// the default value set by the parameterless constructor.
        /// </summary>
        public CTacticTradeSetting(NativeStrategyTradeSetting src) : this()
        {
            IniMargin = src.dInitCapital;
        }

        /// <summary>
        /// Takes only the initial capital from the trade unit's settings; every other strategy
        /// setting keeps its current value.
        /// </summary>
        public void Update(CTradeUnitTradeSetting tradeUnitTradeSetting)
        {
            IniMargin = tradeUnitTradeSetting.IniMargin;
        }

        /// <summary>
        /// 交易量类型
        /// </summary>
        [XmlAttribute]
        public EVolType VolType
        {
            get { return GetProperty(() => VolType); }
            set { SetProperty(() => VolType, value); }
        }

        /// <summary>
        /// 交易量
        /// </summary>
        [XmlAttribute]
        public uint Vol
        {
            get { return GetProperty(() => Vol); }
            set { SetProperty(() => Vol, value); }
        }

        /// <summary>
        /// 初始资金
        /// </summary>
        [XmlAttribute]
        public double IniMargin
        {
            get { return GetProperty(() => IniMargin); }
            set { SetProperty(() => IniMargin, value); }
        }

        /// <summary>
        /// ConvertToNativeStrategyTradeSetting always marks this value as set, so the engine always
        /// receives it.
        /// </summary>
        [XmlAttribute]
        public bool IgnoreHistorySignal
        {
            get { return GetProperty(() => IgnoreHistorySignal); }
            set { SetProperty(() => IgnoreHistorySignal, value); }
        }

        /// <summary>
        /// These five are plain auto-properties, so assigning them in code raises no
        /// PropertyChanged, unlike the GetProperty/SetProperty-backed properties.
        /// </summary>
        [XmlAttribute]
        public long SignalBeginMillSecTime { get; set; }

        [XmlAttribute]
        public bool EnableSignalBeginBar { get; set; }

        [XmlAttribute]
        public long SignalBeginBar { get; set; }

        [XmlAttribute]
        public bool EnableMaxTradeCount { get; set; }

        [XmlAttribute]
        public long MaxTradeCount { get; set; }

        [XmlAttribute]
        public bool AllowOpenOnEnd
        {
            get { return GetProperty(() => AllowOpenOnEnd); }
            set { SetProperty(() => AllowOpenOnEnd, value); }
        }

        /// <summary>
        /// 开仓方向为Long时，多头方向允许的最大建仓数量(0表示不允许加仓)
        /// 开仓方向为Short时，空头方向允许的最大建仓数量(0表示不允许加仓)
        /// </summary>
        [XmlAttribute]
        public int MaxOpenOnEndNum
        {
            get { return GetProperty(() => MaxOpenOnEndNum); }
            set { SetProperty(() => MaxOpenOnEndNum, value); }
        }

        /// <summary>
        /// 持仓手数的上限(持仓超过此手数就不能开仓)
        /// </summary>
        [XmlAttribute]
        public int MaxPositionNum
        {
            get { return GetProperty(() => MaxPositionNum); }
            set { SetProperty(() => MaxPositionNum, value); }
        }

        /// <summary>
        /// 计算交易设置扩大了
        /// </summary>
        [XmlAttribute]
        public bool CalExpandWhenOpti
        {
            get { return GetProperty(() => CalExpandWhenOpti); }
            set
            {
                SetProperty(() => CalExpandWhenOpti, value);
                // NotCalExpandWhenOpti has no storage of its own, so its change notice is raised
                // here. Without this line, a view bound to the inverted value would not refresh.
                this.RaisePropertyChanged("NotCalExpandWhenOpti");
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        [XmlIgnore]
        public bool NotCalExpandWhenOpti
        {
            // Inverse of CalExpandWhenOpti for binding. The setter goes through CalExpandWhenOpti,
            // so both notices fire, and only CalExpandWhenOpti is written to XML.
            get { return !CalExpandWhenOpti; }
            set { CalExpandWhenOpti = !value; }
        }

        /// <summary>
        /// 计算平均回撤率所需资金曲线数占交易笔数的比值 
        /// </summary>
        [XmlAttribute]
        public int NumForAverDrawdownCal
        {
            get { return GetProperty(() => NumForAverDrawdownCal); }
            set { SetProperty(() => NumForAverDrawdownCal, value); }
        }

        /// <summary>
        /// 以收益率统计报告
        /// </summary>
        [XmlAttribute]
        public bool RptByReturnRate
        {
            get { return GetProperty(() => RptByReturnRate); }
            set { SetProperty(() => RptByReturnRate, value); }
        }

        /// <summary>
        /// 以统计报告(包括交易记录)
        /// </summary>
        [XmlAttribute]
        public bool RptIncLossOutGain
        {
            get { return GetProperty(() => RptIncLossOutGain); }
            set { SetProperty(() => RptIncLossOutGain, value); }
        }

        /// <summary>
        /// 置信水平
        /// </summary>
        [XmlAttribute]
        public double ZXSPDefault
        {
            get { return GetProperty(() => ZXSPDefault); }
            set { SetProperty(() => ZXSPDefault, value); }
        }

        /// <summary>
        /// VaR置信区间按样本交易笔数计算时的样本数
        /// </summary>
        [XmlAttribute]
        public int ZXSPSampleSizeDefault
        {
            get { return GetProperty(() => ZXSPSampleSizeDefault); }
            set { SetProperty(() => ZXSPSampleSizeDefault, value); }
        }

        /// <summary>
        /// 设置第一次交易开始时间
        /// </summary>
        /// <returns>设置成功</returns>
        public bool CheckSetFirstStartTime()
        {
            // 只在第一次设置交易开始时间 tbnative层允许重复调用以适配历史数据的回测 此处不添加输入模式的限制
            if (SignalBeginMillSecTime > 0)
                return false;

            // Any value of 0 or below counts as unset, so a negative time is overwritten too. The
            // stamp is the value NormalCommon.DateTimeToUnixMillTime returns for the local
            // DateTime.Now.
            SignalBeginMillSecTime = NormalCommon.DateTimeToUnixMillTime(DateTime.Now);

            return true;
        }

        /// <summary>
        /// Copies src into this existing instance through the setters, so bound views are notified.
        /// With settingModel null every group is copied. Otherwise capital, entry lots (Vol with
        /// VolType), pyramiding (AllowOpenOnEnd with MaxOpenOnEndNum) and MaxPositionNum are each
        /// copied only when their Enable flag is set; all remaining fields are always copied.
        /// Example: with EnableEntryLots false, this instance keeps its own Vol and VolType, while
        /// IniMargin still follows EnableInitCapital.
        /// </summary>
        public void CopyFrom(CTacticTradeSetting src, EnableBatchSettingModel settingModel = null)
        {
            CalExpandWhenOpti = src.CalExpandWhenOpti;
            RptByReturnRate = src.RptByReturnRate;
            RptIncLossOutGain = src.RptIncLossOutGain;
            if (settingModel == null || settingModel.EnableInitCapital)
            {
                IniMargin = src.IniMargin;
            }

            if (settingModel == null || settingModel.EnableEntryLots)
            {
                Vol = src.Vol;
                VolType = src.VolType;
            }

            if (settingModel == null || settingModel.EnablePyramidNum)
            {
                AllowOpenOnEnd = src.AllowOpenOnEnd;
                MaxOpenOnEndNum = src.MaxOpenOnEndNum;
            }

            if (settingModel == null || settingModel.EnableMaxContract)
            {
                MaxPositionNum = src.MaxPositionNum;
            }

            IgnoreHistorySignal = src.IgnoreHistorySignal;
            SignalBeginMillSecTime = src.SignalBeginMillSecTime;
            EnableSignalBeginBar = src.EnableSignalBeginBar;
            SignalBeginBar = src.SignalBeginBar;
            EnableMaxTradeCount = src.EnableMaxTradeCount;
            MaxTradeCount = src.MaxTradeCount;
            NumForAverDrawdownCal = src.NumForAverDrawdownCal;
            ZXSPDefault = src.ZXSPDefault;
            ZXSPSampleSizeDefault = src.ZXSPSampleSizeDefault;
        }

        /// <summary>
        /// The start-time and ignore-history flags are always marked as set. The begin-bar and
        /// max-signal flags follow EnableSignalBeginBar and EnableMaxTradeCount. The capital flag
        /// follows settingModel and is true when it is null, and dInitCapital is filled in even
        /// when its flag is false. Call CheckSetFirstStartTime first if nStartTime must be nonzero.
        /// </summary>
        public NativeStrategyTradeSetting ConvertToNativeStrategyTradeSetting(EnableBatchSettingModel settingModel = null)
        {
            return new NativeStrategyTradeSetting
            {
                isSettingInitCapital = settingModel == null || settingModel.EnableInitCapital,
                dInitCapital = IniMargin,
                isSettingStartTime = true,
                nStartTime = SignalBeginMillSecTime,
                isSettingIgnoreHistory = true,
                ignoreHistorySignal = IgnoreHistorySignal,
                isSettingSignalBeginBar = EnableSignalBeginBar,
                nSignalBeginBar = SignalBeginBar,
                isSettingMaxSignalNum = EnableMaxTradeCount,
                nMaxSignalNum = MaxTradeCount,
            };
        }

        /// <summary>
        /// Counterpart of the constructor that takes NativeStrategyTradeSetting: only dInitCapital
        /// is read back. It goes through the IniMargin setter, so a change notice is raised.
        /// </summary>
        public void Update(NativeStrategyTradeSetting strategyTradeSetting)
        {
            IniMargin = strategyTradeSetting.dInitCapital;
        }
    }
}
