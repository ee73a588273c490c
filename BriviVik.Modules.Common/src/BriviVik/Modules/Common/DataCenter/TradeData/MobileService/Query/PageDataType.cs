/*
 * Tells apart three kinds of page data: Position, Order and Trade.
 */
using BriviVik.Modules.Common.DataCenter.TradeData;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    enum PageDataType
    {
        Position,
        Order,
        Trade
    }
}
