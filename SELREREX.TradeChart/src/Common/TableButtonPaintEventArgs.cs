/*
 * Carries the Graphics for button painting. The setter is internal so the assembly can swap in a
 * new surface and reuse the same instance.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;

    public class TableButtonPaintEventArgs
    {
        public TableButtonPaintEventArgs(Graphics g)
        {
            Graphics = g;
        }

        public Graphics Graphics { get; internal set; }
    }
}
