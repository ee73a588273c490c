/*
 * Draws one indicator series from the chart's data rows as a connected line, or as bars, points or
 * crosses, and hit-tests the cursor against it for selection. DrawShape and DrawSampleShape walk
 * the visible or resampled rows. In line mode each value is linked to an earlier non-empty value
 * found by a backward search, and in series mode IsContinuePre decides whether that search may
 * cross an empty row. The other types go through PaintTypeLine, with DrawBar and DrawZeroLine for
 * bars. Rows can carry per-row colour, locator and bar-style values in the columns named by
 * ColorFlag, LocatorField and LineStyleField, which ClearData clears or removes. PaintTypeLine
 * writes startVal and may change LineStyle, so DrawZeroLine and later rows see what it left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using SELREREX.TradeChart.Common;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
namespace SELREREX.TradeChart
{
    /// <summary>
    /// 折线图形层
    /// </summary>
    public class LineShape : BaseShape
    {
        /// <summary>
        /// Written on every PaintTypeLine call: first the minimum of the axis chosen by ZOrder,
        /// then 0 for bars when HasZeroLine is set. DrawZeroLine reads whatever the last painted
        /// row left here, so it must run after the PaintTypeLine loop.
        /// </summary>
        private double startVal; //线的起始值（专为bar图设置）

        /// <summary>
        /// 线的宽度
        /// </summary>
        public int LineWidth { get; set; } = 1;

        /// <summary>
        /// 颜色标识(与线样式配合使用，记录线的颜色，方块图的边界颜色据此)
        /// </summary>
        public string ColorFlag { get; set; } = $"Line.UpDownFlag.{CommonUtils.GetGuid()}";

        /// <summary>
        /// 定位线值
        /// </summary>
        public string LocatorField { get; set; } = $"Line.Locator.{CommonUtils.GetGuid()}";

        /// <summary>
        /// 线样式(填充、反填充等)
        /// </summary>
        public string LineStyleField { get; set; } = $"Line.Style.{CommonUtils.GetGuid()}";
        /// <summary>
        /// 线显示种类(系列、独立)
        /// </summary>
        public ELineDisplay LineDisplay { get; set; } = ELineDisplay.Series; 
        public LineShape()
        {
            ShapeType = ShapeType.Line;
        }
        ~LineShape()
        {
        }
        /// <summary>
        /// 画零线
        /// </summary>
        public bool IsDrawZero { get; set; }
        /// <summary>
        /// 线的样式
        /// </summary>
        public ELineStyle LineStyle { get; set; }
        /// <summary>
        /// 线型
        /// </summary>
        public LineType LineType { get; set; }
        /// <summary>
        /// 线的显示颜色
        /// </summary>
        public Color LineColor { get; set; }
        /// <summary>
        /// 是否带定位
        /// </summary>
        public bool HasLocator { get; set; }

        /// <summary>
        /// Builds a narrow hit rectangle around the segment between the cursor's record and its
        /// neighbour on the cursor's side, or around the bar from the value down to the div
        /// minimum. It marks the shape selected when the crosshair lies inside that rectangle. It
        /// only ever sets IsSelected to true, so an earlier selection is returned unchanged.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            // The first branch handles dense views, where a record is at most about one pixel
            // wide. Here the neighbour is taken several records away, and the hit width is a fixed
            // 6 pixels instead of one record slot.
            if (CommonUtils.LessOrEquals(RenderContext.XScalePixel, 1.0, -6))
            {
                // This is the number of records per pixel, found by integer division. For example,
                // 2000 visible records over a width of 500 give 4, so the neighbours checked are
                // the rows 4 records before and 4 records after curIndex.
                int recordReach = RenderContext.GetMaxVisibleRecord() / RenderContext.Width;
                int prevIndex = curIndex - recordReach;
                int nextIndex = curIndex + recordReach;
                // The previous index is clamped only at the first visible row and the next index
                // only at the last one, both written as record number minus one.
                if (prevIndex < RenderContext.FirstVisibleRecord - 1)
                {
                    prevIndex = RenderContext.FirstVisibleRecord - 1;
                }
                if (nextIndex > RenderContext.LastVisibleRecord - 1)
                    nextIndex = RenderContext.LastVisibleRecord - 1;
                Point crossHairPoint = RenderContext.GetCrossHairPoint();
                string shapeID = ShapeID;
                ITBRow row;
                if (!RenderContext.DataSource.TryGetRow(shapeID, curIndex, out row)) return false;
                string val = row[shapeID].ToString();
                double value = CommonUtils.ConvertToDouble(val);
                float x1 = RenderContext.GetX(curIndex);
                int pointY = RenderContext.GetY(chartDiv.DivID, value, this, null);

                int neighbourY = pointY;
                float x2 = x1;
                float hitWidth = 6f;
                // When the cursor is at or right of the point, the rectangle starts at x1 and uses
                // the next row. Otherwise it starts 3 pixels to the left and uses the previous
                // row.
                if ((double)crossHairPoint.X >= (double)x1)
                {
                    // string.Format renders a null cell as an empty string, so both null and empty
                    // neighbours are skipped. In that case neighbourY keeps pointY and the
                    // rectangle reduces to the minimum 6-pixel height.
                    if (string.Format("{0}", RenderContext.DataSource.Default.GetRow(nextIndex)[ShapeID]) != "")
                    {
                        string shapeID2 = ShapeID;
                        ITBRow row2 = RenderContext.DataSource.Default.GetRow(nextIndex);
                        string val2 = row2[shapeID2].ToString();
                        double nextValue = CommonUtils.ConvertToDouble(val2);
                        neighbourY = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, nextValue, this, null));
                    }
                }
                else
                {
                    x2 = x1 - hitWidth / 2f;
                    if (string.Format("{0}", RenderContext.DataSource.Default.GetRow(prevIndex)[ShapeID]) != "")
                    {
                        string shapeID3 = ShapeID;
                        ITBRow row3 = RenderContext.DataSource.Default.GetRow(prevIndex);
                        string val3 = row3[shapeID3].ToString();
                        double prevValue = CommonUtils.ConvertToDouble(val3);
                        neighbourY = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, prevValue, this, null));
                    }
                }
                RectangleF rect1 = new RectangleF();
                // Bars are hit anywhere between the value and the Y of the div's minimum value,
                // truncated to an integer. Clicks on the filled body then count, not only clicks
                // near the top.
                if (this.LineType == LineType.Bar)
                {
                    //pointY是纵坐标的位置，黑色区域的点击不会被选中，这里改成脉柱底部
                    double startVal = (int)chartDiv.GetMinValue(0);
                    float y = (float)RenderContext.GetY(chartDiv.DivID, startVal, this, null);

                    rect1 = new RectangleF(x2, pointY, hitWidth, y - pointY);
                }
                else if (neighbourY >= pointY)
                    rect1 = new RectangleF(x2, (float)pointY - hitWidth / 2f, hitWidth, (float)(neighbourY - pointY < (double)hitWidth ? (double)hitWidth : (double)(neighbourY - pointY) + (double)hitWidth));
                else
                    rect1 = new RectangleF(x2, (float)neighbourY - hitWidth / 2f, hitWidth, (float)(pointY - neighbourY < (double)hitWidth ? (double)hitWidth : (double)(pointY - neighbourY) + (double)hitWidth));
                // The crosshair point, not mpY, decides the hit. SelectOrder takes
                // CommonUtils.SerialNumber, which orders this selection against other selections.
                if (rect1.Contains((PointF)crossHairPoint))
                {
                    this.IsSelected = true;
                    this.SelectOrder = CommonUtils.SerialNumber;
                }
            }
            else
            {
                // The second branch handles wide views, where each record has its own
                // XScalePixel-wide slot. The neighbour is the adjacent row, and the padding is 2
                // pixels with a minimum height of 4.
                ITBRow row;
                if (!RenderContext.DataSource.TryGetRow(ShapeID, curIndex, out row)) return false;

                string shapeID = ShapeID;
                string val = row[shapeID].ToString();
                double value = CommonUtils.ConvertToDouble(val);
                float x = RenderContext.GetX(curIndex);
                int y = (int)(float)RenderContext.GetY(chartDiv.DivID, value, this, null);                
                Point crossHairPoint = RenderContext.GetCrossHairPoint();
                int neighbourY = 0;
                float x1 = x;
                if ((double)crossHairPoint.X >= (double)x)
                {
                    // The next row is used only while it is still inside the visible range and
                    // holds a value. Otherwise neighbourY equals y and only the point itself is
                    // covered.
                    if (curIndex < RenderContext.LastVisibleRecord - 1 && string.Format("{0}", RenderContext.DataSource.Default.GetRow(curIndex + 1)[ShapeID]) != "")
                    {
                        string shapeID1 = ShapeID;
                        ITBRow row1 = RenderContext.DataSource.Default.GetRow(curIndex + 1);
                        string val1 = row1[shapeID1].ToString();
                        double neighbourValue = CommonUtils.ConvertToDouble(val1);
                        neighbourY = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, neighbourValue, this, null));
                    }
                    else
                    {
                        neighbourY = y;
                    }
                }
                else
                {
                    // Left of the point, the rectangle moves one slot to the left so it spans the
                    // segment to the previous row. The curIndex > 0 check keeps GetRow from being
                    // asked for index -1.
                    x1 = x - RenderContext.XScalePixel;
                    if (curIndex > 0 && RenderContext.DataSource.Default.GetRow(curIndex - 1)[ShapeID] != null && RenderContext.DataSource.Default.GetRow(curIndex - 1)[ShapeID].ToString() != "")
                    {
                        string shapeID1 = ShapeID;
                        row = RenderContext.DataSource.Default.GetRow(curIndex - 1);
                        string val1 = row[shapeID1].ToString();
                        double neighbourValue = CommonUtils.ConvertToDouble(val1);
                        neighbourY = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, neighbourValue, this, null));
                    }
                    else
                        neighbourY = y;
                }

                RectangleF rect1 = new RectangleF();
                // The bar rectangle is one slot wide and centred on x1. When the cursor is left of
                // the point, x1 has already been moved one slot left.
                if (LineType == LineType.Bar)
                {
                    rect1 = new RectangleF(x1 - RenderContext.XScalePixel / 2f, y, RenderContext.XScalePixel,
                        RenderContext.GetY(chartDiv.DivID, (int)chartDiv.GetMinValue(0), this, null) - (float)y);
                }
                else
                {
                    // Example: y 50 and neighbourY 60 give a top of 48 and a height of 10+4=14,
                    // covering 48 to 62. Equal values give a 4-pixel band from y-2.
                    if (neighbourY >= y)
                        rect1 = new RectangleF(x1, (float)(y - 2),
                            RenderContext.XScalePixel, (float)(neighbourY - y < 4 ? 4 : neighbourY - y + 4));
                    else
                        rect1 = new RectangleF(x1, (float)(neighbourY - 2),
                            RenderContext.XScalePixel, (float)(y - neighbourY < 4 ? 4 : y - neighbourY + 4));
                }
                if (rect1.Contains((PointF)crossHairPoint))
                {
                    IsSelected = true;
                    SelectOrder = CommonUtils.SerialNumber;
                }
            }
            return IsSelected;
        }
        /// <summary>
        /// 判断前一个k线数据是否为空
        /// </summary>
        /// <param name="drOld"></param>
        /// <param name="isResample"></param>
        /// <returns></returns>
        private bool IsContinuePre(ITBRow drOld, bool isResample = false)
        {
            ChartDiv chartDiv = null;
            var dv = RenderContext.DicChartDiv.Values;
            bool isChange = true, isChange2 = true;
            // The layer's own div is the first div returned for LayerID. It stays null when the
            // layer has no div, and DivKlineIsEmpty then treats it as empty.
            var divs = RenderContext.GetChartDivByLayer(this.LayerID);
            if (divs != null && divs.Count > 0)
            {
                chartDiv = divs.FirstOrDefault();
            }
            isChange = DivKlineIsEmpty(chartDiv, drOld);
            // The loop stops at the first other div whose candle has an open value in this row.
            // With no other divs, isChange2 stays true and the method returns false.
            foreach (var div in dv)
            {
                if (div.DivID != chartDiv.DivID)
                {
                    isChange2 = DivKlineIsEmpty(div, drOld);
                    if (!isChange2)
                    {
                        break;
                    }
                }
            }
            // Equivalent to returning isChange && !isChange2.
            if (!isChange || isChange2)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断该div上K线在给定数据行处的开盘值是否为空
        /// </summary>
        /// <param name="chartDiv"></param>
        /// <param name="drOld"></param>
        private bool DivKlineIsEmpty(ChartDiv chartDiv, ITBRow drOld)
        {
            bool est = true;
            CandleShape csBase = null;
            if (chartDiv == null)
            {
                return est;
            }
            IList<BaseShape> shapes = RenderContext.ShapeManager.GetShapes(chartDiv.DivID);
            foreach (BaseShape bs in shapes)
            {
                if (bs.ShapeType == ShapeType.Candle)
                {
                    csBase = bs as CandleShape;
                    break;
                }
            }
            if (csBase != null && drOld.ContainsKey(csBase.OpenField)
                && drOld[csBase.OpenField] != null && drOld[csBase.OpenField].ToString() != "")
            {
                est = false;
            }
            return est;
        }
        /// <summary>
        /// 绘制指标图形
        /// </summary>
        /// <param name="g"></param>
        /// <param name="div"></param>
        public override void DrawShape(Graphics g, ChartDiv div)
        {
            // Row indexes are the visible record numbers minus one, the same convention used by
            // the hit test and the backward search.
            int firstIndex = RenderContext.FirstVisibleRecord - 1;
            int lastIndex = RenderContext.LastVisibleRecord - 1;
            int divBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;
            // The previous clip is kept so it can be restored after drawing. The new Region is
            // disposed at the end because it is created here.
            Region region = g.Clip;
            var clipRect = RenderContext.GetDivClipRect(div);
            Region newRegion = new Region(clipRect);
            g.Clip = newRegion;
            //线：每点连到前一个有值的点；柱、点、十字按坐标逐点绘制

            if (LineType == LineType.Line)
            {
                // Only the default ELineStyle draws solid. Any other style is passed to GetPen
                // with DashStyle.Custom.
                DashStyle dashStyle = (LineStyle == default(ELineStyle)) ? DashStyle.Solid : DashStyle.Custom;
                Pen pen = RenderContext.GetPen(LineColor, LineWidth, dashStyle, LineStyle);
                for (int index = firstIndex; index <= lastIndex; index++)
                {

                    ITBRow dr;
                    // Rows for which TryGetRow fails are skipped, with no line and no selection
                    // marker.
                    if (!RenderContext.DataSource.TryGetRow(ShapeID, index, out dr)) continue;

                    PointF pStart = new PointF(), pEnd = new PointF();

                    //读取变色值 
                    int intLineColor = -1;
                    // A non-null ColorFlag cell is read as an ARGB integer, and the pen is rebuilt
                    // in that colour. A value of -1 keeps the current pen.
                    if (dr.ContainsKey(ColorFlag) && dr[ColorFlag] != null)
                    {
                        intLineColor = Convert.ToInt32(dr[ColorFlag]);
                    }

                    if (intLineColor != -1)
                    {

                        Color color = Color.FromArgb(intLineColor);

                        pen = RenderContext.GetPen(color, LineWidth, dashStyle, LineStyle);
                    }

                    double val = CommonUtils.ConvertToDouble(dr[ShapeID]);
                    int x = RenderContext.GetX(index);
                    // OcInfo is passed to GetY here, where the hit test passes null, so drawing
                    // and hit-testing may place a value differently.
                    int y = RenderContext.GetY(div.DivID, val, this, OcInfo);
                    //脉柱Bar图按初值线绘制
                    if (RenderContext.DataSource.Default.RowCount == 1)
                    {
                        int leftClip = (int)(RenderContext.XScalePixel / 4);
                        pStart = new PointF(x - leftClip, y);
                        pEnd = new PointF(x + leftClip + 1, y);
                    }
                    else
                    {
                        ITBRow dRow = null;
                        double dVal = 0;
                        // Searches backwards, no further than the first visible row, for the
                        // nearest earlier row with a value. Its point becomes the start of the
                        // segment ending at the current row.
                        for (int i = index - 1; i >= RenderContext.FirstVisibleRecord - 1; i--)
                        {
                            ITBRow dr2 = RenderContext.DataSource.Default.GetRow(i);
                            // In series mode the search stops at an empty row unless IsContinuePre
                            // allows crossing it. In independent mode every empty row is skipped
                            // until a value or the first visible row is reached.
                            if (LineDisplay == ELineDisplay.Series)
                            {
                                if (dr2[ShapeID] != null && dr2[ShapeID].ToString() != "")
                                {

                                    float x2 = RenderContext.GetX(i);
                                    dVal = CommonUtils.ConvertToDouble(dr2[ShapeID]);
                                    pStart = new PointF((int)x2, (float)RenderContext.GetY(div.DivID, dVal, this, OcInfo));
                                    dRow = dr2;
                                    break;
                                }
                                // 如果这一个数据行已经是空的，那么就跳出循环，不向前查找
                                if (!IsContinuePre(dr2, false))
                                {
                                    break;
                                }
                            }
                            else
                            {
                                //防止前一个数据是NULL
                                if (dr2[ShapeID] != null && dr2[ShapeID].ToString() != "")
                                {

                                    float x2 = RenderContext.GetX(i);
                                    dVal = CommonUtils.ConvertToDouble(dr2[ShapeID]);
                                    pStart = new PointF((int)x2, (float)RenderContext.GetY(div.DivID, dVal, this, OcInfo));
                                    dRow = dr2;
                                    break;
                                }
                            }
                        }
                        // The segment always ends at the current row's point. The start X comes
                        // from an int-truncated GetX, so it is an integer coordinate.
                        pEnd = new PointF(x, y);

                        //只绘制有效的，其他情况则不加以绘制
                        if (dRow != null)
                        {
                            g.DrawLine(pen, pStart, pEnd);
                        }
                        else
                        {
                            //前面没有数据，则将pStart定义为比pEnd小的一个长度
                            pStart = new PointF(pEnd.X - Math.Max(1, RenderContext.XScalePixel), pEnd.Y);
                            // With no earlier value, a short horizontal stub is drawn to the left.
                            // Its length is max(1, XScalePixel): 0.5 gives 1 pixel and 8 gives 8
                            // pixels, so an isolated value stays visible.
                            g.DrawLine(pen, pStart, pEnd);
                        }
                    }
                    // Drawn for every row, including rows with no segment. The marker itself only
                    // appears when the shape is selected.
                    DrawSelectedState(g, div, index, val, divBottom, x, false);
                }                
            }
            else
            {               

                //其他类型按坐标绘制
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    // Non-line types are drawn point by point. There is no backward search, so
                    // rows without a value leave gaps.
                    PaintTypeLine(g, div, i, divBottom);
                }

                //绘制零线
                DrawZeroLine(g, div);
            }
            // Restoring the saved clip matters because later shapes on the same Graphics would
            // otherwise stay clipped to this div.
            g.Clip = region;
            newRegion.Dispose();
            newRegion = null;
        }

        /// <summary>
        /// 绘制周期变化后的指标
        /// </summary>
        /// <param name="g">图形终端</param>
        /// <param name="div">所在div</param>
        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            // Draws against the resampled rows, from 0 to the last row. Nothing is drawn when the
            // resampled source has exactly one row or ResampleXList is empty. Unlike DrawShape, no
            // clip is set here.
            int firstIndex = 0;

            int lastIndex = RenderContext.ResampleDataSource.RowCount - 1;
            int divBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;
            //数据过少个或者索引列表少一个，不会绘制线                    
            if (RenderContext.ResampleDataSource.RowCount == 1 || RenderContext.ResampleXList.Count < 1)
                return;
            //线：每点连到前一个有值的点；柱、点、十字按坐标逐点绘制
            if (LineType == LineType.Line)
            {
                DashStyle dashStyle = (LineStyle == default(ELineStyle)) ? DashStyle.Solid : DashStyle.Custom;
                Pen pen = RenderContext.GetPen(LineColor, LineWidth, dashStyle, LineStyle);
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    ITBRow dr;
                    if (!RenderContext.ResampleDataSource.TryGetRow(ShapeID, i, out dr)) continue;
                    int intLineColor = -1;
                    //采样界面拿不到指标数据列datarow,但可以通过DataSource定义的数据包和索引列表得到原始指标值
                    int index = RenderContext.ResampleXList[i];
                    // ResampleXList[i] maps resampled row i to a row of the default source. The
                    // colour flag and the X position come from that original row, while the value
                    // comes from the resampled row.
                    ITBRow lineDr = RenderContext.DataSource.Default.GetRow(index);
                    //读取变色值
                    if (lineDr.ContainsKey(ColorFlag) && lineDr[ColorFlag] != null)
                    {
                        intLineColor = Convert.ToInt32(lineDr[ColorFlag]);
                    }
                    if (intLineColor != -1)
                    {
                        // A flag of 0 here means the shape's own LineColor; any other value except
                        // -1 is read as ARGB.
                        Color color = intLineColor == 0 ? LineColor : Color.FromArgb(intLineColor);
                        pen = RenderContext.GetPen(color, LineWidth, dashStyle, LineStyle);
                    }

                    // X is computed from the original row index, so resampled points sit where
                    // their source records are.
                    int x = RenderContext.GetX(index);
                    double val = CommonUtils.ConvertToDouble(dr[ShapeID]);
                    PointF pStart = new PointF();
                    PointF pEnd = new PointF();
                    ITBRow dRow = null;
                    double dVal = 0;
                    // Same backward search as the normal line path, but over resampled rows;
                    // without an earlier value nothing is drawn here.
                    for (int j = i - 1; j >= firstIndex; j--)
                    {
                        ITBRow dr2 = RenderContext.ResampleDataSource.GetRow(j);
                        if (LineDisplay == ELineDisplay.Series)
                        {
                            //防止前一个数据是NULL
                            if (dr2[ShapeID] != null && dr2[ShapeID].ToString() != "")
                            {

                                float x2 = RenderContext.GetX(RenderContext.ResampleXList[j]);
                                dVal = CommonUtils.ConvertToDouble(dr2[ShapeID]);
                                pStart = new PointF((int)x2, (float)RenderContext.GetY(div.DivID, dVal, this, OcInfo));
                                dRow = dr2;
                                break;
                            }
                            // 如果这一个数据行已经是空的，那么就跳出循环，不向前查找
                            if (!IsContinuePre(dr2, false))
                            {
                                break;
                            }
                        }
                        else
                        {
                            //防止前一个数据是NULL
                            if (dr2[ShapeID] != null && dr2[ShapeID].ToString() != "")
                            {

                                float x2 = RenderContext.GetX(RenderContext.ResampleXList[j]);
                                dVal = CommonUtils.ConvertToDouble(dr2[ShapeID]);
                                pStart = new PointF((int)x2, (float)RenderContext.GetY(div.DivID, dVal, this, OcInfo));
                                dRow = dr2;
                                break;
                            }
                        }
                    }
                    pEnd = new PointF(x, (float)RenderContext.GetY(div.DivID, val, this, OcInfo));
                    //只绘制有效的，其他情况则不加以绘制
                    if (dRow != null)
                    {
                        g.DrawLine(pen, pStart, pEnd);
                    }
                    // i is the resampled index, so the selection markers are thinned against the
                    // resampled row count.
                    DrawSelectedState(g, div, i, val, divBottom, x, true);
                }
            }
            else
            {
                //其他类型按坐标绘制
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    // isResample makes PaintTypeLine read resampled rows and map X through
                    // ResampleXList.
                    PaintTypeLine(g, div, i, divBottom, true);
                }

                //绘制零线
                DrawZeroLine(g, div);
            }
        }

        //绘制零线
        private void DrawZeroLine(Graphics g, ChartDiv div)
        {
            // Drawn only for bars with both IsDrawZero and HasZeroLine set. startVal was then set
            // to 0 by any bar drawn in the loop, so the line runs across the div at value 0 in the
            // scale colour.
            if (!IsDrawZero || LineType != LineType.Bar || HasZeroLine == false) return;
            Color color = RenderContext.ScaleProvider.ScaleColor;
            Pen pen = RenderContext.GetPen(color, 1, DashStyle.Solid, LineStyle);
            float y = RenderContext.GetY(div.DivID, startVal, this, OcInfo);
            PointF pStart = new PointF(div.DisplayRectangle.Left, y);
            PointF pEnd = new PointF(div.DisplayRectangle.Right, y);
            g.DrawLine(pen, pStart, pEnd);
        }

        //绘制几种线条，注意：点图是以十字实心或空心矩形显示的。
        private void PaintTypeLine(Graphics g, ChartDiv div, int i, int divBottom, bool isResample = false)
        {
            // Draws one row as a bar, point or cross and then its selection marker. Rows with a
            // missing or empty value return before anything is drawn. LineType values other than
            // these three draw only the marker.
            ITBRow dr = null;
            PointF p = new PointF();
            float scaleX = 0;
            double val;
            float halfPixelX;
            //优先考虑离散数据采样
            if (isResample)
            {
                //指标在普通界面很可能可以取到（例如柱状线，在普通周期取到，切换到离散），周期切换后的数据
                //采样界面拿不到指标数据列datarow,但可以通过DataSource定义的数据包和索引列表得到原始指标值
                dr = RenderContext.ResampleDataSource.GetRow(i);

                //取到采样数据对应的组合采样点的横坐标位置
                int x = RenderContext.ResampleXList[i];
                //获得采样点的横坐标位置
                scaleX = RenderContext.GetX(x);
            }
            else
            {
                //初始图中数据
                dr = RenderContext.DataSource.Default.GetRow(i);
                //指标横坐标
                scaleX = RenderContext.GetX(i);
            }

            if (!dr.ContainsKey(ShapeID) || dr[ShapeID] == null || dr[ShapeID].ToString() == "")
                return;

            val = CommonUtils.ConvertToDouble(dr[ShapeID]);
            p = new PointF((int)scaleX, (float)RenderContext.GetY(div.DivID, val, this, OcInfo));
            halfPixelX = 0;
            //使用图形层的zorder作为y轴的索引值
            startVal = div.GetMinValue(ZOrder);
            // The per-row colour rule matches the resampled line path: -1 keeps LineColor, 0 means
            // LineColor, and any other value is an ARGB colour.
            Pen pen = RenderContext.GetPen(LineColor, LineWidth, DashStyle.Solid, LineStyle);
            //读取变色值 
            int intLineColor = -1;
            if (dr.ContainsKey(ColorFlag) && dr[ColorFlag] != null)
            {
                intLineColor = Convert.ToInt32(dr[ColorFlag]);
            }
            if (intLineColor != -1)
            {
                Color color = intLineColor == 0 ? LineColor : Color.FromArgb(intLineColor);
                pen = RenderContext.GetPen(color, LineWidth, DashStyle.Solid, LineStyle);
            }           
            switch (LineType)
            {
                case LineType.Bar:
                    // A zero line makes bars grow from 0 instead of from the axis minimum.
                    if (this.HasZeroLine)
                        startVal = 0;
                    PointF start = new PointF((int)scaleX, (float)RenderContext.GetY(div.DivID, startVal, this, OcInfo));
                    //定位线，当值为0时，将start.Y上移3个像素，start和pend均是，使得定位线的左右端点落在坐标圆点处
                    double lVal = 0;
                    // A row with a non-zero locator value starts its bar at that value instead of
                    // at the base.
                    if (dr.ContainsKey(LocatorField))
                    {
                        lVal = CommonUtils.ConvertToDouble(dr[LocatorField]);
                    }
                    if (!CommonUtils.EqualsZero(lVal))
                    {
                        int y = RenderContext.GetY(div.DivID, lVal, this, OcInfo);
                        start.Y = y;
                    }
                    else if (!this.HasZeroLine)
                    {
                        // Without a locator or a zero line, both ends move up 3 pixels so the bar
                        // base does not sit on the div's bottom edge.
                        start.Y = start.Y - 3;
                        p.Y = p.Y - 3;
                    }
                    //局部样式有定义
                    ELineStyle barStyle = default(ELineStyle);
                    if (dr.ContainsKey(LineStyleField))
                    {
                        int intLineStyle = Convert.ToInt32(dr[LineStyleField]);
                        if (intLineStyle> - 1)
                        {
                            // Enum.TryParse also accepts numeric strings that are not named
                            // members. A failed parse leaves barStyle at its default. If the
                            // shape's LineStyle is still default, it takes this row's style and
                            // keeps it for every later row and draw.
                            Enum.TryParse($"{intLineStyle}", out barStyle);
                            if (LineStyle == default(ELineStyle))
                                LineStyle = barStyle;
                        }
                    }

                    // The bar runs from start, at the base or locator, to p, at the value.
                    DrawBar(g, pen, dr, barStyle, start, p);


                    break;

                case LineType.Point:


                    // Widths above 4 draw a filled disc of diameter LineWidth; for example, 6
                    // gives a disc from p-3 sized 6. Smaller widths draw a hollow 4-pixel circle
                    // with the pen.
                    if (LineWidth > 4)
                    {
                        //和空心区分开，这里增加了大小，还要知道是不是填充（默认需要考虑的）
                        halfPixelX = LineWidth / 2f;
                        g.FillEllipse(RenderContext.GetBrush(LineColor),
                            (float)(p.X - halfPixelX), (float)(p.Y - halfPixelX), (float)LineWidth, (float)LineWidth);

                    }
                    else
                    {
                        g.DrawEllipse(pen, (float)(p.X - 2), (float)(p.Y - 2), 4, 4);
                    }
                    break;

                case LineType.Reticle:
                    // Each arm of the cross is LineWidth long, with a minimum of 2. A width of 1
                    // gives a cross spanning 4 pixels each way.
                    halfPixelX = LineWidth < 2 ? 2 : LineWidth;
                    g.DrawLine(pen, new PointF(p.X - halfPixelX, p.Y), new PointF(p.X + halfPixelX, p.Y));
                    g.DrawLine(pen, new PointF(p.X, p.Y - halfPixelX), new PointF(p.X, p.Y + halfPixelX));
                    break;
            }
            DrawSelectedState(g, div, i, val, divBottom, scaleX, isResample);
        }
        //画Bar线
        private void DrawBar(Graphics g, Pen pen, ITBRow dr, ELineStyle barStyle, PointF pStart, PointF pEnd)
        {
            //应该绘制线
            if (LineStyle == default(ELineStyle))
            {
                // With the default LineStyle a bar is just a line segment, and the row's barStyle
                // is not used.
                g.DrawLine(pen, pStart, pEnd);
                return;
            }
            // The bar's half-width is three quarters of half a slot, one pixel narrower on slots
            // of 5 pixels or less. Example: XScalePixel 12 gives (6-0)*3/4=4, so the bar is 8
            // wide. XScalePixel 4 gives (2-1)*3/4=0, raised to 1, so the bar is 2 wide.
            int _mini = ((int)RenderContext.XScalePixel) > 5 ? 0 : 1;
            int halfXScalePixel = Math.Max(1, ((int)RenderContext.XScalePixel / 2 - _mini) * 3 / 4);
            float top = Math.Min(pStart.Y, pEnd.Y);
            float bottom = Math.Max(pStart.Y, pEnd.Y);
            RectangleF rect =
                RectangleF.FromLTRB(pStart.X - halfXScalePixel, top, pStart.X + halfXScalePixel, bottom);

            rect.Width = Math.Max(1, 2*halfXScalePixel);
            // A zero-length bar still gets a 2-pixel height so it stays visible.
            if (rect.Height <= 1)
            {
                rect.Height = 2;
            }
            // At slots of 3 pixels or less a rectangle would not fit, so only a vertical line at
            // the bar's left edge is drawn.
            if (RenderContext.XScalePixel > 3)
            {

                //强制样式,和局部样式均非空心，则局部覆盖全局，覆盖线型为实心
                if (barStyle == ELineStyle.LineType_Solid || (LineStyle== ELineStyle.LineType_Solid && barStyle != ELineStyle.LineType_Hollow))
                {
                    // A row style of Solid always fills. A global Solid style fills unless the row
                    // asks for Hollow. After filling, the outline uses a solid pen of the same
                    // colour.
                    g.FillRectangle(RenderContext.GetBrush(pen.Color), rect);
                    pen = RenderContext.GetPen(pen.Color, LineWidth, DashStyle.Solid, null);
                }
                g.DrawRectangle(pen, Rectangle.Truncate(rect));
            }
            else
            {
                g.DrawLine(pen, rect.X, rect.Top, rect.X, rect.Bottom);
            }
        }
        /// <summary>
        /// When the shape is selected, draws 6x6 squares in LineColor on about 30 evenly spaced
        /// rows. Only values whose Y lies between the title and the X scale get a square.
        /// </summary>
        private void DrawSelectedState(Graphics g, ChartDiv div, int i, double value, int divBottom, float scaleX, bool isResample = false)
        {
            if (IsSelected)
            {

                // Example: 300 visible records give a divider of 10, so indexes 0, 10, 20 and so
                // on get markers. Fewer than 30 records give a divider of 1, so every row gets
                // one.
                int divider = isResample ? RenderContext.ResampleDataSource.RowCount / 30 : RenderContext.GetMaxVisibleRecord() / 30;

                if (divider < 1)
                    divider = 1;
                if (i % divider == 0)
                {
                    if (RenderContext.GetY(div.DivID, value, this, OcInfo) >= div.DisplayRectangle.Y + div.TitleHeight)
                    {
                        if (RenderContext.GetY(div.DivID, value, this, OcInfo) <= div.DisplayRectangle.Bottom - div.XScale.Height)
                        {
                            RectangleF rect = new RectangleF((int)scaleX - 3, RenderContext.GetY(div.DivID, value, this, OcInfo) - 3, 6, 6);
                            if (rect.Y < divBottom - div.XScale.Height)
                            {
                                g.FillRectangle(RenderContext.GetBrush(LineColor), rect);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls the base class first. The per-row colour, locator and style columns are then
        /// removed when isRemoveColumn is true, or only emptied otherwise. If there is no default
        /// data source, the base call is all that runs.
        /// </summary>
        public override void ClearData(bool isRemoveColumn = false)
        {
            base.ClearData(isRemoveColumn);
            if (RenderContext?.DataSource?.Default == null)
                return;
            if (isRemoveColumn)
            {
                //数据删除这条指标曲线的绘图所需数据列
                RenderContext.DataSource.Default.RemoveColumn(ColorFlag);
                RenderContext.DataSource.Default.RemoveColumn(LocatorField);
                RenderContext.DataSource.Default.RemoveColumn(LineStyleField);
            }
            else
            {
                //数据清除这条指标曲线的绘图所需数据列
                RenderContext.DataSource.Default.ClearColumnData(ColorFlag);
                RenderContext.DataSource.Default.ClearColumnData(LocatorField);
                RenderContext.DataSource.Default.ClearColumnData(LineStyleField);
            }


        }


    }
}
