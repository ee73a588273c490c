/*
 * A WinForms user control that lists trading accounts with their capital figures in a DevExpress
 * grid, and the base that concrete account lists derive from. The constructor builds the designer
 * components and then calls the virtual hooks CreateToolBar, CreateGridColumn and Init.
 * InternalInit then subscribes to messenger traffic and loads the column layout. OnLoad, after a
 * short delay, wires every grid event and starts a refresh timer. Incoming data goes through
 * SetData or RefreshData into the view model and then to the RefreshUIDataSource hook; every
 * handler reads rows back through the GetRowData hook, while footer totals come from the view
 * model's AccountListSummary. Cleanup undoes the registrations, and Dispose calls it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

using Microsoft.Practices.ServiceLocation;

using torsafen;

using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.DataList;
using DalnoTia.Modules.Entities.Account;

using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;

using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Modules.Rpt.Views;

using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.DevExpressEx;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.Account;
using BriviVik.Modules.TradeUnit;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;

using CyvaNix.Common;

namespace DalnoTia.Modules.Account.View.DataList
{
    // 基类 - 账户列表
    public class BaseAccountList : BaseUserControl, IAccountList
    {
        /// <summary>
        /// Column references filled by CreateGridColumn. Every handler below identifies columns by
        /// comparing e.Column against these fields by reference, so a column that is not assigned
        /// here is never matched. In design mode CreateGridColumn is skipped and all of these stay
        /// null.
        /// </summary>
        protected GridColumn gridColTradeId;
        protected GridColumn gridColTradeInvestor;
        protected GridColumn gridColFutureBalance;
        protected GridColumn gridColNetLeverSort;
        protected GridColumn gridColTotalLever;
        protected GridColumn gridColRisk;
        protected GridColumn gridColAvailbaleTrade;
        protected GridColumn gridColFloatingProfitC;
        protected GridColumn gridColPositionProfit;
        protected GridColumn gridColCloseProfit;
        protected GridColumn gridColTotalMarketValue;
        protected GridColumn gridColBalance;
        protected GridColumn gridColPreBalanceS;
        protected GridColumn gridColAvalbaleWithdraw;
        protected GridColumn gridColMargin;
        protected GridColumn gridColFrozenMargin;
        protected GridColumn gridColDeposite;
        protected GridColumn gridColWithdraw;
        protected GridColumn gridColFee;
        protected GridColumn gridColCapitalBalance;
        protected GridColumn gridColPosLever;
        protected GridColumn gridColOTCMarketValue;
        protected GridColumn gridColCashMarketValue;
        protected GridColumn gridColBuybackBalance;
        protected GridColumn gridAmassProfit;
        protected GridColumn gridTradingDay;
        protected GridColumn gridColComment;
        protected GridColumn gridColumnCheck;
        protected GridColumn gridColumnFillAmount;
        protected GridColumn gridColTodayProfitC;
        protected GridColumn gridColTodayProfitS;
        protected GridColumn gridColFillBalance;
        protected GridColumn gridColFloatingProfitS;
        protected GridColumn gridColCloseProfitS;
        protected GridColumn gridColPreCloseBalance;
        protected GridColumn gridColRiskStock;
        protected GridColumn gridColumnOtherFee;
        protected GridColumn gridColumnFloatProfitP;
        /// <summary>
        /// Backing field for UCGangedGroup; Cleanup calls its Cleanup only if the property was ever
        /// read.
        /// </summary>
        private UCGangedGroup ucGangedGroup;

        /// <summary>
        /// Created on first access, using whatever ViewModel is set at that moment, and kept
        /// afterwards; the context menu passes it to ClientHelper.GetGroupIDMenuItem.
        /// </summary>
        private UCGangedGroup UCGangedGroup { get { return ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(this.ViewModel)); } }

        /// <summary>
        /// The one margin-rate window that ShowMarginRate reuses; a new window is built only when
        /// this is null or already disposed.
        /// </summary>
        private Form formMarginRate;

        /// <summary>
        /// The control hosted in formMarginRate; when the window is reused, ShowMarginRate
        /// retargets this control's view model instead of building a new control.
        /// </summary>
        private BriviVik.Modules.Smart.Views.Account.MarginRate marginRate;

        /// <summary>
        /// 定时刷新权益界面列表显示
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// Lazily built timer with a 500 ms interval. Because RefreshTimer_Tick acts only on every
        /// second tick, column best-fit runs at most about once per second.
        /// </summary>
        private System.Windows.Forms.Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new System.Windows.Forms.Timer
                    {
                        Interval = 500,
                    };
                    // The handler is attached only when the timer is first created, so repeated
                    // reads of RefreshTimer never stack handlers.
                    refreshTimer.Tick += RefreshTimer_Tick;
                }
                return refreshTimer;
            }
        }

        /// <summary>
        /// Check state drawn in the check column's header. It starts true, header clicks flip it,
        /// ResetIsCheckedAll recomputes it from the rows, and a double-click on a row sets it
        /// false.
        /// </summary>
        private bool isCheckedAll = true;
        /// <summary>
        /// Dirty flag for BestFitColumns. It starts true so the first timer pass fits the columns,
        /// scrolling sets it again, and BestFitColumns clears it before queuing the fit.
        /// </summary>
        private bool isBestFitColumns = true;
        /// <summary>
        /// Set only by ChangeDisplayThousand and read by CustomDrawCell for the two today-profit
        /// columns, whereas CustomColumnDisplayText follows ViewModel.IsDisplayThousand.
        /// </summary>
        private bool isDisplayThousand;

        // 按钮左上角x、y坐标值
        private Rectangle buttonRect = new Rectangle();
        /// <summary>
        /// Screen point of the last right-click that opened the context menu.
        /// </summary>
        private Point menuPt = new Point();

        //边框描边颜色
        private Color borderColor = Color.FromArgb(0xA6, 0xA6, 0xA6);
        //鼠标活动当前项的背景色
        private Color hotColor = Color.FromArgb(0xC5, 0xC5, 0xC5);
        //鼠标不活动当前项的背景色
        private Color normalColor = Color.FromArgb(0xF0, 0xF0, 0xF0);
        /// <summary>
        /// Tick counter for RefreshTimer_Tick; it cycles 1, 2 and back to 0.
        /// </summary>
        private int twoTimes = 0;

        /// <summary>
        /// 组件设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 组件集控件
        /// </summary>
        protected GridControl gridControlAccountList;
        /// <summary>
        /// The main grid view; all row, column and selection logic in this control runs against it.
        /// </summary>
        protected DevExpress.XtraGrid.Views.Grid.GridView gridViewAccountList;
        /// <summary>
        /// Check editor that CreateGridColumn attaches to the check column; gv hooks its Click to
        /// RepositoryItemCheckEditTradeAcc_Click.
        /// </summary>
        private RepositoryItemCheckEdit repositoryItemCheckEditTradeAcc;

        /// <summary>
        /// 资金账户提示
        /// </summary>
        private ToolTipController toolTipController1;

        /// <summary>
        /// 上下文菜单
        /// </summary>
        private PopupMenu popupMenu;

        /// <summary>
        /// 成组弹出窗体描述
        /// </summary>
        private PopupControlContainer pccGangedGroup = new PopupControlContainer() { AutoSize = true };

        /// <summary>
        /// Cache of one check item per display type. The context menu is rebuilt on every
        /// right-click, but reusing these items means each click handler is attached only once.
        /// </summary>
        protected Dictionary<EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();

        /// <summary>
        /// 主视图tips
        /// </summary>
        private ToolTipController MainGvTool;

        #region 构造

        /// <summary>
        /// Bar manager that owns popupMenu. It is passed to CreateToolBar and stored as the Tag of
        /// the grid's layout tag in InternalInit.
        /// </summary>
        BarManager barManager1;
        BarDockControl barDockControlTop;
        BarDockControl barDockControlBottom;
        BarDockControl barDockControlLeft;
        BarDockControl barDockControlRight;

        /// <summary>
        /// 资金账户列表控件构造函数
        /// </summary>
        public BaseAccountList()
        {
            // Must run first: the hooks below and InternalInit use the grid, view, editor and bar
            // manager it creates.
            InitializeComponent();

            // In the designer the toolbar and columns are not built, so every column field stays
            // null.
            if (!DesignMode)
            {
                // The toolbar hook runs before the column hook, so subclasses can rely on the bar
                // manager being populated when their columns are declared.
                CreateToolBar(barManager1);
                CreateGridColumn();
            }
            // Init runs after the columns exist and before InternalInit. InternalInit calls
            // LoadLayoutConfig, which calls this.ViewModel.DiffStyleTip(), so ViewModel has to be
            // non-null by then; an override of Init is the only hook that runs before that point.
            Init();
            InternalInit();
        }

        #endregion

        /// <summary>
        /// 列表界面的模型
        /// </summary>
        private AccountListViewModel viewModel;
        /// <summary>
        /// Setting this also pushes the same object into base.ViewModel, so both stay in step;
        /// Cleanup assigns null through here, which clears the base too.
        /// </summary>
        public AccountListViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = viewModel;
            }
        }

        /// <summary>
        /// Layout used by AdjustColumn, UpdateColumn and the column editor. The base class never
        /// assigns it, and LoadLayoutConfig discards ReadCurrentLayoutConfig's return value, so an
        /// override has to store its result here for the grid to see it.
        /// </summary>
        public TBLayoutConfig CurrentLayoutConfig { get; set; }

        #region 基类重写方式

        /// <summary>
        /// Takes the column objects from an AccountListColumnDeclare and keeps references to them.
        /// Some fields take declarations under other names: gridColPositionProfit gets
        /// ColumnFloatProfitO, and gridColFloatingProfitS gets ColumnPositionProfit. The handlers
        /// go by the field names.
        /// </summary>
        protected virtual void CreateGridColumn()
        {
            var declare = new GridColumnDeclare.AccountListColumnDeclare();

            gridColumnCheck = declare.ColumnIsChecked;
            // With this editor attached, a click on a check cell raises
            // RepositoryItemCheckEditTradeAcc_Click.
            gridColumnCheck.ColumnEdit = repositoryItemCheckEditTradeAcc;
            gridColTradeId = declare.ColumnTradeId;
            gridColTradeInvestor = declare.ColumnTradeInvestor;
            gridColFutureBalance = declare.ColumnFutureBalance;
            gridColNetLeverSort = declare.ColumnNetLeverSort;
            gridColTotalLever = declare.ColumnTotalLever;
            gridColRisk = declare.ColumnRisk;
            gridColAvailbaleTrade = declare.ColumnAvailbaleTrade;
            gridColFloatingProfitC = declare.ColumnFloatProfitC;
            gridColPositionProfit = declare.ColumnFloatProfitO;
            gridColCloseProfit = declare.ColumnCloseProfitO;
            gridColTotalMarketValue = declare.ColumnTotalMarketValue;
            gridColBalance = declare.ColumnBalance;
            gridColPreBalanceS = declare.ColumnPreBalance;
            gridColAvalbaleWithdraw = declare.ColumnAvalbaleWithdraw;
            gridColMargin = declare.ColumnMargin;
            gridColFrozenMargin = declare.ColumnFrozenMargin;
            gridColDeposite = declare.ColumnDeposite;
            gridColWithdraw = declare.ColumnWithdraw;
            gridColFee = declare.ColumnFee;
            gridColCapitalBalance = declare.ColumnCapitalBalance;
            gridColPosLever = declare.ColumnPosLever;
            gridColOTCMarketValue = declare.ColumnOTCMarketValue;
            gridColCashMarketValue = declare.ColumnCashMarketValue;
            gridColBuybackBalance = declare.ColumnBuybackBalance;
            gridAmassProfit = declare.ColumnAmassProfit;
            gridTradingDay = declare.ColumnTradingDay;
            gridColComment = declare.ColumnComment;
            gridColumnFillAmount = declare.ColumnFillAmount;
            gridColTodayProfitC = declare.ColumnTodayProfitC;
            gridColTodayProfitS = declare.ColumnTodayProfitS;
            gridColFloatingProfitS = declare.ColumnPositionProfit;
            gridColCloseProfitS = declare.ColumnCloseProfitS;
            gridColPreCloseBalance = declare.ColumnPreCloseBalance;
            gridColRiskStock = declare.ColumnRiskStock;
            gridColumnOtherFee = declare.ColumnOtherFee;
            gridColumnFloatProfitP = declare.ColumnFloatProfitP;
        }

        /// <summary>
        /// Empty hook that the constructor calls with barManager1 before columns are created, and
        /// only outside design mode.
        /// </summary>
        protected virtual void CreateToolBar(BarManager barManager)
        {
        }

        protected virtual void Init()
        {

        }

        /// <summary>
        /// The base returns null. LoadLayoutConfig ignores the return value and reads
        /// CurrentLayoutConfig afterwards.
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
        /// Central row accessor used by nearly every handler. When isSourceIndex is true the index
        /// is a data-source index, as used by CustomColumnDisplayText; otherwise it is a view row
        /// handle. Because the base returns null, a subclass that does not override this leaves
        /// every row-based action doing nothing.
        /// </summary>
        protected virtual TradeAccountInfo GetRowData(int rowHandle, bool isSourceIndex)
        {
            return null;
        }

        /// <summary>
        /// 在获得焦点的行，操作复选框后，需要进行的操作
        /// </summary>
        protected virtual void HandleCheckBoxOnFocusRow(CheckEdit checkEdit)
        {
        }

        /// <summary>
        /// Called right after the view model takes new data in SetData and RefreshData.
        /// </summary>
        protected virtual void RefreshUIDataSource()
        {
        }

        /// <summary>
        /// 插入真实账户专属的菜单
        /// </summary>
        protected virtual void InsertRealContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// 插入登录登出相关的菜单
        /// </summary>
        protected virtual void InsertLoginOutContextMenus(PopupMenu popupMenu)
        {
        }

        #endregion

        #region 实现基类

        /// <summary>
        /// Tears down in order: base cleanup, the cell-filter subscription, the timer (stopped only
        /// if it was ever created), the group control, the popup container and finally the view
        /// model. Dispose calls this as well.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            StopListenCodeFilter();
            refreshTimer?.Stop();
            ucGangedGroup?.Cleanup();
            pccGangedGroup?.Dispose();
            // Cleaning and then clearing ViewModel makes the timer tick and the handlers that
            // check for a null ViewModel return early from here on.
            ViewModel?.Cleanup();
            ViewModel = null;

            // Removes only the display-type registration made in InternalInit; the cell-filter
            // registration was removed above by StopListenCodeFilter.
            Messenger.Default.Unregister<BriviVik.Modules.Model.EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
        }

        /// <summary>
        /// 最原始算法
        /// </summary>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            // Passes the list straight to the view model, so ViewModel must be set.
            this.ViewModel.HandleAccountFilter(tradeAccountList);
        }

        #endregion

        #region 编辑器过滤条件

        /// <summary>
        /// 监控整体代码过滤
        /// </summary>
        private void ListenCodeFilter()
        {
            // Registered without a token, so StopListenCodeFilter's
            // Unregister<CellFilterMessage>(this) removes it.
            Messenger.Default.Register<CellFilterMessage>(this, OnCellFilterMessageArrived);
        }

        private void StopListenCodeFilter()
        {
            Messenger.Default.Unregister<CellFilterMessage>(this);
        }

        /// <summary>
        /// Applies only messages that target all objects and that match this control's page code
        /// and its history or live mode. An empty FieldName clears every cell filter; otherwise the
        /// expression is added for that field. For example, FieldName "TradeAccountEntity.TradeId"
        /// with an expression adds a filter on that column alone.
        /// </summary>
        private void OnCellFilterMessageArrived(CellFilterMessage message)
        {
            if (message.FilterObject != ECellFilterOpearateObject.All)
            {
                return;
            }

            // Reads the viewModel field directly; Cleanup unregisters this handler before it sets
            // the view model to null.
            if (this.PageCode != message.PageCode || this.viewModel.IsHistory != message.IsHistory)
            {
                return;
            }

            if (string.IsNullOrEmpty(message.FieldName))
            {
                this.gridViewAccountList.ClearCellFilter();
                return;
            }

            this.gridViewAccountList.AddCellFilter(message.FieldName, message.FilterExpString);
        }

        #endregion

        /// <summary>
        /// 内部初始化函数
        /// </summary>
        private void InternalInit()
        {
            // Sizes the control, subscribes to cell filters, loads the layout, sets the module
            // identity and attaches the layout tag. The layout has to be in place before the grid
            // tag's callbacks can be used.
            ControlAppearance.ControlAutoSize(this);
            ListenCodeFilter();

            // 其后，布局配置，一定要放在事件，上下文菜单初始化之前，免得错乱
            LoadLayoutConfig();

            // Identifies this control as the account list module.
            ModuleItemInfo = ModuleItemConstant.AccountList;

            // 消息 - 实时行情显示类型
            Messenger.Default.Register<BriviVik.Modules.Model.EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType, SetDisplayType);

            {
                // 数据列表控件，相关快照布局的操作标签，一定要维护到列表控件中
                GridControlTag gridControlTag = new GridControlTag
                {
                    Tag = barManager1,
                    RestoreDisplayLayoutAction = RestoreDisplayLayout,
                    SaveDisplayLayoutAction = SaveDisplayLayout,
                    PopColumnEditorAction = PopColumnEditorDlg
                };
                // The tag bundles the bar manager with three callbacks that the grid extension
                // calls to restore, save or edit the column layout. All three act on
                // CurrentLayoutConfig.
                gridControlAccountList.AttachLayoutChangedEvent(true, gridControlTag);
            }
        }

        /// <summary>
        /// Locks the grid to a single account. A null account or a blank trade id leaves the grid
        /// unchanged.
        /// </summary>
        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {

            if (choseTradeAcc == null || string.IsNullOrWhiteSpace(choseTradeAcc.tradeId))
            {
                return;
            }

            // Hides the footer and the filter editor and panel, so neither totals nor the filter
            // UI appear for the single-account view.
            this.gridViewAccountList.OptionsView.ShowFooter = false;
            this.gridViewAccountList.OptionsFilter.AllowFilterEditor = false;
            this.gridViewAccountList.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            // With filtering off on the id and investor columns, their headers offer no filter
            // button that could change the filter applied below.
            this.gridColTradeId.OptionsFilter.AllowFilter = false;
            this.gridColTradeInvestor.OptionsFilter.AllowFilter = false;

            // The auto-filter condition is passed as a raw enum value cast from an integer.
            gridViewAccountList.SetAutoFilterValue(this.gridColTradeId, choseTradeAcc.tradeId, (AutoFilterCondition)4);
        }

        /// <summary>
        /// 加载用户布局
        /// </summary>
        private void LoadLayoutConfig()
        {
            // DiffStyleTip runs first. The layout object is then expected in CurrentLayoutConfig,
            // which AdjustColumn applies to the columns.
            this.ViewModel.DiffStyleTip();
            // 当前的布局配置对象
            ReadCurrentLayoutConfig();
            // Applies CurrentLayoutConfig rather than the value ReadCurrentLayoutConfig returned.
            gridViewAccountList.AdjustColumn(CurrentLayoutConfig);
        }

        #region 表格控件布局调整

        /// <summary>
        /// Used by the grid tag and by the "restore default layout" item in the display-style menu:
        /// reset the config object, then apply it.
        /// </summary>
        private void RestoreDisplayLayout()
        {
            ResetCurrentLayoutConfig();
            gridViewAccountList.AdjustColumn(CurrentLayoutConfig);
        }

        /// <summary>
        /// The order matters: the config object must first take the grid's current column state, or
        /// SaveCurrentLayoutConfig would write the old layout.
        /// </summary>
        private void SaveDisplayLayout()
        {
            // 首先更新配置对象的列信息
            gridViewAccountList.UpdateColumn(CurrentLayoutConfig);

            // 再进行文件保存动作
            SaveCurrentLayoutConfig();
        }

        /// <summary>
        /// Builds a column editor for the view model's trade component, region and display type,
        /// using the current layout, and shows it modally. Only a successful result is saved and
        /// reloaded into the grid; cancelling changes nothing.
        /// </summary>
        private void PopColumnEditorDlg()
        {
            PopColumnEditor popColumnEditor = new PopColumnEditor(ViewModel.TradeCompement, ViewModel.TradeRegion,
                                                                  ViewModel.DisplayType, CurrentLayoutConfig);

            ColumnEditorViewModel columnEditorViewModel = popColumnEditor.CreateEditorViewModel();

            // The object returned by ShowDlg is disposed when the block ends, after the result has
            // been read.
            using (PopColumnEditor.ShowDlg(base.Form, "资金账户---字段管理器", columnEditorViewModel))
            {
                if (columnEditorViewModel.Succeed)
                {
                    popColumnEditor.SaveEditorViewModel(columnEditorViewModel);
                    LoadLayoutConfig();
                }
            }
        }

        #endregion

        /// <summary>
        /// 获取布局文件全名
        /// </summary>
        private String GetLayoutFileName()
        {
            // The name is built from the user layout folder, the module content name and the
            // display type's enum name. For a folder P, a module name M and DisplayType Normal,
            // the result is "P\MNormal.xml".
            return string.Format(
                "{0}\\{1}{2}.xml",
                SystemConfig.UserLayoutFilePath,
                GetModuleContentName(), ViewModel.DisplayType);
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            // async void: the base load runs first. The loaded flag makes a second load return
            // here, which keeps gv from attaching every grid handler a second time.
            base.OnLoad(e);
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            // The view model initialises before the delay, so its data is ready when the handlers
            // are wired afterwards.
            ViewModel.InitOnLoad();

            // Until this delay ends, no grid event handlers are attached, so clicks, custom
            // drawing and summaries behave as grid defaults. The continuation resumes on the UI
            // thread.
            await System.Threading.Tasks.Task.Delay(300); // 增加延时解决合约页面bug

            // Wires all grid and editor events and restores the saved grid layout.
            gv();

            // 定时刷新列表界面
            RefreshTimer.Start();
        }

        /// <summary>
        /// 控件选择模式改变事件
        /// </summary>
        private void GridViewAccountList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Passes the currently selected rows to the view model as the set to total, recomputes
            // the summaries and invalidates the footer, so CustomDrawFooterCell redraws with the
            // new totals.
            List<TradeAccountInfo> info = GetSelectedTradeAccountInfoList();
            ViewModel.SetTradeAccountSummaryList(info);
            ViewModel.UpdateSummaries();
            gridViewAccountList.InvalidateFooter();
        }

        /// <summary>
        /// 选择资金账户复选框事件
        /// </summary>
        void RepositoryItemCheckEditTradeAcc_Click(object sender, EventArgs e)
        {
            // Handles a click on a row's check editor.
            if (this.ViewModel == null)
            {
                return;
            }

            // Only a CheckEdit sender is handled.
            if (!(sender is CheckEdit checkEdit))
            {
                return;
            }

            // The subclass hook runs before the command, so the focused row's state is updated
            // before the view model re-reads the checks.
            HandleCheckBoxOnFocusRow(checkEdit);

            // The command is executed with a null parameter.
            this.ViewModel.CheckTradeAccountCmd.Execute(null);

            // Recomputes the header check state from all rows after this change.
            ResetIsCheckedAll();

            // Refreshing the editor and invalidating the check column header makes the header
            // redraw through CustomDrawColumnHeader with the new isCheckedAll.
            gridViewAccountList.RefreshEditor(true);
            gridViewAccountList.InvalidateColumnHeader(gridColumnCheck);
            // In history mode the focused column is redrawn for every visible row, starting at
            // TopRowIndex. For example, TopRowIndex 10 with 5 visible rows refreshes rows 10
            // through 14.
            if (ViewModel.IsHistory && gridViewAccountList.FocusedColumn != null)
            {
                int TopRowHandle = gridViewAccountList.TopRowIndex;
                for (int i = 0; i < gridViewAccountList.GetVisibleRowCount(); i++)
                {
                    gridViewAccountList.RefreshRowCell(TopRowHandle + i, gridViewAccountList.FocusedColumn);
                }
            }
        }

        /// <summary>
        /// 刷新用户界面显示
        /// </summary>
        void RefreshTimer_Tick(object sender, EventArgs e)
        {
            // Skips ticks after cleanup, or before a view model exists.
            if (ViewModel == null || ViewModel.IsCleaned)
            {
                return;
            }

            // The counter makes only every second tick act. The first tick raises it to 1 and
            // returns; the second raises it to 2, falls through and resets it to 0.
            if (++twoTimes < 2)
            {
                return;
            }
            twoTimes = 0;

            // Runs a best-fit only if the flag was set by scrolling or at start.
            BestFitColumns();
        }

        /// <summary>
        /// 列表滚动处理
        /// </summary>
        private void GridViewAccountList_TopRowChanged(object sender, EventArgs e)
        {
            // Scrolling brings new rows into view, so the next timer pass refits the column
            // widths.
            isBestFitColumns = true;
        }

        /// <summary>
        /// The flag is cleared before the fit is queued, so repeated ticks do not queue it again.
        /// BeginInvoke defers the fit until the current message has been handled on the UI thread.
        /// </summary>
        private void BestFitColumns()
        {
            if (isBestFitColumns)
            {
                isBestFitColumns = false;
                BeginInvoke((Action)(() => gridViewAccountList.BestFitColumnContentWidth()));
            }
        }

        void GridViewAccountList_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a single right-click opens the menu.
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }

            // The hit test uses the mouse position relative to the view.
            GridHitInfo hi = gridViewAccountList.CalcHitInfo(new Point(e.X, e.Y));

            // The menu opens over a row, the empty area below the rows or the view caption; other
            // areas such as headers and footer are ignored.
            if (!hi.InRow && hi.HitTest != GridHitTest.EmptyRow && hi.HitTest != GridHitTest.ViewCaption)
            {
                return;
            }

            // ShowContextMenu expects a screen point and converts it back to client coordinates
            // for its own hit test.
            menuPt = gridControlAccountList.PointToScreen(e.Location);
            ShowContextMenu(menuPt);
            SetAdjustPositionTradeAccounts();
        }

        /// <summary>
        /// 重置IsChecked属性
        /// </summary>
        private void ResetIsCheckedAll()
        {
            //首先反选，只要碰到一个未选中的行，就直接退出循环。
            bool allChecked = true;
            // Scans view row handles from 0 to RowCount-1 and stops at the first checked-off row.
            // Rows with no data are skipped, so an empty grid gives true. For example, rows
            // checked, unchecked, checked stop at the second row with false.
            for (int i = 0; i < this.gridViewAccountList.RowCount; i++)
            {
                TradeAccountInfo info = GetRowData(i, false);
                // Only a row that has data and is unchecked makes the result false.
                if (info != null && !info.TradeAccountEntity.IsChecked)
                {
                    allChecked = false;
                    break;
                }
            }

            // Takes effect on screen when the check column header is next drawn.
            isCheckedAll = allChecked;
        }

        #region 事件

        private void GridViewAccountList_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // Only a single left click on the trade id column is handled here.
            if (e.Column == gridColTradeId
                && e.Button == MouseButtons.Left
                && e.Clicks == 1)
            {
                // Ignores clicks unless the column is wider than 50 and the click's X lies within
                // the last 2 units of the column width. For a width of 120, only X values of 118
                // or more go on to open the analysis.
                if (e.Location.X < e.Column.Width - 2 || e.Column.Width <= 50)
                {
                    return;
                }

                // Opens the investment analysis for this row's account alone.
                TradeAccountInfo data = GetRowData(e.RowHandle, false);
                ShowAddToPortfolioReport(data);
            }
        }

        /// <summary>
        /// 双击账号，选中账号
        /// </summary>
        private void GridControlAccountList_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the current mouse position, converted to the grid's client coordinates.
            GridHitInfo info = gridViewAccountList.CalcHitInfo(gridControlAccountList.PointToClient(Control.MousePosition));
            //如果点击的是标题栏、表头或空白行，则不用修改
            if (info.HitTest == GridHitTest.ViewCaption
                || info.HitTest == GridHitTest.Column
                || info.HitTest == GridHitTest.EmptyRow)
            {
                return;
            }

            // Every account is unchecked first, so the double-click leaves exactly one account
            // checked.
            isCheckedAll = false;
            ViewModel.CheckAllTradeAccount(isCheckedAll);

            // If the hit is not a data row, the first selected row is used instead.
            TradeAccountInfo tradeAccInfo = GetRowData(info.RowHandle, false) ?? GetFirstSelectedTradeAccountInfo();

            // With no account to check, the grid is refreshed so the cleared checks show.
            if (tradeAccInfo == null)
            {
                gridViewAccountList.RefreshData();
                return;
            }

            ViewModel.CheckSingleTradeAccountCmd.Execute(tradeAccInfo);
            // RefreshData can scroll the view, so the top row is saved here and restored below.
            int topRow = gridViewAccountList.TopRowIndex;
            gridViewAccountList.RefreshData();
            //仅选中当前该行
            gridViewAccountList.ClearSelection();
            // FindRow locates the row handle by the row object, so the same account stays selected
            // even if the refresh reordered the rows.
            gridViewAccountList.SelectRow(gridViewAccountList.FindRow(tradeAccInfo));
            gridViewAccountList.TopRowIndex = topRow;
        }

        /// <summary>
        /// 点击列表中的全选框，反选IsCheckedAll
        /// </summary>
        private void GridViewAccountList_Click(object sender, EventArgs e)
        {
            // Works from the current mouse position, because the click arguments do not carry the
            // hit location.
            Point pt = Control.MousePosition;
            Point ptClient = gridControlAccountList.PointToClient(pt);
            GridHitInfo info = gridViewAccountList.CalcHitInfo(ptClient);
            if (info.InColumn)
            {
                // A click on the check column header flips the select-all state and sends it to
                // the view model, which applies it to every account.
                if (info.Column != null && info.Column.FieldName == gridColumnCheck.FieldName)
                {
                    isCheckedAll = !isCheckedAll;
                    if (ViewModel != null)
                    {
                        // The command receives the new state as its parameter.
                        ViewModel.CheckAllTradeAccountCmd.Execute(isCheckedAll);
                        gridViewAccountList.RefreshData();
                    }
                }
            }

            // A plain click on a row selects it. A left click, or a click whose arguments carry no
            // mouse button, first clears the selection so only this row stays selected; a right
            // click keeps the existing selection and adds this row.
            if (info.RowHandle >= 0 && Control.ModifierKeys == Keys.None)
            {
                DXMouseEventArgs ea = e as DXMouseEventArgs;
                if (ea == null || ea.Button == MouseButtons.Left)
                {
                    gridViewAccountList.ClearSelection();
                }

                gridViewAccountList.SelectRow(info.RowHandle);
            }
        }

        /// <summary>
        /// Paints the default header for the check column, overlays a check box showing
        /// isCheckedAll, and marks the event handled so the grid does not paint over it.
        /// </summary>
        private void GridViewAccountList_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == gridColumnCheck)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, isCheckedAll);
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 使用该函数对显示值进行格式化
        /// </summary>
        private string FormatValueString(double dValue, bool isDisplayThousand)
        {
            // "###,0" rounds to a whole number and groups thousands; "F0" only rounds. For
            // example, 1234567.6 becomes "1,234,568" with grouping and "1234568" without, using
            // the current culture's separators.
            if (isDisplayThousand)
            {
                return dValue.ToString("###,0");
            }

            return dValue.ToString("F0");
        }

        /// <summary>
        /// 内容显示前设置单元格内容显示类型
        /// </summary>
        private void GridViewAccountList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Null and not-yet-loaded values keep the grid's default text.
            if (e.Value == null)
            {
                return;
            }

            if (e.Value is NotLoadedObject)
            {
                return;
            }

            // Follows the view model's setting; without a view model no separator is used.
            bool useThousandSeparator = ViewModel != null && ViewModel.IsDisplayThousand;

            // The net lever column shows the entity's NetLever with three decimals instead of the
            // bound sort value, so 1.23456 is shown as "1.235". The index is a data-source index,
            // checked against the view model's list before GetRowData is called.
            if (e.Column == gridColNetLeverSort)
            {
                TradeAccountInfo tradeAccountInfo = null;

                if (e.ListSourceRowIndex < ViewModel.TradeAccountInfoList.Count)
                {
                    tradeAccountInfo = GetRowData(e.ListSourceRowIndex, true);
                }

                if (tradeAccountInfo != null && tradeAccountInfo.CapitalEntity != null)
                {
                    e.DisplayText = string.Format("{0:F3}", tradeAccountInfo.CapitalEntity.NetLever);
                    return;
                }
            }

            // Money columns are shown as whole numbers. The cast requires each of these cell
            // values to be a boxed double.
            if (e.Column == gridColFutureBalance
                || e.Column == gridColAvailbaleTrade
                || e.Column == gridColTodayProfitC
                || e.Column == gridColTodayProfitS
                || e.Column == gridColFloatingProfitC
                || e.Column == gridColFloatingProfitS
                || e.Column == gridColPositionProfit
                || e.Column == gridColumnFloatProfitP
                || e.Column == gridColCloseProfit
                || e.Column == gridColCloseProfitS
                || e.Column == gridColTotalMarketValue
                || e.Column == gridColBalance
                || e.Column == gridColPreCloseBalance
                || e.Column == gridColPreBalanceS
                || e.Column == gridColAvalbaleWithdraw
                || e.Column == gridColMargin
                || e.Column == gridColFrozenMargin
                || e.Column == gridColDeposite
                || e.Column == gridColWithdraw
                || e.Column == gridColFee
                || e.Column == gridColumnOtherFee
                || e.Column == gridAmassProfit
                || e.Column == gridColOTCMarketValue
                || e.Column == gridColCashMarketValue
                || e.Column == gridColBuybackBalance
                )
            {
                e.DisplayText = FormatValueString((double)e.Value, useThousandSeparator);
                return;
            }
            // Id and investor columns are shown as plain text.
            if (e.Column == gridColTradeId || e.Column == gridColTradeInvestor)
            {
                e.DisplayText = string.Format("{0}", e.Value);
                return;
            }
        }

        private void GridViewAccountList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // In the trade id column, when the column is wider than 50 DPI-scaled units, the icon
            // is drawn at the right end of the cell and its rectangle is kept for
            // GridViewAccountList_MouseMove. No other drawing is done for this column.
            if (e.Column == gridColTradeId && e.Column.Width > Win32Helper.GetDpiAwareX(50))
            {
                // At 100% scaling, a cell at X 0 with width 120 places the icon at X 94 (0 + 120 -
                // 26), 2 units down, 25 wide and 18 high, so it spans 94 to 119.
                this.buttonRect = e.Bounds;
                this.buttonRect.X = this.buttonRect.X + this.buttonRect.Width - Win32Helper.GetDpiAwareX(26);
                this.buttonRect.Y = this.buttonRect.Y + Win32Helper.GetDpiAwareY(2);
                this.buttonRect.Width = Win32Helper.GetDpiAwareX(25);
                this.buttonRect.Height = Win32Helper.GetDpiAwareY(18);

                e.Graphics.DrawImage(Resources.NetCapital, buttonRect);
                return;
            }

            // All other custom drawing needs the row's account data.
            TradeAccountInfo tacc = GetRowData(e.RowHandle, false);
            if (tacc == null)
            {
                return;
            }

            CapitalEntity ce = tacc.CapitalEntity;
            // The local function reads ce when it is called, which happens only after the null
            // check below.
            bool GetDealWith()
            {
                return ce.PreCloseProfit == 0;
            }

            if (ce == null)
            {
                return;
            }
            // Today-profit cells are drawn by hand. The text comes from the entity's S or C field,
            // formatted with this control's thousands flag ("#,#0" turns 1234.4 into "1,234"). The
            // colour comes from the cell value, together with whether PreCloseProfit is zero. The
            // text is right-aligned with 5 units of right padding, and the default drawing is
            // suppressed.
            if (e.Column == gridColTodayProfitC || e.Column == gridColTodayProfitS)
            {
                string formatString = this.isDisplayThousand ? "#,#0" : "F0";
                string text = ((e.Column == gridColTodayProfitS) ? ce.TodayProfitS : ce.TodayProfitC).ToString(formatString);
                // Brushes are taken from a shared cache rather than created for each cell.
                SolidBrush solidBrush = (SolidBrush)BrushCaches.GetBrush(CommonHelper.DataToColor(Convert.ToDouble(e.CellValue), true, GetDealWith()));
                e.Appearance.DrawString(e.Cache, text, e.Bounds.Padding(0, 0, 5, 0), solidBrush, StringFormats.Far);
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Sets text colours: the net lever column is coloured from the entity's NetLever, and the
        /// profit columns from their own cell value, both through CommonHelper.DataToColor.
        /// </summary>
        private void GridViewAccountList_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            if (e.CellValue == null || e.CellValue is NotLoadedObject)
            {
                return;
            }

            if (e.Column == gridColNetLeverSort)
            {
                // Uses the view row handle both for the bounds check against the view model's list
                // and for GetRowData.
                if (e.RowHandle >= this.ViewModel.TradeAccountInfoList.Count)
                {
                    return;
                }

                TradeAccountInfo tradeAccountInfo = GetRowData(e.RowHandle, false);
                if (tradeAccountInfo != null && tradeAccountInfo.CapitalEntity != null)
                {
                    e.Appearance.ForeColor = CommonHelper.DataToColor(tradeAccountInfo.CapitalEntity.NetLever);
                }
            }
            else if (e.Column == gridColTodayProfitC
                || e.Column == gridColTodayProfitS
                || e.Column == gridColFloatingProfitC
                || e.Column == gridColFloatingProfitS
                || e.Column == gridColPositionProfit
                || e.Column == gridColumnFloatProfitP
                || e.Column == gridColCloseProfit
                || e.Column == gridColCloseProfitS)
            {
                // These profit cells must hold boxed doubles for the cast.
                e.Appearance.ForeColor = CommonHelper.DataToColor(((double)e.CellValue));
            }
        }

        /// <summary>
        /// 鼠标移动事件字段
        /// </summary>
        private void GridViewAccountList_MouseMove(object sender, MouseEventArgs e)
        {
            // Hides the hint whenever the mouse is outside a data cell.
            if (!gridViewAccountList.CalcHitInfo(new Point(e.X, e.Y)).InRowCell)
            {
                toolTipController1.HideHint();
                return;
            }

            // Only the X range of the last drawn icon rectangle is tested, so any row whose
            // pointer falls in that horizontal span shows the hint.
            if (e.Location.X > buttonRect.X && e.Location.X < (buttonRect.X + buttonRect.Width))
            {
                Point pt = e.Location;
                // Outside history mode, the top dock's height is added to Y before converting to
                // screen coordinates, which shifts where the hint appears.
                if (!ViewModel.IsHistory)
                {
                    pt.Y += barDockControlTop.Height;
                }
                Point screenPoint = gridControlAccountList.PointToScreen(pt);
                // The hint is shown at the pointer's converted screen position.
                toolTipController1.ShowHint("显示投资分析", screenPoint);
            }
        }

        #endregion

        #region 上下文菜单

        /// <summary>
        /// 菜单
        /// </summary>
        /// <param name="pt"></param>
        private void ShowContextMenu(Point pt)
        {
            // Rebuilds the whole menu on every call: the old links are cleared, then items are
            // added according to the hit position, the selection and the mode, and the menu pops
            // up at the given screen point.
            if (ViewModel == null)
            {
                return;
            }

            BarButtonItem barButtonComment = null;

            // Clearing drops last time's links, so items that are conditional do not linger.
            popupMenu.ItemLinks.Clear();

            // 备注
            Point ptClient = gridControlAccountList.PointToClient(pt);
            // The point is converted back to client coordinates to find the column under the menu.
            GridHitInfo info = gridControlAccountList.MainView.CalcHitInfo(ptClient) as GridHitInfo;
            if (info != null)
            {
                // The comment item is offered only over the comment column. Its handler checks
                // InRow at click time, using the hit info captured here.
                if (info.Column == gridColComment)
                {
                    barButtonComment = new BarButtonItem()
                    {
                        Name = "barButtonComment",
                        Caption = "修改注释"
                    };
                    barButtonComment.ItemClick += (o, e) =>
                    {
                        if (info.InRow)
                        {
                            ShowChgComment();
                        }
                    };
                    popupMenu.ItemLinks.Add(barButtonComment);
                }
            }

            // 信用综合查询
            TradeAccountInfo tradeAccInfo = GetFirstSelectedTradeAccountInfo();
            // Credit queries are offered only when the first selected account is a stock account.
            if (tradeAccInfo != null && tradeAccInfo.TradeAccountEntity.IsStockAccount)
            {
                barButtonComment = new BarButtonItem()
                {
                    Name = "bbiCreditComprehensiveQuery",
                    Caption = "信用综合查询"
                };
                barButtonComment.ItemClick += (o, e) =>
                {
                    ShowCreditComprehensiveQuery(tradeAccInfo);
                };
                popupMenu.ItemLinks.Add(barButtonComment);
            }

            #region TB3.0智能版本，暂时去掉此功能

            // The position adjustment item appears only when AppHelper.IsTBSmart is false.
            if (!AppHelper.IsTBSmart)
            {
                // 调仓 - 账户
                barButtonComment = new BarButtonItem
                {
                    Name = "barButtonItemTC",
                    Caption = "调仓"
                };
                barButtonComment.ItemClick += (o, e) =>
                {
                    ShowAdjustPositionPlaceOrderByAccWindow();
                };

                popupMenu.ItemLinks.Add(barButtonComment);
            }

            #endregion

            // 银期转账
            barButtonComment = new BarButtonItem
            {
                Name = "barButtonItem1",
                Caption = "转账"
            };
            // The handler reads the selection when clicked, not when the menu is built.
            barButtonComment.ItemClick += (o, e) =>
            {
                ShowBankFWindow(GetFirstSelectedTradeAccountInfo());
            };

            popupMenu.ItemLinks.Add(barButtonComment);

            // 查询详情
            barButtonComment = new BarButtonItem
            {
                Name = "bbiQueryDetail",
                Caption = "查询详情"
            };
            barButtonComment.ItemClick += (o, e) =>
            {
                ViewModel?.ShowAccountDetail();
            };
            popupMenu.ItemLinks.Add(barButtonComment);

            // 商品属性
            TradeAccountInfo tacc = GetSelectedTradeAccountInfoList().FirstOrDefault();
            // The comparison with false excludes both stock accounts and rows whose entity is
            // null.
            if (tacc != null && tacc.TradeAccountEntity?.IsStockAccount == false)
            {
                barButtonComment = new BarButtonItem
                {
                    Name = "barButtonItem2",
                    Caption = "商品属性"
                };
                barButtonComment.ItemClick += (o, e) =>
                {
                    ShowMarginRate(GetFirstSelectedTradeAccountInfo());
                };
                popupMenu.ItemLinks.Add(barButtonComment);
            }

            #region 模式

            // 模式运行
            BarSubItem barSubItem1 = new BarSubItem()
            {
                Name = "bbiPatternRun",
                Caption = "模式运行",
            };
            // Passing true starts a new group, which puts a separator before this submenu.
            popupMenu.ItemLinks.Add(barSubItem1, true);
            // 模式运行菜单
            CreatePatternMenu(barSubItem1);

            #endregion

            // 显示投资分析
            barButtonComment = new BarButtonItem()
            {
                Name = "bbiAddToPortfolioReport",
                Caption = "显示投资分析",
            };
            barButtonComment.ItemClick += (o, e) =>
            {
                ShowAddToPortfolioReport(null);
            };
            // Passing null makes the analysis cover every selected account instead of a single
            // row.
            popupMenu.ItemLinks.Add(barButtonComment, true);

            // 显示风格
            BarSubItem barSubItem = new BarSubItem()
            {
                Name = "bsiDisplayType",
                Caption = "显示风格",
            };
            popupMenu.ItemLinks.Add(barSubItem);
            // 切换显示风格
            CreateDisplayStyleMenu(barSubItem);

            #region 交易真实账户菜单

            // 插入真实账户的菜单，包括做单相关的，也包括模拟暂不支持的风控列表
            InsertRealContextMenus(popupMenu);

            #endregion

            // 千分位分隔符
            BarCheckItem barCheckItem = new BarCheckItem()
            {
                Name = "barCheckItem",
                Caption = "千分位分隔符",
                Checked = ViewModel.IsDisplayThousand
            };
            // Flips the view model flag and saves it to the global trade settings.
            // CustomColumnDisplayText reads the flag the next time cells are formatted.
            barCheckItem.ItemClick += (o, e) =>
            {
                ViewModel.IsDisplayThousand = !ViewModel.IsDisplayThousand;
                SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand = ViewModel.IsDisplayThousand;
                SysGlobals.SaveSysTradeSettings();
            };
            popupMenu.ItemLinks.Add(barCheckItem);

            // 过滤菜单
            gridViewAccountList.LoadFilterFocusedCellContextMenu(this.popupMenu, this.ViewModel.IsHistory, false, false);

            #region 登录登出相关的菜单

            // TB 交易助手状态 - 登出 || 登录
            InsertLoginOutContextMenus(popupMenu);
            #endregion

            //成组设置菜单
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);

            // 历史界面不导出
            if (!ViewModel.IsHistory)
            {
                // 导出
                BarButtonItem exportCSVBtn = new BarButtonItem()
                {
                    Name = "bbiExportCSVFile",
                    Caption = "导出",
                    ImageIndex = 3
                };
                // Export is built only outside history mode.
                exportCSVBtn.ItemClick += (o, e) =>
                {
                    ExportToCsvFile();
                };
                popupMenu.ItemLinks.Add(exportCSVBtn);
            }

            // 弹出窗口
            BarButtonItem barButtonMax = new BarButtonItem()
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F3"
            };
            // Runs the view model's zoom command and then closes the menu.
            barButtonMax.ItemClick += (o, e) =>
            {
                ViewModel.ZoomWindowCmd.Execute(null);
                HideContextMenu();
            };
            popupMenu.ItemLinks.Add(barButtonMax, true);

            // 最大化 还原
            bool isMaximize = IsMaximize || OutermostBaseUC.IsMaximize;
            // The caption depends on whether this control or its outermost container is maximised.
            barButtonMax = new BarButtonItem()
            {
                Name = "bbiMax",
                Caption = isMaximize ? "还原" : "最大化",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2"
            };
            barButtonMax.ItemClick += (o, e) =>
            {
                MaximizeOrRestore(OutermostBaseUC);
            };
            popupMenu.ItemLinks.Add(barButtonMax);

            // 上下文菜单显示
            popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// 创建模式运行菜单
        /// </summary>
        private bool CreatePatternMenu(BarSubItem bsiPatternRun)
        {
            // Asks the pattern service for capital patterns. The arguments include a style value
            // cast from an integer. One button is added per pattern, and each handler captures its
            // own pattern item. The returned flag tells whether any were found, but
            // ShowContextMenu ignores it, so the submenu may be empty.
            List<CPatternItem> patternItems = ServiceLocator.Current.GetInstance<IPatternCreatorService>()
                .GetPatternItems(false, true, NativeRuleVisualType.ERuleVisual_Capital, (NativeRuleStyleType)55, false, true);

            foreach (var patternItem in patternItems)
            {
                BarButtonItem barButtonItem = new BarButtonItem
                {
                    Name = "bbi" + patternItem.Key,
                    Caption = patternItem.StrategyName
                };
                // Each handler opens the order window for the selected accounts with this pattern.
                barButtonItem.ItemClick += (a, b) =>
                {
                    ShowModePlaceOrderWindow(patternItem);
                };

                bsiPatternRun.ItemLinks.Add(barButtonItem);
            }

            return patternItems.Count > 0;
        }

        /// <summary>
        /// 显示模式下单窗口
        /// </summary>
        private void ShowModePlaceOrderWindow(CPatternItem patternItem)
        {
            // Gathers the trade account ids of the selected rows, skipping rows without one. If
            // none remain, the user is told to select an account and nothing opens.
            var lstAccounts = new List<NativeTradeAccountID>();
            foreach (var tradeAccInfo in GetSelectedTradeAccountInfoList())
            {
                var tradeAcc = tradeAccInfo?.TradeAccountEntity?.GetTradeAccount();
                if (tradeAcc != null)
                {
                    lstAccounts.Add(tradeAcc);
                }
            }

            if (lstAccounts.Count < 1)
            {
                MessageBox.Show("请选择帐户！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Opens the pattern order window on the main form with an empty code list, the chosen
            // accounts and the pattern.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowModePlaceOrderWindow(AppHelper.MainForm, new List<NativeCodeID>(), lstAccounts, patternItem, true);
        }

        /// <summary>
        /// 创建显示风格菜单
        /// </summary>
        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            // 恢复当前风格字段默认布局
            var barButtonItem = new BarButtonItem()
            {
                Caption = "恢复当前风格字段默认布局"
            };
            // The restore item comes first in the submenu and resets the current style's layout.
            barButtonItem.ItemClick += (object o, ItemClickEventArgs eventArgs) =>
            {
                RestoreDisplayLayout();
            };

            bsiDisplayType.ItemLinks.Add(barButtonItem);

            // 默认
            AddDisplayType(EDisplayType.Normal);

            // 资管、资产管理
            bool isShowCommFuncPanel = !BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo);
            // A broker flag decides whether the Futures, FuturesS and Common styles are offered;
            // Normal and Stocks are always added.
            if (isShowCommFuncPanel)
            {
                AddDisplayType(EDisplayType.Futures);
                AddDisplayType(EDisplayType.FuturesS);
            }

            // 交易风格
            AddDisplayType(EDisplayType.Stocks);

            // 风控
            if (isShowCommFuncPanel)
            {
                AddDisplayType(EDisplayType.Common);
            }

            // Reuses the cached item for a type, or creates it once with a click handler that
            // calls SelectDisplayType. The item is linked into the submenu and checked if it
            // matches the view model's current display type.
            void AddDisplayType(EDisplayType type)
            {
                BarCheckItem barCheckItem = null;
                // Reusing the cached item keeps a second click handler from being attached when
                // the menu is rebuilt.
                if (htDisplayItem.ContainsKey(type))
                {
                    barCheckItem = htDisplayItem[type];
                }
                else
                {
                    barCheckItem = new BarCheckItem
                    {
                        Name = string.Format("barCheckItemType{0}", type),
                        Caption = (type as System.Enum).GetDesciption()
                    };

                    barCheckItem.ItemClick += (object o, ItemClickEventArgs e) =>
                    {
                        SelectDisplayType(type);
                    };
                    htDisplayItem.Add(type, barCheckItem);
                }

                // 第一个菜单项分割线
                if (type == EDisplayType.Normal)
                {
                    // Normal starts a new group, putting a separator between the restore item and
                    // the style items.
                    bsiDisplayType.ItemLinks.Add(barCheckItem, true);
                }
                else
                {
                    bsiDisplayType.ItemLinks.Add(barCheckItem);
                }

                // 实时行情显示类型
                barCheckItem.Checked = ViewModel?.DisplayType == type;
            }

            return bsiDisplayType;
        }

        /// <summary>
        /// 显示下单窗口
        /// </summary>
        private void ShowAdjustPositionPlaceOrderByAccWindow()
        {
            // Collects the trade account ids of the selected rows. The window opens even when the
            // list is empty.
            List<NativeTradeAccountID> lstAccounts = new List<NativeTradeAccountID>();
            foreach (TradeAccountInfo tradeAccountInfo in GetSelectedTradeAccountInfoList())
            {
                if (tradeAccountInfo != null
                    && tradeAccountInfo.TradeAccountEntity != null
                    && tradeAccountInfo.TradeAccountEntity.GetTradeAccount() != null)
                {
                    lstAccounts.Add(tradeAccountInfo.TradeAccountEntity.GetTradeAccount());
                }
            }
            // Passes this control as the window owner.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAdjustPlaceOrderByAccWindow(this, lstAccounts);
        }

        /// <summary>
        /// 显示投资分析
        /// </summary>
        private void ShowAddToPortfolioReport(TradeAccountInfo info)
        {
            // Builds the account list either from the given row or from the selection, with
            // duplicates removed. Each account's trade user is then checked: one with no ComdId
            // counts as unbound, and otherwise the analysis privilege is queried. Privilege
            // failures are reported first and stop the call, then unbound accounts do the same;
            // only when both lists are empty does the report open.
            List<NativeTradeAccountID> lstAccount = new List<NativeTradeAccountID>();
            if (info != null)
            {
                var tradeaccount = info.TradeAccountEntity?.GetTradeAccount();
                if (tradeaccount != null)
                {
                    lstAccount.Add(tradeaccount);
                }
            }
            else
            {
                foreach (var tradeAccInfo in GetSelectedTradeAccountInfoList())
                {
                    var accountID = tradeAccInfo?.TradeAccountEntity?.GetTradeAccount();
                    // Duplicates are detected with Equals, so two selected rows that share an
                    // account add it once.
                    if (accountID != null && !lstAccount.Exists(c => c.Equals(accountID)))
                    {
                        lstAccount.Add(accountID);
                    }
                }
            }

            // With no usable account, nothing is shown.
            if (lstAccount.Count < 1)
            {
                return;
            }

            List<NativeTradeAccountID> noBoundAccountIDs = new List<NativeTradeAccountID>();
            List<NativeTradeAccountID> noPrivilegeAccountIDs = new List<NativeTradeAccountID>();
            foreach (var c in lstAccount)
            {
                // The lookup needs the view model's SourceMode to have a value.
                var tu = TradeUserData.GetTradeUser(c.userId, viewModel.SourceMode.Value);
                if (string.IsNullOrEmpty(tu?.ComdId))
                {
                    noBoundAccountIDs.Add(c);
                    continue;
                }
                // ComdId must parse as an integer here.
                var comdid = int.Parse(tu.ComdId);
                ZenleTec.Services.Model.Authen.PrivilegeQryResult authResult = AuthenService.Instance.QryTradeAccountPrivilege(c.tradeId, comdid, NativePrivilegeType.PSA_ACCOUNTANALYSIS, false);
                if (!authResult.Enable)
                {
                    noPrivilegeAccountIDs.Add(c);
                }
            }

            // When both kinds of problem exist, the missing privilege is reported and the unbound
            // accounts are not.
            if (noPrivilegeAccountIDs.Count > 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, $"账户：{string.Join(", ", noPrivilegeAccountIDs.Select(c => c.tradeId))} 无交易投资分析权限");
                // The no-permission prompt uses the first unprivileged account's trade user,
                // looked up without a source mode.
                TradeUserEntity tradeUser = TradeUserData.GetTradeUser(noPrivilegeAccountIDs[0].userId);
                ServiceLocator.Current.GetInstance<IModuleService>().ShowNoPermissionPrompt(false, NativePrivilegeType.PSA_ACCOUNTANALYSIS, tradeUser?.ComdId, tradeUser?.LogInUser, -1);
                return;
            }

            if (noBoundAccountIDs.Count > 0)
            {
                MessageBox.Show($"账户：{string.Join(", ", noBoundAccountIDs.Select(c => c.tradeId))} 未绑定", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Opens the report for all checked accounts with an empty code list, in the view
            // model's source mode.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNewPortfolioReportImportData(lstAccount, new List<NativeCodeID>(), viewModel.SourceMode.Value);
        }

        /// <summary>
        /// 显示修改注释
        /// </summary>
        private void ShowChgComment()
        {
            // Edits the focused row, which is not necessarily the row under the right-click.
            TradeAccountInfo tradeAccountInfo = GetRowData(gridViewAccountList.FocusedRowHandle, false);
            if (this.ViewModel == null || tradeAccountInfo == null)
            {
                return;
            }

            // The dialog starts with the account's current comment.
            ChgComment cg = new ChgComment(tradeAccountInfo.TradeAccountEntity.Comment);
            using (Form form = FormHelper.CreateUserControlForm(cg, this.FindForm(), true))
            {
                // Fixed height for the comment dialog.
                form.Height = 150; // 设置窗体高度
                form.Text = "修改账户注释";
                form.ShowInTaskbar = false;

                // On OK the entity's comment is updated, then the stored comment list is updated
                // in place or given a new entry for this account, saved, and handed back to the
                // data center.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    tradeAccountInfo.TradeAccountEntity.Comment = cg.Comment;

                    var accountComments = DataManager.Instance.DataCenter.TradeAccountData.GetAccountComments();

                    // Entries are matched by trade account id with Equals.
                    var existAccountComment = accountComments.Find(it => it.TradeAccountID.Equals(tradeAccountInfo.TradeAccountEntity.GetTradeAccount()));
                    if (existAccountComment != null)
                    {
                        existAccountComment.Comment = tradeAccountInfo.TradeAccountEntity.Comment;
                    }
                    else
                    {
                        accountComments.Add(new AccountComment
                        {
                            TradeAccountID = tradeAccountInfo.TradeAccountEntity.GetTradeAccount(),
                            Comment = tradeAccountInfo.TradeAccountEntity.Comment
                        });
                    }

                    // The list is saved first and then set back on the data center.
                    CommonHelper.SaveAccountComment(accountComments);

                    DataManager.Instance.DataCenter.TradeAccountData.SetAccoutComments(accountComments);
                }
            }
        }

        /// <summary>
        /// 获得需要调仓的账户列表
        /// </summary>
        private void SetAdjustPositionTradeAccounts()
        {
            List<NativeTradeAccountID> adjustPositionTradeAccounts = new List<NativeTradeAccountID>();
            foreach (TradeAccountInfo tradeAccountInfo in GetSelectedTradeAccountInfoList())
            {
                if (tradeAccountInfo != null
                    && tradeAccountInfo.TradeAccountEntity != null
                    && tradeAccountInfo.TradeAccountEntity.GetTradeAccount() != null)
                {
                    adjustPositionTradeAccounts.Add(tradeAccountInfo.TradeAccountEntity.GetTradeAccount());
                }
            }
        }
        #endregion

        #region 表格字段显示切换控制

        /// <summary>
        /// Also the messenger callback for display-type broadcasts. The type is stored on the view
        /// model and the layout reloaded, so columns follow that type's layout.
        /// </summary>
        public void SetDisplayType(EDisplayType displayType)
        {
            // Throws if ViewModel is null.
            this.ViewModel.DisplayType = displayType;
            LoadLayoutConfig();
        }

        /// <summary>
        /// 选择显示类型按钮事件
        /// </summary>
        /// <param name="displayType"></param>
        private void SelectDisplayType(EDisplayType displayType)
        {
            // Applies the type here, broadcasts it to the other data lists, saves the trade
            // settings and stores the grid layout.
            SetDisplayType(displayType);
            Messenger.Default.Send(displayType, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
            SysGlobals.SaveSysTradeSettings();

            //保存用户的布局文件
            DevWfHelper.SaveGridControlLayout(gridControlAccountList);
        }

        /// <summary>
        /// Hides every column and then shows the chosen ones left to right, with index advancing by
        /// one per column. The check column is at 0, the id at 1 and the investor at 2; in history
        /// mode the trading day takes 3 and every later column moves one place right.
        /// </summary>
        private void SetNormalDisplayType()
        {
            // 先隐藏全部
            gridViewAccountList.HideGridAllColumns();

            // 再显示指定字段
            int index = 0;
            gridColumnCheck.SetGridColVisible(index++);

            gridColTradeId.SetGridColVisible(index++);
            gridColTradeInvestor.SetGridColVisible(index++);

            // 历史界面多个交易日期
            if (ViewModel.IsHistory)
            {
                gridTradingDay.SetGridColVisible(index++);
            }

            // This overload also sets the column caption for this style.
            gridColBalance.SetGridColVisible(index++, "动态权益");
            gridColAvailbaleTrade.SetGridColVisible(index++);
            gridColCloseProfit.SetGridColVisible(index++, "平仓盈亏");
            gridColPositionProfit.SetGridColVisible(index++, "浮动盈亏");
            gridColRisk.SetGridColVisible(index++);
            gridColDeposite.SetGridColVisible(index++);
            gridColWithdraw.SetGridColVisible(index++);
            gridColFee.SetGridColVisible(index++);
        }

        /// <summary>
        /// Stock style always shows the trading day, and renames several columns, such as balance
        /// to total assets.
        /// </summary>
        private void SetStockDisplayType()
        {
            // 先隐藏全部
            gridViewAccountList.HideGridAllColumns();

            // 再显示指定字段
            int index = 0;

            gridColumnCheck.SetGridColVisible(index++);

            gridColTradeId.SetGridColVisible(index++);
            gridColTradeInvestor.SetGridColVisible(index++);

            gridTradingDay.SetGridColVisible(index++);

            gridColBalance.SetGridColVisible(index++, "总资产");
            gridColTodayProfitC.SetGridColVisible(index++, "当日盈亏");

            gridColTotalMarketValue.SetGridColVisible(index++, "股票市值");

            gridColCapitalBalance.SetGridColVisible(index++);
            gridColAvailbaleTrade.SetGridColVisible(index++);

            gridColRiskStock.SetGridColVisible(index++);
            gridColPositionProfit.SetGridColVisible(index++, "持股盈亏");

            gridColumnFillAmount.SetGridColVisible(index++);

            gridColPosLever.SetGridColVisible(index++);

            gridColAvalbaleWithdraw.SetGridColVisible(index++);
            gridColOTCMarketValue.SetGridColVisible(index++);
            gridColCashMarketValue.SetGridColVisible(index++);
            gridColBuybackBalance.SetGridColVisible(index++);
            gridAmassProfit.SetGridColVisible(index++);

            gridColFrozenMargin.SetGridColVisible(index++, "冻结资金");

            gridColDeposite.SetGridColVisible(index++);
            gridColWithdraw.SetGridColVisible(index++);
            gridColFee.SetGridColVisible(index++);
        }

        /// <summary>
        /// isClose picks the C-variant columns; otherwise the S-variant columns are used. In each
        /// branch, the other variant's column is given index -1 and a caption instead of a running
        /// position, so index does not advance for it.
        /// </summary>
        private void SetFuturesDisplayType(bool isClose)
        {
            // 先隐藏全部
            gridViewAccountList.HideGridAllColumns();

            // 再显示指定字段
            int index = 0;

            gridColumnCheck.SetGridColVisible(index++);

            gridColTradeId.SetGridColVisible(index++);
            gridColTradeInvestor.SetGridColVisible(index++);

            // 历史界面多个交易日期
            if (ViewModel.IsHistory)
            {
                gridTradingDay.SetGridColVisible(index++);
            }

            if (isClose)
            {
                gridColFutureBalance.SetGridColVisible(index++);
                // Given -1 with its caption, so it takes no position in the running order.
                gridColBalance.SetGridColVisible(-1, "动态权益");
                gridColTodayProfitC.SetGridColVisible(index++, "当日盈亏C");
            }
            else
            {
                gridColBalance.SetGridColVisible(index++, "动态权益");
                gridColTodayProfitC.SetGridColVisible(-1, "当日盈亏C");
                gridColTodayProfitS.SetGridColVisible(index++);
            }

            gridColNetLeverSort.SetGridColVisible(index++);
            gridColTotalLever.SetGridColVisible(index++);
            gridColRisk.SetGridColVisible(index++);
            gridColAvailbaleTrade.SetGridColVisible(index++);
            gridColumnFillAmount.SetGridColVisible(index++);

            gridColTotalMarketValue.SetGridColVisible(index++, "总市值");
            // Close mode shows the C floating profit, the per-trade profit columns and the
            // previous close balance; the other mode shows the S columns and the previous balance.
            if (isClose)
            {
                gridColFloatingProfitC.SetGridColVisible(index++);
                gridColPositionProfit.SetGridColVisible(index++, "逐笔盈亏");
                gridColCloseProfit.SetGridColVisible(index++, "逐笔平仓盈亏");
                gridColPreCloseBalance.SetGridColVisible(index++);
            }
            else
            {
                gridColFloatingProfitS.SetGridColVisible(index++, "当日浮动盈亏S");
                gridColPositionProfit.SetGridColVisible(-1, "逐笔盈亏");
                gridColCloseProfitS.SetGridColVisible(index++, "平仓盈亏S");
                gridColPreBalanceS.SetGridColVisible(index++);
            }

            gridColAvalbaleWithdraw.SetGridColVisible(index++);
            gridColMargin.SetGridColVisible(index++);
            gridColFrozenMargin.SetGridColVisible(index++, "冻结保证金");

            gridColDeposite.SetGridColVisible(index++);
            gridColWithdraw.SetGridColVisible(index++);
            gridColFee.SetGridColVisible(index++);
            gridColComment.SetGridColVisible(index++);
        }

        private void SetCommonDisplayType()
        {
            
        }

        #endregion

        #region 布局

        /// <summary>
        /// 显示信用综合查询窗口
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        public void ShowCreditComprehensiveQuery(TradeAccountInfo tradeAccountInfo)
        {
            // Accounts at a simulator broker are refused with a message.
            if (TradeUserData.IsBrokerSimulator(tradeAccountInfo.TradeUserEntity.Broker))
            {
                System.Windows.Forms.MessageBox.Show("本地模拟账户不支持:信用综合查询", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The query control is built for this account's trade account id.
            var creditComprehensiveQuery = new CreditComprehensiveQuery(tradeAccountInfo.TradeAccountEntity.GetTradeAccount());

            // A fixed-size modal dialog owned by the main form and centred on screen.
            var fo = new FormOptions("信用综合查询")
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                Owner = AppHelper.MainForm,
                FormSize = creditComprehensiveQuery.Size,
                StartPosition = FormStartPosition.CenterScreen
            };

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(creditComprehensiveQuery, fo);
        }

        /// <summary>
        /// 显示银期转账窗口
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        public void ShowBankFWindow(TradeAccountInfo tradeAccountInfo)
        {
            // The transfer control receives the row info as given, and is shown as a modal dialog
            // owned by this control's form.
            var bankFuturesTransfer = new BankFuturesTransfer(tradeAccountInfo);

            FormOptions fo = new FormOptions("银期转账")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = bankFuturesTransfer.Size,

                Owner = base.Form
            };

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(bankFuturesTransfer, fo);
        }

        public void ShowMarginRate(TradeAccountInfo tradeAccountInfo)
        {
            // Nothing happens when no account is selected.
            if (tradeAccountInfo == null)
            {
                return;
            }

            // A new window is built only if none exists or the old one was disposed. Otherwise the
            // existing control is pointed at this account, restored if minimised, shown and
            // activated.
            if (formMarginRate == null || formMarginRate.IsDisposed)
            {
                marginRate = new MarginRate(tradeAccountInfo.TradeAccountEntity?.GetTradeAccount());
                var fo = new FormOptions(marginRate.Text)
                {
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    FormSize = marginRate.Size
                };
                formMarginRate = ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(marginRate, fo);
            }
            else
            {
                // Retargets the existing control instead of opening a second window.
                marginRate?.ViewModel?.SelectTradeAcc(tradeAccountInfo.TradeAccountEntity?.GetTradeAccount());
                // A minimised window would otherwise stay minimised after Show and Activate.
                if (formMarginRate.WindowState == FormWindowState.Minimized)
                {
                    formMarginRate.WindowState = FormWindowState.Normal;
                }
                formMarginRate.Show();
                formMarginRate.Activate();
            }
        }

        public void ShowPositionList(TradeAccountInfo tradeAccountInfo)
        {
            if (tradeAccountInfo == null || tradeAccountInfo.TradeAccountEntity == null)
            {
                return;
            }

            // A fresh position list each time, filtered to this account through ChoseTradeAccount,
            // opened as a form and followed by closing the context menu.
            PositionList pl = new PositionList();
            pl.ViewModel.ChoseTradeAccount = tradeAccountInfo.TradeAccountEntity.GetTradeAccount();
            FormHelper.ShowForm(pl.ModuleItemInfo, pl, base.Form);
            HideContextMenu();
        }

        public void ShowOrderList(TradeAccountInfo tradeAccountInfo)
        {
            if (tradeAccountInfo == null || tradeAccountInfo.TradeAccountEntity == null)
            {
                return;
            }

            // Same pattern as ShowPositionList, for orders.
            OrderList ol = new OrderList();
            ol.ViewModel.ChoseTradeAccount = tradeAccountInfo.TradeAccountEntity.GetTradeAccount();
            FormHelper.ShowForm(ol.ModuleItemInfo, ol, base.Form);
            HideContextMenu();
        }

        public void ShowTradeList(TradeAccountInfo tradeAccountInfo)
        {
            if (tradeAccountInfo == null || tradeAccountInfo.TradeAccountEntity == null)
            {
                return;
            }

            // Same pattern as ShowPositionList, for trades.
            TradeList tl = new TradeList();
            tl.ViewModel.ChoseTradeAccount = tradeAccountInfo.TradeAccountEntity.GetTradeAccount();
            FormHelper.ShowForm(tl.ModuleItemInfo, tl, base.Form);
            HideContextMenu();
        }

        public void ShowComprehensiveQuery(TradeAccountInfo tradeAccountInfo)
        {
            if (this.ViewModel == null || tradeAccountInfo == null)
            {
                return;
            }

            // Passes the account id to the module service's comprehensive query.
            NativeTradeAccountID tradeAccount = tradeAccountInfo.TradeAccountEntity.GetTradeAccount();
            ServiceLocator.Current.GetInstance<IModuleService>().ShowComprehensiveQuery(tradeAccount);
        }

        public void HideContextMenu()
        {
            // Used after menu actions that open another window.
            popupMenu.HidePopup();
        }

        public void ExportToCsvFile()
        {
            // Cell customisation formats each exported value; the file is named from the control's
            // Title.
            CsvExportOptionsEx exportOptions = new CsvExportOptionsEx();
            exportOptions.CustomizeCell += new DevExpress.Export.CustomizeCellEventHandler(ExportOptions_CustomizeCell);
            gridControlAccountList.ExportCSVFile(exportOptions, this.Title);
        }

        private void ExportOptions_CustomizeCell(DevExpress.Export.CustomizeCellEventArgs e)
        {
            // Headers and other areas are exported unchanged.
            if (e.AreaType != DevExpress.Export.SheetAreaType.DataArea)
            {
                return;
            }

            var _column = e as DevExpress.Export.CustomizeCellEventArgsExtended;
            // The check column is recognised by header caption and exported as empty.
            if (null != _column && _column.Column.Header == gridColumnCheck.Caption)
            {
                e.Value = null;
                e.Handled = true;
                return;
            }

            // Dates are formatted to yyyy-MM-dd, parsed back, then reformatted. A parse failure
            // leaves MinValue, which is exported as empty, as is 1970-01-01; for example, a
            // trading day of 2 March with any time is written as its date alone.
            if (e.ColumnFieldName == "CapitalEntity.TradingDay" || e.ColumnFieldName == "CapitalEntity.StartDate")
            {
                DateTime datetime;
                DateTime.TryParse(String.Format("{0:yyyy-MM-dd}", e.Value), out datetime);
                if (datetime == DateTime.MinValue || datetime.Date == new DateTime(1970, 1, 1))
                {
                    e.Value = String.Empty;
                }
                else
                {
                    e.Value = string.Format("{0:yyyy-MM-dd}", datetime);
                }
                e.Handled = true;
                return;
            }
            else if (e.ColumnFieldName == "CapitalEntity.Risk" || e.ColumnFieldName == "CapitalEntity.ProfitRatio")
            {
                // Percent format: 0.1234 becomes 12.34 with the current culture's percent sign.
                e.Value = String.Format("{0:P}", e.Value);
                e.Handled = true;
                return;
            }
            else if (e.ColumnFieldName == "CapitalEntity.PreCloseProfit" || e.ColumnFieldName == "CapitalEntity.TotalLever" || e.ColumnFieldName == "CapitalEntity.NetAbsLever")
            {
                // Three decimals, so 1.23456 becomes "1.235".
                e.Value = String.Format("{0:F3}", e.Value);
                e.Handled = true;
                return;
            }
            else if (e.ColumnFieldName == "CapitalEntity.NetLeverSort")
            {
                // Like the screen, the NetLeverSort column exports the entity's NetLever, read by
                // data-source row index from the view model's list.
                double netLever = this.ViewModel.TradeAccountInfoList[e.DataSourceRowIndex].CapitalEntity.NetLever;
                e.Value = String.Format("{0:F3}", netLever);
                e.Handled = true;
                return;
            }

            // All other data cells get two decimals, so 12.5 becomes "12.50"; non-numeric values
            // pass through the format unchanged.
            e.Value = String.Format("{0:F2}", e.Value);
            e.Handled = true;
        }

        #endregion

        #region IAccountList 实现（资金账户的导航，数据绑定，频率统计报表）

        /// <summary>
        /// 导航到指定数据行
        /// </summary>
        /// <param name="data">待导航的数据</param>
        public void ScrollGridToDataRow(Object data)
        {
        }

        /// <summary>
        /// 切换指定指定列的显示状态
        /// </summary>
        /// <param name="columnName">列名称</param>
        public void SwitchColumnVisible(String columnName)
        {
        }

        /// <summary>
        /// 恢复默认布局(开放给收藏管理器，及外部调用)
        /// </summary>
        public void RestoreDefaultLayout()
        {
        }

        /// <summary>
        /// 切换千分位是否显示
        /// </summary>
        /// <param name="isDisplayThousand">表示是否显示千分位的bool量</param>
        public void ChangeDisplayThousand(bool isDisplayThousand)
        {
            // Kept for CustomDrawCell; the rest of this method changes only footer formats.
            this.isDisplayThousand = isDisplayThousand;

            string displayFormat = isDisplayThousand ? "{0:###,0}" : "{0:F0}";

            // Footer totals on the money columns follow the same choice, so 1234567.6 shows as
            // "1,234,568" or "1234568".
            gridColFutureBalance.SummaryItem.DisplayFormat = displayFormat;
            gridColTodayProfitC.SummaryItem.DisplayFormat = displayFormat;
            gridColTodayProfitS.SummaryItem.DisplayFormat = displayFormat;
            gridColAvailbaleTrade.SummaryItem.DisplayFormat = displayFormat;
            gridColFloatingProfitC.SummaryItem.DisplayFormat = displayFormat;
            gridColFloatingProfitS.SummaryItem.DisplayFormat = displayFormat;
            gridColPositionProfit.SummaryItem.DisplayFormat = displayFormat;
            gridColCloseProfit.SummaryItem.DisplayFormat = displayFormat;
            gridColCloseProfitS.SummaryItem.DisplayFormat = displayFormat;
            gridColTotalMarketValue.SummaryItem.DisplayFormat = displayFormat;
            gridColBalance.SummaryItem.DisplayFormat = displayFormat;
            gridColPreCloseBalance.SummaryItem.DisplayFormat = displayFormat;
            gridColPreBalanceS.SummaryItem.DisplayFormat = displayFormat;
            gridColAvalbaleWithdraw.SummaryItem.DisplayFormat = displayFormat;
            gridColMargin.SummaryItem.DisplayFormat = displayFormat;
            gridColFrozenMargin.SummaryItem.DisplayFormat = displayFormat;
            gridColDeposite.SummaryItem.DisplayFormat = displayFormat;
            gridColWithdraw.SummaryItem.DisplayFormat = displayFormat;
            gridColFee.SummaryItem.DisplayFormat = displayFormat;
            gridColumnOtherFee.SummaryItem.DisplayFormat = displayFormat;
            gridColOTCMarketValue.SummaryItem.DisplayFormat = displayFormat;
            gridColCashMarketValue.SummaryItem.DisplayFormat = displayFormat;
            gridColBuybackBalance.SummaryItem.DisplayFormat = displayFormat;
            gridAmassProfit.SummaryItem.DisplayFormat = displayFormat;
        }

        protected TradeAccountInfo GetFirstSelectedTradeAccountInfo()
        {
            // The first selected row, or null when nothing is selected.
            return GetSelectedTradeAccountInfoList().FirstOrDefault();
        }

        /// <summary>
        /// 获取列表中被选中的资金账户信息列表
        /// </summary>
        public List<TradeAccountInfo> GetSelectedTradeAccountInfoList()
        {
            var tradeAccountInfoList = new List<TradeAccountInfo>();
            // Returns an empty list rather than null when there is no view model.
            if (ViewModel == null)
            {
                return tradeAccountInfoList;
            }

            var selectedTradeAccountType = ViewModel.SelectedTradeAccDisplayType;

            // Only Grid mode returns rows, taken from the view's selected row handles; ListItem
            // mode returns an empty list.
            switch (selectedTradeAccountType)
            {
                case TradeAccDisplayType.Grid:
                    {
                        foreach (int index in gridViewAccountList.GetSelectedRows())
                        {
                            TradeAccountInfo tradeAccInfo = GetRowData(index, false);
                            if (tradeAccInfo != null)
                            {
                                tradeAccountInfoList.Add(tradeAccInfo);
                            }
                        }
                    }
                    break;
                case TradeAccDisplayType.ListItem:
                    break;
            }

            return tradeAccountInfoList;
        }

        public void UsedOnTacticRunManager(bool used)
        {
            // Ignored when there is no view model.
            if (this.ViewModel != null)
            {
                this.ViewModel.UsedOnTacticRunManager = used;
            }
        }

        //自定义总计
        private void GridViewAccountList_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            // Only the final step of a total summary is handled; the value the grid accumulated is
            // replaced by the view model's precomputed total for that field.
            if (!e.IsTotalSummary)
                return;
            if (e.SummaryProcess != DevExpress.Data.CustomSummaryProcess.Finalize)
                return;
            // No view model or no summary leaves the grid's own total.
            var totalData = this.ViewModel == null ? null : this.ViewModel.AccountListSummary;
            if (totalData == null)
                return;
            // 根据字段名，取自定义的列表中的合计项目值的Sum
            switch ((e.Item as DevExpress.XtraGrid.GridColumnSummaryItem).FieldName)
            {
                case "TradeId":
                    e.TotalValue = totalData.TradeId;
                    break;
                case "TradeAccountEntity.TradeId":
                    e.TotalValue = totalData.TradeAccountEntity.TradeId;
                    break;
                case "CapitalEntity.FutureBalance":
                    e.TotalValue = totalData.CapitalEntity.FutureBalance;
                    break;
                case "CapitalEntity.Balance":
                    e.TotalValue = totalData.CapitalEntity.Balance;
                    break;
                // The sort column's total is taken from NetLever, matching how the cells display
                // it.
                case "CapitalEntity.NetLeverSort":
                    e.TotalValue = totalData.CapitalEntity.NetLever;
                    break;
                case "CapitalEntity.PreCloseProfit":
                    e.TotalValue = totalData.CapitalEntity.PreCloseProfit;
                    break;
                case "CapitalEntity.CloseProfit":
                    e.TotalValue = totalData.CapitalEntity.CloseProfit;
                    break;
                case "CapitalEntity.CloseProfitO":
                    e.TotalValue = totalData.CapitalEntity.CloseProfitO;
                    break;
                case "CapitalEntity.TodayProfitC":
                    e.TotalValue = totalData.CapitalEntity.TodayProfitC;
                    break;
                case "CapitalEntity.TodayProfitS":
                    e.TotalValue = totalData.CapitalEntity.TodayProfitS;
                    break;
                case "CapitalEntity.TotalLever":
                    e.TotalValue = totalData.CapitalEntity.TotalLever;
                    break;
                case "CapitalEntity.Risk":
                    e.TotalValue = totalData.CapitalEntity.Risk;
                    break;
                case "CapitalEntity.AvailbaleTrade":
                    e.TotalValue = totalData.CapitalEntity.AvailbaleTrade;
                    break;
                case "CapitalEntity.TodayFloatingProfit":
                    e.TotalValue = totalData.CapitalEntity.TodayFloatingProfit;
                    break;
                case "CapitalEntity.PositionProfit":
                    e.TotalValue = totalData.CapitalEntity.PositionProfit;
                    break;
                case "CapitalEntity.NetValue":
                    e.TotalValue = totalData.CapitalEntity.NetValue;
                    break;
                case "CapitalEntity.TotalMarketValue":
                    e.TotalValue = totalData.CapitalEntity.TotalMarketValue;
                    break;
                case "CapitalEntity.NetMarketValue":
                    e.TotalValue = totalData.CapitalEntity.NetMarketValue;
                    break;
                case "CapitalEntity.NetAbsLever":
                    e.TotalValue = totalData.CapitalEntity.NetAbsLever;
                    break;
                case "CapitalEntity.PreCloseBalance":
                    e.TotalValue = totalData.CapitalEntity.PreCloseBalance;
                    break;
                case "CapitalEntity.PreBalance":
                    e.TotalValue = totalData.CapitalEntity.PreBalance;
                    break;
                case "CapitalEntity.AvalbaleWithdraw":
                    e.TotalValue = totalData.CapitalEntity.AvalbaleWithdraw;
                    break;
                case "CapitalEntity.Margin":
                    e.TotalValue = totalData.CapitalEntity.Margin;
                    break;
                case "CapitalEntity.FrozenMargin":
                    e.TotalValue = totalData.CapitalEntity.FrozenMargin;
                    break;
                case "CapitalEntity.Deposite":
                    e.TotalValue = totalData.CapitalEntity.Deposite;
                    break;
                case "CapitalEntity.Withdraw":
                    e.TotalValue = totalData.CapitalEntity.Withdraw;
                    break;
                case "CapitalEntity.Fee":
                    e.TotalValue = totalData.CapitalEntity.Fee;
                    break;
                case "CapitalEntity.OtherFee":
                    e.TotalValue = totalData.CapitalEntity.OtherFee;
                    break;
                case "CapitalEntity.CapitalBalance":
                    e.TotalValue = totalData.CapitalEntity.CapitalBalance;
                    break;
                case "CapitalEntity.OTCMarketValue":
                    e.TotalValue = totalData.CapitalEntity.OTCMarketValue;
                    break;
                case "CapitalEntity.CashMarketValue":
                    e.TotalValue = totalData.CapitalEntity.CashMarketValue;
                    break;
                case "CapitalEntity.BuybackBalance":
                    e.TotalValue = totalData.CapitalEntity.BuybackBalance;
                    break;
                case "CapitalEntity.AmassProfit":
                    e.TotalValue = totalData.CapitalEntity.AmassProfit;
                    break;
                case "CapitalEntity.FillAmount":
                    e.TotalValue = totalData.CapitalEntity.FillAmount;
                    break;
                case "CapitalEntity.FloatProfitC":
                    e.TotalValue = totalData.CapitalEntity.FloatProfitC;
                    break;
                case "CapitalEntity.FloatProfitO":
                    e.TotalValue = totalData.CapitalEntity.FloatProfitO;
                    break;
                case "CapitalEntity.FloatProfitP":
                    e.TotalValue = totalData.CapitalEntity.FloatProfitP;
                    break;
                case "CapitalEntity.FloatProfitS":
                    e.TotalValue = totalData.CapitalEntity.FloatProfitS;
                    break;
                case "CapitalEntity.PosLever":
                    e.TotalValue = totalData.CapitalEntity.PosLever;
                    break;
                case "CapitalEntity.RiskStock":
                    e.TotalValue = totalData.CapitalEntity.RiskStock;
                    break;
                default:
                    break;
            }
            // Double totals are passed through ConvertDoubleValue before display; fields not
            // listed above keep the grid's value.
            if (e.TotalValue is double)
            {
                e.TotalValue = CommonHelper.ConvertDoubleValue((double)e.TotalValue);
            }
        }

        //主视图的Tips查阅
        private void MainGvTool_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Column tooltips appear only over a header; anywhere else the hint is hidden.
            GridHitInfo hi = gridViewAccountList.CalcHitInfo(e.ControlMousePosition);
            if (null == hi.Column || GridHitTest.Column != hi.HitTest)
            {
                MainGvTool.HideHint();
                return;
            }
            // The tip text is looked up by the column's field name in the view model's explanation
            // dictionary.
            e.Info = new ToolTipControlInfo(hi.Column, ClientHelper.GetChineseTips(this.ViewModel.ChineseExplaineDic, hi.Column.FieldName));
        }

        /// <summary>
        /// 此处用于显示列合计的小数位数，需要与活动web站点一致
        /// </summary>
        private void GridViewAccountList_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            // Rewrites the footer text from the view model's total, formatted by the column's
            // summary item. Its field list mirrors GridViewAccountList_CustomSummaryCalculate, so
            // a new summed column needs a case in both.
            var total = this.ViewModel == null ? null : this.ViewModel.AccountListSummary;
            if (total == null)
                return;
            switch (e.Column.FieldName)
            {
                case "TradeId":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.TradeId, true);
                    break;
                case "TradeAccountEntity.TradeId":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.TradeAccountEntity.TradeId, true);
                    break;
                case "CapitalEntity.FutureBalance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FutureBalance, true);
                    break;
                case "CapitalEntity.Balance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Balance, true);
                    break;
                // As in the summary calculation, the sort column shows NetLever.
                case "CapitalEntity.NetLeverSort":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.NetLever, true);
                    break;
                case "CapitalEntity.PreCloseProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.PreCloseProfit, true);
                    break;
                case "CapitalEntity.CloseProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.CloseProfit, true);
                    break;
                case "CapitalEntity.CloseProfitO":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.CloseProfitO, true);
                    break;
                case "CapitalEntity.TodayProfitC":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.TodayProfitC, true);
                    break;
                case "CapitalEntity.TodayProfitS":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.TodayProfitS, true);
                    break;
                case "CapitalEntity.TotalLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.TotalLever, true);
                    break;
                case "CapitalEntity.Risk":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Risk, true);
                    break;
                case "CapitalEntity.AvailbaleTrade":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.AvailbaleTrade, true);
                    break;
                case "CapitalEntity.TodayFloatingProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.TodayFloatingProfit, true);
                    break;
                case "CapitalEntity.PositionProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.PositionProfit, true);
                    break;
                case "CapitalEntity.NetValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.NetValue, true);
                    break;
                case "CapitalEntity.TotalMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.TotalMarketValue, true);
                    break;
                case "CapitalEntity.NetMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.NetMarketValue, true);
                    break;
                case "CapitalEntity.NetAbsLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.NetAbsLever, true);
                    break;
                case "CapitalEntity.PreCloseBalance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.PreCloseBalance, true);
                    break;
                case "CapitalEntity.PreBalance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.PreBalance, true);
                    break;
                case "CapitalEntity.AvalbaleWithdraw":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.AvalbaleWithdraw, true);
                    break;
                case "CapitalEntity.Margin":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Margin, true);
                    break;
                case "CapitalEntity.FrozenMargin":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FrozenMargin, true);
                    break;
                case "CapitalEntity.Deposite":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Deposite, true);
                    break;
                case "CapitalEntity.Withdraw":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Withdraw, true);
                    break;
                case "CapitalEntity.Fee":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.Fee, true);
                    break;
                case "CapitalEntity.OtherFee":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.OtherFee, true);
                    break;
                case "CapitalEntity.CapitalBalance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.CapitalBalance, true);
                    break;
                case "CapitalEntity.OTCMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.OTCMarketValue, true);
                    break;
                case "CapitalEntity.CashMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.CashMarketValue, true);
                    break;
                case "CapitalEntity.BuybackBalance":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.BuybackBalance, true);
                    break;
                case "CapitalEntity.AmassProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.AmassProfit, true);
                    break;
                case "CapitalEntity.FillAmount":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FillAmount, true);
                    break;
                case "CapitalEntity.FloatProfitC":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FloatProfitC, true);
                    break;
                case "CapitalEntity.FloatProfitO":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FloatProfitO, true);
                    break;
                case "CapitalEntity.FloatProfitP":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FloatProfitP, true);
                    break;
                case "CapitalEntity.FloatProfitS":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.FloatProfitS, true);
                    break;
                case "CapitalEntity.PosLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.PosLever, true);
                    break;
                case "CapitalEntity.RiskStock":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(total.CapitalEntity.RiskStock, true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 更新账户列表内容
        /// </summary>
        /// <param name="tradeAccounts">交易账户对象列表</param>
        public void SetTradeAccounts(List<TradeAccountEntity> tradeAccounts)
        {
            // Ignored once the control is disposed or cleared.
            if (this.IsDisposed || this.IsCleared)
            {
                return;
            }

            // 若无必要自行检查，否则事倍功半
            if (this.InvokeRequired)
            {
                // Re-posts itself to the UI thread and returns at once, so the caller continues
                // before the checks are applied.
                BeginInvoke(new Action(() =>
                {
                    SetTradeAccounts(tradeAccounts);
                }));
                return;
            }

            // Every row is unchecked, then checked again if any given account Equals its entity.
            // With rows A, B and C and a list holding only B, only B stays checked; a null list
            // unchecks all rows.
            for (int i = 0; i < this.gridViewAccountList.RowCount; i++)
            {
                TradeAccountInfo info = GetRowData(i, false);
                if (info != null)
                {
                    info.TradeAccountEntity.IsChecked = false;
                    if (tradeAccounts != null)
                    {
                        foreach (TradeAccountEntity tradeAccount in tradeAccounts)
                        {
                            if (tradeAccount.Equals(info.TradeAccountEntity))
                            {
                                info.TradeAccountEntity.IsChecked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 过滤账户列表内容
        /// </summary>
        /// <param name="tradeAccounts">交易账户对象列表</param>
        public void FilterTradeAccounts(List<TradeAccountEntity> tradeAccounts)
        {
            // Same guard and UI-thread hand-off as SetTradeAccounts.
            if (this.IsDisposed || this.IsCleared)
            {
                return;
            }

            //若无必要自行检查，否则事倍功半
            if (this.InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    FilterTradeAccounts(tradeAccounts);
                }));
                return;
            }

            // The filtering itself is done by the view model.
            this.ViewModel.FilterTradeAccounts(tradeAccounts);
        }

        /// <summary>
        /// 更新资金账户信息
        /// </summary>
        /// <param name="lsDatas">资金变动账户列表</param>
        public void SetData(List<CapitalEntity> lsDatas, SourceMode sourceMode)
        {
            // The view model takes the data first, then the subclass hook updates the grid's
            // source.
            this.ViewModel.SetData(lsDatas, sourceMode);

            // 更新数据
            RefreshUIDataSource();
        }

        /// <summary>
        /// 刷新资金账户信息
        /// </summary>
        /// <param name="newDatas">资金变动账户列表</param>
        public void RefreshData(IEnumerable<CapitalEntity> newDatas)
        {
            // Same order as SetData: view model first, then the grid source.
            this.ViewModel.RefreshData(newDatas);

            // 刷新数据
            RefreshUIDataSource();
        }

        #region 页面布局加载

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on the disposing path, before components are disposed and before
            // the base.
            if (disposing)
            {
                Cleanup();
            }

            // Releases the designer components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlAccountList = new DevExpress.XtraGrid.GridControl();
            this.gridViewAccountList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemCheckEditTradeAcc = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.MainGvTool = new DevExpress.Utils.ToolTipController();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAccountList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAccountList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTradeAcc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlAccountList
            // 
            this.gridControlAccountList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlAccountList.Location = new System.Drawing.Point(0, 0);
            this.gridControlAccountList.MainView = this.gridViewAccountList;
            this.gridControlAccountList.Name = "gridControlAccountList";
            this.gridControlAccountList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditTradeAcc});
            this.gridControlAccountList.Size = new System.Drawing.Size(1400, 300);
            this.gridControlAccountList.TabIndex = 1;
            this.gridControlAccountList.ToolTipController = this.MainGvTool;
            this.gridControlAccountList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAccountList});
            // 
            // gridViewAccountList
            // 
            this.gridViewAccountList.GridControl = this.gridControlAccountList;
            this.gridViewAccountList.Name = "gridViewAccountList";
            this.gridViewAccountList.OptionsView.ColumnAutoWidth = false;
            // 
            // repositoryItemCheckEditTradeAcc
            // 
            this.repositoryItemCheckEditTradeAcc.AutoHeight = false;
            this.repositoryItemCheckEditTradeAcc.Name = "repositoryItemCheckEditTradeAcc";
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
            this.barDockControlTop.Size = new System.Drawing.Size(1400, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 300);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1400, 0);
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
            this.barDockControlRight.Location = new System.Drawing.Point(1400, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 300);
            // 
            // BaseAccountList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridControlAccountList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "BaseAccountList";
            this.Size = new System.Drawing.Size(1400, 300);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAccountList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAccountList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTradeAcc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Attaches every grid, tooltip and editor handler. OnLoad's loaded-flag guard keeps this
        /// from running twice, which would attach each handler again.
        /// </summary>
        private void gv()
        {
            gridControlAccountList.DoubleClick += new System.EventHandler(GridControlAccountList_DoubleClick);
            this.MainGvTool.GetActiveObjectInfo += MainGvTool_GetActiveObjectInfo;
            // The view must stay editable, otherwise the check editor would never raise its click.
            this.gridViewAccountList.OptionsBehavior.Editable = true;
            this.gridViewAccountList.OptionsBehavior.ReadOnly = false;
            // Turns the footer on, including one hidden earlier by SetChoseTradeAccount before
            // load.
            this.gridViewAccountList.OptionsView.ShowFooter = true;
            this.gridViewAccountList.TopRowChanged += new System.EventHandler(GridViewAccountList_TopRowChanged);
            this.gridViewAccountList.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridViewAccountList_SelectionChanged);
            this.gridViewAccountList.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.GridViewAccountList_CustomColumnDisplayText);
            this.gridViewAccountList.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridViewAccountList_CustomDrawCell);
            this.gridViewAccountList.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.GridViewAccountList_RowCellStyle);
            this.gridViewAccountList.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.GridViewAccountList_CustomDrawColumnHeader);
            this.gridViewAccountList.CustomDrawFooterCell += new DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventHandler(this.GridViewAccountList_CustomDrawFooterCell);
            this.gridViewAccountList.Click += new EventHandler(this.GridViewAccountList_Click);
            this.gridViewAccountList.RowCellClick += new RowCellClickEventHandler(this.GridViewAccountList_RowCellClick);
            this.gridViewAccountList.MouseMove += new MouseEventHandler(this.GridViewAccountList_MouseMove);
            this.gridViewAccountList.MouseUp += new MouseEventHandler(this.GridViewAccountList_MouseUp);
            this.repositoryItemCheckEditTradeAcc.Click += new System.EventHandler(this.RepositoryItemCheckEditTradeAcc_Click);

            // The saved layout is restored after the handlers are attached.
            gridControlAccountList.RestoreGridControlLayout();
        }

        #endregion
        #endregion
    }
}
