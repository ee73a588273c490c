using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using Microsoft.Practices.ServiceLocation;
using SELREREX.TradeChart;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.KChart;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 用于显示K线及相关图表指标
    /// </summary>
    public partial class KLineChart : UserControl, ITheme, Interface.IKLineChart
    {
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
            if (isCalc)
            {
                // The range is recalculated before it is read, so HighRange and LowRange below
                // reflect the current data.
                tradeChart.RecalcMaxMinValue(PageSettingModel.CoordinateSetting.CoordinateRange);
            }
            if (PageSettingModel.CoordinateSetting.CoordinateRange == ECoordinateRange.Custom)
            {
                ChartDiv selectChartDiv = tradeChart.GetChartDiv(tradeChart.SelectedChartDivID);
                // If no pane is selected, the first pane in the dictionary is used.
                if (selectChartDiv == null && tradeChart.DicChartDiv.Values.Count > 0)
                {
                    selectChartDiv = tradeChart.DicChartDiv.Values.FirstOrDefault();
                }
                if (selectChartDiv == null)
                {
                    return;
                }
                // divShapes comes from the pane picked first. For a sub-pane with shapes, the
                // candle pane of its first shape's layer is used instead, while the ZOrder still
                // comes from that first shape.
                var divShapes = tradeChart.ShapeManager.GetShapes(selectChartDiv.DivID);
                if (!selectChartDiv.IsMain && divShapes.Count > 0)
                {
                    var layerId = divShapes.FirstOrDefault().LayerID;
                    selectChartDiv = tradeChart.GetCandleDivByLayer(layerId);
                }
                BaseShape candleShape = null;
                if (selectChartDiv != null)
                {
                    candleShape = divShapes.FirstOrDefault();
                }
                // If the pane has no shapes, HighRange and LowRange keep their previous values.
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
            // Updates that arrive after cleanup or on a blank chart are dropped.
            if (m_IsCleanup || IsBlankChart)
            {
                return;
            }

            Dictionary<int, ChartDiv> chartDivDic = new Dictionary<int, ChartDiv>();
            foreach (var item in layerPlotKLines)
            {
                int layer = (int)item.LayerIndex;
                // Hidden layers get no data.
                if (tradeChart.LayerIsHide(layer))
                {
                    continue;
                }
                string indicatorKey = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layer);
                // The candle shape id is the group id plus "_K".
                string candleId = indicatorKey + "_K";
                if (!TryGetIndicator(cIndicatorGraph, layer, out ChartDiv div, out Indicator ind))
                {
                    continue;
                }
                if (div != null)
                {
                    var candleShape = tradeChart.ShapeManager.GetShape(candleId);
                    // The candle layer is re-created when its shape is missing or sits in another
                    // pane.
                    if (ind != null && (candleShape == null || candleShape.DivID != div.DivID))
                    {
                        //初始化图层，可能多进程下的数据
                        InitKLineChart(div.DivID, candleId, layer, indicatorKey, ind);
                    }
                }
                // The dictionary holds one entry per DivID. Each update receives every pane
                // touched so far in this batch, so panes from earlier items are recalculated after
                // later layers.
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
            // The X value is truncated to long before conversion, so any fractional part is
            // dropped.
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
            // Any existing zigzag for the pane is removed first, so a pane never carries two.
            // Turning the option off simply leaves it removed.
            if (indicatorZigZagDic.ContainsKey(divId) && indicatorZigZagDic[divId] != null)
            {
                tradeChart.DeleteIndicatorEx(indicatorZigZagDic[divId]);
                indicatorZigZagDic.Remove(divId);
            }
            if (IsShowHighLowInfo)
            {
                // With the candles hidden, the old indicator is removed and no new one is added.
                if (!isShowKline)
                {
                    return;
                }
                // minWidth and averageCount are passed to SetParam in this order.
                double minWidth = 2.0d;
                double averageCount = 10.0d;
                // The names are per layer: layer 3 gives "CLOSE3" and "DynamicZigZag3".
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
                // The chart is refreshed so the removed indicator disappears.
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
                // Layers without a candle shape are skipped. Item2 is the pane id.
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
            // Entries without a time, and Commentary or Print entries, never move the chart.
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
            void GoToKline(DateTime dateTime)
            {
                // The crosshair index stays locked while locating and is released afterwards. The
                // cross lock is cleared once GoToKline returns.
                tradeChart.IsLockCrossIndex = true;
                List<string> timeFormats = new List<string>
                {
                    "yyyy-MM-dd HH:mm:00",
                    "yyyy-MM-dd HH:00",
                    "yyyy-MM-dd 00:00:00"
                };
                ChartDiv mainDiv = null;
                // Pane 0 is the main pane. If it is absent, null is passed to LocateXValue.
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
                        // DateTime.TryParse uses the current culture. If a parse fails, gotoTime
                        // keeps its previous value and the same lookup runs again. For a time of
                        // 10:37:45 the tries are 10:37:00, then 10:00, then 00:00:00 of the same
                        // day.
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
                        // As a last resort the chart jumps to the first bar. The returned position
                        // is not used.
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
            // The chart moves only when the dialog closes with OK.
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
            // A hidden axis gets zero width. The right axis follows the same rule.
            tradeChart.LeftYScaleWidth = pageSettingModel.CoordinateSetting.LeftCoordinateType != ECoordinateType.Disable ? pageSettingModel.CoordinateSetting.AxisWidth : 0;
            tradeChart.RightCoordinateType = pageSettingModel.CoordinateSetting.RightCoordinateType;
            tradeChart.RightYScaleWidth = pageSettingModel.CoordinateSetting.RightCoordinateType != ECoordinateType.Disable ? pageSettingModel.CoordinateSetting.AxisWidth : 0;
            //设置纵坐标显示范围类型
            tradeChart.YScaleRangleType = pageSettingModel.CoordinateSetting.CoordinateRange;
            //右侧间距
            tradeChart.SpacePixel = (int)pageSettingModel.CoordinateSetting.RightSpace;
            //是否显示辅助线
            tradeChart.AxisType = pageSettingModel.CoordinateSetting.AxisType;
            //三种坐标标签
            tradeChart.LabelFont = CommonUtils.CreateFont(pageSettingModel.LabelSetting.FontName, pageSettingModel.LabelSetting.FontSize, pageSettingModel.LabelSetting.FStyle, pageSettingModel.LabelSetting.IsUnderLine, pageSettingModel.LabelSetting.IsDeleteLine);
            if (pageSettingModel.LabelSetting.FieldItemList != null)
            {
                foreach (LabelFieldItem item in pageSettingModel.LabelSetting.FieldItemList)
                {
                    // TitleStruct is a reference type (it is set to null below), so these changes
                    // go straight into the chart's style table.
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
                    // The old font is disposed before it is replaced. The loop over panes below
                    // then points the X and Y scales at the new fonts, so it must keep running
                    // after this loop or the scales would hold a disposed font.
                    lineTextStyle.TitleFont?.Dispose();
                    lineTextStyle.TitleFont = CommonUtils.CreateFont(item.FontName, item.FontSize, item.FStyle, item.IsUnderLine, item.IsDeleteLine);
                    lineTextStyle.LineWidth = item.LineWidth;
                    lineTextStyle.LineStyle = item.LineStyle;
                    lineTextStyle.LineColor = item.WfFontColor;
                    lineTextStyle.FillColor = item.WfFontColor;
                }
            }

            foreach (ChartDiv div in tradeChart.DicChartDiv.Values)
            {
                // Despite the names, yColor colours the X scale and xColor colours the Y scales.
                // Both stay white when the style has no colour.
                TitleStruct titleStyle = null;
                TitleStruct xTitleStyle = null;
                Color xColor = Color.White;
                Color yColor = Color.White;
                xTitleStyle = tradeChart.LineTextStyles[ELineTextField.XFONT];
                if (xTitleStyle.TitleColor.HasValue)
                {
                    yColor = xTitleStyle.TitleColor.Value;
                }

                div.XScale.Font = xTitleStyle.TitleFont;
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

                div.LeftYScale.Font = titleStyle.TitleFont;
                div.RightYScale.Font = titleStyle.TitleFont;
                div.LeftYScale.ForeColor = xColor;
                div.RightYScale.ForeColor = xColor;
                ChartDiv selectChart = tradeChart.GetChartDiv(tradeChart.SelectedChartDivID);

                if (div == selectChart)
                {
                    if (div.IsMain)
                    {
                        // Only the main pane takes the range type. In SpecifyRange every series
                        // key of the selected pane gets the same high and low.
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
            // The position size label is set only when an open long or open short line is shown.
            if (pageSettingModel.GeneralSetting.ShowOpenLongLine || pageSettingModel.GeneralSetting.ShowOpenShortLine)
            {
                SetAccountPositionSizeLabel();
            }
            // This runs last so the scales pick up all the styles set above.
            tradeChart.ScaleProvider.ResetStyle();
        }


        /// <summary>
        /// 应用参数页
        /// </summary>
        /// <param name="pageSettingModel"></param>
        public void ApplyPageSetting(PageSettingModel pageSettingModel)
        {
            PageSettingModel = pageSettingModel;
            // Every chart returned gets the same settings and is redrawn.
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
            // This returns the next number without advancing it. A DrawLineCount of 4 gives 5
            // until UpDateCount is called.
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
            // Pane 0 is the main pane. Without it, only the label and the refresh are updated.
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
                // Smart brokers show no status icon at all.
                if (ImageConsts.BrokerInfo.IsSmart())
                {
                    //智能交易端显示的三个状态灰红绿为了提示难以理解，改成不显示
                    return MarkStyle.Unknown;
                }
                //计算原始状态在自动交易状态枚举之前时
                if (autoTradeStatus.loadStatus < NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE)
                {
                    return MarkStyle.StopDot;//初始化使用灰色原点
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
                // Progress text appears only while loading and only with tradeFlag in 0..99. A
                // tradeFlag of 45 gives "<description> 45% <note>", and 0 gives the note, or the
                // description if the note is empty. Every other case returns empty, which hides
                // the label.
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
                // The note goes on the chart only outside loading, and loading text goes to
                // labelStatus, so the two never show a status at the same time.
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
            // Cleanup runs on every call, whether or not disposing is true.
            Cleanup();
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
    }
}
