using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Columns;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Tactic;
using DalnoTia.Modules.Interfaces.TradeUnit;
using torsafen;


namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    ///     股指期货日内设置Model
    /// </summary>
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region 数据源的增删改查

        private void BatchSetDataSource_Executed()
        {
            var lsUnits =
                ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (lsUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var firstUnit = lsUnits.First();
            // The first selected unit is the template. Its goods settings supply the list that is
            // covered, appended or removed on the others.
            firstUnit.SelectedGoodsIDList.Sort();

            // The template unit is left out of its own target list, so an operation never applies
            // to the unit the goods came from.
            var tradeUnitsCanOp =
                TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.PatternUnit.ID).ToList();
            if (tradeUnitsCanOp.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var applyUnits = new List<TradeUnitIDNamePair>(tradeUnitsCanOp.Count);
            foreach (var tu in tradeUnitsCanOp)
            {
                applyUnits.Add(
                    new TradeUnitIDNamePair(tu.DataObject.ID, tu.DataObject.ShowName, string.Join(",", tu.DataObject.GetGoodsAndTerms())));
            }
            var applyUC = new ApplyToTradeUnitsUC();
            var vm = applyUC.ViewModel;
            vm.Reset(applyUnits, false, EAddType.Add, true);
            var serviceModule = ServiceLocator.Current.GetInstance<IModuleService>();
            if (serviceModule.DialogUserControl(applyUC, new FormOptions("批量应用", applyUC.Size)) != DialogResult.OK)
            {
                return;
            }

            var lsApplyUnits = new List<PatternUnitModel>();
            foreach (var tradeunit in vm.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    var tu = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (tu != null)
                    {
                        lsApplyUnits.Add(tu.DataObject);
                    }
                }
            }
            if (lsApplyUnits.Count < 1)
            {
                return;
            }

            // The workspace is marked changed before the switch runs. An unknown add type still
            // returns after marking it.
            WorkspaceIsChanged = true;

            // Only goods created by the algorithm are carried over. Manually entered contracts on
            // the template are never copied or used to match removals.
            var equalGoods =
                firstUnit.ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.Formular).ToList();

            switch (vm.AddType)
            {
                default:
                    return;
                case EAddType.Cover:
                    CoverTradeGoods(lsApplyUnits, equalGoods);
                    break;
                case EAddType.Add:
                    AppendTradeGoods(lsApplyUnits, equalGoods);
                    break;
                case EAddType.Delete:
                    RemoveTradeGoods(lsApplyUnits, equalGoods);
                    break;
            }
        }

        private void CoverTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,
            bool ignoreMainSame = false)
        {
            foreach (PatternUnitModel operateUnit in tradeunitlist)
            {
                // All targets are cleared before anything is appended. A failed clear is reported,
                // but the unit still takes part in the append that follows.
                NativeError retErr = PatternHighFreqService.ClearTradeGoods(operateUnit);
                if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(
                        string.Format("在代理单元:{0}上清空商品合约链失败，原因:{1}",
                            operateUnit.ShowName, retErr.note),
                        "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            // An empty list only clears the targets. The code ids are still sent so that listeners
            // see the emptied chains.
            if (lsGoods.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);
                foreach (var item in tradeunitlist)
                {
                    // The adjustment runs only after the append has finished for every unit.
                    PatternHighFreqService.AdjustTradeGoods(item);
                }
            }
            else
            {
                SendCodeId();
            }
        }

        private void AppendTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,
            bool ignoreMainSame = false)
        {
            // An empty list returns early, so neither the algorithm settings nor the code ids are
            // pushed.
            if (lsGoods.Count == 0)
            {
                return;
            }
            foreach (PatternUnitModel operateUnit in tradeunitlist)
            {
                List<GoodsSettingModel> lsDefaultGoods = lsGoods;
                //若主力合约相同，则设置对象为主力合约
                if (ignoreMainSame)
                {
                    int nMainIdx = operateUnit.Goods.FindIndex(delegate(TradeGoodsModel c) { return c.Source == eTradeGoodsSource.Formular; });
                    // The unit's own algorithm-sourced contract is the reference. Without one, the
                    // first incoming setting is used.
                    GoodsSettingModel mainGoods = nMainIdx >= 0
                        ? operateUnit.Goods[nMainIdx].GoodsSetting
                        : lsGoods.First();
                    // Only settings whose data range differs from the reference's, or the
                    // reference itself, are kept for this unit.
                    lsDefaultGoods = lsGoods.Where(c => (c == mainGoods) ||
                                                 (c.DataRangeSetting.DataRange.CheckChange(
                                                     mainGoods.DataRangeSetting.DataRange,
                                                     EDataRangeCopyFlag.Range)))
                        .ToList();
                }

                //批量应用,默认加载已存在的设置
                if (lsDefaultGoods.Count >= 1)
                {
                    NativeError retErr = PatternHighFreqService.AppendTradeGoodsItems(operateUnit, lsDefaultGoods);
                    if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("在代理单元:{0}上插入合约失败，原因:{1}",
                                operateUnit.ShowName, retErr.note),
                            "提示", MessageButton.OK, MessageIcon.Information);
                    }

                    //检查是否需要设置时间参数
                    PatternHighFreqService.CheckResetAlgoEnable(operateUnit);
                }
            }
            // The algorithm settings are applied once for the whole list, after every unit has
            // been appended to.
            PatternHighFreqService.SetAlgoSetting(tradeunitlist);
            SendCodeId();
        }

        private void RemoveTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            foreach (var operateUnit in tradeunitlist)
            {
                foreach (var gs in lsGoods)
                {
                    RemoveTradeGoods(operateUnit, gs);
                }
            }
            SendCodeId();
        }

        //删除算法生成的交易品种
        private void RemoveTradeGoods(PatternUnitModel tradeunit, GoodsSettingModel setting)
        {
            List<TradeGoodsModel> lsMatched = tradeunit.FindGoods(setting);
            foreach (TradeGoodsModel goodsModel in lsMatched)
            {
                // Manually entered contracts are never removed, even when FindGoods matches them.
                if (goodsModel.Source != eTradeGoodsSource.User)
                {
                    NativeError retErr = PatternHighFreqService.RemoveTradeGoods(tradeunit, goodsModel.ID);
                    if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("在代理单元:{0}上删除合约:{1}失败，原因:{2}",
                                tradeunit.ShowName, goodsModel.Code, retErr.note),
                            "提示", MessageButton.OK, MessageIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        ///     删除数据源
        /// </summary>
        private void DeleteDataSource_Executed()
        {
            var lsList = new List<KeyValuePair<PatternUnitModel, int>>();
            foreach (var goodsModel in SelectedTradeUnits)
            {
                //排除公式数据源
                if (goodsModel.GoodsID >= 0 && goodsModel.DataObject.Loaded &&
                    goodsModel.Source != eTradeGoodsSource.User)
                {
                    lsList.Add(new KeyValuePair<PatternUnitModel, int>(goodsModel.DataObject, goodsModel.GoodsID));
                }
            }
            if (lsList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }

            var ret = MessageBoxService.ShowMessage("确定要删除选中的数据源？",
                "确认删除", MessageButton.OKCancel, MessageIcon.Question);
            if (ret == MessageResult.OK)
            {
                foreach (var obj in lsList)
                {
                    // The return value is ignored here, so a failed removal is not reported.
                    PatternHighFreqService.RemoveTradeGoods(obj.Key, obj.Value);
                }

                WorkspaceIsChanged = true;
            }
        }

        #endregion

        #region 策略属性

        private void EditorTactics_Executed()
        {
            List<PatternTreeUnitModel> tradeUnits =
                ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var lsCodes = new Dictionary<StrategyCodeKey, bool>();
            foreach (var operateUnit in tradeUnits)
            {
                foreach (TradeFormularModel formula in operateUnit.DataObject.Formulars)
                {
                    var key = new StrategyCodeKey {Code = formula.Code, Author = formula.Author};
                    // The key is code plus author, so the same strategy used by several units
                    // opens only one editor.
                    if (!lsCodes.ContainsKey(key))
                    {
                        lsCodes.Add(key, true);
                    }
                }
            }
            if (lsCodes.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var serviceModule = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (var key in lsCodes)
            {
                serviceModule.ShowTacticEditor(key.Key.Code, key.Key.Author);
            }
        }

        /// <summary>
        ///     所有代理共有参数
        /// </summary>
        private void ParamSetting_Executed()
        {
            var tradeUnits =
                ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Units are ordered by Seq, and the lowest one supplies the rule property, the
            // settings and the running state for the dialog.
            tradeUnits.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var operateUnit = tradeUnits.First();

            CNativeTradeRuleProperty ruleProperty =
                TacticService.Instance.GetTradeRuleProerty(operateUnit.DataObject.PatternCode, true,
                    operateUnit.DataObject.PatternAuthor);
            if (ruleProperty == null)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var uc = new PatternParamSettingUC();
            // The settings list holds the objects the dialog edits. The publish below reads the
            // values after the dialog closes.
            List<CTacticSetting> tacticSettings =
                operateUnit.DataObject.Formulars.Select(c => c.TacticSetting)
                    .ToList();

            uc.Init(new CPatternItem(ruleProperty), tacticSettings, false, operateUnit.RunStatuRunning,
                true, false, true);

            if (
                ServiceLocator.Current.GetInstance<IModuleService>()
                    .DialogUserControl(uc,
                        new FormOptions(operateUnit.DataObject.PatternCode + " 参数设置", uc.Size) {NoResize = false}) ==
                DialogResult.OK)
            {
                //动态修改算法参数
                if (operateUnit.RunStatuRunning &&
                    uc.IsDynamicModify)
                {
                    try
                    {
                        var TradeUnitVars =
                            ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        if (TradeUnitVars != null)
                        {
                            foreach (var setting in tacticSettings)
                            {
                                // A strategy with no parameters is skipped, as is one without a
                                // creation source name.
                                if (setting.Parameters.Count>=1)
                                {
                                    string SourceName = PatternHighFreqService.GetCreateSource(operateUnit.DataObject.ID,
                                        setting.StrategyCode);
                                    if (!string.IsNullOrEmpty(SourceName))
                                    {
                                        TradeUnitVars.publishParamChangeEvent(SourceName,
                                            setting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
                PatternHighFreqService.SaveItem(operateUnit.DataObject);
            }
        }

        #endregion

        /// <summary>
        ///     代理模板设置
        /// </summary>
        private void PatternSetting_Executed()
        {
            // The unit needs at least one contract, because Goods[0] supplies the data range used
            // below.
            var tradeUnits = ReadSelectedTradeTreeUnits(false, false)
                .Where(
                    c => c.DataObject.Loaded && c.DataObject.EnablePatternDataSource && c.DataObject.Goods.Count > 0)
                .ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            tradeUnits.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var operateUnit = tradeUnits.First();
            CNativeTradeRuleProperty ruleProperty =
                TacticService.Instance.GetTradeRuleProerty(operateUnit.DataObject.PatternCode, true,
                    operateUnit.DataObject.PatternAuthor);
            if (ruleProperty == null)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The range is copied so that changing it to latest bars does not alter the unit's own
            // setting.
            var symbolSetting = new CPatternSet
            {
                DataRangeSetting =
                    new DataRangeSetting(operateUnit.DataObject.Goods[0].GoodsSetting.DataRangeSetting),
                    BeginBar = (int)operateUnit.DataObject.StrategyTradeSetting.TradeSetting.SignalBeginBar,
                    MaxTradeCount = (int)operateUnit.DataObject.StrategyTradeSetting.TradeSetting.MaxTradeCount,
            };
            symbolSetting.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            symbolSetting.DataRangeSetting.SampleValue = operateUnit.DataObject.PatternSample;
            // The sample value has to be set before it is converted into the data range.
            symbolSetting.DataRangeSetting.SampleSettingToDataRange(true);

            ServiceLocator.Current.GetInstance<IModuleService>()
                .ShowPatternSettingUC(new CPatternItem(ruleProperty), symbolSetting, true);
        }

        /// <summary>
        ///     基础合约事件发布
        /// </summary>
        public void SendEventItem(List<UnitNameItem> items)
        {
            //创建发送源
            var tradeUnitVars =
                ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
            // Only a pattern tree unit can be the source. Any other current unit, or none at all,
            // ends the method before anything is published.
            var tu = (CurrentTradeUnit as PatternTreeUnitModel)?.DataObject;
            if (tu == null)
            {
                return;
            }
            var source = new List<string> {tu.UnitName};
            var dict = new Dictionary<string, string>();

            //发布事件趋势颜色指标.UnitName
            foreach (var item in items)
            {
                // The dictionary is reused for every item, so each publish carries only the
                // current item's single group/unit pair.
                dict.Clear();
                dict.Add(item.GroupName, item.UnitName);
                tradeUnitVars.publishEvent(item.WorkSpaceName, dict, source);
            }
        }

        /// <summary>
        ///     已分配资金管理设置
        /// </summary>
        public void SendParamEvent(List<CPatternHighFreqInfo> lsInfos, CPatternHighFreqParamSetting setting)
        {
            var source = new List<string>
                {
                    setting.PatternUnit.UnitName
                };

            //创建发送源
            var tradeUnitVars =
                ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            //趋势颜色指标参数整理
            var dictSetting = new Dictionary<string, List<CTacticsParameter>>();
            List<CTacticsParameter> lsParams = null;
            foreach (var param in setting.Parameters)
            {
                // Parameters are grouped by EventName so each event is published once per info
                // with all of its keys. For example, three parameters over two event names give
                // two publishes per info.
                if (!dictSetting.TryGetValue(param.EventName, out lsParams))
                {
                    dictSetting.Add(param.EventName, lsParams = new List<CTacticsParameter>());
                }
                lsParams.Add(param);
            }

            //发布事件
            foreach (var info in lsInfos)
            {
                foreach (var kv in dictSetting)
                {
                    var dict = new Dictionary<string, string>();
                    dict["资金账户"] = info.Account;
                    dict["合约代码"] = info.GoodsCode;
                    dict["操作源"] = info.Source;
                    foreach (var param in kv.Value)
                    {
                        // Parameters sharing an EventKey collapse to one entry, so the last one
                        // wins. A parameter EventKey equal to one of the three fixed keys replaces
                        // the account, code or source value.
                        dict[param.EventKey] = param.Value;
                    }
                    tradeUnitVars.publishEvent(kv.Key, dict, source);
                }
            }
        }
    }
}
