using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Chart;
using ZenleTec.Modules.Entities.KChart;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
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
                // Codes with no recorded layer go to the last chart div in sorted order, so the
                // indicator appears in the bottom panel.
                var chartDiv = tradeChart.GetSortedChartDivList().Last();
                index = chartDiv.Index;//指标放在最后一层
            }
            // Layer 0 is never returned; an unknown code or a stored index below 1 lands on layer
            // 1 at the least.
            return Math.Max(1, index);
        }

        #region AddIndicator
        private Indicator AddIndicator(CIndicatorGraph cIndicatorGraph, int layerId, TradeChart chart = null)
        {
            var tchart = chart == null ? tradeChart : chart;
            // A hidden layer gets no indicator, and the null return tells the caller to skip
            // attaching a div.
            if (tchart.LayerIsHide(layerId))
                return null;
            // The shape id joins the indicator code and the layer id, so the same formula on
            // layers 1 and 2 gives two distinct shapes, e.g. "MA1" and "MA2".
            var shapeId = string.Format("{0}{1}", cIndicatorGraph.Indicatorinfo.Code, layerId);
            // Formulas that carry signals draw top and bottom marks without dots; the rest use the
            // normal mark style.
            var markStyle = cIndicatorGraph.Indicatorinfo.HasSignal ? MarkStyle.MarkTopDownExceptDot : MarkStyle.MarkNormal;
            return tchart.AddIndicator(shapeId, cIndicatorGraph.Indicatorinfo.Code, cIndicatorGraph.Indicatorinfo.Name, cIndicatorGraph.Indicatorinfo.ParamString, markStyle);
        }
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
                // The indicator is tied to a candle div only when both exist; a hidden layer or a
                // layer with no candle div is skipped without error.
                if (indicator != null && chartDiv != null)
                {
                    indicator.AddDivID(chartDiv.DivID);
                }
            }
        }

        /// <summary>
        /// The store is keyed by bar time, then indicator code, then shape id, and missing levels
        /// are created on demand.
        /// </summary>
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
            // When isNewList is true, any list already stored under this time, code and shape is
            // replaced by a one-item list; otherwise the indicator is appended.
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

        private void ReadUIIndicatorTips(TradeChart tradeChart, string indicatorCode, BaseShape shape,
            double dealTime, ref List<IndexTooltip> tooltipList)
        {
            var object1 = tradeChart.GetValue(shape.ShapeID, dealTime);
            if (object1 is List<ExtensionMarkData>)
            {
                ReadExtensionMarkDataTips(indicatorCode, shape, object1, ref tooltipList);
                return;
            }
            if (object1 is ExtensionCommentaryData)
            {
                ReadCommentaryTips(indicatorCode, shape, object1, ref tooltipList);
                return;
            }
            // Anything that is neither a mark list nor commentary is treated as a plain value; a
            // null value adds nothing.
            ReadNumbericTips(indicatorCode, shape, object1, ref tooltipList);
        }

        private void ReadCommentaryTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            var commentaryData = shapevalue as ExtensionCommentaryData;
            foreach (string str in commentaryData.Commentaries)
            {
                tooltipList.Add(new IndexTooltip
                {
                    ShapeID = "#:" + str,
                    Code = indicatorCode,
                });
            }
        }

        private void ReadNumbericTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            if (shapevalue == null)
            {
                return;
            }
            string value = Convert.ToString(shapevalue);
            double result2 = 0;
            // Only text containing a decimal point is reformatted, so integer values keep their
            // original text.
            if (value.LastIndexOf('.') >= 0)
            {
                if (double.TryParse(value, out result2))
                {
                    ChartDiv chartDiv = shape.GetChartDiv();
                    // The main div rounds to the chart precision and other divs to the right Y
                    // axis digits; a value of 3.14159 with 2 digits shows as "3.14".
                    int digit = chartDiv.IsMain ? chartDiv.Precision : chartDiv.RightYScale.Digit;

                    value = result2.ToString("F" + digit);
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
                // Only line shapes pass their colour to the tooltip; other shape types keep the
                // default colour.
                tip.ShapeColor = (shape as LineShape).LineColor;
            }

            tooltipList.Add(tip);
        }

        private void ReadExtensionMarkDataTips(string indicatorCode, BaseShape shape, object shapevalue, ref List<IndexTooltip> tooltipList)
        {
            var list = shapevalue as List<ExtensionMarkData>;
            foreach (var item in list)
            {
                if (!item.IsExportTip)
                {
                    continue;//不需要再弹出提示窗中显示
                }
                string text = string.Format("{0}  {1}", item.TipText, item.FormatingText);
                // Top and bottom marks show as "True" and "False" and replace the tip and
                // formatted text.
                switch (item.MarkType)
                {
                    case MarkStyle.MarkTop:
                        text = bool.TrueString;
                        break;
                    case MarkStyle.DownArrow:
                        text = bool.FalseString;
                        break;
                }

                var tip = new IndexTooltip
                {
                    ShapeID = shape.Title,
                    Value = text,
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
                // The first code whose shape map holds this shape id wins; the title argument is
                // not used in the lookup.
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
                // The code entry is removed from every bar time, after its lists have been cleared
                // so that anyone holding them sees them empty.
                codeDic.Remove(code);
            }
        }

        private void ClearUIIndicatorData()
        {
        }

        #region Events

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

        public void SelectCurrentIndicator(int selectedDivID = -1)
        {
            // A negative id means the caller gave no div, so the chart's current selection is used
            // when there is one.
            if (selectedDivID < 0 && tradeChart.SelectedChartDivID >= 0)
                selectedDivID = tradeChart.SelectedChartDivID;
            List<BaseShape> newDivShapes = tradeChart.ShapeManager.GetShapes(selectedDivID);

            if (newDivShapes.Count > 0)
            {
                // The current candle graph follows the layer of the first shape in the div; with
                // no shapes the previous selection stays.
                CurrentKLineGraph = cKLineGraphList.Where(it => it.LayerId == newDivShapes.FirstOrDefault().LayerID).FirstOrDefault();
            }
            // The candle-graph change event fires even when the selection did not change.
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

            // The first shape in the div that maps to a known formula decides the current
            // indicator; if none does, it becomes null.
            CurrentIndicatorGraph = cIndicatorGraph;
            FireIndicatorGraphChanged();
        }

        private CIndicatorGraph GetIndicatorGraph(TradeChart tradeChart, BaseShape shape)
        {
            var indicatorEx = tradeChart.GetIndicator(shape);
            return GetIndicatorGraph(indicatorEx);
        }

        private CIndicatorGraph GetIndicatorGraph(Indicator indicator)
        {
            if (indicator != null)
            {
                // Formulas are matched by code, so when several graphs share a code the first one
                // wins.
                return cIndicatorGraphList.Where(it => it.Indicatorinfo.Code == indicator.Code).FirstOrDefault();
            }
            return null;
        }

        private void TradeChart_ChartMouseUp(object sender, ChartMouseUpEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;

            KChartMouseUpEventArgs kChartMouseUp = new KChartMouseUpEventArgs(e);
            BaseShape shape = e.Shape;
            kChartMouseUp.Plot = e.Plot;
            kChartMouseUp.TitleButton = e.TitleButton;

            // Only a right click changes the current graph selection; every button still raises
            // KChartMouseUp.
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
                            // On a blank chart a right click on empty space is never treated as an
                            // indicator click.
                            if (IsBlankChart) { kChartMouseUp.IsIndicator = false; break; }
                            // Empty space in the main div counts as a candle click, and empty
                            // space in a sub div counts as a click on that div's indicator.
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

        private void TradeChart_CoordinateWidthChanged(object sender, CoordinateWidthChangedEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            // Unchanged widths return early so the setting is not saved and the chart is not
            // redrawn.
            if (e.NewWidth == e.OldWidth)
            {
                return;
            }
            PageSettingModel.CoordinateSetting.AxisWidth = e.NewWidth;
            if (e.IsLeftCoordinate)
            {
                // Resizing one axis mirrors the width to the other axis only if the other axis is
                // shown and the width stays within the chart maximum.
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
            PageSettingModel.CoordinateSetting.CoordinateRange = ECoordinateRange.All;
        }

        private void TradeChart_VisibleRangeChanged(object sender, EventArgs e)
        {
            // Scrolling or zooming only marks the zigzag for recalculation; CalcIndicatorZigZag
            // does the work later.
            invokeCalcIndicatorZigZag = true;
        }

        private void TradeChart_TradeChartZoomChanged(object sender, TradeChartZoomChangedEventArgs e)
        {
            var chart = sender as TradeChart;
            if (chart == null)
                return;
            // When maximized, the chart moves out of the table layout into panelKline; restoring
            // puts it back and redoes the layout.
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

        private void TradeChart_ShapeZoomChanged()
        {
            // The reload is skipped while a sample-count reset is pending, so zoom events during a
            // reload do not trigger another one.
            if (ViewModel == null || tradeChart == null || IsBlankChart || tradeChart.IsReSetSampleCount) return;
            // The first visible X value and the pixel scale are kept before the reload so the view
            // can be restored after the data range changes.
            fistXValue = tradeChart.GetXValue(tradeChart.FirstVisibleRecord);
            lastXScalePixel = tradeChart.XScalePixel;
            // The reload result becomes the pending flag checked by the guard above.
            tradeChart.IsReSetSampleCount = ViewModel.ReloadByChangeDataRange();
        }

        #endregion Events

        #region 状态变化 TradeChoce KLineConsole
        public void ScrollKLineConsole()
        {
            klineConsole?.ScrollToView();
        }

        private void ShowKlineConsole(bool showConsole)
        {
            if (showConsole)
            {
                // The console builds its components on first show only; hiding it does not touch
                // them.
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

        private void SwitchConsole()
        {
            // The terminal build never toggles these panels or stores the choice.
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

        private void ShowDealDetails(bool showDealDetails)
        {
            // Nothing is done when deal details are disabled or when the panel is already in the
            // requested state and built; && binds tighter than ||.
            if (NoDealDetails || pDealDetails.Visible == showDealDetails && dealDetails != null) return;
            if (dealDetails == null && ViewModel != null)
            {
                // The panel is created lazily once a view model exists and is then linked to it as
                // a sub view model, so it follows the parent contract.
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
            buttonRight.Text = pDealDetails.Visible ? ">" : "<";
            toolTip.SetToolTip(buttonRight, pDealDetails.Visible ? "隐藏盘口明细(Alt + D)" : "显示盘口明细(Alt + D)");
            // If ViewModel was null on the first call, dealDetails is still null when this line
            // runs.
            dealDetails.ViewModel.SetIsVisible(showDealDetails, true);
            KLineUIStatusChanged?.Invoke();
        }

        public void DisableRightCharts()
        {
            buttonRight.Visible = false;
            splitter1.Visible = false;
            pDealDetails.Visible = false;
            panelConsole.Visible = false;
        }
        #endregion

        #region 是否已是持久化数据 计算是否是持久化数据来源

        public void CalcIndicatorZigZag()
        {
            // The flag makes the calculation run once per range change, however many times it is
            // called.
            if (!invokeCalcIndicatorZigZag) return;
            invokeCalcIndicatorZigZag = false;
            // The setting is read once and used for every zigzag layer.
            double zigZagPercent = SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagPercent;
            foreach (int layerId in indicatorZigZagDic.Keys)
            {
                double computClosePercent = 0;
                CandleShape candleShape = null;
                // Only the first candle shape on the layer sets the amplitude; the loop stops
                // after it.
                foreach (BaseShape baseShape in tradeChart.ShapeManager.GetShapes(layerId))
                {
                    if (baseShape.ShapeType == ShapeType.Candle)
                    {
                        candleShape = baseShape as CandleShape;
                        double high = 0, low = 0;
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
                        // A high or low of zero or missing leaves the percent at 0.
                        if (high > 0 && low > 0)
                        {
                            // The percent is the visible range amplitude times the setting: high
                            // 110, low 100 and a setting of 0.5 give (110 - 100) / 100 * 0.5 =
                            // 0.05.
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
                    // Without contract properties the zigzag keeps its old parameters and is not
                    // recalculated, though its colours are still updated.
                    if (contractPropertyEntity != null)
                    {
                        double mustPercentPara = contractPropertyEntity.CodeID.IsStockContract() ? SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagMustPercent1 : SysGlobals.GlSysSettings.SysTradeSettings.KLineZigZagMustPercent;
                        // With no configured value the must-percent falls back to 30 for stock
                        // contracts and 10 otherwise.
                        double mustPercent = mustPercentPara > 0 ? mustPercentPara : (contractPropertyEntity.CodeID.IsStockContract() ? 30 : 10);//每天的振幅必须大于 计算得到的百分比的百分比
                        // A NaN or infinite percent, or one below a positive ignore threshold, is
                        // replaced by the threshold, or by 2 when no threshold is set.
                        if (double.IsNaN(computClosePercent) || double.IsInfinity(computClosePercent) || (ignorePercent > 0 && computClosePercent < ignorePercent))
                        {
                            computClosePercent = ignorePercent > 0 ? ignorePercent : 2;
                        }
                        // Parameter 0 takes the computed percent and parameter 1 the must-percent,
                        // and both must be in place before Calc.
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
            return tradeChart.GetXValue(tradeChart.CrossStopIndex);
        }

        public ZenleTec.Modules.Entities.KChart.KLineDataModel GetCurrentKLine()
        {
            return GetKLine(currentDateTime, tradeChart);
        }

        private ZenleTec.Modules.Entities.KChart.KLineDataModel GetKLine(double dateTime, TradeChart chart)
        {
            TradeChart tchart = chart != null ? chart : tradeChart;
            var kline = new ZenleTec.Modules.Entities.KChart.KLineDataModel
            {
                time = dateTime,
                Orignal = new torsafen.NativeKLineData(),
            };
            // At the minimum time, or when the hover div is missing or is not the main div, an
            // empty bar with zero prices is returned.
            if (dateTime.DoubleEquals(ClientUtils.GetMinDateTime(), -6) || tchart.HoverDiv == null || !tchart.HoverDiv.IsMain)
                return kline;
            var layerId = -1;
            var candle = tchart.ShapeManager.GetShapes(tchart.HoverDiv.DivID).Where(it => it is CandleShape).FirstOrDefault();
            if (candle != null)
                layerId = candle.LayerID;
            // Values are first looked up by plain field names such as "OPEN1"; only when open is
            // missing does it try again with the candle shape id as a prefix.
            if (!SetKlineData(kline, layerId, tchart, dateTime, string.Empty) && candle != null)
                SetKlineData(kline, layerId, tchart, dateTime, candle.ShapeID);
            return kline;
        }

        private bool SetKlineData(ZenleTec.Modules.Entities.KChart.KLineDataModel kline, int layerId, TradeChart chart, double dateTime, string shapeId = "")
        {
            bool getDataSuccess = false;
            // A missing field is read as 0; success depends on open alone, so a bar without open
            // counts as failed even when other fields exist.
            var open = chart.GetValue(shapeId + "OPEN" + layerId, dateTime);
            kline.Orignal.OpenPrice = open == null ? 0 : (double)open;
            var high = chart.GetValue(shapeId + "HIGH" + layerId, dateTime);
            kline.Orignal.HighPrice = high == null ? 0 : (double)high;
            var low = chart.GetValue(shapeId + "LOW" + layerId, dateTime);
            kline.Orignal.LowPrice = low == null ? 0 : (double)low;
            var close = chart.GetValue(shapeId + "CLOSE" + layerId, dateTime);
            kline.Orignal.ClosePrice = close == null ? 0 : (double)close;
            var openInt = chart.GetValue(shapeId + "OPENINT" + layerId, dateTime);
            // Open interest and volume are unboxed as long, so they must be stored as long values.
            kline.Orignal.OpenInt = openInt == null ? 0 : (long)openInt;
            var vol = chart.GetValue(shapeId + "VOL" + layerId, dateTime);
            kline.Orignal.Vol = vol == null ? 0 : (long)vol;
            var turnOver = chart.GetValue(shapeId + "TURNOVER" + layerId, dateTime);
            kline.Orignal.TurnOver = turnOver == null ? 0 : (double)turnOver;
            if (open != null)
                getDataSuccess = true;
            return getDataSuccess;
        }

        private List<IndexTooltip> GetTradeSignal(BaseShape candle, double dateTime)
        {
            if (candle == null)
                return null;
            // Signals are stored per layer under "SIGNALINFO" plus the layer id; null means the
            // bar has no signals.
            var tradeSignalList = tradeChart.GetValue("SIGNALINFO" + candle.LayerID, dateTime) as List<ChartTradeSignal>;
            if (tradeSignalList == null || tradeSignalList.Count == 0)
                return null;

            List<IndexTooltip> tooltipList = new List<IndexTooltip>();
            foreach (ChartTradeSignal tradeSignal in tradeSignalList)
            {
                // The direction and position type are converted by enum name, so the names must be
                // the same in both enums or Parse throws.
                torsafen.FutureBiz.Direct dir = (torsafen.FutureBiz.Direct)Enum.Parse(typeof(torsafen.FutureBiz.Direct), tradeSignal.Direct.ToString());
                torsafen.FutureBiz.PositionType psType = (torsafen.FutureBiz.PositionType)Enum.Parse(typeof(torsafen.FutureBiz.PositionType), tradeSignal.PsType.ToString());
                string tipText = CommonHelper.GetSignalTradeString(dir, psType);
                // Only one suffix is added, with transposition taking priority over filling and
                // filling over move.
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

        private List<IndexTooltip> GetKlineIndexTooltipList(TradeChart tradeChart, string code, CandleShape candle, double dateTime)
        {
            if (candle == null)
                return null;

            List<IndexTooltip> tooltipList = new List<IndexTooltip>();

            // The row is looked up by bar time; a missing row gives an empty list, not null, so
            // AddRange is safe.
            ITBRow row = tradeChart.DataSource.Default.GetRow(dateTime);
            if (row == null)
                return tooltipList;

            if (row.ContainsKey(candle.OpenField))
            {
                // The SignalInfo values "_1" to "_4" keep the order open, high, low, close; prices
                // always use four decimals.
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
                // Volume shapes add no tooltip rows and no formula title.
                if (shape.ShapeType == ShapeType.Bar)
                {
                    continue;
                }

                Indicator indicator = tradeChart.GetIndicator(shape);
                string indicatorCode = string.Empty;
                // For a shape with no indicator, titles are added for every formula in the div;
                // AddIndexCodeTitle skips duplicates.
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
                    // A candle that belongs to a formula shows its OHLC values; a plain candle
                    // shows only trade signals.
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

            // The list is finally sorted by OrderID; OrderBy keeps equal items in insertion order.
            tooltipList = tooltipList.OrderBy(it => it.OrderID).ToList();
            return tooltipList;
        }

        private void AddIndexCodeTitle(string code, ref List<IndexTooltip> tooltipList)
        {
            if (string.IsNullOrEmpty(code) || tooltipList == null)
                return;
            string title = string.Format("公式应用({0})", code);
            // One title per formula code, so a formula with many shapes shows its heading once.
            if (!tooltipList.Exists(it => it.ShapeID == title))
                tooltipList.Add(new IndexTooltip { ShapeID = title, Code = code });
        }
        #endregion
    }
}
