using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Common;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Smart
{
    /// <summary>
    /// The shown position and trade account lists of the trade panels, as the data centre's Remove events
    /// reach them (034 TradeHelper.RefreshPositionData, CommonHelper.RefreshTradeAccountData).
    /// </summary>
    public class ShownListRemoveTests
    {
        private static NativeTradeAccountID Account(string tradeId, int hash) =>
            new NativeTradeAccountID(new NativeInterLoginId { id = "u" + tradeId, hashCode = hash }, tradeId, tradeId, hash, NativeMarketType.CHNFutureMarket);

        private static PositionSizeEntity Position(string tradeId, int hash, string code)
        {
            var record = new PositionSizeRecord { tradeAcc = Account(tradeId, hash), codeId = new NativeCodeID(code, NativeExchange.SHFE, code == "rb2510" ? 1001 : 1002) };
            record.Long.total = 2;
            return new PositionSizeEntity(record, null);
        }

        [Fact]
        public void RemovingAPositionTheListDoesNotShowLeavesTheListAsItWas()
        {
            var shown = Position("880001", 1, "rb2510");
            var list = new List<PositionSizeEntity> { shown };

            TradeHelper.RefreshPositionData(list, new List<PositionSizeEntity> { Position("880002", 2, "cu2510") }, true);

            Assert.Same(shown, Assert.Single(list));
        }

        [Fact]
        public void RemovingATradeAccountTheListDoesNotShowLeavesTheListAsItWas()
        {
            var shown = new TradeAccountEntity(Account("880001", 1));
            var list = new ObservableCollection<TradeAccountInfo> { new TradeAccountInfo { TradeAccountEntity = shown } };

            CommonHelper.RefreshTradeAccountData(list, new TradeAccountEntity(Account("880002", 2)), new List<TradeUserEntity>(), true);

            Assert.Same(shown, Assert.Single(list).TradeAccountEntity);
        }
    }
}
