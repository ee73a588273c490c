/*
 * Keeps a report tree list in step with its data objects by copying a changed property's current
 * value into the matching cell of a cached tree node. Unit-level objects are found in the node
 * cache by their ID. Per-goods objects are found in two steps: by their ID to the owning unit
 * entry, then by GoodsID to that unit's child entry. The cache must be filled, and handlers
 * subscribed, before changes arrive, because any object not found there is skipped without notice.
 * The property name doubles as the column key, so a column and its property must share one name.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Entities.Rpt;

namespace BriviVik.Modules.Rpt.Views
{
    /// <summary>
    ///     Implements <see cref="BriviVik.Common.Interface.IWorkspacePart"/>
    /// </summary>
    public partial class PortfolioReportUC : BaseUserControl, ICleanup, IWorkspacePart, IActivate
    {
        /// <summary>
        /// Node cache keyed by a unit's ID. Each entry holds the unit's tree node and, in Childs,
        /// entries keyed by goods ID whose Node is a goods row filed under that unit.
        /// HandlePropertyChanged only reads it, so whatever builds the tree must add an entry for
        /// each row that should receive live updates.
        /// </summary>
        private Dictionary<int, CombiRptListNodeInfo> htCacheTreeListNode;

        /// <summary>
        /// Handler for PropertyChanged raised by report data objects. The event arguments carry
        /// only the property name, so each case reads the value back from the sender. The cell
        /// therefore receives the value current when the event is handled, not when it was raised.
        /// Senders of any other type, and names not listed in the matching switch, leave the tree
        /// unchanged. The cache must be assigned before the first event, since ContainsKey is
        /// called on it directly.
        /// </summary>
        void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unit-level rows are tested first, so a sender matching this type never reaches the
            // goods branch below.
            if (sender is COutlineTreeUnitReportData)
            {
                // The cast cannot yield null here, because the type test above has already passed.
                COutlineTreeUnitReportData unitData = sender as COutlineTreeUnitReportData;
                // A unit that has no cached row is ignored here rather than letting the indexer on
                // the next line throw KeyNotFoundException.
                if (false == htCacheTreeListNode.ContainsKey(unitData.ID))
                {
                    return;
                }
                // Only the entry's own Node is written. Its Childs are not touched, so a unit
                // change does not refresh the goods rows beneath it.
                TreeListNode node = htCacheTreeListNode[unitData.ID].Node;
                // Each case passes the property name to SetValue as the column key and the
                // property of the same name as the value. For example, a unit with ID 7 raising
                // "dNetProfit" looks up entry 7 and writes unitData.dNetProfit into that row's
                // dNetProfit column. A new column needs a new case here to stay live.
                switch (e.PropertyName)
                {
                    // Seq, GroupName, UnitName and strFormulas are handled only for unit rows; the
                    // goods switch below has no cases for them.
                    case "Seq":
                        node.SetValue(e.PropertyName, unitData.Seq);
                        break;
                    case "GroupName":
                        node.SetValue(e.PropertyName, unitData.GroupName);
                        break;
                    case "UnitName":
                        node.SetValue(e.PropertyName, unitData.UnitName);
                        break;
                    case "strFormulas":
                        node.SetValue(e.PropertyName, unitData.strFormulas);
                        break;
                    case "strDataSrc":
                        node.SetValue(e.PropertyName, unitData.strDataSrc);
                        break;
                    case "strTime":
                        node.SetValue(e.PropertyName, unitData.strTime);
                        break;
                    case "dInitCapital":
                        node.SetValue(e.PropertyName, unitData.dInitCapital);
                        break;
                    case "dNetValue":
                        node.SetValue(e.PropertyName, unitData.dNetValue);
                        break;
                    case "dNetProfit":
                        node.SetValue(e.PropertyName, unitData.dNetProfit);
                        break;
                    case "dAnnualYieldRate":
                        node.SetValue(e.PropertyName, unitData.dAnnualYieldRate);
                        break;
                    case "dMaxAvgPositionLever":
                        node.SetValue(e.PropertyName, unitData.dMaxAvgPositionLever);
                        break;
                    case "dMaxAvgPositionValue":
                        node.SetValue(e.PropertyName, unitData.dMaxAvgPositionValue);
                        break;
                    case "dMaxRetracement":
                        node.SetValue(e.PropertyName, unitData.dMaxRetracement);
                        break;
                    case "dNetValueMaxRetracementRate":
                        node.SetValue(e.PropertyName, unitData.dNetValueMaxRetracementRate);
                        break;
                    case "dSharpRatio":
                        node.SetValue(e.PropertyName, unitData.dSharpRatio);
                        break;
                    case "dRevenueRiskRatio":
                        node.SetValue(e.PropertyName, unitData.dRevenueRiskRatio);
                        break;
                    case "dAdjustProfitRiskRate":
                        node.SetValue(e.PropertyName, unitData.dAdjustProfitRiskRate);
                        break;
                    // Counts such as nTradeCount and nTradeDays go through the same SetValue call
                    // as the other figures, which takes the value as object.
                    case "nTradeCount":
                        node.SetValue(e.PropertyName, unitData.nTradeCount);
                        break;
                    case "dWinRate":
                        node.SetValue(e.PropertyName, unitData.dWinRate);
                        break;
                    case "dAvgNetProfit":
                        node.SetValue(e.PropertyName, unitData.dAvgNetProfit);
                        break;
                    case "dAvgNetProfitRateByOpenValue":
                        node.SetValue(e.PropertyName, unitData.dAvgNetProfitRateByOpenValue);
                        break;
                    case "dTotalGain":
                        node.SetValue(e.PropertyName, unitData.dTotalGain);
                        break;
                    case "dTotalLoss":
                        node.SetValue(e.PropertyName, unitData.dTotalLoss);
                        break;
                    case "dGainLossRate":
                        node.SetValue(e.PropertyName, unitData.dGainLossRate);
                        break;
                    case "dProfitFactor":
                        node.SetValue(e.PropertyName, unitData.dProfitFactor);
                        break;
                    case "dGainRateFactorByOpenValue":
                        node.SetValue(e.PropertyName, unitData.dGainRateFactorByOpenValue);
                        break;
                    case "dGainLossRateRatioByOpenValue":
                        node.SetValue(e.PropertyName, unitData.dGainLossRateRatioByOpenValue);
                        break;
                    case "dOddsRateByOpenValue":
                        node.SetValue(e.PropertyName, unitData.dOddsRateByOpenValue);
                        break;
                    // The period figures are copied as they are. This handler computes none of
                    // them, so any rounding or scaling has to happen in the data object or in how
                    // the column displays it.
                    case "dDayAvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dDayAvgYieldRate);
                        break;
                    case "dWeekAvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dWeekAvgYieldRate);
                        break;
                    case "dMonthAvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dMonthAvgYieldRate);
                        break;
                    case "dDayMaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dDayMaxLossRate);
                        break;
                    case "dWeekMaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dWeekMaxLossRate);
                        break;
                    case "dMonthMaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dMonthMaxLossRate);
                        break;
                    case "dDayMaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dDayMaxGainRate);
                        break;
                    case "dWeekMaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dWeekMaxGainRate);
                        break;
                    case "dMonthMaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dMonthMaxGainRate);
                        break;
                    case "dN1AvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dN1AvgYieldRate);
                        break;
                    case "dN2AvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dN2AvgYieldRate);
                        break;
                    case "dN3AvgYieldRate":
                        node.SetValue(e.PropertyName, unitData.dN3AvgYieldRate);
                        break;
                    case "dN1MaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dN1MaxLossRate);
                        break;
                    case "dN2MaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dN2MaxLossRate);
                        break;
                    case "dN3MaxLossRate":
                        node.SetValue(e.PropertyName, unitData.dN3MaxLossRate);
                        break;
                    case "dN1MaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dN1MaxGainRate);
                        break;
                    case "dN2MaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dN2MaxGainRate);
                        break;
                    case "dN3MaxGainRate":
                        node.SetValue(e.PropertyName, unitData.dN3MaxGainRate);
                        break;
                    case "dTradeCost":
                        node.SetValue(e.PropertyName, unitData.dTradeCost);
                        break;
                    // This is the last unit case. A name that matches none of the cases falls out
                    // of the switch without writing anything.
                    case "nTradeDays":
                        node.SetValue(e.PropertyName, unitData.nTradeDays);
                        break;
                }
            }
            else if (sender is COutlineReport)
            {
                // Per-goods result rows are located through the unit cache, because the cache
                // files each goods row inside the entry for the unit ID that the report carries.
                COutlineReport outlineRptData = sender as COutlineReport;
                // First stage of the two-step lookup, where the ID selects the unit entry. A
                // missing unit, a missing goods child or a child without a node each end the
                // handler early.
                if (false == htCacheTreeListNode.ContainsKey(outlineRptData.ID))
                {
                    return;
                }
                // The whole unit entry is kept, not just its Node, because the goods rows are
                // reached through its Childs.
                CombiRptListNodeInfo unitNode = htCacheTreeListNode[outlineRptData.ID];
                // Second stage, where GoodsID selects the child entry within that unit. The same
                // GoodsID under two different unit IDs therefore maps to two separate rows.
                if (false == unitNode.Childs.ContainsKey(outlineRptData.GoodsID))
                {
                    return;
                }
                // Only the goods row is written from here on. The unit row above it keeps whatever
                // its own data object last pushed.
                TreeListNode goodsNode = unitNode.Childs[outlineRptData.GoodsID].Node;
                // A child entry can exist with no tree node attached, so the node itself is
                // checked before use, since SetValue on null would throw.
                if (null == goodsNode)
                {
                    return;
                }
                // Uses the same name-to-column mapping as the unit switch, but writes to the goods
                // row. For example, a report with ID 7 and a cached goods child raising "dWinRate"
                // reads outlineRptData.dWinRate and writes it into that goods row's dWinRate cell,
                // leaving the unit row's dWinRate as it was.
                switch (e.PropertyName)
                {
                    // Goods cases start at strDataSrc, so identity columns such as a unit's name
                    // or group are never refreshed for goods rows by this event.
                    case "strDataSrc":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.strDataSrc);
                        break;
                    case "strTime":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.strTime);
                        break;
                    case "dInitCapital":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dInitCapital);
                        break;
                    case "dNetValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dNetValue);
                        break;
                    case "dNetProfit":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dNetProfit);
                        break;
                    case "dAnnualYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dAnnualYieldRate);
                        break;
                    case "dMaxAvgPositionLever":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMaxAvgPositionLever);
                        break;
                    case "dMaxAvgPositionValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMaxAvgPositionValue);
                        break;
                    case "dMaxRetracement":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMaxRetracement);
                        break;
                    case "dNetValueMaxRetracementRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dNetValueMaxRetracementRate);
                        break;
                    case "dSharpRatio":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dSharpRatio);
                        break;
                    case "dRevenueRiskRatio":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dRevenueRiskRatio);
                        break;
                    case "dAdjustProfitRiskRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dAdjustProfitRiskRate);
                        break;
                    case "nTradeCount":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.nTradeCount);
                        break;
                    case "dWinRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dWinRate);
                        break;
                    case "dAvgNetProfit":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dAvgNetProfit);
                        break;
                    case "dAvgNetProfitRateByOpenValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dAvgNetProfitRateByOpenValue);
                        break;
                    case "dTotalGain":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dTotalGain);
                        break;
                    case "dTotalLoss":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dTotalLoss);
                        break;
                    case "dGainLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dGainLossRate);
                        break;
                    case "dProfitFactor":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dProfitFactor);
                        break;
                    case "dGainRateFactorByOpenValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dGainRateFactorByOpenValue);
                        break;
                    case "dGainLossRateRatioByOpenValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dGainLossRateRatioByOpenValue);
                        break;
                    case "dOddsRateByOpenValue":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dOddsRateByOpenValue);
                        break;
                    // The day, week and month statistics and the N1 to N3 figures each map to
                    // their own column and are copied as the data object reports them, with
                    // nothing derived here.
                    case "dDayAvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dDayAvgYieldRate);
                        break;
                    case "dWeekAvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dWeekAvgYieldRate);
                        break;
                    case "dMonthAvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMonthAvgYieldRate);
                        break;
                    case "dDayMaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dDayMaxLossRate);
                        break;
                    case "dWeekMaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dWeekMaxLossRate);
                        break;
                    case "dMonthMaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMonthMaxLossRate);
                        break;
                    case "dDayMaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dDayMaxGainRate);
                        break;
                    case "dWeekMaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dWeekMaxGainRate);
                        break;
                    case "dMonthMaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dMonthMaxGainRate);
                        break;
                    case "dN1AvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN1AvgYieldRate);
                        break;
                    case "dN2AvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN2AvgYieldRate);
                        break;
                    case "dN3AvgYieldRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN3AvgYieldRate);
                        break;
                    case "dN1MaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN1MaxLossRate);
                        break;
                    case "dN2MaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN2MaxLossRate);
                        break;
                    case "dN3MaxLossRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN3MaxLossRate);
                        break;
                    case "dN1MaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN1MaxGainRate);
                        break;
                    case "dN2MaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN2MaxGainRate);
                        break;
                    case "dN3MaxGainRate":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dN3MaxGainRate);
                        break;
                    case "dTradeCost":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.dTradeCost);
                        break;
                    // This is the final goods case. As with the unit switch, any unlisted name is
                    // dropped without a write.
                    case "nTradeDays":
                        goodsNode.SetValue(e.PropertyName, outlineRptData.nTradeDays);
                        break;
                }
            }
        }
    }
}
