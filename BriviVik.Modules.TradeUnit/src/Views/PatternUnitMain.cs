/*
 * Shows pattern units in a DevExpress tree whose unit rows expand into goods rows, and filters
 * them by run state with radio buttons and check boxes. ViewModel.TradeUnits passes through the
 * filter into BindUnits. Changes to BindUnits, to a unit's goods and to model properties become
 * entries in two concurrent queues. A WinForms timer tick on the UI thread applies them in a fixed
 * order: collection changes within a time budget, then property values, then a rebuild of the
 * visible unit-to-goods ID map sent to the view model. htCacheTreeListNode indexes units by ID for
 * the handlers that find, update or remove nodes. Selection and expand handlers keep
 * ViewModel.SelectedTradeUnits and the multi-unit flag in step, and clicks forward to view-model
 * commands.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels;
using BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS;
using BriviVik.Modules.TradeUnit.Views.SettingSubItems;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Entities.Account;
using CyvaNix.Common;
using CyvaNix.Log;
using Font = System.Drawing.Font;
using Timer = System.Windows.Forms.Timer;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Tree of pattern units, with each unit's goods as child rows. Model events never touch the
    /// tree. They only enqueue changes, and a 250 ms WinForms timer drains the queues on the UI
    /// thread. Unit nodes are found through htCacheTreeListNode by unit ID. Goods rows are created
    /// lazily, either when their unit is first expanded or at once if the unit is already marked
    /// Expand.
    /// </summary>
    public class PatternUnitMain : BaseUserControl
    {
        /// <summary>
        ///     单次节点处理的最长时间(毫秒)
        /// </summary>
        private const long MIN_REFESHTIME = 200;

        /// <summary>
        /// True when the selection spans more than one unit, or one expanded unit together with its
        /// goods rows.
        /// </summary>
        private bool IsSelectedMultiTradeUnit;
        /// <summary>
        /// Created in BindData around tlSpace. It turns a unit or goods model into the row values
        /// for a new node and supplies MemoFont for the red goods count in the GoodsCode cell.
        /// </summary>
        private TreeListUIHelp treeListUIHelper;
        /// <summary>
        /// Counts from the last RecreateTradeUnitIDList. A value of -1 forces a rebuild on the next
        /// tick.
        /// </summary>
        private int currentVisibleNodesCount;
        /// <summary>
        /// Compared with tlSpace.ViewInfo.VisibleRowCount on every tick, so a change in the
        /// control's height, and with it the number of visible rows, triggers a rebuild of the
        /// visible ID map.
        /// </summary>
        private int currentVisibleRowCount;
        /// <summary>
        /// Starts false and is set once by Cleanup, and nothing here resets it.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Set only by the constructor argument. When true, the panel holding the filters and
        /// buttons docks below the tree instead of above it.
        /// </summary>
        private bool IsPatternUnitMainUCBottom;

        /// <summary>
        /// Order matters here. The flag is stored first, the designer controls are built next, and
        /// the view model is resolved before BindData subscribes to it. Docking is changed last,
        /// once panelbutton exists.
        /// </summary>
        public PatternUnitMain(bool isPatternUnitMainUCBottom)
        {
            //初始化
            IsPatternUnitMainUCBottom = isPatternUnitMainUCBottom;
            // Creates every child control. All later steps touch tsmiPatternCreator, tlSpace or
            // panelbutton, so this must run first.
            InitializeComponent();

            //天图智能版本 隐藏模式创建功能
            if (AppHelper.IsQuasaTec)
            {
                // Hiding the item removes the only entry point to PatternCreatorCommand in this
                // control, because tsmiPatternCreator_Click is its single caller.
                tsmiPatternCreator.Visible = false;
            }

            // Resolved before BindData, because BindData subscribes to ViewModel.TradeUnits.
            ViewModel = ServiceLocator.Current.GetInstance<PatternUnitMainViewModel>();

            //数据绑定
            if (!DesignMode)
            {
                BindData();
            }

            if (IsPatternUnitMainUCBottom)
            {
                // InitializeComponent docks the panel at the top. Bottom docking moves the filter
                // radios, check boxes and command buttons under the tree.
                panelbutton.Dock = DockStyle.Bottom;
            }

            //设定UC初始化
            this.ControlAutoSize(false, true);
        }
        /// <summary>
        ///     视图模型
        /// </summary>
        public PatternUnitMainViewModel ViewModel { get; set; }

        /// <summary>
        ///     是否激活代码筛选
        /// </summary>
        private bool IsAcceptFilter { get; set; }

        /// <summary>
        /// Registration is opt-in, and IsAcceptFilter lets Cleanup unregister only when registered.
        /// </summary>
        public void EnablePatternFilter()
        {
            IsAcceptFilter = true;
            ListenCodeFilter();
        }

        private void ListenCodeFilter()
        {
            // Registers this instance as recipient, so RowFilterMessage instances sent through
            // Messenger.Default reach OnRowFilterMessageArrived until StopListenCodeFilter runs.
            Messenger.Default.Register<RowFilterMessage>(this, OnRowFilterMessageArrived);
        }

        /// <summary>
        ///     停止监听代码筛选
        /// </summary>
        private void StopListenCodeFilter()
        {
            // Drops the RowFilterMessage registration held for this instance. Other message types
            // are not touched.
            Messenger.Default.Unregister<RowFilterMessage>(this);
        }

        /// <summary>
        ///     预制代码筛选表达消息处理
        /// </summary>
        /// <param name="message"></param>
        private void OnRowFilterMessageArrived(RowFilterMessage message)
        {
            // A clear message empties ActiveFilterString, so every node passes again. Otherwise
            // the message's expression replaces the current filter outright and is not combined
            // with an earlier one.
            if (message.IsClear)
            {
                tlSpace.ActiveFilterString = string.Empty;
            }
            else
            {
                tlSpace.ActiveFilterString = message.FilterExpString;
            }
            // Repaints the tree so the new filter result shows without waiting for the next data
            // change.
            tlSpace.Refresh();
        }

        /// <summary>
        /// Runs for every painted cell. A node whose Tag is null, for example one cleared just
        /// before its removal, keeps its default appearance through the early returns.
        /// </summary>
        private void tlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column == null)
                return;
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (!(e.Node.Tag is PatternBaseModel))
                return;

            // Selected rows keep the theme colour, so the KeyMapping yellow never hides the
            // selection.
            var data = e.Node.Tag as PatternBaseModel;

            //提高行背景区分度
            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else if (data.Source == eTradeGoodsSource.Plate)
            {
                // A plate-sourced row, unit or goods, gets light yellow when not selected.
                // HandleCustomDrawGoodsCode fills the same colour into the GoodsCode cell it draws
                // itself.
                e.Appearance.BackColor = Color.LightYellow;
            }
            else
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }

            // Only the RunStatuDesc column gets a custom fore colour here. Every other column
            // keeps the colour the appearance already holds.
            var fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "RunStatuDesc":
                    {
                        // A running unit is green, or red when StatusEx holds text. A completed
                        // unit is red, and any other state or a goods row is black.
                        var unit = data as PatternTreeUnitModel;
                        if (unit != null)
                        {
                            if (unit.RunStatu == EPatternRunStatu.Running)
                            {
                                // Example: a running unit with StatusEx "x" shows its status text
                                // in red, and with StatusEx null or empty it shows it in green.
                                e.Appearance.ForeColor = string.IsNullOrEmpty(unit.StatusEx) ? Color.Green : Color.Red;
                            }
                            else if (unit.RunStatu == EPatternRunStatu.Complete)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Black;
                            }
                        }
                        else
                        {
                            e.Appearance.ForeColor = Color.Black;
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps unit ID to an expanded flag. tlSpace_SelectionChanged rebuilds it, and BeforeExpand
        /// and AfterCollapse read it. Its Count is the number of distinct units touched by the
        /// current selection.
        /// </summary>
        private Dictionary<int, bool> htSelectedTradeUnit = new Dictionary<int, bool>();

        /// <summary>
        /// Rebuilds SelectedTradeUnits from scratch on every change. htSelectedTradeUnit maps each
        /// unit touched by the selection to whether that unit's row is expanded; for a goods row
        /// this is its parent's state. A unit whose children were never loaded has no goods nodes
        /// to select, so its cached goods are added to SelectedTradeUnits directly.
        /// </summary>
        private void tlSpace_SelectionChanged(object sender, EventArgs e)
        {
            // Both collections are emptied first, so rows that left the selection drop out. The
            // rebuild then follows tlSpace.Selection in its own order.
            ViewModel.SelectedTradeUnits.Clear();
            htSelectedTradeUnit.Clear();
            for (var i = 0; i < tlSpace.Selection.Count; i++)
            {
                var node = tlSpace.Selection[i];
                // Rows without a PatternBaseModel tag add nothing to SelectedTradeUnits and do not
                // count as a unit.
                if (node.Tag != null && node.Tag is PatternBaseModel)
                {
                    var cacheNode = node.Tag as PatternBaseModel;
                    ViewModel.SelectedTradeUnits.Add(cacheNode);
                    if (node.Tag is PatternTreeUnitModel)
                    {
                        // The first selected row of a unit decides its flag, and later rows of the
                        // same unit are ignored.
                        if (!htSelectedTradeUnit.ContainsKey(cacheNode.DataObject.ID))
                        {
                            htSelectedTradeUnit.Add(cacheNode.DataObject.ID, node.Expanded);
                        }
                    }
                    else
                    {
                        if (!htSelectedTradeUnit.ContainsKey(cacheNode.DataObject.ID))
                        {
                            // A goods row is keyed by DataObject.ID, the ID of the unit it belongs
                            // to, so a unit and its goods share one key and count as one unit.
                            htSelectedTradeUnit.Add(cacheNode.DataObject.ID, node.ParentNode.Expanded);
                        }
                    }

                    //如果单元存在子节点  并没有展开，则选中单元下的模式
                    if (node.Tag is PatternTreeUnitModel && htCacheTreeListNode.ContainsKey(cacheNode.DataObject.ID))
                    {
                        var unitCache = htCacheTreeListNode[cacheNode.DataObject.ID];
                        if (!unitCache.IsLoadChild)
                        {
                            // Example: a never-expanded unit with three cached goods gives four
                            // entries in SelectedTradeUnits, the unit from its row and the three
                            // goods added here.
                            foreach (var goodsCache in unitCache.Childs.ReadChildList())
                            {
                                ViewModel.SelectedTradeUnits.Add(goodsCache.Data as PatternBaseModel);
                            }
                        }
                    }
                }
            }

            //判断是否选中了多个单元
            if (htSelectedTradeUnit.Count > 1)
            {
                // Two or more distinct unit keys mean several units, whatever their expanded
                // states.
                IsSelectedMultiTradeUnit = true;
            }
            else
            {
                IsSelectedMultiTradeUnit = false;
                // With one unit and several selected rows, the extra rows are that unit's goods.
                // When the unit is collapsed they were pulled in by the click handler, so the
                // selection still means one unit. When it is expanded they count as separate
                // picks.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    //如果存在子节点已经展开 则已选中多个交易单元
                    if (htSelectedTradeUnit.First().Value)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }
            }
            //如果有委托界面 则修改参考的模式数据
            SelectedChangedAction?.Invoke();
        }
        /// <summary>
        /// 选中节点变更时的委托
        /// </summary>
        public Action SelectedChangedAction { get; set; }

        /// <summary>
        /// The focused row is the single row with keyboard focus, separate from multi-selection.
        /// Its model becomes CurrentTradeUnit, and a null node or untagged row sets
        /// CurrentTradeUnit to null.
        /// </summary>
        private void tlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
            {
                ViewModel.CurrentTradeUnit = null;
            }
            else
            {
                ViewModel.CurrentTradeUnit = e.Node.Tag as PatternBaseModel;
            }
            // Order data is cleared first and the refresh check runs after. This happens on every
            // focus change, including a change to no node.
            ViewModel.ClearOrderData();
            ViewModel.CheckRefreshOrderInfo(false);
        }

        /// <summary>
        /// Only the GoodsCode column is routed to custom drawing. Other cells draw normally because
        /// e.Handled stays false for them.
        /// </summary>
        private void tlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var fieldName = e.Column.FieldName;
            switch (fieldName)
            {
                case "GoodsCode":
                    {
                        HandleCustomDrawGoodsCode(e);
                    }
                    break;
            }
        }

        private void tlSpace_MouseClick(object sender, MouseEventArgs e)
        {
            // Right clicks are left to cmMain. Selection on right click is switched off in
            // BindData.
            if (e.Button != MouseButtons.Left)
                return;
            var p = new Point(e.X, e.Y);
            var ti = tlSpace.CalcHitInfo(p);
            // A click that hits no column, such as empty space below the last row, does nothing.
            if (ti.Column == null)
                return;

            if (ti.HitInfoType == HitInfoType.Column)
            {
                // string.Compare without options compares case-sensitively, so only a column whose
                // FieldName is exactly "Seq" carries the expand-all icon.
                if (string.Compare(ti.Column.FieldName, "Seq") == 0)
                {
                    var columnInfo = tlSpace.ViewInfo.ColumnsInfo[ti.Column];
                    // Hit box of the header icon is 16 px wide, starting 2 px inside the header
                    // and spanning its full height. A header at x 0 gives x 2 to 17.
                    var imageBounds = new Rectangle(columnInfo.Bounds.Left + 2, columnInfo.Bounds.Top, 16,
                        columnInfo.Bounds.Height);
                    if (imageBounds.Contains(p))
                    {
                        // Sorting is turned off on an icon click and turned back on by a click
                        // anywhere else on the Seq header.
                        colSeq.OptionsColumn.AllowSort = false;
                        ViewModel.ExpandAllTradeUnitCommand.Execute(null);

                        if (ViewModel.IsExpand)
                        {
                            // ImageIndex follows ViewModel.IsExpand as it stands after the
                            // command. Index 0 is Collapse.png and index 1 is Expand.png in
                            // imgMain.
                            ti.Column.ImageIndex = 1;
                            tlSpace.ExpandAll();
                        }
                        else
                        {
                            ti.Column.ImageIndex = 0;
                            tlSpace.CollapseAll();
                        }
                    }
                    else
                    {
                        colSeq.OptionsColumn.AllowSort = true;
                    }
                }
            }
            else if (ti.HitInfoType == HitInfoType.Cell || ti.HitInfoType == HitInfoType.Button)
            {
                // Keeps a loaded unit's goods rows in step with the unit row. Selecting a
                // collapsed unit adds its hidden goods, and deselecting the unit removes them.
                // Units whose children are not loaded are skipped here, because SelectionChanged
                // adds their cached goods instead.
                if (ti.Node == null || ti.Node.Tag == null)
                    return;
                if (!(ti.Node.Tag is PatternTreeUnitModel))
                    return;
                var unit = ti.Node.Tag as PatternTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unit.ID))
                    return;
                var unitNode = htCacheTreeListNode[unit.ID];
                if (!unitNode.IsLoadChild)
                    return;
                if (ti.Node.Selected)
                {
                    // An expanded unit's goods rows are visible and can be picked on their own, so
                    // they are not added with the unit.
                    if (!ti.Node.Expanded)
                    {
                        // The batch lets SelectionChanged run once, after all goods rows are in.
                        tlSpace.BeginSelection();

                        foreach (var goods in unitNode.Childs.ReadChildList())
                        {
                            tlSpace.Selection.Add(goods.Node);
                        }

                        tlSpace.EndSelection();
                    }
                }
                else
                {
                    // Deselecting removes the goods nodes even when the unit is expanded, so goods
                    // rows selected one by one under it are dropped as well.
                    tlSpace.BeginSelection();

                    foreach (var goods in unitNode.Childs.ReadChildList())
                    {
                        tlSpace.Selection.Remove(goods.Node);
                    }

                    tlSpace.EndSelection();
                }
            }
        }

        /// <summary>
        /// Scrolling changes which rows are visible, so the counts are reset to force a rebuild.
        /// </summary>
        private void tlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // -1 matches no real count, so the comparison on the next tick fails and
            // RecreateTradeUnitIDList runs.
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        /// <summary>
        /// Lazy load of a unit's goods. On the first expand, goods nodes are built from the cached
        /// child list and written back into goodsNode.Node, so later property and removal updates
        /// can reach them. If the unit row is selected, the new rows join the selection.
        /// IsLoadChild is set at the end, so this runs once per unit.
        /// </summary>
        private void tlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (!(e.Node.Tag is PatternTreeUnitModel))
                return;
            var unit = e.Node.Tag as PatternTreeUnitModel;
            // A unit no longer in the cache, because the filter hid it or an earlier tick removed
            // it, is skipped.
            if (!htCacheTreeListNode.ContainsKey(unit.ID))
                return;
            // This runs before the node changes state, so Expand is set to the opposite of the
            // current state, which is the state about to be taken.
            var unitNode = htCacheTreeListNode[unit.ID];
            (unitNode.Data as PatternTreeUnitModel).Expand = !e.Node.Expanded;
            if (!unitNode.IsLoadChild)
            {
                // The unbound load wraps all child appends, so the tree lays out once at
                // EndUnboundLoad instead of once per goods row.
                tlSpace.BeginUnboundLoad();
                List<PatternUnitMainCS.TreeGoodsListNodeInfo> childs = unitNode.Childs.ReadChildList();
                foreach (var goodsNode in childs)
                {
                    // Rows are appended in the order of the cached child list. Tag is set right
                    // after, so style, draw and selection handlers can see the model.
                    var node = unitNode.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goodsNode.Data));
                    node.Tag = goodsNode.Data;
                    goodsNode.Node = node;
                }
                tlSpace.EndUnboundLoad();

                // Example: a selected, collapsed unit with two goods expands into three selected
                // rows, and the batch makes SelectionChanged run once for them.
                if (e.Node.Selected)
                {
                    tlSpace.BeginSelection();

                    foreach (var goods in childs)
                    {
                        tlSpace.Selection.Add(goods.Node);
                    }

                    tlSpace.EndSelection();
                }
                unitNode.IsLoadChild = true;
            }
            else
            {
                // Children already loaded: expanding a single selected unit that has extra
                // selected rows turns the selection into a multi-unit one.
                if (htSelectedTradeUnit.Count == 1 && tlSpace.Selection.Count > 1)
                {
                    //如果存在子节点已经展开 则已选中多个交易单元
                    IsSelectedMultiTradeUnit = true;
                }
            }
        }

        /// <summary>
        /// Expand stores the new, collapsed state. A single collapsed unit counts as one selection
        /// again, because its hidden goods rows go with it.
        /// </summary>
        private void tlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (!(e.Node.Tag is PatternTreeUnitModel))
                return;
            (e.Node.Tag as PatternTreeUnitModel).Expand = e.Node.Expanded;
            //如果选中了一个模式单元并且收缩，则取消标记
            if (htSelectedTradeUnit.Count == 1)
            {
                // With more than one unit selected, the flag keeps the value SelectionChanged gave
                // it.
                IsSelectedMultiTradeUnit = false;
            }
        }

        /// <summary>
        ///     打开成交K线
        /// </summary>
        private void Btn_barBtnOpenOrderHistory_Click(object sender, EventArgs e)
        {
            // Button and menu handlers pass no arguments. Selection reaches the view model only
            // through SelectedTradeUnits and CurrentTradeUnit, which the tree handlers above keep
            // current.
            ViewModel.ShowOrderHistoryCommand.Execute(null);
        }

        /// <summary>
        ///     打开K线监控
        /// </summary>
        private void Btn_miShowKChart_Click(object sender, EventArgs e)
        {
            ViewModel.ShowKChartCommand.Execute(null);
        }

        /// <summary>
        ///     停止交易单元
        /// </summary>
        private void Btn_miStopTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StopTradeUnitCommand.Execute(null);
        }

        /// <summary>
        ///     启动交易单元
        /// </summary>
        private void Btn_miStartTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }

        /// <summary>
        ///     模式属性打开
        /// </summary>
        private void Btn_barBtnPatternSetting_Click(object sender, EventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }

        /// <summary>
        ///     参数设置打开
        /// </summary>
        private void Btn_miParamSetting_Click(object sender, EventArgs e)
        {
            ViewModel.ParamSettingCommand.Execute(null);
        }

        /// <summary>
        ///     删除交易单元
        /// </summary>
        private void Btn_miCloseTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        #region 模式右键

        /// <summary>
        ///     全选可启动模式单元
        /// </summary>
        public void tsmiSelectAllUnit_Click(object sender, EventArgs e)
        {
            // Batched so SelectionChanged runs once, after the old selection is cleared and every
            // startable unit is added.
            tlSpace.BeginSelection();
            tlSpace.Selection.Clear();
            // tlSpace.Nodes holds only root rows, so goods rows are not selected here. For units
            // whose goods are not loaded, SelectionChanged still adds the cached goods to
            // SelectedTradeUnits.
            foreach (TreeListNode node in tlSpace.Nodes)
            {
                PatternTreeUnitModel unit = node.Tag as PatternTreeUnitModel;
                // A unit is selected only when its RunStatuCanStart is true. Units that cannot
                // start stay unselected.
                if (unit != null && unit.RunStatuCanStart)
                {
                    tlSpace.SelectNode(node);
                }
            }
            tlSpace.EndSelection();
        }

        /// <summary>
        /// 复制模式运行
        /// </summary>
        private void tsmiClonePatternRun_Click(object sender, EventArgs e)
        {
            // Goes straight to a view-model method rather than a command, and nothing from the
            // menu is passed in.
            ViewModel.ClonePatternUnitRun();
        }

        private void tsmiCloseTradeUnit_Click(object sender, EventArgs e)
        {
            // Runs the same command as the delete button in the button panel.
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void tsmiParamSetting_Click(object sender, EventArgs e)
        {
            // Runs the same command as the parameter button in the button panel.
            ViewModel.ParamSettingCommand.Execute(null);
        }

        private void tsmiViewMovePosParam_Click(object sender, EventArgs e)
        {
            // Strips brackets and splits on commas. "[1,2,3]" gives "1", "2", "3", and null stays
            // null.
            string[] GetValues(string paramValue)
            {
                return paramValue?.Replace("[", "").Replace("]", "").Split(',');
            }
            // Entries 0, 1 and 2 are read as minHav, maxHav and minQty lists. The item is ignored
            // if Tag holds fewer than three.
            var paramInfo = tsmiViewMovePosParam.Tag as List<CTacticsParameter>;
            if (paramInfo == null || paramInfo.Count < 3)
                return;
            var minHav = GetValues(paramInfo[0].Value);
            var maxHav = GetValues(paramInfo[1].Value);
            var minQty = GetValues(paramInfo[2].Value);
            // count is the length of the shortest list, and values past it are not shown. Lists of
            // 4, 3 and 5 values give 3. A missing list counts as 0.
            int count = minHav == null ? 0 : minHav.Length;
            count = Math.Min(count, maxHav == null ? 0 : maxHav.Length);
            count = Math.Min(count, minQty == null ? 0 : minQty.Length);
            if (count < 1)
            {
                // When any of the three lists is missing or empty, the count is 0 and a message
                // box reports that the parameters hold no data. No dialog opens then.
                System.Windows.Forms.MessageBox.Show(@"参数中无数据！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A new view is built on every click. The full arrays go to Init together with count,
            // the length of the shortest list.
            var uc = new MovePositionParamUC();
            uc.ViewModel.Init(minHav, maxHav, minQty, count);
            // The dialog is titled with the menu text, sized to the view and owned by the form
            // that hosts this control.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("查看委托数量", uc.Size, true, FindForm()));
        }

        private void tsmiPatternSetting_Click(object sender, EventArgs e)
        {
            ViewModel.PatternSettingCommand.Execute(null);
        }

        private void tsmiPatternCreator_Click(object sender, EventArgs e)
        {
            // The only caller of PatternCreatorCommand here. The constructor may hide this item,
            // and then it cannot be clicked.
            ViewModel.PatternCreatorCommand.Execute(null);
        }

        /// <summary>
        ///     打开k线
        /// </summary>
        private void tsmiShowKChart_Click(object sender, EventArgs e)
        {
            ViewModel.ShowKChartCommand.Execute(null);
        }

        /// <summary>
        ///     成交K线
        /// </summary>
        private void tsmiOpenOrderHistory_Click(object sender, EventArgs e)
        {
            ViewModel.ShowOrderHistoryCommand.Execute(null);
        }

        #endregion

        #region 异步机器

        /// <summary>
        /// Created in TimerStart when the control loads and disposed in RemoveEvg. It stays null
        /// before the first load.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Stopped for the duration of the work and restarted in finally, so ticks never overlap
        /// and an exception does not end the refresh loop. The order matters: structural changes
        /// run before property changes, so a property update can find a node created in the same
        /// tick. The visible-ID list is rebuilt after both, once the tree has its final shape.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            try
            {
                //状态栏进度更新
                HandleProgress();

                //节点处理
                HandleNodeChange();

                //属性变更处理
                HandlePropertyChanged();

                //接收刷新物理状态队列
                if (tlSpace.VisibleNodesCount != currentVisibleNodesCount ||
                    tlSpace.ViewInfo.VisibleRowCount != currentVisibleRowCount || ViewModel.IsRecreateTradeGoods())
                {
                    // The map is sent again when the number of visible nodes or visible rows
                    // changes, or when the view model asks for recreated goods.
                    RecreateTradeUnitIDList();
                }

                // Runs on every tick, after the queues are drained and the visible ID map is
                // current.
                ViewModel.RefreshData(true);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Entries still queued are applied on
                // later ticks, because finally restarts the timer.
                Logger.Error("PatternUnitMainUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Filled by unit and goods property handlers and drained completely on every tick.
        /// </summary>
        internal ConcurrentQueue<TradeUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } =
            new ConcurrentQueue<TradeUnitPropertyChangeInfo>();

        /// <summary>
        /// Holds unit and goods collection changes. Each tick drains it for about 200 ms at most
        /// and leaves the rest for later.
        /// </summary>
        internal ConcurrentQueue<TradeUnitChangeInfo> UnitsChangeQueue { get; private set; } =
            new ConcurrentQueue<TradeUnitChangeInfo>();

        /// <summary>
        /// Reused by HandleNodeChange to time one batch of collection changes. It is only touched
        /// on the UI thread inside the tick.
        /// </summary>
        private Stopwatch watchRefresh = new Stopwatch();

        /// <summary>
        /// Mirrors ViewModel.TradeUnits into BindUnits through the current filter. Remove is
        /// attempted whatever the filter says; removing a unit not in BindUnits does nothing and
        /// raises no event. Reset is ignored, and other actions are only logged.
        /// </summary>
        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on whichever thread changes ViewModel.TradeUnits and only edits BindUnits. Tree
            // work still reaches the control through the queue.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            if (newItem is PatternTreeUnitModel)
                            {
                                var unit = newItem as PatternTreeUnitModel;
                                // A unit that the filter hides when it is added is not bound.
                                // Later run-state changes do not rebind it; only refreshBindUnits
                                // re-checks the filter, when a radio or box changes.
                                if(isUnitFiltEnable(unit))
                                {
                                    BindUnits.Add(unit);
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            if (oldItem is PatternTreeUnitModel)
                            {
                                var unit = oldItem as PatternTreeUnitModel;
                                BindUnits.Remove(unit);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        //设计上不可能会发生这种情况
                    }
                    break;

                default:
                    {
                        Logger.Info(
                            $"PatternUnitMainUC.TradeUnits_CollectionChanged :{e.Action} NoHandled");
                    }
                    break;
            }
        }

        /// <summary>
        /// Filtered subset that drives the tree. Its change handler attaches or detaches model
        /// events and queues tree work. The tree itself is changed only on the tick.
        /// </summary>
        private ObservableCollection<PatternTreeUnitModel> BindUnits = new ObservableCollection<PatternTreeUnitModel>();
        /// <summary>
        /// The event args are queued as they are, and their NewItems and OldItems are read later on
        /// the tick.
        /// </summary>
        private void BindUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            if (newItem is PatternTreeUnitModel)
                            {
                                //註冊事件
                                ((newItem as PatternTreeUnitModel)).PropertyChanged += TradeUnit_PropertyChanged;
                                var unit = newItem as PatternTreeUnitModel;
                                // From here on, goods added to or removed from this unit reach
                                // TreeGoods_CollectionChanged. Goods already present get their
                                // property handler in the loop below, because no Add event will
                                // announce them.
                                unit.Goods.CollectionChanged += TreeGoods_CollectionChanged;
                                foreach (var goods in unit.Goods)
                                {
                                    goods.PropertyChanged += TradeGoods_PropertyChanged;
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            if (oldItem is PatternTreeUnitModel)
                            {
                                //註銷事件
                                ((oldItem as PatternTreeUnitModel)).PropertyChanged -= TradeUnit_PropertyChanged;
                                (oldItem as PatternTreeUnitModel).Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                                // Handlers come off the goods the unit holds now. Goods removed
                                // earlier were already detached by TreeGoods_CollectionChanged.
                                foreach (var goods in (oldItem as PatternTreeUnitModel).Goods)
                                {
                                    goods.PropertyChanged -= TradeGoods_PropertyChanged;
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        //设计上不可能会发生这种情况
                    }
                    break;

                default:
                    {
                        Logger.Info(
                            $"PatternUnitMainUC.BindUnits_CollectionChanged :{e.Action} NoHandled");
                    }
                    break;
            }

            //记录更新信息
            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo { NodeType = eNodeType.NodeType_Unit, EventData = e });
        }

        /// <summary>
        /// The move-position item is shown only when at least one loaded unit is selected and the
        /// default parameters of the lowest-Seq unit number at least three. Tag carries them to the
        /// click handler.
        /// </summary>
        private void cmMain_Opening(object sender, CancelEventArgs e)
        {
            // Only units whose DataObject reports Loaded count. An empty result hides the item
            // before any parameter lookup.
            var list = ViewModel.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (list.Count < 1)
            {
                tsmiViewMovePosParam.Visible = false;
                return;
            }
            // Ascending Seq puts the lowest sequence first. With Seq 5 and Seq 2 selected, unit 2
            // supplies the parameters.
            list.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            // The TacticSetting of every formula of that single unit is passed in. Formulas of the
            // other selected units are not read.
            var paramInfo = CPatternItem.GetDefaultMovePositionParams(list.First().DataObject.Formulars.Select(c => c.TacticSetting).ToList());
            if (paramInfo.Count < 3)
            {
                tsmiViewMovePosParam.Visible = false;
                return;
            }
            tsmiViewMovePosParam.Visible = true;
            // Tag is set on every opening that shows the item, so a click reads the parameters
            // computed when this menu opened.
            tsmiViewMovePosParam.Tag = paramInfo;
        }


        private void tsStartTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void tsStartAllTradeUnit_Click(object sender, EventArgs e)
        {
            // The progress value is reset to 0 before the start. Later progress reports fill the
            // bar.
            ShowBarStatus("正在启动模式单元");
            ViewModel.StartAllAutoTradeCommand.Execute(null);
        }

        private void tsStopTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void tsStopAllTradeUnit_Click(object sender, EventArgs e)
        {
            // Unlike start-all, stopping all does not show the status bar from this handler.
            ViewModel.StopAllTradeUnitCommand.Execute(null);
        }

        /// <summary>
        /// 启动时状态栏显示
        /// </summary>
        /// <param name="procName"></param>
        private void ShowBarStatus(string procName)
        {
            // Caption and value are reset before the bar is shown, so values left from an earlier
            // run are not displayed.
            miProcName.Caption = procName;
            miProgress.EditValue = 0;
            barStatus.Visible = true;
        }

        /// <summary>
        /// 属性变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Called on the tick with the sender and args captured from the model event. Property
            // names not listed below are ignored and leave the row as it is.
            if (sender is PatternTreeUnitModel)
            {
                var tradeUnit = sender as PatternTreeUnitModel;
                // The unit may not be cached because the filter hides it or it was already
                // removed. Its change is then dropped.
                if (!htCacheTreeListNode.ContainsKey(tradeUnit.ID))
                    return;
                var unitCache = htCacheTreeListNode[tradeUnit.ID];
                //锁定数据无限制 需要单独处理
                if (unitCache.Node == null)
                    return;
                switch (e.PropertyName)
                {
                    //单元级别
                    case "GoodsID":
                        {
                            //该字段变更需立即刷新
                            currentVisibleNodesCount = -1;
                            currentVisibleRowCount = -1;
                        }
                        break;
                    case "Seq":
                        {
                            // Each case writes the model's current value, not a value carried by
                            // the event. Several queued changes to one property therefore all
                            // write the latest value.
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.Seq);
                        }
                        break;
                    case "RunStatuDesc":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.RunStatuDesc);
                        }
                        break;
                    case "AutoTradeStatus":
                        {
                            // The AutoTradeStatus cell shows AutoTradeStatusNote, not the raw
                            // status.
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.AutoTradeStatusNote);
                        }
                        break;
                    case "PatternDataTypeDesc":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.PatternDataTypeDesc);
                        }
                        break;
                    case "GroupName":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.GroupName);
                        }
                        break;
                    case "UnitName":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.UnitName);
                        }
                        break;
                    case "AccountDesc":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.AccountDesc);
                        }
                        break;
                    case "GoodsCode":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.GoodsCode);
                        }
                        break;
                    case "GoodsAbbr":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.GoodsAbbr);
                        }
                        break;
                    case "CreateTime":
                        {
                            // CreateTime is written as text formatted to seconds, matching the
                            // String unbound type of that column.
                            unitCache.Node.SetValue(e.PropertyName, NormalCommon.DateTimeToSecFormatString(tradeUnit.CreateTime));
                        }
                        break;
                    case "VolumeDesc":
                        {
                            unitCache.Node.SetValue(e.PropertyName, tradeUnit.VolumeDesc);
                        }
                        break;
                }
            }
            else if (sender is PatternTreeGoodsModel)
            {
                var goods = sender as PatternTreeGoodsModel;
                // Goods are found through their unit's cache entry, then by GoodsID. Goods whose
                // nodes are not built yet are skipped; they get current values from
                // ConvertToRowData when they are created.
                if (!htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                    return;

                var unitCache = htCacheTreeListNode[goods.DataObject.ID];
                if (!unitCache.Childs.ContainsKey(goods.GoodsID))
                    return;
                var goodsCache = unitCache.Childs[goods.GoodsID];
                if (goodsCache.Node == null)
                    return;
                switch (e.PropertyName)
                {
                    case "GoodsCode":
                        {
                            // Goods rows follow only their code and abbreviation. Other goods
                            // property changes do not touch the row.
                            goodsCache.Node.SetValue(e.PropertyName, goods.GoodsCode);
                        }
                        break;
                    case "GoodsAbbr":
                        {
                            goodsCache.Node.SetValue(e.PropertyName, goods.GoodsAbbr);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 单元变更
        /// </summary>
        /// <param name="e"></param>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {
            // Add skips unit IDs already cached, so a duplicate add creates no second node. A unit
            // with no goods gets no children. A unit marked Expand gets its goods nodes at once
            // and is expanded. Any other unit only caches its goods with Node null until
            // BeforeExpand builds them.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            if (newItem is PatternTreeUnitModel)
                            {
                                var unit = newItem as PatternTreeUnitModel;

                                if (!htCacheTreeListNode.ContainsKey(unit.ID))
                                {
                                    // A null parent makes this a root row, and the unit model
                                    // becomes its tag.
                                    var node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(unit), null, unit);
                                    // IsLoadChild starts equal to Expand. An expanded unit counts
                                    // as loaded because its goods rows are built below in the same
                                    // pass.
                                    var unitNode = new TreeUnitListNodeInfo
                                    {
                                        ID = unit.ID,
                                        Data = unit,
                                        Node = node,
                                        IsLoadChild = unit.Expand /*如果自凡已展开则直接加载子节点*/
                                    };
                                    // Cached before goods are read, so the entry exists even for a
                                    // unit with no goods.
                                    htCacheTreeListNode.Add(unit.ID, unitNode);

                                    var goodsList = unit.ReadAllGoods();
                                    // continue skips only the goods work. The unit node and cache
                                    // entry are already in place, and the goods handler later
                                    // switches on HasChildren when goods arrive.
                                    if (goodsList.Count == 0)
                                        continue;
                                    if (!unit.Expand)
                                    {
                                        // The expand button shows before any child node exists,
                                        // which lets the user trigger the lazy load in
                                        // BeforeExpand.
                                        node.HasChildren = goodsList.Count > 0;
                                        foreach (var goods in goodsList)
                                        {
                                            // Within one unit only the first goods with a given
                                            // GoodsID is kept. Later duplicates get neither a
                                            // cache entry nor a node.
                                            if (!unitNode.Childs.ContainsKey(goods.GoodsID))
                                            {
                                                unitNode.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo
                                                {
                                                    Data = goods,
                                                    Node = null
                                                });
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var goods in goodsList)
                                        {
                                            if (!unitNode.Childs.ContainsKey(goods.GoodsID))
                                            {
                                                var goodsNode = tlSpace.AppendNode(
                                                    treeListUIHelper.ConvertToRowData(goods),
                                                    node, goods);
                                                unitNode.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo
                                                {
                                                    Data = goods,
                                                    Node = goodsNode
                                                });
                                            }
                                        }
                                        // IsLoadChild is already true for this unit, so if
                                        // BeforeExpand runs for this expand it does not build the
                                        // goods rows a second time.
                                        node.Expand();
                                    }
                                }
                            }

                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            if (oldItem is PatternTreeUnitModel)
                            {
                                var unit = oldItem as PatternTreeUnitModel;
                                // Only a cached unit has a node to remove. Its goods entries go
                                // away together with the unit entry.
                                if (htCacheTreeListNode.ContainsKey(unit.ID))
                                {
                                    //先释放数据
                                    var unitNode = htCacheTreeListNode[unit.ID];
                                    //置空tag防止tlspace在重置数据时 触发tlspace_nodecellstyle事件使unitNode值为null
                                    unitNode.Node.Tag = null;
                                    // Removing the unit node also takes its goods child nodes out
                                    // of the tree.
                                    tlSpace.Nodes.Remove(unitNode.Node);
                                    // The cache entry is removed after the node, so later goods
                                    // changes for this unit find nothing and are dropped.
                                    htCacheTreeListNode.Remove(unit.ID);
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        // Detaches every model handler and drops all node references before the
                        // tree and cache are cleared, so nothing keeps pointing at removed nodes.
                        foreach (var unitNode in htCacheTreeListNode.Values)
                        {
                            //註銷時間
                            unitNode.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                            unitNode.Data.Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                            foreach (var goodsNode in unitNode.Childs.ReadChildList())
                            {
                                goodsNode.Data.PropertyChanged -= TradeGoods_PropertyChanged;
                                goodsNode.Node = null;
                            }
                            unitNode.Node = null;
                        }
                        tlSpace.Nodes.Clear();
                        htCacheTreeListNode.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// 商品变更
        /// </summary>
        /// <param name="e"></param>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            if (newItem is PatternTreeGoodsModel)
                            {
                                var goods = newItem as PatternTreeGoodsModel;

                                // Goods of a unit that is not cached, because the filter hides it
                                // or it was removed, are dropped.
                                if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                                {
                                    var unitCache = htCacheTreeListNode[goods.DataObject.ID];
                                    TreeListNode node = null;
                                    // The first goods added switches HasChildren on, so a unit
                                    // created without goods gains its expand button.
                                    if (!unitCache.Node.HasChildren)
                                    {
                                        unitCache.Node.HasChildren = true;
                                    }

                                    if (!unitCache.Childs.ContainsKey(goods.GoodsID))
                                    {
                                        // For a loaded unit the row is built now: at index 0 it is
                                        // moved to the top with SetNodeIndex, and at any other
                                        // index it is appended at the end. For a unit not yet
                                        // loaded, Node stays null until BeforeExpand builds it.
                                        if (unitCache.IsLoadChild)
                                        {
                                            //第一个节点下的子节点加载 需要同步插入//
                                            if (e.NewStartingIndex == 0)
                                            {
                                                //UI界面插入
                                                node = unitCache.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                                //修改位置
                                                tlSpace.SetNodeIndex(node, e.NewStartingIndex);
                                                node.Tag = goods;
                                            }
                                            else
                                            {
                                                // Example: goods added at index 2 of the model list
                                                // is shown as the last child row.
                                                node = unitCache.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                                node.Tag = goods;
                                            }
                                        }

                                        unitCache.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo
                                        {
                                            Data = goods,
                                            Node = node
                                        });
                                    }
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            if (oldItem is PatternTreeGoodsModel)
                            {
                                var goods = oldItem as PatternTreeGoodsModel;
                                if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                                {
                                    var unitCache = htCacheTreeListNode[goods.DataObject.ID];
                                    if (unitCache.Childs.ContainsKey(goods.GoodsID))
                                    {
                                        // Node is null for goods of a unit that was never
                                        // expanded. The cache entry is removed either way.
                                        var goodsNode = unitCache.Childs[goods.GoodsID].Node;
                                        if (goodsNode != null)
                                        {
                                            goodsNode.Tag = null;
                                            unitCache.Node.Nodes.Remove(goodsNode);
                                        }
                                        unitCache.Childs.Remove(goods.GoodsID);
                                    }
                                }
                            }
                        }
                    }
                    break;

                default:
                    {
                        // Replace, Move and Reset of a goods list reach this branch and are only
                        // logged. The tree keeps its current rows.
                        Logger.Info(
                            $"PatternUnitMainUC.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    }
                    break;
            }
        }

        /// <summary>
        /// Unit ID to the goods IDs visible under it. Rebuilt from scratch on each
        /// RecreateTradeUnitIDList.
        /// </summary>
        private Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();

        #endregion  异步机器

        #region 节点创建

        /// <summary>
        /// Unit ID to its node, data and cached goods. Every path that finds or removes a node goes
        /// through this map.
        /// </summary>
        Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();

        /// <summary>
        /// Only queues the change. The tree is updated on the next tick.
        /// </summary>
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //立即记录行情队列
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            });
        }

        /// <summary>
        /// Per-goods handlers are attached or detached at once, while the tree work is queued.
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            if (newItem is PatternTreeGoodsModel)
                            {
                                (newItem as PatternTreeGoodsModel).PropertyChanged += TradeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            if (oldItem is PatternTreeGoodsModel)
                            {
                                (oldItem as PatternTreeGoodsModel).PropertyChanged -= TradeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;

                default:
                    {
                        // Other actions are logged here and logged again when
                        // HandleGoodsNodeChanged dequeues them.
                        Logger.Info(
                            $"PatternUnitMainUC.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    }
                    break;
            }

            //记录更新信息
            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo { NodeType = eNodeType.NodeType_Goods, EventData = e });
        }

        /// <summary>
        /// Shares the queue with unit changes. HandlePropertyChanged tells units from goods by the
        /// sender's type.
        /// </summary>
        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //立即记录行情队列
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            });
        }

        #endregion 节点创建

        #region 界面设计

        #region Init

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The timer starts on load, and changes queued during construction are applied on its
            // first tick.
            TimerStart();
        }

        private void BindData()
        {
            // Created first because the node-building handlers wired below use it.
            treeListUIHelper = new TreeListUIHelp(tlSpace);

            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            // With this off, a right click opens cmMain over the existing selection, so menu
            // commands act on what was already selected.
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = false;
            // After a sort the tree does not scroll on its own, so the user's scroll position is
            // kept.
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            // Tree handlers are attached in code here. RemoveEvg detaches the same eight.
            this.tlSpace.NodeCellStyle += new GetCustomNodeCellStyleEventHandler(this.tlSpace_NodeCellStyle);
            this.tlSpace.SelectionChanged += new EventHandler(this.tlSpace_SelectionChanged);
            this.tlSpace.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.tlSpace_FocusedNodeChanged);
            this.tlSpace.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(this.tlSpace_CustomDrawNodeCell);
            this.tlSpace.MouseClick += new MouseEventHandler(this.tlSpace_MouseClick);
            this.tlSpace.TopVisibleNodeIndexChanged += new EventHandler(this.tlSpace_TopVisibleNodeIndexChanged);
            this.tlSpace.BeforeExpand += new BeforeExpandEventHandler(this.tlSpace_BeforeExpand);
            this.tlSpace.AfterCollapse += (tlSpace_AfterCollapse);

            btn_miCloseTradeUnit.Click += (Btn_miCloseTradeUnit_Click);
            btn_miParamSetting.Click += (Btn_miParamSetting_Click);
            btn_barBtnPatternSetting.Click += (Btn_barBtnPatternSetting_Click);
            btn_miStartTradeUnit.Click += (Btn_miStartTradeUnit_Click);
            btn_miStopTradeUnit.Click += (Btn_miStopTradeUnit_Click);
            btn_miShowKChart.Click += (Btn_miShowKChart_Click);
            btn_barBtnOpenOrderHistory.Click += (Btn_barBtnOpenOrderHistory_Click);


            // TradeUnits feeds BindUnits through the filter, and BindUnits feeds the queue, so the
            // tree only receives units that passed the filter.
            ViewModel.TradeUnits.CollectionChanged += TradeUnits_CollectionChanged;

            BindUnits.CollectionChanged += BindUnits_CollectionChanged;
            // Runs after the BindUnits handler is attached, so the initial units go through the
            // queue like any later addition.
            refreshBindUnits();
            // The three radios share one handler that reacts only to the newly checked radio. Both
            // check boxes share another that rebuilds on any change.
            rdbAllUnits.CheckedChanged += RdbFiltUnits_CheckedChanged;
            rdbFinishedUnits.CheckedChanged += RdbFiltUnits_CheckedChanged;
            rdbUnFinishedUnits.CheckedChanged += RdbFiltUnits_CheckedChanged;
            ckbRunningUnits.CheckedChanged += CkbFiltUnits_CheckedChanged;
            ckbWaitUnits.CheckedChanged += CkbFiltUnits_CheckedChanged;
            // The two boxes are enabled only while "unfinished" is checked. Never keeps the
            // binding one-way.
            ckbRunningUnits.DataBindings.Add("Enabled", rdbUnFinishedUnits, "Checked", false, DataSourceUpdateMode.Never);
            ckbWaitUnits.DataBindings.Add("Enabled", rdbUnFinishedUnits, "Checked", false, DataSourceUpdateMode.Never);
        }

        private void CkbFiltUnits_CheckedChanged(object sender, EventArgs e)
        {
            // Checking or unchecking either box rebuilds the bound set from the full unit list.
            refreshBindUnits();
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both the button being unchecked and the one
        /// being checked. Only the checked one rebuilds, so the filter runs once.
        /// </summary>
        private void RdbFiltUnits_CheckedChanged(object sender, EventArgs e)
        {
            var rdb = sender as RadioButton;
            if (rdb == null || !rdb.Checked)
                return;
            refreshBindUnits();
        }

        /// <summary>
        /// Example: switching from all to finished with five bound units, two of them complete,
        /// queues five removals followed by two additions.
        /// </summary>
        private void refreshBindUnits()
        {
            // Removing one unit at a time raises a Remove carrying each unit, so
            // BindUnits_CollectionChanged detaches that unit's handlers and the tick removes its
            // node.
            while (BindUnits.Count > 0)
                BindUnits.RemoveAt(BindUnits.Count - 1);
            // Units are re-added in ViewModel.TradeUnits order, so the queued additions, and the
            // root rows they create, follow that order.
            foreach (var unit in ViewModel.TradeUnits)
            {
                if (isUnitFiltEnable(unit))
                    BindUnits.Add(unit);
            }
        }

        /// <summary>
        /// The "all" option shows everything, and "finished" shows only completed units.
        /// "Unfinished" shows running units if the running box is checked and all other incomplete
        /// units if the waiting box is checked. With both boxes unchecked, nothing is shown.
        /// </summary>
        private bool isUnitFiltEnable(PatternTreeUnitModel unit)
        {
            if (rdbAllUnits.Checked)
                return true;
            if (rdbFinishedUnits.Checked)
                return unit.RunStatuComplete;
            // Reached only with the unfinished radio checked, because the two earlier checks
            // returned for the other radios.
            if (unit.RunStatuComplete)
                return false;
            if (unit.RunStatuRunning)
                return ckbRunningUnits.Checked;
            return ckbWaitUnits.Checked;
        }


        private void TimerStart()
        {
            // The tick interval is 250 ms.
            timer = new Timer { Interval = 250 };
            // A WinForms timer raises Tick on the UI thread, which is what allows the queued
            // changes to be applied to the tree there.
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        /// <summary>
        /// The timer is detached and stopped first, so no tick can run once Cleanup clears
        /// ViewModel.
        /// </summary>
        private void RemoveEvg()
        {
            timer.Tick -= Timer_Tick;
            timer.Stop();
            // Once disposed, no tick drains the queues, so model changes made after this no longer
            // reach the tree.
            timer.Dispose();

            this.tlSpace.NodeCellStyle -= this.tlSpace_NodeCellStyle;
            this.tlSpace.SelectionChanged -= this.tlSpace_SelectionChanged;
            this.tlSpace.FocusedNodeChanged -= this.tlSpace_FocusedNodeChanged;
            this.tlSpace.CustomDrawNodeCell -= this.tlSpace_CustomDrawNodeCell;
            this.tlSpace.MouseClick -= this.tlSpace_MouseClick;
            this.tlSpace.TopVisibleNodeIndexChanged -= this.tlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand -= this.tlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse -= this.tlSpace_AfterCollapse;

            // After these two lines, changes to the unit list no longer reach BindUnits or the
            // change queue.
            ViewModel.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;
            BindUnits.CollectionChanged -= BindUnits_CollectionChanged;
        }

        #endregion Init

        #region tlspace重绘

        /// <summary>
        /// Only unit rows with more than one goods are custom drawn. The cell text is drawn on the
        /// left, and the count in red MemoFont is drawn right-aligned. Handled stops the default
        /// drawing. Example: with bounds left 100, width 70 and a count 10 px wide, the count sits
        /// at x 157 and the text at x 103 with width 57.
        /// </summary>
        private void HandleCustomDrawGoodsCode(CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null)
                return;
            if (!(e.Node.Tag is PatternTreeUnitModel))
                return;
            var unit = e.Node.Tag as PatternTreeUnitModel;
            // A null GoodsCount counts as 0, so such a unit is drawn by the default painter.
            int count = unit.GoodsCount.GetValueOrDefault(0);
            if (count <= 1)
                return;

            //重绘标签背景
            if (!e.Node.Selected && unit.Source == eTradeGoodsSource.Plate)
            {
                // Only unselected plate rows get this fill, the same light yellow as in
                // tlSpace_NodeCellStyle.
                e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
            }

            string numText = count.ToString();
            var sf = e.Appearance.GetStringFormat();
            var f = e.Appearance.Font;
            // The count's width is measured with the cell's font and string format, limited to the
            // cell width.
            var size = e.Cache.Graphics.MeasureString(numText, f, e.Bounds.Width, sf);
            int numWidth = (int)size.Width;
            var numBounds = new Rectangle(e.Bounds.Left + e.Bounds.Width - numWidth - 3, e.Bounds.Top, numWidth,
                e.Bounds.Height);
            var strBounds = new Rectangle(e.Bounds.Left + 3, e.Bounds.Top, e.Bounds.Width - numWidth - 3, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, f, e.Appearance.GetForeBrush(e.Cache), strBounds, sf);
            e.Cache.DrawString(numText, treeListUIHelper.MemoFont, Brushes.Red, numBounds, sf);
            e.Handled = true;
        }

        /// <summary>
        /// Applies queued unit and goods collection changes inside one unbound load. At least one
        /// item is always handled. After each item the elapsed time is checked, and once it passes
        /// 200 ms the rest stays queued for the next tick. The stopwatch is paused only while that
        /// check runs, so the total spans the whole batch.
        /// </summary>
        private void HandleNodeChange()
        {
            if (!UnitsChangeQueue.TryDequeue(out var info))
                return;
            // Restart zeroes the stopwatch, so time used in an earlier tick does not count against
            // this one.
            watchRefresh.Restart();
            // One unbound load covers the whole batch, so the tree lays out once at
            // EndUnboundLoad.
            tlSpace.BeginUnboundLoad();
            {
                while (true)
                {
                    switch (info.NodeType)
                    {
                        case eNodeType.NodeType_Unit:
                            HandleUnitNodeChange(info.EventData);
                            break;

                        case eNodeType.NodeType_Goods:
                            HandleGoodsNodeChanged(info.EventData);
                            break;
                    }
                    watchRefresh.Stop();
                    // The time check comes before the next dequeue, so every item taken off the
                    // queue is handled. Example: items taking 120 ms and 90 ms bring the total to
                    // 210 ms, so the loop stops and the rest waits for the next tick.
                    if (watchRefresh.ElapsedMilliseconds > MIN_REFESHTIME || !UnitsChangeQueue.TryDequeue(out info))
                        break;
                    watchRefresh.Start();
                }
            }
            tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// Every queued property change is applied within one BeginUpdate, so the tree repaints
        /// once per tick.
        /// </summary>
        private void HandlePropertyChanged()
        {
            // An empty queue returns before BeginUpdate, so an idle tick causes no repaint.
            if (!PropertyChangeQueue.TryDequeue(out var info))
                return;

            tlSpace.BeginUpdate();
            {
                do
                {
                    HandlePropertyChanged(info.Sender, info.EventData);
                } while (PropertyChangeQueue.TryDequeue(out info));
            }
            tlSpace.EndUpdate();
        }

        /// <summary>
        /// Drains every queued progress report, and the last one wins. A finished report hides the
        /// bar. Otherwise the caption reads name(current/total) and the value is a percentage, so 3
        /// of 10 gives "(3/10)" and 30.
        /// </summary>
        private void HandleProgress()
        {
            // The view model hands reports out one at a time. A null result means none are
            // waiting, and the bar is left unchanged.
            var info = ViewModel.PopProgressInfo();
            if (info == null)
                return;
            do
            {
                if (info.IsFinish)
                {
                    //隐藏进度条
                    barStatus.Visible = false;
                }
                else
                {
                    //更新进度条
                    miProcName.Caption = $"{info.ProcName}({info.Current}/{info.Total})";
                    // Current is turned into a double before dividing, so 1 of 3 gives about 33.3
                    // and not 0.
                    miProgress.EditValue = info.Current * 1.0 / info.Total * 100;
                }

                // Reports pushed while this loop runs are taken in the same tick.
                info = ViewModel.PopProgressInfo();
            } while (info != null);
        }

        /// <summary>
        /// Collects unit ID to goods IDs for the visible rows and hands the map to the view model.
        /// The walk covers VisibleRowCount+1 rows from the top index. For example, top 10 and 20
        /// rows gives indices 10 to 30, which is 21 rows. A unit row adds its own GoodsID under its
        /// unit ID.
        /// </summary>
        private void RecreateTradeUnitIDList()
        {
            // Counts are stored before the walk, so the next tick compares against the layout this
            // map was built from.
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            htTradeUnitID.Clear();
            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;
            //考虑到改变节点展开状态时有几个节点展开所以需要多发送几个
            for (int i = tlSpace.TopVisibleNodeIndex, j = tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount + 1;
                i < j; i++)
            {
                // Null nodes and rows without a PatternBaseModel tag add nothing to the map.
                var visibleNode = tlSpace.GetNodeByVisibleIndex(i);
                if (visibleNode != null && visibleNode.Tag != null && visibleNode.Tag is PatternBaseModel)
                {
                    var goods = visibleNode.Tag as PatternBaseModel;
                    if (htTradeUnitID.ContainsKey(goods.DataObject.ID))
                    {
                        // Example: an expanded unit 7 with goods rows 31 and 32 in view gives 7
                        // mapped to the unit row's own GoodsID followed by 31 and 32.
                        htTradeUnitID[goods.DataObject.ID].Add(goods.GoodsID);
                    }
                    else
                    {
                        var goodsIDList = new List<int> {goods.GoodsID};
                        htTradeUnitID.Add(goods.DataObject.ID, goodsIDList);
                    }
                }
            }

            // The same dictionary instance is passed on every rebuild, and the next rebuild clears
            // and refills it.
            ViewModel.SetRefreshTradeUnitList(htTradeUnitID);
        }


        #endregion tlspace重绘

        #endregion 界面设计

        #region 释放

        /// <summary>
        /// m_unload makes repeated calls no-ops. Handlers and the timer are removed before
        /// ViewModel is cleared.
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload)
                return;
            m_unload = true;
            // base.Cleanup runs first, before the filter registration, handlers and timer are
            // removed.
            base.Cleanup();
            Logger.Info("PatternUnitMainUC.Cleanup Start...");
            if (IsAcceptFilter)
            {
                StopListenCodeFilter();
            }
            RemoveEvg();
            // The view model is locked while it is cleaned up and set to null, so other code that
            // locks the same instance waits until this finishes.
            lock (ViewModel)
            {
                ViewModel.Cleanup();
                ViewModel = null;
            }
            Logger.Info("PatternUnitMainUC.Cleanup End");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion 释放

        #region 组件设计

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imgMain;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Unbound tree. Rows are added through AppendNode and Nodes.Add with values from
        /// treeListUIHelper, and each row's model goes in its Tag.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tlSpace;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colSeq;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colRunStatuDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colVolume;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAccountDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGoodsAbbr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCreateTimeDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnitName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAutoTradeStatus;
        private DevExpress.XtraBars.BarManager barManager;
        /// <summary>
        /// Hidden at start. ShowBarStatus shows it, and a finished progress report hides it again.
        /// </summary>
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarStaticItem miProcName;
        private DevExpress.XtraBars.BarEditItem miProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private System.Windows.Forms.ToolStripMenuItem tsStart;
        private System.Windows.Forms.ToolStripMenuItem tsStartTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStartAllTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStop;
        private System.Windows.Forms.ToolStripMenuItem tsStopTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStopAllTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectAllUnit;
        private System.Windows.Forms.ToolStripMenuItem tsmiClonePatternRun;
        private System.Windows.Forms.ToolStripMenuItem tsmiCloseTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiParamSetting;
        /// <summary>
        /// Shown or hidden by cmMain_Opening every time the menu opens, and its Tag carries the
        /// parameters to the click handler.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tsmiViewMovePosParam;
        private System.Windows.Forms.ToolStripMenuItem tsmiPatternSetting;
        private System.Windows.Forms.ToolStripMenuItem tsmiPatternCreator;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowKChart;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenOrderHistory;
        /// <summary>
        /// Holds the filter radios and check boxes on the left and the command buttons to their
        /// right. The constructor may dock it at the bottom.
        /// </summary>
        private System.Windows.Forms.Panel panelbutton;
        private System.Windows.Forms.Button btn_miStopTradeUnit;
        private System.Windows.Forms.Button btn_miStartTradeUnit;
        private System.Windows.Forms.Button btn_barBtnOpenOrderHistory;
        private System.Windows.Forms.Button btn_miShowKChart;
        private System.Windows.Forms.Button btn_barBtnPatternSetting;
        private System.Windows.Forms.Button btn_miParamSetting;
        private System.Windows.Forms.Button btn_miCloseTradeUnit;
        private System.Windows.Forms.CheckBox ckbWaitUnits;
        private System.Windows.Forms.CheckBox ckbRunningUnits;
        private System.Windows.Forms.RadioButton rdbUnFinishedUnits;
        private System.Windows.Forms.RadioButton rdbFinishedUnits;
        private System.Windows.Forms.RadioButton rdbAllUnits;

        /// <summary>
        /// Builds the layout. The tree fills panel2 and uses imgMain for column icons, the Seq
        /// column starts on image 0, cmMain is the tree's context menu, and barStatus docks at the
        /// bottom for progress. The "all" radio and both state boxes start checked, so every unit
        /// is bound at first.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternUnitMain));
            this.imgMain = new System.Windows.Forms.ImageList();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.colSeq = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colRunStatuDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colVolume = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAccountDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGoodsAbbr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colCreateTimeDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnitName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoTradeStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip();
            this.tsStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSelectAllUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClonePatternRun = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCloseTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiParamSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewMovePosParam = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPatternSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPatternCreator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiShowKChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenOrderHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.miProcName = new DevExpress.XtraBars.BarStaticItem();
            this.miProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelbutton = new System.Windows.Forms.Panel();
            this.btn_barBtnOpenOrderHistory = new System.Windows.Forms.Button();
            this.btn_miShowKChart = new System.Windows.Forms.Button();
            this.btn_barBtnPatternSetting = new System.Windows.Forms.Button();
            this.btn_miParamSetting = new System.Windows.Forms.Button();
            this.btn_miCloseTradeUnit = new System.Windows.Forms.Button();
            this.btn_miStopTradeUnit = new System.Windows.Forms.Button();
            this.btn_miStartTradeUnit = new System.Windows.Forms.Button();
            this.rdbAllUnits = new System.Windows.Forms.RadioButton();
            this.rdbFinishedUnits = new System.Windows.Forms.RadioButton();
            this.rdbUnFinishedUnits = new System.Windows.Forms.RadioButton();
            this.ckbRunningUnits = new System.Windows.Forms.CheckBox();
            this.ckbWaitUnits = new System.Windows.Forms.CheckBox();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.cmMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.panelbutton.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgMain
            // 
            this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
            this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMain.Images.SetKeyName(0, "Collapse.png");
            this.imgMain.Images.SetKeyName(1, "Expand.png");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tlSpace);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(828, 515);
            this.panel2.TabIndex = 4;
            // 
            // tlSpace
            // 
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSeq,
            this.colRunStatuDesc,
            this.colGroupName,
            this.colDataType,
            this.colVolume,
            this.colAccountDesc,
            this.colGoodsCode,
            this.colGoodsAbbr,
            this.colCreateTimeDesc,
            this.colUnitName,
            this.colAutoTradeStatus});
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.ContextMenuStrip = this.cmMain;
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(828, 515);
            this.tlSpace.TabIndex = 1;
            // 
            // colSeq
            // 
            this.colSeq.AppearanceHeader.Options.UseTextOptions = true;
            this.colSeq.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSeq.Caption = "序号";
            this.colSeq.FieldName = "Seq";
            this.colSeq.ImageIndex = 0;
            this.colSeq.Name = "colSeq";
            this.colSeq.OptionsColumn.AllowEdit = false;
            this.colSeq.OptionsColumn.AllowMove = false;
            this.colSeq.OptionsColumn.FixedWidth = true;
            this.colSeq.OptionsColumn.ReadOnly = true;
            this.colSeq.OptionsFilter.AllowFilter = false;
            this.colSeq.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colSeq.Visible = true;
            this.colSeq.VisibleIndex = 0;
            this.colSeq.Width = 70;
            // 
            // colRunStatuDesc
            // 
            this.colRunStatuDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colRunStatuDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colRunStatuDesc.Caption = "状态";
            this.colRunStatuDesc.FieldName = "RunStatuDesc";
            this.colRunStatuDesc.MinWidth = 40;
            this.colRunStatuDesc.Name = "colRunStatuDesc";
            this.colRunStatuDesc.OptionsColumn.AllowEdit = false;
            this.colRunStatuDesc.OptionsColumn.AllowMove = false;
            this.colRunStatuDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colRunStatuDesc.Visible = true;
            this.colRunStatuDesc.VisibleIndex = 1;
            this.colRunStatuDesc.Width = 80;
            // 
            // colGroupName
            // 
            this.colGroupName.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroupName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroupName.Caption = "模式";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 2;
            this.colGroupName.Width = 130;
            // 
            // colDataType
            // 
            this.colDataType.AppearanceCell.Options.UseTextOptions = true;
            this.colDataType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDataType.AppearanceHeader.Options.UseTextOptions = true;
            this.colDataType.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDataType.Caption = "数据源方式";
            this.colDataType.FieldName = "PatternDataTypeDesc";
            this.colDataType.Name = "colDataType";
            this.colDataType.OptionsColumn.AllowEdit = false;
            this.colDataType.OptionsColumn.AllowMove = false;
            this.colDataType.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colDataType.Visible = true;
            this.colDataType.VisibleIndex = 3;
            this.colDataType.Width = 85;
            // 
            // colVolume
            // 
            this.colVolume.AppearanceCell.Options.UseTextOptions = true;
            this.colVolume.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colVolume.AppearanceHeader.Options.UseTextOptions = true;
            this.colVolume.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colVolume.Caption = "数量";
            this.colVolume.FieldName = "VolumeDesc";
            this.colVolume.Name = "colVolume";
            this.colVolume.OptionsColumn.AllowEdit = false;
            this.colVolume.OptionsColumn.AllowMove = false;
            this.colVolume.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colVolume.Visible = true;
            this.colVolume.VisibleIndex = 4;
            this.colVolume.Width = 70;
            // 
            // colAccountDesc
            // 
            this.colAccountDesc.AppearanceCell.Options.UseTextOptions = true;
            this.colAccountDesc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccountDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colAccountDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccountDesc.Caption = "账户-倍数";
            this.colAccountDesc.FieldName = "AccountDesc";
            this.colAccountDesc.Name = "colAccountDesc";
            this.colAccountDesc.OptionsColumn.AllowEdit = false;
            this.colAccountDesc.OptionsColumn.AllowMove = false;
            this.colAccountDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAccountDesc.Visible = true;
            this.colAccountDesc.VisibleIndex = 5;
            this.colAccountDesc.Width = 340;
            // 
            // colGoodsCode
            // 
            this.colGoodsCode.AppearanceCell.Options.UseTextOptions = true;
            this.colGoodsCode.AppearanceHeader.Options.UseTextOptions = true;
            this.colGoodsCode.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsCode.Caption = "商品";
            this.colGoodsCode.FieldName = "GoodsCode";
            this.colGoodsCode.Name = "colGoodsCode";
            this.colGoodsCode.OptionsColumn.AllowEdit = false;
            this.colGoodsCode.OptionsColumn.AllowMove = false;
            this.colGoodsCode.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsCode.Visible = true;
            this.colGoodsCode.VisibleIndex = 6;
            this.colGoodsCode.Width = 70;
            // 
            // colGoodsAbbr
            // 
            this.colGoodsAbbr.AppearanceCell.Options.UseTextOptions = true;
            this.colGoodsAbbr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsAbbr.AppearanceHeader.Options.UseTextOptions = true;
            this.colGoodsAbbr.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoodsAbbr.Caption = "名称";
            this.colGoodsAbbr.FieldName = "GoodsAbbr";
            this.colGoodsAbbr.Name = "colGoodsAbbr";
            this.colGoodsAbbr.OptionsColumn.AllowEdit = false;
            this.colGoodsAbbr.OptionsColumn.AllowMove = false;
            this.colGoodsAbbr.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGoodsAbbr.Visible = true;
            this.colGoodsAbbr.VisibleIndex = 7;
            this.colGoodsAbbr.Width = 100;
            // 
            // colCreateTimeDesc
            // 
            this.colCreateTimeDesc.AppearanceCell.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.Caption = "创建时间";
            this.colCreateTimeDesc.FieldName = "CreateTime";
            this.colCreateTimeDesc.Name = "colCreateTimeDesc";
            this.colCreateTimeDesc.OptionsColumn.AllowEdit = false;
            this.colCreateTimeDesc.OptionsColumn.AllowMove = false;
            this.colCreateTimeDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colCreateTimeDesc.Visible = true;
            this.colCreateTimeDesc.VisibleIndex = 8;
            this.colCreateTimeDesc.Width = 140;
            // 
            // colUnitName
            // 
            this.colUnitName.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitName.Caption = "编号";
            this.colUnitName.FieldName = "UnitName";
            this.colUnitName.Name = "colUnitName";
            this.colUnitName.OptionsColumn.AllowEdit = false;
            this.colUnitName.OptionsColumn.AllowMove = false;
            this.colUnitName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colUnitName.Visible = true;
            this.colUnitName.VisibleIndex = 9;
            this.colUnitName.Width = 130;
            // 
            // colAutoTradeStatus
            // 
            this.colAutoTradeStatus.AppearanceHeader.Options.UseTextOptions = true;
            this.colAutoTradeStatus.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAutoTradeStatus.Caption = "详情";
            this.colAutoTradeStatus.FieldName = "AutoTradeStatus";
            this.colAutoTradeStatus.MinWidth = 40;
            this.colAutoTradeStatus.Name = "colAutoTradeStatus";
            this.colAutoTradeStatus.OptionsColumn.AllowEdit = false;
            this.colAutoTradeStatus.OptionsColumn.AllowMove = false;
            this.colAutoTradeStatus.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAutoTradeStatus.Visible = true;
            this.colAutoTradeStatus.VisibleIndex = 10;
            this.colAutoTradeStatus.Width = 160;
            // 
            // cmMain
            // 
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStart,
            this.tsStop,
            this.toolStripSeparator1,
            this.tsmiSelectAllUnit,
            this.tsmiClonePatternRun,
            this.tsmiCloseTradeUnit,
            this.toolStripSeparator2,
            this.tsmiParamSetting,
            this.tsmiViewMovePosParam,
            this.tsmiPatternSetting,
            this.tsmiPatternCreator,
            this.toolStripSeparator3,
            this.tsmiShowKChart,
            this.tsmiOpenOrderHistory});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(161, 264);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsStart
            // 
            this.tsStart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStartTradeUnit,
            this.tsStartAllTradeUnit});
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(160, 22);
            this.tsStart.Text = "启动";
            // 
            // tsStartTradeUnit
            // 
            this.tsStartTradeUnit.Name = "tsStartTradeUnit";
            this.tsStartTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartTradeUnit.Text = "启动选中模式单元";
            this.tsStartTradeUnit.Click += new System.EventHandler(this.tsStartTradeUnit_Click);
            // 
            // tsStartAllTradeUnit
            // 
            this.tsStartAllTradeUnit.Name = "tsStartAllTradeUnit";
            this.tsStartAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartAllTradeUnit.Text = "启动全部模式单元";
            this.tsStartAllTradeUnit.Click += new System.EventHandler(this.tsStartAllTradeUnit_Click);
            // 
            // tsStop
            // 
            this.tsStop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStopTradeUnit,
            this.tsStopAllTradeUnit});
            this.tsStop.Name = "tsStop";
            this.tsStop.Size = new System.Drawing.Size(160, 22);
            this.tsStop.Text = "停止";
            // 
            // tsStopTradeUnit
            // 
            this.tsStopTradeUnit.Name = "tsStopTradeUnit";
            this.tsStopTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopTradeUnit.Text = "停止选中模式单元";
            this.tsStopTradeUnit.Click += new System.EventHandler(this.tsStopTradeUnit_Click);
            // 
            // tsStopAllTradeUnit
            // 
            this.tsStopAllTradeUnit.Name = "tsStopAllTradeUnit";
            this.tsStopAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopAllTradeUnit.Text = "停止全部模式单元";
            this.tsStopAllTradeUnit.Click += new System.EventHandler(this.tsStopAllTradeUnit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
            // 
            // tsmiSelectAllUnit
            // 
            this.tsmiSelectAllUnit.Name = "tsmiSelectAllUnit";
            this.tsmiSelectAllUnit.Size = new System.Drawing.Size(160, 22);
            this.tsmiSelectAllUnit.Text = "选择可启动单元";
            this.tsmiSelectAllUnit.Click += new System.EventHandler(this.tsmiSelectAllUnit_Click);
            // 
            // tsmiClonePatternRun
            // 
            this.tsmiClonePatternRun.Name = "tsmiClonePatternRun";
            this.tsmiClonePatternRun.Size = new System.Drawing.Size(160, 22);
            this.tsmiClonePatternRun.Text = "复制模式运行";
            this.tsmiClonePatternRun.Click += new System.EventHandler(this.tsmiClonePatternRun_Click);
            // 
            // tsmiCloseTradeUnit
            // 
            this.tsmiCloseTradeUnit.Name = "tsmiCloseTradeUnit";
            this.tsmiCloseTradeUnit.Size = new System.Drawing.Size(160, 22);
            this.tsmiCloseTradeUnit.Text = "删除模式单元";
            this.tsmiCloseTradeUnit.Click += new System.EventHandler(this.tsmiCloseTradeUnit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(157, 6);
            // 
            // tsmiParamSetting
            // 
            this.tsmiParamSetting.Name = "tsmiParamSetting";
            this.tsmiParamSetting.Size = new System.Drawing.Size(160, 22);
            this.tsmiParamSetting.Text = "参数设置";
            this.tsmiParamSetting.Click += new System.EventHandler(this.tsmiParamSetting_Click);
            // 
            // tsmiViewMovePosParam
            // 
            this.tsmiViewMovePosParam.Name = "tsmiViewMovePosParam";
            this.tsmiViewMovePosParam.Size = new System.Drawing.Size(160, 22);
            this.tsmiViewMovePosParam.Text = "查看委托数量";
            this.tsmiViewMovePosParam.Click += new System.EventHandler(this.tsmiViewMovePosParam_Click);
            // 
            // tsmiPatternSetting
            // 
            this.tsmiPatternSetting.Name = "tsmiPatternSetting";
            this.tsmiPatternSetting.Size = new System.Drawing.Size(160, 22);
            this.tsmiPatternSetting.Text = "模式属性";
            this.tsmiPatternSetting.Click += new System.EventHandler(this.tsmiPatternSetting_Click);
            // 
            // tsmiPatternCreator
            // 
            this.tsmiPatternCreator.Name = "tsmiPatternCreator";
            this.tsmiPatternCreator.Size = new System.Drawing.Size(160, 22);
            this.tsmiPatternCreator.Text = "模式生成";
            this.tsmiPatternCreator.Click += new System.EventHandler(this.tsmiPatternCreator_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(157, 6);
            // 
            // tsmiShowKChart
            // 
            this.tsmiShowKChart.Name = "tsmiShowKChart";
            this.tsmiShowKChart.Size = new System.Drawing.Size(160, 22);
            this.tsmiShowKChart.Text = "打开K线";
            this.tsmiShowKChart.Click += new System.EventHandler(this.tsmiShowKChart_Click);
            // 
            // tsmiOpenOrderHistory
            // 
            this.tsmiOpenOrderHistory.Name = "tsmiOpenOrderHistory";
            this.tsmiOpenOrderHistory.Size = new System.Drawing.Size(160, 22);
            this.tsmiOpenOrderHistory.Text = "成交K线";
            this.tsmiOpenOrderHistory.Click += new System.EventHandler(this.tsmiOpenOrderHistory_Click);
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barStatus});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.miProcName,
            this.miProgress});
            this.barManager.MaxItemId = 33;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            // 
            // barStatus
            // 
            this.barStatus.BarName = "barStatus";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miProcName),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miProgress, "", false, true, true, 256)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableClose = true;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawBorder = false;
            this.barStatus.Text = "barStatus";
            this.barStatus.Visible = false;
            // 
            // miProcName
            // 
            this.miProcName.Caption = "正在加载模式单元";
            this.miProcName.Id = 26;
            this.miProcName.Name = "miProcName";
            // 
            // miProgress
            // 
            this.miProgress.Caption = "任务进度";
            this.miProgress.Edit = this.repositoryItemProgressBar1;
            this.miProgress.Id = 28;
            this.miProgress.Name = "miProgress";
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(828, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 543);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(828, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 543);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(828, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 543);
            // 
            // panelbutton
            // 
            this.panelbutton.Controls.Add(this.ckbWaitUnits);
            this.panelbutton.Controls.Add(this.ckbRunningUnits);
            this.panelbutton.Controls.Add(this.rdbUnFinishedUnits);
            this.panelbutton.Controls.Add(this.rdbFinishedUnits);
            this.panelbutton.Controls.Add(this.rdbAllUnits);
            this.panelbutton.Controls.Add(this.btn_barBtnOpenOrderHistory);
            this.panelbutton.Controls.Add(this.btn_miShowKChart);
            this.panelbutton.Controls.Add(this.btn_barBtnPatternSetting);
            this.panelbutton.Controls.Add(this.btn_miParamSetting);
            this.panelbutton.Controls.Add(this.btn_miCloseTradeUnit);
            this.panelbutton.Controls.Add(this.btn_miStopTradeUnit);
            this.panelbutton.Controls.Add(this.btn_miStartTradeUnit);
            this.panelbutton.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelbutton.Location = new System.Drawing.Point(0, 0);
            this.panelbutton.Name = "panelbutton";
            this.panelbutton.Size = new System.Drawing.Size(828, 28);
            this.panelbutton.TabIndex = 2;
            // 
            // btn_barBtnOpenOrderHistory
            // 
            this.btn_barBtnOpenOrderHistory.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_barBtnOpenOrderHistory.Location = new System.Drawing.Point(698, 3);
            this.btn_barBtnOpenOrderHistory.Name = "btn_barBtnOpenOrderHistory";
            this.btn_barBtnOpenOrderHistory.Size = new System.Drawing.Size(66, 23);
            this.btn_barBtnOpenOrderHistory.TabIndex = 9;
            this.btn_barBtnOpenOrderHistory.Text = "成交K线";
            this.btn_barBtnOpenOrderHistory.UseVisualStyleBackColor = true;
            // 
            // btn_miShowKChart
            // 
            this.btn_miShowKChart.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_miShowKChart.Location = new System.Drawing.Point(626, 3);
            this.btn_miShowKChart.Name = "btn_miShowKChart";
            this.btn_miShowKChart.Size = new System.Drawing.Size(66, 23);
            this.btn_miShowKChart.TabIndex = 8;
            this.btn_miShowKChart.Text = "打开K线";
            this.btn_miShowKChart.UseVisualStyleBackColor = true;
            // 
            // btn_barBtnPatternSetting
            // 
            this.btn_barBtnPatternSetting.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_barBtnPatternSetting.Location = new System.Drawing.Point(554, 3);
            this.btn_barBtnPatternSetting.Name = "btn_barBtnPatternSetting";
            this.btn_barBtnPatternSetting.Size = new System.Drawing.Size(66, 23);
            this.btn_barBtnPatternSetting.TabIndex = 7;
            this.btn_barBtnPatternSetting.Text = "模式属性";
            this.btn_barBtnPatternSetting.UseVisualStyleBackColor = true;
            // 
            // btn_miParamSetting
            // 
            this.btn_miParamSetting.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_miParamSetting.Location = new System.Drawing.Point(482, 3);
            this.btn_miParamSetting.Name = "btn_miParamSetting";
            this.btn_miParamSetting.Size = new System.Drawing.Size(66, 23);
            this.btn_miParamSetting.TabIndex = 5;
            this.btn_miParamSetting.Text = "参数设置";
            this.btn_miParamSetting.UseVisualStyleBackColor = true;
            // 
            // btn_miCloseTradeUnit
            // 
            this.btn_miCloseTradeUnit.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_miCloseTradeUnit.Location = new System.Drawing.Point(430, 3);
            this.btn_miCloseTradeUnit.Name = "btn_miCloseTradeUnit";
            this.btn_miCloseTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miCloseTradeUnit.TabIndex = 4;
            this.btn_miCloseTradeUnit.Text = "删除";
            this.btn_miCloseTradeUnit.UseVisualStyleBackColor = true;
            // 
            // btn_miStopTradeUnit
            // 
            this.btn_miStopTradeUnit.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_miStopTradeUnit.Location = new System.Drawing.Point(378, 3);
            this.btn_miStopTradeUnit.Name = "btn_miStopTradeUnit";
            this.btn_miStopTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miStopTradeUnit.TabIndex = 2;
            this.btn_miStopTradeUnit.Text = "停止";
            this.btn_miStopTradeUnit.UseVisualStyleBackColor = true;
            // 
            // btn_miStartTradeUnit
            // 
            this.btn_miStartTradeUnit.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btn_miStartTradeUnit.Location = new System.Drawing.Point(326, 3);
            this.btn_miStartTradeUnit.Name = "btn_miStartTradeUnit";
            this.btn_miStartTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miStartTradeUnit.TabIndex = 1;
            this.btn_miStartTradeUnit.Text = "启动";
            this.btn_miStartTradeUnit.UseVisualStyleBackColor = true;
            // 
            // rdbAllUnits
            // 
            this.rdbAllUnits.AutoSize = true;
            this.rdbAllUnits.Checked = true;
            this.rdbAllUnits.Location = new System.Drawing.Point(3, 7);
            this.rdbAllUnits.Name = "rdbAllUnits";
            this.rdbAllUnits.Size = new System.Drawing.Size(47, 16);
            this.rdbAllUnits.TabIndex = 10;
            this.rdbAllUnits.TabStop = true;
            this.rdbAllUnits.Text = "全部";
            this.rdbAllUnits.UseVisualStyleBackColor = true;
            // 
            // rdbFinishedUnits
            // 
            this.rdbFinishedUnits.AutoSize = true;
            this.rdbFinishedUnits.Location = new System.Drawing.Point(55, 7);
            this.rdbFinishedUnits.Name = "rdbFinishedUnits";
            this.rdbFinishedUnits.Size = new System.Drawing.Size(59, 16);
            this.rdbFinishedUnits.TabIndex = 11;
            this.rdbFinishedUnits.Text = "已完成";
            this.rdbFinishedUnits.UseVisualStyleBackColor = true;
            // 
            // rdbUnFinishedUnits
            // 
            this.rdbUnFinishedUnits.AutoSize = true;
            this.rdbUnFinishedUnits.Location = new System.Drawing.Point(120, 7);
            this.rdbUnFinishedUnits.Name = "rdbUnFinishedUnits";
            this.rdbUnFinishedUnits.Size = new System.Drawing.Size(71, 16);
            this.rdbUnFinishedUnits.TabIndex = 12;
            this.rdbUnFinishedUnits.Text = "未完成：";
            this.rdbUnFinishedUnits.UseVisualStyleBackColor = true;
            // 
            // ckbRunningUnits
            // 
            this.ckbRunningUnits.AutoSize = true;
            this.ckbRunningUnits.Checked = true;
            this.ckbRunningUnits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbRunningUnits.Location = new System.Drawing.Point(195, 7);
            this.ckbRunningUnits.Name = "ckbRunningUnits";
            this.ckbRunningUnits.Size = new System.Drawing.Size(60, 16);
            this.ckbRunningUnits.TabIndex = 13;
            this.ckbRunningUnits.Text = "运行中";
            this.ckbRunningUnits.UseVisualStyleBackColor = true;
            // 
            // ckbWaitUnits
            // 
            this.ckbWaitUnits.AutoSize = true;
            this.ckbWaitUnits.Checked = true;
            this.ckbWaitUnits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbWaitUnits.Location = new System.Drawing.Point(262, 7);
            this.ckbWaitUnits.Name = "ckbWaitUnits";
            this.ckbWaitUnits.Size = new System.Drawing.Size(60, 16);
            this.ckbWaitUnits.TabIndex = 14;
            this.ckbWaitUnits.Text = "待运行";
            this.ckbWaitUnits.UseVisualStyleBackColor = true;
            // 
            // PatternUnitMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelbutton);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PatternUnitMain";
            this.Size = new System.Drawing.Size(828, 572);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.cmMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.panelbutton.ResumeLayout(false);
            this.panelbutton.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion 组件设计
    }
}
