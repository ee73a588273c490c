using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // A unit's strategy file counts as open while the unit is listed; once the unit is removed
        // its file may be loaded again, so the import no longer skips it as already open.
        [Fact]
        public void RemovedUnitsFileNameIsNoLongerOpen()
        {
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AggregateCatalog(CatalogAssemblies.Select(c => new AssemblyCatalog(Assembly.Load(c)))));
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var service = ServiceLocator.Current.GetInstance<IProgramTradeService>();

            var kept = service.CreateTradeUnit("文件组", "保留单元");
            var removed = service.CreateTradeUnit("文件组", "删除单元");
            Assert.True(service.CheckSameFileName(removed.FileName));

            service.RemoveTradeUnit(removed);

            Assert.False(service.CheckSameFileName(removed.FileName));
            Assert.True(service.CheckSameFileName(kept.FileName));
        }
    }
}
