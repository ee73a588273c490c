/*
 * Draws a percentage retracement tool. Two marks share one X key and hold two price values, and
 * five horizontal lines are drawn at 0%, 25%, 50%, 75% and 100% of the pixel distance between
 * them. InitPlot places both marks at the middle visible record. StartMove decides which part the
 * cursor grabbed and snapshots the marks, and Moving then edits one mark or shifts both. GetParam
 * turns the marks into the five pixel levels that JudgeSelect and DrawPlot both use, so hit
 * testing matches what is drawn; marks 0 and 1 are indexed directly once PointList is non-empty.
 */
#pragma warning disable 1591

namespace SELREREX.TradeChart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class PlotPercent : PlotBase
    {
        public PlotPercent()
        {
            LineType = EPlotType.Percent;
            Desc = "百分比线";
        }

        /// <summary>
        /// Hit test against the five levels. The crosshair counts only between the bottom of the
        /// title and the top of the X scale, and only within LineWidth * 2.5 pixels of a level. A
        /// hit also moves both marks' X key to the row in the middle of the visible range and keeps
        /// their values, so the handles drawn by DrawPlot come back into view.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }

            Point curPoint = Graph.GetCrossHairPoint();
            // Pixel Y levels in control coordinates, ordered from the first mark to the second.
            double[] ys = GetParam();
            float topBorder = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Y + Graph.DicChartDiv[OwnedDivID].TitleHeight;
            float botBorder = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Bottom - Graph.DicChartDiv[OwnedDivID].XScale.Height;
            if (curPoint.Y >= topBorder && curPoint.Y <= botBorder)
            {
                foreach (double y in ys)
                {
                    if (curPoint.Y >= y - (LineWidth * 2.5) && curPoint.Y <= y + (LineWidth * 2.5))
                    {
                        // With no rows there is no X key to read, so the marks stay as they are
                        // but the hit still counts.
                        if (Graph.DataSource.Default.RowCount > 0)
                        {
                            int visibleSpan = Graph.LastVisibleRecord - Graph.FirstVisibleRecord;
                            // Example: visible records 11 to 31 give visibleSpan 20 and index 10 + 10 =
                            // 20, a zero-based row.
                            int index = (Graph.FirstVisibleRecord - 1) + (visibleSpan / 2);
                            var chartArea = Graph.DicChartDiv[OwnedDivID];
                            double p1 = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                            double p1v = PointList[0].Value;
                            double p2v = PointList[1].Value;
                            PointList.Clear();
                            PointList.Add(new PlotMark(0, p1, p1v));
                            PointList.Add(new PlotMark(1, p1, p2v));
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Decides what a drag will change and snapshots both marks into BeginMoveValue so Moving
        /// works from the starting state. The handles are squares of side LineWidth * 5, centred at
        /// the X of the key record and the Y of each mark. ActionType 1 moves the second mark, 0
        /// moves the first, and 2 drags both lines.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }

            Point curPoint = Graph.GetCrossHairPoint();
            BeginMovePoint = curPoint;
            double ty = Graph.GetY(OwnedDivID, PointList[0].Value, null, null);
            double vy = Graph.GetY(OwnedDivID, PointList[1].Value, null, null);
            int t1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int t2 = Graph.GetRecordByXValue(PointList[1].Key);
            float topBorder = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Y;
            float topTitleBorder = Graph.DicChartDiv[OwnedDivID].TitleHeight;
            float botBorder = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Bottom;
            float botBorderWithXScale = Graph.DicChartDiv[OwnedDivID].XScale.Height;
            float px = Graph.GetX(t1);
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);
            ActionType = -1;
            if (curPoint.X >= px - (LineWidth * 2.5) && curPoint.X <= px + (LineWidth * 2.5))
            {
                // The second mark is tested first, so when the handles overlap, as they do right
                // after InitPlot, the drag moves the second mark.
                if (curPoint.Y >= vy - (LineWidth * 2.5) && curPoint.Y <= vy + (LineWidth * 2.5))
                {
                    Graph.Cursor = Cursors.SizeWE;
                    ActionType = 1;
                    return;
                }

                if (curPoint.Y >= ty - (LineWidth * 2.5) && curPoint.Y <= ty + (LineWidth * 2.5))
                {
                    Graph.Cursor = Cursors.SizeWE;
                    ActionType = 0;
                    return;
                }
            }

            Graph.Cursor = Cursors.Hand;
            ActionType = 2;
        }

        /// <summary>
        /// Applies the drag chosen in StartMove, but only while the crosshair is inside the plot
        /// area between the title and the X scale. Outside it the marks keep their last position.
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0)
            {
                return;
            }

            Point curPoint = Graph.GetCrossHairPoint();
            var chartArea = Graph.DicChartDiv[OwnedDivID];
            if (curPoint.Y >= chartArea.DisplayRectangle.Y + chartArea.TitleHeight && curPoint.Y <= chartArea.DisplayRectangle.Bottom - chartArea.XScale.Height)
            {
                int overIndex = Graph.GetMouseOverIndex();
                double overValue = Graph.GetMouseOverValue();
                // Clamps the hovered row to 0..LastVisibleRecord-1 so GetRow is never asked for a
                // row before the start or past the visible end.
                if (overIndex < 0)
                {
                    overIndex = 0;
                }

                if (overIndex > Graph.LastVisibleRecord - 1)
                {
                    overIndex = Graph.LastVisibleRecord - 1;
                }

                switch (ActionType)
                {
                    case 0: // 如果选中的是第一条线  
                        PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                        break;
                    case 1: // 如果选中的是第二条线  
                        PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                        break;

                    // Now, moving the Whole lines if the ActionType == 2  
                    case 2:
                        // Converts the vertical drag in pixels into a value change across the
                        // visible range. The offset is measured from BeginMovePoint and added to
                        // the snapshot, so it does not accumulate. Example: workspace height 400,
                        // max 110, min 90 and a 40-pixel drag down give 40 / 400 * (90 - 110) =
                        // -2, which lowers both marks by 2. X keys stay the same.
                        double yOffset = curPoint.Y - BeginMovePoint.Y;
                        double maxValue = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                        double minValue = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                        double valueOffset = (yOffset / Graph.GetWorkSpaceY(OwnedDivID)) * (minValue - maxValue);
                        PointList[0] = new PlotMark(0, BeginMoveValue[0].Key, BeginMoveValue[0].Value + valueOffset);
                        PointList[1] = new PlotMark(1, BeginMoveValue[1].Key, BeginMoveValue[1].Value + valueOffset);
                        break;
                }
            }
        }

        public double[] GetParam()
        {
            return GetParam(PointList);
        }

        /// <summary>
        /// Both branches place the inner levels a quarter, a half and three quarters of the way
        /// from the first mark's Y to the second's. Example: ty 100 and vy 200 give 100, 125, 150,
        /// 175, 200, while ty 200 and vy 100 give 200, 175, 150, 125, 100. Returns null for an
        /// empty list.
        /// </summary>
        public double[] GetParam(List<PlotMark> pList)
        {
            if (pList.Count == 0)
            {
                return null;
            }

            float ty = Graph.GetY(OwnedDivID, pList[0].Value, null, null);
            float vy = Graph.GetY(OwnedDivID, pList[1].Value, null, null);
            float ry1 = (ty <= vy) ? ty + ((vy - ty) / 4) : vy + ((ty - vy) * 3 / 4);
            float ry2 = (ty <= vy) ? ty + ((vy - ty) / 2) : vy + ((ty - vy) / 2);
            float ry3 = (ty <= vy) ? ty + ((vy - ty) * 3 / 4) : vy + ((ty - vy) / 4);
            return new double[] { ty, ry1, ry2, ry3, vy };
        }

        /// <summary>
        /// Places both marks at the middle visible record with the value under the click, so the
        /// five levels start on top of each other until a mark is dragged away. Returns false when
        /// there are no rows.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int visibleSpan = Graph.LastVisibleRecord - Graph.FirstVisibleRecord;
                int index = (Graph.FirstVisibleRecord - 1) + (visibleSpan / 2);
                var chartArea = Graph.DicChartDiv[OwnedDivID];
                double p1 = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                PointList.Clear();
                double p1v = Graph.GetValueByPoint(mp);
                double p2v = Graph.GetValueByPoint(mp);
                PointList.Add(new PlotMark(0, p1, p1v));
                PointList.Add(new PlotMark(1, p1, p2v));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws in coordinates relative to the plot area. The area's top and title height are
        /// removed from Y, and the left axis width from X.
        /// </summary>
        public override void DrawPlot(System.Drawing.Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }

            var chartArea = Graph.DicChartDiv[OwnedDivID];
            float ty = Graph.GetY(OwnedDivID, pList[0].Value, null, null) - chartArea.DisplayRectangle.Y - chartArea.TitleHeight;
            float vy = Graph.GetY(OwnedDivID, pList[1].Value, null, null) - chartArea.DisplayRectangle.Y - chartArea.TitleHeight;
            int t1 = Graph.GetRecordByXValue(pList[0].Key) - 1;   // 获取index  
            int t2 = Graph.GetRecordByXValue(pList[1].Key);
            float px = Graph.GetX(t1) - Graph.ChartLeftAreaWidth;
            Brush myBrush = new SolidBrush(curColor);
            Pen myPen = new Pen(myBrush);
            myPen.Width = LineWidth;
            if (LineStyle != null)
            {
                myPen.DashPattern = LineStyle;
            }

            StringFormat sf = new StringFormat();
            Font fnt = CommonUtils.GetDefaultFont(10);
            double[] ys = GetParam(pList);
            string[] ss = new[] { "0.00%", "25.00%", "50.00%", "75.00%", "100.00%" };
            // Each level gets a line across the full workspace width and a label right-aligned
            // just above it. ss and ys both hold five entries, with 0.00% at the first mark and
            // 100.00% at the second.
            for (int i = 0; i < ys.Length; ++i)
            {
                // Draw some params here  
                SizeF ssf = g.MeasureString(ss[i], fnt, 1000, sf);
                float lineY = (float)ys[i] - chartArea.DisplayRectangle.Y - chartArea.TitleHeight;
                g.DrawLine(myPen, 0, lineY, (float)Graph.GetWorkSpaceX(), lineY);
                g.DrawString(ss[i], fnt, myBrush, (float)Graph.GetWorkSpaceX() - ssf.Width, lineY - ssf.Height);
            }

            // The handles sit at the same spots StartMove tests, with the same LineWidth * 5 size.
            if (Selected)
            {
                g.FillRectangle(myBrush, new RectangleF(px - (LineWidth * 2.5f), ty - (LineWidth * 2.5f), (float)(LineWidth * 5), (float)(LineWidth * 5)));
                g.FillRectangle(myBrush, new RectangleF(px - (LineWidth * 2.5f), vy - (LineWidth * 2.5f), (float)(LineWidth * 5), (float)(LineWidth * 5)));
            }

            fnt.Dispose();
            myBrush.Dispose();
            myPen.Dispose();
            sf.Dispose();
        }
    }
}
