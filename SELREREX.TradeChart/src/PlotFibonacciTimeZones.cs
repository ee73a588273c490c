/*
 * Draws vertical lines at bars offset from one anchor bar by successive Fibonacci values,
 * labelling each line with its offset. GetParam builds the bar indices from the single mark's key.
 * JudgeSelect and DrawPlot both use that list, keeping only visible bars. The mark's value is not
 * used for drawing or hit testing. StartMove and Moving support only moving the whole set, which
 * shifts the anchor by whole bars.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 斐波那契时间周期线
    /// </summary>
    public class PlotFibonacciTimeZones : PlotBase
    {

        public PlotFibonacciTimeZones()
        {
            LineType = EPlotType.FibonacciTimeZones;
            Desc = "斐波那契时间周期线";
        }
        /// <summary>
        /// The shape is selected when the cursor's x is within 2.5 × LineWidth of any visible line,
        /// at any height.
        /// </summary>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }

            Point mp = Graph.GetCrossHairPoint();
            double[] list = GetParam();

            // The foreach converts each double index to int. Bars outside FirstVisibleRecord − 1
            // to LastVisibleRecord − 1 are skipped.
            foreach (int i in list)
            {
                if (i >= Graph.FirstVisibleRecord - 1 && i <= Graph.LastVisibleRecord - 1)
                {
                    float x = Graph.GetX(i);

                    if (mp.X >= x - LineWidth * 2.5f && mp.X <= x + LineWidth * 2.5f)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// There is no handle-specific action: ActionType is always 0, the cursor is a hand, and
        /// only the one mark is copied.
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            ChartDiv div = Graph.DicChartDiv[OwnedDivID];
            BeginMovePoint = mp;
            ActionType = 0;
            Graph.Cursor = Cursors.Hand;

            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
        }
        /// <summary>
        /// Only case 0 exists, so every drag moves the whole set.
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
                                // The value shift follows the same pixel-to-value scaling as the
                                // other plots, though only Key affects what is drawn.
                                double dv = dy / Graph.GetWorkSpaceY(OwnedDivID, null) * (minV - maxV);
                                int bindex = Graph.GetIndexByPoint(BeginMovePoint);
                                int aindex = Graph.GetIndexByPoint(mp);

                                // The anchor's start record plus the bars crossed, clamped to
                                // existing rows before GetRow is called.
                                int r1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + aindex - bindex - 1;
                                if (r1 < 0)
                                {
                                    r1 = 0;
                                }
                                else if (r1 > Graph.DataSource.Default.RowCount - 1)
                                {
                                    r1 = Graph.DataSource.Default.RowCount - 1;
                                }
                                PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(r1)[Graph.XScaleField]), BeginMoveValue[0].Value + dv);
                            }
                            break;
                    }

                }
            }
        }
        /// <summary>
        /// Returns the anchor's bar index (record − 1), followed by the anchor plus
        /// GetFibonacciValue(n) for n = 1, 2, …, or null for an empty list. The loop checks the
        /// previous offset before computing the next one, so the last entry can pass
        /// LastVisibleRecord. Callers therefore filter by the visible range.
        /// </summary>
        public double[] GetParam(List<PlotMark> pList)
        {
            if (pList.Count == 0)
            {
                return null;
            }
            int i1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int n1 = 1;
            int pn = 1;
            List<double> list = new List<double>();
            list.Add(i1);

            while ((i1 + 1 + pn) <= Graph.LastVisibleRecord)
            {
                pn = CommonUtils.GetFibonacciValue(n1);
                list.Add(i1 + pn);
                n1++;
            }
            return list.ToArray();
        }
        public double[] GetParam()
        {
            return GetParam(PointList);
        }
        /// <summary>
        /// Places the single mark at the clicked bar and value. Returns false when there are no
        /// rows.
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

            Brush drawBrush = new SolidBrush(curColor);
            Pen drawPen = new Pen(drawBrush);
            drawPen.Width = LineWidth;
            if (LineStyle != null)
            {
                drawPen.DashPattern = LineStyle;
            }
            double[] times = GetParam(pList);
            Font drawFont = CommonUtils.GetDefaultFont(10);
            StringFormat drawFormat = new StringFormat();
            for (int i = 0; i < times.Length; i++)
            {
                int x = (int)times[i];
                if (x >= Graph.FirstVisibleRecord - 1 && x <= Graph.LastVisibleRecord - 1)
                {
                    // Despite its name, y1 holds the line's horizontal pixel position in the div's
                    // drawing area.
                    float y1 = Graph.GetX(x) - Graph.ChartLeftAreaWidth;
                    g.DrawLine(drawPen, y1, 0, y1, (float)Graph.GetWorkSpaceY(drawDiv.DivID, null));
                    // The selection handle is drawn only on the anchor line, halfway down the
                    // workspace.
                    if (i == 0 && Selected)
                    {
                        g.FillRectangle(drawBrush, new RectangleF(y1 - LineWidth * 2.5f, ((float)Graph.GetWorkSpaceY(drawDiv.DivID, null) / 2) - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                    }
                    // The label for entry i is GetFibonacciValue(i). For i ≥ 1 this is the bar
                    // offset GetParam used for this line.
                    int n = CommonUtils.GetFibonacciValue(i);
                    g.DrawString(n.ToString(), drawFont, drawBrush, y1, 0);
                }
            }

            drawFont.Dispose();
            drawFormat.Dispose();
            drawBrush.Dispose();
            drawPen.Dispose();
        }

    }
}
