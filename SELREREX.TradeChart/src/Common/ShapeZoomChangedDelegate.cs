/*
 * Parameterless void callback used to signal a shape zoom change.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate void ShapeZoomChangedDelegate();
}
