/*
 * Turns backtest result objects into object arrays laid out for a DevExpress TreeList, putting
 * each value in the slot of the column whose FieldName matches. RefreshDt reads the tree's columns
 * into a name-to-index cache and a column count, and can also replace the parameter and target
 * column lists. The constructor calls it with only the tree. Both ConvertToRowData overloads read
 * that shared cache, so RefreshDt has to run again after the tree's columns change. The two
 * node-info classes pair a TreeListNode with its data, and the parent one also holds child entries
 * keyed by int and a flag for whether those children were loaded.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Rpt.Views
{
    /// <summary>
    /// 自动根据TreeList的列名配置值的打包方法,行数据，通过索引对应TreeList的列数据
    /// </summary>
    internal class SlidingTreeListUIHelper
    {
        /// <summary>
        /// Maps field name to absolute column index and is replaced as a whole by RefreshDt. The
        /// converters index it directly, so asking for a name that no column carries throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
        /// <summary>
        /// 打印的参数列
        /// </summary>
        private List<KeyValuePair<string, string>> m_optimizeCols = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// 目标值列
        /// </summary>
        private List<KeyValuePair<string, string>> m_targetCols = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// 构造
        /// </summary>
        public SlidingTreeListUIHelper(DevExpress.XtraTreeList.TreeList treeList)
        {
            // Passing null for both lists keeps the empty lists from the field initializers. Until
            // a later RefreshDt call supplies lists, the converters write only the fixed fields.
            RefreshDt(treeList, null, null);
        }

        #region 公共方法
        /// <summary>
        /// 刷新treeLis里面列的字典缓存
        /// </summary>
        public void RefreshDt(DevExpress.XtraTreeList.TreeList treeList, List<KeyValuePair<string, string>> optimizeCols, List<KeyValuePair<string, string>> targetCols)
        {
            // The cache is built in a new dictionary and swapped in only after the loop. If Add
            // throws on a duplicate name, the old cache and ColumnCount stay as they were.
            Dictionary<string, int> dt = new Dictionary<string, int>();
            for (int i = 0; i < treeList.Columns.Count; i++)
            {
                DevExpress.XtraTreeList.Columns.TreeListColumn c = treeList.Columns[i];
                // Maps each column's field name to its AbsoluteIndex, the position node data uses,
                // so rows do not depend on the on-screen order or on hidden columns. Two
                // columns with the same FieldName make Add throw.
                dt.Add(c.FieldName, c.AbsoluteIndex);
            }
            // Row arrays are sized by this count and indexed by AbsoluteIndex values, so a write
            // throws IndexOutOfRangeException if any index is not below it.
            ColumnCount = treeList.Columns.Count;

            // Rows already built keep the old layout. Only rows converted after this line use the
            // new indexes.
            htNameMapIndex = dt;

            // Null means keep the current list, while an empty list clears it. For example,
            // RefreshDt(tree, null, targets) replaces the target columns and keeps the earlier
            // parameter columns.
            if (optimizeCols != null)
            {
                m_optimizeCols = optimizeCols;
            }
            if (targetCols != null)
            {
                m_targetCols = targetCols;
            }
        }

        /// <summary>
        /// The setter is public, so a value set from outside changes the size of later rows without
        /// touching the index cache.
        /// </summary>
        public int ColumnCount { get; set; }


        /// <summary>
        ///  CArgOptimalData对象转换成行
        /// </summary>
        public object[] ConvertToRowData(ZenleTec.Modules.Entities.Rpt.CArgOptimalData obj)
        {
            // The row is sized by the total column count, and slots are indexed by absolute
            // position. Slots that no field writes stay null, for example those of columns not
            // listed here.
            object[] row = new object[ColumnCount];

            // Only this overload fills Seq. The CArgOptimalData type has to expose it, and the
            // tree needs a "Seq" column or the lookup throws.
            row[htNameMapIndex["Seq"]] = obj.Seq;

            // This check only avoids the GetType call, since a loop over an empty list would write
            // nothing.
            if (m_optimizeCols.Count > 0)
            {
                Type t = obj.GetType();
                foreach (var item in m_optimizeCols)
                {
                    // item.Value is used both as the property name on obj and as the column field
                    // name, and item.Key is not read here. GetProperty does a case-sensitive
                    // search of public properties. A property the type lacks is skipped silently,
                    // but a property that exists without a matching column makes the dictionary
                    // lookup throw.
                    var fieldInfo = t.GetProperty(item.Value);
                    if (fieldInfo != null)
                    {
                        row[htNameMapIndex[item.Value]] = fieldInfo.GetValue(obj);
                    }
                }
            }

            // From here on every fixed name has to exist as a column. If the tree lacks any one of
            // them, the method throws before it returns a row.
            row[htNameMapIndex["TimeDesc"]] = obj.TimeDesc;

            row[htNameMapIndex["dInitCapital"]] = obj.dInitCapital;
            row[htNameMapIndex["dNetValue"]] = obj.dNetValue;
            row[htNameMapIndex["dNetProfit"]] = obj.dNetProfit;
            row[htNameMapIndex["dAnnualYieldRate"]] = obj.dAnnualYieldRate;
            row[htNameMapIndex["dMaxAvgPositionLever"]] = obj.dMaxAvgPositionLever;
            row[htNameMapIndex["dMaxAvgPositionValue"]] = obj.dMaxAvgPositionValue;
            row[htNameMapIndex["dMaxRetracement"]] = obj.dMaxRetracement;
            row[htNameMapIndex["dNetValueMaxRetracementRate"]] = obj.dNetValueMaxRetracementRate;
            row[htNameMapIndex["dSharpRatio"]] = obj.dSharpRatio;
            row[htNameMapIndex["dRevenueRiskRatio"]] = obj.dRevenueRiskRatio;
            row[htNameMapIndex["dAdjustProfitRiskRate"]] = obj.dAdjustProfitRiskRate;

            row[htNameMapIndex["nTradeCount"]] = obj.nTradeCount;
            row[htNameMapIndex["dWinRate"]] = obj.dWinRate;
            row[htNameMapIndex["dAvgNetProfit"]] = obj.dAvgNetProfit;
            row[htNameMapIndex["dAvgNetProfitRateByOpenValue"]] = obj.dAvgNetProfitRateByOpenValue;
            row[htNameMapIndex["dTotalGain"]] = obj.dTotalGain;
            row[htNameMapIndex["dTotalLoss"]] = obj.dTotalLoss;
            row[htNameMapIndex["dGainLossRate"]] = obj.dGainLossRate;
            row[htNameMapIndex["dProfitFactor"]] = obj.dProfitFactor;
            row[htNameMapIndex["dGainRateFactorByOpenValue"]] = obj.dGainRateFactorByOpenValue;
            row[htNameMapIndex["dGainLossRateRatioByOpenValue"]] = obj.dGainLossRateRatioByOpenValue;
            row[htNameMapIndex["dOddsRateByOpenValue"]] = obj.dOddsRateByOpenValue;

            row[htNameMapIndex["dDayAvgYieldRate"]] = obj.dDayAvgYieldRate;
            row[htNameMapIndex["dWeekAvgYieldRate"]] = obj.dWeekAvgYieldRate;
            row[htNameMapIndex["dMonthAvgYieldRate"]] = obj.dMonthAvgYieldRate;
            row[htNameMapIndex["dDayMaxLossRate"]] = obj.dDayMaxLossRate;
            row[htNameMapIndex["dWeekMaxLossRate"]] = obj.dWeekMaxLossRate;
            row[htNameMapIndex["dMonthMaxLossRate"]] = obj.dMonthMaxLossRate;
            row[htNameMapIndex["dDayMaxGainRate"]] = obj.dDayMaxGainRate;
            row[htNameMapIndex["dWeekMaxGainRate"]] = obj.dWeekMaxGainRate;
            row[htNameMapIndex["dMonthMaxGainRate"]] = obj.dMonthMaxGainRate;

            row[htNameMapIndex["dTradeCost"]] = obj.dTradeCost;
            row[htNameMapIndex["nTradeDays"]] = obj.nTradeDays;

            row[htNameMapIndex["dN1AvgYieldRate"]] = obj.dN1AvgYieldRate;
            row[htNameMapIndex["dN1MaxLossRate"]] = obj.dN1MaxLossRate;
            row[htNameMapIndex["dN1MaxGainRate"]] = obj.dN1MaxGainRate;
            row[htNameMapIndex["dN2AvgYieldRate"]] = obj.dN2AvgYieldRate;
            row[htNameMapIndex["dN2MaxLossRate"]] = obj.dN2MaxLossRate;
            row[htNameMapIndex["dN2MaxGainRate"]] = obj.dN2MaxGainRate;
            row[htNameMapIndex["dN3AvgYieldRate"]] = obj.dN3AvgYieldRate;
            row[htNameMapIndex["dN3MaxLossRate"]] = obj.dN3MaxLossRate;
            row[htNameMapIndex["dN3MaxGainRate"]] = obj.dN3MaxGainRate;

            // For each pair, Key indexes obj.dUserOptimizeValue and Value names the target column.
            // For example, a pair ("A", "colA") copies dUserOptimizeValue["A"] into the slot of
            // column "colA". These writes come last, so a target whose Value matches a fixed field
            // name overwrites that field's value.
            foreach (var item in m_targetCols)
            {
                row[htNameMapIndex[item.Value]] = obj.dUserOptimizeValue[item.Key];
            }

            return row;
        }

        /// <summary>
        ///  CSlidingArgOptimizeData对象转换成行
        /// </summary>
        public object[] ConvertToRowData(ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData obj)
        {
            // This overload writes the same fixed fields as the CArgOptimalData overload from
            // TimeDesc on, but not Seq or the parameter columns, so those slots stay null here. A
            // field added to only one overload is left null in rows built by the other.
            object[] row = new object[ColumnCount];

            row[htNameMapIndex["TimeDesc"]] = obj.TimeDesc;

            row[htNameMapIndex["dInitCapital"]] = obj.dInitCapital;
            row[htNameMapIndex["dNetValue"]] = obj.dNetValue;
            row[htNameMapIndex["dNetProfit"]] = obj.dNetProfit;
            row[htNameMapIndex["dAnnualYieldRate"]] = obj.dAnnualYieldRate;
            row[htNameMapIndex["dMaxAvgPositionLever"]] = obj.dMaxAvgPositionLever;
            row[htNameMapIndex["dMaxAvgPositionValue"]] = obj.dMaxAvgPositionValue;
            row[htNameMapIndex["dMaxRetracement"]] = obj.dMaxRetracement;
            row[htNameMapIndex["dNetValueMaxRetracementRate"]] = obj.dNetValueMaxRetracementRate;
            row[htNameMapIndex["dSharpRatio"]] = obj.dSharpRatio;
            row[htNameMapIndex["dRevenueRiskRatio"]] = obj.dRevenueRiskRatio;
            row[htNameMapIndex["dAdjustProfitRiskRate"]] = obj.dAdjustProfitRiskRate;

            row[htNameMapIndex["nTradeCount"]] = obj.nTradeCount;
            row[htNameMapIndex["dWinRate"]] = obj.dWinRate;
            row[htNameMapIndex["dAvgNetProfit"]] = obj.dAvgNetProfit;
            row[htNameMapIndex["dAvgNetProfitRateByOpenValue"]] = obj.dAvgNetProfitRateByOpenValue;
            row[htNameMapIndex["dTotalGain"]] = obj.dTotalGain;
            row[htNameMapIndex["dTotalLoss"]] = obj.dTotalLoss;
            row[htNameMapIndex["dGainLossRate"]] = obj.dGainLossRate;
            row[htNameMapIndex["dProfitFactor"]] = obj.dProfitFactor;
            row[htNameMapIndex["dGainRateFactorByOpenValue"]] = obj.dGainRateFactorByOpenValue;
            row[htNameMapIndex["dGainLossRateRatioByOpenValue"]] = obj.dGainLossRateRatioByOpenValue;
            row[htNameMapIndex["dOddsRateByOpenValue"]] = obj.dOddsRateByOpenValue;

            row[htNameMapIndex["dDayAvgYieldRate"]] = obj.dDayAvgYieldRate;
            row[htNameMapIndex["dWeekAvgYieldRate"]] = obj.dWeekAvgYieldRate;
            row[htNameMapIndex["dMonthAvgYieldRate"]] = obj.dMonthAvgYieldRate;
            row[htNameMapIndex["dDayMaxLossRate"]] = obj.dDayMaxLossRate;
            row[htNameMapIndex["dWeekMaxLossRate"]] = obj.dWeekMaxLossRate;
            row[htNameMapIndex["dMonthMaxLossRate"]] = obj.dMonthMaxLossRate;
            row[htNameMapIndex["dDayMaxGainRate"]] = obj.dDayMaxGainRate;
            row[htNameMapIndex["dWeekMaxGainRate"]] = obj.dWeekMaxGainRate;
            row[htNameMapIndex["dMonthMaxGainRate"]] = obj.dMonthMaxGainRate;

            row[htNameMapIndex["dTradeCost"]] = obj.dTradeCost;
            row[htNameMapIndex["nTradeDays"]] = obj.nTradeDays;

            row[htNameMapIndex["dN1AvgYieldRate"]] = obj.dN1AvgYieldRate;
            row[htNameMapIndex["dN1MaxLossRate"]] = obj.dN1MaxLossRate;
            row[htNameMapIndex["dN1MaxGainRate"]] = obj.dN1MaxGainRate;
            row[htNameMapIndex["dN2AvgYieldRate"]] = obj.dN2AvgYieldRate;
            row[htNameMapIndex["dN2MaxLossRate"]] = obj.dN2MaxLossRate;
            row[htNameMapIndex["dN2MaxGainRate"]] = obj.dN2MaxGainRate;
            row[htNameMapIndex["dN3AvgYieldRate"]] = obj.dN3AvgYieldRate;
            row[htNameMapIndex["dN3MaxLossRate"]] = obj.dN3MaxLossRate;
            row[htNameMapIndex["dN3MaxGainRate"]] = obj.dN3MaxGainRate;

            foreach (var item in m_targetCols)
            {
                // The target columns are filled the same way as in the other overload, and again
                // after the fixed fields, so a shared name takes the target value.
                row[htNameMapIndex[item.Value]] = obj.dUserOptimizeValue[item.Key];
            }
            return row;
        }



        #endregion 公共方法
    }


    /// <summary>
    /// Pairs one sliding-window result with the TreeListNode that shows it. Instances are the
    /// values of a parent entry's Childs dictionary.
    /// </summary>
    internal class SlidingTreeGoodsListNodeInfo
    {
        public ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData Data { get; set; }

        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; set; }

    }

    /// <summary>
    /// 参数回测的节点保存用的信息
    /// </summary>
    internal class SlidingCombiRptListNodeInfo
    {
        /// <summary>
        /// A long key for the parent entry. Nothing in this class ties it to Data or Node, so
        /// callers keep the three consistent.
        /// </summary>
        public long Key { get; set; }

        /// <summary>
        /// TreeList中的节点
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; set; }

        /// <summary>
        /// 任务数据明细
        /// </summary>
        public ZenleTec.Modules.Entities.Rpt.CArgOptimalData Data { get; set; }

        /// <summary>
        /// 下面一级是否已经加载过了
        /// </summary>
        public bool IsLoadChild { get; set; }

        /// <summary>
        /// 子节点集合
        /// </summary>
        public Dictionary<int, SlidingTreeGoodsListNodeInfo> Childs { get; set; } = new Dictionary<int, SlidingTreeGoodsListNodeInfo>();

    }

}
