/*
 * Keeps the capital curve points of one investor account, one point per time value, and tracks
 * which points changed since the last cache clear. Update merges incoming points into the
 * time-keyed dictionary and the ordered CurveDataList, and marks each touched time as changed.
 * ReadCacheDataList returns the points touched since ClearCacheDataList last ran, so callers
 * clear, update, then read.
 */
using System.Collections.Generic;
using torsafen;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    public class InvestorCapitalCurveModel
    {
        public InvestorCapitalCurveModel(NativeInvestorAccountID investorAccountID)
        {
            InvestorAccountID = investorAccountID;
            TargetModel = new CapitalCurveTargetModel(investorAccountID);
        }

        public NativeInvestorAccountID InvestorAccountID { get; private set; }
        public List<NativeCapitalCurveData> CurveDataList { get; private set; } = new List<NativeCapitalCurveData>();

        public NativeCapitalCurveTarget NativeTarget { get; set; }

        public CapitalCurveTargetModel TargetModel { get; private set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsShow { get; set; } = true;
        /// <summary>
        /// Time index into the curve: a time already present is not added again, which keeps
        /// CurveDataList free of duplicate times.
        /// </summary>
        private Dictionary<long, NativeCapitalCurveData> capitalCurveDataDic = new Dictionary<long, NativeCapitalCurveData>();
        /// <summary>
        /// Points touched since the last ClearCacheDataList, in the order they were first touched;
        /// refreshDataHset holds the same times so a time is listed once even if updated twice.
        /// </summary>
        private List<NativeCapitalCurveData> refreshDataList = new List<NativeCapitalCurveData>();
        private HashSet<long> refreshDataHset = new HashSet<long>();
        public void Update(List<NativeCapitalCurveData> dataList)
        {
            foreach (var data in dataList)
            {
                NativeCapitalCurveData capitalCurveData;
                // A new time adds the incoming point to both the index and CurveDataList; a known
                // time only takes the incoming capital value.
                if (!capitalCurveDataDic.TryGetValue(data.time,out capitalCurveData))
                {
                    capitalCurveData = data;
                    capitalCurveDataDic.Add(data.time,capitalCurveData);
                    CurveDataList.Add(capitalCurveData);
                }
                else
                {
                    capitalCurveData.capital = data.capital;
                }
                // HashSet.Add returns false for a time already marked, e.g. times 100, 100 in one
                // call give one entry.
                if (refreshDataHset.Add(data.time))
                {
                    refreshDataList.Add(capitalCurveData);
                }
            }
        }
        /// <summary>
        /// 读取自上次更新后有更新的数据
        /// </summary>
        public List<NativeCapitalCurveData> ReadCacheDataList()
        {
            // Returns the live field, so its contents change with the next Update or
            // ClearCacheDataList.
            return refreshDataList;
        }

        /// <summary>
        /// 清理缓存数据
        /// </summary>
        public void ClearCacheDataList()
        {
            refreshDataList.Clear();
            refreshDataHset.Clear();
        }
    }
}
