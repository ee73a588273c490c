using System.ComponentModel.Composition.Hosting;
using System.Linq;
using BriviVik.Modules.TradeUnit.Services;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;

namespace Tests.TradeUnit
{
    public class ProgramTradeServiceTests
    {
        // A new unit is listed by the service; starting it goes to the engine, whose status report
        // reaches the unit on the next refresh as running without auto trade.
        [Fact]
        public void CreatedUnitStartsAndShowsItsRunStatus()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(InstanceService), typeof(UnitNameManager), typeof(ZenleTec.Modules.Rpt.Services.QuantReadTapeManagerService), typeof(ZenleTec.Modules.Rpt.Services.StockSelectService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var service = new ProgramTradeService();

            TradeUnitModel unit = service.CreateTradeUnit("测试组", "单元1");
            TradeTreeUnitModel treeUnit = service.TradeUnits.Single(c => c.DataObject == unit);

            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            service.Refresh(false);
            Assert.Equal(NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE, treeUnit.AutoTradeStatus);
        }
    }
}
