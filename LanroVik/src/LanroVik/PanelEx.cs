/*
 * A double-buffered Panel that adds an extended window style when its handle parameters are built
 * and can ignore mouse-wheel messages. When EnableDirectMouseWheel is false, wheel messages
 * addressed to the panel itself are dropped unless Shift is held; every other message goes to the
 * base handler.
 */
using System.Windows.Forms;

namespace LanroVik
{
    public class PanelEx : Panel
    {
           const int WM_MOUSEWHEEL = 0x020A;
        public bool EnableDirectMouseWheel { get; set; } = true;
        public PanelEx()
        {
            DoubleBuffered = true;
        }

        // 解决双缓存样式下鼠标滚轮移动后导致的控件显示异常的问题
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }


        protected override void WndProc(ref Message m)
        {
            if (m.HWnd == Handle && m.Msg == WM_MOUSEWHEEL)
            {
                // ModifierKeys must equal Shift exactly, so Ctrl+Shift still drops the message.
                if (EnableDirectMouseWheel || ModifierKeys == Keys.Shift)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    return;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
