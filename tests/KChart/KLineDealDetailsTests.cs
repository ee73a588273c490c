using System.Reflection;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Views.Chart;
using Xunit;

namespace Tests.KChart
{
    public class KLineDealDetailsTests
    {
        // Alt+D pressed while the chart's layout panel holds the focus shows or hides the deal details (盘口明细).
        [Fact]
        public void AltDOnTheLayoutPanelSwitchesTheDealDetails()
        {
            var view = KLineHistoryTests.OpenChart("rb2599");
            var chart = view.KLineChart;
            using (var form = new Form())
            {
                form.Controls.Add(view);
                form.Show();
                Application.DoEvents();
                bool shown = chart.IsShowDealDetails;
                var panel = typeof(KLineChart).GetField("tableLayoutPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart);
                typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { new PreviewKeyDownEventArgs(Keys.Alt | Keys.D) });
                Assert.NotEqual(shown, chart.IsShowDealDetails);
                view.ViewModel.StartOrStop(false);
            }
        }

        // A K-line chart asked to show its deal details before it has its view model takes the request
        // without failing; the details are built once the view model is there.
        [Fact]
        public void DealDetailsShownBeforeTheViewModel()
        {
            using (var chart = new KLineChart())
            {
                chart.IsShowDealDetails = true;
            }
        }
    }
}
