/*
 * Drives the stock price-ladder (handicap) order pane. Clicking a buy or sell level either places
 * orders at that level's price right away or opens a confirmation view. Sending from that view
 * places the checked rows. Orders are sent on a background task. The errors and the optional jump
 * to the account pages are marshalled back through the main form. Each level's BuyOrderNum and
 * SellOrderNum strings are first raised by the quantity just sent, then rebuilt from the data
 * center's working orders for the selected accounts and current code. The attached
 * HandicapViewModel must be set through SetHandicapViewModel; until then, the ladder methods do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.ViewModels.Trade.Future;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Stock
{
	public class StockHandicapOrderViewModel : BriviVik.Modules.Smart.ViewModel.BaseHandicapOrderViewModel
	{
		/// <summary>
		/// Set by the owner. It runs when deep-level data changes and the attached handicap view is
		/// not in all-tick mode.
		/// </summary>
		public Action ActionRefreshHandicap;
		/// <summary>
		/// Receives every order-data event from the data center, forwarded by
		/// OrderData_OrderDataChanged.
		/// </summary>
		public Action<OrderDataArgs> OrderDataChanged;

		public HandicapViewModel HandicapVM { get; private set; }

		/// <summary>
		/// IsMarket, IsUserDefVolumne and IsLevel act as a radio group over
		/// SelectedPlaceOrderRuleType. Setting one to true selects its rule, and setting it to
		/// false is ignored.
		/// </summary>
		public bool IsMarket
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

		public bool IsUserDefVolumne
		{
			get { return SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume; }
			set
			{
				if (value)
				{
					SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
				}
			}
		}

		public bool IsLevel
		{
			get { return SelectedPlaceOrderRuleType == ETraderVolumeRule.Lever; }
			set
			{
				if (value)
				{
					SelectedPlaceOrderRuleType = ETraderVolumeRule.Lever;
				}
			}
		}

		public override string Unit
		{
			get
			{
				return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType, CurrentCodeId);
			}
		}

		public StockHandicapOrderViewModel(IPlaceOrderView view) : base(view, PlaceOrderPane.Handicap)
		{
			// Subscribes to the data center's order events. Cleanup must run to detach this
			// handler from the shared DataManager instance.
			QunantityUnitDesc = "股";
			DataManager.Instance.DataCenter.OrderData.OrderDataChanged += OrderData_OrderDataChanged; ;
		}

		public override void Cleanup()
		{
			base.Cleanup();
			DataManager.Instance.DataCenter.OrderData.OrderDataChanged -= OrderData_OrderDataChanged; ;
		}

		public void SetHandicapViewModel(HandicapViewModel handicapVM)
		{
			HandicapVM = handicapVM;
		}

		protected override bool CanAddTradeAccount(TradeAccountEntity accountEntity)
		{
			// Only stock accounts can be added to this pane.
			return accountEntity.IsStockAccount;
		}

		protected override void SetSelectedTradeAccount()
		{
			base.SetSelectedTradeAccount();
			// Per-level counts depend on the selected accounts, so they are rebuilt after the
			// selection changes.
			SetHandicapOrderNum();
		}

		protected override void SetContractCode(torsafen.NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
		{
			base.SetContractCode(codeId, sendgangedmsg, ignoreCode);
			// The base update still runs for an empty code, but the totals and the ladder refresh
			// are skipped.
			if (string.IsNullOrEmpty(codeId.code))
			{
				return;
			}
			GetTotalNumForHandicap();
			//更新五档
			InitHandicapDataForCodeId();
		}

		/// <summary>
		/// Does not call the base method. It only re-raises the three radio flags and resets the
		/// rule-setting state.
		/// </summary>
		protected override void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
		{
			RaisePropertyChanged("IsMarket");
			RaisePropertyChanged("IsUserDefVolumne");
			RaisePropertyChanged("IsLevel");
			ResetEnablePlaceOrderRuleSetting();
		}

		protected override void OnDataDeepLevelDataChanged()
		{
			base.OnDataDeepLevelDataChanged();
			if (HandicapVM!=null && !HandicapVM.UseAllTick)
			{
				ActionRefreshHandicap?.Invoke();
			}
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
		/// For each ladder level, sums OrderVolume over the filtered working orders whose price
		/// matches the level (via DoubleEquals), kept separately for buy and sell. For example, buy
		/// orders of 100 and 200 at 10.50 give BuyOrderNum "300" on that level, and SellOrderNum
		/// stays "". A level with no matching orders is left with empty strings.
		/// </summary>
		public override void SetHandicapOrderNum()
		{
			if (HandicapVM == null || HandicapVM.HandicapList == null || HandicapVM.HandicapList.Count == 0)
			{
				return;
			}

			List<OrderEntity> HandicapOrderList = GetOrderList();

			long QtyUnfilledBuy = 0;
			long QtyUnfilledSell = 0;
			HandicapVM.TotalBuyOrderNum = 0;
			HandicapVM.TotalSellOrderNum = 0;

			foreach (var hp in HandicapVM.HandicapList)
			{
				hp.BuyOrderNum = "";
				hp.SellOrderNum = "";
				// The running sums restart at every level, so each string holds only that level's
				// volume.
				QtyUnfilledBuy = QtyUnfilledSell = 0;

				// With no working orders, the loop still visits every level, so all counts are
				// cleared.
				if (HandicapOrderList == null || HandicapOrderList.Count <= 0)
				{
					continue;
				}
				foreach (var order in HandicapOrderList)
				{
					if (ClientUtils.DoubleEquals(order.Price, hp.Price))
					{
						// Any direction other than Buy is counted on the sell side.
						if (order.Direct == Direct.Buy)
						{
							QtyUnfilledBuy += order.OrderVolume;
							hp.BuyOrderNum = QtyUnfilledBuy.ToString();
						}
						else
						{
							QtyUnfilledSell += order.OrderVolume;
							hp.SellOrderNum = QtyUnfilledSell.ToString();
						}
					}
				}
			}
			GetTotalNumForHandicap();
		}
		/// <summary>
		/// Sums the per-level strings into the two totals. For example, levels showing "300" and
		/// "200" on the buy side give TotalBuyOrderNum 500. Empty strings are skipped.
		/// </summary>
		public void GetTotalNumForHandicap()
		{
			if (HandicapVM == null || HandicapVM.HandicapList == null || HandicapVM.HandicapList.Count == 0)
			{
				return;
			}

			HandicapVM.TotalBuyOrderNum = 0;
			HandicapVM.TotalSellOrderNum = 0;
			foreach (var hp in HandicapVM.HandicapList)
			{
				if (!string.IsNullOrEmpty(hp.BuyOrderNum))
				{
					HandicapVM.TotalBuyOrderNum += int.Parse(hp.BuyOrderNum);
				}
				if (!string.IsNullOrEmpty(hp.SellOrderNum))
				{
					HandicapVM.TotalSellOrderNum += int.Parse(hp.SellOrderNum);
				}
			}
		}

		/// <summary>
		/// Returns an empty list, never null, when the data center has no orders.
		/// </summary>
		private List<OrderEntity> GetOrderList()
		{
			var orderLsit = new List<OrderEntity>();
			var tempOrderList = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
			if (tempOrderList == null || tempOrderList.Count == 0)
			{
				return orderLsit;
			}
			orderLsit = FilterOrderList(tempOrderList);
			return orderLsit;
		}

		/// <summary>
		/// Keeps an order only if its account is one of SelectedTradeAccounts, its code is
		/// CurrentCodeId, and its status is Unfilled or PartiallyFilled. An order is added once for
		/// each matching entry in SelectedTradeAccounts.
		/// </summary>
		private List<OrderEntity> FilterOrderList(List<OrderEntity> tempOrderList)
		{
			var newOrderList = new List<OrderEntity>();
			foreach (var order in tempOrderList)
			{
				foreach (var account in SelectedTradeAccounts)
				{
					if (order.TradeAccount.Equals(account))
					{
						if (order.CodeID.Equals(CurrentCodeId) && (order.Status == OrderStatus.Unfilled || order.Status == OrderStatus.PartiallyFilled))
						{
							newOrderList.Add(order);
						}
					}
				}

			}
			return newOrderList;
		}

		/// <summary>
		/// Sends only the checked rows of the confirmation list. The first checked buy row that
		/// fails the base-plus-increment lot check shows a message and stops the whole send, so
		/// nothing is placed.
		/// </summary>
		public override void SendHandicapPlaceOrderCmdExecute()
		{
			var implementRule = GetOpenImplementRule();
			var poList = new List<torsafen.FutureBiz.PlaceOrder>();
			foreach (var rspPlaceOrder in RspPlaceOrderList)
			{
				if (!rspPlaceOrder.IsChecked)
					continue;

				//判断证券买入数量是否满足基础下单数量增量条件
				
				if (rspPlaceOrder.Direct == Direct.Buy && !TradeHelper.IsRoundQuantity(rspPlaceOrder.Quantity, this.BaseShares, this.IncrementalShares)) {
					// Looked up only to put the symbol name into the lot-size message.
					var cpEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(rspPlaceOrder.CodeId.id, true, isIncludeFee: false);

					ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, string.Format("{0}下单数量必须减去{1}后，为{2}的整数倍", cpEntity.StrSymbolName, this.BaseShares, this.IncrementalShares));
					return;
				}	 
				poList.Add(rspPlaceOrder.PO);
			}
			if (poList.Count == 0)
			{
				//无提交条目
				ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "请勾选需要发送的条目");
				return;
			}


			// Total quantity of the batch. For example, checked rows of 100 and 200 give 300.
			double qty = 0;
			foreach (var po in poList)
			{
				qty += po.quantity;
			}

			// The first order's direction and price decide which side and level get the whole
			// batch quantity.
			if (poList[0].detail.direct.IsBuy())
			{
				double QtyUnfilledBuy = 0;
				// Returns at once, because the request runs on a task. The count added below is
				// raised before the order data reflects the new orders.
				PlaceHandicapOrder(poList, implementRule);
				foreach (var hp in HandicapVM.HandicapList)
				{
					if (hp.Price == poList[0].detail.price)
					{
						if (string.IsNullOrEmpty(hp.BuyOrderNum))
						{
							QtyUnfilledBuy = qty;
						}
						else
						{
							// An existing "100" plus a batch of 300 gives "400".
							QtyUnfilledBuy = double.Parse(hp.BuyOrderNum) + qty;
						}
						hp.BuyOrderNum = QtyUnfilledBuy.ToString();
					}
				}
			}
			else
			{
				double QtyUnfilledSell = 0;
				PlaceHandicapOrder(poList, implementRule);
				foreach (var hp in HandicapVM.HandicapList)
				{
					if (hp.Price == poList[0].detail.price)
					{
						if (string.IsNullOrEmpty(hp.SellOrderNum))
						{
							QtyUnfilledSell = qty;
						}
						else
						{
							QtyUnfilledSell = double.Parse(hp.SellOrderNum) + qty;
						}
						hp.SellOrderNum = QtyUnfilledSell.ToString();
					}
				}
			}
			// Rebuilds the counts from the current order data, then closes the confirmation view.
			SetHandicapOrderNum();
			placeOrderView.HideConfirmPlaceOrder();
		}

		/// <summary>
		/// Handles a click on a level's buy side. It validates first, then fixes the price type to
		/// AppointPrice at the level's price, builds the orders, and writes that price into every
		/// confirmation row. Without the order dialog, it places the orders and raises this level's
		/// BuyOrderNum by their total quantity. Otherwise it opens the confirmation view.
		/// </summary>
		public override void HandicapBuyCmdExecute(HandicapEntity handicap)
		{
			var side = Direct.Buy.ToString();
			if (handicap == null)
			{
				return;
			}
			if (!ValidatePlaceOrder())
			{
				return;
			}

			//设置定价模块充当五挡的下单报价类型 设为指定价
			PoEntity.PlaceOrderDisplayPrice.BuyPrice = handicap.Price;
			// These are set before CalcPlaceOrder. GetOpenImplementRule reads PoEntityPrice for
			// the AppointPrice rule, so the order of these steps matters.
			SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
			PoEntityPrice = handicap.Price;

			List<torsafen.FutureBiz.PlaceOrder> poList = CalcPlaceOrder(side);
			SetOrderSoure(poList);
			foreach (var x in RspPlaceOrderList)
			{
				x.PO.detail.price = handicap.Price;
				x.ShowPlacePrice = CommonHelper.FormatNumberString(handicap.Price, CurrentCodeId).ToString();
			}
			UpdateConfirmPoSummaries();
			double qty = 0;
			foreach (var po in poList)
			{
				qty += po.quantity;
			}
			if (!IsShowOrderDialog)
			{
				// The rule is built after the price type and price were set above, so it is an
				// AppointPrice rule.
				var implementRule = GetOpenImplementRule();
				PlaceHandicapOrder(poList, implementRule);
				double QtyUnfilledBuy = 0;
				if (string.IsNullOrEmpty(handicap.BuyOrderNum))
				{
					QtyUnfilledBuy = qty;
				}
				else
				{
					QtyUnfilledBuy = double.Parse(handicap.BuyOrderNum) + qty;
				}
				handicap.BuyOrderNum = QtyUnfilledBuy.ToString();
			}
			else
			{
				placeOrderView.ShowConfirmPlaceOrder(this, PlaceOrderPane.Handicap);
			}
		}

		/// <summary>
		/// Mirror of HandicapBuyCmdExecute for the sell side. On the direct path it also rebuilds
		/// all counts with SetHandicapOrderNum after raising SellOrderNum.
		/// </summary>
		public override void HandicapSellCmdExecute(HandicapEntity handicap)
		{
			var side = Direct.Sell.ToString();
			if (handicap == null)
			{
				return;
			}
			if (!ValidatePlaceOrder())
			{
				return;
			}

			//设置定价模块充当五挡的下单报价类型 设为指定价
			PoEntity.PlaceOrderDisplayPrice.BuyPrice = handicap.Price;
			SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
			PoEntityPrice = handicap.Price;
			List<torsafen.FutureBiz.PlaceOrder> poList = CalcPlaceOrder(side);
			SetOrderSoure(poList);
			if (poList != null)
			{
				foreach (var po in poList)
				{
					po.detail.orderSource = GetPlaceOrderSource(this.PlaceOrderPaneIndex);
				}
			}

			foreach (var x in RspPlaceOrderList)
			{
				x.PO.detail.price = handicap.Price;
				x.ShowPlacePrice = CommonHelper.FormatNumberString(handicap.Price, CurrentCodeId).ToString();
			};
			UpdateConfirmPoSummaries();
			double qty = 0;
			foreach (var po in poList)
			{
				qty += po.quantity;
			}
			if (!IsShowOrderDialog)
			{
				var implementRule = GetOpenImplementRule();
				PlaceHandicapOrder(poList, implementRule);
				// A level showing "200" that receives a sell of 100 shows "300" until the rebuild
				// below.
				double QtyUnfilledSell = 0;
				if (string.IsNullOrEmpty(handicap.SellOrderNum))
				{
					QtyUnfilledSell = qty;
				}
				else
				{
					QtyUnfilledSell = double.Parse(handicap.SellOrderNum) + qty;
				}
				handicap.SellOrderNum = QtyUnfilledSell.ToString();
				SetHandicapOrderNum();
			}
			else
			{
				placeOrderView.ShowConfirmPlaceOrder(this, PlaceOrderPane.Handicap);
			}
		}

		/// <summary>
		/// Stamps every order with the source for this pane's index. A null list is skipped.
		/// </summary>
		private void SetOrderSoure(List<torsafen.FutureBiz.PlaceOrder> poList)
		{
			if (poList != null)
			{
				foreach (var po in poList)
				{
					po.detail.orderSource = GetPlaceOrderSource(this.PlaceOrderPaneIndex);
				}
			}
		}

		public void PlaceTriggerOrderHandicap(List<torsafen.FutureBiz.PlaceOrder> poList)
		{
			PlaceTriggerHandicapOrder(poList);
		}

		#region Private Methods
		/// <summary>
		/// 五挡ragion
		/// </summary>
		/// <param name="poList"></param>
		/// <param name="openImplementRule"></param>
		protected void PlaceHandicapOrder(List<torsafen.FutureBiz.PlaceOrder> poList, torsafen.FutureBiz.ImplementRule openImplementRule)
		{
			// A null or empty list places nothing. Everything after this point runs on a pool
			// thread.
			if (poList == null || poList.Count < 1)
			{
				return;
			}

			Task.Run(() =>
			{
				foreach (var po in poList)
				{
					po.detail.orderSource = GetPlaceOrderSource(this.PlaceOrderPaneIndex);
				}

				// A nonzero errCode only shows errMsg. The order list is still recorded and the
				// rule is still saved afterwards.
				var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, openImplementRule);
				if (result.errCode != 0)
				{
					ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, string.Format("下单失败: {0}", result.errMsg));
				}
				DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
				//保存下单设置
				this.SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
				// Jump2OrderAction takes priority over IsJump2Order. Each jump is invoked through
				// the main form so that it runs on that form's thread.
				if (Jump2OrderAction != null)
				{
					AppHelper.MainForm?.Invoke(new Action(() => Jump2OrderAction.Invoke()));
				}
				else if (IsJump2Order)
				{
					AppHelper.MainForm?.Invoke(new Action(() => ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages()));
				}
			});
		}

		protected void PlaceTriggerHandicapOrder(List<torsafen.FutureBiz.PlaceOrder> poList)
		{
			if (poList == null || poList.Count < 1)
			{
				return;
			}

			Task.Run(() =>
			{
				foreach (var po in poList)
				{
					po.detail.orderSource = GetPlaceOrderSource(this.PlaceOrderPaneIndex);
				}

				// The trigger rule is rebuilt on the task immediately before the request, using
				// the settings current at that moment.
				SetTiggerOpenImplementRule();

				var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, TiggerOpenImplementRule);
				if (result.errCode != 0)
				{
					ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, string.Format("触发单失败: {0}", result.errMsg));
				}
				DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
				//保存下单设置
				this.SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue);
			});
		}

		/// <summary>
		/// In common mode, market, opponent and resting prices use NormOffset. An appointed price
		/// becomes PoEntityPrice plus the configured offset in ticks: 10.00 + 2 × 0.01 gives value
		/// 10.02. In the other mode, the offset comes from PoEntity.Offset, except that appointed
		/// and last price set it to 0. Price types not listed keep the default type with value 0.
		/// </summary>
		protected override torsafen.FutureBiz.ImplementRule GetOpenImplementRule()
		{
			var implementRule = new torsafen.FutureBiz.ImplementRule { value = 0, offset = 0 };
			if (IsCommonPlaceOrder)
			{
				implementRule.value = 0;
				implementRule.offset = 0;
				switch (SelectedPlaceOrderPriceType)
				{
					case PlaceOrderPriceType.MarketPrice:
						implementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
						implementRule.offset = this.NormOffset;
						break;
					case PlaceOrderPriceType.OpponentPrice:
						implementRule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
						implementRule.offset = this.NormOffset;
						break;
					case PlaceOrderPriceType.RestingPrice:
						implementRule.type = torsafen.FutureBiz.ImplementRuleType.RestingOrderPrice;
						implementRule.offset = this.NormOffset;
						break;
					case PlaceOrderPriceType.AppointPrice:
						implementRule.type = torsafen.FutureBiz.ImplementRuleType.AppointPrice;
						//设置中的指定价偏移量按最小价位变动换算
						implementRule.value = PoEntityPrice + SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AppointPriceOffset * CurrentCPEntity.PriceTick;
						implementRule.offset = 0;
						break;
					default:
						break;
				}
				return implementRule;
			}
			// Reached only when common mode is off.
			implementRule.offset = PoEntity.Offset;
			implementRule.value = 0;
			switch (SelectedPlaceOrderPriceType)
			{
				case PlaceOrderPriceType.AppointPrice:
					implementRule.type = torsafen.FutureBiz.ImplementRuleType.AppointPrice;
					implementRule.value = PoEntityPrice;
					implementRule.offset = 0;
					break;
				case PlaceOrderPriceType.LastPrice:
					implementRule.type = torsafen.FutureBiz.ImplementRuleType.LastPrice;
					implementRule.offset = 0;
					break;
				case PlaceOrderPriceType.MarketPrice:
					implementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
					break;
				case PlaceOrderPriceType.OpponentPrice:
					implementRule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
					break;
				case PlaceOrderPriceType.RestingPrice:
					implementRule.type = torsafen.FutureBiz.ImplementRuleType.RestingOrderPrice;
					break;
			}
			return implementRule;
		}

		/// <summary>
		/// Fills the shared TiggerOpenImplementRule in place instead of returning a new rule, after
		/// first resetting value to 0. In common mode, only the global stock settings matter: last
		/// price with no offset, or otherwise market price with the configured offset. In the other
		/// mode, any price type not listed falls back to market price.
		/// </summary>
		protected override void SetTiggerOpenImplementRule()
		{
			TiggerOpenImplementRule.value = 0;
			if (IsCommonPlaceOrder)
			{
				if (SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
				{
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.LastPrice;
					TiggerOpenImplementRule.offset = 0;
				}
				else
				{
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
					TiggerOpenImplementRule.offset = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.OpenTiggerOffset;
				}
				return;
			}

			// Most branches keep this offset. Appointed and last price overwrite it with 0.
			TiggerOpenImplementRule.offset = TriggerPoEntity.Offset;
			switch (OpenPlaceOrderPriceType)
			{
				case PlaceOrderPriceType.AppointPrice:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.AppointPrice;
					// An empty trigger price, or text that is not a number, gives value 0.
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
				case PlaceOrderPriceType.LastPrice:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.LastPrice;
					TiggerOpenImplementRule.offset = 0;
					break;
				case PlaceOrderPriceType.MarketPrice:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
					break;
				case PlaceOrderPriceType.OpponentPrice:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
					break;
				case PlaceOrderPriceType.RestingPrice:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.RestingOrderPrice;
					break;
				default:
					TiggerOpenImplementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
					break;
			}
		}

		#endregion

		/// <summary>
		/// Passes every order-data event on to the owner's callback, if one is set.
		/// </summary>
		void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
		{
			OrderDataChanged?.Invoke(e);
		}
	}
}
