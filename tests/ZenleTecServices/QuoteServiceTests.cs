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
        // QuoteService reads the last quote; while the contract has no quote yet the caller gets an error.
        [Fact]
        public void LastMarketDataComesFromDepthQuotes()
        {
            var codeId = new NativeCodeID("m2509", NativeExchange.DCE, 1002);
            var key = new GoodsKey(codeId);
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.AddOrUpdateTickDeepLevel(new ContractPropertyEntity(codeId), false);
            var data = new NativeDepthMarketData();
            Assert.NotEmpty(QuoteService.Instance.GetLastMarketData(key, ref data));
            Assert.Equal(0, data.last);

            var depth = new DepthQuoteService(DataManager.Instance.DataCenter);
            int handle = DataManager.Instance.MarketDataCenter.registerSpi(depth);
            DataManager.Instance.MarketDataCenter.subscribeSnapshot(handle, new List<NativeCodeID> { codeId });

            Assert.Equal("", QuoteService.Instance.GetLastMarketData(key, ref data));
            Assert.Equal(2984, data.last);
            List<NativeTickDeepLevel> ticks = null;
            QuoteService.Instance.GetLastMarketDatas(new List<NativeCodeID> { codeId }, ref ticks);
            Assert.Equal(2984, ticks[0].last);
        }
    }
}
