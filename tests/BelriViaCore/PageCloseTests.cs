using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BelriVia.Core.View.Page;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Services.Futures;
using CalvaVia.View.SubItems;
using DalnoTia.Modules.Quote.View.Group;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.BelriViaCore
{
    /// <summary>TBMarket's main form: the boards it subscribes as its tabbed pages change.</summary>
    public class PageCloseTests
    {
        // 行情报价 left active after another page (模式运行, 数据中心) closes: the main form subscribes its board again
        // (it unsubscribed it as the other page was selected), so its prices move with no tab click.
        [Fact]
        public void BoardOfThePageLeftAfterAnotherClosesMovesAgain()
        {
            DataManager.Instance.Init(false);
            using (var main = Tests.DalnoTiaApp.NavBandTests.MainForm("TBMarket.exe", "TBMarket.View.MainForm"))
            {
                // The module service the program composes, which the main form asks as a page is selected.
                var container = new CompositionContainer();
                container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
                ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
                // Shown, it asks for a licence code, which the stand-in refuses: the dialog is closed (关闭).
                EventHandler close = (s, e) => Application.OpenForms.OfType<FormActivation>().FirstOrDefault()?.Close();
                Application.Idle += close;
                main.Show();
                Application.Idle -= close;
                var page = new FormPage { Text = "行情报价", MdiParent = main };
                var group = (QuotesGroup)page.AddModulePane(ModuleItemConstant.QuotesGroup).ModuleContent;
                page.Show();
                var other = new Form { Text = "模式运行", MdiParent = main };
                other.Show();
                other.Close();
                var rebar = group.Quotes.QuotesUC.ViewModel.QuotesList[0].TickEntity;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != 0; }, 20000));
                double last = rebar.Last;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != last; }, 20000));
                page.Close();
            }
            DataManager.Instance.OnReqNativeSystemEvent = null;
        }
    }
}
