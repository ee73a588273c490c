using System.Linq;
using System.Threading;
using BriviVik.Modules.Services.Futures;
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
            BriviVik.Modules.Entities.OrderEntity shown = null;
            Assert.True(SpinWait.SpinUntil(() => (shown = vm.OrderEntityList.ToList().FirstOrDefault(o => o.CodeID.id == csi300.id)) != null, 20000));
            vm.DirectCancelOrderCmd.Execute(shown);
        }
    }
}
