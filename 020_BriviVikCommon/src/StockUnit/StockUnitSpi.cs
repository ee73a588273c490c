using System;
using BriviVik.Common.StockUnit;
using ZenleTec.Modules.Entities.StockUnit;

namespace ZenleTec.Services.Model.SolutionProperty
{
    /// <summary>
    /// 选股单元集(CNativeTradeUnitSet.RegisterSpi)的回调: 引擎经此报行情进度、执行完成、层/数据/状态更新
    /// </summary>
    internal class StockUnitSpi
    {
        public event EventHandler<StockUnitActionItemQuoteUpdatetEventArgs> ActionItemQuoteUpdate;

        public event EventHandler<StockUnitExecuteCompleteEventArgs> ExecuteComplete;

        public Action<TradeUnitRecreateTradeGoodsInfo> ActionLayerUpdate;

        public Action<StockUnitDataEventArgs> ActionDataUpdate;

        public Action<StockUnitStatusEventArgs> ActionStatusUpdate;
    }
}
