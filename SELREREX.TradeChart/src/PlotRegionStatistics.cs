/*
 * Lets the user mark a span of records as a vertical band running the full height of the chart
 * div, and shows text for that span from Graph.GetStatisticsInfo. Two PlotMark points give the
 * band's left and right x-axis keys; their values are always set to 0 because only the span
 * matters. The first Moving call after InitPlot sets the dragged edge from the direction of
 * motion. After that, StartMove hit-tests with GetSelectedStatus and snapshots the points. Each
 * Moving call rewrites the points and raises PlotPointChanged, and DrawPlot paints the edges, the
 * fill, the handles and the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    public class PlotRegionStatistics : PlotBase
    {
        /// <summary>
        /// 面积点位改变的委托
        /// </summary>
        public PlotPointChangedDelegate PlotPointChanged;
        /// <summary>
        /// An alpha of 10 keeps the band fill mostly transparent so the chart shows through.
        /// </summary>
        public Color FillColor { get; set; } = Color.FromArgb(10, 254, 143, 0);
        public Color TextColor { get; set; } = Color.FromArgb(255, 255, 255, 0);

        //窗口的最小宽度
        private readonly int minLength = 1;
        /// <summary>
        /// Pixel position of the edge that stays fixed while the other edge is dragged; set either
        /// by the first Moving call or by StartMove.
        /// </summary>
        private PointF oppositePoint = PointF.Empty;//对边中心点
        //统计信息的字体
        private Font titleFont = new Font(NormalCommon.AppFontFamily, 10);

        /// <summary>
        /// True until the first Moving call, which uses it to pick the dragged edge without a prior
        /// StartMove hit test.
        /// </summary>
        public bool isFirst = true;
        public PlotRegionStatistics(Color fillColor, Color textColor)
        {
            LineType = EPlotType.RegionSatistics;
            FillColor = fillColor;
            TextColor = textColor;
        }
        /// <summary>
        /// 初始化起始点
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override bool InitPlot(Point pt)
        {
            if (Graph.DataSource.Default.RowCount <= 0)
                return false;
            // Replaces the default font with the owning div's font for the statistics text.
            titleFont = Graph.DicChartDiv[OwnedDivID].Font;
            int curIndex = Graph.GetIndexByPoint(pt);
            ITBRow row = Graph.DataSource.Default.GetRow(curIndex);
            double curValue = Graph.GetValueByPoint(pt);
            // When the row is missing or lacks the x-axis field, PointList is left as it was, but
            // the method still returns true.
            if (row != null && row.ContainsKey(Graph.XScaleField))
            {
                double date = Convert.ToDouble(row[Graph.XScaleField]);
                PointList.Clear();
                PointList.Add(new PlotMark(0, date, curValue));
                PointList.Add(new PlotMark(1, date, curValue));
            }
            return true;
        }

        /// <summary>
        /// 判断是否能选中
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
            {
                return false;
            }

            Point pt = Graph.GetCrossHairPoint();
            if (GetSelectedStatus(pt) != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断命中点是否在图形区域
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool HitPtIsRegion(Point pt)
        {
            if (GetSelectedStatus(pt) != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 起始点时候与图表线点同步
        /// </summary>
        /// <returns></returns>
        public override bool IsMoveFromChart()
        {
            // No points counts as synced. Otherwise the result is true only when endIndex -
            // beginIndex + 1 lies between -1 and 1. For example, equal indices give 1, which is
            // true, and an end one past the begin gives 2, which is false.
            if (PointList == null || PointList.Count <= 0)
                return true;
            int beginIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int endIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            return Math.Abs(endIndex - beginIndex+1) <= 1;
        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0)
            {
                return;
            }
            if (PointList.Count > 1)
            {
                // A second point means the band now exists, so it is marked visible; StartMove
                // later relies on this flag.
                IsVisible = true;
            }
            //得到鼠标当前线性坐所在的编号
            Point mPoint = Graph.GetCrossHairPoint();
            ChartDiv curChartDiv = Graph.DicChartDiv[OwnedDivID];
            bool legalY = Graph.InWorkSpaceY(mPoint, curChartDiv);
            bool legalX = Graph.InWorkSpaceX(mPoint);
            //非法直接跳出
            if (!legalX || !legalY)
            {
                return;
            }
            int index = Graph.GetMouseOverIndex();

            if (index < 0)
            {
                index = 0;
            }
            if (index > Graph.LastVisibleRecord - 1)
            {
                index = Graph.LastVisibleRecord - 1;
            }
            if (this.isFirst)
            {
                RectangleF bound = GetBound();
                // On the first move, moving right means the right edge is being dragged (2) and
                // moving left means the left edge (1). The start point then serves as the fixed
                // edge.
                this.ActionType = mPoint.X - BeginMovePoint.X > 0 ? 2 : 1;//根据第一次移动来确定
                this.oppositePoint = new PointF(BeginMovePoint.X, bound.Height / 2);
                Graph.Cursor = Cursors.SizeWE;
                this.isFirst = false;
            }

            int begin = -1;
            int end = -1;
            switch (ActionType)
            {
                //拖动整个区域
                case 0:
                    {
                        //得到起始的点序号
                        int bInd = Graph.GetIndexByPoint(BeginMovePoint);
                        int eInd = Graph.GetIndexByPoint(mPoint);
                        // A move that stays within the same record returns early, so
                        // PlotPointChanged does not fire for it.
                        if (Math.Abs(eInd - bInd) <= 0)//即使move也不应该偏移量为0
                            return;
                        // Both ends are shifted by the same record count from the press-time
                        // snapshot and then clamped, so at the data edges the band can shrink.
                        begin = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (eInd - bInd) - 1;
                        end = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (eInd - bInd) - 1;
                        this.ConstraintIndex(ref begin, ref end);
                        PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(begin)[Graph.XScaleField]), 0);
                        PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(end)[Graph.XScaleField]), 0);
                    }
                    break;
                //移动右端点或者左端点
                case 1:
                case 2:
                    {
                        // Only the anchor's x is used to find its record; the dragged end comes
                        // from the crosshair.
                        begin = Graph.GetIndexByPoint(new Point((int)oppositePoint.X, (int)oppositePoint.Y));
                        end = Graph.GetIndexByPoint(mPoint);
                        this.ConstraintIndex(ref begin, ref end);
                        //确保一定从左到右容错:意图from :A,to :B,and FILL REGION BETWEEN A--->B
                        double beginX;
                        double endX;
                        // Orders the two records so point 0 always holds the earlier key, which
                        // keeps the width in GetBound positive when the mouse crosses the anchor.
                        if (begin >= end)
                        {
                            beginX = Convert.ToDouble(Graph.DataSource.Default.GetRow(end)[Graph.XScaleField]);
                            endX = Convert.ToDouble(Graph.DataSource.Default.GetRow(begin)[Graph.XScaleField]);
                        }
                        else
                        {
                            beginX = Convert.ToDouble(Graph.DataSource.Default.GetRow(begin)[Graph.XScaleField]);
                            endX = Convert.ToDouble(Graph.DataSource.Default.GetRow(end)[Graph.XScaleField]);
                        }
                        PointList[0] = new PlotMark(0, beginX, 0);
                        PointList[1] = new PlotMark(1, endX, 0);
                    }
                    break;
            }
            //面积点移动后 触发委托
            PlotPointChanged?.Invoke(this);
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
                return;
            Point pt = Graph.GetCrossHairPoint();
            ActionType = GetSelectedStatus(pt);
            //记录信息
            if (BeginStorePoint != null)
            {
                this.BeginMovePoint = (Point)BeginStorePoint;
                this.BeginStorePoint = null;
            }
            else
            {
                this.BeginMovePoint = pt;
            }
            // The snapshot is what case 0 in Moving shifts from, and PaintStatisticsInfo needs it
            // to hold two entries before it asks for text.
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);

            //记录对边中心点坐标
            RectangleF bound = GetBound();
            float x1 = bound.X;
            float y1 = bound.Y + bound.Height / 2;
            float x3 = bound.X + bound.Width;
            float y3 = bound.Y + bound.Height / 2;
            //非绘制状态直接跳出
            if (!IsVisible)
            {
                return;
            }

            switch (ActionType)
            {
                //整体移动
                case 0:
                    Graph.Cursor = Cursors.Hand;
                    return;
                // Grabbing the left handle fixes the right edge's midpoint, and grabbing the right
                // handle fixes the left edge's midpoint.
                case 1:
                    this.oppositePoint = new PointF(x3, y3);
                    Graph.Cursor = Cursors.SizeWE;
                    return;//"左箭头"
                case 2:
                    this.oppositePoint = new PointF(x1, y1);
                    Graph.Cursor = Cursors.SizeWE;
                    break;//"右箭头"
            }

        }

        /// <summary>
        /// 绘制画线专用函数
        /// </summary>
        /// <param name="g"></param>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, System.Drawing.Color curColor)
        {
            if (pList.Count == 0)
                return;
            ChartDiv curChartDiv = Graph.DicChartDiv[OwnedDivID];
            Rectangle bound = GetBound(pList);
            // Shifts the bound to coordinates measured from the chart's left area edge and from
            // the div's top below its title, as the rectangle plot does.
            bound = new Rectangle(bound.X - Graph.ChartLeftAreaWidth, bound.Y - curChartDiv.DisplayRectangle.Y - curChartDiv.TitleHeight, bound.Width, bound.Height);


            Brush brush = new SolidBrush(curColor);
            Brush fillBrush = new SolidBrush(FillColor);
            //得画笔
            Pen p = new Pen(brush);
            p.Width = LineWidth;
            if (LineStyle != null)
                p.DashPattern = LineStyle;

            //线条都为直线竖线
            g.DrawLine(p, bound.X, bound.Y, bound.X, bound.Y + bound.Height);
            g.DrawLine(p, bound.X + bound.Width, bound.Y, bound.X + bound.Width, bound.Y + bound.Height);

            //面积填充
            g.FillRectangle(fillBrush, bound.X, bound.Y, bound.Width, bound.Height);

            //鼠标是否选中状态
            if (Selected)
            {
                // Handles are squares 7 * LineWidth wide, centred on the middle of each vertical
                // edge.
                g.FillRectangle(brush, new RectangleF(bound.X - LineWidth * 3.5f, bound.Y + bound.Height / 2f - LineWidth * 3.5f, LineWidth * 7, LineWidth * 7));
                g.FillRectangle(brush, new RectangleF(bound.X + bound.Width - LineWidth * 3.5f, bound.Y + bound.Height / 2f - LineWidth * 3.5f, LineWidth * 7, LineWidth * 7));
            }
            
            //绘制区域的统计信息
            PaintStatisticsInfo(g, bound.X, bound.Y);
            brush.Dispose();
            p.Dispose();
            fillBrush.Dispose();
        }

        /// <summary>
        /// Left empty; the handles are already drawn inside DrawPlot while Selected is set.
        /// </summary>
        public override void DrawSelectedState(Graphics g, Color curColor)
        {

        }

        /// <summary>
        /// Clamps each index into 0 to RowCount - 1 on its own; the two are not reordered here.
        /// </summary>
        private void ConstraintIndex(ref int bindex,ref int eindex)
        {
            if (bindex < 0)
            {
                bindex = 0;
            }
            else if (bindex > Graph.DataSource.Default.RowCount - 1)
            {
                bindex = Graph.DataSource.Default.RowCount - 1;
            }
            if (eindex < 0)
            {
                eindex = 0;
            }
            else if (eindex > Graph.DataSource.Default.RowCount - 1)
            {
                eindex = Graph.DataSource.Default.RowCount - 1;
            }
        }
        /// <summary>
        /// 得到矩形坐标范围
        /// </summary>
        /// <returns></returns>
        public Rectangle GetBound()
        {
            return GetBound(PointList);
        }

        public Rectangle GetBound(List<PlotMark> pList)
        {
            if (pList.Count == 0)
                return new Rectangle();

            ChartDiv curChartDiv = Graph.DicChartDiv[OwnedDivID];
            // The band spans the div's display height minus its title, regardless of the points'
            // values.
            int height = curChartDiv.DisplayRectangle.Height - curChartDiv.TitleHeight;
            //得到当前画线点坐标
            int b_index = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int e_index = Graph.GetRecordByXValue(pList[1].Key) - 1;


            //得到当前坐标的x,y
            int x1 = Graph.GetX(b_index);
            int y1 = curChartDiv.DisplayRectangle.Y + curChartDiv.TitleHeight;

            int x2 = Graph.GetX(e_index);
            int y2 = y1 + height;

            int w = x2 - x1;
            // Zero or negative widths, for example when both points share a key, become 1 px.
            if (w < minLength)
            {
                w = minLength;
            }
            int h = y2 - y1;
            if (h < minLength)
            {
                h = minLength;
            }

            return new Rectangle(x1, y1, w, h);
        }
        /// <summary>
        /// 判断鼠标的位置
        /// 返回值:
        ///     0:全部移动
        ///     1:左边中点
        ///     2:右边中点
        ///     -1:没有选中
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int GetSelectedStatus(Point pt)
        {
            RectangleF bound = GetBound();
            float x1 = bound.X;
            float y1 = bound.Y + bound.Height / 2;
            float x3 = bound.X + bound.Width;
            float y3 = bound.Y + bound.Height / 2;

            // The handle squares are centred on the vertical midpoints of the left and right
            // edges, with a half-size of LineWidth * (HitWidth / 2). The left handle is tested
            // first.
            if (pt.X >= (x1 - LineWidth * (HitWidth / 2)) && pt.X <= (x1 + LineWidth * (HitWidth / 2)) && pt.Y >= (y1 - LineWidth * (HitWidth / 2)) && pt.Y <= (y1 + LineWidth * (HitWidth / 2)))
            {
                return 1;
            }
            else if (pt.X >= (x3 - LineWidth * (HitWidth / 2)) && pt.X <= (x3 + LineWidth * (HitWidth / 2)) && pt.Y >= (y3 - LineWidth * (HitWidth / 2)) && pt.Y <= (y3 + LineWidth * (HitWidth / 2)))
            {
                return 2;
            }
            else
            {
                // As in the rectangle plot, the hit area is the outline band: grown outward and
                // shrunk inward by the same margin. The band's interior is not a hit unless it is
                // narrow or short.
                RectangleF ContainsRregion = new RectangleF(bound.X - LineWidth * (HitWidth / 2), bound.Y - LineWidth * (HitWidth / 2), bound.Width + LineWidth * HitWidth, bound.Height + LineWidth * HitWidth);
                if (ContainsRregion.Contains(pt))
                {
                    if (bound.Width > 4 && bound.Height > 4)
                    {
                        RectangleF ContainsRregion1 = new RectangleF(bound.X + LineWidth * (HitWidth / 2), bound.Y + LineWidth * (HitWidth / 2), bound.Width - LineWidth * HitWidth, bound.Height - LineWidth * HitWidth);
                        if (!ContainsRregion1.Contains(pt))
                        {
                            return 0;
                        }
                    }

                    else
                    {
                        return 0;
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// 绘制文本区域的统计信息
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PaintStatisticsInfo(Graphics g, float x, float y)
        {
            string statisInfo = string.Empty;
            //转换成序号
            if (Graph.GetStatisticsInfo != null && BeginMoveValue != null && BeginMoveValue.Count >= 2)
            {
                // Passes row indices, each record lookup reduced by one, to the statistics source.
                int begin = Graph.GetRecordByXValue(PointList[0].Key)-1;
                int end = Graph.GetRecordByXValue(PointList[1].Key) - 1;
                statisInfo = Graph.GetStatisticsInfo.Invoke(begin, end);
            }
            g.DrawString(statisInfo, titleFont, Graph.GetBrush(TextColor), x, y);
        }

        public override void OnDeleted()
        {
            base.OnDeleted();
            // After the base deletion steps, the statistics source is called with -1, -1 and its
            // result is discarded.
            Graph?.GetStatisticsInfo?.Invoke(-1, -1);
        }
    }
}
