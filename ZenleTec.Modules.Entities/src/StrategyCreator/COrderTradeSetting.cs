/*
 * Models one order step of the strategy builder as a bindable, XML-serializable object and
 * converts it into the native order-setting structure. The constructors and the two CopyFrom
 * overloads fill the same fields, either as fresh objects or in place. ConvertToNative builds a
 * price expression from PriceModel and the three COrderConditionFunction values, and a volume
 * expression from the volume fields; the private helpers GetPriceFunction and GetValueFunction
 * produce the native functions it uses. The static helpers map volume modes to default parameter
 * names and unit suffixes.
 */
using DevExpress.Mvvm;
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using torsafen;


namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class COrderTradeSetting : BindableBase, IBindModel
    {
        public COrderTradeSetting()
        {
            // Defaults describe a futures buy-to-open at the last price for one unit.
            MarketType = EStrategyCreatorMarketType.Future;

            OrderMode = NativeOrderChangeMode.PC_Buy;

            PriceModel = NativePriceMode.FROM_LASTPRICE;
            PriceValue = new COrderConditionFunction();

            LeftPriceModel = NativePriceMode.FROM_LASTPRICE;
            LeftValue = new COrderConditionFunction();

            RightPriceModel = NativePriceMode.FROM_LASTPRICE;
            RightValue = new COrderConditionFunction();

            VolumeType = NativeRuleVolumeModeType.UserDefVolume;
            Volume = 1.0;
            // Has to run after VolumeType is set, because the default name depends on it; with
            // UserDefVolume it yields "pTradeVolume".
            VolumeParamName = GetDefaultVolumeParamName(VolumeType);

            // The window starts at the Unix epoch and ends one month after construction, so a new
            // setting is active right away.
            BeginTime = new DateTime(1970, 1, 1);
            EndTime = DateTime.Now.AddMonths(1);
        }

        /// <summary>
        /// Builds new COrderConditionFunction objects from the source's three values instead of
        /// sharing them, so later edits to this copy do not reach the source's functions.
        /// </summary>
        public COrderTradeSetting(COrderTradeSetting src)
        {
            MarketType = src.MarketType;

            OrderMode = src.OrderMode;

            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            Context = src.Context;
            Description = src.Description;

            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;

            PriceModel = src.PriceModel;
            PriceValue = new COrderConditionFunction(src.PriceValue);

            LeftPriceModel = src.LeftPriceModel;
            LeftValue = new COrderConditionFunction(src.LeftValue);

            RightPriceModel = src.RightPriceModel;
            RightValue = new COrderConditionFunction(src.RightValue);

            VolumeType = src.VolumeType;
            IsVolumeParam = src.IsVolumeParam;
            VolumeParamName = src.VolumeParamName;
            Volume = src.Volume;

            BeginTime = src.BeginTime;
            EndTime = src.EndTime;
        }

        /// <summary>
        /// Overwrites this instance in place and keeps its own PriceValue, LeftValue and RightValue
        /// objects, copying into them. Those three must already be non-null here, which both
        /// constructors guarantee.
        /// </summary>
        public void CopyFrom(COrderTradeSetting src)
        {
            MarketType = src.MarketType;

            OrderMode = src.OrderMode;

            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            Context = src.Context;
            Description = src.Description;

            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;

            PriceModel = src.PriceModel;
            PriceValue.CopyFrom(src.PriceValue);

            LeftPriceModel = src.LeftPriceModel;
            LeftValue.CopyFrom(src.LeftValue);

            RightPriceModel = src.RightPriceModel;
            RightValue.CopyFrom(src.RightValue);

            VolumeType = src.VolumeType;
            IsVolumeParam = src.IsVolumeParam;
            VolumeParamName = src.VolumeParamName;
            Volume = src.Volume;
            

            BeginTime = src.BeginTime;
            EndTime = src.EndTime;
        }

        /// <summary>
        /// Applies only the default price mode, and to all three price-mode fields at once; the
        /// condition values, volume and times stay as they were.
        /// </summary>
        public void CopyFrom(CDefaultOrderTradeSetting src)
        {
            PriceModel = src.PriceModel;
            LeftPriceModel = src.PriceModel;
            RightPriceModel = src.PriceModel;
        }

        /// <summary>
        /// MarketType and OrderMode are plain auto-properties that raise no change notification.
        /// </summary>
        [XmlAttribute]
        public EStrategyCreatorMarketType MarketType { get; set; }
        [XmlAttribute]
        public NativeOrderChangeMode OrderMode { get; set; }

        /// <summary>
        /// Call this after changing MarketType or OrderMode, since neither setter notifies bindings
        /// that OrderModelDesc has changed.
        /// </summary>
        public void RaiseDescChanged()
        {
            RaisePropertyChanged("OrderModelDesc");
        }
        [XmlIgnore]
        public string OrderModelDesc
        {
            get
            {
                // Stock markets only tell buy from sell: PC_Buy gives the buy label and every
                // other mode gives the sell label. Screening has a single label, and every other
                // market type uses the four open/close labels.
                switch(MarketType)
                {
                    case EStrategyCreatorMarketType.Stoke:
                        return OrderMode == NativeOrderChangeMode.PC_Buy ? "买入" : "卖出";
                    case EStrategyCreatorMarketType.ScreenGoods:
                        return "选股";
                    default:
                        switch(OrderMode)
                        {
                            case NativeOrderChangeMode.PC_Buy:
                                return "买入开仓";
                            case NativeOrderChangeMode.PC_BuyToCover:
                                return "卖出平仓";
                            case NativeOrderChangeMode.PC_SellShort:
                                return "卖出开仓";
                            default:
                                // Reached by any order mode other than the three listed above.
                                return "买入平仓";
                        }
                }
            }
        }

        [XmlIgnore]
        public byte[] ImageDelete { get; set; }
        /// <summary>
        /// Seq, Context and Description are stored through BindableBase, so their setters raise
        /// PropertyChanged for bound views.
        /// </summary>
        [XmlAttribute]
        public int Seq
        {
            get
            {
                return GetProperty(() => Seq);
            }
            set
            {
                SetProperty(() => Seq, value);
            }
        }
        [XmlAttribute]
        public string Context
        {
            get
            {
                return GetProperty(() => Context);
            }
            set
            {
                SetProperty(() => Context, value);
            }
        }
        [XmlAttribute]
        public string Description
        {
            get
            {
                return GetProperty(() => Description);
            }
            set
            {
                SetProperty(() => Description, value);
            }
        }
        [XmlIgnore]
        public string Desc
        {
            // Falls back to Context when Description is null, empty or whitespace only.
            get
            {
                return string.IsNullOrWhiteSpace(Description) ? Context : Description;
            }
        }

        /// <summary>
        /// PriceValue is used only when PriceModel is not FROM_BIDASK or FROM_OPENPRICE. For those
        /// two modes, the Left and Right pairs below are used instead.
        /// </summary>
        [XmlAttribute]
        public NativePriceMode PriceModel { get; set; }

        [XmlElement]
        public COrderConditionFunction PriceValue { get; set; }

        [XmlAttribute]
        public NativePriceMode LeftPriceModel { get; set; }
        [XmlElement]
        public COrderConditionFunction LeftValue { get; set; }

        [XmlAttribute]
        public NativePriceMode RightPriceModel { get; set; }
        [XmlElement]
        public COrderConditionFunction RightValue { get; set; }

        [XmlAttribute]
        public NativeRuleVolumeModeType VolumeType { get; set; }
        [XmlAttribute]
        public double Volume { get; set; }
        [XmlAttribute]
        public bool IsVolumeParam { get; set; }
        [XmlAttribute]
        public string VolumeParamName { get; set; }

        [XmlAttribute]
        public double Price { get; set; }

        [XmlAttribute]
        public bool EnableLayerIndex { get; set; }
        [XmlAttribute]
        public uint LayerIndex { get; set; }

        [XmlElement]
        public DateTime BeginTime { get; set; }
        [XmlElement]
        public DateTime EndTime { get; set; }

        public CNativeOrderTradeSetting ConvertToNative(bool bScreeenGoods)
        {
            CNativeExpressionSetting priceRule = null;
            // FROM_BIDASK and FROM_OPENPRICE build a two-sided rule from the left and right
            // values, with EOrder_Up and EOrder_Down respectively. Any other mode builds a system
            // rule whose right side alone carries the price. For example, FROM_LASTPRICE gives
            // type EOrder_System with leftValue null.
            if(PriceModel == NativePriceMode.FROM_BIDASK || PriceModel == NativePriceMode.FROM_OPENPRICE)
            {
                priceRule = new CNativeExpressionSetting()
                {
                    type = PriceModel == NativePriceMode.FROM_BIDASK ? NativeOrderOperatorType.EOrder_Up : NativeOrderOperatorType.EOrder_Down,

                    leftValue = GetPriceFunction(LeftPriceModel, LeftValue),
                    rightValue = GetPriceFunction(RightPriceModel, RightValue)
                };
            }
            else
            {
                priceRule = new CNativeExpressionSetting()
                {
                    type = NativeOrderOperatorType.EOrder_System,
                    leftValue = null,
                    rightValue = GetPriceFunction(PriceModel, PriceValue)
                };
            }
            
            // Screening overrides the stored OrderMode with PC_OptStock. The time limit is always
            // switched on, and BeginTime and EndTime are passed through
            // NormalCommon.DateTimeToUnixMillTime.
            return new CNativeOrderTradeSetting()
            {
                orderMode = bScreeenGoods ? NativeOrderChangeMode.PC_OptStock : OrderMode,
                tbContext = Context,
                price = Price,

                priceRule = priceRule,
                volRule = new CNativeExpressionSetting()
                {
                    type = NativeOrderOperatorType.EOrder_System,
                    leftValue = null,
                    rightValue = GetValueFunction()
                },

                setLayer = EnableLayerIndex,
                unLayer = LayerIndex,

                setTimeLimit = true,
                beginTime = NormalCommon.DateTimeToUnixMillTime(BeginTime),
                endTime = NormalCommon.DateTimeToUnixMillTime(EndTime)
            };
        }

        /// <summary>
        /// Starts from the converted user value, which must be non-null. FROM_PLOTFUNC returns that
        /// conversion untouched. Every other mode replaces its parameters with an empty list and
        /// turns it into a named built-in function, whose name CNativeEnumConvert derives from both
        /// the price mode and OrderMode.
        /// </summary>
        CNativeOrderConditionFunction GetPriceFunction(NativePriceMode pModel, COrderConditionFunction value)
        {
            CNativeOrderConditionFunction res = value.ConvertToNative();
            if (pModel == NativePriceMode.FROM_PLOTFUNC)
                return res;

            res.arrayParams = new System.Collections.Generic.List<NativeStrategyParam>();
            res.type = NativeConditionFunctionType.CF_Function;
            res.name = CNativeEnumConvert.ConvertToName(pModel, OrderMode);

            return res;
        }

        /// <summary>
        /// Builds the volume function: num carries Volume, and the name comes from VolumeType. Up
        /// to two parameters are added, in a fixed order.
        /// </summary>
        CNativeOrderConditionFunction GetValueFunction()
        {
            var strategyParams = new System.Collections.Generic.List<NativeStrategyParam>();
            // When the volume is exposed as a strategy parameter, it becomes a numeric parameter
            // named VolumeParamName with Volume as its text default. For example, Volume 2.5 gives
            // a default of "2.5" under the current culture.
            if(IsVolumeParam == true)
            {
                strategyParams.Add(new NativeStrategyParam() {
                    strName = VolumeParamName,
                    dataType = NativeTBLDataType.DataType_Numeric,
                    defaultValue = Volume.ToString(),
                    enumList = new string[] { }
                });
            }
            // UserDefRatio adds an unnamed bool parameter that is "false" for PC_Sell and
            // PC_SellShort and "true" for every other mode. With IsVolumeParam also set, this is
            // the second entry in the list.
            if(VolumeType == NativeRuleVolumeModeType.UserDefRatio)
            {
                strategyParams.Add(new NativeStrategyParam()
                {
                    dataType = NativeTBLDataType.DataType_Bool,

                    defaultValue = (OrderMode == NativeOrderChangeMode.PC_Sell || OrderMode == NativeOrderChangeMode.PC_SellShort) ? "false" : "true",
                    enumList = new string[] { }
                });
            }
             
            return new CNativeOrderConditionFunction()
            {
                type = NativeConditionFunctionType.CF_Function,
                name = CNativeEnumConvert.ConvertToName(VolumeType),
                num = Volume,
                arrayParams = strategyParams
            };
        }

        public static string GetDefaultPriceParamName()
        {
            return "pTradePrice";
        }

        /// <summary>
        /// Any type not listed, such as UserDefVolume, FixedOriginal or Unknown, falls back to
        /// "pTradeVolume".
        /// </summary>
        public static string GetDefaultVolumeParamName(NativeRuleVolumeModeType type)
        {
            switch(type)
            {
                case NativeRuleVolumeModeType.FixedCapitalRatio:
                    return "pTradeCapitalRatio";
                case NativeRuleVolumeModeType.FixedAmount:
                    return "pTradeAmount";
                case NativeRuleVolumeModeType.MarketValue:
                    return "pTradeMarketValue";
                case NativeRuleVolumeModeType.Lever:
                    return "pTradeLever";
                case NativeRuleVolumeModeType.UserPosRatio:
                    return "pTradeRatio";
                case NativeRuleVolumeModeType.UserDefRatio:
                    return "pTradePosRatio";
                default:
                    return "pTradeVolume";
            }
        }
        /// <summary>
        /// Goes through the enum mapping below, so ETraderVolumeRule.FixedAmount yields
        /// "pTradeAmount".
        /// </summary>
        public static string GetDefaultVolumeParamName(ETraderVolumeRule ruleType)
        {
            return GetDefaultVolumeParamName(ConvertToNativeRuleVolumeModeType(ruleType));
        }

        /// <summary>
        /// Values not listed map to NativeRuleVolumeModeType.UserDefVolume.
        /// </summary>
        public static NativeRuleVolumeModeType ConvertToNativeRuleVolumeModeType(ETraderVolumeRule ruleType)
        {
            switch (ruleType)
            {
                case ETraderVolumeRule.FixedCapitalRatio:
                    return NativeRuleVolumeModeType.FixedCapitalRatio;
                case ETraderVolumeRule.FixedAmount:
                    return NativeRuleVolumeModeType.FixedAmount;
                case ETraderVolumeRule.UserDefVolume:
                    return NativeRuleVolumeModeType.MarketValue;
                case ETraderVolumeRule.Lever:
                    return NativeRuleVolumeModeType.Lever;
                case ETraderVolumeRule.UserPosRatio:
                    return NativeRuleVolumeModeType.UserPosRatio;
                default:
                    return NativeRuleVolumeModeType.UserDefVolume;
            }
        }

        /// <summary>
        /// Gives the unit suffix shown after a volume value for each mode. Plain volume,
        /// FixedOriginal and Unknown have no suffix, ratio modes use "%", and Lever and the
        /// amount-based modes use their own unit characters. Looking up a mode that is missing from
        /// this map throws KeyNotFoundException.
        /// </summary>
        [XmlIgnore]
        public static System.Collections.Generic.Dictionary<NativeRuleVolumeModeType, string> PlaceOrderRuleTypeMap
             = new System.Collections.Generic.Dictionary<NativeRuleVolumeModeType, string>() { { NativeRuleVolumeModeType.UserDefVolume, "" }, { NativeRuleVolumeModeType.FixedOriginal, "" },
                                                                      { NativeRuleVolumeModeType.FixedCapitalRatio, "%" }, { NativeRuleVolumeModeType.FixedAmount, "元" },
                                                                      { NativeRuleVolumeModeType.MarketValue, "元" }, { NativeRuleVolumeModeType.Lever, "倍" }, { NativeRuleVolumeModeType.Unknown, "" }, { NativeRuleVolumeModeType.UserPosRatio, "%" }, { NativeRuleVolumeModeType.UserDefRatio, "%" } };
    }
}
