/*
 * Draws one data column as vertical bars, one per visible record, each running from a baseline to
 * the record's value and drawn as a filled rectangle or as a line depending on BarStyle. DrawShape
 * and DrawSampleShape both swap the Graphics clip for the div's clip rectangle and restore it at
 * the end. DrawSampleShape draws resampled rows instead. HitSelectShape compares the mouse Y with
 * the same vertical span to mark the shape selected. Each row may carry an ARGB int in the
 * ColorFlag column that overrides UpColor/DownColor, and ClearData removes or empties that column
 * along with the base columns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
	public class BarShape : BaseShape
	{
		/// <summary>
		/// Passed as the last GetPen argument when DrawShape draws the horizontal zero line; null
		/// unless set.
		/// </summary>
		private float[] zeroLineStyle;
		/// <summary>
		/// Name of the per-row color column; the GUID suffix keeps each instance's column distinct.
		/// A value there is cast to int and used as ARGB, while null or 0 falls back to
		/// UpColor/DownColor.
		/// </summary>
		private string colorFlag = "CandleShape.UpDownFlag." + CommonUtils.GetGuid();
		private Color upColor = GdiHelper.Red;
		private Color downColor = Color.FromArgb(125, 206, 235);
		private BarStyle barStyle = BarStyle.Bar;
		private int lineWidth = 1;

		public BarShape()
		{
			ShapeType = ShapeType.Bar;
		}

		~BarShape()
		{
		}

		public string ColorFlag
		{
			get { return colorFlag; }
			set { colorFlag = value; }
		}

		public Color UpColor
		{
			get { return upColor; }
			set { upColor = value; }
		}

		public Color DownColor
		{
			get { return downColor; }
			set { downColor = value; }
		}

		public BarStyle BarStyle
		{
			get { return barStyle; }
			set { barStyle = value; }
		}

		public int LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}

		public float[] ZeroLineStyle
		{
			get { return zeroLineStyle; }
			set { zeroLineStyle = value; }
		}

		#region 选择图形

		/// <summary>
		/// Marks the shape selected when mpY falls inside the vertical pixel span of the bar(s) at
		/// curIndex. A miss leaves IsSelected as it was, so the return value can reflect an earlier
		/// selection.
		/// </summary>
		public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
		{
			// At one pixel or less per record, several records share a pixel column, so a window
			// of records is scanned. For example, 2000 visible records over a width of 500 gives
			// sampleRate 4, which scans curIndex-4 through curIndex+4.
			if (CommonUtils.LessOrEquals(RenderContext.XScalePixel, 1))
			{
				//判断Y轴是否击中
				var sampleRate = RenderContext.GetMaxVisibleRecord() / RenderContext.Width;
				double min = double.MaxValue;
				double max = double.MinValue;
				int firstVisableRecord = curIndex - sampleRate;
				int lastVisableRecord = curIndex + sampleRate;

				// Keeps the window inside the visible rows; these are indexed FirstVisibleRecord-1
				// through LastVisibleRecord-1.
				if (firstVisableRecord < RenderContext.FirstVisibleRecord - 1)
					firstVisableRecord = RenderContext.FirstVisibleRecord - 1;
				if (lastVisableRecord > RenderContext.LastVisibleRecord - 1)
					lastVisableRecord = RenderContext.LastVisibleRecord - 1;

				for (int i = firstVisableRecord; i <= lastVisableRecord; i++)
				{
					var row = RenderContext.DataSource.Default.GetRow(i);

					if (row[ShapeID] != null)
					{
						double val = CommonUtils.ConvertToDouble(row[ShapeID]);
						if (min > val)
							min = val;
						if (max < val)
							max = val;
					}
				}
				int startVeticalPixels;
				int endVeticalPixels;
				// Only min is pulled down to 0, so a positive window's span reaches the baseline;
				// an all-negative window spans min to max without reaching zero.
				if (min > 0)
					min = 0;
				startVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, max, this));
				endVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, min, this));

				// The max value gives the start pixel and the min value gives the end pixel, so a
				// hit needs both ends inside the div's display rectangle and mpY between them.
				if (startVeticalPixels >= chartDiv.DisplayRectangle.Y)
				{
					if (endVeticalPixels <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height)
					{
						if (mpY >= startVeticalPixels && mpY <= endVeticalPixels)
						{
							IsSelected = true;
							// A fresh serial number, so ShapeOrderCompare ranks this shape by its
							// selection.
							SelectOrder = CommonUtils.SerialNumber;
						}
					}
				}
			}
			else
			{
				// At wider spacing, only the record under the cursor counts; a missing row is a
				// miss.
				ITBRow curRow;
				if (!RenderContext.DataSource.TryGetRow(ShapeID, curIndex, out curRow))
					return false;
				var cur_y =
					CommonUtils.ConvertToDouble(curRow[ShapeID].ToString());
				int startVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, cur_y, this));
				int endVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, 0, this));
				// Swaps the ends so start is the smaller pixel; for a negative value, GetY(value)
				// can exceed GetY(0).
				if (startVeticalPixels > endVeticalPixels)
				{
					startVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, 0, this));
					endVeticalPixels = Convert.ToInt32(RenderContext.GetY(chartDiv.DivID, cur_y, this));
				}

				if (startVeticalPixels >= chartDiv.DisplayRectangle.Y)
				{
					if (endVeticalPixels <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height)
					{
						if (mpY >= startVeticalPixels && mpY <= endVeticalPixels)
						{
							IsSelected = true;
							SelectOrder = CommonUtils.SerialNumber;
						}
					}
				}
			}

			return IsSelected;
		}

		#endregion

		#region 绘制图形

		public override void DrawShape(Graphics g, ChartDiv div)
		{
			int firstValidXIndex = RenderContext.FirstVisibleRecord - 1;
			int lastValidXIndex = RenderContext.LastVisibleRecord - 1;
			RectangleF rc;
			// The original clip is restored after the loop and the temporary Region is disposed.
			var oldClipRegion = g.Clip;
			var clipRect = RenderContext.GetDivClipRect(div);
			double zero = 0;
			var title = RenderContext.LineTextStyles[ELineTextField.Title];
			Region clipRectRegion = new Region(clipRect);
			g.Clip =clipRectRegion;
			for (int i = firstValidXIndex; i <= lastValidXIndex; i++)
			{
				ITBRow curRow;
				if (RenderContext.DataSource.TryGetRow(ShapeID, i, out curRow))
				{
					// With HasZeroLine set, the baseline is 0, or the div maximum if that is below
					// 0 (max -3 gives -3). Otherwise bars rise from the div minimum.
					zero = HasZeroLine ? Math.Min(0, div.GetMaxValue(ZOrder)) : div.GetMinValue(ZOrder);
					var curVal = CommonUtils.ConvertToDouble(curRow[ShapeID]);
					bool isDown = curVal < zero;

					var barLabel = curRow[LabelFlag] as string;
					var x = RenderContext.GetX(i);
					int startVeticalPixels = RenderContext.GetY(div.DivID, zero, this, OcInfo);
					int endVeticalPixels = RenderContext.GetY(div.DivID, curVal, this, OcInfo);
					var startPosition = new Point(x, startVeticalPixels);
					var endPosition = new Point(x, endVeticalPixels);

					// Half-width of a bar: XScalePixel/5, truncated. With 12 px spacing the offset
					// is 2, giving a 5 px wide rectangle. Below 5 px spacing the bar is 1 px wide.
					int barRectPenOffset = (int) (RenderContext.XScalePixel/5.0f);

					// The rectangle's top is whichever end has the smaller Y, and its height is
					// the positive difference.
					if (isDown)
					{
						rc = new RectangleF(x - barRectPenOffset, startVeticalPixels, 2*barRectPenOffset + 1,
							endVeticalPixels - startVeticalPixels);
					}
					else
					{
						rc = new RectangleF(x - barRectPenOffset, endVeticalPixels, 2*barRectPenOffset + 1,
							startVeticalPixels - endVeticalPixels);
					}
					//判断颜色
					Color tempColor = Color.Empty;
					if (curRow.ContainsKey(ColorFlag) && curRow[ColorFlag] != null)
					{
						var temp = (int) curRow[ColorFlag];
						if (temp != 0)
							tempColor = Color.FromArgb(temp);
					}
					var curColor = Color.Empty;
					if (tempColor != Color.Empty)
					{
						curColor = tempColor;
					}
					else
					{
						// Without a row color, a value end at or above the baseline on screen
						// (smaller or equal Y) gets UpColor, and otherwise DownColor.
						if (startPosition.Y >= endPosition.Y)
						{
							curColor = UpColor;
						}
						else
						{
							curColor = DownColor;
						}
					}
					switch (BarStyle)
					{
						case BarStyle.Line:
							// The line width is capped at the record spacing, and both ends are
							// clamped to the div's display rectangle.
							int lineW = LineWidth;
							if (lineW > RenderContext.XScalePixel)
							{
								lineW = (int)RenderContext.XScalePixel;
							}
							if (startPosition.Y <= div.DisplayRectangle.Y)
							{
								startPosition.Y = div.DisplayRectangle.Y;
							}

							if (startPosition.Y >= div.DisplayRectangle.Bottom)
							{
								startPosition.Y = div.DisplayRectangle.Bottom;
							}
							if (endPosition.Y <= div.DisplayRectangle.Y)
							{
								endPosition.Y = div.DisplayRectangle.Y;
							}
							if (endPosition.Y >= div.DisplayRectangle.Bottom)
							{
								endPosition.Y = div.DisplayRectangle.Bottom;
							}
							g.DrawLine(RenderContext.GetPen(curColor, lineW, DashStyle.Solid), startPosition, endPosition);
							break;
						case BarStyle.Bar:
							// A non-zero value whose bar would be at most 1 px tall is forced to 2
							// px and nudged 1 px away from the baseline, so it stays visible.
							if (rc.Height <= 1 && !CommonUtils.EqualsZero(curVal))
							{
								rc.Height = 2;
								rc.Y += isDown ? 1 : -1;
							}
							g.FillRectangle(RenderContext.GetBrush(curColor), rc);
							break;
					}

					// Passes true when the value end has a larger Y than the baseline; ShowLabel
					// then aligns the label to the rectangle's bottom.
					ShowLabel(g, barLabel, startPosition, rc, endVeticalPixels > startVeticalPixels);

					// Drawn once for each record, across the full plot width, at the baseline
					// pixel, whenever the div minimum is negative.
					if (div.MinValue[ZOrder] < 0)
						g.DrawLine(RenderContext.GetPen(title.LineColor, LineWidth, DashStyle.Solid, ZeroLineStyle), RenderContext.ChartLeftAreaWidth+ 1, startVeticalPixels,
							RenderContext.Width - RenderContext.ChartRightAreaWidth, startVeticalPixels);

					//绘制选中
					if (IsSelected)
					{
						// Selection markers are 6x6 squares on every selectStep-th row index. For
						// example, 300 visible records give a step of 10, and the step is never
						// below 2. Markers are drawn only between the div title and the X scale.
						var selectStep = RenderContext.GetMaxVisibleRecord()/30;
						if (selectStep < 2) selectStep = 2;
						if (i%selectStep == 0)
						{
							if (endVeticalPixels >= div.DisplayRectangle.Y + div.TitleHeight)
							{
								if (endVeticalPixels <= div.DisplayRectangle.Bottom - div.XScale.Height)
								{
									RectangleF rect = new RectangleF(x - 3, endVeticalPixels - 3, 6, 6);
									g.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), rect);
								}
							}
						}
					}
				}
			}
			g.Clip = oldClipRegion;
			clipRectRegion.Dispose();
			clipRectRegion = null;
		}


		/// <summary>
		/// Each resampled row gives a value, a ShapeID+"Max" value, and the
		/// ShapeID+"MinIndex"/"MaxIndex" source rows, which are used only to read colors. Two 1 px
		/// lines are drawn from the baseline, one to each value.
		/// </summary>
		public override void DrawSampleShape(Graphics g, ChartDiv div)
		{
			int firstValidIndex = 0;
			int lastValidIndex = RenderContext.ResampleDataSource.RowCount - 1;
			var oldClipRegion = g.Clip;
			var clipRect = RenderContext.GetDivClipRect(div);
			double zero = 0;
			Region clipRectRegion = new Region(clipRect);
			g.Clip = clipRectRegion;
			for (int i = firstValidIndex; i <= lastValidIndex; i++)
			{
				ITBRow curRow;
				if (RenderContext.ResampleDataSource.TryGetRow(ShapeID, i,out curRow))
				{
					// ResampleXList holds a record position, which GetX turns into a pixel.
					int x = RenderContext.ResampleXList[i];
					int minIndex =
						Convert.ToInt32(curRow[string.Format("{0}{1}", ShapeID, "MinIndex")]);
					int maxIndex =
						Convert.ToInt32(curRow[string.Format("{0}{1}", ShapeID, "MaxIndex")]);

					int xMin = RenderContext.GetX(x);
					ITBRow rowMin = RenderContext.DataSource.Default.GetRow(minIndex);
					ITBRow rowMax = RenderContext.DataSource.Default.GetRow(maxIndex);
					double val = CommonUtils.ConvertToDouble(curRow[ShapeID]);
					double maxVal = CommonUtils.ConvertToDouble(curRow[string.Format("{0}{1}", ShapeID, "Max")]);
					// zero is declared outside the loop, so once an OcInfo with MaringinBottom
					// sets it to the div minimum, it stays set for the later rows.
					if (OcInfo != null)
					{
						if (OcInfo.MaringinBottom != null)
							zero = div.GetMinValue(ZOrder);
					}
					int startVeticalPixels = RenderContext.GetY(div.DivID, zero, this, OcInfo);
					int curVeticalPixels = RenderContext.GetY(div.DivID, val, this, OcInfo);
					int endVeticalPixels = RenderContext.GetY(div.DivID, maxVal, this, OcInfo);

					var startPosition = new PointF(xMin, startVeticalPixels);
					var upPosition = new PointF(xMin, curVeticalPixels);
					var downPosition = new PointF(xMin, endVeticalPixels);
					Color tempColor = Color.Empty;

					if (rowMin[ColorFlag] != null && (int)rowMin[ColorFlag] != 0)
						tempColor = Color.FromArgb((int)rowMin[ColorFlag]);

					// A local width of 1 that hides the LineWidth field, so resampled lines are
					// always 1 px.
					int lineWidth = 1;
					if (startPosition.Y <= div.DisplayRectangle.Y)
					{
						startPosition.Y = div.DisplayRectangle.Y;
					}

					if (startPosition.Y >= div.DisplayRectangle.Bottom)
					{
						startPosition.Y = div.DisplayRectangle.Bottom;
					}
					if (tempColor == Color.Empty)
					{
						if (startPosition.Y >= upPosition.Y)
						{
							tempColor = UpColor;
						}
						else
						{
							tempColor = DownColor;
						}
					}
					if (upPosition.Y <= div.DisplayRectangle.Y)
					{
						upPosition.Y = div.DisplayRectangle.Y;
					}
					if (upPosition.Y >= div.DisplayRectangle.Bottom)
					{
						upPosition.Y = div.DisplayRectangle.Bottom;
					}
					g.DrawLine(RenderContext.GetPen(tempColor, lineWidth, DashStyle.Solid),
						startPosition, upPosition);
					// Reset so the max line picks its own color from rowMax or by direction.
					tempColor = Color.Empty;

					if (rowMax[ColorFlag] != null && (int)rowMax[ColorFlag] != 0)
						tempColor = Color.FromArgb((int)rowMax[ColorFlag]);
					if (tempColor == Color.Empty)
					{
						if (startPosition.Y >= downPosition.Y)
						{
							tempColor = UpColor;
						}
						else
						{
							tempColor = DownColor;
						}
					}
					if (downPosition.Y <= div.DisplayRectangle.Y)
					{
						downPosition.Y = div.DisplayRectangle.Y;
					}
					if (downPosition.Y >= div.DisplayRectangle.Bottom)
					{
						downPosition.Y = div.DisplayRectangle.Bottom;
					}
					g.DrawLine(RenderContext.GetPen(tempColor, lineWidth, DashStyle.Solid),
						startPosition, downPosition);
					//画0轴
					if (div.MinValue[ZOrder] < 0)
						g.DrawLine(RenderContext.GetPen(DownColor, 1, DashStyle.Solid),
							xMin - RenderContext.XScalePixel / 2.0f, startVeticalPixels,
							xMin + RenderContext.XScalePixel / 2.0f, startVeticalPixels);


					// The marker step is based on the resampled row count rather than on the
					// visible records.
					if (IsSelected)
					{
						var selectStep = RenderContext.ResampleDataSource.RowCount/30;
						if (selectStep < 2) selectStep = 2;
						if (i%selectStep == 0)
						{
							if (curVeticalPixels >= div.DisplayRectangle.Y + div.TitleHeight)
							{
								if (curVeticalPixels <= div.DisplayRectangle.Bottom - div.XScale.Height)
								{
									RectangleF rect = new RectangleF(xMin - 3, curVeticalPixels - 3, 6, 6);
									g.FillRectangle(RenderContext.GetBrush(GdiHelper.ForeColor), rect);
								}
							}
						}
					}
				}
			}
			g.Clip = oldClipRegion;
			clipRectRegion.Dispose();
			clipRectRegion = null;
		}

		/// <summary>
		/// The base call clears ShapeID and ExtraFiled columns first; the color column is then
		/// removed or only emptied, following isRemoveColumn.
		/// </summary>
		public override void ClearData(bool isRemoveColumn = false)
		{
			base.ClearData(isRemoveColumn);
			if (RenderContext.DataSource == null || RenderContext.DataSource.Default == null) return;
			if (isRemoveColumn)
				RenderContext.DataSource.Default.RemoveColumn(ColorFlag);
			else
				RenderContext.DataSource.Default.ClearColumnData(ColorFlag);
		}

		/// <summary>
		/// Draws nothing for a null or empty label. The text is measured in the 9 pt default font
		/// and placed against the rectangle's bottom when isPositive is true, or at its top
		/// otherwise. It is left-aligned at x for Line style and centred on x for bars.
		/// </summary>
		private void ShowLabel(Graphics g, string labelVal, Point startP, RectangleF rcHis, bool isPositive)
		{
			int yOffset = 0;
			if (string.IsNullOrEmpty(labelVal)) return;
			var size = g.MeasureString(labelVal, CommonUtils.GetDefaultFont(9));
			if (isPositive)
				yOffset = (int)(rcHis.Bottom - size.Height);
			else
				yOffset = (int)rcHis.Top;
			var startP1 = new Point { Y = yOffset };

			startP1.X = BarStyle == BarStyle.Line ? startP.X : (int)(startP.X - size.Width / 2);
			g.DrawString(labelVal, CommonUtils.GetDefaultFont(9), Brushes.Black, startP1);
		}

		#endregion
	}
}
