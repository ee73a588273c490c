namespace BriviVik.Modules.TradeUnit.Views
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Practices.ServiceLocation;
    using DevExpress.Mvvm;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.View.Common;
    using BriviVik.Modules.Common.ViewModel.Common;
    using BriviVik.Modules.Common.ViewModels;
    using ZenleTec.Modules.Entities.Rpt;
    using ZenleTec.Modules.Entities.StrategyResearch;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Rpt.Views;
    using System.ComponentModel.Composition;
    using CyvaNix.Common;
    using BriviVik.Common;

    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// 单元重命名
        /// </summary>
        private void UnitRename_Executed()
        {
            // Renaming is blocked while units are still being created or loaded.
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var selectedUnits = ReadSelectedResearchTreeUnits();
            if (selectedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            // File names are read once, before the dialog opens, and the OK handler uses this
            // snapshot for the duplicate check.
            var unitNames = ResearchService.GetAllUnitFileNames(StrategyResearchModel);
            var currentUnit = selectedUnits.First();
            UnitRenameUC view = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = view.ControlModel;
            // A single selection starts in free-input mode, prefilled with the current name. A
            // multiple selection starts in instrument-and-term mode with an empty name.
            bool bOnlyFirst = (selectedUnits.Count == 1);
            if (bOnlyFirst)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = currentUnit.DataObject.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            viewModel.OKCommand = new DevExpress.Mvvm.DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("请输入单元新名称！", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        // Setting Cancel keeps the rename dialog open so the user can correct the
                        // input. Every validation failure below does the same.
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.Name, false))
                    {
                        MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }

                    // The duplicate-name check runs only for a single selection whose name
                    // actually changed. With several units selected, clashes are not rejected
                    // here; they are left to NewUnitNameWithGroup when the rename is applied.
                    if (bOnlyFirst && (string.Compare(viewModel.Name, viewModel.OldName) != 0) &&
                        unitNames.Contains(currentUnit.DataObject.GetFileNameWithNewName(viewModel.Name)))
                    {
                        MessageBoxService.ShowMessage("单元名称重复！请改名后再试", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    // ReplaceSrc must be non-blank here, because string.Replace throws on an empty
                    // old value when the rename is applied.
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc, false)
                        || !(NormalCommon.IsValidCode(viewModel.ReplaceDest, true)))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Identical source and target would rename nothing, so the dialog is kept open
                    // instead of closing as a no-op.
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });

            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究---单元重命名")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions) == System.Windows.Forms.DialogResult.OK)
            {
                switch (viewModel.UnitRenameFlag)
                {
                    // Any rename flag without a case below closes the dialog without changing
                    // anything.
                    default:
                        {
                            return;
                        }
                    case EUnitRenameFlag.Custom:
                        {
                            // In ByInput mode every selected unit receives the same typed name.
                            // Each unit's file name is still built from its own data object.
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = viewModel.Name;
                                var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                // Units whose file name would not change are skipped, so
                                // WorkspaceIsChanged is only raised when at least one unit is
                                // really renamed.
                                if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                {
                                    WorkspaceIsChanged = true;
                                    // The requested name is passed through NewUnitNameWithGroup
                                    // before it is stored, so the name saved can differ from the
                                    // one typed. The same steps repeat in every rename mode below.
                                    newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                    ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.GoodsAndTerm:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByGoodsAndTerm();
                                // An empty generated name means the unit has no name for this
                                // mode, and it is left as it is.
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Tactics:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByTactics();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.GoodsNameAndTerm:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByGoodsNameAndTerm();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Category:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByCategory();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Replace:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                // ByCustom works on the displayed UnitName, not the file name.
                                // Replace is case-sensitive and replaces every occurrence. For
                                // example, "rb_day_day" with source "day" and target "min" becomes
                                // "rb_min_min".
                                var newName = selectedUnit.UnitName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                                // A replacement that empties the name, or leaves it unchanged, is
                                // skipped rather than applied.
                                if ((!string.IsNullOrEmpty(newName)) && (!newName.Equals(selectedUnit.UnitName)))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Resets the Selected flag on each selected unit's main and child instruments. It then
        /// marks only the instruments in SelectedGoodsList; null entries in that list are ignored.
        /// </summary>
        private void SetTradeGoodsSelected()
        {
            foreach (var resUnit in ReadSelectedResearchUnitGoods(false))
            {
                if (resUnit.UnitModel.Main != null)
                {
                    resUnit.UnitModel.Main.Selected = false;
                }
                foreach (var resGoods in resUnit.UnitModel.Childs)
                {
                    resGoods.Selected = false;
                }
                foreach (var resGoods in resUnit.SelectedGoodsList)
                {
                    if (resGoods != null)
                    {
                        resGoods.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// K线同步变量设置
        /// </summary>
        private void SyncKLine_Executed()
        {
            // The instrument selection flags must be refreshed before the units are read and
            // handed to chart sync.
            SetTradeGoodsSelected();

            var selectedUnits = ReadSelectedResearchUnits();
            if (selectedUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            // When no chart sync handler is attached, the selected units are read and then nothing
            // else happens.
            if (SyncKLineAction != null)
                SyncKLineAction(selectedUnits);
        }

        private void OptimizeThreadSetting_Executed()
        {
            //优化属性设置
            OptimizeThreadSettingUC view = new OptimizeThreadSettingUC(StrategyResearchModel.OptimizeThreadSetting);
            var optSetttting = view.OptimizeThreadSetting;
            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化线程设置")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions)
                == System.Windows.Forms.DialogResult.OK)
            {
                // The edited setting is copied into the model's existing object only on OK, so the
                // reference held by the model stays the same.
                StrategyResearchModel.OptimizeThreadSetting.CopyFrom(optSetttting);
                WorkspaceIsChanged = true;
            }
        }

        private void TaskSetting_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            // Only the last optimisation layer is checked. A unit whose last layer has no strategy
            // arguments is refused.
            OptimizeLayer selLayer = CurrentResearchUnit.DataObject.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (selLayer == null || selLayer.StrategyArgSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            OptimizeSettingUC view = new OptimizeSettingUC(true);
            OptimizeViewModel controlMode = view.ViewModel;
            var researchUnit = CurrentResearchUnit.DataObject;
            controlMode.Init(researchUnit.OptimizeSetting, researchUnit,
                researchUnit.ReportCalcSetting, researchUnit.OptimizeViewInfo.TaskName, true);
            // The batch-apply callback opens the copy dialog on top of the settings dialog. It
            // only works while the settings dialog is open.
            controlMode.BatchApplyAction = (setting, calsetting) =>
            {
                var copyModel = CreateCopyViewModel(researchUnit, calsetting, setting);
                ResearchUnitArgOptCopyUC copyView = new ResearchUnitArgOptCopyUC(copyModel, true);
                var copyFormOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数复制")
                {
                    Owner = null,
                    FormSize = view.Size,
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    ShowInTaskbar = false,
                    NoResize = false,
                    PressEscKeyToClose = true,
                };
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(copyView, copyFormOptions)
                    == System.Windows.Forms.DialogResult.OK)
                {
                    FillBackSetting(copyModel);
                }
            };
            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数设置")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true,
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions);
            // The callback is cleared once the modal dialog returns, so the view model no longer
            // holds this closure.
            controlMode.BatchApplyAction = null;
            // EnableChange is checked again after the modal dialog closes. Settings are only
            // applied when the user chose to optimise and the unit can still be changed.
            if (controlMode.eOptimizeViewResult != EOptimizeViewResult.eOK
                || !CurrentResearchUnit.DataObject.EnableChange)
                return;
            
            // The settings are stored first. The last layer of the new options is then applied to
            // the unit's tactics, and that layer may be null when the options have no layers.
            ResearchService.SetArgOptSettings(StrategyResearchModel,CurrentResearchUnit.DataObject,
                controlMode.OptimizeOptions,controlMode.CalcSetting,true);
            ClientHelper.ApplyLayerToTactics(controlMode.OptimizeOptions.OptimizeLayers.LastOrDefault(),
                CurrentResearchUnit.DataObject.Tactics);
        }

        private void ArgOptCopy_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            OptimizeLayer selLayer = CurrentResearchUnit.DataObject.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (selLayer == null || selLayer.StrategyArgSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            
            // The unit is captured here, before the copy dialog opens, and is the one passed to
            // CreateCopyViewModel.
            var researchUnit = CurrentResearchUnit.DataObject;
            var copyModel = CreateCopyViewModel(researchUnit);
            ResearchUnitArgOptCopyUC copyView = new ResearchUnitArgOptCopyUC(copyModel, true);
            var copyFormOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数复制")
                {
                    Owner = null,
                    FormSize = copyView.Size,
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    ShowInTaskbar = false,
                    NoResize = false,
                    PressEscKeyToClose = true,
                };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(copyView, copyFormOptions)
                == System.Windows.Forms.DialogResult.OK)
            {
                // Copied settings are written back only when the copy dialog closes with OK.
                FillBackSetting(copyModel);
            }
        }
    }
}
