using System.ComponentModel.Composition.Hosting;
using BriviVik.Common;
using BriviVik.Modules.Model.Settings;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Modules.Tactic.Views;

namespace Tests.Tactic
{
    [Collection("ServiceLocator")]
    public class FindReplaceTests
    {
        // The find window's buttons fire these actions on the active document with the service's
        // shared search model: find selects the first match, replace changes it and moves on, and
        // replace-all changes the rest, whole words only.
        [Fact]
        public void FindThenReplaceOneThenReplaceAllWholeWords()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(TacticManagerService), typeof(FuncInsightService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            // Login loads the look settings before any editor opens; here they are the defaults.
            SysGlobals.GlSysSettings.SysFacadeSettings = new FacadeSettings();
            var document = new DocumentUC();
            document.ViewModel.FuncModel = new CFuncModel { TacticsType = NativeStrategyType.EStrategyType_UserFunction,
                SrcText = "Begin\n    x = Close + Close[1];\n    y = Close2 + Close;\nEnd" };
            document.CreateControl();
            var search = ServiceLocator.Current.GetInstance<ITacticManagerService>().SearchModel;
            search.SearchText = "Close";
            search.ReplaceText = "Open";
            search.EnableAllWord = true;

            document.ViewModel.Fire(EDocumentAction.FindNext);
            Assert.Equal("Close", document.SciScript.Selection.Text);
            document.ViewModel.Fire(EDocumentAction.ReplaceSingle);
            Assert.Equal("Begin\n    x = Open + Close[1];\n    y = Close2 + Close;\nEnd", document.DocText);

            document.ViewModel.Fire(EDocumentAction.ReplaceAll);
            Assert.Equal("Begin\n    x = Open + Open[1];\n    y = Close2 + Open;\nEnd", document.DocText);
        }
    }
}
