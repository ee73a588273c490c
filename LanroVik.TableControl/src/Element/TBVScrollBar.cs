using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
	/// Represents a vertical scroll bar with an up and down arrow.
	/// </summary>
	public class TBVScrollBar : TBScrollBar {
        /// <summary>
        /// Initializes a new instance of the <see cref="TBVScrollBar"/> class.		
        /// </summary>
        public TBVScrollBar()
        {
			Orientation = System.Windows.Forms.ScrollOrientation.VerticalScroll;
            // The base class names its buttons left and right; for a vertical bar they draw as up
            // and down arrows.
            leftButton.ArrowDirect = EButtonDirect.Up;
            rightButton.ArrowDirect = EButtonDirect.Down;
        }

        /// <summary>
        /// Used by the designer when no explicit size is given.
        /// </summary>
        protected override Size DefaultSize {
            get {
                return new Size(80,80);
            }
        }

        protected void ResetThumb() {
        }
}
}
