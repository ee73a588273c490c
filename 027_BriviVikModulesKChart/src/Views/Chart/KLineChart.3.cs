using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Services.Futures;
using torsafen;
using ZenleTec.Services.Trade;
using QuotePageSettingModel = ZenleTec.Modules.Entities.KChart.PageSettingModel;
using BriviVik.Modules.Services;
using BriviVik.Modules.KChart.Views.Chart;
using System.ComponentModel.Composition;
using CyvaNix.Common;
using DevExpress.XtraBars.Docking;
using TradeChart = SELREREX.TradeChart.TradeChart;
using System.Windows.Forms.VisualStyles;
using BriviVik.Modules.Entities;
using StatisticsItem = BriviVik.Modules.KChart.Models.StatisticsItem;
using System.Runtime.ExceptionServices;
using ClientUtils = CyvaNix.Common.ClientUtils;
using SELREREX.TradeChart;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
        private List<string> mergeFlagList = new List<string>();

        /// <summary>
        /// StrategyTBPlot助手
        /// </summary>
        public StrategyTBPlotHelper TBPlotHelper { get; } = new StrategyTBPlotHelper();

        private List<CKLineGraph> cKLineGraphList = new List<CKLineGraph>();

        private List<CIndicatorGraph> cIndicatorGraphList = new List<CIndicatorGraph>();

        private Dictionary<int, SELREREX.TradeChart.BaseIndicatorEx> indicatorZigZagDic = new Dictionary<int, SELREREX.TradeChart.BaseIndicatorEx>();

        private bool isMasterKLineDataInited = true;

        private float lastXScalePixel = 1.0f;

        private bool isShowKline = true;

        private Dictionary<string, int> indicatorIndexDic = new Dictionary<string, int>();

        public KLineChart()
        {
            InitializeComponent();
            InitControls();
            InitPageSettingModel();
            InitChart();
            this.KeyDown += KLineChart_KeyDown;
            this.KeyPress += KLineChart_KeyPress;
            TBPlotHelper.ActionPush = PushExecute;
        }

        public KChartGraphUserControlModel ViewModel { get; set; }

        public event EventHandler<CKLineGraph> KineGraphChanged;

        public event EventHandler<CIndicatorGraph> IndicatorGraphChanged;

        public event EventHandler<KChartMouseUpEventArgs> KChartMouseUp;

        public event EventHandler<KChartDisplayIndexChangedEventArgs> KChartDisplayIndexChanged;

        public CKLineGraph CurrentKLineGraph
        {
            get
            {
                return currentKLineGraph;
            }
            set
            {
                // Graphs loaded from multiple adjacent option contracts never become the current
                // graph; the previous value is kept, so callers cannot assume the assignment took
                // effect.
                var tradeGoodsModel = value != null ? ViewModel.TradeModel.ReadTradeGoods(value.LayerId) : null;

                if (value != null && tradeGoodsModel != null && tradeGoodsModel.Source == eTradeGoodsSource.MultiAdjacentOption)
                {
                    // 当k线图为相邻行权多合约K线加载成主K线，会导致序时账，循环加载时效率问题，为减少这部分对k线展示和性能的影响，作特殊处理
                }
                else
                {
                    currentKLineGraph = value;
                }
            }
        }

        public CIndicatorGraph CurrentIndicatorGraph { get; set; }

        public PageSettingModel PageSettingModel { get; private set; }

        public object GetShareUc()
        {
            // The shared control is looked up once from the view's parent and cached; later calls
            // return the cached value even if the view is re-parented, until Cleanup clears it.
            if (shareUc == null && ViewModel != null && ViewModel.ViewAction != null
                && ViewModel.ViewAction.View != null)
            {
                shareUc = ViewModel.ViewAction.View.Parent;
            }

            return shareUc;
        }

        public bool NoDealDetails
        {
            get
            {
                return noDealDetails;
            }
            set
            {
                noDealDetails = value;
                this.pDealDetails.Visible = !noDealDetails;
                this.buttonRight.Visible = !noDealDetails;
            }
        }

        public bool IsShowDealDetails
        {
            get
            {
                return this.pDealDetails.Visible;
            }
            set
            {
                ShowDealDetails(value);
            }
        }

        public bool IsShowConsole
        {
            get
            {
                return this.panelConsole.Visible;
            }
            set
            {
                ShowKlineConsole(value);
            }
        }

        public bool IsFlipAxis
        {
            get
            {
                return tradeChart.IsFlipAxis;
            }
            set
            {
                SetFlipAxis(value);
            }
        }

        public bool IsBlankChart
        {
            get
            {
                return ViewModel?.ViewAction?.View?.IsBlankChart == true;
            }
        }

        public bool IsShowKline
        {
            get
            {
                return isShowKline;
            }
            set
            {
                isShowKline = value;
                foreach (var kLineGraph in cKLineGraphList)
                {
                    int layerId = (int)kLineGraph.LayerId;
                    var divList = tradeChart.GetChartDivByLayer(layerId);
                    if (divList != null && divList.Count > 0)
                    {
                        ShowKline(divList.FirstOrDefault(), layerId, isShowKline, true, true);
                        var firstCandle = tradeChart.GetFirstCandleByTagID(layerId);
                        ShowHighLowInfo(layerId, firstCandle.Item2, firstCandle.Item1);
                    }
                }
                tradeChart.RefreshGraph();
            }
        }

        private BriviVik.Modules.KChart.Models.StatisticsItem GetStatistics(int layerID, double dStartTime, double dEndTime)
        {
            DateTime AddTime(ETerm term, int termValue, DateTime dt, int p)
            {
                DateTime result = dt;
                switch (term)
                {
                    case ETerm.Msec:
                        result = result.AddMilliseconds(termValue * p);
                        break;
                    case ETerm.Minitus:
                        result = result.AddMinutes(termValue * p);
                        break;
                    case ETerm.Hour:
                        result = result.AddHours(termValue * p);
                        break;
                    case ETerm.Day:
                        result = result.AddDays(termValue * p);
                        break;
                    case ETerm.Week:
                        result = result.AddDays(termValue * 7 * p);
                        break;
                    case ETerm.Month:
                        result = result.AddMonths(termValue * p);
                        break;
                }
                return result;
            }

            var plotItem = cKLineGraphList.Where(p => p.LayerId == layerID);
            if (plotItem.Count() == 0)
                return null;

            CKLineGraph kLineGraph = plotItem.FirstOrDefault();
            DateTime startTime = ClientUtils.LongDateToDateTimeWithMS((long)dStartTime);
            DateTime endTime = ClientUtils.LongDateToDateTimeWithMS((long)dEndTime);
            StatisticsItem statisticsItem = new StatisticsItem();
            List<KLineDataModel> KlineDatas = new List<KLineDataModel>();
            KLineDataModel preFirstKlineData = null;

            // A negative value means no bar exists before the start of the range. In that case the
            // start bar itself is used, stamped with the minimum time as a marker, so GetPrePrice
            // falls back to its open instead of a close.
            double prevXValue = tradeChart.GetPrevXValue(dStartTime);
            if (prevXValue < 0)
            {
                preFirstKlineData = GetKlineDataModel(dStartTime, layerID);
                preFirstKlineData.time = ClientUtils.GetMinDateTime();
            }
            else
            {
                preFirstKlineData = GetKlineDataModel(prevXValue, layerID);
            }

            statisticsItem.StartTime = startTime;
            statisticsItem.EndTime = endTime;
            // PreClose is set only when a real earlier bar exists; otherwise it keeps its default.
            if (prevXValue > 0)
            {
                statisticsItem.PreClose = preFirstKlineData.close;
            }
            statisticsItem.NaturalNumber = GetNatureDayNumber(dStartTime, dEndTime);
            // Steps by the graph's own period from start to end. Timestamps with no bar on the
            // chart (gaps between sessions) are skipped rather than added as empty bars.
            for (DateTime time = startTime; time <= endTime; time = AddTime(kLineGraph.Term, kLineGraph.TermValue, time, 1))
            {
                long dTime = ClientUtils.DateTimeToUnixTimestamp(time);
                if (tradeChart.GetXIndex(dTime) < 0)
                    continue;
                KLineDataModel kLine = GetKlineDataModel(dTime, layerID);
                KlineDatas.Add(kLine);
            }

            new dn { layerID = layerID, statisticsItem = statisticsItem, KlineDatas = KlineDatas, aai = this, preFirstKlineData = preFirstKlineData }.aak();
            return statisticsItem;
        }

        public double GetPrePrice(List<KLineDataModel> klineDatas, KLineDataModel preFirstKLine, KLineDataModel kLine, int i)
        {
            // For the first bar in the range (i = 0), the reference price is the previous bar's
            // close. If the minimum-time marker shows there was no previous bar, the first bar's
            // open is used instead.
            int j = i - 1;
            if (j < 0)
            {
                if (preFirstKLine.time != ClientUtils.GetMinDateTime())
                    return preFirstKLine.close;
                else
                    return preFirstKLine.open;
            }
            else
                return klineDatas[j].close;
        }

        int GetNatureDayNumber(double dStartTime, double dEndTime)
        {
            DateTime startTime = ClientUtils.LongDateToDateTimeWithMS((long)dStartTime);
            DateTime endTime = ClientUtils.LongDateToDateTimeWithMS((long)dEndTime);
            // Equal or reversed ranges count as zero days.
            if (endTime <= startTime)
                return 0;

            // Counts whole elapsed days plus one. For example, from 09:00 on day one to 08:00 on
            // day three the difference is 1 day 23 hours, so Days is 1 and the result is 2.
            return (endTime - startTime).Days + 1;
        }

        public void SyncIndexBarItemCheckedStatus()
        {
            kLineIndexBar?.SyncIndexBarItemCheckedStatus();
        }

        KLineDataModel GetKlineDataModel(double dTime, int layerID)
        {
            KLineDataModel kLine = new KLineDataModel() { time = dTime, Orignal = new NativeKLineData() };
            SetKlineData(kLine, layerID, this.tradeChart, dTime, "");
            return kLine;
        }

        private void RegionStatisticsForm_VisibleChanged(object sender, EventArgs e)
        {
            if (regionStatisticsForm != null && regionStatisticsForm.Visible == false)
            {
                DeleteRegionSatistics();
            }
        }

        public void StatisticsDateValueChanged(DateTime startTime, DateTime endTime)
        {
            PlotBase plot = tradeChart.GetPlots(null, EPlotType.RegionSatistics).FirstOrDefault();
            if (null != plot)
            {
                PlotRegionStatistics plotRegionStatistics = plot as PlotRegionStatistics;
                var dStartTime = ClientUtils.DateTimeToUnixTimestamp(startTime);
                var dEndTime = ClientUtils.DateTimeToUnixTimestamp(endTime);
                // Point 0 holds the range start and point 1 the range end; the plot's keys are
                // Unix timestamps, matching the conversion above.
                plotRegionStatistics.PointList[0].Key = dStartTime;
                plotRegionStatistics.PointList[1].Key = dEndTime;
                tradeChart.RefreshGraph();
            }
        }

        public void DeleteRegionSatistics()
        {
            tradeChart.DelPlotByPlotTypes(new List<EPlotType>() { EPlotType.RegionSatistics });
            ChartHelper.HideRegionStatisticsWindow();
        }

        private void InitRegionStatisticsForm()
        {
            regionStatisticsForm = ChartHelper.GetRegionStatisticsWindow();
            regionStatisticsForm.DateValueChanged = StatisticsDateValueChanged;
            // The statistics window is obtained from a shared helper and may be reused across
            // charts. Removing the handler before adding it keeps exactly one subscription per
            // call.
            regionStatisticsForm.VisibleChanged -= RegionStatisticsForm_VisibleChanged;
            regionStatisticsForm.VisibleChanged += RegionStatisticsForm_VisibleChanged;
            bool isResetPos = false;
            Form ownerForm = this.FindForm();
            // The window is repositioned when it changes owner, or when the owning form now sits
            // on a different screen from the window, so it does not stay behind on the old
            // monitor.
            if (regionStatisticsForm.OwnerChartUC != this)
            {
                regionStatisticsForm.OwnerChartUC = this;
                isResetPos = true;
            }
            else
            {
                Screen oldScreen = null;
                Screen newScreen = null;
                oldScreen = Screen.FromPoint(new Point(regionStatisticsForm.Left, regionStatisticsForm.Top));
                if (ownerForm != null)
                {
                    newScreen = Screen.FromPoint(new Point(ownerForm.Left, ownerForm.Top));
                }
                if (oldScreen != null && newScreen != null)
                {
                    if (oldScreen.DeviceName != newScreen.DeviceName)
                    {
                        isResetPos = true;
                    }
                }
            }
            if (isResetPos)
            {
                ResetRegionStatisticsFormPos(tradeChart);
            }
        }

        private void SetRegionStatisticsFormOwner(Control ownerControl)
        {
            if (this.regionStatisticsForm == null)
            {
                return;
            }
            Form ownerForm = this.FindForm();
            if (ownerForm != null)
            {
                // Removing before adding keeps these handlers from stacking when the owner is set
                // more than once on the same form.
                ownerForm.FormClosing -= RegionStatisticsFormOwnerForm_FormClosing;
                ownerForm.FormClosing += RegionStatisticsFormOwnerForm_FormClosing;
                ownerForm.FormClosed -= RegionStatisticsFormOwnerForm_FormClosed;
                ownerForm.FormClosed += RegionStatisticsFormOwnerForm_FormClosed;
            }
            regionStatisticsForm.SetOwner(ownerForm, this, ownerControl);
        }

        private void ClearRegionStatisticsFormOwner()
        {
            if (this.regionStatisticsForm != null)
            {
                // Both the helper's owner references and the WinForms Owner are cleared, so a
                // closing form does not take the shared window with it.
                regionStatisticsForm.SetOwner(null, null, null);
                regionStatisticsForm.Owner = null;
            }
        }

        private void RegionStatisticsFormOwnerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClearRegionStatisticsFormOwner();
        }

        private void RegionStatisticsFormOwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form ownerForm = this.FindForm();
            if (this.regionStatisticsForm != null)
            {
                // The window is hidden only if this chart's form still owns it; if another chart
                // has taken it over, it stays visible.
                if (this.regionStatisticsForm.Owner == ownerForm)
                {
                    regionStatisticsForm.Hide();
                }
            }
        }

        private void ResetRegionStatisticsFormPos(TradeChart tradeChart)
        {
            // BeginInvoke needs a created handle, and positioning needs a parent form. The call is
            // deferred so it runs after the current layout pass.
            if (this.IsHandleCreated && this.FindForm() != null)
            {
                this.BeginInvoke(new Action(() =>
                {
                    tradeChart.SetRegionStatisticPos(true);

                    this.regionStatisticsForm.Tag = tradeChart;

                }));
            }
        }

        private void InitEvent()
        {
            this.buttonRight.Click += (o, e) =>
            {
                SwitchDealDetails();
            };
        }

        private void InitControls()
        {
            this.Dock = DockStyle.Fill;
            this.Margin = new Padding(0);
            tradeChart = new TradeChart();
            tradeChart.Dock = DockStyle.Fill;
            tradeChart.TabIndex = 0;
            tableLayoutPanel.Controls.Add(tradeChart);
            tableLayoutPanel.SetRow(tradeChart, 0);
            tableLayoutPanel.SetColumn(tradeChart, 0);
            labelStatus.Height = Win32Helper.GetDpiAwareY(20);
            // The console panel starts hidden; AddKlineConsole only fills it.
            ShowKlineConsole(false);
            AddKlineConsole();
            AddIndexBar();
        }

        private void AddKlineConsole()
        {
            klineConsole = new KLineConsole(this);
            klineConsole.Dock = DockStyle.Fill;
            panelConsole.Width = Win32Helper.GetDpiAwareX(250);
            panelConsole.Controls.Add(klineConsole);
        }

        private void AddIndexBar()
        {
            // The index bar is created only when the setting enables it and the terminal is not
            // the TB terminal; every use of kLineIndexBar is null-conditional for this reason.
            if (SysGlobals.GlSysSettings.SysTradeSettings.ShowKlineIndexBar && !AppHelper.IsCydaVik)
            {
                kLineIndexBar = new KLineIndexBarUC(this);
                this.panelKline.Controls.Add(kLineIndexBar);
            }
        }

        public void AddTempBarItems()
        {
            kLineIndexBar?.AddTempBarItems();
        }

        private void InitChart()
        {
            tradeChart.RemoveAll();
            InitChartSetting(tradeChart, this.PageSettingModel);
            tradeChart.CanMoveShape = true;
            AddChartEvent(tradeChart);
            tradeChart.ShapeZoomChanged += TradeChart_ShapeZoomChanged;
            tradeChart.ChartDivIndexChanged += TradeChart_ChartDivIndexChanged;
            tradeChart.ChartDivSelectionChanged += TradeChart_ChartDivSelectionChanged;
            tradeChart.CoordinateRangeChanged += tradeChart_CoordinateRangeChanged;
            IsShowHighLowInfo = SysGlobals.GlSysSettings.SysTradeSettings.IsShowHighLowInfo;
            buttonRight.Size = Win32Helper.DpiSize(12, 32);
            tableLayoutPanel.MouseDown += (o, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    SetKlineFocus();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // 兼容一下，鼠标右键点击落到右侧工具栏区域，无法响应k线。
                    TradeChart_ChartMouseUp(this.tradeChart, new SELREREX.TradeChart.Common.ChartMouseUpEventArgs(new MouseEventArgs(e.Button, e.Clicks, e.Location.X, e.Location.Y, e.Delta)));
                }
            };
            //焦点控件都在了主图表数据的中，导致快捷键处理不了，再次绑定快捷键
            tableLayoutPanel.PreviewKeyDown += (o, pe) =>
            {
                // Only the key code is carried over; modifier state comes from the KeyEventArgs
                // built from it.
                KeyEventArgs e = new KeyEventArgs(pe.KeyCode);
                CommonKlineChart_KeyDown(o, e, this.tradeChart);
            };
        }

        public void SetKlineFocus()
        {
            tableLayoutPanel.Focus();
        }

        /// <summary>
        /// This overload attaches only the common chart events; the div, selection, zoom and range
        /// handlers wired in the parameterless InitChart are not added here.
        /// </summary>
        private void InitChart(TradeChart tradeChart)
        {
            tradeChart.RemoveAll();
            InitChartSetting(tradeChart, this.PageSettingModel);
            tradeChart.CanMoveShape = true;
            AddChartEvent(tradeChart);
        }

        private void AddChartEvent(TradeChart tradeChart)
        {
            tradeChart.MouseDown += TradeChart_MouseDown;
            tradeChart.MouseMove += TradeChart_MouseMove;
            tradeChart.ChartMouseUp += TradeChart_ChartMouseUp;
            tradeChart.CoordinateWidthChanged += TradeChart_CoordinateWidthChanged;
            tradeChart.ChartDivMouseEnter += TradeChart_ChartDivMouseEnter;
            tradeChart.CrosshairVisibleChanged += TradeChart_CrosshairVisibleChanged;
            tradeChart.CrosshairIndexChanged += TradeChart_CrosshairIndexChanged;
            tradeChart.KeyDown += TradeChart_KeyDown;
            tradeChart.VisibleRangeChanged += TradeChart_VisibleRangeChanged;
            tradeChart.TradeChartZoomChanged += TradeChart_TradeChartZoomChanged;
        }

        private void DetachChartEvent(TradeChart tradeChart)
        {
            tradeChart.MouseDown -= TradeChart_MouseDown;
            tradeChart.MouseMove -= TradeChart_MouseMove;
            tradeChart.ChartMouseUp -= TradeChart_ChartMouseUp;
            tradeChart.CoordinateWidthChanged -= TradeChart_CoordinateWidthChanged;
            tradeChart.ChartDivMouseEnter -= TradeChart_ChartDivMouseEnter;
            tradeChart.CrosshairVisibleChanged -= TradeChart_CrosshairVisibleChanged;
            tradeChart.CrosshairIndexChanged -= TradeChart_CrosshairIndexChanged;
            tradeChart.KeyDown -= TradeChart_KeyDown;
            tradeChart.VisibleRangeChanged -= TradeChart_VisibleRangeChanged;
        }


        public void ChangeDetailCodeID(NativeCodeID codeID)
        {
            if (dealDetails != null)
            {
                dealDetails.ViewModel?.ChangeCodeIDExecute(codeID, false);
            }
            // Indicator indexes belong to the previous contract and are dropped when the code
            // changes.
            indicatorIndexDic.Clear();
        }

        /// <summary>
        /// 图表鼠标按下。
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void TradeChart_MouseDown(object sender, MouseEventArgs e)
        {
            var tradeChart = sender as TradeChart;
            if (tradeChart == null)
            {
                return;
            }

            // When a drawing type is pending, a single left click places the plot's first point at
            // the cursor inside the div under the mouse. Double clicks are ignored here.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                Point pCursor = tradeChart.PointToClient(Control.MousePosition);
                if (tradeChart.CurrentPlotType.HasValue)
                {
                    tradeChart.AddPlot(tradeChart.CurrentPlotType.Value, pCursor, 1, null, tradeChart.GetMouseOverDivID(), false);
                    tradeChart.RefreshGraph();
                }
            }
        }

        /// <summary>
        /// 画图功能
        /// </summary>
        /// <param name="plotType">图形类型</param>
        public void DrawPlot(EPlotType plotType)
        {
            // This only arms drawing mode; the shape is actually created on the next single left
            // click in TradeChart_MouseDown.
            tradeChart.IsDrawing = true;
            tradeChart.CurrentPlotType = plotType;
            tradeChart.Cursor = Cursors.Cross;
            tradeChart.ClearSelectedPlot();
        }

        private void InitPageSettingModel()
        {
            if (this.PageSettingModel == null)
            {
                // A clone is taken so that edits on this chart do not change the global page
                // settings.
                this.PageSettingModel = KLinePageSettingViewModel.ReadGlobalPageSettingModel().Clone();
            }
        }

        public void Cleanup()
        {
            // Cleanup runs at most once; later calls return immediately.
            if (m_IsCleanup)
            {
                return;
            }
            m_IsCleanup = true;
            if (crossHairWindow != null)
            {
                crossHairWindow.CrossHairWindowMouseEvent -= CrossHairWindow_CrossHairWindowMouseEvent;
                crossHairWindow.VisibleChanged -= CrossHairWindow_VisibleChanged;

            }
            // This global position event was subscribed in OnLoad, so it must be removed here or
            // the data center keeps this control alive.
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
            tradeChart.ChartMouseUp -= TradeChart_ChartMouseUp;
            tradeChart.CoordinateWidthChanged -= TradeChart_CoordinateWidthChanged;
            tradeChart.ChartDivIndexChanged -= TradeChart_ChartDivIndexChanged;
            tradeChart.ChartDivMouseEnter -= TradeChart_ChartDivMouseEnter;
            tradeChart.CrosshairVisibleChanged -= TradeChart_CrosshairVisibleChanged;
            tradeChart.CrosshairIndexChanged -= TradeChart_CrosshairIndexChanged;
            tradeChart.KeyDown -= TradeChart_KeyDown;
            tradeChart.ChartDivSelectionChanged -= TradeChart_ChartDivSelectionChanged;
            tradeChart.VisibleRangeChanged -= TradeChart_VisibleRangeChanged;
            tradeChart.CoordinateRangeChanged -= tradeChart_CoordinateRangeChanged;
            tradeChart.Dispose();
            this.ViewModel = null;
            shareUc = null;
            if (this.klineConsole != null)
            {
                this.klineConsole.Cleanup();
            }
            cKLineGraphList.Clear();
            cIndicatorGraphList.Clear();
            // After Cleanup these collections are null and the chart is disposed, so the control
            // must not be used again.
            indicatorDataDic = null;
            cKLineGraphList = null;
            cIndicatorGraphList = null;
            TBPlotHelper.Clear();
        }

        protected override void OnLoad(EventArgs e)
        {
            // A control that has already been loaded once skips re-initialisation, which keeps
            // OnLoad from subscribing the global and form events twice.
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            base.OnLoad(e);
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
            var ownerForm = this.FindForm();
            if (ownerForm != null)
            {
                this.ownerForm = ownerForm;
                // Closing the owning form triggers Cleanup; RemoveEventHandle detaches this when
                // the control must outlive that form.
                ownerForm.Closed += Form_Closed;
            }
            Task.Run(() =>
            {
                InitEvent();
            });
        }

        /// <summary>
        /// 大小改变事件
        /// </summary>
        /// <param name="e">事件</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Keeps the deal-details toggle button vertically centred on every resize.
            this.buttonRight.Top = (this.Height - this.buttonRight.Height) / 2;
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            var frm = sender as Form;
            if (frm != null)
            {
                // The handler detaches itself first, so Cleanup is reached only once through this
                // path.
                frm.Closed -= Form_Closed;
            }
            Cleanup();
            ownerForm = null;
        }

        public void RemoveEventHandle()
        {
            if (ownerForm != null)
            {
                ownerForm.Closed -= Form_Closed;
            }
            ownerForm = null;
        }

        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            // Position events can arrive on a non-UI thread, so label updates are marshalled to
            // the control's thread.
            bool isDelete = e.Action == DataCollectionChangedAction.Remove;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    SetAccountPositionSizeLabel(e.ChangedPSEList, isDelete);
                }));
            }
            else
            {
                SetAccountPositionSizeLabel(e.ChangedPSEList, isDelete);
            }
        }

        private void TradeChart_ChartDivIndexChanged(object sender, EventArgs e)
        {
            TradeChart tradeChart = sender as TradeChart;
            if (tradeChart == null)
            {
                return;
            }
            if (e == null)
            {
                return;
            }
            // Candle layers are collected in the chart's sorted div order, so listeners receive
            // layer ids in display order.
            var layerList = new List<int>();
            var divList = tradeChart.GetSortedChartDivList();
            foreach (var div in divList)
            {
                var shapes = tradeChart.ShapeManager.GetShapes(div.DivID);
                foreach (var shape in shapes)
                {
                    if (shape is SELREREX.TradeChart.CandleShape)
                    {
                        layerList.Add(shape.LayerID);
                    }
                }
            }
            KChartDisplayIndexChanged?.Invoke(this, new KChartDisplayIndexChangedEventArgs(layerList));
        }

        private void CommonKlineChart_KeyDown(object sender, KeyEventArgs e, TradeChart tradeChart)
        {
            //delete键
            if (e.Modifiers == 0 && e.KeyCode == Keys.Delete)
            {
                if (tradeChart != null && tradeChart.SelectedIndicator != null
                    && ViewModel != null)
                {
                    // The selected indicator's code identifies the formula passed to the deletion
                    // check and to DeleteStrategy.
                    var code = tradeChart.SelectedIndicator.Code;

                    var result = ViewModel.GetDeleteStrategyError(code, out var isCurrent);
                    if (!string.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(result, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (isCurrent)
                        {
                            // Formulas that exist only in the current workspace get a stronger
                            // warning, because deleting them cannot be undone.
                            result = $"公式[{code}]仅限本工作区可用，删除后不可恢复，是否继续删除？";
                        }
                        else
                        {
                            result = $"您确定要删除选中的公式[{code}]吗？";
                        }
                        if (MessageBox.Show(result, "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            ViewModel.DeleteStrategy(code);
                        }
                    }
                }
                else if (tradeChart != null && tradeChart.SelectedIndicator == null)
                {
                    // With no indicator selected, Delete removes the item from the custom quote
                    // list instead.
                    DelFromCustomQuote();
                }
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.D)
            {
                // 组合键Alt+D 呼出成交明细
                SwitchDealDetails();
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.C)
            {
                // 组合键Alt+C 呼出K线控制台
                SwitchConsole();
            }
            // When the key arrives from somewhere other than this control, it is re-raised on the
            // chart so the chart's own key handlers also see it.
            if (sender != this && tradeChart != null)
            {
                tradeChart.RaiseKeyDown(e);
            }
        }
    }
}
