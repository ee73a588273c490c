using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 组合代理列表ViewModel
    /// </summary>
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region private
        private void ExportUnits(List<PatternUnitModel> _OpList, string exportTitle)
        {
            // Only loaded units can be exported. More than one unit goes to a directory with
            // optional group renaming, exactly one goes through a save-file dialog, and none does
            // nothing.
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1)
                return;
            if (_OpList.Count > 1)
            {
                ExportRenameUC exportRenameUC = new ExportRenameUC();
                ExportRenameViewModel vm = (ExportRenameViewModel)exportRenameUC.ViewModel;
                vm.Init(_OpList[0], "*.xml", "代理单元文件(*.xml)|*.xml");
                // Validation runs before the rename dialog closes. Returning false keeps it open.
                // The group name is checked only when renaming is enabled.
                exportRenameUC.CheckOkFunc = () =>
                {
                    if (string.IsNullOrEmpty(vm.PathStr))
                    {
                        MessageBoxService.ShowMessage("请设置导出目录！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (vm.EnableFix)
                    {
                        if (string.IsNullOrEmpty(vm.FixStr))
                        {
                            MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                        if (!NormalCommon.IsValidCode(vm.FixStr, false))
                        {
                            MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                    }
                    return true;
                };
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(exportRenameUC, new FormOptions("批量导出命名", exportRenameUC.Size)) != DialogResult.OK)
                    return;

                string exportDir = vm.PathStr;
                try
                {
                    // Failures are swallowed here. An unusable directory then surfaces as an
                    // exception from SaveTradeUnit, which the outer catch logs.
                    Directory.CreateDirectory(exportDir);
                }
                catch
                {
                }
                ECoverPromptResult cover_result = ECoverPromptResult.Cancel;
                string exportFileName = string.Empty;
                string _OldGroupName = string.Empty;
                try
                {
                    foreach (PatternUnitModel unitModel in _OpList)
                    {
                        if (vm.EnableFix)
                        {
                            exportFileName = unitModel.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            exportFileName = unitModel.FileName;
                        }
                        string savepath = Path.Combine(exportDir, string.Format("{0}.xml", exportFileName));
                        // Once CoverAll has been chosen, existing files are overwritten without
                        // asking again. SkipAll skips them without asking.
                        if (File.Exists(savepath) && cover_result != ECoverPromptResult.AllYes)
                        {
                            if (cover_result == ECoverPromptResult.AllNo)
                                continue;
                            CoverPromptUC cDlg = new CoverPromptUC();
                            CoverPromptViewModel cModel = (CoverPromptViewModel)cDlg.ViewModel;
                            cModel.Init("覆盖代理单元", string.Format("代理单元文件[{0}]已经存在, 是否覆盖同名文件?", exportFileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(cDlg, new FormOptions(cModel.FixStr, cDlg.Size));
                            cover_result = cModel.Result;

                            // Unknown means the prompt was closed without a choice, and the rest
                            // of the batch is abandoned. Files already written stay on disk.
                            if (cover_result == ECoverPromptResult.Cancel)
                                return;
                            if (cover_result == ECoverPromptResult.No || cover_result == ECoverPromptResult.AllNo)
                                continue;
                        }
                        if (vm.EnableFix)
                        {
                            // The group name is swapped only for the save and then restored, so
                            // the in-memory unit keeps its own group. If SaveTradeUnit throws, the
                            // restore is skipped and the unit keeps the new group name. The outer
                            // catch ends the whole batch at that point.
                            _OldGroupName = unitModel.GroupName;
                            unitModel.GroupName = vm.FixStr;
                            PatternHighFreqService.SaveTradeUnit(unitModel, savepath);
                            unitModel.GroupName = _OldGroupName;
                        }
                        else
                        {
                            PatternHighFreqService.SaveTradeUnit(unitModel, savepath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("导出代理单元出错", ex);
                }
            }
            else
            {
                PatternUnitModel unitModel = _OpList.First();
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = unitModel.FileName;
                dlg.Filter = "代理单元文件(*.xml)|*.xml";
                dlg.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                dlg.Title = exportTitle;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                // The chosen directory is remembered for the next dialog before the save is
                // attempted, even if the save then fails.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlg.FileName);

                try
                {
                    PatternHighFreqService.SaveTradeUnit(unitModel, dlg.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出代理单元出错", ex);
                }
            }
        }
        #endregion

        private void CreateTradeUnit_Executed(object obj)
        {
            IModuleService ms = ServiceLocator.Current.GetInstance<IModuleService>();
            CPatternItem patternItem = ms.ShowPatternItemsSelectUC(null, true, NativeRuleVisualType.ERuleVisual_Trade);
            if (patternItem != null)
            {
                ms.ShowModePlaceOrderWindow(obj, new List<NativeCodeID>(), null, patternItem, true);
            }
        }

        private void CloseTradeUnit_Executed()
        {
            List<PatternUnitModel> units = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (units.Count > 0 && MessageBoxService.ShowMessage("确定要删除选中的代理单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                // Authors of temporary patterns among the deleted units are collected, so that a
                // temporary database is dropped only once no remaining unit still uses that
                // author.
                HashSet<string> hsAuthor = new HashSet<string>();
                foreach (var unit in units)
                {
                    if (unit.IsTempPattern && !string.IsNullOrEmpty(unit.PatternAuthor) && !hsAuthor.Contains(unit.PatternAuthor))
                        hsAuthor.Add(unit.PatternAuthor);
                    PatternHighFreqService.RemoveTradeUnit(unit);
                    PatternHighFreqService.RemoveItem(unit);
                }
                WorkspaceIsChanged = true;
                // The sequence is reset after all removals, not per unit, so it is renumbered once
                // against the final list.
                PatternHighFreqService.ResetSeq();
                if (hsAuthor.Count > 0)
                {
                    List<PatternUnitModel> ops = TradeUnits.Select(c => c.DataObject).ToList();
                    foreach (var author in hsAuthor)
                    {
                        // This checks the units left after removal. A temporary database shared
                        // with a surviving unit is kept.
                        if (ops.FindIndex(c => c.IsTempPattern && string.Compare(c.PatternAuthor, author) == 0) < 0)
                            TacticService.Instance.DeleteTempDB(author);
                    }
                }
            }
        }

        /// <summary>
        /// 删除指定的代理列表
        /// </summary>
        /// <param name="listPatternUnit"></param>
        public void DeletePatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            // Unlike the delete command, this neither asks for confirmation nor cleans up
            // temporary pattern databases.
            List<PatternUnitModel> models = listPatternUnit.Where(c => c.Loaded).ToList();
            foreach (var unit in models)
            {
                PatternHighFreqService.RemoveTradeUnit(unit);
                PatternHighFreqService.RemoveItem(unit);
            }
            WorkspaceIsChanged = true;
            PatternHighFreqService.ResetSeq();
        }

        private void StartTradeUnit_Executed()
        {
            if (SelectedTradeUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<PatternUnitModel> units = ReadSelectedTradeUnit(true, false);
            if (units.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的代理单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // RunLock units are never started. If every selected unit is locked, a progress entry
            // with Total 0 is pushed, presumably to clear progress, and the user is told to unlock
            // first.
            List<PatternUnitModel> opList = units.Where(c => !c.RunLock).ToList();
            if (opList.Count == 0)
            {
                TradeUnitProgressInfo progInfo = new TradeUnitProgressInfo
                {
                    ProcName = "正在启动代理单元",
                    Current = 0,
                    Times = 1,
                    Total = 0,
                };
                PushProgressInfo(progInfo);
                MessageBoxService.ShowMessage("请选择要启动的代理单元！锁定运行的代理单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Task.Run(() =>
            {
                // The TradeLock check and GetAutoTradeStart run before StartTradeUnits, on the
                // subset not locked for trading. StartTradeUnits still receives the full opList,
                // so trade-locked units are started too, just without this first call.
                List<PatternUnitModel> lsTradeRun = opList.AsParallel().Where(c => !c.TradeLock && PatternHighFreqService.GetAutoTradeStart(c)).ToList();
                if (lsTradeRun.Count > 0)
                    PatternHighFreqService.StartAutoTrade(lsTradeRun, false);
                // This runs inside Task.Run, off the UI thread, so progress and messages arrive
                // asynchronously after the command returns.
                StartTradeUnits(opList, true);
            });
        }

        private void StartAllTradeUnit_Executed()
        {
            List<PatternUnitModel> opList = TradeUnits.Where(c => c.IsStatuWait && !c.DataObject.RunLock).Select(c => c.DataObject).ToList();
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("没有需要启动的代理单元！锁定运行的代理单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            Task.Run(() =>
            {
                List<PatternUnitModel> lsTradeRun = opList.Where(c => !c.TradeLock && PatternHighFreqService.GetAutoTradeStart(c)).ToList();
                if (lsTradeRun.Count > 0)
                    PatternHighFreqService.StartAutoTrade(lsTradeRun, false);
                StartTradeUnits(opList, true);
            });
        }
        private void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            // The caller's filter is repeated here, because the unit state may have changed before
            // this background task runs.
            List<PatternUnitModel> opList = units.Where(c => c.RunStatuCanStart && !c.RunLock).ToList();
            if (opList.Count < 1)
                return;
            // Formulas and strategy definitions are re-fetched right before start, so edits made
            // since the unit was loaded take effect. Units that fail any check are dropped here
            // and never reach StartAutoTrade or StartTradeUnit.
            opList = ReloadTactic(PatternHighFreqService, opList);
            if (opList.Count < 1)
                return;

            // This call passes true, unlike the earlier call in the start commands, which passes
            // false, and it runs only for units that passed ReloadTactic.
            PatternHighFreqService.StartAutoTrade(opList, true);

            // Current starts at Count and Step is called once per unit. With Times 2 this looks
            // like the second phase of a two-phase progress, after ReloadTactic. For example, 3
            // units go through steps 3 to 6.
            TradeUnitProgressInfo progInfo = new TradeUnitProgressInfo
            {
                ProcName = "正在启动代理单元",
                Current = opList.Count,
                Times = 2,
                Total = opList.Count,
            };
            foreach (var patternUnit in opList)
            {
                string strMessage = PatternHighFreqService.StartTradeUnit(patternUnit, bManual);
                progInfo.Step();
                PushProgressInfo(progInfo);
                if (!string.IsNullOrEmpty(strMessage))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                }
            }
        }

        /// <summary>
        /// 重新获取交易公式
        /// </summary>
        /// <param name="highFreqService"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static List<PatternUnitModel> ReloadTactic(IPatternHighFreqService highFreqService, List<PatternUnitModel> units)
        {
            List<PatternUnitModel> lsRetUnits = new List<PatternUnitModel>();

            IPatternCreatorService patternCreatorService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            foreach (var patternUnit in units)
            {
                // 代理定义
                CNativeTradeRuleProperty ruleProperty = TacticService.Instance.GetTradeRuleProerty(patternUnit.PatternCode, true, patternUnit.PatternAuthor);
                // Each check below reports failure through UpdateStatusAction when the unit has
                // one, and otherwise through a client notification. Either way the unit is
                // skipped, not the whole batch.
                if (ruleProperty == null)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已失效或不存在", patternUnit.ShowName));
                    }
                    continue;
                }
                if (ruleProperty.isExpired())
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已过期");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已过期", patternUnit.ShowName));
                    }
                    continue;
                }

                // A unit is rejected if any selected bound account is not allowed by the rule's
                // account flag and list. When ExtProperty is null, the flag is 0 and the list is
                // null.
                if (patternUnit.StrategyTradeSetting.AccountBindingList.Exists(c => c.Selected && !CPatternItem.CheckTradeAccountEnable(ruleProperty.ExtProperty != null ? ruleProperty.ExtProperty.Flag : 0, ruleProperty.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID)))
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理账户限制");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理账户限制", patternUnit.ShowName));
                    }
                    continue;
                }

                // Pattern reporting is on only for ExOrder-style rules, and it is re-evaluated on
                // every start.
                patternUnit.EnablePatternReport = ruleProperty.ExtProperty != null && ruleProperty.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report;

                // 代理项定义
                CPatternCreatorItem selItem = patternCreatorService.GetStrategyItem(new CPatternItem(ruleProperty), patternUnit.PatternCode, patternUnit.PatternAuthor);
                if (selItem == null)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已失效或不存在", patternUnit.ShowName));
                    }
                    continue;
                }
                string patternErrorStr = patternCreatorService.GetValidTacticSettings(selItem, out _, out _, out _);
                if (!string.IsNullOrEmpty(patternErrorStr))
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, patternErrorStr);
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, {1}", patternUnit.ShowName, patternErrorStr));
                    }
                    continue;
                }
                List<CTacticSetting> lsNewSetting = patternCreatorService.GetTacticSettings(patternUnit.PatternCode, patternUnit.PatternAuthor, selItem, patternUnit.Formulars.Select(c => c.TacticSetting).ToList());

                StrategyKeyCollection invalidKeys = new StrategyKeyCollection();
                // Formula settings that refer to missing or uncompiled formulas are collected into
                // invalidKeys. Any such key rejects the unit.
                lsNewSetting = CKChartCopyHelper.Instance.GetNewTacticSettings(lsNewSetting, invalidKeys, true);
                if (invalidKeys.Count > 0)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, string.Format("不存在或未编译的公式[{0}]", invalidKeys.ToString()));
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 不存在或未编译的公式[{1}]", patternUnit.ShowName, invalidKeys.ToString()));
                    }
                    continue;
                }

                // Temporary patterns keep their formula volumes untouched. Other units have their
                // volume parameters overwritten from the unit settings each time they start.
                if (!patternUnit.IsTempPattern)
                {
                    string defaultVolumeStr = patternUnit.Volume.ToString();
                    if (patternUnit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (var tacticSetting in lsNewSetting)
                        {
                            foreach (var p in tacticSetting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, ETraderVolumeRule.UserDefVolume))
                                {
                                    p.Value = defaultVolumeStr;
                                }
                            }
                        }
                    }
                    // 如果自动反手，则必须同时设置报单手数
                    if (patternUnit.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        defaultVolumeStr = patternUnit.PlaceOrderRuleValue.ToString();
                        foreach (var tacticSetting in lsNewSetting)
                        {
                            foreach (var p in tacticSetting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, patternUnit.PlaceOrderRuleType))
                                {
                                    p.Value = defaultVolumeStr;
                                }
                            }
                        }
                    }
                }
                // Price parameters are reset from the first instrument only. Units without goods
                // keep their price values.
                if (patternUnit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    // 懒加载是可以直接返回TradeGoodsModel的
                    TradeGoodsModel goodsModel = patternUnit.Goods.FirstOrDefault();
                    if (goodsModel != null)
                    {
                        highFreqService.ResetPriceParamValue(goodsModel.GoodsSetting.GoodsKey.nCodeID, lsNewSetting);
                    }
                }
                // The rebuilt settings replace the unit's formulas only after every check has
                // passed.
                highFreqService.CoverTradeFormular(patternUnit, lsNewSetting);
                lsRetUnits.Add(patternUnit);
            }

            return lsRetUnits;
        }

        private void StopTradeUnit_Executed()
        {
            // The query is deferred, so it is first enumerated inside the task.
            // ReadSelectedTradeUnit runs when the task iterates, not when the command fires.
            var opList = ReadSelectedTradeUnit(false, false).Where(c => !c.IsStatuWait);
            Task.Run(() =>
            {
                foreach (var patternUnit in opList)
                {
                    string strMessage = PatternHighFreqService.StopTradeUnit(patternUnit, false);
                    if (!string.IsNullOrEmpty(strMessage))
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                    }
                }
            });
        }

        private void StopAllTradeUnit_Executed()
        {
            // Unlike StopTradeUnit_Executed, this runs synchronously on the calling thread.
            foreach (var patternUnit in TradeUnits.Where(c => !c.IsStatuWait).Select(d => d.DataObject).ToList())
            {
                string strMessage = PatternHighFreqService.StopTradeUnit(patternUnit, false);
                if (!string.IsNullOrEmpty(strMessage))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                }
            }
        }
    }
}
