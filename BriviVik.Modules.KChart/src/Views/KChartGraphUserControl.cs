/*
 * Hosts a KLineChart in a WinForms user control and binds it to a KChartGraphUserControlModel, a
 * period and trade toolbar, right-click context menus and a toolbar of plot controls added at run
 * time. The constructor builds the chart and the menu bar, hooks the chart's events and starts a
 * 250 ms polling timer. SetViewModel must be called before OnLoad, which builds the menu items,
 * applies images and theme, and sets m_loaded last so that the timer begins refreshing. Each
 * right-click shows a menu chosen by what was hit, and parts of that menu are rebuilt on the spot
 * from the crosshair, blank-chart mode, import-setting permissions and the AppHelper flags.
 * GetWorkspaceSetting and LoadWorkspaceSetting write and restore the workspace XML, optionally
 * merging template data first. Cleanup stops the timer, closes the intraday window, unhooks the
 * chart and drops the view model and chart; Dispose calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common;
using SELREREX.TradeChart;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Common.Quote;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Rpt;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Services;

using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.KChart.Views.Chart;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;
using LanroVik.ExtendToolBar;
using LanroVik.DateTimePicker;
using BriviVik.Modules.KChart.Views.Chart.Plot;
using CyvaNix.Common;
using DevExpress.Mvvm;
using EPlotType = SELREREX.TradeChart.EPlotType;
using ToolBarDateTimePicker = LanroVik.DateTimePicker.ToolBarDateTimePicker;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// Members that are used here but not declared in this class, such as ModuleItemInfo,
    /// ImportSetting, InPage, IsMaximize, IsCleared, WorkspaceName and IsHideMenuShortcutKey, are
    /// inherited from the base. Closing, Cleanup, SetTheme, OnFormKeyDown and OnFormKeyUp override
    /// the base hooks, and each calls the base implementation as part of its work.
    /// </summary>
    public class KChartGraphUserControl : BaseUserControl
    {
        /// <summary>
        /// The period and trade toolbar. InitMenuToolBar creates it and adds it to
        /// KLineChart.panelLeft. AdjustToolBar hides period buttons as its width shrinks,
        /// SetToolBarTheme restyles it, and KLineUIStatusChanged hides it entirely when
        /// AppHelper.IsCydaVik is set.
        /// </summary>
        private TBToolBar menuToolBar;
        private Color foreColor = Color.FromArgb(165, 165, 165);
        private Color backColorEx = Color.FromArgb(60, 60, 60);
        private Color itemHoverForeColor = Color.FromArgb(204, 204, 204);
        private Color itemHoverBackColor = Color.FromArgb(38, 38, 38);

        public Action<CIndicatorInfo> InsertStrategyAcion;
        public Action<CIndicatorInfo> DeleteStrategyAcion;
        /// <summary>
        /// Read once, inside OnLoad's Init. When it is true the toolbar maximize button is hidden,
        /// whatever InPage is. Setting it after the control has loaded has no effect on that
        /// button.
        /// </summary>
        public bool HideRightBar;

        /// <summary>
        /// Raised only by BarBtnTimeShare_ItemClick, with a synthetic Enter KeyEventArgs. Whatever
        /// opens the intraday view has to subscribe here, because this control does not open it for
        /// the time-share button.
        /// </summary>
        public event KeyEventHandler NewKeyDown;

        /// <summary>
        /// A blank chart hides both the bars and the high/low marks. The setter pushes this
        /// straight into klineChart, so klineChart must already exist when it is set.
        /// </summary>
        public bool IsBlankChart
        {
            get { return isBlankChart; }
            set 
            { 
                isBlankChart = value;
                // Both chart flags are set to the inverse of the blank state.
                // MiBtnShowKline_ItemClick later sets the same two flags from the menu check
                // without changing isBlankChart, so the field and the chart flags can differ after
                // that.
                klineChart.IsShowHighLowInfo = !value;
                klineChart.IsShowKline = !value;
            }
        }

        /// <summary>
        /// One strip serves three toolbar dropdowns: more periods, draw tools and trades. Each
        /// dropdown refills it before showing it, so its contents always belong to whichever
        /// dropdown opened last.
        /// </summary>
        private ContextMenuStrip menuTerms = new ContextMenuStrip();
        /// <summary>
        /// The main right-click menu. LoadKlineContextMenu fills it only while it is empty, and its
        /// Opening event runs popupMenuKline_BeforePopup, which rebuilds the submenus that depend
        /// on state.
        /// </summary>
        private ContextMenuStrip popupMenuKline = new ContextMenuStrip();
        /// <summary>
        /// The right-click menu for a drawn plot. LoadPlotMenuData clears and rebuilds it on every
        /// use, and its Closed handler, wired in InitContextMenus, removes any temporary region
        /// selection.
        /// </summary>
        private ContextMenuStrip popupMenuPlot = new ContextMenuStrip();
        /// <summary>
        /// The separator under the crosshair entries of the main menu. It starts hidden, and
        /// OnKChartMouseUp shows it only while the chart shows its crosshair.
        /// </summary>
        private ToolStripSeparator spKLinePageSetting = new ToolStripSeparator() { Visible = false };
        private ToolStripSeparator spBtnTemplate = new ToolStripSeparator();

        /// <summary>
        /// The indicator right-click menu. LoadFormularCotextMenu fills it once; after that only
        /// the three captions built by LoadFormularMenu change from one indicator to the next.
        /// </summary>
        private ContextMenuStrip popupMenuFormular = new ContextMenuStrip();
        private ToolStripSeparator spFormularProperty = new ToolStripSeparator() { Visible = false };

        /// <summary>
        /// Shared by every plot toolbar control built by the AddPlotToolBar methods. A caption that
        /// is empty or only whitespace never gets a tooltip.
        /// </summary>
        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// The value is passed on to the chart and the base class only when klineChart exists.
        /// Setting null during Cleanup clears the field even though klineChart is torn down right
        /// afterwards.
        /// </summary>
        public KChartGraphUserControlModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value;
                if (klineChart != null)
                {
                    klineChart.ViewModel = value;
                    base.ViewModel = value;
                }
            }
        }

        /// <summary>
        /// Read only by Closing. When it is false and the host form is not an MDI child, Closing
        /// treats the form as a standalone window and lets a cancelled user close through.
        /// </summary>
        public bool FromPage { get; set; } = true;

        /// <summary>
        /// Build order matters: AddControls creates klineChart and InitMenuToolBar adds the menu
        /// bar to KLineChart.panelLeft, so the chart must exist first. Outside design mode the
        /// timer then polls every 250 ms, and the chart events are unhooked again in Cleanup.
        /// </summary>
        public KChartGraphUserControl()
        {
            // Skipped in the designer so that KLineChart and its toolbar are only built at run
            // time.
            void AddControls()
            {
                if (!DesignMode)
                {
                    klineChart = new KLineChart();
                    // Must follow the chart's creation, because it adds klineToolBar to
                    // klineChart.panelLeft. The plot toolbar therefore goes into that panel before
                    // the menu bar, which InitMenuToolBar adds later.
                    SetupPlotToolControlBar();

                    // Layout is suspended around the Add so that plContent lays out once, in the
                    // PerformLayout call after ResumeLayout(false).
                    plContent.SuspendLayout();
                    plContent.Controls.Add(klineChart);
                    plContent.ResumeLayout(false);
                    plContent.PerformLayout();
                }
            }

            // The designer code must run first, because AddControls adds the chart to plContent
            // and plContent is created here.
            InitializeComponent();
            // The control works on a Clone of the shared module constant, so later writes to
            // ModuleItemInfo, such as SettingsXml in MenuItemBtnSaveSettings_ItemClick, go to this
            // control's own instance.
            ModuleItemInfo = global::BriviVik.Common.ModuleItemConstant.SuperChart.Clone() as ModuleItem;
            AddControls();
            // Runs after AddControls, because it reaches the chart through the KLineChart property
            // to add the menu bar to panelLeft.
            InitMenuToolBar();
            // Polling timer for view-model refresh, ZigZag recalculation and console scrolling.
            // Timer_Tick restarts it after each run.
            timer = new Timer() { Interval = 250, };
            timer.Tick += this.Timer_Tick;
            timer.Start();
            // The four event subscriptions below are removed again in Cleanup.
            // KLineUIStatusChanged is a delegate assignment rather than an event, and Cleanup sets
            // it back to null.
            KLineChart.KineGraphChanged += OnKineGraphChanged;
            KLineChart.IndicatorGraphChanged += OnIndicatorGraphChanged;
            KLineChart.KChartMouseUp += OnKChartMouseUp;
            KLineChart.KChartDisplayIndexChanged += OnKChartDisplayIndexChanged;
            KLineChart.KLineUIStatusChanged = KLineUIStatusChanged;
            // Keeps the toolbar maximize caption, hint and image in step when the base class
            // reports a maximize change.
            this.IsMaximizeChanged += KChartGraphUserControl_IsMaximizeChanged;
        }

        /// <summary>
        /// When a view model is already set it receives the new setting too. Before SetViewModel
        /// runs, only the base class gets it, and SetViewModel then copies
        /// ModuleItemInfo?.ImportSetting into the view model itself.
        /// </summary>
        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            if (ViewModel != null)
            {
                ViewModel.ModuleImportSetting = importSetting;
            }
        }

        /// <summary>
        /// The view model is given a back-reference to this view and this module's import setting.
        /// Call this before the control loads, because OnLoad dereferences ViewModel.
        /// </summary>
        public void SetViewModel(KChartGraphUserControlModel viewmodel)
        {
            // Assigned through the property, so the chart and the base class also receive the view
            // model when klineChart exists.
            ViewModel = viewmodel;
            ViewModel.BaseView = this;
            ViewModel.ModuleImportSetting = ModuleItemInfo?.ImportSetting;
        }

        /// <summary>
        /// Stops the timer while the tick's work runs and restarts it in finally, so a slow refresh
        /// never overlaps the next tick. Once the control is unloaded or cleared, the timer stays
        /// stopped for good.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            var timer = sender as Timer;
            if (m_unload || IsCleared)
            {
                timer.Stop();
                return;
            }
            timer.Stop();

            try
            {
                // Ticks before OnLoad finishes do nothing, because ViewModel may not be set yet.
                if (m_loaded)
                {
                    // The three steps run in this order on every tick once loaded. A WinForms
                    // Timer raises Tick on the UI thread, so they never run at the same time as
                    // other UI handlers such as Cleanup.
                    ViewModel.Refresh();
                    klineChart.CalcIndicatorZigZag();
                    klineChart.ScrollKLineConsole();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so that one failed refresh does not end the
                // polling loop.
                CyvaNix.Log.Logger.Error("KChartGraphUserControl.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                // Restarts the timer even after an exception.
                timer.Start();
            }
        }
        /// <summary>
        /// Returns the chart field directly. It is null in design mode and after Cleanup, so any
        /// caller that may run after teardown has to check it.
        /// </summary>
        public KLineChart KLineChart
        {
            get
            {
                return klineChart;
            }
        }

        /// <summary>
        /// Runs only once. Later Load events, such as after re-parenting on maximize, return early
        /// because m_loaded is already true.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base load runs on every Load event, including the later ones for which the rest
            // of this method is skipped.
            base.OnLoad(e);
            if (m_loaded)
            {
                return;
            }
            // Init creates the menu items that CheckResetAppBtVisible, LoadToolBarImage and
            // KLineUIStatusChanged change afterwards, so it has to come first.
            Init();
            // Pushes the current WorkspaceName into the view model now that the control is hosted.
            OnWorkspaceNameChanged();
            CheckResetAppBtVisible();
            LoadToolBarImage();
            KLineUIStatusChanged();
            // The theme comes from the global system facade settings. SetTheme also themes the
            // chart, so the colours of the chart and the toolbar are set together.
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            // Set last, so Timer_Tick begins refreshing only once menus, toolbar images and theme
            // are in place.
            m_loaded = true;

            void Init()
            {
                InitContextMenus();
                // InWorkspace is copied from InPage once, at load. Later changes to InPage do not
                // reach the view model through this line.
                ViewModel.InWorkspace = InPage;
                // The report entry is enabled or disabled once, at load time, from the command's
                // current CanExecute.
                miBtnKLineProfitTest.Enabled = ViewModel.ProfitTestCommand.CanExecute(null);

                // When the import setting forbids UI changes, every entry that would edit
                // strategies, templates or trade units is hidden.
                if (!ModuleItem.IsUICanModify(ImportSetting))
                {
                    miBtnStrategyCreator.Visible = false;
                    miBtnInsertTatics.Visible = false;
                    miBtnClearTatics.Visible = false;
                    miBtnModelOrderCreate.Visible = false;
                    miBtnTemplate.Visible = false;
                    barBtnFormularDel.Visible = false;
                    miBtnImportTradeUnit.Visible = false;
                }
                // The maximize button only makes sense when the chart sits inside a page and shows
                // its right bar.
                if (!InPage || HideRightBar)
                {
                    barButtonMax.Visible = false;
                }

                // The null-conditional covers design mode, where AddControls never creates the
                // chart.
                klineChart?.AddTempBarItems();
            }
        }

        /// <summary>
        /// When the control is maximized, or shown on its own outside an MDI page, its host form is
        /// a separate window. In that case a user close that something else cancelled is allowed
        /// through again.
        /// </summary>
        public override void Closing(FormClosingEventArgs e)
        {
            base.Closing(e);
            // FindForm returns null while the control sits in no form, and then Closing leaves e
            // untouched.
            var form = this.FindForm();
            if (form == null)
            {
                return;
            }
            // 最大化之后,XWindow 外面会套一层 BaseForm
            if ((form is BaseForm) || (!FromPage && !form.IsMdiChild))
            {
                // Only user closes are un-cancelled. Closes for other reasons keep whatever Cancel
                // value they were given.
                if (e.Cancel && e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = false;
                }
            }
        }

        public bool IsShowAllData
        {
            get;
            set;
        }

        /// <summary>
        /// Called by the chart whenever its UI status changes, and once from OnLoad. It re-syncs
        /// toolbar checks and then applies the blank-chart and terminal hiding rules on top.
        /// </summary>
        private void KLineUIStatusChanged()
        {
            // Copies the chart's own flags to the toolbar checks, so a change made by the chart
            // itself, or by a workspace load, shows on the buttons.
            barCheckItemShowHighLowInfo.Checked = klineChart.IsShowHighLowInfo;
            barBtnShowConsole.Checked = klineChart.IsShowConsole;
            // In OnLoad this runs after CheckResetAppBtVisible, so this line decides the
            // batch-order entry: it is visible exactly when AppHelper.IsTBSmart is set, unless
            // HideBlankChartToolBar hides it next.
            barBtnAddBatchOrder.Visible = AppHelper.IsTBSmart;

            // Blank-chart hiding runs after the checks above, so it overrides the batch-order
            // visibility just set. The AppHelper.IsCydaVik hiding runs last.
            HideBlankChartToolBar();
            HideTerminalItems();

            // In the terminal build the right-side charts, the menu toolbar and every K-line
            // context entry are hidden. Only the report button may be re-added to the plot
            // toolbar.
            void HideTerminalItems()
            {
                if (AppHelper.IsCydaVik)
                {
                    klineChart.DisableRightCharts();
                    menuToolBar.Visible = false;
                    // This may run many times, because every chart status change calls
                    // KLineUIStatusChanged. AddToolBarButtons checks the button's Name so that it
                    // adds the button only once.
                    AddToolBarButtons();
                    // Only items already in the menu are hidden. popupMenuKline stays empty until
                    // its first right-click, so during OnLoad this loop does nothing.
                    foreach (ToolStripItem item in popupMenuKline.Items)
                    {
                        item.Visible = false;
                    }
                }
            }

            // Blank charts have no period, draw-tool or adjustment controls, because no bars are
            // shown.
            void HideBlankChartToolBar()
            {
                if (!IsBlankChart)
                {
                    return;
                }

                barBtnKLinePageSetting.Visible = false;
                barBtnAddBatchOrder.Visible = false;

                barBtnTermTimeShare.Visible = false;
                barItemTermM5.Visible = false;
                barItemTermM15.Visible = false;
                barItemTermM30.Visible = false;
                barItemTermD1.Visible = false;
                barItemTermW1.Visible = false;
                barItemTerms.Visible = false;
                barSubDrawTools.Visible = false;
                barBtnRight.Visible = false;
            }
        }

        /// <summary>
        /// Outside the Smart build, only the batch-send entry is hidden. In the Smart build,
        /// strategy creation, batch order, optimization, pattern creation and read-tape linking are
        /// all hidden.
        /// </summary>
        private void CheckResetAppBtVisible()
        {
            if (!AppHelper.IsTBSmart)
            {
                // miBtnAppendToBatchSend and the other menu entries are created in
                // InitContextMenus. This method therefore depends on Init having run first, and
                // OnLoad calls them in that order.
                this.miBtnAppendToBatchSend.Visible = false;
                return;
            }

            var visible = false;
            miBtnStrategyCreator.Visible = visible;
            barBtnAddBatchOrder.Visible = visible;
            miBtnKLineParamOptimize.Visible = visible;
            miBtnModelOrderCreate.Visible = visible;
            this.miBtnAppendToBatchSend.Visible = visible;
            bsiLinkReadTapes.Visible = visible;
        }

        private void LoadToolBarImage()
        {
            // Every assignment here needs the toolbar items from InitMenuToolBar and the menu
            // items from InitContextMenus, which is why OnLoad calls this after Init.
            barBtnKLinePageSetting.Image = global::BriviVik.Common.Resources.nav_icon_kpage_setting_16;
            barBtnDataWindow.Image = global::BriviVik.Common.Resources.nav_icon_kdata_window_16;

            barBtnShowConsole.Image = global::BriviVik.Common.Resources.console_16;

            barBtnTermTimeShare.Image = global::BriviVik.Common.Resources.nav_icon_time_sale_16;
            barItemTermM5.Image = global::BriviVik.Common.Resources.nav_icon_km5_16;
            barItemTermM15.Image = global::BriviVik.Common.Resources.nav_icon_km15_16;
            barItemTermM30.Image = global::BriviVik.Common.Resources.nav_icon_km30_16;
            barItemTermD1.Image = global::BriviVik.Common.Resources.nav_icon_kd1_16;
            barItemTermW1.Image = global::BriviVik.Common.Resources.nav_icon_kw1_16;
            barBtnRight.Image = global::BriviVik.Common.Resources.bar_rights_16;

            // Fills menuTerms with the period entries. BarItemTerms_ItemClick refills it each time
            // it opens, because the draw-tool and trade menus share the same strip.
            ChartHelper.LoadTermSubs(menuTerms, BarBtnTerm_ItemClick, ViewModel);
            barItemTerms.Image = global::BriviVik.Common.Resources.nav_icon_kterms_16;
            // LoadDrawToolSubs clears menuTerms and refills it with draw tools. After load, the
            // strip therefore holds draw tools rather than the periods just loaded.
            LoadDrawToolSubs();
            barSubDrawTools.Image = global::BriviVik.Common.Resources.DrawLines;

            barBtnAddBatchOrder.Image = global::BriviVik.Common.Resources.nav_icon_batch_order_16;
            barBtnKLineRefresh.Image = global::BriviVik.Common.Resources.nav_icon_krefresh_16;
            barBtnKLineProfitTest.Image = global::BriviVik.Common.Resources.nav_icon_kprofit_test_16;

            barItemGroupID.Image = global::BriviVik.Common.Resources.nav_icon_group_16;
            // Binds the group dropdown to the view model. Cleanup undoes this through
            // ClientHelper.CleanupGangedGroupUC.
            ClientHelper.InitGroupIDControl(barItemGroupID, ViewModel);

            barCheckItemShowHighLowInfo.Image = global::BriviVik.Common.Resources.Spread;
            miBtnCoordniate.Image = global::BriviVik.Common.Resources.bar_18_16;
            miBtnImportTradeUnit.Image = global::BriviVik.Common.Resources.Import;
            miBtnExportTradeUnit.Image = global::BriviVik.Common.Resources.Export;

            barBtnPgUp.Image = global::BriviVik.Common.Resources.arrow_up_01_16;
            barBtnPgDown.Image = global::BriviVik.Common.Resources.arrow_down_01_16;

            // Sets the caption, hint and image of the maximize button, and the caption of the
            // bbiMax menu entry, from IsMaximize.
            SetBarButtonMax();

            // Page up/down only navigates a quotes list, so the buttons are hidden when there is
            // none.
            if (ViewModel.NoQuotesList)
            {
                barBtnPgUp.Visible = false;
                barBtnPgDown.Visible = false;
            }

            // Both calls read KLineChart.PageSettingModel, so the coordinate and axis checks start
            // from the chart's page setting as it is at load time.
            LoadCoordinateType();

            LoadAxisTypeStatus();
        }

        /// <summary>
        /// The four menu checks reflect the saved page setting. A side whose type is None leaves
        /// both of its checks cleared.
        /// </summary>
        private void LoadCoordinateType()
        {
            PageSettingCoordinate coordinateType = KLineChart.PageSettingModel.CoordinateSetting;

            // For example, Left = Price and Right = Percent check left-price and right-percent and
            // clear the other two entries.
            miBtnRightPercentCoordinate.Checked = coordinateType.RightCoordinateType == ECoordinateType.Percent;
            miBtnLeftPercentCoordinate.Checked = coordinateType.LeftCoordinateType == ECoordinateType.Percent;

            miBtnLeftPriceCoordinate.Checked = coordinateType.LeftCoordinateType == ECoordinateType.Price;
            miBtnRightPriceCoordinate.Checked = coordinateType.RightCoordinateType == ECoordinateType.Price;
        }

        /// <summary>
        /// The Tag on miBtnSaveAsTemplate is passed as the first argument. LoadFormularTemplate
        /// resets it to null each time the menu is rebuilt.
        /// </summary>
        public void SaveAsTemplate(EKChartRelationFlag flag)
        {
            // The second element is the chart's current normal row-height set, so the saved
            // template records the layout as it is shown at the moment of saving.
            viewModel.SaveAsTemplateCommand.Execute(new object[] { miBtnSaveAsTemplate.Tag, klineChart.tradeChart.GetNormalChartDivHeightSet(), flag });
        }

        /// <summary>
        /// Runs ApplyTemplateCommand with no parameter. The apply-template menu entry calls this
        /// method.
        /// </summary>
        public void ApplyTemplate()
        {
            viewModel.ApplyTemplateCommand.Execute(null);
        }

        /// <summary>
        /// 外部使用的兼容接口
        /// </summary>
        /// <param name="timeTypeObj">NativeTimeType/ETerm</param>
        public void ChangeTerm(object timeTypeObj)
        {
            if (viewModel == null)
            {
                return;
            }
            // Any other type, including null, matches no case and is ignored.
            switch (timeTypeObj)
            {
                case NativeTimeType timeType: viewModel.ChangeTerm(timeType); break;
                // Routes to the ETerm overload, which supplies the two extra arguments that the
                // view model's ChangeTerm needs.
                case ETerm eterm: ChangeTerm(eterm); break;
            }
        }

        /// <summary>
        /// OneMin and Day pass 1 as the last argument and every other term passes 10.
        /// </summary>
        public void ChangeTerm(ETerm eTerm)
        {
            switch (eTerm)
            {
                case ETerm.Minitus: viewModel.ChangeTerm(true, eTerm, 1); break;
                case ETerm.Day: viewModel.ChangeTerm(true, eTerm, 1); break;
                default: viewModel.ChangeTerm(true, eTerm, 10); break;
            }
        }

        #region BarItem 事件
        /// <summary>
        /// The name is pushed only when the view model and its TradeSolutionService both exist. The
        /// base handler runs either way.
        /// </summary>
        protected override void OnWorkspaceNameChanged()
        {
            if (viewModel != null && viewModel.TradeSolutionService != null)
            {
                viewModel.WorkSpaceName = WorkspaceName;
            }
            base.OnWorkspaceNameChanged();
        }

        /// <summary>
        /// Forwards the reordered layer index list from the chart so the view model can update the
        /// graph sequence it keeps.
        /// </summary>
        private void OnKChartDisplayIndexChanged(object sender, KChartDisplayIndexChangedEventArgs e)
        {
            ViewModel.UpdateKChartGraphSeq(e.LayerIndexList);
        }

        /// <summary>
        /// A left click only reacts to title buttons: the code opens quote marks and the category
        /// opens related quote types. A right click picks one of three menus: indicator, drawn
        /// plot, or the main K-line menu.
        /// </summary>
        private void OnKChartMouseUp(object sender, KChartMouseUpEventArgs e)
        {
            ContextMenuStrip contextMenu = null;
            if (e.Button == MouseButtons.Left)
            {
                #region HandleLeftMouseButtonClicked
                // A left click outside a title button returns here, so the crosshair menu updates
                // further down do not run for it.
                if (e.TitleButton == null)
                {
                    return;
                }
                // Other display fields match no case. The method then carries on to the crosshair
                // menu updates and to ShowPopupMenu with no menu chosen.
                switch (e.TitleButton.DisplayField)
                {
                    case EDisplayField.Code:
                        ShowQuotesMarks(e.TitleButton.DataID);
                        break;
                    case EDisplayField.CodeType:
                        ShowRelatedQuotesType(e.TitleButton.DataID);
                        break;
                }
                #endregion
            }
            else
            {
                // Every button other than the left one reaches this branch, so a middle click also
                // opens a menu.
                if (e.IsIndicator)
                {
                    //指标
                    if (KLineChart.CurrentIndicatorGraph == null)
                    {
                        return;
                    }
                    // The terminal build shows no indicator menu at all.
                    if (AppHelper.IsCydaVik)
                    {
                        return;
                    }
                    contextMenu = popupMenuFormular;
                    // Menu items are added on first use only, so repeated right-clicks do not add
                    // duplicates.
                    if (popupMenuFormular.Items.Count == 0)
                    {
                        LoadFormularCotextMenu();
                    }
                    // The captions are rewritten on every opening with the code of the indicator
                    // under the cursor.
                    LoadFormularMenu(KLineChart.CurrentIndicatorGraph.Indicatorinfo);
                    // The separator is shown only when the crosshair is, matching the
                    // lock-crosshair entry above it.
                    spFormularProperty.Visible = KLineChart.tradeChart.ShowCrossHair;
                }
                else
                {
                    // A plot menu appears only when UI modification is allowed. Otherwise a
                    // right-click on a plot falls through to the main K-line menu.
                    if (e.Plot != null && ModuleItem.IsUICanModify(ImportSetting))
                    {
                        contextMenu = popupMenuPlot;
                        LoadPlotMenuData(e.Plot);
                    }
                    else
                    {
                        //内核
                        LoadMenuData();
                        // Both paste entries are enabled from the CanExecute of their commands at
                        // the moment of the right-click, not when the clipboard changes.
                        miBtnPastToChart.Enabled = ViewModel.PastToChartCommand.CanExecute(null);
                        miBtnPastToChartWithInsertTactic.Enabled = ViewModel.PastToChartWithInsertTacticCommand.CanExecute(null);

                        if (popupMenuKline.Items.Count == 0)
                        {
                            LoadKlineContextMenu();
                        }

                        // The link submenu is put back right after the template entry if it is
                        // missing. The terminal branch of LoadEventSends and other rebuilds can
                        // remove items from popupMenuKline.
                        int pos = popupMenuKline.Items.IndexOf(miBtnTemplate);
                        if (pos >= 0 && !popupMenuKline.Items.Contains(miBtnSaveAutoRelation))
                        {
                            popupMenuKline.Items.Insert(pos + 1, miBtnSaveAutoRelation);
                        }

                        contextMenu = popupMenuKline;
                        // The same crosshair rule as the indicator menu's separator, applied to
                        // the main menu.
                        spKLinePageSetting.Visible = KLineChart.tradeChart.ShowCrossHair;
                    }
                }
            }

            // Lock-crosshair entries only apply while the crosshair is shown. The intraday entry
            // also requires the daily term, because ShowHistoryTimeSharingChart needs a day-level
            // bar under the crosshair.
            if (!AppHelper.IsCydaVik)
            {
                //新增的菜单
                miBtnLockCrossLine.Visible = KLineChart.tradeChart.ShowCrossHair;
                miBtnLockCrossLine.Checked = KLineChart.tradeChart.IsLockCrossIndex;

                miBtnFormularLockCrossLine.Visible = KLineChart.tradeChart.ShowCrossHair;
                miBtnFormularLockCrossLine.Checked = KLineChart.tradeChart.IsLockCrossIndex;

                miBtnOpenTimeSharingChart.Visible = KLineChart.tradeChart.ShowCrossHair && viewModel.D1TermChecked;
            }

            ShowPopupMenu();

            void ShowPopupMenu()
            {
                // contextMenu stays null when a left click or an early-return path picked no menu,
                // and then nothing is shown.
                contextMenu?.Show((sender as Control).PointToScreen(Point.Add(e.Location, new Size(0, 0))));
            }
        }

        /// <summary>
        /// On a blank chart, entries that need bars, strategies or trading are hidden. Only
        /// non-blank charts hide the show-K-line toggle; blank charts leave it visible so the bars
        /// can be switched back on.
        /// </summary>
        private void HideBlankChartMenu()
        {
            if (IsBlankChart)
            {
                foreach (ToolStripItem item in popupMenuKline.Items)
                {
                    // Items are matched by Name, so only entries given a Name in InitContextMenus
                    // can be hidden here. Separators and unnamed items are never touched.
                    var name = item.Name;
                    switch (name)
                    {
                        case nameof(miBtnSaveAutoRelation):
                        case nameof(miBtnTemplate):
                        case nameof(miBtnStrategyCreator):
                        case nameof(miBtnKLineProfitTest):
                        case nameof(miBtnModelOrderCreate):
                        case nameof(bsiModeSend):
                        case nameof(miBtnExportTradeUnit):
                        case nameof(miBtnImportTradeUnit):
                        case nameof(miBtnPlate):
                        case nameof(miBtnSendEvents):
                        case nameof(barButtonMax):
                        case nameof(barCheckItemShowHighLowInfo):
                        case nameof(miBtnCodeMark):
                        case nameof(miBtnPositionCalculation):
                        case nameof(miBtnAppendToBatchSend):
                            item.Visible = false;
                            break;
                    }
                }
            }
            else
            {
                miBtnShowKline.Visible = false;
            }
        }

        /// <summary>
        /// 优化横坐标, 帮显示标题右侧按钮绑定事件, 菜单项点击打开行情设置窗口
        /// </summary>
        /// <param name="codeId"></param>
        private void ShowQuotesMarks(long codeId)
        {
            // The module service is resolved from the service locator on every call, and the list
            // passed to it holds just this one code.
            var iModuleService = ServiceLocator.Current.GetInstance<IModuleService>();
            iModuleService.ShowQuotesMarks(new List<long> { codeId });
        }

        /// <summary>
        /// 优化横坐标, 帮显示标题右侧按钮绑定事件, 菜单项点击打开相关报价类型管理窗口
        /// </summary>
        /// <param name="codeId"></param>
        private void ShowRelatedQuotesType(long codeId)
        {
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.ShowRelatedQuotesType(codeId, false);
        }

        /// <summary>
        /// The menu is rebuilt on every right-click, and the region-statistics flag is reset. This
        /// lets the Closed handler in InitContextMenus remove the temporary region selection unless
        /// the user chose to show statistics.
        /// </summary>
        private void LoadPlotMenuData(PlotBase plot)
        {
            IsShowRegionStatistics = false;
            popupMenuPlot.Items.Clear();

            if (plot is PlotRegionStatistics)
            {
                // A region-statistics plot gets only this entry. The delete and generate-indicator
                // entries are not offered for it.
                var miBtnRegionStatistics = new ToolStripMenuItem { Text = "区域统计" };
                miBtnRegionStatistics.Click += (o, e) => { klineChart.ShowRegionStatistics(plot); };
                // Set on MouseDown, which fires before the menu's Closed event. The Closed handler
                // then sees the flag and keeps the region.
                miBtnRegionStatistics.MouseDown += (o, e) => { IsShowRegionStatistics = true; };
                popupMenuPlot.Items.Add(miBtnRegionStatistics);
            }
            else
            {
                // Delete acts on the chart's current plot through KLineChart.DeletePlot, not on
                // the plot argument captured below.
                var miBtnDel = new ToolStripMenuItem { Text = "删除" };
                miBtnDel.Click += (o, e) => { KLineChart.DeletePlot(); };

                var miBtnIndicator = new ToolStripMenuItem { Text = "生成指标" };
                // The lambda captures the plot argument, so the click converts the plot that was
                // right-clicked even if the chart's selection changes before the click.
                miBtnIndicator.Click += (o, e) => { GenerateIndicator(plot); };

                popupMenuPlot.Items.Add(miBtnDel);
                // Only plots whose type supports it offer to become an indicator.
                if (plot.CanIndicator)
                {
                    popupMenuPlot.Items.Add(miBtnIndicator);
                }
            }
        }

        /// <summary>
        /// 生成指标
        /// </summary>
        /// <param name="plot">Plot画线</param>
        public void GenerateIndicator(PlotBase plot)
        {
            // Plots with no points cannot be converted.
            if (plot.PointList == null)
            {
                return;
            }

            // The setting is built from the plot: a numbered name, the layer of the div that owns
            // the plot, the plot's line colour and its points.
            COrderLineSetting orderLineSetting = new COrderLineSetting();
            // For example, with GetCountByPlotBase returning 3 the strategy is named Line3, and
            // its description repeats the same text.
            orderLineSetting.StrategyName = string.Format("Line{0}", klineChart.GetCountByPlotBase());
            orderLineSetting.StrategyDesc = orderLineSetting.StrategyName;
            orderLineSetting.LayerIndex = klineChart.GetSeq(plot.OwnedDivID);
            orderLineSetting.LineName = string.Format("Line");
            // The colour is stored as a packed ARGB integer.
            orderLineSetting.RGB = plot.LineColor.ToArgb();
            List<COrderLinePos> nativePos = this.GetNativeOrderLinePos(plot.PointList);
            orderLineSetting.PosItems = nativePos;
            var drawLineIndicator = new DrawLineIndicator(orderLineSetting);
            var formModel = new FormOptions("画线公式设置")
            {
                Owner = FindForm(),
                FormSize = drawLineIndicator.Size,
                StartPosition = FormStartPosition.CenterScreen,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false
            };

            // Processing continues only for an OK result with a compiled formula. Cancelling, or a
            // formula that does not compile, leaves the drawn plot on the chart.
            var result = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(drawLineIndicator, formModel);
            if (result != DialogResult.OK || drawLineIndicator.FuncModel == null || !drawLineIndicator.FuncModel.IsCompile)
            {
                return;
            }
            // The drawn plot is removed only after the formula has been accepted, so the chart
            // does not show the line and the formula at the same time.
            KLineChart.DeletePlot();
            // Replacing drops the existing strategy with the same code first. A new formula
            // advances the running Line number instead.
            if (drawLineIndicator.IsReplace)
            {
                viewModel.DeleteStrategy(drawLineIndicator.FuncModel.Code);
            }
            else
            {
                klineChart.UpDateCount();
            }
            viewModel.InsertStrategyes(new List<CTacticSetting> { new CTacticSetting(drawLineIndicator.FuncModel, true) });
        }

        /// <summary>
        /// Each plot mark's key is cast to long for X and its value becomes Y, in the same order.
        /// For example, a mark of (1700000000000.0, 25.5) becomes X = 1700000000000, Y = 25.5.
        /// </summary>
        public List<COrderLinePos> GetNativeOrderLinePos(List<PlotBase.PlotMark> pbList)
        {
            // The order of the marks is kept, and an empty mark list gives an empty position list.
            var outPos = new List<COrderLinePos>();
            for (var i = 0; i < pbList.Count; i++)
            {
                var item = pbList[i];
                outPos.Add(new COrderLinePos()
                {
                    X = (long)item.Key,
                    Y = item.Value
                });
            }
            return outPos;
        }

        /// <summary>
        /// Returns the plot's own Desc unchanged.
        /// </summary>
        public string GetPlotTypeDes(PlotBase plot)
        {
            return plot.Desc;
        }
        #endregion

        /// <summary>
        /// The link submenu is shown only when the current code is linked to a named template. With
        /// an empty template or no code it is hidden.
        /// </summary>
        private void refreshTemplateLinkMenu()
        {
            string templateName = string.Empty;
            // The module service is asked for a name only when the trade model has a template and
            // a code is shown.
            if (viewModel != null && !viewModel.TradeModel.IsEmptyTemplate()
                && !string.IsNullOrEmpty(viewModel.CurCodeID.code))
            {
                templateName = ServiceLocator.Current.GetInstance<IModuleService>().GetKChartTemplateName(viewModel.TradeModel.RelationItem.KChartTemplateId);
            }
            if (string.IsNullOrEmpty(templateName))
            {
                miBtnSaveAutoRelation.Visible = false;
            }
            else
            {
                miBtnSaveAutoRelation.Visible = true;
                miBtnSaveAutoRelation.Text = "模板关联(" + templateName + ")";
                // The link submenu is refilled each time it is shown, so its entries and checks
                // follow the current code.
                LoadTemplateLinkMenus(miBtnSaveAutoRelation.DropDownItems);
            }
        }

        /// <summary>
        /// Refreshes the parts of the main menu that depend on the current code, the stored
        /// templates, the event targets and the maximize state. It runs on every right-click that
        /// opens the main menu.
        /// </summary>
        private void LoadMenuData()
        {
            LoadCustomQuoteMenuItem();
            LoadFormularTemplate(miBtnTemplate.DropDownItems);
            // LoadFormularTemplate ran without links, so the link submenu is refreshed separately
            // here.
            refreshTemplateLinkMenu();
            LoadEventSends();
            SetOtherItems();

            // The terminal build keeps the default captions. Otherwise the maximize entry follows
            // the current state, and shortcut hints are omitted when shortcut keys are hidden.
            void SetOtherItems()
            {
                if (AppHelper.IsCydaVik)
                {
                    return;
                }
                barButtonMax.Caption = IsMaximize ? "还原" : "最大化";
                barButtonMax.Image = IsMaximize ? global::BriviVik.Common.Resources.minimize_b_16 : global::BriviVik.Common.Resources.maximize_b_16;
                barButtonMax.ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2";
                miBtnZoomWindow.ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F3";
                // Outside the AppHelper.IsCydaVik case, the save-settings entry is hidden on every
                // opening.
                miBtnSaveSettings.Visible = false;
            }
        }

        private void LoadCustomQuoteMenuItem()
        {
            if (AppHelper.IsCydaVik)
            {
                return;
            }
            // DevWfHelper fills the add-to-custom-quote entry. Its callback passes its argument on
            // to AddToCustomQuoteCommand.
            DevWfHelper.LoadCustomQuoteMenuItem(this.miBtnAddToCustomQuote, x => { viewModel.AddToCustomQuoteCommand.Execute(x); }, null);
            // Removing from a custom quote list is possible only while the chart was opened from
            // one.
            if (this.ViewModel == null || this.ViewModel.QuotesType == null || string.IsNullOrEmpty(this.ViewModel.QuotesType.CustomQuotesID))
            {
                miBtnDelFromCustomQuote.Visible = false;
            }
            else
            {
                miBtnDelFromCustomQuote.Visible = true;
            }
        }

        /// <summary>
        /// Rebuilds the template submenu: apply, save, optionally the link menu, then one entry per
        /// stored template after a separator. With no stored templates, no separator is added.
        /// </summary>
        public void LoadFormularTemplate(ToolStripItemCollection itemCollection, bool loadLinks = false)
        {
            if (AppHelper.IsCydaVik)
            {
                return;
            }
            // Cleared first, so that repeated openings do not stack duplicate entries.
            itemCollection.Clear();
            itemCollection.Add(miBtnApplyTemplate);
            itemCollection.Add(miBtnSaveAsTemplate);
            if (loadLinks)
            {
                itemCollection.Add(miBtnSaveAutoRelation);
                refreshTemplateLinkMenu();
            }

            miBtnSaveAsTemplate.Tag = null;

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The list is fetched on every rebuild, so templates saved from elsewhere appear the
            // next time the menu opens.
            List<KChartTemplateIdAndName> itemIdNames = moduleService.GetKChartTemplateIdAndNames();
            if (itemIdNames.Count > 0)
            {
                itemCollection.Add(new ToolStripSeparator());
            }
            for (int i = 0; i < itemIdNames.Count; i++)
            {
                var itemIdName = itemIdNames[i];
                var miIdName = new ToolStripMenuItem { Text = itemIdName.Name };
                miIdName.Tag = itemIdName;
                // itemIdName is declared inside the loop body, so each handler captures its own
                // template rather than the last one.
                miIdName.Click += (o, e) =>
                {
                    // Template data is read by Id when the entry is clicked, not when the menu was
                    // built. A template that has gone by then yields null and nothing is applied.
                    var template = moduleService.GetKChartTemplateData(itemIdName.Id);
                    if (template != null)
                    {
                        // The row heights are copied to the chart before the template is applied.
                        klineChart.tradeChart.ChartDivHeightSet = template.ChartDivHeightSet.ToList();
                        // Applied with a relation item that carries only the template Id.
                        viewModel.ApplyKChartTemplate(new KChartRelationItem() { KChartTemplateId = itemIdName.Id }, template);
                    }
                };
                itemCollection.Add(miIdName);
            }
        }
        /// <summary>
        /// Each link entry is checked when the current template ID equals the template mapped at
        /// that level: plate, classification (stocks and stock options only), exchange, or whole
        /// category (exchange All).
        /// </summary>
        public void LoadTemplateLinkMenus(ToolStripItemCollection itemCollection)
        {
            if (AppHelper.IsCydaVik)
            {
                return;
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The chart's current template Id. Each level's entry below is checked when that level
            // maps to this same Id.
            var orginalTemplateID = viewModel.TradeModel.RelationItem.KChartTemplateId;
            itemCollection.Clear();
            // The plate level is listed only when the chart has a quotes type.
            if (viewModel.QuotesType != null)
            {
                itemCollection.Add(miBtnSaveLinkPlate);
                miBtnSaveLinkPlate.Text = "板块" + "   (" + viewModel.QuotesType.TitleWithParent + ")";
                miBtnSaveLinkPlate.Checked = orginalTemplateID.Equals(moduleService.GetMapKChartTemplateID(viewModel.QuotesType, true));
            }

            KChartRelationItem item = null;
            // item is reused across the lookups below. A null result leaves that entry unchecked
            // instead of failing.
            if (viewModel.CurCodeID.IsStockContract() || viewModel.CurCodeID.IsStockOption())
            {
                var codeClassification = GoodsPropertyService.Instance.GetCodeClassification(viewModel.CurCodeID);
                if (!string.IsNullOrEmpty(codeClassification))
                {
                    itemCollection.Add(miBtnSaveLinkClassify);
                    miBtnSaveLinkClassify.Text = "分类" + "   (" + codeClassification + ")";
                    // The classification relation is looked up by category, exchange and the
                    // classification Id turned into text.
                    item = moduleService.GetKChartTemplateRelation(viewModel.CurCodeID.category, viewModel.CurCodeID.exch, GoodsPropertyService.Instance.GetCodeClassificationID(viewModel.CurCodeID).ToString(), false);
                    miBtnSaveLinkClassify.Checked = item != null && orginalTemplateID.Equals(item.KChartTemplateId);
                }
            }

            itemCollection.Add(miBtnSaveLinkExchange);
            miBtnSaveLinkExchange.Text = "交易所" + "(" + CNativeEnumConvert.ConvertToDescription(viewModel.CurCodeID.exch) + ")";
            // An empty third argument selects the relation for the whole exchange.
            item = moduleService.GetKChartTemplateRelation(viewModel.CurCodeID.category, viewModel.CurCodeID.exch, string.Empty, false);
            miBtnSaveLinkExchange.Checked = item != null && orginalTemplateID.Equals(item.KChartTemplateId);

            itemCollection.Add(miBtnSaveLinkBigCategory);
            miBtnSaveLinkBigCategory.Text = "大类" + "   (" + CNativeEnumConvert.ConvertToDescription(viewModel.CurCodeID.category) + ")";
            // Passing NativeExchange.UnknownExchange with an empty key selects the relation for
            // the whole category.
            item = moduleService.GetKChartTemplateRelation(viewModel.CurCodeID.category, NativeExchange.UnknownExchange, string.Empty, false);
            miBtnSaveLinkBigCategory.Checked = item != null && orginalTemplateID.Equals(item.KChartTemplateId);
        }
        /// <summary>
        /// With no event targets, only the generic send dialog entry is shown. With targets, a
        /// submenu offers the data-source-time event plus the normal event.
        /// </summary>
        private void LoadEventSends()
        {
            // Targets are looked up under the data-source-time event name on every menu opening,
            // so new targets appear without a restart.
            string type = DataSourceTimeEventName;
            var targets = viewModel.GetEventTargets(type);
            if (targets.Count == 0)
            {
                miBtnSendEvents.Visible = true;
                bsiSendEvent.Visible = false;
            }
            else
            {
                miBtnSendEvents.Visible = false;
                bsiSendEvent.Visible = true;
                // The target list travels in the item's Tag and is read back in the click handler,
                // so each click uses the targets from the latest rebuild.
                ToolStripMenuItem bbiSendEvent = new ToolStripMenuItem { Text = DataSourceTimeEventName, Tag = targets };
                bbiSendEvent.Click += (o, e) =>
                {
                    if (KLineChart.CurrentKLineGraph == null)
                    {
                        return;
                    }
                    // The bar time goes from Unix milliseconds to the whole-second form from
                    // DateTimeToSecTimett, then is divided by 1e6 and sent with six decimals. A
                    // result of zero or less means there is no valid bar, and nothing is sent.
                    var datetime = CyvaNix.Common.NormalCommon.DateTimeToSecTimett(CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime((long)KLineChart.GetCurrentDatetime())) / 1000000d;
                    if (datetime <= 0)
                    {
                        return;
                    }
                    var targetIds = (o as ToolStripMenuItem).Tag as List<string>;
                    if (targetIds != null && targetIds.Count > 0)
                    {
                        var data = new Dictionary<string, string>();
                        // The payload carries the sequence of the graph under the cursor. The
                        // value is null if the layer no longer has goods.
                        data.Add("data", viewModel.TradeModel.ReadTradeGoods(KLineChart.CurrentKLineGraph.LayerId)?.Seq.ToString());
                        data.Add("datetime", datetime.ToString("f6"));
                        // Published only to the listed targets, under the data-source-time event
                        // name.
                        ServiceLocator.Current.GetInstance<ISysGeneralEventService>().publishEvent(DataSourceTimeEventName, data, targetIds);
                    }
                };

                // Created once and reused across rebuilds, so the handler is not attached more
                // than once.
                if (m_NormalSendEvent == null)
                {
                    m_NormalSendEvent = new ToolStripMenuItem { Text = NormalEventName };
                    m_NormalSendEvent.Click += miBtnSendEvents_ItemClick;
                }

                // Both entries go into one collection: the main menu when AppHelper.IsCydaVik is
                // set, otherwise the submenu.
                void LoadSendMenus()
                {
                    var items = AppHelper.IsCydaVik ? popupMenuKline.Items : bsiSendEvent.DropDownItems;
                    items.Add(bbiSendEvent);
                    items.Add(m_NormalSendEvent);
                }

                // In the terminal build the entries go straight into the main menu, so copies from
                // earlier openings are removed by text first. Otherwise the submenu is simply
                // cleared.
                if (AppHelper.IsCydaVik)
                {
                    var items = new List<ToolStripItem>();
                    foreach (ToolStripItem item in popupMenuKline.Items)
                    {
                        if (item.Text == DataSourceTimeEventName || item.Text == NormalEventName)
                        {
                            items.Add(item);
                        }
                    }
                    foreach (var item in items)
                    {
                        popupMenuKline.Items.Remove(item);
                    }

                    // The submenu stays hidden in that case, because the two entries now live in
                    // the main menu itself.
                    bsiSendEvent.Visible = false;
                }
                else
                {
                    bsiSendEvent.DropDownItems.Clear();
                }

                LoadSendMenus();
            }
        }

        /// <summary>
        /// For example, an indicator whose Code is X gets the captions [X]属性设置, [X]公式编辑 and 删除[X].
        /// </summary>
        private void LoadFormularMenu(CIndicatorInfo info)
        {
            barBtnFormularProperty.Text = string.Format("[{0}]属性设置", info.Code);
            barBtnFormularEditor.Text = string.Format("[{0}]公式编辑", info.Code);
            barBtnFormularDel.Text = string.Format("删除[{0}]", info.Code);
        }

        private void OnIndicatorGraphChanged(object sender, CIndicatorGraph e)
        {

        }

        /// <summary>
        /// These captions also serve as keys: LoadEventSends finds and removes earlier copies in
        /// the main menu by Text, so they must stay distinct from other item captions.
        /// </summary>
        const string DataSourceTimeEventName = "系统-数据源时间";
        const string NormalEventName = "普通事件";
        /// <summary>
        /// Created lazily in LoadEventSends and reused from then on, so its Click handler is
        /// attached once.
        /// </summary>
        ToolStripMenuItem m_NormalSendEvent = null;

        /// <summary>
        /// Passes the newly active K-line graph to the view model. The term flags it updates are
        /// the ones ApplyTermCheckStatus copies to the toolbar.
        /// </summary>
        private void OnKineGraphChanged(object sender, CKLineGraph e)
        {
            viewModel.RefreshTermCheckStatus(e);
        }

        /// <summary>
        /// Only the five fixed period buttons are synced. The time-share and more-periods items
        /// have no check state here.
        /// </summary>
        public void ApplyTermCheckStatus()
        {
            barItemTermM5.Checked = viewModel.M5TermChecked;
            barItemTermM15.Checked = viewModel.M15TermChecked;
            barItemTermM30.Checked = viewModel.M30TermChecked;
            barItemTermD1.Checked = viewModel.D1TermChecked;
            barItemTermW1.Checked = viewModel.W1TermChecked;
        }

        /// <summary>
        /// 一些业务上的释放工作
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload)
            {
                return;
            }
            m_unload = true;
            if (timer != null)
            {
                // Stopped before teardown. Timer_Tick would also stop it on seeing m_unload, and
                // because ticks run on the UI thread none can interleave with this method.
                timer.Stop();
            }

            base.Cleanup();

            // Removes the handlers the constructor attached. This must happen while KLineChart
            // still returns the chart, which is set to null a few lines below.
            KLineChart.KineGraphChanged -= OnKineGraphChanged;
            KLineChart.IndicatorGraphChanged -= OnIndicatorGraphChanged;
            KLineChart.KChartMouseUp -= OnKChartMouseUp;
            KLineChart.KChartDisplayIndexChanged -= OnKChartDisplayIndexChanged;

            // Undoes InitGroupIDControl from LoadToolBarImage.
            ClientHelper.CleanupGangedGroupUC(barItemGroupID);

            // The intraday window is closed first; its FormClosed handler still uses klineChart,
            // which is cleared further down.
            historyTimeSharingChartForm?.Close();

            // The view model is closed before the chart's callbacks are detached.
            ViewModel.Close();
            // Assigned through the property: klineChart is still set at this point, so the chart
            // and the base class also drop their view model.
            ViewModel = null;
            klineChart.KLineUIStatusChanged = null;
            klineChart.KLineInited = null;
            // The chart's own handlers are removed before the field is cleared, after which
            // KLineChart returns null.
            klineChart.RemoveEventHandle();
            klineChart = null;

            // A collection is requested on a worker thread so that it does not block the UI during
            // close.
            Task.Run(() =>
            {
                GC.Collect();
            });
        }

        #region 重载方法
        /// <summary>
        /// Handles the chart shortcuts. Unless a branch runs, the key is left unhandled so the host
        /// can process it.
        /// </summary>
        private void KChartGraphUserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // It stays true whenever a branch below runs, including the Shift+A and Shift+C
            // branches whose action is skipped when UI changes are not allowed. The key is then
            // still marked handled.
            var isHandle = true;

            // A repeat within SysGlobals.KeyRepeatTime of the same key is dropped, except for the
            // arrow keys, which may auto-repeat to move the cursor.
            bool IsKeyRepeat()
            {
                var isRepeat = e.KeyCode == lastPressKeyCode && DateTime.Now.Subtract(lastPressKeyTime) < SysGlobals.KeyRepeatTime;
                lastPressKeyCode = e.KeyCode;
                lastPressKeyTime = DateTime.Now;
                if (isRepeat && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right
                    && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)
                {
                    return true;
                }

                return false;
            }

            // Shortcuts guarded by CanUse are off when AppHelper.IsCydaVik is set. Page keys,
            // digit marks, Alt+M and Ctrl+G work in every case.
            bool CanUse()
            {
                return !AppHelper.IsCydaVik;
            }

            // A dropped repeat returns before e.Handled is written, so the key stays unhandled and
            // the host may still act on it.
            if (IsKeyRepeat())
            {
                return;
            }

            // 下翻
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Next)
            {
                // Page Down moves to the next code and Page Up to the previous one, the same as
                // the toolbar page buttons.
                NavigateCodeId(ViewModel.CurCodeID, true);
            }
            else if (e.Modifiers == Keys.None && e.KeyCode == Keys.Prior) // 上翻
            {
                NavigateCodeId(ViewModel.CurCodeID, false);
            }
            else if ((e.Modifiers == Keys.Control || e.Modifiers == Keys.Alt)
                && ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)))
            {
                var isSet = e.Modifiers == Keys.Alt;
                // D0 is 48, so D3 (51) gives min(|51-48|, |51-96|) = 3, and NumPad3 (99) gives
                // min(51, 3) = 3. Both rows map to the same digit.
                var level = Math.Min(Math.Abs((int)e.KeyCode - 48), Math.Abs((int)e.KeyCode - (int)Keys.NumPad0));
                // Digit 0 means mark level 10.
                if (level == 0)
                {
                    level = 10;
                }
                // Alt clears the mark with an empty string; Ctrl sets it to "*".
                CodeMarkHelper.SetCodeMarkContent(ViewModel.CurCodeID.id, level, isSet ? "" : "*");
                // The chart is repainted so that the changed mark shows at once.
                klineChart?.tradeChart?.Invalidate();
            }

            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.M)
            {
                // alt+m 标记
                miBtnCodeMark_ItemClick(null, null);
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.G)
            {
                // ctrl+g 跳转
                klineChart.ShowGotoKline();
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.M)
            {
                // shift+m 页面设置
                ViewModel.KLinePageSettingCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.S)
            {
                // shift+s 合约设置
                ViewModel.KLineGoodsSettingCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.E)
            {
                // shift+e 公式设置
                ViewModel.KLineTacticsSettingCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.None && e.KeyCode == Keys.Insert)
            {
                // inert 插入合约
                ViewModel.InsertGoodsCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.A)
            {
                // shift+a 插入公式
                if (ModuleItem.IsUICanModify(ImportSetting))
                {
                    ViewModel.InsertTaticsCommand.Execute(null);
                }
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.C)
            {
                // shift+c 公式删除
                if (ModuleItem.IsUICanModify(ImportSetting))
                {
                    viewModel.ClearStrategyes(true);
                }
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.P)
            {
                // 批量发送
                ViewModel.BatchSettingCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.O)
            {
                // 打开策略报告
                ViewModel.ProfitTestCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.Shift && e.KeyCode == Keys.I)
            {
                // 参数优化
                ViewModel.ParamOptimizeCommand.Execute(null);
            }
            else if (CanUse() && e.Modifiers == Keys.None && e.KeyCode == Keys.F11)
            {
                // F11 toggles the rollover rights, the same as the toolbar rights button.
                Rights();
            }
            else
            {
                isHandle = false;
            }

            e.Handled = isHandle;
        }

        /// <summary>
        /// The form's key-down is passed on only if nothing earlier handled it. The base call still
        /// happens when this control does not handle the key.
        /// </summary>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            if (e.Handled == false)
            {
                KChartGraphUserControl_KeyDown(this, e);
                base.OnFormKeyDown(e);
            }
        }

        /// <summary>
        /// Left or right with no modifier moves the open intraday chart to the newly crossed day,
        /// unless the crosshair index is locked.
        /// </summary>
        public override void OnFormKeyUp(KeyEventArgs e)
        {
            // The base runs first. Then, if an intraday window is open and the crosshair index is
            // not locked, that window follows the day the arrow key moved to.
            base.OnFormKeyUp(e);
            if (e.Modifiers == Keys.None && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                && !KLineChart.tradeChart.IsLockCrossIndex && HasHistoryTimeChart)
            {
                ShowHistoryTimeSharingChart();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every key press goes to the view model's KeyPressCommand. The null-conditional skips it
        /// when no view model is set.
        /// </summary>
        public void KChartGraphUserControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            viewModel?.KeyPressCommand.Execute(e);
        }
        #endregion

        /// <summary>
        /// Locks the crosshair, then inserts or removes the RolloverInfo rights through the view
        /// model.
        /// </summary>
        private void Rights()
        {
            SetCrossLock();
            ViewModel.InsertOrDeleteRights("RolloverInfo");
        }

        /// <summary>
        /// Always passes true. This path never unlocks; miBtnLockCrossLine_ItemClick is the toggle.
        /// </summary>
        public void SetCrossLock()
        {
            klineChart.tradeChart.SetCrossLock(true);
        }

        /// <summary>
        /// Only price alone or percent alone selects a type. Both off, and the both-on case, leave
        /// the side at None; the menu handlers never allow both on.
        /// </summary>
        private void SetCoordinateType(bool bPrice, bool bPercent, bool isLeft = true)
        {
            var coordinateType = ECoordinateType.Disable;
            if (!bPrice && !bPercent)
            {
                coordinateType = ECoordinateType.Disable;
            }
            else if (bPrice && !bPercent)
            {
                coordinateType = ECoordinateType.Price;
            }
            else if (!bPrice && bPercent)
            {
                coordinateType = ECoordinateType.Percent;
            }

            // The view model's ViewAction applies the type to the left axis when isLeft is true
            // and to the right axis otherwise.
            ViewModel.ViewAction.SetCoordinateType(coordinateType, isLeft);
        }

        /// <summary>
        /// The check follows the view model's rights state, so it shows the outcome of Rights()
        /// rather than the click itself.
        /// </summary>
        public void UpdateBarItemStatus()
        {
            barBtnRight.Checked = ViewModel.CheckIsRights("RolloverInfo");
        }

        /// <summary>
        /// Within a quotes list the code moves cyclically through the list, and an empty result
        /// code means no move. Without a list the view model steps through its own goods.
        /// </summary>
        private void NavigateCodeId(NativeCodeID codeId, bool isNext)
        {
            if (!ViewModel.NoQuotesList)
            {
                var newCodeId = CommonHelper.GetCodeIdInList(codeId, ViewModel.QuotesList, isNext);
                if (string.IsNullOrEmpty(newCodeId.code))
                    return;
                // The code is changed in the view model first and then sent on through
                // SendKlineCodeId.
                ViewModel.ChangeCodeIDExecute(newCodeId, false);
                ViewModel.SendKlineCodeId(newCodeId);
            }
            else
            {
                if (isNext)
                {
                    ViewModel.ChangeNextGoods();
                }
                else
                {
                    ViewModel.ChangePreGoods();
                }
            }
        }

        public void ClearDivIndictor()
        {
        }
        #region 历史分时图

        /// <summary>
        /// 隐藏十字线窗口，但是十字线不会取消，恢复数据后，再次显示十字线，十字线位置为上一次显示时的位置
        /// </summary>
        public void HideCrossHairWindow()
        {
            ChartHelper.HideCrosshairWindow();
            // The crosshair flag is turned off on the chart after the shared crosshair window is
            // hidden, and the intraday window is closed next.
            KLineChart.tradeChart.ShowCrossHair = false;
            //历史分时图
            CloseTimeSharingChar();
        }
        #region SetTitle

        public void SetTitle(bool bResetIcon)
        {
            if (viewModel == null || IsCleared)
            {
                return;
            }
            // The title is the view model's Title followed by the master K-line title. With
            // IsFixedName, this control's own Title is used in place of the view model's.
            var strTitle = string.Format("{0} {1}", viewModel.Title, KLineChart.MasterKLineTitle);
            if (viewModel.IsFixedName)
            {
                strTitle = Title + " " + KLineChart.MasterKLineTitle;
            }
            // The same icon is passed twice: once as a resource name string and once as the
            // resource image.
            var nativeImageKChart = "BriviVik.Common.Resources.nav_05_32";
            this.SetOwnerTitle(bResetIcon, strTitle, nativeImageKChart, global::BriviVik.Common.Resources.nav_05_32);
        }

        /// <summary>
        /// Returns 0 when there is no chart. It returns NaN when the crosshair is hidden or the bar
        /// under it is all zeros, so callers can tell "no price" apart from a real close.
        /// </summary>
        public double GetCrosshairPrice()
        {
            if (KLineChart == null || KLineChart.tradeChart == null)
            {
                return 0;
            }
            if (KLineChart.tradeChart.ShowCrossHair)
            {
                var quoteData = KLineChart.GetCurrentKLine();
                if (quoteData.open == 0 && quoteData.close == 0 && quoteData.high == 0 && quoteData.low == 0)
                {
                    return double.NaN;
                }

                return quoteData.close;
            }
            return double.NaN;
        }
        #endregion

        /// <summary>
        /// Returns false when no view model is set, for example after Cleanup.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                return this.ViewModel != null && this.ViewModel.WorkspaceIsChanged;
            }
        }

        /// <summary>
        /// Along with serializing, this writes the measured row heights back to the chart and
        /// clears the changed flag. Calling it counts as a save.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // Starts from the trade model's attribute object and overwrites the fields below
            // before serializing.
            var model = this.ViewModel.TradeModel.GetKChartAttribute();
            model.UnitName = this.ViewModel.UnitName;
            model.RefID = this.ViewModel.TradeSolutionService.RefID;
            //保存页面的设置项
            klineChart.PageSettingModel.IsWinformColor = true;
            model.PageSetting = klineChart.PageSettingModel;
            model.IsShowHighLowInfo = klineChart.IsShowHighLowInfo;
            //保存图表窗口高度设定
            model.ChartDivHeightSet = klineChart.tradeChart.GetNormalChartDivHeightSet();
            //设置图表组
            model.GroupIds = this.ViewModel.GetGroupIds();

            // The measured heights are written back to the chart, so its ChartDivHeightSet matches
            // what was just saved.
            klineChart.tradeChart.ChartDivHeightSet = model.ChartDivHeightSet;
            this.ViewModel.WorkspaceIsChanged = false;
            return global::BriviVik.Common.Serializer.XmlSerializer<KChartAttribute>(model);
        }
        
        /// <summary>
        /// A parsed workspace setting takes priority over template data: itemData is dropped
        /// whenever the XML deserializes.
        /// </summary>
        public void LoadWorkspaceSetting(string settingsXml, KChartRelationItem relationItem, KChartTemplateItemData itemData = null)
        {
            var model = global::BriviVik.Common.Serializer.XmlDeserializer<KChartAttribute>(settingsXml);
            if (model != null)
            {
                itemData = null;
            }
            // May create or adjust model from template data. With itemData null it only resets the
            // page colours of a parsed setting.
            this.GetSettingsFromKChartTemplate(ref model, relationItem, itemData);
            // With no setting and no workspace-settings mode there is nothing to load.
            if (model == null && !this.ViewModel.IsUseWsSettings)
            {
                return;
            }

            // 有可能出现InPage，设置内容却是为空，因此需要重新載入預設公式
            if ((model == null && this.ViewModel.IsUseWsSettings) || (model.Goods.Count == 0 && model.Formulars.Count == 0))
            {
                // The empty case resets the data, loads the default formulas from
                // ReadFormularTemplateSettings, syncs the indicator checks and stops there,
                // skipping everything below.
                viewModel.InitData(null);
                viewModel.InsertStrategyes(viewModel.ReadFormularTemplateSettings());
                SyncIndexBarItemCheckedStatus();
                return;
            }

            // The unit name is released before the saved name replaces it.
            ServiceLocator.Current.GetInstance<IUnitNameManager>().RemoveUnitNameItem(viewModel.TradeModel);
            viewModel.UnitName = model.UnitName;
            viewModel.TradeModel.RelationItem = model.RelationItem;
            //kline复用brower的refid，加载workspace时，浏览器不会初始化，因此在这里modle的key作为参数传入
            if (!string.IsNullOrEmpty(model.RefID))
            {
                var instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
                instanceService.UnRegisterInstance(this.viewModel.TradeSolutionService.RefID);
                // The old RefID is unregistered, and a new one is registered under the saved key
                // with the trade model as the instance.
                this.viewModel.TradeSolutionService.RefID = instanceService.RegisterInstance(model.RefID, this.viewModel.TradeModel);
            }
            //是否联动分组
            if (model.GroupIds != null)
            {
                //加载联动分组配置
                this.viewModel.SetIntGroupIds(model.GroupIds);
            }
            //为KLine设置交易设置
            viewModel.SetChartTradeSetting(model.TacticTradeSetting);
            //设置单个图表忽略设置
            viewModel.SetIgnoreSingle(model.ProgramTradeSetting.IgnoreSetting);
            //策略下单确认
            viewModel.SetOrderConfirm(model.ProgramTradeSetting.ExSetting.OrderUserConfirm);
            //委托弹窗设置
            viewModel.SetStrategyShowDialog(model.ProgramTradeSetting.ExSetting.StrategyShowDialog);
            //设置指定帐户
            viewModel.SetTradeAccountBinding(model.AccountBindingList);
            //页面设置
            klineChart.ApplyPageSetting(model.PageSetting);
            //设置图表窗口高度
            klineChart.tradeChart.ChartDivHeightSet = model.ChartDivHeightSet;
            // The chained assignment sets the chart flag and the toolbar check to the saved value
            // together.
            barCheckItemShowHighLowInfo.Checked = klineChart.IsShowHighLowInfo = model.IsShowHighLowInfo;

            if (model.Goods.Count > 0)
            {
                // A setting with no version predates per-goods trade settings, so those settings
                // are rebuilt from the category defaults.
                if (string.IsNullOrEmpty(model.Version))
                {
                    this.MigrateGoodsTradeSetting(model.Goods);
                }
                // The first saved goods is treated as the master. The remaining goods are loaded
                // as children further down.
                TradeGoodsModel firstGoodsInfo = model.Goods[0];
                // 复用浏览器这里需要考虑已经存在的情况,这里不能认为Goods下标0一定存在
                var firstTradeGoods_ = viewModel.TradeModel.ReadAllTradeGoods();
                // When the chart already has goods, the first saved goods updates that master in
                // place instead of inserting a second master.
                if (firstTradeGoods_.Count != 0)
                {
                    var firstTradeGoods = firstTradeGoods_.First();
                    firstTradeGoods.GoodsSetting.MappingSetting.CopyFrom(firstGoodsInfo.GoodsSetting.MappingSetting);
                    // The mapping and algo settings are each pushed to the core right after they
                    // are copied.
                    viewModel.SetLayerMappingsToCore(); //载入商品映射配置
                    firstTradeGoods.GoodsSetting.AlgoTradeSetting.CopyFrom(firstGoodsInfo.GoodsSetting.AlgoTradeSetting, true); //载入算法配置
                    viewModel.SetAlgoSettingsToCore();
                    viewModel.ChangeInstrumentGoodsLineSetting(0, firstGoodsInfo.GoodsSetting.GoodsLineSetting);  //品种的样式
                    // SwitchInstrument uses the existing master's layer index with the saved data
                    // range, data, trade and delegate settings.
                    viewModel.SwitchInstrument(firstTradeGoods.LayerIndex, firstGoodsInfo.GoodsSetting.DataRangeSetting, firstGoodsInfo.GoodsSetting.KChartGoodsDataSetting, firstGoodsInfo.GoodsSetting.TradeSetting, firstGoodsInfo.GoodsSetting.DelegateSetting);
                }
                else
                {
                    // In workspace-settings mode the saved master follows the code currently
                    // shown, not the code stored in the setting.
                    if (viewModel.IsUseWsSettings)
                    {
                        firstGoodsInfo.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(viewModel.CurCodeID);
                    }
                    viewModel.InsertMasterInstrument(new GoodsSettingModel(firstGoodsInfo.GoodsSetting));
                    // CurCodeID is taken from the goods key of the inserted master, which in
                    // workspace-settings mode is the code that was shown before.
                    viewModel.CurCodeID = CLIConvertHelper.ConvertFrom(firstGoodsInfo.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    viewModel.ApplyTermChanged(firstGoodsInfo.GoodsSetting.DataRangeSetting);
                }

                // Layer 0 is read back whichever branch ran above. It can still be null, which the
                // checks below allow for.
                var firstChildInfo = viewModel.TradeModel.ReadTradeGoods(0);
                // Counts displayed graphs, starting at 1 if the master is displayed. While loading
                // children, any child read after that count exceeds ChildGraphLimit is forced
                // hidden. For example, with a limit of 3 and five displayed children, the fourth
                // and fifth are hidden.
                var firstChildInfoIsDisplay = 0;
                if (firstChildInfo != null)
                {
                    // The saved RefID of the first goods is carried over to layer 0.
                    firstChildInfo.RefID = firstGoodsInfo.RefID;
                    firstChildInfoIsDisplay = firstChildInfo.GoodsSetting.IsDisplay ? 1 : 0;
                }
                // Children start at index 1, because index 0 was used for the master.
                for (var i = 1; i < model.Goods.Count; i++)
                {
                    var childInfo = model.Goods[i];
                    var tradeGoodsSetting = new GoodsSettingModel(childInfo.GoodsSetting)
                    {   //这里控制一下原先保存的品种个数，到子窗口数量限制后设置为隐藏
                        Display = firstChildInfoIsDisplay > KChartGraphUserControlModel.ChildGraphLimit ? EDataSourceDisplayMode.Off : childInfo.GoodsSetting.Display
                    };
                    if (tradeGoodsSetting.IsDisplay)
                    {
                        firstChildInfoIsDisplay++;
                    }
                    // Each child is inserted with its own saved RefID.
                    viewModel.InsertChildInstrument(tradeGoodsSetting, childInfo.RefID);
                }
                if (firstChildInfo != null)
                {
                    // OrgSampleCount is taken from layer 0's sample value, after all children are
                    // in.
                    this.viewModel.OrgSampleCount = firstChildInfo.GoodsSetting.DataRangeSetting.SampleValue;
                }
            }

            // Formulas are re-created through the copy helper. Each copy takes the layer display
            // settings of the first saved formula with the same master code; later duplicates of
            // that code are ignored as a source.
            if (model.Formulars.Count > 0)
            {
                List<CTacticSetting> tacticSettings = model.Formulars.Select(c => c.TacticSetting).ToList();
                // 当前已经添加了作用显示的信息，那么覆盖掉已经存在的数据
                var trategyMap = new Dictionary<string, CTacticSetting>(tacticSettings.Count);
                foreach (var tacticSetting in tacticSettings)
                {
                    // 复用浏览器的场景，会出现相同的Code
                    if (!trategyMap.ContainsKey(tacticSetting.Master.Code))
                    {
                        trategyMap.Add(tacticSetting.Master.Code, tacticSetting);
                    }
                }

                // New copies are made with no second source and the last argument true. The map
                // built above then restores the layer display settings onto those copies.
                tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(tacticSettings, null, true);
                foreach (var tacticSetting in tacticSettings)
                {
                    if (trategyMap.ContainsKey(tacticSetting.Master.Code))
                    {
                        tacticSetting.LayerDisplaySettings.AddRange(trategyMap[tacticSetting.Master.Code].LayerDisplaySettings);
                    }
                    SetFixedTacticSetting(tacticSetting);
                    this.viewModel.TradeModel.RestorLayerFormularDisplaySetting(tacticSetting);
                }
                // All formulas are inserted in a single call, after every copy has been prepared.
                this.viewModel.InsertStrategyes(tacticSettings);
            }

            // Marked inited and unchanged only after every setting is applied, so the load itself
            // does not count as a user change. Running starts last.
            this.viewModel.UpdateSolutionName();
            this.viewModel.IsInited = true;
            this.viewModel.WorkspaceIsChanged = false;
            this.viewModel.StartOrStop(true);
            SyncIndexBarItemCheckedStatus();

            #region local function

            // In the terminal build, formula trade lines and signal flags are always switched off.
            void SetFixedTacticSetting(CTacticSetting tacticSetting)
            {
                //公式下单的固定设置
                if (AppHelper.IsCydaVik)
                {
                    tacticSetting.Deal.ShowTradeLine = false;
                    tacticSetting.Symbles.ForEach(bs =>
                    {
                        bs.Flag = ETacticsSignalFlag.None;
                    });
                }
            }

            #endregion
        }

        /// <summary>
        /// 获取KChartTemplate配置信息
        /// </summary>
        private void GetSettingsFromKChartTemplate(ref KChartAttribute kchartAttribute, KChartRelationItem relationItem, KChartTemplateItemData itemData)
        {
            // With template data, the model is built or adjusted from it. Without template data,
            // only a parsed setting's colours are reset.
            if (itemData != null)
            {
                if (kchartAttribute == null)
                {
                    // With no saved setting, a new one is seeded from the global page,
                    // tactic-trade and program-trade settings.
                    kchartAttribute = new KChartAttribute();
                    kchartAttribute.PageSetting = KLinePageSettingViewModel.ReadGlobalPageSettingModel().Clone();
                    kchartAttribute.TacticTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
                    kchartAttribute.ProgramTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
                }
                else
                {
                    // KChartTemplate不保存颜色方案了
                    KLinePageSettingViewModel.SetDefaultColor(kchartAttribute.PageSetting);
                }
                // The unit name and relation come from this chart, not from the template.
                kchartAttribute.UnitName = this.viewModel.UnitName;
                kchartAttribute.RelationItem = relationItem;
                // The formulas are replaced as a whole by the template's tactic settings, each
                // wrapped in a TradeFormularModel.
                kchartAttribute.Formulars = itemData.TacticSettings.Select(c =>
                {
                    return new TradeFormularModel(c);
                }).ToList();
                // The signal start time is reset so template formulas do not skip or replay
                // earlier signals.
                kchartAttribute.TacticTradeSetting.IgnoreHistorySignal = false; //公式加载时开始时间戳重置
                kchartAttribute.TacticTradeSetting.SignalBeginMillSecTime = 0;
                if (kchartAttribute.Goods.Count == 0)
                {
                    // Guarantees a first goods for the template's data range to attach to.
                    kchartAttribute.Goods.Add(new TradeGoodsModel());
                }
                var firstGoodsInfo = kchartAttribute.Goods[0];
                // The template supplies the first goods' data range and data setting. Its trade
                // and delegate settings come from the category defaults for that goods key.
                firstGoodsInfo.GoodsSetting.DataRangeSetting = itemData.DataRangeSetting;
                var defaultSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetCategoryTradeAndDelegateSetting(firstGoodsInfo.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                firstGoodsInfo.GoodsSetting.TradeSetting.CopyFrom(defaultSetting.DefaultTradeSetting, true, true,true);
                firstGoodsInfo.GoodsSetting.DelegateSetting.CopyFrom(defaultSetting.DefaultDelegateSetting);
                firstGoodsInfo.GoodsSetting.KChartGoodsDataSetting = itemData.KChartGoodsDataSetting;
                //除了合约集合中的第一个合约，其他合约保留
                if (kchartAttribute.Goods.Count > 1)
                {
                    // For example, with three goods RemoveRange(1, 2) leaves only the first.
                    kchartAttribute.Goods.RemoveRange(1, kchartAttribute.Goods.Count - 1);
                }
                // ToList gives the attribute a new list, so it does not share the template's
                // height collection.
                kchartAttribute.ChartDivHeightSet = itemData.ChartDivHeightSet.ToList();
            }
            else
            {
                if (kchartAttribute != null)
                {
                    // KChartTemplate不保存颜色方案了
                    KLinePageSettingViewModel.SetDefaultColor(kchartAttribute.PageSetting);
                }
            }
        }

        /// <summary>
        /// Category defaults that cannot be found are logged, and that goods keeps its saved
        /// settings.
        /// </summary>
        private void MigrateGoodsTradeSetting(List<TradeGoodsModel> tradeGoodsList)
        {
            var goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            foreach (var tradeGoods in tradeGoodsList)
            {
                // The defaults are looked up per goods by the goods key of its data range.
                var categoryTradeSetting = goodsSettingService.GetCategoryTradeAndDelegateSetting(tradeGoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                if (categoryTradeSetting == null)
                {
                    CyvaNix.Log.Logger.Warn("KChart.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + tradeGoods.Code + ") is NULL");
                    continue;
                }
                // Uses the same CopyFrom flags as the template path in
                // GetSettingsFromKChartTemplate.
                tradeGoods.GoodsSetting.TradeSetting.CopyFrom(categoryTradeSetting.DefaultTradeSetting, true, true,true);
                tradeGoods.GoodsSetting.DelegateSetting.CopyFrom(categoryTradeSetting.DefaultDelegateSetting);
            }
        }

        /// <summary>
        /// Asks the chart to re-sync its indicator bar checks. Nothing happens once klineChart has
        /// been cleared.
        /// </summary>
        private void SyncIndexBarItemCheckedStatus()
        {
            klineChart?.SyncIndexBarItemCheckedStatus();
        }

        private string GetWsSettingsFile()
        {
            // One file per workspace and category, for example
            // <settings>\MyPageKLine<category>.XML.
            return $"{SystemConfig.TBUserSettingsFile}\\{WorkspaceName}KLine{viewModel.CurCodeID.category}.XML";
        }

        /// <summary>
        /// Adds the report button only on the page named 品种分析, and only once: the button's Name is
        /// the duplicate check.
        /// </summary>
        private void AddToolBarButtons()
        {
            if (WorkspaceName != "品种分析")
            {
                return;
            }

            foreach (System.Windows.Forms.Control item in klineToolBar.Controls)
            {
                if (item.Name =="barBtnKLineProfitTest")
                {
                    return;
                }
            }

            // The button carries no tag, and its click opens the strategy report.
            Button barBtnPlot = CreatePlotToolBarButton("打开策略报告", null, miBtnKLineProfitTest_ItemClick);
            barBtnPlot.Name = "barBtnKLineProfitTest";
            AddPlotToolBarButton(barBtnPlot);
        }
        #endregion

        /// <summary>
        /// The submenu is built once. Every BatchLayerFlag except FirstLayer becomes an entry,
        /// captioned by its description.
        /// </summary>
        private void LoadCustomAdd2PortReportMenuItem()
        {
            if (this.bsiAdd2PortReport.DropDownItems.Count > 0)
            {
                return;
            }
            // For example, an enum with FirstLayer and two other members yields two entries, named
            // bbiAdd2PortReport followed by each member's name.
            var values = Enum.GetValues(typeof(BatchLayerFlag));
            foreach (BatchLayerFlag item in values)
            {
                if(item==BatchLayerFlag.FirstLayer)
                {
                    continue;
                }

                var tsmi = new ToolStripMenuItem
                {
                    Name = $"bbiAdd2PortReport{item}",
                    Text = CyvaNix.Common.NormalCommon.GetDesciption(item),
                };
                // item is the foreach variable, which C# 5 and later capture per iteration, so
                // each entry passes its own flag.
                tsmi.Click += (o, eventArgs) =>
                {
                    viewModel?.AddDataSrcToPortfolioReport(item);
                };
                this.bsiAdd2PortReport.DropDownItems.Add(tsmi);
            }
        }

        /// <summary>
        /// 加载自定义模式运行菜单项
        /// </summary>
        /// <returns></returns>
        private bool LoadCustomPatternMenuItem()
        {
            // Cleared on every call, so the submenu always matches the current pattern items.
            this.bsiModeSend.DropDownItems.Clear();
            var orderLines = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetPatternItems(false, true, NativeRuleVisualType.ERuleVisual_All, NativeRuleStyleType.AlgoOrderLine, true, true);
            // With no order-line patterns the method returns false, and the caller shows the plain
            // mode entries instead.
            if (orderLines.Count < 1)
            {
                return false;
            }
            var isCreatePattern = false;
            // The create entry is offered only when AppHelper.IsTBSmart is not set and UI changes
            // are allowed.
            if (!AppHelper.IsTBSmart && ModuleItem.IsUICanModify(ImportSetting))
            {
                var tsmi = new ToolStripMenuItem
                {
                    Name = "bbiPatternOrderCreate",
                    Text = "模式单生成",
                };
                tsmi.Click += (o, e) =>
                {
                    viewModel.ShowPatternOrderCreator();
                };
                this.bsiModeSend.DropDownItems.Add(tsmi);
                isCreatePattern = true;
            }
            // The separator is added only when the create entry exists. orderLines.Count is at
            // least 1 here, so that half of the test always holds.
            if (isCreatePattern && orderLines.Count > 0)
            {
                this.bsiModeSend.DropDownItems.Add(new ToolStripSeparator());
            }
            foreach (var item in orderLines)
            {
                var tsmi = new ToolStripMenuItem
                {
                    Name = $"bbiPatternItem{item.StrategyName}",
                    Text = item.StrategyName,
                    ToolTipText = item.StrategyDesc,
                };
                // Each entry captures its own pattern item and opens the place-order window for
                // it.
                tsmi.Click += (o, e) =>
                {
                    ShowModelPlaceOrder(item);
                };
                this.bsiModeSend.DropDownItems.Add(tsmi);
            }
            return true;
        }

        private void ShowModelPlaceOrder(CPatternItem item)
        {
            // The window opens for the current code only. miBtnModelSend passes null as the
            // pattern item.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowModePlaceOrderWindow(Form, new List<NativeCodeID> { viewModel.CurCodeID }, null, item, true);
        }

        /// <summary>
        /// Opening handler for the main menu. It rebuilds the menus that depend on the current
        /// state each time the menu opens. Blank-chart hiding is applied last so it overrides the
        /// visibility set above.
        /// </summary>
        private void popupMenuKline_BeforePopup(object sender, CancelEventArgs e)
        {
            if (AppHelper.IsCydaVik)
            {
                return;
            }
            // The portfolio-report submenu is filled on the first opening only.
            LoadCustomAdd2PortReportMenuItem();

            #region 加载关联量化看盘菜单项
            // Read-tape linking is offered outside the Smart build, or to super-authorized users.
            // Limited users see it disabled.
            if (!AppHelper.IsTBSmart || ModuleItem.IsSuperAuth(ImportSetting))
            {
                bsiLinkReadTapes.Visible = true;
                bsiLinkReadTapes.DropDownItems.Clear();
                var quantReadTapeManager = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
                if (!ModuleItem.IsSuperAuth(ImportSetting) && quantReadTapeManager.IsLimitUser)
                {
                    bsiLinkReadTapes.Enabled = false;
                }
                else
                {
                    bsiLinkReadTapes.Enabled = true;
                    var isSytem = ServiceLocator.Current.GetInstance<IModuleService>().IsCurrentPageModuleSystem();
                    var names = quantReadTapeManager.GetServiceNames(isSytem ? WorkspaceName : string.Empty);
                    // A "none" entry is always first. If no link exists, or its name is not found,
                    // no entry is checked: FindIndex returns -1.
                    names.Insert(0, new Tuple<string, string>(quantReadTapeManager.NoneName, quantReadTapeManager.NoneName));
                    // It starts at 0, the none entry, so a chart with no link, or a link with no
                    // name, gets the none entry checked. Only a named link that is missing from
                    // the list leaves every entry unchecked.
                    var hasSelectIndex = 0;
                    var manager = quantReadTapeManager.GetLinkService(viewModel.TradeSolutionService.RefID);
                    if (manager != null && !string.IsNullOrEmpty(manager.Config.Name))
                    {
                        hasSelectIndex = names.FindIndex(c => manager.Config.Name.Equals(c.Item1));
                    }
                    // index counts the entries as they are added, so it matches positions in
                    // names.
                    int index = -1;
                    foreach (var item in names)
                    {
                        index += 1;
                        var tsmi = new ToolStripMenuItem { Tag = item.Item1, Text = item.Item2 };
                        // The Tag holds the service name that Tsmi_ItemClick passes to
                        // SetLinkService.
                        tsmi.Click += this.Tsmi_ItemClick;
                        bsiLinkReadTapes.DropDownItems.Add(tsmi);

                        if (index == hasSelectIndex)
                        {
                            tsmi.Checked = true;
                        }
                    }
                }
            }
            #endregion

            // When patterns exist, the pattern submenu replaces the two plain mode entries.
            if (LoadCustomPatternMenuItem())
            {
                bsiModeSend.Visible = true;
                miBtnModelSend.Visible = false;
                miBtnModelOrderCreate.Visible = false;
            }
            else
            {
                bsiModeSend.Visible = false;
                miBtnModelSend.Visible = true;
                // Without patterns, the create entry is hidden when AppHelper.IsTBSmartOrTerminal
                // is set.
                miBtnModelOrderCreate.Visible = !AppHelper.IsTBSmartOrTerminal;
            }

            HideBlankChartMenu();
        }

        /// <summary>
        /// Linking runs on a worker thread. The handler reads sender and viewModel inside the task,
        /// so both must still be valid when the task runs.
        /// </summary>
        private void Tsmi_ItemClick(object sender, EventArgs e)
        {
            // The workspace is marked changed on the UI thread before the link is set on the
            // worker.
            viewModel.WorkspaceIsChanged = true;

            // 因为放在下游,成线程池，这里会有还是滞留在上游的情况
            Task.Run(() =>
            {
                ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().SetLinkService(new List<String> { viewModel.TradeSolutionService.RefID },
                (sender as ToolStripMenuItem).Tag as String);
            });
        }

        private void LoadAxisTypeStatus()
        {
            PageSettingCoordinate coordinateType = KLineChart.PageSettingModel.CoordinateSetting;

            // Only linear and half-log are synced here. The flip entry is synced by
            // CheckFlipAxis_ItemClick.
            chkLinear.Checked = coordinateType.AxisType == EAxisType.Linear;
            chkHalfLog.Checked = coordinateType.AxisType == EAxisType.HalfLog;
        }

        /// <summary>
        /// Created in the constructor. It is stopped in Cleanup, and by Timer_Tick once the control
        /// is unloaded or cleared.
        /// </summary>
        Timer timer;

        private IContainer components = null;

        /// <summary>
        /// Cleanup runs before the components are disposed. It is safe to call even if Cleanup has
        /// already run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates only the plContent panel, docked to fill the control. AddControls adds the chart
        /// to it afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.plContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // plContent
            // 
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 31);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1165, 450);
            this.plContent.TabIndex = 1;
            // 
            // KChartGraphUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Name = "KChartGraphUserControl";
            this.Size = new System.Drawing.Size(1165, 481);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private KChartGraphUserControlModel viewModel;
        /// <summary>
        /// Set once by Cleanup and never cleared, so Cleanup runs its body at most once.
        /// </summary>
        private bool m_unload = false;
        /// <summary>
        /// Set at the end of OnLoad. It keeps later Load events from running the setup again and
        /// gates the work in Timer_Tick.
        /// </summary>
        private bool m_loaded;//是否已经完全加载完成
        private bool isBlankChart;
        /// <summary>
        /// Reset by LoadPlotMenuData, set on MouseDown of the statistics entry, and read in
        /// popupMenuPlot's Closed handler.
        /// </summary>
        private bool IsShowRegionStatistics;
        /// <summary>
        /// The last key and when it was pressed. IsKeyRepeat compares the next key with them to
        /// drop quick repeats.
        /// </summary>
        private Keys lastPressKeyCode;
        private DateTime lastPressKeyTime;
        private Panel plContent;
        /// <summary>
        /// Null in design mode and after Cleanup. Most members here use it without a check, so they
        /// assume the control is live.
        /// </summary>
        private KLineChart klineChart;

        /// <summary>
        /// Moves offset steps through the quotes list: a positive offset moves forward, a negative
        /// one backward, and 0 stays put. An empty resulting code aborts the move. The move only
        /// happens while the view model handles goods changes.
        /// </summary>
        public void NavigateCodeId(int offset)
        {
            // For example, offset -2 calls GetCodeIdInList twice with isNext false. Offset 0 skips
            // the loop and returns CurCodeID itself.
            NativeCodeID GetOffsetCode(int offset_)
            {
                bool isNext = offset_ > 0;
                var offSet = Math.Abs(offset_);
                var currentCode = ViewModel.CurCodeID;
                for (int i = 0; i < offSet; i++)
                {
                    currentCode = CommonHelper.GetCodeIdInList(currentCode, ViewModel.QuotesList, isNext);
                }
                return currentCode;
            }
            // Without goods-change handling in the view model, the call does nothing.
            if (ViewModel.IsHandleGoodsChanged)
            {
                var newCodeId = GetOffsetCode(offset);
                if (string.IsNullOrEmpty(newCodeId.code))
                    return;
                ViewModel.ChangeCodeIDExecute(newCodeId, false);
                ViewModel.SendKlineCodeId(newCodeId);
            }
        }

        #region 历史分时图

        /// <summary>
        /// The intraday chart control shown in historyTimeSharingChartForm. ChangeCodeID forwards
        /// code changes to it while it is set.
        /// </summary>
        private TimeSharingChart historyTimeSharingChart;
        /// <summary>
        /// The intraday chart's window. HasHistoryTimeChart treats a disposed form the same as no
        /// form.
        /// </summary>
        private Form historyTimeSharingChartForm;

        private bool HasHistoryTimeChart
        {
            get
            {
                return this.historyTimeSharingChartForm != null && !this.historyTimeSharingChartForm.IsDisposed;
            }
        }

        /// <summary>
        /// Opens or moves the intraday chart to the day under the crosshair. Only a daily chart
        /// with the crosshair shown qualifies.
        /// </summary>
        public void ShowHistoryTimeSharingChart()
        {
            if (!KLineChart.tradeChart.ShowCrossHair || !viewModel.D1TermChecked)
            {
                return;
            }
            //获取指定位置的日期
            var stopIndex = klineChart.tradeChart.CrossStopIndex;
            // The X value at the crosshair index is cast to long and converted to a DateTime by
            // ClientUtils.
            var dateTime = ClientUtils.LongDateToDateTimeWithMS((long)klineChart.tradeChart.GetXValue(stopIndex));
            ShowTimeSharingChart(dateTime);
        }

        public void CloseTimeSharingChar()
        {
            // Close raises FormClosed, whose handler clears the back-reference and refreshes the
            // K-line chart.
            this.historyTimeSharingChartForm?.Close();
        }

        public void ShowOrHideHistoryTimeSharingChart()
        {
            if (HasHistoryTimeChart)
            {
                CloseTimeSharingChar();
            }
            else
            {
                ShowHistoryTimeSharingChart();
            }
        }

        private void ShowTimeSharingChart(DateTime dateTime)
        {
            const int offSet = 12;
            // The date is moved to noon of the chosen day before it is passed to the intraday
            // chart.
            DateTime? date = dateTime.AddHours(offSet);
            // An existing window is moved to the new date rather than opened a second time.
            if (HasHistoryTimeChart)
            {
                this.historyTimeSharingChart.ViewModel.NavigateTimeSaleByTime(0, date);
            }
            else
            {
                var serverFactory = ServiceLocator.Current.GetInstance<IModuleService>();
                // The chart is created for the current code and the shifted date.
                this.historyTimeSharingChart = new TimeSharingChart(
                                                            viewModel.CurCodeID,
                                                            date);
                // The intraday chart gets this module's import setting in three places: its module
                // item, its view model and its own ImportSetting property.
                this.historyTimeSharingChart.ModuleItemInfo.ImportSetting = this.ModuleItemInfo.ImportSetting;
                this.historyTimeSharingChart.ViewModel.ModuleImportSetting = this.ViewModel.ModuleImportSetting;
                this.historyTimeSharingChart.ImportSetting = this.ModuleItemInfo.ImportSetting;
                historyTimeSharingChart.IsShowDealDetails = false;
                // The back-reference lets the intraday chart reach this control. The FormClosed
                // handler below clears it.
                historyTimeSharingChart.KChartGraph = this;
                // DateChanged leads to ViewModel_DateChanged, which moves this chart's crosshair
                // to the new day.
                this.historyTimeSharingChart.ViewModel.DateChanged += new EventHandler(ViewModel_DateChanged);
                /*这里需要屏蔽掉日期设置*/
                this.historyTimeSharingChart.ViewModel.CancelAllGroupCmd.Execute(null);
                // A base size of 600 by 500, scaled for DPI.
                var formSize = Win32Helper.DpiSize(600, 500);
                // 以显示得最完整为原则, 窗口的大小不一
                var formOption = new FormOptions(this.historyTimeSharingChart.Text) { Owner = this.Form, FormSize = formSize, StartPosition = FormStartPosition.Manual, PressEscKeyToClose = false };
                //正确样式的窗口显示
                this.historyTimeSharingChartForm = serverFactory.CreateUserControlForm(this.historyTimeSharingChart, formOption);

                // Placed at the bottom-right corner of this screen's working area.
                var screen = Screen.GetWorkingArea(this);
                // For example, a working area whose right edge is 1920 and bottom edge 1040, with
                // a 600 by 500 form, gives the location (1320, 540).
                var loc = new Point(screen.Right - this.historyTimeSharingChartForm.Width, screen.Bottom - this.historyTimeSharingChartForm.Height);

                historyTimeSharingChartForm.Location = loc;
                // Show() opens the window modeless, so the K-line chart keeps receiving keyboard
                // input.
                historyTimeSharingChartForm.Show();
                // On close, the back-reference is cleared and the K-line chart is repainted. This
                // handler relies on klineChart still being set, which is why Cleanup closes the
                // window first.
                this.historyTimeSharingChartForm.FormClosed += (a, b) =>
                {
                    // The back-reference is cleared before the chart is refreshed and focus
                    // returns to the host form.
                    historyTimeSharingChart.KChartGraph = null;
                    klineChart.tradeChart.Refresh();
                    Form?.Focus();
                };
                // Focus returns to the chart so the arrow keys keep stepping through days.
                this.Focus();
            }
        }

        void ViewModel_DateChanged(object sender, EventArgs e)
        {
            // The same checks run again in HistoryTimeSharingChartDateChanged after any
            // marshalling, because the model can change in between.
            var model = sender as TimeSharingChartViewModel;
            if (model != null && !model.IsCleaned && model.BeginDate.HasValue)
            {
                HistoryTimeSharingChartDateChanged(model);
            }
        }

        public void ChangeCodeID(NativeCodeID codeID)
        {
            // The crosshair index is unlocked before the code changes.
            KLineChart.tradeChart.IsLockCrossIndex = false;
            KLineChart.ChangeDetailCodeID(codeID);
            if (this.historyTimeSharingChart != null)
            {
                // The intraday chart follows the new code too, while its control is still
                // referenced.
                this.historyTimeSharingChart.ViewModel?.ChangeCodeIDExecute(codeID);
            }
        }

        /// <summary>
        /// The intraday chart can raise this off the UI thread, so the call is marshalled with
        /// BeginInvoke. It is skipped once the handle is gone.
        /// </summary>
        public void HistoryTimeSharingChartDateChanged(TimeSharingChartViewModel vm)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                { this.HistoryTimeSharingChartDateChanged(vm); }
                                            ));
                return;

            }
            if (vm == null || vm.IsCleaned || !vm.BeginDate.HasValue)
            {
                return;
            }

            //重新定位十字光标，即时图是24小时制
            var unixTime = ClientUtils.DateTimeToUnixTimestamp(vm.BeginDate.Value.Date);
            // Only the date part is converted, so the index found is for that day's bar.
            var index = this.KLineChart.tradeChart.GetXIndex(unixTime, false);
            // The crosshair is shown, its window opened, its index set and the graph redrawn, in
            // that order.
            this.KLineChart.tradeChart.ShowCrossHair = true;
            this.KLineChart.ShowCrosshairWindow(null);
            this.KLineChart.tradeChart.SetCrossStopIndex(index, false);
            this.KLineChart.tradeChart.RefreshGraph(null, false, false);
            this.historyTimeSharingChart.SetTitle(false);
        }
        #endregion


        #region Events

        /// <summary>
        /// IsMaximize is taken from the sender when it is a BaseUserControl; otherwise the current
        /// value is kept.
        /// </summary>
        private void KChartGraphUserControl_IsMaximizeChanged(object sender, EventArgs e)
        {
            if (sender is BaseUserControl control)
            {
                IsMaximize = control.IsMaximize;
            }
            SetBarButtonMax();
        }

        #endregion

        /// <summary>
        /// Exposes the plot toolbar to callers that add or inspect its controls.
        /// </summary>
        public ToolBarControlBar KlineToolBar
        {
            get
            {
                return klineToolBar;
            }
        }

        /// <summary>
        /// Docks the plot toolbar at the top of the chart's left panel, using this control's font.
        /// It needs klineChart to exist.
        /// </summary>
        public void SetupPlotToolControlBar()
        {
            klineToolBar.Dock = DockStyle.Top;
            klineToolBar.Font = this.Font;
            klineChart.panelLeft.Controls.Add(klineToolBar);
        }

        /// <summary>
        /// Holds the plot controls added at run time by the AddPlotToolBar methods and by
        /// AddToolBarButtons.
        /// </summary>
        private ToolBarControlBar klineToolBar = new ToolBarControlBar();

        private void InitMenuToolBar()
        {
            menuToolBar = new TBToolBar();
            KLineChart.panelLeft.Controls.Add(menuToolBar);
            // A height of 23 pixels, scaled for DPI.
            menuToolBar.Height = Win32Helper.GetDpiAwareY(23);
            menuToolBar.ButtonType = MoreItemType.Arrow;
            menuToolBar.BackColor = Color.FromArgb(7, 7, 7);
            menuToolBar.BorderColor = Color.FromArgb(60, 60, 60);
            menuToolBar.CheckedForeColor = Color.FromArgb(234, 85, 4);
            menuToolBar.CheckedBorderColor = Color.FromArgb(234, 85, 4);
            menuToolBar.BorderWidth = 0;
            // Every width change runs AdjustToolBar, which hides or restores period buttons.
            menuToolBar.SizeChanged += MenuToolBar_SizeChanged;

            var toolBarHelper = new ToolBarHelper();
            // Items created without their own handler fall back to BarBtnTerm_ItemClick, which
            // reads the NativeTimeType in their Tag.
            toolBarHelper.ButtonBarItemDefaultHandler = BarBtnTerm_ItemClick;
            toolBarHelper.CheckBarItemDefaultHandler = BarBtnTerm_ItemClick;

            // The time-share button has its own handler, which raises NewKeyDown instead of
            // changing the term.
            barBtnTermTimeShare = toolBarHelper.CreateButtonBarItem("分时", null, BarBtnTimeShare_ItemClick, null, false);
            barItemTermM5 = toolBarHelper.CreateCheckItem("5分钟", NativeTimeType.M5, null, null, false);
            barItemTermM15 = toolBarHelper.CreateCheckItem("15分钟", NativeTimeType.M15, null, null, false);
            barItemTermM30 = toolBarHelper.CreateCheckItem("30分钟", NativeTimeType.M30, null, null, false);
            barItemTermD1 = toolBarHelper.CreateCheckItem("日线", NativeTimeType.D1, null, null, false);
            barItemTermW1 = toolBarHelper.CreateCheckItem("周线", NativeTimeType.W1, null, null, false);
            barItemTerms = toolBarHelper.CreateDropDownBarItem("更多周期", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), BarItemTerms_ItemClick, null, false);
            barBtnRight = toolBarHelper.CreateCheckItem("复权", null, BarBtnRight_ItemClick, null, true);
            barBtnShowConsole = toolBarHelper.CreateCheckItem("控制台", null, barBtnShowConsole_ItemClick, "显示控制台(Alt + C)", false);
            barSubDrawTools = toolBarHelper.CreateDropDownBarItem("绘图", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), barSubDrawTools_ItemClick, "绘图工具", true);
            barBtnKLineRefresh = toolBarHelper.CreateButtonBarItem("刷新", null, barBtnKLineRefresh_ItemClick, null, true);
            barItemGroupID = toolBarHelper.CreateDropDownBarItem("联动", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), null, "联动分组", false);
            barCheckItemShowHighLowInfo = toolBarHelper.CreateCheckItem("高低点", null, barCheckItemShowHighLowInfo_ItemClick, "标注高低点", true);
            barBtnPgUp = toolBarHelper.CreateButtonBarItem("上翻", null, barBtnPgUp_ItemClick, "上翻合约\r\nPage Up", true);
            barBtnPgDown = toolBarHelper.CreateButtonBarItem("下翻", null, barBtnPgDown_ItemClick, "下翻合约\r\nPage Down", false);
            barSubTrades = toolBarHelper.CreateDropDownBarItem("交易", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), BarSubTrades_ItemClick, null, false);
            barBtnKLineProfitTest = toolBarHelper.CreateButtonBarItem("打开策略报告", null, miBtnKLineProfitTest_ItemClick, null, true);
            // Created hidden and left out of both item lists below.
            barBtnKLineProfitTest.Visible = false;

            // The maximize button goes into the right-hand item list, separate from the other
            // buttons.
            barButtonMax = toolBarHelper.CreateButtonBarItem("最大化", null, barButtonMax_ItemClick, null, false);
            barButtonMax.Name = "barButtonMax";
            barButtonMax.PaintStyle = BarItemDrawStype.Image;
            menuToolBar.RightItems.Add(barButtonMax);

            // The items are added in this order.
            menuToolBar.Items.AddRange(new BarItemBase[]
            {
                barBtnTermTimeShare,
                barItemTermM5,
                barItemTermM15,
                barItemTermM30,
                barItemTermD1,
                barItemTermW1,
                barItemTerms,
                barBtnRight,
                barBtnPgUp,
                barBtnPgDown,
                barSubTrades,
                barBtnShowConsole,
                barBtnKLineRefresh,
                barSubDrawTools,
                barItemGroupID,
                barCheckItemShowHighLowInfo
            });
        }

        /// <summary>
        /// Hides period buttons in two stages as the bar narrows: first M15 and M30, then M5, D1
        /// and W1 if even the short set does not fit. As the bar widens, the same stages are
        /// restored in the opposite order. Blank charts never change.
        /// </summary>
        private void AdjustToolBar()
        {
            if (barItemTerms == null || !menuToolBar.Visible || this.IsBlankChart)
                return;
            // For example, if the full set measures 420 px and the bar is 400 px wide with M15
            // visible, M15 and M30 are hidden first. A later size change then tests the smaller
            // set.
            if (menuToolBar.Width < this.GetBarItemsWidth())
            {
                if (barItemTermM15.Visible)
                {
                    SetSomeTermItem(false, false);
                }
                else if (menuToolBar.Width < this.GetBarItemsWidth(true))
                {
                    SetSomeTermItem(false, true);
                }
                else
                {
                    // Reached when M15 is already hidden and the smaller set fits, so M5, D1 and
                    // W1 are shown again.
                    SetSomeTermItem(true, true);
                }
            }
            else
            {
                if (!barItemTermM15.Visible)
                {
                    // Widening restores M15 and M30 first; M5, D1 and W1 come back on a later
                    // change.
                    SetSomeTermItem(true, false);
                }
                else if (!barItemTermM5.Visible)
                {
                    SetSomeTermItem(true, true);
                }
            }
        }

        /// <summary>
        /// The full width counts the buttons shown at every width; the small width leaves out M15,
        /// M30 and the console. The sum uses each item's current bounds.
        /// </summary>
        private int GetBarItemsWidth(bool isSmall = false)
        {
            List<BarItemBase> GetFixedDisplayItems()
            {
                if (!isSmall)
                {
                    return new List<BarItemBase>
                    {
                        barBtnTermTimeShare,
                        barItemTermM5,
                        barItemTermM15,
                        barItemTermM30,
                        barItemTermD1,
                        barItemTermW1,
                        barItemTerms,
                        barBtnRight,
                        barBtnShowConsole
                    };
                }
                return new List<BarItemBase>
                {
                    barBtnTermTimeShare,
                    barItemTermM5,
                    barItemTermD1,
                    barItemTermW1,
                    barItemTerms,
                    barBtnRight
                };
            }

            // Adds up the items' Bound widths, with no extra allowance for gaps.
            return GetFixedDisplayItems().Sum(x => x.Bound.Width);
        }

        /// <summary>
        /// 精减时间按钮是否是主推的周期
        /// </summary>
        /// <param name="visible">主推周期是否显示</param>
        /// <param name="isSmall">是否精减</param>
        void SetSomeTermItem(bool visible, bool isSmall)
        {
            if (isSmall)
            {
                barItemTermM5.Visible = visible;
                barItemTermD1.Visible = visible;
                barItemTermW1.Visible = visible;
            }
            else
            {
                barItemTermM15.Visible = visible;
                barItemTermM30.Visible = visible;
            }

            // Invalidate makes the toolbar repaint with the new visibility.
            menuToolBar.Invalidate();
        }

        /// <summary>
        /// Toolbar items carry a NativeTimeType Tag. Menu items carry either a term, or null for
        /// the intraday entry, which is routed to the time-share handler.
        /// </summary>
        private void BarBtnTerm_ItemClick(object sender, EventArgs e)
        {
            switch (sender)
            {
                // Toolbar items pass their Tag to ChangeTerm(object), which switches on
                // NativeTimeType or ETerm.
                case BarItemBase item: ChangeTerm(item.Tag); break;
                case ToolStripMenuItem tsmi:
                    {
                        var tag = tsmi.Tag;
                        if (tag == null)
                        {
                            BarBtnTimeShare_ItemClick(null, null);
                            break;
                        }
                        ChangeTerm(tag);
                        break;
                    }
            }
        }

        private void BarItemTerms_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }
            // The periods are reloaded because menuTerms may still hold draw-tool or trade entries
            // from another dropdown.
            ChartHelper.LoadTermSubs(menuTerms, BarBtnTerm_ItemClick, viewModel);
            menuTerms.Show(menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// The intraday view is not opened here. An Enter key press is raised for the host to
        /// handle.
        /// </summary>
        private void BarBtnTimeShare_ItemClick(object sender, BarItemClickEventArgs e)
        {
            var codeArgs = new KeyEventArgs(Keys.Enter);
            NewKeyDown?.Invoke(this, codeArgs);
        }

        private void BarBtnRight_ItemClick(object sender, BarItemClickEventArgs e)
        {
            Rights();
        }
        private void barBtnDataWindow_ItemClick(object sender, EventArgs e)
        {
            ViewModel.DataWindowCommand.Execute(null);
        }

        private void barBtnShowConsole_ItemClick(object sender, BarItemClickEventArgs e)
        {
            // The chart's console visibility follows the check item's Checked value.
            klineChart.IsShowConsole = barBtnShowConsole.Checked;
        }

        private void barSubDrawTools_ItemClick(object sender, BarItemClickEventArgs e)
        {
            // The draw-tool entries are rebuilt before the shared strip is shown.
            LoadDrawToolSubs();
            menuTerms.Show(menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// Only three draw tools are offered. Names are checked against the enum so that a missing
        /// member is skipped rather than failing to parse.
        /// </summary>
        private void LoadDrawToolSubs()
        {
            var drawTools = new List<EPlotType>()
            {
                EPlotType.Segment,
                EPlotType.Trend,
                EPlotType.Rectangle,
            };
            var plotTypes = Enum.GetNames(typeof(EPlotType));
            menuTerms.Items.Clear();
            foreach (var item in drawTools)
            {
                var name = item.ToString();
                if (plotTypes.Contains(name))
                {
                    // Parse gives back the same value as item, because the name was taken from
                    // item.
                    var val = (EPlotType)Enum.Parse(typeof(EPlotType), name);
                    var tsmTerm = new ToolStripMenuItem
                    {
                        Text = val.GetDescription(true),
                        Tag = val,
                    };
                    tsmTerm.Click += BarBtnPlot_ItemClick;
                    menuTerms.Items.Add(tsmTerm);
                }
            }
        }

        private void BarBtnPlot_ItemClick(object sender, EventArgs e)
        {
            if (viewModel == null)
            {
                return;
            }
            var tsmi = sender as ToolStripMenuItem;
            if (tsmi == null || tsmi.Tag == null)
            {
                return;
            }
            // The Tag holds the EPlotType set in LoadDrawToolSubs, and the chart starts drawing
            // that type.
            var eplotType = (EPlotType)tsmi.Tag;
            this.KLineChart.DrawPlot(eplotType);
        }

        private void barBtnKLineRefresh_ItemClick(object sender, BarItemClickEventArgs e)
        {
            ViewModel.DataRefreshCommand.Execute(null);
        }

        private void barCheckItemShowHighLowInfo_ItemClick(object sender, BarItemClickEventArgs e)
        {
            // The flag is set before ShowHighLowInfo redraws the marks.
            klineChart.IsShowHighLowInfo = barCheckItemShowHighLowInfo.Checked;
            klineChart.ShowHighLowInfo();
        }

        private void miBtnImportTradeUnit_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void miBtnExportTradeUnit_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void barBtnKLinePageSetting_ItemClick(object sender, EventArgs e)
        {
            ViewModel.KLinePageSettingCommand.Execute(null);
        }

        #region 导航条按钮

        /// <summary>
        /// Page up moves to the previous code, the same as the Prior key.
        /// </summary>
        private void barBtnPgUp_ItemClick(object sender, BarItemClickEventArgs e)
        {
            NavigateCodeId(ViewModel.CurCodeID, false);
        }

        private void barBtnPgDown_ItemClick(object sender, BarItemClickEventArgs e)
        {
            NavigateCodeId(ViewModel.CurCodeID, true);
        }

        private void BarSubTrades_ItemClick(object sender, BarItemClickEventArgs e)
        {
            // The trade entries are rebuilt before the shared strip is shown.
            LoadTradesMenus();
            menuTerms.Show(menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// Item objects are re-created on every opening, so handlers never pile up on the same
        /// item.
        /// </summary>
        private void LoadTradesMenus()
        {
            menuTerms.Items.Clear();

            barBtnStartAuto = new ToolStripMenuItem
            {
                Name = nameof(barBtnStartAuto),
                Text = "启动自动交易",
                ToolTipText = "启动自动交易"
            };
            barBtnStartAuto.Click += barBtnStartAuto_ItemClick;

            barBtnStopAuto = new ToolStripMenuItem
            {
                Name = nameof(barBtnStopAuto),
                Text = "关闭自动交易",
                ToolTipText = "关闭自动交易"
            };
            barBtnStopAuto.Click += barBtnStopAuto_ItemClick;

            barBtnAccountManager = new ToolStripMenuItem
            {
                Name = nameof(barBtnAccountManager),
                Text = "头寸管理器",
                ToolTipText = "头寸管理器"
            };
            barBtnAccountManager.Click += barBtnAccountManager_ItemClick;

            menuTerms.Items.AddRange(new ToolStripItem[] { barBtnStartAuto, barBtnStopAuto, barBtnAccountManager });
        }

        /// <summary>
        /// This overload matches the toolbar item signature. The EventArgs overload further down
        /// serves the menu entry, and both run ProfitTestCommand.
        /// </summary>
        private void miBtnKLineProfitTest_ItemClick(object sender, BarItemClickEventArgs e)
        {
            ViewModel.ProfitTestCommand.Execute(null);
        }

        /// <summary>
        /// Maximizes or restores through the parent control, then refreshes the captions of the
        /// button and the menu entry.
        /// </summary>
        private void barButtonMax_ItemClick(object sender, EventArgs e)
        {
            var baseControl = Parent as BaseUserControl;
            MaximizeOrRestore(baseControl);
            SetBarButtonMax();
        }

        private void miBtnLockCrossLine_ItemClick(object sender, EventArgs e)
        {
            // A toggle. The main-menu and indicator-menu lock entries both use this handler.
            klineChart.tradeChart.IsLockCrossIndex = !klineChart.tradeChart.IsLockCrossIndex;
        }

        public void miBtnOpenTimeSharingChart_ItemClick(object sender, EventArgs e)
        {
            ShowHistoryTimeSharingChart();
        }

        private void miBtnKLineGoodsSetting_ItemClick(object sender, EventArgs e)
        {
            ViewModel.KLineGoodsSettingCommand.Execute(null);
        }

        private void miBtnStrategyCreator_ItemClick(object sender, EventArgs e)
        {
            this.viewModel.ShowStrategyCreator();
        }

        private void miBtnTaticsSetting_ItemClick(object sender, EventArgs e)
        {
            ViewModel.KLineTacticsSettingCommand.Execute(null);
        }

        /// <summary>
        /// Price and percent on the same side are exclusive: checking one clears the other.
        /// Unchecking leaves that side at None.
        /// </summary>
        private void miBtnLeftPriceCoordinate_ItemClick(object sender, EventArgs e)
        {
            miBtnLeftPriceCoordinate.Checked = !miBtnLeftPriceCoordinate.Checked;
            if (miBtnLeftPriceCoordinate.Checked)
            {
                miBtnLeftPercentCoordinate.Checked = false;
            }
            SetCoordinateType(miBtnLeftPriceCoordinate.Checked, miBtnLeftPercentCoordinate.Checked, true);
        }

        private void miBtnRightPriceCoordinate_ItemClick(object sender, EventArgs e)
        {
            // The same toggle rule as the left price entry, applied to the right axis.
            miBtnRightPriceCoordinate.Checked = !miBtnRightPriceCoordinate.Checked;
            if (miBtnRightPriceCoordinate.Checked)
            {
                miBtnRightPercentCoordinate.Checked = false;
            }
            SetCoordinateType(miBtnRightPriceCoordinate.Checked, miBtnRightPercentCoordinate.Checked, false);
        }

        private void miBtnLeftPercentCoordinate_ItemClick(object sender, EventArgs e)
        {
            // Checking percent clears price on the same side.
            miBtnLeftPercentCoordinate.Checked = !miBtnLeftPercentCoordinate.Checked;
            if (miBtnLeftPercentCoordinate.Checked)
            {
                miBtnLeftPriceCoordinate.Checked = false;
            }
            SetCoordinateType(miBtnLeftPriceCoordinate.Checked, miBtnLeftPercentCoordinate.Checked, true);
        }
        private void miBtnRightPercentCoordinate_ItemClick(object sender, EventArgs e)
        {
            miBtnRightPercentCoordinate.Checked = !miBtnRightPercentCoordinate.Checked;
            if (miBtnRightPercentCoordinate.Checked)
            {
                miBtnRightPriceCoordinate.Checked = false;
            }
            SetCoordinateType(miBtnRightPriceCoordinate.Checked, miBtnRightPercentCoordinate.Checked, false);
        }

        private void CheckAxisType_ItemClick(object sender, EventArgs e)
        {
            var clickedItem = sender as ToolStripItem;
            if (clickedItem == null)
            {
                return;
            }
            // Tag holds the axis type boxed as an int. Unboxing to the enum is valid because the
            // enum is int-backed.
            ViewModel.ChangeAxisType((EAxisType)clickedItem.Tag);
            LoadAxisTypeStatus();
        }

        /// <summary>
        /// The chart is redrawn before the menu check and the wrapper flag are synced, both taken
        /// from the chart's own state.
        /// </summary>
        private void CheckFlipAxis_ItemClick(object sender, EventArgs e)
        {
            klineChart.tradeChart.IsFlipAxis = !klineChart.tradeChart.IsFlipAxis;
            klineChart.tradeChart.RefreshGraph(null, false, false);
            chkInvert.Checked = klineChart.tradeChart.IsFlipAxis;
            klineChart.IsFlipAxis = chkInvert.Checked;
        }

        private void miBtnInsertTatics_ItemClick(object sender, EventArgs e)
        {
            ViewModel.InsertTaticsCommand.Execute(null);
        }

        private void miBtnInsertGoods_ItemClick(object sender, EventArgs e)
        {
            ViewModel.InsertGoodsCommand.Execute(null);
        }

        private void miBtnKLineProfitTest_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ProfitTestCommand.Execute(null);
        }

        private void bsiAdd2CapitalCurve_ItemClick(object sender, EventArgs e)
        {
            viewModel.AddDataSrcToCapitalCurve();
        }

        private void miBtnModelOrderCreate_ItemClick(object sender, EventArgs e)
        {
            this.viewModel.ShowPatternOrderCreator();
        }

        private void miBtnModelSend_ItemClick(object sender, EventArgs e)
        {
            ShowModelPlaceOrder(null);
        }

        private void barBtnStartAuto_ItemClick(object sender, EventArgs e)
        {
            // Starts automatic trading with the argument true.
            viewModel.StartAutoTradeStatu(true);
        }

        private void barBtnStopAuto_ItemClick(object sender, EventArgs e)
        {
            viewModel.StopAutoTrade();
        }

        private void barBtnAccountManager_ItemClick(object sender, EventArgs e)
        {
            viewModel.ShowAccountManager();
        }

        private void miBtnAppendToBatchSend_ItemClick(object sender, EventArgs e)
        {
            viewModel.AppendToBatchSendCommand.Execute(null);
        }

        private void miBtnApplyTemplate_ItemClick(object sender, EventArgs e)
        {
            this.ApplyTemplate();
        }

        /// <summary>
        /// Writes only in workspace-settings mode, and through GetWorkspaceSetting, which also
        /// marks the workspace unchanged.
        /// </summary>
        private void MenuItemBtnSaveSettings_ItemClick(object sender, EventArgs e)
        {
            if (this.ViewModel.IsUseWsSettings)
            {
                // The file path is per workspace and category, from GetWsSettingsFile.
                string fileName = this.GetWsSettingsFile();
                //向ModuleItem复制数据
                this.ModuleItemInfo.SettingsXml = this.GetWorkspaceSetting(WorkspaceName);

                // The whole module item is written to that file, including the SettingsXml just
                // produced.
                global::BriviVik.Common.Serializer.XmlSerializerToFile(this.ModuleItemInfo, fileName);
            }
        }

        private void miBtnCopyChart_ItemClick(object sender, EventArgs e)
        {
            ViewModel.CopyChartCommand.Execute(null);
        }

        private void miBtnCopyTactic_ItemClick(object sender, EventArgs e)
        {
            ViewModel.CopyTacticCommand.Execute(null);
        }

        private void miBtnCopyChartAndTactic_ItemClick(object sender, EventArgs e)
        {
            ViewModel.CopyChartAndTacticCommand.Execute(null);
        }

        private void miBtnPastToChart_ItemClick(object sender, EventArgs e)
        {
            ViewModel.PastToChartCommand.Execute(null);
        }

        private void miBtnPastToChartWithInsertTactic_ItemClick(object sender, EventArgs e)
        {
            ViewModel.PastToChartWithInsertTacticCommand.Execute(null);
        }

        private void miBtnSendEvents_ItemClick(object sender, EventArgs e)
        {
            viewModel.ShowEventSend();
        }
        #endregion

        private void MiBtnShowKline_ItemClick(object sender, EventArgs e)
        {
            // The menu check drives both the bars and the high/low marks. isBlankChart is left
            // unchanged.
            var tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
            {
                return;
            }
            this.klineChart.IsShowHighLowInfo = tsmi.Checked;
            this.klineChart.IsShowKline = tsmi.Checked;
        }

        private void miBtnPositionCalculation_ItemClick(object sender, EventArgs e)
        {
            ViewModel.PositionCalculationCommand.Execute(null);
        }

        private void miBtnCodeMark_ItemClick(object sender, EventArgs e)
        {
            if (this.KLineChart == null || this.KLineChart.CurrentKLineGraph == null)
            {
                return;
            }

            // Uses the code of the current K-line graph, not the view model's CurCodeID.
            this.ShowQuotesMarks(this.KLineChart.CurrentKLineGraph.GoodsCode.id);
        }

        private void MiBtnDelFromCustomQuote_ItemClick(object sender, EventArgs e)
        {
            klineChart.DelFromCustomQuote();
        }

        private void MiBtnKlineGo_ItemClick(object sender, EventArgs e)
        {
            klineChart.ShowGotoKline();
        }

        private void miBtnZoomWindow_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ZoomWindowCmd.Execute(null);
        }

        /// <summary>
        /// The batch-order entry runs the same command as the append-to-batch entry.
        /// </summary>
        private void barBtnAddBatchOrder_ItemClick(object sender, EventArgs e)
        {
            viewModel.AppendToBatchSendCommand.Execute(null);
        }

        private void SetBarButtonMax()
        {
            // The caption, the hint and the bbiMax menu caption all follow IsMaximize.
            barButtonMax.Caption = IsMaximize ? "还原" : "最大化";
            barButtonMax.Hint = barButtonMax.Caption;
            barButtonMax.Image = IsMaximize ? global::BriviVik.Common.Resources.restore_16 : global::BriviVik.Common.Resources.maximize_16;
            bbiMax.Text = barButtonMax.Caption;
        }

        private void barBtnFormularProperty_ItemClick(object sender, EventArgs e)
        {
            ViewModel.KLineTacticsSettingCommand.Execute(null);
        }

        private void barBtnFormularEditor_ItemClick(object sender, EventArgs e)
        {
            ViewModel.EditorTacticsCommand.Execute(null);
        }

        /// <summary>
        /// Deletion goes through DeleteTaticsCommand. The view model decides which formula is
        /// removed.
        /// </summary>
        private void barBtnFormularDel_ItemClick(object sender, EventArgs e)
        {
            ViewModel.DeleteTaticsCommand.Execute(null);
        }

        private void miBtnKLineParamOptimize_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ParamOptimizeCommand.Execute(null);
        }

        private void miBtnParamDynamicChange_ItemClick(object sender, EventArgs e)
        {
            ViewModel.ParamDynamicChangeCommand.Execute(null);
        }

        /// <summary>
        /// The workspace is marked changed only if there were formulas to clear.
        /// </summary>
        private void miBtnClearTatics_ItemClick(object sender, EventArgs e)
        {
            if (viewModel.TradeModel.ReadAllFormular().Count > 0)
            {
                this.viewModel.WorkspaceIsChanged = true;
            }
            // ClearStrategyes(true) runs whether or not any formulas existed.
            viewModel.ClearStrategyes(true);
        }

        private void MenuToolBar_SizeChanged(object sender, EventArgs e)
        {
            // Runs on every width change of menuToolBar.
            this.AdjustToolBar();
        }

        #region Tool Bar Items
        /// <summary>
        /// Created in InitMenuToolBar, not by the designer, so they stay null until the constructor
        /// has run it.
        /// </summary>
        private ButtonBarItem barBtnTermTimeShare;
        private CheckBarItem barItemTermM5;
        private CheckBarItem barItemTermM15;
        private CheckBarItem barItemTermM30;
        private CheckBarItem barItemTermD1;
        private CheckBarItem barItemTermW1;
        private DropDownBarItem barItemTerms;
        private CheckBarItem barBtnRight;
        private CheckBarItem barBtnShowConsole;
        private DropDownBarItem barSubDrawTools;
        private ButtonBarItem barBtnKLineRefresh;
        private DropDownBarItem barItemGroupID;
        private ButtonBarItem barBtnPgUp;
        private ButtonBarItem barBtnPgDown;
        private DropDownBarItem barSubTrades;
        private CheckBarItem barCheckItemShowHighLowInfo;
        private ButtonBarItem barBtnKLineProfitTest;
        private ButtonBarItem barButtonMax;
        #endregion

        #region Admin Right Menu Items
        /// <summary>
        /// Created in InitContextMenus during OnLoad. Code that runs before load cannot use them,
        /// because they are still null.
        /// </summary>
        private ToolStripMenuItem miBtnLockCrossLine;
        private ToolStripMenuItem miBtnOpenTimeSharingChart;
        private ToolStripMenuItem miBtnKLineGoodsSetting;
        private ToolStripMenuItem miBtnMoreSettings;
        private ToolStripMenuItem barBtnDataWindow;
        private ToolStripMenuItem miBtnImportTradeUnit;
        private ToolStripMenuItem miBtnExportTradeUnit;
        private ToolStripMenuItem barBtnKLinePageSetting;
        private ToolStripMenuItem miBtnStrategyCreator;
        private ToolStripMenuItem miBtnTaticsSetting;
        private ToolStripMenuItem miBtnCoordniate;
        private ToolStripMenuItem miBtnLeftPriceCoordinate;
        private ToolStripMenuItem miBtnLeftPercentCoordinate;
        private ToolStripMenuItem miBtnRightPercentCoordinate;
        private ToolStripMenuItem miBtnRightPriceCoordinate;
        private ToolStripMenuItem chkLinear;
        private ToolStripMenuItem chkInvert;
        private ToolStripMenuItem chkHalfLog;
        private ToolStripMenuItem miBtnInsertTatics;
        private ToolStripMenuItem miBtnInsertGoods;
        private ToolStripMenuItem miBtnKLineProfitTest;
        private ToolStripMenuItem bsiAdd2PortReport;
        private ToolStripMenuItem bsiAdd2CapitalCurve;
        private ToolStripMenuItem miBtnModelOrderCreate;
        private ToolStripMenuItem miBtnModelSend;

        /// <summary>
        /// Re-created by LoadTradesMenus each time the trade dropdown opens.
        /// </summary>
        private ToolStripMenuItem barBtnStartAuto;
        private ToolStripMenuItem barBtnStopAuto;
        private ToolStripMenuItem barBtnAccountManager;

        private ToolStripMenuItem bsiModeSend;
        private ToolStripMenuItem miBtnTemplate;
        private ToolStripMenuItem miBtnApplyTemplate;
        private ToolStripMenuItem miBtnSaveAsTemplate;
        private ToolStripMenuItem miBtnSaveAutoRelation;
        private ToolStripMenuItem miBtnSaveLinkPlate;
        private ToolStripMenuItem miBtnSaveLinkClassify;
        private ToolStripMenuItem miBtnSaveLinkExchange;
        private ToolStripMenuItem miBtnSaveLinkBigCategory;
        private ToolStripMenuItem miBtnSaveSettings;
        private ToolStripMenuItem miBtnPlate;
        private ToolStripMenuItem miBtnCopyChart;
        private ToolStripMenuItem miBtnCopyTactic;
        private ToolStripMenuItem miBtnPastToChart;
        private ToolStripMenuItem miBtnCopyChartAndTactic;
        private ToolStripMenuItem miBtnPastToChartWithInsertTactic;
        private ToolStripMenuItem miBtnSendEvents;
        private ToolStripMenuItem bsiSendEvent;
        private ToolStripMenuItem bsiLinkReadTapes;
        private ToolStripMenuItem miBtnShowKline;
        private ToolStripMenuItem miBtnPositionCalculation;
        private ToolStripMenuItem miBtnCodeMark;
        private ToolStripMenuItem miBtnAddToCustomQuote;
        private ToolStripMenuItem miBtnDelFromCustomQuote;
        private ToolStripMenuItem miBtnKlineGo;
        private ToolStripMenuItem miBtnZoomWindow;
        private ToolStripMenuItem bbiMax;
        private ToolStripMenuItem miBtnExportDebugInfo;
        private ToolStripMenuItem barBtnAddBatchOrder;
        private ToolStripMenuItem miBtnAppendToBatchSend;
        private ToolStripMenuItem miBtnFormularLockCrossLine;
        private ToolStripMenuItem barBtnFormularProperty;
        private ToolStripMenuItem barBtnFormularEditor;
        private ToolStripMenuItem barBtnFormularDel;
        private ToolStripMenuItem miBtnKLineParamOptimize;
        private ToolStripMenuItem miBtnParamDynamicChange;
        private ToolStripMenuItem miBtnFormularInsertTatics;
        private ToolStripMenuItem miBtnClearTatics;
        #endregion

        /// <summary>
        /// Creates every context-menu item once, gives most of them a Name for the name-based
        /// checks, and wires their handlers. LoadKlineContextMenu and LoadFormularCotextMenu later
        /// place the items into the menus.
        /// </summary>
        private void InitContextMenus()
        {
            #region Menus
            // Removes the temporary region selection when the plot menu closes, unless "region
            // statistics" was pressed.
            popupMenuPlot.Closed += (o, e) => { if (!IsShowRegionStatistics) { KLineChart.DeleteRegionSatistics(); } };

            #region popupMenuKline

            popupMenuKline.Name = nameof(popupMenuKline);

            // Hidden until a right-click with the crosshair shown makes it visible.
            miBtnLockCrossLine = new ToolStripMenuItem("锁定十字线") { Visible = false };
            miBtnLockCrossLine.Name = nameof(miBtnLockCrossLine);
            miBtnLockCrossLine.Click += (miBtnLockCrossLine_ItemClick);

            // Its visibility is recomputed on every right-click from the crosshair and the daily
            // term.
            miBtnOpenTimeSharingChart = new ToolStripMenuItem("显示历史分时图") { Visible = true };
            miBtnOpenTimeSharingChart.Name = nameof(miBtnOpenTimeSharingChart);
            // ShortcutKeyDisplayString only shows the hint; it binds no key.
            miBtnOpenTimeSharingChart.ShortcutKeyDisplayString = "Space";
            miBtnOpenTimeSharingChart.Click += (miBtnOpenTimeSharingChart_ItemClick);

            miBtnKLineGoodsSetting = new ToolStripMenuItem("策略单元设置") { Visible = true };
            miBtnKLineGoodsSetting.Name = nameof(miBtnKLineGoodsSetting);
            miBtnKLineGoodsSetting.ShortcutKeyDisplayString = "Shift + S";
            miBtnKLineGoodsSetting.Click += (miBtnKLineGoodsSetting_ItemClick);


            // A submenu holding the data window, import, export and page setting entries.
            miBtnMoreSettings = new ToolStripMenuItem("更多设置");
            barBtnDataWindow = new ToolStripMenuItem("数据");
            barBtnDataWindow.Click += barBtnDataWindow_ItemClick;
            miBtnImportTradeUnit = new ToolStripMenuItem("导入");
            miBtnImportTradeUnit.ToolTipText = "导入策略单元";
            miBtnImportTradeUnit.Click += (miBtnImportTradeUnit_ItemClick);

            miBtnExportTradeUnit = new ToolStripMenuItem("导出");
            miBtnExportTradeUnit.ToolTipText = "导出策略单元";
            miBtnExportTradeUnit.Click += (miBtnExportTradeUnit_ItemClick);

            barBtnKLinePageSetting = new ToolStripMenuItem("页面设置");
            barBtnKLinePageSetting.ShortcutKeyDisplayString = "Shift + M";
            barBtnKLinePageSetting.ToolTipText = "页面设置";
            barBtnKLinePageSetting.Click += (barBtnKLinePageSetting_ItemClick);

            miBtnMoreSettings.DropDownItems.AddRange(
                new ToolStripItem[]{
                    barBtnDataWindow,
                    new ToolStripSeparator(),
                    miBtnImportTradeUnit,
                    miBtnExportTradeUnit,
                    new ToolStripSeparator(),
                    barBtnKLinePageSetting
                });

            miBtnStrategyCreator = new ToolStripMenuItem("策略生成器") { Visible = true };
            miBtnStrategyCreator.Name = nameof(miBtnStrategyCreator);
            miBtnStrategyCreator.Click += (miBtnStrategyCreator_ItemClick);

            miBtnTaticsSetting = new ToolStripMenuItem("公式应用设置") { Visible = true };
            miBtnTaticsSetting.Name = nameof(miBtnTaticsSetting);
            miBtnTaticsSetting.ShortcutKeyDisplayString = "Shift + E";
            miBtnTaticsSetting.Click += (miBtnTaticsSetting_ItemClick);

            miBtnCoordniate = new ToolStripMenuItem("坐标") { Visible = true };
            miBtnCoordniate.Name = nameof(miBtnCoordniate);
            miBtnLeftPriceCoordinate = new ToolStripMenuItem("左价格坐标") { Visible = true };
            miBtnLeftPriceCoordinate.Name = nameof(miBtnLeftPriceCoordinate);
            miBtnLeftPriceCoordinate.Click += (miBtnLeftPriceCoordinate_ItemClick);

            // Right price starts checked. LoadCoordinateType replaces all four checks from the
            // page setting at load.
            miBtnRightPriceCoordinate = new ToolStripMenuItem("右价格坐标") { Visible = true, Checked = true };
            miBtnRightPriceCoordinate.Name = nameof(miBtnRightPriceCoordinate);
            miBtnRightPriceCoordinate.Click += (miBtnRightPriceCoordinate_ItemClick);

            miBtnLeftPercentCoordinate = new ToolStripMenuItem("左百分比坐标") { Visible = true };
            miBtnLeftPercentCoordinate.Name = nameof(miBtnLeftPercentCoordinate);
            miBtnLeftPercentCoordinate.Click += (miBtnLeftPercentCoordinate_ItemClick);

            miBtnRightPercentCoordinate = new ToolStripMenuItem("右百分比坐标") { Visible = true };
            miBtnRightPercentCoordinate.Name = nameof(miBtnRightPercentCoordinate);
            miBtnRightPercentCoordinate.Click += (miBtnRightPercentCoordinate_ItemClick);

            chkLinear = new ToolStripMenuItem("线性坐标") { Visible = true };
            chkLinear.Name = nameof(chkLinear);
            // Stored as an int, so CheckAxisType_ItemClick can unbox it as EAxisType.
            chkLinear.Tag = (int)EAxisType.Linear;
            chkLinear.Click += (CheckAxisType_ItemClick);

            chkHalfLog = new ToolStripMenuItem("半对数坐标") { Visible = true };
            chkHalfLog.Name = nameof(chkHalfLog);
            chkHalfLog.Tag = (int)EAxisType.HalfLog;
            chkHalfLog.Click += (CheckAxisType_ItemClick);

            // The flip entry is created hidden.
            chkInvert = new ToolStripMenuItem("翻转坐标") { Visible = false };
            chkInvert.Name = nameof(chkInvert);
            chkInvert.Tag = (int)EAxisType.Flip;
            chkInvert.Click += (CheckFlipAxis_ItemClick);

            miBtnInsertTatics = new ToolStripMenuItem("插入公式") { Visible = true };
            miBtnInsertTatics.Name = nameof(miBtnInsertTatics);
            miBtnInsertTatics.ShortcutKeyDisplayString = "Shift + A";
            miBtnInsertTatics.Click += (miBtnInsertTatics_ItemClick);

            miBtnInsertGoods = new ToolStripMenuItem("插入商品") { Visible = true };
            miBtnInsertGoods.Name = nameof(miBtnInsertGoods);
            miBtnInsertGoods.ShortcutKeyDisplayString = "Insert";
            miBtnInsertGoods.Click += (miBtnInsertGoods_ItemClick);

            miBtnKLineProfitTest = new ToolStripMenuItem("打开策略报告") { Visible = true };
            miBtnKLineProfitTest.Name = nameof(miBtnKLineProfitTest);
            miBtnKLineProfitTest.ShortcutKeyDisplayString = "Shift + O";
            miBtnKLineProfitTest.Click += (miBtnKLineProfitTest_ItemClick);

            // Its entries are created lazily by LoadCustomAdd2PortReportMenuItem.
            bsiAdd2PortReport = new ToolStripMenuItem("添加到投资分析") { Visible = true };
            bsiAdd2PortReport.Name = nameof(bsiAdd2PortReport);

            bsiAdd2CapitalCurve = new ToolStripMenuItem("添加到实时资金曲线") { Visible = true };
            bsiAdd2CapitalCurve.Name = nameof(bsiAdd2CapitalCurve);
            bsiAdd2CapitalCurve.Click += (bsiAdd2CapitalCurve_ItemClick);

            miBtnModelOrderCreate = new ToolStripMenuItem("模式单生成") { Visible = true };
            miBtnModelOrderCreate.Name = nameof(miBtnModelOrderCreate);
            miBtnModelOrderCreate.Click += (miBtnModelOrderCreate_ItemClick);

            miBtnModelSend = new ToolStripMenuItem("模式运行") { Visible = true };
            miBtnModelSend.Name = nameof(miBtnModelSend);
            miBtnModelSend.Click += (miBtnModelSend_ItemClick);

            // It has the same caption as miBtnModelSend. popupMenuKline_BeforePopup shows one or
            // the other.
            bsiModeSend = new ToolStripMenuItem("模式运行") { Visible = true };
            bsiModeSend.Name = nameof(bsiModeSend);

            // 模板
            miBtnTemplate = new ToolStripMenuItem("模板") { Name = nameof(miBtnTemplate), Visible = true };
            miBtnApplyTemplate = new ToolStripMenuItem("模板设置") { Visible = true };
            miBtnApplyTemplate.Name = nameof(miBtnApplyTemplate);
            miBtnApplyTemplate.Click += miBtnApplyTemplate_ItemClick;

            miBtnSaveAsTemplate = new ToolStripMenuItem("保存到模板") { Visible = true };
            miBtnSaveAsTemplate.Name = nameof(miBtnSaveAsTemplate);
            // Saves with EKChartRelationFlag.None as the relation.
            miBtnSaveAsTemplate.Click += (obj, args) => { SaveAsTemplate(EKChartRelationFlag.None); };

            // refreshTemplateLinkMenu rewrites its caption and visibility.
            miBtnSaveAutoRelation = new ToolStripMenuItem("模板关联") { Visible = true };
            miBtnSaveAutoRelation.Name = nameof(miBtnSaveAutoRelation);

            miBtnSaveLinkPlate = new ToolStripMenuItem("板块") { Visible = true };
            miBtnSaveLinkPlate.Name = nameof(miBtnSaveLinkPlate);
            // Each link click passes the inverse of the entry's current check to
            // ChangeTemplateLink.
            miBtnSaveLinkPlate.Click += (obj, args) => { viewModel.ChangeTemplateLink(EKChartRelationFlag.Plate, !miBtnSaveLinkPlate.Checked); };

            miBtnSaveLinkClassify = new ToolStripMenuItem("分类") { Visible = true };
            miBtnSaveLinkClassify.Name = nameof(miBtnSaveLinkClassify);
            miBtnSaveLinkClassify.Click += (obj, args) => { viewModel.ChangeTemplateLink(EKChartRelationFlag.Classify, !miBtnSaveLinkClassify.Checked); };

            miBtnSaveLinkExchange = new ToolStripMenuItem("交易所") { Visible = true };
            miBtnSaveLinkExchange.Name = nameof(miBtnSaveLinkExchange);
            miBtnSaveLinkExchange.Click += (obj, args) => { viewModel.ChangeTemplateLink(EKChartRelationFlag.Exchange, !miBtnSaveLinkExchange.Checked); };

            miBtnSaveLinkBigCategory = new ToolStripMenuItem("大类") { Visible = true };
            miBtnSaveLinkBigCategory.Name = nameof(miBtnSaveLinkBigCategory);
            miBtnSaveLinkBigCategory.Click += (obj, args) => { viewModel.ChangeTemplateLink(EKChartRelationFlag.BigCategory, !miBtnSaveLinkBigCategory.Checked); };

            // Hidden again on every opening by SetOtherItems, except when AppHelper.IsCydaVik is
            // set.
            miBtnSaveSettings = new ToolStripMenuItem("保存当前设置") { Visible = true };
            miBtnSaveSettings.Name = nameof(miBtnSaveSettings);
            miBtnSaveSettings.Click += MenuItemBtnSaveSettings_ItemClick;

            miBtnPlate = new ToolStripMenuItem("剪切板") { Name = nameof(miBtnPlate), Visible = true };
            miBtnCopyChart = new ToolStripMenuItem("复制商品") { Visible = true };
            miBtnCopyChart.Name = nameof(miBtnCopyChart);
            miBtnCopyChart.Click += miBtnCopyChart_ItemClick;

            miBtnCopyTactic = new ToolStripMenuItem("复制公式") { Visible = true };
            miBtnCopyTactic.Name = nameof(miBtnCopyTactic);
            miBtnCopyTactic.Click += miBtnCopyTactic_ItemClick;

            miBtnCopyChartAndTactic = new ToolStripMenuItem("复制图表和公式") { Visible = true };
            miBtnCopyChartAndTactic.Name = nameof(miBtnCopyChartAndTactic);
            miBtnCopyChartAndTactic.Click += miBtnCopyChartAndTactic_ItemClick;

            miBtnPastToChart = new ToolStripMenuItem("粘贴(替换)") { Visible = true };
            miBtnPastToChart.Name = nameof(miBtnPastToChart);
            miBtnPastToChart.Click += miBtnPastToChart_ItemClick;

            miBtnPastToChartWithInsertTactic = new ToolStripMenuItem("粘贴(插入)") { Visible = true };
            miBtnPastToChartWithInsertTactic.Name = nameof(miBtnPastToChartWithInsertTactic);
            miBtnPastToChartWithInsertTactic.Click += miBtnPastToChartWithInsertTactic_ItemClick;


            // The plain entry and the submenu share a caption. LoadEventSends shows one of them,
            // depending on whether event targets exist.
            miBtnSendEvents = new ToolStripMenuItem("事件发送") { Visible = true };
            miBtnSendEvents.Name = nameof(miBtnSendEvents);
            miBtnSendEvents.Click += miBtnSendEvents_ItemClick;

            bsiSendEvent = new ToolStripMenuItem("事件发送") { Visible = true };
            bsiSendEvent.Name = nameof(bsiSendEvent);
            // It starts hidden, overriding the initializer.
            bsiSendEvent.Visible = false;

            bsiLinkReadTapes = new ToolStripMenuItem("关联量化看盘") { Visible = true };
            bsiLinkReadTapes.Name = nameof(bsiLinkReadTapes);

            // Hidden at first. HideBlankChartMenu hides it again for charts that are not blank.
            miBtnShowKline = new ToolStripMenuItem("显示K线") { Visible = true };
            miBtnShowKline.Name = nameof(miBtnShowKline);
            miBtnShowKline.Visible = false;
            miBtnShowKline.Click += MiBtnShowKline_ItemClick;

            miBtnPositionCalculation = new ToolStripMenuItem("头寸计算") { Visible = true };
            miBtnPositionCalculation.Name = nameof(miBtnPositionCalculation);
            miBtnPositionCalculation.Click += (miBtnPositionCalculation_ItemClick);

            miBtnCodeMark = new ToolStripMenuItem("行情标记") { Visible = true };
            miBtnCodeMark.Name = nameof(miBtnCodeMark);
            miBtnCodeMark.ShortcutKeyDisplayString = "Alt + M";
            miBtnCodeMark.Click += (miBtnCodeMark_ItemClick);

            miBtnAddToCustomQuote = new ToolStripMenuItem("添加到自定义行情") { Visible = true };
            miBtnAddToCustomQuote.Name = nameof(miBtnAddToCustomQuote);

            miBtnDelFromCustomQuote = new ToolStripMenuItem("从自定义行情删除") { Visible = true };
            miBtnDelFromCustomQuote.Name = nameof(miBtnDelFromCustomQuote);
            miBtnDelFromCustomQuote.Click += MiBtnDelFromCustomQuote_ItemClick;

            miBtnKlineGo = new ToolStripMenuItem("横坐标跳转到") { Visible = true };
            miBtnKlineGo.Name = nameof(miBtnKlineGo);
            miBtnKlineGo.ShortcutKeyDisplayString = "Ctrl + G";
            miBtnKlineGo.Click += MiBtnKlineGo_ItemClick;

            miBtnZoomWindow = new ToolStripMenuItem("弹出窗口") { Visible = true };
            miBtnZoomWindow.Name = nameof(miBtnZoomWindow);
            miBtnZoomWindow.Click += (miBtnZoomWindow_ItemClick);

            // The caption is fixed at creation. SetBarButtonMax and SetOtherItems update it later.
            bbiMax = new ToolStripMenuItem(IsMaximize ? "还原" : "最大化") { Visible = true };
            bbiMax.Name = nameof(bbiMax);
            bbiMax.ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2";
            // Shares the toolbar maximize handler.
            bbiMax.Click += barButtonMax_ItemClick;

            miBtnExportDebugInfo = new ToolStripMenuItem("导出调试数据...") { Visible = true };
            miBtnExportDebugInfo.Name = nameof(miBtnExportDebugInfo);
            miBtnExportDebugInfo.Visible = false;

            barBtnAddBatchOrder = new ToolStripMenuItem("批量下单") { Visible = true };
            barBtnAddBatchOrder.ToolTipText = "批量下单";
            barBtnAddBatchOrder.Name = nameof(barBtnAddBatchOrder);
            barBtnAddBatchOrder.Size = new Size(0, 20);
            barBtnAddBatchOrder.Click += barBtnAddBatchOrder_ItemClick;

            miBtnAppendToBatchSend = new ToolStripMenuItem("批量下单") { Visible = true };
            miBtnAppendToBatchSend.Name = nameof(miBtnAppendToBatchSend);
            miBtnAppendToBatchSend.Click += (miBtnAppendToBatchSend_ItemClick);

            // Opening fires before the menu is shown, so the rebuild in popupMenuKline_BeforePopup
            // applies to that same opening.
            popupMenuKline.Opening += popupMenuKline_BeforePopup;
            #endregion

            #region popupMenuFormular

            popupMenuFormular.Name = "popupMenuFormular";

            // Shares the lock handler with the main menu's lock entry.
            miBtnFormularLockCrossLine = new ToolStripMenuItem("锁定十字线") { Visible = true };
            miBtnFormularLockCrossLine.Click += miBtnLockCrossLine_ItemClick;

            // The empty brackets are filled with the indicator code by LoadFormularMenu.
            barBtnFormularProperty = new ToolStripMenuItem("[]属性设置") { Visible = true };
            barBtnFormularProperty.Name = nameof(barBtnFormularProperty);
            barBtnFormularProperty.Click += barBtnFormularProperty_ItemClick;

            barBtnFormularEditor = new ToolStripMenuItem("[]公式编辑") { Visible = true };
            barBtnFormularEditor.Name = nameof(barBtnFormularEditor);
            barBtnFormularEditor.Click += barBtnFormularEditor_ItemClick;

            barBtnFormularDel = new ToolStripMenuItem("删除[]") { Visible = true };
            barBtnFormularDel.Name = nameof(barBtnFormularDel);
            barBtnFormularDel.Click += barBtnFormularDel_ItemClick;

            miBtnKLineParamOptimize = new ToolStripMenuItem("参数优化") { Visible = true };
            miBtnKLineParamOptimize.Name = nameof(miBtnKLineParamOptimize);
            miBtnKLineParamOptimize.ShortcutKeyDisplayString = "Shift + I";
            miBtnKLineParamOptimize.Click += (miBtnKLineParamOptimize_ItemClick);

            miBtnParamDynamicChange = new ToolStripMenuItem("参数动态修改") { Visible = true };
            miBtnParamDynamicChange.Name = nameof(miBtnParamDynamicChange);
            miBtnParamDynamicChange.Click += (miBtnParamDynamicChange_ItemClick);

            miBtnFormularInsertTatics = new ToolStripMenuItem("插入公式") { Visible = true };
            miBtnFormularInsertTatics.Name = nameof(miBtnFormularInsertTatics);
            miBtnFormularInsertTatics.ShortcutKeyDisplayString = "Shift + A";
            miBtnFormularInsertTatics.Click += (miBtnInsertTatics_ItemClick);

            miBtnClearTatics = new ToolStripMenuItem("清除公式") { Visible = true };
            miBtnClearTatics.Name = nameof(miBtnClearTatics);
            miBtnClearTatics.ShortcutKeyDisplayString = "Shift + C";
            miBtnClearTatics.Click += (miBtnClearTatics_ItemClick);
            #endregion
            #endregion
        }

        private void LoadKlineContextMenu()
        {
            // Called only while the main menu is empty. The order of the Add calls is the order of
            // the items in the menu.
            popupMenuKline.Items.Add(miBtnLockCrossLine);
            popupMenuKline.Items.Add(miBtnOpenTimeSharingChart);

            popupMenuKline.Items.Add(spKLinePageSetting);
            popupMenuKline.Items.Add(miBtnKLineGoodsSetting);
            popupMenuKline.Items.Add(miBtnMoreSettings);
            popupMenuKline.Items.Add(new ToolStripSeparator());
            popupMenuKline.Items.Add(miBtnStrategyCreator);
            popupMenuKline.Items.Add(miBtnTaticsSetting);

            #region Coordinate Menu

            // The coordinate submenu items are added here too, so a second call would duplicate
            // them. The Count check in OnKChartMouseUp keeps it to one call.
            miBtnCoordniate.DropDownItems.Add(miBtnLeftPriceCoordinate);
            miBtnCoordniate.DropDownItems.Add(miBtnRightPriceCoordinate);
            miBtnCoordniate.DropDownItems.Add(new ToolStripSeparator());
            miBtnCoordniate.DropDownItems.Add(miBtnLeftPercentCoordinate);
            miBtnCoordniate.DropDownItems.Add(miBtnRightPercentCoordinate);
            miBtnCoordniate.DropDownItems.Add(new ToolStripSeparator());
            miBtnCoordniate.DropDownItems.Add(chkLinear);
            miBtnCoordniate.DropDownItems.Add(chkHalfLog);
            miBtnCoordniate.DropDownItems.Add(new ToolStripSeparator());
            miBtnCoordniate.DropDownItems.Add(chkInvert);


            popupMenuKline.Items.Add(miBtnCoordniate);
            popupMenuKline.Items.Add(new ToolStripSeparator());

            popupMenuKline.Items.Add(miBtnInsertTatics);
            popupMenuKline.Items.Add(miBtnInsertGoods);
            popupMenuKline.Items.Add(miBtnKLineProfitTest);
            popupMenuKline.Items.Add(bsiAdd2PortReport);
            popupMenuKline.Items.Add(bsiAdd2CapitalCurve);
            popupMenuKline.Items.Add(new ToolStripSeparator());
            popupMenuKline.Items.Add(miBtnModelOrderCreate);
            popupMenuKline.Items.Add(miBtnModelSend);
            popupMenuKline.Items.Add(bsiModeSend);
            #endregion

            popupMenuKline.Items.Add(spBtnTemplate);
            popupMenuKline.Items.Add(miBtnTemplate);
            // Placed right after the template entry, the same position where OnKChartMouseUp
            // re-inserts it when it is missing.
            popupMenuKline.Items.Add(miBtnSaveAutoRelation);

            popupMenuKline.Items.Add(miBtnSaveSettings);

            #region Plate Menu

            miBtnPlate.DropDownItems.Add(miBtnCopyChart);
            miBtnPlate.DropDownItems.Add(miBtnCopyTactic);
            miBtnPlate.DropDownItems.Add(miBtnCopyChartAndTactic);
            miBtnPlate.DropDownItems.Add(miBtnPastToChart);
            miBtnPlate.DropDownItems.Add(miBtnPastToChartWithInsertTactic);
            popupMenuKline.Items.Add(new ToolStripSeparator());
            popupMenuKline.Items.Add(miBtnPlate);
            #endregion
            popupMenuKline.Items.Add(new ToolStripSeparator());
            popupMenuKline.Items.Add(miBtnSendEvents);
            popupMenuKline.Items.Add(bsiSendEvent);
            popupMenuKline.Items.Add(bsiLinkReadTapes);
            popupMenuKline.Items.Add(miBtnShowKline);

            popupMenuKline.Items.Add(new ToolStripSeparator());

            popupMenuKline.Items.Add(miBtnPositionCalculation);
            popupMenuKline.Items.Add(miBtnCodeMark);

            popupMenuKline.Items.Add(miBtnAddToCustomQuote);
            popupMenuKline.Items.Add(miBtnDelFromCustomQuote);

            popupMenuKline.Items.Add(miBtnKlineGo);

            popupMenuKline.Items.Add(new ToolStripSeparator());
            popupMenuKline.Items.Add(miBtnZoomWindow);
            popupMenuKline.Items.Add(bbiMax);

            popupMenuKline.Items.Add(miBtnExportDebugInfo);
            popupMenuKline.Items.Add(barBtnAddBatchOrder);
        }

        private void LoadFormularCotextMenu()
        {
            // Called once, while the indicator menu is still empty.
            popupMenuFormular.Items.Add(miBtnFormularLockCrossLine);
            popupMenuFormular.Items.Add(spFormularProperty);
            popupMenuFormular.Items.Add(barBtnFormularProperty);
            popupMenuFormular.Items.Add(barBtnFormularEditor);
            popupMenuFormular.Items.Add(barBtnFormularDel);

            popupMenuFormular.Items.Add(new ToolStripSeparator());
            popupMenuFormular.Items.Add(miBtnKLineParamOptimize);
            popupMenuFormular.Items.Add(miBtnParamDynamicChange);
            popupMenuFormular.Items.Add(miBtnFormularInsertTatics);
            popupMenuFormular.Items.Add(miBtnClearTatics);
        }


        #region 绘图工具栏

        /// <summary>
        /// Name prefixes for the plot controls; each control's caption is appended to its prefix,
        /// and ClearPlotToolBarItems removes controls by prefix.
        /// </summary>
        private const string Plot_Button = "Plot_Button";
        private const string Plot_CBox = "Plot_CBox";
        private const string Plot_Input = "Plot_Input";
        private const string Plot_NumberInput = "Plot_NumberInput";
        private const string Plot_Radio = "Plot_Radio";
        private const string Plot_Date = "Plot_Date";
        private const string Plot_Time = "Plot_Time";

        /// <summary>
        /// 在绘图工具栏中添加自定义按钮
        /// </summary>
        /// <param name="caption">按钮标题</param>
        /// <param name="tag">附加数据</param>
        /// <param name="clickAction">单击事件</param>
        public void AddPlotToolBarButton(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            // For example, a caption of Buy gives the Name Plot_ButtonBuy.
            string name = Plot_Button + caption;
            // An existing button is found by Text, not by Name, and only its Tag is updated. Its
            // click action stays the one it was created with.
            if (CheckExists())
            {
                return;
            }

            var barBtnPlot = CreatePlotToolBarButton(caption, tag, clickAction);
            barBtnPlot.Name = name;
            AddPlotToolBarButton(barBtnPlot);

            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item.Text == caption)
                    {
                        foundCtrl = item;
                        break;
                    }
                    
                }
                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;

                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// 添加自定义按钮
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="tag">参数</param>
        /// <param name="clickAction">单击事件</param>
        /// <returns></returns>
        Button CreatePlotToolBarButton(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            // A flat, borderless button with white text, sized automatically, with DPI-scaled
            // margins.
            Button barBtnPlot = new Button();
            barBtnPlot.Text = caption;
            barBtnPlot.AutoSize = true;
            barBtnPlot.Size = Win32Helper.DpiSize(0, 20);
            barBtnPlot.Margin = Win32Helper.DpiPadding(3, 0, 3, 0);
            barBtnPlot.FlatAppearance.BorderSize = 0;
            barBtnPlot.FlatAppearance.BorderColor =  Color.FromArgb(0);
            barBtnPlot.FlatStyle = FlatStyle.Flat;
            barBtnPlot.ForeColor = Color.White;
            // Blank or whitespace captions get no tooltip.
            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barBtnPlot, caption);
            }
            barBtnPlot.Tag = tag;
            // Wrapped in a lambda, so a null action does nothing on click.
            barBtnPlot.Click += (o, e) =>
            {
                clickAction?.Invoke(o, e);
            };
            return barBtnPlot;
        }

        /// <summary>
        /// Appends the button at the end of the plot toolbar.
        /// </summary>
        void AddPlotToolBarButton(Button barBtnPlot)
        {
            klineToolBar.Controls.Add(barBtnPlot);
        }

        public void AddPlotToolBarComboBox(string caption, List<string> items, int selectIndex, object tag, Action<object, EventArgs> clickAction)
        {
            // The combobox, date and time handlers share one click action. The last
            // AddPlotToolBarComboBox or AddPlotToolBarDate call decides which action runs for
            // both.
            comClickAction = clickAction;
            // The label name is derived from the control name, so each caption has a distinct
            // label name.
            var name = Plot_CBox + caption;
            var labelName = name + "barEditPlotCBoxLbl";
            // When a matching box exists, its tag and items are refreshed and no new label or box
            // is created.
            if (CheckExists())
            {
                return;
            }

            var barEditPlotCBoxLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotCBoxLbl.ForeColor = Color.White;
            barEditPlotCBoxLbl.Text = caption;
            barEditPlotCBoxLbl.Name = labelName;
            var barEditPlotCBox = new ToolBarComboBox()
            {
                Tag = tag,
                Name = name,
                BackColor = Color.Black,
                ForeColor = Color.White,
            };
            barEditPlotCBox.Size = Win32Helper.DpiSize(100, 20);
            barEditPlotCBox.BorderColor = Color.FromArgb(68, 68, 68);
            barEditPlotCBox.UseUserStyle = true;
            // Lets the dropdown fill the screen's working area. For example, a height of 1040 with
            // ItemHeight 16 gives 1040 / 24 = 43 items.
            barEditPlotCBox.MaxDropDownItems = (int)(Screen.GetWorkingArea(this).Height / (barEditPlotCBox.ItemHeight * 1.5));
            barEditPlotCBox.DropDownStyle = ComboBoxStyle.DropDown;
            // The shared handler invokes comClickAction.
            barEditPlotCBox.SelectedIndexChanged += BarEditPlotCBox_SelectedIndexChanged;
            // Maps typed text to its spelling initials for the combobox's search.
            barEditPlotCBox.ChineseSpellEvent += (arg) => { return BriviVik.Modules.Common.SpellHelper.GetChineseSpell(arg); };

            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotCBoxLbl, caption);
                toolTip.SetToolTip(barEditPlotCBox, caption);
            }

            klineToolBar.Controls.Add(barEditPlotCBoxLbl);
            klineToolBar.Controls.Add(barEditPlotCBox);
            SetItems(barEditPlotCBox);
            bool CheckExists()
            {

                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    // Matching is by Name prefix, so a caption that starts another caption's text
                    // can match the wrong control.
                    if (item is ToolBarComboBox && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }                    
                }

                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;
                    var editItem = foundCtrl as ToolBarComboBox;
                    SetItems(editItem);
                    return true;
                }
                return false;
            }
            void SetItems(ToolBarComboBox combox)
            {
                // The items are replaced from a copy of the list.
                combox.SetItemsFunc(new ArrayList(items));

                if (selectIndex >= 0 && selectIndex < items.Count)
                {
                    // The handler is detached while the selection is set in code, so restoring a
                    // value does not invoke the action.
                    combox.SelectedIndexChanged -= BarEditPlotCBox_SelectedIndexChanged;
                    combox.SelectedItem = items[selectIndex];
                    combox.SelectedIndexChanged += BarEditPlotCBox_SelectedIndexChanged;
                }
            }
        }

        /// <summary>
        /// A combobox whose IsIgnore is set raises no action.
        /// </summary>
        private void BarEditPlotCBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is ToolBarComboBox toolArgs && toolArgs.IsIgnore)
                return;
            comClickAction?.Invoke(sender, e);
        }

        public void AddPlotToolBarInput(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            string name = Plot_Input + caption;
            var labelName = name + "barEditPlotInputLbl";
            if (CheckExists())
            {
                return;
            }

            var barEditPlotInputLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotInputLbl.ForeColor = Color.White;
            barEditPlotInputLbl.Text = caption;
            barEditPlotInputLbl.Name = labelName;

            var barEditPlotInput = new TextBox()
            {
                Tag = tag,
                Name = name,
                BackColor = Color.Black,
                ForeColor = Color.White,
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle
            };

            barEditPlotInput.Width = Win32Helper.DpiW(60);
            barEditPlotInput.Size = Win32Helper.DpiSize(0, 20);

            // The value is reported when the box loses focus, not on each keystroke.
            barEditPlotInput.LostFocus += (sender, e) =>
            {
                (sender as Control).Tag = tag;
                // The Tag is reset to this call's tag before the action reads it.
                clickAction?.Invoke(sender, e);
            };

            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotInputLbl, caption);
                toolTip.SetToolTip(barEditPlotInput, caption);
            }

            klineToolBar.Controls.Add(barEditPlotInput);
            SetItems(barEditPlotInput);

            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item is TextBox && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }
                }

                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;
                    var editItem = foundCtrl as TextBox;
                    SetItems(editItem);
                    return true;
                }
                return false;
            }
            void SetItems(TextBox editItem)
            {
                // Only an ExtensionMarkData tag with ButtonData sets the text; any other tag
                // leaves the box as it is.
                var meta = tag as SELREREX.TradeChart.ExtensionMarkData;
                if (meta != null)
                {
                    if (meta?.ButtonData != null)
                    {
                        editItem.Text = meta.ButtonData.Value;
                        // The width fits the text plus padding, with 60 scaled pixels as the
                        // minimum.
                        var width = TextRenderer.MeasureText(editItem.Text ?? "", editItem.Font).Width + Win32Helper.GetDpiAwareX(10);
                        editItem.Width = Math.Max(width, Win32Helper.GetDpiAwareX(60));
                    }
                }
            }
        }

        public void AddPlotToolBarNumberInput(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            string name = Plot_NumberInput + caption;
            string labelName = name + "barEditPlotNumberInputLbl";
            if (CheckExists())
            {
                return;
            }

            var barEditPlotNumberInputLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotNumberInputLbl.ForeColor = Color.White;
            barEditPlotNumberInputLbl.Text = caption;
            barEditPlotNumberInputLbl.Name = labelName;

            var barEditPlotInput = new ToolBarNumericDown()
            {
                Tag = tag,
                Name = name,
                BackColor = Color.Black,
                ForeColor = Color.White,
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle
            };
            barEditPlotInput.BorderColor = Color.FromArgb(68, 68, 68);
            barEditPlotInput.UpDownBackColor = Color.FromArgb(68, 68, 68);
            barEditPlotInput.UpDownArrowColor = Color.White;
            barEditPlotInput.Width = Win32Helper.DpiW(80);
            barEditPlotInput.Size = Win32Helper.DpiSize(0, 20);
            // No upper limit. Parse failures in SetItems leave the previous value in place.
            barEditPlotInput.Maximum = decimal.MaxValue;
            // Validated fires when focus leaves the box after validation succeeds, so typing alone
            // raises no action.
            barEditPlotInput.Validated += (sender, e) =>
            {
                barEditPlotInput_Validated(sender, e);
            };
            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotNumberInputLbl, caption);
                toolTip.SetToolTip(barEditPlotInput, caption);
            }

            klineToolBar.Controls.Add(barEditPlotNumberInputLbl);
            klineToolBar.Controls.Add(barEditPlotInput);
            SetItems(barEditPlotInput);
            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item is NumericUpDown && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }
                    
                }
                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;
                    var editItem = foundCtrl as NumericUpDown;
                    SetItems(editItem);
                    return true;
                }
                return false;
            }
            void SetItems(NumericUpDown editItem)
            {
                var meta = tag as SELREREX.TradeChart.ExtensionMarkData;
                if (meta != null)
                {
                    if (meta?.ButtonData != null)
                    {
                        decimal outValue = default(decimal);
                        // A value that does not parse is ignored and the current value stays.
                        if (decimal.TryParse(meta.ButtonData.Value, out outValue))
                        {
                            editItem.Value = outValue;
                        }
                        // For example, text measured at 35 px plus 20 scaled px gives 55, which is
                        // raised to the 60 px minimum.
                        var width = TextRenderer.MeasureText(string.Format("{0}", editItem.Value), editItem.Font).Width + Win32Helper.GetDpiAwareX(20);
                        editItem.Width = Math.Max(width, Win32Helper.GetDpiAwareX(60));
                    }
                }
            }
            void barEditPlotInput_Validated(object sender, EventArgs e)
            {
                barEditPlotInput_ValueChanged(sender, e);
            }
            void barEditPlotInput_ValueChanged(object sender, EventArgs e)
            {
                (sender as Control).Tag = tag;
                clickAction?.Invoke(sender, e);
            }
        }

        public void AddPlotToolBarRadio(string caption, List<string> items, int selectIndex, object tag, Action<object, EventArgs> clickAction)
        {
            string name = Plot_Radio + caption;
            var labelName = name + "barEditPlotRadioLbl";
            if (CheckExists())
            {
                return;
            }

            var barEditPlotRadioLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotRadioLbl.ForeColor = Color.White;
            barEditPlotRadioLbl.Text = caption;
            barEditPlotRadioLbl.Name = labelName;

            // An auto-sized flow panel that holds one radio button per item.
            var barEditPlotRadios = new FlowLayoutPanel()
            {
                AutoSize = true,
                Margin = Padding.Empty,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Name = name,
            };

            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotRadioLbl, caption);
                toolTip.SetToolTip(barEditPlotRadios, caption);
            }

            klineToolBar.Controls.Add(barEditPlotRadioLbl);
            klineToolBar.Controls.Add(barEditPlotRadios);
            SetItems(barEditPlotRadios);
            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item is FlowLayoutPanel && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }                    
                }
                if (foundCtrl != null)
                {
                    var editItem = foundCtrl as FlowLayoutPanel;
                    if (editItem != null)
                    {
                        SetItems(editItem);
                    }
                    return true;
                }
                return false;
            }
            void SetItems(FlowLayoutPanel radios)
            {
                // Cleared and rebuilt from scratch on every call.
                radios.Controls.Clear();
                var maxWidth = 0;
                items.ForEach(x =>
                {
                    var editItem = new ToolBarRadionButton();
                    editItem.AutoSize = true;
                    editItem.ForeColor = Color.White;
                    editItem.Tag = tag;
                    editItem.Text = x;
                    editItem.CheckedChanged += RadioItem_CheckedChanged;
                    radios.Controls.Add(editItem);
                    var width = TextRenderer.MeasureText(editItem.Text, radios.Font).Width + Win32Helper.GetDpiAwareX(20);
                    if (width > maxWidth)
                    {
                        maxWidth = width;
                    }
                });
                // Every radio is given the width of the widest one. For example, three items with
                // a widest of 50 px give 150 px.
                radios.Width = maxWidth * items.Count;
                // The selection is matched by text, so when two items have the same text the first
                // one is selected.
                if (selectIndex >= 0 && selectIndex < items.Count)
                {
                    foreach (ToolBarRadionButton editItem in radios.Controls)
                    {
                        if (editItem.Text == items[selectIndex])
                        {
                            // Detached while the selection is set in code, so that no action fires
                            // for it.
                            editItem.CheckedChanged -= RadioItem_CheckedChanged;
                            editItem.Checked = true;
                            editItem.CheckedChanged += RadioItem_CheckedChanged;
                            return;
                        }
                    }
                }
            }
            // Fires only for the radio that becomes checked, not for the one being unchecked.
            void RadioItem_CheckedChanged(object sender, EventArgs e)
            {
                ToolBarRadionButton radioItem = sender as ToolBarRadionButton;
                if (radioItem == null || !radioItem.Checked)
                {
                    return;
                }
                clickAction?.Invoke(radioItem, e);
            }
        }

        public void AddPlotToolBarDate(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            comClickAction = clickAction;
            string name = Plot_Date + caption;
            string labelName = name + "barEditPlotDateLbl";
            if (CheckExists())
            {
                return;
            }

            var barEditPlotDateLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotDateLbl.ForeColor = Color.White;
            barEditPlotDateLbl.Text = caption;
            barEditPlotDateLbl.Name = labelName;

            var barEditPlotDate = new ToolBarDateTimePicker()
            {
                Tag = tag,
                Name = name,
                BackColor = Color.Black,

                CurrTimeBackColor = Color.FromArgb(45, 45, 45),
                BorderColor = Color.FromArgb(68, 68, 68),
                WeekLineColor = Color.DarkGray,
                ForeColor = Color.White,
                CurrTimeForeColor = Color.White,
                NoCurrTimeForeColor = Color.DarkGray,
                ShowToday = true,
                TimeType = LanroVik.DateTimePicker.DateTimeType.Date
            };
            barEditPlotDate.Size = Win32Helper.DpiSize(100, 22);

            // The shared handler invokes comClickAction.
            barEditPlotDate.ValueChanged += BarEditPlotDate_ValueChanged;

            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotDateLbl, caption);
                toolTip.SetToolTip(barEditPlotDate, caption);
            }

            klineToolBar.Controls.Add(barEditPlotDateLbl);
            klineToolBar.Controls.Add(barEditPlotDate);
            SetItems(barEditPlotDate);

            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item is ToolBarDateTimePicker && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }                    
                }
                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;
                    var editItem = foundCtrl as ToolBarDateTimePicker;
                    if (editItem != null)
                    {
                        SetItems(editItem);
                    }
                    return true;
                }
                return false;
            }

            void SetItems(ToolBarDateTimePicker editItem)
            {
                var meta = tag as SELREREX.TradeChart.ExtensionMarkData;
                if (meta != null)
                {
                    if (meta?.ButtonData != null)
                    {
                        var d = DateTime.Now;
                        // A failed parse still assigns the value: TryParse sets d to
                        // DateTime.MinValue. The handler is detached around the assignment so no
                        // action fires.
                        DateTime.TryParse(meta.ButtonData.Value, out d);
                        editItem.ValueChanged -= BarEditPlotDate_ValueChanged;
                        editItem.Value = d;
                        editItem.ValueChanged += BarEditPlotDate_ValueChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the picker itself as the sender to the shared action.
        /// </summary>
        private void BarEditPlotDate_ValueChanged(object sender, EventArgs e)
        {
            var args = (sender as Control);
            comClickAction?.Invoke(args, e);
        }

        public void AddPlotToolBarTime(string caption, object tag, Action<object, EventArgs> clickAction)
        {
            string name = Plot_Time + caption;
            string labelName = name + "barEditPlotTimeLbl";
            if (CheckExists())
            {
                return;
            }

            var barEditPlotTimeLbl = new Label()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            barEditPlotTimeLbl.ForeColor = Color.White;
            barEditPlotTimeLbl.Text = caption;
            barEditPlotTimeLbl.Name = labelName;

            var barEditPlotTime = new ToolBarDateTimePicker()
            {
                Tag = tag,
                Name = name,
                BackColor = Color.Black,

                CurrTimeBackColor = Color.FromArgb(45, 45, 45),
                BorderColor = Color.FromArgb(68, 68, 68),
                WeekLineColor = Color.DarkGray,
                ForeColor = Color.White,
                CurrTimeForeColor = Color.White,
                NoCurrTimeForeColor = Color.DarkGray,
                TimeType = LanroVik.DateTimePicker.DateTimeType.Time
            };
            barEditPlotTime.Size = Win32Helper.DpiSize(90, 20);
            // Enter also reports the value, through the same handler.
            barEditPlotTime.KeyDown += BarEditPlotTime_KeyDown;
            barEditPlotTime.ValueChanged += BarEditPlotTime_ValueChanged;
            if (!string.IsNullOrEmpty(caption?.Trim()))
            {
                toolTip.SetToolTip(barEditPlotTimeLbl, caption);
                toolTip.SetToolTip(barEditPlotTime, caption);
            }

            klineToolBar.Controls.Add(barEditPlotTimeLbl);
            klineToolBar.Controls.Add(barEditPlotTime);
            SetItems(barEditPlotTime);
            bool CheckExists()
            {
                Control foundCtrl = null;
                for (int i = 0; i < klineToolBar.Controls.Count; i++)
                {
                    var item = klineToolBar.Controls[i];
                    if (item is ToolBarDateTimePicker && item.Name.StartsWith(name))
                    {
                        foundCtrl = item;
                        break;
                    }
                }
                if (foundCtrl != null)
                {
                    foundCtrl.Tag = tag;
                    var editItem = foundCtrl as ToolBarDateTimePicker;
                    if (editItem != null)
                    {
                        SetItems(editItem);
                    }
                    return true;
                }
                return false;
            }
            void SetItems(ToolBarDateTimePicker editItem)
            {
                var meta = tag as SELREREX.TradeChart.ExtensionMarkData;
                if (meta != null)
                {
                    if (meta?.ButtonData != null)
                    {
                        var d = DateTime.Now;
                        // Unlike the date picker, a failed parse leaves the time unchanged.
                        if (DateTime.TryParse(meta.ButtonData.Value, out d))
                        {
                            editItem.Value = d;
                        }
                    }
                }
            }
            // Enter reports the value as it stands without waiting for a change.
            void BarEditPlotTime_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                {
                    BarEditPlotTime_ValueChanged(sender, e);
                }
            }
            void BarEditPlotTime_ValueChanged(object sender, EventArgs e)
            {
                (sender as Control).Tag = tag;
                clickAction?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Removes every dynamic plot control by name prefix. Layout is suspended so the toolbar
        /// reflows only once.
        /// </summary>
        public void ClearPlotToolBarButton()
        {
            this.klineToolBar.SuspendLayout();

            this.ClearPlotToolBarItems(Plot_Button);
            this.ClearPlotToolBarItems(Plot_CBox);
            this.ClearPlotToolBarItems(Plot_Input);
            this.ClearPlotToolBarItems(Plot_NumberInput);
            this.ClearPlotToolBarItems(Plot_Radio);
            this.ClearPlotToolBarItems(Plot_Date);
            this.ClearPlotToolBarItems(Plot_Time);

            this.klineToolBar.ResumeLayout(false);
            this.klineToolBar.PerformLayout();
        }

        /// <summary>
        /// Removes every plot toolbar control whose Name starts with the given prefix.
        /// </summary>
        void ClearPlotToolBarItems(string name)
        {
            // Controls are collected first and removed afterwards, because removing them while
            // enumerating Controls would change the collection during the loop.
            List<System.Windows.Forms.Control> deleteItems = new List<System.Windows.Forms.Control>();
            foreach (System.Windows.Forms.Control item in klineToolBar.Controls)
            {
                if (item.Name.StartsWith(name))
                {
                    deleteItems.Add(item);
                }
            }
            deleteItems.ForEach(x =>
            {
                klineToolBar.Controls.Remove(x);
            });
        }
        #endregion


        /// <summary>
        /// The shared action for comboboxes and date pickers. Each add call for those controls
        /// replaces it.
        /// </summary>
        Action<object,EventArgs> comClickAction;

        #region Theme

        /// <summary>
        /// Black and unknown themes share the dark palette. The toolbar is restyled and the chart
        /// is themed afterwards.
        /// </summary>
        public override void SetTheme(ThemeType themeType)
        {
            switch (themeType)
            {
                case ThemeType.Dark:
                    {
                        ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                        ComBackColor = Color.FromArgb(7, 7, 7);
                        ComTabColor = Color.FromArgb(35, 35, 35);
                        ComBorderColor = Color.FromArgb(60, 60, 60);
                        ComForeColor = Color.FromArgb(165, 165, 165);
                        ComSelectedTextColor = Color.FromArgb(255, 255, 255);
                        ComHoverBackColor = Color.FromArgb(48, 48, 48);
                        ComHoverForeColor = Color.FromArgb(204, 204, 204);
                        ComFocusBackColor = Color.FromArgb(69, 69, 69);
                        break;
                    }
                case ThemeType.White:
                    {
                        ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                        ComBackColor = Color.FromArgb(238, 238, 238);
                        ComTabColor = Color.FromArgb(221, 221, 221);
                        ComBorderColor = Color.FromArgb(160, 160, 160);
                        ComForeColor = Color.FromArgb(102, 102, 102);
                        ComSelectedTextColor = Color.FromArgb(51, 51, 51);
                        ComHoverBackColor = Color.FromArgb(187, 187, 187);
                        ComHoverForeColor = Color.FromArgb(0, 0, 0);
                        ComFocusBackColor = Color.FromArgb(187, 187, 187);
                        break;
                    }
                default:
                    {
                        ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                        ComBackColor = Color.FromArgb(7, 7, 7);
                        ComTabColor = Color.FromArgb(35, 35, 35);
                        ComBorderColor = Color.FromArgb(60, 60, 60);
                        ComForeColor = Color.FromArgb(165, 165, 165);
                        ComSelectedTextColor = Color.FromArgb(255, 255, 255);
                        ComHoverBackColor = Color.FromArgb(48, 48, 48);
                        ComHoverForeColor = Color.FromArgb(204, 204, 204);
                        ComFocusBackColor = Color.FromArgb(69, 69, 69);
                        break;
                    }
            }
            // Toolbar styling reads the Com* fields that were just set, so it must follow the
            // switch.
            this.SetToolBarTheme();
            // The chart is themed after the toolbar. The null-conditional skips it when there is
            // no chart.
            this.KLineChart?.SetTheme(themeType);
        }

        /// <summary>
        /// These defaults apply until SetTheme runs in OnLoad.
        /// </summary>
        private Color ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
        private Color ComBackColor = Color.FromArgb(240, 240, 240);
        private Color ComBorderColor = Color.FromArgb(160, 160, 160);
        private Color ComTabColor = Color.FromArgb(240, 240, 240);
        private Color ComForeColor = Color.FromArgb(0, 0, 0);
        private Color ComSelectedTextColor = Color.FromArgb(240, 240, 240);
        private Color ComHoverBackColor = Color.FromArgb(197, 197, 197);
        private Color ComHoverForeColor = Color.FromArgb(0, 0, 0);
        private Color ComFocusBackColor = Color.FromArgb(96, 96, 96);

        private void SetToolBarTheme()
        {
            // Bar colours come first, because the item styling reads menuToolBar.BackColor and
            // CheckedForeColor.
            SetBaseBarStyle(this.menuToolBar);
            SetItemsStyle(this.menuToolBar);
            SetBarMorBarItemStyle(this.menuToolBar);
            // Recurses into sub-items, so nested dropdowns take the same colors. A null or empty
            // list stops the recursion.
            void SetChildItemsStyle(TBToolBar menuToolBar, IEnumerable<BarItemBase> childItems)
            {
                var backColor = menuToolBar.BackColor;
                if (childItems == null || childItems.Count() <= 0)
                {
                    return;
                }
                foreach (var menuItemMore in childItems)
                {
                    menuItemMore.BackColor = backColor;
                    menuItemMore.ForeColor = ComForeColor;
                    menuItemMore.HoverBackColor = ComHoverBackColor;
                    menuItemMore.HoverForeColor = ComHoverForeColor;
                    menuItemMore.PressBackColor = backColor;
                    // Pressed items use the toolbar's checked colour.
                    menuItemMore.PressForeColor = menuToolBar.CheckedForeColor;
                    menuItemMore.BorderColor = ComBorderColor;
                    SetChildItemsStyle(menuToolBar, menuItemMore.Items);
                }
            }

            void SetBaseBarStyle(BarBase menuToolBar)
            {
                menuToolBar.BackColor = ComBackColor;
                menuToolBar.BorderColor = ComBorderColor;
                menuToolBar.CheckedForeColor = ComItemCheckedForeColor;
                menuToolBar.CheckedBorderColor = ComItemCheckedForeColor;
                menuToolBar.BorderWidth = 0;
            }

            void SetItemsStyle(TBToolBar menuToolBar)
            {
                SetChildItemsStyle(menuToolBar, menuToolBar.Items);
                SetChildItemsStyle(menuToolBar, menuToolBar.RightItems);
            }

            void SetBarMorBarItemStyle(TBToolBar menuToolBar)
            {
                // The overflow menu uses the bar background for its normal, hover and pressed
                // states.
                menuToolBar.MoreBarItems.BackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.ForeColor = ComForeColor;
                menuToolBar.MoreBarItems.HoverBackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.HoverForeColor = ComForeColor;
                menuToolBar.MoreBarItems.PressBackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.PressForeColor = ComForeColor;
                menuToolBar.MoreBarItems.BorderColor = ComBorderColor;
            }
        }
        #endregion
    }
}
