/*
 * Draws one horizontal line across the whole workspace at a stored value and lets the user place,
 * pick and drag it. InitPlot stores a single mark holding a record X and a value. JudgeSelect and
 * DrawPlot read only that value. StartMove sets BeginMovePoint and BeginMoveValue, and Moving then
 * advances BeginMovePoint on each mouse move.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;


using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
 public class PlotHorizontal : PlotBase
    {
        public PlotHorizontal():base()
        {
            LineType = EPlotType.Horizontal;
            this.Desc = "水平线";
            CanIndicator = true;
        }


        	public override bool InitPlot(Point mp)
		{
			if (Graph.DataSource.Default.RowCount > 0)
			{
				int iIndex = Graph.GetMouseOverIndex();

				//必须判断是否鼠标停留的地方是有效的数据点
				if (iIndex >= Graph.FirstVisibleRecord-1 && iIndex <= Graph.LastVisibleRecord -1 )
				{
					int iPlotIndex = iIndex ;

                    double iPlotX = System.Convert.ToDouble(Graph.DataSource.Default.GetRow(iPlotIndex)[Graph.XScaleField]);

                    PointList.Clear();
                    double iPlotY = Graph.GetValueByPoint(mp);
                    PointList.Add(new PlotMark(0, iPlotX, iPlotY));

					// The plot is marked as placed only after its single mark exists.
					this.State = PlotState.Inited;
				
					return true;
				}
				
			}
			
			return false;
			
		}


		public override bool JudgeSelect()
		{
			if (this.PointList.Count == 0)
			{
				return false;
			}

			Point crossPoint = this.Graph.GetCrossHairPoint();

			float yStart = this.Graph.GetY(OwnedDivID, this.PointList[0].Value, null, null);

			// Only vertical distance counts, so a click anywhere along the width selects the line.
			// The tolerance is LineWidth times R pixels either side.
			if (crossPoint.Y >= yStart - LineWidth * R && crossPoint.Y <= yStart + LineWidth * R)
			{
				return true;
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
			this.BeginMovePoint = crossPoint;

			this.ActionType = 0;
			
			Graph.Cursor = Cursors.SizeAll;
			
			// The editing state is entered here, before any Moving call.
			this.State = PlotState.IsEditing;

            this.BeginMoveValue.Clear();
            this.BeginMoveValue.Add(this.PointList[0]);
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


            int iMouseOverIndex = Graph.GetMouseOverIndex();
			Point crossPoint = this.Graph.GetCrossHairPoint();

			if (crossPoint.Y < this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Y + this.Graph.DicChartDiv[this.OwnedDivID].TitleHeight)
			{
				// Outside the plot band the reference point still follows the cursor. On re-entry,
				// the record shift is measured from where the cursor came back in, not from where
				// it left.
				this.BeginMovePoint = crossPoint;
				return;
			}

			if (crossPoint.Y > this.Graph.DicChartDiv[this.OwnedDivID].DisplayRectangle.Bottom - this.Graph.DicChartDiv[this.OwnedDivID].XScale.Height)
			{
				this.BeginMovePoint = crossPoint;
				return;
			}

			if (iMouseOverIndex < this.Graph.FirstVisibleRecord-1)
			{
				iMouseOverIndex = this.Graph.FirstVisibleRecord-1;
			}

			if (iMouseOverIndex > this.Graph.LastVisibleRecord-1)
			{
				iMouseOverIndex = this.Graph.LastVisibleRecord-1;
			}
			
                    // The record shift is incremental: BeginMovePoint is reset at the end of every
                    // call, so each call adds only the change since the last one. E.g. a mark at
                    // record 30, with the mouse moving from index 12 to 15, gives 30 + 3 - 1 = 32.
                    int iBeginIndex = Graph.GetIndexByPoint(this.BeginMovePoint);
                    //此索引也可移动取前index
                    int iEndIndex = Graph.GetIndexByPoint(crossPoint);
					int iOldIndex = Graph.GetRecordByXValue(this.PointList[0].Key) + (iEndIndex - iBeginIndex) - 1;
                    
					// The shifted index is kept within the visible rows so GetRow reads a
					// displayed record.
					if (iOldIndex < this.Graph.FirstVisibleRecord-1)
					{
						iOldIndex = this.Graph.FirstVisibleRecord-1;
					}
					else
						if (iOldIndex > this.Graph.LastVisibleRecord-1)
					{
						iOldIndex = this.Graph.LastVisibleRecord-1;
					}
					
     		        // The value comes straight from the mouse rather than as an offset from the
     		        // drag start, so the line jumps to the cursor height.
     		        this.PointList[0] = new PlotMark( 0,Convert.ToDouble(this.Graph.DataSource.Default.GetRow(iOldIndex)[Graph.XScaleField]), Graph.GetMouseOverValue());					

			this.BeginMovePoint = crossPoint;
		}


        public override bool IsMoveFromChart()
        {
            return false;
        }


        public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
        {

            if (pList.Count == 0)
            {
                return;
            }

            ChartDiv owndiv = this.Graph.DicChartDiv[this.OwnedDivID];

            // Y is made relative to the div's plot area, and the line spans from 0 to the
            // workspace width whatever the mark's X.
            float yStart = this.Graph.GetY(OwnedDivID, pList[0].Value, null, null) - owndiv.DisplayRectangle.Y - owndiv.TitleHeight;

            Brush b = new SolidBrush(curColor);
            Pen p = new Pen(b);
			
			p.Width = (float)this.LineWidth;

			if (this.LineStyle != null)
			{
				p.DashPattern = this.LineStyle;
			}

            g.DrawLine(p, 0 , yStart, this.Graph.GetWorkSpaceX(),yStart);

            p.Dispose();
            b.Dispose();
            

        }

        
    }
}
