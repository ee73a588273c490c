using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Interface;
using HandicapEntity = DalnoTia.Modules.Trader.Model.HandicapEntity;

namespace DalnoTia.Modules.Trader.ViewModel.Handicap
{
    /// <summary>
    /// Order pane of the depth (handicap) table: it shares one HandicapViewModel with the table
    /// and writes the selected accounts' working orders and available positions onto its rows.
    /// </summary>
    public class HandicapOrderViewModel : BaseTradeViewModel
    {
        public HandicapViewModel HandicapVM { get; private set; }

        public Action ActionRefreshHandicap;

        public Action<OrderDataArgs> OrderDataChanged;

        public Action<PositionSizeDataArgs> PositionSizeDataChanged;

        public HandicapOrderViewModel(IPlaceOrderView view)
            : base(view, PlaceOrderPane.Handicap, EInputGoodsType.Future)
        {
        }

        /// <summary>
        /// Undoes the subscriptions made in InitOnLoad; keep the two in step.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged -= OrderData_OrderDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
        }

        public override void InitOnLoad()
        {
            base.InitOnLoad();
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged += OrderData_OrderDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
        }

        public void SetHandicapViewModel(HandicapViewModel handicapVM)
        {
            this.HandicapVM = handicapVM;
        }

        internal void InitHandicapDataForCodeId()
        {
            HandicapVM?.SetContractCode(CurrentCodeId, false);
        }

        protected override void SetContractCode(NativeCodeID codeId, bool sendgangedmsg, bool ignoreCode = false)
        {
            base.SetContractCode(codeId, sendgangedmsg, ignoreCode);
            // An empty code leaves the table on its previous contract.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }
            InitHandicapDataForCodeId();
        }

        protected override void OnDataDeepLevelDataChanged()
        {
            base.OnDataDeepLevelDataChanged();
            // The table follows the depth only when it is not driven by every tick.
            if (HandicapVM != null && !HandicapVM.UseAllTick)
            {
                ActionRefreshHandicap?.Invoke();
            }
        }

        /// <summary>
        /// Pending-volume figures depend on the selected accounts, so they are rebuilt after the
        /// account changes.
        /// </summary>
        protected override void SetSelectedTradeAccount()
        {
            base.SetSelectedTradeAccount();
            SetHandicapOrderNum();
            SetHandicapPositionSizeNum();
        }

        /// <summary>
        /// Sums, per price row, the unfilled volume of the selected accounts' working orders in the
        /// current contract: buys into BuyOrderNum and sells into SellOrderNum.
        /// </summary>
        public void SetHandicapOrderNum()
        {
            if (HandicapVM?.HandicapList == null || HandicapVM.HandicapList.Count == 0)
            {
                return;
            }
            var orders = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList()
                .Where(o => (o.Status == OrderStatus.Unfilled || o.Status == OrderStatus.PartiallyFilled)
                            && o.CodeID.id == CurrentCodeId.id
                            && SelectedTradeAccounts.Any(a => a.Equals(o.TradeAccount)))
                .ToList();
            long totalBuy = 0, totalSell = 0;
            foreach (HandicapEntity entity in HandicapVM.HandicapList)
            {
                entity.BuyOrderNum = orders.Where(o => o.Direct == Direct.Buy && ClientUtils.DoubleEquals(o.Price, entity.Price)).Sum(o => o.SurplusVolume);
                entity.SellOrderNum = orders.Where(o => o.Direct != Direct.Buy && ClientUtils.DoubleEquals(o.Price, entity.Price)).Sum(o => o.SurplusVolume);
                totalBuy += entity.BuyOrderNum;
                totalSell += entity.SellOrderNum;
            }
            HandicapVM.TotalBuyOrderNum = totalBuy;
            HandicapVM.TotalSellOrderNum = totalSell;
            ActionRefreshHandicap?.Invoke();
        }

        /// <summary>
        /// Writes the selected accounts' available long and short positions in the current
        /// contract onto the rows at their average open prices.
        /// </summary>
        public void SetHandicapPositionSizeNum()
        {
            if (HandicapVM?.HandicapList == null || HandicapVM.HandicapList.Count == 0)
            {
                return;
            }
            var positions = (GetPositionSizeList() ?? new List<PositionSizeEntity>())
                .Where(p => p.CodeID.id == CurrentCodeId.id
                            && SelectedTradeAccounts.Any(a => a.Equals(p.GetTradeAccountID())))
                .ToList();
            foreach (HandicapEntity entity in HandicapVM.HandicapList)
            {
                entity.LongAvailablePosition = positions.Where(p => HandicapVM.IsInHandicapPrice(entity.Price, p.LongAvgPriceO)).Sum(p => p.LongAvailablePosition);
                entity.ShortAvailablePosition = positions.Where(p => HandicapVM.IsInHandicapPrice(entity.Price, p.ShortAvgPriceO)).Sum(p => p.ShortAvailablePosition);
            }
            ActionRefreshHandicap?.Invoke();
        }

        private void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
        {
            OrderDataChanged?.Invoke(e);
        }

        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            PositionSizeDataChanged?.Invoke(e);
        }
    }
}
