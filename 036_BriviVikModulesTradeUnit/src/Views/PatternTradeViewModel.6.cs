using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.TradeUnit.Services;
using System.Windows.Forms;
using System.ComponentModel;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Opens one K chart per selected loaded tree unit, up to the module's open limit. When
        /// bOrderHistory is true, each chart gets only the orderReview formula, fed with that
        /// unit's order history IDs.
        /// </summary>
        private void ShowKCharts(bool bOrderHistory)
        {
            CFuncModel tacticModel = null;
            if (bOrderHistory)
            {
                var tacticManager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                // The formula is fetched and checked once, before any chart opens, so a missing or
                // uncompiled formula aborts the whole batch instead of failing unit by unit.
                tacticModel = tacticManager.GetStrategy("orderReview", true);
                if (tacticModel == null)
                {
                    MessageBoxService.ShowMessage("公式获取失败", "提示", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                if (!tacticModel.IsCompile)
                {
                    MessageBoxService.ShowMessage("公式orderReview未编译！", "提示", MessageButton.OK, MessageIcon.Error);
                    return;
                }
            }

            var selectedTradeUnits = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList();
            // The selection is pushed to the service before the charts open. Only units whose
            // PatternUnit is loaded are included.
            PatternTradeService.SetTradeGoodsSelected(selectedTradeUnits);
            var selectedUnits = ReadSelectedTradeTreeUnits().Where(c=>c.DataObject.Loaded).ToList();

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            int showCount = 0;
            List<string> errorNames = new List<string>();
            foreach (var unit in selectedUnits)
            {
                // The limit is checked before opening, so exactly OneTimeOpenKChartLimit charts
                // open. For example, with a limit of 5 and 7 units selected, 5 charts open and
                // then the message is shown.
                if (showCount >= moduleService.OneTimeOpenKChartLimit)
                {
                    MessageBoxService.ShowMessage($"一次性只能同时打开{moduleService.OneTimeOpenKChartLimit}个K线!", "提示", MessageButton.OK, MessageIcon.Error);
                    break;
                }
                var newTradeUnit = new TradeUnitModel(unit.DataObject, false);
                if (bOrderHistory)
                {
                    var historyId = PatternTradeService.GetOrderHistory(unit.DataObject.ID);
                    // Units without order history are collected and reported together at the end
                    // instead of stopping the loop. They do not count toward the open limit.
                    if (historyId == null || historyId.Count < 1)
                    {
                        errorNames.Add(unit.DataObject.ShowName);
                        continue;
                    }
                    var tactic = new CTacticSetting(tacticModel, true);
                    // In review mode the unit's own formulas are replaced, so the chart shows only
                    // the review formula.
                    newTradeUnit.Formulars.Clear();
                    newTradeUnit.Formulars.Add(new TradeFormularModel(tactic));
                    var param = tactic.Parameters.FirstOrDefault();
                    if (param != null)
                    {
                        // The history IDs go into the first parameter as a bracketed list. For
                        // example, IDs 12 and 15 become "[12,15]". A formula with no parameters
                        // receives no history at all.
                        param.Value = string.Format("[{0}]", string.Join(",", historyId));
                    }
                }
                // For units whose status is loaded, goods with a non-single data range are
                // switched to a single range. The range starts at the first bar time of the loaded
                // data and has no end date, so the chart begins where the loaded data begins.
                if (unit.IsStatuLoaded)
                {
                    if (newTradeUnit.Goods.Exists(c => c.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.SAMPLESIZE))
                    {
                        foreach (var good in newTradeUnit.Goods)
                        {
                            if (good.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.SAMPLESIZE)
                            {
                                var dataObj = unit.ReadGoods(good.ID);
                                // Goods with no bars or a zero begin time keep their original
                                // range, since there is no start date to pin to.
                                if (dataObj != null && dataObj.BarCount != 0 && dataObj.BeginTime != 0)
                                {
                                    good.GoodsSetting.DataRangeSetting.RangeType = torsafen.NativeDataRangeType.SAMPLESIZE;
                                    good.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    good.GoodsSetting.DataRangeSetting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(dataObj.BeginTime);
                                    // Called after the sample fields are set, so the data range is
                                    // rebuilt from the new start date and the disabled end date.
                                    good.GoodsSetting.DataRangeSetting.SampleSettingToDataRange();
                                }
                            }
                        }
                    }
                }

                showCount++;
                moduleService.ShowKChartUserControl(newTradeUnit);
            }
            if (errorNames.Count > 0)
            {
                MessageBoxService.ShowMessage($"因获取不到数据，以下单元打开失败:{string.Join(", ", errorNames)}", "提示", MessageButton.OK, MessageIcon.Error);
            }
        }

         /// <summary>
         /// Opens the pattern creator for the first loaded selected unit. If nothing is selected,
         /// the code and author passed in are null.
         /// </summary>
         private void PatternCreator_Executed()
        {
            var selectedUnit = ReadSelectedTradeUnit().FirstOrDefault(c => c.Loaded);
            
            string sCode = selectedUnit?.PatternCode;
            string sAuthor = selectedUnit?.PatternAuthor;
            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowPatternCreator(sCode, sAuthor);
        }

        /// <summary>
        /// Shows the layer detail data of the loaded selected goods in a resizable, non-modal
        /// window. It stops with a message when nothing is selected or the service returns no data.
        /// </summary>
        private void LayerDetailData_Executed()
        {
            
            var selectedUnits = ReadTradeUnitSelectedGoods(false,true)
                .Where(c => c.PatternUnit.Loaded).ToList();
            if (selectedUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var unitDatas = PatternTradeService.GetLayerDetailDatas(selectedUnits);
            if (unitDatas == null || unitDatas.Count < 1)
            {
                MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var layerDetailUC = new TradeUnitLayerDataUC();
            layerDetailUC.ViewModel.Init(unitDatas);

            var options = new FormOptions(layerDetailUC.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new System.Drawing.Size((int)(872 * Win32Helper.ScaleX), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
            };
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.ShowUserControl(layerDetailUC, options);
        }

        private void CloseWin_Executed()
        {
        }

        /// <summary>
        /// 修改 模式单元 备注
        /// </summary>
        private void ChangeRemark_Executed()
        {
            // A CurrentTradeUnit that is not loaded is refused in the same way as having no unit
            // at all.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var currentSample = CurrentTradeUnit.DataObject;
            var changeRemarkUC = new ChangeRemarkUC();
            var viewModel = changeRemarkUC.ViewModel;
            viewModel.TradeUnitName = currentSample.ShowName;
            viewModel.TradeUnitRemark = currentSample.Remark;
            var result = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(changeRemarkUC, new FormOptions("修改模式单元备注",changeRemarkUC.Size,true));
            if (result != DialogResult.OK)
                return;
            // The remark is saved only on OK, so cancelling leaves the unit's remark unchanged.
            PatternTradeService.UpdateTradeUnitRemark(currentSample, viewModel.TradeUnitRemark);
        }

        /// <summary>
        /// 批量重命名 模式单元分组
        /// </summary>
        private void GroupRename_Executed()
        {
            // Only loaded selected units are renamed. The dialog's default text comes from
            // CurrentTradeUnit rather than from this selection.
            var selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var uc = new UnitsRenameFixUC(false);
            var viewModel = uc.ControlModel;
            // The existing file names are read once, before the dialog opens, and are then used by
            // every validation run of the OK handler.
            var unitNames = PatternTradeService.GetAllTradeUnitFileNames();
            viewModel.FixStr = CurrentTradeUnit.DataObject.GroupName;
            // Setting x.Cancel keeps the dialog open after an error, so the user can correct the
            // group name without starting over. The rename itself only runs after the dialog
            // returns OK.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入模式单元组名！", "提示", MessageButton.OK, MessageIcon.Error);
                        x.Cancel = true;
                        return;
                    }
                    // Checked after the blank test, so an empty name gets the clearer message
                    // asking for input.
                    if (!NormalCommon.IsValidCode(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Error);
                        x.Cancel = true;
                        return;
                    }

                    // Validation runs on a working copy of every existing file name, so the real
                    // names stay untouched when the dialog is cancelled. Each accepted rename
                    // moves its name in the copy, which lets a later unit in the same batch clash
                    // with a name an earlier unit just took.
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newFileName =unit.GetFileNameWithNewGroup(viewModel.FixStr);
                        // A unit whose file name would not change is skipped, so it never counts
                        // as clashing with its own current name.
                        if (string.Compare(unit.FileName,newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            // Removing the old name frees it for another selected unit in this
                            // batch; adding the new one reserves it.
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Tactics)
                {
                    // Same clash check as the user-filled case, with each unit's new group name
                    // taken from its tactics instead of from FixStr.
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewUnitNameByTactics();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsAndTerm)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByGoodsCode();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsNameAndTerm)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByGoodsName();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Category)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByCategory();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
            });
           var options = new FormOptions("模式运行--分组重命名")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) != DialogResult.OK)
                return;

            // The new names are computed again here with the same methods the OK handler used to
            // validate them. Every branch must stay in step with its matching check above, or
            // renames could go through unchecked.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var unit in selectUnits)
                    {
                        string sNewFileName = unit.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(unit.FileName,sNewFileName) != 0)
                        {
                            // Set only when at least one file name actually changes, so a rename
                            // that changes nothing leaves the workspace unmodified.
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, viewModel.FixStr,unit.UnitName);
                            // The in-memory group name is updated after the service call, so the
                            // unit keeps its old group if UpdateTradeUnitName throws.
                            unit.GroupName = viewModel.FixStr;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByGoodsCode();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName,unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewUnitNameByTactics();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit,newUnitName,unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByGoodsName();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName, unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByCategory();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName, unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
            }
        }
    }
}
