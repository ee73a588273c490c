using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.Services.Futures;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.RptDC
{
    public class TradeDataFilterTests
    {
        // 成交记录 on local records: after a fill of the signed-in account, the account filter names that account (its
        // trade id and broker) and the query lists the fill.
        [Fact]
        public void AccountFilterNamesTheAccountOfALocalFillAndTheQueryListsIt()
        {
            var rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            var view = OpenAfterFills(rebar);
            var filter = (ComboBox)typeof(TradeDataUC).GetField("cmbAccount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Assert.StartsWith("880001 ", filter.Text);

            var query = view.ViewModel.QueryAsync(new BriviVik.Base.ProgressHelper(), CancellationToken.None);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return query.IsCompleted && view.ViewModel.TradeEntityList.Any(t => t.Code == rebar.code); }, 20000));
            view.FindForm().Close();
        }

        // 成交记录 after fills on two contracts: a 商品 ticked alone in its box lists that contract's fills only, then a 品种
        // its own; ticking all again lists all again.
        [Fact]
        public void GoodsAndCategoryPicksNarrowTheListToOneContract()
        {
            var view = OpenAfterFills(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001), new NativeCodeID("m2509", NativeExchange.DCE, 1002));
            // All ticked: the account's fills on every contract (earlier tests' fills too).
            var all = QueriedCodes(view);
            Assert.Subset(new HashSet<string>(all), new HashSet<string> { "m2509", "rb2510" });
            Pick(view, "cmbGoods", value => ((NativeCodeID)value).code == "m2509");
            Assert.Equal(new[] { "m2509" }, QueriedCodes(view));
            Pick(view, "cmbGoods", value => true);
            Assert.Equal(all, QueriedCodes(view));
            Pick(view, "cmbCategory", value => (string)value == "(rb)");
            Assert.Equal(new[] { "rb2510" }, QueriedCodes(view));
            Pick(view, "cmbCategory", value => true);
            Assert.Equal(all, QueriedCodes(view));
            view.FindForm().Close();
        }

        // 账户权益 in account-only mode, as the account pages ask it: no 品种 is ticked, and the query still lists the
        // signed-in account's capital.
        [Fact]
        public void AccountOnlyCapitalQueryRunsWithNoCategoryTicked()
        {
            OpenAfterFills(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001)).FindForm().Close();
            var model = new TradeDataModel { IsOnlyShowAccounts = true, SelectedRecordType = NativeTradingDataReqFlag.TDR_Capital };
            var refresh = model.RefreshFilterAsync();
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return refresh.IsCompleted; }, 20000));
            model.CheckAccounts(new[] { model.Accounts.First(a => a.Value.StartsWith("880001 ")).Value });

            var query = model.QueryAsync(new BriviVik.Base.ProgressHelper(), CancellationToken.None);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return query.IsCompleted; }, 20000));
            Assert.Null(query.Exception);
            Assert.NotEmpty(model.TradeAccountInfoList);
        }

        // The signed-in account's fills on the contracts, then the page (shown) with its filters refreshed.
        private static TradeDataUC OpenAfterFills(params NativeCodeID[] codes)
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            ITradeCenterClr center = dm.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            Assert.True(center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 20000));
            foreach (var code in codes)
            {
                dm.SubscribeMarketData(new List<long> { code.id });
                Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.MarketDataDeepLevelData.CodeDics.TryGetValue(code.id, out var tick) && tick.Last > 0, 20000));
                int before = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count();
                Assert.True(center.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = code, direct = Direct.Buy, psType = PositionType.Open } }).Succcess);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count() > before; }, 20000));
            }

            var view = new TradeDataUC { Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            // The view's 刷新 and 查询 run these under the main window's wait box.
            var refresh = view.ViewModel.RefreshFilterAsync();
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return refresh.IsCompleted; }, 20000));
            return view;
        }

        // The user's ticks in one of the filter boxes: the items whose values pass, as the box's drop-down list sets them.
        private static void Pick(TradeDataUC view, string box, System.Func<object, bool> which)
        {
            var edit = (CheckedComboBoxEdit)typeof(TradeDataUC).GetField(box, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            foreach (CheckedListBoxItem item in edit.Properties.Items) item.Checked = which(item.Value);
            edit.RefreshEditValue();
        }

        private static string[] QueriedCodes(TradeDataUC view)
        {
            var query = view.ViewModel.QueryAsync(new BriviVik.Base.ProgressHelper(), CancellationToken.None);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return query.IsCompleted; }, 20000));
            return view.ViewModel.TradeEntityList.Select(t => t.Code).Distinct().OrderBy(c => c).ToArray();
        }
    }
}
