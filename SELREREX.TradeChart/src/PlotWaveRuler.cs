/*
 * Implements a wave-ruler drawing tool built from two plot marks whose values give the start and
 * end Y of a vertical ruler. LineParam turns them into 11 pixel levels: the two ends and nine
 * fixed fractions between them. DrawPlot draws these levels as short labelled ticks, and
 * JudgeSelect hit-tests them. StartMove stores the pressed point and a backup of both marks and
 * sets ActionType: 0 moves the start, 1 the end, 2 the whole ruler. Moving then rewrites PointList
 * from that state, so StartMove must run first. Mark keys are X-field values turned into 1-based
 * record numbers by GetRecordByXValue, hence the -1s.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    public class PlotWaveRuler : PlotBase
    {
        public PlotWaveRuler()
        {
            this.LineType = EPlotType.WaveRuler;
            base.Desc = "波浪尺";
        }

        /// <summary>
        /// 判断是否选中画图对象
        /// </summary>
        /// <returns>选中返回真，否则返回假</returns>
        public override bool JudgeSelect()
        {
            // Hits in two ways: within 2.5*LineWidth of the vertical segment, spanning its lower
            // to its upper level with the same margin, or, while the cursor is between the title
            // and the x scale, within 40 px horizontally and 2.5*LineWidth vertically of any
            // level. E.g. LineWidth 2 gives a 5 px tolerance. Only the first mark's X is used.
            if (PointList.Count == 0) return false;
            Point cp = Graph.GetCrossHairPoint();
            double[] lineParam = GetParam();
            float topLimit = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Y + Graph.DicChartDiv[OwnedDivID].TitleHeight;
            float bottomLimit = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Bottom - Graph.DicChartDiv[OwnedDivID].XScale.Height;
            int index = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            float x = Graph.GetX(index);
            float yFrom = lineParam[0] < lineParam[lineParam.Length - 1] ? (float)lineParam[0] : (float)lineParam[lineParam.Length - 1];
            float yEnd = lineParam[0] >= lineParam[lineParam.Length - 1] ? (float)lineParam[0] : (float)lineParam[lineParam.Length - 1];
            if (cp.X >= x - LineWidth * 2.5f && cp.X <= x + LineWidth * 2.5f
                && cp.Y >= yFrom - LineWidth * 2.5f && cp.Y <= yEnd + LineWidth * 2.5f)
                return true;
            if (cp.Y >= topLimit && cp.Y <= bottomLimit)
                foreach (double item in lineParam)
                    if (cp.X >= x - 40 && cp.X <= x + 40 && cp.Y >= item - LineWidth * 2.5f && cp.Y <= item + LineWidth * 2.5f)
                        return true;
            return false;
        }

        /// <summary>
        /// 开始移动绘图顶点
        /// </summary>
        public override void StartMove()
        {
            Point cp = Graph.GetCrossHairPoint();                           // 获取当前鼠标位置
            BeginMovePoint = cp;                                            // 记录移动开始点
            double[] lineParam = GetParam();                                // 获取当前绘图点

            float yFrom = Graph.GetY(OwnedDivID, PointList[0].Value, null, null);         // 获取起始纵坐标
            float yEnd = (float)lineParam[lineParam.Length - 1];                                      // 获取结束纵坐标
            int index = Graph.GetRecordByXValue(PointList[0].Key) - 1;      // 获取当前维在数据源中的下标
            int endIndex = Graph.GetRecordByXValue(PointList[1].Key);       // 获取结束维在数据源中的下标

            int topLimit = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Y + Graph.DicChartDiv[OwnedDivID].TitleHeight;
            int bottomLimit = Graph.DicChartDiv[OwnedDivID].DisplayRectangle.Bottom - Graph.DicChartDiv[OwnedDivID].XScale.Height;
            float x = Graph.GetX(index);

            BeginMoveValue.Clear();                                         // 清空备份
            BeginMoveValue.Add(PointList[0]);                               // 备份起始点
            BeginMoveValue.Add(PointList[1]);                               // 备份结束点
            base.ActionType = -1;                                           // 设置动作类型为默认值
            // The end point is tested before the start point, so right after InitPlot, when both
            // coincide, a grab drags the end. The else-if pairs with the inner if: a press near
            // the segment's X but at neither end falls through to whole-ruler moving.
            if (cp.X >= x - LineWidth * 2.5f && cp.X <= x + LineWidth * 2.5f)
                if (cp.Y >= yEnd - LineWidth * 2.5f && cp.Y <= yEnd + LineWidth * 2.5f)
                { Graph.Cursor = Cursors.SizeWE; ActionType = 1; return; }       // 判断是否在结束点附近
                else if (cp.Y >= yFrom - LineWidth * 2.5f && cp.Y <= yFrom + LineWidth * 2.5f)
                { Graph.Cursor = Cursors.SizeWE; ActionType = 0; return; }       // 判断是否在起始点附近
            Graph.Cursor = Cursors.Hand;                                    // 设置鼠标形状
            ActionType = 2;                                                 // 整体移动线段
        }

        /// <summary>
        /// 移动
        /// </summary>
        public override void Moving()
        {
            if (PointList.Count == 0) return;
            Point cp = Graph.GetCrossHairPoint();                                                 // 获取当前鼠标坐标
            int index = Graph.GetMouseOverIndex();                                                // 获取当前下标
            double value = Graph.GetMouseOverValue();                                             // 获取当前纵坐标值
            ChartDiv cDiv = Graph.DicChartDiv[OwnedDivID];                                        // 当前图形分区                                    
            // Nothing moves while the cursor is outside the plot area between the title and the x
            // scale.
            if (cp.Y >= cDiv.DisplayRectangle.Y + cDiv.TitleHeight && cp.Y <= cDiv.DisplayRectangle.Bottom - cDiv.XScale.Height)
            {
                if (index < 0) index = 0;                                                   // 处理边界溢出
                if (index > Graph.LastVisibleRecord - 1) index = Graph.LastVisibleRecord - 1;     // 处理边界溢出
                switch (ActionType)                                                         // 根据动作类型分别做处理
                {
                    // Cases 0 and 1 keep the mark's X key and change only its value, so one end
                    // slides vertically.
                    case 0:                                                                 // 移动绘图起始点
                        PointList[0] = new PlotMark(0, PointList[0].Key, value);
                        break;
                    case 1:                                                                 // 移动绘图结束点
                        PointList[1] = new PlotMark(1, PointList[1].Key, value);
                        break;
                    case 2:                                                                 // 整体移动绘图对象（主要是让两点之间的水平距离保持不变）
                        int begin = Graph.GetIndexByPoint(BeginMovePoint);                  // 移动开始时对应的数据源下标
                        int nowin = Graph.GetIndexByPoint(cp);                              // 当前移动对应的数据源下标
                        Graph.GetValueByPoint(cp);                                          // 当前移动对应的数据源下标对应的点
                        double ypInPixel = cp.Y - BeginMovePoint.Y;                         // Y方向移动的像素
                        double maxValue = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);     // 图形分区纵坐标最大值
                        double minValue = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);     // 图形分区纵坐标最小值

                        // Pixel offset to value offset: offset / workspace height * (min - max),
                        // negative because screen Y grows downward; e.g. 40 px down in a 400 px
                        // workspace spanning 10..30 gives 40/400*(10-30) = -2.
                        double ypInValue = (ypInPixel / (Graph.GetWorkSpaceY(OwnedDivID, null))) * (minValue - maxValue);   // 计算出Y方向移动的实际数值

                        // Both backed-up marks shift by the same record offset, clamped to
                        // existing rows, and their keys are re-read from the XScaleField of the
                        // new rows, which keeps their horizontal distance in records.
                        int bps = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (nowin - begin) - 1;
                        int eps = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (nowin - begin) - 1;
                        if (bps < 0) bps = 0;
                        else if (bps > Graph.DataSource.Default.RowCount - 1) bps = Graph.DataSource.Default.RowCount - 1;
                        if (eps < 0) eps = 0;
                        else if (eps > Graph.DataSource.Default.RowCount - 1) eps = Graph.DataSource.Default.RowCount - 1;

                        PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(bps)[Graph.XScaleField]), BeginMoveValue[0].Value + ypInValue);    // 计算并更新起始点坐标
                        PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(eps)[Graph.XScaleField]), BeginMoveValue[1].Value + ypInValue);    // 计算并更新结束点坐标
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null for an empty list and expects at least two marks. When the start pixel is
        /// not below the end it steps from the start by fraction f, otherwise from the end by about
        /// 1-f. Both forms give start + (end - start) * f, so index 0 is always the start and index
        /// 10 the end. E.g. start 100, end 200 and f=0.5278839 give 152.79; start 200, end 100 give
        /// 100+100*0.4721161 = 147.21.
        /// </summary>
        public double[] LineParam(List<PlotBase.PlotMark> pList)
        {
            if (pList.Count == 0) return null;
            float yFrom = Graph.GetY(OwnedDivID, pList[0].Value, null, null);        //获取起始点纵坐标点
            float yEnd = Graph.GetY(OwnedDivID, pList[1].Value, null, null);         // 获取结束点纵坐标点
            float v0 = yFrom;
            float v0dot09014515 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.09014515f : yEnd + (v0 - yEnd) * 0.9098548f;
            float v0dot13827349 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.13827349f : yEnd + (v0 - yEnd) * 0.8617265f;
            float v0dot19098549 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.19098549f : yEnd + (v0 - yEnd) * 0.8090145f;
            float v0dot23605804 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.23605804f : yEnd + (v0 - yEnd) * 0.76394194f;
            float v0dot38197097 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.38197097f : yEnd + (v0 - yEnd) * 0.618029f;
            float v0dot5278839 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.5278839f : yEnd + (v0 - yEnd) * 0.4721161f;
            float v0dot61802906 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.61802906f : yEnd + (v0 - yEnd) * 0.38197094f;
            float v0dot76394194 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.76394194f : yEnd + (v0 - yEnd) * 0.23605806f;
            float v0dot9098548 = v0 <= yEnd ? v0 + (yEnd - v0) * 0.9098548f : yEnd + (v0 - yEnd) * 0.09014517f;
            float v1 = yEnd;
            return new double[] { v0, v0dot09014515, v0dot13827349, v0dot19098549, v0dot23605804, v0dot38197097, v0dot5278839, v0dot61802906, v0dot76394194, v0dot9098548, v1 };
        }

        public double[] GetParam()
        {
            return LineParam(PointList);
        }

        /// <summary>
        /// Fails when there are no rows or the mouse record is outside 0..LastVisibleRecord-1.
        /// Otherwise both marks get the same X and the same value, so the ruler starts at zero
        /// length and is stretched by moving its ends.
        /// </summary>
        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount <= 0) return false;
            int index = Graph.GetMouseOverIndex();                         // 获取当前下标
            if (index < 0 || index > Graph.LastVisibleRecord - 1) return false;                           // 处理边界
            ChartDiv cd = Graph.DicChartDiv[OwnedDivID];                        // 获取当前图形分区
            double x = Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]);           // 当前下标的横坐标
            PointList.Clear();                                                  // 清空点集合
            double yFrom = Graph.GetValueByPoint(mp);                      // 获取起始点纵坐标
            double yEnd = Graph.GetValueByPoint(mp);                       // 获取结束点纵坐标
            PointList.Add(new PlotMark(0, x, yFrom));                     // 加入起始点到集合中
            PointList.Add(new PlotMark(1, x, yEnd));                      // 加入结束点到集合中
            return true;
        }


        /// <summary>
        /// Draws in coordinates offset by the division's top plus title height and by the chart's
        /// left area width: the vertical line at the start mark's X, then each level as an 80 px
        /// tick with its label from the 11-entry text array placed above it. When selected, it adds
        /// 5*LineWidth squares at the end and start. The brush, pen, font and format created here
        /// are disposed at the end.
        /// </summary>
        public override void DrawPlot(Graphics g, List<PlotBase.PlotMark> pList, Color curColor)
        {
            if (pList == null) return;
            ChartDiv cd = Graph.DicChartDiv[OwnedDivID];
            float sy = Graph.GetY(OwnedDivID, pList[0].Value, null, null) - cd.DisplayRectangle.Y - cd.TitleHeight;
            float ey = Graph.GetY(OwnedDivID, pList[1].Value, null, null) - cd.DisplayRectangle.Y - cd.TitleHeight;
            int sIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int eIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
            float xPosition = Graph.GetX(sIndex) - Graph.ChartLeftAreaWidth;
            Brush cb = new SolidBrush(curColor);
            Pen cp = new Pen(cb);
            cp.Width = LineWidth;
            // default(float[]) is null, so a dash pattern is applied only when LineStyle is set.
            if (LineStyle != default(float[])) cp.DashPattern = LineStyle;
            StringFormat format = new StringFormat();
            Font systemFont = CommonUtils.GetDefaultFont(10);
            double[] lineParam = LineParam(pList);
            string[] line_param_desc = new string[] { "0.00%", "23.60%", "38.20%", "50.00%", "61.80%", "100.00%", "138.20%", "161.80%", "200%", "238.20%", "261.80%" };
            g.DrawLine(cp, xPosition, (float)(lineParam[0]) - cd.DisplayRectangle.Y - cd.TitleHeight, xPosition, (float)(lineParam[lineParam.Length - 1]) - cd.DisplayRectangle.Y - cd.TitleHeight);
            float yy = 0f;
            for (int i = 0;i<lineParam.Length;i++)
            {
                SizeF txtSize = g.MeasureString(line_param_desc[i], systemFont, 1000, format);
                yy = (float)(lineParam[i]) - cd.DisplayRectangle.Y - cd.TitleHeight;
                g.DrawLine(cp, xPosition - 40, yy, xPosition + 40, yy);
                g.DrawString(line_param_desc[i], systemFont, cb, xPosition, yy - txtSize.Height);
            }
            if (Selected)
            {
                g.FillRectangle(cb, new RectangleF(xPosition - LineWidth * 2.5f, (float)(lineParam[lineParam.Length - 1]) - cd.TitleHeight - cd.DisplayRectangle.Y - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(cb, new RectangleF(xPosition - LineWidth * 2.5f, sy - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
            }
            systemFont.Dispose();
            cb.Dispose();
            cp.Dispose();
            format.Dispose();

        }
    }
}
