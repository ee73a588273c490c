/*
 * Holds a strategy's order and trade rules as a bindable settings object that XmlSerializer can
 * store, with most options paired with an Enable flag. Instances start from defaults, are cloned
 * by the copy constructor, or are overwritten by CopyFrom and UpdateSetting, which share the same
 * set of scalar settings. ConditionRuleSetItems keeps the condition rule sets by market type, and
 * OrderSettingSet picks or creates the one for the current MarketType. ConvertToNative flattens
 * everything into a CNativeOrderTradeRulerSet and reads OrderSettingSet for the order and trade
 * items.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// Most properties store their values through BindableBase's GetProperty and SetProperty, so
    /// bound views are notified of changes. ModifyTime, MarketType and ConditionRuleSetItems are
    /// plain auto-properties and raise nothing.
    /// </summary>
    public class COrderTradeRulerSet : BindableBase
    {
        /// <summary>
        /// XmlSerializer calls this parameterless constructor before it reads attributes, so these
        /// defaults stand for any attribute missing from stored XML. EndLayerIndex stays 0, and
        /// ConvertToNative ignores it while EnableMaxEndLayerIndex is true.
        /// </summary>
        public COrderTradeRulerSet()
        {
            MarketType = EStrategyCreatorMarketType.Future;

            CommissionFlag = ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            CommissionOpen = 1;
            CommissionClose = 1;
            CommissionCloseToday = 1;
            SlipPointMode = ETradeSlipPoint.PointByNum;
            SlipPointValue = 1;
            BeginBar = 1;
            MaxEntry = 10;
            MaxTradeCount = 100000;
            // Starts empty, and OrderSettingSet adds the first rule set when it is first read.
            ConditionRuleSetItems = new List<CStrategyCreatorConditionRuleSet>();
            ModifyTime = DateTime.Now;
            EnableLayerIndex = true;
            StartLayerIndex = 0;
            EnableMaxEndLayerIndex = true;
        }

        /// <summary>
        /// Builds a separate object with src's values. A null src throws NullReferenceException at
        /// the first read.
        /// </summary>
        public COrderTradeRulerSet(COrderTradeRulerSet src)
        {
            StrategyName = src.StrategyName;
            StrategyDesc = src.StrategyDesc;
            EnableLayerIndex = src.EnableLayerIndex;
            StartLayerIndex = src.StartLayerIndex;
            EndLayerIndex = src.EndLayerIndex;
            EnableMaxEndLayerIndex = src.EnableMaxEndLayerIndex;
            InitCaptal = src.InitCaptal;
            CommissionFlag = src.CommissionFlag;
            CommissionOpen = src.CommissionOpen;
            CommissionClose = src.CommissionClose;
            CommissionCloseToday = src.CommissionCloseToday;
            SlipPointMode = src.SlipPointMode;
            SlipPointValue = src.SlipPointValue;
            MaxTradeCount = src.MaxTradeCount;
            MaxEntry = src.MaxEntry;
            MarketType = src.MarketType;
            EnableServiceCharge = src.EnableServiceCharge;
            EnableSlipPoint = src.EnableSlipPoint;
            EnableInitCaptal = src.EnableInitCaptal;
            EnableMaxEntry = src.EnableMaxEntry;
            EnableMaxTradeCount = src.EnableMaxTradeCount;
            EnableBeginBar = src.EnableBeginBar;
            BeginBar = src.BeginBar;
            ModifyTime = src.ModifyTime;
            // Builds a new list of newly constructed items, so adding or removing rule sets on the
            // copy leaves src's list as it was.
            ConditionRuleSetItems = new List<CStrategyCreatorConditionRuleSet>();
            foreach (var item in src.ConditionRuleSetItems)
            {
                ConditionRuleSetItems.Add(new CStrategyCreatorConditionRuleSet(item));
            }
        }
        /// <summary>
        /// Overwrites this instance in place and keeps the same object and list reference. Name and
        /// description are copied here because UpdateSetting skips them.
        /// </summary>
        public void CopyFrom(COrderTradeRulerSet src)
        {
            StrategyName = src.StrategyName;
            StrategyDesc = src.StrategyDesc;
            UpdateSetting(src);
            // The list is cleared before refilling, so the result holds exactly src's items rather
            // than a merge with the old ones.
            ConditionRuleSetItems.Clear();
            foreach (var item in src.ConditionRuleSetItems)
            {
                ConditionRuleSetItems.Add(new CStrategyCreatorConditionRuleSet(item));
            }
        }
#region 合并设置用法单独处理
        /// <summary>
        /// Only MaxEntry is exchanged with the default trade setting. EnableMaxEntry and every
        /// other value stay as they are, in both directions.
        /// </summary>
        public void CopyFrom(CDefaultOrderTradeSetting src)
        {
            MaxEntry = src.MaxEntry;
        }

        public void CopyTo(CDefaultOrderTradeSetting dest)
        {
            dest.MaxEntry = MaxEntry;
        }
#endregion
        /// <summary>
        /// Copies every setting except StrategyName, StrategyDesc and ConditionRuleSetItems.
        /// </summary>
        public void UpdateSetting(COrderTradeRulerSet src)
        {
            EnableLayerIndex = src.EnableLayerIndex;
            StartLayerIndex = src.StartLayerIndex;
            EndLayerIndex = src.EndLayerIndex;
            EnableMaxEndLayerIndex = src.EnableMaxEndLayerIndex;
            InitCaptal = src.InitCaptal;
            CommissionFlag = src.CommissionFlag;
            CommissionOpen = src.CommissionOpen;
            CommissionClose = src.CommissionClose;
            CommissionCloseToday = src.CommissionCloseToday;
            SlipPointMode = src.SlipPointMode;
            SlipPointValue = src.SlipPointValue;
            MaxTradeCount = src.MaxTradeCount;
            MaxEntry = src.MaxEntry;
            MarketType = src.MarketType;
            EnableServiceCharge = src.EnableServiceCharge;
            EnableSlipPoint = src.EnableSlipPoint;
            EnableInitCaptal = src.EnableInitCaptal;
            EnableMaxEntry = src.EnableMaxEntry;
            EnableMaxTradeCount = src.EnableMaxTradeCount;
            EnableBeginBar = src.EnableBeginBar;
            BeginBar = src.BeginBar;
            ModifyTime = src.ModifyTime;
        }
        [XmlAttribute]
        public string StrategyName
        {
            get { return GetProperty(() => StrategyName); }
            set { SetProperty(() => StrategyName, value); }
        }
        [XmlAttribute]
        public string StrategyDesc
        {
            get { return GetProperty(() => StrategyDesc); }
            set { SetProperty(() => StrategyDesc, value); }
        }
        [XmlAttribute]
        public bool EnableLayerIndex
        {
            get { return GetProperty(() => EnableLayerIndex); }
            set { SetProperty(() => EnableLayerIndex, value); }
        }
        [XmlAttribute]
        public int StartLayerIndex
        {
            get { return GetProperty(() => StartLayerIndex); }
            set { SetProperty(() => StartLayerIndex, value); }
        }
        [XmlAttribute]
        public int EndLayerIndex
        {
            get { return GetProperty(() => EndLayerIndex); }
            set { SetProperty(() => EndLayerIndex, value); }
        }
        /// <summary>
        /// Derived inverse of EnableMaxEndLayerIndex, neither stored nor serialized. When it is
        /// true, the explicit EndLayerIndex applies.
        /// </summary>
        [XmlIgnore]
        public bool EnableEndLayerIndex
        {
            get { return !EnableMaxEndLayerIndex; }
        }
        [XmlAttribute]
        public bool EnableMaxEndLayerIndex
        {
            get { return GetProperty(() => EnableMaxEndLayerIndex); }
            set
            {
                SetProperty(() => EnableMaxEndLayerIndex, value);

                // EnableEndLayerIndex has no backing value of its own, so its change must be
                // announced here or bindings would never refresh it.
                RaisePropertyChanged("EnableEndLayerIndex");
            }
        }

        [XmlAttribute]
        public bool EnableInitCaptal
        {
            get { return GetProperty(() => EnableInitCaptal); }
            set { SetProperty(() => EnableInitCaptal, value); }
        }
        [XmlAttribute]
        public double InitCaptal
        {
            get { return GetProperty(() => InitCaptal); }
            set { SetProperty(() => InitCaptal, value); }
        }
        [XmlAttribute]
        public bool EnableServiceCharge
        {
            get { return GetProperty(() => EnableServiceCharge); }
            set { SetProperty(() => EnableServiceCharge, value); }
        }
        [XmlAttribute]
        public ETradeSimulatorCommissionFlag CommissionFlag
        {
            get { return GetProperty(() => CommissionFlag); }
            // ServiceChargeDesc is computed from this flag, so its change is announced together
            // with the flag's own.
            set { SetProperty(() => CommissionFlag, value); RaisePropertyChanged(() => ServiceChargeDesc); }
        }
        [XmlAttribute]
        public double CommissionOpen
        {
            get { return GetProperty(() => CommissionOpen); }
            set { SetProperty(() => CommissionOpen, value); }
        }
        [XmlAttribute]
        public double CommissionClose
        {
            get { return GetProperty(() => CommissionClose); }
            set { SetProperty(() => CommissionClose, value); }
        }
        [XmlAttribute]
        public double CommissionCloseToday
        {
            get { return GetProperty(() => CommissionCloseToday); }
            set { SetProperty(() => CommissionCloseToday, value); }
        }

        [XmlIgnore]
        public string ServiceChargeDesc
        {
            // Returns one unit label for PercentOfTotalAccount and a different label for any other
            // flag value.
            get { return CommissionFlag == ETradeSimulatorCommissionFlag.PercentOfTotalAccount ? "元" : "%%"; }
        }

        [XmlAttribute]
        public bool EnableSlipPoint
        {
            get { return GetProperty(() => EnableSlipPoint); }
            set { SetProperty(() => EnableSlipPoint, value); }
        }
        [XmlAttribute]
        public ETradeSlipPoint SlipPointMode
        {
            get { return GetProperty(() => SlipPointMode); }
            // SlipPointModeDesc is computed from the mode, so it is refreshed here.
            set { SetProperty(() => SlipPointMode, value); RaisePropertyChanged(() => SlipPointModeDesc); }
        }
        [XmlAttribute]
        public double SlipPointValue
        {
            get { return GetProperty(() => SlipPointValue); }
            set { SetProperty(() => SlipPointValue, value); }
        }
        [XmlIgnore]
        public string SlipPointModeDesc
        {
            get { return SlipPointMode == ETradeSlipPoint.PointByNum ? "元" : "跳"; }
        }
        [XmlAttribute]
        public bool EnableMaxTradeCount
        {
            get { return GetProperty(() => EnableMaxTradeCount); }
            set { SetProperty(() => EnableMaxTradeCount, value); }
        }
        [XmlAttribute]
        public uint MaxTradeCount
        {
            get { return GetProperty(() => MaxTradeCount); }
            set { SetProperty(() => MaxTradeCount, value); }
        }
        [XmlAttribute]
        public bool EnableMaxEntry
        {
            get { return GetProperty(() => EnableMaxEntry); }
            set { SetProperty(() => EnableMaxEntry, value); }
        }
        [XmlAttribute]
        public uint MaxEntry
        {
            get { return GetProperty(() => MaxEntry); }
            set { SetProperty(() => MaxEntry, value); }
        }

        [XmlAttribute]
        public bool EnableBeginBar
        {
            get { return GetProperty(() => EnableBeginBar); }
            set { SetProperty(() => EnableBeginBar, value); }
        }
        [XmlAttribute]
        public int BeginBar
        {
            get { return GetProperty(() => BeginBar); }
            // Negative values are dropped silently and the previous value stays. For example,
            // setting -1 on a new instance leaves BeginBar at 1, while 0 is accepted.
            set { if (value < 0) return; SetProperty(() => BeginBar, value); }
        }

        [XmlAttribute]
        public DateTime ModifyTime { get; set; }

        /// <summary>
        /// OrderSettingSet reads this on every access to choose a rule set. Changing it adds no
        /// item until that getter runs.
        /// </summary>
        [XmlAttribute]
        public EStrategyCreatorMarketType MarketType { get; set; }

        [XmlArray("ConditionRuleSetItems"), XmlArrayItem("ConditionRuleSetItem")]
        public List<CStrategyCreatorConditionRuleSet> ConditionRuleSetItems { get; set; }

        /// <summary>
        /// Reading this getter can change ConditionRuleSetItems. When no item matches MarketType,
        /// it appends a new one for that market, so later reads return the same object. If several
        /// items share a market, the first in list order is used.
        /// </summary>
        [XmlIgnore]
        public CStrategyCreatorConditionRuleSet OrderSettingSet
        {
            get
            {
                var select = ConditionRuleSetItems.FirstOrDefault(c => c.MarketType == MarketType);
                if (select == null)
                {
                    select = new CStrategyCreatorConditionRuleSet(MarketType);
                    ConditionRuleSetItems.Add(select);
                }

                return select;
            }
        }
        /// <summary>
        /// Each Enable flag becomes a separate set... switch sent next to its value, so values
        /// travel even when switched off. The range end is -1 while EnableMaxEndLayerIndex is true,
        /// otherwise EndLayerIndex. PercentOfTotalAccount maps to FeeModelType.Unit and any other
        /// flag to Ratio. SlipPointMode is sent as its enum integer. The uint limits are cast to
        /// int unchecked, so a value above int.MaxValue arrives negative. OrderSettingSet is read
        /// twice, and the first read may add a rule set.
        /// </summary>
        public CNativeOrderTradeRulerSet ConvertToNative(bool isTemp = false)
        {
            // True only for the ScreenGoods market, and passed to the conversion of every order
            // and trade item.
            bool bScreeenGoods = (MarketType == EStrategyCreatorMarketType.ScreenGoods);
            return new CNativeOrderTradeRulerSet()
            {
                strategyName = StrategyName,
                strategyDescribe = StrategyDesc,
                withStop = isTemp,

                setCapital = EnableInitCaptal,
                initCapital = InitCaptal,

                setDataRange = EnableLayerIndex,
                dataRange = new CNativeDataRange { startData = StartLayerIndex, endData = EnableMaxEndLayerIndex ? -1 : EndLayerIndex },

                setCommission = EnableServiceCharge,
                commissionDetail = new NativeCommissionRateDetail
                {
                    modelType = (CommissionFlag == ETradeSimulatorCommissionFlag.PercentOfTotalAccount ? FeeModelType.Unit : FeeModelType.Ratio),
                    open = CommissionOpen,
                    close = CommissionClose,
                    closeToday = CommissionCloseToday,
                },

                setSlippage = EnableSlipPoint,
                nSlippageType = (int)SlipPointMode,
                dSlippage = SlipPointValue,


                setMaxEntry = EnableMaxEntry,
                maxEntry = (int)MaxEntry,

                setTradeCount = EnableMaxTradeCount,
                tradeCount = (int)MaxTradeCount,

                setBeginBar = EnableBeginBar,
                beginMaxBar = BeginBar,

                orderRulers = OrderSettingSet.SetItems.Select(c => c.ConvertToNative(bScreeenGoods)).ToList(),
                tradeSetting = OrderSettingSet.TradeSettingItems.Select(c => c.ConvertToNative(bScreeenGoods)).ToList(),
            };
        }
    }
}
