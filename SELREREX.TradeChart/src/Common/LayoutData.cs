/*
 * Groups three layout rectangles, for the grid, data and column-header regions, each starting as
 * Rectangle.Empty.
 */
using System.Drawing;

namespace SELREREX.TradeChart.Common
{
    class LayoutData
    {
        public Rectangle GridRegion = Rectangle.Empty;
        public Rectangle DataRegion = Rectangle.Empty;
        public Rectangle ColumnHeaders = Rectangle.Empty;
    }
}
