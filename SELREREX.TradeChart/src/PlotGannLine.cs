/*
 * Draws and edits a Gann fan: a faint dashed line between two marks plus eight rays from the first
 * mark. Each ray aims at a point on the far edges of the box the marks span and runs to the
 * work-space edge on the second mark's side. JudgeSelect and DrawPlot compute the same aim points,
 * at fractions 0.875, 0.75, 0.67 and 0.5 of the box height and width. StartMove sets ActionType
 * and takes a snapshot of the marks into BeginMoveValue, and Moving then drags the whole fan or
 * one mark from that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SELREREX.TradeChart.Common;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
    public class PlotGannLine : PlotBase
    {
        public PlotGannLine()
        {
            LineType = EPlotType.GannLine;
            Desc = "江恩线";
        }

        /// <summary>
        /// Tests the handle squares first, then the base line inside its bounding box, then the
        /// rays. Line hits use a relative 5% band on Y, so where a line is at Y 400 the band runs
        /// from 380 to 420.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0) return false;

            Point pMouse = Graph.GetCrossHairPoint();

            float xBegin = Graph.GetY(OwnedDivID, PointList[0].Value);
            float xEnd = Graph.GetY(OwnedDivID, PointList[1].Value);

            int keyBegin = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int keyEnd = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            float yBegin = Graph.GetX(keyBegin);
            float yEnd = Graph.GetX(keyEnd);

            RectangleF rect = new RectangleF(yBegin - LineWidth * 2.5f, xBegin - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF rect1 = new RectangleF(yEnd - LineWidth * 2.5f, xEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            if (rect.Contains(pMouse) || rect1.Contains(pMouse))
                return true;

            // Aim points on the vertical edge through the second mark, stepped from it toward the
            // first mark's height. Begin (100, 300) and end (200, 200) put pp1 at (200, 287.5) and
            // pp4 at (200, 250). pp11 to pp41 lie on the horizontal edge at the second mark's
            // height, with pp11 at (112.5, 200).
            PointF pp1 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.875f);
            PointF pp2 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.75f);
            PointF pp3 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.67f);
            PointF pp4 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.5f);

            PointF pp11 = new PointF(yEnd - (yEnd - yBegin) * 0.875f, xEnd);
            PointF pp21 = new PointF(yEnd - (yEnd - yBegin) * 0.75f, xEnd);
            PointF pp31 = new PointF(yEnd - (yEnd - yBegin) * 0.67f, xEnd);
            PointF pp41 = new PointF(yEnd - (yEnd - yBegin) * 0.5f, xEnd);

            PointF pp0 = new PointF(yBegin, xBegin);
            double[] param = CommonUtils.GetLineParam(yBegin, xBegin, yEnd, xEnd);

            float minX = yBegin <= yEnd ? yBegin : yEnd;
            float minY = xBegin <= xEnd ? xBegin : xEnd;

            float maxX = yBegin > yEnd ? yBegin : yEnd;
            float maxY = xBegin > xEnd ? xBegin : xEnd;

            // The base line counts only inside the marks' bounding box grown by 2 pixels. When
            // GetLineParam returns null, any point in that box selects.
            if (pMouse.X >= minX - 2 && pMouse.X <= maxX + 2 && pMouse.Y >= minY - 2 && pMouse.Y <= maxY + 2)
            {
                if (param != null)
                {
                    if (pMouse.Y / (pMouse.X * param[0] + param[1]) >= 0.95 && pMouse.Y / (pMouse.X * param[0] + param[1]) <= 1.05)
                        return true;
                }
                else
                    return true;
            }

            List<PointF> plist = new List<PointF>();
            plist.AddRange(new PointF[] { pp1, pp2, pp3, pp4, pp11, pp21, pp31, pp41 });

            // Rays extend only toward the second mark's side, so they are tested only when the
            // mouse is at or beyond the first mark in that direction, with 2 pixels of slack. When
            // both marks share an X, neither branch holds.
            if ((yEnd > yBegin && pMouse.X >= yBegin - 2) || (pMouse.X <= yBegin + 2 && yEnd < yBegin))
            {
                for (int i = 0; i < plist.Count; i++)
                {
                    double[] param1 = CommonUtils.GetLineParam(pp0.X, pp0.Y, plist[i].X, plist[i].Y);
                    if (param1 != null && pMouse.Y / (pMouse.X * param1[0] + param1[1]) >= 0.95 && pMouse.Y / (pMouse.X * param1[0] + param1[1]) <= 1.05)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Either handle square sets ActionType 1 or 2, and any other point sets 0 for a whole-fan
        /// drag. The mouse point and the snapshot of both marks are the origin that Moving works
        /// from.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0) return;

            Point pMouse = Graph.GetCrossHairPoint();
            BeginMovePoint = pMouse;

            ActionType = 0;

            float x1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float x2 = Graph.GetY(OwnedDivID, PointList[1].Value);

            int key1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int key2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            float y1 = Graph.GetX(key1);
            float y2 = Graph.GetX(key2);

            RectangleF rect1 = new RectangleF(y1 - LineWidth * 2.5f, x1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF rect2 = new RectangleF(y2 - LineWidth * 2.5f, x2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            if (rect1.Contains(pMouse))
            {
                ActionType = 1;
                Graph.Cursor = Cursors.SizeNS;
            }
            else if (rect2.Contains(pMouse))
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
        /// Acts only inside the div's plotting band. No order is kept between the marks here, so
        /// they may swap sides or share a record; DrawPlot extends rays to whichever side the
        /// second mark is on.
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0) return;

            Point pMouse = Graph.GetCrossHairPoint();
            ChartDiv div = Graph.DicChartDiv[OwnedDivID];

            if (pMouse.Y >= div.DisplayRectangle.Y + div.TitleHeight)
            {
                if (pMouse.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
                {
                    int key = Graph.GetMouseOverIndex();
                    double value = Graph.GetMouseOverValue();

                    if (key < 0) key = 0;
                    if (key > Graph.LastVisibleRecord - 1) key = Graph.LastVisibleRecord - 1;

                    switch (ActionType)
                    {
                        case 0:
                            double dif = pMouse.Y - BeginMovePoint.Y;
                            double max = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                            double min = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);

                            // A drag of 50 over a 500-pixel work space with max 120 and min 100
                            // gives an offset of −2.
                            double valueOffset = dif / Graph.GetWorkSpaceY(OwnedDivID) * (min - max);

                            int ibegin = Graph.GetIndexByPoint(BeginMovePoint);
                            int iend = Graph.GetIndexByPoint(pMouse);

                            // Both rows shift by the record distance from the drag start, applied
                            // to the snapshot, and each row is clamped to the data.
                            int key1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (iend - ibegin) - 1;
                            int key2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (iend - ibegin) - 1;


                            if (key1 < 0)
                                key1 = 0;
                            else if (key1 > Graph.DataSource.Default.RowCount - 1)
                                key1 = Graph.DataSource.Default.RowCount - 1;

                            if (key2 < 0)
                                key2 = 0;
                            else if (key2 > Graph.DataSource.Default.RowCount - 1)
                                key2 = Graph.DataSource.Default.RowCount - 1;
                            PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(key1)[Graph.XScaleField]), BeginMoveValue[0].Value + valueOffset);
                            PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(key2)[Graph.XScaleField]), BeginMoveValue[1].Value + valueOffset);
                            break;
                        case 1:
                            PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(key)[Graph.XScaleField]), value);
                            break;
                        case 2:
                            PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(key)[Graph.XScaleField]), value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts both marks on the mouse-over record at the value under mp, making a zero-size fan.
        /// It fails when there is no data or when that record lies outside 0 to LastVisibleRecord −
        /// 1.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index1 = Graph.GetMouseOverIndex();

                if (index1 >= 0 && index1 <= Graph.LastVisibleRecord - 1)
                {
                    ChartDiv div = Graph.DicChartDiv[OwnedDivID];

                    ITBRow row1 = Graph.DataSource.Default.GetRow(index1);
                    ITBRow row2 = Graph.DataSource.Default.GetRow(index1);

                    double v1 = Convert.ToDouble(row1[Graph.XScaleField]);
                    double v2 = Convert.ToDouble(row2[Graph.XScaleField]);

                    PointList.Clear();

                    double val = Graph.GetValueByPoint(mp);

                    PointList.Add(new PlotMark(0, v1, val));
                    PointList.Add(new PlotMark(1, v2, val));

                    return true;
                }
            }
            return false;
        }

        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0) return;

            ChartDiv div = Graph.DicChartDiv[OwnedDivID];

            // Antialiasing stays set on g after this method returns.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            float xBegin = Graph.GetY(OwnedDivID, pList[0].Value) - div.DisplayRectangle.Y - div.TitleHeight;
            float xEnd = Graph.GetY(OwnedDivID, pList[1].Value) - div.DisplayRectangle.Y - div.TitleHeight;

            int keyBegin = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int keyEnd = Graph.GetRecordByXValue(pList[1].Key) - 1;

            Brush b = new SolidBrush(curColor);

            // Alpha 150 makes the dashed base line fainter than the rays.
            Pen p = new Pen(Color.FromArgb(150, curColor));
            p.Width = LineWidth;

            float yBegin = Graph.GetX(keyBegin) - Graph.ChartLeftAreaWidth;
            float yEnd = Graph.GetX(keyEnd) - Graph.ChartLeftAreaWidth;


            p.DashStyle = DashStyle.Dash;
            g.DrawLine(p, yBegin, xBegin, yEnd, xEnd);
            p.Dispose();

            p = new Pen(curColor);
            p.Width = LineWidth;

            if (LineStyle != null)
                p.DashPattern = LineStyle;

            // Handles also show when both marks share an X, as right after InitPlot, because no
            // rays are drawn then.
            if (Selected || yBegin == yEnd)
            {
                g.FillRectangle(b, new RectangleF(yBegin - LineWidth * 2.5f, xBegin - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(b, new RectangleF(yEnd - LineWidth * 2.5f, xEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
            }
            // Rays need a non-zero height and width. Because every fraction is below 1, this guard
            // also keeps each aim point at an X different from the first mark's.
            if (yBegin != yEnd && xBegin != xEnd)
            {
                PointF pp1 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.875f);
                PointF pp2 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.75f);
                PointF pp3 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.67f);
                PointF pp4 = new PointF(yEnd, xEnd - (xEnd - xBegin) * 0.5f);

                PointF pp11 = new PointF(yEnd - (yEnd - yBegin) * 0.875f, xEnd);
                PointF pp21 = new PointF(yEnd - (yEnd - yBegin) * 0.75f, xEnd);
                PointF pp31 = new PointF(yEnd - (yEnd - yBegin) * 0.67f, xEnd);
                PointF pp41 = new PointF(yEnd - (yEnd - yBegin) * 0.5f, xEnd);

                PointF p0 = new PointF(yBegin, xBegin);

                List<PointF> plist = new List<PointF>();
                plist.AddRange(new PointF[] { pp1, pp2, pp3, pp4, pp11, pp21, pp31, pp41 });


                for (int i = 0; i < plist.Count; i++)
                {
                    double[] param = CommonUtils.GetLineParam(p0.X, p0.Y, plist[i].X, plist[i].Y);

                    float x = 0;
                    float y = 0;
                    // Extends each ray to the right work-space edge, using k·WorkSpaceX + b, when
                    // the second mark is to the right. Otherwise it extends to the left edge,
                    // where Y is the intercept b.
                    if (yEnd > yBegin)
                    {
                        y = (float)(param[0] * Graph.GetWorkSpaceX() + param[1]);
                        x = Graph.GetWorkSpaceX();
                    }
                    else
                    {
                        y = (float)param[1];
                        x = 0;
                    }


                    g.DrawLine(p, p0.X, p0.Y, x, y);
                }
            }
            b.Dispose();
            p.Dispose();
        }
    }
}
