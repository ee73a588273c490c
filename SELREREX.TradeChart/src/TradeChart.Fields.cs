using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using SELREREX.TradeChart.Scale;
using BriviVik.Entities.Enums;
using BriviVik.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// State of the chart that the other TradeChart pieces, the shapes, plots and scale providers
    /// read and write.
    /// </summary>
    public partial class TradeChart
    {
        #region 字段
        private int firstVisibleRecord;
        private int lastVisibleRecord;
        private ChartDiv mouseEnterDiv;
        private IContainer components = null;
        private CDataSource dataSource = new CDataSource();
        private CTable resampleDataSource = new CTable();
        private List<int> resampleXList = new List<int>();
        private ChartColor chartColorProvider;
        private ShapeManager shapeManager;
        private HScrollBar hScrollBar;
        private ToolTip toolTip;
        private Pen m_pen;
        private SolidBrush m_brush;
        private TitleStyleTable<ELineTextField> lineTextStyles = new TitleStyleTable<ELineTextField>();
        private TitleStyleTable<EDisplayField> displayStyles = new TitleStyleTable<EDisplayField>();
        private Dictionary<int, LayerInfo> layersDic = new Dictionary<int, LayerInfo>();
        private List<int> normalChartDivHeightSet;
        private ChartDiv userResizeDiv;
        private DragAction chartDragAction = DragAction.None;
        private int selectState;
        private int scrollStep = 1;
        private int crossStopIndex = -1;
        private int vp_index = -1;
        private float xScalePixel = 8;
        private bool isSendedException;
        private bool isSetCursorPos;
        private bool isUpdate;
        private bool lastRecordIsVisible = true;
        private Point lastZoomPt;
        #endregion

        #region 事件
        public event CrosshairIndexChangedDelegate CrosshairIndexChanged;
        public event CrosshairVisibleChangedDelegate CrosshairVisibleChanged;
        public event CoordinateWidthChangedDelete CoordinateWidthChanged;
        public event ShapeZoomChangedDelegate ShapeZoomChanged;
        public event EventHandler<TradeChartZoomChangedEventArgs> TradeChartZoomChanged;
        public event EventHandler ChartDivSizeChange;
        public event ChartMouseUpDelegate ChartMouseUp;
        public event ChartDivMouseEnterDelegate ChartDivMouseEnter;
        public event ChartDivSelectionChangedDelegate ChartDivSelectionChanged;
        public event EventHandler ChartDivIndexChanged;
        public event EventHandler VisibleRangeChanged;
        public event EventHandler CoordinateRangeChanged;
        public Func<int, int, double, List<LegendItem>> ActionGetToolInfo { get; set; }
        public GetStatisticsInfoDelegate GetStatisticsInfo { get; set; }
        #endregion

        #region 属性
        public CDataSource DataSource => dataSource;
        public CTable ResampleDataSource => resampleDataSource;
        public Dictionary<int, ChartDiv> DicChartDiv { get; private set; } = new Dictionary<int, ChartDiv>();
        public ShapeManager ShapeManager => shapeManager;
        public ChartColor ChartColorProvider => chartColorProvider;
        public ChartDivScaleProvider ScaleProvider { get; set; }
        public PlotFactory PlotFactory { get; } = new PlotFactory();
        public ToolTip ToolTip => toolTip ?? (toolTip = new ToolTip());
        public LegendInfo LegendLayout { get; set; }
        internal HScrollBar HScrollBar => hScrollBar ?? (hScrollBar = new HScrollBar(this));
        public TitleStyleTable<ELineTextField> LineTextStyles => lineTextStyles;
        public TitleStyleTable<EDisplayField> DisplayStyles => displayStyles;
        public Dictionary<string, Indicator> Indicators { get; private set; } = new Dictionary<string, Indicator>();
        public List<BaseIndicatorEx> IndicatorExs { get; } = new List<BaseIndicatorEx>();
        public Indicator SelectedIndicator { get; set; }
        public PlotBase SelectedPlot { get; set; }
        public ChartDiv HoverDiv { get; set; }
        public List<int> ChartDivHeightSet { get; set; }
        public HashSet<int> HighLightXIndexs { get; } = new HashSet<int>();
        public XScaleGridLineHelper XScaleGridLineHelper { get; } = new XScaleGridLineHelper();

        /// <summary>
        /// 第一条可见记录(从1开始)
        /// </summary>
        public int FirstVisibleRecord
        {
            get => firstVisibleRecord;
            set { if (firstVisibleRecord != value) { firstVisibleRecord = value; VisibleRangeChanged?.Invoke(this, EventArgs.Empty); } }
        }
        /// <summary>
        /// 最后一条可见记录(从1开始)
        /// </summary>
        public int LastVisibleRecord
        {
            get => lastVisibleRecord;
            set { if (lastVisibleRecord != value) { lastVisibleRecord = value; VisibleRangeChanged?.Invoke(this, EventArgs.Empty); } }
        }
        /// <summary>
        /// 图表编号：主图为-1，策略附图为其PaintID
        /// </summary>
        public long PaintID { get; set; } = -1;
        public bool isNewTradeChart { get; set; }
        /// <summary>
        /// 显隐由策略控制时为true，此时不随子图自动显隐
        /// </summary>
        public bool IsTacticsVisible { get; set; }
        public bool IsFixCoordinate { get; set; }
        public int SelectedChartDivID { get; private set; } = -1;
        /// <summary>
        /// 待画的画线类型，下次左键单击时落点
        /// </summary>
        public EPlotType? CurrentPlotType { get; set; }
        public bool CanMoveShape { get; set; }
        public bool AllowAjustLayout { get; set; } = true;
        public bool AllowShowCross { get; set; } = true;
        public int IgnoreStopIndex { get; set; }
        public Font LabelFont { get; set; }
        public bool ShowPriceLine { get; set; }
        public bool ShowCloseLine { get; set; }
        public bool ShowOpenLongLine { get; set; }
        public bool ShowOpenShortLine { get; set; }
        public bool ShowHighLowFlag { get; set; }
        public bool ShowStrategyParamsValue { get; set; }
        public int CrossStopIndex
        {
            get => crossStopIndex;
            set => crossStopIndex = value;
        }
        public int CrossHairY { get; set; }
        public int SeriesIndex { get; set; } = -1;
        public float XScalePixel
        {
            get => xScalePixel;
            set => xScalePixel = value;
        }
        public float MinXScaleSize { get; set; } = 1;
        public float MaxXScaleSize { get; set; } = 50;
        public float ZoomLastXScalePixel { get; set; }
        public int ZoomLastFirstIndex { get; set; }
        public int ZoomLastLastIndex { get; set; }
        public string XScaleField { get; set; } = string.Empty;
        public string XScaleLableField { get; set; } = string.Empty;
        public XScaleType XScaleType { get; set; }
        public TradeChartType ChartType { get; set; }
        public EAxisType AxisType { get; set; }
        public ECoordinateRange YScaleRangleType { get; set; }
        public ECoordinateType LeftCoordinateType { get; set; }
        public ECoordinateType RightCoordinateType { get; set; }
        public int LeftYScaleWidth { get; set; } = 60;
        public int RightYScaleWidth { get; set; } = 60;
        public int RightLegendWidth { get; set; }
        public int MaxCoordinateWidth { get; set; } = 200;
        public int SpacePixel { get; set; }
        public Color EqualColor { get; set; }
        public Rectangle ProgressRect { get; set; }

        /// <summary>
        /// Width left of the drawing area: the left scale.
        /// </summary>
        public int ChartLeftAreaWidth => LeftYScaleWidth;
        /// <summary>
        /// Width right of the drawing area: the right scale and the legend.
        /// </summary>
        public int ChartRightAreaWidth => RightYScaleWidth + (ShowLegend ? RightLegendWidth : 0);

        public bool ShowCrossHair { get; set; }
        public bool ShowHScrollBar { get; set; }
        public bool ShowSplitLine { get; set; } = true;
        public bool ShowMaxMinBox { get; set; } = true;
        public bool ShowLegend { get; set; }
        public bool ShowTimeLine { get; set; } = true;
        public bool IsShowAllDataRange { get; set; }
        public bool IsFlipAxis { get; set; }
        public bool IsLockCrossIndex { get; set; }
        public bool TempLockCrossIndex { get; set; }
        public bool IsPublicRaiseKeyDown { get; set; }
        public bool IsReSampleFlag { get; set; }
        public bool IsReSetSampleCount { get; set; }
        public bool AllowResample { get; set; } = true;
        public bool AllowZoom { get; set; } = true;
        public bool AllowDirectZoom { get; set; }
        public bool IsZoomStatus { get; set; }
        public bool IfZoom { get; set; }
        public bool InitValid { get; set; } = true;
        public bool IsDrawing { get; set; }
        public bool ScrollAddSpeed { get; set; }
        /// <summary>
        /// 百分比坐标时绘制基准线
        /// </summary>
        public bool ShowPercentBase { get; set; }
        /// <summary>
        /// 键盘移动十字线后为真：竖线对齐到 CrossStopIndex 而不跟随鼠标
        /// </summary>
        public bool ScrollCrossFlag { get; set; }
        public Color UpColor { get; set; } = GdiHelper.Red;
        public Color DownColor { get; set; } = Color.FromArgb(125, 206, 235);
        #endregion

        #region 方法
        public ChartDiv GetChartDiv(int divID)
        {
            DicChartDiv.TryGetValue(divID, out ChartDiv div);
            return div;
        }

        /// <summary>
        /// Divs ordered top to bottom.
        /// </summary>
        public List<ChartDiv> GetSortedChartDivList()
        {
            return DicChartDiv.Values.OrderBy(it => it.Index).ThenBy(it => it.DivID).ToList();
        }

        public ChartDiv GetLastChartDiv()
        {
            return GetSortedChartDivList().LastOrDefault(it => it.IsVisible);
        }

        public ChartDiv GetDivByShapeID(string shapeID)
        {
            var shape = ShapeManager.GetShape(shapeID);
            return shape == null ? null : GetChartDiv(shape.DivID);
        }

        public List<ChartDiv> GetChartDivByLayer(int layerID)
        {
            return DicChartDiv.Values.Where(it => it.LayerID == layerID).ToList();
        }

        public ChartDiv GetCandleDivByLayer(int layerID)
        {
            return GetChartDivByLayer(layerID).FirstOrDefault(it => it.IsMain);
        }

        public LayerInfo GetLayerInfo(int layerID)
        {
            if (!layersDic.TryGetValue(layerID, out LayerInfo layer))
            {
                layer = new LayerInfo { LayerID = layerID };
                layersDic[layerID] = layer;
            }
            return layer;
        }

        public bool LayerIsHide(int layerID)
        {
            return layersDic.TryGetValue(layerID, out LayerInfo layer) && !layer.Visible;
        }

        /// <summary>
        /// hasFigureGroup为true时按子图的FigureGroupID查找，否则按子图上图形的GroupID查找
        /// </summary>
        public ChartDiv GetDivByGroupID(string groupID, bool hasFigureGroup = false)
        {
            if (hasFigureGroup)
            {
                return GetSortedChartDivList().FirstOrDefault(it => it.FigureGroupID == groupID);
            }
            return GetSortedChartDivList().FirstOrDefault(it => ShapeManager.GetShapes(it.DivID).Any(shape => shape.GroupID == groupID));
        }

        public CandleShape GetCandleShape(int divID)
        {
            return ShapeManager.GetShapes(divID, ShapeType.Candle).FirstOrDefault() as CandleShape;
        }

        /// <summary>
        /// div为null时取所有子图上的画线
        /// </summary>
        public List<PlotBase> GetPlots(ChartDiv div, EPlotType plotType)
        {
            var divs = div == null ? DicChartDiv.Values.ToList() : new List<ChartDiv> { div };
            return divs.SelectMany(it => it.PlotList).Where(it => it.LineType == plotType).ToList();
        }

        public int GetMouseOverDivID()
        {
            return GetMouseOverChartDiv()?.DivID ?? -1;
        }

        /// <summary>
        /// 子图所在的层(商品序号)
        /// </summary>
        public int GetSeq(int divID)
        {
            return GetChartDiv(divID)?.LayerID ?? -1;
        }

        public void HideShape(ChartDiv div, ShapeType shapeType)
        {
            ShapeManager.GetShapes(div.DivID, shapeType).ForEach(it => it.IsVisible = false);
        }

        public void SetLayerInfo(int layerID, bool visible)
        {
            GetLayerInfo(layerID).Visible = visible;
        }

        /// <summary>
        /// 按Index重排子图的位置并通知
        /// </summary>
        public void RearrangeDivIndex()
        {
            ResetSizeAndRange();
            ChartDivIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 通知区间统计的监听者按当前位置刷新
        /// </summary>
        public void SetRegionStatisticPos(bool isUpdate)
        {
            if (isUpdate)
            {
                GetPlots(null, EPlotType.RegionSatistics).OfType<PlotRegionStatistics>().ToList().ForEach(it => it.PlotPointChanged?.Invoke(it));
            }
        }

        public void SetCrossLock(bool isLock)
        {
            IsLockCrossIndex = isLock;
        }

        public void RaiseMouseMove(MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        public void SetTheme(ThemeType themeType)
        {
            ChartColorProvider.ChangeTheme(themeType);
            UpdateThemeInfo();
        }

        public ChartDiv GetMouseOverChartDiv()
        {
            var pt = PointToClient(MousePosition);
            return GetSortedChartDivList().FirstOrDefault(it => it.IsVisible && it.DisplayRectangle.Contains(pt));
        }

        public List<BaseShape> GetAllShape()
        {
            return DicChartDiv.Keys.SelectMany(id => ShapeManager.GetShapes(id)).ToList();
        }

        public List<BaseShape> GetSortedShape(int divID, SortOrder order)
        {
            var shapes = ShapeManager.GetShapes(divID);
            return order == SortOrder.Descending ? shapes.OrderByDescending(it => it.ZOrder).ToList() : shapes.OrderBy(it => it.ZOrder).ToList();
        }

        public List<PlotBase> GetAllSelectedPlots()
        {
            return DicChartDiv.Values.SelectMany(it => it.PlotList).Where(it => it.Selected).ToList();
        }

        /// <summary>
        /// Current height percent of every div, top to bottom.
        /// </summary>
        public List<int> GetChartDivHeightSet()
        {
            return GetSortedChartDivList().Select(it => it.VerticalPercent).ToList();
        }

        public List<int> GetNormalChartDivHeightSet()
        {
            normalChartDivHeightSet = GetChartDivHeightSet();
            return normalChartDivHeightSet;
        }

        private void RaiseCrosshairIndexChanged()
        {
            if (CrosshairIndexChanged == null)
                return;
            var e = new CrosshairIndexChangedEventArgs { CrosshairIndex = CrossStopIndex };
            if (CrossStopIndex >= 0 && CrossStopIndex < DataSource.Default.RowCount)
            {
                // The row's own x, as GetXValue reads it: the table's key index keeps the key column that
                // SetXScaleField bound, which a RemoveAll drops (the 分时图 rebuilds so), and then gives the
                // minimum time.
                e.XValue = GetXValue(CrossStopIndex);
            }
            CrosshairIndexChanged(this, e);
        }

        private void RaiseCrosshairVisibleChanged()
        {
            CrosshairVisibleChanged?.Invoke(this, new CrosshairVisibleChangedEventArgs { ShowCrosshair = ShowCrossHair });
        }

        private void RaiseChartDivSizeChange(EventArgs e)
        {
            ChartDivSizeChange?.Invoke(this, e);
        }
        #endregion
    }
}
