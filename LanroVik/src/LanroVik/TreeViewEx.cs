using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// A tree view whose check boxes follow only single clicks: a double click would flip a check
    /// box without raising AfterCheck, so it is taken as a single click.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WinConst.WM_LBUTTONDBLCLK && CheckBoxes)
            {
                m.Msg = WinConst.WM_LBUTTONCLK;
            }
            base.WndProc(ref m);
        }
    }
}
