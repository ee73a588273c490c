/*
 * Holds the layout, style and value-range state for one region of a chart: its plots, left, right
 * and bottom scales, title bar geometry, and per-zOrder max/min value tables. Max/min lookups and
 * updates take a zOrder that is tried first as a dictionary key and then as a position in the
 * dictionary's enumeration. The region's visibility combines its own flag with the LayerInfo it
 * gets from the owning chart through LayerID. SetIndicator and RemoveIndicator tag an indicator
 * with this region's DivID (or -1) and add or strip the matching title text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    public class ChartDiv : IDisposable
    {
        /// <summary>
        /// Owning chart, used only by the LayerID setter to resolve a LayerInfo; Dispose sets it to
        /// null, so LayerID must not be assigned after Dispose.
        /// </summary>
        private TradeChart chart;

        #region 属性

        /// <summary>
        /// 该区域趋势图列表
        /// </summary>
        public List<PlotBase> PlotList { get; set; } = new List<PlotBase>();

        /// <summary>
        /// 纵坐标刻度绑定K线字段
        /// </summary>
        public List<string> YScaleField { get; set; } = new List<string>();

        /// <summary>
        /// 左侧纵轴
        /// </summary>
        public VerticalScale LeftYScale { get; set; } = new VerticalScale();

        /// <summary>
        /// 右侧纵轴
        /// </summary>
        public VerticalScale RightYScale { get; set; } = new VerticalScale();

        /// <summary>
        /// 底部横坐标轴
        /// </summary>
        public HorizontalScale XScale { get; set; } = new HorizontalScale();

        /// <summary>
        /// 坐标轴上显示的均分线
        /// </summary>
        public int GridInterval { get; set; } = 3;

        /// <summary>
        /// 是否显示标题
        /// </summary>
        public bool ShowDivTitle { get; set; } = true;

        /// <summary>
        /// 主X轴控制的更新方式
        /// </summary>
        public XScaleType MainScaleType { get; set; } = XScaleType.Date;

        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackColor { get; set; } = GdiHelper.BackColor;

        /// <summary>
        /// 前景色
        /// </summary>
        public Color ForeColor { get; set; } = GdiHelper.ForeColor;

        /// <summary>
        /// 边线色
        /// </summary>
        public Color BorderColor { get; set; } = GdiHelper.Red;

        /// <summary>
        /// 选中后的边线色
        /// </summary>
        public Color SelectedBorderColor { get; set; } = Color.FromArgb(234, 85, 4);

        /// <summary>
        /// 数值线颜色
        /// </summary>
        public Color CrossLineColor { get; set; } = GdiHelper.ForeColor;

        /// <summary>
        /// 文字标题的字体
        /// </summary>
        public Font Font { get; set; } = CommonUtils.GetDefaultFont(9);

        /// <summary>
        /// 文字标题的颜色
        /// </summary>
        public Color TitleColor { get; set; } = GdiHelper.ForeColor;

        /// <summary>
        /// 标题内容
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// 标题的字体
        /// </summary>
        public Font TitleFont { get; set; } = CommonUtils.GetDefaultFont(15);

        /// <summary>
        /// 标题栏内单行高 不等于画标题所需要的高度 只包含文字
        /// </summary>
        public int TitleRowHeight { get; set; } = DPIHelper.DpiY(20);

        /// <summary>
        /// Backing value for TitleHeight; it is kept while ShowDivTitle is false, so turning the
        /// title back on restores the previous height.
        /// </summary>
        private int titleHeight = DPIHelper.DpiY(20);

        /// <summary>
        /// 水平和竖直方向上的辅助线
        /// </summary>
        public bool ShowGrid { get; set; } = true;

        /// <summary>
        /// 最大值
        /// </summary>
        [Browsable(false)]
        public Dictionary<int, double> MaxValue { get; set; } = new Dictionary<int, double>();

        /// <summary>
        /// 最小值
        /// </summary>
        [Browsable(false)]
        public Dictionary<int, double> MinValue { get; set; } = new Dictionary<int, double>();

        /// <summary>
        /// 所有显示的K线的最大值 和 MaxValue 分区域定义不同
        /// </summary>
        public Dictionary<int, double> TempMaxValue { get; set; } = new Dictionary<int, double>();

        /// <summary>
        /// 所有显示的K线的最小值 和 MinValue 分区域定义不同
        /// </summary>
        public Dictionary<int, double> TempMinValue { get; set; } = new Dictionary<int, double>();

        #endregion 属性

        public ChartDiv(TradeChart chart)
        {
            this.chart = chart;
            // KLineID starts at -1 here rather than at the int default of 0.
            KLineID = -1;
        }

        ~ChartDiv()
        {
        }

        public int KLineID { get; set; }

        #region 自定义属性

        /// <summary>
        /// 图表分区的RefCode
        /// </summary>
        public string RefCode { get; set; }

        /// <summary>
        /// 缩放方式 [非主区使用]
        /// </summary>
        public EScaleMode ScaleMode { get; set; }

        /// <summary>
        /// 图表分区的所属图形分组
        /// </summary>
        public string FigureGroupID { get; set; }

        private int divID;

        /// <summary>
        /// Setting DivID also seeds Index, but only while Index is still negative; for example,
        /// with Index at its default -1, setting DivID to 2 makes Index 2, and a later DivID of 5
        /// leaves Index at 2.
        /// </summary>
        public int DivID
        {
            get { return divID; }
            set
            {
                divID = value;
                if (Index < 0)
                {
                    Index = divID;
                }
            }
        }

        /// <summary>
        /// -1 marks an Index that has not been assigned yet; the DivID setter relies on this.
        /// </summary>
        public int Index { get; set; } = -1;

        private int verticalPercent;

        /// <summary>
        /// 占用百分比
        /// </summary>
        public int VerticalPercent
        {
            // A negative stored percentage reads back as 0 (for example -10 gives 0), while the
            // raw value is kept in the field.
            get { return Math.Max(verticalPercent, 0); }
            set { verticalPercent = value; }
        }

        /// <summary>
        /// 图表分区的显示矩形
        /// </summary>
        public Rectangle DisplayRectangle { get; set; }

        /// <summary>
        /// 是否自定义标题
        ///[画均线时 自动标题使用]
        /// </summary>
        public bool UserDefinedTitle { get; set; }

        /// <summary>
        /// 是否绘制标题区域和图表的分隔线
        /// </summary>
        public bool ShowTitleLine { get; set; }

        /// <summary>
        /// 标题栏的高度 不显示标题时为0
        /// </summary>
        [Browsable(true)]
        public int TitleHeight
        {
            get
            {
                // A hidden title takes no vertical space, so InVerticalWorkRegion and other layout
                // code using TitleHeight start the plot area at the top of DisplayRectangle.
                if (!ShowDivTitle)
                {
                    return 0;
                }
                return titleHeight;
            }
            set { titleHeight = value; }
        }

        /// <summary>
        /// 显示图标 画在标题最前面
        /// </summary>
        public MarkStyle Icon { get; set; }

        /// <summary>
        /// 显示状态图标 画在标题最后面
        /// </summary>
        public MarkStyle StatusIcon { get; set; }

        /// <summary>
        /// 指标信号区域最大个数
        /// 只有支持指标信号区域的图表 该属性才有用
        /// </summary>
        public Int32 MaxRegionStatistics { get; set; }

        /// <summary>
        /// 指示该图表区域是否被选中
        /// </summary>
        public bool IsSelected { get; private set; }

        /// <summary>
        /// 是否是主模块
        /// </summary>
        public bool IsMain { get; set; }

        /// <summary>
        /// 图表分区类型
        /// </summary>
        public ChartDivType DivType { get; set; }

        /// <summary>
        /// 是否显示名称 ChartArea中应用
        /// </summary>
        public bool ShowStrategyName { get; set; }

        /// <summary>
        /// X Y坐标轴对应的标题
        /// </summary>
        public Dictionary<String, TitleStruct> AxesLabels { get; set; }

        /// <summary>
        /// 参考线层的ID
        /// </summary>
        public int LayerID
        {
            // -1 when no layer has been resolved; otherwise the ID comes from the stored LayerInfo
            // rather than from the value that was assigned.
            get { return layer == null ? -1 : layer.LayerID; }
            set
            {
                // Only the LayerInfo returned by the chart is stored, so reading LayerID back
                // gives whatever ID that object reports.
                layer = chart.GetLayerInfo(value);
            }
        }

        //图表层的复选判断条件（无该条件 则默认为展示状态）
        private bool isVisible = true;

        /// <summary>
        /// 图表层的复选判断条件
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Both conditions must hold; for example, isVisible true with a layer whose
                // Visible is false yields false, and a region with no layer depends on isVisible
                // alone.
                return isVisible && (layer == null || layer.Visible);
            }
            set
            {
                isVisible = value;
            }
        }

        /// <summary>
        /// 策略进度
        /// </summary>
        public string Progress { get; set; }

        /// <summary>
        /// 所属策略自动交易状态
        /// </summary>
        public string AutoTradeStatus { get; set; }

        /// <summary>
        /// 图表区域 放大
        /// </summary>
        public bool IsMaximize { get; set; }

        /// <summary>
        /// 控制盒区域
        /// </summary>
        public Rectangle ControlBoxRect { get; set; }

        /// <summary>
        /// 状态盒区域
        /// </summary>
        public Rectangle StatusBoxRect { get; set; }

        /// <summary>
        /// 状态栏区域
        /// </summary>
        public Rectangle StatusBarRect { get; set; }

        /// <summary>
        /// 标题栏画完后的坐标 仍允许在标题栏后追加画其他项目
        /// </summary>
        public Point TitleEndPos { get; set; }

        /// <summary>
        /// 纵坐标取值范围
        /// </summary>
        public ECoordinateRange YScaleRangleType { get; set; }

        /// <summary>
        /// 坐标轴最大值与最小值取值比例
        /// 防止出现统一最大值与最小值的情况
        /// </summary>
        public float? MaxRatio { get; set; }

        /// <summary>
        /// 坐标轴最大值与最小值取值比例
        /// 防止出现统一最大值与最小值的情况
        /// </summary>
        public float? MinRatio { get; set; }

        /// <summary>
        /// 主图组多个图形显示上下关系
        /// </summary>
        public Int32 MainZorder { get; set; }

        /// <summary>
        /// 精度
        /// </summary>
        public int Precision { get; set; }

        /// <summary>
        /// 策略在当前区域上是否主动画图
        /// </summary>
        public bool IsTacticsVisible { get; set; }

        #endregion 自定义属性

        /// <summary>
        /// 更新标题栏绘制完成后的结束坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void UpdateTitleEndPos(int x, int y)
        {
            TitleEndPos = new Point(x, y);
        }

        /// <summary>
        /// Turns off UseMinTick on both vertical axes together so the left and right scales stay
        /// consistent.
        /// </summary>
        public void ResetDigits()
        {
            LeftYScale.UseMinTick = false;
            RightYScale.UseMinTick = false;
        }

        #region 最大值设置和最小值返回

        /// <summary>
        /// 获取指定层的最大值
        /// </summary>
        /// <param name="zOrder"></param>
        public double GetMaxValue(int zOrder = 0)
        {
            // Starting from double.MinValue means a zOrder found neither as a key nor as a
            // position returns this sentinel.
            double value = double.MinValue;
            if (MaxValue.ContainsKey(zOrder))
            {
                value = MaxValue[zOrder];
            }
            else
            {
                // Fallback when zOrder is not a key: it is used as a position in the enumeration
                // of values; for example, with entries {3:10, 7:20}, GetMaxValue(1) returns 20 and
                // GetMaxValue(2) returns double.MinValue.
                List<double> list = new List<double>();
                foreach (double temp in MaxValue.Values)
                {
                    list.Add(temp);
                }

                if (zOrder < list.Count)
                {
                    value = list[zOrder];
                }
            }

            // NaN or infinite stored values are mapped to the same sentinel as a missing entry, so
            // callers only need to test for double.MinValue.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                value = double.MinValue;
            }
            return value;
        }

        /// <summary>
        /// Mirrors GetMaxValue over MinValue, using double.MaxValue as the sentinel for missing,
        /// NaN or infinite entries.
        /// </summary>
        public double GetMinValue(int zOrder = 0)
        {
            double value = double.MaxValue;
            if (MinValue.ContainsKey(zOrder))
            {
                value = MinValue[zOrder];
            }
            else
            {
                List<double> list = new List<double>();
                foreach (double temp in MinValue.Values)
                {
                    list.Add(temp);
                }

                if (zOrder < list.Count)
                {
                    value = list[zOrder];
                }
            }

            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                value = double.MaxValue;
            }
            return value;
        }

        /// <summary>
        /// 设置最大值 和 计算上下边界值无关
        /// </summary>
        /// <param name="zOrder"></param>
        /// <param name="value"></param>
        public void SetMaxValue(int zOrder, double value)
        {
            // An existing key is overwritten directly; only when zOrder is not a key is it matched
            // by position.
            if (MaxValue.ContainsKey(zOrder))
            {
                MaxValue[zOrder] = value;
                return;
            }

            // The positional match updates the key found at that enumeration index; for example,
            // with keys {3, 7}, SetMaxValue(1, x) writes key 7 and SetMaxValue(5, x) changes
            // nothing, because this method never adds entries.
            int index = 0;
            foreach (int temp in MaxValue.Keys)
            {
                if (zOrder == index++)
                {
                    MaxValue[temp] = value;
                    // The loop stops right after writing into the dictionary, so enumeration does
                    // not continue after the modification.
                    break;
                }
            }
        }

        /// <summary>
        /// Same key-then-position rule as SetMaxValue, applied to MinValue; it also never adds a
        /// new key.
        /// </summary>
        public void SetMinValue(int zOrder, double value)
        {
            if (MinValue.ContainsKey(zOrder))
            {
                MinValue[zOrder] = value;
                return;
            }
            int index = 0;
            foreach (int temp in MinValue.Keys)
            {
                if (zOrder == index++)
                {
                    MinValue[temp] = value;
                    break;
                }
            }
        }

        /// <summary>
        /// 设置区域所有显示的K线的最大值
        /// </summary>
        /// <param name="zOrder"></param>
        /// <param name="value"></param>
        public void SetTempMaxValue(int zOrder, double value)
        {
            // Unlike SetMaxValue, this is an upsert: a missing zOrder is added as a new key, so
            // TempMaxValue can gain entries here.
            if (TempMaxValue.ContainsKey(zOrder))
            {
                TempMaxValue[zOrder] = value;
            }
            else
            {
                TempMaxValue.Add(zOrder, value);
            }
        }

        /// <summary>
        /// 设置区域所有显示的K线的最小值
        /// </summary>
        /// <param name="zOrder"></param>
        /// <param name="value"></param>
        public void SetTempMinValue(int zOrder, double value)
        {
            // Upsert into TempMinValue, matching SetTempMaxValue.
            if (TempMinValue.ContainsKey(zOrder))
            {
                TempMinValue[zOrder] = value;
            }
            else
            {
                TempMinValue.Add(zOrder, value);
            }
        }

        #endregion 最大值设置和最小值返回

        #region 方法封装

        /// <summary>
        /// 设置区域显示的指标
        /// </summary>
        /// <param name="indicator"></param>
        public void SetIndicator(Indicator indicator)
        {
            if (indicator == null)
            {
                return;
            }
            // The indicator records this region's DivID and drops its cached title rectangle so it
            // is laid out again for this region.
            indicator.UpdateDivID(DivID);
            indicator.ResetTitleRectangle();
            // Only non-main regions take the indicator's icon and title text, built as code plus
            // comma-joined parameter values with a trailing space; for example, code MACD with
            // parameters 12, 26, 9 gives "MACD(12,26,9) ".
            if (!this.IsMain)
            {
                this.Icon = indicator.Icon;
                this.Title = string.Format("{0}({1}) ", indicator.Code, string.Join(",", indicator.Parameters.Values));
            }
        }
        /// <summary>
        /// 移出指标绘图
        /// </summary>
        /// <param name="indicator"></param>
        public void RemoveIndicator(Indicator indicator)
        {
            if (indicator == null)
            {
                return;
            }

            // DivID -1 detaches the indicator from any region, and its title rectangle is cleared
            // as in SetIndicator.
            indicator.UpdateDivID(-1);
            indicator.ResetTitleRectangle();
            // The icon is reset whether or not this is the main region.
            this.Icon = MarkStyle.Unknown;
            // Removes exactly the text SetIndicator would build, so it matches only if the
            // indicator's code and parameter values are unchanged; on a main region the text was
            // never added and the Replace leaves Title as it is.
            this.Title = this.Title.Replace(string.Format("{0}({1}) ", indicator.Code, string.Join(",", indicator.Parameters.Values)), "");
        }

        /// <summary>
        /// 在纵坐标工作区域中
        /// </summary>
        /// <returns></returns>
        public bool InVerticalWorkRegion(int hitValue)
        {
            // True when the coordinate lies between the bottom of the title bar and the top of the
            // bottom axis, inclusive; for example, Y=100, TitleHeight=20, Bottom=400 and
            // XScale.Height=30 accept 120 through 370.
            return (hitValue >= DisplayRectangle.Y + TitleHeight) && (hitValue <= DisplayRectangle.Bottom - XScale.Height);
        }

        #endregion 方法封装

        #region 图层控制

        /// <summary>
        /// Null until LayerID is assigned; while null, IsVisible ignores layers and LayerID reads
        /// -1.
        /// </summary>
        private LayerInfo layer;


        /// <summary>
        /// 将图层重置为可见
        /// </summary>
        public void ResetLayerInfoStatus()
        {
            if (layer == null)
            {
                return;
            }

            // Makes the shared LayerInfo visible again, which affects IsVisible of every region
            // holding the same LayerInfo object.
            layer.Visible = true;
        }

        #endregion 图层控制

        #region IDisposable
        public void Dispose()
        {
            // Only releases the reference to the owning chart; after this, setting LayerID can no
            // longer resolve a layer.
            chart = null;
        }
        #endregion
    }
}
