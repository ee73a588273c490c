/*
 * Static helpers for a trading chart control. They produce ids and serial numbers, build GDI+
 * fonts, arrow and circle mark paths and small title and status icons, and format numbers,
 * including truncation to a digit count and unit suffixes for large turnover values. They also
 * compute extremes, a regression line and a grid step for an axis, and compare doubles with a
 * tolerance. For the panes (ChartDiv) of a TradeChart they split the vertical percent and convert
 * pixel distances to values: GetLocatorValue calls GetPriceByPixel, which calls GetWorkSpaceY. The
 * only shared state is the serial counter and the DPI-scaled pen widths, both fixed in static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using BriviVik.Entities;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// All members are static, so every caller shares the counter behind SerialNumber and the pen
    /// widths computed once in f1, f15 and f2.
    /// </summary>
    public class CommonUtils
    {
        /// <summary>
        /// Each call returns a new random GUID in the default hyphenated 36-character form.
        /// </summary>
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Counter shared by all callers of SerialNumber; it starts at 0, so the first value handed
        /// out is 1.
        /// </summary>
        private static int number = 0;
        public static int SerialNumber
        {
            get
            {
                // Resetting at int.MaxValue before the increment keeps ++number from overflowing,
                // so the values run 1 to int.MaxValue and then start again at 1.
                if (number == int.MaxValue)
                {
                    number = 0;
                }
                return ++number;
            }
        }

        /// <summary>
        /// Returns [k, b] for the line y = k*x + b through the two points, or null when x1 equals
        /// x2 (a vertical line has no slope). Example: (0,1) and (2,5) give k = 4/2 = 2 and b = 1 -
        /// 2*0 = 1.
        /// </summary>
        public static double[] GetLineParam(float x1, float y1, float x2, float y2)
        {
            double k = 0;
            if (x2 - x1 != 0)
            {
                // The division happens on float operands and is widened to double only afterwards,
                // so k carries float precision.
                k = (y2 - y1) / (x2 - x1);
                double bb = (double)y1 - k * x1;
                return new double[] { k, bb };
            }
            return null;
        }

        /// <summary>
        /// Passes a fixed family name and LabelFontStyle.Normal to FontHelper; how the size is read
        /// is up to FontHelper.
        /// </summary>
        public static Font GetDefaultFont(int fontSize)
        {
            return FontHelper.CreateFont("微软雅黑", fontSize, LabelFontStyle.Normal);
        }


        /// <summary>
        /// Maps LabelFontStyle to GDI+ FontStyle and then ORs in Underline and Strikeout, so the
        /// two flags combine with any base style. Example: BoldItalic with isUnderLine gives Bold |
        /// Italic | Underline. A style value that no case matches stays Regular. The caller owns
        /// and disposes the returned Font.
        /// </summary>
        public static Font CreateFont(string familyName, int fontSize, LabelFontStyle FStyle, bool isUnderLine = false, bool isDeleteLine = false, GraphicsUnit unit = GraphicsUnit.Point)
        {
            FontStyle fs = FontStyle.Regular;
            switch (FStyle)
            {
                case LabelFontStyle.Bold:
                    fs = FontStyle.Bold;
                    break;
                case LabelFontStyle.BoldItalic:
                    fs = FontStyle.Bold | FontStyle.Italic;
                    break;
                case LabelFontStyle.Italic:
                    fs = FontStyle.Italic;
                    break;
                case LabelFontStyle.Normal:
                    fs = FontStyle.Regular;
                    break;
            }
            if (isUnderLine)
            {
                fs |= FontStyle.Underline;
            }
            if (isDeleteLine)
            {
                fs |= FontStyle.Strikeout;
            }
            return new Font(familyName, (float)fontSize, fs, unit);
        }

        /// <summary>
        /// Pen widths of 1, 1.5 and 2 units, scaled by DPIHelper.DpiX once when the class is
        /// initialised and reused by the icon drawing methods below.
        /// </summary>
        private static float f1 = DPIHelper.DpiX(1);
        private static float f15 = DPIHelper.DpiX(1.5f);
        private static float f2 = DPIHelper.DpiX(2);

        /// <summary>
        /// Returns the bounding rectangle of the mark that GetMarkShape draws for the same style
        /// and width, so both use the same size rules. Up arrows extend downward from the tip at y,
        /// down arrows upward, and left/right arrows and the circle are centred on the point. A
        /// style with no case gives an empty RectangleF.
        /// </summary>
        public static RectangleF GetSignaleMarkScope(float x, float y, float width, MarkStyle markStyle)
        {
            x = DPIHelper.DpiDX(x);
            y = DPIHelper.DpiDY(y);

            // Any width above 10 becomes 14, while 10 or less is kept (12 becomes 14, 8 stays 8).
            // GetMarkShape applies the same clamp so the scope matches the drawn shape.
            if (width > 10)
            {
                width = 14;
            }
            width = DPIHelper.DpiX(width);
            RectangleF rec = new RectangleF();
            switch (markStyle)
            {
                case MarkStyle.UpArrow:
                    // Up arrow: the tip is at (x,y), the box is width wide and centred on x, and
                    // it is 1.5 * width tall downward, which matches lWidth in GetMarkShape.
                    rec = CyvaNix.Common.Win32Helper.DpiRectF(x - width / 2, y, width, width * 3 / 2);
                    break;
                case MarkStyle.DownArrow:
                    rec = CyvaNix.Common.Win32Helper.DpiRectF(x - width / 2, y - width * 3 / 2, width, width * 3 / 2);
                    break;
                case MarkStyle.UpArrowWithOutTail:
                    rec =CyvaNix.Common.Win32Helper.DpiRectF(x - width / 2, y, width, width);
                    break;
                case MarkStyle.DownArrowWithOutTail:
                    rec = CyvaNix.Common.Win32Helper.DpiRectF(x - width / 2, y - width, width, width);
                    break;
                case MarkStyle.LeftArrow:
                case MarkStyle.RightArrow:
                    rec = CyvaNix.Common.Win32Helper.DpiRectF(x - width / 2, y - width / 2, width, width);
                    break;
                case MarkStyle.Cycle:
                    // The circle's box is 2/3 of width across and centred on the point, the same
                    // as the AddEllipse call in GetMarkShape.
                    rec = CyvaNix.Common.Win32Helper.DpiRectF(x - width / 3, y - width / 3, width * 2 / 3, width * 2 / 3);
                    break;
            }
            return rec;
        }

        /// <summary>
        /// Builds a closed path for the mark, anchored at (x,y). Only width is DPI-scaled here, and
        /// x and y are used as given. The caller owns the returned GraphicsPath and must dispose
        /// it.
        /// </summary>
        public static GraphicsPath GetMarkShape(float x, float y, float width, MarkStyle markStyle)
        {
            if (width > 10)
            {
                width = 14;
            }

            width = DPIHelper.DpiX(width);
            // Derived sizes: halfWidth is half the head span, thinWidth is half the tail width,
            // lWidth is the full arrow length, and ewidth/cWidth are the circle offset and
            // diameter. Example: width 14 at scale 1 gives 7, 3.5, 21, about 4.67 and about 9.33.
            float halfWidth = width / 2;
            float ewidth = width / 3;
            float thinWidth = width / 4;
            float cWidth = width * 2 / 3;
            float lWidth = width * 3 / 2;
            float awidth = DPIHelper.DpiX(width / 2 - 1);
            float bwidth = DPIHelper.DpiX(width / 2 + 1);
            float cwidth = DPIHelper.DpiX(width / bwidth);
            float dwidth = DPIHelper.DpiX(width - cwidth);

            GraphicsPath gp = new GraphicsPath();

            switch (markStyle)
            {
                // Outline traced from the tip: out to the right corner of the head (width below
                // the tip), in to the tail, down to 1.5 * width, across, back up, out to the left
                // head corner and back to the tip.
                case MarkStyle.UpArrow:
                    gp.AddLine(x, y, x + halfWidth, y + width);
                    gp.AddLine(x + halfWidth, y + width, x + thinWidth, y + width);
                    gp.AddLine(x + thinWidth, y + width, x + thinWidth, y + lWidth);
                    gp.AddLine(x + thinWidth, y + lWidth, x - thinWidth, y + lWidth);
                    gp.AddLine(x - thinWidth, y + lWidth, x - thinWidth, y + width);
                    gp.AddLine(x - thinWidth, y + width, x - halfWidth, y + width);
                    gp.AddLine(x - halfWidth, y + width, x, y);
                    break;
                // Mirror image of the up arrow. Every offset is subtracted from y, so the tip sits
                // at the bottom and the tail rises to y - 1.5 * width.
                case MarkStyle.DownArrow:
                    gp.AddLine(x, y, x + halfWidth, y - width);
                    gp.AddLine(x + halfWidth, y - width, x + thinWidth, y - width);
                    gp.AddLine(x + thinWidth, y - width, x + thinWidth, y - lWidth);
                    gp.AddLine(x + thinWidth, y - lWidth, x - thinWidth, y - lWidth);
                    gp.AddLine(x - thinWidth, y - lWidth, x - thinWidth, y - width);
                    gp.AddLine(x - thinWidth, y - width, x - halfWidth, y - width);
                    gp.AddLine(x - halfWidth, y - width, x, y);
                    break;
                case MarkStyle.UpArrowWithOutTail:
                    gp.AddLine(x, y, x + halfWidth, y + width);
                    gp.AddLine(x + halfWidth, y + width, x - halfWidth, y + width);
                    gp.AddLine(x - halfWidth, y + width, x, y);
                    break;
                case MarkStyle.DownArrowWithOutTail:
                    gp.AddLine(x, y, x + halfWidth, y - width);
                    gp.AddLine(x + halfWidth, y - width, x - halfWidth, y - width);
                    gp.AddLine(x - halfWidth, y - width, x, y);
                    break;
                // Triangle with its apex at (x + halfWidth, y) and a vertical base at x -
                // halfWidth spanning y ± halfWidth.
                case MarkStyle.LeftArrow:
                    gp.AddLine(x + halfWidth, y, x - halfWidth, y - halfWidth);
                    gp.AddLine(x - halfWidth, y - halfWidth, x - halfWidth, y + halfWidth);
                    gp.AddLine(x - halfWidth, y + halfWidth, x + halfWidth, y);
                    break;
                // Triangle with its apex at (x - halfWidth, y) and a vertical base at x +
                // halfWidth, the horizontal mirror of the case above.
                case MarkStyle.RightArrow:
                    gp.AddLine(x - halfWidth, y, x + halfWidth, y - halfWidth);
                    gp.AddLine(x + halfWidth, y - halfWidth, x + halfWidth, y + halfWidth);
                    gp.AddLine(x + halfWidth, y + halfWidth, x - halfWidth, y);
                    break;
                case MarkStyle.Cycle:
                    gp.AddEllipse(x - ewidth, y - ewidth, cWidth, cWidth);
                    break;
            }
            // Closing the figure joins the last point back to the first so a fill covers the whole
            // outline. A style with no case returns an empty path.
            gp.CloseFigure();
            return gp;
        }
        /// <summary>
        /// 绘制标题
        /// </summary>
        /// <param name="g"></param>
        /// <param name="div"></param>
        /// <param name="markStyle"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void DrawTitleIcon(Graphics g, ChartDiv div, MarkStyle markStyle, float x, float y)
        {
            // The origin goes through DpiDX/DpiDY, and then each icon is drawn at fixed offsets
            // inside a box of about 14 units, through Win32Helper.DpiPt/DpiRect. Styles other than
            // the four handled draw nothing.
            x = DPIHelper.DpiDX(x);
            y = DPIHelper.DpiDY(y);
            if (markStyle == MarkStyle.Rhombus)
            {
                // The diamond is centred at (x+7, y+9) with half-diagonals of 4. It is outlined
                // and then filled in red.
                PointF[] ppt = new PointF[] {
                    CyvaNix.Common.Win32Helper.DpiPt(x + 3, y + 9),
                    CyvaNix.Common.Win32Helper.DpiPt(x + 7, y + 5),
                    CyvaNix.Common.Win32Helper.DpiPt(x + 11, y + 9),
                    CyvaNix.Common.Win32Helper.DpiPt(x + 7, y + 13)
                };
                using (Pen p = new Pen(GdiHelper.Red, f1))
                {
                    using (SolidBrush brush = new SolidBrush(GdiHelper.Red))
                    {
                        g.DrawPolygon(p, ppt);
                        g.FillPolygon(brush, ppt);
                    }
                }
            }
            else if (markStyle == MarkStyle.Rectangles)
            {               
                // Three nested outlines drawn with 2-unit pens: a red 8x7 frame, a dark orange 5x5
                // square inside it, and a red 1x1 centre dot.
                using (Pen p = new Pen(GdiHelper.Red, f2))
                {
                    using (Pen p2 = new Pen(Color.DarkOrange, f2))
                    {
                        g.DrawRectangle(p, CyvaNix.Common.Win32Helper.DpiRect(x + 4, y + 6, 8, 7));
                        g.DrawRectangle(p2, CyvaNix.Common.Win32Helper.DpiRect(x + 5, y + 7, 5, 5));
                        g.DrawRectangle(p, CyvaNix.Common.Win32Helper.DpiRect(x + 7, y + 9, 1, 1));
                    }
                }
            }
            else if (markStyle == MarkStyle.MaximizeBox)
            {
                // A single 9x9 square in the pane's border colour.
                using (Pen p = new Pen(div.BorderColor, f1))
                {
                    g.DrawRectangle(p, CyvaNix.Common.Win32Helper.DpiRect(x, y + 4, 9, 9));
                }
            }
            else if (markStyle == MarkStyle.RestoreBox)
            {
                // Two overlapping 7x7 squares, the back one offset up and right. The fill is drawn
                // after both outlines and covers the inside of the front square with the pane
                // background, which hides the back square's lines there; drawing it earlier would
                // leave them visible.
                using (Pen p = new Pen(div.BorderColor, f1))
                {
                    using (SolidBrush brush = new SolidBrush(div.BackColor))
                    {
                        g.DrawRectangle(p, CyvaNix.Common.Win32Helper.DpiRect(x + 2, y + 5, 7, 7));
                        g.DrawRectangle(p, CyvaNix.Common.Win32Helper.DpiRect(x, y + 7, 7, 7));
                        g.FillRectangle(brush, CyvaNix.Common.Win32Helper.DpiRect(x + 1, y + 8, 5, 5));
                    }
                }
            }
        }
        /// <summary>
        /// Draws a face 14 units across (DPI-scaled): a filled circle, two eyes and a mouth arc,
        /// with the features drawn in the pane background colour. When isHAlignCenter is set, pt.X
        /// is treated as the horizontal centre and moved left by half the width. pt is a struct
        /// copy, so the caller's point does not change. pt.Y is always the top.
        /// </summary>
        public static void DrawStatusIcon(Graphics g,ChartDiv div,MarkStyle markStyle, PointF pt, bool isHAlignCenter = true)
        {
            float w = DPIHelper.DpiX(14);
            if (isHAlignCenter)
            {
                pt.X -= w / 2;
            }
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 255, 0, 0)))
            {
                using (Pen pen = new Pen(brush.Color, f1) { DashStyle = DashStyle.Solid })
                {
                    using (Pen innerCircle = new Pen(div.BackColor, f15))
                    {
                        // HappyFace gives green, UnHappyFace red and any other style orange. Every
                        // branch overwrites the brush colour it started with, and the outline pen
                        // then copies that colour.
                        if (markStyle == MarkStyle.HappyFace)
                        {
                            brush.Color = Color.FromArgb(255, 0, 255, 0);
                        }
                        else if (markStyle == MarkStyle.UnHappyFace)
                        {
                            brush.Color = Color.FromArgb(255, 255, 0, 0);
                        }
                        else
                        {
                            brush.Color = Color.FromArgb(255, 233, 134, 0);
                        }
                        pen.Color = brush.Color;
                        g.DrawEllipse(pen, pt.X, pt.Y, w, w);
                        g.FillEllipse(brush, pt.X, pt.Y, w, w);
                        // Eyes are circles of diameter f15 placed 4 and 9 units from the left edge
                        // and 4 from the top.
                        g.DrawEllipse(innerCircle, pt.X + DPIHelper.DpiX(4), pt.Y + DPIHelper.DpiX(4), f15, f15);
                        g.DrawEllipse(innerCircle, pt.X + DPIHelper.DpiX(9), pt.Y + DPIHelper.DpiX(4), f15, f15);
                        if (markStyle == MarkStyle.HappyFace)
                        {
                            // GDI+ measures angles clockwise from the x axis with y pointing down,
                            // so starting at 10° and sweeping 170° traces the lower part of the
                            // ellipse, a smile. The UnHappyFace arc sweeps negatively from -10°,
                            // which traces the upper part of an ellipse placed lower, a frown.
                            // Other styles reuse the smile.
                            g.DrawArc(innerCircle, pt.X + DPIHelper.DpiX(2), pt.Y + DPIHelper.DpiX(3), DPIHelper.DpiX(10), DPIHelper.DpiX(9), 10, 170);
                        }
                        else if (markStyle == MarkStyle.UnHappyFace)
                        {
                            g.DrawArc(innerCircle, pt.X + DPIHelper.DpiX(3), pt.Y + DPIHelper.DpiX(7), DPIHelper.DpiX(8), DPIHelper.DpiX(9), -10, -170);
                        }
                        else
                        {
                            g.DrawArc(innerCircle, pt.X + DPIHelper.DpiX(2), pt.Y + DPIHelper.DpiX(3), DPIHelper.DpiX(10), DPIHelper.DpiX(9), 10, 170);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A null or empty format falls back to DateTime.ToString(), the current culture's general
        /// format. Otherwise the format goes to DateTime.ToString(format), which throws
        /// FormatException for an invalid pattern.
        /// </summary>
        public static string GetCalenderFormatTimeKey(DateTime value, string format)
        {
            string timeKey = "";
            if (string.IsNullOrEmpty(format))
            {
                timeKey = value.ToString();
            }
            else
            {
                timeKey = value.ToString(format);
            }
            return timeKey;
        }

        /// <summary>
        /// Returns the smallest value, skipping NaN. An empty list returns 0, and a list that is
        /// all NaN also returns 0 because result stays at double.MaxValue. Example: [3, NaN, 1]
        /// gives 1. A true minimum of 0 looks the same as these fallbacks.
        /// </summary>
        public static double GetLowValue(List<double> valueList)
        {
            if (valueList.Count == 0)
            {
                return 0;
            }
            double result = System.Double.MaxValue;
            for (int i = 0; i < valueList.Count; i++)
            {
                if (!double.IsNaN(valueList[i]))
                {
                    if (result > valueList[i])
                    {
                        result = valueList[i];
                    }
                }
            }
            // A result of negative infinity is also turned into 0, so only finite minimums come
            // back.
            if (double.IsInfinity(result) || result == double.MaxValue)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetLowValue. It returns the largest non-NaN value, and 0 for an empty or
        /// all-NaN list or an infinite result.
        /// </summary>
        public static double GetHighValue(List<double> valueList)
        {
            if (valueList.Count == 0)
            {
                return 0;
            }
            double result = System.Double.MinValue;
            for (int i = 0; i < valueList.Count; i++)
            {
                if (!double.IsNaN(valueList[i]))
                {
                    if (result < valueList[i])
                    {
                        result = valueList[i];
                    }
                }
            }
            if (double.IsInfinity(result) || result == double.MinValue)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Each entry is [zorder, value]. Returns the zorder of the smallest value, or -1 for an
        /// empty list. The comparison is strict, so the first of equal values wins. Values go
        /// through ConvertToDouble, so null or unparsable values count as 0. Example:
        /// [[2,5],[7,3],[9,3]] gives 7.
        /// </summary>
        public static int GetLoweRecord(List<object[]> dicValues)
        {
            double low = 0;
            int result = -1;
            for (int i = 0; i < dicValues.Count; i++)
            {
                int zorder = Convert.ToInt32(dicValues[i][0]);
                double value = ConvertToDouble(dicValues[i][1]);
                if (i == 0)
                {
                    result = zorder;
                    low = value;
                }
                else
                {
                    if (low > value)
                    {
                        result = zorder;
                        low = value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetLoweRecord. It returns the zorder of the largest value, keeps the first on
        /// ties, and returns -1 when the list is empty.
        /// </summary>
        public static int GetHighRecord(List<object[]> dicValues)
        {
            double high = 0;
            int result = -1;
            for (int i = 0; i < dicValues.Count; i++)
            {
                int zorder = Convert.ToInt32(dicValues[i][0]);
                double value = ConvertToDouble(dicValues[i][1]);
                if (i == 0)
                {
                    result = zorder;
                    high = value;
                }
                else
                {
                    if (high < value)
                    {
                        high = value;
                        result = zorder;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With round false, the value is first cut to digit decimals by scaling, casting to Int64
        /// (toward zero) and scaling back: 3.14159 with 2 digits becomes 314.159, then 314, then
        /// 3.14, and -1.239 becomes -1.23. With round true, the format pattern itself rounds: 2.718
        /// with 2 digits gives "2.72".
        /// </summary>
        public static string GetValueByDigit(double value, int digit, bool round)
        {
            if (!round)
            {
                double d = Math.Pow(10, digit);
                value = ((Int64)(value * d)) / d;
            }
            StringBuilder sb = new StringBuilder();
            // Builds the custom pattern "0" followed by digit zeros after a point. A digit of 3
            // gives "0.000", and a digit of 0 or less gives "0", which shows an integer.
            sb.Append("0");
            if (digit > 0)
            {
                sb.Append(".");
                for (int i = 0; i < digit; i++)
                {
                    sb.Append("0");
                }
            }
            return value.ToString(sb.ToString());
        }
        /// <summary>
        /// Thresholds used by TurnOverFormatString to pick the hundred-million or ten-thousand
        /// unit.
        /// </summary>
        public static readonly double OneHundredMillion = 1e8;
        public static readonly double TenThousand = 1e4;
        /// <summary>
        /// 成交额格式化显示
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string TurnOverFormatString(double value, int digit, bool round, bool isTurnOver = false)
        {
            // For turnover values, anything strictly above 1e8 is divided by 1e8 and gets the
            // hundred-million suffix, and anything strictly above 1e4 is divided by 1e4 and gets
            // the ten-thousand suffix. Both always use two decimals, whatever digit and round say.
            // Example: 250000 gives "25.00" plus the ten-thousand suffix. Exactly 1e4, negative
            // values and non-turnover values go through GetValueByDigit.
            try
            {
                double result;
                string str;
                double tmpValue = value;
                if (isTurnOver)
                {
                    if (tmpValue > OneHundredMillion)
                    {
                        result = Convert.ToDouble(tmpValue / OneHundredMillion);
                        str = string.Format("{0:F2}亿", result);
                    }
                    else if (tmpValue > TenThousand)
                    {
                        result = Convert.ToDouble(tmpValue / TenThousand);
                        str = string.Format("{0:F2}万", result);
                    }
                    else
                    {
                        str = GetValueByDigit(tmpValue, digit, round);
                    }
                }
                else
                {
                    str = GetValueByDigit(tmpValue, digit, round);
                }
                return str;
            }
            catch
            {
                // Fallback when formatting throws: round to a whole number if round is set, then
                // show digit decimals with the "F" specifier. Example: 2.6 with digit 2 and round
                // gives "3.00".
                return (round ? Math.Round(value) : value).ToString("F" + digit);
            }


        }

        /// <summary>
        /// 线性回归方程
        /// </summary>
        /// <param name="vList"></param>
        public static double[] LinearRegressionEquation(List<double> vList)
        {
            // Least-squares fit of the values against x = 1..n. Returns [slope, intercept] so that
            // value ≈ slope * x + intercept, or null when there are fewer than two values.
            // Example: [2,4,6] gives baseX 2 and baseY 4, all3 = 2+0+2 = 4 and all4 = 1+0+1 = 2,
            // so slope 2 and intercept 0. With at least two distinct x values, all4 is never zero.
            if (vList.Count > 1)
            {
                double N1 = 0;
                double all1 = 0;

                for (int i = 0; i < vList.Count; i++)
                {
                    N1 += (i + 1);
                    all1 += vList[i];
                }

                double baseX = N1 / vList.Count;
                double baseY = all1 / vList.Count;

                double all3 = 0;
                double all4 = 0;

                for (int i = 0; i < vList.Count; i++)
                {
                    all3 = all3 + (i + 1 - baseX) * (vList[i] - baseY);
                    all4 = all4 + (i + 1 - baseX) * (i + 1 - baseX);
                }

                double atanx = all3 / all4;
                double atany = baseY - atanx * baseX;

                return new double[] { atanx, atany };
            }
            return null;
        }

        /// <summary>
        /// Builds one closed figure clockwise from the top-left corner, with a quarter arc of
        /// radius cornerRadius at each corner (180°, 270°, 0° and 90° starts) and straight edges
        /// between them. Within a figure GDI+ joins each added segment to the end of the previous
        /// one, so the pieces form one outline. The caller disposes the path.
        /// </summary>
        public static GraphicsPath GetRoundRectangle(int cornerRadius, RectangleF rect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius * 2, rect.Y);
            path.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddLine(rect.Right, rect.Y + cornerRadius * 2, rect.Right, rect.Y + rect.Height - cornerRadius * 2);
            path.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            path.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);
            path.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            path.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Index is 1-based: 1 and 2 give 1, and 7 gives 13. Any index below 1 returns 0. The
        /// method builds the whole sequence up to index and returns its last element.
        /// </summary>
        public static int GetFibonacciValue(int index)
        {
            //1,1,2,3,5,8,13
            if (index < 1)
            {
                return 0;
            }
            List<int> vList = new List<int>();
            for (int i = 0; i <= index - 1; i++)
            {
                if (i == 0 || i == 1)
                {
                    vList.Add(1);
                }
                else
                {
                    vList.Add(vList[i - 1] + vList[i - 2]);
                }
            }
            return vList[index - 1];
        }

        /// <summary>
        /// 对yaxis的数值进行格式化，目的是求出一个最佳的划分方式
        ///输入参数： XMax,XMin，N  输入值的最大最小值，N需要划分的刻度数（5-线性划分）
        ///输出参数： SMin,Step, 返回返回出调整后的最小值，和Step 步长
        ///调整算法如下：
        ///XMin,XMax先初始化N段，在每段中在调用IntXLTen 进行10的整数次幂对齐，得到最终的输出值
        ///1,若得到新的N比输入N大的话，则将除个1,10,100.....单位的份数，从step放大100倍，直到小于正100倍
        ///2,   若得到新的N与输入的N一致的话则输出
        ///   若得到新的N比输入的N小的话，则令N=(N-1)*2,跳回xm[begin] 从新开始搜索合适的步长。
        ///Step 搜索的备选步长值 step=5*10的x次幂，x为整数
        /// </summary>
        /// <param name="XMin"></param>
        /// <param name="XMax"></param>
        /// <param name="N"></param>
        /// <param name="SMin"></param>
        /// <param name="Step"></param>
        /// <returns></returns>
        public static int GridScale(double XMin, double XMax, int N, ref double SMin, ref double Step, double m_fTick)
        {
            // Candidate step multipliers for a step scaled into the 10..100 decade. The search
            // takes the first multiplier not below the scaled step, and then larger ones, until n
            // steps from SMin reach XMax. Returns 1 on success with SMin and Step set. Returns 0
            // when the range is infinite (SMin and Step untouched) or when three passes all fail.
            // Example: XMin 0, XMax 97, N 5 and tick 0 give n 4, xstep 24.25, candidate 25, SMin 0
            // and SMax 100, so the result is 1 with Step 25.
            int[] xm = { 10, 12, 15, 16, 20, 25, 30, 40, 50, 60, 75, 80, 100, 120, 150 };
            int candidateCount = xm.Length;
            if (double.IsInfinity(XMax - XMin))
            {
                return 0;
            }
            if (XMin > XMax)//遇到最大值小于最小值的情况，进行交换
            {
                double t1 = XMin;
                XMin = XMax;
                XMax = t1;
            }
            if (XMin == XMax)//当最大值和最小值相同时，分三种情况
            {
                // A zero-width range is widened: 0 becomes [0,1], and any other value v becomes
                // [v, v + |v|/10]. Example: 50 gives [50,55], and -50 gives [-50,-45], which the
                // next step then flips to [45,50].
                XMax = XMin == 0 ? 1 : XMin + Math.Abs(XMin) / 10;
            }

            int neg = 0;
            // A range that is entirely non-positive is mirrored to positive values, e.g. [-97,-3]
            // becomes [3,97]. The search then runs on positive numbers, and SMin is mirrored back
            // when the search succeeds.
            if (XMax <= 0)//当最大值小于等于0时，最大值和最小值全部取反，并标识一下
            {
                neg = 1;
                double t = XMin;
                XMin = -XMax;
                XMax = -t;
            }

            if (N < 2)//当N比2小时（N 为刻度数目），强制设置为2段
            {
                N = 2;
            }

            // n is the number of segments between N tick marks. It doubles after each failed pass,
            // so the passes try N-1, 2(N-1) and 4(N-1) segments.
            int n = N - 1;//需要查找的线段数量
            int j;
            double xstep;

            for (j = 0; j < 3; j++)//第一次搜索最接近的线段数量，第二次搜索N*2段内的，第三次搜索N*4段内的
            {
                xstep = (XMax - XMin) / n;//计算出当前需要搜索的线段数量N-1的平均值

                int x;

                // These two loops scale xstep into the 10..100 range and keep the power of ten in
                // x, so the original step equals xstep * 10^x. Example: 0.35 becomes 35 with x =
                // -2, and 2500 becomes 25 with x = 2.
                for (x = 0; xstep < 10; xstep *= 10)
                {
                    x--;//计算出当前需要搜索的线段数量N-1的平均值的单元数x,0.072>=x>-1
                }
                for (; xstep > 100; xstep /= 10)
                {
                    x++;
                }
                int i;
                // Selects the first candidate at least as large as the normalized step. If none
                // is, i ends at candidateCount.
                for (i = 0; i < candidateCount && xstep > (double)xm[i]; i++)
                {
                    ;//找到当前需要搜索的单元的初始值xm[i]
                }

                for (; ; )
                {
                    // Example: multiplier 25 with x = -2 gives a step of 0.25.
                    Step = (double)xm[i] * Math.Pow(10, x);//计算出初始段数N-1使用的步长=刻度单元初始值*10的x次方
                    if (m_fTick != 0.0)//如果单位刻度的间距值不为0
                    {
                        // Example: a step of 2.5 with a tick of 1 becomes 2.
                        Step = Math.Floor(Step / m_fTick) * m_fTick;//Step计算为最小刻度的整数倍，即当m_fTick=1时，计算出为Step=整数
                    }
                    SMin = Math.Floor(XMin / Step) * Step;//计算出的起始值相对于XMin即为使用Step可以整除的最接近XMin的起始值，比如XMin
                    //=8.5 Step=5，计算出的SMin=5.0;
                    double SMax = SMin + n * Step;//计算结束值=起初值+段数N*步长Step
                    // Success means the grid of n steps starting at SMin reaches XMax. Otherwise
                    // the next larger multiplier is tried, and once all multipliers are used up
                    // the pass ends.
                    if (XMax <= SMax)//如果XMax小于等于结束值SMax的话
                    {
                        if (neg == 1)//如果标记了取反，那么取反结果值
                        {
                            // For a mirrored range the grid [SMin, SMax] is flipped back, so the
                            // returned start is -SMax and Step stays positive.
                            SMin = -SMax;
                        }
                        // Scales Step so that N-1 segments cover the span found with n segments.
                        // Example: N 5 with success at n 8 and Step 5 returns Step 10. On the
                        // first pass n equals N-1 and Step is unchanged.
                        Step = Step * ((double)n / (double)(N - 1));//又直接根据最精确的N段在重新计算步长
                        return 1;//搜索结束返回
                    }
                    if (++i < candidateCount)//如果XMax大于SMax的话，而一次XMax<=SMax，因此这里应该是在搜索大后面的逐渐增大的步长
                    {
                        continue;
                    }
                    break;
                }
                n *= 2;//如果找不到合适的步长会到这里，加倍搜索XMax在SMax(n由N-1变为2N-1)内的计算出的SMax最接近的合适的步长
            }
            return 0;//没有找到合适的步长？返回0
        }
        /// <summary>
        /// 交换两数
        /// </summary>
        public static void Swap(ref int first, ref int second)
        {
            // Exchanges the values only when second is smaller, so afterwards first <= second.
            // Example: (5,2) becomes (2,5), while (2,5) and (3,3) stay as they are.
            int temp = 0;
            if (second < first)
            {
                temp = first;
                first = second;
                second = temp;
            }
        }
        /// <summary>
        /// Tolerance used by EqualsZero and IsValid.
        /// </summary>
        public static readonly double MIN_DOUBLE = 0.000001;   //浮点数最小精度
        public static readonly double ERROR_VALUE = 999999999999;//传到LPL层标记错误数据
        public static readonly int MoveDistance = 4;//放大缩小位移点数

        /// <summary>
        /// The tolerance is 10^-|d|, so d = 2 and d = -2 both mean 0.01, and the default gives
        /// 1e-6. The test is inclusive (&lt;=). Example: 1.0 and 1.0000005 are equal under the
        /// default.
        /// </summary>
        public static bool Equals(double value1, double value2, int d = -6)
        {
            bool isEquals = false;
            int tempD = d > 0 ? (-d) : d;
            double v = Math.Pow(10, tempD);
            if (Math.Abs(value1 - value2) <= v)
            {
                isEquals = true;
            }
            return isEquals;
        }

        /// <summary>
        /// True only when value1 is larger by more than the fixed 1e-6 tolerance. Example:
        /// 1.0000005 is not Greater than 1.
        /// </summary>
        public static bool Greater(double value1, double value2)
        {
            if (!Equals(value1, value2) && value1 > value2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The greater-than part always uses 1e-6, while the equality part uses d. A larger
        /// tolerance therefore widens only the "equal" band.
        /// </summary>
        public static bool GreaterOrEquals(double value1, double value2, int d = -6)
        {
            return Greater(value1, value2) || Equals(value1, value2, d);
        }

        /// <summary>
        /// Mirror of GreaterOrEquals: strictly less beyond 1e-6, or equal within 10^-|d|.
        /// </summary>
        public static bool LessOrEquals(double value1, double value2, int d = -6)
        {
            return Less(value1, value2) || Equals(value1, value2, d);
        }

        public static bool Less(double value1, double value2)
        {
            if (!Equals(value1, value2) && value1 < value2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a strict &lt; against MIN_DOUBLE, whereas Equals uses &lt;=, so a difference right
        /// at the tolerance can count as equal in Equals but as non-zero here.
        /// </summary>
        public static bool EqualsZero(double dNum)
        {
            if (Math.Abs(dNum) < MIN_DOUBLE)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断某个值是否有效
        /// </summary>
        public static bool IsValid(double dValue)
        {
            // Rejects NaN, infinities and values within MIN_DOUBLE of double.MaxValue or
            // double.MinValue. Doubles that large are spaced far more than 1e-6 apart, so those
            // two checks match only the exact extremes, the start values used by GetLowValue and
            // GetHighValue.
            if (double.IsNaN(dValue) || double.IsInfinity(dValue) || (Math.Abs(dValue - double.MaxValue) < CommonUtils.MIN_DOUBLE) || (Math.Abs(dValue - double.MinValue) < CommonUtils.MIN_DOUBLE))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除一个图层
        /// </summary>
        /// <param name="divID"></param>
        public static void DeleteDiv(TradeChart tradeChart, int divID)
        {
            // An unknown id does nothing. Otherwise the pane is removed and the remaining
            // VerticalPercent values are rescaled in proportion so they add up to 100. All but the
            // last are rounded, and the last takes what is left. Example: 40, 20, 10 (sum 70)
            // become 57.14 → 57, 28.57 → 29 and 100 - 86 = 14. The three loops walk
            // DicChartDiv.Values without changing the dictionary, so the order is the same in
            // each.
            if (!tradeChart.DicChartDiv.ContainsKey(divID))
            {
                return;
            }
            int beforePercent = tradeChart.DicChartDiv[divID].VerticalPercent;
            int range = 0;
            double heightPercent = (double)beforePercent / 100;
            int chartRange = tradeChart.Height;
            // The removal happens before the sum so that only the remaining panes are counted.
            tradeChart.RemoveChartDiv(divID);

            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                range += div.VerticalPercent;
            }
            List<double> tempPercent = new List<double>();
            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                tempPercent.Add((double)div.VerticalPercent / range * 100);
            }

            range = 0;
            List<int> rangePercent = new List<int>();
            for (int i = 0; i < tempPercent.Count; i++)
            {
                if (i < tempPercent.Count - 1)
                {
                    int per = (int)Math.Round(tempPercent[i]);
                    range += per;
                    rangePercent.Add(per);
                }
                else
                {
                    // The last pane absorbs the rounding error so the total is exactly 100.
                    int cPer = 100 - range;
                    rangePercent.Add(cPer);
                }
            }
            int index = 0;
            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                div.VerticalPercent = rangePercent[index];
                index++;
            }
        }
        /**
         * 指标图层拖拽功能   
         */
        public static int AddAdjustDivHeight(TradeChart tradeChart, int percent)
        {
            // Shrinks every pane's percent by the factor (1 - percent/100), truncating each, and
            // returns 100 minus the new total as the share for an added pane. The chart height
            // cancels out. Example: panes 60 and 40 with percent 20 become 48 and 32 and the
            // method returns 20. Panes 55 and 45 with percent 25 become 41 and 33, so truncation
            // makes the return 26.
            int result = 0;
            double disDivHeight = (double)percent / 100 * tradeChart.Height;
            double totalHeight = tradeChart.Height - disDivHeight;
            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                div.VerticalPercent = (int)(div.VerticalPercent * (totalHeight / tradeChart.Height));
                result += div.VerticalPercent;
            }
            return 100 - result;
        }

        /// <summary>
        /// Chooses a percent for each pane and assigns them in sorted order. If ChartDivHeightSet
        /// has one entry per sorted pane, it is normalised to 100. Otherwise either a fixed table
        /// or an equal split is used. The method also sets X scale visibility and finally refreshes
        /// the chart.
        /// </summary>
        internal static void AdjustAllDivHeight(TradeChart tradeChart)
        {
            int result = 0;
            int avgPercent = 0;
            // The entry at index count-1 is the first pane's share when there are count panes, and
            // the remainder is split evenly among the others. Example: 3 panes give 60, 20, 20.
            int[] fetchPercent = { 100, 70, 60, 52, 40, 35, 28, 23 };
            List<int> perList = new List<int>();
            bool needCalcFetchPercent = true;
            int drawDivNumber = tradeChart.GetSortedChartDivList().Count;

            if (drawDivNumber <= 0)
            {
                return;
            }

            if (tradeChart.ChartDivHeightSet != null && tradeChart.ChartDivHeightSet.Count == drawDivNumber)
            {
                // Scales the non-negative sum to 100 and truncates every entry but the last, which
                // gets 100 minus the rest. The result is written back into ChartDivHeightSet.
                // Example: [2,1,1] has sum 4 and k 25, giving 50, 25, 25.
                int sum = tradeChart.ChartDivHeightSet.Sum(it => Math.Max(it, 0));
                int sumPre = 0;
                float k = (float)(100f / sum);
                for (int i = 0; i < drawDivNumber; i++)
                {
                    if (i == drawDivNumber - 1)
                    {
                        tradeChart.ChartDivHeightSet[i] = 100 - sumPre;
                        break;
                    }
                    tradeChart.ChartDivHeightSet[i] = (int)(tradeChart.ChartDivHeightSet[i] * k);
                    sumPre += tradeChart.ChartDivHeightSet[i];
                }
                perList.AddRange(tradeChart.ChartDivHeightSet);
            }
            else
            {
                // With at most one main pane the fixed table is used. With several main panes, or
                // more panes than the table has entries, the percent is split evenly.
                if (tradeChart.DicChartDiv.Values.ToList().Where(div => div.IsMain).Count() <= 1)
                {
                    needCalcFetchPercent = false;
                }
                if (drawDivNumber > fetchPercent.Length)
                {
                    needCalcFetchPercent = true;
                }

                if (needCalcFetchPercent)
                {
                    // Equal split with integer division; the first pane takes the remainder.
                    // Example: 3 panes give 34, 33, 33.
                    avgPercent = 100 / drawDivNumber;
                    for (int i = 0; i < drawDivNumber; i++)
                    {
                        perList.Add(avgPercent);
                    }
                    perList[0] = 100 - avgPercent * (drawDivNumber - 1);
                }
                else
                {
                    // For a single pane the divisor is forced to 1, and only the table value 100
                    // is added.
                    avgPercent = (100 - fetchPercent[drawDivNumber - 1]) / (drawDivNumber == 1 ? 1 : drawDivNumber - 1);

                    for (int i = 0; i < drawDivNumber; i++)
                    {
                        if (i == 0)
                        {
                            perList.Add(fetchPercent[drawDivNumber - 1]);
                        }
                        else
                        {
                            perList.Add(avgPercent);
                        }
                    }
                }
            }

            List<ChartDiv> sortedChartDivList = tradeChart.GetSortedChartDivList();
            // The first sorted pane flagged IsMaximize, or null when none is.
            ChartDiv maximizeDiv = sortedChartDivList.Find(it => { return it.IsMaximize; });
            List<ChartDiv> visibleDivs = tradeChart.DicChartDiv.Values.Where(it => it.IsVisible).ToList();
            foreach (ChartDiv div in sortedChartDivList)
            {
                List<BaseShape> shapes = tradeChart.ShapeManager.GetShapes(div.DivID);
                // A pane whose only shape is a table is skipped. It takes no entry from perList
                // and its X scale is left unchanged, so the next pane takes the next entry.
                if (shapes.Count == 1 && shapes.FirstOrDefault().ShapeType == ShapeType.Table)
                {
                }
                else
                {
                    if (maximizeDiv == null)
                    {
                        // With no maximised pane, the X scale is shown only on the pane whose
                        // position among the processed panes equals the count of visible panes
                        // minus one. With a maximised pane, only that pane shows it.
                        div.XScale.Visible = result == visibleDivs.Count - 1;
                    }
                    else
                    {
                        div.XScale.Visible = div.IsMaximize;
                    }

                    div.VerticalPercent = perList[result++];
                }

            }
            // Redraws once after all percents and scale flags have been set.
            tradeChart.RefreshGraph(null, false, false);
        }

        /// <summary>
        /// object转double
        /// </summary>
        public static double ConvertToDouble(object value)
        {
            double result = 0;
            if (value == null || (value is string && string.IsNullOrEmpty(value.ToString())))
            {
                return 0;
            }
            try
            {
                result = Convert.ToDouble(value);
                if (double.IsNaN(result) || double.IsInfinity(result))
                {
                    result = 0;
                }
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// 是否为Null值
        /// </summary>
        public static bool IsNull(object value)
        {
            // True for null, the empty string, and a boxed double that is NaN or infinite. The "is
            // double" test matches only boxed doubles, so a boxed float NaN returns false.
            if ((value == null) || (value is string && value.ToString() == string.Empty))
            {
                return true;
            }
            else if ((value is double) && (double.IsNaN((double)value) || double.IsInfinity((double)value)))
            {
                return true;
            }
            return false;
        }

        public static System.Drawing.Color RevertColor(System.Drawing.Color color)
        {
            // Inverts each RGB channel and keeps alpha. Example: (10,200,30) becomes (245,55,225),
            // and white becomes black.
            return Color.FromArgb(color.A, (255 - color.R), (255 - color.G), (255 - color.B));
        }

        /// <summary>
        /// In draw-over mode the value is read from the row's LocatorField through ConvertToDouble,
        /// and a missing field gives 0. Otherwise the fixed Locator is used. A non-finite Locator
        /// is replaced by the pane's maximum for zorder minus the value span of 15 pixels, placing
        /// the mark just below the top. When the pane has no maximum for that zorder, the
        /// non-finite Locator is returned unchanged.
        /// </summary>
        public static double GetLocatorValue(ITBRow row, ChartDiv div, ExtensionMarkData markData, int zorder)
        {
            double locatorValue = 0;
            if (markData.IsDrawOver)
            {
                if (row.ContainsKey(markData.LocatorField))
                {
                    locatorValue = ConvertToDouble(row[markData.LocatorField]);
                }
            }
            else
            {
                locatorValue = markData.Locator;
                if (double.IsNaN(markData.Locator) || double.IsInfinity(markData.Locator))
                {
                    if (div.MaxValue.ContainsKey(zorder))
                    {
                        double pixel = GetPriceByPixel(15, div, zorder);
                        locatorValue = div.GetMaxValue(zorder) - pixel;
                    }
                }
            }
            return locatorValue;
        }

        /// <summary>
        /// The base height is the display rectangle's height minus the X scale, the title and a
        /// margin of 4 * 1. A null ocInfo returns that height. Otherwise top and bottom are worked
        /// out separately and the method returns bottomY - topY.
        /// </summary>
        public static float GetWorkSpaceY(ChartDiv div, OverriedCoordinateInfo ocInfo = null)
        {
            float workSpeceY = 0;
            float clientRectHeight = 0;
            int margin = 1;
            clientRectHeight = div.DisplayRectangle.Height - div.XScale.Height - div.TitleHeight - 4 * margin;
            workSpeceY = clientRectHeight;
            if (ocInfo == null)
            {
                return workSpeceY;
            }

            // Only a MaxRatio above 1 and a MinRatio below 0 are used, so the ratio range always
            // includes [0,1]. A ratio r maps to (maxRatio - r) / (maxRatio - minRatio) * height.
            // Example: ratios 1 and 0 with a height of 200 put margin 0.9 at 20 and margin 0.1 at
            // 180, giving 160.
            float maxRatio = (float)(div.MaxRatio != null && div.MaxRatio.Value > 1 ? div.MaxRatio : 1);
            float minRatio = (float)(div.MinRatio != null && div.MinRatio.Value < 0 ? div.MinRatio : 0);

            float topY = 0;
            float bottomY = workSpeceY;
            if (ocInfo.TopOcType == OverriedCoordinateType.Percent)
            {
                if (ocInfo.MaringinTop != null)
                {
                    topY = (maxRatio - ocInfo.MaringinTop.Value) / (maxRatio - minRatio) * clientRectHeight;
                }
            }
            else
            {
                // In the non-percent case Min gives the top offset and Max the bottom offset, both
                // used directly as pixels. A null value keeps the default of 0 or the full height.
                if (ocInfo.Min != null)
                {
                    topY = ocInfo.Min.Value;
                }
            }

            if (ocInfo.BottomOcType == OverriedCoordinateType.Percent)
            {
                if (ocInfo.MaringinBottom != null)
                {
                    bottomY = (maxRatio - ocInfo.MaringinBottom.Value) / (maxRatio - minRatio) * clientRectHeight;
                }
            }
            else
            {
                if (ocInfo.Max != null)
                {
                    bottomY = ocInfo.Max.Value;
                }
            }
            workSpeceY = bottomY - topY;
            return workSpeceY;
        }

        /// <summary>
        /// Converts a pixel distance into a value distance using the pane's plot height, with no
        /// overriding coordinates: span * pixel / height. Example: max 110, min 100 and height 200
        /// turn 15 pixels into 0.75. A zero span, or a non-finite one that ConvertToDouble maps to
        /// 0, is treated as 1. A non-positive height returns 0.
        /// </summary>
        public static double GetPriceByPixel(float pixel, ChartDiv chartDiv, int zOrder)
        {
            double dMaxValue = chartDiv.GetMaxValue(zOrder);
            double dMinValue = chartDiv.GetMinValue(zOrder);
            float tempWorkSpaceY = CommonUtils.GetWorkSpaceY(chartDiv, null);
            if (tempWorkSpaceY > 0)
            {
                double tempDValue = CommonUtils.ConvertToDouble(dMaxValue - dMinValue);
                tempDValue = (tempDValue == 0) ? 1 : tempDValue;
                return tempDValue * pixel / tempWorkSpaceY;
            }
            return 0;
        }


        /// <summary>
        /// Takes the title fill colour, or GdiHelper.ForeColor when no fill is set, inverts it with
        /// RevertColor and replaces its alpha. Color.FromArgb throws ArgumentException when alpha
        /// is outside 0..255.
        /// </summary>
        public static Color GetBackOrRevertColor(TradeChart renderContext, int alpha = 255)
        {
            TitleStruct tc = renderContext.LineTextStyles[ELineTextField.Title];
            Color titleColor = GdiHelper.ForeColor;
            if (tc.FillColor != null)
            {
                titleColor = tc.FillColor.Value;
            }
            titleColor = RevertColor(titleColor);
            titleColor = Color.FromArgb(alpha, titleColor);
            return titleColor;
        }
    }
}
