/*
 * Draws equal-period lines. One anchor mark fixes a record, and vertical lines are drawn at each
 * visible record whose distance from that anchor is a multiple of period. Each line carries a
 * circle one period wide centred on the bottom edge. GetParam produces the record indices that
 * JudgeSelect, StartMove and DrawPlot all walk through. StartMove chooses between dragging the
 * whole set (ActionType 0) and resizing the period from a line's bottom handle (ActionType 1).
 * Moving applies that choice relative to the snapshot taken at the start of the drag.
 */
#pragma warning disable 1591

namespace SELREREX.TradeChart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class PlotPeriodicLine : PlotBase
    {
        /// <summary>
        /// Spacing between lines, in records. InitPlot and Moving keep it at least 1, which the
        /// modulo in GetParam relies on.
        /// </summary>
        private int period = 5;
        /// <summary>
        /// Period at the start of a resize drag; Moving adds the record delta to it.
        /// </summary>
        private int oriPeriod = 1;

        public PlotPeriodicLine()
        {
            LineType = EPlotType.Rectangle;
            Desc = "等周期线";
        }

        /// <summary>
        /// A hit is either within LineWidth * 2.5 pixels of a line horizontally, at any height, or
        /// on the circle to the left of a line. The last line's circle to its right is also tested.
        /// The circle test keeps the squared distance over the squared radius within 0.9..1.1,
        /// about 95% to 105% of the radius. Example: period 5 and XScalePixel 8 give a radius of
        /// 20, so distances of roughly 19 to 21 pixels hit.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }

            Point curPoint = Graph.GetCrossHairPoint();
            double[] idxs = GetParam();
            var chartArea = Graph.DicChartDiv[OwnedDivID];
            float botBorder = chartArea.DisplayRectangle.Bottom - chartArea.XScale.Height;
            for (int i = 0; i < idxs.Length; i++)
            {
                int idx = (int)idxs[i];
                float px = Graph.GetX(idx);
                if (curPoint.X >= px - (LineWidth * 2.5) && curPoint.X <= px + (LineWidth * 2.5))
                {
                    return true;
                }

                // The centre is half a period left of the line, on the bottom border, which
                // matches the circle DrawPlot ends at this line.
                float cx = px - (period * Graph.XScalePixel / 2f);
                float cy = botBorder;
                float distanceX = curPoint.X - cx;
                float distanceY = curPoint.Y - cy;
                float radius = period * Graph.XScalePixel / 2f;
                if (((distanceX * distanceX) + (distanceY * distanceY)) / (radius * radius) >= 0.9 && ((distanceX * distanceX) + (distanceY * distanceY)) / (radius * radius) <= 1.1)
                {
                    return true;
                }

                if (i == idxs.Length - 1)
                {
                    cx = px + (period * Graph.XScalePixel / 2f);
                    distanceX = curPoint.X - cx;
                    if (((distanceX * distanceX) + (distanceY * distanceY)) / (radius * radius) >= 0.9 && ((distanceX * distanceX) + (distanceY * distanceY)) / (radius * radius) <= 1.1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Defaults to dragging the whole set. If the cursor is on a line's bottom handle, it
        /// switches to resizing and makes that line the new anchor, so GetParam keeps it fixed
        /// while the other lines spread out or close in around it. BeginMoveValue is filled after
        /// the loop so it holds the new anchor.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }

            Point curPoint = Graph.GetCrossHairPoint();
            BeginMovePoint = curPoint;
            ActionType = 0;
            var chartArea = Graph.DicChartDiv[OwnedDivID];
            float botBorder = chartArea.DisplayRectangle.Bottom - chartArea.XScale.Height;
            Graph.Cursor = Cursors.Hand;
            foreach (double y in GetParam())
            {
                int idx = (int)y;
                float px = Graph.GetX(idx);
                // If several handles match, the last matching line wins.
                if (curPoint.X >= px - (LineWidth * 2.5) && curPoint.X <= px + (LineWidth * 2.5) && (curPoint.Y >= botBorder - (LineWidth * 5) && curPoint.Y <= botBorder))
                {
                    Graph.Cursor = Cursors.SizeNS;
                    PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(idx)[Graph.XScaleField]), 0);
                    ActionType = 1;
                    oriPeriod = period;
                }
            }

            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
        }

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
                if (overIndex < 0)
                {
                    overIndex = 0;
                }

                if (overIndex > Graph.LastVisibleRecord - 1)
                {
                    overIndex = Graph.LastVisibleRecord - 1;
                }

                // Record delta since the start of the drag. offsetRecNum is the anchor's
                // zero-based row shifted by that delta.
                int curRecNum = Graph.GetIndexByPoint(BeginMovePoint);
                int newRecNum = Graph.GetIndexByPoint(curPoint);
                int offsetRecNum = (Graph.GetRecordByXValue(BeginMoveValue[0].Key) + newRecNum - curRecNum) - 1;

                // Now, moving the Whole lines if the ActionType == 0  
                switch (ActionType)
                {
                    case 0:
                        double yOffset = curPoint.Y - BeginMovePoint.Y;
                        double maxValue = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                        double minValue = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                        double valueOffset = (yOffset / Graph.GetWorkSpaceY(OwnedDivID)) * (minValue - maxValue);
                        // Clamped to the rows of the data source, not the visible ones, so the
                        // anchor can move out of view.
                        if (offsetRecNum < 0)
                        {
                            offsetRecNum = 0;
                        }
                        else if (offsetRecNum > Graph.DataSource.Default.RowCount - 1)
                        {
                            offsetRecNum = Graph.DataSource.Default.RowCount - 1;
                        }

                        PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(offsetRecNum)[Graph.XScaleField]), BeginMoveValue[0].Value + valueOffset);
                        break;
                    case 1:
                        // Example: oriPeriod 5 and a drag 3 records to the right give 8; a drag 6
                        // records to the left gives -1, which is raised to 1.
                        period = oriPeriod + (newRecNum - curRecNum);
                        if (period < 1)
                        {
                            period = 1;
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        public double[] GetParam()
        {
            return GetParam(PointList);
        }

        /// <summary>
        /// Walks the visible records in zero-based form, from FirstVisibleRecord - 1 to
        /// LastVisibleRecord - 1. It keeps those that are a multiple of period away from the anchor
        /// on either side. Example: anchor 12, period 5 and visible 0..29 give 2, 7, 12, 17, 22,
        /// 27.
        /// </summary>
        public double[] GetParam(List<PlotMark> pList)
        {
            if (pList.Count == 0)
            {
                return null;
            }

            double ty = pList[0].Value;
            int t1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
            List<double> idxs = new List<double>();
            for (int i = Graph.FirstVisibleRecord - 1; i < Graph.LastVisibleRecord; i++)
            {
                if (Math.Abs(i - t1) % period == 0)
                {
                    idxs.Add(i);
                }
            }

            return idxs.ToArray();
        }

        /// <summary>
        /// Anchors at the record under the click and sets period to a tenth of the maximum visible
        /// record count, at least 1. Example: 120 gives 12, and 8 gives 0, which is raised to 1.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index = Graph.GetIndexByPoint(mp);
                double d = Graph.GetValueByPoint(mp);
                double p1 = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                PointList.Clear();
                PointList.Add(new PlotMark(0, p1, d));
                period = Graph.GetMaxVisibleRecord() / 10;
                if (period < 1)
                {
                    period = 1;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws in plot-area coordinates. Each line spans the workspace height. Its circle has
        /// diameter period * XScalePixel, runs from one period left of the line to the line, and is
        /// centred on the bottom edge of the workspace. The last line also gets a circle to its
        /// right, as JudgeSelect expects.
        /// </summary>
        public override void DrawPlot(System.Drawing.Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }

            var chartArea = Graph.DicChartDiv[OwnedDivID];
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Brush myBrush = new SolidBrush(curColor);
            Pen myPen = new Pen(myBrush);
            myPen.Width = LineWidth;
            if (LineStyle != null)
            {
                myPen.DashPattern = LineStyle;
            }

            double[] idxs = GetParam(pList);
            for (int i = 0; i < idxs.Length; ++i)
            {
                int t1 = (int)idxs[i];
                float px = Graph.GetX(t1) - Graph.ChartLeftAreaWidth;

                // Draw some params here  
                g.DrawLine(myPen, px, 0, px, (float)Graph.GetWorkSpaceY(chartArea.DivID));
                if (i == idxs.Length - 1)
                {
                    g.DrawEllipse(myPen, px, Graph.GetWorkSpaceY(chartArea.DivID) - (period * Graph.XScalePixel / 2f), period * Graph.XScalePixel, period * Graph.XScalePixel);
                }

                g.DrawEllipse(myPen, px - (period * Graph.XScalePixel), Graph.GetWorkSpaceY(chartArea.DivID) - (period * Graph.XScalePixel / 2f), period * Graph.XScalePixel, period * Graph.XScalePixel);
                if (Selected)
                {
                    // Handle square at the foot of each line, where StartMove looks for a resize
                    // grab.
                    g.FillRectangle(myBrush, new RectangleF(px - (LineWidth * 2.5f), (float)Graph.GetWorkSpaceY(chartArea.DivID) - (LineWidth * 5), (float)(LineWidth * 5), (float)(LineWidth * 5)));
                }
            }

            myBrush.Dispose();
            myPen.Dispose();
        }
    }
}
