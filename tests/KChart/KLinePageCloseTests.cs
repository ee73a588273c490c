using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Services.Futures;
using DevExpress.XtraTabbedMdi;
using Xunit;

namespace Tests.KChart
{
    public class KLinePageCloseTests
    {
        // A page holding a K-line chart (as 盘口下单 holds one) is closed in the main form's tabbed MDI: the chart
        // has left the data centre's position events before the page's handles go, so a position change pushed
        // from the trade thread meanwhile finds no chart without a window to invoke on.
        [Fact]
        public void ClosedPageLeavesThePositionEventsBeforeItsHandlesGo()
        {
            var view = KLineHistoryTests.OpenChart("rb2599");
            var chart = view.KLineChart;
            var psData = DataManager.Instance.DataCenter.PsData;
            bool Hooked() => ((Delegate)typeof(PositionSizeData).GetField("PositionSizeDataChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(psData))?.GetInvocationList().Any(d => d.Target == chart) == true;
            using (var main = new Form { IsMdiContainer = true })
            using (new XtraTabbedMdiManager { MdiParent = main })
            {
                var page = new Form { MdiParent = main };
                view.Dock = DockStyle.Fill;
                page.Controls.Add(view);
                main.Show();
                page.Show();
                Application.DoEvents();
                Assert.True(Hooked());

                bool? hookedAsHandlesWent = null;
                page.HandleDestroyed += (s, e) => hookedAsHandlesWent = Hooked();
                page.Close();
                Assert.False(hookedAsHandlesWent);
            }
        }
    }
}
