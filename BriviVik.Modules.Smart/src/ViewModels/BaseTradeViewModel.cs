/*
 * Holds the shared state and logic of an order-entry view model for stock or futures goods. It
 * tracks the current contract, keeps a normal order entity and a trigger order entity with their
 * prices and tick offsets, and turns the selected accounts and volume rule into per-account
 * PlaceOrder lists. Changing the contract through CurrentCodeId or CurrentCPEntity moves the
 * market-data subscription, reloads the tick and contract property, reprices both entities and
 * rebuilds the account position rows. Market-depth and position events from DataManager are queued
 * onto the UI thread through the view's Control, where they reprice the entities or refresh
 * positions. Each pane has its own Calc method that fills RspPlaceOrderList and the per-account
 * summary, and PlaceOrder or PlaceAdjustOrder then send the list on a worker task, either at once
 * or after a confirmation panel. InitOnLoad must run before use to hook events and load settings
 * and accounts, and Cleanup unhooks them.
 */
using DalnoTia.Modules.Trader.Interface;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Common;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services.Model.GoodsProperty;
using DalnoTia.Modules.Smart.Services;
using CyvaNix.Common;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Insert;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// Derived view models plug in through the virtual members: SetContractCode, InitLoadData,
    /// ResetEnablePlaceOrderRuleSetting, GetOpenImplementRule, the SetTigger*ImplementRule
    /// builders, CalcTriggerOffsetPrice, CalcRiskControlOrder and OnDataDeepLevelDataChanged. The
    /// base class keeps the current contract, the two PlaceOrderEntity instances and the account
    /// position rows consistent with each other. Overrides that change the contract or an entity
    /// should go through the same setters as the base class, because the setters raise the
    /// notifications and do the repricing.
    /// </summary>
    public class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region Fields
        /// <summary>
        /// Holds the view passed to the constructor, and Cleanup sets it to null. It is cast to
        /// IBasePlaceOrderCommonView to show or hide the confirmation panel and the account
        /// position list. SetPlaceOrderPane and SaveTradeAccDefMultipleCmdExecute check it for null
        /// before they use it.
        /// </summary>
        protected IPlaceOrderView placeOrderView;
        /// <summary>
        /// Holds the same view as a WinForms Control, or null when the view is not one. The event
        /// handlers and ReceiveGangedMsg use it to queue work on the UI thread with BeginInvoke.
        /// They return early when it is null, has no handle yet or is disposed, because BeginInvoke
        /// needs a live window handle. OnModelSuccess also uses it to close the hosting form.
        /// </summary>
        protected Control control;
        /// <summary>
        /// 公共下单 ： true
        /// 自有下单 ： false
        /// </summary>
        public bool IsCommonPlaceOrder = false;

        /// <summary>
        /// 通过向导下的单
        /// </summary>
        protected bool PlaceOrderWizardFlag;

        /// <summary>
        /// 合约类型改变事件
        /// </summary>
        public Action<NativeCodeID> CodeIDChanged;
        /// <summary>
        /// Raised by ReceiveGangedMsg when a linked code is of the other kind than this model, such
        /// as a non-stock code for a stock model or the reverse. The model does not switch
        /// contracts in that case and leaves the reaction to the subscriber. Cleanup sets it to
        /// null.
        /// </summary>
        public Action<NativeCodeID> CodeCategoryChanged { get; internal set; }

        /// <summary>
        /// Set by the constructor. IsStock, the entity filter in SetCPEntity, the account filter in
        /// LoadTradeAccData and the default share sizes all read it.
        /// </summary>
        public EInputGoodsType InputGoodsType { get; set; }

        /// <summary>
        /// 当前合约ID
        /// </summary>
        public NativeCodeID CurrentCodeId
        {
            get
            {
                return currentCodeId;
            }
            set
            {
                // Assignments from bindings always send the change to linked views.
                // ReceiveGangedMsg goes through SetCPEntity with sendgangedmsg set to false
                // instead, so an incoming link message is not echoed back.
                SetCodeId(value, true);
            }
        }

        /// <summary>
        /// Switches the current contract, and equal IDs return at once so that rebinding the same
        /// value does not resubscribe market data. The steps run in this order. The mode-order code
        /// lists are updated first and the old ID is unsubscribed. currentCodeId is then replaced,
        /// by SysGlobals.GetDefaultCodeID when the code is null or empty. SetContractCode reloads
        /// the property, tick, prices and account rows, and only then is the new ID subscribed.
        /// </summary>
        private void SetCodeId(NativeCodeID codeID, bool sendgangedmsg)
        {
            if (codeID.Equals(currentCodeId))
                return;

            SetCodeIDs(codeID);

            // Unsubscribes the contract being left before the field changes, so each ID is
            // unsubscribed exactly where it was subscribed.
            SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);

            if (string.IsNullOrEmpty(codeID.code))
            {
                currentCodeId = SysGlobals.GetDefaultCodeID(false, true);
            }
            else
            {
                currentCodeId = codeID;
            }

            RaisePropertyChanged("CurrentCodeId");
            // currentCodeId already holds the new ID at this point. SetContractCode assigns
            // CurrentCPEntity, which runs SetCPEntity. When the looked-up entity carries this same
            // ID, that method stops at its ID check and does not call SetCodeId again. This
            // ordering keeps the two setters from re-entering each other.
            SetContractCode(currentCodeId, sendgangedmsg);
            // Subscribed last, after the tick and prices for the new contract have been loaded.
            SubscribeHelper.SubscribeMarketData(currentCodeId.id);
            IsRefresh = true;

            // Receives the requested ID, even when an empty code made currentCodeId fall back to
            // the default contract. Cleanup clears this callback.
            if (CodeIDChanged != null)
            {
                CodeIDChanged(codeID);
            }
        }

        /// <summary>
        /// Acts only in mode order. The list for the code's kind (futures, or everything else) is
        /// replaced by this single code when it holds fewer than two entries, and the account
        /// position rows are then rebuilt from it. A list with two or more entries counts as a
        /// multi-selection and is left alone. A null list makes the lifted comparison null &lt; 2
        /// false, so nothing is replaced and nothing is rebuilt.
        /// </summary>
        private void SetCodeIDs(NativeCodeID codeID)
        {
            if (!this.IsModeOrder)
            {
                return;
            }

            var isReplaced = false;

            // Any code that is not a futures contract goes to the stock list.
            if (codeID.IsFutureContract())
            {
                if (FutureCodeIDList?.Count < 2)
                {
                    FutureCodeIDList.Clear();
                    FutureCodeIDList.Add(codeID);
                    isReplaced = true;
                }
            }
            else
            {
                if (StockCodeIDList?.Count < 2)
                {
                    StockCodeIDList.Clear();
                    StockCodeIDList.Add(codeID);
                    isReplaced = true;
                }
            }

            // The position rows are rebuilt only after a replacement, so they are not redone when
            // the code lists did not change.
            if (isReplaced)
            {
                SetTradeAccPositionList();
            }
        }

        /// <summary>
        /// 当前的合约
        /// </summary>
        public ContractPropertyEntity CurrentCPEntity
        {
            // The getter never returns null: when the field has been cleared, the next read
            // replaces it with a fresh, empty ContractPropertyEntity. SetPoEntityPrice,
            // UpDownOrderPrice and GetOpenImplementRule read Code or PriceTick from it without
            // null checks. An empty entity simply has a blank Code.
            get
            {
                if (currentCPEntity == null)
                    currentCPEntity = new ContractPropertyEntity();

                return currentCPEntity;
            }
            set
            {
                // Bindings go through SetCPEntity and always send the change to linked views.
                SetCPEntity(value, true);
            }
        }

        /// <summary>
        /// Applies a contract property chosen in the UI or received in a link message, and first
        /// filters it by InputGoodsType. None accepts anything, Future keeps everything except
        /// stock contracts, and Stock keeps only stock contracts. A rejected or null entity leaves
        /// the field null. After notifying, it switches the contract through SetCodeId, unless the
        /// entity is absent, has a blank code or already matches CurrentCodeId. It then resets the
        /// share sizes and the quantity spinner step.
        /// </summary>
        public void SetCPEntity(ContractPropertyEntity contractProperty, bool sendgangedmsg)
        {
            switch (InputGoodsType)
            {
                case EInputGoodsType.None:
                    currentCPEntity = contractProperty;
                    break;
                case EInputGoodsType.Future:
                    if (contractProperty != null && contractProperty.CodeID.IsStockContract())
                    {
                        currentCPEntity = null;
                    }
                    else
                    {
                        currentCPEntity = contractProperty;
                    }
                    break;
                case EInputGoodsType.Stock:
                    if (contractProperty != null && contractProperty.CodeID.IsStockContract())
                    {
                        currentCPEntity = contractProperty;
                    }
                    else
                    {
                        currentCPEntity = null;
                    }
                    break;
            }

            // Raised before the early return, so the view also sees an entity that the filter
            // cleared.
            RaisePropertyChanged("CurrentCPEntity");

            // This guard stops the recursion with SetContractCode, which assigns CurrentCPEntity
            // after currentCodeId has already changed.
            if (currentCPEntity == null ||
                string.IsNullOrWhiteSpace(currentCPEntity.Code) ||
                currentCPEntity.CodeID.Equals(CurrentCodeId))
                return;

            SetCodeId(currentCPEntity.CodeID, sendgangedmsg);

            // Sizes default to 1 for anything that is not a stock contract on a stock model.
            // Example: a stock whose property reports baseShares 100 and incrementalShares 100
            // ends with BaseShares 100, IncrementalShares 100 and a spinner step of 100. A futures
            // contract ends with 1, 1 and 1.
            var incrementalShares = 1;
            var baseShares = 1;

            if (IsStock && CurrentCPEntity != null && CurrentCPEntity.CodeID.category == NativeCategory.CategoryStocks)
            {
                incrementalShares = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShares = CurrentCPEntity.NativeCodeProperty.baseShares;

                //单位
                QunantityUnitDesc = CNativeEnumConvert.ConvertToDescription(CurrentCPEntity.NativeCodeProperty.unitType);
            }

            IncrementalShares = incrementalShares;
            BaseShares = baseShares;
            // Here the spinner step always follows BaseShares, whatever the rule type.
            // SetSelectedPlaceOrderNumIncrement applies the per-rule steps when the rule type
            // changes.
            SelectedPlaceOrderNumIncrement = baseShares;
        }

        /// <summary>
        /// 当前的Tick
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }

        /// <summary>
        /// Starts with a null code, so the empty-code checks in GetCodeIDs, OrderRuleInfo and
        /// TemplateSettingCmdExecute treat the model as having no goods until a contract is set.
        /// </summary>
        protected NativeCodeID currentCodeId = new NativeCodeID(null, NativeExchange.UnknownExchange, 0);
        /// <summary>
        /// Backing field for CurrentCPEntity. It can be null after SetCPEntity rejects an entity,
        /// which is why reads go through the property. SetPoEntityPrice reads this field directly,
        /// but only after the property getter has refilled it.
        /// </summary>
        private ContractPropertyEntity currentCPEntity;

        /// <summary>
        /// 当前商品的信息
        /// </summary>
        public string CodeInfo
        {
            get
            {
                // Produced from the latest tick, so the text changes whenever the depth handler
                // replaces CurrentTickEntity.
                return PlaceOrderHelper.GetCodeIDInfo(CurrentTickEntity);
            }
        }

        public bool IsStock
        {
            get
            {
                // Both None and Future count as non-stock, so a None model behaves like a futures
                // model in account filtering and share sizing.
                return InputGoodsType == EInputGoodsType.Stock;
            }
        }

        /// <summary>
        /// 触发属性
        /// </summary>
        public int TiggerOffsetMin
        {
            // Lower bound for the trigger offset input, set by SetTiggerMin. It is 0 in every
            // trigger mode except Offset, where it is int.MinValue so that negative offsets are
            // allowed.
            get
            {
                return tiggerOffsetMin;
            }
            set
            {
                if (value == tiggerOffsetMin)
                    return;

                tiggerOffsetMin = value;
                RaisePropertyChanged("TiggerOffsetMin");
            }
        }

        #region Properties
        /// <summary>
        /// Defaults to true, so a new view follows contract changes from linked views until the
        /// user locks it. ReceiveGangedMsg ignores code messages while it is false.
        /// </summary>
        private bool unlockContractProperty = true;
        /// <summary>
        /// true:解锁联动 
        /// false:关闭联动
        /// </summary>
        public bool UnlockContractProperty
        {
            get
            {
                return unlockContractProperty;
            }
            set
            {
                if (value == unlockContractProperty)
                    return;

                unlockContractProperty = value;
                RaisePropertyChanged("UnlockContractProperty");
            }
        }

        /// <summary>
        /// The setter also raises a change for PoPriceHidden, so bindings that combine both flags
        /// re-evaluate. Reading SelectedPlaceOrderPriceType writes this property.
        /// </summary>
        private bool poPriceVisible = true;
        /// <summary>
        /// 指定价控件的显示
        /// </summary>
        public bool PoPriceVisible
        {
            get
            {
                return poPriceVisible;
            }
            set
            {
                if (value == poPriceVisible)
                    return;

                poPriceVisible = value;
                RaisePropertyChanged();
                RaisePropertyChanged("PoPriceHidden");
            }
        }

        /// <summary>
        /// Defaults to true, so PoPriceEnabled stays false until the SelectedPlaceOrderPriceType
        /// setter applies a price type.
        /// </summary>
        private bool poPriceHidden = true;
        /// <summary>
        /// 指定价控件的显示
        /// </summary>
        public bool PoPyVisible
        {
            // True for the offset-based price types (resting, last and opponent) and false for all
            // others, as set by the SelectedPlaceOrderPriceType setter.
            get
            {
                return poPyVisible;
            }
            set
            {
                if (value == poPyVisible)
                    return;

                poPyVisible = value;
                RaisePropertyChanged("PoPyVisible");
            }
        }

        /// <summary>
        /// Virtual so that derived panes can change when the price input is disabled. The setter
        /// also raises PoPriceEnabled, which is derived from this value.
        /// </summary>
        public virtual bool PoPriceHidden
        {
            get
            {
                return poPriceHidden;
            }
            set
            {
                if (value == poPriceHidden)
                    return;

                poPriceHidden = value;
                RaisePropertyChanged();
                RaisePropertyChanged("PoPriceEnabled");
            }
        }

        /// <summary>
        /// Always the inverse of PoPriceHidden. It has no setter and updates only through the
        /// PoPriceHidden change notification.
        /// </summary>
        public bool PoPriceEnabled
        {
            get
            {
                return !PoPriceHidden;
            }
        }

        private bool poPyVisible;
        private int tiggerOffsetMin;

        private bool priceOffsetEnable = true;
        /// <summary>
        /// False only for MarketPrice, as set in the SelectedPlaceOrderPriceType setter. Every
        /// other price type allows a price offset.
        /// </summary>
        public bool PriceOffsetEnable
        {
            get
            {
                return priceOffsetEnable;
            }
            set
            {
                if (value == priceOffsetEnable)
                    return;

                priceOffsetEnable = value;
                RaisePropertyChanged("PriceOffsetEnable");
            }
        }

        private DelegateCommand templateSettingCommand;
        public DelegateCommand TemplateSettingCommand
        {
            get
            {
                // Created on first read and cached, so the view always binds to the same instance.
                // Every command property below uses the same lazy pattern.
                return templateSettingCommand ?? (templateSettingCommand = new DelegateCommand(TemplateSettingCmdExecute));
            }
        }

        private PlaceOrderPriceType selectedPlaceOrderPriceType;
        /// <summary>
        /// 下单价格类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            // Reading the property recomputes PoPriceVisible from the current type, so any binding
            // read re-syncs the price input. The PoPriceVisible setter returns when nothing
            // changes, so these reads raise no events in steady state.
            get
            {
                PoPriceVisible = selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice;
                return selectedPlaceOrderPriceType;
            }
            // The steps run in this order. The type is stored and announced. The detail's
            // OrderPriceType is mapped, and AppointPrice resets the price to the last trade.
            // NormOffset is reloaded from settings, then the visibility and enable flags are set,
            // and OrderPriceText is announced again. Example: choosing LastPrice sets NormOffset
            // to LastPriceOffset, shows the offset input, hides the price input, enables the
            // offset and sets PoPriceHidden to false.
            set
            {
                if (value == selectedPlaceOrderPriceType)
                {
                    return;
                }
                selectedPlaceOrderPriceType = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceType");
                // Reads the field that was just stored, so this call must stay after the
                // assignment above.
                SetSelectedPlaceOrderPriceType(value);
                SetNormlOffset();

                // 价格类型的组合处理
                if (value == PlaceOrderPriceType.RestingPrice ||
                    value == PlaceOrderPriceType.LastPrice ||
                    value == PlaceOrderPriceType.OpponentPrice)
                {
                    // These visibility values are final. They override what IsShowPriceOffset set
                    // a few calls earlier, inside SetSelectedPlaceOrderPriceType.
                    PoPyVisible = true;
                    PoPriceVisible = false;
                }
                else
                {
                    PoPyVisible = false;
                    PoPriceVisible = true;
                }

                // Reads through the getter, which already returns the new value.
                if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.MarketPrice)
                {
                    PriceOffsetEnable = true;
                }
                else
                {
                    PriceOffsetEnable = false;
                }

                // Hides the price input for market price and the four futures level types. These
                // are the same types that GetOrderPriceType maps to non-limit order types.
                void SetPoPriceHidden()
                {
                    if (value == PlaceOrderPriceType.MarketPrice ||
                        value == PlaceOrderPriceType.OtFutrFiveLevelToCancel ||
                        value == PlaceOrderPriceType.OtFutrOneLevelToCancel ||
                        value == PlaceOrderPriceType.OtFutrFiveLevelToLimit ||
                        value == PlaceOrderPriceType.OtFutrOneLevelToLimit)
                    {
                        PoPriceHidden = true;
                    }
                    else
                    {
                        PoPriceHidden = false;
                    }
                }

                SetPoPriceHidden();
                IsRefresh = true;

                // OrderPriceText has no backing field, so its change is raised here, after both
                // the type and NormOffset have been updated.
                RaisePropertyChanged("OrderPriceText");
            }
        }

        /// <summary>
        /// 下单价格标题
        /// </summary>
        public string OrderPriceText
        {
            // Builds the price caption from the type name. For opponent, resting and last price it
            // appends the signed tick offset. NormOffset 3 gives the name plus " +3", -2 gives "
            // -2", and 0 leaves only a trailing space. Other types show the name alone.
            get
            {
                var str = BriviVik.Common.CommonHelper.GetPriceTypeString(SelectedPlaceOrderPriceType);
                if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice ||
                    SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice ||
                    SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
                {
                    str += " " + (NormOffset == 0 ? string.Empty : (NormOffset > 0 ? string.Format("+{0}", NormOffset) : string.Format("{0}", NormOffset)));
                }
                return str;
            }
        }

        private TiggerLastPriceType selectedTiggerLastPriceType;

        /// <summary>
        /// 最新价类型下的T值方向
        /// </summary>
        public TiggerLastPriceType SelectedTiggerLastPriceType
        {
            get
            {
                return selectedTiggerLastPriceType;
            }
            // Has no equality check, so every assignment recomputes the offset minimum and the
            // trigger price text. Leaving Offset mode clamps a negative offset to 0.
            set
            {
                selectedTiggerLastPriceType = value;
                RaisePropertyChanged("SelectedTiggerLastPriceType");

                SetTiggerMin();
                SetTriggerShowPriceText();
            }
        }

        private bool isEnableTemplate;

        /// <summary>
        /// The setter checks the algorithm-trade permission of every selected account before
        /// anything else. When enabling fails, it only raises PropertyChanged with the stored value
        /// unchanged, so a bound check box returns to its old state. Disabling is never blocked. An
        /// accepted value is also copied into m_AlgoSetting.EnableAlgo.
        /// </summary>
        public bool EnableTemplate
        {
            get
            {
                return isEnableTemplate;
            }
            set
            {
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                    return;
                }

                if (value == isEnableTemplate)
                    return;

                isEnableTemplate = value;

                RaisePropertyChanged("EnableTemplate");

                if (m_AlgoSetting != null)
                {
                    m_AlgoSetting.EnableAlgo = value;
                }
            }
        }

        private bool enableTradeRule;
        /// <summary>
        /// When true, PlaceOrder and PlaceAdjustOrder set bit 1 (value 2) of each order's
        /// orderType. It is also passed to the pattern unit services in mode orders.
        /// </summary>
        public bool EnableTradeRule
        {
            get
            {
                return enableTradeRule;
            }
            set
            {
                enableTradeRule = value;
                RaisePropertyChanged("EnableTradeRule");
            }
        }

        /// <summary>
        /// Called from the price-type setter. When requireResetPrice is true, AppointPrice first
        /// resets the appointed price from the last trade through ResetPoEntityPrice. The detail's
        /// OrderPriceType is then mapped from the stored field, and the price and offset inputs are
        /// shown or hidden.
        /// </summary>
        private void SetSelectedPlaceOrderPriceType(PlaceOrderPriceType value, bool requireResetPrice = true)
        {
            if (requireResetPrice && value == PlaceOrderPriceType.AppointPrice)
            {
                ResetPoEntityPrice();
            }

            PoEntity.PO.detail.orderPriceType = GetOrderPriceType(selectedPlaceOrderPriceType);

            IsShowPriceOffset(SelectedPlaceOrderPriceType);
        }

        private PlaceOrderPriceType selectedPlaceOrderPriceTypeTrigger;

        /// <summary>
        /// 指定价格类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceTypeTrigger
        {
            get
            {
                return selectedPlaceOrderPriceTypeTrigger;
            }
            // Here the trigger entity's order type is only ever market or limit, whereas
            // GetOrderPriceType also maps the futures level types. The trigger price input shows
            // only for AppointPrice. The trigger offset is enabled for every type except
            // AppointPrice and MarketPrice, and disabling it recomputes the trigger display
            // prices.
            set
            {
                if (value == selectedPlaceOrderPriceTypeTrigger)
                {
                    return;
                }
                selectedPlaceOrderPriceTypeTrigger = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceTypeTrigger");

                TriggerPoEntity.PO.detail.orderPriceType = (selectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.MarketPrice) ? OrderPriceType.OT_FUTR_MARKET : OrderPriceType.OT_LIMIT;
                TriggerPoPriceVisible = value == PlaceOrderPriceType.AppointPrice;
                TriggerOffsetEnable = value != PlaceOrderPriceType.AppointPrice && value != PlaceOrderPriceType.MarketPrice;

                SetTriggerShowPriceText();
            }
        }

        private bool triggerPoPriceVisible = true;
        /// <summary>
        /// 指定价控件的显示
        /// </summary>
        public bool TriggerPoPriceVisible
        {
            get
            {
                return triggerPoPriceVisible;
            }
            set
            {
                triggerPoPriceVisible = value;
                RaisePropertyChanged("TriggerPoPriceVisible");
            }
        }

        private bool triggerOffsetEnable;
        public bool TriggerOffsetEnable
        {
            get
            {
                return triggerOffsetEnable;
            }
            // Turning the offset off recomputes the trigger display prices from the entity's
            // detail price, through ChangeTriggerOrderOffsetCmdExecute. Turning it on recomputes
            // nothing.
            set
            {
                triggerOffsetEnable = value;
                RaisePropertyChanged("TriggerOffsetEnable");

                if (!value)
                    ChangeTriggerOrderOffsetCmdExecute();
            }
        }

        private bool triggerPriceOffsetVisible = true;
        /// <summary>
        /// Driven by IsShowCoverPriceOffset: hidden for AppointPrice and MarketPrice, shown for all
        /// other types.
        /// </summary>
        public bool TriggerPriceOffsetVisible
        {
            get
            {
                return triggerPriceOffsetVisible;
            }
            set
            {
                triggerPriceOffsetVisible = value;
                RaisePropertyChanged("TriggerPriceOffsetVisible");
            }
        }

        private double poEntityPrice;
        /// <summary>
        /// 下单价格
        /// </summary>
        public double PoEntityPrice
        {
            get
            {
                return poEntityPrice;
            }
            // Keeps three things in step: the bound value, the detail price of the current
            // PoEntity, and the displayed buy and sell text. SetPoEntityPrice writes here when it
            // reprices the held normal entity. Assigning an equal value returns without touching
            // the entity or the text.
            set
            {
                if (poEntityPrice == value)
                {
                    return;
                }

                poEntityPrice = value;
                RaisePropertyChanged();

                PoEntity.PO.detail.price = poEntityPrice;
                SetShowPriceText();
            }
        }

        private int normOffset;
        /// <summary>
        /// 开仓价格偏移
        /// </summary>
        public int NormOffset
        {
            get
            {
                return normOffset;
            }
            // Has no equality check, so every assignment refreshes both the trigger and the normal
            // display texts. SetNormlOffset assigns it from the settings whenever the normal price
            // type becomes last, resting or opponent price.
            set
            {
                normOffset = value;
                RaisePropertyChanged("NormOffset");
                SetTriggerShowPriceText();
                SetShowPriceText();
            }
        }

        private string triggerPoEntityPrice = "0";
        /// <summary>
        /// 指定下单价格
        /// </summary>
        public string TriggerPoEntityPrice
        {
            get
            {
                return triggerPoEntityPrice;
            }
            // Kept as text because it backs an edit box. The trigger detail price takes the parsed
            // value. Text that does not parse gives 0, because double.TryParse sets its out value
            // to 0 on failure. Parsing uses the current culture.
            set
            {
                triggerPoEntityPrice = value;
                RaisePropertyChanged("TriggerPoEntityPrice");
                var price = 0.0;
                double.TryParse(value, out price);
                TriggerPoEntity.PO.detail.price = price;
            }
        }

        /// <summary>
        /// The normal order entity, which starts as a limit, speculative order with its own source
        /// label. The field is passed by ref to the repricing helpers, and they may replace it with
        /// a clone. Read it again after those calls instead of keeping an earlier reference.
        /// </summary>
        private PlaceOrderEntity poEntity = new PlaceOrderEntity()
        {
            PO =
            {
                detail =
                {
                    orderPriceType = OrderPriceType.OT_LIMIT,
                    orderSource = "普通下单",
                    aimType = AimType.Speculate
                }
            }
        };
        /// <summary>
        /// 下单实体对象
        /// </summary>
        public PlaceOrderEntity PoEntity
        {
            get
            {
                return poEntity;
            }
            // Has no equality check. Handlers that change the entity in place reassign the same
            // instance here so that bindings refresh.
            set
            {
                poEntity = value;
                RaisePropertyChanged("PoEntity");
            }
        }

        /// <summary>
        /// The trigger (conditional) order entity, with its own source label and an explicit zero
        /// offset. Mode orders clone it once per code, so its settings act as the template for
        /// those orders.
        /// </summary>
        private PlaceOrderEntity triggerPoEntity = new PlaceOrderEntity()
        {
            PO =
            {
                detail =
                {
                    orderPriceType = OrderPriceType.OT_LIMIT,
                    orderSource = "触发下单",
                    offset = 0,
                    aimType = AimType.Speculate
                }
            }
        };
        /// <summary>
        /// 触发下单实体对象
        /// </summary>
        public PlaceOrderEntity TriggerPoEntity
        {
            get
            {
                return triggerPoEntity;
            }
            // Used the same way as PoEntity: handlers reassign the same instance here so that
            // bindings refresh.
            set
            {
                triggerPoEntity = value;
                RaisePropertyChanged("TriggerPoEntity");
            }
        }

        private Direct triggerDirect = Direct.Buy;
        public Direct TriggerDirect
        {
            get
            {
                return triggerDirect;
            }
            // The direction is copied into TriggerPoEntity and the trigger prices are recomputed.
            // SetTriggerShowPriceText uses this direction when the last-price mode is neither Add
            // nor Reduce.
            set
            {
                if (value == triggerDirect)
                    return;

                triggerDirect = value;
                RaisePropertyChanged("TriggerDirect");
                TriggerPoEntity.Direct = value;
                ChangeTriggerOrderOffsetCmdExecute();
            }
        }

        /// <summary>
        /// CalculateCmd flips this flag. It holds the expanded state of its panel, which starts
        /// expanded.
        /// </summary>
        private bool calcText = true;
        /// <summary>
        /// 计算持仓差异页类似于小计证券段和期货端)
        /// </summary>
        public bool Calc
        {
            get
            {
                return calcText;
            }
            set
            {
                calcText = value;
                RaisePropertyChanged("Calc");
            }
        }

        /// <summary>
        /// DeviationCmd flips this flag. It holds the expanded state of its panel, which starts
        /// expanded.
        /// </summary>
        private bool deviationText = true;
        /// <summary>
        /// 试算持仓价值页(类似总计的windows控件)
        /// </summary>
        public bool Deviation
        {
            get
            {
                return deviationText;
            }
            set
            {
                deviationText = value;
                RaisePropertyChanged("Deviation");
            }
        }

        private bool isMinOne;
        /// <summary>
        /// 强制转为最小下单单位
        /// </summary>
        public bool IsMinOne
        {
            get
            {
                return isMinOne;
            }
            // Every assignment stores the value in the global adjust-order settings, saving only
            // when the value differs. It also rebuilds the per-account preview, because this flag
            // changes how TradeHelper.RegularLots and MultiOrderCal round quantities. LoadSettings
            // assigns it during start-up, which also builds a first preview.
            set
            {
                isMinOne = value;
                RaisePropertyChanged("IsMinOne");
                SaveGlobalIsMinOne(isMinOne);
                GetPoTradeAccInfo();
            }
        }
        private AdjustPositionPara adjustPositionParams;

        /// <summary>
        /// The getter creates a default parameter object on first read through
        /// SetAdjustPositionPara, so the PropertyChanged handler is always attached to the instance
        /// in use. Assigning null is ignored and keeps the current instance.
        /// </summary>
        public AdjustPositionPara AdjustPositionParams
        {
            get
            {
                if (adjustPositionParams == null)
                {
                    SetAdjustPositionPara(new AdjustPositionPara());
                }
                return adjustPositionParams;
            }
            set
            {
                SetAdjustPositionPara(value);
            }
        }

        /// <summary>
        /// Stores a non-null instance, subscribes AdjustPositionParams_PropertyChanged to it, and
        /// announces the new object. A null argument changes nothing.
        /// </summary>
        public void SetAdjustPositionPara(AdjustPositionPara adjustPositionParams)
        {
            if (adjustPositionParams != null)
            {
                this.adjustPositionParams = adjustPositionParams;
                this.adjustPositionParams.PropertyChanged += AdjustPositionParams_PropertyChanged;
                this.RaisePropertyChanged("AdjustPositionParams");
            }
        }

        private NativeInstructionType instructionType;
        public NativeInstructionType InstructionType
        {
            get
            {
                return instructionType;
            }
            // Every assignment also announces IsFok and IsFak again, because both are views onto
            // this one value.
            set
            {
                instructionType = value;

                this.RaiseInstructionType();
            }
        }

        private void RaiseInstructionType()
        {
            this.RaisePropertyChanged("InstructionType");
            this.RaisePropertyChanged("IsFok");
            this.RaisePropertyChanged("IsFak");
        }

        /// <summary>
        /// FOK and FAK share InstructionType, so they are mutually exclusive. Clearing either flag
        /// sets OIT_None, even when the other mode was the active one. For example, unchecking FAK
        /// while FOK is set also clears FOK.
        /// </summary>
        public bool IsFok
        {
            get
            {
                return InstructionType == NativeInstructionType.OIT_FOK;
            }
            set
            {
                if (value)
                {
                    InstructionType = NativeInstructionType.OIT_FOK;
                    return;
                }

                InstructionType = NativeInstructionType.OIT_None;
            }
        }

        public bool IsFak
        {
            get
            {
                return InstructionType == NativeInstructionType.OIT_FAK_Any;
            }
            set
            {
                if (value)
                {
                    InstructionType = NativeInstructionType.OIT_FAK_Any;
                    return;
                }

                InstructionType = NativeInstructionType.OIT_None;
            }
        }

        /// <summary>
        /// 增量数量
        /// </summary>
        public int IncrementalShares { get; set; } = 1;
        /// <summary>
        /// 基础数量,正常情况下为1
        /// </summary>
        public int BaseShares { get; set; } = 1;

        /// <summary>
        /// Algorithm-trade settings built in the constructor from the default template.
        /// EnableTemplate copies into EnableAlgo, TemplateSettingCmdExecute replaces the template,
        /// and PlaceOrder serialises Template into each order's algorithmTradeDatas.
        /// </summary>
        private GoodsAlgorithmTradeSetting m_AlgoSetting;
        #endregion

        #region Commands

        /// <summary>
        /// 改变下单偏移
        /// </summary>
        private DelegateCommand changeOrderOffsetCmd;

        /// <summary>
        /// Recomputes the normal entity's buy and sell display prices from its detail price and
        /// Offset.
        /// </summary>
        public DelegateCommand ChangeOrderOffsetCmd
        {
            get
            {
                return changeOrderOffsetCmd ?? (changeOrderOffsetCmd = new DelegateCommand(ChangeOrderOffsetCmdExecute));
            }
        }

        /// <summary>
        /// 改变触发偏移
        /// </summary>
        private DelegateCommand changeTriggerOrderOffsetCmd;
        /// <summary>
        /// Recomputes the trigger entity's trigger and order display prices, and the trigger text.
        /// </summary>
        public DelegateCommand ChangeTriggerOrderOffsetCmd
        {
            get
            {
                return changeTriggerOrderOffsetCmd ?? (changeTriggerOrderOffsetCmd = new DelegateCommand(ChangeTriggerOrderOffsetCmdExecute));
            }
        }

        /// <summary>
        /// 选择下单价格
        /// </summary>
        private DelegateCommand<string> selectPlaceOrderPriceCmd;
        /// <summary>
        /// Takes a PlaceOrderPriceType name, such as one from clicking a quote, and turns it into
        /// an appointed price for both entities.
        /// </summary>
        public DelegateCommand<string> SelectPlaceOrderPriceCmd
        {
            get
            {
                return selectPlaceOrderPriceCmd ?? (selectPlaceOrderPriceCmd = new DelegateCommand<string>(SelectPlaceOrderPriceCmdExecute));
            }
        }

        /// <summary>
        /// 选择品种类型
        /// </summary>
        private DelegateCommand setPsTypeCmd;
        public DelegateCommand SetPsTypeCmd
        {
            get
            {
                return setPsTypeCmd ?? (setPsTypeCmd = new DelegateCommand(SetPsTypeCmdExecute));
            }
        }

        DelegateCommand setPsTrigggerTypeCmd;
        /// <summary>
        /// 条件单类型进行设置
        /// </summary>
        public DelegateCommand SetPsTrigggerTypeCmd
        {
            get
            {
                return setPsTrigggerTypeCmd ?? (setPsTrigggerTypeCmd = new DelegateCommand(SetPsTrigggerTypeCmdExecute));
            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        private DelegateCommand<string> placeOrderCmd;

        /// <summary>
        /// The parameter is the direction name. "buy" in any case also triggers the whole-lot check
        /// against BaseShares.
        /// </summary>
        public DelegateCommand<string> PlaceOrderCmd
        {
            get
            {
                return placeOrderCmd ?? (placeOrderCmd = new DelegateCommand<string>(PlaceOrderCmdExecute));
            }
        }

        /// <summary>
        /// 调仓下单
        /// </summary>
        private DelegateCommand sendAdjustPlaceOrderCmd;
        /// <summary>
        /// Sends the rows checked in the adjust-position confirmation panel.
        /// </summary>
        public DelegateCommand SendAdjustPlaceOrderCmd
        {
            get
            {
                return sendAdjustPlaceOrderCmd ?? (sendAdjustPlaceOrderCmd = new DelegateCommand(SendAdjustPlaceOrderCmdExecute));
            }
        }

        /// <summary>
        /// 模式下单按钮
        /// </summary>
        private DelegateCommand modePlaceOrderCmd;
        /// <summary>
        /// Starts a pattern (mode) run through ModePlaceOrderCmdExec.
        /// </summary>
        public DelegateCommand ModePlaceOrderCmd
        {
            get
            {
                return modePlaceOrderCmd ?? (modePlaceOrderCmd = new DelegateCommand(ModePlaceOrderCmdExec));
            }
        }

        /// <summary>
        /// 获取相关的下单帐户信息
        /// </summary>
        private DelegateCommand getPoTradeAccInfoCmd;

        /// <summary>
        /// Rebuilds RspPlaceOrderList and the per-account summary for the current pane.
        /// </summary>
        public DelegateCommand GetPoTradeAccInfoCmd
        {
            get
            {
                return getPoTradeAccInfoCmd ?? (getPoTradeAccInfoCmd = new DelegateCommand(GetPoTradeAccInfoCmdExeucte));
            }
        }

        /// <summary>
        /// 保存用户的倍数比例
        /// </summary>
        private DelegateCommand saveTradeAccDefMultipleCmd;

        /// <summary>
        /// Saves the per-account multiples edited in the summary grid.
        /// </summary>
        public DelegateCommand SaveTradeAccDefMultipleCmd
        {
            get
            {
                return saveTradeAccDefMultipleCmd ?? (saveTradeAccDefMultipleCmd = new DelegateCommand(SaveTradeAccDefMultipleCmdExecute));
            }
        }

        /// <summary>
        /// 小计展开关闭
        /// </summary>
        private DelegateCommand deviationCmd;

        #region 展开关闭区块

        public DelegateCommand DeviationCmd
        {
            get
            {
                return deviationCmd ?? (deviationCmd = new DelegateCommand(DeviationCmdExecute));
            }
        }

        /// <summary>
        /// 试算展开关闭
        /// </summary>
        private DelegateCommand calculateCmd;
        public DelegateCommand CalculateCmd
        {
            get
            {
                return calculateCmd ?? (calculateCmd = new DelegateCommand(CalculateCmdExecute));
            }
        }
        #endregion

        /// <summary>
        /// 增加偏移
        /// </summary>
        private DelegateCommand addOffsetTypeCmd;
        /// <summary>
        /// Toggles whether the add offset is used. In per-account mode it forces both offset flags
        /// on instead.
        /// </summary>
        public DelegateCommand AddOffsetTypeCmd
        {
            get
            {
                return addOffsetTypeCmd ?? (addOffsetTypeCmd = new DelegateCommand(AddOffsetTypeCmdExecute));
            }
        }

        /// <summary>
        /// 减少偏移
        /// </summary>
        private DelegateCommand reduceOffsetTypeCmd;
        /// <summary>
        /// Toggles whether the reduce offset is used, then reapplies the reduce offset cap. In
        /// per-account mode it forces both offset flags on instead.
        /// </summary>
        public DelegateCommand ReduceOffsetTypeCmd
        {
            get
            {
                return reduceOffsetTypeCmd ?? (reduceOffsetTypeCmd = new DelegateCommand(ReduceOffsetTypeCmdExecute));
            }
        }

        /// <summary>
        /// 调仓
        /// </summary>
        private DelegateCommand adjustPlaceOrderCmd;
        public DelegateCommand AdjustPlaceOrderCmd
        {
            get
            {
                return adjustPlaceOrderCmd ?? (adjustPlaceOrderCmd = new DelegateCommand(AdjustPlaceOrderCmdExecute));
            }
        }

        /// <summary>
        /// 调仓设置中的目标
        /// </summary>
        private DelegateCommand setSystemSettingCmd;
        public DelegateCommand SetSystemSettingCmd
        {
            get
            {
                return setSystemSettingCmd ?? (setSystemSettingCmd = new DelegateCommand(SetSystemSettingCmdExecute));
            }
        }

        private DelegateCommand adjustToIntentChangedCmd;

        /// <summary>
        /// Recalculates the adjust parameters for a new target from the selected accounts, the
        /// positions and the current code.
        /// </summary>
        public DelegateCommand AdjustToIntentChangedCmd
        {
            get
            {
                return adjustToIntentChangedCmd ?? (adjustToIntentChangedCmd = new DelegateCommand(AdjustToIntentChangedCmdExecute));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Shared, mutable rule object. SetTiggerOpenImplementRule and SetAdjustOpenImplementRule
        /// both overwrite it, so whichever ran last decides what is sent. PlaceAdjustOrder fills it
        /// on its worker task just before sending it.
        /// </summary>
        protected ImplementRule TiggerOpenImplementRule = new ImplementRule()
        {
            type = ImplementRuleType.OpponentPrice,
            value = 0,
            offset = 0
        };

        /// <summary>
        /// Written only by SetTiggerCoverImplementRule, whose default case keeps the type from the
        /// previous call.
        /// </summary>
        protected ImplementRule TiggerCoverImplementRule = new ImplementRule()
        {
            type = ImplementRuleType.OpponentPrice,
            value = 0,
            offset = 0
        };

        /// <summary>
        /// Converts the order-rule value when the rule type changes. OrderRuleInfo uses a separate
        /// instance, so building the info text cannot disturb this conversion.
        /// </summary>
        protected OrderRuleValueConverter orderRuleValueConverter = new OrderRuleValueConverter();

        #region Constructors
        /// <summary>
        /// Only sets up state: the pane, the goods type, the default share sizes, the view
        /// references and the algorithm setting with the system's default template. No events are
        /// subscribed and no data is loaded until InitOnLoad runs. ISysSettingService comes from
        /// the service locator, which must be configured before any of these view models is built.
        /// </summary>
        public BaseTradeViewModel(IPlaceOrderView view, PlaceOrderPane placeOrderPane, EInputGoodsType inputGoodsType)
           : base(view)
        {
            PlaceOrderPaneIndex = placeOrderPane;
            InputGoodsType = inputGoodsType;

            var sysSettingSvr = ServiceLocator.Current.GetInstance<ISysSettingService>();

            // Stocks default to 1 and 100 until the contract's own sizes are loaded in
            // SetCPEntity. Everything else starts at 1 and 1.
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

            this.placeOrderView = view;
            this.control = view as Control;

            m_AlgoSetting = new GoodsAlgorithmTradeSetting();

            // The default template is read once here; later changes come through
            // TemplateSettingCmdExecute.
            var tmpalgorthmTradeSetting = sysSettingSvr.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate;

            m_AlgoSetting.UpdateTemplateSetting(tmpalgorthmTradeSetting);
        }

        /// <summary>
        /// Must run once before the view is used. Base initialisation runs first, then the
        /// market-depth and position handlers are hooked, then settings, accounts and position rows
        /// are loaded. The handlers only queue work through the Control, so they do nothing until
        /// the view has a handle.
        /// </summary>
        public override void InitOnLoad()
        {
            base.InitOnLoad();
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
            InitLoadData();
        }

        /// <summary>
        /// Returns at once when IsCleaned is already set. Otherwise it removes the handlers that
        /// InitOnLoad added and the AdjustPositionParams handler. It also drops the market-data
        /// subscription of the current contract and clears both callbacks.
        /// </summary>
        public override void Cleanup()
        {
            if (IsCleaned)
                return;
            base.Cleanup();

            placeOrderView = null;

            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;

            if (adjustPositionParams != null)
            {
                adjustPositionParams.PropertyChanged -= AdjustPositionParams_PropertyChanged;
            }

            // Uses the current contract's ID, which is the one SetCodeId last subscribed.
            SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);
            CodeIDChanged = null;
            CodeCategoryChanged = null;
        }
        #endregion

        /// <summary>
        /// The volume follows positions only in mode order with a user-defined volume and tactic
        /// settings; every other case resets CalWithPositionFlag to None. The first tactic side
        /// found sets the flag, tested in the order buy, sell short, unlock. When account rows
        /// exist, the volume becomes the first row's available long, available short, or the
        /// smaller of the two, but at least 1. Example: long 5 and short 3 under unlock give 3, and
        /// long 0 under buy gives 1.
        /// </summary>
        public override void RefreshVolume()
        {
            if (!IsModeOrder || SelectedPlaceOrderRuleType != ETraderVolumeRule.UserDefVolume ||
                PatternTacticSettings == null)
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
                return;
            }

            CalWithPositionFlagChanging = true;
            var isPosition = false;
            // A tactic matches when any of its parameters is a default side parameter whose value
            // maps to the order side. Buy is tested first, so a pattern with both buy and
            // sell-short sides is treated as long.
            if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_Buy)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Long;
                // Only the first account position row is read.
                if (TradeAccPostionList.Count > 0)
                {
                    SelectedPlaceOrderRuleValue = Math.Max(1, TradeAccPostionList[0].LongAvailablePosition);
                    isPosition = true;
                }
            }
            else if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_SellShort)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Short;
                if (TradeAccPostionList.Count > 0)
                {
                    SelectedPlaceOrderRuleValue = Math.Max(1, TradeAccPostionList[0].ShortAvailablePosition);
                    isPosition = true;
                }
            }
            else if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name) && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.Unlock)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Min;
                if (TradeAccPostionList.Count > 0)
                {
                    // Unlock takes the smaller of the two sides, so the volume never exceeds
                    // either side.
                    SelectedPlaceOrderRuleValue = Math.Max(1, Math.Min(TradeAccPostionList[0].LongAvailablePosition, TradeAccPostionList[0].ShortAvailablePosition));
                    isPosition = true;
                }
            }
            else
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
            }

            if (!isPosition)
            {
                // Reassigns the unchanged value so the base setter's side effects run, even when
                // no position value was applied.
                SelectedPlaceOrderRuleValue = SelectedPlaceOrderRuleValue;
            }

            CalWithPositionFlagChanging = false;
        }

        /// <summary>
        /// Applies only to patterns whose data type is batch and that have tactic settings. The
        /// pattern creator service returns the first batch volume rule in the tactics, together
        /// with its default volume. Unknown leaves the current rule untouched. The rule type is
        /// assigned before the value, so defVolume is what remains rather than a value converted
        /// for the new type.
        /// </summary>
        protected override void RefreshBatchSelectRuleType()
        {
            if (SelectPattern == null || SelectPattern.DataType != NativeRuleDataType.ERuleDT_BATCH)
            {
                return;
            }
            var lsTactic = this.PatternTacticSettings;
            if (lsTactic == null || lsTactic.Count < 1)
            {
                return;
            }
            // Fallback volume, kept if the service does not change it through the ref argument.
            var defVolume = 1.0;
            var batchPlaceOrderRuleType = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetFirstBatchDataType(false, lsTactic, ref defVolume);
            if (batchPlaceOrderRuleType == ETraderVolumeRule.Unknown)
            {
                return;
            }

            if (SelectedPlaceOrderRuleType != batchPlaceOrderRuleType)
            {
                SelectedPlaceOrderRuleType = batchPlaceOrderRuleType;
            }
            SelectedPlaceOrderRuleValue = defVolume;
        }

        /// <summary>
        /// Stores the new rule type and converts the current value from
        /// LastSelectedPlaceOrderRuleType into it. It then re-evaluates whether the rule value is
        /// editable, sets the decimal places and sets the matching spinner step.
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            this.currentPlaceOrderRule.type = selectedPlaceOrderRuleType;
            ChangePlaceOrderRuleValue(CurrentTickEntity);
            ResetEnablePlaceOrderRuleSetting();
            // Ratio rules take two decimals, such as 0.25. Volume and amount rules take whole
            // numbers.
            SelectedPlaceOrderRuleDigit = selectedPlaceOrderRuleType == ETraderVolumeRule.UserDefRatio || selectedPlaceOrderRuleType == ETraderVolumeRule.FixedCapitalRatio || selectedPlaceOrderRuleType == ETraderVolumeRule.UserPosRatio ? 2 : 0;
            SetSelectedPlaceOrderNumIncrement();
        }

        /// <summary>
        /// Every new rule value rebuilds the per-account preview, so quantities follow the input at
        /// once.
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            this.currentPlaceOrderRule.value = selectedplaceOrderRuleValue;
            GetPoTradeAccInfo();
        }

        /// <summary>
        /// Here the trigger entity's order type goes through the full GetOrderPriceType mapping,
        /// while the trigger-type setter uses only market versus limit. Whichever runs last sets
        /// the value.
        /// </summary>
        protected override void SetOpenPlaceOrderPriceType(PlaceOrderPriceType openPlaceOrderPriceType)
        {
            TriggerPoEntity.PO.detail.orderPriceType = GetOrderPriceType(openPlaceOrderPriceType);

            IsShowCoverPriceOffset(openPlaceOrderPriceType);
        }

        /// <summary>
        /// Both flags change how quantities are computed, so the preview is rebuilt.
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
        /// Rebuilds the preview in this order. Each row's user multiple is reloaded, and
        /// RspPlaceOrderList and the summary are recomputed. The computed quantities are copied
        /// onto the account rows. Finally CheckResetTradeAccPostionList overwrites quantities from
        /// the initial volume list or from positions. Reversing the last two steps would let the
        /// copied quantities win over those overrides.
        /// </summary>
        public void GetPoTradeAccInfo()
        {
            LoadMultiple();

            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);

            CheckResetTradeAccPostionList();
        }

        #region Methods
        /// <summary>
        /// Chooses the quantity spinner step: BaseShares for a user-defined volume, 0.01 for the
        /// three ratio rules and 1 for the rest. Share sizes come from any stock contract here,
        /// without the IsStock condition that SetCPEntity applies.
        /// </summary>
        protected void SetSelectedPlaceOrderNumIncrement()
        {
            var incrementalShares = 1;
            var baseShares = 1;
            if (CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                incrementalShares = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShares = CurrentCPEntity.NativeCodeProperty.baseShares;
            }

            IncrementalShares = incrementalShares;
            BaseShares = baseShares;

            switch (SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                    SelectedPlaceOrderNumIncrement = baseShares;
                    break;
                case ETraderVolumeRule.UserDefRatio:
                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.UserPosRatio:
                    SelectedPlaceOrderNumIncrement = 0.01M;
                    break;
                default:
                    SelectedPlaceOrderNumIncrement = 1;
                    break;
            }
        }

        /// <summary>
        /// The converter starts from the first selected account (the default when there is none),
        /// the current contract, the previous rule type and value, and the account multiple
        /// setting. It then converts to the newly selected type, and the result replaces
        /// SelectedPlaceOrderRuleValue.
        /// </summary>
        private void ChangePlaceOrderRuleValue(TickDeepLevelEntity tickEntity)
        {
            var tradeAccID = SelectedTradeAccounts.FirstOrDefault();
            orderRuleValueConverter.Init(tradeAccID, CurrentCPEntity, LastSelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue, UsePlaceOrderRuleSetting);
            orderRuleValueConverter.SelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
            orderRuleValueConverter.ChangePlaceOrderRuleValue();
            SelectedPlaceOrderRuleValue = orderRuleValueConverter.SelectedPlaceOrderRuleValue;
        }

        private OrderRuleValueConverter orderRuleValueConverterForInfo;

        /// <summary>
        /// Builds one line per rule type, showing the current value converted into that rule, with
        /// the label and unit from CommonHelper. A separate converter is prepared first, so
        /// building this text never changes the live rule value.
        /// </summary>
        public override string OrderRuleInfo
        {
            get
            {
                // There are no goods when no account is selected or the code is blank. In that
                // case the user-ratio and fixed-capital-ratio lines are skipped.
                var noGoods = SelectedTradeAccounts.Count == 0 ||
                    string.IsNullOrWhiteSpace(CurrentCodeId.code);

                var sb = new StringBuilder();
                var lsValues = PlaceOrderRuleTypeList.GetValues();
                PrepareOrderRuleValueConverter();
                foreach (var item in lsValues)
                {
                    if (noGoods)
                    {
                        switch (item)
                        {
                            case ETraderVolumeRule.UserDefRatio:
                                continue;
                            case ETraderVolumeRule.FixedCapitalRatio:
                                continue;
                            default:
                                break;
                        }
                    }
                    orderRuleValueConverterForInfo.SelectedPlaceOrderRuleType = item;
                    orderRuleValueConverterForInfo.ChangePlaceOrderRuleValue();
                    sb.AppendLine($"{BriviVik.Common.CommonHelper.GetPlaceOrderRuleTypeToStr(item, IsStock, true)}： {orderRuleValueConverterForInfo.PlaceOrderRuleValueText} {BriviVik.Common.CommonHelper.GetStockOrderRuleTypeToUnit(item, IsStock)}");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Sets the visibility of the normal price and offset inputs. By default the offset is
        /// shown and the price hidden; AppointPrice swaps them, and MarketPrice hides the offset.
        /// The price-type setter later sets PoPriceVisible again.
        /// </summary>
        private void IsShowPriceOffset(PlaceOrderPriceType value)
        {
            PoPriceVisible = false;
            PriceOffsetVisible = true;

            if (value == PlaceOrderPriceType.AppointPrice)
            {
                PoPriceVisible = true;
                PriceOffsetVisible = false;
            }
            if (value == PlaceOrderPriceType.MarketPrice)
            {
                PriceOffsetVisible = false;
            }
        }

        /// <summary>
        /// Sets the trigger offset visibility from the open price type: shown unless the type is
        /// AppointPrice or MarketPrice.
        /// </summary>
        private void IsShowCoverPriceOffset(PlaceOrderPriceType value)
        {
            TriggerPriceOffsetVisible = true;

            if (value == PlaceOrderPriceType.AppointPrice)
            {
                PoPriceVisible = true;
                TriggerPriceOffsetVisible = false;
            }
            if (value == PlaceOrderPriceType.MarketPrice)
            { 
                TriggerPriceOffsetVisible = false;
            }
        }

        /// <summary>
        /// The trigger pane adjusts per account and hides the account position list; every other
        /// pane adjusts by code and shows it. Changing AdjustPositionType raises PropertyChanged on
        /// the parameters, so the preview is rebuilt before the rule, permission and account
        /// refresh below.
        /// </summary>
        protected override void SetPlaceOrderPane()
        {
            if (PlaceOrderPaneIndex == PlaceOrderPane.Trigger)
            {
                AdjustPositionParams.AdjustPositionType = AdjustPositionType.PerAccount;
                ((IBasePlaceOrderCommonView)placeOrderView)?.ShowAccPositionList(false);
            }
            else
            {
                AdjustPositionParams.AdjustPositionType = AdjustPositionType.CodeIdType;
                ((IBasePlaceOrderCommonView)placeOrderView)?.ShowAccPositionList(true);
            }

            this.ResetEnablePlaceOrderRuleSetting();
            this.ResetOrderPanePermission();
            this.SetSelectedTradeAccount();
        }

        /// <summary>
        /// The rule value is editable only for user-defined volume, fixed amount and market value,
        /// and never in the account-position pane.
        /// </summary>
        protected virtual void ResetEnablePlaceOrderRuleSetting()
        {
            EnablePlaceOrderRuleSetting = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume || SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedAmount || SelectedPlaceOrderRuleType == ETraderVolumeRule.MarketValue;

            EnablePlaceOrderRuleSetting = EnablePlaceOrderRuleSetting && PlaceOrderPaneIndex != PlaceOrderPane.AccPosition;
        }

        /// <summary>
        /// Checks every account again against the privilege this pane needs, passing a copy of the
        /// list.
        /// </summary>
        protected override void ResetOrderPanePermission()
        {
            var nativePrivilegeType = this.GetNativePrivilegeType();
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), nativePrivilegeType);
        }

        /// <summary>
        /// An account without the pane's privilege is disabled and also unchecked, so it cannot
        /// stay selected.
        /// </summary>
        protected override void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            var nativePrivilegeType = this.GetNativePrivilegeType();
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, nativePrivilegeType);
            if (!tradeAcc.IsEnabled)
            {
                tradeAcc.IsChecked = false;
            }
        }

        /// <summary>
        /// Base handling runs first on the calling thread. The rest is queued on the UI thread and
        /// skipped when the control cannot accept work. Account messages replace the selected
        /// accounts. Code messages are followed only while linkage is unlocked. A code of the other
        /// kind goes to CodeCategoryChanged, and a mode-order multi-selection ignores codes outside
        /// it. Any other code is applied through SetCPEntity without sending it back out.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            base.ReceiveGangedMsg(gangedMsg);

            if (control == null ||
                !control.IsHandleCreated ||
                control.IsDisposed)
                return;

            control.BeginInvoke(new Action(() =>
            {
                switch (gangedMsg.GangedType)
                {
                    case GangedType.TradeAccount:
                        {
                            SetTradeAccounts(gangedMsg.TradeAccounts);
                            return;
                        }
                    case GangedType.CodeID:
                        {
                            if (UnlockContractProperty)
                            {
                                // Expired contracts are dropped without switching.
                                if (gangedMsg.ContractCodeId.IsExpiredContract())
                                {
                                    return;
                                }

                                if ((IsStock && !gangedMsg.ContractCodeId.IsStockContract())
                                    || (!IsStock && gangedMsg.ContractCodeId.IsStockContract()))
                                {
                                    if (CodeCategoryChanged != null)
                                    {
                                        CodeCategoryChanged(gangedMsg.ContractCodeId);
                                    }
                                }
                                else if (IsModeOrder && FutureCodeIDList.Count > 1 && !FutureCodeIDList.Contains(gangedMsg.ContractCodeId))
                                {
                                    return;
                                }
                                else
                                {
                                    // A null lookup result reaches SetCPEntity's filter, which
                                    // leaves the entity cleared and the contract unchanged.
                                    var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id);

                                    SetCPEntity(contractProperty, false);
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// Virtual hook that loads everything tied to a contract; a null or empty code does
        /// nothing. Otherwise it loads the contract property and tick, can send the code to linked
        /// views and sets the normal entity's code. It then resets appointed prices, reprices
        /// market-driven prices and rebuilds the preview. Last it refreshes the account rows,
        /// filtered by code outside mode order.
        /// </summary>
        protected virtual void SetContractCode(NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
        {
            if (string.IsNullOrEmpty(codeId.code))
                return;

            // This assignment runs SetCPEntity. When reached from SetCodeId, currentCodeId already
            // equals this code, so SetCPEntity stops at its ID check instead of switching again.
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id);
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();

            if (sendgangedmsg)
            {
                SendCodeId(codeId);
            }

            // Only the normal entity receives the code here. The trigger entity copies it in
            // CalcTriggerPlaceOrder, and mode orders set it on each clone.
            poEntity.CodeId = codeId;

            ResetPoEntityPrice();
            UpdatePlaceOrderWhenMarketDataChanged();
            GetPoTradeAccInfoCmdExeucte();
            // Mode orders cover several codes, so their rows are matched against all positions.
            // Other panes match positions of this code only, then copy the computed quantities
            // onto the rows.
            if (IsModeOrder)
            {
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            }
            else
            {
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, codeId, positionSizeList);
                TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            }

            CheckResetTradeAccPostionList();

            IsRefresh = true;
        }

        /// <summary>
        /// Uses the last trade price, or 0 when no tick is loaded. Only entities in AppointPrice
        /// mode are repriced. Each is replaced by the clone from SetPoEntityPrice, whose price is
        /// rounded to the contract's price exponent, and the bound price property follows.
        /// </summary>
        private void ResetPoEntityPrice()
        {
            var last = 0.0;
            if (CurrentTickEntity != null)
            {
                last = CurrentTickEntity.Last;
            }

            // In common mode the configured global offset goes into both entities.
            // IsCommonPlaceOrder likewise makes the rule builders and every Calc*PlaceOrder method
            // take offsets and labels from the global PlaceOrderSettings instead of from the
            // entities.
            if (IsCommonPlaceOrder)
            {
                poEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.Offset;
                triggerPoEntity.Offset = poEntity.Offset;
            }

            if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
            {
                PoEntity = SetPoEntityPrice(poEntity, last);
            }

            if (SelectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.AppointPrice)
            {
                TriggerPoEntity = SetPoEntityPrice(triggerPoEntity, last);
            }
        }

        /// <summary>
        /// Stores the current rule type as the previous one for later conversions. It also takes a
        /// snapshot of all positions before settings and accounts load, because both steps can
        /// build previews that read positionSizeList.
        /// </summary>
        protected virtual void InitLoadData()
        {
            LastSelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
            positionSizeList = DataManager.Instance.DataCenter.PsData.GetPositionList();

            LoadSettings();
            LoadInitData();
        }

        /// <summary>
        /// Each assignment goes through the property setters, so the price type, rule type, rule
        /// value and IsMinOne all run their side effects here. The rule type and value come from
        /// the fixed rule when the number type is RuleNumber, otherwise from the last used rule.
        /// The trigger price type always starts as AppointPrice and the open price type as
        /// OpponentPrice.
        /// </summary>
        private void LoadSettings()
        {
            IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;
            SelectedPlaceOrderPriceType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderPriceType;

            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber)
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType;
                SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleValue;
            }
            else
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType;
                SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue;
            }

            // The value equals the stored setting, so nothing is saved, but the setter still
            // rebuilds the preview.
            IsMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;

            SelectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.AppointPrice;

            OpenPlaceOrderPriceType = PlaceOrderPriceType.OpponentPrice;

            RefreshVolume();
        }

        /// <summary>
        /// For stocks the volume starts at BaseShares. Accounts are loaded and bound before the
        /// position rows are built from them. RefreshVolume runs last because it reads those rows.
        /// </summary>
        private void LoadInitData()
        {
            if (IsStock)
            {
                SelectedPlaceOrderRuleValue = BaseShares;
            }
            LoadTradeAccData();
            BindTradeAccounts();
            SetTradeAccPositionList();
            RefreshVolume();
        }

        /// <summary>
        /// Accounts are sorted by TradeId and cloned, so checking or disabling them in this view
        /// does not change the shared account data. A stock model lists only stock accounts, and
        /// any other model only non-stock accounts.
        /// </summary>
        private void LoadTradeAccData()
        {
            var allTradeAccList = new ObservableCollection<TradeAccountEntity>(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy(item => item.TradeId).ToList());

            TradeAccList.Clear();

            if (IsStock)
            {
                foreach (var item in allTradeAccList)
                {
                    if (item.IsStockAccount)
                    {
                        var entity = (TradeAccountEntity)item.Clone();
                        TradeAccList.Add(entity);
                    }
                }
            }
            else
            {
                foreach (var item in allTradeAccList)
                {
                    if (!item.IsStockAccount)
                    {
                        var entity = (TradeAccountEntity)item.Clone();
                        TradeAccList.Add(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stock or futures code list for this model. When that list is null or empty,
        /// the current code is used as the single entry, if there is one. For an existing empty
        /// list the code is added to that list, so later calls return it directly. A null list gets
        /// a new list that is not stored.
        /// </summary>
        public IList<NativeCodeID> GetCodeIDs()
        {
            IList<NativeCodeID> arr = IsStock ? StockCodeIDList : FutureCodeIDList;
            if (arr == null || arr.Count == 0)
            {
                if (arr == null)
                {
                    arr = new List<NativeCodeID>();
                }

                if (!string.IsNullOrEmpty(CurrentCodeId.code))
                {
                    arr.Add(CurrentCodeId);
                }
            }
            return arr;
        }

        /// <summary>
        /// Stock accounts are refused, whatever the model's goods type.
        /// </summary>
        protected override bool CanAddTradeAccount(TradeAccountEntity accountEntity)
        {
            return !accountEntity.IsStockAccount;
        }

        /// <summary>
        /// Builds the account position rows. An InitPositionSizeList defines the rows directly when
        /// present. Otherwise rows are built from the accounts, code IDs and position snapshot,
        /// with the last flag true only for a user-defined volume in cover mode. Positions are then
        /// matched, against all codes in mode order and the current code elsewhere. The preview is
        /// rebuilt, quantities are copied, and finally CheckResetTradeAccPostionList overrides
        /// them.
        /// </summary>
        protected override void SetTradeAccPositionList(bool isCustomRecal = false)
        {
            if (InitPositionSizeList != null)
            {
                DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, InitPositionSizeList);
            }
            else
            {
                var arr = GetCodeIDs();

                DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(
                       ref tradeAccPostionList,
                       TradeAccList,
                       arr,
                       positionSizeList,
                       SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume && IsCoverMode);
            }

            if (IsModeOrder)
            {
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            }
            else
            {
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, CurrentCodeId, positionSizeList);
            }

            GetPoTradeAccInfoCmdExeucte();

            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);

            CheckResetTradeAccPostionList();
        }

        /// <summary>
        /// Sets each row's quantity and multiple. An entry in InitVolumnList for the same account
        /// and goods comes first. Otherwise the position flag picks the available long, the
        /// available short or the smaller of the two. Otherwise the row keeps its quantity.
        /// </summary>
        private void CheckResetTradeAccPostionList()
        {
            var bl = false;
            foreach (var tradeAccPostionEntity in TradeAccPostionList)
            {
                bl = false;
                // Matches on both account and goods. A null InitVolumnList means there are no
                // overrides.
                var volumn = InitVolumnList?.FirstOrDefault(c => c.AccountId.Equals(tradeAccPostionEntity.TradeAcc) && c.Goods.Equals(tradeAccPostionEntity.CodeId));
                if (volumn != null)
                {
                    tradeAccPostionEntity.Quantity = volumn.Volume;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Long)
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.LongAvailablePosition;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Short)
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.ShortAvailablePosition;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Min)
                {
                    tradeAccPostionEntity.Quantity = Math.Min(tradeAccPostionEntity.LongAvailablePosition, tradeAccPostionEntity.ShortAvailablePosition);
                }
                else
                {
                    bl = true;
                }
                // The multiple is the account's user multiple when the rule setting or the
                // per-account multiple option is on, and 1 otherwise. ?? binds before ?:, so a
                // null AdjustPositionParams counts as false and gives a multiple of 1.
                tradeAccPostionEntity.MultipleValue = UsePlaceOrderRuleSetting ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPostionEntity.TradeAcc) : (AdjustPositionParams?.EnableTradeAccMultiple ?? false ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPostionEntity.TradeAcc) : 1);
                // Only quantities set in this loop are scaled. Example: long available 7 with a
                // multiple of 0.5 passes 3.5 to RegularLots, which rounds it according to
                // IsMinOne.
                if (!bl && UsePlaceOrderRuleSetting)
                {
                    tradeAccPostionEntity.Quantity = (long)TradeHelper.RegularLots(tradeAccPostionEntity.Quantity * tradeAccPostionEntity.MultipleValue, IsMinOne);
                }
            }
        }

        /// <summary>
        /// Checks or unchecks every row.
        /// </summary>
        public override void CheckAllTradeAccOrder(bool isCheckedAll)
        {
            foreach (var tradeAccPosition in TradeAccPostionList)
            {
                tradeAccPosition.IsChecked = isCheckedAll;
            }
        }

        /// <summary>
        /// Leaves exactly the matching row checked, or no row when none equals the argument.
        /// </summary>
        public override void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        {
            foreach (var item in TradeAccPostionList)
            {
                item.IsChecked = item.Equals(tradeAccPosition);
            }
        }

        /// <summary>
        /// Empties the selection and unchecks every account before the base selection is refreshed.
        /// </summary>
        protected void ClearSelectedTradeAccount()
        {
            SelectedTradeAccounts.Clear();
            foreach (var item in TradeAccList)
            {
                item.IsChecked = false;
            }
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// Moves the entity's detail price one PriceTick up or down and passes it to
        /// SetPoEntityPrice. That method rounds it and updates the bound price property when poe is
        /// one of the two held entities.
        /// </summary>
        private void UpDownOrderPrice(bool isIncrease, ref PlaceOrderEntity poe)
        {
            var orderPrice = poe.PO.detail.price;
            if (isIncrease)
            {
                orderPrice += CurrentCPEntity.PriceTick;
            }
            else
            {
                orderPrice -= CurrentCPEntity.PriceTick;
            }

            SetPoEntityPrice(poe, orderPrice);
        }

        /// <summary>
        /// Returns a clone whose detail price is the rounded price, and callers assign the clone
        /// back to keep it. When the original is the held normal or trigger entity, PoEntityPrice
        /// or TriggerPoEntityPrice is updated too. Rounding to NPriceExponent is skipped when no
        /// contract code is loaded.
        /// </summary>
        protected PlaceOrderEntity SetPoEntityPrice(PlaceOrderEntity poe, double orderPrice)
        {
            // The clone is taken before the four display prices below are written, so those writes
            // reach the original entity and not the returned copy.
            var newPoe = poe.Clone() as PlaceOrderEntity;
            if (!string.IsNullOrEmpty(CurrentCPEntity.Code))
            {
                orderPrice = TickDeepLevelEntity.GetRound(orderPrice, currentCPEntity.NPriceExponent);
            }
            newPoe.PO.detail.price = orderPrice;
            if (poe == poEntity)
            {
                PoEntityPrice = orderPrice;
            }
            else if (poe == triggerPoEntity)
            {
                TriggerPoEntityPrice = string.Format("{0}", orderPrice);
            }
            poe.PlaceOrderDisplayPrice.BuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.SellPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerBuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerSellPrice = orderPrice;
            return newPoe;
        }

        /// <summary>
        /// Returns true when the check fails. Only enabling is checked: each selected account needs
        /// the algorithm-trade privilege, and the accounts without it are listed in one error
        /// message.
        /// </summary>
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            if (enableTemplate)
            {
                var errorList = new List<string>();
                foreach (var item in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(item, NativePrivilegeType.PTA_ALGOTRADE | NativePrivilegeType.PTA_ALGOTRADE | NativePrivilegeType.PTA_ALGOTRADE))
                    {
                        errorList.Add(item.tradeId);
                    }
                }
                if (errorList.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"启用算法交易失败, 以下帐户没有权限: {string.Join(";", errorList)}");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The algorithm permission check returns false at once. The remaining checks all run, and
        /// each shows its own message. They are the base checks, a zero volume for trade-enabled
        /// single-data patterns with a user-defined volume (unless IsMinOne is set), and an
        /// algorithm template that fails validation when templates are enabled. Enabling templates
        /// also forces EnableAlgo on.
        /// </summary>
        protected override bool ValidatePlaceOrder()
        {
            if (CheckTradeAccountRight(EnableTemplate))
            {
                return false;
            }

            var isValid = base.ValidatePlaceOrder();

            if (SelectPattern != null && SelectPattern.EnableTrade)
            {
                if (!IsMinOne && currentPlaceOrderRule.type == ETraderVolumeRule.UserDefVolume && currentPlaceOrderRule.value <= 0 && SelectPattern != null && SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    isValid = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"{"下单数量不能为0手"}");
                }

                if (!IsMinOne && currentPlaceOrderRule.type == ETraderVolumeRule.UserDefVolume && SelectPattern != null && SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE && SelectedPlaceOrderRuleValue <= 0)
                {
                    isValid = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"{"下单数量不能为0手"}");
                }
            }

            if (EnableTemplate)
            {
                if (m_AlgoSetting != null)
                {
                    m_AlgoSetting.EnableAlgo = true;
                }

                if (!CAlgorithmTradeHelper.Instance.ValidatingSendOrderAlgoTemplate(m_AlgoSetting.Template))
                {
                    isValid = false;
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请设置品种的算法交易模板");
                }
            }
            return isValid;
        }

        /// <summary>
        /// Rejects a null or empty list, and a list in which no order has a positive quantity; one
        /// positive row is enough.
        /// </summary>
        protected bool ValidatePlaceOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"下单失败: {"没有下单数据"}");
                return false;
            }
            if (poList.Where(item => item.quantity > 0).Count() == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"下单失败: {"下单数量为0"}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the execution rule sent with normal orders. In common mode the opponent, last and
        /// resting types carry NormOffset, and an appointed price moves by AppointPriceOffset
        /// ticks: price 100, offset 2 and tick 0.5 give 101. Otherwise the offset comes from
        /// PoEntity.Offset and an appointed price is sent as it is. Types not listed keep the type
        /// a new ImplementRule starts with; in common mode this includes MarketPrice.
        /// </summary>
        protected virtual ImplementRule GetOpenImplementRule()
        {
            var result = new ImplementRule()
            {
                value = 0,
                offset = 0
            };

            if (IsCommonPlaceOrder)
            {
                result.value = 0;
                result.offset = 0;

                switch (SelectedPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.OpponentPrice:
                        result.type = ImplementRuleType.OpponentPrice;
                        result.offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        result.type = ImplementRuleType.LastPrice;
                        result.offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        result.type = ImplementRuleType.RestingOrderPrice;
                        result.offset = NormOffset;
                        break;
                    case PlaceOrderPriceType.AppointPrice:
                        result.type = ImplementRuleType.AppointPrice;
                        result.value = PoEntityPrice + SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AppointPriceOffset * CurrentCPEntity.PriceTick;
                        result.offset = 0;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                result.offset = PoEntity.Offset;
                result.value = 0;
                switch (SelectedPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.AppointPrice:
                        result.type = ImplementRuleType.AppointPrice;
                        result.value = PoEntityPrice;
                        result.offset = 0;
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        result.type = ImplementRuleType.MarketPrice;
                        result.offset = 0;
                        break;
                    case PlaceOrderPriceType.OpponentPrice:
                        result.type = ImplementRuleType.OpponentPrice;
                        break;
                    case PlaceOrderPriceType.LastPrice:
                        result.type = ImplementRuleType.LastPrice;
                        break;
                    case PlaceOrderPriceType.RestingPrice:
                        result.type = ImplementRuleType.RestingOrderPrice;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the shared TiggerOpenImplementRule. In common mode the configured open-trigger
        /// price type chooses market with no offset, or opponent with OpenTiggerOffset. Otherwise
        /// OpenPlaceOrderPriceType chooses the type, with TriggerPoEntity.Offset as the offset. An
        /// appointed price uses the trigger price text, with 0 for empty text and no offset.
        /// Unlisted types fall back to opponent price.
        /// </summary>
        protected virtual void SetTiggerOpenImplementRule()
        {
            TiggerOpenImplementRule.value = 0;

            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                }
                return;
            }

            TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
            switch (OpenPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                    if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                    {
                        TiggerOpenImplementRule.value = 0;
                    }
                    else
                    {
                        // Text that is not a number maps to 0, as it does for the order price in the
                        // TriggerPoEntityPrice setter.
                        double.TryParse(TriggerPoEntityPrice, out TiggerOpenImplementRule.value);
                    }

                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.RestingOrderPrice;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                default:
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    break;
            }
        }

        /// <summary>
        /// Works like the open rule but fills TiggerCoverImplementRule, with CoverTiggerOffset as
        /// the offset in common mode. Unlisted types keep the type from the previous call.
        /// </summary>
        protected virtual void SetTiggerCoverImplementRule()
        {
            TiggerCoverImplementRule.value = 0;
            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    TiggerCoverImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerCoverImplementRule.offset = 0;
                }
                else
                {
                    TiggerCoverImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerCoverImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                }
                return;
            }

            TiggerCoverImplementRule.offset = TriggerPoEntity.Offset;
            switch (OpenPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    TiggerCoverImplementRule.type = ImplementRuleType.AppointPrice;
                    if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                    {
                        TiggerCoverImplementRule.value = 0;
                    }
                    else
                    {
                        double.TryParse(TriggerPoEntityPrice, out TiggerCoverImplementRule.value);
                    }

                    TiggerCoverImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    TiggerCoverImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerCoverImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    TiggerCoverImplementRule.type = ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    TiggerCoverImplementRule.type = ImplementRuleType.RestingOrderPrice;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    TiggerCoverImplementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the adjust-position rule into TiggerOpenImplementRule, using the adjust price
        /// type and AdjustOffset in common mode. It therefore replaces whatever
        /// SetTiggerOpenImplementRule left there, and PlaceAdjustOrder calls it just before
        /// sending. Unlisted types keep the previous type.
        /// </summary>
        protected void SetAdjustOpenImplementRule()
        {
            TiggerOpenImplementRule.value = 0;

            if (IsCommonPlaceOrder)
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustOffset;
                }
                return;
            }

            TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
            switch (OpenPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.AppointPrice;
                    if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                    {
                        TiggerOpenImplementRule.value = 0;
                    }
                    else
                    {
                        double.TryParse(TriggerPoEntityPrice, out TiggerOpenImplementRule.value);
                    }
                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.MarketPrice;
                    TiggerOpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.RestingOrderPrice;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    TiggerOpenImplementRule.type = ImplementRuleType.OpponentPrice;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies only the code and the aim type. CalcTriggerPlaceOrder sets direction, rule and
        /// time after this call.
        /// </summary>
        protected void CopyToTriggerPOEntity(PlaceOrderEntity poe, PlaceOrderEntity triggerPoe)
        {
            triggerPoe.CodeId = poe.CodeId;
            triggerPoe.PO.detail.aimType = poe.PO.detail.aimType;
        }

        /// <summary>
        /// Applies the offsets on top of the current display prices of both held entities.
        /// </summary>
        protected void CalcOffsetPrice()
        {
            CalcOffsetPrice(ref poEntity, CurrentCPEntity, true);
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, true);
        }

        /// <summary>
        /// Spreads the entity's display prices by Offset ticks, with buy going up and sell going
        /// down. With useDisplayPrice, the offset is added to the display prices already there, so
        /// SetGangedPlaceOrderPrice or SetPoEntityPrice should have just set them; otherwise both
        /// start from the detail price. Example: Offset 2 and tick 5 turn buy 3500 and sell 3495
        /// into 3510 and 3485. A null entity or contract does nothing.
        /// </summary>
        protected void CalcOffsetPrice(ref PlaceOrderEntity poe, ContractPropertyEntity cpe, bool useDisplayPrice = false)
        {
            if (poe == null || cpe == null)
                return;

            var valueByTick = poe.Offset * cpe.PriceTick;

            var buyPrice = 0.0;
            var sellPrice = 0.0;

            if (useDisplayPrice)
            {
                buyPrice = poe.PlaceOrderDisplayPrice.BuyPrice;
                sellPrice = poe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                buyPrice = sellPrice = poe.PO.detail.price;
            }

            poe.PlaceOrderDisplayPrice.BuyPrice = buyPrice + valueByTick;
            poe.PlaceOrderDisplayPrice.SellPrice = sellPrice - valueByTick;
        }

        /// <summary>
        /// Works in two steps. The trigger prices are the base prices spread by TriggerOffset
        /// ticks, and the order prices are the trigger prices spread by Offset ticks. Example:
        /// price 50, tick 1, TriggerOffset 2 and Offset 1 give trigger buy 52 and sell 48, then
        /// order buy 53 and sell 47.
        /// </summary>
        protected virtual void CalcTriggerOffsetPrice(ref PlaceOrderEntity triggerPoe, ContractPropertyEntity cpe, bool useDisplayPrice = false)
        {
            if (triggerPoe == null || cpe == null)
                return;

            var triggerBuyPrice = 0.0;
            var triggerSellPrice = 0.0;

            if (useDisplayPrice)
            {
                triggerBuyPrice = triggerPoe.PlaceOrderDisplayPrice.BuyPrice;
                triggerSellPrice = triggerPoe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                triggerBuyPrice = triggerSellPrice = triggerPoe.PO.detail.price;
            }

            var valueByTick = triggerPoe.TriggerOffset * cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice = triggerBuyPrice + valueByTick;
            triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice = triggerSellPrice - valueByTick;

            valueByTick = triggerPoe.Offset * cpe.PriceTick;
            triggerPoe.PlaceOrderDisplayPrice.BuyPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerBuyPrice + valueByTick;
            triggerPoe.PlaceOrderDisplayPrice.SellPrice = triggerPoe.PlaceOrderDisplayPrice.TriggerSellPrice - valueByTick;
        }

        /// <summary>
        /// With ReduceOffsetType on, the reduce offset is capped at 100 and a larger value is
        /// clamped, so 150 becomes 100. Otherwise the cap is int.MaxValue.
        /// </summary>
        protected void SetOffsetMax(AdjustPositionPara adjustPosition)
        {
            if (AdjustPositionParams.ReduceOffsetType)
            {
                AdjustPositionParams.OffsetMax = 100;
                if (AdjustPositionParams.ReduceOffset > AdjustPositionParams.OffsetMax)
                {
                    AdjustPositionParams.ReduceOffset = AdjustPositionParams.OffsetMax;
                }
            }
            else
            {
                AdjustPositionParams.OffsetMax = int.MaxValue;
            }
        }

        /// <summary>
        /// Every mode except Offset needs a non-negative trigger offset and clamps a negative one
        /// to 0. Offset mode removes the lower bound.
        /// </summary>
        protected void SetTiggerMin()
        {
            if (SelectedTiggerLastPriceType != TiggerLastPriceType.Offset)
            {
                TiggerOffsetMin = 0;
                if (TriggerPoEntity.TriggerOffset < TiggerOffsetMin)
                {
                    TriggerPoEntity.TriggerOffset = TiggerOffsetMin;
                }
            }
            else
            {
                TiggerOffsetMin = int.MinValue;
            }
        }

        /// <summary>
        /// TradeHelper splits the entity's detail into one PlaceOrder per account, using the
        /// current rule, the multiple setting and IsMinOne.
        /// </summary>
        protected List<PlaceOrder> MultiOrderCal(PlaceOrderEntity poe)
        {
            List<NativeTradeAccountID> arrTradeId;
            // With templates enabled outside the mode pane, accounts without algorithm-trade
            // permission are left out here rather than failing. The mode pane and non-template
            // orders use all selected accounts.
            if (EnableTemplate)
            {
                if (PlaceOrderPaneIndex == PlaceOrderPane.Mode)
                {
                    arrTradeId = SelectedTradeAccounts.ToList();
                }
                else
                {
                    arrTradeId = new List<NativeTradeAccountID>();
                    foreach (var item in SelectedTradeAccounts)
                    {
                        if (TradeHelper.GetTradeAccPermissionStatus(item, NativePrivilegeType.PTA_ALGOTRADE | NativePrivilegeType.PTA_ALGOTRADE | NativePrivilegeType.PTA_ALGOTRADE))
                        {
                            arrTradeId.Add(item);
                        }
                    }
                }
            }
            else
            {
                arrTradeId = SelectedTradeAccounts.ToList();
            }

            return TradeHelper.MultiOrderCal(arrTradeId, poe.PO.detail, TransPlaceOrderRule(currentPlaceOrderRule), UsePlaceOrderRuleSetting, IsMinOne);
        }

        /// <summary>
        /// Builds the normal orders for the preview and for sending. The direction text is parsed
        /// into PoEntity, and text that does not parse leaves default(Direct). The rule and time
        /// are stamped and the per-account orders computed. RspPlaceOrderList is rebuilt with one
        /// display entity per order, carrying the price label, offset, instruction type and mapped
        /// order price type.
        /// </summary>
        protected List<PlaceOrder> CalcPlaceOrder(string direct)
        {
            Direct result;
            Enum.TryParse(direct, out result);
            PoEntity.Direct = result;

            PoEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
            // The time stamp is the local clock, converted by ClientUtils.DateTimeToLongDate.
            PoEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);

            var lsPo = MultiOrderCal(PoEntity);

            RspPlaceOrderList.Clear();

            foreach (PlaceOrder placeOrder in lsPo)
            {
                if (IsStock && placeOrder.detail.direct == Direct.Buy)
                {
                    // Only stock buys are rounded to the lot sizes; sells keep the computed
                    // quantity.
                    placeOrder.quantity = TradeHelper.RoundQuantity(placeOrder.quantity, BaseShares, this.IncrementalShares);
                }

                // Each order gets its own new client flag, so rebuilding the preview always
                // produces new flags.
                placeOrder.clientOrderFlag = Guid.NewGuid().ToString();
                PlaceOrderEntity poEntity = new PlaceOrderEntity(placeOrder);
                poEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poEntity.Offset = 0;
                // Default label from the price type; the switches below replace it for the listed
                // types.
                poEntity.ShowPlacePrice = BriviVik.Common.CommonHelper.GetPriceTypeString(SelectedPlaceOrderPriceType);
                if (IsCommonPlaceOrder)
                {
                    switch (SelectedPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.OpponentPrice:
                            poEntity.ShowPlacePrice = "对手价";
                            poEntity.Offset = NormOffset;
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            poEntity.ShowPlacePrice = "最新价";
                            poEntity.Offset = NormOffset;
                            break;
                        case PlaceOrderPriceType.RestingPrice:
                            poEntity.ShowPlacePrice = "挂单价";
                            poEntity.Offset = NormOffset;
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poEntity.ShowPlacePrice = "市价";
                            poEntity.Offset = 0;
                            break;
                        case PlaceOrderPriceType.AppointPrice:
                            // Shows the price actually sent: PoEntityPrice plus AppointPriceOffset
                            // ticks, the same value GetOpenImplementRule uses.
                            poEntity.ShowPlacePrice = (PoEntityPrice + SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AppointPriceOffset * CurrentCPEntity.PriceTick).ToString();
                            poEntity.Offset = 0;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (SelectedPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.OpponentPrice:
                            poEntity.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            poEntity.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.RestingPrice:
                            poEntity.ShowPlacePrice = "挂单价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poEntity.ShowPlacePrice = "市价";
                            poEntity.Offset = 0;
                            break;
                        case PlaceOrderPriceType.AppointPrice:
                            poEntity.ShowPlacePrice = PoEntityPrice.ToString();
                            poEntity.Offset = 0;
                            break;
                        default:
                            break;
                    }
                }

                placeOrder.detail.instructionType = InstructionType;

                poEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                poEntity.PO.detail.orderPriceType = GetOrderPriceType(SelectedPlaceOrderPriceType);

                RspPlaceOrderList.Add(poEntity);
            }

            return lsPo;
        }

        /// <summary>
        /// Maps the UI price type to the exchange order type. Market and the four futures level
        /// types have their own values. Every other type, including appointed, last, opponent and
        /// resting price, becomes a limit order.
        /// </summary>
        protected OrderPriceType GetOrderPriceType(PlaceOrderPriceType placeOrderPriceType)
        {
            var orderPriceType = OrderPriceType.OT_FUTR_MARKET;
            if (placeOrderPriceType == PlaceOrderPriceType.MarketPrice)
            {
                orderPriceType = OrderPriceType.OT_FUTR_MARKET;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToCancel)
            {
                orderPriceType = OrderPriceType.OT_FUTR_ONELEVEL_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel)
            {
                orderPriceType = OrderPriceType.OT_FUTR_FIVELEVEL_TO_CANCEL;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToLimit)
            {
                orderPriceType = OrderPriceType.OT_FUTR_FIVELEVEL_TO_LIMIT;
            }
            else if (placeOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToLimit)
            {
                orderPriceType = OrderPriceType.OT_FUTR_ONELEVEL_TO_LIMIT;
            }
            else
            {
                orderPriceType = OrderPriceType.OT_LIMIT;
            }

            return orderPriceType;
        }

        /// <summary>
        /// Builds trigger orders. The code and aim type are copied from the normal entity, then
        /// direction, rule and time are set and orders are computed per account. Each row gets a
        /// price label and offset, from the common settings or from OpenPlaceOrderPriceType. Each
        /// row also gets a trigger label and offset from SelectedPlaceOrderPriceTypeTrigger, unless
        /// the wizard flag replaces them.
        /// </summary>
        protected List<PlaceOrder> CalcTriggerPlaceOrder(string direct)
        {
            Direct result;
            Enum.TryParse(direct, out result);
            CopyToTriggerPOEntity(PoEntity, TriggerPoEntity);
            TriggerPoEntity.Direct = result;

            TriggerPoEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
            TriggerPoEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);

            var lsPo = MultiOrderCal(TriggerPoEntity);

            RspPlaceOrderList.Clear();
            foreach (PlaceOrder placeOrder in lsPo)
            {
                if (IsStock && placeOrder.detail.direct == Direct.Buy)
                {
                    placeOrder.quantity = TradeHelper.RoundQuantity(placeOrder.quantity, BaseShares, this.IncrementalShares);
                }

                placeOrder.clientOrderFlag = Guid.NewGuid().ToString();
                // A market open type forces a market order type, whatever the trigger entity's own
                // type is.
                if (OpenPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                {
                    placeOrder.detail.orderPriceType = OrderPriceType.OT_FUTR_MARKET;
                }

                PlaceOrderEntity poEntity = new PlaceOrderEntity(placeOrder);
                // Rows show the trigger entity's current display prices.
                poEntity.PlaceOrderDisplayPrice = TriggerPoEntity.PlaceOrderDisplayPrice;
                poEntity.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));

                if (IsCommonPlaceOrder)
                {
                    if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                    {
                        poEntity.ShowPlacePrice = "市价";
                        poEntity.Offset = 0;
                    }
                    else
                    {
                        poEntity.ShowPlacePrice = "对手价";
                        // Open and cover rows use the open-trigger offset; all other position
                        // types use the cover-trigger offset.
                        if (poEntity.PsType == PositionType.Open || poEntity.PsType == PositionType.Cover)
                        {
                            poEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                        }
                        else
                        {
                            poEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                        }
                    }
                }
                else
                {
                    poEntity.Offset = TriggerPoEntity.Offset;

                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.OpponentPrice:
                            poEntity.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            poEntity.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poEntity.ShowPlacePrice = "市价";
                            poEntity.Offset = 0;
                            break;
                        case PlaceOrderPriceType.HighPrice:
                            poEntity.ShowPlacePrice = "最高价";
                            break;
                        case PlaceOrderPriceType.LowPrice:
                            poEntity.ShowPlacePrice = "最低价";
                            break;
                        case PlaceOrderPriceType.AppointPrice:
                            poEntity.ShowPlacePrice = TriggerPoEntityPrice;
                            poEntity.Offset = 0;
                            break;
                        default:
                            break;
                    }
                }

                // When PlaceOrderWizardFlag is set, every row gets the dynamic-condition label and
                // a trigger offset of 0. The trigger settings below are then ignored.
                if (PlaceOrderWizardFlag)
                {
                    poEntity.ShowTriggerPrice = "动态条件单";
                    poEntity.TriggerOffset = 0;
                }
                else
                {
                    poEntity.TriggerOffset = TriggerPoEntity.TriggerOffset;

                    switch (SelectedPlaceOrderPriceTypeTrigger)
                    {
                        case PlaceOrderPriceType.AppointPrice:
                            if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                            {
                                poEntity.ShowTriggerPrice = 0.ToString();
                            }
                            else
                            {
                                poEntity.ShowTriggerPrice = TriggerPoEntityPrice;
                            }
                            poEntity.TriggerOffset = 0;
                            break;
                        case PlaceOrderPriceType.LastPrice:
                            poEntity.ShowTriggerPrice = "最新价";
                            // Reduce stores the offset negated, so TriggerOffset 3 becomes -3; Add
                            // and Offset keep 3.
                            poEntity.TriggerOffset = SelectedTiggerLastPriceType == TiggerLastPriceType.Reduce ? -TriggerPoEntity.TriggerOffset : TriggerPoEntity.TriggerOffset;
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poEntity.ShowTriggerPrice = "市价";
                            poEntity.TriggerOffset = 0;
                            break;
                        default:
                            break;
                    }
                }
                poEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(poEntity);
            }
            return lsPo;
        }

        /// <summary>
        /// Builds adjust-position orders. The risk target is clamped first. TradeHelper.GetPoList
        /// then derives the orders from the position snapshot, the adjust parameters, the selected
        /// accounts and the current code. No client flag is assigned here. Labels and offsets come
        /// from the adjust settings in common mode, or from OpenPlaceOrderPriceType otherwise.
        /// </summary>
        private List<PlaceOrder> CalcAdjustPositionPlaceOrder()
        {
            SetRiskOffsetMax(AdjustPositionParams);
            var lsPo = TradeHelper.GetPoList(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, CurrentCodeId);

            RspPlaceOrderList.Clear();
            foreach (PlaceOrder placeOrder in lsPo)
            {
                placeOrder.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                PlaceOrderEntity poEntity = new PlaceOrderEntity(placeOrder);
                if (IsCommonPlaceOrder)
                {
                    if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
                    {
                        poEntity.ShowPlacePrice = "市价";
                        poEntity.Offset = 0;
                    }
                    else
                    {
                        poEntity.ShowPlacePrice = "对手价";
                        poEntity.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustOffset;
                    }
                }
                else
                {
                    poEntity.Offset = TriggerPoEntity.Offset;
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.LastPrice:
                            poEntity.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.OpponentPrice:
                            poEntity.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poEntity.ShowPlacePrice = "市价";
                            poEntity.Offset = 0;
                            break;
                        default:
                            break;
                    }
                }
                poEntity.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(poEntity);
            }
            return lsPo;
        }

        /// <summary>
        /// True when a checked row has both this code and this account.
        /// </summary>
        private bool CheckModeTradeAccPosIsChecked(NativeCodeID codeID, NativeTradeAccountID tradeAccID)
        {
            var ind = TradeAccPostionList.FindIndex(it => it.IsChecked && it.CodeId.Equals(codeID) && it.TradeAcc.Equals(tradeAccID));
            return ind >= 0;
        }

        /// <summary>
        /// Builds mode orders. For each code from GetCodeIDs, a clone of TriggerPoEntity gets that
        /// code, the rule, the time and the pane's order source, and per-account orders are
        /// computed. Each order then gets a client flag and a display entity, whose label and
        /// offset come from the common settings or from OpenPlaceOrderPriceType.
        /// </summary>
        private List<PlaceOrder> CalcModePlaceOrder()
        {
            RspPlaceOrderList.Clear();
            var arrTradeOrder = new List<PlaceOrder>();
            foreach (var codeID in GetCodeIDs())
            {
                var poe = new PlaceOrderEntity();
                poe = TriggerPoEntity.Clone() as PlaceOrderEntity;
                poe.CodeId = codeID;

                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                // Each clone is stamped with the source of the current pane.
                poe.PO.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);

                var arr = MultiOrderCal(poe);
                arrTradeOrder.AddRange(arr);
            }

            foreach (PlaceOrder placeOrder in arrTradeOrder)
            {
                placeOrder.clientOrderFlag = Guid.NewGuid().ToString();
                PlaceOrderEntity poe = new PlaceOrderEntity(placeOrder);

                if (IsCommonPlaceOrder)
                {
                    poe.ShowPlacePrice = "对手价";
                    if (poe.PsType == PositionType.Open || poe.PsType == PositionType.Cover)
                    {
                        poe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                    }
                    else
                    {
                        poe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                    }
                }
                else
                {
                    poe.Offset = TriggerPoEntity.Offset;
                    switch (OpenPlaceOrderPriceType)
                    {
                        case PlaceOrderPriceType.LastPrice:
                            poe.ShowPlacePrice = "最新价";
                            break;
                        case PlaceOrderPriceType.OpponentPrice:
                            poe.ShowPlacePrice = "对手价";
                            break;
                        case PlaceOrderPriceType.MarketPrice:
                            poe.ShowPlacePrice = "市价";
                            poe.Offset = 0;
                            break;
                        default:
                            break;
                    }
                }

                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));

                poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                RspPlaceOrderList.Add(poe);
            }

            return arrTradeOrder;
        }

        /// <summary>
        /// Can be overridden. The base version returns an empty list and changes no state.
        /// </summary>
        protected virtual List<PlaceOrder> CalcRiskControlOrder()
        {
            return new List<PlaceOrder>();
        }

        /// <summary>
        /// Rebuilds the per-account summary from RspPlaceOrderList, and does nothing without a
        /// tick. Rows without a trade ID are skipped. Market value is quantity × benchmark price ×
        /// contract unit × big point value, and margin is that times the margin rate. Example: 2
        /// lots at 4000, unit 10 and point value 1 give 80000, and 8000 at rate 0.1. Lever, risk
        /// and the projected values need the account's capital entity.
        /// </summary>
        private void GetPOTradeAccInfoList()
        {
            if (CurrentTickEntity == null)
                return;

            POTradeAccInfoList.Clear();

            foreach (PlaceOrderEntity item in RspPlaceOrderList)
            {
                if (!string.IsNullOrEmpty(item.TradeId))
                {
                    var poTradeAccInfo = new POTradeAccInfo(item.PO.tradeAcc);
                    poTradeAccInfo.Direct = item.Direct;
                    poTradeAccInfo.PsType = item.PsType;
                    poTradeAccInfo.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.PO.tradeAcc);
                    SetQtyPOTradeAccInfo(ref poTradeAccInfo, item);

                    var cpCache = CurrentTickEntity.GetContractProperty();

                    var balance = TradeHelper.GetBenchmarkBalance(item.PO.tradeAcc);

                    var avgPrice = TradeHelper.GetBenchmarkPrice(cpCache);

                    poTradeAccInfo.MarketValue = item.Quantity * avgPrice * cpCache.NContractUnit * cpCache.FBigPointValue;
                    poTradeAccInfo.Margin = poTradeAccInfo.MarketValue * cpCache.FMarginRate;

                    var capital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(item.PO.tradeAcc);

                    // Lever and risk divide by the benchmark balance. The projected margin and
                    // market value use a sign factor of -1 for Open rows and +1 for all others.
                    if (capital != null)
                    {
                        //杠杆率 = 总市值(市场总值) / 权益(现有余额)
                        poTradeAccInfo.Lever = poTradeAccInfo.MarketValue / balance;

                        //风险率 = 保证金 / 权益(现有余额)
                        poTradeAccInfo.Risk = poTradeAccInfo.Margin / balance;

                        //下单后预计保证金
                        poTradeAccInfo.MarginTo = capital.Margin + poTradeAccInfo.Margin * ((poTradeAccInfo.PsType == PositionType.Open || poTradeAccInfo.PsType == PositionType.Open) ? -1 : 1);

                        //下单后预计市值
                        poTradeAccInfo.MarketValueTo = capital.TotalMarketValue + poTradeAccInfo.MarketValue * ((poTradeAccInfo.PsType == PositionType.Open || poTradeAccInfo.PsType == PositionType.Open) ? -1 : 1);

                        //下单后预计杠杆率
                        poTradeAccInfo.LeverTo = poTradeAccInfo.MarketValueTo / balance;

                        //下单后预计风险率
                        poTradeAccInfo.RiskTo = (poTradeAccInfo.MarginTo + capital.FrozenMargin) / balance;
                    }

                    POTradeAccInfoList.Add(poTradeAccInfo);
                }
            }

            RaisePropertyChanged("POTradeAccInfoList");
        }

        /// <summary>
        /// Splits the order quantity into bull and bear. Open or cover rows put buys in bull and
        /// sells in bear; other position types do the reverse. The projected totals add the
        /// quantity times the sign factor (-1 for Open, +1 otherwise) to the current long and short
        /// totals, and negatives become 0. Example: long total 5 and bull 8 on an Open row give 5 -
        /// 8 = -3, shown as 0.
        /// </summary>
        private void SetQtyPOTradeAccInfo(ref POTradeAccInfo poInfo, PlaceOrderEntity po)
        {
            // 买多报单( 买卖方向都是买 )
            // 多卖平仓 卖多平仓( 买卖方向都是卖, 持仓方向是多)
            if (poInfo.PsType == PositionType.Open || poInfo.PsType == PositionType.Cover)
            {
                if (poInfo.Direct == Direct.Buy)
                {
                    poInfo.QuantityBull = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBear = po.Quantity;
                }
            }
            // 卖空报单( 买卖方向都是卖 )
            // 空买报单 空买平仓( 买卖方向都是买, 持仓方向是空 )
            else
            {
                if (poInfo.Direct == Direct.Buy)
                {
                    poInfo.QuantityBear = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBull = po.Quantity;
                }
            }

            // Sign factor for both projected totals: -1 for Open and +1 for any other position
            // type.
            var pay = (poInfo.PsType == PositionType.Open || poInfo.PsType == PositionType.Open) ? -1 : 1;

            var ps = DataManager.Instance.DataCenter.PsData.GetPositionSize(po.PO.tradeAcc, po.CodeId);
            if (ps != null)
            {
                poInfo.ToQuantityBull = ps.GetPositionSizeInfo().Long.total + poInfo.QuantityBull * pay;
                poInfo.ToQuantityBear = ps.GetPositionSizeInfo().Short.total + poInfo.QuantityBear * pay;
            }
            else
            {
                poInfo.ToQuantityBull = poInfo.QuantityBull * pay;
                poInfo.ToQuantityBear = poInfo.QuantityBear * pay;
            }

            //修正应业务需求 将计算的持仓负数转换为0
            poInfo.ToQuantityBull = poInfo.ToQuantityBull < 0 ? 0 : poInfo.ToQuantityBull;
            poInfo.ToQuantityBear = poInfo.ToQuantityBear < 0 ? 0 : poInfo.ToQuantityBear;
        }

        /// <summary>
        /// Returns on an empty list and otherwise sends on a worker task. Each order is stamped
        /// with the pane's source and with algorithm data (orderType 1) or none (orderType 0). Bit
        /// 1 is added for the trade rule, so a templated order with the rule has orderType 3. The
        /// task reads EnableTemplate, EnableTradeRule and the rule values when it runs, not when it
        /// is called.
        /// </summary>
        protected void PlaceOrder(List<PlaceOrder> poList, ImplementRule openImplementRule)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }

            Task.Run(() =>
            {
                for (var i = 0; i < poList.Count; i++)
                {
                    // Set on the worker task, so the source follows the pane at send time.
                    poList[i].detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                    if (EnableTemplate)
                    {
                        const int ORDER_TYPE_ALGORITHM = 1;

                        m_AlgoSetting.EnableAlgo = true;

                        var algorithmTradeDatas = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi());

                        poList[i].orderType = ORDER_TYPE_ALGORITHM;
                        poList[i].algorithmTradeDatas = algorithmTradeDatas;
                    }
                    else
                    {
                        poList[i].orderType = 0;
                        poList[i].algorithmTradeDatas = null;
                    }

                    if (EnableTradeRule)
                    {
                        poList[i].orderType |= 1 << 1;
                    }
                }

                // A non-zero errCode is reported with errMsg in the trade message area.
                var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, openImplementRule);
                if (result.errCode != 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {result.errMsg}");
                }
                // Recorded whatever the result, so the local order data also holds requests that
                // reported an error.
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);

                SaveLastPlaceOrderRule(this.SelectedPlaceOrderRuleType, this.SelectedPlaceOrderRuleValue);
            });
        }

        /// <summary>
        /// Stamps orders like PlaceOrder, with three differences. The adjust rule is computed on
        /// the worker task and sent as TiggerOpenImplementRule, errors use the adjust wording, and
        /// the last rule is not saved.
        /// </summary>
        private void PlaceAdjustOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }

            Task.Run(() =>
            {
                // Computed on the worker just before sending, so the shared rule holds the adjust
                // settings for this request.
                SetAdjustOpenImplementRule();

                for (var i = 0; i < poList.Count; i++)
                {
                    poList[i].detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);

                    if (EnableTemplate)
                    {
                        const int ORDER_TYPE_ALGORITHM = 1;

                        m_AlgoSetting.EnableAlgo = true;

                        var algorithmTradeDatas = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi());

                        poList[i].orderType = ORDER_TYPE_ALGORITHM;
                        poList[i].algorithmTradeDatas = algorithmTradeDatas;
                    }
                    else
                    {
                        poList[i].orderType = 0;
                        poList[i].algorithmTradeDatas = null;
                    }

                    if (EnableTradeRule)
                    {
                        poList[i].orderType |= 1 << 1;
                    }
                }

                var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, TiggerOpenImplementRule);
                if (result.errCode != 0)
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"调仓失败: {result.errMsg}");
                }
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
            });
        }

        /// <summary>
        /// Writes and saves the global setting only when it differs, so loading the value back does
        /// not save it again.
        /// </summary>
        private void SaveGlobalIsMinOne(bool isMinOne)
        {
            if (SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne == isMinOne)
                return;

            SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne = isMinOne;
            SysGlobals.SaveSysTradeSettings();
        }
        #endregion

        #region CommandMethods

        /// <summary>
        /// Switches to an appointed price after the user edits the price. The type setter returns
        /// early when the type is already AppointPrice, so only a real switch runs its reset. The
        /// text and refresh flag are updated in both cases.
        /// </summary>
        public void OnPoEntityPriceChanged()
        {
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SetShowPriceText();
            IsRefresh = true;
        }

        private void SetSystemSettingCmdExecute()
        {

        }

        /// <summary>
        /// Recomputes from the detail price (useDisplayPrice is false), so repeated clicks do not
        /// stack offsets. It then reassigns the entity to refresh bindings.
        /// </summary>
        protected void ChangeOrderOffsetCmdExecute()
        {
            CalcOffsetPrice(ref poEntity, CurrentCPEntity);
            PoEntity = poEntity;
        }

        protected void SetPsTypeCmdExecute()
        {

        }

        private void SetPsTrigggerTypeCmdExecute()
        {

        }

        /// <summary>
        /// Rebuilds RspPlaceOrderList for the active pane, then the summary; the normal pane uses
        /// PoEntity's current direction. Panes not listed, such as the trigger pane, keep the
        /// previous rows. The orders returned by the risk-control call are not stored.
        /// </summary>
        private void GetPoTradeAccInfoCmdExeucte()
        {
            string result = Direct.Buy.ToString();
            switch (PlaceOrderPaneIndex)
            {
                case PlaceOrderPane.Normal:
                    result = PoEntity.Direct.ToString();
                    CalcPlaceOrder(result);
                    break;
                case PlaceOrderPane.AccPosition:
                    CalcAdjustPositionPlaceOrder();
                    break;
                case PlaceOrderPane.Mode:
                    CalcModePlaceOrder();
                    break;
                case PlaceOrderPane.RiskControl:
                    CalcRiskControlOrder();
                    break;
                default:
                    break;
            }
            GetPOTradeAccInfoList();
        }

        /// <summary>
        /// Saves each account's edited multiple once, because the dictionary keeps only the first
        /// row per account. Only values that differ from the stored multiple are written. The
        /// preview is then rebuilt and focus goes back to the view.
        /// </summary>
        private void SaveTradeAccDefMultipleCmdExecute()
        {
            var needSaveAccounts = new Dictionary<NativeTradeAccountID, double>();
            foreach (var item in POTradeAccInfoList)
            {
                var defMultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc);
                if (!needSaveAccounts.ContainsKey(item.TradeAcc))
                {
                    if (!item.MultipleValue.Equals(defMultipleValue))
                    {
                        needSaveAccounts.Add(item.TradeAcc, item.MultipleValue);
                        DataManager.Instance.TradeAccountConfig.SetUserDefineMultiple(item.TradeAcc, item.MultipleValue);
                    }
                }
            }
            GetPoTradeAccInfoCmdExeucte();
            if (placeOrderView != null)
            {
                placeOrderView.ResetFocus();
            }
        }

        /// <summary>
        /// Runs these steps in order: validate, check whole lots for buys, reload multiples, build
        /// the orders and copy quantities onto the account rows. It then validates the orders and
        /// refreshes the confirmation summary. Finally it either sends at once or shows the
        /// confirmation panel, depending on IsShowOrderDialog.
        /// </summary>
        protected void PlaceOrderCmdExecute(string direct)
        {
            if (!ValidatePlaceOrder())
            {
                return;
            }

            if (string.Compare(direct, "buy", true) == 0)
            {
                // Both values truncate toward zero. 250 with BaseShares 100 gives 200 against 250
                // and is rejected, while 200.5 gives 200 against 200 and passes.
                var buyRem = (int)(SelectedPlaceOrderRuleValue / BaseShares) * BaseShares;
                var buyValue = (int)SelectedPlaceOrderRuleValue;
                if (buyRem != buyValue)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("{0}", string.Format("下单数量必须是{0}的整数倍!", BaseShares)));
                    return;
                }
            }

            // 每次下单都将多资金比例数据重新加载一次
            LoadMultiple();

            var lsPo = CalcPlaceOrder(direct);
            // Copies the computed quantities and side to the account rows, as the adjust pane does.
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);

            if (!ValidatePlaceOrder(lsPo))
            {
                return;
            }

            UpdateConfirmPoSummaries();

            // Without the dialog the rule is built and the orders are sent now. With it,
            // SendPlaceOrderCmdExecute later sends the rows the user keeps checked.
            if (!IsShowOrderDialog)
            {
                var openImplementRule = GetOpenImplementRule();
                PlaceOrder(lsPo, openImplementRule);
            }
            else
            {
                ((IBasePlaceOrderCommonView)placeOrderView).ShowConfirmPlaceOrder(this, PlaceOrderPane.Normal);
            }
        }

        /// <summary>
        /// 加载交易帐户的自定义倍数
        /// </summary>
        private void LoadMultiple()
        {
            // Every row takes the stored multiple, which drops edits not yet saved through
            // SaveTradeAccDefMultipleCmd.
            foreach (var item in TradeAccPostionList)
            {
                item.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(item.TradeAcc);
            }
        }

        /// <summary>
        /// 确认单发送
        /// </summary>
        protected override void SendPlaceOrderCmdExecute()
        {
            // Validation runs again at send time. Only checked rows are sent, with the rule built
            // at this moment.
            if (!ValidatePlaceOrder())
            {
                return;
            }

            var orderList = new List<PlaceOrder>();

            foreach (PlaceOrderEntity item in RspPlaceOrderList)
            {
                if (item.IsChecked)
                {
                    orderList.Add(item.PO);
                }
            }

            if (orderList.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "请勾选需要发送的条目");
                return;
            }

            var openImplementRule = GetOpenImplementRule();
            PlaceOrder(orderList, openImplementRule);

            //变更界面的显示
            ((IBasePlaceOrderCommonView)placeOrderView).HideConfirmPlaceOrder();
        }

        protected virtual void CalculateCmdExecute()
        {
            Calc = !Calc;
        }

        protected virtual void DeviationCmdExecute()
        {
            Deviation = !Deviation;
        }

        /// <summary>
        /// Recomputes the trigger display prices from the detail price, reassigns the entity to
        /// refresh bindings and updates the trigger text.
        /// </summary>
        protected virtual void ChangeTriggerOrderOffsetCmdExecute()
        {
            CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity);
            TriggerPoEntity = triggerPoEntity;
            SetTriggerShowPriceText();
        }

        /// <summary>
        /// Loads the configured tick offset for last, resting and opponent price. Every other type
        /// keeps the current NormOffset.
        /// </summary>
        private void SetNormlOffset()
        {
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.LastPrice:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPriceOffset;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.RestingPriceOffset;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpponentPriceOffset;
                    break;
            }
        }

        /// <summary>
        /// Writes the buy and sell price texts; without a tick both show 0. The offset is
        /// NormOffset ticks, with the tick size from the tick's contract property. Opponent and
        /// market buy at ask plus and sell at bid minus the offset. Resting buys at bid plus and
        /// sells at ask minus, and last uses the last trade plus or minus. Example: ask 101, bid
        /// 100, last 100, NormOffset 2, tick 1 give opponent 103/98, resting 102/99 and last
        /// 102/98.
        /// </summary>
        private void SetShowPriceText()
        {
            if (CurrentTickEntity == null)
            {
                var priceText = 0.ToString();
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = priceText;
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = priceText;
                return;
            }

            var valueByTick = NormOffset * CurrentTickEntity.GetContractProperty().PriceTick;

            if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
            {
                var priceText = PoEntityPrice.ToString();
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = priceText;
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = priceText;
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice || SelectedPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice)
            {
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Ask0 + valueByTick).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Bid0 - valueByTick).ToString();
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.RestingPrice)
            {
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Bid0 + valueByTick).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Ask0 - valueByTick).ToString();
            }
            else if (SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
            {
                PoEntity.PlaceOrderDisplayPrice.BuyShowPriceText = (CurrentTickEntity.Last + valueByTick).ToString();
                PoEntity.PlaceOrderDisplayPrice.SellShowPriceText = (CurrentTickEntity.Last - valueByTick).ToString();
            }

            IsRefresh = true;
        }

        /// <summary>
        /// Writes the trigger price text, and does nothing without a tick. An appointed trigger
        /// shows the typed text. Otherwise it is the last trade moved by TriggerOffset ticks: down
        /// for Reduce, up for Add, and in Offset mode up for a buy and down for a sell. Example:
        /// last 200, TriggerOffset 3 and tick 1 give 197 for Reduce, 203 for Add and 197 for a sell
        /// in Offset mode.
        /// </summary>
        private void SetTriggerShowPriceText()
        {
            if (CurrentTickEntity == null)
                return;

            var valueByTick = TriggerPoEntity.TriggerOffset * CurrentCPEntity.PriceTick;

            if (SelectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.AppointPrice)
            {
                TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = TriggerPoEntityPrice;
            }
            else
            {
                double triggerPrice = CurrentTickEntity.Last;
                if (SelectedTiggerLastPriceType == TiggerLastPriceType.Reduce)
                {
                    triggerPrice -= valueByTick;
                }
                else if (SelectedTiggerLastPriceType == TiggerLastPriceType.Add)
                {
                    triggerPrice += valueByTick;
                }
                else if (TriggerPoEntity.Direct == Direct.Buy)
                {
                    triggerPrice += valueByTick;
                }
                else
                {
                    triggerPrice -= valueByTick;
                }

                TriggerPoEntity.PlaceOrderDisplayPrice.TriggerShowPriceText = triggerPrice.ToString();
            }
        }

        /// <summary>
        /// The same text is parsed into both types, and an unknown name gives the default. Both
        /// entities are switched to AppointPrice first, and their setters may reset the price to
        /// the last trade. SetPlaceOrderPrice then writes the value for the clicked price type, so
        /// the clicked price is the one that remains.
        /// </summary>
        private void SelectPlaceOrderPriceCmdExecute(string priceType)
        {
            if (string.IsNullOrEmpty(priceType))
            {
                return;
            }

            PlaceOrderPriceType normalPriceType;
            Enum.TryParse(priceType, out normalPriceType);
            PlaceOrderPriceType coverPriceType;
            Enum.TryParse(priceType, out coverPriceType);

            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            SelectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.AppointPrice;

            SetPlaceOrderPrice(normalPriceType, coverPriceType);
        }

        /// <summary>
        /// Fills each entity from the tick for its price type, then applies both entities' offsets
        /// to the display prices.
        /// </summary>
        protected void SetPlaceOrderPrice(PlaceOrderPriceType poPriceType, PlaceOrderPriceType triggerPoPriceType)
        {
            SetGangedPlaceOrderPrice(ref poEntity, poPriceType, CurrentTickEntity);
            SetGangedPlaceOrderPrice(ref triggerPoEntity, triggerPoPriceType, CurrentTickEntity);

            CalcOffsetPrice();
        }

        /// <summary>
        /// In per-account mode both offset flags are forced on and nothing else changes. Otherwise,
        /// in the position-adjust model, AddOffset is first recalculated from positions, and then
        /// AddOffsetType is toggled. Each assignment raises PropertyChanged on the parameters,
        /// which rebuilds the preview.
        /// </summary>
        protected void AddOffsetTypeCmdExecute()
        {
            if (AdjustPositionParams.AdjustPositionType == AdjustPositionType.PerAccount)
            {
                AdjustPositionParams.AddOffsetType = true;
                AdjustPositionParams.ReduceOffsetType = true;
                return;
            }
            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
            {
                AdjustPositionParams.AddOffset = TradeHelper.TransitionOffsetForType(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, CurrentCodeId);
            }
            if (AdjustPositionParams.AddOffsetType)
            {
                AdjustPositionParams.AddOffsetType = false;
            }
            else
            {
                AdjustPositionParams.AddOffsetType = true;
            }
        }

        /// <summary>
        /// Works like AddOffsetTypeCmdExecute for the reduce side and the position-reduce model,
        /// then reapplies the reduce offset cap.
        /// </summary>
        protected void ReduceOffsetTypeCmdExecute()
        {
            if (AdjustPositionParams.AdjustPositionType == AdjustPositionType.PerAccount)
            {
                AdjustPositionParams.AddOffsetType = true;
                AdjustPositionParams.ReduceOffsetType = true;
                return;
            }
            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
            {
                AdjustPositionParams.ReduceOffset = TradeHelper.TransitionOffsetForType(positionSizeList, AdjustPositionParams, SelectedTradeAccounts, CurrentCodeId);
            }
            if (AdjustPositionParams.ReduceOffsetType)
            {
                AdjustPositionParams.ReduceOffsetType = false;
            }
            else
            {
                AdjustPositionParams.ReduceOffsetType = true;
            }

            SetOffsetMax(AdjustPositionParams);
        }

        /// <summary>
        /// Recomputes the adjust parameters for the chosen target from the selected accounts, the
        /// positions and the current code.
        /// </summary>
        private void AdjustToIntentChangedCmdExecute()
        {
            AdjustPositionParams.CalcAdjustPositionParam(SelectedTradeAccounts, positionSizeList, CurrentCodeId);
        }

        /// <summary>
        /// Opens the template choice, with the stock flag set only for a loaded stock contract. A
        /// chosen template replaces the setting and turns algorithm trading on.
        /// </summary>
        private void TemplateSettingCmdExecute()
        {
            SetAlgorithmTradeTemplate(m_AlgoSetting, CurrentCodeId.category == NativeCategory.CategoryStocks && !string.IsNullOrEmpty(CurrentCodeId.code), (selectedTemplate) =>
              {
                  m_AlgoSetting.UpdateTemplateSetting(selectedTemplate);
                  m_AlgoSetting.EnableAlgo = true;
              });
        }

        /// <summary>
        /// Follows the same flow as a normal order but with adjust orders. With the dialog, the
        /// adjust confirmation later sends through SendAdjustPlaceOrderCmdExecute.
        /// </summary>
        private void AdjustPlaceOrderCmdExecute()
        {
            if (!ValidatePlaceOrder())
            {
                return;
            }

            var lsPo = CalcAdjustPositionPlaceOrder();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);

            if (!ValidatePlaceOrder(lsPo))
            {
                return;
            }

            UpdateConfirmPoSummaries();

            if (!IsShowOrderDialog)
            {
                PlaceAdjustOrder(lsPo);
            }
            else
            {
                ((IBasePlaceOrderCommonView)placeOrderView).ShowConfirmPlaceOrder(this, PlaceOrderPane.AccPosition);
            }
        }

        /// <summary>
        /// For a risk target the offset is capped at 100 and clamped, so 120 becomes 100. Other
        /// targets allow up to int.MaxValue - 1.
        /// </summary>
        private void SetRiskOffsetMax(AdjustPositionPara adjustPositionParams)
        {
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
                adjustPositionParams.RiskMax = int.MaxValue - 1;
            }
        }

        /// <summary>
        /// 调仓确认单发送
        /// </summary>
        private void SendAdjustPlaceOrderCmdExecute()
        {
            // Sends only the rows left checked. An empty selection shows an error and keeps the
            // panel open.
            var orderList = new List<PlaceOrder>();

            foreach (PlaceOrderEntity item in RspPlaceOrderList)
            {
                if (item.IsChecked)
                {
                    orderList.Add(item.PO);
                }
            }

            if (orderList.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "请勾选需要发送的条目");
                return;
            }

            PlaceAdjustOrder(orderList);

            //变更界面的显示
            ((IBasePlaceOrderCommonView)placeOrderView).HideConfirmPlaceOrder();
        }

        #region 策略模式
        /// <summary>
        /// 模式下单按钮
        /// </summary>
        public void ModePlaceOrderCmdExec()
        {
            // The checks run in order, and each failure shows its message and stops the run. They
            // cover a selected pattern, validation, the tactic settings, tactic copies free of
            // invalid or uncompiled formulas, chosen goods when the pattern has a data source, and
            // the risk warning for trade-enabled patterns. Patterns without a data source run
            // without goods. Other patterns run for the distinct codes of the checked rows, or for
            // GoodsItems.
            if (SelectPattern == null)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择模式！");
                return;
            }

            if (!ValidatePlaceOrder())
            {
                return;
            }

            var lsTactic = this.PatternTacticSettings;
            if (lsTactic == null || lsTactic.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            StrategyKeyCollection errKeys = new StrategyKeyCollection();
            // The run uses copies of the tactic settings, and any key reported in errKeys stops
            // it.
            lsTactic = CKChartCopyHelper.Instance.GetNewTacticSettings(lsTactic, errKeys);
            if (errKeys.Count > 0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, string.Format("含有无效或未编译公式[{0}]，请选择其他模式或到模式生成器重新生成！", errKeys.ToString()));
                return;
            }

            // Goods are needed only for patterns with a data source. A trade-enabled pattern needs
            // a checked row with a code; other patterns need GoodsItems.
            if (SelectPattern.EnableDataSource)
            {
                if (SelectPattern.EnableTrade)
                {
                    //内置交易账户
                    var ind = TradeAccPostionList.FindIndex(it => it.IsChecked && !string.IsNullOrWhiteSpace(it.CodeId.code));
                    if (ind < 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择商品！");
                        return;
                    }
                }
                else
                {
                    //外置交易账户
                    if (GoodsItems.Count == 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择商品！");
                        return;
                    }
                }
            }

            //验证风控通知，若没有通知则直接中断
            //交易账户
            if (SelectPattern.EnableTrade && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认", null))
            {
                return;
            }

            if (!SelectPattern.EnableDataSource)
            {
                ModePlaceOrderCmdExecByNoGoods(lsTactic, SelectPattern.EnableTrade);
            }
            else
            {
                //勾选的账户item.IsChecked
                if (SelectPattern.EnableTrade)
                {
                    // Distinct removes duplicate codes when several accounts share one code.
                    IEnumerable<NativeCodeID> codeIDs = TradeAccPostionList.Where(it => it.IsChecked).Select(it => it.CodeId).Distinct();
                    if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择商品！");
                        return;
                    }
                    ModePlaceOrderCmdExec(lsTactic, codeIDs, SelectPattern.EnableTrade);
                }
                else
                {
                    ModePlaceOrderCmdExec(lsTactic, this.GoodsItems.Select(c => c.CodeID.ConvertToCodeID()), SelectPattern.EnableTrade);
                }
            }
        }

        /// <summary>
        /// Runs a pattern without goods. With a trade account, each distinct selected account gets
        /// one entry with no detail. Its quantity is the truncated volume for a user-defined
        /// volume, and 1 otherwise. The data range is recalculated before the unit is created. When
        /// tasks were created, configs are saved on a background task, and the success step runs
        /// only if there was no error.
        /// </summary>
        public void ModePlaceOrderCmdExecByNoGoods(List<CTacticSetting> lsTactic, bool haveTradeAccount)
        {
            List<PlaceOrder> accPoList = new List<PlaceOrder>();

            if (haveTradeAccount)
            {
                //内置交易账户
                Dictionary<NativeTradeAccountID, bool> dic = new Dictionary<NativeTradeAccountID, bool>();
                foreach (NativeTradeAccountID tra in SelectedTradeAccounts)
                {
                    if (!dic.ContainsKey(tra))
                    {
                        dic.Add(tra, true);
                        accPoList.Add(new PlaceOrder() { tradeAcc = tra, detail = null, quantity = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume ? (long)SelectedPlaceOrderRuleValue : 1 });
                    }
                }
            }

            //从数据源设置中重新计算时间点集合和策略组合
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);

            string errMsg = string.Empty;
            int newTaskCount = 0;
            // The service returns an error text, and an empty text means no error here. It reports
            // through newTaskCount how many unit tasks it created.
            errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams()
            {
                PatternItem = SelectPattern,
                PatternSet = SelectPatternItem.PatternSet,
                DataRange = null,
                GoodsName = string.Empty,
                Tactics = lsTactic,
                AccountOrders = accPoList,
                EnableTradeRule = EnableTradeRule,
                IgnoreHistory = IsIgnoreHistory,
                PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
            }, ref newTaskCount);

            if (!string.IsNullOrEmpty(errMsg))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
            }

            if (newTaskCount > 0)
            {
                // Saving runs on a background task that is started and not awaited, so the UI
                // thread is not blocked.
                new Task(() =>
                {
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();
                if (string.IsNullOrEmpty(errMsg))
                {
                    OnModelSuccess();
                }
            }
        }

        /// <summary>
        /// Closes the hosting form when the control is still alive. The question about opening the
        /// pattern monitor sits in finally, so it is asked even when the control was gone and the
        /// early return was taken.
        /// </summary>
        private void OnModelSuccess()
        {
            try
            {
                if (control == null ||
                    !control.IsHandleCreated ||
                    control.IsDisposed)
                    return;

                control.FindForm().Close();
            }
            finally
            {
                if (MessageBox.Show("模式启动成功，跳转至[模式监控器]中查看？", "模式运行", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternMonitor();
                }
            }
        }

        /// <summary>
        /// Runs a pattern for concrete codes. Batch patterns with a trade account reject a
        /// user-defined volume and tactics that contain volume or price parameters. Entries come
        /// from the checked rows that have a code (account, code, quantity). Without an account,
        /// each code becomes one entry with quantity 1. No entries end the run silently. Batch
        /// patterns create one unit for all entries; others create one unit per code.
        /// </summary>
        public void ModePlaceOrderCmdExec(List<CTacticSetting> lsTactic, IEnumerable<NativeCodeID> codeIDs, bool haveTradeAccount)
        {
            // Repeats the caller's check, so direct calls are screened too.
            if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择商品！");
                return;
            }

            //数据源为叠加方式，不能按手数下单
            if (haveTradeAccount && SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                if (SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume)
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "模式数据源为叠加方式，不能按手数下单！");
                    return;
                }
                if (lsTactic.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.UserDefVolume))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }
                if (lsTactic.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }

            List<PlaceOrder> accPoList = new List<PlaceOrder>();

            if (haveTradeAccount)
            {
                //内置交易账户
                foreach (var tai in TradeAccPostionList)
                {
                    // A row needs both a check and a code. Its quantity is the row's computed
                    // quantity.
                    if (tai.IsChecked && !string.IsNullOrWhiteSpace(tai.CodeId.code))
                        accPoList.Add(new PlaceOrder() { tradeAcc = tai.TradeAcc, detail = new PlaceOrderData { codeId = tai.CodeId }, quantity = tai.Quantity });
                }
            }
            else
            {
                //外置交易账户
                foreach (var codeID in codeIDs)
                {
                    // Without an account, each code becomes one entry with no account and quantity
                    // 1.
                    if (!string.IsNullOrWhiteSpace(codeID.code))
                        accPoList.Add(new PlaceOrder() { tradeAcc = null, detail = new PlaceOrderData { codeId = codeID }, quantity = 1 });
                }
            }

            if (accPoList.Count == 0)
                return;

            //从数据源设置中重新计算时间点集合和策略组合
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);

            string errMsg = string.Empty;

            // Batch patterns create one unit for all goods over the full data range, and success
            // closes the form at once.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(new CreateUnitParams()
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = SelectPatternItem.PatternSet.DataRangeSetting,
                    Tactics = lsTactic,
                    AccountOrders = accPoList,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                });
                if (!string.IsNullOrEmpty(errMsg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
                    return;
                }
                OnModelSuccess();
            }
            else
            {
                int newTaskCount = 0;
                List<PlaceOrder> goodPlaceOrders = null;
                // Codes without a contract property are skipped. The first error stops the loop,
                // but units already created are still saved.
                foreach (var codeID in codeIDs)
                {
                    var cpe = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeID.id);
                    if (cpe == null || string.IsNullOrWhiteSpace(cpe.CodeID.code))
                        continue;

                    // Each unit gets only the entries for its own code.
                    goodPlaceOrders = accPoList.Where(it => it.detail.codeId.Equals(codeID)).ToList();

                    var range = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);//从数据源设置中的数据复制到时间点集合和策略组合
                    // The copied range is pointed at this code, so each unit reads its own goods.
                    range.DataRange.GoodsKey = new GoodsKey(cpe.CodeID);

                    errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams()
                    {
                        PatternItem = SelectPattern,
                        PatternSet = SelectPatternItem.PatternSet,
                        DataRange = range,
                        GoodsName = cpe.StrSymbolName,
                        Tactics = lsTactic,
                        AccountOrders = goodPlaceOrders,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref newTaskCount);

                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
                        break;
                    }
                }
                if (newTaskCount > 0)
                {
                    new Task(() =>
                    {
                        ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                    }).Start();
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        OnModelSuccess();
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Can be raised off the UI thread, so only cheap checks run here and the work is queued on
        /// the UI thread. The tick is checked again there, because state may differ by the time the
        /// queued work runs. The first tick with the current code replaces CurrentTickEntity, the
        /// entities are repriced and the derived hook runs.
        /// </summary>
        protected void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (CurrentTickEntity == null ||
                control == null ||
                !control.IsHandleCreated ||
                control.IsDisposed)
                return;

            control.BeginInvoke(new Action(() =>
            {
                if (CurrentTickEntity == null)
                    return;

                // Only ticks for the current code matter, and the first matching one is used.
                var arr = e.TickEntitys.Where(it => it.CodeID.Equals(CurrentTickEntity.CodeID));
                if (arr.Count() <= 0)
                    return;

                CurrentTickEntity = arr.FirstOrDefault();
                UpdatePlaceOrderWhenMarketDataChanged();

                OnDataDeepLevelDataChanged();
                IsRefresh = true;
            }));
        }

        /// <summary>
        /// Override to react to a new tick. It runs on the UI thread after the entities have been
        /// repriced.
        /// </summary>
        protected virtual void OnDataDeepLevelDataChanged()
        {

        }

        /// <summary>
        /// Appointed prices belong to the user and are left alone. Other types are repriced from
        /// the tick, the offsets are applied on top of the new display prices, and both texts are
        /// refreshed.
        /// </summary>
        private void UpdatePlaceOrderWhenMarketDataChanged()
        {
            // AppointPrice keeps the price as typed.
            if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.AppointPrice)
            {
                SetGangedPlaceOrderPrice(ref poEntity, SelectedPlaceOrderPriceType, CurrentTickEntity);
                CalcOffsetPrice(ref poEntity, CurrentCPEntity, true);
            }

            if (SelectedPlaceOrderPriceTypeTrigger != PlaceOrderPriceType.AppointPrice)
            {
                SetGangedPlaceOrderPrice(ref triggerPoEntity, SelectedPlaceOrderPriceTypeTrigger, CurrentTickEntity);
                CalcTriggerOffsetPrice(ref triggerPoEntity, CurrentCPEntity, true);
            }

            SetShowPriceText();
            SetTriggerShowPriceText();
        }

        /// <summary>
        /// Sets prices from the tick for a price type. Opponent writes buy at ask and sell at bid,
        /// and resting the reverse, straight into the display prices without touching the detail
        /// price. Single-price types (last, limit up or down, ask one, bid one, high, low) go
        /// through SetPoEntityPrice, and the ref receives the clone. Other types such as
        /// AppointPrice or MarketPrice change nothing, and a null tick does nothing.
        /// </summary>
        protected void SetGangedPlaceOrderPrice(ref PlaceOrderEntity poe, PlaceOrderPriceType placeOrderPriceType, TickDeepLevelEntity tickEntity)
        {
            if (tickEntity == null)
                return;

            var isSetPrice = true;
            double price = 0;
            bool isBuySellPrice = false;

            switch (placeOrderPriceType)
            {
                case PlaceOrderPriceType.LastPrice:
                    price = tickEntity.Last;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    isBuySellPrice = true;
                    poe.PlaceOrderDisplayPrice.BuyPrice = tickEntity.Bid0;
                    poe.PlaceOrderDisplayPrice.SellPrice = tickEntity.Ask0;

                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    isBuySellPrice = true;
                    poe.PlaceOrderDisplayPrice.BuyPrice = tickEntity.Ask0;
                    poe.PlaceOrderDisplayPrice.SellPrice = tickEntity.Bid0;

                    break;
                case PlaceOrderPriceType.UpperLimitPrice:
                    price = tickEntity.UpperLimit;
                    break;
                case PlaceOrderPriceType.LowerLimitPrice:
                    price = tickEntity.LowerLimit;
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    price = tickEntity.Ask0;
                    break;
                case PlaceOrderPriceType.BidOnePrice:
                    price = tickEntity.Bid0;
                    break;
                case PlaceOrderPriceType.HighPrice:
                    price = tickEntity.High;
                    break;
                case PlaceOrderPriceType.LowPrice:
                    price = tickEntity.Low;
                    break;
                default:
                    isSetPrice = false;
                    break;
            }

            if (isSetPrice && !isBuySellPrice)
            {
                poe = SetPoEntityPrice(poe, price);
            }
        }

        /// <summary>
        /// Skipped when the control cannot take queued work; the changes are then not merged into
        /// positionSizeList.
        /// </summary>
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            if (control == null ||
                !control.IsHandleCreated ||
                control.IsDisposed)
                return;

            // Position updates are merged on the UI thread. A removal removes the row; an add or
            // update updates it, or inserts one that is new.
            control.BeginInvoke(new Action(() =>
            {
                TradeHelper.RefreshPositionData(this.positionSizeList, e.ChangedPSEList, e.Action == DataCollectionChangedAction.Remove);

                // Rows are matched to all positions in mode order and to the current code
                // elsewhere. Quantities and the preview are not rebuilt here.
                if (IsModeOrder)
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
                }
                else
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, CurrentCodeId, positionSizeList);
                }
            }));
        }

        /// <summary>
        /// Only the listed adjust properties rebuild the preview and copy the quantities back to
        /// the rows. Other property changes are ignored.
        /// </summary>
        private void AdjustPositionParams_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AdjustPositionType" ||
                e.PropertyName == "AdjustModelType" ||
                e.PropertyName == "AddOffset" ||
                e.PropertyName == "AddOffsetType" ||
                e.PropertyName == "ReduceOffset" ||
                e.PropertyName == "ReduceOffsetType" ||
                e.PropertyName == "AdjustIntentOffset")
            {
                GetPoTradeAccInfoCmdExeucte();
                TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            }
        }

        /// <summary>
        /// Creates the info converter on first use and starts it from the current rule type and
        /// value, so OrderRuleInfo converts from the value the user sees now.
        /// </summary>
        private void PrepareOrderRuleValueConverter()
        {
            if (orderRuleValueConverterForInfo == null)
            {
                orderRuleValueConverterForInfo = new OrderRuleValueConverter();
            }
            var tradeAccID = SelectedTradeAccounts.FirstOrDefault();
            orderRuleValueConverterForInfo.Init(tradeAccID, CurrentCPEntity, SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue, UsePlaceOrderRuleSetting);
        }
    }
}
