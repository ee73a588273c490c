/*
 * Draws and edits a Fibonacci fan from two anchor marks. It shows a dashed trend line between the
 * anchors and three rays from the first anchor through points on the second anchor's vertical, at
 * 38.2%, 50% and 61.8% of their height difference. Every method recomputes pixel positions from
 * the marks using GetRecordByXValue, GetX and GetY, and nothing is cached. Dragging follows a
 * StartMove/Moving sequence: ActionType 1 and 2 move one handle each, and 0 moves the whole fan.
 * Line tests use CommonUtils.GetLineParam, whose two values are read as slope and intercept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 斐波那契扇形线
    /// </summary>
    public class PlotFibonacciFanLines : PlotBase
    {

        public PlotFibonacciFanLines()
        {
            LineType = EPlotType.FibonacciFanLines;
            Desc = "斐波那契扇形线";
        }
        /// <summary>
        /// Tests the handles first, then the trend line, then the rays. Returns false when there
        /// are no marks.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }
            Point mp = Graph.GetCrossHairPoint();
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            // The −1 turns the record from GetRecordByXValue into the index GetX expects,
            // consistently with the other methods.
            int i1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int i2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(i1);
            float x2 = Graph.GetX(i2);
            RectangleF r1 = new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF r2 = new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            if (r1.Contains(mp) || r2.Contains(mp))
            {
                return true;
            }
            else
            {
                // Points on the vertical through the second anchor, measured back from y2 toward
                // y1. With y1 = 100 and y2 = 200 they lie at y = 161.8, 150 and 138.2.
                PointF p1 = new PointF(x2, y2 - ((y2 - y1) * 0.382f));
                PointF p2 = new PointF(x2, y2 - ((y2 - y1) * 0.500f));

                PointF p3 = new PointF(x2, y2 - ((y2 - y1) * 0.618f));
                PointF p0 = new PointF(x1, y1);
                double[] lp = CommonUtils.GetLineParam(x1, y1, x2, y2);
                // The trend-line test applies only inside the segment's bounding box, widened by 2
                // × LineWidth on each side.
                float x3 = x1 <= x2 ? x1 : x2;
                float y3 = y1 <= y2 ? y1 : y2;
                float x4 = x1 > x2 ? x1 : x2;
                float y4 = y1 > y2 ? y1 : y2;
                if (mp.X >= x3 - LineWidth * 2 && mp.X <= x4 + LineWidth * 2 && mp.Y >= y3 - LineWidth * 2 && mp.Y <= y4 + LineWidth * 2)
                {
                    if (lp != null)
                    {
                        // Relative test: the cursor's y must be within 5% of the line's y at the
                        // cursor's x, so the tolerance grows with y. Where the line is at y = 300,
                        // the cursor may be from 285 to 315.
                        if ((mp.Y / (mp.X * lp[0] + lp[1])) >= 0.95 && (mp.Y / (mp.X * lp[0] + lp[1])) <= 1.05)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // When GetLineParam gives null, being inside the box is enough.
                        return true;
                    }
                }
                List<PointF> lll = new List<PointF>();
                lll.AddRange(new PointF[] { p1, p2, p3 });
                // Rays extend only toward the second anchor's side, so they are tested only for
                // cursors on that side, with 2 pixels of slack at the origin.
                if ((x2 > x1 && mp.X >= x1 - 2) || (mp.X <= x1 + 2 && x2 < x1))
                {

                    for (int j = 0; j < lll.Count; j++)
                    {
                        double[] lp2 = CommonUtils.GetLineParam(p0.X, p0.Y, lll[j].X, lll[j].Y);
                        // Each ray is tested along its whole extension, not just up to the second
                        // anchor's x.
                        if (lp2 != null && (mp.Y / (mp.X * lp2[0] + lp2[1])) >= 0.95 && (mp.Y / (mp.X * lp2[0] + lp2[1])) <= 1.05)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Picks the drag action from the press point and copies both marks into BeginMoveValue,
        /// which Moving treats as the fixed starting state.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            BeginMovePoint = mp;
            ActionType = 0;
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            int i1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int i2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(i1);
            float x2 = Graph.GetX(i2);
            RectangleF r1 = new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF r2 = new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            // The handle squares match those drawn in DrawPlot. The first anchor is checked before
            // the second.
            if (r1.Contains(mp))
            {
                ActionType = 1;
                Graph.Cursor = Cursors.SizeNS;
            }
            else if (r2.Contains(mp))
            {
                ActionType = 2;
                Graph.Cursor = Cursors.SizeNS;
            }
            else
            {
                ActionType = 0;
                Graph.Cursor = Cursors.Hand;
            }

            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);
        }
        /// <summary>
        /// Works only while the cursor is inside the plot area, below the title and above the x
        /// scale.
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0)
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            ChartDiv div = Graph.DicChartDiv[OwnedDivID];
            if (mp.Y >= div.DisplayRectangle.Y + div.TitleHeight)
            {
                if (mp.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
                {
                    int index = Graph.GetMouseOverIndex();
                    double v = Graph.GetMouseOverValue();
                    // The hovered bar is clamped to [0, LastVisibleRecord − 1] before it is used
                    // for a handle drag.
                    if (index < 0)
                    {
                        index = 0;
                    }
                    if (index > Graph.LastVisibleRecord - 1)
                    {
                        index = Graph.LastVisibleRecord - 1;
                    }
                    switch (ActionType)
                    {
                        case 0:
                            {
                                double dy = mp.Y - BeginMovePoint.Y;
                                double maxV = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                                double minV = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                                // Pixel movement becomes a value shift, negated for downward
                                // screen y. Example: dy = −40, height 400, range 50 to 70 gives dv
                                // = −40 / 400 × (50 − 70) = 2.
                                double dv = dy / Graph.GetWorkSpaceY(OwnedDivID, null) * (minV - maxV);
                                int bindex = Graph.GetIndexByPoint(BeginMovePoint);
                                int aindex = Graph.GetIndexByPoint(mp);

                                // The start record of each anchor is shifted by the bars crossed,
                                // then clamped to existing rows so GetRow stays valid.
                                int r1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + aindex - bindex - 1;
                                int r2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + aindex - bindex - 1;
                                if (r1 < 0)
                                {
                                    r1 = 0;
                                }
                                else if (r1 > Graph.DataSource.Default.RowCount - 1)
                                {
                                    r1 = Graph.DataSource.Default.RowCount - 1;
                                }
                                if (r2 < 0)
                                {
                                    r2 = 0;
                                }
                                else if (r2 > Graph.DataSource.Default.RowCount - 1)
                                {
                                    r2 = Graph.DataSource.Default.RowCount - 1;
                                }
                                // Both anchors move by the same bar count and dv, so the fan keeps
                                // its shape unless clamping stops one end.
                                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(r1)[Graph.XScaleField]), BeginMoveValue[0].Value + dv);
                                PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(r2)[Graph.XScaleField]), BeginMoveValue[1].Value + dv);
                            }
                            break;
                        // Handle drags snap the chosen anchor to the hovered bar and value.
                        case 1:
                            PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), v);
                            break;
                        case 2:
                            PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), v);
                            break;
                    }

                }
            }
        }
        /// <summary>
        /// The x position comes from the hovered bar index, not from mp, and is accepted only
        /// within [0, LastVisibleRecord − 1]. Both marks take that row and the value at mp, so the
        /// fan starts collapsed.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index = Graph.GetMouseOverIndex();
                if (index >= 0 && index <= Graph.LastVisibleRecord - 1)
                {
                    ChartDiv div = Graph.DicChartDiv[OwnedDivID];
                    ITBRow row1 = Graph.DataSource.Default.GetRow(index);
                    ITBRow row2 = Graph.DataSource.Default.GetRow(index);
                    double x1 = Convert.ToDouble(row1[Graph.XScaleField]);
                    double x2 = Convert.ToDouble(row2[Graph.XScaleField]);
                    PointList.Clear();
                    double v = Graph.GetValueByPoint(mp);
                    PointList.Add(new PlotMark(0, x1, v));

                    PointList.Add(new PlotMark(1, x2, v));
                    return true;
                }
            }
            return false;
        }
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }

            ChartDiv drawDiv = Graph.DicChartDiv[OwnedDivID];
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Positions are converted to the div's drawing area by removing the div's top, its
            // title height and the left area width.
            float y1 = Graph.GetY(OwnedDivID, pList[0].Value) - drawDiv.DisplayRectangle.Y - drawDiv.TitleHeight;
            float y2 = Graph.GetY(OwnedDivID, pList[1].Value) - drawDiv.DisplayRectangle.Y - drawDiv.TitleHeight;
            int i1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int i2 = Graph.GetRecordByXValue(pList[1].Key) - 1;
            Brush drawBrush = new SolidBrush(curColor);

            // The trend line uses the colour at alpha 150 of 255 with a dash style. A new
            // full-colour pen, carrying LineStyle if set, draws the rays.
            Pen drawPen = new Pen(Color.FromArgb(150,curColor));
            float x1 = Graph.GetX(i1) - Graph.ChartLeftAreaWidth;
            float x2 = Graph.GetX(i2) - Graph.ChartLeftAreaWidth;
            drawPen.Width = LineWidth;
            drawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            g.DrawLine(drawPen, x1, y1, x2, y2);
            drawPen.Dispose();
            drawPen = new Pen(curColor);
            drawPen.Width = LineWidth;
            if (LineStyle != null)
            {
                drawPen.DashPattern = LineStyle;
            }
            // Handles also show when both anchors share a bar, so a just-created fan with no rays
            // stays visible.
            if (Selected || x1 == x2)
            {
                g.FillRectangle(drawBrush, new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(drawBrush, new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
            }

            // Without both horizontal and vertical separation the rays are undefined, so none are
            // drawn.
            if (x1 != x2 && y1 != y2)
            {
                PointF p1 = new PointF(x2, y2 - ((y2 - y1) * 0.382f));
                PointF p2 = new PointF(x2, y2 - ((y2 - y1) * 0.500f));

                PointF p3 = new PointF(x2, y2 - ((y2 - y1) * 0.618f));
                PointF p0 = new PointF(x1, y1);
                List<PointF> lll = new List<PointF>();
                lll.AddRange(new PointF[] { p1, p2, p3 });
                for (int j = 0; j < lll.Count; j++)
                {
                    double[] lp2 = CommonUtils.GetLineParam(p0.X, p0.Y, lll[j].X, lll[j].Y);
                    float y3 = 0;
                    float x3 = 0;
                    // Rays run to the right edge (x = GetWorkSpaceX()) when the second anchor is
                    // to the right. Otherwise they run to x = 0, where y is just the intercept.
                    if (x2 > x1)
                    {
                        y3 = (float)(lp2[0] * Graph.GetWorkSpaceX() + lp2[1]);
                        x3 = Graph.GetWorkSpaceX();
                    }
                    else
                    {
                        y3 = (float)(lp2[1]);
                        x3 = 0;
                    }

                    g.DrawLine(drawPen, p0.X, p0.Y, x3, y3);
                }

            }
            drawBrush.Dispose();
            drawPen.Dispose();
        }
    }
}
