/*
 * Shows trading positions in a DevExpress grid and turns grid gestures into view-model commands,
 * filter messages and order or report windows. The constructor creates the controls and lets a
 * derived class add toolbar items. It then assigns the column fields, builds a
 * PositionListViewModel through the virtual Init, loads the layout and registers messenger
 * listeners. OnLoad wires the grid events later, once per control. Row lookups go through the
 * virtual GetRowData, which returns null here, so drawing, menus and order actions only act when a
 * derived class maps row handles or source indexes to PositionSizeEntity objects; the paint and
 * display-text handlers render many columns as a top value over a smaller per-side breakdown,
 * sharing the initWidth width cache and the footer formats set by ChangeDisplayThousand. Cleanup
 * undoes the subscriptions and releases the view model, and Dispose calls it first.
 */
namespace DalnoTia.Modules.Account.View.DataList
{
    #region

    using DevExpress.Export;
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Container;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Export;
    using DevExpress.XtraGrid.Scrolling;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraPrinting;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.DevExpressEx;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.Common.Model;
    using BriviVik.Modules.Common.ViewModels;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.KChart.Models;
    using BriviVik.Modules.Model;
    using BriviVik.Modules.Services.Futures;
    using BriviVik.Modules.TradeUnit.ViewModels;
    using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
    using ZenleTec.Modules.Entities.StrategyCreator;
    using ZenleTec.Modules.Entities.Trade;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Interfaces;
    using ZenleTec.Modules.Interfaces.StrategyCreator;
    using ZenleTec.Modules.Rpt.Views;
    using ZenleTec.Services.Authen;
    using DalnoTia.Modules.Account.Properties;
    using DalnoTia.Modules.Account.ViewModel;
    using DalnoTia.Modules.Account.ViewModel.DataList;
    using DalnoTia.Modules.Entities.Account;
    using CyvaNix.Common;
	using torsafen;
	using torsafen.FutureBiz;
	using System.Xml.Serialization;
	using ZenleTec.Modules.Rpt.Models;

    #endregion

    /// <summary>
    /// 持仓列表基础界面类
    /// </summary>
    public class BasePositionList : BaseUserControl, IPositionList, IDataList, IUserControl, IScrollDataRow
    {
        #region 成员变量

        /// <summary>
        /// Backing field for ViewModel; the setter also hands the same instance to the base class.
        /// ShowContextMenu, the selection handler and CustomColumnDisplayText test it for null, so
        /// they stop once Cleanup has cleared it. CustomDrawCell, SetDisplayType and the public
        /// forwarding methods require it to be set.
        /// </summary>
        private PositionListViewModel viewModel;
        /// <summary>
        /// Rows selected at the last double-click that reached the order branch, copied into a new
        /// list, so later selection changes do not alter it. It stays null until such a
        /// double-click happens.
        /// </summary>
        private List<PositionSizeEntity> selectedPsList;
        /// <summary>
        /// Pixel gap used by the custom cell painter. It separates the top value from the reserved
        /// width of the bottom text, keeps single-line values off the right border and spaces the
        /// short marker after the long marker.
        /// </summary>
        private const int pWidth = 5;
        /// <summary>
        /// Screen position of the last single right-click. It is computed in PositionList_MouseUp
        /// and passed to ShowContextMenu as the popup anchor.
        /// </summary>
        private Point menuPt;
        /// <summary>
        /// Backing field of the lazily created UCGangedGroup property. It stays null until a
        /// context menu is first built, and Cleanup checks it before calling Cleanup on the group
        /// control.
        /// </summary>
        private UCGangedGroup ucGangedGroup;

        #region Columns

        /// <summary>
        /// All column fields in this region are null until CreateGridColumn runs, and the
        /// constructor skips that call in design mode. The draw, style, sort, export and
        /// display-text handlers compare e.Column with these fields by reference. A derived class
        /// that overrides CreateGridColumn must therefore assign every field it wants those
        /// handlers to treat specially.
        /// </summary>
        protected GridColumn gridColAcc;                    // 账户
        protected GridColumn gridColTradeInvestor;          // 账户投资人
        protected GridColumn gridColCodeSymbolName;         // 分类字段
        protected GridColumn gridColCustomType;             // 自定义类型
        protected GridColumn gridColNetLever;               // 净杠杆
        protected GridColumn gridColTodayProfitC;           // 当日盈亏C
        protected GridColumn gridColNetMarketValue;         // 净市值
        protected GridColumn gridColNetPosition;            // 净持仓
        protected GridColumn gridColLastPrice;              // 最新价
        protected GridColumn gridColChgClosePercent;        // 涨跌幅%
        protected GridColumn gridColFloatingProfit;         // 逐笔盈亏
        protected GridColumn gridColFloatProfitP;           // 持仓盈亏率
        protected GridColumn gridColLongLever;              // 多杠杆
        protected GridColumn gridColLongTotal;              // 多持仓
        protected GridColumn gridColShortTotal;             // 空持仓
        protected GridColumn gridColAimType;                // 持仓意向
        protected GridColumn gridColCode;                   // 合约
        protected GridColumn gridColShortLever;             // 空杠杆
        protected GridColumn gridColTotalPosition;          // 总持仓
        protected GridColumn gridColMargin;                 // 交易所占用保证金
        protected GridColumn gridColAvgPrice;               // 持仓均价
        protected GridColumn gridColAvgPriceP;              // 持仓均价 数据类型
        protected GridColumn gridColLongAvgPrice;           // 多单均价
        protected GridColumn gridColLongMarketValue;        // 多单市值
        protected GridColumn gridColLongProfit;             // 多单利润
        protected GridColumn gridColLongTodayPosition;      // 多头总今仓
        protected GridColumn gridColShortAvgPrice;          // 空单均价
        protected GridColumn gridColShortMarketValue;       // 空单市值
        protected GridColumn gridColShortProfit;            // 空单利润
        protected GridColumn gridColShortTodayPosition;     // 空头总今仓
        protected GridColumn gridColPreClose;               // 昨收价
        protected GridColumn gridColInitialPosition;        // 初始化orders
        protected GridColumn gridColPreSettle;              // 昨结算
        protected GridColumn gridColExch;                   // 交易所
        protected GridColumn gridColCancelTimes;            // 撤单次数【计划】
        protected GridColumn gridColLongAvailablePosition;  // 多单可用数量
        protected GridColumn gridColShortAvailablePosition; // 空单可用数量
        protected GridColumn gridColRefMarketValue;         // 参考市值
        protected GridColumn gridColPosLever;               // 净杠杆
        protected GridColumn gridColProfitPercentageO;      // 参考盈亏
        protected GridColumn gridColRefProfit;              // 参考盈亏
        protected GridColumn gridColLongFrozenClose;        // 多单未平仓冻结数量【成交中的多单平仓数量】
        protected GridColumn gridColShareHolder;            // 股东账号
        protected GridColumn gridColTradingDay;             // 交易日
        protected GridColumn gridColumnFillAmount;          // 成交金额
        protected GridColumn gridColTodayPosition;          // 今仓
        protected GridColumn gridColTodayProfitS;           // 当日盈亏S
        protected GridColumn gridColCloseProfit;            // 平仓盈亏
        protected GridColumn gridColCloseProfitS;           // 平仓盈亏S
        protected GridColumn gridColCloseProfitO;           // 平仓盈亏O
        protected GridColumn gridColSlideDifference;        // 合约点差位数
        protected GridColumn gridColSlidePoint;             // 合约点差
        protected GridColumn gridColChgSettlePercent;       // 涨跌幅%S
        protected GridColumn gridColTodayProfitCateRatioC;    // 日内回撤占比%C
        protected GridColumn gridColFillVolume;             // 成交手数
        protected GridColumn gridColTodayProfitCateRatioS;    // 日内回撤占比%S
        protected GridColumn gridColRisk;                   // 持仓百分比
        protected GridColumn gridColCommissionCharge;       // 手续费
        protected GridColumn gridColLongShortDesc;          // 多空
        protected GridColumn gridColYestodayPosition;       // 昨仓
        protected GridColumn gridColLongShortAvailablePosition;// 可平
        protected GridColumn gridColColumnStrategySource;   // 持仓来源信号


        #endregion Columns

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Grid control hosting the single view. InitGridControl attaches the layout actions to it.
        /// Export, layout saving, column switching and the default-layout restore all operate on
        /// this control rather than on the view.
        /// </summary>
        protected GridControl gridControlPositionList;
        /// <summary>
        /// The view type carries the extra members this control uses: EnableDynamicLocate and
        /// DataLocateVersion for relocating rows, AdjustColumn and UpdateColumn for layout configs,
        /// and the cell-filter helpers called from the message and double-click handlers.
        /// </summary>
        protected GridViewTopIndex gridViewPositionList;
        /// <summary>
        /// Shared popup menu. ShowContextMenu clears its links and refills it on every right-click,
        /// and LoadCustomPatternMenuItem adds its submenu to this field directly.
        /// </summary>
        private PopupMenu popupMenu;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Bottom strip holding the three display checkboxes. It is protected, so derived controls
        /// can reach it.
        /// </summary>
        protected Panel panelBottom;
        private CheckBox checkBoxShowCodeType;
        private CheckBox checkBoxShowCoveredPosition;
        private PopupControlContainer popupControlContainerTC;
        private PopupControlContainer popupControlContainerCf;
        private CheckBox checkBoxNotFill;
        /// <summary>
        /// Tooltip controller assigned to the grid in InitializeComponent. OnLoad subscribes
        /// MainGvTool_GetActiveObjectInfo to it, so header tooltips come from the view model's
        /// explanation dictionary.
        /// </summary>
        private ToolTipController MainGvTool;

        /// <summary>
        /// Per-column width reserve used by GetDrawMaxWidth. It starts empty and gains an entry the
        /// first time a column is custom drawn. Afterwards it only grows, and the RowCountChanged
        /// handler empties it.
        /// </summary>
        private Dictionary<GridColumn, int> initWidth = new Dictionary<GridColumn, int>();
        /// <summary>
        /// Chooses what the order branch of a double-click does: true opens the cover order window
        /// for the first selected row, false sets DialogResult OK on the host form. It starts true
        /// and changes only through SetIsShowShowCoverPosition.
        /// </summary>
        private bool isShowShowCoverPosition = true;
        /// <summary>
        /// Gate for GridViewPositionList_SelectionChanged. It is true except while
        /// ScrollGridToDataRow selects rows in code, so user selections reach the view model's
        /// select command and those programmatic ones do not.
        /// </summary>
        private bool AllowSelectionChanged = true;

        /// <summary>
        /// Popup container reused for the linkage-group menu item on every menu build. It is
        /// created with the control and disposed in Cleanup.
        /// </summary>
        private PopupControlContainer pccGangedGroup = new PopupControlContainer() { AutoSize = true };
        /// <summary>
        /// Display-style menu items keyed by style. CreateDisplayStyleMenu fills it on first use
        /// and relinks the same items on later builds, so each item carries exactly one click
        /// handler and only its check mark is refreshed.
        /// </summary>
        protected Dictionary<EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();

        #endregion 成员变量

        #region 初始化函数

        /// <summary>
        /// Order matters. Columns and toolbar are created before Init builds the view model.
        /// InternalInit runs after it, because it registers handlers on the view model's list and
        /// loads the layout.
        /// </summary>
        public BasePositionList(EShowTradeAccountMode showTradeAccountMode = EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future, bool codeTypeCheckBoxVisible = false)
        {
            // ShowTradeAccountMode must be assigned before Init, which passes it to the
            // PositionListViewModel constructor. With no arguments, both the Stock and Future
            // flags are set and the classification checkbox is hidden.
            ShowTradeAccountMode = showTradeAccountMode;
            CodeTypeCheckBoxVisible = codeTypeCheckBoxVisible;
            // Creates the grid, view, bar manager, popup menu and checkboxes. CreateToolBar below
            // needs barManager, and every later step needs the grid view, so this comes first.
            InitializeComponent();
            // Column creation subscribes to global settings and is skipped in the designer.
            if (!DesignMode)
            {
                CreateToolBar(barManager);
                // CreateGridColumn ends by calling ChangeDisplayThousand, which writes footer
                // formats onto the column fields. It must therefore follow InitializeComponent and
                // precede LoadLayoutConfig, which arranges those columns.
                CreateGridColumn();
            }
            // Init and InternalInit run from the base constructor. Overrides of Init or of the
            // virtual layout hooks therefore run before a derived constructor's body, and fields
            // assigned in that body are not yet available to them.
            Init();
            // InternalInit reads the view model's PositionSizeList and calls LoadLayoutConfig, so
            // it needs the instance Init has just created.
            InternalInit();
            // Applied once here. Later changes to CodeTypeCheckBoxVisible do not touch the
            // checkbox.
            checkBoxShowCodeType.Visible = this.CodeTypeCheckBoxVisible;
        }

        /// <summary>
        /// 持仓界面ViewModel，需要主动调用Init初始化
        /// </summary>
        public PositionListViewModel ViewModel
        {
            get
            { return this.viewModel; }
            set
            {
                // The base class keeps its own reference, so both are set together. Setting null
                // in Cleanup clears both.
                this.viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Returns the list stored by the double-click handler, not the current selection. It is
        /// null before the first double-click that reaches the order branch.
        /// </summary>
        public List<PositionSizeEntity> SelectedPsList
        {
            get { return this.selectedPsList; }
        }

        /// <summary>
        /// These three events are raised only from the checkbox CheckedChanged handlers, after the
        /// matching Check method has pushed the state to the view model. The args carry the new
        /// checked state.
        /// </summary>
        public event EventHandler<CheckedEventArgs> CodeTypeDisplayChanged;
        public event EventHandler<CheckedEventArgs> CoveredPositionDisplayChanged;
        public event EventHandler<CheckedEventArgs> NotFillDisplayChanged;

        /// <summary>
        /// The group control receives the view model current at first access. A view model assigned
        /// later does not reach an instance that already exists.
        /// </summary>
        private UCGangedGroup UCGangedGroup
        {
            // Created on first use with the current view model. Cleanup disposes it only if it was
            // ever created.
            get { return this.ucGangedGroup ?? (this.ucGangedGroup = new UCGangedGroup(this.ViewModel)); }
        }

        public EShowTradeAccountMode ShowTradeAccountMode { get; private set; }

        /// <summary>
        /// Read once, at the end of the constructor, to set the classification checkbox's
        /// visibility.
        /// </summary>
        public bool CodeTypeCheckBoxVisible { get; set; }

        /// <summary>
        /// 获取正在使用的布局配置设置
        /// </summary>
        public TBLayoutConfig CurrentLayoutConfig { get; set; }

        /// <summary>
        /// 默认加载的Columns
        /// </summary>
        protected virtual void CreateGridColumn()
        {
            // Each field below takes a ready column object from the declaration. This method only
            // assigns fields and adds nothing to the grid view itself.
            GridColumnDeclare.PositionColumnDeclare positionColumnDeclare = new GridColumnDeclare.PositionColumnDeclare();
            gridColAcc = positionColumnDeclare.ColumnTradeId;
            gridColTradeInvestor = positionColumnDeclare.ColumnTradeInvestor;
            gridColCodeSymbolName = positionColumnDeclare.ColumnCodeSymbolName;
            gridColCustomType = positionColumnDeclare.ColumnCustomType;
            gridColTradingDay = positionColumnDeclare.ColumnTradingDay;
            gridColNetLever = positionColumnDeclare.ColumnNetLever;
            gridColNetPosition = positionColumnDeclare.ColumnNetPosition;
            gridColTodayPosition = positionColumnDeclare.ColumnTodayPosition;
            gridColLongTotal = positionColumnDeclare.ColumnLongTotal;
            gridColShortTotal = positionColumnDeclare.ColumnShortTotal;
            gridColTodayProfitC = positionColumnDeclare.ColumnTodayProfitC;
            gridColTodayProfitS = positionColumnDeclare.ColumnTodayProfitS;
            gridColCloseProfit = positionColumnDeclare.ColumnCloseProfitC;
            gridColCloseProfitS = positionColumnDeclare.ColumnCloseProfitS;
            gridColAvgPrice = positionColumnDeclare.ColumnAvgPriceO;
            gridColAvgPriceP = positionColumnDeclare.ColumnAvgPriceP;
            gridColLastPrice = positionColumnDeclare.ColumnLastPrice;
            gridColAimType = positionColumnDeclare.ColumnAimType;
            gridColCode = positionColumnDeclare.ColumnCode;
            gridColFloatingProfit = positionColumnDeclare.ColumnFloatProfitO;
            gridColFloatProfitP = positionColumnDeclare.ColumnFloatProfitP;
            gridColProfitPercentageO = positionColumnDeclare.ColumnProfitPercentageO;
            gridColCloseProfitO = positionColumnDeclare.ColumnCloseProfitO;
            gridColNetMarketValue = positionColumnDeclare.ColumnNetMarketValue;
            gridColCancelTimes = positionColumnDeclare.ColumnCancelTimes;
            gridColSlideDifference = positionColumnDeclare.ColumnSlideDifference;
            gridColSlidePoint = positionColumnDeclare.ColumnSlidePoint;
            gridColChgClosePercent = positionColumnDeclare.ColumnChgClosePercent;
            gridColChgSettlePercent = positionColumnDeclare.ColumnChgSettlePercent;
            gridColLongLever = positionColumnDeclare.ColumnLongLever;
            gridColShortLever = positionColumnDeclare.ColumnShortLever;
            gridColTotalPosition = positionColumnDeclare.ColumnTotalPosition;
            gridColMargin = positionColumnDeclare.ColumnMargin;
            gridColRisk = positionColumnDeclare.ColumnRisk;
            gridColTodayProfitCateRatioC = positionColumnDeclare.ColumnTodayProfitCateRatioC;
            gridColTodayProfitCateRatioS = positionColumnDeclare.ColumnTodayProfitCateRatioS;
            gridColLongAvgPrice = positionColumnDeclare.ColumnLongAvgPrice;
            gridColLongMarketValue = positionColumnDeclare.ColumnLongMarketValue;
            gridColLongProfit = positionColumnDeclare.ColumnLongProfit;
            gridColLongTodayPosition = positionColumnDeclare.ColumnLongTodayPosition;
            gridColShortAvgPrice = positionColumnDeclare.ColumnShortAvgPrice;
            gridColShortMarketValue = positionColumnDeclare.ColumnShortMarketValue;
            gridColShortProfit = positionColumnDeclare.ColumnShortProfit;
            gridColShortTodayPosition = positionColumnDeclare.ColumnShortTodayPosition;
            gridColPreClose = positionColumnDeclare.ColumnPreClose;
            gridColInitialPosition = positionColumnDeclare.ColumnInitialPosition;
            gridColPreSettle = positionColumnDeclare.ColumnPreSettle;
            gridColLongAvailablePosition = positionColumnDeclare.ColumnLongAvailablePosition;
            gridColShortAvailablePosition = positionColumnDeclare.ColumnShortAvailablePosition;
            gridColRefMarketValue = positionColumnDeclare.ColumnRefMarketValue;
            gridColPosLever = positionColumnDeclare.ColumnPosLever;
            gridColRefProfit = positionColumnDeclare.ColumnRefProfit;
            gridColLongFrozenClose = positionColumnDeclare.ColumnLongFrozenClose;
            gridColShareHolder = positionColumnDeclare.ColumnShareHolder;
            gridColExch = positionColumnDeclare.ColumnExch;
            gridColFillVolume = positionColumnDeclare.ColumnFillVolume;
            gridColumnFillAmount = positionColumnDeclare.ColumnFillAmount;
            gridColCommissionCharge = positionColumnDeclare.ColumnCommissionCharge;
            gridColLongShortDesc = positionColumnDeclare.ColumnLongShortDesc;
            gridColYestodayPosition = positionColumnDeclare.ColumnYestodayPosition;
            gridColLongShortAvailablePosition = positionColumnDeclare.ColumnLongShortAvailablePosition;
            gridColColumnStrategySource = positionColumnDeclare.ColumnStrategySource;

            // The summary formats are set once at startup and then kept in step with the setting
            // through the subscription below.
            ChangeDisplayThousand(SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand);
            // Cleanup removes this handler. The settings object is reached through a global, so
            // without that removal it would keep referring to this control and keep rewriting
            // footer formats after disposal.
            SysGlobals.GlSysSettings.SysTradeSettings.PropertyChanged += SysTradeSettings_PropertyChanged;
        }

        /// <summary>
        /// Hook for derived controls to add bar items. It runs before the columns and the view
        /// model exist, so an override may use barManager but not ViewModel.
        /// </summary>
        protected virtual void CreateToolBar(BarManager barManager)
        {

        }

        /// <summary>
        /// 映射账户过滤，根据交易员显示账户
        /// </summary>
        /// <param name="tradeAccountList"></param>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            // Forwards the account list to the view model for filtering. It requires a view model,
            // so it cannot be used once Cleanup has cleared it.
            this.ViewModel.HandleAccountFilter(tradeAccountList);
        }

        /// <summary>
        /// 订阅系统设置项目 使用千位分隔符发生更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SysTradeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the DisplayThousand property triggers work. Every other setting change falls
            // through to the empty default.
            switch (e.PropertyName)
            {
                case "DisplayThousand":
                    ChangeDisplayThousand(SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化ViewModel
        /// </summary>.
        protected virtual void Init()
        {
            // The view model receives this control as its first argument, together with the
            // account mode given to the constructor. An override must assign ViewModel, because
            // InternalInit and OnLoad dereference it right afterwards.
            ViewModel = new PositionListViewModel(this, this.ShowTradeAccountMode, false);
        }

        /// <summary>
        /// 读取当前使用的布局配置
        /// </summary>
        protected virtual TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // The base version returns null, and LoadLayoutConfig ignores the return value anyway.
            // An override has to assign CurrentLayoutConfig itself for AdjustColumn to receive a
            // config.
            return null;
        }

        /// <summary>
        /// 重置当前使用的布局配置
        /// </summary>
        protected virtual void ResetCurrentLayoutConfig()
        {

        }

        /// <summary>
        /// 保存当前使用的布局配置
        /// </summary>
        protected virtual void SaveCurrentLayoutConfig()
        {

        }

        /// <summary>
        /// 根据数据源获取界面绑定的List中的一行数据
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="isSourceIndex"></param>
        /// <returns></returns>
        protected virtual PositionSizeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            // The base version maps nothing and returns null. isSourceIndex true means rowHandle
            // is a data-source index, as passed by CustomColumnDisplayText. False means a grid row
            // handle, as passed by the drawing, style, menu and selection code. With this base
            // version all of those paths find no row and do nothing.
            return null;
        }

        /// <summary>
        /// 刷新数据源，子类覆盖此方法
        /// </summary>
        protected virtual void RefreshUIDataSource()
        {

        }

        /// <summary>
        /// 插入其他具体页面使用的菜单项
        /// </summary>
        /// <param name="popupMenu"></param>
        protected virtual void InsertRealContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// 插入其他具体页面使用的菜单项
        /// </summary>
        /// <param name="popupMenu"></param>
        protected virtual void InsertOtherContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// 切换单账户视图，子类实现
        /// </summary>
        protected virtual void SwitchSingleAccountView()
        {

        }

        /// <summary>
        /// Hides two of the three checkboxes. Their checked state and CheckedChanged handlers stay
        /// in place, so code can still change them through the Check methods.
        /// </summary>
        protected void HideCheckBoxFilter()
        {
            this.checkBoxNotFill.Visible = false;
            this.checkBoxShowCoveredPosition.Visible = false;
            // With the other two checkboxes hidden, the classification box moves to the left edge.
            this.checkBoxShowCodeType.Left = 5;
        }

        /// <summary>
        /// 页面列初始化后，调用前，可以用于初始化回撤占比
        /// </summary>
        protected virtual void AfterGridInit()
        {

        }
        #endregion 初始化函数

        #region 事件

        /// <summary>
        /// Runs the one-time wiring when the control is first loaded. The grid handlers, tooltip
        /// handler and checkbox sync below depend on the view model's lists being ready.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // 防止多次加载
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            // The view model must finish its load work before the grid is wired, because handlers
            // read its lists immediately.
            this.ViewModel.InitOnLoad();
            // InitGridControl and the += lines below are not idempotent. The loaded-flag check
            // above is what keeps a second load from attaching every handler twice.
            InitGridControl();
            // Runs after the grid handlers are attached and before the checkbox sync. The base
            // version is empty.
            AfterGridInit();
            // Any change in row count empties initWidth, so widths reserved for rows that have
            // gone no longer push top values to the left.
            gridViewPositionList.RowCountChanged += new EventHandler(GridViewPositionList_RowCountChanged);
            MainGvTool.GetActiveObjectInfo += MainGvTool_GetActiveObjectInfo;
            // Checkbox states are copied from the view model after loading. Their CheckedChanged
            // handlers then push the same values back and raise the display events.
            this.checkBoxShowCoveredPosition.Checked = this.ViewModel.IsShowCoveredPosition;
            this.checkBoxShowCodeType.Checked = this.ViewModel.IsShowCodeTypePosition;
            this.checkBoxNotFill.Checked = this.ViewModel.IsShowNotFill;
        }

        private void MainGvTool_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The controller supplies the mouse position in the grid's own coordinates, so it can
            // be hit-tested directly.
            GridHitInfo info = gridViewPositionList.CalcHitInfo(e.ControlMousePosition);
            // Tooltips appear only over column headers. Anywhere else hides the current hint.
            if (info.Column == null || info.HitTest != GridHitTest.Column)
            {
                MainGvTool.HideHint();
                return;
            }
            // The column object identifies the hint, so moving within one header keeps the same
            // tooltip, and moving to another header shows a new one. The text comes from the view
            // model's dictionary, keyed by field name.
            e.Info = new ToolTipControlInfo(info.Column, ClientHelper.GetChineseTips(viewModel.ChineseExplaineDic, info.Column.FieldName));
        }

        private void GridViewPositionList_RowCountChanged(object sender, EventArgs e)
        {
            // Row count changes invalidate the cached draw widths used by GetDrawMaxWidth.
            this.initWidth.Clear();
        }

        /// <summary>
        /// 初始化mvvm筛选
        /// </summary>
        private void ListenCodeFilter()
        {
            // Registers with this control as recipient. StopListenCodeFilter removes the
            // registration by the same recipient, and Cleanup calls it.
            Messenger.Default.Register<CellFilterMessage>(this, OnCellFilterMessageArrived);
        }

        private void StopListenCodeFilter()
        {
            // Drops every CellFilterMessage registration held for this recipient.
            Messenger.Default.Unregister<CellFilterMessage>(this);
        }

        /// <summary>
        /// 过滤Code
        /// </summary>
        /// <param name="message">筛选内容</param>
        private void OnCellFilterMessageArrived(CellFilterMessage message)
        {
            //只接受筛选合约
            if (message.FilterObject != ECellFilterOpearateObject.All) return;
            //不接受未激活
            if (base.PageCode != message.PageCode || this.viewModel.IsHistory != message.IsHistory) return;

            // An empty field name clears the cell filter instead of adding a filter.
            if (string.IsNullOrEmpty(message.FieldName))
            {
                gridViewPositionList.ClearCellFilter();
                return;
            }

            // The message supplies both the column field name and a ready filter expression, and
            // both are passed straight to the view.
            gridViewPositionList.AddCellFilter(message.FieldName, message.FilterExpString);
        }

        /// <summary>
        /// 初始化界面并设置初始化数据
        /// </summary>
        private void InternalInit()
        {
            ControlAppearance.ControlAutoSize(this);
            ListenCodeFilter();
            // LoadLayoutConfig dereferences ViewModel, which is one reason InternalInit must
            // follow Init.
            LoadLayoutConfig();
            this.ModuleItemInfo = ModuleItemConstant.PositionList.Clone() as ModuleItem;

            //子界面页面风格发生变化
            Messenger.Default.Register<EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType, this.SetDisplayType);
            // The list handler is attached only when dynamic locate is on. Cleanup detaches it
            // under the same condition.
            if (gridViewPositionList.EnableDynamicLocate)
            {
                this.ViewModel.PositionSizeList.ListChanged += PositionSizeList_ListChanged;
            }
        }

        private void LoadLayoutConfig()
        {
            this.ViewModel.DiffStyleTip();

            // 只能采用此方式重复加载
            this.ReadCurrentLayoutConfig();
            // ReadCurrentLayoutConfig's return value is discarded above. AdjustColumn reads the
            // CurrentLayoutConfig property, so an override must set that property.
            // SwitchSingleAccountView then runs after the columns are arranged.
            gridViewPositionList.AdjustColumn(this.CurrentLayoutConfig);
            SwitchSingleAccountView();
        }

        /// <summary>
        /// 持仓界面如果使能定位功能
        /// 需要处理发生变化的时候重新对应行的位置
        /// </summary>.
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void PositionSizeList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions and deletions bump DataLocateVersion. ItemChanged, Reset and move
            // notifications do not.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemAdded:
                    {
                        // 刷新 Version 触发定位
                        gridViewPositionList.DataLocateVersion++;
                    }

                    break;
                default:
                    break;
            }
        }

        #region 右键菜单

        /// <summary>
        /// 筛选合约
        /// </summary>
        /// <param name="pm"></param>
        private void CreateFilterCodeMenu(PopupMenu pm)
        {
            // Builds the contract-filter item with its resource caption. Its click broadcasts the
            // contracts in the current selection to other views.
            BarButtonItem barButtonItem = new BarButtonItem()
            {
                Name = "bbiFilterCode",
                Caption = Properties.Resource.FilterCodeString,
            };
            barButtonItem.ItemClick += FilterCodeButton_ItemClick;
            // The second argument begins a new group, so the item gets a separator above it.
            pm.ItemLinks.Add(barButtonItem, true);
        }

        /// <summary>
        /// 向其他界面发送筛选合约消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilterCodeButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The message carries the history flag alongside the selected codes, the same flag
            // OnCellFilterMessageArrived compares on incoming cell filters.
            CodeInfoMessage codeInfo = new CodeInfoMessage(viewModel.IsHistory, GetSelectedRowsEx());
            Messenger.Default.Send(codeInfo);
        }

        private IEnumerable<CodeInfo> GetSelectedRowsEx()
        {
            // ToArray runs the projection immediately. The message therefore holds a fixed
            // snapshot rather than a lazy query that would re-read the grid selection whenever it
            // is enumerated.
            return gridViewPositionList.GetSelectedRows()
                .Select(x =>
                {
                    // Assumes every selected handle maps to a row. A null row here would throw.
                    PositionSizeEntity pos = GetRowData(x, false);
                    NativeCodeID codeId = pos.CodeID;
                    string codeSymbolName = pos.CodeSymbolName;
                    return new CodeInfo(codeId, codeSymbolName);
                }).ToArray();
        }
        #endregion 右键菜单
        #endregion 事件

        public override void Cleanup()
        {
            // Messenger registrations hold this control, so they are removed here along with the
            // list handler. Otherwise the control keeps receiving messages after it is closed.
            base.Cleanup();
            StopListenCodeFilter();
            SysGlobals.GlSysSettings.SysTradeSettings.PropertyChanged -= SysTradeSettings_PropertyChanged;
            // The group control exists only if a context menu was opened. Otherwise nothing was
            // created and there is nothing to clean.
            if (this.ucGangedGroup != null)
            {
                this.ucGangedGroup.Cleanup();
            }
            // The popup container is disposed unconditionally, because it was created together
            // with the control.
            this.pccGangedGroup.Dispose();
            if (ViewModel != null)
            {
                // Uses the same condition as InternalInit. EnableDynamicLocate must therefore stay
                // unchanged between construction and cleanup for the ListChanged handler to be
                // removed.
                if (gridViewPositionList.EnableDynamicLocate)
                {
                    this.ViewModel.PositionSizeList.ListChanged -= PositionSizeList_ListChanged;
                }
                // The view model is cleaned up while this control still holds it, and only then
                // cleared.
                this.ViewModel.Cleanup();
                // Nulling the view model makes handlers that check for null stop early after
                // cleanup.
                ViewModel = null;
            }
            // Removes only the display-style registration made in InternalInit, matched by
            // recipient and token.
            Messenger.Default.Unregister<EDisplayType>(this, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
        }

        #region 处理界面

        private void InitGridControl()
        {
            // The bar manager goes in Tag. The three action properties point back into this
            // control, so layout menus built from the tag read and write CurrentLayoutConfig.
            GridControlTag tag = new GridControlTag()
            {
                Tag = this.barManager,
                RestoreDisplayLayoutAction = RestoreDisplayLayout,
                SaveDisplayLayoutAction = SaveDisplayLayout,
                PopColumnEditorAction = PopColumnEditorDlg
            };
            // The tag supplies the restore, save and column-editor actions to the shared grid menus.
            gridControlPositionList.AttachLayoutChangedEvent(true, tag);

            // Each handler below is attached once per control, guarded by the loaded flag in
            // OnLoad. The drawing, style and display-text handlers then run for every visible
            // cell.
            gridViewPositionList.CustomDrawFooterCell += new FooterCellCustomDrawEventHandler(GridViewPositionList_CustomDrawFooterCell);
            gridViewPositionList.MouseUp += new MouseEventHandler(PositionList_MouseUp);
            gridViewPositionList.RowClick += new RowClickEventHandler(GridViewPositionList_RowClick);
            gridViewPositionList.DoubleClick += new EventHandler(GridViewPositionList_DoubleClick);
            gridViewPositionList.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(GridViewPositionList_CustomColumnDisplayText);
            gridViewPositionList.CustomColumnSort += new CustomColumnSortEventHandler(GridViewPositionList_CustomColumnSort);
            gridViewPositionList.CustomDrawCell += new RowCellCustomDrawEventHandler(GridViewPositionList_CustomDrawCell);
            gridViewPositionList.RowCellStyle += new RowCellStyleEventHandler(GridViewPositionList_RowCellStyle);
            // Uses the DevExpress.Data selection event, which the view raises when the set of
            // selected rows changes.
            gridViewPositionList.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridViewPositionList_SelectionChanged);
        }

        /// <summary>
        /// 加载默认布局
        /// 默认包括风格 默认列布局
        /// </summary>
        private void RestoreDisplayLayout()
        {
            // The base ResetCurrentLayoutConfig does nothing, so without an override this only
            // reapplies the current config.
            ResetCurrentLayoutConfig();
            gridViewPositionList.AdjustColumn(this.CurrentLayoutConfig);
        }

        private void SaveDisplayLayout()
        {
            // Grid state is copied into the config first and then persisted by the virtual save
            // hook. The other order would save the config as it was before the user's changes.
            gridViewPositionList.UpdateColumn(this.CurrentLayoutConfig);
            SaveCurrentLayoutConfig();
        }

        private void PopColumnEditorDlg()
        {
            // The account column's current visibility is written into the config first, so the
            // editor starts from what is on screen.
            this.CurrentLayoutConfig.SetColumnVisible(gridColAcc.FieldName, gridColAcc.Visible, gridColAcc.VisibleIndex);
            // The editor is built from the view model's trade component, trade region and display
            // style, plus the current config with the account column's state already written in.
            PopColumnEditor popColumnEditor = new PopColumnEditor(this.ViewModel.TradeCompement, this.ViewModel.TradeRegion, this.ViewModel.DisplayType, this.CurrentLayoutConfig);

            ColumnEditorViewModel editorViewModel = popColumnEditor.CreateEditorViewModel();
            using (var dr = PopColumnEditor.ShowDlg(this.Form, "持仓列表---字段管理器", editorViewModel))
            {
                // The layout is reloaded only when the editor reports success. Cancel leaves the
                // current columns as they are.
                if (editorViewModel.Succeed)
                {
                    // The edited view model is written back through the editor first.
                    // LoadLayoutConfig then re-reads and reapplies the config, so the grid shows
                    // the edited columns at once.
                    popColumnEditor.SaveEditorViewModel(editorViewModel);
                    LoadLayoutConfig();
                }
            }
        }

        #endregion 处理界面

        /// <summary>
        /// Example: with layout folder P, module content name N and the Futures style, the result
        /// is P\NFutures.xml. The enum value is formatted by its name.
        /// </summary>
        private string GetLayoutFileName()
        {
            // The layout file name includes the display type, so each style keeps a separate
            // layout file.
            return string.Format("{0}\\{1}{2}.xml", SystemConfig.UserLayoutFilePath,
                GetModuleContentName(),
                this.ViewModel.DisplayType);
        }

        /// <summary>
        /// Only stores the flag. The double-click handler reads it each time it runs.
        /// </summary>
        public void SetIsShowShowCoverPosition(bool isShowShowCoverPosition)
        {
            this.isShowShowCoverPosition = isShowShowCoverPosition;
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged only when the value changes. Called from code with
        /// a new value, the handler re-enters this method, so the view model is set twice.
        /// ShowCodeTypeChanged then fires twice, with CodeTypeDisplayChanged raised once in
        /// between. With an unchanged value everything runs once and no CodeTypeDisplayChanged is
        /// raised.
        /// </summary>
        public void CheckShowCodeType(bool isChecked)
        {
            this.checkBoxShowCodeType.Checked = isChecked;
            if (ViewModel != null)
            {
                ViewModel.IsShowCodeTypePosition = isChecked;
            }
            // Raised with null event args.
            ShowCodeTypeChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Same re-entry as CheckShowCodeType when the value changes, but this method raises no
        /// event of its own. CoveredPositionDisplayChanged comes only from the checkbox handler.
        /// The null check lets it run after Cleanup without touching a view model.
        /// </summary>
        public void CheckShowCoveredPosition(bool isChecked)
        {
            this.checkBoxShowCoveredPosition.Checked = isChecked;
            if (ViewModel != null)
            {
                ViewModel.IsShowCoveredPosition = isChecked;
            }
        }

        /// <summary>
        /// Mirrors CheckShowCoveredPosition for the not-filled filter. NotFillDisplayChanged is
        /// raised only through the checkbox handler.
        /// </summary>
        public void CheckShowNotFill(bool isChecked)
        {
            this.checkBoxNotFill.Checked = isChecked;
            if (ViewModel != null)
            {
                ViewModel.IsShowNotFill = isChecked;
            }
        }

        /// <summary>
        /// 调整列宽
        /// </summary>
        private void BestFitColumns()
        {
            // A short WinForms timer is used to defer the best-fit until after the current scroll
            // handling. Its tick stops and disposes itself.
            var _timer = new System.Windows.Forms.Timer();
            _timer.Interval = 10;
            _timer.Tick += new EventHandler((obj, ev) =>
            {
                _timer.Stop();
                _timer.Enabled = false;
                this.BeginInvoke(new Action(() =>
                {
                    gridViewPositionList.BestFitColumnContentWidth();
                }));
                _timer.Dispose();
            });
        }

        /// <summary>
        /// Scrolling brings new rows into view, so content widths are re-fitted.
        /// </summary>
        private void gridViewPositionList_TopRowChanged(object sender, EventArgs e)
        {
            BestFitColumns();
        }

        /// <summary>
        /// 取出筛选列时所用数据
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void GridViewPositionList_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the net leverage column is sorted here, and it is sorted on NetLeverSort rather
            // than on the displayed value. Every other column keeps the grid's default comparison,
            // because Handled stays false for it.
            if (e.Column == this.gridColNetLever)
            {
                e.Handled = true;
                PositionSizeEntity id1 = e.RowObject1 as PositionSizeEntity;
                // Both row objects are expected to be PositionSizeEntity. The as casts give null
                // for any other type.
                PositionSizeEntity id2 = e.RowObject2 as PositionSizeEntity;
                // Equal values compare as 1, never 0, so ties have no stable order between sorts.
                e.Result = id1.NetLeverSort >= id2.NetLeverSort ? 1 : -1;
            }
        }

        /// <summary>
        /// 定制下端统计行,显示千位分隔符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewPositionList_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            // Footer values come from the view model's precomputed summary entity rather than from
            // grid aggregation. Columns not named below keep the grid's own footer text. Nothing
            // is shown while the view model or summary is null.
            PositionSizeEntity result = this.ViewModel?.PositionSizeSummary;
            if (result == null) return;

            // The case labels are field names and must match the FieldName values from
            // PositionColumnDeclare. A field renamed on one side falls to the default and keeps
            // the grid's own footer text.
            switch (e.Column.FieldName)
            {
                case "TradeId":
                    // GetDisplayText applies the summary item's DisplayFormat. For money columns
                    // that format is set by ChangeDisplayThousand.
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TradeId, true);
                    break;

                case "NetLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.NetLever, true);
                    break;

                case "NetMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.NetMarketValue, true);
                    break;

                case "NetPosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.NetPosition, true);
                    break;

                case "LongTotal":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongTotal, true);
                    break;

                case "ShortTotal":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.ShortTotal, true);
                    break;

                case "HoldProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.HoldProfit, true);
                    break;

                case "FloatingProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.FloatingProfit, true);
                    break;

                case "LongLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongLever, true);
                    break;

                case "ShortLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.ShortLever, true);
                    break;

                case "TotalPosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TotalPosition, true);
                    break;

                case "Margin":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.Margin, true);
                    break;

                case "LongMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongMarketValue, true);
                    break;

                case "LongProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongProfit, true);
                    break;

                case "ShortMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.ShortMarketValue, true);
                    break;

                case "ShortProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.ShortProfit, true);
                    break;

                case "TodayProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TodayProfit, true);
                    break;

                case "TodayProfitAccRatio":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TodayProfitAccRatio, true);
                    break;

                case "InitialPosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.InitialPosition, true);
                    break;

                case "RefMarketValue":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.RefMarketValue, true);
                    break;

                case "SalableLots":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.SalableLots, true);
                    break;

                case "PosLever":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.PosLever, true);
                    break;

                case "LongAvailablePosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongAvailablePosition, true);
                    break;

                case "ShortAvailablePosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.ShortAvailablePosition, true);
                    break;

                case "LongFrozenClose":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongFrozenClose, true);
                    break;

                case "RefProfit":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.RefProfit, true);
                    break;

                case "FillAmount":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.FillAmount, true);
                    break;

                case "TodayPosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TodayPosition, true);
                    break;

                case "YestodayPosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.YestodayPosition, true);
                    break;

                case "LongShortAvailablePosition":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.LongShortAvailablePosition, true);
                    break;

                case "CloseProfitO":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.CloseProfitO, true);
                    break;

                case "CloseProfitC":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.CloseProfitC, true);
                    break;

                case "CloseProfitS":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.CloseProfitS, true);
                    break;

                case "FillVolume":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.FillVolume, true);
                    break;

                case "CancelTimes":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.CancelTimes, true);
                    break;

                case "SlidePoint":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.SlidePoint, true);
                    break;

                case "SlideDifference":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.SlideDifference, true);
                    break;

                case "TodayProfitC":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TodayProfitC, true);
                    break;

                case "TodayProfitS":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.TodayProfitS, true);
                    break;


                case "FloatProfitO":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.FloatProfitO, true);
                    break;

                case "FloatProfitP":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.FloatProfitP, true);
                    break;


                case "CommissionCharge":
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(result.CommissionCharge, true);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// extends GridView render方法
        /// <para>处理导出CSV文件时显示编码及小数点后位数</para>
        /// </summary>
        /// <param name="e"></param>
        private void ExportOptions_CustomizeCell(DevExpress.Export.CustomizeCellEventArgs e)
        {
            // Only data cells are changed. Headers and totals are left unchanged.
            if (e.AreaType != DevExpress.Export.SheetAreaType.DataArea)
                return;
            // The cast requires the cell value of this column to be a NativeCodeID.
            if (e.ColumnFieldName == "CodeID")
            {
                // Codes are exported as symbol names instead of the raw id structure.
                NativeCodeID codeId = (NativeCodeID)e.Value;
                e.Value = CommonHelper.GetCodeIDSymbolName(codeId);
            }
            else if (e.ColumnFieldName == "NetLever")
            {
                // NetLever is re-read from the view model by data-source index and written with
                // three decimals.
                double value = this.ViewModel.PositionSizeList[e.DataSourceRowIndex].NetLever;
                // F3 keeps three decimals, so 0.12345 becomes "0.123". The number comes from the
                // view model list by data-source row index, not from the exported cell.
                e.Value = $"{value:F3}";
            }
            else if (e.ColumnFieldName == "TodayProfit"
                || e.ColumnFieldName == "NetMarketValue"
                || e.ColumnFieldName == "NetPosition"
                || e.ColumnFieldName == "FloatingProfit"
                || e.ColumnFieldName == "HoldProfit"
                || e.ColumnFieldName == "Margin"
                || e.ColumnFieldName == "LongMarketValue"
                || e.ColumnFieldName == "LongProfit"
                || e.ColumnFieldName == "ShortMarketValue"
                || e.ColumnFieldName == "ShortProfit"

                )
            {
                // Money and quantity columns are exported as integers without separators, for
                // example 1234.6 becomes "1235".
                e.Value = $"{e.Value:F0}";
                // Setting Handled tells the exporter to write the rewritten value.
                e.Handled = true;
            }
            else if (e.ColumnFieldName == "ChgClosePercent"
                || e.ColumnFieldName == "TodayProfitAccRatio")
            {
                // The P format multiplies by 100 and uses the culture's default two decimals and
                // percent sign, so 0.0523 becomes 5.23 followed by the sign.
                e.Value = $"{e.Value:P}";
                e.Handled = true;
            }

            e.Handled = true;
        }

        /// <summary>
        /// 加载持仓列表数据
        /// </summary>
        private void GridViewPositionList_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {
            // The event's coordinates are already in grid view space, so they are hit-tested
            // directly.
            GridHitInfo hitInfo = this.gridViewPositionList.CalcHitInfo(new Point(e.X, e.Y));
            // Only clicks inside a row or on empty space count.
            if (hitInfo.InRow || hitInfo.HitTest == GridHitTest.None)
            {
                // With a single row, clicking it cannot change the selection, so SelectionChanged
                // would not fire. The selection command is run here directly instead.
                if (this.gridViewPositionList.RowCount == 1)//如果行数为1单击更改行选项，暂时无解
                {
                    this.ViewModel.SelectPositionSizeCmd.Execute(null);
                }
            }
        }

        /// <summary>
        /// 双击打开指令对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewPositionList_DoubleClick(object sender, EventArgs e)
        {
            // The hit point is taken from the current mouse position converted to this control's
            // coordinates.
            GridHitInfo info = this.gridViewPositionList.CalcHitInfo(this.PointToClient(Control.MousePosition));

            //不等于行且等于单元格且双击的不是筛选改为双击筛选合约功能增加的判断为False
            if (info.HitTest == GridHitTest.Footer || info.HitTest == GridHitTest.Column
                || info.HitTest == GridHitTest.ColumnFilterButton || info.HitTest == GridHitTest.ColumnButton) return;
            // Header, footer and filter-button hits returned above. A cell hit still needs a
            // column to reach the filter branches. Hits without a column, such as empty space, go
            // straight to the order branch below.
            if (info.Column != null)
            {
                // Double-clicking an account or contract cell filters on that cell. When pattern
                // filtering is on, it also activates the account page.
                if (string.Compare(info.Column.FieldName, "TradeId") == 0
                    || string.Compare(info.Column.FieldName, "CodeSymbolName") == 0
                    || string.Compare(info.Column.FieldName, "Code") == 0)
                {
                    // Filters the focused column by the focused cell's value for all target views,
                    // tagged with the history flag.
                    gridViewPositionList.HandleFocusedColumnFilterConditionEq(this.ViewModel.IsHistory, ECellFilterOpearateObject.All);
                    // The page switch here depends on IsEnablePatternFilter. Without it the filter
                    // applies and the current page stays.
                    if (IsEnablePatternFilter)
                    {
                        ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 0);
                    }
                    return;
                }
                else if (string.Compare(info.Column.FieldName, nameof(PositionSizeEntity.StrategySource)) == 0)
                {
                    // The strategy source filter maps this grid's account and code fields onto the
                    // other page's field names.
                    gridViewPositionList.HandleMultiColumnFilterConditionEq(this.ViewModel.IsHistory, ECellFilterOpearateObject.Pattern,
                        new List<Tuple<string, string>> { new Tuple<string, string>("TradeId", "AccountDesc"), new Tuple<string, string>("Code", "GoodsCode") });
                    // Unlike the account and contract branch, this page switch happens whatever
                    // IsEnablePatternFilter says.
                    ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 1);
                    return;
                }
            }

            // The selection is stored for callers before the dialog opens or the form closes.
            selectedPsList = new List<PositionSizeEntity>(GetSelectedRows());
            // The flag set through SetIsShowShowCoverPosition picks between opening the cover
            // order window and closing the host form.
            if (isShowShowCoverPosition)
            {
                // Nothing happens when no mapped row is selected. ShowPlaceOrderCover picks the
                // same first row on its own.
                var curPsEntity = GetSelectedRows().FirstOrDefault();
                if (curPsEntity == null)
                    return;

                // Opens the order window with the default EPositionOperater_CloseNet operation.
                ShowPlaceOrderCover();
            }
            else
            {
                // FindForm walks up the parent chain. When the control is not hosted in a form,
                // nothing happens.
                Form currentForm = this.FindForm();
                if (currentForm != null)
                {
                    // In picker mode (no cover dialog), a double-click closes the host form with
                    // OK.
                    currentForm.DialogResult = DialogResult.OK;
                }
            }

        }

        /// <summary>
        /// 鼠标右键[菜单]事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PositionList_MouseUp(object sender, MouseEventArgs e)
        {
            // The handler is attached to the view, so the sender is expected to be a GridView.
            // Anything else is ignored.
            GridView gridView = sender as GridView;
            if (gridView == null)
                return;

            GridHitInfo info = gridViewPositionList.CalcHitInfo(e.Location);
            // Right-clicks on headers, footer or empty space do not open the row menu.
            if (info.HitTest == GridHitTest.Column || info.HitTest == GridHitTest.Footer || info.HitTest == GridHitTest.None)
                return;

            // Only a single right-button click opens the menu. Left clicks and double right-clicks
            // are ignored here.
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                // Converted to screen coordinates because PopupMenu.ShowPopup takes a screen
                // point.
                menuPt = this.PointToScreen(e.Location);
                // The clicked column's field name, or null when the click was not on a column, is
                // passed on. The pattern run later chooses its side and its volumes from that
                // column.
                ShowContextMenu(menuPt, info.Column?.FieldName);
                // 设置账户调整过滤
                SetAdjustPositionTradeAccounts();
            }
        }

        /// <summary>
        /// 加载右键菜单
        /// </summary>
        /// <param name="pt"></param>
        private void ShowContextMenu(Point pt, string colFieldName)
        {
            // Right-clicks after Cleanup find no view model and show no menu.
            if (ViewModel == null)
            {
                return;
            }

            // The menu is rebuilt on every right-click from fresh items. Only the display-style
            // items are cached and reused.
            popupMenu.ItemLinks.Clear();
            // All items except the style items are created fresh on every right-click. Their
            // lambdas therefore read the selection that is current when the item is clicked.
            BarButtonItem bbiOrder = new BarButtonItem()
            {
                Name = "bbiOrder",
                Caption = @"交易师",
            };

            // 下单交易师
            bbiOrder.ItemClick += (o, e) =>
            {
                // Only the focused selected row is used. With no focus on a selected row, nothing
                // happens.
                List<PositionSizeEntity> rowDataList = GetSelectedRows(true);
                if (rowDataList == null || rowDataList.Count == 0)
                {
                    return;
                }

                // Only the focused selected row is passed to the view model's place-order command.
                this.ViewModel.ShowPlaceOrderCmd.Execute(rowDataList.FirstOrDefault());
            };

            // Real版菜单项
            popupMenu.ItemLinks.Add(bbiOrder, true);
            // Derived controls add their items here, directly after the order item and before the
            // pattern items.
            InsertRealContextMenus(popupMenu);

            // 模式运行
            if (!LoadCustomPatternMenuItem(colFieldName))
            {
                // Reached when there is no selection or no pattern. The click passes a null
                // pattern, and ShowModelPlaceOrder returns at once for null, so this item does
                // nothing when clicked.
                BarButtonItem bbiModelPlaceOrder = new BarButtonItem()
                {
                    Name = "bbiModelPlaceOrder",
                    Caption = "模式运行"
                };
                bbiModelPlaceOrder.ItemClick += (o, e) =>
                {
                    ShowModelPlaceOrder(null, colFieldName);
                };
                popupMenu.ItemLinks.Add(bbiModelPlaceOrder);
            }

            // 其他版菜单项
            InsertOtherContextMenus(popupMenu);

            // 交易版费TBSmart的批量下单相关功能
            if (AppHelper.IsTBSmart)
            {
                // Added only when the application flag tested above is set. Both child items run
                // view-model commands with a null parameter.
                BarSubItem bsiAddToBatchOrder = new BarSubItem()
                {
                    Name = "bsiAddToBatchOrder",
                    Caption = "批量下单"
                };
                popupMenu.ItemLinks.Add(bsiAddToBatchOrder);
                //同步净杠杆
                BarButtonItem bbiAddToBatchOrderLevel = new BarButtonItem()
                {
                    Name = "bbiAddToBatchOrderLevel",
                    Caption = "同步净杠杆"
                };
                bbiAddToBatchOrderLevel.ItemClick += (o, e) =>
                {
                    this.ViewModel.AddToBatchOrderCmd.Execute(null);
                };
                bsiAddToBatchOrder.ItemLinks.Add(bbiAddToBatchOrderLevel);

                //等权重
                BarButtonItem bbiAddToBatchOrderWeight = new BarButtonItem()
                {
                    Name = "bbiAddToBatchOrderWeight",
                    Caption = "等权重"
                };
                bbiAddToBatchOrderWeight.ItemClick += (o, e) =>
                {
                    this.ViewModel.AddToBatchOrderWeightCmd.Execute(null);
                };
                bsiAddToBatchOrder.ItemLinks.Add(bbiAddToBatchOrderWeight);
            }
            // 合并筛选菜单
            gridViewPositionList.LoadFilterFocusedCellContextMenu(popupMenu, this.ViewModel.IsHistory, IsEnablePatternFilter, true);
            // 添加到投资分析报表分析表
            BarButtonItem bbiAddToPortfolioReport = new BarButtonItem()
            {
                Name = "bbiAddToPortfolioReport",
                Caption = "显示投资分析"
            };
            // 账户\标的 未绑定账户或未绑定 提示 添加到报表分析界面
            // 重复项过滤
            bbiAddToPortfolioReport.ItemClick += (o, e) =>
            {
                // 跳转到报表分析
                ShowAddToPortfolioReport();
            };
            // Begins a new group, which separates the report, chart and calculator items from the
            // filter items added just before.
            popupMenu.ItemLinks.Add(bbiAddToPortfolioReport, true);

            // 显示K线图表决策窗口
            BarButtonItem bbiShowKLineChartWindow = new BarButtonItem()
            {
                Name = "bbiShowKLineChartWindow",
                Caption = "显示K线"
            };
            bbiShowKLineChartWindow.ItemClick += (o, e) =>
            {
                this.ViewModel.ShowKLineChartCmd.Execute(null);
            };
            popupMenu.ItemLinks.Add(bbiShowKLineChartWindow, true);

            // 显示分时图
            BarButtonItem bbiShowTimeSharingWindow = new BarButtonItem()
            {
                Name = "bbiShowTimeSharingWindow",
                Caption = "显示分时图"
            };
            bbiShowTimeSharingWindow.ItemClick += (o, e) =>
            {
                this.ViewModel.ShowTimeSharingCmd.Execute(null);
            };
            popupMenu.ItemLinks.Add(bbiShowTimeSharingWindow);

            // 显示委托简单计算界面
            BarButtonItem bbiAddCalculatorWindow = new BarButtonItem()
            {
                Name = "bbiAddCalculatorWindow",
                Caption = "头寸计算"
            };
            bbiAddCalculatorWindow.ItemClick += (o, e) =>
            {
                // Same focused-row rule as the order item. Only the focused selected row reaches
                // the calculator command.
                List<PositionSizeEntity> rowDataList = GetSelectedRows(true);
                if (rowDataList == null || rowDataList.Count == 0)
                {
                    return;
                }

                this.ViewModel.ShowPositionCalculatorCmd.Execute(rowDataList.FirstOrDefault());
            };
            popupMenu.ItemLinks.Add(bbiAddCalculatorWindow);

            // 载入定制行情菜单项
            LoadCustomQuoteMenuItem();

            // 分类字段
            BarSubItem menuItemCodeType = new BarSubItem()
            {
                Name = "menuItemCodeType",
                Caption = "分类字段"
            };
            popupMenu.ItemLinks.Add(menuItemCodeType);

            // One check item per classification field. The checked item matches the field saved in
            // settings.
            foreach (var fieldName in this.ViewModel.QuoteFieldNames)
            {
                // The name includes the numeric field id, which keeps the names distinct within
                // the submenu. The check mark follows the field saved in the trade settings, not
                // the view model's SelectedCodeType.
                var item = new BarCheckItem()
                {
                    Name = "barCheckItemCodeType" + (int)fieldName.FieldID,
                    Caption = fieldName.FieldName,
                    Checked = fieldName.FieldID == SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType
                };
                // The lambda captures the foreach variable. Since C# 5 each iteration has its own
                // variable, so each item selects its own field. The click raises
                // ShowCodeTypeChanged with an empty EventArgs, whereas CheckShowCodeType passes
                // null.
                item.ItemClick += (o, e) =>
                {
                    this.ViewModel.SelectedCodeType = fieldName;

                    this.ShowCodeTypeChanged?.Invoke(this, new EventArgs());
                };
                menuItemCodeType.ItemLinks.Add(item);
            }

            {
                // 显示风格
                BarSubItem bsiDisplayType = new BarSubItem() { Name = "bsiDisplayType", Caption = "显示风格" };
                popupMenu.ItemLinks.Add(bsiDisplayType);
                // The cached style check items are linked into a new submenu on every menu build.
                CreateDisplayStyleMenu(bsiDisplayType);
            }

            // The linkage-group item reuses one popup container and one group control across menu
            // openings.
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(
                   pccGangedGroup, this.UCGangedGroup), true);
            // 导出菜单
            if (this.ViewModel.IsHistory == false)
            {
                // History lists get no export item.
                BarButtonItem bbiExportCSVFile = new BarButtonItem()
                {
                    Name = "bbiExportCSVFile",
                    Caption = "导出"
                };
                bbiExportCSVFile.ItemClick += (o, e) =>
                {
                    this.ViewModel.DataGridExportCSVFileCmd.Execute(null);
                };

                popupMenu.ItemLinks.Add(bbiExportCSVFile);
            }

            // 添加弹出窗口菜单
            BarButtonItem bbiZoomWindow = new BarButtonItem()
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口",
                ShortcutKeyDisplayString = this.IsHideMenuShortcutKey ? null : "F3"
            };
            bbiZoomWindow.ItemClick += (o, e) =>
            {
                this.ViewModel.ZoomWindowCmd.Execute(null);
            };
            popupMenu.ItemLinks.Add(bbiZoomWindow, true);

            // 最大化菜单
            BarButtonItem bbiMax = new BarButtonItem()
            {
                Name = "bbiMax",
                Caption = (this.IsMaximize || this.OutermostBaseUC.IsMaximize) ? "还原" : "最大化",
                ShortcutKeyDisplayString = this.IsHideMenuShortcutKey ? null : "F2"
            };
            bbiMax.ItemClick += (o, e) =>
            {
                this.MaximizeOrRestore(this.OutermostBaseUC);
            };
            popupMenu.ItemLinks.Add(bbiMax);

            // The popup is shown at screen coordinates computed from the right-click location.
            popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// 创建风格菜单，为调整合约服务
        /// </summary>
        /// <param name="bsiDisplayType"></param>
        /// <returns></returns>
        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            // A fresh restore item is created on every build. Only the style check items are
            // cached.
            var bbiRestoreDisplayStyleLayout = new BarButtonItem()
            {
                Caption = "恢复当前风格字段默认布局"
            };
            bbiRestoreDisplayStyleLayout.ItemClick += (o, eventArgs) =>
            {
                RestoreDisplayLayout();
            };
            bsiDisplayType.ItemLinks.Add(bbiRestoreDisplayStyleLayout);
            // Close, LockProfit and OTC styles are offered only when broker common functions are
            // not disabled.
            var isMetal = !BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo);
            // Adds one style item, creating and caching it on first use.
            Action<EDisplayType> objAddDisplayType = type =>
            {
                BarCheckItem item;
                // Items are cached per display type. Their click handler is therefore attached
                // only once, however often the menu is rebuilt.
                if (htDisplayItem.ContainsKey(type))
                {
                    item = htDisplayItem[type];
                }
                else
                {
                    item = new BarCheckItem()
                    {
                        Name = string.Format("barCheckItemType{0}", type),
                        Caption = NormalCommon.GetDesciption(type),
                    };
                    item.ItemClick += (o, e) =>
                    {
                        this.SelectDisplayType(type);
                    };
                    htDisplayItem.Add(type, item);
                }
                // Normal is added with beginGroup true, which draws a separator between the
                // restore item and the style items.
                if (type == EDisplayType.Normal)
                {
                    bsiDisplayType.ItemLinks.Add(item, true);
                }
                else
                {
                    bsiDisplayType.ItemLinks.Add(item);
                }
                // The check mark follows the view model's current style each time the menu is
                // built.
                item.Checked = this.ViewModel?.DisplayType == type;
            };
            // 展示风格依执业许可
            objAddDisplayType.Invoke(EDisplayType.Normal);
            // Resulting order: Normal, then Futures and FuturesS when allowed, then Stocks, then
            // Common when allowed. With broker functions disabled, only Normal and Stocks appear.
            if (isMetal)
            {
                objAddDisplayType.Invoke(EDisplayType.Futures);
                objAddDisplayType.Invoke(EDisplayType.FuturesS);
            }
            objAddDisplayType.Invoke(EDisplayType.Stocks);
            if (isMetal)
            {
                objAddDisplayType.Invoke(EDisplayType.Common);
            }

            // Returns the submenu it was given, now filled.
            return bsiDisplayType;
        }
        #region 自定义菜单栏

        /// <summary>
        /// 加载自定义模式菜单
        /// </summary>
        private bool LoadCustomPatternMenuItem(string fieldName)
        {
            //获取当前选中的合约，没有合约直接返回不添加菜单
            var selectedPositionSizeEntityList = GetSelectedRows();
            // Rows come from GetSelectedRows, so handles without a mapped row are already dropped.
            List<NativeCodeID> codeIds = selectedPositionSizeEntityList.Select(c => c.CodeID).ToList();
            // With no selected contract, no pattern submenu is added. The caller then falls back
            // to the plain item.
            if (codeIds.Count < 1) return false;

            // Asks the pattern service for the available trade-style patterns. An empty result
            // also makes the caller fall back to the plain item.
            var patternItemList = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetPatternItems(false, true, NativeRuleVisualType.ERuleVisual_All, CPatternItem.TradeStyles(), true);

            if (patternItemList.Count < 1) return false;

            BarSubItem bsiModePlaceOrder = new BarSubItem()
            {
                Name = "bbiModePlaceOrder",
                Caption = "模式运行"
            };
            // Adds to the popupMenu field, not to a parameter. The method is therefore only
            // meaningful while ShowContextMenu is filling that menu.
            popupMenu.ItemLinks.Add(bsiModePlaceOrder);
            foreach (var item in patternItemList)
            {
                BarButtonItem bbiPatternItem = new BarButtonItem()
                {
                    Name = string.Format("bbiPatternItem{0}", item.StrategyName),
                    Caption = item.StrategyName,
                    Hint = item.StrategyDesc,
                };
                // Each lambda captures its own pattern item and the clicked column name. A click
                // runs that pattern with the side and volume rules of the clicked column.
                bbiPatternItem.ItemClick += (o, e) =>
                {
                    ShowModelPlaceOrder(item, fieldName);
                };
                bsiModePlaceOrder.ItemLinks.Add(bbiPatternItem);
            }

            return true;
        }

        private void LoadCustomQuoteMenuItem()
        {
            // The helper appends the custom quote items and calls AddCustomQuote with the item
            // chosen.
            DevWfHelper.LoadCustomQuoteMenuItem(this.popupMenu, AddCustomQuote);
        }

        private void AddCustomQuote(CustomQuoteItem quoteItem)
        {
            // Passes only the item's ID. After Cleanup the null-conditional makes this a no-op.
            this.ViewModel?.AddCustomQuoteCmd.Execute(quoteItem.ID);
        }

        /// <summary>
        /// 收集选中行的交易账户
        /// </summary>
        private void SetAdjustPositionTradeAccounts()
        {
            List<PositionSizeEntity> plist = new List<PositionSizeEntity>();
            List<NativeTradeAccountID> acounts = new List<NativeTradeAccountID>();

            foreach (var rhandle in gridViewPositionList.GetSelectedRows())
            {
                var ps = GetRowData(rhandle, false);
                // Handles without a mapped row are skipped, so the collected lists hold only real
                // positions.
                if (ps == null)
                    continue;
                plist.Add(ps);
                acounts.Add(ps.GetPositionSizeInfo().tradeAcc);
            }
            // Accounts are de-duplicated by value, so several rows for one account give one entry.
            var queryAcounts = acounts.Distinct().ToList();
        }

        private void GridViewPositionList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Also blocked while ScrollGridToDataRow selects rows in code.
            if (!AllowSelectionChanged || this.ViewModel == null)
                return;
            this.ViewModel.SelectPositionSizeCmd.Execute(null);
        }

        private void GridViewPositionList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Placeholder values from asynchronous loading are left to the grid's default
            // painting.
            if (e.CellValue is DevExpress.Data.NotLoadedObject)
            {
                return;
            }

            // Only the listed columns are custom drawn. Average price and floating profit are
            // drawn here only when the style is not Stock. In Stock style they fall back to the
            // grid's own painting and to the display text set in CustomColumnDisplayText.
            if (e.Column != gridColInitialPosition && e.Column != gridColTodayProfitC && e.Column != gridColTodayProfitS
                && e.Column != gridColCloseProfit && e.Column != gridColCloseProfitO && e.Column != gridColCloseProfitS
                && e.Column != gridColRisk && e.Column != gridColTodayProfitCateRatioC && e.Column != gridColTodayProfitCateRatioS
                && e.Column != gridColNetPosition && e.Column != gridColTodayPosition && e.Column != gridColLongShortDesc
                && e.Column != gridColYestodayPosition && e.Column != gridColLongShortAvailablePosition
                && !(this.ViewModel.DisplayType != EDisplayType.Stocks && (e.Column == this.gridColAvgPrice || e.Column == this.gridColFloatingProfit))
                )
            {
                return;
            }

            bool? positive = null;
            PositionSizeEntity pse = GetRowData(e.RowHandle, false);
            if (pse == null) return;
            // A row with TotalPosition 0 gets a null sign. DataToColor and the data brush then use
            // the grey default colour for it, which marks flat rows visually.
            if (pse.TotalPosition != 0)
            {
                positive = true;
            }
            else if (pse.TotalPosition == 0)
            {
                positive = null;
            }

            // Both brushes start black. brushTitle later takes the sign colour of the cell value.
            // brushData becomes grey for flat rows and stays black otherwise.
            SolidBrush brushTitle = new SolidBrush(Color.Black);
            SolidBrush brushData = new SolidBrush(Color.Black);
            // fontTitle belongs to the grid appearance and is not disposed. Only the copies
            // created here are disposed at the end of the handler.
            Font fontTitle = gridViewPositionList.Appearance.Row.Font;
            Font RowFont = new Font(fontTitle, fontTitle.Style);
            // The bottom line uses a fixed 8-point font, so the second line stays smaller than the
            // row font regardless of the row appearance.
            Font footFont = new Font(gridViewPositionList.Appearance.Row.Font.FontFamily, 8f, FontStyle.Regular, GraphicsUnit.Point);

            // The long/short column paints its own red and green colours further down, so it skips
            // the value-based colouring.
            if (e.Column != gridColLongShortDesc)
            {
                brushTitle.Color = CommonHelper.DataToColor(Convert.ToDouble(e.CellValue), positive);
                brushData.Color = positive == null ? ThemeColors.ColorDefaultGrayText : Color.Black;
            }

            // Worked layout for the two-line cells: with Bounds.Right 300, a reserved bottom width
            // of 40, pWidth 5 and a top width of 30, xPos is 225. The top value is drawn only when
            // Bounds.Left is at most 225. The bottom line is right-aligned at 300 minus its own
            // width.
            if (e.Column == gridColInitialPosition)
            {
                string topText = pse.InitialPosition.ToString();
                // The bottom line shows the long and short initial positions, for example "3-1".
                string botText = string.Format("{0}-{1}", pse.LongInitialPosition, pse.ShortInitialPosition);

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                // The reserve is the largest bottom width recorded so far, so the top value keeps
                // its place even when the current bottom text is narrower.
                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                // The bottom line is always drawn, flush right and flush bottom. Only the top
                // value can be skipped.
                e.Graphics.DrawString(botText, footFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColAvgPrice)
            {
                string strValue = string.Empty;
                // Prices within 1e-6 of zero count as absent. With both sides present, the two
                // prices are joined by a space, each formatted to the contract's decimal digits.
                if (!NormalCommon.IsZero(pse.LongAvgPriceO, 1e-6) && !NormalCommon.IsZero(pse.ShortAvgPriceO, 1e-6))
                {
                    strValue = string.Format("{0} {1}",
                            pse.LongAvgPriceO.ToPriceString(pse.DecimalDigits),
                            pse.ShortAvgPriceO.ToPriceString(pse.DecimalDigits));
                }
                else if (!NormalCommon.IsZero(pse.LongAvgPriceO, 1e-6))
                {
                    strValue = string.Format("{0}",
                            pse.LongAvgPriceO.ToPriceString(pse.DecimalDigits));
                }
                else if (!NormalCommon.IsZero(pse.ShortAvgPriceO, 1e-6))
                {
                    strValue = string.Format("{0}",
                            pse.ShortAvgPriceO.ToPriceString(pse.DecimalDigits));
                }

                var sz1 = e.Graphics.MeasureString(strValue, footFont);
                // When the "long short" pair is wider than the cell, only the short average price
                // is shown instead.
                if (e.Bounds.Right - (int)sz1.Width < e.Bounds.X)
                {
                    strValue = string.Format("{0}",
                            pse.ShortAvgPriceO.ToPriceString(pse.DecimalDigits));
                    sz1 = e.Graphics.MeasureString(strValue, footFont);
                }
                // The average price is a single line in the small font, right- and bottom-aligned
                // and coloured with brushData.
                e.Graphics.DrawString(strValue, footFont, brushData, new PointF(e.Bounds.Right - sz1.Width, e.Bounds.Bottom - sz1.Height));

            }
            else if (e.Column == gridColFloatingProfit)
            {
                // The top line is the combined floating profit with its rate in brackets. A rate
                // of 0.0512 formats with P2 as 5.12 followed by the percent sign.
                string topText = pse.FloatProfitO.ToCommaString() + "(" + pse.ProfitPercentageO.ToString("P2") + ")";
                string botText = string.Empty;
                // With both sides held, the bottom line lists the long figure, then the short
                // figure, each with its own rate.
                if (!NormalCommon.IsZero(pse.LongTotal, 1e-6) && !NormalCommon.IsZero(pse.ShortTotal, 1e-6))
                {
                    botText = string.Format("{0} {1}",
                            pse.LongFloatProfitO.ToCommaString() + "(" + pse.LongProfitPercentageO.ToString("P2") + ")",
                            pse.ShortFloatProfitO.ToCommaString() + "(" + pse.ShortProfitPercentageO.ToString("P2") + ")");
                }
                else if (!NormalCommon.IsZero(pse.LongTotal, 1e-6))
                {
                    // With only one side held, the combined top text is dropped and the
                    // single-side figure is shown as the bottom line alone.
                    topText = string.Empty;
                    botText = string.Format("{0}",
                         pse.LongFloatProfitO.ToCommaString() + "(" + pse.LongProfitPercentageO.ToString("P2") + ")");
                }
                else if (!NormalCommon.IsZero(pse.ShortTotal, 1e-6))
                {
                    topText = string.Empty;
                    botText = string.Format("{0}",
                        pse.ShortFloatProfitO.ToCommaString() + "(" + pse.ShortProfitPercentageO.ToString("P2") + ")");
                }


                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                // The same width reserve as the other two-line cells, keyed by this column.
                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }

                //查看是否会影响上面一行
                xPos = e.Bounds.Right - (int)sz2.Width;
                // If the bottom text is wider than the cell, it is drawn clipped into a rectangle
                // starting at the cell's left edge instead of overflowing to the left.
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(botText, footFont, brushData, new PointF(xPos,
                        e.Bounds.Bottom - sz2.Height));
                }
                else
                {
                    // The clip width is capped at the cell width, so the text is cut at the cell's
                    // right border instead of overflowing.
                    var width = Math.Min((int)sz2.Width, e.Bounds.Width);
                    e.Graphics.DrawString(botText, footFont, brushData, new RectangleF(e.Bounds.Left,
                        e.Bounds.Bottom - sz2.Height, width, sz2.Height));
                }

            }
            else if (e.Column == gridColTodayProfitC)
            {
                // Daily profit appears on top, rounded to an integer, with the daily ratio below.
                // Unlike the position columns, both lines use the row font.
                string topText = pse.TodayProfitC.ToString("F0");
                string botText = pse.TodayProfitRatioC.ToString("P2");


                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, RowFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, RowFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColTodayProfitS)
            {
                string topText = pse.TodayProfitS.ToString("F0");
                string botText = pse.TodayProfitRatioS.ToString("P2");


                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, RowFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, RowFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColCloseProfitO)
            {
                // Close-profit cells draw one integer value, right-aligned with a pWidth gap and
                // coloured by sign.
                string topText = pse.CloseProfitO.ToString("F0");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);


                e.Graphics.DrawString(topText, RowFont, brushTitle, new Point((int)(e.Bounds.Right - pWidth - sz1.Width), (int)(e.Bounds.Bottom - sz1.Height)));

            }
            else if (e.Column == gridColCloseProfit)
            {
                string topText = pse.CloseProfitC.ToString("F0");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);


                e.Graphics.DrawString(topText, RowFont, brushTitle, new Point((int)(e.Bounds.Right - pWidth - sz1.Width), (int)(e.Bounds.Bottom - sz1.Height)));

            }
            else if (e.Column == gridColCloseProfitS)
            {

                string topText = pse.CloseProfitS.ToString("F0");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);


                e.Graphics.DrawString(topText, RowFont, brushTitle, new Point((int)(e.Bounds.Right - pWidth - sz1.Width), (int)(e.Bounds.Bottom - sz1.Height)));

            }
            else if (e.Column == gridColRisk)
            {
                // Risk is drawn as a two-decimal percentage with brushData, so it is black or grey
                // rather than sign-coloured.
                string topText = pse.Risk.ToString("P2");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);


                e.Graphics.DrawString(topText, RowFont, brushData, new Point((int)(e.Bounds.Right - pWidth - sz1.Width), (int)(e.Bounds.Bottom - sz1.Height)));

            }
            else if (e.Column == gridColTodayProfitCateRatioC)
            {
                // Both drawdown lines use brushData. The top is the drawdown ratio and the bottom
                // is the daily profit ratio.
                string topText = pse.TodayProfitCateRatioC.ToString("P2");
                string botText = pse.TodayProfitRatioC.ToString("P2");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, RowFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushData, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }

                e.Graphics.DrawString(botText, RowFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));

            }
            else if (e.Column == gridColTodayProfitCateRatioS)
            {
                string topText = pse.TodayProfitCateRatioS.ToString("P2");
                string botText = pse.TodayProfitRatioS.ToString("P2");

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, RowFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushData, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }

                e.Graphics.DrawString(botText, RowFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));

            }
            else if (e.Column == gridColNetPosition)
            {
                // Example: NetPosition 3, LongTotal 5 and ShortTotal 2 draw "3" on top and "5-2"
                // below.
                string topText = string.Format("{0}", pse.NetPosition);
                string botText = string.Format("{0}-{1}", pse.LongTotal, pse.ShortTotal);

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, footFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColTodayPosition)
            {
                // Today's position goes on top, with its long and short parts below, in the same
                // layout as the net position cell.
                string topText = string.Format("{0}", pse.TodayPosition);
                string botText = string.Format("{0}-{1}", pse.LongTodayPosition, pse.ShortTodayPosition);

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, footFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColLongShortDesc)
            {
                //同时有多头空头的时候显示[多][空]
                var topText = "多";
                // The long marker's width is measured even when that marker is not drawn, so the
                // short marker keeps a fixed offset.
                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);

                // The markers depend only on positive totals. A row with neither side held draws
                // nothing in this column.
                if (pse.LongTotal > 0)
                {
                    brushTitle.Color = Color.Red;
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(e.Bounds.Left, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                if (pse.ShortTotal > 0)
                {
                    brushTitle.Color = Color.Green;
                    // The short marker is offset by the width of the long marker plus pWidth. That
                    // keeps its slot fixed whether or not the long marker is drawn.
                    e.Graphics.DrawString("空", RowFont, brushTitle, new Point((int)(e.Bounds.Left + pWidth + sz1.Width), (int)(e.Bounds.Bottom - sz1.Height)));
                }
            }
            else if (e.Column == gridColYestodayPosition)
            {
                // Yesterday's position uses the same two-line layout, with its long and short
                // parts below.
                string topText = string.Format("{0}", pse.YestodayPosition);
                string botText = string.Format("{0}-{1}", pse.LongYestodayPosition, pse.ShortYestodayPosition);

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, footFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }
            else if (e.Column == gridColLongShortAvailablePosition)
            {
                // The closable total goes on top, with the long and short closable amounts below.
                string topText = string.Format("{0}", pse.LongShortAvailablePosition);
                string botText = string.Format("{0}-{1}", pse.LongAvailablePosition, pse.ShortAvailablePosition);

                SizeF sz1 = e.Graphics.MeasureString(topText, RowFont);
                SizeF sz2 = e.Graphics.MeasureString(botText, footFont);

                int maxWidth = GetDrawMaxWidth(e.Column, (int)sz2.Width);

                //判断绘制是否会影响下一列内容
                int xPos = e.Bounds.Right - maxWidth - pWidth - (int)sz1.Width;
                if (e.Bounds.Left <= xPos)
                {
                    e.Graphics.DrawString(topText, RowFont, brushTitle, new Point(xPos, (int)(e.Bounds.Bottom - sz1.Height)));
                }
                e.Graphics.DrawString(botText, footFont, brushData, new PointF(e.Bounds.Right - sz2.Width, e.Bounds.Bottom - sz2.Height));
            }

            // Marks the cell as painted so the grid does not draw its default text over the custom
            // text.
            e.Handled = true;

            // Disposal happens at the end of the handler. Every early return above comes before
            // any of these objects are created.
            brushTitle.Dispose();
            brushData.Dispose();
            RowFont.Dispose();
            footFont.Dispose();
        }

        /// <summary>
        /// Sets the fore colours used by the grid's own painting. Custom-drawn columns choose their
        /// own brushes in CustomDrawCell.
        /// </summary>
        private void GridViewPositionList_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            bool? positive = null;
            PositionSizeEntity pse = GetRowData(e.RowHandle, false);
            // Rows without a mapped entity keep the default appearance.
            if (pse == null) return;
            if (pse.TotalPosition != 0)
            {
                positive = true;
            }
            else if (pse.TotalPosition == 0)
            {
                positive = null;
            }
            if (e.Column == this.gridColNetLever || e.Column == this.gridColTodayProfitC || e.Column == this.gridColTodayProfitS
                || e.Column == this.gridColCloseProfit || e.Column == this.gridColCloseProfitO || e.Column == this.gridColCloseProfitS
                || e.Column == this.gridColFloatingProfit || e.Column == this.gridColFloatProfitP || e.Column == this.gridColChgClosePercent
                || e.Column == this.gridColChgSettlePercent
                || e.Column == this.gridColLongProfit || e.Column == this.gridColShortProfit)
            {
                // Profit-like columns take their colour from the sign of their value. All other
                // columns in flat rows (null sign) are greyed.
                e.Appearance.ForeColor = CommonHelper.DataToColor(Convert.ToDouble(e.CellValue), positive);
            }
            else if (!positive.HasValue)
            {
                e.Appearance.ForeColor = ThemeColors.ColorDefaultGrayText;
            }
        }

        /// <summary>
        /// Returns the width recorded for this column, not the width just measured. The recorded
        /// width only grows. Calls with 40, 55, 30 return 40, 40, 55 and leave 55 stored. The left
        /// text is therefore placed against a stable reserve and does not jitter as values change.
        /// The cache is emptied whenever the row count changes.
        /// </summary>
        private int GetDrawMaxWidth(GridColumn column, int width)
        {
            int ret = width;
            if (initWidth.ContainsKey(column))
            {
                int oldWidth = initWidth[column];
                ret = oldWidth;
                if (width > oldWidth)
                {
                    initWidth[column] = width;
                }
            }
            else
            {
                // The first call for a column records the given width and returns it unchanged.
                initWidth.Add(column, ret);
            }
            return ret;
        }

        /// <summary>
        /// "###,0" groups thousands and rounds to an integer: 1234567.6 gives "1,234,568", while
        /// "F0" gives "1234568". Zero gives "0" in both forms.
        /// </summary>
        private string FormatValueString(double dValue, bool isDisplayThousand)
        {
            if (!isDisplayThousand)
            {
                return dValue.ToString("F0");
            }
            else
            {
                return dValue.ToString("###,0");
            }
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewPositionList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The range check on ListSourceRowIndex protects GetRowData and PositionSizeList
            // lookups while the list is being changed from elsewhere. Placeholder NotLoadedObject
            // values are also left untouched.
            if (e.Value == null || this.ViewModel == null
                || e.Value is DevExpress.Data.NotLoadedObject
                || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= this.ViewModel.PositionSizeList.Count)
            {
                return;
            }

            // The setting is read on every call, so the text follows it without caching.
            bool displayThousand = SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand;
            if (e.Column == gridColNetLever || e.Column == gridColLongLever || e.Column == gridColShortLever)
            {
                // Leverage columns always show three decimals, for example 1.23456 becomes
                // "1.235".
                e.DisplayText = string.Format("{0:F3}", Convert.ToDouble(e.Value));
            }
            else if (e.Column == this.gridColNetMarketValue || e.Column == this.gridColTodayProfitC
                || e.Column == gridColTodayProfitS || e.Column == gridColCloseProfit
                || e.Column == gridColCloseProfitO || e.Column == gridColCloseProfitS
                || e.Column == gridColMargin || e.Column == this.gridColLongMarketValue
                || e.Column == gridColLongProfit || e.Column == gridColLongTodayPosition
                || e.Column == this.gridColShortMarketValue || e.Column == gridColShortProfit
                || e.Column == gridColShortTodayPosition
                //参考市值，参考盈亏，多单可平，多单未平冻结，多单总持仓，空单总持仓,逐笔手续费
                || e.Column == gridColRefMarketValue || e.Column == gridColLongAvailablePosition
                || e.Column == gridColRefProfit || e.Column == gridColLongFrozenClose
                || e.Column == gridColLongTotal || e.Column == gridColShortTotal
                || e.Column == gridColCommissionCharge)
            {
                // Whole-number display. Whether thousands separators are used follows the system
                // trade setting read on every call.
                e.DisplayText = FormatValueString(Convert.ToDouble(e.Value), displayThousand);
            }
            else if (e.Column == gridColInitialPosition)
            {
                // The row here is looked up by data-source index (isSourceIndex true), unlike the
                // drawing handlers which pass grid row handles.
                PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                if (pse != null)
                {
                    string topText = pse.InitialPosition.ToString();
                    string botText = string.Format("{0}-{1}", pse.LongInitialPosition, pse.ShortInitialPosition);
                    // The drawn cell's two values joined on one line, for example "4 3-1".
                    e.DisplayText = topText + " " + botText;

                }
            }
            else if (e.Column == gridColFloatingProfit)
            {
                // In Stocks style floating profit is plain integer text. Other styles build the
                // long/short breakdown text below.
                if (this.ViewModel.DisplayType != EDisplayType.Stocks)
                {
                    PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                    if (pse != null)
                    {
                        string strTop = pse.FloatProfitO.ToCommaString() + "(" + pse.ProfitPercentageO.ToString("P2") + ")";
                        string strBottom = string.Empty;
                        if (!NormalCommon.IsZero(pse.LongTotal, 1e-6) && !NormalCommon.IsZero(pse.ShortTotal, 1e-6))
                        {
                            strBottom = string.Format("{0} {1}",
                                pse.LongFloatProfitO.ToCommaString() + "(" + pse.LongProfitPercentageO.ToString("P2") + ")",
                                pse.ShortFloatProfitO.ToCommaString() + "(" + pse.ShortProfitPercentageO.ToString("P2") + ")");
                            // Display text mirrors what CustomDrawCell paints. It is used for
                            // filtering, export and copy, where the custom drawing is not applied.
                            e.DisplayText = strTop + " " + strBottom;
                        }
                        else if (!NormalCommon.IsZero(pse.LongTotal, 1e-6))
                        {
                            strBottom = string.Format("{0}",
                                pse.LongFloatProfitO.ToCommaString() + "(" + pse.LongProfitPercentageO.ToString("P2") + ")");
                            e.DisplayText = strBottom ?? "";
                        }
                        else if (!NormalCommon.IsZero(pse.ShortTotal, 1e-6))
                        {
                            strBottom = string.Format("{0}",
                                pse.ShortFloatProfitO.ToCommaString() + "(" + pse.ShortProfitPercentageO.ToString("P2") + ")");
                            e.DisplayText = strBottom ?? "";
                        }
                    }
                    else
                    {
                        // Without a mapped row, the bound value falls back to its integer form.
                        e.DisplayText = FormatValueString(Convert.ToDouble(e.Value), displayThousand);
                    }
                }
                else
                {
                    e.DisplayText = FormatValueString(Convert.ToDouble(e.Value), displayThousand);
                }
            }
            else if (e.Column == gridColFloatProfitP)
            {
                // The rate column uses the same integer formatter as the money columns.
                e.DisplayText = FormatValueString(Convert.ToDouble(e.Value), displayThousand);
            }
            else if (e.Column == gridColChgClosePercent || e.Column == gridColChgSettlePercent
                || e.Column == gridColProfitPercentageO)
            {
                double dValue = Convert.ToDouble(e.Value);
                // Two-decimal percentage: 0.0345 becomes 3.45 followed by the percent sign.
                e.DisplayText = string.Format("{0:P2}", dValue);
            }
            else if (e.Column == gridColAvgPrice)// 数据类型 持仓均价
            {
                PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                if (pse != null)
                {
                    if (this.ViewModel.DisplayType != EDisplayType.Stocks)
                    {
                        string strValue = string.Empty;

                        // The same long/short price text that CustomDrawCell builds, but without
                        // its width fallback, because display text has no cell width.
                        if (!NormalCommon.IsZero(pse.LongAvgPriceO, 1e-6) && !NormalCommon.IsZero(pse.ShortAvgPriceO, 1e-6))
                        {
                            strValue = string.Format("{0} {1}",
                                    pse.LongAvgPriceO.ToPriceString(pse.DecimalDigits),
                                    pse.ShortAvgPriceO.ToPriceString(pse.DecimalDigits));
                        }
                        else if (!NormalCommon.IsZero(pse.LongAvgPriceO, 1e-6))
                        {
                            strValue = string.Format("{0}",
                                    pse.LongAvgPriceO.ToPriceString(pse.DecimalDigits));
                        }
                        else if (!NormalCommon.IsZero(pse.ShortAvgPriceO, 1e-6))
                        {
                            strValue = string.Format("{0}",
                                    pse.ShortAvgPriceO.ToPriceString(pse.DecimalDigits));
                        }
                        e.DisplayText = strValue;
                    }
                    else
                    {
                        // Stock style formats the average price by the contract's own precision
                        // instead of showing the long/short pair.
                        e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), pse.CodeID, false, 0);
                    }
                }
                else
                {
                    // Without a row the contract's precision is unavailable, so the overload
                    // without a code id is used.
                    e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), false);
                }
            }
            else if (e.Column == gridColAvgPriceP)// 此项不需要显示则去掉此列 持仓均价 数据类型
            {
                PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                if (pse != null)
                {
                    e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), pse.CodeID, false, 0);
                }
                else
                {
                    e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), false);
                }
            }
            else if (e.Column == gridColLastPrice || e.Column == gridColLongAvgPrice || e.Column == gridColShortAvgPrice
                || e.Column == gridColPreClose || e.Column == gridColPreSettle || e.Column == gridColPosLever)
            {
                PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                if (pse != null)
                {
                    // Price-like columns use the contract's own precision whenever the row can be
                    // found.
                    e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), pse.CodeID, false, 0);
                }
                else
                {
                    e.DisplayText = CommonHelper.FormatNumberString(Convert.ToDouble(e.Value), false);
                }
            }
            else if (e.Column == gridColAimType)
            {
                // The cast assumes the bound value is an AimType. Another type here would throw
                // inside the display handler.
                e.DisplayText = CommonHelper.GetAimTypeText((AimType)e.Value);
            }
            else if (e.Column == gridColExch)
            {
                // The bound value is cast to NativeExchange, so the column must hold that type.
                e.DisplayText = CommonHelper.GetExchangePlaceName((NativeExchange)e.Value);
            }
            else if (e.Column == gridColRisk || e.Column == gridColTodayProfitCateRatioC || e.Column == gridColTodayProfitCateRatioS)
            {
                // Ratios are shown as percentages with ten decimals, for example 0.5 gives
                // "50.0000000000 %".
                e.DisplayText = string.Format("{0:P10}", Convert.ToDouble(e.Value));
            }
            else if (e.Column == gridColSlidePoint)
            {
                PositionSizeEntity pse = GetRowData(e.ListSourceRowIndex, true);
                // The slide point is shown per filled lot: a total of 12 over FillVolume 4 gives
                // "3.00". With no fills the raw value is left as is, which avoids dividing by
                // zero.
                if (pse != null && pse.FillVolume != 0)
                {
                    e.DisplayText = string.Format("{0:F2}", Convert.ToDouble(e.Value) / (pse.FillVolume * 1.0));
                }
            }
        }

        #endregion 自定义菜单栏

        /// <summary>
        /// 设置显示风格
        /// </summary>
        /// <param name="displayType"></param>
        public void SetDisplayType(EDisplayType displayType)
        {
            // Setting the style and then reloading the layout config lets the layout for that
            // style take effect.
            this.ViewModel.DisplayType = displayType;
            // Requires a view model. The messenger action registered in InternalInit also arrives
            // here, with the style sent by another list.
            LoadLayoutConfig();
        }

        /// <summary>
        /// 选择显示风格
        /// </summary>
        /// <param name="displayType"></param>
        private void SelectDisplayType(EDisplayType displayType)
        {
            // The style is applied locally first. This control is also registered for the
            // broadcast below, so it receives its own message and runs SetDisplayType once more
            // with the same style.
            SetDisplayType(displayType);
            // The choice is broadcast to other lists, which apply it through SetDisplayType. It is
            // also persisted to settings and to the grid layout.
            Messenger.Default.Send(displayType, CyvaNix.Common.MessageIDs.RefreshDataListDisplayType);
            // The settings are persisted and the grid layout is saved after the new style's
            // columns are in place.
            SysGlobals.SaveSysTradeSettings();
            DevWfHelper.SaveGridControlLayout(gridControlPositionList);
        }

        /// <summary>
        /// Builds the Normal style's column set by hand. The visible order follows the index
        /// counter, and each call passes a caption or string.Empty.
        /// </summary>
        private void SetNormalDisplayType()
        {
            var visible = gridColAcc.Visible;

            // All columns are hidden first so only the listed ones remain visible. The account
            // columns are shown again only if they were visible before.
            DevWfHelper.HideGridAllColumns(gridViewPositionList);
            if (visible)
            {
                DevWfHelper.SetGridColVisible(gridColAcc, 0, string.Empty);
                DevWfHelper.SetGridColVisible(gridColTradeInvestor, 1, string.Empty);
            }

            // Indexes 0 and 1 are reserved for the account columns, so the other columns start at
            // 2.
            int index = 2;
            DevWfHelper.SetGridColVisible(gridColCodeSymbolName, index++, "名称");
            DevWfHelper.SetGridColVisible(gridColCustomType, index++, string.Empty);
            // The trading day column is shown only for history data.
            if (this.viewModel != null && this.viewModel.IsHistory)
            {
                // The trading day column takes a slot only for history lists, which shifts every
                // later column by one.
                DevWfHelper.SetGridColVisible(gridColTradingDay, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColLongShortDesc, index++, "多空");
            DevWfHelper.SetGridColVisible(gridColNetLever, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColTotalPosition, index++, "总持仓");
            DevWfHelper.SetGridColVisible(gridColYestodayPosition, index++, "昨仓");
            DevWfHelper.SetGridColVisible(gridColTodayPosition, index++, "今仓");
            // A footer format is set only when none exists, so a format already configured is
            // kept.
            if (string.IsNullOrEmpty(gridColTodayPosition.SummaryItem.DisplayFormat))
            {
                gridColTodayPosition.SummaryItem.DisplayFormat = "{0}";
            }
            DevWfHelper.SetGridColVisible(gridColLongShortAvailablePosition, index++, "可平");
            DevWfHelper.SetGridColVisible(gridColColumnStrategySource, index++, "模式");
            DevWfHelper.SetGridColVisible(gridColAvgPrice, index++, "逐笔均价");
            // Widths are set right after visibility: 110 for the average price and 200 for the
            // floating profit.
            gridColAvgPrice.Width = 110;
            DevWfHelper.SetGridColVisible(gridColLastPrice, index++, "现价");
            DevWfHelper.SetGridColVisible(gridColChgClosePercent, index++, "涨跌幅%C");
            DevWfHelper.SetGridColVisible(gridColFloatingProfit, index++, "逐笔盈亏");
            gridColFloatingProfit.Width = 200;
            DevWfHelper.SetGridColVisible(gridColMargin, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColRisk, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColNetMarketValue, index++, "持仓市值");
            DevWfHelper.SetGridColVisible(gridColAimType, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColExch, index++, string.Empty);
        }

        /// <summary>
        /// Builds the Stock style. As in Normal, the account columns keep their earlier visibility
        /// and the other columns start at index 2. Code and name come first, and the average price
        /// and floating profit are set to 80.
        /// </summary>
        private void SetStockDisplayType()
        {
            var visible = gridColAcc.Visible;

            DevWfHelper.HideGridAllColumns(gridViewPositionList);
            if (visible)
            {
                DevWfHelper.SetGridColVisible(gridColAcc, 0, string.Empty);
                DevWfHelper.SetGridColVisible(gridColTradeInvestor, 1, string.Empty);
            }

            int index = 2;
            DevWfHelper.SetGridColVisible(gridColCode, index++, "证券代码");
            DevWfHelper.SetGridColVisible(gridColCodeSymbolName, index++, "证券名称");
            DevWfHelper.SetGridColVisible(gridColCustomType, index++, string.Empty);
            if (this.viewModel != null && this.viewModel.IsHistory)
            {
                DevWfHelper.SetGridColVisible(gridColTradingDay, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColRefMarketValue, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColLongTotal, index++, "持股数量");
            DevWfHelper.SetGridColVisible(gridColTodayProfitC, index++, "当日盈亏");
            DevWfHelper.SetGridColVisible(gridColCloseProfitO, index++, "平仓盈亏");
            DevWfHelper.SetGridColVisible(gridColLongAvailablePosition, index++, "可卖数量");
            DevWfHelper.SetGridColVisible(gridColAvgPrice, index++, "成本价");
            gridColAvgPrice.Width = 80;
            DevWfHelper.SetGridColVisible(gridColLastPrice, index++, "最新价");
            DevWfHelper.SetGridColVisible(gridColFloatingProfit, index++, "持股盈亏");
            gridColFloatingProfit.Width = 80;
            DevWfHelper.SetGridColVisible(gridColProfitPercentageO, index++, "持股盈亏率");
            DevWfHelper.SetGridColVisible(gridColShortTotal, index++, "融券数量");
            DevWfHelper.SetGridColVisible(gridColPosLever, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColChgClosePercent, index++, "涨跌幅%");
            DevWfHelper.SetGridColVisible(gridColRefProfit, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColLongFrozenClose, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColLongTodayPosition, index++, "在途股份");
            DevWfHelper.SetGridColVisible(gridColShareHolder, index++, string.Empty);

        }

        /// <summary>
        /// Builds the Futures styles. isClose picks the close-based profit, change and
        /// previous-close columns, and false picks the settlement-based ones. Columns passed -1 do
        /// not advance the index counter.
        /// </summary>
        private void SetFuturesDisplayType(bool isClose)
        {
            var visible = gridColAcc.Visible;

            DevWfHelper.HideGridAllColumns(gridViewPositionList);
            if (visible)
            {
                DevWfHelper.SetGridColVisible(gridColAcc, 0, string.Empty);
                DevWfHelper.SetGridColVisible(gridColTradeInvestor, 1, string.Empty);
            }

            int index = 2;
            // The code column is set with index -1 rather than taking a slot in the running order.
            DevWfHelper.SetGridColVisible(gridColCode, -1, "代码");
            DevWfHelper.SetGridColVisible(gridColCodeSymbolName, index++, "名称");
            DevWfHelper.SetGridColVisible(gridColCustomType, index++, string.Empty);
            if (this.viewModel != null && this.viewModel.IsHistory)
            {
                DevWfHelper.SetGridColVisible(gridColTradingDay, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColNetLever, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColNetPosition, index++, string.Empty);
            if (string.IsNullOrEmpty(gridColNetPosition.SummaryItem.DisplayFormat))
            {
                // The footer format is set only if empty, as is done for today's position.
                gridColNetPosition.SummaryItem.DisplayFormat = "{0}";
            }
            DevWfHelper.SetGridColVisible(gridColTodayPosition, index++, string.Empty);
            if (string.IsNullOrEmpty(gridColTodayPosition.SummaryItem.DisplayFormat))
            {
                gridColTodayPosition.SummaryItem.DisplayFormat = "{0}";
            }
            DevWfHelper.SetGridColVisible(gridColLongAvailablePosition, index++, "可平多");
            DevWfHelper.SetGridColVisible(gridColShortAvailablePosition, index++, string.Empty);
            // Close style shows close-based daily and closing profit. The other futures style
            // shows the settlement-based columns instead.
            if (isClose)
            {
                DevWfHelper.SetGridColVisible(gridColTodayProfitC, index++, "当日盈亏C");
                DevWfHelper.SetGridColVisible(gridColCloseProfit, index++, string.Empty);
            }
            else
            {
                // In settlement mode the close-based daily profit is passed -1 and takes no slot.
                // The settlement columns take the next indexes instead.
                DevWfHelper.SetGridColVisible(gridColTodayProfitC, -1, "当日盈亏C");
                DevWfHelper.SetGridColVisible(gridColTodayProfitS, index++, string.Empty);
                DevWfHelper.SetGridColVisible(gridColCloseProfitS, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColAvgPrice, index++, "逐笔均价");
            gridColAvgPrice.Width = 110;
            DevWfHelper.SetGridColVisible(gridColLastPrice, index++, "现价");
            DevWfHelper.SetGridColVisible(gridColFloatingProfit, index++, "逐笔盈亏");
            // Floating profit is widest in this style: 340, against 200 in Normal and 80 in Stock.
            gridColFloatingProfit.Width = 340;
            DevWfHelper.SetGridColVisible(gridColCloseProfitO, index++, "逐笔平仓盈亏");
            DevWfHelper.SetGridColVisible(gridColNetMarketValue, index++, "净市值");
            DevWfHelper.SetGridColVisible(gridColCancelTimes, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColSlideDifference, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColSlidePoint, index++, string.Empty);
            if (isClose)
            {
                DevWfHelper.SetGridColVisible(gridColChgClosePercent, index++, "涨跌幅%C");
            }
            else
            {
                DevWfHelper.SetGridColVisible(gridColChgClosePercent, -1, "涨跌幅%C");
                DevWfHelper.SetGridColVisible(gridColChgSettlePercent, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColMargin, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColRisk, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColFillVolume, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColumnFillAmount, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColInitialPosition, index++, string.Empty);
            if (isClose)
            {
                DevWfHelper.SetGridColVisible(gridColPreClose, index++, string.Empty);
            }
            else
            {
                DevWfHelper.SetGridColVisible(gridColPreSettle, index++, string.Empty);
            }
            DevWfHelper.SetGridColVisible(gridColExch, index++, string.Empty);
            DevWfHelper.SetGridColVisible(gridColLongTotal, -1, "多持仓");
            DevWfHelper.SetGridColVisible(gridColShortTotal, -1, "空持仓");
            DevWfHelper.SetGridColVisible(gridColLongTodayPosition, -1, "今买量");
        }

        /// <summary>
        /// Called from CreateGridColumn at startup and from the settings handler, so the column
        /// fields must already be assigned. Example: 1234567 shows as 1,234,567 with separators,
        /// using the culture's group separator, and as 1234567 without.
        /// </summary>
        public void ChangeDisplayThousand(bool isDisplayThousand)
        {
            // One format is applied to all money-like footers: with separators "{0:###,0}",
            // without "{0:F0}".
            string format = isDisplayThousand ? "{0:###,0}" : "{0:F0}";

            gridColTodayProfitC.SummaryItem.DisplayFormat = format;
            gridColTodayProfitS.SummaryItem.DisplayFormat = format;
            gridColCloseProfit.SummaryItem.DisplayFormat = format;
            gridColCloseProfitO.SummaryItem.DisplayFormat = format;
            gridColCloseProfitS.SummaryItem.DisplayFormat = format;

            gridColNetMarketValue.SummaryItem.DisplayFormat = format;
            gridColFloatingProfit.SummaryItem.DisplayFormat = format;
            gridColMargin.SummaryItem.DisplayFormat = format;

            gridColLongMarketValue.SummaryItem.DisplayFormat = format;
            gridColShortMarketValue.SummaryItem.DisplayFormat = format;
            gridColLongProfit.SummaryItem.DisplayFormat = format;
            gridColShortProfit.SummaryItem.DisplayFormat = format;
        }

        #region 显示、关闭某列实现

        /// <summary>
        /// 切换账户列
        /// </summary>
        public void ShowAccIdColumn()
        {
            // Calls arriving after disposal or cleanup are dropped.
            if (this.IsDisposed || IsCleared)
                return;

            // Column switching touches grid columns, so it is always run on the UI thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke posts the switch and returns at once. The caller does not wait for
                // it.
                this.BeginInvoke(new Action(() =>
                {
                    this.SwitchSingleAccountView();
                }));
            }
            else
            {
                this.SwitchSingleAccountView();
            }
        }

        #endregion  显示、关闭某列实现

        /// <summary>
        /// 显示合约平仓对话框
        /// </summary>
        /// <param name="pse">持仓对象</param>
        public void ShowCoverPosition(PositionSizeEntity pse)
        {
            // A null entity is ignored.
            if (pse == null)
                return;
            // The cover dialog opens only when contract properties exist for the code.
            var contract = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(pse.CodeID.id, true, false);
            // Codes without contract properties open nothing and show no message.
            if (contract == null)
                return;
            // The dialog is parented to the host form's parent when there is one, otherwise to
            // this control.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCoverPosition(Form?.Parent ?? this, pse.CodeID, pse);
        }

        /// <summary>
        /// 打开模式运行窗口
        /// </summary>
        /// <param name="item"></param>
        public void ShowModelPlaceOrder(CPatternItem item, string colFieldName)
        {
            // The selection is read before the pattern is checked. A null pattern, as from the
            // fallback menu item, returns without doing anything.
            List<PositionSizeEntity> psEntityList = GetSelectedRows();
            if (item == null)
            {
                return;
            }

            // When unlocking, each contract's volume is initialised to the smaller of its long and
            // short closable amounts.
            bool resetVloumn = false; //解锁时按多空可平数量的较小值初始化数量
            string toTacticSide;
            bool inValidOpposite;
            string longSide, shortSide;

            //----对仓位进行过滤----
            if (item.Key == "移仓")
            {
                // For the 移仓 pattern the selection is narrowed to rows that have something to move
                // on the clicked side. An empty result shows a message and stops.
                List<PositionSizeEntity> needTransferEntityList = new List<PositionSizeEntity>();
                switch (colFieldName)
                {
                    // Clicked on the short closable column: keep only rows with short closable
                    // volume.
                    case nameof(PositionSizeEntity.ShortAvailablePosition):
                        foreach (var entity in psEntityList)
                        {
                            if (entity.ShortAvailablePosition > 0)
                            {
                                needTransferEntityList.Add(entity);
                            }
                        }
                        if (needTransferEntityList.Count == 0)
                        {
                            MessageBox.Show("持仓合约没有可平空仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        break;
                    // Clicked on the long closable column: keep only rows with long closable
                    // volume.
                    case nameof(PositionSizeEntity.LongAvailablePosition):
                        foreach (var entity in psEntityList)
                        {
                            if (entity.LongAvailablePosition > 0)
                            {
                                needTransferEntityList.Add(entity);
                            }
                        }
                        if (needTransferEntityList.Count == 0)
                        {
                            MessageBox.Show("持仓合约没有可平多仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        break;
                    // Any other column, or no column: keep rows whose net position is not zero,
                    // whatever its sign.
                    default:
                        foreach (var entity in psEntityList)
                        {
                            if (entity.NetPosition != 0)
                            {
                                needTransferEntityList.Add(entity);
                            }
                        }
                        if (needTransferEntityList.Count == 0)
                        {
                            MessageBox.Show("持仓合约没有可平净仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        break;
                }
                // Every later step, including the volume calculation, uses the filtered list.
                psEntityList = needTransferEntityList;
            }
            else if (item.Key == "解锁")
            {
                // Marks the unlock path. Volumes are built from the smaller closable side below,
                // and both side values become 解锁 after the pattern check.
                resetVloumn = true;
                foreach (var entity in psEntityList)
                {
                    // Unlock requires closable amounts on both sides for every selected row. A
                    // single one-sided row cancels the whole run.
                    if (entity.ShortAvailablePosition == 0 || entity.LongAvailablePosition == 0)
                    {
                        MessageBox.Show("解锁时，只有多空方向都有持仓才可以进行，请重新选择。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }

            // An empty selection ends here.
            int count = psEntityList.Count;
            if (count < 1)
            {
                return;
            }

            //----获取模式状态是否可运行----
            if (CheckTradeSideOnPattern(item, out inValidOpposite, out longSide, out shortSide))
            {
                return;
            }

            if (resetVloumn)
            {
                // Set after CheckTradeSideOnPattern, so for unlock these values replace whatever
                // side values that method found.
                longSide = "解锁";
                shortSide = "解锁";
            }

            // Starting value taken from the first row. The branches below may replace it.
            toTacticSide = GetDefaultTradeSide(psEntityList);
            // With several rows and a pattern that has a side parameter, all rows must share a
            // closable direction. That direction's side value then applies to all of them.
            if (count > 1)
            {
                //持有相反方向仓位且策略含有相反方向操作
                if (inValidOpposite)
                {
                    // The multi-row checks run only when the pattern has a side parameter.
                    // Otherwise the default side from the first row is kept.
                    int longAvaCount = 0;
                    int shortAvaCount = 0;
                    switch (colFieldName)
                    {
                        case nameof(PositionSizeEntity.ShortAvailablePosition):
                            foreach (var entity in psEntityList)
                            {
                                if (entity.ShortAvailablePosition > 0)
                                {
                                    shortAvaCount += 1;
                                }
                            }
                            // Every row must have short closable volume. A single row without it
                            // rejects the whole run.
                            if (count != shortAvaCount)
                            {
                                MessageBox.Show("持仓合约没有相同方向的可平空仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            toTacticSide = shortSide;
                            break;
                        case nameof(PositionSizeEntity.LongAvailablePosition):
                            foreach (var entity in psEntityList)
                            {
                                if (entity.LongAvailablePosition > 0)
                                {
                                    longAvaCount += 1;
                                }
                            }
                            // Every row must have long closable volume. Otherwise the run is
                            // rejected with a message.
                            if (count != longAvaCount)
                            {
                                MessageBox.Show("持仓合约没有相同方向的可平多仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            toTacticSide = longSide;
                            break;
                        default:
                            foreach (var entity in psEntityList)
                            {
                                if (entity.ShortAvailablePosition > 0)
                                {
                                    shortAvaCount += 1;
                                }
                                if (entity.LongAvailablePosition > 0)
                                {
                                    longAvaCount += 1;
                                }
                            }
                            // With no clicked column, long is preferred when every row can close
                            // long. Otherwise short is used when every row can close short. Mixed
                            // selections are rejected.
                            if (count == longAvaCount)
                            {
                                toTacticSide = longSide;
                            }
                            else if (count == shortAvaCount)
                            {
                                toTacticSide = shortSide;
                            }
                            else
                            {
                                MessageBox.Show("持仓合约没有相同方向的可平净仓", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            break;
                    }
                }
            }
            else //一项
            {
                // The clicked column decides first: short closable picks the short side, long
                // closable the long side, and anything else falls to the rules below.
                switch (colFieldName)
                {
                    case nameof(PositionSizeEntity.ShortAvailablePosition):
                        toTacticSide = shortSide;
                        break;
                    case nameof(PositionSizeEntity.LongAvailablePosition):
                        toTacticSide = longSide;
                        break;
                    default:
                        // A single row takes its side from the net position sign first, then from
                        // whichever side still has closable volume. When none applies, the default
                        // from GetDefaultTradeSide stays.
                        if (psEntityList[0].NetPosition > 0)
                        {
                            toTacticSide = longSide;
                        }
                        else if (psEntityList[0].NetPosition < 0)
                        {
                            toTacticSide = shortSide;
                        }
                        else if (psEntityList[0].LongAvailablePosition > 0)
                        {
                            toTacticSide = longSide;
                        }
                        else if (psEntityList[0].ShortAvailablePosition > 0)
                        {
                            toTacticSide = shortSide;
                        }
                        break;
                }
            }

            //------获取模式----
            List<PmVolumnData> pmVolumns = null;
            if (resetVloumn)
            {
                // Capacity is set to the row count, and exactly one entry is added per row.
                pmVolumns = new List<PmVolumnData>(psEntityList.Count);
                foreach (var ps in psEntityList)
                {
                    // Worked example: short available 5 and long available 3 gives an unlock
                    // volume of 3.
                    long min = ps.ShortAvailablePosition;
                    if (min > ps.LongAvailablePosition)
                    {
                        min = ps.LongAvailablePosition;
                    }
                    pmVolumns.Add(new PmVolumnData()
                    {
                        AccountId = ps.GetTradeAccountID(),
                        Goods = ps.CodeID,
                        Volume = min
                    });
                }
            }
            else
            {
                // For other patterns the volumes come from the clicked column, or from the net
                // position.
                pmVolumns = getModelOrderInitVolumns(psEntityList, colFieldName);
            }
            // The window receives per-row volumes when any were built. Otherwise it receives the
            // rows themselves, with the same pattern and side.
            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            // When no per-row volumes were built, the window receives the raw position list
            // instead.
            if (pmVolumns != null && pmVolumns.Count > 0)
            {
                module.ShowModePlaceOrderWindow(this.Form, pmVolumns, item, toTacticSide);
            }
            else //全部
            {
                module.ShowModePlaceOrderWindow(this.Form, psEntityList, item, toTacticSide);
            }
        }

        /// <summary>
        /// Defaults to the long and short close values. These are replaced by the first two enum
        /// values of the first side parameter found, but only when that parameter does not offer
        /// the default long value. With a single enum value, both sides use it.
        /// </summary>
        private bool CheckTradeSideOnPattern(CPatternItem item, out bool bHaveTradeSide, out string strLongSideValue, out string strShortSideValue)
        {
            // Returns true to abort the run and false to continue. The out values start as the
            // default long and short close values.
            bHaveTradeSide = false;
            strLongSideValue = "卖出平仓";
            strShortSideValue = "买入平仓";

            IPatternCreatorService svcPatternCreator = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            CPatternCreatorItem objStrategyItem = svcPatternCreator.GetStrategyItem(item, item.StrategyName, item.Author);
            // A pattern the service cannot resolve aborts the run with a message.
            if (objStrategyItem == null)
            {
                MessageBox.Show("模式：" + item.Key + " 系统不支持", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }

            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> lsUseTactics;
            bool bValidatePatternTactic;
            bool bChangeToModifyPattern;
            // A non-empty validation text means the pattern's tactics cannot be used as they are.
            string strValidateInfo = svcPatternCreator.GetValidTacticSettings(objStrategyItem, out lsUseTactics, out bValidatePatternTactic, out bChangeToModifyPattern);
            if (!string.IsNullOrEmpty(strValidateInfo))
            {
                // Validation text either blocks outright, or offers a jump to the pattern creator
                // to regenerate it. Either way the run is aborted.
                if (bValidatePatternTactic && !bChangeToModifyPattern)
                {
                    MessageBox.Show(strValidateInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (MessageBox.Show(strValidateInfo + "，确定跳转到模式生成器重新生成？", "跳转确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                       == DialogResult.OK)
                    {
                        ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(item.StrategyName, item.Author, true);
                    }
                }
                return true;
            }


            // Scans the tactics in order and stops at the first default side parameter. Example:
            // enums A and B without the default long value give long A and short B. Enums that
            // include the default value keep both defaults.
            foreach (var tactic in lsUseTactics)
            {
                foreach (var param in tactic.Parameters)
                {
                    if (CPatternItem.IsDefaultSideParam(param.DataType, param.Name))
                    {
                        if (!param.Enums.Contains(strLongSideValue))
                        {
                            strLongSideValue = param.Enums[0];
                            if (param.Enums.Count > 1)
                                strShortSideValue = param.Enums[1];
                            else
                                strShortSideValue = strLongSideValue;
                        }

                        // Set as soon as a side parameter is found, even when the default values
                        // are kept.
                        bHaveTradeSide = true;
                        break;
                    }
                }
                if (bHaveTradeSide)
                    break;
            }
            // Reaching here means the pattern validated. bHaveTradeSide tells the caller whether
            // the side choice matters for several rows.
            return false;
        }

        /// <summary>
        /// The default side comes from the first position only: long closable gives sell-close,
        /// otherwise short closable gives buy-close. An empty list or a flat first row gives an
        /// empty string.
        /// </summary>
        private string GetDefaultTradeSide(List<PositionSizeEntity> positions)
        {
            string toTacticSide = string.Empty;
            var head = positions.FirstOrDefault();
            if (head != null)
            {
                if (head.LongAvailablePosition > 0)
                {
                    toTacticSide = "卖出平仓";
                }
                else if (head.ShortAvailablePosition > 0)
                {
                    toTacticSide = "买入平仓";
                }
            }
            return toTacticSide;
        }

        /// <summary>
        /// For the three quantity columns, the volume is read by reflection from the clicked
        /// property. The cast to long requires that property to be a long. Other columns use the
        /// net position. Volumes are absolute, so a net position of -4 gives 4.
        /// </summary>
        private List<PmVolumnData> getModelOrderInitVolumns(List<PositionSizeEntity> psList, String colFieldName)
        {
            List<PmVolumnData> psVolumns = new List<PmVolumnData>();
            // Only these three columns are read by name. The property name equals the column field
            // name, and nameof keeps the two in step.
            if (colFieldName == nameof(PositionSizeEntity.NetPosition) || colFieldName == nameof(PositionSizeEntity.LongAvailablePosition) || colFieldName == nameof(PositionSizeEntity.ShortAvailablePosition))
            {
                // 净仓
                PropertyInfo pInfo = typeof(PositionSizeEntity).GetProperty(colFieldName);
                // A property that cannot be found leaves the list empty, which makes the caller
                // pass the raw rows instead.
                if (pInfo != null)
                {
                    psList.ForEach(x => psVolumns.Add(new PmVolumnData()
                    {
                        AccountId = x.GetTradeAccountID(),
                        Goods = x.CodeID,
                        Volume = Math.Abs((long)pInfo.GetValue(x))
                    }));
                }
            }
            else
            {
                psList.ForEach(x => psVolumns.Add(new PmVolumnData()
                {
                    AccountId = x.GetTradeAccountID(),
                    Goods = x.CodeID,
                    Volume = Math.Abs(x.NetPosition)
                }));
            }

            return psVolumns;
        }

        /// <summary>
        /// 显示交易师界面
        /// </summary>
        public void ShowPlaceOrder()
        {
            // Contracts are de-duplicated, so several rows for the same contract open one entry.
            List<NativeCodeID> codeIds = GetSelectedRows().Select(c => c.CodeID).Distinct().ToList();
            // With no selected rows, no window opens.
            if (codeIds.IsNullOrEmpty()) return;
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, codeIds);
        }

        public void ShowPlaceOrderCover(EPositionOperater po = EPositionOperater.EPositionOperater_CloseNet)
        {
            // Only the first selected row is used. The operation defaults to
            // EPositionOperater_CloseNet.
            PositionSizeEntity pse = GetSelectedRows().FirstOrDefault();
            if (pse == null)
                return;
            ServiceLocator.Current
                .GetInstance<IModuleService>()
                .ShowPlaceOrder(this.Form, new List<PositionSizeEntity> { pse }, po);
        }

        /// <summary>
        /// 显示批量委托界面
        /// </summary>
        /// <param name="codeIdList"></param>
        public void ShowBatchOrder(List<NativeCodeID> codeIdList)
        {
            // Forwards the given codes with this control as owner. The grid selection is not
            // consulted.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowBatchOrder(this, codeIdList);
        }

        /// <summary>
        /// 显示普通下单界面
        /// </summary>
        public void ShowNormalPlaceOrder()
        {
            PositionSizeEntity pse = GetSelectedRows().FirstOrDefault();
            if (pse == null)
                return;
            // Opens the plain order window for the contract of the first selected row.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNormalPlaceOrderWindow(this, pse.CodeID);
        }

        /// <summary>
        /// 显示调整方案操作界面
        /// </summary>
        public void ShowAdjustPositionPlaceOrderByCodeID()
        {
            PositionSizeEntity pse = GetSelectedRows().FirstOrDefault();
            if (pse == null) return;
            // Same first-row rule, for the adjust-position window.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAdjustPositionPlaceOrderByCodeIDWindow(this, pse.CodeID);
        }

        /// <summary>
        /// 显示添加到投资分析报表界面
        /// </summary>
        private void ShowAddToPortfolioReport()
        {
            var psList = GetSelectedRows();
            if (psList.Count < 1)
            {
                return;
            }

            // Accounts are de-duplicated by user id hash and contracts by code id. Several rows of
            // the same account or contract therefore yield a single entry each.
            Dictionary<int, NativeTradeAccountID> accountMap = new Dictionary<int, NativeTradeAccountID>();
            Dictionary<long, NativeCodeID> codeIDMap = new Dictionary<long, NativeCodeID>();
            PositionSizeRecord item = null;

            foreach (PositionSizeEntity psEntity in psList)
            {
                item = psEntity.GetPositionSizeInfo();
                // Rows whose record or account is missing are skipped entirely, so their contracts
                // are not collected either.
                if (item?.tradeAcc != null)
                {
                    // 账户\标的：过滤重复项
                    if (!accountMap.ContainsKey(item.tradeAcc.userId.hashCode))
                    {
                        accountMap.Add(item.tradeAcc.userId.hashCode, item.tradeAcc);
                    }

                    if (!codeIDMap.ContainsKey(psEntity.CodeID.id))
                    {
                        codeIDMap.Add(psEntity.CodeID.id, psEntity.CodeID);
                    }
                }
            }

            // 合法数据检查
            if (accountMap.Count < 1 || codeIDMap.Count < 1)
            {
                // Nothing opens unless at least one account and one contract were collected.
                return;
            }

            // 检查账户是否都绑定了
            List<NativeTradeAccountID> noBindAccounts = new List<NativeTradeAccountID>();
            List<NativeTradeAccountID> noPrivilegeAccounts = new List<NativeTradeAccountID>();
            foreach (var acc in accountMap)
            {
                NativeTradeAccountID tradeAccountId = acc.Value;
                // SourceMode.Value requires the view model's source mode to be set. Reading it
                // from an unset nullable throws.
                TradeUserEntity tradeUser = TradeUserData.GetTradeUser(tradeAccountId.userId, this.ViewModel.SourceMode.Value);
                // An account whose user has no ComdId counts as unbound.
                if (string.IsNullOrEmpty(tradeUser?.ComdId))
                {
                    noBindAccounts.Add(tradeAccountId);
                }
                else
                {
                    // ComdId is parsed as an integer. A non-numeric value would throw here.
                    int comdId = int.Parse(tradeUser.ComdId);
                    // The privilege is checked per account, for PTA_POSORDER under that user's
                    // ComdId.
                    if (!AuthenService.Instance.QryTradeAccountPrivilege(tradeAccountId.tradeId, comdId, NativePrivilegeType.PTA_POSORDER).Enable)
                    {
                        noPrivilegeAccounts.Add(tradeAccountId);
                    }
                }
            }

            // A missing privilege is reported before unbound accounts. The permission prompt uses
            // only the first account without privilege.
            if (noPrivilegeAccounts.Count > 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "账户：" + string.Join(", ", noPrivilegeAccounts.Select(c => c.tradeId)) + " 无交易投资分析权限");
                // This lookup omits the source mode argument used in the loop above.
                TradeUserEntity tradeUser = TradeUserData.GetTradeUser(noPrivilegeAccounts[0].userId);
                ServiceLocator.Current.GetInstance<IModuleService>().ShowNoPermissionPrompt(false, NativePrivilegeType.PTA_POSORDER, tradeUser?.ComdId, tradeUser?.LogInUser);
                return;
            }
            else if (noBindAccounts.Count > 0)
            {
                MessageBox.Show("账户：" + string.Join(", ", noBindAccounts.Select(c => c.tradeId)) + " 未绑定", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // 跳转到报表分析 先只添加账户涉及的标的 目前加载当前所有展示账户数据 
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNewPortfolioReportImportData(
                accountMap.Values.ToList(), codeIDMap.Values.ToList(), viewModel.SourceMode.Value);
        }

        /// <summary>
        /// 显示K线图
        /// </summary>
        /// <param name="isKLine">是否默认显示K线图</param>
        public void ShowKLineChart(bool isKLine)
        {
            PositionSizeEntity pse = GetSelectedRows().FirstOrDefault();
            if (pse == null)
                return;
            // The chart service takes the numeric id of the first selected contract. isKLine is
            // passed through unchanged.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowTradeChart(pse.CodeID.id, isKLine);
        }

        /// <summary>
        /// 显示头寸计算
        /// </summary>
        public void ShowPositionCalculator(NativeCodeID codeId)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCalculator(this, codeId);
        }

        /// <summary>
        /// 获取选择列持仓数据
        /// </summary>
        /// <param name="isFocusRow">是否关联焦点行</param>
        public List<PositionSizeEntity> GetSelectedRows(bool isFocusRow = false)
        {
            // With isFocusRow set, only a selected row that is also the focused row is returned,
            // so the result has at most one item.
            List<PositionSizeEntity> rowDatas = new List<PositionSizeEntity>();
            // Row handles arrive in the order the grid reports the selection, and the result keeps
            // that order.
            int[] selectRowHandles = gridViewPositionList.GetSelectedRows();

            // Selected rows and the focused row are looked up by grid row handle, not by
            // data-source index.
            PositionSizeEntity focusRowData = GetRowData(gridViewPositionList.FocusedRowHandle, false);

            foreach (int i in selectRowHandles)
            {
                // 转数据源行
                PositionSizeEntity selectRowData = GetRowData(i, false);
                if (selectRowData != null)
                {
                    // Without isFocusRow every mapped selected row is kept. With it, only a row
                    // equal to the focused row's entity is kept.
                    if (!isFocusRow || selectRowData == focusRowData)
                    {
                        rowDatas.Add(selectRowData);
                    }
                }
            }

            return rowDatas;
        }

        /// <summary>
        /// 导出Excel文件
        /// 调用方式：
        ///     gCtrlPositionList.ShowPrintPreview();
        ///     gCtrlPositionList.ShowRibbonPrintPreview();
        ///     gCtrlPositionList.ExportToDocx("c:\result.docx");
        ///     gCtrlPositionList.ExportToXls("c:\result.xls") 
        /// </summary>
        public void ExportToCsvFile()
        {
            // A new options object is created per export, so the CustomizeCell handler is attached
            // once per export and never accumulates.
            CsvExportOptionsEx opt = new CsvExportOptionsEx();
            opt.CustomizeCell += new DevExpress.Export.CustomizeCellEventHandler(ExportOptions_CustomizeCell);
            // CustomizeCell rewrites codes and numeric formats during the export.
            DevWfHelper.ExportCSVFile(gridControlPositionList, opt, Title);
        }

        /// <summary>
        /// 显示或关闭某列
        /// </summary>
        /// <param name="columnName">列名称</param>
        public void SwitchColumnVisible(string columnName)
        {
            // Wraps the single name in an array for the helper that toggles several columns.
            string[] columnNames = new string[] { columnName };
            DevWfHelper.SwitchColumnsVisible(gridControlPositionList, columnNames);
        }

        #region 布局数据管理

        public void RestoreDefaultLayout()
        {
            DevWfHelper.RestoreDefGridLayout(gridControlPositionList);
        }

        #endregion 布局数据管理

        #region IScrollDataRow Implement

        /// <summary>
        /// 滚动到数据行
        /// </summary>
        /// <param name="data"></param>
        public void ScrollGridToDataRow(object data)
        {
            if (this.IsDisposed || IsCleared)
                return;

            // Callers may come from non-UI threads. The call is re-posted to the UI thread and
            // returns.
            if (this.InvokeRequired)
            {
                // Re-enters itself on the UI thread, where the disposal checks above run again.
                this.BeginInvoke(new Action(() =>
                {
                    this.ScrollGridToDataRow(data);
                }));
                return;
            }

            // Only a contract id is accepted. Any other payload is ignored.
            if(!(data is NativeCodeID))
            {
                // The type test comes before the cast, so other payloads never reach it.
                return;
            }
            NativeCodeID codeId = (NativeCodeID)data;

            // 转纪录行索引
            // 根据合约ID查找持仓数据行，有可能有几行数据
            List<int> rowIndexList = new List<int>();
            // One contract can appear on several rows, for example across accounts. All of them
            // are selected, and rows that are filtered out (negative handle) are skipped.
            BindingList<PositionSizeEntity> psList = this.ViewModel.PositionSizeList;
            // Index i is a data-source index into the view model's list. GetRowHandle maps it to a
            // grid handle, which is negative when the row is filtered out.
            for (int i = 0; i < psList.Count; ++i)
            {
                if (psList[i].CodeID.Equals(codeId))
                {
                    int rowHandle = gridViewPositionList.GetRowHandle(i);
                    if (rowHandle >= 0)
                    {
                        rowIndexList.Add(rowHandle);
                    }
                }
            }

            if (rowIndexList.Count == 0)
            {
                return;
            }

            // Suppresses SelectionChanged while rows are selected in code, so the view model's
            // selection command is not run once per row. The flag is restored afterwards.
            AllowSelectionChanged = false;

            // 选择这几行
            gridViewPositionList.ClearSelection();
            foreach (int rowIndex in rowIndexList)
            {
                // Each SelectRow can raise SelectionChanged. The flag above makes the handler
                // return early for all of them.
                gridViewPositionList.SelectRow(rowIndex);
            }

            // 滚动到最后一行，其实不用，上面select的时候会滚动到最后一行
            int targetRowHandle = rowIndexList.Last();
            // Focus and visibility go to the last matching row.
            gridViewPositionList.FocusedRowHandle = targetRowHandle;
            gridViewPositionList.MakeRowVisible(targetRowHandle);

            // After the flag is restored, the view model's select command still has not run for
            // this selection. It runs on the next user selection change.
            AllowSelectionChanged = true;
        }

        #endregion IScrollDataRow Implement

        private void checkBoxShowCoveredPosition_CheckedChanged(object sender, EventArgs e)
        {
            // The state is pushed to the view model first, and listeners are told afterwards.
            CheckShowCoveredPosition(checkBoxShowCoveredPosition.Checked);
            this.CoveredPositionDisplayChanged?.Invoke(this, new CheckedEventArgs(checkBoxShowCoveredPosition.Checked));
        }

        private void checkBoxNotFill_CheckedChanged(object sender, EventArgs e)
        {
            CheckShowNotFill(checkBoxNotFill.Checked);
            this.NotFillDisplayChanged?.Invoke(this, new CheckedEventArgs(checkBoxNotFill.Checked));
        }

        private void checkBoxShowCodeType_CheckedChanged(object sender, EventArgs e)
        {
            CheckShowCodeType(checkBoxShowCodeType.Checked);
            this.CodeTypeDisplayChanged?.Invoke(this, new CheckedEventArgs(checkBoxShowCodeType.Checked));
        }

        /// <summary>
        /// Declared new, so it hides the base member rather than overriding it. Calls made through
        /// a base-typed reference reach the base version.
        /// </summary>
        public new void RefreshPositionData(List<PositionSizeEntity> pseList, bool isRemove)
        {
            if (this.IsDisposed || IsCleared)
                return;

            // Data updates arrive off the UI thread and are marshalled before touching the view
            // model bound to the grid.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshPositionData(pseList, isRemove);
                }));
                return;
            }

            // The null-conditional makes a refresh that was posted before Cleanup and runs after
            // it do nothing.
            this.ViewModel?.RefreshPositionData(pseList, isRemove);
        }

        #region ((IAssetCreatesPosition)this)
        /// <summary>
        /// Raised by CheckShowCodeType with null args and by the classification menu items with an
        /// empty EventArgs.
        /// </summary>
        public event EventHandler ShowCodeTypeChanged;
        public void SetData(List<PositionSizeEntity> lsDatas, SourceMode scMode)
        {
            // The view model is updated before the grid's data source is refreshed.
            ViewModel.SetData(lsDatas, scMode);
            // RefreshUIDataSource is empty here. A derived control must override it for the grid
            // to pick up the new data.
            RefreshUIDataSource();
        }

        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {
            // Only stores the chosen account. No refresh follows.
            ViewModel.ChoseTradeAccount = choseTradeAcc;
        }

        public void FilterPositionByCustomCodeType(List<string> codeTypeList)
        {
            // Filters in the view model, then refreshes the grid source.
            ViewModel.FilterPositionByCustomCodeType(codeTypeList);
            RefreshUIDataSource();
        }

        public void SetFilterCodeTypeList(List<string> codeTypeList)
        {
            // Stores the list without refreshing, unlike FilterPositionByCustomCodeType.
            ViewModel.SetFilterCodeTypeList(codeTypeList);
        }
        #endregion

        /// <summary>
        /// 是否显示分类字段
        /// </summary>
        public bool IsShowCodeTypePosition
        {
            // Reads and writes the view model directly. Unlike CheckShowCodeType, the checkbox is
            // not updated.
            get { return this.ViewModel.IsShowCodeTypePosition; }
            set { this.ViewModel.IsShowCodeTypePosition = value; }
        }

        public bool IsShowCoveredPosition
        {
            // Read-only here. Changes go through CheckShowCoveredPosition or the checkbox.
            get { return this.ViewModel.IsShowCoveredPosition; }
        }

        public BaseGangedViewModel GetControlModel()
        {
            // Returns the view model as its ganged base type, which is null after Cleanup.
            return this.ViewModel;
        }

        /// <summary>
        /// False by default. Read when the context menu is built and on double-click.
        /// </summary>
        public bool IsEnablePatternFilter { get; set; }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs first so handlers are detached before components are disposed.
            if (disposing)
            {
                // Cleanup runs only on the disposing path, that is, for an explicit Dispose and
                // not from a finalizer.
                Cleanup();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base dispose runs last, after this control's own cleanup and component disposal.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-style setup. Every ISupportInitialize BeginInit and SuspendLayout here is
        /// paired with an EndInit or ResumeLayout at the end. Keep the pairs balanced when adding
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlPositionList = new GridControl();
            this.gridViewPositionList = new GridViewTopIndex();
            this.popupMenu = new PopupMenu();
            this.barManager = new BarManager();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.panelBottom = new Panel();
            this.checkBoxNotFill = new CheckBox();
            this.checkBoxShowCodeType = new CheckBox();
            this.checkBoxShowCoveredPosition = new CheckBox();
            this.popupControlContainerTC = new PopupControlContainer();
            this.popupControlContainerCf = new PopupControlContainer();
            this.MainGvTool = new ToolTipController();
            ((ISupportInitialize)(this.gridControlPositionList)).BeginInit();
            ((ISupportInitialize)(this.gridViewPositionList)).BeginInit();
            ((ISupportInitialize)(this.popupMenu)).BeginInit();
            ((ISupportInitialize)(this.barManager)).BeginInit();
            this.panelBottom.SuspendLayout();
            ((ISupportInitialize)(this.popupControlContainerTC)).BeginInit();
            ((ISupportInitialize)(this.popupControlContainerCf)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlPositionList
            // 
            this.gridControlPositionList.Dock = DockStyle.Fill;
            this.gridControlPositionList.Location = new Point(0, 0);
            this.gridControlPositionList.MainView = this.gridViewPositionList;
            this.gridControlPositionList.Name = "gridControlPositionList";
            this.gridControlPositionList.Size = new Size(1000, 275);
            this.gridControlPositionList.ToolTipController = this.MainGvTool;
            this.gridControlPositionList.TabIndex = 1;
            this.gridControlPositionList.ViewCollection.AddRange(new BaseView[] {
            this.gridViewPositionList});
            // 
            // gridViewPositionList
            // 
            this.gridViewPositionList.GridControl = this.gridControlPositionList;
            this.gridViewPositionList.Name = "gridViewPositionList";
            this.gridViewPositionList.OptionsView.ColumnAutoWidth = false;
            this.gridViewPositionList.OptionsView.ShowFooter = true;
            this.gridViewPositionList.TopRowChanged += new EventHandler(this.gridViewPositionList_TopRowChanged);
            // 
            // popupMenu
            // 
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new Size(1000, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 300);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new Size(1000, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new Size(0, 300);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(1000, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new Size(0, 300);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkBoxNotFill);
            this.panelBottom.Controls.Add(this.checkBoxShowCodeType);
            this.panelBottom.Controls.Add(this.checkBoxShowCoveredPosition);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 275);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(1000, 27);
            this.panelBottom.TabIndex = 11;
            this.panelBottom.Visible = true;
            // 
            // checkBoxNotFill
            // 
            this.checkBoxNotFill.AutoSize = true;
            this.checkBoxNotFill.Location = new Point(65, 5);
            this.checkBoxNotFill.Name = "checkBoxNotFill";
            this.checkBoxNotFill.Size = new Size(60, 16);
            this.checkBoxNotFill.TabIndex = 3;
            this.checkBoxNotFill.Text = "未成仓";
            this.checkBoxNotFill.UseVisualStyleBackColor = true;
            this.checkBoxNotFill.CheckedChanged += new EventHandler(this.checkBoxNotFill_CheckedChanged);
            // 
            // checkBoxShowCodeType
            // 
            this.checkBoxShowCodeType.AutoSize = true;
            this.checkBoxShowCodeType.Location = new Point(130, 5);
            this.checkBoxShowCodeType.Name = "checkBoxShowCodeType";
            this.checkBoxShowCodeType.Size = new Size(45, 16);
            this.checkBoxShowCodeType.TabIndex = 3;
            this.checkBoxShowCodeType.Text = "分类";
            this.checkBoxShowCodeType.UseVisualStyleBackColor = true;
            this.checkBoxShowCodeType.CheckedChanged += new EventHandler(this.checkBoxShowCodeType_CheckedChanged);
            // 
            // checkBoxShowCoveredPosition
            // 
            this.checkBoxShowCoveredPosition.AutoSize = true;
            this.checkBoxShowCoveredPosition.Location = new Point(5, 5);
            this.checkBoxShowCoveredPosition.Name = "checkBoxShowCoveredPosition";
            this.checkBoxShowCoveredPosition.Size = new Size(60, 16);
            this.checkBoxShowCoveredPosition.TabIndex = 2;
            this.checkBoxShowCoveredPosition.Text = "今已平";
            this.checkBoxShowCoveredPosition.UseVisualStyleBackColor = true;
            this.checkBoxShowCoveredPosition.CheckedChanged += new EventHandler(this.checkBoxShowCoveredPosition_CheckedChanged);
            // 
            // popupControlContainerTC
            // 
            this.popupControlContainerTC.AutoSize = true;
            this.popupControlContainerTC.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerTC.Location = new Point(0, 0);
            this.popupControlContainerTC.Manager = this.barManager;
            this.popupControlContainerTC.Name = "popupControlContainerTC";
            this.popupControlContainerTC.Size = new Size(260, 130);
            this.popupControlContainerTC.TabIndex = 16;
            this.popupControlContainerTC.Visible = false;
            // 
            // popupControlContainerCf
            // 
            this.popupControlContainerCf.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerCf.Location = new Point(269, 58);
            this.popupControlContainerCf.Manager = this.barManager;
            this.popupControlContainerCf.Name = "popupControlContainerCf";
            this.popupControlContainerCf.Size = new Size(250, 130);
            this.popupControlContainerCf.TabIndex = 4;
            this.popupControlContainerCf.Visible = false;
            // 
            // BasePositionList
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.gridControlPositionList);
            this.Controls.Add(this.popupControlContainerCf);
            this.Controls.Add(this.popupControlContainerTC);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PositionList";
            this.Size = new Size(1000, 300);
            ((ISupportInitialize)(this.gridControlPositionList)).EndInit();
            ((ISupportInitialize)(this.gridViewPositionList)).EndInit();
            ((ISupportInitialize)(this.popupMenu)).EndInit();
            ((ISupportInitialize)(this.barManager)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((ISupportInitialize)(this.popupControlContainerTC)).EndInit();
            ((ISupportInitialize)(this.popupControlContainerCf)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
