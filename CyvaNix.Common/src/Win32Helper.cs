using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CyvaNix.Common
{
    /// <summary>
    /// DPI 缩放与少量 user32 调用；非 Windows 下 user32 调用改用 WinForms 自身的等价做法
    /// </summary>
    public static class Win32Helper
    {
        public static readonly IntPtr True = new IntPtr(1);

        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        static Win32Helper()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                ScaleX = g.DpiX / 96f;
                ScaleY = g.DpiY / 96f;
            }
        }

        /// <summary>
        /// 屏幕水平缩放比例(DPI/96)
        /// </summary>
        public static float ScaleX { get; private set; }

        /// <summary>
        /// 屏幕垂直缩放比例(DPI/96)
        /// </summary>
        public static float ScaleY { get; private set; }

        #region DPI

        public static int DpiW(double w)
        {
            return (int)(w * ScaleX);
        }

        public static int DpiH(double h)
        {
            return (int)(h * ScaleY);
        }

        public static int GetDpiAwareX(int x)
        {
            return DpiW(x);
        }

        public static int GetDpiAwareY(int y)
        {
            return DpiH(y);
        }

        public static float DpiAwareX(float x)
        {
            return x * ScaleX;
        }

        public static Point DpiPt(double x, double y)
        {
            return new Point(DpiW(x), DpiH(y));
        }

        public static Size DpiSize(double w, double h)
        {
            return new Size(DpiW(w), DpiH(h));
        }

        public static Size DpiSize(Size size)
        {
            return DpiSize(size.Width, size.Height);
        }

        public static Rectangle DpiRect(double x, double y, double w, double h)
        {
            return new Rectangle(DpiW(x), DpiH(y), DpiW(w), DpiH(h));
        }

        public static RectangleF DpiRectF(float x, float y, float w, float h)
        {
            return new RectangleF(x * ScaleX, y * ScaleY, w * ScaleX, h * ScaleY);
        }

        public static RectangleF DpiRectF(RectangleF rect)
        {
            return DpiRectF(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static Padding DpiPadding(double left, double top, double right, double bottom)
        {
            return new Padding(DpiW(left), DpiH(top), DpiW(right), DpiH(bottom));
        }

        #endregion

        /// <summary>
        /// 控件及其所有父控件都可见，且所在窗体未最小化
        /// </summary>
        public static bool IsReallyVisible(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
            {
                if (!c.Visible)
                {
                    return false;
                }
            }
            Form form = control.FindForm();
            return form == null || form.WindowState != FormWindowState.Minimized;
        }

        #region user32

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public bool fErase;
            public RECT rcPaint;
            public bool fRestore;
            public bool fIncUpdate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        [Flags]
        public enum MouseEventFlag : uint
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            Absolute = 0x8000
        }

        [DllImport("user32.dll", EntryPoint = "BeginPaint")]
        private static extern IntPtr NativeBeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

        [DllImport("user32.dll", EntryPoint = "EndPaint")]
        private static extern bool NativeEndPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool NativeGetCursorPos(out POINT pt);

        [DllImport("user32.dll", EntryPoint = "mouse_event")]
        private static extern void NativeMouseEvent(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

        public static IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps)
        {
            return IsWindows ? NativeBeginPaint(hWnd, ref ps) : IntPtr.Zero;
        }

        public static bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT ps)
        {
            return IsWindows ? NativeEndPaint(hWnd, ref ps) : true;
        }

        public static bool GetCursorPos(out POINT pt)
        {
            if (IsWindows)
            {
                return NativeGetCursorPos(out pt);
            }
            Point p = Cursor.Position;
            pt = new POINT { x = p.X, y = p.Y };
            return true;
        }

        /// <summary>
        /// 模拟鼠标；非 Windows 下只移动指针(Absolute 时坐标按 0-65535 换算到主屏)
        /// </summary>
        public static void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo)
        {
            if (IsWindows)
            {
                NativeMouseEvent(flags, dx, dy, data, extraInfo);
                return;
            }
            if ((flags & MouseEventFlag.Move) != 0)
            {
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                Cursor.Position = (flags & MouseEventFlag.Absolute) != 0
                    ? new Point(dx * bounds.Width / 65535, dy * bounds.Height / 65535)
                    : new Point(Cursor.Position.X + dx, Cursor.Position.Y + dy);
            }
        }

        #endregion
    }
}
