using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// A tool strip that takes the first click while its window is inactive, instead of only
    /// activating the window.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WinConst.WM_MOUSEACTIVATE && m.Result == (nint)WinConst.MA_ACTIVATEANDEAT)
            {
                m.Result = (nint)WinConst.MA_ACTIVATE;
            }
        }
    }
}
