/*
 * Creates a new, unconfigured plot object for a requested EPlotType. Each call returns a fresh
 * instance. Types without a case return null, so callers have to check the result. The caller then
 * sets Graph, OwnedDivID and styling on the plot, since its InitPlot, hit-testing and drawing
 * methods read them.
 */
using System.Drawing;

namespace SELREREX.TradeChart
{
    public class PlotFactory
    {
        public PlotBase CreatePlot(EPlotType type)
        {
            PlotBase pb = null;
            switch (type)
            {
                case EPlotType.Trend:
                    pb = new PlotTrend();
                    break;
                case EPlotType.Segment:
                    // Segment and MulSegment share PlotSegment and differ only in the constructor
                    // argument, 1 versus -1.
                    pb = new PlotSegment(1);
                    break;
                case EPlotType.MulSegment:
                    pb = new PlotSegment(-1);
                    break;
                case EPlotType.Horizontal:
                    pb = new PlotHorizontal();
                    break;
                case EPlotType.Vertical:
                    pb = new PlotVertical();
                    break;
                case EPlotType.Triangle:
                    pb = new PlotTriangle();
                    break;
                case EPlotType.Ellipse:
                    pb = new PlotEllipse();
                    break;
                case EPlotType.Rectangle:
                    pb = new PlotRectangle();
                    break;
                case EPlotType.UpArrow:
                    pb = new PlotUpArrow();
                    break;
                case EPlotType.DownArrow:
                    pb = new PlotDownArrow();
                    break;
                case EPlotType.Percent:
                    pb = new PlotPercent();
                    break;
                case EPlotType.PeriodicLine:
                    pb = new PlotPeriodicLine();;
                    break;
                case EPlotType.PriceTag:
                    pb = new PlotPriceTag();
                    break;
                case EPlotType.SpeedResistanceLines:
                    pb = new PlotSpeedResistanceLines();
                    break;
                case EPlotType.FibonacciEllipse:
                    pb = new PlotFibonacciEllipse();
                    break;
                case EPlotType.GannLine:
                    pb = new PlotGannLine();
                    break;
                case EPlotType.FibonacciFanLines:
                    pb = new PlotFibonacciFanLines();
                    break;
                case EPlotType.FibonacciTimeZones:
                    pb = new PlotFibonacciTimeZones();
                    break;
                case EPlotType.GoldenRatioLine:
                    pb = new PlotGoldenRatioLine();
                    break;
                case EPlotType.WaveRuler:
                    pb = new PlotWaveRuler();
                    break;
                case EPlotType.TimeRuler:
                    pb = new PlotTimeRuler();
                    break;
                case EPlotType.SineLine:
                    pb = new PlotSineLine();
                    break;
                case EPlotType.LinearRegressionLine:
                    pb = new PlotLinearRegressionLine();
                    break;
                case EPlotType.LinearRegressionBand:
                    pb = new PlotLinearRegressionBand();
                    break;
                case EPlotType.LinearRegressionChannel:
                    pb = new PlotLinearRegressionChannel();
                    break;
                case EPlotType.GannBox:
                    pb = new PlotGannBox();
                    break;
                case EPlotType.GannGrid:
                    pb = new PlotGannGrid();
                    break;
                case EPlotType.RegionSatistics:
                    // The region plot receives the factory's two colors when it is created, so
                    // changing them later affects only plots made afterwards.
                    pb = new PlotRegionStatistics(this.PlotRegionStatisticsFillColor, this.PlotRegionStatisticsTextColor);
                    break;
            }
            return pb;
        }

        /// <summary>
        /// The default fill is blue at alpha 50, so the region stays translucent over the chart;
        /// the text default is opaque yellow.
        /// </summary>
        public Color PlotRegionStatisticsFillColor { get; set; } = Color.FromArgb(50, 0, 0, 255);
        public Color PlotRegionStatisticsTextColor { get; set; } = Color.FromArgb(255, 255, 255, 0);
    }
}
