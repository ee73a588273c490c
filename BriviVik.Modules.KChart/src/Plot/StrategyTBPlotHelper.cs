/*
 * Turns the plot commands a strategy sends, which are lists of named values grouped per plot item,
 * into WrapTBPlotItem objects, caches them, and hands the batch to ActionPush. DoTBPlotItem later
 * picks a data setter for each cached item by plot type, draws through it, and then applies any
 * clear range to the chart. The second half sizes a TableLayoutPanel of charts: it stretches
 * charts over empty neighbouring cells and turns per-plot size weights into percent row heights
 * and column widths. The cache and the group-to-paint-ID map persist between calls until Clear, so
 * the parsing method must run before GetOverID, GetGroupMainPaintID or the layout weights can find
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 策略显示数据解析类
    /// </summary>
    public class StrategyTBPlotHelper
    {
        /// <summary>
        /// 通用工具条绘制
        /// </summary>
        static readonly string ToolbarCtrlType = "toolbar_ctl_type";
        /// <summary>
        /// Exposes the shared cache. GetOverID and GetTableInfo read items back from it by paint
        /// ID, and the table setter created in DoTBPlotItem receives it too.
        /// </summary>
        public TBPlotItemCache PlotCache { get { return plotCache; } }
        /// <summary>
        /// One cache lives as long as this helper. Every parse call adds to it, and only Clear
        /// empties it.
        /// </summary>
        private TBPlotItemCache plotCache = new TBPlotItemCache();

        /// <summary>
        /// Receives the graph and the batch of items cached during one parse call. The finally
        /// block clears PlotCache.ReadyList as soon as the handler returns, so a handler that needs
        /// the items later should copy them.
        /// </summary>
        public Action<Views.CIndicatorGraph, List<WrapTBPlotItem>> ActionPush;

        /// <summary>
        /// Overwritten by every DoTBPlotItem call, so it holds the chart form from the most recent
        /// draw.
        /// </summary>
        private IKChartFormAction kChart;

        /// <summary>
        /// 叠加绘制
        /// </summary>
        public static readonly string Overried = "$_overried_$";
        /// <summary>
        /// 主覆盖图Paint
        /// </summary>
        public static readonly string MainPaint = "main-paint";
        /// <summary>
        /// GroupId
        /// </summary>
        public static readonly string GroupId = "groupid";
        /// <summary>
        /// 对应PaintID对应的GroupID
        /// </summary>
        private Dictionary<int, List<long>> GroupPaintID { get; set; } = new Dictionary<int, List<long>>();

        /// <summary>
        /// Layout信息Tag
        /// </summary>
        public static readonly string Row = "row";
        /// <summary>
        /// Read as an int by AnalyzeSetLayout. Setting any one of row, column or the two cross-cell
        /// keys is enough to create a layout for the item.
        /// </summary>
        public static readonly string Column = "column";
        /// <summary>
        /// Read as an int like Row. It is passed to TBPlotLayout as its third argument.
        /// </summary>
        public static readonly string CrossCellRow = "crosscell-row";
        /// <summary>
        /// Read as an int and passed to TBPlotLayout as its fourth argument.
        /// </summary>
        public static readonly string CrossCellColumn = "crosscell-column";

        /// <summary>
        /// Read as a double. SetSizeWeight later uses it as the row's share of the panel height,
        /// and 1 stands for the default weight.
        /// </summary>
        public static readonly string SizeWeightRow = "sizeweight-row";
        /// <summary>
        /// Read as a double and used by SetSizeWeight as the column's share of the panel width. A
        /// missing value counts as 1.
        /// </summary>
        public static readonly string SizeWeightColumn = "sizeweight-column";

        /// <summary>
        /// 坐标点
        /// </summary>
        public static readonly string X = "x";
        /// <summary>
        /// Must appear together with X. If only one of the two is present, neither DX nor DY is
        /// filled.
        /// </summary>
        public static readonly string Y = "y";
        /// <summary>
        /// Its content is kept only when it is a List&lt;double&gt;. Any other content type gives a
        /// null Locator.
        /// </summary>
        public static readonly string Locator = "locator";
        /// <summary>
        /// Holds the table column titles and is kept only when it is a List&lt;string&gt;.
        /// </summary>
        public static readonly string TitleX = "x-title";
        /// <summary>
        /// Parsed as an ARGB int in the same way as Color.
        /// </summary>
        public static readonly string TitleColor = "title-color";
        /// <summary>
        /// Key name for the number of grid columns.
        /// </summary>
        public static readonly string GridColumns = "grid-columns";
        /// <summary>
        /// Key name for the number of grid rows.
        /// </summary>
        public static readonly string GridRows = "grid-rows";

        /// <summary>
        /// 表格详情数据
        /// </summary>
        public static readonly string TableTitle = "table-title";
        /// <summary>
        /// Expects "columnName=index". An index of 0, or one that fails to parse, also makes that
        /// column the table's key column.
        /// </summary>
        public static readonly string KeyColumn = "column-index";
        /// <summary>
        /// 列排序
        /// </summary>
        public static readonly string ColumnSort = "column-sort";
        /// <summary>
        /// 动态修改列
        /// </summary>
        public static readonly string ChangeCol = "change-col";
        /// <summary>
        /// 动态修改数据
        /// </summary>
        public static readonly string ChangeData = "change-data";
        /// <summary>
        /// 动态修改行
        /// </summary>
        public static readonly string ChangeRow = "change-row";
        /// <summary>
        /// 修改列宽（注：用来替换UpdatePlot的ColumnWidth）
        /// </summary>
        public static readonly string ColumnWidth = "column-width";
        /// <summary>
        /// 修改字体大小
        /// </summary>
        public static readonly string ColumnFontSize = "column-font-size";
        /// <summary>
        /// 修改列格式
        /// </summary>
        public static readonly string ColumnFormat = "column-format";
        /// <summary>
        /// 修改列精度
        /// </summary>
        public static readonly string ColumnPrecision = "column-precision";
        /// <summary>
        /// 修改表格翻页方式
        /// </summary>
        public static readonly string DataPagination = "data-pagination";
        /// <summary>
        /// 选中行
        /// </summary>
        public static readonly string SelectIndex = "select";
        /// <summary>
        /// 数据类型
        /// </summary>
        public static readonly string Data = "data";

        /// <summary>
        /// 清除数据
        /// </summary>
        public static readonly string ClearBeginX = "clear-begin-x";
        /// <summary>
        /// Like the other clear keys, it is parsed as a double. A value that fails to parse is
        /// stored as 0.
        /// </summary>
        public static readonly string ClearEndX = "clear-end-x";
        /// <summary>
        /// Start of the clear range on the Y axis.
        /// </summary>
        public static readonly string ClearBeginY = "clear-begin-y";
        /// <summary>
        /// End of the clear range on the Y axis.
        /// </summary>
        public static readonly string ClearEndY = "clear-end-y";

        /// <summary>
        /// The value is lower-cased before it is matched against the XFormat* tokens.
        /// </summary>
        public static readonly string XFormat = "x-format";
        /// <summary>
        /// Maps to XScaleType.Date for axis formats. It has no meaning for column formats.
        /// </summary>
        public const string XFormatTime = "time";
        /// <summary>
        /// Maps to XScaleType.Number on an axis and to EFormatType.Number for a column format.
        /// </summary>
        public const string XFormatNumber = "numeric";
        /// <summary>
        /// Also maps to XScaleType.Number on an axis, but to EFormatType.NumberS for a column
        /// format.
        /// </summary>
        public const string XFormatNumberS = "numeric_s";
        /// <summary>
        /// Parsed like XFormat. When it is absent, YType is left untouched, whereas XType is set to
        /// Unkown.
        /// </summary>
        public static readonly string YFormat = "y-format";
        /// <summary>
        /// Parsed as a 32-bit ARGB int for Color.FromArgb. For example, -16777216 (0xFF000000)
        /// gives opaque black, while 255 gives blue with alpha 0, which is fully transparent.
        /// </summary>
        public static readonly string Color = "color";
        /// <summary>
        /// Clamped to the range 1 to 100 and then raised by 5, so the stored size is always between
        /// 6 and 105.
        /// </summary>
        public static readonly string FontSize = "font-size";

        /// <summary>
        /// 鼠标提示
        /// </summary>
        public static readonly string Tooltip = "tooltips";

        /// <summary>
        /// 绘制K线
        /// </summary>
        public static readonly string Style = "style";
        /// <summary>
        /// Parsed as an int line width. A value that does not parse leaves the style's width
        /// unchanged.
        /// </summary>
        public static readonly string Width = "width";

        /// <summary>
        /// Parsed as the name or number of a NativeLineType, with case counting. Values with no
        /// mapping fall back to Hide.
        /// </summary>
        public static readonly string LineType = "line-type";
        /// <summary>
        /// Only the exact strings "interval" and "series" have an effect.
        /// </summary>
        public static readonly string LineDisplay = "line-display";

        /// <summary>
        /// The value is either a plain number or a number followed by "%". See AnalysisOcInfo.
        /// </summary>
        public static readonly string OcMarginButtom = "margin-bottom";
        /// <summary>
        /// Parsed the same way as the bottom margin.
        /// </summary>
        public static readonly string OcMarginTop = "margin-top";

        /// <summary>
        /// A margin string containing this sign is read as a percentage and divided by 100.
        /// </summary>
        public static readonly string PercentTag = "%";

        /// <summary>
        /// 图形显示状态
        /// </summary>
        public static readonly string Hide = "hide";
        /// <summary>
        /// When an item carrying "hide" has this legend, it targets a whole paint, identified by
        /// its paint ID.
        /// </summary>
        public static readonly string HidePaintID = "$_paint_$";
        /// <summary>
        /// This legend targets the K-line of a paint, also identified by its paint ID.
        /// </summary>
        public static readonly string HideKline = "$_kline_$";
        /// <summary>
        /// This legend targets a data source, identified by dataSourceId rather than by paint ID.
        /// </summary>
        public static readonly string HideDataSource = "$_datasource_paint_$";

        /// <summary>
        /// Read only for menu and button items, as the name of the event they raise.
        /// </summary>
        public static readonly string EventName = "$_event_name_$";

        /// <summary>
        /// 处理lua层传入的绘图数据，保存至泛型对象PlotItem
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        /// <param name="strategyTBPlot"></param>
        public void AnalySisStrategyTBPlotData(Views.CIndicatorGraph cIndicatorGraph, StrategyTBPlot strategyTBPlot)
        {
            // Any exception thrown while parsing is logged and swallowed. One bad item therefore
            // stops the rest of the batch, and ActionPush is not called for that batch.
            try
            {
                // The plot items are grouped by strategy name, and only the list for the current
                // strategy is processed.
                List<NativeTBPlotItem> allPlots = null;

                // 取得当前策略的数据
                if (strategyTBPlot.PlotItems.ContainsKey(strategyTBPlot.StrategyName))
                    allPlots = strategyTBPlot.PlotItems[strategyTBPlot.StrategyName];

                // Returning here still runs the finally block, so the ready list is emptied even
                // when the strategy has nothing to draw.
                if (allPlots == null)
                    return;   // 当前策略无策略数据

                // Each native item becomes a new wrapper. The parsers below each look up their own
                // key by name, and where a name appears more than once, the first entry wins.
                foreach (var plotItem in allPlots)
                {
                    // A fresh wrapper per item means collections such as ColumnInfo and Tooltip
                    // start out empty for each item.
                    WrapTBPlotItem wrapPlotItem = new WrapTBPlotItem();
                    wrapPlotItem.PlotType = plotItem.nType;
                    wrapPlotItem.IsFigure = plotItem.figure;
                    // The paint ID identifies the plot. GetOverID, GetGroupMainPaintID and
                    // GetTableInfo all look plots up by this ID later.
                    wrapPlotItem.PaintID = plotItem.key.paintId;
                    wrapPlotItem.Legend = plotItem.key.legend;
                    // Seq holds the key's dataSourceId.
                    wrapPlotItem.Seq = plotItem.key.dataSourceId;
                    // LayerId ends up in the K-line series names that ClearPlot builds, such as
                    // shapeName + "OPEN" + LayerId.
                    wrapPlotItem.LayerId = strategyTBPlot.LayerIndex;

                    // 基础数据
                    AnalyControlType(wrapPlotItem, plotItem);
                    // This comes after PaintID is set above, because AnalyGroupID registers that
                    // ID under the item's group.
                    AnalyOverried(wrapPlotItem, plotItem);
                    AnalyGroupID(wrapPlotItem, plotItem);
                    AnalyzeSetLayout(wrapPlotItem, plotItem);
                    AnalyShowStatus(wrapPlotItem, plotItem);
                    AnalyScaleType(wrapPlotItem, plotItem);
                    AnalyEvent(ref wrapPlotItem, plotItem);


                    // 以下数据解析按照绘制类型处理，存在重复引用
                    // X轴数据特殊处理 
                    var nxItem = plotItem.item.Where(it => it.name == X).FirstOrDefault();
                    var nyItem = plotItem.item.Where(it => it.name == Y).FirstOrDefault();
                    if (nxItem != null && nyItem != null)
                    {
                        List<double> dx = nxItem.content as List<double>;
                        List<double> dy = nyItem.content as List<double>;

                        wrapPlotItem.DX = dx;
                        wrapPlotItem.DY = dy;
                    }

                    // 定位数据
                    var LocatorItem = plotItem.item.Where(it => it.name == Locator).FirstOrDefault();
                    if (LocatorItem != null)
                    {
                        List<double> dLocatorItem = LocatorItem.content as List<double>;

                        wrapPlotItem.Locator = dLocatorItem;
                    }

                    // These parsers write only the fields whose keys are present. Anything absent
                    // keeps the wrapper's default.
                    AnalyOverriedCoordinateInfo(wrapPlotItem, plotItem);
                    AnalyColor(wrapPlotItem, plotItem);
                    AnalyFontSize(wrapPlotItem, plotItem);
                    AnalyTooltip(wrapPlotItem, plotItem);

                    AnalyStyle(wrapPlotItem, plotItem);
                    AnalyLineType(wrapPlotItem, plotItem);

                    // 表格
                    AnalyTableData(wrapPlotItem, plotItem);
                    // 取消
                    AnalyClearData(wrapPlotItem, plotItem);
                    // 数据
                    AnalyData(ref wrapPlotItem, plotItem);
                    // 选中行数据分析
                    AnalysisSelectIndex(wrapPlotItem, plotItem);

                    // Adds the finished wrapper to the cache under the indicator's code. The
                    // ReadyList passed to ActionPush below is read from the same cache.
                    PlotCache.AddCachePlotItem(wrapPlotItem, cIndicatorGraph.Indicatorinfo.Code);
                }

                //Action调用
                ActionPush?.Invoke(cIndicatorGraph, PlotCache.ReadyList);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.ToString());
            }
            finally
            {
                // Runs whether parsing succeeded, failed or returned early, so the next batch
                // starts with an empty ready list.
                PlotCache.ReadyList.Clear();
            }
        }

        /// <summary>
        /// 解析控件类型
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyControlType(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Reads the toolbar control type. The content is turned into a string and converted by
            // ConvertToPlotCtronlType.
            NativeTBPlotData tableTitle = plotItem.item.Find(it => it.name == ToolbarCtrlType);
            if (tableTitle != null && tableTitle.content != null)
            {
                // Null content is skipped by the check above, so ControlType keeps its default.
                wrapTBPlotItem.ControlType = tableTitle.content.ToString().ConvertToPlotCtronlType();
            }

        }

        /// <summary>
        /// 解析叠加图
        /// </summary>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyOverried(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Only items whose legend is the overlay marker take part in overlays. All other items
            // leave OverridePlotDic untouched.
            if (plotItem.key.legend != Overried)
                return;

            var mpItem = plotItem.item.Find(it => it.name == MainPaint);
            if (mpItem != null)
            {
                // Convert.ToInt64 throws on content that is not numeric. The outer try then
                // catches it, and the whole batch ends without being pushed.
                var paintId = Convert.ToInt64(mpItem.content);
                // Adding the same main paint ID twice is ignored, so the list holds each ID only
                // once.
                if (!wrapTBPlotItem.OverridePlotDic.Contains(paintId))
                {
                    wrapTBPlotItem.OverridePlotDic.Add(paintId);
                }
            }
        }

        /// <summary>
        /// 解析GroupId 
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyGroupID(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Records which paint IDs belong to each group. The map survives across parse calls
            // until ClearGroupPaintID runs.
            var gpItem = plotItem.item.FirstOrDefault(it => it.name == GroupId);
            if (gpItem != null)
            {
                int gId = 0;
                // Content that does not parse as an int leaves GroupID unset and registers
                // nothing.
                if (int.TryParse(gpItem.content.ToString(), out gId))
                {
                    wrapTBPlotItem.GroupID = gId;
                    if (!GroupPaintID.ContainsKey(gId))
                    {
                        // The first paint ID registered for a group becomes its main paint. For
                        // example, group 2 receiving paints 10 and then 11 stores [10, 11], and
                        // GetGroupMainPaintID(2) returns 10.
                        GroupPaintID[gId] = new List<long>() { wrapTBPlotItem.PaintID };
                    }
                    else
                    {
                        var paintIDList = GroupPaintID[gId];
                        // A paint ID is added to a group only once, even if the same item is
                        // parsed in several batches.
                        if (!paintIDList.Contains(wrapTBPlotItem.PaintID))
                        {
                            paintIDList.Add(wrapTBPlotItem.PaintID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析布局
        /// </summary>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyzeSetLayout(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Values are converted with Convert.ToInt32, which rounds half to even when the
            // content is a double. For example, 2.5 becomes 2 and 3.5 becomes 4.
            var row = AnalyzeIntContent(plotItem, Row);
            var column = AnalyzeIntContent(plotItem, Column);
            var crossRow = AnalyzeIntContent(plotItem, CrossCellRow);
            var crossCol = AnalyzeIntContent(plotItem, CrossCellColumn);

            var sizeWeightRow = AnalyzeDoubleContent(plotItem, SizeWeightRow);
            var sizeWeightCol = AnalyzeDoubleContent(plotItem, SizeWeightColumn);
            // The size weights alone do not create a layout. Without a row, column or cross-cell
            // value, SizeWeightRow and SizeWeightColumn are dropped.
            if (row.HasValue || column.HasValue || crossRow.HasValue || crossCol.HasValue)
            {
                wrapTBPlotItem.PlotLayout = new TBPlotLayout(row, column, crossRow, crossCol);
                wrapTBPlotItem.PlotLayout.SizeWeightRow = sizeWeightRow;
                wrapTBPlotItem.PlotLayout.SizeWeightColumn = sizeWeightCol;
            }
        }

        /// <summary>
        /// Returns null when the key is absent or its content is null. Content that cannot be
        /// converted throws.
        /// </summary>
        private int? AnalyzeIntContent(NativeTBPlotItem plotItem, string dataName)
        {
            var nData = plotItem.item.FirstOrDefault(it => it.name == dataName);
            if (nData != null && nData.content != null)
            {
                return Convert.ToInt32(nData.content);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the key is absent or its content is null. Content that cannot be
        /// converted to a double throws.
        /// </summary>
        private double? AnalyzeDoubleContent(NativeTBPlotItem plotItem, string dataName)
        {
            var nData = plotItem.item.FirstOrDefault(it => it.name == dataName);
            if (nData != null && nData.content != null)
            {
                return Convert.ToDouble(nData.content);
            }
            return null;
        }

        /// <summary>
        /// 解析显示状态指标
        /// </summary>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyShowStatus(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // The status info is created only when a "hide" key exists. The legend then decides
            // which kind of target it addresses.
            var hideItem = plotItem.item.Where(it => it.name == Hide)?.FirstOrDefault();
            if (hideItem != null)
            {
                TBPlotShowStatusInfo tbPlotHideInfo = new TBPlotShowStatusInfo();
                if (plotItem.key.legend == HidePaintID)
                {
                    tbPlotHideInfo.ShowStatusType = TBPlotShowStatusType.Paint;
                    // The target is stored as text so that all four kinds share one Legend field.
                    tbPlotHideInfo.Legend = plotItem.key.paintId.ToString();
                }
                else if (plotItem.key.legend == HideDataSource)
                {
                    tbPlotHideInfo.ShowStatusType = TBPlotShowStatusType.DataSource;
                    tbPlotHideInfo.Legend = plotItem.key.dataSourceId.ToString();
                }
                else if (plotItem.key.legend == HideKline)
                {
                    tbPlotHideInfo.ShowStatusType = TBPlotShowStatusType.Kline;
                    tbPlotHideInfo.Legend = plotItem.key.paintId.ToString();
                }
                else
                {
                    // Any other legend is treated as the name of a single shape.
                    tbPlotHideInfo.ShowStatusType = TBPlotShowStatusType.Shape;
                    // 解析图形Name
                    tbPlotHideInfo.Legend = plotItem.key.legend;
                }
                bool isHide = false;
                // bool.TryParse ignores case, so "True" and "false" are both accepted. Other text
                // leaves IsHide at the info object's default.
                if (hideItem.content != null && bool.TryParse(hideItem.content.ToString(), out isHide))
                    tbPlotHideInfo.IsHide = isHide;
                wrapTBPlotItem.PlotShowStatusInfo = tbPlotHideInfo;
            }
        }

        /// <summary>
        /// 解析指标缩放类型(数据驱动绘图)
        /// </summary>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        private void AnalyScaleType(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // When the x-format key is absent, XType is set to Unkown. When the key is present but
            // its content is null, XType keeps its previous value.
            var nxFormat = plotItem.item.Where(it => it.name == XFormat)?.FirstOrDefault();
            if (nxFormat != null)
            {
                // string.Format turns null into an empty string. This keeps ToLower from failing,
                // though null content is still skipped just below.
                var xFormatContent = string.Format("{0}", nxFormat.content).ToLower();
                if (nxFormat.content != null)
                {
                    // For example, "TIME" is lowered to "time" and becomes XScaleType.Date.
                    wrapTBPlotItem.XType = GetScaleType(xFormatContent);
                }
            }
            else
            {
                wrapTBPlotItem.XType = XScaleType.Unkown;
            }
            var nyFormat = plotItem.item.Where(it => it.name == YFormat)?.FirstOrDefault();
            if (nyFormat != null)
            {
                var yFormatContent = string.Format("{0}", nyFormat.content).ToLower();
                if (nyFormat.content != null)
                {
                    wrapTBPlotItem.YType = GetScaleType(yFormatContent);
                }
            }
        }

        /// <summary>
        /// Every case overwrites the initial Number. "time" maps to Date, both "numeric" and
        /// "numeric_s" map to Number, and anything else maps to Unkown.
        /// </summary>
        private XScaleType GetScaleType(string format)
        {
            XScaleType type = XScaleType.Number;
            switch (format)
            {
                case XFormatTime:
                    type = XScaleType.Date;
                    break;
                case XFormatNumber:
                    type = XScaleType.Number;
                    break;
                case XFormatNumberS:
                    type = XScaleType.Number;
                    break;
                default:
                    type = XScaleType.Unkown;
                    break;
            }
            return type;
        }

        /// <summary>
        /// 解析Kline坐标系信息
        /// </summary>
        private void AnalyOverriedCoordinateInfo(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var bottomItem = plotItem.item.Where(it => it.name == OcMarginButtom)?.FirstOrDefault();
            var topItem = plotItem.item.Where(it => it.name == OcMarginTop)?.FirstOrDefault();

            // This single value is passed by ref to both margin calls. AnalysisOcInfo writes to it
            // only when a number parses.
            float? value = null;
            if (bottomItem != null)
            {
                OverriedCoordinateType ocType = OverriedCoordinateType.Percent;
                // For example, "25%" gives the type Percent and the value 0.25, and "30" gives the
                // type Value and the value 30.
                AnalysisOcInfo(bottomItem, ref ocType, ref value);
                wrapTBPlotItem.BottomOcType = ocType;
                wrapTBPlotItem.MaringinBottom = value;
            }

            if (topItem != null)
            {
                OverriedCoordinateType ocType = OverriedCoordinateType.Percent;
                AnalysisOcInfo(topItem, ref ocType, ref value);
                wrapTBPlotItem.TopOcType = ocType;
                wrapTBPlotItem.MaringinTop = value;
            }
        }

        /// <summary>
        /// 解析绘图颜色信息
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyColor(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nColor = plotItem.item.Where(it => it.name == Color)?.FirstOrDefault();
            if (nColor != null)
            {
                // Content that does not parse as an int leaves the style's color unchanged.
                int color = -1;
                if (nColor.content != null && int.TryParse(nColor.content.ToString(), out color))
                    wrapTBPlotItem.PlotItemStyle.Color = System.Drawing.Color.FromArgb(color);
            }
        }

        private void AnalyFontSize(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nFontSize = plotItem.item.Where(it => it.name == FontSize)?.FirstOrDefault();
            // Clamps the size to the range 1 to 100 and then adds 5. For example, 12 becomes 17,
            // 0.5 becomes 6, and 200 becomes 105.
            Func<float, float> ConstraintFontSize = (orgFontSize) => 
            {
                float fontSize = orgFontSize;
                // 字体大小范围限制
                if (fontSize < 1)
                {
                    fontSize = 1;
                }
                else if (fontSize > 100)
                {
                    fontSize = 100;
                }
                // 加大放大倍数
                fontSize += 5;

                return fontSize;
            };

            if (nFontSize != null)
            {
                float nFont = 0f;
                // float.TryParse uses the current culture, so how decimal separators are accepted
                // depends on the machine settings.
                if (nFontSize.content != null && float.TryParse(nFontSize.content.ToString(), out nFont))
                {
                    wrapTBPlotItem.PlotItemStyle.FontSize = ConstraintFontSize(nFont);
                }
            }
        }

        /// <summary>
        /// 解析鼠标悬停提示信息
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyTooltip(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nTooltip = plotItem.item.Where(it => it.name == Tooltip)?.FirstOrDefault();
            if (nTooltip != null)
            {
                string content = string.Empty;
                // A single string adds one tooltip line, and a string array adds one line per
                // element. Content of any other data type is ignored.
                switch (nTooltip.type)
                {
                    case NativeTBLDataType.DataType_String:
                        content = string.Format("{0}", nTooltip.content);
                        wrapTBPlotItem.Tooltip.Add(content);
                        break;
                    case NativeTBLDataType.DataType_StringArray:
                        var list = nTooltip.content as List<string>;
                        if (list != null && list.Count > 0)
                        {
                            foreach (string item in list)
                            {
                                // A null element becomes an empty line, so the tooltip keeps one
                                // line per array entry.
                                content = item ?? "";
                                wrapTBPlotItem.Tooltip.Add(content);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 解析Kline格式信息
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyStyle(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // The same style text is read twice: once as a K-line style and once as an
            // ETacticsLineStyle name.
            var nstyle = plotItem.item.Where(it => it.name == Style)?.FirstOrDefault();
            if (nstyle != null)
            {
                if (nstyle.content != null)
                {
                    var klineType = EKLineType.Candel;
                    // Matching ignores case. Text that matches no K-line style still sets
                    // KlineStyle, falling back to Candel.
                    switch (nstyle.content.ToString().ToLower())
                    {
                        case "candel":
                            klineType = EKLineType.Candel;
                            break;
                        case "hollow":
                            klineType = EKLineType.Hollow;
                            break;
                        case "amer":
                            klineType = EKLineType.Amer;
                            break;
                        case "close":
                            klineType = EKLineType.Close;
                            break;
                    }
                    wrapTBPlotItem.PlotItemStyle.KlineStyle = klineType;
                }
                ETacticsLineStyle eLineStyle = ETacticsLineStyle.LineType_Solid;
                // Enum.TryParse here is case-sensitive and also accepts numeric strings, so text
                // such as "7" parses even when 7 is not a defined member.
                if (nstyle.content != null && Enum.TryParse(nstyle.content.ToString(), out eLineStyle))
                    wrapTBPlotItem.PlotItemStyle.Style = eLineStyle;
            }
        }

        /// <summary>
        /// 解析线条格式
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyLineType(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nLineType = plotItem.item.Where(it => it.name == LineType)?.FirstOrDefault();
            if (nLineType != null)
            {
                NativeLineType lineTyep = NativeLineType.ELineType_Hide;
                // The name must match a NativeLineType member exactly. A numeric string parses as
                // well, and any value outside the four mapped cases becomes Hide.
                if (nLineType.content != null && Enum.TryParse<NativeLineType>(nLineType.content.ToString(), out lineTyep))
                {
                    switch (lineTyep)
                    {
                        case NativeLineType.ELineType_Line:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.Line;
                            break;
                        case NativeLineType.ELineType_Hide:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.Hide;
                            break;
                        case NativeLineType.Segmented:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.Segmented;
                            break;
                        case NativeLineType.ELineType_Dot:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.Point;
                            break;
                        default:
                            wrapTBPlotItem.PlotItemStyle.LineType = ETacticsLineType.Hide;
                            break;
                    }
                }
            }

            var nlineDisplay = plotItem.item.Where(it => it.name == LineDisplay)?.FirstOrDefault();
            if (nlineDisplay != null)
            {
                if (nlineDisplay.content != null)
                    switch (nlineDisplay.content.ToString())
                    {
                        case "interval":
                            wrapTBPlotItem.PlotItemStyle.LineDisplay = ELineDisplay.Interval;
                            break;
                        case "series":
                            wrapTBPlotItem.PlotItemStyle.LineDisplay = ELineDisplay.Series;
                            break;
                    }
            }

            var nlineStyle = plotItem.item.Where(it => it.name == Width)?.FirstOrDefault();
            if (nlineStyle != null)
            {
                int lineWidth = -1;
                // The -1 start value is overwritten whatever happens, because the width is
                // assigned only when parsing succeeds.
                if (nlineStyle.content != null && int.TryParse(nlineStyle.content.ToString(), out lineWidth))
                    wrapTBPlotItem.PlotItemStyle.Width = lineWidth;
            }
        }

        /// <summary>
        /// 解析表格标题信息
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyTableData(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // 表格标题-列
            var nTitles = plotItem.item.Where(it => it.name == TitleX)?.FirstOrDefault();
            // When the key is present, Titles is overwritten. Content that is not a List<string>
            // sets it to null.
            if (nTitles != null)
            {
                var titles = nTitles.content as List<string>;
                wrapTBPlotItem.Titles = titles;
            }

            // 标题颜色
            var nTitleColor = plotItem.item.Where(it => it.name == TitleColor)?.FirstOrDefault();
            if (nTitleColor != null)
            {
                int titleColor = -1;
                // Parsed as an ARGB int in the same way as the plot color.
                if (nTitleColor.content != null && int.TryParse(nTitleColor.content.ToString(), out titleColor))
                    wrapTBPlotItem.PlotItemStyle.TitleColor = System.Drawing.Color.FromArgb(titleColor);
            }

            // Each of these column parsers creates the CacheColModel for a column on first use and
            // updates it afterwards, so their order does not matter for which fields are set.
            AnalysisColumnSort(wrapTBPlotItem, plotItem);
            AnalysisTableTitle(wrapTBPlotItem, plotItem);
            AnalysisFixedCol(wrapTBPlotItem, plotItem);
            AnalysisDynamicCol(wrapTBPlotItem, plotItem);
            AnalysisColWidth(wrapTBPlotItem, plotItem);
            AnalysisColFontSize(wrapTBPlotItem, plotItem);
            AnalysisColFormat(wrapTBPlotItem, plotItem);
            AnalysisColPrecision(wrapTBPlotItem, plotItem);
            AnalysisDataPagination(wrapTBPlotItem, plotItem);
        }

        /// <summary>
        /// Expects "columnName=order". For example, "Price=desc" sets ColumnInfo["Price"].SortOrder
        /// to "desc". The parts are not trimmed, and anything after a second "=" is ignored.
        /// </summary>
        private void AnalysisColumnSort(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nColumnSort = plotItem.item.Where(it => it.name == ColumnSort)?.FirstOrDefault();
            if (nColumnSort != null && nColumnSort.content != null)
            {
                // Only string content is used. Other content types give null and are skipped.
                var strData = nColumnSort.content as string;
                if (!string.IsNullOrEmpty(strData))
                {
                    var dats = strData.Split('=');
                    if (dats.Length > 1)
                    {
                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(dats[0]))
                        {
                            var item = new CacheColModel { SortOrder = dats[1] };
                            wrapTBPlotItem.ColumnInfo.Add(dats[0], item);
                        }
                        else
                        {
                            wrapTBPlotItem.ColumnInfo[dats[0]].SortOrder = dats[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty title is ignored, so an earlier title on the wrapper stays in place.
        /// </summary>
        private void AnalysisTableTitle(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nTableTitle = plotItem.item.Where(it => it.name == TableTitle)?.FirstOrDefault();
            if (nTableTitle != null)
            {
                var strTableTitle = nTableTitle.content as string;
                if (!string.IsNullOrEmpty(strTableTitle))
                {
                    wrapTBPlotItem.TableTitle = strTableTitle;
                }
            }
        }

        /// <summary>
        /// For example, "Price=2" sets VisibleIndex to 2. "Price=0" also makes Price the key
        /// column.
        /// </summary>
        private void AnalysisFixedCol(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nkeyColumn = plotItem.item.Where(it => it.name == KeyColumn)?.FirstOrDefault();
            if (nkeyColumn != null)
            {
                var keyCol = nkeyColumn.content as string;
                // The column name is not trimmed, while the index is trimmed before parsing.
                var keyColItems = keyCol.Split('=');

                if (keyColItems.Count() > 1)
                {
                    string colName = keyColItems[0];

                    int index = 0;
                    // When parsing fails, TryParse leaves index at 0. For example, "Price=abc"
                    // still makes Price the key column.
                    int.TryParse(keyColItems[1].Trim(), out index);

                    // 0表示排序键
                    if (index == 0)
                    {
                        wrapTBPlotItem.KeyColumn = colName;
                    }

                    if (!wrapTBPlotItem.ColumnInfo.ContainsKey(colName))
                    {
                        var item = new CacheColModel { VisibleIndex = index };
                        wrapTBPlotItem.ColumnInfo.Add(colName, item);
                    }
                    else
                    {
                        wrapTBPlotItem.ColumnInfo[colName].VisibleIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// 解析取消
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalyClearData(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Each bound is written only when its key is present, so absent bounds stay unset.
            // ClearPlot reads those as open ends.
            var nclearBeginX = plotItem.item.Where(it => it.name == ClearBeginX)?.FirstOrDefault();
            double value = 0;
            if (nclearBeginX != null && nclearBeginX.content != null)
            {
                // If parsing fails, TryParse sets value to 0, so text that is not a number becomes
                // a bound of 0 rather than being skipped.
                double.TryParse(nclearBeginX.content.ToString(), out value);
                wrapTBPlotItem.ClearData.X1 = value;
            }
            var nclearBeginY = plotItem.item.Where(it => it.name == ClearBeginY)?.FirstOrDefault();
            if (nclearBeginY != null && nclearBeginY.content != null)
            {
                double.TryParse(nclearBeginY.content.ToString(), out value);
                wrapTBPlotItem.ClearData.Y1 = value;
            }
            var nclearEndX = plotItem.item.Where(it => it.name == ClearEndX)?.FirstOrDefault();
            if (nclearEndX != null && nclearEndX.content != null)
            {
                double.TryParse(nclearEndX.content.ToString(), out value);
                wrapTBPlotItem.ClearData.X2 = value;
            }
            var nclearEndY = plotItem.item.Where(it => it.name == ClearEndY)?.FirstOrDefault();
            if (nclearEndY != null && nclearEndY.content != null)
            {
                double.TryParse(nclearEndY.content.ToString(), out value);
                wrapTBPlotItem.ClearData.Y2 = value;
            }

        }

        /// <summary>
        /// 动态表格参数
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalysisDynamicCol(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // A dynamic change is recorded only when change-col names a non-empty column. The data
            // and row parts are optional.
            var nchangeCol = plotItem.item.Where(it => it.name == ChangeCol)?.FirstOrDefault();
            if (nchangeCol != null)
            {
                string strChangeCol = string.Empty;
                object colData = null;
                object rowData = null;
                // When no change-row key is present, the row type stays DataType_Void and the row
                // data stays null.
                NativeTBLDataType rowType = NativeTBLDataType.DataType_Void;


                strChangeCol = nchangeCol.content as string;

                var nchangeData = plotItem.item.Where(it => it.name == ChangeData)?.FirstOrDefault();
                if (nchangeData != null)
                {
                    colData = nchangeData.content;
                }

                var nChangeRow = plotItem.item.Where(it => it.name == ChangeRow)?.FirstOrDefault();
                if (nChangeRow != null)
                {
                    rowData = nChangeRow.content;
                    rowType = nChangeRow.type;
                }

                if (!string.IsNullOrEmpty(strChangeCol))
                {
                    DynamicColumnModel item = new DynamicColumnModel()
                    {
                        RowValueType = rowType,
                        ValueType = nchangeData?.type ?? NativeTBLDataType.DataType_Void,
                        DynamicRowData = rowData,
                        DynamicColData = colData,
                    };

                    // The column name is the dictionary key, and each wrapper is new, so a single
                    // item records one change per column.
                    wrapTBPlotItem.DynamicColumnInfo.Add(strChangeCol, item);
                }
            }
        }

        /// <summary>
        /// 解析列宽
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisColWidth(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Expects "columnName=width". For example, "Price=120" sets the Price column's width
            // to 120.
            var nColWidth = plotItem.item.Where(it => it.name == ColumnWidth)?.FirstOrDefault();
            if (nColWidth != null)
            {
                var strData = nColWidth.content as string;
                if (!string.IsNullOrEmpty(strData))
                {
                    var dats = strData.Split('=');
                    if (dats.Length > 1)
                    {
                        int width = -1;
                        // When parsing fails, TryParse sets width to 0, so the -1 start value is
                        // never stored.
                        int.TryParse(dats[1], out width);

                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(dats[0]))
                        {
                            var item = new CacheColModel { Width = width };
                            wrapTBPlotItem.ColumnInfo.Add(dats[0], item);
                        }
                        else
                        {
                            wrapTBPlotItem.ColumnInfo[dats[0]].Width = width;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析列字体
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalysisColFontSize(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Expects "columnName=size". The size is stored as given, without the clamping and +5
            // applied to plot fonts.
            var nColFontSize = plotItem.item.Where(it => it.name == ColumnFontSize)?.FirstOrDefault();
            if (nColFontSize != null)
            {
                var strData = nColFontSize.content as string;
                if (!string.IsNullOrEmpty(strData))
                {
                    var dats = strData.Split('=');
                    if (dats.Length > 1)
                    {
                        int fontSize = -1;
                        // A size that does not parse is stored as 0, because TryParse overwrites
                        // the -1 start value.
                        int.TryParse(dats[1], out fontSize);

                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(dats[0]))
                        {
                            var item = new CacheColModel { FontSize = fontSize };
                            wrapTBPlotItem.ColumnInfo.Add(dats[0], item);
                        }
                        else
                        {
                            wrapTBPlotItem.ColumnInfo[dats[0]].FontSize = fontSize;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析列格式
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        private void AnalysisColFormat(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            var nColFormat = plotItem.item.Where(it => it.name == ColumnFormat)?.FirstOrDefault();
            // Only the exact, case-sensitive tokens "numeric" and "numeric_s" map to a format
            // type. Anything else becomes EFormatType.None.
            EFormatType ConvertFormatType(string formatTypeStr)
            {
                EFormatType formatType = EFormatType.None;
                switch (formatTypeStr)
                {
                    case XFormatNumber:
                        formatType = EFormatType.Number;
                        break;
                    case XFormatNumberS:
                        formatType = EFormatType.NumberS;
                        break;
                }
                return formatType;
            };

            if (nColFormat != null)
            {
                var strData = nColFormat.content as string;
                if (!string.IsNullOrEmpty(strData))
                {
                    var dats = strData.Split('=');
                    if (dats.Length > 1)
                    {
                        var formatType = ConvertFormatType(dats[1]);
                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(dats[0]))
                        {
                            var item = new CacheColModel();
                            item.ColumnFormat = new ColumnFormatInfo();
                            item.ColumnFormat.FormatType = formatType;
                            wrapTBPlotItem.ColumnInfo.Add(dats[0], item);
                        }
                        else
                        {
                            var item = wrapTBPlotItem.ColumnInfo[dats[0]];
                            // A column first created by another parser may have no format object
                            // yet, so one is created before its type is set.
                            if (item.ColumnFormat == null)
                            {
                                item.ColumnFormat = new ColumnFormatInfo();
                            }
                            item.ColumnFormat.FormatType = formatType;
                        }
                    }
                }
            }
        }

        //设置选中行
        public void AnalysisSelectIndex(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Only content boxed as a long is accepted. Numbers of other boxed types, and strings,
            // are ignored by the switch.
            var nSelectRow = plotItem.item.Where(it => it.name == SelectIndex)?.FirstOrDefault();
            // 0:表示全选所有数据 -1:表示使用默认选择行
            if (nSelectRow != null)
            {
                int val = -1;
                switch (nSelectRow.content)
                {
                    case long ix:
                        val = (int)ix;
                        // Negative values leave SelectIndex unchanged, which keeps the default
                        // selection. The cast keeps only the low 32 bits, so values above
                        // int.MaxValue come out wrong.
                        if (ix >= 0)
                            wrapTBPlotItem.SelectIndex = val;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// 解析列精度
        /// colName=3
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisColPrecision(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // Accepts formats such as "Price = 3", because both the name and the precision are
            // trimmed, unlike in the width and font parsers.
            var nColPrecision = plotItem.item.Where(it => it.name == ColumnPrecision)?.FirstOrDefault();
            if (nColPrecision != null)
            {
                var strData = nColPrecision.content as string;
                if (!string.IsNullOrEmpty(strData))
                {
                    var dats = strData.Split('=');
                    if (dats.Length > 1)
                    {
                        var colName = dats[0].Trim();
                        var precisionStr = dats[1].Trim();
                        int precision = 0;  // 默认0位精度
                        // A precision that does not parse is stored as 0.
                        int.TryParse(precisionStr, out precision);

                        if (!wrapTBPlotItem.ColumnInfo.ContainsKey(colName))
                        {
                            var item = new CacheColModel { Precision = precision };
                            wrapTBPlotItem.ColumnInfo.Add(colName, item);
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
        /// 解析列翻页方式
        /// </summary>
        /// <param name="wrapTBPlotItem"></param>
        /// <param name="plotItem"></param>
        public void AnalysisDataPagination(WrapTBPlotItem wrapTBPlotItem, NativeTBPlotItem plotItem)
        {
            // The text must parse as a bool, with case ignored. Anything else leaves
            // DataPagination unchanged.
            var nDataPag = plotItem.item.Where(it => it.name == DataPagination)?.FirstOrDefault();
            if (nDataPag != null && nDataPag.content != null)
            {
                bool isPagination = false;
                if (bool.TryParse(nDataPag.content.ToString(), out isPagination))
                    wrapTBPlotItem.DataPagination = isPagination;

            }
        }

        /// <summary>
        /// Writes ocType whenever plotData is not null, but writes value only on a successful
        /// parse. A failed parse therefore leaves the caller's previous value in place.
        /// </summary>
        public void AnalysisOcInfo(NativeTBPlotData plotData, ref OverriedCoordinateType ocType, ref float? value)
        {
            if (plotData == null)
            {
                return;
            }
            // Null content becomes an empty string. That string has no "%", so it takes the Value
            // branch and fails to parse.
            var strMargin = string.Format("{0}", plotData.content);
            float val = .0f;
            if (!string.IsNullOrEmpty(strMargin) && strMargin.Contains(PercentTag))
            {
                ocType = OverriedCoordinateType.Percent;
                // Trim removes "%" only from the ends. For example, "25%" becomes "25", which
                // gives 0.25.
                strMargin = strMargin.Trim('%');
                if (float.TryParse(strMargin, out val))
                {
                    value = val / 100;
                }
            }
            else
            {
                ocType = OverriedCoordinateType.Value;
                if (float.TryParse(strMargin, out val))
                {
                    value = val;
                }
            }

            return;
        }

        /// <summary>
        /// 获取所有可叠加的ID集合
        /// </summary>
        /// <param name="curPaintID"></param>
        /// <param name="basePaintId"></param>
        /// <returns></returns>
        public List<long> GetOverID(long curPaintID, long basePaintId)
        {
            // The list starts with the base ID. If the current item is not cached or has no
            // overlay targets, this is the whole result.
            List<long> rusultList = new List<long>() { basePaintId };
            WrapTBPlotItem wrapObj = PlotCache.GetCachePlotItem(curPaintID);
            if (wrapObj != null)
            {
                List<long> plotIdList = wrapObj.OverridePlotDic;
                if (plotIdList == null || plotIdList.Count <= 0)
                    return rusultList;

                // Once overlay targets exist, the base ID is dropped. It comes back only through
                // recursion into items that have no targets of their own.
                rusultList.Clear();
                foreach (long itemId in plotIdList)
                {
                    // An overlay target that is a figure and not a table is returned as it is.
                    // Anything else is followed further through its own targets.
                    var wrapItem = PlotCache.GetCachePlotItem(itemId);
                    //本身是元素直接添加返回
                    if (wrapItem.IsFigure && CanOverried(wrapItem.PlotType))
                    {
                        rusultList.Add(wrapItem.PaintID);
                    }
                    else//本身不是元素，再次遍历
                    {
                        // For example, suppose item 1 targets 2 and 3, where 2 is a line figure
                        // and 3 is a non-figure with no targets. The result is [2, basePaintId].
                        var resultArray = GetOverID(wrapItem.PaintID, basePaintId);
                        rusultList.AddRange(resultArray);
                    }
                }
            }
            return rusultList;
        }

        /// <summary>
        /// 通过组ID获取指标主的paintId
        /// </summary>
        /// <param name="groupId">组ID</param>
        /// <returns></returns>
        public long GetGroupMainPaintID(int groupId)
        {
            // Returns -1 when the group is unknown or has no paint IDs. Otherwise it returns the
            // ID registered first for the group.
            long mainPaintID = -1;
            if (GroupPaintID.ContainsKey(groupId))
            {
                var paintIDList = GroupPaintID[groupId];
                if (paintIDList != null && paintIDList.Count > 0)
                {
                    mainPaintID = paintIDList.FirstOrDefault();
                }
            }
            return mainPaintID;
        }

        /// <summary>
        /// 清除组ID记录
        /// </summary>
        public void ClearGroupPaintID()
        {
            // Empties each group's list before dropping the map.
            if (GroupPaintID != null)
            {
                foreach (var groupId in GroupPaintID.Keys)
                {
                    var paintIDList = GroupPaintID[groupId];
                    if (paintIDList != null)
                    {
                        paintIDList.Clear();
                    }
                }
            }
            GroupPaintID.Clear();
        }

        /// <summary>
        /// 能否叠加
        /// </summary>
        /// <param name="plotItemType"></param>
        /// <returns></returns>
        private bool CanOverried(NativeTBPlotItemType plotItemType)
        {
            // Every plot type can be overlaid except tables.
            bool result = true;
            if (plotItemType == NativeTBPlotItemType.PlotType_Table)
            {//图形表格不准叠加
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 最终的策略图形绘制
        /// </summary>
        /// <param name="plotItem">解析过的图形数据</param>
        /// <param name="sourceName">数据源名称</param>
        /// <param name="shapeName">组合图形名称</param>
        /// <param name="initShapeRet">图形配置数据</param>
        /// <param name="tryTradeChart">图表</param>
        public void DoTBPlotItem(WrapTBPlotItem plotItem, string sourceName, string shapeName, InitShapeRet initShapeRet, TradeChart tryTradeChart, IKChartFormAction kChart)
        {
            // The chart form is kept on the helper, replacing the one passed in by the previous
            // call.
            this.kChart = kChart;
            IPlotDataSetter plotDataSetter = null;
            // Line and bar plots share a setter, and toolbar, string, menu and button plots share
            // the extension-mark setter. A type with no case here gets no setter, but its clear
            // range is still applied.
            switch (plotItem.PlotType)
            {
                case NativeTBPlotItemType.PlotType_Line:
                case NativeTBPlotItemType.PlotType_Bar:
                    plotDataSetter = new PlotLineOrBarDataSetter(tryTradeChart);
                    break;
                case NativeTBPlotItemType.PlotType_Kline:
                    plotDataSetter = new PlotKlineDataSetter(tryTradeChart);
                    break;
                case NativeTBPlotItemType.PlotType_ToolBar:
                case NativeTBPlotItemType.PlotType_String:
                case NativeTBPlotItemType.PlotType_Menu:
                case NativeTBPlotItemType.PlotType_Button:
                    plotDataSetter = new PlotExtensionMarkDataSetter(tryTradeChart, kChart, sourceName);
                    break;
                case NativeTBPlotItemType.PlotType_Table:
                    // Only the table setter receives the cache.
                    plotDataSetter = new PlotTableDataSetter(tryTradeChart, PlotCache);
                    break;
            }

            if (plotDataSetter != null)
            {
                // Data is set before the clear runs. An item that carries both data and a clear
                // range therefore has its in-range values removed straight after drawing them.
                plotDataSetter.SetPlotData(plotItem, shapeName, initShapeRet);
            }

            // Clear绘制
            ClearPlot(plotItem, tryTradeChart, shapeName);

        }

        /// <summary>
        /// Clear数据处理
        /// </summary>
        /// <param name="plotItem"></param>
        /// <param name="tryTradeChart"></param>
        /// <param name="shapeName"></param>
        private void ClearPlot(WrapTBPlotItem plotItem, TradeChart tryTradeChart, string shapeName)
        {

            // The rules differ by plot type. Line-like plots clear by X value, K-lines clear four
            // series, and tables clear a row range of the table shape.
            switch (plotItem.PlotType)
            {
                case NativeTBPlotItemType.PlotType_Line:
                case NativeTBPlotItemType.PlotType_Bar:
                case NativeTBPlotItemType.PlotType_ToolBar:
                case NativeTBPlotItemType.PlotType_String:
                case NativeTBPlotItemType.PlotType_Menu:
                case NativeTBPlotItemType.PlotType_Button:
                    // An item with no clear data returns without touching the chart.
                    if (plotItem.ClearData.IsEmpty)
                        return;
                    if (plotItem.ClearData.IsClearAll)
                    {
                        // Clear-all first nulls the shape's value in every row of the default data
                        // source.
                        for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                        {
                            tryTradeChart.SetValue(shapeName, null, i);
                        }
                        var shape = tryTradeChart.GetShape(shapeName);
                        // A button's shape is kept and only its buttons are removed. For the other
                        // types covered here, the whole shape is deleted.
                        if (plotItem.PlotType == NativeTBPlotItemType.PlotType_Button)
                        {
                            var extensionMark = shape as ExtensionMarkShape;
                            if (extensionMark != null)
                                extensionMark.PlotButtons.Clear();
                        }
                        else
                            tryTradeChart.DeleteShape(shape);

                        // Once the last shape is gone, the chart itself is removed from its table
                        // layout panel, so an empty chart does not take up a cell.
                        if (tryTradeChart.ShapeManager.GetAllShapes().Count == 0)
                        {
                            var parent = tryTradeChart.Parent as TableLayoutPanel;
                            if (parent != null)
                            {
                                // 移除该图表面板
                                parent.Controls.Remove(tryTradeChart);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                        {
                            double xVal = tryTradeChart.GetXValue(i);
                            // A missing or negative bound leaves that end open. For example, X1 =
                            // 100 with no X2 clears every row whose X value is at least 100.
                            double beginX = plotItem.ClearData.X1 ?? -1;
                            double endX = plotItem.ClearData.X2 ?? -1;
                            if (xVal.DoubleGE(beginX) || beginX < 0)
                            {
                                if (xVal.DoubleLE(endX) || endX < 0)
                                {
                                    // Here SetValue is given the X value rather than the row index
                                    // used in the clear-all loop.
                                    tryTradeChart.SetValue(shapeName, null, xVal);
                                }
                            }

                        }
                    }
                    break;
                case NativeTBPlotItemType.PlotType_Kline:
                    if (plotItem.ClearData.IsEmpty)
                        return;
                    // Each K-line is stored as four series named shape plus field plus layer. For
                    // example, shape "K" on layer 2 uses "KOPEN2", "KCLOSE2", "KHIGH2" and
                    // "KLOW2".
                    string openName = shapeName + "OPEN" + plotItem.LayerId;
                    string closeName = shapeName + "CLOSE" + plotItem.LayerId;
                    string highName = shapeName + "HIGH" + plotItem.LayerId;
                    string lowName = shapeName + "LOW" + plotItem.LayerId;

                    // Clear-all nulls all four series at every row's X value but keeps the K-line
                    // shape.
                    if (plotItem.ClearData.IsClearAll)
                    {
                        for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                        {
                            double xVal = tryTradeChart.GetXValue(i);
                            tryTradeChart.SetValue(openName, null, xVal);
                            tryTradeChart.SetValue(closeName, null, xVal);
                            tryTradeChart.SetValue(highName, null, xVal);
                            tryTradeChart.SetValue(lowName, null, xVal);
                        }
                        // Returning here skips the range loop below.
                        return;
                    }
                    for (int i = 0; i < tryTradeChart.DataSource.Default.RowCount; i++)
                    {
                        double xVal = tryTradeChart.GetXValue(i);
                        // A missing or negative bound means that end is open, as for line and bar
                        // clears.
                        double beginX = plotItem.ClearData.X1 ?? -1;
                        double endX = plotItem.ClearData.X2 ?? -1;
                        if (xVal.DoubleGE(beginX) || beginX < 0)
                        {
                            if (xVal.DoubleLE(endX) || endX < 0)
                            {
                                tryTradeChart.SetValue(openName, null, xVal);
                                tryTradeChart.SetValue(closeName, null, xVal);
                                tryTradeChart.SetValue(highName, null, xVal);
                                tryTradeChart.SetValue(lowName, null, xVal);
                            }
                        }
                    }
                    break;
                case NativeTBPlotItemType.PlotType_Table:
                    if (plotItem.ClearData.IsEmpty)
                        return;
                    // These start values are replaced in both paths where they are used.
                    int beginClear = int.MaxValue;
                    int endClear = int.MinValue;
                    TableShape table = tryTradeChart.GetShape(shapeName) as TableShape;
                    // Clear-all deletes the table shape outright instead of blanking its rows.
                    if (plotItem.ClearData.IsClearAll)
                    {
                        tryTradeChart.DeleteShape(table);

                        // 清理时tradechart占满行或列，后续的图形可能会布局错乱
                        var parent = tryTradeChart.Parent as TableLayoutPanel;
                        if (parent != null)
                        {
                            // Setting the position to -1 takes the chart out of a fixed cell in
                            // the panel.
                            parent.SetRow(tryTradeChart, -1);
                            parent.SetColumn(tryTradeChart, -1);
                        }
                    }
                    else
                    {
                        // The bounds are used as row indexes and truncated toward zero, so 2.9
                        // becomes row 2. For example, with X1 = 5, no X2 and 20 rows, rows 5 to 19
                        // are cleared.
                        beginClear = plotItem.ClearData.X1 == null ? 0 : (int)plotItem.ClearData.X1;
                        // The open end comes from the chart's default data source row count, not
                        // from the table's own row count.
                        endClear = plotItem.ClearData.X2 == null ? (tryTradeChart.DataSource.Default.RowCount - 1) : (int)plotItem.ClearData.X2;
                        // A reversed range, such as X1 = 8 and X2 = 3, clears nothing.
                        if (beginClear <= endClear)
                            table?.ClearData(beginClear, endClear);
                    }

                    break;
            }

        }

        #region UI图形绘制并非同步问题导致的绘制行列混乱问题

        /// <summary>
        /// 自动合并控件行列
        /// 说明：解决从脚本传入的指标信息的行列数量，显示需要根据Control有无和能否合并来推算
        /// BEST绘图对象都是绑定一个数据源，每个行列都仅有一个图表。
        /// </summary>
        /// <param name="tablePanel"></param>
        public void AutoMergeEmptyCells(TableLayoutPanel tablePanel)
        {
            // Only a panel with fewer than two rows and fewer than two columns is skipped. A
            // single row with several columns is still processed.
            if (tablePanel.RowCount < 2 && tablePanel.ColumnCount < 2)
                return;
            // A snapshot of the panel, in which invisible controls count as empty cells.
            TableInfo tableInfo = GetTableInfo(tablePanel);

            bool hasMerge = false; // 标识是否合并过行列
            CellInfo[,] cellInfos = tableInfo.CellInfos;
            // 迭代所有表格格子
            int rowUpLimit = cellInfos.GetUpperBound(0);
            int colUpLimit = cellInfos.GetUpperBound(1);
            for (int row = cellInfos.GetLowerBound(0); row <= rowUpLimit; row++)
            {
                for (int col = cellInfos.GetLowerBound(1); col <= colUpLimit; col++)
                {
                    var cellInfo = cellInfos[row, col];
                    // Empty cells and controls that already span several cells are skipped. This
                    // lets each restarted pass move on past earlier merges.
                    if (cellInfo.Control == null || cellInfo.ColumnSpan > 1 || cellInfo.RowSpan > 1)
                        continue;
                    // Works out how far this control can stretch over the empty cells to its right
                    // and below.
                    CalcRowColumnSpan(tableInfo.CellInfos, cellInfo);
                    if (cellInfo.ColumnSpan > 1)
                    {
                        tablePanel.SetColumnSpan(cellInfo.Control, cellInfo.ColumnSpan);
                        hasMerge = true;
                    }
                    if (cellInfo.RowSpan > 1)
                    {
                        tablePanel.SetRowSpan(cellInfo.Control, cellInfo.RowSpan);
                        hasMerge = true;
                    }

                    // After any merge, the snapshot is out of date, so the method rebuilds it by
                    // calling itself and stops this pass. It finishes when a full pass makes no
                    // merge.
                    if (hasMerge)
                    {
                        AutoMergeEmptyCells(tablePanel);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a grid of cells that mirrors the panel. With getWeight set, each TradeChart cell
        /// also takes its row and column weights from its cached plot layout.
        /// </summary>
        private TableInfo GetTableInfo(TableLayoutPanel tablePanel, bool getWeight = false)
        {
            TableInfo tableInfo = new TableInfo(tablePanel.RowCount, tablePanel.ColumnCount);

            for (int row = 0; row < tablePanel.RowCount; row++)
            {
                for (int col = 0; col < tablePanel.ColumnCount; col++)
                {
                    CellInfo cellInfo = new CellInfo();
                    cellInfo.Row = row;
                    cellInfo.Column = col;
                    var control = tablePanel.GetControlFromPosition(col, row);
                    // A control that is not visible is not recorded, so the merge logic treats its
                    // cell as free.
                    if (control != null && control.Visible)
                    {
                        cellInfo.Control = control;
                        cellInfo.RowSpan = tablePanel.GetRowSpan(control);
                        cellInfo.ColumnSpan = tablePanel.GetColumnSpan(control);
                    }

                    if (getWeight)
                    {
                        // The weight lookup uses the control found at this position even when it
                        // is hidden. Missing plots, layouts or weights all give a weight of 1.
                        var tbChart = control as TradeChart;
                        if (tbChart != null)
                        {
                            var plotItem = PlotCache.GetCachePlotItem(tbChart.PaintID);
                            cellInfo.ColumnWeight = plotItem != null && plotItem.PlotLayout != null && plotItem.PlotLayout.SizeWeightColumn != null ? plotItem.PlotLayout.SizeWeightColumn.Value : 1;
                            cellInfo.RowWeight = plotItem != null && plotItem.PlotLayout != null && plotItem.PlotLayout.SizeWeightRow != null ? plotItem.PlotLayout.SizeWeightRow.Value : 1;
                        }
                    }

                    tableInfo.CellInfos[row, col] = cellInfo;
                }
            }

            return tableInfo;
        }

        /// <summary>
        /// Holds the grid snapshot as a row-by-column array.
        /// </summary>
        class TableInfo
        {
            public TableInfo(int rowCount, int columnCount)
            {
                // Every element is filled by GetTableInfo. Until then the array holds nulls.
                CellInfos = new CellInfo[rowCount, columnCount];
            }

            public CellInfo[,] CellInfos { get; }

        }

        /// <summary>
        /// One grid position. Control, RowSpan and ColumnSpan stay at 0 and null when the cell is
        /// free, and both weights default to 1.
        /// </summary>
        class CellInfo
        {
            public int Row { get; set; }
            public int Column { get; set; }
            public Control Control { get; set; }
            public int RowSpan { get; set; }
            public int ColumnSpan { get; set; }
            public double RowWeight { get; set; } = 1;
            public double ColumnWeight { get; set; } = 1;
        }

        /// <summary>
        /// 计算图形的最大占位数
        /// </summary>
        /// <param name="cellInfos">表格详情</param>
        /// <param name="cellInfo">指定格子</param>
        /// <returns>（横向最大占位，纵向最大占位）</returns>
        private Tuple<int, int> GetCellMaxSpan(CellInfo[,] cellInfos, CellInfo cellInfo)
        {
            // The same as GetLength(1): the number of columns in the grid.
            int columnCount = cellInfos.GetUpperBound(cellInfos.Rank - 1) + 1;//换先计算出来，避免越界
            int rowCount = cellInfos.GetLength(0);
            int maxColumnSpan = 1;
            int maxRowSpan = 1;
            // Counts the free cells to the right in the same row, including this cell. For
            // example, with 3 columns, cell 0 free at column 1 and a control at column 2, the
            // count is 2.
            for (int x = cellInfo.Column + 1; x < columnCount; x++)
            {
                if (cellInfos[cellInfo.Row, x].Control != null)
                    break;
                maxColumnSpan++;
            }
            // Counts the free cells below in the same column, stopping at the first control.
            for (int y = cellInfo.Row + 1; y < rowCount; y++)
            {
                if (cellInfos[y, cellInfo.Column].Control != null)
                    break;
                maxRowSpan++;
            }
            return new Tuple<int, int>(maxColumnSpan, maxRowSpan);
        }

        /// <summary>
        /// 计算此Cell合理的行列合并量
        /// </summary>
        private void CalcRowColumnSpan(CellInfo[,] cellInfos, CellInfo cellInfo)
        {
            // The result is the largest free strip to the right and the largest free strip down.
            // The area they span may still contain controls away from the first row and column.
            var maxSpan = GetCellMaxSpan(cellInfos, cellInfo);
            var maxColSpan = maxSpan.Item1;
            var maxRowSpan = maxSpan.Item2;

            void SetSpan()
            {
                cellInfo.RowSpan = maxRowSpan;
                cellInfo.ColumnSpan = maxColSpan;
            }

            // When the cell can grow in only one direction, or in neither, both spans are used
            // directly.
            if (maxColSpan < 2 || maxRowSpan < 2)
            {
                SetSpan();
                return;
            }

            var cuttingRowPos = 0;
            var cuttingColumnPos = 0;

            int controlCount = 0;
            // Scans the inside of the rectangle, row by row from left to right, skipping the first
            // row and the first column, which are known to be free.
            for (var row = cellInfo.Row + 1; row < cellInfo.Row + maxRowSpan; row++)
            {
                for (var col = cellInfo.Column + 1; col < cellInfo.Column + maxColSpan; col++)
                {
                    if (cellInfos[row, col].Control != null)
                    {
                        controlCount++;
                        //如果当前Column即maxColSpan指出的坐标可切割
                        if (maxColSpan > col - cellInfo.Column)
                        {
                            if (controlCount > 1)//从第二个开始计算切割线
                            {
                                cuttingColumnPos = col - cellInfo.Column;
                                cuttingRowPos = row - cellInfo.Row + 1;
                            }
                            else
                            {
                                //当controlCount=1时初始化cuttingRowPos，cuttingColumnPos
                                cuttingColumnPos = maxColSpan;
                                cuttingRowPos = row - cellInfo.Row;
                            }
                        }
                        // The first control found ends the scan. The row span is cut to the rows
                        // above it, and the full column span is kept.
                        if (cuttingRowPos > 0 && cuttingColumnPos > 0)
                        {
                            maxColSpan = cuttingColumnPos;
                            maxRowSpan = cuttingRowPos;
                            // For example, from cell (0,0) with maxColSpan 3 and maxRowSpan 3, a
                            // control at (1,2) gives a column span of 3 and a row span of 1.
                            SetSpan();
                            return;
                        }
                    }
                }
            }

            // Reached when the inside of the rectangle is free, so the cell takes the whole
            // rectangle.
            SetSpan();
        }

        /// <summary>
        /// 设置大小权重
        /// </summary>
        /// <param name="tablePanel"></param>
        public void SetSizeWeight(TableLayoutPanel tablePanel)
        {
            // Weights default to 1, and any cell with a different weight sets the weight for its
            // whole row or column.
            var tableCellWeights = GetTableLayoutCellWeights(tablePanel);
            var rowWeights = tableCellWeights.Item1;
            var colWeights = tableCellWeights.Item2;
            float totalRowWeight = rowWeights.Values.Sum();
            float totalColWeight = colWeights.Values.Sum();

            // A row counts as empty when none of its positions holds a visible control.
            Func<int, bool> CheckRowIsEmpty = (row) => 
            {
                for (int col = 0; col < tablePanel.ColumnCount; col++)
                {
                    var control = tablePanel.GetControlFromPosition(col, row);
                    if (control != null && control.Visible)
                        return false;
                }
                return true;
            };

            float rowPercentTotal = 0;
            float colPercentTotal = 0;
            // 100-总比例=余下的比例
            for (int row = 0; row < tablePanel.RowCount; row++)
            {
                //行为空则隐藏
                bool isEmpty = CheckRowIsEmpty(row);
                if (isEmpty)
                {
                    // An empty row collapses to a height of 0, but its weight stays in the total,
                    // so the last row picks up the leftover share.
                    tablePanel.RowStyles[row].Height = 0;
                    continue;
                }

                // The last row takes 100 minus the earlier heights. For example, weights 1, 2, 1
                // give 25, 50 and 25. If the middle row is empty, they give 25, 0 and 75.
                if (row == tablePanel.RowCount - 1)//最后一个余下比例计算
                {
                    tablePanel.RowStyles[row].Height = 100 - rowPercentTotal;
                    continue;
                }
                // Assumes RowStyles has an entry for every row. The values act as shares only for
                // styles whose SizeType is Percent.
                tablePanel.RowStyles[row].Height = rowWeights[row] / totalRowWeight * 100;
                rowPercentTotal += tablePanel.RowStyles[row].Height;
            }
            // Columns are never collapsed. Every column gets its weighted share, and the last
            // column takes the remainder.
            for (int col = 0; col < tablePanel.ColumnCount; col++)
            {
                //最后一个余下比例计算
                if (col == tablePanel.ColumnCount - 1)
                {
                    tablePanel.ColumnStyles[col].Width = 100 - colPercentTotal;
                    continue;
                }
                // For example, two columns weighted 3 and 1 give 75 and 25.
                tablePanel.ColumnStyles[col].Width = colWeights[col] / totalColWeight * 100;
                colPercentTotal += tablePanel.ColumnStyles[col].Width;
            }

        }

        /// <summary>
        /// Row weights come from the first field of the returned tuple and column weights from the
        /// second. Both always have an entry for every index.
        /// </summary>
        private Tuple<Dictionary<int, float>, Dictionary<int, float>> GetTableLayoutCellWeights(TableLayoutPanel tablePanel)
        {
            TableInfo tableInfo = GetTableInfo(tablePanel, true);
            Dictionary<int, float> rowWeights = new Dictionary<int, float>();
            Dictionary<int, float> colWeights = new Dictionary<int, float>();

            for (int row = 0; row < tablePanel.RowCount; row++)
            {
                for (int col = 0; col < tablePanel.ColumnCount; col++)
                {
                    // If several cells in a row set a weight, the last one in the row wins. For
                    // example, cells weighted 2 and then 3 give the row a weight of 3.
                    if (tableInfo.CellInfos[row, col].RowWeight != 1)
                    {
                        rowWeights[row] = (float)tableInfo.CellInfos[row, col].RowWeight;
                    }
                    // Column weights are overwritten row by row, so the lowest row with a weight
                    // other than 1 decides.
                    if (tableInfo.CellInfos[row, col].ColumnWeight != 1)
                    {
                        colWeights[col] = (float)tableInfo.CellInfos[row, col].ColumnWeight;
                    }
                }

                if (!rowWeights.ContainsKey(row))
                {
                    rowWeights[row] = 1;
                }
            }

            for (int col = 0; col < tablePanel.ColumnCount; col++)
            {
                if (!colWeights.ContainsKey(col))
                {
                    colWeights[col] = 1;
                }
            }

            return new Tuple<Dictionary<int, float>, Dictionary<int, float>>(rowWeights, colWeights);
        }
        #endregion

        #region 清理缓存数据

        public void Clear()
        {
            // Empties the plot cache and the group map, so overlay lookups, group lookups and
            // layout weights start from nothing.
            PlotCache.Clear();
            ClearGroupPaintID();
        }

        #endregion

        /// <summary>
        /// 解析绘图数据内容
        /// </summary>
        /// <param name="wrapPlotItem"></param>
        /// <param name="plotItem"></param>
        internal static void AnalyData(ref WrapTBPlotItem wrapPlotItem, NativeTBPlotItem plotItem)
        {
            // Stores the data type first and then the content under the field that matches that
            // type.
            var nData = plotItem.item.Where(it => it.name == Data)?.FirstOrDefault();
            if (nData == null)
                return;

            wrapPlotItem.DataType = nData.type;
            // The content is cast with "as", so content that does not match its declared type is
            // stored as null. Types with no case here record only DataType.
            switch (nData.type)
            {
                case NativeTBLDataType.DataType_StringArray:
                    wrapPlotItem.Str1DData = nData.content as List<string>;
                    break;
                case NativeTBLDataType.DataType_String2DArray:
                    wrapPlotItem.Str2Data = nData.content as List<List<string>>;
                    break;
                case NativeTBLDataType.DataType_Numeric2DArray:
                    wrapPlotItem.Num2Data = nData.content as List<List<double>>;
                    break;
                case NativeTBLDataType.DataType_Integer2DArray:
                    wrapPlotItem.Int2Data = nData.content as List<List<int>>;
                    break;
                case NativeTBLDataType.DataType_BarArray:
                    wrapPlotItem.NavBar1Data = nData.content as List<NativeBar>;
                    break;
                case NativeTBLDataType.DataType_String:
                    // A single string is taken from the content's ToString, and null content stays
                    // null.
                    wrapPlotItem.StrData = nData.content?.ToString();
                    break;
            }
        }

        /// <summary>
        /// 解析控件事件名称
        /// </summary>
        /// <param name="wrapPlotItem"></param>
        /// <param name="plotItem"></param>
        internal static void AnalyEvent(ref WrapTBPlotItem wrapPlotItem, NativeTBPlotItem plotItem)
        {
            // Only menu and button items read an event name. Other types leave EventName
            // unchanged.
            if (plotItem.nType == NativeTBPlotItemType.PlotType_Menu || plotItem.nType == NativeTBPlotItemType.PlotType_Button)
            {
                var nEvent = plotItem.item.Find(it => it.name == EventName);
                if (nEvent != null)
                {
                    // The content is converted with ToString, so a non-string value is stored as
                    // its text form.
                    wrapPlotItem.EventName = nEvent.content.ToString();
                }
            }
        }
    }

}
