/*
 * Loads a strategy performance report, pulls per-unit stage target snapshots out of it for
 * charting, and keeps lookup tables that feed chart tooltips. SetData swaps in a new report and
 * does the work on a worker thread, with a counter under a lock so that only the newest call does
 * it. SearchData does the same work synchronously with new stage settings and a new target type.
 * Both paths clear the tooltip tables, which the chart view refills through the
 * Update...ToolTipData methods and reads through the Get...ToolInfo methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using torsafen;
using CyvaNix.Common;
using SELREREX.TradeChart;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public class StrategyAnalysisViewModel : BindableBase
    {
        #region 数据部分
        /// <summary>
        /// Compared by reference in SetData, so passing the same instance again does nothing.
        /// </summary>
        CNativePerformReport PerformReport { get; set; }

        public NativeStageSetting StageSetting { get; private set; } = new NativeStageSetting();
        private NativeStageTargetInfo stageTargetInfo;             //指标名称详情
        private List<NativeStrategyTargetSnapshot> strategyTargetSnapshots; //策略指标集合

        /// <summary>
        /// Snapshots keyed by unit name. When names repeat, the last snapshot wins, so UnitNameList
        /// never holds duplicates.
        /// </summary>
        private Dictionary<string, NativeStrategyTargetSnapshot> htTradeRecordByUnit = new Dictionary<string, NativeStrategyTargetSnapshot>();

        public NativeStageTargetType StageTargetType { get; private set; }

        public string StageTarget => CNativeEnumConvert.ConvertToDescription( StageTargetType);

        public NativeStageTargetInfo StageTargetInfo
        {
            get
            {
                return stageTargetInfo;
            }
        }

        public List<NativeStrategyTargetSnapshot> StrategyTargetSnapshots
        {
            get
            {
                return strategyTargetSnapshots;
            }
        }

        public List<string> UnitNameList { get; private set; } = new List<string>();

        public IEnumerable<string> FilterKeys { get; private set; }

        /// <summary>
        /// Call counter for SetData, and also the lock object shared by SetData and SearchData.
        /// </summary>
        private StrategyProfitPageSetTimes m_times = new StrategyProfitPageSetTimes();

        public DateTime BeginTime { get; private set; }

        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Set by the view to map a chart point index to the time key of timeDataDic. While it is
        /// null, GetStageProfitToolInfo returns null.
        /// </summary>
        public Func<int, long> GetTimeByIndex;

        /// <summary>
        /// Returns false at once for the same report. Otherwise it returns true only when no newer
        /// SetData call has taken a later count by the time the work ends, so callers can drop
        /// stale results. Example: calls A and B take counts 1 and 2. If A's task reaches the lock
        /// after B's count was taken, A skips the work and returns false.
        /// </summary>
        public async Task<bool> SetData(CNativePerformReport performReport)
        {
            if (performReport == PerformReport)
            {
                return false;
            }
            PerformReport = performReport;
            int times = m_times.AddTimes();

            void SyncTimePeriod()
            {
                // A null report or a null range falls back to a 0 to 0 range rather than failing.
                var beginEndTime = PerformReport?.getBeginEndTime();
                if (beginEndTime == null)
                {
                    beginEndTime = new BeginEndTime(0L, 0L);
                }
                // StageSetting carries this range into GetData, so this must run before GetData.
                StageSetting.beginTime = beginEndTime.nBeginTime;
                StageSetting.endTime = beginEndTime.nEndTime;
                BeginTime = NormalCommon.UnixMillTimeToDateTime(beginEndTime.nBeginTime);
                EndTime = NormalCommon.UnixMillTimeToDateTime(beginEndTime.nEndTime);
            }

            await Task.Run(() =>
            {
                lock(m_times)
                {
                    if(times == m_times.Times)
                    {
                        SyncTimePeriod();
                        GetData();
                        ClearTooltipData();
                        // FilterKeys is replaced only when the first unit is the "汇总" entry; it
                        // then gets every other unit. Otherwise the previous filter stays as it
                        // was.
                        if (UnitNameList.Count > 0 && string.Compare(UnitNameList[0], "汇总") == 0)
                        {
                            var filterKeys = UnitNameList.ToList();
                            filterKeys.RemoveAt(0);
                            FilterKeys = filterKeys;
                        }
                    }
                }
            });
            return times == m_times.Times;
        }

        void GetData()
        {
            // The native call fills both fields by ref. With no report, both keep their old
            // values, and Update rebuilds the unit list from the list still held.
            PerformReport?.getStrategyStageTargetInfo(StageSetting, StageTargetType, ref stageTargetInfo, ref strategyTargetSnapshots);

            Update(strategyTargetSnapshots);
        }

        void Update(List<NativeStrategyTargetSnapshot> strategyTargetSnapshotList)
        {
            htTradeRecordByUnit.Clear();
            if (strategyTargetSnapshotList != null)
            {
                foreach (var ele in strategyTargetSnapshotList)
                {
                    htTradeRecordByUnit[ele.name] = ele;
                }
            }
            // Names are sorted by the default string comparer, then "汇总" is moved to the front if
            // present. Example: {"B","汇总","A"} gives ["汇总","A","B"].
            var unitList = new SortedSet<string>(htTradeRecordByUnit.Keys);
            if (unitList.Remove("汇总"))
            {
                var list = unitList.ToList();
                list.Insert(0, "汇总");
                UnitNameList = list;
            }
            else
            {
                UnitNameList = unitList.ToList();
            }
        }

        #endregion

        #region Tooltip相关数据

        /// <summary>
        /// Category chart data keyed by point index, filled by the view as it draws.
        /// </summary>
        private Dictionary<int, NativeStrategyTargetSnapshot> categoryDataDic = new Dictionary<int, NativeStrategyTargetSnapshot>();
        /// <summary>
        /// Several units can share one time, so each time key holds a list of items.
        /// </summary>
        private Dictionary<long, List<StrategyTargetValueDataItem>> timeDataDic = new Dictionary<long, List<StrategyTargetValueDataItem>>();

        void ClearTooltipData()
        {
            categoryDataDic.Clear();
            timeDataDic.Clear();
        }

        #endregion

        #region 内部方法
        internal void SearchData(NativeStageSetting stageSetting, NativeStageTargetType stageTargetType, IEnumerable<string> unitNames)
        {
            lock (m_times)
            {
                StageSetting = stageSetting;
                StageTargetType = stageTargetType;
                // Unlike SetData, this sets the unit filter as given, and it runs on the calling
                // thread while holding the m_times lock.
                FilterKeys = unitNames;

                GetData();

                ClearTooltipData();
            }
        }
        #endregion

        #region Tooltip相关方法
        /// <summary>
        /// Returns null when the index was never registered. The value is formatted for the current
        /// StageTargetType.
        /// </summary>
        internal List<LegendItem> GetCategoryProfitToolInfo(int index, int seriesIndex, double xValue)
        {
            if (!categoryDataDic.ContainsKey(index))
                return null;

            var data = categoryDataDic[index];

            return new List<LegendItem>()
            {
                new LegendItem()
                {
                    Title="报告单元",
                    Value = data.name
                },
                new LegendItem()
                {
                    Title=StageTarget,
                    Value = data.value.ToString(GetFormat(StageTargetType))??""
                }
            };
        }

        internal List<LegendItem> GetStageProfitToolInfo(int index, int seriesIndex, double xValue)
        {
            if (GetTimeByIndex == null)
                return null;

            var time = GetTimeByIndex(index);

            // Each row appends one name:value pair per target name, so every item's value array
            // must be at least as long as this array.
            var nativeTargetName = StageTargetInfo?.targetName;
            if (!timeDataDic.ContainsKey(time) || nativeTargetName == null)
                return null;

            var dataList = timeDataDic[time];
            List<LegendItem> legendItemList = new List<LegendItem>();
            if (dataList.Count > 0)
            {
                // The time header comes from the first item; all items under one key are expected
                // to share that time.
                legendItemList.Add(new LegendItem()
                {
                    Title = "时间",
                    Value = NormalCommon.UnixMillTimeToSecFormatString(dataList.First().TargetValue.time, true)
                });
            }
            foreach (var data in dataList)
            {
                var legendItem = new LegendItem()
                {
                    Title = "报告单元",
                    Value = data.Name,
                    LegendItemColor = data.TitleColor
                };

                for(int j = 0; j < nativeTargetName.Length; ++j)
                    legendItem.Value += "\t" + nativeTargetName[j].name + "：" + data.TargetValue.value[j].ToString(GetFormat(CNativeEnumConvert.NameToStageTargetType(nativeTargetName[j].name)));
                
                legendItemList.Add(legendItem);
            }
            return legendItemList;
        }

        internal void UpdateCategoryDataToolTipData(int index, NativeStrategyTargetSnapshot data)
        {
            categoryDataDic[index] = data;
        }

        /// <summary>
        /// This appends rather than replaces, so registering the same unit twice at one time shows
        /// it twice in the tooltip.
        /// </summary>
        internal void UpdateTimeDataToolTipData(long time, StrategyTargetValueDataItem data)
        {
            if(timeDataDic.ContainsKey(time))
            {
                timeDataDic[time].Add(data);
            }
            else
            {
                timeDataDic[time] = new List<StrategyTargetValueDataItem>() { data };
            }
        }

        private string GetFormat(NativeStageTargetType stageTargetType)
        {
            var result = string.Empty;
            // Win rate uses the percent format, so 0.25 shows as about 25.00 %, depending on
            // culture. Other targets use fixed-point with GetDigit places; for example, 12.3456
            // with F2 gives "12.35".
            if(stageTargetType == NativeStageTargetType.STM_WinRate)
            {
                result = "P";
            }
            else
            {
                result = $"F{GetDigit( stageTargetType)}";
            }

            return result;
        }

        /// <summary>
        /// Total profit gets 4 decimals and trade count 0; every other target gets 2.
        /// </summary>
        private int GetDigit(NativeStageTargetType stageTargetType)
        {
            switch (stageTargetType)
            {
                case NativeStageTargetType.STM_TotalProfit:
                    return 4;
                case NativeStageTargetType.STM_TradeCount:
                    return 0;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Lets the view match axis or label precision to the tooltip formatting for the current
        /// target type.
        /// </summary>
        public int GetStageTargetDigit()
        {
            return GetDigit(StageTargetType);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a unit name, its target values at one time, and its legend color, for one row of the
    /// stage tooltip.
    /// </summary>
    class StrategyTargetValueDataItem
    {
        public StrategyTargetValueDataItem(string name, NativeTargetValue targetValue, Color titleColor)
        {
            Name = name;
            TargetValue = targetValue;
            TitleColor = titleColor;
        }
        public string Name { get; set; }
        public NativeTargetValue TargetValue { get; set; }
        public Color TitleColor { get; set; }
    }
}
