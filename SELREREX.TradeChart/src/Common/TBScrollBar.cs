namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Scroll bar drawn by the chart itself: its area within the chart and its direction.
    /// </summary>
    public class TBScrollBar
    {
        protected TradeChart renderContext;
        protected Rectangle clientRectangle;
        protected int barHeight = SystemInformation.HorizontalScrollBarHeight;

        public ScrollOrientation Orientation { get; set; }

        public Rectangle ClientRectangle => clientRectangle;

        /// <summary>
        /// Called when the owning area changes; the base asks the chart to repaint.
        /// </summary>
        public virtual void ResizeRectangle(Rectangle rectangle)
        {
            renderContext?.Invalidate();
        }
    }
}
