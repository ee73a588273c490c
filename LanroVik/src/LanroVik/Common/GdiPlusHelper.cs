using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Drawing.Imaging;

namespace LanroVik.Common
{
    /// <summary>
    /// Draws text through the GDI+ driver-string calls, where the caller gives one position per
    /// character. Also offers caption helpers built on Graphics.DrawString.
    /// </summary>
    public static class GdiPlusHelper
    {
        /// <summary>
        /// Flag values for pFlags in the GDI+ driver-string calls. The code below passes 1
        /// (CmapLookup) literally, so pText is read as characters, not glyph indices.
        /// </summary>
        private enum DriverStringOptions
        {
            /// <summary>
            /// Perform a cmap lookup on the array of glyph indices that is passed to
            /// the DrawDriverString method.
            /// </summary>
            CmapLookup = 1,
            /// <summary>
            /// The vertical flag specifies that the text is to be drawn vertically.
            /// </summary>
            Vertical = 2,
            /// <summary>
            /// Calculate that the method returns for each glyph the sum of the default
            /// advance width of the glyph and any extra space that is added because of
            /// other string-formatting options, such as the TextRenderingHint._ClearTypeGridFit.
            /// </summary>
            Advance = 4,
            /// <summary>
            /// If this flag is not set, the renderer will quantize the glyph positions so they'll fall
            /// snap to pixel boundaries.  If the flag is set, the renderer will renderer will position
            /// and the glyphs without quantization.
            /// </summary>
            LimitSubpixel = 8
        }
        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        internal static extern int GdipMeasureDriverString(IntPtr g, string pText, int pLength, IntPtr pFont, PointF[] pPositions, int pFlags, IntPtr pMatrix, ref RectangleF pBounds);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        internal static extern int GdipDrawDriverString(IntPtr g, string pText, int pLength, IntPtr pFont, IntPtr pBrush, PointF[] pPositions, int pFlags, IntPtr pMatrix);
        /// <summary>
        /// Draws with no transform matrix.
        /// </summary>
        public static void DrawDriverString(Graphics g, string pText, Font pFont, Brush pBrush, PointF[] pPositions)
        {
            try
            {
                DrawDriverString(g, pText, pFont, pBrush, pPositions, null);
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 文本按照矩形区域指定宽度，超过指定宽度的换行显示，支持中英文换行，输入的pText 配合PointF数组，可实现GridView表格内文本的换行显示
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pText"></param>
        /// <param name="pFont"></param>
        /// <param name="pBrush"></param>
        /// <param name="pRect">文本呈现的矩形区域</param>
        public static void DrawDriverString(Graphics g, string pText, Font pFont, Brush pBrush, Rectangle pRect, int pHeight)
        {
            try
            {
                // One position per character, so the array lines up index for index with pText. A
                // character taken as a line break keeps the default (0,0) entry.
                PointF[] aPosition = new PointF[pText.Length];
                var aFontSize = g.MeasureString(pText, pFont).ToSize();
                // Rows start at 1 and y is Top + row * pHeight, so the first row sits one pHeight
                // below the top. For example, Top 10 and pHeight 20 give y 30 for row 1.
                int currRow = 1;
                int x = 0;
                //启动显示需要的PointF数组
                for (int i = 0; i < pText.Length; i++)
                {
                    //获取文本中一个字符
                    string tempStr = pText.Substring(i, 1);
                    //获取该字符的宽度与高度
                    aFontSize = g.MeasureString(tempStr, pFont).ToSize();
                    // Each character is checked on its own, so a "\r\n" pair counts as two breaks
                    // and moves down two rows.
                    bool isNewLine = (tempStr == "\r" || tempStr == "\n");
                    //如果字符宽度和开始位置相加大于可用宽度，进行换行
                    if (x + aFontSize.Width > pRect.Width || isNewLine)
                    {
                        // Wraps when the next character would pass pRect.Width. For example, with
                        // width 100, x 90 and a character 12 wide, the character goes to x 0 on
                        // the next row.
                        x = 0;
                        currRow = currRow + 1;
                        if (isNewLine)
                            continue;
                    }
                    //重新设置起点坐标，即得PointF数组
                    aPosition[i] = new PointF(pRect.Left + x, pRect.Top + (currRow * pHeight));
                    x = x + aFontSize.Width;
                }
                DrawDriverString(g, pText, pFont, pBrush, aPosition);
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// pPositions must hold at least one entry per character of pText, because the full length
        /// is passed to GDI+.
        /// </summary>
        public static void DrawDriverString(Graphics g, string pText, Font pFont, Brush pBrush, PointF[] pPositions, Matrix pMatrix)
        {
            try
            {
                if (g == null)
                {
                    throw new ArgumentNullException("graphics");
                }
                if (pText == null)
                {
                    throw new ArgumentNullException("text");
                }
                if (pFont == null)
                {
                    throw new ArgumentNullException("font");
                }
                if (pBrush == null)
                {
                    throw new ArgumentNullException("brush");
                }
                if (pPositions == null)
                {
                    throw new ArgumentNullException("positions");
                }
                // Reads the private native handles of Graphics, Font, Brush and Matrix by
                // reflection, so this relies on those System.Drawing field names. If a field is
                // missing, GetField returns null and the call ends in a NullReferenceException.
                FieldInfo aFieldInfo = typeof(Graphics).GetField("nativeGraphics", BindingFlags.Instance | BindingFlags.NonPublic);
                IntPtr aFontNative = (IntPtr)typeof(Font).GetField("nativeFont", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pFont);
                IntPtr aFontBrushNative = (IntPtr)typeof(Brush).GetField("nativeBrush", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pBrush);
                IntPtr aNativeGraphics = (IntPtr)aFieldInfo.GetValue(g);
                IntPtr aNativeMatrix = IntPtr.Zero;
                if (pMatrix != null)
                {
                    aNativeMatrix = (IntPtr)typeof(Matrix).GetField("nativeMatrix", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pMatrix);
                }
                // Flag 1 is CmapLookup. A zero matrix pointer means no transform.
                GdipDrawDriverString(aNativeGraphics, pText, pText.Length, aFontNative, aFontBrushNative, pPositions, 1, aNativeMatrix);
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 文本按照矩形区域指定宽度，超过指定宽度的换行显示，输入Text中包含 \r\n符号时自动换行显示
        /// </summary>
        /// <param name="g"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="brush"></param>
        /// <param name="rect">文本呈现的矩形区域</param>
        public static void DrawString(Graphics g, string text, Font font, Brush brush, Rectangle rect, StringFormat stringFormat, int rowHeight, Font evenRowFont = null)
        {
            //先用\r\n进行分割             
            string[] stringSeperators = text.Split(new string[] {
 "\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            //循环，将文本一行一行绘制出来            
            var i = 0;
            // Each "\r\n"-separated line gets its own box rowHeight tall. RemoveEmptyEntries drops
            // blank lines, so they take no row.
            var x = rect.X;
            var y = rect.Y;
            foreach (string line in stringSeperators)
            {
                // Row tops step down from rect.Y by the index. For example, rowHeight 18 puts the
                // third line (i = 2) 36 below rect.Y.
                y = rect.Y + i * rowHeight;
                Rectangle newRect = new Rectangle(x, y, rect.Width, rowHeight);
                // With evenRowFont set, odd indices (the second, fourth and later lines) use it,
                // and even indices use font.
                var lineFont = null == evenRowFont ? font : i % 2 != 0 ? evenRowFont : font;
                g.DrawString(line, lineFont, brush, newRect, stringFormat);
                i++;
            }
        }

        /// <summary>
        /// Splits a caption such as "Name(remark)" at the brackets. The first part is drawn in font
        /// and the second in descFont right after it. Text with no bracketed part is drawn whole in
        /// font.
        /// </summary>
        public static void DrawString(Graphics g, string text, Font font, Brush brush, Rectangle rect, Font descFont, Brush descBrush)
        {
            string[] stringSeperators = text.Split(new string[] {
 "(", ")"}, StringSplitOptions.RemoveEmptyEntries);
            if (stringSeperators.Length > 1)
            {
                g.DrawString(stringSeperators[0], font, brush, rect);
                var nameSize = g.MeasureString(stringSeperators[0], font).ToSize();

                var remarkSize = g.MeasureString(stringSeperators[1], descFont).ToSize();
                // Moving down by the height difference lines up the bottoms of the two parts. For
                // example, heights 20 and 14 put the remark 6 pixels lower.
                g.DrawString(stringSeperators[1], descFont, descBrush, rect.X + nameSize.Width, rect.Y + (nameSize.Height - remarkSize.Height));
            }
            else
                g.DrawString(text, font, brush, rect);
        }
    }
}
