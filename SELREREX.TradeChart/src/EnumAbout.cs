using System.ComponentModel;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// The numbers are explicit, from 0 to 7. None is the default value.
    /// </summary>
    public enum DragAction
    {
        None = 0,
        /// <summary>
        /// 拖动
        /// </summary>
        DragMove = 1,
        /// <summary>
        /// 框选放大
        /// </summary>
        DragZoom = 2,
        /// <summary>
        /// 统计
        /// </summary>
        DragStatistics = 3,
        /// <summary>
        /// 垂直缩放
        /// </summary>
        ScaleZoomV = 4,
        /// <summary>
        /// 调整坐标轴 左坐标轴
        /// </summary>
        ResizeLeftYScale = 5,
        /// <summary>
        /// 调整坐标轴 右坐标轴
        /// </summary>
        ResizeRightScale = 6,
        /// <summary>
        /// 拖动图元
        /// </summary>
        DragShape=7,
    }

    /// <summary>
    ///后台传来的数据类型分类。
    /// </summary>
    public enum EColumnDataType
    {
        /// <summary>
        /// Only Object is numbered explicitly, so the rest follow as 1 to 8. Inserting a member
        /// renumbers every member after it.
        /// </summary>
        Object =0,
        Numberic,
        Extentions,
        Signal,
        NULL,
        Key,
        Long,
        Int32,
        TableDataRow,
    }

    public enum ELineDisplay
    {
        Interval,
        Series
    }
    /// <summary>
    /// Each non-zero member is a distinct bit, so values can be combined with | and tested with
    /// &amp;. PlotType_UnKown is 0 and matches no bit.
    /// </summary>
    public enum EPlotItemType
    {   PlotType_UnKown=0,
        PlotType_Bar = 0x0001,
        PlotType_Line=0x0002,
        PlotType_Table=0x0004,
        PlotType_String=0x0008,
        PlotType_Icon=0x0010,
        /// <summary>
        /// K线类型。
        /// </summary>
        PlotType_Kline=0x0020,
        /// <summary>
        /// 按钮类型。
        /// </summary>
        PlotType_Button = 0x0040,
        ePIT_MARK_CIRCLEMARK = 0x0080,
        ePIT_MARK_TRIANGLEMARK = 0x0100,
        ePIT_MARK_DIAMONDMARK = 0x0200,
        VLine = 0x0400,
        VStick = 0x0800
    }

    public enum EPlotType
    {
        /// <summary>
        /// Each member is numbered explicitly from 0 to 27. The Description text is the display
        /// name.
        /// </summary>
        [Description("线性回归带")]
        LinearRegressionBand=0,
        [Description("线性回归通道")]
        LinearRegressionChannel=1,
        [Description("线性回归线")]
        LinearRegressionLine=2,
        [Description("标注↓")]
        DownArrow=3,
        [Description("标注圆")]
        Ellipse=4,
        [Description("斐波那契圆")]
        FibonacciEllipse=5,
        [Description("斐波那契扇形线")]
        FibonacciFanLines=6,
        [Description("斐波那契时间周期线")]
        FibonacciTimeZones=7,
        [Description("江恩箱")]
        GannBox=8,
        [Description("江恩网格")]
        GannGrid=9,
        [Description("江恩线")]
        GannLine=10,
        [Description("黄金分割线")]
        GoldenRatioLine=11,
        [Description("水平线")]
        Horizontal=12,
        [Description("百分比线")]
        Percent=13,
        [Description("PeriodicLine")]
        PeriodicLine=14,
        [Description("价格签条")]
        PriceTag=15,
        [Description("Rectangle")]
        Rectangle=16,
        [Description("两点线段")]
        Segment=17,
        [Description("折线")]
        MulSegment=18,
        [Description("SineLine")]
        SineLine=19,
        [Description("阻速线")]
        SpeedResistanceLines=20,
        [Description("TimeRuler")]
        TimeRuler=21,
        [Description("趋势线")]
        Trend=22,
        [Description("三角形")]
        Triangle=23,
        [Description("标注↑")]
        UpArrow=24,
        [Description("垂直线")]
        Vertical=25,
        [Description("波浪尺")]
        WaveRuler=26,
        [Description("区域统计")]
        RegionSatistics=27,
    }

    /// <summary>
    /// 刻度模式，相对坐标系，绝对坐标系
    /// </summary>
    public enum EScaleMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(EScaleMode), which is 0, is not a named member.
        /// </summary>
        [Description("相对坐标")]
        Relative = 1,
        [Description("绝对坐标")]
        Absolute = 2,
        [Description("普通坐标")]
        Normal = 3,
        [Description("对数坐标")]
        Log = 4,
        [Description("基准坐标")]
        Based = 5,
        [Description("过零坐标")]
        SCALEMODE_CROSSZERO = 6
    }

    public enum EShowAxesLabelType
    {
        /// <summary>
        /// 左右都显示，内部标签不显示
        /// </summary>
        Both,
        /// <summary>
        /// 左显示，右右标签不显示，内部标签显示
        /// </summary>
        Left,
        /// <summary>
        /// 右显示，左标签不显示，内部标签显示
        /// </summary>
        Right,
    }

    /// <summary>
    /// CCI is set to 8 explicitly, so 6 and 7 are unused. The members after CCI continue from 9,
    /// with CHAIKIN as 9 and DDI as 10. Adding a member before CCI shifts the earlier ones toward 8
    /// and can collide with it.
    /// </summary>
    public enum IndicatorType
    {
        Unknown,
        /// <summary>
        /// 振动升降指标
        /// </summary>
        [Description("振动升降指标")]
        ASI,
        /// <summary>
        /// 真实波动幅度均值
        /// </summary>
        [Description("真实波动幅度均值")]
        ATR,
        /// <summary>
        /// 多空指数
        /// </summary>
        [Description("多空指数")]
        BBI,
        /// <summary>
        /// 乖离率
        /// </summary>
        [Description("乖离率")]
        BIAS,
        /// <summary>
        /// 布林线
        /// </summary>
        [Description("布林线")]
        BOLL,
  
        /// <summary>
        /// 顺势指标
        /// </summary>
        [Description("顺势指标")]
        CCI = 8,

        /// <summary>
        /// 佳庆指标
        /// </summary>
        [Description("佳庆指标")]
        CHAIKIN,

        /// <summary>
        /// 方向标准离差指数
        /// </summary>
        [Description("方向标准离差指数")]
        DDI,
        /// <summary>
        /// 平行线差指标
        /// </summary>
        [Description("平行线差指标")]
        DMA,
        /// <summary>
        /// 趋向指标
        /// </summary>
        [Description("趋向指标")]
        DMI,
        /// <summary>
        /// 区间震荡线
        /// </summary>
        [Description("区间震荡线")]
        DPO,
        /// <summary>
        /// 指数移动平均线
        /// </summary>
        [Description("指数移动平均线")]
        EMA,

        /// <summary>
        /// 随机指标
        /// </summary>
        [Description("随机指标")]
        KDJ,
        /// <summary>
        /// 动态买卖气指标
        /// </summary>
        [Description("动态买卖气指标")]
        ADTM,
        /// <summary>
        /// 罗杰岛抛物线转向
        /// </summary>
        [Description("罗杰岛抛物线转向")]
        LJDSAR,
        /// <summary>
        /// LWR威廉指标
        /// </summary>
        [Description("LWR威廉指标")]
        LWR,
        /// <summary>
        /// 负成交量指标
        /// </summary>
        [Description("负成交量指标")]
        NVI,
        /// <summary>
        /// 移动平均线
        /// </summary>
        [Description("移动平均线")]
        MA,
        /// <summary>
        /// 指数平滑异同移动平均线
        /// </summary>
        [Description("指数平滑异同移动平均线")]
        MACD,
        /// <summary>
        /// 梅斯线
        /// </summary>
        [Description("梅斯线")]
        MASS,
        /// <summary>
        /// 动量指标
        /// </summary>
        [Description("动量指标")]
        MTM,
        /// <summary>
        /// 平衡交易量
        /// </summary>
        [Description("平衡交易量")]
        OBV,
        /// <summary>
        /// 摆动量
        /// </summary>
        [Description("摆动量")]
        OSC,
        /// <summary>
        /// 瀑布线
        /// </summary>
        [Description("瀑布线")]
        PBX,
        /// <summary>
        /// 心理线
        /// </summary>
        [Description("心理线")]
        PSY,
        /// <summary>
        /// 正成交量指标
        /// </summary>
        [Description("正成交量指标")]
        PVI,
        /// <summary>
        /// 变动速率指标
        /// </summary>
        [Description("变动速率指标")]
        ROC,
        /// <summary>
        /// 相对强弱指标
        /// </summary>
        [Description("相对强弱指标")]
        RSI,
        /// <summary>
        /// 抛物线指标
        /// </summary>
        [Description("抛物线指标")]
        SAR,
        /// <summary>
        /// 标准差
        /// </summary>
        [Description("标准差")]
        SD,
        /// <summary>
        /// 慢速随机指标
        /// </summary>
        [Description("慢速随机指标")]
        SLOWKD,
        /// <summary>
        /// 平滑移动平均线
        /// </summary>
        [Description("平滑移动平均线")]
        SMA,
        /// <summary>
        /// 三重指数平滑移动平均
        /// </summary>
        [Description("三重指数平滑移动平均")]
        TRIX,
        /// <summary>
        /// 容积比率
        /// </summary>
        [Description("容积比率")]
        VR,
        /// <summary>
        /// 威廉指标
        /// </summary>
        [Description("威廉指标")]
        WR,
        /// <summary>
        /// 威廉变异离散量
        /// </summary>
        [Description("威廉变异离散量")]
        WVAD,

        /// <summary>
        /// 持仓量
        /// </summary>
        [Description("持仓量")]
        OpenInt,

        /// <summary>
        /// 成交量
        /// </summary>
        [Description("成交量")]
        VOL,

        /// <summary>
        /// 动态之字转向
        /// </summary>
        [Description("动态之字转向")]
        DynamicZigZag,

    }

    /// <summary>
    /// Only Line is numbered explicitly, so Bar through Hidden are 1 to 4.
    /// </summary>
    public enum LineType
    {
        [Description("线")]
        Line=0,
        [Description("柱状图")]
        Bar,
        [Description("点")]
        Point,
        [Description("十字图")]
        Reticle,
        [Description("隐藏")]
        Hidden,
        //以下为策略画线的方向类型
        NoDirectionLine,
        NoDirectionLeftInfinityLine,
        NoDirectionRightInfinityLine,
        NoDirectionDoubleInfinityLine,
        OnLineLine,
    }
    public enum MarkStyle
    {
        /// <summary>
        /// Unknown is 0 and is the default value.
        /// </summary>
        Unknown,
        UpArrow,//↑ 向上箭头
        DownArrow,//↓ 向下箭头
        UpArrowWithOutTail,  //↑ 向上箭头,最尖
        DownArrowWithOutTail,//↓ 向下箭头,最尖
        LeftArrow,//左箭头 
        RightArrow,//右箭头     
        Cycle,//单向圆
        HappyFace,//笑脸
        UnHappyFace,//愁脸
        PHappyFace,//半笑脸
        Text,//文字 
        Rhombus,//菱形
        Rectangles,//多边形
        MaximizeBox,//最大化图标
        RestoreBox,//还原图标
        Icon,//自定义图标
        Button,//按钮
        SimpleIndicator,//简单指标
        ComplexIndicator,//带信号的指标
        MarkNormal,//普通标记
        MarkTop,//顶部标记
        MarkTopDownExceptDot,//顶底标记(不含点)
        StopDot,//停止状态(灰点)
        RunningDot,//运行状态
        CloseDash,//关闭状态
    }

    /// <summary>
    /// 叠加指标的坐标轴类型
    /// </summary>
    public enum OverriedCoordinateType
    {
       /// <summary>
        /// 叠加指标绝对化坐标轴：序号类型对应的值
       /// </summary>
        Value,
        /// <summary>
        /// 叠加指标绝对化坐标轴：百分比类型
        /// </summary>
        Percent
    }

    public enum ScrollType
    {
        None,
        ScrollLeft,
        ScrollRight,
        ZoomIn,
        ZoomOut,
    }

    /// <summary>
    /// 图元类型.最下面图层对应的图元值是0，从下往上依次加1。
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// None is -1, which puts it below every layer. Candle, at 0, is the lowest drawn layer.
        /// </summary>
        None = -1,
        /// <summary>
        /// 以K线图使用BarBaseShape来显示
        /// </summary>
        Candle = 0,
        /// <summary>
        ///  以柱形图使用BarBaseShape来显示
        /// </summary>
        Bar = 1,
        /// <summary>
        /// 用于显示指标。线形图使用Lineshape来显示
        /// </summary>
        Line = 2,
        /// <summary>
        ///  标记图使用MarkBaseShape来显示
        /// </summary>
        Mark = 3,
        /// <summary>
        ///点表图使用DotTableShape来显示
        /// </summary>
        BsOc = 4,
        /// <summary>
        ///扩展类型标识。例如图标等。
        /// </summary>
        ExtMark = 5,
        /// <summary>
        ///文本图使用
        /// </summary>
        Table = 6,
        /// <summary>
        /// 用FLASH用来显示
        /// </summary>
        Probability = 7,
        Profit = 8,
        BarEx = 9,
        /// <summary>
        /// 策略图形
        /// </summary>
        shpTactic = 10,
        Point = 11,
        Area = 12,
        Trend = 13,
    }

    /// <summary>
    /// 文本显示类型
    /// </summary>
    public enum ShowTextType
    {
        /// <summary>
        /// Only None is numbered explicitly, so the other members are 1 to 3.
        /// </summary>
        None = 0,
        ShowName,//直接显示函数的默认输出值
        ShowTradeNum,//显示函数的值绑定函数体内的输入值
        ShowAll,
    }

    /// <summary>
    /// 信号标志类型
   /// </summary>
    public enum SignalMarkStyle
    {
        /// <summary>
        /// None is 0, so default(SignalMarkStyle) shows no mark.
        /// </summary>
        None,// 不显示信号标志
        SolidUpArrow,// ↑
        SolidDownArrow,// ↓
        HollowUpArrow,// ⇡
        HollowDownArrow,// ⇣
        CycleUpArrow,// ø
        CycleDownArrow,// Ø
        ArcUpArrow,// ∩
        ArcDownArrow,// ∪
        BigUpArrow,// Δ
        BigDownArrow,// ∇
    }


    //信号标注方式，价格位置
    public enum SignalPriceType
    {
        None,
        CycleNoArrowLeft,//价格在左方，圆，无箭头  O  
        CycelNoArrowRight,//价格在右方，圆，无箭头  Ø  
        CycleTrangleLeft,//价格在左方，圆，三角形  O? 
        CycleTrangleRight,//价格在右方，圆，三角形  Ø? 
        CycleArrowLeft,//价格在左方，圆，箭头  O←  
        CycleArrowRight,//价格在右方，圆，箭头  Ø→ 
        TrangleLeft,//价格在左方，三角形  ← 
        TrangleRight,//价格在右方，三角形  →  
    }

    /// <summary>
    /// 水平坐标类型，包括K线图，分时图，指标
    /// </summary>
    public enum TradeChartType
    {
        Kline,
        TimeSharing,
        Profit,
        Defualt
    }

    public enum TradeCommandType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named command.
        /// </summary>
        Buy = 1, //开多
        Sell = 2,//平多
        SellShort = 3,//开空
        BuyToCover = 4,//平空
        CloseToOpen = 5,//平转开
        OpenToClose = 6//开转平
    }

    /// <summary>
    /// 坐标的类型
    /// </summary>
    public enum ChartDivType
    {
        /// <summary>
        /// 水平坐标，竖直坐标都是序号类型
        /// </summary>
        Defualt,
        /// <summary>
        /// 水平坐标是价格的类型，竖直坐标可以是百分比类型
        /// </summary>
        ValueAmount,
        /// <summary>
        /// 对应的坐标是分时的子图转换成的坐标。
        /// </summary>
        TimeSharingChild,
    }

}
