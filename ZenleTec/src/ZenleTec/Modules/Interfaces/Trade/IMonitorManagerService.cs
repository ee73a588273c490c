/*
 * Declares one read-write property that holds the active monitor page as an
 * EMonitorManagerPageType.
 */
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Interfaces.Trade
{
    public interface IMonitorManagerService
    {
        EMonitorManagerPageType ActivePageType { get; set; }
    }
}
