/*
 * Holds the parameters of a position adjustment as an observable entity and keeps its dependent
 * settings consistent as they change. Setting the adjustment type, the model or the target intent
 * starts a chain of reset methods. These recompute which options are enabled, the minimum and
 * maximum allowed target value, and the unit label shown for the target. CheckSetAdjustFlags maps
 * a volume rule and its value onto these settings through SetFlags, and suppresses change
 * notifications while it runs by setting the flag that RaiseProperty checks.
 * CalcAdjustPositionParam converts the stored target value through TradeHelper when the intent has
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;

using DalnoTia.Modules.Trader.Common;
using torsafen;
namespace DalnoTia.Modules.Trader.Model
{
    /// <summary>
    /// Every notifying setter here goes through RaiseProperty, so no notification is raised while
    /// DisableRaise is true.
    /// </summary>
    public class AdjustPositionPara : ObservableEntity
    {
        /// <summary>
        /// Set to true only for the duration of CheckSetAdjustFlags; while it is set, RaiseProperty
        /// drops every notification, including those from the reset chains.
        /// </summary>
        private bool DisableRaise;

        private AdjustPositionType adjustPositionType;
        /// <summary>
        /// 调仓类别
        /// </summary>
        public AdjustPositionType AdjustPositionType
        {
            get { return adjustPositionType; }
            // The field is assigned before the resets because each reset method reads the new
            // type. The order matters: ResetAdjustIntent may change AdjustToIntent, and that
            // setter reruns the trade-multiple, minimum and risk-maximum resets, which can
            // override the earlier results. There is no equality check, so assigning the same
            // value still reruns every reset.
            set
            {
                adjustPositionType = value;
                RaiseProperty("AdjustPositionType");
                //重置交易账户倍数
                ResetEnableTradeAccMultiple();
                //重置可选调仓类型
                ResetEnableAdjustToType();
                //重置调仓意图标记
                ResetAdjustIntent();
                ResetRiskOffsetMax();
            }
        }

        private bool isonstock;

        public bool IsOnStock
        {
            get { return isonstock; }
            // Only the true branch acts: it rewrites the NetPosition entry of this instance's unit
            // map and refreshes the displayed unit if NetPosition is the current intent. Setting
            // false leaves the map as it is, and this property raises no notification of its own.
            set
            {
                isonstock = value;
                if (value)
                {
                    adjustToIntentUnitMap[AdjustIntent.NetPosition] = "股";
                    if (AdjustToIntent == AdjustIntent.NetPosition)
                    {
                        AdjustToIntentUnit = adjustToIntentUnitMap[AdjustToIntent];
                    }
                }
            }
        }

        private AdjustModelType adjustModelType;

        public AdjustModelType AdjustModelType
        {
            get { return adjustModelType; }
            // ResetAdjustIntent runs before ResetSubItems so that the limits are recomputed
            // against any intent it forces. If it does change the intent, the intent setter has
            // already run ResetSubItems once, so the limits are computed twice.
            set
            {
                adjustModelType = value;
                RaiseProperty("AdjustModelType");
                ResetAdjustIntent();
                ResetSubItems();
            }
        }

        /// <summary>
        /// Plain auto property: it raises no change notification and starts no reset.
        /// </summary>
        public EAdjustPositionFlag AdjustPositionFlag { get; set; }


        /// <summary>
        /// The previous intent, recorded by the AdjustToIntent setter before each assignment.
        /// CalcAdjustPositionParam compares it with the current intent to decide whether the target
        /// value needs converting. It is excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public AdjustIntent LastAdjustToIntent { get; private set; }
        /// <summary>
        /// 调整目标标记
        /// </summary>
        private AdjustIntent adjustToIntent = AdjustIntent.NetPosition;

        /// <summary>
        /// Unit label for each intent, looked up by the AdjustToIntent setter; an intent missing
        /// from this map would make that indexer lookup throw KeyNotFoundException. IsOnStock may
        /// overwrite the NetPosition entry for this instance.
        /// </summary>
        private Dictionary<AdjustIntent, string> adjustToIntentUnitMap = new Dictionary<AdjustIntent, string>()
        {
            {AdjustIntent.NetPosition, "手"},
            { AdjustIntent.IntentNum ,"手"},
            { AdjustIntent.Capital ,"元"},
            { AdjustIntent.Risk ,"%"},
            { AdjustIntent.MarketValue ,"元"},
            { AdjustIntent.MarketNetLong ,"元" },
            { AdjustIntent.MarketNetShort,"元"},
            { AdjustIntent.Lever,"" },
            {AdjustIntent.Custom,"" }
        };

        /// <summary>
        /// 调仓目标标志
        /// </summary>
        public AdjustIntent AdjustToIntent
        {
            get { return adjustToIntent; }
            // Records the outgoing intent even when the value is unchanged, so assigning the same
            // intent twice makes LastAdjustToIntent equal the current intent, and
            // CalcAdjustPositionParam then skips conversion. AdjustToIntentDigit is raised as well
            // because its value is derived from the intent. Unlike the AdjustPositionType setter,
            // this setter does not rerun ResetEnableAdjustToType or ResetAdjustIntent.
            set
            {
                LastAdjustToIntent = adjustToIntent;
                adjustToIntent = value;
                AdjustToIntentUnit = adjustToIntentUnitMap[value];
                RaiseProperty("AdjustToIntent");
                RaiseProperty("AdjustToIntentDigit");
                //联动重置属性
                ResetSubItems();
            }
        }
        /// <summary>
        /// True only for the position-adjust model combined with the custom intent.
        /// </summary>
        public bool IsAdjustCustom()
        {
            return AdjustModelType == AdjustModelType.PositionAdjust && AdjustToIntent == AdjustIntent.Custom;
        }

        /// <summary>
        /// Applies each setting only when it differs, so unchanged values start no setter chain,
        /// and returns whether anything changed. The type is set before the model. The intent is
        /// applied only for the position-adjust model, so the add and reduce models keep the
        /// previous intent. Setting the type or model can already change the intent through
        /// ResetAdjustIntent, so the intent comparison sees the value left by those chains.
        /// </summary>
        public bool SetFlags(AdjustPositionType apType, AdjustModelType amType, AdjustIntent ai, EAdjustPositionFlag ap = EAdjustPositionFlag.All)
        {
            bool changed = false;
            if (this.AdjustPositionType != apType)
            {
                this.AdjustPositionType = apType;
                changed = true;
            }

            if (this.AdjustModelType != amType)
            {
                this.AdjustModelType = amType;
                changed = true;
            }

            if (amType == AdjustModelType.PositionAdjust
                && AdjustToIntent != ai)
            {
                AdjustToIntent = ai;
                changed = true;
            }
            if (AdjustPositionFlag!= ap)
            {
                AdjustPositionFlag = ap;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Shared by the model and intent setters to recompute the trade-multiple switch, the
        /// target minimum and the risk maximum from the current state.
        /// </summary>
        private void ResetSubItems()
        {
            ResetEnableTradeAccMultiple();
            ResetAdjustoIntentMin();
            ResetRiskOffsetMax();
        }

        private string adjustToIntentUnit = "手";
        /// <summary>
        /// 调整目标单位
        /// </summary>
        public string AdjustToIntentUnit
        {
            get { return adjustToIntentUnit; }
            set
            {
                adjustToIntentUnit = value;
                RaiseProperty("AdjustToIntentUnit");
            }
        }

        [XmlIgnore]
        public double LastAdjustIntentOffset { get; private set; }

        private double adjustIntentOffset;
        /// <summary>
        /// 调整目标值
        /// </summary>
        public double AdjustIntentOffset
        {
            get { return adjustIntentOffset; }
            set
            {
                // Negative values are silently ignored except for the lever and net-position
                // intents, the same two intents for which ResetAdjustoIntentMin lowers the
                // minimum. For example, with intent Capital, assigning -5 leaves both the value
                // and LastAdjustIntentOffset unchanged and raises nothing.
                if (value < 0 && AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.NetPosition)
                {
                    return;
                }
                LastAdjustIntentOffset = adjustIntentOffset;
                adjustIntentOffset = value;
                RaiseProperty("AdjustIntentOffset");
            }
        }

        /// <summary>
        /// Lower bound exposed for the target value; within this class only ResetAdjustoIntentMin
        /// sets it, to either 0 or int.MinValue.
        /// </summary>
        private int adjusToIntentMin;
        /// <summary>
        /// 反向 最小值
        /// </summary>
        public int AdjusToIntentMin
        {
            get { return adjusToIntentMin; }
            set
            {
                adjusToIntentMin = value;
                RaiseProperty("AdjusToIntentMin");
            }
        }
        /// <summary>
        /// 目标精度
        /// </summary>
        public int AdjustToIntentDigit
        {
            // Decimal places for the target: 0 for the net-position, capital and market-value
            // intents, and 2 for every other intent. The property is derived, so the
            // AdjustToIntent setter raises its notification.
            get { return AdjustToIntent == AdjustIntent.NetPosition || AdjustToIntent == AdjustIntent.Capital || AdjustToIntent == AdjustIntent.MarketValue ? 0 : 2; }
        }

        private bool enableTradeAccMultiple;
        /// <summary>
        /// 交易账户倍数 是否启用
        /// </summary>
        public bool EnableTradeAccMultiple
        {
            get
            {
                return enableTradeAccMultiple;
            }
            set
            {
                enableTradeAccMultiple = value;
                RaiseProperty("EnableTradeAccMultiple");
            }
        }

        private bool enableAdjustToType;
        /// <summary>
        /// 是否允许 可调整方式
        /// </summary>
        public bool EnableAdjustToType
        {
            get
            {
                return enableAdjustToType;
            }
            set
            {
                enableAdjustToType = value;
                RaiseProperty("EnableAdjustToType");
            }
        }

        private long addOffset;

        /// <summary>
        /// Amount used by the add model. CheckSetAdjustFlags fills it with the rule value truncated
        /// toward zero, and AddOffsetType decides whether the amount is read as a percentage or as
        /// a lot count.
        /// </summary>
        public long AddOffset
        {
            get { return addOffset; }
            set
            {
                addOffset = value;
                RaiseProperty("AddOffset");
            }
        }
        private long reduceOffset;

        /// <summary>
        /// Counterpart of AddOffset for the reduce model; for the backhand rules,
        /// CheckSetAdjustFlags stores 100 more than the rule value.
        /// </summary>
        public long ReduceOffset
        {
            get { return reduceOffset; }
            set
            {
                reduceOffset = value;
                RaiseProperty("ReduceOffset");
            }
        }
        /// <summary>
        /// Defaults to 100; nothing in this class changes it.
        /// </summary>
        private int offsetMax = 100;
        /// <summary>
        /// 偏移量最大值
        /// </summary>
        public int OffsetMax
        {
            get { return offsetMax; }
            set
            {
                offsetMax = value;
                RaiseProperty("OffsetMax");
            }
        }
        /// <summary>
        /// Defaults to 100. ResetRiskOffsetMax keeps it at 100 only for the all-accounts risk case
        /// and raises it to int.MaxValue otherwise.
        /// </summary>
        private int riskMax = 100;
        /// <summary>
        /// 风险度最大值
        /// </summary>
        public int RiskMax
        {
            get { return riskMax; }
            set
            {
                riskMax = value;
                RaiseProperty("RiskMax");
            }
        }

        private bool reduceOffsetType = true;

        /// <summary>
        /// True reads ReduceOffset as a percentage and false as a lot count. The setter also raises
        /// ReduceOffsetText because that label is derived from this flag.
        /// </summary>
        public bool ReduceOffsetType
        {
            get { return reduceOffsetType; }
            set
            {
                reduceOffsetType = value;
                RaiseProperty("ReduceOffsetType");
                RaiseProperty("ReduceOffsetText");
            }
        }
        public string ReduceOffsetText
        {
            get { return reduceOffsetType ? "%" : "手"; }
        }

        private bool addOffsetType = true;

        /// <summary>
        /// Same percentage-or-lots switch for AddOffset, and the setter raises AddOffsetText for
        /// the same reason.
        /// </summary>
        public bool AddOffsetType
        {
            get { return addOffsetType; }
            set
            {
                addOffsetType = value;
                RaiseProperty("AddOffsetType");
                RaiseProperty("AddOffsetText");
            }
        }
        public string AddOffsetText
        {
            get { return addOffsetType ? "%" : "手"; }
        }

        /// <summary>
        /// 重置 交易账户倍数 是否启用
        /// </summary>
        private void ResetEnableTradeAccMultiple()
        {
            // Enables the trade-account multiple only for the position-adjust model with a capital
            // or market-value intent, under either the per-code or the per-account type; the
            // per-code type also allows the net-position intent. Every other combination,
            // including the all-accounts type, disables it.
            if ((AdjustPositionType == AdjustPositionType.CodeIdType && AdjustModelType == AdjustModelType.PositionAdjust
                && (AdjustToIntent == AdjustIntent.Capital || AdjustToIntent == AdjustIntent.MarketValue || AdjustToIntent == AdjustIntent.NetPosition))
                 || (AdjustPositionType == AdjustPositionType.PerAccount&& AdjustModelType == AdjustModelType.PositionAdjust
                     && (AdjustToIntent == AdjustIntent.Capital || AdjustToIntent == AdjustIntent.MarketValue))
                )
            {
                EnableTradeAccMultiple = true;
            }
            else
            {
                EnableTradeAccMultiple = false;
            }
        }
        /// <summary>
        /// 重置是否允许 可调整方式
        /// </summary>
        private void ResetEnableAdjustToType()
        {
            //交易账户
            if (adjustPositionType == AdjustPositionType.PerAccount)
            {
                // For the per-account type, both offsets are forced back to percentage mode and
                // the mode choice is disabled. Other types enable the choice without touching the
                // current modes.
                AddOffsetType = true;
                ReduceOffsetType = true;
                EnableAdjustToType = false;
            }
            else
            {
                EnableAdjustToType = true;
            }
        }
        /// <summary>
        /// 重置调仓意图标志
        /// </summary>
        private void ResetAdjustIntent()
        {
            //非期货类 有持仓量
            if (!IsOnStock)
            {
                // When IsOnStock is false, a non-code type under position adjust cannot keep the
                // net-position or lever intent and falls back to capital. The assignment runs the
                // full intent-setter chain. The per-code type is never changed here.
                if (AdjustPositionType != AdjustPositionType.CodeIdType && AdjustModelType ==  AdjustModelType.PositionAdjust && (AdjustToIntent == AdjustIntent.NetPosition || AdjustToIntent == AdjustIntent.Lever))
                {
                    AdjustToIntent = AdjustIntent.Capital;
                }
            }
            //非期货类 无持仓量
            else
            {
                // When IsOnStock is true, the same condition forces the lever intent unless the
                // intent is already lever or market value.
                if (AdjustPositionType != AdjustPositionType.CodeIdType && AdjustModelType == AdjustModelType.PositionAdjust && (AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.MarketValue))
                {
                    AdjustToIntent = AdjustIntent.Lever;
                }
            }
        }
        /// <summary>
        /// 重置调整值最小值
        /// </summary>
        protected void ResetAdjustoIntentMin()
        {
            //非杠杆 、手数
            if (AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.NetPosition)
            {
                // An existing negative target is raised to 0 because the new minimum no longer
                // allows it. That assignment passes the setter's negative check, since 0 is not
                // negative.
                AdjusToIntentMin = 0;
                if (AdjustIntentOffset < 0)
                {
                    AdjustIntentOffset = AdjusToIntentMin; 
                }                
            }
            //调仓手数
            else
            {
                // Lever and net-position targets may be negative, so the minimum is opened all the
                // way down.
                AdjusToIntentMin = int.MinValue;
            }
        }
        /// <summary>
        /// 重置风险度最大值
        /// </summary>
        private void ResetRiskOffsetMax()
        {
            if (AdjustPositionType == AdjustPositionType.AllAccount && AdjustToIntent == AdjustIntent.Risk)
            {
                RiskMax = 100;
                // Convert.ToInt32 rounds to the nearest integer with ties going to even. So 100.4
                // becomes 100 and is kept, while 100.6 becomes 101 and the target is set back to
                // 100.
                if (Convert.ToInt32(AdjustIntentOffset) > RiskMax)
                {
                    AdjustIntentOffset = RiskMax;
                } 
            }
            else
            {
                // Outside the all-accounts risk case the risk bound is effectively removed, and
                // the current target is left as it is.
                RiskMax = int.MaxValue;
            }
        }

     

        /// <summary>
        ///  根据模式，将调仓目标定义转换为调仓目标值定义
        /// </summary>
        /// <param name="SelectedTradeAccounts"></param>
        /// <param name="psList"></param>
        /// <param name="currentCodeId"></param>
        public void CalcAdjustPositionParam(IList<NativeTradeAccountID> SelectedTradeAccounts,
            IList<BriviVik.Modules.Entities.PositionSizeEntity> psList = null,
            NativeCodeID currentCodeId = new NativeCodeID())
        {
            // Converts only when the model is position adjust, the intent differs from
            // LastAdjustToIntent, at least one account is selected and ClientUtils.EqualsZero does
            // not report the target as zero. Otherwise the target is left unchanged, and only the
            // first selected account is used.
            if (AdjustModelType == AdjustModelType.PositionAdjust
                && LastAdjustToIntent != AdjustToIntent
                && SelectedTradeAccounts != null
                && SelectedTradeAccounts.Count > 0
                && !CyvaNix.Common.ClientUtils.EqualsZero(AdjustIntentOffset))
            {
                var tradeAccount = SelectedTradeAccounts[0];//当前交易账户下的目标标记需要转换
                
                //合约
                if (AdjustPositionType == AdjustPositionType.CodeIdType)
                {
                    // Per-code targets are converted using the position list and the code; other
                    // types use only this instance and the account. The result goes back through
                    // the AdjustIntentOffset setter, so a negative result is dropped for intents
                    // other than lever and net position.
                    AdjustIntentOffset = TradeHelper.TransitionIntentOffsetForCodeId(psList, this, tradeAccount, currentCodeId);
                }
                else //除了合约以外参数类型
                {
                    AdjustIntentOffset = TradeHelper.TransitionIntentOffsetForType(this, tradeAccount);
                }
            }
        }


        /// <summary>
        /// Maps a volume rule onto a type, model, intent and flag, then stores the rule value in
        /// the matching offset, with all notifications suppressed and not replayed afterwards.
        /// Returns true for every mapped rule even when SetFlags found nothing different. The
        /// Adjust rule and any unlisted rule change nothing and return false.
        /// </summary>
        public bool CheckSetAdjustFlags(ETraderVolumeRule ruleType, double ruleValue)
        {
            bool changed = false;
            DisableRaise = true;
            switch (ruleType)
            {
                //期货合约调仓  默认多空净头寸
                case ETraderVolumeRule.OverWeightByPercent:
                    // Add rules use the per-code type and differ only in the flag. IntentNum is
                    // passed but not applied, because SetFlags sets the intent only for the
                    // position-adjust model. The value is truncated and read as a percentage.
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdd, AdjustIntent.IntentNum, EAdjustPositionFlag.All);
                    AddOffset = (long)ruleValue;
                    addOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.OverWeightByPercentNet:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdd, AdjustIntent.IntentNum, EAdjustPositionFlag.Net);
                    AddOffset = (long)ruleValue;
                    addOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.OverWeightByPercentLong:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdd, AdjustIntent.IntentNum, EAdjustPositionFlag.Long);
                    AddOffset = (long)ruleValue;
                    addOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.OverWeightByPercentShort:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdd, AdjustIntent.IntentNum, EAdjustPositionFlag.Short);
                    AddOffset = (long)ruleValue;
                    addOffsetType = true;
                    changed = true;
                    break;

                case ETraderVolumeRule.UnderWeightByPercent:
                    // Reduce rules mirror the add rules and store the truncated value in
                    // ReduceOffset as a percentage.
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.All);
                    ReduceOffset = (long)ruleValue;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.UnderWeightByPercentNet:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Net);
                    ReduceOffset = (long)ruleValue;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.UnderWeightByPercentLong:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Long);
                    ReduceOffset = (long)ruleValue;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.UnderWeightByPercentShort:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Short);
                    ReduceOffset = (long)ruleValue;
                    reduceOffsetType = true;
                    changed = true;
                    break;

                case ETraderVolumeRule.BackhandByPercent:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.All);
                    // Backhand rules use the reduce model with 100 added to the percentage; for
                    // example, a rule value of 20 stores 120.
                    ReduceOffset = (long)ruleValue + 100;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.BackhandByPercentNet:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Net);
                    ReduceOffset = (long)ruleValue + 100;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.BackhandByPercentLong:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Long);
                    ReduceOffset = (long)ruleValue + 100;
                    reduceOffsetType = true;
                    changed = true;
                    break;
                case ETraderVolumeRule.BackhandByPercentShort:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionReduce, AdjustIntent.IntentNum, EAdjustPositionFlag.Short);
                    ReduceOffset = (long)ruleValue + 100;
                    reduceOffsetType = true;
                    changed = true;
                    break;

                // The three net-position rules all collapse to the same settings with the All
                // flag.
                case ETraderVolumeRule.AdjustByNetPosition:
                case ETraderVolumeRule.AdjustByNetPositionLong:
                case ETraderVolumeRule.AdjustByNetPositionShort:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.NetPosition, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByPosition:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.NetPosition, EAdjustPositionFlag.All);
                    // Stores the negated value; net-position targets accept negatives, so 3
                    // becomes -3 and is kept.
                    AdjustIntentOffset = ruleValue * -1;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByNetLever:
                case ETraderVolumeRule.AdjustByNetLeverLong:
                case ETraderVolumeRule.AdjustByNetLeverShort:
                    // The three lever rules likewise share the same settings, and lever targets
                    // accept negative values.
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.Lever, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByLever:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.Lever, EAdjustPositionFlag.All);
                    // Stores the negated value; a lever target accepts the negative result.
                    AdjustIntentOffset = ruleValue * -1;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByRiskRatio:
                    // Because the type is per-code, ResetRiskOffsetMax does not cap this risk
                    // value at 100.
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.Risk, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByDeposit:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.Capital, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByTotalMarket:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.MarketValue, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByMarketLong:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.MarketNetLong, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByMarketShort:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.MarketNetShort, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustByCustom:
                    SetFlags(AdjustPositionType.CodeIdType, AdjustModelType.PositionAdjust, AdjustIntent.Custom, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                // Leaves every setting unchanged, so the method returns false.
                case ETraderVolumeRule.Adjust:
                    break;

                //交易账户调仓  默认多空净头寸
                case ETraderVolumeRule.AdjustAccByMargin:
                    // Account rules use the per-account type. When the type actually changes,
                    // ResetEnableAdjustToType also resets both offset modes to percentage.
                    SetFlags(AdjustPositionType.PerAccount, AdjustModelType.PositionAdjust, AdjustIntent.Capital, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustAccByRisk:
                    SetFlags(AdjustPositionType.PerAccount, AdjustModelType.PositionAdjust, AdjustIntent.Risk, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustAccByLever:
                    SetFlags(AdjustPositionType.PerAccount, AdjustModelType.PositionAdjust, AdjustIntent.Lever, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                    SetFlags(AdjustPositionType.PerAccount, AdjustModelType.PositionAdjust, AdjustIntent.MarketValue, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
                case ETraderVolumeRule.AdjustAccByCustom:
                    SetFlags(AdjustPositionType.PerAccount, AdjustModelType.PositionAdjust, AdjustIntent.Custom, EAdjustPositionFlag.All);
                    AdjustIntentOffset = ruleValue;
                    changed = true;
                    break;
            }

            // Cleared on every normal exit so that later setters notify again.
            DisableRaise = false;

            return changed;
        }

        /// <summary>
        /// Single gate for every notification from this class; RaisePropertyChanged comes from the
        /// ObservableEntity base.
        /// </summary>
        private void RaiseProperty(string name)
        {
            if (!DisableRaise)
            {
                RaisePropertyChanged(name);
            }
        }

    }


}
