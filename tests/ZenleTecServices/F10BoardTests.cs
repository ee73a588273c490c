using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Sys.Views;
using ZenleTec.Services;

namespace Tests.ZenleTecServices
{
    [Collection("ServiceLocator")]
    public class F10BoardTests
    {
        // F10 (013 HotKeyHelper.OpenF10) opens its page for a TB指数 code that board F1010030000 lists; the page's
        // code box offers the board's stocks, 000300 among them, and the page gives 000300 its F10 address.
        [Fact]
        public void F10BoardListsTheTBIndexAndThePageOffers000300()
        {
            // The keyboard wizard's goods (026) and the F10 page's view model (035), as the programs' catalogs hold them.
            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(ZenleTec.Modules.Insert.InsertGoodsViewModel).Assembly),
                new AssemblyCatalog(typeof(F10DetailsViewModel).Assembly)));
            ServiceLocator.SetLocatorProvider(() => new ZenleTec.Modules.Interfaces.MefServiceLocatorAdapter(container));
            DataManager.Instance.Init(false);
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();
            var contracts = DataManager.Instance.DataCenter.ContractPropertyData;
            var index = contracts.GetCodeID("RBI.TB指数");
            Assert.Equal(NativeExchange.TB指数, index.exch);
            Assert.True(FinanceInfoService.Instance.ContainCodeIDOnSecData(FinanceInfoService.KEY_BoardIdOfF10, index));

            using (var form = new Form())
            {
                var page = new F10DetailsUC();
                form.Controls.Add(page);
                form.Show();
                // The code box listens to its text once loaded; "000" then lists the board's 000300 alone.
                var codeBox = page.Controls.OfType<SearchItemInput>().Single();
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); codeBox.TextBox.Text = ""; codeBox.TextBox.Text = "000"; return codeBox.ShowSearchItems.Count > 0; }, 20000));
                Assert.Equal("000300", codeBox.ShowSearchItems.Single().Code);
                string address = null;
                page.ViewModel.LoadURL += (s, e) => address = e;
                page.ViewModel.ShowF10Details(contracts.GetCodeID("000300.SSE"));
                Assert.EndsWith("/000300.SSE/index.html", address);
                page.Cleanup();
            }
        }
    }
}
