/*
 * Defines a name-keyed store for strategy creator items, with import, export, add, update, remove
 * and a last-item slot.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyCreator;
using torsafen;

namespace ZenleTec.Modules.Interfaces.StrategyCreator
{
    public interface IStrategyCreatorService
    {
        void CheckImportOld();

        /// <summary>
        /// item is passed by ref, so the import can replace the caller's object; the string is the
        /// return value.
        /// </summary>
        string ImportItem(string path, List<CNativeStrategyKey> lsIDs, CNativeRuleImportSpi spi, ref CStrategyCreatorItem item);

        string ExportItem(string path, CStrategyCreatorItem item);

        CStrategyCreatorItem GetStrategyItem(string strategyName);

        void AddOrUpdate(CStrategyCreatorItem item);

        void Remove(string strategyName);

        void UpdateLastItem(CStrategyCreatorItem item);

        CStrategyCreatorItem GetLastItem();
    }
}
