/*
 * Converts a research unit into other models: trade-unit and stock-unit models, native profile and
 * solution settings, optimization arguments and report arguments. Every converter reads the main
 * goods first, when present, and then every child goods, so in each output list the main entry
 * comes before the children. ReadNativeArgOptimize keeps a built CNativeArgOptimize on the unit
 * and reuses it. It rebuilds it only when none is stored yet or when IsDataLayerInfoChange is
 * true. It returns both the current instance and the one it replaced through
 * ResearchUnitOptimizeInfo.
 */
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Services
{
    public static class ResearchUnitModelExtension
    {
        /// <summary>
        /// Assigns the account and trade settings by reference and carries each goods' Selected
        /// flag over. With onlyUserLayer false every child is kept. With onlyUserLayer true,
        /// children whose Source is Formular are dropped. Each tactic becomes one
        /// TradeFormularModel.
        /// </summary>
        public static TradeUnitModel ConvertToTradeUnit(this ResearchUnitModel researchUnitModel, bool onlyUserLayer = false)
        {
            TradeUnitModel newUnit = new TradeUnitModel();
            newUnit.UnitName = researchUnitModel.UnitName;
            newUnit.GroupName = researchUnitModel.GroupName;
            newUnit.StrategyTradeSetting.BaseAccountSetting = researchUnitModel.BaseAccountSetting;
            newUnit.StrategyTradeSetting.TradeSetting = researchUnitModel.TacticTradeSetting;
            if (researchUnitModel.Main != null)
            {
                TradeGoodsModel newMain = new TradeGoodsModel(researchUnitModel.Main.GoodsSetting) { Selected = researchUnitModel.Main.Selected };
                newUnit.Goods.Add(newMain);
            }
            foreach (var item in researchUnitModel.Childs)
            {
                // Example: with onlyUserLayer true, a child with Source Formular fails the test
                // and is skipped, while any other source is added; with onlyUserLayer false the
                // first operand is true and every child passes.
                if (!onlyUserLayer || item.Source != eTradeGoodsSource.Formular)
                {
                    TradeGoodsModel newChild = new TradeGoodsModel(item.GoodsSetting) { Selected = item.Selected };
                    newUnit.Goods.Add(newChild);
                }
            }
            foreach (var item in researchUnitModel.Tactics)
            {
                newUnit.Formulars.Add(new TradeFormularModel(item));
            }
            return newUnit;
        }

        /// <summary>
        /// Unlike ConvertToTradeUnit, the children are nested under the single main entry's Childs,
        /// so newUnit.Goods ends up with exactly one item. Selected flags are not carried over.
        /// </summary>
        public static StockUnitModel ConvertToStockUnit(this ResearchUnitModel researchUnitModel, bool onlyUserLayer = false)
        {
            StockUnitModel newUnit = new StockUnitModel();
            newUnit.WorkSpaceName = researchUnitModel.FileName;
            // The main entry is created even when Main is null; in that case the goods setting is
            // passed as null.
            StockUnitGoodsModel main = new StockUnitGoodsModel(researchUnitModel.Main != null ? researchUnitModel.Main.GoodsSetting : null, null);
            main.ProgramTradeSetting.Update(researchUnitModel.TacticTradeSetting);
            newUnit.Goods.Add(main);
            foreach (var item in researchUnitModel.Childs)
            {
                if (!onlyUserLayer || item.Source != eTradeGoodsSource.Formular)
                {
                    main.Childs.Add(new StockGoodsModel(item.GoodsSetting));
                }
            }
            foreach (var item in researchUnitModel.Tactics)
            {
                newUnit.Formulars.Add(new StockFormularModel(item));
            }
            newUnit.BaseAccountSetting = researchUnitModel.BaseAccountSetting;
            newUnit.TacticTradeSetting = researchUnitModel.TacticTradeSetting;
            return newUnit;
        }

        /// <summary>
        /// Builds one NativeInstrumentInfo per goods, with the main goods first and then every
        /// child, with no onlyUserLayer filtering. Each entry takes its layer flag, data range and
        /// instrument trade setting from that goods' setting.
        /// </summary>
        public static NativeTradeSlnProfile ConvertToProfile(this ResearchUnitModel researchUnitModel)
        {
            NativeTradeSlnProfile Profile = new NativeTradeSlnProfile();
            Profile.stratTradeSetting = researchUnitModel.TacticTradeSetting.ConvertToNativeStrategyTradeSetting(null);
            List<NativeInstrumentInfo> infos = new List<NativeInstrumentInfo>();


            if (researchUnitModel.Main != null)
            {
                NativeDataRange range = researchUnitModel.Main.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(researchUnitModel.Main.GoodsSetting.KChartGoodsDataSetting, false, true);
                // For a Finished unit with both finished timestamps non-zero, the configured range
                // is replaced by an explicit begin/end range. The Unix-millisecond stamps are
                // turned into DateTime and then into time_t values: RangeValue gets the start and
                // RangeUnit gets the end. If either stamp is 0, the range from ConverToNative is
                // kept unchanged.
                if (researchUnitModel.UnitStatus == EResearchUnitStatus.Finished && researchUnitModel.Main.GoodsSetting.DataRangeSetting.FinishedStart != 0 && researchUnitModel.Main.GoodsSetting.DataRangeSetting.FinishedEnd != 0)
                {
                    range.RangeType = NativeDataRangeType.BEGINEND;
                    var start = NormalCommon.UnixMillTimeToDateTime(researchUnitModel.Main.GoodsSetting.DataRangeSetting.FinishedStart);
                    var end = NormalCommon.UnixMillTimeToDateTime(researchUnitModel.Main.GoodsSetting.DataRangeSetting.FinishedEnd);
                    range.RangeValue = NormalCommon.DateTimeToTimett(start);
                    range.RangeUnit = NormalCommon.DateTimeToTimett(end);
                }
                infos.Add(new NativeInstrumentInfo
                {
                    layerFlag = researchUnitModel.Main.GoodsSetting.KChartGoodsDataSetting.GetLayerFlag(),
                    dataRange = range,
                    instrumentTradeSetting = researchUnitModel.Main.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(),
                });
            }
            // Children get the same finished-range override as the main goods, each checked
            // against its own FinishedStart and FinishedEnd.
            foreach (var item in researchUnitModel.Childs)
            {
                NativeDataRange range = item.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(item.GoodsSetting.KChartGoodsDataSetting, false, true);
                if (researchUnitModel.UnitStatus == EResearchUnitStatus.Finished && item.GoodsSetting.DataRangeSetting.FinishedStart != 0 && item.GoodsSetting.DataRangeSetting.FinishedEnd != 0)
                {
                    range.RangeType = NativeDataRangeType.BEGINEND;
                    var start = NormalCommon.UnixMillTimeToDateTime(item.GoodsSetting.DataRangeSetting.FinishedStart);
                    var end = NormalCommon.UnixMillTimeToDateTime(item.GoodsSetting.DataRangeSetting.FinishedEnd);
                    range.RangeValue = NormalCommon.DateTimeToTimett(start);
                    range.RangeUnit = NormalCommon.DateTimeToTimett(end);
                }
                infos.Add(new NativeInstrumentInfo
                {
                    layerFlag = item.GoodsSetting.KChartGoodsDataSetting.GetLayerFlag(),
                    dataRange = range,
                    instrumentTradeSetting = item.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(),
                });
            }

            Profile.instrumentInfos = infos.ToArray();

            return Profile;
        }

        /// <summary>
        /// Iterates Main then Childs in the same order and with the same lack of filtering as
        /// ConvertToProfile. So instrumentTradeSettings[i] describes the same goods as
        /// instrumentInfos[i] of a profile built from the same unit.
        /// </summary>
        public static NativeTradeSlnSetting ConvertToSnSetting(this ResearchUnitModel researchUnitModel)
        {
            NativeTradeSlnSetting snSetting = new NativeTradeSlnSetting();
            snSetting.stratTradeSetting = researchUnitModel.TacticTradeSetting.ConvertToNativeStrategyTradeSetting(null);
            var instrumentTradeSettings = new List<NativeInstrumentTradeSetting>();
            if (researchUnitModel.Main != null)
            {
                instrumentTradeSettings.Add(researchUnitModel.Main.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting());
            }
            foreach (var item in researchUnitModel.Childs)
            {
                instrumentTradeSettings.Add(item.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting());
            }

            snSetting.instrumentTradeSettings = instrumentTradeSettings.ToArray();

            return snSetting;
        }

        public static NativeArgOptProfile ConvertToArgOptProfile(this ResearchUnitModel researchUnitModel, string workSpaceName)
        {
            return researchUnitModel.OptimizeSetting.ConvertToNativeArgOptimize(workSpaceName
                , researchUnitModel.ReportCalcSetting, researchUnitModel.TacticTradeSetting);
        }

        /// <summary>
        /// Builds report arguments from the unit's names, goods, optimize settings and its stored
        /// optimize view information and task id.
        /// </summary>
        public static COptimizeRptArgs ConvertToRptArgs(this ResearchUnitModel researchUnitModel)
        {
            var newRptArgs = new COptimizeRptArgs(researchUnitModel.GroupName
                , researchUnitModel.UnitName
                , ReadOptimizeTradeGoodList(researchUnitModel)
                , (CNativeTradeSolution)null //这里不需要NativeSlnSetting
                , researchUnitModel.OptimizeSetting
                , researchUnitModel.ReportCalcSetting
                , researchUnitModel.TacticTradeSetting)
            {
                Target = researchUnitModel.OptimizeViewInfo.nTarget,
                TargetDesc = researchUnitModel.OptimizeViewInfo.TargetDesc,
                TaskStateDesc = researchUnitModel.OptimizeViewInfo.TaskStateDesc,
                TaskID = researchUnitModel.OptimizeTaskID
            };
            // Must follow the object initializer, because TaskID is only set there and this call
            // propagates it to the children.
            newRptArgs.CopyTaskIdToChilds();
            newRptArgs.ViewInfo.ResultCount = researchUnitModel.OptimizeViewInfo.ResultCount;
            return newRptArgs;
        }

        /// <summary>
        /// Feeds ConvertToRptArgs. Unlike ConvertToTradeUnit, it copies no Selected flag and keeps
        /// every child regardless of source.
        /// </summary>
        private static List<TradeGoodsModel> ReadOptimizeTradeGoodList(ResearchUnitModel researchUnitModel)
        {
            List<TradeGoodsModel> goodsList = new List<TradeGoodsModel>();
            if (researchUnitModel.Main != null)
            {
                goodsList.Add(new TradeGoodsModel(researchUnitModel.Main.GoodsSetting));
            }
            foreach (var item in researchUnitModel.Childs)
            {
                goodsList.Add(new TradeGoodsModel(item.GoodsSetting));
            }
            return goodsList;
        }
        /// <summary>
        /// 用在优化开始之前,获取要发送给优化器的交易单元参数
        /// </summary>
        public static ResearchUnitOptimizeInfo ReadNativeArgOptimize(this ResearchUnitModel researchUnitModel, string workSpaceName)
        {
            ///获取优化要用的交易单元参数
            CNativeArgOptimize oldNativeArgOptimize = researchUnitModel.NativeArgOptimize;
            // Both locals start as the cached instance. The branches below decide which one is
            // reported as new and which as replaced.
            CNativeArgOptimize newNativeArgOptimize = researchUnitModel.NativeArgOptimize;
            // First call: nothing is cached, so a new instance is built from ConvertToProfile and
            // the optimize settings and stored. The old value stays null, and the current
            // DataLayerInfo is recorded in MemmoryDataLayerInfo.
            if (researchUnitModel.NativeArgOptimize == null)
            {
                newNativeArgOptimize = new CNativeArgOptimize(NativeTradeSolutionType.TS_TYPE_STRATEGYSTUDY
                    , researchUnitModel.ConvertToProfile()
                    , researchUnitModel.OptimizeSetting.ConvertToNativeArgOptimize(workSpaceName, researchUnitModel.ReportCalcSetting, researchUnitModel.TacticTradeSetting));
                researchUnitModel.NativeArgOptimize = newNativeArgOptimize;
                researchUnitModel.MemmoryDataLayerInfo = researchUnitModel.DataLayerInfo;
            }
            else if (researchUnitModel.IsDataLayerInfoChange)
            {
                researchUnitModel.MemmoryDataLayerInfo = researchUnitModel.DataLayerInfo;
                newNativeArgOptimize = new CNativeArgOptimize(NativeTradeSolutionType.TS_TYPE_STRATEGYSTUDY
                    , researchUnitModel.ConvertToProfile()
                    , researchUnitModel.OptimizeSetting.ConvertToNativeArgOptimize(workSpaceName, researchUnitModel.ReportCalcSetting, researchUnitModel.TacticTradeSetting));
                researchUnitModel.NativeArgOptimize = newNativeArgOptimize;
            }
            else
            {
                // The cache is reused, so new holds the cached instance and old is cleared.
                // Callers then see no replaced instance.
                oldNativeArgOptimize = null;
            }
            return new ResearchUnitOptimizeInfo
            {
                NewNativeArgOptimize = newNativeArgOptimize,
                OldNativeArgOptimize = oldNativeArgOptimize
            };
        }
    }

    /// <summary>
    /// OldNativeArgOptimize is non-null only when ReadNativeArgOptimize replaced an instance that
    /// was already cached on the unit.
    /// </summary>
    public class ResearchUnitOptimizeInfo
    {
        //新的
        public CNativeArgOptimize NewNativeArgOptimize { get; set; }
        //旧的,只有修改了优化开始停止时间或者参数有变化的时候,才会用到这个字段
        public CNativeArgOptimize OldNativeArgOptimize { get; set; }
    }
}
