/*
 * Lists local orders in a grid whose PLinqInstantFeedbackSource pulls ViewModel.OrderEntityList
 * through its GetEnumerable handler. SetBindingOrders sets the control up to show a given
 * BindingList: it turns off the context menu, column filtering and the bottom panel, hands the
 * orders to the view model, and then attaches the feedback source. Layout methods call
 * TradeLayoutService with the Order component and the Local region. Refreshing goes through
 * DevWfHelper with the list's current count.
 */
#region

using System.ComponentModel;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using DevExpress.Data.PLinq;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

#endregion

namespace DalnoTia.Modules.Account.View.DataList
{
	public class LocalOrderList : BaseOrderList
	{
		#region Fields (1) 

		private PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();

		#endregion Fields 

		#region Methods (16) 

		// Protected Methods (14) 

		protected override void CreateGridColumn()
		{
			base.CreateGridColumn();

			((ISupportInitialize) (gridViewOrderList)).BeginInit();

			gridViewOrderList.Columns.AddRange(new GridColumn[]
			{
				gridColTradeId,
				gridColTradeInvestor,
				gridColumnCode,
				gridColumnCodeSymbolName,
				gridColumnInsertTime,
				gridColumnPrice,
				gridColumnStatus,
				gridColumnDirect,
				gridColumnPsType,
				gridColumnOrderVolume,
				gridColumnFilledVolume,
				gridColumnSurplusVolume,
				gridColumnOrderNo,
				gridColumn22,
				gridColumnCompetitorPrice,
				gridColumnCancelTime,
				gridColumnCancelSource
			});
			// The newest orders come first because rows sort by insert time in descending order.
			gridViewOrderList.SortInfo.AddRange(new[] { new GridColumnSortInfo(gridColumnInsertTime, DevExpress.Data.ColumnSortOrder.Descending) });

			((ISupportInitialize) (gridViewOrderList)).EndInit();
		}

		protected override string GetBoardString()
		{
			return "Local";
		}

		protected override void Init()
		{
			ViewModel = new LocalOrderListViewModel(this);
		}

		protected override TBLayoutConfig ReadCurrentLayoutConfig()
		{
			CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Order, TBTradeRegion.Local, ViewModel.DisplayType);
			return CurrentLayoutConfig;
		}

		protected override void ResetCurrentLayoutConfig()
		{
			CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Order, TBTradeRegion.Local, ViewModel.DisplayType);
		}

		protected override void SaveCurrentLayoutConfig()
		{
			TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Order, TBTradeRegion.Local, ViewModel.DisplayType, CurrentLayoutConfig);
		}

		protected override OrderEntity GetRowData(int rowHandle, bool isSourceIndex)
		{
			// isSourceIndex is not used. The grid row for the handle is unwrapped by
			// DevWfHelper.SourceRow, and the result is null when it is not an OrderEntity.
			return DevWfHelper.SourceRow(gridViewOrderList.GetRow(rowHandle)) as OrderEntity;
		}

		protected override void RefreshUIDataSource()
		{			
			// The current order count is passed along with the feedback source, so the helper can
			// refresh the server-mode grid against the list's present size.
			DevWfHelper.HandleGridRefreshOnServerMode(gridViewOrderList, ViewModel.OrderEntityList.Count, pLinqInstantFeedbackSource);
		}

		private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
		{
			// Each time the source asks for data, it gets whatever list the view model holds at
			// that moment.
			e.Source = ViewModel.OrderEntityList;
		}

		#region Methods (1) 

		// Public Methods (1) 

		public void SetBindingOrders(BindingList<OrderEntity> bsOrders)
		{
			m_enableContextMenu = false;
			foreach (GridColumn gc in gridViewOrderList.Columns)
			{
				gc.OptionsFilter.AllowFilter = false;
			}
			if (gridViewOrderList.EnableDynamicLocate)
			{
				// Only when dynamic locate is on, the handler is detached from the current list
				// before binding. It is attached again after binding to the list the view model
				// exposes from then on.
				ViewModel.OrderEntityList.ListChanged -= OrderEntityList_ListChanged;
			}
			gridViewOrderList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			panelBottom.Visible = false;
			ViewModel.SetBindingOrders(bsOrders);

			if (gridViewOrderList.EnableDynamicLocate)
			{
				ViewModel.OrderEntityList.ListChanged += OrderEntityList_ListChanged;
			}
			// The enumerable handler is hooked before the source is assigned to the grid, so the
			// first data request already has a list to read.
			pLinqInstantFeedbackSource.GetEnumerable += PLinqInstantFeedbackSource_GetEnumerable;
			gridControlOrderList.DataSource = pLinqInstantFeedbackSource;
		}

		public void RefreshOrders()
		{
			RefreshUIDataSource();
		}

		public System.Collections.Generic.List<OrderEntity> GetSelectOrders()
		{
			// Each selected row handle goes through GetRowData, so an entry is null wherever the
			// row's data is not an OrderEntity.
			return gridViewOrderList.GetSelectedRows().Select(c => GetRowData(c, false)).ToList();
		}

		#endregion Methods 

		#endregion Methods 
	}
}
