using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    [Collection("ServiceLocator")]
    public partial class ProgramTradeServiceTests
    {
        // The module assemblies whose parts the bootstrappers' catalogs (022's list) hold.
        private static readonly string[] CatalogAssemblies =
        {
            "ZenleTec", "ZenleTec.Modules.Services", "BriviVik.Modules.Sys", "BriviVik.Modules.Services", "BriviVik.Modules.Tactic",
            "BriviVik.Modules.Rpt.DC", "BriviVik.Modules.Rpt", "BriviVik.Modules.Rpt.Creator", "DalnoTia.Modules.Account", "BriviVik.Modules.Rpt.GeneralEvent",
            "BriviVik.Modules.Trade", "BriviVik.Modules.TradeUnit", "ZenleTec.Modules.Insert", "BriviVik.Modules.KChart", "BriviVik.Modules.Common",
            "BriviVik.Common", "BriviVik.Modules.Smart",
        };

        // A new unit is listed by the service and takes a contract; starting it goes to the engine, whose
        // status report reaches the unit on the next refresh as running without auto trade.
        [Fact]
        public void CreatedUnitStartsAndShowsItsRunStatus()
        {
            // The settings the program loads at start and after sign-in.
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AggregateCatalog(CatalogAssemblies.Select(c => new AssemblyCatalog(Assembly.Load(c)))));
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var service = ServiceLocator.Current.GetInstance<IProgramTradeService>();

            TradeUnitModel unit = service.CreateTradeUnit("测试组", "单元1");
            TradeTreeUnitModel treeUnit = service.TradeUnits.Single(c => c.DataObject == unit);
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            Assert.Equal("rb2510", unit.Goods.Single().GoodsSetting.GoodsKey.Goods);

            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            service.Refresh(false);
            Assert.Equal(NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE, treeUnit.AutoTradeStatus);
        }
    }
}
