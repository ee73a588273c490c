/*
 * Holds a segment or polyline drawing tool that stores its vertices as PlotMark pairs of X-field
 * key and Y value, and converts them to pixels through Graph on every hit test, drag and draw.
 * InitPlot creates the first two marks at the click. StartMove then either appends a vertex
 * (polyline mode while drawing) or picks a drag mode, and Moving applies it using BeginMovePoint
 * and CurrentPlotMark. JudgeSelect uses GetParam's per-pair slope and intercept to decide whether
 * the crosshair touches the line. DrawPlot connects the marks with one pen in plot-area
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 线段，可画多个点，采用坐标缩放对折点进行缩放
    /// </summary>
    public class PlotSegment : PlotBase
    {
        /// <summary>
        /// 线段绘制类型，为-1时表示当前多线段模式，为1时表示当前线段线模式。
        /// </summary>
        int segmentCount = -1;
        /// <summary>
        /// segmentCount 1 makes a two-point segment that finishes on the left button; any other
        /// value, including the default -1, makes a polyline that keeps adding vertices through
        /// AppendPlotPoint.
        /// </summary>
        public PlotSegment(int segmentCount=-1)
        {
            if (segmentCount == 1)
            {
                this.LineType = EPlotType.Segment;
                this.IsEndByLeftButton = true;
            }
            else
            {
                this.LineType = EPlotType.MulSegment;
                this.IsEndByLeftButton = false;
            }
            this.segmentCount = segmentCount;
            this.Desc = GetDesc();
            this.CanIndicator = true;
        }

        /// <summary>
        /// 获取绘图类型描述
        /// </summary>
        /// <returns></returns>
        private string GetDesc()
        {
            string strDesc = string.Empty;
            // Only 1 selects the two-point text; -1 and every other value fall through to the same
            // polyline text.
            if (segmentCount == -1)
                strDesc = "折线";
            else if (segmentCount == 1)
                strDesc = "两点线段";
            else
                strDesc = "折线";

            return strDesc;
        }

        public override bool InitPlot(Point mp)
        {
            // Without rows there is no X key to anchor a mark to, so initialisation fails.
            if (Graph.DataSource.Default.RowCount <= 0)
                return false;
            int firstIndex = Graph.FirstVisibleRecord;
            int index = Graph.GetMouseOverIndex();
            if ((index < 0) || (index > Graph.LastVisibleRecord - 1))
                return false;

            int oldIndex = 0;
            int nowIndex = index;
            // oldIndex is 0, so both marks use the clicked record and start as one point.
            int secIndex = nowIndex + oldIndex;

            if (secIndex > Graph.LastVisibleRecord - 1)
                return false;

            double firstKey = Convert.ToDouble(Graph.DataSource.Default.GetRow(nowIndex)[Graph.XScaleField]);
            double lastKey = Convert.ToDouble(Graph.DataSource.Default.GetRow(secIndex)[Graph.XScaleField]);

            PointList.Clear();
            double mpValue = Graph.GetValueByPoint(mp);

            if ((this.LineType == EPlotType.Segment) || (this.LineType == EPlotType.MulSegment))
            {
                // The second mark becomes CurrentPlotMark, so the following Moving calls drag it
                // away from the fixed first mark and stretch the segment out of a point.
                CurrentPlotMark = new PlotMark(1, lastKey, mpValue);
                PointList.Add(new PlotMark(0, firstKey, mpValue));
                PointList.Add(CurrentPlotMark);
            }
            else
            {
                CurrentPlotMark = new PlotMark(2, lastKey, mpValue);
                PointList.Add(new PlotMark(0, firstKey, mpValue));
                PointList.Add(new PlotMark(1, lastKey, mpValue));
                PointList.Add(new PlotMark(2, lastKey, mpValue));
                PointList.Add(CurrentPlotMark);
            }
            this.State = PlotState.Inited;
            return true;
        }

        public override bool JudgeSelect()
        {
            if (PointList.Count == 0)
                return false;
            Point p = this.Graph.GetCrossHairPoint();

            List<ParamEntity> pList = GetParam();
            if (pList == null)
                return false;

            // Each pass tests the pair (i, i+1); reaching the last mark returns false from inside
            // the loop, so a single mark is never hit.
            for (int i = 0; i < PointList.Count; i++)
            {
                int curPoin = i;
                int nextPoint = i + 1;
                if (nextPoint > PointList.Count - 1)
                    return false;

                //求每两个点的参数k和b
                float y1 = Graph.GetY(this.OwnedDivID, PointList[curPoin].Value);
                float y2 = Graph.GetY(this.OwnedDivID, PointList[nextPoint].Value);
                // GetRecordByXValue is offset by one here and throughout to get the index that
                // GetX takes.
                int firstIndex = Graph.GetRecordByXValue(PointList[curPoin].Key) - 1;
                int secondIndex = Graph.GetRecordByXValue(PointList[nextPoint].Key) - 1;
                float x1 = Graph.GetX(firstIndex);
                float x2 = Graph.GetX(secondIndex);

                foreach (ParamEntity pe in pList)
                {
                    if (pe != null)
                    {
                        float xmin = (x1 <= x2) ? x1 : x2;
                        float ymin = (y1 <= y2) ? y1 : y2;
                        float xmax = (x1 > x2) ? x1 : x2;
                        float ymax = (y1 > y2) ? y1 : y2;

                        // The pair's bounding box is widened by LineWidth*R on every side, e.g.
                        // LineWidth 2 and R 1 give a 2-pixel margin, so nearly flat or vertical
                        // pairs can still be hit.
                        if (p.X >= xmin - (LineWidth * this.R) && p.X <= xmax + (LineWidth * this.R) &&
                            p.Y >= ymin - (LineWidth * this.R) && p.Y <= ymax + (LineWidth * this.R))
                        {   //在当前区域内才进行判断
                            // Tests the vertical residual y - (Kx + B) of the crosshair against
                            // the same tolerance, i.e. how far above or below the line the point
                            // lies in pixels.
                            if (p.Y - pe.K * p.X - pe.B >= LineWidth * -this.R &&
                                p.Y - pe.K * p.X - pe.B <= LineWidth * this.R)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {   //说明是与X轴垂直方向的点，需要在此对左移动进行判断
                        // A null entry comes from GetParam for a pair with equal pixel X, which
                        // has no slope, so only the horizontal distance to x1 is checked.
                        if (p.X >= x1 - (LineWidth * this.R) && p.X <= x1 + (LineWidth * this.R))      //系数精度根据缩放比，最小一个像素点
                            return true;
                    }
                }//foreach(ParamEntity
            }
            return false;
        }

        public override void StartMove()
        {
            // In polyline mode a press during drawing fixes the current vertex and starts a new
            // one instead of selecting a drag mode.
            if (this.Graph.IsDrawing && this.State == PlotState.IsEditing && this.IsEndByLeftButton == false)
            {   //如果通过左键添加点，则在左键后移动鼠标的第一个位置即为线段的结尾，此后每到一个指定的位置
                //按下左键添加一个点。
                AppendPlotPoint();
                return;
            }

            if (PointList.Count == 0)
                return;
            Point p = this.Graph.GetCrossHairPoint();
            this.BeginMovePoint = p;

            ActionType = 0;
            // 0 means the press hit no vertex and the whole line is moved (SizeAll); 1 or 2 means
            // a vertex was grabbed and only it follows the mouse (SizeWE).
            ActionType = GetSelectedStatus(p);

            if (ActionType == 0)
                this.Graph.Cursor = Cursors.SizeAll;
            else
                this.Graph.Cursor = Cursors.SizeWE;

            this.State = PlotState.IsEditing;
        }

        /// <summary>
        /// 获取鼠标处于哪个线段上或定位点上
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        public int GetSelectedStatus(Point mp)
        {
            int selectIndex = 0;
            // Scanning from the last mark backwards means that, when marks overlap, as right after
            // InitPlot, the later mark is the one grabbed.
            for (int i = PointList.Count - 1; i >= 0; i--)
            {
                PlotMark plotMark = PointList[i];
                int curPoint = Graph.GetRecordByXValue(plotMark.Key) - 1;
                float x = Graph.GetX(curPoint);
                float y = Graph.GetY(OwnedDivID, plotMark.Value);

                if ((mp.X >= x - this.LineWidth * R) && (mp.X <= x + this.LineWidth * R)
                    && (mp.Y >= y - this.LineWidth * R) && (mp.Y <= y + this.LineWidth * R))
                {   //点在线框内
                    // The first mark returns 1 and every other mark returns 2; Moving treats both
                    // as dragging CurrentPlotMark.
                    if (i == 0) //在第一点上
                        selectIndex = 1;
                    else if (i == PointList.Count - 1) //在最后一点上
                        selectIndex = 2;
                    else
                        selectIndex = 2;

                    CurrentPlotMark = plotMark;
                    break;
                }
            }
            return selectIndex;
        }

        /// <summary>
        /// 在左键点击绘图时添加一个点
        /// </summary>
        public void AppendPlotPoint()
        {
            if (this.CurrentPlotMark == null)
                return;

            // The new mark starts on top of the current one and takes over as CurrentPlotMark, so
            // the previous vertex stays where it was placed and the new one follows the mouse.
            PlotMark plotM = new PlotMark(PointList.Count, this.CurrentPlotMark.Key, this.CurrentPlotMark.Value);
            PointList.Add(plotM);
            this.CurrentPlotMark = plotM;
        }

        /// <summary>
        /// 移动线段
        /// 1,如果在线段上移动则整体移动,2,如果在控制点上移动则根据所调节点调整大小
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0)
                return;
            int index = Graph.GetMouseOverIndex();

            Point p = Graph.GetCrossHairPoint();
            ChartDiv chartDiv = Graph.DicChartDiv[this.OwnedDivID];
            // Drags are applied only while the crosshair is between the div's title bar and its X
            // scale.
            if (p.Y >= chartDiv.DisplayRectangle.Y + chartDiv.TitleHeight &&
               p.Y <= chartDiv.DisplayRectangle.Bottom - chartDiv.XScale.Height)
            {
                if (index < 0)
                    index = 0;
                if (index > Graph.LastVisibleRecord - 1)
                    index = Graph.LastVisibleRecord - 1;

                if (ActionType == 0)     //平移操作
                {
                    double yOffSet = p.Y - BeginMovePoint.Y;     //y偏移量
                    double yMaxValue = Graph.DicChartDiv[this.OwnedDivID].GetMaxValue(0);
                    double yMinValue = Graph.DicChartDiv[this.OwnedDivID].GetMinValue(0);
                    // Converts the pixel offset to a value offset; the sign flips because screen Y
                    // grows downward, e.g. 20 px down in a 200 px workspace with range 90..110
                    // gives 20/200*(90-110) = -2.
                    double yValue = yOffSet / Graph.GetWorkSpaceY(this.OwnedDivID) * (yMinValue - yMaxValue);

                    int oldIndex = Graph.GetIndexByPoint(BeginMovePoint);
                    int nowindex = Graph.GetIndexByPoint(p);
                    for (int i = 0; i < PointList.Count; i++)
                    {
                        PlotMark plotMark = PointList[i];
                        // Every mark shifts by the same record delta and is clamped to the first
                        // and last visible records, so marks near an edge can stop while others
                        // keep moving.
                        int curPoint = Graph.GetRecordByXValue(plotMark.Key) + (nowindex - oldIndex) - 1;
                        if (curPoint < 0)
                        {
                            curPoint = 0;
                        }
                        else if (curPoint > Graph.LastVisibleRecord - 1)
                        {
                            curPoint = Graph.LastVisibleRecord - 1;
                        }

                        plotMark.Key = Convert.ToDouble(Graph.DataSource.Default.GetRow(curPoint)[Graph.XScaleField]);
                        plotMark.Value += yValue;
                    }
                }
                
                else if (this.CurrentPlotMark != null)    //缩放操作
                {
                    CurrentPlotMark.Key = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);
                    CurrentPlotMark.Value = Graph.GetMouseOverValue();
                }
            }

            // BeginMovePoint is reset after every call, so each Moving call applies only the
            // movement since the previous one.
            this.BeginMovePoint = p;
        }

        public List<ParamEntity> GetParam()
        {
            return GetParam(PointList);
        }
        public List<ParamEntity> GetParam(List<PlotMark> pList)
        {
            // An empty list gives null, and JudgeSelect treats that as not selected.
            if (pList.Count == 0)
                return null;
            List<ParamEntity> mList = new List<ParamEntity>();
            for (int i = 0; i < pList.Count; i++)
            {
                int curPoin = i;
                int nextPoint = i + 1;
                // Returns one entry per consecutive pair, so n marks give n-1 entries in pair
                // order.
                if (nextPoint > pList.Count - 1)
                    return mList;

                //求每两个点的参数k和b
                float y1 = Graph.GetY(this.OwnedDivID, pList[curPoin].Value);
                float y2 = Graph.GetY(this.OwnedDivID, pList[nextPoint].Value);
                int firstIndex = Graph.GetRecordByXValue(pList[curPoin].Key) - 1;
                int secondIndex = Graph.GetRecordByXValue(pList[nextPoint].Key) - 1;
                float x1 = Graph.GetX(firstIndex);
                float x2 = Graph.GetX(secondIndex);
                double k = 0;
                double b = 0;
                if (x2 - x1 != 0)
                {
                    // Slope and intercept are in pixels, e.g. (100,50) to (200,150) gives k = 1
                    // and b = -50.
                    k = (y2 - y1) / (x2 - x1);
                    b = y1 - k * x1;
                    ParamEntity paramEntity = new ParamEntity();
                    paramEntity.K = k;
                    paramEntity.B = b;
                    mList.Add(paramEntity);
                }
                else
                {
                    mList.Add(null);
                }
            }
            return mList;
        }
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList == null || pList.Count == 0)
                return;

            ChartDiv chartDiv = Graph.DicChartDiv[this.OwnedDivID];

            Pen pen = new Pen(curColor);
            pen.Width = (float)this.LineWidth;
            if (this.LineStyle != null)
                pen.DashPattern = this.LineStyle;

            PointF[] lines = new PointF[pList.Count];
            for (int i = 0; i < pList.Count; i++)
            {
                PlotMark plotMark = pList[i];
                // Subtracting the div's top, its title height and the left area width makes the
                // points relative to the plot area.
                float y = Graph.GetY(this.OwnedDivID, plotMark.Value) - chartDiv.DisplayRectangle.Y - chartDiv.TitleHeight;
                int curPoint = Graph.GetRecordByXValue(plotMark.Key) - 1;
                float x = Graph.GetX(curPoint) - Graph.ChartLeftAreaWidth;

                lines[i] = new PointF(x, y);
            }
            g.DrawLines(pen, lines);
            // The pen is created per draw call and released here.
            pen.Dispose();
        }
    }

    /// <summary>
    /// 线段参数
    /// </summary>
    public class ParamEntity
    {
        /// <summary>
        /// K and B describe the pair's line in pixel space as y = K*x + B.
        /// </summary>
        public double K { get; set; }
        public double B { get; set; }
    }
}
