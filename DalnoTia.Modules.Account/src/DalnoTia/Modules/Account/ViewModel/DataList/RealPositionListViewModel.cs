/*
 * Shows real-account positions: the data center's list goes through FilterPositionSizeList,
 * entries passing FilterHandler for the linked trade accounts are kept, summaries are updated from
 * that subset and it is bound. Account and position change events are attached in InitEvent and
 * detached in Cleanup.
 */
using System.Collections.Generic;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class RealPositionListViewModel : PositionListViewModel
    {
        public RealPositionListViewModel(IPositionList view, EShowTradeAccountMode showTradeAccountMode)
            : base(view, showTradeAccountMode, false)
        {
        }

        protected override void InitEvent()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += new System.EventHandler<TradeAccountArgs>(TradeAccountData_TradeAccountDataChanged);
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Removing a fresh delegate works because it equals the one added in InitEvent, having
            // the same target and method.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= new System.EventHandler<TradeAccountArgs>(TradeAccountData_TradeAccountDataChanged);
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
        }

        protected override void LoadPositionData()
        {
            GangedMsg gangedMsg;
            // If no ganged message is obtained, the page's message is set from its page code, and
            // its trade accounts then drive the filter.
            if (!TryGetGangedMsg(out gangedMsg))
                SetPageGangedMsg(gangedMsg.PageCode);

            List<PositionSizeEntity> list = FilterPositionSizeList(DataManager.Instance.DataCenter.PsData.GetPositionList());
            List<PositionSizeEntity> datasource = new List<PositionSizeEntity>();
            foreach (var entity in list)
            {
                if (FilterHandler(entity, gangedMsg.TradeAccounts))
                    datasource.Add(entity);
            }
            // Summaries come from the filtered list, so totals cover only the rows that are bound.
            UpdateSummaries(datasource);
            BindDataSource(datasource);
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            (view as IPositionList)?.ShowAccIdColumn();
        }

        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            // Only Remove actions pass true to the base refresh; other actions pass false.
            RefreshPositionData(e.ChangedPSEList, e.Action == DataCollectionChangedAction.Remove);
        }
    }
}
