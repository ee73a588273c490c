/*
 * Backs the batch-optimization task list, which shows running and finished optimization tasks. The
 * grid model and both collections are read from the injected IBatchOptimizeService when the view
 * model is built. Start, stop and pause go straight to the service. Most toolbar commands do no
 * work here: they raise CommandExecutedNotify with a CommandType, and the subscriber acts on it.
 * Double-click, group rename and unit rename do run here. They read the selection through
 * delegates stored on the service, show a modal dialog, and write the result back through the
 * service.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Rpt.Views.BatchOptimizeItems;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.Rpt;
using Microsoft.Practices.ServiceLocation;

using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// With MEF's NonShared policy, each import of this view model gets its own new instance, so
    /// any state held here is not shared between views.
    /// </summary>
    [Export(typeof(BatchOptimizeRunningViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BatchOptimizeRunningViewModel : TBViewModel
    {
        /// <summary>
        /// MEF calls this constructor and supplies the service. The service must be non-null,
        /// because the constructor reads the grid model and both collections from it straight away.
        /// </summary>
        [ImportingConstructor]
        public BatchOptimizeRunningViewModel(IBatchOptimizeService service)
        {
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);
            BatchOptimizeService = service;
            // These three values are read from the service once, here. If the service later
            // replaces any of them, these properties will not follow unless they are set again.
            GridIndicatorModel = BatchOptimizeService.RunningGridIndicatorModel;
            RunningDatas = BatchOptimizeService.RunningDatas;
            FinishedDatas = BatchOptimizeService.FinishedDatas;
            // Every command is built once in the constructor and handed to the view by binding.
            // Most of them only raise CommandExecutedNotify.
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            SetBatchOptimizeEnableCommand = new DelegateCommand(SetBatchOptimizeEnable_Executed);
            SetBatchOptimizeDisEnableCommand = new DelegateCommand(SetBatchOptimizeDisEnable_Executed);
            SetBatchOptimizePauseCommand = new DelegateCommand(SetBatchOptimizePause_Executed);
            ImportTradeCellCommand = new DelegateCommand(ImportTradeCell_Executed);
            EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);
            ArgOptSettingCommand = new DelegateCommand(ArgOptSetting_Executed);
            ArgOptCopyCommand = new DelegateCommand(ArgOptCopy_Executed);
            ReloadTacticCommand = new DelegateCommand(ReloadTactic_Executed);
            AppendSubGoodsCommand = new DelegateCommand(AppendSubGoods_Executed);
            GoodsSwitchCommand = new DelegateCommand(SwitchGoods_Executed);
            DeleteDataSourceCommand = new DelegateCommand(DeleteGoods_Executed);
            BatchSetDataSourceCommand = new DelegateCommand(BatchApply_Executed);
            DataOptSettingCommand = new DelegateCommand(DataOptSetting_Executed);
            ClearDatasCommand = new DelegateCommand(ClearDatas_Executed);
            BatchSettingCommand = new DelegateCommand(BatchSetting_Executed);
            SyncByMainRangeCommand = new DelegateCommand(SyncByMainRange_Executed);
            DeleteCheckesCommand = new DelegateCommand(DeleteCheckes_Executed);
            ClearAllCommand = new DelegateCommand(ClearAll_Executed);
            ImportTaskCommand = new DelegateCommand(ImportTask_Executed);
            ExportTaskCommand = new DelegateCommand(ExportTask_Executed);
            MoveUpCommand = new DelegateCommand(MoveUp_Executed);
            MoveDownCommand = new DelegateCommand(MoveDown_Executed);
            MoveTopCommand = new DelegateCommand(MoveTop_Executed);
            MoveBottomCommand = new DelegateCommand(MoveBottom_Executed);
            GroupRenameCommand = new DelegateCommand(GroupRename_Executed);
            UnitRenameCommand = new DelegateCommand(UnitRename_Executed);
        }

        #region 列表数据源
        /// <summary>
        /// Grid layout model taken from the service's running-grid model when the view model is
        /// built.
        /// </summary>
        public GridIndicatorModel GridIndicatorModel { get; set; }

        /// <summary>
        /// 添加品种（主）命令
        /// </summary>
        public DelegateCommand AppendSubGoodsCommand { get; set; }

        /// <summary>
        /// 切换品种和周期命令
        /// </summary>
        public DelegateCommand GoodsSwitchCommand { get; set; }

        /// <summary>
        /// 删除数据源命令
        /// </summary>
        public DelegateCommand DeleteDataSourceCommand { get; set; }

        /// <summary>
        /// 应用到选中命令
        /// </summary>
        public DelegateCommand BatchSetDataSourceCommand { get; set; }

        /// <summary>
        /// 数据源优化设置命令
        /// </summary>
        public DelegateCommand DataOptSettingCommand { get; set; }

        /// <summary>
        /// 清空数据命令
        /// </summary>
        public DelegateCommand ClearDatasCommand { get; set; }

        /// <summary>
        /// 批量设置命令
        /// </summary>
        public DelegateCommand BatchSettingCommand { get; set; }

        /// <summary>
        /// 按主图参数同步命令
        /// </summary>
        public DelegateCommand SyncByMainRangeCommand { get; set; }
        /// <summary>
        /// 设置批量优化可用命令
        /// </summary>
        public DelegateCommand SetBatchOptimizeEnableCommand { get; set; }
        /// <summary>
        /// 设置批量优化不可用命令
        /// </summary>
        public DelegateCommand SetBatchOptimizeDisEnableCommand { get; set; }
        /// <summary>
        /// 设置批量优化暂停命令
        /// </summary>
        public DelegateCommand SetBatchOptimizePauseCommand { get; set; }

        /// <summary>
        /// 策略单元命令
        /// </summary>
        public DelegateCommand ImportTradeCellCommand { get; set; }
        /// <summary>
        /// 编辑策略命令
        /// </summary>
        public DelegateCommand EditorTacticsCommand { get; set; }
        /// <summary>
        /// 优化设置命令
        /// </summary>
        public DelegateCommand ArgOptSettingCommand { get; set; }
        /// <summary>
        /// 复制优化设置
        /// </summary>
        public DelegateCommand ArgOptCopyCommand { get; set; }
        /// <summary>
        /// 重载策略命令
        /// </summary>
        public DelegateCommand ReloadTacticCommand { get; set; }

        /// <summary>
        /// 删除选中项命令
        /// </summary>
        public DelegateCommand DeleteCheckesCommand { get; set; }
        /// <summary>
        /// 清除列表命令
        /// </summary>
        public DelegateCommand ClearAllCommand { get; set; }
        /// <summary>
        /// 导入任务命令
        /// </summary>
        public DelegateCommand ImportTaskCommand { get; set; }
        /// <summary>
        /// 导出任务命令
        /// </summary>
        public DelegateCommand ExportTaskCommand { get; set; }

        /// <summary>
        /// 上移
        /// </summary>
        public DelegateCommand MoveUpCommand { get; set; }
        /// <summary>
        /// 下移
        /// </summary>
        public DelegateCommand MoveDownCommand { get; set; }
        /// <summary>
        /// 置顶
        /// </summary>
        public DelegateCommand MoveTopCommand { get; set; }
        /// <summary>
        /// 置底
        /// </summary>
        public DelegateCommand MoveBottomCommand { get; set; }
        /// <summary>
        /// 组名批量重命名
        /// </summary>
        public DelegateCommand GroupRenameCommand { get; set; }
        /// <summary>
        /// 单元批量重命名
        /// </summary>
        public DelegateCommand UnitRenameCommand { get; set; }

        /// <summary>
        /// 运行中的数据
        /// </summary>
        public ObservableCollection<COptimizeRptArgs> RunningDatas { get; set; }
        /// <summary>
        /// 已完成的数据
        /// </summary>
        public ObservableCollection<COptimizeRptArgs> FinishedDatas { get; set; }
        #endregion

        #region 对外的内容
        /// <summary>
        /// When this flag is set, the next call to CheckClear empties RunningDatas and resets the
        /// flag.
        /// </summary>
        private bool m_bNeedClear;

        /// <summary>
        /// 当命令执行时
        /// </summary>
        public event EventHandler<CommandExecutedNotifyEventArgs> CommandExecutedNotify;
        /// <summary>
        /// 获取当前任务方法
        /// </summary>
        public Func<bool, COptimizeTaskSelect> GetCurrentTaskFunc
        {
            // The delegate is kept on the service, not here, so the view that sets it and the
            // service both use the same one. The methods below always pass false as its argument.
            get { return BatchOptimizeService.GetCurrentRunningTaskFunc; }
            set { BatchOptimizeService.GetCurrentRunningTaskFunc = value; }
        }
        /// <summary>
        /// 获取选中的任务方法
        /// </summary>
        public Func<bool, List<COptimizeTaskSelect>> GetSelectTasksFunc
        {
            // Like GetCurrentTaskFunc, this delegate is kept on the service. The rename commands
            // call it to get the selected tasks, and treat null or an empty list as "nothing
            // selected".
            get { return BatchOptimizeService.GetSelectRunningTasksFunc; }
            set { BatchOptimizeService.GetSelectRunningTasksFunc = value; }
        }
        /// <summary>
        /// 批量优化参数数据
        /// </summary>
        public BatchOptimizeModel BatchOptimizeModel
        {
            // Read-only, and read from the service on every access, so it always reflects the
            // service's current model.
            get { return BatchOptimizeService.BatchOptimizeModel; }
        }
        /// <summary>
        /// 批量优化服务
        /// </summary>
        public IBatchOptimizeService BatchOptimizeService { get; set; }
        /// <summary>
        /// 双击打开命令
        /// </summary>
        public DelegateCommand<object> OpenCommand { get; set; }
        /// <summary>
        /// 选择命令
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }
        #endregion

        #region 对内的方法
        /// <summary>
        /// Does nothing unless m_bNeedClear is set, so calling it again does nothing more. The flag
        /// is reset before the collection is cleared.
        /// </summary>
        public void CheckClear()
        {
            if (!m_bNeedClear)
                return;

            m_bNeedClear = false;
            RunningDatas.Clear();
        }
        #endregion

        #region 内部实现
        private void SelectedChanged_Executed(object obj)
        {
        }

        /// <summary>
        /// 双击打开优化设置窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Open_Executed(object obj)
        {
            // The command parameter is the double-clicked row. Anything that is not a
            // COptimizeRptArgs is ignored.
            COptimizeRptArgs arg = obj as COptimizeRptArgs;
            if (arg == null)
                return;

            // Settings cannot be opened for a task that is still loading or running.
            if (arg.ViewInfo.IsLoadingOrRunning)
                return;

            // The settings dialog opens with the view model already loaded from this task, so it
            // shows the task's current options.
            OptimizeSettingUC ucl = new OptimizeSettingUC(false);
            OptimizeViewModel viewModel = ucl.ViewModel;
            viewModel.Init(arg, true);

            // The form is modal (ShowDialog is true), so the result checked below is read only
            // after the user has closed the dialog.
            FormOptions options = new FormOptions(viewModel.Title as string)
            {
                Owner = null,
                FormSize = ucl.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true,
            };

            //离线优化设置界面
            var serviceModel = ServiceLocator.Current.GetInstance<IModuleService>();
            // This call blocks until the dialog closes.
            serviceModel.DialogUserControl(ucl, options);

            // The new settings are applied only when the dialog closes with eOK. Any other result
            // leaves the task unchanged and writes no profile.
            if (viewModel.eOptimizeViewResult == EOptimizeViewResult.eOK)
            {
                // The settings are applied first and the profile saved second, so the saved
                // profile includes the change.
                BatchOptimizeService.SetArgOptSettings(arg, viewModel.OptimizeOptions, viewModel.CalcSetting, false);

                BatchOptimizeService.SaveTaskProfile();
            }
        }

        private void SetBatchOptimizeEnable_Executed()
        {
            // Start, stop and pause all go through the same service call and differ only in the
            // state value they pass.
            BatchOptimizeService.SetBatchOptimizeState(EBatchOptimizeState.Start);
        }

        private void SetBatchOptimizeDisEnable_Executed()
        {
            BatchOptimizeService.SetBatchOptimizeState(EBatchOptimizeState.Stop);
        }

        private void SetBatchOptimizePause_Executed()
        {
            BatchOptimizeService.SetBatchOptimizeState(EBatchOptimizeState.Pause);
        }

        private void ImportTradeCell_Executed()
        {
            // The event is invoked directly, with no null check, so a handler must be attached
            // before any forwarding command runs. Without one, the call throws a
            // NullReferenceException.
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ImportTradeUnit));
        }

        private void EditorTactics_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.EditorTactics));
        }

        private void ArgOptSetting_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ArgOptSetting));
        }

        private void ArgOptCopy_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ArgOptCopy));
        }

        private void ReloadTactic_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ReloadTactic));
        }

        private void AppendSubGoods_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.AppendSubGoods));
        }


        private void DeleteGoods_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.DeleteGoods));
        }

        private void SwitchGoods_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.SwitchGoods));
        }

        private void BatchApply_Executed()
        {
            // This command sends CommandType.BatchSetting, the same value as BatchSetting_Executed
            // sends. A handler cannot tell the two commands apart.
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.BatchSetting));
        }

        private void DataOptSetting_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.DataOptSetting));
        }

        private void ClearDatas_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ClearUnitDatas));
        }

        private void BatchSetting_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.BatchSetting));
        }
        /// <summary>
        /// Unlike the other forwarders, this one is public. Code outside the view model calls it,
        /// not a bound command, and the same handler must be attached.
        /// </summary>
        public void RestoreCategorySettings()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.RestoreCategorySettings));
        }

        private void SyncByMainRange_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.SyncByMainRange));
        }

        private void DeleteCheckes_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.DeleteCheckes));
        }

        private void ClearAll_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ClearAll));
        }

        private void ImportTask_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ImportTask));
        }

        private void ExportTask_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.ExportTask));
        }

        private void MoveUp_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveUp));
        }

        private void MoveDown_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveDown));
        }

        private void MoveTop_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveTop));
        }

        private void MoveBottom_Executed()
        {
            CommandExecutedNotify.Invoke(this, new CommandExecutedNotifyEventArgs(CommandType.MoveBottom));
        }

        private void GroupRename_Executed()
        {
            // If the selection delegate was never set, the null-conditional call gives null, and
            // that is handled the same way as an empty selection.
            var lstSelect = GetSelectTasksFunc?.Invoke(false);
            if (lstSelect == null || lstSelect.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择需批量更改组名的优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            // Only the Unit of each selected entry is passed on, so the name checks and the rename
            // act on these units.
            List<COptimizeRptArgs> units = lstSelect.Select(c => c.Unit).ToList();

            // The dialog opens with the current task's group name filled in. If GetCurrentTaskFunc
            // is not set, the whole chain gives null.
            string groupName = GetCurrentTaskFunc?.Invoke(false).Unit.OptimizeSetting.GroupName;
            EUnitRenameFlag unitRenameFlag = EUnitRenameFlag.Custom;
            // Units are grouped once, before the loop. The keys are used as group names in the
            // non-custom path. For example, three units from two tactics give two entries, and
            // each is checked and renamed on its own.
            var dicTacticGroupArgs = BatchOptimizeService.GroupByTactic(units);
            //检查组名当前是否合法?
            while (true)
            {
                // The names are passed by ref, so after a rejected attempt the dialog opens again
                // with the user's last input. Cancelling leaves the whole method without renaming
                // anything.
                if (!ShowAskGroupNameDialog("批量更改组名", ref groupName, ref unitRenameFlag))
                    return;

                if (unitRenameFlag == EUnitRenameFlag.Custom)
                {
                    // With a custom name, the one name the user typed is checked against every
                    // selected unit. Any repeat shows a warning and loops back to the dialog.
                    var checkInfo = BatchOptimizeService.CheckOptimizeKeys(groupName, units);
                    if (checkInfo.ListRepeat.Count > 0)
                    {
                        MessageBoxService.ShowMessage($"批量更改组名时，存在命名重复，请重先输入组名！",
                                                      $"提示", MessageButton.OK, MessageIcon.Warning);
                        continue;
                    }
                    break;
                }
                else
                {
                    // When the name is chosen by tactic, each tactic's key is checked against its
                    // own units. The first group with a repeat shows the warning and stops the
                    // check, then the loop asks again. These keys do not depend on anything typed,
                    // so a repeat here keeps coming back until the user cancels or switches to a
                    // custom name.
                    bool exit = false;
                    foreach (var item in dicTacticGroupArgs)
                    {
                        var checkInfo = BatchOptimizeService.CheckOptimizeKeys(item.Key, item.Value);
                        if (checkInfo.ListRepeat.Count > 0)
                        {
                            exit = true;
                            MessageBoxService.ShowMessage($"批量更改组名时，存在命名重复，请重先输入组名！",
                                                          $"提示", MessageButton.OK, MessageIcon.Warning);
                            break;
                        }
                    }
                    if (!exit)
                        break;
                }
            }

            // This point is reached only after every check for the chosen mode has passed. The
            // mode decides whether one name goes to all units or each tactic's key goes to its own
            // units.
            if (unitRenameFlag == EUnitRenameFlag.Custom)
            {
                BatchOptimizeService.SetGroupName(groupName, units);
            }
            else
            {
                foreach (var item in dicTacticGroupArgs)
                    BatchOptimizeService.SetGroupName(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Returns true and updates both ref arguments only when the dialog closes with OK. On any
        /// other result, both arguments keep the values they had.
        /// </summary>
        private bool ShowAskGroupNameDialog(string title, ref string newGroupName, ref EUnitRenameFlag unitRenameFlag)
        {
            AskGroupNameExUC dlg = new AskGroupNameExUC();
            var viewModel = dlg.ViewModel;
            // The dialog opens with the name passed in, so GroupRename_Executed can show the
            // previous attempt again after a rejection.
            viewModel.Init(title, newGroupName);

            FormOptions options = new FormOptions(title, dlg.Size, true, null);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(dlg, options) != System.Windows.Forms.DialogResult.OK)
                return false;

            newGroupName = viewModel.GroupName;
            unitRenameFlag = viewModel.UnitRenameFlag;
            return true;
        }

        private void UnitRename_Executed()
        {
            // Same selection check as the group rename. A missing delegate or an empty selection
            // shows a warning and stops.
            var lstSelect = GetSelectTasksFunc?.Invoke(false);
            if (lstSelect == null || lstSelect.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择需更改单元名的优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            List<COptimizeRptArgs> units = lstSelect.Select(c => c.Unit).ToList();

            // The current task is used to fill in the dialog. It is the current task, not the
            // first selected unit, that supplies the old name, group name and task name.
            var currentUnit=GetCurrentTaskFunc?.Invoke(false).Unit;

            var viewModel = ServiceLocator.Current.GetInstance<AskUnitRenameViewModel>();
            // With one unit selected, the dialog opens in custom mode with the old name filled in.
            // With several selected, it defaults to naming by goods and term, with the name left
            // empty.
            if (units.Count == 1)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = currentUnit.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            viewModel.GroupName = currentUnit.GroupName;
            viewModel.TaskName = currentUnit.ViewInfo.TaskName;

            // The shared view model, already set up above, is handed to the dialog, and its fields
            // are read back once the dialog closes.
            var dlg = new AskUnitNameUC() { ViewModel = viewModel };

            FormOptions options = new FormOptions("策略优化---单元重命名", dlg.Size, true, null);
            // Anything other than OK stops here, and no names change.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(dlg, options) != System.Windows.Forms.DialogResult.OK)
                return;

            List<UpdateOptimizeRptUnitNameInfo> updateOptimizeRptUnitNameInfos = new List<UpdateOptimizeRptUnitNameInfo>();
            // In every mode, NewGroup is set to the unit's current group name, so only the unit
            // name changes. A flag value with no case here leaves the list empty.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    // In custom mode, every selected unit gets the same name, the one typed in the
                    // dialog.
                    foreach (COptimizeRptArgs optimizeRptArgs in units)
                    {
                        updateOptimizeRptUnitNameInfos.Add(new UpdateOptimizeRptUnitNameInfo()
                        {
                            NewGroup = optimizeRptArgs.GroupName,
                            NewUnitName = viewModel.Name,
                            OptimizeRptArgs = optimizeRptArgs
                        });
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (COptimizeRptArgs optimizeRptArgs in units)
                    {
                        // The name is built from the unit's trade config. Units that get a null or
                        // empty name are left out of the update and keep their old names.
                        string newName = optimizeRptArgs.TradeUnitConfig.GetNewUnitNameByGoodsAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            updateOptimizeRptUnitNameInfos.Add(new UpdateOptimizeRptUnitNameInfo()
                            {
                                NewGroup = optimizeRptArgs.GroupName,
                                NewUnitName = newName,
                                OptimizeRptArgs = optimizeRptArgs
                            });
                        }
                    }
                    break;
                case EUnitRenameFlag.AppendCode:
                    foreach (COptimizeRptArgs optimizeRptArgs in units)
                    {
                        // The unit takes the optimization setting's Code as its new name. Units
                        // with an empty code are skipped.
                        string name = optimizeRptArgs.OptimizeSetting.Code;
                        if (!string.IsNullOrEmpty(name))
                        {
                            updateOptimizeRptUnitNameInfos.Add(new UpdateOptimizeRptUnitNameInfo()
                            {
                                NewGroup = optimizeRptArgs.GroupName,
                                NewUnitName = name,
                                OptimizeRptArgs = optimizeRptArgs
                            });
                        }
                    }
                    break;
            }

            // All the renames go to the service in one call. The list may be empty, for example
            // when every derived name was empty, and it is still passed on.
            BatchOptimizeService.SetUnitName(updateOptimizeRptUnitNameInfos);

        }
        #endregion
    }

}
