/*
 * Backs a screen for building and managing patterns: it holds the pattern being edited (PatternSet
 * and its tactic settings), the list of saved pattern items, and a pool of resource tactics
 * grouped by group name. CheckInitWithOpenBage fills the pattern list and the resource pool from
 * IPatternCreatorService, then RefreshDtTactics rebuilds the groups. Edits to the pattern list or
 * the pool persist a snapshot through SaveAsLast. Tactic settings live twice, in the bound
 * TacticSettingItems and in PatternSet.TacticSettings, and the editing methods change both in the
 * same order. CreatStrategy and RecreatePattern check each dependent tactic before saving through
 * AddOrUpdate: it must exist, be compiled, and have parameter values that fit the declaration.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using ZenleTec.Services;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    public class PatternCreatorViewModel : TBViewModel
    {
        /// <summary>
        /// The pattern set has to exist before the goods-term view model is initialised, because
        /// Init receives its DataRangeSetting; the collections are created empty and filled later
        /// by the load methods.
        /// </summary>
        public PatternCreatorViewModel()
        {
            GoodsTermSettingViewModel = new GoodsTermSettingViewModel();
            PatternSet = new CPatternSet();
            GoodsTermSettingViewModel.Init(PatternSet.DataRangeSetting);
            
            ResourceTactics = new List<CStrategyCreatorLinePairItem>();
            DtGroupTactics = new Dictionary<string, List<CStrategyCreatorLinePairItem>>();
            TacticSettingItems = new ObservableCollection<CPatternTacticSetting>();
            PatternItems = new ObservableCollection<CPatternItem>();

            // The delete icon is converted to bytes once, and this same array is assigned to the
            // ImageDelete of every pattern row and tactic-setting row added later.
            m_ImageBuffer = CyvaNix.Common.NormalCommon.ImageToByteArray((Image)BriviVik.Common.Resources.OptimizeReport_Delete);
        }

        public GoodsTermSettingViewModel GoodsTermSettingViewModel { get; set; }

        /// <summary>
        /// Only the constructor assigns this instance; loading another pattern copies values into
        /// it through LoadItemConfig instead of replacing it.
        /// </summary>
        public CPatternSet PatternSet { get; private set; }

        /// <summary>
        /// RefreshDtTactics swaps in a new filtered list, so a reference to this list taken before
        /// that call no longer tracks it afterwards.
        /// </summary>
        public List<CStrategyCreatorLinePairItem> ResourceTactics { get; private set; }

        /// <summary>
        /// Maps a group name to the resource tactics in that group; RefreshDtTactics sorts each
        /// list by Code, while InsertResourceTactic appends new entries at the end without sorting.
        /// </summary>
        public Dictionary<string, List<CStrategyCreatorLinePairItem>> DtGroupTactics { get; private set; }

        /// <summary>
        /// Holds the same setting objects as PatternSet.TacticSettings, in the same order;
        /// moveTacticItem relies on the two having matching indexes.
        /// </summary>
        public ObservableCollection<CPatternTacticSetting> TacticSettingItems { get; private set; }

        public ObservableCollection<CPatternItem> PatternItems { get; private set; }

        public string StatuText
        {
            get
            {
                // DevExpress GetProperty/SetProperty store the value in the view model and raise
                // the change notification when it is set.
                return GetProperty(() => StatuText);
            }
            set
            {
                SetProperty(() => StatuText, value);
            }
        }

        public IList<KeyValuePair<Enum, string>> RuleStyleTypes
        {
            get
            {
                // A new list is built on every read of this property.
                return NativeEnumCommon.NativeEnumToListDisFirst(typeof(NativeRuleStyleType));
            }
        }

        public NativeRuleDataType DataType
        {
            get
            {
                return PatternSet.DataType;
            }
            set
            {
                // An unchanged value returns early; a changed value is written straight to the
                // pattern set, and no change notification is raised here.
                if (PatternSet.DataType == value)
                {
                    return;
                }
                PatternSet.DataType = value;
            }
        }

        #region 事件处理

        #region 选择设置

        //上移选中的一排
        public void PatternsMoveUp(List<CPatternItem> selectItems)
        {
            //不允许上移第一个
            if (selectItems.Count < 1 || selectItems.Count == PatternItems.Count)
            {
                // When nothing is selected, or every row is selected, there is no free slot to
                // move into, so the order is left alone.
                return;
            }

            // Positions come back ascending, so the rows nearest the top move first; selected
            // items that are not in PatternItems are dropped.
            var selectIndexs = GetSelectIndexList(selectItems);
            if (selectIndexs.Count < 1)
            {
                return;
            }
            //不允许上移第一个
            if (selectIndexs.Count == 1 && selectIndexs[0] == 0)
            {
                return;
            }
            // lastIndex is the position most recently taken by a selected row that stayed or
            // moved; if a row's target equals it, the row is blocked by a selected row above and
            // stays put. Example: selection at 0, 1, 3 starts with lastIndex -1; row 0 targets -1
            // and stays (lastIndex 0), row 1 targets 0 and stays (lastIndex 1), row 3 targets 2
            // and moves there.
            int lastIndex = -1;
            foreach (var selectIndex in selectIndexs)
            {
                int index = selectIndex - 1;
                if (index == lastIndex)
                {
                    lastIndex = selectIndex;
                }
                else
                {
                    try
                    {
                        // ObservableCollection.Move removes the item at the old index and inserts
                        // it at the new one, raising a single move notification.
                        PatternItems.Move(selectIndex, index);
                        lastIndex = index;
                    }
                    catch
                    {

                    }
                }
            }
            // Seq numbers are rebuilt as 1..n to match the new order, and then the key order is
            // persisted.
            ReSetItemSeqs(PatternItems);

            SaveAsLast();
        }

        //下移选中的一排
        public void PatternsMoveDown(List<CPatternItem> selectItems)
        {
            // Mirrors PatternsMoveUp, working from the bottom of the list.
            int count = PatternItems.Count;
            //不允许下移最后一个
            if (selectItems.Count < 1 || selectItems.Count == count)
            {
                return;
            }

            // Positions are reversed to descending, so the rows nearest the bottom move first.
            var selectIndexs = GetSelectIndexList(selectItems, true);
            if (selectIndexs.Count < 1)
            {
                return;
            }
            //不允许下移最后一个
            if (selectIndexs.Count == 1 && selectIndexs[0] == count - 1)
            {
                return;
            }
             
            // count sits one past the last index, so a selected last row targets it and stays.
            // Example with 5 rows: selection 3, 4 leaves both in place (4 targets 5, 3 targets 4);
            // selection 1, 2 moves 2 to 3 and then 1 to 2.
            int lastIndex = count;
            foreach (var selectIndex in selectIndexs)
            {
                int index = selectIndex + 1;
                if (index == lastIndex)
                {
                    lastIndex = selectIndex;
                }
                else
                {
                    try
                    {
                        PatternItems.Move(selectIndex, index);
                        lastIndex = index;
                    }
                    catch
                    {

                    }
                }
            }
            ReSetItemSeqs(PatternItems);

            SaveAsLast();
        }
        
        /// <summary>
        /// Maps the selected items to their current positions in PatternItems, sorted ascending or
        /// descending when bReverse is set; items not found (IndexOf returns -1) are skipped.
        /// </summary>
        public List<int> GetSelectIndexList(List<CPatternItem> selectItems, bool bReverse = false)
        {
            var indexs = new List<int>(selectItems.Count);
            foreach (var selectItem in selectItems)
            {
                int index = PatternItems.IndexOf(selectItem);
                if (index >= 0)
                {
                    indexs.Add(index);
                }
            }
            indexs.Sort();
            if (bReverse)
            {
                indexs.Reverse();
            }
            return indexs;
        }

        #endregion

        #region 公式选择

        /// <summary>
        /// Rebuilds the group map from ResourceTactics by looking up each tactic by code and author
        /// in the tactic manager; only tactics that resolve and have a non-empty GroupName are
        /// kept.
        /// </summary>
        public void RefreshDtTactics()
        {
            DtGroupTactics.Clear();
            var svc = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            var lsNew = new List<CStrategyCreatorLinePairItem>(ResourceTactics.Count);
            foreach (var item in ResourceTactics)
            {
                //获取公式
                var model = svc.GetStrategy(item.Code, true, item.Author);

                // Tactics that cannot be resolved or have no group are left out of both the map
                // and the new ResourceTactics.
                if (model == null || string.IsNullOrEmpty(model.GroupName))
                {
                    continue;
                }
                List<CStrategyCreatorLinePairItem> items;
                if (!DtGroupTactics.TryGetValue(model.GroupName, out items))
                {
                    DtGroupTactics.Add(model.GroupName, items = new List<CStrategyCreatorLinePairItem>());
                }
                items.Add(item);
                lsNew.Add(item);
            }
            // The pool is replaced with the filtered list, so later SaveAsLast calls persist only
            // resolvable tactics.
            ResourceTactics = lsNew;
            foreach (var item in DtGroupTactics)
            {
                // String.CompareTo on Code is a culture-sensitive comparison, so each group is
                // listed in culture order of code.
                item.Value.Sort((CStrategyCreatorLinePairItem a, CStrategyCreatorLinePairItem b) =>
                {
                    return a.Code.CompareTo(b.Code);
                });
            }
        }

        /// <summary>
        /// Merges tactics into the pool and returns the newly added ones grouped by GroupName;
        /// updatedc receives pool entries whose Author and Name were refreshed, grouped by the
        /// incoming GroupName. Models without a group are ignored.
        /// </summary>
        public Dictionary<string, List<CStrategyCreatorLinePairItem>> InsertResourceTactic(List<CFuncModel> lsTactics, out Dictionary<string, List<CStrategyCreatorLinePairItem>> updatedc)
        {
            Dictionary<string, List<CStrategyCreatorLinePairItem>> dcTactics = new Dictionary<string, List<CStrategyCreatorLinePairItem>>();
            //添加到依赖
            updatedc = new Dictionary<string, List<CStrategyCreatorLinePairItem>>();
            foreach (var item in lsTactics)
            {
                if (string.IsNullOrEmpty(item.GroupName))
                {
                    continue;
                }

                // Looks for an existing pool entry with an exactly equal Code; the first match
                // wins.
                CStrategyCreatorLinePairItem getItem = ResourceTactics.Find((CStrategyCreatorLinePairItem c) =>
                {
                    return (string.Compare(c.Code, item.Code) == 0);
                });
                //假如原始信息有更改时跟新
                if (getItem != null)
                {
                    // An existing entry is changed in place and stays under whichever group it
                    // already sits in within DtGroupTactics.
                    getItem.Author = item.Author;
                    getItem.Name = item.Name;
                    if (updatedc.ContainsKey(item.GroupName))
                    {
                        updatedc[item.GroupName].Add(getItem);
                    }
                    else
                    {
                        List<CStrategyCreatorLinePairItem> vals = new List<CStrategyCreatorLinePairItem>();
                        vals.Add(getItem);
                        updatedc.Add(item.GroupName, vals);
                    }
                    continue;
                }

                List<CStrategyCreatorLinePairItem> values;
                if (!DtGroupTactics.TryGetValue(item.GroupName, out values))
                {
                    DtGroupTactics.Add(item.GroupName, values = new List<CStrategyCreatorLinePairItem>());
                }
                CStrategyCreatorLinePairItem itemNew = new CStrategyCreatorLinePairItem(item.Code, item.Name, item.Author);
                values.Add(itemNew);
                // The new entry is added to the pool at once, so a later model with the same code
                // in the same call finds it and goes through the update path instead of being
                // added twice.
                ResourceTactics.Add(itemNew);

                if (!dcTactics.TryGetValue(item.GroupName, out values))
                {
                    dcTactics.Add(item.GroupName, values = new List<CStrategyCreatorLinePairItem>());
                }
                values.Add(itemNew);
            }
            // Saves only when something was added or updated, so a call that matched nothing
            // writes nothing.
            if (dcTactics.Count > 0 || updatedc.Count > 0)
            {
                SaveAsLast();
            }
            return dcTactics;
        }

        /// <summary>
        /// Removes a tactic from its group and from the pool; if the group is not in the map, the
        /// pool is left unchanged as well.
        /// </summary>
        public void RemoveResourceTactic(string group, CStrategyCreatorLinePairItem item)
        {
            List<CStrategyCreatorLinePairItem> lsTactics;
            if (!DtGroupTactics.TryGetValue(group, out lsTactics))
            {
                return;
            }
            // List.Remove uses the item's Equals, so the argument must match the stored entry.
            lsTactics.Remove(item);
            if (lsTactics.Count < 1)
            {
                // An emptied group is dropped from the map, so it no longer appears as a key.
                DtGroupTactics.Remove(group);
            }
            ResourceTactics.Remove(item);
            SaveAsLast();
        }

        #endregion

        #region 配置处理

        public void InitChangeStrategy(CPatternCreatorItem getItem, bool loadSet = true)
        {
            // A null item is ignored; any other item is loaded into the current pattern set.
            if (getItem == null)
            {
                return;
            }
            
            LoadItemConfig(getItem);
        }

        public void CheckInitWithOpenBage()
        {
            // Fetches the saved pattern list from the service with these fixed arguments.
            var bLoad = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetPatternItems(true, false, torsafen.NativeRuleVisualType.ERuleVisual_All, torsafen.NativeRuleStyleType.ERuleStyle_None, false);
            // Seq numbers are set 1..n in the order the service returned, before the rows are
            // shown.
            ReSetItemSeqs(bLoad);
            PatternItems.Clear();
            foreach (var item in bLoad)
            {
                item.ImageDelete = m_ImageBuffer;
                PatternItems.Add(item);
            }
            var last = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetLastItem();
            // Rebuilds the resource pool from the last saved snapshot; the snapshot stores only
            // code and name, so Author is set to an empty string.
            ResourceTactics = last.ResourceItems.Select((CPatternResourceItem c) =>
            {
                return new CStrategyCreatorLinePairItem(c.Code, c.Name, "");
            }).ToList(); ;
            // The service is handed the pool as one Strategy line before RefreshDtTactics runs;
            // RefreshDtTactics then filters the pool into a new list.
            ServiceLocator.Current.GetInstance<IPatternCreatorService>().InitLineItems(
                new List<CStrategyCreatorLineItem>() { new CStrategyCreatorLineItem() { LineType = EConditionFunctionType.Strategy, LinePairItems = ResourceTactics } }, true);

                // Groups the restored pool and drops tactics the tactic manager cannot resolve.
                RefreshDtTactics();
        }

        /// <summary>
        /// Persists the resource pool as code/name pairs (author is not kept) and the pattern keys
        /// in their current list order; the move, remove, reorder and resource methods call it,
        /// while AddPatternItem and ReplacePatternItem do not.
        /// </summary>
        public void SaveAsLast()
        {
            ServiceLocator.Current.GetInstance<IPatternCreatorService>()
                .UpdateLastItem(new CPatternDefaultSetting(ResourceTactics.Select((CStrategyCreatorLinePairItem c) =>
                {
                    return new CPatternResourceItem(c.Code, c.Name);
                }).ToList(), PatternItems.Select((CPatternItem c) => { return c.Key; }).ToList()));
        }

        #endregion

        #region 公式设置列表

        //初始化列表
        private void InitItems()
        {
            // Rebuilds the bound list from the pattern set so both hold the same objects.
            TacticSettingItems.Clear();
            // Numbering the model list first means the bound rows show the same Seq values,
            // because they are the same instances.
            ReSetItemSeqs(PatternSet.TacticSettings);
            foreach (var item in PatternSet.TacticSettings)
            {
                item.ImageDelete = m_ImageBuffer;
                TacticSettingItems.Add(item);
            }
        }

        //删除公式
        public void RemoveTacticItem(CPatternTacticSetting item)
        {
            // Removes the setting from both lists; renumbering the bound list also updates the
            // model objects, since they are shared.
            TacticSettingItems.Remove(item);
            PatternSet.TacticSettings.Remove(item);
            ReSetItemSeqs(TacticSettingItems);
        }

        //重排公式
        public void ResetTacticItems(List<CPatternTacticSetting> items)
        {
            // Adopts the caller's order, and the caller's list object itself becomes
            // PatternSet.TacticSettings, so later changes to that list also change the model.
            TacticSettingItems.Clear();
            foreach (var item in items)
            {
                TacticSettingItems.Add(item);
            }
            PatternSet.TacticSettings = items;
            ReSetItemSeqs(TacticSettingItems);
        }

        //上移公式
        public int MoveTacticItemUp(CPatternTacticSetting item)
        {
            // Returns the new index, or -1 when the item is already first or not in the list.
            int index = TacticSettingItems.IndexOf(item);
            if (index > 0)
            {
                moveTacticItem(index, index - 1, item);
                return index - 1;
            }
            return -1;
        }

        //下移公式
        public int MoveTacticItemDown(CPatternTacticSetting item)
        {
            // Returns the new index, or -1 when the item is already last or not in the list.
            int index = TacticSettingItems.IndexOf(item);
            if (index >= 0 && index < TacticSettingItems.Count - 1)
            {
                moveTacticItem(index, index + 1, item);
                return index + 1;
            }
            return -1;
        }

        private void moveTacticItem(int index, int newIndex, CPatternTacticSetting item)
        {
            // The model list is changed with RemoveAt/Insert at the same indexes, which keeps it
            // in step only while both lists have the same order.
            TacticSettingItems.Move(index, newIndex);
            PatternSet.TacticSettings.RemoveAt(index);
            PatternSet.TacticSettings.Insert(newIndex, item);
            ReSetItemSeqs(TacticSettingItems);
        }

        //添加公式
        public void AddTacticItem(CPatternTacticSetting item)
        {
            // A setting with the same StrategyCode replaces the existing one, and the new setting
            // goes to the end. Example: Seq 1, 2, 3 with a duplicate of Seq 2 becomes 1, 2 after
            // removal, and the new setting gets Seq 3.
            int index = TacticSettingItems.FindIndex((CPatternTacticSetting c) => { return string.Compare(c.StrategyCode, item.StrategyCode) == 0; });
            if (index >= 0)
            {
                RemoveTacticItem(TacticSettingItems[index]);  
            }
            // Seq must be assigned before the add, because SetItemSeq reads the current last row.
            SetItemSeq(TacticSettingItems, item);
            TacticSettingItems.Add(item);
            PatternSet.TacticSettings.Add(item);
        }
        #endregion

        #region 模式列表

        //删除模式
        public void RemovePatternItem(CPatternItem item)
        {
            // Removes the row, renumbers, deletes the stored pattern by name and author through
            // the service, and persists the new key order.
            PatternItems.Remove(item);
            ReSetItemSeqs(PatternItems);
            ServiceLocator.Current.GetInstance<IPatternCreatorService>().Remove(item.StrategyName, item.Author);
            SaveAsLast();
        }

        //批量删除模式
        public void RemovePatternItems(List<CPatternItem> items)
        {
            // One service instance is reused for every removal, and the list is renumbered once
            // after the loop instead of once per item.
            var srv = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            foreach (var item in items)
            {
                PatternItems.Remove(item);
                srv.Remove(item.StrategyName, item.Author);
            }
            ReSetItemSeqs(PatternItems);
            SaveAsLast();
        }

        //重排模式
        public void ResetPatternItems(List<CPatternItem> items)
        {
            // Replaces the rows with the caller's order, renumbers and persists it.
            PatternItems.Clear();
            foreach (var item in items)
            {
                PatternItems.Add(item);
            }
            ReSetItemSeqs(PatternItems);
            SaveAsLast();
        }

        public void AddPatternItem(CPatternItem item)
        {
            // A null item is ignored; otherwise it gets the next Seq and the delete icon and is
            // appended, with no SaveAsLast call.
            if (item == null)
            {
                return;
            }

            SetItemSeq(PatternItems, item);
            PatternItems.Add(item);
        }

        public void ReplacePatternItem(int index, CPatternItem newItem)
        {
            // Out-of-range indexes are ignored; the new item takes the old row's Seq and position,
            // so neighbouring rows need no renumbering.
            if (index < 0 || index >= PatternItems.Count)
            {
                return;
            }
            CPatternItem opld = PatternItems[index];
            newItem.Seq = opld.Seq;
            newItem.ImageDelete = m_ImageBuffer;
            PatternItems.RemoveAt(index);
            PatternItems.Insert(index, newItem);
        }

        public string LoadPatternItem(CPatternItem item)
        {
            // Loads the stored configuration of a listed pattern; it returns an error message when
            // the service has none and an empty string on success.
            var model = ServiceLocator.Current.GetInstance<IPatternCreatorService>()
                .GetStrategyItem(item, item.StrategyName, item.Author);
            if (model == null)
            {
                return "该模式配置文件不存在！";
            }
            // The list row's DataType overrides the one stored in the loaded configuration before
            // it is applied.
            model.PatternSet.DataType = item.DataType;
            LoadItemConfig(model);
            return string.Empty;
        }
        #endregion

        #region 重新生成到记忆

        public void BatchRecreatePatterns(BatchRecreateArgs args)
        {
            string errorMsg = string.Empty;
            // Shared across all items in the batch, so each tactic key is compiled at most once,
            // and a tactic that failed once fails at once for later patterns.
            var dtCompiledStatus = new Dictionary<string, bool>();
            foreach (var srcItem in args.SrcItems)
            {
                // Every source item ends up in exactly one of SuccessItems or ErrorMsgs.
                errorMsg = this.RecreatePattern(srcItem, dtCompiledStatus);
                if (string.IsNullOrEmpty(errorMsg))
                {
                    args.SuccessItems.Add(srcItem);
                }
                else
                {
                    args.ErrorMsgs.Add(errorMsg);
                }
            }
        }

        /// <summary>
        /// Runs the same checks as CreatStrategy against a stored pattern's configuration and saves
        /// it back; it returns an empty string on success or the first error found.
        /// </summary>
        private string RecreatePattern(CPatternItem item, Dictionary<string, bool> dtCompiledStatus)
        {
            var errMsg = string.Empty;
            var svcPattern = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            var svcTactic = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            var model = svcPattern.GetStrategyItem(item, item.StrategyName, item.Author);
            if (model == null)
            {
                return string.Format("模式[{0}]的配置获取失败！", item.StrategyName);
            }
            // These are the setting objects of the loaded model, so the parameter rewrite below
            // changes what gets saved.
            var settings = model.PatternSet.TacticSettings.Select((CPatternTacticSetting c) => { return c.TacticSetting; }).ToList();

            CompilerTacticsSpi spi = new CompilerTacticsSpi();
            // A batch (ERuleDT_BATCH) data type forbids price-type and volume-type parameters in
            // the tactics it depends on.
            bool bSum = model.PatternSet.DataType == NativeRuleDataType.ERuleDT_BATCH;
            //检查依赖
            foreach (var setting in settings)
            {
                //是不是存在
                var master = setting.Master;
                var tacticCode = master.Code;
                var fmModel = svcTactic.GetStrategy(tacticCode, true, setting.Master.Author);
                if (fmModel == null)
                {
                    errMsg = string.Format("模式[{0}]中公式{1}不存在！", item.StrategyName, tacticCode);
                    return errMsg;
                }
                //编译情况检查
                var masterKey = fmModel.Key;
                bool bCompileRet;
                if (!dtCompiledStatus.TryGetValue(masterKey, out bCompileRet))
                {
                    if (!fmModel.IsCompile)
                    {
                        // The key is marked as failed before compiling, so an early return below
                        // leaves it recorded as failed for the rest of the batch.
                        dtCompiledStatus[masterKey] = false;
                        var compileMsg = svcTactic.CompileFormula(spi, fmModel);
                        if (!string.IsNullOrEmpty(compileMsg))
                        {
                            errMsg = compileMsg;
                            return errMsg;
                        }
                        if (spi.IsHaveCompileError)
                        {
                            errMsg = string.Format("模式[{0}]中公式{1}编译失败：{2}", item.StrategyName, tacticCode, string.Join("; ", spi.ErrorMsgs.Select((torsafen.NativeLineErrorMsg c) => { return c.strMsg; })));
                            return errMsg;
                        }
                      
                    }
                    // Reached when the tactic was already compiled or compiled without errors.
                    dtCompiledStatus[masterKey] = true;
                }
                else if (!bCompileRet)
                {
                    // A key that failed earlier in this batch is reported without compiling it
                    // again.
                    errMsg = string.Format("模式[{0}]中公式{1}曾编译失败,不编译", item.StrategyName, tacticCode);
                    return errMsg;
                }

                //检查形参与实参匹配
                var native = TacticService.Instance.GetTactic(fmModel.NativeStrategyKey);
                if (native == null)
                {
                    errMsg = string.Format("模式[{0}]中公式源{1}不存在！", item.StrategyName, tacticCode);
                    return errMsg;
                }
                List<CTacticsParameter> paramsValue = new List<CTacticsParameter>();
                // Builds the parameter list from the declaration: values from the setting that
                // match on type and code are copied over, declared parameters with no match keep
                // their default, and setting parameters with no declaration are dropped.
                foreach (var paramItem in native.GetStrategyParam())
                {
                    var formal = new CTacticsParameter(paramItem);
                    var actual = setting.Parameters.Find((CTacticsParameter c) =>
                    {
                        return c.EqualTypeAndCode(paramItem);
                    });
                    if (actual != null)
                    {
                        formal.CopyData(actual);
                    }
                    // A side-type parameter must have enum items; for any parameter that has enum
                    // items, the current value must be one of them.
                    if (paramItem.enumList == null || paramItem.enumList.Length < 1)
                    {
                        if (CPatternItem.IsDefaultSideParam(paramItem.dataType, paramItem.strName))
                        {
                            errMsg = string.Format("模式[{2}]，公式{0}中方向型参数[{1}]不存在枚举项，生成失败，请修改或从依赖中删除此公式！",
                                tacticCode, formal.Desc, item.StrategyName);
                            return errMsg;
                        }
                    }
                    else if (!paramItem.enumList.Contains(formal.Value))
                    {
                        errMsg = string.Format("模式[{3}]，公式{0}中参数[{1}]枚举值[{2}]不存在，生成失败，请修改或重新添加此公式！",
                                tacticCode, formal.Desc, formal.Value, item.StrategyName);
                        return errMsg;
                    }
                    if (bSum)
                    {
                        //判断参数为当前商品时或是自定义商品，直接报错
                        if (CPatternItem.IsDefaultPriceParam(paramItem.dataType, paramItem.strName))
                        {
                            errMsg = string.Format("模式[{2}]数据源为叠加方式，不能含有价格类的参数，请删除或修改依赖公式{0}中的参数[{1}]！",
                                tacticCode, formal.Desc, item.StrategyName);
                            return errMsg;
                        }
                        if (CPatternItem.IsDefaultVolumeParam(paramItem.dataType, paramItem.strName, ETraderVolumeRule.UserDefVolume))
                        {
                            errMsg = string.Format("模式[{2}]数据源为叠加方式，不能含有手数类的参数，请删除或修改依赖公式{0}中的参数[{1}]！",
                                tacticCode, formal.Desc, item.StrategyName);
                            return errMsg;
                        }
                    }
                    paramsValue.Add(formal);
                }
                // The setting's parameters are replaced by the rebuilt list that matches the
                // declaration.
                setting.Parameters = paramsValue;
            }
            // The dependency existence check and the signed-tactic check run only for items whose
            // IsVerify is false.
            if (!item.IsVerify)//非签名
            {
                //判断依赖公式是否均存在
                List<torsafen.CNativeStrategyKey> noExists = new List<torsafen.CNativeStrategyKey>();
                // Codes that cannot be resolved are collected into noExists, and any found one
                // fails the item with the formatted key list.
                var realIds = svcTactic.GetStrategyIDsByCodes(settings.Select((CTacticSetting c) => { return c.Master.NativeStrategyKey; }).ToList(), true, noExists);

                if (noExists.Count > 0)
                {
                    return string.Format("模式[{1}]请删除不存在的依赖公式:{0}", string.Join(", ", CommonHelper.FormatStrategyKeyList(noExists)), item.StrategyName);
                }

                //判断需不需要创建公式，主要检查假如最外层有签名公式
                var errMsgTac = TacticService.Instance.CheckCreateModelWithRelativeIDs(realIds);
                if (!string.IsNullOrEmpty(errMsgTac))
                {
                    return errMsgTac;
                }
            }
            // Saved with no line items and the pattern set taken from the loaded model; the list
            // item is passed to identify the existing entry.
            svcPattern.AddOrUpdate(new CPatternCreatorItem(new List<CStrategyCreatorLineItem>(), model.PatternSet), item);
            return errMsg;
        }

        #endregion

        /// <summary>
        /// Checks the current tactic settings and saves the current pattern set; it returns an
        /// empty string on success or the first error message. Unlike RecreatePattern, it rejects
        /// signed (Verify) tactics and compiles without a shared cache.
        /// </summary>
        public string CreatStrategy(bool cover)
        {
            string ret = string.Empty;
            var svcPattern = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            var svcTactic = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            if (string.IsNullOrEmpty(ret))
            {
                // Settings are taken in the order of the bound list.
                var settings = TacticSettingItems.Select((CPatternTacticSetting c) => { return c.TacticSetting; }).ToList();

                //检查依赖
                CompilerTacticsSpi spi = new CompilerTacticsSpi();
                bool bSum = DataType == NativeRuleDataType.ERuleDT_BATCH;
                foreach (var setting in settings)
                {
                    //是不是存在
                    var master = setting.Master;
                    var tacticCode = master.Code;
                    if (master.Verify)
                    {
                        ret = string.Format("不能使用签名公式{0}生成模式！", tacticCode);
                        return ret;
                    }
                    var model = svcTactic.GetStrategy(tacticCode, true, setting.Master.Author);
                    if (model == null)
                    {
                        ret = string.Format("公式{0}不存在！", tacticCode);
                        return ret;
                    }
                    //编译情况检查
                    if (!model.IsCompile)
                    {
                        // Compiled only when the tactic is not yet compiled; an error message from
                        // the call or compile errors in spi stop the save.
                        var compileMsg = svcTactic.CompileFormula(spi, model);
                        if (!string.IsNullOrEmpty(compileMsg))
                        {
                            ret = compileMsg;
                            return ret;
                        }
                        if (spi.IsHaveCompileError)
                        {
                            ret = string.Format("公式{0}编译失败：{1}", tacticCode, string.Join("; ", spi.ErrorMsgs.Select((torsafen.NativeLineErrorMsg c) => { return c.strMsg; })));
                            return ret;
                        }
                    }


                    //检查形参与实参匹配
                    List<CTacticsParameter> paramsValue = new List<CTacticsParameter>();
                    // Applies the same parameter rules as RecreatePattern, with the declaration
                    // taken from the model's NativeStrategy.
                    foreach (var paramItem in model.NativeStrategy.GetStrategyParam())
                    {
                        var formal = new CTacticsParameter(paramItem);
                        var actual = setting.Parameters.Find((CTacticsParameter c) =>
                        {
                            return c.EqualTypeAndCode(paramItem);
                        });
                        if (actual != null)
                        {
                            formal.CopyData(actual);
                        }
                        if (paramItem.enumList == null || paramItem.enumList.Length < 1)
                        {
                            if (CPatternItem.IsDefaultSideParam(paramItem.dataType, paramItem.strName))
                            {
                                ret = string.Format("公式{0}中方向型参数[{1}]不存在枚举项，生成失败，请修改或从依赖中删除此公式！",
                                    tacticCode, formal.Desc);
                                return ret;
                            }
                        }
                        else if (!paramItem.enumList.Contains(formal.Value))
                        {
                            ret = string.Format("公式{0}中参数[{1}]枚举值[{2}]不存在，生成失败，请修改或重新添加此公式！",
                                    tacticCode, formal.Desc, formal.Value);
                            return ret;
                        }
                        if (bSum)
                        {
                            //判断参数为当前商品时或是自定义商品，直接报错
                            if (CPatternItem.IsDefaultPriceParam(paramItem.dataType, paramItem.strName))
                            {
                                ret = string.Format("模式数据源为叠加方式，不能含有价格类的参数，请删除或修改依赖公式{0}中的参数[{1}]！",
                                    tacticCode, formal.Desc);
                                return ret;
                            }
                            if (CPatternItem.IsDefaultVolumeParam(paramItem.dataType, paramItem.strName, ETraderVolumeRule.UserDefVolume))
                            {
                                ret = string.Format("模式数据源为叠加方式，不能含有手数类的参数，请删除或修改依赖公式{0}中的参数[{1}]！",
                                    tacticCode, formal.Desc);
                                return ret;
                            }
                        }
                        paramsValue.Add(formal);
                    }
                    setting.Parameters = paramsValue;
                }

                //判断依赖公式是否均存在
                List<torsafen.CNativeStrategyKey> noExists = new List<torsafen.CNativeStrategyKey>();
                // Resolves every dependency key; any key that is not found blocks the save with a
                // list of the missing ones.
                var realIds = svcTactic.GetStrategyIDsByCodes(settings.Select((CTacticSetting c) => { return c.Master.NativeStrategyKey; }).ToList(), true, noExists);

                if (noExists.Count > 0)
                {
                    return string.Format("请删除不存在的依赖公式:{0}", string.Join(", ", CommonHelper.FormatStrategyKeyList(noExists)));
                }

                //判断需不需要创建公式，主要检查假如最外层有签名公式
                ret = TacticService.Instance.CheckCreateModelWithRelativeIDs(realIds);
                if (!string.IsNullOrEmpty(ret))
                {
                    return ret;
                }

                //保存配置文件
                PatternSet.ModifyTime = DateTime.Now;
                // With cover set, an existing row whose name equals the pattern name (checked with
                // an empty author) is updated in place and passed as the entry to overwrite;
                // otherwise null is passed.
                var oldPattern = cover ? PatternItems.FirstOrDefault((CPatternItem c) => { return c.EqualName(PatternSet.StrategyName, ""); }) : null;
                if (oldPattern != null)
                {
                    oldPattern.Update(PatternSet);
                }
                svcPattern.AddOrUpdate(new CPatternCreatorItem(new List<CStrategyCreatorLineItem>(), PatternSet), oldPattern);
            }
            return ret;
        }
      
        //初始化的时候，当添加或者替换的时候，重新排序
        public void SetItemSeq(IEnumerable<IBindModel> items, IBindModel model)
        {
            // The next Seq is the last row's Seq plus one, or 1 for an empty list; for example, a
            // last Seq of 4 gives 5. It must run before the model is added, and it also attaches
            // the delete icon.
            var seqItem = items.LastOrDefault();
            int repSeq = seqItem == null ? 1 : (seqItem.Seq + 1);
            model.Seq = repSeq;
            model.ImageDelete = m_ImageBuffer;
        }

        public void ReSetItemSeqs(IEnumerable<IBindModel> items)
        {
             // Numbers items 1..n in enumeration order, whatever Seq values they had before.
             int repSeq = 1;
            foreach (var item in items)
            {
                item.Seq = repSeq++;
            }
        }

        public void LoadItemConfig(CPatternCreatorItem firstItem)
        {
            // Values are copied into the existing pattern set, then the goods-term panel is
            // refreshed to show them.
            PatternSet.UpdateSetting(firstItem.PatternSet);
            GoodsTermSettingViewModel.RefreshUI();
            PatternSet.StrategyName = firstItem.PatternSet.StrategyName;
            // The loaded list object is adopted as is and must be set before InitItems, which
            // rebuilds the bound rows from it.
            PatternSet.TacticSettings = firstItem.PatternSet.TacticSettings;
            InitItems();
        }

        public void ExportConfigs(string path)
        {
            // Exports the pattern being edited, with empty line items, to the given path.
            ServiceLocator.Current.GetInstance<IPatternCreatorService>().ExportItem(path,
                                new CPatternCreatorItem(new List<CStrategyCreatorLineItem>(), PatternSet));
        }

        public void ExportItem(string path, List<CPatternItem> patternItems, bool bOwnerExport)
        {
            List<string> errorMessages = new List<string>();
            // patternItems must hold at least one item, since First throws on an empty list; the
            // first item goes to the exact path given.
            var errMsg = ServiceLocator.Current.GetInstance<IPatternCreatorService>().ExportItem(path, patternItems.First(), bOwnerExport);
            if (!string.IsNullOrEmpty(errMsg))
            {
                errorMessages.Add(patternItems.First().StrategyName + errMsg);
            }
            if (patternItems.Count > 1)
            {
                // Every further item is written next to the first, under a file name built from
                // its StrategyName.
                string parent = System.IO.Path.GetDirectoryName(path);
                foreach (var item in patternItems.GetRange(1, patternItems.Count - 1))
                {
                    errMsg = (ServiceLocator.Current.GetInstance<IPatternCreatorService>().ExportItem(getExportFilePath(parent, item.StrategyName, bOwnerExport), item, bOwnerExport));
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        errorMessages.Add(item.StrategyName + errMsg);
                    }
                }
            }
            if (errorMessages.Count > 0)
            {
                // All collected errors, each prefixed with the pattern name, are shown once in a
                // single warning message box.
                ClientMessage.ShowMessage("导出模式错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Join("; ", errorMessages));
            }
        }
        private string getExportFilePath(string dir, string code, bool bOwnerExport)
        {
            // The extension depends on bOwnerExport; a free name is found by adding a counter.
            // Example: with A.pccf and A_1.pccf present, the code A gives A_2.pccf.
            string ext = bOwnerExport ? ".piocf" : ".pccf";
            var path = System.IO.Path.Combine(dir, code + ext);
            if (!System.IO.File.Exists(path))
            {
                return path;
            }
            int i = 1;
            do
            {
                path = System.IO.Path.Combine(dir, string.Format("{0}_{1}{2}", code, i++, ext));
            } while (System.IO.File.Exists(path));
            return path;
        }

        public void ToPatternShop()
        {
            // Opens the shop page for the model category through CommonHelper.
            CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.model);
        }

        #endregion
        
        /// <summary>
        /// Filled once in the constructor and shared by every row's ImageDelete.
        /// </summary>
        private byte[] m_ImageBuffer;
    }
}
