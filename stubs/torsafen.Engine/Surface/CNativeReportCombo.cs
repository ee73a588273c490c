// Stand-in for the native engine behind CNativeReportCombo (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeReportCombo
    {
        public torsafen.NativeError AddDataSources(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>>> sources, ref System.Collections.Generic.List<System.Collections.Generic.List<int>> listIds, ref System.Collections.Generic.List<int> listSrcID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError AddDataSources(torsafen.CNativeArgOptimize argOptimize, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>> layerSettings, ref System.Collections.Generic.List<System.Collections.Generic.List<int>> listIds, int actID)
        {
            throw new NotSupportedException();
        }

        public void AddDataSources(torsafen.CNativeArgOptimize argOptimize, string taskID, torsafen.NativeStrategyArgParam[] argParams, ref System.Collections.Generic.List<int> ids, int actID)
        {
            throw new NotSupportedException();
        }

        public void AddDataSources(object argOptimize, string taskID, int index, int count, ref System.Collections.Generic.List<int> ids, int actID)
        {
            throw new NotSupportedException();
        }

        public bool CheckExistEquitySrc(System.Collections.Generic.List<int> ids)
        {
            throw new NotSupportedException();
        }

        public void ClearDataSrc()
        {
            throw new NotSupportedException();
        }

        public void DeleteDataSrc(int id)
        {
            throw new NotSupportedException();
        }

        public void ExportAsEquityDataSrc(string path, System.Collections.Generic.List<int> ids, torsafen.NativeCalcSetting calcSetting)
        {
            throw new NotSupportedException();
        }

        public void ExportDataSrc(string path, torsafen.NativeGroupKey groupKey)
        {
            throw new NotSupportedException();
        }

        public void ExportDataSrc(string path, System.Collections.Generic.List<int> ids, torsafen.NativeGroupKey groupKey)
        {
            throw new NotSupportedException();
        }

        public object GetCreateLayerArgOptimizeTradeDataSrcs(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>>> taskKeyValues, out System.Collections.Generic.List<System.Collections.Generic.List<int>> dataSrcIds, out torsafen.NativeError error)
        {
            dataSrcIds = default; error = default;
            throw new NotSupportedException();
        }

        public object GetCreateLayerTradeDataSrcs(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>> taskKeyValues, out System.Collections.Generic.List<System.Collections.Generic.List<int>> dataSrcIds, out torsafen.NativeError error)
        {
            dataSrcIds = default; error = default;
            throw new NotSupportedException();
        }

        // Each source is the simulated account: its capital, from today.
        public NativeError GetDataSrcCapital(System.Collections.Generic.List<int> ids, torsafen.NativeWeightSetting setting, ref double capital, ref int date)
        {
            capital = StandInEngine.Num(StandInEngine.Account, "capital");
            date = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
            return new NativeError();
        }

        public NativeError GetDataSrcGroupKey(int id, ref torsafen.NativeGroupKey groupKey)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ImportCsvEquityDataSrc(string path, torsafen.NativeGroupKey groupKey, ref torsafen.NativeImportRspInfo importInfo)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ImportDataSrc(string filepath, ref System.Collections.Generic.Dictionary<int, torsafen.NativeImportRspInfo> dcImportID)
        {
            throw new NotSupportedException();
        }

        public void MergeBatchDataSrc(System.Collections.Generic.List<int> ids, torsafen.NativeGroupKey groupKey)
        {
            throw new NotSupportedException();
        }

        public void ReSetDataSrcCapitalRatio(torsafen.NativeGroupKey groupKey, int ratio)
        {
            throw new NotSupportedException();
        }

        public void SetDataSrcCapitalRatio(torsafen.NativeGroupKey groupKey, double ratio)
        {
            throw new NotSupportedException();
        }

        public void SetDataSrcGroupKey(int id, torsafen.NativeGroupKey groupKey)
        {
            lock (s_groupKeys)
                s_groupKeys[id] = groupKey;
        }

        public static void setGlobalSetting(torsafen.NativePerformanceAnalysisGlobalSetting globalSetting)
        {
            throw new NotSupportedException();
        }

        public void SetPostionOptimizeSetting(torsafen.NativePosOptimizeSetting setting)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError StartGenerate(System.Collections.Generic.List<int> ids, torsafen.NativeCalcSetting calcSetting, object comboSpi)
        {
            // Every data source is the simulated account: each source group gets the report of its fills (outline
            // and performance), then the total goes under an empty group key, and the total's progress is complete.
            var spi = comboSpi as CNativeReportComboSpi;
            if (spi != null)
            {
                var report = new CNativePerformReport(calcSetting);
                report.calcReport();
                spi.onPerformReport(report);
                List<List<int>> groups;
                lock (s_groupKeys)
                    groups = ids.Where(s_groupKeys.ContainsKey).GroupBy(id => s_groupKeys[id].group_name + "\\" + s_groupKeys[id].unit_name).Select(g => g.ToList()).ToList();
                foreach (var group in groups)
                {
                    NativeGroupKey groupKey;
                    lock (s_groupKeys)
                        groupKey = s_groupKeys[group[0]];
                    var groupReport = new CNativePerformReport(calcSetting);
                    groupReport.calcReport();
                    spi.onOutLineReport(groupKey, OutlineOf(groupReport, groupKey, group));
                    spi.onPerformReport(groupKey, groupReport);
                }
                spi.onOutLineReport(new NativeGroupKey(), OutlineOf(report, new NativeGroupKey(), ids));
                spi.onReportProgress(new NativeGroupKey(), 1.0);
                spi.onFinishMsg(new NativeError());
            }
            return new NativeError();
        }

        public torsafen.NativeError StartPostionOptimize(System.Collections.Generic.List<int> ids, torsafen.NativeCalcSetting calcSetting, object comboSpi)
        {
            throw new NotSupportedException();
        }

        public void Stop(System.Collections.Generic.List<torsafen.CNativeArgOptimize> optimizes, int actID)
        {
            throw new NotSupportedException();
        }

        public void StopGenerate(System.Collections.Generic.List<int> ids)
        {
            throw new NotSupportedException();
        }

        public void StopPostionOptimize()
        {
            throw new NotSupportedException();
        }

        // Data sources added in the forms below get the next source id; the stand-in has no optimisation
        // results behind them.
        private static int s_lastSrcId;

        private static int NewSrcId()
        {
            return System.Threading.Interlocked.Increment(ref s_lastSrcId);
        }

        public void AddDataSources(torsafen.CNativeMultiArgOptimize optimize, string taskId, torsafen.NativeStrategyArgParam[] argParams, ref System.Collections.Generic.List<int> srcIds, int actId)
        {
            (srcIds ?? (srcIds = new List<int>())).Add(NewSrcId());
        }

        public void AddDataSources(torsafen.CNativeArgOptimize optimize, int index, int key, ref System.Collections.Generic.List<int> srcIds, int actId)
        {
            (srcIds ?? (srcIds = new List<int>())).Add(NewSrcId());
        }

        public void AddDataSources(torsafen.CNativeArgOptimize optimize, torsafen.NativeStrategyArgParam[] argParams, ref System.Collections.Generic.List<int> srcIds, int actId)
        {
            (srcIds ?? (srcIds = new List<int>())).Add(NewSrcId());
        }

        public void AddDataSources(torsafen.TBNativeCombinationReport combination, int seq, ref System.Collections.Generic.List<int> srcIds)
        {
            (srcIds ?? (srcIds = new List<int>())).Add(NewSrcId());
        }

        public torsafen.NativeError AddDataSources(torsafen.CNativeMultiArgOptimize optimize, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>> sources, ref System.Collections.Generic.List<System.Collections.Generic.List<int>> srcIds, int actId)
        {
            srcIds = new List<List<int>>();
            foreach (var source in sources)
                srcIds.Add(new List<int> { NewSrcId() });
            return new NativeError();
        }

        public torsafen.NativeError AddDataSources(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, System.Collections.Generic.KeyValuePair<string, torsafen.NativeLayerReportSetting>>> sources, ref System.Collections.Generic.List<System.Collections.Generic.List<int>> srcIds, int actId)
        {
            srcIds = new List<List<int>>();
            foreach (var source in sources)
                srcIds.Add(new List<int> { NewSrcId() });
            return new NativeError();
        }

        public void Stop(torsafen.CNativeMultiArgOptimize optimize, int actId)
        {
        }

        // A trade-data source of an account: the stand-in's report of it is the simulated account's fills.
        public torsafen.NativeError AddDataSrc(torsafen.NativeInvestTaskInfo taskInfo, ref int srcId)
        {
            srcId = NewSrcId();
            lock (s_groupKeys)
                s_groupKeys[srcId] = taskInfo.groupKey;
            return new NativeError();
        }

        // The group key of each trade-data source, as AddDataSrc or SetDataSrcGroupKey was given it.
        private static readonly Dictionary<int, NativeGroupKey> s_groupKeys = new Dictionary<int, NativeGroupKey>();

        // The outline of a report: the figures of its summary of the account's fills.
        private static NativeOutlineReport OutlineOf(CNativePerformReport report, NativeGroupKey groupKey, List<int> srcIds)
        {
            var summary = report.getSummary();
            var time = report.getBeginEndTime();
            return new NativeOutlineReport
            {
                nBeginTime = time.nBeginTime, nEndTime = time.nEndTime, vnDataSrcId = srcIds,
                stOutlineReportData = new NativeOutlineReportData
                {
                    groupKey = groupKey, dNetValue = summary.dNetValue, dNetProfit = summary.dNetProfit, nTradeCount = summary.nTradeCount, dWinRate = summary.dWinRate, dAvgNetProfit = summary.dAvgProfit,
                    dTotalGain = summary.dTotalGain, dTotalLoss = summary.dTotalLoss, dMaxRetracement = summary.dMaxRetracement, dRevenueRiskRatio = summary.dRevenueRiskRatio,
                    dGainLossRate = summary.dTotalLoss == 0 ? 0 : summary.dTotalGain / -summary.dTotalLoss, dMaxCash = report.getSysSetting()[0].stCalcSetting.dMaxCash,
                },
            };
        }

        public void AddDataSrc(torsafen.NativeInvestTaskInfo taskInfo, out int srcId, out torsafen.NativeError error)
        {
            srcId = NewSrcId();
            error = new NativeError();
        }

        public void AddTradeDataSrc(int tradeSolutionId, torsafen.NativeGroupKey groupKey, object goodsSetting, out int srcId, torsafen.NativeStrategyArgParam[] argParams, out torsafen.NativeError error)
        {
            srcId = NewSrcId();
            error = new NativeError();
        }
    }
}
