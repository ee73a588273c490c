using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace Tests.Rpt
{
    /// <summary>
    /// The strategy report's trade summary (029 TradeSummaryViewModel) of the stand-in account's report, before and
    /// after a round trip in a contract no other test trades.
    /// </summary>
    public class TradeSummaryTests
    {
        private static readonly NativeCodeID CSI300 = new NativeCodeID("IF2507", NativeExchange.CFFE, 1003);

        private class ReportSpi : CNativeReportComboSpi
        {
            public CNativePerformReport Report;
            public override void onPerformReport(CNativePerformReport report) { Report = report; }
        }

        private static NativeSummary Summary()
        {
            var spi = new ReportSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting(), spi);
            return Summary(spi.Report);
        }

        private static NativeSummary Summary(CNativePerformReport report)
        {
            var vm = new TradeSummaryViewModel();
            Assert.True(vm.SetData(report).Result);
            return vm.Summary;
        }

        [Fact]
        public void RoundTripCountsOneTradeWithItsProfit()
        {
            var dm = DataManager.Instance;
            ITradeCenterClr center = dm.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            Assert.True(center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 20000));

            var before = Summary();
            // Both sent as 快速下单 sends them, 自动开平: the buy opens, the sell closes.
            var open = center.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = CSI300, direct = Direct.Buy, psType = PositionType.CoverAutoOpenClose } });
            var cover = center.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = CSI300, direct = Direct.Sell, psType = PositionType.CoverAutoOpenClose } });
            Assert.True(open.Succcess && cover.Succcess);
            Trade[] fills = null;
            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return (fills = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Where(t => t.codeId.id == CSI300.id).ToArray()).Length >= 2; }, 20000));
            double profit = (fills.Last(t => t.direct == Direct.Sell).tradePrice - fills.Last(t => t.direct == Direct.Buy).tradePrice) * 300;

            var after = Summary();
            Assert.Equal(before.nTradeCount + 1, after.nTradeCount);
            Assert.Equal(profit, after.dNetProfit - before.dNetProfit, 6);
            Assert.Equal(profit > 0 ? before.nGainTradeCount + 1 : before.nGainTradeCount, after.nGainTradeCount);
            Assert.Equal((double)after.nGainTradeCount / after.nTradeCount, after.dWinRate, 6);
        }

        private static readonly NativeCodeID SoymealPut = new NativeCodeID("m2509-P-3000", NativeExchange.DCE, 1008);

        private class OutlineSpi : ReportSpi
        {
            public NativeOutlineReportData Total;
            public override void onOutLineReport(NativeGroupKey groupKey, NativeOutlineReport report) { if (string.IsNullOrEmpty(groupKey.group_name)) Total = report.stOutlineReportData; }
        }

        /// <summary>Signs the account in and makes a round trip of one lot of the put (自动开平), its quote moving down in between: a loss.</summary>
        private static void LosingRoundTrip()
        {
            var dm = DataManager.Instance;
            ITradeCenterClr center = dm.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = accounts.Single().accountIndex, psw = "880001" } });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(accounts.Single().accountIndex) != null, 20000));
            var put = StandInEngine.Find(SoymealPut);
            double bought = StandInEngine.Quote(put).last;
            foreach (var direct in new[] { Direct.Buy, Direct.Sell })
            {
                int fills = StandInEngine.Fills.Count;
                Assert.True(center.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = SoymealPut, direct = direct, psType = PositionType.CoverAutoOpenClose } }).Succcess);
                Assert.True(SpinWait.SpinUntil(() => StandInEngine.Fills.Count > fills, 20000));
                while (direct == Direct.Buy && StandInEngine.NextTick(put).last >= bought) { }
            }
        }

        /// <summary>Two losing trades in a row: the summary's longest losing run counts them, the outline's 平均利润 is the net profit over the trades.</summary>
        [Fact]
        public void TwoLossesInARowAreALosingRunAndTheAverageIsTheNetProfitPerTrade()
        {
            LosingRoundTrip();
            LosingRoundTrip();

            var spi = new OutlineSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting(), spi);
            Assert.True(Summary(spi.Report).nMaxConsLossCount >= 2);
            Assert.Equal(spi.Total.dNetProfit / spi.Total.nTradeCount, spi.Total.dAvgNetProfit, 6);
        }

        /// <summary>The report's capital is its setting's 最大投入资金: half the capital doubles the net value's change.</summary>
        [Fact]
        public void NetValueFollowsTheMaximumCapital()
        {
            LosingRoundTrip();

            var spi = new ReportSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting { dMaxCash = 1000000 }, spi);
            var full = Summary(spi.Report);
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting { dMaxCash = 500000 }, spi);
            var half = Summary(spi.Report);
            Assert.NotEqual(0, full.dNetProfit);
            Assert.Equal(2 * (full.dNetValue - 1), half.dNetValue - 1, 9);
        }

        [Fact]
        public void SummaryPageListsTheSummaryFigures()
        {
            var spi = new ReportSpi();
            new CNativeReportCombo(NativeReportWorkType.EReport_Analysis).StartGenerate(new List<int> { 1 }, new NativeCalcSetting(), spi);
            var page = new TradeSummaryUC();
            // The page's awaits go on off this thread, which runs no message loop.
            SynchronizationContext.SetSynchronizationContext(null);
            page.SetData(spi.Report).Wait();

            // The summary keeps its figures in fields: the page lists each by name with its value.
            var grid = page.Controls.OfType<System.Windows.Forms.DataGridView>().Single();
            var row = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "nTradeCount");
            Assert.Equal(spi.Report.getSummary().nTradeCount, row.Cells[1].Value);
        }
    }
}
