/*
 * Renames report groups and report units, and rescales or recomputes their initial capital. The
 * two rename entry points show a modal dialog and check its input in the OK command. They then
 * work out a new name for each selected unit from the chosen rename mode and pass it to
 * ChangeReportName, which builds a new group key and moves it through the native combo, the
 * goods-setting map, the calc-setting weight maps, m_mapGroupKeys and TotalItems. The capital
 * methods take the cached unit and total reports out, hand them to DisposePerformReportsAction,
 * and recompute capitals through GetCapical with CalcSetting's weight setting. They finish by
 * clearing TotalReportData and invoking RefreshTotalAction, so the totals are rebuilt from the new
 * capitals.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using torsafen;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using LanroVik;
using System.Drawing;
using System.Windows.Forms;

using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using System.Security.Cryptography;
using ZenleTec.Services.GoodsProperty;
using System.Windows;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 修改账户的名称
        /// </summary>
        /// <param name="selectUnits"></param>
        /// <returns></returns>
        public List<int> ChangeReportsGroupName(List<COutlineTreeUnitReportData> selectUnits)
        {
            // Collects the CombiRptList indexes of the reports whose name really changed; the list
            // comes back sorted, and it is empty when the dialog is cancelled or no name differs.
            List<int> lsChangedIds = new List<int>();

            // The dialog's ControlModel is the view model read after the dialog closes; FixStr
            // starts from GetGroupName over the group names of all selected units.
            UnitsRenameFixUC view = new UnitsRenameFixUC(true);
            UnitsRenameFixViewModel viewModel = view.ControlModel;            
            viewModel.FixStr = GetGroupName(selectUnits.Select(c => c.GroupName));

            // The OK command runs before the dialog closes; setting Cancel on the event args keeps
            // it open so the user can correct the input, and each check returns after its first
            // failure.
            viewModel.OKCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    // In Custom mode an empty FixStr passes without the IsValidCode check, so the
                    // selected units can be given an empty group name.
                    if (!string.IsNullOrEmpty(viewModel.FixStr) && !NormalCommon.IsValidCode(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("账户名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    // Replace mode needs a non-blank source text; the destination is checked with
                    // IsValidCode's second argument set to true, unlike the source.
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // A source equal to the destination would make the replace change nothing, so
                    // it is refused here instead of closing the dialog.
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });

            // The dialog is modal, has a fixed size matching the control and closes on Esc.
            FormOptions options = new FormOptions("投资分析--重命名账户")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            // Any result other than OK, including closing with Esc, returns the empty list and
            // leaves every name as it was.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, options) != DialogResult.OK)
            {
                return lsChangedIds;
            }

            // Each mode works out one new group name per unit; passing true to ChangeReportName
            // replaces only the group part and keeps the unit name.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var report in selectUnits)
                    {
                        // Every selected unit gets the same FixStr as its group name.
                        ChangeReportName(report, viewModel.FixStr, true, lsChangedIds);
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    {
                        UnitNameAndGoodsSetting tradeSolutionName = null;
                        foreach (var data in selectUnits)
                        {
                            // Only the first data source ID of a unit is used to find its goods
                            // setting; a unit with no IDs, no map entry or no GoodsSetting falls
                            // through to an empty name.
                            if ((data.listID.Count > 0) && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out tradeSolutionName))
                            {
                                if (tradeSolutionName?.GoodsSetting != null)
                                {
                                    // continue skips the fallback below, which would otherwise
                                    // reset the name to empty.
                                    ChangeReportName(data, tradeSolutionName.GoodsSetting.GoodsCode, true, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, true, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Tactics:
                    foreach (var data in selectUnits)
                    {
                        // The unit's strFormulas becomes the group name; a null value is turned
                        // into an empty string by ChangeReportName.
                        ChangeReportName(data, data.strFormulas, true, lsChangedIds);
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    {
                        UnitNameAndGoodsSetting unitNameAndGoodsSetting = null;
                        foreach (var data in selectUnits)
                        {
                            if ((data.listID.Count > 0) && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out unitNameAndGoodsSetting))
                            {
                                if (unitNameAndGoodsSetting?.GoodsSetting != null)
                                {
                                    // Same lookup as the goods-code mode, but the name comes from
                                    // GetGoodsName instead of GoodsCode.
                                    ChangeReportName(data, unitNameAndGoodsSetting.GoodsSetting.GetGoodsName(), true, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, true, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Category:
                    {
                        UnitNameAndGoodsSetting unitNameAndGoodsSetting = null;
                        foreach (var data in selectUnits)
                        {
                            if ((data.listID.Count > 0) && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out unitNameAndGoodsSetting))
                            {
                                // Category mode also needs a non-empty GoodsCode, while the
                                // category text itself is looked up by GoodsKey.
                                if ((unitNameAndGoodsSetting?.GoodsSetting != null) && !string.IsNullOrEmpty(unitNameAndGoodsSetting.GoodsSetting.GoodsCode))
                                {
                                    ChangeReportName(data, GoodsPropertyService.Instance.GetCodeTypeByCodeID(unitNameAndGoodsSetting.GoodsSetting.GoodsKey), true, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, true, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Replace:
                    {
                        foreach (var data in selectUnits)
                        {
                            // string.Replace changes every match in the current group name, e.g.
                            // "A_1_1" with source "_1" and destination "_2" gives "A_2_2".
                            string Name = data.GroupName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                            ChangeReportName(data, Name, true, lsChangedIds);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Only when at least one name changed are the total capitals checked, the indexes
            // sorted and the workspace marked as changed.
            if(lsChangedIds.Count > 0)
            {
                  // Group renames call CheckResetTotalCapital here; unit renames do not.
                  CheckResetTotalCapital();

                lsChangedIds.Sort();
                WorkspaceIsChanged = true;
            }
            return lsChangedIds;
        }

        /// <summary>
        /// 修改报告单元的名称
        /// </summary>
        /// <param name="selectUnits"></param>
        /// <returns></returns>
        public List<int> ChangeReportsUnitName(List<COutlineTreeUnitReportData> selectUnits)
        {
            List<int> lsChangedIds = new List<int>();

            // selectUnits must hold at least one report; the first one supplies the old name when
            // only one is selected.
            var report = selectUnits.First();
            UnitRenameUC view = new UnitRenameUC(true);
            UnitRenameViewModel viewModel = view.ControlModel;
            // With one unit the dialog shows the single-name fields, defaults to Custom and starts
            // with the current unit name; with several it hides them, defaults to GoodsAndTerm and
            // starts with an empty name.
            if (selectUnits.Count == 1)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = report.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }

            viewModel.OKCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    // Unlike the group rename, a custom unit name must be non-blank.
                    if (string.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("请输入报告单元新名称！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }

                    if (!NormalCommon.IsValidCode(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Same replace checks as the group rename: a non-blank, valid source and a
                    // valid destination that differs from it.
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });

            FormOptions options = new FormOptions("投资分析--重命名单元")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            // Cancelling returns the empty list without touching any report.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, options) != DialogResult.OK)
            {
                return lsChangedIds;
            }

            // Same modes as the group rename, but false makes ChangeReportName replace the unit
            // name and keep the group.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var data in selectUnits)
                    {
                        // Every selected unit gets the same custom name.
                        ChangeReportName(data, viewModel.Name, false, lsChangedIds);
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    {
                        UnitNameAndGoodsSetting setting = null;
                        foreach (var data in selectUnits)
                        {
                            if (data.listID.Count > 0 && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out setting))
                            {
                                if (setting?.GoodsSetting != null)
                                {
                                    ChangeReportName(data, setting.GoodsSetting.GoodsCode, false, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, false, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Tactics:
                    foreach (var data in selectUnits)
                    {
                        // The unit's strFormulas becomes the unit name.
                        ChangeReportName(data, data.strFormulas, false, lsChangedIds);
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    {
                        UnitNameAndGoodsSetting unitNameAndGoodsSetting = null;
                        foreach (var data in selectUnits)
                        {
                            if ((data.listID.Count > 0) && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out unitNameAndGoodsSetting))
                            {
                                if (unitNameAndGoodsSetting?.GoodsSetting != null)
                                {
                                    ChangeReportName(data, unitNameAndGoodsSetting.GoodsSetting.GetGoodsName(), false, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, false, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Category:
                    {
                        UnitNameAndGoodsSetting setting = null;
                        foreach (var data in selectUnits)
                        {
                            if ((data.listID.Count > 0) && m_mapDataSrcIDAndTradeSolutionName.TryGetValue(data.listID[0], out setting))
                            {
                                if ((setting?.GoodsSetting != null) && !string.IsNullOrEmpty(setting.GoodsSetting.GoodsCode))
                                {
                                    // The category text is looked up by GoodsKey, and only for
                                    // settings that have a non-empty GoodsCode.
                                    ChangeReportName(data, GoodsPropertyService.Instance.GetCodeTypeByCodeID(setting.GoodsSetting.GoodsKey), false, lsChangedIds);
                                    continue;
                                }
                            }
                            ChangeReportName(data, string.Empty, false, lsChangedIds);
                        }

                        break;
                    }
                case EUnitRenameFlag.Replace:
                    {
                        foreach (var data in selectUnits)
                        {
                            // The replace runs on the current unit name instead of the group name.
                            string Name = data.UnitName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                            ChangeReportName(data, Name, false, lsChangedIds);
                        }
                    }
                    break;
                default:
                    break;
            }
  
            // No CheckResetTotalCapital call here; only the indexes are sorted and the workspace
            // is flagged.
            if (lsChangedIds.Count > 0)
            {
                lsChangedIds.Sort();
                WorkspaceIsChanged = true;
            }
            return lsChangedIds;
        }

        /// <summary>
        /// Applies one new group or unit name to a report. The key is built from the new part plus
        /// the report's other current part, and it is null when the name is unchanged. When a key
        /// exists, the report's index is recorded, NameBaseModel is rebuilt from the key, and every
        /// structure that refers to the old name is moved to the new key.
        /// </summary>
        private void ChangeReportName(COutlineTreeUnitReportData report, string strName, bool bGroup, List<int> lsChangedIds)
        {
            // A null name is turned into an empty string, so the Equals calls below cannot fail
            // and a null source name clears the part.
            if (strName == null)
            {
                strName = string.Empty;
            }

            NativeGroupKey key = null;
            if (bGroup)
            {
                // Equals is an ordinal, case-sensitive comparison, so "ab" against "AB" counts as
                // a change while an identical name yields no key.
                if (!strName.Equals(report.GroupName))
                {
                    key = GetNewGroupKey(StrChangeName, strName, report.UnitName);
                }
            }
            else
            {
                if (!strName.Equals(report.UnitName))
                {
                    key = GetNewGroupKey(StrChangeName, report.GroupName, strName);
                }
            }

            // No key means the name did not change or GetNewGroupKey returned null; the report is
            // then left untouched and not recorded.
            if (key == null)
            {
                return;
            }

            // The index is recorded before any update; IndexOf gives -1 for a report that is not
            // in CombiRptList.
            lsChangedIds.Add(CombiRptList.IndexOf(report));

            // The old file and show names are captured before NameBaseModel is replaced, because
            // they are the lookup keys in m_mapGroupKeys and TotalItems.
            string oldFileName = report.NameBaseModel.FileName;
            string oldShowName = report.NameBaseModel.ShowName;

            report.NameBaseModel = new UnitNameBaseModel(key);

            UnitNameAndGoodsSetting tradeSolutionName = null;
            // Every data source of the report gets the new key in the native combo; any goods
            // setting mapped to that source also takes the key's workspace name and the new base
            // name.
            foreach (int id in report.listID)
            {
                m_NativeReportCombo.SetDataSrcGroupKey(id, key);

                if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(id, out tradeSolutionName))
                {
                    tradeSolutionName.WorkSpace = key.workspace_name;
                    tradeSolutionName.BaseName = report.NameBaseModel;
                }
            }

            PortfolioReportUnitItem unitItem;
            // m_mapGroupKeys is keyed by file name, so a renamed unit has to be found under its
            // old file name.
            if (m_mapGroupKeys.TryGetValue(oldFileName, out unitItem))
            {
                // The current calc setting and its three backups may each hold a weight under the
                // old group key; every non-null one gets that weight moved to the new key.
                List<NativeCalcSetting> lsCalcSetting = new List<NativeCalcSetting>();
                lsCalcSetting.Add(CalcSetting);
                lsCalcSetting.Add(CalcSettingBackup);
                lsCalcSetting.Add(OptimizeCalcSettingBackup);
                lsCalcSetting.Add(CalcSettingDetailBackup);

                foreach (NativeCalcSetting setting in lsCalcSetting)
                {
                    if (setting != null && setting.weightSetting.mapSrcWeight.ContainsKey(unitItem.GroupKey))
                    {
                        //去除前面的key
                        setting.weightSetting.mapSrcWeight.Add(key, setting.weightSetting.mapSrcWeight[unitItem.GroupKey]);
                        setting.weightSetting.mapSrcWeight.Remove(unitItem.GroupKey);
                    }
                }
                // The entry is removed and added again under the new file name, with its GroupKey
                // updated in between, so later lookups by the new NameBaseModel find it.
                m_mapGroupKeys.Remove(oldFileName);
                unitItem.GroupKey = key;
                m_mapGroupKeys.Add(report.NameBaseModel.FileName, unitItem);
            }

            // Total items that list the old show name swap it for the new show name, so the totals
            // keep including this unit.
            foreach (var item in TotalItems)
            {
                if (item.ShowNames.Contains(oldShowName))
                {
                    item.ShowNames.Remove(oldShowName);
                    item.ShowNames.Add(report.NameBaseModel.ShowName);
                }
            }
        }

        /// <summary>
        /// 修改资金，重新计算
        /// </summary>
        /// <param name="mul"></param>
        public void ChangeReportsCapital(double mul)
        {
            // Multiplies each report's initial capital by mul, e.g. 100000 with mul 2 becomes
            // 200000. The new value is computed before ClearToEmpty and written after it, so the
            // scaled capital survives whatever the clear resets.
            List<CNativePerformReport> lsChangeReports = new List<CNativePerformReport>();
            PortfolioReportUnitItem unitItem = null;
            int nDate = 0;
            foreach (var report in CombiRptList)
            {
                var newCapital = report.dInitCapital * mul;
                report.ClearToEmpty();
                report.dInitCapital = newCapital;
                // A cached unit report is taken off its item and kept for disposal, so it is
                // rebuilt with the new capital.
                if (m_mapGroupKeys.TryGetValue(report.NameBaseModel.FileName, out unitItem))
                {
                    if (unitItem.Report != null)
                    {
                        lsChangeReports.Add(unitItem.Report);
                        unitItem.Report = null;
                    }
                }

                // The same ratio is also set on the native combo for this report's data source,
                // found by its native name.
                m_NativeReportCombo.SetDataSrcCapitalRatio(report.NameBaseModel.ConvertToNativeName(), mul);

                foreach (var childReport in report.Childs)
                {
                    // Child reports are not multiplied by mul; they are recomputed by GetCapical
                    // from their own IDs and the current weights, and the returned date is ignored
                    // here.
                    childReport.dInitCapital = GetCapical(childReport.listID, CalcSetting.weightSetting, out nDate);
                }
            }
            //清除总组合
            foreach (PortfolioReportTotalItem item in TotalItems)
            {
                // Each total item's cached report depends on the unit capitals, so it is also
                // taken out for disposal.
                if (item.Report != null)
                {
                    lsChangeReports.Add(item.Report);
                    item.Report = null;
                }
            }
            // The disposal callback is invoked only when at least one report was collected.
            if (lsChangeReports.Count > 0)
            {
                DisposePerformReportsAction?.Invoke(lsChangeReports);
            }

            // Clearing TotalReportData before invoking the refresh makes the totals rebuild from
            // the new capitals.
            TotalReportData = null;
            RefreshTotalAction?.Invoke();
        }

        /// <summary>
        /// 刷新报告单元的资金，拿加权前的资金
        /// 修改绩效分析工作区后，报告的初始资金不为0的情况下需要使用此方法
        /// </summary>
        public void RefreshReportsCapitals()
        {
            // Unlike ChangeReportsCapital, no ratio is applied: each capital is recomputed by
            // GetCapical from the report's IDs and the current weight setting, and strTime is set
            // from the date it returns.
            List<CNativePerformReport> lsChangeReports = new List<CNativePerformReport>();
            PortfolioReportUnitItem unitItem = null;
            int nDate = 0;
            foreach (var report in CombiRptList)
            {
                report.ClearToEmpty();
                report.dInitCapital = GetCapical(report.listID, CalcSetting.weightSetting, out nDate);
                // The date returned by GetCapical is turned into the report's display time through
                // getStrTimeByDate.
                report.strTime = getStrTimeByDate(nDate);
                if (m_mapGroupKeys.TryGetValue(report.NameBaseModel.FileName, out unitItem))
                {
                    if (unitItem.Report != null)
                    {
                        lsChangeReports.Add(unitItem.Report);
                        unitItem.Report = null;
                    }
                }
                // Child reports get their capital and time recomputed the same way from their own
                // IDs.
                foreach (var childReport in report.Childs)
                {
                    childReport.dInitCapital = GetCapical(childReport.listID, CalcSetting.weightSetting, out nDate);
                    childReport.strTime = getStrTimeByDate(nDate);
                }
            }
            //清除总组合
            foreach (PortfolioReportTotalItem item in TotalItems)
            {
                if (item.Report != null)
                {
                    lsChangeReports.Add(item.Report);
                    item.Report = null;
                }
            }
            if (lsChangeReports.Count > 0)
            {
                DisposePerformReportsAction?.Invoke(lsChangeReports);
            }

            // The total capitals are checked only after every unit and child has its new capital.
            CheckResetTotalCapital();

            TotalReportData = null;
            RefreshTotalAction?.Invoke();
        }

        private string getStrTimeByDate(int nDate)
        {
            // Converts the date integer to a DateTime and then formats it as a date string,
            // passing true to the formatter.
            return NormalCommon.DateTimeToDateFormatString(NormalCommon.TimettDateToDateTime(nDate), true);
        }

        /// <summary>
        /// 是否所有资金都是原始资金
        /// </summary>
        /// <returns></returns>
        public bool IsAllWeightOrginal()
        {
            // Returns true only when the weight type is dynamic and every weight is exactly 1; any
            // other weight type returns false at once.
            if (CalcSetting.weightSetting.eWeighType != NativeWeighType.eDynamicWeigh)
            {
                return false;
            }
            // An empty weight map under dynamic weighting counts as all original.
            if (CalcSetting.weightSetting.mapSrcWeight.Count == 0)
            {
                return true;
            }

            // The check is exact, so weights {1, 1, 0.5} or a weight of 0.9999 give false.
            return CalcSetting.weightSetting.mapSrcWeight.Values.All(c => c == 1);
        }

        /// <summary>
        /// 重新设置所有权重
        /// </summary>
        public void ResetAllWeights()
        {
            // Sets dynamic weighting and every weight to 1, which makes IsAllWeightOrginal return
            // true afterwards.
            CalcSetting.weightSetting.eWeighType = NativeWeighType.eDynamicWeigh;
            // The keys are copied with ToList, because writing through the indexer while
            // enumerating Keys directly would invalidate the enumerator.
            foreach (var key in CalcSetting.weightSetting.mapSrcWeight.Keys.ToList())
            {
                CalcSetting.weightSetting.mapSrcWeight[key] = 1;
            }
            // With all weights at 1, the capitals, times and totals are rebuilt from the
            // unweighted values.
            RefreshReportsCapitals();
        }

        /// <summary>
        /// 重新计算单元加权后的组合资金
        /// </summary>
        /// <param name="lsReport"></param>
        /// <returns></returns>
        public List<int> ResetReportsCapital(List<COutlineTreeUnitReportData> lsReport)
        {
            // The selection is widened to every CombiRptList report that shares a non-empty group
            // with a selected one; this adds to the caller's list. E.g. selecting one of three
            // reports in group "G" adds the other two, while reports with an empty group are not
            // widened.
            var lsGroups = lsReport.Where(c => !string.IsNullOrEmpty(c.GroupName)).Select(c => c.GroupName).Distinct().ToList();
            lsReport.AddRange(CombiRptList.Where(c => lsGroups.Contains(c.GroupName) && !lsReport.Contains(c)));
            int nDate = 0;
            List<CNativePerformReport> lsChangeReports = new List<CNativePerformReport>();
            PortfolioReportUnitItem unitItem = null;
            List<int> changeIds = new List<int>();
            foreach (var report in lsReport)
            {
                //抵消加权
                m_NativeReportCombo.ReSetDataSrcCapitalRatio(report.NameBaseModel.ConvertToNativeName(), 1);

                // After the ratio is reset to 1, the capital is recomputed by GetCapical from the
                // report's IDs and the current weight setting.
                report.ClearToEmpty();
                report.dInitCapital = GetCapical(report.listID, CalcSetting.weightSetting, out nDate);
                // The index is recorded for every processed report, including those added by the
                // group widening.
                changeIds.Add(CombiRptList.IndexOf(report));

                // The unit's cached report is taken out for disposal, so it is rebuilt with the
                // recomputed capital.
                if (m_mapGroupKeys.TryGetValue(report.NameBaseModel.FileName, out unitItem))
                {
                    if (unitItem.Report != null)
                    {
                        lsChangeReports.Add(unitItem.Report);
                        unitItem.Report = null;
                    }
                }

                // Only total items that list this report's show name lose their cached report;
                // other totals keep theirs.
                string showName = report.NameBaseModel.ShowName;
                foreach (var tempReport in TotalItems)
                {
                    if (tempReport.ShowNames.Contains(showName) && tempReport.Report != null)
                    {
                        lsChangeReports.Add(tempReport.Report);
                        tempReport.Report = null;
                    }
                }

                // Child reports are recomputed from their own IDs in the same way.
                foreach (var childReport in report.Childs)
                {
                    childReport.dInitCapital = GetCapical(childReport.listID, CalcSetting.weightSetting, out nDate);
                }
            }

            // changeIds is non-empty whenever lsReport has entries, so an empty input returns an
            // empty list without disposing anything or refreshing the totals.
            if (changeIds.Count > 0)
            {
                DisposePerformReportsAction?.Invoke(lsChangeReports);
                CheckResetTotalCapital();

                TotalReportData = null;
                RefreshTotalAction?.Invoke();
            }

            return changeIds;
        }
    }
}
