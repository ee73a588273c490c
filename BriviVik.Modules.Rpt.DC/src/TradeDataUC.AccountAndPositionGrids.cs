/*
 * Sets up the account and position grids of the trade data control and formats their cell text,
 * sort order and footer totals. Footer totals are not added up by the grid from the rows; they are
 * copied from summary objects the view model has already filled (AccountListSummary and
 * PositionSizeSummary), picked by the column's field name. The account handlers read `vm` and
 * `view` from the surrounding `AccountManager`, while `PositionManager` gets the same pair through
 * its constructor. `PositionManager.Init` must run once before the position grid is shown: it adds
 * the slide columns, sets the view options, hooks the event handlers and only then binds
 * `vm.PositionSizeList`.
 */
using DevExpress.XtraGrid.Columns;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Rpt.Properties;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using BriviVik.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Collections.Concurrent;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Log;
using DevExpress.Utils;
using torsafen;
using DevExpress.XtraGrid.Views.Base;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class TradeDataUC : UserControl
    {

        partial class AccountManager
        {
            /// <summary>
            /// Fills the account grid's footer cells from `vm.AccountListSummary` instead of
            /// combining row values, so the footer only shows what the model last put in that
            /// summary.
            /// </summary>
            void GridViewAccountList_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
            {
                // Returns at once when `ShouldShowSummary` is false, so the summary object is not
                // read for those calls.
                if (!e.ShouldShowSummary()) return;
                var info = vm.AccountListSummary;
                double totalValue;
                // The field name picks which summary property to show. A field with no case here
                // leaves `e.TotalValue` as it was. Money-like fields get a comma string, while
                // lever, risk, count and some profit fields are passed on as raw values.
                switch (e.GetFieldName())
                {
                    case "TradeAccountEntity.TradeId": e.TotalValue = info.TradeAccountEntity.TradeId; break;
                    case "CapitalEntity.FutureBalance": e.TotalValue = info.CapitalEntity.FutureBalance.ToCommaString(); break;
                    case "CapitalEntity.Balance": e.TotalValue = info.CapitalEntity.Balance.ToCommaString(); break;
                    // The sort column's footer shows `NetLever`, not the sort key, so the total
                    // matches what the cells of this column display.
                    case "CapitalEntity.NetLeverSort": e.TotalValue = info.CapitalEntity.NetLever; break;
                    case "CapitalEntity.PreCloseProfit": e.TotalValue = info.CapitalEntity.PreCloseProfit.ToCommaString(); break;
                    case "CapitalEntity.TotalLever": e.TotalValue = info.CapitalEntity.TotalLever; break;
                    case "CapitalEntity.PosLever": e.TotalValue = info.CapitalEntity.PosLever; break;
                    case "CapitalEntity.Risk": e.TotalValue = info.CapitalEntity.Risk; break;
                    case "CapitalEntity.RiskStock": e.TotalValue = info.CapitalEntity.RiskStock; break;
                    case "CapitalEntity.AvailbaleTrade": e.TotalValue = info.CapitalEntity.AvailbaleTrade.ToCommaString(); break;
                    case "CapitalEntity.NetValue": e.TotalValue = info.CapitalEntity.NetValue.ToCommaString(); break;
                    case "CapitalEntity.TotalMarketValue": e.TotalValue = info.CapitalEntity.TotalMarketValue.ToCommaString(); break;
                    case "CapitalEntity.NetMarketValue": e.TotalValue = info.CapitalEntity.NetMarketValue.ToCommaString(); break;
                    case "CapitalEntity.NetAbsLever": e.TotalValue = info.CapitalEntity.NetAbsLever.ToCommaString(); break;
                    case "CapitalEntity.PreBalanceC": e.TotalValue = info.CapitalEntity.PreBalanceC.ToCommaString(); break;
                    case "CapitalEntity.PreBalanceS": e.TotalValue = info.CapitalEntity.PreBalanceS.ToCommaString(); break;
                    case "CapitalEntity.AvalbaleWithdraw": e.TotalValue = info.CapitalEntity.AvalbaleWithdraw.ToCommaString(); break;
                    case "CapitalEntity.Margin": e.TotalValue = info.CapitalEntity.Margin.ToCommaString(); break;
                    case "CapitalEntity.FrozenMargin": e.TotalValue = info.CapitalEntity.FrozenMargin.ToCommaString(); break;
                    case "CapitalEntity.Deposite": e.TotalValue = info.CapitalEntity.Deposite.ToCommaString(); break;
                    case "CapitalEntity.Withdraw": e.TotalValue = info.CapitalEntity.Withdraw.ToCommaString(); break;
                    case "CapitalEntity.Fee": e.TotalValue = info.CapitalEntity.Fee.ToCommaString(); break;
                    case "CapitalEntity.OtherFee": e.TotalValue = info.CapitalEntity.OtherFee.ToCommaString(); break;

                    case "CapitalEntity.CapitalBalance": e.TotalValue = info.CapitalEntity.CapitalBalance.ToCommaString(); break;
                    case "CapitalEntity.OTCMarketValue": e.TotalValue = info.CapitalEntity.OTCMarketValue.ToCommaString(); break;
                    case "CapitalEntity.CashMarketValue": e.TotalValue = info.CapitalEntity.CashMarketValue.ToCommaString(); break;
                    case "CapitalEntity.BuybackBalance": e.TotalValue = info.CapitalEntity.BuybackBalance.ToCommaString(); break;
                    case "CapitalEntity.AmassProfit": e.TotalValue = info.CapitalEntity.AmassProfit.ToCommaString(); break;
                    // Passed on raw, so if the value is a double it is rounded by the step below
                    // rather than comma formatted.
                    case "CapitalEntity.FillAmount": e.TotalValue = info.CapitalEntity.FillAmount; break;

                    case "CapitalEntity.FloatProfitS": e.TotalValue = info.CapitalEntity.FloatProfitS.ToCommaString(); break;
                    case "CapitalEntity.CloseProfitS": e.TotalValue = info.CapitalEntity.CloseProfitS.ToCommaString(); break;
                    case "CapitalEntity.TodayProfitS": e.TotalValue = info.CapitalEntity.TodayProfitS; break;
                    case "CapitalEntity.TodayProfitC": e.TotalValue = info.CapitalEntity.TodayProfitC; break;
                    case "CapitalEntity.FloatProfitC": e.TotalValue = info.CapitalEntity.FloatProfitC; break;
                    case "CapitalEntity.CloseProfitO": e.TotalValue = info.CapitalEntity.CloseProfitO; break;
                    case "CapitalEntity.FloatProfitO": e.TotalValue = info.CapitalEntity.FloatProfitO; break;
                    case "CapitalEntity.FloatProfitP": e.TotalValue = info.CapitalEntity.FloatProfitP; break;

                }
                // Only values still held as boxed doubles reach `ConvertDoubleValue`. The strings
                // from `ToCommaString` are skipped, so each value is formatted once. Values of
                // another numeric type pass through unchanged.
                if (e.TotalValue is double)
                {
                    totalValue = (double)e.TotalValue;
                    e.TotalValue = CommonHelper.ConvertDoubleValue(totalValue);
                }
            }

            /// <summary>
            /// Replaces the default cell text for chosen account columns; every other column keeps
            /// the grid's own text.
            /// </summary>
            void GridViewAccountList_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
            {
                // Null cells keep the default text, so the double casts below never see null.
                if (e.Value == null) return;
                // The row index is used as an index into `vm.TradeAccountInfoList`, so an index
                // outside that list is ignored instead of throwing.
                if (e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= vm.TradeAccountInfoList.Count) return;
                var info = vm.TradeAccountInfoList[e.ListSourceRowIndex];
                // The lever sort column shows `NetLever` with two decimals, whatever value the
                // cell holds for sorting. For example, 1.23456 is shown as "1.23". If
                // `CapitalEntity` is null, the default text stays.
                if (e.Column == view.accLevelSortCS)
                {
                    if (info.CapitalEntity != null)
                        e.DisplayText = string.Format("{0:F2}", info.CapitalEntity.NetLever);
                    return;
                };
                // Every column in this list must hold a boxed double, because the cast below is
                // not checked. The value is shown with thousands separators through
                // `ToCommaString`.
                if (e.Column == view.accFutureBalanceC
                    || e.Column == view.accAvailbaleTradeCS
                    || e.Column == view.accFloatProfitC
                    || e.Column == view.accFloatProfitS
                    || e.Column == view.accCloseProfitS
                    || e.Column == view.accTotalMarketValueCS
                    || e.Column == view.accBalanceS
                    || e.Column == view.accPreBalanceC
                    || e.Column == view.accPreBalanceS
                    || e.Column == view.accAvalbaleWithdrawCS
                    || e.Column == view.accMarginCS
                    || e.Column == view.accFrozenMarginCS
                    || e.Column == view.accDepositeCS
                    || e.Column == view.accWithdrawCS
                    || e.Column == view.accFeeCS
                    || e.Column == view.accOtherFeeCS
                    || e.Column == view.accAmassProfit_
                    || e.Column == view.accOTCMarketValue_
                    || e.Column == view.accCashMarketValue_
                    || e.Column == view.accBuybackBalance_
                    || e.Column == view.accTodayProfitC
                    || e.Column == view.accFloatProfitCO
                    || e.Column == view.accCloseProfitCO
                    || e.Column == view.accTodayProfitS
                    )
                {
                    e.DisplayText = ((double)e.Value).ToCommaString();
                    return;
                }
                // The account name is padded with six trailing spaces after the value.
                if (e.Column == view.accNameCS)
                {
                    e.DisplayText = string.Format("{0}      ", e.Value);
                    return;
                }
            }
        }

        partial class PositionManager
        {

            /// <summary>
            /// The control that owns the position grid, whose columns are compared by reference in
            /// the handlers.
            /// </summary>
            readonly TradeDataUC view;
            /// <summary>
            /// The model that supplies the position rows and the precomputed position totals.
            /// </summary>
            readonly TradeDataModel vm;

            /// <summary>
            /// Only stores the two references. No grid is touched until `Init` is called.
            /// </summary>
            public PositionManager(TradeDataUC view, TradeDataModel vm)
            {
                this.view = view;
                this.vm = vm;
            }

            /// <summary>
            /// Configures the position grid in a set order. The extra columns go in first, then the
            /// view options and handlers are set, and the data source is bound last. Because of
            /// that order, the first layout of the rows already uses the custom text, sort and
            /// summaries.
            /// </summary>
            public void Init()
            {
                // Adds the slide point column, right aligned, with a Sum footer in "{0:F0}"
                // format, so a total of 12.6 is shown as "13".
                view.gridViewPositionList.AddColumn(Properties.Resource.SlidePointString, "SlidePoint",
                    DevExpress.Utils.HorzAlignment.Far)
                    .Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "SlidePoint", "{0:F0}") });
                // Same setup for the slide difference column: right aligned, with a Sum footer
                // shown with no decimals.
                view.gridViewPositionList.AddColumn(Properties.Resource.SlideDifferenceString, "SlideDifference",
                    DevExpress.Utils.HorzAlignment.Far)
                    .Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "SlideDifference", "{0:F0}") });
                view.gridControlPositionList.InitGridControl();
                // Only one row can be selected at a time, and a click selects the whole row.
                view.gridViewPositionList.OptionsSelection.MultiSelect = false;
                view.gridViewPositionList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                view.gridViewPositionList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                // Find panel matches are not highlighted inside the cells.
                view.gridViewPositionList.OptionsFind.HighlightFindResults = false;
                view.gridViewPositionList.EnableCustomDrawRowIndicator(50);
                view.gridViewPositionList.CustomSummaryCalculate += GridViewPositionList_CustomSummaryCalculate;
                view.gridViewPositionList.CustomColumnSort += GridViewPositionList_CustomColumnSort;
                view.gridViewPositionList.CustomColumnDisplayText += GridViewPositionList_CustomColumnDisplayText;
                view.gridViewPositionList.CustomDrawCell += GridViewPositionList_CustomDrawCell;
                view.gridViewPositionList.RowCellStyle += GridViewPositionList_RowCellStyle;
                // Bound after all handlers are attached. Rebinding to a different list later would
                // bypass `Init`, so the column and option setup above would not be repeated.
                view.gridControlPositionList.DataSource = vm.PositionSizeList;
            }

            /// <summary>
            /// Only the code column is changed. Its value must be a `NativeCodeID`, because it is
            /// cast directly and turned into a symbol name by `CommonHelper`.
            /// </summary>
            void GridViewPositionList_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
            {
                if (e.Column == view.positionColCodeIDCS)
                {
                    e.DisplayText = CommonHelper.GetCodeIDSymbolName((NativeCodeID)e.Value);
                }
            }

            /// <summary>
            /// Sorts the net lever column by each row's `NetLeverSort` value instead of by the text
            /// in the cell. All other columns keep the grid's default comparison.
            /// </summary>
            void GridViewPositionList_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
            {
                if (e.Column == view.positionColNetLeverCS)
                {
                    // Setting `Handled` tells the grid to use `e.Result` instead of its own
                    // comparison for this column.
                    e.Handled = true;
                    // Both rows are expected to be `PositionSizeEntity`. A row of another type
                    // would make `r1` or `r2` null here.
                    var r1 = e.RowObject1 as BriviVik.Modules.Entities.PositionSizeEntity;
                    var r2 = e.RowObject2 as BriviVik.Modules.Entities.PositionSizeEntity;
                    // Returns 1 when `r1` is greater than or equal to `r2`, and -1 otherwise, so
                    // equal keys never give 0. For example, 2.0 against 1.5 gives 1, which places
                    // `r1` after `r2` when sorting ascending.
                    e.Result = r1.NetLeverSort >= r2.NetLeverSort ? 1 : -1;
                }
            }

            /// <summary>
            /// Fills the position footer from `vm.PositionSizeSummary`. Unlike the account handler,
            /// this one does no comma formatting or double rounding, so values are passed on
            /// exactly as the summary holds them.
            /// </summary>
            void GridViewPositionList_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
            {
                // Returns at once when `ShouldShowSummary` is false, so no summary property is
                // read.
                if (!e.ShouldShowSummary()) return;
                var info = vm.PositionSizeSummary;
                switch (e.GetFieldName())
                {
                    case "TradeId": e.TotalValue = info.TradeId; break;
                    case "NetMarketValue": e.TotalValue = info.NetMarketValue; break;
                    case "NetPosition": e.TotalValue = info.NetPosition; break;
                    case "TodayPosition": e.TotalValue = info.TodayPosition; break;
                    case "LongTotal": e.TotalValue = info.LongTotal; break;
                    case "ShortTotal": e.TotalValue = info.ShortTotal; break;
                    case "HoldProfit": e.TotalValue = info.HoldProfit; break;
                    case "TotalPosition": e.TotalValue = info.TotalPosition; break;
                    case "Margin": e.TotalValue = info.Margin; break;
                    case "LongMarketValue": e.TotalValue = info.LongMarketValue; break;
                    case "LongProfit": e.TotalValue = info.LongProfit; break;
                    case "ShortMarketValue": e.TotalValue = info.ShortMarketValue; break;
                    case "ShortProfit": e.TotalValue = info.ShortProfit; break;
                    case "InitialPosition": e.TotalValue = info.InitialPosition; break;
                    case "RefMarketValue": e.TotalValue = info.RefMarketValue; break;
                    case "SalableLots": e.TotalValue = info.SalableLots; break;
                    case "LongAvailablePosition": e.TotalValue = info.LongAvailablePosition; break;
                    case "ShortAvailablePosition": e.TotalValue = info.ShortAvailablePosition; break;
                    case "TodayProfitC": e.TotalValue = info.TodayProfitC; break;
                    case "TodayProfitS": e.TotalValue = info.TodayProfitS; break;
                    case "CloseProfitC": e.TotalValue = info.CloseProfitC; break;
                    case "CloseProfitS": e.TotalValue = info.CloseProfitS; break;
                    // Average price, last price, lever, ratio, risk and previous price columns all
                    // show "-" in the footer instead of a number.
                    case "AvgPriceO": e.TotalValue = "-"; break;
                    case "AvgPriceS": e.TotalValue = "-"; break;
                    case "LastPrice": e.TotalValue = "-"; break;
                    case "NetLever": e.TotalValue = "-"; break;
                    case "PosLever": e.TotalValue = "-"; break;
                    case "TodayProfitAccRatio": e.TotalValue = "-"; break;
                    case "LongLever": e.TotalValue = "-"; break;
                    case "ShortLever": e.TotalValue = "-"; break;
                    case "FloatProfitO": e.TotalValue = info.FloatProfitO; break;
                    case "FloatProfitP": e.TotalValue = info.FloatProfitP; break;
                    case "CloseProfitO": e.TotalValue = info.CloseProfitO; break;
                    case "ChgClosePercent": e.TotalValue = "-"; break;
                    case "Risk": e.TotalValue = "-"; break;
                    case "TodayProfitCateRatioC": e.TotalValue = "-"; break;
                    case "TodayProfitCateRatioS": e.TotalValue = "-"; break;
                    case "PreClose": e.TotalValue = "-"; break;
                    case "PreSettle": e.TotalValue = "-"; break;
                    case "FillVolume": e.TotalValue = info.FillVolume; break;
                    case "FillAmount": e.TotalValue = info.FillAmount; break;
                    case "FloatProfitC": e.TotalValue = info.FloatProfitC; break;
                    case "FloatProfitS": e.TotalValue = info.FloatProfitS; break;
                    case "LongFrozenClose": e.TotalValue = info.LongFrozenClose; break;
                    case "ProfitPct": e.TotalValue = info.ProfitPct; break;
                    case "RefProfit": e.TotalValue = info.RefProfit; break;
                    // The slide columns added in `Init` also take their footer totals from the
                    // model summary.
                    case "SlidePoint": e.TotalValue = info.SlidePoint; break;
                    case "SlideDifference": e.TotalValue = info.SlideDifference; break;
                }
            }

        }

    }
}
