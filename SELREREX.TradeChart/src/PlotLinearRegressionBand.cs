/*
 * Fits a regression line to the close prices of a chosen candle series between two marked records.
 * It draws that line with two parallel lines shifted up and down by offsets taken from the highs
 * and lows in the range. PlotName names the candle shape. GetParam returns the line as a and b of
 * y = a*x + b, with x counting records from 1 at the start mark, and GetParallelParam derives the
 * offsets from it. StartMove picks an ActionType (move the whole band, the start, the end, or
 * switch series through the mid pivot) and snapshots the marks, and Moving acts on that choice.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
 public class PlotLinearRegressionBand : PlotBase
    {
        public PlotLinearRegressionBand():base()
        {
            LineType = EPlotType.LinearRegressionBand;
            this.Desc = "线性回归带";

            
        }
     
        /// <summary>
		/// 根据两点坐标值判断鼠标是否选中图形
		/// </summary>
		public override bool JudgeSelect()
		{
            // A non-empty list is assumed to hold both marks.
            if (this.PointList.Count == 0)
			{
				return false;
			}

            Point crossPoint = this.Graph.GetCrossHairPoint();
			
            int iStartIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int iEndIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;

			double[] lineParm = GetParam();

			// lineParm is null when PlotName names no candle shape or a mark's key resolves to
			// index -1, and then nothing can be hit.
			if (lineParm != null)
			{
                double a = lineParm[0];
                double b = lineParm[1];

				int iMouseOverIndex = Graph.GetMouseOverIndex();

				// Only records inside the band's span are tested. The mouse must be within a 5 px
				// square of where the middle, upper or lower line crosses that record.
				if (iMouseOverIndex >= iStartIndex && iMouseOverIndex <= iEndIndex)
				{
					double[] offsetParam = GetParallelParam();

					// x is the 1-based position in the range. E.g. start 20, mouse 24, a 0.5 and b
					// 100 give x 5 and value 102.5; offsets 3 and 2 then put the upper and lower
					// lines at 105.5 and 100.5.
					double beginValue = a * (iMouseOverIndex - iStartIndex + 1) + b;

					float yBegin = Graph.GetY(OwnedDivID, beginValue, null, null);
					float xBegin = Graph.GetX(iMouseOverIndex);

					if (crossPoint.X >= xBegin-5 && crossPoint.X <= xBegin +5 && crossPoint.Y>= yBegin-5 && crossPoint.Y <= yBegin+5)
					{
						return true;
					}

					// The upper line adds the first offset.
					beginValue = a * (iMouseOverIndex - iStartIndex + 1) + b +offsetParam[0];

					yBegin = Graph.GetY(OwnedDivID, beginValue, null, null);
					xBegin = Graph.GetX(iMouseOverIndex);

					if (crossPoint.X >= xBegin-5 && crossPoint.X <= xBegin +5 && crossPoint.Y>= yBegin-5 && crossPoint.Y <= yBegin+5)
					{
						return true;
					}

					// The lower line subtracts the second offset.
					beginValue = a * (iMouseOverIndex - iStartIndex + 1) + b - offsetParam[1];

					yBegin = Graph.GetY(OwnedDivID, beginValue, null, null);
					xBegin = Graph.GetX(iMouseOverIndex);

					if (crossPoint.X >= xBegin-5 && crossPoint.X <= xBegin +5 && crossPoint.Y>= yBegin-5 && crossPoint.Y <= yBegin+5)
					{
						return true;
					}
				}


			}			
			
			return false;
		}
        
        /// <summary>
        /// 开始移动线条
        /// </summary>
        public override void StartMove()
        {
			if (this.PointList.Count == 0)
			{
				return;
			}

            Point crossPoint = this.Graph.GetCrossHairPoint();
            // BeginMovePoint stays fixed for the whole drag, and Moving case 0 measures both its
            // pixel and record offsets from it.
            this.BeginMovePoint = crossPoint;

            int iStartIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int iEndIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;

			float xStart =  this.Graph.GetX(iStartIndex);
			float xEnd = this.Graph.GetX(iEndIndex);

			ChartDiv chartdiv = this.Graph.DicChartDiv[OwnedDivID];

			double[] lineParm = GetParam();

			// Defaults to moving the whole band. Each later test overrides the earlier ones, so
			// the end beats the start and the pivot beats both when they overlap.
			Graph.Cursor = Cursors.Hand;
			ActionType = 0;
			if (lineParm != null)
			{
                double a = lineParm[0];
                double b = lineParm[1];

				// The line starts at x = 1, so its start value is a + b; it ends at x = end -
				// start + 1.
				double beginValue = (a ) + b;
				double endValue = (iEndIndex - iStartIndex + 1) * a + b;

				float yStart = Graph.GetY(OwnedDivID,beginValue , null, null);
				float yEnd = Graph.GetY(OwnedDivID,endValue , null, null);

				if (crossPoint.X >= xStart - LineWidth * 2.5f && crossPoint.X <= xStart + LineWidth * 2.5f && crossPoint.Y >= yStart-LineWidth*2.5f && crossPoint.Y <= yStart+LineWidth*2.5f)
				{
					this.ActionType = 1;
					Graph.Cursor = Cursors.SizeWE;
				}
				if (crossPoint.X >= xEnd - LineWidth * 2.5f && crossPoint.X <= xEnd + LineWidth * 2.5f && crossPoint.Y >= yEnd-LineWidth*2.5f && crossPoint.Y <= yEnd + LineWidth*2.5f)
				{
					this.ActionType = 2;
					Graph.Cursor = Cursors.SizeWE;
				}

				// Counts candle shapes in this div. The pivot handle exists only with at least two
				// series to switch between, a span of at least two records and a non-empty series
				// name, which matches where DrawPlot draws it.
				int iCandleCount = 0;
				foreach (BaseShape sp in this.Graph.ShapeManager.GetShapes(chartdiv.DivID))
				{
					if (sp.ShapeType == ShapeType.Candle)
					{
						iCandleCount++;
					}
				}

				if ((iEndIndex - iStartIndex) >= 2 && iCandleCount >= 2 &&  this.PlotName != null && this.PlotName.Length > 0)
				{
					// Midpoint record, e.g. start 10 and end 15 give 10 + 5 / 2 = 12.
					int iMidIndex = iStartIndex + (iEndIndex - iStartIndex) / 2;

					float xMid = Graph.GetX(iMidIndex);

					double midValue =  (iMidIndex - iStartIndex + 1) * a + b ;

                    float yMidPoint = Graph.GetY(OwnedDivID, midValue, null, null);

					if (crossPoint.X >= xMid - LineWidth * 2.5f && crossPoint.X <= xMid + LineWidth * 2.5f && crossPoint.Y >= yMidPoint-LineWidth*2.5f && crossPoint.Y <= yMidPoint+LineWidth*2.5f)
					{
						this.ActionType = 3;
						// ActionType 3 does not move the band; Moving uses it to switch the fitted
						// series.
						Graph.Cursor = Cursors.SizeNS;
					}
				
				}
			}

			// The snapshot is taken even when lineParm is null, so Moving case 0 still has both
			// marks to offset.
			BeginMoveValue.Clear();
            BeginMoveValue.Add(this.PointList[0]);
			BeginMoveValue.Add(this.PointList[1]);
			
        }

        /// <summary>
		/// 处于移动状态
		/// </summary>
		public override void Moving()
		{
			if (this.PointList.Count == 0)
			{
				return;
			}

            Point crossPoint = this.Graph.GetCrossHairPoint();
			
			// Moves outside the plot band are ignored.
			if (crossPoint.Y < this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Y + this.Graph.DicChartDiv[OwnedDivID].TitleHeight)
			{
				return;
			}
			
			if (crossPoint.Y > this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Bottom - this.Graph.DicChartDiv[OwnedDivID].XScale.Height)
			{
				return;
			}
			
			int iIndex = Graph.GetMouseOverIndex();
            double iYValue = Graph.GetMouseOverValue();

			// The mouse record is clamped to 0..LastVisibleRecord-1 before GetRow reads it.
			if (iIndex < 0)
			{
				iIndex = 0;
			}

			if (iIndex > this.Graph.LastVisibleRecord-1)
			{
				iIndex = this.Graph.LastVisibleRecord-1;
			}

			int iStartIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int iEndIndex = Graph.GetRecordByXValue(PointList[1].Key) - 1;

			switch (this.ActionType)
			{
				case 0:
					double chartTop = this.Graph.DicChartDiv[this.OwnedDivID].GetMaxValue(0);

					double offset = crossPoint.Y - this.BeginMovePoint.Y;

					double chartBottom = this.Graph.DicChartDiv[this.OwnedDivID].GetMinValue(0);

					// Converts the vertical drag into a value shift (pixels over workspace height
					// times min - max). It only changes the stored values, which GetParam does not
					// read.
					double newvalue = offset / this.Graph.GetWorkSpaceY(this.OwnedDivID, null) *  (chartBottom - chartTop);
					
					// Counts the horizontal drag in records from the drag start. E.g. pressing at
					// index 40 and moving to 43 shifts both snapshot records by +3.
					int iidx = Graph.GetIndexByPoint(this.BeginMovePoint);
                    int miidx = Graph.GetIndexByPoint(crossPoint);
					int idxOne = Graph.GetRecordByXValue(this.BeginMoveValue[0].Key) + (miidx - iidx) - 1;
					int idxTwo = Graph.GetRecordByXValue(this.BeginMoveValue[1].Key) + (miidx - iidx) - 1;
					
					// Each shifted index is clamped to 0..RowCount-1 on its own.
					if ( idxOne < 0)
						idxOne=0;
					else if (idxOne > Graph.DataSource.Default.RowCount -1)
                        idxOne = Graph.DataSource.Default.RowCount - 1;

                    if (idxTwo < 0)
						idxTwo=0;
					else if (idxTwo > Graph.DataSource.Default.RowCount -1)
                        idxTwo = Graph.DataSource.Default.RowCount - 1;

                    // If clamping put both marks on the same row, the move is skipped, so the band
                    // is never collapsed onto one record.
                    if (idxTwo != idxOne)
                    {
                        PointList[0] = new PlotMark(0, Convert.ToDouble(this.Graph.DataSource.Default.GetRow(idxOne)[Graph.XScaleField]), this.BeginMoveValue[0].Value + newvalue);
                        PointList[1] = new PlotMark(1, Convert.ToDouble(this.Graph.DataSource.Default.GetRow(idxTwo)[Graph.XScaleField]), this.BeginMoveValue[1].Value + newvalue);
                    }
					break;

				case 1:
					// The start mark can only move to a record left of the end mark.
					if (iIndex < iEndIndex)
					{
						PointList[0] = new PlotMark(0,Convert.ToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[Graph.XScaleField]),iYValue);
					}
					break;
				case 2:
					
					// The end mark can only move to a record right of the start mark.
					if (iIndex > iStartIndex )
					{
					    PointList[1] = new PlotMark(1, Convert.ToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[Graph.XScaleField]), iYValue);
                        
					}
					break;
                case 3:
                    CandleShape candle = this.Graph.GetShape(PlotName) as CandleShape;
                    if (candle != null)
                    {
                        if (this.Graph.DataSource.Default.GetRow(iIndex)[candle.LowField] != null && this.Graph.DataSource.Default.GetRow(iIndex)[candle.HighField] != null)
                        {

                            double low = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[candle.LowField]);
                            double high = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[candle.HighField]);

                            // A mouse value inside the current series' low-high range at that
                            // record keeps the series. Otherwise, the first other candle series
                            // whose range contains the value becomes PlotName, and later GetParam
                            // calls fit to it.
                            if (iYValue < low || iYValue > high)
                            {
                                foreach (BaseShape s in this.Graph.ShapeManager.GetShapes(this.Graph.DicChartDiv[this.OwnedDivID].DivID))
                                {
                                    if (s != candle)
                                    {
                                        if (s.ShapeType == ShapeType.Candle)
                                        {
                                            CandleShape tempCandle = s as CandleShape;
                                            if (this.Graph.DataSource.Default.GetRow(iIndex)[tempCandle.LowField] != null && this.Graph.DataSource.Default.GetRow(iIndex)[tempCandle.HighField] != null)
                                            {

                                                low = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[tempCandle.LowField]);
                                                high = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[tempCandle.HighField]);

                                                if (iYValue >= low && iYValue <= high)
                                                {
                                                    this.PlotName = tempCandle.ShapeID;
                                                    return;
                                                }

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

		/// <summary>
		/// 获取回归带参数
		/// </summary>
		/// <returns>回归直线参数 y=a*x+b</returns>
		public double[] GetParam()
		{
			return GetParam(this.PointList);
		}

		/// <summary>
		/// 获取回归带参数
		/// </summary>
		/// <param name="pList">标记点</param>
		/// <returns>回归直线参数 y=a*x+b</returns>
		public double[] GetParam(List<PlotMark> pList)
		{
			// Returns null when PlotName does not name a candle shape.
			CandleShape candle = this.Graph.GetShape(PlotName) as CandleShape;

			if (candle != null)
			{
				int iStartIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
				int iEndIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;

				// Skips the fit when either mark's key resolves to index -1.
				if (iStartIndex != -1 && iEndIndex != -1)
				{
					
					List<double> values = new List<double>();

                    // Only the keys of pList are read, so the mark values play no part in the fit.
                    // Rows with a null close are skipped.
                    for (int i = iStartIndex; i <= iEndIndex; i++)
					{
						if (this.Graph.DataSource.Default.GetRow(i)[candle.CloseField] != null)
						{
							values.Add(CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(i)[candle.CloseField]));
						}
					}
					// Callers read element 0 as the slope a and element 1 as b, evaluating the
					// line at x = i - start + 1.
					return CommonUtils.LinearRegressionEquation(values);
				}
				
			}
			return null;
		}


        public override bool InitPlot(Point mp)
        {
            //如果数据源为空，或者无数据，则为无效
            if (Graph.DataSource.Default.RowCount > 0)
            {

                // The first candle shape with ZOrder 0 in the div becomes the series to fit.
                foreach (BaseShape bans in Graph.ShapeManager.GetShapes(this.OwnedDivID))
                {
                    if (bans.ShapeType == ShapeType.Candle)
                    {
                        if (bans.ZOrder == 0)
                        {
                            int iIndex = Graph.GetMouseOverIndex();
                            //必须判断是否鼠标停留的地方是有效的数据点
                            if (iIndex >= 0 && iIndex <= Graph.LastVisibleRecord - 1)
                            {
                                int iPlotIndex  = iIndex;
                                // The band starts as two adjacent records ending at the mouse
                                // record. A mouse on row 0 has no previous row, so it falls
                                // through to return false.
                                int iPlotIndex2 = iIndex - 1;


                                if (iPlotIndex2 >= 0)
                                {
                                    ITBRow tempRow1 = Graph.DataSource.Default.GetRow(iPlotIndex2);
                                    ITBRow tempRow2 = Graph.DataSource.Default.GetRow(iPlotIndex);


                                    double dTempX1 = System.Convert.ToDouble(tempRow1[Graph.XScaleField]);
                                    double dTempX2 = System.Convert.ToDouble(tempRow2[Graph.XScaleField]);

                                    PointList.Clear();

                                    double iTempY = Graph.GetValueByPoint(mp);

                                    PointList.Add(new PlotMark(0, dTempX1, iTempY));
                                    PointList.Add(new PlotMark(1, dTempX2, iTempY));
                                    // Records which candle series the band fits; GetParam and
                                    // GetParallelParam look it up by this name.
                                    PlotName = bans.ShapeID;

                                    return true;
                                }


                            }
                        }

                    }
                }

            }
            return false;
        }

		/// <summary>
		/// 获取带的平移参数
		/// </summary>
		public double[] GetParallelParam(List<PlotMark> pList)
		{
			CandleShape candle = this.Graph.GetShape(PlotName) as CandleShape;

			if (candle != null)
			{
				
				
				// Offsets are measured against the fitted line, using the same candle and range as
				// GetParam.
				double[] lineParm = GetParam(pList);
		
				if (lineParm != null)
				{
                    double a = lineParm[0];
                    double b = lineParm[1];

					List<double> temp1 = new List<double>();
					List<double> temp2 = new List<double>();
					
					int iStartIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;
					int iEndIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;

					// For each record with both a high and a low, collects how far the high sits
					// above the line and how far the low sits below it. E.g. line value 101, high
					// 104 and low 99 give 3 and 2.
					for (int i = iStartIndex;i <= iEndIndex;i++)
					{
						if (this.Graph.DataSource.Default.GetRow(i)[candle.HighField] != null && this.Graph.DataSource.Default.GetRow(i)[candle.LowField] != null)
						{

							double high = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(i)[candle.HighField]);
							double low  = CommonUtils.ConvertToDouble(this.Graph.DataSource.Default.GetRow(i)[candle.LowField]);
							double yvalue = (i-iStartIndex+1) * a + b;
							
							temp1.Add(high - yvalue);
							temp2.Add(yvalue - low);
						}
						
					}

					// Element 0 is the upper offset and element 1 the lower one, as JudgeSelect
					// and DrawPlot use them.
					double high1 = CommonUtils.GetHighValue(temp1);
					double high2 = CommonUtils.GetHighValue(temp2);

					return new double[]{high1,high2};
				}
			}

			return null;
		}

		/// <summary>
		/// 获取直线的平移参数
		/// </summary>
		public double[] GetParallelParam()
		{
			return GetParallelParam(this.PointList);
		}


        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {
            if (pList.Count == 0)
            {
                return;
            }

            // X and Y below are made relative to the div's plot area.
            ChartDiv owndiv = this.Graph.DicChartDiv[OwnedDivID];

            int iStartIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;

            int iEndIndex = Graph.GetRecordByXValue(pList[1].Key) - 1;

            float xStart = this.Graph.GetX(iStartIndex) - this.Graph.ChartLeftAreaWidth;

            float xEnd = this.Graph.GetX(iEndIndex) - this.Graph.ChartLeftAreaWidth;

            Brush b = new SolidBrush(curColor);

            Pen p = new Pen(b);
			
			p.Width = (float)this.LineWidth;

			if (this.LineStyle != null)
			{
				p.DashPattern = this.LineStyle;
			}

			double[] lineParm = GetParam(pList);

            if (lineParm != null)
            {
                double a = lineParm[0];
                double c = lineParm[1];

                // The centre line runs from x = 1 at the start record to x = end - start + 1 at
                // the end record.
                double beginValue = a + c;
                double endValueTemp = (iEndIndex - iStartIndex + 1) * a + c;

                float yStart = this.Graph.GetY(OwnedDivID, beginValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;
                float yEnd = this.Graph.GetY(OwnedDivID, endValueTemp, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

                g.DrawLine(p, xStart, yStart, xEnd, yEnd);

                // Non-null whenever lineParm is, since both rest on the same candle lookup and
                // marks.
                double[] offsetParam = GetParallelParam(pList);

                double beginTopValue = beginValue + offsetParam[0];
                double beginBottomValue = beginValue - offsetParam[1];

                double endTopValue = endValueTemp + offsetParam[0];
                double endBottomValue = endValueTemp - offsetParam[1];


                float yStartTop = this.Graph.GetY(OwnedDivID, beginTopValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;
                float yEndTop = this.Graph.GetY(OwnedDivID, endTopValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

                float yStartBottom = this.Graph.GetY(OwnedDivID, beginBottomValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;
                float yEndBottom = this.Graph.GetY(OwnedDivID, endBottomValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

                g.DrawLine(p, xStart, yStartTop, xEnd, yEndTop);

                g.DrawLine(p, xStart, yStartBottom, xEnd, yEndBottom);

                //画枢轴点
                int iCandleCount = 0;
                foreach (BaseShape sp in this.Graph.ShapeManager.GetShapes(owndiv.DivID))
                {
                    if (sp.ShapeType == ShapeType.Candle)
                    {
                        iCandleCount++;
                    }
                }
                // The pivot needs at least two records between the marks and at least two candle
                // series, and is drawn only while selected.
                if ((iEndIndex - iStartIndex) >= 2 && iCandleCount >= 2)
                {
                    int iMidIndex = iStartIndex + (iEndIndex - iStartIndex) / 2;

                    float xMid = this.Graph.GetX(iMidIndex) - this.Graph.ChartLeftAreaWidth;

                    double midValue = (iMidIndex - iStartIndex + 1) * a + c;

                    float yMidPoint = this.Graph.GetY(OwnedDivID, midValue, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;


                    if (Selected)
                    {
                        g.FillRectangle(b, new RectangleF(xMid - LineWidth * 2.5f, yMidPoint - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));

                    }
                }

                //如果图形被选中，画手柄

                if (Selected)
                {
                    g.FillRectangle(b, new RectangleF(xStart - LineWidth * 2.5f, yStart - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                    g.FillRectangle(b, new RectangleF(xEnd - LineWidth * 2.5f, yEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                }
            }

            // Selection also shows vertical guide lines at both marks' records, even when no line
            // could be fitted.
            if (Selected)
            {
                g.DrawLine(p, xStart, 0, xStart, (float)this.Graph.GetWorkSpaceY(OwnedDivID, null));
                g.DrawLine(p, xEnd, 0, xEnd, (float)this.Graph.GetWorkSpaceY(OwnedDivID, null));
            }

            // The pen and brush are created on each call, so both are disposed here.
            p.Dispose();
            b.Dispose();
            
        }
        
    }
}
