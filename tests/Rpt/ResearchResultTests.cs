using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Modules.Rpt.Views;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace Tests.Rpt
{
    [Collection("ServiceLocator")]
    public class ResearchResultTests
    {
        // 策略研究's 优化任务结果 of a unit: the stand-in's optimiser tests nothing, so the page opens with no rows.
        [Fact]
        public void FinishedUnitsResultsOpenWithNoRows()
        {
            // The signed-in user, whose cache folder keeps the units' reports, and the settings the program loads.
            BriviVik.Common.AppConfig.Instance.User = BriviVik.Common.AppConfig.Instance.User ?? new BriviVik.Entities.SoftUser.AppUser { Code = "demo" };
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var catalog = new AggregateCatalog(new[] { "ZenleTec", "ZenleTec.Modules.Services", "BriviVik.Modules.Tactic", "BriviVik.Modules.Rpt", "BriviVik.Modules.TradeUnit", "BriviVik.Common" }
                .Select(c => new AssemblyCatalog(Assembly.Load(c))));
            var container = new CompositionContainer(catalog);
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));

            CFuncModel ma = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("MA", true);
            var research = new StrategyResearchModel { WorkSpaceName = "工作区2" };
            var unit = new ResearchUnitModel { GroupName = "MA", UnitName = "m2509_D1", Tactics = new List<CTacticSetting>() };
            Assert.True(ServiceLocator.Current.GetInstance<IStrategyResearchService>().AppendTradeFormulaItems(research, unit, new List<CTacticSetting> { new CTacticSetting(ma) }).Succcess);
            // As 优化任务结果 opens it: the page is set, then docked and shown.
            var view = new OptimizeResultView();
            view.ControlModel.Init(research, unit);
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();

            Assert.True(view.Controls.Find("tlSpace", true).Single().Visible);
            Assert.Empty(view.ControlModel.CombiRptList);
            form.Close();
        }
    }
}
