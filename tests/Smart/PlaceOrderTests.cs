using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using CyvaNix.Common;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using WinForms = System.Windows.Forms;
using ZenleTec.Modules.Interfaces;

namespace Tests.Smart
{
    /// <summary>
    /// The normal order form (NormalIndexOrder, its futures form and that form's view model) on the engine
    /// stand-in's simulated account, after the trade account has signed in as in tests/Torsafen.
    /// </summary>
    [Collection("ServiceLocator")]
    public class PlaceOrderTests
    {
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        private static NativeInterLoginId LogIn()
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            List<TradeUser> accounts;
            dm.TradeCenterClr.GetAccountList(out accounts);
            var account = accounts.Single();
            Assert.True(dm.TradeCenterClr.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.TradeAccountData.GetTradeAccountList().Any(), 20000));
            return account.accountIndex;
        }

        /// <summary>The form as the Trade menu opens it for rebar, with the account ticked and lots as the quantity rule.</summary>
        private static BaseFuturePlaceOrderViewModel OpenForm() => OpenForm(out _);

        private static BaseFuturePlaceOrderViewModel OpenForm(out NormalIndexOrder form)
        {
            // The services the form asks for, from the modules that export them (as TBMarket's bootstrapper composes them);
            // thread-safe, as earlier tests' background work asks the locator too.
            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(NormalIndexOrder).Assembly),
                new AssemblyCatalog(typeof(ZenleTec.Modules.Insert.Services.InsertGoodsService).Assembly), new AssemblyCatalog(typeof(ZenleTec.Modules.Sys.Services.SysSettingService).Assembly),
                new TypeCatalog(typeof(Tests.BelriViaCore.LoginViewModelTests.NoFormsApp))), true);
            // The shell's module service, through which the views open their dialogs (with no main form here).
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            // The settings the program loads at start (TBMarket's App and the login form).
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();

            // Ordinary orders are a privilege of the account that the stand-in grants only on a test's own call.
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_ORDINARYORDER);
            // The contract's quote runs (as on the quote board) when the form opens on it.
            DataManager.Instance.SubscribeMarketData(new List<long> { Rebar.id });
            Assert.True(SpinWait.SpinUntil(() => Rebar.GetTickDeepLevelEntity()?.Last > 0, 20000));
            form = new NormalIndexOrder { CurCodeID = Rebar };
            var vm = form.FutureOrder.ControlModel;
            vm.InitOnLoad();
            vm.IsShowOrderDialog = false;
            vm.SetTradeAccounts(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());
            vm.SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            // The user sees the contract's quote in the form before clicking.
            Assert.True(SpinWait.SpinUntil(() => vm.CurrentTickEntity != null, 20000));
            return vm;
        }

        [Fact]
        public void ConfirmSummaryCountsTheCalculatedTickedOrder()
        {
            LogIn();
            var vm = OpenForm();
            vm.SelectedPlaceOrderRuleValue = 2;
            vm.PlaceOrderCmd.Execute("Buy");

            // The confirm dialog binds and counts the list the order calculation fills, its rows ticked.
            var row = Assert.Single(((DalnoTia.Modules.Trader.ViewModel.BasePlaceOrderCommon)vm).RspPlaceOrderList);
            Assert.True(row.IsChecked);
            Assert.Equal("1", vm.ConfirmPoeSummary.TradeId);
            Assert.Equal(2, vm.ConfirmPoeSummary.Quantity);
        }

        [Fact]
        public void AccountRowTakesTheSideOfTheOrderPlaced()
        {
            LogIn();
            var vm = OpenForm();
            vm.SelectedPlaceOrderRuleValue = 1;
            vm.PlaceOrderCmd.Execute("Sell");

            // The 账户持仓 row shows the order just calculated: 1 lot, 卖出 (not the side of the previous calculation).
            var row = vm.TradeAccPostionList.Single();
            Assert.Equal(torsafen.FutureBiz.Direct.Sell, row.Direct);
            Assert.Equal(1, row.Quantity);
        }

        [Fact]
        public void BuyFromOrderFormFillsOnSimulatedAccount()
        {
            var index = LogIn();
            var vm = OpenForm();
            var ps = DataManager.Instance.DataCenter.PsData;
            Func<long> longTotal = () => ps.GetPositionSizeList(index).Where(p => p.codeId.id == Rebar.id).Sum(p => p.Long.total);
            long before = longTotal();

            // 指定价 starts from the latest price; the user raises it 10 ticks so the buy limit meets the market.
            vm.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            vm.PoEntityPrice += 10 * vm.CurrentCPEntity.PriceTick;
            vm.SelectedPlaceOrderRuleValue = 3;
            vm.PlaceOrderCmd.Execute("Buy");

            Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return longTotal() == before + 3; }, 20000));
        }

        [Fact]
        public void AccountRowKeepsItsLongPositionAfterRefreshes()
        {
            var index = LogIn();
            var vm = OpenForm(out var form);
            var ps = DataManager.Instance.DataCenter.PsData;
            Func<long> longTotal = () => ps.GetPositionSizeList(index).Where(p => p.codeId.id == Rebar.id).Sum(p => p.Long.total);
            // The form is on screen: its position updates reach the account rows on its UI thread.
            var handle = form.FutureOrder.Handle;
            vm.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            vm.PoEntityPrice += 10 * vm.CurrentCPEntity.PriceTick;
            vm.SelectedPlaceOrderRuleValue = 2;
            vm.PlaceOrderCmd.Execute("Buy");
            Func<bool> rowShowsPosition = () => { System.Windows.Forms.Application.DoEvents(); return longTotal() > 0 && vm.TradeAccPostionList.Single().LongTotal == longTotal(); };
            Assert.True(SpinWait.SpinUntil(rowShowsPosition, 20000));

            // The account's positions are sent again every 200 ms as updates: the row keeps the position, not 0.
            Assert.False(SpinWait.SpinUntil(() => !rowShowsPosition(), 1500));
        }

        [Fact]
        public void TraderOpenedFromTheLadderKeepsItsTickedAccount()
        {
            LogIn();
            OpenForm();
            var trader = new TraderIndex();
            trader.setCodeIDs(new List<NativeCodeID> { Rebar });
            var vm = trader.Controls.OfType<BriviVik.Modules.Smart.Views.Trade.TraderFutureUC>().Single().OrderUC.ControlModel;
            vm.InitOnLoad();
            vm.SetTradeAccounts(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());

            // A click in the price ladder opens the trader at a price, with no account count.
            trader.SetInitAccountCount(-1);

            Assert.NotEmpty(vm.TradeAccList);
            Assert.All(vm.TradeAccList, a => Assert.True(a.IsChecked));
        }

        [Fact]
        public void TraderAccountPanelFollowsTheContractChosen()
        {
            LogIn();
            OpenForm();
            var trader = new TraderIndex();
            trader.setCodeIDs(new List<NativeCodeID> { Rebar });
            var futureUC = trader.Controls.OfType<BriviVik.Modules.Smart.Views.Trade.TraderFutureUC>().Single();
            var vm = futureUC.OrderUC.ControlModel;
            vm.InitOnLoad();
            vm.SetTradeAccounts(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());
            // The form is on screen; 账户持仓 is opened with the account ticked, then m2509 is typed in the code box.
            var handle = trader.Handle;
            futureUC.SetAccountPosiontsInfoVisible();
            vm.TradeAccList.Single().IsChecked = true;
            var grid = AllControls(futureUC).OfType<TradeAccountSetting>().Single().Controls.OfType<WinForms.DataGridView>().Single();
            var soymeal = new NativeCodeID("m2509", NativeExchange.DCE, 1002);
            trader.CurCodeID = soymeal;

            // The panel shows the view model's rows for m2509.
            Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return vm.TradeAccPostionList.Any(r => r.CodeId.id == soymeal.id)
                && grid.Rows.Cast<WinForms.DataGridViewRow>().Select(r => r.DataBoundItem).SequenceEqual(vm.TradeAccPostionList); }, 20000));
        }

        // 交易 → 交易师 hands the trader its contract before the window shows: its code box shows the contract.
        [Fact]
        public void TraderCodeBoxShowsTheContractItOpensOn()
        {
            LogIn();
            OpenForm();
            var trader = new TraderIndex();
            trader.setCodeIDs(new List<NativeCodeID> { Rebar });
            using (var host = new WinForms.Form())
            {
                host.Controls.Add(trader);
                host.Show();
                var box = AllControls(trader).OfType<BriviVik.Modules.Common.View.Common.SearchItemInput>().Single();
                Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return box.Text == "rb2510"; }, 20000));
            }
        }

        // 综合下单 opened on rebar: its code box shows the contract, not the view model's type name.
        [Fact]
        public void SuperOrderCodeBoxShowsItsContract()
        {
            LogIn();
            OpenForm();
            var super = new BriviVik.Modules.Smart.Views.Trade.SuperOrderUC { CurCodeID = Rebar };
            using (var host = new WinForms.Form())
            {
                host.Controls.Add(super);
                host.Show();
                var box = AllControls(super.NormalOrderView.OrderUC).OfType<BriviVik.Modules.Common.View.Common.SearchItemInput>().Single();
                Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return box.Text == "rb2510"; }, 5000), box.Text);
            }
        }

        private static IEnumerable<WinForms.Control> AllControls(WinForms.Control c) => c.Controls.Cast<WinForms.Control>().SelectMany(x => new[] { x }.Concat(AllControls(x)));

        [Fact]
        public void EmptyQuantityIsRefusedWithClientMessage()
        {
            LogIn();
            var vm = OpenForm();
            var messages = new List<IndicatorInfo>();
            var recipient = new object();
            Messenger.Default.Register<IndicatorInfo>(recipient, messages.Add);

            vm.SelectedPlaceOrderRuleValue = double.NaN;
            vm.PlaceOrderCmd.Execute("Buy");

            Messenger.Default.Unregister<IndicatorInfo>(recipient);
            // Only the message box: the account's sign-in notices may still be arriving.
            Assert.Equal("下单数量不能为0手", Assert.Single(messages, m => m.MsgType == ENotifyMsgType.G_MSG_MESSAGE_BOX).StatusInfo);
        }

        [Fact]
        public void QuickOrderTakesTypedCodeWithoutPosition()
        {
            LogIn();
            OpenForm();
            var quick = new QuickOrder();

            // The code typed in 代码 for a contract the account holds no position in.
            quick.ViewModel.CurrentCodeId = Rebar;

            Assert.Equal(Rebar.id, quick.ViewModel.CurrentCPEntity.CodeID.id);
        }

        [Fact]
        public void QuickOrderSendsTheQuantityTypedInItsBox()
        {
            LogIn();
            OpenForm();
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_QUICKORDER);
            // The account's open orders of 3 lots of rebar at 3000, below the quote (a limit order the engine stand-in keeps open).
            Func<int> ordersOf3 = () => DataManager.Instance.DataCenter.OrderData.GetOrderEntityList().Count(o => o.CodeID.id == Rebar.id && o.OrderVolume == 3 && o.Price == 3000 && o.Status == torsafen.FutureBiz.OrderStatus.Unfilled);
            int before = ordersOf3();
            // Opened before a contract is typed: no quantity yet, so 买入开仓 starts disabled.
            var quick = new QuickOrder();
            quick.ViewModel.PositionSizePlaceOrder.ShortQuantity = 0;
            using (var form = new WinForms.Form())
            {
                form.Controls.Add(quick);
                form.Show();
                quick.ViewModel.CurrentCodeId = Rebar;
                quick.ViewModel.IsShowOrderDialog = true;
                Pump(1000);
                // 买入开仓's quantity box: the number typed shows beside its spin buttons.
                var box = (WinForms.NumericUpDown)quick.Controls.Find("numericUpDownK", true).Single();
                Assert.True(box.Controls.OfType<WinForms.TextBox>().Single().Right <= box.Controls.Cast<WinForms.Control>().Max(c => c.Left));
                box.Text = "3";
                // 指定价 shows the price box, whose price the order takes.
                ((WinForms.ComboBox)quick.Controls.Find("comboBoxPriceType", true).Single()).SelectedValue = PlaceOrderPriceType.AppointPrice;
                Pump(200);
                var price = (WinForms.NumericUpDown)quick.Controls.Find("numericUpDownPrice", true).Single();
                Assert.True(price.Visible);
                price.Value = 3000;
                Pump(200);

                // 买入开仓 opens the confirm dialog; its 发送 sends (a dialog still open after that is closed).
                int ticks = 0;
                var timer = new WinForms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    var dialog = WinForms.Application.OpenForms.Cast<WinForms.Form>().FirstOrDefault(f => f.Controls.Find("btnSend", true).Any());
                    if (dialog != null && ticks++ == 0) ((WinForms.Button)dialog.Controls.Find("btnSend", true)[0]).PerformClick();
                    else dialog?.Close();
                };
                timer.Start();
                ((WinForms.Button)quick.Controls.Find("buttonKD", true).Single()).PerformClick();
                timer.Stop();
            }
            Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return ordersOf3() == before + 1; }, 20000));
        }

        // 快速下单's 对手价 buy is sent with its price rule: it goes at the ask the quote shows, not at the price the
        // window's one price box holds for both sides.
        [Fact]
        public void QuickOrderOpponentPriceBuyGoesAtTheAsk()
        {
            LogIn();
            OpenForm();
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_QUICKORDER);
            var known = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            // The asks the quote shows while the order is sent (the engine prices it from the latest quote).
            var asks = new HashSet<double>();
            Action<int> pump = ms => { for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20)) { WinForms.Application.DoEvents(); asks.Add(Rebar.GetTickDeepLevelEntity().Ask0); } };
            var quick = new QuickOrder();
            double shown;
            using (var form = new WinForms.Form())
            {
                form.Controls.Add(quick);
                form.Show();
                quick.ViewModel.CurrentCodeId = Rebar;
                quick.ViewModel.IsShowOrderDialog = false;
                pump(1000);
                ((WinForms.NumericUpDown)quick.Controls.Find("numericUpDownK", true).Single()).Text = "1";
                ((WinForms.ComboBox)quick.Controls.Find("comboBoxPriceType", true).Single()).SelectedValue = PlaceOrderPriceType.OpponentPrice;
                pump(200);
                asks.Clear();
                pump(300);
                // The one price box shows the price last set for either side; 买入开仓 sends the 对手价 rule.
                shown = quick.ViewModel.PositionSizePlaceOrder.PoEntityPrice;
                ((WinForms.Button)quick.Controls.Find("buttonKD", true).Single()).PerformClick();
                pump(300);
            }
            OrderEntity order = null;
            Assert.True(SpinWait.SpinUntil(() => { WinForms.Application.DoEvents(); return (order = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList().FirstOrDefault(o => !known.Contains(o.OrderNo) && o.CodeID.id == Rebar.id)) != null; }, 20000));
            Assert.NotEqual(shown, order.Price);
            Assert.Contains(order.Price, asks);
        }

        // 快速下单's 卖出平仓 follows a fill into the position it shows (updated in place): it is enabled once the lots
        // typed can be closed, without the quantity being typed again.
        [Fact]
        public void QuickOrderCloseButtonFollowsAFill()
        {
            LogIn();
            OpenForm();
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_QUICKORDER);
            Func<PositionSizeEntity> stored = () => DataManager.Instance.DataCenter.PsData.GetPositionList().FirstOrDefault(p => p.CodeID.id == Rebar.id);
            var quick = new QuickOrder();
            using (var form = new WinForms.Form())
            {
                form.Controls.Add(quick);
                form.Show();
                quick.ViewModel.CurrentCodeId = Rebar;
                quick.ViewModel.IsShowOrderDialog = false;
                Pump(1000);
                Func<string, WinForms.Control> find = name => quick.Controls.Find(name, true).Single();
                ((WinForms.ComboBox)find("comboBoxPriceType")).SelectedValue = PlaceOrderPriceType.OpponentPrice;
                // 买入开仓 for the short lots and one more: the account is long one lot more.
                Action buyOne = () =>
                {
                    long before = stored()?.LongTotal ?? 0;
                    find("numericUpDownK").Text = $"{(stored()?.ShortTotal ?? 0) + 1}";
                    ((WinForms.Button)find("buttonKD")).PerformClick();
                    Assert.True(SpinWait.SpinUntil(() => { Pump(20); return stored()?.LongTotal == before + 1; }, 20000));
                };
                if (stored() == null) buyOne();
                Pump(500);
                // 卖出平仓 for one lot more than can be closed is greyed; the next fill makes them closable.
                find("numericUpDownD").Text = $"{stored().LongAvailablePosition + 1}";
                Pump(300);
                Assert.False(find("buttonPD").Enabled);
                buyOne();
                Assert.True(SpinWait.SpinUntil(() => { Pump(20); return find("buttonPD").Enabled; }, 20000));
            }
        }

        // Lets the message loop run for the milliseconds given.
        private static void Pump(int ms)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20)) WinForms.Application.DoEvents();
        }
    }
}
