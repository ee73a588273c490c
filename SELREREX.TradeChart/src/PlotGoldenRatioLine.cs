/*
 * Draws a golden-section study as six full-width horizontal lines between two anchor values,
 * labelled 0% to 100%, and lets the user select, resize and drag it. Both anchors share one X
 * value. LineParam turns their values into pixel Y positions for the six levels, and JudgeSelect
 * and DrawPlot both work from that array. StartMove snapshots the anchors into BeginMoveValue,
 * records the crosshair in BeginMovePoint and picks an ActionType. Moving reads those on every
 * mouse move, so StartMove has to run first.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
 public class PlotGoldenRatioLine : PlotBase
    {
        
        public PlotGoldenRatioLine():base()
        {
            LineType = EPlotType.GoldenRatioLine;
            this.Desc = "黄金分割线";
            
        }

        /// <summary>
		/// 根据两点坐标值判断鼠标是否选中图形
		/// </summary>
		public override bool JudgeSelect()
        {
            // A non-empty list is assumed to hold both anchors, since PointList[1] is read below.
            if (this.PointList.Count == 0)
			{
				return false;
			}

            Point crossPoint = this.Graph.GetCrossHairPoint();

            double[] lineParm = GetParam();

			// Hits count only inside the div's plot band, below its title strip and above its
			// X-axis scale.
			float fTop = this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Y + this.Graph.DicChartDiv[this.OwnedDivID].TitleHeight;
			float fBottom = this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Bottom - this.Graph.DicChartDiv[this.OwnedDivID].XScale.Height;

			if (crossPoint.Y >= fTop && crossPoint.Y <= fBottom)
			{
				// lineParm holds absolute pixel Y values, so each level is compared directly with
				// the crosshair. The tolerance is 2.5 line widths either side, e.g. 5 px each way
				// for a 2 px line.
				foreach (double d in lineParm)
				{
					if (crossPoint.Y >= d- this.LineWidth*2.5f && crossPoint.Y <= d + this.LineWidth*2.5f)
					{
						if (this.Graph.DataSource.Default.RowCount > 0)
						{
							// Re-anchors both marks at the record halfway across the visible
							// window and keeps their values, so handles drawn at the start X
							// appear mid-screen. E.g. FirstVisibleRecord 11 and LastVisibleRecord
							// 50 give iWidth 39 and row 10 + 19 = 29.
							int iWidth = this.Graph.LastVisibleRecord - this.Graph.FirstVisibleRecord;
							int iFirstIndex = this.Graph.FirstVisibleRecord - 1 + iWidth / 2;

							double beginX = Convert.ToDouble(Graph.DataSource.Default.GetRow(iFirstIndex)[Graph.XScaleField]);
                            double beginY = PointList[0].Value;
                            double endY = PointList[1].Value;

						    // Selecting the study rewrites PointList as a side effect, which moves
						    // where DrawPlot puts the handles.
						    PointList.Clear();

						    PointList.Add(new PlotMark(0, beginX, beginY));
                            PointList.Add(new PlotMark(1, beginX, endY));

						}                       

						// Returns true on the first level in range, even when there are no rows
						// and the marks stay unchanged.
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
            // BeginMovePoint and BeginMoveValue stay fixed for the whole drag. Moving case 2
            // measures from them, not from the previous mouse position.
            this.BeginMovePoint = crossPoint;

             float yStart = this.Graph.GetY(this.OwnedDivID, PointList[0].Value, null, null);
	         float yEnd = this.Graph.GetY(this.OwnedDivID, PointList[1].Value, null, null);

            // Both handles sit in the start mark's record column.
            int iStartIndex = Graph.GetRecordByXValue(PointList[0].Key) - 1;

			float xStart =  this.Graph.GetX(iStartIndex);

            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);

            this.ActionType = -1;

			// The end handle is tested before the start handle. When both overlap, as right after
			// InitPlot where both values are equal, the drag moves the end mark and pulls it away
			// from the start.
			if (crossPoint.X >= xStart - LineWidth * 2.5f && crossPoint.X <= xStart + LineWidth * 2.5f)
			{
				if (crossPoint.Y >= yEnd - LineWidth * 2.5f && crossPoint.Y <= yEnd + LineWidth * 2.5f)
				{
					Graph.Cursor = Cursors.SizeWE;					
					this.ActionType = 1;
					return;
				}
				
                if (crossPoint.Y >= yStart - LineWidth * 2.5f  && crossPoint.Y  <= yStart + LineWidth * 2.5f)
				{
					Graph.Cursor = Cursors.SizeWE;
					this.ActionType = 0;
					return;
				}
			}
			

            // Any other press, including one on a level line away from the handles, moves the
            // whole study.
            Graph.Cursor = Cursors.Hand;
            this.ActionType = 2;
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

			// Moves outside the plot band are ignored and leave the marks where they were.
			if (crossPoint.Y < this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Y + this.Graph.DicChartDiv[this.OwnedDivID].TitleHeight)
			{
				return;
			}

			if (crossPoint.Y > this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Bottom - this.Graph.DicChartDiv[this.OwnedDivID].XScale.Height)
			{
				return;
			}

			int iIndex = Graph.GetMouseOverIndex();
			double mousevalue = Graph.GetMouseOverValue();

			// The record index is clamped to 0..LastVisibleRecord-1 before GetRow reads it.
			if (iIndex < 0)
			{
				iIndex = 0;
			}

			if (iIndex > this.Graph.LastVisibleRecord - 1)
			{
				iIndex = this.Graph.LastVisibleRecord - 1;
			}

			switch (this.ActionType)
			{
				// A handle drag replaces one mark with the X of the record under the mouse and the
				// value under the mouse, so the handle column follows the cursor sideways too.
				case 0:
                    PointList[0] = new PlotMark(0, Convert.ToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[this.Graph.XScaleField]), mousevalue);
					break;
				case 1:
                    PointList[1] = new PlotMark(1, Convert.ToDouble(this.Graph.DataSource.Default.GetRow(iIndex)[this.Graph.XScaleField]), mousevalue);
					break;
				case 2:
					// Converts the vertical pixel drag into a value change: pixels over workspace
					// height times (min - max). E.g. a 40 px drag down on a 400 px workspace
					// showing 90 to 110 gives 40 / 400 * (90 - 110) = -2, so both anchor values
					// drop by 2 while their keys stay put.
					double offset = crossPoint.Y - this.BeginMovePoint.Y;
                    double chartTop = this.Graph.DicChartDiv[this.OwnedDivID].GetMaxValue(0);
                    double chartBottom = this.Graph.DicChartDiv[this.OwnedDivID].GetMinValue(0);

                    double newvalue = offset / this.Graph.GetWorkSpaceY(this.OwnedDivID, null) * (chartBottom - chartTop);
                    PointList[0] = new PlotMark(0, this.BeginMoveValue[0].Key, this.BeginMoveValue[0].Value + newvalue);
                    PointList[1] = new PlotMark(1, this.BeginMoveValue[1].Key, this.BeginMoveValue[1].Value + newvalue);
					
					break;
			}
		
		}

		/// <summary>
		/// 根据两个点的坐标计算各分割线的纵坐标
		/// </summary>
		/// <param name="pList">标记点</param>
		/// <returns>各分割线的纵坐标</returns>
		public double[] LineParam(List<PlotMark> pList)
		{
			// Returns null for an empty list; otherwise pList must hold at least two marks.
			if (pList.Count == 0)
			{
				return null;
			}

            // Works in screen pixels, where a smaller Y is higher on the chart.
            float yStart = this.Graph.GetY(this.OwnedDivID, pList[0].Value, null, null);
            float yEnd = this.Graph.GetY(this.OwnedDivID, pList[1].Value, null, null);

			float y0236, y0382, y05, y0618;

			// Both branches place each level the same fraction away from the start mark; the else
			// branch uses complements. E.g. yStart 200 and yEnd 100 give y0236 = 100 + 100 * 0.764
			// = 176.4, which is 23.6 px from the start, just as yStart 100 and yEnd 200 give
			// 123.6.
			if (yStart <= yEnd)
			{
				y0236 = yStart + (yEnd - yStart) * 0.236f;
				y0382 = yStart + (yEnd - yStart) * 0.382f;
				y05 = yStart + (yEnd - yStart) * 0.5f;
				y0618 = yStart + (yEnd - yStart) * 0.618f;
			}
			else
			{
				y0236 =  yEnd + (yStart - yEnd) * 0.764f  ;
				y0382 = yEnd + (yStart - yEnd) * 0.618f ;
				y05 = yEnd + (yStart - yEnd) * 0.5f;
				y0618 = yEnd + (yStart - yEnd) * 0.382f;
			}	

			// Order matters because DrawPlot pairs index i with its label: element 0 is the start
			// mark (0%) and element 5 is the end mark (100%).
			return new double[]{yStart,y0236,y0382,y05,y0618,yEnd};

		}

		/// <summary>
		/// 获取直线参数
		/// </summary>
		public double[] GetParam()
		{
            return LineParam(PointList);
		}


		/// <summary>
		/// 初始化
		/// </summary>
		public override bool InitPlot(Point mp)
		{
			if (Graph.DataSource.Default.RowCount > 0)
			{					
				int iIndex = Graph.GetMouseOverIndex();
				// Only a record between the first row and the last visible one is accepted;
				// otherwise the method returns false.
				if (iIndex >= 0 && iIndex <= this.Graph.LastVisibleRecord - 1)
				{
					double iPlotX = Convert.ToDouble(Graph.DataSource.Default.GetRow(iIndex)[Graph.XScaleField]);
						
					// Both anchors get the same record and the same value, so the study has zero
					// height until one mark is moved.
					this.PointList.Clear();

					double beginY = Graph.GetValueByPoint(mp);
					double endY = Graph.GetValueByPoint(mp);

					this.PointList.Add(new PlotMark( 0, iPlotX, beginY));
					this.PointList.Add(new PlotMark(1, iPlotX, endY));

					return true;
				}
			}
			else
			{
				return false;
			}

			return false;
			
		}


        public override void DrawPlot(Graphics g, List<PlotMark> pList,Color curColor)
		{
			if (pList.Count == 0)
			{
				return;
			}
            // Coordinates below are made relative to the div's plot area by subtracting the div
            // top and title height from Y, and ChartLeftAreaWidth from X.
            ChartDiv owndiv = this.Graph.DicChartDiv[this.OwnedDivID];

            float yStart = this.Graph.GetY(this.OwnedDivID, pList[0].Value, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

            float yEnd = this.Graph.GetY(this.OwnedDivID, pList[1].Value, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

            int iStartIndex = Graph.GetRecordByXValue(pList[0].Key) - 1;

            float xStart = this.Graph.GetX(iStartIndex) - this.Graph.ChartLeftAreaWidth;

            Brush b = new SolidBrush(curColor);

            Pen p = new Pen(b);
			
			p.Width = (float)this.LineWidth;

			if (this.LineStyle != null)
			{
				p.DashPattern = this.LineStyle;
			}

			StringFormat format = new StringFormat();

			Font drawFont = CommonUtils.GetDefaultFont(10);

            // LineParam gives absolute Y values, so each one is shifted into the same plot-area
            // frame before drawing.
            double[] lineParm = LineParam(pList);

			string[] msg = {"0.00%","23.60%","38.20%","50.00%","61.80%","100.00%"};

			for (int i=0;i<lineParm.Length;i++)
			{
				// The 1000 px wrapping width is far wider than these labels, so each one measures
				// as a single line.
				SizeF sizeMsg = g.MeasureString(msg[i],drawFont,1000,format);

                float yPos = (float)lineParm[i] - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

				g.DrawLine(p,0,yPos,(float)this.Graph.GetWorkSpaceX(),yPos);
				// Each label is right-aligned against the workspace edge and sits just above its
				// line.
				g.DrawString(msg[i],drawFont,b,(float)this.Graph.GetWorkSpaceX() - sizeMsg.Width,yPos - sizeMsg.Height);
			}

			//如果图形被选中，画手柄
			if (this.Selected)
			{
				// Handles are squares five line widths wide, centred on the start mark's column at
				// the start and end levels.
				g.FillRectangle(b, new RectangleF(xStart - LineWidth * 2.5f, yStart - LineWidth * 2.5f, LineWidth*5, LineWidth*5));					
                g.FillRectangle(b, new RectangleF(xStart - LineWidth * 2.5f, yEnd - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));					
			}
            // The font, brush, pen and format are created on each call, so each one is disposed
            // here.
            drawFont.Dispose();
            b.Dispose();
            p.Dispose();
            format.Dispose();
            
        }
        
    }
}
