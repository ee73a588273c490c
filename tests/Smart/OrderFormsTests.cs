using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Smart.Views.Trade;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.Smart
{
    /// <summary>
    /// Order forms as the Trade menu opens them, shown in a window, with the services and settings the program
    /// composes and loads at start.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderFormsTests
    {
        private static void Start()
        {
            DataManager.Instance.Init(false);
            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(BatchIndexOrder).Assembly),
                new AssemblyCatalog(typeof(ZenleTec.Modules.Insert.Services.InsertGoodsService).Assembly), new AssemblyCatalog(typeof(ZenleTec.Modules.Sys.Services.SysSettingService).Assembly)), true);
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
        }

        // 批量下单 opened (as 添加到批量下单 does) on rebar shows the futures form, which took the code.
        [Fact]
        public void BatchOrderOnFuturesShowsTheFuturesForm()
        {
            Start();
            var uc = new BatchIndexOrder();
            uc.ReloadData(new List<NativeCodeID> { new NativeCodeID("rb2510", NativeExchange.SHFE, 1001) });
            using (var form = new Form())
            {
                form.Controls.Add(uc);
                form.Show();
                Application.DoEvents();
                Assert.True(uc.FutureOrder.Visible);
                Assert.False(uc.StockOrder.Visible);
            }
        }

        // 批量下单 in a stock edition shows the stock form alone; closing its window with a stock typed into that
        // form asks whether to export the form's codes.
        [Fact]
        public void StockEditionBatchOrderOffersItsExportOnClose()
        {
            Start();
            var broker = ImageConsts.BrokerInfo;
            ImageConsts.BrokerInfo = new StockEdition();
            try
            {
                var uc = new BatchIndexOrder();
                string asked = null;
                using (var timer = new Timer { Interval = 200 })
                using (var form = new Form())
                {
                    form.Controls.Add(uc);
                    form.Show();
                    Application.DoEvents();
                    uc.StockOrder.ViewModel.InsertGoods(new NativeCodeID("600000", NativeExchange.SSE, 0) { category = NativeCategory.CategoryStocks });
                    // The question is answered 否.
                    timer.Tick += (s, e) => { foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) { asked = box.Text; box.DialogResult = DialogResult.No; } };
                    timer.Start();
                    form.Close();
                }
                Assert.Equal(Resources.Confirm, asked);
            }
            finally
            {
                ImageConsts.BrokerInfo = broker;
            }
        }

        private class StockEdition : IBrokerInfo
        {
            public BrokerType Type => BrokerType.SmartStk000;
            public string Id => string.Empty;
            public string Name => string.Empty;
            public NativeSoftVersion SoftVersion { get; } = new NativeSoftVersion();
        }

        // 盘口下单 on the 按持仓比例 rule: its quantity box takes hundredths (the decimals it binds), as its 0.01 step does.
        [Fact]
        public void HandicapOrderPositionRatioTakesTwoDecimals()
        {
            Start();
            var vm = new FutureHandicapOrderUC().ViewModel;
            vm.SelectedPlaceOrderRuleType = ETraderVolumeRule.UserPosRatio;
            Assert.Equal(0.01M, vm.SelectedPlaceOrderNumIncrement);
            Assert.Equal(2, vm.SelectedPlaceOrderRuleDigit);
        }

        // 盘口下单's trigger order at 指定价 builds its rule from the trigger price box; text that is no number yet
        // (a lone ".") counts as 0, as the box's setter takes it for the order price, instead of throwing.
        [Fact]
        public void TriggerRuleTakesUnfinishedPriceTextAsZero()
        {
            Start();
            var vm = new TriggerHandicapOrder(new FutureHandicapOrderUC());
            vm.OpenPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            vm.TriggerPoEntityPrice = ".";
            var rule = vm.OpenRule();
            Assert.Equal(torsafen.FutureBiz.ImplementRuleType.AppointPrice, rule.type);
            Assert.Equal(0, rule.value);
        }

        // The rule PlaceTriggerHandicapOrder sets just before it sends the orders.
        private class TriggerHandicapOrder : BriviVik.Modules.Smart.ViewModels.Trade.Future.FutureHandicapOrderViewModel
        {
            public TriggerHandicapOrder(DalnoTia.Modules.Trader.Interface.IPlaceOrderView view) : base(view) { }
            public torsafen.FutureBiz.ImplementRule OpenRule() { SetTiggerOpenImplementRule(); return TiggerOpenImplementRule; }
        }

        // 融资买入's 委卖 button shows the best ask; a click takes that ask as the order price.
        [Fact]
        public void AskButtonTakesTheAskAsOrderPrice()
        {
            Start();
            var view = new StockMarginBuyingOrderUC();
            using (var host = new Form())
            {
                host.Controls.Add(view);
                host.Show();
                Application.DoEvents();
                var quote = new NativeTickDeepLevel { last = 10.51, bidAsks = new List<NativeBidAsk> { new NativeBidAsk { bid = 10.5, ask = 10.52, bidVol = 100, askVol = 200 } } };
                view.ControlModel.CurrentTickEntity = new TickDeepLevelEntity(quote, view.ControlModel.CurrentCPEntity);

                ((Button)view.Controls.Find("btnWSell", true).Single()).PerformClick();

                Assert.Equal(10.52, view.ControlModel.PoEntityPrice);
            }
        }
    }
}
