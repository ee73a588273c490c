/*
 * Declares the tactic export contract. CFuncModel items are held in wait and added observable
 * collections, each with a matching selected-items collection. MoveToWait and EnableTactic act on
 * one item, and both export methods take a target path and return a string.
 */
using System.Collections.ObjectModel;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Interfaces.Tactic
{
    public interface IExportTacticService
    {
        ExportModel ExportModel { get; set; }

        ObservableCollection<CFuncModel> WaitTactics { get; set; }

        ObservableCollection<CFuncModel> AddedTactics { get; set; }

        ObservableCollection<CFuncModel> WaitSelectedTactics { get; set; }

        ObservableCollection<CFuncModel> AddedSelectedTactics { get; set; }

        void MoveToWait(CFuncModel tactic);

        void RefreshExportModel();

        bool EnableTactic(CFuncModel tactic, bool bContent);

        string ExportTactics(string exportPath,bool bHideCode);

        string ExportFormulasWithoutContent(string exportPath);
    }
}
