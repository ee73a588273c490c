using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Entities.SoftUser;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.ModulesTrade
{
    [Collection("ServiceLocator")]
    public class TradeAssistantTests
    {
        // The trade assistant window's view model over the service, as sign-in and the window's load start them: the
        // open-order side takes the signed-in account and a contract (a second add of it is no change), 保存设置 is
        // offered once the settings differ, and 启动监控 is saved; the next start reads both back and watches the
        // account: an open order left unfilled is cancelled after the 1 s delay.
        [Fact]
        public void AssistantSettingsAreSavedAndReadBackAtTheNextStart()
        {
            AlgorithmOrderSplitTests.SignIn();
            var container = new CompositionContainer(new TypeCatalog(typeof(TradeAssistantService), typeof(TradeAssistantViewModel), typeof(ZenleTec.Modules.Services.DocumentService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            AppConfig.Instance.User = AppConfig.Instance.User ?? new AppUser { Code = "demo" };
            var file = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "tradeassistant.xml");
            File.Delete(file);
            var service = ServiceLocator.Current.GetInstance<ITradeAssistantService>();
            service.InitSettingToCore();
            var vm = ServiceLocator.Current.GetInstance<TradeAssistantViewModel>();
            var open = vm.OpenOrderViewModel;
            Assert.True(SpinWait.SpinUntil(() => { service.ResetWindowSetting(); return open.AccountStates.Count == 2; }, 20000));
            Assert.Null(open.AccountStates[0].AccountID);

            open.AccountStates[1].Checked = true;
            open.OrderSetting.EnabledStart = true;
            open.OrderSetting.watchOtherbillOrNot = true;
            var rebar = new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001));
            Assert.True(service.DuplicateAddBatch(open.GoodItems, new[] { rebar }));
            Assert.False(service.DuplicateAddBatch(open.GoodItems, new[] { new GoodsKey(rebar) }));
            open.ValueChangedCommand.Execute(null);
            Assert.True(vm.AssistantModel.EnableSaveConfig);
            vm.SaveConfigCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => File.Exists(file), 20000));
            // Both commands write the file on a pool thread; under Mono a second writer or a reader while one writes
            // makes that write fail, so each is given the time to end, as a user's clicks are.
            Thread.Sleep(1000);
            vm.StartOrStopCommand.Execute(null);
            Thread.Sleep(1000);
            Assert.True(SpinWait.SpinUntil(() => TradeAssistantConfig.Deserialize(file)?.TradeAssistantOpened == true, 20000));

            var next = new TradeAssistantService();
            next.InitSettingToCore();
            next.ResetWindowSetting();
            Assert.True(next.AssistantModel.TradeAssistantOpened);
            Assert.True(next.AssistantModel.OpenSetting.EnabledStart);
            Assert.True(next.OpenAccounts[1].Checked);
            Assert.Equal(rebar, next.OpenGoods.Single());
            Assert.Empty(next.CloseGoods);

            var dm = BriviVik.Modules.Services.Futures.DataManager.Instance;
            dm.SubscribeMarketData(new System.Collections.Generic.List<long> { 1001 });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.MarketDataDeepLevelData.CodeDics.TryGetValue(1001, out var tick) && tick.Last > 3000, 20000));
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            var order = new torsafen.FutureBiz.PlaceOrder { quantity = 1, detail = new torsafen.FutureBiz.PlaceOrderData { codeId = rebar.ConvertToCodeID(), direct = torsafen.FutureBiz.Direct.Buy,
                psType = torsafen.FutureBiz.PositionType.Open, orderPriceType = torsafen.FutureBiz.OrderPriceType.OT_LIMIT, price = 3000 } };
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(order).Succcess);
            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return dm.DataCenter.OrderData.GetOrderEntityList().Any(o => !known.Contains(o.OrderNo) && o.Status == torsafen.FutureBiz.OrderStatus.Cancelled); }, 20000));
            next.CloseService();
        }
    }
}
