/*
 * Declares three parallel calculations: plain, mobile and manager. Each has a Begin method taking
 * a TacticMonitorModel, an End method and a completion callback property. The plain callback
 * receives a result and one string, while the other two receive a result and two strings. Recount
 * takes a model, a query level and an existing result.
 */
using System;

using System.Collections.Generic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.Trade
{
    /// <summary>
    /// behalf 盯盘
    /// </summary>
    public interface ITacticMonitorService
    {

        /// <summary>
        /// 盯盘完成后回调
        /// </summary>
        Action<CTacticMonitorQueryResult, string> CompleteAction { get; set; }


        void BeginCalculate(TacticMonitorModel model);

        void EndCalculate();

        /// <summary>
        /// 盯盘完成后回调,移动版
        /// </summary>
        Action<CTacticMonitorQueryResult, string, string> MobileCompleteAction { get; set; }


        void BeginMobileCalculate(TacticMonitorModel model);

        void EndMobileCalculate();


        /// <summary>
        /// 盯盘完成后回调,策略管理器
        /// </summary>
        Action<CTacticMonitorQueryResult, string, string> ManageCompleteAction { get; set; }

        /// <summary>
        /// Only the manager variant receives the trade units to calculate, each paired with its
        /// IProgramTradeService.
        /// </summary>
        void BeginManageCalculate(TacticMonitorModel model, List<Tuple<TradeTreeUnitModel, IProgramTradeService>> calcTradeUnitList);

        void EndManageCalculate();


        void Recount(TacticMonitorModel model, ECurrentQueryLevel currentLevel, CTacticMonitorQueryResult queryResult);
    }
}
