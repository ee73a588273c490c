/*
 * Shows live trades in a grid fed through a real-time source wrapping the view model's
 * TradeEntityList, newest trade first. Layouts are stored under the Trade component and Real
 * region, keyed by the view model's DisplayType. Row lookups turn grid row handles into source
 * indexes before asking the view model for the entity.
 */
using DevExpress.Data;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.View.DataList
{
    public class TradeList : BaseTradeList
    {
        private DevExpress.XtraBars.Bar barTool;
        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            this.gridViewTradeList.BeginInit();
            this.gridViewTradeList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColTradeId,
            this.gridColTradeInvestor,
            this.gridColumnCodeSymbolName,this.gridColumnDirect,
            this.gridColumnPsType,
            this.gridColumnTradeVolume,
            this.gridColumnTradePrice,
            this.gridColumnTradeTime,
            this.gridColumnAimType,
            this.gridColumnTradeNo,
            this.gridColumnOrderSysID,
            this.gridColumnOrderSource,this.gridColumnFillAmount});
            // Trades are sorted by trade time in descending order, so the latest trade is at the
            // top.
            this.gridViewTradeList.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnTradeTime, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridViewTradeList.EndInit();
        }

        /// <summary>
        /// Left empty so that this list adds no toolbar of its own.
        /// </summary>
        protected override void CreateToolBar(DevExpress.XtraBars.BarManager barManager)
        {
        }


        protected override void Init()
        {
            this.ViewModel = new RealTradeListViewModel(this);

            // A null DisplayableProperties leaves the real-time source to expose the properties of
            // the list items; weak handlers keep it from holding the view model list alive through
            // its events.
            this.realTimeSource.DisplayableProperties = null;
            this.realTimeSource.UseWeakEventHandler = true;
            this.realTimeSource.DataSource = this.ViewModel.TradeEntityList;
            this.gridControlTradeList.DataSource = realTimeSource;
            // Dynamic locate lets the user search rows by typing in the grid.
            this.gridViewTradeList.EnableDynamicLocate = true;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            this.CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Trade, TBTradeRegion.Real, this.ViewModel.DisplayType);
            return this.CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            this.CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Trade, TBTradeRegion.Real, this.ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Trade, TBTradeRegion.Real, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
        }

        /// <summary>
        /// Grid row handles follow sort and filter order, so they are turned into data source
        /// indexes unless the caller already passed a source index; for example, handle 0 after a
        /// descending time sort maps to the newest trade's position in the list.
        /// </summary>
        protected override TradeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            int index = rowHandle;

            if (!isSourceIndex)
            {
                index = this.gridViewTradeList.GetDataSourceRowIndex(rowHandle);
            }
            return this.ViewModel.GetTradeEntity(index);
        }
        /// <summary>
        /// The trade account id column is shown only when more than one account is loaded, and is
        /// then moved to the first position.
        /// </summary>
        protected override void SwitchSingleAccountView()
        {
            this.gridColTradeId.Visible = DataManager.Instance.DataCenter.TradeAccountData.IsMultipleAccount();
            if (this.gridColTradeId.Visible)
            {
                this.gridColTradeId.VisibleIndex = 0;
            }
        }

        private DevExpress.Data.RealTimeSource realTimeSource = new DevExpress.Data.RealTimeSource();
    }
}
