using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using DalnoTia.Modules.Interfaces.TradeUnit;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // A unit running the built-in MACD formula is an event source with the events the engine declares for it;
        // an event sent to it with two keys reaches it. Before it starts it is no source.
        [Fact]
        public void RunningUnitsStrategyReceivesAnEventWithTwoKeys()
        {
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AggregateCatalog(CatalogAssemblies.Select(c => new AssemblyCatalog(Assembly.Load(c)))));
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var service = ServiceLocator.Current.GetInstance<IProgramTradeService>();
            var events = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            var unit = service.CreateTradeUnit("事件组", "事件单元");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("m2509", NativeExchange.DCE, 1002))).Succcess);
            Assert.True(service.AppendTradeFormular(unit, ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("MACD", true)).Succcess);
            Assert.Equal(string.Empty, service.GetCreateSource(unit.ID, "MACD"));

            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            string source = service.GetCreateSource(unit.ID, "MACD");
            Assert.Equal(new[] { "合约", "手数" }, events.GetDtEventKeys(source)["调仓"]);
            events.publishEvent("调仓", new Dictionary<string, string> { { "合约", "m2509" }, { "手数", "2" } }, new List<string> { source });

            var sent = CNativeGeneralEventManager.Delivered.Last();
            Assert.Equal(source, sent.eventTarget);
            Assert.Equal("2", sent.eventValue["手数"]);
        }
    }
}
