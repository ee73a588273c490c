/*
 * Hosts an order grid as a base user control that subclasses extend. The constructor builds the
 * columns and lets a subclass add a toolbar and a view model. It then subscribes to messenger
 * messages, loads a column layout and wires the grid's layout menu actions. Row lookup, layout
 * persistence, data rebinding and extra menu items come from virtual hooks. This class formats,
 * colours and paints cells, handles the per-row and header cancel clicks, and builds the
 * right-click menu. The bottom checkboxes and the status-filter menu both build one flag value
 * that goes to the view model before the subclass rebinds. Dispose calls Cleanup, which detaches
 * what InternalInit attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Mvvm;
using DevExpress.Printing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using DalnoTia.Modules.Account.Properties;
using Resource = DalnoTia.Modules.Account.Properties.Resource;
using static DalnoTia.Modules.Account.View.DataList.GridColumnDeclare;
using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.DataList;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.DevExpressEx;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Entities.Account;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;
using Win32Helper = CyvaNix.Common.Win32Helper;
using BriviVik.Modules.Smart.Views.Account;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Base for order-list controls: it owns one OrderListViewModel and one GridViewTopIndex grid,
    /// while subclasses supply row access through GetRowData and rebinding through
    /// RefreshUIDataSource.
    /// </summary>
    public class BaseOrderList : BaseUserControl, IOrderList
    {
        #region Const
        /// <summary>
        /// Cancel-cell colours: tintRed when the order can still be cancelled, darkRed otherwise
        /// and as the header background, hotColor instead of darkRed while the header is hovered,
        /// borderColor for the header outline.
        /// </summary>
        private readonly Color darkRed = Color.FromArgb(187, 14, 42);
        private readonly Color tintRed = Color.FromArgb(221, 135, 149);
        private readonly Color hotColor = Color.FromArgb(44, 78, 115);
        private readonly Color borderColor = Color.FromArgb(166, 166, 166);
        /// <summary>
        /// Hosts the ganged-group control for the context menu item; it lives as long as the
        /// control and is disposed in Cleanup.
        /// </summary>
        private readonly PopupControlContainer pccGangedGroup = new PopupControlContainer { AutoSize = true };
        #endregion

        #region Fields
        /// <summary>
        /// 全撤记录区域
        /// </summary>
        private Rectangle cancelAllRect;

        /// <summary>
        /// 联动组窗口
        /// </summary>
        private UCGangedGroup ucGangedGroup;

        /// <summary>
        /// Typed copy of the view model; the ViewModel setter keeps this field and base.ViewModel
        /// in step.
        /// </summary>
        private OrderListViewModel viewModel;

        /// <summary>
        /// 界面的联动组窗口
        /// </summary>
        private UCGangedGroup UCGangedGroup
        {
            get
            {
                // Built on first use with whatever ViewModel is at that moment, so it must not be
                // read before Init has run; Cleanup only cleans it up if it was ever created.
                return ucGangedGroup ??
                    (ucGangedGroup = new UCGangedGroup(ViewModel));
            }
        }

        /// <summary>
        /// 表示是否打开右键菜单功能
        /// </summary>
        protected bool m_enableContextMenu = true;

        /// <summary>
        /// Filter menu items are cached per type, so reopening the menu reuses each BarCheckItem
        /// and its click handler is attached only once.
        /// </summary>
        protected Dictionary<EOrderFilterType, BarCheckItem> htFilterItem = new Dictionary<EOrderFilterType, BarCheckItem>();

        /// <summary>
        /// Display-style menu items are cached per type for the same reason as htFilterItem.
        /// </summary>
        protected Dictionary<EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();

        #endregion Fields

        #region Constructors

        public BaseOrderList()
        {
            // Order matters: the designer controls must exist before columns and toolbar are
            // built, and Init must set the view model before InternalInit subscribes to its list
            // and loads the layout.
            InitializeComponent();
            // Toolbar and column creation are skipped whenever DesignMode reports true.
            if (!DesignMode)
            {
                CreateToolBar(barManager1);
                CreateGridColumn();
            }
            Init();
            InternalInit();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Layout for the current display type; subclasses fill it in ReadCurrentLayoutConfig and
        /// ResetCurrentLayoutConfig, and it is handed to AdjustColumn and UpdateColumn and to the
        /// column editor.
        /// </summary>
        public TBLayoutConfig CurrentLayoutConfig { get; set; }

        /// <summary>
        /// Hides the base property so callers get the typed view model; setting it also sets the
        /// base property, and Cleanup sets it back to null.
        /// </summary>
        public new OrderListViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Takes most columns from an OrderListColumnDeclare instance and builds the index,
        /// commission and theory-price columns directly on the view; subclasses may override to
        /// change the set.
        /// </summary>
        protected virtual void CreateGridColumn()
        {
            OrderListColumnDeclare orderColumnDeclare = new OrderListColumnDeclare();
            gridColumnCancelOrder = orderColumnDeclare.ColumnCancelOrder;
            // The cancel column is 25 units wide, scaled by Win32Helper.ScaleX; for example ScaleX
            // 1.5 gives (int)37.5 = 37.
            gridColumnCancelOrder.Width = (int)(25 * Win32Helper.ScaleX);
            gridColTradeId = orderColumnDeclare.ColumnTradeId;
            gridColTradeInvestor = orderColumnDeclare.ColumnTradeInvestor;
            gridColumnCode = orderColumnDeclare.ColumnCode;
            gridColumnAimType = orderColumnDeclare.ColumnAimType;
            gridColumnCodeSymbolName = orderColumnDeclare.ColumnCodeSymbolName;
            gridColumnDirect = orderColumnDeclare.ColumnDirect;
            gridColumnFailReason = orderColumnDeclare.ColumnFailReason;
            gridColumnFillAmount = orderColumnDeclare.ColumnFillAmount;
            gridColumnFilledVolume = orderColumnDeclare.ColumnFilledVolume;
            gridColumnFillPrice = orderColumnDeclare.ColumnFillPrice;
            gridColumnInsertTime = orderColumnDeclare.ColumnInsertTime;
            gridColumnInstructionTypeDesc = orderColumnDeclare.ColumnInstructionTypeDesc;
            gridColumnOrderNo = orderColumnDeclare.ColumnOrderNo;
            gridColumnOrderSource = orderColumnDeclare.ColumnOrderSource;
            gridColumnOrderVolume = orderColumnDeclare.ColumnOrderVolume;
            gridColumnPrice = orderColumnDeclare.ColumnPrice;
            gridColumnPsType = orderColumnDeclare.ColumnPsType;
            gridColumnStatus = orderColumnDeclare.ColumnStatus;
            gridColumnSurplusVolume = orderColumnDeclare.ColumnSurplusVolume;
            gridColumn22 = orderColumnDeclare.ColumnGridColumn22;
            gridColumnCompetitorPrice = orderColumnDeclare.ColumnCompetitorPrice;
            gridColumnCancelTime = orderColumnDeclare.ColumnCancelTime;
            gridColumnCancelSource = orderColumnDeclare.ColumnCancelSource;

            // The field names given here bind to row properties; CommissionCharge and TheoryPrice
            // are also matched by string in GridViewOrderList_CustomColumnDisplayText.
            gridColumnIndex = gridViewOrderList.CreateGridColumn(Resource.DelegateIndexString, "Index");
            gridColumnCommissionCharge = gridViewOrderList.CreateGridColumn(Resource.CommissionChargeString, "CommissionCharge");

            gridColumnTheoryPrice = gridViewOrderList.AddColumn(Resource.TheoryPriceString, "TheoryPrice");
        }

        /// <summary>
        /// Subclass hook for adding bars; it runs from the constructor before Init, so ViewModel is
        /// still null at that point.
        /// </summary>
        protected virtual void CreateToolBar(BarManager barManager)
        {
        }

        /// <summary>
        /// Subclasses override this to name their board; the base returns Base.
        /// </summary>
        protected virtual string GetBoardString()
        {
            return "Base";
        }

        /// <summary>
        /// Creates the view model as the constructor's third step. InternalInit reads
        /// ViewModel.OrderEntityList right afterwards when the grid's EnableDynamicLocate is on, so
        /// an override must leave ViewModel non-null.
        /// </summary>
        protected virtual void Init()
        {
            ViewModel = new OrderListViewModel(this, false);
        }

        /// <summary>
        /// Layout hook that does nothing in the base. LoadLayoutConfig reads CurrentLayoutConfig
        /// right after calling it, so an override is expected to set that property.
        /// </summary>
        protected virtual TBLayoutConfig ReadCurrentLayoutConfig()
        {
            return null;
        }

        /// <summary>
        /// Called by RestoreDisplayLayout to put CurrentLayoutConfig back to its default before the
        /// grid is adjusted again.
        /// </summary>
        protected virtual void ResetCurrentLayoutConfig()
        {
        }

        /// <summary>
        /// Called by SaveDisplayLayout after the grid's current columns have been copied into
        /// CurrentLayoutConfig.
        /// </summary>
        protected virtual void SaveCurrentLayoutConfig()
        {
        }

        /// <summary>
        /// Returns the order for a row. When isSourceIndex is true, rowHandle is a data-source
        /// index, as CustomColumnDisplayText passes it; when false, it is a view row handle, as
        /// RowCellClick passes it. The base returns null.
        /// </summary>
        protected virtual OrderEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            return null;
        }

        /// <summary>
        /// Called after new data or a filter change so that a subclass can rebind the grid.
        /// </summary>
        protected virtual void RefreshUIDataSource()
        {
        }

        public override void Cleanup()
        {
            // Undoes setup in this order: messenger subscriptions, the ganged-group control if it
            // was created, the popup container, the list-changed handler, then the view model.
            // Handlers that check ViewModel for null stop acting once it is cleared.
            base.Cleanup();
            StopListenCodeFilter();
            if (ucGangedGroup != null)
            {
                ucGangedGroup.Cleanup();
            }
            pccGangedGroup.Dispose();
            if (ViewModel != null)
            {
                // The handler is detached under the same EnableDynamicLocate condition that
                // InternalInit used to attach it.
                if (gridViewOrderList.EnableDynamicLocate)
                {
                    ViewModel.OrderEntityList.ListChanged -= OrderEntityList_ListChanged;
                }
                ViewModel.Cleanup();
                ViewModel = null;
            }
            Messenger.Default.Unregister<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType); ;
        }

        /// <summary>
        /// 监听代码表或板块过滤事件
        /// </summary>
        private void ListenCodeFilter()
        {
            // Subscribes to code and cell filter messages from any sender; StopListenCodeFilter
            // removes both registrations by message type.
            Messenger.Default.Register<CodeInfoMessage>(this, OnFilterMessageArrived);
            Messenger.Default.Register<CellFilterMessage>(this, OnCellFilterMessageArrived);
        }

        private void StopListenCodeFilter()
        {
            Messenger.Default.Unregister<CodeInfoMessage>(this);
            Messenger.Default.Unregister<CellFilterMessage>(this);
        }

        private void OnFilterMessageArrived(CodeInfoMessage message)
        {
            // A code filter applies only when the message is for the same history or live mode as
            // this list; the names are then filtered on the CodeID column.
            if (viewModel.IsHistory != message.IsHistory)
            {
                return;
            }
            gridViewOrderList.AddFilter("CodeID", message.GetNames());
        }

        private void OnCellFilterMessageArrived(CellFilterMessage message)
        {
            if (message.FilterObject == ECellFilterOpearateObject.Order)
            {
                return;
            }
            // Messages for another page, or for the other history mode, are ignored.
            if (this.PageCode != message.PageCode ||
                viewModel.IsHistory != message.IsHistory)
            {
                return;
            }
            // An empty field name means the cell filter should be cleared instead of added.
            if (string.IsNullOrEmpty(message.FieldName))
            {
                gridViewOrderList.ClearCellFilter();
                return;
            }
            
            gridViewOrderList.AddCellFilter(message.FieldName, message.FilterExpString);
        }

        private void InternalInit()
        {
            // Runs once, from the constructor after Init. It handles sizing, messenger
            // subscriptions, the first layout load and the grid's layout actions.
            ControlAppearance.ControlAutoSize(this, false, false, false, true);
            ListenCodeFilter();
            LoadLayoutConfig();

            ModuleItemInfo = ModuleItemConstant.OrderList.Clone() as ModuleItem;
            // Display-type messages sent by other lists reach SetDisplayType, so every registered
            // list switches to the same style.
            Messenger.Default.Register<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType, SetDisplayType);
            // The tag carries the restore, save and column-editor actions to the layout-changed
            // helper, so the grid's layout menu can call back into this control.
            var gridControlTag = new GridControlTag
            {
                Tag = barManager1,
                RestoreDisplayLayoutAction = RestoreDisplayLayout,
                SaveDisplayLayoutAction = SaveDisplayLayout,
                PopColumnEditorAction = PopColumnEditorDlg
            };
            gridControlOrderList.AttachLayoutChangedEvent(true, gridControlTag);
            // The list-changed handler bumps DataLocateVersion, so it is attached only when the
            // grid uses dynamic locating.
            if (gridViewOrderList.EnableDynamicLocate)
            {
                ViewModel.OrderEntityList.ListChanged += OrderEntityList_ListChanged;
            }
        }

        private void LoadLayoutConfig()
        {
            // Reads the layout, applies it to the columns, then lets the subclass show or hide
            // account columns. It runs at start, after a display-type change and after the column
            // editor saves.
            ReadCurrentLayoutConfig();
            gridViewOrderList.AdjustColumn(CurrentLayoutConfig);
            SwitchSingleAccountView();
        }

        private void RestoreDisplayLayout()
        {
            ResetCurrentLayoutConfig();// 重置为默认布局
            gridViewOrderList.AdjustColumn(CurrentLayoutConfig);// 更新表格     
        }

        /// <summary>
        /// 保存当前布局
        /// </summary>
        private void SaveDisplayLayout()
        {
            gridViewOrderList.UpdateColumn(CurrentLayoutConfig);// 从表格先更新
            SaveCurrentLayoutConfig();// 保存界面布局设置
        }

        private void PopColumnEditorDlg()
        {
            // The trade-id column's visibility and position are written into the config before the
            // editor reads it.
            CurrentLayoutConfig.SetColumnVisible(gridColTradeId.FieldName,
               gridColTradeId.Visible, gridColTradeId.VisibleIndex); // 优先级最高，放在第一位

            // The editor is built for the current trade component, region and display type. If the
            // dialog succeeds, the edit is saved and the layout is reloaded; the dialog is
            // disposed either way.
            var ole = new PopColumnEditor(
                ViewModel.TradeCompement, ViewModel.TradeRegion,
                ViewModel.DisplayType, CurrentLayoutConfig);

            ColumnEditorViewModel evm = ole.CreateEditorViewModel();

            using (var dlg = PopColumnEditor.ShowDlg(Form, "委托列表---字段管理器", evm))
            {
                if (evm.Succeed)
                {
                    ole.SaveEditorViewModel(evm);
                    LoadLayoutConfig();
                }
            }
        }

        /// <summary>
        /// Only adds and removes bump DataLocateVersion on the grid; edits, moves and resets leave
        /// it unchanged.
        /// </summary>
        protected void OrderEntityList_ListChanged(object sender, ListChangedEventArgs e)
        {
            //重新定位
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                    gridViewOrderList.DataLocateVersion++;
                    break;
                default:
                    break;
            }
        }

        private string GetLayoutFileName()
        {
            return string.Format("{0}\\{1}_{2}_{3}.xml",
                 SystemConfig.UserLayoutFilePath, GetModuleContentName(), GetBoardString(), ViewModel.DisplayType);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // When SysGlobals reports this control as already loaded, the method returns early, so
            // InitOnLoad and the handler hookups below are not repeated.
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            this.ViewModel.InitOnLoad();

            // 挂载表格事件
            gridViewOrderList.CustomColumnDisplayText += GridViewOrderList_CustomColumnDisplayText;
            gridViewOrderList.CustomDrawCell += gridViewOrderList_CustomDrawCell;
            gridViewOrderList.RowCellStyle += GridViewOrderList_RowCellStyle;
            gridViewOrderList.CustomDrawColumnHeader += GridViewOrderList_CustomDrawColumnHeader;
            gridViewOrderList.RowCellClick += GridViewOrderList_RowCellClick;
            gridViewOrderList.RowClick += GridViewOrderList_RowClick;
            gridViewOrderList.MouseDown += GridViewOrderList_MouseDown;
            // The right-click handler is attached only if m_enableContextMenu is true at load
            // time; changing the flag later has no effect.
            if (m_enableContextMenu)
            {
                gridViewOrderList.MouseUp += GridViewOrderList_MouseUp;
            }
        }

        public void ShowAccIdColumn()
        {
            // Does nothing once the control is disposed or cleaned up. From another thread it
            // posts the switch with BeginInvoke and returns without waiting.
            if (IsDisposed || IsCleared)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    SwitchSingleAccountView();
                }));
            }
            else
            {
                SwitchSingleAccountView();
            }
        }

        public void RefreshUI(int orderCount)
        {
        }

        private void GridViewOrderList_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a single right click opens the menu, and only over a row, an empty row or empty
            // grid space; header clicks are ignored.
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }
            GridHitInfo hitInfo = gridViewOrderList.CalcHitInfo(new Point(e.X, e.Y));
            if (!(hitInfo.InRow || hitInfo.HitTest == GridHitTest.EmptyRow || hitInfo.HitTest == GridHitTest.EmptyGridSpace))
            {
                return;
            }
            Point pt = PointToScreen(e.Location);
            ShowContextMenu(pt);
        }

        private void ShowDataRowCount(int count)
        {
        }

        private void GridViewOrderList_RowClick(object sender, RowClickEventArgs e)
        {
        }

        /// <summary>
        /// 撤单按钮事件
        /// </summary>
        private void GridViewOrderList_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // 若为撤单列， 则进行撤单操作
            if (e.Column == gridColumnCancelOrder && ViewModel != null)
            {
                // RowHandle is a view handle here, so isSourceIndex is false; the entity, which
                // may be null, goes to the cancel command as is.
                OrderEntity entity = GetRowData(e.RowHandle, false);
                ViewModel.CancelOrderCmd.Execute(entity);
            }
        }

        /// <summary>
        /// 一键撤单
        /// </summary>
        private void GridViewOrderList_MouseDown(object sender, MouseEventArgs e)
        {
            // cancelAllRect is filled by the header paint handler; a left press inside it, while the
            // cancel header is still there, asks to cancel all orders.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            GridHitInfo hitInfo = gridViewOrderList.CalcHitInfo(e.Location);
            // cancelAllRect is inset two pixels from the header bounds, so a press on the header's
            // outer edge does not cancel anything.
            if (ViewModel != null && cancelAllRect.Contains(e.Location)
                && hitInfo.InColumn && hitInfo.Column == gridColumnCancelOrder)
            {
                ViewModel.DirectCancelAllOrderCmd.Execute(null);
            }
        }

        /// <summary>
        /// 显示文本
        /// </summary>
        private void GridViewOrderList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Skips null values, values that are not yet loaded and source indices outside the
            // order list, so the casts below see only real values. For example, an index equal to
            // Count returns early.
            if (e.Value == null || ViewModel == null || e.Value is NotLoadedObject || e.ListSourceRowIndex < 0
                || e.ListSourceRowIndex >= ViewModel.OrderEntityList.Count)
            {
                return;
            }

            // The cancel column holds an order status, as CustomDrawCell's cast also assumes, so
            // it gets the status text here; CustomDrawCell later replaces that text with its own
            // label. Each cast below throws if a value is not of the expected enum type.
            if (e.Column == gridColumnStatus || e.Column == gridColumnCancelOrder)
            {
                e.DisplayText = CommonHelper.GetOrderStatusText((torsafen.FutureBiz.OrderStatus)e.Value);
                return;
            }

            if (e.Column == gridColumnDirect)
            {
                e.DisplayText = CommonHelper.GetDirectText((torsafen.FutureBiz.Direct)e.Value);
                return;
            }

            if (e.Column == gridColumnPsType)
            {
                e.DisplayText = CommonHelper.GetPositionTypeText((torsafen.FutureBiz.PositionType)e.Value);
                return;
            }

            if (e.Column == gridColumnAimType)
            {
                e.DisplayText = CommonHelper.GetAimTypeText((torsafen.FutureBiz.AimType)e.Value);
                return;
            }

            // 一定要跟下面判断分开，后面三个if似乎没有顺序
            if (e.Column == gridColumnPrice || e.Column == gridColumnFillPrice || e.Column == gridColumnCompetitorPrice
                || e.Column.FieldName == "TheoryPrice")
            {
                // Prices are formatted per instrument through the row's CodeID, so the entity is
                // fetched by source index; if the subclass returns null, the grid's default text
                // stays.
                OrderEntity entity = GetRowData(e.ListSourceRowIndex, true);
                if (entity != null)
                {
                    e.DisplayText = CommonHelper.FormatNumberString((double)e.Value, entity.CodeID);
                }
            }
            else if (e.Column.FieldName == "CommissionCharge")
            {
                // Commission uses a fixed format that does not depend on the row's instrument.
                e.DisplayText = CommonHelper.FormatNumberString((double)e.Value, false, 2);
            }
            else if (e.Column == gridColumnCancelTime)
            {
                e.DisplayText = NormalCommon.UnixMillTimeToSecFormatString((long)e.Value, true);
            }
        }

        /// <summary>
        /// 为已经色值的单元格赋新值，该事件用于为特定的单元格重新涂色。
        /// </summary>
        private void gridViewOrderList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.CellValue == null)
            {
                return;
            }

            // The cancel cell is filled lighter when CheckOrderIsCanCancel is true for the status
            // and darker otherwise. Handled stays false, so the grid still draws the label over
            // the fill.
            if (e.Column == gridColumnCancelOrder)
            {
                var brush = new SolidBrush(Color.Empty);

                if (CommonHelper.CheckOrderIsCanCancel((torsafen.FutureBiz.OrderStatus)e.CellValue))
                {
                    brush.Color = tintRed;
                }
                else
                {
                    brush.Color = darkRed;
                }
                e.Cache.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();
                e.DisplayText = "撤";
            }
        }

        private void GridViewOrderList_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.CellValue == null || e.CellValue is NotLoadedObject)
            {
                return;
            }

            // Direction and position-type text take their colour from CommonHelper.DataToColor;
            // the direction overload also gets true. Null and unloaded values keep the default
            // colour.
            if (e.Column == gridColumnDirect)
            {
                e.Appearance.ForeColor = CommonHelper.DataToColor((torsafen.FutureBiz.Direct)e.CellValue, true);
            }
            else if (e.Column == gridColumnPsType)
            {
                e.Appearance.ForeColor = CommonHelper.DataToColor((torsafen.FutureBiz.PositionType)e.CellValue);
            }
        }

        /// <summary>
        /// 设置撤销列表头样式
        /// </summary>
        private void GridViewOrderList_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // Draws the cancel header as a filled button and records its rectangle for
            // GridViewOrderList_MouseDown; setting Handled stops the grid's own header drawing.
            if (e.Column == gridColumnCancelOrder && e.Info != null)
            {
                var font = new Font(gridViewOrderList.Appearance.Row.Font, FontStyle.Regular);
                var brush = new SolidBrush(Color.Empty);
                cancelAllRect = e.Bounds;
                // Shrinks the rectangle by two pixels per side; for example, bounds of 25 by 20 at
                // (100, 0) become 21 by 16 at (102, 2).
                cancelAllRect.Inflate(-2, -2);
                // The fill is hotColor while the header is hovered and darkRed otherwise; the
                // caption is then drawn in white, three pixels below its rectangle's top.
                brush.Color = e.Info.State == ObjectState.Hot ? hotColor : darkRed;
                e.Graphics.FillRectangle(brush, cancelAllRect);
                brush.Color = Color.White;
                e.Graphics.DrawString(e.Info.Caption, font, brush, e.Info.CaptionRect.X, e.Info.CaptionRect.Y + 3);
                ControlPaint.DrawBorder(e.Graphics, e.Bounds, borderColor, ButtonBorderStyle.Solid);
                brush.Dispose();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Subclass hook for items at the top of the context menu; it runs right after the menu is
        /// cleared.
        /// </summary>
        protected virtual void InsertRealContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// 由子类覆盖
        /// </summary>
        protected virtual void SwitchSingleAccountView()
        {
        }

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        /// <param name="pt"></param>
        private void ShowContextMenu(Point pt)
        {
            // 此时右键菜单不可用
            if (ViewModel == null)
            {
                return;
            }

            // The menu is rebuilt on every right click. Order: subclass items, display style,
            // status filter, cell filter, ganged group, export, then the window commands.
            popupMenu.ItemLinks.Clear();//清掉后，便不会重复了
            InsertRealContextMenus(popupMenu);
            #region 排序类型菜单
            var bsiDisplayType = new BarSubItem
            {
                Name = "bsiDisplayType",
                Caption = "显示风格",
            };
            popupMenu.ItemLinks.Add(bsiDisplayType);
            CreateDisplayStyleMenu(bsiDisplayType);
            #endregion 排序类型菜单

            #region 过滤类型菜单
            var bsiFilterType = new BarSubItem
            {
                Name = "bsiFilterType",
                Caption = "状态过滤",
            };
            popupMenu.ItemLinks.Add(bsiFilterType);
            CreateOrderFilterMenu(bsiFilterType);
            #endregion 过滤类型菜单

            // 过滤cell类型菜单，此方法中会自动继续ClearCellFilter和SetCustomFilter菜单
            gridViewOrderList.LoadFilterFocusedCellContextMenu(popupMenu, ViewModel.IsHistory);

            // Passing true as the second argument starts a new group, which draws a separator
            // above the item.
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);

            // Export is offered only for the live list, not for the history list.
            if (!ViewModel.IsHistory)
            {
                var bbiExportCSVFile = new BarButtonItem
                {
                    Name = "bbiExportCSVFile",
                    Caption = "导出",
                    ImageIndex = 3,
                };
                bbiExportCSVFile.ItemClick += (o, e) =>
                {
                    ExportToCsvFile();
                };
                popupMenu.ItemLinks.Add(bbiExportCSVFile);
            }

            // 弹出窗口
            var bbiZoomWindow = new BarButtonItem
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F3",
            };
            bbiZoomWindow.ItemClick += (o, e) =>
            {
                ViewModel.ZoomWindowCmd.Execute(null);
                // The popup is hidden after the zoom command runs.
                popupMenu.HidePopup();
            };
            popupMenu.ItemLinks.Add(bbiZoomWindow, true);

            // 最大化
            var bbiMax = new BarButtonItem
            {
                Name = "bbiMax",
                Caption = IsMaximize || OutermostBaseUC.IsMaximize ? "还原" : "最大化",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2",
            };
            bbiMax.ItemClick += (o, e) =>
            {
                MaximizeOrRestore(OutermostBaseUC);
            };
            popupMenu.ItemLinks.Add(bbiMax);

            popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// 生成过滤菜单
        /// </summary>
        /// <param name="bsiDisplayType"></param>
        /// <returns></returns>
        protected BarSubItem CreateOrderFilterMenu(BarSubItem bsiDisplayType)
        {
            // Reuses the cached item for the type, or creates one with its click handler. It then
            // links the item into the submenu and sets its check state from the view model.
            void AddHeaderItem(EOrderFilterType type)
            {
                BarCheckItem headerItem = null;
                if (htFilterItem.ContainsKey(type))
                {
                    headerItem = htFilterItem[type];
                }
                else
                {
                    headerItem = new BarCheckItem
                    {
                        Name = string.Format("barCheckItemType{0}", type),
                        Caption = type.GetDesciption(),
                    };
                    headerItem.ItemClick += (o, e) =>
                    {
                        // All checks every box through btnFilterAll_Click. The other types tick
                        // only their own box and leave the rest as they are; HandleFilterOther
                        // then rebuilds the flags from the boxes.
                        switch (type)
                        {
                            case EOrderFilterType.All:
                                btnFilterAll_Click(this, EventArgs.Empty);
                                break;
                            case EOrderFilterType.Ordered:
                                chkFilterOrdered.Checked = true;
                                HandleFilterOther();
                                break;
                            case EOrderFilterType.Traded:
                                chkFilterTraded.Checked = true;
                                HandleFilterOther();
                                break;
                            case EOrderFilterType.Canceled:
                                chkFilterCancelled.Checked = true;
                                HandleFilterOther();
                                break;
                            case EOrderFilterType.Error:
                                chkFilterError.Checked = true;
                                HandleFilterOther();
                                break;
                        }
                    };
                    htFilterItem.Add(type, headerItem);
                }

                bsiDisplayType.ItemLinks.Add(headerItem);
                // Checked only when FilterType holds every bit of type. For example, FilterType
                // Ordered|Traded checks Ordered and Traded but not Canceled. With no view model
                // the comparison is false.
                headerItem.Checked = (ViewModel?.FilterType & type) == type;
            }

            AddHeaderItem(EOrderFilterType.All);
            AddHeaderItem(EOrderFilterType.Ordered);
            AddHeaderItem(EOrderFilterType.Traded);
            AddHeaderItem(EOrderFilterType.Canceled);
            AddHeaderItem(EOrderFilterType.Error);
            return bsiDisplayType;
        }

        /// <summary>
        /// 生成表格状态菜单
        /// </summary>
        /// <param name="bsiDisplayType"></param>
        /// <returns></returns>
        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            // Reuses the cached item for the type, or creates one whose click calls
            // SelectDisplayType.
            void AddHeaderItem(EDisplayType type)
            {
                BarCheckItem headerItem = null;
                if (htDisplayItem.ContainsKey(type))
                {
                    headerItem = htDisplayItem[type];
                }
                else
                {
                    headerItem = new BarCheckItem
                    {
                        Name = string.Format("barCheckItemType{0}", type),
                        Caption = type.GetDesciption(),
                    };
                    headerItem.ItemClick += (o, e) =>
                    {
                        SelectDisplayType(type);
                    };
                    htDisplayItem.Add(type, headerItem);
                }

                // Common starts a new group, so a separator sits above it.
                if (type == EDisplayType.Common)
                {
                    bsiDisplayType.ItemLinks.Add(headerItem, true);
                }
                else
                {
                    bsiDisplayType.ItemLinks.Add(headerItem);
                }
                // Checked only when the type equals the view model's current DisplayType; with no
                // view model nothing is checked.
                headerItem.Checked = ViewModel?.DisplayType == type;
            }

            // The restore item is created anew each time the menu opens and always sits first in
            // the submenu.
            var bbiRestoreCurStyleLayout = new BarButtonItem
            {
                Caption = "恢复当前风格字段默认布局",
            };
            bbiRestoreCurStyleLayout.ItemClick += (o, eventArgs) => RestoreDisplayLayout();
            bsiDisplayType.ItemLinks.Add(bbiRestoreCurStyleLayout);

            AddHeaderItem(EDisplayType.Common);
            // The Futures and Stocks styles are offered only when the broker's common functions
            // are not disabled.
            bool brokerCommFuncEnabled = !BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo);
            if (brokerCommFuncEnabled)
            {
                AddHeaderItem(EDisplayType.Futures);
                AddHeaderItem(EDisplayType.Stocks);
            }
            AddHeaderItem(EDisplayType.Normal);
            if (brokerCommFuncEnabled)
            {
                AddHeaderItem(EDisplayType.Common);
            }
            return bsiDisplayType;
        }

        /// <summary>
        /// 消息通知切换DisplayType
        /// </summary>
        /// <param name="displayType"></param>
        public void SetDisplayType(EDisplayType displayType)
        {
            // Stores the type and reloads its layout. Unlike SelectDisplayType it sends no
            // message, so handling a message does not send another one.
            ViewModel.DisplayType = displayType;
            LoadLayoutConfig();
        }

        private void SelectDisplayType(EDisplayType displayType)
        {
            // Path for a user's choice: apply the type, tell other lists through the messenger,
            // then save the trade settings and the grid layout.
            SetDisplayType(displayType);

            Messenger.Default.Send(displayType, MessageIDs.RefreshDataListDisplayType);

            SysGlobals.SaveSysTradeSettings();
            DevWfHelper.SaveGridControlLayout(gridControlOrderList);
        }

        /// <summary>
        /// 显示模式　平常
        /// </summary>
        private void SetNormalDisplayType()
        {
            SetFuturesDisplayType();
        }

        /// <summary>
        /// 显示模式　证券
        /// </summary>
        private void SetStockDisplayType()
        {
            int disVisionIndex = gridColTradeId.VisibleIndex + 1;
            if (disVisionIndex == 0)
            {
                disVisionIndex = 1;
            }
            gridColTradeInvestor.VisibleIndex = disVisionIndex++;
            gridColumnOrderNo.VisibleIndex = disVisionIndex++;
            gridColumnCode.Caption = "证券代码";
            gridColumnCode.VisibleIndex = disVisionIndex++;
            gridColumnCodeSymbolName.Caption = "证券名称";
            gridColumnCodeSymbolName.VisibleIndex = disVisionIndex++;
            gridColumnDirect.Caption = "方向";
            gridColumnDirect.VisibleIndex = disVisionIndex++;
            gridColumnPsType.Visible = false;
            gridColumnPrice.VisibleIndex = disVisionIndex++;
            gridColumnOrderVolume.VisibleIndex = disVisionIndex++;
            gridColumnInsertTime.Caption = "委托时间";
            gridColumnInsertTime.VisibleIndex = disVisionIndex++;
            gridColumnFillPrice.VisibleIndex = disVisionIndex++;
            gridColumnFilledVolume.VisibleIndex = disVisionIndex++;
            gridColumnFillAmount.VisibleIndex = disVisionIndex++;
            gridColumnSurplusVolume.Visible = false;
            gridColumnCompetitorPrice.VisibleIndex = disVisionIndex++;
            gridColumnTheoryPrice.VisibleIndex = disVisionIndex++;
            gridColumnInstructionTypeDesc.VisibleIndex = disVisionIndex++;
            gridColumnAimType.Visible = false;
            gridColumnOrderSource.VisibleIndex = disVisionIndex++;
            gridColumnFailReason.VisibleIndex = disVisionIndex++;
            gridColumn22.VisibleIndex = disVisionIndex++; // 量
            gridColumnIndex.VisibleIndex = -1;
            gridColumnCommissionCharge.VisibleIndex = -1;
        }

        /// <summary>
        /// 显示模式　期货
        /// </summary>
        private void SetFuturesDisplayType()
        {
            int disVisionIndex = gridColTradeId.VisibleIndex + 1;
            if (disVisionIndex == 0)
            {
                disVisionIndex = 1;
            }
            gridColTradeInvestor.VisibleIndex = disVisionIndex++;
            gridColumnCode.Caption = "商品代码";
            gridColumnCode.VisibleIndex = -1;
            gridColumnCodeSymbolName.Caption = "商品名称";
            gridColumnCodeSymbolName.VisibleIndex = disVisionIndex++;
            gridColumnInsertTime.Caption = "委托时间";
            gridColumnInsertTime.VisibleIndex = disVisionIndex++;
            gridColumnPrice.VisibleIndex = disVisionIndex++;
            gridColumnStatus.VisibleIndex = disVisionIndex++;
            gridColumnDirect.Caption = "买卖";
            gridColumnDirect.VisibleIndex = disVisionIndex++;
            gridColumnPsType.VisibleIndex = disVisionIndex++;
            gridColumnOrderVolume.VisibleIndex = disVisionIndex++;
            gridColumnFilledVolume.VisibleIndex = disVisionIndex++;
            gridColumnFillPrice.VisibleIndex = disVisionIndex++;
            gridColumnFillAmount.VisibleIndex = disVisionIndex++;
            gridColumnSurplusVolume.VisibleIndex = disVisionIndex++;
            gridColumnCompetitorPrice.VisibleIndex = disVisionIndex++;
            gridColumnTheoryPrice.VisibleIndex = disVisionIndex++;
            gridColumnInstructionTypeDesc.VisibleIndex = disVisionIndex++;
            gridColumnAimType.VisibleIndex = -1;
            gridColumnOrderNo.VisibleIndex = disVisionIndex++;
            gridColumnOrderSource.VisibleIndex = disVisionIndex++;
            gridColumnFailReason.VisibleIndex = disVisionIndex++;
            gridColumn22.VisibleIndex = -1;

            gridColumnIndex.VisibleIndex = -1; 
            gridColumnCommissionCharge.VisibleIndex = -1;
        }

        /// <summary>
        /// 显示模式　通用
        /// </summary>
        private void SetCommonDisplayType()
        {
            int disVisionIndex = gridColTradeId.VisibleIndex + 1;
            if (disVisionIndex == 0)
            {
                disVisionIndex = 1;
            }
            gridColTradeInvestor.VisibleIndex = disVisionIndex++;
            gridColumnCode.Caption = "商品代码";
            gridColumnCode.VisibleIndex = disVisionIndex++;
            gridColumnCodeSymbolName.Caption = "商品名称";
            gridColumnCodeSymbolName.VisibleIndex = disVisionIndex++;
            gridColumnInsertTime.Caption = "委托时间";
            gridColumnInsertTime.VisibleIndex = disVisionIndex++;
            gridColumnPrice.VisibleIndex = disVisionIndex++;
            gridColumnStatus.VisibleIndex = disVisionIndex++;
            gridColumnDirect.Caption = "买卖";
            gridColumnDirect.VisibleIndex = disVisionIndex++;
            gridColumnPsType.VisibleIndex = disVisionIndex++;
            gridColumnOrderVolume.VisibleIndex = disVisionIndex++;
            gridColumnFilledVolume.VisibleIndex = disVisionIndex++;
            gridColumnFillPrice.VisibleIndex = disVisionIndex++;
            gridColumnFillAmount.VisibleIndex = disVisionIndex++;
            gridColumnSurplusVolume.VisibleIndex = disVisionIndex++;
            gridColumnCompetitorPrice.VisibleIndex = disVisionIndex++;
            gridColumnTheoryPrice.VisibleIndex = disVisionIndex++;
            gridColumnInstructionTypeDesc.VisibleIndex = disVisionIndex++;
            gridColumnAimType.VisibleIndex = disVisionIndex++;
            gridColumnOrderNo.VisibleIndex = disVisionIndex++;
            gridColumnOrderSource.VisibleIndex = disVisionIndex++;
            gridColumnFailReason.VisibleIndex = disVisionIndex++;
            gridColumn22.VisibleIndex = disVisionIndex++;
            gridColumnIndex.VisibleIndex = -1;
            gridColumnCommissionCharge.VisibleIndex = -1;
        }

        public void ExportToCsvFile()
        {
            // The per-cell hook blanks the cancel column and turns raw code IDs into symbol names
            // before the file is written.
            CsvExportOptionsEx ex = new CsvExportOptionsEx();
            ex.CustomizeCell += ExportOptions_CustomizeCell;
            DevWfHelper.ExportCSVFile(gridControlOrderList, ex, Title);
        }

        private void ExportOptions_CustomizeCell(CustomizeCellEventArgs e)
        {
            if (e.AreaType != SheetAreaType.DataArea)
            {
                // 表头和合计行都不包括在Value内
                return;
            }
            // The cancel column is matched by header caption because its cells hold status values;
            // its value is cleared and marked handled.
            if (e is CustomizeCellEventArgsExtended args && args.Column.Header == gridColumnCancelOrder.Caption)
            {
                e.Value = null;
                e.Handled = true;
                return;
            }
            if (e.ColumnFieldName == "NativeCodeID")
            {
                // NativeCodeID cells are written as symbol names instead of raw IDs.
                var nativeCodeID = (torsafen.NativeCodeID)e.Value;
                e.Value = CommonHelper.GetCodeIDSymbolName(nativeCodeID);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 根据列名切换列的显示和隐藏，用于右键菜单和选择对话框
        /// </summary>
        /// <param name="columnName"></param>
        public void SwitchColumnVisible(string columnName)
        {
        }

        /// <summary>
        /// 恢复默认布局
        /// </summary>
        public void RestoreDefaultLayout()
        {
        }

        /// <summary>
        /// (OutSide API)根据数据定位某一行
        /// </summary>
        /// <param name="data">位置之后的数据</param>
        public void ScrollGridToDataRow(object data)
        {
        }

        public override bool? ShowConfirmDialog(string confirmMsg)
        {
            // Returns true for OK and false for Cancel or closing the box; the result is never
            // null.
            return MessageBox.Show(confirmMsg, Resources.Confirm,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.OK;
        }

        /// <summary>
        /// 一键全撤
        /// </summary>
        public void ShowCancelAllOrder()
        {
            // Shows the cancel-all control as a centred modal dialog sized to the control, through
            // the module service from the service locator.
            var cancel = new CancelAllOrder();
            var formOptions = new FormOptions("一键全撤")
            {
                ShowDialog = true,
                ShowMaximizeBox = true,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = cancel.Size,
            };
            ServiceLocator.Current.GetInstance<IModuleService>()
                .DialogUserControl(cancel, formOptions);
        }

        public void SetData(List<torsafen.FutureBiz.Order> listOrder)
        {
            // The view model takes the orders first, so the subclass rebinds to the updated list.
            ViewModel.SetData(listOrder);
            RefreshUIDataSource();
        }

        public void SetChoseTradeAccount(torsafen.NativeTradeAccountID choseTradeAcc)
        {
            ViewModel.ChoseTradeAccount = choseTradeAcc;
        }

        #region cancelAll
        #region IOrderList 成员

        public void CancelAllGroup()
        {
            // These IOrderList members forward to view model commands without a null check, so
            // ViewModel must still be set when they are called.
            ViewModel.CancelAllGroupCmd.Execute(null);
        }

        public void SelectGroup(GroupID groupID)
        {
            ViewModel.SelectGroupCmd.Execute(groupID);
        }

        #endregion IOrderList 成员
        #endregion

        #region 过滤器 按钮
        private void btnFilterAll_Click(object sender, EventArgs e)
        {
            // Ticks all four boxes and sets the combined flags directly. This equals what
            // HandleFilterOther would build with every box checked.
            chkFilterOrdered.Checked = true;
            chkFilterTraded.Checked = true;
            chkFilterCancelled.Checked = true;
            chkFilterError.Checked = true;
            var type = EOrderFilterType.Ordered | EOrderFilterType.Traded
                | EOrderFilterType.Canceled | EOrderFilterType.Error;
            ViewModel?.SetOrderFilterType(type);
            RefreshUIDataSource();
        }

        private void chkFilterOrdered_MockDoubleClick(object sender, CancelEventArgs e)
        {
            // A simulated double click makes its box the only checked one unless the event was
            // cancelled; in either case the flags are rebuilt from the boxes.
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = true;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = false;
            }
            HandleFilterOther();
        }

        private void chkFilterTraded_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = true;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = false;
            }
            HandleFilterOther();
        }

        private void chkFilterCancelled_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = true;
                chkFilterError.Checked = false;
            }
            HandleFilterOther();
        }

        private void chkFilterError_MockDoubleClick(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                chkFilterOrdered.Checked = false;
                chkFilterTraded.Checked = false;
                chkFilterCancelled.Checked = false;
                chkFilterError.Checked = true;
            }

            HandleFilterOther();
        }

        private void HandleFilterOther()
        {
            // Builds the flags from the four boxes; for example, Ordered and Error checked gives
            // Ordered|Error, and no box checked gives None. The result is set on the view model
            // when one exists, and the subclass then rebinds.
            var type = EOrderFilterType.None;
            if (chkFilterOrdered.Checked)
            {
                type |= EOrderFilterType.Ordered;
            }
            if (chkFilterTraded.Checked)
            {
                type |= EOrderFilterType.Traded;
            }
            if (chkFilterCancelled.Checked)
            {
                type |= EOrderFilterType.Canceled;
            }
            if (chkFilterError.Checked)
            {
                type |= EOrderFilterType.Error;
            }
            ViewModel?.SetOrderFilterType(type);
            RefreshUIDataSource();
        }
        #endregion

        #region  界面设置

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only when disposing is true, that is from Dispose and not from a
            // finalizer.
            if (disposing)
            {
                Cleanup();
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout setup: the grid fills the control, and the All button and four status checkboxes
        /// sit in a 30-pixel panel docked at the bottom. The bar manager's dock controls have zero
        /// size, and every checkbox starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlOrderList = new DevExpress.XtraGrid.GridControl();
            this.gridViewOrderList = new BriviVik.Modules.Common.DevExpressEx.GridViewTopIndex();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.flpToolBar = new System.Windows.Forms.FlowLayoutPanel();
            this.btnFilterAll = new System.Windows.Forms.Button();
            this.chkFilterOrdered = new LanroVik.DoubleCheckBox();
            this.chkFilterTraded = new LanroVik.DoubleCheckBox();
            this.chkFilterCancelled = new LanroVik.DoubleCheckBox();
            this.chkFilterError = new LanroVik.DoubleCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOrderList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrderList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.flpToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControlOrderList
            // 
            this.gridControlOrderList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlOrderList.Location = new System.Drawing.Point(0, 0);
            this.gridControlOrderList.MainView = this.gridViewOrderList;
            this.gridControlOrderList.Name = "gridControlOrderList";
            this.gridControlOrderList.Size = new System.Drawing.Size(1500, 275);
            this.gridControlOrderList.TabIndex = 0;
            this.gridControlOrderList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOrderList});
            // 
            // gridViewOrderList
            // 
            this.gridViewOrderList.GridControl = this.gridControlOrderList;
            this.gridViewOrderList.Name = "gridViewOrderList";
            // 
            // popupMenu
            // 
            this.popupMenu.Manager = this.barManager1;
            this.popupMenu.Name = "popupMenu";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1500, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 300);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1500, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 300);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1500, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 300);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.flpToolBar);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 270);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1500, 30);
            this.panelBottom.TabIndex = 6;
            // 
            // flpToolBar
            // 
            this.flpToolBar.AutoSize = true;
            this.flpToolBar.Controls.Add(this.btnFilterAll);
            this.flpToolBar.Controls.Add(this.chkFilterOrdered);
            this.flpToolBar.Controls.Add(this.chkFilterTraded);
            this.flpToolBar.Controls.Add(this.chkFilterCancelled);
            this.flpToolBar.Controls.Add(this.chkFilterError);
            this.flpToolBar.Location = new System.Drawing.Point(5, 0);
            this.flpToolBar.Margin = new System.Windows.Forms.Padding(0);
            this.flpToolBar.Name = "flpToolBar";
            this.flpToolBar.Size = new System.Drawing.Size(1500, 25);
            this.flpToolBar.TabIndex = 0;
            // 
            // btnFilterAll
            // 
            this.btnFilterAll.Location = new System.Drawing.Point(0, 3);
            this.btnFilterAll.Name = "rdbFilterAll";
            this.btnFilterAll.Size = new System.Drawing.Size(60, 25);
            this.btnFilterAll.TabIndex = 1;
            this.btnFilterAll.Text = "全部";
            this.btnFilterAll.UseVisualStyleBackColor = true;
            this.btnFilterAll.Click += new System.EventHandler(this.btnFilterAll_Click);
            // 
            // chkFilterOrdered
            // 
            this.chkFilterOrdered.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.chkFilterOrdered.AutoSize = true;
            this.chkFilterOrdered.Checked = true;
            this.chkFilterOrdered.Location = new System.Drawing.Point(75, 3);
            this.chkFilterOrdered.Name = "chkFilterOrdered";
            this.chkFilterOrdered.Size = new System.Drawing.Size(75, 30);
            this.chkFilterOrdered.TabIndex = 2;
            this.chkFilterOrdered.Text = "挂单";
            this.chkFilterOrdered.UseVisualStyleBackColor = true;
            this.chkFilterOrdered.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterOrdered_MockDoubleClick);
            // 
            // chkFilterTraded
            // 
            this.chkFilterTraded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.chkFilterTraded.AutoSize = true;
            this.chkFilterTraded.Checked = true;
            this.chkFilterTraded.Location = new System.Drawing.Point(150, 3);
            this.chkFilterTraded.Name = "chkFilterTraded";
            this.chkFilterTraded.Size = new System.Drawing.Size(75, 30);
            this.chkFilterTraded.TabIndex = 3;
            this.chkFilterTraded.Text = "已成";
            this.chkFilterTraded.UseVisualStyleBackColor = true;
            this.chkFilterTraded.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterTraded_MockDoubleClick);
            // 
            // chkFilterCancelled
            // 
            this.chkFilterCancelled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.chkFilterCancelled.AutoSize = true;
            this.chkFilterCancelled.Checked = true;
            this.chkFilterCancelled.Location = new System.Drawing.Point(225, 3);
            this.chkFilterCancelled.Name = "chkFilterCancelled";
            this.chkFilterCancelled.Size = new System.Drawing.Size(75, 30);
            this.chkFilterCancelled.TabIndex = 4;
            this.chkFilterCancelled.TabStop = true;
            this.chkFilterCancelled.Text = "已撤";
            this.chkFilterCancelled.UseVisualStyleBackColor = true;
            this.chkFilterCancelled.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterCancelled_MockDoubleClick);
            // 
            // chkFilterError
            // 
            this.chkFilterError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.chkFilterError.AutoSize = true;
            this.chkFilterError.Checked = true;
            this.chkFilterError.Location = new System.Drawing.Point(300, 3);
            this.chkFilterError.Name = "chkFilterError";
            this.chkFilterError.Size = new System.Drawing.Size(75, 30);
            this.chkFilterError.TabIndex = 4;
            this.chkFilterError.TabStop = true;
            this.chkFilterError.Text = "错单";
            this.chkFilterError.UseVisualStyleBackColor = true;
            this.chkFilterError.MockDoubleClick += new System.ComponentModel.CancelEventHandler(this.chkFilterError_MockDoubleClick);
            // 
            // OrderList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridControlOrderList);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OrderList";
            this.Size = new System.Drawing.Size(1500, 300);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOrderList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrderList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion Methods

        #region Parts
        /// <summary>
        /// Columns are assigned in CreateGridColumn; they are protected so subclasses and the
        /// layout code can reference them.
        /// </summary>
        protected GridColumn gridColumnCancelOrder;
        protected DevExpress.XtraGrid.GridControl gridControlOrderList;
        /// <summary>
        /// Its EnableDynamicLocate flag decides whether row adds and removals bump
        /// DataLocateVersion.
        /// </summary>
        protected BriviVik.Modules.Common.DevExpressEx.GridViewTopIndex gridViewOrderList;
        protected GridColumn gridColumnCode;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColTradeId;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColTradeInvestor;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCodeSymbolName;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnPrice;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnStatus;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnDirect;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnPsType;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnOrderVolume;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnFilledVolume;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnFillPrice;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnFillAmount;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnSurplusVolume;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnInsertTime;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnAimType;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnOrderNo;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnOrderSource;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnFailReason;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnInstructionTypeDesc;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnIndex;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCommissionCharge;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnTheoryPrice;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCompetitorPrice;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCancelTime;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCancelSource;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        protected Panel panelBottom;
        protected FlowLayoutPanel flpToolBar;
        private Button btnFilterAll;
        /// <summary>
        /// The Checked states of these four boxes are the only input to HandleFilterOther.
        /// </summary>
        private DoubleCheckBox chkFilterOrdered;
        private DoubleCheckBox chkFilterTraded;
        private DoubleCheckBox chkFilterCancelled;
        private DoubleCheckBox chkFilterError;
        #endregion
    }
}
