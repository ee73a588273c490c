using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using CyvaNix.Common;
using CyvaNix.Log;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Common;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.KChart.Plot;
using BriviVik.Modules.KChart.Interface;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Interfaces;
using System.Drawing;
using static BriviVik.Modules.KChart.ChartHelper;


namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 股票图表用户控制
    /// </summary>
    public partial class KLineChart : UserControl,ITheme,IKLineChart
    {
        private double currentDateTime;

        private CrossHairWindow crossHairWindow;

        private PlotRegionStatistics statisticsShape;

        private RegionStatisticsForm regionStatisticsForm;

        private KLineIndexBarUC kLineIndexBar;

        public TradeChart tradeChart;

        private string xScaleFormat;

        private DealDetails dealDetails;

        private KLineConsole klineConsole;

        private Dictionary<DateTime, Dictionary<string, Dictionary<string, List<CUIIndicator>>>> indicatorDataDic;

        public CKLineGraph lastKLineGraph;

        private CKLineGraph currentKLineGraph;

        private CIndicatorGraph lastIndicatorGraph;

        private object shareUc;

        private double fistXValue;

        private bool noDealDetails;

        private bool m_IsCleanup;

        private Form ownerForm;

        private bool invokeCalcIndicatorZigZag;

        private System.ComponentModel.IContainer components;

        private Panel panelKline;

        private Panel panelConsole;

        private Panel pDealDetails;

        private Splitter splitter1;

        private Button buttonRight;

        private Label labelStatus;

        private ToolTip toolTip;

        private TableLayoutPanel tableLayoutPanel;

        public Panel panelLeft;

        private Panel panelKAndC;

        public void ShowCrosshairWindow(TradeChart tradeChart = null)
        {
            if (tradeChart == null)
            {
                tradeChart = this.tradeChart;
            }
            if (tradeChart == null)
            {
                return;
            }

            //根据配置初始化十字窗
            this.InitCrossHairWindow(tradeChart);

            // The position is reset before the crosshair state is checked; ResetCrosshairWindowPos
            // itself returns early unless the window is already visible and not locked.
            ResetCrosshairWindowPos(tradeChart);

            if (tradeChart.ShowCrossHair)
            {
                //设置十字窗的Owner        
                this.SetCrossHairWindowOwner(tradeChart);
                crossHairWindow.Show();
                crossHairWindow.Activate();

                ResetHoverKLineGraph(tradeChart);

                this.RaiseCrosshairIndexChanged(tradeChart.GetXValue(tradeChart.CrossStopIndex));
                //更新十字窗提示信息
                this.UpdateCrossHairInfo(tradeChart);
                // Unsubscribe before subscribing so repeated calls to ShowCrosshairWindow never
                // attach the handler twice; without the removal each show would add one more
                // VisibleChanged callback.
                crossHairWindow.VisibleChanged -= CrossHairWindow_VisibleChanged;
                crossHairWindow.VisibleChanged += CrossHairWindow_VisibleChanged;                
            }
            else
            {
                crossHairWindow.Hide();
                // With the crosshair off, the current time is parked on the last bar so
                // UpdateLastCrosshairInfo treats the window as following the newest bar.
                currentDateTime = tradeChart.GetLastXValue();
                // Publishing the minimum date tells the shared chart that no bar is under the
                // cursor; UpdateCrosshairData ignores this same value when it comes back in.
                RaiseCrosshairIndexChanged(ClientUtils.GetMinDateTime());
            }
        }

        /// <summary>
        /// Fetches the shared crosshair window and moves it when it is claimed by another chart
        /// control, when it sits on a different screen from the owner form, or when the
        /// follow-crosshair setting is on.
        /// </summary>
        private void InitCrossHairWindow(TradeChart tradeChart)
        {
            crossHairWindow = GetCrossHairWindow();
            
            bool isOwnerChange = false;
            Form ownerForm = this.FindForm();
            // The window is shared between chart controls, so a change of OwnerChartUC means it
            // may still sit where the previous control put it.
            if (crossHairWindow.OwnerChartUC != this)
            {
                crossHairWindow.OwnerChartUC = this;
                isOwnerChange = true;
            }
            else
            {
                Screen screen1 = null;
                Screen screen2 = null;

                // Screens are compared by the top-left corners of the window and the form; a form
                // moved to another monitor counts as an owner change so the tooltip follows it.
                screen1 = Screen.FromPoint(new Point(crossHairWindow.Left, crossHairWindow.Top));

                if (ownerForm != null)
                {
                    screen2 = Screen.FromPoint(new Point(ownerForm.Left, ownerForm.Top));
                }

                if (screen1 != null && screen2 != null && screen1.DeviceName != screen2.DeviceName)
                {
                    isOwnerChange = true;
                }
            }

            var syssetdata = SysGlobals.GlSysSettings.SysTradeSettings;
            if (isOwnerChange || syssetdata.IsFollowCrosshair)
            {
                this.ResetCrosshairWindowPos(tradeChart);
            }
        }

        /// <summary>
        /// 设置十字窗的Owner
        /// </summary>
        /// <param name="chart"></param>
        private void SetCrossHairWindowOwner(TradeChart chart)
        {
            if (crossHairWindow == null)
            {
                return;
            }

            Form ownerForm = this.FindForm();

            if (ownerForm != null)
            {
                // Remove, then add, so the handlers stay single however often the owner is set
                // again on mouse moves.
                ownerForm.FormClosing -= OwnerForm_FormClosing;
                ownerForm.FormClosing += OwnerForm_FormClosing;

                ownerForm.FormClosed -= OwnerForm_FormClosed;
                ownerForm.FormClosed += OwnerForm_FormClosed;
            }
            // SetOwner is called even when FindForm returns null, which detaches the window from
            // any previous form.
            crossHairWindow.SetOwner(ownerForm, this, chart);
        }

        /// <summary>
        /// 重新调整十字窗位置
        /// </summary>
        private void ResetCrosshairWindowPos(TradeChart tradeChart)
        {
            // PointToScreen and BeginInvoke both need a created handle and a form, so positioning
            // is skipped until the control is hosted.
            if (!this.IsHandleCreated || this.FindForm() == null)
            {
                return;
            }

            if (crossHairWindow.IsLockPosition)
            {
                return;
            }

            if (!crossHairWindow.Visible)
            {
                return;
            }

            // Positioning is posted to the message loop so it runs after the current show or mouse
            // event is finished and uses the final chart bounds.
            this.BeginInvoke(new Action(() =>
            {
                GuiUtils.moveControlToVisibleScreen(crossHairWindow);
                // The popup is placed against the chart's screen rectangle, from client (0,0) to
                // its bottom-right corner.
                GuiUtils.PlacePopup(tradeChart.PointToScreen(new System.Drawing.Point(0, 0)), tradeChart.PointToScreen(new System.Drawing.Point(tradeChart.ClientRectangle.Right, tradeChart.ClientRectangle.Bottom)), crossHairWindow);
                return;
            }));
        }

        int DrawLineCount = 0;

        /// <summary>
        /// 鼠标移动到TradeChart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_MouseMove(object sender, MouseEventArgs e)
        {
            // The hash code of the chart under the mouse is stored so that RefreshCrossHairInfo
            // and UpdateCrossHairInfo only update the tooltip from that chart and ignore the
            // others.
            void SetCurrentChart(TradeChart chart)
            {
                if (crossHairWindow != null)
                {
                    crossHairWindow.CurChartHashCode = chart.GetHashCode();
                }
            }
            TradeChart chart1 = sender as TradeChart;
            if (chart1 == null)
            {
                return;
            }
            SetCurrentChart(chart1);
            // isUpdate is false because RefreshCrossHairInfo on the next line already updates the
            // tooltip text.
            this.ComTradeChartChartDivMouseEnter(chart1, false);
            RefreshCrossHairInfo(chart1);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_ChartDivMouseEnter(object sender, ChartDivMouseEnterEventArgs e)
        {
            TradeChart chart = sender as TradeChart;
            ComTradeChartChartDivMouseEnter(chart);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="tradeChart"></param>
        /// <param name="isUpdate"></param>
        private void ComTradeChartChartDivMouseEnter(TradeChart tradeChart, bool isUpdate = true)
        {
            if (tradeChart == null)
            {
                return;
            }
            if (!tradeChart.ShowCrossHair || crossHairWindow == null)
            {
                return;
            }
            this.ResetCrosshairWindowPos(tradeChart);

            this.ResetHoverKLineGraph(tradeChart);
            if (isUpdate)
            {
                this.UpdateCrossHairInfo(tradeChart);
            }
        }

        private CKLineGraph hoverKLineGraph;
        /// <summary>
        /// Picks the graph whose layer matches the hovered division: the candle shape's layer
        /// first, otherwise the first shape's layer. If neither is found, layId stays -1 and
        /// hoverKLineGraph keeps its previous value unless a graph has LayerId -1.
        /// </summary>
        private void ResetHoverKLineGraph(TradeChart tradeChart)
        {
            if (tradeChart.HoverDiv == null)
            {
                return;
            }
            int layId = -1;
            var shapeList = tradeChart.ShapeManager.GetShapes(tradeChart.HoverDiv.DivID);

            var _k = shapeList.Where(it => it is CandleShape).FirstOrDefault();
            if (_k != null)
            {
                layId = _k.LayerID;
            }
            if (layId == -1)
            {
                var shape = shapeList.FirstOrDefault();
                if (shape != null)
                {
                    layId = shape.LayerID;
                }
            }

            foreach (var item in cKLineGraphList)
            {
                if (item.LayerId == layId)
                {
                    hoverKLineGraph = item;
                    break;
                }
            }
        }

        /// <summary>
        /// 十字窗隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CrossHairWindow_VisibleChanged(object sender, EventArgs e)
        {
            // While another form owns the shared window and it is visible, the change belongs to
            // that owner and this chart's state is left alone.
            if(!CheckCrosshairWindowOwner() && crossHairWindow.Visible)
            {
                return;
            }
            // Hiding the window, for example when the user closes it, also turns the crosshair off
            // on the main chart so the two stay in step.
            if (crossHairWindow != null && !crossHairWindow.Visible)
            {
                this.tradeChart.ShowCrossHair = false;
                this.tradeChart.Invalidate();
            }
            if (!tradeChart.ShowCrossHair)
            {
                this.RaiseCrosshairIndexChanged(ClientUtils.GetMinDateTime());
            }
        }

        private bool CheckCrosshairWindowOwner()
        {
            var m_ownerForm = FindForm();
            // For an MDI child the window may be owned by the MDI parent instead of the child
            // form, and that still counts as owned by this control.
            if (crossHairWindow?.Owner == m_ownerForm || (m_ownerForm != null && m_ownerForm.IsMdiChild && crossHairWindow?.Owner == m_ownerForm.MdiParent))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 十字窗改变了,整个图表也改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_CrosshairVisibleChanged(object sender, CrosshairVisibleChangedEventArgs e)
        {
            ShowCrosshairWindow(sender as TradeChart);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_CrosshairIndexChanged(object sender, CrosshairIndexChangedEventArgs e)
        {
            TradeChart chart = sender as TradeChart;
            if (chart == null)
            {
                return;
            }

            if (chart.ShowCrossHair)
            {                
                // A hidden window with no owner, as after the owner form closed, is set up again
                // through the full show path instead of only being updated.
                if (crossHairWindow != null && !crossHairWindow.Visible && crossHairWindow.Owner == null)
                {
                    ShowCrosshairWindow();
                    return;
                }
                if (CheckCrosshairWindowOwner())
                {
                    //更新十字窗的数据
                    this.UpdateCrosshairData(chart, e.XValue, true);

                    //触发十字光标改变的事件
                    this.RaiseCrosshairIndexChanged(e.XValue);
                }
            }
        }

        /// <summary>
        /// 十字窗鼠标动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CrossHairWindow_CrossHairWindowMouseEvent(object sender, MouseEventArgs e)
        {
            // Mouse events from the tooltip window are forwarded to whichever chart lies under the
            // screen point, checking the main chart first and then the plot sub-charts, so the
            // crosshair keeps tracking when the cursor passes over the window.
            Point p = (sender as Control).PointToScreen(e.Location);
            TradeChart chart = this.tradeChart;
            if (!this.tradeChart.ClientRectangle.Contains(this.tradeChart.PointToClient(p)))
            {
                List<TradeChart> charts = this.GetPlotTradeCharts(false);
                foreach (var item in charts)
                {
                    if (item.ClientRectangle.Contains(item.PointToClient(p)))
                    {
                        chart = item;
                        break;
                    }
                }
            }
            // The event is dropped when another chart control has taken the shared window.
            if (chart.IsDisposed || crossHairWindow.OwnerChartUC != this)
            {
                return;
            }
            chart.RaiseMouseMove(e);
        }

        /// <summary>
        /// 设置十字光标改变后当前时间
        /// </summary>
        /// <param name="time"></param>
        private void RaiseCrosshairIndexChanged(double time)
        {
            currentDateTime = time;
            if(GetShareUc() is ISuperChart chart)
            {
                chart.RaiseCrosshairIndexChanged(currentDateTime);
            }            
        }

        /// <summary>
        /// 更新十字窗数据
        /// </summary>
        /// <param name="tradeChart">操作的表格</param> 
        /// <param name="xValue">光标当前位置X值</param>
        private void UpdateCrosshairData(TradeChart tradeChart, double xValue, bool useShowCrossHair)
        {
            if (m_IsCleanup)
            {
                return;
            }

            // Comparison uses a 1e-6 tolerance because x values are dates stored as doubles; the
            // minimum date marks "no crosshair" and must not overwrite currentDateTime.
            if (ClientUtils.DoubleEquals(xValue, ClientUtils.GetMinDateTime(), -6))
            {
                return;
            }

            // Exact equality is enough here; it only skips a redraw when the same bar is reported
            // again.
            if (currentDateTime != xValue)
            {                                    
                currentDateTime = xValue;
                RefreshCrossHairInfo(tradeChart);
            }            
        }

        /// <summary>
        /// 刷新十子窗数据
        /// </summary>
        /// <param name="tradeChart"></param>
        private void RefreshCrossHairInfo(TradeChart tradeChart)
        {
            if (!tradeChart.ShowCrossHair || crossHairWindow == null || !crossHairWindow.Visible || crossHairWindow.CurChartHashCode != tradeChart.GetHashCode())
            {
                return;
            }          
            // Ownership and position are checked again on each refresh because the owner form may
            // have moved to another screen since the window was shown.
            InitCrossHairWindow(tradeChart);
            this.SetCrossHairWindowOwner(tradeChart);
            UpdateCrossHairInfo(tradeChart);
        }

        /// <summary>
        /// 清除十字窗的Owner
        /// </summary>
        private void ClearCrosshairWindowOwner()
        {
            if (crossHairWindow != null)
            {
                // The window is detached while the form is still closing, so closing the form does
                // not close or dispose the shared window with it.
                crossHairWindow.SetOwner(null, null, null);
                crossHairWindow.Owner = null;
            }
        }

        private void OwnerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClearCrosshairWindowOwner();
        }

        private void OwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form ownerForm = this.FindForm();
            // Hide only while this form still owns the window; another chart may already have
            // claimed it.
            if (crossHairWindow != null && crossHairWindow.Owner == ownerForm)
            {
                crossHairWindow.Hide();
            }
        }

        /// <summary>
        /// 更新数据到最新时间
        /// </summary>
        private void UpdateLastCrosshairInfo()
        {
            if (m_IsCleanup)
            {
                return;
            }

            if (tradeChart.DataSource == null || tradeChart.DataSource.Default.RowCount == 0)
            {
                return;
            }

            double xValue = tradeChart.GetLastXValue();

            bool bIsMaxXValue = false;

            // Exact comparison against the last bar's x value: the crosshair counts as "at the
            // latest bar" only if currentDateTime was set from that same value.
            if (currentDateTime == xValue)
            {
                bIsMaxXValue = true;
            }

            if (!tradeChart.ShowCrossHair || bIsMaxXValue)
            {                
                UpdateCrossHairInfo(tradeChart);
                // rec is one less than the value GetRecordByXValue returns for the last bar. The
                // stop index moves forward only if it was sitting on the bar before, so a
                // crosshair parked on an older bar stays where it is.
                int rec = tradeChart.GetRecordByXValue(xValue) - 1;
                if (bIsMaxXValue || tradeChart.CrossStopIndex == rec - 1)
                {
                    tradeChart.CrossStopIndex = rec;
                }
            }                 
        }
        
        /// <summary>
        /// 更新十字窗数据
        /// </summary>
        /// <param name="tradeChart"></param>
        private void UpdateCrossHairInfo(TradeChart tradeChart)
        {
            if (m_IsCleanup)
            {
                return;
            }

            // Only the chart recorded as current may write the tooltip; other charts that share
            // the window return here.
            if (crossHairWindow != null && crossHairWindow.CurChartHashCode != tradeChart.GetHashCode())
            {
                return;
            }

            if (crossHairWindow != null && crossHairWindow.Visible && crossHairWindow.OwnerChartUC == this)
            {
                var curGoodsCode = hoverKLineGraph?.GoodsCode ?? default(torsafen.NativeCodeID);
                var curTimeType = hoverKLineGraph == null ? torsafen.NativeTimeType.UnkownTimeType : GetTimeType(this.hoverKLineGraph.Term);
                double preClose = 0;
                // Sub-charts (PaintID other than -1) have no candle data, so they get a model that
                // carries only the time and zero prices.
                var kLine = tradeChart.PaintID == -1 ? GetKLine(currentDateTime, tradeChart) : new KLineDataModel() { time = this.currentDateTime};

                double preTime = tradeChart.GetPrevXValue(this.currentDateTime);
                // When there is no previous bar (minimum date), the bar's own open is used as the
                // previous close; for example the first bar with open 10.5 gives preClose 10.5.
                if (ClientUtils.DoubleEquals(preTime, ClientUtils.GetMinDateTime(), -6))
                {
                    preClose = kLine.open;
                }
                else                
                {
                    var kLinePre = GetKLine(preTime, tradeChart);
                    preClose = kLinePre.close;
                }

                var isKLineShowDataRange = true;
                if (tradeChart.HoverDiv != null)
                {
                    // The price-range part of the tooltip is shown only when the hovered division
                    // uses a date x scale.
                    isKLineShowDataRange = tradeChart.HoverDiv.MainScaleType == XScaleType.Date? true : false;
                }
                crossHairWindow.ViewModel.UpdateTooltipData(curGoodsCode, curTimeType, kLine, preClose, isKLineShowDataRange, GetIndexTooltipList(tradeChart, this.currentDateTime));
            }
        }

        /// <summary>
        /// Maps the chart period to the native time type. Periods not listed, such as multi-minute
        /// periods, fall back to cntNonePeriod.
        /// </summary>
        public static torsafen.NativeTimeType GetTimeType(ETerm term)
        {
            torsafen.NativeTimeType type = torsafen.NativeTimeType.UnkownTimeType;
            switch (term)
            {
                case ETerm.Tick:
                    type = torsafen.NativeTimeType.T1;
                    break;
                case ETerm.Seconds:
                    type = torsafen.NativeTimeType.S10;
                    break;
                case ETerm.Minitus:
                    type = torsafen.NativeTimeType.M1;
                    break;
                case ETerm.Hour:
                    type = torsafen.NativeTimeType.H1;
                    break;
                case ETerm.Day:
                    type = torsafen.NativeTimeType.D1;
                    break;
                case ETerm.Week:
                    type = torsafen.NativeTimeType.W1;
                    break;
                case ETerm.Month:
                    type = torsafen.NativeTimeType.MON1;
                    break;
            }
            return type;
        }

        const int MAINLAYERID = 0;

        /// <summary>
        /// 更新tbcid的数据
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyTBPlot"></param>
        public void UpdateTBIndicator(CIndicatorGraph cIndicatorGraph, StrategyTBPlot strategyTBPlot)
        {
            if (m_IsCleanup)
            {
                return;
            }
            // Every graph that is updated is registered once, so later passes can find it.
            if (!cIndicatorGraphList.Contains(cIndicatorGraph))
            {
                cIndicatorGraphList.Add(cIndicatorGraph);
            }

            if (cIndicatorGraph.IsCleared)
            {
                cIndicatorGraph.IsCleared = false;
            }
                        
            TBPlotHelper.AnalySisStrategyTBPlotData(cIndicatorGraph, strategyTBPlot);
        }

        public Action KLineInited;

        public Action KLineUIStatusChanged;

        public Action MasterKLineDataInited;

        public bool IsShowHighLowInfo;

        public string MasterKLineTitle;


        public void PushExecute(CIndicatorGraph cIndicatorGraph, List<WrapTBPlotItem> plotItemList)
        {
            // Toolbar layout is suspended while charts are added so the toolbar is laid out only
            // once after the whole batch.
            ViewModel.ViewAction.View.KlineToolBar.SuspendLayout();
            foreach (var plotItem in plotItemList)
            {
                //新增的布局，绘图ID为1时，chart不一样，但是数据共享，数据读取逻辑放在chart里
                List<WrapTBPlotItem> pidlist = GetPaintID(plotItem);
                foreach (var pid in pidlist)
                {
                    this.AddTradeChartByPaintID(cIndicatorGraph, pid, plotItem);
                }
            }
            ViewModel.ViewAction.View.KlineToolBar.ResumeLayout();
            ViewModel.ViewAction.View.KlineToolBar.PerformLayout();
            this.tradeChart.RefreshGraph();
            List<TradeChart> charts = GetPlotTradeCharts(false);

            foreach (var item in charts)
            {
                item.RefreshGraph();
            }
            // Full relayout happens only the first time a given indicator code is pushed; later
            // pushes just refresh the graphs already in place.
            if (!this.mergeFlagList.Contains(cIndicatorGraph.Indicatorinfo.Code))
            {
                this.mergeFlagList.Add(cIndicatorGraph.Indicatorinfo.Code);
                this.ResetLayout();
            }
            this.UpdateLastCrosshairInfo();
        }

        /// <summary>
        /// Works out which plot items, and so which charts, a plot item draws into. The result is
        /// never empty: when nothing matches, one item with PaintID -1 stands for the main chart.
        /// </summary>
        public List<WrapTBPlotItem> GetPaintID(WrapTBPlotItem plotItem)
        {
            List<WrapTBPlotItem> wList = new List<WrapTBPlotItem>();
            //轴图形 圆点图形   且属于一个组的
            if (plotItem.IsFigure || plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer)
            {
                if (plotItem.GroupID != null)
                {
                    // A group ID of 0 sends the plot to the main chart (PaintID -1).
                    if (plotItem.GroupID.Value == 0) //说明绘图结果是0，，则绘图ID改变
                    {
                        wList.Add(new WrapTBPlotItem() { PaintID = -1 });
                        return wList;
                    }
                    var c = TBPlotHelper.GetGroupMainPaintID(plotItem.GroupID.Value);
                    var wp = TBPlotHelper.PlotCache.GetCachePlotItem(c);
                    if (wp != null)
                    {
                        wList.Add(wp);
                    }
                }
                else
                {
                    wList.Add(plotItem);
                }
            }
            else //非轴图形
            {
                var pidList = TBPlotHelper.GetOverID(plotItem.PaintID, tradeChart.PaintID);
                foreach (var item in pidList)
                {
                    var wp = TBPlotHelper.PlotCache.GetCachePlotItem(item);
                    if (wp != null)
                    {
                        wList.Add(wp);
                    }
                }
            }
            if (wList.Count == 0)
            {
                wList.Add(new WrapTBPlotItem() { PaintID = -1 });
            }
            return wList;
        }

        private string GetShapeName(long layerId, string code, long paintID, string plotName, bool isTable)
        {
            // Table (layer-type) plots leave the layer id out of the name, so the same strategy
            // and paint id share one shape across layers. Example: layer 2, code "A", paint 5,
            // plot "L" gives "INDICATOR2A5L", or "INDICATORA5L" for a table plot.
            string isTableFlag = isTable == false ? layerId.ToString() : string.Empty;
            return $"INDICATOR{isTableFlag}{code}{paintID}{plotName}";
        }

        private string GetGroupID(long layerId, string code, string figureGroupID, bool isTable = false)
        {
            string isTableFlag = isTable == false ? layerId.ToString() : string.Empty;
            return $"INDICATOR{isTableFlag}{code}{figureGroupID}";
        }

        private void AddTradeChartByPaintID(CIndicatorGraph cIndicatorGraph, WrapTBPlotItem pid, WrapTBPlotItem plotItem)
        {
            bool GetPlotItemLayerId()
            {
                if (pid == null)
                {
                    return false;
                }
                var layerInfo = GetLayerID((int)plotItem.Seq);
                plotItem.LayerId = layerInfo.Item1;
                // A layer lookup that reports a result but returns layer -1 means the plot has no
                // place to go, so it is skipped.
                if (layerInfo.Item2 && plotItem.LayerId == -1)
                {
                    return false;
                }
                return true;
            }
            if (!GetPlotItemLayerId())
            {
                return;
            }
            string strategyName = cIndicatorGraph.Indicatorinfo.Code;
            AnalyGroupID(pid, plotItem, strategyName, out var shapeName, out var groupID, out var groupIDWidthoutLayerId, out var hasFigureGroup, out var isZeroGroup);

            TradeChart chart = GetOrCreateTradeChart(pid, plotItem);
            if (chart == null)
            {
                return;
            }
            if (chart.LayerIsHide((int)plotItem.LayerId))
            {
                return;
            }
            ChartDiv div = null;
            if (!plotItem.IsPaint)
            {
                Indicator mInidicator = null;
                InitShapeRet initGraphRet = null;

                long tableID = plotItem.LayerId;

                if (plotItem.PlotType != torsafen.NativeTBPlotItemType.PlotType_TradeSignal)//不是共用图表的数据
                {
                    string updateFigureGroupID = groupID;
                    //shape
                    div = chart.GetDivByGroupID(groupID, hasFigureGroup);
                    // For layer plots the division lookup is retried with hasFigureGroup forced to
                    // true.
                    if (div == null && plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer)
                    {
                        div = chart.GetDivByGroupID(groupID, true);
                    }
                    // A figure drawn on its own chart may have been registered under the group id
                    // without the layer, so that key is tried next and is then used for any new
                    // division.
                    if (div == null && plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotFigure)
                    {
                        if (chart.PaintID == plotItem.PaintID)
                        {
                            div = chart.GetDivByGroupID(groupIDWidthoutLayerId, hasFigureGroup);
                            if (div == null)
                            {
                                div = chart.GetDivByGroupID(groupIDWidthoutLayerId, true);
                            }
                            updateFigureGroupID = groupIDWidthoutLayerId;
                        }
                    }
                    if (div == null)//区域不存在
                    {
                        div = AddTBIndicatorChartDiv(cIndicatorGraph, tableID, plotItem, updateFigureGroupID, hasFigureGroup, chart, isZeroGroup);
                        if (div == null)
                        {
                            return;
                        }
                        div.FigureGroupID = updateFigureGroupID;
                        mInidicator = AddIndicator(cIndicatorGraph, (int)tableID, chart);
                    }
                    else
                    {
                        // Indicators on a chart are keyed by strategy code followed by table id,
                        // for example "A" and table 3 give "A3".
                        string key = $"{strategyName}{tableID}";
                        if (chart.Indicators.ContainsKey(key))
                        {
                            mInidicator = chart.Indicators[key];
                        }                        
                    }
                    if (!canAddOrUpdate(chart, plotItem, div, shapeName))
                    {
                        return;
                    }
                    if (mInidicator != null)
                    {
                        initGraphRet = InitIndicatorShape(chart, mInidicator, div, (int)tableID, shapeName, groupID, plotItem, cIndicatorGraph);
                    }
                    UpdateTableChart(plotItem, chart);
                }
                // This runs for shared-signal plots as well, even though they skip the division
                // and shape setup above, so initGraphRet may be null.
                TBPlotHelper.DoTBPlotItem(plotItem, ViewModel?.TradeSolutionService.TradeSolution.GetCreateSource(strategyName), shapeName, initGraphRet, chart, ViewModel?.ViewAction);
            }
            SetShowStatus(plotItem, chart, cIndicatorGraph);
            UpdateShowDivAndChart(chart, div);
        }

        private void AnalyGroupID(WrapTBPlotItem pid, WrapTBPlotItem plotItem, string strategyName, out string shapeName, out string groupID, out string groupIDWidthoutLayerId, out bool hasFigureGroup, out bool isZeroGroup)
        {
            long tableID = plotItem.LayerId;
            string legend = plotItem.Legend;
            string figureGroupID = string.Empty;
            // For a zero-group item the grouping comes from pid, the main chart entry, rather than
            // from the plot item itself.
            var plotItemGroup = pid.IsZeroGroup ? pid : plotItem;
            shapeName = GetShapeName(tableID, strategyName, plotItemGroup.PaintID, legend, plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer);
            isZeroGroup = plotItemGroup.IsZeroGroup;
            hasFigureGroup = plotItemGroup.HasFigureGroup;
            figureGroupID = plotItemGroup.FigureGroupID;
            groupID = GetGroupID(tableID, strategyName, figureGroupID, plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer);
            // Passing isTable true drops the layer id from the key, which gives the fallback key
            // used for figure plots.
            groupIDWidthoutLayerId = GetGroupID(tableID, strategyName, figureGroupID, true);
        }

        private void UpdateShowDivAndChart(TradeChart chart, ChartDiv chartDiv)
        {
            if (chartDiv == null)
            {
                return;
            }
            bool bRet = false;
            bool bVisible = false;
            // Division visibility follows its shapes: the division is visible if at least one of
            // its shapes is visible, unless strategy visibility controls it. Heights are
            // recomputed only when visibility actually changes.
            if (!chartDiv.IsTacticsVisible)
            {
                var shapes = chart.ShapeManager.GetShapes(chartDiv.DivID);
                bVisible = (from it1 in shapes where it1.IsVisible select it1).Count() > 0;
                bRet = chartDiv.IsVisible != bVisible;
                if (chart.AllowAjustLayout)
                {
                    chartDiv.IsVisible = bVisible;
                    if (bRet)
                    {
                        chart.AdjustAllDivHeight();
                    }
                }
            }
            // In the same way a chart is hidden when none of its divisions are visible, and the
            // outer layout is redone only when chart visibility changes.
            if (!chart.IsTacticsVisible)
            {
                var divList = chart.DicChartDiv.Values.ToList();
                bVisible = (from it1 in divList where it1.IsVisible select it1).Count() > 0;
                bRet = chart.Visible != bVisible;
                chart.Visible = bVisible;
                if (bRet && chart.AllowAjustLayout)
                {
                    this.ResetLayout();
                }
            }
        }

        private void UpdateTableChart(WrapTBPlotItem plotItem, TradeChart tradeChart)
        {
            // Table-style layer charts show no axes, scroll bar, zoom or crosshair; only the data
            // area is drawn.
            if(plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer)
            {
                tradeChart.LeftYScaleWidth = 0;
                tradeChart.LeftCoordinateType = BriviVik.Entities.Enums.ECoordinateType.Price;
                tradeChart.RightYScaleWidth = 0;
                tradeChart.RightCoordinateType = BriviVik.Entities.Enums.ECoordinateType.Price;
                tradeChart.AllowDrop = false;
                tradeChart.AllowZoom = false;
                tradeChart.AllowResample = false;
                tradeChart.AllowShowCross = false;
                tradeChart.ShowHScrollBar = false;
                tradeChart.ShowSplitLine = false;
                tradeChart.GetSortedChartDivList().ForEach(it =>
                {
                    it.XScale.Visible = false;
                    it.XScale.Height = 0;
                });
            }
        }
        private TradeChart AddChart(WrapTBPlotItem plotItem, long pid)
        {
            // A plot marked hidden gets no chart, and callers must handle the null return.
            if (plotItem.PlotShowStatusInfo != null && plotItem.PlotShowStatusInfo.IsHide)
            {
                return null;
            }
            TradeChart chart = new TradeChart();
            chart.isNewTradeChart = true;
            chart.Name = "chart" + pid;
            chart.Dock = System.Windows.Forms.DockStyle.Fill;
            chart.PaintID = pid;
            this.InitChart(chart);
            chart.SetXScaleField("数值", plotItem.XType);
            UpdateTableChart(plotItem, chart);
            this.tableLayoutPanel.Controls.Add(chart);
            this.SetChartLayout(plotItem, chart);
            this.ResetLayout();

            //指标线叠加时，只有Y轴说明不合适，则显示数值轴
            if (plotItem.IsFigure && plotItem.PlotType!= torsafen.NativeTBPlotItemType.PlotType_String && !plotItem.IsZeroGroup)
            {
                chart.IsShowAllDataRange = true;
                chart.InitValid = true;
            }
            return chart;
        }

        private void SetChartLayout(WrapTBPlotItem plotItem, TradeChart chart)
        {
            this.SetChartLayoutInfo(plotItem, chart);
            this.AdjustHeight();
        }
    }
}
