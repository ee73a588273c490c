using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
        private void SetChartLayoutInfo(WrapTBPlotItem plotItem, TradeChart chart)
        {
            if (plotItem.PlotLayout == null)
            {
                // RowStyles.Add returns the index of the new style, so the chart lands in the row
                // that was just created.
                tableLayoutPanel.SetRow(chart, tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent)));
                tableLayoutPanel.SetColumn(chart, 0);
                // RowCount has to follow the style count, or TableLayoutPanel would not lay out
                // the new row.
                tableLayoutPanel.RowCount = tableLayoutPanel.RowStyles.Count;
                return;
            }
            if (plotItem.PlotLayout.Row.HasValue)
            {
                // Row is nullable and the comparison is lifted, so this loop only runs inside the
                // HasValue branch. For Row = 2 with one style, two styles are added, giving
                // indexes 0 to 2.
                while (tableLayoutPanel.RowStyles.Count <= plotItem.PlotLayout.Row)
                {
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent));
                }
                // Math.Max keeps RowCount from shrinking when a chart is placed in a row that
                // already exists.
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
        /// Shares space evenly among all rows and columns. With RowCount = 4, each row gets (1/4) *
        /// 100 = 25 percent. Styles beyond RowCount still get the same share, so the total can go
        /// over 100.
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
        /// Rebuilds spans after a chart is shown or hidden. Every span is first reset to 1, so a
        /// span set while a neighbour existed does not carry over. Only configured spans are then
        /// reapplied, after which empty cells are merged and size weights are set.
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
                    // A cached plot can refer to a chart that was removed or disposed, so it is
                    // skipped.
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

            // The order matters: spans must be back to their configured values before
            // AutoMergeEmptyCells looks for empty cells, and weights are set only after merging.
            ResetRowColLayout();
            TBPlotHelper.AutoMergeEmptyCells(tableLayoutPanel);
            TBPlotHelper.SetSizeWeight(tableLayoutPanel);
        }
        /// <summary>
        /// Collects charts from both the kline panel and the grid. The main tradeChart is left out
        /// unless isIncludeKline is true, so callers that remove or dispose charts never touch the
        /// main chart.
        /// </summary>
        private List<TradeChart> GetPlotTradeCharts(bool isIncludeKline = false)
        {
            List<TradeChart> tradeCharts = panelKline.Controls.OfType<TradeChart>().ToList();
            tradeCharts.AddRange(tableLayoutPanel.Controls.OfType<TradeChart>());
            if (isIncludeKline) { return tradeCharts; }
            return tradeCharts.Where(it => it != tradeChart).ToList();
        }
        /// <summary>
        /// The cast gives null for anything other than PlotRegionStatistics, and the next line
        /// would then throw, so callers must pass a region-statistics plot.
        /// </summary>
        public void ShowRegionStatistics(PlotBase plotBase)
        {
            statisticsShape = plotBase as PlotRegionStatistics;
            statisticsShape.PlotPointChanged = UpdatePlotPointChanged;
            // Unsubscribing first keeps a repeated call on the same shape from adding a second
            // PlotDeleted handler.
            statisticsShape.PlotDeleted -= StatisticsShape_PlotDeleted;
            statisticsShape.PlotDeleted += StatisticsShape_PlotDeleted;
            InitRegionStatisticsForm();
            SetRegionStatisticsFormOwner(tradeChart);
            SetStatisticsInfo();
            regionStatisticsForm.Show();
            regionStatisticsForm.Activate();
        }
        /// <summary>
        /// Finds the candle layer under the marked region through its shapes, its div, the candle
        /// shape and then the matching kline graph. It returns quietly at the first missing link,
        /// leaving the form's previous data in place. The statistics span between the first two
        /// region points.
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
        /// Returns the layer index of the goods at position seq, or -1 when seq is out of range or
        /// that goods is not displayed. The second item is true whenever any goods exist, whatever
        /// happens with seq.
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
        /// Applies a plot's show or hide state. When the item carries no state, it falls back to
        /// the state cached for the same PaintID. A grid relayout happens only when a chart's own
        /// Visible flag actually changed; a change that only affects a div adjusts div heights
        /// instead.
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
                        // paintID stays 0 and the cache lookup is made with 0.
                        long.TryParse(plotItem.PlotShowStatusInfo.Legend, out paintID);
                        WrapTBPlotItem cachePlotItem = TBPlotHelper.PlotCache.GetCachePlotItem(paintID);
                        var tChart = GetTradeChartByPaintID(cachePlotItem);
                        if (tChart == null)
                        {
                            return;
                        }
                        if (plotItem.IsZeroGroup)
                        {
                            var zeroLayerID = GetLayerID((int)plotItem.Seq).Item1;
                            var key = $"{plotItem.GroupID.Value}{plotItem.PaintID}";
                            var groupID = GetGroupID(zeroLayerID, cIndicatorGraph.Indicatorinfo.Code, key);
                            var chartDiv = tChart.GetDivByGroupID(groupID, true);
                            if (chartDiv != null)
                            {
                                // True only when the stored visibility differs from the wanted
                                // one, so AdjustAllDivHeight runs only on a real change.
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
                            layoutChanged = tChart.Visible != !plotItem.PlotShowStatusInfo.IsHide;
                            tChart.Visible = !plotItem.PlotShowStatusInfo.IsHide;
                            tChart.IsTacticsVisible = true;
                        }
                        AddOrRemoveChart(tChart, tChart.Visible);
                        break;
                    case TBPlotShowStatusType.DataSource:
                        // The data-source case shows or hides one layer of the main chart together
                        // with all of its divs.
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
                                // Hiding removes the div and clears null rows. Showing cannot
                                // restore the div locally, so it asks for a full data refresh.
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
                        // After divs are removed, the main chart stays visible only while at least
                        // one div is left.
                        var showChart = tradeChart.GetSortedChartDivList().Count > 0;
                        layoutChanged = tradeChart.Visible != showChart;
                        if (tradeChart.Visible != showChart)
                        {
                            tradeChart.Visible = showChart;
                        }
                        tradeChart.IsTacticsVisible = true;
                        AddOrRemoveChart(tradeChart, tradeChart.Visible);
                        break;
                    // Shows or hides one named shape and the div that holds it. A div whose shapes
                    // are all hidden takes the requested state. The main chart is hidden only when
                    // every div ended up hidden; with no divs at all, hasHide is 0, equals the
                    // count, and the chart is hidden.
                    case TBPlotShowStatusType.Shape:
                        string legend = plotItem.PlotShowStatusInfo.Legend;
                        long layerID = plotItem.LayerId;
                        string shapeName = GetShapeName(layerID, cIndicatorGraph.Indicatorinfo.Code, plotItem.PaintID, legend, plotItem.PlotType == NativeTBPlotItemType.PlotType_Table);
                        var shape = tradeChart.ShapeManager.GetShape(shapeName);
                        List<ChartDiv> chartList = tradeChart.DicChartDiv.Values.ToList();
                        int hasHide = 0;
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
        /// Adding is guarded, so a chart is never added to the grid twice. Removing a chart that is
        /// not present does nothing.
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
        /// Figure, TableLine and default-type plots are always accepted. For other plots, a new
        /// shape is refused when its X-scale type differs from the div's main scale. A Default type
        /// is taken over from the div and written back onto the cached item as a side effect.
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
        /// Creates or updates an indicator shape in div. Returns null when div is null. Handlers,
        /// the overlay coordinate info and the main-chart reveal are applied only on first
        /// creation. On a later call only the margins that are present get updated.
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
            // shape为空认为是主图 — an empty div counts as the main pane here.
            if (chartLinq.Count == 0)
            {//shape为空认为是主图，有其他图形时在次视窗不受副图高度限制
                isMain = true;
            }
            string plotName = plotItem.Legend;
            var plotItemType = plotItem.PlotType.ConvertToPlotItemType();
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
                        tableShape.RowDoduleClick += new RowDoduleClickHandler(new dk { aab = this, cIndicatorGraph = cIndicatorGraph }.aaf);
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
                    if (plotItem.MaringinTop.HasValue || plotItem.MaringinBottom.HasValue)
                    {
                        // Shapes with margin overrides are stacked above the existing shapes of
                        // the div: for DivID 2 with 3 shapes, ZOrder is 5.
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
                ChartHelper.SetShapeStyle(isr.Shape, plotItem.PlotItemStyle);
            }
            return isr;
        }
        /// <summary>
        /// Zero-group plots always draw on the main tradeChart. Otherwise the chart whose PaintID
        /// matches is used. Returns null when none exists.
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
        /// pid chooses the chart and plotItem supplies its settings. A Default X scale on an
        /// existing chart is upgraded once and never overwritten afterwards. A tbNo item that owns
        /// the chart turns off automatic layout adjustment.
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
        /// Full reset before a redraw. The plot cache and toolbar are cleared first, then every
        /// extra chart is detached and loses this indicator. Only charts left with no divs are
        /// disposed; charts that still have divs are taken out of the grid but kept. The main chart
        /// is restored to fully visible, and the grid is reduced to a single cell.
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
                // A null div list skips disposal.
                if (list != null && list.Count <= 0) chart.Dispose();
            }
            ResetChartDivVisible();
            ResetTableLayout();
        }
        private void ResetTableLayout()
        {
            ResetTableLayoutPanel();
            mergeFlagList.Clear();
        }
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
        /// With addGroup0 false, it reuses an existing group div or indicator div when there is
        /// one, and otherwise creates a new div. TableLine plots always get a new div, with its X
        /// scale hidden in divided mode. With addGroup0 true, it attaches a child div under the
        /// layer's candle div, or returns null when there is no candle div.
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
        public void SetTheme(ThemeType themeType)
        {
            // Sets both backgrounds so the empty grid cells match the control's background.
            tableLayoutPanel.BackColor = this.BackColor = ThemeColors.GetBackColor2(themeType);
            SetStatusColor(themeType);
            SetChartTheme(themeType);
            klineConsole.SetTheme(themeType);
            dealDetails?.SetTheme(themeType);
            kLineIndexBar?.SetTheme(themeType);
        }
        private void SetStatusColor(ThemeType themeType)
        {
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
        /// Copies the chart's current label and line-text colours into the page settings, then
        /// writes the whole model to the file. Background fields take the fill colour. Border and
        /// text fields take the title colour. Other fields take the line colour without a null
        /// check. A missing colour leaves the stored value as it was.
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
        /// 显示各区域的指标线（撤销 HideShape 对指标图形的隐藏）
        /// </summary>
        private void ShowTacticsLine()
        {
            foreach (var div in tradeChart.DicChartDiv.Values)
                tradeChart.ShapeManager.GetShapes(div.DivID, ShapeType.shpTactic).ForEach(it => it.IsVisible = true);
        }
    }
}
