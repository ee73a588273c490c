/*
 * Plot control item that carries an image and sizes itself to 16 by 16, scaled for screen DPI
 * through DPIHelper.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;

    public class TBPlotImage : PlotControlItem
    {
        public Image Image { get; set; }
        public TBPlotImage(Image image)
        {
            Width = DPIHelper.DpiX(16);
            Height = DPIHelper.DpiY(16);
            Image = image;
        }
    }
}
