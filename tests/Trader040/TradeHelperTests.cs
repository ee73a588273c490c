using DalnoTia.Modules.Trader.Common;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Trader040
{
    public class TradeHelperTests
    {
        [Fact]
        public void QuantityRoundsDownToTheLotGrid()
        {
            Assert.Equal(300, TradeHelper.RoundQuantity(350, 100, 100));
            Assert.Equal(0, TradeHelper.RoundQuantity(50, 100, 100));
            Assert.Equal(137, TradeHelper.RoundQuantity(137.9, 100, 0));
        }

        [Fact]
        public void AccountRowTakesItsOrdersQuantityAndDirection()
        {
            var code = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            var acc = new NativeTradeAccountID(new NativeInterLoginId("880001", 1), "880001", "9999", 1, NativeMarketType.CHNFutureMarket);
            var row = new BriviVik.Modules.Entities.TradeAccPositionEntity(acc, code);
            var order = new BriviVik.Modules.Entities.PlaceOrderEntity(new PlaceOrder { tradeAcc = acc, quantity = 2, detail = new PlaceOrderData { codeId = code, direct = Direct.Buy, psType = PositionType.Open } });

            TradeHelper.SetTradeAccPositionQuantity(new[] { row }, new[] { order });

            Assert.Equal(2, row.Quantity);
            Assert.Equal(Direct.Buy, row.Direct);
        }

        [Fact]
        public void CloneGivesEachAccountItsOwnOrder()
        {
            var src = new PlaceOrderData { codeId = new NativeCodeID("IF2110", NativeExchange.CFFE, 7), direct = Direct.Sell, psType = PositionType.Cover, appointFillVolume = 3, price = 4000.2, offset = 2, orderSource = "交易师" };
            src.fillCodeIds.Add(src.codeId);
            var copy = src.Clone();
            copy.codeId = new NativeCodeID("IC2110", NativeExchange.CFFE, 8);

            Assert.Equal(7, src.codeId.id);
            Assert.Equal(Direct.Sell, copy.direct);
            Assert.Equal(PositionType.Cover, copy.psType);
            Assert.Equal(3, copy.appointFillVolume);
            Assert.Equal(4000.2, copy.price);
            Assert.Equal("交易师", copy.orderSource);
            Assert.Empty(copy.fillCodeIds);
        }
    }
}
