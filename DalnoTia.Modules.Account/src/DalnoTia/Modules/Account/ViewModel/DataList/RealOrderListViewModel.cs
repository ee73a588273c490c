/*
 * Shows real-account orders: reads every order from the data center, sets status text, keeps those
 * passing FilterHandler for the linked trade accounts, records them in orderEntityDic and binds
 * them. Account and order change events are attached in InitEvent and detached in Cleanup.
 */
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class RealOrderListViewModel : OrderListViewModel
    {
        public RealOrderListViewModel(IOrderList view)
            : base(view, false)
        {
        }

        protected override void InitEvent()
        {
            // A fresh delegate is added here, and Cleanup can remove it with another fresh one
            // because delegates with the same target and method compare equal.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += new EventHandler<TradeAccountArgs>(TradeAccountData_TradeAccountDataChanged);
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged += OrderData_OrderDataChanged;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= new EventHandler<TradeAccountArgs>(TradeAccountData_TradeAccountDataChanged);
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged -= OrderData_OrderDataChanged;
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            (view as IOrderList)?.ShowAccIdColumn();
        }

        private void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
        {
            // Only Remove actions pass true, letting the base refresh drop the changed entities;
            // every other action passes false.
            RefreshOrderData(e.ChangedOEList, e.Action == DataCollectionChangedAction.Remove);
        }

        protected override void LoadOrderData()
        {
            GangedMsg gangedMsg;
            // If no ganged message is obtained, the page's message is set from its page code
            // before filtering by its trade accounts.
            if (!TryGetGangedMsg(out gangedMsg))
                SetPageGangedMsg(gangedMsg.PageCode);
            FilterData(gangedMsg.TradeAccounts);
        }

        protected override void FilterData(List<TradeAccountEntity> tradeAccounts)
        {
            List<OrderEntity> list = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
            foreach (var item in list)
            {
                // Status text is set before filtering, so each bound entity already carries the
                // display text for its Status.
                item.StatusText = CommonHelper.GetOrderStatusText(item.Status);
            }
            FilterData(list, tradeAccounts);
        }

        private void FilterData(List<OrderEntity> orderlist, List<TradeAccountEntity> tradeAccounts)
        {
            List<OrderEntity> datasource = new List<OrderEntity>();
            foreach (var orderEntity in orderlist)
            {
                if (FilterHandler(orderEntity, tradeAccounts))
                {
                    datasource.Add(orderEntity);
                    // The update delegate returns the new entity, so an order whose GetOrder() key
                    // is already present replaces the stored one.
                    this.orderEntityDic.AddOrUpdate(orderEntity.GetOrder(), orderEntity, (old, kevValue) => orderEntity);
                }
            }
            this.BindDataSource(datasource);
        }
    }
}
