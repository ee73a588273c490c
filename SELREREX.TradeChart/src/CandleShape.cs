/*
 * Draws one price series in a chart panel as candles, as bars or as a close-price line, and tests
 * whether a mouse position hits it. DrawShape and DrawSampleShape both clip the Graphics to the
 * panel's plotting area, pick line or candle drawing from CandleStyle, and then put the earlier
 * clip back. The plain drawing methods walk the visible records of the default data source. The
 * Sample methods walk every row of the resampled source and use ResampleXList to map each row back
 * to a source index, which gives its x position. Prices are read through the four field-name
 * properties and turned into pixels by RenderContext.GetY with the panel's DivID and OcInfo.
 * ClearData empties or removes those same columns plus the ColorFlag column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart;

/// <summary>
/// RenderContext, OcInfo, ZOrder, IsSelected and SelectOrder come from BaseShape. Every drawing and
/// hit-test method here dereferences RenderContext without a null check, so it must be assigned
/// before any of them runs. ClearData is the only member that tolerates a missing context.
/// </summary>
public class CandleShape : BaseShape
{
    /// <summary>
    ///接收垃圾回收的调用以释放资源。
    /// </summary>
    ~CandleShape()
    {
    }

    /// <summary>
    /// 最高价
    /// </summary>
    public string? HighField { get; set; }

    /// <summary>
    /// 开盘价
    /// </summary>
    public string? OpenField { get; set; }

    /// <summary>
    /// 收盘价
    /// </summary>
    public string? CloseField { get; set; }

    /// <summary>
    /// 最低价
    /// </summary>
    public string? LowField { get; set; }

    /// <summary>
    /// 价格颜色标识字段
    /// </summary>
    public string ColorFlag { get; set; } = "CandleShape.ColorFlag." + CommonUtils.GetGuid();

    /// <summary>
    /// K线样式
    /// </summary>
    public CandleStyle CandleStyle { get; set; }

    /// <summary>
    /// 上涨颜色
    /// </summary>
    public Color UpColor { get; set; } = GdiHelper.Red;

    /// <summary>
    /// 下跌颜色
    /// </summary>
    public Color DownColor { get; set; } = Color.FromArgb(125, 206, 235);

    /// <summary>
    /// 中间上涨颜色
    /// </summary>
    public Color MidUpColor { get; set; } = GdiHelper.Red;

    /// <summary>
    /// 中间下跌颜色
    /// </summary>
    public Color MidDownColor { get; set; } = Color.FromArgb(125, 206, 235);

    /// <summary>
    /// 高亮色
    /// </summary>
    public Color HighLightColor { get; set; } = Color.FromArgb(100, 255, 255, 0);

    /// <summary>
    /// 是否采用叠加显示
    /// </summary>
    public bool IsSuperposition { get; set; }

    /// <summary>
    /// 标题集合
    /// </summary>
    public List<TitleStruct> Titles { get; set; } = new List<TitleStruct>();

    /// <summary>
    /// Marks the shape selected and stamps SelectOrder when the mouse y lies between the pixel rows
    /// of the high and the low around curIndex. It returns IsSelected rather than a fresh result,
    /// so a shape that is already selected still reports true after a miss. This method never sets
    /// the flag back to false.
    /// </summary>
    public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
    {
        // When a record gets one pixel or less, one screen column covers several records, so the
        // test uses the combined high/low range of a window of neighbouring records instead of a
        // single row.
        if (CommonUtils.LessOrEquals(RenderContext!.XScalePixel, 1, -6))
        {
            // Gives the window's half-width in records per pixel. For example, 2000 visible
            // records over a width of 500 gives 4, so rows curIndex-4 through curIndex+4 are
            // scanned.
            var len = RenderContext.GetMaxVisibleRecord() / RenderContext.Width;

            // The sentinels let the first row that has both values replace them. If no row in the
            // window has a high and a low, these extremes go to GetY unchanged.
            var min = double.MaxValue;
            var max = double.MinValue;
            var start = curIndex - len;
            var end = curIndex + len;

            // Clamps the window to the visible rows. FirstVisibleRecord and LastVisibleRecord are
            // reduced by one here, the same offset every loop in this class applies before GetRow.
            if (start < RenderContext.FirstVisibleRecord - 1)
            {
                start = RenderContext.FirstVisibleRecord - 1;
            }


            if (end > RenderContext.LastVisibleRecord - 1)
            {
                end = RenderContext.LastVisibleRecord - 1;
            }

            for (var i = start; i <= end; i++)
            {
                var row = RenderContext.DataSource!.Default!.GetRow(i);

                // Rows without a high or a low are ignored. The indexer is used directly, without
                // the ContainsKey guard that the drawing methods add.
                if (row[HighField!] == null || row[LowField!] == null)
                {
                    continue;
                }

                var tempMin = CommonUtils.ConvertToDouble(row[LowField!]);
                var tempMax = CommonUtils.ConvertToDouble(row[HighField!]);

                if (min > tempMin)
                {
                    min = tempMin;
                }

                if (max <= tempMax)
                {
                    max = tempMax;
                }
            }

            // max1 is treated as the top and min1 as the bottom. This matches the candle drawing
            // below, where a body starts at the higher price's y and grows downward, so higher
            // prices map to smaller y.
            var max1 = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, max, this, OcInfo));
            var min1 = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, min, this, OcInfo));

            // Both ends of the range must lie inside the panel vertically, and the mouse must lie
            // between them. For example, with a panel at Y 100 and height 200, a high at y 120, a
            // low at y 180 and a mouse at y 150, the shape is selected.
            if (max1 >= chartDiv.DisplayRectangle.Y)
            {
                if (min1 <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height && mpY >= max1 && mpY <= min1)
                {
                    IsSelected = true;
                    SelectOrder = CommonUtils.SerialNumber;
                }
            }
        }
        else
        {
            // At wider scales the hit area is just the single record under the mouse.
            var currentRow = RenderContext.DataSource!.Default!.GetRow(curIndex);

            var high = 0d;
            var low = 0d;

            if (currentRow[HighField!] == null || currentRow[LowField!] == null)
            {
                // Returns false here even if IsSelected was already true, unlike the final return.
                return false;
            }

            high = CommonUtils.ConvertToDouble(currentRow[HighField!]);
            low = CommonUtils.ConvertToDouble(currentRow[LowField!]);

            var high1 = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, high, this, OcInfo));
            var low1 = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, low, this, OcInfo));

            if (high1 >= chartDiv.DisplayRectangle.Y)
            {
                if (low1 <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height && mpY >= high1 && mpY <= low1)
                {
                    IsSelected = true;
                    SelectOrder = CommonUtils.SerialNumber;
                }
            }
        }

        return IsSelected;
    }

    /// <summary>
    /// Clips to the plotting area: it starts ChartLeftAreaWidth pixels right of the panel's left
    /// edge, is GetWorkSpaceX wide and is as tall as the panel. Candles outside that area are cut
    /// off rather than drawn over the axis area.
    /// </summary>
    public override void DrawShape(Graphics graphics2D, ChartDiv div)
    {
        //根据设置的坐标信息来创建矩形
        var oldRegion = graphics2D.Clip;

        var region = new Region(new Rectangle(div.DisplayRectangle.X + RenderContext!.ChartLeftAreaWidth, div.DisplayRectangle.Y, (int)RenderContext.GetWorkSpaceX(), div.DisplayRectangle.Height));

        graphics2D.Clip = region;

        if (CandleStyle == CandleStyle.Line)
        {
            DrawLineShape(graphics2D, div);
        }
        else
        {
            DrawCandleShape(graphics2D, div);
        }

        // The clip is restored before the region is disposed, so later shapes drawn on the same
        // Graphics are not limited to this panel.
        graphics2D.Clip = oldRegion;

        region.Dispose();
        region = null;
    }

    /// <summary>
    /// Same clipping and restore sequence as DrawShape, but it draws from the resampled data
    /// through the Sample methods.
    /// </summary>
    public override void DrawSampleShape(Graphics graphics2D, ChartDiv div)
    {
        //根据设置的坐标信息来创建矩形
        var oldRegion = graphics2D.Clip;

        var region = new Region(new Rectangle(div.DisplayRectangle.X + RenderContext!.ChartLeftAreaWidth, div.DisplayRectangle.Y, (int)RenderContext.GetWorkSpaceX(), div.DisplayRectangle.Height));

        graphics2D.Clip = region;

        if (CandleStyle == CandleStyle.Line)
        {
            DrawSampleLineShape(graphics2D, div);
        }
        else
        {
            DrawSampleCandleShape(graphics2D, div);
        }

        graphics2D.Clip = oldRegion;

        region.Dispose();
        region = null;
    }

    /// <summary>
    /// 绘制K线图
    /// </summary>
    /// <param name="g"></param>
    /// <param name="div"></param>
    private void DrawCandleShape(Graphics g, ChartDiv div)
    {
        /// 需要绘制纵坐标的高图
        var maxY = (int)RenderContext.GetWorkSpaceY(div.DivID, OcInfo);

        /// 这里需要过滤掉最小值或者最大值相等才会导致除数为0
        if (maxY <= 0)
        {
            // A work-space height of zero or less leaves nothing to scale body heights against, so
            // no candle is drawn.
            return;
        }

        /// 在可视的坐标点进行循环处理
        var startIndex = RenderContext.FirstVisibleRecord - 1;
        // The loop bound is inclusive, so the last visible record is drawn too.
        var maxVisibleRecord = RenderContext.LastVisibleRecord - 1;
        for (var i = startIndex; i <= maxVisibleRecord; i++)
        {
            var row = RenderContext.DataSource!.Default!.GetRow(i);

            // A record is drawn only if all four prices are present and non-null. A gap in any one
            // field leaves an empty slot on the x axis.
            if (!row.ContainsKey(OpenField!) || row[OpenField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(HighField!) || row[HighField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(LowField!) || row[LowField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(CloseField!) || row[CloseField!] == null)
            {
                continue;
            }

            var x1 = RenderContext.GetX(i);

            var open = CommonUtils.ConvertToDouble(row[OpenField!]);
            var max = CommonUtils.ConvertToDouble(row[HighField!]);
            var min = CommonUtils.ConvertToDouble(row[LowField!]);
            var close = CommonUtils.ConvertToDouble(row[CloseField!]);

            var flagColor = Color.Empty;

            var longRealLine = 0;

            // For narrow records (integer XScalePixel of 5 or less) one extra pixel is taken off
            // the half-width so that neighbouring bodies keep a gap.
            var protectXScale = (int)RenderContext.XScalePixel > 5 ? 0 : 1;

            // Half the body width. With XScalePixel 12 it is (6 - 0) * 3 / 4 = 4, so the body is 8
            // pixels wide. With XScalePixel 4 it is (2 - 1) * 3 / 4 = 0, which the clamp below
            // raises to 1.
            var offset = ((int)RenderContext.XScalePixel / 2 - protectXScale) * 3 / 4;

            if (offset <= 0)
            {
                offset = 1;
            }

            // A highlighted record gets a band in HighLightColor that runs from below the title to
            // the panel bottom and reaches one pixel past the body on each side. It is painted
            // before the candle so the candle stays on top.
            if (RenderContext.HighLightXIndexs.Contains(i))
            {
                //高亮处理
                var max1 = RenderContext.GetY(div.DivID, max, this, OcInfo);
                var min1 = RenderContext.GetY(div.DivID, min, this, OcInfo);

                var rect = new Rectangle
                {
                    X = x1 - offset - 1,
                    Y = div.DisplayRectangle.Y + div.TitleHeight,
                    Width = offset * 2 + 2,
                    Height = div.DisplayRectangle.Height - div.TitleHeight
                };

                g.FillRectangle(RenderContext.GetBrush(HighLightColor), rect);
            }

            // A record with open equal to close falls in this up branch.
            if (open <= close)
            {
                // The body height is the price move as a share of the panel's value range at this
                // shape's ZOrder, times the work-space height. For example, a range of 100 to 120,
                // maxY 400, open 105 and close 110 give 5 / 20 * 400 = 100 pixels.
                longRealLine = (int)((close - open)
                    / (div.GetMaxValue(ZOrder) - div.GetMinValue(ZOrder)) * maxY);

                if (longRealLine < 1)
                {
                    longRealLine = 1;
                }

                // In an up candle close is the higher price, so the body starts at close's y and
                // extends down longRealLine pixels.
                var rect = new Rectangle(x1 - offset,
                    RenderContext.GetY(div.DivID, close, this, OcInfo),
                    offset * 2, longRealLine);

                var midUpColor = Color.Empty;
                var midDownColor = Color.Empty;
                // A body under two pixels tall counts as flat and is drawn as a single line, not a
                // rectangle.
                var hollow = rect.Height < 2;
                var midColor = this.MidUpColor;
                // MidUpColor is used for wicks unless its alpha is zero, in which case UpColor is
                // used. The body colour in this branch is always UpColor.
                midUpColor = midColor.A != 0 ? this.MidUpColor : this.UpColor;
                midDownColor = this.UpColor;

                switch (CandleStyle)
                {
                    // American style draws a high-low bar. A flat record gets one line from open's
                    // y to close's y across the bar. Otherwise it gets an open tick on the left
                    // and a close tick on the right, each XScalePixel / 4 long, so 2 pixels when
                    // XScalePixel is 8.
                    case CandleStyle.American:
                        {
                            g.DrawLine(RenderContext.GetPen(hollow ? midUpColor : midDownColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));

                            if (hollow)
                            {
                                g.DrawLine(RenderContext.GetPen(midUpColor), x1 - RenderContext.XScalePixel / 4,
                                    RenderContext.GetY(div.DivID, open, this, OcInfo), x1 + RenderContext.XScalePixel / 4,
                                    RenderContext.GetY(div.DivID, close, this, OcInfo));
                            }
                            else
                            {
                                g.DrawLine(RenderContext.GetPen(midDownColor), x1 - RenderContext.XScalePixel / 4,
                                    RenderContext.GetY(div.DivID, open, this, OcInfo), x1,
                                    RenderContext.GetY(div.DivID, open, this, OcInfo));
                                g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                                    RenderContext.GetY(div.DivID, close, this, OcInfo), x1 + RenderContext.XScalePixel / 4,
                                    RenderContext.GetY(div.DivID, close, this, OcInfo));
                            }

                            break;
                        }

                    case CandleStyle.Standard:
                    case CandleStyle.HollowStandard:
                        {
                            // Below 5 pixels per record there is no room for a body, so only the
                            // high-low line is drawn, plus a horizontal stroke when the body is
                            // one pixel or less.
                            if (RenderContext.XScalePixel < 5)
                            {
                                g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));

                                if (rect.Height <= 1)
                                {
                                    g.DrawLine(RenderContext.GetPen(midDownColor), new Point(rect.X, rect.Y), new Point(rect.X + rect.Width, rect.Y));
                                }
                            }
                            else
                            {
                                // Wicks run from high down to close and from open down to low,
                                // which are the top and bottom of an up body, so they do not cross
                                // it.
                                g.DrawLine(RenderContext.GetPen(midUpColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, close, this, OcInfo));
                                g.DrawLine(RenderContext.GetPen(midUpColor), x1,
                                RenderContext.GetY(div.DivID, open, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));

                                if (hollow)
                                {
                                    g.DrawLine(RenderContext.GetPen(midUpColor), rect.Left, rect.Top, rect.Right, rect.Top);
                                }
                                else
                                {
                                    // Only Standard fills up bodies. HollowStandard draws just the
                                    // outline, which leaves rising candles hollow.
                                    if (this.CandleStyle == CandleStyle.Standard)
                                    {
                                        g.FillRectangle(RenderContext.GetBrush(midDownColor), rect);
                                    }

                                    g.DrawRectangle(RenderContext.GetPen(midDownColor), rect);
                                }
                            }

                            break;
                        }
                }
            }
            else
            {
                // Here open is above close. A difference that EqualsZero accepts gives a 1-pixel
                // body. Otherwise the height is scaled by GetWorkSpaceY directly, the untruncated
                // form of maxY.
                longRealLine = CommonUtils.EqualsZero(close - open) ? 1
                    : (int)((open - close) / (div.GetMaxValue(ZOrder) - div.GetMinValue(ZOrder))
                    * RenderContext.GetWorkSpaceY(div.DivID, OcInfo));

                if (longRealLine < 1)
                {
                    longRealLine = 1;
                }

                // In a down candle open is the higher price, so the body starts at open's y.
                var rect = new Rectangle(x1 - offset,
                    RenderContext.GetY(div.DivID, open, this, OcInfo),
                    offset * 2, longRealLine);

                var midUpColor = Color.Empty;
                var midDownColor = Color.Empty;
                if (flagColor == Color.Empty)
                {
                    // Mirrors the up colours: wicks use MidDownColor unless it is fully
                    // transparent, and the body uses DownColor.
                    var midColor = this.MidDownColor;
                    midUpColor = midColor.A != 0 ? this.MidDownColor : this.DownColor;
                    midDownColor = this.DownColor;
                }
                else
                {
                    midUpColor = flagColor;
                    midDownColor = flagColor;
                }

                switch (CandleStyle)
                {
                    // The American down bar always draws both ticks. It has no flat case, because
                    // a flat record takes the up branch.
                    case CandleStyle.American:
                        {
                            g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));
                            g.DrawLine(RenderContext.GetPen(midDownColor), x1 - RenderContext.XScalePixel / 4,
                                RenderContext.GetY(div.DivID, open, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, open, this, OcInfo));
                            g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                                RenderContext.GetY(div.DivID, close, this, OcInfo), x1 + RenderContext.XScalePixel / 4,
                                RenderContext.GetY(div.DivID, close, this, OcInfo));
                            break;
                        }

                    case CandleStyle.Standard:
                    case CandleStyle.HollowStandard:
                        {
                            if (RenderContext.XScalePixel < 5)
                            {
                                g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));

                                if (rect.Height <= 1)
                                {
                                    g.DrawLine(RenderContext.GetPen(midDownColor), new Point(rect.X, rect.Y), new Point(rect.X + rect.Width, rect.Y));
                                }
                            }
                            else
                            {
                                // Wicks go from high to open and from close to low, around a down
                                // body.
                                g.DrawLine(RenderContext.GetPen(midUpColor), x1,
                                RenderContext.GetY(div.DivID, max, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, open, this, OcInfo));
                                g.DrawLine(RenderContext.GetPen(midUpColor), x1,
                                RenderContext.GetY(div.DivID, close, this, OcInfo), x1,
                                RenderContext.GetY(div.DivID, min, this, OcInfo));

                                // Down bodies are filled in both Standard and HollowStandard, so
                                // only rising candles can appear hollow.
                                g.FillRectangle(RenderContext.GetBrush(midDownColor), rect);
                                g.DrawRectangle(RenderContext.GetPen(midDownColor), rect);
                            }

                            break;
                        }
                }
            }

            // A selected shape shows 6x6 markers at the close on every xStep-th record. The test
            // uses the absolute index i, so markers stay with their records while scrolling.
            if (IsSelected)
            {
                // With 300 visible records xStep is 10. Below 2 it is set to 3, so 40 visible
                // records place a marker on every third index.
                var xStep = RenderContext.GetMaxVisibleRecord() / 30;

                if (xStep < 2)
                {
                    xStep = 3;
                }

                if (i % xStep == 0)
                {
                    // A marker is drawn only when the close lies between the title bottom and the
                    // top of the x scale. The square is centred on x1 but hangs below the close.
                    if (RenderContext.GetY(div.DivID, close, this, OcInfo) >= div.DisplayRectangle.Y + div.TitleHeight)
                    {
                        if (RenderContext.GetY(div.DivID, close, this, OcInfo) <= div.DisplayRectangle.Bottom - div.XScale.Height)
                        {
                            var r1 = new Rectangle(x1 - 3, RenderContext.GetY(div.DivID, close, this, OcInfo), 6, 6);
                            g.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), r1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 绘制样本K线图
    /// </summary>
    /// <param name="g"></param>
    /// <param name="div"></param>
    private void DrawSampleCandleShape(Graphics g, ChartDiv div)
    {
        /// 需要绘制纵坐标的高图
        var maxY = (int)RenderContext.GetWorkSpaceY(div.DivID, OcInfo);

        /// 这里需要过滤掉最小值或者最大值相等才会导致除数为0
        if (maxY <= 0)
        {
            // Same guard as DrawCandleShape: without work-space height no line can be scaled.
            return;
        }

        /// 在可视的坐标点进行循环处理
        var startIndex = 0;
        // Every resampled row is drawn, not only the visible range.
        var maxVisibleRecord = RenderContext.ResampleDataSource.RowCount - 1;
        for (var i = startIndex; i <= maxVisibleRecord; i++)
        {
            var row = RenderContext.ResampleDataSource.GetRow(i);

            // ResampleXList maps a resampled row to its source row index. That index gives the x
            // position and the row that holds the colour flag.
            var sourceIndex = RenderContext.ResampleXList[i];

            var sourceRow = RenderContext.DataSource!.Default!.GetRow(sourceIndex);

            // Prices come from the resampled row, while the flag colour comes from the source row.
            if (!row.ContainsKey(OpenField!) || row[OpenField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(HighField!) || row[HighField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(LowField!) || row[LowField!] == null)
            {
                continue;
            }

            if (!row.ContainsKey(CloseField!) || row[CloseField!] == null)
            {
                continue;
            }

            var x1 = RenderContext.GetX(sourceIndex);

            var open = CommonUtils.ConvertToDouble(row[OpenField!]);
            var max = CommonUtils.ConvertToDouble(row[HighField!]);
            var min = CommonUtils.ConvertToDouble(row[LowField!]);
            var close = CommonUtils.ConvertToDouble(row[CloseField!]);

            var flagColor = Color.Empty;

            if (sourceRow.ContainsKey(ColorFlag) && sourceRow[ColorFlag] != null)
            {
                // The ColorFlag cell holds an ARGB value, and it must be a boxed int for this cast
                // to succeed. When set, it replaces the up or down colour.
                flagColor = Color.FromArgb((int)sourceRow[ColorFlag]);
            }

            var longRealLine = 0;

            var offset = (int)RenderContext.XScalePixel - 1;

            offset = offset / 2 - 1;

            if (offset <= 0)
            {
                offset = 1;
            }

            // Each sampled record is drawn only as a vertical high-low line, in the flag colour
            // when present or else in UpColor or DownColor.
            if (open <= close)
            {
                longRealLine = CommonUtils.EqualsZero(close - open) ? 1
                : (int)((close - open) / (div.GetMaxValue(ZOrder) - div.GetMinValue(ZOrder)) * maxY);

                if (longRealLine < 1)
                {
                    longRealLine = 1;
                }

                var rect = new Rectangle(x1 - offset,
                    RenderContext.GetY(div.DivID, close, this, OcInfo),
                    offset * 2, longRealLine);

                var midUpColor = Color.Empty;
                var midDownColor = Color.Empty;
                if (flagColor == Color.Empty)
                {
                    midDownColor = this.UpColor;
                }
                else
                {
                    midUpColor = flagColor;
                    midDownColor = flagColor;
                }

                var inUpper = RenderContext.GetY(div.DivID, max, this, OcInfo);
                var inLower = RenderContext.GetY(div.DivID, min, this, OcInfo);

                // When high and low land on the same pixel row, the lower end is moved up one
                // pixel so the line has two distinct end points.
                if (longRealLine == 1 && inUpper == inLower)
                {
                    inLower--;
                }

                g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                inUpper, x1, inLower);
            }
            else
            {
                longRealLine = CommonUtils.EqualsZero(open - close) ? 1
                    : (int)((open - close) / (div.GetMaxValue(ZOrder) - div.GetMinValue(ZOrder))
                    * RenderContext.GetWorkSpaceY(div.DivID, OcInfo));

                if (longRealLine < 1)
                {
                    longRealLine = 1;
                }

                var rect = new Rectangle(x1 - offset,
                    RenderContext.GetY(div.DivID, open, this, OcInfo),
                    offset * 2, longRealLine);

                var midUpColor = Color.Empty;
                var midDownColor = Color.Empty;
                if (flagColor == Color.Empty)
                {
                    midDownColor = this.DownColor;
                }
                else
                {
                    midUpColor = flagColor;
                    midDownColor = flagColor;
                }
                var inUpper = RenderContext.GetY(div.DivID, max, this, OcInfo);
                var inLower = RenderContext.GetY(div.DivID, min, this, OcInfo);

                if (longRealLine == 1 && inUpper == inLower)
                {
                    inLower--;
                }

                g.DrawLine(RenderContext.GetPen(midDownColor), x1,
                    inUpper, x1, inLower);
            }

            if (IsSelected)
            {
                // Marker spacing is based on the resampled row count, with the same floor of 3
                // used in DrawCandleShape.
                var xStep = RenderContext.ResampleDataSource.RowCount / 30;

                if (xStep < 2)
                {
                    xStep = 3;
                }

                if (i % xStep == 0)
                {
                    if (RenderContext.GetY(div.DivID, close, this, OcInfo) >= div.DisplayRectangle.Y + div.TitleHeight)
                    {
                        if (RenderContext.GetY(div.DivID, close, this, OcInfo) <= div.DisplayRectangle.Bottom - div.XScale.Height)
                        {
                            var r1 = new Rectangle(x1 - 3, RenderContext.GetY(div.DivID, close, this, OcInfo), 6, 6);
                            g.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), r1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 绘制折线K线
    /// </summary>
    /// <param name="graphics2D"></param>
    /// <param name="div"></param>
    private void DrawLineShape(Graphics graphics2D, ChartDiv div)
    {
        // Builds the whole close-price line as one GraphicsPath and strokes it once, in DownColor,
        // after the loop.
        var startIndex = RenderContext.FirstVisibleRecord - 1;
        var maxVisibleRecord = RenderContext.LastVisibleRecord - 1;

        var rowBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;

        var color = DownColor;

        var colName = CloseField;

        using (var path = new GraphicsPath())
        {
            for (var i = startIndex; i <= maxVisibleRecord; i++)
            {

                var row = RenderContext.DataSource!.Default!.GetRow(i);

                // Rows without a close are skipped and add no point, so the next valued row
                // connects back to the last valued one.
                if (!row.ContainsKey(colName!) || row[colName!] == null)
                {
                    continue;
                }

                var pointFrom = new PointF();

                var pointTo = new PointF();

                var xFrom = RenderContext.GetX(i);

                if (row[colName!] != null && row[colName!].ToString() != "")
                {
                    var tt = CommonUtils.ConvertToDouble(row[colName!]);

                    if (RenderContext.DataSource.Default.RowCount == 1)
                    {
                        pointFrom = new PointF(xFrom - (int)(RenderContext.XScalePixel / 4), RenderContext.GetY(div.DivID, tt, this, OcInfo));

                        pointTo = new PointF(xFrom - (int)(RenderContext.XScalePixel / 4) + (int)(RenderContext.XScalePixel / 4) * 2 + 1,
                            RenderContext.GetY(div.DivID, tt, this, OcInfo));
                    }
                    else
                    {
                        ITBRow? preRow = null;

                        // Searches back only as far as the first visible row for the nearest
                        // non-empty close. The segment therefore starts at the left edge and never
                        // reaches into scrolled-off data.
                        for (var previous = i - 1; previous >= RenderContext.FirstVisibleRecord - 1; previous--)
                        {
                            var row1 = RenderContext.DataSource.Default.GetRow(previous);

                            if (row1[colName!] != null && row1[colName!].ToString() != "")
                            {
                                var x0 = RenderContext.GetX(previous);

                                var previousItem = CommonUtils.ConvertToDouble(row1[colName!]);

                                pointFrom = new PointF(x0, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));

                                // When empty rows lie between the two values, the line is drawn as
                                // a step. For example, closes of 5 at index 10, none at 11 and 7
                                // at 12 give a horizontal run at y(5) from x(10) to x(12), then a
                                // vertical run at x(12) from y(5) to y(7).
                                if (previous != i - 1)
                                {
                                    var x2 = RenderContext.GetX(i);

                                    pointTo = new PointF(x2, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));

                                    // A segment is added only if both ends fall between the title
                                    // bottom and the x-scale top, each with a one-pixel allowance.
                                    // Segments that leave that band are dropped, not clipped.
                                    if (pointFrom.Y <= rowBottom - div.XScale.Height + 1)
                                    {
                                        if (pointFrom.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1 && pointTo.Y < rowBottom - div.XScale.Height + 1)
                                        {
                                            if (pointTo.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1)
                                            {
                                                path.AddLine(pointFrom, pointTo);
                                            }
                                        }
                                    }

                                    pointFrom = new PointF(x2, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));
                                }

                                preRow = row1;
                                break;
                            }
                        }

                        pointTo = new PointF(xFrom, RenderContext.GetY(div.DivID, tt, this, OcInfo));

                        //上一个非空节点存在于可见区域
                        if (preRow != null && pointFrom.Y <= rowBottom - div.XScale.Height + 1)
                        {
                            if (pointFrom.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1 && pointTo.Y < rowBottom - div.XScale.Height + 1)
                            {
                                if (pointTo.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1)
                                {
                                    path.AddLine(pointFrom, pointTo);
                                }
                            }
                        }
                    }

                    // Markers here are centred on the point, and xStep has a floor of 1, so with
                    // under 30 visible records every record gets a marker.
                    if (IsSelected)
                    {
                        var xStep = RenderContext.GetMaxVisibleRecord() / 30;

                        if (xStep < 1)
                        {
                            xStep = 1;
                        }

                        if (i % xStep == 0)
                        {
                            if (RenderContext.GetY(div.DivID, tt, this, OcInfo) >= div.DisplayRectangle.Y + div.TitleHeight)
                            {
                                if (RenderContext.GetY(div.DivID, tt, this, OcInfo) <= div.DisplayRectangle.Bottom - div.XScale.Height)
                                {
                                    var r1 = new RectangleF(xFrom - 3, RenderContext.GetY(div.DivID, tt, this, OcInfo) - 3, 6, 6);
                                    if (r1.Y < rowBottom - div.XScale.Height)
                                    {
                                        graphics2D.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), r1);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // All segments go into one open figure, and GraphicsPath joins each new line's start
            // to the previous line's end. The path therefore comes out as one continuous stroke in
            // a single DrawPath call.
            graphics2D.DrawPath(RenderContext.GetPen(color), path);
        }
    }

    /// <summary>
    /// 绘制Sample折线K线
    /// </summary>
    /// <param name="graphics2D"></param>
    /// <param name="div"></param>
    private void DrawSampleLineShape(Graphics graphics2D, ChartDiv div)
    {
        // A resampled source with exactly one row has no segment to draw, so the method stops
        // before building a path.
        if (RenderContext.ResampleDataSource.RowCount == 1)
        {
            return;
        }

        var startIndex = 0;
        var maxVisibleRecord = RenderContext.ResampleDataSource.RowCount - 1;

        var rowBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;

        var color = DownColor;

        var colName = CloseField;
        using (var path = new GraphicsPath())
        {
            for (var i = startIndex; i <= maxVisibleRecord; i++)
            {
                // TryGetRow filters out rows that lack a value in the close column, so these add
                // no point.
                if (!RenderContext.ResampleDataSource.TryGetRow(colName!, i, out ITBRow? row))
                {
                    continue;
                }

                // x is taken from the source index so that resampled points sit where their source
                // records are drawn.
                var srouceIndex = RenderContext.ResampleXList[i];

                var xFrom = RenderContext.GetX(srouceIndex);

                var tt = CommonUtils.ConvertToDouble(row[colName!]);

                var pointFrom = new PointF();

                var pointTo = new PointF();

                ITBRow? preRow = null;

                // Looks back through the resampled rows for the nearest row with a close. x0 uses
                // that row's position and x2 the current row's.
                for (var previous = i - 1; previous >= startIndex; previous--)
                {
                    var row1 = RenderContext.ResampleDataSource.GetRow(previous);
                    if (row1[colName!] != null && row1[colName!].ToString() != "")
                    {
                        var x0 = RenderContext.GetX(RenderContext.ResampleXList[previous]);

                        var previousItem = CommonUtils.ConvertToDouble(row1[colName!]);

                        pointFrom = new PointF(x0, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));

                        // Same gap rule as DrawLineShape: when empty rows lie between two valued
                        // rows, a horizontal run at the earlier close comes before the vertical
                        // move to the current close.
                        if (previous != i - 1)
                        {
                            var x2 = RenderContext.GetX(RenderContext.ResampleXList[i]);

                            pointTo = new PointF(x2, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));

                            if (pointFrom.Y <= rowBottom - div.XScale.Height + 1)
                            {
                                if (pointFrom.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1 && pointTo.Y < rowBottom - div.XScale.Height + 1)
                                {
                                    if (pointTo.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1)
                                    {
                                        path.AddLine(pointFrom, pointTo);
                                    }
                                }
                            }

                            pointFrom = new PointF(x2, RenderContext.GetY(div.DivID, previousItem, this, OcInfo));
                        }

                        preRow = row1;
                        break;
                    }
                }

                pointTo = new PointF(xFrom, RenderContext.GetY(div.DivID, tt, this, OcInfo));

                //上一个非空节点存在于可见区域
                if (preRow != null && pointFrom.Y <= rowBottom - div.XScale.Height + 1)
                {
                    if (pointFrom.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1 && pointTo.Y < rowBottom - div.XScale.Height + 1)
                    {
                        if (pointTo.Y >= div.DisplayRectangle.Y + div.TitleHeight - 1)
                        {
                            path.AddLine(pointFrom, pointTo);
                        }
                    }
                }

                if (IsSelected)
                {
                    // Marker spacing follows the resampled row count, at least every row, and
                    // markers are centred on the point.
                    var xStep = RenderContext.ResampleDataSource.RowCount / 30;

                    if (xStep < 1)
                    {
                        xStep = 1;
                    }

                    if (i % xStep == 0)
                    {
                        if (RenderContext.GetY(div.DivID, tt, this, OcInfo) >= div.DisplayRectangle.Y + div.TitleHeight)
                        {
                            if (RenderContext.GetY(div.DivID, tt, this, OcInfo) <= div.DisplayRectangle.Bottom - div.XScale.Height)
                            {
                                var r1 = new RectangleF(xFrom - 3, RenderContext.GetY(div.DivID, tt, this, OcInfo) - 3, 6, 6);
                                if (r1.Y < rowBottom - div.XScale.Height)
                                {
                                    graphics2D.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), r1);
                                }
                            }
                        }
                    }
                }
            }

            graphics2D.DrawPath(RenderContext.GetPen(color), path);
        }
    }

    /// <summary>
    /// Calls the base cleanup first, then stops quietly when no default data source exists.
    /// </summary>
    public override void ClearData(bool isRemoveColumn = false)
    {
        base.ClearData(isRemoveColumn);

        if (RenderContext?.DataSource?.Default == null)
        {
            return;
        }

        // With isRemoveColumn true, the five columns this shape uses are removed from the table
        // and nothing is cleared. ColorFlag's name is built from CommonUtils.GetGuid() when the
        // shape is created.
        if (isRemoveColumn)
        {
            RenderContext.DataSource.Default.RemoveColumn(HighField!);

            RenderContext.DataSource.Default.RemoveColumn(OpenField!);

            RenderContext.DataSource.Default.RemoveColumn(LowField!);

            RenderContext.DataSource.Default.RemoveColumn(CloseField!);

            RenderContext.DataSource.Default.RemoveColumn(ColorFlag!);

            return;
        }

        // Otherwise the columns stay in place and only their values are emptied, so the same field
        // names can be filled again.
        RenderContext.DataSource.Default.ClearColumnData(HighField!);

        RenderContext.DataSource.Default.ClearColumnData(OpenField!);

        RenderContext.DataSource.Default.ClearColumnData(LowField!);

        RenderContext.DataSource.Default.ClearColumnData(CloseField!);

        RenderContext.DataSource.Default.ClearColumnData(ColorFlag!);
    }
}
