/*
 * Adds a change-flag enum to the portfolio report control and a derived control that sets a
 * different module item, then calls HideOnlyReport. TreeListUIHelper turns report records into
 * object arrays ordered by tree list column position. Small holder classes pair report data or
 * change-event arguments with tree list nodes. The helper's field-name-to-index map and its
 * ColumnCount are shared by both conversion overloads, so the map must be built against the
 * current columns before any row is converted. CombiRptListNodeInfo keeps a per-node dictionary of
 * child entries and a flag recording whether they were loaded.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services;

namespace BriviVik.Modules.Rpt.Views
{
    public partial class PortfolioReportUC : BaseUserControl, ICleanup, IWorkspacePart, IActivate
    {
        /// <summary>
        /// Capital is pinned to 0, so GroupName is 1 and UnitName is 2; inserting a member before
        /// the end shifts every later value.
        /// </summary>
        enum EChangeFlag { Capital = 0, GroupName, UnitName, }
    }

    #region 多策略组合报表

    /// <summary>
    /// Reuses the whole portfolio report control and differs only in what its constructor does
    /// after the base constructor has run.
    /// </summary>
    public class MulStrategyReportsUC : PortfolioReportUC
    {
        public MulStrategyReportsUC()
        {
            // The `as` cast leaves ModuleItemInfo null rather than throwing if Clone returns
            // something other than a ModuleItem.
            ModuleItemInfo = ModuleItemConstant.MulStrategyReportsView.Clone() as ModuleItem;
            // Runs after the base constructor and after ModuleItemInfo is set, so HideOnlyReport
            // sees this view's module item.
            HideOnlyReport();
        }
    }

    #endregion

    #region 报表搜索、表格辅助类

    /// <summary>
    /// 树状表辅助类
    /// </summary>
    class TreeListUIHelper
    {
        /// <summary>
        /// Maps a column FieldName to its index in the Columns collection, rebuilt on every RefreshColumns.
        /// </summary>
        Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
        /// <summary>
        /// The constructor calls RefreshColumns, which overwrites this flag, so the true
        /// initializer is never what a conversion reads.
        /// </summary>
        bool m_bHaveGroup = true;

        /// <summary>
        /// Builds the map at once, so a new helper can convert rows without a separate refresh
        /// call.
        /// </summary>
        public TreeListUIHelper(TreeList treeList)
        {
            RefreshColumns(treeList);
        }

        /// <summary>
        /// Call after any column change and before converting rows. If Add throws on a duplicate
        /// FieldName, the map is left partly filled and m_bHaveGroup keeps its previous value.
        /// </summary>
        public void RefreshColumns(TreeList treeList)
        {
            // Sets the length of every array the converters return. Slots for columns that no
            // converter fills stay null, which shows as empty cells. Because the setter is public,
            // any later value must stay above the highest mapped index or the converters go out of
            // range.
            ColumnCount = treeList.Columns.Count;
            htNameMapIndex.Clear();
            for (int i = 0; i < treeList.Columns.Count; i++)
            {
                TreeListColumn curColumn = treeList.Columns[i];
                // Keyed by FieldName, so two columns with the same FieldName make Add throw. The
                // index is the column's position in the Columns collection, which is the order the
                // tree list reads node data in, so hidden or moved columns still get their values.
                htNameMapIndex.Add(curColumn.FieldName, i);
            }
            // GroupName is the only column the converters treat as optional. Every other name they
            // look up must be present, or the dictionary indexer throws KeyNotFoundException.
            m_bHaveGroup = htNameMapIndex.ContainsKey("GroupName");
        }

        /// <summary>
        /// 获取列总数
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// 转换成行数据（有单元名、组名）
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public object[] ConvertToRowData(COutlineTreeUnitReportData obj)
        {
            // Each slot is placed by the column's position in the Columns collection, so the
            // returned array matches the order the tree list reads node data in. The indexes
            // come from the last RefreshColumns call; after columns are added, removed or
            // reordered, call it again first or values land in the wrong cells.
            object[] curValues = new object[ColumnCount];
            // With columns Seq, GroupName, UnitName at positions 0, 1 and 2, obj.Seq goes to slot
            // 0, obj.GroupName to slot 1 and obj.UnitName to slot 2, whatever order the
            // assignments run in.
            curValues[htNameMapIndex["Seq"]] = obj.Seq;
            // Without a GroupName column, the lookup would throw. It is skipped instead, and every
            // other slot still lands by its own index.
            if (m_bHaveGroup)
            {
                curValues[htNameMapIndex["GroupName"]] = obj.GroupName;
            }
            curValues[htNameMapIndex["UnitName"]] = obj.UnitName;

            // strFormulas is required here but never set by the COutlineReport overload, so that
            // column stays empty for rows built from that type.
            curValues[htNameMapIndex["strFormulas"]] = obj.strFormulas;

            curValues[htNameMapIndex["strDataSrc"]] = obj.strDataSrc;
            curValues[htNameMapIndex["strTime"]] = obj.strTime;

            curValues[htNameMapIndex["dInitCapital"]] = obj.dInitCapital;
            curValues[htNameMapIndex["dNetValue"]] = obj.dNetValue;
            curValues[htNameMapIndex["dNetProfit"]] = obj.dNetProfit;
            curValues[htNameMapIndex["dAnnualYieldRate"]] = obj.dAnnualYieldRate;

            curValues[htNameMapIndex["dMaxAvgPositionLever"]] = obj.dMaxAvgPositionLever;
            curValues[htNameMapIndex["dMaxAvgPositionValue"]] = obj.dMaxAvgPositionValue;
            curValues[htNameMapIndex["dMaxRetracement"]] = obj.dMaxRetracement;
            curValues[htNameMapIndex["dNetValueMaxRetracementRate"]] = obj.dNetValueMaxRetracementRate;
            curValues[htNameMapIndex["dSharpRatio"]] = obj.dSharpRatio;
            curValues[htNameMapIndex["dRevenueRiskRatio"]] = obj.dRevenueRiskRatio;
            curValues[htNameMapIndex["dAdjustProfitRiskRate"]] = obj.dAdjustProfitRiskRate;

            curValues[htNameMapIndex["nTradeCount"]] = obj.nTradeCount;
            curValues[htNameMapIndex["dWinRate"]] = obj.dWinRate;
            curValues[htNameMapIndex["dAvgNetProfit"]] = obj.dAvgNetProfit;
            curValues[htNameMapIndex["dAvgNetProfitRateByOpenValue"]] = obj.dAvgNetProfitRateByOpenValue;
            curValues[htNameMapIndex["dTotalGain"]] = obj.dTotalGain;
            curValues[htNameMapIndex["dTotalLoss"]] = obj.dTotalLoss;
            curValues[htNameMapIndex["dGainLossRate"]] = obj.dGainLossRate;
            curValues[htNameMapIndex["dProfitFactor"]] = obj.dProfitFactor;
            curValues[htNameMapIndex["dGainRateFactorByOpenValue"]] = obj.dGainRateFactorByOpenValue;
            curValues[htNameMapIndex["dGainLossRateRatioByOpenValue"]] = obj.dGainLossRateRatioByOpenValue;
            curValues[htNameMapIndex["dOddsRateByOpenValue"]] = obj.dOddsRateByOpenValue;

            curValues[htNameMapIndex["dDayAvgYieldRate"]] = obj.dDayAvgYieldRate;
            curValues[htNameMapIndex["dWeekAvgYieldRate"]] = obj.dWeekAvgYieldRate;
            curValues[htNameMapIndex["dMonthAvgYieldRate"]] = obj.dMonthAvgYieldRate;
            curValues[htNameMapIndex["dDayMaxLossRate"]] = obj.dDayMaxLossRate;
            curValues[htNameMapIndex["dWeekMaxLossRate"]] = obj.dWeekMaxLossRate;
            curValues[htNameMapIndex["dMonthMaxLossRate"]] = obj.dMonthMaxLossRate;
            curValues[htNameMapIndex["dDayMaxGainRate"]] = obj.dDayMaxGainRate;
            curValues[htNameMapIndex["dWeekMaxGainRate"]] = obj.dWeekMaxGainRate;
            curValues[htNameMapIndex["dMonthMaxGainRate"]] = obj.dMonthMaxGainRate;

            curValues[htNameMapIndex["dTradeCost"]] = obj.dTradeCost;
            curValues[htNameMapIndex["nTradeDays"]] = obj.nTradeDays;

            curValues[htNameMapIndex["dN1AvgYieldRate"]] = obj.dN1AvgYieldRate;
            curValues[htNameMapIndex["dN1MaxLossRate"]] = obj.dN1MaxLossRate;
            curValues[htNameMapIndex["dN1MaxGainRate"]] = obj.dN1MaxGainRate;
            curValues[htNameMapIndex["dN2AvgYieldRate"]] = obj.dN2AvgYieldRate;
            curValues[htNameMapIndex["dN2MaxLossRate"]] = obj.dN2MaxLossRate;
            curValues[htNameMapIndex["dN2MaxGainRate"]] = obj.dN2MaxGainRate;
            curValues[htNameMapIndex["dN3AvgYieldRate"]] = obj.dN3AvgYieldRate;
            curValues[htNameMapIndex["dN3MaxLossRate"]] = obj.dN3MaxLossRate;
            curValues[htNameMapIndex["dN3MaxGainRate"]] = obj.dN3MaxGainRate;

            return curValues;
        }

        /// <summary>
        /// Fills only the data-source, time and metric columns. The Seq, GroupName, UnitName and
        /// strFormulas slots stay null, so these rows show blank name cells. It still needs every
        /// metric column present, and it skips the m_bHaveGroup check because it never touches
        /// GroupName.
        /// </summary>
        public object[] ConvertToRowData(COutlineReport obj)
        {
            object[] curValues = new object[ColumnCount];

            curValues[htNameMapIndex["strDataSrc"]] = obj.strDataSrc;
            curValues[htNameMapIndex["strTime"]] = obj.strTime;

            curValues[htNameMapIndex["dInitCapital"]] = obj.dInitCapital;
            curValues[htNameMapIndex["dNetValue"]] = obj.dNetValue;
            curValues[htNameMapIndex["dNetProfit"]] = obj.dNetProfit;
            curValues[htNameMapIndex["dAnnualYieldRate"]] = obj.dAnnualYieldRate;

            curValues[htNameMapIndex["dMaxAvgPositionLever"]] = obj.dMaxAvgPositionLever;
            curValues[htNameMapIndex["dMaxAvgPositionValue"]] = obj.dMaxAvgPositionValue;
            curValues[htNameMapIndex["dMaxRetracement"]] = obj.dMaxRetracement;
            curValues[htNameMapIndex["dNetValueMaxRetracementRate"]] = obj.dNetValueMaxRetracementRate;
            curValues[htNameMapIndex["dSharpRatio"]] = obj.dSharpRatio;
            curValues[htNameMapIndex["dRevenueRiskRatio"]] = obj.dRevenueRiskRatio;
            curValues[htNameMapIndex["dAdjustProfitRiskRate"]] = obj.dAdjustProfitRiskRate;

            curValues[htNameMapIndex["nTradeCount"]] = obj.nTradeCount;
            curValues[htNameMapIndex["dWinRate"]] = obj.dWinRate;
            curValues[htNameMapIndex["dAvgNetProfit"]] = obj.dAvgNetProfit;
            curValues[htNameMapIndex["dAvgNetProfitRateByOpenValue"]] = obj.dAvgNetProfitRateByOpenValue;
            curValues[htNameMapIndex["dTotalGain"]] = obj.dTotalGain;
            curValues[htNameMapIndex["dTotalLoss"]] = obj.dTotalLoss;
            curValues[htNameMapIndex["dGainLossRate"]] = obj.dGainLossRate;
            curValues[htNameMapIndex["dProfitFactor"]] = obj.dProfitFactor;
            curValues[htNameMapIndex["dGainRateFactorByOpenValue"]] = obj.dGainRateFactorByOpenValue;
            curValues[htNameMapIndex["dGainLossRateRatioByOpenValue"]] = obj.dGainLossRateRatioByOpenValue;
            curValues[htNameMapIndex["dOddsRateByOpenValue"]] = obj.dOddsRateByOpenValue;

            curValues[htNameMapIndex["dDayAvgYieldRate"]] = obj.dDayAvgYieldRate;
            curValues[htNameMapIndex["dWeekAvgYieldRate"]] = obj.dWeekAvgYieldRate;
            curValues[htNameMapIndex["dMonthAvgYieldRate"]] = obj.dMonthAvgYieldRate;
            curValues[htNameMapIndex["dDayMaxLossRate"]] = obj.dDayMaxLossRate;
            curValues[htNameMapIndex["dWeekMaxLossRate"]] = obj.dWeekMaxLossRate;
            curValues[htNameMapIndex["dMonthMaxLossRate"]] = obj.dMonthMaxLossRate;
            curValues[htNameMapIndex["dDayMaxGainRate"]] = obj.dDayMaxGainRate;
            curValues[htNameMapIndex["dWeekMaxGainRate"]] = obj.dWeekMaxGainRate;
            curValues[htNameMapIndex["dMonthMaxGainRate"]] = obj.dMonthMaxGainRate;

            curValues[htNameMapIndex["dTradeCost"]] = obj.dTradeCost;
            curValues[htNameMapIndex["nTradeDays"]] = obj.nTradeDays;

            curValues[htNameMapIndex["dN1AvgYieldRate"]] = obj.dN1AvgYieldRate;
            curValues[htNameMapIndex["dN1MaxLossRate"]] = obj.dN1MaxLossRate;
            curValues[htNameMapIndex["dN1MaxGainRate"]] = obj.dN1MaxGainRate;
            curValues[htNameMapIndex["dN2AvgYieldRate"]] = obj.dN2AvgYieldRate;
            curValues[htNameMapIndex["dN2MaxLossRate"]] = obj.dN2MaxLossRate;
            curValues[htNameMapIndex["dN2MaxGainRate"]] = obj.dN2MaxGainRate;
            curValues[htNameMapIndex["dN3AvgYieldRate"]] = obj.dN3AvgYieldRate;
            curValues[htNameMapIndex["dN3MaxLossRate"]] = obj.dN3MaxLossRate;
            curValues[htNameMapIndex["dN3MaxGainRate"]] = obj.dN3MaxGainRate;

            return curValues;
        }
    }

    /// <summary>
    /// Pairs a node type with the collection-changed arguments so both can be passed on together as
    /// one object.
    /// </summary>
    class CombiRptChangeInfo
    {
        public eNodeType NodeType { get; set; }
        public NotifyCollectionChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// Links one COutlineReport record to the tree list node that displays it. It is stored in
    /// CombiRptListNodeInfo.Childs.
    /// </summary>
    class TreeGoodsListNodeInfo
    {
        public COutlineReport Data { get; set; }
        public TreeListNode Node { get; set; }
    }

    /// <summary>
    /// Ties an ID, the tree list node and the COutlineTreeUnitReportData shown in that node
    /// together, along with the node's child entries.
    /// </summary>
    class CombiRptListNodeInfo
    {
        public int ID { get; set; }
        public TreeListNode Node { get; set; }
        public COutlineTreeUnitReportData Data { get; set; }

        /// <summary>
        /// 节点的子节点（通过用户点击节点展开时更新）
        /// </summary>
        public Dictionary<int, TreeGoodsListNodeInfo> Childs { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();

        /// <summary>
        /// 是否载入了子节点
        /// </summary>
        public bool IsLoadChild { get; set; }
    }

    /// <summary>
    /// Keeps the sender alongside the property-changed arguments so a handler receives both as one
    /// object.
    /// </summary>
    class CombiRptPropertyChangeInfo
    {
        public object Sender { get; set; }
        public PropertyChangedEventArgs EventData { get; set; }
    }

    #endregion
}
