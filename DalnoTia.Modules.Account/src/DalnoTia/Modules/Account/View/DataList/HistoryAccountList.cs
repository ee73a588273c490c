/*
 * Shows historical account records in a grid and keeps every checked row on the same trading day.
 * Init builds the view model and hooks an instant-feedback source whose GetEnumerable handler
 * hands the view model's TradeAccountInfoList to the grid on each load; RefreshUIDataSource asks
 * that source to load again. Layouts are read, restored and saved under the Account component and
 * History region, keyed by the view model's DisplayType, so ViewModel must be set before any of
 * them run.
 */
using System;
using System.Collections;
using DevExpress.Data.PLinq;
using BriviVik.Modules.Common;
using DevExpress.XtraEditors;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.DataList
{
    public class HistoryAccountList : BaseAccountList
    {
        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            // Columns and sort order are added between BeginInit and EndInit so the view applies
            // them as one batch after the base columns exist.
            this.gridViewAccountList.BeginInit();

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
             this.gridColumnFillAmount,this.gridColumnOtherFee});

            // Rows start sorted by trade account id in ascending order.
            this.gridViewAccountList.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColTradeId, DevExpress.Data.ColumnSortOrder.Ascending)});

            this.gridViewAccountList.EndInit();
        }

        /// <summary>
        /// The field initializer creates the feedback source, so it already exists here; the
        /// handler must be attached before the source becomes the grid's DataSource.
        /// </summary>
        protected override void Init()
        {
            this.ViewModel = new HistoryAccountListViewModel(this);

            this.pLinqInstantFeedbackSource.GetEnumerable += this.PLinqInstantFeedbackSource_GetEnumerable;
            this.gridControlAccountList.DataSource = this.pLinqInstantFeedbackSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            this.CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Account, TBTradeRegion.History, this.ViewModel.DisplayType);
            return this.CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            this.CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Account, TBTradeRegion.History, this.ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Account, TBTradeRegion.History, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
        }

        /// <summary>
        /// isSourceIndex is ignored: the row is always fetched by grid row handle, and SourceRow
        /// unwraps it to the underlying TradeAccountInfo, or null if the row is not one.
        /// </summary>
        protected override TradeAccountInfo GetRowData(int rowHandle, bool isSourceIndex)
        {
            return DevWfHelper.SourceRow(this.gridViewAccountList.GetRow(rowHandle)) as TradeAccountInfo;
        }

        /// <summary>
        /// The new state is the inverse of the editor's current Checked value. Only checking a row
        /// has side effects: other checked rows on a different trading day are unchecked. For
        /// example, with row A checked for day 3, checking row B for day 4 unchecks A, while a
        /// checked row C for day 4 stays checked.
        /// </summary>
        protected override void HandleCheckBoxOnFocusRow(CheckEdit checkEdit)
        {
            var accountInfo = this.GetRowData(this.gridViewAccountList.FocusedRowHandle, false);

            bool check = !checkEdit.Checked;
            if (accountInfo != null)
            {
                accountInfo.TradeAccountEntity.IsChecked = check;
                if (accountInfo.TradeAccountEntity.IsChecked)
                {
                    // Only the Date part is compared, so different times on the same day count as
                    // one trading day.
                    var tradeDay = accountInfo.CapitalEntity.TradingDay.Date;

                    foreach (var info in this.ViewModel.TradeAccountInfoList)
                    {
                        // The focused row itself is skipped by reference, so it keeps its new
                        // check.
                        if (info != accountInfo && info.TradeAccountEntity.IsChecked)
                        {
                            if (!info.CapitalEntity.TradingDay.Date.Equals(tradeDay))
                            {
                                info.TradeAccountEntity.IsChecked = false;
                            }
                        }
                    }
                }
            }
        }

        protected override void RefreshUIDataSource()
        {
            // Makes the grid load the rows again through GetEnumerable, so changes to
            // TradeAccountInfoList show up.
            this.pLinqInstantFeedbackSource.Refresh();
        }


        private PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();

        private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            // The list is handed over as a non-generic IEnumerable; if it were null, the cast
            // would give null as the source.
            e.Source = this.ViewModel.TradeAccountInfoList as IEnumerable;

        }
    }
}
