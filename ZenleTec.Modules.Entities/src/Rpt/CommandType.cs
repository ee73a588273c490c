/*
 * Commands of the report and optimization views, with no explicit values, so each member's integer
 * is its position, starting with ImportTradeUnit at 0.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum CommandType
    {
        /// <summary>
        /// Inserting or reordering members shifts every later value; ParamAnalysis is 34.
        /// </summary>
        ImportTradeUnit,
        EditorTactics,
        ArgOptSetting,
        ArgOptCopy,
        ReloadTactic,
        ResetTargetTemplate,
        AppendSubGoods,
        SwitchGoods,
        DeleteGoods,
        BatchApply,
        DataOptSetting,
        ClearUnitDatas,
        BatchSetting,
        RestoreCategorySettings,
        SyncByMainRange,
        DeleteCheckes,
        ClearAll,
        ImportTask,
        ExportTask,
        MoveUp,
        MoveDown,
        MoveTop,
        MoveBottom,
        ApplyToTradeCell,
        ExportTradeUnit,
        TaskDetails,
        ContinueOptimize,
        ReOptimize,
        ShowKChart,
        OptimizeReport,
        AddDataSrcToPortfolioReport,
        MultiTaskCombination,
        SameTacticCombination,
        CrossCombination,
        ParamAnalysis
    }
}
