/*
 * Shows the live trade list: on load it takes the page's linked account selection, filters the
 * shared trade store down to matching trades and binds them, then keeps the list current from
 * store change events. Account-data changes only ask the view to show its account column. Trade
 * changes go to the base class's incremental refresh, with a remove action turning into deletions.
 * Handlers are attached in InitEvent and detached in Cleanup after the base has cleared its trade
 * dictionary.
 */
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class RealTradeListViewModel : TradeListViewModel
    {
        public RealTradeListViewModel(ITradeList view)
            : base(view, false)
        { }

        protected override void InitEvent()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged += TradeData_TradeDataChanged;
        }

        public override void Cleanup()
        {
            base.Cleanup();

            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged -= TradeData_TradeDataChanged;
        }

        protected override void LoadTradeData()
        {
            GangedMsg gangedMsg;
            // If no linked message is found, the page's linked state is set from the returned
            // message's page code; filtering then uses that message's account list either way.
            var getGangedMsg = TryGetGangedMsg(out gangedMsg);
            if (!getGangedMsg)
                SetPageGangedMsg(gangedMsg.PageCode);

            FilterData(gangedMsg.TradeAccounts);
        }

        protected override void FilterData(List<TradeAccountEntity> tradeAccounts)
        {
            var tradelist = DataManager.Instance.DataCenter.TradeData.GetTradeEntityList();
            FilterData(tradelist, tradeAccounts);
        }

        private void FilterData(List<TradeEntity> tradelist, List<TradeAccountEntity> tradeAccounts)
        {
            var dataList = new List<TradeEntity>();
            foreach (var tradeEntity in tradelist)
            {
                if (FilterHandler(tradeEntity, tradeAccounts))
                {
                    dataList.Add(tradeEntity);
                    // Each kept trade is also indexed by its trade record so later change events
                    // can find it; a repeated key keeps the latest entity.
                    tradeEntityDic.AddOrUpdate(tradeEntity.GetTrade(), tradeEntity, (old, kevValue) => tradeEntity);
                }
            }
            BindDataSource(dataList);
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            var view = this.view as ITradeList;
            view?.ShowAccIdColumn();
        }

        private void TradeData_TradeDataChanged(object sender, TradeDataArgs e)
        {
            RefreshTradeData(e.ChangedTEList, e.Action == DataCollectionChangedAction.Remove);
        }
    }
}
