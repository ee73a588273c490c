using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Model.NativeSpi;

namespace Tests.Tactic
{
    public class CompileFormulaTests
    {
        [Fact]
        public void UnbalancedBracketIsReportedWithItsLineAndTheFixedFormulaCompiles()
        {
            var service = new TacticManagerService();
            var formula = new CFuncModel { Code = "BracketTest", Name = "BracketTest" };
            var key = formula.NativeStrategyKey;
            Assert.Equal(string.Empty, TacticService.Instance.NewFormula(formula.Code, formula.Name, string.Empty, true, ref key) ?? string.Empty);
            formula.NativeStrategyKey = key;

            formula.SrcText = "Vars\n    Numeric x;\nBegin\n    x = (Close + Open;\nEnd";
            Assert.Equal(string.Empty, service.SaveTactic(formula) ?? string.Empty);
            var spi = new CompilerTacticsSpi();
            string msg = service.CompileFormula(spi, formula, false);
            Assert.Contains("第4行", msg);

            formula.SrcText = "Vars\n    Numeric x;\nBegin\n    x = (Close + Open);\nEnd";
            service.SaveTactic(formula);
            Assert.Equal(string.Empty, service.CompileFormula(spi, formula, false) ?? string.Empty);
            Assert.False(spi.IsHaveCompileError);
        }
    }
}
