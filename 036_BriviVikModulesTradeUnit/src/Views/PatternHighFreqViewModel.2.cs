using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;

using CyvaNix.Common;
using CyvaNix.Log;

using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;

using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;

using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// ViewModel
    /// </summary>
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region BatchNewUnit

        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<string, PatternTreeUnitModel> htAllNameUnits,
            EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            // Per-contract mode creates one unit for each goods setting named from its goods and
            // term; otherwise one unit is created named from the first setting and holding all of
            // them.
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 0, Total = lsNewGoods.Count };
                foreach (var goodsSetting in lsNewGoods)
                {
                    // Example: goods "X" with term description "T" gives the name part "X_T",
                    // combined with the prefix.
                    var uniNameBaseModel = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodsSetting.DataRangeSetting.DataRange.TermDescEx));
                    // A name clash is handled by the prompt result: skip leaves the existing unit
                    // and only advances progress; overwrite removes it from the service and from
                    // the map so later iterations do not see it. Any other result creates a unit
                    // anyway under a name from NewTradeUnitNameWithGroup.
                    if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            procInfo.Current++;
                            PushProgressInfo(procInfo);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                            // Removing the key keeps the map in step with the service, so a later
                            // item with the same name is not treated as a clash with a unit that
                            // is already gone.
                            htAllNameUnits.Remove(uniNameBaseModel.FileName);
                        }
                    }

                    string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                    PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                    tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                    var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, new List<GoodsSettingModel>(){goodsSetting});
                    // Tactics are appended even when adding goods failed; the failure is only
                    // reported as a warning and the unit is kept.
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                    }
                    if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("在代理单元:{0}上插入合约:{1}失败，原因:{2}", tradeUnitModel.ShowName,
                                                                                                                 goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, nativeErr.note));
                    }

                    procInfo.Current++;
                    PushProgressInfo(procInfo);
                }
            }
            else
            {
                // An empty goods list creates nothing and pushes no progress.
                var goodsSetting = lsNewGoods.FirstOrDefault();
                if (goodsSetting == null)
                {
                    return;
                }
                // Single-unit mode reports progress as one finished step.
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 1, Total = 1 };
                var uniNameBaseModel = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodsSetting.DataRangeSetting.DataRange.TermDescEx));
                if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(procInfo);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                        htAllNameUnits.Remove(uniNameBaseModel.FileName);
                    }
                }

                string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                // A copy of the whole list goes to the one unit, so the caller's list is not
                // handed over.
                var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, new List<GoodsSettingModel>(lsNewGoods));
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                }
                if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, 
                        string.Format("在代理单元:{0}上插入合约:{1}失败，原因:{2}", tradeUnitModel.ShowName, goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, nativeErr.note));
                }
                PushProgressInfo(procInfo);
            }
        }

        /// <summary>
        /// Same flow as BatchNewUnitGoods, but units are named by the plate's goods code and get
        /// all goods of that plate.
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<string, PatternTreeUnitModel> htAllNameUnits,
            EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 0, Total = listNewPlate.Count };
                foreach (var plateModel in listNewPlate)
                {
                    var uniNameBaseModel = new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                    if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            procInfo.Current++;
                            PushProgressInfo(procInfo);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                            htAllNameUnits.Remove(uniNameBaseModel.FileName);
                        }
                    }

                    string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                    PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                    tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                    var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, plateModel.GoodsSettingList);
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                    }
                    if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("在代理单元:{0}上插入板块合约:{1}失败，原因:{2}", tradeUnitModel.ShowName,
                                                                                                                 plateModel.ReadGoodsDesc(), nativeErr.note));
                    }

                    procInfo.Current++;
                    PushProgressInfo(procInfo);
                }
            }
            else
            {
                // An empty plate list creates nothing and pushes no progress.
                var plateModel = listNewPlate.FirstOrDefault();
                if (plateModel == null)
                {
                    return;
                }
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 1, Total = 1 };
                // The combined unit is named after the first plate only, although it gets the
                // goods of every plate.
                var uniNameBaseModel = new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(procInfo);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                        htAllNameUnits.Remove(uniNameBaseModel.FileName);
                    }
                }

                string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                // The capacity of 50 per plate is only a starting size; the list grows if plates
                // hold more.
                List<GoodsSettingModel> lsNewGoods = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                foreach (var item in listNewPlate)
                {
                    lsNewGoods.AddRange(item.GoodsSettingList);
                }
                var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, lsNewGoods);
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                }
                if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                        string.Format("在代理单元:{0}上叠加插入板块合约:{1}失败，原因:{2}", tradeUnitModel.ShowName, plateModel.ReadGoodsDesc(), nativeErr.note));
                }
                PushProgressInfo(procInfo);
            }
        }

        #endregion

        private void CloneTradeUnit_Executed()
        {
            // Only loaded units are cloned; selected units that are not loaded are dropped
            // silently, and an empty result stops with a prompt.
            var selectUnits = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var allNames = PatternHighFreqService.GetAllTradeUnitFileNames();

            var view = new CloneRenameUC();
            var viewModel = view.ViewModel;
            viewModel.FixStr = CurrentTradeUnit.DataObject.GroupName;

            //检查
            view.CheckFunc = () =>
            {
                if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请输入克隆后的组名！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (!NormalCommon.IsValidCode(viewModel.FixStr, false))
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (viewModel.EnableChangeMainGoods)
                {
                    if (viewModel.MainGoods == null || string.IsNullOrEmpty(viewModel.StrMainGoods))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "选择了修改主商品，请设置修改后的主商品", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                // Names accepted earlier in this loop are added to the working copy, so two
                // selected units that map to the same file name under the new group are rejected
                // as well as clashes with existing units. The copy keeps allNames unchanged when
                // the check runs again after the user edits the group.
                var cloneGroupAllNames = new List<string>(allNames);
                foreach (var item in selectUnits)
                {
                    string fileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                    if (cloneGroupAllNames.Contains(fileName))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("克隆单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    cloneGroupAllNames.Add(fileName);
                }
                return true;
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, new FormOptions("克隆代理单元", view.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            GoodsSettingModel mainGoodsSetting = null;
            if (viewModel.EnableChangeMainGoods)
            {
                mainGoodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(viewModel.MainGoods, false);
                string groupdesc = string.Empty;
                mainGoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(viewModel.MainGoods, ref groupdesc);
            }

            ITradeUnitLoadTask task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            foreach (var item in selectUnits)
            {
                // The clone is built from the selected unit's model and given the new group before
                // loading, so the source unit is left as it was.
                PatternUnitModel sourceUnitModel = new PatternUnitModel(item, false);
                sourceUnitModel.GroupName = viewModel.FixStr;
                if (viewModel.EnableChangeMainGoods)
                {
                    // The first entry in Goods is treated as the main goods; a unit with no goods
                    // gets the new main goods appended instead of replaced.
                    var mainTradeGoodsModel = sourceUnitModel.Goods.FirstOrDefault();
                    if (mainTradeGoodsModel == null)
                    {
                        sourceUnitModel.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else if (!mainTradeGoodsModel.GoodsSetting.GoodsKey.Equals(viewModel.MainGoods))
                    {
                        // mainGoodsSetting is shared by every selected unit, so its
                        // DataRangeSetting is swapped in only long enough to build the copy and
                        // restored two lines below; leaving the swap in place would carry one
                        // unit's data range into the next unit.
                        var oldGoodKey = mainGoodsSetting.DataRangeSetting;
                        // The source unit's own data range is reused so the clone keeps its period
                        // and term; only the goods key is replaced with the newly chosen main
                        // goods.
                        var newDataRangeSetting = mainTradeGoodsModel.GoodsSetting.DataRangeSetting;
                        newDataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(viewModel.MainGoods);
                        mainGoodsSetting.DataRangeSetting = newDataRangeSetting;
                        // A new GoodsSettingModel is built from the temporarily patched shared
                        // setting, so the clone's main goods does not share the setting object
                        // with later iterations.
                        mainTradeGoodsModel.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                        mainGoodsSetting.DataRangeSetting = oldGoodKey;
                    }
                }
                PatternHighFreqService.LoadTradeUnit(sourceUnitModel, task, true);
                WorkspaceIsChanged = true;
            }
            // All clones are queued on one load task and run together after the loop.
            task.Run();
        }

        private object GetImportPathObject(string path)
        {
            PatternUnitModel patternUnitModel = XmlSerialize.Deserialize<PatternUnitModel>(path, "PatternUnit", true);
            // Files saved with only OldName have their names rebuilt from it; a null result from
            // deserialization is returned as is.
            if (patternUnitModel != null
                && string.IsNullOrEmpty(patternUnitModel.UnitName)
                && !string.IsNullOrEmpty(patternUnitModel.OldName))
            {
                patternUnitModel.ResetNamesWithFileNameAndOldGroup(patternUnitModel.OldName);
            }
            return patternUnitModel;
        }

        private void ImportTradeUnit_Executed()
        {
            var view = new ImportRenameUC();
            var viewModel = view.ViewModel;

            viewModel.Init(GetImportPathObject, "代理单元文件(*.xml)|*.xml");

            var htAllNameUnits = ReadAllDtTreeUnits(false, false);

            //检查
            view.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择要导入的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (viewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(viewModel.FixStr))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.FixStr, false))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                var sameNames = new List<string>();
                Dictionary<string, object> noSameNameUnits = new Dictionary<string, object>(viewModel.DtUnits.Count);
                foreach (var item in viewModel.DtUnits)
                {
                    var value = item.Value as PatternUnitModel;
                    var key = viewModel.EnableFix ? value.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key;
                    // When two imported units map to the same key, the later one wins and the key
                    // is listed as a duplicate; only the first occurrence is checked against
                    // existing units, so each existing clash is listed once.
                    if (noSameNameUnits.ContainsKey(key))
                    {
                        noSameNameUnits[key] = value;
                        sameNames.Add(key);
                    }
                    else
                    {
                        noSameNameUnits.Add(key, value);
                        if (htAllNameUnits.ContainsKey(key))
                        {
                            sameNames.Add(key);
                        }
                    }
                }
                if (sameNames.Count > 0)
                {
                    if (DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("存在重名单元:{0}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式", string.Join(",", sameNames))
                        , "确认覆盖", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                    {
                        return false;
                    }
                }
                // DtUnits is replaced with the de-duplicated map only after the user agrees to
                // overwrite, so a cancel leaves the original selection in place for another naming
                // choice.
                viewModel.DtUnits = noSameNameUnits;
                return true;
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, new FormOptions("批量导入命名", view.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            var task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            foreach (var item in viewModel.DtUnits)
            {
                var value = item.Value as PatternUnitModel;

                if (viewModel.EnableFix)
                {
                    value.GroupName = viewModel.FixStr;
                }
                else
                {
                    // Without a fixed group, the dictionary key is the final file name and the
                    // unit's names are reset from it.
                    value.ResetNamesWithFileNameAndOldGroup(item.Key);
                }
                string strName = item.Key;
                // Existing units with the same name are removed before loading, which is the
                // overwrite the user confirmed in the check.
                var oldUnitModel = htAllNameUnits.ContainsKey(strName) ? htAllNameUnits[strName] : null;
                if (oldUnitModel != null)
                {
                    PatternHighFreqService.RemoveTradeUnit(oldUnitModel.DataObject);
                    htAllNameUnits.Remove(strName);
                }
                PatternHighFreqService.LoadTradeUnit(value, task, true);
                WorkspaceIsChanged = true;
            }
            task.Run();
        }

        public void LoadTradeUnits(List<PatternUnitModel> lsUnits)
        {
            Logger.Info(string.Format("LoadTradeUnits:{0} Start.", lsUnits.Count));
            ITradeUnitLoadTask task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            List<string> lsExist = new List<string>();
            TradeUnitProgressInfo process = new TradeUnitProgressInfo() { ProcName = "正在加载代理单元", Current = 0, Total = lsUnits.Count };
            foreach (var item in lsUnits)
            {
                // Units with only OldName have their names rebuilt first, so the FileName check
                // below sees the rebuilt name.
                if (string.IsNullOrEmpty(item.UnitName)
                    && !string.IsNullOrEmpty(item.OldName))
                {
                    item.ResetNamesWithFileNameAndOldGroup(item.OldName);
                }
                // Units that still have no file name are counted as done but not loaded.
                if (string.IsNullOrEmpty(item.FileName))
                {
                    process.Current++;
                    PushProgressInfo(process);
                }
                else
                {
                    // Units whose file name is already open are skipped and reported together
                    // after loading, not overwritten.
                    if (PatternHighFreqService.CheckSameFileName(item.FileName))
                    {
                        lsExist.Add(item.FileName);
                        process.Current++;
                        PushProgressInfo(process);
                    }
                    else
                    {
                        PatternHighFreqService.LoadTradeUnit(item, task, true);
                        process.Current++;
                        PushProgressInfo(process);
                    }
                }
            }
            // With an empty list the loop pushes nothing, so one progress update is sent here,
            // presumably so listeners still receive a final state with Current equal to Total.
            if (lsUnits.Count == 0)
            {
                PushProgressInfo(process);
            }
            task.Run();
            if (lsExist.Count > 0)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("以下代理单元已打开，被跳过：{0}", string.Join(",", lsExist)), "提示", MessageButton.OK, MessageIcon.Asterisk);
            }
            SendCodeId();
            Logger.Info(string.Format("LoadTradeUnits:{0} End.", lsUnits.Count));
        }

        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
            return;
        }

        private void ExportTradeUnit_Executed()
        {
            ExportUnits(ReadSelectedTradeUnit(false, false), "导出代理单元");
        }

        private void ExportAllTradeUnit_Executed()
        {
            ExportUnits(TradeUnits.Select(c => c.DataObject).ToList(), "导出所有代理单元");
        }
    }
}
