/*
 * Answers exchange position queries with four fixed rows of long-side and short-side names and
 * position sizes. The rows are built anew on each call, whatever code and date are passed.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Sys;

using torsafen;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IExchangePositionOrderService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ExchangePositionOrderService : IExchangePositionOrderService
    {
      
        #region --查询--
        public List<ExchangePositionOrderModel> Query(NativeCodeID nativeCodeID, System.DateTime dt)
        {
            // Long positions rise from 10000 to 40000 while short positions fall from 83000 to
            // 53000 across the four rows.
            List<ExchangePositionOrderModel> ret = new List<ExchangePositionOrderModel>()
            {
                new ExchangePositionOrderModel(){ ExchangeLong = "多头期化公司1", ExchangeShort = "空头期化公司1",PositionLong = 10000, PositionShort = 83000},
                new ExchangePositionOrderModel(){ ExchangeLong = "多头期化公司2", ExchangeShort = "空头期化公司2",PositionLong = 20000, PositionShort = 73000},
                new ExchangePositionOrderModel(){ ExchangeLong = "多头期化公司3", ExchangeShort = "空头期化公司3",PositionLong = 30000, PositionShort = 63000},
                new ExchangePositionOrderModel(){ ExchangeLong = "多头期化公司4", ExchangeShort = "空头期化公司4",PositionLong = 40000, PositionShort = 53000}
            };
            return ret;
        }
        #endregion
    }
}
