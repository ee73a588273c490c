/*
 * Shows the history order list in a DevExpress grid fed by a PLinqInstantFeedbackSource, whose
 * GetEnumerable handler supplies the view model's FilterOrderList. CreateGridColumn registers
 * inherited column fields on the view and sorts newest insert time first. Init creates the
 * HistoryOrderListViewModel, wires the handler and binds the source. The layout methods and
 * RefreshUIDataSource read ViewModel, so they depend on Init having run. Layouts are kept per
 * order component, History region and DisplayType, with CurrentLayoutConfig as the shared state
 * between read, reset and save.
 */
using System.Collections.Generic;
using DevExpress.Data.PLinq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// 委托列表
    /// </summary>
    public class HistoryOrderList : BaseOrderList
    {
        /// <summary>
        /// Bound as gridControlOrderList's DataSource in Init; it pulls rows only when its
        /// GetEnumerable event fires.
        /// </summary>
        private readonly PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();

        protected override void CreateGridColumn()
        {
            // Runs the base setup first. The columns listed below are fields inherited from the
            // base classes, and the order of this array sets their order in the view's column
            // collection.
            base.CreateGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrderList)).BeginInit();
            // 
            // gridViewOrderList
            // 
            this.gridViewOrderList.Columns.AddRange(new GridColumn[] {
            this.gridColTradeId,
            this.gridColTradeInvestor,
            this.gridColumnCode,
            this.gridColumnCodeSymbolName,
            this.gridColumnInsertTime,
            this.gridColumnPrice,
            this.gridColumnStatus,
            this.gridColumnDirect,
            this.gridColumnPsType,
            this.gridColumnOrderVolume,
            this.gridColumnFilledVolume,
            this.gridColumnFillPrice,
            this.gridColumnFillAmount,
            this.gridColumnSurplusVolume,
            this.gridColumnAimType,
            this.gridColumnOrderNo,
            this.gridColumnOrderSource,
            this.gridColumnFailReason,
            this.gridColumn22,
            this.gridColumnIndex,
            this.gridColumnCommissionCharge,
            this.gridColumnTheoryPrice,
            this.gridColumnCompetitorPrice,
            this.gridColumnCancelTime,
            this.gridColumnCancelSource});
            // Default sort: by insert time, descending, so the latest orders come first until the
            // user changes the sort.
            this.gridViewOrderList.SortInfo.AddRange(new GridColumnSortInfo[] {
            new GridColumnSortInfo(gridColumnInsertTime, DevExpress.Data.ColumnSortOrder.Descending)});

            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrderList)).EndInit();
        }

        protected override string GetBoardString()
        {
            // Fixed string "His" handed to the base class for this history variant of the order
            // list.
            return "His";
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            ViewModel = new HistoryOrderListViewModel(this);

            pLinqInstantFeedbackSource.GetEnumerable += PLinqInstantFeedbackSource_GetEnumerable;

            // The handler is subscribed on the line before, so when the grid first pulls data the
            // source already has a handler to return the list.
            gridControlOrderList.DataSource = pLinqInstantFeedbackSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // Assigns CurrentLayoutConfig as well as returning it; SaveCurrentLayoutConfig writes
            // back exactly this field.
            CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Order, TBTradeRegion.History, ViewModel.DisplayType);
            return CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Order, TBTradeRegion.History, ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Order, TBTradeRegion.History, ViewModel.DisplayType, CurrentLayoutConfig);
        }

        /// <summary>
        /// 返回当前行的数据,异常返回NULL
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="isSourceIndex"></param>
        /// <returns>返回当前行数据</returns>
        protected override OrderEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            // The as-cast yields null for any row that isn't an OrderEntity after
            // DevWfHelper.SourceRow, matching the null result named in the summary.
            return DevWfHelper.SourceRow(gridViewOrderList.GetRow(rowHandle)) as OrderEntity;
        }

        /// <summary>
        /// 刷新界面展示的数据
        /// </summary>
        protected override void RefreshUIDataSource()
        {
            // Passes the Count of FilterOrderList, the same list the GetEnumerable handler
            // returns, so the helper sees the collection the grid shows.
            DevWfHelper.HandleGridRefreshOnServerMode(gridViewOrderList, ViewModel.FilterOrderList.Count,
                 pLinqInstantFeedbackSource);
        }


        private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            // Called by the instant-feedback source whenever it needs data; it reads the view
            // model's current FilterOrderList at that moment, not a copy made at Init.
            e.Source = ViewModel.FilterOrderList;
        }
    }
}
