/*
 * Contract for a stock unit task: callers register callbacks for progress, data, status,
 * completion and layer updates. Do and Cancel act on the task, IsCancel and IsFinished report its
 * state, and IsSame compares it with a StockUnitModel.
 */
using System;

using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Common.StockUnit
{
    public interface IStockUnitAction
    {
        void RegistorProgressNotify(Action<StockUnitProgressEventArgs> actionProgressNotify);
        void RegistorDataUpdateNotify(Action<StockUnitDataEventArgs> actionDataUpdateNotify);
        void RegistorStatusUpdateNotify(Action<StockUnitStatusEventArgs> actionStatusUpdateNotify);
        void RegistorCompleteNotify(Action<StockUnitCompleteEventArgs> actionCompleteNotify);
        void RegistorLayerUpdateNotify(Action<TradeUnitRecreateTradeGoodsInfo> actionLayerUpdateNotify);

        void Do();
        void Cancel();
        bool IsCancel { get; }
        bool IsFinished { get; }
        bool IsSame(StockUnitModel stockUnitModel);
        String Title { get; set; }
    }
}
