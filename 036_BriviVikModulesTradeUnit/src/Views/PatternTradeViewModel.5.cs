using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraTreeList;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using System.ComponentModel.Composition;
using BriviVik.Common;
using torsafen;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Trade;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Tactic;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 批量操作

        /// <summary>
        /// 批量设置数据源
        /// </summary>
        private void BatchSetDataSource_Executed()
        {
            var tradeunitlist = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (tradeunitlist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var firstUnit = tradeunitlist.First();
            // Sorting here reorders the first unit's own selected goods list in place, not a copy.
            firstUnit.SelectedGoodsIDList.Sort();

            // The source unit itself is left out of the targets, so a cover never clears the list
            // it is about to copy from.
            var alltradeunitlist = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.PatternUnit.ID).ToList();
            if (alltradeunitlist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可批量操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            //模式单元展示
            var modePlaceList = new List<TradeUnitIDNamePair>( alltradeunitlist.Count);
            foreach (var itemTradeUnit in alltradeunitlist)
            {                
                modePlaceList.Add(new TradeUnitIDNamePair(itemTradeUnit.DataObject.ID, itemTradeUnit.DataObject.ShowName, String.Join(",", itemTradeUnit.DataObject.GetGoodsAndTerms()), false, null));

            }

            var batchSetDataSource = new ApplyToTradeUnitsUC();
            var viewModel = batchSetDataSource.ViewModel;
            viewModel.Reset(modePlaceList, false, EAddType.Add, true);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            if (module.DialogUserControl(batchSetDataSource, new FormOptions("批量应用", batchSetDataSource.Size, true, null)) != System.Windows.Forms.DialogResult.OK) return;

            var selTradeUnitList = new List<PatternUnitModel>();
            foreach (var itemTradeUnit in viewModel.TradeUnits)
            {
                if (itemTradeUnit.bSelected == true)
                {
                    var item = TradeUnits.FirstOrDefault(c => c.ID == itemTradeUnit.nID);
                    if (item != null)
                    {
                        selTradeUnitList.Add(item.DataObject);
                    }
                }
            }
            if (selTradeUnitList.Count < 1) return;
            // The workspace is marked as changed once a target is chosen, before any service call,
            // so it stays marked even if every call fails.
            this.WorkspaceIsChanged = true;
            // Only origin sources of the first selected unit are copied; formula-generated sources
            // are never applied to other units.
            var tradedatasettinglist = tradeunitlist.First().ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.User).ToList();
            switch (viewModel.AddType)
            {
                case EAddType.Cover://覆盖
                    CoverTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;
                case EAddType.Add://追加
                    AppendTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;
                case EAddType.Delete://移除
                    RemoveTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;

            }
        }

        /// <summary>
        /// 覆盖批量交易合约集合 
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        /// <param name="ignoreMainSame">忽略主合约一样的合约</param>
        private void CoverTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,bool ignoreMainSame=false)
        {
            foreach (var item in tradeunitlist)
            {
                // Every target is cleared before any goods are appended; a failed clear only shows
                // a message and the unit still gets the append.
                NativeError error = PatternTradeService.ClearTradeGoods(item);
                if (error != null && error.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上清空商品合约链失败，原因:{1}", item.ShowName, error.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            if (lsGoods.Count > 0)
            {
                // Appending and then adjusting happens only when there is something to copy; an
                // empty source list leaves the targets cleared and goes straight to the data sync.
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);
                foreach (var item in tradeunitlist)
                {
                    // The adjust runs even for units whose append failed, after all appends are
                    // done.
                    PatternTradeService.AdjustTradeGoods(item);
                }
            }
            else
            {
                //数据同步
                SendCodeId();
            }
        }

        /// <summary>
        /// 追加交易合约
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        /// <param name="ignoreMainSame">忽略主合约一样的合约</param>
        private void AppendTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // An empty list returns before the algorithm settings and the data sync, so callers
            // that need the sync must send it themselves, as the cover path does.
            if (lsGoods.Count == 0) return;
            foreach (var item in tradeunitlist)
            {
                var addtsetting = lsGoods;
                if (ignoreMainSame)
                {
                    var idx = item.Goods.FindIndex(c => c.Source == eTradeGoodsSource.User);
                    var mainGoods = idx >= 0 ? item.Goods[idx].GoodsSetting : lsGoods.First();
                    // When the unit has no origin source, the first source unit's setting stands
                    // in as the main one, so that setting itself always passes the filter.
                    addtsetting = lsGoods.Where(c => c == mainGoods || c.DataRangeSetting.DataRange.CheckChange(mainGoods.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range)).ToList();                   
                }
                // A unit whose filtered list comes out empty is skipped, and its algorithm enable
                // check is skipped with it.
                if (addtsetting.Count <1) continue;

                var error = PatternTradeService.AppendTradeGoodsItems(item, addtsetting);
                if (error != null && error.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上插入合约失败，原因:{1}", item.ShowName, error.note), "提示", MessageButton.OK, MessageIcon.Information);
                }                
                // This check runs even when the append failed for this unit.
                PatternTradeService.CheckResetAlgoEnable(item);
            }
            // Algorithm settings are applied once for the whole list after every unit has been
            // processed.
            PatternTradeService.SetAlgoSetting(tradeunitlist);            
            //数据同步
            SendCodeId();
        }

        /// <summary>
        /// 移除交易合约
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        private void RemoveTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            foreach (var itemUnit in tradeunitlist)
            {
                //遍历合约
                foreach (var itemGoodsSetting in lsGoods)
                {
                    // Each setting may match several goods on a unit, and each match is removed
                    // separately.
                    RemoveTradeGoods(itemUnit, itemGoodsSetting);
                }
            }
            //数据同步
            SendCodeId();
        }

        /// <summary>
        /// 移除指定模式单元上的数据源
        /// </summary>
        /// <param name="tradeunit">模式</param>
        /// <param name="setting">合约设置</param>
        private void RemoveTradeGoods(PatternUnitModel tradeunit, GoodsSettingModel setting)
        {
            var tmps = tradeunit.FindGoods(setting);
            foreach (var item in tmps)
            {
                // Formula-generated goods are kept; only goods the user added can be removed.
                if (item.Source == eTradeGoodsSource.Formular) continue;
                //删除合约
                var result = PatternTradeService.RemoveTradeGoods(tradeunit, item.ID);
                if (result != null && result.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上删除合约:{1}失败，原因:{2}", tradeunit.ShowName, item.Code, result.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        #endregion

        #region 数据源
        private void DeleteDataSource_Executed()
        {

            //获取选中的数据源列表
            var selectgoodslist = new List<KeyValuePair<PatternUnitModel, int>>();
            foreach (var item in SelectedTradeUnits)
            {
                // A negative goods ID marks a row that is not a data source, so those rows are
                // skipped along with unloaded units and formula sources.
                if (item.GoodsID >= 0 && item.DataObject.Loaded && item.Source != eTradeGoodsSource.Formular)
                {
                    selectgoodslist.Add(new KeyValuePair<PatternUnitModel, int>(item.DataObject, item.GoodsID));
                }
            }
            if (selectgoodslist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }
            if (this.MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                foreach (var item in selectgoodslist)
                {
                    // Errors from this removal are not shown, unlike the batch removal, and no
                    // data sync is sent afterwards.
                    PatternTradeService.RemoveTradeGoods(item.Key, item.Value);
                }
                // The workspace is marked as changed only when the user confirms the deletion.
                this.WorkspaceIsChanged = true;
            }

        }
        #endregion

        #region 交易策略

        /// <summary>
        /// 编辑策略逻辑
        /// </summary>
        private void EditorTactics_Executed()
        {
            //读取选中的模式单元
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            //获取策略代码列表
            var tacticCodes = new Dictionary<StrategyCodeKey, Boolean>();
            foreach (var item in selectItems)
            {
                foreach (var itemFormular in item.DataObject.Formulars)
                {
                    var sCodeKey = new StrategyCodeKey
                    {
                        Code = itemFormular.Code,
                        Author = itemFormular.Author
                    };
                    // Several selected units may share a strategy; the code and author pair opens
                    // each editor only once.
                    if (tacticCodes.ContainsKey(sCodeKey)) continue;
                    tacticCodes.Add(sCodeKey, true);
                }
            }
            if (tacticCodes.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            //是否要弹出策略
            foreach (var item in tacticCodes)
            {
                module.ShowTacticEditor(item.Key.Code, item.Key.Author, false);
            }
        }
        #endregion

        #region 参数设置
        private void ParamSetting_Executed()
        {
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Sorting by sequence makes the lowest sequence unit the one whose pattern and
            // parameters are edited; the other selected units are not touched.
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var firstItem = selectItems.First();

            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }
            var patternDlg = new PatternParamSettingUC();
            // The dialog edits these setting objects directly, so after OK the same list holds the
            // new values that are published and saved.
            var tacticsSettings = firstItem.DataObject.Formulars.Select(c => c.TacticSetting).ToList();
            patternDlg.Init(new CPatternItem(enumItem), tacticsSettings, false, firstItem.RunStatuComplete, true, firstItem.RunStatuRunning, true, null, false);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            var deOpt = new FormOptions(firstItem.DataObject.PatternCode + " 参数设置", patternDlg.Size, true, null) { NoResize = false };

            if (module.DialogUserControl(patternDlg, deOpt) == DialogResult.OK)
            {
                //模式实时,动态修改参数发送参数修改事件
                if (firstItem.RunStatuRunning && patternDlg.IsDynamicModify)
                {
                    try
                    {
                        var brivivik = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        foreach (var item in tacticsSettings)
                        {
                            // Strategies without parameters have nothing to publish.
                            if (item.Parameters.Count < 1) continue;
                            var crtSrc = PatternTradeService.GetCreateSource(firstItem.DataObject.ID, item.StrategyCode);
                            // A strategy with no create source for this unit has no running
                            // instance to notify.
                            if (string.IsNullOrEmpty(crtSrc)) continue;

                            brivivik.publishParamChangeEvent(crtSrc, item.Parameters.ToDictionary(c => c.Name, d => d.Value));
                        }
                    }
                    catch { }
                }
                //调用保存模式单元,发布者定时获取的设置生效
                PatternTradeService.SaveItem(firstItem.DataObject);
            }
        }
        #endregion

        #region 模式设置

        /// <summary>
        /// 打开模式设置（二次开发模式设定）
        /// </summary>
        private void PatternSetting_Executed()
        {
            ///读取选中的模式单元，
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false)
                .Where(c => c.DataObject.Loaded && c.DataObject.EnablePatternDataSource && c.DataObject.Goods.Count > 0).ToList();
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });
            var firstItem = selectItems.First();

            /// 获取可以操作的模式名称
            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }
            var pset = new CPatternSet()

            {

                DataRangeSetting = new DataRangeSetting(firstItem.DataObject.Goods[0].GoodsSetting.DataRangeSetting),
                BeginBar = (int)firstItem.DataObject.StrategyTradeSetting.TradeSetting.SignalBeginBar,
                MaxTradeCount = (int)firstItem.DataObject.StrategyTradeSetting.TradeSetting.MaxTradeCount
            };
            // The range is forced to sample mode with the unit's pattern sample, and the concrete
            // data range is then worked out from that sample.
            pset.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            pset.DataRangeSetting.SampleValue = firstItem.DataObject.PatternSample;
            pset.DataRangeSetting.SampleSettingToDataRange(true);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowPatternSettingUC(new CPatternItem(enumItem),pset, true);


        }
        #endregion

        #region 模式跟单开单
        public void ClonePatternUnitRun()
        {
            //读取选中的模式单元，
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The lowest sequence unit is the one whose follow order is placed.
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });
            var firstItem = selectItems.First();
            /// 获取可以操作的模式名称
            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }


            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowCloneModePlaceOrder(firstItem.DataObject,new CPatternItem(enumItem));
        }

        #endregion

        #region 策略拷贝

        private void TacticsAryCopy_Executed()
        {
        }
        #endregion
    }
}
