/*
 * Base for small clickable items: a location and a size, hit testing against that box, and an
 * optional tooltip shown just below it. Width and Height default to 16 by 12.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using System.Windows.Forms;

    public class PlotControlItem
    {
        public virtual string ToolTip { get; set; }

        public int Width { get; set; } = 16;

        public int Height { get; set; } = 12;

        public Point Location { get; set; }

        private Rectangle clientRect;

        /// <summary>
        /// Rebuilt from Location, Width and Height on every read, so changes to those show up
        /// without any refresh call.
        /// </summary>
        public Rectangle ClientRect
        {
            get
            {
                clientRect.X = Location.X;
                clientRect.Y = Location.Y;
                clientRect.Width = Width;
                clientRect.Height = Height;
                return clientRect;
            }
        }

        public bool Hit(Point point)
        {
            return ClientRect.Contains(point);
        }

        public void ShowToolTip(ToolTip toolTip, Control control)
        {
            if (!string.IsNullOrEmpty(ToolTip))
            {
                toolTip.ShowAlways = true;
                toolTip.Active = true;
                // The tooltip goes 2 pixels below the box, in the control's coordinates. With
                // Location (10,20) and Height 12 it appears at (10,34). Empty or null text shows
                // nothing.
                toolTip.Show(ToolTip, control, Location.X, Location.Y + ClientRect.Height + 2);
            }
        }
    }
}
