/*
 * Drives an order-entry panel: it sets share steps by goods type, loads the default algorithm
 * template, and keeps the order volume rule, prices, accounts and contract consistent with each
 * other. InitOnLoad subscribes to deep-level market data and position-size events, and Cleanup
 * removes those handlers and the market data subscription, so the two are meant to run as a pair.
 * Changing the rule type or value goes through currentPlaceOrderRule, an OrderRuleValueConverter
 * and GetPoTradeAccInfo, which reloads multiples and recomputes per-account quantities. Linked
 * messages from other panels replace the accounts or the contract, and the commands the view binds
 * to are created lazily and cached.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Sys;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Model;
using torsafen;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Trader.ViewModel
{
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region EventHandler

        #endregion

        #region Data

        /// <summary>
        /// true表示不用随订单面板联动改变当前下单合约
        /// </summary>
        private bool unlockContractProperty = true;

        /// <summary>
        /// 开仓价是否可编辑
        /// </summary>
        private bool poPriceVisible = true;

        /// <summary>
        /// 开仓价是否隐藏
        /// </summary>
        private bool poPriceHidden = true;

        private bool triggerPoPriceVisible = true;

        private bool triggerPriceOffsetVisible = true;

        private string triggerPoEntityPrice = "0";
        /// <summary>
        /// Template for the main order: a limit order for speculation with its own order source
        /// text. SetContractCode overwrites its CodeId on every contract change and then resets its
        /// price.
        /// </summary>
        private PlaceOrderEntity poEntity = new PlaceOrderEntity() { PO = { detail = { orderPriceType = OrderPriceType.OT_LIMIT, orderSource = "交易师", aimType = AimType.Speculate } } };
        /// <summary>
        /// Template for trigger orders: a limit order with offset 0 and a separate order source
        /// text. SetOpenPlaceOrderPriceType rewrites its order price type through TriggerPoEntity
        /// whenever the open price type changes.
        /// </summary>
        private PlaceOrderEntity triggerPoEntity = new PlaceOrderEntity() { PO = { detail = { orderPriceType = OrderPriceType.OT_LIMIT, orderSource = "触发下单", offset = 0, aimType = AimType.Speculate } } };
        private Direct triggerDirect = Direct.Buy;

        /// <summary>
        /// 拆单和算法下单点击“确认下单”时是否执行了CalCmdExecute函数
        /// </summary>
        private bool calcText = true;
        /// <summary>
        /// 拆单和算法下单点击“确认下单”时是否执行了DeviationCmdExecute函数
        /// </summary>
        private bool deviationText = true;

        /// <summary>
        /// The open and cover trigger rules start with Unknown type and zero value and offset, and
        /// keep those values until something assigns them.
        /// </summary>
        protected ImplementRule TiggerOpenImplementRule = new ImplementRule
        {
            type = ImplementRuleType.Unknown,
            value = 0,
            offset = 0
        };

        protected ImplementRule TiggerCoverImplementRule = new ImplementRule
        {
            type = ImplementRuleType.Unknown,
            value = 0,
            offset = 0
        };

        /// <summary>
        /// Converter for the editable rule value. ChangePlaceOrderRuleValue re-initializes it on
        /// every call, and OrderRuleInfo uses a separate converter so that listing every type
        /// leaves this one alone.
        /// </summary>
        protected OrderRuleValueConverter orderRuleValueConverter = new OrderRuleValueConverter();

        /// <summary>
        /// 保存当前合约Id
        /// </summary>
        protected NativeCodeID currentCodeId = new NativeCodeID();

        TradeCustomImportData m_CustomImportData = new TradeCustomImportData();
        TradeOrderImportData m_OrderImportData = new TradeOrderImportData();

        #endregion

        #region Properties

        /// <summary>
        /// 倍数下单选择数量时的增减基数
        /// </summary>
        public int IncrementalShares { get; set; } = 1;

        /// <summary>
        /// 倍数下单的单位基数
        /// </summary>
        public int BaseShares { get; set; } = 1;

        #endregion

        #region Public
        /// <summary>
        /// The pane and goods type are stored first because the share defaults below depend on
        /// InputGoodsType. The constructor needs a configured ServiceLocator, since it resolves the
        /// system settings service.
        /// </summary>
        public BaseTradeViewModel(IPlaceOrderView view, PlaceOrderPane placeOrderPane, EInputGoodsType inputGoodsType) : base(view)
        {
            PlaceOrderPaneIndex = placeOrderPane;

            InputGoodsType = inputGoodsType;

            // Stocks start with a step of 100 and a base of 1, and other goods use 1 and 1.
            // SetSelectedPlaceOrderNumIncrement later replaces both from the selected contract's
            // properties.
            if (InputGoodsType == EInputGoodsType.Stock)
            {
                BaseShares = 1;
                IncrementalShares = 100;
            }
            else
            {
                BaseShares = 1;
                IncrementalShares = 1;

            }

            placeOrderView = view;
            // The as-cast gives null when the view is not a WinForms Control. ReceiveGangedMsg
            // then returns early for every linked message.
            control = view as Control;
            m_AlgoSetting = new GoodsAlgorithmTradeSetting();
            var sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            // Seeds m_AlgoSetting from the default template in the algorithm center settings, so
            // algorithm orders have values before the user edits anything.
            m_AlgoSetting.UpdateTemplateSetting(sysSettingService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
        }

        /// <summary>
        /// 资源清理
        /// </summary>
        public override void Cleanup()
        {
            // The IsCleaned guard makes a second call return at once, so handlers are not removed
            // twice and the base cleanup does not run again.
            if (base.IsCleaned) return;
            base.Cleanup();
            placeOrderView = null;

            // Removes the handlers added in InitOnLoad. Without this, the data center reached
            // through the static DataManager.Instance would keep this object alive and keep
            // calling it after the view closes.
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.MarketDataDeepLevelData
                .DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;

            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -=
               PsData_PositionSizeDataChanged;

            // adjustPositionParams may never have been created, so its handler is removed only
            // when it exists.
            if (adjustPositionParams != null)
            {
                adjustPositionParams.PropertyChanged -= AdjustPositionParams_PropertyChanged;
            }

            // Releases the market data subscription for the current contract id; the events are
            // then cleared so that outside listeners are dropped as well.
            SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);
            CodeIDChanged = null;
            CodeCategoryChanged = null;
        }

        public override void InitOnLoad()
        {
            base.InitOnLoad();
            // Each += here is matched by a -= in Cleanup. InitLoadData runs after the
            // subscriptions are in place.
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;

            InitLoadData();
        }

        public override void SetEnableTradeRule(bool enable)
        {
            EnableTradeRule = enable;
        }

        /// <summary>
        /// Sets the volume from positions only for mode orders that use a user-defined volume and
        /// have pattern settings; in every other case the position flag is reset to None.
        /// </summary>
        public override void RefreshVolume()
        {
            if (!IsModeOrder || SelectedPlaceOrderRuleType != ETraderVolumeRule.UserDefVolume || PatternTacticSettings == null)
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
                return;
            }
            // CalWithPositionFlagChanging stays true while the flag and the value are rewritten,
            // and is cleared at the end.
            CalWithPositionFlagChanging = true;
            bool setFlag = false;
            // The sides are checked in order: sell, then buy-to-cover, then unlock. A pattern
            // holding several default side parameters therefore gets the first match.
            if (PatternTacticSettings.Exists(
                     c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_Sell)
                     )
                 )
            {
                // A sell side sets the Long flag, and the value follows the first row's long
                // available position with a floor of 1: 0 available gives 1, and 7 gives 7. This
                // applies only when there is a row and InitVolumnList is null.
                CalWithPositionFlag = ECalWithPositionFlag.Long;
                if (TradeAccPostionList.Count > 0 && null == InitVolumnList)
                {
                    SelectedPlaceOrderRuleValue =
                       Math.Max(1, TradeAccPostionList[0].LongAvailablePosition);
                    setFlag = true;
                }
            }
            else if (PatternTacticSettings.Exists(
                     c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_BuyToCover)
                     )
                 )
            {
                // A buy-to-cover side sets the Short flag and uses the short available position,
                // with the same floor of 1.
                CalWithPositionFlag = ECalWithPositionFlag.Short;
                if (TradeAccPostionList.Count > 0 && null == InitVolumnList)
                {
                    SelectedPlaceOrderRuleValue =
                       Math.Max(1, TradeAccPostionList[0].ShortAvailablePosition);
                    setFlag = true;
                }
            }
            else if (PatternTacticSettings.Exists(
                     c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.Unlock)
                     )
                 )
            {
                // An unlock side uses the smaller of the long and short available positions,
                // floored at 1: long 5 and short 3 give 3, and both at 0 give 1.
                CalWithPositionFlag = ECalWithPositionFlag.Min;
                if (TradeAccPostionList.Count > 0 && null == InitVolumnList)
                {

                    SelectedPlaceOrderRuleValue =
                       Math.Max(1, Math.Min(TradeAccPostionList[0].LongAvailablePosition, TradeAccPostionList[0].ShortAvailablePosition));
                    setFlag = true;
                }
            }
            else
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
            }
            // When no branch set the value (no matching side, no rows, or InitVolumnList already
            // present), the first row's quantity replaces it if it is positive; otherwise the
            // current value stays.
            if (!setFlag)
            {
                SelectedPlaceOrderRuleValue = TradeAccPostionList.Count > 0 && TradeAccPostionList[0].Quantity > 0
                  ? TradeAccPostionList[0].Quantity
                  : SelectedPlaceOrderRuleValue;
            }
            CalWithPositionFlagChanging = false;
        }

        /// <summary>
        /// 刷新批量单类型
        /// </summary>
        protected override void RefreshBatchSelectRuleType()
        {
            // Only single-type patterns are handled. For other data types, or with no pattern
            // settings, the current type and value are left as they are.
            if (SelectPattern != null && SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
            {
                var patternTacticSettings = PatternTacticSettings;
                if (patternTacticSettings == null || patternTacticSettings.Count < 1)
                {
                    return;
                }
                // ruleValue is only a default; the service writes the first batch value back through the
                // ref argument, and it is applied only when the returned type is valid.
                double ruleValue = 1.0;
                ETraderVolumeRule fBDataType = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetFirstBatchDataType(false, patternTacticSettings, ref ruleValue);
                // Unknown means the service found no usable first batch, so neither the type nor
                // the value changes.
                if (fBDataType == ETraderVolumeRule.Unknown)
                {
                    return;
                }
                // The type is assigned only when it differs, which avoids a redundant set. Writing
                // ruleValue afterwards makes the batch value the final one, even if the type
                // change converted the value.
                if (SelectedPlaceOrderRuleType != fBDataType)
                {
                    SelectedPlaceOrderRuleType = fBDataType;
                }
                SelectedPlaceOrderRuleValue = ruleValue;
            }
        }

        /// <summary>
        /// The new type is stored first, so the later steps read it. ChangePlaceOrderRuleValue
        /// converts the current value from the last type into this one, and editability, digits and
        /// step are then recomputed for the type.
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            currentPlaceOrderRule.type = selectedPlaceOrderRuleType;
            ChangePlaceOrderRuleValue(CurrentTickEntity);
            ResetEnablePlaceOrderRuleSetting();
            //更新合约当前选择的单位
            SelectedPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(selectedPlaceOrderRuleType);
            //设置当前增减数量
            SetSelectedPlaceOrderNumIncrement();
        }



        /// <summary>
        /// Each value edit stores the value in currentPlaceOrderRule and then reruns the whole
        /// account calculation in GetPoTradeAccInfo.
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            currentPlaceOrderRule.value = selectedplaceOrderRuleValue;
            //加减持仓、滑价改变，刷新
            GetPoTradeAccInfo();
        }

        protected override void SetOpenPlaceOrderPriceType(PlaceOrderPriceType openPlaceOrderPriceType)
        {
            // Maps the panel's price type onto the trigger order's price type, then updates which
            // trigger offset and price fields are shown.
            TriggerPoEntity.PO.detail.orderPriceType = GetOrderPriceType(openPlaceOrderPriceType);
            IsShowCoverPriceOffset(openPlaceOrderPriceType);
        }
        /// <summary>
        /// 设置当前下单张数设置面板下同意的值
        /// </summary>
        protected override void SetSelectedStockRatioType()
        {
            // In the stock normal pane, or for ratio rule types, the value is taken straight from
            // the selected ratio entry.
            if (PlaceOrderPaneIndex == PlaceOrderPane.StockNormal ||
                PlaceOrderRuleTypeList.IsRatio(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderRuleValue = PlaceOrderRuleTypeList.Value(SelectedVolumeRatioType);
            }
            else if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
            {
                // For volume types the ratio is a percentage of the largest quantity for the
                // current direction. For example, a maximum buy of 500 with a ratio value of 20
                // gives 500 × 20 / 100 = 100. The result is not rounded, and a direction that is
                // neither buy nor sell gives 0.
                SetMaxBuySellNumber();
                double maxNum = 0;
                if (CurrentDirect.IsBuy())
                {
                    maxNum = MaxBuyNumber;
                }
                else if (CurrentDirect.IsSell())
                {
                    maxNum = MaxSellNumber;
                }
                //开仓可下最大数量的百分比
                double ratioMaxNum = (maxNum * PlaceOrderRuleTypeList.Value(SelectedVolumeRatioType)) / 100;
                SelectedPlaceOrderRuleValue = ratioMaxNum;
            }
        }

        /// <summary>
        /// Both maximums are reset to 0 first, so every early return leaves zeros. The maximums are
        /// read only when an account is selected, a tick exists and the first account has a capital
        /// entity.
        /// </summary>
        protected virtual void SetMaxBuySellNumber()
        {
            MaxBuyNumber = 0;
            MaxSellNumber = 0;
            if (SelectedTradeAccounts == null || SelectedTradeAccounts.Count <= 0 || CurrentTickEntity == null)
            {
                return;
            }

            var tradeAccountID = SelectedTradeAccounts.FirstOrDefault();
            if (DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccountID) == null)
            {
                return;
            }

            long buyQty = 0;
            long sellQty = 0;
            GetMaxBuyNumber(ref buyQty, ref sellQty);

            MaxBuyNumber = buyQty;
            MaxSellNumber = sellQty;
        }

        /// <summary>
        /// Fills buy and sell from the current position entity. When there is none, the ref values
        /// keep what the caller passed in, which is 0 from SetMaxBuySellNumber.
        /// </summary>
        private void GetMaxBuyNumber(ref long buy, ref long sell, NativeTradeAccountID tradeAccountID = null)
        {
            TradeAccPositionEntity entity = GetTradeAccPositionEntity();

            if (entity != null)
            {
                buy = entity.BuyQuantity;
                sell = entity.SellQuantity;
            }
        }

        /// <summary>
        /// The flag argument is not read; the change only triggers a recompute of the per-account
        /// info. SetUsePlaceOrderRuleSetting below works the same way.
        /// </summary>
        protected override void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            GetPoTradeAccInfo();
        }

        protected override void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            GetPoTradeAccInfo();
        }

        /// <summary>
        /// The order matters: multiples are loaded before the account info command runs, and the
        /// per-account quantities are set from RspPlaceOrderList afterwards.
        /// CheckResetTradeAccPostionList then runs on the updated rows.
        /// </summary>
        public void GetPoTradeAccInfo()
        {
            LoadMultiple();

            GetPoTradeAccInfoCmdExeucte();

            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        /// <summary>
        /// 设置当前下单张数设置面板下单位增减数量
        /// </summary>
        protected void SetSelectedPlaceOrderNumIncrement()
        {

            // Non-stock contracts, and the case with no contract, keep a step and base of 1. Stock
            // contracts take both values from the contract's native properties.
            int incremental = 1;
            int regulation = 1;
            //如果是股票
            if (CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                incremental = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                regulation = CurrentCPEntity.NativeCodeProperty.baseShares;

            }
            IncrementalShares = incremental;
            BaseShares = regulation;
            // Volume types step by the base shares: a stock with a base of 100 steps by 100. Lever
            // and ratio types step by 0.01, and all other types step by 1.
            if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = regulation;
            }
            else if (PlaceOrderRuleTypeList.IsLeverOrRadio(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = 0.01M;
            }
            else
            {
                SelectedPlaceOrderNumIncrement = 1;
            }
        }

        /// <summary>
        /// FirstOrDefault gives the first selected account, or a default value when none is
        /// selected. The converter starts from the last type and the current value, then receives
        /// the new type and writes back the recomputed value.
        /// </summary>
        private void ChangePlaceOrderRuleValue(TickDeepLevelEntity tickEntity)
        {
            var tradeAccountID = SelectedTradeAccounts.FirstOrDefault();
            orderRuleValueConverter.Init(tradeAccountID, CurrentCPEntity,
                LastSelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue, UsePlaceOrderRuleSetting);
            orderRuleValueConverter.SelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
            orderRuleValueConverter.ChangePlaceOrderRuleValue();
            SelectedPlaceOrderRuleValue = orderRuleValueConverter.SelectedPlaceOrderRuleValue;
        }

        /// <summary>
        /// 单式下单信息
        /// </summary>
        public override string OrderRuleInfo
        {
            get
            {
                // With no position rows, the info text is empty.
                if (TradeAccPostionList.Count == 0)
                {
                    return string.Empty;
                }

                var firstAccPos = TradeAccPostionList.First();
                double quantity = firstAccPos.GetOriginalQuantity();

                // With no selected account, or a blank contract code, rule types that need an
                // account are left out of the listing.
                bool nullTradeAccount = SelectedTradeAccounts.Count == 0 ||
                                       string.IsNullOrWhiteSpace(CurrentCodeId.code);
                StringBuilder ruleInfo = new StringBuilder();
                var retValues = Enum.GetValues(typeof(ETraderVolumeRule)).Cast<ETraderVolumeRule>();
                // This uses a separate converter started with the Unknown type and the first row's
                // original quantity, so listing every type does not disturb the converter that
                // drives the editable value.
                orderRuleValueConverterForInfo.Init(firstAccPos.TradeAcc, CurrentCPEntity,
                    ETraderVolumeRule.Unknown, quantity, UsePlaceOrderRuleSetting);
                //遍历得到下单参数信息
                foreach (var type in retValues)
                {
                    //如果是金额单不予展示
                    if (ETraderVolumeRule.FixedAmount == type)
                    {
                        continue;
                    }
                    if (nullTradeAccount && PlaceOrderRuleTypeList.IsNeedAccount(type))
                    {
                        continue;
                    }
                    orderRuleValueConverterForInfo.SelectedPlaceOrderRuleType = type;
                    orderRuleValueConverterForInfo.ChangePlaceOrderRuleValue();
                    // Each line reads: type name, full-width colon, value text, unit for the
                    // current contract.
                    ruleInfo.AppendLine(CommonHelper.GetPlaceOrderRuleTypeToStr(type, IsStock, true) + "： " +
                                        orderRuleValueConverterForInfo.PlaceOrderRuleValueText + " " +
                                        CommonHelper.GetStockOrderRuleTypeToUnit(type, CurrentCodeId));
                }
                return ruleInfo.ToString();
            }
        }


        /// <summary>
        /// By default the price field is hidden and the offset is shown. Last price shows the price
        /// and hides the offset. Appoint price hides the offset and leaves the price hidden.
        /// </summary>
        private void IsShowPriceOffset(PlaceOrderPriceType value)
        {
            PoPriceVisible = false;
            PriceOffsetVisible = true;
            if (value == PlaceOrderPriceType.LastPrice)
            {
                PoPriceVisible = true;
                PriceOffsetVisible = false;
            }
            if (value == PlaceOrderPriceType.AppointPrice)
            {
                PriceOffsetVisible = false;
            }
        }

        /// <summary>
        /// This is the trigger-side version. Last price shows the main price field and hides the
        /// trigger offset, appoint price hides only the trigger offset, and other types leave
        /// PoPriceVisible as it was.
        /// </summary>
        private void IsShowCoverPriceOffset(PlaceOrderPriceType value)
        {
            TriggerPriceOffsetVisible = true;

            if (value == PlaceOrderPriceType.LastPrice)
            {
                PoPriceVisible = true;
                TriggerPriceOffsetVisible = false;
            }

            if (value == PlaceOrderPriceType.AppointPrice)
            {
                TriggerPriceOffsetVisible = false;
            }
        }

        /// <summary>
        /// The account position pane adjusts positions per account and hides the account position
        /// list. Every other pane adjusts by contract type and shows the list.
        /// </summary>
        protected override void SetPlaceOrderPane()
        {
            // 持仓下单
            if (PlaceOrderPaneIndex == PlaceOrderPane.AccPosition)
            {
                AdjustPositionParams.AdjustPositionType = AdjustPositionType.PerAccount;
            }
            else
            {
                AdjustPositionParams.AdjustPositionType = AdjustPositionType.CodeIdType;
            }
            ((IBasePlaceOrderCommonView)placeOrderView)?.ShowAccPositionList(PlaceOrderPaneIndex != PlaceOrderPane.AccPosition);

            ResetEnablePlaceOrderRuleSetting();
            ResetOrderPanePermission();
            SetSelectedTradeAccount();
        }


        /// <summary>
        /// 根据下单规则类型和下单面板设置下单规则是否可编辑
        /// </summary>
        protected virtual void ResetEnablePlaceOrderRuleSetting()
        {
            // The rule value is editable only for user-defined volume, lever and fixed capital
            // ratio, and never in the risk control pane. For example, Lever in the risk control
            // pane gives false.
            EnablePlaceOrderRuleSetting =
                SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume
                || SelectedPlaceOrderRuleType == ETraderVolumeRule.Lever
                || SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedCapitalRatio;
            EnablePlaceOrderRuleSetting = EnablePlaceOrderRuleSetting && PlaceOrderPaneIndex != PlaceOrderPane.RiskControl;
        }

        protected override void ResetOrderPanePermission()
        {
            // Applies the privilege type to a copy of the account list made by ToList.
            var np = GetNativePrivilegeType();
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), np);
        }

        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            var np = GetNativePrivilegeType();
            // A disabled account is also unchecked, so it drops out of the selected accounts.
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, np);
            if (!tradeAcc.IsEnabled)
            {
                tradeAcc.IsChecked = false;
            }
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Narrows a multi-contract list down to the given code and then loads that code's
            // contract properties. If the code is not in the list, every entry is removed.
            void changeSingCode(NativeCodeID code)
            {
                if (FutureCodeIDList.Count > 1)
                {
                    RemoveCodeIDs(FutureCodeIDList.Where(c => !c.Equals(code)).ToList(), true);
                }
                SetCPEntity(DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(
                    code.id, true, false), false, false);
            }


            //接收联动消息
            base.ReceiveGangedMsg(gangedMsg);
            // The base class has already handled the message. The steps below run only while the
            // view control exists, has a handle and is not disposed.
            if (control == null || !control.IsHandleCreated || control.IsDisposed)
                return;


            // 对于交易账号是接收全部的联动，因为接收到的交易账号可以用作持仓账号
            if (gangedMsg.GangedType == GangedType.TradeAccount)
            {
                SetTradeAccounts(gangedMsg.TradeAccounts);
            }
            else if (gangedMsg.GangedType == GangedType.CodeID && UnlockContractProperty)
            {
                //过期合约不予接收
                if (gangedMsg.ContractCodeId.IsExpiredContract())
                {
                    return;
                }
                //合约类别与当前面板不一致时，通知类别变化
                if ((IsStock && !gangedMsg.ContractCodeId.IsStockContract()) || (!IsStock && gangedMsg.ContractCodeId.IsStockContract()))
                {
                    CodeCategoryChanged?.Invoke(gangedMsg.ContractCodeId);
                    if (InputGoodsType != default(EInputGoodsType))
                    {
                        return;
                    }
                }
                //跟随一个合约
                if (IsMulGoods && FutureCodeIDList != null && FutureCodeIDList.Count > 1 && !FutureCodeIDList.Contains(gangedMsg.ContractCodeId))
                {
                    changeSingCode(gangedMsg.ContractCodeId);
                }
                else if (!gangedMsg.ContractCodeId.Equals(currentCodeId))
                {
                    SetCPEntity(DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(
                        gangedMsg.ContractCodeId.id, true, false), false, false);
                }
            }
            // 多商品，接收全部合约，设置第一个合约
            else if (gangedMsg.GangedType == GangedType.CodeIDList && UnlockContractProperty)
            {
                // Expired and stock contracts are removed from the incoming list. The first
                // remaining contract becomes the single code, and when more than one remains the
                // whole list is added.
                var list = gangedMsg.ContractCodeIds?.Where(c =>
                    !c.IsExpiredContract() && !c.IsStockContract())
                    .ToList();
                // IsNullOrEmpty covers both a null message list and a list emptied by the filter.
                if (list.IsNullOrEmpty()) return;
                changeSingCode(list.First());
                if (list.Count > 1) AddCodeIDs(list, isInit: true);
            }
        }

        protected virtual void SetContractCode(NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
        {
            // An empty contract code is ignored. Otherwise, contract properties and the tick are
            // loaded first, because the price reset and the market-data refresh below read them.
            if (string.IsNullOrEmpty(codeId.code)) return;
            SetCPEntity(codeId.GetContractPropertyEntity(), sendgangedmsg, ignoreCode);
            //合约当前行情
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            if (sendgangedmsg)
                base.SendCodeId(codeId);

            poEntity.CodeId = codeId;

            ResetPoEntityPrice();

            UpdatePlaceOrderWhenMarketDataChanged();

            // Account and position info is refreshed unless the caller asks to ignore the code,
            // the order list is locked, or the rule type does not depend on the contract.
            if (!ignoreCode && !OrderListLocking && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                GetPoTradeAccInfoCmdExeucte();

                // Multi-goods panels fill positions without filtering by contract. Single-goods
                // panels filter the positions by this code and also set the order quantities.
                if (IsMulGoods)
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
                }
                else
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, codeId, positionSizeList);
                    TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
                }

                CheckResetTradeAccPostionList();
            }

            //合约与可用资金发生变化时，刷新资金和持仓设置的值
            IsRefresh = true;
        }

        /// <summary>
        /// Each command is created on first access and cached in its backing field, so the view
        /// always binds to the same instance. The properties below follow the same pattern.
        /// </summary>
        public DelegateCommand ChangeTriggerOrderOffsetCmd
        {
            get { return changeTriggerOrderOffsetCmd ?? (changeTriggerOrderOffsetCmd = new DelegateCommand(ChangeTriggerOrderOffsetCmdExecute)); }
        }

        /// <summary>
        /// The string parameter is passed through from the view's command binding to
        /// SelectPlaceOrderPriceCmdExecute. PlaceOrderCmd below passes its parameter the same way.
        /// </summary>
        public DelegateCommand<string> SelectPlaceOrderPriceCmd
        {
            get { return selectPlaceOrderPriceCmd ?? (selectPlaceOrderPriceCmd = new DelegateCommand<string>(SelectPlaceOrderPriceCmdExecute)); }
        }


        public DelegateCommand SetPsTypeCmd
        {
            get
            {
                return setPsTypeCmd ??
                       (setPsTypeCmd = new DelegateCommand(SetPsTypeCmdExecute));
            }
        }

        public DelegateCommand SetPsTrigggerTypeCmd
        {
            get
            {
                return setPsTrigggerTypeCmd ??
                       (setPsTrigggerTypeCmd = new DelegateCommand(SetPsTrigggerTypeCmdExecute));
            }
        }

        public DelegateCommand<string> PlaceOrderCmd
        {
            get { return placeOrderCmd ?? (placeOrderCmd = new DelegateCommand<string>(PlaceOrderCmdExecute)); }
        }


        public DelegateCommand SendAdjustPlaceOrderCmd
        {
            get { return sendAdjustPlaceOrderCmd ?? (sendAdjustPlaceOrderCmd = new DelegateCommand(SendAdjustPlaceOrderCmdExecute)); }
        }

        public DelegateCommand ModePlaceOrderCmd
        {
            get { return modePlaceOrderCmd ?? (modePlaceOrderCmd = new DelegateCommand(ModePlaceOrderCmdExec)); }
        }

        public DelegateCommand SaveTradeAccDefMultipleCmd
        {
            get { return saveTradeAccDefMultipleCmd ?? (saveTradeAccDefMultipleCmd = new DelegateCommand(SaveTradeAccDefMultipleCmdExecute)); }
        }

        public DelegateCommand DeviationCmd
        {
            get { return deviationCmd ?? (deviationCmd = new DelegateCommand(DeviationCmdExecute)); }
        }

        public DelegateCommand CalculateCmd
        {
            get { return calculateCmd ?? (calculateCmd = new DelegateCommand(CalculateCmdExecute)); }
        }


        public DelegateCommand AddOffsetTypeCmd
        {
            get { return addOffsetTypeCmd ?? (addOffsetTypeCmd = new DelegateCommand(AddOffsetTypeCmdExecute)); }
        }

        public DelegateCommand ReduceOffsetTypeCmd
        {
            get
            {
                return reduceOffsetTypeCmd ??
                       (reduceOffsetTypeCmd = new DelegateCommand(ReduceOffsetTypeCmdExecute));
            }
        }

        public DelegateCommand AdjustPlaceOrderCmd
        {
            get { return adjustPlaceOrderCmd ?? (adjustPlaceOrderCmd = new DelegateCommand(AdjustPlaceOrderCmdExecute)); }
        }

        public DelegateCommand SetSystemSettingCmd
        {
            get
            {
                return setSystemSettingCmd ??
                       (setSystemSettingCmd = new DelegateCommand(SetSystemSettingCmdExecute));
            }
        }

        /// <summary>
        /// 持仓下单选中记录触发持仓跟随设置
        /// </summary>
        public DelegateCommand AdjustToIntentChangedCmd
        {
            // Created once and cached, like the other commands; the view fires it when a row is
            // selected in the position order list.
            get
            {
                return adjustToIntentChangedCmd ??
                 (adjustToIntentChangedCmd = new DelegateCommand(AdjustToIntentChangedCmdExecute));
            }
        }
        #endregion

    }
}
