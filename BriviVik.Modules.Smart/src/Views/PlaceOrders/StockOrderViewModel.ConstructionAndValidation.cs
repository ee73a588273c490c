/*
 * Backs the A-share stock order panel: it maps price choices to order price types, rounds and
 * checks quantities against lot rules and sellable positions, validates order lists by pane, and
 * sends them. Orders flow from ValidatePlaceOrder into StockOrder, which stamps each order,
 * submits the list on a background task through either the high-frequency service or the trade
 * center, and only then runs the jump step. The constructor stores the pane, loads data through
 * InitLoadData, hooks two data-center events and seeds the algorithm settings. Cleanup unhooks
 * those events once, guarded by IsCleaned. InitDataForUI repeats the shared InternalInit step but
 * loads positions and funds instead of the account list.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Trade.Services;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Model;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;
using TradeAccPositionEntity = BriviVik.Modules.Entities.TradeAccPositionEntity;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 股票(A股)下单模型
    /// </summary>
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// 是否股数
        /// </summary>
        private bool isShares = true;

        /// <summary>
        /// 当前方向
        /// </summary>
        private Direct currentDirect = Direct.Buy;

        /// <summary>
        /// 买入最大数量
        /// </summary>
        private long maxBuyNumber = 100;

        /// <summary>
        /// 卖出最大数量
        /// </summary>
        private long maxSellNumber = 100;

        /// <summary>
        /// 下单数量增量
        /// </summary>
        private decimal selectedPlaceOrderNumIncrement = 100;

        /// <summary>
        /// 增量数量
        /// </summary>
        public int IncrementalShares { get; set; } = 1;

        /// <summary>
        /// 基础数量
        /// </summary>
        public int BaseShares { get; set; } = 1;

        /// <summary>
        /// 下单数量值
        /// </summary>
        private double selectedPlaceOrderRuleValue = 100;

        /// <summary>
        /// Maps the panel's price choice to the order price type sent with the order. Appointed,
        /// bid-one, ask-one, last and UseSystem9 prices all yield a limit order, and any value not
        /// listed also falls back to limit.
        /// </summary>
        protected OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                case PlaceOrderPriceType.BidOnePrice:
                case PlaceOrderPriceType.AskOnePrice:
                case PlaceOrderPriceType.LastPrice:
                case PlaceOrderPriceType.UseSystem9:
                    return OrderPriceType.OT_LIMIT;
                case PlaceOrderPriceType.MarketPrice:
                    return OrderPriceType.OT_FUTR_MARKET;
                case PlaceOrderPriceType.OtStkOpponetBest:
                    return OrderPriceType.OT_STK_OPPONENT_BEST;
                case PlaceOrderPriceType.OtStkOwnBest:
                    return OrderPriceType.OT_STK_OWN_BEST;
                case PlaceOrderPriceType.OtStkBestToCancel:
                    return OrderPriceType.OT_STK_INSTANT_FILLED_TO_CANCEL;
                case PlaceOrderPriceType.OtFutrFiveLevelToCancel:
                    return OrderPriceType.OT_STK_BEST_TO_CANCEL;
                case PlaceOrderPriceType.OtStkTotalFilledOrCancel:
                    return OrderPriceType.OT_STK_TOTAL_FILLED_OR_CANCEL;
                case PlaceOrderPriceType.OtStkBestToLimit:
                    return OrderPriceType.OT_STK_BEST_TO_LIMIT;
                default:
                    return OrderPriceType.OT_LIMIT;
            }
        }

        /// <summary>
        /// Writes the adjusted quantity back into poe.Quantity and also returns it. A sell is
        /// matched to the position with the same code and trade account. Below the sellable amount
        /// it is rounded to the lot rule. Above it, it is clamped to SellQuantity only when
        /// IsCheckOverClose is on. A sell equal to the sellable amount, or with no matching
        /// position, is left as it is, even when it is not a lot multiple.
        /// </summary>
        private long RoundQuantity(PlaceOrderEntity poe, int baseShares, int incrementalShares)
        {
            if (poe.Direct == Direct.Sell)
            {
                TradeAccPositionEntity position = StockTradeAccPostionList.FirstOrDefault(c => c.CodeId.Equals(poe.CodeId) && c.TradeAcc.Equals(poe.PO.tradeAcc));
                if (position != null)
                {
                    // Only a quantity strictly below the sellable amount is rounded.
                    if (poe.Quantity < position.SellQuantity)
                    {
                        poe.Quantity = (long)TradeHelper.RoundQuantity(poe.Quantity, baseShares, incrementalShares);
                    }
                    else if (poe.Quantity > position.SellQuantity && IsCheckOverClose)
                    {
                        // Clamps an oversized sell to the full sellable amount rather than
                        // rejecting it.
                        poe.Quantity = position.SellQuantity;
                    }
                }
            }
            else
            {
                // Every direction other than Sell is rounded unconditionally, with no position
                // lookup.
                poe.Quantity = (long)TradeHelper.RoundQuantity(poe.Quantity, baseShares, incrementalShares);
            }
            return poe.Quantity;
        }

        /// <summary>
        /// Mirrors RoundQuantity branch for branch but only reports the result and never changes
        /// poe. It returns true for a sell with no matching position, for one equal to the sellable
        /// amount, and for one above it when IsCheckOverClose is off. Keep the two methods in step
        /// when the rules change.
        /// </summary>
        private bool IsRoundQuantity(PlaceOrderEntity poe, int baseShares, int incrementalShares)
        {
            bool isRound = true;
            if (poe.Direct == Direct.Sell)
            {
                TradeAccPositionEntity position = StockTradeAccPostionList.FirstOrDefault(c => c.CodeId.Equals(poe.CodeId) && c.TradeAcc.Equals(poe.PO.tradeAcc));
                if (position != null)
                {
                    if (poe.Quantity < position.SellQuantity)
                    {
                        isRound = TradeHelper.IsRoundQuantity(poe.Quantity, baseShares, incrementalShares);
                    }
                    else if (poe.Quantity > position.SellQuantity && IsCheckOverClose)
                    {
                        // Exceeding the sellable amount counts as not round only when over-close
                        // checking is on, matching the clamp in RoundQuantity.
                        isRound = false;
                    }
                }
            }
            else
            {
                isRound = TradeHelper.IsRoundQuantity(poe.Quantity, baseShares, incrementalShares);
            }
            return isRound;
        }

        /// <summary>
        /// Routes both repayment panes to ValidateReturnOrder and every other pane to
        /// ValidateStockOrder. Each validator shows an error box and returns false at the first
        /// failed check.
        /// </summary>
        protected bool ValidatePlaceOrder(List<PlaceOrder> poList)
        {
            if (PlaceOrderPaneIndex == PlaceOrderPane.ReturnFund || PlaceOrderPaneIndex == PlaceOrderPane.ReturnSec)
            {
                return ValidateReturnOrder(poList);
            }
            return ValidateStockOrder(poList);
        }

        private bool ValidateReturnOrder(List<PlaceOrder> poList)
        {
            // A null or empty list is rejected before any pane-specific check.
            if (poList == null || poList.Count < 1)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "没有下单数据"));
                return false;
            }
            // For fund repayment the amount is carried in detail.price. Any negative entry rejects
            // the whole list, and at least one entry must be greater than zero. For example,
            // prices 0, 500 and 0 pass, while 0 and -1 fail.
            if (PlaceOrderPaneIndex == PlaceOrderPane.ReturnFund)
            {
                if (poList.Count(it => it.detail.price < 0d) > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "请正确输入还款金额!"));
                    return false;
                }
                if (poList.Count(it => ClientUtils.DoubleGreaterThan(it.detail.price, 0d)) == 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "请输入还款金额!"));
                    return false;
                }
            }
            else if (PlaceOrderPaneIndex == PlaceOrderPane.ReturnSec)
            {
                // Securities repayment needs at least one positive quantity; zero entries
                // alongside it are allowed.
                if (poList.Count(item => item.quantity > 0) == 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "还券数量为0"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When the selected rule type does not ignore the code, every order must have a non-zero
        /// quantity. Otherwise the list only needs one positive quantity overall.
        /// </summary>
        private bool ValidateStockOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "没有下单数据"));
                return false;
            }
            if (!PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                foreach (var po in poList)
                {
                    // The first zero-quantity order stops the check. The message depends on
                    // direction, and a zero with any other direction still fails without a
                    // message.
                    if (po.quantity == 0)
                    {
                        if (po.detail.direct == Direct.Buy)
                        {
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "下单数量为0"));
                        }
                        else if (po.detail.direct == Direct.Sell)
                        {
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "可卖数量为0"));
                        }
                        return false;
                    }
                }
            }
            else if (poList.Count(item => item.quantity > 0) == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "下单数量为0"));
                return false;
            }
            return true;
        }

        private bool ValidateSharesMultiple(List<PlaceOrder> poList)
        {
            // Returns false when the panel's own order entity or its detail is missing, regardless
            // of the list.
            if (StockPoEntity == null || StockPoEntity.PO == null || StockPoEntity.PO.detail == null)
            {
                return false;
            }
            if (poList == null)
            {
                return false;
            }
            // Only buy orders are checked against the lot multiple; sells are skipped, so an empty
            // or sell-only list returns true.
            foreach (var po in poList)
            {
                if (po.detail.direct.IsBuy())
                {
                    // Defaults of 1 and 1 apply to non-stock codes, and to stock codes whose
                    // native property is missing.
                    int incrementalShares = 1;
                    int baseShares = 1;
                    if (po.detail.codeId.IsStockContract())
                    {
                        ContractPropertyEntity cpEntity = po.detail.codeId.GetContractPropertyEntity();
                        if (cpEntity?.NativeCodeProperty != null)
                        {
                            incrementalShares = cpEntity.NativeCodeProperty.incrementalShares;
                            baseShares = cpEntity.NativeCodeProperty.baseShares;
                        }
                    }
                    // Stops at the first buy order that is not a valid multiple.
                    if (!TradeHelper.IsRoundQuantity(po.quantity, baseShares, incrementalShares))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A null or empty list returns at once, so neither the submission nor the jump step runs.
        /// The submission work runs on the thread pool, and the code after the await resumes on the
        /// caller's synchronization context.
        /// </summary>
        protected async Task StockOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            await Task.Run(() =>
            {
                foreach (var po in poList)
                {
                    // Each order is stamped with the source derived from the current pane,
                    // overwriting any earlier value.
                    po.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                    // With a template enabled, the order type becomes 1 and the algorithm data is
                    // the template converted to its API form and serialized to JSON. This also
                    // sets EnableAlgo on the shared m_AlgoSetting. Otherwise the type is 0 and the
                    // algorithm data is cleared, so a reused PlaceOrder carries no template data.
                    if (this.EnableTemplate)
                    {
                        int tpId = 1;
                        m_AlgoSetting.EnableAlgo = true;
                        string algoStr = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi());
                        po.orderType = tpId;
                        po.algorithmTradeDatas = algoStr;
                    }
                    else
                    {
                        po.orderType = 0;
                        po.algorithmTradeDatas = null;
                    }
                }
                // The high-frequency path sends the whole list with HighFreqParamSetting and
                // reports only a non-empty error string. Unlike the normal path, it does not
                // record the list through SetPlaceOrderList.
                if (this.EnableHighFreq)
                {
                    string error = ServiceLocator.Current.GetInstance<IModuleService>().ReqHighFreqOrder(poList, this.HighFreqParamSetting);
                    if(!string.IsNullOrEmpty(error))
                    {
                        ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", error));
                    }
                }
                else
                {
                    // The normal path places the list with the open implement rule. A non-zero
                    // errCode is shown, but the list is still recorded in the order data
                    // afterwards.
                    ImplementRule implementRule = GetOpenImplementRule();
                    CallResult ret = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, implementRule);
                    if (ret.errCode != 0)
                    {
                        ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("下单失败: {0}", ret.errMsg));
                    }

                    DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
                }
                //记录最后一次持仓设置
                SaveLastPlaceOrderRule();
            });
            // A set Jump2OrderAction takes precedence, and IsJump2Order is consulted only when no
            // action is set. This step runs even when the submission reported an error.
            if (Jump2OrderAction != null)
            {
                Jump2OrderAction();
            }
            else if (IsJump2Order)
            {
                //跳转到账户持仓界面
                ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
            }
        }

        #region 命令实现
        #region SelectPlaceOrderPriceCmd

        /// <summary>
        /// Gets the SelectPlaceOrderPriceCmd.
        /// </summary>
        public DelegateCommand<string> SelectPlaceOrderPriceCmd
        {
            get
            {
                // The command is created on first access and cached in its backing field, so
                // bindings always get the same instance; the other commands below follow the same
                // pattern.
                return selectPlaceOrderPriceCmd ?? (selectPlaceOrderPriceCmd = new DelegateCommand<string>(SelectPlaceOrderPriceCmdExecute));
            }
        }

        #endregion //SelectPlaceOrderPriceCmd

        #region ConvertSharesCmd

        /// <summary>
        /// Gets the convertSharesCmd.
        /// </summary>
        public DelegateCommand ConvertSharesCmd
        {
            get
            {
                return convertSharesCmd ??
                       (convertSharesCmd =
                           new DelegateCommand(ConvertSharesCmdExecute));
            }
        }

        #endregion //ConvertSharesCmd

        #region SendStockOrderCmd

        /// <summary>
        /// Gets the SendStockOrderCmd.
        /// </summary>
        public DelegateCommand SendStockOrderCmd
        {
            get
            {
                return sendStockOrderCmd ?? (sendStockOrderCmd = new DelegateCommand(SendStockOrderCmdExecute));
            }
        }

        #endregion //SendStockOrderCmd

        #region StockReturnOrderCmd

        /// <summary>
        /// Gets the StockReturnOrderCmd.
        /// </summary>
        public DelegateCommand<string> StockReturnOrderCmd
        {
            get
            {
                return stockReturnOrderCmd ?? (stockReturnOrderCmd = new DelegateCommand<string>(StockReturnOrderCmdExecute));
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Both trigger implement rules start with an Unknown type and zero value and offset.
        /// </summary>
        protected ImplementRule TiggerOpenImplementRule = new ImplementRule { type = ImplementRuleType.Unknown, value = 0, offset = 0 };
        protected ImplementRule TiggerCoverImplementRule = new ImplementRule { type = ImplementRuleType.Unknown, value = 0, offset = 0 };

        private PlaceOrderPriceType selectedPlaceOrderPriceType = PlaceOrderPriceType.LastPrice;

        /// <summary>
        /// The nested initializer without new sets values on the PO and detail objects the
        /// PlaceOrderEntity already holds, so it relies on that entity creating them. The panel
        /// entity starts as a buy limit order for speculation.
        /// </summary>
        private PlaceOrderEntity stockPoEntity = new PlaceOrderEntity
        {
            PO =
            {
                detail = { direct = Direct.Buy, orderPriceType = OrderPriceType.OT_LIMIT, orderSource = "交易师", aimType = AimType.Speculate }
            }
        };

        /// <summary>
        /// Uses the same nested-initializer pattern as the panel entity. No direction is set here;
        /// the trigger direction is kept separately in triggerDirect.
        /// </summary>
        private PlaceOrderEntity triggerPoEntity = new PlaceOrderEntity
        {
            PO =
            {
                detail = { orderPriceType = OrderPriceType.OT_LIMIT, orderSource = "触发下单", offset = 0, aimType = AimType.Speculate }
            }
        };
        private Direct triggerDirect = Direct.Buy;
        /// <summary>
        /// The trigger price is kept as entered text, starting at "0".
        /// </summary>
        private string triggerPoEntityPrice = "0";
        #region trigger
        private bool triggerPoPriceVisible = true;
        private bool triggerPriceOffsetVisible = true;
        #endregion

        public bool IsRefresh = true;
        /// <summary>
        /// The code ID starts with a null code and an unknown exchange and category until a
        /// contract is chosen.
        /// </summary>
        protected NativeCodeID currentCodeId = new NativeCodeID(null, NativeExchange.UnknownExchange, 0) { category = NativeCategory.UnknownCategory };

        protected BindingList<TradeAccountEntity> tradeAccList = new BindingList<TradeAccountEntity>();

        private ObservableCollection<NativeTradeAccountID> selectedTradeAccounts = new ObservableCollection<NativeTradeAccountID>();

        private bool unlockContractProperty = true;
        /// <summary>
        /// UseSystem9 is one of the choices GetOrderPriceType turns into a limit order.
        /// </summary>
        private PlaceOrderPriceType openPlaceOrderPriceType = PlaceOrderPriceType.UseSystem9;

        private string qunantityUnitDesc = "股";
        private bool poPriceHidden = true;
        private bool poPriceHiddenEx = true;
        private LoginedTradeAccountVersionInfo CurrentLoginedTradeAccountVersion = new LoginedTradeAccountVersionInfo();
        private PlaceOrderPositionVersionInfo CurrentPlaceOrderPositionVersion = new PlaceOrderPositionVersionInfo();
        /// <summary>
        /// Field initializers run before the constructor body, so the service locator must already
        /// be configured when this view model is created.
        /// </summary>
        private IPlaceOrderAccountService placeOrderAccountService = ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>();
        private TradeCustomImportData m_CustomImportData = new TradeCustomImportData();
        private TradeOrderImportData m_OrderImportData = new TradeOrderImportData();

        /// <summary>
        /// The pane defaults to StockNormal, and only the Normal pane sets up multi-code handling.
        /// The control field is the view cast to a WinForms Control, which is null when the view is
        /// not a control.
        /// </summary>
        public StockOrderViewModel(IStockOrderView view, PlaceOrderPane placeOrderPane= PlaceOrderPane.StockNormal) : base(view)
        {
            QunantityUnitDesc = "股";
            this.placeOrderPaneIndex = placeOrderPane;
            if (placeOrderPane == PlaceOrderPane.Normal)
            {
                InitMultiCode();
            }

            CalWithPositionFlag = ECalWithPositionFlag.None;
            IsCommonPlaceOrder = true;
            this.view = view;
            control = view as Control;
            // Runs InternalInit and the account load, which are virtual through InitLoadData,
            // before the event hooks and algorithm settings below exist.
            InitLoadData();
            // These handlers on the singleton data center keep this view model reachable until
            // Cleanup removes them.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;

            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            // m_AlgoSetting is assigned only after InitLoadData has run, then seeded from the
            // default algorithm template in the system settings.
            m_AlgoSetting = new GoodsAlgorithmTradeSetting();
            ISysSettingService sysSetService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            m_AlgoSetting.UpdateTemplateSetting(sysSetService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
        }

		/// <summary>
		/// InitLoadData
		/// </summary>
		protected virtual void InitLoadData()
        {
            // The constructor path runs InternalInit and then loads the trade accounts.
            // InitDataForUI shares InternalInit but loads positions and funds instead.
            InternalInit();

            LoadTradeAccData();
        }

        public void InitDataForUI()
        {
            InternalInit();

            InitTradeAccPositionFund();
        }

        private void InternalInit()
        {
            // The contract property is looked up for the current code before the position-size
            // list and the saved settings are loaded.
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(CurrentCodeId.id);

            positionSizeList = DataManager.Instance.DataCenter.PsData.GetPositionList();
            
            LoadSettings();
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public override void Cleanup()
        {
            // Makes repeated calls a no-op once IsCleaned is set.
            if (IsCleaned)
            {
                return;
            }

            base.Cleanup();
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            // Unsubscribes market data for the current code. The adjust-position handler is
            // removed only if those parameters were created, and clearing the two code events
            // drops all their subscribers.
            SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);
            if (adjustPositionParams != null)
            {
                adjustPositionParams.PropertyChanged -= AdjustPositionParams_PropertyChanged;
            }
            CodeIDChanged = null;
            CodeCategoryChanged = null;
        }

        public override void SetEnableTradeRule(bool enable)
        {
            // Only stores the flag; nothing is recalculated here.
            this.EnableTradeRule = enable;
        }

        /// <summary>
        /// 设置盯盘模式是合约数量
        /// </summary>
        public override void RefreshVolume()
        {
            // Exits with the flag set to None unless the panel is in mode-order, the rule type is
            // Unknown and pattern settings exist. CalWithPositionFlagChanging stays true while the
            // flag and value are updated.
            if (!IsModeOrder || SelectedPlaceOrderRuleType != ETraderVolumeRule.Unknown || PatternTacticSettings == null)
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
                return;
            }
            this.CalWithPositionFlagChanging = true;
            bool useTaskSize = false;
            // B 多开
            if (PatternTacticSettings.Exists(c =>
            c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name)
            && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.AutoPos)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Long;
                // With at least one position and no initial volume list, the value becomes the
                // first position's long available amount.
                if (StockTradeAccPostionList.Count > 0 && this.InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = StockTradeAccPostionList[0].LongAvailablePosition;
                    useTaskSize = true;
                }
            }
            // S 空反
            else if (PatternTacticSettings.Exists(c =>
            c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name)
            && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_BuyToCover)))
            {
                // The short case also takes LongAvailablePosition from the first position.
                CalWithPositionFlag = ECalWithPositionFlag.Short;
                if (StockTradeAccPostionList.Count > 0 && this.InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = StockTradeAccPostionList[0].LongAvailablePosition;
                    useTaskSize = true;
                }
            }
            else
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
            }

            // Otherwise the value becomes the first position's Quantity when positive, else it is
            // kept. For example, a Long flag with InitVolumnList set and a first position of 300
            // gives 300.
            if (!useTaskSize)
            {
                SelectedPlaceOrderRuleValue = StockTradeAccPostionList.Count > 0 && StockTradeAccPostionList[0].Quantity > 0
                    ? StockTradeAccPostionList[0].Quantity
                    : SelectedPlaceOrderRuleValue;
            }
            this.CalWithPositionFlagChanging = false;
        }

        protected override void RefreshBatchSelectRuleType()
        {
            // Acts only for single-data-type patterns that have at least one tactic setting.
            if (SelectPattern == null || SelectPattern.DataType != NativeRuleDataType.ERuleDT_SINGLE)
            {
                return;
            }
            List<CTacticSetting> patternTactics = PatternTacticSettings;
            if (patternTactics == null || patternTactics.Count < 1)
            {
                return;
            }
            double firstVal = 1;
            // firstVal starts at 1 and is passed by ref; an Unknown rule returned by the service
            // leaves both the rule type and the value unchanged.
            ETraderVolumeRule firstVolRule = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetFirstBatchDataType(true, patternTactics, ref firstVal);
            if (firstVolRule == ETraderVolumeRule.Unknown)
            {
                return;
            }
            // The rule type is assigned only when it differs, but the value is always assigned
            // afterwards.
            if (SelectedPlaceOrderRuleType != firstVolRule)
            {
                SelectedPlaceOrderRuleType = firstVolRule;
            }
            SelectedPlaceOrderRuleValue = firstVal;
        }

        protected override void SetPlaceOrderPane()
        {
            // Sets the direction for each trading pane. The two adjust-position panes set the
            // adjust type instead, and any pane not listed keeps its current direction.
            switch (PlaceOrderPaneIndex)
            {
                case PlaceOrderPane.StockNormal:
                    CurrentDirect = Direct.Buy;
                    break;
                case PlaceOrderPane.MarginBuying:
                    CurrentDirect = Direct.Buy;
                    break;
                case PlaceOrderPane.SellingReimbursement:
                    CurrentDirect = Direct.Sell;
                    break;
                case PlaceOrderPane.ShortSelling:
                    CurrentDirect = Direct.Sell;
                    break;
                case PlaceOrderPane.SecurityReimbursement:
                    CurrentDirect = Direct.Sell;
                    break;
                case PlaceOrderPane.ReturnSec:
                    CurrentDirect = Direct.ShortSelling;
                    break;
                case PlaceOrderPane.ReturnFund:
                    CurrentDirect = Direct.SellingReimbursement;
                    break;
                case PlaceOrderPane.StockAdjustPosition:                    
                    AdjustPositionParams.AdjustPositionType = AdjustPositionType.PerAccount;
                    break;
                case PlaceOrderPane.StockAccPosition:                   
                    AdjustPositionParams.AdjustPositionType = AdjustPositionType.CodeIdType;
                    break;
            }

            ResetEnablePlaceOrderRuleSetting();
            // The account position list is hidden for the two repayment panes and per-account
            // adjust-position, and shown for every other pane.
            if (PlaceOrderPaneIndex == PlaceOrderPane.ReturnSec || PlaceOrderPaneIndex == PlaceOrderPane.ReturnFund || PlaceOrderPaneIndex == PlaceOrderPane.StockAdjustPosition)
            {
                view.ShowAccPositionList(false);
            }
            else
            {
                view.ShowAccPositionList(true);
            }
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            // Forwards deep-level ticks to the view; they are dropped when no view is set.
            if (view != null)
            {
                view.UpdateTickEntity(e.TickEntitys);
            }
        }

        protected void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            if (view != null)
            {
                // The second argument is true only for AddOrUpdate, so every other action is
                // passed on as false.
                view.UpdateTradeAccountData(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.AddOrUpdate);
            }
        }
    }
}
