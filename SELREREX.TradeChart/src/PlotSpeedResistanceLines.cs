/*
 * Draws and edits a speed resistance plot from two marks in PointList, each a pair of x-axis key
 * and price value. The first mark is the origin. A dashed line runs from it to the second mark,
 * and two solid rays run from it through points at one third and two thirds of the vertical gap at
 * the second mark's x, extended to the work space edge. InitPlot places both marks on one record,
 * StartMove records what is grabbed and snapshots the marks, and Moving rewrites the marks from
 * the crosshair. JudgeSelect and DrawPlot rebuild the same geometry from the marks on each call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
	/// <summary>
	/// 阻速线
	/// </summary>
	public class PlotSpeedResistanceLines : PlotBase
	{
		public PlotSpeedResistanceLines()
		{
			LineType = EPlotType.SpeedResistanceLines;
			Desc = "阻速线";
		}

		/// <summary>
		/// Hit test against the crosshair: first a handle square around either mark, then the
		/// dashed segment inside its bounding box padded by 2 pixels, then either ray on the side
		/// of the first mark that faces the second.
		/// </summary>
		public override bool JudgeSelect()
		{
			if (PointList.Count == 0)
			{
				return false;
			}
			Point mp = Graph.GetCrossHairPoint();

			float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
			float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);

			// GetX is given the record minus one; StartMove and DrawPlot apply the same shift, so
			// all three agree on pixel positions.
			int r1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int r2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
			float x1 = Graph.GetX(r1);
			float x2 = Graph.GetX(r2);
			// Handle squares are five line widths wide and centred on each mark; with LineWidth 2
			// that is a 10 pixel square.
			RectangleF rect1 = new RectangleF(x1 - (LineWidth * 2.5f), y1 - (LineWidth * 2.5f), LineWidth * 5f, LineWidth * 5);
			RectangleF rect2 = new RectangleF(x2 - (LineWidth * 2.5f), y2 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5);

			if (rect1.Contains(mp) || rect2.Contains(mp))
			{
				return true;
			}
			// p1 and p2 lie on the second mark's vertical at two thirds and one third of the way
			// from y1 to y2; with y1 = 100 and y2 = 400, p1.Y is 300 and p2.Y is 200.
			PointF p1 = new PointF(x2, y2 - (y2 - y1) / 3f);
			PointF p2 = new PointF(x2, y2 - (y2 - y1) * 2f / 3f);
			PointF p3 = new PointF(x1, y1);

			double[] lineParam0 = CommonUtils.GetLineParam(x1, y1, x2, y2);
			double[] lineParam1 = CommonUtils.GetLineParam(p3.X, p3.Y, p1.X, p1.Y);
			double[] lineParam2 = CommonUtils.GetLineParam(p3.X, p3.Y, p2.X, p2.Y);

			float minx = x1 <= x2 ? x1 : x2;
			float miny = y1 <= y2 ? y1 : y2;
			float maxx = x1 > x2 ? x1 : x2;
			float maxy = y1 > y2 ? y1 : y2;
			if (mp.X >= minx - 2f && mp.X <= maxx + 2f && mp.Y >= miny - 2f && mp.Y <= maxy + 2f)
			{
				// When GetLineParam gives null, every point inside the padded box counts as on the
				// line.
				if (lineParam0 != null)
				{
					// Closeness is a ratio, not a distance: the line's y at mp.X is mp.X * slope +
					// intercept, and mp.Y must be within 5 percent of it. For slope 0.5 and
					// intercept 10 at mp.X = 100 the line gives 60, so mp.Y from 57 to 63 hits.
					if (mp.Y / (mp.X * lineParam0[0] + lineParam0[1]) >= 0.95 && mp.Y / (mp.X * lineParam0[0] + lineParam0[1]) <= 1.05)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			// Rays are tested only from the first mark outward toward the second mark's side, with
			// no limit at the far end, matching how DrawPlot extends them.
			if ((x2 > x1 && mp.X >= x1 - 2f) || (mp.X <= x1 + 2f && x2 < x1))
			{
				if (lineParam1 != null)
				{
					if (mp.Y / (mp.X * lineParam1[0] + lineParam1[1]) >= 0.95 && mp.Y / (mp.X * lineParam1[0] + lineParam1[1]) <= 1.05)
					{
						return true;
					}
				}
				if (lineParam2 != null)
				{
					if (mp.Y / (mp.X * lineParam2[0] + lineParam2[1]) >= 0.95 && mp.Y / (mp.X * lineParam2[0] + lineParam2[1]) <= 1.05)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Must run before Moving, because it sets BeginMovePoint, ActionType and the
		/// BeginMoveValue snapshot that Moving reads.
		/// </summary>
		public override void StartMove()
		{
			if (PointList.Count == 0)
			{
				return;
			}
			Point mp = Graph.GetCrossHairPoint();
			BeginMovePoint = mp;
			ActionType = 0;
			float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
			float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);

			int r1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int r2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
			float x1 = Graph.GetX(r1);
			float x2 = Graph.GetX(r2);
			RectangleF rect1 = new RectangleF(x1 - (LineWidth * 2.5f), y1 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5);
			RectangleF rect2 = new RectangleF(x2 - (LineWidth * 2.5f), y2 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5);

			// Handle 1 wins when both squares contain the crosshair, as when the marks coincide.
			if (rect1.Contains(mp))
			{
				ActionType = 1;
				Graph.Cursor = Cursors.SizeNS;
			}
			else if (rect2.Contains(mp))
			{
				ActionType = 2;
				Graph.Cursor = Cursors.SizeNS;
			}
			else
			{
				ActionType = 0;
				Graph.Cursor = Cursors.SizeNWSE;
			}

			// Snapshot of the marks at drag start, so Moving offsets from fixed originals instead
			// of adding up changes on every event.
			BeginMoveValue.Clear();
			BeginMoveValue.Add(PointList[0]);
			BeginMoveValue.Add(PointList[1]);
		}

		public override void Moving()
		{
			if (PointList.Count == 0)
			{
				return;
			}

			Point mp = Graph.GetCrossHairPoint();
			ChartDiv div = Graph.DicChartDiv[OwnedDivID];
			// Marks change only while the crosshair is between the bottom of the div's title and
			// the top of its x scale.
			if (mp.Y >= div.DisplayRectangle.Y + div.TitleHeight)
			{
				if (mp.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
				{
					int index = Graph.GetMouseOverIndex();
					double value = Graph.GetMouseOverValue();
					// The hovered index is clamped to 0 through LastVisibleRecord - 1 before a
					// handle drag uses it.
					if (index < 0)
					{
						index = 0;
					}
					if (index > Graph.LastVisibleRecord - 1)
					{
						index = Graph.LastVisibleRecord - 1;
					}
					switch (ActionType)
					{
						//移动线段
						case 0:
							double diffY = mp.Y - BeginMovePoint.Y;
							double maxValue = Graph.DicChartDiv[OwnedDivID].GetMaxValue();
							double minValue = Graph.DicChartDiv[OwnedDivID].GetMinValue();
							// The pixel drag becomes a value change scaled by the div's value
							// range; dragging 50 pixels down in a 500 pixel work space with range
							// 10 to 20 gives 0.1 * (10 - 20) = -1.
							double diffValue = (diffY / Graph.GetWorkSpaceY(OwnedDivID)) * (minValue - maxValue);
							int srcIndex = Graph.GetIndexByPoint(BeginMovePoint);
							int dstIndex = Graph.GetIndexByPoint(mp);
							// Both marks shift by the same number of records, then each is clamped
							// to the data source's rows so GetRow stays in range.
							int r1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (dstIndex - srcIndex) - 1;
							int r2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (dstIndex - srcIndex) - 1;
							if (r1 < 0)
							{
								r1 = 0;
							}
							else if (r1 > Graph.DataSource.Default.RowCount - 1)
							{
								r1 = Graph.DataSource.Default.RowCount - 1;
							}
							if (r2 < 0)
							{
								r2 = 0;
							}
							else if (r2 > Graph.DataSource.Default.RowCount - 1)
							{
								r2 = Graph.DataSource.Default.RowCount - 1;
							}
							PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(r1)[Graph.XScaleField]), BeginMoveValue[0].Value + diffValue);
							PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(r2)[Graph.XScaleField]), BeginMoveValue[1].Value + diffValue);
							break;
						//调整第一个点位置
						case 1:
							PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), value);
							break;
						//调整第二个点位置
						case 2:
							PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), value);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Both marks start on the same record at the value under the mouse. Returns false when
		/// there is no data or the hovered index is outside the visible records.
		/// </summary>
		public override bool InitPlot(Point mp)
		{
			if (Graph.DataSource.Default.RowCount > 0)
			{
				int index1 = Graph.GetMouseOverIndex();
				if (index1 < 0 || index1 > Graph.LastVisibleRecord - 1)
				{
					return false;
				}
				ChartDiv chartDiv = Graph.DicChartDiv[OwnedDivID];
				ITBRow row1 = Graph.DataSource.Default.GetRow(index1);
				ITBRow row2 = Graph.DataSource.Default.GetRow(index1);
				double Key1 = Convert.ToDouble(row1[Graph.XScaleField]);
				double Key2 = Convert.ToDouble(row2[Graph.XScaleField]);
				PointList.Clear();
				double value = Graph.GetValueByPoint(mp);
				PointList.Add(new PlotMark(0, Key1, value));
				PointList.Add(new PlotMark(1, Key2, value));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Coordinates are made relative to the div's plot area by subtracting its top, its title
		/// height and the chart's left area width.
		/// </summary>
		public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
		{
			if (pList.Count == 0)
			{
				return;
			}
			ChartDiv div = Graph.DicChartDiv[OwnedDivID];

			g.SmoothingMode = SmoothingMode.AntiAlias;
			float y1 = Graph.GetY(OwnedDivID, pList[0].Value) - div.DisplayRectangle.Y - div.TitleHeight;
			float y2 = Graph.GetY(OwnedDivID, pList[1].Value) - div.DisplayRectangle.Y - div.TitleHeight;
			int r1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
			int r2 = Graph.GetRecordByXValue(pList[1].Key) - 1;
			Brush b = new SolidBrush(curColor);
			Pen pen = new Pen(Color.FromArgb(150, curColor));
			float x1 = Graph.GetX(r1) - Graph.ChartLeftAreaWidth;
			float x2 = Graph.GetX(r2) - Graph.ChartLeftAreaWidth;
			pen.DashStyle = DashStyle.Dash;
			pen.Width = (float)LineWidth;
			g.DrawLine(pen, x1, y1, x2, y2);
			pen.Dispose();
			pen = new Pen(curColor);
			pen.Width = (float)LineWidth;
			if (LineStyle != null)
			{
				pen.DashPattern = LineStyle;
			}
			// Handles also show when both marks share an x, where no ray is drawn, so the plot
			// stays visible.
			if (Selected || x1 == x2)
			{
				g.FillRectangle(b, new RectangleF(x1 - (LineWidth * 2.5f), y1 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5));
				g.FillRectangle(b, new RectangleF(x2 - (LineWidth * 2.5f), y2 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5));
			}
			// Rays need distinct x and y; equal x or equal y leaves no slope to extend.
			if (x1 != x2 && y1 != y2)
			{
				PointF p1 = new PointF(x2, y2 - (y2 - y1) / 3f);
				PointF p2 = new PointF(x2, y2 - (y2 - y1) * 2f / 3f);
				PointF p3 = new PointF(x1, y1);
				double[] lineparam1 = CommonUtils.GetLineParam(p3.X, p3.Y, p1.X, p1.Y);
				double[] lineparam2 = CommonUtils.GetLineParam(p3.X, p3.Y, p2.X, p2.Y);
				float x3 = 0f;
				float y3 = 0f;
				float y4 = 0f;
				// Each ray ends at the work space edge on the second mark's side. To the right the
				// end is at x = GetWorkSpaceX() with y = slope * x + intercept; to the left it is
				// at x = 0, where y is the intercept. Here x3 and y3 hold the end y values and y4
				// holds the end x.
				if (x2 > x1)
				{
					x3 = (float)(lineparam1[0] * Graph.GetWorkSpaceX() + lineparam1[1]);
					y3 = (float)(lineparam2[0] * Graph.GetWorkSpaceX() + lineparam2[1]);
					y4 = Graph.GetWorkSpaceX();
				}
				else
				{
					x3 = (float)(lineparam1[1]);
					y3 = (float)(lineparam2[1]);
					y4 = 0f;
				}
				g.DrawLine(pen, p3.X, p3.Y, y4, x3);
				g.DrawLine(pen, p3.X, p3.Y, y4, y3);
			}

			b.Dispose();
			pen.Dispose();
		}
	}
}
