using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.TradeUnit.Views;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // 策略研究's 相同指标组合 on two finished units of MA, the second run after MA took a third parameter: the
        // user is told the units' parameters differ.
        [Fact]
        public void SameTacticCombinationOfAFormulaWithMoreParametersSaysTheyDiffer()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var page = ServiceLocator.Current.GetInstance<StrategyResearchDataViewModel>();
            foreach (var names in new[] { new[] { "N1", "N2" }, new[] { "N1", "N2", "N3" } })
            {
                var ma = new StrategyArgSetting("MA", "", null, 0);
                ma.OptimizeParameters.AddRange(names.Select(n => new COptimizeParameter(n, 5, "", new List<string>())));
                var unit = new ResearchUnitModel { UnitStatus = EResearchUnitStatus.Finished };
                unit.OptimizeSetting.OptimizeLayers.Add(new OptimizeLayer("层1") { StrategyArgSettings = { ma } });
                page.SelectedResearchUnits.Add(new ResearchTreeGoodsModel(unit, null));
            }
            var said = new SaidMessages();
            ServiceContainer shown = ServiceContainer.Default;
            ServiceContainer.Default = new ServiceContainer(null);
            ServiceContainer.Default.RegisterService(said);
            try { page.SameTacticCombinationCommand.Execute(null); }
            finally { ServiceContainer.Default = shown; }

            Assert.Equal(new[] { "请选择具有相同参数的单元！" }, said.Texts);
        }

        // The message box as the view models reach it, keeping what it was asked to say.
        private class SaidMessages : IMessageBoxService
        {
            public readonly List<string> Texts = new List<string>();
            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
            {
                Texts.Add(messageBoxText);
                return MessageResult.OK;
            }
        }
    }
}
