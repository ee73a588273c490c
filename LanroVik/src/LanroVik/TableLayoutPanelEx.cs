/*
 * A TableLayoutPanel that filters mouse-wheel messages. Wheel messages sent to its own handle
 * reach the base handler only when EnableDirectMouseWheel is true, which is the default, or when
 * Shift alone is held; all other messages pass through.
 */
using System.Windows.Forms;

namespace LanroVik
{
    public class TableLayoutPanelEx : TableLayoutPanel
    {
        const int WM_MOUSEWHEEL = 0x020A;
        public TableLayoutPanelEx()
        {
            
        }
        protected override void WndProc(ref Message m)
        {
            if (m.HWnd == Handle && m.Msg == WM_MOUSEWHEEL)
            {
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

        public bool EnableDirectMouseWheel { get; set; } = true;
    }
}
