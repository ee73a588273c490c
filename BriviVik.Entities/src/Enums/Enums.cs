namespace BriviVik.Entities.Enums
{
    /// <summary>
    /// 交易方向
    /// </summary>
    public enum EDirect
    {
        /// <summary>
        /// 买
        /// </summary> 
        Buy = 0,

        /// <summary>
        /// 卖
        /// </summary> 
        Sell = 1,

        /// <summary>
        /// 未知
        /// </summary> 
        UnknownDirect = 2,
    }

    /// <summary>
    /// 头寸类型
    /// </summary>
    public enum EPositionType
    {
        /// <summary>
        /// 开仓
        /// </summary>
        Open = 0,

        /// <summary>
        /// 平仓
        /// </summary>
        Cover = 1,

        /// <summary>
        /// 未知
        /// </summary>
        UnknownPositionType = 2
    }

    /// <summary>
    /// 轴类型
    /// </summary>
    public enum EAxisType
    {
        /// <summary>
        /// 线性轴
        /// </summary>
        Linear = 0,

        /// <summary>
        /// 半对数
        /// </summary>
        HalfLog = 1,
        /// <summary>
        /// 翻转坐标
        /// </summary>
        Flip,
    }

    /// <summary>
    /// Explicit numbers are kept on these enums, so code that stores them as integers relies on the
    /// numbers; add new members at the end rather than renumber.
    /// </summary>
    public enum ECoordinateRange
    {
        /// <summary>
        /// 屏幕
        /// </summary>
        Screen = 0,

        /// <summary>
        /// 同一比例范围
        /// </summary>
        SamePercentRange = 1,

        /// <summary>
        /// 所有
        /// </summary>
        All = 2,

        /// <summary>
        /// 固定比例,固定中心
        /// </summary>
        FixPercent = 3,

        /// <summary>
        /// 自定义
        /// </summary>
        Custom = 4,

        // Members below are the ones the trade chart (010) reads.
        BasedCurrMaxPricePercentage = 5,
        Height = 6
    }
    /// <summary>
    /// This sets how an axis is labelled: not at all, in price, or as a percentage.
    /// </summary>
    public enum ECoordinateType
    {
        /// <summary>
        /// 禁用
        /// </summary>
        Disable = 0,

        /// <summary>
        /// 价格
        /// </summary>
        Price = 1,

        /// <summary>
        /// 百分比
        /// </summary>
        Percent = 2
    }

    /// <summary>
    /// 线形
    /// </summary>
    public enum ELineStyle
    {
        /// <summary>
        /// The Description text is the name shown for each style; values 4 and 5 are hollow and
        /// filled bars rather than dashed lines.
        /// </summary>
        [System.ComponentModel.Description("实线")]
        LineType_Solid = 0,             // 实线

        [System.ComponentModel.Description("虚线")]
        LineType_Dashed = 1 ,          // 虚线

        [System.ComponentModel.Description("破折线")]
        LineType_Dash_PoZhe = 2 ,   // 破折线

        [System.ComponentModel.Description("点划线")]
        LineType_Dash_DianHua = 3 ,   // 点划线

        /// <summary>
        /// Bar styles are numbered after the four line patterns, so anything testing for a plain
        /// line style by value range must keep them last.
        /// </summary>
        [System.ComponentModel.Description("空心柱")]
        LineType_Hollow = 4 ,        // 空心柱

        [System.ComponentModel.Description("实心柱")]
        LineType_Fill =5,

        // Members below are the ones the trade chart (010) reads.
        Dot = 6,
        None = 7,
        Custom = 8,         // 实心柱
    }

    /// <summary>
    /// 线上文字区域
    /// </summary>
    public enum ELineTextField
    {
        /// <summary>
        /// 背景
        /// </summary>
        [System.ComponentModel.Description("背景")]
        Backgroud = 0,

        /// <summary>
        /// 价格
        /// </summary>
        [System.ComponentModel.Description("价格值")]
        Price = 1,

        /// <summary>
        /// 公式
        /// </summary>
        [System.ComponentModel.Description("公式应用值")]
        Formula = 2,

        /// <summary>
        /// 时间
        /// </summary>
        [System.ComponentModel.Description("时间值")]
        Time = 3,

        /// <summary>
        /// 价格网格线
        /// </summary>
        [System.ComponentModel.Description("价格网格线")]
        PriceGridLine = 4,

        /// <summary>
        /// 时间网格线
        /// </summary>
        [System.ComponentModel.Description("时间网格线")]
        TimeGridLine = 5,

        /// <summary>
        /// 百分比基线
        /// </summary>
        [System.ComponentModel.Description("百分比基线")]
        PercentBase = 6,

        /// <summary>
        /// 商品叠加基线
        /// </summary>
        [System.ComponentModel.Description("商品叠加基线")]
        GoodsAdd = 7,

        /// <summary>
        /// 子图分割线
        /// </summary>
        [System.ComponentModel.Description("子图分隔线")]
        SplitLine = 8,

        /// <summary>
        /// From here on members have only a Description, which serves as their label.
        /// </summary>
        [System.ComponentModel.Description("收盘价线")]
        Close = 9,

        [System.ComponentModel.Description("开多仓线")]
        OpenLong = 10,

        [System.ComponentModel.Description("开空仓线")]
        OpenShort = 11,

        [System.ComponentModel.Description("坐标轴线")]
        AxisLine = 12,

        // Members below are the ones the trade chart (010) reads.
        BaseLine = 13,
        Description1 = 14,
        Description2 = 15,
        DescriptionOther = 16,
        LatestPrice = 17,
        Left = 18,
        Line2 = 19,
        Line3 = 20,
        Line4 = 21,
        Line5 = 22,
        Line6 = 23,
        Line8 = 24,
        Line9 = 25,
        Line10 = 26,
        Line11 = 27,
        MainIndex = 28,
        Region = 29,
        SubIndex = 30,
        TimeScale = 31,
        Title = 32,
        vline = 33,
        ltfBorderColor = 34,
        ltfDownColor = 35,
        ltfDropColor = 36,
        ltfFill = 37,
        ltfFont = 38,
        ltfFontColor = 39,
        ltfGuideTextColor = 40,
        ltfLeftScaleFont = 41,
        ltfParallelColor = 42,
        ltfRaiseColor = 43,
        ltfSpreadGreenColor = 44,
        ltfSpreadRedColor = 45,
        ltfUpColor = 46,
        Text,
        TextStrategy,
        LabelField2,
        LABEL_LONG,
        LABEL_SHORT,
        XFONT,
        YMFONT,
        YDFONT,
        HIGHPRICELINE,
        AVGPRICELINE,
        Null,
        NKJ,
        TWRK,
        YlSC,
        StJs,
        ZxmJGun,
        ZfTx,
        ZCTx,
        Dbg,
        DbgRzh,
        HzrHl,
        UpgKl,
        YuTxs,
    }

    /// <summary>
    /// No numbers are given, so members count from 0 to 3 in declaration order, and inserting a
    /// member shifts every value after it.
    /// </summary>
    public enum LabelFontStyle
    {
        [System.ComponentModel.Description("常规")]
        Normal,
        [System.ComponentModel.Description("粗体")]
        Bold,
        [System.ComponentModel.Description("斜体")]
        Italic,
        [System.ComponentModel.Description("粗斜体")]
        BoldItalic
    }

    /// <summary>
    /// These are the fields that can be shown for a quote, and the Description is the caption
    /// displayed; for TimeType, Open and CodeType that caption differs from the summary text.
    /// </summary>
    public enum EDisplayField
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        [System.ComponentModel.Description("商品代码")]
        Code = 0,

        /// <summary>
        /// 商品名称
        /// </summary>
        [System.ComponentModel.Description("商品名称")]
        CodeName = 1,

        /// <summary>
        /// K线周期 
        /// </summary>
        [System.ComponentModel.Description("周期")]
        TimeType = 2,

        /// <summary>
        /// 日期
        /// </summary>
        [System.ComponentModel.Description("日期")]
        Date = 3,

        /// <summary>
        /// 收盘价
        /// </summary>
        [System.ComponentModel.Description("收盘价")]
        Close = 4,

        /// <summary>
        /// 净涨跌
        /// </summary> 
        [System.ComponentModel.Description("净涨跌")]
        NetFluctuation = 5,

        /// <summary>
        /// 涨跌幅
        /// </summary>
        [System.ComponentModel.Description("涨跌幅")]
        FluctuationSpread = 6,

        /// <summary>
        /// 开始价
        /// </summary>
        [System.ComponentModel.Description("开盘价")]
        Open = 7,

        /// <summary>
        /// 最高价
        /// </summary> 
        [System.ComponentModel.Description("最高价")]
        High = 8,

        /// <summary>
        /// 最低价
        /// </summary>
        [System.ComponentModel.Description("最低价")]
        Low = 9,

        /// <summary>
        /// 序号
        /// </summary>
        [System.ComponentModel.Description("序号")]
        CodeSeq = 10,

        /// <summary>
        /// 商品类型
        /// </summary>
        [System.ComponentModel.Description("分类")]
        CodeType = 11,

        // Members below are the ones the trade chart (010) reads.
        AvgPrice = 12,
        CALL_INFO = 13,
        CurrAmount = 14,
        CurrClose = 15,
        CurrVol = 16,
        DayClose = 17,
        DayHighPrice = 18,
        DayLowPrice = 19,
        LastTime = 20,
        Price = 21,
        dfAmount = 22,
        dfOpenInterest = 23,
        dfTextTitle = 24,
        dfVolume = 25,
    }
}
