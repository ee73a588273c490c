/*
 * Shows history trades. SetData stores the given list, and LoadTradeData indexes each entity in
 * the inherited tradeEntityDic by its GetTrade() key, then binds the list.
 */
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using ITradeList = DalnoTia.Modules.Account.ViewModel.DataList.ITradeList;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class HistoryTradeListViewModel : TradeListViewModel
    {
        List<TradeEntity> m_lsDatas = new List<TradeEntity>();
        public HistoryTradeListViewModel(ITradeList view)
            : base(view, true)
        {
            this.TradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion.History;
        }

        /// <summary>
        /// Before any SetData call, this binds the initial empty list.
        /// </summary>
        protected override void LoadTradeData()
        {
            List<TradeEntity> tradeEntities = m_lsDatas;
            foreach (var item in tradeEntities)
            {
                // A later entity with the same key replaces the earlier dictionary entry, while
                // the bound list still holds both.
                this.tradeEntityDic.AddOrUpdate(item.GetTrade(), item, (old, kevValue) => item);
            }
            BindDataSource(tradeEntities);
        }
        public override void SetData(List<TradeEntity> lsDatas)
        {
            m_lsDatas = lsDatas;
            LoadTradeData();
        }
    }
}
