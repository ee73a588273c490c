/*
 * Renders a control's client area and background into a bitmap the caller supplies. It sends
 * WM_PRINT with the bitmap's device context.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BriviVik.Base;

namespace LanroVik.Common
{
    public static class TextBoxTransparentEx
    {
        private const int WM_PRINT = 0x0317;
        private const int PRF_CLIENT = 0x04;
        private const int PRF_ERASEBKGND = 0x08;

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="control">捕获的控件</param>
        /// <param name="bitmap">保存位图bitmap，可通过控件大小创建新Bitmap对象传入</param>
        /// <returns></returns>
        public static bool CaptureWindow(this Control control, ref Bitmap bitmap)
        {
            Graphics graphics = null;
            IntPtr hdc = IntPtr.Zero;

            try
            {
                graphics = Graphics.FromImage(bitmap);
                // These flags ask the control to paint its client area and to erase its background
                // first.
                int flags = PRF_CLIENT | PRF_ERASEBKGND;
                IntPtr lParam = new IntPtr(flags);

                // The device context stays locked until ReleaseHdc. The finally block releases it
                // before disposing the Graphics.
                hdc = graphics.GetHdc();

                NativeMethods.SendMessage(control.Handle, WM_PRINT, hdc, lParam);
            }
            finally
            {
                if (hdc != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(hdc);
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
            // Returns true whenever no exception escapes, whatever the control did with the
            // message.
            return true;
        }
    }
}
