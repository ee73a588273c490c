/*
 * Event data for chart mouse moves: it copies the button, clicks, position and wheel delta from a
 * MouseEventArgs, and callers set XValue afterwards.
 */
using System.Windows.Forms;

namespace SELREREX.TradeChart.Common
{
    public class ChartMouseMoveEventArgs:MouseEventArgs
    {
        private double xValue;

        public ChartMouseMoveEventArgs(MouseEventArgs e):base(e.Button,e.Clicks,e.X,e.Y,e.Delta)
        {
           
                
        }


        public double XValue { get => xValue; set => xValue = value; }
    }
}
