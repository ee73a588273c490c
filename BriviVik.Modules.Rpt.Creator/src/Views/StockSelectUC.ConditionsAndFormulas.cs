/*
 * Handles the user events of the stock-picking screen. It covers editing and inserting formulas
 * for the pick-stock, report and pick-time lists, editing the group and selection expressions
 * through dialogs, managing the condition grid, and keeping a three-level formula tree in step
 * with ControlModel.TacticList. In the tree, level 0 holds group nodes, level 1 holds formula
 * nodes tagged with a CTacticSetting, and level 2 holds plot-line nodes tagged with a
 * CTacticsLineType; the delete, edit and double-click handlers branch on that level. OnLoad wires
 * the model callbacks, binding sources, tree and saved panel widths once, and Cleanup undoes that
 * wiring, saves state and drops ControlModel. After Cleanup the timer handler does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Rpt.Views.StockSelect;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 选股主页面
    /// </summary>
    public partial class StockSelectUC : BaseUserControl, ICleanup
    {
        #region UI事件

        #region 选股公式列表事件
        /// <summary>
        /// 删除选股公式
        /// </summary>
        private void BtPickStockStrategyRemove_Click(object sender, EventArgs e)
        {
            // Deletion acts on whatever the view model tracks as its current tactic; the button
            // passes no command parameter.
            ControlModel.PickStockTacticItemsVM.DeleteCommand.Execute(null);
        }

        /// <summary>
        /// 编辑选股公式
        /// </summary>
        private void BtPickStockStrategyEdit_Click(object sender, EventArgs e)
        {
            // Every step of the chain is null-conditional, so with no model or no current tactic
            // ShowTacticEdit receives null and returns without showing anything.
            ShowTacticEdit(ControlModel?.PickStockTacticItemsVM.CurrentTactic?.DataObject?.Tactic);
        }

        /// <summary>
        /// 新增选股公式
        /// </summary>
        private void insertPickStockStrategyService_Inserted(object sender, InsertedEventArgs e)
        {
            // The three Inserted handlers differ only in which list view model receives the items,
            // and all of them do nothing once ControlModel has been cleared.
            if (null != ControlModel)
            {
                checkInsertTactics(e, ControlModel.PickStockTacticItemsVM);
            }
        }

        /// <summary>
        /// 新增报告公式
        /// </summary>
        private void insertReportStrategyService_Inserted(object sender, InsertedEventArgs e)
        {
            if (null != ControlModel)
            {
                checkInsertTactics(e, ControlModel.ReportTacticItemsVM);
            }
        }

        /// <summary>
        /// 新增折线公式
        /// </summary>
        private void insertPickTimeStrategyService_Inserted(object sender, InsertedEventArgs e)
        {
            if (null != ControlModel)
            {
                checkInsertTactics(e, ControlModel.PickTimeTacticItemsVM);
            }
        }

        /// <summary>
        /// 新增公式
        /// </summary>
        private void checkInsertTactics(InsertedEventArgs e, TacticParamItemsViewModel vm)
        {
            // An insert event with a null or empty item list leaves the target list untouched.
            if (null != e.InsertTacticItems && e.InsertTacticItems.Count > 0)
            {
                //获取插入的公式
                vm.AddTactics(e.InsertTacticItems);
            }
        }

        #endregion

        #region 成份股分组事件
        /// <summary>
        /// 双击
        /// </summary>
        private void TbGroupBDS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // With zero group settings the dialog is not opened, and only a notice is shown.
            if (0 == ControlModel.GroupSettings.Count)
            {
                MessageBox.Show("请先添加选股分组", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The dialog starts from a fresh parser and the current group expression, and its
            // ResultStr is read back only after OK.
            var parse = new StockSelectGroupParseUC(ControlModel.GetNewGroupParser(), ControlModel.DataModel.GroupExpression);

            var option = new FormOptions("编辑分组板块计算表达式")
            {
                ShowDialog = true,
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                MininumSize = parse.MinimumSize,
                FormSize = parse.Size,
                NoResize = true,
                Owner = FindForm(),
            };

            // Any result other than OK leaves DataModel.GroupExpression unchanged.
            if (DialogResult.OK != ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(parse, option))
                return;
            ControlModel.DataModel.GroupExpression = parse.ResultStr;
        }

        /// <summary>
        /// 双击
        /// </summary>
        private void TbSelectBDS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // This dialog is gated on IsGroupSettingEnable, and it also needs the current group to
            // hold at least one condition before its parser is built.
            if (!ControlModel.IsGroupSettingEnable)
            {
                MessageBox.Show("请先添加选股分组", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (0 == ControlModel.CurrentGroup.ConditionSettings.Count)
            {
                MessageBox.Show("请先添加指标条件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The parser is created for CurrentGroup, and the result is written back to that same
            // group's SelectStockExpression.
            var parse = new StockSelectExpressionParseUC(ControlModel.GetNewPickParser(ControlModel.CurrentGroup), ControlModel.CurrentGroup.SelectStockExpression);

            var option = new FormOptions("编辑选股表达式")
            {
                ShowDialog = true,
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                MininumSize = parse.MinimumSize,
                FormSize = parse.Size,
                NoResize = true,
                Owner = FindForm(),
            };

            if (DialogResult.OK != ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(parse, option))
                return;
            ControlModel.CurrentGroup.SelectStockExpression = parse.ResultStr;
            m_BsGroup.ResetBindings(false); // Mono's binding does not follow the group's PropertyChanged
        }
        #endregion

        #region 选股条件列表事件
        /// <summary>
        /// 删除指标条件
        /// </summary>
        private void BtConditionRemove_Click(object sender, EventArgs e)
        {
            // Maps every selected grid row handle to its bound condition object, so several rows
            // can be removed in one call.
            var rows = gvConditions.GetSelectedRows()
                .Select(c =>
                {
                    return gvConditions.GetRow(c) as CSelectStockConditionSetting;
                }).ToList();

            // With no selected rows the user is asked to pick one, and nothing is removed.
            if (0 == rows.Count)
            {
                MessageBox.Show("请选择要删除的指标条件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ControlModel.RemoveCondition(rows);
        }

        /// <summary>
        /// 选中
        /// </summary>
        private void GvConditions_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // A left click in the delete column removes only that row's condition and returns, so
            // it never also runs the tree synchronisation below.
            if (e.Column == colConditionBuyDelete)
            {
                //删除单行条件
                var data = gvConditions.GetRow(e.RowHandle) as CSelectStockConditionSetting;
                if (null != data)
                {
                    ControlModel.RemoveCondition(new List<CSelectStockConditionSetting> { data });
                    m_BsGroup.ResetBindings(false); // Mono's binding does not follow the group's PropertyChanged
                }
                return;
            }
            // A click count above one on any other column moves the formula tree's selection to
            // the condition's formula or plot.
            if (e.Clicks > 1)
            {
                onConditionsFocusedRowChanged();
            }
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        private void BtPlotParamSetting_Click(object sender, EventArgs e)
        {
            // The group's ConditionTactics is refreshed before it is inspected, so the parameter
            // check and the dialog both work on the refreshed list.
            ControlModel.RefreshConditionTactics(ControlModel.CurrentGroup, false);
            // If no tactic has any parameter there is nothing to edit, so only a notice is shown.
            if (!ControlModel.CurrentGroup.ConditionTactics.Exists(c => c.Parameters.Count > 0))
            {
                MessageBox.Show("不存在可设置参数的公式", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var newParams = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamSettingUC(FindForm(), btPlotParamSetting.Text, ControlModel.CurrentGroup.ConditionTactics, true);
            // A null result leaves ConditionTactics as it was; otherwise the returned list
            // replaces the group's ConditionTactics wholesale.
            if (null == newParams)
                return;
            ControlModel.CurrentGroup.ConditionTactics = newParams;
        }

        /// <summary>
        /// 刷新指标公式
        /// </summary>
        private void BtRefreshFuncs_Click(object sender, EventArgs e)
        {
            // The tree is emptied before TacticList is replaced, because LoadTreeTactic only
            // appends nodes and would otherwise duplicate every formula.
            tvFuncs.Nodes.Clear();
            ControlModel.TacticList = ServiceLocator.Current.GetInstance<IModuleService>().GetNewTacticSettings(ControlModel.TacticList, false);
            LoadTreeTactic();
        }

        /// <summary>
        /// 添加指标公式
        /// </summary>
        private void BtAddFunc_Click(object sender, EventArgs e)
        {
            // Chosen items come back through the insertStrategyService_Inserted callback passed
            // here, not as a return value.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertStrategyService_Inserted, true, true, false);
        }

        /// <summary>
        /// 新增指标公式
        /// </summary>
        private void insertStrategyService_Inserted(object sender, InsertedEventArgs e)
        {
            // Nothing happens without a model or with a null or empty insert list.
            if (null == ControlModel || null == e.InsertTacticItems || e.InsertTacticItems.Count < 1)
                return;

            var added = new List<CTacticSetting>();
            var comparer = new CNativeStrategyKeyComparer();
            // Each new item is added to TacticList inside the loop, so the existence check also
            // catches a formula repeated within the same batch. For example, inserting A, A, B
            // into a list that already holds B adds only the first A.
            foreach (var item in e.InsertTacticItems)
            {
                //已存在的公式不重复添加
                if (ControlModel.TacticList.Exists(c => comparer.Equals(item.NativeStrategyKey, c.Master.NativeStrategyKey)))
                    continue;

                var setting = new CTacticSetting(item, true);
                ControlModel.TacticList.Add(setting);
                added.Add(setting);
            }

            // Only the newly added settings are put into the tree, expanded so they are visible,
            // and the config is saved only when something was added.
            if (added.Count > 0)
            {
                AddNodes(added, true);
                ControlModel.SaveTacticsToConfig();
            }
        }

        /// <summary>
        /// 列名显示值
        /// </summary>
        private void GvConditions_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == colPlotSeq)
            {
                // The sequence column shows GetSeqDesc's text for the stored integer instead of
                // the raw number.
                e.DisplayText = CSelectStockConditionSetting.GetSeqDesc((int)e.Value);
            }
        }
        #endregion

        #region 刷新/加载/编辑/删除指标公式
        /// <summary>
        /// 加载公式列表
        /// </summary>
        private void LoadTree()
        {
            // The tree and button handlers are attached here, so calling this more than once would
            // attach them again.
            LoadTreeTactic();
            // HideSelection is turned off so the selected formula stays highlighted while focus is
            // elsewhere, such as in the condition grid.
            tvFuncs.HideSelection = false;
            // OwnerDrawText sends node text drawing to TvFuncs_DrawNode, which paints only
            // selected nodes itself.
            tvFuncs.DrawMode = TreeViewDrawMode.OwnerDrawText;
            tvFuncs.DrawNode += TvFuncs_DrawNode;
            tvFuncs.NodeMouseDoubleClick += TvFuncs_NodeMouseDoubleClick;
            tvFuncs.KeyDown += TvFuncs_KeyDown;
            btDeleteFunc.Click += BtDeleteFunc_Click;
            btEditFunc.Click += BtEditFunc_Click;
        }

        /// <summary>
        /// 绘制选中公式行
        /// </summary>
        private void TvFuncs_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Selected nodes get a solid blue fill over the node bounds and white text. The text
            // rectangle is e.Bounds widened by 2 pixels on each side, so a 100-wide rectangle at
            // x=20 becomes 104 wide at x=18.
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                using (var br = new SolidBrush(Color.FromArgb(0, 120, 215)))
                {
                    e.Graphics.FillRectangle(br, e.Node.Bounds);
                }
                e.Graphics.DrawString(e.Node.Text, e.Node.NodeFont ?? e.Node.TreeView.Font, Brushes.White, Rectangle.Inflate(e.Bounds, 2, 0));
                return;
            }
            // Unselected nodes fall back to default drawing.
            e.DrawDefault = true;
        }

        /// <summary>
        /// 编辑公式
        /// </summary>
        private void BtEditFunc_Click(object sender, EventArgs e)
        {
            var node = tvFuncs.SelectedNode;
            // Group nodes at level 0 carry an enum tag rather than a CTacticSetting, so with a
            // group selected, or no selection, nothing happens.
            if (null == node || 0 == node.Level)
            {
                return;
            }
            // A plot node edits its parent formula, so both level 1 and level 2 end at the
            // formula's CTacticSetting.
            if (2 == node.Level)
            {
                node = node.Parent;
            }
            ShowTacticEdit((node.Tag as CTacticSetting)?.Master);
        }

        /// <summary>
        /// 删除公式
        /// </summary>
        private void BtDeleteFunc_Click(object sender, EventArgs e)
        {
            var node = tvFuncs.SelectedNode;
            if (null == node)
                return;

            // Collects the formula nodes to delete: every child of a selected group, the selected
            // formula itself, or the parent formula of a selected plot. Deleting a plot therefore
            // removes its whole formula.
            var list = new List<TreeNode>();
            switch (node.Level)
            {
                case 0:
                    foreach (TreeNode child in node.Nodes)
                    {
                        list.Add(child);
                    }
                    break;
                case 1:
                    list.Add(node);
                    break;
                default:
                    list.Add(node.Parent);
                    break;
            }
            //确认删除分组下公式
            if (0 == node.Level && list.Count > 0)
            {
                // Only deleting a group that has formulas asks for confirmation, and
                // list[0].Parent is that group node. An empty group skips the prompt and is
                // removed directly.
                if (DialogResult.OK != MessageBox.Show($"确认删除分组{list[0].Parent.Text}及该分组下所有指标公式？", "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
            }
            // Each formula is dropped from TacticList through its Tag and detached from the tree.
            // The group node itself is removed afterwards, and only when it was the selection.
            list.ForEach(x =>
            {
                ControlModel.TacticList.Remove(x.Tag as CTacticSetting);
                x.Remove();
            });
            //分组节点选中删除则自己删除
            if (0 == node.Level)
            {
                node.Remove();
            }
            // The config is saved on every delete path, including when only an empty group node
            // was removed.
            ControlModel.SaveTacticsToConfig();
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        private void TvFuncs_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key reuses the button handler, so it follows the same level rules and
            // confirmation.
            if (e.KeyCode != Keys.Delete)
                return;
            BtDeleteFunc_Click(sender, e);
        }

        /// <summary>
        /// 双击节点
        /// </summary>
        private void TvFuncs_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only plot nodes at level 2 add conditions; double clicks on group or formula nodes
            // are ignored here.
            if (e.Node == null || e.Node.Level != 2)
                return;

            if (!ControlModel.IsGroupSettingEnable)
            {
                MessageBox.Show("请先添加选股分组", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var strategy = e.Node.Parent.Tag as CTacticSetting;
            var plot = e.Node.Tag as CTacticsLineType;
            // A condition matches when its left value has the same strategy code, author and plot
            // code, so a plot is not added twice to one group.
            var index = ControlModel.CurrentGroup.ConditionSettings.FindIndex(c => c.LeftValue.EqualStrategyPlot(strategy.StrategyCode, strategy.Master.Author, plot.Code));

            //添加新条件
            if (0 > index)
            {
                ControlModel.AddCondition(strategy, plot);
                m_BsGroup.ResetBindings(false); // Mono's binding does not follow the group's PropertyChanged
                // The new row's index is taken as the last one, which holds as long as
                // AddCondition appends. With three existing conditions, the new one is focused at
                // index 3.
                index = ControlModel.CurrentGroup.ConditionSettings.Count - 1;
            }
            // Focusing the row, new or existing, shows which condition the plot maps to.
            gvConditions.FocusedRowHandle = index;
        }

        /// <summary>
        /// 条件表当前节点修改
        /// </summary>
        private void onConditionsFocusedRowChanged()
        {
            // Syncs the formula tree to the focused condition. The current tree selection is kept
            // when it already names the condition's strategy, author and plot; otherwise the tree
            // is searched.
            var data = gvConditions.GetFocusedRow() as CSelectStockConditionSetting;
            if (null == data)
                return;

            // Starts from the current selection so the search can be skipped when it already
            // matches.
            var focusedNode = tvFuncs.SelectedNode;
            //获取节点
            void tryGetNode()
            {
                // The search walks each group's formula nodes and takes the first formula whose
                // strategy and author match. It narrows to that formula's plot node when
                // string.Compare of PlotName and the plot code returns 0, and keeps the formula
                // node when no plot matches.
                focusedNode = null;
                foreach (var groupNode in tvFuncs.Nodes)
                {
                    foreach (TreeNode node in ((TreeNode)groupNode).Nodes)
                    {
                        var tactic = node.Tag as CTacticSetting;
                        if (data.LeftValue.EqualStrategy(tactic.StrategyCode, tactic.Master.Author))
                        {
                            focusedNode = node;
                            foreach (TreeNode plotNode in node.Nodes)
                            {
                                var plot = plotNode.Tag as CTacticsLineType;
                                if (0 == string.Compare(data.LeftValue.PlotName, plot.Code))
                                {
                                    focusedNode = plotNode;
                                    return;
                                }
                            }
                            return;
                        }
                    }
                }
            }

            //节点存在则不处理
            if (null != focusedNode)
            {
                // Only a selected plot node can already match; a selected formula or group always
                // leads to the search.
                if (2 == focusedNode.Level)
                {
                    var strategy = focusedNode.Parent.Tag as CTacticSetting;
                    var plot = focusedNode.Tag as CTacticsLineType;

                    if (data.LeftValue.EqualStrategyPlot(strategy.StrategyCode, strategy.Master.Author, plot.Code))
                        return;
                }
            }
            tryGetNode();

            // If nothing matches, or the search lands on the node already selected, the tree is
            // left as is; otherwise all nodes are collapsed before the match is selected.
            if (null == focusedNode || focusedNode == tvFuncs.SelectedNode)
                return;
            tvFuncs.CollapseAll();
            tvFuncs.SelectedNode = focusedNode;
        }

        /// <summary>
        /// 加载常量
        /// </summary>
        private void LoadTreeConstNum()
        {
            // The root node's Tag records its kind: Number here, and Strategy for formula groups.
            var tn = new TreeNode("常量");
            tn.Tag = EConditionFunctionType.Number;
            tvFuncs.Nodes.Add(tn);
        }

        /// <summary>
        /// 加载挂接公式
        /// </summary>
        private void LoadTreeTactic()
        {
            // Appends nodes without clearing the tree, and AddNodes sorts the TacticList passed in
            // place.
            AddNodes(ControlModel.TacticList, false);
        }

        /// <summary>
        /// 获取或添加组节点
        /// </summary>
        private TreeNode GetOrAddGroupNode(CFuncModel func)
        {
            // Group nodes are matched by exact text against GetGroupName, so formulas sharing a
            // group name share one root node.
            var groupName = func.GetGroupName();
            for (var i = 0; i < tvFuncs.Nodes.Count; i++)
            {
                TreeNode node = tvFuncs.Nodes[i];
                if (node.Text.Equals(groupName))
                {
                    return node;
                }
            }
            var groupNode = new TreeNode(groupName);
            groupNode.Tag = EConditionFunctionType.Strategy;
            // The group named by this literal is inserted at the top, while other new groups are
            // appended in the order they are first met.
            if (groupName.Equals("指标公式"))
            {
                tvFuncs.Nodes.Insert(0, groupNode);
            }
            else
            {
                tvFuncs.Nodes.Add(groupNode);
            }
            return groupNode;
        }

        /// <summary>
        /// 添加公式列表
        /// </summary>
        private void AddNodes(List<CTacticSetting> items, bool expend)
        {
            if (null == items || items.Count < 1)
                return;
            // Sorts the caller's list in place by GroupNameDesc, so group nodes are created in
            // that order. List.Sort is not stable, so formulas with equal keys may change relative
            // order.
            items.Sort(delegate (CTacticSetting a, CTacticSetting b) { return a.Master.GroupNameDesc.CompareTo(b.Master.GroupNameDesc); });
            foreach (var func in items)
            {
                var groupNode = GetOrAddGroupNode(func.Master);
                var funcNode = new TreeNode(func.Master.NameDesc) { Tag = func };
                groupNode.Nodes.Add(funcNode);

                // Each line of the formula becomes a child node labelled with its code and tagged
                // with its CTacticsLineType.
                foreach (var item in func.Lines)
                {
                    var plottNode = new TreeNode(item.Code) { Tag = item };
                    funcNode.Nodes.Add(plottNode);
                }

                // Expansion happens only when requested, as for newly inserted items. A formula
                // with no lines stays collapsed, and its group is expanded only if it was not
                // already.
                if (expend)
                {
                    if (func.Lines.Count > 0)
                        funcNode.Expand();
                    if (!groupNode.IsExpanded)
                        groupNode.Expand();
                }
            }
        }

        /// <summary>
        /// 编辑公式
        /// </summary>
        private void ShowTacticEdit(CFuncModel func)
        {
            if (null == func)
            {
                return;
            }

            // Editing is refused, in this order, for signed formulas, formulas the manager service
            // cannot return, and formulas with empty or invisible source; only after these checks
            // is the editor opened.
            if (func.Verify)
            {
                MessageBox.Show($"签名公式:{func.Code}不支持编辑！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The lookup uses code and author, the same pair the editor is opened with.
            var strategy = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy(func.Code, true, func.Author);
            if (null == strategy)
            {
                MessageBox.Show($"公式:{func.Code}不存在，无法编辑，请删除！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (strategy.IsSrcCodeEmpty)
            {
                MessageBox.Show($"无源码公式:{func.Code}不支持编辑！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (strategy.IsSrcCodeInvisible)
            {
                MessageBox.Show($"密文源码公式:{func.Code}不支持编辑！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticEditor(func.Code, func.Author, false);
        }
        #endregion

        /// <summary>
        /// 加载数据
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // m_loaded makes the wiring below run once per instance even if OnLoad runs again, so
            // handlers and callbacks are not attached twice.
            if (m_loaded)
                return;

            m_BsVM.DataSource = ControlModel;

            // InitWidths applies the saved widths before it attaches its SizeChanged handlers, so
            // restoring them does not trigger a config save.
            InitWidths();
            setPickStockStrategyVisible(ControlModel.LastConfig.IsShowPickStockStrategy);

            btShowPIckStock.Click += BtShowPIckStock_Click;
            btShowPIckStock.Paint += BtShowPIckStock_Paint;

            // The callbacks are set before ResetResultColumns and ResetReportColumns run, so the
            // model can call back into the view from here on; Cleanup clears each of them.
            ControlModel.StatuChangedAction = OnStatuChanged;
            ControlModel.GroupStatuChangedAction = OnGroupStatuChanged;
            ControlModel.ResetResultColAction = ResetResultColumns;
            ControlModel.ResetResultColFilterAction = ResetResultColumnFilter;
            ResetResultColumns();
            ControlModel.ResetReportColAction = ResetReportColumns;
            ControlModel.ShowConfirmDirectFunc = showConfirmWorkDirect;
            ResetReportColumns();
            ControlModel.SelectCustomPageAction = SelectCustomPlanPage;
            ControlModel.ResetDataModelAction = OnResetDataModel;
            ControlModel.ResetBindGroupAction = OnResetBindGroup;
            ControlModel.GetOutPutDataTableFunc = getOutPutDataTable;
            ControlModel.GetOutPutDataTableCountFunc = getOutPutDataTableRowsCount;
            ControlModel.GetReportDataTableFunc = getReportDataTable;

            // The data and group binding sources attach to the model's DataModel and BindGroup
            // before the tree and the other bindings load.
            m_BsData.DataSource = ControlModel.DataModel;
            m_BsGroup.DataSource = ControlModel.BindGroup;

            LoadTree();
            BindData();
            AttachEventForThirdBlocksCtrls();
            // The application-wide ThreadWork event is subscribed last here and detached first in
            // Cleanup.
            AppConfig.Instance.ThreadWork += Instance_ThreadWork;

            m_loaded = true;
        }

        private void Instance_ThreadWork(object sender, EventArgs e)
        {
            // Once Cleanup sets m_unload the timer check is skipped, and the null-conditional
            // covers a ControlModel that has already been cleared.
            if (!m_unload)
            {
                ControlModel?.CheckTimerPick();
            }
        }

        private void BtShowPIckStock_Paint(object sender, PaintEventArgs e)
        {
            if (null == ControlModel) return;

            // One of two stored point sets is chosen by whether the settings panel is visible, and
            // the shared pen field is recoloured on each paint.
            Point[] ps = tlpPickStockSettings.Visible ? m_pickStockVisiblePoints : m_pickStockUnVisiblePoints;
            pen.Color = Color.Black;

            using (var brush = new SolidBrush(Color.Black))
            {
                e.Graphics.FillPolygon(brush, ps);
                e.Graphics.DrawPolygon(pen, ps);
            }
        }

        private void BtShowPIckStock_Click(object sender, EventArgs e)
        {
            // Toggles from the saved flag rather than from the panel's own Visible value.
            setPickStockStrategyVisible(!ControlModel.LastConfig.IsShowPickStockStrategy);
        }

        private void setPickStockStrategyVisible(bool visible)
        {
            var vm = ControlModel?.LastConfig;
            if (null == vm) return;

            // The chained assignment keeps the config flag and the panel's visibility equal.
            tlpPickStockSettings.Visible = vm.IsShowPickStockStrategy = visible;
            toolTipController.SetToolTip(btShowPIckStock, visible ? "隐藏选股公式" : "显示选股公式");
        }

        private void InitWidths()
        {
            var vm = ControlModel?.LastConfig;
            if (null == vm) return;

            // A negative saved width is skipped and the designer width is kept; zero or more is
            // applied as is.
            if (vm.PlansWidth >= 0)
            {
                tlpPlans.Width = vm.PlansWidth;
            }
            if (vm.GroupsWidth >= 0)
            {
                tlpGroups.Width = vm.GroupsWidth;
            }
            if (vm.ResultsWidth >= 0)
            {
                tlpPickSetting.Width = vm.ResultsWidth;
            }
            tlpPlans.SizeChanged += TlpPlans_SizeChanged;
            tlpGroups.SizeChanged += TlpGroups_SizeChanged;
            tlpPickSetting.SizeChanged += TlpResult_SizeChanged;
        }

        private void TlpResult_SizeChanged(object sender, EventArgs e)
        {
            var vm = ControlModel?.LastConfig;
            // Each resize writes the width into LastConfig and saves the whole config, so
            // continuous resizing saves once per size event.
            if (null != vm) vm.ResultsWidth = ((TableLayoutPanel)sender).Width;
            ControlModel?.SaveLastConfig();
        }

        private void TlpGroups_SizeChanged(object sender, EventArgs e)
        {
            var vm = ControlModel?.LastConfig;
            // Same pattern as the results panel, applied to the groups panel width.
            if (null != vm) vm.GroupsWidth = ((TableLayoutPanel)sender).Width;
            ControlModel?.SaveLastConfig();
        }

        private void TlpPlans_SizeChanged(object sender, EventArgs e)
        {
            var vm = ControlModel?.LastConfig;
            // Same pattern again, for the plans panel width.
            if (null != vm) vm.PlansWidth = ((TableLayoutPanel)sender).Width;
            ControlModel?.SaveLastConfig();
        }
        #endregion

        /// <summary>
        /// 加载工具栏图片
        /// </summary>
        private void LoadToolBarImage()
        {
        }

        #region ICleanup
        /// <summary>
        /// 清理
        /// </summary>
        public override void Cleanup()
        {
            // m_unload makes Cleanup run once, and later calls return immediately.
            if (m_unload)
                return;
            // The ThreadWork handler is detached and the last state is saved while ControlModel is
            // still set, because it is nulled further down.
            AppConfig.Instance.ThreadWork -= Instance_ThreadWork;
            ControlModel.SaveLastOnClose();

            m_unload = true;
            base.Cleanup();
            m_BsVM.Dispose();
            // The group list handlers attached elsewhere are detached, so the model's collections
            // keep no references to this control.
            ControlModel.ClearBindGroupSettings();
            ControlModel.GroupSettings.ListChanged -= GroupSettings_ListChanged;
            ControlModel.GroupQuotes.CollectionChanged -= GroupQuotes_CollectionChanged;
            m_BsData.Dispose();
            m_BsData = null;
            // Clearing every callback set in OnLoad means the model can no longer call into this
            // view.
            ControlModel.StatuChangedAction = null;
            ControlModel.GroupStatuChangedAction = null;
            ControlModel.ResetResultColAction = null;
            ControlModel.ResetResultColFilterAction = null;
            ControlModel.ResetReportColAction = null;
            ControlModel.SelectCustomPageAction = null;
            ControlModel.ResetDataModelAction = null;
            ControlModel.ResetBindGroupAction = null;
            ControlModel.GetOutPutDataTableFunc = null;
            ControlModel.GetOutPutDataTableCountFunc = null;
            ControlModel.GetReportDataTableFunc = null;
            ControlModel.ShowConfirmDirectFunc = null;
            ControlModel = null;

            // A full collection is requested on a thread-pool thread rather than on the UI thread.
            Task.Run(() =>
            {
                GC.Collect();
            });
        }

        #endregion

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on explicit disposal, then lets the base class
            // release the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
