using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model.Settings;
using Microsoft.Practices.ServiceLocation;
using SELREREX.TradeChart;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace Tests.KChart
{
    public class KLineHistoryTests
    {
        private static long Minute(int m)
        {
            return global::CyvaNix.Common.ClientUtils.DateTimeToUnixTimestamp(new DateTime(2025, 5, 6, 9, m, 0));
        }

        private static NativeKLineData Bar(int minute, double open, double high, double low, double close, long vol)
        {
            return new NativeKLineData { Time = Minute(minute), OpenPrice = open, HighPrice = high, LowPrice = low, ClosePrice = close, Vol = vol };
        }

        /// <summary>
        /// A K-line chart of the code, built and started as SuperChart builds it, over the services the chart asks for
        /// and the settings login loads (here their defaults, 1-minute period).
        /// </summary>
        internal static KChartGraphUserControl OpenChart(string code)
        {
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new GeneralSettings();
            SysGlobals.GlSysSettings.SysFacadeSettings = new FacadeSettings();
            SysGlobals.GlSysSettings.SysTradeSettings = new TradeSettings();
            SysGlobals.GlSysSettings.SysQuoteSettings = new QuoteSettings();
            SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings.TimeBigType = TimeBigType.Minute;
            SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings.SelectedMinuteType = MinuteType.M1;
            // The services the chart asks for, from the assemblies TBMarket's bootstrapper composes.
            var container = new CompositionContainer(new AggregateCatalog(new[] { typeof(BriviVik.Common.GoodsSettingService), typeof(ZenleTec.Modules.Insert.Services.InsertGoodsService),
                typeof(BriviVik.Modules.TradeUnit.Services.InstanceService), typeof(ZenleTec.Modules.Tactic.Services.TacticManagerService), typeof(ZenleTec.Modules.Rpt.Services.QuantReadTapeManagerService) }
                .Select(t => new AssemblyCatalog(t.Assembly))));
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));

            var viewModel = new KChartGraphUserControlModel(ServiceLocator.Current.GetInstance<IGoodsSettingService>());
            viewModel.DiplayMode = EKChartDisplayMode.Single;
            viewModel.CurCodeID = new NativeCodeID { code = code };
            var view = new KChartGraphUserControl();
            view.SetViewModel(viewModel);
            viewModel.RegUIAction(new KChartFormAction(view));
            viewModel.InitData(null);
            viewModel.StartOrStop(true);
            return view;
        }

        // A K-line chart built as SuperChart builds it gets its history the way the engine sends it
        // (the solution's observer, then the view model's refresh); the user marks minutes 1 to 3
        // with the region tool and picks "区域统计".
        static PlotRegionStatistics ShowRegionStatistics(KChartGraphUserControl view)
        {
            var viewModel = view.ViewModel;
            var graph = view.KLineChart.CurrentKLineGraph;
            var bars = new[] { Bar(0, 10, 12, 9, 11, 5), Bar(1, 11, 15, 10, 14, 7), Bar(2, 14, 14, 8, 9, 3), Bar(3, 9, 10, 8, 9, 4) };
            ((CNativeTradeSolutionObserver)viewModel.TradeSolutionService.Spi).OnKlineDataUpdate((ulong)graph.LayerId, graph.GoodsCode, 1, (int)NativeKLineOption.OPT_HIST_FIRST, bars, (ulong)bars.Length);
            viewModel.Refresh();

            var chart = view.KLineChart;
            var div = chart.tradeChart.GetCandleDivByLayer(graph.LayerId);
            var region = new PlotRegionStatistics(Color.Orange, Color.Yellow) { Graph = chart.tradeChart, OwnedDivID = div.DivID };
            region.PointList.Add(new PlotBase.PlotMark(0, Minute(1), 0));
            region.PointList.Add(new PlotBase.PlotMark(1, Minute(3), 0));
            div.PlotList.Add(region);
            chart.ShowRegionStatistics(region);
            return region;
        }

        // The region statistics over the last three bars count rising, falling and flat bars and
        // add up the volume.
        [Fact]
        public void HistoryFromTheEngineFeedsTheRegionStatistics()
        {
            // A contract the engine has no bars of: only the bars sent here reach the chart.
            var view = OpenChart("rb2599");
            var viewModel = view.ViewModel;
            var chart = view.KLineChart;
            ShowRegionStatistics(view);

            var stats = ChartHelper.GetRegionStatisticsWindow().StatisticsInfo;
            Assert.Equal(4, chart.tradeChart.DataSource.Default.RowCount);
            Assert.Equal(11.0, stats.PreClose);
            Assert.Equal(new[] { 11.0, 15.0, 8.0, 9.0 }, new[] { stats.Open, stats.High, stats.Low, stats.Close });
            Assert.Equal(14L, stats.Vol);
            // Against the close before it: 14 > 11 rises, 9 < 14 falls, 9 = 9 is flat.
            Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { stats.CycleNumber, stats.UpNumber, stats.DownNumber, stats.BalancePNumber });
            // As the chart's page does when it closes.
            viewModel.StartOrStop(false);
            view.Dispose();
        }

        // The engine reports the chart's strategy auto trading, then finished: the main pane's status icon goes
        // from running to stopped.
        [Fact]
        public void AFinishedStrategyShowsTheStoppedIcon()
        {
            var view = OpenChart("rb2599");
            var viewModel = view.ViewModel;
            var spi = (CNativeTradeSolutionObserver)viewModel.TradeSolutionService.Spi;
            var mainDiv = view.KLineChart.tradeChart.DicChartDiv[0];
            spi.OnAutoStrategyTradeStatus(new NativeAutoTradeStatus { loadStatus = NativeLoadStatus.LS_FLAG_AUTO_TRADE });
            viewModel.Refresh();
            Assert.Equal(MarkStyle.RunningDot, mainDiv.StatusIcon);
            spi.OnAutoStrategyTradeStatus(new NativeAutoTradeStatus { loadStatus = NativeLoadStatus.LS_FLAG_FINISH });
            viewModel.Refresh();
            Assert.Equal(MarkStyle.StopDot, mainDiv.StatusIcon);
            viewModel.StartOrStop(false);
            view.Dispose();
        }

        // With the statistics shown, the user drags the whole region one bar left: it keeps its
        // new end (minute 2) and does not fall back to the end it had.
        [Fact]
        public void DraggingTheShownRegionKeepsItsNewEnd()
        {
            var view = OpenChart("rb2599");
            var region = ShowRegionStatistics(view);
            region.PointList[0] = new PlotBase.PlotMark(0, Minute(0), 0);
            region.PointList[1] = new PlotBase.PlotMark(1, Minute(2), 0);
            region.PlotPointChanged(region);

            Assert.Equal(Minute(2), region.PointList[1].Key);
            view.ViewModel.StartOrStop(false);
            view.Dispose();
        }

        // Under the bars of m2509 the engine draws MACD in its own pane; the user clicks that pane and picks
        // 指定范围 in 页面设置: the range offered is the bars' pane's, not an empty one.
        [Fact]
        public void ASpecifiedRangeWithAnIndicatorPaneSelectedTakesTheBarsRange()
        {
            var view = OpenChart("m2509");
            var chart = view.KLineChart;
            var tc = chart.tradeChart;
            SpinWait.SpinUntil(() => { view.ViewModel.Refresh(); return tc.DataSource.Default.RowCount == 300; }, 10000);
            var macd = new CIndicatorInfo { Code = "MACD", Lines = new List<CTacticsLineType> { new CTacticsLineType { Code = "DIF", PlotType = ETacPlotType.PlotNumeric } } };
            var plot = new StrategyPlot("MACD");
            plot.LayerPlotList.Add(new LayerPlot(chart.CurrentKLineGraph.LayerId));
            chart.UpdateIndicator(new CIndicatorGraph(chart, macd), plot);
            using (var form = new Form { Size = new Size(1000, 800) })
            {
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                form.Show();
                var pane = tc.DicChartDiv.Values.First(it => !it.IsMain);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return pane.DisplayRectangle.Height > 0; }, 5000));
                // The left button goes down with the pointer over the MACD pane.
                var at = new Point(100, pane.DisplayRectangle.Y + pane.DisplayRectangle.Height / 2);
                Cursor.Position = tc.PointToScreen(at);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tc, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
                Assert.Equal(pane.DivID, tc.SelectedChartDivID);
                chart.PageSettingModel.CoordinateSetting.CoordinateRange = ECoordinateRange.Custom;
                chart.SetCustomCoordinateRange(true);

                var bars = tc.GetCandleDivByLayer(chart.CurrentKLineGraph.LayerId);
                Assert.Equal(bars.GetMaxValue(tc.GetCandleShape(bars.DivID).ZOrder), chart.PageSettingModel.CoordinateSetting.HighRange);
                view.ViewModel.StartOrStop(false);
            }
        }
    }
}
