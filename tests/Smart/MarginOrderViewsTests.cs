using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.Trade;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using WinForms = System.Windows.Forms;
using ZenleTec.Modules.Interfaces;

namespace Tests.Smart
{
    /// <summary>The views of 融资融券下单 (the margin order form's tabs), opened as the form opens them.</summary>
    [Collection("ServiceLocator")]
    public class MarginOrderViewsTests
    {
        // The services the views ask for, from the modules that export them, and the settings the program loads at start.
        private static void ComposeServices()
        {
            DataManager.Instance.Init(false);
            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(StockMarginBuyingOrderUC).Assembly),
                new AssemblyCatalog(typeof(ZenleTec.Modules.Insert.Services.InsertGoodsService).Assembly), new AssemblyCatalog(typeof(ZenleTec.Modules.Sys.Services.SysSettingService).Assembly),
                new TypeCatalog(typeof(Tests.BelriViaCore.LoginViewModelTests.NoFormsApp))), true);
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
        }

        // 融资买入's 委卖 button shows the best ask; a click takes that ask as the order price.
        [Fact]
        public void AskButtonTakesTheAskAsOrderPrice()
        {
            ComposeServices();
            var view = new StockMarginBuyingOrderUC();
            using (var host = new WinForms.Form())
            {
                host.Controls.Add(view);
                host.Show();
                WinForms.Application.DoEvents();
                var quote = new NativeTickDeepLevel { last = 10.51, bidAsks = new List<NativeBidAsk> { new NativeBidAsk { bid = 10.5, ask = 10.52, bidVol = 100, askVol = 200 } } };
                view.ControlModel.CurrentTickEntity = new TickDeepLevelEntity(quote, view.ControlModel.CurrentCPEntity);

                ((WinForms.Button)view.Controls.Find("btnWSell", true).Single()).PerformClick();

                Assert.Equal(10.52, view.ControlModel.PoEntityPrice);
            }
        }
    }
}
