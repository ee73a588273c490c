using System.Collections.Generic;
using System.Linq;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Modules.Tactic.Views;
using ZenleTec.Services.Tactic;

namespace Tests.Tactic
{
    public class FormulaGroupsTests
    {
        private static CNativeStrategyKey NewFormula(string code, string text)
        {
            var key = new CNativeStrategyKey();
            TacticService.Instance.NewFormula(code, code, string.Empty, true, ref key);
            TacticService.Instance.SaveTactic(key, text);
            return key;
        }

        // 分组: a group made for a formula holds it, keeps it when renamed and gives it back to the default group when deleted.
        [Fact]
        public void FormulaFollowsItsGroupThroughRenameAndDelete()
        {
            var key = NewFormula("GroupTest", "Begin\nEnd");
            var service = new TacticManagerService();
            service.RefreshAllTactics(true);
            var formula = service.ReadFormular(key);

            Assert.Equal(string.Empty, service.NewGroup(false, "G1") ?? string.Empty);
            Assert.Equal(string.Empty, service.ChangeTacticGroup(formula, "G1") ?? string.Empty);
            Assert.Contains("G1", service.GetUserGroups(false));
            Assert.Equal(string.Empty, service.RenameGroup(false, "G1", "G2") ?? string.Empty);
            Assert.Equal("G2", formula.GroupName);
            Assert.Equal(string.Empty, service.DeleteGroup(false, "G2") ?? string.Empty);
            Assert.Equal(TacticService.Instance.GetDefaultGroup(false), formula.GroupName);
        }

        // 内建函数: the engine's system functions are listed with the functions, in their groups.
        [Fact]
        public void SystemFunctionsAreListedInTheirGroups()
        {
            var service = new TacticManagerService();
            service.RefreshAllTactics(true);
            service.RefreshShowMixFuncs();

            Assert.Contains(service.ReadMixFuncsByLock(), f => f.Code == "Average" && f.GroupName == "数学函数");
        }

        // The editor's analysis of a text: its declared names with their lines, and the system functions it calls.
        [Fact]
        public void DeclaredNamesAndCalledFunctionsComeFromTheText()
        {
            var vars = new List<TacticService.TBVarDeclareInfo>();
            var declares = new List<CNativeStrategyDeclare>();
            TacticService.Instance.GetUserDeclareVarsName(TacticService.LocalAuthor, "Params\n    Numeric Length(5);\nVars\n    NumericSeries Line;\nBegin\n    Line = Average(Close, Length);\nEnd",
                vars, new List<TacticService.TBMemberFuncDeclares>(), declares, 1, 1);

            Assert.Equal(new[] { "Length:2", "Line:4" }, vars.Select(v => v.Name + ":" + v.Row));
            Assert.Contains(declares, d => d.strName == "Average");
        }

        // 默认设置: a changed trade line is what the dialog shows the next time.
        [Fact]
        public void ChangedTradeLineIsKept()
        {
            var key = NewFormula("SettingTest", "Begin\nEnd");
            var formula = new CFuncModel(TacticService.Instance.GetTactic(key));
            var settings = new TacticSettingViewModel();
            settings.Init(formula);
            settings.EnableSetting.EnableDeal = true;
            settings.Deal.TradeLineWidth = 3;
            settings.CopyToTactic();

            var again = new TacticSettingViewModel();
            again.Init(formula);
            Assert.Equal(3, again.Deal.TradeLineWidth);
        }

        // 本地公式: the local formulas read from the core are the ones the local list shows.
        [Fact]
        public void LocalFormulasReadFromTheCoreAreShown()
        {
            NewFormula("LocalTest", "Begin\nEnd");
            var service = new TacticManagerService();
            service.RefreshAllLocalFormulas(true);

            Assert.Contains(service.ReadLocalFormualsByLock(), f => f.Code == "LocalTest");
        }

        // 分组: a function moved to a new group adds that group to the function list's group checks.
        [Fact]
        public void NewGroupOfAMovedFunctionIsInTheGroupChecks()
        {
            var key = new CNativeStrategyKey();
            TacticService.Instance.NewFunction("MoveTest", "MoveTest", string.Empty, NativeTBLReturnType.ReturnType_Numeric, ref key);
            var service = new TacticManagerService();
            service.RefreshAllTactics(true);
            var viewModel = new FuncsViewModel(service);

            Assert.Equal(string.Empty, service.ChangeTacticGroup(service.ReadFunc(key), "G3") ?? string.Empty);
            viewModel.RefreshGroupUIData();
            Assert.Contains(viewModel.ShowMixGroupCheckItems, g => g.Code == "G3");
        }
    }
}
