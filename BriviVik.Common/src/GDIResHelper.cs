/*
 * Keeps one shared set of GDI+ fonts, brushes and string formats, reached through a single static
 * instance, plus a text-drawing helper that shrinks text to fit its rectangle. Every font uses the
 * application font family in point units, so all of them depend on NormalCommon.AppFontFamily
 * being usable when the instance is first created. The objects are handed out to every caller
 * through Instance rather than created per call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CyvaNix.Common;

namespace BriviVik.Common
{
    public class GDIResHelper
    {
        public static GDIResHelper Instance { get { return m_Instance; } }

        private Font font8 = new Font(NormalCommon.AppFontFamily, 8.25f, FontStyle.Regular, GraphicsUnit.Point);
        private Font font9 = new Font(NormalCommon.AppFontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point);
        private Font font9B = new Font(NormalCommon.AppFontFamily, 9f, FontStyle.Bold, GraphicsUnit.Point);
        private Font font10 = new Font(NormalCommon.AppFontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point);
        private Font font10B = new Font(NormalCommon.AppFontFamily, 10.5f, FontStyle.Bold, GraphicsUnit.Point);
        private Font font12 = new Font(NormalCommon.AppFontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point);
        private Font font12B = new Font(NormalCommon.AppFontFamily, 12f, FontStyle.Bold, GraphicsUnit.Point);
        private Font font14 = new Font(NormalCommon.AppFontFamily, 14.25f, FontStyle.Regular, GraphicsUnit.Point);
        private Font font14B = new Font(NormalCommon.AppFontFamily, 14.25f, FontStyle.Bold, GraphicsUnit.Point);

        private SolidBrush blackBrush = new SolidBrush(Color.Black);
        private SolidBrush redBrush = new SolidBrush(Color.Red);
        private SolidBrush greenBrush = new SolidBrush(Color.Green);

        private StringFormat sfCenter = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        private StringFormat sfLineCenter = new StringFormat() { LineAlignment = StringAlignment.Center };
        private StringFormat sfRight = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
        private StringFormat sfLeft = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };

        public StringFormat CenterFormat { get { return sfCenter; } }
        public StringFormat LineCenterFormat { get { return sfLineCenter; } }
        public StringFormat RightFormat { get { return sfRight; } }
        public StringFormat LeftFormat { get { return sfLeft; } }
        public SolidBrush BlackBrush { get { return blackBrush; } }
        public SolidBrush GreenBrush { get { return greenBrush; } }
        public SolidBrush RedBrush { get { return redBrush; } }
        public Font Font8 { get { return font8; } }
        public Font Font9 { get { return font9; } }
        public Font Font9B { get { return font9B; } }
        public Font Font10 { get { return font10; } }
        public Font Font10B { get { return font10B; } }
        public Font Font12 { get { return font12; } }
        public Font Font12B { get { return font12B; } }
        public Font Font14 { get { return font14; } }
        public Font Font14B { get { return font14B; } }


        /// <summary>
        /// Created during type initialization, so every font, brush and format above is built the
        /// first time any static member is touched.
        /// </summary>
        private static GDIResHelper m_Instance = new GDIResHelper();

        /// <summary>
        /// Text no wider than the rectangle is drawn as given; otherwise the font is reduced in 0.5
        /// steps until the text fits with a 2-unit margin or the size is no longer above 5.
        /// </summary>
        public void DrawString(Graphics g, string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            var sz = g.MeasureString(s, font);
            if (sz.Width > layoutRectangle.Width)
            {
                // Grows by the same 0.5 per step as the size shrinks and later pushes the text
                // down.
                float lineHeight = 0;
                var size = font.Size;
                // The check follows each reduction, so at least one step is always taken; e.g. a
                // 9-point font whose text first fits at 7.5 stops after three steps with
                // lineHeight 1.5.
                do
                {
                    size -= 0.5f;
                    lineHeight += 0.5f;
                    // Each trial font is disposed right after measuring; only the final size is
                    // rebuilt for drawing.
                    using (var drawFont = new Font(font.FontFamily, size, font.Style, font.Unit))
                    {
                        sz = g.MeasureString(s, drawFont);

                    }
                } while (sz.Width > (layoutRectangle.Width - 2) && (size > 5)); 
                using (var drawFont = new Font(font.FontFamily, size, font.Style, font.Unit))
                {
                    // The cast truncates, so 1.5 moves Y by 1; layoutRectangle is a struct copy,
                    // so the caller's rectangle is unchanged.
                    layoutRectangle.Y+=(Int32)lineHeight;
                    g.DrawString(s, drawFont, brush, layoutRectangle, format);
                }
            }
            else
                g.DrawString(s, font, brush, layoutRectangle, format);

        }
    }
}
