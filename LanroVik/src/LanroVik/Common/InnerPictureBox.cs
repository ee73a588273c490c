/*
 * A picture box that never takes focus and passes mouse input on to its parent. Button-down,
 * double-click, move and leave messages are posted to the parent's window with the same wParam and
 * lParam. A left-button-up instead invalidates the parent. Every message still reaches the base
 * PictureBox afterwards.
 */
using BriviVik.Base;
using System.Windows.Forms;

namespace LanroVik.Common
{
    class InnerPictureBox : PictureBox
    {
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MOUSELEAVE = 0x02A3;

        private System.ComponentModel.IContainer components;

        public InnerPictureBox()
        {
            // Turning off Selectable keeps clicks on the image from moving focus away from other
            // controls.
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.Cursor = null;
            Enabled = true;
            this.SizeMode = PictureBoxSizeMode.Normal;
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN
          || m.Msg == WM_RBUTTONDOWN
          || m.Msg == WM_LBUTTONDBLCLK
          || m.Msg == WM_MOUSELEAVE
          || m.Msg == WM_MOUSEMOVE)
            {
                // PostMessage queues the message without waiting. The unchanged lParam keeps the
                // mouse position in this control's client coordinates. This call needs a Parent.
                NativeMethods.PostMessage(this.Parent.Handle, (uint)m.Msg, m.WParam, m.LParam);
            }
            else if (m.Msg == WM_LBUTTONUP)
            {
                this.Parent.Invalidate();
            }
            base.WndProc(ref m);
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
