/*
 * Shows strategy research units and their goods as a two-level DevExpress tree, and turns toolbar,
 * context-menu and mouse actions into view-model commands. Model events never change the tree
 * themselves. Collection changes are queued in UnitsChangeQueue. A property change goes to
 * PropertyChangeQueue when its row is on screen; otherwise it is parked as a pending field value
 * in the node cache. A 250 ms timer does nothing until OnLoad has run. It then drains both queues
 * within a 200 ms budget each, rebuilds the on-screen map when scrolling or row counts change, and
 * otherwise flushes parked values in bounded batches. A unit's goods rows are built only once that
 * unit has been expanded or was added expanded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using LanroVik;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{  
    public partial class StrategyResearchDataUC : BaseUserControl,ICleanup
    { 
        
        #region 变量和数据集合

        /// <summary>
        /// 策略研究节点变化队列
        /// </summary>
        internal ConcurrentQueue<TradeUnitChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitChangeInfo>();
        /// <summary>
        /// 策略研究策略单元属性变化队列
        /// </summary>
        internal ConcurrentQueue<TradeUnitPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<TradeUnitPropertyChangeInfo>();

        /// <summary>
        /// 每时刻在策略单元的界面上的tradeunit的id集合 key:unitid value: goodsid 集合
        /// </summary>
        private ConcurrentDictionary<int, List<int>> htTradeUnitIDOnScreeen = new ConcurrentDictionary<int, List<int>>();
        //刷新计时器
        private Timer timer;
        //记录界面上可见的节点数
        private int currentVisibleNodesCount;
        /// <summary>
        /// Visible row count seen at the last rebuild of the on-screen map. Timer_Tick compares it
        /// with the tree's current count, and UpdateCacheData uses it as its per-tick write budget,
        /// with a floor of 60. It is set to -1 on scroll so the next tick always rebuilds.
        /// </summary>
        private int currentVisibleRowCount;
        //不可见缓存
        private List<TreeUnitListNodeInfo> listCacheNoVisible = new List<TreeUnitListNodeInfo>();
        /// <summary>
        /// Node cache keyed by unit ID. Each entry holds the unit's root node, its goods children
        /// keyed by goods UIID (with a null node until built) and field values waiting to be
        /// written. Every handler that maps a model object to a tree row looks it up here, so
        /// entries must be added and removed in step with the root nodes.
        /// </summary>
        private Dictionary<int, TreeUnitListNodeInfo> htCacheTreeListNode = new Dictionary<int, TreeUnitListNodeInfo>();
        /// <summary>
        /// Held while the cache or the on-screen map is changed, and while PreHandlePropertyChanged reads them.
        /// </summary>
        private readonly object syncCache = new object();
        //界面TreeListUI Helper
        private TreeListUIHelper treeListUIHelper;
        //计时器
        private Stopwatch watchRefresh=new Stopwatch();
        //判断树属性是否变化
        private bool IsChangedFiled = false;
        /// <summary>
        /// Set by the first Cleanup, so repeated calls return at once.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Set at the end of the first OnLoad. Until then Timer_Tick returns without work, and
        /// afterwards OnLoad skips its one-time subscription and menu building.
        /// </summary>
        private bool m_loaded;
        #endregion

        #region private 方法

        /// <summary>
        /// UC 属性及组件初始设定
        /// </summary>
        public StrategyResearchDataUC()
        {
            // InitializeComponent must run first because BindData builds the column map from
            // tlSpace's columns. The timer starts here, but its ticks return at once until OnLoad
            // sets m_loaded, so nothing is drained before the view model is wired in.
            InitializeComponent();
            if (!DesignMode)
            {                
                BindData();                
            }
            // Every 250 ms the tick refreshes progress and applies queued tree changes. Each queue
            // drain inside a tick stops after about 200 ms of work.
            timer = new Timer() { Interval = 250 };
            timer.Tick += Timer_Tick;
            timer.Start();

            ControlAutoSize();
            
        }

        /// <summary>
        /// Applies the shared auto-size helper to this control, then sets the reload button's
        /// height from Win32Helper.ScaleY. With a scale of 1.5, the height of 20 becomes 30 pixels.
        /// </summary>
        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this, false, true);
            miReloadTactic.Size = new Size(0, (int)(20 * Win32Helper.ScaleY));
        }

        /// <summary>
        /// 设置模块导入设置
        /// </summary>
        /// <param name="importSetting"></param>
        public void SetModuleImportSetting(torsafen.NativeImportSetting importSetting)
        {
            // Stores the setting on the control and, when a view model already exists, on its
            // research model too. A view model assigned after this call does not get the setting
            // from here.
            ImportSetting = importSetting; ;
            if (ViewModel != null)
            {
                ViewModel.StrategyResearchModel.ModuleImportSetting = importSetting;
            }

            // When the setting forbids UI modification, unit creation, deletion, import and export
            // are hidden on both the toolbar and the context menu, and batch formula application
            // is hidden in the menu. Nothing here makes them visible again, so a later permissive
            // call leaves them hidden.
            if (!BriviVik.Modules.Model.ModuleItem.IsUICanModify(importSetting))
            {
                miBatchNewResearchUnit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miCloseResearchUnit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miImportTradeUnit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miExportTradeUnit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                tsBatchNewResearchUnit.Visible = false;
                tsCloseResearchUnit.Visible = false;
                tsImportTradeUnit.Visible = false;
                tsExportTradeUnit.Visible = false;
                tsBatchSetTactics.Visible = false;
            }

        }

        /// <summary>
        /// Runs on the UI thread, since this is a Windows Forms timer. The timer is stopped for the
        /// length of the tick and restarted in finally. A slow tick therefore never overlaps the
        /// next one, and an exception is only logged instead of ending the refreshes. Node changes
        /// are applied first, so property writes in the same tick see the tree after any queued
        /// adds and removes.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }  
            timer.Stop();            
            try
            {
                //信息条刷新
                HandleProgress();

                // The node-change pass and the map rebuild hold syncCache because they add, remove
                // or replace the cache and map entries that PreHandlePropertyChanged reads from
                // model event handlers.
                lock (syncCache)
                {
                    HandleNodeChange();
                }
                // Property changes drain without the lock; they only look up cache entries and
                // write node cells.
                HandlePropertyChanged();

                //判断界面可视范围变化否
                if (tlSpace.VisibleNodesCount != currentVisibleNodesCount || tlSpace.ViewInfo.VisibleRowCount!=currentVisibleRowCount)
                {
                    // A changed visible node count or row count, including the -1 set on scroll,
                    // means rows entered or left the screen. The map that routes property changes
                    // is then rebuilt; otherwise the tick flushes parked values instead.
                    lock (syncCache)
                    {
                        RecreateTradeUnitIDList();
                    }
                }
                else
                {
                    //更新缓存的数据
                    UpdateCacheData();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("StrategyResearchDataUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Control添加Event handler
        /// </summary>
        private void BindData()
        {
            // The helper reads the tree's columns, so it must be built after InitializeComponent
            // and before any node is appended.
            treeListUIHelper = new TreeListUIHelper(tlSpace);
            tlSpace.OptionsBehavior.ReadOnly = true;
            tlSpace.OptionsView.AutoWidth = false;
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            // Row-based multi-select. TlSpace_SelectionChanged mirrors every selection change into
            // ViewModel.SelectedResearchUnits.
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;
            // A right-click keeps the current selection, so context-menu commands act on what was
            // already selected.
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            tlSpace.OptionsMenu.EnableFooterMenu = false;
            tlSpace.OptionsView.ShowIndicator = false;
            tlSpace.OptionsBehavior.AutoScrollOnSorting = false;
            // With expansion on double-click turned off, a double-click on a unit row does not
            // toggle it while TlSpace_MouseDoubleClick opens a report or the task settings.
            tlSpace.OptionsBehavior.AllowExpandOnDblClick = false;

            tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;
            tlSpace.SelectionChanged += TlSpace_SelectionChanged;
            tlSpace.FocusedNodeChanged += TlSpace_FocusedNodeChanged;
            tlSpace.CustomDrawNodeCell += TlSpace_CustomDrawNodeCell;
            tlSpace.MouseClick += TlSpace_MouseClick;
            tlSpace.MouseDoubleClick += TlSpace_MouseDoubleClick;
            tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            tlSpace.AfterCollapse += TlSpace_AfterCollapse;
            tlSpace.TopVisibleNodeIndexChanged += TlSpace_TopVisibleNodeIndexChanged;

            IsMaximizeChanged += TradeUnitForm_IsMaximizeChanged;

            cmMain.Opening += CmMain_Opening;
        }

        private void CmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Gives the control focus as the context menu opens.
            this.Focus();
        }

        /// <summary>
        /// Only left double-clicks on a row cell or its empty area act. The action uses
        /// ViewModel.CurrentResearchUnit, which TlSpace_FocusedNodeChanged keeps in step with the
        /// focused row, not the hit node itself. Running units are ignored, finished ones open the
        /// optimization report, and all others open the task settings.
        /// </summary>
        private void TlSpace_MouseDoubleClick(object sender , MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.ViewModel == null)
            {
                return;
            }

            // The hit test on ViewInfo finds the row under the pointer. A hit with no row info,
            // such as the column header, does nothing.
            var hiter= tlSpace.ViewInfo.GetHitTest(e.Location);
            if (hiter.RowInfo != null)
            {
                if (hiter.HitInfoType == HitInfoType.Empty || hiter.HitInfoType == HitInfoType.Cell)
                {
                    if (hiter.Node == null || hiter.Node.Tag == null)
                    {
                        return;
                    }

                    if (this.ViewModel == null || this.ViewModel.CurrentResearchUnit == null || this.ViewModel.CurrentResearchUnit.DataObject.UnitStatus == ZenleTec.Modules.Entities.StrategyResearch.EResearchUnitStatus.Running)
                    {
                        return;
                    }

                    if (this.ViewModel.CurrentResearchUnit.DataObject.IsFinished)
                    {
                        this.ViewModel.OpenReportCommand.Execute(null);
                    }
                    else
                    {
                        this.ViewModel.TaskSettingCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the status bar with the given caption and the progress reset to 0. HandleProgress
        /// later replaces the caption with a name and counts.
        /// </summary>
        public void ShowBarStatus(string procName)
        {
            miProcName.Caption = procName;
            this.miProgress.EditValue = 0;
            this.barStatus.Visible = true;
        }

        private void HideBarStatus()
        {
            this.barStatus.Visible = false;
        }

        /// <summary>
        /// Drains every pending progress record in one tick and applies each in turn, so only the
        /// last one stays on screen. A finished record hides the bar. An unfinished one shows it,
        /// with the caption as name(current/total) and the bar value as a percentage. ViewModel
        /// must be set, which holds once OnLoad has run.
        /// </summary>
        public void HandleProgress()
        {
              
            // PopProgressInfo returning null means nothing is pending, and the tick's progress
            // work ends here.
            TradeUnitProgressInfo info = this.ViewModel.PopProgressInfo();
            if (info == null)
            {
                return;
            }
            var lastinfo = info;

            while (true)
            {                
                if (lastinfo.IsFinish)
                {
                    this.barStatus.Visible = false;
                }
                else
                {
                    if (!this.barStatus.Visible)
                    {
                        this.barStatus.Visible = true;
                    }

                    miProcName.Caption = string.Format("{0}({1}/{2})", lastinfo.ProcName, lastinfo.Current, lastinfo.Total);
                    // Multiplying by 1.0 forces floating division: Current 3 of Total 12 gives 3.0
                    // / 12 * 100 = 25. A Total of 0 gives a non-finite double, not an exception.
                    this.miProgress.EditValue = lastinfo.Current * 1.0 / lastinfo.Total * 100;
                }
                // The next record is popped only after the current one is applied, so the loop
                // ends as soon as the source is empty.
                lastinfo = this.ViewModel.PopProgressInfo();
                if (lastinfo == null)
                {                    
                    break;
                }                
            }

        }

        /// <summary>
        /// 折叠 ,更新Node状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TlSpace_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Writes the collapsed state back to the unit model. A unit re-added later, for
            // example after the default sort rebuilds the collection, then starts collapsed and
            // has its goods rows deferred.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is ResearchTreeUnitModel))
            {
                return;
            }

            (e.Node.Tag as ResearchTreeUnitModel).Expand = e.Node.Expanded;
        }

        /// <summary>
        /// 展开动作时 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            //延迟加载  O(1)
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is ResearchTreeUnitModel))
            {
                return;
            }

            // Expanded is still false when this runs, so the stored Expand flag becomes true, the
            // state the node is about to enter.
            ResearchTreeUnitModel unit = e.Node.Tag as ResearchTreeUnitModel;
            // A unit missing from the cache is left to the tree's own expansion, with no lazy
            // building.
            if (!htCacheTreeListNode.ContainsKey(unit.ID))
            {
                return;
            }
            TreeUnitListNodeInfo info = htCacheTreeListNode[unit.ID];

          
            info.Data.Expand=!e.Node.Expanded;

            // On the first expansion only, a node is built for each cached goods entry, including
            // goods added while the unit was collapsed. BeginUnboundLoad and EndUnboundLoad batch
            // the additions.
            if(!info.IsLoadChild)                
            {
                //懒加载子节点 
                this.tlSpace.BeginUnboundLoad();
                foreach (var item in info.Childs)
                {
                    var childnode = info.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(item.Value.Data));
                    // The tag and the entry's Node are set so that styling, drawing, tooltips and
                    // property writes can find the new row.
                    childnode.Tag = item.Value.Data;
                    item.Value.Node = childnode;
                }
                this.tlSpace.EndUnboundLoad();
                //继承当前选中状态
                if (e.Node.Selected)
                {
                    // A selected unit passes its selection to the children just built. This
                    // matches how TlSpace_MouseClick keeps children's selection in step with their
                    // parent.
                    this.tlSpace.BeginSelection();
                    foreach (var item in info.Childs)
                    {
                        this.tlSpace.Selection.Add(item.Value.Node);
                    }
                    this.tlSpace.EndSelection();
                }

                // Set after the nodes exist. Later expansions then skip this block, and
                // HandleGoodsNodeChanged builds nodes for new goods directly.
                info.IsLoadChild = true;
            }
                        
        }
        
        /// <summary>
        /// 可见节点变化,下次刷新时重建可见节点列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TlSpace_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // -1 never equals a real count, so the next Timer_Tick rebuilds the on-screen map even
            // when scrolling leaves both counts unchanged.
            currentVisibleNodesCount = -1;
            currentVisibleRowCount = -1;
        }

        /// <summary>
        /// 刷新界面可视节点对应的TreeUnitListNodeInfo
        /// </summary>
        private void RecreateTradeUnitIDList()
        {

            // Called under syncCache from Timer_Tick. Rebuilds the map of which unit IDs and goods
            // UIIDs occupy visible rows. It then writes any parked field values for those rows, so
            // rows show current data as soon as they scroll into view.
            currentVisibleNodesCount = tlSpace.VisibleNodesCount;
            htTradeUnitIDOnScreeen.Clear();
            currentVisibleRowCount = tlSpace.ViewInfo.VisibleRowCount;
            // The scan reads one row past the visible count to include a partly visible last row:
            // a top index of 10 with 20 visible rows reads indices 10 to 30. Null nodes past the
            // end are skipped.
            for (int i = tlSpace.TopVisibleNodeIndex; i < tlSpace.TopVisibleNodeIndex + tlSpace.ViewInfo.VisibleRowCount+1; i++)
            {
                var node = tlSpace.GetNodeByVisibleIndex(i);
                // Each visible row tagged with a goods model is filed under its DataObject ID, the
                // same key the node cache uses for units, and its UIID is added to that unit's
                // list.
                if (node != null && node.Tag != null && node.Tag is ResearchTreeGoodsModel)
                {
                    ResearchTreeGoodsModel goods = node.Tag as ResearchTreeGoodsModel;
                    if (htTradeUnitIDOnScreeen.ContainsKey(goods.DataObject.ID))
                    {                        
                        htTradeUnitIDOnScreeen[goods.DataObject.ID].Add(goods.UIID);
                    }
                    else
                    {
                        var listGoodsID = new List<int>() { goods.UIID };
                        // The dictionary is concurrent, but this rebuild and every lookup in
                        // PreHandlePropertyChanged run under syncCache, so the check-then-add here
                        // is not raced.
                        htTradeUnitIDOnScreeen.AddOrUpdate(goods.DataObject.ID, listGoodsID, (key, value) => listGoodsID);
                    }
                }
            }
            

            //刷新节点数据
            this.tlSpace.BeginUpdate();
            try
            {
                foreach (var item in htTradeUnitIDOnScreeen)
                {
                    if (!htCacheTreeListNode.ContainsKey(item.Key))
                    {
                        // A unit ID with no cache entry ends the whole flush pass through return;
                        // EndUpdate still runs in finally.
                        return;
                    }
                    
                    var info= htCacheTreeListNode[item.Key];

                    // UpdateFieldToNode writes the parked values and also clears them, so a row is
                    // not written twice.
                    if (info.ChangedFieldNameDic.Count > 0)
                    {
                        info.UpdateFieldToNode();
                    }
                        
                    foreach (var goodsuiid in item.Value)
                    {
                        if (info.Childs.ContainsKey(goodsuiid))
                        {
                            var childinfo = info.Childs[goodsuiid];
                            // Children not yet built by a first expansion keep their values
                            // parked.
                            if (childinfo.Node == null)
                            {
                                continue;
                            }
                            if (childinfo.ChangedFieldNameDic.Count > 0)
                            {
                                childinfo.UpdateFieldToNode();
                            }

                        }
                    }

                }
            }
            finally
            {
                tlSpace.EndUpdate();
            }
        }

        /// <summary>
        /// 更新非当前界面可见的TradeUnit节点
        /// </summary>
        private void UpdateCacheData()
        {
            //check 是否有变化缓存数据
            if (listCacheNoVisible.Count == 0)
            {
                // Runs without syncCache; each entry's pending values are guarded by their own
                // dictionary lock. A new batch starts only when the previous one is fully used up
                // and some property changed since the last snapshot. The snapshot then takes every
                // cached unit, visible or not, and clears the flag.
                if (IsChangedFiled)
                {
                    listCacheNoVisible.AddRange(htCacheTreeListNode.Values.ToList());
                    IsChangedFiled = false;
                }
                else
                {
                    return;
                }
            }

            // The per-tick write budget is the visible row count with a floor of 60. With 25
            // visible rows, or -1 after scrolling, 60 writes are allowed.
            int maxrow = this.currentVisibleRowCount;
            if (maxrow <= 60)
            {
                maxrow = 60;
            }

            tlSpace.BeginUpdate();
            int removeCounter = 0,alterRecords=0;
            try
            {
                // Each unit or built child with pending values counts as one write. Only units
                // whose own values and children were fully flushed are counted in removeCounter.
                // When the budget runs out part-way through a unit, that unit stays at the head of
                // the list for the next tick.
                foreach (var info in listCacheNoVisible)
                {
                    if (info.ChangedFieldNameDic.Count > 0)
                    {      
                        info.UpdateFieldToNode();
                        ++alterRecords;
                        
                    }
                    // The check comes after the unit's own write, so the write that crosses the
                    // budget is still applied.
                    if (alterRecords > maxrow)
                    {
                        break;
                    }
                    foreach (var chlidinfo in info.Childs.Values)
                    {
                        if (chlidinfo.Node == null)
                        {
                            continue;
                        }
                        if (chlidinfo.ChangedFieldNameDic.Count > 0)
                        {
                            chlidinfo.UpdateFieldToNode();
                            ++alterRecords;
                            if (alterRecords > maxrow)
                            {
                                break;
                                
                            }
                        }
         
                    }
                    if (alterRecords > maxrow)
                    {
                        break;
                    }
                    //此节点已经处理
                    ++removeCounter;
                }
                // With a budget of 60 and 3 writes per unit, the count reaches 60 after 20 units.
                // The 21st unit's own write makes it 61 and the loop breaks. The first 20 entries
                // are removed, and the 21st resumes next tick with its children still pending.
                listCacheNoVisible.RemoveRange(0, removeCounter);
            }
            finally
            {
                tlSpace.EndUpdate();
            }

        }

        /// <summary>
        /// 窗口最大化切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeUnitForm_IsMaximizeChanged(object sender, EventArgs e)
        {
            // Copies the sender's maximize state and swaps the button's hint and icon between
            // restore and maximize.
            BaseUserControl uitemp = sender as BaseUserControl;
            if (uitemp != null)
            {
                IsMaximize = uitemp.IsMaximize;
                barButtonMax.Hint = IsMaximize ? "还原" : "最大化";                
                barButtonMax.ImageOptions.Image = IsMaximize ?global::BriviVik.Common.Resources.restore_b_16 : global::BriviVik.Common.Resources.maximize_b_16;
            }

        }

        /// <summary>
        /// Node展开折叠时情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TlSpace_MouseClick(object sender, MouseEventArgs e)
        {           
            // Left clicks only. A click on a column header and a click on a unit row are handled
            // differently below; a click that hits no column does nothing.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Point hitpoint = new Point(e.X, e.Y);
            var hiter = tlSpace.CalcHitInfo(hitpoint);

            if (hiter.Column == null)
            {
                return;
            }
            if (hiter.HitInfoType == HitInfoType.Column)
            {
                if (hiter.Column.FieldName.CompareTo("Seq") == 0)
                {
                    var colmuninfo = tlSpace.ViewInfo.ColumnsInfo[hiter.Column];
                    // The first 16 pixels of the Seq header, starting 2 pixels in from its left
                    // edge, hold the expand/collapse icon from imgMain. A click there toggles
                    // every unit through the view model, then expands or collapses the whole tree
                    // to match ViewModel.IsExpand.
                    Rectangle colbounds = new Rectangle(colmuninfo.Bounds.Left + 2, colmuninfo.Bounds.Top, 16,colmuninfo.Bounds.Height);
                   
                    if (colbounds.Contains(hitpoint))
                    {
                        // Sorting is turned off when the click lands on the icon, and turned back
                        // on by any other click on the Seq header, so the rest of the header still
                        // sorts.
                        hiter.Column.OptionsColumn.AllowSort = false;

                        this.ViewModel.ExpandAllTradeUnitCommand.Execute(null);

                        if (ViewModel.IsExpand)
                        {                            
                            // Image 1 has the key "Expand.png" and image 0 "Collapse.png" in
                            // imgMain.
                            hiter.Column.ImageIndex = 1;
                            tlSpace.ExpandAll();
                        }
                        else
                        {
                            hiter.Column.ImageIndex =0;
                            tlSpace.CollapseAll();
                        }
                        
                    }
                    else
                    {
                        hiter.Column.OptionsColumn.AllowSort = true;
                    }
                }
            }
            else if(hiter.HitInfoType== HitInfoType.Cell || hiter.HitInfoType == HitInfoType.Button)
            {
                // Row clicks matter only on unit rows whose children are already built. For units
                // whose children are not built, TlSpace_SelectionChanged adds the goods data
                // directly.
                if (hiter.Node == null || hiter.Node.Tag == null || !(hiter.Node.Tag is ResearchTreeUnitModel))
                {
                    return;
                }                

                var unit = hiter.Node.Tag as ResearchTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unit.ID))
                {
                    return;
                }
                var info = htCacheTreeListNode[unit.ID];
                if (!info.IsLoadChild)
                {
                    return;
                }

                if (hiter.Node.Selected)
                {
                    // A selected, collapsed unit pulls all its child nodes into the selection, and
                    // an unselected unit drops them. A selected, expanded unit leaves its
                    // children's selection as the user set it.
                    if (!hiter.Node.Expanded)                        
                    {
                        //  展开时选中
                        this.tlSpace.BeginSelection();
                        foreach (var item in info.Childs)
                        {
                            this.tlSpace.Selection.Add(item.Value.Node);
                        }
                        this.tlSpace.EndSelection();
                    }
                }
                else
                {
                    this.tlSpace.BeginSelection();
                    foreach (var item in info.Childs)
                    {
                        this.tlSpace.Selection.Remove(item.Value.Node);
                    }
                    this.tlSpace.EndSelection();
                }
            }
        }        

        /// <summary>
        /// Rows tagged with a goods model whose source is User get a light yellow background unless
        /// selected. Selected rows and all other rows keep the appearance's own back color.
        /// </summary>
        private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if(e.Column == null)
            {
                return;
            }
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is ResearchTreeGoodsModel))
            {
                return;
            }
          
            ResearchTreeGoodsModel goods = e.Node.Tag as ResearchTreeGoodsModel;

            if (e.Node.Selected)
            {
                e.Appearance.BackColor = e.Appearance.GetBackColor();
            }
            else
            {
                if (goods.Source == eTradeGoodsSource.User)
                {
                    e.Appearance.BackColor = Color.LightYellow;
                }
                else
                {
                    e.Appearance.BackColor = e.Appearance.GetBackColor();
                }
            }
        }

        /// <summary>
        /// Colors an integer value black at zero, green when negative and red when positive.
        /// </summary>
        private void FormatNumbericColor(long dataValue,GetCustomNodeCellStyleEventArgs e)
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

        /// <summary>
        /// Same coloring, except that zero means the value rounds to zero at the given number of
        /// digits, as decided by NormalCommon.RoundIsZero.
        /// </summary>
        private void FormatNumbericColor(double dataValue,int digit, GetCustomNodeCellStyleEventArgs e)
        {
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
                e.Appearance.ForeColor = Color.Red;                
            }
        }

        /// <summary>
        /// Keeps ViewModel.CurrentResearchUnit on the focused row, which the double-click handler
        /// reads. No focused row, or a tag that is not a goods model, leaves it null.
        /// </summary>
        private void TlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if(e.Node==null || e.Node.Tag == null)
            {
                ViewModel.CurrentResearchUnit = null;
                return;
            }

            ViewModel.CurrentResearchUnit = e.Node.Tag as ResearchTreeGoodsModel;
        }

        /// <summary>
        /// Rebuilds ViewModel.SelectedResearchUnits from scratch on each selection change. Every
        /// selected row tagged with a goods model is added. For a selected unit whose children were
        /// never built, the cached goods data are added as well, since those goods have no nodes
        /// that could be selected.
        /// </summary>
        private void TlSpace_SelectionChanged(object sender, EventArgs e)
        {
            ViewModel.SelectedResearchUnits.Clear();
            for (int i = 0; i < this.tlSpace.Selection.Count; i++)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode node = this.tlSpace.Selection[i];
                if (node.Tag != null && node.Tag is ResearchTreeGoodsModel)
                {
                    var uitemp = node.Tag as ResearchTreeGoodsModel;
                    ViewModel.SelectedResearchUnits.Add(uitemp);

                    if (node.Tag is ResearchTreeUnitModel)
                    {
                        if (htCacheTreeListNode.ContainsKey(uitemp.DataObject.ID))
                        {
                            var info = htCacheTreeListNode[uitemp.DataObject.ID];
                            if (!info.IsLoadChild)
                            {
                                foreach (var item in info.Childs)
                                {
                                    ViewModel.SelectedResearchUnits.Add(item.Value.Data);
                                }
                            }
                        }
                    }                 
                }
                
            }
        }        

        private void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Only the UnitName and BarCount columns are custom drawn; every other cell uses
            // default painting.
            var columnname = e.Column.FieldName;
            switch (columnname)
            {
                case "UnitName":
                    HandleCustomDrawUnitName(e);
                    break;
                case "BarCount":
                    HandleCustomDrawBarCount(e);
                    break;
                default:
                    break;
            }
        }

        private void HandleCustomDrawUnitName(CustomDrawNodeCellEventArgs e)
        {
            #region UnitName
            // Unit rows only. Draws the unit name on the left and the goods count on the right in
            // the smaller memo font in green. The cell is then marked handled, so the default text
            // is not painted.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is ResearchTreeUnitModel))
            {
                return;
            }

            var info = e.Node.Tag as ResearchTreeUnitModel;
            if (!e.Node.Selected)
            {                                
                if (info.Source == eTradeGoodsSource.User)
                {
                    e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);                    
                }
            }
            string buynumstr = info.GoodsCount.ToString();
            var f = e.Appearance.GetStringFormat();
            var font = e.Appearance.Font;
            // The count's measured width decides the split. In an 80-pixel cell where the count
            // measures 8 pixels, the count gets the rightmost 8 pixels and the name the first 70,
            // leaving 2 pixels of padding.
            var s = e.Cache.Graphics.MeasureString(buynumstr, font, e.Bounds.Width, f);
            int padding = 2;
            int memowidth = (int)s.Width;
            Rectangle memorect = new Rectangle(e.Bounds.Left + e.Bounds.Width - memowidth, e.Bounds.Top, memowidth, e.Bounds.Height);
            Rectangle namerect = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - memowidth - padding, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, font, e.Appearance.GetForeBrush(e.Cache), namerect, f);
            e.Cache.DrawString(buynumstr, treeListUIHelper.MemoFont, Brushes.Green, memorect, f);
            e.Handled = true;
            #endregion
        }

        private void HandleCustomDrawBarCount(CustomDrawNodeCellEventArgs e)
        {
            #region BarCount
            // Rows tagged with a goods model only. The yellow fill for user-sourced rows is
            // painted first. With no Progress text the method returns unhandled and default
            // painting takes over. Otherwise the cell value is drawn on the left and Progress in
            // red at the right edge, with no padding.
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is ResearchTreeGoodsModel))
            {
                return;
            }

            var info = e.Node.Tag as ResearchTreeGoodsModel;
            if (!e.Node.Selected)
            {
                if (info.Source == eTradeGoodsSource.User)
                {
                    e.Cache.FillRectangle(Brushes.LightYellow, e.Bounds);
                }
            }
            if (string.IsNullOrEmpty(info.Progress))
            {
                return;
            }
            var f = e.Appearance.GetStringFormat();
            var font = e.Appearance.Font;
            var s = e.Cache.Graphics.MeasureString(info.Progress, font, e.Bounds.Width, f);
            int memowidth = (int)s.Width;
            Rectangle memorect = new Rectangle(e.Bounds.Left + e.Bounds.Width - memowidth, e.Bounds.Top, memowidth, e.Bounds.Height);
            Rectangle namerect = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - memowidth, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, font, e.Appearance.GetForeBrush(e.Cache), namerect, f);
            e.Cache.DrawString(info.Progress, treeListUIHelper.MemoFont, Brushes.Red, memorect, f);
            e.Handled = true;
            #endregion
        }

        #endregion

        #region 工具栏菜单触发处理
        /// <summary>
        /// 处理节点变化动作
        /// </summary>
        private void HandleNodeChange()
        {
            // Called under syncCache. Applies queued collection changes in arrival order inside
            // one unbound-load batch, stopping once about 200 ms of handler time has built up; the
            // rest waits for the next tick. The first dequeue comes before timing and batching, so
            // an empty queue costs nothing.
            TradeUnitChangeInfo info = null;
            if (!this.UnitsChangeQueue.TryDequeue(out info))
            {
                return;
            }

            watchRefresh.Restart();

            this.tlSpace.BeginUnboundLoad();
            while (true)
            {                
                //延迟加载， 开启 tlSpace.OptionsBehavior.PopulateServiceColumns = true； 
                switch (info.NodeType)
                {
                    case eNodeType.NodeType_Unit:                              
                        HandleUnitNodeChange(info.EventData as NotifyCollectionChangedEventArgs);
                        break;
                    case eNodeType.NodeType_Goods:
                        HandleGoodsNodeChanged(info.EventData as NotifyCollectionChangedEventArgs);
                        break;
                    default:
                        break;
                }
                watchRefresh.Stop();
                // The stopwatch is paused while the next item is taken, so only handler time
                // counts toward the 200 ms. Restart above zeroes the watch that
                // HandlePropertyChanged also uses.
                if (watchRefresh.ElapsedMilliseconds > 200 || !this.UnitsChangeQueue.TryDequeue(out info))
                {
                    break;
                }
                watchRefresh.Start();
            }
            this.tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// 处理节点属性变化
        /// </summary>
        private void HandlePropertyChanged()
        {
            // Writes queued on-screen property changes to their nodes inside one
            // BeginUpdate/EndUpdate pair. It uses the same 200 ms budget and the same watchRefresh
            // as HandleNodeChange.
            TradeUnitPropertyChangeInfo info = null;
            if (!this.PropertyChangeQueue.TryDequeue(out info))
            {
                return;
            }

            watchRefresh.Restart();

            this.tlSpace.BeginUpdate();    //延迟
            while (true)
            {
                var sender = info.Sender;
                var e = info.EventData;
                HandlePropertyChanged(sender, e);
                watchRefresh.Stop();
                if (watchRefresh.ElapsedMilliseconds > 200 || !this.PropertyChangeQueue.TryDequeue(out info))
                {
                    break;
                }
                watchRefresh.Start();
            }
            this.tlSpace.EndUpdate();

        }

        /// <summary>
        /// 合约单元集合更新处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {            
            // Runs on whichever thread raises the collection event. PropertyChanged on added or
            // removed units and their goods, and the goods collection's CollectionChanged, are
            // wired or unwired at once. The event itself is queued, so the tree changes only on
            // the timer. Move and Reset are only queued; handlers for a reset are detached later
            // from the node cache in HandleUnitNodeChange.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is ResearchTreeUnitModel)
                        {
                            (newItem as ResearchTreeUnitModel).PropertyChanged += TradeUnit_PropertyChanged;
                            var unit = newItem as ResearchTreeUnitModel;
                            unit.Goods.CollectionChanged += TreeGoods_CollectionChanged;
                            foreach (ResearchTreeGoodsModel goods in unit.Goods)
                            {
                                goods.PropertyChanged += TradeUnit_PropertyChanged;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is ResearchTreeUnitModel)
                        {
                            (item as ResearchTreeUnitModel).PropertyChanged -= TradeUnit_PropertyChanged;
                            var unit = item as ResearchTreeUnitModel;
                            unit.Goods.CollectionChanged -= TreeGoods_CollectionChanged;

                            foreach (ResearchTreeGoodsModel goods in unit.Goods)
                            {
                                goods.PropertyChanged -= TradeUnit_PropertyChanged;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    // Any action without a case here is logged and still queued.
                    Logger.Info(string.Format("StrategyResearch.TradeUnits_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
            this.UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo()
            {
                NodeType = eNodeType.NodeType_Unit,
                EventData = e
            });
        }

        /// <summary>
        /// 处理合约单元集合更新
        /// </summary>
        /// <param name="e"></param>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {            
            // Mirrors root-level changes of ViewModel.ResearchUnits into the tree and the node
            // cache.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is ResearchTreeUnitModel)
                        {
                            ResearchTreeUnitModel unit = newItem as ResearchTreeUnitModel;
                            // A unit already in the cache is not added a second time.
                            if (!htCacheTreeListNode.ContainsKey(unit.ID))
                            {
                                // Appended as a root node tagged with the unit. IsLoadChild starts
                                // as the unit's saved Expand state, so an expanded unit has its
                                // children built now and a collapsed one defers them.
                                var unitnode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(unit), null,unit);
                                TreeUnitListNodeInfo info = new TreeUnitListNodeInfo()
                                {
                                    ID=unit.ID,
                                    Data = unit,
                                    Node = unitnode,
                                    IsLoadChild = (unit as ResearchTreeGoodsModel).Expand
                                };
                                // The cache entry is added before any child nodes, so BeforeExpand
                                // and later handlers can already find the unit.
                                htCacheTreeListNode.Add(unit.ID, info);

                                if (unit.Goods.Count > 0)
                                {
                                    // Collapsed unit: HasChildren shows the expand button without
                                    // any child nodes, and each goods item is cached with a null
                                    // node for TlSpace_BeforeExpand to build. The continue moves
                                    // on to the next added unit.
                                    if (!(unit as ResearchTreeGoodsModel).Expand)
                                    {
                                        //延迟加载，下次展开时添加
                                        unitnode.HasChildren = unit.Goods.Count > 0;
                                        // ToList copies the goods first, so the loop reads a fixed
                                        // snapshot of the collection.
                                        foreach (ResearchTreeGoodsModel goods in unit.Goods.ToList())
                                        {
                                            if (!info.Childs.ContainsKey(goods.UIID))
                                            {
                                                info.Childs.Add(goods.UIID, new TreeGoodsListNodeInfo()
                                                {
                                                    Data = goods,
                                                    Node = null
                                                });
                                            }
                                        }
                                        continue;
                                    }

                                    // Expanded unit: child nodes are built at once, skipping any
                                    // goods UIID already cached, and the unit node is expanded.
                                    foreach (ResearchTreeGoodsModel goods in unit.Goods.ToList())
                                    {
                                        if (!info.Childs.ContainsKey(goods.UIID))
                                        {
                                            var goodsnode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(goods), unitnode, goods);
                                            info.Childs.Add(goods.UIID, new TreeGoodsListNodeInfo()
                                            {
                                                Data = goods,
                                                Node = goodsnode
                                            });
                                        }
                                    }
                                    // IsLoadChild is already true, so if BeforeExpand fires here
                                    // it builds nothing a second time.
                                    unitnode.Expand();
                                    
                                }

                            }

                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object delitem in e.OldItems)
                    {
                        if (delitem is ResearchTreeUnitModel)
                        {
                            ResearchTreeUnitModel unit = delitem as ResearchTreeUnitModel;
                            if (htCacheTreeListNode.ContainsKey(unit.ID))
                            {
                                var info = htCacheTreeListNode[unit.ID];
                                // The tag is cleared before removal, so handlers that check Tag
                                // for null ignore the detached node. Its cache entry goes with it,
                                // so queued property changes for the unit find nothing.
                                info.Node.Tag = null;
                                tlSpace.Nodes.Remove(info.Node);
                                htCacheTreeListNode.Remove(unit.ID);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:                    
                    // Reset: detaches the handlers from every cached unit and child and drops the
                    // node references, then clears the tree and the cache. Units raised in later
                    // Add events are wired and added again.
                    foreach (var item in htCacheTreeListNode.Values)
                    {
                        item.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                        item.Data.Goods.CollectionChanged -= TreeGoods_CollectionChanged;

                        foreach (var goodsitem in item.Childs)
                        {
                            goodsitem.Value.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                            goodsitem.Value.Node = null;                             
                        }
                        item.Node = null;
                    }
                    tlSpace.Nodes.Clear();
                    htCacheTreeListNode.Clear();
                    break;
                case NotifyCollectionChangedAction.Move:
                    //记录当前节点的索引位置
                    int index = e.NewStartingIndex;
                    // Every moved unit is placed at NewStartingIndex among the root nodes.
                    foreach (var item in e.NewItems)
                    {
                        if (item is ResearchTreeUnitModel)
                        {
                            ResearchTreeUnitModel unit = item as ResearchTreeUnitModel;
                            if (htCacheTreeListNode.ContainsKey(unit.ID))
                            {
                                TreeUnitListNodeInfo info = htCacheTreeListNode[unit.ID];
                                tlSpace.SetNodeIndex(info.Node, index);
                            }
                        }
                    }
                    break;
                // Replace leaves the tree unchanged.
                case NotifyCollectionChangedAction.Replace:                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 商品集合更新处理
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Wires or unwires PropertyChanged on added or removed goods at once and queues the
            // event as a goods change. Any other action is logged and still queued.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is ResearchTreeGoodsModel)
                        {
                            (newItem as ResearchTreeGoodsModel).PropertyChanged += TradeUnit_PropertyChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is ResearchTreeGoodsModel)
                        {
                            (item as ResearchTreeGoodsModel).PropertyChanged -= TradeUnit_PropertyChanged;
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("StrategyResearch.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
            this.UnitsChangeQueue.Enqueue(new TradeUnitChangeInfo()
            {
                NodeType = eNodeType.NodeType_Goods,
                EventData = e
            });
        }

        /// <summary>
        /// 处理商品集合更新
        /// </summary>
        /// <param name="e"></param>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            // Goods are matched to their unit through DataObject.ID. HasChildren is set on any
            // add, so a collapsed unit shows its expand button.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is ResearchTreeGoodsModel)
                        {
                            ResearchTreeGoodsModel goods = newItem as ResearchTreeGoodsModel;                            
                            if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                            {
                                TreeUnitListNodeInfo info = htCacheTreeListNode[goods.DataObject.ID];
                                DevExpress.XtraTreeList.Nodes.TreeListNode goodsnode = null;
                                if (!info.Node.HasChildren)
                                {
                                    info.Node.HasChildren = true;
                                }
                                if (!info.Childs.ContainsKey(goods.UIID))
                                {
                                    // A node is built only when the unit's children are already
                                    // loaded; otherwise the entry is cached with a null node and
                                    // built on first expansion. A new node goes to the front only
                                    // when the event inserted at index 0; at any other index it is
                                    // appended at the end.
                                    if (info.IsLoadChild)
                                    {
                                        //插入到头部才必要设置Index
                                        if (e.NewStartingIndex == 0)
                                        {
                                            //添加组合
                                            goodsnode = info.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                            //设置自身在父节点的子节点顺序
                                            tlSpace.SetNodeIndex(goodsnode, e.NewStartingIndex);
                                            //设置Tag
                                            goodsnode.Tag = goods;
                                        }
                                        else
                                        {
                                            //添加组合
                                            goodsnode = info.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goods));
                                            //设置Tag
                                            goodsnode.Tag = goods;
                                        }                                        
                                    }
                                    // The cache entry is added whether or not a node was built, so
                                    // later expansions and property changes can find the goods
                                    // item.
                                    info.Childs.Add(goods.UIID, new TreeGoodsListNodeInfo() { Data = goods ,Node = goodsnode });

                                }
                            }                            
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        if (item is ResearchTreeGoodsModel)
                        {
                            ResearchTreeGoodsModel goods = item as ResearchTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                            {
                                TreeUnitListNodeInfo info = htCacheTreeListNode[goods.DataObject.ID];
                        
                                // A goods entry whose node was never built is only removed from
                                // the cache.
                                if (info.Childs.ContainsKey(goods.UIID))
                                {
                                    var childnode = info.Childs[goods.UIID].Node;
                                    if (childnode != null)
                                    {
                                        childnode.Tag = null;
                                        info.Node.Nodes.Remove(childnode);
                                    }
                                    info.Childs.Remove(goods.UIID);
                                }

                            }

                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("StrategyResearch.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// 合约集合属性变化动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marks that some field changed, which lets UpdateCacheData start a new flush batch.
            // The change is then routed under syncCache, so the timer cannot swap the cache or the
            // on-screen map in the middle of the lookup.
            IsChangedFiled = true;
            //记录是否需要更新
            lock (syncCache)
            {
                PreHandlePropertyChanged(sender, e);
            }
        }

        private void PreHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Routes a change by visibility. A unit whose ID is on screen, or a goods item whose
            // unit ID and UIID are both on screen, is queued for HandlePropertyChanged. Anything
            // else is parked as its latest value by field name. It is written when it scrolls into
            // view or by a later UpdateCacheData batch. Units are tested first so a unit sender
            // takes the unit branch.
            if (sender is ResearchTreeUnitModel)
            {
                var unit = sender as ResearchTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unit.ID))
                {
                    return;
                }
                var info = htCacheTreeListNode[unit.ID];
                // A unit with no node takes no change at all.
                if (info.Node == null)
                {
                    return;
                }

                if (!htTradeUnitIDOnScreeen.ContainsKey(info.ID))
                {
                    // The parked value is read from the model when the event arrives. A second
                    // change to the same field replaces the first: TotalNum set to 5 and then 9
                    // leaves only 9 to write.
                    switch (e.PropertyName)
                    {
                        case "Seq":
                            info.AddChangedFiled(e.PropertyName, unit.SeqModel.Seq);
                            break;
                        case "GroupName":
                            info.AddChangedFiled(e.PropertyName, unit.GroupName);
                            break;
                        case "UnitName":
                            info.AddChangedFiled(e.PropertyName, unit.UnitName);
                            break;
                        case "TacticDesc":
                            info.AddChangedFiled(e.PropertyName, unit.TacticDesc);
                            break;
                        case "GoodsCode":
                            info.AddChangedFiled(e.PropertyName, unit.GoodsCode);
                            break;
                        case "GoodsAbbr":
                            info.AddChangedFiled(e.PropertyName, unit.GoodsAbbr);
                            break;
                        case "TermDesc":
                            info.AddChangedFiled(e.PropertyName, unit.TermDesc);
                            break;
                        case "GoodsCodeType":
                            info.AddChangedFiled(e.PropertyName, unit.GoodsCodeType);
                            break;
                        case "StartTime":
                            info.AddChangedFiled(e.PropertyName, unit.StartTime);
                            break;
                        case "EndTime":
                            info.AddChangedFiled(e.PropertyName, unit.EndTime);
                            break;
                        case "UpdateTime":
                            info.AddChangedFiled(e.PropertyName, unit.UpdateTime);
                            break;
                        case "BarCount":
                            info.AddChangedFiled(e.PropertyName, unit.BarCount);
                            break;
                        case "TargetDesc":
                            info.AddChangedFiled(e.PropertyName, unit.TargetDesc);
                            break;
                        case "TaskStateDesc":
                            info.AddChangedFiled(e.PropertyName, unit.TaskStateDesc);
                            break;
                        case "TotalNum":
                            info.AddChangedFiled(e.PropertyName, unit.TotalNum);
                            break;
                        case "ElapsedDesc":
                            info.AddChangedFiled(e.PropertyName, unit.ElapsedDesc);
                            break;
                        case "LeaveDesc":
                            info.AddChangedFiled(e.PropertyName, unit.LeaveDesc);
                            break;
                        case "CreateTimeDesc":
                            info.AddChangedFiled(e.PropertyName, unit.CreateTimeDesc);
                            break;
                        case "Detail":
                            info.AddChangedFiled(e.PropertyName, unit.Detail);
                            break;
                        default:
                            break;
                    }                   
                }
                else
                {
                    // On-screen changes keep the sender and the event, so the value is read from
                    // the model when the queue is drained, not when the change happened.
                    PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                    {
                        Sender = sender,
                        EventData = e
                    });
                }
            }
            else if (sender is ResearchTreeGoodsModel)
            {                
                var goods = sender as ResearchTreeGoodsModel;                
                if (!htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                {
                    return;
                }
                var info = htCacheTreeListNode[goods.DataObject.ID];
                if (!info.Childs.ContainsKey(goods.UIID))
                {
                    return;
                }
                var childinfo = info.Childs[goods.UIID];
                if (childinfo.Node == null)
                {
                    return;
                }                
                // A goods row counts as on screen only when its unit's ID is in the map and that
                // unit's list holds this goods UIID.
                bool refresh = true;
                if (!htTradeUnitIDOnScreeen.ContainsKey(info.ID))
                {
                    refresh = false;
                }
                else if (!htTradeUnitIDOnScreeen[info.ID].Contains(goods.UIID))
                {
                    refresh = false;
                }

                if (!refresh)
                {
                    // Goods carry fewer fields than units. Sequence, group, name and tactic
                    // changes on a goods sender are not recorded.
                    switch (e.PropertyName)
                    {                        
                        case "GoodsCode":
                            childinfo.AddChangedFiled(e.PropertyName, goods.GoodsCode);
                            break;
                        case "GoodsAbbr":
                            childinfo.AddChangedFiled(e.PropertyName, goods.GoodsAbbr);
                            break;
                        case "TermDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.TermDesc);
                            break;
                        case "GoodsCodeType":
                            childinfo.AddChangedFiled(e.PropertyName, goods.GoodsCodeType);
                            break;
                        case "StartTime":
                            childinfo.AddChangedFiled(e.PropertyName, goods.StartTime);
                            break;
                        case "EndTime":
                            childinfo.AddChangedFiled(e.PropertyName, goods.EndTime);
                            break;
                        case "UpdateTime":
                            childinfo.AddChangedFiled(e.PropertyName, goods.UpdateTime);
                            break;
                        case "BarCount":
                            childinfo.AddChangedFiled(e.PropertyName, goods.BarCount);
                            break;
                        case "TargetDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.TargetDesc);
                            break;
                        case "TaskStateDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.TaskStateDesc);
                            break;
                        case "TotalNum":
                            childinfo.AddChangedFiled(e.PropertyName, goods.TotalNum);
                            break;
                        case "ElapsedDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.ElapsedDesc);
                            break;
                        case "LeaveDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.LeaveDesc);
                            break;
                        case "CreateTimeDesc":
                            childinfo.AddChangedFiled(e.PropertyName, goods.CreateTimeDesc);
                            break;
                        case "Detail":
                            childinfo.AddChangedFiled(e.PropertyName, goods.Detail);
                            break;                        
                        default:
                            break;
                    }
                }
                else
                {
                    // Same deferred read as for units: the model is read again when the queue is
                    // drained.
                    PropertyChangeQueue.Enqueue(new TradeUnitPropertyChangeInfo()
                    {
                        Sender = sender,
                        EventData = e
                    });
                }
            }
        }


        /// <summary>
        /// 合约单元属性变化处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes one property's current model value into the matching node cell; property
            // names double as column field names. Unit senders are tested first, so they take the
            // unit branch. Unknown names, and objects without a cache entry or a built node, are
            // ignored.
            if (sender is ResearchTreeUnitModel)
            {                
                var unit = sender as ResearchTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(unit.ID))
                {
                    return;
                }
                
                var info =htCacheTreeListNode[unit.ID];

                if(info.Node == null)
                {
                    return;
                }
                
                switch (e.PropertyName)
                {

                    case "Seq":
                        info.Node.SetValue(e.PropertyName, unit.SeqModel.Seq);
                        break;
                    case "GroupName":
                        info.Node.SetValue(e.PropertyName, unit.GroupName);
                        break;
                    case "UnitName":
                        info.Node.SetValue(e.PropertyName, unit.UnitName);
                        break;
                    case "TacticDesc":
                        info.Node.SetValue(e.PropertyName, unit.TacticDesc);
                        break;
                    case "GoodsCode":
                        info.Node.SetValue(e.PropertyName, unit.GoodsCode);
                        break;
                    case "GoodsAbbr":
                        info.Node.SetValue(e.PropertyName, unit.GoodsAbbr);
                        break;
                    case "TermDesc":
                        info.Node.SetValue(e.PropertyName, unit.TermDesc);
                        break;
                    case "GoodsCodeType":
                        info.Node.SetValue(e.PropertyName, unit.GoodsCodeType);
                        break;
                    case "StartTime":
                        info.Node.SetValue(e.PropertyName, unit.StartTime);
                        break;
                    case "EndTime":
                        info.Node.SetValue(e.PropertyName, unit.EndTime);
                        break;
                    case "UpdateTime":
                        info.Node.SetValue(e.PropertyName, unit.UpdateTime);
                        break;
                    case "BarCount":
                        info.Node.SetValue(e.PropertyName, unit.BarCount);
                        break;
                    case "TargetDesc":
                        info.Node.SetValue(e.PropertyName, unit.TargetDesc);
                        break;
                    case "TaskStateDesc":
                        info.Node.SetValue(e.PropertyName, unit.TaskStateDesc);
                        break;
                    case "TotalNum":
                        info.Node.SetValue(e.PropertyName, unit.TotalNum);
                        break;
                    case "ElapsedDesc":
                        info.Node.SetValue(e.PropertyName, unit.ElapsedDesc);
                        break;
                    case "LeaveDesc":
                        info.Node.SetValue(e.PropertyName, unit.LeaveDesc);
                        break;
                    case "CreateTimeDesc":
                        info.Node.SetValue(e.PropertyName, unit.CreateTimeDesc);
                        break;
                    case "Detail":
                        info.Node.SetValue(e.PropertyName, unit.Detail);
                        break;
                    default:
                        break;
                }
            }
            else if ( sender is ResearchTreeGoodsModel)
            {
                var goods = sender as ResearchTreeGoodsModel;
                if (!htCacheTreeListNode.ContainsKey(goods.DataObject.ID))
                {
                    return;
                }
                var info = htCacheTreeListNode[goods.DataObject.ID];
                if (!info.Childs.ContainsKey(goods.UIID))
                {
                    return;
                }
                var chlidinfo = info.Childs[goods.UIID];
                if (chlidinfo.Node == null)
                {
                    return;
                }                
                // Goods rows take only goods fields. Cells that ConvertToRowData left empty for a
                // goods row are filled only by these writes.
                switch (e.PropertyName)
                {
                    case "GoodsCode":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.GoodsCode);
                        break;
                    case "GoodsAbbr":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.GoodsAbbr);
                        break;
                    case "TermDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.TermDesc);
                        break;
                    case "GoodsCodeType":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.GoodsCodeType);
                        break;
                    case "StartTime":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.StartTime);
                        break;
                    case "EndTime":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.EndTime);
                        break;
                    case "UpdateTime":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.UpdateTime);
                        break;
                    case "BarCount":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.BarCount);
                        break;
                    case "TargetDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.TargetDesc);
                        break;
                    case "TaskStateDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.TaskStateDesc);
                        break;
                    case "TotalNum":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.TotalNum);
                        break;
                    case "ElapsedDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.ElapsedDesc);
                        break;
                    case "LeaveDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.LeaveDesc);
                        break;
                    case "CreateTimeDesc":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.CreateTimeDesc);
                        break;
                    case "Detail":
                        chlidinfo.Node.SetValue(e.PropertyName, goods.Detail);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 清空事件
        /// </summary>
        private void RemoveControlEventHandler()
        {

            // Detaches the timer and every handler added in BindData and OnLoad. Tick is unhooked
            // before the stop, so a tick already queued finds no handler.
            timer.Tick -= Timer_Tick;
            timer.Stop();
            tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;
            tlSpace.SelectionChanged -= TlSpace_SelectionChanged;
            tlSpace.FocusedNodeChanged -= TlSpace_FocusedNodeChanged;
            tlSpace.CustomDrawNodeCell -= TlSpace_CustomDrawNodeCell;
            tlSpace.MouseClick -= TlSpace_MouseClick;
            tlSpace.MouseDoubleClick -= TlSpace_MouseDoubleClick;
            tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
            tlSpace.AfterCollapse -= TlSpace_AfterCollapse;
            tlSpace.TopVisibleNodeIndexChanged -= TlSpace_TopVisibleNodeIndexChanged;
            ViewModel.ResearchUnits.CollectionChanged -= TradeUnits_CollectionChanged;
            IsMaximizeChanged -= TradeUnitForm_IsMaximizeChanged;


        }

        #endregion

        #region override method

        protected override void OnLoad(EventArgs e)
        {
            // ViewModel must be assigned before the first load, because the subscription reads it.
            // Only changes raised after this subscription reach the tree. m_loaded is set last; it
            // enables Timer_Tick and keeps a later OnLoad from subscribing twice.
            base.OnLoad(e);

            if (m_loaded)
            {
                return;
            }
            ViewModel.ResearchUnits.CollectionChanged += TradeUnits_CollectionChanged;
            LoadToolBarImage();
            LoadCustomMenus();
            m_loaded = true;
        }

        private void LoadCustomMenus()
        {

            // Built once. Each item passes its own flag, since a C# 5 foreach gives each pass a
            // fresh item variable for the lambda.
            if (tsAdd2PortfolioReport.DropDownItems.Count == 0)
            {
                // Adds one submenu item per BatchLayerFlag value, captioned with that value's
                // description. Clicking an item asks the view model to add the data sources to a
                // portfolio report with that flag; nothing happens if ViewModel is null.
                foreach (var item in Enum.GetValues(typeof(BatchLayerFlag)))
                {
                    ToolStripMenuItem menu= new ToolStripMenuItem(NormalCommon.GetDesciption((Enum)item));
                    menu.Click += (o, eventArgs) =>
                    {
                        ViewModel?.AddDataSrcToPortfolioReport((BatchLayerFlag)item);
                    };
                    tsAdd2PortfolioReport.DropDownItems.Add(menu);
                }
            }
        }

        private void LoadToolBarImage()
        {
            // Toolbar icons come from the shared resource class and are assigned once, at first
            // load.
            barIcon.ImageOptions.Image = global::BriviVik.Common.Resources.bar_14_16;
            miBatchNewResearchUnit.ImageOptions.Image = global::BriviVik.Common.Resources.BatchNew;
            miCloseResearchUnit.ImageOptions.Image = global::BriviVik.Common.Resources.Close;
            miSetDataSource.ImageOptions.Image = global::BriviVik.Common.Resources.DataSourceSetting;
            miBatchSetting.ImageOptions.Image = global::BriviVik.Common.Resources.BatchSetting;
            miGoodsSwitch.ImageOptions.Image = global::BriviVik.Common.Resources.TimeScreenGoods;

            miSetTactics.ImageOptions.Image = global::BriviVik.Common.Resources.TacticSetting;
            miGroupRename.ImageOptions.Image = global::BriviVik.Common.Resources.GroupReName;
            miUnitRename.ImageOptions.Image = global::BriviVik.Common.Resources.UintReName;
            miSyncKLine.ImageOptions.Image = global::BriviVik.Common.Resources.KChart;
            barBtOptimizeThreadSetting.ImageOptions.Image = global::BriviVik.Common.Resources.bar_26_16;

            miTaskSetting.ImageOptions.Image = global::BriviVik.Common.Resources.OptimizeParamsSet;
            miOpenReport.ImageOptions.Image = global::BriviVik.Common.Resources.OptimizeReport;
            miOpenMultiReport.ImageOptions.Image = global::BriviVik.Common.Resources.MutilTaskReport;
            miArgOptCopy.ImageOptions.Image = global::BriviVik.Common.Resources.OptimizeParamsCopy;
            miReloadTactic.ImageOptions.Image = global::BriviVik.Common.Resources.ReLoading;
            miImportTradeUnit.ImageOptions.Image = global::BriviVik.Common.Resources.Import;
            miExportTradeUnit.ImageOptions.Image = global::BriviVik.Common.Resources.Export;
            miRunTasks.ImageOptions.Image = global::BriviVik.Common.Resources.Run;

            miParallelTasks.ImageOptions.Image = global::BriviVik.Common.Resources.ParRun;
            miOverTasks.ImageOptions.Image = global::BriviVik.Common.Resources.Over;
        
            miMoveUpTask.ImageOptions.Image = global::BriviVik.Common.Resources.MoveUp;
            miMoveDownTask.ImageOptions.Image = global::BriviVik.Common.Resources.MoveDown;
            miMoveTopTask.ImageOptions.Image = global::BriviVik.Common.Resources.MoveTop;
            miMoveBottomTask.ImageOptions.Image = global::BriviVik.Common.Resources.MoveBottom;
                       
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Passes key presses straight to the base control.
            base.OnKeyDown(e);
        }

        #endregion

        #region public property、method

        /// <summary>
        /// Must be set before OnLoad. Most handlers, and the timer's progress pass, use it without
        /// a null check.
        /// </summary>
        public StrategyResearchDataViewModel ViewModel { get; set; }

        #endregion
        #region ICleanup member

        public override void Cleanup()
        {
            // m_unload makes Cleanup run once: the base cleanup and the handler removal are not
            // repeated, and log lines surround the removal.
            if (m_unload)
            {
                return;
            }

            m_unload = true;
            base.Cleanup();

            Logger.Info("StrategyResearchDataUC.Cleanup Start...");
            RemoveControlEventHandler();
            Logger.Info("StrategyResearchDataUC.Cleanup End");
        }       

        #endregion

        private void miBatchNewResearchUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toolbar and menu handlers forward to view-model commands with no parameter. The view
            // model's CurrentResearchUnit and SelectedResearchUnits are kept current by the tree
            // handlers above.
            ViewModel.BatchNewResearchUnitCommand.Execute(null);
        }

        private void miCloseResearchUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.CloseResearchUnitCommand.Execute(null);
        }
        
        private void miSetDataSource_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.SetDataSourceCommand.Execute(null);
        }
        
        private void miBatchSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.BatchSettingCommand.Execute(null);
        }
        
        private void miGoodsSwitch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.GoodsSwitchCommand.Execute(null);
        }
      
        private void miSetTactics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.SetTacticsCommand.Execute(null);
        }
        
        private void miGroupRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.GroupRenameCommand.Execute(null);
        }
        
        private void miUnitRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.UnitRenameCommand.Execute(null);
        }
        
        private void miSyncKLine_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The K-line, report and multi-report buttons take focus before running their command.
            Focus();
            ViewModel.SyncKLineCommand.Execute(null);
        }

        private void miTaskSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.TaskSettingCommand.Execute(null);
        }

        private void miOpenReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Focus();
            ViewModel.OpenReportCommand.Execute(null);
        }
        
        private void miOpenMultiReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Focus();
            ViewModel.OpenMultiReportCommand.Execute(null);
        }
       
        private void miArgOptCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ArgOptCopyCommand.Execute(null);
        }
        
        private void miReloadTactic_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ReloadTacticCommand.Execute(null);
        }

        private void miImportTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ImportTradeUnitCommand.Execute(null); 
        }

        private void miExportTradeUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void miRunTasks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
           
            ViewModel.RunTasksCommand.Execute(null);
        }

        private void miParallelTasks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.ParallelTasksCommand.Execute(null);
        }

        private void miOverTasks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            
            ViewModel.OverTasksCommand.Execute(null);
        }

        private void miMoveUpTask_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.MoveUpTaskCommand.Execute(null);
            
        }

        private void miMoveDownTask_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.MoveDownTaskCommand.Execute(null);
            
        }


        private void barButtonMax_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Maximizes or restores the parent when it is a BaseUserControl. The hint and icon are
            // updated by TradeUnitForm_IsMaximizeChanged when IsMaximizeChanged fires.
            var uitemp = this.Parent as BaseUserControl;
            MaximizeOrRestore(uitemp);
        }

        #region 右键菜单项相关处理
        /// <summary>
        /// 保存为默认排序(序号)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsSaveAsDefaultSort_Click(object sender, EventArgs e)
        {
            // Refused with a warning while units are being created or loaded.
            var stvm = ViewModel;
            if (stvm.IsCreatingUnits)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "正在创建或加载策略单元，请稍后操作！");
                return;
            }

            //1.将当前界面上的排序(当前可见范围)自动存到ResearchUnits
            int count = this.tlSpace.VisibleNodesCount;

            // j walks every visible row while i numbers only unit rows, so the current on-screen
            // order becomes Seq 1, 2, 3 and so on. With visible rows unit A, goods a1, unit B, A
            // gets 1 and B gets 2. Children of collapsed units are not visible rows and take no
            // index.
            for (int i = 1, j = 0; i <= count && j < count; j++)
            {
                var node = this.tlSpace.GetNodeByVisibleIndex(j);
                if (node != null && node.Tag != null && node.Tag is ResearchTreeUnitModel)
                {
                    (node.Tag as ResearchTreeUnitModel).SeqModel.Seq = i++;
                }
            }

            // Marks the workspace changed, then re-sorts ResearchUnits by the new numbers and
            // clears the column sort. The model's Units list is then sorted the same way.
            stvm.WorkspaceIsChanged = true;

            //2.恢复为默认排序(序号)
            tsRestoreDefaultSort_Click(sender, e);

            //数据切换为排序好的
            stvm.StrategyResearchModel.Units.Sort((ResearchUnitModel a, ResearchUnitModel b)=> { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });
            stvm.WorkspaceIsChanged = true;
        }

        /// <summary>
        /// 恢复默认排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsRestoreDefaultSort_Click(object sender, EventArgs e)
        {
            // Rebuilds ResearchUnits in Seq order by clearing and re-adding it; the tree follows
            // through the queued collection events on later ticks. List.Sort is not stable, so
            // units that share a Seq may change order.
            if (ViewModel.IsCreatingUnits)
            {
                
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "正在创建或加载策略单元，请稍后操作！");
                return;
            }
            //更改为按序号排序
            List<ResearchTreeUnitModel> listsorted = new List<ResearchTreeUnitModel>(ViewModel.ResearchUnits);
            listsorted.Sort((ResearchTreeUnitModel a, ResearchTreeUnitModel b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });
            
            ViewModel.ResearchUnits.Clear();
            foreach (ResearchTreeUnitModel item in listsorted)
            {
                ViewModel.ResearchUnits.Add(item);
            }

            // Clearing the column sort lets the root nodes show the rebuilt order instead of a
            // header sort.
            tlSpace.ClearSorting();
        }

        private void tsMoveUpTask_Click(object sender, EventArgs e)
        {
            ViewModel.MoveUpTaskCommand.Execute(null);
        }

        private void tsMoveDownTask_Click(object sender, EventArgs e)
        {
            ViewModel.MoveDownTaskCommand.Execute(null);
        }

        private void tsBatchNewResearchUnit_Click(object sender, EventArgs e)
        {
            ViewModel.BatchNewResearchUnitCommand.Execute(null);
        }

        private void tsCloseResearchUnit_Click(object sender, EventArgs e)
        {
            ViewModel.CloseResearchUnitCommand.Execute(null);
        }

        private void tsImportTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void tsExportTradeUnit_Click(object sender, EventArgs e)
        {
            ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void tsRunTasks_Click(object sender, EventArgs e)
        {
            ViewModel.RunTasksCommand.Execute(null);
        }

        private void tsParallelTasks_Click(object sender, EventArgs e)
        {
            ViewModel.ParallelTasksCommand.Execute(null);
        }

        private void tsOverTasks_Click(object sender, EventArgs e)
        {
            ViewModel.OverTasksCommand.Execute(null);
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            ViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void tsGoodsSwitch_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSwitchCommand.Execute(null);
        }

        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            ViewModel.DeleteDataSourceCommand.Execute(null);
        }

        private void tsBatchSetDataSource_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSetDataSourceCommand.Execute(null);
        }

        private void tsClearDatas_Click(object sender, EventArgs e)
        {
            ViewModel.ClearDatasCommand.Execute(null);
        }

        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsRestoreCategorySetting_Click(object sender, EventArgs e)
        {
            // Calls a view-model method directly instead of a command.
            ViewModel.RestoreCategorySettings();
        }

        private void tsSyncByMainRange_Click(object sender, EventArgs e)
        {
            ViewModel.SyncByMainRangeCommand.Execute(null);
        }

        private void tsEditorTactics_Click(object sender, EventArgs e)
        {
            ViewModel.EditorTacticsCommand.Execute(null);
        }

        private void tsReloadTactic_Click(object sender, EventArgs e)
        {
            ViewModel.ReloadTacticCommand.Execute(null);
        }

        private void tsResetTactics_Click(object sender, EventArgs e)
        {
            ViewModel.ResetTacticsCommand.Execute(null);
        }

        private void tsSetTactics_Click(object sender, EventArgs e)
        {
            ViewModel.SetTacticsCommand.Execute(null);
        }

        private void tsBatchSetTactics_Click(object sender, EventArgs e)
        {
            ViewModel.BatchSetTacticsCommand.Execute(null);
        }

        private void tsTaskSetting_Click(object sender, EventArgs e)
        {
            ViewModel.TaskSettingCommand.Execute(null);
        }

        private void tsArgOptCopy_Click(object sender, EventArgs e)
        {
            ViewModel.ArgOptCopyCommand.Execute(null);
        }

        private void tsResetTargetTemplate_Click(object sender, EventArgs e)
        {
            ViewModel.ResetTargetTemplateCommand.Execute(null);
        }

        private void tsOptimizeParamClose_Click(object sender, EventArgs e)
        {
            ViewModel.OptimizeParamCloseCommand.Execute(null);
        }

        private void tsSplitOptimizeTask_Click(object sender, EventArgs e)
        {
            ViewModel.SplitOptimizeTaskCommand.Execute(null);
        }

        private void tsBatchInsertOptimizeTask_Click_1(object sender, EventArgs e)
        {
            ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void tsSyncKLine_Click(object sender, EventArgs e)
        {
            ViewModel.SyncKLineCommand.Execute(null);
        }

        private void tsOpenMultiReport_Click(object sender, EventArgs e)
        {
            ViewModel.OpenMultiReportCommand.Execute(null);
        }

        private void tsSameTacticCombination_Click(object sender, EventArgs e)
        {
            ViewModel.SameTacticCombinationCommand.Execute(null);
        }

        private void tsCrossCombination_Click(object sender, EventArgs e)
        {
            ViewModel.CrossCombinationCommand.Execute(null);
        }

        private void tsGroupRename_Click(object sender, EventArgs e)
        {
            ViewModel.GroupRenameCommand.Execute(null);
        }

        private void tsUnitRename_Click(object sender, EventArgs e)
        {
            ViewModel.UnitRenameCommand.Execute(null);
        }

        private void tsAddToCustQuote_Click(object sender, EventArgs e)
        {
            // Unlike the other commands, this one receives the control itself as its parameter.
            ViewModel.AddToCustCommand.Execute(this);
        }

        private void toolTipSpace_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Supplies a tooltip for each cell over the tree. Only cells of rows tagged with a
            // goods model get one, with LayerRunNum as the text or an empty string.
            if (!(e.SelectedControl is DevExpress.XtraTreeList.TreeList))
            {
                return;
            }

            var treelist = (e.SelectedControl as DevExpress.XtraTreeList.TreeList);
            // The hit test uses the mouse position relative to the tree control.
            var hiter = treelist.CalcHitInfo(e.ControlMousePosition);
            
            if (hiter.HitInfoType != HitInfoType.Cell)
            {
                return;
            }


            if (hiter.Node == null || hiter.Node.Tag == null || !(hiter.Node.Tag  is ResearchTreeGoodsModel))
            {
                return;
            }

            var goods = hiter.Node.Tag as ResearchTreeGoodsModel;

            // The info object names the node and the column, so each cell is its own tooltip
            // target.
            DevExpress.Utils.ToolTipControlInfo toolTip = new DevExpress.Utils.ToolTipControlInfo()
            {
                Object = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hiter.Node, hiter.Column, null),
                ToolTip = string.IsNullOrEmpty(goods.LayerRunNum) ? string.Empty : goods.LayerRunNum
            };
            e.Info = toolTip;

        }

        private void barBtOptimizeThreadSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.OptimizeThreadSettingCommand.Execute(null);
        }

        private void tsOptimizeThreadSetting_Click(object sender, EventArgs e)
        {
            ViewModel.OptimizeThreadSettingCommand.Execute(null);
        }

        private void tsApplyUnitChart_Click(object sender, EventArgs e)
        {
            ViewModel.ApplyUnitChartCommand.Execute(null);
        }

        private async void tsmiExportOptimizeUnits_Click(object sender, EventArgs e)
        {
            // Awaits the view model's export from the UI thread; the handler returns to the
            // message loop while the export runs.
            await ViewModel.DataOptimize();
        }
        #endregion

        private void miMoveTopTask_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Move-to-top and move-to-bottom exist on both the toolbar and the context menu and
            // run the same commands.
            ViewModel.MoveTopTaskCommand.Execute(null);
        }

        private void miMoveBottomTask_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewModel.MoveBottomTaskCommand.Execute(null);
        }

        private void tsmiMoveTop_Click(object sender, EventArgs e)
        {
            ViewModel.MoveTopTaskCommand.Execute(null);
        }

        private void tsmiMoveBottom_Click(object sender, EventArgs e)
        {
            ViewModel.MoveBottomTaskCommand.Execute(null);
        }

        #region TreeNode相关信息处理
        /// <summary>
        /// Cache entry that pairs a unit model with its root node, its goods children and the field
        /// values waiting to be written. Node can be null after a reset, and IsLoadChild tells
        /// whether the goods nodes have been built.
        /// </summary>
        private class TreeUnitListNodeInfo
        {
            /// <summary>
            /// 策略单元ID
            /// </summary>
            public int ID
            {
                get;set;
            }

            /// <summary>
            /// Root node for the unit; null once a reset has dropped it.
            /// </summary>
            public DevExpress.XtraTreeList.Nodes.TreeListNode Node
            {
                get; set;
            }
            /// <summary>
            /// 保存数据对象是可以用PropertyName 获取数据，而不是通过指定GetValue((DevExpress.XtraTreeList.Columns.TreeListColumn)this.treeList.Columns[0]);    
            /// 现场调试发现该做法有部分延时
            /// </summary>
            public ResearchTreeUnitModel Data
            {
                get; set;
            }

            /// <summary>
            /// 存放变化属性名
            /// </summary> 
            public Dictionary<string, object> ChangedFieldNameDic
            {
                get; set;
            } = new Dictionary<string, object>();

            /// <summary>
            /// 该属性控制是否加载子节点
            /// </summary>
            public bool IsLoadChild
            {
                get; set;
            }

            /// <summary>
            /// 子节点信息 key:商品UIID
            /// </summary>
            public Dictionary<int, TreeGoodsListNodeInfo> Childs
            {
                get; set;
            }= new Dictionary<int, TreeGoodsListNodeInfo>();

            /// <summary>
            /// Keeps only the latest value per field. The lock covers writes from the event path
            /// and the flush on the timer.
            /// </summary>
            public void AddChangedFiled(string fieldname, object obj)
            {
                lock (ChangedFieldNameDic)
                {
                    ChangedFieldNameDic[fieldname] = obj;
                }
            }

            /// <summary>
            /// Drops pending values without writing them.
            /// </summary>
            public void ClearChangedField()
            {
                lock (ChangedFieldNameDic)
                {
                    ChangedFieldNameDic.Clear();
                }
            }

            /// <summary>
            /// Writes every pending value to the node by field name, then clears them. A null node
            /// keeps them pending for a later call.
            /// </summary>
            public void UpdateFieldToNode()
            {
                if (Node == null)
                {
                    return;
                }
                lock (ChangedFieldNameDic)
                {
                    foreach (var temp in ChangedFieldNameDic)
                    {
                        Node.SetValue(temp.Key, temp.Value);
                    }
                    ChangedFieldNameDic.Clear();
                }
            }

        }

        /// <summary>
        /// Same role as the unit entry, for one goods item under a unit. Node stays null until the
        /// parent's first expansion builds it.
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            public ResearchTreeGoodsModel Data
            {
                get; set;
            }

            /// <summary>
            /// Null until built, and set to null again on reset.
            /// </summary>
            public DevExpress.XtraTreeList.Nodes.TreeListNode Node
            {
                get; set;
            }

            public Dictionary<string, object> ChangedFieldNameDic
            {
                get; set;
            } = new Dictionary<string, object>();

            /// <summary>
            /// Same latest-value-wins rule as the unit entry.
            /// </summary>
            public void AddChangedFiled(string fieldname, object obj)
            {
                lock (ChangedFieldNameDic)
                {
                    ChangedFieldNameDic[fieldname] = obj;
                }
            }

            public void ClearChangedField()
            {
                lock (ChangedFieldNameDic)
                {
                    ChangedFieldNameDic.Clear();
                }
            }

            /// <summary>
            /// Same flush as the unit entry; values stay pending while Node is null.
            /// </summary>
            public void UpdateFieldToNode()
            {
                if (Node == null)
                {
                    return;
                }
                lock (ChangedFieldNameDic)
                {
                    foreach (var temp in ChangedFieldNameDic)
                    {
                        Node.SetValue(temp.Key, temp.Value);
                    }
                    ChangedFieldNameDic.Clear();
                }
            }

        }

        /// <summary>
        /// 从数据对象到UI  ToString转换类
        /// </summary>
        private class TreeListUIHelper
        {

            /// <summary>
            /// Maps each column's field name to its VisibleIndex, which serves as the slot in the
            /// row arrays.
            /// </summary>
            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            /// <summary>
            /// Built once from the tree's columns. It relies on every field name being unique and
            /// every column being visible, with an index below the column count, as the 18 columns
            /// at indices 0 to 17 are. The memo font is the first column's font made two units
            /// smaller, for example 9 becomes 7.
            /// </summary>
            public TreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (int i = 0; i < treeList.Columns.Count; i++)
                {
                    var column = treeList.Columns[i];

                    htNameMapIndex.Add(column.FieldName, column.VisibleIndex);
                }

                var currentFont = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(currentFont.FontFamily, currentFont.Size - 2);
            }

            /// <summary>
            /// 保存显示的备注信息字体类
            /// </summary>
            public Font MemoFont
            {
                get; private set;
            }

            /// <summary>
            /// 列数量
            /// </summary>
            public int ColumnCount { get; set; }

            /// <summary>
            /// 策略单元对象
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public object[] ConvertToRowData(ResearchTreeUnitModel obj)
            {                
                // Fills every column slot from the unit model; the array length is the column
                // count.
                object[] rowValues = new object[ColumnCount];

                rowValues[htNameMapIndex["Seq"]] = obj.SeqModel.Seq;
                rowValues[htNameMapIndex["GroupName"]] = obj.GroupName;
                rowValues[htNameMapIndex["UnitName"]] = obj.UnitName;
                rowValues[htNameMapIndex["TacticDesc"]] = obj.TacticDesc;
                     
                rowValues[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                rowValues[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                rowValues[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                rowValues[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                rowValues[htNameMapIndex["StartTime"]] = obj.StartTime;
                rowValues[htNameMapIndex["EndTime"]] = obj.EndTime;

                rowValues[htNameMapIndex["BarCount"]] = obj.BarCount;                

                rowValues[htNameMapIndex["TargetDesc"]] = obj.TargetDesc;
                rowValues[htNameMapIndex["TaskStateDesc"]] = obj.TaskStateDesc;
                rowValues[htNameMapIndex["TotalNum"]] = obj.TotalNum;
                rowValues[htNameMapIndex["ElapsedDesc"]] = obj.ElapsedDesc;
                rowValues[htNameMapIndex["LeaveDesc"]] = obj.LeaveDesc;
                rowValues[htNameMapIndex["CreateTimeDesc"]] = obj.CreateTimeDesc;
                rowValues[htNameMapIndex["Detail"]] = obj.Detail;
                
                return rowValues;
            }

            /// <summary>
            /// 商品对象
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public object[] ConvertToRowData(ResearchTreeGoodsModel obj)
            {                
                // Only the seven goods columns are filled. The sequence, group, unit name, tactic,
                // target, state, run count, elapsed, remaining, created and detail slots stay null
                // until property changes write them.
                object[] rowValues = new object[ColumnCount];

                rowValues[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                rowValues[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                rowValues[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                rowValues[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                rowValues[htNameMapIndex["StartTime"]] = obj.StartTime;
                rowValues[htNameMapIndex["EndTime"]] = obj.EndTime;

                rowValues[htNameMapIndex["BarCount"]] = obj.BarCount;
                
                return rowValues;
            }



        }
        #endregion
    }
}
