using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.KChart.Views;
using SELREREX.TradeChart;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Tactic;

namespace Tests.KChart
{
    public class StrategyPlotTests
    {
        static NativeTradeSignal Signal(NativeSignalType type, double price)
        {
            return new NativeTradeSignal { nSingalType = type, dTradePrice = price, nTradeSize = 1, strategyName = "S1" };
        }

        // Long 1 at 100 on bar 1 and 1 at 110 on bar 2; two covers at 105 on bar 3 close them oldest first:
        // the first wins against bar 1, the second loses against bar 2.
        [Fact]
        public void TwoCoversOnOneBarPairWithTwoOpens()
        {
            var layer = new CTradeSolutionSpi.CLayerTradeSignal { LayerIndex = 1 };
            layer.HandleBarTradeSignal(1, new[] { Signal(NativeSignalType.Buy, 100) });
            layer.HandleBarTradeSignal(2, new[] { Signal(NativeSignalType.Buy, 110) });
            var covers = layer.HandleBarTradeSignal(3, new[] { Signal(NativeSignalType.BuyToCover, 105), Signal(NativeSignalType.BuyToCover, 105) });

            Assert.Equal(new[] { 1L }, covers[0].openDeals.Keys.ToArray());
            Assert.True(covers[0].openDeals[1]);
            Assert.Equal(new[] { 2L }, covers[1].openDeals.Keys.ToArray());
            Assert.False(covers[1].openDeals[2]);
        }

        // A table pushed with its type is cached with its column settings (read back by the table setter),
        // but without its data, which is delivered only once.
        [Fact]
        public void ACachedTableKeepsItsColumnsButNotItsData()
        {
            var cache = new TBPlotItemCache();
            var table = new WrapTBPlotItem { PaintID = 7, Legend = "T1", PlotType = NativeTBPlotItemType.PlotType_Table };
            table.ColumnInfo["价格"] = new CacheColModel { Precision = 3 };
            table.DX.Add(1);
            table.DY.Add(2);
            cache.AddCachePlotItem(table, "rb2510");

            var cached = cache.GetCachePlotItem(7, "T1");
            Assert.Equal(3, cached.ColumnInfo["价格"].Precision);
            Assert.Empty(cached.DX);
            Assert.Empty(cached.DY);
        }

        // A strategy's four default signal settings (buy, sell, short, cover) each style their own mark on the chart.
        [Fact]
        public void StrategySignalSettingsStyleTheirOwnMarks()
        {
            var marks = new BsOpenCoverShape();
            var info = new CIndicatorInfo { Symbles = new CTacticSetting().Symbles.ToList() };
            ChartHelper.SetBsOpenCoverStyle(new CIndicatorGraph(null, info), marks, 0);

            Assert.Equal(Color.Violet, marks.SignalStyle[TradeCommandType.BuyToCover].SignalColor);
        }

        // A table of a price column and the key column, which the strategy shows at position 3: each
        // update puts the key column before the price column again, which moves one place right.
        [Fact]
        public void ATableWhoseKeyColumnSitsPastItsColumnsTakesTheNextUpdate()
        {
            var chart = new SELREREX.TradeChart.TradeChart();
            chart.AddChartDiv(0, true);
            var ts = chart.AddTable("T1", 0);
            var table = new WrapTBPlotItem { PaintID = 7, Legend = "T1", KeyColumn = "代码", Titles = new List<string> { "价格" } };
            table.ColumnInfo["代码"] = new CacheColModel { VisibleIndex = 3 };
            var setter = new PlotTableDataSetter(chart, new TBPlotItemCache());
            setter.SetPlotData(table, "T1", null);
            setter.SetPlotData(table, "T1", null);

            Assert.Equal(2, ts.Columns.Find(it => it.ColumnText == "价格").VisibleIndex);
        }

        // A table of whole numbers (lots) with a dynamic column of prices: both columns are numeric, as in a
        // table of decimals.
        [Fact]
        public void AnIntegerTableAndANumericDynamicColumnAreNumeric()
        {
            var chart = new SELREREX.TradeChart.TradeChart();
            chart.AddChartDiv(0, true);
            var ts = chart.AddTable("T1", 0);
            var table = new WrapTBPlotItem { PaintID = 7, Legend = "T1", DataType = NativeTBLDataType.DataType_Integer2DArray, Titles = new List<string> { "手数" } };
            table.Int2Data.Add(new List<int> { 3 });
            table.DynamicColumnInfo["价格"] = new DynamicColumnModel { ValueType = NativeTBLDataType.DataType_NumericArray };
            new PlotTableDataSetter(chart, new TBPlotItemCache()).SetPlotData(table, "T1", null);

            Assert.Equal(typeof(double), ts.Columns.Find(it => it.ColumnText == "手数").ValueType);
            Assert.Equal(typeof(double), ts.Columns.Find(it => it.ColumnText == "价格").ValueType);
        }

        // A strategy asks to hide a paint it has not drawn (no chart has that paint id): the push
        // goes through and the K-line chart stays shown.
        [Fact]
        public void HidingAPaintThatWasNeverDrawnGoesThrough()
        {
            var view = KLineHistoryTests.OpenChart("rb2599");
            var chart = view.KLineChart;
            var hide = new WrapTBPlotItem { Legend = "$_K_$", PlotShowStatusInfo = new TBPlotShowStatusInfo { ShowStatusType = TBPlotShowStatusType.Paint, Legend = "99", IsHide = true } };
            chart.PushExecute(new BriviVik.Modules.KChart.Views.CIndicatorGraph(chart, new BriviVik.Modules.KChart.Models.CIndicatorInfo { Code = "S1" }), new List<WrapTBPlotItem> { hide });
            Assert.True(chart.tradeChart.Visible);
            view.ViewModel.StartOrStop(false);
            view.Dispose();
        }
    }
}
