using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.View.DataList;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.DalnoTiaAccount
{
    /// <summary>
    /// The account page's position and order lists (039 PositionList, OrderTradeList) over the engine stand-in's
    /// simulated account, after fills made here in a contract no other test trades.
    /// </summary>
    public class AccountListsTests
    {
        private static readonly NativeCodeID Soymeal = new NativeCodeID("m2509", NativeExchange.DCE, 1002);
        private static readonly DataManager dm = DataManager.Instance;

        /// <summary>Signs in the stand-in's account and loads what the program loads at start and sign-in.</summary>
        internal static TradeUser SignIn()
        {
            dm.TradeCenterClr.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            Assert.True(dm.TradeCenterClr.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null && !dm.DataCenter.TradeAccountData.IsEmpty(), 20000));
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            // The layout templates are read relative to the working folder, the program's own folder when it runs.
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try { TradeLayoutService.Instance.Init(); }
            finally { Environment.CurrentDirectory = cwd; }
            return account;
        }

        /// <summary>Places an order and waits until it stands in the order data, so no later test sees it arrive.</summary>
        private static void Place(long quantity, Direct direct, PositionType psType)
        {
            int before = dm.DataCenter.OrderData.GetOrderEntityList().Count;
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = quantity, detail = new PlaceOrderData { codeId = Soymeal, direct = direct, psType = psType } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.OrderData.GetOrderEntityList().Count > before; }, 20000));
        }

        private static string[] Cells(string line)
        {
            return Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Select(c => c.Trim('"')).ToArray();
        }

        [Fact]
        public void PositionListShowsFilledLotsAndSumsItsRows()
        {
            var account = SignIn();
            // The account page hands the list the accounts of its account list.
            var accounts = dm.DataCenter.TradeAccountData.GetTradeAccountList();
            var list = new PositionList();
            list.HandleAccountFilter(accounts);
            long before = list.ViewModel.PositionSizeList.Where(p => p.CodeID.id == Soymeal.id).Sum(p => p.LongTotal);

            int fills = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count(t => t.codeId.id == Soymeal.id);
            Place(3, Direct.Buy, PositionType.Open);
            Place(1, Direct.Sell, PositionType.Cover);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count(t => t.codeId.id == Soymeal.id) >= fills + 2; }, 20000));

            // The position reaches the data centre after the fills: the list is opened again until it shows it.
            List<BriviVik.Modules.Entities.PositionSizeEntity> rows = null;
            BriviVik.Modules.Entities.PositionSizeEntity row = null;
            Assert.True(SpinWait.SpinUntil(() =>
            {
                Thread.Sleep(200);
                Application.DoEvents();
                list = new PositionList();
                list.HandleAccountFilter(accounts);
                rows = list.ViewModel.PositionSizeList.ToList();
                row = rows.SingleOrDefault(p => p.CodeID.id == Soymeal.id);
                // The row shows the data centre's position, the 2 lots on what it held before (an earlier test's order
                // may fill meanwhile).
                return row != null && row.LongTotal == dm.DataCenter.PsData.GetPositionList().Where(p => p.CodeID.id == Soymeal.id).Sum(p => p.LongTotal)
                    && row.LongTotal >= before + 2;
            }, 20000), $"long {row?.LongTotal}, before {before}");
            Assert.Equal(row.LongTotal - row.ShortTotal, row.NetPosition);
            var sum = list.ViewModel.PositionSizeSummary;
            Assert.Equal(rows.Sum(p => p.LongTotal), sum.LongTotal);
            Assert.Equal(rows.Sum(p => p.NetPosition), sum.NetPosition);
            Assert.Equal($"{rows.Count(p => p.TotalPosition != 0)}/{rows.Count}", sum.TradeId);
        }

        [Fact]
        public void CategoryRowSumsThePositionsMarketValueAtTheLastPrice()
        {
            var account = SignIn();
            Place(1, Direct.Buy, PositionType.Open);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.PsData.GetPositionList().Any(p => p.CodeID.id == Soymeal.id && p.LongTotal > 0); }, 20000));
            var users = dm.DataCenter.TradeAccountData.GetTradeAccountList().Select(a => a.GetTradeAccount()).ToList();
            dm.DataCenter.PsData.GetCodeTypePositions(users, true, true, true, out List<CodeTypePosition> datas);
            var soymeal = dm.DataCenter.PsData.GetPositionList().Single(p => p.CodeID.id == Soymeal.id);
            // 市值 = 最新价 * 手数 * 10 (the stand-in's m2509 multiplier); the category sums its positions'.
            Assert.True(soymeal.LastPrice > 0);
            Assert.Equal(soymeal.LastPrice * soymeal.TotalPosition * 10, soymeal.TotalMarketValue, 6);
            Assert.Equal(dm.DataCenter.PsData.GetPositionList().Sum(p => p.TotalMarketValue), datas.Single().totalMarketValue, 6);
            Assert.True(datas.Single().totalLever > 0);
            // The account's own row: its market value over its balance (总杠杆) and its margin over it (风险度).
            var capital = new BriviVik.Modules.Entities.CapitalEntity(dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex));
            Assert.True(capital.TotalLever > 0);
            Assert.Equal(capital.TotalMarketValue / capital.Balance, capital.TotalLever, 6);
            Assert.Equal(capital.Margin / capital.Balance, capital.Risk, 6);
        }

        [Fact]
        public void PositionListLoadedAgainKeepsOneRowPerPosition()
        {
            SignIn();
            Place(1, Direct.Buy, PositionType.Open);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.PsData.GetPositionList().Any(p => p.CodeID.id == Soymeal.id); }, 20000));
            var accounts = dm.DataCenter.TradeAccountData.GetTradeAccountList();
            var list = new PositionList();
            // The list loads on its first show and again with each account filter of its page.
            list.HandleAccountFilter(accounts);
            list.HandleAccountFilter(accounts);
            Assert.Single(list.ViewModel.PositionSizeList.Where(p => p.CodeID.id == Soymeal.id));
        }

        [Fact]
        public void OrderListShowsAnOpenOrderCancelled()
        {
            SignIn();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            // A buy limit far below the quote stays open.
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = Soymeal, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 2000 } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.OrderData.GetOrderEntityList().Count > known.Count; }, 20000));
            var order = dm.DataCenter.OrderData.GetOrderEntityList().Single(o => !known.Contains(o.OrderNo));

            var list = new OrderTradeList { Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(list);
            form.Show();
            list.HandleAccountFilter(dm.DataCenter.TradeAccountData.GetTradeAccountList());
            var tree = form.Controls.Find("treeListOrderTradeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
            Func<string> status = () => { Application.DoEvents(); return tree.FindNodeByFieldValue("OrderNo", order.OrderNo)?.GetValue("Status") as string; };
            Assert.True(SpinWait.SpinUntil(() => status() == OrderStatus.Unfilled.GetOrderStatusText(), 20000));

            // The cancel's report reaches the list's row.
            Assert.True(dm.TradeCenterClr.ReqCancelOrder(new CancelOrder { tradeAcc = order.TradeAccount, codeId = Soymeal, localOrderNo = order.LocalOrderNo }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => status() == OrderStatus.Cancelled.GetOrderStatusText(), 20000));
            form.Close();
        }

        [Fact]
        public void ExportedOrderListReadsBackWithOneRowPerOrder()
        {
            SignIn();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            Place(1, Direct.Buy, PositionType.Open);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.OrderData.GetOrderEntityList().Count > known.Count; }, 20000));
            var orders = dm.DataCenter.OrderData.GetOrderEntityList();
            string placed = orders.Single(o => !known.Contains(o.OrderNo)).OrderNo;

            var list = new OrderTradeList { Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(list);
            form.Show();
            // The account page hands the list the accounts ticked in its account list.
            list.HandleAccountFilter(dm.DataCenter.TradeAccountData.GetTradeAccountList());
            // The list fills and filters on its timer: wait until it shows every order.
            var tree = form.Controls.Find("treeListOrderTradeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
            for (int i = 0; i < 100 && tree.VisibleNodesCount < orders.Count; i++) { Application.DoEvents(); Thread.Sleep(50); }

            string path = Path.Combine(Path.GetTempPath(), "t039_" + Guid.NewGuid().ToString("N") + ".csv");
            EventHandler save = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                // The user types a path into the name box (the list's title is in it) and saves; a dialog
                // not laid out so is closed, and the test then fails on the missing file instead of waiting.
                try
                {
                    dialog.Controls.OfType<ComboBox>().Single(c => c.Text == list.Title).Text = path;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                }
                catch (InvalidOperationException) { dialog.Close(); }
            };
            Application.Idle += save;
            list.ExportToCsvFile();
            Application.Idle -= save;
            form.Close();

            var lines = File.ReadAllLines(path);
            File.Delete(path);
            var header = Cells(lines[0]);
            var rows = lines.Skip(1).Select(Cells).ToList();
            Func<string, int> col = caption => Array.IndexOf(header, caption);
            // One row per order of the account (fills stay folded under their order), the cancel column left empty.
            Assert.Equal(orders.Select(o => o.OrderNo).OrderBy(n => n), rows.Select(r => r[col("委托/成交编号")]).OrderBy(n => n));
            Assert.All(rows, r => Assert.Equal(string.Empty, r[col("全撤")]));
            var mine = rows.Single(r => r[col("委托/成交编号")] == placed);
            Assert.Equal("Soymeal 2509", mine[col("商品名称")]);
            Assert.Equal("880001", mine[col("资金账户")]);
            Assert.Equal("1", mine[col("委托/成交数量")]);
        }

        [Fact]
        public void OrderListHidesFilledOrdersWithItsTradedBoxUnticked()
        {
            SignIn();
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            Place(1, Direct.Buy, PositionType.Open);
            Func<BriviVik.Modules.Entities.OrderEntity> filled = () => dm.DataCenter.OrderData.GetOrderEntityList().FirstOrDefault(o => !known.Contains(o.OrderNo) && o.Status == OrderStatus.Filled);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return filled() != null; }, 20000));
            var order = filled();

            // The order list of the 盘口下单 page's account tabs.
            var list = new OrderList { Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(list);
            form.Show();
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)form.Controls.Find("gridControlOrderList", true).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
            Func<bool> shown = () => { Application.DoEvents(); return Enumerable.Range(0, view.DataRowCount).Any(i => view.GetRowCellValue(i, "OrderNo")?.ToString() == order.OrderNo); };
            Assert.True(SpinWait.SpinUntil(shown, 20000));

            // A single click on 已成 unticks it: the filled order leaves the list.
            var box = form.Controls.Find("chkFilterTraded", true).OfType<global::LanroVik.DoubleCheckBox>().Single();
            Thread.Sleep(400);
            box.Checked = false;
            typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            Assert.False(shown());
            form.Close();
        }

        // An order's 成交额 (the order lists' column) is the traded amount, as its fill's: price x lots x the contract's
        // multiplier (10 for rb2510).
        [Fact]
        public void OrderFillAmountIsPriceTimesLotsTimesMultiplier()
        {
            SignIn();
            var rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            var known = dm.DataCenter.OrderData.GetOrderEntityList().Select(o => o.OrderNo).ToList();
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 2, detail = new PlaceOrderData { codeId = rebar, direct = Direct.Buy, psType = PositionType.Open } }).Succcess);
            // The engine's thread writes the order's fields one by one: the test reads it once both lots stand in it.
            Func<BriviVik.Modules.Entities.OrderEntity> filled = () => dm.DataCenter.OrderData.GetOrderEntityList().FirstOrDefault(o => !known.Contains(o.OrderNo) && o.Status == OrderStatus.Filled && o.FilledVolume == 2);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return filled() != null; }, 20000));
            Assert.Equal((long)Math.Round(filled().FillPrice * 2 * 10), filled().FillAmount);
        }

        // The ladder of 盘口下单 shows the signed-in account's resting order in its 挂单 column.
        [Fact]
        public void HandicapLadderCountsTheAccountsRestingOrder()
        {
            // The quotes start with the data center, as at the program's sign-in.
            dm.Init(false);
            SignIn();
            // The settings service the order pane asks for, from the module that exports it.
            var container = new System.ComponentModel.Composition.Hosting.CompositionContainer(new System.ComponentModel.Composition.Hosting.AssemblyCatalog(typeof(ZenleTec.Modules.Sys.Services.SysSettingService).Assembly));
            Microsoft.Practices.ServiceLocation.ServiceLocator.SetLocatorProvider(() => new ZenleTec.Modules.Interfaces.MefServiceLocatorAdapter(container));
            // The account page, opened at sign-in, ticks the accounts it lists.
            dm.DataCenter.TradeAccountData.UpdateTradeAccountChecked(dm.DataCenter.TradeAccountData.GetTradeAccountList());
            // A paid user's privilege for the pane.
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_QUICKORDER);
            // A buy limit below the quote stays open (IF888 is the pane's contract when the page opens).
            var csi300 = new NativeCodeID("IF888", NativeExchange.CFFE, 1009);
            Assert.True(dm.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = csi300, direct = Direct.Buy, psType = PositionType.Open, orderPriceType = OrderPriceType.OT_LIMIT, price = 3877 } }).Succcess);
            using (var form = new Form())
            {
                // As the 盘口下单 page (HandicapOrder) builds its order pane.
                var pane = new DalnoTia.Modules.Trader.View.Handicap.HandicapOrderUC { CurCodeID = csi300 };
                form.Controls.Add(pane);
                form.Show();
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return pane.ViewModel.HandicapVM.TotalBuyOrderNum >= 1; }, 20000));
                form.Close();
            }
        }
    }
}
