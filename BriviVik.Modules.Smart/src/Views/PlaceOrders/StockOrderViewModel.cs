/*
 * Part of a stock order view model covering adjust-position (rebalance) orders, a reversal flag,
 * an ignore-history setting and pattern-driven orders. An adjust order starts in
 * AdjustPlaceOrderCmd, which validates and computes orders from AdjustPositionParams into
 * RspPlaceOrderList. It then either sends them at once or opens a confirmation dialog, whose send
 * command checks lot rounding again on the checked rows. PlaceAdjustOrder stamps each order's
 * source, algorithm template and reversal bit on a worker task, then submits them all with the
 * shared TiggerOpenImplementRule built by SetAdjustOpenImplementRule. The mode command checks the
 * selected pattern and its tactic settings in a fixed order before handing off to an overload.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Trade.Services;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Model;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        #region 翻转下单
        /// <summary>
        /// Backing flag; when true, PlaceAdjustOrder ORs bit 2 into every order's orderType as it
        /// is sent.
        /// </summary>
        private bool enableTradeRule;
        public bool EnableTradeRule
        {
            get
            {
                return enableTradeRule;
            }
            set
            {
                enableTradeRule = value;
                RaisePropertyChanged(nameof(EnableTradeRule));
            }
        }
        #endregion
        #region 调仓
        /// <summary>
        /// Lazily created on first access; runs the compute-then-confirm-or-send flow.
        /// </summary>
        private DelegateCommand adjustPlaceOrderCmd;
        public DelegateCommand AdjustPlaceOrderCmd
        {
            get { return adjustPlaceOrderCmd ?? (adjustPlaceOrderCmd = new DelegateCommand(() => AdjustPlaceOrderCmdExecute())); }
        }
        /// <summary>
        /// Used by the confirmation dialog to send the rows the user has checked.
        /// </summary>
        private DelegateCommand sendAdjustPlaceOrderCmd;
        public DelegateCommand SendAdjustPlaceOrderCmd
        {
            get { return sendAdjustPlaceOrderCmd ?? (sendAdjustPlaceOrderCmd = new DelegateCommand(SendAdjustPlaceOrderCmdExecute)); }
        }
        /// <summary>
        /// Recomputes the adjust parameters when the target intent is changed.
        /// </summary>
        private DelegateCommand adjustToIntentChangedCmd;
        public DelegateCommand AdjustToIntentChangedCmd
        {
            get { return adjustToIntentChangedCmd ?? (adjustToIntentChangedCmd = new DelegateCommand(AdjustToIntentChangedCmdExecute)); }
        }
        private AdjustPositionPara adjustPositionParams;
        public AdjustPositionPara AdjustPositionParams
        {
            get
            {
                // A default with NetPosition intent is built through SetAdjustPositionPara, so it
                // also gets IsOnStock and the change handler.
                if (adjustPositionParams == null)
                {
                    SetAdjustPositionPara(new AdjustPositionPara { AdjustToIntent = AdjustIntent.NetPosition });
                }
                return adjustPositionParams;
            }
            set
            {
                SetAdjustPositionPara(value);
            }
        }

        public void SetAdjustPositionPara(AdjustPositionPara adjustPositionParams)
        {
            // A null argument is ignored and the current parameters stay in place.
            if (adjustPositionParams != null)
            {
                adjustPositionParams.IsOnStock = true;
                this.adjustPositionParams = adjustPositionParams;
                // Edits to the parameters object from here on trigger the position recount in
                // AdjustPositionParams_PropertyChanged.
                this.adjustPositionParams.PropertyChanged += AdjustPositionParams_PropertyChanged;
                RaisePropertyChanged(nameof(AdjustPositionParams));
            }
        }

        private void AdjustPositionParams_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these parameter changes trigger a recount; changes to any other property are
            // ignored.
            if (e.PropertyName == nameof(AdjustPositionPara.AdjustPositionType)
                || e.PropertyName == nameof(AdjustPositionPara.AdjustModelType)
                || e.PropertyName == nameof(AdjustPositionPara.AddOffset)
                || e.PropertyName == nameof(AdjustPositionPara.AddOffsetType)
                || e.PropertyName == nameof(AdjustPositionPara.ReduceOffset)
                || e.PropertyName == nameof(AdjustPositionPara.ReduceOffsetType)
                || e.PropertyName == nameof(AdjustPositionPara.AdjustIntentOffset)
                )
            {
                // Only when account info is refreshed are account position quantities recomputed
                // against the pending orders and the dependent button states re-raised.
                if (GetPoTradeAccInfoCmdExeucte())
                {
                    TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
                    RaisePropertyChanged(nameof(EnableOrder));
                    RaisePropertyChanged(nameof(IsHavePosition));
                    RaisePropertyChanged(nameof(EnableCover));
                }
            }
        }

        /// <summary>
        /// 计算待调仓订单
        /// </summary>
        /// <param name="priceType">订单类型</param>
        /// <returns></returns>
        private List<PlaceOrder> CalcAdjustPositionPlaceOrder(PlaceOrderPriceType? priceType = null)
        {
            // The risk offset is clamped before the orders are derived from it.
            SetRiskOffsetMax(AdjustPositionParams);

            // Custom mode builds orders from the imported data; the other modes build them from
            // the current code IDs.
            List<PlaceOrder> poList =
                AdjustPositionParams.IsAdjustCustom()
                ? TradeHelper.GetCustomPoList(
                    positionSizeList, AdjustPositionParams, SelectedTradeAccounts, m_CustomImportData)
                : TradeHelper.GetPoList(
                    positionSizeList, AdjustPositionParams, SelectedTradeAccounts, GetCodeIDs());
            // The imported data is used only once, so the next custom calculation gets null unless
            // data is imported again.
            m_CustomImportData = null;

            // The result holds only orders whose rounded quantity is positive, so it can be
            // shorter than poList.
            var rspList = AddPlaceOrder2RspOrders(poList, priceType);
            return rspList.Select(it => it.PO).ToList();
        }

        /// <summary>
        /// Rounds each order to the contract's lot rule, picks a price label and offset, and stamps
        /// the insert time. Orders with positive quantity are appended to RspPlaceOrderList; pass
        /// isClearOld false to keep earlier rows.
        /// </summary>
        private List<PlaceOrderEntity> AddPlaceOrder2RspOrders(List<PlaceOrder> poList, PlaceOrderPriceType? priceType = null, bool isClearOld = true)
        {
            if (isClearOld)
            {
                RspPlaceOrderList.Clear();
            }
            List<PlaceOrderEntity> rspList = new List<PlaceOrderEntity>();


            foreach (var item in poList)
            {
                // Both values stay 1 for non-stock contracts or when no native property is found,
                // so those quantities get the plainest rounding.
                int incShares = 1;
                int baseShares = 1;
                if (item.detail.codeId.IsStockContract())
                {
                    var pro = item.detail.codeId.GetContractPropertyEntity();
                    if (pro?.NativeCodeProperty != null)
                    {
                        incShares = pro.NativeCodeProperty.incrementalShares;
                        baseShares = pro.NativeCodeProperty.baseShares;
                    }
                }
                // Buys are rounded by TradeHelper on the raw quantity; sells go through this
                // class's RoundQuantity on an entity wrapper.
                if (item.detail.direct == Direct.Buy)
                {
                    item.quantity = TradeHelper.RoundQuantity(item.quantity, baseShares, incShares);
                }
                else
                {
                    item.quantity = RoundQuantity(new PlaceOrderEntity(item), baseShares, incShares);
                }


                // The insert time is set here and stamped again on the entity's order below.
                item.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);

                PlaceOrderEntity entity = new PlaceOrderEntity(item);
                var tickDeepEntity = item.detail.codeId.GetTickDeepLevelEntity();

                // A price type passed in from the adjust pane's dropdown takes precedence over
                // both settings-based paths.
                if (priceType.HasValue)//调仓下单栏目下拉框传递下单类型
                {
                    setPlaceOrderPriceType(entity, priceType.Value);
                }
                else
                {
                    // In common mode the label and offset come from the global stock order
                    // settings; the market-to-limit type forces the offset to 0.
                    if (IsCommonPlaceOrder)
                    {
                        if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToLimit)
                        {
                            entity.ShowPlacePrice = "市价";
                            entity.Offset = 0;
                        }
                        else
                        {
                            entity.ShowPlacePrice = "对手价";
                            entity.Offset =
                                SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AdjustOffset;
                        }
                    }
                    else
                    {
                        // The offset is taken from the trigger entity first; the market case below
                        // then resets it to 0.
                        entity.Offset = TriggerPoEntity.Offset;
                        if (tickDeepEntity == null)
                        {//无行情价格置为0
                            entity.ShowPlacePrice = "0";
                        }
                        else
                        {
                            // Price types not listed here keep the entity's existing label.
                            switch (OpenPlaceOrderPriceType)
                            {
                                case PlaceOrderPriceType.LastPrice:
                                    entity.ShowPlacePrice = "最新价";
                                    break;
                                case PlaceOrderPriceType.OpponentPrice:
                                    entity.ShowPlacePrice = "对手价";
                                    break;
                                case PlaceOrderPriceType.OtFutrOneLevelToLimit:
                                    entity.ShowPlacePrice = "市价";
                                    entity.Offset = 0;
                                    break;
                            }
                        }


                    }

                }
                entity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                // The order price type always comes from StockPoEntity, whichever branch set the
                // label.
                entity.PO.detail.orderPriceType = this.StockPoEntity.PO.detail.orderPriceType;
                // Zero or negative quantities left after rounding are dropped from both the
                // visible list and the result.
                if (entity.Quantity > 0)
                {
                    TradeHelper.FillOrderLeverMV(entity);
                    RspPlaceOrderList.Add(entity);
                    rspList.Add(entity);
                }
            }
            // Colours are refreshed once after the loop, even when no row was added.
            RaiseOrderColorChanged();
            return rspList;
        }

        /// <summary>
        /// 设置风险度最大值
        /// </summary>
        /// <param name="adjustPositionParams"></param>
        private void SetRiskOffsetMax(AdjustPositionPara adjustPositionParams)
        {
            // With Risk intent the maximum is 100, so an offset of 150 is cut to 100; every other
            // intent gets Int32.MaxValue.
            if (adjustPositionParams.AdjustToIntent == AdjustIntent.Risk)
            {
                adjustPositionParams.RiskMax = 100;
                if (Convert.ToDouble(adjustPositionParams.AdjustIntentOffset) > adjustPositionParams.RiskMax)
                {
                    adjustPositionParams.AdjustIntentOffset = adjustPositionParams.RiskMax;
                }
            }
            else
            {
                adjustPositionParams.RiskMax = Int32.MaxValue;
            }
        }

        /// <summary>
        /// 调仓
        /// </summary>
        private void AdjustPlaceOrderCmdExecute()
        {
            // General validation runs before computing, and the computed list is validated again
            // below once position quantities are updated.
            if (!ValidatePlaceOrder())
            {
                return;
            }
            var list = CalcAdjustPositionPlaceOrder();

            // Account position quantities must reflect the new pending orders before the second
            // validation runs.
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            if (!ValidatePlaceOrder(list))
            {
                return;
            }

            // Summaries are refreshed before either branch, so the confirmation dialog shows
            // current totals.
            UpdateConfirmPoSummaries();

            // Without the dialog the orders are sent at once and the task is not awaited; with it,
            // sending waits for SendAdjustPlaceOrderCmd.
            if (!IsShowOrderDialog)
            {
                PlaceAdjustOrder(list);
            }
            else
            {
                view.ShowConfirmPlaceOrder(this, PlaceOrderPane.StockNormal);
            }

        }

        /// <summary>
        /// Collects the checked rows only. The first row that fails the rounding check shows a
        /// message and stops the whole send, so no order goes out.
        /// </summary>
        private void SendAdjustPlaceOrderCmdExecute()
        {
            List<PlaceOrder> poList = new List<PlaceOrder>();
            foreach (var item in RspPlaceOrderList)
            {
                if (item.IsChecked)
                {
                    int incShares = 1;
                    int baseShares = 1;
                    if (item.CodeId.IsStockContract())
                    {
                        var pro = item.CodeId.GetContractPropertyEntity();
                        if (pro?.NativeCodeProperty != null)
                        {
                            incShares = pro.NativeCodeProperty.incrementalShares;
                            baseShares = pro.NativeCodeProperty.baseShares;
                        }
                    }

                    // Buys are checked on the raw quantity by TradeHelper and sells by this
                    // class's IsRoundQuantity on the row; the message tells the user that quantity
                    // minus baseShares must be a multiple of incShares.
                    if (item.Direct == Direct.Buy)
                    {
                        if (!TradeHelper.IsRoundQuantity(item.Quantity, baseShares, incShares))
                        {
                            var clientContractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeId.id, true, false);
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE_NOTIFY,
                                ENotifyMsgLevel.Info,
                                $"{clientContractProperty.StrSymbolName}下单数量必须减去{baseShares}后，为{incShares}的整数倍");
                            return;
                        }
                    }
                    else if (item.Direct == Direct.Sell)
                    {
                        if (!IsRoundQuantity(item, baseShares, incShares))
                        {
                            var clientContractProperty = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeId.id, true, false);
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE_NOTIFY,
                                ENotifyMsgLevel.Info,
                                $"{clientContractProperty.StrSymbolName}下单数量必须减去{baseShares}后，为{incShares}的整数倍");
                            return;
                        }
                    }
                    poList.Add(item.PO);
                }
            }

            // When nothing is checked, a message is shown and the dialog stays open.
            if (poList.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE_NOTIFY,
                                ENotifyMsgLevel.Info, "请勾选需要发送的条目");
                return;
            }

            // The dialog is hidden as soon as sending starts, without waiting for the request to
            // finish.
            PlaceAdjustOrder(poList);
            view.HideConfirmPlaceOrder();
        }

        private void AdjustToIntentChangedCmdExecute()
        {
            // Recomputes the parameters from the selected accounts, position sizes and current
            // code.
            AdjustPositionParams.CalcAdjustPositionParam(SelectedTradeAccounts, positionSizeList, CurrentCodeId);
        }

        private async Task PlaceAdjustOrder(List<PlaceOrder> poList)
        {
            // Null or empty input does nothing, and no navigation happens either.
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            // The request runs on the thread pool. The implement rule is built once and shared by
            // every order in this batch.
            await Task.Run(() =>
            {
                SetAdjustOpenImplementRule();
                for (int i = 0; i < poList.Count; i++)
                {
                    poList[i].detail.orderSource = base.GetPlaceOrderSource(base.PlaceOrderPaneIndex);
                    if (EnableTemplate)
                    {
                        // With a template, each order gets orderType 1 and the serialized
                        // template; otherwise type 0 and null, which clears data from earlier
                        // sends.
                        int orderType = 1;
                        m_AlgoSetting.EnableAlgo = true;
                        string algorithmTradeData = m_AlgoSetting.Template.ConvertToApi().ObjectToString();
                        poList[i].orderType = orderType;
                        poList[i].algorithmTradeDatas = algorithmTradeData;
                    }
                    else
                    {
                        poList[i].orderType = 0;
                        poList[i].algorithmTradeDatas = null;
                    }
                    // The reversal bit is added after the template choice, so orderType ends as 2
                    // or 3.
                    if (EnableTradeRule)
                    {
                        poList[i].orderType |= 2;//翻转
                    }
                }
                CallResult result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, TiggerOpenImplementRule);
                // Failure only shows a message; the orders are recorded in the order data whatever
                // errCode is.
                if (result.errCode != (int)NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, $"调仓失败: {result.errMsg}");
                }
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
            });
            // Runs after the background work finishes; a set Jump2OrderAction takes precedence
            // over IsJump2Order.
            if (Jump2OrderAction != null)
            {
                Jump2OrderAction.Invoke();
            }
            else if (IsJump2Order)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
            }
        }

        /// <summary>
        /// When true, the adjust and mode paths take price type and offsets from the global stock
        /// order settings instead of this pane's trigger entity.
        /// </summary>
        protected bool IsCommonPlaceOrder;

        protected void SetAdjustOpenImplementRule()
        {
            // Value is reset each time, and only the AppointPrice case sets it to something else.
            TiggerOpenImplementRule.value = 0;

            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToLimit)
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AdjustOffset;
                }
                return;
            }

            // The trigger offset is used unless AppointPrice or market-to-limit resets it to 0;
            // price types not listed below keep the type from the last call.
            TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
            switch (OpenPlaceOrderPriceType)
            {
                default:
                    break;
                // An appointed price is read from the trigger price text.
                case PlaceOrderPriceType.AppointPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                    if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                    {
                        TiggerOpenImplementRule.value = 0;
                    }
                    else
                    {
                        // An empty price text, or text that is not a number, is treated as 0.
                        double.TryParse(TriggerPoEntityPrice, out TiggerOpenImplementRule.value);
                    }
                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.OtFutrOneLevelToLimit:
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                    break;
                // A resting price maps to the Unknown rule type.
                case PlaceOrderPriceType.RestingPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.Unknown;
                    break;
            }
        }

        /// <summary>
        /// A non-empty list resets the volume rule type to Unknown; the list is stored even when it
        /// is null or empty.
        /// </summary>
        public void SetInitVolumnList(List<PmVolumnData> volumes)
        {
            if (!volumes.IsNullOrEmpty())
            {
                SelectedPlaceOrderRuleType = ETraderVolumeRule.Unknown;
            }
            this.InitVolumnList = volumes;
        }
        #endregion
        #region 忽略历史下单

        /// <summary>
        /// 是否忽略最近%nnn%委托
        /// </summary>
        public bool IsIgnoreHistory
        {
            get
            {
                return isIgnoreHistory;
            }
            // Each set is also written through to the global setting, not only raised for binding.
            set
            {
                isIgnoreHistory = value;
                RaisePropertyChanged(nameof(IsIgnoreHistory));
                SysGlobals.SetIsIgnoreHistorySetting(isIgnoreHistory);
            }
        }
        #endregion
        #region 模式下单
        /// <summary>
        /// Backing field for IsIgnoreHistory.
        /// </summary>
        private bool isIgnoreHistory;
        private DelegateCommand modePlaceOrderCmd;
        public DelegateCommand ModePlaceOrderCmd
        {
            get { return modePlaceOrderCmd ?? (modePlaceOrderCmd = new DelegateCommand(() => ModePlaceOrderCmdExec())); }
        }

        /// <summary>
        /// Rebuilds RspPlaceOrderList from scratch. For each code it clones the trigger entity,
        /// applies the current order rule, and expands it through MultiOrderCal into
        /// direction-and-quantity orders.
        /// </summary>
        private List<PlaceOrder> CalcModePlaceOrder()
        {
            RspPlaceOrderList.Clear();
            List<PlaceOrder> calcList = new List<PlaceOrder>();
            foreach (var codeId in GetCodeIDs())
            {
                PlaceOrderEntity po = new PlaceOrderEntity();
                po = TriggerPoEntity.Clone() as PlaceOrderEntity;
                po.CodeId = codeId;
                po.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                po.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                po.PO.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                //下单方向及数量
                List<PlaceOrder> poList = MultiOrderCal(po);
                calcList.AddRange(poList);
            }

            foreach (var item in calcList)
            {
                // Only buys are rounded here, using the pane's BaseShares and IncrementalShares
                // rather than per-contract values; sells keep their computed quantity.
                if (item.detail.direct == Direct.Buy)
                {
                    item.quantity = TradeHelper.RoundQuantity((double)item.quantity, BaseShares, IncrementalShares);
                }

                // Each order gets a fresh GUID as its client flag.
                item.clientOrderFlag = System.Guid.NewGuid().ToString();

                PlaceOrderEntity entity = new PlaceOrderEntity(item);
                // In common mode the label is always opponent price, with the open or cover offset
                // chosen by position type.
                if (IsCommonPlaceOrder)
                {
                    entity.ShowPlacePrice = "对手价";
                    if (entity.PsType.IsOpen())
                    {
                        entity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerOffset;
                    }
                    else
                    {
                        entity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.CoverTiggerOffset;
                    }
                }
                else
                {
                    entity.Offset = TriggerPoEntity.Offset;
                    // Price types not listed here keep the cloned label.
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.LastPrice:
                            entity.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.OpponentPrice:
                            entity.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.OtFutrOneLevelToLimit:
                            entity.ShowPlacePrice = "市价";
                            entity.Offset = 0;
                            break;
                    }
                }
                //信号条件单默认开平
                entity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                entity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                // Every order is added regardless of quantity, unlike the adjust path, which drops
                // non-positive quantities.
                RspPlaceOrderList.Add(entity);
            }
            return calcList;
        }

        /// <summary>
        /// Checks in order: a pattern is selected, general validation passes, tactic settings exist
        /// and their formulas compile, and goods are chosen. Then the user confirms automated
        /// trading, and the call is dispatched to an overload.
        /// </summary>
        public void ModePlaceOrderCmdExec()
        {
            if (SelectPattern == null)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, "请选择模式！");
                return;
            }
            if (!ValidatePlaceOrder())
            {
                return;
            }
            var ss1 = PatternTacticSettings;
            if (ss1 == null || ss1.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            StrategyKeyCollection strategyKeys = new StrategyKeyCollection();
            //根据不同的指标生成自动交易执行对象
            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> ss = CKChartCopyHelper.Instance.GetNewTacticSettings(ss1, strategyKeys, true);
            // Any key collected while copying the settings marks an invalid or uncompiled formula,
            // and the run stops.
            if (strategyKeys.Count > 0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, $"含有无效或未编译公式[{string.Join(", ", new string[] { strategyKeys.ToString() })}]，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            // Patterns using a data source need goods: trading ones check GetCodeIDs for a
            // non-blank code, and the others need GoodsItems.
            if (SelectPattern.EnableDataSource)
            {
                if (SelectPattern.EnableTrade)
                {
                    if (GetCodeIDs().FindIndex(it => !string.IsNullOrWhiteSpace(it.code)) < 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, "请选择商品！");
                        return;
                    }
                }
                else
                {
                    if (GoodsItems.Count == 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, "请选择商品！");
                        return;
                    }
                }
            }
            // Trading or high-frequency patterns need the user to confirm the warning; declining
            // stops here.
            if (SelectPattern.EnableTrade || SelectPattern.EnableHighFreq)
            {
                if (!ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认", null))
                    return;
            }

            // Patterns without a data source run without goods.
            if (!SelectPattern.EnableDataSource)
            {
                ModePlaceOrderCmdExecByNoGoods(ss, SelectPattern.EnableTrade);
            }
            else if (SelectPattern.EnableTrade)
            {
                // Trading uses the distinct codes of the checked position rows, not GetCodeIDs; no
                // rows, or any blank code, stops the run.
                var codeIds = StockTradeAccPostionList.Where(it => it.IsChecked).Select(it => it.CodeId).Distinct();
                if ((codeIds.Count() == 0) || (codeIds.Any(it => string.IsNullOrWhiteSpace(it.code))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Prompt, "请选择商品！");
                    return;
                }
                ModePlaceOrderCmdExec(ss, codeIds, SelectPattern.EnableTrade);
            }
            else
            {
                // Non-trading data-source patterns run on GoodsItems converted to code IDs.
                ModePlaceOrderCmdExec(ss, GoodsItems.Select(c => c.CodeID.ConvertToCodeID()), SelectPattern.EnableTrade);
            }
        }
        #endregion
    }
}
