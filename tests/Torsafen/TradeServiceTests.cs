using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Torsafen
{
    /// <summary>
    /// Drives 032's DataManager (its authentication service, quote subscription and trade center with
    /// the DataCenter its callbacks fill) on the engine stand-in, with the user, account and contracts
    /// of bin/torsafen.Engine.
    /// </summary>
    public partial class TradeServiceTests
    {
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        private static bool WaitFor(Func<bool> done)
        {
            return SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return done(); }, 20000);
        }

        [Fact]
        public void SignInChecksUserAndPassword()
        {
            IAuthenticationClr authen = DataManager.Instance.AuthenService;
            Assert.True(authen.InitService(NativeLoginFlag.L_ONLINE).Succcess);

            NativeLoginRsp rsp = null;
            var wrong = authen.Login(new NativeLoginData { userName = "demo", password = "wrong" }, ref rsp);
            Assert.Equal(NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, wrong.no);
            Assert.Null(rsp);

            Assert.True(authen.Login(new NativeLoginData { userName = "demo", password = "demo123" }, ref rsp).Succcess);
            Assert.Equal("demo", rsp.userId);
        }

        [Fact]
        public void SubscribedQuoteReachesDataCenter()
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            dm.SubscribeMarketData(new List<long> { Rebar.id });
            var quotes = dm.DataCenter.MarketDataDeepLevelData;
            Assert.True(WaitFor(() => quotes.CodeDics.TryGetValue(Rebar.id, out var tick) && tick.Last > 0));
        }

        [Fact]
        public void OrderFillsAtQuotedPrice()
        {
            var dm = DataManager.Instance;
            ITradeCenterClr center = dm.TradeCenterClr;
            List<TradeUser> accounts;
            center.GetAccountList(out accounts);
            var account = accounts.Single();
            Assert.True(center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(WaitFor(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null));

            Func<long> longTotal = () => dm.DataCenter.PsData.GetPositionSizeList(account.accountIndex).Where(p => p.codeId.id == Rebar.id).Sum(p => p.Long.total);
            var trades = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex);
            long before = longTotal();

            var order = new PlaceOrder { quantity = 2, detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open } };
            Assert.True(center.ReqPlaceOrder(order).Succcess);
            // An earlier test's late fill may come in meanwhile: this order's is a fill of its 2 lots at a price.
            Assert.True(WaitFor(() => dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Except(trades).Any(trade => trade.tradeVolume == 2 && trade.tradePrice > 0) && longTotal() >= before + 2));
        }

        // A buy limit below the quote rests until a pushed tick reaches its price (rb2510's ticks run from 3242 to 3256,
        // 500 ms apart); then it fills there: the order is reported filled and the long position grows.
        [Fact]
        public void RestingLimitOrderFillsWhenTheQuoteReachesIt()
        {
            var dm = DataManager.Instance;
            var account = Tests.ModulesTrade.AlgorithmOrderSplitTests.SignIn();
            dm.SubscribeMarketData(new List<long> { Rebar.id });
            Assert.True(WaitFor(() => dm.DataCenter.MarketDataDeepLevelData.CodeDics.TryGetValue(Rebar.id, out var tick) && tick.Last > 3247));
            Func<long> longTotal = () => dm.DataCenter.PsData.GetPositionSizeList(account.accountIndex).Where(p => p.codeId.id == Rebar.id).Sum(p => p.Long.total);
            long before = longTotal();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            var trades = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).ToList();

            var order = new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3245 } };
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(order).Succcess);

            Assert.True(SpinWait.SpinUntil(() => longTotal() == before + 1, 20000));
            Assert.True(WaitFor(() => dm.DataCenter.OrderData.GetOrderEntityList().Any(o => !known.Contains(o.OrderNo) && o.Price == 3245 && o.Status == OrderStatus.Filled && o.FillPrice <= 3245)));
            // The fill reaches the trade list on the data centre's next pass (up to 5 s).
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Except(trades).Any(t => t.tradePrice <= 3245), 20000));
        }

        // An order window sends its next order with the same PlaceOrderData (034 TradeHelper.MultiOrderCal): a buy
        // resting at 3200 keeps its price and stays unfilled over the next ticks while a buy at 3300 from it fills.
        [Fact]
        public void RestingOrderKeepsItsPriceWhenTheSenderReusesItsOrderData()
        {
            var dm = DataManager.Instance;
            Tests.ModulesTrade.AlgorithmOrderSplitTests.SignIn();
            dm.SubscribeMarketData(new List<long> { Rebar.id });
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            Func<IEnumerable<OrderEntity>> sent = () => dm.DataCenter.OrderData.GetOrderEntityList().Where(o => !known.Contains(o.OrderNo));

            var detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3200 };
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = detail }).Succcess);
            Assert.True(WaitFor(() => sent().Any(o => o.Price == 3200 && o.Status == OrderStatus.Unfilled)));
            var first = sent().First(o => o.Price == 3200);
            detail.price = 3300;
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = detail }).Succcess);
            Assert.True(WaitFor(() => sent().Any(o => o.OrderNo != first.OrderNo && o.Price == 3300 && o.Status == OrderStatus.Filled)));

            // Ticks come every 500 ms: over three of them the first order stays as it was.
            Func<OrderEntity> now = () => sent().Single(o => o.OrderNo == first.OrderNo);
            Assert.False(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return now().Status != OrderStatus.Unfilled || now().Price != 3200; }, 1500));
            Assert.True(dm.TradeCenterClr.ReqCancelOrder(new CancelOrder { tradeAcc = first.TradeAccount, codeId = Rebar, localOrderNo = first.LocalOrderNo }).Succcess);
        }
    }
}
