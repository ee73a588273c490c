/*
 * Shows historical per-product (code type) positions in a DevExpress grid through a
 * PLinqInstantFeedbackSource. The source's GetEnumerable handler hands it the view model's
 * CodeTypePositionList. Init must run before anything else here: it creates the view model, wires
 * the handler and binds the source, and both the layout methods and the refresh read ViewModel.
 * Grid layouts are read, restored and saved under a key made of the code-type component, the
 * History region and the view model's DisplayType.
 */
using DevExpress.Data.PLinq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// 历史产品持仓
    /// </summary>
    public class HistoryCodeTypePositionList : BaseCodeTypePositionList
    {
        /// <summary>
        /// Owned by this control and bound as the grid's DataSource in place of the list itself; it
        /// asks for the rows only through its GetEnumerable event.
        /// </summary>
        private readonly PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            ViewModel = new HistoryCodeTypePositionListViewModel(this);

            pLinqInstantFeedbackSource.GetEnumerable += PLinqInstantFeedbackSource_GetEnumerable;

            gridControlTypePositionList.DataSource = pLinqInstantFeedbackSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // Stores the layout in CurrentLayoutConfig as well as returning it, because
            // SaveCurrentLayoutConfig later writes back whatever CurrentLayoutConfig holds.
            CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.CodeType, TBTradeRegion.History, ViewModel.DisplayType);
            return CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.CodeType, TBTradeRegion.History, ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.CodeType, TBTradeRegion.History, ViewModel.DisplayType, CurrentLayoutConfig);
        }

        /// <summary>
        /// 返回当前行的数据,异常返回NULL
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="isSourceIndex"></param>
        /// <returns>返回当前行数据</returns>
        protected override CodeTypePositionEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            // The as-cast turns any row object that isn't a CodeTypePositionEntity after
            // DevWfHelper.SourceRow into null, which is where the summary's null result comes
            // from.
            return DevWfHelper.SourceRow(gridViewTypePositionList.GetRow(rowHandle)) as CodeTypePositionEntity;
        }

        /// <summary>
        /// 刷新界面展示的数据
        /// </summary>
        protected override void RefreshUIDataSource()
        {
            // The count passed is that of the same CodeTypePositionList the GetEnumerable handler
            // returns, so the helper and the source work on one collection.
            DevWfHelper.HandleGridRefreshOnServerMode(gridViewTypePositionList, ViewModel.CodeTypePositionList.Count,
                 pLinqInstantFeedbackSource);
        }

        private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            e.Source = ViewModel.CodeTypePositionList;
        }

    }
}
