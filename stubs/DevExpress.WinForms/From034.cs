// Stand-in for the DevExpress control helper that moves the focus to the next (or, reversed, the previous)
// tab stop from a control, written from the order panels' key handlers (034 Views/Trade/SubItems: Down moves on,
// Up with true moves back). No vendor code.
namespace System.Windows.Forms
{
    public static class ControlTabKeyExtensions
    {
        public static void PerformTabKey(this Control control, bool reverse = false)
        {
            Control parent = control.Parent;
            if (parent != null)
                parent.SelectNextControl(control, !reverse, true, true, true);
        }
    }
}
