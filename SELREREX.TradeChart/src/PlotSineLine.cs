/*
 * Draws a sine curve fixed by two anchor marks. The first anchor sits at phase zero, and the
 * second lies a quarter period to its right at the crest or trough. JudgeSelect and DrawPlot both
 * sample the same formula at one-pixel steps across the workspace width. JudgeSelect hit-tests the
 * samples, and DrawPlot feeds them to a curve. StartMove copies the anchors into BeginMoveValue
 * and sets ActionType to whole-curve, first-anchor or second-anchor dragging. Moving then rebuilds
 * the anchors from those copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 正弦线的绘制类
    /// </summary>
    public class PlotSineLine : PlotBase
    {
        public PlotSineLine()
        {
            // The curve registers under the TimeRuler plot type while its description text names
            // it separately.
            this.LineType = EPlotType.TimeRuler;    //实际绘制类型
            this.Desc = "正弦线";                   //正弦线的具体绘制类型
        }

        public override bool JudgeSelect()
        {
            // Only an empty list is rejected; the code below then reads both PointList[0] and
            // PointList[1].
            if (PointList.Count == 0)
                return false;
            Point p = this.Graph.GetCrossHairPoint();

            //起始点和结束点
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            int firstIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(firstIndex);
            float x2 = Graph.GetX(secondIndex);

            //判断是否在当前结束点和起始点是否在本身相应的位置
            RectangleF firstTangentRectangle = new RectangleF(x1 - (LineWidth * 2.5f), y1 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5);
            RectangleF SecondTangentRectangle = new RectangleF(x2 - (LineWidth * 2.5f), y2 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5);
            if (firstTangentRectangle.Contains(p) || SecondTangentRectangle.Contains(p))
                return true;

            //计算ω
            double w = Math.PI * 2 / ((x2 - x1) * 4);

            //枚举当前Y轴上的每一个X轴方向点，判断鼠标点是否在曲线上
            PointF oldF = PointF.Empty;
            //这里判断操作之所以是横向，是因为这里已经加了x1围绕偏移了，所以正弦就是横向的，nextX=X轴当前偏移点+X轴从左到右某个点；
            for (float nextX = -x1; nextX <= Graph.GetWorkSpaceX() - x1; nextX++)
            {
                // The amplitude is (y2-y1)*0.5*2 = y2-y1, so the sample at x1 equals y1 and the
                // one at x2 reaches y2.
                float nextY = (float)(((y2 - y1) * 0.5) * Math.Sin(nextX * w) * 2);
                PointF nextF = new PointF(nextX + x1, nextY + y1);
                // The first sample has no predecessor to form a rectangle with, so it gets the
                // same square test as the anchors.
                if (nextX == -x1)   //-X1相当于原始零点，nextX = x1+rectangle.width - x1,就是几乎把零点偏移到了X轴从左到右的最右端上
                {
                    //判断是否在结束边框上拖动
                    if (p.X >= nextF.X - LineWidth * 2.5f && p.X <= nextF.X + LineWidth * 2.5f &&
                                p.Y >= nextF.Y - LineWidth * 2.5f && p.Y <= nextF.Y + LineWidth * 2.5f)
                    {
                        return true;
                    }
                }
                else
                {
                    //换成矩形判断
                    RectangleF rectangleF = new RectangleF(
                                            oldF.X - 2,
                                            oldF.Y <= nextF.Y ? oldF.Y : nextF.Y - 2,
                                            Math.Abs(nextF.X - oldF.X) + 4,
                                            Math.Abs(nextF.Y - oldF.Y) + 4);
                    if (rectangleF.Contains(p))   //加上偏差量再同当前逐点的比较
                        return true;
                }
                oldF = nextF;
            }
            return false;
        }

        public override void StartMove()
        {
            if (PointList.Count == 0)
                return;
            Point p = this.Graph.GetCrossHairPoint();
            this.BeginMovePoint = p;
            ActionType = 0;

            //1,结束点
            int firstIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;
            float x1 = Graph.GetX(firstIndex);
            float x2 = Graph.GetX(secondIndex);
            float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
            float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);
            // Hitting the first anchor selects mode 1, hitting the second selects mode 2; the
            // first check wins when both squares overlap.
            if (p.X >= x1 - 2.5f * LineWidth && p.X <= x1 + 2.5f * LineWidth &&
                p.Y >= y1 - 2.5f * LineWidth && p.Y <= y1 + 2.5f * LineWidth)
            {
                this.Graph.Cursor = Cursors.SizeNS;
                ActionType = 1;     //固定的移动
            }
            else if (p.X >= x2 - 2.5f * LineWidth && p.X <= x2 + 2.5f * LineWidth &&
                p.Y >= y2 - 2.5f * LineWidth && p.Y <= y2 + 2.5f * LineWidth)
            {
                this.Graph.Cursor = Cursors.SizeWE;
                ActionType = 2;     //X轴上的可移动
            }
                //2.3 整个线段的移动
            else
            {
                ActionType = 0;     //自由移动
                this.Graph.Cursor = Cursors.Hand;
            }
            //备份起始位置
            this.BeginMoveValue.Clear();
            this.BeginMoveValue.Add(PointList[0]);
            this.BeginMoveValue.Add(PointList[1]);
        }
        public override void Moving()
        {
            if (PointList.Count == 0)
                return;
            Point p = Graph.GetCrossHairPoint();

            ChartDiv chartDiv = Graph.DicChartDiv[this.OwnedDivID];
            // Movement outside the band between the title bar and the X scale is ignored, and the
            // anchors stay where they are.
            if (p.Y < chartDiv.DisplayRectangle.Y + chartDiv.TitleHeight ||
               p.Y > chartDiv.DisplayRectangle.Bottom - chartDiv.XScale.Height)
                return;

            int index = Graph.GetMouseOverIndex();
            double selectValue = Graph.GetMouseOverValue();
            if (index < 0)
                index = 0;
            if (index > Graph.LastVisibleRecord - 1)
                index = Graph.LastVisibleRecord - 1;
            int firstIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;

            switch (ActionType)
            {
                case 0:     //整体的移动（固定区间下只需要移动Y轴上的值，而区间范围不发生变化）
                    double yOffSet = p.Y - BeginMovePoint.Y;     //y偏移量
                    double yMaxValue = Graph.DicChartDiv[this.OwnedDivID].GetMaxValue(0);
                    double yMinValue = Graph.DicChartDiv[this.OwnedDivID].GetMinValue(0);
                    // BeginMovePoint is not updated in Moving, so this offset is measured from the
                    // press position and applied to the saved BeginMoveValue, not added up step by
                    // step.
                    double yValue = yOffSet / Graph.GetWorkSpaceY(this.OwnedDivID) * (yMinValue - yMaxValue);

                    int oldIndex = Graph.GetIndexByPoint(BeginMovePoint);
                    int nowindex = Graph.GetIndexByPoint(p);

                    int curPoint = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (nowindex - oldIndex) - 1;
                    int nextPoint = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (nowindex - oldIndex) - 1;
                    // Both anchors are clamped to the full data range, not just the visible
                    // records.
                    if (curPoint < 0)
                    {
                        curPoint = 0;
                    }
                    else if (curPoint > Graph.DataSource.Default.RowCount - 1)
                    {
                        curPoint = Graph.DataSource.Default.RowCount - 1;
                    }

                    if (nextPoint < 0)
                    {
                        nextPoint = 0;
                    }
                    else if (nextPoint > Graph.DataSource.Default.RowCount - 1)
                    {
                        nextPoint = Graph.DataSource.Default.RowCount - 1;
                    }

                    // When clamping pushes both anchors onto one record the move is skipped, which
                    // keeps x1 and x2 apart so the period stays defined.
                    if (nextPoint == curPoint)
                    {
                        return;
                    }
                    PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(curPoint)[Graph.XScaleField]), BeginMoveValue[0].Value + yValue);
                    PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(nextPoint)[Graph.XScaleField]), BeginMoveValue[1].Value + yValue);
                    break;
                case 1:   //移动起始点
                    // The first anchor cannot reach or pass the second, e.g. with the second at
                    // record 40 a drag to index 40 is ignored.
                    if (index >= secondIndex)
                    {
                        return;
                    }
                    //为方便左边起点必须小于于右边起点，所以如果是越界的情况下，并且移动鼠标，需要返回不能移动
                    PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), selectValue);
                    break;
                case 2:     //移动X上的值（主要是X上的范围）
                    // The second anchor cannot reach or pass the first, keeping the quarter period
                    // positive.
                    if (index <= firstIndex)
                    {
                        return;
                    };
                    //为方便左边起点必须小于于右边起点，所以如果是越界的情况下，并且移动鼠标，需要返回不能移动
                    PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), selectValue);
                    break;
            }
        }

        public override bool InitPlot(Point mp)
        {
            if (Graph.DataSource.Default.RowCount <= 0)
                return false;
            int index = Graph.GetMouseOverIndex ();
            if ((index < 0) || (index > Graph.LastVisibleRecord - 1))
                return false;
            int lastIndex = index;
            // The first anchor sits a tenth of the maximum visible records to the left, e.g. 120
            // visible records put it 12 records back; fewer than 10 gives an offset of 0 and
            // initialisation fails.
            int firstIndex = lastIndex - (Graph.GetMaxVisibleRecord()/10);
            if (firstIndex < 0 || lastIndex == firstIndex)
                return false;

            ChartDiv chartDiv = Graph.DicChartDiv[this.OwnedDivID];

            ITBRow frow = Graph.DataSource.Default.GetRow(firstIndex);
            ITBRow lrow = Graph.DataSource.Default.GetRow(lastIndex);
            double firstKey = Convert.ToDouble(frow[Graph.XScaleField]);
            double lastKey = Convert.ToDouble(lrow[Graph.XScaleField]);


            PointList.Clear();
            double mpValue = Graph.GetValueByPoint(mp);
            // Raising the first anchor by a quarter of the div's value range gives the new curve a
            // visible height.
            PointList.Add(new PlotMark(0, firstKey, mpValue + ((chartDiv.GetMaxValue(0) - chartDiv.GetMinValue(0)) / 4.0)));
            PointList.Add(new PlotMark(1, lastKey, mpValue));

            return true;
        }

        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
                return;
            ChartDiv chartDiv = Graph.DicChartDiv[this.OwnedDivID];
            // Antialiasing is set on the passed Graphics itself, so it stays in effect for later
            // drawing on the same object.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            double val1 = pList[0].Value;  //第一个点的值
            double val2 = pList[1].Value;  //第二个点的值

            int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
            float xpos1 = Graph.GetX(firstIndex) - Graph.ChartLeftAreaWidth;     //取偏移量，以便确定起始位置
            float xpos2 = Graph.GetX(secondIndex) - Graph.ChartLeftAreaWidth;

            // Y positions become relative to the plot area by removing the div's top and title
            // height, as in PlotSegment.DrawPlot.
            float ypos1 = Graph.GetY(OwnedDivID, val1) - chartDiv.DisplayRectangle.Y - chartDiv.TitleHeight;
            float ypos2 = Graph.GetY(OwnedDivID, val2) - chartDiv.DisplayRectangle.Y - chartDiv.TitleHeight;

            Brush brush = new SolidBrush(curColor);
            Pen pen = new Pen(brush);
            pen.Width = (float)this.LineWidth;
            if (this.LineStyle != null)
                pen.DashPattern = this.LineStyle;

            List<PointF> pListF = new List<PointF>();
            double w = Math.PI * 2.0 / ((xpos2 - xpos1) * 4);
            // With equal X positions w would divide by zero, so the curve is skipped and only the
            // anchor squares can be drawn.
            if (xpos1 != xpos2)
            {
                //枚举当前Y轴上的每一个X轴方向点，判断鼠标点是否在曲线上
                //这里判断操作之所以是横向，是因为这里已经加了x1围绕偏移了，所以正弦就是横向的，nextX=X轴当前偏移点+X轴从左到右某个点；
                for (float nextX = -xpos1; nextX <= Graph.GetWorkSpaceX() - xpos1; nextX++)
                {
                    float nextY = (float)(((ypos2 - ypos1) * 0.5) * Math.Sin(nextX * w) * 2);
                    pListF.Add(new PointF(nextX + xpos1, nextY + ypos1));
                }
                PointF[] bpListF = pListF.ToArray();
                // DrawCurve passes a cardinal spline through the one-pixel samples.
                g.DrawCurve(pen, bpListF);
            }
            // Anchor squares are filled only while the curve is selected, with the same brush as
            // the line.
            if (this.Selected)
            {
                RectangleF rect1 = new RectangleF(
                  xpos1 - LineWidth * 2.5f,
                  ypos1 - LineWidth * 2.5f,
                  LineWidth * 5,
                  LineWidth * 5);
                g.FillRectangle(brush, rect1);

                RectangleF rect2 = new RectangleF(
                  xpos2 - LineWidth * 2.5f,
                  ypos2 - LineWidth * 2.5f,
                  LineWidth * 5,
                  LineWidth * 5);
                g.FillRectangle(brush, rect2);
            }
            brush.Dispose();
            pen.Dispose();
        }
    }
}
