/*
 * Loads report data sources into the native report object m_NativeReportCombo, taking one of four
 * paths chosen by the shape of loadDataArg: a list of trade-solution sources, batch-optimize
 * results, evolve-accounts results, or trade-account and position records. Every path creates
 * native sources (slow calls run through Task.Run) and tags each returned source ID with a group
 * key via SetDataSrcGroupKey. It records each ID's unit and goods setting in
 * m_mapDataSrcIDAndTradeSolutionName and registers each key in m_mapGroupKeys and through
 * CheckWeightMapAddGroupKey. The per-unit goods/ID pairs gathered in mapAddUnits are handed to
 * AddEmptyUnits in the finally block, and m_bClosed is checked after the awaits so a closed view
 * stops changing shared state.
 */
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Log;
using System;
using DevExpress.XtraCharts;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Threading.Tasks;
using static BriviVik.Common.SysGlobals;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Returns before finishing when the view closes or no account data is found, and catches
        /// and logs any exception; in every case the finally block runs, so units collected up to
        /// that point are still added unless m_bClosed is set. Native error notes are passed back
        /// through loadDataArg.StrError and also become the final status text.
        /// </summary>
        protected async Task LoadDataSource(CombiRptLoadDataArgs loadDataArg)
        {
            // Stored before the try block, so the field is set even when loading fails or returns
            // early.
            m_PatternReportInfo = loadDataArg.PatternReportInfo;
            LoadStatusInfo = "获取数据源配置...";
            // Collects one EmptyUnitArg per group key. Dictionary.Add throws on a repeated key,
            // which the catch block would log, ending the load with only the units gathered so
            // far.
            Dictionary<NativeGroupKey, EmptyUnitArg> mapAddUnits = new Dictionary<NativeGroupKey, EmptyUnitArg>();

            // Cleared first, so an error left over from an earlier load does not show up as the
            // final status.
            loadDataArg.StrError = string.Empty;

            try
            {
                // These locals are shared by all branches; nativeError stays null until the first
                // native call returns, which is why the check on the outer loop tests for null.
                EmptyUnitArg unitArgs = null;
                NativeGroupKey newKey = null;
                UnitNameBaseModel newBase = null;
                NativeError nativeError = null;

                // Trade-unit sources (chart, strategy trade, research) all pass their trade solutions.
                if (loadDataArg.ExInfos is List<CAddDataSrcArg>)
                {
                    // Filled by the out parameter of AddTradeDataSrc; the lambda writes the
                    // captured local, so the new ID can be read after the await.
                    int SrcID = 0;
                    var ls = loadDataArg.ExInfos as List<CAddDataSrcArg>;
                    NativeStrategyArgParam[] nativeStratParam = null;
                    // Total goods over all solutions, used as the progress denominator. Example:
                    // solutions with 3 and 2 goods give 5; after the 4th source is added, 4 / 5 =
                    // 0.8 and the status shows 80.00%. With no goods the inner loop never runs, so
                    // no division by zero happens.
                    int tempGoodsCount = ls.SelectMany(c => c.ListGoods).Count();
                    // Kept as double so the division at the progress step is floating point rather
                    // than integer division, which would show 0% until the end.
                    double tempCount = 0;
                    double tempPercent = 0;
                    foreach (var tradeSolutionSrc in ls)
                    {
                        var tradeSolutionID = tradeSolutionSrc.Tradesolution.ID();
                        bool blAdd = false;
                        // Fills nativeStratParam by ref with this solution's strategy arguments;
                        // the same array is passed for every goods item of the solution.
                        tradeSolutionSrc.Tradesolution.GetTradeSetting(ref nativeStratParam);
                        unitArgs = new EmptyUnitArg();
                        // With SameGroupUnit the key keeps the source's group and unit names;
                        // otherwise the group is empty and the unit is named by ShowName. Either
                        // way the key lives in the StrWsAddDataSource workspace.
                        if (loadDataArg.LayerFlag == BatchLayerFlag.SameGroupUnit) newKey = GetNewGroupKey(StrWsAddDataSource, tradeSolutionSrc.BaseName.GroupName, tradeSolutionSrc.BaseName.UnitName);
                        else newKey = GetNewGroupKey(StrWsAddDataSource, string.Empty, tradeSolutionSrc.BaseName.ShowName);
                        newBase = new UnitNameBaseModel(newKey);
                        foreach (var goods in tradeSolutionSrc.ListGoods)
                        {
                            // One native source per goods item, created on a worker thread so the
                            // UI thread is not blocked.
                            await Task.Run(() => m_NativeReportCombo.AddTradeDataSrc(tradeSolutionID, newKey, goods.GoodsSetting, out SrcID, nativeStratParam, out nativeError));
                            // On failure the error note is kept and the remaining goods of this
                            // solution are skipped; the check on the outer loop then stops any
                            // further solutions as well.
                            if (nativeError.no != NativeErrCode.EN_OK)
                            {
                                loadDataArg.StrError = nativeError.note;
                                break;
                            }
                            else
                            {
                                // The view may have closed during the await; returning here leaves
                                // the shared maps untouched, and the finally block also skips its
                                // work.
                                if (m_bClosed) return;
                                m_NativeReportCombo.SetDataSrcGroupKey(SrcID, newKey);
                                // GoodsIdPairs links each goods key to its native source ID for
                                // the unit built later by AddEmptyUnits.
                                unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goods.GoodsSetting.GoodsKey, SrcID));
                                var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(goods.GoodsSetting.GoodsKey);
                                // Throws on a source ID that is already present, which would end
                                // the load through the catch block.
                                m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(newKey.workspace_name, newBase, goods.GoodsSetting, goodsDesc));
                                blAdd = true;
                                tempCount++;
                                tempPercent = tempCount / tempGoodsCount;
                                LoadStatusInfo = $"添加数据源进度：{tempPercent:P2}";
                            }
                        }
                        // A unit is registered only if at least one of its goods produced a
                        // source, so a solution whose first goods item fails leaves no group key
                        // behind.
                        if (blAdd == true)
                        {
                            mapAddUnits.Add(newKey, unitArgs);
                            m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                            CheckWeightMapAddGroupKey(newKey);
                        }
                        if (nativeError != null && !nativeError.Succcess) break;
                    }
                }
                else if (loadDataArg.ReportSource == EReportSource.BatchOptimize)
                {
                    var nativeMul = ServiceLocator.Current.GetInstance<IBatchOptimizeService>().NativeMultiArgOptimize;
                    // The as-cast yields null when ExInfos holds the prepared list form instead,
                    // and that case goes to the else branch below.
                    var optimizeSetting = loadDataArg.ExInfos as Dictionary<COptimizeRptArgs, List<int>>;
                    var tmpList = new List<List<int>>();
                    if (optimizeSetting != null)
                    {
                        // Keys and the dictionary enumeration below come from the same unmodified
                        // Dictionary, so ls[i] and taskKeyValues[i] refer to the same task; the
                        // result loop pairs tmpList[i] with ls[i] by this position.
                        var ls = optimizeSetting.Keys.ToList();
                        var taskKeyValues = new List<KeyValuePair<string, NativeLayerReportSetting>>();
                        // Explicit strategy arguments on loadDataArg override the per-task ones
                        // for every task; when they are absent, each task uses the arguments of
                        // its last optimize layer, or null if it has no layers.
                        var nativeStratParam = loadDataArg.StrategyArgSettings == null ? null : ClientHelper.GetNativeStrategyArgParams(loadDataArg.StrategyArgSettings);
                        foreach (var keyVal in optimizeSetting)
                        {
                            var nativeLayerSetting = new NativeLayerReportSetting();
                            nativeLayerSetting.layerIndex = keyVal.Value.ToArray();
                            if (nativeStratParam != null)
                            {
                                nativeLayerSetting.param = nativeStratParam;
                            }
                            else
                            {
                                var lastStratParam = keyVal.Key.OptimizeSetting.OptimizeLayers.LastOrDefault();
                                nativeLayerSetting.param = lastStratParam == null ? null : ClientHelper.GetNativeStrategyArgParams(lastStratParam.StrategyArgSettings);
                            }
                            // Each request is keyed by the task's TaskID, together with its layer
                            // indexes and strategy parameters.
                            taskKeyValues.Add(new KeyValuePair<string, NativeLayerReportSetting>(keyVal.Key.TaskID, nativeLayerSetting));
                        }
                        if (m_bClosed) return;
                        LoadStatusInfo = "添加数据源...";
                        // One native call creates sources for all tasks; tmpList receives one list
                        // of source IDs per task.
                        await Task.Run(() => m_NativeReportCombo.GetCreateLayerTradeDataSrcs(taskKeyValues, out tmpList, out nativeError));
                        if (m_bClosed) return;
                        if (nativeError.no != NativeErrCode.EN_OK)
                        {
                            loadDataArg.StrError = nativeError.note;
                        }
                        else if (tmpList != null)
                        {
                            LoadStatusInfo = "生成数据源...";
                            // Bounded by both counts, so a result list of a different length
                            // cannot index past either list.
                            for (int i = 0; i < tmpList.Count && i < ls.Count; i++)
                            {
                                var opIndex = tmpList[i];
                                // Tasks that produced no sources are skipped and get no unit.
                                if (opIndex == null || opIndex.Count == 0) continue;
                                var goodsList = ls[i].TradeUnitConfig.Goods;
                                var optimizeUnit = ls[i].OptimizeSetting;
                                newKey = GetNewGroupKey(StrWsAddDataSource, string.Empty, optimizeUnit.ShowName);
                                newBase = new UnitNameBaseModel(newKey);
                                // Unlike the trade-solution path, the unit is registered here
                                // before any source is attached, so it exists even if goodsList
                                // turns out to be empty.
                                mapAddUnits.Add(newKey, unitArgs = new EmptyUnitArg());
                                m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                                CheckWeightMapAddGroupKey(newKey);
                                int goodsIndex = 0;

                                // Source IDs are matched to goods by position. Example: 3 IDs and
                                // 2 goods pair the first two; the third ID hits the break and gets
                                // no group key or record.
                                foreach (var SrcID in opIndex)
                                {
                                    if (goodsList.Count <= goodsIndex) break;
                                    m_NativeReportCombo.SetDataSrcGroupKey(SrcID, newKey);
                                    var goodsSetting = goodsList[goodsIndex].GoodsSetting;
                                    unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goodsSetting.GoodsKey, SrcID));
                                    var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(goodsSetting.GoodsKey);
                                    m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(newKey.workspace_name, newBase, goodsSetting, goodsDesc));
                                    goodsIndex++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // This form carries a ready-made request list in ExInfos, one shared
                        // OptimizeArg for goods and naming, and DescList with a label per request.
                        if (loadDataArg.OptimizeArg != null && loadDataArg.DescList != null)
                        {
                            var lsNodeArg = loadDataArg.ExInfos as List<KeyValuePair<string, NativeLayerReportSetting>>;
                            if (lsNodeArg != null)
                            {
                                LoadStatusInfo = "添加数据源...";
                                // The prepared list is sent as is, so the result list lines up
                                // with lsNodeArg by index.
                                await Task.Run(() => m_NativeReportCombo.GetCreateLayerTradeDataSrcs(lsNodeArg, out tmpList, out nativeError));
                                if (m_bClosed) return;
                                if (nativeError.no != NativeErrCode.EN_OK)
                                {
                                    loadDataArg.StrError = nativeError.note;
                                }
                                else if (tmpList != null)
                                {
                                    LoadStatusInfo = "生成数据源...";
                                    var goodsList = loadDataArg.OptimizeArg.TradeUnitConfig.Goods;
                                    var optimizeUnit = loadDataArg.OptimizeArg.OptimizeSetting;
                                    for (int i = 0; i < tmpList.Count && i < lsNodeArg.Count; i++)
                                    {
                                        var opIndex = tmpList[i];
                                        if (opIndex == null || opIndex.Count == 0) continue;
                                        var layerSetting = lsNodeArg[i].Value;
                                        // DescList must have at least as many entries as the loop
                                        // runs, or the index throws and the catch block ends the
                                        // load. Example: ShowName "A" and description "x" give the
                                        // unit name "A@x".
                                        newKey = GetNewGroupKey(StrWsAddDataSource, string.Empty, optimizeUnit.ShowName + "@" + loadDataArg.DescList[i]);
                                        newBase = new UnitNameBaseModel(newKey);
                                        mapAddUnits.Add(newKey, unitArgs = new EmptyUnitArg());
                                        m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                                        CheckWeightMapAddGroupKey(newKey);
                                        int goodsIndex = 0;
                                        foreach (var SrcID in opIndex)
                                        {
                                            if (goodsList.Count <= goodsIndex) break;
                                            m_NativeReportCombo.SetDataSrcGroupKey(SrcID, newKey);
                                            var goodsSetting = goodsList[goodsIndex].GoodsSetting;
                                            unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goodsSetting.GoodsKey, SrcID));
                                            var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(goodsSetting.GoodsKey);
                                            m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(newKey.workspace_name, newBase, goodsSetting, goodsDesc));
                                            goodsIndex++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (loadDataArg.ReportSource == EReportSource.EvolveAccounts)
                {
                    // Same structure as the batch-optimize path, but keyed by ArgOptimizeTaskInfo
                    // and created through the arg-optimize native call.
                    var optimizeSetting = loadDataArg.ExInfos as Dictionary<ArgOptimizeTaskInfo, List<int>>;
                    var tmpList = new List<List<int>>();
                    if (optimizeSetting != null)
                    {
                        var ls = optimizeSetting.Keys.ToList();
                        var taskKeyValues = new List<KeyValuePair<CNativeArgOptimize, KeyValuePair<string, NativeLayerReportSetting>>>();
                        var langList = new List<CNativeArgOptimize>();
                        foreach (var keyVal in optimizeSetting)
                        {
                            var nativeLayerSetting = new NativeLayerReportSetting();
                            nativeLayerSetting.layerIndex = keyVal.Value.ToArray();
                            // Here the last optimize layer's arguments are always used;
                            // loadDataArg.StrategyArgSettings is not consulted in this branch.
                            var lastStratParam = keyVal.Key.OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault();
                            nativeLayerSetting.param = lastStratParam == null ? null : ClientHelper.GetNativeStrategyArgParams(lastStratParam.StrategyArgSettings);
                            // Each request pairs the arg-optimize object with its report path and
                            // layer setting.
                            taskKeyValues.Add(new KeyValuePair<CNativeArgOptimize, KeyValuePair<string, NativeLayerReportSetting>>
                                (keyVal.Key.ArgOptimizeObject, new KeyValuePair<string, NativeLayerReportSetting>(keyVal.Key.ReportPath, nativeLayerSetting)));
                            langList.Add(keyVal.Key.ArgOptimizeObject);
                        }
                        // The optimize objects being created are stored in the field before the
                        // long native call starts.
                        m_lsNativeCreating = langList;
                        if (m_bClosed) return;
                        LoadStatusInfo = "添加数据源...";
                        await Task.Run(() => m_NativeReportCombo.GetCreateLayerArgOptimizeTradeDataSrcs(taskKeyValues, out tmpList, out nativeError));
                        if (m_bClosed) return;
                        if (nativeError.no != NativeErrCode.EN_OK)
                        {
                            loadDataArg.StrError = nativeError.note;
                        }
                        else if (tmpList != null)
                        {
                            LoadStatusInfo = "生成数据源...";
                            for (int i = 0; i < tmpList.Count && i < ls.Count; i++)
                            {
                                var opIndex = tmpList[i];
                                if (opIndex == null || opIndex.Count == 0) continue;
                                var goodsList = ls[i].OptimizeRptArgs.TradeUnitConfig.Goods;
                                var optimizeUnit = ls[i].OptimizeRptArgs.OptimizeSetting;
                                newKey = GetNewGroupKey(StrWsAddDataSource, string.Empty, optimizeUnit.ShowName);
                                newBase = new UnitNameBaseModel(newKey);
                                mapAddUnits.Add(newKey, unitArgs = new EmptyUnitArg());
                                m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                                CheckWeightMapAddGroupKey(newKey);
                                int goodsIndex = 0;

                                foreach (var SrcID in opIndex)
                                {
                                    if (goodsList.Count <= goodsIndex) break;
                                    m_NativeReportCombo.SetDataSrcGroupKey(SrcID, newKey);
                                    var goodsSetting = goodsList[goodsIndex].GoodsSetting;
                                    unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goodsSetting.GoodsKey, SrcID));
                                    var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(goodsSetting.GoodsKey);
                                    // Unlike the batch-optimize path, the record takes its
                                    // workspace name from loadDataArg.WorkSpace rather than from
                                    // the new group key.
                                    m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(loadDataArg.WorkSpace, newBase, goodsSetting, goodsDesc));
                                    goodsIndex++;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (loadDataArg.OptimizeArg != null && loadDataArg.DescList != null)
                        {
                            // Prepared-list form of the evolve-accounts path; the results are
                            // matched to lsNodeArg and DescList by index, as in the batch-optimize
                            // else branch.
                            var lsNodeArg = loadDataArg.ExInfos as List<KeyValuePair<CNativeArgOptimize, KeyValuePair<string, NativeLayerReportSetting>>>;
                            if (lsNodeArg != null)
                            {
                                LoadStatusInfo = "添加数据源...";
                                await Task.Run(() => m_NativeReportCombo.GetCreateLayerArgOptimizeTradeDataSrcs(lsNodeArg, out tmpList, out nativeError));
                                if (m_bClosed) return;
                                if (nativeError.no != NativeErrCode.EN_OK)
                                {
                                    loadDataArg.StrError = nativeError.note;
                                }
                                else if (tmpList != null)
                                {
                                    LoadStatusInfo = "生成数据源...";
                                    var goodsList = loadDataArg.OptimizeArg.TradeUnitConfig.Goods;
                                    var optimizeUnit = loadDataArg.OptimizeArg.OptimizeSetting;
                                    for (int i = 0; i < tmpList.Count && i < lsNodeArg.Count; i++)
                                    {
                                        var opIndex = tmpList[i];
                                        if (opIndex == null || opIndex.Count == 0) continue;
                                        newKey = GetNewGroupKey(StrWsAddDataSource, string.Empty, optimizeUnit.ShowName + "@" + loadDataArg.DescList[i]);
                                        newBase = new UnitNameBaseModel(newKey);
                                        mapAddUnits.Add(newKey, unitArgs = new EmptyUnitArg());
                                        m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                                        CheckWeightMapAddGroupKey(newKey);
                                        int goodsIndex = 0;
                                        foreach (var SrcID in opIndex)
                                        {
                                            if (goodsList.Count <= goodsIndex) break;
                                            m_NativeReportCombo.SetDataSrcGroupKey(SrcID, newKey);
                                            var goodsSetting = goodsList[goodsIndex].GoodsSetting;
                                            unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goodsSetting.GoodsKey, SrcID));
                                            var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(goodsSetting.GoodsKey);
                                            // As above, loadDataArg.DescList must cover every
                                            // index reached here, and the record uses
                                            // loadDataArg.WorkSpace as its workspace name.
                                            m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(loadDataArg.WorkSpace,newBase, goodsSetting, goodsDesc));
                                            goodsIndex++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The same flags value is sent both in the trading-data request and in every
                    // task built below.
                    int flags = 129;
                    // Both maps are keyed by the user ID's hashCode. Accounts that share this
                    // value merge into one group, and only the first account ID seen for it is
                    // kept and used for every task in that group.
                    var listGoodsKeyAndTradeAccountIDs = new Dictionary<int, List<GoodsKey>>();
                    var mapUserIdAndAccountIdId = new Dictionary<int, NativeTradeAccountID>();

                    #region 输入交易账户 列出交易记录
                    if (loadDataArg.ReportSource == EReportSource.AccountPosition)
                    {
                        var listAccIds = loadDataArg.ExInfos as List<NativeTradeAccountID>;
                        // The day range 0 to int.MaxValue spans every int trading day; the
                        // returned records are then filtered against listAccIds in the loop below.
                        NativeTradingDataReq req = new NativeTradingDataReq
                        {
                            tids = new List<NativeTradeAccountID>(),
                            codeIds = new List<NativeCodeID>(),
                            sources = new List<string>(),
                            beginTradingDay = 0,
                            endTradingDay = int.MaxValue,
                            flags = flags
                        };
                        List<NativeTradingDataInfo> tradingDataInfos = new List<NativeTradingDataInfo>();
                        // Runs synchronously on the calling thread, unlike the other native calls
                        // in this method.
                        BriviVik.Modules.Services.Futures.DataManager.Instance.TradeCenterClr.GetTradingDataInfo(req, out tradingDataInfos);
                        // With no records the method returns; the finally block still runs, adds
                        // an empty unit map and shows the completion status.
                        if (tradingDataInfos == null || tradingDataInfos.Count < 1) return;
                        List<GoodsKey> tempList =null;
                        foreach (var item in tradingDataInfos)
                        {
                            // Only records with at least one filled code and a trade ID found in
                            // the requested accounts are kept.
                            if (item.detail.fillCodeIds.Count >= 1 && listAccIds.Exists(c => c.tradeId.Equals(item.tid.tradeId)))
                            {
                                if (!listGoodsKeyAndTradeAccountIDs.TryGetValue(item.tid.userId.hashCode, out tempList))
                                {
                                    mapUserIdAndAccountIdId.Add(item.tid.userId.hashCode, item.tid);
                                    listGoodsKeyAndTradeAccountIDs.Add(item.tid.userId.hashCode, tempList = new List<GoodsKey>());
                                }
                                
                                foreach (var id in item.detail.fillCodeIds)
                                {
                                    // Codes are appended without de-duplication, so a code filled
                                    // under several records appears more than once in the list.
                                    tempList.Add(new GoodsKey(id.codeId));
                                }
                            }
                        }
                    }
                    #endregion
                    #region 输入头寸数据 列出交易记录
                    else
                    {
                        // Position entries without account information are skipped; each remaining
                        // entry adds one code under its account's user hash.
                        var positionSizeEntities = loadDataArg.ExInfos as List<PositionSizeEntity>;
                        var positionSizeInfo = (PositionSizeRecord)null;
                        List<GoodsKey> lscodeIds = null;
                        foreach (var item in positionSizeEntities)
                        {
                            positionSizeInfo = item.GetPositionSizeInfo();
                            if (positionSizeInfo?.tradeAcc != null)
                            {
                                if (!listGoodsKeyAndTradeAccountIDs.TryGetValue(positionSizeInfo.tradeAcc.userId.hashCode, out lscodeIds))
                                {
                                    mapUserIdAndAccountIdId.Add(positionSizeInfo.tradeAcc.userId.hashCode, positionSizeInfo.tradeAcc);
                                    listGoodsKeyAndTradeAccountIDs.Add(positionSizeInfo.tradeAcc.userId.hashCode, lscodeIds = new List<GoodsKey>());
                                }
                                lscodeIds.Add(new GoodsKey(positionSizeInfo.codeId));
                            }
                        }
                    }
                    #endregion
                    // Nothing usable was found; as above, the finally block still runs and reports
                    // completion.
                    if (listGoodsKeyAndTradeAccountIDs.Count < 1) return;
                    foreach (var item in listGoodsKeyAndTradeAccountIDs)
                    {
                        // Sorted by GoodsKey.CompareTo, so unit building and source creation
                        // process codes in a stable order.
                        item.Value.Sort((a, b) => a.CompareTo(b));
                    }
                    int srcID = 0;
                    var goodsTradeSetting = new GoodsTradeSetting();
                    NativeCategoryID categoryId = null;
                    string desc = string.Empty;
                    // One daily data range is built and reused for every code: the end is today at
                    // 17:00 and the start is exactly one year earlier, and
                    // SampleSettingToDataRange turns these sample settings into the DataRange
                    // values.
                    DataRangeSetting instrSetting = new DataRangeSetting
                    {
                        RangeType = NativeDataRangeType.SAMPLESIZE,
                        EnableSampleEndDate = true
                    };
                    instrSetting.DataRange.Term = ETerm.Day;
                    instrSetting.SampleEndDate = DateTime.Today.AddHours(17);
                    instrSetting.SampleStartDate = instrSetting.SampleEndDate.AddYears(-1);
                    instrSetting.SampleSettingToDataRange();

                    // A local instance is filled from the system K-chart setting, and it supplies
                    // the layer flag and the native range conversion for each task.
                    var kChartGoodsDataSetting = new KChartGoodsDataSetting();
                    kChartGoodsDataSetting.CopyFrom(
                        GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting);

                    // The report's initial capital becomes the maximum cash of every task.
                    var dInitCapital = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.dInitCapital;
                    var sources = new List<string>();
                    sources.Add("非本机");
                    // This empty list is shared by every task's sources field.
                    var taskSources = new List<string>();

                    LoadStatusInfo = "添加数据源...";
                    // Progress here counts account groups, not codes. Example: with 4 groups the
                    // status reads 75.00% after the third group finishes.
                    var taskCount = listGoodsKeyAndTradeAccountIDs.Count;
                    double process = 0;
                    double tempCountPercent = 0;
                    foreach (var item in listGoodsKeyAndTradeAccountIDs)
                    {
                        var dataAccount = mapUserIdAndAccountIdId[item.Key];
                        // Splits this account's codes into named units according to the layer
                        // flag; each unit becomes a group key of workspace, trade ID and unit
                        // name.
                        var units = TradeDataLoadModel.GetGoodsUnits(loadDataArg.LayerFlag, item.Value);
                        foreach (var evs in units)
                        {
                            newKey = GetNewGroupKey(loadDataArg.WorkSpace, dataAccount.tradeId, evs.Key);
                            newBase = new UnitNameBaseModel(newKey);
                            unitArgs = new EmptyUnitArg();
                            foreach (var codeId in evs.Value)
                            {
                                // Fills categoryId by ref. A non-empty return is treated as a
                                // reason to skip the code: the text is logged and no source is
                                // created for it.
                                desc = GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(codeId, ref categoryId, false);
                                if (!string.IsNullOrEmpty(desc))
                                {
                                    Logger.Info($"投资分析添加交易数据：{desc}");
                                    continue;
                                }
                                // The trade setting starts from the category's default. Only
                                // CurrentPercent is then taken from the system-wide default. A
                                // new instance is made for every code.
                                goodsTradeSetting = new GoodsTradeSetting();
                                goodsTradeSetting.CopyFrom(
                                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId).
                                    DefaultTradeSetting, true, true, true);
                                goodsTradeSetting.CurrentPercent = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;

                                // Only the goods key changes from code to code; the rest of
                                // instrSetting stays as built above.
                                instrSetting.DataRange.GoodsKey = codeId;
                                var addInfo = new NativeInvestTaskInfo()
                                {
                                    flags = flags,
                                    accountID = dataAccount,
                                    dMaxCash = dInitCapital,
                                    layerFlag = kChartGoodsDataSetting.GetLayerFlag(),
                                    dataRange = instrSetting.DataRange.ConverToNative(kChartGoodsDataSetting, true),
                                    goodSetting = goodsTradeSetting.ConvertToNativeInstrumentTradeSetting(),
                                    sources = taskSources,
                                    groupKey = newKey
                                };
                                // Source creation runs on a worker thread; srcID and nativeError
                                // are captured locals written by the out parameters.
                                await Task.Run(() =>
                                {
                                    m_NativeReportCombo.AddDataSrc(addInfo, out srcID, out nativeError);
                                });
                                // Failures for a single code are logged and skipped without
                                // setting StrError, so this path can end with the completion
                                // status even when some codes failed.
                                if (nativeError.no != NativeErrCode.EN_OK)
                                {
                                    Logger.Info($"投资分析添加交易数据：{nativeError.note}");
                                    continue;
                                }
                                else
                                {
                                    // Stops before touching the shared maps if the view closed
                                    // during the await.
                                    if (m_bClosed) return;
                                    var goodsDesc = PortfolioReportCategory.GetGoodsCategoryDesc(codeId);
                                    // The trade setting is stored by reference, not copied. Each
                                    // source recorded in this loop gets its own goodsTradeSetting
                                    // object, made fresh for its code above.
                                    m_mapDataSrcIDAndTradeSolutionName.Add(srcID, new UnitNameAndGoodsSetting(newKey.workspace_name, newBase,
                                        new GoodsSettingModel {
                                            DataRangeSetting = new DataRangeSetting(instrSetting),
                                            TradeSetting = goodsTradeSetting }, goodsDesc));
                                    // Only codes that produced a source are added to the unit's
                                    // goods/ID pairs.
                                    unitArgs.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(codeId, srcID));
                                }
                            }

                            // Units in which no code produced a source are not registered.
                            if (unitArgs.GoodsIdPairs.Count > 0)
                            {
                                mapAddUnits.Add(newKey, unitArgs);
                                m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(newKey), new PortfolioReportUnitItem(newKey));
                                CheckWeightMapAddGroupKey(newKey);
                            }
                        }
                        // Progress is updated once per account group, after all of its units are
                        // done.
                        process++;
                        tempCountPercent = process / taskCount;
                        LoadStatusInfo = string.Format("添加数据源进度：{0:P2}", tempCountPercent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and StrError is left as it was, so unless a native
                // error set it earlier, the final status reads as complete.
                Logger.Info(ex.Message);
            }
            finally
            {
                // After the view has closed, no units are added and the status is left unchanged.
                if (!m_bClosed)
                {
                    // Relies on the numeric order of EReportSource: sources up to EvolveAccounts
                    // are filtered through GetUnitsWithAddFlag unless the layer flag is BatchUnit.
                    if (loadDataArg.ReportSource <= EReportSource.EvolveAccounts && loadDataArg.LayerFlag != BatchLayerFlag.BatchUnit)
                    {
                        mapAddUnits = GetUnitsWithAddFlag(mapAddUnits, loadDataArg.LayerFlag);
                    }
                    // Called even when the map is empty, so a load that found nothing still goes
                    // through the same unit-adding step.
                    AddEmptyUnits(mapAddUnits, string.Empty);
                    // Shows the kept native error note if there is one, otherwise the completion
                    // message.
                    LoadStatusInfo = string.IsNullOrEmpty(loadDataArg.StrError) ? "添加数据源完成" : loadDataArg.StrError;
                }
            }
        }
    }
}
