/*
 * Declares integer-backed enumerations and fixed-size opaque structs shared with native C++ code,
 * across the torsafen, torsafen.FutureBiz and brivivik namespaces. Each enum gives its members
 * explicit values. A number stored, passed or compared elsewhere keeps its meaning only while
 * those values stay unchanged. Several enums use single-bit values so members can be OR-combined
 * and tested with masks, and several end in a MAX member equal to the count of members before it.
 * Each struct holds only a private dummy field and sets its real byte size through StructLayout,
 * so an instance has the right size while its contents stay opaque.
 */
namespace torsafen
{
    /// <summary>
    /// Values run from 0 to 155 with no gaps or repeats. From 103 on, each kind takes six
    /// consecutive values in a fixed order: base, Ref, Array, ArrayRef, 2DArray, 2DArrayRef. So for
    /// those kinds a form is the base plus 0 to 5; for example DataType_MarginRate is 128 and
    /// DataType_MarginRate2DArray is 128 + 4 = 132. Earlier groups use other orders, so that offset
    /// rule does not hold below 103.
    /// </summary>
    public enum NativeTBLDataType : int
    {
        /// <summary>
        /// DataType_Void is 0, so it is also what default(NativeTBLDataType) and any unset field of
        /// this type read as.
        /// </summary>
        DataType_Void = 0,
        /// <summary>
        /// Integer sits at 1, but its Ref, Series, Array and ArrayRef forms are at 17 to 20.
        /// Numeric, Bool and String instead have their five forms in consecutive runs (2-6, 7-11,
        /// 12-16), so the integer forms cannot be found by adding an offset to DataType_Integer.
        /// </summary>
        DataType_Integer = 1,
        DataType_Numeric = 2,
        DataType_NumericRef = 3,
        DataType_NumericSeries = 4,
        DataType_NumericArray = 5,
        DataType_NumericArrayRef = 6,
        DataType_Bool = 7,
        DataType_BoolRef = 8,
        DataType_BoolSeries = 9,
        DataType_BoolArray = 10,
        DataType_BoolArrayRef = 11,
        DataType_String = 12,
        DataType_StringRef = 13,
        DataType_StringSeries = 14,
        DataType_StringArray = 15,
        DataType_StringArrayRef = 16,
        DataType_IntegerRef = 17,
        DataType_IntegerSeries = 18,
        DataType_IntegerArray = 19,
        DataType_IntegerArrayRef = 20,
        /// <summary>
        /// The 2D arrays at 21-24 and their Refs at 25-28 go in the order Numeric, String, Bool,
        /// Integer, which differs from the Numeric, Bool, String order used at 2-16.
        /// </summary>
        DataType_Numeric2DArray = 21,
        DataType_String2DArray = 22,
        DataType_Bool2DArray = 23,
        DataType_Integer2DArray = 24,
        DataType_Numeric2DArrayRef = 25,
        DataType_String2DArrayRef = 26,
        DataType_Bool2DArrayRef = 27,
        DataType_Integer2DArrayRef = 28,
        /// <summary>
        /// The array series at 29-32 and the 2D array series at 33-36 both go in the order Numeric,
        /// Integer, String, Bool.
        /// </summary>
        DataType_NumericArraySeries = 29,
        DataType_IntegerArraySeries = 30,
        DataType_StringArraySeries = 31,
        DataType_BoolArraySeries = 32,
        DataType_Numeric2DArraySeries = 33,
        DataType_Integer2DArraySeries = 34,
        DataType_String2DArraySeries = 35,
        DataType_Bool2DArraySeries = 36,
        /// <summary>
        /// The DataSeriesRef members at 37-48 form three blocks of four (scalar, Array, 2DArray),
        /// each in the order Numeric, Integer, String, Bool.
        /// </summary>
        DataType_NumericDataSeriesRef = 37,
        DataType_IntegerDataSeriesRef = 38,
        DataType_StringDataSeriesRef = 39,
        DataType_BoolDataSeriesRef = 40,
        DataType_NumericArrayDataSeriesRef = 41,
        DataType_IntegerArrayDataSeriesRef = 42,
        DataType_StringArrayDataSeriesRef = 43,
        DataType_BoolArrayDataSeriesRef = 44,
        DataType_Numeric2DArrayDataSeriesRef = 45,
        DataType_Integer2DArrayDataSeriesRef = 46,
        DataType_String2DArrayDataSeriesRef = 47,
        DataType_Bool2DArrayDataSeriesRef = 48,
        /// <summary>
        /// From 49 to 78, values are grouped by form rather than by kind: five kinds (Tick, Bar,
        /// Position, Order, Fill) per form, so each kind steps by 5. Tick is 49, TickRef 54,
        /// TickArray 59, TickArrayRef 64, Tick2DArray 69 and Tick2DArrayRef 74.
        /// </summary>
        DataType_Tick = 49,
        DataType_Bar = 50,
        DataType_Position = 51,
        DataType_Order = 52,
        DataType_Fill = 53,
        DataType_TickRef = 54,
        DataType_BarRef = 55,
        DataType_PositionRef = 56,
        DataType_OrderRef = 57,
        DataType_FillRef = 58,
        DataType_TickArray = 59,
        DataType_BarArray = 60,
        DataType_PositionArray = 61,
        DataType_OrderArray = 62,
        DataType_FillArray = 63,
        DataType_TickArrayRef = 64,
        DataType_BarArrayRef = 65,
        DataType_PositionArrayRef = 66,
        DataType_OrderArrayRef = 67,
        DataType_FillArrayRef = 68,
        DataType_Tick2DArray = 69,
        DataType_Bar2DArray = 70,
        DataType_Position2DArray = 71,
        DataType_Order2DArray = 72,
        DataType_Fill2DArray = 73,
        DataType_Tick2DArrayRef = 74,
        DataType_Bar2DArrayRef = 75,
        DataType_Position2DArrayRef = 76,
        DataType_Order2DArrayRef = 77,
        DataType_Fill2DArrayRef = 78,
        /// <summary>
        /// Map, Array, Array2D, ConstArrayRef and ConstArray2DRef at 79-86 do not follow the
        /// six-form pattern.
        /// </summary>
        DataType_Map = 79,
        DataType_MapRef = 80,
        DataType_Array = 81,
        DataType_ArrayRef = 82,
        DataType_Array2D = 83,
        DataType_Array2DRef = 84,
        DataType_ConstArrayRef = 85,
        DataType_ConstArray2DRef = 86,
        /// <summary>
        /// CodeProperty (87-92) and Signal (94-99) already use the base, Ref, Array, ArrayRef,
        /// 2DArray, 2DArrayRef order. PlotObj at 93 has only one form.
        /// </summary>
        DataType_CodeProperty = 87,
        DataType_CodePropertyRef = 88,
        DataType_CodePropertyArray = 89,
        DataType_CodePropertyArrayRef = 90,
        DataType_CodeProperty2DArray = 91,
        DataType_CodeProperty2DArrayRef = 92,
        DataType_PlotObj = 93,
        DataType_Signal = 94,
        DataType_SignalRef = 95,
        DataType_SignalArray = 96,
        DataType_SignalArrayRef = 97,
        DataType_Signal2DArray = 98,
        DataType_Signal2DArrayRef = 99,
        DataType_Series = 100,
        DataType_BidAsk = 101,
        DataType_Enum = 102,
        DataType_Account = 103,
        DataType_AccountRef = 104,
        DataType_AccountArray = 105,
        DataType_AccountArrayRef = 106,
        DataType_Account2DArray = 107,
        DataType_Account2DArrayRef = 108,
        DataType_AccountStatus = 109,
        DataType_AccountStatusRef = 110,
        DataType_AccountStatusArray = 111,
        DataType_AccountStatusArrayRef = 112,
        DataType_AccountStatus2DArray = 113,
        DataType_AccountStatus2DArrayRef = 114,
        DataType_DataSeries = 115,
        DataType_OrderRequest = 116,
        DataType_OrderRequestRef = 117,
        DataType_OrderRequestArray = 118,
        DataType_OrderRequestArrayRef = 119,
        DataType_OrderRequest2DArray = 120,
        DataType_OrderRequest2DArrayRef = 121,
        DataType_CommissionRate = 122,
        DataType_CommissionRateRef = 123,
        DataType_CommissionRateArray = 124,
        DataType_CommissionRateArrayRef = 125,
        DataType_CommissionRate2DArray = 126,
        DataType_CommissionRate2DArrayRef = 127,
        DataType_MarginRate = 128,
        DataType_MarginRateRef = 129,
        DataType_MarginRateArray = 130,
        DataType_MarginRateArrayRef = 131,
        DataType_MarginRate2DArray = 132,
        DataType_MarginRate2DArrayRef = 133,
        DataType_DialogObj = 134,
        DataType_TimeStamp = 135,
        DataType_TimeStampRef = 136,
        DataType_TimeStampArray = 137,
        DataType_TimeStampArrayRef = 138,
        DataType_TimeStamp2DArray = 139,
        DataType_TimeStamp2DArrayRef = 140,
        DataType_VariadicArgs = 141,
        DataType_DicData = 142,
        DataType_DicDataRef = 143,
        DataType_DicDataArray = 144,
        DataType_DicDataArrayRef = 145,
        DataType_DicData2DArray = 146,
        DataType_DicData2DArrayRef = 147,
        DataType_DataFrameObj = 148,
        DataType_SliceIndex = 149,
        DataType_AccountInfo = 150,
        DataType_AccountInfoRef = 151,
        DataType_AccountInfoArray = 152,
        DataType_AccountInfoArrayRef = 153,
        DataType_AccountInfo2DArray = 154,
        /// <summary>
        /// 155 is the highest value, so a new member can take 156 without moving any existing
        /// number.
        /// </summary>
        DataType_AccountInfo2DArrayRef = 155
    }

    /// <summary>
    /// Numbering here is separate from NativeTBLDataType. Bool is 2 here but 7 there, and String is
    /// 3 here but 12 there, so a value cast straight from one enum to the other names a different
    /// type. TimeStamp and DataFrame use negative values, below ReturnType_VOID at 0.
    /// </summary>
    public enum NativeTBLReturnType : int
    {
        ReturnType_TimeStamp = -1,
        ReturnType_DataFrame = -2,
        ReturnType_VOID = 0,
        ReturnType_Numeric = 1,
        ReturnType_Bool = 2,
        ReturnType_String = 3,
        ReturnType_Integer = 4
    }

    /// <summary>
    /// Every member but ALIGN_NONE is a single bit from 1 to 64, so alignments can be OR-combined.
    /// For example, ALIGN_HIGH | ALIGN_LEFT is 2 + 16 = 18, and (value &amp; ALIGN_LEFT) != 0 tests
    /// for left. ALIGN_NONE is 0, so it can only be checked by equality, because any value masked
    /// with 0 gives 0.
    /// </summary>
    public enum NativeTBPlotAlignType : int
    {
        ALIGN_NONE = 0,
        ALIGN_BEGIN = 1,
        ALIGN_HIGH = 2,
        ALIGN_LOW = 4,
        ALIGN_END = 8,
        ALIGN_LEFT = 16,
        ALIGN_RIGHT = 32,
        ALIGN_CENTER = 64
    }

    /// <summary>
    /// Apart from PlotType_UnKnown at 0, the members are 23 single bits, from 1 (PlotType_Bar) up
    /// to 4194304 (EPLOT_ITEM_USERBUFF, bit 22). A value can therefore carry several item kinds at
    /// once: PlotType_Line | PlotType_String is 2 + 8 = 10.
    /// </summary>
    public enum NativeTBPlotItemType : int
    {
        PlotType_UnKnown = 0,
        PlotType_Bar = 1,
        PlotType_Line = 2,
        PlotType_Table = 4,
        PlotType_String = 8,
        PlotType_Icon = 16,
        PlotType_Kline = 32,
        PlotType_Reset = 64,
        PlotType_Button = 128,
        PlotType_ToolBar = 256,
        PlotType_Menu = 512,
        PlotType_TableMenu = 1024,
        PlotType_TradeSignal = 2048,
        PlotType_Heat = 4096,
        PlotType_Pie = 8192,
        PlotType_Segment = 16384,
        tbPIT_MARK_CIRCLEMARK = 32768,
        tbPIT_MARK_TRIANGLEMARK = 65536,
        tbPIT_MARK_DIAMONDMARK = 131072,
        tbPIT_VLine = 262144,
        tbPIT_VStick = 524288,
        // 图层与图形分组项
        cntTBPlotLayer = 1048576,
        cntTBPlotFigure = 2097152,
        EPLOT_ITEM_USERBUFF = 4194304,
    }

    /// <summary>
    /// There is no unknown member, so default(NativeTargetNameType) and any unset field read as
    /// TNT_Main.
    /// </summary>
    public enum NativeTargetNameType : int
    {
        TNT_Main = 0,
        TNT_Sub = 1
    }

    /// <summary>
    /// UNKNOWN at 0 is the default. TellerType_MAX is 42, one past kCTPSm at 41, which equals the
    /// count of members before it. A member added before it must come with a raised MAX to keep
    /// that equality.
    /// </summary>
    public enum NativeTellerType : int
    {
        UNKNOWN = 0,
        kTB = 1,
        kCTP = 2,
        kRohon = 3,
        kHsUfx = 4,
        kITN = 5,
        kGS = 6,
        kGSA = 7,
        kKD = 8,
        kHSO32 = 9,
        kKingNew = 10,
        kFemas = 11,
        kCms = 12,
        kCms2 = 13,
        kXTExt = 14,
        kQDIAM = 15,
        kZhiFu = 16,
        kQDP = 17,
        kZhiDa = 18,
        kHxXt = 19,
        kTBSZ = 20,
        kTBASSET = 21,
        kCTPSe = 22,
        kTBSTK = 23,
        kXTPSTK = 24,
        kHSIS = 25,
        kCTPStkOptSe = 26,
        kFemasFull = 27,
        kUfxStkOpt = 28,
        kEsunny = 29,
        kXTCTP = 30,
        kTGW = 31,
        kJees = 32,
        kPBCms = 33,
        kPobo = 34,
        kCTP63 = 35,
        kLocal = 36,
        kHSPB = 37,
        kTBSZSTK = 38,
        kHSOPlus = 39,
        kTBCloud = 40,
        kCTPSm = 41,
        TellerType_MAX = 42
    }

    /// <summary>
    /// Units run from shortest to longest, 0 to 3. With no unknown member, an unset value reads as
    /// TUM_Day.
    /// </summary>
    public enum NativeTermUnitType : int
    {
        TUM_Day = 0,
        TUM_Week = 1,
        TUM_Month = 2,
        TUM_Year = 3
    }

    /// <summary>
    /// TT_None is 0 and the rest are single bits from 1 to 128, so states can be combined.
    /// TT_Response | TT_Request is 8 + 16 = 24, and TT_Finished alone is 128.
    /// </summary>
    public enum NativeTerminalType : int
    {
        TT_None = 0,
        TT_Local = 1,
        TT_App = 2,
        TT_Email = 4,
        TT_Response = 8,
        TT_Request = 16,
        TT_LoginProgress = 32,
        TT_StatusProgress = 64,
        TT_Finished = 128
    }

    /// <summary>
    /// No unknown member exists, so the default value 0 reads as TSCV_Preclose.
    /// </summary>
    public enum NativeTimeSalesCenterType : int
    {
        TSCV_Preclose = 0,
        TSCV_PreSettle = 1,
        TSCV_Open = 2
    }

    /// <summary>
    /// Values do not follow period length. M1 to MON1 rise from 3 to 11, but EnumTimeTypeSecond15
    /// at 12 and Second20 at 13 come after MON1. Comparing two values therefore does not order
    /// their periods: Second20 (13) is greater than MON1 (11).
    /// </summary>
    public enum NativeTimeType : int
    {
        UnkownTimeType = 0,
        T1 = 1,
        S10 = 2,
        M1 = 3,
        M5 = 4,
        M15 = 5,
        M30 = 6,
        H1 = 7,
        H4 = 8,
        D1 = 9,
        W1 = 10,
        MON1 = 11,
        EnumTimeTypeSecond15 = 12,
        Second20 = 13,
    }

    /// <summary>
    /// Unlike NativeTimeType, values here do rise with unit length, from TU_Tick at 1 to TU_Month
    /// at 7. TU_Unkonwn at 0 sorts below every real unit.
    /// </summary>
    public enum NativeTimeUnitType : int
    {
        TU_Unkonwn = 0,
        TU_Tick = 1,
        TU_Second = 2,
        TU_Minute = 3,
        TU_Hour = 4,
        TU_Day = 5,
        TU_Week = 6,
        TU_Month = 7
    }

    /// <summary>
    /// TZ_UNKNOWN at 0 is the default. TZ_MAX is 13, equal to the count of members 0 through 12, so
    /// real zones are 1 to 12.
    /// </summary>
    public enum NativeTimeZone : int
    {
        TZ_UNKNOWN = 0,
        TZ_AS_HONGKONG = 1,
        TZ_AS_KUALALUMPUR = 2,
        TZ_AS_SEOUL = 3,
        TZ_AS_SHANGHAI = 4,
        TZ_AS_SINGAPORE = 5,
        TZ_AS_TAIPEI = 6,
        TZ_AS_TOKYO = 7,
        TZ_EU_BERLIN = 8,
        TZ_EU_LONDON = 9,
        TZ_NA_CHICAGO = 10,
        TZ_NA_NEWYORK = 11,
        TZ_UTC = 12,
        TZ_MAX = 13
    }

    /// <summary>
    /// SETTINGS_ORDER_TYPE_MAX is 2, the count of the two members before it. That makes 0 and 1 the
    /// only in-range kinds.
    /// </summary>
    public enum NativeTradeHelperSettingsType : int
    {
        OPEN_ORDER = 0,
        CLOSE_ORDER = 1,
        SETTINGS_ORDER_TYPE_MAX = 2
    }

    /// <summary>
    /// EMarket_Unknown at 0 is what an unset value reads as.
    /// </summary>
    public enum NativeTradeMarketType : int
    {
        EMarket_Unknown = 0,
        EMarket_Stock = 1,
        EMarket_Future = 2,
        EMarket_Option = 3
    }

    /// <summary>
    /// ERule_Unknown at 0 is the default. The six real kinds take 1 through 6.
    /// </summary>
    public enum NativeTradeRuleType : int
    {
        ERule_Unknown = 0,
        ERule_SystemModel = 1,
        ERule_UserModel = 2,
        ERule_Strategy = 3,
        ERule_DefaultModel = 4,
        ERule_DefaultStrategy = 5,
        ERule_TempModel = 6
    }

    /// <summary>
    /// There is no unknown member, so 0 reads as TS_TYPE_KLINE, and
    /// default(NativeTradeSolutionType) is that kind.
    /// </summary>
    public enum NativeTradeSolutionType : int
    {
        TS_TYPE_KLINE = 0,
        TS_TYPE_TRADEUNIT = 1,
        TS_TYPE_STRATEGYSTUDY = 2,
        TS_TYPE_STRATEGYRADAR = 3,
        TS_TYPE_SIGNAL = 4,
        TS_TYPE_PLOT = 5,
        TS_TYPE_CONDITIONORDER = 6,
        TS_TYPE_TIMEOPTIMIZE = 7
    }

    /// <summary>
    /// kNotrade at 0 is the default, so an unset status reads as no trade.
    /// </summary>
    public enum NativeTradeStatusType : int
    {
        kNotrade = 0,
        kCurrentBarTrade = 1,
        kTodaytrade = 2
    }

    /// <summary>
    /// TDR_None is 0, and the other 21 members are single bits from 1 to 1048576 (bit 20). One
    /// value can therefore request several kinds of data: TDR_Pos | TDR_Order | TDR_Fill is 32 + 64
    /// + 128 = 224, and (value &amp; TDR_Fill) != 0 tests for fills.
    /// </summary>
    public enum NativeTradingDataReqFlag : int
    {
        TDR_None = 0,
        TDR_Local = 1,
        TDR_Import = 2,
        TDR_StkHistory = 4,
        TDR_Simulator = 8,
        TDR_Capital = 16,
        TDR_Pos = 32,
        TDR_Order = 64,
        TDR_Fill = 128,
        TDR_MarginRate = 256,
        TDR_CommissionRate = 512,
        TDR_UTC = 1024,
        TDR_Calc = 2048,
        TDR_PosDetail = 4096,
        TDR_Stat = 8192,
        TDR_StkDownLoad = 16384,
        TDR_StkCalcHistory = 32768,
        TDR_Update = 65536,
        TDR_HistoryDownLoad = 131072,
        TDR_ArbitragePos = 262144,
        TDR_Custom = 524288,
        TDR_Cloud = 1048576
    }

    /// <summary>
    /// DR_NONE at 0 is the default, and the two directions take 1 and 2.
    /// </summary>
    public enum NativeTrdDayDirction : int
    {
        DR_NONE = 0,
        DR_FORWARD = 1,
        DR_BACKWARD = 2
    }

    /// <summary>
    /// Members are the bits 1, 2, 4 and 8, and no member is 0. default(NativeVersionProperty)
    /// therefore has no name and means that no property bit is set. All four combined give 15.
    /// </summary>
    public enum NativeVersionProperty : int
    {
        SingleProcess = 1,
        VerifySignature = 2,
        BrokerCommFuncDisable = 4,
        RealTimeQuoteDisable = 8
    }

    /// <summary>
    /// These values are not bits, so a value names exactly one edition. An unset value reads as
    /// Standard.
    /// </summary>
    public enum NativeVersionType : int
    {
        Standard = 0,
        Free = 1,
        Enterprise = 2,
        Enhanced = 3,
        Full = 4
    }

    /// <summary>
    /// eNotWeigh at 0 is the default.
    /// </summary>
    public enum NativeWeighType : int
    {
        eNotWeigh = 0,
        eStaticWeigh = 1,
        eDynamicWeigh = 2
    }

    /// <summary>
    /// Size = 16 makes the struct 16 bytes even though its one field is an 8-byte long, so the
    /// remaining 8 bytes are space the struct reserves. NativeCppClass marks it as standing for an
    /// unmanaged C++ type.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct QuoteStatusSpiWrapper
    {
        /// <summary>
        /// This private field is the struct's only member, and no member reads it. Its 8 bytes are
        /// the start of the 16 that StructLayout fixes.
        /// </summary>
        private long dummy;
    }

    /// <summary>
    /// Like QuoteStatusSpiWrapper, this is an opaque 16-byte struct whose only member is one 8-byte
    /// field.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct TimeSalesSpiWrapper
    {
        private long dummy;
    }

    /// <summary>
    /// UnknownTimeSpan at 0 is the default. The real spans take 1 to 6 in order of increasing
    /// length, from Min1 to Year1.
    /// </summary>
    public enum TradeTimeSpan : int
    {
        UnknownTimeSpan = 0,
        Min1 = 1,
        Day1 = 2,
        Week1 = 3,
        Month1 = 4,
        Month3 = 5,
        Year1 = 6
    }

    /// <summary>
    /// This is an opaque 16-byte struct with the same layout as the two other wrapper structs in
    /// this namespace.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct UIProxyWrapper
    {
        private long dummy;
    }

    /// <summary>
    /// UPGRADE_REQUIRED is 0, so default(UpgradeType) and any unset field read as a required
    /// upgrade, not as ignore.
    /// </summary>
    public enum UpgradeType : int
    {
        UPGRADE_REQUIRED = 0,
        UPGRADE_OPTIONAL = 1,
        UPGRADE_IGNORE = 2
    }
}

namespace torsafen.FutureBiz
{
    /// <summary>
    /// UnknownAimType sits last at 4 rather than 0, so an unset value reads as Hedging.
    /// </summary>
    public enum AimType : int
    {
        Hedging = 0,
        Speculate = 1,
        Arbitrage = 2,
        MarketMaker = 3,
        UnknownAimType = 4
    }

    /// <summary>
    /// Unknown is 4 and not 0, so a default value reads as TbFuture.
    /// </summary>
    public enum ConnectTypeClr : int
    {
        TbFuture = 0,
        CTP = 1,
        Femas = 2,
        Simulation = 3,
        Unknown = 4
    }

    /// <summary>
    /// UnknownDirect at 0 is the default, and the ten real directions take 1 to 10.
    /// </summary>
    public enum Direct : int
    {
        UnknownDirect = 0,
        Buy = 1,
        Sell = 2,
        MarginBuying = 3,
        ShortSelling = 4,
        SecurityReimbursement = 5,
        SellingReimbursement = 6,
        ReturnFund = 7,
        ReturnSec = 8,
        ScripIssue = 9,
        RationShare = 10
    }

    /// <summary>
    /// Unknown sits last at 7, so a default value reads as OpponentPrice.
    /// </summary>
    public enum ImplementRuleType : int
    {
        OpponentPrice = 0,
        LastPrice = 1,
        MarketPrice = 2,
        AppointPrice = 3,
        UpperLimitPrice = 4,
        LowerLimitPrice = 5,
        RestingOrderPrice = 6,
        Unknown = 7
    }

    /// <summary>
    /// OT_MAX is 8, the count of members 0 to 7. It is separate from OrderPriceType.OT_MAX, which
    /// is 14, so code must qualify which OT_MAX it means.
    /// </summary>
    public enum NativeInstructionType : int
    {
        OIT_None = 0,
        OIT_FAK_Any = 1,
        OIT_FAK_Appoint = 2,
        OIT_FOK = 3,
        OIT_TouchLoss = 4,
        OIT_TouchProfit = 5,
        OIT_Executive = 6,
        OIT_Abandon = 7,
        OT_MAX = 8
    }

    /// <summary>
    /// OT_UNKNOWN at 0 is the default. Members 2 to 6 carry the FUTR prefix and 7 to 13 the STK
    /// prefix, and OT_MAX at 14 equals the count of members before it.
    /// </summary>
    public enum OrderPriceType : int
    {
        OT_UNKNOWN = 0,
        OT_LIMIT = 1,
        OT_FUTR_MARKET = 2,
        OT_FUTR_FIVELEVEL_TO_CANCEL = 3,
        OT_FUTR_FIVELEVEL_TO_LIMIT = 4,
        OT_FUTR_ONELEVEL_TO_CANCEL = 5,
        OT_FUTR_ONELEVEL_TO_LIMIT = 6,
        OT_STK_OWN_BEST = 7,
        OT_STK_OPPONENT_BEST = 8,
        OT_STK_BEST_TO_CANCEL = 9,
        OT_STK_BEST_TO_LIMIT = 10,
        OT_STK_TOTAL_FILLED_OR_CANCEL = 11,
        OT_STK_FIX_PRICE = 12,
        OT_STK_INSTANT_FILLED_TO_CANCEL = 13,
        OT_MAX = 14
    }

    /// <summary>
    /// UnknownStatus is 6, but SysCancelled follows at 7. A value above UnknownStatus is therefore
    /// still a named status, and 6 is not an upper bound.
    /// </summary>
    public enum OrderStatus : int
    {
        Uncommitted = 0,
        Unfilled = 1,
        Filled = 2,
        PartiallyFilled = 3,
        PartiallyCancelled = 4,
        Cancelled = 5,
        UnknownStatus = 6,
        SysCancelled = 7
    }

    /// <summary>
    /// UserDefRatio at 8 comes after Unknown at 7, so Unknown is not the highest value. A default
    /// value reads as UserDefVolume.
    /// </summary>
    public enum PlaceOrderRuleType : int
    {
        UserDefVolume = 0,
        FixedCapitalRatio = 1,
        FixedAmount = 2,
        FixedOriginal = 3,
        MarketValue = 4,
        Lever = 5,
        Equity = 6,
        Unknown = 7,
        UserDefRatio = 8
    }

    /// <summary>
    /// Open is 0, so default(PositionType) reads as an open, not as UnknownPositionType at 6.
    /// </summary>
    public enum PositionType : int
    {
        Open = 0,
        Cover = 1,
        CoverToday = 2,
        CoverCloseYesterday = 3,
        CoverAutoOpenClose = 4,
        OpenAuto = 5,
        UnknownPositionType = 6
    }
}

namespace brivivik
{
    /// <summary>
    /// This is an opaque 392-byte struct. UnsafeValueType marks it as holding an unmanaged buffer
    /// that could overrun, so the runtime adds overrun checks where instances live on the stack.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 392)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountChannel
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 112)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountID
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 720)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 736)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountInitInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 448)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountLogin
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 344)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AccountStatusInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 160)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ActivationInfo
    {
        private long dummy;
    }

    /// <summary>
    /// Size = 8 equals the long field exactly, so no bytes are reserved beyond it. The struct has
    /// no UnsafeValueType marker.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct AlgoDataSpi
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 472)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct AlgoOrder
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 224)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BankAccountregisterReq
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 288)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BankAccountregisterRsp
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 352)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BankMoneyReq
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 304)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BankMoneyRsp
    {
        private long dummy;
    }

    /// <summary>
    /// This is a 64-byte opaque struct. Unlike the account and bank structs, it carries no
    /// UnsafeValueType marker.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BanlanceOpenRuleInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BarDataReqWrapper
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BarPeriodInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 240)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BaseInformationMap
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BasicDataRelationSimple
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BasicDataRelationWhole
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BindAccountInfoRsp
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 264)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BrokerChannel
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct BrokerNameId
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 296)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CFMMCTradingAccountTokenRsp
    {
        private long dummy;
    }

    /// <summary>
    /// This struct is public, unlike most structs here, and its field is a 4-byte int. Size = 16
    /// reserves 12 more bytes beyond that field.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct CancelOrderSettings
    {
        private int dummy;
    }

    /// <summary>
    /// This is public like CancelOrderSettings, but it is 20 bytes. With a 4-byte int field, 16
    /// bytes lie beyond the field.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct CancelOrderSuccessSettings
    {
        private int dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 192)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ChangePwdReq
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ChannelId
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 256)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CheckPointSettingInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ClientId
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 120)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ClientRelayInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ClientSystemInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 176)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct ClientVersion
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 320)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CloseDetail
    {
        private long dummy;
    }

    /// <summary>
    /// This is a 40-byte opaque struct with no UnsafeValueType marker.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct CmnFactory
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 232)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CodeDataInfo
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CommissionRate
    {
        private long dummy;
    }

    /// <summary>
    /// Its only field is an 8-byte double rather than a long. Size = 48 reserves 40 more bytes
    /// after it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct CommissionRateDetail
    {
        private double dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 208)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CommissionRateReq
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 264)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CommissionRateRsp
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct CommonActionInfo
    {
        private long dummy;
    }

    /// <summary>
    /// Size = 4 matches the int field exactly, so this public struct has no extra space.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.NativeCppClass]
    public struct ConsignPriceSetting
    {
        private int dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 168)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CrashReturnReq
    {
        private long dummy;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 184)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct CreditInfosRsp
    {
        private long dummy;
    }

    /// <summary>
    /// Size = 8 is twice the 4-byte int field, so 4 bytes follow the field.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    public struct CurrentPriceSetting
    {
        private int dummy;
    }

    /// <summary>
    /// This is an opaque 168-byte struct marked UnsafeValueType.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 168)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct DataCenterApiConfig
    {
        private long dummy;
    }

    /// <summary>
    /// This is the last opaque struct here: 232 bytes, marked UnsafeValueType, with the same
    /// single-field layout as the others.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 232)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct DataChannel
    {
        private long dummy;
    }
}
