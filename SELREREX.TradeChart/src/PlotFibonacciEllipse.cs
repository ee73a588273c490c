/*
 * Draws and edits a set of Fibonacci circles defined by two anchor marks, each holding an x-scale
 * key and a value. LineParam converts the marks into a nine-element array of pixel coordinates and
 * radii, and JudgeSelect, StartMove and DrawPlot all read that array. A drag starts with
 * StartMove, which records the hit target in ActionType and copies both marks into BeginMoveValue.
 * Each following Moving call rebuilds the marks from that copy rather than from the previous step.
 * InitPlot puts both marks on the same bar and value, so a new shape begins with zero radius.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 斐波那契圆
    /// </summary>
    public class PlotFibonacciEllipse : PlotBase
    {
        public PlotFibonacciEllipse()
        {
            LineType = EPlotType.FibonacciEllipse;
            Desc = "斐波那契圆";
        }

        /// <summary>
        /// Hit test at the crosshair, in the same chart pixels LineParam returns; false when there
        /// are no marks.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }
            double[] lineParam = GetParam();

            Point mp = Graph.GetCrossHairPoint();
            float x1 = (float)lineParam[0];
            float y1 = (float)lineParam[1];
            float x2 = (float)lineParam[2];
            float y2 = (float)lineParam[3];
            // Handle squares are 5 × LineWidth wide and centred on each anchor; with LineWidth 2
            // the box reaches 5 pixels each way. DrawPlot fills the same squares when the shape is
            // selected.
            RectangleF r1 = new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF r2 = new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            if (r1.Contains(mp) || r2.Contains(mp))
            {
                return true;
            }
            PointF xo = new PointF(mp.X-x1, mp.Y-y1);
            // The squared distance from the first anchor, the shared centre of all circles, is
            // compared with the squared radius so no square root is needed.
            float lv= (xo.X*xo.X + xo.Y*xo.Y);
            // Indices 4 to 8 are the 23.6%, 38.2%, 50%, 61.8% and 100% radii.
            for (int i = 4; i < lineParam.Length; i++)
            {
                float radius = (float)lineParam[i];
                // A squared ratio between 0.9 and 1.1 is a distance between about 0.949 and 1.049
                // of the radius. For radius 100, the cursor selects the shape anywhere from
                // roughly 94.9 to 104.9 pixels from the centre.
                if (lv / (radius*radius) >= 0.9 && lv / (radius * radius) <= 1.1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Chooses the drag action from where the press landed. It also freezes the start point and
        /// both marks, which Moving uses as a fixed reference so offsets do not accumulate.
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

            double[] lineParam = GetParam();

            float x1 = (float)lineParam[0];
            float y1 = (float)lineParam[1];
            float x2 = (float)lineParam[2];
            float y2 = (float)lineParam[3];
            RectangleF r1 = new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);
            RectangleF r2 = new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5);

            // ActionType 1 drags the first anchor (the centre), 2 drags the second (the radius
            // point), and 0 drags the whole shape. The first handle wins if both squares overlap.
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
        /// Does nothing while the cursor is above the div's plot area (over the title) or below it
        /// (over the x scale).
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
                    // The hovered bar is clamped to [0, LastVisibleRecord − 1] so a dragged handle
                    // stays on a visible bar.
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
                                // Turns vertical pixel movement into a value shift, negated
                                // because screen y grows downward. Example: dy = 20, height 200,
                                // max 110, min 100 gives dv = 20 / 200 × (100 − 110) = −1.
                                double dy = mp.Y - BeginMovePoint.Y;
                                double maxV = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                                double minV = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                                double dv = dy / Graph.GetWorkSpaceY(OwnedDivID, null) * (minV - maxV);
                                int bindex = Graph.GetIndexByPoint(BeginMovePoint);
                                int aindex = Graph.GetIndexByPoint(mp);

                                // The original record of each anchor plus the bars crossed by the
                                // cursor. The −1 matches the offset LineParam subtracts from
                                // GetRecordByXValue.
                                int r1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + aindex - bindex - 1;
                                int r2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + aindex - bindex - 1;
                                // Clamping keeps GetRow valid when the shape is dragged past
                                // either end of the data.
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
                                // Keys are re-read from the target rows, so anchors stay on real
                                // bars, and both anchors shift by the same dv.
                                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(r1)[Graph.XScaleField]), BeginMoveValue[0].Value + dv);
                                PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(r2)[Graph.XScaleField]), BeginMoveValue[1].Value + dv);
                            }
                            break;
                        case 1:
                            // A dragged handle snaps to the hovered bar and the value under the
                            // cursor.
                            PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), v);
                            break;
                        case 2:
                            PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), v);
                            break;
                    }

                }
            }
        }
        public double[] GetParam()
        {
            return LineParam(PointList);
        }
        /// <summary>
        /// Returns [x1, y1, x2, y2, r×0.236, r×0.382, r×0.5, r×0.618, r], with r the distance
        /// between the anchors, or null for an empty list. Example: anchors 30 px apart
        /// horizontally and 40 px vertically give r = 50 and radii 11.8, 19.1, 25, 30.9 and 50.
        /// </summary>
        public double[] LineParam(List<PlotMark> pList)
        {
            if (pList.Count == 0)
            {
                return null;
            }
            int i1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int i2 = Graph.GetRecordByXValue(pList[1].Key) - 1;
            float x1 = Graph.GetX(i1);
            float x2 = Graph.GetX(i2);
            float y1 = Graph.GetY(OwnedDivID, pList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, pList[1].Value);
            double radius = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));

            double ratio1 = radius * 0.236;
            double ratio2 = radius * 0.382;
            double ratio3 = radius * 0.500;
            double ratio4 = radius * 0.618;
            return new double[] { x1, y1, x2, y2, ratio1, ratio2, ratio3, ratio4, radius };
        }
        /// <summary>
        /// Both marks start identical at the clicked point. Returns false when the data source has
        /// no rows.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index = Graph.GetIndexByPoint(mp);
                double v = Graph.GetValueByPoint(mp);
                double x = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                PointList.Clear();
                PointList.Add(new PlotMark(0, x, v));
                PointList.Add(new PlotMark(1, x, v));
                return true;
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
            Pen drawPen = new Pen(curColor);
            Brush drawBrush = new SolidBrush(curColor);
            drawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            drawPen.Width = LineWidth;
            double[] lineParam = LineParam(pList);
            // Subtracting the left area width and the div's top and title height moves chart
            // pixels into the area g draws in.
            float x1 = (float)lineParam[0] - Graph.ChartLeftAreaWidth;
            float y1 = (float)lineParam[1] - drawDiv.DisplayRectangle.Y - drawDiv.TitleHeight;
            float x2 = (float)lineParam[2] - Graph.ChartLeftAreaWidth;
            float y2 = (float)lineParam[3] - drawDiv.DisplayRectangle.Y - drawDiv.TitleHeight;
            g.DrawLine(drawPen, x1, y1, x2, y2);
            // Each radius is raised to at least 4 pixels so coincident anchors still show circles.
            // For example, r = 10 gives 4, 4, 5, 6.18 and 10.
            float ratio1 = ((float)lineParam[4] >= 4 ? (float)lineParam[4] : 4);
            float ratio2 = ((float)lineParam[5] >= 4 ? (float)lineParam[5] : 4);
            float ratio3 = ((float)lineParam[6] >= 4 ? (float)lineParam[6] : 4);
            float ratio4 = ((float)lineParam[7] >= 4 ? (float)lineParam[7] : 4);
            float radius = ((float)lineParam[8] >= 4 ? (float)lineParam[8] : 4);



            {
                drawPen.Width = LineWidth;
                if (LineStyle != null)
                {
                    drawPen.DashPattern = LineStyle;
                }
                else
                {
                    drawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                // DrawEllipse takes the bounding square, so its corner is the centre minus the
                // radius and its side is twice the radius.
                g.DrawEllipse(drawPen, x1 - ratio1, y1 - ratio1, ratio1 * 2, ratio1 * 2);
                g.DrawEllipse(drawPen, x1 - ratio2, y1 - ratio2, ratio2 * 2, ratio2 * 2);
                g.DrawEllipse(drawPen, x1 - ratio3, y1 - ratio3, ratio3 * 2, ratio3 * 2);
                g.DrawEllipse(drawPen, x1 - ratio4, y1 - ratio4, ratio4 * 2, ratio4 * 2);
                g.DrawEllipse(drawPen, x1 - radius, y1 - radius, radius * 2, radius * 2);
                if (Selected)
                {
                    g.FillRectangle(drawBrush, new RectangleF(x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                    g.FillRectangle(drawBrush, new RectangleF(x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                }
                Font drawFont=CommonUtils.GetDefaultFont(10);
                StringFormat drawFormat=new StringFormat();
                // Each label is measured so that its right edge sits at the centre's x and its
                // bottom edge on top of its circle.
                SizeF fSize =g.MeasureString("23.6%",drawFont,1000,drawFormat);
                g.DrawString("23.6%", drawFont, drawBrush,new PointF(x1-fSize.Width,y1 - ratio1-fSize.Height));
                fSize = g.MeasureString("38.2%", drawFont, 1000, drawFormat);
                g.DrawString("38.2%", drawFont, drawBrush, new PointF(x1 - fSize.Width, y1 - ratio2 - fSize.Height));
                fSize = g.MeasureString("50.0%", drawFont, 1000, drawFormat);
                g.DrawString("50.0%", drawFont, drawBrush, new PointF(x1 - fSize.Width, y1 - ratio3 - fSize.Height));
                fSize = g.MeasureString("61.8%", drawFont, 1000, drawFormat);
                g.DrawString("61.8%", drawFont, drawBrush, new PointF(x1 - fSize.Width, y1 - ratio4 - fSize.Height));
                fSize = g.MeasureString("100%", drawFont, 1000, drawFormat);
                g.DrawString("100%", drawFont, drawBrush, new PointF(x1 - fSize.Width, y1 - radius - fSize.Height));
                drawFont.Dispose();
                drawPen.Dispose();
                drawFormat.Dispose();
                drawBrush.Dispose();
                return;
            }
        }
    }
}
