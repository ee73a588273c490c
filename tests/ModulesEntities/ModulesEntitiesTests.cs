using System;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.ModulesEntities
{
    public class ModulesEntitiesTests
    {
        // The account list shows an account as signed in once the engine has logged it in or later.
        [Fact]
        public void LoginStatusFollowsEngineAccountStatus()
        {
            Assert.Equal(ETradeUserLoginStatu.Logined, TradeUserEntity.ConverToLoginStatu(NativeAccountStatus.AS_ON_SERVICE));
            Assert.Equal(ETradeUserLoginStatu.UnLogined, TradeUserEntity.ConverToLoginStatu(NativeAccountStatus.AS_LOGOUT));
            Assert.Equal(ETradeUserLoginStatu.LoginOrLogouting, TradeUserEntity.ConverToLoginStatu(NativeAccountStatus.AS_CONNCTING));
        }

        // An order's new report (here its cancel) is told to the lists that hold the order, so the order lists'
        // real-time sources show the new status without another change of the list.
        [Fact]
        public void OrderReportIsToldToTheListsHoldingTheOrder()
        {
            var order = new OrderEntity(new Order { status = OrderStatus.Unfilled, quantity = 1 });
            var list = new System.ComponentModel.BindingList<OrderEntity> { order };
            int changes = 0;
            list.ListChanged += (s, e) => changes++;
            order.SetOrder(new Order { status = OrderStatus.Cancelled, quantity = 1 });
            Assert.Equal(OrderStatus.Cancelled, list[0].Status);
            Assert.True(changes > 0);
        }

        // A contract is a main continuous (888) contract when the engine's code type says so; the default
        // contract of components that open without one is picked by this flag.
        [Fact]
        public void MainContinuousContractIsTB888()
        {
            var main = new ContractPropertyEntity(new NativeCodeProperty { futureProperty = new NativeFutureProperty { codeType = NativeFutureCodeType.FCT888 } });
            var normal = new ContractPropertyEntity(new NativeCodeProperty { futureProperty = new NativeFutureProperty { codeType = NativeFutureCodeType.FCTNormal } });

            Assert.True(main.IsTB888);
            Assert.False(normal.IsTB888 || normal.IsTB000);
        }

        // An order row shows what is still open: ordered minus filled.
        [Fact]
        public void OrderRowShowsRemainingVolume()
        {
            var order = new Order { localOrderNo = "12", quantity = 5, fillAmount = 2, detail = new PlaceOrderData { direct = Direct.Sell } };
            var entity = new OrderEntity(order);

            Assert.Equal(3, entity.SurplusVolume);
            Assert.Equal(12, entity.Index);
            Assert.Equal(Direct.Sell, entity.Direct);
        }

        // The place-order panel keeps one row per account and contract.
        [Fact]
        public void AccountPositionRowsMatchOnAccountAndContract()
        {
            var acc = new NativeTradeAccountID { tradeId = "8001" };
            var rb = new NativeCodeID { code = "rb2501" };
            var row = new TradeAccPositionEntity(acc, rb) { Quantity = 3 };

            Assert.True(row.Equals(new TradeAccPositionEntity(acc, rb)));
            Assert.False(row.Equals(new TradeAccPositionEntity(acc, new NativeCodeID { code = "hc2501" })));
        }

        // Margin and securities sides count with buy and sell.
        [Fact]
        public void CreditDirectionsCountAsBuyOrSell()
        {
            Assert.True(Direct.MarginBuying.IsBuy());
            Assert.True(Direct.ShortSelling.IsSell());
            Assert.False(Direct.ReturnFund.IsBuy() || Direct.ReturnFund.IsSell());
        }

        // A signal whose two deals fall in the same second (deal times in ms) still shows, with one open-deal time.
        [Fact]
        public void SignalWithTwoDealsInOneSecondIsShown()
        {
            var signal = new TradeSignal { strategyName = "MA", quantity = 2, openDeals = new System.Collections.Generic.Dictionary<long, bool> { { 1700000000100, true }, { 1700000000900, true } } };
            var entity = new TradeSignalEntity(signal);
            Assert.Equal("MA", entity.StrategyName);
            Assert.Single(entity.OpenDeals);
        }
    }
}
