/*
 * Horizontal scroll bar tied to a TradeChart. It docks itself along the bottom edge of the area it
 * is given, and its mouse hit area is taller than the drawn bar.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TBHScrollBar : TBScrollBar
    {
        private Rectangle mouseHitRectangle;
        /// <summary>
        /// Extends the bar's rectangle 20 pixels upward for hit testing. A bar at Y=580 with height
        /// 20 tests against Y=560 with height 40.
        /// </summary>
        public Rectangle MouseHitRectangle
        {
            get
            {
                mouseHitRectangle = ClientRectangle;
                mouseHitRectangle.Y = mouseHitRectangle.Y - 20;
                mouseHitRectangle.Height = mouseHitRectangle.Height + 20;
                return mouseHitRectangle;
            }
        }

        public TBHScrollBar(TradeChart tradeChart)
        {
            Orientation = ScrollOrientation.HorizontalScroll;
            renderContext = tradeChart;
        }

        /// <summary>
        /// Sets the bar's own rectangle before the base call: full width, barHeight tall, flush
        /// with the given rectangle's bottom. For (0,0,800,600) and a barHeight of 16 that is
        /// (0,584,800,16).
        /// </summary>
        public override void ResizeRectangle(Rectangle rectangle)
        {
            clientRectangle.Width = rectangle.Width;
            clientRectangle.Height = barHeight;

            clientRectangle.X = rectangle.X;
            clientRectangle.Y = rectangle.Bottom - barHeight;

            base.ResizeRectangle(rectangle);
        }
    }
}
