namespace BriviVik.Modules.TradeUnit.Views
{
	using ZenleTec.Modules.Entities.Rpt;
	using ZenleTec.Modules.Entities.StockUnit;
	using ZenleTec.Modules.Entities.Tactic;
	using ZenleTec.Modules.Entities.TradeUnit;
	using ZenleTec.Modules.Interfaces.TradeUnit;
	using ZenleTec.Services.Model.GoodsProperty;
	using BriviVik.Modules.Common.ViewModels;
	using ZenleTec.Services.GoodsProperty;
	using BriviVik.Common.Interface;
	using Microsoft.Practices.ServiceLocation;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using CyvaNix.Common;
	using torsafen;
	using DevExpress.Mvvm;

    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        public async Task BatchNewUnits(CreateTradeUnitViewModel _ViewModel, EBatchNewUnitPromptResult sPrompt)
        {
            // The workspace is marked changed before any work starts, so it stays marked even when
            // every item is skipped as a name clash or nothing gets created.
            WorkspaceIsChanged = true;
            // This name map is read once, before the background work starts. Overwritten entries
            // are removed from it as units are replaced, so a later item with the same file name
            // is not treated as a clash against a unit that is already gone.
            var htAllNameUnits = ReadAllDtTreeUnits(false);
            var tradeUnitProgressInfo = new TradeUnitProgressInfo()
            {
                ProcName = "正在创建策略单元",
                Current = 1,
                Total = 1,
            };
            View?.ShowBarStatus(tradeUnitProgressInfo.ProcName);
            // Everything below runs off the UI thread. Each return inside the lambda only ends
            // this task, not the method.
            await Task.Run(() =>
                {
                    // Sector mode and contract mode share the same shape. With no strategies,
                    // units are built from the selection alone. With strategies, either one
                    // combined unit is built, or one unit per strategy when EnableSplitUnit is
                    // set.
                    if (_ViewModel.EnablePlateCreate)
                    {
                        var listNewPlate = _ViewModel.GetPlates();
                        if (!_ViewModel.EnableAddFormula)
                        {
                            // An empty sector list still creates one bare unit under the prefix.
                            // Progress is reported as 1 of 1 so the status bar completes.
                            if (listNewPlate.Count < 1)
                            {
                                string unit_name = String.Empty;
                                // An empty prefix falls back to an ungrouped generated name
                                // instead of a group-based one.
                                if (String.IsNullOrEmpty(_ViewModel.StrPreFix))
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                }
                                else
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(_ViewModel.StrPreFix);
                                }

                                // CreateTradeUnit already receives the group, and GroupName is
                                // assigned again on the returned unit. Every creation path below
                                // does the same.
                                this.m_ProgramTradeService.CreateTradeUnit(_ViewModel.StrPreFix, unit_name).GroupName = _ViewModel.StrPreFix;
                                PushProgressInfo(tradeUnitProgressInfo);
                                return;
                            }

                            BatchNewUnitWithPlate(_ViewModel.StrPreFix, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag);
                        }
                        else
                        {
                            var lsNewTactics = _ViewModel.GetTactics();
                            if (!_ViewModel.EnableSplitUnit)
                            {
                                string str = _ViewModel.StrPreFix;
                                if (!_ViewModel.CustEditedPreFix)
                                {
                                    // Unless the user edited the prefix, the group name is derived
                                    // from the master codes of all chosen strategies. All of them
                                    // land in one unit under that name.
                                    str = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList());
                                }

                                if (listNewPlate.Count < 1)
                                {
                                    string unit_name = String.Empty;
                                    if (String.IsNullOrEmpty(str))
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                    }
                                    else
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(str);
                                    }

                                    var newUnit = this.m_ProgramTradeService.CreateTradeUnit(str, unit_name);
                                    newUnit.GroupName = str;
                                    this.m_ProgramTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                                    PushProgressInfo(tradeUnitProgressInfo);
                                    return;
                                }
                                else
                                {
                                    BatchNewUnitWithPlate(str, listNewPlate, htAllNameUnits , sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                                }
                            }
                            else
                            {
                                // In split mode each strategy gets its own unit or set of units. A
                                // custom prefix is applied to all of them, so they share one
                                // group. Otherwise each strategy's master code becomes its group.
                                foreach (var tactic in lsNewTactics)
                                {
                                    string str = _ViewModel.StrPreFix;
                                    if (!_ViewModel.CustEditedPreFix)
                                    {
                                        str = tactic.Master.Code;
                                    }
                                    if (listNewPlate.Count < 1)
                                    {
                                        string unit_name = String.Empty;
                                        if (String.IsNullOrEmpty(str))
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                        }
                                        else
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(str);
                                        }

                                        var newUnit = this.m_ProgramTradeService.CreateTradeUnit(str, unit_name);
                                        newUnit.GroupName = str;
                                        this.m_ProgramTradeService.AppendTradeFormular(newUnit, tactic);
                                        PushProgressInfo(tradeUnitProgressInfo);
                                    }
                                    else
                                    {
                                        // The single strategy is wrapped in a list so the sector
                                        // builder attaches only that strategy to the units it
                                        // creates.
                                        BatchNewUnitWithPlate(str, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting>{tactic});
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var lsNewGoods = _ViewModel.GetGoods();
                        if (!_ViewModel.EnableAddFormula)
                        {
                            if (lsNewGoods.Count < 1)
                            {
                                string unit_name = String.Empty;
                                if (String.IsNullOrEmpty(_ViewModel.StrPreFix))
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                }
                                else
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(_ViewModel.StrPreFix);
                                }

                                this.m_ProgramTradeService.CreateTradeUnit(_ViewModel.StrPreFix, unit_name).GroupName = _ViewModel.StrPreFix;
                                PushProgressInfo(tradeUnitProgressInfo);
                                return;
                            }

                            BatchNewUnitGoods(_ViewModel.StrPreFix, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag);
                        }
                        else
                        {
                            var lsNewTactics = _ViewModel.GetTactics();
                            if (!_ViewModel.EnableSplitUnit)
                            {
                                string str = _ViewModel.StrPreFix;
                                if (!_ViewModel.CustEditedPreFix)
                                {
                                    str = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c=>c.Master.Code).ToList());
                                }

                                if (lsNewGoods.Count < 1)
                                {
                                    string unit_name = String.Empty;
                                    if (String.IsNullOrEmpty(str))
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                    }
                                    else
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(str);
                                    }

                                    TradeUnitModel temUnit = this.m_ProgramTradeService.CreateTradeUnit(str, unit_name);
                                    temUnit.GroupName = str;
                                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                                    PushProgressInfo(tradeUnitProgressInfo);
                                    return;
                                }
                                else
                                {
                                    BatchNewUnitGoods(str, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                                }
                            }
                            else
                            {
                                foreach (var tactic in lsNewTactics)
                                {
                                    string str = _ViewModel.StrPreFix;
                                    if (!_ViewModel.CustEditedPreFix)
                                    {
                                        str = tactic.Master.Code;
                                    }
                                    if (lsNewGoods.Count < 1)
                                    {
                                        string unit_name = String.Empty;
                                        if (String.IsNullOrEmpty(str))
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                        }
                                        else
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(str);
                                        }

                                        var temUnit = this.m_ProgramTradeService.CreateTradeUnit(str, unit_name);
                                        temUnit.GroupName = str;
                                        this.m_ProgramTradeService.AppendTradeFormular(temUnit, tactic);
                                        PushProgressInfo(tradeUnitProgressInfo);
                                    }
                                    else
                                    {
                                        BatchNewUnitGoods(str, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting>{tactic});
                                    }
                                }
                            }
                        }
                    }
                }
            );
        }
        
        /// <summary>
        /// Builds units from contracts. In single mode there is one unit per contract. Otherwise
        /// every contract is merged into one unit, named after the first contract. Clashes are
        /// checked by file name against htAllNameUnits and handled by sPrompt.
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<String, TradeTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics = null)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 0,
                    Total = lsNewGoods.Count,
                };

                foreach (var goods in lsNewGoods)
                {
                    // The unit name is built as "<goods>_<term description>" under the prefix
                    // group. The FileName derived from it is the key used for clash detection.
                    UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goods.DataRangeSetting.DataRange.GoodsKey.Goods, goods.DataRangeSetting.DataRange.TermDescEx));
                    // On a clash, eNeverModify skips the item and eAlwaysUpdate removes the old
                    // unit first. Any other prompt value falls through and creates the unit
                    // anyway, leaving the existing one in place.
                    if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            // A skipped item still advances progress, so Current reaches Total.
                            tradeUnitProgressInfo.Current += 1;
                            PushProgressInfo(tradeUnitProgressInfo);
                            continue;
                        }
                        else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject as TradeUnitModel);
                            // The entry is dropped from the map right after removal, so a later
                            // item mapping to the same file name does not try to remove the same
                            // unit again.
                            htAllNameUnits.Remove(temNameModel.FileName);
                        }
                    }
                    
                    var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                   
                    var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                    temUnit.GroupName = temNameModel.GroupName;
                    // The goods insert result is only checked after the strategies are appended. A
                    // unit whose goods failed to insert is kept, with its strategies attached, and
                    // the user only gets a message.
                    var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, new List<GoodsSettingModel>(){goods}, false);
                    if (lsNewTactics != null && lsNewTactics.Count>0)
                    { 
                        this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                    }
                    
                    if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                        ClientMessage.ShowMessage("提示",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入合约:{1}失败，原因:{2}", temUnit.ShowName, goods.DataRangeSetting.DataRange.GoodsKey.Goods, nativeError.note));
                    }
                    
                    tradeUnitProgressInfo.Current += 1;
                    PushProgressInfo(tradeUnitProgressInfo);
                }
            }
            else
            {
                //合并到同一个
                var first = lsNewGoods.FirstOrDefault();
                // With an empty list no unit is created and no progress is pushed.
                if (first == null)
                {
                    return ;
                }
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 1,
                    Total = 1
                };
                UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", first.DataRangeSetting.DataRange.GoodsKey.Goods, first.DataRangeSetting.DataRange.TermDescEx));
                if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(tradeUnitProgressInfo);
                        return;
                    }
                    else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject as TradeUnitModel);
                        htAllNameUnits.Remove(temNameModel.FileName);
                    }
                }
                var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                temUnit.GroupName = temNameModel.GroupName;
                // All contracts are passed in one call, so one error message covers the whole
                // batch, even though it names only the first contract.
                var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, new List<GoodsSettingModel>(lsNewGoods), false);
                if (lsNewTactics != null && lsNewTactics.Count>0)
                {
                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                }
                if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入合约:{1}失败，原因:{2}", temUnit.ShowName, first.DataRangeSetting.DataRange.GoodsKey.Goods, nativeError.note));
                }
                
                PushProgressInfo(tradeUnitProgressInfo);
            }
        }
        
        /// <summary>
        /// This is the sector counterpart of BatchNewUnitGoods. Units are named after the sector's
        /// GoodsCode, and each unit receives every contract in that sector's GoodsSettingList.
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<String, TradeTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics = null)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 0,
                    Total = listNewPlate.Count,
                };

                foreach (var plateModel in listNewPlate)
                {
                    // Sector clashes are keyed on the sector code under the prefix. Two sectors
                    // with the same code collide just like an existing unit would.
                    UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                    if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            tradeUnitProgressInfo.Current += 1;
                            PushProgressInfo(tradeUnitProgressInfo);
                            continue;
                        }
                        else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject as TradeUnitModel);
                            htAllNameUnits.Remove(temNameModel.FileName);
                        }
                    }
                    
                    var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                    var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                    temUnit.GroupName = temNameModel.GroupName;
                    var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, plateModel.GoodsSettingList, false);
                    if (lsNewTactics != null && lsNewTactics.Count>0)
                    {
                        this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                    }
                    if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                        ClientMessage.ShowMessage("提示",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入板块合约:{1}失败，原因:{2}", temUnit.ShowName, plateModel.ReadGoodsDesc(), nativeError.note));
                    }
                    
                    tradeUnitProgressInfo.Current += 1;
                    PushProgressInfo(tradeUnitProgressInfo);
                }
            }
            else
            {
                //合并到同一个
                var first = listNewPlate.FirstOrDefault();
                if (first == null)
                {
                    return ;
                }
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 1,
                    Total = 1
                };
                UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, first.GoodsCode);
                if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(tradeUnitProgressInfo);
                        return;
                    }
                    else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject as TradeUnitModel);
                        htAllNameUnits.Remove(temNameModel.FileName);
                    }
                }
                var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                temUnit.GroupName = temNameModel.GroupName;

                // The capacity is only a sizing hint of 50 contracts per sector. For example, 3
                // sectors reserve 150 slots, and the list still grows past that if needed.
                var lsAllGoodsSetting = new List<GoodsSettingModel>(listNewPlate.Count * 50);

                foreach (var plate in listNewPlate)
                {
                    // Contracts are concatenated in sector order with no de-duplication. A
                    // contract present in two sectors is passed twice.
                    lsAllGoodsSetting.AddRange(plate.GoodsSettingList);
                }

                var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, lsAllGoodsSetting, false);
                //策略数据
                if (lsNewTactics != null && lsNewTactics.Count>0)
                {
                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                }
                if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上叠加插入板块合约:{1}失败，原因:{2}", temUnit.ShowName, first.ReadGoodsDesc(), nativeError.note));
                }
                
                PushProgressInfo(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        ///     克隆策略单元
        /// </summary>
        private void CloneTradeUnit_Executed()
        {
            // Only loaded units are cloned. Selected units that are not loaded are ignored, and if
            // none are loaded the user is told to select some.
            var selectUnits = ReadSelectedTradeUnit(false).Where(c => c.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示",
                    MessageButton.OK, MessageIcon.Information);

                return;
            }

            // The existing file names are captured once, before the dialog opens. Units added
            // elsewhere while it is open are not checked.
            var lsNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            var uc = new CloneRenameUC();
            var model = uc.ViewModel;

            // The group of the currently focused unit is offered as the default, even if it is not
            // among the selected units.
            model.FixStr = CurrentTradeUnit.DataObject.GroupName;

            //自定数据检查方法
            uc.CheckFunc = () =>
            {
                if (string.IsNullOrWhiteSpace(model.FixStr))
                {
                    MessageBoxService.ShowMessage("请输入克隆后的组名！", "提示",
                        MessageButton.OK, MessageIcon.Information);

                    return false;
                }

                if (!NormalCommon.IsValidCode(model.FixStr))
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示",
                        MessageButton.OK, MessageIcon.Information);

                    return false;
                }

                if (model.EnableChangeMainGoods)
                {
                    if (model.MainGoods == null || string.IsNullOrEmpty(model.StrMainGoods))
                    {
                        MessageBoxService.ShowMessage("选择了修改主商品，请设置修改后的主商品", "提示",
                            MessageButton.OK, MessageIcon.Information);

                        return false;
                    }
                }

                // Each run works on a fresh copy of the existing names. Adding every generated
                // name to the copy also catches two selected units that would collide with each
                // other under the new group.
                var lsTem = new List<string>(lsNames);

                foreach (var unit in selectUnits)
                {
                    var name = unit.GetFileNameWithNewGroup(model.FixStr);

                    if (lsTem.Contains(name))
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("克隆单元名称{0}重复，请修改组名后再试", name), "提示", MessageButton.OK,
                            MessageIcon.Information);

                        return false;
                    }

                    lsTem.Add(name);
                }

                return true;
            };

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var dr = moduleService.DialogUserControl(uc,
                new FormOptions("克隆策略单元", uc.Size, true));

            if (dr != DialogResult.OK)
            {
                return;
            }

            // The main contract setting is built once from defaults and shared by every clone. Its
            // range is only swapped in temporarily below.
            GoodsSettingModel mainGoodsSetting = null;
            if (model.EnableChangeMainGoods)
            {
                //根据主合约，构建一个主合约的GoodsSettingModel
                mainGoodsSetting =
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>()
                        .GetGoodsSettingModelFromDefault(model.MainGoods);
                string str_des = String.Empty;
                // The code name lookup fills the display name. The out description is not used.
                mainGoodsSetting.GoodsName =
                    GoodsPropertyService.Instance.GetCodeNameByCodeID(model.MainGoods, ref str_des);
            }

            var loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();

            foreach (var unit in selectUnits)
            {
                // The second argument is passed as false, and the copy becomes a separate unit
                // under the new group.
                var newModel = new TradeUnitModel(unit, false);

                newModel.GroupName = model.FixStr;
                //如果修改主合约的话，那么先检查
                if (model.EnableChangeMainGoods)
                {
                    var firstGoods = newModel.Goods.FirstOrDefault();
                    //第一个不存在
                    if (firstGoods == null)
                    {
                        // A clone with no goods gets the new main contract with its default range.
                        newModel.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else if (!firstGoods.GoodsSetting.GoodsKey.Equals(model.MainGoods))
                    {
                        //不相等的时候
                        var t1 = mainGoodsSetting.DataRangeSetting;
                        var t2 = firstGoods.GoodsSetting.DataRangeSetting;

                        // This changes the key on the range object held by the clone's first
                        // contract before that contract's setting is replaced.
                        t2.DataRange.GoodsKey = new GoodsKey(model.MainGoods);
                        mainGoodsSetting.DataRangeSetting = t2;
                        firstGoods.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                        mainGoodsSetting.DataRangeSetting = t1;
                    }
                }

                // Loads are only queued on the shared task here. Nothing runs until loadTask.Run
                // after the loop, so every clone is queued first.
                m_ProgramTradeService.LoadTradeUnit(newModel, loadTask, true);
                WorkspaceIsChanged = true;
            }

            loadTask.Run();
        }

        /// <summary>
        ///     删除策略单元
        /// </summary>
        private void CloseTradeUnit_Executed()
        {
            // Only loaded units are removed, and nothing happens unless at least one is selected
            // and the user confirms.
            var selectUnits =ReadSelectedTradeUnit(false).Where(c=>c.Loaded).ToList();

            if (selectUnits.Count > 0 && (MessageBoxService.ShowMessage("确定要删除选中的策略单元？", "确认删除",
                MessageButton.OKCancel, MessageIcon.Question)) == MessageResult.OK)
            {
                foreach (var unit in selectUnits)
                {
                    this.m_ProgramTradeService.RemoveTradeUnit(unit);
                }

                WorkspaceIsChanged = true;
                // The sequence is reset only after all removals, once the set of units is final.
                m_ProgramTradeService.ResetSeq();
            }
        }

        /// <summary>
        ///     导出策略单元
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            // Unlike clone and delete, export passes every selected unit, loaded or not.
            ExportUnits(ReadSelectedTradeUnit(false),"导出策略单元");
        }

        /// <summary>
        ///     导入策略单元: 读入所选文件, 可统一改组名; 与已有单元重名时经确认后覆盖.
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            viewModel.Init(path =>
            {
                var unit = BriviVik.Common.XmlSerialize.Deserialize<TradeUnitModel>(path, "TradeUnit", true);
                if (unit != null && String.IsNullOrEmpty(unit.UnitName) && !String.IsNullOrEmpty(unit.OldName))
                {
                    unit.ResetNamesWithFileNameAndOldGroup(unit.OldName);
                }
                return unit;
            }, "策略单元文件(*.xml)|*.xml");
            var htAllNameUnits = ReadAllDtTreeUnits();
            uc.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (viewModel.EnableFix && !NormalCommon.IsValidCode(viewModel.FixStr, false))
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                // Keyed by the final file names; of two files with the same new name the later one wins.
                var htNewUnits = new Dictionary<string, object>();
                foreach (var item in viewModel.DtUnits)
                {
                    var unit = (TradeUnitModel)item.Value;
                    htNewUnits[viewModel.EnableFix ? unit.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key] = unit;
                }
                var lsExitKeys = htNewUnits.Keys.Where(htAllNameUnits.ContainsKey).ToList();
                if (lsExitKeys.Count > 0 && MessageBoxService.ShowMessage($"存在重名单元:{string.Join(",", lsExitKeys)}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式",
                    "确认覆盖", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                {
                    return false;
                }
                viewModel.DtUnits = htNewUnits;
                return true;
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("批量导入命名", uc.Size, true)) != DialogResult.OK)
            {
                return;
            }
            var loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            foreach (var item in viewModel.DtUnits)
            {
                var unit = (TradeUnitModel)item.Value;
                if (viewModel.EnableFix)
                {
                    unit.GroupName = viewModel.FixStr;
                }
                else
                {
                    unit.ResetNamesWithFileNameAndOldGroup(item.Key);
                }
                if (htAllNameUnits.TryGetValue(item.Key, out TradeTreeUnitModel oldUnit))
                {
                    m_ProgramTradeService.RemoveTradeUnit(oldUnit.DataObject as TradeUnitModel);
                }
                m_ProgramTradeService.LoadTradeUnit(unit, loadTask);
                WorkspaceIsChanged = true;
            }
            loadTask.Run();
        }
    }
}
