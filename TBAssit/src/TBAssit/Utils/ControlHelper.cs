/*
 * Adds up each control's Location while walking up the Parent links. This gives its position
 * inside the top-level ancestor, whose own Location is not added.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TBAssit.Utils {
    public class ControlHelper {
        public static Point GetLocationOnClient(Control control) {
            Point point = new Point();
            while (control.Parent != null) {
                point.Offset(control.Location);
                control = control.Parent;
            }
            return point;
        }
    }
}
