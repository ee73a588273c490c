/*
 * Renders the position grid and runs the trade-data query. The custom-draw handler gets the row's
 * position entity. Some columns are painted by hand with up to three text parts, each with its own
 * font and brush; their colors come from each value and the row's total position. Other columns
 * only get new display text, and the grid paints them as usual. A style handler sets text colors,
 * and two helpers join long and short values. The query method works as a toggle on the shared
 * superQuery field: it stops a running query, or else it replaces the old query and runs a new one
 * over the chosen date range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using DevExpress.Utils;
using BriviVik.Modules.Common.DataCenter.TradeData;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class TradeDataUC : UserControl
    {
        private partial class PositionManager
        {
            /// <summary>
            /// Each branch matches one column, draws or formats it, then returns, so only the first
            /// matching check applies to a cell. A row handle with no entity behind it leaves the
            /// cell to default painting.
            /// </summary>
            private void GridViewPositionList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
            {
                var positionSize =
                    (PositionSizeEntity)view.gridViewPositionList.GetRow(e.RowHandle);
                if (positionSize == null)
                {
                    return;
                }

                var normalFont = view.gridViewPositionList.Appearance.Row.Font;
                var fontFamily = normalFont.FontFamily;
                // The fallback brush depends only on the row's total position. It is used for the
                // secondary parts and for the columns whose color does not follow their own value.
                var normalBrush = BrushCaches.GetBrush(CommonHelper.PureDataToSecondColor(positionSize.TotalPosition));
                // A copy of the grid's row font with the same style. It is disposed when this
                // block ends, so it must not be kept beyond this call.
                using (var boldNormalFont = new Font(normalFont, normalFont.Style))
                {
                    // A fixed 12-pixel regular font for the smaller second part of the position
                    // columns.
                    using (var boldSmallFont = new Font(fontFamily, 12, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        // The columns in this block are custom-drawn only when the cell holds a
                        // boxed double. If the cell is null or of another type, these checks are
                        // skipped and the cell falls through to the later branches.
                        if (e.CellValue is double doubleValue)
                        {
                            // The main brush is chosen from this cell's own value, together with
                            // the row's total position.
                            var plusBrush = BrushCaches.GetBrush(CommonHelper.PureDataToColor(doubleValue,
                                positionSize.TotalPosition));
                            // Draws the total initial position in the row font and value color,
                            // followed by a small "long-short" part. For example, long 5 and short
                            // 3 give "5-3". Setting Handled stops the grid from painting the cell
                            // again over the custom drawing.
                            if (e.Column == view.positionColInitialPositionCS)
                            {
                                var longInitialText = positionSize.InitialPosition.ToString();
                                var shortInitialText = $"{positionSize.LongInitialPosition}-{positionSize.ShortInitialPosition}";
                                e.DrawString(new DrawPart(longInitialText, boldNormalFont, plusBrush),
                                    new DrawPart(shortInitialText, boldSmallFont, normalBrush));
                                e.Handled = true;
                                return;
                            }
                            // Draws the profit rounded with "F0" and the profit ratio with "P2",
                            // both in the value color. For example, 1234.6 and 0.0123 show as
                            // "1235" and "1.23%" under an en-US culture.
                            if (e.Column == view.positionColTodayProfitC)
                            {
                                e.DrawString(
                                    new DrawPart(positionSize.TodayProfitC.ToString("F0"), boldNormalFont, plusBrush),
                                    new DrawPart(positionSize.TodayProfitRatioC.ToString("P2"), boldNormalFont,
                                        plusBrush));
                                e.Handled = true;
                                return;
                            }
                            if (e.Column == view.positionColTodayProfitS)
                            {
                                e.DrawString(
                                    new DrawPart(positionSize.TodayProfitS.ToString("F0"), boldNormalFont, plusBrush),
                                    new DrawPart(positionSize.TodayProfitRatioS.ToString("P2"), boldNormalFont,
                                        plusBrush));
                                e.Handled = true;
                                return;
                            }
                            // The category ratio and the profit ratio both use the position-based
                            // brush, so their color does not follow their sign.
                            if (e.Column == view.positionColTodayProfitCateRatioC)
                            {
                                e.DrawString(
                                    new DrawPart(positionSize.TodayProfitCateRatioC.ToString("P2"), boldNormalFont,
                                        normalBrush),
                                    new DrawPart(positionSize.TodayProfitRatioC.ToString("P2"), boldNormalFont,
                                        normalBrush));
                                e.Handled = true;
                                return;
                            }
                            if (e.Column == view.positionColTodayProfitCateRatioS)
                            {
                                e.DrawString(
                                    new DrawPart(positionSize.TodayProfitCateRatioS.ToString("P2"), boldNormalFont,
                                        normalBrush),
                                    new DrawPart(positionSize.TodayProfitRatioS.ToString("P2"), boldNormalFont,
                                        normalBrush));
                                e.Handled = true;
                                return;
                            }
                            // Draws three parts: combined, long and short float profit, each
                            // followed by its percentage in parentheses. Each part is colored by
                            // its own profit value, so the long and short parts can differ in
                            // color from the combined one. A ratio of 0.125 shows as "(12.50%)"
                            // under en-US.
                            if (e.Column == view.positionColFloatProfitCSO)
                            {
                                var doubleCSO = positionSize.FloatProfitO.ToCommaString() + "(" + positionSize.ProfitPercentageO.ToString("P2") + ")";
                                var doubleLO = positionSize.LongFloatProfitO.ToCommaString() + "(" + positionSize.LongProfitPercentageO.ToString("P2") + ")";
                                var doubleSO = positionSize.ShortFloatProfitO.ToCommaString() + "(" + positionSize.ShortProfitPercentageO.ToString("P2") + ")";
                                var plusBrushLO = BrushCaches.GetBrush(CommonHelper.PureDataToColor(positionSize.LongFloatProfitO,
                                    positionSize.TotalPosition));
                                var plusBrushSO = BrushCaches.GetBrush(CommonHelper.PureDataToColor(positionSize.ShortFloatProfitO,
                                    positionSize.TotalPosition));
                                e.DrawString(
                                    new DrawPart(doubleCSO, boldNormalFont, plusBrush),
                                    new DrawPart(doubleLO, boldNormalFont, plusBrushLO),
                                    new DrawPart(doubleSO, boldNormalFont, plusBrushSO));
                                e.Handled = true;
                                return;
                            }
                            // These profit columns show the cell's own double as one
                            // comma-formatted part in its value color.
                            if (e.Column == view.positionColFloatProfitS ||
                                e.Column == view.positionColCloseProfitCSO ||
                                e.Column == view.positionColFloatProfitC ||
                                e.Column == view.positionGridColRefProfit_ ||
                                e.Column == view.positionColCloseProfitC ||
                                e.Column == view.positionColCloseProfitS)
                            {
                                var strFloatProfit = doubleValue.ToCommaString();
                                e.DrawString(
                                    new DrawPart(strFloatProfit, boldNormalFont, plusBrush));
                                e.Handled = true;
                                return;
                            }
                        }

                        if (e.Column == view.positionColChgClosePercentCS)
                        {
                            var dValue = System.Convert.ToDouble(e.CellValue);
                            var plusBrush = BrushCaches.GetBrush(CommonHelper.PureDataToColor(dValue,
                                positionSize.TotalPosition));
                            // The "P" format defaults to two decimals, so 0.0345 becomes "3.45%"
                            // under en-US.
                            var strValue = $"{dValue:P}";
                            e.DrawString(
                                new DrawPart(strValue, boldNormalFont, plusBrush));
                            e.Handled = true;
                            return;
                        }

                        // Same layout as the initial position: the net position in the value
                        // color, then a small "long-short" part with the long and short totals.
                        if (e.Column == view.positionColNetPositionCS)
                        {
                            var longNetPositionText = positionSize.NetPosition.ToString();
                            var shortNetPositionText = $"{positionSize.LongTotal}-{positionSize.ShortTotal}";
                            var plusBrush = BrushCaches.GetBrush(CommonHelper.PureDataToColor(
                                positionSize.NetPosition, positionSize.TotalPosition));
                            e.DrawString(new DrawPart(longNetPositionText, boldNormalFont, plusBrush),
                                new DrawPart(shortNetPositionText, boldSmallFont, normalBrush));
                            e.Handled = true;
                            return;
                        }
                    }
                }

                // The fonts have been released by this point. The branches below only replace the
                // display text and leave Handled unset, so the grid still paints these cells
                // itself.
                if (e.Column == view.positionColTodayPositionCS)
                {
                    // The main value, a space, then long and short joined by "-". For example, 8,
                    // 5 and 3 give "8 5-3".
                    e.DisplayText = CombineLongShortData(positionSize.TodayPosition.ToString(),
                        positionSize.LongTodayPosition.ToString(),
                        positionSize.ShortTodayPosition.ToString(), "-");
                    return;
                }

                if (e.Column == view.positionColFloatProfitCSP)
                {
                    // The "###,0" pattern groups thousands and keeps no decimals: 12345.6 gives
                    // "12,346", and zero still shows "0".
                    e.DisplayText = positionSize.FloatProfitP.ToString("###,0");
                    return;
                }

                if (e.Column == view.positionColAvgPriceCSO)
                {
                    // Long and short average prices are separated by a space, each with the row's
                    // own number of decimal digits.
                    e.DisplayText = CombineLongShortData(
                        positionSize.LongAvgPriceO.ToPriceString(positionSize.DecimalDigits),
                        positionSize.ShortAvgPriceO.ToPriceString(positionSize.DecimalDigits), " ");
                    return;
                }

                if (e.Column == view.positionColAvgPriceCSP)
                {
                    e.DisplayText =
                        positionSize.AvgPriceP.ToPriceString(positionSize.DecimalDigits);
                    return;
                }

                // Three prices separated by spaces: the average, then long, then short.
                if (e.Column == view.positionGridColAvgPriceS)
                {
                    e.DisplayText = CombineLongShortData(
                        positionSize.AvgPriceS.ToPriceString(positionSize.DecimalDigits),
                        positionSize.LongAvgPriceS.ToPriceString(positionSize.DecimalDigits),
                        positionSize.ShortAvgPriceS.ToPriceString(positionSize.DecimalDigits), " ");
                    return;
                }

                if (e.Column == view.positionColLastPriceCS)
                {
                    e.DisplayText =
                        positionSize.LastPrice.ToPriceString(positionSize.DecimalDigits);
                    return;
                }

                if (e.Column == view.positionColFillVolumeCS)
                {
                    e.DisplayText = positionSize.FillVolume.ToString();
                    return;
                }

                if (e.Column == view.positionColNetLeverCS ||
                    e.Column == view.positionGridColLongLever_ || e.Column == view.positionGridColShortLever_)
                {
                    // Leverage columns use three decimals, so 1.23456 shows as "1.235". The cell
                    // value must be convertible to double.
                    e.DisplayText = $"{System.Convert.ToDouble(e.CellValue):F3}";
                    return;
                }

                if (e.Column == view.positionColNetMarketValueCS ||
                    e.Column == view.positionColMarginCS ||
                    e.Column == view.positionGridColLongMarketValue_ || e.Column == view.positionGridColShortMarketValue_ ||
                    e.Column == view.positionGridColRefMarketValue_ || e.Column == view.positionColLongAvailablePositionCS ||
                    e.Column == view.positionGridColLongFrozenClose_ || e.Column == view.positionColFillAmountCS)
                {
                    e.DisplayText = System.Convert.ToDouble(e.CellValue).ToCommaString();
                    return;
                }

                if (e.Column == view.positionGridColPreClose_ || e.Column == view.positionColPreSettleCS ||
                    e.Column == view.positionGridColPosLever_)
                {
                    // Formatting depends on the row's code ID, which CommonHelper uses to choose
                    // the number style.
                    e.DisplayText = CommonHelper.FormatNumberString(System.Convert.ToDouble(e.CellValue), positionSize.CodeID, false, 0);
                    return;
                }

                if (e.Column == view.positionGridColAimType_)
                {
                    // A direct unboxing cast, so the cell must hold an AimType. Any other type,
                    // including null, throws InvalidCastException.
                    e.DisplayText = CommonHelper.GetAimTypeText((AimType) e.CellValue);
                    return;
                }

                if (e.Column == view.positionColExchCS)
                {
                    // The last check, so no return follows. Cells in columns not matched above
                    // keep their default text and painting.
                    e.DisplayText = CommonHelper.GetExchangePlaceName((NativeExchange) e.CellValue);
                }
            }

            /// <summary>
            /// Sets text color for cells that keep normal painting. For custom-drawn cells, the
            /// brushes chosen in the draw handler set the visible color.
            /// </summary>
            private void GridViewPositionList_RowCellStyle(object sender, RowCellStyleEventArgs e)
            {
                var positionSize =
                    (PositionSizeEntity)view.gridViewPositionList.GetRow(e.RowHandle);
                if (positionSize == null)
                {
                    return;
                }
                // These columns are colored by their own value and the row's total position. The
                // cell value must convert to double.
                if (e.Column == view.positionColFloatProfitS || e.Column == view.positionColFloatProfitCSO ||
                    e.Column == view.positionColFloatProfitCSP ||
                    e.Column == view.positionColChgClosePercentCS)
                {
                    e.Appearance.ForeColor = CommonHelper.PureDataToColor(System.Convert.ToDouble(e.CellValue),
                        positionSize.TotalPosition);
                }
                else {
                    // For every other column, the row turns gray only when CommonHelper decides
                    // the total position needs the secondary color. Otherwise the appearance is
                    // left unchanged.
                    if (CommonHelper.NeedToSecondColor(positionSize.TotalPosition))
                    {
                        e.Appearance.ForeColor = ThemeColors.ColorDefaultGrayText;
                    }
                }
            }

            /// <summary>
            /// Puts a space after the main value and the separator between long and short. The
            /// four-argument overload is chosen when a combined value comes first.
            /// </summary>
            private static string CombineLongShortData(string main, string longData, string shortData, string sep)
            {
                return main + " " + longData + sep + shortData;
            }

            /// <summary>
            /// Joins just the two sides, with no leading value and no added spaces.
            /// </summary>
            private static string CombineLongShortData(string longData, string shortData, string sep)
            {
                return longData + sep + shortData;
            }
        }
        
        /// <summary>
        /// The same button starts and stops the query. A click while a query is working only asks
        /// it to stop and returns, so a new query begins only on a later click.
        /// </summary>
        protected async void OnCheckedDataToQueryData()
        {
            if (superQuery != null && superQuery.Working)
            {
                await superQuery.StopAsync();
                return;
            }

            // Releases the earlier query object before the field is given a new instance.
            superQuery?.Dispose();

            // The query reads the start and stop pickers' dates, with the time part cut off, when
            // it is created. Later changes to the pickers do not affect a query that is already
            // running.
            using (superQuery = new SuperQuery(this,
                () => new ProgressBarControl(progressBar), ViewModel, dtpStart.Value.Date, dtpStop.Value.Date))
            using (DisposeMaker.Make(
                () =>
                {
                    SwitchQueryOperationArea(false);
                    SwitchImportOperationArea(false);
                    SwitchResetOperationArea(false);
                    // The button stays enabled even though its area is locked, so the user can
                    // click it again to stop the query.
                    btQuery.Enabled = true;
                    btQuery.Text = "停止查询";
                },
                () =>
                {
                    ChangeGridVisibleState();
                    SwitchImportOperationArea(true);
                    SwitchQueryOperationArea(true);
                    SwitchResetOperationArea(true);
                    btQuery.Text = "查询";
                }))
            {
                // Both using blocks end only after this await finishes, and then both objects are
                // disposed, in reverse order.
                await superQuery.StartAsync();
            }
        }
    }
}
