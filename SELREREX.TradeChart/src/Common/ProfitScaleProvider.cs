/*
 * Paints the axes, crosshair and vertical range for a chart div that shows profit or probability
 * data against a percent base value. The Recalc methods fill the div's MaxValue and MinValue
 * entries under ProfitShape.ZOrder, and PaintScale then uses that range. PaintScale draws the X
 * labels, asks GetScaleStepList for tick values (which uses GetStep to pick a spacing), and passes
 * those values to DrawYScaleTick. IsProbabilityShape is checked throughout: when the div holds
 * ProbabilityShape, Y ticks and the base line are skipped and the crosshair shows percentages
 * instead of a horizontal line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SELREREX.TradeChart.Common
{
    public class ProfitScaleProvider:ChartDivScaleProvider
    {
        public ProfitScaleProvider(TradeChart renderContext)
            : base(renderContext)
        {
            
        }

        /// <summary>
        /// Both shapes start non-null, so the null checks below only trigger if a caller assigns
        /// null.
        /// </summary>
        public ProbabilityShape ProbabilityShape { get; set; } = new ProbabilityShape { ShapeID = string.Empty };
        public ProfitShape ProfitShape { get; set; } = new ProfitShape { ShapeID = string.Empty };
        /// <summary>
        /// Draws one tick and label per value in scaleStepList, always at the left area's edge. Of
        /// the scale argument only the font is used in the end, because the colour is replaced on
        /// every pass.
        /// </summary>
        public void DrawYScaleTick(Graphics g, ChartDiv div, VerticalScale scale, List<double> scaleStepList)
        {
            StringFormat format = new StringFormat();

            Font drawfont = scale.Font;
            SizeF drawfontSize;
            int startpoint = 0;
            int endpoint = 0;
            float textstartpoint = 0f;
            float texttoppoint = 0f;

            Color localcolor = scale.ForeColor;

            int? precision = div.Precision;

            for (int k = 0; k < scaleStepList.Count; k++)
            {
                int ycoord = 0;
                string dispString = string.Empty;
                double ypricelist = scaleStepList[k];
                ycoord = RenderContext.GetY(div.DivID, ypricelist);
                // Values above the left scale's PercentBaseValue get UpColor, and values at or
                // below it get DownColor.
                if ((ypricelist - div.LeftYScale.PercentBaseValue) > 0)
                {
                    localcolor = RenderContext.UpColor;
                }
                else
                {

                    localcolor = RenderContext.DownColor;
                }
                dispString = RenderContext.FormatLabel(ypricelist, div.LeftYScale, false, precision, false);
                drawfontSize = g.MeasureString(dispString, drawfont, 1000, format);

                startpoint = RenderContext.ChartLeftAreaWidth - TradeChart.MajorScaleLength;
                endpoint = RenderContext.ChartLeftAreaWidth;
                // The label's right edge meets the tick's left end, and the next line centres the
                // label vertically on the tick.
                textstartpoint = RenderContext.ChartLeftAreaWidth - TradeChart.MajorScaleLength - drawfontSize.Width;
                texttoppoint = ycoord - (drawfontSize.Height / 2);

                g.DrawLine(RenderContext.GetPen(ScaleColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), startpoint, ycoord, endpoint, ycoord);
                g.DrawString(dispString, drawfont, RenderContext.GetBrush(localcolor), new RectangleF(textstartpoint, texttoppoint, drawfontSize.Width, drawfontSize.Height));
            }
        }
        /// <summary>
        /// Builds candidate tick values around the range minimum at multiples of the step, and
        /// keeps those whose pixel Y lies strictly inside the div. The band starts 5 px below the
        /// title (when one is shown) and ends 5 px above the X scale.
        /// </summary>
        public List<double> GetScaleStepList(ChartDiv div)
        {
            List<double> yPriceList = new List<double>();


            double yscaleMin = 0;
            double yscaleMax = 0;
            double totalheight = RenderContext.GetWorkSpaceY(div.DivID, null);
            Rectangle divRect = div.DisplayRectangle;

            yscaleMin = div.GetMinValue(div.DivID);
            yscaleMax = div.GetMaxValue(div.DivID);


            double ystep = GetStep(totalheight, yscaleMin, yscaleMax);
            // This finds the first step multiple above yscaleMin, since the int cast truncates
            // toward zero. For example, min 0.12 and step 0.05 give (int)2.4 = 2, plus 1, so 0.15.
            double currentypos = (((int)(yscaleMin / ystep)) + 1) * ystep;
            if (yscaleMax < 0)
            {
                currentypos = ((int)(yscaleMin / ystep)) * ystep;
            }

            int titleHeight = div.ShowDivTitle ? div.TitleHeight : 0;
            // Tries 100 values, from 50 steps below currentypos to 49 steps above it. Ticks
            // further out than that are never produced, however tall the div is.
            for (int yloopcount = 0; yloopcount < 100; yloopcount++)
            {
                double currentyvalue = currentypos + ((yloopcount - 50) * ystep);
                int ynewpos = RenderContext.GetY(div.DivID, currentyvalue);
                if (ynewpos > divRect.Top + titleHeight + 5 && ynewpos < divRect.Bottom - div.XScale.Height - 5)
                {
                    yPriceList.Add(currentyvalue);
                }
            }

            return yPriceList;
        }
        /// <summary>
        /// Picks the smallest spacing of the form 2, 5 or 10 times 10^(i-5) that fits the range
        /// into the available slots. Each slot is GetDpiAwareY(20) pixels tall. The spacing must
        /// also exceed seven eighths of Limit. If no candidate in the 16 rounds qualifies, the step
        /// stays 0.00001.
        /// </summary>
        private double GetStep(double displayHeight, double minValue, double maxValue)
        {
            double step = 0.00001;
            double tmpstep;

            double yscaleInterval = 0;
            int ScaleInterval = (int)(displayHeight / CyvaNix.Common.Win32Helper.GetDpiAwareY(20));

            double yscaleMax = maxValue;
            double yscaleMin = minValue;

            yscaleInterval = yscaleMax - yscaleMin;
            // A div shorter than one slot still gets one interval, and this also prevents the
            // divisions below from comparing against zero.
            if (ScaleInterval <= 0)
            {
                ScaleInterval = 1;
            }
            for (int i = 0; i < 16; i++)
            {
                tmpstep = Math.Pow(10, i) / 100000;
                // Example: with 10 slots and a range of 0.37, and assuming Limit is small, 0.02
                // gives 18.5 intervals, which is too many. Then 0.05 gives 7.4, which fits, so the
                // step is 0.05.
                if (((yscaleInterval / (2 * tmpstep)) <= ScaleInterval) && 2 * tmpstep - Limit > -Limit / 8.0)
                {
                    step = 2 * tmpstep;
                    break;
                }
                else if (((yscaleInterval / (5 * tmpstep)) <= ScaleInterval) && 5 * tmpstep - Limit > -Limit / 8.0)
                {
                    step = 5 * tmpstep;
                    break;
                }
                else if (((yscaleInterval / (10 * tmpstep)) <= ScaleInterval) && 10 * tmpstep - Limit > -Limit / 8.0)
                {
                    step = 10 * tmpstep;
                    break;
                }
            }


            return step;
        }

        /// <summary>
        /// Returns true only when the div that owns ProbabilityShape's ID is this div. A null
        /// ProbabilityShape gives false.
        /// </summary>
        private bool IsProbabilityShape(ChartDiv div)
        {
            bool isProbability = false;
            
            if (this.ProbabilityShape == null)
            {
                return isProbability;
            }

            isProbability = (RenderContext.GetDivByShapeID(ProbabilityShape.ShapeID) is ChartDiv divData && divData.DivID == div.DivID) ? true : false;
            return isProbability;
        }
        /// <summary>
        /// Draws the crosshair for this div. Non-probability divs get a horizontal line and a Y
        /// tip. Every div gets a vertical line. When the crosshair index is visible, the X tip is
        /// drawn, and probability divs also get split percentages.
        /// </summary>
        public override void PaintCrossLine(Graphics g, ChartDiv div)
        {
            // A hidden crosshair, or a CrossHairY of -1, means there is no crosshair to draw.
            if (RenderContext.ShowCrossHair == false)
            {
                return;
            }
            if (RenderContext.CrossHairY == -1)
            {
                return;
            }

            bool isProbability = IsProbabilityShape(div);

            Point crossPoint = RenderContext.GetCrossHairPoint();

            if (!isProbability)
            {
                crossPoint.Y = RenderContext.CrossHairY;
                // The horizontal line and Y tip are drawn only when the mouse Y lies between the
                // bottom of the title and the top of the X scale band.
                if (crossPoint.Y >= div.DisplayRectangle.Y + div.TitleHeight)
                {
                    if (crossPoint.Y <= div.DisplayRectangle.Y + div.DisplayRectangle.Height - div.XScale.Height)
                    {
                        g.DrawLine(RenderContext.GetPen(div.CrossLineColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), RenderContext.ChartLeftAreaWidth, crossPoint.Y, (RenderContext.Width - RenderContext.ChartRightAreaWidth), crossPoint.Y);
                    }
                }
                if (crossPoint.Y >= div.DisplayRectangle.Y + div.TitleHeight)
                {
                    if (crossPoint.Y <= div.DisplayRectangle.Y + div.DisplayRectangle.Height - div.XScale.Height)
                    {
                        RenderContext.PaintYScaleTip(g, crossPoint, div);
                    }
                }
            }

            // While scrolling the crosshair, it snaps to the X of the record at CrossStopIndex.
            // Otherwise it follows the mouse X.
            float dXvalue = RenderContext.GetX(RenderContext.CrossStopIndex);
            if (!RenderContext.ScrollCrossFlag)
            {
                dXvalue = crossPoint.X;
            }
            SizeF drawfontSize = g.MeasureString(" ", div.Font);
            // When a title is shown, the vertical line starts below one line of text plus 5 px, so
            // it does not cross the title.
            float startHeight = div.ShowDivTitle ? div.DisplayRectangle.Y + 5 + (drawfontSize.Height) : div.DisplayRectangle.Y;
            g.DrawLine(RenderContext.GetPen(div.CrossLineColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), dXvalue, startHeight, dXvalue, div.DisplayRectangle.Y + div.DisplayRectangle.Height - div.XScale.Height);

            // Visible records are indexes FirstVisibleRecord-1 through LastVisibleRecord-1.
            // Outside that range, or with no index (-1), only the lines are drawn.
            if ((RenderContext.CrossStopIndex == -1) || (RenderContext.CrossStopIndex < RenderContext.FirstVisibleRecord - 1) || (RenderContext.CrossStopIndex > RenderContext.LastVisibleRecord - 1))
            {
                return;
            }
            if (div.XScale.Visible)
            {
                RenderContext.PaintXscaleTip(g, dXvalue, div);
            }

            //draw percent

            if (isProbability)
            {
                // Reads the probability point stored under ProbabilityShape's ID in the crosshair
                // row. A missing row, key or point draws no percentages.
                var rowObject = RenderContext.DataSource.Default.GetRow(RenderContext.CrossStopIndex);

                EquiPoint e = null;
                if (rowObject != null && rowObject.ContainsKey(ProbabilityShape.ShapeID))
                    e = rowObject[ProbabilityShape.ShapeID] as EquiPoint;

                if (e != null)
                {

                    float x = RenderContext.GetX(e.Index);
                    float y = div.DisplayRectangle.Y + div.XScale.Height;

                    // Percent is shown to the left of the point's X, and its complement to the
                    // right. For example, 0.625 becomes 62.50% and 37.50% under the "P2" format.
                    String upValue = e.Percent.ToString("P2");
                    String downValue = (1 - e.Percent).ToString("P2");

                    SizeF size = g.MeasureString(upValue, div.XScale.Font);
                    float w = size.Width;

                    using (SolidBrush br = new SolidBrush(GdiHelper.ForeColor))
                    {
                        g.DrawString(upValue, div.XScale.Font, br, new PointF(x - w, y));
                        g.DrawString(downValue, div.XScale.Font, br, new PointF(x, y));
                    }
                }
            }
        }

        /// <summary>
        /// Draws nothing here. PaintCrossLine already paints the X and Y tips through the render
        /// context.
        /// </summary>
        public override void PaintCrossTip(Graphics g, ChartDiv div)
        {
        }

        /// <summary>
        /// Paints the X axis labels, the vertical separators at the left and right areas, the Y
        /// ticks (except on probability divs) and the dashed base line.
        /// </summary>
        public override void PaintScale(Graphics g, ChartDiv div)
        {
            bool isProbability = IsProbabilityShape(div);

            int y = div.DisplayRectangle.Y + div.DisplayRectangle.Height;

            float[] dash = new float[] { 3, 2, 3, 2 };


            // The X scale band is drawn only when the chart is at least as tall as that band.
            if (RenderContext.Height >= div.XScale.Height)
            {
                g.DrawLine(RenderContext.GetPen(ScaleColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), 0, y - div.XScale.Height, RenderContext.Width, y - div.XScale.Height);
                int endx = int.MinValue;
                string old_x_string = string.Empty;

                // Walks the visible records using zero-based indexes. lastIndex is exclusive, so
                // the loop ends at LastVisibleRecord-1.
                int firstIndex = RenderContext.FirstVisibleRecord - 1;
                int lastIndex = RenderContext.LastVisibleRecord;
                if (firstIndex >= 0)
                {
                    for (int i = firstIndex; i < lastIndex; i++)
                    {
                        // Each row's XScaleField value must convert to a double, and it is
                        // formatted with the X scale's format string.
                        double xtag = Convert.ToDouble(RenderContext.DataSource.Default.GetRow(i)[RenderContext.XScaleField]);
                        int xscale_position = RenderContext.GetX(i);
                        string x_string = "";
                        x_string = xtag.ToString(div.XScale.Format);
                        SizeF xfont = g.MeasureString(x_string, div.XScale.Font);
                        int bottomPoint = div.DisplayRectangle.Y + div.DisplayRectangle.Height;
                        // A label is skipped when it would start before the right edge of the last
                        // drawn label, or when it repeats that label's text. Because endx starts
                        // at int.MinValue, the first label always draws.
                        if ((div.XScale.Visible == true) && (xscale_position > endx) && (x_string != old_x_string))
                        {
                            g.DrawString(x_string, div.XScale.Font, RenderContext.GetBrush(div.XScale.ForeColor), new PointF(xscale_position - (xfont.Width / 2), bottomPoint - div.XScale.Height + TradeChart.MajorScaleLength));
                            g.DrawLine(RenderContext.GetPen(ScaleColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), xscale_position, bottomPoint - div.XScale.Height + 2, xscale_position, bottomPoint - div.XScale.Height + 2 + TradeChart.MajorScaleLength);

                            endx = xscale_position + (int)xfont.Width;
                            old_x_string = x_string;
                        }

                    }
                }
            }


            //必然要画刻度线
            List<double> yPriceList = GetScaleStepList(div);

            //画左右标度
            if (RenderContext.ChartLeftAreaWidth >= 0)
            {
                if (RenderContext.ChartLeftAreaWidth <= RenderContext.Width)
                {
                    g.DrawLine(RenderContext.GetPen(ScaleColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), RenderContext.ChartLeftAreaWidth, div.DisplayRectangle.Y + 1, RenderContext.ChartLeftAreaWidth, y - div.XScale.Height);

                }
                if (!IsProbabilityShape(div))
                {
                    DrawYScaleTick(g, div, div.LeftYScale, yPriceList);
                }
            }
            if (RenderContext.ChartRightAreaWidth >= 0)
            {
                // The right separator is drawn only when the right area's edge does not cross into
                // the left area.
                if (RenderContext.Width - RenderContext.ChartRightAreaWidth >= RenderContext.ChartLeftAreaWidth)
                {
                    g.DrawLine(RenderContext.GetPen(ScaleColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), RenderContext.Width - RenderContext.ChartRightAreaWidth, div.DisplayRectangle.Y + 1, RenderContext.Width - RenderContext.ChartRightAreaWidth, y - div.XScale.Height);
                }
                if (!IsProbabilityShape(div))
                {
                    DrawYScaleTick(g, div, div.RightYScale, yPriceList);
                }
            }

            //post probability chart , RRG need skip draw the baseline
            if (!isProbability)
            {
                // The dashed base line marks PercentBaseValue across the plot area between the
                // left and right areas.
                float ybaseValue = RenderContext.GetY(div.DivID, div.LeftYScale.PercentBaseValue);
                RenderContext.DrawLine(g, GdiHelper.ForeColor, 1, dash, RenderContext.ChartLeftAreaWidth, ybaseValue, RenderContext.Width - RenderContext.ChartRightAreaWidth, ybaseValue);
            }
        }
      
        public override void PaintTitle(Graphics g, ChartDiv div)
        {
             base.PaintTitle(g, div);
        }

        /// <summary>
        /// Sets the div range from the probability points stored under ProbabilityShape's ID across
        /// all rows. A row without a point counts as 0, so 0 always lies inside the range.
        /// </summary>
        public override void RecalcHighLowPrice(ChartDiv div)
        {
            if(RenderContext.DataSource.Default.RowCount < 1 || this.ProfitShape == null)
            {
                return;
            }

            double maxValue = double.MinValue;
            double minValue = double.MaxValue;

            var key = this.ProbabilityShape.ShapeID;
            for (int i = 0; i < RenderContext.DataSource.Default.RowCount; i++)
            {
                var rowObject = RenderContext.DataSource.Default.GetRow(i);
                EquiPoint val = null;
                double yVal = 0;
                if (rowObject != null && rowObject.ContainsKey(key))
                    val = rowObject[key] as EquiPoint;

                if (val != null)
                {
                    yVal = val.YVal;
                }

                if (yVal > maxValue)
                {
                    maxValue = yVal;
                }

                if (yVal < minValue)
                {
                    minValue = yVal;
                }
            }
            if (maxValue == double.MinValue)
            {
                maxValue = 1;
            }
            if (minValue == double.MaxValue)
            {
                minValue = -1;
            }

            // Old entries are cleared, so after this call only ProfitShape.ZOrder holds a range.
            div.MaxValue.Clear();
            div.MinValue.Clear();
            //need add to Y Scale
            div.MaxValue.Add(ProfitShape.ZOrder, maxValue);
            div.MinValue.Add(ProfitShape.ZOrder, minValue);

            //add 5 point margin

            double margin = CommonUtils.GetPriceByPixel(5, div, ProfitShape.ZOrder);
            div.MaxValue[ProfitShape.ZOrder] += margin;
            div.MinValue[ProfitShape.ZOrder] -= margin;
        }

        /// <summary>
        /// Sets a range that is symmetric around PercentBaseValue, built from the ProfitShape
        /// column. It leaves the current range unchanged when the base is negative, when there are
        /// fewer than 2 rows, or when ProfitShape is null.
        /// </summary>
        public override void RecalcSubMainHighLow(ChartDiv div)
        {
            double basevalue = div.LeftYScale.PercentBaseValue;

            if (basevalue < 0)
            {
                return;
            }

            if (RenderContext.DataSource.Default.RowCount <= 1 || this.ProfitShape == null)
            {
                return;
            }

            double maxValue = double.MinValue;
            double minValue = double.MaxValue;

            var key = ProfitShape.ShapeID;

            for (int i = 0; i < RenderContext.DataSource.Default.RowCount; i++)
            {
                var rowObject = RenderContext.DataSource.Default.GetRow(i);
                // Every row is indexed by ProfitShape's ID, so each row must contain that key.
                double val = CommonUtils.ConvertToDouble(rowObject[key]);

                if (val > maxValue)
                {
                    maxValue = val;
                }

                if (val < minValue)
                {
                    minValue = val;
                }
            }

            div.MaxValue.Clear();
            div.MinValue.Clear();
            //need add to Y Scale

            double margin2 = Math.Max(maxValue - basevalue, basevalue - minValue);
            maxValue = basevalue + margin2;
            minValue = basevalue - margin2;

            div.MaxValue.Add(ProfitShape.ZOrder, maxValue);
            div.MinValue.Add(ProfitShape.ZOrder, minValue);

            //add 5 point margin
            double margin = CommonUtils.GetPriceByPixel(5, div, ProfitShape.ZOrder);
            div.MaxValue[ProfitShape.ZOrder] += margin;
            div.MinValue[ProfitShape.ZOrder] -= margin;
        }
    }
}
