using System.Collections.Generic;
using torsafen;
using Xunit;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Quote;

namespace Tests.ZenleTecServices
{
    public class QuoteServiceTests
    {
        // A snapshot from the engine stand-in (ticks.csv) lands in DataManager's depth quote cache, where
        // QuoteService reads the last quote; for a contract with no quote yet the caller gets an error.
        [Fact]
        public void LastMarketDataComesFromDepthQuotes()
        {
            var unquoted = new NativeCodeID("m2601", NativeExchange.DCE, 9999);
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.AddOrUpdateTickDeepLevel(new ContractPropertyEntity(unquoted), false);
            var data = new NativeDepthMarketData();
            Assert.NotEmpty(QuoteService.Instance.GetLastMarketData(new GoodsKey(unquoted), ref data));
            Assert.Equal(0, data.last);

            var codeId = new NativeCodeID("m2509", NativeExchange.DCE, 1002);
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.AddOrUpdateTickDeepLevel(new ContractPropertyEntity(codeId), false);
            var depth = new DepthQuoteService(DataManager.Instance.DataCenter);
            int handle = DataManager.Instance.MarketDataCenter.registerSpi(depth);
            DataManager.Instance.MarketDataCenter.subscribeSnapshot(handle, new List<NativeCodeID> { codeId });

            Assert.Equal("", QuoteService.Instance.GetLastMarketData(new GoodsKey(codeId), ref data));
            Assert.InRange(data.last, 2900, 3100);
            List<NativeTickDeepLevel> ticks = null;
            QuoteService.Instance.GetLastMarketDatas(new List<NativeCodeID> { codeId }, ref ticks);
            Assert.Equal(data.last, ticks[0].last);
        }

        // A deal list that subscribes again after its callback was unregistered (027 DealDetailsViewModel's
        // Resubscribe after Cleanup) leaves a subscription for a gone callback: the quote timer passes it and
        // goes on pushing the other subscriptions' ticks.
        [Fact]
        public void TickForADealListWhoseCallbackIsGonePasses()
        {
            var center = DataManager.Instance.MarketDataCenter;
            var codeId = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            var deals = new BriviVik.Modules.KChart.Services.DealListsService(null);
            deals.RegisterSpi();
            deals.UnregisterSpi();
            center.subscribeDealLists(deals.SpiID, new NativeMDQuery { codeID = codeId });
            var depth = new DepthQuoteService(DataManager.Instance.DataCenter);
            int handle = center.registerSpi(depth);
            center.subscribeQuote(handle, new List<NativeCodeID> { codeId });
            var quotes = DataManager.Instance.DataCenter.MarketDataDeepLevelData;
            Assert.True(System.Threading.SpinWait.SpinUntil(() => quotes.CodeDics.TryGetValue(codeId.id, out var tick) && tick.Last > 0, 20000));
            center.unregisterSpi(handle);
        }
    }
}
