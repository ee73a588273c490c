using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.Rpt
{
    [Collection("ServiceLocator")]
    public class BatchOptimizeTests
    {
        // As the chart's 参数优化 queues it (加入队列): MA with Length1 from 3 to 9 by 2. 策略优化's 开始 starts the
        // queue and the engine reports the task finished with the 4 runs of that range.
        [Fact]
        public void QueuedTaskFinishesWithTheRunsOfItsRange()
        {
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var catalog = new AggregateCatalog(new[] { "ZenleTec", "ZenleTec.Modules.Services", "BriviVik.Modules.Tactic", "BriviVik.Modules.Rpt", "BriviVik.Common" }
                .Select(c => new AssemblyCatalog(Assembly.Load(c))));
            var container = new CompositionContainer(catalog);
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PSA_BATCHOPTIMIZE);

            // The processor count the program's start-up loop learns (AppConfig.CheckInitAsync) bounds the threads.
            var model = new OptimizeViewModel { ThreadDescWarn = 1 };
            CFuncModel ma = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("MA", true);
            model.Init(new NativeGroupKey { workspace_name = "工作区1", unit_name = "1" }, new List<CTacticSetting> { new CTacticSetting(ma) });
            COptimizeParameter length1 = model.Parameters.Single(p => p.Name == "Length1");
            length1.NumericArgConfig.SequenceConfigValues = new List<double> { 3, 9, 2 };
            length1.EnabledStep = true;
            model.OptimizeOptions.ThreadNum = 1;
            model.PushTaskCommand.Execute(null);
            Assert.Equal(EOptimizeViewResult.eTask, model.eOptimizeViewResult);

            var service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            var task = new COptimizeRptArgs("", "1", new List<TradeGoodsModel>(), new CNativeTradeSolution(), model.OptimizeOptions, model.CalcSetting, new CTacticTradeSetting());
            Assert.True(service.PushTasks(task, false));
            service.SetBatchOptimizeState(EBatchOptimizeState.Start);
            for (int i = 0; i < 50 && !task.ViewInfo.IsStateFinished; i++)
                Thread.Sleep(100);

            Assert.Equal(NativeOptimizeStatus.ARG_OPT_OVER, task.ViewInfo.TaskState);
            Assert.Equal(4, task.ViewInfo.TotalNum);
        }
    }
}
