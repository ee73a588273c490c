using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.DataCenter031
{
    public class TradeDataFilterTests
    {
        // 成交记录 on local records: after a fill of the signed-in account, the account filter names that account (its
        // trade id and broker) and the query lists the fill.
        [Fact]
        public void AccountFilterNamesTheAccountOfALocalFillAndTheQueryListsIt()
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            ITradeCenterClr center = dm.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            Assert.True(center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 5000));
            var rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);
            dm.SubscribeMarketData(new List<long> { rebar.id });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.MarketDataDeepLevelData.CodeDics.TryGetValue(rebar.id, out var tick) && tick.Last > 0, 5000));
            int before = dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count();
            Assert.True(center.ReqPlaceOrder(new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = rebar, direct = Direct.Buy, psType = PositionType.Open } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dm.DataCenter.TradeData.GetTradeByUserId(account.accountIndex).Count() > before; }, 20000));

            var view = new TradeDataUC { Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            // The view's 刷新 and 查询 run these under the main window's wait box.
            var refresh = view.ViewModel.RefreshFilterAsync();
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return refresh.IsCompleted; }, 20000));
            var filter = (ComboBox)typeof(TradeDataUC).GetField("cmbAccount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Assert.StartsWith("880001 ", filter.Text);

            var query = view.ViewModel.QueryAsync(new BriviVik.Base.ProgressHelper(), CancellationToken.None);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return query.IsCompleted && view.ViewModel.TradeEntityList.Any(t => t.Code == rebar.code); }, 20000));
            form.Close();
        }
    }
}
