using Xunit;

namespace Tests.KChart
{
    public class BlankChartTests
    {
        // A K-line chart made a blank chart (空白图表) no longer draws its bars.
        [Fact]
        public void ABlankChartHidesTheBars()
        {
            var view = KLineHistoryTests.OpenChart("rb2599");
            var chart = view.KLineChart;
            view.IsBlankChart = true;
            var div = chart.tradeChart.GetCandleDivByLayer(chart.CurrentKLineGraph.LayerId);
            Assert.False(chart.tradeChart.GetCandleShape(div.DivID).IsVisible);
            view.ViewModel.StartOrStop(false);
            view.Dispose();
        }
    }
}
