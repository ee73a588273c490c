/*
 * Drives a futures order-book (handicap) pane: it places limit orders at a clicked price row and
 * marks each row with the volume of the user's own working orders. It depends on a
 * HandicapViewModel passed in through SetHandicapViewModel, and most methods return quietly while
 * that is null or has no rows. A row click sets the price and builds orders with the base
 * CalcPlaceOrder. The orders are then either sent at once through PlaceHandicapOrder or shown in a
 * confirmation view, and SendHandicapPlaceOrderCmdExecute sends the checked entries of
 * RspPlaceOrderList. Submission runs on a thread-pool task, and any navigation afterwards is
 * marshalled to the main form. Row counts are rebuilt from the shared order store by
 * SetHandicapOrderNum and summed by GetTotalNumForHandicap, while InitOnLoad and Cleanup pair the
 * subscription that forwards order-store changes through OrderDataChanged.
 */
using DevExpress.Mvvm;
using DevExpress.XtraBars;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using LanroVik;

using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Model;

using torsafen;
using torsafen.FutureBiz;

using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Future
{
    /// <summary>
    /// 期货盘口ViewModel 
    /// </summary>
    public class FutureHandicapOrderViewModel : ViewModel.BaseHandicapOrderViewModel
    {
        /// <summary>
        /// Null until SetHandicapViewModel runs; every handicap method checks it before touching
        /// rows.
        /// </summary>
        public HandicapViewModel HandicapVM { get; private set; }
        /// <summary>
        /// Invoked from OnDataDeepLevelDataChanged, and only while HandicapVM exists with
        /// UseAllTick false.
        /// </summary>
        public Action ActionRefreshHandicap;

        /// <summary>
        /// These flags act as radio buttons over SelectedPlaceOrderRuleType; setting one to false
        /// does nothing, only true switches the rule.
        /// </summary>
        public bool IsUserDefVolume
        {
            get
            {
                return SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume;
            }
            set
            {
                if (value)
                {
                    SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
                }
            }
        }

        /// <summary>
        /// The spelling IsFixdAmount is the name raised in SetSelectedPlaceOrderRuleType, so
        /// bindings must use it exactly.
        /// </summary>
        public bool IsFixdAmount
        {
            get
            {
                return SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedAmount;
            }
            set
            {
                if (value)
                {
                    SelectedPlaceOrderRuleType = ETraderVolumeRule.FixedAmount;
                }
            }
        }

        public bool IsFixedCapitalRatio
        {
            get
            {
                return SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedCapitalRatio;
            }
            set
            {
                if (value)
                {
                    SelectedPlaceOrderRuleType = ETraderVolumeRule.FixedCapitalRatio;
                }
            }
        }

        public bool IsMarketValue
        {
            get
            {
                return SelectedPlaceOrderRuleType == ETraderVolumeRule.MarketValue;
            }
            set
            {
                if (value)
                {
                    SelectedPlaceOrderRuleType = ETraderVolumeRule.MarketValue;
                }
            }
        }

        public bool IsLever
        {
            get
            {
                return SelectedPlaceOrderRuleType == ETraderVolumeRule.Lever;
            }
            set
            {
                if (value)
                {
                    SelectedPlaceOrderRuleType = ETraderVolumeRule.Lever;
                }
            }
        }

        #region 构造函数
        /// <summary>
        /// PlaceOrderPane.Handicap identifies this pane to the base class, and the same value is
        /// passed to ShowConfirmPlaceOrder.
        /// </summary>
        public FutureHandicapOrderViewModel(IPlaceOrderView view)
            : base(view, PlaceOrderPane.Handicap)
        {

        }

        #endregion

        #region 事件

        /// <summary>
        /// Receives every OrderDataArgs from the shared order store between InitOnLoad and Cleanup;
        /// nothing is raised while it is unassigned.
        /// </summary>
        public Action<OrderDataArgs> OrderDataChanged;

        #endregion

        #region 生命周期方法

        public override void Cleanup()
        {
            base.Cleanup();
            // Removes the same handler added in InitOnLoad; otherwise the DataManager singleton's
            // event keeps this instance reachable and keeps forwarding to it.
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged -= OrderData_OrderDataChanged;
        }

        public override void InitOnLoad()
        {
            base.InitOnLoad();
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged += OrderData_OrderDataChanged;
        }

        /// <summary>
        /// Only stores the reference; row counts appear on the next SetHandicapOrderNum or contract
        /// change.
        /// </summary>
        public void SetHandicapViewModel(HandicapViewModel handicapVM)
        {
            this.HandicapVM = handicapVM;
        }
        #endregion

        #region 数据方法

        protected override void SetSelectedTradeAccount()
        {
            base.SetSelectedTradeAccount();
            // A different account selection changes which orders FilterOrderList keeps, so the row
            // counts are rebuilt.
            SetHandicapOrderNum();
        }

        protected override void SetContractCode(NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
        {
            base.SetContractCode(codeId, sendgangedmsg, ignoreCode);
            // With an empty code the base class still runs, but the handicap is neither
            // re-totalled nor pointed at the code.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }
            // Totals are summed from the rows as they stand, before the next call points
            // HandicapVM at the new code.
            GetTotalNumForHandicap();
            InitHandicapDataForCodeId();
        }

        protected override void OnDataDeepLevelDataChanged()
        {
            base.OnDataDeepLevelDataChanged();
            // When UseAllTick is true, no refresh is pushed from depth updates.
            if(HandicapVM != null && !HandicapVM.UseAllTick)
            {
                ActionRefreshHandicap?.Invoke();
            }
        }
        /// <summary>
        /// All five radio flags are re-raised because changing the rule can flip any of them, one
        /// to true and another to false.
        /// </summary>
        protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            base.SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
            RaisePropertyChanged(nameof(this.IsUserDefVolume));
            RaisePropertyChanged(nameof(this.IsFixdAmount));
            RaisePropertyChanged(nameof(this.IsFixedCapitalRatio));
            RaisePropertyChanged(nameof(this.IsMarketValue));
            RaisePropertyChanged(nameof(this.IsLever));
        }

        internal void InitHandicapDataForCodeId()
        {
            if (HandicapVM != null)
            {
                HandicapVM.SetContractCode(CurrentCodeId);
            }
        }

        public void SetCenterPrice(DateTime time, double price)
        {
            if (HandicapVM != null)
            {
                HandicapVM.SetCenterPrice(time, price);
            }
        }

        /// <summary>
        /// For each row, the counts are cleared and then the OrderVolume of every filtered order
        /// whose price matches the row (via DoubleEquals) is added, buy and sell kept apart. Every
        /// direction other than Buy counts as sell, and rows with no match keep an empty string
        /// rather than "0". Example: buy orders of 3 and 5 at 10.5 set that row's BuyOrderNum to
        /// "8".
        /// </summary>
        public override void SetHandicapOrderNum()
        {
            if (HandicapVM == null || HandicapVM.HandicapList == null || HandicapVM.HandicapList.Count == 0)
            {
                return;
            }
            List<OrderEntity> tmpOrderEntity = GetOrderList();
            long buyNum = 0;
            long sellNum = 0;
            // The totals are zeroed here and recomputed from the rebuilt rows at the end.
            HandicapVM.TotalBuyOrderNum = 0;
            HandicapVM.TotalSellOrderNum = 0;
            foreach (HandicapEntity entity in HandicapVM.HandicapList)
            {
                entity.BuyOrderNum = "";
                entity.SellOrderNum = "";
                buyNum = sellNum = 0;
                if (tmpOrderEntity != null && tmpOrderEntity.Count > 0)
                {
                    foreach (OrderEntity order in tmpOrderEntity)
                    {
                        if (CyvaNix.Common.ClientUtils.DoubleEquals(order.Price, entity.Price))
                        {
                            if (order.Direct == Direct.Buy)
                            {
                                buyNum += order.OrderVolume;
                                entity.BuyOrderNum = buyNum.ToString();
                            }
                            else
                            {
                                sellNum += order.OrderVolume;
                                entity.SellOrderNum = sellNum.ToString();
                            }
                        }
                    }
                }
            }
            GetTotalNumForHandicap();
        }

        /// <summary>
        /// Adds up the row strings with int.Parse and skips empty ones. Example: rows "8" and "2"
        /// give a TotalBuyOrderNum of 10.
        /// </summary>
        public void GetTotalNumForHandicap()
        {
            if (HandicapVM == null || HandicapVM.HandicapList == null || HandicapVM.HandicapList.Count == 0)
            {
                return;
            }
            HandicapVM.TotalBuyOrderNum = 0;
            HandicapVM.TotalSellOrderNum = 0;
            foreach (HandicapEntity entity in HandicapVM.HandicapList)
            {
                if (!string.IsNullOrEmpty(entity.BuyOrderNum))
                {
                    HandicapVM.TotalBuyOrderNum += int.Parse(entity.BuyOrderNum);
                }
                if (!string.IsNullOrEmpty(entity.SellOrderNum))
                {
                    HandicapVM.TotalSellOrderNum += int.Parse(entity.SellOrderNum);
                }
            }
        }

        /// <summary>
        /// Never returns null; an empty list comes back when the store returns null or nothing.
        /// </summary>
        private List<OrderEntity> GetOrderList()
        {
            List<OrderEntity> filterOrderList = new List<OrderEntity>();
            List<OrderEntity> tmpOrderEntityList = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
            if (tmpOrderEntityList == null || tmpOrderEntityList.Count == 0)
            {
                return filterOrderList;
            }
            filterOrderList = FilterOrderList(tmpOrderEntityList);
            return filterOrderList;
        }

        /// <summary>
        /// Keeps orders that belong to a selected account and to CurrentCodeId and are Unfilled or
        /// PartiallyFilled. An order is added once per matching account entry, so an account ID
        /// listed twice in SelectedTradeAccounts adds its orders twice.
        /// </summary>
        private List<OrderEntity> FilterOrderList(List<OrderEntity> tempOrderList)
        {
            List<OrderEntity> orderList = new List<OrderEntity>();
            foreach (OrderEntity orderEntity in tempOrderList)
            {
                foreach (NativeTradeAccountID acId in SelectedTradeAccounts)
                {
                    if (orderEntity.TradeAccount.Equals(acId))
                    {
                        if (orderEntity.CodeID.Equals(CurrentCodeId) && (orderEntity.Status == OrderStatus.Unfilled || orderEntity.Status == OrderStatus.PartiallyFilled))
                        {
                            orderList.Add(orderEntity);
                        }
                    }
                }
            }
            return orderList;
        }

        /// <summary>
        /// Sends only the checked confirmation entries and shows a prompt if none are checked. The
        /// quantity is summed over all checked entries before sending.
        /// </summary>
        public override void SendHandicapPlaceOrderCmdExecute()
        {
            ImplementRule openRule = GetOpenImplementRule();
            List<PlaceOrder> list = new List<PlaceOrder>();
            foreach (PlaceOrderEntity entity in RspPlaceOrderList)
            {
                if (entity.IsChecked)
                {
                    list.Add(entity.PO);
                }
            }
            double quantity = 0;
            foreach (PlaceOrder order in list)
            {
                quantity += order.quantity;
            }
            if (list.Count == 0)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请勾选需要发送的条目");
                return;
            }
            // The first checked order's direction decides which column is bumped, and its price,
            // compared with ==, picks the row.
            if (list[0].detail.direct.IsBuy())
            {
                double buyNum = 0;
                // PlaceHandicapOrder returns once the task is queued, so the row is bumped before
                // the trade center answers. Example: a row showing "4" plus a quantity of 2
                // becomes "6".
                PlaceHandicapOrder(list, openRule);
                foreach (HandicapEntity entity in HandicapVM.HandicapList)
                {
                    if (entity.Price == list[0].detail.price)
                    {
                        if (string.IsNullOrEmpty(entity.BuyOrderNum))
                        {
                            buyNum = quantity;
                        }
                        else
                        {
                            buyNum = double.Parse(entity.BuyOrderNum) + quantity;
                        }
                        entity.BuyOrderNum = buyNum.ToString();
                    }
                }
            }
            else
            {
                double sellNum = 0;
                PlaceHandicapOrder(list, openRule);
                foreach (HandicapEntity entity in HandicapVM.HandicapList)
                {
                    if (entity.Price == list[0].detail.price)
                    {
                        if (string.IsNullOrEmpty(entity.SellOrderNum))
                        {
                            sellNum = quantity;
                        }
                        else
                        {
                            sellNum = double.Parse(entity.SellOrderNum) + quantity;
                        }
                        entity.SellOrderNum = sellNum.ToString();
                    }
                }
            }
            // Recomputes the rows from the order store, replacing the bumped values with what the
            // store holds at that moment, then closes the confirmation.
            SetHandicapOrderNum();
            placeOrderView.HideConfirmPlaceOrder();
        }

        /// <summary>
        /// A null row or a failed ValidatePlaceOrder ends the call before any price state changes.
        /// </summary>
        public override void HandicapBuyCmdExecute(HandicapEntity handicap)
        {
            string vDirect = Direct.Buy.ToString();
            if (handicap == null)
            {
                return;
            }
            if (!ValidatePlaceOrder())
            {
                return;
            }
            PoEntity.PlaceOrderDisplayPrice.BuyPrice = handicap.Price;
            // The price type and price are set before CalcPlaceOrder builds the list, so the
            // orders are built at the row's price.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            PoEntityPrice = handicap.Price;
            var poList = CalcPlaceOrder(vDirect);
            SetOrderSoure(poList);
            foreach (PlaceOrderEntity it in RspPlaceOrderList)
            {
                // Each confirmation entry gets the row price and its display string formatted for
                // the current contract.
                it.PO.detail.price = handicap.Price;
                it.ShowPlacePrice = CommonHelper.FormatNumberString(handicap.Price, CurrentCodeId);
            }
            UpdateConfirmPoSummaries();
            double quantity = 0;
            foreach (PlaceOrder order in poList)
            {
                quantity += order.quantity;
            }
            // Without the dialog, the orders are sent now and the row's buy count grows by the
            // total quantity. With the dialog, nothing is sent here.
            if (!IsShowOrderDialog)
            {
                ImplementRule openRule = GetOpenImplementRule();
                PlaceHandicapOrder(poList, openRule);
                double buyNum = 0;
                if (string.IsNullOrEmpty(handicap.BuyOrderNum))
                {
                    buyNum = quantity;
                }
                else
                {
                    buyNum = double.Parse(handicap.BuyOrderNum) + quantity;
                }
                handicap.BuyOrderNum = buyNum.ToString();
            }
            else
            {
                placeOrderView.ShowConfirmPlaceOrder(this, PlaceOrderPane.Handicap);
            }
        }

        /// <summary>
        /// Works like PlaceHandicapOrder but sends with TiggerOpenImplementRule, which is refreshed
        /// inside the task, uses its own failure prefix and does no navigation.
        /// </summary>
        protected void PlaceTriggerHandicapOrder(List<PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (PlaceOrder order in poList)
                {
                    order.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                }
                SetTiggerOpenImplementRule();
                var callResult = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, TiggerOpenImplementRule);//构建下单接口
                if (callResult.errCode != 0)
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Prompt, string.Format("触发单失败: {0}", callResult.errMsg));
                }
                // The list is recorded in the order store and the rule is saved even when errCode
                // reports a failure.
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
                SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
            });
        }

        /// <summary>
        /// Mirrors HandicapBuyCmdExecute for the sell column, and after an immediate send it also
        /// reruns SetHandicapOrderNum.
        /// </summary>
        public override void HandicapSellCmdExecute(HandicapEntity handicap)
        {
            string vDirect = Direct.Sell.ToString();
            if (handicap == null)
            {
                return;

            }
            if (!ValidatePlaceOrder())
            {
                return;
            }
            PoEntity.PlaceOrderDisplayPrice.BuyPrice = handicap.Price;
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            PoEntityPrice = handicap.Price;
            var poList = CalcPlaceOrder(vDirect);
            SetOrderSoure(poList);
            foreach(PlaceOrderEntity it in RspPlaceOrderList)
            {
                it.PO.detail.price = handicap.Price;
                it.ShowPlacePrice = CommonHelper.FormatNumberString(handicap.Price, CurrentCodeId);
            }
            UpdateConfirmPoSummaries();
            double quantity = 0;
            foreach (PlaceOrder order in poList)
            {
                quantity += order.quantity;
            }
            if (!IsShowOrderDialog)
            {
                ImplementRule openRule = GetOpenImplementRule();
                PlaceHandicapOrder(poList, openRule);
                double sellNum = 0;
                if (string.IsNullOrEmpty(handicap.SellOrderNum))
                {
                    sellNum = quantity;
                }
                else
                {
                    sellNum = double.Parse(handicap.SellOrderNum) + quantity;
                }
                handicap.SellOrderNum = sellNum.ToString();
                SetHandicapOrderNum();
            }
            else
            {
                placeOrderView.ShowConfirmPlaceOrder(this, PlaceOrderPane.Handicap);
            }
        }

        /// <summary>
        /// Stamps the pane's order source on the calling thread so the entries carry it before any
        /// confirmation; a null list is skipped.
        /// </summary>
        private void SetOrderSoure(List<PlaceOrder> poList)
        {
            if (poList != null)
            {
                foreach (var po in poList)
                {
                    po.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                }
            }
        }
        /// <summary>
        /// Returns on a null or empty list. Otherwise the task stamps the source, calls
        /// ReqPlaceOrder, prompts when errCode is nonzero, records the list and saves the last
        /// rule, then navigates.
        /// </summary>
        protected void PlaceHandicapOrder(List<PlaceOrder> poList, ImplementRule openImplementRule)
        {
            if (poList == null || poList.Count < 1)
            {
                return;
            }
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (PlaceOrder order in poList)
                {
                    order.detail.orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex);
                }

                var callResult = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, openImplementRule);//构建下单接口
                if (callResult.errCode != 0)
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Prompt, string.Format("下单失败: {0}", callResult.errMsg));
                }
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
                SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
                // Jump2OrderAction takes precedence over IsJump2Order. Control.Invoke runs the
                // action on the main form's thread and blocks this worker until it finishes; a
                // null MainForm skips the navigation.
                if (Jump2OrderAction != null)
                {
                    AppHelper.MainForm?.Invoke(new Action(() =>
                    {
                        Jump2OrderAction.Invoke();
                    }));
                }
                else if (IsJump2Order)
                {
                    AppHelper.MainForm?.Invoke(new Action(() =>
                    {
                        Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowAccountPages();
                    }));
                }
            });
        }
        #endregion

        #region 事件方法
        /// <summary>
        /// Only forwards the store event; no counts are rebuilt here.
        /// </summary>
        private void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
        {
            OrderDataChanged?.Invoke(e);
        }

        #endregion
    }
}
