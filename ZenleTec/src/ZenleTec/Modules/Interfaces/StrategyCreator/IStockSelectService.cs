/*
 * Defines the service for stock selection plans. It holds custom, last and plot configs, running
 * info, and system and custom plan lists. It edits and saves plans and their configs, and starts,
 * reports on and stops selection runs.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Model;

namespace ZenleTec.Modules.Interfaces.StrategyCreator
{
    public interface IStockSelectService
    {
        StockSelectPlanConfig CustomConfig { get; }
        StockSelectLastConfig LastConfig { get; }
        StockSelectPlotConfig PlotConfig { get; }
        StockSelectRunningInfo RunningInfo { get; }
        /// <summary>
        /// BindingList raises ListChanged when items change, which bound controls react to.
        /// </summary>
        System.ComponentModel.BindingList<CSelectStockPlanSetting> SystemPlans { get; }
        System.ComponentModel.BindingList<CSelectStockPlanSetting> CustomPlans { get; }

        List<CTacticSetting> GetTacticSettings();

        void DeletePlanConfig(CSelectStockPlanSetting plan);

        void UpdatePlanConfig(CSelectStockPlanSetting plan);

        void ChangePlanConfigName(CSelectStockPlanSetting plan, string newName);

        string GetPlanConfigData(CSelectStockPlanSetting plan, bool bSystem);

        /// <summary>
        /// Each of the three configs is saved by its own call.
        /// </summary>
        void SaveCustomConfig();

        void SaveLastConfig();

        void SavePlotConfig();

        /// <summary>
        /// Start runs over groups and a string argument, while StartReport runs over goods; both
        /// take isLocalData, and Stop has no arguments.
        /// </summary>
        void Start(StockSelectModel model, List<StockSelectGroupSetting> lsRunGroups, string strDo, bool isLocalData);

        void StartReport(StockSelectModel model, List<TradeGoodsModel> lsRunGoods, bool isLocalData);

        void Stop();
    }
}
