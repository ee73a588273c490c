/*
 * Holds a pattern rule set's settings as a bindable object that XmlSerializer can store: market
 * and data type, signal start bar and open count, data range, style, per-style options and tactic
 * settings. RuleStyleType governs which options count: its setter clears EnableDataSource for the
 * Freq style, and the CanSetting properties gate the trade and report flags on export and import.
 * Values move through the copy constructor, UpdateSetting, a mobile request item via CopyDataTo
 * and CopyDataFrom, and a native rule property via UpdateByProperty. IsOpenSell and
 * GetRelativeFormularCodes read the tactic settings, and the static GetDataRangeByOrigin derives
 * an adjusted range from a given one.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class CPatternSet : BindableBase
    {
        /// <summary>
        /// These defaults apply to new sets, and XmlSerializer keeps them for absent attributes.
        /// EnableDataSource is assigned before RuleStyleType so the style setter sees it; under the
        /// Trade style it stays true.
        /// </summary>
        public CPatternSet()
        {
            DataType = NativeRuleDataType.ERuleDT_SINGLE;
            MarketType = EStrategyCreatorMarketType.Future;
            MaxTradeCount = 1;
            MaxTradeCountIsMust = true;
            BeginBar = 1;

            DataRangeSetting = new DataRangeSetting();
            DataRangeSetting.DataRange.Term = ETerm.Day;
            DataRangeSetting.DataRange.NValue = 10;
            DataRangeSetting.SampleValue = 10;

            ModifyTime = DateTime.Now;
            TacticSettings = new List<CPatternTacticSetting>();

            EnableDataSource = true;
            RuleStyleType = NativeRuleStyleType.ERuleStyle_Trade;
            PositionMonitor = true;
        }
        /// <summary>
        /// Copies every field of src, and the tactic settings go into a new list of newly
        /// constructed items.
        /// </summary>
        public CPatternSet(CPatternSet src)
        {
            StrategyName = src.StrategyName;
            StrategyDesc = src.StrategyDesc;
            MarketType = src.MarketType;
            DataType = src.DataType;
            MaxTradeCount = src.MaxTradeCount;
            MaxTradeCountIsMust = src.MaxTradeCountIsMust;
            BeginBar = src.BeginBar;
            ModifyTime = src.ModifyTime;

            // The conversion runs on src itself, so making a copy also changes the source's
            // DataRangeSetting before it is copied.
            src.DataRangeSetting.SampleSettingToDataRange(true);   //复制时把样本转成数据范围
            DataRangeSetting = new DataRangeSetting(src.DataRangeSetting);

            IsUseOriginDataRange = src.IsUseOriginDataRange;
            TacticSettings = new List<CPatternTacticSetting>();
            foreach (var item in src.TacticSettings)
            {
                TacticSettings.Add(new CPatternTacticSetting(item));
            }
            // EnableDataSource is set before RuleStyleType, so a Freq-style source always gives a
            // copy with EnableDataSource false, whatever src held.
            EnableDataSource = src.EnableDataSource;
            RuleStyleType = src.RuleStyleType;
            ReportShared = src.ReportShared;
            PositionMonitor = src.PositionMonitor;
            MulTradeAccount = src.MulTradeAccount;
        }

        /// <summary>
        /// The trade options go out only when the style counts as trade, and the shared-report
        /// option only for the Report style. For example, PositionMonitor set to true under the
        /// Report style is sent as false.
        /// </summary>
        public void CopyDataTo(MobilePatternOrderRequestDataItem item)
        {
            item.EnableTrade = CPatternItem.IsStyleTrade(RuleStyleType);
            item.PositionMonitor = item.EnableTrade && PositionMonitor;
            item.MulTradeAccount = item.EnableTrade && MulTradeAccount;
            item.EnableReport = RuleStyleType == NativeRuleStyleType.ERuleStyle_Report;
            item.ReportShared = item.EnableReport && ReportShared;

            item.EnableDataSource = EnableDataSource;
            item.BaseTerm = (uint)DataRangeSetting.DataRange.Term;
            item.TermNValue = (uint)DataRangeSetting.DataRange.NValue;
            item.SampleValue = DataRangeSetting.SampleValue;
            item.SignalBeginBar = BeginBar;
            item.SignalOpenTimes = MaxTradeCount;
            item.SignalOpenTimesIsMust = MaxTradeCountIsMust;
        }

        /// <summary>
        /// Nothing is read back while EnableDataSource is off. Otherwise only Term, SampleValue,
        /// BeginBar and MaxTradeCount are taken, and the style flags and SignalOpenTimesIsMust are
        /// ignored.
        /// </summary>
        public void CopyDataFrom(MobilePatternOrderRequestDataItem item)
        {
            if (!EnableDataSource)
            {
                return;
            }
            // BaseTerm times TermNValue is converted to one ETerm; for example, 1 and 5 pass 5.
            // DataRange.NValue is left unchanged. The uint product is unchecked and wraps past
            // uint.MaxValue.
            DataRangeSetting.DataRange.Term = DataRangeSetting.DataRange.ConvertToETerm((uint)(item.BaseTerm * item.TermNValue), 256);
            DataRangeSetting.SampleValue = item.SampleValue;
            BeginBar = item.SignalBeginBar;
            MaxTradeCount = item.SignalOpenTimes;
        }

        /// <summary>
        /// Copies src's settings except StrategyName, ModifyTime and TacticSettings. Unlike the
        /// copy constructor, it keeps this object's DataRangeSetting, copies the range into it with
        /// the GoodsKey flag, and leaves src's sample setting unconverted.
        /// </summary>
        public void UpdateSetting(CPatternSet src)
        {
            StrategyDesc = src.StrategyDesc;
            MarketType = src.MarketType;
            DataType = src.DataType;
            MaxTradeCount = src.MaxTradeCount;
            MaxTradeCountIsMust = src.MaxTradeCountIsMust;
            BeginBar = src.BeginBar;


            DataRangeSetting.DataRange.CopyFrom(src.DataRangeSetting.DataRange, EDataRangeCopyFlag.GoodsKey);
            DataRangeSetting.SampleValue = src.DataRangeSetting.SampleValue;


            IsUseOriginDataRange = src.IsUseOriginDataRange;
            // Assigned before RuleStyleType, so the style setter can clear it for the Freq style.
            EnableDataSource = src.EnableDataSource;
            RuleStyleType = src.RuleStyleType;
            ReportShared = src.ReportShared;
            PositionMonitor = src.PositionMonitor;

            MulTradeAccount = src.MulTradeAccount;
        }

        /// <summary>
        /// Applies a native property in stages. A null property changes nothing, and without a
        /// valid ExtProperty only the description, data type and sample value change.
        /// </summary>
        public void UpdateByProperty(CNativeTradeRuleProperty property)
        {
            if (property == null)
            {
                return;
            }
            StrategyDesc = property.StrategyDesc;
            DataType = property.DataType;
            DataRangeSetting.SampleValue = property.SampleValue;
            if (property.ExtProperty == null || !property.ExtProperty.IsValid)
            {
                return;
            }

            BeginBar = property.ExtProperty.SignalBeginBar;
            // The flag argument is 256 when NormalTerm is set and 0 otherwise.
            DataRangeSetting.DataRange.Term = DataRangeSetting.DataRange.ConvertToETerm((uint)property.ExtProperty.Term, (int)(property.ExtProperty.NormalTerm ? 256 : 0));
            IsUseOriginDataRange = false;

            EnableDataSource = property.ExtProperty.EnableDataSource;
            // The style is assigned before the flags below, so TradeCanSetting and
            // ReportSharedCanSetting already reflect it. A ruleFlag bit is kept only when the new
            // style allows that option; otherwise the option is stored false.
            RuleStyleType = property.ExtProperty.styleType;
            PositionMonitor = TradeCanSetting && NormalCommon.CheckConstainsFlag(property.ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.PositionMonitor);
            MulTradeAccount = TradeCanSetting && NormalCommon.CheckConstainsFlag(property.ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.MulTradeAccount);
            ReportShared = ReportSharedCanSetting && NormalCommon.CheckConstainsFlag(property.ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.ReportShared);
        }
        [XmlAttribute]
        public string StrategyName { get { return GetProperty(() => StrategyName); } set { SetProperty(() => StrategyName, value); } }
        [XmlAttribute]
        public string StrategyDesc { get { return GetProperty(() => StrategyDesc); } set { SetProperty(() => StrategyDesc, value); } }
        [XmlAttribute]
        public EStrategyCreatorMarketType MarketType { get; set; }
        [XmlAttribute]
        public NativeRuleDataType DataType { get; set; }
        [XmlAttribute]
        public int MaxTradeCount { get { return GetProperty(() => MaxTradeCount); } set { SetProperty(() => MaxTradeCount, value); } }
        [XmlAttribute]
        public bool MaxTradeCountIsMust { get { return GetProperty(() => MaxTradeCountIsMust); } set { SetProperty(() => MaxTradeCountIsMust, value); } }

        /// <summary>
        /// Negative values are ignored and the previous value stays, while 0 is accepted.
        /// </summary>
        [XmlAttribute]
        public int BeginBar { get { return GetProperty(() => BeginBar); } set { if (value < 0) return; SetProperty(() => BeginBar, value); } }

        [XmlAttribute]
        public bool EnableDataSource { get { return GetProperty(() => EnableDataSource); } set { SetProperty(() => EnableDataSource, value); } }
        /// <summary>
        /// False only for the Freq style.
        /// </summary>
        [XmlIgnore]
        public bool EnableDataSourceCanSetting { get { return RuleStyleType != NativeRuleStyleType.ERuleStyle_Freq; } }

        [XmlAttribute]
        public NativeRuleStyleType RuleStyleType
        {
            get { return GetProperty(() => RuleStyleType); }
            // After storing the style, it notifies the three dependent CanSetting properties. It
            // then turns EnableDataSource off when the new style no longer allows it.
            set
            {
                SetProperty(() => RuleStyleType, value);
                RaisePropertyChanged(() => ReportSharedCanSetting);
                RaisePropertyChanged(() => EnableDataSourceCanSetting);
                RaisePropertyChanged(() => TradeCanSetting);
                if (!EnableDataSourceCanSetting && EnableDataSource)
                {
                    EnableDataSource = false;
                }
            }
        }

        [XmlAttribute]
        public bool MulTradeAccount { get { return GetProperty(() => MulTradeAccount); } set { SetProperty(() => MulTradeAccount, value); } }
        [XmlAttribute]
        public bool PositionMonitor { get { return GetProperty(() => PositionMonitor); } set { SetProperty(() => PositionMonitor, value); } }
        [XmlIgnore]
        public bool TradeCanSetting { get { return CPatternItem.IsStyleTrade(RuleStyleType); } }

        [XmlAttribute]
        public bool ReportShared { get { return GetProperty(() => ReportShared); } set { SetProperty(() => ReportShared, value); } }
        [XmlIgnore]
        public bool ReportSharedCanSetting { get { return RuleStyleType == NativeRuleStyleType.ERuleStyle_Report; } }


        [XmlAttribute]
        public DateTime ModifyTime { get; set; }
        [XmlElement]
        public DataRangeSetting DataRangeSetting { get; set; }
        [XmlAttribute]
        public bool IsUseOriginDataRange { get; set; }
        [XmlArray("TacticSettings"), XmlArrayItem("TacticSettingItem")]
        public List<CPatternTacticSetting> TacticSettings { get; set; }
        /// <summary>
        /// Returns false at the first default side parameter whose side is neither PC_SellShort nor
        /// AutoPos. It returns true only if at least one such parameter was found, so empty tactic
        /// settings give false. For example, the sides SellShort and AutoPos give true, while
        /// SellShort followed by any other side gives false.
        /// </summary>
        public bool IsOpenSell()
        {
            bool bHasSet = false;
            foreach (var item in TacticSettings)
            {
                foreach (var param in item.TacticSetting.Parameters)
                {
                    if (CPatternItem.IsDefaultSideParam(param.DataType, param.Name, false))
                    {
                        var side = CPatternItem.GetOrderSideFromValue(param.Value);
                        if (side == NativeOrderChangeMode.PC_SellShort || side == NativeOrderChangeMode.AutoPos)
                        {
                            bHasSet = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return bHasSet;
        }

        /// <summary>
        /// Returns StrategyCode for each tactic whose master is a user type, in list order with
        /// duplicates kept.
        /// </summary>
        public List<string> GetRelativeFormularCodes()
        {
            return TacticSettings
                .Where(c => c.TacticSetting.Master.IsUserType)
                .Select(c => c.StrategyCode).ToList();
        }

        /// <summary>
        /// Works on dest, which is built by DataRangeSetting's copy constructor. The sample end
        /// date is disabled. A range that is not BEGINEND is switched to BEGINEND, starting at
        /// lBeginTime converted by UnixMillTimeToDateTime, while an existing BEGINEND start is
        /// kept. The sample setting is then applied to the range.
        /// </summary>
        public static DataRangeSetting GetDataRangeByOrigin(DataRangeSetting setting, long lBeginTime)
        {
            DataRangeSetting dest = new DataRangeSetting(setting);
            dest.EnableSampleEndDate = false;
            if (dest.RangeType != NativeDataRangeType.BEGINEND)
            {
                dest.RangeType = NativeDataRangeType.BEGINEND;
                dest.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(lBeginTime);

            }

            dest.SampleSettingToDataRange(true);

            return dest;
        }
    }
}
