/*
 * Turns the native plot items of one strategy, each a list of named entries under a paint id,
 * legend and data source id, into WrapTBPlotItem objects. It stores them in plotCache and hands
 * the cache's ReadyList to ActionPush. DoTBPlotItem later writes one such item into a TradeChart
 * shape as points, bars, text or icon marks, or table rows, and then applies the item's clear
 * range. The same cache and the group map feed overlay lookups (GetOverID, GetGroupMainPaintID),
 * table column settings, and the size weights used to merge and size TableLayoutPanel cells.
 * AnalySisStrategyTBPlotData must therefore run before these lookups can find anything, and Clear
 * resets both stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;
using TradeChart = SELREREX.TradeChart.TradeChart;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// Keeps state between calls: the item cache and the group-to-paint-id map grow with each
    /// parsed batch until Clear is called, so one instance is meant to serve a chart for its whole
    /// lifetime.
    /// </summary>
    public class StrategyTBPlotHelper
    {
        #region 内部数据

        /// <summary>
        /// Every lookup in this class reads this one cache: GetOverID, the table column helpers,
        /// UpdateAllColumnInfo and the layout weights in GetTableInfo.
        /// </summary>
        private TBPlotItemCache plotCache = new TBPlotItemCache();

        /// <summary>
        /// Returns the same instance rather than a copy, so outside code that adds or clears items
        /// changes what every method here sees.
        /// </summary>
        public TBPlotItemCache PlotCache
        {
            get { return plotCache; }
        }

        //分组信息 key为groupId value为分组对应的数据集paintID
        private Dictionary<int, List<long>> GroupPaintID { get; set; } = new Dictionary<int, List<long>>();

        #endregion

        #region  NativeTbPlot常量定义

        /// <summary>
        /// An item whose legend equals this marker is an overlay record; AnalyOverried then reads
        /// its main-paint entry as the id of the plot it lies over.
        /// </summary>
        public static readonly string Overried = "$_overried_$";

        //主图PaintID
        public static readonly string MainPaint = "main-paint";

        /// <summary>
        /// The entry's content is parsed with int.TryParse; AnalyGroupID ignores the entry when the
        /// text is not a whole number.
        /// </summary>
        public static readonly string GroupId = "groupid";

        //子图最佳位置
        public static readonly string Row = "row";

        public static readonly string Column = "column";

        public static readonly string CrossCellRow = "crosscell-row";

        public static readonly string CrossCellColumn = "crosscell-column";

        public static readonly string SizeWeightRow = "sizeweight-row";

        public static readonly string SizeWeightColumn = "sizeweight-column";

        //明细标签
        public static readonly string X = "x";

        /// <summary>
        /// The x and y entries each carry a List&lt;double&gt;; they are copied to DX and DY only
        /// when both are present.
        /// </summary>
        public static readonly string Y = "y";

        /// <summary>
        /// Holds a List&lt;double&gt; of per-point locator values that DoTBPlotItem writes under
        /// the shape's LocatorFlag column.
        /// </summary>
        public static readonly string Locator = "locator";

        //标题文本
        public static readonly string TitleX = "x-title";

        //标题颜色
        public static readonly string TitleColor = "title-color";

        //网格列频
        public static readonly string GridColumns = "grid-columns";

        //网格行频
        public static readonly string GridRows = "grid-rows";

        //固定列展示
        public static readonly string KeyColumn = "column-index";

        //表格根据【列数据】动态变化【列表头】数据和【列显示数据】
        public static readonly string ChangeCol = "change-col";

        //表格根据【列数据】动态变化【列显示数据】
        public static readonly string ChangeData = "change-data";

        //表格根据【行数据】动态变化【列表头】数据
        public static readonly string ChangeRow = "change-row";

        //列的宽度
        public static readonly string ColumnWidth = "column-width";

        //列的精度
        public static readonly string ColumnPrecision = "column-precision";

        //数据翻页状态
        public static readonly string DataPagination = "data-pagination";

        /// <summary>
        /// The entry's declared type, not the content itself, decides which typed list field of the
        /// wrapper receives the content.
        /// </summary>
        public static readonly string Data = "data";

        /// <summary>
        /// The four clear-* entries form a rectangle; only X1 and X2 are used by ClearPlot, for
        /// point and bar items as x values and for tables as row indices.
        /// </summary>
        public static readonly string ClearBeginX = "clear-begin-x";

        public static readonly string ClearEndX = "clear-end-x";

        public static readonly string ClearBeginY = "clear-begin-y";

        public static readonly string ClearEndY = "clear-end-y";

        /// <summary>
        /// Its value is lowercased and matched against the XFormat* constants below; YFormat goes
        /// through the same mapping.
        /// </summary>
        public static readonly string XFormat = "x-format";

        public static readonly string YFormat = "y-format";

        /// <summary>
        /// Content is an ARGB integer in text, e.g. "-65536" is 0xFFFF0000, an opaque red; "255"
        /// gives alpha 0 and so a fully transparent blue.
        /// </summary>
        public static readonly string Color = "color";

        //画线工具类型
        public static readonly string Style = "style";

        //线的宽度
        public static readonly string Width = "width";

        //线段类型
        public static readonly string LineType = "line-type";

        //线段的显示方式
        public static readonly string LineDisplay = "line-display";

        //坐标信息
        public static readonly string OcMarginButtom = "margin-bottom";

        /// <summary>
        /// A value ending in % such as "20%" becomes a relative 0.2; a plain number such as "20"
        /// stays an absolute 20 (see AnalysisOcInfo).
        /// </summary>
        public static readonly string OcMarginTop = "margin-top";

        //坐标的百分比格式
        public static readonly string PercentTag = "%";

        //隐藏状态控制
        public static readonly string Hide = "hide";

        /// <summary>
        /// These three legends mark a hide entry as applying to a whole paint, the k-line or a data
        /// source; any other legend makes it a per-shape setting.
        /// </summary>
        public static readonly string HidePaintID = "$_paint_$";
        public static readonly string HideKline = "$_kline_$";
        public static readonly string HideDataSource = "$_datasource_paint_$";

        #endregion

        #region Field

        /// <summary>
        /// Declared const, unlike the keys above, because C# only accepts constants as case labels
        /// in GetScaleType's switch.
        /// </summary>
        public const string XFormatTime = "time";
        public const string XFormatNumber = "numeric";
        public const string XFormatNumberS = "numeric_s";

        #endregion

        #region Method

        /// <summary>
        /// Called once per AnalySisStrategyTBPlotData call with the cache's ReadyList; the list is
        /// cleared right after the call returns, so a handler that keeps the reference will later
        /// find it empty.
        /// </summary>
        public Action<CIndicatorGraph, List<WrapTBPlotItem>> ActionPush;

        /// <summary>
        /// 分析解构策略Plot数据
        /// </summary>
        /// <param name="strategyTBPlot"></param>
        /// <returns></returns>
        public AnalySisStrategyTBPlot AnalySisStrategyTBPlotData(
            CIndicatorGraph cIndicatorGraph,
            ZenleTec.Modules.Entities.KChart.StrategyTBPlot strategyTBPlot)
        {
            // Stays null when the strategy has no item list or an exception is thrown before it is
            // created; otherwise a new, empty AnalySisStrategyTBPlot is returned, as no fields are
            // set on it here.
            AnalySisStrategyTBPlot report = null;

            try
            {
                List<NativeTBPlotItem> plotItems = null;

                // Only the list stored under the strategy's own name is parsed; lists stored under
                // any other key in PlotItems are ignored.
                if (strategyTBPlot.PlotItems.ContainsKey(strategyTBPlot.StrategyName))
                {
                    plotItems = strategyTBPlot.PlotItems[strategyTBPlot.StrategyName];
                }

                if (plotItems == null)
                {
                    return null;
                }

                report = new AnalySisStrategyTBPlot();

                // Each native item yields one wrapper; the parse steps below fill separate fields,
                // so each entry only affects the fields its own step writes.
                foreach (var nativeItem in plotItems)
                {
                    var wrpItem = new WrapTBPlotItem();
                    wrpItem.PlotType = nativeItem.nType;
                    wrpItem.IsFigure = nativeItem.figure;
                    wrpItem.PaintID = nativeItem.key.paintId;
                    wrpItem.Legend = nativeItem.key.legend;
                    wrpItem.Seq = nativeItem.key.dataSourceId;
                    // The layer index comes from the strategy, not the item, so every item of one
                    // call shares it; bar column names in DoTBPlotItem and ClearPlot include it.
                    wrpItem.LayerId = strategyTBPlot.LayerIndex;
                    //解析叠加属性
                    AnalyOverried(wrpItem, nativeItem);
                    //解析分组ID
                    AnalyGroupID(wrpItem, nativeItem);
                    //解析布局信息
                    AnalyzeSetLayout(wrpItem, nativeItem);
                    //解析显示状态
                    AnalyShowStatus(wrpItem, nativeItem);
                    //解析坐标系类型
                    AnalyScaleType(wrpItem, nativeItem);
                    //取出坐标数据对
                    var x = nativeItem.item.Where(it => it.name == X).FirstOrDefault();
                    // FirstOrDefault means that when an entry name repeats, only the first
                    // occurrence is used.
                    var y = nativeItem.item.Where(it => it.name == Y).FirstOrDefault();

                    // If either axis is missing, DX and DY keep whatever the wrapper starts with;
                    // a content that is not a List<double> becomes null through the as casts.
                    if (x != null && y != null)
                    {
                        var xList = x.content as List<double>;
                        var yList = y.content as List<double>;
                        wrpItem.DX = xList;
                        wrpItem.DY = yList;
                    }

                    #region Locator

                    // Content must be a List<double>; any other type leaves Locator null.
                    var locator = nativeItem.item.Where(it => it.name == Locator).FirstOrDefault();
                    if (locator != null)
                    {
                        var locatorList = locator.content as List<double>;
                        wrpItem.Locator = locatorList;
                    }

                    #endregion Locator

                    #region 坐标信息

                    var maringinBottom = nativeItem.item.Where(it => it.name == OcMarginButtom).FirstOrDefault();
                    var marginTop = nativeItem.item.Where(it => it.name == OcMarginTop).FirstOrDefault();
                    float? marginValue = null;

                    if (maringinBottom != null)
                    {
                        // The Relative start value is always replaced, because AnalysisOcInfo sets
                        // the type whenever it receives a non-null entry.
                        var ocType = OverriedCoordinateType.Relative;
                        AnalysisOcInfo(maringinBottom, ref ocType, ref marginValue);
                        wrpItem.BottomOcType = ocType;
                        wrpItem.MaringinBottom = marginValue;
                    }

                    if (marginTop != null)
                    {
                        var ocType = OverriedCoordinateType.Relative;
                        AnalysisOcInfo(marginTop, ref ocType, ref marginValue);
                        wrpItem.TopOcType = ocType;
                        wrpItem.MaringinTop = marginValue;
                    }

                    #endregion 坐标信息

                    //取出各属性信息
                    var color = nativeItem.item.Where(it => it.name == Color).FirstOrDefault();
                    //指定颜色
                    if (color != null)
                    {
                        // TryParse accepts signed text, so negative values (the usual form for
                        // opaque ARGB colors) are valid here.
                        var intColor = -1;
                        if (color.content != null
                            && int.TryParse(color.content.ToString(), out intColor))
                        {
                            wrpItem.PlotItemStyle.Color = System.Drawing.Color.FromArgb(intColor);
                        }
                    }

                    //解析样式属性
                    AnalyStyle(wrpItem, nativeItem);

                    //解析线段类型
                    AnalyLineType(wrpItem, nativeItem);

                    //解析表格数据
                    AnalyTableData(wrpItem, nativeItem);

                    //解析表格数据清除
                    AnalyClearData(wrpItem, nativeItem);

                    var data = nativeItem.item.Where(it => it.name == Data).FirstOrDefault();
                    if (data != null)
                    {
                        // The declared type is stored even when the content cast below fails, and
                        // table code later picks its column value type from it.
                        wrpItem.DataType = data.type;
                        switch (data.type)
                        {
                            // Types outside these five cases record DataType but fill no data
                            // field.
                            case NativeTBLDataType.List:
                                var dt = data.content as List<string>;
                                wrpItem.Str1DData = dt;
                                break;
                            case NativeTBLDataType.List2:
                                var dd = data.content as List<List<string>>;
                                wrpItem.Str2Data = dd;
                                break;
                            case NativeTBLDataType.List2D:
                                var nd = data.content as List<List<double>>;
                                wrpItem.Num2Data = nd;
                                break;
                            case NativeTBLDataType.List2L:
                                var ld = data.content as List<List<int>>;
                                wrpItem.Int2Data = ld;
                                break;
                            case NativeTBLDataType.NavBar:
                                var bd = data.content as List<NativeBar>;
                                wrpItem.NavBar1Data = bd;
                                break;
                        }
                    }

                    // Registers the wrapper under the indicator's code; the cache also decides
                    // what ends up in ReadyList for the push below.
                    PlotCache.AddCachePlotItem(wrpItem, cIndicatorGraph.Indicatorinfo.Code);
                }

                // Fires once after the whole list is parsed, not per item; it is skipped when an
                // item throws, since control jumps to the catch.
                ActionPush?.Invoke(cIndicatorGraph, PlotCache.ReadyList);
            }
            catch (Exception ex)
            {
                // Any failure in parsing, including conversion errors from Convert.ToInt64 or
                // Convert.ToInt32 in the helpers, is only logged, and the method still returns
                // report.
                Logger.Error(ex.ToString());
            }
            finally
            {
                // Runs on success and on failure, so every call starts from an empty ready list.
                PlotCache.ReadyList.Clear();
            }

            return report;
        }

        /// <summary>
        /// 解析叠加
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyOverried(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Only items carrying the overlay legend are read; for all others OverridePlotDic is
            // left untouched.
            if (plotItem.key.legend != Overried) return;

            var mainPaint = plotItem.item.Find(it => it.name == MainPaint);
            if (mainPaint != null)
            {
                // Convert.ToInt64 throws on non-numeric text; the exception reaches the catch in
                // AnalySisStrategyTBPlotData and stops the rest of the batch.
                long id = Convert.ToInt64(mainPaint.content);
                if (!wrapTBPlotItem.OverridePlotDic.Contains(id))
                    wrapTBPlotItem.OverridePlotDic.Add(id);
            }
        }

        /// <summary>
        /// 解析分组ID
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyGroupID(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Groups collect paint ids across calls; the map is only emptied by ClearGroupPaintID.
            var setting = plotItem.item.FirstOrDefault(it => it.name == StrategyTBPlotHelper.GroupId);

            if (setting != null)
            {
                var groupID = 0;
                // A value such as "3" files the item under group 3; text that is not an integer
                // leaves GroupID and the map unchanged.
                if (int.TryParse(setting.content.ToString(), out groupID))
                {
                    wrapTBPlotItem.GroupID = groupID;

                    //添加到分组数据集中
                    if (!GroupPaintID.ContainsKey(groupID))
                    {
                        // The first paint id registered for a group is the one GetGroupMainPaintID
                        // returns as the group's main paint.
                        GroupPaintID[groupID] = new List<long>()
                        {
                            wrapTBPlotItem.PaintID
                        };
                    }
                    else
                    {
                        var groupIDList = this.GroupPaintID[groupID];
                        // Duplicates are skipped, so the same paint arriving in later batches
                        // keeps its original position in the list.
                        if (!groupIDList.Contains(wrapTBPlotItem.PaintID))
                        {
                            groupIDList.Add(wrapTBPlotItem.PaintID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析布局位置信息
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyzeSetLayout(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Each lookup returns null when the entry or its content is missing, letting
            // TBPlotLayout tell unset positions from zero.
            var row = this.AnalyzeIntContent(plotItem, StrategyTBPlotHelper.Row);
            var column = this.AnalyzeIntContent(plotItem, StrategyTBPlotHelper.Column);
            var crosscellrow = this.AnalyzeIntContent(plotItem, StrategyTBPlotHelper.CrossCellRow);
            var crosscellcolumn = this.AnalyzeIntContent(plotItem, StrategyTBPlotHelper.CrossCellColumn);

            var weightRow = this.AnalyzeDoubleContent(plotItem, StrategyTBPlotHelper.SizeWeightRow);
            var weightColumn = this.AnalyzeDoubleContent(plotItem, StrategyTBPlotHelper.SizeWeightColumn);

            // A layout is created only when at least one of the four position keys is set; size
            // weights given without any position are dropped.
            if (row != null || column != null || crosscellrow != null || crosscellcolumn != null)
            {
                wrapTBPlotItem.PlotLayout = new TBPlotLayout(row, column, crosscellrow, crosscellcolumn);
                wrapTBPlotItem.PlotLayout.SizeWeightRow = weightRow;
                wrapTBPlotItem.PlotLayout.SizeWeightColumn = weightColumn;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds doubles to the nearest even integer on ties, e.g. 2.5 gives 2 and
        /// 2.6 gives 3; non-numeric text throws FormatException.
        /// </summary>
        private int? AnalyzeIntContent(NativeTBPlotItem plotItem, string dataName)
        {
            var data = plotItem.item.FirstOrDefault(it => it.name == dataName);
            if (data != null && data.content != null)
            {
                return Convert.ToInt32(data.content);
            }

            return null;
        }

        private double? AnalyzeDoubleContent(NativeTBPlotItem plotItem, string dataName)
        {
            var data = plotItem.item.FirstOrDefault(it => it.name == dataName);
            if (data != null && data.content != null)
            {
                return Convert.ToDouble(data.content);
            }

            return null;
        }

        /// <summary>
        /// 解析显示状态
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyShowStatus(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // The hide entry alone triggers a status object; its legend then decides which id
            // becomes the status Legend.
            var hideData = plotItem.item.Where(it => it.name == Hide).FirstOrDefault();
            if (hideData != null)
            {
                var showStatusInfo = new TBPlotShowStatusInfo();
                //根据不同的Legend判断其类型
                if (plotItem.key.legend == HidePaintID)
                {
                    showStatusInfo.ShowStatusType = TBPlotShowStatusType.Paint;
                    // For paint and k-line statuses the paint id becomes the legend text, e.g.
                    // paint 12 gives "12"; the data-source case uses the data source id instead.
                    showStatusInfo.Legend = plotItem.key.paintId.ToString();
                }
                else if (plotItem.key.legend == HideDataSource)
                {
                    showStatusInfo.ShowStatusType = TBPlotShowStatusType.DataSource;
                    showStatusInfo.Legend = plotItem.key.dataSourceId.ToString();
                }
                else if (plotItem.key.legend == HideKline)
                {
                    showStatusInfo.ShowStatusType = TBPlotShowStatusType.Kline;
                    showStatusInfo.Legend = plotItem.key.paintId.ToString();
                }
                else
                {
                    // Any ordinary legend is a per-shape status keyed by the legend text itself.
                    showStatusInfo.ShowStatusType = TBPlotShowStatusType.Shape;
                    showStatusInfo.Legend = plotItem.key.legend;
                }

                // bool.TryParse accepts "true" or "False" in any letter case but not "1"; text it
                // rejects leaves IsHide at the object's default.
                bool isHide = false;
                if (hideData.content != null
                    && bool.TryParse(hideData.content.ToString(), out isHide))
                {
                    showStatusInfo.IsHide = isHide;
                }

                wrapTBPlotItem.PlotShowStatusInfo = showStatusInfo;
            }
        }

        /// <summary>
        /// 解析坐标系类型
        /// </summary>
        private void AnalyScaleType(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // A missing x-format sets XType to None, while an entry with null content leaves XType
            // as it was.
            var x = plotItem.item.Where(it => it.name == XFormat).FirstOrDefault();
            if (x != null)
            {
                // Lowercasing first makes "TIME" and "time" both map to Time.
                var intX = string.Format("{0}", x.content).ToLower();
                if (x.content != null)
                {
                    wrapTBPlotItem.XType = GetScaleType(intX);
                }
            }
            else
            {
                wrapTBPlotItem.XType = XScaleType.None;
            }

            // Unlike the x axis, a missing y-format leaves YType untouched.
            var y = plotItem.item.Where(it => it.name == YFormat).FirstOrDefault();
            if (y != null)
            {
                var intY = string.Format("{0}", y.content).ToLower();
                if (y.content != null)
                {
                    wrapTBPlotItem.YType = GetScaleType(intY);
                }
            }
        }

        /// <summary>
        /// Maps "time", "numeric" and "numeric_s" to their scale types; every other string,
        /// including an empty one, gives None.
        /// </summary>
        private XScaleType GetScaleType(string format)
        {
            // The start value is always overwritten, since every branch of the switch, default
            // included, assigns type.
            var type = XScaleType.Numeric;
            switch (format)
            {
                case StrategyTBPlotHelper.XFormatTime:
                    type = XScaleType.Time;
                    break;
                case StrategyTBPlotHelper.XFormatNumber:
                    type = XScaleType.Numeric;
                    break;
                case StrategyTBPlotHelper.XFormatNumberS:
                    type = XScaleType.Numeric_S;
                    break;
                default:
                    type = XScaleType.None;
                    break;
            }

            return type;
        }

        /// <summary>
        /// 解析线段样式
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyStyle(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // One style value is read two ways: as a k-line keyword (case-insensitive) and as an
            // ETacticsLineStyle name.
            var style = plotItem.item.Where(it => it.name == Style).FirstOrDefault();
            if (style != null)
            {
                // An unknown keyword still writes KlineStyle, falling back to Cande.
                EKLineType kStyle = EKLineType.Cande;
                if (style.content != null)
                {
                    switch (style.content.ToString().ToLower())
                    {
                        case "candel":
                            kStyle = EKLineType.Cande;
                            break;

                        case "hollow":
                            kStyle = EKLineType.Hollow;
                            break;

                        case "amer":
                            kStyle = EKLineType.Amer;
                            break;

                        case "close":
                            kStyle = EKLineType.Close;
                            break;
                    }

                    wrapTBPlotItem.PlotItemStyle.KlineStyle = kStyle;
                }

                // Enum.TryParse here is case-sensitive and also accepts numeric text, so "3"
                // succeeds even if no member has that value; on failure Style is left unchanged.
                ETacticsLineStyle lineStyle = ETacticsLineStyle.Solid1;
                if (style.content != null
                    && Enum.TryParse(style.content.ToString(), out lineStyle))
                {
                    wrapTBPlotItem.PlotItemStyle.Style = lineStyle;
                }
            }
        }

        /// <summary>
        /// 解析线段类型
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyLineType(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var lineType = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.LineType).FirstOrDefault();
            if (lineType != null)
            {
                // The content must name a NativeLineType member; a name that fails to parse leaves
                // LineType unchanged.
                NativeLineType nativeLineType = NativeLineType.Line;
                if (lineType.content != null
                    && Enum.TryParse(lineType.content.ToString(), out nativeLineType))
                {
                    switch (nativeLineType)
                    {
                        case NativeLineType.Step:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.sline;
                            break;

                        case NativeLineType.Line:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.line;
                            break;

                        // Polyline is shown with the pitchfan line type.
                        case NativeLineType.Polyline:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.pitchfan;
                            break;

                        case NativeLineType.Curve:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.curve;
                            break;

                        // Reached for enum members not listed above, or for numeric text that
                        // parsed to another value; these draw as a plain line.
                        default:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.line;
                            break;
                    }
                }
            }

            var lineDisplay = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.LineDisplay).FirstOrDefault();
            if (lineDisplay != null && lineDisplay.content != null)
            {
                // Matching is case-sensitive and exact; any value other than "interval" or
                // "series" leaves LineDisplay unchanged.
                switch (lineDisplay.content.ToString())
                {
                    case "interval":
                        wrapTBPlotItem.PlotItemStyle.LineDisplay = ELineDisplay.Interval;
                        break;

                    case "series":
                        wrapTBPlotItem.PlotItemStyle.LineDisplay = ELineDisplay.Series;
                        break;
                }
            }

            var width = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.Width).FirstOrDefault();
            if (width != null)
            {
                // Width is set only when the text parses as an integer.
                var intWidth = -1;
                if (width.content != null
                    && int.TryParse(width.content.ToString(), out intWidth))
                {
                    wrapTBPlotItem.PlotItemStyle.Width = intWidth;
                }
            }
        }

        /// <summary>
        /// 解析表格数据
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyTableData(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            //标题内容
            var title = plotItem.item.Where(it => it.name == TitleX).FirstOrDefault();
            // Content must be a List<string>; anything else stores null titles.
            if (title != null)
            {
                var titles = title.content as List<string>;
                wrapTBPlotItem.Titles = titles;
            }

            //标题颜色
            var titleColor = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.TitleColor).FirstOrDefault();
            if (titleColor != null)
            {
                // Parsed like the item color: an integer in text, interpreted as ARGB.
                int intColor = -1;
                if (titleColor.content != null
                    && int.TryParse(titleColor.content.ToString(), out intColor))
                {
                    wrapTBPlotItem.PlotItemStyle.TitleColor = System.Drawing.Color.FromArgb(intColor);
                }
            }

            // The fixed-column, width and precision steps all write the same ColumnInfo
            // dictionary, each adding the column entry if absent or updating it if present.
            AnalysisFixedCol(wrapTBPlotItem, plotItem); //固定列
            AnalysisDynamicCol(wrapTBPlotItem, plotItem); //动态列
            AnalysisColWidth(wrapTBPlotItem, plotItem); //列宽度
            AnalysisColPrecision(wrapTBPlotItem, plotItem); //列精度
            AnalysisDataPagination(wrapTBPlotItem, plotItem); //数据翻页状态
        }

        /// <summary>
        /// 解析绑定固定列
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalysisFixedCol(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var keyData = plotItem.item.Where(it => it.name == KeyColumn).FirstOrDefault();
            if (keyData != null)
            {
                // The content must be a string of the form "name=index"; a non-string content
                // makes the cast null, and Split then throws into the outer catch.
                var datas = (keyData.content as string).Split('=');
                if (datas.Count() > 1)
                {
                    int frozenIndex = 0;
                    // Only the index part is trimmed; text that does not parse leaves frozenIndex
                    // at 0, which also makes that column the key column.
                    int.TryParse(datas[1].Trim(), out frozenIndex);

                    // Example: "Code=0" makes "Code" the key column and a fixed column with frozen
                    // index 0, while "Code=2" only fixes it with index 2.
                    if (frozenIndex == 0)
                    {
                        wrapTBPlotItem.KeyColumn = datas[0];
                    }

                    if (!wrapTBPlotItem.ColumnInfo.ContainsKey(datas[0]))
                    {
                        var model = new CacheColModel()
                        {
                            IsFixed = true,
                            FrozenIndex = frozenIndex
                        };
                        wrapTBPlotItem.ColumnInfo.Add(datas[0], model);
                    }
                    else
                    {
                        wrapTBPlotItem.ColumnInfo[datas[0]].FrozenIndex = frozenIndex;
                        wrapTBPlotItem.ColumnInfo[datas[0]].IsFixed = true;
                    }
                }
            }
        }

        /// <summary>
        /// 解析清除数据
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyClearData(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var clearXbData = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.ClearBeginX).FirstOrDefault();

            // One scratch variable serves all four bounds; int.TryParse-style failure sets it to
            // 0, so unparseable text is stored as 0, not skipped.
            var x1 = 0d;
            if (clearXbData != null
                && clearXbData.content != null)
            {
                double.TryParse(clearXbData.content.ToString(), out x1);
                wrapTBPlotItem.ClearData.X1 = x1;
            }

            var clearYbData = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.ClearBeginY).FirstOrDefault();
            if (clearYbData != null && clearYbData.content != null)
            {
                double.TryParse(clearYbData.content.ToString(), out x1);
                wrapTBPlotItem.ClearData.Y1 = x1;
            }

            var clearXeData = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.ClearEndX).FirstOrDefault();
            if (clearXeData != null && clearXeData.content != null)
            {
                double.TryParse(clearXeData.content.ToString(), out x1);
                wrapTBPlotItem.ClearData.X2 = x1;
            }

            var clearYeData = plotItem.item.Where(it => it.name == StrategyTBPlotHelper.ClearEndY).FirstOrDefault();
            if (clearYeData != null && clearYeData.content != null)
            {
                double.TryParse(clearYeData.content.ToString(), out x1);
                wrapTBPlotItem.ClearData.Y2 = x1;
            }
        }

        /// <summary>
        /// 解析动态列
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalysisDynamicCol(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var keyData = plotItem.item.Where(it => it.name == ChangeCol).FirstOrDefault();
            if (keyData != null)
            {
                // The header comes from change-col, the column data from change-data and the row
                // data and its type from change-row.
                var columnHead = string.Empty;
                object colInfo = null;
                object rowInfo = null;
                // Stays at the enum default when no change-row entry exists, and becomes the
                // RowValueType of the dynamic column.
                NativeTBLDataType dynType = default(NativeTBLDataType);

                // ValueType is read from change-data when present, otherwise it keeps the default
                // type. A duplicate header throws
                // from Dictionary.Add.
                columnHead = keyData.content as string;

                var valueType = plotItem.item.Where(it => it.name == ChangeData).FirstOrDefault();
                if (valueType != null)
                {
                    colInfo = valueType.content;
                }

                var rowData = plotItem.item.Where(it => it.name == ChangeRow).FirstOrDefault();
                if (rowData != null)
                {
                    rowInfo = rowData.content;
                    dynType = rowData.type;
                }

                // No dynamic column is recorded when the header text is empty or the content is
                // not a string, even if data entries exist.
                if (!string.IsNullOrEmpty(columnHead))
                {
                    var dynamicCol = new DynamicColumnModel()
                    {
                        RowValueType = dynType,
                        ValueType = valueType != null ? valueType.type : default(NativeTBLDataType),
                        DynamicRowData = rowInfo,
                        DynamicColData = colInfo
                    };
                    wrapTBPlotItem.DynamicColumnInfo.Add(columnHead, dynamicCol);
                }
            }
        }

        /// <summary>
        /// 解析列宽度
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisColWidth(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var keyData = plotItem.item.Where(it => it.name == ColumnWidth).FirstOrDefault();
            if (keyData != null)
            {
                var datas = keyData.content as string;
                if (!string.IsNullOrEmpty(datas))
                {
                    // Example: "Code=80" sets width 80 for "Code"; names are not trimmed here, so
                    // "Code = 80" targets "Code " with width 80, because int.TryParse allows
                    // surrounding spaces.
                    var colWidthData = datas.Split('=');
                    if (colWidthData.Length > 1)
                    {
                        var width = -1;
                        // On parse failure TryParse resets width to 0, so the -1 start value is
                        // never stored.
                        int.TryParse(colWidthData[1], out width);
                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(colWidthData[0]))
                        {
                            var model = new CacheColModel()
                            {
                                Width = width
                            };
                            wrapTBPlotItem.ColumnInfo.Add(colWidthData[0], model);
                        }
                        else
                        {
                            wrapTBPlotItem.ColumnInfo[colWidthData[0]].Width = width;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析列精度
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisColPrecision(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var keyData = plotItem.item.Where(it => it.name == ColumnPrecision).FirstOrDefault();
            if (keyData != null)
            {
                var datas = keyData.content as string;
                if (!string.IsNullOrEmpty(datas))
                {
                    var colWidthData = datas.Split('=');
                    if (colWidthData.Length > 1)
                    {
                        // Unlike AnalysisColWidth, both halves are trimmed here, so "Price = 2"
                        // sets precision 2 for "Price".
                        string colName = colWidthData[0].Trim();
                        string format = colWidthData[1].Trim();
                        int precision = 0;
                        int.TryParse(format, out precision);
                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(colName))
                        {
                            var model = new CacheColModel()
                            {
                                Precision = precision
                            };
                            wrapTBPlotItem.ColumnInfo.Add(colName, model);
                        }
                        else
                        {
                            wrapTBPlotItem.ColumnInfo[colName].Precision = precision;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析数据翻页状态
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisDataPagination(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var keyData = plotItem.item.Where(it => it.name == DataPagination).FirstOrDefault();
            if (keyData != null && keyData.content != null)
            {
                var datas = false;
                // Set only when the text is "true" or "false" in any letter case; otherwise
                // DataPagination keeps its prior value.
                if (bool.TryParse(keyData.content.ToString(), out datas))
                {
                    wrapTBPlotItem.DataPagination = datas;
                }
            }
        }

        //解析坐标信息
        public void AnalysisOcInfo(NativeTBPlotData plotData, ref OverriedCoordinateType ocType, ref float? value)
        {
            // A null entry leaves both ref arguments unchanged.
            if (plotData == null)
            {
                return;
            }

            // Formatting with {0} turns null content into an empty string, which then takes the
            // absolute branch.
            var data = string.Format("{0}", plotData.content);
            float dataValue = 0.0f;

            // "25%" loses its percent sign through Trim and becomes a relative 0.25; "%" alone
            // fails to parse, so the type becomes Relative but value stays unchanged.
            if (!string.IsNullOrEmpty(data) && data.Contains(PercentTag))
            {
                ocType = OverriedCoordinateType.Relative;
                data = data.Trim('%');
                if (float.TryParse(data, out dataValue))
                {
                    value = dataValue / 100;
                }
            }
            else
            {
                ocType = OverriedCoordinateType.Absolute;
                // Parsing uses the current culture, so the decimal separator depends on the
                // machine settings; failure leaves value as it was.
                if (float.TryParse(data, out dataValue))
                {
                    value = dataValue;
                }
            }
        }

        /// <summary>
        /// 获取叠加被操作的ID
        /// </summary>
        /// <param name="curPaintID"></param>
        /// <param name="basePaintId"></param>
        /// <returns></returns>
        public List<long> GetOverID(long curPaintID, long basePaintId)
        {
            // Starts with the base id so that an item that is not cached, or has no overlay
            // targets, resolves to overlaying the base paint.
            var overIDs = new List<long>()
            {
                basePaintId
            };
            var cachePlot = this.PlotCache.GetCachePlotItem(curPaintID);

            if (cachePlot != null)
            {
                var dicOverID = cachePlot.OverridePlotDic;
                if (dicOverID == null || dicOverID.Count <= 0)
                {
                    return overIDs;
                }

                // Once targets exist the base id is dropped and the result is built only from the
                // targets.
                overIDs.Clear();
                foreach (var overID in dicOverID)
                {
                    var nextCachePlot = this.PlotCache.GetCachePlotItem(overID);

                    // A target that is a figure and not a table is used directly; otherwise its
                    // own targets are followed recursively.
                    if (nextCachePlot.IsFigure && this.CanOverried(nextCachePlot.PlotType))
                    {
                        overIDs.Add(nextCachePlot.PaintID); //获取本层叠加对象ID
                    }
                    else
                    {
                        // Example: item 5 targets 7, and 7 is a table with no targets of its own,
                        // so the recursion returns [base] and the result is [base].
                        var nextIDs = GetOverID(nextCachePlot.PaintID, basePaintId);
                        overIDs.AddRange(nextIDs);
                    }
                }
            }

            return overIDs;
        }

        #region 叠加分组相关

        /// <summary>
        /// 获取分组主图的PaintID
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public long GetGroupMainPaintID(int groupId)
        {
            // Returns -1 when the group is unknown or its list is empty; otherwise the first paint
            // id registered for that group.
            long mainPaintIDOfGroup = -1;
            if (this.GroupPaintID.ContainsKey(groupId))
            {
                var groupIDList = this.GroupPaintID[groupId];
                if (groupIDList != null && groupIDList.Count > 0)
                {
                    mainPaintIDOfGroup = groupIDList.FirstOrDefault();
                }
            }

            return mainPaintIDOfGroup;
        }

        public void ClearGroupPaintID()
        {
            // Inner lists are emptied as well as the map, so a list obtained from the map earlier
            // is also left empty.
            if (this.GroupPaintID != null)
            {
                foreach (var key in this.GroupPaintID.Keys)
                {
                    var list = this.GroupPaintID[key];

                    if (list != null)
                    {
                        list.Clear();
                    }
                }
            }

            this.GroupPaintID.Clear();
        }

        #endregion 叠加分组相关

        //判断是否为支持叠加的类型
        private bool CanOverried(NativeTBPlotItemType plotItemType)
        {
            // Only table items are excluded from overlaying; every other item type can be
            // overlaid.
            bool ret = true;
            switch (plotItemType)
            {
                case NativeTBPlotItemType.TBPLOT_ITEM_TABLE:
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="plotItem"></param>
        /// <param name="group"></param>
        public void DoTBPlotItem(
            WrapTBPlotItem plotItem,
            string shapeName,
            InitShapeRet initShapeRet,
            SELREREX.TradeChart.TradeChart tryTradeChart = null)
        {
            // Each drawing branch calls ClearPlot after writing, so values just written that fall
            // inside the item's clear range are removed in the same call; item types not listed do
            // nothing.
            switch (plotItem.PlotType)
            {
                case NativeTBPlotItemType.TBPLOT_ITEM_POINT:
                case NativeTBPlotItemType.TBPLOT_ITEM_TUPLE:
                    if (plotItem.DX != null)
                    {
                        for (int i = 0; i < plotItem.DX.Count; i++)
                        {
                            var x = plotItem.DX[i];
                            // A shorter DY list pads the remaining points with NaN so every x
                            // still gets a value.
                            var y = i < plotItem.DY.Count ? plotItem.DY[i] : double.NaN;
                            tryTradeChart.SetValue(shapeName, y, x);

                            if (initShapeRet != null && !string.IsNullOrEmpty(initShapeRet.ColorFlag))
                            {
                                int? color = null;

                                if (null != plotItem.PlotItemStyle)
                                {
                                    if (plotItem.PlotItemStyle.Color.HasValue)
                                    {
                                        color = plotItem.PlotItemStyle.Color.Value.ToArgb();
                                    }
                                }

                                // Writes one color per x into the color column, null when the item
                                // has no color set.
                                tryTradeChart.SetValue(initShapeRet.ColorFlag, color, x);
                            }

                            if (initShapeRet != null && !string.IsNullOrEmpty(initShapeRet.LocatorFlag))
                            {
                                // Locator values beyond the list's length become NaN.
                                var locatorValue = i < plotItem.Locator.Count ? plotItem.Locator[i] : double.NaN;
                                tryTradeChart.SetValue(initShapeRet.LocatorFlag, locatorValue, x);
                            }
                        }
                    }

                    ClearPlot(plotItem, tryTradeChart, shapeName);
                    break;

                case NativeTBPlotItemType.TBPLOT_ITEM_BAR:
                    if (plotItem.NavBar1Data != null)
                    {
                        // Example: shape "B" on layer 2 writes columns "BOPEN2", "BCLOSE2",
                        // "BHIGH2" and "BLOW2"; ClearPlot builds the same names to clear them.
                        var openName = $"{shapeName}OPEN{plotItem.LayerId}";
                        var closeName = $"{shapeName}CLOSE{plotItem.LayerId}";
                        var highName = $"{shapeName}HIGH{plotItem.LayerId}";
                        var lowName = $"{shapeName}LOW{plotItem.LayerId}";
                        for (int i = 0; i < plotItem.NavBar1Data.Count; i++)
                        {
                            var bar = plotItem.NavBar1Data[i];
                            tryTradeChart.SetValue(openName, bar.open, bar.dateTime);
                            tryTradeChart.SetValue(closeName, bar.close, bar.dateTime);
                            tryTradeChart.SetValue(highName, bar.high, bar.dateTime);
                            tryTradeChart.SetValue(lowName, bar.low, bar.dateTime);
                        }
                    }

                    ClearPlot(plotItem, tryTradeChart, shapeName);
                    break;

                case NativeTBPlotItemType.TBPLOT_ITEM_TEXT:
                case NativeTBPlotItemType.TBPLOT_ITEM_ICON:
                    // DX and DY must both be non-empty before any mark is written.
                    if (plotItem.DX.Count > 0 && plotItem.DY.Count > 0)
                    {
                        if (plotItem.Str1DData == null)
                        {
                            // This early return also skips ClearPlot, so no clear range is applied
                            // in this case.
                            return;
                        }

                        // Prepares the shape's column in the default data source as Single before
                        // any marks are written to it.
                        tryTradeChart.DataSource.Default.EnsureCloumns(
                            shapeName, EColumnDataType.Single);

                        // Iteration follows the text list, so DX must hold at least as many
                        // entries as Str1DData.
                        for (int i = 0; i < plotItem.Str1DData.Count; i++)
                        {
                            var x = plotItem.DX[i];
                            var y = i < plotItem.DY.Count ? plotItem.DY[i] : double.NaN;
                            //数据准备
                            var msg = i < plotItem.DY.Count ? plotItem.Str1DData[i] : null;
                            System.Drawing.Color color = System.Drawing.Color.Empty;
                            if (null != plotItem.PlotItemStyle)
                            {
                                if (plotItem.PlotItemStyle.Color.HasValue)
                                {
                                    color = plotItem.PlotItemStyle.Color.Value;
                                }
                            }

                            // A new one-element list per point, so each x carries exactly one mark
                            // from this item.
                            List<ExtensionMarkData> marks = new List<ExtensionMarkData>();

                            ExtensionMarkData mark = new ExtensionMarkData
                            {
                                DealTime = x,
                                Locator = y,
                                IsHAlignCenter = true,
                                IsDrawOver = false,
                                MarkType = plotItem.PlotType == NativeTBPlotItemType.TBPLOT_ITEM_TEXT ? MarkStyle.MARK_STYLE_VALUE : MarkStyle.MARK_STYLE_ICON_EX,
                                TextColor = color
                            };

                            //样式解析前部分已经做初始化操作，此处不仅切分支解析
                            if (plotItem.PlotType == NativeTBPlotItemType.TBPLOT_ITEM_TEXT)
                            {
                                mark.FormatingText = msg;
                            }
                            else
                            {
                                // For icons the text is a key into the icon table, and the y value
                                // is shown as the mark's text.
                                var iconInfo = SysGlobals.GetPlotIconDic(msg);
                                mark.Image = iconInfo.PlotIcon;
                                mark.FormatingText = y.ToString();
                                mark.TipText = iconInfo.PlotIconName;
                                mark.FormatTextType = ExtensionMarkData.DrawTextType.DTT_File;
                            }

                            marks.Add(mark);
                            tryTradeChart.SetValue(shapeName, marks, x);
                        }
                    }

                    ClearPlot(plotItem, tryTradeChart, shapeName);
                    break;

                case NativeTBPlotItemType.TBPLOT_ITEM_TABLE:
                    // Order matters: columns must exist before rows are added, column settings
                    // come after, and the clear is applied last.
                    TableShape ts = tryTradeChart.GetShape(shapeName) as TableShape;
                    AddTableColumns(ts, plotItem);
                    AddTableRows(tryTradeChart, shapeName, ts, plotItem);
                    UpdateColumnInfo(ts, plotItem);
                    ClearPlot(plotItem, tryTradeChart, shapeName);
                    break;
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="plotItem"></param>
        /// <param name="tryTradeChart"></param>
        /// <param name="shapeName"></param>
        private void ClearPlot(WrapTBPlotItem plotItem, TradeChart tryTradeChart, string shapeName)
        {
            switch (plotItem.PlotType)
            {
                case NativeTBPlotItemType.TBPLOT_ITEM_POINT:
                case NativeTBPlotItemType.TBPLOT_ITEM_TUPLE:
                case NativeTBPlotItemType.TBPLOT_ITEM_TEXT:
                case NativeTBPlotItemType.TBPLOT_ITEM_ICON:
                    // Clear-all passes the row index i as the key, while the range branch passes
                    // the x value read from each row.
                    if (!plotItem.ClearData.IsEmpty)
                    {
                        if (plotItem.ClearData.IsClearAll)
                        {
                            //全部清除
                            for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                            {
                                tryTradeChart.SetValue(shapeName, null, i);
                            }
                        }
                        else
                        {
                            //指定区间清除
                            for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                            {
                                var x = tryTradeChart.GetXValue(i);
                                // A missing bound becomes -1, and any negative bound is treated as
                                // open; e.g. X1=100 with no X2 clears every row whose x is at
                                // least 100.
                                var beginX = plotItem.ClearData.X1.HasValue ? plotItem.ClearData.X1.Value : -1d;
                                var endX = plotItem.ClearData.X2.HasValue ? plotItem.ClearData.X2.Value : -1d;
                                if (ClientUtils.DoubleGE(x, beginX) || beginX < 0)
                                {
                                    if (ClientUtils.DoubleLE(x, endX) || endX < 0)
                                    {
                                        //一旦判断在区间内 数据直接被清除
                                        tryTradeChart.SetValue(shapeName, null, x);
                                    }
                                }
                            }
                        }
                    }

                    break;

                case NativeTBPlotItemType.TBPLOT_ITEM_BAR:

                    if (!plotItem.ClearData.IsEmpty)
                    {
                        // Names must match those built in DoTBPlotItem so that the same columns
                        // are cleared.
                        var openName = $"{shapeName}OPEN{plotItem.LayerId}";
                        var closeName = $"{shapeName}CLOSE{plotItem.LayerId}";
                        var highName = $"{shapeName}HIGH{plotItem.LayerId}";
                        var lowName = $"{shapeName}LOW{plotItem.LayerId}";

                        if (plotItem.ClearData.IsClearAll)
                        {
                            //全部清除
                            for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                            {
                                var x = tryTradeChart.GetXValue(i);
                                tryTradeChart.SetValue(openName, null, x);
                                tryTradeChart.SetValue(closeName, null, x);
                                tryTradeChart.SetValue(highName, null, x);
                                tryTradeChart.SetValue(lowName, null, x);
                            }
                        }
                        else
                        {
                            //指定区间清除
                            for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                            {
                                var x = tryTradeChart.GetXValue(i);

                                //只有起始区间与结束区间都有效才清除相关数据
                                if (plotItem.ClearData.X1.HasValue && plotItem.ClearData.X2.HasValue
                                    && ClientUtils.DoubleGE(x, plotItem.ClearData.X1.Value))
                                {
                                    if (ClientUtils.DoubleLE(x, plotItem.ClearData.X2.Value))
                                    {
                                        //一旦判断在区间内 数据直接被清除
                                        tryTradeChart.SetValue(openName, null, x);
                                        tryTradeChart.SetValue(closeName, null, x);
                                        tryTradeChart.SetValue(highName, null, x);
                                        tryTradeChart.SetValue(lowName, null, x);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case NativeTBPlotItemType.TBPLOT_ITEM_TABLE:

                    //表格类型清除优化
                    if (!plotItem.ClearData.IsEmpty)
                    {
                        // For tables the bounds are row indices, truncated toward zero by the int
                        // casts.
                        var startIndex = int.MaxValue;
                        var endIndex = int.MinValue;

                        if (plotItem.ClearData.IsClearAll)
                        {
                            startIndex = 0;
                            endIndex = tryTradeChart.DataSource.Default.RowCount - 1;
                        }
                        else
                        {
                            startIndex = plotItem.ClearData.X1.HasValue ? (int)plotItem.ClearData.X1.Value : 0;
                            // Example: X1=2.7, no X2 and 10 rows give RemoveRow(2, 9).
                            endIndex = plotItem.ClearData.X2.HasValue ? (int)plotItem.ClearData.X2.Value : tryTradeChart.DataSource.Default.RowCount - 1;
                        }

                        // Covers an empty data source, where clear-all gives 0 to -1, and reversed
                        // bounds; nothing is removed.
                        if (startIndex > endIndex)
                        {
                            return;
                        }

                        tryTradeChart.DataSource.Default.RemoveRow(startIndex, endIndex);
                    }

                    break;
            }
        }

        #region Table操作

        /// <summary>
        /// Double and List2D give double, String and List2 give string, and every other type,
        /// List2L included, gives null.
        /// </summary>
        private Type ConvertValueType(NativeTBLDataType dataType)
        {
            Type valueType = null;

            switch (dataType)
            {
                case NativeTBLDataType.Double:
                case NativeTBLDataType.List2D:
                    valueType = typeof(double);
                    break;

                case NativeTBLDataType.String:
                case NativeTBLDataType.List2:
                    valueType = typeof(string);
                    break;
            }

            return valueType;
        }

        private void AddTableTitles(TableShape ts, WrapTBPlotItem plotItem)
        {
            if (plotItem.Titles != null)
            {
                // Title columns take their list position as both data and visible index, so title
                // i shows data column i.
                for (int i = 0; i < plotItem.Titles.Count; i++)
                {
                    var titleName = plotItem.Titles[i];
                    var col = ts.AddTableColunn(titleName, false, -1);
                    if (col != null)
                    {
                        col.ValueType = ConvertValueType(plotItem.DataType);
                        col.DataIndex = i;
                        col.VisibleIndex = i;
                    }
                }
            }

            if (null != plotItem.PlotItemStyle)
            {
                if (plotItem.PlotItemStyle.TitleColor.HasValue)
                {
                    ts.TitleColor = plotItem.PlotItemStyle.TitleColor.Value;
                }
            }
        }

        /// <summary>
        /// 添加表显示的列
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="plotItem"></param>
        private void AddTableColumns(TableShape ts, WrapTBPlotItem plotItem)
        {
            //标题优先
            this.AddTableTitles(ts, plotItem);

            // A named key column replaces the built-in index column; it is reassigned only when it
            // differs from the current key column.
            if (!string.IsNullOrEmpty(plotItem.KeyColumn))
            {
                ts.ShowIndexColumn = false;
                var keyTc = ts.AddTableColunn(plotItem.KeyColumn, true);
                if (keyTc != null && !keyTc.Equals(ts.KeyColumn))
                {
                    ts.KeyColumn = keyTc;
                }
            }

            //存在动态列
            if (plotItem.DynamicColumnInfo.Keys.Count > 0)
            {
                TableColumn keyCol = null;
                // Uses the row value type of the first key the dictionary enumerates.
                var rowValueType = plotItem.DynamicColumnInfo[plotItem.DynamicColumnInfo.Keys.FirstOrDefault()].RowValueType;
                // When the table holds only its index column, that column is replaced by a
                // generated "KeyColumn" key column for the dynamic rows.
                if (ts.ShowIndexColumn && ts.Columns.Count == 1)
                {
                    ts.ShowIndexColumn = false;
                    keyCol = ts.AddTableColunn("KeyColumn", true);
                    ts.KeyColumn = keyCol;
                }

                if (keyCol != null)
                {
                    keyCol.ValueType = ConvertValueType(rowValueType);
                    keyCol.DataIndex = 0;
                    keyCol.VisibleIndex = 0;
                }
            }

            AddAutoColumn(ts, plotItem);

            //添加动态列
            this.AddDynamicColumn(ts, plotItem);
        }

        private void AddAutoColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            // The column count is taken from the first row only; an empty or null data set needs
            // no extra columns.
            var dataSetColCount = 0; //计算数据集的总列数
            switch (plotItem.DataType)
            {
                case NativeTBLDataType.List2:
                    if (plotItem.Str2Data != null && plotItem.Str2Data.Count > 0)
                    {
                        dataSetColCount = plotItem.Str2Data[0].Count;
                    }
                    break;

                case NativeTBLDataType.List2D:
                    if (plotItem.Num2Data != null && plotItem.Num2Data.Count > 0)
                    {
                        dataSetColCount = plotItem.Num2Data[0].Count;
                    }
                    break;

                case NativeTBLDataType.List2L:
                    if (plotItem.Int2Data != null && plotItem.Int2Data.Count > 0)
                    {
                        dataSetColCount = plotItem.Int2Data[0].Count;
                    }
                    break;
            }

            //现有的列数
            var curTableHaveCols = ts.ShowIndexColumn ? ts.Columns.Count - 1 : ts.Columns.Count;
            //需要增加的列数
            if (curTableHaveCols < dataSetColCount)
            {
                var addColCount = dataSetColCount - curTableHaveCols;
                // With no columns the first added column gets data index 0.
                var beginIndex = -1;
                if (ts.Columns.Count > 0)
                {
                    beginIndex = ts.Columns.Max(it => it.DataIndex);
                }

                for (int i = 0; i < addColCount; i++)
                {
                    string autoColName = string.Format("({0})", i + 1);
                    var col = ts.AddTableColunn(autoColName);
                    if (col != null)
                    {
                        col.ValueType = ConvertValueType(plotItem.DataType);
                        // beginIndex is read once before the loop, so columns added in this batch
                        // get successive DataIndex values from max + 1.
                        col.DataIndex = beginIndex + 1 + i;
                        col.VisibleIndex = beginIndex + 1 + i;
                    }
                }
            }
        }

        /// <summary>
        /// 转换数据集数据到表格中
        /// </summary>
        /// <param name="tryTradeChart"></param>
        /// <param name="shapeName"></param>
        /// <param name="plotItem"></param>
        private void AddTableRows(TradeChart tryTradeChart, string shapeName, TableShape ts, WrapTBPlotItem plotItem)
        {
            switch (plotItem.DataType)
            {
                case NativeTBLDataType.List2:
                    // A null list returns from the whole method, so the dynamic column values
                    // below are not stored either.
                    if (plotItem.Str2Data == null)
                        return;

                    for (int i = 0; i < plotItem.Str2Data.Count; i++)
                    {
                        TableDataRow rowInfo = new TableDataRow();

                        rowInfo.UpdateStringListData(plotItem.Str2Data[i]);
                        // The key is re-read each iteration from the data source's current row
                        // count rather than from the loop index.
                        double rowKey = tryTradeChart.DataSource.Default.RowCount;

                        tryTradeChart.SetTableValue(shapeName, rowInfo, rowKey);
                    }
                    break;

                case NativeTBLDataType.List2D:
                    if (plotItem.Num2Data == null)
                        return;

                    for (int i = 0; i < plotItem.Num2Data.Count; i++)
                    {
                        TableDataRow rowInfo = new TableDataRow();
                        rowInfo.UpdateNumericListData(plotItem.Num2Data[i]);
                        double rowKey = tryTradeChart.DataSource.Default.RowCount;
                        tryTradeChart.SetTableValue(shapeName, rowInfo, rowKey);
                    }
                    break;

                case NativeTBLDataType.List2L:
                    if (plotItem.Int2Data == null)
                        return;

                    for (int i = 0; i < plotItem.Int2Data.Count; i++)
                    {
                        TableDataRow rowInfo = new TableDataRow();
                        rowInfo.UpdateIntListData(plotItem.Int2Data[i]);
                        double rowKey = tryTradeChart.DataSource.Default.RowCount;
                        tryTradeChart.SetTableValue(shapeName, rowInfo, rowKey);
                    }
                    break;
            }

            //存储动态信息
            foreach (var colName in plotItem.DynamicColumnInfo.Keys)
            {
                var cachePlotItem = plotItem.DynamicColumnInfo[colName];
                tryTradeChart.SetTableDynamicValue(shapeName, colName, cachePlotItem.DynamicColData, cachePlotItem.DynamicRowData);
            }
        }

        /// <summary>
        /// 更新固定列的位置信息
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="plotItem"></param>
        private void UpdateKeyColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Moves the key column to the front of the visible order. Example with visible indices
            // 0,1,2,3 and the key at 2: the columns at 0 and 1 shift to 1 and 2, and the key takes
            // 0.
            var curKeCol = ts.Columns.Find(it => it.ColumnText == plotItem.KeyColumn);
            if (curKeCol != null)
            {
                var columns = ts.Columns.OrderBy(it => it.VisibleIndex).ToList();
                if (columns.Count > 0)
                {
                    var first = columns.FirstOrDefault();
                    var firstIndex = first.VisibleIndex;
                    for (int i = 0; i < curKeCol.VisibleIndex; i++)
                    {
                        columns[i].VisibleIndex += 1;
                    }

                    curKeCol.VisibleIndex = firstIndex;
                }
            }
        }

        /// <summary>
        /// 添加动态列
        /// </summary>
        /// <param name="plotItem"></param>
        private void AddDynamicColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Only headers not already present as columns are added, so repeating a call does not
            // duplicate dynamic columns.
            foreach (var key in plotItem.DynamicColumnInfo.Keys)
            {
                //如果不存在时添加动态列
                if (ts.Columns.Where(it => it.ColumnText == key).Count() <= 0)
                {
                    var dataIndex = -1;
                    if (ts.Columns.Count > 0)
                    {
                        // The largest data index is read again for each new column, so consecutive
                        // dynamic columns get increasing indices.
                        dataIndex = ts.Columns.Max(it => it.DataIndex);
                    }

                    var column = ts.AddTableColunn(key);
                    if (null != column)
                    {
                        column.ValueType = ConvertValueType(plotItem.DynamicColumnInfo[key].ValueType);
                        column.DataIndex = dataIndex + 1;
                        column.VisibleIndex = dataIndex + 1;

                        //检索原有列信息
                        var colInfo = GetCacheColModel(plotItem.PaintID, plotItem.Legend, key);
                        if (colInfo != null)
                        {
                            #region 列数据更新

                            if (colInfo.Width.HasValue)
                            {
                                column.ColumnWidth = colInfo.Width.Value;
                            }

                            if (colInfo.Precision.HasValue)
                            {
                                column.Precision = colInfo.Precision.Value;
                            }

                            if (colInfo.IsFixed.HasValue)
                            {
                                column.FrozenIndex = colInfo.FrozenIndex;
                                column.Frozen = colInfo.IsFixed.Value;
                            }

                            #endregion 列数据更新
                        }
                    }
                }
            }
        }

        private void UpdateColumnInfo(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Key column reordering runs first; then the item's own column settings, then the
            // cached ones, and pagination last.
            this.UpdateKeyColumn(ts, plotItem);

            foreach (var key in plotItem.ColumnInfo.Keys)
            {
                var column = ts.Columns.Where(it => it.ColumnText == key).ToList();
                UpdateColumn(column.FirstOrDefault(), plotItem.ColumnInfo[key]);
            }

            //保证更新了全部的列
            UpdateAllColumnInfo(ts, plotItem.PaintID, plotItem.Legend);

            if (plotItem.DataPagination.HasValue)
            {
                ts.DataPagination = plotItem.DataPagination.Value;
            }
        }

        private void UpdateColumn(TableColumn col, CacheColModel colInfo)
        {
            // Columns named in the settings but missing from the table are skipped.
            if (null == col)
            {
                return;
            }

            //宽度
            if (colInfo.Width.HasValue)
            {
                col.ColumnWidth = colInfo.Width.Value;
            }

            //精度
            if (colInfo.Precision.HasValue)
            {
                col.Precision = colInfo.Precision.Value;
            }

            // Unlike the other settings, the frozen index is always copied, even when IsFixed is
            // unset.
            col.FrozenIndex = colInfo.FrozenIndex;

            //固定列状态
            if (colInfo.IsFixed.HasValue)
            {
                if (col.Frozen != colInfo.IsFixed.Value)
                {
                    col.Frozen = colInfo.IsFixed.Value;
                }
            }
        }

        /// <summary>
        /// 解决KeyColumn不存在时，此方法的失效问题
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="pid"></param>
        /// <param name="shapeName"></param>
        private void UpdateAllColumnInfo(TableShape ts, long pid, string shapeName)
        {
            // The shape name argument receives the item's legend, the same key GetCacheColModel
            // uses.
            var cachePlotItem = PlotCache.GetCachePlotItem(pid, shapeName);
            if (cachePlotItem == null)
            {
                return;
            }
            foreach (var key in cachePlotItem.ColumnInfo.Keys)
            {
                var column = ts.Columns.Where(it => it.ColumnText == key).ToList();
                UpdateColumn(column.FirstOrDefault(), cachePlotItem.ColumnInfo[key]);
            }
        }

        #endregion Table操作

        #region NativeTbPlot缓存实体检索

        /// <summary>
        /// Returns null when no cached item matches the paint id and legend, or when it has no
        /// settings for that column.
        /// </summary>
        private CacheColModel GetCacheColModel(long pid, string shapeName, string colName)
        {
            CacheColModel model = null;

            var plotItem = this.PlotCache.GetCachePlotItem(pid, shapeName);
            if (plotItem != null && plotItem.ColumnInfo.ContainsKey(colName))
            {
                model = plotItem.ColumnInfo[colName];
            }

            return model;
        }

        #endregion NativeTbPlot缓存实体检索

        #region 表格单元格合并算法

        public void AutoMergeEmptyCells(TableLayoutPanel tablePanel)
        {
            //至少2行2列才进行合并
            if (tablePanel.RowCount < 2 && tablePanel.ColumnCount < 2)
            {
                return;
            }

            // A snapshot of the panel; it goes stale once a span is set, which is why the method
            // restarts itself after each change.
            var tableInfo = GetTableInfo(tablePanel);
            bool combine = false;

            var cellInfos = tableInfo.CellInfos;
            var maxRow = cellInfos.GetUpperBound(0);
            var maxColumn = cellInfos.GetUpperBound(1);

            for (int i = cellInfos.GetLowerBound(0); i <= maxRow; i++)
            {
                for (int j = cellInfos.GetLowerBound(1); j <= maxColumn; j++)
                {
                    // Only visible controls that do not already span cells are merged, so a cell
                    // given a span is not revisited and each restart handles a different control.
                    var cellInfo = cellInfos[i, j];
                    //有控件 并且原本没有跨越其他单元格
                    if (cellInfo.Control != null && cellInfo.ColumnSpan <= 1 && cellInfo.RowSpan <= 1)
                    {
                        // Fills the cell's RowSpan and ColumnSpan in the snapshot; the panel is
                        // changed only for spans above 1.
                        CalcRowColumnSpan(tableInfo.CellInfos, cellInfo);
                        if (cellInfo.ColumnSpan > 1)
                        {
                            tablePanel.SetColumnSpan(cellInfo.Control, cellInfo.ColumnSpan);
                            combine = true;
                        }

                        if (cellInfo.RowSpan > 1)
                        {
                            tablePanel.SetRowSpan(cellInfo.Control, cellInfo.RowSpan);
                            combine = true;
                        }

                        if (combine)
                        {
                            //在修改跨越后，单元格索引位置发生变化，需要重新开始遍历
                            AutoMergeEmptyCells(tablePanel);
                            return;
                        }
                    }
                }
            }
        }

        #region 内部方法

        private TableInfo GetTableInfo(TableLayoutPanel tablePanel, bool getWeight = false)
        {
            // Cells whose control is hidden are recorded as empty, which lets visible neighbours
            // spread into them.
            var tableInfo = new TableInfo(tablePanel.RowCount, tablePanel.ColumnCount);

            for (int i = 0; i < tablePanel.RowCount; i++)
            {
                for (int j = 0; j < tablePanel.ColumnCount; j++)
                {
                    var cellInfo = new CellInfo { Row = i, Column = j };
                    // GetControlFromPosition takes column then row, the reverse of the loop's i, j
                    // order.
                    var control = tablePanel.GetControlFromPosition(j, i);
                    if (control != null && control.Visible)
                    {
                        cellInfo.Control = control;
                        cellInfo.RowSpan = tablePanel.GetRowSpan(control);
                        cellInfo.ColumnSpan = tablePanel.GetColumnSpan(control);
                    }

                    // Weights are read only for layout sizing; the merge pass keeps the default
                    // weight of 1.
                    if (getWeight)
                    {
                        if (control is TradeChart tradeChart)
                        {
                            var cacheItem = PlotCache.GetCachePlotItem(tradeChart.PaintID);

                            //获取权重
                            cellInfo.ColumnWeight = cacheItem?.PlotLayout?.SizeWeightColumn ?? 1;
                            // A cell without a cached layout or a set weight keeps weight 1.
                            cellInfo.RowWeight = cacheItem?.PlotLayout?.SizeWeightRow ?? 1;
                        }
                    }

                    tableInfo.CellInfos[i, j] = cellInfo;
                }
            }

            return tableInfo;
        }

        /// <summary>
        /// 获取最大可跨越行列值
        /// </summary>
        /// <param name="cellInfos"></param>
        /// <param name="cellInfo"></param>
        /// <returns>列跨越值，行跨越值</returns>
        private Tuple<int, int> GetCellMaxSpan(CellInfo[,] cellInfos, CellInfo cellInfo)
        {
            // Counts empty cells to the right and below, each run stopping at the first cell with
            // a control; the returned tuple is (column span, row span).
            var maxRow = cellInfos.GetLength(0);
            var maxColumn = cellInfos.GetUpperBound(cellInfos.Rank - 1) + 1;

            int maxColSpan = 1;
            int maxRowSpan = 1;

            // Example in a 3x3 grid: control at (0,0) with (0,1) and (0,2) empty gives column span
            // 3; a control at (1,0) gives row span 1.
            for (int i = cellInfo.Column + 1; i < maxColumn; i++)
            {
                if (cellInfos[cellInfo.Row, i].Control != null)
                {
                    break;
                }

                maxColSpan++;
            }

            for (int i = cellInfo.Row + 1; i < maxRow; i++)
            {
                if (cellInfos[i, cellInfo.Column].Control != null)
                {
                    break;
                }

                maxRowSpan++;
            }

            return new Tuple<int, int>(maxColSpan, maxRowSpan);
        }

        /// <summary>
        /// 按指定行列跨越合并，如何判断当前指定合并跨越值不合理呢？
        /// 可以简单理解，当前合并行为无法实现两个不同的合并行为，也就是两个不规则的合并行为判断为不合理，此时需要重新计算
        /// 当前合并行为不合理时，一律以行合并优先
        /// </summary>
        /// <param name="cellInfos"></param>
        /// <param name="cellInfo"></param>
        private void CalcRowColumnSpan(CellInfo[,] cellInfos, CellInfo cellInfo)
        {
            var maxSpanInfo = GetCellMaxSpan(cellInfos, cellInfo);
            int maxColSpan = maxSpanInfo.Item1;
            int maxRowSpan = maxSpanInfo.Item2;

            // A local function that copies the current maxima into the cell; it reads the
            // variables, so the reassignments made before its later calls take effect.
            void SetSpan()
            {
                cellInfo.RowSpan = maxRowSpan;
                cellInfo.ColumnSpan = maxColSpan;
            }

            // If the cell cannot grow in one direction, no interior check is needed, and the other
            // direction's maximum is used directly.
            if (maxColSpan < 2 || maxRowSpan < 2)
            {
                SetSpan();
                return;
            }

            int resetRowSpan = 0;
            int resetColumnSpan = 0;
            int shouldResetCellCount = 0;

            //判断能合并的最大列是否合理
            for (int i = cellInfo.Row + 1; i < cellInfo.Row + maxRowSpan; i++)
            {
                for (int j = cellInfo.Column + 1; j < cellInfo.Column + maxColSpan; j++)
                {
                    if (cellInfos[i, j].Control != null)
                    {
                        shouldResetCellCount++;
                        // Example: cell (0,0) with maxima 3 by 3 and a control at (1,1) gives
                        // column span 3 and row span 1, so the merge keeps the full row and drops
                        // the rows that would collide.
                        if (maxColSpan > j - cellInfo.Column)
                        {
                            if (shouldResetCellCount > 1)
                            {
                                resetColumnSpan = j - cellInfo.Column;
                                resetRowSpan = i - cellInfo.Row + 1;
                            }
                            else
                            {
                                resetColumnSpan = maxColSpan;
                                resetRowSpan = i - cellInfo.Row;
                            }
                        }

                        //出错时 以行或列合并优先
                        if (resetRowSpan > 0 && resetColumnSpan > 0)
                        {
                            maxColSpan = resetColumnSpan;
                            maxRowSpan = resetRowSpan;

                            //重置行列跨越
                            SetSpan();
                            return;
                        }
                    }
                }
            }

            // With no control inside the rectangle, the full maximal rectangle is used.
            SetSpan();
        }

        #endregion 内部方法

        #endregion 表格单元格合并算法

        #region 权重算法系列算法

        /// <summary>
        /// 设置布局大小权重
        /// </summary>
        /// <param name="tablePanel"></param>
        public void SetSizeWeight(TableLayoutPanel tablePanel)
        {
            //计算总权重
            var weights = GetTableLayoutCellWeights(tablePanel);
            // Each dictionary holds one weight per row or column, 1 unless a cached layout sets
            // another value.
            Dictionary<int, float> rowWeights = weights.Item1;
            Dictionary<int, float> colWeights = weights.Item2;

            #region 动态修改行列宽度
            // Hidden controls do not count, matching how GetTableInfo treats them.
            bool CheckRowIsEmpty(int row)
            {
                for (int j = 0; j < tablePanel.ColumnCount; j++)
                {
                    var control = tablePanel.GetControlFromPosition(j, row);
                    if (control != null && control.Visible)
                    {
                        return false;
                    }
                }

                return true;
            }

            // Totals include the weights of empty rows, so an empty row still lowers the share of
            // the others even though its height is set to 0.
            var allYWeight = rowWeights.Values.Sum();
            var allXWeight = colWeights.Values.Sum();
            float hPercent = 0;
            for (int i = 0; i < tablePanel.RowCount; i++)
            {
                if (CheckRowIsEmpty(i))
                {
                    //行列都为空 占比为0  才不占空间否则 还是会占一行
                    tablePanel.RowStyles[i].Height = 0;
                    continue;
                }

                // The last row takes what is left of 100. Example: weights 1, 2, 1 sum to 4,
                // giving 25, 50 and then 100-75 = 25.
                if (i == tablePanel.RowCount - 1)
                    tablePanel.RowStyles[i].Height = 100 - hPercent;
                else
                {
                    tablePanel.RowStyles[i].Height = rowWeights[i] / allYWeight * 100;
                    hPercent += tablePanel.RowStyles[i].Height;
                }
            }

            float wPercent = 0;
            for (int i = 0; i < tablePanel.ColumnCount; i++)
            {
                // Columns have no empty check; the last column likewise takes what is left of 100.
                if (i == tablePanel.ColumnCount - 1)
                    tablePanel.ColumnStyles[i].Width = 100 - wPercent;
                else
                {
                    tablePanel.ColumnStyles[i].Width = colWeights[i] / allXWeight * 100;
                    wPercent += tablePanel.ColumnStyles[i].Width;
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取行列指定权重 出现行列合并则取对应的权重之和
        /// </summary>
        /// <param name="tablePanel"></param>
        /// <returns></returns>
        private Tuple<Dictionary<int, float>, Dictionary<int, float>> GetTableLayoutCellWeights(TableLayoutPanel tablePanel)
        {
            // Weights come from the cached layouts of TradeChart controls found in each cell.
            var tableInfo = GetTableInfo(tablePanel, true);
            Dictionary<int, float> rowWeights = new Dictionary<int, float>();
            Dictionary<int, float> colWeights = new Dictionary<int, float>();
            for (int i = 0; i < tablePanel.RowCount; i++)
            {
                for (int j = 0; j < tablePanel.ColumnCount; j++)
                {
                    // Any cell in a row with a weight other than 1 sets that row's weight; a later
                    // cell in the same row overwrites an earlier one, e.g. weights 2 then 3 leave
                    // 3.
                    if (tableInfo.CellInfos[i, j].RowWeight != 1)
                    {
                        rowWeights[i] = (float)tableInfo.CellInfos[i, j].RowWeight;
                    }

                    if (tableInfo.CellInfos[i, j].ColumnWeight != 1)
                    {
                        // Column weights work the same way down each column, with the last
                        // non-default value found winning.
                        colWeights[j] = (float)tableInfo.CellInfos[i, j].ColumnWeight;
                    }
                }

                //行列权重均为默认值1，设置key但是值为1
                if (!rowWeights.ContainsKey(i))
                {
                    rowWeights[i] = 1;
                }
            }

            //行列权重均为默认值1，设置key但是值为1
            for (int j = 0; j < tablePanel.ColumnCount; j++)
            {
                if (!colWeights.ContainsKey(j))
                {
                    colWeights[j] = 1;
                }
            }

            return new Tuple<Dictionary<int, float>, Dictionary<int, float>>(rowWeights, colWeights);
        }

        #endregion 权重算法系列算法

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Clear()
        {
            // Empties both stores that the lookup methods rely on; afterwards GetOverID returns
            // only the base id and GetGroupMainPaintID returns -1 until new data is parsed.
            this.PlotCache.Clear();
            this.ClearGroupPaintID();
        }
        #endregion Method
        #region 内部结构

        /// <summary>
        /// Holds the per-cell snapshot built by GetTableInfo, indexed [row, column].
        /// </summary>
        private class TableInfo
        {
            public TableInfo(int rowCount, int columnCount)
            {
                CellInfos = new CellInfo[rowCount, columnCount];
            }

            public CellInfo[,] CellInfos { get; }
        }

        /// <summary>
        /// Spans stay 0 for empty cells; weights default to 1, which GetTableLayoutCellWeights
        /// treats as unset.
        /// </summary>
        private class CellInfo
        {
            public int Row { get; set; }

            public int Column { get; set; }

            public Control Control { get; set; }

            public int RowSpan { get; set; }

            public int ColumnSpan { get; set; }

            public double RowWeight { get; set; } = 1;

            public double ColumnWeight { get; set; } = 1;
        }

        #endregion 内部结构
    }
}
