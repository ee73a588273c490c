using System.Linq;
using System.Threading;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.Account;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Smart
{
    /// <summary>
    /// 一键全撤 (CancelAllOrder) on the engine stand-in's simulated account, signed in as in tests/DalnoTiaAccount,
    /// with the order changes handed to its view model as its screen hands them on.
    /// </summary>
    public class CancelAllOrderTests
    {
        private static readonly DataManager dm = DataManager.Instance;
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        // An open order placed while 一键全撤 is open, on a contract that none of its listed orders uses, shows in
        // its list.
        [Fact]
        public void AnOpenOrderOnANewContractShows()
        {
            dm.Init(false);
            Tests.DalnoTiaAccount.AccountListsTests.SignIn();
            var csi300 = new NativeCodeID("IF2507", NativeExchange.CFFE, 1003);
            var vm = new CancelAllOrder().ViewModel;
            vm.OrderDataChanged = vm.OnOrderDataChanged;
            Assert.DoesNotContain(vm.ContractPropertyList, c => c.CodeID.id == csi300.id);

            // A buy limit below the quote stays open.
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = csi300, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3500 } }).Succcess);
            OrderEntity shown = null;
            Assert.True(SpinWait.SpinUntil(() => (shown = vm.OrderEntityList.ToList().FirstOrDefault(o => o.CodeID.id == csi300.id)) != null, 20000));
            vm.DirectCancelOrderCmd.Execute(shown);
        }

        // An account that signs in while 一键全撤 is open (the data centre adds it again) stays listed once in the screen.
        [Fact]
        public void AnAccountSignedInWhileOpenStaysListed()
        {
            dm.Init(false);
            Tests.DalnoTiaAccount.AccountListsTests.SignIn();
            var form = new System.Windows.Forms.Form();
            var view = new CancelAllOrder();
            form.Controls.Add(view);
            form.Show();
            var account = dm.DataCenter.TradeAccountData.GetTradeAccountIDs().Single();

            dm.DataCenter.TradeAccountData.AddTradeAccount(account);
            for (int i = 0; i < 10; i++) { System.Windows.Forms.Application.DoEvents(); Thread.Sleep(20); }
            form.Close();
            Assert.Single(view.ViewModel.TradeAccountInfoList, a => a.TradeAccountEntity.GetTradeAccount().Equals(account));
        }

        // A buy limit on rebar below the quote, which stays open, and the list opened with it.
        private static OrderEntity OpenOrderInList(out CancelAllOrderViewModel vm)
        {
            dm.Init(false);
            Tests.DalnoTiaAccount.AccountListsTests.SignIn();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3100 } }).Succcess);
            OrderEntity order = null;
            Assert.True(SpinWait.SpinUntil(() => (order = dm.DataCenter.OrderData.GetOrderEntityList().FirstOrDefault(o => !known.Contains(o.OrderNo))) != null, 20000));
            vm = new CancelAllOrder().ViewModel;
            vm.OrderDataChanged = vm.OnOrderDataChanged;
            Assert.Contains(order, vm.OrderEntityList);
            return order;
        }

        private static bool Cancel(OrderEntity order) => dm.TradeCenterClr.ReqCancelOrder(new CancelOrder { tradeAcc = order.TradeAccount, codeId = Rebar, localOrderNo = order.LocalOrderNo }).Succcess;

        // An open order whose record the data center deletes (as when its account signs out) leaves the list.
        [Fact]
        public void ADeletedOrderLeavesTheList()
        {
            var order = OpenOrderInList(out var vm);
            dm.DataCenter.OrderData.DeleteOrder(order.GetOrder());
            Assert.DoesNotContain(order, vm.OrderEntityList);
            Cancel(order);
        }

        // An open order in the list that is cancelled elsewhere (its cancel reported as the order's update) leaves
        // the list.
        [Fact]
        public void AnOrderCancelledElsewhereLeavesTheList()
        {
            var order = OpenOrderInList(out var vm);
            Assert.True(Cancel(order));
            Assert.True(SpinWait.SpinUntil(() => !vm.OrderEntityList.ToList().Any(o => o.OrderNo == order.OrderNo), 20000));
        }
    }
}
