/*
 * A WinForms user control that shows a price ladder. A HandicapPainter draws it onto a header
 * panel and a table panel, and a vertical scrollbar is kept in step with the painter's top row
 * index. Mouse and key events on the panels go to the painter first. This control then acts on the
 * focused column and current row, opening order windows through the module service or cancelling
 * orders through the view model. Many repaints are deferred: handlers set requireRefresh, and a
 * 200 ms timer invalidates both panels when the flag is up. SetDataContext hands the view model's
 * HandicapList to the painter, so rows appear only after it has run.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using BriviVik.Common;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.Insert;
using DalnoTia.Modules.Trader.Model;
using HandicapEntity = DalnoTia.Modules.Trader.Model.HandicapEntity;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.ViewModel.Handicap;

namespace DalnoTia.Modules.Trader.View.Handicap
{
    public class HandicapUC : BaseUserControl, IHandicap, IUserControl
    {
        /// <summary>
        /// Draws header and rows and does hit testing; it owns the top row index, row height,
        /// display row count and focused column that the scroll and click code read back.
        /// </summary>
        private HandicapPainter painter;

        /// <summary>
        /// Raised by any handler that changed something visible; Timer_Tick invalidates both panels
        /// and lowers it, so several changes inside one timer interval lead to one repaint.
        /// </summary>
        private bool requireRefresh;
        /// <summary>
        /// Assigned only after the chained parameterless constructor has run, so Init always sees
        /// the default false.
        /// </summary>
        private bool isOnlyDetails = false;
        private bool isDarkBackground;
        private HandicapViewModel viewModel;
        private BriviVik.Common.Interface.IModuleService moduleService;

        private IContainer components;
        private ToolTip toolTip;
        private Panel panelData;
        private Panel panelHeader;
        private Panel panelTable;
        private System.Windows.Forms.Timer timer;
        private VScrollBar vScrollBar;

        /// <summary>
        /// 五档价详细委托VM
        /// </summary>
        public HandicapViewModel ViewModel
        {
            get { return viewModel; }
            // The base class ViewModel is assigned too, so both views of the control refer to the
            // same instance.
            set
            {
                viewModel = value;
                base.ViewModel = value;

            }
        }
        /// <summary>
        /// 模块服务
        /// </summary>
        private BriviVik.Common.Interface.IModuleService ModuleService
        {
            get
            {
                // Resolved from the service locator on first access and cached for every later
                // call.
                if (moduleService == null)
                {
                    moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
                }

                return moduleService;
            }
        }
        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenuStrip contextMenu = new ContextMenuStrip();
        /// <summary>
        /// InitializeComponent must come before Init, because Init hooks events on the panels and
        /// scrollbar that it creates.
        /// </summary>
        public HandicapUC()
        {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// The chained constructor has already built the painter, so SetDataContext can pass it the
        /// list; in details-only mode a fresh view model is bound with no professional view model.
        /// </summary>
        public HandicapUC(bool isOnlyDetails, bool isDarkBackground)
            : this()
        {
            this.isOnlyDetails = isOnlyDetails;
            this.isDarkBackground = isDarkBackground;
            if (isOnlyDetails)
            {
                var vm = new HandicapViewModel(isOnlyDetails);
                SetDataContext(vm, null);
            }
            System.Windows.Forms.ControlAppearance.ControlAutoSize(this, true, false, false, false);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs after the base load so that the handle exists for the BeginInvoke calls made by
            // LocateCenter.
            InitOnLoad();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            this.DoubleBuffered = true;
            base.ModuleItemInfo = BriviVik.Common.ModuleItemConstant.HandicapPlaceOrder;
            InitHandicapPainter();

            #region 内部方法
            void InitHandicapPainter()
            {
                painter = new HandicapPainter();
                painter.Init(this.Size, this.CreateGraphics());
                // When the painter's data size changes, the header height and scroll maximum are
                // reset before recentering, so the scroll target fits the new range.
                painter.DataSizeChanged = () =>
                {
                    SetDataTableHeight();
                    CenterToLastPrice();
                };
                painter.ColumnHeaderMouseDown = OnColumnHeaderMouseDown;
                // The painter pulls the tick through this delegate, which yields null until a
                // bound view model has a current tick.
                painter.GetCurrentTick = GetCurrentTick;

                //panelHeader事件
                panelHeader.Paint += (o, e) => { painter.DrawHeader(e.Graphics); };

                panelHeader.MouseDown += (sender, e) =>
                {
                    painter.OnHeaderMouseDown(e);
                    panelHeader.Invalidate();
                };

                panelHeader.MouseMove += (sender, e) =>
                {
                    // The header is repainted only when the painter returns true for this move.
                    if (painter.OnHeaderMouseMove(e))
                    {
                        panelHeader.Invalidate();
                    }
                };

                panelHeader.MouseLeave += (sender, e) =>
                {
                    painter.OnHeaderMouseLeave(e);
                    panelHeader.Invalidate();
                };
                //panelTable事件
                panelTable.Paint += (o, e) => { painter.DrawData(e.Graphics); };

                // The painter handles the press first, so FocusedColumn and CurrentItem read in
                // HandleMouseDown describe this press.
                panelTable.MouseDown += (sender, e) =>
                    {
                        painter.OnMouseDown(e);
                        requireRefresh = true;
                        HandleMouseDown(e);
                    };

                panelTable.MouseMove += (sender, e) =>
                {
                    // Refresh paints at once instead of waiting for the timer, so hover feedback
                    // follows the mouse.
                    if (painter.OnMouseMove(e))
                        panelTable.Refresh();
                };

                panelTable.MouseLeave += (sender, e) =>
                {
                    painter.OnMouseLeave(e);
                    requireRefresh = true;
                };

                //滚动条
                vScrollBar.ValueChanged += (o, e) => { ScrollTable(); };

                //表格
                panelData.MouseWheel += (o, e) => { HandleMouseWheel(e); };
                // Called after the painter is created because it reads RowHeight.
                InitScrollBar();
            }
            void InitScrollBar()
            {
                // One arrow step scrolls one row and one page step ten rows; with a row height of
                // 20, SmallChange is 20 and LargeChange 200.
                vScrollBar.SmallChange = painter.RowHeight;
                vScrollBar.LargeChange = painter.RowHeight * 10;
            }
            #endregion
        }

        /// <summary>
        /// 加载时初始化
        /// </summary>
        private void InitOnLoad()
        {
            if (this.ViewModel != null)
            {
                // LocateCenter ignores its row argument and recenters on the last price, and only
                // when the IsScroll setting is on.
                LocateCenter(this.ViewModel.HeRowIndex, false);
            }
            this.SizeChanged += (o, e) =>
            {
                if (this.ViewModel != null)
                {
                    LocateCenter(this.ViewModel.HeRowIndex, false);
                }
            };
            // The timer starts only after load, so deferred repaints begin once the control is
            // shown.
            timer.Start();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            timer.Dispose();
        }

        #region 滚动条、滚动表格
        /// <summary>
        /// 大小改变
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Null-conditional because the designer code sets Size before Init creates the
            // painter; at that point ViewModel is also null, so CenterToLastPrice returns at once.
            painter?.ChangeSize(this.Size);
            CenterToLastPrice();
        }
        /// <summary>
        /// 按键处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            painter?.OnKeyDown(e.KeyCode);
            // After the painter has moved its top row for the key, the scrollbar is brought to
            // match.
            ScrollTopRowIndex(painter.TopRowIndex);
        }
        /// <summary>
        /// 设置表格高度
        /// </summary>
        private void SetDataTableHeight()
        {
            // The header is exactly one row tall.
            panelHeader.Height = painter.RowHeight;
            vScrollBar.Maximum = painter.MaxScrollValue;
        }
        /// <summary>
        /// 滚动到最新价
        /// </summary>
        private void CenterToLastPrice()
        {
            if (ViewModel?.CurrentTickEntity == null)
            {
                return;
            }
            var last = ViewModel.CurrentTickEntity.Last;
            var idx = ViewModel.HandicapList.FindIndex(x => x.Price.DoubleEquals(last));
            // Puts the last-price row just above the middle: with the price at index 50 and 20
            // display rows, the top row is 50 - 10 + 1 = 41. If no row matches, FindIndex gives -1
            // and the clamp gives top row 0.
            var row = Math.Max(0, idx - painter.DisplayRowCount / 2 + 1);

            ScrollTopRowIndex(row);
        }

        /// <summary>
        /// 滚动到首个仓位
        /// </summary>
        private void ScrollToPositionSize()
        {
            var row = 0;

            //先找多空同时持有
            var idx = ViewModel.HandicapList.FindIndex(x => x.HasLongAndShortPos);
            if (idx < 0)
            {
                //否则按照方向找
                idx = ViewModel.HandicapList.FindIndex(x => x.HasPosition);
            }
            row = Math.Max(0, idx);

            ScrollTopRowIndex(row);
        }

        /// <summary>
        /// 滚动到首个委托
        /// </summary>
        private void ScrollToOrderNum()
        {
            var row = 0;
            // With no row holding orders, idx is -1 and the table scrolls to row 0.
            var idx = ViewModel.HandicapList.FindIndex(x => x.HasOrderNum);
            row = Math.Max(0, idx);

            ScrollTopRowIndex(row);
        }

        /// <summary>
        /// 滚动到表格顶行
        /// </summary>
        /// <param name="topRowIndex"></param>
        private void ScrollTopRowIndex(int topRowIndex)
        {
            painter.TopRowIndex = topRowIndex;
            panelTable.Refresh();
            // The painter is repainted at once, but the scrollbar sync is queued on the message
            // loop and runs after the current handler returns; BeginInvoke needs a created window
            // handle.
            this.BeginInvoke(new Action(() =>
                {
                    SyncScrollBarValue();
                })
            );
        }
        /// <summary>
        /// 滚动表格
        /// </summary>
        private void ScrollTable()
        {
            // Pixels become rows by integer division: a value of 95 with a row height of 20 gives
            // row 4. The sync then snaps the bar to 80. That raises ValueChanged once more, which
            // computes row 4 again, so the bar settles on a row boundary.
            painter.TopRowIndex = vScrollBar.Value / painter.RowHeight;

            SyncScrollBarValue();
        }
        /// <summary>
        /// 同步滚动条值
        /// </summary>
        private void SyncScrollBarValue()
        {
            vScrollBar.Value = painter.TopRowIndex * painter.RowHeight;
            // Layout is redone now, while the repaint waits for the next timer tick.
            panelData.PerformLayout();
            requireRefresh = true;
        }
        #endregion

        /// <summary>
        /// 点击最新价选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCenter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            var value = false;

            var chkControl = (CheckBox)sender;
            if (chkControl == null)
            {
                return;
            }
            value = chkControl.Checked;

            // This global setting is shared with LocateCenter and the context menu toggle, and it
            // is saved to disk here.
            SysGlobals.GlSysSettings.SysTradeSettings.IsScroll = value;

            if (value)
                LocateCenter(this.ViewModel.HeRowIndex, false);
            SysGlobals.SaveSysTradeSettings();
        }
        /// <summary>
        /// 合约发生变化
        /// </summary>
        /// <param name="codeID"></param>
        public void CodeIDChanged(torsafen.NativeCodeID codeID)
        {
        }
        #region public 方法
        /// <summary>
        /// 设置数据绑定
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="professionalVM"></param>
        public void SetDataContext(HandicapViewModel viewModel, HandicapOrderViewModel professionalVM)
        {

            // ViewModel is set first because the painter lines below read it back through the
            // property; professionalVM may be null, as the details-only constructor passes.
            this.ViewModel = viewModel;
            viewModel.SetView(this);
            viewModel.SetProfessionalViewModel(professionalVM);
            painter.SetDataSource(ViewModel.HandicapList);
            painter.VolStepNum = ViewModel.VolStepNum;
        }


        /// <summary>
        /// 刷新五档价
        /// </summary>
        public void RefreshHandicap()
        {
            // The flag is raised before the guard, so a later timer tick still repaints even when
            // this call returns early.
            requireRefresh = true;
            if (ViewModel == null || !IsHandleCreated || IsDisposed)
            {
                return;
            }
            // The work is posted to the UI thread, and ViewModel is read again inside because it
            // can be replaced before the post runs.
            this.BeginInvoke(
                new Action(() =>
                {
                    // A contract set before its first quote came has no limits and so no rows: they are laid
                    // out (and centred) when its quote comes.
                    if (ViewModel?.HandicapList.Count == 0) ViewModel.InitHandicapDataForCodeId();
                    ViewModel?.OnTick(ViewModel?.CurrentTickEntity);
                }));
        }

        /// <summary>
        /// 显示询问确认框
        /// </summary>
        /// <param name="confirmMsg">询问提示信息</param>
        /// <returns>true 或false， 如果返回值为null，表示用户不希望继续操作了</returns>
        public override bool? ShowConfirmDialog(string confirmMsg)
        {
            // Returns true for OK and false otherwise; this override never returns null.
            if (MessageBox.Show(confirmMsg, Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                return true;
            return false;
        }
        /// <summary>
        /// 定位到X行到中间
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="isFirstScroll"></param>
        public void LocateCenter(int rowIndex, bool isFirstScroll = false)
        {
            if (!SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)
            {
                return;
            }

            // Each call waits 100 ms on a pool thread and then posts the recenter to the UI
            // thread, so quick repeated calls each recenter after their own delay.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await System.Threading.Tasks.Task.Delay(100);

                if (IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        CenterToLastPrice();
                    }));
                }
            });
        }

        /// <summary>
        /// 获取当前表格中可显示的最大、最小行索引
        /// </summary>
        public int[] GetMaxMinRowIndex()
        {
            var tmpParams = new int[2];
            if (this.ViewModel == null)
            {
                return tmpParams;
            }

            // Index 0 holds the bottom bound and index 1 the top row; with top row 30 and 20
            // display rows, 100 rows give [50, 30] and 40 rows give [39, 30]. Both are 0 when
            // there is no view model.
            tmpParams[0] = Math.Min(painter.TopRowIndex + painter.DisplayRowCount, painter.HandicapList.Count - 1);
            tmpParams[1] = painter.TopRowIndex;

            return tmpParams;
        }
        #endregion
        public override void SetTheme(ThemeType themeType)
        {
            base.SetTheme(themeType);


        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Runs every 200 ms, but panels are invalidated only when some handler raised the flag
            // since the last tick.
            if (requireRefresh)
            {
                panelHeader.Invalidate();
                panelTable.Invalidate();

                requireRefresh = false;
            }
        }

        #region 事件处理

        /// <summary>
        /// 按键输入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            OnFormKeyPress(e);
        }

        /// <summary>
        /// 窗体按键输入，弹出插入品种框
        /// </summary>
        /// <param name="e"></param>
        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            // A typed key opens the goods and tactic search; InsertGoodsService_Inserted receives
            // the pick, and the helper's return decides whether the key counts as handled.
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods | ESearchType.Tactic, InsertGoodsService_Inserted, false, false, false);
        }

        private TickDeepLevelEntity GetCurrentTick()
        {
            return  ViewModel?.CurrentTickEntity;
        }

        /// <summary>
        /// 列头单击
        /// </summary>
        /// <param name="e"></param>
        /// <param name="columnIndex"></param>
        private void OnColumnHeaderMouseDown(MouseEventArgs e, int columnIndex)
        {
            // Position header jumps to the first position row, order header to the first order
            // row, price header recenters; other columns do nothing.
            switch (columnIndex)
            {
                case HandicapTable.POS_COL_INDEX:
                    ScrollToPositionSize();
                    break;
                case HandicapTable.ORDER_COL_INDEX:
                    ScrollToOrderNum();
                    break;
                case HandicapTable.PRICE_COL_INDEX:
                    CenterToLastPrice();
                    break;
            }
        }

        /// <summary>
        /// 处理鼠标滚轮事件
        /// </summary>
        /// <param name="e"></param>
        private void HandleMouseWheel(MouseEventArgs e)
        {

            // Over the price column the wheel also zooms, larger on a positive delta. The scroll
            // maximum is then reset, and the grandparent's width follows the painter's new width.
            if (painter.HoverColIndex == HandicapTable.PRICE_COL_INDEX)
            {
                painter.ScaleTable(e.Delta > 0);
                SetDataTableHeight();
                //面板高度可能有变化，需要刷新外部面板
                if (Parent?.Parent != null)
                {
                    Parent.Parent.Width = painter.Width;
                }
            }

            // Moves one row per wheel event whatever the size of Delta: up for a positive delta,
            // down otherwise.
            painter.TopRowIndex += e.Delta > 0 ? -1 : 1;
            SyncScrollBarValue();
        }

        /// <summary>
        /// 处理单击事件
        /// </summary>
        /// <param name="e"></param>
        private void HandleMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                HandleClick();
            }
            else
            {
                // Any button other than left rebuilds the menu from scratch, so items depend on
                // the column under the press.
                contextMenu.Items.Clear();
                ToolStripMenuItem menuItem = null;
                // Column index 5 gets only the range item; every other column gets the auto-center
                // toggle and the position details item.
                if (painter.FocusedColumn == 5)
                {
                    menuItem = new ToolStripMenuItem() { Text = "区间设置" };
                    menuItem.Click += MenuItemSetStepNum_Click;
                    contextMenu.Items.Add(menuItem);
                }
                else
                {
                    // The check mark mirrors the current IsScroll setting when the menu opens.
                    menuItem = new ToolStripMenuItem() { Text = "最新价居中", Checked = SysGlobals.GlSysSettings.SysTradeSettings.IsScroll };
                    menuItem.Click += AutoScrollMenuItem_Click;
                    contextMenu.Items.Add(menuItem);
                    menuItem = new ToolStripMenuItem() { Text = "持仓详细信息" };
                    menuItem.Click += MenuItemShowPosition_Click;
                    contextMenu.Items.Add(menuItem);
                }
                contextMenu.Show(this, PointToClient(Control.MousePosition));
            }
        }

        /// <summary>
        /// 处理单击事件
        /// </summary>
        private void HandleClick()
        {
            switch (painter.FocusedColumn)
            {
                // Clicks on rows without a position or orders are ignored here; buy and sell
                // clicks still go to ShowQuickOrder, which returns when CurrentItem is null.
                case HandicapTable.POS_COL_INDEX:
                    // 单击持仓列的时候显示快速交易框
                    if (painter.CurrentItem?.HasPosition ?? false)
                    {
                        ShowQuickOrder(painter.CurrentItem, true);
                    }
                    break;
                case HandicapTable.ORDER_COL_INDEX:
                    //点击撤单列撤单
                    if (painter.CurrentItem?.HasOrderNum ?? false)
                    {
                        ViewModel.CancleOrderCmd.Execute(painter.CurrentItem);
                    }
                    break;
                case HandicapTable.BUY_COL_INDEX:
                    // 点击买委托列显示快速下单界面
                    ShowQuickOrder(painter.CurrentItem, false, true);
                    break;
                case HandicapTable.SELL_COL_INDEX:
                    // 点击卖委托列显示快速下单界面
                    ShowQuickOrder(painter.CurrentItem, false, false);
                    break;
            }
        }

        /// <summary>
        /// 插入品种成功后执行的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // Only the first inserted item is used, even when several are returned.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                var item = e.InsertGoodsItems.First();
                var codeId = item.CodeID.ConvertToCodeID();
                this.ViewModel.SetContractCode(codeId, true);
            }
        }
        /// <summary>
        /// 显示快速下单框
        /// </summary>
        private void ShowQuickOrder(HandicapEntity handicap, bool isCover, bool? isBuy = null)
        {
            // Nothing opens without a row and a current tick. Cover mode passes only the contract,
            // while buy or sell passes the row price and direction; a non-cover call with isBuy
            // null does nothing.
            if (handicap == null || ViewModel?.CurrentTickEntity == null)
            {
                return;
            }
            if (isCover)
            {
                ModuleService.ShowPlaceOrder((object)Form, ViewModel.CurrentTickEntity.CodeID, true);
            }
            else
            {
                if (isBuy != null)
                {
                    ModuleService.ShowPlaceOrder(Form, ViewModel.CurrentTickEntity.CodeID, handicap.Price, isBuy.Value);
                }
            }
        }

        /// <summary>
        /// 持仓详细信息右键菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemShowPosition_Click(object sender, EventArgs e)
        {
            if (ViewModel?.CurrentTickEntity == null)
            {
                return;
            }
            // The position query is limited to the contract of the current tick.
            ModuleService.ShowQueryPosition(this, new List<torsafen.NativeCodeID> { ViewModel.CurrentTickEntity.CodeID });
        }

        /// <summary>
        ///自动滚动右键菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoScrollMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the shared setting in memory only; unlike the checkbox handler, it neither
            // saves settings nor recenters.
            SysGlobals.GlSysSettings.SysTradeSettings.IsScroll = !SysGlobals.GlSysSettings.SysTradeSettings.IsScroll;
        }

        /// <summary>
        ///区间设计右键菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSetStepNum_Click(object sender, EventArgs e)
        {
            // The range dialog starts from the current step count with a minimum of 1. Only OK
            // writes the value to both the view model and the painter and recomputes span volumes,
            // and the form is disposed either way.
            InputNumberUC panel = new InputNumberUC();
            panel.Title = "区间设置";
            panel.Caption = "区间跳数:";
            panel.Minimum = 1;
            panel.Value = ViewModel.VolStepNum;
            using (var form = FormHelper.CreateUserControlForm(panel, FindForm(), true))
            {
                form.ShowInTaskbar = false;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ViewModel.VolStepNum = (int)panel.Value;
                    painter.VolStepNum = ViewModel.VolStepNum;
                    ViewModel.CalcSpanVolume();
                    requireRefresh = true;
                }
            }
        }
        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The timer and tooltip were created in this container, so they are disposed here as
            // well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelData, holding panelTable and the right-docked scrollbar, is added before
        /// panelHeader. Docking then gives the header the top strip and lets panelData fill the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelData = new LanroVik.PanelEx();
            this.panelTable = new LanroVik.PanelEx();
            this.panelHeader = new LanroVik.PanelEx();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.panelData.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelData
            // 
            this.panelData.AutoScroll = true;
            this.panelData.BackColor = System.Drawing.Color.White;
            this.panelData.Controls.Add(this.panelTable);
            this.panelData.Controls.Add(this.vScrollBar);
            this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelData.Location = new System.Drawing.Point(0, 25);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(480, 485);
            this.panelData.TabIndex = 0;
            // 
            // panelTable
            // 
            this.panelTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTable.Location = new System.Drawing.Point(0, 0);
            this.panelTable.Name = "panelTable";
            this.panelTable.Size = new System.Drawing.Size(463, 485);
            this.panelTable.TabIndex = 0;
            // 
            // panelHeader
            // 
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(480, 25);
            this.panelHeader.TabIndex = 0;
            // 
            // timer
            // 
            this.timer.Interval = 200;
            this.timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(463, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 485);
            this.vScrollBar.TabIndex = 0;
            // 
            // HandicapUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelData);
            this.Controls.Add(this.panelHeader);
            this.Name = "HandicapUC";
            this.Size = new System.Drawing.Size(480, 510);
            this.panelData.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
