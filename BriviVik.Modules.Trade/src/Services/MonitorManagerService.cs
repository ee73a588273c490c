/*
 * Keeps the active monitor-manager page in a MEF-exported shared instance, so importers of
 * IMonitorManagerService in one container share one value, which starts at Position.
 */
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Trade;

namespace ZenleTec.Modules.Trade.Services
{
    [Export(typeof(IMonitorManagerService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MonitorManagerService : IMonitorManagerService
    {
        public MonitorManagerService()
        {
            ActivePageType = EMonitorManagerPageType.Position;
        }

        public EMonitorManagerPageType ActivePageType { get; set; }
    }
}
