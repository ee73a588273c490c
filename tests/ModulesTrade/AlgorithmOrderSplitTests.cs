using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Entities.SoftUser;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Trade.Services;

namespace Tests.ModulesTrade
{
    [Collection("ServiceLocator")]
    public class AlgorithmOrderSplitTests
    {
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        // An order of 5 lots sent with an algorithm template of SingleNum 2 (as the order forms send it)
        // runs in the engine as child orders of 2, 2 and 1 lots; the algorithm centre, started as at
        // sign-in, lists the running parent with the children sent so far and drops it once filled.
        [Fact]
        public void AlgorithmOrderIsSplitBySingleNumAndFilled()
        {
            var dm = DataManager.Instance;
            var account = SignIn();
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 20000));

            // The children a second apart (the centre's 报单间隔), so that a loaded run's polling sees the parent running.
            var helper = OpenCentre(1000);

            // Fills of earlier orders on this account reach the trade list on the data centre's next pass (up to 5 s):
            // the list is taken once it has settled, so that only this order's fills come after it.
            int settled;
            do
            {
                settled = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count();
                Thread.Sleep(6000);
            }
            while (dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count() != settled);
            var trades = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).ToList();
            var template = new CAlgorithmTradeTemplate { bCanAlgoTrade = true, bSingleOrHandicap = true, SingleNum = 2 };
            var order = new PlaceOrder
            {
                quantity = 5, orderType = 1, algorithmTradeDatas = ObjectToJsonStringHelper.ObjectToString(template.ConvertToApi()),
                detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open },
            };
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(order).Succcess);

            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); helper.RefreshDatas(); return helper.CurrentOrder?.SpliteOrders.Count > 0; }, 20000));
            Assert.Equal(5, helper.CurrentOrder.TotalNum);
            Assert.Equal(2, (long)helper.CurrentOrder.SpliteOrders[0].OrderNum);
            // The trade list fills on the data centre's next pass, which idles up to 5 s while it holds no account or position.
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Except(trades).Count() == 3, 20000));
            Assert.Equal(new long[] { 1, 2, 2 }, dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Except(trades).Select(c => (long)c.tradeVolume).OrderBy(c => c));
            helper.RefreshDatas();
            Assert.Null(helper.CurrentOrder);
        }

        // A 2-lot algorithm order of one child, a buy limit at 3000 below rebar's quote: its child rests until 撤单 in the
        // order list cancels it; the algorithm centre then lists the child cancelled, and the parent, all its children done.
        [Fact]
        public void CancelledChildIsListedCancelled()
        {
            var dm = DataManager.Instance;
            var account = SignIn();
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 20000));
            var helper = OpenCentre();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            var template = new CAlgorithmTradeTemplate { bCanAlgoTrade = true, bSingleOrHandicap = true, SingleNum = 2 };
            var order = new PlaceOrder
            {
                quantity = 2, orderType = 1, algorithmTradeDatas = ObjectToJsonStringHelper.ObjectToString(template.ConvertToApi()),
                detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3000 },
            };
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(order).Succcess);
            BriviVik.Modules.Entities.OrderEntity child = null;
            Assert.True(SpinWait.SpinUntil(() => (child = dm.DataCenter.OrderData.GetOrderEntityList().FirstOrDefault(o => !known.Contains(o.OrderNo))) != null, 20000));

            Assert.True(dm.TradeCenterClr.ReqCancelOrder(new CancelOrder { tradeAcc = child.TradeAccount, codeId = Rebar, localOrderNo = child.LocalOrderNo }).Succcess);

            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); helper.RefreshDatas(); return helper.CurrentOrder?.SpliteOrders.Single().eRunState == NativeOrderStatus.OS_CANCELED; }, 20000));
            Assert.Equal(NativeAlgoStatus.ALGO_STATUS_CANCELED, helper.CurrentOrder.eRunState);
            helper.Reset();
        }

        // The algorithm centre as sign-in starts it, with the settings' interval between two child orders.
        private static CAlgorithmTradeHelper OpenCentre(decimal execIntervalMs = 200)
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(CAlgorithmTradeHelper), typeof(ZenleTec.Modules.Sys.Services.SysSettingService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            AppConfig.Instance.User = AppConfig.Instance.User ?? new AppUser { Code = "demo" };
            ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting.exec_interval_millsecs = execIntervalMs;
            var helper = CAlgorithmTradeHelper.Instance;
            helper.Init();
            helper.IsOpened = true;
            return helper;
        }

        // Signs the simulated account of the engine stand-in in.
        internal static TradeUser SignIn()
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            dm.TradeCenterClr.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            Assert.True(dm.TradeCenterClr.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            return account;
        }
    }
}
