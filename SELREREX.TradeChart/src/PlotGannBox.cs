/*
 * Draws and edits a rectangular box annotation on a chart, stored as two marks in PointList, each
 * holding a record's x-scale value and a price value. GetBound turns those two marks into a screen
 * rectangle. GetClickStatus tests that rectangle against the crosshair and returns a corner (1–4),
 * the body (0) or a miss (-1); JudgeSelect and StartMove both rely on that result. StartMove
 * stores the action, the start point, the start values and the corner opposite the one grabbed,
 * and Moving reads all of these to rewrite both marks. InitPlot seeds both marks at one point, and
 * DrawPlot renders the rectangle, its two diagonals and two sets of eight rays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyvaNix;
using SELREREX.TradeChart.Common;
namespace SELREREX.TradeChart
{
    /// <summary>
    /// 箱。
    /// 一个箱的属性：包括一个矩形，及4角到矩形的中心连线。
    /// 画一个箱，就是画5条线。
    /// 箱的周围是8个方向的选中点
    /// </summary>
    public class PlotGannBox : PlotBase
    {
        /// <summary>
        /// 对角点
        /// </summary>
        private PointF oppositePoint;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlotGannBox()
        {
            LineType = EPlotType.GannBox;
            Desc = "江恩箱";
        }
        /// <summary>
        /// 判断是否命中
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            // An empty PointList means no box has been placed yet, so nothing can be hit.
            if (PointList.Count == 0) return false;
            RectangleF bound = GetBound();
            Point mp = Graph.GetCrossHairPoint();

            // Any status other than -1, whether a corner or the body, counts as a hit; the
            // decision rests entirely on GetClickStatus.
            if (GetClickStatus() != -1)
            {
                return true;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// 开始移动
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0) return;

            Point mp = Graph.GetCrossHairPoint();

            // 0 means drag the whole box and 1–4 mean a corner, using the numbering from
            // GetClickStatus; a status of -1 matches no case below and leaves oppositePoint
            // unchanged.
            ActionType = GetClickStatus();


            // Moving computes every offset from this snapshot rather than from the previous move,
            // so repeated calls do not accumulate drift; reading PointList[1] relies on InitPlot
            // having added two marks.
            BeginMovePoint = mp;
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);

            RectangleF bound = GetBound();

            float ltx, lty, rtx, rty;
            float lbx, lby, rbx, rby;

            ltx = bound.X;
            lty = bound.Y;
            rtx = bound.X + bound.Width;
            rty = bound.Y;

            lbx = bound.X;
            lby = bound.Y + bound.Height;
            rbx = bound.X + bound.Width;
            rby = bound.Y + bound.Height;

            // Each corner maps to its diagonal opposite: top-left to bottom-right, top-right to
            // bottom-left, bottom-left to top-right and bottom-right to top-left.
            switch (ActionType)
            {
                case 1://左上角
                    oppositePoint = new PointF(rbx, rby);
                    break;
                case 2://右上角
                    oppositePoint = new PointF(lbx, lby);
                    break;
                case 3://左下角
                    oppositePoint = new PointF(rtx, rty);
                    break;
                case 4://右下角
                    oppositePoint = new PointF(ltx, lty);
                    break;
            }

            if (ActionType == 0)
            {
                Graph.Cursor = Cursors.Hand;
            }
            else
            {
                Graph.Cursor = Cursors.SizeNS;
            }
        }
        /// <summary>
        /// 移动中...
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0) return;

            Point mp = Graph.GetCrossHairPoint();

            ChartDiv pp = Graph.DicChartDiv[OwnedDivID];

            // Moves whose Y falls inside the panel's title strip or the x-scale strip at the
            // bottom are ignored, which keeps the box inside the plotting area.
            if (mp.Y < pp.DisplayRectangle.Y + pp.TitleHeight || mp.Y > pp.DisplayRectangle.Bottom - pp.XScale.Height) return;

            int index = Graph.GetMouseOverIndex();
            Graph.GetMouseOverValue();

            if (index < 0) index = 0;

            if (index > Graph.LastVisibleRecord - 1) index = Graph.LastVisibleRecord - 1;

            switch (ActionType)
            {
                case 0://拖动整体
                    // The horizontal shift is counted in records; for example, a start over record
                    // 10 and a crosshair now over record 13 shift both marks by +3 records.
                    int offsetX0 = Graph.GetIndexByPoint(BeginMovePoint);
                    int offsetX1 = Graph.GetIndexByPoint(mp);

                    Graph.GetValueByPoint(mp);

                    int offsetY = mp.Y - BeginMovePoint.Y;
                    double max = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                    double min = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);

                    // Converts a pixel offset to a value offset, with the factor (min - max)
                    // negative because screen Y grows downward; for example, with max 110, min 100
                    // and a 200 px workspace, a 20 px drag down gives 20/200*(100-110) = -1.
                    double offsetValue = (double)offsetY / Graph.GetWorkSpaceY(OwnedDivID, null) * (min - max);

                    // Uses the same -1 adjustment on GetRecordByXValue that GetBound applies
                    // before GetX, so the result is used directly as a row index.
                    int leftStart = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (offsetX1 - offsetX0) - 1;
                    int rightEnd = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (offsetX1 - offsetX0) - 1;

                    // Each end is clamped to [0, RowCount-1] on its own so GetRow receives an
                    // existing row; when only one end clamps at a data edge, the box narrows.
                    if (leftStart < 0) leftStart = 0;
                    else if (leftStart > Graph.DataSource.Default.RowCount - 1) leftStart = Graph.DataSource.Default.RowCount - 1;

                    if (rightEnd < 0) rightEnd = 0;
                    else if (rightEnd > Graph.DataSource.Default.RowCount - 1) rightEnd = Graph.DataSource.Default.RowCount - 1;


                    // The keys are rebuilt from the target row's XScaleField, so each mark always
                    // sits on an actual record.
                    PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(leftStart)[Graph.XScaleField]), BeginMoveValue[0].Value + offsetValue);
                    PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(rightEnd)[Graph.XScaleField]), BeginMoveValue[1].Value + offsetValue);
                    break;
                case 1://左上角
                case 2://右上角
                case 3://左下角
                case 4://右下角
                    // The opposite corner is converted back to a value and a record index, so the
                    // box is rebuilt from that fixed corner and the crosshair.
                    double opvalue = Graph.GetValueByPoint(new Point((int)oppositePoint.X, (int)oppositePoint.Y));
                    double mpvalue = Graph.GetValueByPoint(mp);

                    int opIndex = Graph.GetIndexByPoint(new Point((int)oppositePoint.X, (int)oppositePoint.Y));
                    int mpIndex = Graph.GetIndexByPoint(mp);

                    double maxValue = 0;
                    double minValue = 0;

                    // The higher value always goes to mark 0 and the lower to mark 1, so dragging
                    // a top corner below the bottom edge flips the box instead of giving it a
                    // negative height.
                    if (opvalue >= mpvalue)
                    {
                        maxValue = opvalue;
                        minValue = mpvalue;
                    }
                    else
                    {
                        maxValue = mpvalue;
                        minValue = opvalue;
                    }


                    // Both indexes are clamped before GetRow, since either point may lie beyond
                    // the data.
                    if (opIndex < 0) opIndex = 0;
                    else if (opIndex > Graph.DataSource.Default.RowCount - 1) opIndex = Graph.DataSource.Default.RowCount - 1;

                    if (mpIndex < 0) mpIndex = 0;
                    else if (mpIndex > Graph.DataSource.Default.RowCount - 1) mpIndex = Graph.DataSource.Default.RowCount - 1;

                    double minTime, maxTime;
                    // The earlier time likewise goes to mark 0, regardless of which way the corner
                    // was dragged.
                    if (opIndex >= mpIndex)
                    {
                        minTime = Convert.ToDouble(Graph.DataSource.Default.GetRow(mpIndex)[Graph.XScaleField]);
                        maxTime = Convert.ToDouble(Graph.DataSource.Default.GetRow(opIndex)[Graph.XScaleField]);
                    }
                    else
                    {
                        minTime = Convert.ToDouble(Graph.DataSource.Default.GetRow(opIndex)[Graph.XScaleField]);
                        maxTime = Convert.ToDouble(Graph.DataSource.Default.GetRow(mpIndex)[Graph.XScaleField]);
                    }

                    // Mark 0 (earliest time, highest value) and mark 1 (latest time, lowest value)
                    // are the pair that GetBound uses as the rectangle's origin and far corner.
                    PointList[0] = new PlotMark(0, minTime, maxValue);
                    PointList[1] = new PlotMark(1, maxTime, minValue);

                    break;

            }


        }
        /// <summary>
        /// 初始化图形
        /// </summary>
        /// <param name="mp"></param>
        public override bool InitPlot(Point mp)
        {
            // With no rows there is no record to read, so the method returns false and leaves
            // PointList untouched.
            if (Graph.DataSource.Default.RowCount <= 0)
            {
                return false;
            }
            int index = Graph.GetIndexByPoint(mp);
            double value = Graph.GetValueByPoint(mp);

            // The mark key is the XScaleField value of the record under the point, not a screen
            // coordinate.
            double tm = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);

            // Both marks start at the same point; GetBound widens this zero-size box to 4×4 px
            // until Moving stretches it.
            PointList.Clear();
            PointList.Add(new PlotMark(0, tm, value));
            PointList.Add(new PlotMark(1, tm, value));

            return true;
        }

        /// <summary>
        /// 判断用户点击的时那个区域
        /// </summary>
        /// <returns></returns>
        public int GetClickStatus()
        {
            // Each corner hit zone is ±LineWidth*2.5 around the corner, the same square DrawPlot
            // fills as a handle; for example, LineWidth 2 gives ±5 px. The corners are tested in
            // the order 1 to 4 and the first match wins.
            Point mp = Graph.GetCrossHairPoint();
            RectangleF bound = GetBound();

            float ltx, lty, rtx, rty;
            float lbx, lby, rbx, rby;
            ltx = bound.X;
            lty = bound.Y;
            rtx = bound.X + bound.Width;
            rty = bound.Y;

            lbx = bound.X;
            lby = bound.Y + bound.Height;
            rbx = bound.X + bound.Width;
            rby = bound.Y + bound.Height;


            //判断选中的范围是否包含四个角点
            if (mp.X >= ltx - LineWidth * 2.5 && mp.X <= ltx + LineWidth * 2.5 && mp.Y >= lty - LineWidth * 2.5 && mp.Y <= lty + LineWidth * 2.5)
            {
                return 1;
            }
            else if (mp.X >= rtx - LineWidth * 2.5 && mp.X <= rtx + LineWidth * 2.5 && mp.Y >= rty - LineWidth * 2.5 && mp.Y <= rty + LineWidth * 2.5)
            {
                return 2;
            }
            else if (mp.X >= lbx - LineWidth * 2.5 && mp.X <= lbx + LineWidth * 2.5 && mp.Y >= lby - LineWidth * 2.5 && mp.Y <= lby + LineWidth * 2.5)
            {
                return 3;
            }
            else if (mp.X >= rbx - LineWidth * 2.5 && mp.X <= rbx + LineWidth * 2.5 && mp.Y >= rby - LineWidth * 2.5 && mp.Y <= rby + LineWidth * 2.5)
            {
                return 4;
            }
            //判断区域是否包含内部的线
            //先判断内部直线的矩形范围
            RectangleF innerBound = new RectangleF(bound.X - LineWidth * 2.5f, bound.Y - LineWidth * 2.5f, bound.Width + LineWidth * 5, bound.Height + LineWidth * 5);
            if (innerBound.Contains(mp))
            {
                // At GetBound's 4 px floor, any point in the grown area counts as the body.
                if (bound.Width <= 4f || bound.Height <= 4f)
                {
                    //宽度小于等于4像素时，不显示内部线条了
                    return 0;
                }
                //判断点击的点是否是在内部线条上，若在，则返回0
                //先计算出这个矩形的四个角的位置
                RectangleF innerBound1 = new RectangleF(bound.X + LineWidth * 2.5f, bound.Y + LineWidth * 2.5f, bound.Width - LineWidth * 5, bound.Height - LineWidth * 5);
                if (innerBound1.Contains(mp))
                {
                    // The first pass casts rays from the lower-left corner toward the eight edge
                    // points plus the upper-right corner, matching DrawPlot.
                    ltx = bound.X;
                    lty = bound.Bottom;
                    rtx = bound.Right;
                    rty = bound.Top;

                    //左下角
                    PointF op = new PointF(ltx, lty);
                    //获取以这个点为起点到上右的四个点
                    List<PointF> p3 = GetGannPointF(ltx, lty, rtx, rty);
                    p3.Add(new PointF(rtx, rty));

                    for (int i = 0; i < p3.Count; i++)
                    {
                        double[] p = CommonUtils.GetLineParam(op.X, op.Y, p3[i].X, p3[i].Y);
                        // The ray is treated as y = p[0]*x + p[1], and a hit means the crosshair Y
                        // is within ±5% of the ray's Y at the crosshair X; for example, if the ray
                        // is at y=200, Y must be between 190 and 210.
                        if ((mp.Y / (mp.X * p[0] + p[1]) >= 0.95) && (mp.Y / (mp.X * p[0] + p[1]) <= 1.05))
                        {
                            return 0;
                        }
                    }

                    // The second pass mirrors the first, from the upper-left corner toward the
                    // lower-right corner.
                    ltx = bound.X;
                    lty = bound.Top;
                    rtx = bound.Right;
                    rty = bound.Bottom;

                    //左上角
                    p3 = GetGannPointF(ltx, lty, rtx, rty);
                    p3.Add(new PointF(rtx, rty));
                    op = new PointF(ltx, lty);
                    for (int i = 0; i < p3.Count; i++)
                    {
                        double[] p = CommonUtils.GetLineParam(op.X, op.Y, p3[i].X, p3[i].Y);
                        if ((mp.Y / (mp.X * p[0] + p[1]) >= 0.95) && (mp.Y / (mp.X * p[0] + p[1]) <= 1.05))
                        {
                            return 0;
                        }
                    }
                }
                else
                {
                    return 0;
                }
                // A point inside the interior but on no ray is a miss, so clicking empty space in
                // the box does not select it.
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// 获取图像绘制区域（屏幕坐标系）
        /// </summary>
        /// <returns></returns>
        public RectangleF GetBound()
        {
            return GetBound(PointList);
        }
        /// <summary>
        /// 获取图像绘制区域（屏幕坐标系）
        /// </summary>
        /// <returns></returns>
        public RectangleF GetBound(List<PlotMark> pList)
        {
            //左上角
            if (pList.Count == 0)
            {
                // Without marks the result is an empty rectangle at the origin.
                return new RectangleF();
            }
            double ltvalue = pList[0].Value;
            double rbvalue = pList[1].Value;

            int ltIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int rbIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;

            // Mark 0 gives the rectangle's origin and mark 1 its far corner, with both X positions
            // taken from record indexes.
            float ltx = Graph.GetX(ltIndex);
            float lty = Graph.GetY(OwnedDivID, ltvalue);

            float rbx = Graph.GetX(rbIndex);
            float rby = Graph.GetY(OwnedDivID, rbvalue);

            float width = rbx - ltx;
            // Width and height are floored at 4 px, which also lifts negative values; marks in
            // reversed order therefore give a 4 px side instead of a negative one.
            if (width < 4.0F)
            {
                width = 4.0F;
            }
            float height = rby - lty;
            if (height < 4.0F)
            {
                height = 4.0F;
            }

            return new RectangleF(ltx, lty, width, height);
        }
        /// <summary>
        /// 获取江恩箱四条直线要绘制的点
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y2"></param>
        /// <param name="x2"></param>
        /// <param name="y1"></param>
        /// <returns></returns>
        public List<PointF> GetGannPointF(float x1, float y1, float x2, float y2)
        {
            //右上角的点
            List<PointF> l = new List<PointF>();
            // (x1,y1) is the ray origin and (x2,y2) the opposite corner. The first four points sit
            // on the edge x = x2 at 0.875, 0.75, 0.67 and 0.5 of the height, measured from y2
            // toward y1. For example, with y1=100 and y2=0, p1 = (x2, 87.5).
            PointF p1 = new PointF(x2, y2 - (y2 - y1) * 0.875f);
            PointF p2 = new PointF(x2, y2 - (y2 - y1) * 0.750f);
            PointF p3 = new PointF(x2, y2 - (y2 - y1) * 0.670f);
            PointF p4 = new PointF(x2, y2 - (y2 - y1) * 0.500f);

            //下左角的点
            PointF p5 = new PointF(x2 - (x2 - x1) * 0.875f, y2);
            PointF p6 = new PointF(x2 - (x2 - x1) * 0.750f, y2);
            PointF p7 = new PointF(x2 - (x2 - x1) * 0.670f, y2);
            PointF p8 = new PointF(x2 - (x2 - x1) * 0.500f, y2);
            l.AddRange(new PointF[] { p1, p2, p3, p4, p5, p6, p7, p8 });

            return l;
        }
        /// <summary>
        /// 画图形
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pList"></param>
        /// <param name="curColor">当前要绘制的颜色</param>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }
            ChartDiv childChart = Graph.DicChartDiv[OwnedDivID];

            RectangleF rf = GetBound(pList);

            // The rectangle is shifted by the chart's left area width and by the panel's top plus
            // its title height, so all drawing below is relative to that origin.
            rf = new RectangleF(rf.X - Graph.ChartLeftAreaWidth, rf.Y - childChart.DisplayRectangle.Y - childChart.TitleHeight, rf.Width, rf.Height);

            Brush b;
            b = new SolidBrush(curColor);
            Pen newp = new Pen(b);

            newp.Width = (float)LineWidth;
            // A dash pattern is applied only when LineStyle is set; otherwise the pen stays solid.
            if (LineStyle != null)
            {
                newp.DashPattern = LineStyle;
            }
            g.DrawRectangle(newp, rf.X, rf.Y, rf.Width, rf.Height);

            #region 画四条线
            //创建一个随宽度的矩形
            PointF pf0 = new PointF(rf.X, rf.Y);
            float ltx, lty, rtx, rty;
            //获取中间矩形的四个位置
            ltx = rf.X;
            lty = rf.Bottom;
            rtx = rf.Right;
            rty = rf.Top;
            // The bitmap step is skipped for a degenerate rectangle, since a bitmap needs a
            // nonzero size.
            if (ltx != rtx && lty != rty)
            {
                Bitmap bit = null;

                Graphics bitgrap = null;
                try
                {
                    // The rays are drawn into a bitmap exactly the size of rf, and every
                    // coordinate is shifted by pf0. Rays extended past the box are clipped at the
                    // bitmap edge, so they never spill outside it.
                    bit = new Bitmap((int)rf.Width, (int)rf.Height);
                    bitgrap = Graphics.FromImage(bit);

                    bitgrap.DrawLine(newp, ltx - pf0.X, lty - pf0.Y, rtx - pf0.X, rty - pf0.Y);
                    //左下角的点
                    PointF pf = new PointF(ltx, lty);
                    //右上角的点
                    List<PointF> point1 = GetGannPointF(ltx, lty, rtx, rty);

                    for (int j = 0; j < point1.Count; j++)
                    {
                        double[] p1 = CommonUtils.GetLineParam(pf.X, pf.Y, point1[j].X, point1[j].Y);
                        float x, y;
                        x = 0;
                        y = 0;
                        // Each ray is extended to x = GetWorkSpaceX using its line equation, or to
                        // the intercept at x = 0 when the edges are reversed; the bitmap trims the
                        // excess.
                        if (rtx > ltx)
                        {
                            y = (float)(p1[0] * Graph.GetWorkSpaceX() + p1[1]);
                            x = Graph.GetWorkSpaceX();
                        }
                        else
                        {
                            y = (float)p1[1];
                            x = 0;
                        }
                        bitgrap.DrawLine(newp, pf.X - pf0.X, pf.Y - pf0.Y, x - pf0.X, y - pf0.Y);
                    }

                    //左上角的点
                    ltx = rf.X;
                    lty = rf.Top;
                    rtx = rf.Right;
                    rty = rf.Bottom;

                    // The second set starts from the upper-left corner and fans toward the bottom
                    // and right edges.
                    point1 = GetGannPointF(ltx, lty, rtx, rty);
                    pf = new PointF(ltx, lty);
                    bitgrap.DrawLine(newp, ltx - pf0.X, lty - pf0.Y, rtx - pf0.X, rty - pf0.Y);
                    for (int j = 0; j < point1.Count; j++)
                    {
                        double[] p1 = CommonUtils.GetLineParam(pf.X, pf.Y, point1[j].X, point1[j].Y);
                        float x, y;
                        x = 0;
                        y = 0;
                        if (rtx > ltx)
                        {
                            y = (float)(p1[0] * Graph.GetWorkSpaceX() + p1[1]);
                            x = Graph.GetWorkSpaceX();
                        }
                        else
                        {
                            y = (float)p1[1];
                            x = 0;
                        }
                        bitgrap.DrawLine(newp, pf.X - pf0.X, pf.Y - pf0.Y, x - pf0.X, y - pf0.Y);
                    }
                    //画图
                    g.DrawImage(bit, pf0);
                }
                finally
                {
                    // The finally block releases the graphics context and the bitmap even if
                    // drawing throws.
                    if (bitgrap != null) bitgrap.Dispose();
                    if (bit != null) bit.Dispose();
                }

            }
            #endregion
            #region 画四个选中点

            // The four handles are 5*LineWidth squares centered on the corners, the same zones
            // GetClickStatus tests for corner hits.
            if (Selected)
            {
                g.FillRectangle(b, new RectangleF(rf.X - LineWidth * 2.5f, rf.Y - LineWidth * 2.5f, (float)LineWidth * 5, (float)LineWidth * 5));
                g.FillRectangle(b, new RectangleF(rf.X + rf.Width - LineWidth * 2.5f, rf.Y - LineWidth * 2.5f, (float)LineWidth * 5, (float)LineWidth * 5));
                g.FillRectangle(b, new RectangleF(rf.X - LineWidth * 2.5f, rf.Y + rf.Height - LineWidth * 2.5f, (float)LineWidth * 5, (float)LineWidth * 5));
                g.FillRectangle(b, new RectangleF(rf.X + rf.Width - LineWidth * 2.5f, rf.Y + rf.Height - LineWidth * 2.5f, (float)LineWidth * 5, (float)LineWidth * 5));
            }
            #endregion

            // The brush and pen are created for each call and released here.
            b.Dispose();
            newp.Dispose();
        }
    }
}
