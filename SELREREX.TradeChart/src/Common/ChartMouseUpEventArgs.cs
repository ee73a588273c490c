/*
 * Mouse-up arguments that copy the original mouse data and add slots for the drag result and for
 * the div, shape, plot, indicator or title button found under the pointer. Each slot stays null or
 * false unless the raiser sets it.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Windows.Forms;

    public class ChartMouseUpEventArgs : MouseEventArgs
    {
        public ChartMouseUpEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }

        public bool IsDragComplete { get; set; }

        public ChartDiv Div { get; set; }

        public BaseShape Shape { get; set; }

        public PlotBase Plot { get; set; }

        public Indicator Indicator { get; set; }

        public TitleButton TitleButton { get; set; }
    }
}
