/*
 * Shows pattern trade units as a two-level DevExpress tree and forwards button and context-menu
 * actions to PatternHighFreqMainViewModel. Each unit gets one top-level row, and its goods can
 * appear as child rows under it. The collection and property events of the view model's units are
 * not applied to the tree when they arrive. Their handlers only manage subscriptions on nested
 * models and push entries onto two concurrent queues. A 250 ms WinForms timer, started in OnLoad,
 * drains those queues, updates the progress bar, and tells the view model which unit and goods IDs
 * are on screen. htCacheTreeListNode ties each unit ID to its tree node and its child cache, goods
 * nodes are created lazily on a unit's first expand, and Cleanup must run to stop the timer and
 * detach the handlers wired in BindData.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels;
using BriviVik.Modules.TradeUnit.Views.PatternHighFreqMainCS;
using BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Common.Interface;
using BriviVik.Modules.TradeUnit.Views.SettingSubItems;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    ///高频模拟账户单元列表类
    /// </summary>
    public partial class PatternHighFreqMainUC : BaseUserControl
    {
        #region 窗体内部变量
        /// <summary>
        /// Resolved from the service locator in the constructor before BindData subscribes to its
        /// TradeUnits collection; Cleanup sets it to null while holding a lock on the old instance.
        /// </summary>
        public PatternHighFreqMainViewModel ViewModel { get; set; }

        //选择的交易单元
        private Dictionary<int, bool> htSelectedTradeUnit = new Dictionary<int, bool>();

        //树顶节点缓存
        private Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();

        //交易单元变更事件
        internal ConcurrentQueue<TradeUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitChangeInfo>();

        //交易单元属性变更事件
        internal ConcurrentQueue<TradeUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitPropertyChangeInfo>();

        /// <summary>
        /// 交易单元列表UI处理类
        /// </summary>
        private FreqTreeListUIHelper treeListUIHelper;

        //刷新方法计时器
        private Stopwatch watchRefresh = new Stopwatch();

        //最近一次可见节点条数
        private int currentVisibleNodesCount;

        //最近一次可见开始
        private int currentVisibleRowCount;

        //刷新合约行情用的交易单元列表
        private Dictionary<int, List<int>> htTradeUnitID = new Dictionary<int, List<int>>();

        /// <summary>
        /// Created by TimerStart from OnLoad, so it stays null until the control has loaded;
        /// RemoveEvg stops and disposes it.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Set by the selection and expand/collapse handlers: true when the selection spans more
        /// than one unit, or one expanded unit with more than one selected row.
        /// </summary>
        private bool IsSelectedMultiTradeUnit = false;

        /// <summary>
        /// Comes from the constructor argument; when true the button panel is docked to the bottom
        /// instead of the top docking set in InitializeComponent.
        /// </summary>
        private bool IsPatternHighFreqMainUCBottom = false;
        #endregion
        #region 窗体事件
        /// <summary>
        /// 处理高频模拟账户单元列表类
        /// </summary>
        /// <param name="isPatternHighFreqMainUCBottom">按钮栏是否停靠在底部</param>
        public PatternHighFreqMainUC(bool isPatternHighFreqMainUCBottom)
        {
            IsPatternHighFreqMainUCBottom = isPatternHighFreqMainUCBottom;
            InitializeComponent();
            // In the IsTBSmart edition the pattern-generation menu item is hidden, so
            // tsmiPatternCreator_Click cannot be reached from the menu there.
            if (DefineHelper.Instance.IsTBSmart)
            {
                // 智能版隐藏
                this.tsmiPatternCreator.Visible = false;
            }
            // The view model has to exist before BindData, which subscribes to
            // ViewModel.TradeUnits and replays its current contents.
            ViewModel = ServiceLocator.Current.GetInstance<PatternHighFreqMainViewModel>();
            // In the designer no tree options, handlers or data are wired up, so the tree stays
            // empty there.
            if (!DesignMode)
            {
                BindData();
            }
            if (IsPatternHighFreqMainUCBottom == true)
            {
                this.panelbutton.Dock = DockStyle.Bottom;
            }

            ControlAppearance.ControlAutoSize(this, false, true, false, false);
        }

        //树节点UI设置
        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Runs for each painted cell; rows whose Tag is not a pattern model, such as a removed
            // node whose Tag was cleared, keep the default look.
            if (e.Column == null)
            {
                return;
            }
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is PatternBaseModel))
            {
                return;
            }
            PatternBaseModel unitbase = e.Node.Tag as PatternBaseModel;
            // Selected rows keep the theme background so the selection highlight is not covered;
            // unselected rows from eTradeGoodsSource.User get light yellow, the same colour
            // HandleCustomDrawGoodsCode fills when it paints a cell itself.
            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else if (unitbase.Source == eTradeGoodsSource.User)
            {

                e.Appearance.BackColor = Color.LightYellow;
            }
            else
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            // Only the status column gets a text colour: a running unit is green while StatusEx is
            // empty and red once it holds text, an Error unit is red, and anything else is black,
            // including goods rows in this column.
            string fName = e.Column.FieldName;
            if (fName == nameof(PatternTreeUnitModel.RunStatuDesc))
            {
                PatternTreeUnitModel row = unitbase as PatternTreeUnitModel;
                if (row != null)
                {
                    if (row.RunStatu == EPatternRunStatu.Running)
                    {
                        e.Appearance.ForeColor = string.IsNullOrEmpty(row.StatusEx) ? Color.Green : Color.Red;
                    }
                    else if (row.RunStatu == EPatternRunStatu.Error)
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
                }
            }
        }

        //选择不同交易单元
        private void TlSpace_SelectionChanged(object sender, EventArgs e)
        {
            // Selection state is rebuilt from scratch on every change: the view model's
            // SelectedTradeUnits list and the per-unit map are both cleared and refilled from
            // tlSpace.Selection.
            ViewModel.SelectedTradeUnits.Clear();
            htSelectedTradeUnit.Clear();
            for (int i = 0; i < tlSpace.Selection.Count; i++)
            {
                TreeListNode node = tlSpace.Selection[i];
                if (node.Tag != null && node.Tag is PatternBaseModel)
                {
                    PatternBaseModel model = node.Tag as PatternBaseModel;
                    ViewModel.SelectedTradeUnits.Add(model);
                    // The map is keyed by unit ID, so a unit row and its selected goods rows fold
                    // into one entry; the value records whether that unit's node is expanded, read
                    // from the node itself for unit rows and from the parent node for goods rows.
                    if (node.Tag is PatternTreeUnitModel)
                    {
                        if (!htSelectedTradeUnit.ContainsKey(model.DataObject.ID))
                        {
                            htSelectedTradeUnit.Add(model.DataObject.ID, node.Expanded);
                        }
                    }
                    else
                    {
                        if (!htSelectedTradeUnit.ContainsKey(model.DataObject.ID))
                        {
                            htSelectedTradeUnit.Add(model.DataObject.ID, node.ParentNode.Expanded);
                        }
                    }
                    // A selected unit whose children were never loaded into the tree has no goods
                    // rows that can be selected, so all its Goods are added to SelectedTradeUnits
                    // directly and actions on the selection cover them too.
                    if (node.Tag is PatternTreeUnitModel treeParent)
                    {
                        //如果父节点而且展开，添加所有子节点进行交易单元列表
                        if (htCacheTreeListNode.ContainsKey(model.DataObject.ID))
                        {
                            if (!htCacheTreeListNode[model.DataObject.ID].IsLoadChild)
                            {
                                //设置激活子单元
                                foreach (PatternTreeGoodsModel goods in treeParent.Goods)
                                {
                                    ViewModel.SelectedTradeUnits.Add(goods);
                                }
                            }
                        }
                    }
                }
            }
            // Example: two different units selected give two keys and multi-select; one expanded
            // unit plus two of its goods rows give one key with value true and Selection.Count 3,
            // which also counts as multi-select; a single collapsed unit row does not.
            if (htSelectedTradeUnit.Count > 1)
            {
                IsSelectedMultiTradeUnit = true;
                return;
            }
            else
            {
                IsSelectedMultiTradeUnit = false;
                if (htSelectedTradeUnit.Count == 1)
                {
                    if (htSelectedTradeUnit.First().Value)
                    {
                        if (tlSpace.Selection.Count > 1)
                        {
                            IsSelectedMultiTradeUnit = true;
                        }
                    }

                }
            }
        }
        //设置当前交易单元
        private void TlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // The focused row may be a unit row or a goods row, and either one becomes
            // CurrentTradeUnit; a row without a Tag clears it.
            if (e.Node == null || e.Node.Tag == null)
            {
                ViewModel.TradeUint.CurrentTradeUnit = null;
            }
            else
            {
                ViewModel.TradeUint.CurrentTradeUnit = e.Node.Tag as PatternBaseModel;
            }
            ViewModel.ResetPageDataInfo();
            // The cast gives null when a goods row is focused, so the focus-changed notification
            // then carries null rather than the goods' parent unit.
            PatternTreeUnitModel unit = ViewModel.TradeUint.CurrentTradeUnit as PatternTreeUnitModel;
            ViewModel.RaiseFocusedPatternUnitChanged(unit, false);
            // 设置财务信息的交易单元行
            ViewModel.SetInfosFocusedRowHandle();
        }

        //自定义绘制商品列
        private void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Only the GoodsCode column is custom drawn; every other cell keeps default painting
            // because e.Handled stays false.
            string fName = e.Column.FieldName;
            if (fName == nameof(PatternBaseModel.GoodsCode))
            {
                HandleCustomDrawGoodsCode(e);
                return;
            }
        }
        //自定义点击展开和收拢
        private void TlSpace_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks are handled; BindData sets the tree not to select on right click,
            // so the context menu acts on the selection that already exists.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            DevExpress.XtraTreeList.TreeListHitInfo hi;
            Point p = new Point(e.X, e.Y);
            hi = tlSpace.CalcHitInfo(p);
            if (hi.Column == null)
            {
                return;
            }
            // A header click on the Seq column toggles expand-all only when it lands in a
            // 16-pixel-wide strip that starts 2 pixels inside the header's left edge; clicks
            // elsewhere on that header are not handled here.
            if (hi.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column)
            {
                if (string.Compare(hi.Column.FieldName, nameof(PatternTreeUnitModel.Seq)) == 0)
                {
                    //点击了Seq列，需要判断是否选择了展开
                    DevExpress.XtraTreeList.ViewInfo.ColumnInfo ci = tlSpace.ViewInfo.ColumnsInfo[hi.Column];
                    Rectangle rect = new Rectangle(ci.Bounds.Left + 2, ci.Bounds.Top, 16, ci.Bounds.Height);
                    if (rect.Contains(p))
                    {
                        // The command runs first and its resulting IsExpand decides the rest: the
                        // header image follows imgMain's key order, with index 1 being Expand.png
                        // and 0 Collapse.png, and the whole tree is expanded or collapsed to
                        // match.
                        ViewModel.ExpandAllTradeUnitCommand.Execute(null);
                        if (ViewModel.IsExpand)
                        {
                            hi.Column.ImageIndex = 1;
                            tlSpace.ExpandAll();
                        }
                        else
                        {
                            hi.Column.ImageIndex = 0;
                            tlSpace.CollapseAll();
                        }
                    }
                }
            }
            else if (hi.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ToggleExpandButton || hi.HitInfoType == DevExpress.XtraTreeList.HitInfoType.PreviewButton)
            {
                if (hi.Node == null || hi.Node.Tag == null || !(hi.Node.Tag is PatternTreeUnitModel))
                {
                    return;
                }
                PatternTreeUnitModel item = hi.Node.Tag as PatternTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(item.ID))
                {
                    return;
                }
                TreeUnitListNodeInfo parent = htCacheTreeListNode[item.ID];
                if (!parent.IsLoadChild)
                {
                    return;
                }
                // If the unit is selected and not expanded, its goods rows are added to the
                // selection; if the unit is not selected, its goods rows are removed, so the
                // children follow the parent's selection state.
                if (hi.Node.Selected)
                {


                    if (!hi.Node.Expanded)
                    {
                        tlSpace.BeginSelection();
                        foreach (PatternUnitMainCS.TreeGoodsListNodeInfo info in parent.Childs.ReadChildList())
                        {
                            tlSpace.Selection.Add(info.Node);
                        }
                        tlSpace.EndSelection();
                    }
                }
                else
                {
                    tlSpace.BeginSelection();
                    foreach (PatternUnitMainCS.TreeGoodsListNodeInfo info in parent.Childs.ReadChildList())
                    {
                        tlSpace.Selection.Remove(info.Node);
                    }
                    tlSpace.EndSelection();
                }
            }
        }

        //树可见节点等相关属性更改清除计数器。会影响合约行情更新
        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // -1 never equals a real count, so the next timer tick sees a mismatch and rebuilds
            // the visible ID list that is passed to the view model.
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        //树节点展开
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Expansion is used for lazy loading: goods nodes for a unit are created only on its
            // first expand, from the child infos cached in htCacheTreeListNode.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is PatternTreeUnitModel))
            {
                return;
            }
            PatternTreeUnitModel item = e.Node.Tag as PatternTreeUnitModel;
            if (!htCacheTreeListNode.ContainsKey(item.ID))
            {
                return;
            }
            TreeUnitListNodeInfo parent = htCacheTreeListNode[item.ID];
            // The event fires while the node is still collapsed, so this normally stores true on
            // the unit model; HandleUnitNodeChange reads that flag to decide whether children are
            // loaded when the unit is added.
            parent.Data.Expand = !e.Node.Expanded;
            if (!parent.IsLoadChild)
            {
                // Child nodes are added in one unbound-load batch; each keeps its goods model in
                // Tag and is written back into its child info, so later property and remove
                // handling can find it.
                tlSpace.BeginUnboundLoad();
                List<PatternUnitMainCS.TreeGoodsListNodeInfo> data = parent.Childs.ReadChildList();
                foreach (PatternUnitMainCS.TreeGoodsListNodeInfo info in data)
                {
                    TreeListNode node = parent.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(info.Data));
                    node.Tag = info.Data;
                    info.Node = node;
                }
                tlSpace.EndUnboundLoad();
                // A selected parent also selects its freshly created children, which matches the
                // behaviour of clicking the expand button.
                if (e.Node.Selected)
                {
                    tlSpace.BeginSelection();
                    foreach (PatternUnitMainCS.TreeGoodsListNodeInfo info in data)
                    {
                        tlSpace.Selection.Add(info.Node);
                    }
                    tlSpace.EndSelection();
                }
                // Marked only after loading, so later expands skip node creation and take the else
                // branch.
                parent.IsLoadChild = true;
            }
            else
            {
                // When an already loaded unit is re-expanded and it is the only selected unit,
                // more than one selected row counts as multi-select, the same rule
                // TlSpace_SelectionChanged applies.
                if (htSelectedTradeUnit.Count == 1)
                {
                    if (tlSpace.Selection.Count > 1)
                    {
                        IsSelectedMultiTradeUnit = true;
                    }
                }
            }
        }

        //树节点收拢
        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is PatternTreeUnitModel))
            {
                return;
            }
            PatternTreeUnitModel item = e.Node.Tag as PatternTreeUnitModel;
            // Keeps the model's Expand flag in step with the node after collapsing; with a single
            // selected unit the multi-select flag is reset.
            item.Expand = e.Node.Expanded;
            if (htSelectedTradeUnit.Count == 1)
            {
                IsSelectedMultiTradeUnit = false;
            }
        }
        #endregion
        #region 列表区右键菜单调用方法
        /// <summary>
        /// 选择所有单元
        /// </summary>
        public void tsmiSelectAllUnit_Click(object sender, EventArgs e)
        {
            // Only top-level nodes are visited, so the result is exactly the unit rows whose
            // RunStatuCanStart is true; the old selection is cleared first and all changes are
            // batched between BeginSelection and EndSelection.
            tlSpace.BeginSelection();
            tlSpace.Selection.Clear();
            foreach (TreeListNode node in tlSpace.Nodes)
            {
                PatternTreeUnitModel item = node.Tag as PatternTreeUnitModel;
                if (item != null)
                {
                    if (item.RunStatuCanStart)
                    {
                        tlSpace.SelectNode(node);
                    }
                }
            }
            tlSpace.EndSelection();
        }
        #endregion

        #region 窗体带参数的方法
        #endregion

        #region 窗体内部触发
        #region 按钮调用
        /// <summary>
        /// 停止单元
        /// </summary>
        private void Btn_miStopTradeUnit_Click(object sender, EventArgs e)
        {
            // Goes through a confirmation box before the stop command runs.
            StoptradeUnit();
        }
        /// <summary>
        /// 启动单元
        /// </summary>
        private void Btn_miStartTradeUnit_Click(object sender, EventArgs e)
        {
            // After the start command, SetLoadLogStatus resets the log flag on the focused unit.
            ViewModel.StartAutoTradeCommand.Execute(null);
            SetLoadLogStatus();
        }
        /// <summary>
        /// 参数设置
        /// </summary>
        private void Btn_miParamSetting_Click(object sender,EventArgs e)
        {
            ViewModel.ParamSettingCommand.Execute(null);
        }
        /// <summary>
        /// 新建单元
        /// </summary>
        private void Btn_miCreateTradeUnit_Click(object sender, EventArgs e)
        {
            // The containing form is passed as the command parameter, the same as the create menu
            // item does.
            ViewModel.CreateTradeUnitCommand.Execute(this.FindForm());
        }
        /// <summary>
        /// 删除单元
        /// </summary>
        private void Btn_miCloseTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }
        #endregion
        #region 定时器调用
        //定时器调用
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the whole tick and restarted in finally, so a slow tick
            // never overlaps the next one, and an exception, which is only logged, does not end
            // the refresh loop.
            timer.Stop();
            // Queued node changes are applied before queued property changes, so units added in
            // this tick already have a cached node when their property updates are looked up.
            try
            {
                //读取和展示模式单元进度
                HandleProgress();

                //处理树形节点的状态变更
                HandleNodeChange();

                //处理树形节点紧凑显示模式时，属性改变属性
                HandlePropertyChanged();

                //更新列表数据
                if (tlSpace.VisibleNodesCount != currentVisibleNodesCount || tlSpace.ViewInfo.VisibleRowCount != currentVisibleRowCount || ViewModel.IsRecreateTradeGoods())
                {
                    // Runs when the visible node count or visible row count differs from the last
                    // rebuild, when a scroll or a GoodsID change reset the counters to -1, or when
                    // the view model asks for it.
                    RecreateTradeUnitIDList();
                }
                // Runs on every tick, whether or not the visible ID list was rebuilt.
                ViewModel.RefreshData(true);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("PatternHighFreqMainUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }
        #endregion

        #region 交易单元集合变更触发
        //交易单元更改触发
        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handlers here only manage subscriptions, and HandleUnitNodeChange changes the tree
            // later, when the timer drains UnitsChangeQueue. Each added unit gets a property
            // handler for itself and one for every goods item it already has. It also gets a
            // collection handler, so goods added later are subscribed too.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    //添加所有标记交易单元
                    foreach (object newItem in e.NewItems)
                    {
                        if (newItem is PatternTreeUnitModel)
                        {
                            (newItem as PatternTreeUnitModel).PropertyChanged += TradeUnit_PropertyChanged;

                            PatternTreeUnitModel item = newItem as PatternTreeUnitModel;
                            item.GoodsEx.CollectionChanged += TreeGoods_CollectionChanged;
                            foreach (PatternTreeGoodsModel goods in item.GoodsEx)
                            {
                                goods.PropertyChanged += TradeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;
                // On Remove, the unit's property handler and its goods-collection handler are
                // detached.
                case NotifyCollectionChangedAction.Remove:
                    //清除所有关联的交易账户
                    foreach (object oldItem in e.OldItems)
                    {
                        if (oldItem is PatternTreeUnitModel)
                        {
                            (oldItem as PatternTreeUnitModel).PropertyChanged -= TradeUnit_PropertyChanged;
                            (oldItem as PatternTreeUnitModel).GoodsEx.CollectionChanged -= TreeGoods_CollectionChanged;
                        }
                    }
                    break;
                // Reset needs no subscription work here; HandleUnitNodeChange detaches the
                // handlers from every cached unit when it processes the queued Reset.
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    CyvaNix.Log.Logger.Info($"PatternHighFreqMainUC.TradeUnits_CollectionChanged :{e.Action} NoHandled");
                    break;
            }

            // Every event is queued with its original arguments, including Reset and unhandled
            // actions; ConcurrentQueue allows enqueuing from a thread other than the one that
            // drains it.
            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo { NodeType = eNodeType.NodeType_Unit, EventData = e });
        }

        //交易单元属性更改触发
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes are only queued here; HandlePropertyChanged applies them in one
            // BeginUpdate batch on the next tick.
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo { Sender = sender, EventData = e });
        }

        //交易单元下属商品单元集合更改触发
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps goods property subscriptions in step with a unit's GoodsEx collection; the
            // tree change itself is queued as NodeType_Goods for HandleGoodsNodeChanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object newItem in e.NewItems)
                    {
                        if (newItem is PatternTreeGoodsModel)
                        {
                            (newItem as PatternTreeGoodsModel).PropertyChanged += TradeGoods_PropertyChanged;
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object oldItem in e.OldItems)
                    {
                        if (oldItem is PatternTreeGoodsModel)
                        {
                            (oldItem as PatternTreeGoodsModel).PropertyChanged -= TradeGoods_PropertyChanged;
                        }
                    }
                    break;
                default:
                    CyvaNix.Log.Logger.Info($"PatternHighFreqMainUC.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    break;
            }

            UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo { NodeType = eNodeType.NodeType_Goods, EventData = e });
        }

        /// <summary>
        /// Goods and unit property events share one queue; HandlePropertyChanged tells them apart
        /// by the sender's type.
        /// </summary>
        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo { Sender = sender, EventData = e });
        }
        #endregion
        #region 菜单关闭
        //右键菜单打开
        private void cmMain_Opening(object sender, CancelEventArgs e)
        {
            // Only selected units whose data is loaded count; with none, the move-position item is
            // hidden and the rest of the menu opens unchanged.
            List<PatternTreeUnitModel> list = ViewModel.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (list.Count < 1)
            {
                tsmiViewMovePosParam.Visible = false;
                return;
            }
            // The unit with the lowest Seq supplies the default move-position parameters, which
            // are built from its formula tactic settings.
            list.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            List<CTacticsParameter> commOpenParams = CPatternItem.GetDefaultMovePositionParams(list.First().DataObject.Formulars.Select(c => c.TacticSetting).ToList());
            // At least three parameters are required; the list is kept in the item's Tag for
            // tsmiViewMovePosParam_Click, which reads the first three.
            if (commOpenParams.Count < 3)
            {
                tsmiViewMovePosParam.Visible = false;
            }
            else
            {
                tsmiViewMovePosParam.Visible = true;
                tsmiViewMovePosParam.Tag = commOpenParams;
            }
        }

        //启动选中单元
        private void tsStartTradeUnit_Click(object sender, EventArgs e)
        {
            // Same path as the start button: the command runs, then the focused unit's log flag is
            // reset.
            ViewModel.StartAutoTradeCommand.Execute(null);
            SetLoadLogStatus();
        }
        //启动多个单元
        private void tsStartAllTradeUnit_Click(object sender, EventArgs e)
        {
            // The status bar is shown at progress 0 before the command runs, so HandleProgress has
            // a visible bar to update and to hide when a finishing progress item arrives.
            ShowBarStatus("正在启动模式单元");
            ViewModel.StartAllAutoTradeCommand.Execute(null);
            SetLoadLogStatus();
        }
        //停止选中单元
        private void tsStopTradeUnit_Click(object sender, EventArgs e)
        {
            StoptradeUnit();
        }
        //停止多个单元
        private void tsStopAllTradeUnit_Click(object sender, EventArgs e)
        {
            StopAlltradeUnit();
        }
        //模式复制
        private void tsmiClonePatternRun_Click(object sender, EventArgs e)
        {
            ViewModel.ClonePatternUnitRun();
        }
        //新建交易单元
        private void tsmiCreateTradeUnit_Click(object sender, EventArgs e)
        {
            // The containing form is passed as the command parameter.
            ViewModel.CreateTradeUnitCommand.Execute(this.FindForm());
        }
        //删除交易单元
        private void tsmiCloseTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        //选中交易单元修改交易单元名字
        private void tsmiChangeEventTargetName_Click(object sender, EventArgs e)
        {
            // The null-conditional call makes the rename do nothing once Cleanup has cleared
            // ViewModel.
            ViewModel?.EventTargetRename_Executed();
        }

        //模式设置模式参数
        private void tsmiParamSetting_Click(object sender, EventArgs e)
        {
            ViewModel.ParamSettingCommand.Execute(null);
        }
        //查看移动委托数量
        private void tsmiViewMovePosParam_Click(object sender, EventArgs e)
        {
            // Strips square brackets and splits on commas, e.g. "[5,10,15]" becomes
            // {"5","10","15"}; a null value gives null.
            string[] GetValues(string paramValue)
            {
                return paramValue?.Replace("[", "").Replace("]", "").Split(',');
            }

            // The Tag is set in cmMain_Opening; without a list of at least three parameters the
            // click does nothing.
            if (!(tsmiViewMovePosParam.Tag is List<CTacticsParameter> commOpenParams) || commOpenParams.Count < 3)
            {
                return;
            }
            var covParams = GetValues(commOpenParams[0].Value);
            var trgParams = GetValues(commOpenParams[1].Value);
            var timeParams = GetValues(commOpenParams[2].Value);
            // Only rows that exist in all three arrays are shown: the count is the shortest
            // length, with a null array counting as 0, so lengths 3, 3 and 2 give 2.
            var maxLength = covParams?.Length ?? 0;
            maxLength = Math.Min(maxLength, trgParams?.Length ?? 0);
            maxLength = Math.Min(maxLength, timeParams?.Length ?? 0);
            if (maxLength < 1)
            {
                MessageBox.Show("参数中无数据！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The view is initialised with the three arrays and the row count, then shown as a
            // dialog owned by the containing form.
            var form = new MovePositionParamUC();
            form.ViewModel.Init(covParams, trgParams, timeParams, maxLength);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(form, new FormOptions("查看委托数量", form.Size, true, FindForm()));
        }
        //智能模式下不提供模式生成
        private void tsmiPatternCreator_Click(object sender,EventArgs e)
        {
            ViewModel.PatternCreatorCommand.Execute(null);
        }
        #endregion

        #region 窗口启动
        /// <summary>
        /// The refresh timer starts here rather than in the constructor, so queued changes are
        /// drained only once the control has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TimerStart();
            ViewModel.GetVisibleRowCount();
        }
        #endregion
        #region 窗体内部方法
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // Tree options are set in code: read-only, row-based multi-select, no column or footer
            // menus, no indicator, no summary footer, and no auto scroll on sorting.
            treeListUIHelper = new FreqTreeListUIHelper(tlSpace);
            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsView.ShowSummaryFooter = false;
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;

            //树节点UI绘制
            tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;
            //选中交易单元，为右键菜单作用不同。
            tlSpace.SelectionChanged += TlSpace_SelectionChanged;
            //选择交易单元，改变当前树为选中的
            tlSpace.FocusedNodeChanged += TlSpace_FocusedNodeChanged;
            //绘制子节点数量颜色
            tlSpace.CustomDrawNodeCell += TlSpace_CustomDrawNodeCell;
            //点击节点后的处理
            tlSpace.MouseClick += TlSpace_MouseClick;
            //树滚动后，设置刷新合约的数据计数为-1.强制刷新合约
            tlSpace.TopVisibleNodeIndexChanged += TlSpace_TopVisibleNodeIndexChanged;

            #region 树形节点收拢和展开
            //打开后选择
            tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            //节点收拢后，修改节点对象的展开属性
            tlSpace.AfterCollapse += TlSpace_AfterCollapse;
            #endregion
            #region 绑定按钮事件
            this.btn_miCloseTradeUnit.Click += Btn_miCloseTradeUnit_Click;
            this.btn_miCreateTradeUnit.Click += Btn_miCreateTradeUnit_Click;
            this.btn_miParamSetting.Click += Btn_miParamSetting_Click;
            this.btn_miStartTradeUnit.Click += Btn_miStartTradeUnit_Click;
            this.btn_miStopTradeUnit.Click += Btn_miStopTradeUnit_Click;
            #endregion
            #region 绑定结合修改方法
            // Subscribes first, then replays the current units as a synthetic Add, so existing and
            // later units take the same path: handlers are subscribed and a queued change creates
            // their nodes on the first tick.
            ViewModel.TradeUnits.CollectionChanged += TradeUnits_CollectionChanged;
            List<PatternTreeUnitModel> list = ViewModel.TradeUnits.ToList();
            TradeUnits_CollectionChanged(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));


            #endregion
        }

        //启动刷新计时器
        private void TimerStart()
        {
            // A WinForms timer raises Tick on the UI thread, which lets Timer_Tick change the tree
            // directly.
            timer = new Timer
            {
                Interval = 250
            };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        //释放刷新计时器
        private void RemoveEvg()
        {
            // Undoes TimerStart and the tree and collection subscriptions made in BindData;
            // because the timer is disposed, TimerStart would have to run again before refreshing
            // could resume.
            timer.Tick -= Timer_Tick;
            timer.Stop();
            timer.Dispose();

            tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;

            tlSpace.SelectionChanged -= TlSpace_SelectionChanged;

            tlSpace.FocusedNodeChanged -= TlSpace_FocusedNodeChanged;

            tlSpace.CustomDrawNodeCell -= TlSpace_CustomDrawNodeCell;

            tlSpace.MouseClick -= TlSpace_MouseClick;

            tlSpace.TopVisibleNodeIndexChanged -= TlSpace_TopVisibleNodeIndexChanged;
            #region 树形节点收拢和展开
            tlSpace.BeforeExpand -= TlSpace_BeforeExpand;

            tlSpace.AfterCollapse -= TlSpace_AfterCollapse;
            #endregion
            ViewModel.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;

        }

        #endregion
        #region 弹出操作
        /// <summary>
        /// 显示加载状态
        /// </summary>
        private void ShowBarStatus(string procName)
        {
            // Resets progress to 0 and makes the bottom status bar visible, since
            // InitializeComponent leaves it hidden.
            this.miProcName.Caption = procName;
            this.miProgress.EditValue = 0;
            this.barStatus.Visible = true;
        }

        /// <summary>
        /// 刷新进度条
        /// </summary>
        private void HandleProgress()
        {
            TradeUnitProgressInfo info;
            // Every pending progress item is drained from the view model on each tick, and the
            // last one processed decides what stays on screen.
            info = ViewModel.PopProgressInfo();
            if (info == null)
            {
                return;
            }
            do
            {
                // A finish item hides the bar; any other item shows name and counts in the caption
                // and a percentage in the bar, e.g. Current 3 of Total 12 shows "(3/12)" and 25.
                if (info.IsFinish)
                {
                    this.barStatus.Visible = false;
                }
                else
                {
                    this.miProcName.Caption = $"{info.ProcName}({info.Current}/{info.Total})";
                    this.miProgress.EditValue = (info.Current * 1.0 / info.Total * 100);
                }
                info = ViewModel.PopProgressInfo();
            } while (info != null);
        }
        #endregion

        #region 停止交易单元
        /// <summary>
        /// 停止所有交易单元
        /// </summary>
        private void StopAlltradeUnit()
        {
            // All units are stopped only after the user confirms with OK.
            if (ConfirmStopAllUnit())
            {
                ViewModel.StopAllTradeUnitCommand.Execute(null);
                SetLoadLogStatus();
            }
        }

        /// <summary>
        /// 确认停止所有交易单元
        /// </summary>
        private bool ConfirmStopAllUnit()
        {
            // Returns true only for OK; Cancel or closing the box returns false.
            if (MessageBox.Show("确认停止全部代理单元?", "确认停止",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 停止交易单元
        /// </summary>
        private void StoptradeUnit()
        {
            if (ConfirmStopUnit())
            {
                ViewModel.StopTradeUnitCommand.Execute(null);
                SetLoadLogStatus();
            }
        }
        #endregion

        #region 画草UI处理
        /// <summary>
        /// 处理自定义绘制商品
        /// </summary>
        /// <param name="e"></param>
        private void HandleCustomDrawGoodsCode(CustomDrawNodeCellEventArgs e)
        {
            // Custom drawing applies only to unit rows with more than one goods item; a null
            // GoodsCount counts as 0, and every other cell keeps default painting.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is PatternTreeUnitModel))
            {
                return;
            }
            PatternTreeUnitModel item = e.Node.Tag as PatternTreeUnitModel;
            int count = item.GoodsCount.GetValueOrDefault(0);
            if (count <= 1)
            {
                return;
            }
            // This handler paints the cell and marks it handled, so the light-yellow background
            // for user-source rows is filled again here; selected rows are left to the selection
            // look.
            if (!e.Node.Selected)
            {
                if (item.Source == eTradeGoodsSource.User)
                {
                    e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
                }
            }

            string txtCount = count.ToString();
            // 计算绘制文本所占的范围
            StringFormat strFormat = e.Appearance.GetStringFormat();
            Font txtFont = e.Appearance.Font;
            // The count is measured with the cell's font and format. The code text gets the rest
            // of the cell, minus the count width and a 3-pixel margin. E.g. a cell at left 0 and
            // width 100 with a count width of 12 gives a code area at x 3, width 85, and a count
            // area at x 85, width 12.
            SizeF txtsizef = e.Cache.Graphics.MeasureString(txtCount, txtFont, e.Bounds.Width, strFormat);
            int txtWidth = (int)txtsizef.Width;
            Rectangle txtgoodsCodeRect = new Rectangle(e.Bounds.Left + e.Bounds.Width - txtWidth - 3, e.Bounds.Top, txtWidth, e.Bounds.Height);
            Rectangle txtCodeRect = new Rectangle(e.Bounds.Left + 3, e.Bounds.Top, e.Bounds.Width - txtWidth - 3, e.Bounds.Height);

            // 绘制文本
            e.Cache.DrawString(e.CellText, txtFont, e.Appearance.GetForeBrush(e.Cache), txtCodeRect, strFormat);
            // The count is drawn in red with the helper's MemoFont, and setting e.Handled stops
            // the default painting of this cell.
            e.Cache.DrawString(txtCount, treeListUIHelper.MemoFont, Brushes.Red, txtgoodsCodeRect, strFormat);
            e.Handled = true;
        }
        #endregion
        #region 辅助方法
        private void SetLoadLogStatus()
        {
            // Clears IsLoadedLogFile on the focused unit after a start or stop command; with no
            // focused unit nothing changes.
            if (ViewModel.TradeUint.CurrentTradeUnit != null)
            {
                ViewModel.TradeUint.CurrentTradeUnit.IsLoadedLogFile = false;
            }
        }

        /// <summary>
        /// 确认停止选中交易单元
        /// </summary>
        private bool ConfirmStopUnit()
        {
            if (MessageBox.Show("确认停止选中的代理单元?", "确认停止",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
        #endregion
        #region 刷新TLSpace内容
        /// <summary>
        /// 处理头尾节点的变换
        /// </summary>
        private void HandleNodeChange()
        {
            TradeUnitChangeInfo info;
            // Returns at once when nothing is queued, so the unbound-load batch is opened only
            // when there is work.
            if (!UnitsChangeQueue.TryDequeue(out info))
            {
                return;
            }
            // The stopwatch runs only while a change is being handled and is paused around each
            // dequeue; once handling time for this tick passes 200 ms the loop stops and the rest
            // waits in the queue for the next tick.
            watchRefresh.Restart();
            tlSpace.BeginUnboundLoad();
            do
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
                if (watchRefresh.ElapsedMilliseconds > 200)
                {
                    //循环不能超过200毫秒
                    break;
                }
                if (!UnitsChangeQueue.TryDequeue(out info))
                {
                    break;
                }
                watchRefresh.Start();
            } while (true);
            // Closing the unbound-load batch after the loop lets the tree apply all added and
            // removed nodes together.
            tlSpace.EndUnboundLoad();
        }
        /// <summary>
        /// 批量更新后，跟新所有的属性
        /// </summary>
        private void HandlePropertyChanged()
        {
            // Unlike node changes, property changes have no time limit: the whole queue is drained
            // inside one BeginUpdate/EndUpdate pair.
            TradeUnitPropertyChangeInfo info;
            if (!PropertyChangeQueue.TryDequeue(out info))
            {
                return;
            }
            tlSpace.BeginUpdate();
            do
            {
                HandlePropertyChanged(info.Sender, info.EventData);
            } while (PropertyChangeQueue.TryDequeue(out info));
            tlSpace.EndUpdate();
        }
        /// <summary>
        /// 获取可视节点ID列表
        /// </summary>
        private void RecreateTradeUnitIDList()
        {
            // Records the counts this list is built for, so Timer_Tick can tell when they change.
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            htTradeUnitID.Clear();
            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;
            // Visits VisibleRowCount + 1 indices from the top visible node, e.g. a top index of 10
            // and 20 visible rows covers indices 10 through 30; missing nodes and rows without a
            // pattern model are skipped.
            for (int i = tlSpace.TopVisibleNodeIndex, cout = tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount + 1; i < cout; i++)
            {
                TreeListNode node = tlSpace.GetNodeByVisibleIndex(i);
                if (node == null)
                {
                    continue;
                }
                if (node.Tag == null)
                {
                    continue;
                }
                if (!(node.Tag is PatternBaseModel))
                {
                    continue;
                }
                PatternBaseModel item = node.Tag as PatternBaseModel;
                // GoodsID values are grouped by unit ID, so a unit row and its visible goods rows
                // share one list.
                if (htTradeUnitID.ContainsKey(item.DataObject.ID))
                {
                    htTradeUnitID[item.DataObject.ID].Add(item.GoodsID);
                }
                else
                {
                    List<int> list = new List<int>
                    {
                        item.GoodsID
                    };
                    htTradeUnitID.Add(item.DataObject.ID, list);
                }
            }
            // The rebuilt map is handed to the view model before RefreshData runs in the same
            // tick.
            ViewModel.SetRefreshTradeUnitList(htTradeUnitID);
        }

        /// <summary>
        /// 交易单元变更
        /// </summary>
        /// <param name="e"></param>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //添加所有标记交易单元
                    foreach (object newItem in e.NewItems)
                    {
                        if (newItem is PatternTreeUnitModel)
                        {
                            PatternTreeUnitModel item = newItem as PatternTreeUnitModel;
                            // A unit already in the cache is ignored, so replaying the same Add
                            // creates no duplicate row.
                            if (!htCacheTreeListNode.ContainsKey(item.ID))
                            {
                                //第一级树形节点，加入到树形列表
                                TreeListNode node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(item), null, item);
                                // IsLoadChild follows the unit's Expand flag. A collapsed unit
                                // only caches its goods with Node null and sets HasChildren so the
                                // expand button shows; TlSpace_BeforeExpand creates those nodes
                                // later. An expanded unit creates its goods nodes now and is
                                // expanded.
                                TreeUnitListNodeInfo unitNodeInfo = new TreeUnitListNodeInfo
                                {
                                    ID = item.ID,
                                    Data = item,
                                    Node = node,
                                    /*设置默认的加载状态*/IsLoadChild = item.Expand
                                };
                                htCacheTreeListNode.Add(item.ID, unitNodeInfo);
                                if (item.GoodsEx.Count == 0)
                                {
                                    continue;//没有子节点，下一个节点
                                }
                                if (!item.Expand)
                                {
                                    //如果节点为收拢状态，子合约保存在结构中
                                    node.HasChildren = item.GoodsEx.Count > 0;
                                    // GoodsEx is copied with ToList before iterating, and goods
                                    // whose GoodsID is already cached are kept only once.
                                    foreach (PatternTreeGoodsModel goods in item.GoodsEx.ToList())
                                    {
                                        if (!unitNodeInfo.Childs.ContainsKey(goods.GoodsID))
                                        {
                                            unitNodeInfo.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo { Data = goods, Node = null });
                                        }
                                    }
                                }
                                else
                                {
                                    //合约树形节点添加
                                    foreach (PatternTreeGoodsModel goods in item.GoodsEx.ToList())
                                    {
                                        if (!unitNodeInfo.Childs.ContainsKey(goods.GoodsID))
                                        {
                                            TreeListNode subnode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(goods), node, goods);
                                            unitNodeInfo.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo { Data = goods, Node = subnode });
                                        }
                                    }

                                    node.Expand();
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object oldItem in e.OldItems)
                    {
                        if (oldItem is PatternTreeUnitModel)
                        {
                            PatternTreeUnitModel item = oldItem as PatternTreeUnitModel;
                            if (htCacheTreeListNode.ContainsKey(item.ID))
                            {
                                // The Tag is cleared before the node is removed, so any handler
                                // that still sees the node ignores it; the cache entry and its
                                // child infos are dropped with it.
                                TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[item.ID];
                                //解除绑定
                                nodeInfo.Node.Tag = null;
                                tlSpace.Nodes.Remove(nodeInfo.Node);
                                htCacheTreeListNode.Remove(item.ID);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                // Reset detaches the handlers from every cached unit and its cached goods, drops
                // their node references, then clears both the tree and the cache.
                case NotifyCollectionChangedAction.Reset:
                    //清除所有缓存的树形列表节点
                    foreach (TreeUnitListNodeInfo item in htCacheTreeListNode.Values)
                    {
                        item.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                        item.Data.GoodsEx.CollectionChanged -= TreeGoods_CollectionChanged;
                        foreach (PatternUnitMainCS.TreeGoodsListNodeInfo goodsInfo in item.Childs.ReadChildList())
                        {
                            goodsInfo.Data.PropertyChanged -= TradeGoods_PropertyChanged;
                            goodsInfo.Node = null;
                        }
                        item.Node = null;
                    }
                    tlSpace.Nodes.Clear();
                    htCacheTreeListNode.Clear();
                    break;

            }
        }

        /// <summary>
        /// 交易单元下的商品单元变更
        /// </summary>
        /// <param name="e"></param>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object newItem in e.NewItems)
                    {
                        if (newItem is PatternTreeGoodsModel)
                        {
                            PatternTreeGoodsModel goods = newItem as PatternTreeGoodsModel;
                            // Goods are matched to their unit through DataObject.ID; goods of an
                            // uncached unit, or with a GoodsID that is already cached, are
                            // ignored.
                            if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                            {
                                TreeUnitListNodeInfo parent = htCacheTreeListNode[goods.DataObject.ID];
                                TreeListNode node = null;
                                // HasChildren is set even when the children are not loaded, so a
                                // unit that receives its first goods item shows an expand button.
                                if (!parent.Node.HasChildren)
                                {
                                    parent.Node.HasChildren = true;
                                }
                                if (!parent.Childs.ContainsKey(goods.GoodsID))
                                {
                                    // Only loaded units get a node now, and for unloaded ones the
                                    // info is stored with Node null until TlSpace_BeforeExpand
                                    // creates it. An insert at index 0 is moved to the top, and
                                    // any other index is appended at the end.
                                    if (parent.IsLoadChild)
                                    {//子节点已经加载到TreeList里面，那么将子节点插入到父节点下
                                        //将新添加的合约插入到节点的顶部
                                        if (e.NewStartingIndex == 0)
                                        {
                                            node = parent.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                            tlSpace.SetNodeIndex(node, e.NewStartingIndex);
                                            node.Tag = goods;
                                        }
                                        else //非插入在顶部，直接加入到子节点
                                        {
                                            node = parent.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                            node.Tag = goods;
                                        }

                                    }
                                    parent.Childs.Add(goods.GoodsID, new PatternUnitMainCS.TreeGoodsListNodeInfo { Data = goods, Node = node });
                                }
                            }
                        }
                        continue;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object oldItem in e.OldItems)
                    {
                        if (oldItem is PatternTreeGoodsModel)
                        {
                            PatternTreeGoodsModel goods = oldItem as PatternTreeGoodsModel;
                            if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                            {
                                TreeUnitListNodeInfo parent = htCacheTreeListNode[goods.DataObject.ID];
                                if (parent.Childs.ContainsKey(goods.GoodsID))
                                {
                                    // Node is null for goods that were never loaded into the tree;
                                    // then only the cache entry is removed.
                                    TreeListNode childNode = parent.Childs[goods.GoodsID].Node;
                                    if (childNode != null)
                                    {
                                        //解除绑定
                                        childNode.Tag = null;
                                        parent.Node.Nodes.Remove(childNode);
                                    }
                                    parent.Childs.Remove(goods.GoodsID);
                                }
                            }
                        }
                    }
                    break;
                // Replace, Move and Reset on a goods collection are only logged.
                default:
                    CyvaNix.Log.Logger.Info($"PatternHighFreqMainUC.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                    break;
            }
        }

        /// <summary>
        /// 交易单元变更
        /// </summary>
        /// <param name="e"></param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PatternTreeUnitModel)
            {
                PatternTreeUnitModel item = sender as PatternTreeUnitModel;
                // Units that are not cached, or whose node was cleared by a Reset, are skipped.
                if (!htCacheTreeListNode.ContainsKey(item.ID))
                {
                    return;
                }

                TreeUnitListNodeInfo parent = htCacheTreeListNode[item.ID];
                if (parent.Node == null)
                {
                    return;
                }

                switch (e.PropertyName)
                {
                    // A GoodsID change alters which IDs are on screen, so the counters are set to
                    // -1 to force RecreateTradeUnitIDList on the next tick.
                    case nameof(PatternBaseModel.GoodsID):
                        this.currentVisibleNodesCount = -1;
                        this.currentVisibleRowCount = -1;
                        break;
                    // Each other listed property is written into the node column of the same name.
                    // AutoTradeStatus takes its text from AutoTradeStatusNote, CreateTime is
                    // formatted with NormalCommon.DateTimeToSecFormatString, and unlisted
                    // properties are ignored.
                    case nameof(PatternTreeUnitModel.Seq):
                        parent.Node.SetValue(e.PropertyName, item.Seq);
                        break;
                    case nameof(PatternTreeUnitModel.RunStatuDesc):
                        parent.Node.SetValue(e.PropertyName, item.RunStatuDesc);
                        break;
                    case "AutoTradeStatus":
                        parent.Node.SetValue(e.PropertyName, item.AutoTradeStatusNote);
                        break;
                    case nameof(PatternTreeUnitModel.PatternDataTypeDesc):
                        parent.Node.SetValue(e.PropertyName, item.PatternDataTypeDesc);
                        break;
                    case nameof(PatternTreeUnitModel.GroupName):
                        parent.Node.SetValue(e.PropertyName, item.GroupName);
                        break;
                    case nameof(PatternTreeUnitModel.UnitName):
                        parent.Node.SetValue(e.PropertyName, item.UnitName);
                        break;
                    case nameof(PatternTreeUnitModel.AccountDesc):
                        parent.Node.SetValue(e.PropertyName, item.AccountDesc);
                        break;
                    case nameof(PatternBaseModel.GoodsCode):
                        parent.Node.SetValue(e.PropertyName, item.GoodsCode);
                        break;
                    case nameof(PatternBaseModel.GoodsAbbr):
                        parent.Node.SetValue(e.PropertyName, item.GoodsAbbr);
                        break;
                    case nameof(PatternTreeUnitModel.CreateTime):
                        parent.Node.SetValue(e.PropertyName, NormalCommon.DateTimeToSecFormatString(item.CreateTime));
                        break;
                    case nameof(PatternTreeUnitModel.VolumeDesc):
                        parent.Node.SetValue(e.PropertyName, item.VolumeDesc);
                        break;
                    default:
                        break;
                }

            }
            else if (sender is PatternTreeGoodsModel)
            {
                PatternTreeGoodsModel item = sender as PatternTreeGoodsModel;
                if (!htCacheTreeListNode.ContainsKey(item.DataObject.ID))
                {
                    return;
                }
                TreeUnitListNodeInfo parent = htCacheTreeListNode[item.DataObject.ID];

                // Goods rows update only GoodsCode and GoodsAbbr, and only when their node exists
                // in the tree.
                if (!parent.Childs.ContainsKey(item.GoodsID))
                {
                    return;
                }
                if (parent.Childs[item.GoodsID].Node == null)
                {
                    return;
                }


                switch (e.PropertyName)
                {
                    case nameof(PatternBaseModel.GoodsCode):
                        parent.Childs[item.GoodsID].Node.SetValue(e.PropertyName, item.GoodsCode);
                        break;
                    case nameof(PatternBaseModel.GoodsAbbr):
                        parent.Childs[item.GoodsID].Node.SetValue(e.PropertyName, item.GoodsAbbr);
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
        #region 关闭窗体
        public override void Cleanup()
        {
            // m_unload makes the cleanup body run once, however often Cleanup is called.
            if (m_unload)
            {
                return;
            }
            m_unload = true;
            base.Cleanup();
            CyvaNix.Log.Logger.Info($"PatternHighFreqMainUC.Cleanup Start...");
            // The timer and handlers are released before ViewModel is cleared; the lock is taken
            // on the old ViewModel instance while the field is set to null.
            RemoveEvg();
            lock (ViewModel)
            {
                ViewModel = null;
            }
            CyvaNix.Log.Logger.Info($"PatternHighFreqMainUC.Cleanup End");
        }
        /// <summary>
        /// Run-once guard for Cleanup.
        /// </summary>
        private bool m_unload = false;

        #endregion
        #endregion
    }
}
