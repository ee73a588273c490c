/*
 * Wraps a TradeChart in a docked UserControl that has one styled main ChartDiv and a default
 * shape, and offers simple calls to add shapes, color and title them, push data points and
 * repaint. Construction styles the chart, adds it to Controls, creates mainChartDiv and then adds
 * a shape named MainShapeID, so every method that defaults to that name has a shape to act on.
 * Shapes are found by name through the chart, and most setters simply return when the name or its
 * div is not found. Callers push values with UpdateData and then call RefreshGraph, which rebuilds
 * the chart's graph and repaints it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    public partial class ChartUC : UserControl
    {
        #region Public
        /// <summary>
        /// 视图主体；
        /// </summary>
        public TradeChart Chart => chart;
        /// <summary>
        /// 主视图；
        /// </summary>
        public ChartDiv MainChartDiv => mainChartDiv;

        #endregion

        #region Private

        /// <summary>
        /// Created together with the control and put into Controls by Init; every public method
        /// acts on this instance.
        /// </summary>
        private TradeChart chart = new TradeChart();
        /// <summary>
        /// Set once in Init by the first AddChartDiv call. AddShape falls back to it, and
        /// SetChartTitle writes only to it.
        /// </summary>
        private ChartDiv mainChartDiv;

        private string XScaleLableField = string.Empty;
        /// <summary>
        /// Opaque blue that AddShape gives every new shape: both the up and down color for bar
        /// types, and the line color for lines.
        /// </summary>
        private Color shapeColor = Color.FromArgb(255, 0, 90, 181);

        #endregion

        /// <summary>
        /// Default shape name for all methods that target a shape; Init creates the first shape
        /// under this name.
        /// </summary>
        public const string MainShapeID = "MainShape";

        #region 生命周期

        public ChartUC(ShapeType shapeType)
        {
            InitializeComponent();
            Init(shapeType);
        }

        /// <summary>
        /// The chart is styled first, then added to Controls, then given its main div. AddShape
        /// runs last so the first shape lands in that div.
        /// </summary>
        private void Init(ShapeType shapeType)
        {
            Dock = DockStyle.Fill;

            chart.ScaleProvider = new ChartUCScaleProvider(chart);
            // The x field is named "x" and starts as a date axis; SetShapeXType can change the
            // axis type later.
            chart.SetXScaleField("x", SELREREX.TradeChart.Enums.XScaleType.Date);
            chart.HScrollBar.TrackerColor = Color.FromArgb(50, 240, 240, 240);

            chart.BackColor = Color.FromArgb(230, 230, 230);
            chart.Dock = DockStyle.Fill;
            // Pixel widths: a 200-pixel legend column on the right, a 100-pixel left Y scale and
            // no right Y scale.
            chart.RightLegendWidth = 200;
            chart.LeftYScaleWidth = 100;
            chart.MaxXScaleSize = 1999;
            chart.SpacePixel = 0;
            chart.LeftCoordinateType = ECoordinateType.Price;
            chart.RightCoordinateType = ECoordinateType.Price;
            chart.RightYScaleWidth = 0;
            chart.IsShowAllDataRange = true;
            chart.ShowMaxMinBox = false;
            chart.ShowTimeLine = false;
            chart.ShowLegend = true;
            chart.LineTextStyles[ELineTextField.Left].FillColor = GdiHelper.ForeColor;
            chart.LineTextStyles[ELineTextField.Price].LineColor = GdiHelper.BackColor;
            chart.ScaleProvider.ResetStyle();

            this.Controls.Add(chart);

            mainChartDiv = chart.AddChartDiv(-1, false, 100);
            // GdiHelper's fore and back colors are used the other way round here: the div is
            // filled with ForeColor, while its cross line and axis text use BackColor so they
            // contrast with that fill.
            mainChartDiv.BackColor = GdiHelper.ForeColor;
            mainChartDiv.CrossLineColor = GdiHelper.BackColor;
            mainChartDiv.LeftYScale.ForeColor = mainChartDiv.RightYScale.ForeColor = GdiHelper.BackColor;
            mainChartDiv.XScale.ForeColor = mainChartDiv.RightYScale.ForeColor = GdiHelper.BackColor;
            // The tip background is the helper red at alpha 200. The X scale height and tip offset
            // go through the Win32Helper DPI helpers.
            mainChartDiv.XScale.TipBackColor = Color.FromArgb(200, GdiHelper.Red);
            mainChartDiv.XScale.Height = Win32Helper.DpiH(40);
            mainChartDiv.XScale.TipOffset = Win32Helper.DpiPt(0, 6);

            AddShape(shapeType, MainShapeID, false);
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 添加形状；
        /// </summary>
        /// <param name="shapeType"></param>
        /// <param name="shapeName">形状名称；</param>
        /// <param name="addNewDiv"></param>
        public void AddShape(ShapeType shapeType, string shapeName = MainShapeID, bool addNewDiv = false)
        {
            // A new div is created only when addNewDiv is set or the chart has no divs; otherwise
            // the shape joins mainChartDiv. For example, AddShape(ShapeType.Line, "vol", true)
            // puts a line named vol in a new div of its own.
            ChartDiv chartDiv = null;

            if (addNewDiv || chart.DicChartDiv.Count == 0)
                chartDiv = chart.AddChartDiv(-1, false, 100);
            else
                chartDiv = mainChartDiv;

            // Returns without adding anything when no div could be obtained.
            if( chartDiv == null)
            {
                return;
            }
            
            // Types other than Bar, BarEx and Line add nothing. SetColor then finds no shape and
            // returns, unless a shape already has that name.
            switch (shapeType)
            {
                case ShapeType.Bar:
                    chart.AddBar(shapeName, chartDiv.DivID);
                    break;
                case ShapeType.BarEx:
                    chart.AddBarEx(shapeName, chartDiv.DivID);
                    break;
                case ShapeType.Line:
                    chart.AddLine(shapeName, chartDiv.DivID);
                    break;
            }
            // Gives the new shape the default shapeColor for both directions.
            SetColor(shapeColor, shapeColor, shapeName);
        }

        public void SetActionGetToolInfo(Func<Int32, Int32, double, List<LegendItem>> action)
        {
            // Stored on the chart as ActionGetToolInfo; the chart decides when to call it.
            chart.ActionGetToolInfo = action;
        }

        /// <summary>
        /// 设置颜色；
        /// </summary>
        /// <param name="downColor"></param>
        /// <param name="upColor"></param>
        /// <param name="shapeName"></param>
        public void SetColor(Color downColor, Color? upColor = null, string shapeName = MainShapeID)
        {
            BaseShape chartShape = chart.GetShape(shapeName);
            if (chartShape == null)
                return;

            // Bar and BarEx take separate down and up colors, and a null upColor means the same as
            // downColor. A Line takes only downColor as its line color and ignores upColor.
            switch (chartShape.ShapeType)
            {
                case ShapeType.Bar:
                    (chartShape as BarShape).DownColor = downColor;
                    (chartShape as BarShape).UpColor = upColor == null ? downColor : upColor.Value;
                    break;
                case ShapeType.BarEx:
                    (chartShape as BarShapeEx).DownColor = downColor;
                    (chartShape as BarShapeEx).UpColor = upColor == null ? downColor : upColor.Value;
                    break;
                case ShapeType.Line:
                    (chartShape as LineShape).LineColor = downColor;
                    break;
            }
        }

        /// <summary>
        /// 设置指定视图标题
        /// </summary>
        /// <param name="title"></param>
        /// <param name="titleHeight"></param>
        public void SetChartTitle(TitleItem title, int titleHeight = 50)
        {
            // Always targets mainChartDiv, whatever div other shapes were placed in.
            mainChartDiv.Title = title.Title;
            mainChartDiv.TitleFont = title.TitleFont;
            mainChartDiv.TitleColor = title.TitleColor;
            mainChartDiv.TitleHeight = titleHeight;
        }

        public void SetShapeTitle(string title, string shapeName = MainShapeID)
        {
            BaseShape chartShape = chart.GetShape(shapeName);
            if (chartShape == null)
                return;

            chartShape.Title = title;
        }

        /// <summary>
        /// 设置XY轴名称；
        /// </summary>
        /// <param name="xTitle"></param>
        /// <param name="yTitle"></param>
        /// <param name="shapeName"></param>
        public void SetXScaleTitle(string xTitle, string yTitle, string shapeName = MainShapeID)
        {
            // Finds the div that holds the named shape, so shapes in separate divs can carry their
            // own axis titles. The Y title goes to both the left and right scales.
            ChartDiv chartDiv = chart.GetDivByShapeID(shapeName);
            if (chartDiv == null)
                return;

            chartDiv.XScale.ScaleTitle = xTitle;
            chartDiv.LeftYScale.ScaleTitle = chartDiv.RightYScale.ScaleTitle = yTitle;
        }

        /// <summary>
        /// 设置X轴格式；
        /// </summary>
        public void SetShapeXType(
            SELREREX.TradeChart.Enums.XScaleType xScaleType, 
            string xScaleLableField= "",
            string format = "")
        {
            // Does nothing once the chart has been disposed.
            if (chart.IsDisposed)
                return;

            chart.XScaleType = xScaleType;
            chart.XScaleLableField = xScaleLableField;

            // An empty format leaves each div's existing X scale format as it is; a non-empty one
            // is applied to every div in sorted order.
            if (!string.IsNullOrEmpty(format))
            {
                foreach (ChartDiv item in chart.GetSortedChartDivList())
                {
                    item.XScale.Format = format;
                }
            }
        }

        /// <summary>
        /// 返回指定的视图形
        /// </summary>
        public BaseShape GetShape(string shapeName = MainShapeID)
        {
            // An empty or null name returns null without asking the chart.
            BaseShape shape = null;
            if (!string.IsNullOrEmpty(shapeName))
                shape = chart.GetShape(shapeName);

            return shape;
        }

        /// <summary>
        /// 更新数据；
        /// </summary>
        /// <param name="x">x轴数据，时间类型请传入时间double类型，为间隔使用索引类型</param>
        /// <param name="val">y轴数值</param>
        /// <param name="label">数据标签</param>
        /// <param name="shapeName">图形iD序号</param>
        public int UpdateData(double x, double val, string label = "", string shapeName = MainShapeID)
        {
            // A given label is stored at the same x in the shape's LabelFlag series before the
            // value itself is set. The method returns the result of setting the value, not of
            // setting the label.
            if (!string.IsNullOrEmpty(label))
            {
                var shape = chart.GetShape(shapeName);
                chart.SetValue(shape.LabelFlag, label, x);
            }
                
            return chart.SetValue(shapeName, val, x);
        }

        /// <summary>
        /// 更新数据；
        /// </summary>
        /// <param name="xLabel">X轴Lable数据</param>
        /// <param name="val"></param>
        /// <param name="label"></param>
        /// <param name="shapeName"></param>
        public int UpdateData(string xLabel, double val, string label = "", string shapeName = MainShapeID)
        {
            // Same steps as the double overload, but keyed by an x label string instead of a
            // numeric x.
            if (!string.IsNullOrEmpty(label))
            {
                var shape = chart.GetShape(shapeName);
                chart.SetValue(shape.LabelFlag, label, xLabel);
            }
                

            return chart.SetValue(shapeName, val, xLabel);
        }

        /// <summary>
        ///  更新数据：将DateTime类型转换为double即可
        /// </summary>
        public int UpdateData(double x, BarSeries series, string shapeName = MainShapeID)
        {
            // Stores a whole BarSeries for the shape at x and returns whatever chart.SetValue
            // returns.
            return chart.SetValue(shapeName, series, x);
        }

        /// <summary>
        ///  更新数据：将DateTime类型转换为string即可
        /// </summary>
        public int UpdateData(string xLabel, BarSeries series, string shapeName = MainShapeID)
        {
            return chart.SetValue(shapeName, series, xLabel);
        }

        /// <summary>
        /// 清空数据源与图形；
        /// </summary>
        public void ClearShape()
        {
            chart.ClearShape();
        }

        /// <summary>
        /// 清空数据源 不清空图形；
        /// </summary>
        public void ClearData()
        {
            chart.ClearGraph(false);
        }

        /// <summary>
        /// 刷新视图；
        /// </summary>
        /// <param name="forceSort">重新排序；</param>
        public void RefreshGraph(bool forceSort = false)
        {
            // Passes forceSort through to the chart's rebuild, then calls Refresh on the chart
            // control to repaint it.
            chart.RefreshGraph(null, forceSort, false);
            Chart.Refresh();
        }

        #endregion
    }
}
