/*
 * Defines the store for pattern-based strategy items. It lists pattern items under several
 * filters, imports and exports them to paths, turns a creator item into tactic settings, and
 * checks them for errors. A default setting is stored through UpdateLastItem and read back through
 * GetLastItem.
 */
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;


namespace ZenleTec.Modules.Interfaces.StrategyCreator
{
    public interface IPatternCreatorService
    {
        /// <summary>
        /// bEnableDataSource defaults to true; the other filter arguments must be passed.
        /// </summary>
        List<CPatternItem> GetPatternItems(bool bAll, bool bCheckTime, NativeRuleVisualType eCheckShowFlag, NativeRuleStyleType eCheckRuleStyle, bool bCheckEnableDataSource, bool bEnableDataSource = true);

        /// <summary>
        /// patternItem and item are passed by ref, so the import can replace the caller's objects;
        /// the string is the return value.
        /// </summary>
        string ImportItem(string path, List<CNativeStrategyKey> lsIDs, CNativeRuleImportSpi spi, ref CPatternItem patternItem, ref CPatternCreatorItem item);

        string ExportItem(string path, CPatternCreatorItem item);
        /// <summary>
        /// This overload exports a CPatternItem and adds the bOwnerExport flag.
        /// </summary>
        string ExportItem(string path, CPatternItem item, bool bOwnerExport);

        List<CTacticSetting> GetTacticSettings(string strategyName, string author, CPatternCreatorItem item, List<CTacticSetting> lsOldTactics);

        /// <summary>
        /// dValue is passed by ref, so a number is written back beside the returned rule.
        /// </summary>
        ETraderVolumeRule GetFirstBatchDataType(bool bStock, List<CTacticSetting> lsTactics, ref double dValue);
        /// <summary>
        /// Returns a string and fills three out values: the tactic list and two flags.
        /// </summary>
        string GetValidTacticSettings(CPatternCreatorItem item, out List<CTacticSetting> lsTactics, out bool bCheckedError, out bool bReCompile);

        string GetBatchAccountVolumeError(CPatternItem item);

        CPatternCreatorItem GetStrategyItem(CPatternItem item, string strategyName, string author);

        /// <summary>
        /// patternItem defaults to null, so callers may pass only the creator item.
        /// </summary>
        void AddOrUpdate(CPatternCreatorItem item, CPatternItem patternItem = null);

        /// <summary>
        /// Items are removed by strategy name and author together.
        /// </summary>
        void Remove(string strategyName, string author);

        void UpdateLastItem(CPatternDefaultSetting item);

        CPatternDefaultSetting GetLastItem();
        bool IsLineSystem(EConditionFunctionType type, string code);
        void InitLineItems(List<CStrategyCreatorLineItem> items, bool bPattern);
    }
}
