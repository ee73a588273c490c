/*
 * Declares the tactic summary contract: BeginCalculate and EndCalculate, with CompleteAction as a
 * settable callback taking item models and a string.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 策略小结服务
    /// </summary>
    public interface ITacticSummaryRptService
    {
        Action<List<TacticSummaryItemModel>, string> CompleteAction { get; set; }

        /// <summary>
        /// The service and the unit list both default to null.
        /// </summary>
        void BeginCalculate(TacticSummaryModel model, IProgramTradeService iService = null, List<TradeTreeUnitModel> lsUnits= null);

        void EndCalculate();
    }
}
