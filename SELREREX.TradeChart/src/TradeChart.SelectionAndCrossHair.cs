/*
 * Hit-tests chart shapes under the mouse and positions the crosshair and the visible window of
 * this partial TradeChart control. It also applies drags of the Y-axis widths and of the splitters
 * between panes. Values come from DataSource.Default rows, keyed by a shape's ID or a candle's
 * field names, and GetX/GetY turn them into pixels. CrossStopIndex is a zero-based row index,
 * while FirstVisibleRecord and LastVisibleRecord are one-based, so the code converts between them
 * with -1 or +1. A 0 in either visible bound means the window has not been set. Methods that move
 * the window or crosshair then recompute axis extremes with SetExtremeVisibleValue, raise
 * crosshair events and repaint.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using BriviVik.Base;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using CyvaNix;
using SELREREX.TradeChart.Enums;

namespace SELREREX.TradeChart
{
    public partial class TradeChart : Control
    {
        #region 选择当前图形
        /// <summary>
        /// Finds the shape drawn at the bar curIndex and vertical pixel mpY, walking visible panes
        /// and each pane's shapes in ascending sort order. state 0 only reports the hit and never
        /// changes IsSelected on mark, line, candle, bar, signal or extension-mark shapes. state 1
        /// selects the hit and clears every other shape it passes. Any other non-zero state selects
        /// the hit but leaves other selections alone. Only the vertical position is tested for most
        /// types, because curIndex already fixes the bar column.
        /// </summary>
        private BaseShape SelectShape(int curIndex, int mpY, int state)
        {
            BaseShape result = null;
            // Once set, the remaining shapes in every later pane are not hit-tested. They are only
            // deselected under state 1, or re-marked if they are the same instance as the hit.
            var isFindMark = false;
            foreach (var div in DicChartDiv.Values)
            {
                if (!div.IsVisible) continue;
                var ls = GetSortedShape(div.DivID, SortOrder.Ascending);
                foreach (var item in ls)
                {
                    if (isFindMark)
                    {
                        if (item == result)
                        {
                            if (state != 0)
                            {
                                item.IsSelected = true;
                                item.SelectOrder = CommonUtils.SerialNumber;
                            }
                        }
                        else
                        {
                            if (state == 1)
                            {
                                item.IsSelected = false;
                            }
                        }
                        continue;
                    }
                    // With no visible window yet, nothing can be hit, so each shape is just
                    // cleared when the state is non-zero.
                    if (FirstVisibleRecord == 0 || LastVisibleRecord == 0)
                    {
                        if (state != 0)
                        {
                            item.IsSelected = false;
                        }
                        continue;
                    }
                    var row = DataSource.Default.GetRow(curIndex);
                    // A shape whose ID is not a key of the row is skipped without touching its
                    // selection, even for candles, which otherwise read their high and low fields.
                    if (!row.ContainsKey(item.ShapeID))
                        continue;
                    switch (item.ShapeType)
                    {
                        case ShapeType.Mark:
                            {
                                var sm = item as MarkShape;
                                // Indexes past the last visible bar (LastVisibleRecord is
                                // one-based) and empty cells cannot be hit.
                                if ((curIndex < 0) ||
                                    (curIndex > LastVisibleRecord - 1) ||
                                    (row[sm.ShapeID] == null || row[sm.ShapeID].ToString() == ""))
                                {
                                    if (state == 1) sm.IsSelected = false;
                                    continue;
                                }
                                var pValue = CommonUtils.ConvertToDouble(row[sm.ShapeID]);
                                // The mark's pixel extent around its drawn point depends on the
                                // bar width and mark style. The mark counts only if that extent
                                // lies wholly inside the pane and contains mpY.
                                var scopeY = CommonUtils.GetSignaleMarkScope(GetX(curIndex),GetY(div.DivID,pValue,sm),xScalePixel,sm.MarkStyle);
                                var minY = (int)scopeY.Top;
                                var maxY = (int)scopeY.Bottom;
                                if (minY >= div.DisplayRectangle.Y &&
                                    maxY <= div.DisplayRectangle.Y + div.DisplayRectangle.Height &&
                                    mpY >= minY && mpY <= maxY)
                                {
                                    result = sm;
                                    if (state != 0)
                                    {
                                        sm.IsSelected = true;
                                        sm.SelectOrder = CommonUtils.SerialNumber;
                                    }
                                    isFindMark = true;
                                    continue;
                                }
                                if (state == 1) sm.IsSelected = false;
                                continue;
                            }
                        case ShapeType.Line:
                            {
                                var line = item as LineShape;
                                if ((curIndex < 0) ||
                                    (curIndex > LastVisibleRecord - 1) ||
                                    (row[line.ShapeID] == null || row[line.ShapeID].ToString() == ""))
                                {
                                    if (state == 1) line.IsSelected = false;
                                    continue;
                                }
                                // A line is hit-tested as the segment between this bar and one
                                // neighbour, chosen by which side of the bar's X the cursor lies
                                // on. This is the only case that tests the full cursor point
                                // rather than mpY alone.
                                var pValue = CommonUtils.ConvertToDouble(row[line.ShapeID].ToString());
                                var x = GetX(curIndex);
                                var y = Convert.ToInt32(GetY(div.DivID, pValue, line, line.OcInfo));
                                var curPoint = GetCrossHairPoint();
                                var nextY = 0;
                                float calGapX = x;

                                // Cursor on or right of the bar: the segment runs to the next bar.
                                // The last visible bar, or an empty next cell, gives a flat
                                // segment (nextY = y).
                                if (curPoint.X >= x)
                                {
                                    if (curIndex < LastVisibleRecord - 1)
                                    {
                                        var nextValueTemp = DataSource.Default.GetRow(curIndex + 1)[line.ShapeID];
                                        if (string.Format("{0}", nextValueTemp) != "")
                                        {
                                            var nextValue = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(curIndex + 1)[line.ShapeID].ToString());
                                            nextY = Convert.ToInt32(GetY(div.DivID, nextValue, line, line.OcInfo));
                                            // A neighbour drawn below the X-scale strip or above
                                            // the pane title means the segment leaves the plot, so
                                            // the line is not hit here.
                                            if (nextY > div.DisplayRectangle.Y + div.DisplayRectangle.Height-div.XScale.Height ||
                                                nextY < div.DisplayRectangle.Y + div.TitleHeight)
                                            {
                                                if (state == 1) line.IsSelected = false;
                                                continue;
                                            }
                                        }
                                        else
                                            nextY = y;
                                    }
                                    else
                                        nextY = y;
                                }
                                else
                                {
                                    // Cursor left of the bar: the box starts one bar width to the
                                    // left and the segment runs to the previous bar. The first
                                    // row, or an empty previous cell, gives a flat segment.
                                    calGapX = x - xScalePixel;
                                    if (curIndex > 0)
                                    {
                                        var preValueTemp = DataSource.Default.GetRow(curIndex - 1)[line.ShapeID];
                                        if (preValueTemp != null && preValueTemp.ToString() != "")
                                        {
                                            var nextValue = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(curIndex - 1)[line.ShapeID].ToString());
                                            nextY = Convert.ToInt32(GetY(div.DivID, nextValue, line, line.OcInfo));
                                            if (nextY > div.DisplayRectangle.Y + div.DisplayRectangle.Height-div.XScale.Height ||
                                                nextY < div.DisplayRectangle.Y + div.TitleHeight)
                                            {
                                                if (state == 1) line.IsSelected = false;
                                                continue;
                                            }
                                        }
                                        else
                                            nextY = y;
                                    }
                                    else
                                        nextY = y;
                                }

                                var scope = new RectangleF();
                                // A line drawn as bars is tested as a column one bar wide, centred
                                // on calGapX. minY is the pixel of the pane's maximum value and
                                // maxY that of its minimum, both taken at this shape's ZOrder.
                                if (line.LineType == LineType.Bar)
                                {
                                    var minValue = (int)div.GetMaxValue(line.ZOrder);
                                    var minY = GetY(div.DivID, minValue, line, line.OcInfo);
                                    var maxValue = (int)div.GetMinValue(line.ZOrder);
                                    var maxY = GetY(div.DivID, maxValue, line, line.OcInfo);

                                    // Positive values span from the value's pixel down to the
                                    // bottom of the range. Zero or negative values span from the
                                    // top of the range down to the value. Math.Abs keeps the
                                    // height positive.
                                    var scopeY = pValue > 0 ? y : minY;
                                    var scopeX = xScalePixel;
                                    var scopeH = pValue > 0 ? maxY - y : y - minY;
                                    scopeH = Math.Abs(scopeH);
                                    scope = new RectangleF(calGapX - xScalePixel / 2, scopeY, scopeX, scopeH);
                                }
                                else
                                {
                                    // The box covers both endpoints with 2 px above and below, and
                                    // is at least 4 px tall. Example: y = 100 and nextY = 110
                                    // gives top 98 and height 14 (98 to 112). y = 100 and nextY =
                                    // 101 gives height 4 (98 to 102).
                                    if (nextY >= y)
                                    {
                                        scope = new RectangleF(calGapX, y - 2, xScalePixel,
                                        (nextY - y < 4) ? 4 : nextY - y + 4);
                                    }
                                    else
                                    {
                                        scope = new RectangleF(calGapX, nextY - 2, xScalePixel,
                                        (y - nextY < 4) ? 4 : y - nextY + 4);
                                    }
                                }
                                if (scope.Contains(curPoint))
                                {
                                    result = line;
                                    if (state != 0)
                                    {
                                        line.IsSelected = true;
                                        line.SelectOrder = CommonUtils.SerialNumber;
                                    }
                                    isFindMark = true;
                                    continue;
                                }
                                if (state == 1) line.IsSelected = false;
                                continue;
                            }
                        case ShapeType.Candle:
                            {
                                var candle = item as CandleShape;
                                var high = 0D;
                                var low = 0D;
                                // Candles need both the high and the low cell non-null; an
                                // empty-string cell is not checked here.
                                if ((curIndex < 0) || (curIndex > LastVisibleRecord - 1))
                                {
                                    if (state == 1) candle.IsSelected = false;
                                    continue;
                                }
                                if (row[candle.HighField] == null || row[candle.LowField] == null)
                                {
                                    if (state == 1) candle.IsSelected = false;
                                    continue;
                                }
                                high = CommonUtils.ConvertToDouble(row[candle.HighField].ToString());
                                low = CommonUtils.ConvertToDouble(row[candle.LowField].ToString());
                                var highY = Convert.ToInt32(GetY(div.DivID, high, candle, candle.OcInfo));
                                var lowY = Convert.ToInt32(GetY(div.DivID, low, candle, candle.OcInfo));
                                // Larger values map to smaller Y, so highY is the top. The candle
                                // is hit when mpY lies between its high and low pixels and both
                                // lie inside the pane.
                                if (highY >= div.DisplayRectangle.Y &&
                                    lowY <= div.DisplayRectangle.Y + div.DisplayRectangle.Height &&
                                    mpY >= highY && mpY <= lowY)
                                {
                                    result = candle;
                                    if (state != 0)
                                    {
                                        candle.IsSelected = true;
                                        candle.SelectOrder = CommonUtils.SerialNumber;
                                    }
                                    isFindMark = true;
                                    continue;
                                }
                                if (state == 1) candle.IsSelected = false;
                                continue;
                            }
                        case ShapeType.Bar:
                            {
                                var bar = item as BarShape;
                                if ((curIndex < 0) || (curIndex > LastVisibleRecord - 1) || (row[bar.ShapeID] == null || row[bar.ShapeID].ToString() == ""))
                                {
                                    if (state == 1) bar.IsSelected = false;
                                    continue;
                                }
                                // The base of the bar is the pane minimum at this ZOrder when
                                // OcInfo is set, otherwise 0.
                                var pMin = 0D;
                                if (bar.OcInfo != null)
                                {
                                    pMin = div.GetMinValue(bar.ZOrder);
                                }
                                var pValue = CommonUtils.ConvertToDouble(row[bar.ShapeID].ToString());
                                var pValueY = Convert.ToInt32(GetY(div.DivID, pValue, bar, bar.OcInfo));
                                var pMinY = Convert.ToInt32(GetY(div.DivID, pMin, bar, bar.OcInfo));
                                // When the value's pixel lies below the base pixel, the tested
                                // span becomes the zero level's pixel down to the value's pixel,
                                // so top stays above bottom.
                                if (pValueY > pMinY)
                                {
                                    pValueY = Convert.ToInt32(GetY(div.DivID, 0, bar, bar.OcInfo));
                                    pMinY = Convert.ToInt32(GetY(div.DivID, pValue, bar, bar.OcInfo));
                                }
                                if (pValueY >= div.DisplayRectangle.Y &&
                                    pMinY <= div.DisplayRectangle.Y + div.DisplayRectangle.Height &&
                                    mpY >= pValueY && mpY <= pMinY)
                                {
                                    result = bar;
                                    if (state != 0)
                                    {
                                        bar.IsSelected = true;
                                        bar.SelectOrder = CommonUtils.SerialNumber;
                                    }
                                    isFindMark = true;
                                    continue;
                                }
                                if (state == 1) bar.IsSelected = false;
                                continue;
                            }
                        case ShapeType.BsOc:
                            {
                                List<ChartTradeSignal> list = null;
                                var bsOpenCloseShape = item as BsOpenCoverShape;
                                if ((curIndex < 0) || (curIndex > LastVisibleRecord - 1))
                                {
                                    if (state == 1) bsOpenCloseShape.IsSelected = false;
                                    continue;
                                }
                                if (row[bsOpenCloseShape.ShapeID] == null)
                                {
                                    if (state == 1) bsOpenCloseShape.IsSelected = false;
                                    continue;
                                }
                                list = (row[bsOpenCloseShape.ShapeID] as List<ChartTradeSignal>);
                                // An empty or missing signal list is skipped without changing the
                                // shape's selection.
                                if (list == null || list.Count <= 0) continue;
                                // gap1 offsets signals stacked under the low and gap offsets those
                                // stacked above the high. Each starts at 2 px and grows by 30 px
                                // for every signal placed on that side.
                                var gap = 2;
                                var gap1 = 2;
                                // Open signals use a box of height * 5 / 4 = 10 px and cover
                                // signals height * 3 / 2 = 12 px, each widened by 1 px at both
                                // ends.
                                const int height = 8;
                                var x = GetX(curIndex);
                                foreach (var signal in list)
                                {
                                    // The high and low pixels are taken from the row's high and
                                    // low fields with no shape passed to GetY.
                                    var heightDiff = GetY(div.DivID, CommonUtils.ConvertToDouble(row[bsOpenCloseShape.HighField]), null);
                                    var lowDiff = GetY(div.DivID, CommonUtils.ConvertToDouble(row[bsOpenCloseShape.LowField]), null);
                                    var topY = -1;
                                    var buttomY = -1;
                                    if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Open)
                                    {
                                        // Buy-open example: a low at Y 200 puts the first signal
                                        // at 201 to 212 and the second at 231 to 242. A direction
                                        // and position pair outside the four handled cases keeps
                                        // the -1 bounds.
                                        var scopeY = lowDiff + gap1;
                                        gap1 += 30;
                                        topY = scopeY - 1;
                                        buttomY = topY + height * 5 / 4 + 1;
                                    }
                                    else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Cover)
                                    {
                                        var scopeY = heightDiff - gap;
                                        gap += 30;
                                        topY = scopeY - height * 5 / 4 - 1;
                                        buttomY = topY + height * 5 / 4 + 1;
                                    }
                                    else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Open)
                                    {
                                        var scopeY = heightDiff - gap;
                                        gap += 30;
                                        topY = scopeY - height * 3 / 2 - 1;
                                        buttomY = topY + height * 3 / 2 + 1;
                                    }
                                    else if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Cover)
                                    {
                                        var scopeY = lowDiff + gap1;
                                        gap1 += 30;
                                        topY = scopeY - 1;
                                        buttomY = topY + height * 3 / 2 + 1;
                                    }
                                    if (topY >= div.DisplayRectangle.Y &&
                                        buttomY <= div.DisplayRectangle.Y + div.DisplayRectangle.Height &&
                                        mpY >= topY && mpY <= buttomY)
                                    {
                                        result = bsOpenCloseShape;
                                        if (state != 0)
                                        {
                                            bsOpenCloseShape.IsSelected = true;
                                            bsOpenCloseShape.SelectOrder = CommonUtils.SerialNumber;
                                        }
                                        isFindMark = true;
                                        // The first signal hit ends the scan. A miss on an earlier
                                        // signal may clear the shape, but the hit sets it again.
                                        break;
                                    }
                                    if (state == 1) bsOpenCloseShape.IsSelected = false;
                                    continue;
                                }
                                continue;
                            }

                        case ShapeType.ExtMark:
                            {
                                List<ExtensionMarkData> markDataList = null;
                                var extMarkShape = item as ExtensionMarkShape;
                                if ((curIndex < 0) || (curIndex > LastVisibleRecord - 1))
                                {
                                    if (state == 1) extMarkShape.IsSelected = false;
                                    continue;
                                }
                                if (row[extMarkShape.ShapeID] == null)
                                {
                                    if (state == 1) extMarkShape.IsSelected = false;
                                    continue;
                                }
                                markDataList = (row[extMarkShape.ShapeID] as List<ExtensionMarkData>);

                                if (markDataList == null || markDataList.Count <= 0) continue;
                                foreach (var markData in markDataList)
                                {
                                    var x = GetX(curIndex);
                                    // Each extension mark is placed at a value from
                                    // CommonUtils.GetLocatorValue, using the row, the pane and the
                                    // shape's ZOrder.
                                    var pValue = CommonUtils.GetLocatorValue(row, div, markData, extMarkShape.ZOrder);
                                    var y = GetY(div.DivID, pValue, extMarkShape, extMarkShape.OcInfo);
                                    int scopeY = -1,
                                        scopeYMax = -1;

                                    // Face and icon marks occupy a 14 px band starting 1 px above
                                    // the located point.
                                    if (markData.MarkType == MarkStyle.HappyFace || markData.MarkType == MarkStyle.UnHappyFace || markData.MarkType == MarkStyle.Icon)
                                    {
                                        scopeY = y - 1;
                                        scopeYMax = scopeY + 14;
                                    }
                                    else if (markData.MarkType == MarkStyle.Text)
                                    {
                                        // Text marks are centred on the point and use the measured
                                        // text height. Example: a height of 15 gives halfheight
                                        // (int)(7.5 + 0.5) = 8, so the band is y - 8 to y + 8.
                                        var g = CreateGraphics();
                                        var textSize = g.MeasureString(markData.FormatingText, extMarkShape.ShapeFont);
                                        var halfheight = (int)(textSize.Height / 2 + 0.5);
                                        scopeY = y - halfheight;
                                        scopeYMax = y + halfheight;
                                        g.Dispose();
                                    }
                                    else if (markData.MarkType == MarkStyle.Button)
                                    {
                                        // Button marks use the button's own top and height.
                                        // Without a button, or for other styles, the band stays -1
                                        // to -1.
                                        if(markData.Button!=null)
                                        {
                                            var buttonLocation = markData.Button.Location;
                                            scopeY = buttonLocation.Y;
                                            scopeYMax = scopeY + markData.Button.Height;
                                        }
                                    }
                                    // Unlike the other types, extension marks have no pane-bounds
                                    // check. A hit stores the bar index in SelectedBarIndex
                                    // instead of setting SelectOrder.
                                    if (mpY >= scopeY && mpY <= scopeYMax)
                                    {
                                        result = extMarkShape;
                                        if (state != 0)
                                        {
                                            extMarkShape.IsSelected = true;
                                            extMarkShape.SelectedBarIndex = curIndex;
                                        }
                                        isFindMark = true;
                                        break;
                                    }
                                    if (state == 1) extMarkShape.IsSelected = false;
                                }
                                continue;
                            }
                        case ShapeType.Table:
                            {
                                var table = item as TableShape;
                                // Tables do their own hit test and always set IsSelected, whatever
                                // the state. A table hit does not set isFindMark, so later shapes
                                // are still tested and a later hit replaces result.
                                if (table.HitSelectShape(null, -1, mpY))
                                {
                                    result = table;
                                    table.IsSelected = true;
                                }
                                else
                                {
                                    table.IsSelected = false;
                                }
                                continue;
                            }
                    }
                }
            }
            // The state is kept in selectState. The indicator of the found shape is then handed to
            // SelectAllIndicatorShape, with result possibly null when nothing was hit.
            selectState = state;
            SelectAllIndicatorShape(GetIndicator(result));
            return result;
        }
        #endregion

        /// <summary>
        /// Finishes a mouse drag of either a Y-axis width or the splitter below a pane. The two
        /// parts are independent, and the second runs whenever userResizeDiv is set.
        /// </summary>
        private void ResizeChartDiv()
        {
            if (this.chartDragAction == DragAction.ResizeLeftYScale || this.chartDragAction == DragAction.ResizeRightScale)
            {
                var cwce = new CoordinateWidthChangedEventArgs();
                var p = PointToClient(MousePosition);
                var newWidth = 0;
                if (this.chartDragAction == DragAction.ResizeLeftYScale)
                {
                    // The left axis takes the cursor X, capped at MaxCoordinateWidth. The change
                    // applies only while the cursor keeps at least 50 px of plot between it and
                    // the right axis.
                    newWidth = p.X <= MaxCoordinateWidth ? p.X : MaxCoordinateWidth;
                    if (p.X > 0 && p.X < (this.Width - RightYScaleWidth - 50))
                    {
                        cwce.IsLeftCoordinate = true;
                        cwce.OldWidth = LeftYScaleWidth;
                        LeftYScaleWidth = newWidth;
                        cwce.NewWidth = LeftYScaleWidth;
                    }
                }
                else if (this.chartDragAction == DragAction.ResizeRightScale)
                {
                    // The right axis width is measured from the control's right edge, so the
                    // cursor at Width - 60 gives 60, again capped at MaxCoordinateWidth.
                    newWidth = (this.Width - p.X) <= MaxCoordinateWidth ? (this.Width - p.X) : MaxCoordinateWidth;
                    if (p.X > LeftYScaleWidth + 50 && p.X < this.Width)
                    {
                        cwce.OldWidth = RightYScaleWidth;
                        RightYScaleWidth = newWidth;
                        cwce.NewWidth = RightYScaleWidth;
                    }
                }

                // The graph is redrawn and CoordinateWidthChanged is raised even when the position
                // check failed and no width was assigned.
                RefreshGraph();

                if (CoordinateWidthChanged != null)
                    CoordinateWidthChanged(this, cwce);
            }

            if (userResizeDiv != null)
            {
                var crossPoint = GetCrossHairPoint();
                ChartDiv nextDiv = null;
                var foundResizeDiv = false;
                // The pane right after the one being resized, in sorted order, gives up or gains
                // the height the resized pane changes by.
                foreach (ChartDiv item in GetSortedChartDivList())
                {
                    if (foundResizeDiv)
                    {
                        nextDiv = item;
                        break;
                    }
                    if (item == userResizeDiv)
                    {
                        foundResizeDiv = true;
                    }
                }

                var last = userResizeDiv.VerticalPercent;
                if (userResizeDiv.DisplayRectangle.Contains(crossPoint))
                {
                    // Heights are percentages of the whole control height, with a minimum of 1.
                    // Example: control height 500, pane top 100, cursor at 250 gives 30. If the
                    // pane was 40, the next pane gains 10, so the two together keep the same
                    // total.
                    userResizeDiv.VerticalPercent = Convert.ToInt32(((crossPoint.Y - userResizeDiv.DisplayRectangle.Top) / (double)(this.Height)) * 100);
                    if (userResizeDiv.VerticalPercent < 1)
                        userResizeDiv.VerticalPercent = 1;

                    if (nextDiv != null)
                    {
                        nextDiv.VerticalPercent = nextDiv.VerticalPercent + (last - userResizeDiv.VerticalPercent);
                    }
                }
                else if (nextDiv != null)
                {
                    // Dragging into the next pane grows the resized pane. It is held 1 below the
                    // pair's combined percent so the next pane keeps at least a share. Example: 40
                    // + 20 with a computed 60 gives 59 and 1.
                    if (nextDiv.DisplayRectangle.Contains(crossPoint))
                    {
                        userResizeDiv.VerticalPercent = Convert.ToInt32(((crossPoint.Y - userResizeDiv.DisplayRectangle.Top) / (double)(this.Height)) * 100);
                        if (userResizeDiv.VerticalPercent >= last + nextDiv.VerticalPercent)
                            userResizeDiv.VerticalPercent -= 1;
                        nextDiv.VerticalPercent = last +
                            nextDiv.VerticalPercent - userResizeDiv.VerticalPercent;
                    }
                }

                // The drag ends here and the pane layout and value ranges are rebuilt from the new
                // percentages.
                userResizeDiv = null;
                ResetSizeAndRange();
                GetNormalChartDivHeightSet();
            }
        }

        //定位到十字所在的区域
        private void LocateCrossHair()
        {
            // Returns with no change when there are no rows or the crosshair index lies outside
            // them.
            if (DataSource.Default.RowCount <= 0)
                return;
            if (CrossStopIndex < 0)
                return;
            if (CrossStopIndex >= DataSource.Default.RowCount)
                return;

            // Only the pane whose rectangle contains CrossHairY, and whose work area has positive
            // height, is used. Panes without a usable shape let the search continue to later
            // panes.
            foreach (var item in DicChartDiv.Values)
            {
                if (GetWorkSpaceY(item.DivID, null) <= 0)
                    continue;

                if (CrossHairY < item.DisplayRectangle.Y)
                    continue;
                if (CrossHairY > (item.DisplayRectangle.Y + item.DisplayRectangle.Height))
                    continue;

                var row = DataSource.Default.GetRow(CrossStopIndex);
                var list = ShapeManager.GetShapes(item.DivID);
                // The first candle's close takes priority. Only when no candle has a value is the
                // first line or bar with a value used, so the crosshair snaps to the current bar's
                // value.
                foreach (var shape in list)
                {
                    if (shape.ShapeType == ShapeType.Candle)
                    {
                        var fieldClose = (shape as CandleShape).CloseField;
                        if (!row.ContainsKey(fieldClose))
                            continue;
                        if (row[fieldClose] != null)
                        {
                            var value = CommonUtils.ConvertToDouble(row[fieldClose]);
                            CrossHairY = Convert.ToInt32(GetY(item.DivID, value, shape));
                            return;
                        }
                    }
                }

                foreach (var shape in list)
                {
                    if (shape.ShapeType == ShapeType.Line || shape.ShapeType == ShapeType.Bar)
                    {
                        if (!row.ContainsKey(shape.ShapeID))
                            continue;
                        if (row[shape.ShapeID] != null)
                        {
                            var value = CommonUtils.ConvertToDouble(row[shape.ShapeID]);
                            CrossHairY = Convert.ToInt32(GetY(item.DivID, value, shape));
                            return;
                        }
                    }
                }

            }
        }

        //同步鼠标的位置到CrossStopIndex和CrossHairY
        private void SyncCursorPos()
        {
            // The flag is raised even when the cursor is not moved.
            isSetCursorPos = true;

            // The cursor is moved only when bars are at least 1 px wide. The bar's client X and
            // CrossHairY are converted to screen coordinates for SetCursorPos.
            if (XScalePixel >= 1)
            {
                Point p = PointToScreen(new Point(GetX(CrossStopIndex), CrossHairY));
                Wind32Helper.SetCursorPos(p.X, p.Y);
            }
        }

        #region 根据时间日期，实现区域位置定位
        /// <param name="isScroll">是否滚动窗口</param>
        public int LocateXValue(double dt, ChartDiv chartDiv, bool isScroll = false, bool findGreater = false, bool isGoto = false)
        {
            // GetXIndex maps the X value to a row index, with findGreater controlling which row is
            // taken when there is no exact match. A negative result returns at once with nothing
            // changed or redrawn.
            int pos = GetXIndex(dt,findGreater);
            if (pos < 0)
                return pos;

            var maxVisibleRecord = GetMaxVisibleRecord();
            // colCount is the highest zero-based first row that still fills the window, never
            // below 0.
            var colCount = DataSource.Default.RowCount - GetMaxVisibleRecordExceptSpace();
            if (colCount < 0)
                colCount = 0;

            // When scrolling is not requested and every row already fits, only the crosshair
            // moves, and only if it is shown.
            if ((!isScroll) && (DataSource.Default.RowCount <= maxVisibleRecord))
            {
                if (ShowCrossHair == true)
                {
                    SetCrossStopIndex(pos, isGoto);
                }
            }
            else
            {
                // Otherwise the located row becomes the first visible one, limited so the window
                // ends at the last row. Example: 500 rows with 100 fitting gives colCount 400, so
                // pos 450 gives FirstVisibleRecord 401.
                FirstVisibleRecord = pos + 1;
                if (pos > colCount)
                    FirstVisibleRecord = colCount + 1;

                SetCrossStopIndex(pos, isGoto);
                LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
            }

            // Snapping Y also forces the crosshair visible whenever chartDiv is not null.
            SetLocateCrossHairY(chartDiv);
            RaiseCrosshairVisibleChanged();
            RaiseCrosshairIndexChanged();
            SetExtremeVisibleValue();
            Refresh();

            return pos;
        }
        #endregion

        #region 设置十字架停靠的数据位置
        public void SetCrossStopIndex(int index, bool isGoto = false)
        {
            if (isGoto)
            {
                // isGoto writes the backing field directly, so whatever the CrossStopIndex
                // property setter does is skipped.
                crossStopIndex = index;
            }
            else
            {
                CrossStopIndex = index;
            }
        }
        #endregion

        /// <summary>
        /// Shows the crosshair, then locates the time in the candle pane of the given layer with
        /// scrolling forced on.
        /// </summary>
        public void GangeLocateKLine(int layerIndex, double time)
        {
            var chartDiv = GetCandleDivByLayer(layerIndex);
            if (!ShowCrossHair)
                ShowCrossHair = true;
            LocateXValue(time, chartDiv, true);
        }

        /// <summary>
        /// Snaps CrossHairY to the crosshair row in the given pane, as LocateCrossHair does: the
        /// first candle close takes priority over the first line or bar with a value. It also makes
        /// the given pane the hover pane.
        /// </summary>
        public void SetLocateCrossHairY(ChartDiv chartDiv)
        {
            if (chartDiv == null)
                return;

            ShowCrossHair = true;
            HoverDiv = chartDiv;

            var row = DataSource.Default.GetRow(CrossStopIndex);
            var list = ShapeManager.GetShapes(chartDiv.DivID);
            foreach (var shape in list)
            {
                if (shape.ShapeType == ShapeType.Candle)
                {
                    var fieldClose = (shape as CandleShape).CloseField;
                    if (!row.ContainsKey(fieldClose))
                        continue;
                    if (row[fieldClose] != null)
                    {
                        var value = CommonUtils.ConvertToDouble(row[fieldClose]);
                        CrossHairY = Convert.ToInt32(GetY(chartDiv.DivID, value, shape));
                        return;
                    }
                }
            }

            foreach (var shape in list)
            {
                if (shape.ShapeType == ShapeType.Line || shape.ShapeType == ShapeType.Bar)
                {
                    if (!row.ContainsKey(shape.ShapeID))
                        continue;
                    if (row[shape.ShapeID] != null)
                    {
                        var value = CommonUtils.ConvertToDouble(row[shape.ShapeID]);
                        CrossHairY = Convert.ToInt32(GetY(chartDiv.DivID, value, shape));
                        return;
                    }
                }
            }
        }

        #region 十字架控制（左，右，首位，末位）
        /// <summary>
        /// Moves or toggles the crosshair. First, Last and Current also flip its visibility;
        /// HomeFirst and EndLast only move it. With no rows, or when crosses are not allowed,
        /// nothing happens beyond clearing TempLockCrossIndex.
        /// </summary>
        public void ToggleCrossHair(CrossPosition position, bool isAllData = false)
        {
            this.TempLockCrossIndex = false;
            if (this.DataSource.Default.RowCount == 0 || !AllowShowCross)
            {
                return;
            }
            var resetVisible = true;
            switch (position)
            {
                case CrossPosition.First:
                    this.CrossStopIndex = FirstVisibleRecord - 1;
                    break;
                case CrossPosition.Last:
                    // Last goes to the last row that holds data, but never past the last visible
                    // bar.
                    var lastIndex = DataSource.Default.GetLastIndexNollData();
                    CrossStopIndex = lastIndex <= LastVisibleRecord - 1 ? lastIndex : LastVisibleRecord - 1;
                    break;
                case CrossPosition.HomeFirst:
                    resetVisible = false;
                    // Home scrolls to the start when the crosshair is hidden or isAllData is set.
                    // Otherwise it only moves a shown crosshair to the first visible bar.
                    if (!ShowCrossHair || isAllData)
                    {
                        FirstVisibleRecord = 1;
                        LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
                    }

                    if (ShowCrossHair)
                        CrossStopIndex = FirstVisibleRecord - 1;
                    break;
                case CrossPosition.EndLast:
                    resetVisible = false;
                    if (!ShowCrossHair || isAllData)
                    {
                        // End pins the window to the tail. Example: 500 rows with 100 fitting
                        // gives first record 401. With 80 rows the candidate is -19, so the window
                        // starts at 1. The start is also 1 when the spare slots (tSpace) reach the
                        // candidate first row.
                        var tempFirstVisibleRecord = DataSource.Default.RowCount - GetMaxVisibleRecordExceptSpace();
                        var tempLastVisibleRecord = tempFirstVisibleRecord + 1;
                        var tMaxVisibleRecord = GetMaxVisibleRecord();
                        var tMaxVisibleRecordExceptSpace = GetMaxVisibleRecordExceptSpace();
                        var tSpace = tMaxVisibleRecord - tMaxVisibleRecordExceptSpace;
                        if (tempLastVisibleRecord < 1)
                        {
                            FirstVisibleRecord = 1;
                        }
                        else if ((tSpace) >= tempFirstVisibleRecord)
                        {
                            FirstVisibleRecord = 1;
                        }
                        else
                        {
                            FirstVisibleRecord = tempLastVisibleRecord;
                        }
                        LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
                    }

                    if (ShowCrossHair)
                        CrossStopIndex = LastVisibleRecord - 1;
                    break;
                case CrossPosition.Current:
                default:
                    // An index outside the visible range is brought back to the first visible bar
                    // on either side.
                    if (CrossStopIndex < FirstVisibleRecord - 1)
                    {
                        CrossStopIndex = FirstVisibleRecord - 1;
                    }
                    else if (CrossStopIndex > LastVisibleRecord - 1)
                    {
                        CrossStopIndex = FirstVisibleRecord - 1;
                    }
                    break;
            }

            if (resetVisible)
            {
                ShowCrossHair = !ShowCrossHair;
                RaiseCrosshairVisibleChanged();
            }
            SetExtremeVisibleValue();
            RaiseCrosshairIndexChanged();
            // The mouse cursor is moved onto the new crosshair position.
            SyncCursorPos();
            Invalidate();
        }
        #endregion

        #region 重置指标的y轴值
        /// <summary>
        /// Fills the Y-scale field list of each pane whose list is empty. The emptiness test runs
        /// per shape, so only the first shape returned for a pane contributes: all four fields of a
        /// candle, or one shape ID otherwise.
        /// </summary>
        private void ResetYScaleField()
        {
            foreach (var div in this.DicChartDiv.Values)
            {
                var ls = this.ShapeManager.GetShapes(div.DivID);
                foreach (var item in ls)
                {
                    if (div.YScaleField.Count == 0)
                    {
                        if (item.ShapeType == ShapeType.Candle)
                        {
                            var sphead = item as CandleShape;
                            div.YScaleField.Add(sphead.OpenField);
                            div.YScaleField.Add(sphead.CloseField);
                            div.YScaleField.Add(sphead.HighField);
                            div.YScaleField.Add(sphead.LowField);
                        }
                        else
                        {
                            div.YScaleField.Add(item.ShapeID);
                        }
                    }
                }
            }
        }
        #endregion

        #region 显示鼠标所在的图形
        /// <summary>
        /// Acts only while some shape is selected. The hit test runs with state 0 so selections are
        /// left alone, and vp_index is updated with a repaint only when the shape under the mouse
        /// is the first selected one.
        /// </summary>
        private void ShowShapeTip()
        {
            if (GetAllSelectedShapes().Count > 0)
            {
                var index = GetMouseOverIndex();
                var sp = SelectShape(index, GetCrossHairPoint().Y, 0);
                if (sp != null)
                {
                    if (sp == GetAllSelectedShapes()[0])
                    {
                        vp_index = index;
                        Invalidate();
                    }
                }
            }
        }
        #endregion

        #region 使用场次
        private void ResetCrossOverRecord()
        {
            // Only when the rows fill the window and the crosshair is shown is the index clamped
            // into the visible bars. The index event is raised then even if nothing moved.
            if (DataSource.Default.RowCount >= GetMaxVisibleRecord() && DataSource.Default.RowCount > 0)
            {
                if (ShowCrossHair == true)
                {
                    if (CrossStopIndex < FirstVisibleRecord - 1)
                    {
                        CrossStopIndex = FirstVisibleRecord - 1;
                    }
                    if (CrossStopIndex > LastVisibleRecord - 1)
                    {
                        CrossStopIndex = LastVisibleRecord - 1;
                    }
                    RaiseCrosshairIndexChanged();
                }
            }
        }

        public void ResetCrossIndex()
        {
            // A hidden crosshair is parked on the last row so its index follows the newest data.
            if (!ShowCrossHair)
            {
                CrossStopIndex = DataSource.Default.RowCount - 1;
                RaiseCrosshairIndexChanged();
            }
        }
        #endregion

        #region 重置可见区域的数据
        public void ResetVisibleRecord()
        {
            if (DataSource.Default.RowCount == 0)
            {
                return;
            }
            // Fewer rows than fit shows them all from record 1.
            var tempMaxVisibleRecord = GetMaxVisibleRecordExceptSpace();
            if (DataSource.Default.RowCount < tempMaxVisibleRecord)
            {
                LastVisibleRecord = DataSource.Default.RowCount;
                FirstVisibleRecord = 1;
            }
            else
            {
                // An unset window, or one that was showing the last record, is pinned to the tail.
                // Example: 500 rows with 100 fitting gives FirstVisibleRecord 401. A negative
                // start is reset to 1, and any other window is kept.
                if (FirstVisibleRecord == 0 || LastVisibleRecord == 0 || lastRecordIsVisible)
                {
                    FirstVisibleRecord = DataSource.Default.RowCount - tempMaxVisibleRecord + 1;
                    LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
                }
                else if (FirstVisibleRecord < 0)
                {
                    FirstVisibleRecord = 1;
                    LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
                }
            }

        }
        #endregion

        #region 设置X轴像素
        public void ShowAllRecordCore(bool isShowAll = true)
        {
            if (isShowAll)
            {
                FirstVisibleRecord = 1;
                LastVisibleRecord = DataSource.Default.RowCount;
                if (DataSource.Default.RowCount > 0)
                {
                    // Bar width is the usable width shared among all rows. Example: 1000 px of
                    // work area less 40 px spacing over 480 rows gives 2. Zero rows leave the
                    // width unchanged.
                    XScalePixel = (GetWorkSpaceX() - SpacePixel) / DataSource.Default.RowCount;
                }
            }
            else
            {
                int recordCount = LastVisibleRecord - FirstVisibleRecord;
                // Without showing all, the width comes from the current visible span, and a zero
                // span is counted as 1 so the division is never by zero.
                if (recordCount == 0)
                    recordCount = 1;
                XScalePixel = ((GetWorkSpaceX() - SpacePixel) / recordCount);
            }
        }
        #endregion

        /// <summary>
        /// Recomputes axis extremes for the given panes, or for all panes when divList is null.
        /// </summary>
        public void SetExtremeVisibleValue(List<ChartDiv> divList = null)
        {
            var divs = divList != null ? divList : DicChartDiv.Values.ToList();
            // Time-sharing and profit charts rely on ScaleProvider and do nothing without it.
            // Default and value-amount panes are recalculated by the provider, child panes by the
            // per-pane overload, and other pane types are left alone.
            if (ChartType == TradeChartType.TimeSharing || ChartType== TradeChartType.Profit)
            {
                if (ScaleProvider == null)
                    return;

                foreach (var div in divs)
                {
                    switch (div.DivType)
                    {
                        case ChartDivType.Defualt:
                            ScaleProvider.RecalcHighLowPrice(div);
                            break;
                        case ChartDivType.ValueAmount:
                            ScaleProvider.RecalcSubMainHighLow(div);
                            break;
                        case ChartDivType.TimeSharingChild:
                            SetExtremeVisibleValue(div);
                            break;
                    }
                }
            }
            else
            {
                // Other charts recalculate each pane through the overload. The
                // percentage-of-maximum-price rule is then applied over the result when that range
                // type is chosen.
                foreach (var div in divs)
                {
                    SetExtremeVisibleValue(div);
                }
                if(YScaleRangleType == ECoordinateRange.BasedCurrMaxPricePercentage)
                {
                    SetExtremeByMaxPricePercentage();
                }
            }
        }
    }
}
