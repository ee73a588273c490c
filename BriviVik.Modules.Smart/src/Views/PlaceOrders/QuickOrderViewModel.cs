/*
 * A quick-order view model for non-stock accounts: it tracks one selected trade account and one
 * contract, keeps a position row and long and short order quantities for them, and sends orders
 * through the trade center. Contract changes flow from CurrentCPEntity into CurrentCodeId, which
 * moves the market-data subscription and calls SetContractCode; that loads the stored position for
 * the pair and hands it to SetPositionSize. Market-data, trade-account and position-size events
 * from DataManager keep the tick, the account list and the position rows current. The account and
 * position events go to the view's refresh methods, and the public RefreshTradeAccountData and
 * RefreshPositionData apply such changes here. An order is built by CalcPlaceOrder into
 * RspPlaceOrderList and is then either sent at once or shown in a confirm dialog, whose
 * SendPlaceOrderCmd sends the checked entries.
 */
using DalnoTia.Modules.Trader.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Common;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Smart.Interface;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 快速下单 ViewModel
    /// </summary>
    public class QuickOrderViewModel : DalnoTia.Modules.Trader.ViewModel.BasePlaceOrderCommon
    {
        /// <summary>
        /// Starts with a null code, so SetContractCode does nothing for it until a real contract is
        /// assigned through CurrentCodeId.
        /// </summary>
        protected NativeCodeID currentCodeId = new NativeCodeID(null, default(NativeExchange), 0);
        /// <summary>
        /// The pane this model drives. It receives the account selection, the confirm dialog, the
        /// close request and the forwarded account and position refreshes.
        /// </summary>
        private ICoverPosition view;

        #region 变量及定义

        /// <summary>
        /// Raised only from HandleGangedMsg, when a linked contract is a stock contract that this
        /// model does not handle itself.
        /// </summary>
        public Action<NativeCodeID> CodeCategoryChanged { get; internal set; }

        /// <summary>
        /// ReceiveGangedMsg forwards every incoming linked message here while the model is not
        /// cleaned up; Cleanup sets it to null.
        /// </summary>
        public Action<GangedMsg> OnReceiveGangedMsg;
        /// <summary>
        /// Backing field for SelectedTradeAcc. RefreshTradeAccountData reads it directly to
        /// remember the selection before the list is rebuilt.
        /// </summary>
        private TradeAccountEntity selectedTradeAcc;
        private ContractPropertyEntity currentCPEntity;

        /// <summary>
        /// 下单价格类型(追价、对手价、挂单价、最新价等)
        /// </summary>
        private object poPriceTypes;
        /// <summary>
        /// Backing fields for the two flags whose setters also write the value to SysGlobals, so a
        /// change here is persisted, not only shown.
        /// </summary>
        private bool isShowOrderDialog;
        private bool isJump2Order;

        public TradeAccountEntity SelectedTradeAcc
        {
            get { return selectedTradeAcc; }
            // Every assignment is pushed to the view, including null when SetSelectedTradeAccount
            // finds no enabled match.
            set {
                selectedTradeAcc = value;
                this.view?.SelectTradeAccount(selectedTradeAcc);
            }
        }

        public NativeCodeID CurrentCodeId
        {
            get { return currentCodeId; }
            set
            {
                // The equality check stops the loop between this setter and CurrentCPEntity:
                // SetContractCode sets CurrentCPEntity for the same code, whose setter then finds
                // the codes equal and stops.
                if (value.Equals(currentCodeId)) { return; }

                // Unsubscribes the old code before the field changes, because after the assignment
                // its id is no longer known.
                BriviVik.Common.SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);
                currentCodeId = value;
                RaisePropertyChanged("CurrentCodeId");
                // Runs before the new subscription, so the position, the account row and the tick
                // entity are set up for the new code first.
                SetContractCode(currentCodeId);
                BriviVik.Common.SubscribeHelper.SubscribeMarketData(currentCodeId.id);
            }
        }

        public ContractPropertyEntity CurrentCPEntity
        {
            // Never returns null: a blank entity is created on first read, though the setter can
            // still store null.
            get { return currentCPEntity ?? (currentCPEntity = new ContractPropertyEntity()); }
            set
            {
                currentCPEntity = value;
                RaisePropertyChanged("CurrentCPEntity");
                // Only a non-null entity with a different code moves CurrentCodeId. Setting the
                // same contract again only raises the change notice.
                if (currentCPEntity == null || currentCPEntity.CodeID.Equals(CurrentCodeId)) { return; }
                CurrentCodeId = currentCPEntity.CodeID;
            }
        }

        /// <summary>
        ///  当前合约的TickDeepLevel
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }

        /// <summary>
        /// 交易账户列表
        /// </summary>
        public BindingList<TradeAccountEntity> TradeAccList { get; private set; } = new BindingList<TradeAccountEntity>();
        /// <summary>
        /// 委托持仓列表
        /// </summary>
        public BindingList<TradeAccPositionEntity> TradeAccPostionList { get; private set; } = new BindingList<TradeAccPositionEntity>();

        public object PoPriceTypes
        {
            // Built once on first read and cached; the list does not change afterwards.
            get { return poPriceTypes ?? (poPriceTypes = GetPriceTypes()); }
        }

        public bool IsShowOrderDialog
        {
            get { return isShowOrderDialog; }
            set
            {
                isShowOrderDialog = value;
                RaisePropertyChanged("IsShowOrderDialog");
                // Writes the choice to the global settings, so LoadSettings on a later
                // construction starts from it.
                SysGlobals.SetIsShowOrderDialogSetting(value);
            }
        }

        public bool IsJump2Order
        {
            get { return isJump2Order; }
            set
            {
                isJump2Order = value;
                RaisePropertyChanged("IsJump2Order");
                SysGlobals.SetIsJump2OrderSetting(value);
            }
        }

        DelegateCommand templateSettingCommand;
        public DelegateCommand TemplateSettingCommand
        {
            // DelegateCommand instances here are created on first access and then reused, so the
            // view always binds to the same command object.
            get { return templateSettingCommand ?? (templateSettingCommand = new DelegateCommand(TemplateSettingCmdExecute)); }
        }

        /// <summary>
        /// 委托持仓量规模的下单数据
        /// </summary>
        public PositionSizePlaceOrder PositionSizePlaceOrder { get; private set; } = new PositionSizePlaceOrder();

        /// <summary>
        /// Starts true. HandleGangedMsg applies linked contract and position messages only while
        /// this is true, which locks the contract against outside changes when false.
        /// </summary>
        private bool unlockContractProperty = true;
        public bool UnlockContractProperty
        {
            get { return unlockContractProperty; }
            set { unlockContractProperty = value; RaisePropertyChanged("UnlockContractProperty"); }
        }

        #endregion

        #region 命令

        DelegateCommand<TradeAccountEntity> selecteTradeAccCmd;
        public DelegateCommand<TradeAccountEntity> SelecteTradeAccCmd
        {
            // Runs SelecteTradeAccCmdExecute, which selects the account, reloads the contract data
            // and rebuilds the pending order entry.
            get { return selecteTradeAccCmd ?? (selecteTradeAccCmd = new DelegateCommand<TradeAccountEntity>(SelecteTradeAccCmdExecute)); }
        }

        DelegateCommand<bool> coverPositionCmd;
        public DelegateCommand<bool> CoverPositionCmd
        {
            // The bool is the bull side. Cover sends Sell for a bull position and Buy for a bear
            // one.
            get { return coverPositionCmd ?? (coverPositionCmd = new DelegateCommand<bool>(CoverPositionCmdExecute)); }
        }

        DelegateCommand<bool> placeOrderCmd;
        public DelegateCommand<bool> PlaceOrderCmd
        {
            // The bool is the bull side. An order with open/close chosen automatically is sent as
            // Buy for bull and Sell for bear.
            get { return placeOrderCmd ?? (placeOrderCmd = new DelegateCommand<bool>(PlaceOrderCmdExecute)); }
        }

        DelegateCommand sendPlaceOrderCmd;
        public DelegateCommand SendPlaceOrderCmd
        {
            // Used by the confirm dialog. It sends only the entries the user left checked in
            // RspPlaceOrderList.
            get { return sendPlaceOrderCmd ?? (sendPlaceOrderCmd = new DelegateCommand(SendPlaceOrderCmdExecute)); }
        }


        DelegateCommand<string> selectPlaceOrderPriceCmd;
        public DelegateCommand<string> SelectPlaceOrderPriceCmd
        {
            // The string must parse as a PlaceOrderPriceType name. The chosen price is copied once
            // and the price type is pinned to AppointPrice.
            get { return selectPlaceOrderPriceCmd ?? (selectPlaceOrderPriceCmd = new DelegateCommand<string>(SelectPlaceOrderPriceCmdExecute)); }
        }

        DelegateCommand<bool> changeOrderQuantityCmd;
        public DelegateCommand<bool> ChangeOrderQuantityCmd
        {
            // The bool is the side. Runs the lever or quantity calculation for that side, then
            // copies its quantity into the pending order entry.
            get { return changeOrderQuantityCmd ?? (changeOrderQuantityCmd = new DelegateCommand<bool>(ChangeOrderQuantityCmdExecute)); }
        }

        DelegateCommand<bool> changeOrderLevelCmd;
        public DelegateCommand<bool> ChangeOrderLevelCmd
        {
            get { return changeOrderLevelCmd ?? (changeOrderLevelCmd = new DelegateCommand<bool>(ChangeOrderLevelCmdExecute)); }
        }

        DelegateCommand<bool> setIsLeverToNumCmd;
        public DelegateCommand<bool> SetIsLeverToNumCmd
        {
            // Flips the mode for one side between working out quantity from leverage and working
            // out leverage from quantity.
            get { return setIsLeverToNumCmd ?? (setIsLeverToNumCmd = new DelegateCommand<bool>(SetIsLeverToNumCmdExecute)); }
        }
        #endregion

        /// <summary>
        /// The first non-null account list seen in a linked message, copied once and reused when a
        /// later message carries none.
        /// </summary>
        private List<TradeAccountEntity> initGangedTradeAccounts;
        /// <summary>
        /// Algorithm template used when EnableTemplate is on. It starts from the system default
        /// template and TemplateSettingCmdExecute replaces it.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.GoodsAlgorithmTradeSetting m_AlgoSetting = null;
        private bool isEnableTemplate;
        private bool enableTradeRule;
        /// <summary>
        /// Set to true after each data change and order-data update here; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsRefresh = true;
        private NativeInstructionType instructionType;

        public QuickOrderViewModel(ICoverPosition view) : base(view)
        {
            this.view = view;

            // Order matters: settings and the account list must be in place before
            // InitSelectedTradeAcc searches TradeAccList for the account to select.
            LoadSettings();
            LoadTradeAccData();
            ResetOrderPanePermission();
            InitSelectedTradeAcc();
            // The position list is fetched after the first selection, so the position rows built
            // during InitSelectedTradeAcc use whatever positionSizeList held before this line.
            this.positionSizeList = DataManager.Instance.DataCenter.PsData.GetPositionList();

            // Three DataManager subscriptions that Cleanup removes; any event added here needs a
            // matching removal there, or the handler keeps this model alive.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;

            m_AlgoSetting = new ZenleTec.Modules.Entities.TradeUnit.GoodsAlgorithmTradeSetting();
            var sysSettingService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Sys.ISysSettingService>();
            // Resolved through the service locator, so construction depends on ISysSettingService
            // being registered.
            m_AlgoSetting.UpdateTemplateSetting(sysSettingService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
        }

        public override void Cleanup()
        {
            // The IsCleaned guard makes a second Cleanup call a no-op, so the unsubscriptions run
            // once.
            if (this.IsCleaned)
            {
                return;
            }
            base.Cleanup();

            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
            // Drops the market-data subscription for whatever code is current when the pane is
            // closed.
            BriviVik.Common.SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);
            CodeCategoryChanged = null;
            OnReceiveGangedMsg = null;
        }

        /// <summary>
        /// 设置合约代码
        /// </summary>
        /// <param name="codeId">合约ID</param>
        private void SetContractCode(NativeCodeID codeId)
        {
            // An empty or null code leaves all contract state untouched, including the cached
            // linked accounts.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }

            // Setting CurrentCPEntity for the code already in CurrentCodeId raises the change
            // notice without calling back into this method.
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();

            GangedMsg gangedMsg = GetGangedMsg();
            //close的时候会触发containing的IsActive，会重置tradeaccounts的数据导致dispose后约束对象是null值
            if (initGangedTradeAccounts == null && gangedMsg.TradeAccounts != null)
            {
                // Only the first non-null list is cached. Later messages with a different non-null
                // list do not refresh the cache.
                initGangedTradeAccounts = gangedMsg.TradeAccounts.ToList();
            }
            else if (gangedMsg.TradeAccounts == null)
            {
                gangedMsg.TradeAccounts = initGangedTradeAccounts;
            }

            PositionSizeEntity posEntity = null;
            var tradeAcc = SelectedTradeAcc?.GetTradeAccount();
            if (SelectedTradeAcc != null)
            {
                // Looks up the stored position for the selected account and this contract. With no
                // account the lookup is skipped.
                posEntity = DataManager.Instance.DataCenter.PsData.GetPositionSize(tradeAcc, codeId);
            }

            if (posEntity == null)
            {
                // With no stored position, an empty entity is built for the account and code, so
                // the pane can still show and size an order; tradeAcc may be null here.
                posEntity = new PositionSizeEntity(new PositionSizeRecord { tradeAcc = tradeAcc, codeId = codeId }, DataManager.Instance.NativeCodeProperty);
            }

            // Always ends in SetPositionSize, which reselects the account from the position and
            // recomputes leverage or quantity.
            SetPositionSize(posEntity,true);

        }

        /// <summary>
        /// 设置委托持仓量规模的下单数据
        /// </summary>
        /// <param name="pse"></param>
        public void SetPositionSize(PositionSizeEntity pse,bool isFromCodeId = false)
        {
            // A null entity is ignored, leaving the current position and prices as they were.
            if (pse == null)
            {
                return;
            }
            PositionSizePlaceOrder.SetPositionSize(pse);
            // Runs before the account is reselected, so it uses the account selected at call time.
            CalcPlaceOrderLever();

            // Selects the account the position belongs to; when its tradeAcc is null,
            // SetSelectedTradeAccount returns early and keeps the current selection.
            SetSelectedTradeAccount(pse.GetPositionSizeInfo().tradeAcc);

            // For a position on another contract this moves CurrentCodeId, which runs
            // SetContractCode for that contract and calls back into this method with the stored
            // position there.
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(pse.CodeID.id, true, false);

            if (this.CurrentTickEntity != null)
            {
                // The price is reset to the last traded price whenever a tick is known; otherwise
                // the earlier price stays.
                PositionSizePlaceOrder.PoEntityPrice = this.CurrentTickEntity.Last;
            }
        }

        /// <summary>
        /// 设置快速下单行情价格
        /// </summary>
        /// <param name="codeID"></param>
        /// <param name="price"></param>
        /// <param name="isBuy"></param>
        public void SetOrderData(NativeCodeID codeID, double price, bool isBuy)
        {
            // May switch the contract first, which rebuilds the position rows read below.
            CurrentCPEntity = codeID.GetContractPropertyEntity();
            long pos = 0;
            if (TradeAccPostionList.Count > 0)
            {
                // Reads only the first row. Buy takes that row's BuyQuantity and sell its
                // SellQuantity; with no rows the quantity starts at 0.
                pos = isBuy ? TradeAccPostionList.First().BuyQuantity : TradeAccPostionList.First().SellQuantity;
            }
            // Floors the quantity at one lot: a row with BuyQuantity 0 and no rows both end as 1,
            // and 3 stays 3.
            pos = Math.Max(1, pos);  //量大于0

            if (isBuy)
            {
                // A buy fills ShortQuantity and clears the long side; a sell fills LongQuantity
                // and clears the short side.
                this.PositionSizePlaceOrder.ShortQuantity = pos;
                this.PositionSizePlaceOrder.LongQuantity = 0;
            }
            else
            {
                this.PositionSizePlaceOrder.LongQuantity = pos;
                this.PositionSizePlaceOrder.ShortQuantity = 0;
            }

            // Pins the price type to AppointPrice so UpdatePlaceOrderWhenMarketDataChanged no
            // longer replaces the price given here.
            PositionSizePlaceOrder.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            PositionSizePlaceOrder.PoEntityPrice = price;
            this.IsRefresh = true;
        }

        /// <summary>
        /// 接收联动信息
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Messages arriving after Cleanup are dropped here, even though OnReceiveGangedMsg is
            // also null by then.
            if (this.IsCleaned)
            {
                return;
            }

            if (OnReceiveGangedMsg != null)
            {
                OnReceiveGangedMsg(gangedMsg);
            }
        }

        /// <summary>
        /// Handles the three linked message kinds; any other GangedType is ignored.
        /// </summary>
        public void HandleGangedMsg(GangedMsg gangedMsg)
        {
            if (gangedMsg.GangedType == GangedType.TradeAccount)
            {
                // Only a message with exactly one account selects it; two or more give null, and
                // SetSelectedTradeAccount then keeps the current selection.
                TradeAccountEntity selectedTradeAcc = gangedMsg.TradeAccounts.Count == 1 ? gangedMsg.TradeAccounts[0] : null;
                NativeTradeAccountID tradeAccount = null;
                if (selectedTradeAcc != null)
                {
                    tradeAccount = selectedTradeAcc.GetTradeAccount();
                    // The account is merged into TradeAccList before selection so that a newly
                    // seen account can be found by SetSelectedTradeAccount.
                    RefreshTradeAccountData(selectedTradeAcc, false);
                }
                SetSelectedTradeAccount(tradeAccount);
                // Reloads the position and order data for the current contract under the account
                // now selected.
                SetContractCode(CurrentCodeId);
            }
            else if (gangedMsg.GangedType == GangedType.CodeID && UnlockContractProperty)
            {
                // Expired contracts are ignored and leave the current contract as it is.
                if (gangedMsg.ContractCodeId.IsExpiredContract())
                {
                    return;
                }

                if (gangedMsg.ContractCodeId.IsStockContract())
                {
                    // Stock contracts are passed on to the CodeCategoryChanged handler rather than
                    // loaded into this futures pane.
                    if (CodeCategoryChanged != null)
                    {
                        CodeCategoryChanged(gangedMsg.ContractCodeId);
                    }
                }
                else
                {
                    // Setting the entity moves CurrentCodeId and subscriptions; the pending order
                    // entry is then rebuilt for the new contract.
                    CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id, true, false);
                    RefreshPositionQuantity();
                }
            }
            else if (gangedMsg.GangedType == GangedType.Extra)
            {
                // An Extra message carrying any other object type, or arriving while the contract
                // is locked, does nothing.
                PositionSizeEntity pse = gangedMsg.Extra as PositionSizeEntity;
                if (pse != null && UnlockContractProperty)
                {
                    SetPositionSize(pse);
                    RefreshPositionQuantity();
                }
            }
        }

        protected override void ResetOrderPanePermission()
        {
            // Checks the quick-order privilege over a copy of the account list, so the check does
            // not work on the bound list itself.
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), NativePrivilegeType.PTA_QUICKORDER);
        }

        private void LoadSettings()
        {
            // Copies the stored settings through the property setters, which write them back to
            // SysGlobals.
            this.IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
            this.IsJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
            PositionSizePlaceOrder.SelectedPlaceOrderPriceType = SysGlobals.GlSysSettings.SysTradeSettings.QuickOrderSettings.PlaceOrderPriceType;
            PositionSizePlaceOrder.PoEntityOffset = SysGlobals.GlSysSettings.SysTradeSettings.QuickOrderSettings.Offset;
        }

        private void LoadTradeAccData()
        {
            // Accounts are sorted by TradeId, so the first entry used as the default selection is
            // the lowest id.
            ObservableCollection<TradeAccountEntity> tradeAcctList = new ObservableCollection<TradeAccountEntity>(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy(item => item.TradeId).ToList());

            TradeAccList.Clear();
            foreach (TradeAccountEntity TradeidEntity in tradeAcctList)
            {
                // Stock accounts are left out, so they can never be selected on this pane.
                if (TradeidEntity.IsStockAccount)
                {
                    continue;
                }

                // Stores the Clone() result rather than the DataCenter's instance, so IsEnabled
                // and other edits on list items are made on that result.
                TradeAccountEntity tempTradeAcc = (TradeAccountEntity)TradeidEntity.Clone();
                TradeAccList.Add(tempTradeAcc);
            }
        }

        /// <summary>
        /// 设置选中的交易账户
        /// </summary>
        private void InitSelectedTradeAcc()
        {
            GangedMsg gangedMsg = GetGangedMsg();
            // A linked account takes priority over the list default.
            if (gangedMsg.TradeAccounts != null && gangedMsg.TradeAccounts.Count > 0) { SetSelectedTradeAccount(gangedMsg.TradeAccounts[0].GetTradeAccount()); }
            // The fallback goes through SetSelectedTradeAccount, which rejects a disabled first
            // account and leaves the selection null.
            if (SelectedTradeAcc == null && TradeAccList.Count > 0) { SetSelectedTradeAccount(TradeAccList[0].GetTradeAccount()); }
            // Reads the contract from the linked message and assigns it, which sets CurrentCodeId
            // and runs SetContractCode.
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id, true, false);
        }

        /// <summary>
        /// 设置选中的交易账户
        /// </summary>
        /// <param name="tradeAccount"></param>
        private void SetSelectedTradeAccount(NativeTradeAccountID tradeAccount)
        {
            // A null id keeps the current selection and leaves the position rows untouched.
            if (tradeAccount == null) { return; }

            bool hasNewTradeAcc = false;
            // List events are turned off while the rows are cleared and refilled, then one
            // ResetBindings at the end refreshes bound controls in a single pass.
            TradeAccPostionList.RaiseListChangedEvents = false;
            TradeAccPostionList.Clear();

            foreach (TradeAccountEntity newTradeAcc in TradeAccList)
            {
                // Only an enabled account, one with the quick-order privilege, can be selected; a
                // disabled match counts as not found.
                if (newTradeAcc.TradeAccountIDEquals(tradeAccount) && newTradeAcc.IsEnabled)
                {
                    SelectedTradeAcc = newTradeAcc;
                    TradeAccPositionEntity tradeAccPosition = new TradeAccPositionEntity(newTradeAcc.GetTradeAccount());
                    // Each row carries the account's user-defined multiple from the account
                    // config.
                    tradeAccPosition.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(newTradeAcc.GetTradeAccount());
                    TradeAccPostionList.Add(tradeAccPosition);
                    hasNewTradeAcc = true;
                    break;
                }
            }

            if (!hasNewTradeAcc)
            {
                // With no enabled match the selection becomes null and the row list stays empty.
                SelectedTradeAcc = null;
            }

            // Fills the quantities of the single row for the current contract from
            // positionSizeList.
            TradeHelper.SetTradeAccPosition(TradeAccPostionList, CurrentCodeId, positionSizeList);

            TradeAccPostionList.RaiseListChangedEvents = true;
            TradeAccPostionList.ResetBindings();
        }

        private void SetPlaceOrderPrice(PlaceOrderPriceType placeOrderPriceType, TickDeepLevelEntity tickEntity)
        {
            // Without a tick entity nothing is known about the market, so the price is left as it
            // was.
            if (tickEntity == null) { return; }

            double orderPrice = 0;
            // Only the four listed types take a price from the tick. Any other type falls through
            // with orderPrice 0, which then becomes the order price.
            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.UpperLimitPrice:
                    orderPrice = tickEntity.UpperLimit;
                    break;
                case PlaceOrderPriceType.LowerLimitPrice:
                    orderPrice = tickEntity.LowerLimit;
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    orderPrice = tickEntity.Ask0;
                    break;
                case PlaceOrderPriceType.BidOnePrice:
                    orderPrice = tickEntity.Bid0;
                    break;
            }
            SetPoEntityPrice(orderPrice);
        }

        private object GetPriceTypes()
        {
            // Builds the items for the price-type selector: the limit-price types are excluded,
            // and each item pairs the enum's DescriptionAttribute text with its value.
            return PlaceOrderPriceTypeList.GetPoPriceTypesEx(false).Cast<PlaceOrderPriceType>().
                Where(it => it != PlaceOrderPriceType.UpperLimitPrice && it != PlaceOrderPriceType.LowerLimitPrice).
                Select(value => new { Description = (Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()),
                typeof(DescriptionAttribute)) as DescriptionAttribute).Description, Value = value }).ToList();
        }

        /// <summary>
        /// Computes a price for one side from the tick. Types that are not listed return without
        /// touching the price.
        /// </summary>
        private void SetGangedPlaceOrderPrice(PlaceOrderEntity poe, PlaceOrderPriceType placeOrderPriceType, TickDeepLevelEntity tickEntity)
        {
            if (tickEntity == null) { return; }

            bool hasGangedPrice = true;
            double orderPrice = 0.0;
            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.LastPrice:
                    orderPrice = tickEntity.Last;
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    // For AskOnePrice a buy takes Bid0 and a sell takes Ask0, that is the best
                    // price on the order's own side of the book.
                    orderPrice = poe.Direct.IsBuy() ? tickEntity.Bid0 : tickEntity.Ask0;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    // For OpponentPrice a buy takes Ask0 and a sell takes Bid0, that is the best
                    // price on the other side.
                    orderPrice = poe.Direct.IsBuy() ? tickEntity.Ask0 : tickEntity.Bid0;
                    break;
                case PlaceOrderPriceType.UpperLimitPrice:
                    orderPrice = tickEntity.UpperLimit;
                    break;
                case PlaceOrderPriceType.LowerLimitPrice:
                    orderPrice = tickEntity.LowerLimit;
                    break;
                default:
                    hasGangedPrice = false;
                    break;
            }

            if (hasGangedPrice)
            {
                SetPoEntityPrice(orderPrice);
            }
        }

        /// <summary>
        /// Every price written through here is rounded with the contract's NPriceExponent once a
        /// contract with a code is loaded; before that the value is stored as given.
        /// </summary>
        private void SetPoEntityPrice(double orderPrice)
        {
            if (currentCPEntity != null && !string.IsNullOrEmpty(currentCPEntity.Code))//设置下单价格
            {
                orderPrice = TickDeepLevelEntity.GetRound(orderPrice, currentCPEntity.NPriceExponent);
            }
            PositionSizePlaceOrder.PoEntityPrice = orderPrice;
        }

        /// <summary>
        /// 增大或减少下单价格
        /// </summary>
        /// <param name="isIncrease"></param>
        private void UpDownOrderPrice(bool isIncrease)
        {
            // Moves the price by one PriceTick of the current contract and then rounds it; with a
            // price of 3500 and a tick of 1, increase gives 3501.
            double newPrice = PositionSizePlaceOrder.PoEntityPrice;
            if (isIncrease)
            {
                newPrice = newPrice + currentCPEntity.PriceTick;
            }
            else
            {
                newPrice = newPrice - currentCPEntity.PriceTick;
            }
            SetPoEntityPrice(newPrice);
        }

        /// <summary>
        /// 请注意：
        /// 1.根据联动价格选项（最新价、我方最优价、对手方最优价等）更新相应的下单价格。
        /// 2.当选择为“挂单价”时：下多取买①，下空取卖①。
        /// 3.行情更新的时候，如果用户是通过双击买卖盘进行下单，则不再更新下单价格。
        /// </summary>
        public void UpdatePlaceOrderWhenMarketDataChanged()
        {
            // An AppointPrice order keeps the price the user fixed, so market updates do not
            // overwrite it.
            if (PositionSizePlaceOrder.SelectedPlaceOrderPriceType != PlaceOrderPriceType.AppointPrice)
            {
                // Both calls write the same PoEntityPrice, so when the two sides give different
                // prices the value from the bear call remains.
                SetGangedPlaceOrderPrice(PositionSizePlaceOrder.BullPlaceOrder, PositionSizePlaceOrder.SelectedPlaceOrderPriceType, CurrentTickEntity);
                SetGangedPlaceOrderPrice(PositionSizePlaceOrder.BearPlaceOrder, PositionSizePlaceOrder.SelectedPlaceOrderPriceType, CurrentTickEntity);
            }
        }

        /// <summary>
        /// Links other panes to the given account by sending a TradeAccount message holding just
        /// that one entry.
        /// </summary>
        protected void SendSelectedTradeAccout(TradeAccountEntity selectedTradeAcc)
        {
            GangedMsg gangedMsg = GetGangedMsg();
            gangedMsg.TradeAccounts = new List<TradeAccountEntity> { selectedTradeAcc };
            gangedMsg.GangedType = GangedType.TradeAccount;
            SendGangedMsg(gangedMsg);
        }

        /// <summary>
        /// 计算PositionSizePlaceOrder的杠杆或者数量
        /// </summary>
        public void CalcPlaceOrderLever()
        {
            // Recomputes both sides, long first and then short.
            CalcPlaceOrderLeverOrQty(true);
            CalcPlaceOrderLeverOrQty(false);
        }


        /// <summary>
        /// 计算PositionSizePlaceOrder的杠杆或数量
        /// </summary>
        /// <param name="isLong"></param>
        public void CalcPlaceOrderLeverOrQty(bool isLong)
        {
            if (isLong && !PositionSizePlaceOrder.IsLeverToNumLong)//为true是计算杠杆，为false是计算数量
            {
                // In quantity-to-leverage mode the leverage is cleared first, so if no account or
                // capital data is found below the shown leverage stays 0.
                PositionSizePlaceOrder.LongLeverTo = 0;
            }

            if (!isLong && !PositionSizePlaceOrder.IsLeverToNumShort)//为true是计算杠杆，为false是计算数量
            {
                PositionSizePlaceOrder.ShortLeverTo = 0;
            }

            NativeTradeAccountID tradeAcc = SelectedTradeAcc == null ? null : SelectedTradeAcc.GetTradeAccount();
            // Without an account or its capital entity neither value can be computed; quantities
            // are then left unchanged.
            if (tradeAcc == null) { return; }
            var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
            if (capitalEntity == null)
            {
                return;
            }

            if (isLong)
            {
                if (PositionSizePlaceOrder.IsLeverToNumLong)//根据杠杆算数量
                {
                    // An infinite leverage is not converted, which keeps the quantity as it was.
                    if (double.IsInfinity(PositionSizePlaceOrder.LongLeverTo))
                    {
                        return;
                    }
                    // The leverage is turned into a lot count using the account balance and the
                    // last price; see CalcQuantityByLever for the formula.
                    PositionSizePlaceOrder.LongQuantity = CalcQuantityByLever(CurrentTickEntity, capitalEntity.Balance, PositionSizePlaceOrder.LongLeverTo);
                }
                else//根据数量算杠杆
                {
                    // The lot count is turned back into leverage with the same per-lot cost.
                    PositionSizePlaceOrder.LongLeverTo = CalcLevelByQuantity(CurrentTickEntity, capitalEntity.Balance, PositionSizePlaceOrder.LongQuantity);
                }
            }
            else
            {
                if (PositionSizePlaceOrder.IsLeverToNumShort)//根据杠杆算数量
                {
                    if (double.IsInfinity(PositionSizePlaceOrder.ShortLeverTo))
                    {
                        return;
                    }
                    PositionSizePlaceOrder.ShortQuantity = CalcQuantityByLever(CurrentTickEntity, capitalEntity.Balance, PositionSizePlaceOrder.ShortLeverTo);
                }
                else//根据数量算杠杆
                {
                    PositionSizePlaceOrder.ShortLeverTo = CalcLevelByQuantity(CurrentTickEntity, capitalEntity.Balance, PositionSizePlaceOrder.ShortQuantity);
                }
            }
        }

        //计算数量
        private int CalcQuantityByLever(TickDeepLevelEntity tickEntity, double balance, double lever)
        {
            // No tick or an infinite leverage gives 0 lots.
            if (tickEntity == null || double.IsInfinity(lever))
            {
                return 0;
            }

            int qty = 0;
            double curPrice = tickEntity.Last;
            // With no contract property the unit and point value are 0, so the per-lot cost is 0
            // and the quantity stays 0.
            int nContractUnit = tickEntity.GetContractProperty() == null ? 0 : tickEntity.GetContractProperty().NContractUnit;
            double fBigPointValue = tickEntity.GetContractProperty() == null ? 0 : tickEntity.GetContractProperty().FBigPointValue;
            // Value of one lot. Example: last 3500, unit 10, point value 1 gives 35000; a balance
            // of 1,000,000 at leverage 2 gives 2,000,000 / 35000 = 57.14, rounded to 57 lots.
            double singleCost = curPrice * nContractUnit * fBigPointValue;
            // Skips the division when DoubleEquals treats the per-lot cost as equal to 0, leaving
            // 0 lots.
            if (!CyvaNix.Common.ClientUtils.DoubleEquals(singleCost, 0, -6))
            {
                // Math.Round without a mode rounds halves to the even value, so 2.5 lots becomes 2
                // and 3.5 becomes 4.
                qty = (int)Math.Round(balance * lever / singleCost);
            }
            return qty;
        }

        //计算杠杆
        private double CalcLevelByQuantity(TickDeepLevelEntity tickEntity, double balance, long quantity)
        {
            // A zero balance returns 0 leverage instead of dividing by it.
            if (tickEntity == null || balance == 0)
            {
                return 0;
            }

            double curPrice = tickEntity.Last;
            int nContractUnit = tickEntity.GetContractProperty() == null ? 0 : tickEntity.GetContractProperty().NContractUnit;
            double fBigPointValue = tickEntity.GetContractProperty() == null ? 0 : tickEntity.GetContractProperty().FBigPointValue;
            double singleCost = curPrice * nContractUnit * fBigPointValue;
            // Leverage is position value over balance. Example: 57 lots at 35000 each on 1,000,000
            // gives 1.995.
            return quantity * singleCost / balance;
        }

        /// <summary>
        /// 验证下单
        /// </summary>
        /// <returns></returns>
        protected bool ValidatePlaceOrder()
        {
            // CheckTradeAccountRight returns true when the check fails and shows its own message,
            // so true here stops the order.
            if (CheckTradeAccountRight(EnableTemplate))
            {
                return false;
            }

            if (TradeAccList == null || TradeAccList.Count <= 0)
            {
                // An empty account list opens the trade login instead of showing a message.
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowTradeLogin();
                return false;
            }

            if (SelectedTradeAcc == null)
            {
                // The warning appears only when an order entry exists; otherwise validation fails
                // silently.
                if (RspPlaceOrderList.Count > 0)
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("{0}", "请先选取交易账户"));
                }
                return false;
            }

            // Checks the account stored on the first pending entry, not the selected account; no
            // entry or no account counts as no permission.
            if (!CheckTradeAccPermission(RspPlaceOrderList?.FirstOrDefault()?.PO?.tradeAcc))
            {
                return false;
            }

            // Only the first entry's quantity is checked, so an order of 0 lots is rejected.
            if (RspPlaceOrderList.Count == 0 || RspPlaceOrderList[0].Quantity == 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("{0}", "下单数量不能为0手"));
                return false;
            }
            return true;
        }

        private bool CheckTradeAccPermission(NativeTradeAccountID tradeAcc)
        {
            if (tradeAcc == null)
            {
                return false;
            }
            // Uses the quick-order privilege and names the account in the warning when it is
            // missing.
            bool hasPermission = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, NativePrivilegeType.PTA_QUICKORDER);
            if (!hasPermission)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("交易账户 {0} 没有快速下单的操作权限。", tradeAcc.tradeId));
            }

            return hasPermission;
        }

        /// <summary>
        /// 设置下单参数
        /// </summary>
        private ImplementRule SetImplementRule()
        {
            // Builds the price rule sent with each order. Value and offset start at 0, and types
            // not listed keep the rule type's default.
            ImplementRule implementRule = new ImplementRule();
            implementRule.value = 0.0;
            implementRule.offset = 0.0;

            switch (PositionSizePlaceOrder.SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    // Only AppointPrice carries a fixed price in value; the other types leave
                    // value at 0.
                    implementRule.type = ImplementRuleType.AppointPrice;
                    implementRule.value = PositionSizePlaceOrder.PoEntityPrice;
                    implementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    // AskOnePrice is sent with the OpponentPrice rule type plus the configured
                    // offset.
                    implementRule.type = ImplementRuleType.OpponentPrice;
                    implementRule.value = 0.0;
                    implementRule.offset = PositionSizePlaceOrder.PoEntityOffset;
                    break;
                // Market orders send neither a price nor an offset.
                case PlaceOrderPriceType.MarketPrice:
                    implementRule.type = ImplementRuleType.MarketPrice;
                    implementRule.value = 0.0;
                    implementRule.offset = 0.0;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    implementRule.type = ImplementRuleType.LastPrice;
                    implementRule.value = 0.0;
                    implementRule.offset = PositionSizePlaceOrder.PoEntityOffset;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    implementRule.type = ImplementRuleType.OpponentPrice;
                    implementRule.value = 0.0;
                    implementRule.offset = PositionSizePlaceOrder.PoEntityOffset;
                    break;
            }
            return implementRule;
        }

        /// <summary>
        /// 计算下单数据
        /// </summary>
        /// <param name="psType"></param>
        /// <param name="direct"></param>
        private List<PlaceOrder> CalcPlaceOrder(PositionType psType, Direct direct)
        {
            // Builds one order from the side's prepared order after SetPsType applies the position
            // type, and also rebuilds RspPlaceOrderList from it.
            PlaceOrder posDirectData = null;
            PlaceOrder placeOrder = new PlaceOrder();
            placeOrder.detail = new PlaceOrderData();

            // Must run before the PO values are read below, since it sets the position type on the
            // prepared orders.
            PositionSizePlaceOrder.SetPsType(psType);

            //重置下单量
            if (direct == Direct.Sell)
            {
                // Sell copies from BullPlaceOrder and Buy from BearPlaceOrder.
                posDirectData = PositionSizePlaceOrder.BullPlaceOrder.PO;
            }
            else
            {
                posDirectData = PositionSizePlaceOrder.BearPlaceOrder.PO;
            }

            placeOrder.quantity = posDirectData.quantity;
            placeOrder.tradeAcc = posDirectData.tradeAcc;

            placeOrder.detail.codeId = posDirectData.detail.codeId;
            placeOrder.detail.psType = posDirectData.detail.psType;
            placeOrder.detail.aimType = posDirectData.detail.aimType;
            placeOrder.detail.price = posDirectData.detail.price;
            // The wire price type is derived from the selected type here rather than copied from
            // the side's prepared order.
            var type = GetOrderPriceType(PositionSizePlaceOrder.SelectedPlaceOrderPriceType);
            placeOrder.detail.orderPriceType = type;
            placeOrder.detail.offset = posDirectData.detail.offset;
            // Every call makes a new GUID, so each built order carries its own client flag.
            placeOrder.clientOrderFlag = Guid.NewGuid().ToString();
            placeOrder.detail.direct = direct;
            placeOrder.detail.orderSource = GetPlaceOrderSource(PlaceOrderPane.Handicap);
            placeOrder.detail.insertTime = CyvaNix.Common.ClientUtils.DateTimeToLongDate(DateTime.Now);
            // Sends the FOK or FAK choice made through IsFok and IsFak, or OIT_None.
            placeOrder.detail.instructionType = this.InstructionType;

            List<PlaceOrder> poList = new List<PlaceOrder>();
            poList.Add(placeOrder);

            PlaceOrderEntity poEntity = new PlaceOrderEntity(placeOrder);
            poEntity.ShowPlacePrice = CommonHelper.GetPriceTypeString(PositionSizePlaceOrder.SelectedPlaceOrderPriceType);
            // The shown offset is always 0, whatever offset the order itself carries.
            poEntity.Offset = 0;
            // Listed types replace the description from GetPriceTypeString with a fixed label;
            // AppointPrice shows the price as text.
            switch (PositionSizePlaceOrder.SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.OpponentPrice:
                    poEntity.ShowPlacePrice = "对手价";
                    break;
                case PlaceOrderPriceType.LastPrice:
                    poEntity.ShowPlacePrice = "最新价";
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    poEntity.ShowPlacePrice = "挂单价";
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    poEntity.ShowPlacePrice = "市价";
                    poEntity.Offset = 0;
                    break;
                case PlaceOrderPriceType.AppointPrice:
                    poEntity.ShowPlacePrice = PositionSizePlaceOrder.PoEntityPrice.ToString();
                    poEntity.Offset = 0;
                    break;
            }
            // The pending list always ends with exactly this one entry, replacing any previous
            // one.
            RspPlaceOrderList.Clear();
            RspPlaceOrderList.Add(poEntity);
            // Refreshes the confirm summaries from the single new entry.
            UpdateConfirmPoSummaries();

            return poList;
        }

        /// <summary>
        /// 报价类型
        /// </summary>
        /// <param name="placeOrderPriceType"></param>
        /// <returns></returns>
        protected OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            // Anything not Market or a Range type is sent as a limit order, and Market as a market order.
            OrderPriceType orderPriceType = OrderPriceType.OT_FUTR_MARKET;
            // The first branch keeps the starting market type; the SellAble types map to the
            // one-level and five-level market variants.
            if (placeOrderPriceType == PlaceOrderPriceType.MarketPrice)
            {
                orderPriceType = OrderPriceType.OT_FUTR_MARKET;//市价
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.SellAble0)
            {
                orderPriceType = OrderPriceType.OT_FUTR_ONELEVEL_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.SellAble3)
            {
                orderPriceType = OrderPriceType.OT_FUTR_ONELEVEL_TO_LIMIT;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.SellAble6)
            {
                orderPriceType = OrderPriceType.OT_FUTR_FIVELEVEL_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.SellAble9)
            {
                orderPriceType = OrderPriceType.OT_FUTR_FIVELEVEL_TO_LIMIT;
            }
            else
            {
                orderPriceType = OrderPriceType.OT_LIMIT;
            }
            return orderPriceType;
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="psType"></param>
        /// <param name="direct"></param>
        private bool PlaceOrder(PositionType psType, Direct direct)
        {
            bool result = false;
            // The order is always built first, which also refreshes RspPlaceOrderList for the
            // dialog.
            List<PlaceOrder> poList = CalcPlaceOrder(psType, direct);

             // Copies the new entry's quantity into the position rows before sending.
             TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);

            if (this.EnableTemplate)
            {
                if (this.m_AlgoSetting != null)
                    m_AlgoSetting.EnableAlgo = true;
                // With a template enabled, an order with an invalid algorithm template is not
                // sent, and the user is asked to set one.
                if (!ZenleTec.Modules.Trade.Services.CAlgorithmTradeHelper.Instance.ValidatingSendOrderAlgoTemplate(this.m_AlgoSetting.Template))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请设置品种的算法交易模板");
                    return false;
                }
            }
            // With the dialog on, sending happens later through SendPlaceOrderCmd. This then
            // returns only the dialog's result, and the order is placed from the checked entries
            // in RspPlaceOrderList. The dialog's 发送 runs that command for this view model on the
            // normal pane.
            if (IsShowOrderDialog)
            {
                // Validation runs only on the dialog path; the direct path relies on the per-order
                // permission check in PlaceOrder(List).
                if (!ValidatePlaceOrder())
                {
                    return false;
                }
                // Only an explicit true from the dialog counts as success, so a closed or
                // cancelled dialog returns false.
                result = this.view.ShowConfirmPlaceOrder(this, PlaceOrderPane.Normal) == true;
            }
            else
            {
                 // Sends straight away, with no confirmation and no ValidatePlaceOrder.
                 return PlaceOrder(poList);
            }
            return result;
        }

        private bool PlaceOrder(List<PlaceOrder> poList)
        {
            // A null or empty list sends nothing, so an unchecked dialog sends no order.
            if (poList == null || poList.Count < 1)
            {
                return false;
            }

            // One price rule is built from the current settings and shared by every order in the
            // list.
            var implementRule = SetImplementRule();
            foreach (var item in poList)
            {
                // One order without quick-order permission stops the whole batch before anything
                // is sent.
                if (!CheckTradeAccPermission(item.tradeAcc))
                {
                    return false;
                }
                if (this.EnableTemplate)
                {
                    // orderType is a bit set: 1 marks an algorithm order and bit 2 is added for
                    // the trade rule, so both on gives 3 and trade rule alone gives 2.
                    int tradeAlgoPlaceOrderType = 1;
                    this.m_AlgoSetting.EnableAlgo = true;
                    item.orderType = tradeAlgoPlaceOrderType;
                    // The template is converted to its API form and serialized to a string carried
                    // with the order.
                    item.algorithmTradeDatas = ZenleTec.Modules.Trade.Services.ObjectToJsonStringHelper.ObjectToString(this.m_AlgoSetting.Template.ConvertToApi());
                }
                else
                {
                    item.orderType = 0;
                    item.algorithmTradeDatas = null;
                }

                if (this.EnableTradeRule)
                {
                    item.orderType = item.orderType | 2;
                }
            }

            torsafen.CallResult callResult = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, implementRule);

            // A failed request only shows a system notice; the orders are still recorded below.
            if (!callResult.Succcess)
            {
                CyvaNix.Common.ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error,
                    string.Format("下单失败: {0}", callResult.errMsg));
            }
            // The sent orders are stored in order data whether or not the request succeeded.
            DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
            //根据设置跳转下单页面
            var result = callResult.Succcess;
            // Opens the account pages whenever the setting is on, after a failure too.
            if (this.IsJump2Order)
            {
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowAccountPages();
            }
            return result;
        }

        public void SelecteTradeAcc(NativeTradeAccountID selectedTradeAcc)
        {
            // A null account leaves both selection and contract data unchanged.
            if (selectedTradeAcc == null)
            {
                return;
            }

            SetSelectedTradeAccount(selectedTradeAcc);
            // Reloads the contract's position under the new account, which also refreshes leverage
            // and quantities.
            SetContractCode(CurrentCodeId);
        }

        private void SetTradeAccPositionQuantity(bool isLong = false)
        {
            if (RspPlaceOrderList.Count == 0)
            {
                // With no pending entry one is built first; the long side builds a Buy order and
                // the short side a Sell.
                CalcPlaceOrder(PositionType.CoverAutoOpenClose, isLong?Direct.Buy : Direct.Sell);
            }
            // Overwrites the entry's quantity with the chosen side's quantity, so the rows follow
            // the side the user is editing.
            RspPlaceOrderList[0].Quantity = isLong ? PositionSizePlaceOrder.BullPlaceOrder.Quantity : PositionSizePlaceOrder.BearPlaceOrder.Quantity;
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            IsRefresh = true;
        }

        private void RefreshPositionQuantity()
        {
            // Clearing first makes SetTradeAccPositionQuantity rebuild the entry from current
            // settings.
            RspPlaceOrderList.Clear();
            // The long side is used when buying is enabled or a long position exists; otherwise
            // the short side.
            bool isLong = PositionSizePlaceOrder.EnableBuy || PositionSizePlaceOrder.NoneZeroLongPostion;
            SetTradeAccPositionQuantity(isLong);
        }

        protected override string GetPlaceOrderSource(PlaceOrderPane placeOrderPane)
        {
            // Every order from this model carries the same source label, whatever pane is passed
            // in.
            return "快速下单";
        }

        #region 事件

        private void SelecteTradeAccCmdExecute(TradeAccountEntity selectedTradeAcc)
        {
            if (selectedTradeAcc == null)
            {
                return;
            }
            SelecteTradeAcc(selectedTradeAcc.GetTradeAccount());
            RefreshPositionQuantity();
        }

        private void SelectPlaceOrderPriceCmdExecute(string priceType)
        {
            if(string.IsNullOrEmpty(priceType))
            {
                return;
            }
            PlaceOrderPriceType value;
            // A string that does not parse leaves value at the enum's default, which then goes to
            // SetPlaceOrderPrice.
            Enum.TryParse(priceType, out value);

            // Set before copying the price so later market updates do not replace the one-time
            // copy.
            PositionSizePlaceOrder.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SetPlaceOrderPrice(value, CurrentTickEntity);
        }

        private void ChangeOrderQuantityCmdExecute(bool isLong)
        {
            CalcPlaceOrderLeverOrQty(isLong);
            SetTradeAccPositionQuantity(isLong);
        }

        private void ChangeOrderLevelCmdExecute(bool isLong)
        {
            CalcPlaceOrderLeverOrQty(isLong);
        }

        private void SetIsLeverToNumCmdExecute(bool isLong)
        {
            if (isLong)
            {
                PositionSizePlaceOrder.IsLeverToNumLong = !PositionSizePlaceOrder.IsLeverToNumLong;
            }
            else
            {
                PositionSizePlaceOrder.IsLeverToNumShort = !PositionSizePlaceOrder.IsLeverToNumShort;
            }
        }

        private void CoverPositionCmdExecute(bool isBull)
        {
            // The view is closed only when the order was sent or the dialog confirmed it.
            var result = PlaceOrder(PositionType.Cover, isBull ? Direct.Sell : Direct.Buy);
            if (result)
            {
                this.view.CoverPositionClose();
            }
        }

        private void PlaceOrderCmdExecute(bool isBull)
        {
            var result = PlaceOrder(PositionType.CoverAutoOpenClose, isBull ? Direct.Buy : Direct.Sell);
            if (result)
            {
                this.view.CoverPositionClose();
            }

        }

        private void SendPlaceOrderCmdExecute()
        {
            // The dialog path checks again at send time, since the account or entries may have
            // changed while it was open.
            if (!ValidatePlaceOrder())
            {
                return;
            }

            List<PlaceOrder> poList = new List<PlaceOrder>();
            foreach (PlaceOrderEntity poEntity in RspPlaceOrderList)
            {
                if (poEntity.IsChecked) { poList.Add(poEntity.PO); }
            }
            PlaceOrder(poList);
            // The dialog is hidden once validation passes, even when sending fails.
            this.view.HideConfirmPlaceOrder();
        }
        #endregion

        #region 数据接收事件
        /// <summary>
        /// 合约行情数据处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            // No tick is tracked until a contract has been set, so updates before then are
            // ignored.
            if (CurrentTickEntity == null) { return; }

            foreach (TickDeepLevelEntity tickEntity in e.TickEntitys)
            {
                // Only the first tick for the current contract in a batch is taken.
                if (tickEntity.CodeID.Equals(CurrentTickEntity.CodeID))
                {
                    CurrentTickEntity = tickEntity;
                    IsRefresh = true;
                    break;
                }
            }
        }

        //交易账户数据变更处理
        protected void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // Stock account changes are ignored, matching LoadTradeAccData which never lists them.
            if (e.TradeAccountEntity.IsStockAccount)
            {
                return;
            }
            // The change goes to the view together with whether it was a removal.
            view?.RefreshTradeAccountData(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.Remove);
            IsRefresh = true;
        }

        public void RefreshTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRemove)
        {
            bool hasTradeAccount = false;

            // The list only stores a Clone() result with its IsEnabled set from the quick-order
            // privilege.
            TradeAccountEntity tempTradeAcc = (TradeAccountEntity)tradeAccountEntity.Clone();
            // The selection is remembered before the list is rebuilt so it can be restored by id
            // afterwards.
            var tmpSelectedTradeAcc = this.selectedTradeAcc;
            for (int i = 0; i < TradeAccList.Count; i++)
            {
                // This matches with Equals on the incoming entity, which the list only ever holds
                // as a clone, so whether an account counts as already present rests on that type's
                // Equals. If nothing matches, an update adds the clone; a removal adds nothing.
                if (TradeAccList[i].Equals(tradeAccountEntity))
                {
                    hasTradeAccount = true;
                    if (isRemove)
                    {
                        TradeAccList.Remove(TradeAccList[i]);
                        break;
                    }
                    else
                    {
                        SetTradeAccPermission(tempTradeAcc);
                        TradeAccList[i] = tempTradeAcc;
                        break;
                    }
                }
            }

            if (!hasTradeAccount && !isRemove)
            {
                SetTradeAccPermission(tempTradeAcc);
                TradeAccList.Add(tempTradeAcc);
            }

            // TradeAccList is replaced by a new BindingList sorted by TradeId, rather than sorted
            // in place.
            TradeAccList = new BindingList<TradeAccountEntity>(TradeAccList.OrderBy(it=>it.TradeId).ToList());

            if (tmpSelectedTradeAcc != null)
            {
                // Reselects by id; a removed or now disabled account is not found and the
                // selection becomes null.
                this.SetSelectedTradeAccount(tmpSelectedTradeAcc.GetTradeAccount());
            }
        }

        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            // An account is enabled for this pane only when it holds the quick-order privilege.
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, NativePrivilegeType.PTA_QUICKORDER);
        }

        //委托持仓量数据变更处理
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            if (this.view != null)
            {
                // The changed positions and whether they were removed go to the view.
                this.view.RefreshPositionData(e.ChangedPSEList, e.Action == DataCollectionChangedAction.Remove);
            }
            IsRefresh = true;
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            // Merges the changed positions into the cached list, then rebuilds the row quantities
            // and the entry's quantities from it.
            TradeHelper.RefreshPositionData(positionSizeList, changedPSEList, isRemove);
            TradeHelper.SetTradeAccPosition(TradeAccPostionList, CurrentCodeId, positionSizeList);
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            // A contract shown without a position has an empty one standing in: the position opened since is shown.
            var stored = SelectedTradeAcc == null ? null : DataManager.Instance.DataCenter.PsData.GetPositionSize(SelectedTradeAcc.GetTradeAccount(), CurrentCodeId);
            if (stored != null && stored != PositionSizePlaceOrder.PsEntity)
            {
                PositionSizePlaceOrder.SetPositionSize(stored);
                // A new stored position also recomputes leverage or quantity for both sides.
                CalcPlaceOrderLever();
            }
            // The position shown is updated in place by a fill: the close buttons read its available lots again.
            else if (changedPSEList.Contains(stored)) PositionSizePlaceOrder.PsEntity = stored;
        }
        #endregion

        /// <summary>
        /// 是否使用算法下单模板
        /// </summary>
        public bool EnableTemplate
        {
            get
            {
                return this.isEnableTemplate;
            }
            set
            {
                // A failed rights check raises the change without storing it, so a bound checkbox
                // reads back the old value.
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                    return;
                }
                this.isEnableTemplate = value;
                RaisePropertyChanged("EnableTemplate");
                // Keeps the template's EnableAlgo in step with this flag.
                if (this.m_AlgoSetting != null)
                    this.m_AlgoSetting.EnableAlgo = value;
            }
        }
        /// <summary>
        /// 是否使用交易规则下单
        /// </summary>
        public bool EnableTradeRule
        {
            get
            {
                return this.enableTradeRule;
            }
            set
            {
                // Read when orders are sent: true adds bit 2 to each order's orderType.
                this.enableTradeRule = value;
                RaisePropertyChanged("EnableTradeRule");
            }
        }

        /// <summary>
        /// 指令类型
        /// </summary>
        public NativeInstructionType InstructionType
        {
            get { return instructionType; }
            // Every change raises all three names so both checkboxes follow the single stored
            // value.
            set { instructionType = value; RaiseInstructionType(); }
        }
        private void RaiseInstructionType()
        {
            RaisePropertyChanged("InstructionType");
            RaisePropertyChanged("IsFok");
            RaisePropertyChanged("IsFak");
        }
        public bool IsFok
        {
            get { return InstructionType == NativeInstructionType.OIT_FOK; }
            set
            {
                // FOK and FAK share one value, so checking one clears the other; clearing either
                // sets OIT_None, even if the other had been chosen.
                if (value)
                    InstructionType = NativeInstructionType.OIT_FOK;
                else
                    InstructionType = NativeInstructionType.OIT_None;
            }
        }
        public bool IsFak
        {
            get { return InstructionType == NativeInstructionType.OIT_FAK_Any; }
            set
            {
                if (value)
                    InstructionType = NativeInstructionType.OIT_FAK_Any;
                else
                    InstructionType = NativeInstructionType.OIT_None;
            }
        }

        private void TemplateSettingCmdExecute()
        {
            // The callback applies the chosen template and turns the algorithm on; the stock flag
            // comes from the current contract.
            SetAlgorithmTradeTemplate(this.m_AlgoSetting, this.CurrentCodeId.IsStockContract(), selectedTemplate =>
            {
                this.m_AlgoSetting.UpdateTemplateSetting(selectedTemplate);
                this.m_AlgoSetting.EnableAlgo = true;
            });
        }
        /// <summary>
        /// 检查是否具有交易账户权限
        /// </summary>
        /// <param name="enableTemplate">算法交易模板</param>
        /// <returns>选中账户没有算法交易权限时返回true</returns>
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            // With no account or with templates off there is nothing to check, so it reports no
            // failure.
            if (this.SelectedTradeAcc == null)
                return false;
            if (!enableTemplate)
                return false;
            List<string> tempList = new List<string>();
            var tradeAccId = this.SelectedTradeAcc?.GetTradeAccount();
            // Checks the ordinary-order privilege of the selected account and lists it when that
            // is missing.
            if (!TradeHelper.GetTradeAccPermissionStatus(tradeAccId, NativePrivilegeType.PTA_ORDINARYORDER))
            {
                tempList.Add(tradeAccId.tradeId);
            }
            if (tempList.Count > 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("启用算法交易失败, 以下帐户没有权限: {0}", string.Join(";", tempList)));
                // True means the check failed and the error message has already been shown.
                return true;
            }
            return false;
        }
      /// <summary>
      /// Runs the same ordinary-order check and message as CheckTradeAccountRight, with true again
      /// meaning the check failed.
      /// </summary>
      private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            if (this.SelectedTradeAcc == null)
                return false;
            if (!enable)
                return false;
            List<string> tempList = new List<string>();
            var tradeAccId = this.SelectedTradeAcc?.GetTradeAccount();
            if (!TradeHelper.GetTradeAccPermissionStatus(tradeAccId, NativePrivilegeType.PTA_ORDINARYORDER))
            {
                tempList.Add(tradeAccId.tradeId);
            }
            if (tempList.Count > 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("启用算法交易失败, 以下帐户没有权限: {0}", string.Join(";", tempList)));
                return true;
            }
            return false;
        }
    }
}
