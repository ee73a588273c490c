using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Smart
{
    /// <summary>
    /// The trade detail dialog (成交明细, 034 TradeFinishedDetailViewModel) as the data centre's trade changes reach it.
    /// </summary>
    public class TradeFinishedDetailTests
    {
        [Fact]
        public void AnUpdatedTradeIsShownOnceAndAnotherTradeIsAddedBesideIt()
        {
            var account = new NativeTradeAccountID(new NativeInterLoginId { id = "u880001", hashCode = 1 }, "880001", "880001", 1, NativeMarketType.CHNFutureMarket);
            var rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            var first = new Trade { tradeAcc = account, codeId = rebar, tradeNo = "T1", direct = Direct.Buy, volume = 1, tradePrice = 3100 };
            var second = new Trade { tradeAcc = account, codeId = rebar, tradeNo = "T2", direct = Direct.Sell, volume = 2, tradePrice = 3110 };
            // The settings the program loads at start (TBMarket's App and the login form).
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            var vm = new TradeFinishedDetailViewModel(null);
            vm.TradeEntityList.Add(new TradeEntity(first, null));

            vm.TradeDataChanged(new TradeDataArgs { Action = DataCollectionChangedAction.AddOrUpdate, ChangedTEList = new List<TradeEntity> { new TradeEntity(first, null) } });
            vm.TradeDataChanged(new TradeDataArgs { Action = DataCollectionChangedAction.AddOrUpdate, ChangedTEList = new List<TradeEntity> { new TradeEntity(second, null) } });

            Assert.Equal(new[] { "T1", "T2" }, vm.TradeEntityList.Select(t => t.TradeNo).OrderBy(n => n));
        }
    }
}
