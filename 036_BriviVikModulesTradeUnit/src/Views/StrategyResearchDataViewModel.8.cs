using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using LanroVik;
using SELREREX.TradeChart;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Rpt;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Rpt.Views.BatchOptimizeItems;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略研究数据源视图模型
    /// </summary>
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region 命令
        /// <summary>
        /// 相同指标组合
        /// </summary>
        private void SameTacticCombination_Executed()
        {
            // Only finished units are combined. Any selected unit still waiting or running is
            // dropped without a message.
            var units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            // A non-empty result is a hard stop. A non-empty message only lists parameters that
            // are not optimized but differ between units, and the user may choose to continue past
            // it.
            string result = CheckParamSame(units, false, out string message);
            if (!string.IsNullOrEmpty(result))
            {
                MessageBoxService.ShowMessage(result, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if(!string.IsNullOrEmpty(message))
            {
                if (MessageBoxService.ShowMessage(message + "等未启用优化的参数有不一致的参数值，确认继续查看同参数报告？", "确认继续", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                {
                    return;
                }
            }

            List<ArgOptimizeTaskInfo> argOptimizeTaskInfos = units.Select(c => ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, c)).ToList();

            var viewModel = new CombinationSettingViewModel();
            viewModel.OptimizeTargetList = viewModel.OptimizeTargetList.Concat(BatchOptimizeViewModel.AddUserOptList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList())).ToList();
            viewModel.OptimizeSetting.userOptimizeTargetLists = BatchOptimizeViewModel.GetUserCrossOptTargetList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList());
            // The last argument is false here and true for the cross combination. That flag and
            // the one passed to model.Init are opposite in the two commands.
            viewModel.Init(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs.OptimizeSetting).ToList(), argOptimizeTaskInfos.Select(c => new CombinationSettingUnit(c, c.OptimizeRptArgs.OptimizeSetting.GroupName, c.OptimizeRptArgs.OptimizeSetting.UnitName, (int)c.OptimizeRptArgs.ViewInfo.ResultCount, StrategyResearchActionManager.ReadWorkSpaceName(StrategyResearchModel), c.OptimizeRptArgs.TaskID, AppConfig.Instance.CurrentUserStrategyPlatform)).ToList(), false);
            var ucCombinationSetting = new CombinationSettingUC()
            {
                ViewModel = viewModel
            };
            var options = new FormOptions(viewModel.FixedTitle, ucCombinationSetting.Size, true);
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DialogResult.OK != moduleService.DialogUserControl(ucCombinationSetting, options))
            {
                return;
            }

            var optimizeResultView = new OptimizeResultView();
            OptimizeResultViewModel model = optimizeResultView.ControlModel;

            // The third argument is true for same-parameter reports and false in the cross
            // combination.
            model.Init(viewModel.OptimizeSetting, viewModel.Units.ToList(), true, EReportSource.PortfolioReport, StrategyResearchModel);
            string typeName = typeof(OptimizeResultView).AssemblyQualifiedName;
            moduleService.ShowDockDocument(optimizeResultView, typeName, model, ModuleItemConstant.OptimizeResultView);
        }
        /// <summary>
        /// 组合设置命令关联的执行方法
        /// </summary>
        private void CrossCombination_Executed()
        {
            var units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            // Crossing needs at least two finished units. Selected units that are not finished do
            // not count toward the two.
            if (units.Count < 2)
            {
                MessageBoxService.ShowMessage("请至少选择2个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ArgOptimizeTaskInfo> argOptimizeTaskInfos = units.Select(c => ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, c)).ToList();

            #region 校验是否存在同名异源策略
            Dictionary<string, HashSet<string>> existNameDict = new Dictionary<string, HashSet<string>>();
            bool existSameName = false;

            foreach (var item in argOptimizeTaskInfos)
            {
                // Only the last optimization layer of each unit is checked. One strategy name
                // whose authors differ across the selected units blocks the cross combination. The
                // break leaves only the inner loop, but the flag alone is enough to stop it.
                foreach (var argSetting in item.OptimizeRptArgs.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
                {
                    HashSet<string> authorSet = null;
                    if (existNameDict.ContainsKey(argSetting.StrategyName))
                    {
                        authorSet = existNameDict[argSetting.StrategyName];
                    }
                    else
                    {
                        authorSet = new HashSet<string>();
                        existNameDict.Add(argSetting.StrategyName, authorSet);
                    }

                    if (!authorSet.Contains(argSetting.StrategyAuthor))
                    {
                        authorSet.Add(argSetting.StrategyAuthor);
                    }

                    // A name first seen with one author gives a count of 1. A second, different
                    // author for that name raises it to 2, which means a same-name formula from
                    // another source.
                    if (authorSet.Count > 1)
                    {
                        existSameName = true;
                        break;
                    }
                }
            }

            if (existSameName)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            var viewModel = new CombinationSettingViewModel();
            viewModel.OptimizeTargetList = viewModel.OptimizeTargetList.Concat(BatchOptimizeViewModel.AddUserOptList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList())).ToList();
            viewModel.OptimizeSetting.userOptimizeTargetLists = BatchOptimizeViewModel.GetUserCrossOptTargetList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList());
            viewModel.Init(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs.OptimizeSetting).ToList(), argOptimizeTaskInfos.Select(c => new CombinationSettingUnit(c, c.OptimizeRptArgs.OptimizeSetting.GroupName, c.OptimizeRptArgs.OptimizeSetting.UnitName, (int)c.OptimizeRptArgs.ViewInfo.ResultCount, StrategyResearchActionManager.ReadWorkSpaceName(StrategyResearchModel), c.OptimizeRptArgs.TaskID, AppConfig.Instance.CurrentUserStrategyPlatform)).ToList(), true);
            var ucCombinationSetting = new CombinationSettingUC()
            {
                ViewModel = viewModel
            };
            var options = new FormOptions(viewModel.FixedTitle, ucCombinationSetting.Size, true);
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DialogResult.OK != moduleService.DialogUserControl(ucCombinationSetting, options))
            {
                return;
            }

            var optimizeResultView = new OptimizeResultView();
            OptimizeResultViewModel model = optimizeResultView.ControlModel;

            model.Init(viewModel.OptimizeSetting, viewModel.Units.ToList(), false, EReportSource.PortfolioReport, StrategyResearchModel);
            string typeName = typeof(OptimizeResultView).AssemblyQualifiedName;
            moduleService.ShowDockDocument(optimizeResultView, typeName, model, ModuleItemConstant.OptimizeResultView);
        }
        /// <summary>
        /// 导入命令
        /// </summary>
        private void Import_Executed()
        {
            // Importing is refused while units are being created or loaded. Export has no such
            // guard.
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ImportUnits(true);
        }
        /// <summary>
        /// 导出命令
        /// </summary>
        private void Export_Executed()
        {
            ExportUnits(true);
        }
        /// <summary>
        /// 复制命令
        /// </summary>
        private void Copy_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The state is read before m_CopyUnit is set. CanExecuteChanged is raised only on the
            // first copy, when paste goes from disabled to enabled. Later copies leave it enabled.
            bool oldState = Paste_CanExecuted();
            // The copy is taken at the time of the copy command and given a new ID. Later changes
            // to the source unit therefore do not reach a later paste.
            m_CopyUnit = new ResearchUnitModel(CurrentResearchUnit.DataObject, false);
            m_CopyUnit.ID = ResearchService.NewID();
            if (!oldState)
            {
                PasteCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// 粘贴是否可执，有复制了才可执行
        /// </summary>
        /// <returns></returns>
        private bool Paste_CanExecuted()
        {
            return m_CopyUnit != null;
        }
        /// <summary>
        /// 粘贴命令
        /// </summary>
        private void Paste_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only the focused unit is checked here. Other selected units that cannot be changed
            // are filtered out after the dialog, without telling the user.
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchTreeUnitModel> readedUnits = ReadSelectedResearchTreeUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var viewModel = new ResearchUnitPasteSettingUC();
            var model = viewModel.ViewModel;
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DialogResult.OK != moduleService.DialogUserControl(viewModel, new FormOptions("粘贴设置", viewModel.Size, true)) || model.Result == null)
            {
                return;
            }
            ResearchUnitPasteEnableModel enable = model.Result;
            // Units that are waiting or running are skipped. If none of the selected units can be
            // changed, the paste does nothing and shows no message.
            List<ResearchTreeUnitModel> writeUnits = readedUnits.Where(c => c.DataObject.EnableChange).ToList();//选中的可写单元
            if (writeUnits.Count < 1)
            {
                return;
            }

            if (enable.EnableGoods)
            {
                //粘贴标的
                List<GoodsSettingModel> goods = m_CopyUnit.GetAllGoodsSettings(true);//带路径
                if (enable.IsAppend)
                {
                    AppendTradeGoods(writeUnits, goods, false);
                }
                else
                {
                    CoverTradeGoods(writeUnits, goods, false);
                }
            }
            if (enable.EnableTactic)
            {
                //粘贴指标组合
                List<CTacticSetting> newTactics = KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(m_CopyUnit.Tactics, null, true);
                if (enable.IsAppend)
                {
                    foreach (ResearchTreeUnitModel unit in writeUnits)
                    {
                        ResearchService.AppendTradeFormulaItems(StrategyResearchModel, unit.DataObject, newTactics);
                    }
                }
                else
                {
                    foreach (ResearchTreeUnitModel unit in writeUnits)
                    {
                        ResearchService.CoverTradeFormular(StrategyResearchModel, unit.DataObject, newTactics);
                    }
                }
            }
            // Settings are copied only when the source has at least one layer. An empty first
            // layer ends the whole method, but goods and tactics pasted above stay in place.
            if (enable.EnableOptimize && m_CopyUnit.OptimizeSetting.OptimizeLayers.Count > 0)
            {
                OptimizeLayer firstLayer = m_CopyUnit.OptimizeSetting.OptimizeLayers.First();
                if (firstLayer.StrategyArgSettings.Count < 1)
                {
                    return;
                }
                foreach (ResearchTreeUnitModel unit in writeUnits)
                {
                    // The optimizable tactics come from the copied unit, not from the target. So
                    // both checks give the same answer for every target, and either all targets
                    // get the settings or none do.
                    List<CTacticSetting> tactics = m_CopyUnit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                    // The check needs the same count, and each optimizable tactic code must appear
                    // as a strategy name in the first layer. Otherwise the optimize settings would
                    // refer to strategies that are missing.
                    if (tactics.Count != firstLayer.StrategyArgSettings.Count)
                    {
                        continue;
                    }
                    if (tactics.Exists(c => !firstLayer.StrategyArgSettings.Exists(d => d.StrategyName == c.Master.Code)))
                    {
                        continue;
                    }
                    // A new COptimizeSetting and ReportCalcSetting are built for each target, so
                    // the targets do not share one settings object with the copy.
                    COptimizeSetting optimizeSetting = new COptimizeSetting(m_CopyUnit.OptimizeSetting);
                    ResearchService.SetArgOptSettings(StrategyResearchModel, unit.DataObject, optimizeSetting, new ReportCalcSetting(m_CopyUnit.ReportCalcSetting), true);
                }
            }
        }
        /// <summary>
        /// 重新加载指标命令
        /// </summary>
        private void ReloadTactic_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // As with paste, only the focused unit blocks the command. Other selected units that
            // cannot be changed are filtered out below.
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchUnitModel> readedUnits = ReadSelectedResearchUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The reload gets only the changeable units. The list may be empty if only the focused
            // unit could be changed and it was not selected.
            ResearchService.ReloadTasks(StrategyResearchModel, readedUnits.Where(c => c.EnableChange).ToList());
        }
        /// <summary>
        /// 清空指标命令
        /// </summary>
        private void ResetTactics_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchUnitModel> readedUnits = ReadSelectedResearchUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Clearing is limited to changeable units in the same way as reload.
            ResearchService.ResetTactics(StrategyResearchModel, readedUnits.Where(c => c.EnableChange).ToList());
        }

        /// <summary>
        /// 插入优化任务是否可执行
        /// </summary>
        /// <returns></returns>
        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            return true;
        }
        #endregion
    }
}
