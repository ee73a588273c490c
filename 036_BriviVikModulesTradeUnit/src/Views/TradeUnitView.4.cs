using DevExpress.Mvvm;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using DalnoTia.Modules.Entities.Account;
using DevExpress.Utils;
using System.Xml.Serialization;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        //添加并修改树形缓存节点表
        private void UpdateTreeCellValue(string fieldName, TradeTreeGoodsModel treeGoodsModel)
        {
            // Only nodes already built in the tree cache can be updated; updates for a unit with
            // no cached node are dropped without being queued.
            if (!htCacheTreeListNode.ContainsKey(treeGoodsModel.DataObject.ID))
                return;

            TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[treeGoodsModel.DataObject.ID];
            nodeInfo.Node.Visible = nodeInfo.FilterVisible;
            if (!nodeInfo.Childs.ContainsKey(treeGoodsModel.GoodsID))
                return;
            TreeGoodsListNodeInfo goodsNodeInfo = nodeInfo.Childs[treeGoodsModel.GoodsID];
            TreeListNode goodsNode = goodsNodeInfo.Node;
            if (goodsNode == null)
                return;
            // The field is marked pending before any early return, so a hidden or off-screen node
            // keeps it in CacheFieldNameSet until RefreshVisibleNodeData requeues it.
            goodsNodeInfo.CacheFieldNameSet.Add(fieldName);
            goodsNode.Visible = nodeInfo.FilterVisible;
            if (!nodeInfo.FilterVisible)
                return;

            // With no sorted column, only cells of units and goods in the visible-row list are
            // written; with a sort active every visible-by-filter node is written so the sort
            // order stays correct.
            if (tlSpace.SortedColumnCount == 0)
            {
                if (!htTradeUnitID.ContainsKey(nodeInfo.ID))
                    return;
                if (!htTradeUnitID[nodeInfo.ID].Contains(treeGoodsModel.GoodsID))
                    return;
            }

            switch (fieldName)
            {
                case "GoodsCode":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsCode);
                    break;

                case "GoodsAbbr":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsAbbr);
                    break;

                case "TermDesc":
                    goodsNode.SetValue(fieldName, treeGoodsModel.TermDesc);
                    break;

                case "GoodsCodeType":
                    goodsNode.SetValue(fieldName, treeGoodsModel.GoodsCodeType);
                    break;

                case "EnableAlgoDesc":
                    goodsNode.SetValue(fieldName, treeGoodsModel.EnableAlgoDesc);
                    break;

                case "BeginTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeGoodsModel.BeginTime, true));
                    break;

                case "EndTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeGoodsModel.EndTime, true));
                    break;

                case "UpdateTime":
                    goodsNode.SetValue(fieldName, CyvaNix.Common.NormalCommon.UnixMillTimeToTimeFormatString(treeGoodsModel.UpdateTime));
                    break;

                case "BarCount":
                    goodsNode.SetValue(fieldName, treeGoodsModel.BarCount);
                    break;

                case "PositionLong":
                    goodsNode.SetValue(fieldName, treeGoodsModel.PositionLong);
                    break;

                case "PositionShort":
                    goodsNode.SetValue(fieldName, treeGoodsModel.PositionShort);
                    break;

                case "LastPrice":
                    goodsNode.SetValue(fieldName, treeGoodsModel.LastPrice.ToString(treeGoodsModel.DigitFormat));
                    break;

                case "ChangeCPercent":
                    goodsNode.SetValue(fieldName, treeGoodsModel.ChangeCPercent);
                    break;

                case "DBaseAccountTotalLong":
                    goodsNode.SetValue(fieldName, treeGoodsModel.DBaseAccountTotalLong);
                    break;

                case "DBaseAccountTotalShort":
                    goodsNode.SetValue(fieldName, treeGoodsModel.DBaseAccountTotalShort);
                    break;

                case "BaseAccountRatio":
                    goodsNode.SetValue(fieldName, treeGoodsModel.BaseAccountRatio);
                    break;
            }
            // Reached only when the cell was written (or the field has no case here), so the
            // pending mark is cleared only after an actual update attempt.
            goodsNodeInfo.CacheFieldNameSet.Remove(fieldName);
        }

        private void RefreshVisibleNodeData()
        {
            foreach (KeyValuePair<int, List<int>> kvUnit in htTradeUnitID)
            {
                // This returns rather than continues, so one unit missing from the cache stops
                // requeueing for all remaining visible units in this pass.
                if (!htCacheTreeListNode.ContainsKey(kvUnit.Key))
                    return;
                TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[kvUnit.Key];
                if (nodeInfo.CacheFieldNameSet.Count > 0)
                {
                    // The set is copied before enqueueing so the set can change while the queued
                    // changes are produced.
                    var unitCacheList = nodeInfo.CacheFieldNameSet.ToList();
                    foreach (var fieldName in unitCacheList)
                    {
                        PropertyChangedEventArgs e = new PropertyChangedEventArgs(fieldName);
                        PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                        {
                            Sender = nodeInfo.Data,
                            EventData = e
                        });
                    }
                }

                foreach (int goodsID in kvUnit.Value)
                {
                    // A goods ID equal to the unit's own GoodsID is the unit row itself, already
                    // handled by the unit's own pending set above.
                    if (goodsID == nodeInfo.Data.GoodsID)
                        continue;
                    if (!nodeInfo.Childs.ContainsKey(goodsID))
                        continue;
                    var nodeGoodsInfo = nodeInfo.Childs[goodsID];
                    var goodsData = nodeGoodsInfo.Data;
                    if (nodeGoodsInfo.CacheFieldNameSet.Count > 0)
                    {
                        var goodsCacheList = nodeGoodsInfo.CacheFieldNameSet.ToList();
                        foreach (var fieldName in goodsCacheList)
                        {
                            PropertyChangedEventArgs e = new PropertyChangedEventArgs(fieldName);
                            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                            {
                                Sender = goodsData,
                                EventData = e
                            });
                        }
                    }
                }
 
            }
        }

        /// <summary>
        /// Setting both counts to -1 marks the visible-row snapshot as stale so it is rebuilt on
        /// the next check.
        /// </summary>
        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        private void RecreateTradeUnitIDList()
        {
            // The counts are stored with the rebuilt list so later comparisons can tell whether
            // the visible range changed.
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            htTradeUnitID.Clear();

            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;
            int minIndex = tlSpace.TopVisibleNodeIndex;
            // The extra row beyond VisibleRowCount also captures a partially shown node at the
            // bottom edge; GetNodeByVisibleIndex may return null past the end, which the loop
            // skips.
            int maxIndex = tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount + 1;
            for (int i = minIndex; i < maxIndex; i++)
            {
                var node = tlSpace.GetNodeByVisibleIndex(i);
                if (node == null || node.Tag == null || !(node.Tag is TradeBaseModel))
                    continue;

                TradeBaseModel treeNodeModel = node.Tag as TradeBaseModel;
                // Keys are unit IDs; a goods row adds its GoodsID under its parent unit's ID, so a
                // unit row and its goods rows share one list.
                if (htTradeUnitID.ContainsKey(treeNodeModel.DataObject.ID))
                {
                    htTradeUnitID[treeNodeModel.DataObject.ID].Add(treeNodeModel.GoodsID);
                }
                else
                {
                    List<int> goodsList = new List<int>() { treeNodeModel.GoodsID };
                    htTradeUnitID.Add(treeNodeModel.DataObject.ID, goodsList);
                }
            }
            // Pending fields of the newly visible rows are requeued before the view model is told
            // which units to refresh.
            RefreshVisibleNodeData();
            ViewModel.SetRefreshTradeUnitList(htTradeUnitID);
        }

        private bool columnSortChange { get; set; } = false;

        private void TlSpace_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            var pt = new Point(e.X, e.Y);
            TreeListHitInfo info = tlSpace.CalcHitInfo(pt);
            if (info.Column == null)
                return;

            if (info.HitInfoType == HitInfoType.Column)
            {
                if (string.Compare(info.Column.FieldName, "Seq") == 0)
                {
                    var colInfo = tlSpace.ViewInfo.ColumnsInfo[info.Column];
                    // The expand/collapse image occupies a 16-pixel strip starting 2 pixels inside
                    // the left edge of the Seq header.
                    Rectangle imgBound = new Rectangle(colInfo.Bounds.Left + 2, colInfo.Bounds.Top, 16, colInfo.Bounds.Height);
                    if (imgBound.Contains(pt))
                    {
                        // Sorting is turned off for this click so that hitting the image toggles
                        // expansion instead of sorting; a click elsewhere on the header enables
                        // sorting again.
                        info.Column.OptionsColumn.AllowSort = false;
                        ViewModel.ExpandAllTradeUnitCommand.Execute(null);
                        if (ViewModel.IsExpand)
                        {
                            info.Column.ImageIndex = 1;
                            tlSpace.ExpandAll();
                        }
                        else
                        {
                            info.Column.ImageIndex = 0;
                            tlSpace.CollapseAll();
                        }
                    }
                    else
                        info.Column.OptionsColumn.AllowSort = true;
                    return;
                }
                else if (tradeUnitSortColumnDic.ContainsKey(info.Column.FieldName))
                {
                    // Marks that a sortable column header was clicked so the sort change can be
                    // handled elsewhere.
                    columnSortChange = true;
                }
            }
            else if (info.HitInfoType == HitInfoType.Cell || info.HitInfoType == HitInfoType.RowIndicator)
            {
                if (info.Node == null || info.Node.Tag == null || !(info.Node.Tag is ZenleTec.Modules.Entities.TradeUnit.TradeTreeUnitModel))
                    return;

                TradeTreeUnitModel unitModel = info.Node.Tag as TradeTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unitModel.ID))
                    return;

                TreeUnitListNodeInfo treeInfo = htCacheTreeListNode[unitModel.ID];
                if (UsedOnTacticRunManager)
                {
                    // With Ctrl or Shift held the click may build a multi-selection; an empty
                    // selection or one covering every visible node is not sent as a filter.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control || (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        if (tlSpace.Selection.Count <= 0)
                            FireCalcAllTradeUnit();
                        else if (tlSpace.Selection.Count != tlSpace.VisibleNodesCount)
                        {
                            FireFilterOrderTradeListOnSelection();
                            FireFilterTacticMonintorOnSelection();
                        }
                    }
                    else
                        FireCalcAllTradeUnit();
                }

                // Child selection syncing applies only after the unit's goods nodes have been
                // loaded.
                if (!treeInfo.IsLoadChild)
                    return;

                if (info.Node.Selected)
                {
                    // Selecting a collapsed unit also selects its hidden goods nodes, so
                    // selection-based actions include them.
                    if (!info.Node.Expanded)
                    {
                        tlSpace.BeginSelection();
                        var goodsList = treeInfo.Childs.ReadChildList();
                        foreach (TreeGoodsListNodeInfo goodsNodeInfo in goodsList)
                            tlSpace.Selection.Add(goodsNodeInfo.Node);
                        tlSpace.EndSelection();
                    }

                }
                else
                {
                    // Deselecting a unit removes its goods nodes from the selection, whether
                    // collapsed or expanded.
                    tlSpace.BeginSelection();
                    var goodsList = treeInfo.Childs.ReadChildList();
                    foreach (TreeGoodsListNodeInfo goodsNodeInfo in goodsList)
                        tlSpace.Selection.Remove(goodsNodeInfo.Node);
                    tlSpace.EndSelection();
                }

            }
        }

        private void FireCalcAllTradeUnit()
        {
            Console.WriteLine("FireCalcAllTradeUnit");
            if (!UsedOnTacticRunManager)
                return;
            // An empty FilterTextList on OrderSource sends a filter with no entries for all units.
            CellFilterMessage msgOrders = new CellFilterMessage
            {
                PageCode = this.GetPageCode(),
                IsHistory = false,
                FieldName = "OrderSource",
                FilterCompareMode = ECellFilterCompareMode.EQ,
                FilterText = string.Empty,
                FilterTextList = new List<string>(),
                FilterObject = ECellFilterOpearateObject.Order
            };
            Messenger.Default.Send(msgOrders);
            FireFilterTacticMonintorOnAll();
        }

        private void FireFilterTacticMonintorOnAll()
        {
            MonintorTradeUnitModel msgStrategyRun = new MonintorTradeUnitModel();
            var cacheList = htCacheTreeListNode.Values.ToList();
            foreach (TreeUnitListNodeInfo treeListNodeInfo in cacheList)
            {
                if (treeListNodeInfo.FilterVisible)
                {
                    msgStrategyRun.CalcTradeUnitList.Add(new Tuple<TradeTreeUnitModel, IProgramTradeService>(treeListNodeInfo.Data, ViewModel.ProgramTradeService));
                }
            }
            Messenger.Default.Send(msgStrategyRun);
        }

        private void FireFilterOrderTradeListOnSelection()
        {
            Console.WriteLine("FireFilterOrderTradeListOnSelection");
            HashSet<int> treeUnitSelection = new HashSet<int>();
            List<string> formulaWithWorkspace = new List<string>(128);
            for (int selectRowHandle = 0; selectRowHandle < tlSpace.Selection.Count; selectRowHandle++)
            {
                TreeListNode selectNode = tlSpace.Selection[selectRowHandle];
                if (selectNode.Tag == null || !(selectNode.Tag is TradeBaseModel))
                    continue;
                int tradeUnitID = (selectNode.Tag as TradeBaseModel).DataObject.ID;
                // A unit and its goods rows share one DataObject ID, so each unit's formulas are
                // added once even if several of its rows are selected.
                if (treeUnitSelection.Contains(tradeUnitID))
                    continue;

                // A selected goods row resolves to its parent unit node's model.
                TradeTreeUnitModel unitModel = selectNode.Tag as TradeTreeUnitModel ?? selectNode.ParentNode.Tag as TradeTreeUnitModel;
                treeUnitSelection.Add(tradeUnitID);
                TradeUnitModel dataObject = unitModel.DataObject;
                foreach (TradeFormularModel formular in dataObject.ReadTradeFormularList())
                    formulaWithWorkspace.Add(formular.Code + "@" + ViewModel.ProgramTradeService.WorkSpaceName + "@" + dataObject.ShowName);
            }
            CellFilterMessage msgOrders = new CellFilterMessage
            {
                PageCode = this.GetPageCode(),
                IsHistory = false,
                FieldName = "OrderSource",
                FilterCompareMode = ECellFilterCompareMode.EQ,
                FilterText = string.Empty,
                FilterTextList = formulaWithWorkspace,
                FilterObject = ECellFilterOpearateObject.Order
            };
            Messenger.Default.Send(msgOrders);

        }

        private void FireFilterTacticMonintorOnSelection()
        {
            MonintorTradeUnitModel msgStrategyRun = new MonintorTradeUnitModel();
            HashSet<int> treeUnitSelection = new HashSet<int>();
            for (int selectRowHandle = 0; selectRowHandle < tlSpace.Selection.Count; selectRowHandle++)
            {
                var iSelectNode = tlSpace.Selection[selectRowHandle];
                if (iSelectNode.Tag == null || !(iSelectNode.Tag is TradeBaseModel))
                    continue;
                int unitID = (iSelectNode.Tag as TradeBaseModel).DataObject.ID;
                if (treeUnitSelection.Contains(unitID))
                    continue;

                TradeTreeUnitModel unitModel = iSelectNode.Tag as TradeTreeUnitModel ?? iSelectNode.ParentNode.Tag as TradeTreeUnitModel;
                treeUnitSelection.Add(unitID);
                msgStrategyRun.CalcTradeUnitList.Add(new Tuple<TradeTreeUnitModel, IProgramTradeService>(unitModel, ViewModel.ProgramTradeService));
            }
            Messenger.Default.Send(msgStrategyRun);
        }

        private void TlSpace_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click filtering applies only when this view is hosted in the tactic run
            // manager.
            if (!UsedOnTacticRunManager || e.Button != MouseButtons.Left)
                return;

            var pt = new Point(e.X, e.Y);
            TreeListHitInfo info = tlSpace.CalcHitInfo(pt);
            if (info.Column == null)
                return;

            if (info.HitInfoType == HitInfoType.Column)
            {
                return;
            }
            else if (info.HitInfoType == HitInfoType.Cell || info.HitInfoType == HitInfoType.RowIndicator)
            {
                if (info.Node == null || info.Node.Tag == null)
                    return;

                TradeUnitModel tradeUnitModel = null;
                TradeTreeUnitModel unitModel = info.Node.Tag as TradeTreeUnitModel;
                if (unitModel != null)
                {
                    tradeUnitModel = unitModel.DataObject;
                }
                else
                {
                    TradeTreeGoodsModel goodsModel = info.Node.Tag as TradeTreeGoodsModel;
                    if (goodsModel != null)
                    {
                        tradeUnitModel = goodsModel.DataObject;
                        // For a goods row the unit model comes from the parent node, while the
                        // trade unit data comes from the goods model itself.
                        unitModel = info.Node.ParentNode.Tag as TradeTreeUnitModel;
                    }
                    else
                        unitModel = info.Node.ParentNode.Tag as TradeTreeUnitModel;
                }

                List<string> formulaWithWorkspace = new List<string>(tradeUnitModel.Formulars.Count);
                foreach (TradeFormularModel formular in tradeUnitModel.ReadTradeFormularList())
                    formulaWithWorkspace.Add(formular.Code + "@" + ViewModel.ProgramTradeService.WorkSpaceName + "@" + tradeUnitModel.ShowName);

                // The trade history page is activated before the filter is sent.
                ActiveFunctionPage?.Invoke(ETacticRunFunction.OrderTrade);
                CellFilterMessage msgOrders = new CellFilterMessage
                {
                    PageCode = this.GetPageCode(),
                    IsHistory = false,
                    FieldName = "OrderSource",
                    FilterCompareMode = ECellFilterCompareMode.EQ,
                    FilterText = string.Empty,
                    FilterTextList = formulaWithWorkspace,
                    FilterObject = ECellFilterOpearateObject.Order
                };
                Messenger.Default.Send(msgOrders);
            }
        }

        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column == null)
                return;

            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeBaseModel))
                return;

            var fieldName = e.Column.FieldName;
            TradeBaseModel dataModel = e.Node.Tag as TradeBaseModel;
            // A selected row keeps the default back colour, so subscribed-goods highlighting shows
            // only on unselected rows.
            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else
            {
                if (dataModel.Source == eTradeGoodsSource.Plate)
                {
                    e.Appearance.BackColor = Color.LightYellow;
                }
                else
                {
                    e.Appearance.BackColor = e.Appearance.GetBackColor();
                }
            }

            switch (fieldName)
            {
                case "GoodsCode":
                    e.Appearance.FontStyleDelta = FontStyle.Bold;
                    switch (dataModel.GoodsPostionStatus)
                    {
                        case ETradeUnitGoodsPostionStatus.CurrentUnitOwner:
                            e.Appearance.ForeColor = Color.FromArgb(255, 0, 180, 0);
                            break;
                        case ETradeUnitGoodsPostionStatus.OtherUnitOwner:
                            e.Appearance.ForeColor = Color.FromArgb(255, 255, 128, 0);
                            break;
                        case ETradeUnitGoodsPostionStatus.None:
                        default:
                            e.Appearance.ForeColor = Color.FromArgb(255, 0, 0, 0);
                            break;
                    }
                    break;

                case "PositionLong":
                    FormatNumbericColor(dataModel.PositionLong, e);
                    break;

                case "PositionShort":
                    // Short positions are negated so that a nonzero short shows in the negative
                    // colour, e.g. PositionShort 3 becomes -3 and shows green.
                    FormatNumbericColor(-dataModel.PositionShort, e);
                    break;

                case "TodayProfit":
                    // Profit columns are coloured only on unit rows; goods rows return and keep
                    // the appearance already set above.
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitposi = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitposi.TodayProfit, 2, e);
                    break;

                case "PositionProfit":
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitpp = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitpp.PositionProfit, 2, e);
                    break;

                case "ChangeCPercent":
                    FormatNumbericColor(dataModel.ChangeCPercent, 4, e);
                    break;

                case "DBaseAccountTotalLong":
                    break;

                case "DBaseAccountTotalShort":
                    break;

                case "TotalProfit":
                    if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is TradeTreeUnitModel))) return;
                    TradeTreeUnitModel unitmodel = e.Node.Tag as TradeTreeUnitModel;
                    FormatNumbericColor(unitmodel.TotalProfit, 4, e);
                    break;
            }
        }

        /// <summary>
        /// Zero is black, negative green, positive red.
        /// </summary>
        private void FormatNumbericColor(long dataValue, GetCustomNodeCellStyleEventArgs e)
        {
            if (dataValue == 0)
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void FormatNumbericColor(double dataValue, int digit, GetCustomNodeCellStyleEventArgs e)
        {
            // A value that rounds to zero at the given digits is shown black, e.g. 0.00004 at 4
            // digits.
            if (CyvaNix.Common.NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void TlSpace_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
            {
                ViewModel.CurrentTradeUnit = null;
            }
            else
            {
                // A tag that is not a TradeBaseModel also yields null here.
                ViewModel.CurrentTradeUnit = e.Node.Tag as TradeBaseModel;
            }
        }
    }
}
