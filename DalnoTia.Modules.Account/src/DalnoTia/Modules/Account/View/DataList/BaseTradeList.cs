/*
 * Shows trades in a DevExpress grid bound to a TradeListViewModel, and adds column layouts per
 * display type, message-driven filters and a right-click menu. The constructor builds the designer
 * controls. Outside design mode it then creates the toolbar and column references, creates the
 * view model in Init and finishes wiring in InternalInit, where message subscriptions and the
 * first layout load happen. OnLoad runs a one-time setup guarded by a global loaded flag: it adds
 * the extra columns and grid event handlers, then replays any cell filters that arrived before
 * loading. Cleanup undoes the subscriptions and releases the view model, and Dispose calls it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Views.Grid;
using torsafen;
using torsafen.FutureBiz;

using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.DevExpressEx;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;

using DalnoTia.Modules.Entities.Account;
using DalnoTia.Modules.Account.Properties;
using Resource = DalnoTia.Modules.Account.Properties.Resource;
using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.DataList;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using System;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Interfaces;
using DevExpress.Export;
using DevExpress.XtraPrinting;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// The protected virtual hooks (toolbar, layout read/reset/save, row lookup, data source
    /// refresh, single-account view) do nothing or return null in this class. The layout, click and
    /// display-text paths below call them at fixed points.
    /// </summary>
    public class BaseTradeList : BaseUserControl
        , ITradeList
    {
        /// <summary>
        /// Created on the first GetGroupIDMenuItem call and reused after that, because the popup
        /// container keeps it as its only child. Cleanup releases it only if it was ever created.
        /// </summary>
        private UCGangedGroup ucGangedGroup;

        /// <summary>
        /// The setter also pushes the value to base.ViewModel, so the base control and this typed
        /// accessor hold the same instance. Setting null in Cleanup clears both.
        /// </summary>
        public TradeListViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                base.ViewModel = (BriviVik.Modules.Common.ViewModels.ViewModelCore)value;
            }
        }
        /// <summary>
        /// Backing field read directly by the two message handlers, so they do not go through the
        /// property.
        /// </summary>
        private TradeListViewModel viewModel;

        #region DataMembers
        /// <summary>
        /// Filled by CreateGridColumn. The display-text, cell-style and ordering code compares grid
        /// columns against these by reference, so they stay null in design mode, where
        /// CreateGridColumn is skipped.
        /// </summary>
        protected GridColumn gridColTradeId;
        protected GridColumn gridColTradeInvestor;
        protected GridColumn gridColumnCodeSymbolName;
        protected GridColumn gridColumnDirect;
        protected GridColumn gridColumnPsType;
        protected GridColumn gridColumnTradeVolume;
        protected GridColumn gridColumnTradePrice;
        protected GridColumn gridColumnTradeTime;
        protected GridColumn gridColumnAimType;
        protected GridColumn gridColumnTradeNo;
        protected GridColumn gridColumnOrderSysID;
        protected GridColumn gridColumnOrderSource;
        protected GridColumn gridColumnFillAmount;
        #endregion


        #region Setting
        /// <summary>
        /// Passed to AdjustColumn, UpdateColumn, SetColumnVisible and the column editor; this class
        /// only reads it.
        /// </summary>
        public TBLayoutConfig CurrentLayoutConfig { get; set; }
        #endregion

        #region Init
        /// <summary>
        /// Takes every column from one TradeListColumnDeclare instance, so the fields belong to one
        /// consistent set. Because it is virtual and called from the base constructor, an override
        /// runs before any derived constructor body.
        /// </summary>
        protected virtual void CreateGridColumn()
        {
            var gridColumn = new GridColumnDeclare.TradeListColumnDeclare();
            this.gridColTradeId = gridColumn.ColumnTradeId;
            this.gridColTradeInvestor = gridColumn.ColumnTradeInvestor;
            this.gridColumnCodeSymbolName = gridColumn.ColumnCodeSymbolName;
            this.gridColumnDirect = gridColumn.ColumnDirect;
            this.gridColumnPsType = gridColumn.ColumnPsType;
            this.gridColumnTradeVolume = gridColumn.ColumnTradeVolume;
            this.gridColumnTradePrice = gridColumn.ColumnTradePrice;
            this.gridColumnTradeTime = gridColumn.ColumnTradeTime;
            this.gridColumnAimType = gridColumn.ColumnAimType;
            this.gridColumnTradeNo = gridColumn.ColumnTradeNo;
            this.gridColumnOrderSysID = gridColumn.ColumnOrderSysID;
            this.gridColumnOrderSource = gridColumn.ColumnOrderSource;
            this.gridColumnFillAmount = gridColumn.ColumnFillAmount;
        }

        protected virtual void CreateToolBar(BarManager barManager)
        {

        }
        /// <summary>
        /// Must run before InternalInit, which subscribes to ViewModel.TradeEntityList and needs
        /// the view model to exist.
        /// </summary>
        protected virtual void Init()
        {
            ViewModel = new TradeListViewModel(this, false);
        }
        /// <summary>
        /// LoadLayoutConfig calls this and then applies CurrentLayoutConfig.
        /// </summary>
        protected virtual TBLayoutConfig ReadCurrentLayoutConfig()
        {
            return null;
        }
        protected virtual void ResetCurrentLayoutConfig()
        {

        }

        protected virtual void SaveCurrentLayoutConfig()
        {

        }
        /// <summary>
        /// isSourceIndex picks how rowHandle is read. RowClick passes a grid row handle with false;
        /// the display-text handler passes a list source index with true. Callers must accept null,
        /// which is what this base version returns.
        /// </summary>
        protected virtual TradeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            return null;
        }
        protected virtual void RefreshUIDataSource()
        {

        }
        protected virtual void SwitchSingleAccountView()
        {

        }

        /// <summary>
        /// Order matters. Message handlers are removed first, then the ListChanged handler, then
        /// the view model is cleaned and nulled, so later RowClick, display-text and menu calls hit
        /// their ViewModel null checks. A second call skips the view model block because ViewModel
        /// is already null.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            StopListenCodeFilter();

            if (ViewModel != null)
            {
                // Guarded by the same flag as the subscription in InternalInit, so the handler is
                // removed only where it was added.
                if (gridViewTradeList.EnableDynamicLocate)
                {
                    ViewModel.TradeEntityList.ListChanged -= TradeEntityList_ListChanged;
                }
                ViewModel.Cleanup();
                ViewModel = null;
            }

            if (ucGangedGroup != null)
            {
                ucGangedGroup.Cleanup();
            }

            Messenger.Default.Unregister<EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
        }

        #endregion

        /// <summary>
        /// Hosts at most one UCGangedGroup, added on the first menu build and reused as the
        /// drop-down of each new group button.
        /// </summary>
        private PopupControlContainer pccGangedGroup = new PopupControlContainer()
        {
            AutoSize = true
        };

        /// <summary>
        /// Keeps one BarCheckItem per display type, so menu rebuilds reuse the item and its single
        /// click handler instead of attaching another handler each time.
        /// </summary>
        protected Dictionary<EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();

        #region Init
        /// <summary>
        /// Init and InternalInit run even in design mode; only the toolbar and column creation are
        /// skipped there.
        /// </summary>
        public BaseTradeList()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                CreateToolBar(barManager1);
                CreateGridColumn();
            }
            Init();
            InternalInit();
        }

        /// <summary>
        /// The layout is loaded before the display-type message is registered, so the first layout
        /// comes from the view model's initial DisplayType.
        /// </summary>
        private void InternalInit()
        {
            ControlAppearance.ControlAutoSize(this, false);

            ListenCodeFilter();
            LoadLayoutConfig();

            // Uses a clone of the shared constant rather than the constant itself.
            ModuleItemInfo = ModuleItemConstant.TradeList.Clone() as ModuleItem;

            // SelectDisplayType broadcasts on this token. Every list registered here, the sender
            // included, then applies the type through SetDisplayType, which does not save.
            Messenger.Default.Register<EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType, SetDisplayType);

            // Gives the grid's layout-change handling this control's bar manager and its restore,
            // save and column-editor callbacks.
            GridControlTag controlTag = new GridControlTag()
            {
                Tag = barManager1,
                RestoreDisplayLayoutAction = RestoreDisplayLayout,
                SaveDisplayLayoutAction = SaveDisplayLayout,
                PopColumnEditorAction = PopColumnEditorDlg
            };
            gridControlTradeList.AttachLayoutChangedEvent(true, controlTag);

            // DataLocateVersion is only tracked for views with dynamic locate enabled.
            if (gridViewTradeList.EnableDynamicLocate)
            {
                ViewModel.TradeEntityList.ListChanged += TradeEntityList_ListChanged;
            }
        }

        /// <summary>
        /// Applies the layout first, then SwitchSingleAccountView, so the single-account adjustment
        /// is made against the freshly applied columns. Runs at construction, after a successful
        /// column edit and on every SetDisplayType.
        /// </summary>
        private void LoadLayoutConfig()
        {
            this.ReadCurrentLayoutConfig();
            this.gridViewTradeList.AdjustColumn(CurrentLayoutConfig);
            SwitchSingleAccountView();
        }
        /// <summary>
        /// The config is reset before it is applied; reversing the order would re-apply the old
        /// layout.
        /// </summary>
        private void RestoreDisplayLayout()
        {
            ResetCurrentLayoutConfig();
            this.gridViewTradeList.AdjustColumn(CurrentLayoutConfig);
        }

        /// <summary>
        /// The inverse of restore: the grid's current column state is copied into the config first,
        /// then persisted. Saving first would store the stale config.
        /// </summary>
        private void SaveDisplayLayout()
        {
            this.gridViewTradeList.UpdateColumn(CurrentLayoutConfig);
            SaveCurrentLayoutConfig();
        }
        /// <summary>
        /// Writes the trade-id column's current visibility and position into the config before the
        /// editor reads it. Only a successful edit saves and reloads the layout; a cancel leaves
        /// the grid unchanged. The dialog result is disposed by the using block.
        /// </summary>
        private void PopColumnEditorDlg()
        {
            CurrentLayoutConfig.SetColumnVisible(gridColTradeId.FieldName, gridColTradeId.Visible, gridColTradeId.VisibleIndex);   //持仓是不可缺少的列
            PopColumnEditor popColEditor = new PopColumnEditor(ViewModel.TradeCompement, ViewModel.TradeRegion, ViewModel.DisplayType, CurrentLayoutConfig);
            var editor = popColEditor.CreateEditorViewModel();

            using (var result = PopColumnEditor.ShowDlg(this.Form, "成交列表---字段管理器", editor))
            {
                if (editor.Succeed)
                {
                    popColEditor.SaveEditorViewModel(editor);
                    LoadLayoutConfig();
                }
            }
        }

        /// <summary>
        /// Only additions and deletions bump the version; value changes, moves and resets do not.
        /// Adding three rows one at a time raises DataLocateVersion by three.
        /// </summary>
        private void TradeEntityList_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                    gridViewTradeList.DataLocateVersion++;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// With folder P, module content name M and display type Normal, the result is
        /// P\MNormalV01.xml, because {2} formats the enum by its name.
        /// </summary>
        private string GetLayoutFileName()
        {
            return string.Format("{0}\\{1}{2}V01.xml", SystemConfig.UserLayoutFilePath, GetModuleContentName(), ViewModel.DisplayType);
        }
        #endregion

        #region FilterMessage
        /// <summary>
        /// Registered without a token, so every CodeInfoMessage and CellFilterMessage sent through
        /// the default messenger reaches this control.
        /// </summary>
        private void ListenCodeFilter()
        {
            Messenger.Default.Register<CodeInfoMessage>(this, OnFilterMessageArrived);
            Messenger.Default.Register<CellFilterMessage>(this, OnCellFilterMessageArrived);
        }
        /// <summary>
        /// Unregister&lt;T&gt;(this) removes all of this recipient's registrations for that message
        /// type.
        /// </summary>
        private void StopListenCodeFilter()
        {
            Messenger.Default.Unregister<CodeInfoMessage>(this);
            Messenger.Default.Unregister<CellFilterMessage>(this);
        }

        /// <summary>
        /// Messages for the other history mode are ignored. Unlike cell filters, code filters are
        /// neither checked against PageCode nor buffered before load.
        /// </summary>
        private void OnFilterMessageArrived(CodeInfoMessage message)
        {
            if (viewModel.IsHistory != message.IsHistory)
            {
                return;
            }

            this.gridViewTradeList.AddFilter("CodeID", message.GetNames());
        }

        /// <summary>
        /// Holds cell filters that arrive before OnLoad finishes, keyed by field name, so a later
        /// message for the same field replaces the earlier one. A message with an empty field name
        /// empties the buffer, matching ClearCellFilter after load.
        /// </summary>
        Dictionary<string, CellFilterMessage> noFilterDic = new Dictionary<string, CellFilterMessage>();
        /// <summary>
        /// The checks run in this order: All-object messages are ignored, then history-mode
        /// mismatches, then pre-load buffering. PageCode is not checked while buffering; it is
        /// checked when HandleNoFilter replays the message through this method after isLoaded is
        /// true.
        /// </summary>
        private void OnCellFilterMessageArrived(CellFilterMessage message)
        {
            if (message.FilterObject == ECellFilterOpearateObject.All)
            {
                return;
            }

            if (viewModel.IsHistory != message.IsHistory)
            {
                return;
            }

            if (!isLoaded)
            {
                if (string.IsNullOrEmpty(message.FieldName))
                {
                    noFilterDic.Clear();
                }
                else
                {
                    noFilterDic[message.FieldName] = message;
                }
                return;
            }
            // Only filters aimed at this page reach the live grid.
            if (PageCode != message.PageCode)
            {
                return;
            }

            if (string.IsNullOrEmpty(message.FieldName))
            {
                this.gridViewTradeList.ClearCellFilter();
            }
            else
            {
                this.gridViewTradeList.AddCellFilter(message.FieldName, message.FilterExpString);
            }
        }
        #endregion

        /// <summary>
        /// Set at the end of OnLoad. It switches OnCellFilterMessageArrived from buffering to
        /// applying.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// If the global flag reports this control as already loaded, everything after base.OnLoad
        /// is skipped. That keeps the extra columns and handlers from being added twice.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }
            this.ViewModel.InitOnLoad();

            // The two lines after this one assign trade time's current visible index to each new
            // column, which places each one just before trade time. If trade time sits at 7,
            // TheoryPrice takes 7 and trade time moves to 8; SlidePoint then takes 8 and trade
            // time moves to 9.
            this.gridViewTradeList.AddColumn(Resource.DelegateIndexString, "Index");
            //增加理论价
            this.gridViewTradeList.AddColumn(Resource.TheoryPriceString, "TheoryPrice").VisibleIndex =
            this.gridColumnTradeTime.VisibleIndex;
            this.gridViewTradeList.AddColumn(Resource.SlidePointString, "SlidePoint",
                DevExpress.Utils.HorzAlignment.Far).VisibleIndex = this.gridColumnTradeTime.VisibleIndex;
            this.gridViewTradeList.AddColumn(Resource.SlideDifferenceString, "SlideDifference",
                DevExpress.Utils.HorzAlignment.Far);
            // This column has no field reference, so the display-text handler matches it by field
            // name.
            this.gridViewTradeList.AddColumn(Resource.CommissionChargeString, "CommissionCharge");

            this.gridViewTradeList.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(GridViewTradeList_CustomColumnDisplayText);
            this.gridViewTradeList.RowCellStyle += new RowCellStyleEventHandler(GridViewTradeList_RowCellStyle);
            this.gridViewTradeList.RowClick += new RowClickEventHandler(GridViewTradeList_RowClick);
            this.gridViewTradeList.MouseUp += new MouseEventHandler(GridViewTradeList_MouseUp);
            this.gridViewTradeList.TopRowChanged += new EventHandler(GridViewTradeList_TopRowChanged);
            isLoaded = true;
            // Called after isLoaded is set, so the replayed messages take the live path.
            HandleNoFilter();
        }

        /// <summary>
        /// The replay is deferred by a one-shot 10 ms WinForms timer, so it runs on the UI thread
        /// after the current load processing. The tick stops the timer, replays, clears the buffer
        /// and disposes the timer. The replay does not alter the dictionary while it is enumerated,
        /// because isLoaded is already true and the buffering branch is not taken.
        /// </summary>
        private void HandleNoFilter()
        {
            if (noFilterDic.Count > 0)
            {
                System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
                _timer.Interval = 10;
                _timer.Tick += (object obj, EventArgs ev) =>
                  {
                      _timer.Stop();
                      _timer.Enabled = false;
                      foreach (var item in noFilterDic)
                      {
                          this.OnCellFilterMessageArrived(item.Value);
                      }
                      noFilterDic.Clear();
                      _timer.Dispose();
                  };
                _timer.Start();
            }
        }

        private void GridViewTradeList_TopRowChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Paints the default header, then adds a gray line along its top edge. Handled stops the
        /// grid from painting the header again over it.
        /// </summary>
        private void GridViewTradeList_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            e.Painter.DrawObject(e.Info);

            e.Cache.Graphics.DrawLine(Pens.Gray, new Point(e.Bounds.Left, e.Bounds.Top), new Point(e.Bounds.Right, e.Bounds.Top));

            e.Handled = true;
        }

        #region IForpInfo 成员
        /// <summary>
        /// BeginInvoke returns before the switch runs, so a caller on another thread cannot rely on
        /// it having finished.
        /// </summary>
        public void ShowAccIdColumn()
        {
            if (IsDisposed || IsCleared)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    this.SwitchSingleAccountView();
                }));
            }
            else
            {
                this.SwitchSingleAccountView();
            }
        }

        /// <summary>
        /// Same disposed/cleared guard and UI-thread marshalling as ShowAccIdColumn.
        /// </summary>
        public void RefreshUI(int orderCount)
        {
            if (IsDisposed || IsCleared)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    this.ShowDataRowCount(orderCount);
                }));
            }
            else
            {
                this.ShowDataRowCount(orderCount);
            }
        }
        #endregion

        /// <summary>
        /// The view model receives the data before the refresh hook runs, so the refresh sees the
        /// new list.
        /// </summary>
        public void SetData(List<TradeEntity> listTrade)
        {
            ViewModel.SetData(listTrade);

            RefreshUIDataSource();
        }

        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {
            ViewModel.ChoseTradeAccount = choseTradeAcc;
        }

        public void CancelAllGroup()
        {
            ViewModel.CancelAllGroupCmd.Execute(null);
        }
        /// <summary>
        /// The group id goes through the view model's command.
        /// </summary>
        public void SelectGroup(GroupID groupID)
        {
            ViewModel.SelectGroupCmd.Execute(groupID);
        }

        #region 图形显示
        private void ShowDataRowCount()
        {
            ShowDataRowCount(gridViewTradeList.DataRowCount);
        }
        private void ShowDataRowCount(int count)
        {
        }
        /// <summary>
        /// A grid row handle, not a source index, is converted to an entity. A null result is still
        /// passed to SelectTradeCmd.
        /// </summary>
        private void GridViewTradeList_RowClick(object sender, RowClickEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            TradeEntity tradeEntity = GetRowData(e.RowHandle, false);

            ViewModel.SelectTradeCmd.Execute(tradeEntity);
        }
        #endregion

        /// <summary>
        /// The bounds check against TradeEntityList.Count skips rows the list no longer holds.
        /// Columns are matched by reference except CommissionCharge. Price formatting depends on
        /// the row's CodeID, so a row that cannot be resolved keeps the grid's default text.
        /// </summary>
        private void GridViewTradeList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Value == null || ViewModel == null || e.Value is DevExpress.Data.NotLoadedObject || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= ViewModel.TradeEntityList.Count)
            {
                return;
            }

            if (e.Column == this.gridColumnDirect)
            {
                e.DisplayText = CommonHelper.GetDirectText((Direct)e.Value);
            }
            else if (e.Column == this.gridColumnPsType)
            {
                e.DisplayText = CommonHelper.GetPositionTypeText((PositionType)e.Value);
            }
            else if (e.Column == this.gridColumnTradePrice)
            {
                TradeEntity tradeEntity = this.GetRowData(e.ListSourceRowIndex, true);
                if (tradeEntity != null)
                {
                    e.DisplayText = CommonHelper.FormatNumberString((double)e.Value, tradeEntity.CodeID, false, 0);
                }
            }
            else if (e.Column == this.gridColumnAimType)
            {
                e.DisplayText = CommonHelper.GetAimTypeText((AimType)e.Value);
            }
            else if (e.Column.FieldName == "CommissionCharge")
            {
                e.DisplayText = CommonHelper.FormatNumberString((double)e.Value, false, 2);
            }
        }

        /// <summary>
        /// Only the direction and position-type columns are coloured; the direction call passes an
        /// extra true flag.
        /// </summary>
        private void GridViewTradeList_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.CellValue == null || e.CellValue is DevExpress.Data.NotLoadedObject)
            {
                return;
            }
            if (e.Column == this.gridColumnDirect)
            {
                e.Appearance.ForeColor = CommonHelper.DataToColor((Direct)e.CellValue, true);
            }
            else if (e.Column == this.gridColumnPsType)
            {
                e.Appearance.ForeColor = CommonHelper.DataToColor((PositionType)e.CellValue);
            }
        }

        #region 导出数据
        /// <summary>
        /// Cells pass through ExportOptions_CustomizeCell on the way to a CSV file named from
        /// Title.
        /// </summary>
        public void ExportToCsvFile()
        {
            CsvExportOptionsEx customExportOptions = new CsvExportOptionsEx();
            customExportOptions.CustomizeCell += ExportOptions_CustomizeCell;

            gridControlTradeList.ExportCSVFile(customExportOptions, Title);
        }

        /// <summary>
        /// Only data cells are touched. In the CodeID column the raw NativeCodeID is replaced by
        /// its symbol name, and Handled makes the export use the replaced value.
        /// </summary>
        private void ExportOptions_CustomizeCell(CustomizeCellEventArgs e)
        {
            if (e.AreaType != SheetAreaType.DataArea) return;

            if (e.ColumnFieldName == "CodeID")
            {
                NativeCodeID codeId = (NativeCodeID)e.Value;
                e.Value = CommonHelper.GetCodeIDSymbolName(codeId);
                e.Handled = true;
            }
        }


        #endregion

        /// <summary>
        /// Reacts only to a single right click over a row, a column header or the row indicator.
        /// Clicks elsewhere in the grid show no menu.
        /// </summary>
        private void GridViewTradeList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }
            GridHitInfo hitInfo = gridViewTradeList.CalcHitInfo(new Point(e.X, e.Y));

            if (!hitInfo.InRow && hitInfo.HitTest != GridHitTest.Column && hitInfo.HitTest != GridHitTest.RowIndicator)
            {
                return;
            }

            Point pt = PointToScreen(e.Location);
            ShowContextMenu(pt);
        }

        /// <summary>
        /// The menu is rebuilt on every open, in this order: display-style submenu, focused-cell
        /// filter items, ganged-group drop-down, export (live data only), zoom window and
        /// maximize/restore.
        /// </summary>
        private void ShowContextMenu(Point pt)
        {
            if (ViewModel == null)
            {
                return;
            }
            #region 填充各种菜单
            // The new items are added after this clear, so links from earlier opens do not pile
            // up.
            popupMenu.ItemLinks.Clear();

            BarSubItem bsiDisplayType = new BarSubItem()
            {
                Name = "bsiDisplayType", Caption = "显示风格"
            };
            popupMenu.ItemLinks.Add(bsiDisplayType);
            CreateDisplayStyleMenu(bsiDisplayType);

            #region 过滤掉选中的数据
            gridViewTradeList.LoadFilterFocusedCellContextMenu(popupMenu, ViewModel.IsHistory);
            #endregion

            popupMenu.ItemLinks.Add(GetGroupIDMenuItem(ViewModel));

            if (!ViewModel.IsHistory)
            {
                BarButtonItem bbiExportCSVFile = new BarButtonItem()
                {
                    Name = "bbiExportCSVFile",
                    Caption = "导出",
                    ImageIndex = 3
                };
                bbiExportCSVFile.ItemClick += (o, e) =>
                {
                    this.ExportToCsvFile();
                };

                popupMenu.ItemLinks.Add(bbiExportCSVFile);
            }

            BarButtonItem bbiZoomWindow = new BarButtonItem()
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口"
            };
            // The shortcut text is hidden when IsHideMenuShortcutKey is set.
            bbiZoomWindow.ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F3";
            bbiZoomWindow.ItemClick += (o, e) =>
            {
                ViewModel.ZoomWindowCmd.Execute(null);
                popupMenu.HidePopup();
            };

            // The true argument starts a new group, which puts a separator before the zoom item.
            popupMenu.ItemLinks.Add(bbiZoomWindow, true);

            BarButtonItem bbiMax = new BarButtonItem()
            {
                Name = "bbiMax",
                Caption = (IsMaximize || OutermostBaseUC.IsMaximize) ? "还原" : "最大化"
            };
            bbiMax.ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2";
            bbiMax.ItemClick += (o, e) =>
            {
                MaximizeOrRestore(OutermostBaseUC);
            };

            popupMenu.ItemLinks.Add(bbiMax);
            #endregion

            popupMenu.ShowPopup(pt);
        }

        #region 设置
        /// <summary>
        /// The restore-layout button comes first. Normal follows as a new group, then Stocks and
        /// Futures only when broker common functions are enabled, FuturesS always, and Common only
        /// when enabled. Each item is checked if it matches the current ViewModel.DisplayType; with
        /// no view model none is checked.
        /// </summary>
        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            void createDisplayType(EDisplayType type)
            {
                BarCheckItem bti = null;
                // A cached item gets a fresh link in the new submenu. Because the submenu is new
                // on each open, the links are not duplicated.
                if (htDisplayItem.ContainsKey(type))
                {
                    bti = htDisplayItem[type];
                }
                else
                {
                    bti = new BarCheckItem()
                    {
                        Name = string.Format("barCheckItemType{0}", type),
                        Caption = NormalCommon.GetDesciption(type)
                    };

                    bti.ItemClick += new ItemClickEventHandler((o, e) =>
                    {
                        this.SelectDisplayType(type);
                    });
                    htDisplayItem.Add(type, bti);
                }

                if (type == EDisplayType.Normal)
                {
                    bsiDisplayType.ItemLinks.Add(bti, true);
                }
                else
                {
                    bsiDisplayType.ItemLinks.Add(bti);
                }
               
                bti.Checked = ViewModel?.DisplayType == type;
            }

            void RestoreDefaultLayout(object o, ItemClickEventArgs eventArgs)
            {
                this.RestoreDisplayLayout();
            }
            BarButtonItem btiRestoreLayout = new BarButtonItem()
            {
                Caption = "恢复当前风格字段默认布局"
            };
            btiRestoreLayout.ItemClick += RestoreDefaultLayout;

            bsiDisplayType.ItemLinks.Add(btiRestoreLayout);

            createDisplayType(EDisplayType.Normal);
            // Computed once here and used for both conditional groups.
            Boolean brokerEnabled = !ZenleTec.Modules.Interfaces.BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo);
            if (brokerEnabled)
            {
                createDisplayType(EDisplayType.Stocks);
                createDisplayType(EDisplayType.Futures);
            }
            createDisplayType(EDisplayType.FuturesS);
            if (brokerEnabled)
            {
                createDisplayType(EDisplayType.Common);
            }
            return bsiDisplayType;
        }

        /// <summary>
        /// Returns a new drop-down button each time but reuses the popup and its UCGangedGroup.
        /// vmCore is used only when the group control is first created; later calls ignore it.
        /// RefreshStatus brings the reused control up to date before it is shown.
        /// </summary>
        public BarButtonItem GetGroupIDMenuItem(BaseGangedViewModel vmCore)
        {
            BarButtonItem bsiGroupID = new BarButtonItem()
            {
                Name = "bsiGroupID",
                Caption = "联动分组",
                ActAsDropDown = true,
                ButtonStyle = BarButtonStyle.DropDown
            };
            if (pccGangedGroup.Controls.Count > 0)
            {
                ucGangedGroup = pccGangedGroup.Controls[0] as UCGangedGroup;
            }
            else
            {
                ucGangedGroup = new UCGangedGroup(vmCore);
                pccGangedGroup.Controls.Add(ucGangedGroup);
            }
            ucGangedGroup.RefreshStatus();

            bsiGroupID.DropDownControl = pccGangedGroup;
            return bsiGroupID;
        }

        /// <summary>
        /// 强制设置DisplayType，不做任何保存操作
        /// </summary>
        /// <param name="displayType"></param>
        public void SetDisplayType(EDisplayType displayType)
        {
            // Reloads the layout right after the change so the grid reflects the new type.
            ViewModel.DisplayType = displayType;
            LoadLayoutConfig();
        }

        /// <summary>
        /// 切换DisplayType，并做保存操作
        /// </summary>
        /// <param name="displayType"></param>
        void SelectDisplayType(EDisplayType displayType)
        {
            // Applies the type locally, broadcasts it to every registered list, then saves the
            // trade settings and the grid layout.
            SetDisplayType(displayType);
            Messenger.Default.Send(displayType, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
            SysGlobals.SaveSysTradeSettings();

            gridControlTradeList.SaveGridControlLayout();
        }

        /// <summary>
        /// Gives the columns consecutive visible indices starting right after the trade-id column.
        /// With trade id at 0, investor gets 1 and fill amount gets 12.
        /// </summary>
        private void SetNormalDisplayType()
        {
            int index = this.gridColTradeId.VisibleIndex + 1;
            this.gridColTradeInvestor.VisibleIndex = index++;
            this.gridColumnCodeSymbolName.VisibleIndex = index++;
            this.gridColumnDirect.Caption = "买卖";
            this.gridColumnDirect.VisibleIndex = index++;
            this.gridColumnPsType.VisibleIndex = index++;
            this.gridColumnTradeVolume.VisibleIndex = index++;
            this.gridColumnTradePrice.VisibleIndex = index++;
            this.gridColumnTradeTime.VisibleIndex = index++;
            this.gridColumnAimType.VisibleIndex = index++;
            this.gridColumnTradeNo.VisibleIndex = index++;
            this.gridColumnOrderSysID.VisibleIndex = index++;
            this.gridColumnOrderSource.VisibleIndex = index++;
            this.gridColumnFillAmount.VisibleIndex = index++;
        }

        /// <summary>
        /// Hides the position-type column without spending an index on it. With trade id at 0,
        /// direction gets 3 and volume gets 4, where Normal gives volume 5.
        /// </summary>
        private void SetStockDisplayType()
        {
            int index = this.gridColTradeId.VisibleIndex + 1;
            this.gridColTradeInvestor.VisibleIndex = index++;
            this.gridColumnCodeSymbolName.VisibleIndex = index++;
            this.gridColumnDirect.Caption = "方向";
            this.gridColumnDirect.VisibleIndex = index++;
            this.gridColumnPsType.Visible = false;
            this.gridColumnTradeVolume.VisibleIndex = index++;
            this.gridColumnTradePrice.VisibleIndex = index++;
            this.gridColumnTradeTime.VisibleIndex = index++;
            this.gridColumnAimType.VisibleIndex = index++;
            this.gridColumnTradeNo.VisibleIndex = index++;
            this.gridColumnOrderSysID.VisibleIndex = index++;
            this.gridColumnOrderSource.VisibleIndex = index++;
            this.gridColumnFillAmount.VisibleIndex = index++;
        }
        private void SetFuturesDisplayType()
        {

        }

        /// <summary>
        /// Uses the same order and direction caption as SetNormalDisplayType.
        /// </summary>
        private void SetCommonDisplayType()
        {
            int index = this.gridColTradeId.VisibleIndex + 1;
            this.gridColTradeInvestor.VisibleIndex = index++;
            this.gridColumnCodeSymbolName.VisibleIndex = index++;
            this.gridColumnDirect.Caption = "买卖";
            this.gridColumnDirect.VisibleIndex = index++;
            this.gridColumnPsType.VisibleIndex = index++;
            this.gridColumnTradeVolume.VisibleIndex = index++;
            this.gridColumnTradePrice.VisibleIndex = index++;
            this.gridColumnTradeTime.VisibleIndex = index++;
            this.gridColumnAimType.VisibleIndex = index++;
            this.gridColumnTradeNo.VisibleIndex = index++;
            this.gridColumnOrderSysID.VisibleIndex = index++;
            this.gridColumnOrderSource.VisibleIndex = index++;
            this.gridColumnFillAmount.VisibleIndex = index++;

        }
        #endregion

        #region 列设置

        public void SwitchColumnVisible(string columnName)
        {


        }
        public void RestoreDefaultLayout()
        {
        }

        #endregion

        public void ScrollGridToDataRow(object data)
        {
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on an explicit Dispose call, not on the finalizer path where
            // disposing is false.
            if (disposing)
            {
                this.Cleanup();
            }
            // Designer components are disposed only on the explicit path, and the base class is
            // disposed last.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        protected DevExpress.XtraGrid.GridControl gridControlTradeList;
        /// <summary>
        /// Custom grid view that provides the EnableDynamicLocate and DataLocateVersion members
        /// used above.
        /// </summary>
        protected GridViewTopIndex gridViewTradeList;
        private PopupMenu popupMenu;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelText;

        /// <summary>
        /// The grid fills the control and is surrounded by bar dock controls of zero thickness.
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout batch the property settings so layout
        /// runs once.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlTradeList = new DevExpress.XtraGrid.GridControl();
            this.gridViewTradeList = new GridViewTopIndex();
            this.popupMenu = new PopupMenu();
            this.barManager1 = new BarManager();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTradeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTradeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControlTradeList
            // 
            this.gridControlTradeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlTradeList.Location = new System.Drawing.Point(0, 0);
            this.gridControlTradeList.MainView = this.gridViewTradeList;
            this.gridControlTradeList.Name = "gridControlTradeList";
            this.gridControlTradeList.Size = new System.Drawing.Size(1000, 275);
            this.gridControlTradeList.TabIndex = 0;
            this.gridControlTradeList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTradeList});
            // 
            // gridViewTradeList
            // 
            this.gridViewTradeList.GridControl = this.gridControlTradeList;
            this.gridViewTradeList.Name = "gridViewTradeList";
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
            this.barDockControlTop.Size = new System.Drawing.Size(1000, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 300);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1000, 0);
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
            this.barDockControlRight.Location = new System.Drawing.Point(1000, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 300);
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 275);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1000, 25);
            this.panelBottom.TabIndex = 6;
            // 
            // labelText
            // 
            this.labelText.AutoSize = true;
            this.labelText.ForeColor = System.Drawing.Color.Black;
            this.labelText.Location = new System.Drawing.Point(5, 5);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(0, 12);
            this.labelText.TabIndex = 0;
            // 
            // TradeList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridControlTradeList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TradeList";
            this.Size = new System.Drawing.Size(1000, 300);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTradeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTradeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
