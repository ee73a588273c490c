/*
 * Shows K-line (candlestick) charts for one or more contract layers, with their indicators, trade
 * signals, commentary and strategy print output, and manages the crosshair tooltip window and the
 * region statistics window. The main TradeChart sits in a table layout, and further TradeCharts
 * are created in other cells when strategy plot items name another paint id. Graph objects push
 * data in through the Update* methods, which write bar values into time-keyed data-source columns
 * named by layer, such as OPEN2 or CLOSE2, and then refresh the affected panes and the crosshair.
 * Strategy plot items go through TBPlotHelper, whose ActionPush callback is PushExecute; it finds
 * or creates the target chart and pane by paint id and group id, applies show or hide status, and
 * re-lays out the table. Cleanup sets m_IsCleanup, unhooks events and disposes the main chart;
 * most update and crosshair entry points check that flag first.
 */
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
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using DevExpress.XtraEditors;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Trade;
using QuotePageSettingModel = ZenleTec.Modules.Entities.KChart.PageSettingModel;
using BriviVik.Modules.Services;
using BriviVik.Modules.KChart.Views.Chart;
using DevExpress.XtraBars.Docking;
using TradeChart = SELREREX.TradeChart.TradeChart;
using System.Windows.Forms.VisualStyles;
using StatisticsItem = BriviVik.Modules.KChart.Models.StatisticsItem;
using EPlotType = SELREREX.TradeChart.EPlotType;
using System.Runtime.ExceptionServices;
using ClientUtils = CyvaNix.Common.ClientUtils;
using System.Linq.Expressions;
using BriviVik.Entities;
using Newtonsoft.Json.Linq;
using BriviVik.Common.Quote;
using ZenleTec.Services.Model;
using BriviVik.Common.CustomQuote;
using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using BriviVik.Modules.KChart;
using LanroVik;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Chart;
using System.ComponentModel;
using DevExpress.Utils;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.KChart;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using Newtonsoft.Json;
using BriviVik.Modules.Interfaces;
using DalnoTia.Modules.Interfaces.TradeUnit;
using MapPoints = System.Collections.Generic.List<System.Tuple<float, float>>;
using DevExpress.XtraTab;
using DalnoTia.Modules.Interfaces;


namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 股票图表用户控制
    /// </summary>
    /// <summary>
    /// 用于显示K线及相关图表指标
    /// </summary>
    /// <summary>
    /// K线图
    /// </summary>
    public partial class KLineChart : UserControl,ITheme,IKLineChart
    {
        /// <summary>
        /// X value of the bar the crosshair points at, in the chart's numeric time form.
        /// ClientUtils.GetMinDateTime() marks "no crosshair position". RaiseCrosshairIndexChanged
        /// and UpdateCrosshairData write it; UpdateCrossHairInfo, UpdateLastCrosshairInfo and
        /// GetCurrentKLine read it.
        /// </summary>
        private double currentDateTime;

        /// <summary>
        /// Crosshair tooltip window returned by GetCrossHairWindow in InitCrossHairWindow. Its
        /// OwnerChartUC names the KLineChart that controls it, and its CurChartHashCode names the
        /// TradeChart allowed to push tooltip data, so several charts can share one window without
        /// overwriting each other.
        /// </summary>
        private CrossHairWindow crossHairWindow;

        /// <summary>
        /// Region statistics drawing currently reported. The keys of its first two points are the
        /// start and end x values passed to GetStatistics.
        /// </summary>
        private PlotRegionStatistics statisticsShape;

        private RegionStatisticsForm regionStatisticsForm;

        /// <summary>
        /// Index bar control, created in AddIndexBar only when the system setting enables it and
        /// AppHelper.IsCydaVik is false; every use goes through a null-conditional call.
        /// </summary>
        private KLineIndexBarUC kLineIndexBar;

        /// <summary>
        /// Main chart, created in InitControls and placed at row 0, column 0 of tableLayoutPanel.
        /// The Update* methods write K-line data into its data source, and charts added for other
        /// paint ids come from AddChart.
        /// </summary>
        public TradeChart tradeChart;

        private string xScaleFormat;

        private DealDetails dealDetails;

        private KLineConsole klineConsole;

        /// <summary>
        /// Lookup of indicator values by bar time, then indicator code, then shape id. Cleanup sets
        /// it to null.
        /// </summary>
        private Dictionary<DateTime, Dictionary<string, Dictionary<string, List<CUIIndicator>>>> indicatorDataDic;

        /// <summary>
        /// Graph last reported through KineGraphChanged; FireKineGraphChanged compares
        /// CurrentKLineGraph with it so the event fires only on a real change.
        /// </summary>
        public CKLineGraph lastKLineGraph;

        private CKLineGraph currentKLineGraph;

        /// <summary>
        /// Indicator graph last reported through IndicatorGraphChanged; FireIndicatorGraphChanged
        /// uses it to skip repeated notifications.
        /// </summary>
        private CIndicatorGraph lastIndicatorGraph;

        /// <summary>
        /// Parent view cached by GetShareUc on first use; crosshair time changes are forwarded to
        /// it when it implements ISuperChart. Cleanup clears it.
        /// </summary>
        private object shareUc;

        /// <summary>
        /// X value of the first visible bar, saved by TradeChart_ShapeZoomChanged before the view
        /// model reloads data; RestoreChartInfo uses it to put the view back on the same bar after
        /// the reload.
        /// </summary>
        private double fistXValue;

        /// <summary>
        /// When true the deal details panel and its toggle button stay hidden and ShowDealDetails
        /// does nothing.
        /// </summary>
        private bool noDealDetails;

        /// <summary>
        /// Set once by Cleanup. Update and crosshair methods return early after it because Cleanup
        /// disposes the main chart and sets the graph lists to null.
        /// </summary>
        private bool m_IsCleanup;

        /// <summary>
        /// Form whose Closed event OnLoad subscribed to; Form_Closed and RemoveEventHandle detach
        /// from it and clear this field.
        /// </summary>
        private Form ownerForm;

        /// <summary>
        /// Dirty flag for the dynamic zigzag. TradeChart_VisibleRangeChanged and ShowHighLowInfo
        /// set it; CalcIndicatorZigZag recomputes only when it is set and clears it first.
        /// </summary>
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

        /// <summary>
        /// Shows or hides the crosshair window to match the chart's ShowCrossHair flag. With no
        /// argument the main chart is used. When shown, the window is repositioned, given this
        /// control's form as owner, brought to front, and filled with the bar under the crosshair;
        /// the new time is also broadcast. When hidden, currentDateTime falls back to the last bar
        /// and the "no position" time is broadcast to the parent view.
        /// </summary>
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

            ResetCrosshairWindowPos(tradeChart);

            if (tradeChart.ShowCrossHair)
            {
                //设置十字窗的Owner        
                this.SetCrossHairWindowOwner(tradeChart);
                crossHairWindow.Show();
                crossHairWindow.Activate();

                // The hover graph must be set before the tooltip update below, because
                // UpdateCrossHairInfo takes the goods code and term from it.
                ResetHoverKLineGraph(tradeChart);

                this.RaiseCrosshairIndexChanged(tradeChart.GetXValue(tradeChart.CrossStopIndex));
                //更新十字窗提示信息
                this.UpdateCrossHairInfo(tradeChart);
                // Removing the handler before adding it keeps one subscription however often the
                // window is shown.
                crossHairWindow.VisibleChanged -= CrossHairWindow_VisibleChanged;
                crossHairWindow.VisibleChanged += CrossHairWindow_VisibleChanged;                
            }
            else
            {
                crossHairWindow.Hide();
                // With the crosshair off, the tooltip follows the newest bar, which
                // UpdateLastCrosshairInfo relies on when comparing against the last x value.
                currentDateTime = tradeChart.GetLastXValue();
                RaiseCrosshairIndexChanged(ClientUtils.GetMinDateTime());
            }
        }

        /// <summary>
        /// Fetches the shared crosshair window and claims it for this control. It is repositioned
        /// over the chart when it was last used by another KLineChart, when its top-left corner is
        /// on a different monitor (by device name) than the owning form's top-left corner, or when
        /// the system trade setting asks the window to follow the crosshair.
        /// </summary>
        private void InitCrossHairWindow(TradeChart tradeChart)
        {
            crossHairWindow = GetCrossHairWindow();
            
            bool isOwnerChange = false;
            Form ownerForm = this.FindForm();
            // The window is shared, so OwnerChartUC may still point at another KLineChart;
            // switching it counts as an owner change and forces a new position.
            if (crossHairWindow.OwnerChartUC != this)
            {
                crossHairWindow.OwnerChartUC = this;
                isOwnerChange = true;
            }
            else
            {
                Screen windowScreen = null;
                Screen ownerScreen = null;

                windowScreen = Screen.FromPoint(new Point(crossHairWindow.Left, crossHairWindow.Top));

                if (ownerForm != null)
                {
                    ownerScreen = Screen.FromPoint(new Point(ownerForm.Left, ownerForm.Top));
                }

                if (windowScreen != null && ownerScreen != null && windowScreen.DeviceName != ownerScreen.DeviceName)
                {
                    isOwnerChange = true;
                }
            }

            // IsFollowCrosshair makes every call reposition the window, not only on owner or
            // monitor changes.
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

            // FindForm can return null while the control is not yet on a form; SetOwner is then
            // called with a null owner.
            Form ownerForm = this.FindForm();

            if (ownerForm != null)
            {
                // Each handler is removed before being added so repeated calls keep one
                // subscription. FormClosing releases ownership first because Windows Forms closes
                // owned forms along with their owner, and the shared window must outlive any one
                // chart form.
                ownerForm.FormClosing -= OwnerForm_FormClosing;
                ownerForm.FormClosing += OwnerForm_FormClosing;

                ownerForm.FormClosed -= OwnerForm_FormClosed;
                ownerForm.FormClosed += OwnerForm_FormClosed;
            }
            crossHairWindow.SetOwner(ownerForm, this, chart);
        }

        /// <summary>
        /// 重新调整十字窗位置
        /// </summary>
        private void ResetCrosshairWindowPos(TradeChart tradeChart)
        {
            // Placement needs a window handle and a form, since BeginInvoke and PointToScreen need
            // them. A locked window keeps its position, and a hidden one is skipped; it is placed
            // on the next call once visible.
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

            // Placement is posted to the message queue so it runs after the current event
            // finishes, using the chart's screen rectangle from its top-left to its bottom-right
            // client corner.
            this.BeginInvoke(new Action(() =>
            {
                GuiUtils.moveControlToVisibleScreen(crossHairWindow);
                GuiUtils.PlacePopup(tradeChart.PointToScreen(new System.Drawing.Point(0, 0)), tradeChart.PointToScreen(new System.Drawing.Point(tradeChart.ClientRectangle.Right, tradeChart.ClientRectangle.Bottom)), crossHairWindow);
                return;
            }));
        }

        /// <summary>
        /// Running count of drawings; GetCountByPlotBase returns it plus one and UpDateCount
        /// increments it.
        /// </summary>
        int DrawLineCount = 0;

        /// <summary>
        /// 鼠标移动到TradeChart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_MouseMove(object sender, MouseEventArgs e)
        {
            // Records which TradeChart last had the mouse. RefreshCrossHairInfo and
            // UpdateCrossHairInfo compare this hash with the chart they are asked about, so with
            // several charts in the table only the one under the cursor feeds the window.
            void SetCurrentChart(TradeChart chart)
            {
                if (crossHairWindow != null)
                {
                    crossHairWindow.CurChartHashCode = chart.GetHashCode();
                }
            }
            TradeChart senderChart = sender as TradeChart;
            if (senderChart == null)
            {
                return;
            }
            SetCurrentChart(senderChart);
            // Passing false repositions the window and resets the hover graph without a tooltip
            // update; RefreshCrossHairInfo then updates after rechecking ownership.
            this.ComTradeChartChartDivMouseEnter(senderChart, false);
            RefreshCrossHairInfo(senderChart);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeChart_ChartDivMouseEnter(object sender, ChartDivMouseEnterEventArgs e)
        {
            // Pane-enter events go through the same handler as mouse moves but also refresh the
            // tooltip, since the pane, and so its K-line layer, changed.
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

        /// <summary>
        /// K-line graph of the pane under the mouse; UpdateCrossHairInfo takes the goods code and
        /// term for the tooltip from it.
        /// </summary>
        private CKLineGraph hoverKLineGraph;
        /// <summary>
        /// Finds the layer of the hovered pane, preferring a candle shape and otherwise the first
        /// shape of the pane, and picks the K-line graph on that layer. If the pane has no shapes
        /// or no graph has that layer, the previous hoverKLineGraph is kept.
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
            // When another form owns the shared window and it is visible, the change is not ours
            // and is ignored. When the window becomes hidden, the main chart's crosshair is
            // switched off and redrawn, and the "no position" time is broadcast so linked views
            // drop their marker.
            if(!CheckCrosshairWindowOwner() && crossHairWindow.Visible)
            {
                return;
            }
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

        /// <summary>
        /// True when the crosshair window is owned by this control's form, or by its MDI parent
        /// when the form is an MDI child. Crosshair index changes are applied only when this holds,
        /// so a chart that does not own the window leaves it alone.
        /// </summary>
        private bool CheckCrosshairWindowOwner()
        {
            var m_ownerForm = FindForm();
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
            // Toggling the crosshair on a chart shows or hides the shared window for that chart.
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
            // The window can cover the chart, so mouse events over it are converted to screen
            // points and forwarded to whichever of this control's charts lies under the point,
            // starting with the main chart. This lets the crosshair keep moving while the pointer
            // is over the tooltip window.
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
            // A disposed chart cannot take the event, and a window now serving another KLineChart
            // must not drive this one's charts.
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
            // Stores the new time and passes it to the parent view when that implements
            // ISuperChart, which keeps linked charts on the same bar. The "no position" marker is
            // passed on unchanged.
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
            // Nothing is updated once the control is cleaned up.
            if (m_IsCleanup)
            {
                return;
            }

            // The "no position" marker, equal to the minimum date within ClientUtils.DoubleEquals'
            // tolerance, is not a bar and must not replace the stored time.
            if (ClientUtils.DoubleEquals(xValue, ClientUtils.GetMinDateTime(), -6))
            {
                return;
            }

            // Tooltip work happens only when the crosshair actually moved to another bar.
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
            // Refreshes only while the crosshair is on, the window is visible and this chart is
            // the one the mouse last moved over. The window is then claimed and placed again
            // before its data is updated, because another chart may have taken it in between.
            if (!tradeChart.ShowCrossHair || crossHairWindow == null || !crossHairWindow.Visible || crossHairWindow.CurChartHashCode != tradeChart.GetHashCode())
            {
                return;
            }          
            InitCrossHairWindow(tradeChart);
            this.SetCrossHairWindowOwner(tradeChart);
            UpdateCrossHairInfo(tradeChart);
        }

        /// <summary>
        /// 清除十字窗的Owner
        /// </summary>
        private void ClearCrosshairWindowOwner()
        {
            // Releases the shared window: SetOwner is given nulls and Owner is cleared, so closing
            // the owning form does not take the window with it.
            if (crossHairWindow != null)
            {
                crossHairWindow.SetOwner(null, null, null);
                crossHairWindow.Owner = null;
            }
        }

        /// <summary>
        /// Runs before the form closes so the owned crosshair window is detached in time.
        /// </summary>
        private void OwnerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClearCrosshairWindowOwner();
        }

        private void OwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form ownerForm = this.FindForm();
            // Hide only while this form still owns the window or it was left without an owner
            // while closing; another chart may already have claimed it.
            if (crossHairWindow != null && (crossHairWindow.Owner == ownerForm || crossHairWindow.Owner == null))
            {
                crossHairWindow.Hide();
            }
        }

        /// <summary>
        /// 更新数据到最新时间
        /// </summary>
        private void UpdateLastCrosshairInfo()
        {
            // Keeps the tooltip and crosshair stop on the newest bar as data arrives. The update
            // happens when the crosshair is off or already on the last bar. rec is the record
            // before the one GetRecordByXValue returns; the stop index is moved to it when the
            // crosshair was on the last bar or one record before rec. For example, if
            // GetRecordByXValue returns 100, rec is 99, and a stop index of 98 advances to 99.
            if (m_IsCleanup)
            {
                return;
            }

            // An empty or missing data source has no last bar to follow.
            if (tradeChart.DataSource == null || tradeChart.DataSource.Default.RowCount == 0)
            {
                return;
            }

            double xValue = tradeChart.GetLastXValue();

            bool bIsMaxXValue = false;

            if (currentDateTime == xValue)
            {
                bIsMaxXValue = true;
            }

            if (!tradeChart.ShowCrossHair || bIsMaxXValue)
            {                
                UpdateCrossHairInfo(tradeChart);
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
            // Builds the tooltip for the bar at currentDateTime and pushes it to the window's view
            // model. It runs only when this chart is the current one by hash, and the window is
            // visible and owned by this control.
            if (m_IsCleanup)
            {
                return;
            }

            if (crossHairWindow != null && crossHairWindow.CurChartHashCode != tradeChart.GetHashCode())
            {
                return;
            }

            if (crossHairWindow != null && crossHairWindow.Visible && crossHairWindow.OwnerChartUC == this)
            {
                // Without a hover graph the goods code falls back to its default and the time type
                // to UnkownTimeType.
                var curGoodsCode = hoverKLineGraph?.GoodsCode ?? default(torsafen.NativeCodeID);
                var curTimeType = hoverKLineGraph == null ? torsafen.NativeTimeType.UnkownTimeType : GetTimeType(this.hoverKLineGraph.Term);
                double preClose = 0;
                // Prices are read only from the chart whose PaintID is -1, the value GetPaintID
                // uses for the main chart; other charts get a model carrying only the time.
                var kLine = tradeChart.PaintID == -1 ? GetKLine(currentDateTime, tradeChart) : new KLineDataModel() { time = this.currentDateTime};

                // The previous close comes from the bar before the crosshair. On the first bar
                // there is none, so the bar's own open is used, which makes its change measure
                // against its opening price.
                double preTime = tradeChart.GetPrevXValue(this.currentDateTime);
                if (ClientUtils.DoubleEquals(preTime, ClientUtils.GetMinDateTime(), -6))
                {
                    preClose = kLine.open;
                }
                else                
                {
                    var kLinePre = GetKLine(preTime, tradeChart);
                    preClose = kLinePre.close;
                }

                // Date-scaled panes, or no hovered pane at all, show the bar's data range; a pane
                // with another x scale type does not.
                var isKLineShowDataRange = true;
                if (tradeChart.HoverDiv != null)
                {
                    isKLineShowDataRange = tradeChart.HoverDiv.MainScaleType == XScaleType.Date? true : false;
                }
                crossHairWindow.ViewModel.UpdateTooltipData(curGoodsCode, curTimeType, kLine, preClose, isKLineShowDataRange, GetIndexTooltipList(tradeChart, this.currentDateTime));
            }
        }

        /// <summary>
        /// Maps a chart term to the native time type used by the tooltip: Tick to T1, Seconds to
        /// S10, Minitus to M1, Hour to H1, Day to D1, Week to W1, Month to MON1. Any other term
        /// gives UnkownTimeType.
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
            // Registering the graph here lets later lookups by indicator code, such as
            // GetIndicatorGraph or the signal style lookup, find graphs that only ever sent plot
            // data.
            if (!cIndicatorGraphList.Contains(cIndicatorGraph))
            {
                cIndicatorGraphList.Add(cIndicatorGraph);
            }

            // IsCleared is set by ClearData(CIndicatorGraph); new data makes the graph live again.
            if (cIndicatorGraph.IsCleared)
            {
                cIndicatorGraph.IsCleared = false;
            }
                        
            // TBPlotHelper parses the plot and reports items through ActionPush, which the
            // constructor points at PushExecute.
            TBPlotHelper.AnalySisStrategyTBPlotData(cIndicatorGraph, strategyTBPlot);
        }

        /// <summary>
        /// Invoked at the end of each InitKLineChart call after a candle has been set up.
        /// </summary>
        public Action KLineInited;

        /// <summary>
        /// Invoked after the console or deal details panel is shown or hidden so listeners can
        /// re-layout.
        /// </summary>
        public Action KLineUIStatusChanged;

        /// <summary>
        /// Invoked once after the first history load, and again after ChangeGraph re-arms
        /// isMasterKLineDataInited.
        /// </summary>
        public Action MasterKLineDataInited;

        /// <summary>
        /// Read from the system trade settings in InitChart; ShowHighLowInfo adds the zigzag
        /// high/low indicator only when it is true.
        /// </summary>
        public bool IsShowHighLowInfo;

        /// <summary>
        /// Code plus term text of the sequence-0 graph, for example "code 5&lt;term&gt;线", set in
        /// InitKLineChart.
        /// </summary>
        public string MasterKLineTitle;


        /// <summary>
        /// Receives parsed plot items for one indicator and places each one on every chart
        /// GetPaintID resolves for it. The toolbar layout is suspended during the loop, all charts
        /// are redrawn afterwards, and the table layout is reset only the first time an indicator
        /// code arrives, which mergeFlagList records.
        /// </summary>
        public void PushExecute(CIndicatorGraph cIndicatorGraph, List<WrapTBPlotItem> plotItemList)
        {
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
            // The main chart is not in GetPlotTradeCharts(false), so it is refreshed on its own
            // first.
            this.tradeChart.RefreshGraph();
            List<TradeChart> charts = GetPlotTradeCharts(false);

            foreach (var item in charts)
            {
                item.RefreshGraph();
            }
            // RefreshData clears mergeFlagList through ResetTableLayout, so an indicator that is
            // cleared and re-sent triggers the layout reset again.
            if (!this.mergeFlagList.Contains(cIndicatorGraph.Indicatorinfo.Code))
            {
                this.mergeFlagList.Add(cIndicatorGraph.Indicatorinfo.Code);
                this.ResetLayout();
            }
            // New plot rows may extend the data past the bar the crosshair followed.
            this.UpdateLastCrosshairInfo();
        }

        /// <summary>
        /// Decides which chart or charts a plot item is drawn on; each returned item's PaintID
        /// picks a chart, and -1 picks the main chart. Figure and layer items in group 0 go to the
        /// main chart, grouped items go to their group's main cached item, and ungrouped ones stay
        /// on their own chart. Other items are drawn on every overlay id TBPlotHelper.GetOverID
        /// gives relative to the main chart's PaintID. An empty result also falls back to the main
        /// chart.
        /// </summary>
        public List<WrapTBPlotItem> GetPaintID(WrapTBPlotItem plotItem)
        {
            List<WrapTBPlotItem> wList = new List<WrapTBPlotItem>();
            //轴图形 圆点图形   且属于一个组的
            if (plotItem.IsFigure || plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer)
            {
                if (plotItem.GroupID != null)
                {
                    if (plotItem.GroupID.Value == 0) //说明绘图结果是0，，则绘图ID改变
                    {
                        wList.Add(new WrapTBPlotItem() { PaintID = -1 });
                        return wList;
                    }
                    // An item whose group main id has no cached plot item adds nothing here and
                    // falls to the main chart through the empty-list rule below.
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

        /// <summary>
        /// Builds the shape key from layer, indicator code, paint id and plot name. Table shapes
        /// leave the layer out so one table is shared across layers. Example: layer 2, code "MA",
        /// paint 5, plot "L1" gives "INDICATOR2MA5L1", or "INDICATORMA5L1" for a table.
        /// </summary>
        private string GetShapeName(long layerId, string code, long paintID, string plotName, bool isTable)
        {
            string isTableFlag = isTable == false ? layerId.ToString() : string.Empty;
            return $"INDICATOR{isTableFlag}{code}{paintID}{plotName}";
        }

        /// <summary>
        /// Builds the pane group key the same way but from the figure group id; for example layer
        /// 2, code "MA", group "G1" gives "INDICATOR2MAG1", or "INDICATORMAG1" with isTable true.
        /// GetDivByGroupID searches panes by this key.
        /// </summary>
        private string GetGroupID(long layerId, string code, string figureGroupID, bool isTable = false)
        {
            string isTableFlag = isTable == false ? layerId.ToString() : string.Empty;
            return $"INDICATOR{isTableFlag}{code}{figureGroupID}";
        }

        /// <summary>
        /// Places one plot item on the chart chosen by pid. It resolves the item's layer, names the
        /// shape and group, finds or creates the chart, and for drawable items finds or creates the
        /// pane, indicator and shape before TBPlotHelper.DoTBPlotItem fills the data. Show or hide
        /// status and pane and chart visibility are applied at the end, also for items with IsPaint
        /// set.
        /// </summary>
        private void AddTradeChartByPaintID(CIndicatorGraph cIndicatorGraph, WrapTBPlotItem pid, WrapTBPlotItem plotItem)
        {
            // Resolves the item's layer from its goods sequence. When goods exist but the sequence
            // maps to no displayed layer (-1), the item is dropped; with no goods at all it
            // continues with layer -1.
            bool GetPlotItemLayerId()
            {
                if (pid == null)
                {
                    return false;
                }
                var layerInfo = GetLayerID((int)plotItem.Seq);
                plotItem.LayerId = layerInfo.Item1;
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
            // Produces the shape name, the pane group key with and without the layer, and the
            // group flags used for pane lookup below.
            AnalyGroupID(pid, plotItem, strategyName, out var shapeName, out var groupID, out var groupIDWidthoutLayerId, out var hasFigureGroup, out var isZeroGroup);

            TradeChart chart = GetOrCreateTradeChart(pid, plotItem);
            if (chart == null)
            {
                return;
            }
            // Items on a hidden layer are skipped before any pane or shape is created.
            if (chart.LayerIsHide((int)plotItem.LayerId))
            {
                return;
            }
            ChartDiv div = null;
            // Items with IsPaint set skip the pane, shape and data steps and only get their show
            // status applied below.
            if (!plotItem.IsPaint)
            {
                Indicator mInidicator = null;
                InitShapeRet initGraphRet = null;

                long tableID = plotItem.LayerId;

                // Trade-signal items are handled by DoTBPlotItem alone, with no pane or shape and
                // a null initGraphRet.
                if (plotItem.PlotType != torsafen.NativeTBPlotItemType.PlotType_TradeSignal)//不是共用图表的数据
                {
                    string updateFigureGroupID = groupID;
                    //shape
                    div = chart.GetDivByGroupID(groupID, hasFigureGroup);
                    if (div == null && plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer)
                    {
                        div = chart.GetDivByGroupID(groupID, true);
                    }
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
                        // A new pane also needs a new Indicator; the pane may sit on the candle
                        // pane (main mode), a child pane or a pane of its own, see
                        // AddTBIndicatorChartDiv.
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
                        // The key matches the shape id AddIndicator uses, indicator code followed
                        // by layer, for example "MA2".
                        string key = $"{strategyName}{tableID}";
                        if (chart.Indicators.ContainsKey(key))
                        {
                            mInidicator = chart.Indicators[key];
                        }                        
                    }
                    // The shape is skipped when its x-scale type conflicts with the pane's, see
                    // canAddOrUpdate.
                    if (!canAddOrUpdate(chart, plotItem, div, shapeName))
                    {
                        return;
                    }
                    if (mInidicator != null)
                    {
                        initGraphRet = InitIndicatorShape(chart, mInidicator, div, (int)tableID, shapeName, groupID, plotItem, cIndicatorGraph);
                    }
                    // Layer plots turn their chart into a plain table view with no axes, zoom or
                    // crosshair.
                    UpdateTableChart(plotItem, chart);
                }
                // The create source from the trade solution tags the data; the view model may be
                // null, in which case null is passed.
                TBPlotHelper.DoTBPlotItem(plotItem, ViewModel?.TradeSolutionService.TradeSolution.GetCreateSource(strategyName), shapeName, initGraphRet, chart, ViewModel?.ViewAction);
            }
            // Visibility is applied after the data so hiding and showing can take empty panes and
            // charts into account.
            SetShowStatus(plotItem, chart, cIndicatorGraph);
            UpdateShowDivAndChart(chart, div);
        }

        /// <summary>
        /// Computes the names used to place a plot item. For items whose target pid is a zero
        /// group, the paint id and group flags come from pid, so all group-0 items share the main
        /// chart's names; otherwise they come from the item. isTable is true for layer plots, which
        /// leaves the layer out of the shape and group keys.
        /// </summary>
        private void AnalyGroupID(WrapTBPlotItem pid, WrapTBPlotItem plotItem, string strategyName, out string shapeName, out string groupID, out string groupIDWidthoutLayerId, out bool hasFigureGroup, out bool isZeroGroup)
        {
            long tableID = plotItem.LayerId;
            string legend = plotItem.Legend;
            string figureGroupID = string.Empty;
            var plotItemGroup = pid.IsZeroGroup ? pid : plotItem;
            shapeName = GetShapeName(tableID, strategyName, plotItemGroup.PaintID, legend, plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer);
            isZeroGroup = plotItemGroup.IsZeroGroup;
            hasFigureGroup = plotItemGroup.HasFigureGroup;
            figureGroupID = plotItemGroup.FigureGroupID;
            groupID = GetGroupID(tableID, strategyName, figureGroupID, plotItem.PlotType == torsafen.NativeTBPlotItemType.cntTBPlotLayer);
            groupIDWidthoutLayerId = GetGroupID(tableID, strategyName, figureGroupID, true);
        }

        /// <summary>
        /// Makes visibility follow content unless an explicit show status controls it. A pane not
        /// set by tactics is visible only when at least one of its shapes is, with heights
        /// recomputed when that changes. A chart not set by tactics is visible only when one of its
        /// panes is, with the table re-laid out when that changes. Pane visibility is only applied
        /// when the chart allows layout adjustment.
        /// </summary>
        private void UpdateShowDivAndChart(TradeChart chart, ChartDiv chartDiv)
        {
            if (chartDiv == null)
            {
                return;
            }
            bool bRet = false;
            bool bVisible = false;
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

        /// <summary>
        /// Layer plots are drawn as tables, so the chart loses both y axes, dragging, zoom,
        /// resampling, the crosshair, the scrollbar, split lines and every pane's x scale.
        /// </summary>
        private void UpdateTableChart(WrapTBPlotItem plotItem, TradeChart tradeChart)
        {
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
        /// <summary>
        /// Creates an extra chart for a paint id, unless the plot item's show status says hidden,
        /// in which case null is returned and the item is not drawn. The chart is named "chart"
        /// plus the paint id, set up like the main chart, keyed on the "数值" x field with the item's
        /// x type, added to the table and laid out.
        /// </summary>
        private TradeChart AddChart(WrapTBPlotItem plotItem, long pid)
        {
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
            // The x scale uses the item's own type, which canAddOrUpdate later compares against
            // when shapes are added.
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

        /// <summary>
        /// Places a chart in the table. Without layout data a new percent row is appended and the
        /// chart goes into it in column 0; RowStyles.Add returns the new row's index. With layout
        /// data, rows or columns are padded until the requested index exists. For example, Row 3
        /// with one row style adds three styles and sets RowCount to at least 4. Requested spans
        /// are applied as given.
        /// </summary>
        private void SetChartLayoutInfo(WrapTBPlotItem plotItem, TradeChart chart)
        {
            if (plotItem.PlotLayout == null)
            {
                tableLayoutPanel.SetRow(chart, tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent)));
                tableLayoutPanel.SetColumn(chart, 0);
                tableLayoutPanel.RowCount = tableLayoutPanel.RowStyles.Count;
                return;
            }
            if (plotItem.PlotLayout.Row.HasValue)
            {
                while (tableLayoutPanel.RowStyles.Count <= plotItem.PlotLayout.Row)
                {
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent));
                }
                tableLayoutPanel.RowCount = Math.Max(plotItem.PlotLayout.Row.Value + 1, tableLayoutPanel.RowCount);
                tableLayoutPanel.SetRow(chart, plotItem.PlotLayout.Row.Value);
            }
            if (plotItem.PlotLayout.Column.HasValue)
            {
                while (tableLayoutPanel.ColumnStyles.Count <= plotItem.PlotLayout.Column)
                {
                    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent));
                }
                tableLayoutPanel.ColumnCount = Math.Max(plotItem.PlotLayout.Column.Value + 1, tableLayoutPanel.ColumnCount);
                tableLayoutPanel.SetColumn(chart, plotItem.PlotLayout.Column.Value);
            }
            if (plotItem.PlotLayout.CrossCellRow.HasValue)
            {
                tableLayoutPanel.SetRowSpan(chart, plotItem.PlotLayout.CrossCellRow.Value);
            }
            if (plotItem.PlotLayout.CrossCellColumn.HasValue)
            {
                tableLayoutPanel.SetColumnSpan(chart, plotItem.PlotLayout.CrossCellColumn.Value);
            }
        }

        /// <summary>
        /// Gives every row and column an equal percentage; with 4 rows each row gets 25%, with 2
        /// columns each column gets 50%.
        /// </summary>
        void AdjustHeight()
        {
            foreach (RowStyle item in tableLayoutPanel.RowStyles)
            {
                item.Height = (1.0f / tableLayoutPanel.RowCount) * 100f;
            }
            foreach (ColumnStyle item in tableLayoutPanel.ColumnStyles)
            {
                item.Width = (1.0f / tableLayoutPanel.ColumnCount) * 100f;
            }
        }
        /// <summary>
        /// Rebuilds cell spans from scratch: the main chart and each cached plot item's chart get a
        /// span of 1, then spans from plot layouts are applied again, then TBPlotHelper merges
        /// empty cells and sets size weights.
        /// </summary>
        private void ResetLayout()
        {
            void ResetRowColLayout()
            {
                tableLayoutPanel.SetRowSpan(tradeChart, 1);
                tableLayoutPanel.SetColumnSpan(tradeChart, 1);
                foreach (WrapTBPlotItem plotItem in TBPlotHelper.PlotCache.Values)
                {
                    TradeChart chart = GetTradeChartByPaintID(plotItem);
                    if (chart == null) { continue; }
                    tableLayoutPanel.SetRowSpan(chart, 1);
                    tableLayoutPanel.SetColumnSpan(chart, 1);
                    OnlyUpdateChartLayout(plotItem, chart);
                }
            }
            void OnlyUpdateChartLayout(WrapTBPlotItem plotItem, TradeChart chart)
            {
                if (plotItem.PlotLayout == null)
                { return; }
                if (plotItem.PlotLayout.CrossCellRow.HasValue)
                {
                    tableLayoutPanel.SetRowSpan(chart, plotItem.PlotLayout.CrossCellRow.Value);
                }
                if (plotItem.PlotLayout.CrossCellColumn.HasValue)
                {
                    tableLayoutPanel.SetColumnSpan(chart, plotItem.PlotLayout.CrossCellColumn.Value);
                }
            }

            ResetRowColLayout();
            TBPlotHelper.AutoMergeEmptyCells(tableLayoutPanel);
            TBPlotHelper.SetSizeWeight(tableLayoutPanel);
        }
        /// <summary>
        /// Returns the charts in the table and any maximized chart moved into panelKline. The main
        /// chart is left out unless isIncludeKline is true.
        /// </summary>
        private List<TradeChart> GetPlotTradeCharts(bool isIncludeKline = false)
        {
            List<TradeChart> tradeCharts = panelKline.Controls.OfType<TradeChart>().ToList();
            tradeCharts.AddRange(tableLayoutPanel.Controls.OfType<TradeChart>());
            if (isIncludeKline) { return tradeCharts; }
            return tradeCharts.Where(it => it != tradeChart).ToList();
        }
        /// <summary>
        /// Opens the region statistics window for a newly drawn statistics plot. The point-changed
        /// callback is assigned, not added, so only the latest chart receives it, and the deleted
        /// handler is attached once. The window is then claimed, owned, filled and shown.
        /// </summary>
        public void ShowRegionStatistics(PlotBase plotBase)
        {
            statisticsShape = plotBase as PlotRegionStatistics;
            statisticsShape.PlotPointChanged = UpdatePlotPointChanged;
            statisticsShape.PlotDeleted -= StatisticsShape_PlotDeleted;
            statisticsShape.PlotDeleted += StatisticsShape_PlotDeleted;
            InitRegionStatisticsForm();
            SetRegionStatisticsFormOwner(tradeChart);
            SetStatisticsInfo();
            regionStatisticsForm.Show();
            regionStatisticsForm.Activate();
        }
        /// <summary>
        /// Fills the statistics window for the current region plot. From the pane holding the plot
        /// it takes the first shape's layer, finds the candle pane and candle on that layer and the
        /// K-line graph with the candle's layer, and computes statistics between the plot's first
        /// two point keys. It stops quietly whenever a link in that chain is missing.
        /// </summary>
        private void SetStatisticsInfo()
        {
            if (regionStatisticsForm == null || statisticsShape == null) { return; }
            var shapeList = tradeChart.ShapeManager.GetShapes(statisticsShape.OwnedDivID);
            if (shapeList.Count == 0) { return; }
            var chartDiv = tradeChart.GetCandleDivByLayer(shapeList.FirstOrDefault().LayerID);
            if (chartDiv == null) { return; }
            var candle = tradeChart.GetCandleShape(chartDiv.DivID);
            if (candle == null) { return; }
            var linq = cKLineGraphList.Where(it => it.LayerId == candle.LayerID);
            if (linq.Count() == 0) { return; }
            var cKLineGraph = linq.FirstOrDefault();
            regionStatisticsForm.Term = cKLineGraph.Term;
            regionStatisticsForm.TermValue = cKLineGraph.TermValue;
            var statisticsItem = GetStatistics(candle.LayerID, statisticsShape.PointList[0].Key, statisticsShape.PointList[1].Key);
            regionStatisticsForm.StatisticsInfo = statisticsItem;
        }
        /// <summary>
        /// Dragging a region point recomputes statistics and redraws the window's controls.
        /// </summary>
        private void UpdatePlotPointChanged(object sender)
        {
            SetStatisticsInfo();
            regionStatisticsForm.UpdateControlInfo();
        }
        private void StatisticsShape_PlotDeleted(object sender)
        {
            ChartHelper.HideRegionStatisticsWindow();
        }
        /// <summary>
        /// Maps a goods sequence number to its layer. Item1 is the goods' LayerIndex only when the
        /// sequence is in range and the goods are displayed, else -1; Item2 is true when any goods
        /// exist. For example, sequence 1 where goods 1 are hidden gives (-1, true), and
        /// AddTradeChartByPaintID drops the item.
        /// </summary>
        private Tuple<long, bool> GetLayerID(int seq)
        {
            long layerID = -1; bool isExistGoods = false;
            if (ViewModel != null && ViewModel.TradeModel != null)
            {
                var tradeModelList = ViewModel.TradeModel.ReadAllTradeGoods();
                if (tradeModelList != null
                && seq >= 0 && seq < tradeModelList.Count
                && tradeModelList[seq].GoodsSetting.IsDisplay)
                {
                    layerID = tradeModelList[seq].LayerIndex;
                }
                isExistGoods = tradeModelList != null && tradeModelList.Count > 0;
            }
            return new Tuple<long, bool>(layerID, isExistGoods);
        }
        /// <summary>
        /// Applies a plot item's show or hide instruction. Items without one inherit the status
        /// cached for the chart's paint id. Paint targets a whole chart, or a group-0 pane on it;
        /// DataSource targets a layer's panes; Shape targets one shape; Kline targets the candles
        /// of a layer. The table is re-laid out when a chart's visibility changed.
        /// </summary>
        private void SetShowStatus(WrapTBPlotItem plotItem, TradeChart tradeChart, CIndicatorGraph cIndicatorGraph)
        {
            bool layoutChanged = false;
            bool chartShowHide = false;
            if (plotItem.PlotShowStatusInfo == null)
            {
                WrapTBPlotItem cachePlotItem = TBPlotHelper.PlotCache.GetCachePlotItem(tradeChart.PaintID);
                if (cachePlotItem != null) { plotItem.PlotShowStatusInfo = cachePlotItem.PlotShowStatusInfo; }
            }
            if (plotItem.PlotShowStatusInfo != null)
            {
                switch (plotItem.PlotShowStatusInfo.ShowStatusType)
                {
                    case TBPlotShowStatusType.Paint:
                        long paintID = 0;
                        // Legend holds the target chart's PaintID as text. If parsing fails,
                        // paintID stays 0 and the cache lookup is made with 0; with no cached
                        // item there is no chart to show or hide.
                        long.TryParse(plotItem.PlotShowStatusInfo.Legend, out paintID);
                        WrapTBPlotItem cachePlotItem = TBPlotHelper.PlotCache.GetCachePlotItem(paintID);
                        var tChart = cachePlotItem == null ? null : GetTradeChartByPaintID(cachePlotItem);
                        if (tChart == null)
                        {
                            return;
                        }
                        // Group-0 items live in a pane of the target chart, so only that pane is
                        // shown or hidden; the key is the group id followed by the paint id, for
                        // example "05".
                        if (plotItem.IsZeroGroup)
                        {
                            var zeroLayerID = GetLayerID((int)plotItem.Seq).Item1;
                            var key = $"{plotItem.GroupID.Value}{plotItem.PaintID}";
                            var groupID = GetGroupID(zeroLayerID, cIndicatorGraph.Indicatorinfo.Code, key);
                            var chartDiv = tChart.GetDivByGroupID(groupID, true);
                            if (chartDiv != null)
                            {
                                chartShowHide = chartDiv.IsVisible != !plotItem.PlotShowStatusInfo.IsHide;
                                if (chartShowHide)
                                {
                                    chartDiv.IsVisible = !plotItem.PlotShowStatusInfo.IsHide;
                                    tChart.AdjustAllDivHeight();
                                }
                            }
                        }
                        else
                        {
                            // Other Paint items show or hide the whole chart and mark it
                            // tactics-controlled, so UpdateShowDivAndChart stops deriving its
                            // visibility.
                            layoutChanged = tChart.Visible != !plotItem.PlotShowStatusInfo.IsHide;
                            tChart.Visible = !plotItem.PlotShowStatusInfo.IsHide;
                            tChart.IsTacticsVisible = true;
                        }
                        AddOrRemoveChart(tChart, tChart.Visible);
                        break;
                    // Layer visibility is stored on the chart, then every pane of the layer
                    // follows it. Hiding removes the panes and clears null rows from the data
                    // source; showing runs the view model's refresh command to load the data
                    // again.
                    case TBPlotShowStatusType.DataSource:
                        int layerId = (int)plotItem.LayerId;
                        LayerInfo layerInfo = tradeChart.GetLayerInfo(layerId);
                        if (layerInfo == null || layerInfo.Visible != !plotItem.PlotShowStatusInfo.IsHide)
                            chartShowHide = true;
                        tradeChart.SetLayerInfo(layerId, !plotItem.PlotShowStatusInfo.IsHide);
                        foreach (ChartDiv divItem in tradeChart.GetChartDivByLayer(layerId))
                        {
                            if (!chartShowHide && divItem.IsVisible != !plotItem.PlotShowStatusInfo.IsHide)
                                chartShowHide = true;
                            divItem.IsVisible = !plotItem.PlotShowStatusInfo.IsHide;
                            divItem.IsTacticsVisible = true;
                            if (plotItem.PlotShowStatusInfo.IsHide)
                            {
                                tradeChart.RemoveChartDiv(divItem.DivID);//移除临时指标数据
                                tradeChart.DataSource.Default.ClearNullRowData();
                            }
                            else
                            {
                                ViewModel.DataRefreshCommand.Execute(null);
                            }
                        }
                        if (chartShowHide)
                        {
                            tradeChart.AdjustAllDivHeight();
                        }
                        // After the changes the chart is shown only when it still has panes in its
                        // sorted pane list.
                        var showChart = tradeChart.GetSortedChartDivList().Count > 0;
                        layoutChanged = tradeChart.Visible != showChart;
                        if (tradeChart.Visible != showChart)
                        {
                            tradeChart.Visible = showChart;
                        }
                        tradeChart.IsTacticsVisible = true;
                        AddOrRemoveChart(tradeChart, tradeChart.Visible);
                        break;
                    case TBPlotShowStatusType.Shape:
                        string legend = plotItem.PlotShowStatusInfo.Legend;
                        long layerID = plotItem.LayerId;
                        string shapeName = GetShapeName(layerID, cIndicatorGraph.Indicatorinfo.Code, plotItem.PaintID, legend, plotItem.PlotType == NativeTBPlotItemType.PlotType_Table);
                        var shape = tradeChart.ShapeManager.GetShape(shapeName);
                        List<ChartDiv> chartList = tradeChart.DicChartDiv.Values.ToList();
                        int hasHide = 0;
                        // The pane holding the named shape is made visible and the shape takes the
                        // requested visibility. A pane with no visible shapes takes the requested
                        // visibility as a whole. The chart stays visible unless every pane ended
                        // hidden; for example three panes all hidden hide the chart, and a chart
                        // with no panes is hidden too.
                        foreach (var chart in chartList)
                        {
                            List<BaseShape> lstShape = tradeChart.ShapeManager.GetShapes(chart.DivID);
                            if (shape != null && chart.DivID == shape.DivID)
                            {
                                chart.IsVisible = true;
                                if (shape != null)
                                {
                                    shape.IsVisible = !plotItem.PlotShowStatusInfo.IsHide;
                                }
                            }
                            var lstIsVisible = lstShape.Where(it => it.IsVisible == true);
                            if (lstIsVisible != null && lstIsVisible.Count() == 0)//如果所有的指标都无效，则显示图形窗口
                            {
                                chart.IsVisible = !plotItem.PlotShowStatusInfo.IsHide;
                            }
                            if (!chart.IsVisible)
                            {
                                hasHide++;
                            }
                        }
                        layoutChanged = tradeChart.Visible != (hasHide != chartList.Count);
                        tradeChart.Visible = (hasHide != chartList.Count);
                        tradeChart.IsTacticsVisible = true;
                        AddOrRemoveChart(tradeChart, tradeChart.Visible);
                        break;
                    case TBPlotShowStatusType.Kline:
                        ShowKline((int)plotItem.LayerId, !plotItem.PlotShowStatusInfo.IsHide);
                        break;
                }
                if (layoutChanged)
                {
                    ResetLayout();
                }
            }
        }
        /// <summary>
        /// Keeps the table in step with visibility: visible charts are added once, hidden ones
        /// removed, so hidden charts take no cell.
        /// </summary>
        public void AddOrRemoveChart(TradeChart chart, bool visible)
        {
            if (visible)
            {
                if (!tableLayoutPanel.Controls.Contains(chart))
                {
                    tableLayoutPanel.Controls.Add(chart);
                }
            }
            else
            {
                tableLayoutPanel.Controls.Remove(chart);
            }
        }
        /// <summary>
        /// Decides whether a plot item's shape may be added. Figures, tables and items of the
        /// default type are always accepted. For any other item whose shape does not exist yet, the
        /// cached item for its paint id and legend, or the item itself, must share the pane's main
        /// x-scale type; an Unkown type adopts the pane's type. For example, a Date item cannot be
        /// added to a pane whose main scale is numeric.
        /// </summary>
        private bool canAddOrUpdate(TradeChart chart, WrapTBPlotItem plotItem, ChartDiv chartDiv, string shapeName)
        {
            if (plotItem.IsFigure
            || plotItem.PlotType == NativeTBPlotItemType.PlotType_Table
            || plotItem.PlotType == default(NativeTBPlotItemType))//画图策略,TableLine,TBNPaint
            { return true; }
            bool canAdd = true;
            var shape = chart.ShapeManager.GetShape(shapeName);
            if (shape == null)
            {
                WrapTBPlotItem tempPlotItem = null;
                var cachePlotItem = TBPlotHelper.PlotCache.GetCachePlotItem(plotItem.PaintID, plotItem.Legend);
                if (cachePlotItem != null)
                {
                    tempPlotItem = cachePlotItem;
                }
                else
                {
                    tempPlotItem = plotItem;
                }
                if (tempPlotItem.XType == XScaleType.Unkown)
                {
                    tempPlotItem.XType = chartDiv.MainScaleType;
                }
                else if (tempPlotItem.XType != chartDiv.MainScaleType)
                {
                    canAdd = false;//如果显示类型不同则不做添加或修改
                }
            }
            return canAdd;
        }
        /// <summary>
        /// Creates or fetches the shape for a plot item through the Indicator and styles it.
        /// Colour, locator and style flags from the indicator line are kept on the result for
        /// DoTBPlotItem. Only newly created shapes get the table double-click hook, a reveal of
        /// their hidden parent chart, the ZOrder bump and the override coordinate info; existing
        /// shapes only update margins that have values.
        /// </summary>
        private InitShapeRet InitIndicatorShape(TradeChart chart, Indicator ind, ChartDiv div, long layerId, string shapeName, string groupID, WrapTBPlotItem plotItem, CIndicatorGraph cIndicatorGraph)
        {
            InitShapeRet isr = null;
            bool isMain = false;
            if (div == null)
            {
                return null;
            }
            var chartLinq = chart.ShapeManager.GetShapes(div.DivID);
            if (chartLinq.Count == 0)
            {//shape为空认为是主图，有其他图形时在次视窗不受副图高度限制
                isMain = true;
            }
            string plotName = plotItem.Legend;
            var plotItemType = plotItem.PlotType.ConvertToPlotItemType();
            // Init returns whether the shape already existed, which splits the setup below.
            isr = ind.Init(shapeName, plotName, plotItemType, div.DivID, (int)layerId, groupID);
            if (isr?.Shape != null)
            {
                var cline = cIndicatorGraph.Indicatorinfo.Lines.FirstOrDefault(it => it.Code == plotName);
                string colorFlag = string.Empty;
                string locatorFlag = string.Empty;
                string styleFlag = string.Empty;
                ChartHelper.UpdateShapeInfo(isr.Shape, cline, ref colorFlag, ref locatorFlag, ref styleFlag);
                isr.ColorFlag = colorFlag;
                isr.LocatorFlag = locatorFlag;
                isr.StyleFlag = styleFlag;
                if (!string.IsNullOrEmpty(plotItem.TableTitle))
                {
                    isr.Shape.Title = plotItem.TableTitle;
                }
                if (!isr.IsExist)
                {
                    if (isr.Shape is TableShape tableShape)
                    {
                        // A publisher object carries this chart and the indicator graph so a row
                        // double-click can be raised as a system event with the indicator's create
                        // source.
                        tableShape.RowDoduleClick += new RowDoduleClickHandler(new TableRowDoubleClickPublisher { kLineChart = this, cIndicatorGraph = cIndicatorGraph }.OnRowDoubleClick);
                    }
                    //主图不处于显示状态则主图显示
                    if (ind.Graph != null && !ind.Graph.IsTacticsVisible && !ind.Graph.Visible && ind.Graph.DicChartDiv.Values.Any(it => it.LayerID == chartLinq.FirstOrDefault()?.LayerID))
                    {
                        ind.Graph.Visible = true;
                        div.IsVisible = true;
                        ind.Graph.AdjustAllDivHeight();
                        AddOrRemoveChart(ind.Graph, true);
                        ResetLayout();
                    }
                    ShowTacticsLine();
                    // Shapes with a margin are placed above the pane's existing shapes; for
                    // example pane 3 with two shapes gives ZOrder 5.
                    if (plotItem.MaringinTop.HasValue || plotItem.MaringinBottom.HasValue)
                    {
                        isr.Shape.ZOrder = div.DivID + chartLinq.Count;
                    }
                    isr.Shape.OcInfo = new OverriedCoordinateInfo()
                    {
                        TopOcType = plotItem.TopOcType
                                                  ,
                        MaringinTop = plotItem.MaringinTop
                                                  ,
                        BottomOcType = plotItem.BottomOcType
                                                  ,
                        MaringinBottom = plotItem.MaringinBottom
                    };
                }
                else if (isr.Shape.OcInfo != null)
                {
                    if (plotItem.MaringinBottom.HasValue)
                    {
                        isr.Shape.OcInfo.MaringinBottom = plotItem.MaringinBottom;
                    }
                    if (plotItem.MaringinTop.HasValue)
                    {
                        isr.Shape.OcInfo.MaringinTop = plotItem.MaringinTop;
                    }
                }
                // Style from the plot item is applied last so it overrides the line defaults set
                // above.
                ChartHelper.SetShapeStyle(isr.Shape, plotItem.PlotItemStyle);
            }
            return isr;
        }
        /// <summary>
        /// Main chart for its own paint id or for any zero-group item; otherwise the extra chart
        /// with that paint id, or null.
        /// </summary>
        private TradeChart GetTradeChartByPaintID(WrapTBPlotItem plotItem)
        {
            TradeChart chartExist = null;
            if (this.tradeChart.PaintID == plotItem.PaintID || plotItem.IsZeroGroup)
            {
                chartExist = tradeChart;
            }
            if (chartExist == null)
            {
                chartExist = GetPlotTradeCharts(isIncludeKline: false).Find(it => it.PaintID == plotItem.PaintID);
            }
            return chartExist;
        }
        /// <summary>
        /// Finds the chart for pid or creates one. An existing chart adopts the item's x-scale type
        /// while its own is still Unkown and is re-laid out when the item carries layout data. A
        /// chart whose own plot item is of type PlotType_UnKnown is marked as not allowing layout
        /// adjustment, so UpdateShowDivAndChart leaves its visibility alone.
        /// </summary>
        private TradeChart GetOrCreateTradeChart(WrapTBPlotItem pid, WrapTBPlotItem plotItem)
        {
            TradeChart chart = GetTradeChartByPaintID(pid);
            if (chart == null)
            {
                chart = this.AddChart(plotItem, pid.PaintID);
            }
            else
            {
                if (chart.XScaleType == XScaleType.Unkown && plotItem.XType != XScaleType.Unkown)
                {
                    chart.XScaleType = plotItem.XType;
                }
                if (plotItem.PlotLayout != null)
                {
                    SetChartLayout(plotItem, chart);
                }
            }
            if (chart != null && chart.PaintID == plotItem.PaintID && plotItem.PlotType == NativeTBPlotItemType.PlotType_UnKnown)
            {
                chart.AllowAjustLayout = false;
            }
            return chart;
        }
        /// <summary>
        /// Resets all strategy plot output for an indicator. The helper cache and plot toolbar
        /// buttons are cleared; each extra chart leaves the table, loses its event handlers and the
        /// indicator's shapes, and is disposed when no panes remain. The main chart's panes and
        /// shapes are made visible again and the table shrinks back to one cell.
        /// </summary>
        public void RefreshData(CIndicatorGraph cIndicatorGraph)
        {
            void ResetChartDivVisible()
            {
                foreach (var chartDivItem in tradeChart.DicChartDiv.Values.ToList())
                {
                    chartDivItem.ResetLayerInfoStatus();
                    chartDivItem.IsVisible = true;
                    foreach (var shapeItem in tradeChart.ShapeManager.GetShapes(chartDivItem.DivID))
                    {
                        shapeItem.IsVisible = true;
                    }
                }
                tradeChart.AdjustAllDivHeight();
                AdjustHeight();
                tradeChart.Visible = true;
                AddOrRemoveChart(tradeChart, true);
            }
            void ClearPlotToolBar()
            {
                ViewModel?.ViewAction?.View?.ClearPlotToolBarButton();
            }
            TBPlotHelper.Clear();
            ClearPlotToolBar();
            foreach (TradeChart chart in GetPlotTradeCharts(isIncludeKline: false))
            {
                chart.IsTacticsVisible = false;
                tableLayoutPanel.Controls.Remove(chart);
                DetachChartEvent(chart);
                chart.DeleteIndicator(cIndicatorGraph.Indicatorinfo.Code);
                var list = chart.GetSortedChartDivList();
                if (list != null && list.Count <= 0) chart.Dispose();
            }
            ResetChartDivVisible();
            ResetTableLayout();
        }
        /// <summary>
        /// Also forgets which indicator codes already triggered a layout reset, so PushExecute
        /// resets it again for them.
        /// </summary>
        private void ResetTableLayout()
        {
            ResetTableLayoutPanel();
            mergeFlagList.Clear();
        }
        /// <summary>
        /// Returns the table to a single 100% cell holding the main chart with no span.
        /// </summary>
        private void ResetTableLayoutPanel()
        {
            tableLayoutPanel.RowStyles.Clear();
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent));
            tableLayoutPanel.ColumnStyles.Clear();
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent));
            tableLayoutPanel.SetRowSpan(tradeChart, 1);
            tableLayoutPanel.SetColumnSpan(tradeChart, 1);
            tableLayoutPanel.RowCount = 1;
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.Visible = true;
        }
        /// <summary>
        /// Finds or creates the pane for a strategy plot item. Grouped non-table items reuse their
        /// group's pane when found; ungrouped non-table items use the candle pane or a child pane
        /// like ordinary indicators. Otherwise a new pane is appended for the layer: child-mode
        /// indicators keep it as is, with an x scale only for non-table plots, and other modes turn
        /// it into a child pane of it. Group-0 items get a child pane of the layer's candle pane
        /// instead, or null when the layer has no candle pane.
        /// </summary>
        private ChartDiv AddTBIndicatorChartDiv(CIndicatorGraph cIndicatorGraph, long layerId, WrapTBPlotItem plotItem, string groupID, bool hasFigureGroup, TradeChart chart = null, bool addGroup0 = false)
        {
            TradeChart tChart = chart != null ? chart : tradeChart;
            ChartDiv chartDiv = null;
            if (!addGroup0)
            {
                if (plotItem.PlotType != NativeTBPlotItemType.PlotType_Table)
                {
                    if (plotItem.GroupID != null)
                    {
                        chartDiv = chartDiv = tChart.GetDivByGroupID(groupID, hasFigureGroup);
                        if (chartDiv != null) return chartDiv;
                    }
                    else
                    {
                        chartDiv = AddIndicatorChartDiv(cIndicatorGraph, (int)layerId, chart);
                        if (chartDiv != null) return chartDiv;
                    }
                }
                chartDiv = tChart.AddChartDiv(-1, false);
                if (chartDiv == null)
                {
                    return null;
                }
                chartDiv.LayerID = (int)layerId;
                if (cIndicatorGraph.Indicatorinfo.ShowMode == ETacticShowMode.Child)
                {
                    tChart.AdjustAllDivHeight();
                    if (plotItem.PlotType != NativeTBPlotItemType.PlotType_Table)
                    {
                        chartDiv.XScale.Visible = true;
                    }
                    else
                    {
                        chartDiv.XScale.Visible = false;
                    }
                }
                else
                {
                    chartDiv = AddIndicatorChildChartDiv(cIndicatorGraph, tChart, chartDiv);
                }
                chartDiv.ShowStrategyName = true;
            }
            else
            {
                var candleDiv = tChart.GetCandleDivByLayer((int)layerId);
                if (candleDiv == null) { return null; }
                chartDiv = AddIndicatorChildChartDiv(cIndicatorGraph, tChart, candleDiv);
            }
            return chartDiv;
        }
        private void SetChartTheme(ThemeType themeType)
        {
            foreach (var chart in GetPlotTradeCharts(isIncludeKline: true))
            {
                chart.SetTheme(themeType);
            }
        }
        /// <summary>
        /// Applies a theme to the background, status label, every chart including the main one, the
        /// console, and the deal details and index bar when they exist.
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            tableLayoutPanel.BackColor = this.BackColor = ThemeColors.GetBackColor2(themeType);
            SetStatusColor(themeType);
            SetChartTheme(themeType);
            klineConsole.SetTheme(themeType);
            dealDetails?.SetTheme(themeType);
            kLineIndexBar?.SetTheme(themeType);
        }
        private void SetStatusColor(ThemeType themeType)
        {
            // The white theme uses orange status text; any other theme uses yellow.
            if (themeType == ThemeType.White)
            {
                labelStatus.ForeColor = Color.FromArgb(254, 143, 0);
            }
            else
            {
                labelStatus.ForeColor = Color.Yellow;
            }
        }
        /// <summary>
        /// Copies colours currently on the main chart back into the page setting model and saves it
        /// to the K-line page settings file. Label fields take the title colour; line text fields
        /// take the fill colour for the background, the title colour for border and text fields,
        /// and the line colour for the rest. Colours that are null on the chart leave the model's
        /// value as it is.
        /// </summary>
        public void SavePageSettingsByTheme()
        {
            if (PageSettingModel == null)
            {
                return;
            }
            if (PageSettingModel.LabelSetting != null
            && PageSettingModel.LabelSetting.FieldItemList != null
            && tradeChart.DisplayStyles != null)
            {
                foreach (var item in PageSettingModel.LabelSetting.FieldItemList)
                {
                    var titleStruct = tradeChart.DisplayStyles[item.Field];
                    if (titleStruct.TitleColor != null)
                    {
                        item.WfFontColor = titleStruct.TitleColor.Value;
                    }
                }
            }
            if (PageSettingModel.StyleSetting != null
            && PageSettingModel.StyleSetting.LineTextFieldList != null
            && tradeChart.LineTextStyles != null)
            {
                foreach (var item in PageSettingModel.StyleSetting.LineTextFieldList)
                {
                    var titleStruct = tradeChart.LineTextStyles[item.LineTextField];
                    switch (item.LineTextField)
                    {
                        case ELineTextField.Backgroud:
                            if (titleStruct.FillColor != null)
                            {
                                item.WfFontColor = titleStruct.FillColor.Value;
                            }
                            break;
                        case ELineTextField.ltfBorderColor:
                        case ELineTextField.Text:
                        case ELineTextField.TextStrategy:
                            if (titleStruct.TitleColor != null)
                            {
                                item.WfFontColor = titleStruct.TitleColor.Value;
                            }
                            break;
                        default:
                            item.WfFontColor = titleStruct.LineColor;
                            break;
                    }
                }
            }
            Serializer.XmlSerializerToFile(PageSettingModel, SystemConfig.KlinePageSettingFile);
        }

        /// <summary>
        /// 显示各区域的指标线
        /// </summary>
        private void ShowTacticsLine()
        {
            foreach (var div in tradeChart.DicChartDiv.Values)
                tradeChart.ShapeManager.GetShapes(div.DivID, ShapeType.shpTactic).ForEach(it => it.IsVisible = true);
        }

        /// <summary>
        /// Indicator codes whose first plot push already caused a layout reset.
        /// </summary>
        private List<string> mergeFlagList = new List<string>();

        /// <summary>
        /// StrategyTBPlot助手
        /// </summary>
        public StrategyTBPlotHelper TBPlotHelper { get; } = new StrategyTBPlotHelper();

        /// <summary>
        /// K-line graphs in creation order. Layer id lookups, crosshair hover, position labels and
        /// statistics all search it. Cleanup sets it to null.
        /// </summary>
        private List<CKLineGraph> cKLineGraphList = new List<CKLineGraph>();

        /// <summary>
        /// Indicator graphs registered with this chart; searched by code to map shapes back to
        /// graphs and to order child panes.
        /// </summary>
        private List<CIndicatorGraph> cIndicatorGraphList = new List<CIndicatorGraph>();

        /// <summary>
        /// Dynamic zigzag indicators keyed by the pane id of the candle they follow.
        /// </summary>
        private Dictionary<int, SELREREX.TradeChart.BaseIndicatorEx> indicatorZigZagDic = new Dictionary<int, SELREREX.TradeChart.BaseIndicatorEx>();

        /// <summary>
        /// True until the next history load fires MasterKLineDataInited.
        /// </summary>
        private bool isMasterKLineDataInited = true;

        /// <summary>
        /// X scale pixel width saved with fistXValue before a reload and restored afterwards.
        /// </summary>
        private float lastXScalePixel = 1.0f;

        /// <summary>
        /// Whether candles and their zigzags are shown; set through IsShowKline.
        /// </summary>
        private bool isShowKline = true;

        /// <summary>
        /// Display order of indicator panes by indicator code, used to sort child panes.
        /// ChangeDetailCodeID clears it.
        /// </summary>
        private Dictionary<string, int> indicatorIndexDic = new Dictionary<string, int>();

        /// <summary>
        /// Order matters: the designer creates the panels, InitControls places the main chart and
        /// console, the page settings are loaded before InitChart applies them, and ActionPush is
        /// wired last.
        /// </summary>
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

        /// <summary>
        /// Supplies trade goods, current code, commands and the view. It can be null before binding
        /// and after Cleanup, which is why many members test it.
        /// </summary>
        public KChartGraphUserControlModel ViewModel { get; set; }

        /// <summary>
        /// Raised by FireKineGraphChanged when the current K-line graph changes.
        /// </summary>
        public event EventHandler<CKLineGraph> KineGraphChanged;

        /// <summary>
        /// Raised by FireIndicatorGraphChanged when the current indicator graph changes.
        /// </summary>
        public event EventHandler<CIndicatorGraph> IndicatorGraphChanged;

        /// <summary>
        /// Raised on each chart mouse-up, after the current graph has been updated for right
        /// clicks.
        /// </summary>
        public event EventHandler<KChartMouseUpEventArgs> KChartMouseUp;

        /// <summary>
        /// Raised with the layers of the candle panes in display order when panes are reordered.
        /// </summary>
        public event EventHandler<KChartDisplayIndexChangedEventArgs> KChartDisplayIndexChanged;

        /// <summary>
        /// Setting a non-null graph needs ViewModel, since its goods source is read. A graph whose
        /// goods come from MultiAdjacentOption is ignored and the previous current graph stays.
        /// </summary>
        public CKLineGraph CurrentKLineGraph
        {
            get
            {
                return currentKLineGraph;
            }
            set
            {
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

        /// <summary>
        /// Resolves the parent of the bound view on first use and caches it; returns null until
        /// ViewModel, its ViewAction and View exist.
        /// </summary>
        public object GetShareUc()
        {
            if (shareUc == null && ViewModel != null && ViewModel.ViewAction != null
                && ViewModel.ViewAction.View != null)
            {
                shareUc = ViewModel.ViewAction.View.Parent;
            }

            return shareUc;
        }

        /// <summary>
        /// Setting true hides the deal details panel and its toggle button; false only makes them
        /// visible again.
        /// </summary>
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

        /// <summary>
        /// Reads panel visibility; setting goes through ShowDealDetails, which may create the
        /// control.
        /// </summary>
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

        /// <summary>
        /// Reads console panel visibility; setting goes through ShowKlineConsole.
        /// </summary>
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

        /// <summary>
        /// Reads the main chart's flip flag; setting applies it and repaints.
        /// </summary>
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

        /// <summary>
        /// True only when the bound view reports a blank chart; a missing view model or view gives
        /// false. Blank charts skip signal, indicator and commentary updates.
        /// </summary>
        public bool IsBlankChart
        {
            get
            {
                return ViewModel?.ViewAction?.View?.IsBlankChart == true;
            }
        }

        /// <summary>
        /// Setting shows or hides the candles and zigzag of every K-line layer, forces the chart
        /// visibility check, rebuilds each layer's high/low zigzag from its first candle, and
        /// redraws.
        /// </summary>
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
                    int layerId = kLineGraph.LayerId;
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

        /// <summary>
        /// Computes region statistics for one layer between two x values. The K-line graph of the
        /// layer provides the term used to step through the range. Bars missing from the chart are
        /// skipped, the bar before the start is found for the first change rate, and
        /// RegionStatisticsCalculator fills the counts and totals. Returns null when no graph has
        /// the layer.
        /// </summary>
        private BriviVik.Modules.KChart.Models.StatisticsItem GetStatistics(int layerID, double dStartTime, double dEndTime)
        {
            // Moves a time by p periods of the graph's term; for example Minitus with value 5
            // moves 5 minutes per step and Week with value 1 moves 7 days.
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

            // With no bar before the start, the first bar stands in as its own predecessor and its
            // time is set to the minimum date so GetPrePrice uses its open instead of a close.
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
            // The previous close is reported only when a bar before the range exists.
            if (prevXValue > 0)
            {
                statisticsItem.PreClose = preFirstKlineData.close;
            }
            statisticsItem.NaturalNumber = GetNatureDayNumber(dStartTime, dEndTime);
            // Walks the range one term period at a time; times that are not bars on the chart,
            // such as session breaks, are skipped.
            for (DateTime time = startTime; time <= endTime; time = AddTime(kLineGraph.Term, kLineGraph.TermValue, time, 1))
            {
                long dTime = ClientUtils.DateTimeToUnixTimestamp(time);
                if (tradeChart.GetXIndex(dTime) < 0)
                    continue;
                KLineDataModel kLine = GetKlineDataModel(dTime, layerID);
                KlineDatas.Add(kLine);
            }

            new RegionStatisticsCalculator { layerID = layerID, statisticsItem = statisticsItem, KlineDatas = KlineDatas, kLineChart = this, preFirstKlineData = preFirstKlineData }.Calculate();
            return statisticsItem;
        }

        /// <summary>
        /// Price a bar's change is measured against: the previous bar's close inside the range. For
        /// the first bar (i = 0) it is preFirstKLine's close, or its open when its time is the
        /// minimum-date marker set in GetStatistics.
        /// </summary>
        public double GetPrePrice(List<KLineDataModel> klineDatas, KLineDataModel preFirstKLine, KLineDataModel kLine, int i)
        {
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

        /// <summary>
        /// Counts calendar days touched by the range; for example a start at 09:00 on one day and
        /// an end at 15:00 two days later gives 2 whole days plus 1, so 3. An end at or before the
        /// start gives 0.
        /// </summary>
        int GetNatureDayNumber(double dStartTime, double dEndTime)
        {
            DateTime startTime = ClientUtils.LongDateToDateTimeWithMS((long)dStartTime);
            DateTime endTime = ClientUtils.LongDateToDateTimeWithMS((long)dEndTime);
            if (endTime <= startTime)
                return 0;

            return (endTime - startTime).Days + 1;
        }

        public void SyncIndexBarItemCheckedStatus()
        {
            kLineIndexBar?.SyncIndexBarItemCheckedStatus();
        }

        /// <summary>
        /// Reads a bar's fields for a layer with no shape prefix, so from columns like OPEN2 and
        /// CLOSE2; missing values stay 0.
        /// </summary>
        KLineDataModel GetKlineDataModel(double dTime, int layerID)
        {
            KLineDataModel kLine = new KLineDataModel() { time = dTime, Orignal = new NativeKLineData() };
            SetKlineData(kLine, layerID, this.tradeChart, dTime, "");
            return kLine;
        }

        /// <summary>
        /// Closing or hiding the statistics window deletes the region plot from the chart.
        /// </summary>
        private void RegionStatisticsForm_VisibleChanged(object sender, EventArgs e)
        {
            if (regionStatisticsForm != null && regionStatisticsForm.Visible == false)
            {
                DeleteRegionSatistics();
            }
        }

        /// <summary>
        /// Moves the region plot's two points to the dates picked in the window and redraws; only
        /// the first region statistics plot is changed.
        /// </summary>
        public void StatisticsDateValueChanged(DateTime startTime, DateTime endTime)
        {
            PlotBase plot = tradeChart.GetPlots(null, EPlotType.RegionSatistics).FirstOrDefault();
            if (null != plot)
            {
                PlotRegionStatistics plotRegionStatistics = plot as PlotRegionStatistics;
                var dStartTime = ClientUtils.DateTimeToUnixTimestamp(startTime);
                var dEndTime = ClientUtils.DateTimeToUnixTimestamp(endTime);
                plotRegionStatistics.PointList[0].Key = dStartTime;
                plotRegionStatistics.PointList[1].Key = dEndTime;
                tradeChart.RefreshGraph();
            }
        }

        /// <summary>
        /// Removes every region statistics plot from the main chart and hides the window.
        /// </summary>
        public void DeleteRegionSatistics()
        {
            tradeChart.DelPlotByPlotTypes(new List<EPlotType>() { EPlotType.RegionSatistics });
            ChartHelper.HideRegionStatisticsWindow();
        }

        /// <summary>
        /// Claims the shared region statistics window for this control, hooks its date callback and
        /// visibility handler, and repositions it when it belonged to another control or its
        /// top-left corner is on a different monitor than the form's.
        /// </summary>
        private void InitRegionStatisticsForm()
        {
            regionStatisticsForm = ChartHelper.GetRegionStatisticsWindow();
            regionStatisticsForm.DateValueChanged = StatisticsDateValueChanged;
            regionStatisticsForm.VisibleChanged -= RegionStatisticsForm_VisibleChanged;
            regionStatisticsForm.VisibleChanged += RegionStatisticsForm_VisibleChanged;
            bool isResetPos = false;
            Form ownerForm = this.FindForm();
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

        /// <summary>
        /// Makes this control's form the window's owner; form handlers are removed before being
        /// added so they are never attached twice.
        /// </summary>
        private void SetRegionStatisticsFormOwner(Control ownerControl)
        {
            if (this.regionStatisticsForm == null)
            {
                return;
            }
            Form ownerForm = this.FindForm();
            if (ownerForm != null)
            {
                ownerForm.FormClosing -= RegionStatisticsFormOwnerForm_FormClosing;
                ownerForm.FormClosing += RegionStatisticsFormOwnerForm_FormClosing;
                ownerForm.FormClosed -= RegionStatisticsFormOwnerForm_FormClosed;
                ownerForm.FormClosed += RegionStatisticsFormOwnerForm_FormClosed;
            }
            regionStatisticsForm.SetOwner(ownerForm, this, ownerControl);
        }

        /// <summary>
        /// Detaches the window from its owner so closing the owner form does not close the shared
        /// window.
        /// </summary>
        private void ClearRegionStatisticsFormOwner()
        {
            if (this.regionStatisticsForm != null)
            {
                regionStatisticsForm.SetOwner(null, null, null);
                regionStatisticsForm.Owner = null;
            }
        }

        private void RegionStatisticsFormOwnerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClearRegionStatisticsFormOwner();
        }

        /// <summary>
        /// Hides the window after the form closes only if that form still owns it.
        /// </summary>
        private void RegionStatisticsFormOwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form ownerForm = this.FindForm();
            if (this.regionStatisticsForm != null)
            {
                if (this.regionStatisticsForm.Owner == ownerForm)
                {
                    regionStatisticsForm.Hide();
                }
            }
        }

        /// <summary>
        /// Posts the placement to the message queue, and tags the window with the chart it belongs
        /// to; skipped while there is no handle or form.
        /// </summary>
        private void ResetRegionStatisticsFormPos(TradeChart tradeChart)
        {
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

        /// <summary>
        /// Builds the runtime layout: the main chart goes into cell 0,0 of the table, the status
        /// label height is scaled for DPI, and the console starts hidden. ShowKlineConsole(false)
        /// runs before the console exists because hiding does not touch it.
        /// </summary>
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
            ShowKlineConsole(false);
            AddKlineConsole();
            AddIndexBar();
        }

        private void AddKlineConsole()
        {
            klineConsole = new KLineConsole(this);
            klineConsole.Dock = DockStyle.Fill;
            // The console panel width is 250 pixels scaled for DPI.
            panelConsole.Width = Win32Helper.GetDpiAwareX(250);
            panelConsole.Controls.Add(klineConsole);
        }

        private void AddIndexBar()
        {
            // The index bar appears only when enabled in system settings and AppHelper.IsCydaVik
            // is false.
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

        /// <summary>
        /// Setup for the main chart only: it gets the shared chart events plus zoom, pane order,
        /// pane selection and coordinate range handlers, the high/low setting, and the table
        /// panel's mouse and key handling.
        /// </summary>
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
            // A left click focuses the table so keyboard shortcuts reach this control.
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
                // The key is carried over with its modifiers, so Alt+D and Alt+C work here too.
                KeyEventArgs e = new KeyEventArgs(pe.KeyData);
                CommonKlineChart_KeyDown(o, e, this.tradeChart);
            };
        }

        public void SetKlineFocus()
        {
            tableLayoutPanel.Focus();
        }

        /// <summary>
        /// Setup shared by extra charts: clears shapes, applies page settings, allows moving shapes
        /// and hooks the common events.
        /// </summary>
        private void InitChart(TradeChart tradeChart)
        {
            tradeChart.RemoveAll();
            InitChartSetting(tradeChart, this.PageSettingModel);
            tradeChart.CanMoveShape = true;
            AddChartEvent(tradeChart);
        }

        /// <summary>
        /// Events every chart gets; DetachChartEvent removes most of them when RefreshData drops an
        /// extra chart.
        /// </summary>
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
            tradeChart.KeyPress += KLineChart_KeyPress;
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


        /// <summary>
        /// Switches deal details to another contract and discards the stored indicator display
        /// order.
        /// </summary>
        public void ChangeDetailCodeID(NativeCodeID codeID)
        {
            if (dealDetails != null)
            {
                dealDetails.ViewModel?.ChangeCodeIDExecute(codeID, false);
            }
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

            // A single left click while a drawing type is chosen through DrawPlot adds that
            // drawing at the cursor in the pane under the mouse.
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
            // Puts the main chart into drawing mode; the next single left click in
            // TradeChart_MouseDown places the drawing.
            tradeChart.IsDrawing = true;
            tradeChart.CurrentPlotType = plotType;
            tradeChart.Cursor = Cursors.Cross;
            tradeChart.ClearSelectedPlot();
        }

        private void InitPageSettingModel()
        {
            // The model is taken from the global page setting model's Clone() only once; later
            // calls keep the existing model.
            if (this.PageSettingModel == null)
            {
                this.PageSettingModel = KLinePageSettingViewModel.ReadGlobalPageSettingModel().Clone();
            }
        }

        /// <summary>
        /// Runs once; later calls return at once. It unhooks crosshair, position data and main
        /// chart events, disposes the main chart, drops the view model and parent view, cleans up
        /// the console, clears and nulls the graph lists and clears the plot helper. Members that
        /// run afterwards rely on m_IsCleanup to do nothing.
        /// </summary>
        public void Cleanup()
        {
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
            indicatorDataDic = null;
            cKLineGraphList = null;
            cIndicatorGraphList = null;
            TBPlotHelper.Clear();
        }

        protected override void OnLoad(EventArgs e)
        {
            // SysGlobals.GetControlLoadedFlag lets the load logic run once per control; later
            // loads return before base.OnLoad.
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            base.OnLoad(e);
            // Position changes feed the open long and short labels; Cleanup unhooks this.
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
            var ownerForm = this.FindForm();
            if (ownerForm != null)
            {
                this.ownerForm = ownerForm;
                // Closing the host form runs Cleanup through Form_Closed.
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

            // Centres the toggle button vertically; for a height of 500 and a button height of 32,
            // Top becomes 234.
            this.buttonRight.Top = (this.Height - this.buttonRight.Height) / 2;
        }

        /// <summary>
        /// Detaches itself from the closed form, cleans up and forgets the form.
        /// </summary>
        private void Form_Closed(object sender, EventArgs e)
        {
            var frm = sender as Form;
            if (frm != null)
            {
                frm.Closed -= Form_Closed;
            }
            Cleanup();
            ownerForm = null;
        }

        /// <summary>
        /// Detaches from the host form so closing it no longer runs Cleanup.
        /// </summary>
        public void RemoveEventHandle()
        {
            if (ownerForm != null)
            {
                ownerForm.Closed -= Form_Closed;
            }
            ownerForm = null;
        }

        /// <summary>
        /// Position events may come from another thread, so the label update is marshalled to the
        /// UI thread with BeginInvoke when needed. A Remove action deletes the labels of the
        /// changed positions.
        /// </summary>
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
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

        /// <summary>
        /// Reports the layers of all candle shapes in display order after panes are reordered; for
        /// example panes holding candles on layers 2 and 0, top to bottom, give [2, 0].
        /// </summary>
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

        /// <summary>
        /// Shared key handling. Delete with a selected indicator asks the view model whether
        /// deletion is allowed, shows its error or a confirmation, and deletes the strategy on Yes.
        /// Delete with nothing selected offers to remove the contract from the custom quote group.
        /// Alt+D toggles deal details and Alt+C the console. Keys from anywhere but this control
        /// are then passed on to the chart.
        /// </summary>
        private void CommonKlineChart_KeyDown(object sender, KeyEventArgs e, TradeChart tradeChart)
        {
            //delete键
            if (e.Modifiers == 0 && e.KeyCode == Keys.Delete)
            {
                if (tradeChart != null && tradeChart.SelectedIndicator != null
                    && ViewModel != null)
                {
                    var code = tradeChart.SelectedIndicator.Code;

                    // isCurrent selects the stronger warning for formulas usable only in the
                    // current workspace.
                    var result = ViewModel.GetDeleteStrategyError(code, out var isCurrent);
                    if (!string.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(result, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (isCurrent)
                        {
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
            // TradeChart_KeyDown passes this control as sender, so keys coming from the chart are
            // not raised on it a second time.
            if (sender != this && tradeChart != null)
            {
                tradeChart.RaiseKeyDown(e);
            }
        }

        #region 方法
        private void CommonKlineChart_KeyPress(object sender, KeyPressEventArgs e, SELREREX.TradeChart.TradeChart tradeChart)
        {
            // Key presses are handed to the bound view when it exists.
            if (ViewModel != null && ViewModel.ViewAction != null && ViewModel.ViewAction.View != null)
            {
                ViewModel.ViewAction.View.KChartGraphUserControl_KeyPress(sender, e);
            }
        }

        private void DealDetails_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Keys pressed in the deal details panel get the same shortcuts.
            KLineChart_KeyDown(sender, new KeyEventArgs(e.KeyData));
        }

        private void KLineChart_KeyDown(object sender, KeyEventArgs e)
        {
            CommonKlineChart_KeyDown(sender, e, this.tradeChart);
        }

        private void KLineChart_KeyPress(object sender, KeyPressEventArgs e)
        {
            CommonKlineChart_KeyPress(sender, e, this.tradeChart);
        }

        /// <summary>
        /// Asks before removing the current contract from the current custom quote group; does
        /// nothing when the quotes type has no custom quote id.
        /// </summary>
        public void DelFromCustomQuote()
        {
            if (ViewModel.QuotesType != null && !string.IsNullOrEmpty(ViewModel.QuotesType.CustomQuotesID))
            {
                if (MessageBox.Show("是否从自选行情【" + ViewModel.QuotesType.FullTitle + "】中删除合约？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    List<NativeCodeID> CodeIds = new List<NativeCodeID>() { ViewModel.CurCodeID };
                    CustomQuoteHelper.DeleteCustomQuoteGroup(ViewModel.QuotesType.CustomQuotesID, CodeIds);
                }
            }
        }
        /// <summary>
        /// Creates the graph for the main layer: it becomes current and is announced before it is
        /// listed, then gets pane 0 as a main pane with no title and one region statistics plot at
        /// most. Its candle is built in pane 0 and deal details switch to its contract.
        /// </summary>
        public CKLineGraph CreateMasterGraph(int layerid, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int tvalue, int digits)
        {
            var kLineGraph = new CKLineGraph(this, layerid, seq, goods, term, tvalue, digits);
            CurrentKLineGraph = kLineGraph;
            FireKineGraphChanged();
            cKLineGraphList.Add(kLineGraph);
            ChartDiv div = tradeChart.AddChartDiv(0, true, 100);
            div.LayerID = layerid;
            div.TitleHeight = 0;
            div.MaxRegionStatistics = 1;
            InitKLineChart(0, layerid, seq, goods, term, tvalue);
            if (this.dealDetails != null)
            {
                this.dealDetails.ViewModel.ChangeCodeIDExecute(goods, false);
            }
            return kLineGraph;
        }

        /// <summary>
        /// Announces the current graph only when it differs from the last one announced.
        /// </summary>
        public void FireKineGraphChanged()
        {
            if (CurrentKLineGraph == lastKLineGraph)
            {
                return;
            }
            KineGraphChanged?.Invoke(this, CurrentKLineGraph);

            lastKLineGraph = CurrentKLineGraph;
        }

        public void FireIndicatorGraphChanged()
        {
            if (CurrentIndicatorGraph == lastIndicatorGraph)
            {
                return;
            }
            IndicatorGraphChanged?.Invoke(this, CurrentIndicatorGraph);

            lastIndicatorGraph = CurrentIndicatorGraph;
        }

        /// <summary>
        /// Creates a K-line graph for another layer in a new pane added at the end, without making
        /// it current.
        /// </summary>
        public CKLineGraph CreateChildGraph(int layerid, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int tvalue, int digits)
        {
            var kLineGraph = new CKLineGraph(this, layerid, seq, goods, term, tvalue, digits);
            cKLineGraphList.Add(kLineGraph);
            ChartDiv div = tradeChart.AddChartDiv(-1, true, 100);
            div.LayerID = layerid;
            div.MaxRegionStatistics = 1;
            InitKLineChart(div.DivID, layerid, seq, goods, term, tvalue);
            return kLineGraph;
        }

        public void SetChildGraphSeq(int layerid, int seq)
        {

        }

        public CIndicatorGraph CreateMastorIndicator(CIndicatorInfo indicator)
        {
            // Registers the indicator graph and creates its Indicator objects for each layer;
            // panes are created later when data arrives, through TryGetIndicator.
            var indGraph = new CIndicatorGraph(this, indicator);
            cIndicatorGraphList.Add(indGraph);
            AddIndicators(indGraph);
            return indGraph;
        }

        public CIndicatorGraph CreateChildIndicator(CIndicatorInfo indicator)
        {
            var indGraph = new CIndicatorGraph(this, indicator);
            cIndicatorGraphList.Add(indGraph);
            AddIndicators(indGraph);
            return indGraph;
        }

        public CSignalGraph CreateSignalGraph()
        {
            return new CSignalGraph(this);
        }

        /// <summary>
        /// Removes the graph, makes the first remaining graph current (or null), deletes its
        /// layer's shapes and clears its candle, zigzag, plot data and region statistics.
        /// </summary>
        public void DeleteChildGraph(CKLineGraph graph)
        {
            cKLineGraphList.Remove(graph);
            CurrentKLineGraph = cKLineGraphList.FirstOrDefault();
            FireKineGraphChanged();
            tradeChart.DeleteShapeByLayerID(graph.LayerId);
            ClearData(graph);
            tradeChart.RefreshGraph();
        }

        /// <summary>
        /// Returns null when no graph has the layer or after Cleanup nulled the list.
        /// </summary>
        public CKLineGraph GetKlineGraphByLayerId(int layerId)
        {
            CKLineGraph tempGraph = null;
            if (cKLineGraphList != null)
            {
                tempGraph = cKLineGraphList.Where(it => it.LayerId == layerId).FirstOrDefault();
            }
            return tempGraph;
        }

        public void DeleteChildIndicator(CIndicatorGraph graph)
        {
            DeleteIndicatorData(graph);
        }

        public void DeleteMastorIndicator(CIndicatorGraph graph)
        {
            DeleteIndicatorData(graph);
        }

        /// <summary>
        /// Title callback for the candle's code name: a long code id gives the symbol name followed
        /// by its star mark; any other value gives an empty string.
        /// </summary>
        private string GetCodeNameWithMark(object codeId)
        {
            string codeName = string.Empty;
            if (codeId is long lValue)
            {
                var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(lValue, true, false);
                string strStar = CodeMarkHelper.GetMarkStarStr(lValue);
                codeName = $"{contractPropertyEntity?.StrSymbolName}{strStar}";

            }
            return codeName;
        }

      

        void ShowKlineChart(bool isShow)
        {
            if (this.buttonRight.Visible)
            {
                this.buttonRight.Visible = false;
                this.buttonRight.Visible = true;
            }

            this.tradeChart.Visible = isShow;
        }

        /// <summary>
        /// Builds the candle for one K-line layer in the given pane: period info, x field "日期" with
        /// a date scale, a candle "KLINE{layer}" bound to OPEN, HIGH, LOW and CLOSE columns
        /// suffixed with the layer, plus open interest, volume and turnover as extra fields. It
        /// also sets the pane's precision and percent base, the x-axis format and the zigzag, then
        /// raises KLineInited.
        /// </summary>
        void InitKLineChart(int divId, int layerId, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int nValue)
        {
            void SetChartPeriodInfo()
            {
                // Trading hours cover the first session's begin to the last session's end of the
                // goods' session list, with the local time offset; with no sessions these stay
                // unset.
                var info = new LayerPeriodInfo(layerId);
                info.PeriodType = GetChartPeriodType(term);
                info.PeriodNum = nValue;
                var list = ChartHelper.GetVecSessions(goods, 0);
                if (list.Count > 0)
                {
                    info.BeginDealTime = list.FirstOrDefault().SessionBegin;
                    info.EndDealTime = list.LastOrDefault().SessionEnd;
                    info.TimeOffset = goods.GetLocalTimeOffset();
                }
                tradeChart.SetPeriodInfo(info);
            }

            SetChartPeriodInfo();

            // Only the sequence-0 graph sets the title text.
            if (seq == 0)
            {
                MasterKLineTitle = $"{goods.code} {GetTermDescription(term, nValue)}";
            }
            tradeChart.SetXScaleField("日期", XScaleType.Date);

            var name = $"KLINE{layerId}";
            var candleShape = tradeChart.AddCandle(name, "OPEN" + layerId, "HIGH" + layerId,
                "LOW" + layerId, "CLOSE" + layerId, divId);

            if (candleShape != null)
            {
                // The pane's main z-order follows the candle so range calculations use it.
                ChartDiv div = this.tradeChart.DicChartDiv[divId];
                if (div != null)
                {
                    div.MainZorder = candleShape.ZOrder;
                }
                candleShape.ExtraFiled = new List<string>() { "OPENINT" + layerId, "VOL" + layerId, "TURNOVER" + layerId };

                // 分笔线类型处理
                if (term == GoodsProperty.ETerm.Tick)
                {
                    // Tick data is drawn in American style; other terms use the graph's own candle
                    // type and colours.
                    candleShape.CandleStyle = CandleStyle.American;
                }
                else
                {
                    candleShape.CandleStyle = CandleStyle.Standard;
                    var graph = GetKlineGraphByLayerId(layerId);
                    if (graph != null)
                    {
                        ChartHelper.SetCandleStyle(candleShape, graph.KLineType, graph.UpColor, graph.DownColor, graph.UDcolor, graph.DDcolor);
                    }
                }

                // The sequence text is shown only when the goods are the view's current contract.
                var fpriceStr = ViewModel != null && ViewModel.CurCodeID.Equals(goods) ? ViewModel.CodeIDSeq : string.Empty;
                candleShape.ShowAxesLabels = true;
                // The entries fill the candle's header: code, code name through
                // GetCodeNameWithMark, sequence, type marker, term text, the bar date, then close,
                // price, open, high and low values read from the candle's fields.
                candleShape.Titles = new List<TitleStruct>()
                {
                     new TitleStruct()
                      {
                           TitleCaption = goods.code,
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.Code
                      },
                     new TitleStruct()
                      {
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.CodeName,
                           GetTitleValue = GetCodeNameWithMark,
                      },
                      new TitleStruct()
                      {
                           TitleCaption = fpriceStr,
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.CodeSeq
                      },
                     new TitleStruct()
                      {
                          TitleCaption = "板.",
                          Image = BriviVik.Common.Resources.class_16,
                          TitleColor = Color.White,
                          DisplayField = EDisplayField.CodeType
                      },
                     new TitleStruct()
                      {
                          TitleCaption = GetTermDescription(term, nValue),
                          TitleColor = Color.FromArgb(255, 0, 255, 255),
                          DisplayField = EDisplayField.TimeType
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "",
                          TitleField = "日期",
                          FieldIsVal = true,
                          TitleColor = Color.FromArgb(255, 255, 255, 0),
                          DisplayField = EDisplayField.TimeType
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "C=",
                          TitleField = candleShape.CloseField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Close
                      },
                      new TitleStruct()
                      {
                          DisplayField = EDisplayField.Close
                      },
                        new TitleStruct()
                      {
                          DisplayField = EDisplayField.Price
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "O=",
                          TitleField = candleShape.OpenField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Open
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "H=",
                          TitleField = candleShape.HighField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.High
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "L=",
                          TitleField = candleShape.LowField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Low
                      }
                };
                candleShape.CanDelete = false;
                candleShape.LayerID = layerId;
                candleShape.DataID = goods.id;
                candleShape.Seq = seq;
                ChartDiv divTemp = this.tradeChart.DicChartDiv[divId];
                if (divTemp != null)
                {
                    divTemp.IsMain = true;
                    var cpEntity = goods.GetContractPropertyEntity();
                    if (cpEntity != null)
                    {
                        divTemp.Precision = cpEntity.DecDigits;
                    }
                    var tickEntity = goods.GetTickDeepLevelEntity();
                    if (tickEntity != null)
                    {
                        // The percent scale on both axes is based on the previous close from the
                        // tick entity when one exists.
                        divTemp.LeftYScale.PercentBaseValue = divTemp.RightYScale.PercentBaseValue = tickEntity.PreClosePrice;
                    }
                }
            }

            // Only the first pane with a visible x scale gets the format for this term.
            this.xScaleFormat = GetTermFormatString(term);
            foreach (var it in tradeChart.DicChartDiv.Values)
            {
                if (it.XScale.Visible)
                {
                    it.XScale.Format = xScaleFormat;
                    break;
                }
            }
            ShowHighLowInfo(layerId, divId, candleShape);
            if (KLineInited != null)
            {
                KLineInited();
            }
        }

        /// <summary>
        /// Builds an overlay candle for indicator K-line data in an existing pane. The OPEN, HIGH,
        /// LOW and CLOSE fields are prefixed to the shape name, so they match
        /// UpdateHistoryDataToGraph(string, …), and the candle is registered with the indicator
        /// under its group id so indicator cleanup removes it too.
        /// </summary>
        void InitKLineChart(int divId, string shapeName, int layerId, string groupID, SELREREX.TradeChart.Indicator ind)
        {
            string candleName = shapeName;
            var candleShape = tradeChart.AddCandle(candleName, "OPEN" + candleName, "HIGH" + candleName,
                "LOW" + candleName, "CLOSE" + candleName, divId);
            candleShape.CanDelete = false;
            candleShape.Titles = new List<TitleStruct>()
                      {
                          new TitleStruct()
                      {
                          TitleCaption = "C=",
                          TitleField = candleShape.CloseField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Close
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "O=",
                          TitleField = candleShape.OpenField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Open
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "H=",
                          TitleField = candleShape.HighField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.High
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "L=",
                          TitleField = candleShape.LowField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Low
                      }
                      };
            var cKLineGraph = GetKlineGraphByLayerId(layerId);
            if (cKLineGraph != null)
            {
                ChartHelper.SetCandleStyle(candleShape, cKLineGraph.KLineType, cKLineGraph.UpColor, cKLineGraph.DownColor, cKLineGraph.UDcolor, cKLineGraph.DDcolor);
            }
            ind?.AddDivID(divId);
            ind?.AddIndicatorShape(candleShape, layerId, groupID);
        }

        /// <summary>
        /// X-axis label format per term: Tick "HH:mm:ss.fff", Seconds "yyyy-MM-dd HH:mm:ss",
        /// Minitus and Hour "yyyy-MM-dd HH:mm", others "yyyy-MM-dd".
        /// </summary>
        string GetTermFormatString(GoodsProperty.ETerm term)
        {
            string format = "yyyy-MM-dd";
            switch (term)
            {
                case GoodsProperty.ETerm.Tick:
                    format = "HH:mm:ss.fff";
                    break;

                case GoodsProperty.ETerm.Seconds:
                    format = "yyyy-MM-dd HH:mm:ss";
                    break;

                case GoodsProperty.ETerm.Minitus:
                case GoodsProperty.ETerm.Hour:
                    format = "yyyy-MM-dd HH:mm";
                    break;

                default:
                    break;
            }
            return format;
        }

        /// <summary>
        /// Period type for the chart's trading-time handling: Tick to Second, Seconds and Minitus
        /// to ptMinutes, Day to ptDays, Week to ptWeeks, TERM_CROSS to CrossDay; any other term
        /// keeps ptDays.
        /// </summary>
        EPeriodType GetChartPeriodType(GoodsProperty.ETerm term)
        {
            EPeriodType type = EPeriodType.ptDays;
            switch (term)
            {
                case GoodsProperty.ETerm.Tick:
                    type = EPeriodType.Second;
                    break;

                case GoodsProperty.ETerm.Seconds:
                case GoodsProperty.ETerm.Minitus:
                    type = EPeriodType.ptMinutes;
                    break;

                case GoodsProperty.ETerm.Day:
                    type = EPeriodType.ptDays;
                    break;

                case GoodsProperty.ETerm.Week:
                    type = EPeriodType.ptWeeks;
                    break;

                case GoodsProperty.ETerm.TERM_CROSS:
                    type = EPeriodType.CrossDay;
                    break;

                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// Sets a y-axis type in both the page settings and the main chart; Disable collapses that
        /// axis to width 0, and any other type uses the saved axis width.
        /// </summary>
        public void SetCoordinateType(ECoordinateType corDinateType, bool isLeft = true)
        {
            if (isLeft)
            {
                PageSettingModel.CoordinateSetting.LeftCoordinateType = corDinateType;
                this.tradeChart.LeftCoordinateType = corDinateType;
                this.tradeChart.LeftYScaleWidth = PageSettingModel.CoordinateSetting.LeftCoordinateType == ECoordinateType.Disable ? 0 : PageSettingModel.CoordinateSetting.AxisWidth;
            }
            else
            {
                PageSettingModel.CoordinateSetting.RightCoordinateType = corDinateType;
                this.tradeChart.RightCoordinateType = corDinateType;
                this.tradeChart.RightYScaleWidth = PageSettingModel.CoordinateSetting.RightCoordinateType == ECoordinateType.Disable ? 0 : PageSettingModel.CoordinateSetting.AxisWidth;
            }
            this.tradeChart.RefreshGraph();
        }

        /// <summary>
        /// 设置账户持仓线
        /// </summary>
        private void SetAccountPositionSizeLabel(ChartDiv chartDiv, PositionSizeEntity ps, int layerId, bool isDelete = false)
        {
            if (ps == null || ps.GetPositionSizeInfo().tradeAcc == null || chartDiv == null)
            {
                return;
            }

            bool isdelLong = false;
            bool isdelShort = false;
            NativeTradeAccountID singleAccId = ps.GetPositionSizeInfo().tradeAcc;
            string labelLongKey = $"KLINE{layerId}{singleAccId.tradeId}-OpenLong";
            string labelLongText = $"#{singleAccId.tradeId} Buy {ps.LongTotal}";
            string labelShortKey = $"KLINE{layerId}{singleAccId.tradeId}-OpenShort";
            string labelShortText = $"#{singleAccId.tradeId} Sell {ps.ShortTotal}";

            if (chartDiv.AxesLabels == null)
                chartDiv.AxesLabels = new Dictionary<string, TitleStruct>();

            if (isDelete)
            {
                isdelLong = true;
                isdelShort = true;
            }
            else
            {
                isdelLong = ps.LongTotal <= 0;
                isdelShort = ps.ShortTotal <= 0;
            }

            if (isdelLong)
            {
                chartDiv.AxesLabels.Remove(labelLongKey);
            }
            else if (chartDiv.AxesLabels.ContainsKey(labelLongKey))
            {
                // TitleStruct is a reference type (it is assigned null elsewhere), so editing the
                // stored entry updates the label in place.
                TitleStruct labelData = chartDiv.AxesLabels[labelLongKey];
                labelData.TitleField = ps.AvgPrice.ToString();
                labelData.LabelAnnotate = labelLongText;
            }
            else
            {
                TitleStruct labelData = new TitleStruct()
                {
                    StyleField = ELineTextField.LABEL_LONG,
                    ShowLabelLine = true,
                    LabelAnnotate = labelLongText,
                    TitleField = ps.AvgPrice.ToString(),
                };

                chartDiv.AxesLabels.Add(labelLongKey, labelData);
            }

            if (isdelShort)
            {
                chartDiv.AxesLabels.Remove(labelShortKey);
            }
            else if (chartDiv.AxesLabels.ContainsKey(labelShortKey))
            {
                TitleStruct labelData = chartDiv.AxesLabels[labelShortKey];
                labelData.TitleField = ps.AvgPrice.ToString();
                labelData.LabelAnnotate = labelShortText;
            }
            else
            {
                TitleStruct labelData = new TitleStruct()
                {
                    StyleField = ELineTextField.LABEL_SHORT,
                    ShowLabelLine = true,
                    LabelAnnotate = labelShortText,
                    TitleField = ps.AvgPrice.ToString(),
                };
                chartDiv.AxesLabels.Add(labelShortKey, labelData);
            }
        }

        /// <summary>
        /// Rebuilds position labels for every account and every contract shown on a K-line layer,
        /// from the data centre's current positions.
        /// </summary>
        private void SetAccountPositionSizeLabel()
        {
            if (cKLineGraphList == null || cKLineGraphList.Count <= 0)
                return;

            //获取所有交易账户
            List<TradeAccountEntity> tradeAccList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            if (tradeAccList == null || tradeAccList.Count <= 0) return;

            List<NativeTradeAccountID> allAccIdList = tradeAccList.Select(it => it.GetTradeAccount()).ToList();
            List<NativeCodeID> codeIdList = cKLineGraphList.Select(it => it.GoodsCode).ToList();
            List<PositionSizeEntity> pseList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(allAccIdList, codeIdList);

            SetAccountPositionSizeLabel(pseList);
        }


        /// <summary>
        /// 删除账户持仓线
        /// </summary>
        /// <param name="pseList"></param>
        public void SetAccountPositionSizeLabel(List<PositionSizeEntity> pseList, bool isDelete = false)
        {
            // Positions are matched to layers by contract id, so one position can label several
            // layers that show the same contract.
            if (cKLineGraphList == null || cKLineGraphList.Count <= 0 || pseList == null)
                return;

            foreach (PositionSizeEntity ps in pseList)
            {
                // Positions are matched to layers by the contract's id. One position can label
                // several layers that show the same contract.
                var layerList = cKLineGraphList.Where(it => it.GoodsCode.id == ps.CodeID.id).Select(it => it.LayerId);
                foreach (int layerId in layerList)
                {
                    ChartDiv chartDiv = tradeChart.GetCandleDivByLayer(layerId);
                    SetAccountPositionSizeLabel(chartDiv, ps, layerId, isDelete);
                }
            }
        }


        /// <summary>
        /// 获取周期描述
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        private string GetTermDescription(GoodsProperty.ETerm term, int nValue)
        {
            // Non-tick terms read as count plus term name plus "线", for example 5 and a minute
            // term give "5<minute>线"; Tick shows the term name alone.
            if (term != GoodsProperty.ETerm.Tick)
                return $"{nValue}{term.GetDesciption()}线";
            else
                return term.GetDesciption();
        }


        /// <summary>
        /// 对K线图进行操作
        /// </summary>
        /// <param name="klineGraph"></param>
        public void ChangeGraph(CKLineGraph klineGraph)
        {
            // Rebuilds a layer's candle in its current pane, or pane 0 when the candle is missing,
            // after the graph's contract or term changed. Period info is cleared first because
            // InitKLineChart sets it again. Deal details move to the new contract and
            // MasterKLineDataInited is re-armed.
            var candlename = $"KLINE{klineGraph.LayerId}";
            var candle = tradeChart.GetDivByShapeID(candlename);
            var divId = candle != null ? candle.DivID : 0;

            var shape = tradeChart.GetShape(candlename);
            tradeChart.DeleteShape(shape);
            tradeChart.ClearPeriodInfo();

            InitKLineChart(divId, klineGraph.LayerId, klineGraph.Seq, klineGraph.GoodsCode, klineGraph.Term, klineGraph.TermValue);

            ChangeDetailCodeID(klineGraph.GoodsCode);

            isMasterKLineDataInited = true;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearData(CKLineGraph klineGraph)
        {
            // Clears a layer's candle data, zigzag and plot data shape and removes region
            // statistics, after resetting the y-scale range type.
            if (tradeChart == null) return;
            tradeChart.ResetChartDivYScaleRangleType();
            string candlename = $"KLINE{klineGraph.LayerId}";
            var candleShape = tradeChart.GetShape(candlename);
            candleShape?.ClearData(false);

            ClearZigZagShape(klineGraph.LayerId);

            string plotDsName = $"INDICATOR{klineGraph.LayerId}PlotDs";
            var indicatorShape = tradeChart.GetShape(plotDsName);
            indicatorShape?.ClearData(false);

            DeleteRegionSatistics();
        }

        public void ClearData(CSignalGraph signalGraph)
        {
            if (tradeChart == null) return;
            // Removes every trend shape and redraws.
            tradeChart.DeleteShape(ShapeType.Trend);
            tradeChart.RefreshGraph();
        }

        public void ClearZigZagShape(int layerId)
        {
            string zgzagName = $"DynamicZigZag{layerId}";
            var shape = tradeChart.GetShape(zgzagName);
            shape?.ClearData(false);
        }

        public void SetStyle(CKLineGraph klineGraph, ZenleTec.Modules.Entities.TradeUnit.EKLineType klinestyle, Color upcolor, Color downcolor, Color udcolor, Color ddcolor)
        {
            // Tick graphs keep their American candles, so style changes are ignored for them.
            if (klineGraph.Term == GoodsProperty.ETerm.Tick)
            {
                return;
            }
            var div = tradeChart.GetCandleDivByLayer(klineGraph.LayerId);
            if (div != null)
            {
                List<SELREREX.TradeChart.BaseShape> shapes = tradeChart.ShapeManager.GetShapes(div.DivID);
                foreach (var item in shapes)
                {
                    if (item is SELREREX.TradeChart.CandleShape candleShape)
                    {
                        ChartHelper.SetCandleStyle(candleShape, klinestyle, upcolor, downcolor, udcolor, ddcolor);
                    }
                }
            }
            tradeChart.RefreshGraph();
        }

        public void ClearData(CIndicatorGraph cIndicatorGraph)
        {
            if (tradeChart == null) return;
            // Clears the indicator's values, marks the graph as cleared so the next
            // UpdateIndicator or UpdateCommentary re-creates its indicators, and resets the
            // crosshair index.
            tradeChart.ClearIndicatorData(cIndicatorGraph.Indicatorinfo.Code);
            tradeChart.DataSource.Default.ClearNullRowData();
            cIndicatorGraph.IsCleared = true;
            tradeChart.ResetCrossIndex();
        }

        // 指标
        internal void DeleteIndicatorData(CIndicatorGraph cIndicatorGraph)
        {
            // Unregisters the graph, deletes its shapes from the main chart, then resets all
            // strategy plot charts through RefreshData.
            cIndicatorGraphList.Remove(cIndicatorGraph);
            tradeChart.DeleteIndicator(cIndicatorGraph.Indicatorinfo.Code);
            DeleteTBIndicatorData(cIndicatorGraph);
        }

        // 指标
        internal void DeleteTBIndicatorData(CIndicatorGraph cIndicatorGraph)
        {
            RefreshData(cIndicatorGraph);
        }
        #endregion

        /// <summary>
        /// 更新历史K线数据
        /// </summary>
        /// <param name="klineGraph"></param>
        /// <param name="klineDatas"></param>
        public void UpdateHistoryDataToGraph(CKLineGraph klineGraph, List<KLineDataModel> klineDatas)
        {
            // Fires MasterKLineDataInited only on the first load after construction or
            // ChangeGraph.
            void OnMasterKLineDataInited()
            {
                if (isMasterKLineDataInited)
                {
                    MasterKLineDataInited?.Invoke();
                    isMasterKLineDataInited = false;
                }
            }

            // After a reload started by TradeChart_ShapeZoomChanged, the first visible record is
            // set to the saved first x value's index plus one, and the last one to the row count,
            // with the saved pixel width. For example, if the saved bar is now at index 49 the
            // view starts at record 50. When the index is not found the record is 0 and the flag
            // stays set for a later load.
            void RestoreChartInfo()
            {
                //修复最后一个柱子宽度不一致和行情数比缓存数要少时,可能有空白区的问题
                if (tradeChart.IsReSetSampleCount)
                {
                    if (tradeChart.DataSource.Default.RowCount > 0)
                    {
                        tradeChart.FirstVisibleRecord = tradeChart.GetXIndex(fistXValue, false) + 1;
                        if (tradeChart.FirstVisibleRecord != 0)
                        {
                            tradeChart.LastVisibleRecord = tradeChart.DataSource.Default.RowCount;
                            tradeChart.XScalePixel = this.lastXScalePixel;
                            tradeChart.IsReSetSampleCount = false;
                        }
                    }
                }
            }

            // The chart is made visible before the cleanup check, so this runs on every call.
            this.ShowKlineChart(isShow: true);

            if (m_IsCleanup) return;
            // Hidden layers receive no data until shown again.
            if (tradeChart.LayerIsHide(klineGraph.LayerId))
                return;
            string kShapeID = "KLINE" + klineGraph.LayerId;
            string strFieldOpen = "OPEN" + klineGraph.LayerId;
            string strFieldHigh = "HIGH" + klineGraph.LayerId;
            string strFieldLow = "LOW" + klineGraph.LayerId;
            string strFieldClose = "CLOSE" + klineGraph.LayerId;
            string strFieldOpenInt = "OPENINT" + klineGraph.LayerId;
            string strFieldTurnOver = "TURNOVER" + klineGraph.LayerId;
            string strFieldVol = "VOL" + klineGraph.LayerId;
            CyvaNix.Log.Logger.Info($"UpdateHistoryDataToGraph:{klineGraph.LayerId}({klineGraph.GoodsCode.code}), DataCount:{ klineDatas.Count}, Update Start");

            // Columns are created on first use; the time column is the data source's key.
            ITBColumn colTime = tradeChart.DataSource.Default.EnsureCloumns(tradeChart.XScaleField,
                    EColumnDataType.Key);
            ITBColumn colOpen = tradeChart.DataSource.Default.EnsureCloumns(strFieldOpen,
                    EColumnDataType.Numberic);
            ITBColumn colHigh = tradeChart.DataSource.Default.EnsureCloumns(strFieldHigh,
                EColumnDataType.Numberic);
            ITBColumn colLow = tradeChart.DataSource.Default.EnsureCloumns(strFieldLow,
                EColumnDataType.Numberic);
            ITBColumn colClose = tradeChart.DataSource.Default.EnsureCloumns(strFieldClose,
                EColumnDataType.Numberic);
            ITBColumn colOpenInt = tradeChart.DataSource.Default.EnsureCloumns(strFieldOpenInt,
                EColumnDataType.Long);
            ITBColumn colTurnOver = tradeChart.DataSource.Default.EnsureCloumns(strFieldTurnOver,
                EColumnDataType.Numberic);
            ITBColumn colVol = tradeChart.DataSource.Default.EnsureCloumns(strFieldVol,
                EColumnDataType.Long);
            int rowIndex = -1;
            foreach (KLineDataModel kLineData in klineDatas)
            {
                // CreateKey returns the row for the time, so a bar that already exists is
                // overwritten and a new time adds a row.
                rowIndex = tradeChart.DataSource.Default.CreateKey(kLineData.time);
                colTime.SetObject(rowIndex, kLineData.time);
                colOpen.SetObject(rowIndex, kLineData.open);
                colHigh.SetObject(rowIndex, kLineData.high);
                colLow.SetObject(rowIndex, kLineData.low);
                colClose.SetObject(rowIndex, kLineData.close);
                colOpenInt.SetObject(rowIndex, kLineData.openint);
                colTurnOver.SetObject(rowIndex, kLineData.turnOver);
                colVol.SetObject(rowIndex, kLineData.vol);
            }
            // The last bar is also written through SetLastValue so the data source's latest values
            // match it.
            if (klineDatas.Count > 0)
            {//设置最后一行的值
                KLineDataModel lastItem = klineDatas[klineDatas.Count - 1];
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, tradeChart.XScaleField, lastItem.time);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldOpen, lastItem.open);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldHigh, lastItem.high);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldLow, lastItem.low);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldClose, lastItem.close);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldOpenInt, lastItem.openint);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldTurnOver, lastItem.turnOver);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldVol, lastItem.vol);
            }
            CyvaNix.Log.Logger.Info($"UpdateHistoryDataToGraph:{klineGraph.LayerId}({klineGraph.GoodsCode.code}), DataCount:{klineDatas.Count}, Update End");

            // Only the pane holding this layer's candle is redrawn.
            List<ChartDiv> divList = new List<ChartDiv>() { this.tradeChart.GetDivByShapeID(kShapeID) };
            this.HandleHideKline(divList, klineGraph.LayerId);
            RestoreChartInfo();
            tradeChart.RefreshGraph(divList);
            // With the crosshair off the tooltip time follows the newest bar.
            if (!tradeChart.ShowCrossHair)
            {
                currentDateTime = tradeChart.GetLastXValue();
            }
            UpdateLastCrosshairInfo();
            // The input list is emptied after use, so callers must not rely on its contents
            // afterwards.
            klineDatas.Clear();
            OnMasterKLineDataInited();
        }

        /// <summary>
        /// 更新实时K线数据
        /// </summary>
        /// <param name="klineGraph"></param>
        /// <param name="klineDatas"></param>
        public void UpdateMarketDataToGraph(CKLineGraph klineGraph, List<KLineDataModel> klineDatas)
        {
            if (m_IsCleanup) return;
            if (tradeChart.LayerIsHide(klineGraph.LayerId))
                return;
            string kShapeID = "KLINE" + klineGraph.LayerId;
            string strFieldOpen = "OPEN" + klineGraph.LayerId;
            string strFieldHigh = "HIGH" + klineGraph.LayerId;
            string strFieldLow = "LOW" + klineGraph.LayerId;
            string strFieldClose = "CLOSE" + klineGraph.LayerId;
            string strFieldOpenInt = "OPENINT" + klineGraph.LayerId;
            string strFieldTurnOver = "TURNOVER" + klineGraph.LayerId;
            string strFieldVol = "VOL" + klineGraph.LayerId;

            ITBColumn colTime = tradeChart.DataSource.Default.EnsureCloumns(tradeChart.XScaleField,
                    EColumnDataType.Key);
            ITBColumn colOpen = tradeChart.DataSource.Default.EnsureCloumns(strFieldOpen,
                    EColumnDataType.Numberic);
            ITBColumn colHigh = tradeChart.DataSource.Default.EnsureCloumns(strFieldHigh,
                EColumnDataType.Numberic);
            ITBColumn colLow = tradeChart.DataSource.Default.EnsureCloumns(strFieldLow,
                EColumnDataType.Numberic);
            ITBColumn colClose = tradeChart.DataSource.Default.EnsureCloumns(strFieldClose,
                EColumnDataType.Numberic);
            ITBColumn colOpenInt = tradeChart.DataSource.Default.EnsureCloumns(strFieldOpenInt,
                EColumnDataType.Long);
            ITBColumn colTurnOver = tradeChart.DataSource.Default.EnsureCloumns(strFieldTurnOver,
                EColumnDataType.Numberic);
            ITBColumn colVol = tradeChart.DataSource.Default.EnsureCloumns(strFieldVol,
                EColumnDataType.Long);
            int rowIndex = -1;
            foreach (KLineDataModel kLineData in klineDatas)
            {
                rowIndex = tradeChart.DataSource.Default.CreateKey(kLineData.time);
                colTime.SetObject(rowIndex, kLineData.time);
                colOpen.SetObject(rowIndex, kLineData.open);
                colHigh.SetObject(rowIndex, kLineData.high);
                colLow.SetObject(rowIndex, kLineData.low);
                colClose.SetObject(rowIndex, kLineData.close);
                colOpenInt.SetObject(rowIndex, kLineData.openint);
                colTurnOver.SetObject(rowIndex, kLineData.turnOver);
                colVol.SetObject(rowIndex, kLineData.vol);
            }
            if (klineDatas.Count > 0)
            {//设置最后一行的值
                KLineDataModel lastItem = klineDatas[klineDatas.Count - 1];
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, tradeChart.XScaleField, lastItem.time);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldOpen, lastItem.open);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldHigh, lastItem.high);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldLow, lastItem.low);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldClose, lastItem.close);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldOpenInt, lastItem.openint);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldTurnOver, lastItem.turnOver);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldVol, lastItem.vol);
            }
            List<ChartDiv> divList = new List<ChartDiv>() { this.tradeChart.GetDivByShapeID(kShapeID) };
            this.HandleHideKline(divList, klineGraph.LayerId);
            tradeChart.RefreshGraph(divList);
            UpdateLastCrosshairInfo();
            klineDatas.Clear();
        }
        /// <summary>
        /// Only blank charts re-apply the K-line visibility setting after each data update.
        /// </summary>
        private void HandleHideKline(List<ChartDiv> divList, int layerId)
        {
            if (IsBlankChart == false) return;

            foreach (ChartDiv div in divList)
            {
                this.ShowKline(div, layerId, this.IsShowKline, false, true);
            }
        }

        /// <summary>
        /// Sets the zigzag and the candles of one pane to isVisible, then rechecks the chart's
        /// visibility by whether its sorted pane list is empty. With checkTacticsVisible true the
        /// chart is changed only when not tactics-controlled and its visibility differs, or isForce
        /// is set. With it false the chart is changed whenever visibility differs, and
        /// IsTacticsVisible is cleared.
        /// </summary>
        private void ShowKline(ChartDiv chartDiv, int layerId, bool isVisible, bool isForce, bool checkTacticsVisible)
        {
            if (chartDiv == null) return;

            BaseShape shape = tradeChart.GetShape($"DynamicZigZag{layerId}");
            if (shape != null)
            {
                shape.IsVisible = isVisible;
            }

            // The candle shapes of this pane follow the requested visibility too.
            tradeChart.ShapeManager.GetShapes(chartDiv.DivID, ShapeType.Candle).ForEach(it => it.IsVisible = isVisible);

            //是否有显示的指标
            bool tacticVisible = tradeChart.GetSortedChartDivList().Count > 0;

            if (checkTacticsVisible == true)
            {
                if (tradeChart.IsTacticsVisible == false && (tacticVisible != tradeChart.Visible || isForce == true))
                {
                    tradeChart.Visible = tacticVisible;
                    AddOrRemoveChart(tradeChart, tacticVisible);
                    ResetLayout();
                }              
            }
            else
            {
                if (tacticVisible != tradeChart.Visible)
                {
                    tradeChart.IsTacticsVisible = checkTacticsVisible;
                    tradeChart.Visible = tacticVisible;
                    AddOrRemoveChart(tradeChart, tacticVisible);
                    ResetLayout();
                }
            }
        }
        /// <summary>
        /// Applies K-line visibility from a show status to every pane of a layer without marking
        /// the chart tactics-controlled.
        /// </summary>
        private void ShowKline(int layerId, bool isVisible)
        {
            List<ChartDiv> divList = tradeChart.GetChartDivByLayer(layerId);
            foreach (ChartDiv div in divList)
            {
                this.ShowKline(div, layerId, isVisible, false, false);
            }
        }
        /// <summary>
        /// 更新历史K线数据
        /// </summary>
        /// <param name="shapeID"></param>
        /// <param name="klineDatas"></param>
        /// <param name="divList"></param>
        public void UpdateHistoryDataToGraph(string shapeID, List<KLineDataModel> klineDatas, List<ChartDiv> divList)
        {
            if (m_IsCleanup) return;
            string strFieldOpen = "OPEN" + shapeID;
            string strFieldHigh = "HIGH" + shapeID;
            string strFieldLow = "LOW" + shapeID;
            string strFieldClose = "CLOSE" + shapeID;

            ITBColumn colTime = tradeChart.DataSource.Default.EnsureCloumns(tradeChart.XScaleField,
                    EColumnDataType.Key);
            ITBColumn colOpen = tradeChart.DataSource.Default.EnsureCloumns(strFieldOpen,
                    EColumnDataType.Numberic);
            ITBColumn colHigh = tradeChart.DataSource.Default.EnsureCloumns(strFieldHigh,
                EColumnDataType.Numberic);
            ITBColumn colLow = tradeChart.DataSource.Default.EnsureCloumns(strFieldLow,
                EColumnDataType.Numberic);
            ITBColumn colClose = tradeChart.DataSource.Default.EnsureCloumns(strFieldClose,
                EColumnDataType.Numberic);

            int rowIndex = -1;
            foreach (KLineDataModel kLineData in klineDatas)
            {
                rowIndex = tradeChart.DataSource.Default.CreateKey(kLineData.time);
                colTime.SetObject(rowIndex, kLineData.time);
                colOpen.SetObject(rowIndex, kLineData.open);
                colHigh.SetObject(rowIndex, kLineData.high);
                colLow.SetObject(rowIndex, kLineData.low);
                colClose.SetObject(rowIndex, kLineData.close);
            }
            if (klineDatas.Count > 0)
            {//设置最后一行的值
                KLineDataModel lastItem = klineDatas[klineDatas.Count - 1];
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, tradeChart.XScaleField, lastItem.time);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldOpen, lastItem.open);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldHigh, lastItem.high);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldLow, lastItem.low);
                tradeChart.DataSource.Default.SetLastValue(lastItem.time, strFieldClose, lastItem.close);
            }
            tradeChart.RefreshGraph(divList);
            UpdateLastCrosshairInfo();
            klineDatas.Clear();
        }
        /// <summary>
        /// 更新交易信号
        /// </summary>
        /// <param name="layerSignals"></param>
        public void UpdateSignalToGraph(LayerTradeSignal layerSignals)
        {
            if (m_IsCleanup) return;
            if (IsBlankChart == true) return;

            if (layerSignals == null || layerSignals.BarTradeSignalList == null || layerSignals.BarTradeSignalList.Count <= 0)
                return;
            int layerId = (int)layerSignals.LayerIndex;
            string kChartShapeID = "SIGNALINFO" + layerId;

            ChartDiv layerDiv = this.tradeChart.GetCandleDivByLayer(layerId);

            if (layerDiv != null)
            {
                #region 添加形态元素
                BaseShape tradeSignalShape = tradeChart.GetShape(kChartShapeID);
                // The signal shape uses the layer's HIGH and LOW fields to place marks against the
                // bars, and takes its style from the first indicator graph that has signals.
                if (tradeSignalShape == null)
                {
                    //不存在代码分组则创建
                    tradeSignalShape = tradeChart.AddBsOpenCover(kChartShapeID, layerDiv.DivID);
                    if (tradeSignalShape != null)
                    {
                        BsOpenCoverShape shape = tradeSignalShape as BsOpenCoverShape;
                        shape.LayerID = layerId;
                        shape.HighField = "HIGH" + layerId;
                        shape.LowField = "LOW" + layerId;

                        ChartHelper.SetBsOpenCoverStyle(this.cIndicatorGraphList.FirstOrDefault(it => it.Indicatorinfo.HasSignal), shape, layerId);
                    }
                }
                #endregion

                string strFieldTradeSignals = "SIGNALINFO" + layerSignals.LayerIndex;
                ITBColumn colTradeSignalInfo = tradeChart.DataSource.Default.EnsureCloumns(strFieldTradeSignals, EColumnDataType.Object);
                List<int> barSignalRowIndexList = new List<int>(layerSignals.BarTradeSignalList.Count);
                // Row indexes are collected in the same order as BarTradeSignalList, so index i in
                // both lists refers to the same bar.
                this.ReadBarSignalRowIndex(layerSignals, ref barSignalRowIndexList);
                for (int i = 0; i < barSignalRowIndexList.Count; i++)
                {
                    BarTradeSignal barSignal = layerSignals.BarTradeSignalList[i];
                    colTradeSignalInfo.SetObject(barSignalRowIndexList[i], barSignal.TradeSignals);
                }
                barSignalRowIndexList.Clear();
                if (layerSignals.BarTradeSignalList.Count > 0)
                {//设置最后一行的值
                    BarTradeSignal lastSignal = layerSignals.BarTradeSignalList[layerSignals.BarTradeSignalList.Count - 1];
                    tradeChart.DataSource.Default.SetLastValue(lastSignal.DealTime, strFieldTradeSignals, lastSignal.TradeSignals);
                }
            }
            layerSignals.BarTradeSignalList.Clear();
            tradeChart.RefreshGraph();
            UpdateLastCrosshairInfo();
        }
        /// <summary>
        /// Resolves each signal's bar row, creating rows for times not in the data source yet, and
        /// sizes the data source to the signal list's capacity first.
        /// </summary>
        private void ReadBarSignalRowIndex(LayerTradeSignal layerSignals, ref List<int> barSignalRowIndexList)
        {
            barSignalRowIndexList.Clear();
            this.tradeChart.DataSource.Default.Capacity = layerSignals.BarTradeSignalList.Capacity;
            foreach (BarTradeSignal barSignal in layerSignals.BarTradeSignalList)
            {
                if (this.tradeChart.DataSource.Default.ContainKey(barSignal.DealTime))
                {
                    barSignalRowIndexList.Add(this.tradeChart.DataSource.Default.CreateKey(barSignal.DealTime));
                }
                else
                {
                    barSignalRowIndexList.Add(this.tradeChart.DataSource.Default.CreateKey(barSignal.DealTime));
                }
            }
        }
        /// <summary>
        /// 更新指标
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyPlot"></param>
        public void UpdateIndicator(CIndicatorGraph cIndicatorGraph, ZenleTec.Modules.Entities.KChart.StrategyPlot strategyPlot)
        {
            if (m_IsCleanup) return;
            if (IsBlankChart == true) return;

            if (!this.cIndicatorGraphList.Contains(cIndicatorGraph))
            {
                this.cIndicatorGraphList.Add(cIndicatorGraph);
            }
            if (cIndicatorGraph.IsCleared)
            {
                cIndicatorGraph.IsCleared = false;
                this.AddIndicators(cIndicatorGraph);
            }
            // The first layer sizes the row index list and drives the log entry for large updates.
            LayerPlot firstLayerPlot = strategyPlot.LayerPlotList[0];

            // Large updates, over 100 bars, are logged with the plot count of the first bar.
            if (firstLayerPlot.BarPlotList.Count > 100)
            {
                //第一层，第0柱，plots数到底是多少
                CyvaNix.Log.Logger.Info($"UpdateHistoryIndicator:{cIndicatorGraph.Indicatorinfo.Code}, FirstLayer:{firstLayerPlot.LayerIndex}. BarCount:{firstLayerPlot.BarPlotList.Count}, PlotCount:{firstLayerPlot.BarPlotList[0].PlotItems.Count}  Update Start");
            }
            Dictionary<int, ChartDiv> sDivDic = new Dictionary<int, ChartDiv>();
            List<int> barPlotRowIndexList = new List<int>(firstLayerPlot.BarPlotList.Count);
            foreach (LayerPlot lPlot in strategyPlot.LayerPlotList)
            {
                int layerId = (int)lPlot.LayerIndex;
                // Group id of the indicator on this layer; it prefixes every field name, so the
                // same line on two layers writes different columns.
                string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
                ChartDiv div = null;
                Indicator ind = null;
                // Layers without a candle pane cannot host the indicator and are skipped.
                if (TryGetIndicator(cIndicatorGraph, layerId, out div, out ind) == false)
                    continue;
                sDivDic[div.DivID] = div;

                // The same list is refilled for each layer.
                ChartHelper.ReadBarPlotRowIndex(this.tradeChart, lPlot, ref barPlotRowIndexList);
                foreach (CTacticsLineType plot in cIndicatorGraph.Indicatorinfo.Lines)
                {
                    string plotCode = plot.Code;
                    string fieldPrefix = dnm + plotCode;
                    string plotType = "Numeric";
                    switch (plot.PlotType)
                    {
                        case ETacPlotType.PlotString:
                            plotType = "String";
                            break;
                        case ETacPlotType.PlotBool:
                            plotType = "Bool";
                            break;
                    }
                    string decimalPlaces = string.Empty;
                    string scaleAs = string.Empty;
                    string cellFormatAs = string.Empty;
                    if (ind != null)
                    {
                        // Shape setup also returns the decimal places, scale and cell format used
                        // by the numeric writer below.
                        ChartHelper.InitIndicatorShape(ind, div.DivID, layerId, fieldPrefix, dnm, plotCode, plotType, plot, ref decimalPlaces, ref scaleAs, ref cellFormatAs);
                    }

                    switch (plot.PlotType)
                    {
                        case ETacPlotType.PlotString:
                            ChartHelper.SetPlotStringValue(this.tradeChart, fieldPrefix, plotCode, lPlot, barPlotRowIndexList);
                            break;
                        case ETacPlotType.PlotNumeric:
                            ChartHelper.SetPlotNumbericValue(this.tradeChart, fieldPrefix, plotCode, decimalPlaces, scaleAs, cellFormatAs, lPlot, barPlotRowIndexList);
                            break;
                        case ETacPlotType.PlotBool:
                            ChartHelper.SetPlotBoolValue(this.tradeChart, fieldPrefix, plotCode, lPlot, barPlotRowIndexList);
                            break;
                    }
                }

                foreach (BarPlot barPlot in lPlot.BarPlotList)
                {
                    barPlot.PlotItems.Clear();
                }
                lPlot.BarPlotList.Clear();
            }
            //清除柱子索引
            if (barPlotRowIndexList.Count > 1000)
            {
                barPlotRowIndexList.Clear();
                Task.Run(() =>
                {
                    System.GC.Collect();
                });
            }
            // Hidden panes touched by this update may need the K-line show status re-applied.
            if (sDivDic.Count > 0)
            {
                this.CheckShowKline(sDivDic.Values);
            }
            tradeChart.RefreshGraph(sDivDic.Values.ToList());
            UpdateLastCrosshairInfo();
        }
        /// <summary>
        /// Finds the indicator's pane for a layer by group id and the Indicator named by code plus
        /// layer. A missing pane is created together with its Indicator. Returns false only when no
        /// pane can be created because the layer has no candle pane; ind can be null when the pane
        /// exists without an Indicator or the layer is hidden.
        /// </summary>
        private bool TryGetIndicator(CIndicatorGraph cIndicatorGraph, int layerId, out ChartDiv div, out Indicator ind)
        {
            string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
            div = tradeChart.GetDivByGroupID(dnm);

            ind = null;
            #region 副隐藏指标
            if (div == null)
            {
                div = AddIndicatorChartDiv(cIndicatorGraph, layerId);
                if (div == null)
                    return false;

                ind = AddIndicator(cIndicatorGraph, layerId);
            }
            else
            {
                string indicateName = $"{cIndicatorGraph.Indicatorinfo.Code}{layerId}";
                if (tradeChart.Indicators.ContainsKey(indicateName))
                {
                    ind = tradeChart.Indicators[indicateName];
                }
            }
            #endregion
            return true;
        }
        /// <summary>
        /// When the main chart is hidden or any updated pane is hidden, the show status cached for
        /// the main chart's paint id is applied to its layer's K-line again.
        /// </summary>
        private void CheckShowKline(IEnumerable<ChartDiv> divList)
        {
            int hideLeftCount = divList.Where(it => it.IsVisible == false).Count();
            if (this.tradeChart.Visible == false || hideLeftCount > 0)
            {
                WrapTBPlotItem pItem = TBPlotHelper.PlotCache.GetCachePlotItem(tradeChart.PaintID, null);
                if (pItem != null)
                {
                    if (pItem.PlotShowStatusInfo != null)
                    {
                        this.ShowKline((int)pItem.LayerId, pItem.PlotShowStatusInfo.IsHide == false);
                    }
                }
            }
        }

        private int GetGoodsCount()
        {
            int goodsCount = 0;
            if (ViewModel != null && ViewModel.TradeModel != null)
            {
                List<TradeGoodsModel> goodsList = ViewModel.TradeModel.ReadAllTradeGoods();
                if (goodsList != null)
                {
                    goodsCount = goodsList.Count;
                }
            }

            return goodsCount;
        }
        /// <summary>
        /// 更新点评数据
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyCommentary"></param>
        public void UpdateCommentary(CIndicatorGraph cIndicatorGraph, StrategyCommentary strategyCommentary)
        {
            if (m_IsCleanup) return;
            if (IsBlankChart == true) return;

            Dictionary<int, ChartDiv> sDivDic = new Dictionary<int, ChartDiv>();
            if (!this.cIndicatorGraphList.Contains(cIndicatorGraph))
            {
                this.cIndicatorGraphList.Add(cIndicatorGraph);
            }

            if (cIndicatorGraph.IsCleared)
            {
                cIndicatorGraph.IsCleared = false;
                this.AddIndicators(cIndicatorGraph);
            }
            foreach (LayerCommentary layerCommentary in strategyCommentary.LayerCommentaryList)
            {
                int layerId = (int)layerCommentary.LayerIndex;
                if (tradeChart.LayerIsHide(layerId))
                    continue;
                string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
                string fieldName = dnm;
                ChartDiv div = null;
                Indicator ind = null;
                if (TryGetIndicator(cIndicatorGraph, layerId, out div, out ind) == false)
                    continue;

                sDivDic[div.DivID] = div;
                if (ind != null)
                {
                    // The commentary shape shares the field name with the column written below.
                    ind.Init(fieldName, strategyCommentary.StrategyName, "Commentary", div.DivID, layerId, dnm, true);
                }
                ITBColumn colKeepInfo = tradeChart.DataSource.Default.EnsureCloumns(fieldName,
                       EColumnDataType.Object);
                foreach (BarCommentary barCommentary in layerCommentary.BarCommentaryList)
                {
                    ExtensionCommentaryData commentaryObj = new ExtensionCommentaryData(barCommentary.CommentaryList);
                    int rowIndex = tradeChart.DataSource.Default.CreateKey(barCommentary.DealTime);
                    colKeepInfo.SetObject(rowIndex, commentaryObj);
                }
            }
            tradeChart.RefreshGraph(sDivDic.Values.ToList());
            UpdateLastCrosshairInfo();
        }
        /// <summary>
        /// 更新打印数据
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="barPrint"></param>
        public void UpdatePrint(CIndicatorGraph cIndicatorGraph, BarPrint barPrint)
        {
            AddUpdateToConsole(barPrint);
        }
        /// <summary>
        /// 批量添加数据到打印
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyPrint"></param>
        public void BatchUpdatePrint(CIndicatorGraph cIndicatorGraph, List<BarPrint> strategyPrint)
        {
            AddUpdateToConsole(strategyPrint);
        }

        private void AddUpdateToConsole(BarPrint barPrint)
        {
            List<ConsoleItem> newConsoleItemList = new List<ConsoleItem>();
            AppendBarPrintToOutList(barPrint, ref newConsoleItemList);
            this.klineConsole.AddConsoleItemList(newConsoleItemList);

        }

        /// <summary>
        /// Turns each printed line of every strategy in a bar into a console item keyed by the bar
        /// time formatted with the current x-axis format.
        /// </summary>
        private void AppendBarPrintToOutList(BarPrint barPrint, ref List<ConsoleItem> listDestConsoleItem)
        {
            foreach (KeyValuePair<string, StrategyPrint> pItem in barPrint.StrategyPrintList)
            {
                foreach (string printInfo in pItem.Value.PrintList)
                {
                    ConsoleItem cItem = new ConsoleItem
                    {
                        StratageName = pItem.Key,
                        InfoType = "Print",
                    };

                    cItem.InfoKey = barPrint.DealTime.ToString(xScaleFormat);
                    cItem.Time = barPrint.DealTime;
                    cItem.Info = printInfo;
                    listDestConsoleItem.Add(cItem);
                }
            }
        }
        private void AddUpdateToConsole(List<BarPrint> listBarPrint)
        {
            List<ConsoleItem> newConsoleItemList = new List<ConsoleItem>();
            foreach (BarPrint barPrint in listBarPrint)
            {
                AppendBarPrintToOutList(barPrint, ref newConsoleItemList);
            }
            this.klineConsole.AddConsoleItemList(newConsoleItemList);
        }

        /// <summary>
        /// Picks the pane for an ordinary indicator on a layer: main-mode indicators draw on the
        /// layer's candle pane, which takes the indicator's scale mode; others get a new child pane
        /// below it. Returns null when the layer has no candle pane.
        /// </summary>
        private ChartDiv AddIndicatorChartDiv(CIndicatorGraph cIndicatorGraph, int layerId, TradeChart chart = null)
        {
            TradeChart dyTradeChart = chart == null ? this.tradeChart : chart;

            ChartDiv KLineDiv = dyTradeChart.GetCandleDivByLayer(layerId);
            if (KLineDiv == null) return null;

            if (cIndicatorGraph.Indicatorinfo.ShowMode == ETacticShowMode.Main)
            {//画在k线图上
                KLineDiv.ScaleMode = cIndicatorGraph.Indicatorinfo.ScaleMode.ConvertToChartType();
                return KLineDiv;
            }
            //副窗体
            return AddIndicatorChildChartDiv(cIndicatorGraph, dyTradeChart, KLineDiv);
        }

        /// <summary>
        /// Adds a sub-pane for an indicator under a candle pane. Panes at or after the candle's
        /// index plus one move down one place, and the candle's existing sub-panes are collected by
        /// indicator code. After the new pane is added, all of them are renumbered in display order
        /// starting at that index. For example, with the candle at index 0 and sub-panes at 1 and
        /// 2, those move to 2 and 3, then the three sub-panes get 1, 2 and 3 sorted by
        /// GetIndicatorDisplayIndex.
        /// </summary>
        private ChartDiv AddIndicatorChildChartDiv(CIndicatorGraph cIndicatorGraph, TradeChart dyTradeChart, ChartDiv kLineDiv)
        {
            if (kLineDiv == null) return null;

            int kSortIndex = kLineDiv.Index + 1;
            List<ChartDiv> sDivList = dyTradeChart.GetSortedChartDivList();
            Dictionary<string, ChartDiv> layerIndicatorDic = new Dictionary<string, ChartDiv>();
            foreach (ChartDiv div in sDivList)
            {
                if (div.Index < kSortIndex)
                    continue;

                div.Index++;
                if (div.KLineID != kLineDiv.DivID)
                {
                    continue;
                }
                layerIndicatorDic[div.RefCode] = div;
            }

            // The new pane inherits the candle's layer and points back to the candle pane through
            // KLineID.
            ChartDiv indiDiv = dyTradeChart.AddChartDiv(-1, false, 100);
            indiDiv.LayerID = kLineDiv.LayerID;//指定K线图层号
            indiDiv.KLineID = kLineDiv.DivID;//指定是哪个图层的k线的指标图层
            indiDiv.RefCode = cIndicatorGraph.Indicatorinfo.Code;
            indiDiv.ScaleMode = cIndicatorGraph.Indicatorinfo.ScaleMode.ConvertToChartType();
            indiDiv.Icon = MarkStyle.Unknown;
            IndicatorDivNaming divNaming = new IndicatorDivNaming { cIndicatorGraph = cIndicatorGraph, kLineChart = this, layerIndicatorDic = layerIndicatorDic, kSortIndex = kSortIndex };
            indiDiv.Title = divNaming.GetTitle();
            layerIndicatorDic[indiDiv.RefCode] = indiDiv;
            divNaming.AssignDivIndexes();
            dyTradeChart.RearrangeDivIndex();
            dyTradeChart.AdjustAllDivHeight();
            return indiDiv;
        }

        /// <summary>
        /// 获取指标的顺序
        /// </summary>
        public void GetIndicatorDisplayIndex()
        {
            this.indicatorIndexDic.Clear();
            this.tradeChart.GetSortedChartDivList()
                .Where(x => !string.IsNullOrEmpty(x.RefCode))
                .ForEach(x => {
                    this.SetIndicatorDisplayIndex(x.RefCode,x.Index); });
        }
        /// <summary>
        /// 设置指标的Key和顺序
        /// </summary>
        /// <param name="code"></param>
        /// <param name="displayIndex"></param>
        public void SetIndicatorDisplayIndex(string code, int displayIndex)
        {
            this.indicatorIndexDic[code] = displayIndex;
        }

        /// <summary>
        /// 获取某个指标（By指标Code）显示在当前这个K线图的哪个区域
        /// </summary>
        public int GetIndicatorDisplayIndex(string code)
        {
            int index = 0;
            if (indicatorIndexDic.ContainsKey(code))
            {
                index = indicatorIndexDic[code];
            }
            else
            {
                var chartDiv = tradeChart.GetSortedChartDivList().Last();
                index = chartDiv.Index;//指标放在最后一层
            }
            return Math.Max(1, index);
        }

        #region AddIndicator
        /// <summary>
        /// Creates the Indicator for a layer with shape id code plus layer, for example "MA2";
        /// indicators with signals use top/down marks. Returns null for hidden layers.
        /// </summary>
        private Indicator AddIndicator(CIndicatorGraph cIndicatorGraph, int layerId, TradeChart chart = null)
        {
            var tchart = chart == null ? tradeChart : chart;
            if (tchart.LayerIsHide(layerId))
                return null;
            var shapeId = string.Format("{0}{1}", cIndicatorGraph.Indicatorinfo.Code, layerId);
            var markStyle = cIndicatorGraph.Indicatorinfo.HasSignal ? MarkStyle.MarkTopDownExceptDot : MarkStyle.MarkNormal;
            return tchart.AddIndicator(shapeId, cIndicatorGraph.Indicatorinfo.Code, cIndicatorGraph.Indicatorinfo.Name, cIndicatorGraph.Indicatorinfo.ParamString, markStyle);
        }
        /// <summary>
        /// Creates an Indicator for each listed layer and attaches it to that layer's candle pane
        /// when both exist.
        /// </summary>
        private void AddIndicators(CIndicatorGraph cIndicatorGraph)
        {
            if (cIndicatorGraph == null || cIndicatorGraph.Indicatorinfo == null || cIndicatorGraph.Indicatorinfo.LayerIndexList == null)
            {
                return;
            }

            foreach (int layerId in cIndicatorGraph.Indicatorinfo.LayerIndexList)
            {
                var indicator = AddIndicator(cIndicatorGraph, layerId);
                var chartDiv = tradeChart.GetCandleDivByLayer(layerId);
                if (indicator != null && chartDiv != null)
                {
                    indicator.AddDivID(chartDiv.DivID);
                }
            }
        }

        private void AddOrUpdateToIndicatorDic(DateTime dealTime, string code, string shapeId, CUIIndicator indicator, bool isNewList)
        {
            if (!indicatorDataDic.ContainsKey(dealTime))
            {
                indicatorDataDic.Add(dealTime, new Dictionary<string, Dictionary<string, List<CUIIndicator>>>());
            }
            var codeDic = indicatorDataDic[dealTime];
            if (!codeDic.ContainsKey(code))
            {
                codeDic.Add(code, new Dictionary<string, List<CUIIndicator>>());
            }
            if (codeDic[code].ContainsKey(shapeId) && !isNewList)
            {
                codeDic[code][shapeId].Add(indicator);
            }
            else
            {
                codeDic[code][shapeId] = new List<CUIIndicator> { indicator };
            }
        }
        #endregion

        #region ToolTip

        /// <summary>
        /// Chooses the tooltip reader by the value stored for the shape at that time: mark lists
        /// and commentary have their own readers, and any other value is shown as a number or text.
        /// </summary>
        private void ReadUIIndicatorTips(TradeChart tradeChart, string indicatorCode, BaseShape shape,
            double dealTime, ref List<IndexTooltip> tooltipList)
        {
            var shapeValue = tradeChart.GetValue(shape.ShapeID, dealTime);
            if (shapeValue is List<ExtensionMarkData>)
            {
                ReadExtensionMarkDataTips(indicatorCode, shape, shapeValue, ref tooltipList);
                return;
            }
            if (shapeValue is ExtensionCommentaryData)
            {
                ReadCommentaryTips(indicatorCode, shape, shapeValue, ref tooltipList);
                return;
            }
            ReadNumbericTips(indicatorCode, shape, shapeValue, ref tooltipList);
        }

        /// <summary>
        /// Each commentary becomes a tooltip row prefixed with "#:".
        /// </summary>
        private void ReadCommentaryTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            var commentaryData = shapevalue as ExtensionCommentaryData;
            foreach (string commentary in commentaryData.Commentaries)
            {
                tooltipList.Add(new IndexTooltip
                {
                    ShapeID = "#:" + commentary,
                    Code = indicatorCode,
                });
            }
        }

        /// <summary>
        /// Values with a decimal point that parse as numbers are reformatted to the pane's
        /// precision: the main pane uses its Precision, other panes the right scale's digits. For
        /// example "3.14159" with 2 digits shows "3.14"; text without a point is shown as it is.
        /// Line shapes add their colour. Null values add nothing.
        /// </summary>
        private void ReadNumbericTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            if (shapevalue == null)
            {
                return;
            }
            string value = Convert.ToString(shapevalue);
            double number = 0;
            if (value.LastIndexOf('.') >= 0)
            {
                if (double.TryParse(value, out number))
                {
                    ChartDiv chartDiv = shape.GetChartDiv();
                    int digit = chartDiv.IsMain ? chartDiv.Precision : chartDiv.RightYScale.Digit;

                    value = number.ToString("F" + digit);
                }
            }
            var tip = new IndexTooltip
            {
                ShapeID = shape.Title,
                Value = value,
                Code = indicatorCode,
                ShapeIndex = shape.ShapeIndex
            };

            if (shape.ShapeType == ShapeType.Line)
            {
                tip.ShapeColor = (shape as LineShape).LineColor;
            }

            tooltipList.Add(tip);
        }

        /// <summary>
        /// Lists each mark meant for the tooltip as its tip text and formatted text; MarkTop marks
        /// show "True" and DownArrow marks show "False" instead.
        /// </summary>
        private void ReadExtensionMarkDataTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            var markDatas = shapevalue as List<ExtensionMarkData>;
            foreach (var item in markDatas)
            {
                if (!item.IsExportTip)
                {
                    continue;//不需要再弹出提示窗中显示
                }
                string tipText = string.Format("{0}  {1}", item.TipText, item.FormatingText);
                switch (item.MarkType)
                {
                    case MarkStyle.MarkTop:
                        tipText = bool.TrueString;
                        break;
                    case MarkStyle.DownArrow:
                        tipText = bool.FalseString;
                        break;
                }

                var tip = new IndexTooltip
                {
                    ShapeID = shape.Title,
                    Value = tipText,
                    Code = indicatorCode
                };
                tooltipList.Add(tip);

            }
        }
        #endregion

        private List<CUIIndicator> GetUIIndicator(DateTime dealTime, string shapeId, string title)
        {
            if (indicatorDataDic.ContainsKey(dealTime))
            {
                foreach (var shapeDic in indicatorDataDic[dealTime].Values)
                {
                    if (shapeDic.ContainsKey(shapeId))
                    {
                        return shapeDic[shapeId];
                    }
                }
            }
            return null;
        }

        private void DeleteUIIndicatorData(string code)
        {
            foreach (var codeDic in indicatorDataDic.Values)
            {
                if (codeDic.ContainsKey(code))
                {
                    foreach (var list in codeDic[code].Values)
                    {
                        list.Clear();
                    }
                }
                codeDic.Remove(code);
            }
        }

        private void ClearUIIndicatorData()
        {
        }

        #region Events

        /// <summary>
        /// Keys pressed on any chart use the shared handler; this control is passed as sender so
        /// the key is not raised on the chart again.
        /// </summary>
        private void TradeChart_KeyDown(object sender, KeyEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            CommonKlineChart_KeyDown(this, e, chart);
        }

        private void TradeChart_ChartDivSelectionChanged(object sender, ChartDivSelectionChangedEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            SelectCurrentIndicator(e.NewChartDiv);
        }

        /// <summary>
        /// Makes the graphs of the selected pane current. The pane defaults to the chart's selected
        /// pane. The K-line graph comes from the first shape's layer, and the indicator graph from
        /// the first shape belonging to an indicator, which may be none. Both changes are announced
        /// only when they differ from the last announcement.
        /// </summary>
        public void SelectCurrentIndicator(int selectedDivID = -1)
        {
            if (selectedDivID < 0 && tradeChart.SelectedChartDivID >= 0)
                selectedDivID = tradeChart.SelectedChartDivID;
            List<BaseShape> newDivShapes = tradeChart.ShapeManager.GetShapes(selectedDivID);

            if (newDivShapes.Count > 0)
            {
                CurrentKLineGraph = cKLineGraphList.Where(it => it.LayerId == newDivShapes.FirstOrDefault().LayerID).FirstOrDefault();
            }
            FireKineGraphChanged();

            CIndicatorGraph cIndicatorGraph = null;
            foreach (var item in newDivShapes)
            {
                cIndicatorGraph = GetIndicatorGraph(tradeChart, item);
                if (cIndicatorGraph != null)
                {
                    break;
                }
            }

            CurrentIndicatorGraph = cIndicatorGraph;
            FireIndicatorGraphChanged();
        }

        private CIndicatorGraph GetIndicatorGraph(TradeChart tradeChart, BaseShape shape)
        {
            var indicatorEx = tradeChart.GetIndicator(shape);
            return GetIndicatorGraph(indicatorEx);
        }

        /// <summary>
        /// Maps an Indicator back to its registered graph by code.
        /// </summary>
        private CIndicatorGraph GetIndicatorGraph(Indicator indicator)
        {
            if (indicator != null)
            {
                return cIndicatorGraphList.Where(it => it.Indicatorinfo.Code == indicator.Code).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Wraps the chart's mouse-up into KChartMouseUpEventArgs. For right clicks it decides
        /// whether an indicator or a K-line was hit and makes that graph current, so a context menu
        /// acts on it, then raises KChartMouseUp.
        /// </summary>
        private void TradeChart_ChartMouseUp(object sender, ChartMouseUpEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;

            KChartMouseUpEventArgs kChartMouseUp = new KChartMouseUpEventArgs(e);
            BaseShape shape = e.Shape;
            kChartMouseUp.Plot = e.Plot;
            kChartMouseUp.TitleButton = e.TitleButton;

            if (e.Button == MouseButtons.Right)
            {
                if (e.Indicator != null)
                {
                    //右击指标名称按钮
                    kChartMouseUp.IsIndicator = true;
                }
                else if (shape != null)
                {
                    kChartMouseUp.IsIndicator = chart.GetIsIndicator(shape);
                }
                else if (e.Div != null)
                {
                    //右击到空白区域
                    foreach (BaseShape itemShape in chart.ShapeManager.GetShapes(e.Div.DivID))
                    {
                        if (chart.GetIndicator(itemShape) != null)
                        {
                            shape = itemShape;
                            if (IsBlankChart) { kChartMouseUp.IsIndicator = false; break; }
                            kChartMouseUp.IsIndicator = e.Div.IsMain ? false : true;
                            break;
                        }
                    }
                }

                if (kChartMouseUp.IsIndicator)
                {
                    if (e.Indicator != null)
                    {
                        CurrentIndicatorGraph = GetIndicatorGraph(e.Indicator);
                    }
                    else
                    {
                        CurrentIndicatorGraph = GetIndicatorGraph(chart, shape);
                    }

                    FireIndicatorGraphChanged();
                }
                else
                {
                    if (shape != null)
                    {
                        CurrentKLineGraph = cKLineGraphList.Where(it => it.LayerId == shape.LayerID).FirstOrDefault();
                    }
                    FireKineGraphChanged();
                }
            }
            KChartMouseUp?.Invoke(chart, kChartMouseUp);
        }

        /// <summary>
        /// Dragging one y axis to a new width saves it and resizes the other axis to match, unless
        /// that axis is disabled or the width exceeds the chart's maximum.
        /// </summary>
        private void TradeChart_CoordinateWidthChanged(object sender, CoordinateWidthChangedEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            if (e.NewWidth == e.OldWidth)
            {
                return;
            }
            PageSettingModel.CoordinateSetting.AxisWidth = e.NewWidth;
            if (e.IsLeftCoordinate)
            {
                if (e.NewWidth <= chart.MaxCoordinateWidth && PageSettingModel.CoordinateSetting.RightCoordinateType != ECoordinateType.Disable)
                {
                    chart.RightYScaleWidth = e.NewWidth;
                }
            }
            else
            {
                if (e.NewWidth <= chart.MaxCoordinateWidth && PageSettingModel.CoordinateSetting.LeftCoordinateType != ECoordinateType.Disable)
                {
                    chart.LeftYScaleWidth = e.NewWidth;
                }
            }
            chart.RefreshGraph();
        }

        private void tradeChart_CoordinateRangeChanged(object sender, EventArgs e)
        {
            // A manual range change on the chart switches the saved range mode back to All.
            PageSettingModel.CoordinateSetting.CoordinateRange = ECoordinateRange.All;
        }

        private void TradeChart_VisibleRangeChanged(object sender, EventArgs e)
        {
            invokeCalcIndicatorZigZag = true;
        }

        /// <summary>
        /// Maximizing moves the chart out of the table into panelKline and hides the table;
        /// restoring moves it back and rebuilds the table layout.
        /// </summary>
        private void TradeChart_TradeChartZoomChanged(object sender, TradeChartZoomChangedEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            if (e.IsMaximize)
            {
                tableLayoutPanel.Controls.Remove(chart);
                tableLayoutPanel.Visible = false;
                panelKline.Controls.Add(chart);
            }
            else
            {
                panelKline.Controls.Remove(chart);
                tableLayoutPanel.Visible = true;
                tableLayoutPanel.Controls.Add(chart);
                ResetLayout();
            }
        }

        /// <summary>
        /// Before zooming loads a different data range, the first visible bar and the pixel width
        /// are saved; if the view model starts a reload, IsReSetSampleCount makes the next history
        /// update restore the view. Ignored while a reload is already pending, on blank charts or
        /// without a view model.
        /// </summary>
        private void TradeChart_ShapeZoomChanged()
        {
            if (ViewModel == null || tradeChart == null || IsBlankChart || tradeChart.IsReSetSampleCount) return;
            fistXValue = tradeChart.GetXValue(tradeChart.FirstVisibleRecord);
            lastXScalePixel = tradeChart.XScalePixel;
            tradeChart.IsReSetSampleCount = ViewModel.ReloadByChangeDataRange();
        }

        #endregion Events

        #region 状态变化 TradeChoce KLineConsole
        public void ScrollKLineConsole()
        {
            klineConsole?.ScrollToView();
        }

        /// <summary>
        /// The console builds its components only when first shown; hiding also hides the splitter.
        /// </summary>
        private void ShowKlineConsole(bool showConsole)
        {
            if (showConsole)
            {
                klineConsole.CheckInitializeComponent();
            }
            panelConsole.Visible = showConsole;
            splitter1.Visible = showConsole;
            KLineUIStatusChanged?.Invoke();
        }

        private void SetFlipAxis(bool isFlipAxis)
        {
            tradeChart.IsFlipAxis = isFlipAxis;
            tradeChart.Refresh();
        }

        /// <summary>
        /// Toggles the console and saves the new state in system settings; disabled when
        /// AppHelper.IsCydaVik is true.
        /// </summary>
        private void SwitchConsole()
        {
            if (AppHelper.IsCydaVik) return;
            ShowKlineConsole(!panelConsole.Visible);
            SysGlobals.GlSysSettings.SysTradeSettings.ShowKlineConsole = IsShowConsole;
        }

        private void SwitchDealDetails()
        {
            if (AppHelper.IsCydaVik) return;
            ShowDealDetails(!pDealDetails.Visible);
            SysGlobals.GlSysSettings.SysTradeSettings.ShowKlineDealDetails = IsShowDealDetails;
        }

        /// <summary>
        /// Shows or hides deal details, creating the control on first show when a view model
        /// exists. It returns early when deal details are disabled, or the panel already has the
        /// requested state and the control exists. The new control follows the current contract
        /// without its own subscription and joins the view model's linked sub-models.
        /// </summary>
        private void ShowDealDetails(bool showDealDetails)
        {
            if (NoDealDetails || pDealDetails.Visible == showDealDetails && dealDetails != null) return;
            if (dealDetails == null && ViewModel != null)
            {
                dealDetails = new DealDetails(ViewModel.CurCodeID);
                dealDetails.ViewModel.IsLoadSubscribe = false;
                dealDetails.ViewModel.SetParentViewModel(ViewModel);
                ViewModel.SubGangedViewModelList.Add(dealDetails.ViewModel);
                dealDetails.Dock = DockStyle.Fill;
                pDealDetails.Width = dealDetails.HeadWidth;
                pDealDetails.Controls.Add(dealDetails);
                dealDetails.PreviewKeyDown += DealDetails_PreviewKeyDown;
            }
            pDealDetails.Visible = showDealDetails;
            // The arrow points the way the panel would move: ">" while it is open, "<" while it is
            // closed.
            buttonRight.Text = pDealDetails.Visible ? ">" : "<";
            toolTip.SetToolTip(buttonRight, pDealDetails.Visible ? "隐藏盘口明细(Alt + D)" : "显示盘口明细(Alt + D)");
            // If ViewModel was null on the first call, dealDetails is still null here and is built
            // on a later call.
            dealDetails?.ViewModel.SetIsVisible(showDealDetails, true);
            KLineUIStatusChanged?.Invoke();
        }

        /// <summary>
        /// Hides every right-hand element: the toggle button, splitter, deal details and console.
        /// </summary>
        public void DisableRightCharts()
        {
            buttonRight.Visible = false;
            splitter1.Visible = false;
            pDealDetails.Visible = false;
            panelConsole.Visible = false;
        }
        #endregion

        #region 是否已是持久化数据 计算是否是持久化数据来源

        /// <summary>
        /// Recomputes the zigzag parameters when the visible range changed. The first candle of
        /// each pane with a zigzag gives the visible high and low, and the amplitude percent is
        /// (high − low) / low × the zigzag percent setting. For example, high 110, low 100 and
        /// setting 10 give 1. Values that are not finite or below the ignore percent become the
        /// ignore percent, or 2 when that is not set.
        /// </summary>
        public void CalcIndicatorZigZag()
        {
            if (!invokeCalcIndicatorZigZag) return;
            invokeCalcIndicatorZigZag = false;
            double zigZagPercent = SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagPercent;
            // The keys are pane ids, as stored by ShowHighLowInfo, and are passed to GetShapes as
            // such.
            foreach (int layerId in indicatorZigZagDic.Keys)
            {
                double computClosePercent = 0;
                CandleShape candleShape = null;
                foreach (BaseShape baseShape in tradeChart.ShapeManager.GetShapes(layerId))
                {
                    if (baseShape.ShapeType == ShapeType.Candle)
                    {
                        candleShape = baseShape as CandleShape;
                        double high = 0, low = 0;
                        // MaxRecord and MinRecord are the candle's records holding the highest
                        // high and lowest low.
                        ITBRow highRow = tradeChart.DataSource.Default.GetRow(candleShape.MaxRecord);
                        if (highRow != null && highRow.ContainsKey(candleShape.HighField))
                        {
                            high = Convert.ToDouble(highRow[candleShape.HighField]);
                        }
                        ITBRow lowRow = tradeChart.DataSource.Default.GetRow(candleShape.MinRecord);
                        if (lowRow != null && lowRow.ContainsKey(candleShape.LowField))
                        {
                            low = Convert.ToDouble(lowRow[candleShape.LowField]);
                        }
                        if (high > 0 && low > 0)
                        {
                            computClosePercent = (high - low) / low * zigZagPercent;//根据振幅计算得到的百分比（动态指标的参数关系）
                        }
                        break;
                    }
                }

                var zigZag = indicatorZigZagDic[layerId] as IndicatorDynamicZigZag;
                if (zigZag != null && candleShape != null)
                {
                    zigZag.UpColor = candleShape.UpColor;
                    zigZag.DownColor = candleShape.DownColor;
                    double ignorePercent = SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagIgnorePercent;//最小百分比 有这么小的波动不会赋值 由参数 指定
                    //对系统指标赋默认参数
                    var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(candleShape.DataID);
                    if (contractPropertyEntity != null)
                    {
                        // The second parameter comes from settings, one value for stock contracts
                        // and another for the rest, and defaults to 30 for stocks and 10 otherwise
                        // when unset.
                        double mustPercentPara = contractPropertyEntity.CodeID.IsStockContract() ? SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagMustPercent1 : SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagMustPercent;
                        double mustPercent = mustPercentPara > 0 ? mustPercentPara : (contractPropertyEntity.CodeID.IsStockContract() ? 30 : 10);//每天的振幅必须大于 计算得到的百分比的百分比
                        if (double.IsNaN(computClosePercent) || double.IsInfinity(computClosePercent) || (ignorePercent > 0 && computClosePercent < ignorePercent))
                        {
                            computClosePercent = ignorePercent > 0 ? ignorePercent : 2;
                        }
                        zigZag.IndPeriod[0].ParamValue = computClosePercent;
                        zigZag.IndPeriod[1].ParamValue = mustPercent;
                        zigZag.TextShape.Digit = contractPropertyEntity.DecDigits;
                        zigZag.Calc();
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前K线Datetime
        /// </summary>
        /// <returns></returns>
        public double GetCurrentDatetime()
        {
            // Time of the bar at the chart's crosshair stop index.
            return tradeChart.GetXValue(tradeChart.CrossStopIndex);
        }

        public ZenleTec.Modules.Entities.KChart.KLineDataModel GetCurrentKLine()
        {
            // Bar values at the crosshair time from the main chart.
            return GetKLine(currentDateTime, tradeChart);
        }

        /// <summary>
        /// Reads bar values at a time from the chart's hovered main pane. No time, no hovered pane,
        /// or a non-main pane give a model with zero prices. The plain layer fields are tried
        /// first, then fields prefixed with the candle's shape id.
        /// </summary>
        private ZenleTec.Modules.Entities.KChart.KLineDataModel GetKLine(double dateTime, TradeChart chart)
        {
            TradeChart tchart = chart != null ? chart : tradeChart;
            var kline = new ZenleTec.Modules.Entities.KChart.KLineDataModel
            {
                time = dateTime,
                Orignal = new torsafen.NativeKLineData(),
            };
            if (dateTime.DoubleEquals(ClientUtils.GetMinDateTime(), -6) || tchart.HoverDiv == null || !tchart.HoverDiv.IsMain)
                return kline;
            var layerId = -1;
            var candle = tchart.ShapeManager.GetShapes(tchart.HoverDiv.DivID).Where(it => it is CandleShape).FirstOrDefault();
            if (candle != null)
                layerId = candle.LayerID;
            if (!SetKlineData(kline, layerId, tchart, dateTime, string.Empty) && candle != null)
                SetKlineData(kline, layerId, tchart, dateTime, candle.ShapeID);
            return kline;
        }

        /// <summary>
        /// Fills a bar's prices, open interest, volume and turnover from the chart's columns;
        /// missing values become 0. Returns true only when an open value was found.
        /// </summary>
        private bool SetKlineData(ZenleTec.Modules.Entities.KChart.KLineDataModel kline, int layerId, TradeChart chart, double dateTime, string shapeId = "")
        {
            bool getDataSuccess = false;
            var open = chart.GetValue(shapeId + "OPEN" + layerId, dateTime);
            kline.Orignal.OpenPrice = open == null ? 0 : (double)open;
            var high = chart.GetValue(shapeId + "HIGH" + layerId, dateTime);
            kline.Orignal.HighPrice = high == null ? 0 : (double)high;
            var low = chart.GetValue(shapeId + "LOW" + layerId, dateTime);
            kline.Orignal.LowPrice = low == null ? 0 : (double)low;
            var close = chart.GetValue(shapeId + "CLOSE" + layerId, dateTime);
            kline.Orignal.ClosePrice = close == null ? 0 : (double)close;
            var openInt = chart.GetValue(shapeId + "OPENINT" + layerId, dateTime);
            kline.Orignal.OpenInt = openInt == null ? 0 : (long)openInt;
            var vol = chart.GetValue(shapeId + "VOL" + layerId, dateTime);
            kline.Orignal.Vol = vol == null ? 0 : (long)vol;
            var turnOver = chart.GetValue(shapeId + "TURNOVER" + layerId, dateTime);
            kline.Orignal.TurnOver = turnOver == null ? 0 : (double)turnOver;
            if (open != null)
                getDataSuccess = true;
            return getDataSuccess;
        }

        /// <summary>
        /// Turns the trade signals stored for a candle's layer at a time into tooltip rows. The
        /// direction and position type are mapped to the native enums by name; transposition,
        /// filling and move flags add "(换)", "(补)" or "(移)", checked in that order. The value reads
        /// quantity@average price, for example "2@3550". Returns null when there are none.
        /// </summary>
        private List<IndexTooltip> GetTradeSignal(BaseShape candle, double dateTime)
        {
            if (candle == null)
                return null;
            var tradeSignalList = tradeChart.GetValue("SIGNALINFO" + candle.LayerID, dateTime) as List<ChartTradeSignal>;
            if (tradeSignalList == null || tradeSignalList.Count == 0)
                return null;

            List<IndexTooltip> tooltipList = new List<IndexTooltip>();
            foreach (ChartTradeSignal tradeSignal in tradeSignalList)
            {
                torsafen.FutureBiz.Direct dir = (torsafen.FutureBiz.Direct)Enum.Parse(typeof(torsafen.FutureBiz.Direct), tradeSignal.Direct.ToString());
                torsafen.FutureBiz.PositionType psType = (torsafen.FutureBiz.PositionType)Enum.Parse(typeof(torsafen.FutureBiz.PositionType), tradeSignal.PsType.ToString());
                string tipText = CommonHelper.GetSignalTradeString(dir, psType);
                if ((tradeSignal.Flag & (int)ETradeSignalFlags.Transposition) != 0)//换
                {
                    tipText += "(换)";
                }
                else if ((tradeSignal.Flag & (int)ETradeSignalFlags.Filling) != 0)//补
                {
                    tipText += "(补)";
                }
                else if ((tradeSignal.Flag & (int)ETradeSignalFlags.Move) != 0)//移
                {
                    tipText += "(移)";
                }

                tooltipList.Add(new IndexTooltip
                {
                    ShapeID = tipText,
                    Value = string.Format("{0}@{1}", tradeSignal.Quantity, tradeSignal.AvgPrice),
                    Code = tradeSignal.Name,
                    SignalInfo = tipText
                });
            }
            return tooltipList;
        }

        /// <summary>
        /// Open, high, low and close of an indicator's candle at a time, each to 4 decimals; an
        /// empty list when the time has no row, null without a candle.
        /// </summary>
        private List<IndexTooltip> GetKlineIndexTooltipList(TradeChart tradeChart, string code, CandleShape candle, double dateTime)
        {
            if (candle == null)
                return null;

            List<IndexTooltip> tooltipList = new List<IndexTooltip>();

            ITBRow row = tradeChart.DataSource.Default.GetRow(dateTime);
            if (row == null)
                return tooltipList;

            if (row.ContainsKey(candle.OpenField))
            {
                tooltipList.Add(new IndexTooltip { ShapeID = "Open", SignalInfo = "_1", Value = CommonUtils.ConvertToDouble(row[candle.OpenField]).ToString("F4"), Code = code });
            }

            if (row.ContainsKey(candle.HighField))
            {
                tooltipList.Add(new IndexTooltip { ShapeID = "High", SignalInfo = "_2", Value = CommonUtils.ConvertToDouble(row[candle.HighField]).ToString("F4"), Code = code });
            }


            if (row.ContainsKey(candle.LowField))
            {
                tooltipList.Add(new IndexTooltip { ShapeID = "Low", SignalInfo = "_3", Value = CommonUtils.ConvertToDouble(row[candle.LowField]).ToString("F4"), Code = code });
            }

            if (row.ContainsKey(candle.CloseField))
            {
                tooltipList.Add(new IndexTooltip { ShapeID = "Close", SignalInfo = "_4", Value = CommonUtils.ConvertToDouble(row[candle.CloseField]).ToString("F4"), Code = code });
            }

            return tooltipList;
        }

        /// <summary>
        /// 获取显示格式  “序号：值”
        /// </summary>
        private List<IndexTooltip> GetIndexTooltipList(TradeChart tradeChart, double dateTime)
        {
            List<IndexTooltip> tooltipList = new List<IndexTooltip>();

            if (tradeChart.HoverDiv == null)
            {
                return tooltipList;
            }
            foreach (BaseShape shape in tradeChart.ShapeManager.GetShapes(tradeChart.HoverDiv.DivID))
            {
                if (shape.ShapeType == ShapeType.Bar)
                {
                    continue;
                }

                Indicator indicator = tradeChart.GetIndicator(shape);
                string indicatorCode = string.Empty;
                if (indicator == null)
                {
                    var indicators = tradeChart.GetIndicators(tradeChart.HoverDiv.DivID);
                    foreach (var ind in indicators)
                    {
                        AddIndexCodeTitle(ind.Code, ref tooltipList);
                    }
                }
                else
                {
                    indicatorCode = indicator.Code;
                    AddIndexCodeTitle(indicator.Code, ref tooltipList);
                }

                if (shape.ShapeType == ShapeType.Candle)
                {
                    if (tradeChart.GetIsIndicator(shape))
                    {
                        tooltipList.AddRange(GetKlineIndexTooltipList(tradeChart, indicatorCode, shape as CandleShape, dateTime));
                    }
                    else
                    {
                        List<IndexTooltip> tradeSignalList = GetTradeSignal(shape, dateTime);
                        if (tradeSignalList != null)
                        {
                            tooltipList.AddRange(tradeSignalList);
                        }
                    }
                    continue;
                }

                ReadUIIndicatorTips(tradeChart, indicatorCode, shape, dateTime, ref tooltipList);
            }

            tooltipList = tooltipList.OrderBy(it => it.OrderID).ToList();
            return tooltipList;
        }

        /// <summary>
        /// Adds a title row per indicator code only once per tooltip.
        /// </summary>
        private void AddIndexCodeTitle(string code, ref List<IndexTooltip> tooltipList)
        {
            if (string.IsNullOrEmpty(code) || tooltipList == null)
                return;
            string title = string.Format("公式应用({0})", code);
            if (!tooltipList.Exists(it => it.ShapeID == title))
                tooltipList.Add(new IndexTooltip { ShapeID = title, Code = code });
        }
        #endregion

        /// <summary>
        /// 设置自定义坐标范围
        /// </summary>
        /// <param name="isCalc"></param>
        public void SetCustomCoordinateRange(bool isCalc = false)
        {

            //指定范围才设置值
            //使用当前主图
            if (PageSettingModel == null)
            {
                return;
            }
            // With isCalc the main chart first recalculates its max and min values for the saved
            // range mode.
            if (isCalc)
            {
                tradeChart.RecalcMaxMinValue(PageSettingModel.CoordinateSetting.CoordinateRange);
            }
            // In Custom mode the saved high and low are taken from the selected pane, or the first
            // pane, using the first shape of the matching candle pane.
            if (PageSettingModel.CoordinateSetting.CoordinateRange == ECoordinateRange.Custom)
            {
                ChartDiv selectChartDiv = tradeChart.GetChartDiv(tradeChart.SelectedChartDivID);
                if (selectChartDiv == null && tradeChart.DicChartDiv.Values.Count > 0)
                {
                    selectChartDiv = tradeChart.DicChartDiv.Values.FirstOrDefault();
                }
                if (selectChartDiv == null)
                {
                    return;
                }
                // For a sub-pane with shapes, the candle pane of its first shape's layer is used
                // instead, and the ZOrder comes from that candle pane's first shape.
                var divShapes = tradeChart.ShapeManager.GetShapes(selectChartDiv.DivID);
                if (!selectChartDiv.IsMain && divShapes.Count > 0)
                {
                    var layerId = divShapes.FirstOrDefault().LayerID;
                    selectChartDiv = tradeChart.GetCandleDivByLayer(layerId);
                }
                BaseShape candleShape = null;
                if (selectChartDiv != null)
                {
                    candleShape = tradeChart.ShapeManager.GetShapes(selectChartDiv.DivID).FirstOrDefault();
                }
                if (candleShape != null)
                {
                    PageSettingModel.CoordinateSetting.HighRange = selectChartDiv.GetMaxValue(candleShape.ZOrder);
                    PageSettingModel.CoordinateSetting.LowRange = selectChartDiv.GetMinValue(candleShape.ZOrder);
                }
            }
        }

        /// <summary>
        /// 更新批量K线数据
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="layerPlotKLines"></param>   
        public void UpdatePlotKLine
            (CIndicatorGraph cIndicatorGraph,
            List<LayerPlotKLineData> layerPlotKLines)
        {
            if (m_IsCleanup || IsBlankChart)
            {
                return;
            }

            Dictionary<int, ChartDiv> chartDivDic = new Dictionary<int, ChartDiv>();
            foreach (var item in layerPlotKLines)
            {
                int layer = (int)item.LayerIndex;
                if (tradeChart.LayerIsHide(layer))
                {
                    continue;
                }
                string indicatorKey = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layer);
                string candleId = indicatorKey + "_K";
                if (!TryGetIndicator(cIndicatorGraph, layer, out ChartDiv div, out Indicator ind))
                {
                    continue;
                }
                if (div != null)
                {
                    var candleShape = tradeChart.ShapeManager.GetShape(candleId);
                    if (ind != null && (candleShape == null || candleShape.DivID != div.DivID))
                    {
                        //初始化图层，可能多进程下的数据
                        InitKLineChart(div.DivID, candleId, layer, indicatorKey, ind);
                    }
                }
                chartDivDic[div.DivID] = div;
                //先更新下K线图层，用于更新叠加图层的MaxMinValue,因为叠加图层是相对于主K线来计算的高低值;
                UpdateHistoryDataToGraph(candleId, item.KLineList, chartDivDic.Values.ToList());
            }
        }

        /// <summary>
        /// 根据K线索引获取时间
        /// </summary>
        /// <param name="barIndex"></param>
        /// <returns></returns>
        public DateTime GetDateTime(int barIndex)
        {
            // Converts the x value at a bar index into a DateTime.
            return ClientUtils.LongDateToDateTimeWithMS((long)tradeChart.GetXValue(barIndex));
        }

        /// <summary>
        /// 显示或隐藏指定图层的高低点信息
        /// </summary>
        private void ShowHighLowInfo(int layerId, int divId, CandleShape candleShape)
        {
            if (candleShape == null)
            {
                return;
            }
            if (indicatorZigZagDic.ContainsKey(divId) && indicatorZigZagDic[divId] != null)
            {
                tradeChart.DeleteIndicatorEx(indicatorZigZagDic[divId]);
                indicatorZigZagDic.Remove(divId);
            }
            if (IsShowHighLowInfo)
            {
                if (!isShowKline)
                {
                    return;
                }
                double minWidth = 2.0d;
                double averageCount = 10.0d;
                string zzClose = "CLOSE" + layerId;
                string NameID = "DynamicZigZag" + layerId;

                indicatorZigZagDic[divId] = tradeChart.AddIndicatorEx(IndicatorType.DynamicZigZag);
                IndicatorDynamicZigZag zigZag = indicatorZigZagDic[divId] as IndicatorDynamicZigZag;
                zigZag.SetParam(new string[] { NameID }, new string[] { zzClose }, new double[] { minWidth, averageCount }, divId, layerId);
                zigZag.UpColor = candleShape.UpColor;
                zigZag.DownColor = candleShape.DownColor;
                zigZag.HighField = candleShape.HighField;
                zigZag.LowField = candleShape.LowField;
                invokeCalcIndicatorZigZag = true;
                CalcIndicatorZigZag();
            }
            else
            {
                tradeChart.RefreshGraph();
            }
        }

        /// <summary>
        /// 显示高低信息
        /// </summary>
        public void ShowHighLowInfo()
        {
            foreach (CKLineGraph ckLine in cKLineGraphList)
            {
                var candleShape = tradeChart.GetFirstCandleByTagID(ckLine.LayerId);
                if (candleShape.Item1 != null)
                {
                    ShowHighLowInfo(ckLine.LayerId, candleShape.Item2, candleShape.Item1);
                }

            }
        }

        /// <summary>
        /// 定位k线
        /// </summary>
        /// <param name="ci"></param>
        public void GangeLocateKLine(ConsoleItem ci)
        {
            // Jumps to the bar of a console item. Items without a time, and commentary or print
            // items, are ignored.
            if (!ci.Time.HasValue || ci.InfoType == "Commentary" || ci.InfoType == "Print") return;
            long unixTime = ClientUtils.DateTimeToUnixTimestamp(ci.Time.Value);
            tradeChart.GangeLocateKLine((int)ci.LayerIndex, unixTime);
        }

        /// <summary>
        /// 清空所有绘图内容
        /// </summary>
        public void DeletePlot()
        {
            tradeChart.DelPlot();
        }
        /// <summary>
        /// K线GoTo功能
        /// </summary>
        public void ShowGotoKline()
        {
            // Locates the bar for a time while the crosshair index is locked. It tries the exact
            // time first, then the time truncated to the minute, hour and day in turn; for example
            // 10:37:25 is tried as 10:37:00, 10:00 and 00:00:00. Then it tries the nearest bar,
            // and finally the first bar.
            void GoToKline(DateTime dateTime)
            {
                tradeChart.IsLockCrossIndex = true;
                List<string> timeFormats = new List<string>
                {
                    "yyyy-MM-dd HH:mm:00",
                    "yyyy-MM-dd HH:00",
                    "yyyy-MM-dd 00:00:00"
                };
                ChartDiv mainDiv = null;
                if (tradeChart.DicChartDiv.ContainsKey(0))
                {
                    mainDiv = tradeChart.DicChartDiv[0];
                }
                long gotoTime = ClientUtils.DateTimeToUnixTimestamp(dateTime);
                int newXPos = -1;
                //第一次精确和模糊定位;
                newXPos = tradeChart.LocateXValue(gotoTime, mainDiv, true, false, true);
                if (newXPos < 0)
                {
                    // 定位方式：0.根据分钟精确度 优先 1.根据小时精确度   2.根据日期精确度;
                    foreach (string timeFormat in timeFormats)
                    {
                        DateTime newTIme = DateTime.Now;
                        if (DateTime.TryParse(dateTime.ToString(timeFormat), out newTIme))
                        {
                            gotoTime = ClientUtils.DateTimeToUnixTimestamp(newTIme);
                        }
                        newXPos = tradeChart.LocateXValue(gotoTime, mainDiv, true, false, true);
                        if (newXPos >= 0)
                        {
                            break;
                        }
                    }
                    if (newXPos < 0)
                    {
                        // 用精确时间定位，如果时间不准确显示最近的K线位置
                        newXPos = tradeChart.LocateXValue(gotoTime, mainDiv, true, true, true);
                    }
                    if (newXPos < 0)
                    {
                        tradeChart.LocateXValue(tradeChart.GetFirstXValue(), mainDiv, true, false, true);
                    }
                }
                tradeChart.IsLockCrossIndex = false;
            }

            KlineGoTo klineGoToView = new KlineGoTo();
            FormOptions option = new FormOptions("横坐标跳转到")
            {
                Owner = FindForm(),
                FormSize = klineGoToView.Size,
                StartPosition = FormStartPosition.CenterScreen,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(klineGoToView, option) == DialogResult.OK)
            {
                GoToKline(klineGoToView.GotoTime);
                tradeChart.SetCrossLock(false);
            }
        }

        /// <summary>
        /// 设置页面数据
        /// </summary>
        /// <param name="tradeChart"></param>
        /// <param name="pageSettingModel"></param>
        private void InitChartSetting(TradeChart tradeChart, PageSettingModel pageSettingModel)
        {
            if (pageSettingModel == null)
            {
                return;
            }

            // On the SELREREX terminal the saved line text styles are replaced with the defaults,
            // which also changes the model passed in.
            if (AppHelper.IsCydaVik)
            {
                pageSettingModel.StyleSetting.LineTextFieldList = PageSettingModel.GetDefLineTextFieldItemList();
            }
            tradeChart.ShowPriceLine = pageSettingModel.GeneralSetting.ShowPriceGridLine;
            tradeChart.ShowPercentBase = pageSettingModel.GeneralSetting.ShowPercentBase;
            tradeChart.ShowTimeLine = pageSettingModel.GeneralSetting.ShowTimeGridLine;
            tradeChart.ShowCloseLine = pageSettingModel.GeneralSetting.ShowCloseLine;
            tradeChart.ShowOpenLongLine = pageSettingModel.GeneralSetting.ShowOpenLongLine;
            tradeChart.ShowOpenShortLine = pageSettingModel.GeneralSetting.ShowOpenShortLine;
            tradeChart.ShowHighLowFlag = pageSettingModel.GeneralSetting.ShowHighLowFlag;
            tradeChart.ShowSplitLine = pageSettingModel.GeneralSetting.ShowSplitLine;
            tradeChart.ShowHScrollBar = pageSettingModel.GeneralSetting.ShowHScrollBar;
            tradeChart.ShowStrategyParamsValue = pageSettingModel.GeneralSetting.ShowStrategyParamsValue;
            //坐标样式
            tradeChart.LeftCoordinateType = pageSettingModel.CoordinateSetting.LeftCoordinateType;
            tradeChart.LeftYScaleWidth = pageSettingModel.CoordinateSetting.LeftCoordinateType != ECoordinateType.Disable ? pageSettingModel.CoordinateSetting.AxisWidth : 0;
            tradeChart.RightCoordinateType = pageSettingModel.CoordinateSetting.RightCoordinateType;
            tradeChart.RightYScaleWidth = pageSettingModel.CoordinateSetting.RightCoordinateType != ECoordinateType.Disable ? pageSettingModel.CoordinateSetting.AxisWidth : 0;
            //设置纵坐标显示范围类型
            tradeChart.YScaleRangleType = pageSettingModel.CoordinateSetting.CoordinateRange;
            //右侧间距
            tradeChart.SpacePixel = pageSettingModel.CoordinateSetting.RightSpace;
            //是否显示辅助线
            tradeChart.AxisType = pageSettingModel.CoordinateSetting.AxisType;
            //三种坐标标签
            tradeChart.LabelFont = CommonUtils.CreateFont(pageSettingModel.LabelSetting.FontName, pageSettingModel.LabelSetting.FontSize, pageSettingModel.LabelSetting.FStyle, pageSettingModel.LabelSetting.IsUnderLine, pageSettingModel.LabelSetting.IsDeleteLine);
            if (pageSettingModel.LabelSetting.FieldItemList != null)
            {
                foreach (LabelFieldItem item in pageSettingModel.LabelSetting.FieldItemList)
                {
                    TitleStruct titleStyle = tradeChart.DisplayStyles[item.Field];
                    titleStyle.IsChecked = item.IsChecked;
                    titleStyle.IsDefaultColor = item.IsDefaultColor;
                    titleStyle.TitleColor = item.WfFontColor;
                    titleStyle.UserFluctuationColor = item.UserFluctuationColor;
                }
            }
            //绘图样式
            if (pageSettingModel.StyleSetting.LineTextFieldList != null)
            {
                foreach (LineTextFieldItem item in pageSettingModel.StyleSetting.LineTextFieldList)
                {
                    TitleStruct lineTextStyle = tradeChart.LineTextStyles[item.LineTextField];
                    lineTextStyle.IsDefaultColor = item.IsDefaultColor;
                    lineTextStyle.TitleColor = item.WfFontColor;
                    // The old font is disposed before being replaced.
                    lineTextStyle.TitleFont?.Dispose();
                    lineTextStyle.TitleFont = CommonUtils.CreateFont(item.FontName, item.FontSize, item.FStyle, item.IsUnderLine, item.IsDeleteLine);
                    lineTextStyle.LineWidth = item.LineWidth;
                    lineTextStyle.LineStyle = item.LineStyle;
                    lineTextStyle.LineColor = item.WfFontColor;
                    lineTextStyle.FillColor = item.WfFontColor;
                }
            }

            // X scales take the XFONT style; y scales take YMFONT on main panes and YDFONT on
            // sub-panes. Colours default to white when the style has none.
            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                TitleStruct titleStyle = null;
                TitleStruct xTitleStyle = null;
                Color xColor = Color.White;
                Color yColor = Color.White;
                xTitleStyle = tradeChart.LineTextStyles[ELineTextField.XFONT];
                if (xTitleStyle.TitleColor.HasValue)
                {
                    yColor = xTitleStyle.TitleColor.Value;
                }

                // A style that sets no font keeps the scale's own.
                div.XScale.Font = xTitleStyle.TitleFont ?? div.XScale.Font;
                div.XScale.ForeColor = yColor;
                if (div.IsMain)
                {
                    titleStyle = tradeChart.LineTextStyles[ELineTextField.YMFONT];
                }
                else
                {
                    titleStyle = tradeChart.LineTextStyles[ELineTextField.YDFONT];
                }
                if (titleStyle.TitleColor.HasValue)
                {
                    xColor = titleStyle.TitleColor.Value;
                }

                div.LeftYScale.Font = titleStyle.TitleFont ?? div.LeftYScale.Font;
                div.RightYScale.Font = titleStyle.TitleFont ?? div.RightYScale.Font;
                div.LeftYScale.ForeColor = xColor;
                div.RightYScale.ForeColor = xColor;
                ChartDiv selectChart = tradeChart.GetChartDiv(tradeChart.SelectedChartDivID);

                if (div == selectChart)
                {
                    if (div.IsMain)
                    {
                        div.YScaleRangleType = pageSettingModel.CoordinateSetting.CoordinateRange;
                    }
                    if (pageSettingModel.CoordinateSetting.CoordinateRange == ECoordinateRange.Custom)
                    {
                        foreach (var maxKey in div.MaxValue.Keys)
                        {
                            div.SetTempMaxValue(maxKey, pageSettingModel.CoordinateSetting.HighRange);
                            div.SetTempMinValue(maxKey, pageSettingModel.CoordinateSetting.LowRange);
                        }
                    }
                }
            }
            if (pageSettingModel.GeneralSetting.ShowOpenLongLine || pageSettingModel.GeneralSetting.ShowOpenShortLine)
            {
                SetAccountPositionSizeLabel();
            }
            tradeChart.ScaleProvider.ResetStyle();
        }


        /// <summary>
        /// 应用参数页
        /// </summary>
        /// <param name="pageSettingModel"></param>
        public void ApplyPageSetting(PageSettingModel pageSettingModel)
        {
            PageSettingModel = pageSettingModel;
            foreach (var trade in GetPlotTradeCharts(true))
            {
                InitChartSetting(trade, PageSettingModel);
                trade.RefreshGraph(null, false, false);
            }
        }

        public int GetSeq(int divID)
        {
            return tradeChart.GetSeq(divID);
        }
        /// <summary>
        /// 获取当前Count
        /// </summary>
        /// <returns></returns>
        public int GetCountByPlotBase()
        {
            // Number for the next drawing, one more than the count so far.
            return DrawLineCount + 1;
        }
        /// <summary>
        /// 设置当前Count
        /// </summary>
        public void UpDateCount()
        {
            DrawLineCount++;
        }
        #region 交易策略
        /// <summary>
        /// 更新自动交易状态(只在主K线显示)
        /// </summary>
        /// <param name="autoTradeStatus"></param>
        public void UpdateAutoTradeStatus(NativeAutoTradeStatus autoTradeStatus)
        {
            ChartDiv mainChartDiv = null;
            if (tradeChart.DicChartDiv.ContainsKey(0))
            {
                mainChartDiv = tradeChart.DicChartDiv[0];
            }
            if (mainChartDiv != null)
            {
                //自动交易状态//自动交易状态为运行中和加载中时显示
                mainChartDiv.AutoTradeStatus = GetAutoTradeStatus();
                mainChartDiv.StatusIcon = GetStatusIcon();
            }
            tradeChart.RefreshGraph();
            labelStatus.Text = GetStatus();
            labelStatus.Visible = !string.IsNullOrEmpty(labelStatus.Text);
            return;
            // 获取自动交易状态图标类型
            MarkStyle GetStatusIcon()
            {
                if (ImageConsts.BrokerInfo.IsSmart())
                {
                    //智能交易端显示的三个状态灰红绿为了提示难以理解，改成不显示
                    return MarkStyle.Unknown;
                }
                //计算原始状态在自动交易状态枚举之前或已结束时
                if (autoTradeStatus.loadStatus < NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE || autoTradeStatus.loadStatus >= NativeLoadStatus.LS_FLAG_FINISH)
                {
                    return MarkStyle.StopDot;//初始化及结束使用灰色原点
                }
                else if (autoTradeStatus.loadStatus > NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE)
                {
                    return MarkStyle.RunningDot;
                }
                return MarkStyle.CloseDash;
            }
            // 获取状态文字
            string GetStatus()
            {
                if (IsLoadingStatus() && autoTradeStatus.tradeFlag >= 0 && autoTradeStatus.tradeFlag < 100)
                {
                    if (autoTradeStatus.tradeFlag != 0)
                    {
                        return string.Format("{0} {1}% {2}", autoTradeStatus.loadStatus.ConvertToDescription(), autoTradeStatus.tradeFlag, autoTradeStatus.note);
                    }
                    else
                    {
                        return string.IsNullOrEmpty(autoTradeStatus.note) ? autoTradeStatus.loadStatus.ConvertToDescription() : autoTradeStatus.note;
                    }

                }
                return string.Empty;
            }
            // 获取自动交易状态文字
            string GetAutoTradeStatus()
            {
                if (!IsLoadingStatus())
                {
                    return autoTradeStatus.note;
                }
                return string.Empty;
            }
            // 判断是否为加载中状态
            bool IsLoadingStatus()
            {
                return (autoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING || autoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_GOODS_LOADING || autoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_FORMULAR_LOADING);
            }
        }

        #endregion

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on an explicit Dispose call, not on the finalizer path.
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelKline = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonRight = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelConsole = new System.Windows.Forms.Panel();
            this.pDealDetails = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelKAndC = new System.Windows.Forms.Panel();
            this.panelKline.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelKAndC.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelKline
            // 
            this.panelKline.Controls.Add(this.labelStatus);
            this.panelKline.Controls.Add(this.buttonRight);
            this.panelKline.Controls.Add(this.tableLayoutPanel);
            this.panelKline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelKline.Location = new System.Drawing.Point(0, 0);
            this.panelKline.Name = "panelKline";
            this.panelKline.Size = new System.Drawing.Size(506, 500);
            this.panelKline.TabIndex = 0;
            // 
            // labelStatus
            // 
            this.labelStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelStatus.ForeColor = System.Drawing.Color.Yellow;
            this.labelStatus.Location = new System.Drawing.Point(0, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(506, 20);
            this.labelStatus.TabIndex = 10;
            this.labelStatus.Text = "label1";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelStatus.Visible = false;
            // 
            // buttonRight
            // 
            this.buttonRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.buttonRight.FlatAppearance.BorderSize = 0;
            this.buttonRight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRight.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.buttonRight.ForeColor = System.Drawing.Color.White;
            this.buttonRight.Location = new System.Drawing.Point(495, 190);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(10, 32);
            this.buttonRight.TabIndex = 6;
            this.buttonRight.Text = "<";
            this.buttonRight.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(506, 500);
            this.tableLayoutPanel.TabIndex = 4;
            // 
            // panelConsole
            // 
            this.panelConsole.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelConsole.Location = new System.Drawing.Point(510, 0);
            this.panelConsole.Name = "panelConsole";
            this.panelConsole.Size = new System.Drawing.Size(250, 500);
            this.panelConsole.TabIndex = 1;
            // 
            // pDealDetails
            // 
            this.pDealDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this.pDealDetails.Location = new System.Drawing.Point(760, 0);
            this.pDealDetails.Name = "pDealDetails";
            this.pDealDetails.Size = new System.Drawing.Size(240, 500);
            this.pDealDetails.TabIndex = 2;
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(506, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 500);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            this.splitter1.Visible = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelKAndC);
            this.panelLeft.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(760, 500);
            this.panelLeft.TabIndex = 0;
            // 
            // panelKAndC
            // 
            this.panelKAndC.Controls.Add(this.panelKline);
            this.panelKAndC.Controls.Add(this.splitter1);
            this.panelKAndC.Controls.Add(this.panelConsole);
            this.panelKAndC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelKAndC.Location = new System.Drawing.Point(0, 0);
            this.panelKAndC.Name = "panelKAndC";
            this.panelKAndC.Size = new System.Drawing.Size(760, 500);
            this.panelKAndC.TabIndex = 0;
            // 
            // KLineChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.pDealDetails);
            this.Name = "KLineChart";
            this.Size = new System.Drawing.Size(1000, 500);
            this.panelKline.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelKAndC.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private sealed partial class TableRowDoubleClickPublisher
        {
            /// <summary>
            /// 表格所在的K线图与公式应用，双击行时据此找出创建来源
            /// </summary>
            internal KLineChart kLineChart;
            /// <summary>
            /// Indicator graph whose code gives the create source attached to the published event.
            /// </summary>
            internal CIndicatorGraph cIndicatorGraph;

            /// <summary>
            /// Publishes a table row double-click as a system event named "TableDoubleClick@" plus
            /// the table title. The data maps the row key to the clicked column text. The key is
            /// the row's value in the table's key column when one is set, else the data row index.
            /// </summary>
            internal void OnRowDoubleClick(object sender, SELREREX.TradeChart.Common.RowClickEventArgs e)
            {
                object rowKey = e.DataRowIndex;
                SELREREX.TradeChart.TableShape tableShape = sender as SELREREX.TradeChart.TableShape;
                object keyValue;
                if ((tableShape?.KeyColumn) != null)
                {
                    keyValue = tableShape.RenderContext.DataSource.Default.GetRow(e.DataRowIndex).ReadTableDataRow(tableShape.ShapeID)?.DataRowItem[tableShape.KeyColumn.DataIndex];
                    rowKey = keyValue;
                }

                DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService eventService = ServiceLocator.Current.GetInstance<DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService>();
                System.Collections.Generic.Dictionary<string, string> eventData = new System.Collections.Generic.Dictionary<string, string> {
                    {
                        string.Format("{0}", rowKey), e
                            .ColumnText
                    }
                };
                // The create source is null when the chart has no view model.
                string createSource = (kLineChart.ViewModel?.TradeSolutionService.TradeSolution.GetCreateSource(cIndicatorGraph.Indicatorinfo.Code));
                List<string> sources = new System.Collections.Generic.List<string> {
                    createSource
                };
                eventService.publishEvent(("TableDoubleClick@" + (tableShape.Title)), eventData, sources);
            }
        }

        /// <summary>
        /// Computes region statistics over the collected bars into statisticsItem; GetStatistics
        /// sets its fields before calling Calculate.
        /// </summary>
        private sealed class RegionStatisticsCalculator
        {
            public int layerID;
            public StatisticsItem statisticsItem;
            public List<KLineDataModel> KlineDatas;
            public KLineChart kLineChart;
            public KLineDataModel preFirstKlineData;
            public RegionStatisticsCalculator()
            {
            }

            internal bool IsOnLayer(CKLineGraph it)
            {
                return it.LayerId == layerID;
            }

            /// <summary>
            /// Counts bars, takes the first open and last close, and tracks the highest high and
            /// lowest low. It counts flat, falling and rising candles by open against close, and
            /// flat, up and down changes against the previous price from GetPrePrice. Volume and
            /// turnover are summed.
            /// </summary>
            internal void Calculate()
            {
                statisticsItem.CycleNumber = KlineDatas.Count;
                if (KlineDatas.Count > 0)
                {
                    statisticsItem.Open = KlineDatas.FirstOrDefault().open;
                    statisticsItem.Close = KlineDatas.LastOrDefault().close;
                }

                // High and Low start at the extreme values so the first bar replaces both.
                statisticsItem.High = System.Double.MinValue;
                statisticsItem.Low = System.Double.MaxValue;
                for (int index = 0; index < KlineDatas.Count; index++)
                {
                    KLineDataModel klineData = KlineDatas[index];
                    if (klineData.high > statisticsItem.High)
                    {
                        statisticsItem.High = klineData.high;
                    }

                    if (klineData.low < statisticsItem.Low)
                    {
                        statisticsItem.Low = klineData.low;
                    }

                    //阴阳线趋势统计
                    if (ClientUtils.EqualsZero(klineData.open - klineData.close))
                    {
                        statisticsItem.BalanceNumber++;
                    }
                    else if (klineData.open > klineData.close)
                    {
                        statisticsItem.VaginalNumber++;
                    }
                    else if (klineData.open < klineData.close)
                    {
                        statisticsItem.MaleNumber++;
                    }


                    //阳涨阴跌趋势统计
                    double prePrice = kLineChart.GetPrePrice(KlineDatas, preFirstKlineData, klineData, index);
                    decimal changeRate;
                    changeRate = default(decimal);
                    // The change rate is (close − previous) / previous; for example 102 against
                    // 100 gives 0.02 and counts as up. If the text does not parse, the rate stays
                    // 0 and the bar counts as flat.
                    decimal.TryParse(((klineData.close - prePrice) / prePrice).ToString(), out changeRate);
                    if (ClientUtils.EqualsZero((double)changeRate))
                    {
                        statisticsItem.BalancePNumber++;
                    }
                    else if (changeRate > decimal.Zero)
                    {
                        statisticsItem.UpNumber++;
                    }
                    else
                    {
                        statisticsItem.DownNumber++;
                    }


                    statisticsItem.Vol += klineData.vol;
                    statisticsItem.TurnOver += klineData.turnOver;
                }
            }
        }

        private sealed class RegionStatisticsFormPlacer
        {
            public SELREREX.TradeChart.TradeChart tradeChart;
            public KLineChart kLineChart;
            public RegionStatisticsFormPlacer()
            {
            }

            internal void Run()
            {
                PlaceForm();
            }

            internal void PlaceForm()
            {
                if ((tradeChart == null) || (tradeChart).IsDisposed)
                {
                    return;
                }

                Point location = (tradeChart).PointToScreen(new Point(x: 1, y: 20));
                Size workingArea = ClientUtils.GetWorkingAreaSize(this.tradeChart);
                float scaleY = Win32Helper.ScaleY;
                float scaleX = Win32Helper.ScaleX;
                int totalScreenWidth = 0;
                foreach (Screen screen in Screen.AllScreens)
                {
                    totalScreenWidth += screen.WorkingArea.Width;
                }

                if (((this.tradeChart).HoverDiv) != null)
                {
                    Rectangle hoverRect = (this.tradeChart).HoverDiv.DisplayRectangle;
                    location.Offset(hoverRect.Left, hoverRect.Top);
                }

                double top = (location.Y / scaleY);
                double left = (location.X / scaleX);
                if ((((this.kLineChart).regionStatisticsForm).Height / scaleY + top) > (workingArea.Height / scaleY))
                {
                    top = ((workingArea.Height - ((this.kLineChart).regionStatisticsForm).Height) / scaleY);
                }

                if (((left <= totalScreenWidth) && ((((this.kLineChart).regionStatisticsForm).Width / scaleX + left) > totalScreenWidth / scaleX)) || ((left < Screen.PrimaryScreen.WorkingArea.Width) && (((this.kLineChart).regionStatisticsForm).Width / scaleX + left > Screen.PrimaryScreen.WorkingArea.Width / scaleX)))
                {
                    left = (left - ((this.kLineChart).regionStatisticsForm).Width) / scaleX;
                }

                (this.kLineChart).regionStatisticsForm.Top = (int)top;
                (this.kLineChart).regionStatisticsForm.Left = (int)left;
            }
        }

        private sealed class PositionGoodsMatcher
        {
            public PositionSizeEntity ps;
            public PositionGoodsMatcher()
            {
            }

            internal bool IsSameGoods(CKLineGraph it)
            {
                return (it.GoodsCode).Equals(this.ps.CodeID);
            }
        }

        /// <summary>
        /// Names a new indicator sub-pane and renumbers the candle pane's sub-panes in display
        /// order.
        /// </summary>
        private sealed class IndicatorDivNaming
        {
            public CIndicatorGraph cIndicatorGraph;
            public KLineChart kLineChart;
            public Dictionary<string, ChartDiv> layerIndicatorDic;
            public int kSortIndex;
            public IndicatorDivNaming()
            {
            }

            /// <summary>
            /// Title "Code(p1,p2) " listing parameter values, or the code alone when
            /// AppHelper.IsCydaVik is true; for example MACD with 12, 26 and 9 gives "MACD(12,26,9)
            /// ".
            /// </summary>
            internal string GetTitle()
            {
                if (!(AppHelper.IsCydaVik))
                {
                    return (((((((((((this).cIndicatorGraph.Indicatorinfo.Code) + "(")) + ((((this).cIndicatorGraph.Indicatorinfo.ParamString) == null ? "" : (string.Join(",", (this).cIndicatorGraph.Indicatorinfo.ParamString.Values)))))) + ")")) + " ")));
                }

                return ((this.cIndicatorGraph.Indicatorinfo.Code));
            }

            /// <summary>
            /// Indicators are walked in GetIndicatorDisplayIndex order, and each one with a
            /// sub-pane under this candle gets the next index from kSortIndex upward.
            /// </summary>
            internal void AssignDivIndexes()
            {
                foreach (CIndicatorGraph indicatorGraph in (this.kLineChart.cIndicatorGraphList).OrderBy(GetDisplayIndex))
                {
                    if ((this.layerIndicatorDic).ContainsKey(indicatorGraph
                        .Indicatorinfo.Code))
                    {
                        ChartDiv chartDiv = (this.layerIndicatorDic)[indicatorGraph
                            .Indicatorinfo.Code];
                        chartDiv.Index = ((this.kSortIndex)++);
                    }
                }
            }

            internal int GetDisplayIndex(CIndicatorGraph x)
            {
                return this.kLineChart.GetIndicatorDisplayIndex(x.Indicatorinfo.Code);
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct AutoTradeStatusHolder
        {
            public NativeAutoTradeStatus autoTradeStatus;
        }
    }
}
