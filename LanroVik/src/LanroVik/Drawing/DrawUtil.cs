using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LanroVik.Drawing
{
    /// <summary>
    /// Drawing helpers for the custom caption buttons.
    /// </summary>
    public static class DrawUtil
    {
        private const int SRCCOPY = 0x00CC0020;

        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

        /// <summary>
        /// Copies the pixels of g at srcLocation into dest at destLocation. Where the system has no
        /// GDI (not Windows) the bitmap is left as it is.
        /// </summary>
        public static void CopyFromGraphics(Graphics g, Bitmap dest, Point srcLocation, Point destLocation, Size size)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            using (Graphics destGraphics = Graphics.FromImage(dest))
            {
                IntPtr srcDc = g.GetHdc();
                IntPtr destDc = destGraphics.GetHdc();
                try
                {
                    BitBlt(destDc, destLocation.X, destLocation.Y, size.Width, size.Height, srcDc, srcLocation.X, srcLocation.Y, SRCCOPY);
                }
                finally
                {
                    destGraphics.ReleaseHdc(destDc);
                    g.ReleaseHdc(srcDc);
                }
            }
        }

        /// <summary>
        /// Draws image into rect less margin, placed as layout says (as a control's
        /// BackgroundImageLayout does).
        /// </summary>
        public static void DrawImage(Graphics g, Image image, Rectangle rect, ImageLayout layout, Padding margin)
        {
            if (image == null)
            {
                return;
            }
            rect = new Rectangle(rect.X + margin.Left, rect.Y + margin.Top, rect.Width - margin.Horizontal, rect.Height - margin.Vertical);
            switch (layout)
            {
                case ImageLayout.None:
                    g.DrawImage(image, new Rectangle(rect.Location, image.Size));
                    break;
                case ImageLayout.Tile:
                    using (TextureBrush brush = new TextureBrush(image))
                    {
                        brush.TranslateTransform(rect.X, rect.Y);
                        g.FillRectangle(brush, rect);
                    }
                    break;
                case ImageLayout.Stretch:
                    g.DrawImage(image, rect);
                    break;
                case ImageLayout.Zoom:
                    float scale = Math.Min((float)rect.Width / image.Width, (float)rect.Height / image.Height);
                    Size zoomed = new Size((int)(image.Width * scale), (int)(image.Height * scale));
                    g.DrawImage(image, new Rectangle(rect.X + (rect.Width - zoomed.Width) / 2, rect.Y + (rect.Height - zoomed.Height) / 2, zoomed.Width, zoomed.Height));
                    break;
                default:
                    g.DrawImage(image, new Rectangle(rect.X + (rect.Width - image.Width) / 2, rect.Y + (rect.Height - image.Height) / 2, image.Width, image.Height));
                    break;
            }
        }
    }
}
