using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

using torsafen;

using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Common;

using ZenleTec.Modules.Services;



using BriviVik.Modules.Common.ViewModels;


using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Chart;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region 业务
        /// <summary>
        /// Dispatches batch creation along three choices: plates or goods, with or without
        /// formulas, and whether formulas are split. With split formulas each formula gets its own
        /// set of units, named after its code, so n formulas over m items can produce n times m
        /// units.
        /// </summary>
        private void InternalCreate(CreateTradeUnitViewModel _ViewModel, Dictionary<string, ResearchTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt)
        {
            //创建交易单元
            if (_ViewModel.EnablePlateCreate)
            {
                //创建板块

                List<PlateModel> listNewPlate = _ViewModel.GetPlates();

                if(_ViewModel.EnableAddFormula == false)
                {
                    //不添加公式
                    if (listNewPlate.Count < 1)
                    {
                        //无品种
                        CreateUnitNoGoods(_ViewModel.StrPreFix, htAllNameUnits, sPrompt, null);
                    }
                    else
                    {
                        //批量产生品种单元

                        BatchNewUnitWithPlate(_ViewModel.StrPreFix, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, null);
                    }
                }
                else
                {
                    //添加公式
                    List<CTacticSetting> lsNewTactics = _ViewModel.GetTactics();

                    if(_ViewModel.EnableSplitUnit == false)
                    {
                        //不单独添加公式
                        string strTactics = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList(), true);
                        if (listNewPlate.Count < 1)
                        {
                            //无品种
                            CreateUnitNoGoods(strTactics, htAllNameUnits, sPrompt, lsNewTactics);
                        }
                        else
                        {
                            //批量产生品种单元
                            BatchNewUnitWithPlate(strTactics, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                        }
                    }
                    else
                    {
                        //单独公式
                        if (listNewPlate.Count < 1)
                        {
                            //无品种
                            foreach (var item in lsNewTactics)
                            {
                                // With no goods, one unit without goods is created for each
                                // formula, and each holds only that formula.
                                CreateUnitNoGoods(item.Master.Code, htAllNameUnits, sPrompt, new List<CTacticSetting> { item });
                            }
                        }
                        else
                        {
                            foreach (var item in lsNewTactics)
                            {
                                //批量产生品种单元
                                BatchNewUnitWithPlate(item.Master.Code, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting> { item });
                            }
                        }
                    }
                }
            }
            else
            {
                //创建品种

                List<GoodsSettingModel> listNewGoods = _ViewModel.GetGoods();

                if (_ViewModel.EnableAddFormula == false)
                {
                    //不添加公式
                    if (listNewGoods.Count < 1)
                    {
                        //无品种
                        CreateUnitNoGoods(_ViewModel.StrPreFix, htAllNameUnits, sPrompt, null);
                    }
                    else
                    {
                        //批量产生品种单元

                        BatchNewUnitGoods(_ViewModel.StrPreFix, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, null);
                    }
                }
                else
                {
                    //添加公式
                    List<CTacticSetting> lsNewTactics = _ViewModel.GetTactics();
                    if (_ViewModel.EnableSplitUnit == false)
                    {
                        //不单独添加公式
                        string strTactics = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList(), true);
                        if (listNewGoods.Count < 1)
                        {
                            //无品种
                            CreateUnitNoGoods(strTactics, htAllNameUnits, sPrompt, lsNewTactics);
                        }
                        else
                        {
                            //批量产生品种单元
                            BatchNewUnitGoods(strTactics, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                        }
                    }
                    else
                    {
                        //单独公式
                        if (listNewGoods.Count < 1)
                        {
                            //无品种
                            foreach (var item in lsNewTactics)
                            {
                                CreateUnitNoGoods(item.Master.Code, htAllNameUnits, sPrompt, new List<CTacticSetting> { item });
                            }
                        }
                        else
                        {
                            foreach (var item in lsNewTactics)
                            {
                                //批量产生品种单元
                                BatchNewUnitGoods(item.Master.Code, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting> { item });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one research unit with no goods under the given prefix. Because there is no
        /// per-item loop, skip and overwrite both lead to a new unit being created.
        /// </summary>
        private void CreateUnitNoGoods(string strPreFix, Dictionary<string, ResearchTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, List<CTacticSetting> lsNewTactics)
        {
            UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, "研究单元");

            // When a name collides and the prompt is not cover, the old unit stays in place;
            // NewUnitNameWithGroup below is then relied on to give the new unit a distinct name.
            if (htAllNameUnits.ContainsKey(unitinfo.FileName))
            {
                // Covering has to update three things together: the service data, the
                // ResearchUnits tree, and the lookup dictionary. If the dictionary entry were left
                // behind, a later unit in the same batch with this name would try to remove the
                // unit a second time.
                if (sPrompt == EBatchNewUnitPromptResult.Recover)
                {
                    //删除单元
                    ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                    ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                    htAllNameUnits.Remove(unitinfo.FileName);
                }
            }

            // The name is asked for after any removal, so a covered name can be given back out
            // again.
            string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

            //不带品种创建
            ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, null);

            //应用公式
            if (lsNewTactics != null && lsNewTactics.Count > 0)
            {   
                ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
            }


            //在ResearchUnits末尾添加
            ResearchUnits.Add(new ResearchTreeUnitModel(unitResear));
        }

        private void BatchNewUnitGoods(string strPreFix
            , List<GoodsSettingModel> lsNewGoods
            , Dictionary<string, ResearchTreeUnitModel> htAllNameUnits
            , EBatchNewUnitPromptResult sPrompt
            , EBatchNewUnitFlag newUnitFlag
            , List<CTacticSetting> lsNewTactics)
        {
            // Per-goods mode creates one unit for each goods setting and the progress total is the
            // number of goods; any other flag folds every goods setting into one unit, so its
            // total is 1.
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                //进度
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = lsNewGoods.Count;

                PushProgressInfo(info);

                //单品种产生单元
                foreach (GoodsSettingModel goodssetting in lsNewGoods)
                {
                    //取消
                    if (IsCancelLoading)
                    {
                        // On cancel, units made so far remain both in the service and in the tree;
                        // progress is left short of Total.
                        return;
                    }

                    UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodssetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodssetting.DataRangeSetting.DataRange.TermDescEx));

                    // A skipped goods still advances progress. This keeps Current in step with
                    // Total, which counts every goods setting.
                    if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            info.Current += 1;
                            PushProgressInfo(info);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            //删除单元
                            ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                            ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                            htAllNameUnits.Remove(unitinfo.FileName);
                        }
                    }

                    string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                    // The formula is applied only once the unit exists, since TacticSetting works
                    // on the created unit model.
                    ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, goodssetting);

                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                    }

                    ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                    // Per-goods units have one goods setting only, so only the unit's own range
                    // values are refreshed, not a Goods list.
                    viewmodeluns.RefreshRangeShowValues(false);

                    //在ResearchUnits末尾添加
                    ResearchUnits.Add(viewmodeluns);

                    info.Current += 1;
                    PushProgressInfo(info);
                }
            }
            else
            {
                //第一品种
                GoodsSettingModel firstGoodsSetting = lsNewGoods.FirstOrDefault();
                if (firstGoodsSetting == null)
                {
                    return;
                }

                //进度
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = 1;

                PushProgressInfo(info);

                //剩余的品种
                List<GoodsSettingModel> lsRestGoods = (lsNewGoods.Count > 1) ? lsNewGoods.GetRange(1, lsNewGoods.Count - 1) : new List<GoodsSettingModel>();

                //单品种产生单元
                UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", firstGoodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, firstGoodsSetting.DataRangeSetting.DataRange.TermDescEx));
                // In combined mode a skip on the name check aborts the whole batch, because there
                // is only one unit to create; the remaining goods are never added anywhere.
                if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        info.Current += 1;
                        PushProgressInfo(info);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        //删除单元
                        ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                        ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                        htAllNameUnits.Remove(unitinfo.FileName);
                    }
                }

                string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoodsSetting);

                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                }


                ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                // The extra goods have to be appended before the range display values are
                // refreshed, so that the refresh loop below also covers them.
                if (lsRestGoods.Count > 0)
                {
                    AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsRestGoods, false);
                }

                //加载数据范围显示值
                viewmodeluns.RefreshRangeShowValues(false);
                foreach (var goodstem in viewmodeluns.Goods)
                {
                    goodstem.RefreshRangeShowValues(false);
                }

                //在ResearchUnits末尾添加
                ResearchUnits.Add(viewmodeluns);

                info.Current += 1;
                PushProgressInfo(info);
            }
        }

        private void BatchNewUnitWithPlate(string strPreFix
            , List<PlateModel> listNewPlate
            , Dictionary<string, ResearchTreeUnitModel> htAllNameUnits
            , EBatchNewUnitPromptResult sPrompt
            , EBatchNewUnitFlag newUnitFlag
            , List<CTacticSetting> lsNewTactics)
        {

            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                //单品种产生单元
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = listNewPlate.Count;

                PushProgressInfo(info);

                foreach (PlateModel plate in listNewPlate)
                {
                    //取消
                    if (IsCancelLoading)
                    {
                        return;
                    }

                    // In per-plate mode each plate becomes one unit, named from the plate's
                    // GoodsCode; all of the plate's goods go into that unit.
                    UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, plate.GoodsCode);

                    if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            info.Current += 1;
                            PushProgressInfo(info);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            //删除单元
                            ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                            ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                            htAllNameUnits.Remove(unitinfo.FileName);
                        }
                    }

                    //第一品种
                    string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                    // A plate with no goods produces a unit made with a null goods setting, and
                    // nothing is appended to it.
                    var firstGoodsSetting = plate.GoodsSettingList.FirstOrDefault();
                    List<GoodsSettingModel> lsRestGoods = (plate.GoodsSettingList.Count > 1) ? plate.GoodsSettingList.GetRange(1, plate.GoodsSettingList.Count - 1) : new List<GoodsSettingModel>();

                    ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoodsSetting);

                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                    }

                    ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                    if (lsRestGoods.Count > 0)
                    {
                        AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsRestGoods, false);
                    }

                    //刷新数据范围中的信息
                    viewmodeluns.RefreshRangeShowValues(false);
                    foreach (var goodstem in viewmodeluns.Goods)
                    {
                        goodstem.RefreshRangeShowValues(false);
                    }

                    //在ResearchUnits末尾添加
                    ResearchUnits.Add(viewmodeluns);

                    info.Current += 1;
                    PushProgressInfo(info);
                }
            }
            else
            {
                // Combined plate mode names the single unit after the first plate's GoodsCode,
                // even when goods from later plates are merged into it.
                PlateModel firstPlateTemplate = listNewPlate.FirstOrDefault();
                if (firstPlateTemplate == null)
                {
                    return;
                }

                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = 1;

                PushProgressInfo(info);

                //产生第一品种单元
                UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, firstPlateTemplate.GoodsCode);

                // As in the goods version, skip ends the method here because only one unit is
                // being built.
                if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        info.Current += 1;
                        PushProgressInfo(info);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        //删除单元
                        ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                        ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                        htAllNameUnits.Remove(unitinfo.FileName);
                    }
                }

                // Every goods setting from every plate is pooled into one list. The first becomes
                // the unit's base goods, and the rest are appended in plate order. The capacity of
                // Count * 50 is only a sizing hint; plates holding more goods still fit.
                List<GoodsSettingModel> lsAllGoods = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                foreach (PlateModel plate in listNewPlate)
                {
                    lsAllGoods.AddRange(plate.GoodsSettingList);
                }

                GoodsSettingModel firstGoods = null;
                // With no goods at all across the plates, the unit is created with a null goods
                // setting, the same as creating a unit without goods.
                if (lsAllGoods.Count > 0)
                {
                    firstGoods = lsAllGoods[0];
                    lsAllGoods.RemoveAt(0);
                }

                string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoods);

                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                }

                ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);

                if (lsAllGoods.Count > 0)
                {
                    AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsAllGoods, false);
                }

                //加载数据范围显示值
                viewmodeluns.RefreshRangeShowValues(false);
                foreach (var goodstem in viewmodeluns.Goods)
                {
                    goodstem.RefreshRangeShowValues(false);
                }

                //在ResearchUnits末尾添加
                ResearchUnits.Add(viewmodeluns);

                info.Current += 1;
                PushProgressInfo(info);
            }
        }
        #endregion


        private void CloseResearchUnit_Executed()
        {
            // Deletion is blocked during a creation or load, since those loops add to
            // ResearchUnits and read it while they run.
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage(@"正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<ResearchTreeUnitModel> lsTreeUnits = ReadSelectedResearchTreeUnits();
            if (lsTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage(@"请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要删除选中的单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }

            // Units are removed from the service first. The tree is only changed, and the
            // workspace only marked as changed, when the service reports success; on failure the
            // tree stays as it was.
            NativeError error = ResearchService.RemoveUnits(StrategyResearchModel, lsTreeUnits.Select(c => c.DataObject).ToList());
            if (error.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage($@"删除失败，原因{error.note}", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Marking the workspace as changed comes before the tree edit; both happen only on the
            // success path.
            WorkspaceIsChanged = true;
            foreach (ResearchTreeUnitModel item in lsTreeUnits)
            {
                ResearchUnits.Remove(item);
            }
        }
    }
}
