using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 浮动窗口的定位
    /// </summary>
    public static class GuiUtils
    {
        /// <summary>
        /// 把窗口移进它所在屏幕的工作区内
        /// </summary>
        public static void moveControlToVisibleScreen(Control control)
        {
            Rectangle area = Screen.FromControl(control).WorkingArea;
            int left = Math.Max(area.Left, Math.Min(control.Left, area.Right - control.Width));
            int top = Math.Max(area.Top, Math.Min(control.Top, area.Bottom - control.Height));
            control.Location = new Point(left, top);
        }

        /// <summary>
        /// 把弹出窗口放在区域（屏幕坐标）的左上角；区域放不下时靠区域右边，最后移进屏幕工作区
        /// </summary>
        public static void PlacePopup(Point areaTopLeft, Point areaBottomRight, Control popup)
        {
            int left = areaTopLeft.X;
            if (left + popup.Width > areaBottomRight.X)
            {
                left = Math.Max(areaTopLeft.X, areaBottomRight.X - popup.Width);
            }
            popup.Location = new Point(left, areaTopLeft.Y);
            moveControlToVisibleScreen(popup);
        }
    }
}
