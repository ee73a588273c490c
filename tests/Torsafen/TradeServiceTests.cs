using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Torsafen
{
    /// <summary>
    /// Drives torsafen's service surface the way 032's DataManager does (CAuthenticationWrapper,
    /// CServiceFactory.CreateService and the quote agent and trade center it hands out), on the engine
    /// stand-in with the user, account and contracts of bin/torsafen.Engine.
    /// </summary>
    public class TradeServiceTests
    {
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        [Fact]
        public void SignInChecksUserAndPassword()
        {
            IAuthenticationClr authen = new CAuthenticationWrapper();
            Assert.True(authen.InitService(NativeLoginFlag.L_ONLINE).Succcess);

            NativeLoginRsp rsp = null;
            var wrong = authen.Login(new NativeLoginData { userName = "demo", password = "wrong" }, ref rsp);
            Assert.Equal(NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, wrong.no);
            Assert.Null(rsp);

            Assert.True(authen.Login(new NativeLoginData { userName = "demo", password = "demo123" }, ref rsp).Succcess);
            Assert.Equal("demo", rsp.userId);
        }

        [Fact]
        public void SubscribedQuoteArrives()
        {
            IQuoteAgentClr quotes = CServiceFactory.CreateService().GetQuoteAgent();
            var spi = new DepthSpi();
            int handle = quotes.registerSpi(spi);
            quotes.subscribeQuote(handle, new List<NativeCodeID> { Rebar });
            Assert.True(spi.Arrived.Wait(5000));
            quotes.unregisterSpi(handle);
            Assert.Equal(Rebar.id, spi.Last.id);
            Assert.True(spi.Last.last > 0);
        }

        [Fact]
        public void OrderFillsAtQuotedPrice()
        {
            ITradeCenterClr center = CServiceFactory.CreateService().GetTradeCenter();
            var cb = new TradeCallback();
            center.SetTradeDataCallback(cb);
            List<TradeUser> accounts;
            center.GetAccountList(out accounts);
            var account = accounts.Single();

            center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } });
            Assert.True(cb.Capital.Wait(5000));
            Assert.Equal(0, cb.LoginResult.errCode);

            var order = new PlaceOrder { quantity = 2, detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open } };
            Assert.True(center.ReqPlaceOrder(order).Succcess);
            Assert.True(cb.Filled.Wait(5000));
            Assert.Equal(2, cb.Trade.tradeVolume);
            Assert.Equal(cb.Trade.tradePrice, cb.Position.Long.avgPrice);
            Assert.True(cb.Position.Long.total >= 2);
        }

        private class DepthSpi : CNativeDepthSpi
        {
            public readonly ManualResetEventSlim Arrived = new ManualResetEventSlim();
            public NativeTickDeepLevel Last;
            public void onQuote(NativeTickDeepLevel level) { Last = level; Arrived.Set(); }
            public void onSnapshot(List<NativeTickDeepLevel> levels) { }
            public void onHistoryPeriod(NativeDatePeriod period) { }
            public void onProgress(NativeSnapshotProgress progress) { }
        }

        private class TradeCallback : ITradeDataCallbackClr
        {
            public readonly ManualResetEventSlim Capital = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Filled = new ManualResetEventSlim();
            public RspResult LoginResult;
            public Trade Trade;
            public PositionSizeRecord Position;
            public void OnUserLogin(NativeInterLoginId id, RspResult r) { LoginResult = r; }
            public void OnAddAccount(Capital accInfo) { Capital.Set(); if (Position != null) Filled.Set(); }
            public void OnAddTrade(Trade trade) { Trade = trade; }
            public void OnAddPositionsize(PositionSizeRecord ps) { Position = ps; }
            public void OnConnected(NativeInterLoginId id) { }
            public void OnDisconnected(NativeInterLoginId id, String reason) { }
            public void OnPassiveDisconnected(NativeInterLoginId id, String reason) { }
            public void OnUserDetailStatus(NativeInterLoginId id, NativeAccountStatus status) { }
            public void OnAddTradeAccount(NativeTradeAccountID a) { }
            public void OnDelTradeAccount(NativeTradeAccountID a) { }
            public void OnUserLogout(NativeInterLoginId id, RspResult r) { }
            public void OnDelAccount(NativeInterLoginId id) { }
            public void OnDelAccount(Capital capital) { }
            public void OnAddOrder(Order order) { }
            public void OnAddOrderBatch(List<Order> orderList) { }
            public void OnDelOrder(Order order) { }
            public void OnAddTradeBatch(List<Trade> tradeList) { }
            public void OnDelTrade(Trade trade) { }
            public void OnAddPositionsizes(List<PositionSizeRecord> psList) { }
            public void OnDelPositionsize(PositionSizeRecord ps) { }
            public void OnChangePassword(NativeInterLoginId id, RspResult r) { }
            public void OnRspInsertOrder(PlaceOrder placeOrder, RspResult r) { }
            public void OnRspCancelOrder(CancelOrderRsp cancelOrder, RspResult r) { }
            public void OnRspError(NativeInterLoginId id, RspResult error) { }
            public void OnRspQryAccountregister(AccountregisterFieldClr rsp) { }
            public void OnRspBankCard(BankCardClr error) { }
            public void OnRspFromFutureToBankByFuture(RspResult error) { }
            public void OnRspFromBankToFutureByFuture(RspResult error) { }
            public void OnRspQryTransferSerial(NotifyTransferSerialFieldClr rsp) { }
            public void OnRspQueryBankBalanceByFuture(RspResult error) { }
            public void OnRspCFMMCTradingAccountToken(NativeCFMMCTradingAccountTokenRsp rsp, RspResult r) { }
        }
    }
}
