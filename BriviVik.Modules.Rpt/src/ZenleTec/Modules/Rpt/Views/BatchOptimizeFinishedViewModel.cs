/*
 * Backs the list of finished batch-optimization tasks. The grid indicator model and the
 * finished-results collection both come from the injected IBatchOptimizeService, and the two
 * selection callbacks are stored on that service, so the service and this view model share them.
 * Most commands do no work here: each raises CommandExecutedNotify with its own CommandType and
 * leaves the handling to the subscriber. Only Open, group rename and unit rename act directly:
 * Open docks a result view for one row, and the two renames show dialogs and then pass the new
 * names to the service. CheckClear empties the shared collection once, and only after a
 * pending-clear flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Rpt.Views.BatchOptimizeItems;
using Microsoft.Practices.ServiceLocation;
using SectionConstant = BriviVik.Common.ModuleItemConstant;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// Exported under its own type with a non-shared creation policy, so each MEF import creates a
    /// new instance with its own commands and event subscribers.
    /// </summary>
    [Export(typeof(BatchOptimizeFinishedViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BatchOptimizeFinishedViewModel : LanroVik.TBViewModel
    {
        /// <summary>
        /// MEF calls this constructor and supplies the service, which must be non-null because the
        /// lines below read from it right away.
        /// </summary>
        [ImportingConstructor]
        public BatchOptimizeFinishedViewModel(IBatchOptimizeService service)
        {
            // Bound to SelectedChanged_Executed, whose body is empty, so running this command
            // changes nothing.
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            // The service has to be stored before the next two lines, because they read their
            // values through this property.
            BatchOptimizeService = service;
            GridIndicatorModel = BatchOptimizeService.FinishedGridIndicatorModel;
            // Holds the collection reference the service returned at construction; if the service
            // later swaps in a new collection object, this property still points at the old one.
            FinishedDatas = BatchOptimizeService.FinishedDatas;
            // Takes the clicked row as its parameter; see Open_Executed for how a non-row
            // parameter is handled.
            OpenCommand = new DelegateCommand<object>(Open_Executed);

            // These forwarding commands capture no state; each one only raises
            // CommandExecutedNotify with a fixed CommandType.
            ApplyToTradeCellCommand = new DelegateCommand(ApplyToTradeCell_Executed);
            ExportTradeUnitCommand = new DelegateCommand(ExportTradeUnit_Executed);

            EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);

            TaskDetailsCommand = new DelegateCommand(TaskDetails_Executed);
            ArgOptCopyCommand = new DelegateCommand(ArgOptCopy_Executed);
            ResetTargetTemplateCommand = new DelegateCommand(ResetTargetTemplate_Executed);

            ContinueOptimizeCommand = new DelegateCommand(ContinueOptimize_Executed);
            ReOptimizeCommand = new DelegateCommand(ReOptimize_Executed);
            ShowKChartCommand = new DelegateCommand(ShowKChart_Executed);
            OptimizeReportCommand = new DelegateCommand(OptimizeReport_Executed);

            MultiTaskCombinationCommand = new DelegateCommand(MultiTaskCombination_Executed);
            SameTacticCombinationCommand = new DelegateCommand(SameTacticCombination_Executed);
            CrossCombinationCommand = new DelegateCommand(CrossCombination_Executed);
            // The only forwarding command with a parameter, because the parameter is passed on as
            // the event sender.
            ParamAnalysisCommand = new DelegateCommand<object>(ParamAnalysis_Executed);

            ImportTaskCommand = new DelegateCommand(ImportTask_Executed);
            ExportTaskCommand = new DelegateCommand(ExportTask_Executed);

            MoveUpCommand = new DelegateCommand(MoveUp_Executed);
            MoveDownCommand = new DelegateCommand(MoveDown_Executed);
            MoveTopCommand = new DelegateCommand(MoveTop_Executed);
            MoveBottomCommand = new DelegateCommand(MoveBottom_Executed);

            DeleteCheckesCommand = new DelegateCommand(DeleteCheckes_Executed);

            ClearAllCommand = new DelegateCommand(ClearAll_Executed);

            GroupRenameCommand = new DelegateCommand(GroupRename_Executed);

            UnitRenameCommand = new DelegateCommand(UnitRename_Executed);
        }

        #region 公共实现             
        #region Command

        public DelegateCommand ApplyToTradeCellCommand { get; set; }
        public DelegateCommand ExportTradeUnitCommand { get; set; }
        public DelegateCommand EditorTacticsCommand { get; set; }
        public DelegateCommand TaskDetailsCommand { get; set; }
        public DelegateCommand ArgOptCopyCommand { get; set; }
        public DelegateCommand ResetTargetTemplateCommand { get; set; }
        public DelegateCommand ContinueOptimizeCommand { get; set; }
        public DelegateCommand ReOptimizeCommand { get; set; }
        public DelegateCommand ShowKChartCommand { get; set; }
        public DelegateCommand OptimizeReportCommand { get; set; }
        public DelegateCommand MultiTaskCombinationCommand { get; set; }
        public DelegateCommand SameTacticCombinationCommand { get; set; }
        public DelegateCommand CrossCombinationCommand { get; set; }
        public DelegateCommand<object> ParamAnalysisCommand { get; set; }
        public DelegateCommand DeleteCheckesCommand { get; set; }
        public DelegateCommand ClearAllCommand { get; set; }
        public DelegateCommand ImportTaskCommand { get; set; }
        public DelegateCommand ExportTaskCommand { get; set; }
        public DelegateCommand MoveUpCommand { get; set; }
        public DelegateCommand MoveDownCommand { get; set; }
        public DelegateCommand MoveTopCommand { get; set; }
        public DelegateCommand MoveBottomCommand { get; set; }
        public DelegateCommand GroupRenameCommand { get; set; }
        public DelegateCommand UnitRenameCommand { get; set; }


        #endregion
        /// <summary>
        /// Set once from the service's FinishedGridIndicatorModel in the constructor.
        /// </summary>
        public GridIndicatorModel GridIndicatorModel { get; set; }
        public ObservableCollection<COptimizeRptArgs> FinishedDatas { get; set; }

        #region 事件/回调函数
        /// <summary>
        /// Every forwarding method calls Invoke directly, not with a null-conditional call, so a
        /// handler must be attached before any of those commands runs.
        /// </summary>
        public event EventHandler<CommandExecutedNotifyEventArgs> CommandExecutedNotify;
        /// <summary>
        /// Reads and writes go straight to the service, so a callback set here by the view is also
        /// the one the service uses. Both rename methods call it with false to get the task that
        /// supplies default names.
        /// </summary>
        public Func<bool, COptimizeTaskSelect> GetCurrentTaskFunc
        {
            get { return BatchOptimizeService.GetCurrentFinishedTaskFunc; }
            set { BatchOptimizeService.GetCurrentFinishedTaskFunc = value; }
        }

        /// <summary>
        /// Also stored on the service. The rename methods call it with false and treat a null or
        /// empty list as "nothing selected".
        /// </summary>
        public Func<bool, List<COptimizeTaskSelect>> GetSelectTasksFunc
        {
            get { return BatchOptimizeService.GetSelectFinishedTasksFunc; }
            set { BatchOptimizeService.GetSelectFinishedTasksFunc = value; }
        }
        #endregion

        #region Service
        public IBatchOptimizeService BatchOptimizeService { get; set; }
        #endregion

        /// <summary>
        /// No code in this class sets the flag to true; CheckClear only reads and resets it.
        /// </summary>
        private bool m_bNeedClear = false;
        /// <summary>
        /// Resets the flag before clearing, so a second call does nothing until the flag is set
        /// again. Clearing FinishedDatas also clears the service's collection when both still refer
        /// to the same object.
        /// </summary>
        public void CheckClear()
        {
            if (m_bNeedClear)
            {
                m_bNeedClear = false;
                FinishedDatas.Clear();
            }
        }
        #endregion
        #region 处理通用方法

        //...选中实例发生改变
        void SelectedChanged_Executed(object obj)
        {
        }
        #endregion
        #region Open
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        public DelegateCommand<object> OpenCommand { get; set; }
        /// <summary>
        /// Does nothing if the parameter is null or is not a COptimizeRptArgs row.
        /// </summary>
        private void Open_Executed(object obj)
        {
            var item = obj as COptimizeRptArgs;
            if (item == null)
                return;

            // Creates a new result view from the row's optimize setting, so opening the same row
            // twice gives two separate views.
            var optimizeRptResultView = OptimizeResultView.GetNewResultView(item.OptimizeSetting);
            var viewModel = optimizeRptResultView.ControlModel;

            // The view's model must be initialised with the row before the view is handed to the
            // dock service.
            viewModel.Init(item);
            // The assembly-qualified type name of the view is passed as the document's view
            // string.
            var viewString = optimizeRptResultView.GetType().AssemblyQualifiedName;
            // When sliding-window arguments are active, the document is registered under the
            // sliding result section; otherwise it goes under the plain optimize result section.
            var optimizeResultViewConstant = item.OptimizeSetting.SlidingArgsSetting.IsActitive ? SectionConstant.SlidingOptimizeResulView : SectionConstant.OptimizeResultView;

            // Resolved at call time, not injected, so a module service must be registered with the
            // ServiceLocator before Open runs.
            var briviVikModuleService = ServiceLocator.Current.GetInstance<IModuleService>();
            briviVikModuleService.ShowDockDocument(optimizeRptResultView as System.Windows.Forms.UserControl, viewString, viewModel, optimizeResultViewConstant);
        }

        //应用到交易单元...
        void ApplyToTradeCell_Executed()
        {
            // Raises the event with this view model as sender and no extra info; the subscriber
            // works out which tasks are involved.
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ApplyToTradeCell));
        }

        //导出到交易单元...
        void ExportTradeUnit_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ExportTradeUnit));
        }

        //快速编辑策略...
        void EditorTactics_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.EditorTactics));
        }

        void TaskDetails_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.TaskDetails));
        }

        void ArgOptCopy_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ArgOptCopy));
        }

        void ResetTargetTemplate_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ResetTargetTemplate));
        }

        void ContinueOptimize_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ContinueOptimize));
        }

        void ReOptimize_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ReOptimize));
        }

        void ShowKChart_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ShowKChart));
        }

        void OptimizeReport_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.OptimizeReport));
        }

        /// <summary>
        /// Not bound to a command. Code calls it directly, and the BatchLayerFlag travels in
        /// ExtInfo so the handler knows which layer to add.
        /// </summary>
        public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.AddDataSrcToPortfolioReport)
            {
                ExtInfo = batchLayerFlag
            });
        }

        //多任务组合计算...
        void MultiTaskCombination_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MultiTaskCombination));
        }

        //同一策略组合
        void SameTacticCombination_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.SameTacticCombination));
        }

        //跨目录组合计算...
        void CrossCombination_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.CrossCombination));
        }


        //参作分析
        void ParamAnalysis_Executed(object obj)
        {
            // Unlike the other forwarders, the sender here is the command parameter, not this view
            // model, so the handler receives whatever object the view bound.
            CommandExecutedNotify.Invoke(obj, new CommandExecutedNotifyEventArgs(CommandType.ParamAnalysis));
        }

        private void DeleteCheckes_Executed()
        {
            // The delete-checked command is reported as CommandType.DeleteGoods.
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.DeleteGoods));
        }

        void ClearAll_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ClearAll));
        }

        /// <summary>
        /// 导入优化任务
        /// </summary>
        void ImportTask_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ImportTask));
        }

        /// <summary>
        /// 导出优化任务
        /// </summary>
        void ExportTask_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ExportTask));
        }

        void MoveUp_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveUp));
        }

        void MoveDown_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveDown));
        }

        void MoveTop_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveTop));
        }

        void MoveBottom_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveBottom));
        }

        /// <summary>
        /// 批量组重命名
        /// </summary>
        void GroupRename_Executed()
        {
            // The callback is copied into a local first, and the null-conditional call leaves
            // batchItems null when no callback is set; that case goes down the same path as an
            // empty selection.
            var getTasksFunc = GetSelectTasksFunc;
            var batchItems = getTasksFunc?.Invoke(false);
            if (batchItems == null || batchItems.Count < 1)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择需批量更改组名的优化任务！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only the Unit of each selected task is used. Every later check and rename works on
            // this list.
            var CurUnitGroups = batchItems.Select(c => c.Unit).ToList();
            // The dialog opens with the current task's group name as its default. The value is
            // null if no current-task callback is set.
            var newGroupName = GetCurrentTaskFunc?.Invoke(false).Unit.OptimizeSetting.GroupName;
            var unitRenameFlag  = EUnitRenameFlag.Custom;
            // The grouping is computed once, before the dialog loop. Each key is later used as the
            // group name for the units in its value, so picking a non-custom mode gives each group
            // its own key-based name instead of one shared name.
            var dicOptimizeRptArgsByTactic = BatchOptimizeService.GroupByTactic(CurUnitGroups);
            // The loop runs until the chosen names clash with nothing or the user cancels. Because
            // both values are passed by ref, the dialog reopens showing the last name and mode
            // entered.
            while (true)
            {
                if (!ShowAskGroupNameDialog("批量更改组名", ref newGroupName, ref unitRenameFlag))
                    return;

                if (unitRenameFlag == EUnitRenameFlag.Custom)
                {
                    // In custom mode the single name is checked against every selected unit at
                    // once; an empty ListRepeat accepts the name.
                    if (BatchOptimizeService.CheckOptimizeKeys(newGroupName, CurUnitGroups).ListRepeat.Count == 0)
                        break;
                    else
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "批量更改组名时，存在命名重复，请重先输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                else
                {
                    // In the other mode each group is checked against its own key. The first clash
                    // shows the message and asks again without checking the remaining groups.
                    bool hasRepeat = false;
                    foreach (var keyValue in dicOptimizeRptArgsByTactic)
                    {
                        if (BatchOptimizeService.CheckOptimizeKeys(keyValue.Key, keyValue.Value).ListRepeat.Count > 0)
                        {
                            hasRepeat = true;
                            DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "批量更改组名时，存在命名重复，请重先输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                            break;
                        }
                    }
                    if (!hasRepeat)
                        break;
                }
            }

            // Names are applied only after the loop accepts them, so a cancel at any point leaves
            // every group name unchanged.
            if (unitRenameFlag == EUnitRenameFlag.Custom)
            {
                BatchOptimizeService.SetGroupName(newGroupName, CurUnitGroups);
            }
            else
            {
                foreach (var keyValue in dicOptimizeRptArgsByTactic)
                {
                    BatchOptimizeService.SetGroupName(keyValue.Key, keyValue.Value);
                }
            }
        }

        /// <summary>
        /// Returns true and writes both ref values only when the dialog ends with OK. On any other
        /// result the caller's values keep what they had and the method returns false.
        /// </summary>
        private bool ShowAskGroupNameDialog(string title, ref string newGroupName, ref EUnitRenameFlag unitRenameFlag)
        {
            var view = new AskGroupNameExUC();
            var viewModel = view.ViewModel;
            // Seeding the dialog with the current name is what lets the retry loop show the user's
            // previous entry.
            viewModel.Init(title, newGroupName);
            var view1Options = new FormOptions(title, view.Size, true);
            var result = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, view1Options);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                newGroupName = viewModel.GroupName;
                unitRenameFlag = viewModel.UnitRenameFlag;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 批量单元重命名
        /// </summary>
        void UnitRename_Executed()
        {
            var getTasksFunc = GetSelectTasksFunc;
            var batchItems = getTasksFunc?.Invoke(false);
            if (batchItems == null || batchItems.Count < 1)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择需更改单元名的优化任务！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // As in group rename, the dialog defaults come from the current task, and the selected
            // tasks' units are the ones renamed.
            var CurUnitGroups = batchItems.Select(c => c.Unit).ToList();
            var firstUnit = GetCurrentTaskFunc?.Invoke(false).Unit;

            // The dialog's view model comes from the ServiceLocator, so its type must be
            // registered there.
            var viewModel = ServiceLocator.Current.GetInstance<AskUnitRenameViewModel>();
            // With one selection the dialog opens in custom mode with the old name filled in. With
            // several it defaults to goods-and-term mode with an empty name, since one custom name
            // would give every unit the same name.
            if (CurUnitGroups.Count == 1)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = firstUnit.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            // Group and task names shown in the dialog come from the current task, even when
            // several tasks are selected.
            viewModel.GroupName = firstUnit.GroupName;
            viewModel.TaskName = firstUnit.ViewInfo.TaskName;
            var view = new AskUnitNameUC { ViewModel = viewModel };

            var view1Options = new FormOptions("策略优化---单元重命名", view.Size, true);
            var result = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, view1Options);
            // Any result other than OK returns before the list is built, so nothing is renamed.
            if (result != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var updateOptimizeRptUnitNameInfoList = new List<UpdateOptimizeRptUnitNameInfo>();
            // Each entry keeps the unit's existing group and only supplies a new unit name. A mode
            // that none of the cases matches leaves the list empty.
            switch (viewModel.UnitRenameFlag)
            {
                // Custom mode gives every selected unit the same typed name, with no duplicate
                // check here.
                case EUnitRenameFlag.Custom:
                    foreach (var optimizeRptArgs in CurUnitGroups)
                    {
                        updateOptimizeRptUnitNameInfoList.Add(new UpdateOptimizeRptUnitNameInfo
                        {
                            NewGroup = optimizeRptArgs.GroupName,
                            NewUnitName = viewModel.Name,
                            OptimizeRptArgs = optimizeRptArgs,
                        });
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    {
                        foreach (var optimizeRptArgs in CurUnitGroups)
                        {
                            var newUnitName = optimizeRptArgs.TradeUnitConfig.GetNewUnitNameByGoodsAndTerm();
                            // Units whose trade-unit config gives a null or empty name are skipped
                            // and keep their current name.
                            if (!string.IsNullOrEmpty(newUnitName))
                            {
                                updateOptimizeRptUnitNameInfoList.Add(new UpdateOptimizeRptUnitNameInfo
                                {
                                    NewGroup = optimizeRptArgs.GroupName,
                                    NewUnitName = newUnitName,
                                    OptimizeRptArgs = optimizeRptArgs
                                });                            
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.TradeCode:
                    {
                        foreach (var optimizeRptArgs in CurUnitGroups)
                        {                            
                            var code = optimizeRptArgs.OptimizeSetting.Code;
                            // Units with no trade code are left out. For example, with three
                            // selected units, one of them lacking a code, the list holds two
                            // entries.
                            if (!string.IsNullOrEmpty(code))
                            {
                                updateOptimizeRptUnitNameInfoList.Add(new UpdateOptimizeRptUnitNameInfo
                                {
                                    NewGroup = optimizeRptArgs.GroupName,
                                    NewUnitName = code,
                                    OptimizeRptArgs = optimizeRptArgs
                                });
                            }
                        }
                    }
                    break;                               
            }
            // Called even when the list is empty, for example when no unit produced a name.
            BatchOptimizeService.SetUnitName(updateOptimizeRptUnitNameInfoList);
        }
        #endregion
    }
}
