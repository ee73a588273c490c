/*
 * Wraps an existing MouseEventArgs by copying its button, click count, position and wheel delta
 * into a new event-args type.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Windows.Forms;

    public class ChartDivMouseEnterEventArgs : MouseEventArgs
    {
        public ChartDivMouseEnterEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }
    }
}
