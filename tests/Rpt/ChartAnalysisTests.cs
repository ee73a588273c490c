using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using torsafen;
using Xunit;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace Tests.Rpt
{
    /// <summary>图表分析's 统计报告 (029 ChartAnalysisViewModel.GetReportTableData) of a report of known fills.</summary>
    public class ChartAnalysisTests
    {
        /// <summary>
        /// Three days over two weeks, the closed profit after each fill: Mon 0, 100; Tue 100, -30; next Mon -30, 50. The largest
        /// drawdown is 100 to -30; the days made 100, -130, 80 (two won, the last two under the high of 100), the weeks -30, 80.
        /// </summary>
        [Fact]
        public void TableShowsTheLargestDrawdownAndTheTermsOfTheFills()
        {
            var monday = new DateTime(2025, 3, 3, 10, 0, 0);
            var fills = new[] { 0, 100, 100, -30, -30, 50 }.Select((profit, i) => new KeyValuePair<torsafen.FutureBiz.Trade, double>(
                new torsafen.FutureBiz.Trade { tradeTime = monday.AddDays(new[] { 0, 1, 7 }[i / 2]).AddHours(i % 2) }, profit));
            CNativePerformReport report;
            lock (StandInEngine.Fills)
            {
                var kept = StandInEngine.Fills.ToList();
                StandInEngine.Fills.Clear();
                StandInEngine.Fills.AddRange(fills);
                report = new CNativePerformReport(new NativeCalcSetting());
                StandInEngine.Fills.Clear();
                StandInEngine.Fills.AddRange(kept);
            }
            var vm = new ChartAnalysisViewModel();
            SynchronizationContext.SetSynchronizationContext(null);
            Assert.True(vm.SetData(report).Result);

            var cells = vm.GetReportTableData().SectionDatas.SelectMany(s => s.ItemInfos).ToDictionary(i => i.Caption, i => i.ValueText);
            Assert.Equal("130.00", cells["最大回撤"]);
            Assert.Equal("2025-03-03 11:00:00", cells["最大回撤高点时间"]);
            Assert.Equal("2025-03-04 11:00:00", cells["最大回撤低点时间"]);
            Assert.Equal(new[] { "3", "2", "1" }, new[] { "交易日数", "交易周数", "交易月数" }.Select(c => cells[c]));
            Assert.Equal(new[] { "2", "1", "1" }, new[] { "盈利日数", "盈利周数", "盈利月数" }.Select(c => cells[c]));
            Assert.Equal("2", cells["未创新高交易日数"]);
            Assert.Equal("-130.00", cells["最大日亏损"]);
        }
    }
}
