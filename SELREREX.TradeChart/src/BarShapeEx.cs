/*
 * Draws a per-record group of side-by-side bars, or vertical segments, in a chart division, tests
 * whether a mouse Y selects the shape, and tracks which bar in the group is under the mouse. Each
 * data row holds a BarSeries under ShapeID, and value j is styled by ShapeInfoSet[j]. DrawShape
 * walks the visible records and asks GetBarRect for each value's rectangle and its baseline and
 * value endpoints. OnMouseMove calls GetBarRect with a hit point and stores the matching position
 * in RenderContext.SeriesIndex, which DrawShape reads to outline that bar. A row column keyed by
 * ColorFlag can override the up/down colours, and ClearData removes or empties that column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 柱形
    /// </summary>
    public class BarShapeEx : BaseShape
    {
        #region 属性
        /// <summary>
        /// 交替颜色显示一个柱形区域
        /// </summary>
        public bool ShowAlternateColor { get; set; }

        /// <summary>
        /// 交替颜色
        /// </summary>
        public Color AlernateColor { get; set; } = Color.FromArgb(128, 128, 128);

        /// <summary>
        /// 交替颜色宽度区域 
        /// </summary>
        public int AlternateWidth { get; set; } = 50;

        /// <summary>
        /// Row column key for per-record colour overrides; DrawShape reads it as an ARGB int, where
        /// 0 means no override, and ClearData removes or empties it.
        /// </summary>
        private string colorFlag = "CandleShape.UpDownFlag." + CommonUtils.GetGuid();

        private Color upColor = SELREREX.TradeChart.GdiHelper.Red;

        private Color downColor = Color.FromArgb(125, 206, 235);

        /// <summary>
        /// Chooses in DrawShape between filled rectangles (Bar) and one vertical segment per value
        /// (Line).
        /// </summary>
        private BarStyle barStyle = BarStyle.Bar;

        /// <summary>
        /// Pen width for the Line style, capped at XScalePixel when drawn, and also the width of
        /// the zero line.
        /// </summary>
        private int lineWidth = 1;

        /// <summary>
        /// Dash pattern passed to GetPen for the zero line; null by default.
        /// </summary>
        private float[] zeroLineStyle = null;

        public string ColorFlag
        {
            get { return colorFlag; }
            set { colorFlag = value; }
        }

        public Color UpColor
        {
            get { return upColor; }
            set { upColor = value; }
        }

        public Color DownColor
        {
            get { return downColor; }
            set { downColor = value; }
        }

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        /// <summary>
        /// 零线样式(如：实现1， 虚线2)
        /// </summary>
        public float[] ZeroLineStyle
        {
            get { return zeroLineStyle; }
            set { zeroLineStyle = value; }
        }
        public BarStyle BarStyle
        {
            get { return barStyle; }
            set { barStyle = value; }
        }

        #endregion

        /// <summary>
        /// One entry per series position: DrawShape returns at once when this is null and draws at
        /// most Count values of each row.
        /// </summary>
        public BarShapeInfoSet ShapeInfoSet
        {
            get;
            set;
        }

        public BarShapeEx()
        { ShapeType = ShapeType.BarEx; }

        ~BarShapeEx()
        {
        }

        #region override
        /// <summary>
        /// Two paths: when XScalePixel is at most 1, several records share a pixel, so the min and
        /// max are taken over a window of records around curIndex; otherwise only the curIndex row
        /// is used. Either way the span is widened to include 0, turned into pixel Ys, and the
        /// shape is selected when mpY lies between them and both ends are inside the display
        /// rectangle. IsSelected is only set here, never cleared, and its value is returned.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            if (CommonUtils.LessOrEquals(RenderContext.XScalePixel, 1))
            {
                // Records per pixel, e.g. 2000 visible records over 800 px gives 2, so indices
                // curIndex-2..curIndex+2 are scanned; when Width exceeds the record count this is
                // 0 and only curIndex is read. Visible record numbers are 1-based, hence the -1 in
                // the clamps.
                int step = RenderContext.GetMaxVisibleRecord() / RenderContext.Width;
                double minVal = double.MaxValue;
                double maxVal = double.MinValue;
                int indexStart = curIndex - step;
                if (indexStart < RenderContext.FirstVisibleRecord - 1)
                { indexStart = RenderContext.FirstVisibleRecord - 1; }
                int indexEnd = curIndex + step;
                if (indexEnd > RenderContext.LastVisibleRecord - 1)
                { indexEnd = RenderContext.LastVisibleRecord - 1; }

                for (int i = indexStart; i <= indexEnd; i++)
                {
                    var row = RenderContext.DataSource.Default.GetRow(i);

                    BarSeries series = row[ShapeID] as BarSeries;
                    if (series == null) continue;       //就忽略当前无数据的

                    foreach (double val in series.BarValue)
                    {
                        if (minVal > val) minVal = val;
                        if (maxVal < val) maxVal = val;
                    }
                }

                // Bars grow from zero, so the lower end of the span is never above 0.
                if (minVal > 0) minVal = 0;

                int topValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, maxVal, this, null));
                int bottomValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, minVal, this, null));
                // Screen Y grows downward, so topValue is the smaller pixel and must not lie above
                // the division, and bottomValue must not lie below it.
                if (topValue >= chartDiv.DisplayRectangle.Y && bottomValue <= (chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height))
                {
                    if (mpY >= topValue && mpY <= bottomValue)
                    {
                        IsSelected = true;
                        SelectOrder = CommonUtils.SerialNumber;
                    }
                }
            }
            else
            {
                ITBRow row;
                if (!RenderContext.DataSource.TryGetRow(ShapeID, curIndex, out row)) return false;
                BarSeries series = row[ShapeID] as BarSeries;
                if (series == null || series.BarValue.Length == 0) return false;
                // Top of the span is the larger of 0 and the highest value; the bottom is the
                // smaller of 0 and the lowest value.
                Double val = Math.Max(0, series.BarValue.Max());

                int topValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, val, this, null));
                int botValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, Math.Min(0, series.BarValue.Min()), this, null));
                // If the value-to-pixel mapping puts top below bottom, the bounds are recomputed
                // from 0 and val so the range test below still has a lower and an upper pixel.
                if (topValue > botValue)
                {
                    topValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, 0, this, null));
                    botValue = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, val, this, null));
                }
                if (topValue >= chartDiv.DisplayRectangle.Y && botValue <= (chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height))
                {
                    if (mpY >= topValue && mpY <= botValue)
                    {
                        IsSelected = true;
                        SelectOrder = CommonUtils.SerialNumber;
                    }
                }
            }
            return IsSelected;
        }

        /// <summary>
        /// Clips to the division, computes the baseline value, then draws each visible value with
        /// GetBarRect's geometry in a colour from the row override or the series' up/down colours.
        /// The zero line, hover outline and selection markers are drawn in the same loop, and the
        /// separators after it. Rows missing data or without a BarSeries are skipped.
        /// </summary>
        public override void DrawShape(Graphics g, ChartDiv div)
        {
            if (ShapeInfoSet == null) return;

            // FirstVisibleRecord and LastVisibleRecord are 1-based; these are row indexes and are
            // both drawn (inclusive loop).
            int fRecord = RenderContext.FirstVisibleRecord - 1;
            int lRecord = RenderContext.LastVisibleRecord - 1;

            RectangleF rect;
            PointF pointStart = PointF.Empty;
            PointF pointEnd = PointF.Empty;
            // Saved so the caller's clip can be restored after drawing with the division clip.
            Region clip = g.Clip;
            Rectangle clipRect = RenderContext.GetDivClipRect(div);

            double zeroLineVal = 0;
            // Stays true until a row with more than one value is seen, which suppresses the
            // separators.
            bool isOnlyOne = true;

            var style = RenderContext.LineTextStyles[ELineTextField.vline];


            // Draws a dash-dot separator at the right edge of each record slot except the last,
            // only when ShowAlternateColor is on and the slot is wider than AlternateWidth; e.g.
            // x=300 and XScalePixel=60 put it at x1=330.
            void DrawAlternateColor()
            {
                // 只有一根K线不需要重画
                if (isOnlyOne) return;

                for (int i = fRecord; i < lRecord; i++)
                {
                    int x = RenderContext.GetX(i);
                    if (ShowAlternateColor && RenderContext.XScalePixel > AlternateWidth)
                    {
                        int x1 = x + (int)RenderContext.XScalePixel / 2;
                        int top = div.DisplayRectangle.Y + div.TitleHeight;
                        Pen p = RenderContext.GetPen(AlernateColor, 1, System.Drawing.Drawing2D.DashStyle.DashDot, null);
                        g.DrawLine(p, x1, top, x1, top + (int)RenderContext.GetWorkSpaceY(div.DivID, null) + 1);
                    }
                }
            }

            // Baseline value: with HasZeroLine it is min(0, division max), so a range of -5..20
            // gives 0 and -20..-5 gives -5; without it bars grow from the division minimum.
            zeroLineVal = HasZeroLine ? Math.Min(0, div.GetMaxValue(ZOrder)) : div.GetMinValue(ZOrder);
            Region r = new Region(clipRect);
            g.Clip = r;
            for (int i = fRecord; i <= lRecord; i++)
            {
                ITBRow row;
                if (!RenderContext.DataSource.TryGetRow(ShapeID, i, out row)) continue;
                BarSeries bar = row[ShapeID] as BarSeries;
                if (bar == null) continue;
                if (bar.BarValue.Length > 1 && isOnlyOne)
                {
                    isOnlyOne = false;
                }
                // Both bounds apply, so values beyond the ShapeInfoSet entries are not drawn.
                for (int j = 0; j < bar.BarValue.Length && j < ShapeInfoSet.Count; j++)
                {
                    var barRect = GetBarRect(div, zeroLineVal, i, j);
                    rect = barRect.Item1;
                    pointStart = barRect.Item2;
                    pointEnd = barRect.Item3;
                    var info = ShapeInfoSet[j];
                    if (!info.IsVisble) continue;

                    double val = bar.BarValue[j];
                    // Only used to nudge tiny bars away from the baseline in the Bar case.
                    bool isDown = val < zeroLineVal;

                    int zeroLineDown = RenderContext.GetY(div.DivID, zeroLineVal, this, OcInfo);
                    int barEndMouseY = RenderContext.GetY(div.DivID, val, this, OcInfo);

                    Color customColor = Color.Empty;
                    // The override column holds an ARGB int; a missing, null or 0 entry falls back
                    // to the series colours.
                    if (row.ContainsKey(ColorFlag) && row[ColorFlag] != null)
                    {
                        int colorArgb = (int)row[ColorFlag];
                        if (colorArgb != 0)
                        {
                            customColor = Color.FromArgb(colorArgb);
                        }
                    }
                    Color curColor = Color.Empty;
                    if (customColor != Color.Empty)
                    {
                        curColor = customColor;
                    }
                    else
                    {
                        // Direction is judged in pixels: an end at or above the baseline pixel
                        // (smaller or equal Y) takes the up colour.
                        if (pointStart.Y >= pointEnd.Y)
                            curColor = info.UpColor;
                        else
                            curColor = info.DownColor;
                    }

                    switch (BarStyle)
                    {
                        // The pen is never wider than one record slot, and both endpoints are
                        // clamped to the division's display rectangle before drawing.
                        case BarStyle.Line:
                            //限制过大时的宽度为K线图中k线显示的宽度
                            {
                                int lineWidth = LineWidth;
                                if (lineWidth > RenderContext.XScalePixel)
                                {
                                    lineWidth = (int)RenderContext.XScalePixel;
                                }

                                if (pointStart.Y <= div.DisplayRectangle.Y)
                                    pointStart.Y = div.DisplayRectangle.Y;
                                if (pointStart.Y >= div.DisplayRectangle.Bottom)
                                    pointStart.Y = div.DisplayRectangle.Bottom;

                                if (pointEnd.Y <= div.DisplayRectangle.Y)
                                    pointEnd.Y = div.DisplayRectangle.Y;
                                if (pointEnd.Y >= div.DisplayRectangle.Bottom)
                                    pointEnd.Y = div.DisplayRectangle.Bottom;

                                g.DrawLine(RenderContext.GetPen(curColor, lineWidth, System.Drawing.Drawing2D.DashStyle.Solid, null), pointStart, pointEnd);
                            }
                            break;
                        // A bar 1 px high or less becomes 2 px and moves 1 px away from the
                        // baseline (down for values below it, up otherwise), so zero and tiny
                        // values stay visible.
                        case BarStyle.Bar:

                            // 限制过小的高度，给它一个高度为1
                            if (rect.Height <= 1)
                            {
                                rect.Height = 2;
                                rect.Y = rect.Y + (isDown ? 1 : -1);
                            }

                            g.FillRectangle(RenderContext.GetBrush(curColor), rect);
                            // The hovered record and the SeriesIndex set by OnMouseMove get a 2 px
                            // outline in the colour returned by RevertColor.
                            if (RenderContext.GetMouseOverIndex() == i && RenderContext.SeriesIndex == j)
                            {
                                g.DrawRectangle(RenderContext.GetPen(CommonUtils.RevertColor(curColor), 2, System.Drawing.Drawing2D.DashStyle.Solid, null), Rectangle.Round(rect));
                            }
                            break;
                    }


                    // When the division's range goes below 0, a full-width line is drawn at the
                    // baseline pixel; it sits inside the value loop, so it is drawn once per drawn
                    // value.
                    if (div.MinValue[ZOrder] < 0)
                        g.DrawLine(RenderContext.GetPen(style.LineColor, LineWidth, System.Drawing.Drawing2D.DashStyle.Solid, ZeroLineStyle), RenderContext.ChartLeftAreaWidth + 1, zeroLineDown, RenderContext.Width - RenderContext.ChartRightAreaWidth, zeroLineDown);

                    if (info.IsSelected)
                    {
                        // Markers go on every step-th record: e.g. 300 visible records give step
                        // 10; fewer than 60 give the minimum of 2. A 6x6 square is filled only
                        // when the bar end lies between the title and the x scale.
                        int step = RenderContext.GetMaxVisibleRecord() / 30;
                        if (step < 2)
                        {
                            step = 2;
                        }
                        if (i % step == 0)
                        {
                            if (barEndMouseY >= div.DisplayRectangle.Y + div.TitleHeight && barEndMouseY <= div.DisplayRectangle.Bottom - div.XScale.Height)
                                g.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), new RectangleF(RenderContext.GetX(i) - 3, barEndMouseY - 3, 6, 6));
                        }
                    }
                }
            }

            // Drawn after the bars so the separators lie on top of them.
            DrawAlternateColor();


            // Restores the saved clip before the region created for this call is disposed.
            g.Clip = clip;

            r.Dispose();
            r = null;
        }

        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            DrawShape(g, div);
        }

        #endregion
        #region override
        /// <summary>
        /// After the base clear, the override colour column is removed when isRemoveColumn is set
        /// and otherwise only emptied; nothing is done without a default data source.
        /// </summary>
        public override void ClearData(bool isRemoveColumn = false)
        {
            base.ClearData(isRemoveColumn);

            if (RenderContext.DataSource == null || RenderContext.DataSource.Default == null) return;

            if (isRemoveColumn)
            {
                RenderContext.DataSource.Default.RemoveColumn(ColorFlag);
            }
            else
            {
                RenderContext.DataSource.Default.ClearColumnData(ColorFlag);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Reset first so that leaving every bar leaves no outline.
            RenderContext.SeriesIndex = -1;
            int index = RenderContext.GetMouseOverIndex();

            ITBRow row;
            if (!RenderContext.DataSource.TryGetRow(ShapeID, index, out row)) return;

            BarSeries bar = row[ShapeID] as BarSeries;
            if (bar == null) return;

            ChartDiv div = RenderContext.GetDivByShapeID(ShapeID);
            double zeroLineVal = HasZeroLine ? Math.Min(0, div.GetMaxValue(ZOrder)) : div.GetMinValue(ZOrder);

            // The first value whose rectangle holds the mouse wins; Invalidate then redraws so
            // DrawShape outlines it.
            for (int i = 0; i < bar.BarValue.Length; i++)
            {
                var barRect = GetBarRect(div, zeroLineVal, index, i, e.Location);
                if (barRect.Item4 != -1)
                {
                    RenderContext.SeriesIndex = barRect.Item4;
                    break;
                }
            }

            RenderContext.Invalidate();
        }


        /// <summary>
        /// Returns the bar rectangle, the baseline point, the value-end point (both at the record's
        /// centre X) and, when hitPt is given and falls in the bar's column, seriesIndex; otherwise
        /// -1. The group's half-width bW is the larger of XScalePixel/2-10 and int(XScalePixel/3).
        /// Each bar is 2*bW/count-2 (at least 1) plus 1 wide and placed left to right from x-bW.
        /// E.g. XScalePixel=60 gives bW=20; three values give 11.33+1=12.33, so bars start at x-20,
        /// x-7.67 and x+4.67.
        /// </summary>
        Tuple<RectangleF, PointF, PointF, int> GetBarRect(ChartDiv div, double zeroLineVal, int index, int seriesIndex, Point? hitPt = null)
        {
            RectangleF rect = new RectangleF();
            PointF pointStart = new PointF(0, 0);
            Point pointEnd = new Point(0, 0);

            int gapWidth = 2;

            const float stylePixelWhenNarrow = 10;
            int barCount = 0;
            float seriesCapacity = 0;
            float barWidthOffset = 0;
            int indexOfSeries = -1;

            int x = RenderContext.GetX(index);

            ITBRow row = RenderContext.DataSource.Default.GetRow(index);

            BarSeries bar = row[ShapeID] as BarSeries;
            // A row without a BarSeries yields an empty rectangle and -1.
            if (bar == null)
                return new Tuple<RectangleF, PointF, PointF, int>(rect, pointStart, pointEnd, indexOfSeries);

            // An empty array counts as one bar so the width division never divides by zero.
            barCount = bar.BarValue.Length == 0 ? 1 : bar.BarValue.Length;

            // 窄图时把画笔设置得粗一点
            float bW = Math.Max(RenderContext.XScalePixel / 2 - stylePixelWhenNarrow, (int)(RenderContext.XScalePixel / 3));
            seriesCapacity = bW * 2 / barCount - gapWidth;

            if (seriesCapacity <= 1)
            {
                const int minWidth = 1;
                seriesCapacity = minWidth;
            }

            barWidthOffset = seriesCapacity + 1;

            double val = bar.BarValue[seriesIndex];
            bool isDown = val < zeroLineVal;

            int zeroLineDown = RenderContext.GetY(div.DivID, zeroLineVal, this, OcInfo);
            int barEndMouseY = RenderContext.GetY(div.DivID, val, this, OcInfo);

            pointStart.X = x;
            pointStart.Y = zeroLineDown;
            pointEnd.X = x;
            pointEnd.Y = barEndMouseY;


            // The rectangle always spans from the higher pixel to the lower one, so its height is
            // positive for values on either side of the baseline.
            if (isDown)
            {
                rect = new RectangleF(x - bW + barWidthOffset * seriesIndex, zeroLineDown, barWidthOffset, barEndMouseY - zeroLineDown);
            }
            else
            {
                rect = new RectangleF(x - bW + barWidthOffset * seriesIndex, barEndMouseY, barWidthOffset, zeroLineDown - barEndMouseY);
            }

            // X must fall inside the bar's horizontal span, but Y may be anywhere in the
            // division's workspace, so pointing above or below a short bar still hits it.
            if (hitPt != null)
            {
                int top = RenderContext.GetBaseY(div, null);
                int bottom = top + (int)RenderContext.GetWorkSpaceY(div.DivID, null) + 1;

                if (hitPt.Value.X >= rect.Left && hitPt.Value.X <= rect.Right)
                {
                    if (hitPt.Value.Y >= top && hitPt.Value.Y <= bottom)
                    {
                        indexOfSeries = seriesIndex;
                    }
                }
            }

            return new Tuple<RectangleF, PointF, PointF, int>(rect, pointStart, pointEnd, indexOfSeries);
        }
        #endregion
    }

    /// <summary>
    /// Row payload stored under ShapeID: one value per series position.
    /// </summary>
    public class BarSeries
    {
        public double[] BarValue { get; set; }
    }

    /// <summary>
    /// Display settings for one series position; DrawShape reads its colours, IsVisble and
    /// IsSelected.
    /// </summary>
    public class BarShapeInfo
    {
        public string SeriesID { get; set; }

        public string Title { get; set; }

        public LegendItem Legend { get; set; } = new LegendItem();

        private Color upColor = SELREREX.TradeChart.GdiHelper.Red;
        public Color UpColor
        {
            get { return upColor; }
            set { upColor = value; }
        }

        private Color downColor = Color.FromArgb(125, 206, 235);
        public Color DownColor
        {
            get { return downColor; }
            set { downColor = value; }
        }

        private bool isVisible = true;
        public bool IsVisble
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        private bool isSelected = false;

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }
    }
    /// <summary>
    /// Indexed by the series position j used in DrawShape.
    /// </summary>
    public class BarShapeInfoSet : List<BarShapeInfo>
    {
    }
    public class BaseScale
    {
        /// <summary>
        /// Defaults to a year-month-day date pattern.
        /// </summary>
        private string format = "yyyy-MM-dd";

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public string ScaleTitle { get; set; }
    }
}
