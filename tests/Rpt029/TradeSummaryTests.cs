using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace Tests.Rpt029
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
            var vm = new TradeSummaryViewModel();
            Assert.True(vm.SetData(spi.Report).Result);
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
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 5000));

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
