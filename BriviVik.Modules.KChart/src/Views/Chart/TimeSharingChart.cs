/*
 * Displays a live intraday chart for one contract: a main pane with price and average-price lines,
 * a volume pane with volume, open interest or turnover, a trade-details side panel, a toolbar and
 * a right-click menu. The view model's callbacks only enqueue reset, axis-setup and tick-batch
 * work. A 50 ms timer on the UI thread drains that queue in order, so the axis is seeded before
 * any sale is placed. Crosshair moves refresh a tooltip panel and a crosshair window obtained from
 * ChartHelper. Strategy indicators are drawn into the main pane or child panes, and workspace XML
 * saves and restores the display state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using BriviVik.Common;
using CyvaNix.Log;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities.Rpt;
using SELREREX.TradeChart;
using CyvaNix;
using CyvaNix.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Entities;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Entities;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.KChart;
using BriviVik.Modules.Common.Interface;
using DevExpress.Mvvm;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using LanroVik.ExtendToolBar;
using torsafen;
using BriviVik.Common.CustomQuote;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 分时图UC
    /// </summary>
    public partial class TimeSharingChart : BaseUserControl, ITimeSharingChart
    {

        #region Fields
        /// <summary>
        /// Fixed colours that SetTheme does not touch; the Com* colours below start as a light
        /// palette and are overwritten by SetTheme before the toolbar is styled.
        /// </summary>
        private readonly Color foreColor = Color.FromArgb(165, 165, 165);//60, 60, 60
        private readonly Color backColorEx = Color.FromArgb(60, 60, 60);//38, 38, 38
        private readonly Color itemHoverForeColor = Color.FromArgb(204, 204, 204);
        private readonly Color itemHoverBackColor = Color.FromArgb(38, 38, 38);

        /// <summary>
        /// One context menu shared by the show-days, more-terms and session drop-downs; each click
        /// handler clears and refills its items before showing it, so whichever drop-down opened
        /// last owns its contents.
        /// </summary>
        private ContextMenuStrip menuTerms = new ContextMenuStrip();

        /// <summary>
        /// Session menu items for the toolbar drop-down; their Tag values are only set in
        /// LoadToolbarItemStatus, and BiAll_ItemClick ignores a click while Tag is still null.
        /// </summary>
        private ToolStripMenuItem barItemAll = new ToolStripMenuItem() { Name = "barItemAll", Text = "全部" };
        private ToolStripMenuItem barItemDay = new ToolStripMenuItem() { Name = "BarItemDay", Text = "日盘" };
        private ToolStripMenuItem barItemNight = new ToolStripMenuItem() { Name = "barItemNight", Text = "夜盘" };

        /// <summary>
        /// Theme palette for the toolbar, replaced as a whole by SetTheme; SetToolBarTheme reads
        /// these fields, so it must run after the switch that sets them.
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

        /// <summary>
        /// Pending chart updates posted by the view model callbacks; a ConcurrentQueue lets them be
        /// enqueued off the UI thread, while Timer_Tick dequeues and runs them on the UI thread in
        /// arrival order.
        /// </summary>
        private ConcurrentQueue<IUpdateTimeSharingChart> updateQueue = new ConcurrentQueue<IUpdateTimeSharingChart>();

        /// <summary>
        /// Right-click menu of the chart; ResetContextMenu clears and rebuilds it before each
        /// display so checked marks match the current state.
        /// </summary>
        private ContextMenuStrip popupMenu = new ContextMenuStrip();

        /// <summary>
        /// Toolbar items; all stay null when AsHistory is true because InitMenuToolBar returns
        /// early, which is why LoadToolbarItemStatus checks barDropDownShowDays before touching
        /// them.
        /// </summary>
        private DropDownBarItem barDropDownShowDays;
        private ButtonBarItem barItemTermM5;
        private ButtonBarItem barItemTermM15;
        private ButtonBarItem barItemTermM30;
        private ButtonBarItem barItemTermD1;
        private ButtonBarItem barItemTermW1;
        private DropDownBarItem barItemTerms;
        private DropDownBarItem barDropDownItemAll;
        private CheckBarItem barItemFixCoordinate;
        private ButtonBarItem barItemRefresh;
        private DropDownBarItem barItemGroupID;
        private ButtonBarItem barItemPageUp;
        private ButtonBarItem barItemPageDown;
        private ButtonBarItem barBtnAddBatchOrder;
        private ButtonBarItem barButtonMax;

        /// <summary>
        /// Created in StartUpdate and set to null by Timer_Tick or Cleanup once the control is
        /// cleared.
        /// </summary>
        private Timer timer;

        private TBToolBar menuToolBar;

        private TimeSharingIndexBarUC timeSharingIndexBar;

        /// <summary>
        /// Height shares of the main and volume panes in percent; ShowVolume stores the current
        /// shares here before hiding the volume pane and puts them back when it is shown again, so
        /// a user's resize survives a hide/show cycle.
        /// </summary>
        private int mainPercent = 70;
        private int subPercent = 30;
        /// <summary>
        /// Mouse position holder initialised to the origin.
        /// </summary>
        private Point CurMousePoint = new Point(0, 0);

        /// <summary>
        /// Custom scale provider installed in InitTradeChart; InitCreateChart and UpdateCenterValue
        /// feed it contract limits, shapes and price limits.
        /// </summary>
        private TimeSharingScaleProvider scaleProvider;
        /// <summary>
        /// Deserialised workspace settings; null until LoadSetting or GetWorkspaceSetting creates
        /// one, so the Alt+F and volume-menu handlers check it before writing ShowVolume.
        /// </summary>
        private TimeSharingSetting setting;

        private TsToolTipPanel toolTipPanel;
        private DealDetails dealDetails;
        private ChartDiv mainDiv;
        private ChartDiv volumeDiv;
        private CrossHairWindow crossHairWindow;
        /// <summary>
        /// X value (a time in the chart's numeric form) that the tooltip and crosshair price
        /// lookups key on; set from crosshair moves, from the last sale on mouse leave, and from
        /// the last X value when the crosshair hides.
        /// </summary>
        private double currentDateTime;
        /// <summary>
        /// Becomes true once the user picks a volume display type from the menu; until then
        /// ViewModel_CodeIDChanged forces volume-only display for stock contracts.
        /// </summary>
        private bool isUserSetVolumeType;
        /// <summary>
        /// Settings XML last applied by LoadWorkspaceSetting; a different non-blank XML (compared
        /// case-insensitively) forces a reload.
        /// </summary>
        private string lastSettingXml;

        private Font tsFont = CommonUtils.CreateFont(NormalCommon.AppFontFamily, 9, LabelFontStyle.Normal);
        public bool IsShowDealDetails { get; set; } = true;
        public bool IsShowTermsAndIndexBar { get; set; } = true;
        /// <summary>
        /// Bounds for the number of trading days shown; ShowFrontBackDay rejects any step outside
        /// 1..10, and the show-days menu lists exactly these values.
        /// </summary>
        private const int ShowDaysMax = 10;
        private const int ShowDaysMin = 1;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// 分时图对象初始化方法
        /// </summary>
        public TimeSharingChart(NativeCodeID codeID, DateTime? navigateTime = null)
        {
            // InitTradeChart runs before Init, so TradeChart and its scale provider exist when the
            // view model is created with this control and its callbacks are wired.
            InitializeComponent();

            InitTradeChart();

            Init(codeID, navigateTime);
        }

        /// <summary>
        /// Creates the chart and configures it for intraday display: no zoom or resampling, whole
        /// data range visible, percent change on the left axis and price on the right, no
        /// horizontal scroll bar, and the X axis keyed on the date field. Mouse enter refreshes the
        /// crosshair window and mouse leave snaps the tooltip back to the last sale.
        /// </summary>
        private void InitTradeChart()
        {
            TradeChart = new TradeChart();

            TradeChart.KeyDown += TradeChart_KeyDown;
            TradeChart.MouseEnter += (o, e) => { RefreshCrossHairWindow(); };
            TradeChart.MouseLeave += (o, e) => { UpdateLastData(); };
            TradeChart.ChartMouseUp += TradeChart_ChartMouseUp;
            TradeChart.ChartType = TradeChartType.TimeSharing;
            TradeChart.CrosshairIndexChanged += TradeChart_CrosshairIndexChanged;
            TradeChart.CrosshairVisibleChanged += TradeChart_CrosshairVisibleChanged;

            TradeChart.Dock = DockStyle.Fill;
            TradeChart.TabIndex = 0;
            TradeChart.AllowZoom = false;
            TradeChart.AllowResample = false;
            TradeChart.IsShowAllDataRange = true;
            TradeChart.ShowPercentBase = true;
            TradeChart.SpacePixel = 0;
            TradeChart.LeftCoordinateType = ECoordinateType.Percent;
            TradeChart.RightCoordinateType = ECoordinateType.Price;
            TradeChart.ShowHScrollBar = false;
            TradeChart.SetXScaleField("日期", SELREREX.TradeChart.Enums.XScaleType.Date);

            TradeChart.CanMoveShape = false;

            TradeChart.LineTextStyles[ELineTextField.LabelField2].LineStyle = null;

            // The default provider's style is reset before it is replaced, then the chart is
            // pointed at a TimeSharingScaleProvider that later receives price, average, volume and
            // open-interest shapes from InitCreateChart.
            TradeChart.ScaleProvider.ResetStyle();
            scaleProvider = new TimeSharingScaleProvider(TradeChart);
            TradeChart.ScaleProvider = scaleProvider;
        }

        /// <summary>
        /// 一些初始化
        /// </summary>
        /// <param name="codeID"></param>
        /// <param name="navigateTime"></param>
        private void Init(NativeCodeID codeID, DateTime? navigateTime = null)
        {
            // Clones the module descriptor so each chart instance has its own ModuleItemInfo,
            // whose SettingsXml is read later by InitDefaultSetting.
            this.ModuleItemInfo = ModuleItemConstant.TimeSharingChart.Clone() as ModuleItem;

            this.ViewModel = new TimeSharingChartViewModel(this);
            this.ViewModel.CurCodeID = codeID;
            this.ViewModel.NavigateTime = navigateTime;
            this.ViewModel.CodeIDChanged += ViewModel_CodeIDChanged;

            // The view model calls back through these delegates to draw, clear or remove indicator
            // data, so indicator changes go through UpdateIndicator, ClearIndicatorData and
            // DeleteIndicatorData.
            this.ViewModel.UpdateIndicatorAction = UpdateIndicator;
            this.ViewModel.ClearIndicatorDataAction = ClearIndicatorData;
            this.ViewModel.DeleteIndicatorDataAction = DeleteIndicatorData;

            this.KeyDown += TimeSharingChart_KeyDown;
            this.KeyPress += TimeSharingChart_KeyPress;
            this.SizeChanged += TimeSharingChart_SizeChanged;
        }
        #endregion Constructors
        /// <summary>
        /// Called at the end of every timer tick, so the view model's strategy refresh runs at most
        /// once per 50 ms tick; a null view model makes it a no-op.
        /// </summary>
        public void RefreshIndexData()
        {

            ViewModel?.RefreshStrategyData();

        }
        /// <summary>
        /// 更新分时
        /// </summary>
        /// <param name="indicatorInfo"></param>
        /// <param name="strategyPlot"></param>
        public void UpdateIndicator(CIndicatorInfo indicatorInfo, StrategyPlot strategyPlot)
        {
            // Indicators have nowhere to go until InitCreateChart has built the main pane, so
            // calls before the first data load are dropped.
            if (this.mainDiv == null)//不存在主图
                return;

            // The first layer's bar count is only used as the initial list capacity; the list is
            // refilled for each layer.
            LayerPlot firstLayerPlot = strategyPlot.LayerPlotList.First();
            var barPlotRowIndexList = new List<int>(firstLayerPlot.BarPlotList.Count);

            var dicChartDiv = new Dictionary<int, ChartDiv>();
            // For each layer the pane is found or created, the rows matching the layer's bar times
            // are collected, every line of the indicator is written into those rows, and the
            // layer's data is then emptied. Only the panes touched here are refreshed at the end.
            foreach (LayerPlot layerPlot in strategyPlot.LayerPlotList)//layerPlot表示图层
            {
                int layerId = (int)layerPlot.LayerIndex;
                string groupID = ChartHelper.GetDivGroupID(indicatorInfo, layerId);
                ChartDiv newShowDiv;              //存放新绘制的div
                Indicator indicator;              //存放新绘制div的指标
                
                // A layer whose pane cannot be obtained is skipped without touching its data.
                if (!TryInitChartDiv(layerId, out newShowDiv, out indicator))
                    continue;

                // Keyed by DivID so a pane reached by several layers is refreshed once.
                dicChartDiv[newShowDiv.DivID] = newShowDiv;

                //整理数据

                UpdatebarPlotRowIndexList(TradeChart, layerPlot, barPlotRowIndexList);//整理时间列表

                // Shape keys combine group and line code, so the same line code in two layers or
                // two indicators stays distinct in the chart's shape table.
                foreach (CTacticsLineType tacticsLineType in indicatorInfo.Lines)
                {
                    string shapeName = tacticsLineType.Code;

                    //group+shapeNameType = groupID + shapeName
                    string shapeKey = groupID + shapeName;

                    //逐条数据操作
                    string numerType = EbNumeric.Numeric.ToString();
                    // Numeric is the default type string; only String and Bool plots override it.
                    switch (tacticsLineType.PlotType)
                    {
                        case ETacPlotType.PlotString:
                            numerType = EbNumeric.String.ToString();
                            break;

                        case ETacPlotType.PlotBool:
                            numerType = EbNumeric.Bool.ToString();
                            break;
                    }

                    // Colour flags are filled only when InitIndicatorShape runs, which happens
                    // only for a newly created indicator; on later updates they stay empty and are
                    // passed that way to SetPlotNumbericValue.
                    string upsColorFlag = string.Empty, downsColorFlag = string.Empty, equalsColorFlag = string.Empty;

                    if (indicator != null)
                    {
                        ChartHelper.InitIndicatorShape(indicator, newShowDiv.DivID, layerId, shapeKey, groupID, shapeName, numerType, tacticsLineType, ref upsColorFlag, ref downsColorFlag, ref equalsColorFlag);
                    }
                    // Each plot type has its own setter; a plot type other than these three writes
                    // no values.
                    switch (tacticsLineType.PlotType)
                    {
                        case ETacPlotType.PlotString:
                            ChartHelper.SetPlotStringValue(TradeChart, shapeKey, shapeName, layerPlot, barPlotRowIndexList);
                            break;

                        case ETacPlotType.PlotNumeric:
                            ChartHelper.SetPlotNumbericValue(TradeChart, shapeKey, shapeName, upsColorFlag, downsColorFlag, equalsColorFlag, layerPlot, barPlotRowIndexList);
                            break;

                        case ETacPlotType.PlotBool:
                            ChartHelper.SetPlotBoolValue(TradeChart, shapeKey, shapeName, layerPlot, barPlotRowIndexList);
                            break;
                    }
                }
               
                //数据处理后将图层释放
                ClearLayerPlot(layerPlot);

            }

            // Only panes touched in this call are redrawn; the two booleans are passed as false.
            this.TradeChart.RefreshGraph(dicChartDiv.Values.ToList(), false, false);

            //获取或创建指标所在的div
            bool TryInitChartDiv(int layerIndex, out ChartDiv chartDiv, out Indicator chartIndicator)
            {
                string divGroupID = ChartHelper.GetDivGroupID(indicatorInfo, layerIndex);
                chartDiv = TradeChart.GetDivByGroupID(divGroupID, false);
                chartIndicator = null;
                if (chartDiv == null)
                {
                    chartDiv = AddIndicatorChartDiv(indicatorInfo, layerIndex);
                    if (chartDiv == null)
                        return false;

                    chartIndicator = AddIndicator(indicatorInfo, layerIndex);
                }
                else
                {
                    string indicatorCode = string.Format("{0}{1}", indicatorInfo.Code, layerIndex);
                    if (TradeChart.Indicators.ContainsKey(indicatorCode))
                        chartIndicator = TradeChart.Indicators[indicatorCode];
                }
                return true;
            }

            //整理时间列表
            void UpdatebarPlotRowIndexList(TradeChart tradeChart, LayerPlot plot, List<int> rowIndexList)
            {
                rowIndexList.Clear();
                // Sizes the default data source to the bar list's capacity before keys are
                // created.
                tradeChart.DataSource.Default.Capacity = plot.BarPlotList.Capacity;
                foreach (BarPlot barPlot in plot.BarPlotList)
                {
                    if (tradeChart.DataSource.Default.ContainKey(barPlot.DealTime))
                        rowIndexList.Add(tradeChart.DataSource.Default.CreateKey(barPlot.DealTime));
                }
            }

            //释放图层数据
            void ClearLayerPlot(LayerPlot plot)
            {
                foreach (BarPlot barPlot in plot.BarPlotList)
                {
                    barPlot.PlotItems.Clear();
                }
                plot.BarPlotList.Clear();
            }
        }
        /// <summary>
        /// More than two panes means child indicator panes exist beyond the main and volume panes
        /// built by InitCreateChart; with only those two, nothing is cleared. Rows left with no
        /// data after the clear are then removed.
        /// </summary>
        public void ClearIndicatorData(List<CIndicatorInfo> indicatorInfos)
        {
            if (TradeChart.DicChartDiv.Count > 2)//非默认图层
            {
                indicatorInfos.ForEach(x => TradeChart.ClearIndicatorData(x.Code));
                TradeChart.DataSource.Default.ClearNullRowData();
            }
        }
        /// <summary>
        /// Removes the pane for the indicator's first layer, or layer 0 when it has no layer list,
        /// then resyncs the index bar's check marks. The work is posted to the UI thread, so it
        /// runs after the caller returns.
        /// </summary>
        internal void DeleteIndicatorData(CIndicatorInfo indicatorInfo)
        {
            this.TryBeginInvoke(new Action(() =>
            {
                int layerId;
                if (indicatorInfo.LayerIndexList == null || indicatorInfo.LayerIndexList.Count == 0)
                    layerId = 0;
                else
                    layerId = indicatorInfo.LayerIndexList.First();

                string groupId = ChartHelper.GetDivGroupID(indicatorInfo, layerId);
                var chartDiv = TradeChart.GetDivByGroupID(groupId);//根据GroupID获取div。
                if (chartDiv != null)
                {
                    TradeChart.RemoveChartDiv(chartDiv.DivID);
                    SyncIndexBarItemCheckedStatus();
                }
            }));
        }

        /// <summary>
        /// Registers the indicator under its code followed by the layer index; indicators with
        /// signals get the complex icon, others the simple one.
        /// </summary>
        private Indicator AddIndicator(CIndicatorInfo indicatorinfo, int layerId)
        {
            string indicatorCode = string.Format("{0}{1}", indicatorinfo.Code, layerId);
            MarkStyle icon = indicatorinfo.HasSignal ? MarkStyle.ComplexIndicator : MarkStyle.SimpleIndicator;
            return TradeChart.AddIndicator(indicatorCode, indicatorinfo.Code, indicatorinfo.Name, indicatorinfo.ParamString, icon);
        }

        /// <summary>
        /// Main-mode indicators draw into the existing main pane; any other show mode gets a new
        /// child pane. The index bar's check marks are synced first in both cases.
        /// </summary>
        private ChartDiv AddIndicatorChartDiv(CIndicatorInfo indicatorInfo, int layerId)
        {
            this.SyncIndexBarItemCheckedStatus();

            return indicatorInfo.ShowMode == ETacticShowMode.Main ? this.mainDiv : AddIndicatorChildChartDiv(indicatorInfo);
        }

        /// <summary>
        /// Adds a child pane below the others, ties it to the main pane through KLineID and
        /// rebalances all pane heights. The title is the code alone when IsCydaVik is set;
        /// otherwise it is the code with its parameter values in parentheses, e.g. "MACD" with 12,
        /// 26, 9 gives "MACD(12,26,9) " with a trailing space, and a null parameter set gives
        /// "MACD() ".
        /// </summary>
        private ChartDiv AddIndicatorChildChartDiv(CIndicatorInfo indicatorInfo)
        {
            string GetIndicatorTitle()
            {
                return AppHelper.IsCydaVik ? indicatorInfo.Code : $"{indicatorInfo.Code}({(indicatorInfo.ParamString == null ? "" : string.Join(",", indicatorInfo.ParamString.Values))}) ";
            }
            var title = GetIndicatorTitle();
            ChartDiv childDiv = TradeChart.AddChartDiv(-1, false, 100);
            childDiv.DivType = ChartDivType.TimeSharingChild;
            childDiv.KLineID = mainDiv.DivID;
            childDiv.RefCode = indicatorInfo.Code;
            childDiv.Icon = MarkStyle.SimpleIndicator;
            childDiv.Title = title;
            TradeChart.AdjustAllDivHeight();
            return childDiv;
        }

        private void SyncIndexBarItemCheckedStatus()
        {
            timeSharingIndexBar?.SyncIndexBarItemCheckedStatus();
        }

        /// <summary>
        /// Builds the toolbar into the chart panel; skipped for history charts so every bar item
        /// stays null. Term buttons are always created (AdjustToolBar reads their bounds) but only
        /// added when IsShowTermsAndIndexBar is true. Buttons without their own handler route
        /// clicks to BarBtnTerm_ItemClick through the helper's default handler.
        /// </summary>
        private void InitMenuToolBar()
        {
            if (AsHistory)
                return;
            menuToolBar = new TBToolBar();
            pTradeChart.Controls.Add(menuToolBar);
            menuToolBar.Height = Win32Helper.GetDpiAwareY(23);
            menuToolBar.ButtonType = MoreItemType.Menu;
            menuToolBar.BackColor = Color.FromArgb(7, 7, 7);
            menuToolBar.BorderColor = Color.FromArgb(60, 60, 60);
            menuToolBar.CheckedForeColor = Color.FromArgb(234, 85, 4);
            menuToolBar.CheckedBorderColor = Color.FromArgb(234, 85, 4);
            menuToolBar.BorderWidth = 0;
            menuToolBar.SizeChanged += new EventHandler(this.MenuToolBar_SizeChanged);
            var toolBarHelper = new ToolBarHelper();
            toolBarHelper.ButtonBarItemDefaultHandler = new BarItemClickEventHandler(this.BarBtnTerm_ItemClick);
            menuToolBar.Items.Clear();
            this.barDropDownShowDays = toolBarHelper.CreateDropDownBarItem("分时", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), barBbiShowDays_ItemClick);

            this.barItemTermM5 = toolBarHelper.CreateButtonBarItem("5分钟", NativeTimeType.M5);
            this.barItemTermM15 = toolBarHelper.CreateButtonBarItem("15分钟", NativeTimeType.M15);
            this.barItemTermM30 = toolBarHelper.CreateButtonBarItem("30分钟", NativeTimeType.M30);
            this.barItemTermD1 = toolBarHelper.CreateButtonBarItem("日线", NativeTimeType.D1);
            this.barItemTermW1 = toolBarHelper.CreateButtonBarItem("周线", NativeTimeType.W1);
            this.barItemTerms = toolBarHelper.CreateDropDownBarItem("更多周期", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), barItemTerms_ItemClick);

            this.barDropDownItemAll = toolBarHelper.CreateDropDownBarItem("全部", null, null, Win32Helper.DpiPadding(20, 0, 10, 0), barDropDownTerm_Click, "全部、白盘、夜盘", true);
            this.barItemFixCoordinate = toolBarHelper.CreateCheckItem("固定坐标", null, barItemFixCoordinate_ItemClick);
            this.barItemRefresh = toolBarHelper.CreateButtonBarItem("刷新", null, BarItemRefresh_ItemClick, null, true);
            barItemGroupID = toolBarHelper.CreateDropDownBarItem("联动", null, null, Win32Helper.DpiPadding(10, 0, 10, 0), null, "联动分组");
            // Populates the linkage-group drop-down from the view model; LoadToolbarItemStatus
            // repeats this so it follows group changes.
            ClientHelper.InitGroupIDControl(this.barItemGroupID, this.ViewModel);
            this.barItemPageUp = toolBarHelper.CreateButtonBarItem("上翻", null, BarItemPageUp_ItemClick, ("上翻合约\r\nPage Up"), true);
            this.barItemPageDown = toolBarHelper.CreateButtonBarItem("下翻", null, BarItemPageDown_ItemClick, ("下翻合约\r\nPage Down"));
            barBtnAddBatchOrder = toolBarHelper.CreateButtonBarItem("批量下单", null, barBtnAddBatchOrder_ItemClick, null, true);
            // Batch ordering is shown only for the IsTBSmart build, and the maximise button only
            // when the chart sits in a page.
            barBtnAddBatchOrder.Visible = AppHelper.IsTBSmart;
            this.barButtonMax = toolBarHelper.CreateButtonBarItem("最大化", null, barButtonMax_ItemClick, null);
            this.barButtonMax.PaintStyle = BarItemDrawStype.Image;
            this.barButtonMax.Visible = InPage;
            //制作右边的按钮栏目
            this.menuToolBar.RightItems.Add(this.barButtonMax);
            // Left-to-right order: show-days drop-down, optional term buttons, then paging,
            // session, fixed-coordinate, refresh and linkage items.
            List<BarItemBase> itemBaseList = new List<BarItemBase>() { barDropDownShowDays };
            if (IsShowTermsAndIndexBar)
                itemBaseList.AddRange(new BarItemBase[] { barItemTermM5, barItemTermM15, barItemTermM30, barItemTermD1, barItemTermW1, barItemTerms });
            itemBaseList.AddRange(new BarItemBase[] { barItemPageUp, barItemPageDown, barDropDownItemAll, barItemFixCoordinate, barItemRefresh, barItemGroupID });
            this.menuToolBar.Items.AddRange(itemBaseList);
        }

        private void BarItemGroupID_ItemClick(object sender, BarItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Moves to the previous contract in the current quote list; isNext false means backwards.
        /// </summary>
        private void BarItemPageUp_ItemClick(object sender, BarItemClickEventArgs e)
        {
            NavigateCodeId(ViewModel.CurCodeID, false);

        }

        private void barBtnAddBatchOrder_ItemClick(object sender, BarItemClickEventArgs e)
        {
            this.bbiAddBatchOrder_ItemClick(null, null);
        }

        private void BarItemPageDown_ItemClick(object sender, BarItemClickEventArgs e)
        {
            NavigateCodeId(ViewModel.CurCodeID, true);

        }
        private void barButtonMax_ItemClick(object sender, EventArgs e)
        {
            this.MaximizeOrRestore(this.OutermostBaseUC);
        }
        private void BarItemRefresh_ItemClick(object sender, BarItemClickEventArgs e)
        {
            ViewModel?.Refresh();

        }
        /// <summary>
        /// Reads the day count from the clicked menu item's Tag, falling back to 1 when the sender
        /// is not a menu item or has no Tag.
        /// </summary>
        private void bbiShowDays_ItemClick(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            int number = 1;
            var item = sender as ToolStripMenuItem;
            if (item != null && item.Tag != null)
                number = (int)item.Tag;

            ViewModel.ShowDaysChart(number);
        }

        /// <summary>
        /// Rebuilds the shared menu with the day-count choices and opens it under the drop-down.
        /// </summary>
        private void barBbiShowDays_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            InitShowDaysMenuItem();
            this.menuTerms.Show(this.menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// The period comes from the Tag of either a toolbar button or a more-terms menu item. A
        /// synthetic Enter key is raised through NewKeyDown first, then ChangeTermAction receives
        /// the period; a sender without a Tag raises neither.
        /// </summary>
        private void BarBtnTerm_ItemClick(object sender, EventArgs e)
        {
            object key = null;//周期

            if (sender is ButtonBarItem barButtonTerm)
            {
                key = barButtonTerm.Tag;
            }
            else if (sender is ToolStripMenuItem barTerm)
            {
                key = barTerm.Tag;

            }

            if (key == null)
                return;

            //键盘触发事件
            KeyEventArgs enterKeyArgs = new KeyEventArgs(Keys.Enter);
            this.NewKeyDown?.Invoke(this, enterKeyArgs);
            ChangeTermAction?.Invoke(key);
        }

        public event KeyEventHandler NewKeyDown;
        public event Action<object> ChangeTermAction;

        /// <summary>
        /// Fills the shared menu with extra periods wired to BarBtnTerm_ItemClick and shows it
        /// under the drop-down.
        /// </summary>
        private void barItemTerms_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            ChartHelper.LoadTermSubs(this.menuTerms, new EventHandler(BarBtnTerm_ItemClick), null);
            this.menuTerms.Show(this.menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// The three session items persist across openings, so their Click handler is removed
        /// before being added again to keep exactly one subscription each; otherwise each opening
        /// would add another and one click would switch the session several times.
        /// </summary>
        private void barDropDownTerm_Click(object sender, BarItemClickEventArgs e)
        {
            this.menuTerms.Items.Clear();
            barItemAll.Click -= BiAll_ItemClick;
            barItemDay.Click -= BiAll_ItemClick;
            barItemNight.Click -= BiAll_ItemClick;
            barItemAll.Click += BiAll_ItemClick;
            barItemDay.Click += BiAll_ItemClick;
            barItemNight.Click += BiAll_ItemClick;
            this.menuTerms.Items.Add(barItemAll);
            this.menuTerms.Items.Add(barItemDay);
            this.menuTerms.Items.Add(barItemNight);

            this.menuTerms.Show(this.menuToolBar, e.Item.DropDownLocation);
        }

        /// <summary>
        /// Toggles fixed coordinates and saves the choice to system trade settings.
        /// </summary>
        private void barItemFixCoordinate_ItemClick(object sender, BarItemClickEventArgs e)
        {
            this.FixCoordinate(!this.TradeChart.IsFixCoordinate, true);

        }

        /// <summary>
        /// Session choice from the toolbar menu; the Tag holds the IntradayEnum set in
        /// LoadToolbarItemStatus, and afterwards the toolbar check marks and caption are redrawn.
        /// </summary>
        private void BiAll_ItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null || item.Tag == null)
            {
                return;
            }

            IntradayEnum type = (IntradayEnum)item.Tag;

            ChangeIntradayType(type);
            LoadToolbarItemStatus();

        }
        public void HideCrossHairWindow()
        {
            ChartHelper.HideCrosshairWindow();
            TradeChart.ShowCrossHair = false;
        }

        /// <summary>
        /// Both methods create the trade-details panel on demand and show it; OnlyShowDeals also
        /// sets the deals-only mode passed to that panel.
        /// </summary>
        public void OnlyShowDeals()
        {
            IsOnlyShowDeals = true;
            InitDealDetails(true);
        }

        public void ShowDealDetails()
        {
            IsShowDealDetails = true;
            InitDealDetails(true);
        }

        /// <summary>
        /// 设置窗口标题
        /// </summary>
        /// <param name="bResetIcon">是否重置图标</param>
        public void SetTitle(bool bResetIcon)
        {
            // One day shows a single end date as " [yyyy-MM-dd]"; several days show " [begin -
            // end]" only when both dates are known, otherwise no date suffix. A chart not
            // receiving real-time data gets a history prefix on the title.
            string dateCaption = string.Empty;
            DateTime? endDate = ViewModel.EndDate;
            if (ViewModel.ShowDays == 1)
            {
                if (endDate.HasValue)
                {
                    dateCaption = string.Format(" [{0:yyyy-MM-dd}]", endDate);
                }
            }
            else if (ViewModel.BeginDate.HasValue && endDate.HasValue)
            {
                dateCaption = string.Format(" [{0:yyyy-MM-dd} - {1:yyyy-MM-dd}]", ViewModel.BeginDate, endDate);
            }

            ViewModel.DateCaption = dateCaption;
            string title = (ViewModel.IsRspRealTime ? string.Empty : "历史") + this.Title + dateCaption;
            string iconName = "BriviVik.Common.Resources.nav_06_32";
            Bitmap icon = Resources.nav_06_32;
            this.SetOwnerTitle(bResetIcon, title, iconName, icon);
        }

        /// <summary>
        /// Takes the maximised state from the sending control when it is a BaseUserControl and
        /// updates the maximise button's caption and icon.
        /// </summary>
        private void TimeSharingChart_IsMaximizeChanged(object sender, EventArgs e)
        {
            BaseUserControl baseUC = sender as BaseUserControl;
            if (baseUC != null)
            {
                this.IsMaximize = baseUC.IsMaximize;
            }

            this.SetBarButtonMax();
        }

        private void SetBarButtonMax()
        {
            // Caption, hint and icon switch together between restore and maximise.
            this.barButtonMax.Caption = this.IsMaximize ? "还原" : "最大化";
            this.barButtonMax.Hint = this.barButtonMax.Caption;
            this.barButtonMax.Image = this.IsMaximize ? Resources.restore_16 : Resources.maximize_16;
        }

        /// <summary>
        /// Refreshes toolbar icons and check states from the view model and chart. It also sets the
        /// session items' Tags, which their click handlers need, and hides paging buttons when the
        /// view model has no quote list. It returns early for history charts or before the toolbar
        /// exists.
        /// </summary>
        private void LoadToolbarItemStatus()
        {
            if (ViewModel == null || AsHistory || this.barDropDownShowDays == null)
            {
                return;
            }
            this.barDropDownShowDays.Image = Resources.bar_showdays_16;
            this.barItemTermM5.Image = Resources.nav_icon_km5_16;
            this.barItemTermM15.Image = Resources.nav_icon_km15_16;
            this.barItemTermM30.Image = Resources.nav_icon_km30_16;
            this.barItemTermD1.Image = Resources.nav_icon_kd1_16;
            this.barItemTermW1.Image = Resources.nav_icon_kw1_16;
            this.barItemTerms.Image = Resources.nav_icon_kterms_16;
            this.barDropDownItemAll.Image = Resources.nav_icon_ts_night_16;

            this.barItemAll.Checked = ViewModel.SelectedIntradayType == IntradayEnum.ALL;
            this.barItemAll.Tag = IntradayEnum.ALL;
            this.barItemDay.Checked = ViewModel.SelectedIntradayType == IntradayEnum.DAY;
            this.barItemDay.Tag = IntradayEnum.DAY;
            this.barItemNight.Checked = ViewModel.SelectedIntradayType == IntradayEnum.NIGHT;
            this.barItemNight.Tag = IntradayEnum.NIGHT;
            this.barItemFixCoordinate.Checked = this.TradeChart.IsFixCoordinate;
            this.barItemFixCoordinate.Image = Resources.nav_icon_fixed_16;
            this.barBtnAddBatchOrder.Image = Resources.nav_icon_batch_order_16;
            this.barItemRefresh.Image = Resources.nav_icon_krefresh_16;
            this.barItemGroupID.Image = Resources.nav_icon_group_16;
            ClientHelper.InitGroupIDControl(this.barItemGroupID, this.ViewModel);
            this.SetBarButtonMax();
            InitShowDaysMenuItem();
            this.barItemPageUp.Image = Resources.arrow_up_01_16;
            this.barItemPageDown.Image = Resources.arrow_down_01_16;
            bool CanShowNextKlineButton = !ViewModel.NoQuotesList;
            barItemPageUp.Visible = CanShowNextKlineButton;
            barItemPageDown.Visible = CanShowNextKlineButton;
        }

        /// <summary>
        /// Builds day-count entries 1 to ShowDaysMax: "当日分时图" for 1, then a separator, then one
        /// entry per day from 2 to 10, each carrying its count in Tag and checked when it equals
        /// the current ShowDays (1 when there is no view model).
        /// </summary>
        private void InitShowDaysMenuItem()
        {
            var showDays = ViewModel != null ? ViewModel.ShowDays : 1;
            menuTerms.Items.Clear();
            ToolStripMenuItem barItemCurDay = new ToolStripMenuItem() { Name = "bciiCurDay", Text = "当日分时图", Tag = 1 };
            if (showDays == 1)
            {
                barItemCurDay.Checked = true;
            }
            barItemCurDay.Click += bbiShowDays_ItemClick;
            menuTerms.Items.Add(barItemCurDay);
            menuTerms.Items.Add(new ToolStripSeparator());
            for (int day = 2; day <= ShowDaysMax; day++)
            {
                var barItemDayNItem = new ToolStripMenuItem() { Name = $"bciLateLy{day}", Text = $"最近{day}日", Tag = day };
                if (showDays == day)
                {
                    barItemDayNItem.Checked = true;
                }
                barItemDayNItem.Click += bbiShowDays_ItemClick;
                menuTerms.Items.Add(barItemDayNItem);
            }
        }
        //bar菜单排布方式
        private void MenuToolBar_SizeChanged(object sender, EventArgs e)
        {
            AdjustToolBar();
        }

        /// <summary>
        /// Reacts to toolbar width one tier per size change. When too narrow for all fixed items,
        /// it first hides the 15/30-minute buttons; if they are already hidden and the width is
        /// below the smaller set's width, it hides the 5-minute, daily and weekly buttons,
        /// otherwise it shows them. When wide enough, it restores the 15/30-minute pair first, then
        /// the others. Widths sum the listed items' Bound widths.
        /// </summary>
        private void AdjustToolBar()
        {
            void SetSomeTermItem(bool visible, bool isSmall)
            {
                if (isSmall)
                {
                    this.barItemTermM5.Visible = visible;
                    this.barItemTermD1.Visible = visible;
                    this.barItemTermW1.Visible = visible;
                }
                else
                {
                    this.barItemTermM15.Visible = visible;
                    this.barItemTermM30.Visible = visible;
                }
                this.menuToolBar.Invalidate();
            }

            // Nothing to lay out for history charts (no items) or while the toolbar is hidden.
            if (this.barItemTerms == null || !this.menuToolBar.Visible)
                return;
            if (this.menuToolBar.Width < GetBarItemsWidth())
            {
                if (this.barItemTermM15.Visible)
                {
                    SetSomeTermItem(false, false);
                }
                else
                {
                    if (this.menuToolBar.Width < GetBarItemsWidth(true))
                    {
                        SetSomeTermItem(false, true);
                    }
                    else
                    {
                        SetSomeTermItem(true, true);
                    }
                }
            }
            else
            {
                //布局变小  可以成3:4
                if (!this.barItemTermM15.Visible)
                {
                    SetSomeTermItem(true, false);
                }
                else
                {
                    if (!this.barItemTermM5.Visible)
                    {
                        SetSomeTermItem(true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the bounds of the items that must fit: the full set, or with isSmall the set
        /// without the 15 and 30 minute buttons.
        /// </summary>
        private int GetBarItemsWidth(bool isSmall = false)
        {
            return GetFixedDisplayItems().Sum(x => x.Bound.Width);
            List<BarItemBase> GetFixedDisplayItems()
            {
                if (!isSmall)
                    return new List<BarItemBase>() { this.barDropDownShowDays, this.barItemTermM5, this.barItemTermM15, this.barItemTermM30, this.barItemTermD1, this.barItemTermW1, this.barItemTerms, this.barDropDownItemAll };
                else
                    return new List<BarItemBase>() { this.barDropDownShowDays, this.barItemTermM5, this.barItemTermD1, this.barItemTermW1, this.barItemTerms, this.barDropDownItemAll };
            }
        }
        #region -- 主题

        /// <summary>
        /// 设置主题
        /// </summary>
        /// <param name="themeType">主题</param>
        public override void SetTheme(ThemeType themeType)
        {
            // Default and Dark use identical palettes; White is the light palette. An unknown
            // theme leaves the previous colours and still restyles everything below.
            switch (themeType)
            {
                case ThemeType.Default:
                    this.ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                    this.ComBackColor = Color.FromArgb(7, 7, 7);
                    this.ComTabColor = Color.FromArgb(35, 35, 35);
                    this.ComBorderColor = Color.FromArgb(60, 60, 60);
                    this.ComForeColor = Color.FromArgb(165, 165, 165);
                    this.ComSelectedTextColor = Color.FromArgb(255, 255, 255);
                    this.ComHoverBackColor = Color.FromArgb(48, 48, 48);
                    this.ComHoverForeColor = Color.FromArgb(204, 204, 204);
                    this.ComFocusBackColor = Color.FromArgb(69, 69, 69);
                    break;
                case ThemeType.White:
                    this.ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                    this.ComBackColor = Color.FromArgb(238, 238, 238);
                    this.ComTabColor = Color.FromArgb(221, 221, 221);
                    this.ComBorderColor = Color.FromArgb(160, 160, 160);
                    this.ComForeColor = Color.FromArgb(102, 102, 102);
                    this.ComSelectedTextColor = Color.FromArgb(51, 51, 51);
                    this.ComHoverBackColor = Color.FromArgb(187, 187, 187);
                    this.ComHoverForeColor = Color.FromArgb(0, 0, 0);
                    this.ComFocusBackColor = Color.FromArgb(187, 187, 187);
                    break;
                case ThemeType.Dark:
                    this.ComItemCheckedForeColor = Color.FromArgb(234, 85, 4);
                    this.ComBackColor = Color.FromArgb(7, 7, 7);
                    this.ComTabColor = Color.FromArgb(35, 35, 35);
                    this.ComBorderColor = Color.FromArgb(60, 60, 60);
                    this.ComForeColor = Color.FromArgb(165, 165, 165);
                    this.ComSelectedTextColor = Color.FromArgb(255, 255, 255);
                    this.ComHoverBackColor = Color.FromArgb(48, 48, 48);
                    this.ComHoverForeColor = Color.FromArgb(204, 204, 204);
                    this.ComFocusBackColor = Color.FromArgb(69, 69, 69);
                    break;
            }

            SetToolBarTheme();
            SetTitleBarTheme();
            SetChartTheme(themeType);

            this.dealDetails?.SetTheme(themeType);
            SetTooltipTheme(themeType);

            this.timeSharingIndexBar?.SetTheme(themeType);
        }

        /// <summary>
        /// Styles the toolbar from the Com* palette. SetBaseBarStyle runs first because child items
        /// and the overflow button copy the toolbar's BackColor, so calling them in another order
        /// would give them the old background. Child items are styled recursively through nested
        /// Items.
        /// </summary>
        private void SetToolBarTheme()
        {
            void SetChildItemsStyle(TBToolBar menuToolBar, IEnumerable<BarItemBase> childItems)
            {
                var barBackColor = menuToolBar.BackColor;
                if (childItems != null && childItems.Count() > 0)
                {
                    foreach (BarItemBase childItem in childItems)
                    {
                        childItem.BackColor = barBackColor;
                        childItem.ForeColor = ComForeColor;
                        childItem.HoverBackColor = ComHoverBackColor;
                        childItem.HoverForeColor = ComHoverForeColor;
                        childItem.PressBackColor = barBackColor;
                        childItem.PressForeColor = menuToolBar.CheckedForeColor;
                        childItem.BorderColor = ComBorderColor;

                        // Recurses so items inside drop-downs get the same colours as top-level
                        // ones.
                        SetChildItemsStyle(menuToolBar, childItem.Items);
                    }
                }
            }

            void SetBaseBarStyle(LanroVik.ExtendToolBar.BarBase menuToolBar)
            {
                if (menuToolBar == null)
                {
                    return;
                }

                menuToolBar.BackColor = ComBackColor;
                menuToolBar.BorderColor = ComBorderColor;
                menuToolBar.CheckedForeColor = ComItemCheckedForeColor;
                menuToolBar.CheckedBorderColor = ComItemCheckedForeColor;
                menuToolBar.BorderWidth = 0;
            }

            void SetItemsStyle(TBToolBar menuToolBar)
            {
                if (menuToolBar == null)
                {
                    return;
                }

                SetChildItemsStyle(menuToolBar, menuToolBar.Items);
                SetChildItemsStyle(menuToolBar, menuToolBar.RightItems);
            }

            void SetBarMorBarItemStyle(TBToolBar menuToolBar)
            {
                if (menuToolBar == null)
                {
                    return;
                }

                menuToolBar.MoreBarItems.BackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.ForeColor = ComForeColor;
                menuToolBar.MoreBarItems.HoverBackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.HoverForeColor = ComForeColor;
                menuToolBar.MoreBarItems.PressBackColor = menuToolBar.BackColor;
                menuToolBar.MoreBarItems.PressForeColor = ComForeColor;
                menuToolBar.MoreBarItems.BorderColor = ComBorderColor;
            }

            SetBaseBarStyle(menuToolBar);
            SetItemsStyle(menuToolBar);
            SetBarMorBarItemStyle(menuToolBar);

         
        }

        private void SetTitleBarTheme()
        {
        }

        /// <summary>
        /// 设置主图背景图
        /// </summary>
        /// <param name="themeType">主题</param>
        private void SetChartTheme(ThemeType themeType)
        {
            // Line colours are set before TradeChart.SetTheme, which applies the chart's own theme
            // afterwards.
            SetMainShapeTheme(themeType);
            SetSubShapeTheme(themeType);
            TradeChart.SetTheme(themeType);
        }

        /// <summary>
        /// Shape names shared by setup, tick updates, filling, themes and the volume type switch;
        /// renaming one in only some places would disconnect those steps.
        /// </summary>
        private const string PriceShapeName = "price";
        private const string AvgPriceShapeName = "avgPrice";
        private const string TradeVolumeShapeName = "tradeVolume";
        private const string TradeVolumeColorFlag = "tradeVolumecfFlag";
        private const string OpenIntShapeName = "openInt";

        /// <summary>
        /// Sets price and average line colours: white and yellow on Default and Dark, dark grey and
        /// orange on White.
        /// </summary>
        public void SetMainShapeTheme(ThemeType themeType)
        {
            Color shapeColor = Color.White;
            Color avgShapeColor = Color.Yellow;
            switch (themeType)
            {
                case ThemeType.Dark:
                    shapeColor = Color.White;
                    avgShapeColor = Color.Yellow;
                    break;
                case ThemeType.Default:
                    shapeColor = Color.White;
                    avgShapeColor = Color.Yellow;
                    break;
                case ThemeType.White:
                    shapeColor = Color.FromArgb(51, 51, 51);
                    avgShapeColor = Color.FromArgb(254, 143, 0);
                    break;
            }

            TradeChart.SetLine(PriceShapeName, shapeColor, 1, LineType.Line, ELineStyle.LineType_Solid);
            TradeChart.SetLine(AvgPriceShapeName, avgShapeColor, 1, LineType.Line, ELineStyle.LineType_Solid);
        }

        /// <summary>
        /// Colours the open-interest line and axis labels, orange on White and yellow otherwise.
        /// Futures have both volume and open-interest labels; other contracts only have the
        /// open-interest label key, which labels their single bar. It returns before the volume
        /// pane exists.
        /// </summary>
        public void SetSubShapeTheme(ThemeType themeType)
        {
            if (volumeDiv == null)
            {
                return;
            }

            Color shapeColor = Color.Yellow;
            if (themeType == ThemeType.White)
            {
                shapeColor = Color.FromArgb(254, 143, 0);
            }
            else
            {
                shapeColor = Color.Yellow;
            }

            if (ViewModel != null && ViewModel.CurCodeID.IsFutureContract())
            {
                TradeChart.SetLine(OpenIntShapeName, shapeColor, 1, LineType.Line, ELineStyle.LineType_Solid);
                var shapeBs = TradeChart.GetShape(TradeVolumeShapeName);
                if (shapeBs != null)
                {
                    var zorder = shapeBs.ZOrder;
                }

                if (volumeDiv.AxesLabels.ContainsKey(VolumeLineKey))
                {
                    volumeDiv.AxesLabels[VolumeLineKey].FillColor = shapeColor;
                }

                if (volumeDiv.AxesLabels.ContainsKey(OpenIntLineKey))
                {
                    volumeDiv.AxesLabels[OpenIntLineKey].FillColor = shapeColor;
                }
            }
            else
            {
                if (volumeDiv.AxesLabels.ContainsKey(OpenIntLineKey))
                {
                    volumeDiv.AxesLabels[OpenIntLineKey].FillColor = shapeColor;
                }
            }
        }

        /// <summary>
        /// hint面板主题设置
        /// </summary>
        /// <param name="themeType"></param>
        private void SetTooltipTheme(ThemeType themeType)
        {
            // The chart panel background follows the theme even when the tooltip panel has not
            // been created yet.
            pTradeChart.BackColor = ThemeColors.GetBackColor2(themeType);
            if (toolTipPanel != null)
            {
                toolTipPanel.LineColor = TradeChart.ScaleProvider.ScaleColor;
                toolTipPanel?.SetTheme(themeType);
            }
        }
        #endregion
        #region -- 定时器事件
        /// <summary>
        /// 开启定时器
        /// </summary>
        private void StartUpdate()
        {
            timer = new Timer() { Interval = 50 };
            timer.Tick += Timer_Tick;
            timer.Start();

            ViewModel.ResetAction = () => updateQueue.Enqueue(new UpdateData(UpdateEvent.Reset, Reset));
            ViewModel.OnTimeSalesInitAction = (centerPrice, timeAxiList) => updateQueue.Enqueue(new UpdateData(centerPrice, timeAxiList, InitChartTimeSales));
            ViewModel.OnTimeSalesAction = (timeSaleDatas) => updateQueue.Enqueue(new UpdateData(timeSaleDatas, OnTimeSales));
        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        /// <param name="sender">Timer</param>
        /// <param name="e">事件参数</param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // After cleanup the timer stops itself and the queue is left undrained.
            if (IsCleared)
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }

                return;
            }

            // Runs every queued update in FIFO order on the UI thread, so an axis initialisation
            // queued before a sales batch is applied first.
            while (updateQueue.TryDequeue(out IUpdateTimeSharingChart updateData))
            {
                updateData.UpdateChart();
            }

            this.RefreshIndexData();
        }

        /// <summary>
        /// Returns without effect before the handle exists or after disposal; from another thread
        /// it blocks on Invoke and reruns itself on the UI thread.
        /// </summary>
        public void ClearChartData()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                this.Invoke((Action)delegate { ClearChartData(); });
                return;
            }

            TradeChart.ClearGraph(false);
        }
        #endregion

        public KChartGraphUserControl KChartGraph { get; set; }

        /// <summary>
        /// A chart hosted by a KChartGraph is treated as a history chart: no toolbar, no side
        /// button, no index bar, and Up/Down day stepping is disabled.
        /// </summary>
        public bool AsHistory => KChartGraph != null;

        #region ITimeSharingChart 成员

        public TradeChart TradeChart { get; private set; }

        public bool IsOnlyShowDeals { get; set; } = false;

        /// <summary>
        /// Typed view over the base class's ViewModel; returns null when the base holds another
        /// type.
        /// </summary>
        public TimeSharingChartViewModel ViewModel
        {
            get { return base.ViewModel as TimeSharingChartViewModel; }
            set { base.ViewModel = value; }
        }
        #endregion

        #region 自测试方法
        string curDcChartName = string.Empty;

        #endregion

        #region -- 会影响事件执行的按键
        /// <summary>
        /// Last key and press time, used by TimeSharingChart_KeyDown to drop repeats of the same
        /// key within the system repeat interval.
        /// </summary>
        private Keys lastPressKeyCode;
        private DateTime lastPressKeyTime;

        /// <summary>
        /// Posted asynchronously when called off the UI thread; ignored before the handle exists or
        /// after disposal.
        /// </summary>
        public void ChangeCode(NativeCodeID codeID)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                this.BeginInvoke((Action)(() => ChangeCode(codeID)));
                return;
            }

            if (ViewModel != null)
            {
                ViewModel.ChangeCodeIDExecute(codeID);
            }
        }

        #endregion


        /// <summary>
        /// Setup runs only when the control-loaded flag is not already set. InitToolBars comes
        /// before StartUpdate so the chart and panels exist when queued updates run. Workspace
        /// settings load only outside a page. The side panel is built now when the form is not an
        /// MDI child; otherwise only its visibility is set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            InitToolBars();

            StartUpdate();

            if (!InPage)
            {
                InitDefaultSetting();
            }

            var isMdiChild = this.Form != null && !this.Form.IsMdiChild;
            if (isMdiChild)
            {
                InitDealDetails(IsShowDealDetails);
            }
            else
            {
                pDealDetails.Visible = IsShowDealDetails;
            }

            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);

            ResetContextMenu();

            this.IsMaximizeChanged += TimeSharingChart_IsMaximizeChanged;
        }

        /// <summary>
        /// Adds the chart, tooltip panel, optional index bar and toolbar to the chart panel, then
        /// reparents the side toggle button onto the chart so it is drawn over it, with a
        /// DPI-scaled 12 by 32 size. Layout is suspended while controls are added.
        /// </summary>
        private void InitToolBars()
        {
            this.SuspendLayout();

            pTradeChart.Controls.Add(this.TradeChart);

            toolTipPanel = new TsToolTipPanel();
            toolTipPanel.ViewModel = ViewModel;
            toolTipPanel.Height = Win32Helper.GetDpiAwareY(20);
            toolTipPanel.Dock = DockStyle.Top;
            toolTipPanel.LineColor = TradeChart.ScaleProvider.ScaleColor;
            toolTipPanel.PanelBtnClickEvent += ToolTipPanel_PanlBtnClickEvent;
            pTradeChart.Controls.Add(toolTipPanel);

            // The index bar is left out for IsCydaVik builds, history charts and when terms and
            // the index bar are turned off.
            if (!AppHelper.IsCydaVik && !AsHistory && IsShowTermsAndIndexBar)
            {
                timeSharingIndexBar = new TimeSharingIndexBarUC(this);
                pTradeChart.Controls.Add(timeSharingIndexBar);
            }
            InitMenuToolBar();

            buttonRight.Size = Win32Helper.DpiSize(12, 32);
            buttonRight.Parent = this.TradeChart;
            buttonRight.Visible = !AsHistory;
            // Keeps an arrow cursor over the toggle button instead of the chart's cursor.
            buttonRight.MouseMove += (o, ae) =>
            {
                Cursor = Cursors.Arrow;
            };

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 行情标记的弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolTipPanel_PanlBtnClickEvent(object sender, EventArgs e)
        {
            var status = sender as DrawItem;
            if (status == null || status.Tag == null)
            {
                return;
            }

            IntradayEnum type = (IntradayEnum)status.Tag;
            ChangeIntradayType(type);
        }
        /// <summary>
        /// 转换交易时段类型。
        /// Swicth between day, night or all session.
        /// </summary>
        /// <param name="intraday">交易时段类型 Trading session</param>
        //转换交易时段
        private void ChangeIntradayType(IntradayEnum intraday)
        {
            void SetIntradayText()
            {
                switch (ViewModel.SelectedIntradayType)
                {
                    case IntradayEnum.ALL:
                        this.barDropDownItemAll.Caption = "全部";
                        break;
                    case IntradayEnum.DAY:
                        this.barDropDownItemAll.Caption = "白盘";
                        break;
                    case IntradayEnum.NIGHT:
                        this.barDropDownItemAll.Caption = "夜盘";
                        break;
                }
                this.menuToolBar.Refresh();
            }

            ViewModel.ChangeIntradayType(intraday);
            toolTipPanel?.SelectedIntradayType();
            SetIntradayText();
            TradeChart.Focus();
        }

        private void ChangeQuoteFlagType(NativeQuoteFlagType quoteFlagType)
        {
            ViewModel.ChangeQuoteFlagType(quoteFlagType);
            TradeChart.Focus();
        }

        /// <summary>
        /// Centres the toggle button vertically on this control's height, e.g. a height of 600 and
        /// a 32-pixel button give Top = 284.
        /// </summary>
        private void TimeSharingChart_SizeChanged(object sender, EventArgs e)
        {
            buttonRight.Top = (Height - buttonRight.Height) / 2;
        }

        /// <summary>
        /// Creates the trade-details view on first use, links its view model under this chart's
        /// view model and sizes the side panel to its header width. It then sets visibility, the
        /// arrow text ("&gt;" hides, "&lt;" shows) and the Alt+D tooltip. The flag starts true and
        /// is set false only on the call that creates the view, and SetIsVisible receives it or
        /// InPage.
        /// </summary>
        private void InitDealDetails(bool showDealDetails)
        {
            bool isFirstCreate = true;

            if (dealDetails == null && ViewModel != null)
            {
                dealDetails = new DealDetails(this.ViewModel.CurCodeID);
                dealDetails.ViewModel.SetParentViewModel(ViewModel);
                dealDetails.ViewModel.IsLoadSubscribe = false;
                ViewModel.SubGangedViewModelList.Add(dealDetails.ViewModel);
                dealDetails.Dock = DockStyle.Fill;
                //首次进来默认打开盘口明细视图
                pDealDetails.Width = dealDetails.HeadWidth;
                pDealDetails.Controls.Add(dealDetails);
                dealDetails.KeyDown += TimeSharingChart_KeyDown;

                isFirstCreate = false;
            }

            dealDetails.IsOnlyShowDeals = IsOnlyShowDeals;
            pDealDetails.Visible = showDealDetails;

            buttonRight.Text = pDealDetails.Visible ? ">" : "<";
            toolTip.SetToolTip(buttonRight, pDealDetails.Visible ? "隐藏盘口明细(Alt + D)" : "显示盘口明细(Alt + D)");
            TradeChart.Focus();
            dealDetails.ViewModel.SetIsVisible(showDealDetails, isFirstCreate || InPage);
        }
        /// <summary>
        /// 显示隐藏盘口
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void buttonRight_Click(object sender, EventArgs e)
        {
            this.InitDealDetails(!this.pDealDetails.Visible);
        }

        /// <summary>
        /// Drops a repeat of the same key arriving within SysGlobals.KeyRepeatTime of the previous
        /// event. Time and key are recorded even for dropped events, so a held key stays suppressed
        /// while repeats keep coming inside that window. Keys not marked handled are passed on
        /// through NewKeyDown, including the Ctrl and Alt shortcuts that act here without setting
        /// the flag.
        /// </summary>
        private void TimeSharingChart_KeyDown(object sender, KeyEventArgs e)
        {
            bool ignoreKey = false;
            if (e.KeyCode == lastPressKeyCode)
            {
                ignoreKey = DateTime.Now.Subtract(lastPressKeyTime) < SysGlobals.KeyRepeatTime;
            }
            else
            {
                ignoreKey = false;
            }
            lastPressKeyCode = e.KeyCode;
            lastPressKeyTime = DateTime.Now;
            if (ignoreKey)
            {
                return;
            }
            bool isHandleKeyBoard = false;
            // Page Up/Down without modifiers step through the quote list.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.PageUp)
            {
                NavigateCodeId(ViewModel.CurCodeID, false);
                isHandleKeyBoard = true;
            }
            else if (e.Modifiers == Keys.None && e.KeyCode == Keys.PageDown)
            {
                NavigateCodeId(ViewModel.CurCodeID, true);
                isHandleKeyBoard = true;
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Q)
            {
                ChangeIntradayType(IntradayEnum.ALL);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.W)
            {

                ChangeIntradayType(IntradayEnum.DAY);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.E)
            {
                ChangeIntradayType(IntradayEnum.NIGHT);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.D)
            {
                InitDealDetails(!pDealDetails.Visible);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.F)
            {
                // Alt+F toggles the volume pane and keeps the saved setting in step.
                if (setting != null)
                {
                    setting.ShowVolume = !volumeDiv.IsVisible;
                }

                ShowVolume(!volumeDiv.IsVisible);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.G)
            {
                FixCoordinate(!this.TradeChart.IsFixCoordinate, true);
                LoadToolbarItemStatus();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.M)
            {
                ShowQuotesMarks();
                e.Handled = true;
            }
            else if ((e.Modifiers == Keys.Control || e.Modifiers == Keys.Alt)
                && ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
                || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)))
            {
                SetCodeMark(e.KeyCode, e.Modifiers == Keys.Alt);
                toolTipPanel?.Invalidate();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Left)
            {
                NavigateTimeSale(true);//历史分时切换上一天
                isHandleKeyBoard = true;
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Right)
            {
                NavigateTimeSale(false);
                isHandleKeyBoard = true;
            }
            else if (e.KeyCode == Keys.Up && !AsHistory)
            {
                ShowFrontBackDay(-1);
            }
            else if (e.KeyCode == Keys.Down && !AsHistory)
            {
                ShowFrontBackDay(1);
            }
            else if (e.KeyCode == Keys.Delete)//删除自选行情
            {
                DelFromCustomQuote();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (TradeChart.ShowCrossHair)
                {
                    HideCrossHairWindow();
                    isHandleKeyBoard = true;
                }
                else if ((Form != null) && !Form.IsMdiChild)
                {
                    Form?.Close();
                    isHandleKeyBoard = true;
                }
            }
            else
            {
                // Any other key may open the goods search; the helper reports whether it consumed
                // the key.
                isHandleKeyBoard = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted);
            }

            e.Handled = isHandleKeyBoard;
            if (!isHandleKeyBoard)
            {
                NewKeyDown?.Invoke(this, e);
            }
        }


        public void TimeSharingChart_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted);
        }

        /// <summary>
        /// Form-level keys reach the chart handler only when nothing else handled them.
        /// </summary>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            if (!e.Handled)
            {
                this.TimeSharingChart_KeyDown(this, e);
                base.OnFormKeyDown(e);
            }
        }

        /// <summary>
        /// 切换历史分时 切换上一天或者下一天
        /// </summary>
        /// <param name="isBack"></param>
        private void NavigateTimeSale(bool isBack)
        {
            // Steps the history date back or forward one day from the current navigate time.
            ViewModel.NavigateTimeSaleByTime(isBack ? -1 : 1, ViewModel.NavigateTime);
        }

        /// <summary>
        /// Maps digit keys to mark slots using the enum values: Keys.D5 is 53 and Keys.D0 is 48,
        /// NumPad5 is 101 and NumPad0 is 96, so either gives |53-48| = 5 or |101-96| = 5. The 0
        /// keys give 0, which is mapped to slot 10. A mark is set as "*" and cleared with an empty
        /// string.
        /// </summary>
        private void SetCodeMark(Keys keyCode, bool isClear)
        {
            int index = Math.Min(Math.Abs((int)keyCode - (int)Keys.D0), Math.Abs((int)keyCode - (int)Keys.NumPad0));
            if (index == 0)
                index = ShowDaysMax;
            CodeMarkHelper.SetCodeMarkContent(ViewModel.CurCodeID.id, index, isClear ? "" : "*");
        }

        /// <summary>
        /// Keys pressed while the chart has focus go through the same handler as the control's own
        /// key events.
        /// </summary>
        private void TradeChart_KeyDown(object sender, KeyEventArgs e)
        {
            TimeSharingChart_KeyDown(this, e);
        }

        /// <summary>
        /// Switches to the first inserted goods item and sends the new code to the linked K-line
        /// chart; an empty result is ignored.
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems == null || e.InsertGoodsItems.Count < 1)
                return;

            var codeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
            ViewModel.ChangeCodeIDExecute(codeID);
            ViewModel.SendKlineCodeId(codeID);

        }
        /// <summary>
        /// 图表鼠标点击
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void TradeChart_ChartMouseUp(object sender, SELREREX.TradeChart.Common.ChartMouseUpEventArgs e)
        {
            // Only the right button opens the menu, at the click point converted to screen
            // coordinates.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.ShowContextMenu(this.PointToScreen(e.Location));
            }
        }
        /// <summary>
        /// 向前一天或者下一天
        /// </summary>
        /// <param name="day">天数</param>
        private void ShowFrontBackDay(int day)
        {
            if (ViewModel == null)
            {
                return;
            }

            int show_day = ViewModel.ShowDays + day;
            if (show_day > ShowDaysMax || show_day < ShowDaysMin)
            {
                return;
            }
            ViewModel.ShowDays += day;
            ViewModel.ShowDaysChart(ViewModel.ShowDays);
        }

        /// <summary>
        /// Rebuilds the full context menu from current state: history navigation, session range,
        /// price adjustment, trade details, volume options, fixed coordinates, order and pattern
        /// entries, commodity and calculator tools, custom quote lists, marks, pop-out and
        /// maximise. Layout is suspended while items are added.
        /// </summary>
        private void ResetContextMenu()
        {
            if (ViewModel == null)
            {
                return;
            }

            popupMenu.SuspendLayout();
            popupMenu.Items.Clear();

            InitHistoryTimeSaleMenuItem();
            var dataRangeItem = new ToolStripMenuItem()
            {
                Name = "bbiDataRange",
                Text = "数据范围",
            };

            var itemAll = new ToolStripMenuItem()
            {
                Name = "bciAll",
                Text = "全部",
                ShortcutKeyDisplayString = "Ctrl + Q",
                Checked = this.ViewModel.SelectedIntradayType == IntradayEnum.ALL,
                Tag = IntradayEnum.ALL
            };
            itemAll.Click += BciAll_ItemClick;
            dataRangeItem.DropDownItems.Add(itemAll);

            var itemDay = new ToolStripMenuItem()
            {
                Name = "bciDay",
                Text = "日盘",
                ShortcutKeyDisplayString = "Ctrl + W",
                Checked = this.ViewModel.SelectedIntradayType == IntradayEnum.DAY,
                Tag = IntradayEnum.DAY
            };
            itemDay.Click += BciAll_ItemClick;
            dataRangeItem.DropDownItems.Add(itemDay);

            var itemNight = new ToolStripMenuItem()
            {
                Name = "bciNight",
                Text = "夜盘",
                ShortcutKeyDisplayString = "Ctrl + E",
                Checked = this.ViewModel.SelectedIntradayType == IntradayEnum.NIGHT,
                Tag = IntradayEnum.NIGHT
            };
            itemNight.Click += BciAll_ItemClick;
            dataRangeItem.DropDownItems.Add(itemNight);
            this.popupMenu.Items.Add(dataRangeItem);

            var quoteFlagMenuItem = new ToolStripMenuItem()
            {
                Name = "bbiQuoteFlag",
                Text = "复权方式",
            };

            var quoteFlagItemNone = new ToolStripMenuItem()
            {
                Name = "bciNone",
                Text = "不复权",
                Checked = ViewModel.QuoteFlagType == NativeQuoteFlagType.QUOTEFLAG_NONE,
                Tag = NativeQuoteFlagType.QUOTEFLAG_NONE
            };
            quoteFlagItemNone.Click += BciQuoteFlag_ItemClick;
            quoteFlagMenuItem.DropDownItems.Add(quoteFlagItemNone);

            var quoteFlagItemBackWard = new ToolStripMenuItem()
            {
                Name = "bciBackWard",
                Text = "后复权",
                Checked = ViewModel.QuoteFlagType == NativeQuoteFlagType.QUOTEFLAG_ROLLOVER_BACKWARD,
                Tag = NativeQuoteFlagType.QUOTEFLAG_ROLLOVER_BACKWARD
            };
            quoteFlagItemBackWard.Click += BciQuoteFlag_ItemClick;
            quoteFlagMenuItem.DropDownItems.Add(quoteFlagItemBackWard);
            popupMenu.Items.Add(quoteFlagMenuItem);

            var dealDetailsItem = new ToolStripMenuItem()
            {
                Name = "bbiShowDealDetails",
                Text = "显示盘口",
                ImageIndex = 1
            };
            // Checked when the side panel is visible; the click toggles it through the same path
            // as the arrow button.
            dealDetailsItem.Checked = pDealDetails != null && pDealDetails.Visible ? true : false;
            dealDetailsItem.ShortcutKeyDisplayString = "Alt + D";
            dealDetailsItem.Click += delegate
            {
                buttonRight_Click(null, null);
                LoadToolbarItemStatus();
            };
            popupMenu.Items.Add(new ToolStripSeparator());
            popupMenu.Items.Add(dealDetailsItem);

            LoadVolumeTypes();

            var isFixCoordinateItem = new ToolStripMenuItem()
            {
                Name = "bbiIsFixCoordinate",
                Text = "固定坐标",
                ImageIndex = 1,
                Checked = this.TradeChart.IsFixCoordinate
            };
            isFixCoordinateItem.ShortcutKeyDisplayString = "Alt + G";
            isFixCoordinateItem.Click += delegate
            {
                FixCoordinate(!TradeChart.IsFixCoordinate, true);
                LoadToolbarItemStatus();
            };
            popupMenu.Items.Add(isFixCoordinateItem);
            popupMenu.Items.Add(new ToolStripSeparator());

            var showPlaceOrderItem = new ToolStripMenuItem()
            {
                Name = "bbiShowPlaceOrder",
                Text = "交易师",
                ImageIndex = 1
            };
            showPlaceOrderItem.Click += delegate { ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this, ViewModel.CurCodeID); };
            popupMenu.Items.Add(showPlaceOrderItem);

            // The pattern submenu replaces the single "模式运行" item when patterns exist; without
            // patterns the single item opens the window with no pattern.
            if (!LoadCustomPatternMenuItem())
            {
                var showModePlaceOrderItem = new ToolStripMenuItem()
                {
                    Name = "bbiShowModePlaceOrder",
                    Text = "模式运行"
                };
                showModePlaceOrderItem.Click += delegate { ShowModelPlaceOrder(null); };
                popupMenu.Items.Add(showModePlaceOrderItem);
            }


            if (AppHelper.IsTBSmart)
            {
                var barBtnAddBatchOrder = new ToolStripMenuItem()
                {
                    Name = "bbiAddBatchOrder",
                    Text = "批量下单",
                    ImageIndex = 1
                };
                barBtnAddBatchOrder.Click += bbiAddBatchOrder_ItemClick;
                popupMenu.Items.Add(barBtnAddBatchOrder);//选择添加批量合约
            }

            var commoditySettingItem = new ToolStripMenuItem()
            {
                Name = "bbiCommoditySetting",
                Text = "商品属性",
                ImageIndex = 1
            };
            commoditySettingItem.Click += bbiCommoditySetting_ItemClick;
            popupMenu.Items.Add(new ToolStripSeparator());
            popupMenu.Items.Add(commoditySettingItem);

            var calculatorItem = new ToolStripMenuItem()
            {
                Name = "bbiCalculator",
                Text = "头寸计算",
                ImageIndex = 1,
            };
            calculatorItem.Click += bbiCalculator_ItemClick;
            popupMenu.Items.Add(calculatorItem);



            LoadCustomQuoteMenuItem();

            var codeMarkItem = new ToolStripMenuItem()
            {
                Name = "bbiBtnCodeMark",
                Text = "行情标记"
            };
            codeMarkItem.ShortcutKeyDisplayString = "Alt + M";
            codeMarkItem.Click += BbiBtnCodeMark_ItemClick;

            popupMenu.Items.Add(codeMarkItem);

            // Shortcut hints for pop-out and maximise are hidden when IsHideMenuShortcutKey is
            // set.
            var zoomItem = new ToolStripMenuItem()
            {
                Name = "bbiZoomWindow",
                Text = "弹出窗口",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F3"
            };
            zoomItem.Click += delegate { ViewModel.ZoomWindowCmd.Execute(null); };
            popupMenu.Items.Add(new ToolStripSeparator());
            popupMenu.Items.Add(zoomItem);

            var maxItem = new ToolStripMenuItem()
            {
                Name = "bbiMax",
                Text = this.IsMaximize ? "还原" : "最大化",
                ShortcutKeyDisplayString = IsHideMenuShortcutKey ? null : "F2"
            };
            maxItem.Click += barButtonMax_ItemClick;
            popupMenu.Items.Add(maxItem);
            popupMenu.ResumeLayout();
        }

        /// <summary>
        /// Adds a submenu with one item per K-chart pattern of the requested rule styles and
        /// returns true; returns false without adding anything for IsCydaVik builds or when no
        /// pattern is returned.
        /// </summary>
        private bool LoadCustomPatternMenuItem()
        {
            if (AppHelper.IsCydaVik)
                return false;
            var itemPatterns = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetPatternItems(
              false, true, NativeRuleVisualType.PVT_KCHART, NativeRuleStyleType.RST_STOPPT_SKLINE_TERM_SINGLE | NativeRuleStyleType.RST_STOPPT_CURINTERVAL_TERM_SINGLE | NativeRuleStyleType.RST_STOPPT_OTHERINTERVAL_TERM_SINGLE, true);
            if (itemPatterns.Count < 1)
                return false;
            var showModePlaceOrderMenu = new ToolStripMenuItem()
            {
                Name = "bbiModePlaceOrder",
                Text = "模式运行"
            };
            foreach (var item in itemPatterns)
            {
                var showModePlaceOrderItem = new ToolStripMenuItem()
                {
                    Name = string.Format("bbiPatternItem{0}", item.StrategyName),
                    Text = item.StrategyName,
                    ToolTipText = item.StrategyDesc
                };
                // Each item's handler captures its own pattern, so a click opens the window for
                // that pattern.
                showModePlaceOrderItem.Click += delegate { ShowModelPlaceOrder(item); };
                showModePlaceOrderMenu.DropDownItems.Add(showModePlaceOrderItem);
            }
            popupMenu.Items.Add(showModePlaceOrderMenu);

            return true;
        }

        private void ShowModelPlaceOrder(CPatternItem item)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowModePlaceOrderWindow(this.Form, new List<NativeCodeID> { ViewModel.CurCodeID }, null, item, true);
        }

        private void BbiBtnCodeMark_ItemClick(object sender, EventArgs e)
        {
            ShowQuotesMarks();
        }
        /// <summary>
        /// Opens the quote-mark window for the current contract; nothing happens without a view
        /// model.
        /// </summary>
        private void ShowQuotesMarks()
        {
            if (ViewModel == null)
            {
                return;
            }
            long codeId = ViewModel.CurCodeID.id;

            ServiceLocator.Current.GetInstance<IModuleService>().ShowQuotesMarks(new List<long> { codeId });
        }

        /// <summary>
        /// 显示内容菜单
        /// </summary>
        /// <param name="pt">系统屏幕点击位置</param>
        private void ShowContextMenu(Point pt)
        {
            ResetContextMenu();
            popupMenu.Show(pt);
        }

        /// <summary>
        /// 固定纵坐标
        /// </summary>
        /// <param name="isFixCoordinate">固定坐标标志</param>
        private void FixCoordinate(bool isFixCoordinate, bool isSaveSys = false)
        {
            scaleProvider.CoordinatePercent = SysGlobals.GlSysSettings.SysTradeSettings.CoordinatePercent;
            TradeChart.IsFixCoordinate = isFixCoordinate;
            RefreshGraph();
            if (isSaveSys)
            {
                SysGlobals.GlSysSettings.SysTradeSettings.IsFixCoordinate = isFixCoordinate;
                SysGlobals.SaveSysTradeSettings();
            }
        }

        /// <summary>
        /// 显示成交量或成交额
        /// </summary>
        /// <param name="isShow">是否显示</param>
        private void ShowVolume(bool isShow)
        {
            if (mainDiv == null)
            {
                return;
            }

            if (isShow)
            {
                mainDiv.VerticalPercent = mainPercent;
                volumeDiv.VerticalPercent = subPercent;
                volumeDiv.IsVisible = true;
                volumeDiv.XScale.Visible = true;
                volumeDiv.XScale.Height = (int)(20 * Win32Helper.ScaleY);
                mainDiv.XScale.Visible = false;
            }
            else
            {
                mainPercent = mainDiv.VerticalPercent;
                subPercent = volumeDiv.VerticalPercent;
                mainDiv.VerticalPercent = 100;
                volumeDiv.VerticalPercent = 0;
                volumeDiv.IsVisible = false;
                volumeDiv.XScale.Visible = false;
                mainDiv.XScale.Visible = true;
                mainDiv.XScale.Height = (int)(20 * Win32Helper.ScaleY);
            }

            RefreshGraph();
        }

        /// <summary>
        /// 十字光标显示状态变化事件
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void TradeChart_CrosshairVisibleChanged(object sender, SELREREX.TradeChart.Common.CrosshairVisibleChangedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            var datetime = this.TradeChart.GetXValue(TradeChart.CrossStopIndex);
            currentDateTime = datetime;

            if (TradeChart.ShowCrossHair)
            {
                InitCrossHairWindow();
                ResetCrosshairWindowPos();

                SetCrossHairWindowOwner();
                crossHairWindow.Show();
                crossHairWindow.Activate();
                this.RaiseCrosshairIndexChanged(this.TradeChart.GetXValue(TradeChart.CrossStopIndex));
                crossHairWindow.VisibleChanged -= CrossHairWindow_VisibleChanged;
                crossHairWindow.VisibleChanged += CrossHairWindow_VisibleChanged;
                crossHairWindow.CrossHairWindowMouseEvent -= CrossHairWindow_CrossHairWindowMouseEvent;
                crossHairWindow.CrossHairWindowMouseEvent += CrossHairWindow_CrossHairWindowMouseEvent;
            }
            else
            {
                crossHairWindow?.Hide();
                currentDateTime = TradeChart.GetLastXValue();
            }

            // The tooltip updates only when a sale is stored for this exact X value.
            if (ViewModel.ListKline.ContainsKey(datetime))
            {
                UpdateTooltipData(ViewModel.ListKline[datetime]);
            }

            if (!TradeChart.ShowCrossHair)
            {
                RaiseCrosshairIndexChanged(ClientUtils.GetMinDateTime());
            }
        }

        /// <summary>
        /// Closing the crosshair window also turns the crosshair off on the chart and tells the
        /// parent chart the crosshair is gone.
        /// </summary>
        private void CrossHairWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (crossHairWindow != null && !crossHairWindow.Visible)
            {
                TradeChart.ShowCrossHair = false;
                TradeChart.Invalidate();
            }

            if (!TradeChart.ShowCrossHair)
            {
                RaiseCrosshairIndexChanged(ClientUtils.GetMinDateTime());
            }
        }

        /// <summary>
        /// Mouse moves over the window are forwarded to the chart only while this chart owns the
        /// window.
        /// </summary>
        private void CrossHairWindow_CrossHairWindowMouseEvent(object sender, MouseEventArgs e)
        {
            if (TradeChart.IsDisposed || crossHairWindow.OwnerChartUC != this)
            {
                return;
            }

            this.TradeChart.RaiseMouseMove(e);
        }

        /// <summary>
        /// 设置十字光标Form
        /// </summary>
        private void SetCrossHairWindowOwner()
        {
            if (crossHairWindow == null)
            {
                return;
            }

            Form ownerForm = this.FindForm();
            if (ownerForm != null)
            {
                ownerForm.FormClosed -= OwnerForm_FormClosed;
                ownerForm.FormClosed += OwnerForm_FormClosed;
            }
            crossHairWindow.SetOwner(ownerForm, this, TradeChart);
        }

        /// <summary>
        /// When closing proceeds, the crosshair window is detached from this chart. A BaseForm that
        /// the user is closing and that was cancelled earlier in the chain is allowed to close.
        /// </summary>
        public override void Closing(FormClosingEventArgs e)
        {
            base.Closing(e);

            if (!e.Cancel)
            {
                ClearCrosshairWindowOwner();
            }

            Form ownerForm = this.FindForm();
            if (ownerForm == null)
            {
                return;
            }

            if (ownerForm is BaseForm && e.Cancel && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Hides the crosshair window only if it is owned by this chart's form.
        /// </summary>
        private void OwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form ownerForm = this.FindForm();
            //当前Form不是Owner的ChildForm时不做操作
            if (crossHairWindow != null && crossHairWindow.Owner == ownerForm)
            {
                crossHairWindow.Hide();
            }
        }

        private void ClearCrosshairWindowOwner()
        {
            if (crossHairWindow != null)
            {
                crossHairWindow.SetOwner(null, null, null);
                crossHairWindow.Owner = null;
            }
        }

        /// <summary>
        /// 初始化十字光标
        /// </summary>
        private void InitCrossHairWindow()
        {
            crossHairWindow = ChartHelper.GetCrossHairWindow();

            bool isReset = false;
            Form ownerForm = this.FindForm();
            if (crossHairWindow.OwnerChartUC != this)
            {
                crossHairWindow.OwnerChartUC = this;
                isReset = true;
            }
            else
            {
                Screen crosHairScreen = null;
                Screen ownerFormScreen = null;
                crosHairScreen = Screen.FromPoint(new Point(crossHairWindow.Left, crossHairWindow.Top));
                if (ownerForm != null)
                {
                    ownerFormScreen = Screen.FromPoint(new Point(ownerForm.Left, ownerForm.Top));
                }

                if (crosHairScreen != null && ownerFormScreen != null && crosHairScreen.DeviceName != ownerFormScreen.DeviceName)
                {
                    isReset = true;
                }
            }

            if (isReset)
            {
                ResetCrosshairWindowPos();
            }
        }

        /// <summary>
        /// Posts the placement to the UI message loop and keeps a locked position. The window goes
        /// to the chart's top-left (or the hovered pane's), divided by the DPI scale and clamped to
        /// the working area height. E.g. ScaleY 1.5, screen Y 900, window height 300, working
        /// height 1040: 300/1.5 + 600 = 800 exceeds 693.3, so Top = (1040 - 300) / 1.5 = 493.
        /// </summary>
        private void ResetCrosshairWindowPos()
        {
            if (crossHairWindow.IsLockPosition)
            {
                return;
            }

            BeginInvoke(new Action(() =>
                            {
                                if (TradeChart == null || TradeChart.IsDisposed)
                                {
                                    return;
                                }

                                //左上角
                                Point screenPoint = TradeChart.PointToScreen(new Point(1, 1));
                                if (TradeChart.HoverDiv != null)
                                {
                                    Rectangle divRectangle = TradeChart.HoverDiv.DisplayRectangle;
                                    screenPoint.Offset(divRectangle.Left, divRectangle.Top);
                                }

                                Size workingAreaSize = ClientUtils.GetWorkingAreaSize(TradeChart);
                                float curScaleY = Win32Helper.ScaleY;
                                //垂直方向
                                double curPosY = screenPoint.Y / curScaleY;
                                if (crossHairWindow.Height / curScaleY + curPosY > workingAreaSize.Height / curScaleY)
                                {
                                    curPosY = (workingAreaSize.Height - crossHairWindow.Height) / curScaleY;
                                }

                                crossHairWindow.Top = (int)curPosY;
                                crossHairWindow.Left = (int)(screenPoint.X / CyvaNix.Common.Win32Helper.ScaleX);
                                // Setting TopMost on and off brings the window to the front
                                // without leaving it always on top.
                                crossHairWindow.TopMost = true;
                                crossHairWindow.TopMost = false;
                            }));
        }

        /// <summary>
        /// 更新最后点击的Data
        /// </summary>
        private void UpdateLastData()
        {
            if (ViewModel?.LastTimeSale == null)
            {
                return;
            }

            currentDateTime = ViewModel.LastTimeSale.time;
            UpdateCrosshairData(currentDateTime);
        }

        /// <summary>
        /// RaiseCrosshairIndexChanged stores e.XValue in currentDateTime first, and
        /// UpdateCrosshairData then looks up that field, so the two calls must stay in this order.
        /// </summary>
        private void TradeChart_CrosshairIndexChanged(object sender, SELREREX.TradeChart.Common.CrosshairIndexChangedEventArgs e)
        {
            RaiseCrosshairIndexChanged(e.XValue);
            UpdateCrosshairData(e.XValue);
        }

        /// <summary>
        /// Reads currentDateTime rather than xValue, and refreshes the crosshair window only when
        /// it belongs to this chart's form.
        /// </summary>
        private void UpdateCrosshairData(double xValue)
        {
            if (ViewModel.ListKline.ContainsKey(currentDateTime))
            {
                UpdateTooltipData(ViewModel.ListKline[currentDateTime]);
            }

            if (crossHairWindow?.Owner == this.FindForm())
            {
                RefreshCrossHairWindow();
            }
        }

        /// <summary>
        /// Rechecks owner and position only while the crosshair and its window are both visible.
        /// </summary>
        private void RefreshCrossHairWindow()
        {
            if (!TradeChart.ShowCrossHair || crossHairWindow == null || !crossHairWindow.Visible)
            {
                return;
            }

            InitCrossHairWindow();
            SetCrossHairWindowOwner();
        }

        /// <summary>
        /// 触发十字线位置变化的事件
        /// </summary>
        /// <param name="time">鼠标拖动时间</param>
        private void RaiseCrosshairIndexChanged(double time)
        {
            currentDateTime = time;
            ISuperChart superChart = GetShareUc() as ISuperChart;
            if (superChart != null)
            {
                superChart.RaiseCrosshairIndexChanged(time);
            }
        }

        /// <summary>
        /// 行情简介绑定
        /// </summary>
        private void BindCodeTip()
        {
            if (ViewModel != null && toolTipPanel != null)
            {
                toolTipPanel?.RefreshData(ViewModel.CodeIdtip);
            }
        }

        #region ContextMenu
        /// <summary>
        /// 合约 周期等发生变化后执行
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void ViewModel_CodeIDChanged(object sender, EventArgs e)
        {
            if (ViewModel != null && dealDetails != null)
            {
                dealDetails.ViewModel.ChangeCodeIDExecute(ViewModel.CurCodeID, false);
            }

            BindCodeTip();

            EShowVolumeType showType = !isUserSetVolumeType && ViewModel.CurCodeID.IsStockContract() ? EShowVolumeType.Volume : ViewModel.ShowVolumeType;
            VolumeTypeShow(showType);
        }

        /// <summary>
        /// Moves to the neighbouring contract in the quote list, forward when isNext is true, and
        /// sends it to the linked K-line chart; a result with an empty code leaves the chart
        /// unchanged.
        /// </summary>
        private void NavigateCodeId(NativeCodeID codeId, bool isNext)
        {
            if (ViewModel.NoQuotesList)
            {
                return;
            }

            var chartCodeId = CommonHelper.GetCodeIdInList(codeId, ViewModel.QuotesList, isNext);
            if (!string.IsNullOrEmpty(chartCodeId.code))
            {
                ViewModel.ChangeCodeIDExecute(chartCodeId);
                ViewModel.SendKlineCodeId(chartCodeId);
            }


        }

        /// <summary>
        /// Context-menu session choice: checks the clicked item, unchecks its siblings, then
        /// switches the session and refreshes the toolbar. Items detached from a parent strip are
        /// ignored.
        /// </summary>
        private void BciAll_ItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null || item.Tag == null)
            {
                return;
            }

            ToolStrip toolStrip = item.GetCurrentParent();
            if (toolStrip == null)
            {
                return;
            }
            CheckGroupMenuItem(item, toolStrip.Items);

            IntradayEnum type = (IntradayEnum)item.Tag;

            ChangeIntradayType(type);
            LoadToolbarItemStatus();
        }

        /// <summary>
        /// Same radio-style check for the price adjustment items before switching the quote flag.
        /// </summary>
        private void BciQuoteFlag_ItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null || item.Tag == null)
            {
                return;
            }

            ToolStrip toolStrip = item.GetCurrentParent();
            if (toolStrip == null)
            {
                return;
            }
            CheckGroupMenuItem(item, toolStrip.Items);

            NativeQuoteFlagType type = (NativeQuoteFlagType)item.Tag;
            ChangeQuoteFlagType(type);
        }

        private void bbiCommoditySetting_ItemClick(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            ServiceLocator.Current.GetInstance<IModuleService>().ShowCommoditySetting(this.FindForm(), ViewModel.CurCodeID);
        }

        private void bbiCalculator_ItemClick(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            ServiceLocator.Current.GetInstance<IModuleService>().ShowCalculator(this, ViewModel.CurCodeID);
        }

        private void bbiAddBatchOrder_ItemClick(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            List<NativeCodeID> codeIDList = new List<NativeCodeID>();
            codeIDList.Add(ViewModel.CurCodeID);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(null, codeIDList);
        }

        private void BbiDelFromCustomQuote_ItemClick(object sender, EventArgs e)
        {
            DelFromCustomQuote();
        }

        /// <summary>
        /// Asks for confirmation and removes the contract only when the current quote list is a
        /// custom list.
        /// </summary>
        private void DelFromCustomQuote()
        {
            if (ViewModel.QuotesType != null && !string.IsNullOrEmpty(ViewModel.QuotesType.CustomQuotesID) && MessageBox.Show($"是否从自选行情【{ViewModel.QuotesType.FullTitle}】中删除【{ViewModel.CurCodeID.code}】？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                var list = new List<NativeCodeID> { ViewModel.CurCodeID };
                CustomQuoteHelper.DeleteCustomQuoteGroup(ViewModel.QuotesType.CustomQuotesID, list);
            }
        }

        /// <summary>
        /// Adds a submenu whose items step the history chart to the previous or next day, the same
        /// action as Alt+Left and Alt+Right.
        /// </summary>
        private void InitHistoryTimeSaleMenuItem()
        {
            var historyTimeSaleItem = DevWfHelper.CreateMenuItem("历史分时图");
            var prevItem = DevWfHelper.CreateMenuItem("前一天", "Alt + ←");
            var nextItem = DevWfHelper.CreateMenuItem("后一天", "Alt + →");

            prevItem.Click += (o, e) => { NavigateTimeSale(true); };
            nextItem.Click += (o, e) => { NavigateTimeSale(false); };

            historyTimeSaleItem.DropDownItems.Add(prevItem);
            historyTimeSaleItem.DropDownItems.Add(nextItem);
            popupMenu.Items.Add(historyTimeSaleItem);
        }

        /// <summary>
        /// 量仓显示数据处理
        /// </summary>
        private void LoadVolumeTypes()
        {
            if (volumeDiv == null)
            {
                return;
            }
            string volShowStr = ViewModel.CurCodeID.IsFutureContract() == true ? "显示量仓" : "显示成交额";
            var volumeEnableItem = new ToolStripMenuItem()
            {
                Name = "bbiVolume",
                Text = volShowStr,
                ImageIndex = 1
            };
            volumeEnableItem.ShortcutKeyDisplayString = "Alt + F";
            var sortedList = TradeChart.GetSortedChartDivList();

            volumeEnableItem.Checked = volumeDiv.IsVisible;
            volumeEnableItem.Click += (o, e) =>
            {
                if (setting != null)
                {
                    setting.ShowVolume = !volumeDiv.IsVisible;
                }

                ShowVolume(!volumeDiv.IsVisible);
                LoadToolbarItemStatus();
            };
            popupMenu.Items.Add(volumeEnableItem);
            //量仓可切换显示菜单
            if (ViewModel != null && ViewModel.CurCodeID.IsFutureContract())
            {
                var volumeTypeMenu = new ToolStripMenuItem()
                {
                    Name = "bbiVolumeType",
                    Text = "量仓显示类型",
                    ImageIndex = 1
                };

                var volumeShowAll = new ToolStripMenuItem()
                {
                    Name = "bbiShowVolumeAll",
                    Text = "全部显示",
                    Checked = ViewModel != null && ViewModel.ShowVolumeType == EShowVolumeType.ALL ? true : false
                };
                volumeShowAll.Click += (o, e) =>
                {
                    CheckGroupMenuItem(o, volumeTypeMenu.DropDownItems);
                    VolumeTypeShow(EShowVolumeType.ALL);
                    isUserSetVolumeType = true;
                };
                volumeTypeMenu.DropDownItems.Add(volumeShowAll);

                var volumeShowOnleVolume = new ToolStripMenuItem()
                {
                    Name = "bbiOnlyShowVolume",
                    Text = "仅显示成交量",
                    Checked = ViewModel != null && ViewModel.ShowVolumeType == EShowVolumeType.Volume ? true : false
                };
                volumeShowOnleVolume.Click += (o, e) =>
                {
                    CheckGroupMenuItem(o, volumeTypeMenu.DropDownItems);
                    VolumeTypeShow(EShowVolumeType.Volume);
                    isUserSetVolumeType = true;
                };
                volumeTypeMenu.DropDownItems.Add(volumeShowOnleVolume);

                var volumeShowOnlyOpenInt = new ToolStripMenuItem()
                {
                    Name = "bbiOnlyShowOpenInt",
                    Text = ViewModel.CurCodeID.IsStockContract() ? "仅显示成交额" : "仅显示持仓量",
                    Checked = ViewModel != null && ViewModel.ShowVolumeType == EShowVolumeType.OpenInt ? true : false
                };
                volumeShowOnlyOpenInt.Click += (o, e) =>
                {
                    CheckGroupMenuItem(o, volumeTypeMenu.DropDownItems);
                    VolumeTypeShow(EShowVolumeType.OpenInt);
                    isUserSetVolumeType = true;
                };
                volumeTypeMenu.DropDownItems.Add(volumeShowOnlyOpenInt);


                popupMenu.Items.Add(volumeTypeMenu);
            }
        }

        /// <summary>
        /// Radio-style checking: the matching item is checked and every other non-null item
        /// cleared. Each element is cast to ToolStripMenuItem, so the group must contain only menu
        /// items.
        /// </summary>
        public void CheckGroupMenuItem(object checkedItem, IEnumerable<object> groupMenuItems)
        {
            foreach (ToolStripMenuItem groupMenuItem in groupMenuItems)
            {
                if (groupMenuItem != null)
                {
                    if (groupMenuItem.Equals(checkedItem))
                    {
                        groupMenuItem.Checked = true;
                    }
                    else
                    {
                        groupMenuItem.Checked = false;
                    }
                }
            }
        }


        /// <summary>
        /// 勾选菜单组中的指定项，其余项取消勾选
        /// </summary>
        /// <param name="checkedItem">要勾选的菜单项</param>
        /// <param name="groupMenuItems">同组菜单项</param>
        public void CheckGroupMenuItem(object checkedItem, ToolStripItemCollection groupMenuItems)
        {
            ToolStripItem[] menuItems = new ToolStripItem[groupMenuItems.Count];
            groupMenuItems.CopyTo(menuItems, 0);

            CheckGroupMenuItem(checkedItem, menuItems);
        }

        /// <summary>
        /// Stores the type on the view model and changes shape visibility in the first volume pane
        /// only. All shows the volume and open-interest shapes and hides any others. Volume shows
        /// the volume bar, and every shape for non-futures, whose pane holds only the turnover bar.
        /// OpenInt shows only the open-interest shape. Each title follows visibility.
        /// </summary>
        private void VolumeTypeShow(EShowVolumeType volumeType)
        {
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.ShowVolumeType = volumeType;

            var volumeDivs = TradeChart.DicChartDiv.Values.Where(it => it.DivType == ChartDivType.ValueAmount);
            if (volumeDivs != null && volumeDivs.Count() > 0)
            {
                var item = volumeDivs.FirstOrDefault();
                foreach (var shape in TradeChart.ShapeManager.GetShapes(item.DivID))
                {
                    if (ViewModel.ShowVolumeType == EShowVolumeType.ALL) //显示全部
                    {
                        shape.IsVisible = shape.ShapeID == TradeVolumeShapeName || shape.ShapeID == OpenIntShapeName;
                    }
                    else if (ViewModel.ShowVolumeType == EShowVolumeType.Volume) //仅显示成交量
                    {
                        // A pane that is not a future's has only the turnover bar, which stays shown.
                        shape.IsVisible = shape.ShapeID == TradeVolumeShapeName || !ViewModel.CurCodeID.IsFutureContract();
                    }
                    else if (ViewModel.ShowVolumeType == EShowVolumeType.OpenInt) //仅显示持仓量或成交额
                    {
                        shape.IsVisible = shape.ShapeID == OpenIntShapeName ? true : false;
                    }
                    shape.DisplayTitle = shape.IsVisible;
                }
            }
            RefreshGraph();
        }

        /// <summary>
        /// Adds entries for adding the contract to custom lists, plus a delete entry when the
        /// current list is a custom one.
        /// </summary>
        private void LoadCustomQuoteMenuItem()
        {
            DevWfHelper.LoadCustomQuoteMenuItem(this.popupMenu,
                (item) => { CustomQuoteHelper.AddToCustomQuoteGroup(item.ID, new List<NativeCodeID>() { ViewModel.CurCodeID }); }, null);
            if (ViewModel.QuotesType != null && !string.IsNullOrEmpty(ViewModel.QuotesType.CustomQuotesID))
            {
                var bbiDelFromCustomQuote = new ToolStripMenuItem()
                {
                    Name = "bbiDelFromCustomQuote",
                    Text = "从自定义行情删除"
                };
                bbiDelFromCustomQuote.Click += BbiDelFromCustomQuote_ItemClick;
                popupMenu.Items.Add(bbiDelFromCustomQuote);
            }
        }
        #endregion

        /// <summary>
        /// Caches the parent on first call once it is non-null; later reparenting does not change
        /// the cached value.
        /// </summary>
        public object GetShareUc()
        {
            if (shareUc == null)
            {
                shareUc = this.Parent;
            }
            return shareUc;
        }
        object shareUc = null;
        /// <summary>
        /// 主图是否K线图。分时图，返回true
        /// </summary>
        /// <returns></returns>
        public bool GetIsKline()
        {
            var superChartUc = GetShareUc() as SuperChart;
            //如果为空返回true.
            return superChartUc == null ? true : superChartUc.IsKLineChart;
        }
        /// <summary>
        /// 获取十字光标当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetCrosshairTime() => DateTime.MinValue;
        /// <summary>
        /// 获取十字光标当前的价格。
        /// </summary>
        /// <returns></returns>
        public double GetCrosshairPrice()
        {
            if (TradeChart.ShowCrossHair)
            {
                double value = double.NaN;
                if (ViewModel != null)
                {
                    if (!ViewModel.ListKline.ContainsKey(currentDateTime))
                    {
                        var dt = ClientUtils.LongDateToDateTimeWithMS((long)currentDateTime);
                        currentDateTime = ClientUtils.DateTimeToUnixTimestamp(new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0));
                    }
                    if (ViewModel.ListKline.ContainsKey(currentDateTime))
                        value = ViewModel.ListKline[currentDateTime].price;
                }
                return value;
            }
            return double.NaN;


        }

        #region -- 设置图形数据
        /// <summary>
        /// 更改图形上面的时间价格等，价格，成交量，均价等线所处时间。
        /// </summary>
        /// <param name="ts"></param>
        private void UpdateLineValue(NativeTimeSale ts)
        {
            if (mainDiv.AxesLabels.ContainsKey(PriceLineKey))
            {
                TitleStruct titleStruct = mainDiv.AxesLabels[PriceLineKey];
                titleStruct.TitleField = ts.price.ToString();
                titleStruct.FillColor = ts.price - mainDiv.RightYScale.PercentBaseValue > 0 ? TradeChart.UpColor : TradeChart.DownColor;
                titleStruct.TitleColor = Color.Black;
            }

            if (volumeDiv.AxesLabels.ContainsKey(VolumeLineKey))
            {
                volumeDiv.AxesLabels[VolumeLineKey].TitleField = ts.volume.ToString();
            }

            if (volumeDiv.AxesLabels.ContainsKey(OpenIntLineKey))
            {
                volumeDiv.AxesLabels[OpenIntLineKey].TitleField = GetOpenInt(ts).ToString();
            }
        }

        /// <summary>
        /// 是否包含该分时数据在图上
        /// </summary>
        /// <param name="dt">分时时间</param>
        /// <returns></returns>
        private bool IsContainTime(double dt)
        {
            bool iscontain = false;
            if (TradeChart == null && TradeChart.DataSource.Default.RowCount <= 0)
            {
                return iscontain;
            }
            return TradeChart.GetRecordByXValue(dt) > 0;
        }

        /// <summary>
        /// 添加或者填充上一分时数据
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">截止时间</param>
        /// <param name="tsValue">分时数据</param>
        private void AddOrFillData(DateTime startTime, DateTime endTime, NativeTimeSale tsValue)
        {
            if (startTime == DateTime.MinValue)
            {
                return;
            }

            for (DateTime dtime = endTime; dtime >= startTime; dtime = dtime.AddMinutes(-1))
            {
                var dt = NormalCommon.DateTimeToUnixMillTime(dtime);
                NativeTimeSale addTs = new NativeTimeSale();
                TimeSaleCopyFrom(tsValue, ref addTs);
                addTs.time = dt;
                addTs.volume = 0;
                // Only minutes present on the axis are drawn; minutes outside it are still stored
                // in ListKline for lookups.
                if (TradeChart.GetRecordByXValue(dt) > 0)
                {
                    var shapeValue = TradeChart.GetValue(PriceShapeName, dt);
                    if (shapeValue != null && !double.IsNaN((double)shapeValue))
                    {
                        break;
                    }

                    TradeChart.SetValue(PriceShapeName, tsValue.price, dt);
                    TradeChart.SetValue(AvgPriceShapeName, tsValue.avgPrice, dt);
                    TradeChart.SetValue(TradeVolumeShapeName, addTs.volume, dt);
                    TradeChart.SetValue(OpenIntShapeName, GetOpenInt(tsValue), dt);
                }

                // A fresh object per minute keeps each stored entry's time distinct.
                ViewModel.ListKline.AddOrUpdate(dt, addTs, (key, value) => { return addTs; });

            }
        }
        /// <summary>
        /// 返回持仓量（商品）成交额（股票）
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        private double GetOpenInt(NativeTimeSale ts)
        {
            if (ViewModel.CurCodeID.IsStockContract())
            {
                return ts.turnOver;
            }
            else
            {
                return ts.openInt;
            }

        }

        /// <summary>
        /// 检查是否不在均价线，超出了指定界限
        /// </summary>
        /// <param name="newTS">检查的新分时数据</param>
        private void CheckAvgPrice(NativeTimeSale newTS)
        {
            if (!this.TradeChart.ScaleProvider.NoAvgPrice)
            {
                if (newTS.avgPrice < ClientUtils.MIN_DOUBLE)
                {
                    this.TradeChart.ScaleProvider.NoAvgPrice = true;
                }
            }
        }

        /// <summary>
        /// 程序运行时更新这些属性板里的属性的值
        /// </summary>
        private void UpdateTooltipData(NativeTimeSale timeSale)
        {
            if (ClientUtils.DoubleEquals(currentDateTime, timeSale.time) || currentDateTime == ClientUtils.GetMinDateTime() || currentDateTime == 0)
            {
                int currentPosition = TradeChart.GetRecordByXValue((double)timeSale.time) - 1;
                //更新当前十字线位置
                if (TradeChart.CrossStopIndex != currentPosition)
                {
                    TradeChart.CrossStopIndex = currentPosition;
                }

                if (toolTipPanel != null)
                {
                    toolTipPanel.CodeIdtip = ViewModel.CodeIdtip;
                    toolTipPanel.UpdateInfo(timeSale);
                }

                //十字光标所在位置
                if (crossHairWindow != null && crossHairWindow.Visible && crossHairWindow.OwnerChartUC == this)
                {
                    this.crossHairWindow.ViewModel.UpdateTooltipData(ViewModel.CurCodeID, timeSale, centerValue);
                }
            }
        }

        /// <summary>
        /// Colours the volume bar against the last price of the previous minute. The first sale
        /// compares with the centre value. Later ones compare with PreClose, which moves to the
        /// current price only when the minute is newer than the last sale. E.g. PreClose 100, a
        /// 10:01 sale at 99.5 is down and sets PreClose 99.5; another 10:01 sale at 99.8 is up and
        /// leaves it.
        /// </summary>
        private void SetVolState(NativeTimeSale curTs)
        {
            if (curTs == null)
            {
                return;
            }

            if (ViewModel.LastTimeSale == null)
            {
                ViewModel.PreClose = GetCenterValue();
            }

            ViewModel.StateColor = curTs.price < ViewModel.PreClose ? ThemeColors.DownWickColor.ToArgb() : ThemeColors.UpWickColor.ToArgb();
            if (ViewModel.LastTimeSale == null || ViewModel.LastTimeSale != null && ViewModel.LastTimeSale.time < curTs.time)
            {
                ViewModel.PreClose = curTs.price;
            }

            //设置颜色标识
            TradeChart.SetValue(TradeVolumeColorFlag, ViewModel.StateColor, (double)curTs.time);
        }

        /// <summary>
        /// Left-axis percent base of the main pane, or 0 before the pane exists.
        /// </summary>
        private double GetCenterValue()
        {
            double percentBaseValue = 0;
            if (mainDiv != null)
            {
                percentBaseValue = mainDiv.LeftYScale.PercentBaseValue;
            }

            return percentBaseValue;
        }

        /// <summary>
        /// 更新中间虚线位置
        /// </summary>
        private void UpdateCenterValue()
        {
            if (ViewModel?.TickEntity != null)
            {
                scaleProvider.LowerLimit = ViewModel.IsHistory ? 0 : ViewModel.TickEntity.LowerLimit;
                scaleProvider.UpperLimit = ViewModel.IsHistory ? 0 : ViewModel.TickEntity.UpperLimit;
            }

            mainDiv.LeftYScale.PercentBaseValue = centerValue;
            mainDiv.RightYScale.PercentBaseValue = centerValue;
        }

        /// <summary>
        /// Centre price for the percent axes; InitCreateChart resets it to 0 and InitChartTimeSales
        /// then sets it from the view model.
        /// </summary>
        private double centerValue = 0;

        private const string PriceLineKey = "PriceLine";
        private const string OpenIntLineKey = "OpenIntLine";
        private const string VolumeLineKey = "VolumeLine";
        #endregion
        #region -- 初始化方法
        /// <summary>
        /// 初始化分时图并创建分时图
        /// </summary>
        /// <param name="tickEntity">Tick数据对象</param>
        private void InitCreateChart(TickDeepLevelEntity tickEntity)
        {
            // The old panes are removed even when no tick entity is supplied.
            TradeChart.RemoveAll();
            if (tickEntity == null)
            {
                return;
            }

            scaleProvider.CodeId = tickEntity.CodeID;
            scaleProvider.CoordinatePercent = SysGlobals.GlSysSettings.SysTradeSettings.CoordinatePercent;
            TradeChart.LeftYScaleWidth = TradeChart.RightYScaleWidth = Win32Helper.GetDpiAwareX(50);
            //创建主图
            mainDiv = TradeChart.AddChartDiv(-1, false, 100);

            if (mainDiv == null)
            {
                return;
            }

            mainDiv.IsMain = true;
            mainDiv.ShowDivTitle = false;
            mainDiv.GridInterval = 0;
            mainDiv.XScale.Format = "HH:mm";
            mainDiv.LeftYScale.Font = tsFont;
            mainDiv.LeftYScale.Digit = tickEntity.GetContractProperty().DecDigits;
            mainDiv.RightYScale.Font = tsFont;
            mainDiv.RightYScale.Digit = 2;
            mainDiv.XScale.Font = tsFont;
            mainDiv.AxesLabels = new Dictionary<string, TitleStruct>();

            TitleStruct titlePricepStruct = new TitleStruct() { TitleField = "0.0" };
            mainDiv.AxesLabels.Add(PriceLineKey, titlePricepStruct);

            if (tickEntity.GetContractProperty() != null)
            {
                scaleProvider.Limit = tickEntity.GetContractProperty().PriceTick;
                this.mainDiv.Precision = tickEntity.GetContractProperty().DecDigits;
            }

            //最新价
            var priceBs = TradeChart.AddLine(PriceShapeName, mainDiv.DivID);
            scaleProvider.PriceBs = priceBs;

            //均价
            var avgPriceBs = TradeChart.AddLine(AvgPriceShapeName, mainDiv.DivID);
            scaleProvider.AvgPriceBs = avgPriceBs;

            SetMainShapeTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);

            //创建量仓子视图
            volumeDiv = TradeChart.AddChartDiv(-1, false, 100);
            if (volumeDiv == null)
            {
                return;
            }

            volumeDiv.DivType = ChartDivType.ValueAmount;
            volumeDiv.ScaleMode = EScaleMode.Based;
            volumeDiv.Title = ViewModel.CurCodeID.IsFutureContract() == true ? "量仓" : string.Empty;
            volumeDiv.LeftYScale.Font = tsFont;
            volumeDiv.LeftYScale.Digit = 0;
            volumeDiv.RightYScale.Font = tsFont;
            volumeDiv.RightYScale.Digit = 0;
            volumeDiv.XScale.Format = "HH:mm";
            volumeDiv.XScale.Font = tsFont;
            volumeDiv.ShowTitleLine = true;
            volumeDiv.AxesLabels = new Dictionary<string, TitleStruct>();
            //新增持仓量
            if (ViewModel != null && ViewModel.CurCodeID.IsFutureContract())
            {
                var bs = TradeChart.AddBar(TradeVolumeShapeName, volumeDiv.DivID);
                bs.Title = "成交量";
                bs.ColorFlag = TradeVolumeColorFlag;
                bs.Digit = 0;
                scaleProvider.VolumeBs = bs;
                var openIntbs = TradeChart.AddLine(OpenIntShapeName, volumeDiv.DivID);
                openIntbs.Title = "持仓量";
                // A higher Z order keeps the open-interest line on top of the volume bars.
                openIntbs.ZOrder = 3;
                openIntbs.Digit = 0;
                scaleProvider.OpenIntBs = openIntbs;
                TitleStruct titleVolumeStruct = new TitleStruct()
                {
                    ShowAxesLabelType = EShowAxesLabelType.Right,
                    TitleField = "0.0",
                    ZOrder = bs.ZOrder,
                    TitleColor = Color.Black
                };
                TitleStruct titleOpenIntStruct = new TitleStruct()
                {
                    ShowAxesLabelType = EShowAxesLabelType.Left,
                    TitleField = "0.0",
                    TitleColor = Color.Black
                };
                if (!volumeDiv.AxesLabels.ContainsKey(VolumeLineKey))
                {
                    volumeDiv.AxesLabels.Add(VolumeLineKey, titleVolumeStruct);
                }

                if (!volumeDiv.AxesLabels.ContainsKey(OpenIntLineKey))
                {
                    volumeDiv.AxesLabels.Add(OpenIntLineKey, titleOpenIntStruct);
                }
            }
            else
            {
                var bs = TradeChart.AddBar(OpenIntShapeName, volumeDiv.DivID);
                bs.ColorFlag = TradeVolumeColorFlag;
                bs.Title = "成交额";
                bs.Digit = 0;
                scaleProvider.OpenIntBs = bs;
                TitleStruct titleOpenIntStruct = new TitleStruct()
                {
                    ShowAxesLabelType = EShowAxesLabelType.Left,
                    TitleField = "0.0",
                    TitleColor = Color.Black
                };
                if (!volumeDiv.AxesLabels.ContainsKey(OpenIntLineKey))
                {
                    volumeDiv.AxesLabels.Add(OpenIntLineKey, titleOpenIntStruct);
                }
            }

            SetSubShapeTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            // Reset so no centre from the previous contract is used before InitChartTimeSales
            // supplies the new one.
            centerValue = 0;

            if (setting != null)
            {
                this.ShowVolume(setting.ShowVolume);
                this.VolumeTypeShow(setting.ShowVolumeType);
            }
            LoadToolbarItemStatus();
        }

        /// <summary>
        /// Redraws all panes and the tooltip panel.
        /// </summary>
        private void RefreshGraph()
        {
            TradeChart.RefreshGraph(null, false, false);
            toolTipPanel?.Refresh();
        }
        #endregion

        #region -- 提供给历史分时，基金等使用的方法



        /// <summary>
        /// 初始化分时图数据
        /// </summary>
        /// <param name="timeAxiList"></param>
        private void InitChartTimeData(List<TimeAxiData> timeAxiList)
        {
            if (timeAxiList == null || TradeChart.IsDisposed)
            {
                return;
            }
            foreach (var time in timeAxiList)
            {
                var dtime = ClientUtils.DateTimeToUnixTimestamp(time.AxiTime);
                TradeChart.SetValue(PriceShapeName, null, dtime);
                TradeChart.SetValue(AvgPriceShapeName, null, dtime);
                TradeChart.SetValue(TradeVolumeShapeName, null, dtime);
                TradeChart.SetValue(OpenIntShapeName, null, dtime);
            }
            (TradeChart.ScaleProvider as TimeSharingScaleProvider).ShowDays = ViewModel.ShowDays;
            (TradeChart.ScaleProvider as TimeSharingScaleProvider).TradeTimeDic = timeAxiList.Distinct().ToDictionary(it => it.AxiTime);
            TradeChart.IgnoreStopIndex = ViewModel.IsHistory ? int.MinValue : 0;
        }

        //开始新一次的接收K线数据
        private void InitChartTimeSales(double centerPrice, List<TimeAxiData> timeAxiList)
        {
            InitCreateChart(ViewModel?.TickEntity);
            InitChartTimeData(timeAxiList);

            centerValue = centerPrice;

            UpdateCenterValue();
            RefreshGraph();

        }

        //重置分时
        private void Reset()
        {
            ViewModel?.Reset();
        }

        //设置分时数据
        private void OnTimeSales(List<NativeTimeSale> timeSaleDatas)
        {
            try
            {
                if ((ViewModel == null) || (null == timeSaleDatas))
                {
                    return;
                }

                NativeTimeSale ts = new NativeTimeSale();
                foreach (var timeSale in timeSaleDatas)
                {
                    var newTimeDouble = timeSale.time;
                    if (IsContainTime(newTimeDouble))
                    {
                        scaleProvider.Rollover = timeSale.rollover;
                        TradeChart.SetValue(PriceShapeName, timeSale.price, newTimeDouble);
                        TradeChart.SetValue(AvgPriceShapeName, timeSale.avgPrice, newTimeDouble);
                        TradeChart.SetValue(TradeVolumeShapeName, timeSale.volume, newTimeDouble);
                        TradeChart.SetValue(OpenIntShapeName, GetOpenInt(timeSale), newTimeDouble);
                        DateTime startTime = DateTime.Now;

                        if (ViewModel.LastTimeSale != null)
                        {
                            startTime = NormalCommon.UnixMillTimeToDateTime(ViewModel.LastTimeSale.time).AddMinutes(1);
                            TimeSaleCopyFrom(ViewModel.LastTimeSale, ref ts);
                        }
                        else
                        {
                            TimeSaleCopyFrom(timeSale, ref ts);
                            startTime = ClientUtils.LongDateToDateTimeWithMS((long)TradeChart.GetFirstXValue());
                        }

                        // The gap ends one minute before this sale so its own minute keeps the
                        // real values just written.
                        AddOrFillData(startTime, NormalCommon.UnixMillTimeToDateTime(timeSale.time).AddMinutes(-1), ts);

                        if (ViewModel.LastTimeSale != null && ViewModel.LastTimeSale.time == timeSale.time)
                        {
                            ViewModel.ListKline[newTimeDouble] = timeSale;
                            UpdateTooltipData(timeSale);
                        }
                        else
                        {
                            ViewModel.ListKline.AddOrUpdate(newTimeDouble, timeSale, (key, value) => { return timeSale; });
                            UpdateTooltipData(timeSale);
                        }

                        SetVolState(timeSale);
                        UpdateLineValue(timeSale);
                        CheckAvgPrice(timeSale);
                        ViewModel.LastTimeSale = timeSale;
                    }
                }
                //更新前一分
                if (ViewModel.LastTimeSale != null)
                {
                    UpdateTooltipData(ViewModel.LastTimeSale);
                    if (ViewModel.EndDate == null)
                    {
                        ViewModel.EndDate = NormalCommon.UnixMillTimeToDateTime(ViewModel.LastTimeSale.time);
                    }
                }

                RefreshGraph();
            }
            catch (Exception ex)
            {
                Logger.Error("加载{0}分时图数据异常:" + ex.ToString());
                ViewModel.UnSubscribeTimeSale(ViewModel.CurCodeID);
            }

        }

        /// <summary>
        /// Copies time, price, average, open interest and its change, and volume.
        /// </summary>
        private void TimeSaleCopyFrom(NativeTimeSale timeSaleOrg, ref NativeTimeSale timeSaleTarget)
        {
            timeSaleTarget.time = timeSaleOrg.time;
            timeSaleTarget.price = timeSaleOrg.price;
            timeSaleTarget.avgPrice = timeSaleOrg.avgPrice;
            timeSaleTarget.openInt = timeSaleOrg.openInt;
            timeSaleTarget.openIntChg = timeSaleOrg.openIntChg;
            timeSaleTarget.volume = timeSaleOrg.volume;
        }

        #endregion

        #region -- 工作区设置

        /// <summary>
        /// Reads the settings XML stored on this chart's module descriptor.
        /// </summary>
        public void InitDefaultSetting()
        {
            LoadWorkspaceSetting(this.ModuleItemInfo.SettingsXml);
        }

        /// <summary>
        /// Returns true when XML produced a setting or one already existed. Otherwise it builds
        /// defaults for the current contract, taking fixed coordinates from system settings and the
        /// current detail-panel flag, and returns false.
        /// </summary>
        private bool LoadSetting(string settingsXml)
        {
            if (!string.IsNullOrEmpty(settingsXml))
            {
                setting = Serializer.XmlDeserializer<TimeSharingSetting>(settingsXml);
            }

            if (setting == null)
            {
                setting = new TimeSharingSetting() { NativeCodeID = ViewModel.CurCodeID };
                setting.IsFixCoordinate = SysGlobals.GlSysSettings.SysTradeSettings.IsFixCoordinate;
                setting.ShowDealDetails = IsShowDealDetails;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Snapshots the current display state and view-model choices into the setting object and
        /// serialises it as XML; volume visibility is saved only once the volume pane exists.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            if (setting == null)
            {
                setting = new TimeSharingSetting();
            }

            if (volumeDiv != null)
            {
                setting.ShowVolume = volumeDiv.IsVisible;
            }

            setting.IsFixCoordinate = TradeChart.IsFixCoordinate;
            setting.ShowDealDetails = pDealDetails.Visible;
            if (ViewModel != null)
            {
                setting.GroupIds = ViewModel.GroupIds.ToList();
                setting.NativeCodeID = ViewModel.CurCodeID;
                setting.SelectedIntradayType = ViewModel.SelectedIntradayType;
                setting.QuoteFlagType = ViewModel.QuoteFlagType;
                setting.ShowVolumeType = ViewModel.ShowVolumeType;
                setting.ShowDays = ViewModel.ShowDays;
            }

            return Serializer.XmlSerializer<TimeSharingSetting>(setting);
        }

        /// <summary>
        /// Reloads only when nothing was loaded yet or a different non-blank XML arrives. It then
        /// applies view-model settings, volume type, fixed coordinates without saving to system
        /// settings, side panel, toolbar state and summary, and points the side panel at the saved
        /// contract.
        /// </summary>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            void CheckSettingsXml()
            {
                if (!string.IsNullOrWhiteSpace(settingsXml) && string.Compare(lastSettingXml, settingsXml, true) != 0)
                {
                    WorkspaceIsLoaded = false;
                }
            }

            void ApplySettings()
            {
                if (ViewModel == null)
                {
                    return;
                }

                // Any non-null XML, even an empty string that produced default settings,
                // overwrites days, groups, contract, quote flag and session before InitData loads
                // data.
                if (settingsXml != null)
                {
                    ViewModel.ShowDays = setting.ShowDays;
                    ViewModel.SetGroupIds(setting.GroupIds);
                    ViewModel.CurCodeID = setting.NativeCodeID;
                    ViewModel.QuoteFlagType = setting.QuoteFlagType;
                    ViewModel.ChangeIntradayType(setting.SelectedIntradayType);
                }

                ViewModel.InitData();
            }

            CheckSettingsXml();
            if (WorkspaceIsLoaded)
            {
                return;
            }

            WorkspaceIsLoaded = true;
            lastSettingXml = settingsXml;
            LoadSetting(settingsXml);
            ApplySettings();
            VolumeTypeShow(setting.ShowVolumeType);
            FixCoordinate(setting.IsFixCoordinate);
            InitDealDetails(setting.ShowDealDetails);
            LoadToolbarItemStatus();
            BindCodeTip();
            dealDetails.ViewModel.ChangeCodeIDExecute(setting.NativeCodeID, false);
        }

        #endregion

        #region -- 重载、停用事件

        /// <summary>
        /// One queued chart update: holds the event kind, its handler and arguments until
        /// Timer_Tick runs it on the UI thread. Each constructor fixes the kind, so UpdateChart
        /// calls exactly the handler that was supplied.
        /// </summary>
        private class UpdateData : IUpdateTimeSharingChart
        {
            private UpdateEvent updateEvent;
            private Action noParamsHandler;

            private Action<double, List<TimeAxiData>> onTimeSalesInitHandler;
            private double _centerPrice;
            private List<TimeAxiData> _timeAxiList;

            private Action<List<NativeTimeSale>> onTimeSalesHandler;
            private List<NativeTimeSale> _timeSales;

            public UpdateData(UpdateEvent eventType, Action action)
            {
                this.updateEvent = eventType;
                this.noParamsHandler = action;
            }

            public UpdateData(double centerPrice, List<TimeAxiData> timeAxiList, Action<double, List<TimeAxiData>> action)
            {
                this.updateEvent = UpdateEvent.OnTimeSalesInit;
                this._centerPrice = centerPrice;
                this._timeAxiList = timeAxiList;
                this._timeSales = null;

                this.onTimeSalesInitHandler = action;
            }

            public UpdateData(List<NativeTimeSale> timeSales, Action<List<NativeTimeSale>> action)
            {
                this.updateEvent = UpdateEvent.OnTimeSales;
                this._timeSales = timeSales;

                this.onTimeSalesHandler = action;
            }

            public void UpdateChart()
            {
                switch (this.updateEvent)
                {
                    case UpdateEvent.Reset:
                        this.noParamsHandler?.Invoke();
                        break;
                    case UpdateEvent.OnTimeSalesInit:
                        this.onTimeSalesInitHandler?.Invoke(this._centerPrice, this._timeAxiList);
                        break;
                    case UpdateEvent.OnTimeSales:
                        this.onTimeSalesHandler?.Invoke(this._timeSales);
                        break;
                    default:
                        break;
                }
            }
        }

        public enum UpdateEvent
        {
            OnTimeSalesInit,
            OnTimeSales,
            Reset
        }

        private interface IUpdateTimeSharingChart
        {
            void UpdateChart();
        }
        #endregion


        /// <summary>
        /// Runs once: later calls after IsCleared return immediately. Stops the timer, detaches
        /// from the shared crosshair window, releases the linkage group control, then runs the base
        /// cleanup; Dispose calls this when disposing.
        /// </summary>
        public override void Cleanup()
        {
            if (IsCleared)
                return;
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= Timer_Tick;
                timer = null;
            }

            if (crossHairWindow != null)
            {
                crossHairWindow.CrossHairWindowMouseEvent -= CrossHairWindow_CrossHairWindowMouseEvent;
                crossHairWindow.VisibleChanged -= CrossHairWindow_VisibleChanged;
            }

            ClientHelper.CleanupGangedGroupUC(barItemGroupID);
            base.Cleanup();
        }
    }
}
