using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.KChart.Views.Chart;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.KChart
{
    public class KLineHistoryTests
    {
        private static KLineDataModel Bar(long time, double open, double high, double low, double close)
        {
            return new NativeKLineData { Time = time, OpenPrice = open, HighPrice = high, LowPrice = low, ClosePrice = close, Vol = 10 };
        }

        // History bars go into the layer's OHLC columns one row per bar time; a bar whose time is
        // already there overwrites its row, and the caller's list is emptied.
        [Fact]
        public void HistoryBarsFillTheLayerColumnsAndRepeatedTimesOverwrite()
        {
            // Login loads these settings before any chart opens; here they are the defaults.
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new GeneralSettings();
            SysGlobals.GlSysSettings.SysFacadeSettings = new FacadeSettings();
            SysGlobals.GlSysSettings.SysTradeSettings = new TradeSettings();
            var chart = new KLineChart();
            var graph = chart.CreateMasterGraph(0, 0, new NativeCodeID { code = "rb2410" }, ETerm.Minitus, 1, 0);
            var bars = new List<KLineDataModel> { Bar(202401020901, 10, 12, 9, 11), Bar(202401020902, 11, 15, 10, 14), Bar(202401020903, 14, 14, 8, 9) };
            chart.UpdateHistoryDataToGraph(graph, bars);
            Assert.Empty(bars);
            chart.UpdateHistoryDataToGraph(graph, new List<KLineDataModel> { Bar(202401020903, 14, 16, 8, 15) });

            var table = chart.tradeChart.DataSource.Default;
            Assert.Equal(3, table.RowCount);
            Assert.Equal(15.0, chart.tradeChart.GetValue("HIGH0", 1));
            Assert.Equal(8.0, chart.tradeChart.GetValue("LOW0", 2));
            Assert.Equal(15.0, chart.tradeChart.GetValue("CLOSE0", 2));
        }
    }
}
