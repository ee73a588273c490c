/*
 * Holds the position-adjust order parameters edited in a bindable form and keeps them consistent
 * with each other. Setting AdjustPositionType, AdjustModelType or AdjustToIntent runs reset
 * helpers. These recompute which controls are enabled, the target's unit and decimals, its minimum
 * and the risk ceiling, and they may rewrite the intent or clamp the offset. Each change raises
 * PropertyChanged so bindings refresh. The previous intent and offset are remembered so that
 * CalcAdjustPositionParam, called with the selected accounts, can convert the entered offset
 * through TradeHelper after the intent has changed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.Common;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Smart.Model {
    /// <summary>
    /// 下单调仓参数
    /// </summary>
    public class AdjustPositionPara : ObservableEntity {
        private AdjustPositionType adjustPositionType;
        /// <summary>
        /// 调仓范围
        /// </summary>
        public AdjustPositionType AdjustPositionType {
            get { return adjustPositionType; }
            set {
                // The field is assigned before the resets run because every helper below reads
                // AdjustPositionType; ResetAdjustIntent may set AdjustToIntent, which re-runs the
                // sub-item resets before ResetRiskOffsetMax runs once more here.
                adjustPositionType = value;
                RaisePropertyChanged("AdjustPositionType");
                //根据Tag选择情况确定是否可以进行手控标志
                ResetEnableTradeAccMultiple();
                //根据Tag选择情况确定是否可以进行增减仓切换
                ResetEnableAdjustToType();
                //明确当前是否为持仓状态后，重新调整
                ResetAdjustIntent();
                ResetRiskOffsetMax();
            }
        }

        private bool isonstock;
        /// <summary>
        /// 当前是否持仓
        /// </summary>
        public bool IsOnStock {
            get { return isonstock; }
            set {
                isonstock = value;
                // Only the true branch touches the map, so from then on NetPosition shows 股
                // instead of 手; the displayed unit is refreshed at once only when the current
                // intent is NetPosition, otherwise the new entry is picked up the next time
                // AdjustToIntent is set.
                if (value) {
                    //如果为非空仓状态，净持仓单位为股
                    adjustToIntentUnitMap[AdjustIntent.NetPosition] = "股";
                    if (AdjustToIntent == AdjustIntent.NetPosition) {
                        AdjustToIntentUnit = adjustToIntentUnitMap[AdjustToIntent];
                    }
                }
            }
        }
        private AdjustModelType adjustModelType;
        /// <summary>
        /// 下单模式
        /// </summary>
        public AdjustModelType AdjustModelType {
            get { return adjustModelType; }
            set {
                adjustModelType = value;
                RaisePropertyChanged("AdjustModelType");
                // The intent is corrected first so that the sub-item resets see the final intent.
                ResetAdjustIntent();
                ResetSubItems();
            }
        }

        /// <summary>
        /// 最后一次传入界面的AdjustToIntent
        /// </summary>
        [XmlIgnore]
        public AdjustIntent LastAdjustToIntent { get; private set; }
        private AdjustIntent adjustToIntent = AdjustIntent.NetPosition;
        /// <summary>
        /// 调仓目标
        /// </summary>
        public AdjustIntent AdjustToIntent {
            get { return adjustToIntent; }
            set {
                //保存修改前的AdjustToIntent
                LastAdjustToIntent = adjustToIntent;
                adjustToIntent = value;
                // The dictionary indexer throws KeyNotFoundException for an intent that is not one
                // of the five mapped keys.
                AdjustToIntentUnit = adjustToIntentUnitMap[value];

                RaisePropertyChanged("AdjustToIntent");
                //第一版本净持仓没有小数
                RaisePropertyChanged("AdjustToIntentDigit");

                // This setter does not call ResetAdjustIntent, so the intent rewrite done there
                // cannot loop back into itself.
                ResetSubItems();
            }
        }

        private void ResetSubItems() {
            ResetEnableTradeAccMultiple();
            ResetAdjustoIntentMin();
            ResetRiskOffsetMax();
        }
        /// <summary>
        /// Default display units per intent; IsOnStock = true overwrites the NetPosition entry for
        /// this instance.
        /// </summary>
        private Dictionary<AdjustIntent, string> adjustToIntentUnitMap = new Dictionary<AdjustIntent, string>
        {
            {AdjustIntent.NetPosition,"手"},{AdjustIntent.Capital,"元"},{AdjustIntent.Risk,"%"},{AdjustIntent.MarketValue,"元"},{AdjustIntent.Lever, ""}
        };

        /// <summary>
        /// Starts as 手 to match the default NetPosition intent.
        /// </summary>
        private string adjustToIntentUnit = "手";
        /// <summary>
        /// 调仓目标单位
        /// </summary>
        public string AdjustToIntentUnit {
            get { return adjustToIntentUnit; }
            set {
                adjustToIntentUnit = value;
                RaisePropertyChanged("AdjustToIntentUnit");
            }
        }

        /// <summary>
        /// 最后一次传入界面的AdjustIntentOffset
        /// </summary>
        [XmlIgnore]
        public double LastAdjustIntentOffset { get; private set; }
        private double adjustIntentOffset = 0;
        /// <summary>
        /// 目标数值
        /// </summary>
        public double AdjustIntentOffset {
            get { return adjustIntentOffset; }
            set {
                //杠杆和净持仓例外，可为负数
                if ((value < 0) && (AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.NetPosition)) {
                    //负数情况，忽视本次修改
                    return;
                }
                //保存修改前的AdjustIntentOffset
                LastAdjustIntentOffset = adjustIntentOffset;
                adjustIntentOffset = value;

                RaisePropertyChanged("AdjustIntentOffset");
            }
        }

        /// <summary>
        /// Bound minimum for the target value: 0, or int.MinValue for Lever and NetPosition, as set
        /// by ResetAdjustoIntentMin.
        /// </summary>
        private int adjusToIntentMin = 0;
        /// <summary>
        /// 目标数值最小值
        /// </summary>
        public int AdjusToIntentMin {
            get { return adjusToIntentMin; }
            set {
                adjusToIntentMin = value;
                RaisePropertyChanged("AdjusToIntentMin");
            }
        }
        /// <summary>
        /// 第一版本净持仓没有小数
        /// </summary>
        public int AdjustToIntentDigit {
            get {
                // Lot, money and market-value targets are whole numbers; Risk and Lever get two
                // decimals.
                if (AdjustToIntent == AdjustIntent.NetPosition ||
                    AdjustToIntent == AdjustIntent.Capital||
                    AdjustToIntent == AdjustIntent.MarketValue) {
                    return 0;
                } else {
                    return 2;
                }
            }
        }
        private bool enableTradeAccMultiple = false;
        /// <summary>
        /// 是否启用同组账号手控操作
        /// </summary>
        public bool EnableTradeAccMultiple {
            get { return enableTradeAccMultiple; }
            set {
                enableTradeAccMultiple = value;
                RaisePropertyChanged("EnableTradeAccMultiple");
            }
        }
        private bool enableAdjustToType = false;
        /// <summary>
        /// 是否启用增减仓切换
        /// </summary>
        public bool EnableAdjustToType {
            get { return enableAdjustToType; }
            set {
                enableAdjustToType = value;
                RaisePropertyChanged("EnableAdjustToType");
            }
        }
        /// <summary>
        /// 加减仓偏移值
        /// </summary>
        public long AddOffset {
            get { return addOffset; }
            set {
                addOffset = value;
                RaisePropertyChanged("AddOffset");
            }
        }
        /// <summary>
        /// Declared after its property; the unit of AddOffset is chosen by AddOffsetType.
        /// </summary>
        private long addOffset = 0;
        /// <summary>
        /// 减减仓偏移值
        /// </summary>
        public long ReduceOffset {
            get { return reduceOffset; }
            set {
                reduceOffset = value;
                RaisePropertyChanged("ReduceOffset");
            }
        }
        private long reduceOffset;

        private int offsetMax = 100;
        /// <summary>
        /// 偏移值上限
        /// </summary>
        public int OffsetMax {
            get { return offsetMax; }
            set {
                offsetMax = value;
                RaisePropertyChanged("OffsetMax");
            }
        }
        /// <summary>
        /// Set only by ResetRiskOffsetMax: 100 for all-account risk targets, int.MaxValue
        /// otherwise.
        /// </summary>
        private int riskMax = 100;
        /// <summary>
        /// 风险意图上限
        /// </summary>
        public int RiskMax {
            get { return riskMax; }
            set {
                riskMax = value;
                RaisePropertyChanged("RiskMax");
            }
        }

        private bool reduceOffsetType = true;
        /// <summary>
        /// 减减仓偏移值类型（真,%;假,手）
        /// </summary>
        public bool ReduceOffsetType {
            get { return reduceOffsetType; }
            set {
                reduceOffsetType = value;
                RaisePropertyChanged("ReduceOffsetType");
                // ReduceOffsetText is derived from this flag, so both names are raised.
                RaisePropertyChanged("ReduceOffsetText");
            }
        }
        /// <summary>
        /// 减减仓偏移类型单位
        /// </summary>
        public string ReduceOffsetText {
            get {
                return reduceOffsetType ? "%" : "手";
            }
        }
        /// <summary>
        ///  加加仓偏移值类型（真,%;假,手）
        /// </summary>
        private bool addOffsetType = true;
        public bool AddOffsetType {
            get { return addOffsetType; }
            set {
                addOffsetType = value;
                RaisePropertyChanged("AddOffsetType");
                // AddOffsetText is derived from this flag, so both names are raised.
                RaisePropertyChanged("AddOffsetText");
            }
        }
        /// <summary>
        /// 加加仓偏移类型单位
        /// </summary>
        public string AddOffsetText {
            get {
                return addOffsetType ? "%" : "手";
            }
        }

        /// <summary>
        /// 根据特殊条件判断当前EnableTradeAccMultiple能否设置为为true
        /// </summary>
        private void ResetEnableTradeAccMultiple() {
            //标的都选中 且 下单模式为调仓 且 目标类型在金 元 净持仓 时
            if ((this.AdjustPositionType == AdjustPositionType.CodeIdType &&
                this.AdjustModelType == AdjustModelType.PositionAdjust &&
                (AdjustToIntent == AdjustIntent.Capital ||
                AdjustToIntent == AdjustIntent.MarketValue ||
                AdjustToIntent == AdjustIntent.NetPosition))
                //或 账号范围为间接交易账号 且 下单模式为调仓 且 目标类型为金 元
                || (this.AdjustPositionType == AdjustPositionType.IndirectAccount &&
                this.AdjustModelType == AdjustModelType.PositionAdjust &&
                (AdjustToIntent == AdjustIntent.Capital ||
                AdjustToIntent == AdjustIntent.MarketValue)
                )) {
                // For example, with CodeIdType, PositionAdjust and NetPosition this is true; the
                // same settings with IndirectAccount give false, because that branch accepts only
                // Capital or MarketValue.
                EnableTradeAccMultiple = true;
            } else {
                EnableTradeAccMultiple = false;
            }
        }

        /// <summary>
        /// 根据特殊条件判断当前EnableAdjustToType能否设置为为false
        /// </summary>
        private void ResetEnableAdjustToType() {
            if (this.adjustPositionType == AdjustPositionType.IndirectAccount) {
                //间接交易账号下增减仓切换固定，只能对单账号做
                AddOffsetType = true;
                ReduceOffsetType = true;
                EnableAdjustToType = false;
            } else {
                EnableAdjustToType = true;
            }
        }

        /// <summary>
        /// 根据AdjustPositionType变更，调整AdjustToIntent
        /// </summary>
        private void ResetAdjustIntent() {
            //如果为空仓状态
            if (!IsOnStock) {
                //如果为调仓模式且目标类型为净持仓或杠杆时，重置为金
                if (this.AdjustPositionType != AdjustPositionType.CodeIdType && this.AdjustModelType == AdjustModelType.PositionAdjust &&
                    (AdjustToIntent == AdjustIntent.NetPosition || AdjustToIntent == AdjustIntent.Lever)) {
                    // Assigning through the property updates the unit, records LastAdjustToIntent
                    // and re-runs the sub-item resets. With CodeIdType, or any model other than
                    // PositionAdjust, the intent is left as it is.
                    AdjustToIntent = AdjustIntent.Capital;
                }
            }
            else {
                //如果为非空状态
                //如果为调仓模式且目标类型不为杠杆时或市值时，重置为杠杆
                if (this.AdjustPositionType != AdjustPositionType.CodeIdType && this.AdjustModelType == AdjustModelType.PositionAdjust &&
                    AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.MarketValue) {
                    // When on stock, any intent other than Lever or MarketValue (Capital, Risk,
                    // NetPosition) becomes Lever.
                    AdjustToIntent = AdjustIntent.Lever;
                }
            }
        }

        /// <summary>
        /// 根据AdjustToIntent变更MinimumValue
        /// </summary>
        protected void ResetAdjustoIntentMin()
        {
            if (AdjustToIntent != AdjustIntent.Lever && AdjustToIntent != AdjustIntent.NetPosition)
            {
                // Worked case: switching from Lever with offset -1.5 to Capital sets the minimum
                // to 0, then writes 0 to the offset; the setter accepts 0, and
                // LastAdjustIntentOffset becomes -1.5.
                AdjusToIntentMin = 0;
                if (AdjustIntentOffset < 0)
                {
                    AdjustIntentOffset = AdjusToIntentMin;
                }
            }
            else
            {
                // Lever and NetPosition may be negative, matching the exception in the
                // AdjustIntentOffset setter.
                AdjusToIntentMin = int.MinValue;
            }
        }

        /// <summary>
        /// 调整风险意图上限
        /// </summary>
        private void ResetRiskOffsetMax() {
            if (this.AdjustPositionType == AdjustPositionType.AllAccount && AdjustToIntent == AdjustIntent.Risk) {
                RiskMax = 100;
                // Convert.ToInt32 rounds to the nearest integer (ties to even), so 100.4 becomes
                // 100 and is kept, while 100.6 becomes 101 and is clamped to 100.
                if (Convert.ToInt32(AdjustIntentOffset) > RiskMax) {
                    AdjustIntentOffset = RiskMax;
                }
            }
            else {
                // Outside all-account risk targets there is effectively no ceiling.
                RiskMax = int.MaxValue;
            }

        }

        /// <summary>
        /// 根据合约和账号信息更新参数
        /// </summary>
        /// <param name="SelectedTradeAccounts"></param>
        public void CalcAdjustPositionParam(IList<NativeTradeAccountID> SelectedTradeAccounts, IList<PositionSizeEntity> psList = null, NativeCodeID currentCodeId = default(NativeCodeID)) {
            //当下单模式为调仓，且当前输入的AdjustToIntent与最后一次传入的不相同的时候
            //就需要对当前界面中的AdjustIntentOffset进行转换并加载回界面
            if (this.AdjustModelType == AdjustModelType.PositionAdjust && LastAdjustToIntent != AdjustToIntent && 
                !ClientUtils.EqualsZero(AdjustIntentOffset) && SelectedTradeAccounts != null && SelectedTradeAccounts.Count > 0) {
                // Only the first selected account is used for the conversion.
                var currentTradeAccount = SelectedTradeAccounts[0];

                if (this.AdjustPositionType == AdjustPositionType.CodeIdType) {
                    // The converted value goes through the AdjustIntentOffset setter, so a
                    // negative result is dropped unless the intent is Lever or NetPosition.
                    // LastAdjustToIntent is not updated here.
                    AdjustIntentOffset = TradeHelper.TransitionIntentOffsetForCodeId(psList,this,currentTradeAccount,currentCodeId);
                }
                else {
                    AdjustIntentOffset = TradeHelper.TransitionIntentOffsetForType(this,currentTradeAccount);
                }
            }
        }
    }
}
