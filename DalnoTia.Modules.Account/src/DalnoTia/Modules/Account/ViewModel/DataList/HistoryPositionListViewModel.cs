/*
 * Shows historical positions: SetData stores the given list and its source mode, then
 * LoadPositionData filters that list, keeps entries that pass FilterHandler for the linked trade
 * accounts, recomputes summaries and binds the result. Each reload starts again from the stored
 * list.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Rpt.Views;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 历史持仓
    /// </summary>
    public class HistoryPositionListViewModel : PositionListViewModel
    {
        SourceMode sourceMode;

        List<PositionSizeEntity> m_lsDatas = new List<PositionSizeEntity>();

        public HistoryPositionListViewModel(IPositionList view, EShowTradeAccountMode showTradeAccountMode)
            : base(view, showTradeAccountMode, true)
        {
            // Fixes the trade region to History for the lifetime of this view model.
            TradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion.History;
        }
        public override SourceMode SourceMode { get { return sourceMode; } }
        public override void SetData(List<PositionSizeEntity> lsDatas, SourceMode scMode)
        {
            sourceMode = scMode;
            // Keeps the caller's list itself, not a copy, so later reloads see changes made to it.
            m_lsDatas = lsDatas;
            LoadPositionData();
        }
        protected override void LoadPositionData()
        {
            GangedMsg aGangMsg;
            if (!TryGetGangedMsg(out aGangMsg))
            {
                SetPageGangedMsg(aGangMsg.PageCode);//设置联动状态
            }

            List<PositionSizeEntity> lsSummary = FilterPositionSizeList(m_lsDatas);
            List<PositionSizeEntity> selectedlist = new List<PositionSizeEntity>();

            foreach (var aEnt in lsSummary)
            {
                if (FilterHandler(aEnt, aGangMsg.TradeAccounts))
                {
                    selectedlist.Add(aEnt);
                }
            }

            // Summaries use the same selected rows that are bound, so the totals match the
            // displayed rows.
            UpdateSummaries(selectedlist);

            BindDataSource(selectedlist);
        }
    }
}
