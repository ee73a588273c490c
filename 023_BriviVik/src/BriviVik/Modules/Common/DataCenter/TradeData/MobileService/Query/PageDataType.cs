using BriviVik.Common.Entity;
using BriviVik.Modules.Common.DataCenter.TradeData;
using BriviVik.Modules.Common.Util;
using BriviVik.Modules.Entities;
using BriviVik.Modules.EntitiesEx;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    /// <summary>
    /// The kind of trade data a paged query returns: positions, orders or trades.
    /// </summary>
    enum PageDataType
    {
        Position,
        Order,
        Trade
    }
}
