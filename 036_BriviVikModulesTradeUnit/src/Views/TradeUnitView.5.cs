using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SELREREX.TradeChart;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        #region private event methed
        /// <summary>
        /// Rebuilds the selection state from scratch on every selection change. SelectedTradeUnits
        /// gets every selected node's model, and for a group that has not loaded its children yet,
        /// all of that group's cached instruments too. htSelectedTradeUnit maps each selected ID to
        /// whether its group is expanded.
        /// </summary>
        private void TlSpace_SelectionChanged(object sender, EventArgs e)
        {
            ViewModel.SelectedTradeUnits.Clear();
            htSelectedTradeUnit.Clear();
            for (int i = 0; i < tlSpace.Selection.Count; i++)
            {
                TreeListNode Node = tlSpace.Selection[i];
                if (Node.Tag != null && Node.Tag is TradeBaseModel)
                {
                    TradeBaseModel tradeUint = Node.Tag as TradeBaseModel;
                    this.ViewModel.SelectedTradeUnits.Add(tradeUint);
                    if (Node.Tag is TradeTreeUnitModel)
                    {
                        if (!htSelectedTradeUnit.ContainsKey(tradeUint.DataObject.ID))
                        {
                            // A group row records its own expanded state. The key check keeps a
                            // second selected row with the same ID from throwing on Add.
                            htSelectedTradeUnit.Add(tradeUint.DataObject.ID, Node.Expanded);
                        }
                    }
                    else
                    {
                        if (!htSelectedTradeUnit.ContainsKey(tradeUint.DataObject.ID))
                        {
                            // An instrument row records its parent group's expanded state. That
                            // means an instrument node always has a parent here.
                            htSelectedTradeUnit.Add(tradeUint.DataObject.ID, Node.ParentNode.Expanded);
                        }
                    }

                    // 交易组有修改子节点状态，或者有变化，兼容性要处理如果是非展开已经加载的情况
                    if (Node.Tag is TradeTreeUnitModel && this.htCacheTreeListNode.ContainsKey(tradeUint.DataObject.ID))
                    {
                        var T = this.htCacheTreeListNode[tradeUint.DataObject.ID];
                        // Once children are loaded they are real nodes and appear in
                        // tlSpace.Selection themselves. Adding them from the cache as well would
                        // list them twice.
                        if (!T.IsLoadChild)
                        {
                            // 子节点尚未加载时，从缓存的子节点列表取得所有品种
                            var group = T.Childs.ReadChildList();
                            foreach (var child in group)
                            {
                                ViewModel.SelectedTradeUnits.Add(child.Data);
                            }
                        }
                    }
                }
            }
            // Two or more distinct IDs count as a multi-selection. The whole-tree checks only run
            // when every visible node is selected.
            if (htSelectedTradeUnit.Count > 1)
            {
                IsSelectedMultiTradeUnit = true;
                if (tlSpace.Selection.Count == tlSpace.VisibleNodesCount)
                {
                    // Every cached group is selected, so the full total is fired instead of
                    // filtering order and monitor lists by the selection.
                    if (htSelectedTradeUnit.Count == htCacheTreeListNode.Count)
                    {
                        FireCalcAllTradeUnit();
                    }
                    else
                    {
                        FireFilterOrderTradeListOnSelection();
                        FireFilterTacticMonintorOnSelection();
                    }

                }
            }
            else
            {
                IsSelectedMultiTradeUnit = false;
                // One group plus its loaded children gives one ID but several selected nodes. This
                // counts as multi only when that group is expanded, so its children are actually
                // visible.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    if (htSelectedTradeUnit.First().Value)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }
            }
            // The footer values come from ReadSummaryData, so it has to be redrawn after every
            // selection change.
            tlSpace.InvalidateSummaryFooterPanel();
        }

        private static readonly string[] LockColumnKeys = new string[] { "Seq" };

        /// <summary>
        /// Only the columns listed below get custom drawing. Any other column keeps the tree's
        /// default painting because e.Handled stays false.
        /// </summary>
        void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            string fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "AutoTradeStatusNote":
                    HandleCustomDrawTradeUnitStatus(e);
                    break;
                case "UnitName":
                    HandleCustomDrawUnitName(e);
                    break;
                case "BarCount":
                    HandleCustomDrawBarCount(e);
                    break;
                case "DBaseAccountTotalLong":
                case "DBaseAccountTotalShort":
                    // Long and short holdings use the same unit formatting as the footer, so cells
                    // and totals read alike.
                    e.CellText = CommonHelper.DoubleFormatUnitString(Convert.ToDouble(e.CellValue));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The status icon is drawn only on group rows, with the status note beside it and optional
        /// red StatusEx text on the right.
        /// </summary>
        private void HandleCustomDrawTradeUnitStatus(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            // Offline groups get a yellow background unless selected, so the selection highlight
            // stays visible.
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            int w = 12;
            int top = 2;
            // The icon is square and fits the row: it is the row height minus 2px top and bottom.
            // For example, a 20px row gives a 16x16 icon. Rows shorter than 12px use the full
            // height with no margin.
            if(e.Bounds.Height < w)
            {
                w = e.Bounds.Height;
            }
            else
            {
                w = e.Bounds.Height - top * 2;
            }
            Rectangle bound = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top+ top, w, w);
            Icon iconStatus = null;
            switch (Data.AutoTradeStatus)
            {
                case NativeLoadStatus.LS_FLAG_TO_RUN:
                    // Icon.FromHandle wraps the helper's handle and is disposed right after
                    // drawing, so each paint creates and releases one wrapper.
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS04.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_FORMULAR_LOADED:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS03.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_ERROR:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS05.Handle);
                    break;
                case NativeLoadStatus.LS_FLAG_ONINIT:
                    // In NLSINIT the icon shows only while RunLock is set. Otherwise no icon is
                    // drawn and the text still starts after the icon space.
                    if (Data.DataObject.RunLock)
                    {
                        iconStatus = Icon.FromHandle(treeListUIHelper.SS01.Handle);
                    }
                    break;
                default:
                    iconStatus = Icon.FromHandle(treeListUIHelper.SS01.Handle);
                    break;
            }
            if (iconStatus != null)
            {
                e.Cache.Graphics.DrawIcon(iconStatus, bound);
                iconStatus.Dispose();
                iconStatus = null;
            }
            StringFormat sf = e.Appearance.GetStringFormat();
            int w2 = 0;
            if (!string.IsNullOrEmpty(Data.StatusEx))
            {
                // The extra "1" pads the measured width by one character, and 2px are added on
                // top. The note text then gets whatever width is left between the icon and this
                // block.
                w2 = (int)e.Cache.Graphics.MeasureString(Data.StatusEx + "1", treeListUIHelper.MemoFont, e.Bounds.Width, sf).Width + 2;
            }
            // The text starts 4px past the icon's width: 2px for the icon's left offset and 2px of
            // gap.
            int w1 = w + 4;
            Rectangle bounds = new Rectangle(e.Bounds.Left + w1, e.Bounds.Top, e.Bounds.Width - w1 - w2, e.Bounds.Height);
            e.Cache.DrawString(Data.AutoTradeStatusNote, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, sf);
            if (w2 != 0)
            {
                Rectangle bounds2 = new Rectangle(e.Bounds.Left + e.Bounds.Width - w2 + 2, e.Bounds.Top, w2, e.Bounds.Height);
                e.Cache.DrawString(Data.StatusEx, treeListUIHelper.MemoFont, Brushes.Red, bounds2, sf);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The group name is drawn in bold and coloured by position status, with the instrument
        /// count right-aligned in the memo font.
        /// </summary>
        private void HandleCustomDrawUnitName(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            string groupCount = Data.GoodsCount.ToString();
            StringFormat sf = e.Appearance.GetStringFormat();
            // This changes the appearance font before it is read, so both the measurement and the
            // name use the bold font.
            e.Appearance.FontStyleDelta = FontStyle.Bold;
            Font font = e.Appearance.Font;
            SizeF sizfGroupCount = e.Cache.Graphics.MeasureString(groupCount, font, e.Bounds.Width, sf);

            int wSpace = 2;
            int w2 = (int)sizfGroupCount.Width;
            Rectangle bounds2 = new Rectangle(e.Bounds.Left + e.Bounds.Width - w2, e.Bounds.Top, w2, e.Bounds.Height);
            // The name keeps 2px of space before the count. If the count is wider than the cell,
            // this width goes negative and the name gets no room.
            Rectangle bounds1 = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - w2 - wSpace, e.Bounds.Height);
            Brush brush = e.Appearance.GetForeBrush(e.Cache);
            switch (Data.TradeUnitPostionStatus)
            {
                case ETradeUnitGoodsPostionStatus.CurrentUnitOwner:
                    // Green means every instrument holds a position. Orange means only some do.
                    // Any other status keeps the normal fore colour.
                    brush = e.Cache.GetSolidBrush(Color.FromArgb(255, 0, 180, 0));
                    break;
                case ETradeUnitGoodsPostionStatus.OtherUnitOwner:
                    brush = e.Cache.GetSolidBrush(Color.FromArgb(255, 255, 128, 0));
                    break;
                default:
                    break;
            }
            e.Cache.DrawString(e.CellText, font, brush, bounds1, sf);
            e.Cache.DrawString(groupCount, treeListUIHelper.MemoFont, Brushes.Green, bounds2, sf);
            e.Handled = true;
        }

        /// <summary>
        /// This runs for both groups and instruments. With no progress text, it returns after the
        /// offline background without setting Handled, so the default cell text still paints over
        /// the background.
        /// </summary>
        private void HandleCustomDrawBarCount(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeBaseModel))
            {
                return;
            }
            TradeBaseModel Data = e.Node.Tag as TradeBaseModel;
            if (!e.Node.Selected && Data.Source == eTradeGoodsSource.None)
            {
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }
            if (string.IsNullOrEmpty(Data.Progress))
            {
                return;
            }

            StringFormat sf = e.Appearance.GetStringFormat();

            Font font = e.Appearance.Font;
            SizeF sizf = e.Cache.Graphics.MeasureString(Data.Progress, font, e.Bounds.Width, sf);

            int w2 = (int)sizf.Width;
            Rectangle bounds2 = new Rectangle(e.Bounds.Left + e.Bounds.Width - w2, e.Bounds.Top, w2, e.Bounds.Height);
            // The cell text and the red progress text split the width with no gap. The progress
            // text is measured in the appearance font but drawn in the memo font.
            Rectangle bounds1 = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - w2, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, font, e.Appearance.GetForeBrush(e.Cache), bounds1, sf);
            e.Cache.DrawString(Data.Progress, treeListUIHelper.MemoFont, Brushes.Red, bounds2, sf);
            e.Handled = true;
        }
        #endregion

        #region private methed

        /// <summary>
        /// This runs on every footer cell paint and every custom summary request, so it recomputes
        /// on each one.
        /// </summary>
        private TradeUnitSummaryModel ReadSummaryData()
        {
            if (IsSelectedMultiTradeUnit)
            {
                htSelected.Clear();
                // SelectedSummaryData is reused, so its totals are reset before they are summed
                // again.
                SelectedSummaryData.TodayProfit = 0;
                SelectedSummaryData.PositionProfit = 0;
                SelectedSummaryData.TotalProfit = 0;
                SelectedSummaryData.DBaseAccountTotalLong = 0;
                SelectedSummaryData.DBaseAccountTotalShort = 0;

                for (int I = 0; I < tlSpace.Selection.Count; I++)
                {
                    TreeListNode Node = tlSpace.Selection[I];
                    // Only visible nodes count, and a child counts only when its group is
                    // expanded. This matches what the user can see as selected.
                    if (Node.Visible && Node.Tag != null && Node.Tag is TradeBaseModel)
                    {
                        if (Node.ParentNode == null || Node.ParentNode.Expanded)
                        {
                            TradeBaseModel dUnit = Node.Tag as TradeBaseModel;
                            // Holdings add up per node, so a selected group and its selected
                            // children are all counted.
                            SelectedSummaryData.DBaseAccountTotalLong += dUnit.DBaseAccountTotalLong;
                            SelectedSummaryData.DBaseAccountTotalShort += dUnit.DBaseAccountTotalShort;
                            if (Node.Tag is TradeTreeUnitModel)
                            {
                                TradeTreeUnitModel bUnit = Node.Tag as TradeTreeUnitModel;
                                SelectedSummaryData.TodayProfit += bUnit.TodayProfit;
                                SelectedSummaryData.PositionProfit += bUnit.PositionProfit;
                                SelectedSummaryData.TotalProfit += bUnit.TotalProfit;
                            }
                            else
                            {
                                // Profit is kept only at group level. An instrument adds its
                                // parent group's profits unless an earlier node with the same ID
                                // has already counted. A group and its child have different IDs,
                                // so selecting both adds the group's profit twice.
                                if (!htSelected.ContainsKey(dUnit.DataObject.ID))
                                {
                                    if (Node.ParentNode != null && Node.ParentNode.Tag != null)
                                    {
                                        // The cast gives null if the parent tag is not a group,
                                        // and the next line would then throw.
                                        TradeTreeUnitModel bUnit = Node.ParentNode.Tag as TradeTreeUnitModel;
                                        SelectedSummaryData.TodayProfit += bUnit.TodayProfit;
                                        SelectedSummaryData.PositionProfit += bUnit.PositionProfit;
                                        SelectedSummaryData.TotalProfit += bUnit.TotalProfit;
                                    }
                                }
                            }
                            if (!htSelected.ContainsKey(dUnit.DataObject.ID))
                            {
                                htSelected.Add(dUnit.DataObject.ID, true);
                            }
                        }
                    }
                }
                // The selected count is the number of distinct IDs, not the number of selected
                // nodes.
                SelectedSummaryData.SelectedCount = htSelected.Count();
                if (SelectedSummaryData.SelectedCount == 1)
                {
                    if (tlSpace.FocusedNode != null)
                    {
                        if (tlSpace.FocusedNode.ParentNode != null)
                        {
                            // The position number is 1-based and always points to the group row. A
                            // focused instrument reports its parent's position. The visible index
                            // counts expanded child rows too.
                            SelectedSummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode.ParentNode) + 1;
                        }
                        else
                        {
                            SelectedSummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode) + 1;
                        }
                    }
                }
                else
                {
                    // With zero or several selected IDs, the position number shows 0.
                    SelectedSummaryData.NewSeq = 0;
                }
                return SelectedSummaryData;
            }
            else
            {
                // With a single selection the view model's totals are shown unchanged. Only the
                // position number and selected count are set here.
                if (tlSpace.FocusedNode != null)
                {
                    if (tlSpace.FocusedNode.ParentNode != null)
                    {
                        ViewModel.SummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode.ParentNode) + 1;
                    }
                    else
                    {
                        ViewModel.SummaryData.NewSeq = tlSpace.GetVisibleIndexByNode(tlSpace.FocusedNode) + 1;
                    }
                    ViewModel.SummaryData.SelectedCount = 1;
                }
                else
                {
                    ViewModel.SummaryData.NewSeq = 0;
                    ViewModel.SummaryData.SelectedCount = 0;
                }
                return ViewModel.SummaryData;
            }
        }
        private void TlSpace_GetCustomSummaryValue(object sender, GetCustomSummaryValueEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            TradeUnitSummaryModel data = ReadSummaryData();
            string fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "Seq":
                    e.CustomValue = data.NewSeq;
                    break;
                case "AutoTradeStatusNote":
                    e.CustomValue = data.SelectedCount;
                    break;
                case "TodayProfit":
                    e.CustomValue = data.TodayProfit;
                    break;
                case "PositionProfit":
                    e.CustomValue = data.PositionProfit;
                    break;
                case "DBaseAccountTotalLong":
                    e.CustomValue = data.DBaseAccountTotalLong;
                    break;
                case "DBaseAccountTotalShort":
                    e.CustomValue = data.DBaseAccountTotalShort;
                    break;
                case "TotalProfit":
                    e.CustomValue = data.TotalProfit;
                    break;
                default:
                    break;
            }
        }

        private void TlSpace_CustomDrawFooterCell(object sender, CustomDrawFooterCellEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            TradeUnitSummaryModel data = ReadSummaryData();
            // The colour is reset to black for every cell, because the profit cases change it per
            // value.
            e.Appearance.ForeColor = Color.Black;
            switch (e.Column.FieldName)
            {
                case "Seq":
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.NewSeq);
                    break;
                case "AutoTradeStatusNote":
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.SelectedCount);
                    break;
                case "TodayProfit":
                    FormatNumbericColor(data.TodayProfit, 2, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.TodayProfit);
                    break;
                case "PositionProfit":
                    FormatNumbericColor(data.PositionProfit, 2, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.PositionProfit);
                    break;
                case "TotalProfit":
                    // Total profit uses 4 digits for the zero test, while today's and position
                    // profit use 2. A total such as 0.004 counts as non-zero and shows red.
                    FormatNumbericColor(data.TotalProfit, 4, e);
                    e.Text = string.Format(e.Column.SummaryFooterStrFormat, data.TotalProfit);
                    break;
                case "DBaseAccountTotalLong":
                    e.Text = CommonHelper.DoubleFormatUnitString(data.DBaseAccountTotalLong);
                    break;
                case "DBaseAccountTotalShort":
                    e.Text = CommonHelper.DoubleFormatUnitString(data.DBaseAccountTotalShort);
                    break;
                default:
                    // Columns without a summary are painted plain white.
                    e.Cache.FillRectangle(Color.White, e.Bounds);
                    break;
            }
        }

        private void FormatNumbericColor(double dataValue, int digit, CustomDrawFooterCellEventArgs e)
        {
            // A value that rounds to zero at the given digits shows black, so tiny rounding
            // remnants are not coloured as a gain or loss.
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = Color.Green;
            }
            else
            {
                // 不能出现黄色
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            (e.Node.Tag as TradeTreeUnitModel).Expand = e.Node.Expanded;
            // Collapsing a group that is the only selected ID turns multi-selection off again,
            // undoing what BeforeExpand turned on.
            if (htSelectedTradeUnit.Count == 1)
            {
                IsSelectedMultiTradeUnit = false;
            }
        }

        /// <summary>
        /// This loads a group's children the first time it is expanded. It looks up the group's
        /// cache entry by ID, and ignores groups that have no cache entry.
        /// </summary>
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            //懒加载展开节点和选择配合代码
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is TradeTreeUnitModel))
            {
                return;
            }
            TradeTreeUnitModel Data = e.Node.Tag as TradeTreeUnitModel;
            if (!htCacheTreeListNode.ContainsKey(Data.ID))
            {
                return;
            }
            var treeModel = htCacheTreeListNode[Data.ID];
            // BeforeExpand also fires when collapsing, so the model stores the state the node is
            // about to take.
            treeModel.Data.Expand = !e.Node.Expanded;
            if (!treeModel.IsLoadChild )
            {
                // 延迟加载
                tlSpace.BeginUnboundLoad();
                var list = treeModel.Childs.ReadChildList();
                foreach (var child in list)
                {
                    TreeListNode tlNode = treeModel.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(child.Data));
                    tlNode.Tag = child.Data;
                    // The new node is kept on the cache entry, so selection and later updates can
                    // reach this child's row.
                    child.Node = tlNode;
                }
                tlSpace.EndUnboundLoad();
                // If the group was selected before loading, its new children join the selection.
                // SelectionChanged then sees them as real nodes instead of reading them from the
                // cache.
                if (e.Node.Selected)
                {
                    // 自动选择下面所有节点
                    tlSpace.BeginSelection();
                    foreach (var child in list)
                    {
                        // 展开选中，子网格随之选中
                        tlSpace.Selection.Add(child.Node);
                    }
                    tlSpace.EndSelection();
                }
                // This is set only after the children are added and selected, so a later expand
                // never adds the same nodes again.
                treeModel.IsLoadChild = true;
            }
            else
            {
                // Re-expanding a loaded group whose children are selected makes multi-selection
                // visible again.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    IsSelectedMultiTradeUnit = true;
                }
            }
        }
        #endregion


        /// <summary>
        /// 交易组节点数据程序负责内存数据加载和创建TreeListNode，当TreeListNode从非加载状态变为加载状态还负责加载子节点
        /// </summary>
        private class TreeUnitListNodeInfo
        {
            public int ID { get; set; }

            public TreeListNode Node { get; set; }

            public TradeTreeUnitModel Data { get; set; }

            public bool IsLoadChild { get; set; }

            public HashSet<string> CacheFieldNameSet { get; set; } = new HashSet<string>();

            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            public bool FilterVisible { get; set; } = true;
        }

        /// <summary>
        /// This keeps the children both keyed by ID and in insertion order. Add throws on a
        /// duplicate ID, and Remove ignores unknown IDs.
        /// </summary>
        private class ChildNodeManager
        {
            public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
            {
                htChild.Add(id, treeGoodsListNodeInfo);
                listChild.Add(treeGoodsListNodeInfo);
            }
            public void Remove(int id)
            {
                if (htChild.ContainsKey(id))
                {
                    var info = htChild[id];
                    listChild.Remove(info);
                    htChild.Remove(id);
                }
            }
            public bool ContainsKey(int id)
            {
                return htChild.ContainsKey(id);
            }
            public TreeGoodsListNodeInfo this[int id]
            {
                get
                {
                    return htChild[id];
                }
            }

            public List<TreeGoodsListNodeInfo> ReadChildList()
            {
                // This returns a copy, so callers can loop over it while children are added or
                // removed.
                return this.listChild.ToList();
            }

            private Dictionary<int, TreeGoodsListNodeInfo> htChild { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();
            private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();

            private object objLock = new object();
        }


        /// <summary>
        /// 交易单位节点创建
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            public TradeTreeGoodsModel Data { get; set; }

            public TreeListNode Node { get; set; }

            public HashSet<string> CacheFieldNameSet { get; set; } = new HashSet<string>();
        }
    }
}
