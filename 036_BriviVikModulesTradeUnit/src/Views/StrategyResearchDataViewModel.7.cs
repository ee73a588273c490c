using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModels;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Rpt.Views;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        private void ResetTargetTemplate_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit.DataObject.IsFinished == false)
            {
                MessageBoxService.ShowMessage("请选择运行完成且未启用递进优化的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The current unit only decides whether the command may start. The units actually
            // processed come from the whole selection: finished units with no sliding
            // (progressive) optimisation.
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished && c.OptimizeSetting.SlidingArgsSetting.IsActitive == false).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成且未启用递进优化的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Sorting by Seq makes First() the lowest-sequence unit, so the dialog is seeded from
            // that unit's optimise and report settings.
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            var vm = ServiceLocator.Current.GetInstance<ResetTargetTemplateViewModel>();
            vm.Init(tasks.First().OptimizeSetting, tasks.First().ReportCalcSetting);

            var ctl = new ResetTargetTemplateUC() { ViewModel = vm };
            FormOptions options = new FormOptions(vm.FixedTitle, ctl.Size);
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.DialogUserControl(ctl, options);
            // The control's ViewModel is cleared once the modal dialog returns. The results are
            // still read from vm afterwards.
            ctl.ViewModel = null;
            if (vm.IsResultOK == false)
            {
                return;
            }
            bool enableTarget = vm.EnableChangeTarget;
            bool enableTempate = vm.EnableChangeTemplate;
            // If neither change is ticked there is nothing to send, so no unit is touched even
            // though the dialog returned OK.
            if (enableTarget == false && enableTempate == false) {
                return;
            }

            // The same filter setting is built once and sent for every unit to reset.
            COptimizeSetting optSetting = vm.OptimizeOptions;

            NativeFilterSetting filterSetting = new NativeFilterSetting();
            filterSetting.isOptFlag = enableTarget;
            filterSetting.isTemplate = enableTempate;
            filterSetting.strOptFlag = COptimizeSetting.GetTargetDesc(optSetting.nTarget, optSetting.userOptimizeTargetLists);
            filterSetting.templates = optSetting.AutoOptimizeSettings.TemplateTexts.ToArray();

            List<ResearchUnitModel> toResetTasks = new List<ResearchUnitModel>();
            foreach (var task in tasks)
            {
                // A template change resets every eligible unit. A target-only change resets just
                // the units whose nTarget differs from the chosen one; units already on that
                // target are left as they are.
                if (enableTempate || (enableTarget && task.OptimizeSetting.nTarget != optSetting.nTarget))
                {
                    // The status goes to ToStart and is broadcast before the service call, so the
                    // grid shows the units as pending while the reset runs.
                    task.UnitStatus = EResearchUnitStatus.Wait;
                    task.CallStatuChanged();
                    toResetTasks.Add(task);
                }
            }
            if (toResetTasks.Count < 1)
            {
                return;
            }

            foreach (var task in toResetTasks)
            {
                if (ResearchService.ResetFilterSetting(StrategyResearchModel, task, filterSetting))
                {
                    if (enableTarget)
                    {
                        // The view info and the stored setting both take the new target, so the
                        // displayed target matches the setting that will be used.
                        task.OptimizeViewInfo.nTarget = task.OptimizeSetting.nTarget = optSetting.nTarget;
                        task.CallProgressChanged();
                    }
                    if (enableTempate)
                    {
                        // Template texts are copied into the unit's own AutoOptimizeSettings. Only
                        // a successful reset changes the local settings.
                        task.OptimizeSetting.AutoOptimizeSettings.CopyFrom(optSetting.AutoOptimizeSettings);
                    }
                }
                else
                {
                    // When one reset fails, every unit queued for reset is marked Error, including
                    // units already reset earlier in this loop. The loop then goes on with the
                    // remaining units.
                    foreach (var item in toResetTasks)
                    {
                        item.UnitStatus = EResearchUnitStatus.RunError;
                        item.CallStatuChanged();
                    }
                }
            }
        }

        private void OptimizeParamClose_Executed()
        {
            // Only units whose EnableChange is set are edited; the message treats these as units
            // that are neither waiting nor running.
            var tasks = ReadSelectedResearchUnits().Where(c => c.EnableChange).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个不是等待或运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中策略单元的所有优化参数设为不启用，且优化层级仅保留最后一层？", "确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            foreach (var task in tasks)
            {
                // A unit with no optimisation layers has nothing to trim or disable and is
                // skipped.
                if (task.OptimizeSetting.OptimizeLayers.Count < 1)
                {
                    continue;
                }
                bool hasModified = false;
                if (task.OptimizeSetting.OptimizeLayers.Count > 1)
                {
                    // Only the last layer is kept and renamed as the first. With 3 layers,
                    // RemoveRange(0, 2) leaves the old third layer at index 0.
                    task.OptimizeSetting.OptimizeLayers.RemoveRange(0, task.OptimizeSetting.OptimizeLayers.Count - 1);
                    task.OptimizeSetting.OptimizeLayers[0].LayerName = "第1层";
                    hasModified = true;
                }
                foreach (var opLayer in task.OptimizeSetting.OptimizeLayers)
                {
                    foreach (var settingItem in opLayer.StrategyArgSettings)
                    {
                        foreach (var param in settingItem.OptimizeParameters)
                        {
                            if (param.EnabledStep)
                            {
                                param.EnabledStep = false;
                                hasModified = true;
                            }
                        }
                    }
                }
                // Settings are written back only when a layer was dropped or a step was turned
                // off, so units that are already plain cause no service call.
                if (hasModified)
                {
                    ResearchService.SetArgOptSettings(StrategyResearchModel, task, task.OptimizeSetting, task.ReportCalcSetting, true);
                }
            }
        }

        private void OpenReport_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit.DataObject.IsFinished == false)
            {
                MessageBoxService.ShowMessage("请选择运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // A strategy report needs at least one tactic whose formula can be optimised.
            if (CurrentResearchUnit.DataObject.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以查看策略报告！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            IOptmizeResultView rsView = OptimizeResultView.GetNewResultView(CurrentResearchUnit.DataObject.OptimizeSetting);
            OptimizeResultViewModel vm = rsView.ControlModel;
            vm.Init(StrategyResearchModel, CurrentResearchUnit.DataObject);
            // The assembly-qualified type name is passed as the dock document key.
            string tsName = rsView.GetType().AssemblyQualifiedName;
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // Units with sliding optimisation open the sliding result view; all others open the
            // normal optimisation result view.
            service.ShowDockDocument(rsView as UserControl, tsName, vm, CurrentResearchUnit.DataObject.OptimizeSetting.SlidingArgsSetting.IsActitive ? ModuleItemConstant.SlidingOptimizeResulView : ModuleItemConstant.OptimizeResultView);
        }

        private void OpenMultiReport_Executed()
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Units are sorted by Seq before the author check and before the map is built, so they
            // are added in display order.
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            // Formula code maps to the set of authors seen for it across all selected units. A
            // second author for the same code stops the combined report, since formulas would
            // clash by name.
            Dictionary<string, HashSet<string>> funcNameAuthors = new Dictionary<string, HashSet<string>>();
            bool needShowSameNameFuncMsg = false;
            foreach (var task in tasks)
            {
                foreach (var tacticItem in task.Tactics)
                {
                    var func = tacticItem.Master;
                    HashSet<string> authors = null;
                    if (funcNameAuthors.ContainsKey(func.Code))
                    {
                        authors = funcNameAuthors[func.Code];
                    }
                    else
                    {
                        authors = new HashSet<string>();
                        funcNameAuthors.Add(func.Code, authors);
                    }
                    if (!authors.Contains(func.Author))
                    {
                        authors.Add(func.Author);
                    }
                    if (authors.Count > 1)
                    {
                        needShowSameNameFuncMsg = true;
                        // This break leaves only the tactic loop; the flag check below leaves the
                        // unit loop as well.
                        break;
                    }
                }
                if (needShowSameNameFuncMsg)
                {
                    break;
                }
            }
            if (needShowSameNameFuncMsg)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Each unit's task info maps to all of its data layer indexes. Units without an
            // optimisable formula are left out, so the map can end up empty even when finished
            // units were selected.
            Dictionary<ArgOptimizeTaskInfo, List<int>> exInfos = new Dictionary<ArgOptimizeTaskInfo, List<int>>();
            foreach (var task in tasks)
            {
                if (task.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
                {
                    continue;
                }
                ArgOptimizeTaskInfo info = ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, task);
                exInfos.Add(info, info.OptimizeRptArgs.GetAllDataLayerIndex());
            }
            if (exInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以查看策略报告！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            CombiRptLoadDataArgs args = new CombiRptLoadDataArgs();
            args.WorkSpace = StrategyResearchModel.WorkSpaceName;
            args.ReportSource = EReportSource.BatchOptimize;
            args.ExInfos = exInfos;

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.ShowOnlyPortfolioReport(args);
        }

        public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The permission prompt comes only after at least one finished unit is confirmed. A
            // denied permission ends the command without another message.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
            {
                return;
            }
            // The same-name formula check and the data source map follow the same rules as
            // OpenMultiReport_Executed. The only differences are the layer flag and opening the
            // data source selector instead of a report.
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            Dictionary<string, HashSet<string>> funcNameAuthors = new Dictionary<string, HashSet<string>>();
            bool needShowSameNameFuncMsg = false;
            foreach (var task in tasks)
            {
                foreach (var tacticItem in task.Tactics)
                {
                    var func = tacticItem.Master;
                    HashSet<string> authors = null;
                    if (funcNameAuthors.ContainsKey(func.Code))
                    {
                        authors = funcNameAuthors[func.Code];
                    }
                    else
                    {
                        authors = new HashSet<string>();
                        funcNameAuthors.Add(func.Code, authors);
                    }
                    if (!authors.Contains(func.Author))
                    {
                        authors.Add(func.Author);
                    }
                    if (authors.Count > 1)
                    {
                        needShowSameNameFuncMsg = true;
                        break;
                    }
                }
                if (needShowSameNameFuncMsg)
                {
                    break;
                }
            }
            if (needShowSameNameFuncMsg)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Dictionary<ArgOptimizeTaskInfo, List<int>> exInfos = new Dictionary<ArgOptimizeTaskInfo, List<int>>();
            foreach (var task in tasks)
            {
                if (task.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
                {
                    continue;
                }
                ArgOptimizeTaskInfo info = ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, task);
                exInfos.Add(info, info.OptimizeRptArgs.GetAllDataLayerIndex());
            }
            if (exInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以添加数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            CombiRptLoadDataArgs args = new CombiRptLoadDataArgs();
            args.WorkSpace = StrategyResearchModel.WorkSpaceName;
            args.ReportSource = EReportSource.BatchOptimize;
            // The caller's layer flag tells the selector which layers to add.
            args.LayerFlag = batchLayerFlag;
            args.ExInfos = exInfos;

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.ShowPortfolioReportSelect(args);
        }

        private void ApplyUnitChart_Executed()
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            var workspaceNames = service.GetAllUnitChartWorkspaceNames();
            // Without a workspace that can match charts to units, no dialog is shown.
            if (workspaceNames.Count == 0)
            {
                MessageBoxService.ShowMessage("没有可以匹配图表和单元的工作区！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SelectWorkspacesUC ctl = new SelectWorkspacesUC();
            SelectWorkspacesViewModel vm = ctl.ViewModel;
            vm.Init(workspaceNames.ToList());
            FormOptions options = new FormOptions("请选择要匹配图表和单元的工作区", ctl.Size);
            var modService = ServiceLocator.Current.GetInstance<IModuleService>();
            // A cancelled dialog, or one with no workspace picked, applies nothing.
            if (modService.DialogUserControl(ctl, options) != DialogResult.OK || vm.HsResult == null || vm.HsResult.Count == 0)
            {
                return;
            }
            foreach (var task in tasks)
            {
                // The main goods come first, then each child unit's goods. A unit without Main
                // contributes only its children.
                List<TradeGoodsModel> TradeGoodsModels = new List<TradeGoodsModel>();
                if (task.Main != null)
                {
                    TradeGoodsModels.Add(new TradeGoodsModel(task.Main.GoodsSetting));
                }
                foreach (var childUnit in task.Childs)
                {
                    TradeGoodsModels.Add(new TradeGoodsModel(childUnit.GoodsSetting));
                }
                // Each unit's parameters are applied separately, to every chosen workspace. The
                // settings objects passed are newly constructed from the unit's own settings.
                service.ApplyParamtersToChart(new COptimizeRptArgs(task.GroupName, task.UnitName, TradeGoodsModels, null, new COptimizeSetting(task.OptimizeSetting), new ReportCalcSetting(task.ReportCalcSetting), task.TacticTradeSetting), vm.HsResult);
            }
        }

        /// <summary>
        /// Returns an empty string when the units are comparable, otherwise the message to show.
        /// ignoreParam receives the first fixed parameter, as "Strategy.Param", whose value differs
        /// between units; such differences do not fail the check.
        /// </summary>
        private string CheckParamSame(List<ResearchUnitModel> tasks, bool bCheckDetal, out string ignoreParam)
        {
            ignoreParam = string.Empty;
            if (tasks.Count < 2)
            {
                return "请至少选择2个运行完成的单元！";
            }
            // The first unit is the reference; every other unit is compared against it.
            List<ResearchUnitModel> restUnits = tasks.GetRange(1, tasks.Count - 1);
            ResearchUnitModel firstTask = tasks.First();
            // Target, total run count and maximum shown rows are compared only when bCheckDetal is
            // set.
            if (bCheckDetal)
            {
                if (!restUnits.All(c => c.OptimizeSetting.nTarget == firstTask.OptimizeSetting.nTarget))
                {
                    return "请选择具有相同优化目标的单元！";
                }
                if (!restUnits.All(c => c.OptimizeViewInfo.TotalNum == firstTask.OptimizeViewInfo.TotalNum))
                {
                    return "请选择具有相同优化次数的单元！";
                }
                if (!restUnits.All(c => c.OptimizeSetting.ShowNum == firstTask.OptimizeSetting.ShowNum))
                {
                    return "请选择具有相同最大显示条数的单元！";
                }
            }
            // Only the last optimisation layer is compared, since that layer's settings define the
            // final parameter set.
            List<StrategyArgSetting> firstTaskSettings = firstTask.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings;
            if (!restUnits.All(c => c.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings.Count == firstTaskSettings.Count))
            {
                return "请选择具有相同公式的单元！";
            }
            int i = 0;
            int j = 0;
            foreach (var task in restUnits)
            {
                i = 0;
                foreach (var item in task.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
                {
                    // Strategies are matched by position, so the same formulas in a different
                    // order count as different.
                    var firstTaskItem = firstTaskSettings[i++];
                    if (item.StrategyName != firstTaskItem.StrategyName
                        || item.StrategyAuthor != firstTaskItem.StrategyAuthor)
                    {
                        return "请选择具有相同公式的单元！";
                    }
                    j = 0;
                    foreach (var param in item.OptimizeParameters)
                    {
                        // Parameters are also matched by position within each strategy.
                        var firstTaskParam = firstTaskItem.OptimizeParameters[j++];
                        if (param.Name != firstTaskParam.Name
                            || param.DataType != firstTaskParam.DataType)
                        {
                            return "请选择具有相同参数的单元！";
                        }
                        // Non-numeric parameters never fail the check. Only the first differing
                        // value is recorded.
                        if (param.IsNumric == false)
                        {
                            if (string.IsNullOrEmpty(ignoreParam) && param.StrValue != firstTaskParam.StrValue)
                            {
                                ignoreParam = item.StrategyName + "." + param.Name;
                            }
                        }
                        else
                        {
                            // Numeric parameters must agree on whether they are optimised. Fixed
                            // ones only record their first differing original value; optimised
                            // ones must have the same range configuration.
                            if (param.EnabledStep != firstTaskParam.EnabledStep)
                            {
                                return "请选择具有相同优化参数的单元！";
                            }
                            if (!param.EnabledStep)
                            {
                                if (string.IsNullOrEmpty(ignoreParam) && param.Orignal != firstTaskParam.Orignal)
                                {
                                    ignoreParam = item.StrategyName + "." + param.Name;
                                }
                            }
                            else if (param.NumericArgConfig.IsDiff(firstTaskParam.NumericArgConfig))
                            {
                                return "请选择具有相同优化范围的单元！";
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }
    }
}
