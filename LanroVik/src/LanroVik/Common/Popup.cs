using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Common
{
    /// <summary>
    /// A drop-down that shows one control; the control's Parent is the popup while shown.
    /// </summary>
    public class Popup : ToolStripDropDown
    {
        public Popup(Control content)
        {
            Content = content;
            Padding = Padding.Empty;
            Margin = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(content) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = content.Size };
            Items.Add(host);
            Size = content.Size;
        }

        public Control Content { get; }

        /// <summary>
        /// Shows the popup at an area given in the control's client coordinates: below the area, or above it when the
        /// drop direction is upward.
        /// </summary>
        public void Show(Control control, Rectangle area)
        {
            bool above = DefaultDropDownDirection == ToolStripDropDownDirection.AboveLeft || DefaultDropDownDirection == ToolStripDropDownDirection.AboveRight;
            Show(control, above ? area.Location : new Point(area.Left, area.Bottom), DefaultDropDownDirection);
        }
    }
}
