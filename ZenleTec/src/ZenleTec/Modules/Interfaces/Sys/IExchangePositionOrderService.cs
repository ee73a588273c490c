/*
 * Defines a query for exchange position orders for one code on one date.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Sys;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface IExchangePositionOrderService
    {
        List<ExchangePositionOrderModel> Query(NativeCodeID nativeCodeID, DateTime dt);
    }
}
