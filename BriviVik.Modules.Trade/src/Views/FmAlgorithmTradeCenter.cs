/*
 * Runs the algorithm trade center view: a checkable account tree and goods tree on the left, a
 * grid of parent orders on the right and a grid of split orders below. On Load it builds both
 * grids' columns, creates a CAlgorithmTradeCenterController with this view and starts a timer
 * whose tick calls CAlgorithmTradeHelper.Instance.RefreshDatas and asks the controller to redraw
 * only when something it tracks has changed. User actions such as row selection, check-box clicks
 * and header clicks write straight into the shared CAlgorithmTradeHelper.Instance state, and the
 * next tick sees the change against cached copies in _rowIndex, _sortIndex and _bSortingDirection.
 * Tree checks and grid load requests are re-raised as public events, while the RefreshData and
 * RefreshTreeView methods push data back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.ServiceLocation;

using LanroVik;

using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Services;

using ZenleTec.Services.Model.AccountRecord;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 算法交易中心主界面
    /// </summary>
    public partial class FmAlgorithmTradeCenter : UserControl,IAlgorithmTradeCenterView
    {
        /// <summary>
        /// 显示数据刷新控制器
        /// </summary>        
        private CAlgorithmTradeCenterController _controller;

        /// <summary>
        /// 选中行序号，两个线程交互使用
        /// </summary>        
        private long _rowIndex;

        /// <summary>
        /// 排序列序号，两个线程交互使用
        /// </summary>        
        private int _sortIndex;

        /// <summary>
        /// 是否降序排序，两个线程交互使用
        /// </summary>        
        private bool _bSortingDirection;

        /// <summary>
        /// 初始化开始和结束符
        /// </summary>        
        private bool m_loaded;
        /// <summary>
        /// Set by the first GridLoad of the parent grid so its styling and its five event handlers
        /// are attached only once, even if GridLoad is raised again.
        /// </summary>
        private bool m_OriginalLoaded;
        /// <summary>
        /// Same once-only guard for the split grid's GridLoad, which attaches only the header-click
        /// handler.
        /// </summary>
        private bool m_SplitedLoaded;

        /// <summary>
        /// 账户列表树节点选中状态改变事件转发
        /// </summary>
        public event TreeViewEventHandler TreeViewAccountAfterCheck;       

        /// <summary>
        /// 商品列表树节点选中状态改变事件转发
        /// </summary>
        public event TreeViewEventHandler TreeViewGoodsAfterCheck;

        /// <summary>
        /// 母单列表数据加载事件转发
        /// </summary>
        public event EventHandler<CDataGridViewLoadDataEventArgs> DataGridViewOriginalLoadData;

        /// <summary>
        /// 子单列表数据加载事件转发
        /// </summary>
        public event EventHandler<CDataGridViewLoadDataEventArgs> DataGridViewSplitedLoadData;

        /// <summary>
        /// 构造函数
        /// </summary>        
        public FmAlgorithmTradeCenter()
        {            
            // Creates the controls declared in the designer part; the grids, the controller and
            // the timer interval are not set up here but in the Load handler.
            this.InitializeComponent();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">参数</param>        
        private void FmAlgorithmTradeCenter_Load(object sender, EventArgs e)
        {
            // A second Load only marks the center as opened again and returns, so columns,
            // LoadData handlers and the controller are never added twice.
            if (this.m_loaded)
            {
                CAlgorithmTradeHelper.Instance.IsOpened = true;
                return;
            }
            // Setting the flag before any other step means that if a later step throws, the next
            // Load still skips the whole setup.
            this.m_loaded = true;
            // Columns must exist before the LoadData handlers and the controller are attached,
            // because RefreshData writes cells by fixed column index.
            this.InitOriginalDataGridViewColumns();
            this.InitSplitedDataGridViewColumns();
            this.ucGridDataViewOriginal.LoadData += this.ucGridDataViewOriginal_LoadData;
            this.ucGridDataViewSplited.LoadData += this.ucGridDataViewSplited_LoadData;
            // The controller receives this view and is later read by the timer tick through
            // tmpOriginalShownDatas and Refresh, so it must exist before the timer starts below.
            this._controller = new CAlgorithmTradeCenterController(this);
            // Marks the center as opened in the shared helper; FmAlgorithmTradeCenter_FormClosed
            // is the only shown code that sets it back to false.
            CAlgorithmTradeHelper.Instance.IsOpened = true;

            // 获取数据刷新时间间隔
            var setting = ServiceLocator.Current.GetInstance<Interfaces.Sys.ISysSettingService>().SystemSetting;

            // 设置母单默认选中行
            var shownDatas = CAlgorithmTradeHelper.Instance.OriginalShownDatas;
            // With rows already shown, the first shown order's Seq becomes the current index, so
            // the split grid has a parent order to follow from the start; an empty or null list
            // leaves CurrentIndex as it was.
            if (shownDatas != null && shownDatas.Count > 0)
            {
                // The choice is made before InitTotalDatas runs, so that call already sees this
                // current index.
                CAlgorithmTradeHelper.Instance.CurrentIndex = shownDatas[0].Seq;
            }

            // 初始化全局数据
            CAlgorithmTradeHelper.Instance.InitTotalDatas();

            // The cached values start equal to the shared ones, so the first tick redraws only if
            // the shown list instance differs from the controller's copy or a user action has
            // changed something in the meantime.
            this._rowIndex = CAlgorithmTradeHelper.Instance.CurrentIndex;
            this._sortIndex = CAlgorithmTradeHelper.Instance.nSortingColumn;
            this._bSortingDirection = CAlgorithmTradeHelper.Instance.bSortingDirection;

            // The configured interval must convert to a positive int; the Windows Forms Timer
            // throws for an interval below 1, and Convert.ToInt32 throws for values out of range.
            this.timerRunAlgorithm.Interval = Convert.ToInt32(setting.AlgoCenterSetting.AlgoTradeCenterInterval);
            this.timerRunAlgorithm.Start();
            // Both trees are filled last, after InitTotalDatas, so they reflect the shared account
            // and goods filter tables.
            this.RefreshTreeViewAccount();
            this.RefreshTreeViewGoods();
        }

        /// <summary>
        /// Clears the opened flag in the shared helper when a close event reaches this handler.
        /// </summary>
        private void FmAlgorithmTradeCenter_FormClosed(object sender, FormClosedEventArgs e)
        {
            CAlgorithmTradeHelper.Instance.IsOpened = false;
        }

        #region DataGridView相关事件

        /// <summary>
        /// Styles the parent grid and attaches its handlers once; sender must be the DataGridView
        /// inside the ucGridDataView, since every step here casts it and would throw on null.
        /// </summary>
        private void ucGridDataViewOriginal_GridLoad(object sender, System.EventArgs e)
        {
            if (this.m_OriginalLoaded)
            {
                return;
            }
            // Set before the styling so that repeated GridLoad events return at once.
            this.m_OriginalLoaded = true;

            // 母单
            (sender as DataGridView).AllowUserToAddRows = false;
            (sender as DataGridView).AllowUserToDeleteRows = false;
            (sender as DataGridView).AllowUserToResizeRows = false;
            (sender as DataGridView).MultiSelect = false;
            (sender as DataGridView).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            (sender as DataGridView).BackgroundColor = Color.FromName("ButtonHighlight");
            // The same DataGridView as the casts above, kept in a local for the remaining
            // settings.
            DataGridView dataGridView = sender as System.Windows.Forms.DataGridView;
            // Header cells get centred text, system control colours and no wrapping; the split
            // grid's GridLoad builds an identical style.
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle() {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = SystemColors.Control,
                Font = new System.Drawing.Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = SystemColors.WindowText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                WrapMode = DataGridViewTriState.False
            };
            // With AutoSize the header row grows to fit the header text, which matters because
            // wrapping is off.
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Dock = DockStyle.Fill;
            // Read-only at the DataGridView level too; check-box changes are made by code in the
            // cell click handler, not by editing.
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;

            // CurrentCellChanged stands in for a row-changed event; the handler returns early when
            // the cell moves within the same parent order.
            dataGridView.CurrentCellChanged += this.ucGridDataViewOriginal_CurrentRowChanged;
            // Cell clicks toggle the check box in column 0, header clicks handle select-all and
            // sorting, MouseUp opens the context menu and CellPainting colours the buy and sell
            // column.
            dataGridView.CellMouseClick += this.ucGridDataViewOriginal_CellMouseClick;
            dataGridView.ColumnHeaderMouseClick += this.ucGridDataViewOriginal_ColumnHeaderMouseClick;
            dataGridView.MouseUp += this.ucGridDataViewOriginal_MouseUp;
            dataGridView.CellPainting += this.ucGridDataViewOriginal_CellPainting;
        }

        /// <summary>
        /// Styles the split grid once, the same way as the parent grid, but attaches only a
        /// header-click handler for its own sort state.
        /// </summary>
        private void ucGridDataViewSplited_GridLoad(object sender, System.EventArgs e)
        {
            if (this.m_SplitedLoaded)
            {
                return;
            }
            // Guard flag set first so later GridLoad events do nothing.
            this.m_SplitedLoaded = true;

            // 子单
            (sender as DataGridView).AllowUserToAddRows = false;
            (sender as DataGridView).AllowUserToDeleteRows = false;
            (sender as DataGridView).AllowUserToResizeRows = false;
            (sender as DataGridView).MultiSelect = false;
            (sender as DataGridView).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            (sender as DataGridView).BackgroundColor = Color.FromName("ButtonHighlight");
            // Local for the same grid as the casts above; a sender of another type makes it null.
            DataGridView dataGridView = sender as System.Windows.Forms.DataGridView;
            // Same header style as the parent grid, so both lists look the same.
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle() {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = SystemColors.Control,
                Font = new System.Drawing.Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = SystemColors.WindowText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                WrapMode = DataGridViewTriState.False
            };
            // The header height follows its text because WrapMode is False above.
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.ReadOnly = true;
            // No row headers, so column 0 is the first visible column.
            dataGridView.RowHeadersVisible = false;
            
            // Only header clicks are handled; selection in this grid is not fed back into the
            // shared helper.
            dataGridView.ColumnHeaderMouseClick += this.ucGridDataViewSplited_ColumnHeaderMouseClick;
        }

        /// <summary>
        /// Attached in the Load handler; passes the grid's LoadData request on to
        /// DataGridViewOriginalLoadData subscribers.
        /// </summary>
        private void ucGridDataViewOriginal_LoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            // Any data loading for the parent grid happens in those subscribers; with none
            // attached the request is dropped.
            this.HandleDataGridViewOriginalLoadData(sender, e);
        }

        /// <summary>
        /// Passes the split grid's LoadData request on to DataGridViewSplitedLoadData subscribers.
        /// </summary>
        private void ucGridDataViewSplited_LoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            // With no subscribers nothing loads into the split grid.
            this.HandleDataGridViewSplitedLoadData(sender, e);
        }        

        #endregion

        #region TreeView相关事件

        /// <summary>
        /// Re-raises only checks made by the user; code that sets TreeNode.Checked raises
        /// AfterCheck with TreeViewAction.Unknown, which RefreshTreeViewAccount does for every node
        /// it updates.
        /// </summary>
        private void treeViewExAccount_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Without this filter, each tree refresh would echo back to subscribers as if the user
            // had changed a filter.
            if (e.Action == TreeViewAction.Unknown)
            {
                return;
            }
            // Forwarded with the original sender and node, so subscribers see the account node
            // that changed.
            this.HandleTreeViewAccountAfterCheck(sender, e);
        }

        /// <summary>
        /// Same filtering for the goods tree: programmatic checks from RefreshTreeViewGoods arrive
        /// with Action Unknown and are dropped.
        /// </summary>
        private void treeViewExGoods_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Mouse and keyboard checks carry a known action and pass on to subscribers.
            if (e.Action == TreeViewAction.Unknown)
            {
                return;
            }
            // Forwarded unchanged to TreeViewGoodsAfterCheck subscribers.
            this.HandleTreeViewGoodsAfterCheck(sender, e);                     
        }

        #endregion

        #region DataGridViewOriginal相关事件

        /// <summary>
        /// Keeps the shared CurrentIndex equal to the Seq of the selected parent order, and stores
        /// the previous value in _rowIndex so the next tick sees a difference and redraws.
        /// </summary>
        private void ucGridDataViewOriginal_CurrentRowChanged(object sender, EventArgs e)
        {
            // 母单选择行发生变化
            var dataGridView = sender as DataGridView;
            // CurrentRow becomes null when the grid loses its current cell, for example when rows
            // are cleared.
            var currentRow = dataGridView.CurrentRow;
            // With no current row the shared index becomes -1; _rowIndex keeps the old index, so
            // the next tick redraws for the empty selection.
            if (currentRow == null)
            {
                // Saving the previous value is what makes _rowIndex differ from CurrentIndex and
                // trigger a redraw.
                this._rowIndex = CAlgorithmTradeHelper.Instance.CurrentIndex;
                CAlgorithmTradeHelper.Instance.CurrentIndex = -1;
                return;
            }
            // Tag is filled by RefreshData with the parent order object shown in that row.
            var tag = currentRow.Tag as CAlgorithmTradeOriginalOrder;
            // A row without a parent order in its Tag, such as a row just added and not yet
            // filled, changes nothing.
            if (tag == null)
            {
                return;
            }
            // Moving between cells of the same row keeps the same Seq, so no change and no redraw
            // happen. Example: CurrentIndex 5 and the user selects the row with Seq 8, so
            // _rowIndex becomes 5 and CurrentIndex 8, and the next tick sees 5 != 8 and refreshes.
            if (tag.Seq != CAlgorithmTradeHelper.Instance.CurrentIndex)
            {
                this._rowIndex = CAlgorithmTradeHelper.Instance.CurrentIndex;
                // The shared index holds the order's Seq, not the grid row number, so it stays
                // valid when sorting moves the row.
                CAlgorithmTradeHelper.Instance.CurrentIndex = tag.Seq;                
            }            
        }

        /// <summary>
        /// Toggles the check state of one parent order when its check-box cell is clicked, and
        /// keeps the shared IsAllSelected flag in step.
        /// </summary>
        private void ucGridDataViewOriginal_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // 只处理鼠标左键点击，列必须“√”列，行不能在表头
            if (e.Button != MouseButtons.Left || e.ColumnIndex != 0 || e.RowIndex < 0)
            {
                // Right clicks, clicks in other columns and header clicks with RowIndex -1 are
                // ignored here.
                return;
            }

            // 获取当前行的数据
            var dataGridView = sender as DataGridView;
            // The data comes from CurrentRow rather than e.RowIndex; CurrentRow can be null when
            // the grid has no current cell.
            if(dataGridView.CurrentRow == null)
            {
                return;
            }
            // Rows whose Tag is not a parent order are ignored.
            var cvalue = dataGridView.CurrentRow.Tag as CAlgorithmTradeOriginalOrder;
            if (cvalue == null)
            {
                return;
            }

            // 设置原始数据的正在处理的当前条件
            this._rowIndex = CAlgorithmTradeHelper.Instance.CurrentIndex;
            // The clicked order also becomes the current parent order, the same way a row change
            // would.
            CAlgorithmTradeHelper.Instance.CurrentIndex = cvalue.Seq;

            // 若不处理已经曾经选择的数据，需要修改标记
            var originalShownDatas = CAlgorithmTradeHelper.Instance.OriginalShownDatas;
            // The shown entry is looked up by Seq again instead of using cvalue directly; when
            // none matches, nothing is toggled.
            var selected = originalShownDatas.Find(c =>
            {
                return c.Seq == CAlgorithmTradeHelper.Instance.CurrentIndex;
            });

            // 更新数据
            if (selected != null)
            {
                // The flipped state goes to the data and to the visible cell at once, so the box
                // changes before the next refresh.
                selected.bCheckState = !selected.bCheckState;
                dataGridView.Rows[e.RowIndex].Cells[0].Value = selected.bCheckState;
                // Unchecking any one order means not all are selected, so no scan is needed.
                if (!selected.bCheckState)
                {
                    // Clears select-all so the next header click on column 0 selects everything
                    // rather than clearing it.
                    CAlgorithmTradeHelper.Instance.IsAllSelected = false;
                }
                else
                {
                    // After a check, all shown orders are scanned: select-all turns on only if
                    // every entry is checked. Example: three orders with two checked; checking the
                    // third leaves bAllSelected true and sets IsAllSelected.
                    bool bAllSelected = true;
                    foreach(var value in originalShownDatas)
                    {
                        // Entries sharing the clicked Seq get the same state before the
                        // all-checked test.
                        if (value.Seq == selected.Seq)
                        {
                            value.bCheckState = selected.bCheckState;
                        }
                        if (!value.bCheckState)
                        {
                            bAllSelected = false;
                        }
                    }
                    // If any box is still unchecked, IsAllSelected is left as it was.
                    if (bAllSelected)
                    {
                        CAlgorithmTradeHelper.Instance.IsAllSelected = true;
                    }
                }
            }       
        }

        /// <summary>
        /// A left click on a parent grid header either toggles select-all (column 0) or changes the
        /// shared sort column and direction that the timer watches.
        /// </summary>
        private void ucGridDataViewOriginal_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // 排序功能
            if (e.Button != MouseButtons.Left)
            {
                // Only the left button changes sorting or selection.
                return;
            }

            // “√”列的表头点击设置全选
            if (e.ColumnIndex == 0)
            {
                // Flips the shared flag and uses the new value for every shown order. Example:
                // IsAllSelected false, so a click sets it and every bCheckState to true; a second
                // click clears them all.
                bool bSelected = CAlgorithmTradeHelper.Instance.IsAllSelected= !CAlgorithmTradeHelper.Instance.IsAllSelected;
                // Only the data changes here; the check-box cells show the new state when
                // RefreshData next writes column 0.
                var originalShownDatas = CAlgorithmTradeHelper.Instance.OriginalShownDatas;
                foreach (var value in originalShownDatas)
                {
                    value.bCheckState = bSelected;
                }
            }
            else
            {
                // 这里设置列排序提示标记，和列排序标记
                var dataGridView = sender as DataGridView;
                // Header glyphs are set by hand because these columns request Programmatic sorting
                // in InitOriginalDataGridViewColumns.
                int nCurrColumn = CAlgorithmTradeHelper.Instance.nSortingColumn;
                // A new column starts ascending, and clicking the same column again flips the
                // direction. Example: two clicks on column 3 give ascending, then descending.
                if (e.ColumnIndex != nCurrColumn)
                {
                    // A negative current column means no column is sorted yet, so there is no old
                    // glyph to clear.
                    if (nCurrColumn >= 0)
                    {
                        dataGridView.Columns[nCurrColumn].HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                    // nSortingColumn and bSortingDirection are compared against _sortIndex and
                    // _bSortingDirection on each tick, so this change triggers a redraw.
                    CAlgorithmTradeHelper.Instance.nSortingColumn = e.ColumnIndex;
                    CAlgorithmTradeHelper.Instance.bSortingDirection = true;
                }
                else
                {
                    // Same column: only the direction flips.
                    CAlgorithmTradeHelper.Instance.bSortingDirection = !CAlgorithmTradeHelper.Instance.bSortingDirection;
                }
                // true is shown as Ascending and false as Descending, matching the direction
                // stored above.
                dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection
                    = CAlgorithmTradeHelper.Instance.bSortingDirection ? SortOrder.Ascending : SortOrder.Descending;
            }
        }

        #endregion

        #region DataGridViewSplited相关事件

        /// <summary>
        /// Keeps the split grid's own sort state in nSortedColumn and bSortedDirection, separate
        /// from the parent grid's sort fields, and updates the header glyphs.
        /// </summary>
        private void ucGridDataViewSplited_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // 排序功能
            if (e.ColumnIndex < 0)
            {
                // Clicks on the row-header area report a negative column and are ignored; any
                // mouse button passes.
                return;
            }
            // 这里设置列排序提示标记，和列排序标记
            var dataGridView = sender as DataGridView;
            // The timer tick does not compare these split-grid fields, so a change here does not
            // trigger a redraw by itself.
            int nCurrColumn = CAlgorithmTradeHelper.Instance.nSortedColumn;
            // A new column starts ascending and the old column's glyph is cleared; the same column
            // flips direction.
            if (e.ColumnIndex != nCurrColumn)
            {
                if (nCurrColumn >= 0)
                {
                    // Only cleared when a column was sorted before.
                    dataGridView.Columns[nCurrColumn].HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                // Ascending is the start for every newly chosen column.
                CAlgorithmTradeHelper.Instance.nSortedColumn = e.ColumnIndex;
                CAlgorithmTradeHelper.Instance.bSortedDirection = true;
            }
            else
            {
                // Repeated clicks on the same column flip between ascending and descending.
                CAlgorithmTradeHelper.Instance.bSortedDirection = !CAlgorithmTradeHelper.Instance.bSortedDirection;
            }
            // Glyph follows the stored direction: true means Ascending.
            dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection
                = CAlgorithmTradeHelper.Instance.bSortedDirection ? SortOrder.Ascending : SortOrder.Descending;
        }

        #endregion

        #region 处理右键菜单事件

        /// <summary>
        /// On a right click, selects the row under the pointer and then shows the parent-order
        /// context menu, so menu actions that read the current row see the clicked row.
        /// </summary>
        private void ucGridDataViewOriginal_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // 选择当前中行
            var dataGridView = sender as DataGridView;
            // HitTest maps the mouse position to a grid area; only a data cell changes the
            // selection.
            var hitInfo = dataGridView.HitTest(e.X,e.Y);
            // Clicks on headers or empty space leave the selection as it is, but the menu still
            // opens.
            if(hitInfo.Type == DataGridViewHitTestType.Cell)
            {
                // Clears first because MultiSelect is false and exactly one row should appear
                // selected.
                dataGridView.ClearSelection();
                dataGridView.Rows[hitInfo.RowIndex].Selected = true;
                // Setting CurrentCell raises CurrentCellChanged, so
                // ucGridDataViewOriginal_CurrentRowChanged moves the shared CurrentIndex to this
                // order before the menu opens.
                dataGridView.CurrentCell = dataGridView.Rows[hitInfo.RowIndex].Cells[hitInfo.ColumnIndex];
            }

            // 展示右键菜单
            CContextMenuManager.Instance.CMAlgorithmTradeOriginalOrder.Show(dataGridView, new Point(e.X, e.Y));
        }

        #endregion

        #region 行颜色设置事件

        /// <summary>
        /// Colours column 4, the buy and sell column in InitOriginalDataGridViewColumns, changing
        /// only the style's fore colour and leaving the painting itself to the grid.
        /// </summary>
        private void ucGridDataViewOriginal_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The index must stay in step with the column order and with the Cells[4] writes in
            // RefreshData.
            if (e.ColumnIndex != 4)
            {
                return;
            }
            // Only a value of exactly "买" is painted red; anything else in this column, including
            // the header cell, which also passes through, is painted green.
            if (Convert.ToString(e.Value) == "买")
            {
                e.CellStyle.ForeColor = Color.Red;
            }
            else
            {
                e.CellStyle.ForeColor = Color.Green;
            }
        }

        #endregion

        /// <summary>
        /// 数据刷新时间
        /// </summary>        
        private void timerRunAlgorithm_Tick(object sender, EventArgs e)
        {
            // Stopping at the start and restarting in finally makes the interval count from the
            // end of each refresh, so a slow refresh never has another tick queued behind it.
            this.timerRunAlgorithm.Stop();
            try
            {
                // Cleared here and set again in finally together with Start.
                this.timerRunAlgorithm.Enabled = false;

                // 首先刷新数据
                CAlgorithmTradeHelper.Instance.RefreshDatas();

                // 接着判断画面是否需要重绘，首先判断母单数据是否改变列表实例，然后判断母单选择序号数据是否改变，然后判断当前排序列是否发生改变
                if (this._controller.tmpOriginalShownDatas != CAlgorithmTradeHelper.Instance.OriginalShownDatas 
                    || this._rowIndex != CAlgorithmTradeHelper.Instance.CurrentIndex
                    || this._bSortingDirection != CAlgorithmTradeHelper.Instance.bSortingDirection
                    || this._sortIndex != CAlgorithmTradeHelper.Instance.nSortingColumn)
                {
                    // The controller redraws from the shared helper state; only after it returns
                    // are the cached values updated.
                    this._controller.Refresh();

                    // 跟新相关临时数据
                    this._rowIndex = CAlgorithmTradeHelper.Instance.CurrentIndex;
                    // Caching after Refresh means that if Refresh throws, the caches keep the old
                    // values and the next tick tries again.
                    this._bSortingDirection = CAlgorithmTradeHelper.Instance.bSortingDirection;
                    this._sortIndex = CAlgorithmTradeHelper.Instance.nSortingColumn;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so one failed refresh does not stop later
                // ticks.
                Logger.Error("fmAlgorithmTradeCenter.timerRunAlgorithm_Tick 发生异常:", ex);
            }
            finally
            {
                // Runs on success and on failure, so the timer always resumes.
                this.timerRunAlgorithm.Enabled = true;
                this.timerRunAlgorithm.Start();
            }
        }

        /// <summary>
        /// 设置数据刷新时间
        /// </summary>
        /// <param name="interval">数据刷新时间间隔，毫秒为单位</param>
        public void SetTimerInterval(int interval)
        {
            // Same interval: nothing is changed, and the running countdown is not reset.
            if (this.timerRunAlgorithm.Interval == interval)
            {
                return;
            }
            // Stop and Start restart the countdown with the new interval; an interval below 1
            // makes the Interval setter throw.
            this.timerRunAlgorithm.Stop();
            this.timerRunAlgorithm.Interval = interval;
            this.timerRunAlgorithm.Start();
        }

        /// <summary>
        /// 初始化母单列表相关列的信息
        /// </summary>
        private void InitOriginalDataGridViewColumns()
        {
            // Column order here sets the cell indices used by RefreshData (0 check box through 15
            // comments) and by the column 4 test in CellPainting; adding or moving a column breaks
            // those writes.
            var columnAddInfos = new List<CDGVColumnAddInfos>();
            // Column 0 is the check box with an empty header, width 30, NotSortable; its header
            // click is used for select-all instead of sorting.
            columnAddInfos.Add( new CDGVColumnAddInfos(string.Empty, ETBDGVColumnTypes.Column_CheckBox, 30, 20, false, true, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleCenter, "N2"));
            // The other columns request Programmatic sorting, so their header clicks only set the
            // shared sort state and glyphs in ucGridDataViewOriginal_ColumnHeaderMouseClick.
            columnAddInfos.Add(new CDGVColumnAddInfos("序号", 40, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleCenter));
            columnAddInfos.Add(new CDGVColumnAddInfos("账户", 80, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("商品", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("买卖", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleCenter));
            columnAddInfos.Add(new CDGVColumnAddInfos("开平", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("状态", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("加速", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("总量", 60, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("完成量", 60, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("完成率", 50, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("均价", 60, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight, "N2"));
            columnAddInfos.Add(new CDGVColumnAddInfos("委托价", 60, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight, "N2"));
            columnAddInfos.Add(new CDGVColumnAddInfos("启动时间", 100, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("运行信息", 100, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("注释", 80, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleLeft));
            // Columns are loaded into the user control before the auto-size mode is applied to
            // them.
            ControlHelper.LoadUcGridDataViewColuns(this.ucGridDataViewOriginal, columnAddInfos);
            ControlHelper.SetDataGridViewColumnAutoSizeMode(this.ucGridDataViewOriginal);
        }      

        /// <summary>
        /// 初始化子单列表相关列的信息
        /// </summary>
        private void InitSplitedDataGridViewColumns()
        {
            // Thirteen columns in the order that the split RefreshData writes Cells[0] through
            // Cells[12].
            var columnAddInfos = new List<CDGVColumnAddInfos>();            
            // These columns request Automatic sorting, unlike the parent grid's Programmatic
            // columns.
            columnAddInfos.Add(new CDGVColumnAddInfos("序号", 60, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleCenter));
            columnAddInfos.Add(new CDGVColumnAddInfos("合同号", 100, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("状态", 80, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("数量", 60, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("价格", 60, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight, "N2"));
            columnAddInfos.Add(new CDGVColumnAddInfos("委托时间", 150, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("成交数量", 80, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("成交价格", 80, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight, "N2"));
            columnAddInfos.Add(new CDGVColumnAddInfos("撤单数量", 80, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("撤单时间", 150, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            columnAddInfos.Add(new CDGVColumnAddInfos("滑价", 60, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight, "N2"));
            columnAddInfos.Add(new CDGVColumnAddInfos("开平", 60, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft));
            columnAddInfos.Add(new CDGVColumnAddInfos("状态消息", 120, true, true, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleRight));
            // Load first, then set auto sizing, as for the parent grid.
            ControlHelper.LoadUcGridDataViewColuns(this.ucGridDataViewSplited, columnAddInfos);
            ControlHelper.SetDataGridViewColumnAutoSizeMode(this.ucGridDataViewSplited);
        }

        /// <summary>
        /// 处理账户树节点选中状态改变事件
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">参数</param>
        private void HandleTreeViewAccountAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Raises the event only when someone has subscribed; with no subscribers the user's
            // check has no effect beyond the tree itself.
            if (this.TreeViewAccountAfterCheck != null)
            {
                // The sender and node are passed on unchanged.
                this.TreeViewAccountAfterCheck(sender, e);
            }
        }

        /// <summary>
        /// 处理商品树节点选中状态改变事件
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">参数</param>
        private void HandleTreeViewGoodsAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Same null check for the goods event.
            if (this.TreeViewGoodsAfterCheck != null)
            {
                // Passed on unchanged to the goods subscribers.
                this.TreeViewGoodsAfterCheck(sender, e);
            }            
        }

        /// <summary>
        /// 处理母单列表数据加载事件
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">参数</param>
        private void HandleDataGridViewOriginalLoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            // Without a subscriber the parent grid's load request is dropped.
            if (this.DataGridViewOriginalLoadData != null)
            {
                // Sender and args come from the ucGridDataView LoadData event.
                this.DataGridViewOriginalLoadData(sender, e);
            }
        }

        /// <summary>
        /// 处理子单列表数据加载事件
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">参数</param>
        private void HandleDataGridViewSplitedLoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            // Without a subscriber the split grid's load request is dropped.
            if (this.DataGridViewSplitedLoadData != null)
            {
                // Forwarded unchanged.
                this.DataGridViewSplitedLoadData(sender, e);
            }
        }

        /// <summary>
        /// 刷新账户列表数据
        /// </summary>
        public void RefreshTreeViewAccount()
        {            
            // Brings the account tree in line with the shared DTAccountChecks table: existing
            // nodes are updated in place, missing ones added and extra ones removed, so the user's
            // expand and scroll state is not rebuilt. Every account node sits under the designer's
            // root node Nodes[0].
            var lstNodes = new List<TreeNode>();
            foreach (TreeNode node in this.treeViewExAccount.Nodes[0].Nodes)
            {
                // Copies the child nodes into a list; what is left in it after the loop is the set
                // of nodes to delete.
                lstNodes.Add(node);
            }

            // 获取全局账户筛选数据
            var accounts = CAlgorithmTradeHelper.Instance.DTAccountChecks;
            // Example: the tree holds A and B and the table holds B and C, so B is updated and
            // taken from the list, C gets a new node, and A stays in the list and is removed
            // below.
            foreach (InvestorAccountID account in accounts.Keys)
            {
                // 寻找对应匹配节点，若匹配节点不存在表示是新账户，重建节点
                var node = lstNodes.Find(c =>
                {
                    // Matches on the InvestorAccountID kept in each node's Tag, not on the display
                    // text.
                    return account.Equals(c.Tag as InvestorAccountID);
                });

                // 找到匹配节点，设置匹配节点状态和标签，并从当前节点集中移除
                // 未找到匹配节点，重建新节点
                if (node != null)
                {
                    // Setting Checked raises AfterCheck with Action Unknown, which
                    // treeViewExAccount_AfterCheck ignores, so this sync is not sent back to
                    // subscribers.
                    node.Checked = accounts[account];
                    // Removing a matched node from the list keeps it from being deleted below.
                    lstNodes.Remove(node);
                }
                else
                {
                    // A new node carries the account in its Tag so later refreshes can match it.
                    node = new TreeNode();
                    node.Text = account.Desc;
                    node.Tag = account;
                    node.Checked = accounts[account];
                    this.treeViewExAccount.Nodes[0].Nodes.Add(node);
                }                
            }

            // 若当前列表中仍存在节点，表明是用户删除账户，删去对应节点
            foreach(var node in lstNodes)
            {
                // Only nodes with no entry in the shared table are still in the list at this
                // point.
                this.treeViewExAccount.Nodes[0].Nodes.Remove(node);
            }

            // 设置账户列表展开
            this.treeViewExAccount.ExpandAll();
        }

        /// <summary>
        /// 刷新商品列表数据
        /// </summary>
        public void RefreshTreeViewGoods()
        {            
            // Same sync for the goods tree against DTGoodsChecks, with nodes keyed by the GoodsKey
            // in their Tag and kept under the root node Nodes[0].
            var lstNodes = new List<TreeNode>();
            foreach (TreeNode node in this.treeViewExGoods.Nodes[0].Nodes)
            {
                // What is left in this list after the loop is removed from the tree.
                lstNodes.Add(node);
            }

            // 获取全局商品筛选数据
            var goodses = CAlgorithmTradeHelper.Instance.DTGoodsChecks;
            // Each key either updates its matching node or gets a new one.
            foreach (GoodsKey goods in goodses.Keys)
            {
                // 寻找对应匹配节点，若匹配节点不存在表示是新商品，重建节点
                var node = lstNodes.Find(c =>
                {
                    // Matching uses GoodsKey.Equals on the node's Tag.
                    return goods.Equals(c.Tag as GoodsKey);
                });

                // 找到匹配节点，设置匹配节点状态和标签，并从当前节点集中移除
                // 未找到匹配节点，重建新节点
                if (node != null)
                {
                    // Programmatic Checked changes come back with Action Unknown and are filtered
                    // out in treeViewExGoods_AfterCheck.
                    node.Checked = goodses[goods];
                    // Matched nodes are kept in the tree.
                    lstNodes.Remove(node);
                }
                else
                {
                    // New nodes show goods.Goods as text and keep the key in Tag.
                    node = new TreeNode();
                    node.Text = goods.Goods;
                    node.Tag = goods;
                    node.Checked = goodses[goods];
                    this.treeViewExGoods.Nodes[0].Nodes.Add(node);
                }
            }

            // 若当前列表中仍存在节点，表明是用户删除商品，删去对应节点
            foreach (var node in lstNodes)
            {
                // Goods no longer in the shared table lose their node.
                this.treeViewExGoods.Nodes[0].Nodes.Remove(node);
            }

            // 设置商品列表展开
            this.treeViewExGoods.ExpandAll();
        }

        /// <summary>
        /// 刷新母单列表数据
        /// </summary>
        /// <param name="dataGridView">母单列表</param>
        /// <param name="originalOrders">母单数据集</param>
        public void RefreshData(DataGridView dataGridView, List<CAlgorithmTradeOriginalOrder> originalOrders)
        {
            // 合法性检查
            if (originalOrders == null)
            {
                // A null list leaves the grid untouched; an empty list goes on and removes every
                // row.
                return;
            }

            // Rows are reused rather than cleared, so the current row and scroll position survive
            // a refresh. Example: 5 rows and 3 orders update rows 0 to 2 and remove rows 4 and 3;
            // 2 rows and 5 orders update rows 0 to 1, add 3 rows and fill rows 2 to 4.
            int nCurrCount = dataGridView.Rows.Count;
            int nTargetCount = originalOrders.Count;
            // 逐行刷新数据，若列表行数大于原始列表行数可修改原始列表，若列表行数小于原始列表行数可移除额外行
            int nRealCount = nTargetCount > nCurrCount ? nCurrCount : nTargetCount;
            // First pass fills the rows that already exist, up to the smaller of the two counts.
            for (int i = 0; i < nRealCount; i++)
            {
                // Check state comes from the data each time, so select-all changes made only in
                // the data show up here.
                dataGridView.Rows[i].Cells[0].Value = originalOrders[i].bCheckState;
                dataGridView.Rows[i].Cells[1].Value = originalOrders[i].Index;
                dataGridView.Rows[i].Cells[2].Value = originalOrders[i].strAccountID;
                dataGridView.Rows[i].Cells[3].Value = originalOrders[i].strGoodsCode;
                var strBuyOrSell = NormalCommon.GetDesciption(originalOrders[i].eBuyOrSell);
                // Orders that are not Buy get a leading space before their description; column 4
                // is the one coloured by CellPainting.
                dataGridView.Rows[i].Cells[4].Value = originalOrders[i].eBuyOrSell == EBuySellMode.Buy? strBuyOrSell : " " + strBuyOrSell;
                dataGridView.Rows[i].Cells[5].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eEntryOrExit);
                dataGridView.Rows[i].Cells[6].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eRunState);
                dataGridView.Rows[i].Cells[7].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eAccelerateExtend);
                dataGridView.Rows[i].Cells[8].Value = originalOrders[i].TotalNum;
                dataGridView.Rows[i].Cells[9].Value = originalOrders[i].FinishedNum;
                // The finished rate is rounded to 3 decimals and shown as text with "%". Example:
                // 33.33333 becomes "33.333%".
                dataGridView.Rows[i].Cells[10].Value = (Math.Round(originalOrders[i].dFinishedRate,3) + "%");
                dataGridView.Rows[i].Cells[11].Value = originalOrders[i].dAveragePrice;
                dataGridView.Rows[i].Cells[12].Value = originalOrders[i].dOrderPrice;
                dataGridView.Rows[i].Cells[13].Value = originalOrders[i].tStartTime;
                dataGridView.Rows[i].Cells[14].Value = originalOrders[i].strRunningInfos;
                dataGridView.Rows[i].Cells[15].Value = originalOrders[i].strComments;
                // The Tag links the row to its order; the selection, check-box and
                // GetCurrentRowTagIndex code read it back.
                dataGridView.Rows[i].Tag = originalOrders[i];
            }
            // Grows the grid in one Rows.Add call, then fills only the new rows.
            if (nTargetCount > nCurrCount)
            {
                // Rows.Add adds the difference as blank rows, whose Tag stays null until set
                // below; the selection handlers skip rows without a Tag.
                dataGridView.Rows.Add(nTargetCount - nCurrCount);
                for (int i = nCurrCount; i < nTargetCount; i++)
                {
                    // Same cell mapping as the update loop above.
                    dataGridView.Rows[i].Cells[0].Value = originalOrders[i].bCheckState;
                    dataGridView.Rows[i].Cells[1].Value = originalOrders[i].Index;
                    dataGridView.Rows[i].Cells[2].Value = originalOrders[i].strAccountID;
                    dataGridView.Rows[i].Cells[3].Value = originalOrders[i].strGoodsCode;
                    var strBuyOrSell = NormalCommon.GetDesciption(originalOrders[i].eBuyOrSell);
                    dataGridView.Rows[i].Cells[4].Value = originalOrders[i].eBuyOrSell == EBuySellMode.Buy ? strBuyOrSell : " " + strBuyOrSell;
                    dataGridView.Rows[i].Cells[5].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eEntryOrExit);
                    dataGridView.Rows[i].Cells[6].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eRunState);
                    dataGridView.Rows[i].Cells[7].Value = torsafen.CNativeEnumConvert.ConvertToDescription(originalOrders[i].eAccelerateExtend);
                    dataGridView.Rows[i].Cells[8].Value = originalOrders[i].TotalNum;
                    dataGridView.Rows[i].Cells[9].Value = originalOrders[i].FinishedNum;
                    dataGridView.Rows[i].Cells[10].Value = (Math.Round(originalOrders[i].dFinishedRate, 3) + "%");
                    dataGridView.Rows[i].Cells[11].Value = originalOrders[i].dAveragePrice;
                    dataGridView.Rows[i].Cells[12].Value = originalOrders[i].dOrderPrice;
                    dataGridView.Rows[i].Cells[13].Value = originalOrders[i].tStartTime;
                    dataGridView.Rows[i].Cells[14].Value = originalOrders[i].strRunningInfos;
                    dataGridView.Rows[i].Cells[15].Value = originalOrders[i].strComments;
                    dataGridView.Rows[i].Tag = originalOrders[i];
                }
            }
            else if (nTargetCount < nCurrCount)
            {
                // The selection is cleared before rows are removed.
                dataGridView.ClearSelection();
                // Count is read again before deleting.
                nCurrCount = dataGridView.Rows.Count;
                // Removes from the end down to nTargetCount, so the indices still to be removed do
                // not shift.
                for (int i = nCurrCount - 1; i >= nTargetCount; i--)
                {
                   dataGridView.Rows.RemoveAt(i);
                }
            }            
        }

        /// <summary>
        /// 刷新子单列表数据
        /// </summary>
        /// <param name="dataGridView">子单列表</param>
        /// <param name="splitedOrders">子单数据集</param>
        public void RefreshData(DataGridView dataGridView, List<CAlgorithmTradeSplitedOrder> splitedOrders)
        {
            // 合法性检查
            if (splitedOrders == null)
            {
                // A null list leaves the split grid untouched; an empty list clears it through the
                // removal branch.
                return;
            }

            // Same reuse scheme as the parent grid: update overlapping rows, then add or remove
            // the difference.
            int nCurrCount = dataGridView.Rows.Count;
            int nTargetCount = splitedOrders.Count;
            // 逐行刷新数据，若列表行数大于原始列表行数可修改原始列表，若列表行数小于原始列表行数可移除额外行
            int nRealCount = nTargetCount > nCurrCount ? nCurrCount : nTargetCount;

            // Updates rows that exist in both the grid and the list.
            for (int i = 0; i < nRealCount; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = splitedOrders[i].SubIndex;
                dataGridView.Rows[i].Cells[1].Value = splitedOrders[i].strContractID;
                // A non-empty error message is shown in place of the converted order status.
                dataGridView.Rows[i].Cells[2].Value = string.IsNullOrEmpty(splitedOrders[i].strErrorMsg)
                    ? NormalCommon.GetDesciption(StatusConvertHelper.TransNativeOrderStatus(splitedOrders[i].eRunState)) : splitedOrders[i].strErrorMsg;
                dataGridView.Rows[i].Cells[3].Value = splitedOrders[i].OrderNum;
                dataGridView.Rows[i].Cells[4].Value = splitedOrders[i].dPrice;
                dataGridView.Rows[i].Cells[5].Value = splitedOrders[i].tOrderTime;
                dataGridView.Rows[i].Cells[6].Value = splitedOrders[i].SucceedNum;
                dataGridView.Rows[i].Cells[7].Value = splitedOrders[i].dSucceedPrice;
                // Cancel quantity shows 0 and cancel time "N/A" unless bCanceled is set.
                dataGridView.Rows[i].Cells[8].Value = splitedOrders[i].bCanceled ? splitedOrders[i].CancelNum : 0;
                dataGridView.Rows[i].Cells[9].Value = splitedOrders[i].bCanceled ? splitedOrders[i].tCancelTime : "N/A";
                // The slide price is shown only when the fill price is above zero, otherwise 0.
                dataGridView.Rows[i].Cells[10].Value = splitedOrders[i].dSucceedPrice > 0d ? splitedOrders[i].dSlidePrice : 0;
                dataGridView.Rows[i].Cells[11].Value = NormalCommon.GetDesciption(StatusConvertHelper.TransNativeCloseFlag(splitedOrders[i].eEntryOrExit));
                dataGridView.Rows[i].Cells[12].Value = splitedOrders[i].Note;
                // The row Tag holds the split order object.
                dataGridView.Rows[i].Tag = splitedOrders[i];
            }
            // Adds the missing rows, then fills them.
            if (nTargetCount > nCurrCount)
            {
                // New rows are blank until the loop below fills them.
                dataGridView.Rows.Add(nTargetCount - nCurrCount);
                for (int i = nCurrCount; i < nTargetCount; i++)
                {
                    dataGridView.Rows[i].Cells[0].Value = splitedOrders[i].SubIndex;
                    dataGridView.Rows[i].Cells[1].Value = splitedOrders[i].strContractID;
                    dataGridView.Rows[i].Cells[2].Value = string.IsNullOrEmpty(splitedOrders[i].strErrorMsg)
                        ? NormalCommon.GetDesciption(StatusConvertHelper.TransNativeOrderStatus(splitedOrders[i].eRunState)) : splitedOrders[i].strErrorMsg;
                    dataGridView.Rows[i].Cells[3].Value = splitedOrders[i].OrderNum;
                    dataGridView.Rows[i].Cells[4].Value = splitedOrders[i].dPrice;
                    dataGridView.Rows[i].Cells[5].Value = splitedOrders[i].tOrderTime;
                    dataGridView.Rows[i].Cells[6].Value = splitedOrders[i].SucceedNum;
                    dataGridView.Rows[i].Cells[7].Value = splitedOrders[i].dSucceedPrice;
                    dataGridView.Rows[i].Cells[8].Value = splitedOrders[i].bCanceled ? splitedOrders[i].CancelNum : 0;
                    dataGridView.Rows[i].Cells[9].Value = splitedOrders[i].bCanceled ? splitedOrders[i].tCancelTime : "N/A";
                    // In newly added rows the slide price is shown only when SucceedNum is above
                    // zero, otherwise 0.
                    dataGridView.Rows[i].Cells[10].Value = splitedOrders[i].SucceedNum > 0 ? splitedOrders[i].dSlidePrice : 0;
                    dataGridView.Rows[i].Cells[11].Value = NormalCommon.GetDesciption(StatusConvertHelper.TransNativeCloseFlag(splitedOrders[i].eEntryOrExit));
                    dataGridView.Rows[i].Cells[12].Value = splitedOrders[i].Note;
                    dataGridView.Rows[i].Tag = splitedOrders[i];
                }
            }
            else if (nTargetCount < nCurrCount)
            {
                // Selection is cleared before the trailing rows are removed.
                dataGridView.ClearSelection();
                nCurrCount = dataGridView.Rows.Count;
                // Deletes from the last row down so the indices still to be removed stay valid.
                for (int i = nCurrCount - 1; i >= nTargetCount; i--)
                {
                    dataGridView.Rows.RemoveAt(i);
                }
            }            
        }

        /// <summary>
        /// 刷新母单列表，设置母单数据数量
        /// </summary>
        /// <param name="count">母单数据数量</param>
        public void RefreshDataGridViewOriginal(int count)
        {
            // Sets the row count the parent grid reports and then calls FireLoadData on it; that
            // grid's LoadData event is forwarded to DataGridViewOriginalLoadData.
            this.ucGridDataViewOriginal.DataRowCount = count;
            this.ucGridDataViewOriginal.FireLoadData();
        }

        /// <summary>
        /// 刷新子单列表，设置子单数据数量
        /// </summary>
        /// <param name="count">子单数据数量</param>
        public void RefreshDataGridViewSplited(int count)
        {
            // Same for the split grid, whose LoadData is forwarded to DataGridViewSplitedLoadData.
            this.ucGridDataViewSplited.DataRowCount = count;
            this.ucGridDataViewSplited.FireLoadData();
        }

        /// <summary>
        /// 获取当前选中母单行的Tag数据索引
        /// </summary>
        /// <returns>选中母单行的Tag数据索引</returns>
        public long GetCurrentRowTagIndex()
        {
            // Reads the current row through the user control rather than the inner grid.
            var currentRow = this.ucGridDataViewOriginal.GetCurrentRow();
            if (currentRow == null)
            {
                // -1 means there is no current parent row, the same value the row-change handler
                // stores in CurrentIndex.
                return -1;
            }
            // Returns the order's Seq, the same key held in
            // CAlgorithmTradeHelper.Instance.CurrentIndex, not the row position.
            return (currentRow.Tag as CAlgorithmTradeOriginalOrder).Seq;
        }
    }
}
