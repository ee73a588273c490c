using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.View.DataList;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.DalnoTiaAccount
{
    /// <summary>The account page's view models (039 ViewModel/DataList) over the engine stand-in's simulated account.</summary>
    public class AccountViewModelTests
    {
        private static readonly DataManager dm = DataManager.Instance;

        // With only 已撤 ticked, an open order is hidden; the list's own cancel sends it, and the cancelled order then shows.
        [Fact]
        public void OrderListWithOnlyCancelledTickedShowsAnOrderItCancels()
        {
            AccountListsTests.SignIn();
            var soymeal = new NativeCodeID("m2509", NativeExchange.DCE, 1002);
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            using (var form = new Form())
            {
                var list = new OrderList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.Show();
                list.ViewModel.SetOrderFilterType(EOrderFilterType.Canceled);
                // A buy limit far below the quote stays open.
                Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = soymeal, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 2000 } }).Succcess);
                Func<BriviVik.Modules.Entities.OrderEntity> mine = () => { Application.DoEvents(); return list.ViewModel.OrderEntityList.ToList().FirstOrDefault(o => !known.Contains(o.OrderNo) && o.Status == OrderStatus.Unfilled); };
                Assert.True(SpinWait.SpinUntil(() => mine() != null, 20000));
                var order = mine();
                Assert.DoesNotContain(order, list.ViewModel.FilterOrderList);

                list.ViewModel.DirectCancelOrderCmd.Execute(order);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return list.ViewModel.FilterOrderList.Contains(order); }, 20000));
                Assert.Equal(OrderStatus.Cancelled, order.Status);
                form.Close();
            }
        }
    }
}
