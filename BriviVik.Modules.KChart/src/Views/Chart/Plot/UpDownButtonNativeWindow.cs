/*
 * Repaints the up-down buttons of a ToolBarNumericDown by hooking the window of its
 * InnerNumericUpDown. UpDownButtonNativeWindow subclasses that handle and takes over WM_PAINT. On
 * each paint it builds an UpDownButtonPaintEventArgs from the cursor position and the left-button
 * state and hands it to the owner's OnPaintUpDownButtons, which does the drawing. Dispose drops
 * the owner and detaches from the handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVik;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    /// <summary>
    /// Carries the three mouse flags, computed at paint time, together with the Graphics and the
    /// clip rectangle.
    /// </summary>
    public class UpDownButtonPaintEventArgs : PaintEventArgs
    {
        #region 字段和属性

        // 鼠标是否停留在上/下按钮区域
        private bool isMouseOver;
        public bool IsMouseOver
        {
            get
            {
                return this.isMouseOver;
            }
            set
            {
                this.isMouseOver = value;
            }
        }

        // 鼠标按键是否按下
        private bool isMousePress;
        public bool IsMousePress
        {
            get
            {
                return this.isMousePress;
            }
            set
            {
                this.isMousePress = value;
            }
        }

        // 鼠标的击打位置是否在上下按钮区域中
        private bool isMouseInUpDown;
        public bool IsMouseInUpDown
        {
            get
            {
                return this.isMouseInUpDown;
            }
            set
            {
                this.isMouseInUpDown = value;
            }
        }

        #endregion

        #region 构造方法

        public UpDownButtonPaintEventArgs(Graphics g, Rectangle clipRect,
            bool isMouseOver, bool isMousePress, bool isMouseInUpDown)
            : base(g, clipRect)
        {
            this.isMouseOver = isMouseOver;
            this.IsMousePress = isMousePress;
            this.isMouseInUpDown = isMouseInUpDown;
        }

        #endregion
    }

    /// <summary>
    /// ToolBarNumericDown上下按钮的NativeWindow，
    /// 获取按钮的消息，然后重绘按钮。从而实现自绘的效果。
    /// 因为ToolBarNumericDown本身接近于一个UserControl，
    /// 所以只能重绘里面的InnerNumericUpDown部分了。
    /// </summary>
    public class UpDownButtonNativeWindow : NativeWindow
    {
        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// 这个NativeWindow属于的对象
        /// </summary>
        private ToolBarNumericDown owner;

        /// <summary>
        /// 这个NativeWindow属于的ToolBarNumericDown的InnerNumericUpDown控件的Handle
        /// </summary>
        private IntPtr upDownButtonsWnd;

        /// <summary>
        /// 绘制上下按钮指示器
        /// </summary>
        private bool isPainted;

        #region 构造方法

        public UpDownButtonNativeWindow(ToolBarNumericDown owner)
        {
            this.owner = owner;
            // Reading Handle creates the inner control's window if it does not exist yet.
            // AssignHandle then routes its messages through WndProc.
            this.upDownButtonsWnd = this.owner.InnerNumericUpDown.Handle;

            this.AssignHandle(this.upDownButtonsWnd);
        }

        #endregion

        private void PaintUpDownButton()
        {
            // 鼠标是否停留在上/下按钮区域
            bool isMouseOver = false;
            // 鼠标按键是否按下
            bool isMousePress = false;
            // 鼠标的击打位置是否在上下按钮区域中
            bool isMouseInUpDown = false;

            // 取显示矩形为按钮区域
            Rectangle clipRect = this.owner.InnerNumericUpDown.ClientRectangle;

            // 鼠标指针位置
            Win32Helper.POINT pt = new Win32Helper.POINT();
            // GetCursorPos returns screen coordinates, so the point is converted to the inner
            // control's client coordinates before any test.
            Win32Helper.GetCursorPos(out pt);
            Point curPoint = new Point(pt.x, pt.y);

            // 变更为客户端坐标系中的坐标
            curPoint = this.owner.InnerNumericUpDown.PointToClient(curPoint);

            // Mouse-over is true anywhere in the inner control's client area. The upper-half test
            // uses the owner's height instead. Example: for an owner 24 high, a point at Y 11
            // counts as upper and Y 12 does not.
            isMouseOver = this.owner.InnerNumericUpDown.ClientRectangle.Contains(curPoint);
            isMousePress = this.IsMouseLeftKeyPressed();
            isMouseInUpDown = this.HitMouseInUpButton(curPoint);

            // The Graphics is created from the window handle and disposed right after the owner
            // has painted.
            using (Graphics grapic = Graphics.FromHwnd(upDownButtonsWnd))
            {
                UpDownButtonPaintEventArgs e = new UpDownButtonPaintEventArgs(grapic, clipRect,
                    isMouseOver, isMousePress, isMouseInUpDown);

                if (this.owner != null)
                {
                    this.owner.OnPaintUpDownButtons(e);
                }
            }
        }

        /// <summary>
        /// 测试Control.MouseButtons.Left状态
        /// </summary>
        private bool IsMouseLeftKeyPressed()
        {
            // Equality means only the left button is down. Left plus any other button gives false.
            return Control.MouseButtons == MouseButtons.Left;
        }


        /// <summary>
        /// 测试击打位置是否在上按钮中
        /// </summary>
        /// <param name="hitPoint"></param>
        private bool HitMouseInUpButton(Point hitPoint)
        {
            if (this.owner == null)
            {
                return false;
            }

            return hitPoint.Y < this.owner.ClientRectangle.Height / 2;
        }
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    {
                        // isPainted guards against a nested WM_PAINT arriving while the custom
                        // paint runs. Such a message goes to the default procedure.
                        if (!isPainted)
                        {
                            isPainted = true;

                            // 使用WM_PAINT来绘制上下按钮
                            Win32Helper.PAINTSTRUCT ps = new Win32Helper.PAINTSTRUCT();
                            // BeginPaint and EndPaint bracket the drawing so that the update
                            // region is validated. Without them Windows keeps sending WM_PAINT.
                            Win32Helper.BeginPaint(m.HWnd, ref ps);

                            // 绘制上下按钮
                            this.PaintUpDownButton();

                            Win32Helper.EndPaint(m.HWnd, ref ps);
                            isPainted = false;
                            // A non-zero result marks the message as handled. Because base.WndProc
                            // is not called, the control's own button painting is skipped.
                            m.Result = Win32Helper.True;
                        }
                        else
                        {
                            base.WndProc(ref m);
                        }
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    return;
            }
        }

        /// <summary>
        /// Drops the owner reference, and ReleaseHandle stops routing the inner control's messages
        /// through this object.
        /// </summary>
        internal void Dispose()
        {
            owner = null;
            ReleaseHandle();
            upDownButtonsWnd = IntPtr.Zero;
        }
    }
}
