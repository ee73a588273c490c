using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using SELREREX.TradeChart;

using CyvaNix;

using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.KChart.Interface;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Plot;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Common;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
        /// <summary>
        /// 更新历史K线数据
        /// </summary>
        /// <param name="klineGraph"></param>
        /// <param name="klineDatas"></param>
        public void UpdateHistoryDataToGraph(CKLineGraph klineGraph, List<KLineDataModel> klineDatas)
        {
            // Fires MasterKLineDataInited at most once per armed flag: the flag is cleared right
            // after the invoke, so later history updates do not raise the event again until
            // something sets isMasterKLineDataInited back to true.
            void OnMasterKLineDataInited()
            {
                if (isMasterKLineDataInited)
                {
                    MasterKLineDataInited?.Invoke();
                    isMasterKLineDataInited = false;
                }
            }

            // Restores the visible window after the sample count was reset, so the last bar keeps
            // the same width and no blank area is left when fewer quotes arrive than were cached.
            void RestoreChartInfo()
            {
                //修复最后一个柱子宽度不一致和行情数比缓存数要少时,可能有空白区的问题
                if (tradeChart.IsReSetSampleCount)
                {
                    // With no rows there is nothing to locate fistXValue against, so the reset
                    // flag stays set and the restore is retried on the next history update.
                    if (tradeChart.DataSource.Default.RowCount > 0)
                    {
                        // The first visible record is placed one past the index of fistXValue.
                        tradeChart.FirstVisibleRecord = tradeChart.GetXIndex(fistXValue, false) + 1;
                        // A zero result leaves IsReSetSampleCount set, so the window, the pixel
                        // scale and the flag are only restored together once a usable first record
                        // is found.
                        if (tradeChart.FirstVisibleRecord != 0)
                        {
                            tradeChart.LastVisibleRecord = tradeChart.DataSource.Default.RowCount;
                            tradeChart.XScalePixel = this.lastXScalePixel;
                            tradeChart.IsReSetSampleCount = false;
                        }
                    }
                }
            }

            // The chart is made visible before the cleanup and hidden-layer checks, so it is shown
            // even when this call then writes no data.
            this.ShowKlineChart(isShow: true);

            if (m_IsCleanup) return;
            // Data for a hidden layer is dropped, not buffered; the caller's list is also left
            // uncleared on this path.
            if (tradeChart.LayerIsHide(klineGraph.LayerId))
                return;
            // Shape and column names are built by appending the layer id, so each layer keeps its
            // own OHLC columns in the shared default data source while all layers share the single
            // time column XScaleField.
            string kShapeID = "KLINE" + klineGraph.LayerId;
            string strFieldOpen = "OPEN" + klineGraph.LayerId;
            string strFieldHigh = "HIGH" + klineGraph.LayerId;
            string strFieldLow = "LOW" + klineGraph.LayerId;
            string strFieldClose = "CLOSE" + klineGraph.LayerId;
            string strFieldOpenInt = "OPENINT" + klineGraph.LayerId;
            string strFieldTurnOver = "TURNOVER" + klineGraph.LayerId;
            string strFieldVol = "VOL" + klineGraph.LayerId;
            CyvaNix.Log.Logger.Info($"UpdateHistoryDataToGraph:{klineGraph.LayerId}({klineGraph.GoodsCode.code}), DataCount:{ klineDatas.Count}, Update Start");

            // EnsureCloumns is called for every column before any row is written, so all later
            // SetObject calls have a column to write to.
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
                EColumnDataType.Int32);
            ITBColumn colTurnOver = tradeChart.DataSource.Default.EnsureCloumns(strFieldTurnOver,
                EColumnDataType.Numberic);
            ITBColumn colVol = tradeChart.DataSource.Default.EnsureCloumns(strFieldVol,
                EColumnDataType.Int32);
            int rowIndex = -1;
            foreach (KLineDataModel kLineData in klineDatas)
            {
                // CreateKey maps a bar time to a row index; a time already present is expected to
                // map to its existing row, so repeated bars overwrite instead of appending.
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
            // An empty batch skips the last-value update, leaving the previous last row in place.
            if (klineDatas.Count > 0)
            {//设置最后一行的值
                // The final bar is also stored as the data source's last value, keyed by its time.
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

            // Only the candle pane of this layer is refreshed, not the whole chart.
            List<ChartDiv> divList = new List<ChartDiv>() { this.tradeChart.GetDivByShapeID(kShapeID) };
            this.HandleHideKline(divList, klineGraph.LayerId);
            // The restore runs after the new rows are written, because it looks up fistXValue and
            // uses the new RowCount.
            RestoreChartInfo();
            tradeChart.RefreshGraph(divList);
            // While the crosshair is shown, currentDateTime keeps the bar the user is pointing at;
            // otherwise it follows the newest bar.
            if (!tradeChart.ShowCrossHair)
            {
                currentDateTime = tradeChart.GetLastXValue();
            }
            UpdateLastCrosshairInfo();
            // The caller's list is emptied after its data is copied into the chart, so a caller
            // must not reuse it expecting the bars to remain.
            klineDatas.Clear();
            // Runs last, so listeners of MasterKLineDataInited see the data, the restored view and
            // the crosshair info already updated.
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
                EColumnDataType.Int32);
            ITBColumn colTurnOver = tradeChart.DataSource.Default.EnsureCloumns(strFieldTurnOver,
                EColumnDataType.Numberic);
            ITBColumn colVol = tradeChart.DataSource.Default.EnsureCloumns(strFieldVol,
                EColumnDataType.Int32);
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
        private void HandleHideKline(List<ChartDiv> divList, int layerId)
        {
            // Only a blank chart toggles the candle shapes here; on other charts this does
            // nothing.
            if (IsBlankChart == false) return;

            foreach (ChartDiv div in divList)
            {
                this.ShowKline(div, layerId, this.IsShowKline, false, true);
            }
        }

        private void ShowKline(ChartDiv chartDiv, int layerId, bool isVisible, bool isForce, bool checkTacticsVisible)
        {
            if (chartDiv == null) return;

            // The zig-zag shape of the layer follows the requested visibility, when one exists.
            BaseShape shape = tradeChart.GetShape($"DynamicZigZag{layerId}");
            if (shape != null)
            {
                shape.IsVisible = isVisible;
            }

            // Indicator shapes of this pane are hidden whatever isVisible says.
            tradeChart.HideShape(chartDiv, ShapeType.shpTactic);

            //是否有显示的指标
            bool tacticVisible = tradeChart.GetSortedChartDivList().Count > 0;

            // With checkTacticsVisible set, the chart is only re-shown or re-hidden while
            // IsTacticsVisible is false, and then either when visibility must change or when
            // isForce asks for it.
            if (checkTacticsVisible == true)
            {
                if (tradeChart.IsTacticsVisible == false && (tacticVisible != tradeChart.Visible || isForce == true))
                {
                    tradeChart.Visible = tacticVisible;
                    // The chart is added to or removed from its host before the layout is
                    // recomputed, so the layout sees the new set of charts.
                    AddOrRemoveChart(tradeChart, tacticVisible);
                    ResetLayout();
                }              
            }
            else
            {
                // Without the check, IsTacticsVisible is set to false here before visibility
                // changes, which lets later checked calls toggle the chart again.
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
        /// Applies the visibility to every pane of the layer, using the unchecked path.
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
            // This overload writes only time and OHLC, with columns named by shapeID, and
            // refreshes the panes the caller passes in.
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
            // Blank charts draw no signals.
            if (IsBlankChart == true) return;

            // Null or empty signal lists return before any work, so the caller's list is left as
            // it was.
            if (layerSignals == null || layerSignals.BarTradeSignalList == null || layerSignals.BarTradeSignalList.Count <= 0)
                return;
            int layerId = (int)layerSignals.LayerIndex;
            string kChartShapeID = "SIGNALINFO" + layerId;

            ChartDiv layerDiv = this.tradeChart.GetCandleDivByLayer(layerId);

            if (layerDiv != null)
            {
                #region 添加形态元素
                BaseShape tradeSignalShape = tradeChart.GetShape(kChartShapeID);
                // The signal shape is created once per layer and reused on later updates; its
                // high/low fields point at the layer's candle columns so markers can sit at bar
                // extremes.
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

                        // The style is taken from the first indicator that has signals;
                        // FirstOrDefault may give null when none does.
                        ChartHelper.SetBsOpenCoverStyle(this.cIndicatorGraphList.FirstOrDefault(it => it.Indicatorinfo.HasSignal), shape, layerId);
                    }
                }
                #endregion

                string strFieldTradeSignals = "SIGNALINFO" + layerSignals.LayerIndex;
                ITBColumn colTradeSignalInfo = tradeChart.DataSource.Default.EnsureCloumns(strFieldTradeSignals, EColumnDataType.Object);
                List<int> barSignalRowIndexList = new List<int>(layerSignals.BarTradeSignalList.Count);
                this.ReadBarSignalRowIndex(layerSignals, ref barSignalRowIndexList);
                // Row indexes and signals are paired by position, which holds because
                // ReadBarSignalRowIndex adds exactly one index per signal in list order.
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
            // The signal list is emptied even when the layer has no candle pane, so those signals
            // are dropped.
            layerSignals.BarTradeSignalList.Clear();
            tradeChart.RefreshGraph();
            UpdateLastCrosshairInfo();
        }
        private void ReadBarSignalRowIndex(LayerTradeSignal layerSignals, ref List<int> barSignalRowIndexList)
        {
            barSignalRowIndexList.Clear();
            // Sets the data source capacity from the signal list's capacity, not its count.
            this.tradeChart.DataSource.Default.Capacity = layerSignals.BarTradeSignalList.Capacity;
            foreach (BarTradeSignal barSignal in layerSignals.BarTradeSignalList)
            {
                // Both branches call CreateKey, so a signal on a bar time not yet loaded creates a
                // new row for it.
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
            // A graph marked as cleared gets its indicators rebuilt once before new plots are
            // written.
            if (cIndicatorGraph.IsCleared)
            {
                cIndicatorGraph.IsCleared = false;
                this.AddIndicators(cIndicatorGraph);
            }
            // The first layer must exist, or indexing here throws; its bar count sizes the shared
            // row index list.
            LayerPlot firstLayerPlot = strategyPlot.LayerPlotList[0];

            // Only large batches, over 100 bars, are logged; the log reads the first bar's plot
            // count, so it needs at least one bar, which the count check already ensures.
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
                string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
                ChartDiv div = null;
                Indicator ind = null;
                // Layers whose pane cannot be found or created are skipped, and their plot data
                // stays in the input.
                if (TryGetIndicator(cIndicatorGraph, layerId, out div, out ind) == false)
                    continue;
                // Keyed by DivID, so a pane shared by several layers, such as an overlay on the
                // candle pane, is refreshed only once.
                sDivDic[div.DivID] = div;

                ChartHelper.ReadBarPlotRowIndex(this.tradeChart, lPlot, ref barPlotRowIndexList);
                foreach (CTacticsLineType plot in cIndicatorGraph.Indicatorinfo.Lines)
                {
                    string plotCode = plot.Code;
                    string fieldPrefix = dnm + plotCode;
                    string plotType = "Numeric";
                    // Only String and Bool change the type name; every other plot type is
                    // described as Numeric.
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
                        // The shape is only initialised when an indicator object was found; the
                        // formatting strings otherwise stay empty for the numeric write below.
                        ChartHelper.InitIndicatorShape(ind, div.DivID, layerId, fieldPrefix, dnm, plotCode, plotType, plot, ref decimalPlaces, ref scaleAs, ref cellFormatAs);
                    }

                    // Plot types other than String, Double and Bool write no values.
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

                // Plot items are cleared after their values are copied into the chart, so the
                // strategy plot cannot be applied twice.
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
            if (sDivDic.Count > 0)
            {
                // Panes that are hidden, or a hidden chart, trigger a recheck of the cached plot
                // show status.
                this.CheckShowKline(sDivDic.Values);
            }
            tradeChart.RefreshGraph(sDivDic.Values.ToList());
            UpdateLastCrosshairInfo();
        }
        private bool TryGetIndicator(CIndicatorGraph cIndicatorGraph, int layerId, out ChartDiv div, out Indicator ind)
        {
            // Looks up an existing pane by group id; a missing pane is created and the indicator
            // added, otherwise the indicator is read from the chart's table by code plus layer id.
            string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
            div = tradeChart.GetDivByGroupID(dnm);

            ind = null;
            #region 副隐藏指标
            if (div == null)
            {
                div = AddIndicatorChartDiv(cIndicatorGraph, layerId);
                // No candle pane for the layer means the indicator cannot be placed.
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
        private void CheckShowKline(IEnumerable<ChartDiv> divList)
        {
            // Any hidden pane or a hidden chart triggers the check; the status comes from the plot
            // cache entry of this chart's PaintID.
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
                // Commentary for hidden layers is skipped; unlike plots, the input lists are not
                // cleared afterwards.
                if (tradeChart.LayerIsHide(layerId))
                    continue;
                string dnm = ChartHelper.GetDivGroupID(cIndicatorGraph.Indicatorinfo, layerId);
                // Commentary is stored in one column per pane group, named by the group id itself.
                string fieldName = dnm;
                ChartDiv div = null;
                Indicator ind = null;
                if (TryGetIndicator(cIndicatorGraph, layerId, out div, out ind) == false)
                    continue;

                sDivDic[div.DivID] = div;
                if (ind != null)
                {
                    ind.Init(fieldName, strategyCommentary.StrategyName, "Commentary", div.DivID, layerId, dnm, true);
                }
                ITBColumn colKeepInfo = tradeChart.DataSource.Default.EnsureCloumns(fieldName,
                       EColumnDataType.Object);
                foreach (BarCommentary barCommentary in layerCommentary.BarCommentaryList)
                {
                    // Each bar's comments are wrapped in one object and stored at that bar's row,
                    // which CreateKey may add.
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

                    // The key is the bar time in the chart's x-axis format, so console lines can
                    // be matched to bars as they appear on the axis.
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

        private ChartDiv AddIndicatorChartDiv(CIndicatorGraph cIndicatorGraph, int layerId, TradeChart chart = null)
        {
            TradeChart dyTradeChart = chart == null ? this.tradeChart : chart;

            ChartDiv KLineDiv = dyTradeChart.GetCandleDivByLayer(layerId);
            if (KLineDiv == null) return null;

            // Overlay indicators reuse the candle pane and switch its scale mode to the
            // indicator's.
            if (cIndicatorGraph.Indicatorinfo.ShowMode == ETacticShowMode.Main)
            {//画在k线图上
                KLineDiv.ScaleMode = cIndicatorGraph.Indicatorinfo.ScaleMode.ConvertToChartType();
                return KLineDiv;
            }
            //副窗体
            return AddIndicatorChildChartDiv(cIndicatorGraph, dyTradeChart, KLineDiv);
        }

        private ChartDiv AddIndicatorChildChartDiv(CIndicatorGraph cIndicatorGraph, TradeChart dyTradeChart, ChartDiv kLineDiv)
        {
            if (kLineDiv == null) return null;

            // Every pane at or below the new slot is moved down one, so the new pane can sit
            // directly under the candle pane.
            int kSortIndex = kLineDiv.Index + 1;
            List<ChartDiv> sDivList = dyTradeChart.GetSortedChartDivList();
            Dictionary<string, ChartDiv> layerIndicatorDic = new Dictionary<string, ChartDiv>();
            foreach (ChartDiv div in sDivList)
            {
                if (div.Index < kSortIndex)
                    continue;

                div.Index++;
                // Only panes belonging to this candle pane are collected by code; the new pane
                // replaces an entry with the same code.
                if (div.KLineID != kLineDiv.DivID)
                {
                    continue;
                }
                layerIndicatorDic[div.RefCode] = div;
            }

            ChartDiv indiDiv = dyTradeChart.AddChartDiv(-1, false, 100);
            indiDiv.LayerID = kLineDiv.LayerID;//指定K线图层号
            indiDiv.KLineID = kLineDiv.DivID;//指定是哪个图层的k线的指标图层
            indiDiv.RefCode = cIndicatorGraph.Indicatorinfo.Code;
            indiDiv.ScaleMode = cIndicatorGraph.Indicatorinfo.ScaleMode.ConvertToChartType();
            indiDiv.Icon = MarkStyle.Unknown;
            dv divNaming = new dv { cIndicatorGraph = cIndicatorGraph, aat = this, layerIndicatorDic = layerIndicatorDic, kSortIndex = kSortIndex };
            indiDiv.Title = divNaming.aau();
            layerIndicatorDic[indiDiv.RefCode] = indiDiv;
            // Indexes are renumbered before the chart rearranges panes and their heights, so the
            // shifted indexes have no gaps.
            divNaming.aav();
            dyTradeChart.RearrangeDivIndex();
            dyTradeChart.AdjustAllDivHeight();
            return indiDiv;
        }

        /// <summary>
        /// 获取指标的顺序
        /// </summary>
        public void GetIndicatorDisplayIndex()
        {
            // Rebuilds the map from scratch, so codes whose panes are gone drop out; panes without
            // a code are left out.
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
            // A repeated code overwrites the earlier index.
            this.indicatorIndexDic[code] = displayIndex;
        }
    }
}
