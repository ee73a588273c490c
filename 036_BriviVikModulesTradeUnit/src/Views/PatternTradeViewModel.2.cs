using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using System.Xml.Serialization;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;
using Task = System.Threading.Tasks.Task;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Trade;


namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 组/单元 "修改/设置" 处理
        /// <summary>
        /// 批量新建
        /// </summary>
        private void BatchNewTradeUnit_Executed()
        {
            var lsAllFileNames = PatternTradeService.GetAllTradeUnitFileNames();
            var sPrompt = EBatchNewUnitPromptResult.AutoRename;

            var uc = new CreateTradeUnitUC();
            var _ViewModel = uc.ViewModel;
            _ViewModel.Reset(true, false);

            _ViewModel.OkAction = new Action<System.ComponentModel.CancelEventArgs>(x =>
            {
                // The group name is only checked when formulas are not being added; with formulas
                // enabled an invalid prefix passes this check.
                if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix))
                {
                    if (!_ViewModel.StrPreFix.IsValidCode())
                    {
                        MessageBoxService.ShowMessage("模式单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                // Cancel is set here without returning, so the same-name prompt below may still be
                // shown before the dialog stays open.
                if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }

                // The answer is reset on every OK so a Cancel from an earlier attempt does not
                // carry over to this one.
                sPrompt = EBatchNewUnitPromptResult.AutoRename;
                if (_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    // The user is only asked how to handle clashes when at least one new name
                    // already exists; otherwise the answer stays None.
                    sPrompt = uc.GetPromptResult();
                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                        return;
                    }
                }
            });

            var formOption = new FormOptions("模式运行--新建模式单元")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(
                                                 uc, formOption) != DialogResult.OK)
            {
                return;
            }
            WorkspaceIsChanged = true;
            ReadAllDtTreeUnits(false);
            var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
        }       

        /// <summary>
        /// 合约批量新建单元
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<string,
                                       PatternTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt,
                                       EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            //同时新建模式单元
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 0, Total = lsNewGoods.Count };
                foreach (var newItem in lsNewGoods)
                {
                    var nameModel = new UnitNameBaseModel(strPreFix, $"{newItem.DataRangeSetting.DataRange.GoodsKey.Goods}_{newItem.DataRangeSetting.DataRange.TermDescEx}");
                    // On a name clash, Continue skips this goods but still advances progress so
                    // the count reaches Total; Replace removes the open unit and its map entry
                    // before a new one is created; any other answer creates the unit alongside it
                    // under a name from NewTradeUnitNameWithGroup.
                    if (htAllNameUnits.ContainsKey(nameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            sProgress.Current++;
                            PushProgressInfo(sProgress);
                            continue;
                        }
                        if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            // The map entry is removed together with the unit so a later item with
                            // the same file name is not treated as a clash against a unit that no
                            // longer exists.
                            PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                            htAllNameUnits.Remove(nameModel.FileName);
                        }
                    }
                    var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                    var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);
                    newUnit.GroupName = nameModel.GroupName;
                    var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, new List<GoodsSettingModel>() { newItem });
                    // Formulas are attached even when adding goods failed; the failure is only
                    // reported as a warning and the unit is kept.
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                    }
                    if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                                  $"在模式单元:{newUnit.ShowName}上插入合约:{newItem.DataRangeSetting.DataRange.GoodsKey.Goods}失败，原因:{sAppendError.note}");
                    }

                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                }
            }
            else//叠加到单元
            {
                // Overlay mode needs the first goods for the unit name; with an empty list nothing
                // is created and no progress is pushed.
                var firstGoods = lsNewGoods.FirstOrDefault();
                if (firstGoods == null)
                    return; //如果合约列表已为空，那可以直接返回

                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
                var nameModel = new UnitNameBaseModel(strPreFix, $"{firstGoods.DataRangeSetting.DataRange.GoodsKey.Goods}_{firstGoods.DataRangeSetting.DataRange.TermDescEx}");
                if (htAllNameUnits.ContainsKey(nameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(sProgress);
                        return;
                    }
                    if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                        htAllNameUnits.Remove(nameModel.FileName);
                    }
                }

                var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);

                newUnit.GroupName = nameModel.GroupName;
                // In overlay mode all goods go into a single unit named after the first goods; the
                // list is copied so the service cannot change the caller's list.
                var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, new List<GoodsSettingModel>(lsNewGoods));
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                }
                if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                              $"在模式单元:{newUnit.ShowName}上插入合约:{firstGoods.DataRangeSetting.DataRange.GoodsKey.Goods}失败，原因:{sAppendError.note}");
                }

                PushProgressInfo(sProgress);
            }
        }

        /// <summary>
        /// 板块批量新建单元
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<string, PatternTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            //同时新建模式单元
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 0, Total = listNewPlate.Count };
                foreach (var newItem in listNewPlate)
                {
                    var nameModel = new UnitNameBaseModel(strPreFix, newItem.GoodsCode);
                    // Same clash handling as for single goods: Continue skips but counts, Replace
                    // removes the open unit and its map entry first.
                    if (htAllNameUnits.ContainsKey(nameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            sProgress.Current++;
                            PushProgressInfo(sProgress);
                            continue;
                        }
                        if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                            htAllNameUnits.Remove(nameModel.FileName);
                        }
                    }
                    var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                    var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);
                    newUnit.GroupName = nameModel.GroupName;

                    var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, newItem.GoodsSettingList);
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                    }
                    if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                                  $"在模式单元:{newUnit.ShowName}上插入板块合约:{newItem.ReadGoodsDesc()}失败，原因:{sAppendError.note}");
                    }

                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                }
            }
            else//叠加到单元
            {
                // Overlay mode needs the first plate for the unit name; with an empty list nothing
                // is created and no progress is pushed.
                var firstModel = listNewPlate.FirstOrDefault();
                if (firstModel == null)
                    return; //如果合约列表已为空，那可以直接返回
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
                var nameModel = new UnitNameBaseModel(strPreFix, firstModel.GoodsCode);
                if (htAllNameUnits.ContainsKey(nameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(sProgress);
                        return;
                    }

                    if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                        htAllNameUnits.Remove(nameModel.FileName);
                    }
                }
                var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);

                newUnit.GroupName = nameModel.GroupName;
                // Capacity is only a size hint for the merged list; a plate with more or fewer
                // goods still works.
                var sGoodsSettingList = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                // In overlay mode every plate's goods go into the one unit named after the first
                // plate, so the name reflects only the first plate.
                foreach (var pModel in listNewPlate)
                {
                    sGoodsSettingList.AddRange(pModel.GoodsSettingList);
                }
                var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, sGoodsSettingList);
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                }
                if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                              $"在模式单元:{newUnit.ShowName}上叠加插入板块合约:{firstModel.ReadGoodsDesc()}失败，原因:{sAppendError.note}");
                }
                PushProgressInfo(sProgress);
            }
        }

        /// <summary>
        /// 批量克隆模式单元
        /// </summary>
        private void CloneTradeUnit_Executed()
        {
            //获取所有 树节点 单元
            var selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var allNames = PatternTradeService.GetAllTradeUnitFileNames();
            var uc = new CloneRenameUC();
            var viewModel = uc.ViewModel;

            // CurrentTradeUnit must be set here; its group name is the default prefix shown in the
            // dialog.
            viewModel.FixStr = CurrentTradeUnit.DataObject.GroupName;
            uc.CheckFunc = () =>
            {
                if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                {
                    MessageBoxService.ShowMessage("请输入克隆后的组名！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (!viewModel.FixStr.IsValidCode())
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;                    
                }

                if (viewModel.EnableChangeMainGoods)
                {
                    if (viewModel.MainGoods == null || string.IsNullOrEmpty(viewModel.StrMainGoods))
                    {
                        MessageBoxService.ShowMessage("选择了修改主商品，请设置修改后的主商品", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }
                // Each clone name is added to a working copy of all names, so two selected units
                // that would get the same name under the new group are also rejected, not just
                // clashes with existing units.
                var lsTempAllNames = new List<string>(allNames);
                foreach (var newUnit in selectUnits)
                {
                    var newName = newUnit.GetFileNameWithNewGroup(viewModel.FixStr);
                    if (lsTempAllNames.Contains(newName))
                    {
                        MessageBoxService.ShowMessage($"克隆单元名称{newName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    lsTempAllNames.Add(newName);
                }

                return true;
            };

            var formOption = new FormOptions("克隆模式单元", uc.Size, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().
                DialogUserControl(uc, formOption) != DialogResult.OK)
            {
                return;
            }

            GoodsSettingModel mainGoodsSetting = null;
            if (viewModel.EnableChangeMainGoods)
            {
                // The main goods setting is built once from the default and shared by all clones;
                // the goods name is filled in separately from the code lookup.
                mainGoodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(viewModel.MainGoods, false);
                string sTermStr = string.Empty;
                mainGoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(viewModel.MainGoods, ref sTermStr);
            }

            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            //重新读取数据并保存
            foreach (var unit in selectUnits)
            {
                var newUnit = new PatternUnitModel(unit, false);
                newUnit.GroupName = viewModel.FixStr;
                if (viewModel.EnableChangeMainGoods)
                {
                    // A unit with no goods gets the new main goods added; otherwise only the first
                    // goods is treated as main and replaced.
                    var oldGoods = newUnit.Goods.FirstOrDefault();
                    if (oldGoods == null)
                    {
                        newUnit.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else
                    {
                        // If the first goods already has the requested key, it is left as is, with
                        // its own settings.
                        if (!oldGoods.GoodsSetting.GoodsKey.Equals(viewModel.MainGoods))
                        {
                            // mainGoodsSetting is one object shared by every selected unit, so its
                            // DataRangeSetting is swapped in only for this copy and put back
                            // below; without the restore, the next unit would start from this
                            // unit's range.
                            var tempDataRangeSetting = mainGoodsSetting.DataRangeSetting;
                            // The old goods' range is reused so the clone keeps its period and
                            // range settings and only the goods key changes to the new main goods.
                            var newDataRangeSetting = oldGoods.GoodsSetting.DataRangeSetting;
                            newDataRangeSetting.DataRange.GoodsKey = new GoodsKey(viewModel.MainGoods);
                            mainGoodsSetting.DataRangeSetting = newDataRangeSetting;
                            // A new GoodsSettingModel is built from the shared setting so each
                            // cloned unit gets its own goods setting object rather than a
                            // reference to the shared one.
                            oldGoods.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                            //把原数值还回去，这个变量是共享的
                            mainGoodsSetting.DataRangeSetting = tempDataRangeSetting;
                        }
                    }
                }

                // Units are only queued on the load task here; the actual loading starts with Run
                // after the loop.
                PatternTradeService.LoadTradeUnit(newUnit, taskObj, true);
                WorkspaceIsChanged = true;
            }
            //加载"未加载"的模式单元
            taskObj.Run();
        }

        /// <summary>
        /// 获取导入的模式单元对象
        /// </summary>
        /// <param name="path">文件路径</param>
        private object GetImportPathObject(string path)
        { 
            var pUnit = XmlSerialize.Deserialize<PatternUnitModel>(path, "PatternUnit", true);
            // Files without a unit name but with an old name get their names rebuilt from the old
            // name, so they have a usable file name before the clash checks.
            if (pUnit != null && string.IsNullOrEmpty(pUnit.UnitName) && !string.IsNullOrEmpty(pUnit.OldName))
            {
                pUnit.ResetNamesWithFileNameAndOldGroup(pUnit.OldName);
            }
            return pUnit;
        }

        /// <summary>
        /// 导入模式单元
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            viewModel.Init(GetImportPathObject, "模式单元文件(*.xml)|*.xml");
            var htAllNameUnits = ReadAllDtTreeUnits();
            uc.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }

                if (viewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!viewModel.FixStr.IsValidCode())
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;                        
                    }
                }

                List<string> lsExitKeys = new List<string>();
                Dictionary<string, object> htTemp = new Dictionary<string, object>();
                foreach (var item in viewModel.DtUnits)
                {
                    var tempPUnit = item.Value as PatternUnitModel;
                    //获取重命名后的文件名
                    string sTempNewKey = viewModel.EnableFix ? tempPUnit.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key;
                    if (htTemp.ContainsKey(sTempNewKey))
                    {
                        // Two imported files that map to the same name under the new group collide
                        // with each other; the later one wins and the name is listed as a clash,
                        // even if no existing unit has it.
                        htTemp[sTempNewKey] = tempPUnit;
                        lsExitKeys.Add(sTempNewKey);

                    }
                    else
                    {
                        htTemp.Add(sTempNewKey, tempPUnit);
                        // Only names seen for the first time are checked against open units; a
                        // repeated name is already in the clash list from the branch above.
                        if (htAllNameUnits.ContainsKey(sTempNewKey))
                        {
                            lsExitKeys.Add(sTempNewKey);
                        }
                    }
                }
                if (lsExitKeys.Count > 0)
                {
                    if (MessageBoxService.ShowMessage(
                        $"存在重名单元:{string.Join(",", lsExitKeys)}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式",
                        "确认覆盖", MessageButton.OKCancel,
                        MessageIcon.Question) != MessageResult.OK)
                    {
                        return false;
                    }
                }

                // The dictionary is replaced with one keyed by the final file names, so the load
                // loop below uses the renamed keys and holds at most one unit per name.
                viewModel.DtUnits = htTemp;
                return true;
            };
            var formOption = new FormOptions("批量导入命名", uc.Size, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().
                DialogUserControl(uc, formOption) != DialogResult.OK)
            {
                return;
            }
            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            //重新读取数据并保存
            foreach (var item in viewModel.DtUnits)
            {
                var tempPUnit = item.Value as PatternUnitModel;
                if (viewModel.EnableFix)
                {
                    tempPUnit.GroupName = viewModel.FixStr;
                }
                else
                {
                    // Without a group prefix, the key is the original entry key, and the unit's
                    // names are rebuilt from it so file name and group stay consistent.
                    tempPUnit.ResetNamesWithFileNameAndOldGroup(item.Key);
                }

                var tempNewFileName = item.Key;
                // The user agreed to overwrite in the dialog, so an open unit with the same file
                // name is removed before loading the imported one.
                PatternTreeUnitModel tempModel = htAllNameUnits.ContainsKey(tempNewFileName) ? htAllNameUnits[tempNewFileName] : null;
                if (tempModel != null)
                {
                    //存在同名单元
                    PatternTradeService.RemoveTradeUnit(tempModel.DataObject);
                    htAllNameUnits.Remove(tempNewFileName);
                    
                }
                PatternTradeService.LoadTradeUnit(tempPUnit, taskObj);

                WorkspaceIsChanged = true;
            }
            //加载"未加载"的模式单元
            taskObj.Run();
        }
        #endregion

        #region 加载
        /// <summary>
        /// 批量加载模式单元
        /// </summary>
        /// <param name="lsUnits"></param>
        public void LoadTradeUnits(List<PatternUnitModel> lsUnits)
        {
            CyvaNix.Log.Logger.Info($"LoadTradeUnits:{lsUnits.Count} Start.");
            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            var lsExitNames = new List<string>();
            var sProgress = new TradeUnitProgressInfo { ProcName = "正在加载模式单元", Current = 0, Total = lsUnits.Count };
            foreach (var pUnit in lsUnits)
            {
                // Units saved with only an old name get their names rebuilt first, so the
                // file-name check below sees the derived name.
                if (string.IsNullOrEmpty(pUnit.UnitName) && !string.IsNullOrEmpty(pUnit.OldName))
                {
                    pUnit.ResetNamesWithFileNameAndOldGroup(pUnit.OldName);
                }
                // A unit that still has no file name cannot be loaded and is skipped, but progress
                // still advances so Current reaches Total.
                if (string.IsNullOrEmpty(pUnit.FileName))
                {
                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                    continue;
                }
                // A unit whose file is already open is skipped and listed, so the user sees the
                // names in one message after loading.
                if (PatternTradeService.CheckSameFileName(pUnit.FileName))
                {
                    lsExitNames.Add(pUnit.FileName);
                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                    continue;
                }
                PatternTradeService.LoadTradeUnit(pUnit, taskObj);
                sProgress.Current++;
                PushProgressInfo(sProgress);
            }
            // With an empty list the loop pushes nothing, so one push with Current and Total both
            // 0 is sent here to report the end.
            if (lsUnits.Count == 0)
                PushProgressInfo(sProgress);
            // Run is called after all units are queued so they load as one batch; the
            // skipped-names message waits until they are queued.
            taskObj.Run();

            if (lsExitNames.Count > 0)
            {
                MessageBoxService.ShowMessage($"以下模式单元已打开，被跳过：{string.Join(",", lsExitNames)}", "提示", MessageButton.OK, MessageIcon.Information);
            }
            SendCodeId();
            CyvaNix.Log.Logger.Info($"LoadTradeUnits:{lsUnits.Count} End.");
        }

        #endregion

        #region 模式单元加载时间优化

        /// <summary>
        /// 加载模式单元时间
        /// </summary>
        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
        }

        #endregion

        #region 转移、导入、导出

        /// <summary>
        /// 导出模式单元
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            ExportUnits(ReadSelectedTradeUnit(), "导出模式单元");
        }
        #endregion
    }
}
