using System;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Services.Futures;
using Xunit;

namespace Tests.KChart
{
    [Collection("ServiceLocator")]
    public class TimeSharingDayTests
    {
        // 分时图 draws the latest trading day's line on any day and hour: its minutes reach the chart and lie in
        // that day's sessions (a Saturday or Sunday answers Friday's, and outside the sessions no tick is pushed).
        [Fact]
        public void TheLatestTradingDaysMinutesReachTheChart()
        {
            new TBMarketContainerTests.Boot().Compose();
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            var codeID = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("m2509.DCE");
            using (var form = new Form())
            {
                var chart = new TimeSharingChart(codeID);
                form.Controls.Add(chart);
                form.Show();
                var viewModel = chart.ViewModel;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return viewModel.ListKline.Count > 0; }, 20000));
                Assert.True(viewModel.BeginDate <= DateTime.Today && viewModel.BeginDate.Value.DayOfWeek != DayOfWeek.Saturday && viewModel.BeginDate.Value.DayOfWeek != DayOfWeek.Sunday);
                Assert.InRange(viewModel.LastTimeSale.time, viewModel.BeginTime.Value, viewModel.EndTime.Value);
                Assert.InRange(viewModel.LastTimeSale.price, 2861, 3099);
                form.Close();
            }
        }
    }
}
