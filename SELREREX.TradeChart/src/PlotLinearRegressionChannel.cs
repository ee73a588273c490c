/*
 * Draws and edits a linear regression channel on a chart pane. Two anchor marks pick a span of
 * records, GetParam fits a line to the close values of a reference candle shape over that span,
 * and GetParallelParam measures how far the highs rise above and the lows fall below that line to
 * place the upper and lower bounds. DrawPlot strokes the fitted line and both bounds between the
 * anchors, then extends all three dashed to the last visible record. JudgeSelect and StartMove
 * hit-test the mouse against these lines and handles. StartMove also stores ActionType and the
 * starting anchors, which Moving reads to shift the whole channel, move one anchor, or switch the
 * reference shape. InitPlot sets the anchors and PlotName that every fit depends on.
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
    /// Anchors live in PointList as two PlotMark entries: Key is the X-scale field value of a
    /// record and Value is a price. PlotName holds the ShapeID of the candle shape whose data the
    /// fit reads.
    /// </summary>
    public class PlotLinearRegressionChannel : PlotBase
    {
        public PlotLinearRegressionChannel()
        {
            // LineType tags the drawing kind and Desc is its display label.
            LineType = EPlotType.LinearRegressionChannel;
            Desc = "线性回归通道";
        }

        /// <summary>
        /// 判断当前焦点是否在画线的线上，用于出示线条的选中状态.
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            // Only emptiness is checked, yet the code below reads both PointList[0] and
            // PointList[1].
            if (this.PointList.Count == 0)
            {
                return false;
            }
            Point point = Graph.GetCrossHairPoint();
            // The record number found for the X key, minus one, gives the zero-based row index
            // used by GetX and the data source.
            int firstIndex = Graph.GetRecordByXValue(this.PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(this.PointList[1].Key) - 1;
            float firstX = Graph.GetX(firstIndex);
            float secondX = Graph.GetX(secondIndex);
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            double[] param = this.GetParam();//0为斜率,1为Y正交点
            if (param != null)
            {
                double k = param[0];
                double b = param[1];

                int mouseOverIndex = Graph.GetMouseOverIndex();
                // Only bars from the first anchor up to the last visible record are tested. The
                // dashed extension beyond the second anchor is therefore selectable, while bars
                // left of the first anchor are not.
                if (mouseOverIndex >= firstIndex && mouseOverIndex <= Graph.LastVisibleRecord - 1)
                {
                    // This is the regression value at the hovered bar. The line's X runs 1-based
                    // from the first anchor, so firstIndex 10 and hovered bar 14 give k*5 + b.
                    double mouseOverValue = k * (mouseOverIndex - firstIndex + 1) + b;
                    float x = Graph.GetY(this.OwnedDivID, mouseOverValue);
                    float y = Graph.GetX(mouseOverIndex);
                    // Here x holds the screen Y of the value and y holds the screen X of the bar.
                    // It is a hit when the crosshair lies within 5 pixels of that point in both
                    // directions.
                    if (point.X >= y - 5 && point.X <= y + 5 && point.Y >= x - 5 && point.Y <= x + 5)
                    {
                        return true;
                    }

                    // Element 0 is the gap added above the line and element 1 the gap subtracted
                    // below it, so the next two tests check the upper and lower bound.
                    double[] dPParam = GetParallelParam();

                    mouseOverValue = k * (mouseOverIndex - firstIndex + 1) + b + dPParam[0];
                    x = Graph.GetY(this.OwnedDivID, mouseOverValue);
                    y = Graph.GetX(mouseOverIndex);
                    if (point.X >= y - 5 && point.X <= y + 5 && point.Y >= x - 5 && point.Y <= x + 5)
                    {
                        return true;
                    }

                    mouseOverValue = k * (mouseOverIndex - firstIndex + 1) + b - dPParam[1];
                    x = Graph.GetY(this.OwnedDivID, mouseOverValue);
                    y = Graph.GetX(mouseOverIndex);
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
            // BeginMovePoint and BeginMoveValue record where the drag started. Moving measures
            // every offset against this fixed origin rather than against the previous frame.
            this.BeginMovePoint = point;
            int firstIndex = Graph.GetRecordByXValue(this.PointList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(this.PointList[1].Key) - 1;
            float firstX = Graph.GetX(firstIndex);
            float secondX = Graph.GetX(secondIndex);
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            double[] param = this.GetParam();//0为斜率,1为Y正交点
            Graph.Cursor = System.Windows.Forms.Cursors.Hand;
            // ActionType 0 (move the whole channel, hand cursor) is the default when no handle
            // below is hit.
            this.ActionType = 0;
            if (param != null)
            {
                double k = param[0];
                double b = param[1];

                //根据两个点位算出他们的Y值
                double firstY = k + b;
                double secondY = (secondIndex - firstIndex + 1) * k + b;

                //算出点见的直线近似Y值
                float serifLineFirstY = Graph.GetY(this.OwnedDivID, firstY);
                float serifLineSecondY = Graph.GetY(this.OwnedDivID, secondY);

                // Each handle's hit box extends LineWidth*2.5 pixels on every side, so a LineWidth
                // of 2 gives a 10-pixel square. The tests run in order and a later hit overwrites
                // ActionType, so the later handle wins where boxes overlap.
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

                // Counts the Line shapes in the pane. The middle handle is offered only when there
                // are at least two, because action 3 switches the reference to another line shape.
                int lineCount = 0;
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(div.DivID))
                {
                    if (bs.ShapeType == ShapeType.Line)
                    {
                        lineCount++;
                    }
                }

                if (lineCount >= 2 && (secondIndex - firstIndex) >= 2 && PlotName != null && PlotName.Length > 0)//只有在有辅助线条的情况下，指定辅助线条
                {
                    // The midpoint uses integer division: anchors 10 and 20 give 15, and anchors
                    // 10 and 13 give 11. The span must be at least 2 so this point differs from
                    // both anchors. DrawPlot marks the same point with a square.
                    int evenIndex = firstIndex + (secondIndex - firstIndex) / 2;
                    float evenX = Graph.GetX(evenIndex);
                    double evenY = (evenIndex - firstIndex + 1) * k + b;
                    float serifLineEvenY = Graph.GetY(this.OwnedDivID, evenY);
                    if (point.X >= evenX - this.LineWidth * 2.5 && point.X <= evenX + this.LineWidth * 2.5
                    && point.Y >= serifLineEvenY - this.LineWidth * 2.5 && point.Y <= serifLineEvenY + this.LineWidth * 2.5)
                    {
                        this.ActionType = 3;
                        Graph.Cursor = System.Windows.Forms.Cursors.SizeNS;
                    }
                }
            }
            // The current anchors are copied as the starting anchors that Moving case 0 offsets
            // from.
            this.BeginMoveValue.Clear();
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
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            // Moving acts only while the crosshair is inside the pane's plotting band, below the
            // title and above the X scale. Elsewhere nothing changes.
            if (point.Y >= div.DisplayRectangle.Y + div.TitleHeight)
            {
                if (point.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
                {
                    int overIndex = Graph.GetMouseOverIndex();
                    double overValue = Graph.GetMouseOverValue();
                    // The hovered index is clamped into 0..LastVisibleRecord-1, so an anchor
                    // cannot land past the visible data.
                    if (overIndex < 0)
                    {
                        overIndex = 0;
                    }
                    if (overIndex > (Graph.LastVisibleRecord - 1))
                    {
                        overIndex = Graph.LastVisibleRecord - 1;
                    }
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
                            // Converts the vertical pixel drag into a value shift. For example, 30
                            // pixels down in a 300-pixel workspace with a range from 110 down to
                            // 100 gives 30/300*(100-110) = -1, so both anchors drop by 1.
                            double vOffsetValue = yOffsetValue / Graph.GetWorkSpaceY(this.OwnedDivID) * (currentMinValue - currentMaxValue);

                            //当前的位置
                            int currentIndex = Graph.GetIndexByPoint(this.BeginMovePoint);
                            //下一步的位置
                            int nextIndex = Graph.GetIndexByPoint(point);
                            //在之前图形中第一个点的新的位置
                            int beginFirstIndex = Graph.GetRecordByXValue(this.BeginMoveValue[0].Key) + (nextIndex - currentIndex) - 1;
                            //在之前图形中第二个点的新的位置
                            int beginSecondIndex = Graph.GetRecordByXValue(this.BeginMoveValue[1].Key) + (nextIndex - currentIndex) - 1;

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
                            // If clamping puts both anchors on the same row, the update is skipped
                            // and the channel keeps its last position instead of collapsing to
                            // zero width.
                            if (beginSecondIndex != beginFirstIndex)
                            {
                                this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(beginFirstIndex)[Graph.XScaleField]), this.BeginMoveValue[0].Value + vOffsetValue);
                                this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(beginSecondIndex)[Graph.XScaleField]), this.BeginMoveValue[1].Value + vOffsetValue);

                            }
                            #endregion
                            break;
                        case 1://改变开始点
                            // The first anchor stays strictly left of the second. It takes the
                            // hovered bar's key and the mouse value.
                            if (overIndex < secondIndex)
                            {
                                this.PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                            }
                            break;
                        case 2:
                            // The second anchor likewise stays strictly right of the first.
                            if (overIndex > firstIndex)
                            {
                                this.PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(overIndex)[Graph.XScaleField]), overValue);
                            }
                            break;
                        case 3:  //改变曲线参考对象
                            // If the mouse value lies inside the hovered bar's low-high range on
                            // the current reference, the reference is kept. Otherwise the other
                            // Line shapes in the pane are scanned, and the first whose range
                            // contains the value becomes PlotName. If none matches, PlotName is
                            // unchanged.
                            CandleShape cs = Graph.GetShape(this.PlotName) as CandleShape;
                            if (cs != null)
                            {
                                if (Graph.DataSource.Default.GetRow(overIndex)[cs.LowField] != null && Graph.DataSource.Default.GetRow(overIndex)[cs.HighField] != null)
                                {
                                    double low = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[cs.LowField]);
                                    double high = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(overIndex)[cs.HighField]);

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
            // Uses the live anchors. DrawPlot passes its own list to the overload instead.
            return GetParam(this.PointList);
        }

        /// <summary>
        /// 根据指定的点位获得回归参数
        /// </summary>
        /// <param name="pList"></param>
        /// <returns></returns>
        public double[] GetParam(List<PlotMark> pList)
        {
            // When PlotName does not resolve to a candle shape, the method returns null. Callers
            // then skip the channel lines and hit tests.
            CandleShape cs = Graph.GetShape(this.PlotName) as CandleShape;
            if (cs != null)
            {
                int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
                int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
                // A record number of 0 from GetRecordByXValue becomes -1 here and is treated as a
                // key that was not found.
                if (firstIndex != -1 && secondIndex != -1)
                {
                    List<double> vList = new List<double>();
                    // Gathers close values from the first anchor through the second, inclusive,
                    // and skips rows whose close is null.
                    for (int i = firstIndex; i <= secondIndex; i++)
                    {
                        if (Graph.DataSource.Default.GetRow(i)[cs.CloseField] != null)
                        {
                            vList.Add(CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(i)[cs.CloseField]));
                        }
                    }
                    // Index 0 of the result is used as the slope and index 1 as the intercept,
                    // always paired with X = row offset + 1.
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
            // Works only on non-empty data. The first Line shape with ZOrder 0 becomes the
            // reference.
            if (Graph.DataSource.Default.RowCount > 0)
            {
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(this.OwnedDivID))
                {
                    if (bs.ShapeType == ShapeType.Line && bs.ZOrder == 0)
                    {
                        int overIndex = Graph.GetMouseOverIndex();
                        // The hovered bar must also be at least 1, because the first anchor goes
                        // one bar to its left. At bar 0 no anchors are set.
                        if (overIndex >= 0 && overIndex <= Graph.LastVisibleRecord - 1)
                        {
                            int secondIndex = overIndex;
                            int firstIndex = secondIndex - 1;
                            if (firstIndex >= 0)
                            {
                                ITBRow prevRow = Graph.DataSource.Default.GetRow(firstIndex);
                                ITBRow curRow = Graph.DataSource.Default.GetRow(secondIndex);
                                double firstKey = Convert.ToDouble(prevRow[Graph.XScaleField]);
                                double secondKey = Convert.ToDouble(curRow[Graph.XScaleField]);
                                // Both anchors start on adjacent bars at the mouse value, and the
                                // user widens them afterwards.
                                PointList.Clear();
                                double overValue = Graph.GetValueByPoint(mp);
                                PointList.Add(new PlotMark(0, firstKey, overValue));
                                PointList.Add(new PlotMark(1, secondKey, overValue));
                                this.PlotName = bs.ShapeID;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// 获得平行参数
        /// </summary>
        /// <returns></returns>
        public double[] GetParallelParam(List<PlotMark> pList)
        {
            CandleShape cs = Graph.GetShape(this.PlotName) as CandleShape;
            if (cs != null)
            {
                // The bounds are measured against the same fit that GetParam gives for this point
                // list.
                double[] param = GetParam(pList);
                if (param != null)
                {
                    double k = param[0];
                    double b = param[1];
                    List<double> upList = new List<double>();   //上微分点列表
                    List<double> downList = new List<double>(); //下微分点列表

                    int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
                    int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
                    for (int i = firstIndex; i <= secondIndex; i++)
                    {
                        if (Graph.DataSource.Default.GetRow(i)[cs.HighField] != null && Graph.DataSource.Default.GetRow(i)[cs.LowField] != null)
                        {
                            double high = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(i)[cs.HighField]);
                            double low = CommonUtils.ConvertToDouble(Graph.DataSource.Default.GetRow(i)[cs.LowField]);
                            // d is the fitted value at bar i, using the same 1-based X. For a
                            // fitted value of 100, a high of 103 and a low of 98, upList gets 3
                            // and downList gets 2.
                            double d = (i - firstIndex + 1) * k + b;    //当前的基本点
                            upList.Add(high - d);//差值方法
                            downList.Add(d - low);//差值方法
                        }
                    }
                    // Both lists are reduced with CommonUtils.GetHighValue. The two results become
                    // the upper offset (index 0) and lower offset (index 1) used by DrawPlot and
                    // JudgeSelect.
                    double maxH = CommonUtils.GetHighValue(upList);
                    double minH = CommonUtils.GetHighValue(downList);
                    return new double[] { maxH, minH };
                }
            }
            return null;
        }

        public double[] GetParallelParam()
        {
            return GetParallelParam(this.PointList);
        }

        /// <summary>
        /// 画线条
        /// </summary>
        /// <param name="curColor"></param>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            // Only emptiness is checked, yet both pList[0] and pList[1] are read.
            if (pList.Count == 0)
            {
                return;
            }
            double firstValue = pList[0].Value;
            double secondValue = pList[1].Value;
            ChartDiv div = Graph.DicChartDiv[this.OwnedDivID];
            int firstIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int secondIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;
            // GetX and GetY give chart coordinates, while g draws in pane-local plotting
            // coordinates. So X values subtract ChartLeftAreaWidth and Y values subtract the pane
            // top plus the title height.
            float firstX = Graph.GetX(firstIndex) - Graph.ChartLeftAreaWidth;
            float secondX = Graph.GetX(secondIndex) - Graph.ChartLeftAreaWidth;
            // The brush and pen are created on each call and disposed at the end.
            Brush brush = new SolidBrush(curColor);
            Pen pen = new Pen(brush);
            pen.Width = this.LineWidth;
            if (this.LineStyle != null)
            {
                pen.DashPattern = this.LineStyle;
            }

            double[] param = GetParam(pList); //0位置为斜率值,1位置为Y正交值
            // When selected, vertical guide lines span the full workspace height at both anchors.
            if (Selected)
            {
                g.DrawLine(pen, firstX, 0, firstX, (float)Graph.GetWorkSpaceY(this.OwnedDivID));
                g.DrawLine(pen, secondX, 0, secondX, (float)Graph.GetWorkSpaceY(this.OwnedDivID));
            }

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

                g.DrawLine(pen, firstX, serifLineFirstY, secondX, serifLineSecondY);

                // dParam is non-null here because GetParallelParam returns null only when GetParam
                // does for the same list, and param was checked above.
                double[] dParam = GetParallelParam(pList);

                // The upper bound is fit + dParam[0]. firstY2 subtracts both offsets from the
                // raised value, which leaves fit - dParam[1]. With a fit of 100 and offsets of 3
                // and 2, the bounds are 103 and 98.
                firstY = firstY + dParam[0];
                secondY = secondY + dParam[0];

                double firstY2 = firstY - dParam[1] - dParam[0];
                double secondY2 = secondY - dParam[1] - dParam[0];

                float serifLineFirstY2 = Graph.GetY(this.OwnedDivID, firstY) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLineSecondY2 = Graph.GetY(this.OwnedDivID, secondY) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLineFirstY3 = Graph.GetY(this.OwnedDivID, firstY2) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLineSecondY3 = Graph.GetY(this.OwnedDivID, secondY2) - div.DisplayRectangle.Y - div.TitleHeight;

                g.DrawLine(pen, firstX, serifLineFirstY2, secondX, serifLineSecondY2);
                g.DrawLine(pen, firstX, serifLineFirstY3, secondX, serifLineSecondY3);

                int lineCount = 0;
                foreach (BaseShape bs in Graph.ShapeManager.GetShapes(this.OwnedDivID))
                {
                    if (bs.ShapeType == ShapeType.Line)
                    {
                        lineCount++;
                    }
                }
                // This block only positions the middle handle, which needs a span of at least 2
                // and at least two Line shapes, matching StartMove.
                if ((secondIndex - firstIndex) >= 2 && lineCount >= 2)//必须在选出的点位个数大于等于3个，同时点选出来的K线个数大于等于2 
                {
                    //中间点的Y位置的计算
                    int evenIndex = firstIndex + (secondIndex - firstIndex) / 2;
                    float evenX = Graph.GetX(evenIndex) - Graph.ChartLeftAreaWidth;
                    double evenY = (evenIndex - firstIndex + 1) * k + b;
                    float serifEvenY = Graph.GetY(this.OwnedDivID, evenY) - div.DisplayRectangle.Y - div.TitleHeight;
                    if (Selected)
                    {
                        g.FillRectangle(brush, new RectangleF(evenX - 2.5f, serifEvenY - 2.5f, 5, 5));
                    }
                }



                // Anti-aliasing and a 3-on, 2-off dash pattern apply to the extensions below. The
                // SmoothingMode remains set on g after the method returns.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                pen.DashPattern = new float[] { 3f, 2f };

                // lastX is the center of the last visible record in local coordinates. With first
                // 100, last 160 and 8 pixels per bar, it is 60*8 + 4 = 484.
                float lastX = (Graph.LastVisibleRecord - Graph.FirstVisibleRecord) * Graph.XScalePixel + (Graph.XScalePixel / 2f);

                // The extension is evaluated at X = LastVisibleRecord - firstIndex. The bounds use
                // the same offsets as the solid lines.
                double lastY = (Graph.LastVisibleRecord - firstIndex) * k + b;
                double lastY2 = lastY + dParam[0];
                double lastY3 = lastY - dParam[1];
                float serifLast = Graph.GetY(this.OwnedDivID, lastY) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLastY2 = Graph.GetY(this.OwnedDivID, lastY2) - div.DisplayRectangle.Y - div.TitleHeight;
                float serifLastY3 = Graph.GetY(this.OwnedDivID, lastY3) - div.DisplayRectangle.Y - div.TitleHeight;

                g.DrawLine(pen, secondX, serifLineSecondY2, lastX, serifLastY2);
                g.DrawLine(pen, secondX, serifLineSecondY3, lastX, serifLastY3);
                g.DrawLine(pen, secondX, serifLineSecondY, lastX, serifLast);

                // The anchor squares are drawn last so they sit on top of the lines.
                if (Selected)
                {
                    g.FillRectangle(brush, new RectangleF(firstX - 2.5f, serifLineFirstY - 2.5f, 5, 5));
                    g.FillRectangle(brush, new RectangleF(secondX - 2.5f, serifLineSecondY - 2.5f, 5, 5));
                }
            }
            pen.Dispose();
            brush.Dispose();
        }
    }
}
