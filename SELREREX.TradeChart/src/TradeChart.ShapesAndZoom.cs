/*
 * Creates chart shapes such as marks, bars, lines and tables on a ChartDiv; each gets a data
 * column in DataSource.Default under its shape ID and is registered with ShapeManager, so later
 * SetValue calls with that ID fill its per-row data. Indicators live in two places: the Indicators
 * dictionary, keyed by ID, whose members own shapes, and the IndicatorExs list, which is
 * recomputed row by row. Scrolling and zooming share state: the 1-based
 * FirstVisibleRecord/LastVisibleRecord window and XScalePixel, the pixel width of one record. Each
 * zoom changes that width and then calls AdjustToMousePt, which moves the window so an anchor
 * record stays under the same pixel. GetX maps a 0-based row index to a pixel from that same
 * state, and RefreshGraph re-sorts when needed and recomputes ranges before repainting.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using CyvaNix;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Enums;
using SELREREX.TradeChart.Common;
using BriviVik.Base;
using BriviVik.Entities;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    public partial class TradeChart : Control
    {
        #region public method

        /// <summary>
        /// 添加图表对象方法
        /// </summary>
        /// <param name="bsName">图表对象ID</param>
        /// <param name="divID">图表层ID,默认为-1，表示K线图表层</param>
        /// <returns>返回当前创建的图表对象</returns>
        public BsOpenCoverShape AddBsOpenCover(string bsName, int divID)
        {
            // If a BsOpenCoverShape already exists under this ID, it is returned as is, so a
            // repeated call adds no second column or shape. If the ID belongs to a different shape
            // type, the cast gives null and a new shape is built.
            BsOpenCoverShape bsOpenCoverShape = GetShape(bsName) as BsOpenCoverShape;
            if (bsOpenCoverShape != null)
                return bsOpenCoverShape;
            // An unknown div ID yields null and nothing is created. Every Add method in this file
            // follows the same pattern.
            if (DicChartDiv.ContainsKey(divID))
            {
                bsOpenCoverShape = new BsOpenCoverShape();
                bsOpenCoverShape.DivID = divID;
                // ZOrder copies the div ID here and in the other Add methods; GetY passes a
                // shape's ZOrder on to its coordinate lookup.
                bsOpenCoverShape.ZOrder = divID;
                bsOpenCoverShape.RenderContext = this;
                bsOpenCoverShape.ShapeID = bsName;
                bsOpenCoverShape.ShapeType = ShapeType.BsOc;
                bsOpenCoverShape.CanMove = false;
                // The Object-typed column is named by the shape ID, so SetValue(bsName, value,
                // index) stores this shape's per-row data.
                this.DataSource.Default.AddColumn(bsName, EColumnDataType.Object);
                this.ShapeManager.AddShape(bsOpenCoverShape);

                return bsOpenCoverShape;
            }
            else
                return null;
        }
        /// <summary>
        /// 添加图表对象方法
        /// </summary>
        /// <param name="bsName">图表对象ID</param>
        /// <param name="divID">图表层ID,默认为-1，表示K线图表层</param>
        /// <returns>返回当前创建的图表对象</returns>
        public ExtensionMarkShape AddExtMarkShape(string bsName, string title, int divID)
        {
            // No lookup of an existing ID is made here, so each call with a known div builds and
            // registers a new shape and column.
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                var extMarkShape = new ExtensionMarkShape();
                extMarkShape.DivID = divID;
                extMarkShape.ZOrder = divID;
                extMarkShape.RenderContext = this;
                extMarkShape.ShapeID = bsName;
                extMarkShape.Title = title;
                extMarkShape.ShapeType = ShapeType.ExtMark;
                this.DataSource.Default.AddColumn(extMarkShape.ShapeID, EColumnDataType.Object);
                this.ShapeManager.AddShape(extMarkShape);

                return extMarkShape;
            }
            else
                return null;
        }

        /// <summary>
        /// 添加标记方法
        /// </summary>
        /// <param name="divID">图表层ID</param>
        /// <param name="name">图表对象ID</param>
        /// <param name="displayName">图表对象显示名称</param>
        /// <param name="markStyle">图表对象样式</param>
        /// <param name="digit">小数位数</param>
        /// <returns>返回当前创建的图表对象</returns>
        public MarkShape AddMark(int divID, string name, string displayName, MarkStyle markStyle, int digit)
        {
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                var markShape = new MarkShape();
                markShape.DivID = divID;
                markShape.ZOrder = divID;
                markShape.RenderContext = this;
                markShape.ShapeID = name;
                markShape.Title = displayName;
                markShape.ShapeType = ShapeType.Mark;
                markShape.Digit = digit;
                markShape.MarkStyle = markStyle;
                // A mark uses two columns: DescField holds each row's description and ShapeID
                // holds its value. SetMarkValue writes both at the same row.
                this.DataSource.Default.AddColumn(markShape.DescField, EColumnDataType.Object);
                this.DataSource.Default.AddColumn(markShape.ShapeID, EColumnDataType.Object);
                this.ShapeManager.AddShape(markShape);
                // Listing the ID among the div's Y-axis fields ties the mark's values to that
                // div's Y scale.
                chartDiv.YScaleField.Add(markShape.ShapeID);
                // AddMark, AddBar and AddLine raise IsReSampleFlag. AddBarEx, AddProbabilityLine,
                // AddProfitLine, AddTable, AddExtMarkShape and AddBsOpenCover leave it unchanged.
                this.IsReSampleFlag = true;
                return markShape;
            }
            else
                return null;
        }

        /// <summary>
        /// 设置标记颜色方法
        /// </summary>
        /// <param name="name">图表对象ID</param>
        /// <param name="markColor">标记颜色</param>
        public void SetMark(string name, Color markColor)
        {
            MarkShape markShape = this.ShapeManager.GetShape(name) as MarkShape;
            markShape.MarkColor = markColor;
        }

        /// <summary>
        /// 设置标记值方法
        /// </summary>
        /// <param name="name">图表对象ID</param>
        /// <param name="value">值</param>
        /// <param name="desc">描述</param>
        /// <param name="index">图表数据索引</param>
        public void SetMarkValue(string name, double value, string desc, int index)
        {
            MarkShape markShape = this.ShapeManager.GetShape(name) as MarkShape;
            // Both writes go through SetValue, which drops rows that don't exist yet. With
            // RowCount 10, index 9 is stored but index 10 writes nothing.
            SetValue(markShape.ShapeID, value, index);
            SetValue(markShape.DescField, desc, index);
        }

        /// <summary>
        /// 添加柱状图层方法
        /// </summary>
        /// <param name="name">柱状图ID</param>
        /// <param name="divID">图表层ID</param>
        /// <returns>返回当前创建的柱状图层</returns>
        public BarShape AddBar(string name, int divID)
        {
            // A null name, or a name already used as a column, returns null before the div is
            // checked. A duplicate ID therefore fails even for a valid div, which keeps column
            // names unique in Default.
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                BarShape barshape = new BarShape();
                barshape.DivID = divID;
                barshape.ZOrder = divID;
                barshape.RenderContext = this;
                chartDiv.YScaleField.Add(name);
                barshape.ShapeID = name;
                // The title starts as the ID; SetBar(barName, displayName) replaces it later.
                barshape.Title = name;        //中文名称
                barshape.Legend = new LegendItem();
                this.ShapeManager.AddShape(barshape);
                this.DataSource.Default.AddColumn(name, EColumnDataType.Numberic);
                // A second Int32 column, named by the shape's ColorFlag, is added beside the
                // numeric value column.
                this.DataSource.Default.AddColumn(barshape.ColorFlag, EColumnDataType.Int32);
                this.IsReSampleFlag = true;
                return barshape;
            }
            else
                return null;
        }

        /// <summary>
        /// Builds a BarShapeEx with the same checks and two columns as AddBar, but leaves
        /// IsReSampleFlag unchanged.
        /// </summary>
        public BarShapeEx AddBarEx(string name, int divID)
        {
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                BarShapeEx barshape = new BarShapeEx();
                barshape.DivID = divID;
                barshape.ZOrder = divID;
                barshape.RenderContext = this;
                chartDiv.YScaleField.Add(name);
                barshape.ShapeID = name;
                barshape.Title = name;        //中文名称
                barshape.Legend = new LegendItem();
                this.ShapeManager.AddShape(barshape);
                this.DataSource.Default.AddColumn(name, EColumnDataType.Numberic);
                this.DataSource.Default.AddColumn(barshape.ColorFlag, EColumnDataType.Int32);

                return barshape;
            }
            else
                return null;
        }

        /// <summary>
        /// 设置柱状图中文名称方法
        /// </summary>
        /// <param name="barName">柱状图ID</param>
        /// <param name="displayName">中文名称</param>
        public void SetBar(string barName, string displayName)
        {
            // The SetBar overloads look the shape up by ID and cast it to BarShape before changing
            // its properties.
            BarShape barshape = this.ShapeManager.GetShape(barName) as BarShape;
            barshape.Title = displayName;
        }

        /// <summary>
        /// 设置柱状图方法
        /// </summary>
        /// <param name="barName">柱状图ID</param>
        /// <param name="barStyle">柱状图显示样式，Normal,VolumeUpDown是上下红绿柱状图</param>
        /// <param name="width">柱状图线宽度</param>
        public void SetBar(string barName, BarStyle barStyle, int width)
        {
            BarShape barshape = this.ShapeManager.GetShape(barName) as BarShape;
            barshape.BarStyle = barStyle;
            barshape.LineWidth = width;
        }

        /// <summary>
        /// 设置柱状图方法
        /// </summary>
        /// <param name="barName">柱状图ID</param>
        /// <param name="upColor">柱状图上涨时的颜色</param>
        /// <param name="downColor">柱状图下跌时的颜色</param>
        public void SetBar(string barName, Color upColor, Color downColor)
        {
            BarShape barshape = this.ShapeManager.GetShape(barName) as BarShape;
            barshape.UpColor = upColor;
            barshape.DownColor = downColor;
        }

        /// <summary>
        /// 设置柱状图方法
        /// </summary>
        /// <param name="barName">柱状图ID</param>
        /// <param name="downColor">柱状图颜色</param>
        /// <param name="dashPattern">柱状图为虚线的显示格式，为null时显示为实线。数组的偶数下标为实线的长度，基数下标为虚线的长度</param>
        public void SetBar(string barName, Color downColor, float[] dashPattern = null)
        {
            BarShape barshape = this.ShapeManager.GetShape(barName) as BarShape;
            barshape.DownColor = downColor;
            // The dash pattern is stored as ZeroLineStyle; the default null is passed through
            // unchanged.
            barshape.ZeroLineStyle = dashPattern;
        }

        /// <summary>
        /// 设置线段中文名称方法
        /// </summary>
        /// <param name="name">线段ID</param>
        /// <param name="displayName">中文名称</param>
        public void SetLine(string name, string displayName)
        {
            LineShape lineshape = this.ShapeManager.GetShape(name) as LineShape;
            lineshape.Title = displayName;
        }

        /// <summary>
        /// 设置线段方法
        /// </summary>
        /// <param name="lineName">线段ID</param>
        /// <param name="lineColor">线段颜色</param>
        /// <param name="width">线段宽度</param>
        /// <param name="lineType">线段类型，例如折线，阶梯，柱状等</param>
        /// <param name="lineStyle">线段样式，例如实线，虚线</param>
        public void SetLine(string lineName, Color lineColor, int width, LineType lineType = LineType.Line, ELineStyle lineStyle = ELineStyle.LineType_Solid)
        {
            // In this overload, an ID that is missing or not a LineShape returns without changing
            // anything.
            LineShape lineshape = this.ShapeManager.GetShape(lineName) as LineShape;
            if (lineshape == null)
                return;
            lineshape.LineColor = lineColor;
            lineshape.LineWidth = width;
            lineshape.LineType = lineType;
            lineshape.LineStyle = lineStyle;
        }

        /// <summary>
        /// 设置线段显示位数方法
        /// </summary>
        /// <param name="lineName">线段ID</param>
        /// <param name="digit">需要显示的小数位数</param>
        public void SetLine(string lineName, int digit)
        {
            LineShape lineshape = this.ShapeManager.GetShape(lineName) as LineShape;
            lineshape.Digit = digit;
        }

        /// <summary>
        /// 添加线段方法
        /// </summary>
        /// <param name="name">线段ID</param>
        /// <param name="divID">图表层ID</param>
        /// <returns>返回当前创建的图表对象</returns>
        public LineShape AddLine(string name, int divID)
        {
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                LineShape lineshape = new LineShape();
                lineshape.DivID = divID;
                lineshape.ZOrder = divID;
                lineshape.RenderContext = this;
                lineshape.LineColor = Color.Yellow;      //默认颜色Yellow
                lineshape.ShapeID = name;
                lineshape.Legend = new LegendItem();
                chartDiv.YScaleField.Add(name);
                lineshape.Title = name;
                this.ShapeManager.AddShape(lineshape);
                // Line values are kept in a Numberic column named by the ID, which is also the ID
                // checked for duplicates above.
                this.DataSource.Default.AddColumn(name, EColumnDataType.Numberic);
                this.IsReSampleFlag = true;
                return lineshape;
            }
            else
                return null;
        }

        /// <summary>
        /// 添加折线方法
        /// </summary>
        /// <param name="name">折线ID</param>
        /// <param name="divID">图表层ID</param>
        /// <returns>返回当前创建的图表对象</returns>
        public ProbabilityShape AddProbabilityLine(string name, int divID)
        {
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                ProbabilityShape lineshape = new ProbabilityShape();
                lineshape.DivID = divID;
                lineshape.ZOrder = divID;
                lineshape.RenderContext = this;
                lineshape.LineColor = Color.Yellow;      //默认颜色Yellow
                lineshape.ShapeID = name;
                // ProbabilityShape and ProfitShape get explicit ShapeType values, while AddLine
                // sets none and leaves LineShape's own default.
                lineshape.ShapeType = ShapeType.Probability;
                chartDiv.YScaleField.Add(name);
                lineshape.Title = name;
                this.ShapeManager.AddShape(lineshape);
                this.DataSource.Default.AddColumn(name, EColumnDataType.Numberic);

                return lineshape;
            }
            else
                return null;
        }

        public ProfitShape AddProfitLine(string name, int divID)
        {
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                ProfitShape lineshape = new ProfitShape();
                lineshape.DivID = divID;
                lineshape.ZOrder = divID;
                lineshape.RenderContext = this;
                lineshape.LineColor = Color.Yellow;      //默认颜色Yellow
                lineshape.ShapeID = name;
                lineshape.ShapeType = ShapeType.Profit;
                chartDiv.YScaleField.Add(name);
                lineshape.Title = name;
                this.ShapeManager.AddShape(lineshape);
                this.DataSource.Default.AddColumn(name, EColumnDataType.Numberic);

                return lineshape;
            }
            else
                return null;
        }

        /// <summary>
        /// 添加表格方法
        /// </summary>
        /// <param name="name">表格对象的名称</param>
        /// <returns>返回当前创建的表格对象</returns>
        public TableShape AddTable(string name, int divID)
        {
            if ((name == null) || (this.DataSource.Default.ContainsColumn(name)))
                return null;
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                // TableShape receives the chart through its constructor instead of through
                // RenderContext as the other shapes do.
                TableShape tableShape = new TableShape(this);
                tableShape.DivID = divID;
                tableShape.ZOrder = divID;
                tableShape.ShapeID = name;
                tableShape.ShapeType = ShapeType.Table;
                chartDiv.YScaleField.Add(name);
                tableShape.Title = name;        //中文名称
                this.ShapeManager.AddShape(tableShape);
                // Table rows sit in a TableDataRow-typed column; SetTableValue also ensures that
                // column through EnsureCloumns.
                this.DataSource.Default.AddColumn(name, EColumnDataType.TableDataRow);

                return tableShape;
            }
            else
                return null;
        }

        /// <summary>
        /// Scans the indicators in dictionary enumeration order and returns the first one whose
        /// ShapeList contains the shape's ID. It returns null for a null shape, a null Indicators
        /// collection or no match.
        /// </summary>
        public Indicator GetIndicator(BaseShape shape)
        {
            Indicator indicator = null;
            if (shape == null || this.Indicators == null)
                return indicator;
            foreach (var item in this.Indicators.Values)
            {
                var dict = item.ShapeList;
                if (dict != null && dict.ContainsKey(shape.ShapeID))
                {
                    indicator = item;
                    break;
                }
            }
            return indicator;
        }

        /// <summary>
        /// Returns every indicator for which ContainDivID reports the div, as a new list.
        /// </summary>
        public List<Indicator> GetIndicators(int divID)
        {
            return this.Indicators.Values.Where(it => it.ContainDivID(divID)).ToList();
        }

        /// <summary>
        /// True exactly when GetIndicator finds an owning indicator for the shape.
        /// </summary>
        public bool GetIsIndicator(BaseShape bs)
        {
            if (bs == null)
                return false;
            var indicator = GetIndicator(bs);
            if (indicator == null)
                return false;
            return true;
        }

        /// <summary>
        /// An existing ID returns the stored indicator unchanged; the new code, name, parameters
        /// and icon are ignored in that case.
        /// </summary>
        public Indicator AddIndicator(string id, string code, string name, Dictionary<string, string> parameters, MarkStyle icon)
        {
            if (this.Indicators.ContainsKey(id))
            {
                return this.Indicators[id];
            }
            var indicator = new Indicator(id, code, name, parameters);
            if (indicator != null)
            {
                indicator.Graph = this;
                indicator.Icon = icon;
                this.Indicators.Add(id, indicator);
            }

            return indicator;
        }
        /// <summary>
        /// Removes every indicator with this code, not only the first. IDs are collected first and
        /// removed afterwards, because removing from a Dictionary while enumerating its Values
        /// throws InvalidOperationException.
        /// </summary>
        public void DeleteIndicator(string code)
        {
            List<string> list = new List<string>();
            foreach (var item in this.Indicators.Values)
            {
                if (item.Code == code)
                {
                    item.Remove();
                    list.Add(item.ID);
                }
            }
            foreach (var item in list)
            {
                this.Indicators.Remove(item);
            }
            // The chart is refreshed with no div list and no forced sort once all matching
            // indicators are gone.
            RefreshGraph(null, false, false);
        }

        /// <summary>
        /// Only clears the data of indicators with this code; they stay registered in Indicators.
        /// </summary>
        public void ClearIndicatorData(string code)
        {
            foreach (var item in this.Indicators.Values)
            {
                if (item.Code == code)
                {
                    item.ClearData();
                }
            }
        }

        /// <summary>
        /// Uses the same two-pass removal as the code overload but does not call RefreshGraph, so
        /// the caller decides when to redraw.
        /// </summary>
        public void DeleteIndicator(int divID)
        {
            List<string> list = new List<string>();
            foreach (var item in this.Indicators.Values)
            {
                if (!item.ContainDivID(divID))
                    continue;
                item.Remove();
                list.Add(item.ID);
            }
            foreach (var item in list)
            {
                this.Indicators.Remove(item);
            }
        }

        /// <summary>
        /// Sets SelectedIndicator even when it is null and marks each of its shapes selected;
        /// shapes that are already selected elsewhere are not cleared.
        /// </summary>
        private void SelectAllIndicatorShape(Indicator indicator)
        {
            this.SelectedIndicator = indicator;
            if (indicator != null && indicator.ShapeList != null)
            {
                foreach (var shape in indicator.ShapeList.Values)
                {
                    shape.IsSelected = true;
                }
            }
        }

        #endregion

        #region 指标
        /// <summary>
        /// CreateIndicatorEx returns null for any type other than DynamicZigZag, in which case
        /// nothing is added and null is returned.
        /// </summary>
        public BaseIndicatorEx AddIndicatorEx(IndicatorType indType)
        {
            var BaseIndicatorEx = CreateIndicatorEx(indType);
            if (BaseIndicatorEx != null)
            {
                BaseIndicatorEx.Graph = this;
                this.IndicatorExs.Add(BaseIndicatorEx);
            }

            return BaseIndicatorEx;
        }

        public BaseIndicatorEx CreateIndicatorEx(IndicatorType indType)
        {
            BaseIndicatorEx result = null;
            if (indType == IndicatorType.DynamicZigZag)
            {
                result = new IndicatorDynamicZigZag();
            }

            return result;
        }

        /// <summary>
        /// 删除指标
        /// </summary>
        /// <param name="indicator">需要删除的指标</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool DeleteIndicatorEx(BaseIndicatorEx indicator)
        {
            // Removal returns true without checking whether the indicator was in IndicatorExs.
            indicator.Remove();
            IndicatorExs.Remove(indicator);
            return true;
        }

        /// <summary>
        /// Computes one row, the given index, for each registered extended indicator.
        /// </summary>
        public void CalcIndicatorEx(int index)
        {
            foreach (var item in IndicatorExs)
            {
                item.Set(index);
            }
        }

        /// <summary>
        /// 全部计算指标
        /// </summary>
        public void RecalcIndicatorEx()
        {
            // With no extended indicators it returns at once, so no range reset or repaint
            // happens.
            if (this.IndicatorExs.Count == 0) return;
            foreach (var item in IndicatorExs)
            {
                // Every indicator is set for every row from 0 to RowCount - 1. Only afterwards are
                // the visible window and extremes recomputed, so the new values are included.
                for (int i = 0; i < this.DataSource.Default.RowCount; i++)
                {
                    item.Set(i);
                }
            }
            ResetVisibleRecord();
            SetExtremeVisibleValue();
            this.Invalidate();
            this.IsReSampleFlag = true;
        }
        #endregion
        #region 图形形状函数
        /// <summary>
        /// 删除当前所有的图形形状，外部程序要删除指定的形状请调用DeleteShape函数
        /// </summary>
        /// <returns>是否成功删除</returns>
        public bool DeleteShape(ShapeType? shapeType = null)
        {
            // Shapes with CanDelete false are skipped. A non-null shapeType limits deletion to
            // that type, and null deletes every deletable shape.
            var list = this.ShapeManager.GetAllShapes();
            for (int i = 0; i < list.Count; i++)
            {
                var shape = list[i];
                if (!shape.CanDelete)
                    continue;
                if (shapeType != null && shapeType != shape.ShapeType)
                    continue;
                DeleteShape(shape);
            }
            // The result is true whatever was removed.
            bool bResult = true;
            this.Invalidate();
            return bResult;
        }

        /// <summary>
        /// Removes, through RemoveChartDiv, every div whose LayerID matches. The div list is copied
        /// first so that RemoveChartDiv can change DicChartDiv during the loop.
        /// </summary>
        public void DeleteShapeByLayerID(int layerID)
        {
            List<ChartDiv> chartDivs = DicChartDiv.Values.ToList();
            for (int i = chartDivs.Count - 1; i >= 0; i--)
            {
                ChartDiv chartDiv = chartDivs[i];
                if (chartDiv.LayerID == layerID)
                {
                    RemoveChartDiv(chartDiv.DivID);
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="shape">需要删除的图形形状</param>
        /// <returns>是否成功删除</returns>
        public bool DeleteShape(BaseShape shape)
        {
            // DivID is set to -1 before the shape's data is cleared and it leaves ShapeManager, so
            // the removed shape no longer refers to a live div.
            if (shape == null)
                return false;

            shape.DivID = -1;
            shape.ClearData(true);
            this.ShapeManager.RemoveShape(shape);
            return true;
        }
        #endregion

        #region 位次相关函数
        /// <summary>
        /// Returns the 1-based last record of a window starting at firstVisibleRecord, clamped to
        /// [1, RowCount]. Example: first 91, maximum 20, 100 rows gives 110, capped to 100. With no
        /// rows the result becomes 1.
        /// </summary>
        private int GetLastVisibleRecord(int firstVisibleRecord)
        {
            int tmpMaxCount = GetMaxVisibleRecord();
            int nLast = firstVisibleRecord + tmpMaxCount - 1;
            if (nLast > DataSource.Default.RowCount)
                nLast = DataSource.Default.RowCount;
            if (nLast < 1)
                nLast = 1;
            return nLast;
        }
        #endregion

        #region 滚动函数
        /// <summary>
        /// 向左滚动
        /// </summary>
        /// <param name="step">滚动的步长（单位：1）</param>
        public void ScrollLeft(int step)
        {
            // A window already at record 1 stays put.
            if (FirstVisibleRecord <= 1)
                return;
            // The second test uses the value already reduced by the first, so the window snaps to
            // 1 when less than one more step remains. From 5 with step 3 it goes to 2 and then 1;
            // from 10 it stops at 7.
            if ((FirstVisibleRecord - step) >= 1)
                FirstVisibleRecord -= step;
            if ((FirstVisibleRecord < 1) || ((FirstVisibleRecord - step) < 1))
                FirstVisibleRecord = 1;
            LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
        }

        /// <summary>
        /// 向右滚动
        /// </summary>
        /// <param name="step">滚动的步长（单位：1）</param>
        public void ScrollRight(int step)
        {
            // nMaxFirst is how many records lie before the last full screen. Example: 100 rows and
            // 20 per screen give 80, so FirstVisibleRecord is capped at 81; from 78 with step 5 it
            // becomes 83 and then 81.
            int nMaxFirst = DataSource.Default.RowCount - GetMaxVisibleRecordExceptSpace();

            if ((FirstVisibleRecord - 1) < nMaxFirst)
            {
                FirstVisibleRecord += step;
                if (FirstVisibleRecord > (nMaxFirst + 1))
                    FirstVisibleRecord = (nMaxFirst + 1);
            }
            // The last record is recomputed even when the first did not move.
            LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
        }
        #endregion

        #region zoom methods

        /// <summary>
        /// 放大方法
        /// </summary>
        public void ZoomIn()
        {
            if (!AllowZoom || this.IsReSetSampleCount)
                return;
            // Once the per-record width reaches MaxXScaleSize, zooming in stops.
            if (CommonUtils.GreaterOrEquals(this.XScalePixel, MaxXScaleSize))
                return;

            IfZoom = true;

            Point mousePt = this.PointToClient(MousePosition);
            // The anchor record is by default the last visible one; GetX takes 0-based positions,
            // hence LastVisibleRecord - 1.
            Point stayPt = new Point(GetX(LastVisibleRecord - 1), 0);
            int stayIndex = LastVisibleRecord - 1;
            // With the crosshair shown, the crosshair record is the anchor. When isUpdate is set,
            // the saved lastZoomPt is reused instead of recomputing the pixel, so repeated zooms
            // keep the same screen point.
            if (ShowCrossHair)
            {
                stayIndex = this.CrossStopIndex;
                if (isUpdate)
                {
                    stayPt = lastZoomPt;
                }
                else
                {
                    stayPt = new Point(GetX(stayIndex), 0);
                }
            }
            else
            {
                stayIndex = LastVisibleRecord - 1;
                stayPt = new Point(GetX(stayIndex), 0);
            }
            // Alt with AllowDirectZoom saves the current window and width once, guarded by
            // IsZoomStatus. It then shows the crosshair record alone across the full work space;
            // the Alt branch of ZoomOut restores the saved values.
            if (this.AllowDirectZoom && Control.ModifierKeys == Keys.Alt)
            {
                if (!IsZoomStatus)
                {
                    ZoomLastFirstIndex = FirstVisibleRecord;
                    ZoomLastLastIndex = LastVisibleRecord;
                    ZoomLastXScalePixel = XScalePixel;
                    FirstVisibleRecord = CrossStopIndex + 1;
                    LastVisibleRecord = FirstVisibleRecord;
                    int workSpaceX = (int)GetWorkSpaceX();
                    // Even widths are reduced by one, so an 800-pixel work space gives 799,
                    // matching ZoomInRegion, which also keeps whole-pixel widths odd.
                    if (workSpaceX % 2 == 0)
                    {
                        workSpaceX--;
                    }
                    XScalePixel = workSpaceX;
                    IsZoomStatus = true;
                }

            }
            else if (CommonUtils.GreaterOrEquals(XScalePixel, 1))
            {
                // Whole-pixel widths grow by 2 (1, 3, 5 and so on). A width that comes from a
                // fraction, such as 1.5, becomes 3.5 and is clamped back to 3.
                XScalePixel += 2;

                if (XScalePixel > 3 && XScalePixel < 5)
                {
                    XScalePixel = 3;
                }
            }
            else
            {
                // Sub-pixel widths grow by 0.02 and are capped at 1; for example 0.99 becomes 1.01
                // and then 1.
                XScalePixel += 0.02f;
                if (XScalePixel > 1)
                    XScalePixel = 1;
            }

            // After the width changes, the window is shifted so the anchor record stays under its
            // pixel.
            int nowMax = GetMaxVisibleRecord();
            AdjustToMousePt(stayPt, stayIndex, nowMax, false);

        }

        /// <summary>
        /// 缩小方法
        /// </summary>
        public void ZoomOut()
        {
            if (!AllowZoom || this.IsReSetSampleCount)
                return;

            // Once scrolled away from the start and narrower than MinXScaleSize, zooming out pages
            // back a screen with NextScreen(-1) instead of shrinking further.
            if (FirstVisibleRecord > 1 && XScalePixel < MinXScaleSize)
            {
                NextScreen(-1);
                return;
            }
            // With all records on screen, ShapeZoomChanged is raised. Zooming then stops if the
            // width is already at or below DefaultXScaleSize.
            if (FirstVisibleRecord == 1 && LastVisibleRecord == DataSource.Default.RowCount)
            {
                if (ShapeZoomChanged != null)
                    ShapeZoomChanged();
                if (XScalePixel <= TradeChart.DefaultXScaleSize)
                    return;
            }

            IfZoom = true;

            Point mousePt = this.PointToClient(MousePosition);
            Point stayPt = new Point(GetX(LastVisibleRecord - 1), 0);
            int stayIndex = LastVisibleRecord - 1;
            if (ShowCrossHair)
            {
                stayIndex = this.CrossStopIndex;
                if (isUpdate)
                {
                    stayPt = lastZoomPt;
                }
                else
                {
                    stayPt = new Point(GetX(stayIndex), 0);
                }
            }
            else
            {
                stayIndex = LastVisibleRecord - 1;
                stayPt = new Point(GetX(stayIndex), 0);
            }

            float workSpace = 1;
            // The Alt branch takes the window and width saved by ZoomIn's Alt branch.
            // AdjustToMousePt below recomputes both window ends from the anchor, so the restored
            // width is what carries over.
            if (this.AllowDirectZoom && Control.ModifierKeys == Keys.Alt)
            {
                FirstVisibleRecord = ZoomLastFirstIndex;
                LastVisibleRecord = ZoomLastLastIndex;
                workSpace = ZoomLastXScalePixel;
                IsZoomStatus = false;
            }
            else
            {
                workSpace = GetZoomOutXScalePixel();
            }
            XScalePixel = workSpace;
            int nowMax = GetMaxVisibleRecord();

            AdjustToMousePt(stayPt, stayIndex, nowMax, true);
        }

        /// <summary>
        /// Whole-pixel widths above 1 shrink by 2 and others by 0.02; 3 becomes 1 and 1 becomes
        /// 0.98. A result below both DefaultXScaleSize and MinXScaleSize is raised to
        /// MinXScaleSize.
        /// </summary>
        private float GetZoomOutXScalePixel()
        {
            float result = XScalePixel;
            if (CommonUtils.Greater(result, 1))
            {
                result -= 2;
            }
            else
                result -= 0.02f;
            if (result < TradeChart.DefaultXScaleSize && result < MinXScaleSize)
                result = MinXScaleSize;
            return result;
        }

        /// <summary>
        /// 放大特定区域
        /// </summary>
        /// <param name="first">需要放大的图表区域的起始位次</param>
        /// <param name="last">需要放大的图表区域的结束位次</param>
        public void ZoomInRegion(int first, int last)
        {
            // At maximum width, or when first is past the last row, only a repaint happens.
            if (CommonUtils.GreaterOrEquals(this.XScalePixel, MaxXScaleSize) || (first + 1 > DataSource.Default.RowCount))
            {
                this.Invalidate();
                return;
            }
            float widthStep = 0.01f;
            float increastStep = 0.1f;

            Int64 count = last - first + 1;

            // The width that would fit count records into the work space. Example: 800 pixels for
            // 400 records gives 2.
            float newPixelWidth = GetWorkSpaceX() / count;

            // Below one pixel, the width is rounded up to the next multiple of 0.1, or of 0.01
            // when it is 0.1 or less. For example 0.35 gives 0.4 and 0.057 gives 0.06, so slightly
            // fewer than count records fit.
            if (newPixelWidth < 1)
            {
                float step = CommonUtils.Greater(newPixelWidth, increastStep) ? increastStep : widthStep;
                float rate = newPixelWidth / step;
                rate = (int)rate;
                this.XScalePixel = (float)(rate + 1) * step;
            }
            else
            {
                // Whole-pixel widths are rounded half away from zero and reduced to odd: 2 gives 1
                // and 8 gives 7. The result is then capped at MaxXScaleSize.
                int round = (int)Math.Round(newPixelWidth, 0, MidpointRounding.AwayFromZero);
                if (round % 2 == 0)
                    this.XScalePixel = round - 1;
                else
                    this.XScalePixel = round;

                if (this.XScalePixel > this.MaxXScaleSize)
                    this.XScalePixel = this.MaxXScaleSize;
            }

            int tmpMaxCount = this.GetMaxVisibleRecord();
            // first is 0-based while FirstVisibleRecord is 1-based, hence the + 1.
            this.FirstVisibleRecord = first + 1;
            if (this.FirstVisibleRecord < 1)
                this.FirstVisibleRecord = 1;

            this.LastVisibleRecord = GetLastVisibleRecord(this.FirstVisibleRecord);
            this.SetExtremeVisibleValue();
            this.ResetCrossOverRecord();
            this.Invalidate();
            // Focus moves keyboard input to the chart after the region zoom.
            Focus();
        }

        /// <summary>
        /// 按照保持不动的点调整可见区域
        /// </summary>
        /// <param name="pt">保持不动的点</param>
        /// <param name="oriIndex">该点对应的数据位次</param>
        /// <param name="nowMax">当前最大可见数量</param>
        /// <param name="isZoomOut">是否为缩小操作</param>
        private void AdjustToMousePt(Point pt, int oriIndex, int nowMax, bool isZoomOut)
        {
            // Computes how many records of the new width fit left of the anchor pixel. Example:
            // anchor at X 460 with a 60-pixel left area is 400 pixels in; at width 5 that is 80
            // records, so anchor index 300 gives a first record of 220.
            int offsetX = pt.X - ChartLeftAreaWidth;
            int first = oriIndex - (int)(offsetX / XScalePixel);
            FirstVisibleRecord = first < 1 ? 1 : first;
            // For widths of at least one pixel, the gap between the anchor index and the index
            // GetIndexByPoint now finds at that pixel is added. Because of Math.Abs, this
            // correction only moves the window rightward.
            if (XScalePixel >= 1)
            {
                int pointIndex = GetIndexByPoint(pt);
                int diff = Math.Abs(oriIndex - pointIndex);
                FirstVisibleRecord += diff;
                if (FirstVisibleRecord < 1)
                    FirstVisibleRecord = 1;
            }
            LastVisibleRecord = GetLastVisibleRecord(FirstVisibleRecord);
            // When zooming out has pushed the window to the end of the data past the last full
            // screen, First is pulled back to RowCount minus one screen, for example 100 - 40 =
            // 60. The crosshair pixel is then saved as lastZoomPt for the next zoom.
            if (isZoomOut && LastVisibleRecord == DataSource.Default.RowCount && FirstVisibleRecord > 1
                && FirstVisibleRecord > DataSource.Default.RowCount - GetMaxVisibleRecordExceptSpace())
            {
                int maxFirst = DataSource.Default.RowCount - GetMaxVisibleRecordExceptSpace();
                FirstVisibleRecord = maxFirst < 1 ? 1 : maxFirst;
                lastZoomPt = new Point(GetX(CrossStopIndex), 0);
            }
        }
        #endregion

        #region 坐标字段
        /// <summary>
        /// 设置X轴字段
        /// </summary>
        /// <param name="field">X轴字段名称</param>
        /// <param name="xScaleType">X轴类型</param>
        public void SetXScaleField(string field, XScaleType xScaleType)
        {
            // XScaleType is always set. The field is adopted only when it is non-empty and not yet
            // a column; it then becomes a Key column and the primary key. An existing column
            // leaves XScaleField unchanged.
            this.XScaleType = xScaleType;
            if (!string.IsNullOrEmpty(field) && !this.DataSource.Default.ContainsColumn(field))
            {
                this.XScaleField = field;
                this.DataSource.Default.AddColumn(this.XScaleField, EColumnDataType.Key);
                this.DataSource.Default.SetPrimaryKey(this.XScaleField);
            }
        }

        /// <summary>
        /// 设置图表层的Y轴字段
        /// </summary>
        /// <param name="divID">图表层ID</param>
        /// <param name="field">Y轴字段名称</param>
        public void SetYScaleField(int divID, string[] field)
        {
            // Replaces the div's whole Y field list, including IDs added by AddLine, AddBar and
            // AddMark. An unknown div ID is ignored.
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                chartDiv.YScaleField.Clear();
                foreach (var item in field)
                {
                    chartDiv.YScaleField.Add(item);
                }
            }
        }
        #endregion

        #region 界面刷新和更新函数

        /// <summary>
        /// 刷新函数
        /// </summary>
        /// <param name="divList">需要重新计算极值的图表层</param>
        /// <param name="forceSort">是否强制按时间排序</param>
        /// <param name="disposing">是否正在释放，释放时不刷新</param>
        public void RefreshGraph(List<ChartDiv> divList = null, bool forceSort = false, bool disposing = false)
        {
            if (disposing || this.IsDisposed)
                return;
            // Sorting comes first so that the range, extreme and grid steps after it see rows in
            // date order.
            if (this.DataSource.Default.IsRequireSort || forceSort)
            {
                DataSource.Default.SortedByDateTimeAsc();
            }
            this.ResetYScaleField();
            this.ResetSizeAndRange();
            this.SetExtremeVisibleValue(divList);
            this.ResetCrossOverRecord();
            this.MakeGridTimeDatas();
            this.Invalidate();
        }

        /// <summary>
        /// With no data source nothing is reset. Otherwise data is cleared, the window is set to 0,
        /// each div's digits are reset, and disposing is passed to RefreshGraph, which then skips
        /// the redraw.
        /// </summary>
        public void ClearGraph(bool disposing = false)
        {
            if (this.DataSource == null || this.DataSource.Default == null)
                return;
            this.DataSource.Clear();

            //变量重置
            this.FirstVisibleRecord = 0;
            this.LastVisibleRecord = 0;
            this.CrossStopIndex = 0;
            var dict = this.DicChartDiv;
            if (dict != null)
            {
                dict.ToList().ForEach(x => x.Value.ResetDigits());
            }
            this.RefreshGraph(null, false, disposing);
        }

        /// <summary>
        /// 清除画图
        /// </summary>
        public void ClearShape()
        {
            // Shapes are removed from the end backwards regardless of CanDelete, unlike
            // DeleteShape(ShapeType?), and ClearGraph then empties the data.
            var list = this.ShapeManager.GetAllShapes();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                this.DeleteShape(list[i]);
            }
            this.ClearGraph();
        }

        /// <summary>
        /// 将所有图表层的坐标范围类型复位为默认
        /// </summary>
        public void ResetChartDivYScaleRangleType()
        {
            // Every div's Y range type goes back to Screen.
            foreach (var item in this.DicChartDiv.Values)
            {
                item.YScaleRangleType = ECoordinateRange.Screen;
            }

        }
        #endregion

        #region 获取(读取)属性函数
        /// <summary>
        /// 读取指定位次图形形状指定字段的属性值
        /// </summary>
        /// <param name="field">指定字段名称</param>
        /// <param name="index">指定的位次</param>
        /// <returns>返回字段属性值</returns>
        public object GetValue(string field, int index)
        {
            // index is 0-based and must be below RowCount. A missing column or a null cell gives
            // null.
            if (this.DataSource.Default.RowCount >= index + 1)
            {
                if (!this.DataSource.Default.ContainsColumn(field))
                    return null;
                var row = this.DataSource.Default.GetRow(index);
                if (row[field] != null)
                {
                    return row[field];
                }
            }
            return null;
        }


        /// <summary>
        /// 读取指定位次图形形状指定字段的属性值
        /// </summary>
        /// <param name="field">指定字段名称</param>
        /// <param name="xValue">指定的X值</param>
        /// <returns>返回字段属性值</returns>
        public object GetValue(string field, double xValue)
        {
            // Looks the cell up by X value through GetRowValue instead of by position; a missing
            // column gives null.
            if (!this.DataSource.Default.ContainsColumn(field))
                return null;
            var result = this.DataSource.Default.GetRowValue(field, xValue);
            if (result != null)
                return result;
            return null;
        }

        /// <summary>
        /// 设置指定位次图形形状的属性值
        /// </summary>
        /// <param name="field">图形形状的字段名称</param>
        /// <param name="value">设置的值</param>
        /// <param name="index">图形形状指定的数据位次</param>
        public void SetValue(string field, object value, int index)
        {
            if (this.DataSource == null || this.DataSource.Default == null)
                return;
            // Only rows that already exist are written; a later index is dropped without error. A
            // missing column is created as Object first.
            if (this.DataSource.Default.RowCount >= index + 1)
            {
                if (!this.DataSource.Default.ContainsColumn(field))
                    this.DataSource.Default.AddColumn(field, EColumnDataType.Object);

                var row = this.DataSource.Default.GetRow(index);
                if (row != null)
                {
                    row[field] = value;
                }

                // Besides the row cell, the value is also passed to SetLastValue for the same
                // index and field.
                this.DataSource.Default.SetLastValue(index, field, value);
            }
        }

        /// <summary>
        /// 设置指定位次图形形状的属性值
        /// </summary>
        /// <param name="field">图形形状的字段名称</param>
        /// <param name="value">设置的值</param>
        /// <param name="xValue">图形形状指定的数据X值</param>
        /// <returns>位置</returns>
        public int SetValue(string field, object value, double xValue)
        {
            // Updates the cell at this X value, or adds a row when SetCellValue finds none. A new
            // row also gets the X value written into XScaleField, whose column is created if
            // missing.
            if (this.DataSource == null || this.DataSource.Default == null)
                return -1;
            if (!this.DataSource.Default.ContainsColumn(field))
                this.DataSource.Default.AddColumn(field, EColumnDataType.Object);
            if (!this.DataSource.Default.SetCellValue(xValue, field, value))
            {
                //不存在时添加
                var row = this.DataSource.Default.AddRow(xValue, field, value);
                if (!this.DataSource.Default.ContainsColumn(this.XScaleField))
                    this.DataSource.Default.AddColumn(this.XScaleField, EColumnDataType.Key);
                row.Value[this.XScaleField] = xValue;
            }

            this.DataSource.Default.SetLastValue(xValue, field, value);

            // Returns the row index of the X value after the write, or -1 when there is no data
            // source.
            return this.DataSource.Default.FindRowIndex(xValue);
        }

        /// <summary>
        /// AddXLabel maps the label to an X value. The value and the label are both stored at that
        /// X, and the position from the first write is returned.
        /// </summary>
        public int SetValue(string field, object value, string xLabel)
        {
            var xValue = this.DataSource.Default.AddXLabel(xLabel);
            var pos = this.SetValue(field, value, xValue);
            this.SetValue(this.XScaleLableField, xLabel, xValue);
            return pos;
        }

        public void SetTableValue(string shapeID, TableDataRow value, double xValue)
        {
            if (this.DataSource == null || this.DataSource.Default == null)
                return;

            ITBColumn tbColumn = this.DataSource.Default.EnsureCloumns(shapeID, EColumnDataType.TableDataRow);
            TableShape tableShape = GetShape(shapeID) as TableShape;
            TableColumn colKey = tableShape.KeyColumn;
            // With a key column, the existing row is found by the incoming item at the key's data
            // index. Without one, xValue is truncated to a row index and that row's table data is
            // read.
            int keyDataIndex = colKey == null ? -1 : colKey.DataIndex;
            List<object> vals = value.DataRowItem;
            TableDataRow dataRow = null;
            int position = -1;
            if (colKey != null)
            {
                position = keyDataIndex;
                dataRow = tableShape.GetDataRowByKey(vals[position]);
            }
            else
            {
                position = (int)xValue;
                dataRow = this.DataSource.Default.GetRow(position).ReadTableDataRow(shapeID);
            }
            // A matching row is merged in place through UpdateDataByNoNull and reported as
            // changed. In the keyed case, position holds the key column's data index.
            if (dataRow != null)
            {
                dataRow.UpdateDataByNoNull(value);
                this.DataSource.Default.RaiseDataSourceChanged(ListChangedType.ItemChanged, position);
            }
            else
            {
                // With no match, the X key is created if absent, the row is appended to the column
                // and registered in the shape's key dictionary, and ItemAdded is raised.
                if (!this.DataSource.Default.ContainKey(xValue))
                    this.DataSource.Default.CreateKey(xValue);
                tbColumn.AppendTableDataRow(value);
                tableShape.AddKeyDataRowDic(value);
                this.DataSource.Default.RaiseDataSourceChanged(ListChangedType.ItemAdded, position);
            }
        }

        public void SetTableDynamicValue(string shapeID, string field, object value, object keyValue)
        {
            if (this.DataSource == null || this.DataSource.Default == null)
                return;
            TableShape tableShape = GetShape(shapeID) as TableShape;
            TableColumn colKey = tableShape.KeyColumn;
            // The target column is the first whose ColumnText equals field.
            TableColumn colDynamic = tableShape.Columns.Where(it => it.ColumnText == field).FirstOrDefault();
            int keyDataIndex = colKey == null ? -1 : colKey.DataIndex;
            object val = value;
            TableDataRow dataRow = null;
            if (colKey != null)
            {
                dataRow = tableShape.GetDataRowByKey(keyValue);
            }
            else
            {
                // Without a key column, keyValue is read as a 1-based row number, so "3" addresses
                // row index 2. Text that does not parse returns without a change.
                int position = -1;
                if (!int.TryParse(string.Format("{0}", keyValue), out position))
                {
                    return;
                }
                dataRow = this.DataSource.Default.GetRow(position - 1).ReadTableDataRow(shapeID);
            }

            if (dataRow != null)
            {
                if (dataRow.DataRowItem == null)
                {
                    dataRow.DataRowItem = new List<object>();
                }
                List<object> rowItem = dataRow.DataRowItem;
                // An index inside the row replaces that item; otherwise the value is appended at
                // the end. With 3 items and DataIndex 3 it lands at 3, but with DataIndex 5 it
                // also lands at 3.
                if (colDynamic.DataIndex < rowItem.Count)
                {
                    rowItem[colDynamic.DataIndex] = val;
                }
                else
                {
                    rowItem.Add(val);
                }
            }
            else
            {
                // With no existing row, a new one is built holding only the key and this value.
                this.AddDynamcColRow(tableShape, colKey, colDynamic, shapeID, keyValue, value);
            }
        }

        private void AddDynamcColRow(TableShape tableShape, TableColumn keyCol, TableColumn dynamicCol, string shapeID, object keyValue, object value)
        {
            TableDataRow row = new TableDataRow();
            //增加一行数据
            List<object> rowItem = new List<object>(new object[tableShape.Columns.Count]);
            if (keyCol != null && keyCol.DataIndex < rowItem.Count)
            {
                rowItem[keyCol.DataIndex] = keyValue;
            }
            if (dynamicCol != null && dynamicCol.DataIndex < rowItem.Count)
            {
                rowItem[dynamicCol.DataIndex] = value;
            }
            row.DataRowItem = rowItem;
            // The X value passed on is RowCount, one past the last row index.
            double xValue = DataSource.Default.RowCount;

            SetTableValue(shapeID, row, xValue);
        }

        #endregion

        #region 获取信息

        public Tuple<CandleShape, int> GetFirstCandleByTagID(int layerId)
        {
            var candleShape = null as CandleShape;
            // Takes the candle div for the layer and returns its first Candle-type shape, or null
            // if there is none, together with the div's ID.
            var candleDiv = this.GetCandleDivByLayer(layerId);
            foreach (BaseShape bs in this.ShapeManager.GetShapes(candleDiv.DivID))
            {
                if (bs.ShapeType == ShapeType.Candle)
                {
                    candleShape = bs as CandleShape;
                    break;
                }
            }
            return new Tuple<CandleShape, int>(candleShape, candleDiv.DivID);
        }

        public int GetX(int pos)
        {
            // pos is 0-based and FirstVisibleRecord 1-based. The left offset plus whole records
            // before pos, truncated, plus half a width rounded away from zero gives the pixel.
            // Example: left 60, First 11, width 5: pos 10 gives 60 + 0 + 3 = 63, and pos 12 gives
            // 73.
            return ChartLeftAreaWidth + (int)((pos + 1 - FirstVisibleRecord) * XScalePixel)
                + (int)Math.Round(XScalePixel / 2, 0, MidpointRounding.AwayFromZero);
        }

        public int GetX(int divID, double xValue)
        {
            if (Double.IsNaN(xValue) || Double.IsInfinity(xValue))
                return 0;

            // Maps the X value linearly between the first and last X values across the plot width
            // minus one record. Example: range 0 to 100, control width 1000, side areas 60 and 40,
            // width 4 gives 896 pixels, so 50 maps to 60 + 2 + 448 = 510.
            var lastValue = GetLastXValue();
            var firstValue = GetFirstXValue();
            var deltaVal = 0.0;
            // Equal first and last X values leave the offset at 0, placing the point at the left
            // area plus half a record.
            if (Math.Abs(lastValue - firstValue) > 0.0)
            {
                var oscCount = (this.Width - ChartLeftAreaWidth - ChartRightAreaWidth - XScalePixel);
                deltaVal = (xValue - firstValue) / (lastValue - firstValue) * oscCount;
            }

            if (double.IsNaN(deltaVal) || Double.IsInfinity(deltaVal) || deltaVal > int.MaxValue || deltaVal < int.MinValue)
            {//deltaVal在转int时，如果数值无穷大会报错
                return 0;
            }

            return Convert.ToInt32(this.ChartLeftAreaWidth + XScalePixel / 2 + deltaVal);
        }

        public int GetY(int divID, double chartValue, BaseShape bs, OverriedCoordinateInfo ocInfo = null)
        {
            // NaN or infinite values map to 0. Otherwise the shape's ZOrder, or 0 without a shape,
            // is passed to the four-argument GetY.
            if (Double.IsNaN(chartValue) || Double.IsInfinity(chartValue))
                return 0;

            int zOder = 0;
            if (bs != null)
                zOder = bs.ZOrder;
            return GetY(divID, chartValue, zOder, ocInfo);
        }

        #endregion

    }
}
