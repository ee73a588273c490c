/*
 * Draws an ellipse from two anchors. The first anchor sits at the top or bottom of the curve and
 * the second at its left or right side, so the center is at the first anchor's bar and the second
 * anchor's price. JudgeSelect hit-tests near the outline using the semi-axes from GetParam.
 * StartMove decides whether a drag moves the whole shape or one anchor, and Moving applies that
 * choice using the snapshot in BeginMoveValue. InitPlot places both anchors on the same point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class PlotEllipse : PlotBase
    {
        public PlotEllipse()
        {
            this.LineType = EPlotType.Ellipse;
            Desc = "标注圆";
        }
        /// <summary>
        /// 判定是否选中
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
                return false;
            Point p = Graph.GetCrossHairPoint();
            // Requires two anchors; all coordinates here are full chart pixels, matching
            // GetCrossHairPoint.
            double value1 = PointList[0].Value, value2 = PointList[1].Value;
            int index1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int index2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(index1);
            float x2 = Graph.GetX(index2);
            float y1 = Graph.GetY(OwnedDivID, value1);
            float y2 = Graph.GetY(OwnedDivID, value2);
            float aX = 0, aY = 0;
            // aX and aY end up as the bounding box's left and top, x1 - |x1 - x2| and y2 - |y1 -
            // y2|, so aX2, aY2 is the center at x1, y2.
            if (x1 >= x2)
            {
                aX = x2;
            }
            else
            {
                aX = x2 - (x2 - x1) * 2;
            }
            if (y1 >= y2)
            {
                aY = y1 - (y1 - y2) * 2;
            }
            else
            {
                aY = y1;
            }
            float width = Math.Abs((x1 - x2) * 2);
            float height = Math.Abs((y1 - y2) * 2);
            float aX2 = aX + width / 2;
            float aY2 = aY + height / 2;
            double[] parms = GetParam();
            double r1 = parms[0], r2 = parms[1];
            RectangleF rf ;
            // GetParam returns -1, -1 when the anchors share a pixel column or row. The flat
            // ellipse is then hit-tested by its box, padded by 2 × LineWidth on each side.
            if (r1 == -1 && r2 == -1)
            {
                rf = new RectangleF(aX - LineWidth * 2, aY - LineWidth * 2, width + LineWidth * 4, height + LineWidth * 4);
                if (rf.Contains(p))
                    return true;
                else
                    return false;
            }
            else
            {
                float rx = p.X - aX2;
                float ry = p.Y - aY2;
                // Normalized ellipse equation, where 1 means on the outline. Example: with
                // semi-axes 40 and 20, a crosshair 40 pixels right of the center gives 1 and
                // selects; the center gives 0 and does not. Only the band from 0.8 to 1.2 around
                // the outline counts.
                double result = rx * rx / (r1 * r1) + ry * ry / (r2 * r2);
                if (result >= 0.8 && result <= 1.2)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// 在作图时启用此函数
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
                return;
            Point p = Graph.GetCrossHairPoint();
            this.BeginMovePoint = p;
            this.ActionType = 0;      //0代表画线体整体的Move
            //标记是否移动的是线段的端点                
            int index1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int index2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(index1);
            float x2 = Graph.GetX(index2);
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            // The grab zone extends LineWidth × 5 pixels each way around an anchor. Anchor 1 is
            // tested first, so when the zones overlap, as right after InitPlot, the first anchor
            // wins.
            if (p.X >= x1 - LineWidth * 5 && p.X <= x1 + LineWidth * 5 && p.Y >= y1 - LineWidth * 5 && p.Y <= y1 + LineWidth * 5)
            {
                Graph.Cursor = Cursors.SizeNS;
                ActionType = 1;  //1 代表点1的Move
            }
            else if (p.X >= x2 - LineWidth * 5 && p.X <= x2 + LineWidth * 5 && p.Y >= y2 - LineWidth * 5 && p.Y <= y2 + LineWidth * 5)
            {
                Graph.Cursor = Cursors.SizeWE;
                ActionType = 2;  //2 代表点2的Move
            }
            else
            {
                ActionType = 0;
                Graph.Cursor = Cursors.Hand;
            }
            // The snapshot keeps the original PlotMark objects. Moving replaces list entries with
            // new objects instead of editing them, so these stay at the drag's start.
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);
        }
        /// <summary>
        /// 正在移动画线
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0)
                return;
            Point p = Graph.GetCrossHairPoint();
            ChartDiv cd = Graph.DicChartDiv[OwnedDivID];
            // Changes apply only while the crosshair is inside the div, between its title and its
            // x-scale.
            if (p.Y >= cd.DisplayRectangle.Y + cd.TitleHeight)
            {
                if (p.Y <= cd.DisplayRectangle.Bottom - cd.XScale.Height)
                {
                    int index = Graph.GetMouseOverIndex();
                    double y = Graph.GetMouseOverValue();
                    if (index < 0)
                        index = 0;
                    // The index is clamped to visible records for the single-anchor cases below.
                    if (index > Graph.LastVisibleRecord - 1)
                        index = Graph.LastVisibleRecord - 1;
                    switch (ActionType)
                    {
                        case 0:
                            // Whole move: the pixel delta from BeginMovePoint becomes a price
                            // delta. Example: a 200-pixel work space showing 100 to 110 and a
                            // 20-pixel drag down give 20 / 200 × (100 - 110) = -1. The minus sign
                            // follows from screen y growing downward.
                            double chgy = p.Y - this.BeginMovePoint.Y;
                            double maxValue = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                            double minValue = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                            double valueDiff = chgy / Graph.GetWorkSpaceY(OwnedDivID) * (minValue - maxValue);
                            // Both anchors shift by the same number of records, clamped to the
                            // data's first and last rows, and take that row's x-scale value.
                            int xis = Graph.GetIndexByPoint(BeginMovePoint);
                            int xie = Graph.GetIndexByPoint(p);
                            int bi1 = Graph.GetRecordByXValue(this.BeginMoveValue[0].Key) + (xie - xis) - 1;
                            int ei1 = Graph.GetRecordByXValue(this.BeginMoveValue[1].Key) + (xie - xis) - 1;
                            if (bi1 < 0)
                                bi1 = 0;
                            else if (bi1 > Graph.DataSource.Default.RowCount - 1)
                                bi1 = Graph.DataSource.Default.RowCount - 1;
                            if (ei1 < 0)
                                ei1 = 0;
                            else if (ei1 > Graph.DataSource.Default.RowCount - 1)
                                ei1 = Graph.DataSource.Default.RowCount - 1;

                            this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(bi1)[Graph.XScaleField]),
                                this.BeginMoveValue[0].Value + valueDiff);
                            this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(ei1)[Graph.XScaleField]),
                                this.BeginMoveValue[1].Value + valueDiff);
                            break;
                        // The single-anchor cases put the chosen anchor at the hovered bar and
                        // price and leave the other anchor in place.
                        case 1:
                            this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField])
                                , y);
                            break;
                        case 2:
                            this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField])
                                , y);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the horizontal and vertical semi-axes in pixels, |x1 - x2| and |y1 - y2|, or -1,
        /// -1 if either is zero; returns null when there are no anchors.
        /// </summary>
        public double[] GetParam()
        {
            if (PointList.Count == 0)
                return null;            
            int index1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int index2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(index1);
            float x2 = Graph.GetX(index2);
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            double ry = x1 - x2;
            double rx = y1 - y2;
            if (ry == 0 || rx == 0)
                return new double[] { -1, -1 };
            double r1 = Math.Sqrt(ry * ry);
            double r2 = Math.Sqrt(rx * rx);
            return new double[] { r1, r2 };
        }

        /// <summary>
        /// 初始化时创建新点的初始位置
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index = Graph.GetIndexByPoint(mp);
                double value = Graph.GetValueByPoint(mp);
                // Both anchors start at the clicked bar and price; the method returns false when
                // there are no data rows.
                double xs = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);

                PointList.Clear();
                PointList.Add(new PlotMark(0, xs, value));
                PointList.Add(new PlotMark(1, xs, value));
                return true;
            }
            else
                return false;
        }

        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
                return;
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            g.SmoothingMode = SmoothingMode.AntiAlias;
            double value1 = pList[0].Value;
            double value2 = pList[1].Value;
            int index1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int index2 = Graph.GetRecordByXValue(pList[1].Key) - 1;
            // Drawing uses div-local pixels: the left area, div top and title height are removed.
            float x1 = Graph.GetX(index1) - Graph.ChartLeftAreaWidth;
            float x2 = Graph.GetX(index2) - Graph.ChartLeftAreaWidth;
            float y1 = Graph.GetY(OwnedDivID, value1) - cd.DisplayRectangle.Y - cd.TitleHeight;
            float y2 = Graph.GetY(OwnedDivID, value2) - cd.DisplayRectangle.Y - cd.TitleHeight;
            using (Pen p = new Pen(curColor))
            {
                p.Width = LineWidth;
                if (LineStyle != null)
                    p.DashPattern = LineStyle;
                float aX = 0, aY = 0;
                float width=1, height=1;//椭圆体的长宽轴
                // aX equals x2 and the width is twice x1 - x2, so the box spans from the second
                // anchor across the center at x1. The height is twice the vertical gap, centered
                // on y2.
                aX = x1 - (x1 - x2);
                width = (x1 - x2) * 2;
                if (y1 >= y2)
                {
                    height = (y1 - y2) * 2;
                }
                else
                {
                    height = (y2 - y1) * 2;
                }
                aY = y2 - height / 2;
                // Zero sizes become 1. A 1-by-1 result is drawn as a 4-pixel circle around aX, aY,
                // so a fresh plot is still visible.
                if (width == 0)
                    width = 1;
                if (height == 0)
                    height = 1;
                if (width == 1 && height == 1)
                {                  
                    RectangleF rf = new RectangleF(aX - 2, aY - 2, 4, 4);
                    g.DrawEllipse(p, rf);
                }
                else
                {
                    RectangleF rf = new RectangleF(aX, aY, width, height);
                    g.DrawEllipse(p, rf);
                }

                if (Selected)
                {
                    // Selection handles are filled squares of LineWidth × 5 pixels centered on
                    // each anchor.
                    g.FillRectangle(p.Brush, new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                    g.FillRectangle(p.Brush, new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                }
            }
        }        
    }
}
