/*
 * Paints a uniform solid grey border on WinForms Splitter controls from their Paint handlers. The
 * vertical and horizontal helpers choose one-pixel edges on the two long sides (left and right, or
 * top and bottom) and pass them to SplitterPaint, which draws each edge at the width given by the
 * matching Padding side.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Extension
{
    public static class SplitterExtension
    {
        //边框颜色
        static Color borderColor = Color.FromArgb(166, 166, 166);

        public static void SplitterVerticalPaint(this Splitter splitter, PaintEventArgs e)
        {
            if (splitter ==null)
            {
                return;
            }
            splitter.SplitterPaint(e,new Padding(1,0,1,0));
        }

        public static void SplitterHorizontalPaint(this Splitter splitter, PaintEventArgs e)
        {
            if (splitter == null)
            {
                return;
            }
            splitter.SplitterPaint(e, new Padding(0, 1, 0, 1));
        }

        /// <summary>
        /// 重绘分割条 为了统一效果
        /// </summary>
        /// <param name="splitter"></param>
        /// <param name="e"></param>
        /// <param name="border">需要重绘显示的边框</param>
        public static void SplitterPaint(this Splitter splitter, PaintEventArgs e, Padding border)
        {
            // Padding.Empty has all four widths at zero, so there would be nothing to draw.
            if (splitter == null || border == Padding.Empty)
            {
                return; 
            }
            
            //统一splitter外边框样式
            ControlPaint.DrawBorder(e.Graphics, splitter.ClientRectangle, borderColor, border.Left, ButtonBorderStyle.Solid, // left
                                                    borderColor, border.Top, ButtonBorderStyle.Solid, // top
                                                    borderColor, border.Right, ButtonBorderStyle.Solid, // right
                                                    borderColor, border.Bottom, ButtonBorderStyle.Solid);// bottom
        }
    }
}
