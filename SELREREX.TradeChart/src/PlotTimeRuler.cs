/*
 * Draws and edits a time ruler from two marks in PointList that share one price value after any
 * handle drag. At each mark's record a vertical line spans that bar's low to high extreme,
 * stretched to reach the mark. A horizontal line at the first mark's height joins them around a
 * label giving the number of records between them followed by "(T)". InitPlot puts both marks on
 * the clicked record, StartMove snapshots the marks and picks the drag mode, and Moving rewrites
 * the marks. LineParam supplies the bar extremes that JudgeSelect and DrawPlot both use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
	/// <summary>
	/// 时间尺
	/// </summary>
	public class PlotTimeRuler : PlotBase
	{
		public PlotTimeRuler()
		{
			LineType = EPlotType.TimeRuler;
			Desc = "时间尺";
		}

		/// <summary>
		/// A hit is near either vertical line within its stretched span, or within 2.5 line widths
		/// of the first mark's height between the two x positions.
		/// </summary>
		public override bool JudgeSelect()
		{
			if (PointList.Count == 0)
			{
				return false;
			}
			Point mp = Graph.GetCrossHairPoint();
			ChartDiv div = Graph.DicChartDiv[OwnedDivID];

			float y1 = Graph.GetY(OwnedDivID, PointList[0].Value);
			float y2 = Graph.GetY(OwnedDivID, PointList[1].Value);

			int r1 = Graph.GetRecordByXValue(PointList[0].Key) - 1;
			int r2 = Graph.GetRecordByXValue(PointList[1].Key) - 1;
			float x1 = Graph.GetX(r1);
			float x2 = Graph.GetX(r2);
			// p holds the low and high of the first mark's bar, then of the second; each range is
			// widened to include the mark's own y so the line reaches the mark.
			double[] p = GetParam();
			float minY = Graph.GetY(OwnedDivID, p[0]);
			float maxY = Graph.GetY(OwnedDivID, p[1]);
			float minY2 = Graph.GetY(OwnedDivID, p[2]);
			float maxY2 = Graph.GetY(OwnedDivID, p[3]);

			if (y1 < minY)
			{
				minY = y1;
			}
			if (y1 > maxY)
			{
				maxY = y1;
			}
			if (y2 < minY2)
			{
				minY2 = y2;
			}
			if (y2 > maxY2)
			{
				maxY2 = y2;
			}

			// The first vertical line uses a 2 pixel vertical margin, while the second uses 2.5
			// line widths.
			if (mp.X >= x1 - LineWidth * 2.5f && mp.X <= x1 + LineWidth * 2.5f && mp.Y >= minY - 2f && mp.Y <= maxY + 2f)
			{
				return true;
			}
			else if (mp.X >= x2 - LineWidth * 2.5f && mp.X <= x2 + LineWidth * 2.5f && mp.Y >= minY2 - LineWidth * 2.5f && mp.Y <= maxY2 + LineWidth * 2.5f)
			{
				return true;
			}
			else if (mp.Y >= y1 - LineWidth * 2.5f && mp.Y <= y1 + LineWidth * 2.5f)
			{
				float maxX = x1 >= x2 ? x1 : x2;
				float minX = x1 < x2 ? x1 : x2;
				if (mp.X >= minX - LineWidth * 2.5f && mp.X <= maxX + LineWidth * 2.5f)
				{
					return true;
				}
			}
			return false;
		}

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

			// Handle drags show a vertical resize cursor and the body shows a hand cursor.
			// StartMove must run before Moving so that ActionType, BeginMovePoint and
			// BeginMoveValue are set.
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
				Graph.Cursor = Cursors.Hand;
			}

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
			if (mp.Y >= div.DisplayRectangle.Y + div.TitleHeight)
			{
				if (mp.Y <= div.DisplayRectangle.Bottom - div.XScale.Height)
				{
					int index = Graph.GetMouseOverIndex();
					double value = Graph.GetMouseOverValue();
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
							// Vertical drag pixels become a value change scaled by the div's range
							// and work space height. The record shift is the difference between
							// the indexes under the drag start and the current point, applied to
							// both snapshotted marks.
							double diffValue = (diffY / Graph.GetWorkSpaceY(OwnedDivID)) * (minValue - maxValue);
							int srcIndex = Graph.GetIndexByPoint(BeginMovePoint);
							int dstIndex = Graph.GetIndexByPoint(mp);
							int r1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (dstIndex - srcIndex) - 1;
							int r2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (dstIndex - srcIndex) - 1;
							// Each shifted record is clamped to the data source's rows so GetRow
							// stays in range.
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
							// Dragging a handle moves that mark to the hovered record and sets
							// both marks to the hovered value, which keeps the horizontal line
							// level.
							PointList[0] = new PlotMark(0, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), value);
							PointList[1] = new PlotMark(1, PointList[1].Key, value);
							break;
						//调整第二个点位置
						case 2:
							PointList[1] = new PlotMark(1, Convert.ToDouble(Graph.DataSource.Default.GetRow(index)[Graph.XScaleField]), value);
							PointList[0] = new PlotMark(0, PointList[0].Key, value);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the low and high extremes for the records of the first and second marks, in that
		/// order. GetExtremValueByRecord is given the record plus one, undoing the minus one used
		/// for GetX. Returns null for an empty list.
		/// </summary>
		public double[] LineParam(List<PlotMark> pList)
		{
			if (pList.Count == 0)
			{
				return null;
			}
			int index1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
			int index2 = Graph.GetRecordByXValue(pList[1].Key) - 1;

			double minValue = Graph.GetExtremValueByRecord(index1 + 1, OwnedDivID, 0);
			double maxValue = Graph.GetExtremValueByRecord(index1 + 1, OwnedDivID, 1);
			double minValue2 = Graph.GetExtremValueByRecord(index2 + 1, OwnedDivID, 0);
			double maxValue2 = Graph.GetExtremValueByRecord(index2 + 1, OwnedDivID, 1);

			return new double[] { minValue, maxValue, minValue2, maxValue2 };
		}

		public double[] GetParam()
		{
			return LineParam(PointList);
		}

		/// <summary>
		/// Both marks start on the record and value under the point, so the ruler begins with a
		/// span of zero. Returns false when there is no data.
		/// </summary>
		public override bool InitPlot(Point mp)
		{
			if (Graph.DataSource.Default.RowCount > 0)
			{
				int index1 = Graph.GetIndexByPoint(mp);
				double Value = Graph.GetValueByPoint(mp);
				double Key1 = Convert.ToDouble(Graph.DataSource.Default.GetRow(index1)[Graph.XScaleField]);
				PointList.Clear();
				PointList.Add(new PlotMark(0, Key1, Value));
				PointList.Add(new PlotMark(1, Key1, Value));
				return true;
			}
			return false;
		}

		public override void DrawPlot(Graphics g, List<PlotMark> pList, Color curColor)
		{
			if (pList.Count == 0)
			{
				return;
			}
			ChartDiv div = Graph.DicChartDiv[OwnedDivID];

			// Coordinates are made relative to the div's plot area by subtracting its top, its
			// title height and the chart's left area width; the LineParam extremes below are
			// converted with the same offsets.
			float y1 = Graph.GetY(OwnedDivID, pList[0].Value) - div.DisplayRectangle.Y - div.TitleHeight;
			float y2 = Graph.GetY(OwnedDivID, pList[1].Value) - div.DisplayRectangle.Y - div.TitleHeight;
			int r1 = Graph.GetRecordByXValue(pList[0].Key) - 1;
			int r2 = Graph.GetRecordByXValue(pList[1].Key) - 1;
			Brush b = new SolidBrush(curColor);
			Pen pen = new Pen(Color.FromArgb(150, curColor));
			pen.Width = (float)LineWidth;
			if (LineStyle != null)
			{
				pen.DashPattern = LineStyle;
			}
			float x1 = Graph.GetX(r1) - Graph.ChartLeftAreaWidth;
			float x2 = Graph.GetX(r2) - Graph.ChartLeftAreaWidth;
			double[] p = LineParam(pList);
			float minY = Graph.GetY(OwnedDivID, p[0]) - div.DisplayRectangle.Y - div.TitleHeight;
			float maxY = Graph.GetY(OwnedDivID, p[1]) - div.DisplayRectangle.Y - div.TitleHeight;
			float minY2 = Graph.GetY(OwnedDivID, p[2]) - div.DisplayRectangle.Y - div.TitleHeight;
			float maxY2 = Graph.GetY(OwnedDivID, p[3]) - div.DisplayRectangle.Y - div.TitleHeight;
			if (y1 < minY)
			{
				minY = y1;
			}
			if (y1 > maxY)
			{
				maxY = y1;
			}
			if (y2 < minY2)
			{
				minY2 = y2;
			}
			if (y2 > maxY2)
			{
				maxY2 = y2;
			}
			g.DrawLine(pen, x1, minY, x1, maxY);
			g.DrawLine(pen, x2, minY2, x2, maxY2);
			// The label counts records between the marks, so records 10 and 25 give "15(T)". It is
			// centred horizontally between the lines and vertically on the first mark's y.
			int span = Math.Abs(r2 - r1);
			string szSpan = span.ToString() + "(T)";
			Font font = CommonUtils.GetDefaultFont(10);
			StringFormat format = new StringFormat();
			SizeF size = g.MeasureString(szSpan, font, 1000, format);
			g.DrawString(szSpan, font, b, new PointF((x2 + x1) / 2f - size.Width / 2f, y1 - size.Height / 2f));

			// The horizontal line is drawn in two pieces that stop at the label's edges, and only
			// when the lines are further apart than the label is wide; otherwise only the label
			// shows.
			if (Math.Abs(x1 - x2) > size.Width)
			{
				if (x2 >= x1)
				{
					g.DrawLine(pen, x1, y1, (x2 + x1) / 2f - size.Width / 2f, y1);
					g.DrawLine(pen, (x2 + x1) / 2f + size.Width / 2f, y1, x2, y1);
				}
				else
				{
					g.DrawLine(pen, x2, y1, (x2 + x1) / 2f - size.Width / 2f, y1);
					g.DrawLine(pen, (x2 + x1) / 2f + size.Width / 2f, y1, x1, y1);
				}
			}
			// Handles appear only when selected. The second handle sits at y2, which after any
			// handle drag equals y1.
			if (Selected)
			{
				g.FillRectangle(b, new RectangleF(x1 - (LineWidth * 2.5f), y1 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5));
				g.FillRectangle(b, new RectangleF(x2 - (LineWidth * 2.5f), y2 - (LineWidth * 2.5f), LineWidth * 5, LineWidth * 5));
			}
			font.Dispose();
			b.Dispose();
			pen.Dispose();
			format.Dispose();
		}
	}
}
