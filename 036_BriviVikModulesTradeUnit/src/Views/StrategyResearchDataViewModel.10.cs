using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Rpt;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region 合约加入自定义报价
        /// <summary>
        /// Returns the keys of the selected goods that hold a position in the requested direction,
        /// without duplicates.
        /// </summary>
        private List<GoodsKey> ReadPositionGoodsList(List<ResearchUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            List<ResearchPositionGoodsModel> allData = new List<ResearchPositionGoodsModel>();

            foreach (ResearchUnitSelectedGoodsEx selected in listSelectedGoods)
            {
                List<NativeLayerStrategyInfo> strategyInfoList = ResearchService.GetMultiLayerStrategyInfo(StrategyResearchModel, selected.UnitModel);
                List<ResearchPositionGoodsModel> goodsList = selected.ReadSelectedGoodsList();

                foreach (var item in goodsList)
                {
                    // Positions are matched to goods by layer index; goods whose index is past the
                    // end of the layer info keep the position they came with.
                    if (item.Index < strategyInfoList.Count)
                    {
                        // The layer's position overwrites any position the goods already carried;
                        // its sign selects long or short below.
                        item.Position = strategyInfoList[item.Index].position;
                    }
                }
                allData.AddRange(goodsList);
            }

            // Used only as a set, so each goods key is returned once, in first-seen order, even
            // when several units hold it.
            Dictionary<GoodsKey, bool> data = new Dictionary<GoodsKey, bool>();
            List<GoodsKey> codeIDs = new List<GoodsKey>();

            // Long takes precedence over short; when neither is enabled, every goods with a
            // nonzero position is taken. Goods with a zero position are never added.
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (var item in allData)
                {
                    if (item.Position > 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (var item in allData)
                {
                    if (item.Position < 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in allData)
                {
                    if (item.Position != 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            return codeIDs;
        }

        /// <summary>
        /// Adds the goods to the custom quote group, then marks each code with a fixed alias.
        /// </summary>
        private void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            List<NativeCodeID> codeIDs = new List<NativeCodeID>();

            List<long> codes = new List<long>();
            Dictionary<long, string> codeAliases = new Dictionary<long, string>();
            foreach (var item in listGoods)
            {
                codeIDs.Add(item.ConvertToCodeID());
                codes.Add(item.nCodeID);
                // Dictionary.Add throws on a duplicate code ID, so listGoods must hold each code
                // once; ReadPositionGoodsList already guarantees this.
                codeAliases.Add(item.nCodeID, "研究单元");
            }
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, codeIDs, false, false, true, default(NativeCodeID));

            // Marks are written only after the goods are in the group, and only for comments
            // returned for these codes; slot 1 of each mark is overwritten with the fixed alias.
            var entities = CodeMarkHelper.GetCodeComments(codes);

            foreach (var item in entities)
            {
                if (codeAliases.ContainsKey(item.CodeID))
                {
                    item.SetMark(1, codeAliases[item.CodeID]);
                }
            }

            CodeMarkHelper.SaveCodeComments(entities);
        }
        #endregion
        #region 公式相关
        public void SendCodeId()
        {
        }
        #endregion
        #region 获取选中的研究单元
        private List<ResearchUnitModel> ReadSelectedResearchUnits()
        {
            // Several selected rows can belong to one unit; each unit is returned once.
            Dictionary<ResearchUnitModel, bool> resultDic = new Dictionary<ResearchUnitModel, bool>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                if (resultDic.ContainsKey(selectedItem.DataObject)) continue;
                {
                    resultDic.Add(selectedItem.DataObject, true);
                }
            }

            return resultDic.Keys.ToList();
        }
        /// <summary>
        /// 获取选中的研究单元
        /// </summary>
        private List<ResearchTreeUnitModel> ReadSelectedResearchTreeUnits()
        {
            // A selected child row is mapped to its unit's tree node; a unit with no tree node in
            // ResearchUnits is left out.
            Dictionary<ResearchUnitModel, ResearchTreeUnitModel> resultDic = new Dictionary<ResearchUnitModel, ResearchTreeUnitModel>();
            foreach (ResearchTreeGoodsModel _ResearchUnit in SelectedResearchUnits)
            {
                if (resultDic.ContainsKey(_ResearchUnit.DataObject)) continue;

                if (_ResearchUnit is ResearchTreeUnitModel)
                {
                    resultDic.Add(_ResearchUnit.DataObject, _ResearchUnit as ResearchTreeUnitModel);
                }
                else
                {
                    ResearchTreeUnitModel _ResearchTreeUnit = this.ResearchUnits.FirstOrDefault(c => c.DataObject == _ResearchUnit.DataObject);
                    if (_ResearchTreeUnit != null)
                    {
                        resultDic.Add(_ResearchUnit.DataObject, _ResearchTreeUnit);
                    }
                }
            }

            return resultDic.Values.ToList();
        }
        #endregion

        #region 获取所有研究单元

        /// <summary>
        /// Keyed by file name; when two units share a file name only the first is kept.
        /// </summary>
        private Dictionary<string, ResearchTreeUnitModel> ReadAllResearchDtTreeUnits()
        {
            Dictionary<string, ResearchTreeUnitModel> resultDic = new Dictionary<string, ResearchTreeUnitModel>();
            foreach (var selectedItem in ResearchUnits)
            {
                string fileName = selectedItem.DataObject.FileName;
                if (resultDic.ContainsKey(fileName)) continue;
                {
                    resultDic.Add(selectedItem.DataObject.FileName, selectedItem);
                }
            }

            return resultDic;
        }

        #endregion
        /// <summary>
        /// onlyUserLayer skips self-added rows. Goods from rows of the same unit are grouped into
        /// one entry.
        /// </summary>
        private List<ResearchUnitSelectedGoods> ReadSelectedResearchUnitGoods(bool onlyUserLayer = false)
        {
            Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods> resultDic = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                ResearchUnitSelectedGoods goodsItem;

                if (onlyUserLayer && selectedItem.Source == eTradeGoodsSource.User) continue;

                if (!resultDic.ContainsKey(selectedItem.DataObject))
                {
                    goodsItem = new ResearchUnitSelectedGoods(selectedItem.DataObject);
                    resultDic.Add(selectedItem.DataObject, goodsItem);
                }
                else
                {
                    goodsItem = resultDic[selectedItem.DataObject];
                }

                goodsItem.Append(selectedItem.GoodsModel);
            }

            return resultDic.Values.ToList();
        }

        private List<ResearchUnitSelectedGoods> ReadSelectedResearchUnitGoodsMain(bool onlyUserLayer = false)
        {
            Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods> resultDic = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                ResearchUnitSelectedGoods goodsItem;

                if (onlyUserLayer && selectedItem.Source == eTradeGoodsSource.User) continue;

                if (!resultDic.ContainsKey(selectedItem.DataObject))
                {
                    goodsItem = new ResearchUnitSelectedGoods(selectedItem.DataObject);
                    resultDic.Add(selectedItem.DataObject, goodsItem);
                }
                else
                {
                    goodsItem = resultDic[selectedItem.DataObject];
                }

                // A unit row supplies the main goods; child rows are appended as sub goods.
                if (selectedItem is ResearchTreeUnitModel)
                {
                    goodsItem.SelectedMain = selectedItem.GoodsModel;
                }
                else
                {
                    goodsItem.Append(selectedItem.GoodsModel);
                }
            }

            return resultDic.Values.ToList();
        }


        /// <summary>
        /// 替换行情合约 20181023
        /// </summary>
        private void CoverTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // The first setting becomes the new main; an empty list clears the main and resets the
            // unit's display fields to empty, with GoodsID -1 and bar count 0.
            GoodsSettingModel mainItem = lsGoods.FirstOrDefault();

            List<GoodsSettingModel> subs = new List<GoodsSettingModel>(lsGoods.Count);
            List<GoodsSettingModel> selfSubs = new List<GoodsSettingModel>(lsGoods.Count);
            // Starts at 1 because index 0 is the main. Self-added goods are split from data-center
            // goods so that each group goes through AppendTradeGoods with its own first item as
            // the main candidate.
            for (int i = 1, count = lsGoods.Count; i < count; ++i)
            {
                var item = lsGoods[i];
                if (item.Source == eTradeGoodsSource.User)
                {
                    selfSubs.Add(item);
                }
                else
                {
                    subs.Add(item);
                }

            }

            foreach (var item in tradeunitlist)
            {
                // Tree nodes are cleared only when the native clear succeeds, so a failed clear
                // leaves the tree matching the native unit.
                var no = ResearchService.ClearChildGoods(StrategyResearchModel, item.DataObject).no;

                if (no == NativeErrCode.EN_OK)
                {
                    item.ClearSubGoods();
                    item.RefreshGoodsCount();
                    if (mainItem == null)
                    {
                        item.DataObject.Main = null;
                        item.TermDesc = string.Empty;
                        item.GoodsAbbr = string.Empty;
                        item.GoodsCode = string.Empty;
                        item.GoodsCodeType = string.Empty;
                        item.GoodsID = -1;
                        item.StartTime = string.Empty;
                        item.EndTime = string.Empty;

                        item.BarCount = 0;
                        item.Source = eTradeGoodsSource.Formular;
                    }
                    else
                    {
                        // The tree's goods model is replaced only on success; on failure it keeps
                        // the previous main.
                        var no1 =  ResearchService.ChangeMainGoods(StrategyResearchModel, item.DataObject, mainItem).no;
                        if (no1 == NativeErrCode.EN_OK)
                        {
                            item.GoodsModel = item.DataObject.Main;
                        }
                    }
                }
            }

            if (subs.Count > 0)
            {
                // Each call treats its own first item as the main for units with no main; units
                // that already have one append the whole list.
                AppendTradeGoods(tradeunitlist, subs
                    , ignoreMainSame
                    );
            }

            if (selfSubs.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, selfSubs
                    );
            }

            // AppendTradeGoods already calls SendCodeId when subs is not empty, so this covers the
            // remaining cases.
            if (subs.Count <= 0)
            {
                SendCodeId();
            }
        }
        /// <summary>
        /// 追加合约 20181023
        /// </summary>
        private void AppendTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // Nothing to add, and SendCodeId is not called.
            if (lsGoods.Count == 0) return;

            // The first item is the main; the rest become children wherever a new main is
            // installed.
            GoodsSettingModel mainItem = lsGoods.First();
            List<GoodsSettingModel> toAppendSubGoods = new List<GoodsSettingModel>(lsGoods);
            toAppendSubGoods.RemoveAt(0);

            foreach (var _TradeUnit in tradeunitlist)
            {
                List<int> indexes = new List<int>();

                // A unit with no main takes a copy of the first item as main, and only the
                // remaining items become children.
                if (_TradeUnit.DataObject.Main == null)
                {
                    _TradeUnit.DataObject.Main = new ResearchGoodsModel(new GoodsSettingModel(mainItem));
                    _TradeUnit.DataObject.Main.RefreshDesc();
                    _TradeUnit.GoodsModel = _TradeUnit.DataObject.Main;

                    // Skips RefreshGoodsCount as well, since only the main changed.
                    if (toAppendSubGoods.Count == 0) continue;

                    // indexes is filled with the child slots the native call used; tree nodes are
                    // built from those slots so tree positions follow the native child order.
                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, toAppendSubGoods, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                else if (_TradeUnit.DataObject.Main.Source == eTradeGoodsSource.User &&
                    mainItem.Source == eTradeGoodsSource.Formular)
                {
                    // Read before SwitchMainGoods, because the switch replaces the main and the
                    // unit's bar count would no longer describe the self-added series.
                    uint save_bar_count = _TradeUnit.BarCount;
                    ResearchService.SwitchMainGoods(StrategyResearchModel, _TradeUnit.DataObject, mainItem);

                    _TradeUnit.GoodsModel = _TradeUnit.DataObject.Main;
                    // SwitchMainGoods moves the previous self-added main into the children at slot
                    // 0, so that child is added to the tree at index 0 before any appended goods;
                    // the bar count saved before the switch is then copied to both the tree node
                    // and the data child so the former main keeps its length.
                    _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[0]), 0);
                    _TradeUnit.Goods[0].BarCount = save_bar_count;
                    _TradeUnit.DataObject.Childs[0].BarCount = save_bar_count;

                    if (toAppendSubGoods.Count == 0) continue;

                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, toAppendSubGoods, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                else
                {
                    List<GoodsSettingModel> _textItem = lsGoods;
                    if (ignoreMainSame)
                    {
                        // With ignoreMainSame, goods whose data range matches the current main's
                        // in time and tactic are dropped, so an identical copy of the main is not
                        // appended as a child. Unlike the other two branches, this one appends the
                        // whole list, the first item included, because the unit already has a
                        // main.
                        _textItem = lsGoods.Where(c=>
                        c.DataRangeSetting.DataRange.CheckChange(_TradeUnit.DataObject.Main.GoodsSetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term)
                        ).ToList();
                    }

                    // When every item matched the main, the unit is left as it is.
                    if (_textItem.Count < 1)
                        continue;

                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, _textItem, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                _TradeUnit.RefreshGoodsCount();
            }

            SendCodeId();
        }
        /// <summary>
        /// 移除合约20181023
        /// </summary>
        private void RemoveTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            foreach (ResearchTreeUnitModel _TradeUnit in tradeunitlist)
            {
                foreach (GoodsSettingModel item in lsGoods)
                {
                    RemoveTradeGoods(_TradeUnit, item);
                }
            }
            SendCodeId();
        }

        private void RemoveTradeGoods(ResearchTreeUnitModel tradeunit, GoodsSettingModel setting)
        {
            // Matches by goods and term, so several children can be removed for one setting.
            List<ResearchGoodsModel> item = tradeunit.DataObject.Childs.FindAll(c => c.GoodsSetting.EqualsGoodsAndTerm(setting));
            if (item.Count < 1) return;
            foreach (var selectedItem in item)
            {
                // Self-added children are never removed here.
                if (selectedItem.Source == eTradeGoodsSource.User) continue;

                NativeErrCode no = ResearchService.RemoveChildGoods(StrategyResearchModel, tradeunit.DataObject, selectedItem).no;
                if (no == NativeErrCode.EN_OK)
                {
                    // The tree node goes only after a successful native removal.
                    tradeunit.RemoveSubGoods(selectedItem);
                }
            }
            tradeunit.RefreshGoodsCount();
        }

        /// <summary>
        /// Replaces each unit's tactics with lsTactics, keeping the existing settings of tactics
        /// whose code the unit already has and creating new ones for the rest.
        /// </summary>
        private void CoverTradeFormulas(List<ResearchTreeUnitModel> lsTradeUnits, List<TacticItem> lsTactics,  List<CTacticsParameterSelect> lsSelects)
        {
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (var item in lsTradeUnits)
            {
                // The list is reused across units, so it is cleared for each one; the result of
                // GetNewTacticSettings is reassigned to it.
                settings.Clear();
                foreach (var tac in lsTactics)
                {
                    // Matched on the tactic code with an ordinal, case-sensitive compare.
                    var _temp = item.DataObject.Tactics.Find(c=>string.Compare(c.Master.Code,tac.Code) == 0);
                    if (_temp == null)
                    {
                        settings.Add(new CTacticSetting(tac.Tactic, true));
                    }
                    else
                    {
                        settings.Add(new CTacticSetting(_temp));
                    }
                }

                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings, null, true);
                // The selected parameters are applied after the settings are copied, so they
                // override both kept and new settings.
                ResetTacticParameters(settings, lsSelects);
                ResearchService.CoverTradeFormular(this.StrategyResearchModel, item.DataObject, settings);
            }
        }
    }
}
