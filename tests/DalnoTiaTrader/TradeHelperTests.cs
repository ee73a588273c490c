using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Model;
using DalnoTia.Modules.Trader.Services;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.DalnoTiaTrader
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

        // 交易倍数 of the futures accounts (as the phone's futures request reads them) with a stock and a futures account
        // signed in: only the futures account is listed.
        [Fact]
        public void FuturesMultiplesListOnlyFuturesAccounts()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadSysSettings();
            var user = new NativeInterLoginId("u69", 69);
            var future = new NativeTradeAccountID(user, "880063", "a", 63, NativeMarketType.CHNFutureMarket);
            var stock = new NativeTradeAccountID(user, "880064", "b", 64, NativeMarketType.CHNStockMarket);
            DataManager.Instance.DataCenter.TradeAccountData.AddTradeAccount(future);
            DataManager.Instance.DataCenter.TradeAccountData.AddTradeAccount(stock);

            var listed = new TradeMultiManager(EShowTradeAccountMode.Future).GetTradeMulti().Datas.Select(x => x.Acc.tradeId).ToArray();
            DataManager.Instance.DataCenter.TradeAccountData.DeleteTradeAccount(future);
            DataManager.Instance.DataCenter.TradeAccountData.DeleteTradeAccount(stock);

            Assert.Contains("880063", listed);
            Assert.DoesNotContain("880064", listed);
        }

        // 合约调仓 by an imported weight for one account of a user: rebar held by the user's other account gives this
        // account, which holds and has nothing, nothing to buy.
        [Fact]
        public void CustomImportSizesAnAccountByItsOwnPositions()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            var rebar = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("rb2510.SHFE");
            SubscribeHelper.SubscribeMarketData(rebar.id);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.GetTickDeepLevelEntity()?.Last > 0; }, 20000));
            var user = new NativeInterLoginId("u68", 68);
            var empty = new NativeTradeAccountID(user, "880061", "a", 61, NativeMarketType.CHNFutureMarket);
            var other = new NativeTradeAccountID(user, "880062", "b", 62, NativeMarketType.CHNFutureMarket);
            var held = new PositionSizeEntity(new PositionSizeRecord { tradeAcc = other, codeId = rebar, Long = new PositionSize { total = 100, availablePosition = 100 }, Short = new PositionSize() }, DataManager.Instance.NativeCodeProperty) { TotalMarketValue = 4000000 };
            var import = new TradeCustomImportData { Flag = ETradeCustomImportFlag.Weight };
            import.Items.Add(new TradeCustomImportDataItem(rebar, 1));

            var orders = TradeHelper.GetCustomPoList(new List<PositionSizeEntity> { held }, new AdjustPositionPara { AdjustPositionType = AdjustPositionType.CodeIdType }, new[] { empty }, import);
            SubscribeHelper.UnSubscribeMarketData(rebar.id);

            Assert.True(import.Items[0].UnitMarket > 0);
            Assert.Empty(orders);
        }
    }
}
