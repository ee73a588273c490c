/*
 * Draws a price tag. A single mark holds a record key and a value, and the value is shown as text
 * with the digits of the left Y scale when a left axis area exists, otherwise the right one. The
 * text is drawn with its top-left corner at the mark. Selection, hit testing and dragging all work
 * on that one mark.
 */
#pragma warning disable 1591

namespace SELREREX.TradeChart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class PlotPriceTag : PlotBase
    {
        /// <summary>
        /// Font for the tag text, used both to draw it and to measure it in JudgeSelect.
        /// </summary>
        private Font wordFont = CommonUtils.GetDefaultFont(10);

        public PlotPriceTag()
        {
            LineType = EPlotType.PriceTag;
            Desc = "价格签条";
        }

        public Font WordFont
        {
            get { return wordFont; }
            set { wordFont = value; }
        }

        /// <summary>
        /// Hit test on a rectangle in control coordinates. Its top-left is the mark, and its size
        /// is the measured width and height of a formatted price string in wordFont. A Graphics is
        /// created only for this measurement and disposed straight afterwards.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }

            double vy = PointList[0].Value;
            int t1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            float px = Graph.GetX(t1);
            float py = Graph.GetY(OwnedDivID, vy, null, null);
            Graphics g = Graph.CreateGraphics();
            var chartArea = Graph.DicChartDiv[OwnedDivID];
            Point curPoint = Graph.GetCrossHairPoint();
            string pricestr = CommonUtils.GetValueByDigit(Graph.GetValueByPoint(curPoint), Graph.ChartLeftAreaWidth > 0 ? chartArea.LeftYScale.Digit : chartArea.RightYScale.Digit, true);
            SizeF ssf = g.MeasureString(pricestr, wordFont);
            g.Dispose();
            RectangleF rect = new RectangleF(px, py, ssf.Width, ssf.Height);
            if (rect.Contains(curPoint))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only snapshots the mark. Moving then sets the mark from the mouse position rather than
        /// by an offset, so the tag's corner jumps to the cursor once the drag moves.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }

            Graph.Cursor = Cursors.Hand;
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
                // Clamping keeps GetRow within 0..LastVisibleRecord-1.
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

                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
            }
        }

        /// <summary>
        /// Puts the mark at the record and value under the click; returns false when there are no
        /// rows.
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
                return true;
            }

            return false;
        }

        public override void DrawPlot(System.Drawing.Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }

            int widthInt = (int)Graph.GetWorkSpaceX();
            int heightInt = (int)Graph.GetWorkSpaceY(OwnedDivID);
            // Skips drawing while the workspace has no width or height.
            if (widthInt > 0 && heightInt > 0)
            {
                var chartArea = Graph.DicChartDiv[OwnedDivID];
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                Brush curBrush = new SolidBrush(curColor);
                Pen penTag = new Pen(curBrush);
                penTag.Width = LineWidth;
                if (LineStyle != null)
                {
                    penTag.DashPattern = LineStyle;
                }

                double vy = pList[0].Value;
                int t1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
                float px = Graph.GetX(t1) - Graph.ChartLeftAreaWidth;
                // Plot-area coordinates: the area's top and title height and the left axis width
                // are removed.
                float py = Graph.GetY(OwnedDivID, vy, null, null) - chartArea.DisplayRectangle.Y - chartArea.TitleHeight;
                Point curPoint = Graph.GetCrossHairPoint();
                string pricestr = CommonUtils.GetValueByDigit(vy, Graph.ChartLeftAreaWidth > 0 ? chartArea.LeftYScale.Digit : chartArea.RightYScale.Digit, true);
                g.DrawString(pricestr, wordFont, curBrush, new PointF(px, py));
                // The selection outline uses the measured size of the drawn text.
                if (Selected)
                {
                    SizeF ssf = g.MeasureString(pricestr, wordFont);
                    g.DrawRectangle(penTag, px, py, ssf.Width, ssf.Height);
                }

                curBrush.Dispose();
                penTag.Dispose();
            }
        }
    }
}
