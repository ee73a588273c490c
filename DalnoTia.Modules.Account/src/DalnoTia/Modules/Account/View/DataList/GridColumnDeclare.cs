/*
 * Builds ready-to-add DevExpress XtraGrid columns for five grid layouts: fund accounts, positions
 * grouped by category, per-instrument positions, fills and orders. Each nested class has only
 * read-only properties. Each getter allocates a new GridColumn, sets its caption, bound field
 * path, display format, filter and sort options, width and VisibleIndex, and returns it. No class
 * holds fields, so properties can be read in any order and any number of times, and the caller
 * adds whichever columns it wants to its view. Every footer summary defined here is
 * SummaryItemType.Custom, so the owning view has to compute the footer values in its
 * custom-summary event. Some text columns also carry a TBColumnFilterCondition with FilterType
 * String in their Tag.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using BriviVik.Modules.Common;

namespace DalnoTia.Modules.Account.View.DataList
{
    #region
    //列表列声明

    public class GridColumnDeclare
    {
        #region Class:AccountListColumnDeclare
        /// <summary>
        /// Column definitions for the fund account list. Each property getter builds a new
        /// GridColumn on every read, so two reads never return the same instance. A grid must add
        /// the instance it received and keep that reference if it needs it again.
        /// </summary>
        public class AccountListColumnDeclare
        {
            /// <summary>
            /// The check column is pinned left at VisibleIndex 0 and locked against move, resize
            /// and sort. Its position and 25 px width stay fixed while the other columns scroll.
            /// </summary>
            public GridColumn ColumnIsChecked
            {
                get
                {
                    // Because the column is built here and not stored, anything a user changes on
                    // a returned instance, such as its width or sort, does not carry over to a
                    // column built by a later read of this property.
                    GridColumn column = new GridColumn();
                    // The field path reaches through TradeAccountEntity, so the bound row type
                    // must expose that nested member. Otherwise the cell shows empty.
                    column.FieldName = "TradeAccountEntity.IsChecked";
                    // FixedStyle.Left with VisibleIndex 0 keeps the check box leftmost.
                    // ColumnTradeId at index 1 and ColumnTradeInvestor at index 2 are also fixed
                    // left, so these three form the frozen block that stays in place while the
                    // money columns scroll horizontally.
                    column.Fixed = FixedStyle.Left;
                    column.Name = "gridColumnCheck";
                    column.OptionsColumn.AllowMove = false;
                    column.OptionsColumn.AllowSize = false;
                    // Sorting and filtering are both switched off. Clicking this narrow header
                    // therefore cannot reorder or hide rows by check state, which keeps the row
                    // order set by the other columns.
                    column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                    // There is no caption, so the tooltip is the only text the header carries.
                    column.OptionsColumn.ShowCaption = false;
                    column.OptionsFilter.AllowFilter = false;
                    column.ToolTip = "选取所有交易账户";
                    // This is the only account column that leaves AllowEdit and ReadOnly at their
                    // defaults. Its cells can therefore take an in-place edit, while every other
                    // account column blocks edits explicitly.
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    column.Width = 25;
                    return column;
                }
            }
            /// <summary>
            /// Account id column, second in the frozen block at index 1. It starts at 120 px, and
            /// users can drag it no narrower than the 80 px MinWidth. It cannot be moved out of the
            /// frozen block. It is one of only two account columns that carry a filter tag.
            /// </summary>
            public GridColumn ColumnTradeId
            {
                get
                {
                    GridColumn column = new GridColumn();
                    // Trimming None turns off ellipsis cutting. Long account ids show in full up
                    // to the column edge instead of ending in "...".
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
                    column.Caption = "资金账户";
                    column.FieldName = "TradeId";
                    // Filtering by DisplayText makes the checked-list popup compare shown text,
                    // not raw values.
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Fixed = FixedStyle.Left;
                    column.MinWidth = 80;
                    column.Name = "gridColTradeId";
                    // AllowEdit false keeps the in-place editor from opening, and ReadOnly true
                    // also blocks value changes through an editor. Every column of this class
                    // except the check column sets both flags.
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.AllowMove = false;
                    column.OptionsColumn.ReadOnly = true;
                    // The header popup lists the distinct shown account ids as check boxes.
                    // Because FilterMode is DisplayText, ticking an entry matches rows by that
                    // text.
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // A Custom summary item shows nothing until a CustomSummaryCalculate handler
                    // on the view supplies the value. The "{0}" slot receives whatever that
                    // handler returns, such as a count of accounts.
                    column.Summary.Add(new GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TradeId", "资金账户:({0})"));
                    column.Visible = true;
                    column.VisibleIndex = 1;
                    column.Width = 120;
                    // The Tag carries the filter category that other code reads to route this
                    // column's filtering. Columns with the same FilterType are treated as one
                    // account filter.
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Account name column, third in the frozen block at index 2. It mirrors ColumnTradeId
            /// in trimming, display-text filtering, checked-list popup, read-only flags and tag. It
            /// starts at 80 px, which equals its MinWidth, so users can widen it but not shrink it.
            /// </summary>
            public GridColumn ColumnTradeInvestor
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
                    column.Caption = "账户名";
                    column.FieldName = "TradeInvestor";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Fixed = FixedStyle.Left;
                    column.MinWidth = 80;
                    column.Name = "gridColTradeInvestor";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.AllowMove = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // The footer template puts the handler's value inside the parentheses after
                    // the caption text. If the custom summary handler sets the total to 12, the
                    // footer reads 账户名:(12).
                    column.Summary.Add(new GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TradeInvestor", "账户名:({0})"));
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 80;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Trading date of the capital record, reached through CapitalEntity instead of
            /// TradeAccountEntity. It is not fixed, so it scrolls with the data columns. Unlike the
            /// numeric columns it keeps filtering on with a checked-list popup, and it defines no
            /// footer summary.
            /// </summary>
            public GridColumn ColumnTradingDay
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "交易日";
                    // Dates render as yyyy/MM/dd, for example 2/3/2024 becomes "2024/02/03".
                    // Because FilterMode is DisplayText, the checked list filters on that same
                    // string.
                    column.DisplayFormat.FormatString = "yyyy/MM/dd";
                    // In a .NET custom date format the slash stands for the current culture's date
                    // separator. Under a culture that uses dots, the same date shows as
                    // 2024.02.03, and the checked-list entries, which filter on shown text, follow
                    // that form.
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.FieldName = "CapitalEntity.TradingDay";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridTradingDay";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 3;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Latest equity column, drawn bold with a right-aligned header, placed first among the
            /// money columns at index 4. It sets no Width, so the grid's default applies. It has no
            /// cell DisplayFormat, so cells show the value's default text, and only the footer is
            /// rounded to whole units.
            /// </summary>
            public GridColumn ColumnFutureBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    // Bold Tahoma 9 takes effect only together with UseFont on the next line. The
                    // same pair is repeated on every emphasised column.
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    // Header text is right-aligned so that it lines up over numbers, which the
                    // grid right-aligns by default.
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "最新权益";
                    column.FieldName = "CapitalEntity.FutureBalance";
                    column.Name = "gridColFutureBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    // Filtering is off on this and on every numeric account column. That leaves
                    // the checked-list popups to the id, name, trading day and comment columns
                    // only.
                    column.OptionsFilter.AllowFilter = false;
                    // This footer is Custom, so the total comes from the view's summary handler,
                    // not a grid Sum. "{0:F0}" rounds to whole units: 1234.56 shows as "1235".
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FutureBalance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    return column;
                }
            }
            /// <summary>
            /// Today's profit with the C suffix at index 5, paired with ColumnTodayProfitS at index
            /// 6. It uses the plain font and no cell format. The footer's F0 template turns a
            /// handler total of -2345.67 into -2346.
            /// </summary>
            public GridColumn ColumnTodayProfitC
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日盈亏C";
                    column.FieldName = "CapitalEntity.TodayProfitC";
                    column.Name = "gridColTodayProfitC";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.TodayProfitC", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 5;
                    return column;
                }
            }
            /// <summary>
            /// S counterpart of ColumnTodayProfitC, bound to CapitalEntity.TodayProfitS. Apart from
            /// caption, field path, Name and index 6, every setting matches the C column, so
            /// changing the layout of one means editing both getters.
            /// </summary>
            public GridColumn ColumnTodayProfitS
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日盈亏S";
                    column.FieldName = "CapitalEntity.TodayProfitS";
                    column.Name = "gridColTodayProfitS";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.TodayProfitS", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 6;
                    return column;
                }
            }
            /// <summary>
            /// Net leverage column, bold and 50 px wide, at index 7. Because the cell DisplayFormat
            /// and the footer template both use three decimals, a cell value of 2 renders as 2.000
            /// and a footer total of 0.1 as 0.100.
            /// </summary>
            public GridColumn ColumnNetLeverSort
            {
                get
                {
                    GridColumn gridColumn = new GridColumn();
                    gridColumn.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    gridColumn.AppearanceCell.Options.UseFont = true;
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "净杠杆";
                    // F3 keeps three decimals in both cell and footer: 1.23456 shows as 1.235.
                    gridColumn.DisplayFormat.FormatString = "F3";
                    gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    gridColumn.FieldName = "CapitalEntity.NetLeverSort";
                    gridColumn.Name = "gridColNetLeverSort";
                    gridColumn.OptionsColumn.AllowEdit = false;
                    gridColumn.OptionsColumn.ReadOnly = true;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.NetLeverSort", "{0:F3}")});
                    gridColumn.Visible = true;
                    // Index 7 is also assigned by ColumnPosLever further down, so when both
                    // columns are added they claim the same slot.
                    gridColumn.VisibleIndex = 7;
                    gridColumn.Width = 50;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Total leverage in bold, formatted like ColumnNetLeverSort with F3 in both cell and
            /// footer. Its index 9 comes after ColumnRiskStock at 8, so on screen it follows the
            /// holding-ratio column even though its getter is defined first.
            /// </summary>
            public GridColumn ColumnTotalLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "总杠杆";
                    column.DisplayFormat.FormatString = "F3";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "CapitalEntity.TotalLever";
                    column.Name = "gridColTotalLever";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.TotalLever", "{0:F3}")});
                    column.Visible = true;
                    // VisibleIndex values in this class are 0 to 34, with no run kept contiguous
                    // by property order. Column placement follows these numbers, not the order in
                    // which the getters are read.
                    column.VisibleIndex = 9;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Holding ratio shown as a bold percentage with the default width. The footer template
            /// also uses P, so the custom summary handler must return a fraction as well: returning
            /// 0.5 shows 50.00 followed by the culture's percent sign.
            /// </summary>
            public GridColumn ColumnRiskStock
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "持股比例";
                    // "P" multiplies by 100 and appends the culture's percent sign: 0.1234 shows
                    // as "12.34 %". The bound value must therefore be a fraction, not a
                    // percentage.
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "CapitalEntity.RiskStock";
                    column.Name = "gridColRiskStock";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.RiskStock", "{0:P}")});
                    column.Visible = true;
                    column.VisibleIndex = 8;
                    return column;
                }
            }
            /// <summary>
            /// Risk degree column, bold and 60 px wide, at index 10, formatted with P in both cell
            /// and footer like ColumnRiskStock. Nothing caps the value, so 1.2 displays as 120.00
            /// plus the percent sign.
            /// </summary>
            public GridColumn ColumnRisk
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "风险度";
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "CapitalEntity.Risk";
                    column.Name = "gridColRisk";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Risk", "{0:P}")});
                    column.Visible = true;
                    column.VisibleIndex = 10;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Available funds at index 11, directly after ColumnRisk. It sets neither Width nor a
            /// cell format, so cells show the raw value, and only the footer is rounded with F0.
            /// The field path is used exactly as written and must match the entity's property name
            /// letter for letter.
            /// </summary>
            public GridColumn ColumnAvailbaleTrade
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可用资金";
                    column.FieldName = "CapitalEntity.AvailbaleTrade";
                    column.Name = "gridColAvailbaleTrade";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.AvailbaleTrade", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 11;
                    return column;
                }
            }
            /// <summary>
            /// Floating profit with the C suffix at index 13, 80 px wide. Its Name is
            /// gridColFloatingProfitC, so code that looks columns up by Name must use that string,
            /// not one built from the property or field name.
            /// </summary>
            public GridColumn ColumnFloatProfitC
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日浮动盈亏C";
                    column.FieldName = "CapitalEntity.FloatProfitC";
                    column.Name = "gridColFloatingProfitC";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FloatProfitC", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 13;
                    column.Width = 80;
                    return column;
                }
            }
            /// <summary>
            /// Bound to CapitalEntity.PositionProfit, but named gridColFloatingProfitS and
            /// captioned as the S floating profit. It sits at index 12, one place before
            /// ColumnFloatProfitC at 13. Lookups by Name and by FieldName reach this column through
            /// two unrelated strings.
            /// </summary>
            public GridColumn ColumnPositionProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日浮动盈亏S";
                    column.FieldName = "CapitalEntity.PositionProfit";
                    column.Name = "gridColFloatingProfitS";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.PositionProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 12;
                    return column;
                }
            }
            /// <summary>
            /// Per-trade close profit at index 16, 60 px wide. Its Name gridColCloseProfit has no O
            /// suffix. ColumnCloseProfitS at index 15 is named gridColCloseProfitS and binds
            /// CapitalEntity.CloseProfit, whose field name also has no suffix.
            /// </summary>
            public GridColumn ColumnCloseProfitO
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "逐笔平仓盈亏";
                    column.FieldName = "CapitalEntity.CloseProfitO";
                    column.Name = "gridColCloseProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.CloseProfitO", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 16;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// S close profit at index 15, one place before ColumnCloseProfitO even though it is
            /// defined after it. The S appears only in the caption and the Name. The bound field is
            /// CapitalEntity.CloseProfit.
            /// </summary>
            public GridColumn ColumnCloseProfitS
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "平仓盈亏S";
                    column.FieldName = "CapitalEntity.CloseProfit";
                    column.Name = "gridColCloseProfitS";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.CloseProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 15;
                    return column;
                }
            }
            /// <summary>
            /// Floating profit at index 14, named gridColPositionProfit. ColumnFloatProfitP at the
            /// end of this class sets the same Name and the same index. When both are added, a
            /// lookup by that Name cannot tell them apart.
            /// </summary>
            public GridColumn ColumnFloatProfitO
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "浮动盈亏";
                    column.FieldName = "CapitalEntity.FloatProfitO";
                    column.Name = "gridColPositionProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FloatProfitO", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 14;
                    return column;
                }
            }
            /// <summary>
            /// Total market value at index 19. Like most money columns here it leaves the cell
            /// format unset, so the cell shows the raw number, while the F0 footer rounds the
            /// handler's total: 5000000.4 becomes 5000000.
            /// </summary>
            public GridColumn ColumnTotalMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "总市值";
                    column.FieldName = "CapitalEntity.TotalMarketValue";
                    column.Name = "gridColTotalMarketValue";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.TotalMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 19;
                    return column;
                }
            }
            /// <summary>
            /// Dynamic equity at index 20, drawn bold like ColumnFutureBalance. The bold Tahoma
            /// font is a new instance created on each read of this property, as on every emphasised
            /// column in this file.
            /// </summary>
            public GridColumn ColumnBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "动态权益";
                    column.FieldName = "CapitalEntity.Balance";
                    column.Name = "gridColBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Balance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 20;
                    return column;
                }
            }
            /// <summary>
            /// Previous-day closing balance with the C suffix at index 18, two places before
            /// ColumnBalance. Its S counterpart, ColumnPreBalance, sits at index 22 and binds
            /// CapitalEntity.PreBalance.
            /// </summary>
            public GridColumn ColumnPreCloseBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "昨日结存C";
                    column.FieldName = "CapitalEntity.PreCloseBalance";
                    column.Name = "gridColPreCloseBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.PreCloseBalance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 18;
                    return column;
                }
            }
            /// <summary>
            /// S previous-day balance at index 22, named gridColPreBalanceS. Between it and
            /// ColumnPreCloseBalance at 18 come ColumnTotalMarketValue at 19, ColumnBalance at 20
            /// and ColumnCapitalBalance at 21.
            /// </summary>
            public GridColumn ColumnPreBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "昨日结存S";
                    column.FieldName = "CapitalEntity.PreBalance";
                    column.Name = "gridColPreBalanceS";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.PreBalance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 22;
                    return column;
                }
            }
            /// <summary>
            /// Withdrawable funds at index 23, with default width and an F0 footer. Like every
            /// field path in this class, the string is matched exactly against the entity's
            /// property name, so it has to keep the same spelling as that property.
            /// </summary>
            public GridColumn ColumnAvalbaleWithdraw
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可取资金";
                    column.FieldName = "CapitalEntity.AvalbaleWithdraw";
                    column.Name = "gridColAvalbaleWithdraw";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.AvalbaleWithdraw", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 23;
                    return column;
                }
            }
            /// <summary>
            /// Position margin at index 24, followed by ColumnFrozenMargin at 25. Neither sets a
            /// width, so both start at the grid default. Both round their footers to whole units
            /// with F0.
            /// </summary>
            public GridColumn ColumnMargin
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "持仓保证金";
                    column.FieldName = "CapitalEntity.Margin";
                    column.Name = "gridColMargin";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Margin", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 24;
                    return column;
                }
            }
            /// <summary>
            /// Frozen margin at index 25. F0 keeps the sign of a negative footer total, so -12.6
            /// shows as -13. A total of 0 shows as 0.
            /// </summary>
            public GridColumn ColumnFrozenMargin
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "冻结保证金";
                    column.FieldName = "CapitalEntity.FrozenMargin";
                    column.Name = "gridColFrozenMargin";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FrozenMargin", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 25;
                    return column;
                }
            }
            /// <summary>
            /// Deposit column at index 27, 50 px wide, like ColumnWithdraw at index 28, so the two
            /// sit side by side at the same narrow width. The field path is CapitalEntity.Deposite.
            /// </summary>
            public GridColumn ColumnDeposite
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "入金";
                    column.FieldName = "CapitalEntity.Deposite";
                    column.Name = "gridColDeposite";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Deposite", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 27;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Withdrawals at index 28, right after ColumnDeposite. It differs from that column
            /// only in caption, field path and Name, including the 50 px width and the whole-number
            /// footer.
            /// </summary>
            public GridColumn ColumnWithdraw
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "出金";
                    column.FieldName = "CapitalEntity.Withdraw";
                    column.Name = "gridColWithdraw";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Withdraw", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 28;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Commission at index 29, 60 px wide. ColumnOtherFee holds a second fee field, but it
            /// sets neither Visible nor VisibleIndex, so in a layout that adds both, this is the
            /// one placed by index.
            /// </summary>
            public GridColumn ColumnFee
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "手续费";
                    column.FieldName = "CapitalEntity.Fee";
                    column.Name = "gridColFee";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.Fee", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 29;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Captioned and named as fill turnover, this column binds CapitalEntity.FillAmount,
            /// the same field as ColumnFillAmount at index 17. This one sits at index 26 with no
            /// cell format and an F0 footer. The other groups thousands in both cell and footer.
            /// </summary>
            public GridColumn ColumnFillBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交额";
                    column.FieldName = "CapitalEntity.FillAmount";
                    column.Name = "gridColFillBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FillAmount", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 26;
                    return column;
                }
            }
            /// <summary>
            /// Balance column at index 21, 80 px wide. It fills the slot between ColumnBalance at
            /// 20 and ColumnPreBalance at 22.
            /// </summary>
            public GridColumn ColumnCapitalBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "余额";
                    column.FieldName = "CapitalEntity.CapitalBalance";
                    column.Name = "gridColCapitalBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.CapitalBalance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 21;
                    column.Width = 80;
                    return column;
                }
            }
            /// <summary>
            /// Position leverage, bold and 60 px wide, with F3 in both cell and footer, so 0.04
            /// displays as 0.040.
            /// </summary>
            public GridColumn ColumnPosLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "持仓杠杆";
                    column.DisplayFormat.FormatString = "F3";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "CapitalEntity.PosLever";
                    column.Name = "gridColPosLever";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.PosLever", "{0:F3}")});
                    column.Visible = true;
                    // Index 7 is the same slot ColumnNetLeverSort uses, while index 8 goes to
                    // ColumnRiskStock.
                    column.VisibleIndex = 7;
                    column.Width = 60;
                    return column;
                }
            }

            /// <summary>
            /// OTC market value at index 30, the first of the tail columns 30 to 33 that follow
            /// ColumnFee at 29 and come before ColumnComment at 34. It is 60 px wide and has an F0
            /// footer.
            /// </summary>
            public GridColumn ColumnOTCMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "OTC市值";
                    column.FieldName = "CapitalEntity.OTCMarketValue";
                    column.Name = "gridColOTCMarketValue";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.OTCMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 30;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Index 31, 60 px wide, with a whole-number footer. Only its caption, field path and
            /// Name distinguish it from ColumnOTCMarketValue and ColumnBuybackBalance on either
            /// side.
            /// </summary>
            public GridColumn ColumnCashMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "现金宝";
                    column.FieldName = "CapitalEntity.CashMarketValue";
                    column.Name = "gridColCashMarketValue";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.CashMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 31;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Buyback amount at index 32, 60 px wide. Like the other tail columns it has no cell
            /// format, so only the footer is rounded.
            /// </summary>
            public GridColumn ColumnBuybackBalance
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "回购金额";
                    column.FieldName = "CapitalEntity.BuybackBalance";
                    column.Name = "gridColBuybackBalance";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.BuybackBalance", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 32;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Cumulative profit at index 33, the last numeric column of the account list. It has
            /// the default width. Its Name is gridAmassProfit, and lookups by Name must use exactly
            /// that string.
            /// </summary>
            public GridColumn ColumnAmassProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "累计盈亏";
                    column.FieldName = "CapitalEntity.AmassProfit";
                    column.Name = "gridAmassProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.AmassProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 33;
                    return column;
                }
            }
            /// <summary>
            /// Free-text comment read from TradeAccountEntity, placed last at index 34, 120 px wide
            /// with an 80 px minimum. It has no summary item. Its checked-list popup filters on
            /// shown text, so each distinct comment string becomes one entry.
            /// </summary>
            public GridColumn ColumnComment
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
                    column.Caption = "注释";
                    column.FieldName = "TradeAccountEntity.Comment";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.MinWidth = 80;
                    column.Name = "gridColComment";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 34;
                    column.Width = 120;
                    return column;
                }
            }

            /// <summary>
            /// Fill turnover at index 17, 110 px wide, bound to the same CapitalEntity.FillAmount
            /// as ColumnFillBalance. Unlike most money columns here, it formats the cell as well as
            /// the footer.
            /// </summary>
            public GridColumn ColumnFillAmount
            {
                get
                {
                    var col = new GridColumn();
                    col.AppearanceHeader.Options.UseTextOptions = true;
                    col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    col.Caption = "成交额";
                    // "#,#0" groups thousands and drops decimals: 1234567.8 shows as "1,234,568".
                    // The footer uses the same pattern.
                    col.DisplayFormat.FormatString = "#,#0";
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    col.FieldName = "CapitalEntity.FillAmount";
                    col.Name = "gridColumnFillAmount";
                    col.OptionsColumn.AllowEdit = false;
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsFilter.AllowFilter = false;
                    col.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(SummaryItemType.Custom, "CapitalEntity.FillAmount", "{0:#,#0}")});
                    col.Visible = true;
                    col.VisibleIndex = 17;
                    col.Width = 110;
                    return col;
                }
            }
            /// <summary>
            /// A second fee column bound to CapitalEntity.OtherFee, 100 px wide, with an F0 footer
            /// and the same read-only and no-filter settings as the other money columns.
            /// </summary>
            public GridColumn ColumnOtherFee
            {
                get
                {
                    var col = new GridColumn();
                    col.AppearanceHeader.Options.UseTextOptions = true;
                    col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    col.Caption = "中金所申报费";
                    col.FieldName = "CapitalEntity.OtherFee";
                    col.Name = "gridColumnOtherFee";
                    col.OptionsColumn.AllowEdit = false;
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsFilter.AllowFilter = false;
                    col.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(SummaryItemType.Custom, "CapitalEntity.OtherFee", "{0:F0}")});
                    // Visible and VisibleIndex are never set, so this column is built hidden until
                    // user or code shows it.
                    col.Width = 100;
                    return col;

                }
            }

            /// <summary>
            /// Holding profit bound to CapitalEntity.FloatProfitP. Its index 14 and Name
            /// gridColPositionProfit are the same as those of ColumnFloatProfitO. Only the caption
            /// and field path differ between the two.
            /// </summary>
            public GridColumn ColumnFloatProfitP
            {
                get
                {
                    var column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "持股盈亏";
                    column.FieldName = "CapitalEntity.FloatProfitP";
                    column.Name = "gridColPositionProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CapitalEntity.FloatProfitP", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 14;
                    return column;
                }
            }
        }
        #endregion

        #region Class:CodeTypePositionDeclare
        /// <summary>
        /// Columns for positions grouped by category, with properties bound directly on the row (no
        /// entity prefix).
        /// </summary>
        public class CodeTypePositionDeclare
        {
            /// <summary>
            /// Check column for the category grid, bound to IsChecked directly on the row object.
            /// Like the account list's check column it is pinned left at index 0, 25 px wide, with
            /// no caption. It has no tooltip, so its header shows no text at all.
            /// </summary>
            public GridColumn ColumnIsChecked
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.FieldName = "IsChecked";
                    column.Fixed = FixedStyle.Left;
                    column.Name = "gridColumnCheck";
                    column.OptionsColumn.AllowMove = false;
                    // Besides move and resize, hiding is also blocked here, so the check column
                    // cannot be removed through the customization form.
                    column.OptionsColumn.AllowShowHide = false;
                    column.OptionsColumn.AllowSize = false;
                    column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                    column.OptionsColumn.ShowCaption = false;
                    // Editing is left at its defaults while filtering and sorting are off, so the
                    // check box can be toggled but cannot be used to filter or reorder the
                    // category rows.
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    column.Width = 25;
                    return column;
                }
            }
            /// <summary>
            /// Category column, fixed left at index 1 so it stays in view while the figures scroll.
            /// It keeps filtering with a checked-list popup. FilterMode is left at its default
            /// instead of DisplayText, as most text columns elsewhere in this file set it.
            /// </summary>
            public GridColumn ColumnCodeType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "分类";
                    column.FieldName = "CodeType";
                    column.Fixed = FixedStyle.Left;
                    column.Name = "gridColumnCodeType";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // The footer template {0} prints whatever the custom handler returns, with no
                    // number format: a count of 5 shows as 5, and a string shows unchanged.
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CodeType", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 1;
                    return column;
                }
            }
            /// <summary>
            /// Net leverage from NetAbsLever at index 2, 50 px wide, with F3 in both cell and
            /// footer. Unlike the leverage columns of the account list, it uses the regular font.
            /// </summary>
            public GridColumn ColumnNetAbsLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "净杠杆";
                    column.DisplayFormat.FormatString = "F3";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "NetAbsLever";
                    column.Name = "gridColNetAbsLever";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "NetAbsLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Position leverage at index 3, 60 px wide, with three decimals in cell and footer, so
            /// 1.5 shows as 1.500.
            /// </summary>
            public GridColumn ColumnPosLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "持仓杠杆";
                    column.DisplayFormat.FormatString = "F3";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "PosLever";
                    column.Name = "gridColPosLever";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "PosLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 3;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Total leverage at index 4, 50 px wide, using the same three-decimal format in cell
            /// and footer as the two leverage columns before it.
            /// </summary>
            public GridColumn ColumnTotalLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "总杠杆";
                    column.DisplayFormat.FormatString = "F3";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "TotalLever";
                    column.Name = "gridColTotalLever";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TotalLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Leverage weight at index 5, 60 px wide. The footer also uses P, so the custom
            /// handler has to return a fraction: a footer value of 1 displays as 100.00 followed by
            /// the percent sign.
            /// </summary>
            public GridColumn ColumnLeverWeight
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "杠杆权重";
                    // LeverWeight is shown with P, so a weight of 0.25 reads "25.00 %".
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "LeverWeight";
                    column.Name = "gridColumnLeverWeight";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LeverWeight", "{0:P}")});
                    column.Visible = true;
                    column.VisibleIndex = 5;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Today's profit per category at index 6, 100 px wide. It has no cell format, so cells
            /// show the value's default text, and only the footer rounds with F0.
            /// </summary>
            public GridColumn ColumnTodayProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日盈亏";
                    column.FieldName = "TodayProfit";
                    column.Name = "gridColumnTodayProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TodayProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 6;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Today's share at index 7, 100 px wide. The footer uses P but the cell has no
            /// DisplayFormat, so a row value of 0.3 shows as 0.3 in its cell, while a footer value
            /// of 0.3 shows as 30.00 with a percent sign.
            /// </summary>
            public GridColumn ColumnTodayProfitType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日占比";
                    column.FieldName = "TodayProfitType";
                    column.Name = "gridColumnTodayProfitType";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TodayProfitType", "{0:P}")});
                    column.Visible = true;
                    column.VisibleIndex = 7;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Total market value at index 8 with the grid's default width.
            /// </summary>
            public GridColumn ColumnTotalMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "总市值";
                    // F0 on the cell as well as on the footer keeps whole numbers in both places.
                    column.DisplayFormat.FormatString = "F0";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "TotalMarketValue";
                    column.Name = "gridColTotalMarketValue";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TotalMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 8;
                    return column;
                }
            }
            /// <summary>
            /// Cumulative profit at index 9, the last column of the category grid. It uses F0 in
            /// cell and footer like ColumnTotalMarketValue, so 1500.7 shows as 1501.
            /// </summary>
            public GridColumn ColumnAmassProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "累计盈亏";
                    column.DisplayFormat.FormatString = "F0";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "AmassProfit";
                    column.Name = "gridColAmassProfit";
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "AmassProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 9;
                    return column;
                }
            }
        }
        #endregion

        #region Class:PositionColumnDeclare
        /// <summary>
        /// Columns for the per-instrument position list. Only the fields listed here are bound. Any
        /// layout may take a subset of these columns.
        /// </summary>
        public class PositionColumnDeclare
        {
            /// <summary>
            /// Account id at index 0. Unlike the account list's id column, it is not fixed, sets no
            /// width and leaves editing and moving at their defaults. Its Name is gridColAcc, not
            /// gridColTradeId as in the fill and order lists, so lookups by Name need a different
            /// string per view.
            /// </summary>
            public GridColumn ColumnTradeId
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "资金账户";
                    column.FieldName = "TradeId";
                    column.Name = "gridColAcc";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // A bare {0} template prints the handler's value with no format applied.
                    column.Summary.AddRange(new GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TradeId", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    // Tagged as an account filter in the same way as in the other lists, so
                    // account filtering applies across views.
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Account name at index 1, tagged like ColumnTradeId. Its footer is also a bare {0},
            /// and it leaves FilterMode at the default, so the checked-list popup works on the raw
            /// values.
            /// </summary>
            public GridColumn ColumnTradeInvestor
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "账户名";
                    column.FieldName = "TradeInvestor";
                    column.Name = "gridColTradeInvestor";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Summary.AddRange(new GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TradeInvestor", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 1;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Instrument column bound to CodeID, 110 px wide. Sorting is switched on explicitly,
            /// and both the filter popup and sorting work on the shown text rather than the raw
            /// value.
            /// </summary>
            public GridColumn ColumnCodeID
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "名称";
                    column.FieldName = "CodeID";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColCodeID";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // Sorting by DisplayText orders rows by the shown name, not by the underlying
                    // value.
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 110;
                    // CodeID and CodeSymbolName share a caption, index 2 and the PositionCodeId
                    // tag. A layout would normally take one of the two.
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Same setup as ColumnCodeID, but bound to CodeSymbolName and named
            /// gridColCodeSymbolName. Both columns use the same caption, so only FieldName or Name
            /// tells which field a visible name column shows.
            /// </summary>
            public GridColumn ColumnCodeSymbolName
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "名称";
                    column.FieldName = "CodeSymbolName";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColCodeSymbolName";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 110;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Category column at index 3, filtered through a checked list of shown text. It sets
            /// no width, summary or tag, and leaves sorting and editing at their defaults.
            /// </summary>
            public GridColumn ColumnCustomType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "分类";
                    column.FieldName = "CustomType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColCustomType";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 3;
                    return column;
                }
            }
            /// <summary>
            /// Trading day bound directly to TradingDay at index 4, 100 px wide. The yyyy/MM/dd
            /// pattern and display-text filtering match the account list's date column, so the
            /// popup lists one entry per distinct shown date.
            /// </summary>
            public GridColumn ColumnTradingDay
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "交易日";
                    column.DisplayFormat.FormatString = "yyyy/MM/dd";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.FieldName = "TradingDay";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColTradingDay";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Net leverage at index 5, bold and 50 px wide. No cell DisplayFormat is set, so a
            /// cell value of 1.23456 shows as 1.23456 while a footer total of 1.23456 shows as
            /// 1.235.
            /// </summary>
            public GridColumn ColumnNetLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "净杠杆";
                    column.FieldName = "NetLever";
                    column.Name = "gridColNetLever";
                    column.OptionsFilter.AllowFilter = false;
                    // NetLever sorts by value, so values order numerically. The footer keeps
                    // three decimals.
                    column.SortMode = ColumnSortMode.Value;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "NetLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 5;
                    column.Width = 50;
                    return column;
                }
            }

            /// <summary>
            /// Net position at index 6, drawn bold with the grid's default width.
            /// </summary>
            public GridColumn ColumnNetPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "净持仓";
                    // F6 shows six decimals in cells, for example 0.5 as 0.500000. The footer
                    // "{0}" does not apply that format.
                    column.DisplayFormat.FormatString = "F6";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "NetPosition";
                    column.Name = "gridColNetPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "NetPosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 6;
                    return column;
                }
            }
            /// <summary>
            /// Today's position at index 7, 60 px wide, with a bare {0} footer that prints the
            /// handler's value unformatted.
            /// </summary>
            public GridColumn ColumnTodayPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "今仓";
                    column.FieldName = "TodayPosition";
                    column.Name = "gridColTodayPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TodayPosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 7;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Bound to LongTotal at index 8, with the same caption as ColumnLongAvailablePosition,
            /// which binds LongAvailablePosition at index 13. The two show different fields under
            /// one header text, so check FieldName before relying on either.
            /// </summary>
            public GridColumn ColumnLongTotal
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可平多";
                    column.FieldName = "LongTotal";
                    column.Name = "gridColLongTotal";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongTotal", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 8;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Short counterpart of ColumnLongTotal at index 9. ColumnShortAvailablePosition shares
            /// its caption but binds ShortAvailablePosition at index 53.
            /// </summary>
            public GridColumn ColumnShortTotal
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可平空";
                    column.FieldName = "ShortTotal";
                    column.Name = "gridColShortTotal";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortTotal", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 9;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Bound to TodayProfitC, but the caption has no C suffix, while the column at index 11
            /// is captioned with S. It sits at index 10, 100 px wide, with an F0 footer.
            /// </summary>
            public GridColumn ColumnTodayProfitC
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日盈亏";
                    column.FieldName = "TodayProfitC";
                    column.Name = "gridColTodayProfitC";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TodayProfitC", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 10;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Index 11, 100 px wide. Apart from caption, field and Name it is set up the same as
            /// ColumnTodayProfitC.
            /// </summary>
            public GridColumn ColumnTodayProfitS
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日盈亏S";
                    column.FieldName = "TodayProfitS";
                    column.Name = "gridColTodayProfitS";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TodayProfitS", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 11;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Close profit C at index 12, 100 px wide. Its Name gridColCloseProfit has no suffix,
            /// while ColumnCloseProfitO in this class is named gridColCloseProfitO.
            /// </summary>
            public GridColumn ColumnCloseProfitC
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "平仓盈亏C";
                    column.FieldName = "CloseProfitC";
                    column.Name = "gridColCloseProfit";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CloseProfitC", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 12;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Close profit S at index 13, 100 px wide. ColumnLongAvailablePosition also sets index
            /// 13.
            /// </summary>
            public GridColumn ColumnCloseProfitS
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "平仓盈亏S";
                    column.FieldName = "CloseProfitS";
                    column.Name = "gridColCloseProfitS";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CloseProfitS", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 13;
                    column.Width = 100;
                    return column;
                }
            }

            /// <summary>
            /// Per-trade average price at index 14. Its 80 px start width equals its MinWidth, so
            /// users can widen it but not shrink it. It defines no footer summary.
            /// </summary>
            public GridColumn ColumnAvgPriceO
            {
                get
                {
                    var gridColumn = new GridColumn();
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "逐笔均价";
                    gridColumn.FieldName = "AvgPriceO";
                    gridColumn.Name = "gridColAvgPrice";
                    gridColumn.MinWidth = 80;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 14;
                    gridColumn.Width = 80;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Cost price at index 15 with the same 80 px start and minimum as ColumnAvgPriceO.
            /// ColumnLastPrice also takes index 15.
            /// </summary>
            public GridColumn ColumnAvgPriceP
            {
                get
                {
                    GridColumn gridColumn = new GridColumn();
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "盈亏成本价";
                    gridColumn.FieldName = "AvgPriceP";
                    gridColumn.Name = "gridColAvgPriceP";
                    gridColumn.MinWidth = 80;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 15;
                    gridColumn.Width = 80;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Last price at index 15, 60 px wide, with no footer summary and filtering switched
            /// off.
            /// </summary>
            public GridColumn ColumnLastPrice
            {
                get
                {
                    GridColumn gridColumn = new GridColumn();
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "现价";
                    gridColumn.FieldName = "LastPrice";
                    gridColumn.FilterMode = ColumnFilterMode.DisplayText;
                    gridColumn.Name = "gridColLastPrice";
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 15;
                    gridColumn.Width = 60;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Speculation or hedge flag at index 26. It uses a checked-list popup on shown text
            /// and has the default width, with no summary or tag.
            /// </summary>
            public GridColumn ColumnAimType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "投机套保";
                    column.FieldName = "AimType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColAimType";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 26;
                    return column;
                }
            }
            /// <summary>
            /// Instrument code at index 27. Its tag is a TBColumnFilterCondition with FilterType
            /// String, the same value every tagged column in this file carries.
            /// </summary>
            public GridColumn ColumnCode
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "代码";
                    column.FieldName = "Code";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColCode";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 27;
                    // This column is tagged PositionCode, while the name columns are tagged
                    // PositionCodeId, so code filtering and name filtering stay separate
                    // categories.
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Per-trade floating profit at index 16. The 80 px minimum lies far below the starting
            /// width, so users can narrow it considerably. The footer rounds to whole units.
            /// </summary>
            public GridColumn ColumnFloatProfitO
            {
                get
                {
                    var gridColumn = new GridColumn();
                    gridColumn.AppearanceCell.Options.UseTextOptions = true;
                    // Cell text is right-aligned explicitly, together with the header. The 340 px
                    // width leaves room for long numbers.
                    gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "逐笔盈亏";
                    gridColumn.FieldName = "FloatProfitO";
                    gridColumn.Name = "gridColFloatingProfit";
                    gridColumn.MinWidth = 80;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "FloatProfitO", "{0:F0}")});
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 16;
                    gridColumn.Width = 340;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Holding profit laid out like ColumnFloatProfitO, including index 16, the 340 px
            /// width, right-aligned cell and header, and the F0 footer. Only caption, field and
            /// Name differ.
            /// </summary>
            public GridColumn ColumnFloatProfitP
            {
                get
                {
                    GridColumn gridColumn = new GridColumn();
                    gridColumn.AppearanceCell.Options.UseTextOptions = true;
                    gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    gridColumn.Caption = "持股盈亏";
                    gridColumn.FieldName = "FloatProfitP";
                    gridColumn.Name = "gridColFloatProfitP";
                    gridColumn.MinWidth = 80;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "FloatProfitP", "{0:F0}")});
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 16;
                    gridColumn.Width = 340;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Profit rate bound to ProfitPercentageO at index 17, 80 px wide. No DisplayFormat is
            /// set, so unlike the P-formatted ratio columns the value shows as stored: 0.05 appears
            /// as 0.05, not as 5.00 with a percent sign.
            /// </summary>
            public GridColumn ColumnProfitPercentageO
            {
                get
                {
                    GridColumn gridColumn = new GridColumn();
                    gridColumn.Caption = "持股盈亏率";
                    gridColumn.FieldName = "ProfitPercentageO";
                    gridColumn.Name = "gridColProfitPct";
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 17;
                    gridColumn.Width = 80;
                    return gridColumn;
                }
            }
            /// <summary>
            /// Per-trade close profit at index 18, 100 px wide, with an F0 footer.
            /// </summary>
            public GridColumn ColumnCloseProfitO
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "逐笔平仓盈亏";
                    column.FieldName = "CloseProfitO";
                    column.Name = "gridColCloseProfitO";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CloseProfitO", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 18;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Net market value at index 19. In this class only this column, ColumnNetLever and
            /// ColumnNetPosition are drawn bold.
            /// </summary>
            public GridColumn ColumnNetMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                    column.AppearanceCell.Options.UseFont = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "净市值";
                    column.FieldName = "NetMarketValue";
                    column.Name = "gridColNetMarketValue";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "NetMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 19;
                    return column;
                }
            }
            /// <summary>
            /// Cancel count at index 20. Its header alignment is left at the default, unlike the
            /// right-aligned numeric headers around it. The F0 footer prints a whole count such as
            /// 7 unchanged.
            /// </summary>
            public GridColumn ColumnCancelTimes
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "撤单次数";
                    column.FieldName = "CancelTimes";
                    column.Name = "gridColCancelTimes";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "CancelTimes", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 20;
                    return column;
                }
            }
            /// <summary>
            /// Slippage difference at index 24, right-aligned in both cell and header, with an
            /// unformatted {0} footer.
            /// </summary>
            public GridColumn ColumnSlideDifference
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    // In a .NET format string "%%" is not special, so the caption shows two
                    // percent signs literally.
                    column.Caption = "滑差%%";
                    column.FieldName = "SlideDifference";
                    column.Name = "gridColSlideDifference";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "SlideDifference", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 24;
                    return column;
                }
            }
            /// <summary>
            /// Slippage points at index 23, one place before ColumnSlideDifference even though it
            /// is defined after it. Otherwise it is set up the same way.
            /// </summary>
            public GridColumn ColumnSlidePoint
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "滑点";
                    column.FieldName = "SlidePoint";
                    column.Name = "gridColSlidePoint";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "SlidePoint", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 23;
                    return column;
                }
            }

            /// <summary>
            /// Change against the previous close at index 22, 90 px wide. The caption carries a
            /// percent sign, but no DisplayFormat is set, so a stored 1.5 shows as 1.5, not as
            /// 150.00 percent. It has no footer.
            /// </summary>
            public GridColumn ColumnChgClosePercent
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "涨跌幅%C";
                    column.FieldName = "ChgClosePercent";
                    column.Name = "gridColChgClosePercent";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 22;
                    column.Width = 90;
                    return column;
                }
            }
            /// <summary>
            /// Change against the previous settle at index 25, 90 px wide, with no format and no
            /// footer, like ColumnChgClosePercent.
            /// </summary>
            public GridColumn ColumnChgSettlePercent
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "涨跌幅%S";
                    column.FieldName = "ChgSettlePercent";
                    column.Name = "gridColChgSettlePercent";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 25;
                    column.Width = 90;
                    return column;
                }
            }

            /// <summary>
            /// Long leverage at index 21, 60 px wide. The footer uses F3 but the cell has no
            /// format, so cells show the raw value.
            /// </summary>
            public GridColumn ColumnLongLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "多杠杆";
                    column.FieldName = "LongLever";
                    column.Name = "gridColLongLever";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 21;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Short leverage at index 28, seven places after ColumnLongLever, with the same width
            /// and footer format.
            /// </summary>
            public GridColumn ColumnShortLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "空杠杆";
                    column.FieldName = "ShortLever";
                    column.Name = "gridColShortLever";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 28;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Total position at index 29, 60 px wide, with an F0 footer.
            /// </summary>
            public GridColumn ColumnTotalPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "总持仓";
                    column.FieldName = "TotalPosition";
                    column.Name = "gridColTotalPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TotalPosition", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 29;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Margin at index 34, with the default width. ColumnCommissionCharge also assigns
            /// index 34.
            /// </summary>
            public GridColumn ColumnMargin
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "保证金";
                    column.FieldName = "Margin";
                    column.Name = "gridColMargin";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "Margin", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 34;
                    return column;
                }
            }
            /// <summary>
            /// Ratio column bound to Risk, P-formatted in cells with no footer. Its Name
            /// gridColRisk matches the account list's ColumnRisk, but the caption, field path and
            /// footer differ.
            /// </summary>
            public GridColumn ColumnRisk
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "资金占比";
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "Risk";
                    column.Name = "gridColRisk";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 30;
                    return column;
                }
            }
            /// <summary>
            /// Today's share C at index 31, formatted as a percentage in cells, with no footer
            /// summary.
            /// </summary>
            public GridColumn ColumnTodayProfitCateRatioC
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日占比C";
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "TodayProfitCateRatioC";
                    column.Name = "gridColTodayProfitCateRatioC";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 31;
                    return column;
                }
            }
            /// <summary>
            /// Today's share S at index 32, set up the same as the C column before it.
            /// </summary>
            public GridColumn ColumnTodayProfitCateRatioS
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "当日占比S";
                    column.DisplayFormat.FormatString = "P";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "TodayProfitCateRatioS";
                    column.Name = "gridColTodayProfitCateRatioS";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 32;
                    return column;
                }
            }
            /// <summary>
            /// Buy average price at index 35, 50 px wide, with no footer. ColumnLongShortDesc also
            /// assigns index 35.
            /// </summary>
            public GridColumn ColumnLongAvgPrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "买均价";
                    column.FieldName = "LongAvgPrice";
                    column.Name = "gridColLongAvgPrice";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 35;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Long market value at index 36, with an F0 footer and the default width.
            /// ColumnYestodayPosition also assigns index 36.
            /// </summary>
            public GridColumn ColumnLongMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "多市值";
                    column.FieldName = "LongMarketValue";
                    column.Name = "gridColLongMarketValue";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 36;
                    return column;
                }
            }
            /// <summary>
            /// Buy-side profit at index 37, with an F0 footer. ColumnLongShortAvailablePosition
            /// also assigns index 37.
            /// </summary>
            public GridColumn ColumnLongProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "买盈亏";
                    column.FieldName = "LongProfit";
                    column.Name = "gridColLongProfit";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 37;
                    return column;
                }
            }
            /// <summary>
            /// Today's buy volume at index 38, with a bare {0} footer. ColumnStrategySource also
            /// assigns index 38.
            /// </summary>
            public GridColumn ColumnLongTodayPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "今买量";
                    column.FieldName = "LongTodayPosition";
                    column.Name = "gridColLongTodayPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongTodayPosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 38;
                    return column;
                }
            }
            /// <summary>
            /// Sell average price at index 39, with the default width and no footer.
            /// </summary>
            public GridColumn ColumnShortAvgPrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "卖均价";
                    column.FieldName = "ShortAvgPrice";
                    column.Name = "gridColShortAvgPrice";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 39;
                    return column;
                }
            }
            /// <summary>
            /// Short market value at index 40, with an F0 footer, mirroring ColumnLongMarketValue.
            /// </summary>
            public GridColumn ColumnShortMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "空市值";
                    column.FieldName = "ShortMarketValue";
                    column.Name = "gridColShortMarketValue";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 40;
                    return column;
                }
            }
            /// <summary>
            /// Sell-side profit at index 41, with an F0 footer, mirroring ColumnLongProfit.
            /// </summary>
            public GridColumn ColumnShortProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "卖盈亏";
                    column.FieldName = "ShortProfit";
                    column.Name = "gridColShortProfit";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 41;
                    return column;
                }
            }
            /// <summary>
            /// Today's sell volume at index 42, 60 px wide, with a bare {0} footer.
            /// </summary>
            public GridColumn ColumnShortTodayPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "今卖量";
                    column.FieldName = "ShortTodayPosition";
                    column.Name = "gridColShortTodayPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortTodayPosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 42;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Previous close at index 43, 50 px wide, with no footer.
            /// </summary>
            public GridColumn ColumnPreClose
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "昨收";
                    column.FieldName = "PreClose";
                    column.Name = "gridColPreClose";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 43;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Opening position at index 44. Its start width equals its 75 px minimum, so users can
            /// widen it but not narrow it. It has an F0 footer.
            /// </summary>
            public GridColumn ColumnInitialPosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "期初持仓";
                    column.FieldName = "InitialPosition";
                    column.Name = "gridColInitialPosition";
                    column.MinWidth = 75;
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "InitialPosition", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 44;
                    column.Width = 75;
                    return column;
                }
            }
            /// <summary>
            /// Previous settle at index 45, 50 px wide, with no footer, next to ColumnPreClose's 43
            /// only if index 44 is filled.
            /// </summary>
            public GridColumn ColumnPreSettle
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "昨结";
                    column.FieldName = "PreSettle";
                    column.Name = "gridColPreSettle";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 45;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Bound to LongAvailablePosition, but placed at index 13, far from the other long-side
            /// columns at 35 to 38, and sharing that index with ColumnCloseProfitS.
            /// </summary>
            public GridColumn ColumnLongAvailablePosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可平多";
                    column.FieldName = "LongAvailablePosition";
                    column.Name = "gridColLongAvailablePosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongAvailablePosition", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 13;
                    return column;
                }
            }
            /// <summary>
            /// Short-side closable volume under the same caption as ColumnShortTotal, with an F0
            /// footer.
            /// </summary>
            public GridColumn ColumnShortAvailablePosition
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可平空";
                    column.FieldName = "ShortAvailablePosition";
                    column.Name = "gridColShortAvailablePosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "ShortAvailablePosition", "{0:F0}")});
                    column.Visible = true;
                    // VisibleIndex 53 puts this column after every other position column. Width is
                    // left at the grid default.
                    column.VisibleIndex = 53;
                    return column;
                }
            }
            /// <summary>
            /// Reference market value at index 47, 60 px wide. Its header keeps the default
            /// alignment, and its footer is rounded with F0.
            /// </summary>
            public GridColumn ColumnRefMarketValue
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "参考市值";
                    column.FieldName = "RefMarketValue";
                    column.Name = "gridColRefMarketValue";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "RefMarketValue", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 47;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Position leverage at index 48, 60 px wide. The F3 footer has no matching cell
            /// format, so cells show the raw value.
            /// </summary>
            public GridColumn ColumnPosLever
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "持仓杠杆";
                    column.FieldName = "PosLever";
                    column.Name = "gridColPosLever";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "PosLever", "{0:F3}")});
                    column.Visible = true;
                    column.VisibleIndex = 48;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Reference profit at index 49, 60 px wide, with an F0 footer.
            /// </summary>
            public GridColumn ColumnRefProfit
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "参考盈亏";
                    column.FieldName = "RefProfit";
                    column.Name = "gridColRefProfit";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "RefProfit", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 49;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Frozen quantity column bound only to the long-side field LongFrozenClose, at index
            /// 50, 60 px wide.
            /// </summary>
            public GridColumn ColumnLongFrozenClose
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "冻结数量";
                    column.FieldName = "LongFrozenClose";
                    column.Name = "gridColLongFrozenClose";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongFrozenClose", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 50;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Shareholder code at index 51, 60 px wide, with no summary and no filter.
            /// </summary>
            public GridColumn ColumnShareHolder
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "股东代码";
                    column.FieldName = "ShareHolder";
                    column.Name = "gridColShareHolder";
                    column.OptionsFilter.AllowFilter = false;
                    column.Visible = true;
                    column.VisibleIndex = 51;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Exchange at index 46, 120 px wide. It is one of the few position columns that keep
            /// filtering, with a checked list of shown exchange text.
            /// </summary>
            public GridColumn ColumnExch
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "交易所";
                    column.FieldName = "Exch";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColExch";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 46;
                    column.Width = 120;
                    return column;
                }
            }
            /// <summary>
            /// Fill volume at index 52, 60 px wide, with an F0 footer.
            /// </summary>
            public GridColumn ColumnFillVolume
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交量";
                    column.FieldName = "FillVolume";
                    column.Name = "gridColFillVolume";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "FillVolume", "{0:F0}")});
                    column.Visible = true;
                    column.VisibleIndex = 52;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Fill turnover at index 33, 110 px wide, with thousands grouping in both cell and
            /// footer, so 1234567.8 shows as 1,234,568.
            /// </summary>
            public GridColumn ColumnFillAmount
            {
                get
                {
                    var col = new GridColumn();
                    col.AppearanceHeader.Options.UseTextOptions = true;
                    col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    col.Caption = "成交额";
                    col.DisplayFormat.FormatString = "#,#0";
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    col.FieldName = "FillAmount";
                    col.FilterMode = ColumnFilterMode.DisplayText;
                    col.Name = "gridColumnFillAmount";
                    col.OptionsFilter.AllowFilter = false;
                    col.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(SummaryItemType.Custom, "FillAmount", "{0:#,#0}")});
                    col.Visible = true;
                    col.VisibleIndex = 33;
                    col.Width = 110;
                    return col;
                }
            }

            /// <summary>
            /// Commission bound to CommissionCharge. Among the position columns it is the only one
            /// whose getter does not set Visible, and it shares index 34 with ColumnMargin.
            /// </summary>
            public GridColumn ColumnCommissionCharge
            {
                get
                {
                    var gridColumn = new GridColumn();
                    gridColumn.Caption = "手续费";
                    gridColumn.FieldName = "CommissionCharge";
                    gridColumn.Name = "gridColCommissionCharge";
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    // Thousands grouping with no decimals, matching the footer: 98765.4 shows as
                    // "98,765".
                    gridColumn.DisplayFormat.FormatString = "#,#0";
                    gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    gridColumn.FilterMode = ColumnFilterMode.DisplayText;
                    gridColumn.Name = "gridColCommissionCharge";
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                    new DevExpress.XtraGrid.GridColumnSummaryItem(SummaryItemType.Custom, "CommissionCharge", "{0:#,#0}")});
                    // Visible is not set, so the column starts hidden. VisibleIndex applies only
                    // once it is shown.
                    gridColumn.VisibleIndex = 34;
                    return gridColumn;
                }
            }

            /// <summary>
            /// Long or short text at index 35. Width and MinWidth are both 40, so the column can
            /// grow but not shrink below its starting size.
            /// </summary>
            public GridColumn ColumnLongShortDesc
            {
                get
                {
                    var gridColumn = new GridColumn();
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    // Header alignment is Near (left), unlike the numeric columns, because this
                    // column holds text.
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    gridColumn.Caption = "多空";
                    gridColumn.FieldName = "LongShortDesc";
                    gridColumn.Name = "gridColLongShortDesc";
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 35;
                    gridColumn.Width = 40;
                    gridColumn.MinWidth = 40;
                    return gridColumn;
                }
            }

            /// <summary>
            /// Previous-day position at index 36, starting at 66 px with a 40 px floor, and a bare
            /// {0} footer.
            /// </summary>
            public GridColumn ColumnYestodayPosition
            {
                get
                {
                    var column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "昨仓";
                    column.FieldName = "YestodayPosition";
                    column.Name = "gridColYestodayPosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "YestodayPosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 36;
                    column.Width = 66;
                    column.MinWidth = 40;
                    return column;
                }
            }

            /// <summary>
            /// Closable volume at index 37, with the same 66 and 40 px sizing and the same {0}
            /// footer as ColumnYestodayPosition.
            /// </summary>
            public GridColumn ColumnLongShortAvailablePosition
            {
                get
                {
                    var column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "可平";
                    column.FieldName = "LongShortAvailablePosition";
                    column.Name = "gridColLongShortAvailablePosition";
                    column.OptionsFilter.AllowFilter = false;
                    column.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "LongShortAvailablePosition", "{0}")});
                    column.Visible = true;
                    column.VisibleIndex = 37;
                    column.Width = 66;
                    column.MinWidth = 40;
                    return column;
                }
            }

            /// <summary>
            /// Mode column bound to StrategySource at index 38, 100 px wide. Its Name
            /// gridColLongShortDesc is the same as ColumnLongShortDesc's, so a lookup by that Name
            /// cannot tell the two apart when both are added.
            /// </summary>
            public GridColumn ColumnStrategySource
            {
                get
                {
                    var gridColumn = new GridColumn();
                    gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    gridColumn.Caption = "模式";
                    gridColumn.FieldName = "StrategySource";
                    gridColumn.Name = "gridColLongShortDesc";
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.Visible = true;
                    gridColumn.VisibleIndex = 38;
                    gridColumn.Width = 100;
                    // The StrategySource tag lets the filter code treat the mode column as its own
                    // category.
                    gridColumn.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return gridColumn;
                }
            }
        }
        #endregion

        #region Class:TradeListColumnDeclare
        /// <summary>
        /// Columns for the fill (trade) list. Only the account and name columns carry filter tags.
        /// </summary>
        public class TradeListColumnDeclare
        {
            /// <summary>
            /// Account id for the fill list at index 0, with a checked-list popup on raw values and
            /// a String filter tag. It sets no width, and no column in this class defines a footer
            /// summary.
            /// </summary>
            public GridColumn ColumnTradeId
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "资金账户";
                    column.FieldName = "TradeId";
                    column.Name = "gridColTradeId";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Account name at index 1, set up the same way as ColumnTradeId, including the tag.
            /// </summary>
            public GridColumn ColumnTradeInvestor
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "账户名";
                    column.FieldName = "TradeInvestor";
                    column.Name = "gridColTradeInvestor";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 1;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }

            /// <summary>
            /// Instrument name from CodeID at index 2, 110 px wide, with explicit sorting and with
            /// both sorting and filtering on shown text.
            /// </summary>
            public GridColumn ColumnCodeID
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "商品名称";
                    column.FieldName = "CodeID";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCodeID";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 110;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Same settings as ColumnCodeID but bound to CodeSymbolName. Both use index 2 and one
            /// caption, so only FieldName or Name tells which is shown.
            /// </summary>
            public GridColumn ColumnCodeSymbolName
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "商品名称";
                    column.FieldName = "CodeSymbolName";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCodeSymbolName";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Width = 110;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Buy or sell at index 3, 50 px wide, filtered through a checked list of shown text.
            /// </summary>
            public GridColumn ColumnDirect
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "买卖";
                    column.FieldName = "Direct";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnDirect";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 3;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Open or close flag at index 4, 50 px wide, set up like ColumnDirect.
            /// </summary>
            public GridColumn ColumnPsType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "开平";
                    column.FieldName = "PsType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnPsType";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Fill quantity at index 5, 50 px wide. FilterMode is left at the default, so the
            /// checked list works on raw values rather than shown text.
            /// </summary>
            public GridColumn ColumnTradeVolume
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "数量";
                    column.FieldName = "TradeVolume";
                    column.Name = "gridColumnTradeVolume";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 5;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Fill price at index 6 with the default width. Its checked-list filter uses shown
            /// text.
            /// </summary>
            public GridColumn ColumnTradePrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交价";
                    column.FieldName = "TradePrice";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnTradePrice";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 6;
                    return column;
                }
            }
            /// <summary>
            /// Fill turnover at index 7, 110 px wide, with thousands grouping in the cell. Unlike
            /// the other FillAmount columns in this file it has no footer summary, and filtering is
            /// off.
            /// </summary>
            public GridColumn ColumnFillAmount
            {
                get
                {
                    var col = new GridColumn();
                    col.AppearanceHeader.Options.UseTextOptions = true;
                    col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    col.Caption = "成交额";
                    col.DisplayFormat.FormatString = "#,#0";
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    col.FieldName = "FillAmount";
                    col.Name = "gridColumnFillAmount";
                    col.OptionsFilter.AllowFilter = false;
                    col.Visible = true;
                    col.VisibleIndex = 7;
                    col.Width = 110;
                    return col;
                }
            }
            /// <summary>
            /// Fill time at index 8, 130 px wide. HH is a 24-hour hour, so a fill at 2:05:09 in the
            /// afternoon shows as 14:05:09. The colon stands for the culture's time separator.
            /// </summary>
            public GridColumn ColumnTradeTime
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "成交时间";
                    // Time is shown to the second. With DisplayText filtering, each distinct
                    // second becomes its own checked-list entry.
                    column.DisplayFormat.FormatString = "yyyy/MM/dd HH:mm:ss";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.FieldName = "TradeTime";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnTradeTime";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 8;
                    column.Width = 130;
                    return column;
                }
            }
            /// <summary>
            /// Speculation or hedge flag at index 9, with a checked-list filter on shown text and
            /// the default width.
            /// </summary>
            public GridColumn ColumnAimType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "投机套保";
                    column.FieldName = "AimType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnAimType";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 9;
                    return column;
                }
            }
            /// <summary>
            /// Fill number at index 10, 100 px wide. The checked list compares raw values because
            /// FilterMode is not set.
            /// </summary>
            public GridColumn ColumnTradeNo
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "成交编号";
                    column.FieldName = "TradeNo";
                    column.Name = "gridColumnTradeNo";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 10;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Order system number at index 11, 80 px wide, filtered like ColumnTradeNo.
            /// </summary>
            public GridColumn ColumnOrderSysID
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "委托编号";
                    column.FieldName = "OrderSysID";
                    column.Name = "gridColumnOrderSysID";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 11;
                    column.Width = 80;
                    return column;
                }
            }
            /// <summary>
            /// Order source at index 12. At 150 px it is the widest column in the fill list.
            /// </summary>
            public GridColumn ColumnOrderSource
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "委托来源";
                    column.FieldName = "OrderSource";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnOrderSource";
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 12;
                    column.Width = 150;
                    return column;
                }
            }
        }
        #endregion

        #region Class:OrderListColumnDeclare
        /// <summary>
        /// Columns for the order list. Every column but the cancel marker uses a Contains
        /// auto-filter, so typing part of a value in the filter row matches it anywhere in the
        /// text.
        /// </summary>
        public class OrderListColumnDeclare
        {
            /// <summary>
            /// Always visible at the far left, which makes this the cancel marker column. Move,
            /// resize, sort and filter are all switched off, so neither its position nor its 25 px
            /// width can change.
            /// </summary>
            public GridColumn ColumnCancelOrder
            {
                get
                {
                    GridColumn column = new GridColumn();
                    // White cell text is drawn only because UseForeColor is set on the next line.
                    // Without that flag the skin's color wins.
                    column.AppearanceCell.ForeColor = System.Drawing.Color.White;
                    column.AppearanceCell.Options.UseForeColor = true;
                    column.AppearanceCell.Options.UseTextOptions = true;
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    // UseBackColor is required for the red header to show. Without it the header
                    // keeps the skin's default background.
                    column.AppearanceHeader.BackColor = System.Drawing.Color.Red;
                    column.AppearanceHeader.Options.UseBackColor = true;
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    column.Caption = "撤";
                    column.FieldName = "CancelOrder";
                    column.Fixed = FixedStyle.Left;
                    column.Name = "gridColumnCancelOrder";
                    column.OptionsColumn.AllowMove = false;
                    column.OptionsColumn.AllowSize = false;
                    column.OptionsColumn.AllowSort = DefaultBoolean.False;
                    column.OptionsFilter.AllowFilter = false;
                    // The tooltip carries the full meaning of the one-character caption, since a
                    // 25 px header has room for little else.
                    column.ToolTip = "自选撤单";
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    column.Width = 25;
                    return column;
                }
            }
            /// <summary>
            /// Account id at index 1, after the cancel column at 0. It keeps the checked-list popup
            /// and also matches partial input in the auto-filter row.
            /// </summary>
            public GridColumn ColumnTradeId
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "资金账户";
                    column.FieldName = "TradeId";
                    column.Name = "gridColTradeId";
                    // Contains applies to the auto-filter row only. The header popup remains a
                    // checked list.
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 1;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Account name at index 2, set up the same as ColumnTradeId, including the tag.
            /// </summary>
            public GridColumn ColumnTradeInvestor
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "账户名";
                    column.FieldName = "TradeInvestor";
                    column.Name = "gridColTradeInvestor";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 2;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }

            /// <summary>
            /// Instrument code at index 3 with the default width. Sorting is switched on
            /// explicitly, and sorting, filtering and Contains matching all work on shown text.
            /// </summary>
            public GridColumn ColumnCode
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "商品代码";
                    column.FieldName = "Code";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCode";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 3;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Instrument name from CodeID at index 4, 110 px wide, tagged and text-sorted like
            /// ColumnCode.
            /// </summary>
            public GridColumn ColumnCodeID
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "商品名称";
                    column.FieldName = "CodeID";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCodeID";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    column.Width = 110;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Same settings as ColumnCodeID but bound to CodeSymbolName. Both take index 4 under
            /// one caption, so FieldName or Name tells them apart.
            /// </summary>
            public GridColumn ColumnCodeSymbolName
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "商品名称";
                    column.FieldName = "CodeSymbolName";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCodeSymbolName";
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.SortMode = ColumnSortMode.DisplayText;
                    column.Visible = true;
                    column.VisibleIndex = 4;
                    column.Width = 110;
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Order time at index 5, 130 px wide, shown to the second. With display-text filtering
            /// and Contains, typing 09:30 in the auto-filter row matches every order whose shown
            /// time contains that text.
            /// </summary>
            public GridColumn ColumnInsertTime
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "委托时间";
                    column.DisplayFormat.FormatString = "yyyy/MM/dd HH:mm:ss";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.FieldName = "InsertTime";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnInsertTime";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 5;
                    column.Width = 130;
                    return column;
                }
            }
            /// <summary>
            /// Order price at index 6, 65 px wide, with a right-aligned header. FilterMode is not
            /// set, so filtering works on the raw value.
            /// </summary>
            public GridColumn ColumnPrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "委托价格";
                    column.FieldName = "Price";
                    column.Name = "gridColumnPrice";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 6;
                    column.Width = 65;
                    return column;
                }
            }
            /// <summary>
            /// Order status at index 7 with the default width. Filtering uses shown text, both in
            /// the checked list and in the Contains auto-filter row.
            /// </summary>
            public GridColumn ColumnStatus
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "状态";
                    column.FieldName = "Status";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnStatus";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 7;
                    // The OrderStatus tag marks this as the status filter category, separate from
                    // the account and code filters.
                    column.Tag = new TBColumnFilterCondition() { FilterType = ETBFilterColumnType.String };
                    return column;
                }
            }
            /// <summary>
            /// Buy or sell at index 8, 50 px wide, with shown-text filtering.
            /// </summary>
            public GridColumn ColumnDirect
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "买卖";
                    column.FieldName = "Direct";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnDirect";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 8;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Open or close flag at index 9, 50 px wide, set up like ColumnDirect.
            /// </summary>
            public GridColumn ColumnPsType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "开平";
                    column.FieldName = "PsType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnPsType";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 9;
                    column.Width = 50;
                    return column;
                }
            }
            /// <summary>
            /// Order quantity at index 10, 60 px wide, with a right-aligned header.
            /// </summary>
            public GridColumn ColumnOrderVolume
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "委托数量";
                    column.FieldName = "OrderVolume";
                    column.Name = "gridColumnOrderVolume";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 10;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Filled quantity at index 11, 60 px wide, set up like ColumnOrderVolume.
            /// </summary>
            public GridColumn ColumnFilledVolume
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交数量";
                    column.FieldName = "FilledVolume";
                    column.Name = "gridColumnFilledVolume";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 11;
                    column.Width = 60;
                    return column;
                }
            }
            /// <summary>
            /// Fill price at index 12, 65 px wide, matching ColumnPrice's width.
            /// </summary>
            public GridColumn ColumnFillPrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交价";
                    column.FieldName = "FillPrice";
                    column.Name = "gridColumnFillPrice";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 12;
                    column.Width = 65;
                    return column;
                }
            }
            /// <summary>
            /// Fill turnover at index 13, 110 px wide, grouped with thousands separators in the
            /// cell and with no footer, like the fill list's FillAmount column.
            /// </summary>
            public GridColumn ColumnFillAmount
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "成交额";
                    column.DisplayFormat.FormatString = "#,#0";
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    column.FieldName = "FillAmount";
                    column.Name = "gridColumnFillAmount";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 13;
                    column.Width = 110;
                    return column;
                }
            }
            /// <summary>
            /// Remaining quantity at index 14 with the default width.
            /// </summary>
            public GridColumn ColumnSurplusVolume
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "剩余数量";
                    column.FieldName = "SurplusVolume";
                    column.Name = "gridColumnSurplusVolume";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 14;
                    return column;
                }
            }
            /// <summary>
            /// Execution type text at index 15 with the default width. FilterMode is not set, so
            /// filtering works on the raw value.
            /// </summary>
            public GridColumn ColumnInstructionTypeDesc
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "执行类型";
                    column.FieldName = "InstructionTypeDesc";
                    column.Name = "gridColumnInstructionTypeDesc";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 15;
                    return column;
                }
            }
            public GridColumn ColumnAimType
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "投机/套保";
                    column.FieldName = "AimType";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnAimType";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // The column is built hidden. Index 16 is where it lands when the user shows
                    // it.
                    column.Visible = false;
                    column.VisibleIndex = 16;
                    return column;
                }
            }
            /// <summary>
            /// Order number at index 17, 100 px wide.
            /// </summary>
            public GridColumn ColumnOrderNo
            {
                get
                {
                    GridColumn column = new GridColumn();
                    // The cell alignment is set without UseTextOptions, which may be needed for it
                    // to take effect depending on the appearance defaults.
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "委托编号";
                    column.FieldName = "OrderNo";
                    column.Name = "gridColumnOrderNo";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 17;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Order source at index 18, 100 px wide, narrower than the 150 px the fill list gives
            /// the same field.
            /// </summary>
            public GridColumn ColumnOrderSource
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "委托来源";
                    column.FieldName = "OrderSource";
                    column.Name = "gridColumnOrderSource";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 18;
                    column.Width = 100;
                    return column;
                }
            }
            /// <summary>
            /// Status message at index 19, 150 px wide, filtered on shown text, so Contains finds a
            /// word anywhere in the message.
            /// </summary>
            public GridColumn ColumnFailReason
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "状态消息";
                    column.FieldName = "FailReason";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnFailReason";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 19;
                    column.Width = 150;
                    return column;
                }
            }
            /// <summary>
            /// Shareholder code at index 20, named gridColumn22, with its cell alignment set the
            /// same way as ColumnOrderNo's.
            /// </summary>
            public GridColumn ColumnGridColumn22
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "股东代码";
                    // The field name must match a property of that exact name on the order row, or
                    // the cell stays empty.
                    column.FieldName = "GridColumn22";
                    column.Name = "gridColumn22";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 20;
                    return column;
                }
            }
            /// <summary>
            /// Margin rate bound to MarginPercent at index 21. No DisplayFormat is set, so the
            /// value shows as stored rather than as a percentage.
            /// </summary>
            public GridColumn ColumnGridMarginPercent
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "保证金率";
                    column.FieldName = "MarginPercent";
                    column.Name = "gridColumnMarginPercent";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 21;
                    return column;
                }
            }
            /// <summary>
            /// Counterparty price at index 22, 65 px wide, like the other price columns of this
            /// list.
            /// </summary>
            public GridColumn ColumnCompetitorPrice
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.AppearanceHeader.Options.UseTextOptions = true;
                    column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    column.Caption = "对手价";
                    column.FieldName = "CompetitorPrice";
                    column.Name = "gridColumnCompetitorPrice";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = true;
                    column.VisibleIndex = 22;
                    column.Width = 65;
                    return column;
                }
            }
            /// <summary>
            /// Cancel time, built hidden at 130 px. Unlike ColumnInsertTime it has no DateTime
            /// DisplayFormat, so when shown it uses the value's default text.
            /// </summary>
            public GridColumn ColumnCancelTime
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "撤单时间";
                    column.FieldName = "CancelTime";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCancelTime";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    // No VisibleIndex is given, so when shown the column is placed by the grid at
                    // the end.
                    column.Visible = false;
                    column.Width = 130;
                    return column;
                }
            }
            /// <summary>
            /// Cancel reason, built hidden at 100 px with no VisibleIndex, filtered on shown text
            /// once it is displayed.
            /// </summary>
            public GridColumn ColumnCancelSource
            {
                get
                {
                    GridColumn column = new GridColumn();
                    column.Caption = "撤单原因";
                    column.FieldName = "CancelSource";
                    column.FilterMode = ColumnFilterMode.DisplayText;
                    column.Name = "gridColumnCancelSource";
                    column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    column.Visible = false;
                    column.Width = 100;
                    return column;
                }
            }
        }
        #endregion

    }
    #endregion
}
