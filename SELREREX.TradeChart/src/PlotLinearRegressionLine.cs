/*
 * Draws a straight line fitted by least squares to the closes of a reference candle shape, named
 * by PlotName, across the bars between two marks. InitPlot places the two marks on the hovered bar
 * and the bar before it, and it picks the reference shape. StartMove records the drag-start cursor
 * and marks, then sets ActionType from whichever handle the cursor is over. Moving reads that
 * ActionType and that snapshot on every step to shift the line, move one end, or switch the
 * reference. JudgeSelect, StartMove and DrawPlot all take the fit from GetParam and place bar i at
 * x = i - firstIndex + 1. The line's position therefore depends only on the mark keys and the
 * reference closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SELREREX.TradeChart.Common;
using CyvaNix;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Regression line tool: the fitted line of closes between two bars, with no bands and no
    /// extension.
    /// </summary>
    public class PlotLinearRegressionLine : PlotBase
    {
        /// <summary>
        /// Sets the plot type through LineType; Desc is the display label for the tool.
        /// </summary>
        public PlotLinearRegressionLine()
        {
            LineType = EPlotType.LinearRegressionLine;
            Desc = "线性回归线";
        }

        /// <summary>
        /// 判断当前焦点是否在画线的线上，用于出示线条的选中状态.
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            // Indexes 0 and 1 are read below with no further check, so a non-empty PointList must
            // hold both marks.
            if (this.PointList.Count == 0)
            {
                return false;
            }
            Point point = Graph.GetCrossHairPoint();
            // One-based record position converted to a zero-based row index.
            int firstIndex = Graph.GetRecordByXValue(this.PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(this.PointList[1].Key) - 1;
            float firstX = Graph.GetX(firstIndex);
            float secondX = Graph.GetX(secondIndex);
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            // A null result means the PlotName shape is not a CandleShape or a mark key was not
            // found, and the line then cannot be selected.
            double[] param = this.GetParam();//0为斜率,1为Y正交点
            if (param != null)
            {
                double k = param[0];
                double b = param[1];

                // The hovered bar index is zero-based, the same as the mark indexes it is compared
                // with.
                int mouseOverIndex = Graph.GetMouseOverIndex();
                // Unlike the channel, only the span between the two marks is selectable, because
                // nothing is drawn past it.
                if (mouseOverIndex >= firstIndex && mouseOverIndex <= secondIndex)
                {
                    // x counts from 1 at the first mark. For example, k = 0.5 and b = 10 two bars
                    // in gives 0.5 * 3 + 10 = 11.5.
                    double mouseOverValue = k * (mouseOverIndex - firstIndex + 1) + b;
                    // The names are swapped: x is the screen Y of the line value and y is the
                    // screen X of the bar.
                    float x = Graph.GetY(this.OwnedDivID, mouseOverValue);
                    float y = Graph.GetX(mouseOverIndex);
                    // The hit box is a fixed 10 pixels centred on the line at the hovered bar. It
                    // does not scale with LineWidth, unlike the grab boxes in StartMove.
                    if (point.X >= y - 5 && point.X <= y + 5 && point.Y >= x - 5 && point.Y <= x + 5)
                    {
                        return true;
                    }

                }

            }

            return false;
        }

        /// <summary>
        /// 移动当前的画图对象，此方法供PlotRuntime使用
        /// 因为在激活状态时，需要对当前的曲线对象进行移动操作，
        /// 这些操作包括：
        /// A、移动整个曲线对象。
        /// B、调节起始代价第一个X位置。
        /// C、调节起始代价第二个X位置。
        /// 当然以上根据类型的不同，相应可以调整的位置有所不同。
        /// 此时需要根据当前的操作类型找出用户下一步希望的操作方式。
        /// </summary>
        public override void StartMove()
        {
            if (this.PointList.Count == 0)
            {
                return;
            }
            Point point = Graph.GetCrossHairPoint();
            // Moving measures both the vertical pixel offset and the bar shift from this
            // drag-start point, not from the previous step.
            this.BeginMovePoint = point;
            int firstIndex = Graph.GetRecordByXValue(this.PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(this.PointList[1].Key) - 1;
            float firstX = Graph.GetX(firstIndex);
            float secondX = Graph.GetX(secondIndex);
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            double[] param = this.GetParam();//0为斜率,1为Y正交点
            // Hand is the whole-move cursor. It is replaced below when the cursor is over an end
            // handle or the middle handle.
            Graph.Cursor = System.Windows.Forms.Cursors.Hand;
            // 0 = move, 1 = first mark, 2 = second mark, 3 = switch reference. A later matching
            // test overrides an earlier one.
            this.ActionType = 0;
            if (param != null)
            {
                double k = param[0];
                double b = param[1];

                //根据两个点位算出他们的Y值
                double firstY = k + b;
                // The regression x of the second mark is the bar count of the span. With marks on
                // rows 10 and 14 it is 5, so secondY = 5k + b.
                double secondY = (secondIndex - firstIndex + 1) * k + b;

                //算出点见的直线近似Y值
                float serifLineFirstY = Graph.GetY(this.OwnedDivID, firstY);
                float serifLineSecondY = Graph.GetY(this.OwnedDivID, secondY);

                // The grab box reaches LineWidth * 2.5 pixels on each side. LineWidth 1 gives 2.5
                // pixels, and LineWidth 4 gives 10.
                if (point.X >= firstX - this.LineWidth * 2.5 && point.X <= firstX + this.LineWidth * 2.5
                    && point.Y >= serifLineFirstY - this.LineWidth * 2.5 && point.Y <= serifLineFirstY + this.LineWidth * 2.5)
                {
                    this.ActionType = 1;
                    Graph.Cursor = System.Windows.Forms.Cursors.SizeWE;
                }

                if (point.X >= secondX - this.LineWidth * 2.5 && point.X <= secondX + this.LineWidth * 2.5
                    && point.Y >= serifLineSecondY - this.LineWidth * 2.5 && point.Y <= serifLineSecondY + this.LineWidth * 2.5)
                {
                    this.ActionType = 2;
                    Graph.Cursor = System.Windows.Forms.Cursors.SizeWE;
                }

                int lineCount = 0;
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(div.DivID))
                {
                    if (bs.ShapeType == ShapeType.Line)
                    {
                        lineCount++;
                    }
                }

                //中点点位判断
                if ((secondIndex - firstIndex) >= 2)
                {
                    // Unlike the channel, the middle handle here is tested without requiring a
                    // second line shape or a set PlotName.
                    int evenIndex = firstIndex + (secondIndex - firstIndex) / 2;
                    float evenX = Graph.GetX(evenIndex);
                    double evenY = (evenIndex - firstIndex + 1) * k + b;
                    float serifLineEvenY = Graph.GetY(this.OwnedDivID, evenY);
                    if (point.X >= evenX - this.LineWidth * 2.5 && point.X <= evenX + this.LineWidth * 2.5
                    && point.Y >= serifLineEvenY - this.LineWidth * 2.5 && point.Y <= serifLineEvenY + this.LineWidth * 2.5)
                    {
                        // With a span of two or more bars, the middle bar differs from both ends.
                        // This test is checked last, so it wins where its box overlaps an end box.
                        this.ActionType = 3;
                        Graph.Cursor = System.Windows.Forms.Cursors.SizeNS;
                    }
                }
            }
            // The drag-start snapshot is what Moving offsets from on every step.
            this.BeginMoveValue.Clear();
            // Moving puts new PlotMark instances into PointList instead of changing these entries.
            // These entries therefore keep the drag-start keys and values for the whole drag.
            this.BeginMoveValue.Add(this.PointList[0]);
            this.BeginMoveValue.Add(this.PointList[1]);
        }

        /// <summary>
        /// 移动过程中的方法
        /// </summary>
        public override void Moving()
        {
            if (this.PointList.Count == 0)
            {
                return;
            }
            Point point = Graph.GetCrossHairPoint();
            // The area gives the vertical bounds tested next and the shape list that case 3
            // searches.
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            // Updates only while inside the plotting area, between the title and the x scale.
            if (point.Y >= div.DisplayRectangle.Y + div.TitleHeight)
            {
                if (point.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
                {
                    // Cases 1 to 3 use the hovered bar and the value under the cursor. Case 0
                    // works from the pixel offsets against the snapshot instead.
                    int overIndex = Graph.GetMouseOverIndex();
                    double overValue = Graph.GetMouseOverValue();
                    if (overIndex < 0)
                    {
                        overIndex = 0;
                    }
                    // The index is clamped to the last visible bar, so a drag to the right of the
                    // data cannot place a mark beyond what is shown.
                    if (overIndex > (Graph.LastVisibleRecord - 1))
                    {
                        overIndex = Graph.LastVisibleRecord - 1;
                    }
                    // The current mark indexes are read again on each step, because cases 1 and 2
                    // replace the marks as the drag goes on.
                    int firstIndex = Graph.GetRecordByXValue(this.PointList[0].Key) - 1;
                    int secondIndex = Graph.GetRecordByXValue(this.PointList[1].Key) - 1;
                    switch (this.ActionType)
                    {
                        case 0:    //移动整个图形
                            #region 移动整个图形

                            //先算出Y轴的偏移值
                            double yOffsetValue = point.Y - this.BeginMovePoint.Y;
                            double currentMaxValue = Graph.DicChartDiv[this.OwnedDivID].GetMaxValue(0);
                            double currentMinValue = Graph.DicChartDiv[this.OwnedDivID].GetMinValue(0);
                            // Pixels are converted to value units, and the sign is flipped because
                            // screen Y grows downward.
                            double vOffsetValue = yOffsetValue / Graph.GetWorkSpaceY(this.OwnedDivID) * (currentMinValue - currentMaxValue);

                            //当前的位置
                            int currentIndex = Graph.GetIndexByPoint(this.BeginMovePoint);
                            //下一步的位置
                            int nextIndex = Graph.GetIndexByPoint(point);
                            //在之前图形中第一个点的新的位置
                            int beginFirstIndex = Graph.GetRecordByXValue(this.BeginMoveValue[0].Key) + (nextIndex - currentIndex) - 1;
                            //在之前图形中第二个点的新的位置
                            int beginSecondIndex = Graph.GetRecordByXValue(this.BeginMoveValue[1].Key) + (nextIndex - currentIndex) - 1;

                            // Each mark is clamped into the data rows separately.
                            if (beginFirstIndex < 0)
                            {
                                beginFirstIndex = 0;
                            }
                            else if (beginFirstIndex > Graph.DataSource.Default.RowCount - 1)
                            {
                                beginFirstIndex = Graph.DataSource.Default.RowCount - 1;
                            }
                            if (beginSecondIndex < 0)
                            {
                                beginSecondIndex = 0;
                            }
                            else if (beginSecondIndex > Graph.DataSource.Default.RowCount - 1)
                            {
                                beginSecondIndex = Graph.DataSource.Default.RowCount - 1;
                            }
                            // A move that would put both marks on one bar is skipped.
                            if (beginSecondIndex != beginFirstIndex)
                            {
                                this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(beginFirstIndex)[Graph.XScaleField]), this.BeginMoveValue[0].Value + vOffsetValue);
                                this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(beginSecondIndex)[Graph.XScaleField]), this.BeginMoveValue[1].Value + vOffsetValue);

                            }
                            #endregion
                            break;
                        case 1://改变开始点
                            // Keeps the first mark strictly before the second.
                            if (overIndex < secondIndex)
                            {
                                // The first mark moves to the hovered row's key and takes the
                                // value under the cursor. The fit then covers the new span the
                                // next time GetParam runs.
                                this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                            }
                            break;
                        case 2:
                            // Keeps the second mark strictly after the first.
                            if (overIndex > firstIndex)
                            {
                                this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                            }
                            break;
                        case 3:  //改变曲线参考对象
                            // Case 3 switches the reference only when the cursor value falls
                            // outside the current shape's low-high range at the hovered bar.
                            // Otherwise it does nothing.
                            CandleShape cs = Graph.GetShape(this.PlotName) as CandleShape;
                            if (cs != null)
                            {
                                if (Graph.DataSource.Default.GetRow(overIndex)[cs.LowField] != null && Graph.DataSource.Default.GetRow(overIndex)[cs.HighField] != null)
                                {
                                    double low = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[cs.LowField]);
                                    double high = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[cs.HighField]);

                                    // Outside the current shape's high-low range at this bar, the
                                    // first other line shape that contains the value is picked as
                                    // the reference.
                                    if (overValue < low || overValue > high)
                                    {//如果选取失败的则往下一层选取
                                        foreach (BaseShape bs in Graph.ShapeManager.GetShapes(div.DivID))
                                        {
                                            if (bs != cs && bs.ShapeType == ShapeType.Line)
                                            {
                                                CandleShape tcs = bs as CandleShape;
                                                if (Graph.DataSource.Default.GetRow(overIndex)[tcs.LowField] != null
                                                    && Graph.DataSource.Default.GetRow(overIndex)[tcs.HighField] != null)
                                                {
                                                    low = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[tcs.LowField]);
                                                    high = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[tcs.HighField]);
                                                    if (overValue >= low && overValue <= high)
                                                    {
                                                        // Only the first matching shape in GetShapes order
                                                        // is taken. After this, GetParam fits that shape's
                                                        // closes, and if no shape matches, the reference
                                                        // stays as it was.
                                                        this.PlotName = tcs.ShapeID;
                                                        return;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// 获得回归参数
        /// 返回0位置为斜率值，第二个参数为Y正交值
        /// </summary>
        /// <returns></returns>
        public double[] GetParam()
        {
            // Uses the current marks. DrawPlot instead passes whatever list it is asked to draw.
            return GetParam(this.PointList);
        }

        /// <summary>
        /// 根据指定的点位获得回归参数
        /// </summary>
        /// <param name="pList"></param>
        /// <returns></returns>
        public double[] GetParam(List<PlotMark> pList)
        {
            // The reference is looked up by PlotName each time, so switching PlotName in Moving
            // changes the fit at once.
            CandleShape cs = Graph.GetShape(this.PlotName) as CandleShape;
            if (cs != null)
            {
                int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
                int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
                // -1 means a key lookup failed, so no fit is made and null is returned.
                if (firstIndex != -1 && secondIndex != -1)
                {
                    List<double> vList = new List<double>();
                    // Both ends are included. Marks on rows 10 and 14 give up to five closes.
                    for (int i = firstIndex; i <= secondIndex; i++)
                    {
                        // Missing closes are skipped, so the fit uses only bars that have data.
                        if (Graph.DataSource.Default.GetRow(i)[cs.CloseField] != null)
                        {
                            vList.Add(CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(i)[cs.CloseField]));
                        }
                    }
                    // [slope, intercept], with x = 1 at the first mark.
                    return CommonUtils.LinearRegressionEquation(vList);
                }
            }

            return null;
        }

        /// <summary>
        /// 初始化绘图
        /// </summary>
        /// <param name="mp">起始点</param>
        /// <returns></returns>
        public override bool InitPlot(Point mp)
        {
            // With no rows, nothing is placed and false is returned.
            if (Graph.DataSource.Default.RowCount > 0)
            {
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(this.OwnedDivID))
                {
                    // The first z-order 0 line shape in this area becomes the reference the line
                    // is fitted to.
                    if (bs.ShapeType == ShapeType.Line && bs.ZOrder == 0)
                    {
                        // The bar comes from the current mouse-over index, while mp is used only
                        // to read the value stored in the marks.
                        int overIndex = Graph.GetMouseOverIndex();
                        if (overIndex >= 0 && overIndex <= Graph.LastVisibleRecord - 1)
                        {
                            int secondIndex = overIndex;
                            // The initial span is the hovered bar and the bar before it, so bar 0
                            // cannot start a line.
                            int firstIndex = secondIndex - 1;
                            if (firstIndex >= 0)
                            {
                                ITBRow prevRow = Graph.DataSource.Default.GetRow(firstIndex);
                                ITBRow curRow = Graph.DataSource.Default.GetRow(secondIndex);
                                double firstKey = Convert.ToDouble(prevRow[Graph.XScaleField]);
                                double secondKey = Convert.ToDouble(curRow[Graph.XScaleField]);
                                PointList.Clear();
                                // Both marks take the value at the click point. This value does
                                // not affect the fitted line.
                                double overValue = Graph.GetValueByPoint(mp);
                                PointList.Add(new PlotMark(0, firstKey, overValue));
                                PointList.Add(new PlotMark(1, secondKey, overValue));
                                // The matched shape becomes the reference, and the method stops at
                                // the first shape that meets both conditions.
                                this.PlotName = bs.ShapeID;
                                return true;
                            }
                        }
                    }
                }
            }

            // False means no z-order 0 line shape was found, or the hovered bar was the first row
            // or lay outside the visible range.
            return false;
        }

        /// <summary>
        /// 画线条
        /// </summary>
        /// <param name="curColor"></param>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }
            double firstValue = pList[0].Value;
            double secondValue = pList[1].Value;
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
            // Converted into area-relative drawing coordinates, like the Y values below.
            float firstX = Graph.GetX(firstIndex) - Graph.ChartLeftAreaWidth;
            float secondX = Graph.GetX(secondIndex) - Graph.ChartLeftAreaWidth;
            // A new brush and pen are made on each draw and are disposed of at the end.
            Brush brush = new SolidBrush(curColor);
            Pen pen = new Pen(brush);
            pen.Width = this.LineWidth;
            if (this.LineStyle != null)
            {
                // A set LineStyle applies to the fitted segment and to the selection guides alike.
                pen.DashPattern = this.LineStyle;
            }

            // When this is null, nothing but the selection guides is drawn.
            double[] param = GetParam(pList); //0位置为斜率值,1位置为Y正交值

            if (param != null)
            {
                double k = param[0];
                double b = param[1];

                //根据两个点位算出他们的Y值
                double firstY = k + b;
                double secondY = (secondIndex - firstIndex + 1) * k + b;

                //算出点见的直线近似Y值
                float serifLineFirstY = Graph.GetY(this.OwnedDivID, firstY) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLineSecondY = Graph.GetY(this.OwnedDivID, secondY) - div.DisplayRectangle.Y - div.TitleHeight;

                // The segment runs only from the first mark to the second, which matches the span
                // JudgeSelect accepts.
                g.DrawLine(pen, firstX, serifLineFirstY, secondX, serifLineSecondY);


                //画中间点
                int lineCount = 0;
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(div.DivID))
                {
                    if (bs.ShapeType == ShapeType.Line)
                    {
                        lineCount++;
                    }
                }
                // The middle handle is drawn only for spans of three or more bars when another
                // line shape exists.
                if ((secondIndex - firstIndex) >= 2 && lineCount >= 2)//必须在选出的点位个数大于等于3个，同时点选出来的K线个数大于等于2 
                {
                    //中间点的Y位置的计算
                    int evenIndex = firstIndex + (secondIndex - firstIndex) / 2;
                    float evenX = Graph.GetX(evenIndex) - Graph.ChartLeftAreaWidth;
                    double evenY = (evenIndex - firstIndex + 1) * k + b;
                    float serifEvenY = Graph.GetY(this.OwnedDivID, evenY) - div.DisplayRectangle.Y - div.TitleHeight;
                    if (Selected)
                    {
                        // Handle squares scale with line width. LineWidth 2 gives a 10-pixel
                        // square.
                        g.FillRectangle(brush, new RectangleF(evenX - this.LineWidth * 2.5f, serifEvenY - this.LineWidth * 2.5f, this.LineWidth * 5, this.LineWidth * 5));
                    }
                }
                // The end squares are drawn at the fitted end points, the same spots StartMove
                // tests for ActionType 1 and 2.
                if (Selected)
                {
                    g.FillRectangle(brush, new RectangleF(firstX - this.LineWidth * 2.5f, serifLineFirstY - this.LineWidth * 2.5f, this.LineWidth * 5, this.LineWidth * 5));
                    g.FillRectangle(brush, new RectangleF(secondX - this.LineWidth * 2.5f, serifLineSecondY - this.LineWidth * 2.5f, this.LineWidth * 5, this.LineWidth * 5));
                }
            }

            // The vertical guides run from the top of the area down the work-space height at both
            // marks, and they are drawn even when no fit exists.
            if (Selected)
            {
                g.DrawLine(pen, firstX, 0, firstX, (float)Graph.GetWorkSpaceY(this.OwnedDivID));
                g.DrawLine(pen, secondX, 0, secondX, (float)Graph.GetWorkSpaceY(this.OwnedDivID));
            }

            pen.Dispose();
            brush.Dispose();
        }
    }
}
