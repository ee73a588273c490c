using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using BriviVik.Common;
using BriviVik.Modules.Model.Settings;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Services.Config;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Modules.Tactic.Views;
using ZenleTec.Services.Tactic;

namespace Tests.Tactic
{
    [Collection("ServiceLocator")]
    public class FormulaEditorTests
    {
        // A formula handed to the document service (as 新建公式 and 打开 do) opens in the 公式管理 shell
        // and becomes the document the IDE's commands act on.
        [Fact]
        public void CreatedTacticDocumentOpensInTheShellAndIsActive()
        {
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(TacticViewModel).Assembly), new AssemblyCatalog(typeof(DocumentService).Assembly));
            var container = new CompositionContainer(catalog);
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            SysGlobals.GlSysSettings.SysFacadeSettings = new FacadeSettings();
            var form = new System.Windows.Forms.Form();
            form.Controls.Add(new TacticUC());
            form.CreateControl();
            var documents = ServiceLocator.Current.GetInstance<IDocumentService>();
            documents.RegistorDocument(typeof(DocumentViewModel), new NavigationItem(new CNavItemSetting { Key = "TacticDocument", Caption = "策略编辑", MultiInstance = true }));
            var formula = new CFuncModel { Code = "ShellTest", TacticsType = NativeStrategyType.EStrategyType_UserFormula, SrcText = "Begin\nEnd" };

            documents.CreateTacticDocumentWithFuncModel(formula);

            var active = Assert.IsType<DocumentViewModel>(ServiceLocator.Current.GetInstance<TacticViewModel>().ActivedDocumentViewModel);
            Assert.Same(formula, active.FuncModel);
            Assert.Equal("Begin\nEnd", active.DocumentContent);
            form.Dispose();
        }

        // 导出 writes the chosen formula to a file; 导入 reads that file and puts its text back.
        [Fact]
        public void ExportedFormulaImportsBackItsText()
        {
            var service = new TacticManagerService();
            var formula = new CFuncModel { Code = "ExportTest", Name = "ExportTest", TacticsType = NativeStrategyType.EStrategyType_UserFormula };
            var key = formula.NativeStrategyKey;
            TacticService.Instance.NewFormula(formula.Code, formula.Name, string.Empty, true, ref key);
            formula.NativeStrategyKey = key;
            formula.SrcText = "Begin\n    PlotNumeric(\"c\", Close);\nEnd";
            service.SaveTactic(formula);
            var export = new ExportTacticService();
            export.AddedTactics.Add(formula);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tbf");
            Assert.Equal(string.Empty, export.ExportTactics(file, false) ?? string.Empty);

            formula.SrcText = "Begin\nEnd";
            service.SaveTactic(formula);
            var import = new TacticImportViewModel(service);
            Assert.Equal(string.Empty, import.Import(file));

            Assert.Equal("Begin\n    PlotNumeric(\"c\", Close);\nEnd", TacticService.Instance.GetContent(key));
            File.Delete(file);
        }
    }
}
