using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Services.Futures;
using SELREREX.TradeChart;
using Xunit;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;

namespace Tests.KChart
{
    [Collection("ServiceLocator")]
    public class TimeSharingDayTests
    {
        // A 分时图 of the contract on a shown form, once its day's minutes have reached the chart.
        static TimeSharingChart ShowChart(Form form, string code, bool indexBar = true)
        {
            new TBMarketContainerTests.Boot().Compose();
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            var chart = new TimeSharingChart(DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID(code)) { IsShowTermsAndIndexBar = indexBar };
            form.Controls.Add(chart);
            form.Show();
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return chart.ViewModel.ListKline.Count > 0; }, 20000));
            return chart;
        }

        // 分时图 draws the latest trading day's line on any day and hour: its minutes reach the chart and lie in
        // that day's sessions (a Saturday or Sunday answers Friday's, and outside the sessions no tick is pushed).
        [Fact]
        public void TheLatestTradingDaysMinutesReachTheChart()
        {
            using (var form = new Form())
            {
                var viewModel = ShowChart(form, "m2509.DCE").ViewModel;
                Assert.True(viewModel.BeginDate <= DateTime.Today && viewModel.BeginDate.Value.DayOfWeek != DayOfWeek.Saturday && viewModel.BeginDate.Value.DayOfWeek != DayOfWeek.Sunday);
                Assert.InRange(viewModel.LastTimeSale.time, viewModel.BeginTime.Value, viewModel.EndTime.Value);
                Assert.InRange(viewModel.LastTimeSale.price, 2861, 3099);
                form.Close();
            }
        }

        // ← shows the crosshair on the last minute and its window takes the focus, so the next ← reaches that
        // window, which hands it to the chart (CrossHairWindow.HandleKeyDownEvent, through user32's SendMessage).
        // The crosshair moves a minute back and the chart tells the 分时图 that minute, its crosshair time (told the
        // minimum time, the 分时图 put the crosshair back on the last minute at its next update).
        [Fact]
        public void ArrowKeys_MoveTheCrosshairAndTellItsMinute()
        {
            using (var form = new Form())
            {
                var chart = ShowChart(form, "m2509.DCE");
                var tradeChart = chart.TradeChart;
                double told = 0;
                tradeChart.CrosshairIndexChanged += (s, e) => told = e.XValue;
                tradeChart.RaiseKeyDown(new KeyEventArgs(Keys.Left));
                Assert.Equal(chart.ViewModel.LastTimeSale.time, told);
                int last = tradeChart.CrossStopIndex;
                var window = ChartHelper.GetCrossHairWindow();
                window.HandleKeyDownEvent(Message.Create(window.Handle, 0x0100, (IntPtr)Keys.Left, (IntPtr)1));
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return tradeChart.CrossStopIndex == last - 1; }, 5000));
                Assert.Equal(tradeChart.GetXValue(last - 1), told);
                Assert.True(chart.ViewModel.ListKline.ContainsKey(told));
                form.Close();
            }
        }

        // A 分时图 with its terms and index bar hidden, as the 闪电下单 board shows it, takes MACD's first values
        // from the engine: MACD gets its own pane below the price and volume panes.
        [Fact]
        public void AnIndicatorGetsItsPaneWithTheIndexBarHidden()
        {
            using (var form = new Form())
            {
                var chart = ShowChart(form, "m2509.DCE", false);
                var macd = new CIndicatorInfo { Code = "MACD", ShowMode = ETacticShowMode.Child, Lines = new List<CTacticsLineType>() };
                var plot = new StrategyPlot("MACD");
                plot.LayerPlotList.Add(new LayerPlot(0));
                chart.UpdateIndicator(macd, plot);
                Assert.Equal(3, chart.TradeChart.DicChartDiv.Count);
                form.Close();
            }
        }

        // In a 历史分时图 (one a K-line graph opened) Escape reaches its own branch and hides the crosshair, as in
        // a live 分时图; it is not taken as a change of the shown days.
        [Fact]
        public void Escape_HidesTheCrosshairOfAHistoryChart()
        {
            using (var form = new Form())
            {
                var chart = ShowChart(form, "m2509.DCE");
                chart.KChartGraph = new KChartGraphUserControl();
                chart.TradeChart.RaiseKeyDown(new KeyEventArgs(Keys.Left));
                Assert.True(chart.TradeChart.ShowCrossHair);
                chart.OnFormKeyDown(new KeyEventArgs(Keys.Escape));
                Assert.False(chart.TradeChart.ShowCrossHair);
                form.Close();
            }
        }

        // A 分时图 of m2509 whose workspace was saved with 仅显示成交量 is switched to the stock 000300: its pane,
        // rebuilt for the stock, shows the stock's 成交额 bar.
        [Fact]
        public void AStockAfterVolumeOnlyShowsItsTurnover()
        {
            using (var form = new Form())
            {
                var chart = ShowChart(form, "m2509.DCE");
                chart.LoadWorkspaceSetting(chart.GetWorkspaceSetting("WsTest").Replace("<ShowVolumeType>ALL<", "<ShowVolumeType>Volume<"));
                chart.ChangeCode(DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("000300.SSE"));
                BaseShape turnover = null;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); turnover = chart.TradeChart.GetAllShape().Find(it => it.Title == "成交额"); return turnover != null; }, 20000));
                Assert.True(turnover.IsVisible);
                form.Close();
            }
        }
    }
}
