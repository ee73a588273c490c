/*
 * Shows trading accounts in a DevExpress grid that updates live. Init creates the
 * RealAccountListViewModel and wraps its TradeAccountInfoList in a RealTimeSource, which is bound
 * to the grid. The layout read, reset and save methods call TradeLayoutService with the Account
 * component, the Real region and the view model's DisplayType, so Init must have set ViewModel
 * before any of them runs. Row lookups turn grid row handles into data-source indices before
 * asking the view model for the account. The context-menu builders add actions that work on the
 * first selected account.
 */
#region

using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart;
using DevExpress.Data.PLinq;
using DevExpress.Data;
using DevExpress.XtraBars;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

#endregion

namespace DalnoTia.Modules.Account.View.DataList
{
	public class AccountList : BaseAccountList
	{
		#region Fields (1) 

		/// <summary>
		/// Sits between the view model's account list and the grid, so list changes reach the grid
		/// through this source rather than through a direct binding.
		/// </summary>
		private RealTimeSource realTimeSource = new RealTimeSource();

		private Bar barTool;
		#endregion Fields 

		#region Constructors (2) 

		public AccountList() : base()
		{ }

		public AccountList(TradeAccDisplayType tradeAccDisplayType)
			: this()
		{ }
		
		#endregion Constructors 

		#region Methods (15) 

		// Protected Methods (13) 

		protected override void CreateGridColumn()
		{
			base.CreateGridColumn();

			((System.ComponentModel.ISupportInitialize)(gridViewAccountList)).BeginInit();
			// Adding the columns between BeginInit and EndInit lets the view take the whole batch
			// at once. The order of this array is the order of the column collection.
			this.gridViewAccountList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumnCheck,
			this.gridColTradeId,
			this.gridColTradeInvestor,
			this.gridTradingDay,
			this.gridColFutureBalance,
			this.gridColTodayProfitC,
			this.gridColTodayProfitS,
			this.gridColNetLeverSort,
			this.gridColTotalLever,
			this.gridColRiskStock,
			this.gridColRisk,
			this.gridColAvailbaleTrade,
			this.gridColFloatingProfitC,
			this.gridColFloatingProfitS,
			this.gridColCloseProfit,
			this.gridColCloseProfitS,
			this.gridColPositionProfit,
			this.gridColumnFloatProfitP,
			this.gridColTotalMarketValue,
			this.gridColBalance,
			this.gridColPreCloseBalance,
			this.gridColPreBalanceS,
			this.gridColAvalbaleWithdraw,
			this.gridColMargin,
			this.gridColFrozenMargin,

			this.gridColDeposite,
			this.gridColWithdraw,
			this.gridColFee,
			this.gridColCapitalBalance,

			this.gridColPosLever,
			this.gridColOTCMarketValue,
			this.gridColCashMarketValue,
			this.gridColBuybackBalance,
			this.gridAmassProfit,
			this.gridColComment,
			this.gridColumnFillAmount,
			this.gridColumnOtherFee,
			});
			// Rows are sorted by trade id in ascending order by default.
			this.gridViewAccountList.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColTradeId, DevExpress.Data.ColumnSortOrder.Ascending)});
			((System.ComponentModel.ISupportInitialize)(gridViewAccountList)).EndInit();
		}

		protected override void CreateToolBar(BarManager barManager)
		{
		}
		private void BsiDisplayType_Popup(object sender, EventArgs e)
		{
			// All check marks are cleared first, so no stale check is left even when the early
			// return below is taken.
			foreach (BarCheckItem item in htDisplayItem.Values)
			{
				item.Checked = false;
			}
			// With no view model, or with a display type that has no entry in htDisplayItem, every
			// item stays unchecked.
			if (ViewModel == null || !htDisplayItem.ContainsKey(ViewModel.DisplayType))
			{
				return;
			}
			htDisplayItem[ViewModel.DisplayType].Checked = true;
		}

		protected override void Init()
		{
			ViewModel = new RealAccountListViewModel(this);
			realTimeSource.DisplayableProperties = null;
			realTimeSource.UseWeakEventHandler = true; //测试时，MVVM框架会导致对象无法释放
			// The source gets its list before it is bound to the grid, so the grid's first read
			// already sees the view model's accounts.
			realTimeSource.DataSource = ViewModel.TradeAccountInfoList;
			gridControlAccountList.DataSource = realTimeSource;

		}

		protected override TBLayoutConfig ReadCurrentLayoutConfig()
		{
			// The loaded layout is kept in CurrentLayoutConfig as well as returned, so a later
			// SaveCurrentLayoutConfig writes back the same object.
			CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Account, TBTradeRegion.Real, ViewModel.DisplayType);
			return CurrentLayoutConfig;
		}

		protected override void ResetCurrentLayoutConfig()
		{
			// Only CurrentLayoutConfig is replaced with the system layout here. Nothing is stored
			// for the user until SaveCurrentLayoutConfig runs.
			CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Account, TBTradeRegion.Real, ViewModel.DisplayType);
		}

		protected override void SaveCurrentLayoutConfig()
		{
			TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Account, TBTradeRegion.Real, ViewModel.DisplayType, CurrentLayoutConfig);
		}

		protected override TradeAccountInfo GetRowData(int rowHandle, bool isSourceIndex)
		{
			// When isSourceIndex is true, rowHandle is already a list index. Otherwise it is a
			// visible position that can differ once rows are sorted: handle 0 may map to source
			// index 5, for example.
			int index = rowHandle;
			if (!isSourceIndex)
			{
				index = gridViewAccountList.GetDataSourceRowIndex(rowHandle);
			}
			return ViewModel.GetTradeAccountInfo(index);
		}

		protected override void HandleCheckBoxOnFocusRow(CheckEdit checkEdit)
		{
			TradeAccountInfo tradeAccInfo = GetRowData(gridViewAccountList.FocusedRowHandle, false);
			// The entity receives the opposite of the editor's current Checked value. When there
			// is no row data for the focused handle, nothing is changed.
			bool isChecked = !checkEdit.Checked;
			if (tradeAccInfo != null) tradeAccInfo.TradeAccountEntity.IsChecked = isChecked;
		}

		protected override void InsertRealContextMenus(PopupMenu popupMenu)
		{
			DevExpress.XtraBars.BarButtonItem barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			barButtonItem3.Name = "barButtonItem3";
			barButtonItem3.Caption = "显示持仓";
			barButtonItem3.ItemClick += (o, e) =>
			{
				ShowPositionList(GetFirstSelectedTradeAccountInfo());
			};
			// The true argument starts a new group, so a separator comes before this first added
			// item.
			popupMenu.ItemLinks.Add(barButtonItem3, true);
			var barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			barButtonItem4.Name = "barButtonItem4";
			barButtonItem4.Caption = "显示委托";
			barButtonItem4.ItemClick += (o, e) =>
			{
				ShowOrderList(GetFirstSelectedTradeAccountInfo());
			};
			popupMenu.ItemLinks.Add(barButtonItem4);

			DevExpress.XtraBars.BarButtonItem barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			barButtonItem5.Name = "barButtonItem5";
			barButtonItem5.Caption = "显示成交";
			barButtonItem5.ItemClick += (o, e) =>
			{
				ShowTradeList(GetFirstSelectedTradeAccountInfo());
			};
			popupMenu.ItemLinks.Add(barButtonItem5);

			DevExpress.XtraBars.BarButtonItem barButtonItemComprehensiveQuery = new DevExpress.XtraBars.BarButtonItem();
			barButtonItemComprehensiveQuery.Name = "barButtonItem7";
			barButtonItemComprehensiveQuery.Caption = "账户透视";
			barButtonItemComprehensiveQuery.ItemClick += (o, e) =>
			{
				// A wait form is shown while the comprehensive query view is built, and it is
				// closed after ShowComprehensiveQuery returns.
				AppHelper.CMainForm.ShowWaitForm(false);
				ShowComprehensiveQuery(GetFirstSelectedTradeAccountInfo());
				AppHelper.CMainForm.CloseWaitForm(false);
			};
			popupMenu.ItemLinks.Add(barButtonItemComprehensiveQuery);
		}

		protected override void InsertLoginOutContextMenus(PopupMenu popupMenu)
		{
			DevExpress.XtraBars.BarButtonItem barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
			barButtonItem8.Name = "barButtonItem8";
			barButtonItem8.Caption = "登出";
			barButtonItem8.ItemClick += (o, e) =>
			{
				// The logout command runs with a null parameter, and the view model decides which
				// accounts it acts on.
				ViewModel.LoginOutCmd.Execute(null);
			};
			popupMenu.ItemLinks.Add(barButtonItem8);
		}

		#endregion Methods 
	}
}
