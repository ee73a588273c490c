/*
 * Draws a single filled down-arrow mark anchored at one bar and price. InitPlot places the anchor
 * at a mouse point, and JudgeSelect hit-tests against the mark's bounding rectangle. StartMove
 * then Moving drag the anchor to the crosshair's bar and price. DrawPlot paints in div-local
 * pixels and outlines the mark when Selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
    public class PlotDownArrow : PlotBase
    {
        public PlotDownArrow()
        {
            this.LineType = EPlotType.DownArrow;
            Desc = "标注↓";
        }
        /// <summary>
        /// 判定是否选中
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
                return false;
            double value = PointList[0].Value;
            // Hit testing uses full chart pixels, the same frame as GetCrossHairPoint, so unlike
            // DrawPlot it does not subtract the left area or div offsets.
            int index = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            float x = Graph.GetX(index);
            float y = Graph.GetY(OwnedDivID, value);
            RectangleF rf = CommonUtils.GetSignaleMarkScope(x, y, 10, MarkStyle.DownArrow);
            Point p = Graph.GetCrossHairPoint();
            if (rf.Contains(p))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 在作图时启用此函数
        /// 
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
                return;
            Graph.Cursor = Cursors.Hand;
            // Only one anchor is snapshotted. Moving does not read it, since the arrow follows the
            // crosshair directly.
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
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
            // Updates only while the crosshair is between the div's title and its x-scale, so
            // dragging outside that band leaves the arrow where it was.
            if (p.Y >= cd.DisplayRectangle.Y + cd.TitleHeight)
            {
                if (p.Y <= cd.DisplayRectangle.Bottom - cd.XScale.Height)
                {
                    int index = Graph.GetMouseOverIndex();
                    // The price is taken 6 pixels below the crosshair rather than at it.
                    double value = Graph.GetValueByPoint(new Point(p.X, p.Y + 6));
                    // The bar index is clamped to the range 0 to LastVisibleRecord - 1 before its
                    // x-scale value is read.
                    if (index < 0)
                        index = 0;
                    if (index > Graph.LastVisibleRecord - 1)
                        index = Graph.LastVisibleRecord - 1;
                    double xs = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                    PointList[0] = new PlotMark(0, xs, value);
                }
            }
        }
        /// <summary>
        /// 初始化时创建新点的初始位置
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        public override bool InitPlot(Point mp)
        {
            // Returns false when there are no data rows; otherwise the single anchor replaces any
            // earlier points.
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int index = Graph.GetIndexByPoint(mp);
                double value = Graph.GetValueByPoint(mp);
                double xs = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);

                PointList.Clear();
                PointList.Add(new PlotMark(0, xs, value));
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
            // The brush and pen are disposed by hand at the end instead of through using blocks.
            Brush bh = new SolidBrush(curColor);
            Pen p = new Pen(bh);
            p.Width = LineWidth;
            if (LineStyle != null)
                p.DashPattern = LineStyle;
            double value = pList[0].Value;
            int recordIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            float x1 = Graph.GetX(recordIndex) - Graph.ChartLeftAreaWidth;
            float y = Graph.GetY(OwnedDivID, value) - cd.DisplayRectangle.Y - cd.TitleHeight;
            using (GraphicsPath gp = CommonUtils.GetMarkShape(x1, y, 10, MarkStyle.DownArrow))
            {
                g.FillPath(bh, gp);
            }
            if (Selected)
            {
                RectangleF rf = CommonUtils.GetSignaleMarkScope(x1, y, 10, MarkStyle.DownArrow);
                // The selection outline is the mark rectangle widened by 1 pixel on each side and
                // made 1 pixel taller.
                g.DrawRectangle(p, rf.X - 1, rf.Y, rf.Width + 2, rf.Height + 1);
            }
            bh.Dispose();
            p.Dispose();
        }
    }
}
