using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Enums;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Default painter of a div's scales, title and crosshair. ChartUCScaleProvider,
    /// ProfitScaleProvider and the time-sharing provider override the parts they draw differently.
    /// </summary>
    public class ChartDivScaleProvider
    {
        public ChartDivScaleProvider(TradeChart renderContext)
        {
            RenderContext = renderContext;
            ResetStyle();
        }

        public TradeChart RenderContext { get; }
        public Color ScaleColor { get; set; }
        /// <summary>
        /// 最小变动价位：刻度步长不小于它
        /// </summary>
        public double Limit { get; set; } = 0.01;
        /// <summary>
        /// 分时图纵坐标相对昨收的百分比范围
        /// </summary>
        public double CoordinatePercent { get; set; }
        public bool NoAvgPrice { get; set; }
        public bool DisableDraw { get; set; }

        /// <summary>
        /// Takes the scale color from the chart's current colors (after a theme change).
        /// </summary>
        public virtual void ResetStyle()
        {
            ScaleColor = RenderContext.ChartColorProvider?.GrayColor7 ?? GdiHelper.ForeColor;
        }

        public virtual void PaintTitle(Graphics g, ChartDiv div)
        {
            if (string.IsNullOrEmpty(div.Title))
                return;
            var font = div.XScale.Font;
            g.DrawString(div.Title, font, RenderContext.GetBrush(div.TitleColor), div.DisplayRectangle.X + RenderContext.ChartLeftAreaWidth + 2, div.DisplayRectangle.Y + 2);
        }

        /// <summary>
        /// Frame lines of the drawing area, the Y ticks on both sides and the X axis.
        /// </summary>
        public virtual void PaintScale(Graphics g, ChartDiv div)
        {
            var pen = RenderContext.GetPen(ScaleColor, 1, DashStyle.Solid);
            var rect = div.DisplayRectangle;
            int bottom = rect.Bottom - (div.XScale.Visible ? div.XScale.Height : 0);
            int left = RenderContext.ChartLeftAreaWidth;
            int right = RenderContext.Width - RenderContext.ChartRightAreaWidth;
            if (RenderContext.LeftYScaleWidth > 0)
            {
                g.DrawLine(pen, left, rect.Y, left, bottom);
                DrawYScaleTick(g, div, div.LeftYScale, true);
            }
            if (RenderContext.RightYScaleWidth > 0)
            {
                g.DrawLine(pen, right, rect.Y, right, bottom);
                DrawYScaleTick(g, div, div.RightYScale, false);
            }
            if (div.XScale.Visible)
            {
                g.DrawLine(pen, 0, bottom, RenderContext.Width, bottom);
                PaintXScale(div, g, null);
            }
        }

        /// <summary>
        /// About five evenly spaced labels between the div's low and high, on a 1/2/5 step.
        /// </summary>
        protected void DrawYScaleTick(Graphics g, ChartDiv div, VerticalScale scale, bool isLeft)
        {
            double max = div.GetMaxValue();
            double min = div.GetMinValue();
            if (double.IsNaN(max) || double.IsNaN(min) || max <= min || max == double.MinValue || min == double.MaxValue)
                return;
            double step = Math.Max(NiceStep((max - min) / 5), Limit);
            var brush = RenderContext.GetBrush(scale.ForeColor);
            var pen = RenderContext.GetPen(ScaleColor, 1, DashStyle.Solid);
            int axisX = isLeft ? RenderContext.ChartLeftAreaWidth : RenderContext.Width - RenderContext.ChartRightAreaWidth;
            for (double v = Math.Ceiling(min / step) * step; v <= max; v += step)
            {
                int y = RenderContext.GetY(div.DivID, v);
                string text = v.ToString("F" + (div.IsMain ? div.Precision : scale.Digit));
                var size = g.MeasureString(text, scale.Font);
                g.DrawLine(pen, axisX - (isLeft ? TradeChart.MajorScaleLength : 0), y, axisX + (isLeft ? 0 : TradeChart.MajorScaleLength), y);
                float x = isLeft ? axisX - size.Width - TradeChart.MajorScaleLength : axisX + TradeChart.MajorScaleLength;
                g.DrawString(text, scale.Font, brush, x, y - size.Height / 2);
            }
        }

        private static double NiceStep(double raw)
        {
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double n = raw / mag;
            return (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
        }

        /// <summary>
        /// X labels under the bars, at least 80 pixels apart, a wider label keeping 10 pixels from the next.
        /// </summary>
        protected void PaintXScale(ChartDiv div, Graphics g, TitleStruct style)
        {
            var table = RenderContext.DataSource.Default;
            if (table.RowCount == 0 || RenderContext.FirstVisibleRecord <= 0)
                return;
            var font = style?.TitleFont ?? div.XScale.Font;
            var brush = RenderContext.GetBrush(style?.TitleColor ?? div.XScale.ForeColor);
            int y = div.DisplayRectangle.Bottom - div.XScale.Height + 2;
            int lastRight = int.MinValue;
            for (int i = RenderContext.FirstVisibleRecord - 1; i < Math.Min(RenderContext.LastVisibleRecord, table.RowCount); i++)
            {
                int x = RenderContext.GetX(i);
                if (x < lastRight)
                    continue;
                // The row's x value, as the crosshair tip reads it (the key column is dropped by ClearGraph); dates are Unix
                // milliseconds, shown as dates as the tip does.
                double key = Convert.ToDouble(table.GetRow(i)[RenderContext.XScaleField]);
                string text = RenderContext.XScaleType == XScaleType.Date
                    ? CommonUtils.GetCalenderFormatTimeKey(ClientUtils.LongDateToDateTimeWithMS((long)key), div.XScale.Format)
                    : key.ToString(div.XScale.Format);
                g.DrawString(text, font, brush, x, y);
                lastRight = x + Math.Max(80, (int)g.MeasureString(text, font).Width + 10);
            }
        }

        /// <summary>
        /// Crosshair through the bar at CrossStopIndex and the mouse height.
        /// </summary>
        public virtual void PaintCrossLine(Graphics g, ChartDiv div)
        {
            if (!RenderContext.ShowCrossHair || RenderContext.CrossStopIndex < 0)
                return;
            var pen = RenderContext.GetPen(div.CrossLineColor, 1, DashStyle.Solid);
            int x = RenderContext.GetX(RenderContext.CrossStopIndex);
            var rect = div.DisplayRectangle;
            g.DrawLine(pen, x, rect.Top, x, rect.Bottom - (div.XScale.Visible ? div.XScale.Height : 0));
            if (RenderContext.CrossHairY >= rect.Top && RenderContext.CrossHairY <= rect.Bottom)
            {
                g.DrawLine(pen, RenderContext.ChartLeftAreaWidth, RenderContext.CrossHairY, RenderContext.Width - RenderContext.ChartRightAreaWidth, RenderContext.CrossHairY);
            }
            PaintCrossTip(g, div);
        }

        public virtual void PaintCrossTip(Graphics g, ChartDiv div)
        {
            if (div.XScale.Visible)
            {
                RenderContext.PaintXscaleTip(g, RenderContext.GetX(RenderContext.CrossStopIndex), div);
            }
        }

        public virtual void ShowLegendInfo(Graphics g) { }
        public virtual void CalcLegendLayoutInfo() { }
        public virtual void RecalcHighLowPrice(ChartDiv div) { }
        public virtual void RecalcSubMainHighLow(ChartDiv div) { }
    }
}
