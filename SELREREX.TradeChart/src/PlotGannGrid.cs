/*
 * Draws and edits a Gann grid from two plot marks. The first mark sets a corner pixel, and the
 * horizontal pixel gap to the second mark's record sets the cell size. The second handle is always
 * placed that many pixels above the first, on a 45-degree diagonal. JudgeSelect and DrawPlot get
 * slope and intercept for two mirrored diagonals from CommonUtils.GetLineParam, and GetPointList
 * tiles each one across the work space. StartMove takes a snapshot of the marks into
 * BeginMoveValue and picks ActionType, which each later Moving call reads to drag either the whole
 * grid or one handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Once InitPlot succeeds, PointList holds two marks. Each method returns early on an empty
    /// list and otherwise reads indexes 0 and 1.
    /// </summary>
    public class PlotGannGrid : PlotBase
    {
        public PlotGannGrid()
        {
            LineType = EPlotType.GannGrid;
            Desc = "江恩网格";
        }

        /// <summary>
        /// Tests the crosshair in this order: the two handle squares, then the lattice nodes, then
        /// the two diagonal families. A hit on a lattice node also moves both marks, so calling
        /// this can change PointList.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
                return false;

            double valueBegin = PointList[0].Value;
            double valueEnd = PointList[1].Value;

            ChartDiv div = Graph.DicChartDiv[OwnedDivID];

            // Record positions minus one give the row indexes that Moving and InitPlot pass to
            // GetRow.
            int keyBegin = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int keyEnd = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            Point pMouse = Graph.GetCrossHairPoint();

            // yBegin and yEnd hold horizontal pixels, and xBegin and xEnd hold vertical ones. With
            // yBegin 100, yEnd 140 and xBegin 300, the second handle lands at xEnd 260. The second
            // mark's value takes no part in this.
            float yBegin = Graph.GetX(keyBegin);
            float yEnd = Graph.GetX(keyEnd);

            float xBegin = Graph.GetY(OwnedDivID, valueBegin);
            float xEnd = xBegin - (yEnd - yBegin);

            // Each handle square is 5 × LineWidth wide and centred on its handle, so LineWidth 2
            // gives a 10-pixel square.
            RectangleF rect = new RectangleF(yBegin - LineWidth * 2.5f, xBegin - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF rect1 = new RectangleF(yEnd - LineWidth * 2.5f, xEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            if (rect.Contains(pMouse) || rect1.Contains(pMouse))
                return true;

            // Accepts the mouse near a lattice node spaced one cell apart, measured from the first
            // handle along both axes. Float % keeps the dividend's sign, so with a cell of 40 an X
            // offset of 82 leaves 2. A zero cell makes % return NaN, and the test is then false.
            if ((pMouse.X - yBegin) % (yEnd - yBegin) >= -3f * LineWidth && (pMouse.X - yBegin) % (yEnd - yBegin) <= 3f * LineWidth &&
                (pMouse.Y - xBegin) % (yEnd - yBegin) >= -3f * LineWidth && (pMouse.Y - xBegin) % (yEnd - yBegin) <= 3f * LineWidth)
            {
                int key = Graph.GetMouseOverIndex();
                double value = Graph.GetMouseOverValue();

                if (key < 0) key = 0;
                if (key > Graph.LastVisibleRecord - 1) key = Graph.LastVisibleRecord - 1;

                // Moves both marks to the mouse record and value while keeping their record span.
                // This happens only when the far mark still lands at or before the last visible
                // record. For example, mouse record 50, span 10 and LastVisibleRecord 100 put the
                // marks on rows 50 and 60.
                if (key + (keyEnd - keyBegin) <= Graph.LastVisibleRecord - 1)
                {
                    PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(key)[Graph.XScaleField]), value);
                    PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(key + (keyEnd - keyBegin))[Graph.XScaleField]), value);

                    return true;
                }
            }

            double[] param;

            // First family: diagonals parallel to the line between the handles. The test below
            // uses param as Y = param[0]·X + param[1]. A null param skips the family.
            param = CommonUtils.GetLineParam(yBegin, xBegin, yEnd, xEnd);
            if (param != null)
            {
                List<PointF> plist = GetPointList(yBegin, xBegin, yEnd, xEnd, param);

                for (int i = 0; i < plist.Count; i++)
                {
                    // GetPointList returns endpoint pairs, so every odd index closes a segment
                    // with the entry before it.
                    if ((i + 1) % 2 == 0)
                    {
                        PointF fstart = plist[i - 1];
                        PointF fend = plist[i];

                        double[] param1 = CommonUtils.GetLineParam(fstart.X, fstart.Y, fend.X, fend.Y);

                        // Hit when the mouse Y is within 5% of the segment's Y at the mouse X. The
                        // band grows with Y: where the line is at 200, it runs from 190 to 210.
                        if (pMouse.Y / (pMouse.X * param1[0] + param1[1]) >= 0.95 && pMouse.Y / (pMouse.X * param1[0] + param1[1]) <= 1.05)
                            return true;
                    }
                }
            }

            // Mirrored family: the line from the first handle to the point one cell to its left at
            // height xEnd. It has the opposite slope, so the two families cross into a lattice.
            param = CommonUtils.GetLineParam(yBegin, xBegin, yBegin - (yEnd - yBegin), xEnd);
            if (param != null)
            {
                List<PointF> plist = GetPointList(yBegin, xBegin, yEnd, xEnd, param);

                for (int i = 0; i < plist.Count; i++)
                {
                    if ((i + 1) % 2 == 0)
                    {
                        PointF fstart = plist[i - 1];
                        PointF fend = plist[i];

                        double[] param1 = CommonUtils.GetLineParam(fstart.X, fstart.Y, fend.X, fend.Y);

                        if (pMouse.Y / (pMouse.X * param1[0] + param1[1]) >= 0.95 && pMouse.Y / (pMouse.X * param1[0] + param1[1]) <= 1.05)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ActionType 1 grabs the first handle and 2 grabs the computed second handle, each within
        /// ±2.5 × LineWidth. Any other point gives 0, which drags the whole grid. BeginMovePoint
        /// and BeginMoveValue are the fixed origin that every later Moving call measures from.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0) return;

            Point pMouse = Graph.GetCrossHairPoint();
            BeginMovePoint = pMouse;

            ActionType = 0;

            int keyBegin = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int keyEnd = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            float yBegin = Graph.GetX(keyBegin);
            float yEnd = Graph.GetX(keyEnd);

            float xBegin = Graph.GetY(OwnedDivID, PointList[0].Value);
            float xEnd = xBegin - (yEnd - yBegin);

            if (pMouse.X >= yBegin - 2.5f * LineWidth && pMouse.X <= yBegin + 2.5f * LineWidth && pMouse.Y >= xBegin - 2.5f * LineWidth && pMouse.Y <= xBegin + 2.5f * LineWidth)
            {
                Graph.Cursor = Cursors.SizeNS;
                ActionType = 1;
            }
            else if (pMouse.X >= yEnd - 2.5f * LineWidth && pMouse.X <= yEnd + 2.5f * LineWidth && pMouse.Y >= xEnd - 2.5f * LineWidth && pMouse.Y <= xEnd + 2.5f * LineWidth)
            {
                Graph.Cursor = Cursors.SizeWE;
                ActionType = 2;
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

        public override void Moving()
        {
            if (PointList.Count == 0) return;

            Point pMouse = Graph.GetCrossHairPoint();
            ChartDiv div = Graph.DicChartDiv[OwnedDivID];

            // Only positions inside the div's plotting band, below the title and above the X
            // scale, change the marks.
            if (pMouse.Y >= div.DisplayRectangle.Y + div.TitleHeight)
            {
                if (pMouse.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
                {
                    int key = Graph.GetMouseOverIndex();
                    double value = Graph.GetMouseOverValue();

                    if (key < 0) key = 0;
                    if (key > Graph.LastVisibleRecord - 1) key = Graph.LastVisibleRecord - 1;

                    int keyBegin = Graph.GetRecordByXValue(PointList[0].Key) - 1;
                    int keyEnd = Graph.GetRecordByXValue(PointList[1].Key) - 1;

                    switch (ActionType)
                    {
                        case 0:
                            // Turns the pixel drag into a value shift. A drag of 50 over a
                            // 500-pixel work space with max 120 and min 100 gives 50 / 500 × (100
                            // − 120) = −2, so dragging down lowers the value.
                            double dif = pMouse.Y - BeginMovePoint.Y;
                            double max = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                            double min = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);

                            double valueOffset = dif / Graph.GetWorkSpaceY(OwnedDivID) * (min - max);

                            int ibegin = Graph.GetIndexByPoint(BeginMovePoint);
                            int iend = Graph.GetIndexByPoint(pMouse);

                            // The record shift is applied to the snapshot rather than to the
                            // current marks, so repeated Moving calls do not add up.
                            int keyBegin1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (iend - ibegin) - 1;
                            int keyEnd1 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (iend - ibegin) - 1;

                            if (keyBegin1 < 0)
                                keyBegin1 = 0;
                            else if (keyBegin1 > Graph.DataSource.Default.RowCount - 1)
                                keyBegin1 = Graph.DataSource.Default.RowCount - 1;

                            if (keyEnd1 < 0)
                                keyEnd1 = 0;
                            else if (keyEnd1 > Graph.DataSource.Default.RowCount - 1)
                                keyEnd1 = Graph.DataSource.Default.RowCount - 1;

                            // Each row is clamped to the data. If both rows clamp to the same row,
                            // the update is skipped, which keeps the cell width non-zero.
                            if (keyEnd1 != keyBegin1)
                            {
                                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(keyBegin1)[Graph.XScaleField]), BeginMoveValue[0].Value + valueOffset);
                                PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(keyEnd1)[Graph.XScaleField]), BeginMoveValue[1].Value + valueOffset);
                            }
                            break;
                        case 1:
                            // Each handle moves only while the first mark stays left of the
                            // second, so the cell width stays positive.
                            if (key < keyEnd)
                                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(key)[Graph.XScaleField]), value);
                            break;
                        case 2:
                            if (key > keyBegin)
                                PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(key)[Graph.XScaleField]), value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Places the marks at 50% and 55% of the visible span, both at the value under mp.
        /// FirstVisibleRecord 1 and LastVisibleRecord 101 give rows 50 and 55. Integer division can
        /// make the two rows equal: a span of 10 gives 5 and 5, and then no grid is created.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int first = Graph.LastVisibleRecord - Graph.FirstVisibleRecord;

                int index1 = Graph.FirstVisibleRecord - 1 + first / 2;
                int index2 = Graph.FirstVisibleRecord - 1 + first * 11 / 20;

                if (index1 == index2) return false;

                ChartDiv div = Graph.DicChartDiv[OwnedDivID];

                ITBRow row1 = Graph.DataSource.Default.GetRow(index1);
                ITBRow row2 = Graph.DataSource.Default.GetRow(index2);

                double v1 = Convert.ToDouble(row1[Graph.XScaleField]);
                double v2 = Convert.ToDouble(row2[Graph.XScaleField]);

                PointList.Clear();

                double val = Graph.GetValueByPoint(mp);

                PointList.Add(new PlotMark(0, v1, val));
                PointList.Add(new PlotMark(1, v2, val));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns p and every position a whole number of steps from it that lies within [begin,
        /// end], sorted. For example, p 25 in 0 to 100 with step 40 gives 25 and 65. p itself may
        /// lie outside the range. The loops end only by passing begin and end, so step must be
        /// positive.
        /// </summary>
        public List<float> GetVisiblePoint(float p, float begin, float end, float step)
        {
            float p1 = p;
            List<float> colList = new List<float>();
            if ((p1 >= begin) && (p1 <= end))
                colList.Add(p1);
            while (p1 >= begin)
            {
                p1 -= step;
                if (p1 >= begin)
                    colList.Add(p1);

            }

            p1 = p;
            while (p1 <= end)
            {
                p1 += step;
                if (p1 <= end)
                    colList.Add(p1);
            }
            colList.Sort();
            return colList;
        }

        /// <summary>
        /// Tiles the line Y = k·X + b across the work space as parallel copies, spaced 2 × (x2 −
        /// x1) apart along each edge. Each copy is returned as a consecutive pair of edge
        /// endpoints.
        /// </summary>
        public List<PointF> GetPointList(float x1, float y1, float x2, float y2, double[] param)
        {
            List<PointF> plist = new List<PointF>();

            double k = param[0];
            double b = param[1];

            // x is the line's Y at the left edge, and y is its Y at the right edge.
            float x = (float)b;
            float y = (float)(k * Graph.GetWorkSpaceX() + b);


            float pox = (float)-(b / k);//直线与上边界交点
            float poy = (float)((Graph.GetWorkSpaceY(OwnedDivID) - b) / k);//直线与下边界交点

            // A copy crossing the top edge runs to the bottom, shifted by poy − pox. A copy
            // crossing the left edge runs to the right, shifted by y − x.
            List<float> vPoints2 = GetVisiblePoint(pox, 0, Graph.GetWorkSpaceX(), (x2 - x1) * 2);
            List<float> hPoints = GetVisiblePoint(x, 0, Graph.GetWorkSpaceY(OwnedDivID), (x2 - x1) * 2);

            for (int i = 0; i < vPoints2.Count; i++)
            {
                plist.Add(new PointF(vPoints2[i], 0));
                plist.Add(new PointF(vPoints2[i] + (poy - pox), Graph.GetWorkSpaceY(OwnedDivID)));
            }

            for (int j = 0; j < hPoints.Count; j++)
            {
                plist.Add(new PointF(0, hPoints[j]));
                plist.Add(new PointF(Graph.GetWorkSpaceX(), hPoints[j] + (y - x)));
            }

            // Copies that enter only through the bottom or right edge are added from that side. A
            // copy already found from the top or left edge is skipped by matching its shifted
            // coordinate.
            List<float> vPoints1 = GetVisiblePoint(poy, 0, Graph.GetWorkSpaceX(), (x2 - x1) * 2);
            List<float> hPoints2 = GetVisiblePoint(y, 0, Graph.GetWorkSpaceY(OwnedDivID), (x2 - x1) * 2);

            for (int i = 0; i < vPoints1.Count; i++)
            {
                if (!vPoints2.Contains(vPoints1[i] - (poy - pox)))
                {
                    plist.Add(new PointF(vPoints1[i], Graph.GetWorkSpaceY(OwnedDivID)));
                    plist.Add(new PointF(vPoints1[i] - (poy - pox), 0));
                }
            }

            for (int j = 0; j < hPoints2.Count; j++)
            {
                if (!hPoints.Contains(hPoints2[j] - (y - x)))
                {
                    plist.Add(new PointF(Graph.GetWorkSpaceX(), hPoints2[j]));
                    plist.Add(new PointF(0, hPoints2[j] - (y - x)));
                }
            }
            return plist;
        }

        /// <summary>
        /// Returns null when param is null. Otherwise it returns a path the caller must dispose,
        /// which DrawPlot does with using. CloseFigure after each line starts a new figure, so
        /// DrawPath does not join consecutive segments.
        /// </summary>
        public GraphicsPath GetGP(float x1, float y1, float x2, float y2, double[] param)
        {
            if (param != null)
            {
                GraphicsPath gp = new GraphicsPath();

                List<PointF> plist = GetPointList(x1, y1, x2, y2, param);

                for (int i = 0; i < plist.Count; i++)
                {
                    if ((i + 1) % 2 == 0)
                    {
                        PointF fstart = plist[i - 1];
                        PointF fend = plist[i];

                        gp.AddLine(fstart, fend);
                        gp.CloseFigure();
                    }
                }
                double k = param[0];
                double b = param[1];

                float x = (float)b;
                float y = (float)(k * Graph.GetWorkSpaceX() + b);


                float pox = (float)-(b / k);//直线与上边界交点
                float poy = (float)((Graph.GetWorkSpaceY(OwnedDivID) - b) / k);//直线与下边界交点

                List<float> vPoints2 = GetVisiblePoint(pox, 0, Graph.GetWorkSpaceX(), (x2 - x1) * 2);
                List<float> hPoints = GetVisiblePoint(x, 0, Graph.GetWorkSpaceY(OwnedDivID), (x2 - x1) * 2);
                for (int i = 0; i < vPoints2.Count; i++)
                {
                    gp.AddLine(vPoints2[i], 0, vPoints2[i] + (poy - pox), Graph.GetWorkSpaceY(OwnedDivID));
                    gp.CloseFigure();
                }
                for (int i = 0; i < hPoints.Count; i++)
                {
                    gp.AddLine(0, hPoints[i], Graph.GetWorkSpaceX(), hPoints[i] + (y - x));
                    gp.CloseFigure();
                }

                List<float> vPoints1 = GetVisiblePoint(poy, 0, Graph.GetWorkSpaceX(), (x2 - x1) * 2);
                List<float> hPoints2 = GetVisiblePoint(y, 0, Graph.GetWorkSpaceY(OwnedDivID), (x2 - x1) * 2);
                for (int i = 0; i < vPoints1.Count; i++)
                {
                    if (!vPoints2.Contains(vPoints1[i] - (poy - pox)))
                    {
                        gp.AddLine(vPoints1[i], Graph.GetWorkSpaceY(OwnedDivID), vPoints1[i] - (poy - pox), 0);
                        gp.CloseFigure();
                    }
                }

                for (int i = 0; i < hPoints2.Count; i++)
                {
                    if (!hPoints.Contains(hPoints2[i] - (y - x)))
                    {
                        gp.AddLine(Graph.GetWorkSpaceX(), hPoints2[i], 0, hPoints2[i] - (y - x));
                        gp.CloseFigure();
                    }
                }

                return gp;
            }
            return null;
        }

        /// <summary>
        /// Draws from pList rather than PointList. It subtracts the left area width and the div's
        /// top plus title height, giving the work-space frame whose 0-based edges GetPointList
        /// assumes.
        /// </summary>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0) return;

            double valueBegin = pList[0].Value;
            double valueEnd = pList[1].Value;

            ChartDiv div = Graph.DicChartDiv[OwnedDivID];

            int keyBegin = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int keyEnd = Graph.GetRecordByXValue(pList[1].Key) - 1;

            float yBegin = Graph.GetX(keyBegin) - Graph.ChartLeftAreaWidth;
            float yEnd = Graph.GetX(keyEnd) - Graph.ChartLeftAreaWidth;

            float xBegin = Graph.GetY(OwnedDivID, valueBegin) - div.DisplayRectangle.Y - div.TitleHeight;
            float xEnd = xBegin - (yEnd - yBegin);

            Brush b = new SolidBrush(curColor);

            Pen p = new Pen(b);
            p.Width = LineWidth;
            if (LineStyle != null)
                p.DashPattern = LineStyle;

            double[] param = CommonUtils.GetLineParam(yBegin, xBegin, yEnd, xEnd);
            if (param != null)
            {
                using (GraphicsPath gpath = GetGP(yBegin, xBegin, yEnd, xEnd, param))
                {
                    g.DrawPath(p, gpath);
                }
            } 
            
            param = CommonUtils.GetLineParam(yBegin, xBegin, yBegin - (yEnd - yBegin), xEnd);
            if (param != null)
            {
                using (GraphicsPath gpath1 = GetGP(yBegin, xBegin, yEnd, xEnd, param))
                {
                    g.DrawPath(p, gpath1);
                }
            }

            // Handles are filled only when selected, matching the squares that JudgeSelect tests.
            if (Selected)
            {
                g.FillRectangle(b, new RectangleF(yBegin - LineWidth * 2.5f, xBegin - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(b, new RectangleF(yEnd - LineWidth * 2.5f, xEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
            }

            p.Dispose();
            b.Dispose();
        }
    }
}
