/*
 * Defines the integer enumerations and constants that the trade and quote interfaces use, such as
 * account and market states, order directions and offsets, error codes and flag sets. Some enums
 * are plain sequences from 0, others give each member one bit so several can be OR-ed into one int
 * mask, and several end with a MAX member equal to the count of members before it. Every member
 * except NativeSessionType.Trade has an explicit number, so values stay fixed if members are
 * reordered.
 */
namespace torsafen
{
    /// <summary>
    /// States numbered 0 to 16 with no gaps; ITradeCenterClr.Status returns one and
    /// OnUserDetailStatus receives one. AS_NULL is 0, so default(NativeAccountStatus) is AS_NULL,
    /// and any ordering test on these states depends on the numbers written here.
    /// </summary>
    public enum NativeAccountStatus
    {
        AS_NULL = 0,
        AS_INIT = 1,
        AS_CONNCTING = 2,
        AS_CONNCT_FAILED = 3,
        AS_DISCONNCTED = 4,
        AS_RECONNCTING = 5,
        AS_CONNCTED = 6,
        AS_DISCONNCTED_FAILED = 7,
        AS_AUTHENTCATING = 8,
        AS_AUTHENTCATE_FAILED = 9,
        AS_AUTHENTCATED = 10,
        AS_LOGOUT = 11,
        AS_LOGIN = 12,
        AS_LOGIN_FAILED = 13,
        AS_LOGINED = 14,
        AS_SYNC_DARA = 15,
        AS_ON_SERVICE = 16,
    }

    public enum NativeActivationType
    {
        AT_TRAIL = 0,
        AT_ACTIVATE = 1,
        AT_UPGRADE = 2,
    }

    /// <summary>
    /// Each member is one bit (1 to 32), so states can share one mask, e.g. ALGO_DETAIL_ACCEPTED |
    /// ALGO_DETAIL_CANCELING = 4 + 8 = 12. No member is 0, so a zero value names no state, and
    /// ALGO_DETAIL_NONO is bit 1 here while ALGO_STATUS_NONO in NativeAlgoStatus is 0.
    /// </summary>
    public enum NativeAlgoDetailStatus
    {
        ALGO_DETAIL_NONO = 1,
        ALGO_DETAIL_SENDER = 2,
        ALGO_DETAIL_ACCEPTED = 4,
        ALGO_DETAIL_CANCELING = 8,
        ALGO_DETAIL_FINISH = 16,
        ALGO_DETAIL_ERROR = 32,
    }

    /// <summary>
    /// Speeds rise with the number from 0 to 3, and the default value is ALGO_SPEED_NORMAL.
    /// </summary>
    public enum NativeAlgoSpeed
    {
        ALGO_SPEED_NORMAL = 0,
        ALGO_SPEED_FAST = 1,
        ALGO_SPEED_FASTER = 2,
        ALGO_SPEED_FASTEST = 3,
    }

    /// <summary>
    /// A plain sequence 0 to 5, not bits: OR-ing RUNNING (1) and PAUSE (2) gives 3, which is
    /// ALGO_STATUS_CANCELED, so hold exactly one status at a time.
    /// </summary>
    public enum NativeAlgoStatus
    {
        ALGO_STATUS_NONO = 0,
        ALGO_STATUS_RUNNING = 1,
        ALGO_STATUS_PAUSE = 2,
        ALGO_STATUS_CANCELED = 3,
        ALGO_STATUS_FINISHED = 4,
        ALGO_STATUS_DELETED = 5,
    }

    /// <summary>
    /// AT_FLAG_NULL is 0 and every other member is one bit from 1 to 2048; the Natf members
    /// continue the same bit run (128 to 2048), so they never overlap the AT_FLAG bits. Example
    /// mask: AT_FLAG_AUTO_TRADE | AT_FLAG_IGNORE_SELL = 1 + 16 = 17. The enum has no [Flags]
    /// attribute, so ToString on such a combination prints the number 17 rather than member names.
    /// </summary>
    public enum NativeAutoTradeFlag
    {
        AT_FLAG_NULL = 0,
        AT_FLAG_AUTO_TRADE = 1,
        AT_FLAG_ALGO_TRADE = 2,
        AT_FLAG_IGNORE_All = 4,
        AT_FLAG_IGNORE_BUY = 8,
        AT_FLAG_IGNORE_SELL = 16,
        AT_FLAG_IGNORE_SELLSHORT = 32,
        AT_FLAG_IGNORE_BUYTOCOVER = 64,
        NatfOptionTradeTime = 128,
        NatfOportunityB = 256,
        NatfOportunityS = 512,
        NatfOportunityH = 1024,
        NatfOportunityC = 2048,
    }

    /// <summary>
    /// BRT_MAX (3) equals the count of members before it, so valid rules are 0 to 2 and a value at
    /// or above BRT_MAX is out of range.
    /// </summary>
    public enum NativeBanlanceRuleType
    {
        BRT_NONE = 0,
        BRT_OPEN_LIMIT_CLOSE = 1,
        BRT_MARGIN_LIMIT_CLOSE = 2,
        BRT_MAX = 3,
    }

    /// <summary>
    /// Bits 1 to 8192 (bits 0 to 13) are used, then the run jumps to 1048576, 2097152 and 4194304
    /// (bits 20 to 22); bits 14 to 19 have no member, and DProp_None (0) means no property set.
    /// </summary>
    public enum NativeBasicDataPropFlag
    {
        DProp_None = 0,
        DProp_StoreByGroup = 1,
        DProp_StoreByName = 2,
        DProp_StoreByTgtFile = 4,
        DProp_StoreByPeriod = 8,
        DProp_SupportSub = 16,
        DProp_ReqByTargetModifyTime = 32,
        DProp_ZH = 64,
        DProp_URL = 128,
        DProp_Hide = 256,
        DProp_ReqByDataTime = 512,
        DProp_ServerHist = 1024,
        DProp_ServerLast = 2048,
        DProp_StoreByTgtDB = 4096,
        DProp_Quote = 8192,
        DProp_User = 1048576,
        DProp_ProductWrite = 2097152,
        DProp_TBPYWrite = 4194304,
    }

    /// <summary>
    /// CANCEL_SUCESS_MAX (2) counts the two settings before it.
    /// </summary>
    public enum NativeCancelSuccessSettingType
    {
        CANCEL_SUCCESS_SETTING_NONE = 0,
        CANCEL_SUCCESS_SETTING_RESEND = 1,
        CANCEL_SUCESS_MAX = 2,
    }

    /// <summary>
    /// UnknownCategory is -1, so default(NativeCategory) is CategoryStocks (0), not unknown; code
    /// that needs an explicit unknown must assign -1. The reserve members 9 to 11 keep their
    /// numbers so that NC_Edb stays at 12.
    /// </summary>
    public enum NativeCategory
    {
        UnknownCategory = -1,
        CategoryStocks = 0,
        CategoryFutures = 1,
        CategoryForexs = 2,
        CategoryBonds = 3,
        CategoryFunds = 4,
        CategoryOptions = 5,
        CategorySpotTrans = 6,
        CategoryForeignFutures = 7,
        CategoryForeignStocks = 8,
        CategoryReserve9 = 9,
        CategoryReserve10 = 10,
        CategoryReserve11 = 11,
        // Index contracts.
        NC_Edb = 12,
    }

    /// <summary>
    /// CT_Unknown is 0 and the others are single bits, so e.g. CT_Simulated | CT_Firm = 3 is a
    /// valid mask that names no single member.
    /// </summary>
    public enum NativeChannelTradeType
    {
        CT_Unknown = 0,
        CT_Simulated = 1,
        CT_Firm = 2,
        CT_FundCompany = 4,
    }

    /// <summary>
    /// Same names and numbers as the first eight members of NativeCombOffsetFlag, so an int cast
    /// between the two maps each value to its namesake; only NativeCombOffsetFlag adds
    /// COMBOFFSET_MAX.
    /// </summary>
    public enum NativeCloseFlag
    {
        COMBOFFSET_UNKNOWN = 0,
        COMBOFFSET_OPEN = 1,
        COMBOFFSET_OPEN_AUTO = 2,
        COMBOFFSET_AUTO_OPEN_CLOSE = 3,
        COMBOFFSET_CLOSE = 4,
        COMBOFFSET_CLOSE_TODAY = 5,
        COMBOFFSET_CLOSE_YESTERDAY = 6,
        COMBOFFSET_CLOSE_AUTO = 7,
    }

    /// <summary>
    /// CLOSE_PRIORITY_MAX (3) counts the members before it; valid priorities are 0 to 2.
    /// </summary>
    public enum NativeClosePriority
    {
        CLOSE_PRIORITY_NULL = 0,
        CLOSE_PRIORITY_TODAY = 1,
        CLOSE_PRIORITY_YESTERDAY = 2,
        CLOSE_PRIORITY_MAX = 3,
    }

    /// <summary>
    /// kAll here is 0, while NativeDataStatus.kAll is 2; always qualify kAll with its enum name,
    /// since the two are different numbers.
    /// </summary>
    public enum NativeCodeIDType
    {
        kAll = 0,
        kAllValid = 1,
        kAllTradable = 2,
    }

    /// <summary>
    /// COMBOFFSET_MAX (8) is one past the last offset value and equals the count of members before
    /// it.
    /// </summary>
    public enum NativeCombOffsetFlag
    {
        COMBOFFSET_UNKNOWN = 0,
        COMBOFFSET_OPEN = 1,
        COMBOFFSET_OPEN_AUTO = 2,
        COMBOFFSET_AUTO_OPEN_CLOSE = 3,
        COMBOFFSET_CLOSE = 4,
        COMBOFFSET_CLOSE_TODAY = 5,
        COMBOFFSET_CLOSE_YESTERDAY = 6,
        COMBOFFSET_CLOSE_AUTO = 7,
        COMBOFFSET_MAX = 8,
    }

    public enum NativeConditionFunctionType
    {
        CF_UnKown = 0,
        CF_Number = 1,
        CF_Function = 2,
        CF_PlotKey = 3,
        CF_Param = 4,
    }

    public enum NativeDataRangeType
    {
        SAMPLESIZE = 0,
        SPECIALCYCLE = 1,
        BEGINEND = 2,
    }

    /// <summary>
    /// kNull is 0, so an unset status reads as kNull; kDataError (3) follows kAll (2), so kAll is
    /// not the highest value.
    /// </summary>
    public enum NativeDataStatus
    {
        kNull = 0,
        kPart = 1,
        kAll = 2,
        kDataError = 3,
    }

    public enum NativeDelKlineType
    {
        kDelFront = 0,
        kDelback = 1,
        kDelAll = 2,
    }

    /// <summary>
    /// DF_None is 0 and the other members are single bits 32 to 4096 (bits 5 to 12); bits 0 to 4
    /// carry no member. Example: DF_DayHigh | DF_DayLow = 128 + 256 = 384.
    /// </summary>
    public enum NativeDepthFlag
    {
        DF_None = 0,
        DF_InSideVol = 32,
        DF_OutSideVol = 64,
        DF_DayHigh = 128,
        DF_DayLow = 256,
        DF_DayClose = 512,
        DF_DayOpen = 1024,
        DF_NoSideVol = 2048,
        DF_NotGenKline = 4096,
    }

    /// <summary>
    /// SignalMaxType (4) equals the count of the four directions 0 to 3, so a valid direction is
    /// below it; the default value is Buy.
    /// </summary>
    public enum NativeDirectionType
    {
        Buy = 0,
        Sell = 1,
        SellShort = 2,
        BuyToCover = 3,
        SignalMaxType = 4,
    }

    /// <summary>
    /// Apart from EReportType_Unknown (0), each member is one bit from 1 to 64, e.g. Perform |
    /// Increment = 8 + 32 = 40.
    /// </summary>
    public enum NativeEReportType
    {
        EReportType_Unknown = 0,
        EReportType_ReportUnit = 1,
        EReportType_StrategyUnit = 2,
        EReportType_Combine = 4,
        EReportType_Perform = 8,
        EReportType_SumPerform = 16,
        EReportType_Increment = 32,
        EReportType_SumIncrement = 64,
    }

    public enum NativeEntrustmentDeviationType
    {
        FROM_NULL = 0,
        FROM_BIDASK = 1,
        FROM_LASTPRICE = 2,
        FROM_CODEPRICE = 3,
    }

    /// <summary>
    /// EN_OK is 0; other codes lie on both sides, -30 to -1 and 1 to 55, with EN_MIN (-31) below
    /// every other member. Because non-zero codes exist with either sign, a test such as code &gt;=
    /// 0 also accepts 55 codes besides EN_OK, so compare with EN_OK directly.
    /// </summary>
    public enum NativeErrCode
    {
        EN_MIN = -31,
        EN_FORBIDDEN = -30,
        EN_TokenErr = -29,
        EN_SQLITE_STEP_CORRUPT = -28,
        EN_CTP_V63 = -27,
        EN_QUERY_LIMIT = -26,
        EN_FRONT_DISCONNECTED_NOT_RECONNECT = -25,
        EN_FRONT_NOT_CONNECT = -24,
        EN_TIMEOUT = -23,
        EN_NEED_MOTIFY_PASSWORK = -22,
        EN_RSPUSERLOGIN_NONFATAL = -21,
        EN_DUPLICATE_LOGIN = -20,
        EN_SQLITE_PREPARE_FAIL = -19,
        EN_SQLITEAPI_DBSESSION_NOT_EXIST = -18,
        EN_RSPUSERPASSWORDUPDATE = -17,
        EN_ON_CONNECTED = -16,
        EN_SYNC_DATA_NOT_READY = -15,
        EN_AUTHENTICATE = -14,
        EN_DISCONNECT_TIMEOUT = -13,
        EN_RSPUSERLOGOUT = -12,
        EN_RSPUSERLOGIN = -11,
        EN_FRONT_DISCONNECTED = -10,
        EN_INVALID_FRONTADDRESS = -9,
        EN_FAIL_CONNECT = -8,
        EN_DISCONNECTED = -7,
        EN_NOT_CONNECT = -6,
        EN_INVALID_ACCOUNT_OR_PASSWORD = -5,
        EN_INVALID_PASSWORD = -4,
        EN_INVALID_ACCOUNT = -3,
        EN_INVALID_PARAM = -2,
        EN_UNKNOWN = -1,
        EN_OK = 0,
        EN_SUBSCRIBE_ERROR = 1,
        EN_UNSUBSCRIBE_ERROR = 2,
        EN_GET_ALL_CODEPROPERTIES_ERROR = 3,
        EN_GET_MARKETDATA_ERROR = 4,
        EN_GET_EXCH_MARKETDATA_ERROR = 5,
        EN_UPDATE_QUOTE_ERROR = 6,
        EN_REQ_KLINESBYRANGE_ERROR = 7,
        EN_REQ_TICKSBYRANGE_ERROR = 8,
        EN_REQ_TIMESALES_ERROR = 9,
        EN_REQ_DEALLISTS_ERROR = 10,
        EN_QRY_TODAYKLINES_ERROR = 11,
        EN_QRY_HISTORYKLINES_ERROR = 12,
        EN_QRY_TODAYTICKS_ERROR = 13,
        EN_QRY_HISTORYTICKS_ERROR = 14,
        EN_QRY_TODAYTIMESALES_ERROR = 15,
        EN_QRY_HISTORYTIMESALES_ERROR = 16,
        EN_INVALID_KLINEITIMETYPE = 17,
        EN_WARNING = 18,
        EN_FIELD_COPY = 19,
        EN_NATIVE_ERR = 20,
        EN_QRY_TRADING_ACCOUNT = 21,
        EN_NOT_EXIST = 22,
        EN_NOT_SUPPORT = 23,
        EN_ON_MEMORYSHORT = 24,
        EN_NOT_AUTH_SETTING = 25,
        EN_REGISTER_NOTIFY = 26,
        EN_BAD_ALLOC = 27,
        EN_UNCONNECT_MARKETTYPE = 28,
        EN_SETTLEMENT_CONFIRM = 29,
        EN_INITIALIZE_FAILD = 30,
        EN_ICE_NET_ERROR = 31,
        EN_MAIN_SERVICE_INIT_ERROR = 32,
        EN_EXIST = 33,
        EN_ICE_SERVER_EXCEPTION = 34,
        EN_NOTLOGIN = 35,
        EN_BASICTIMWTYPELIST_ERROR = 36,
        EN_NOT_IN_TRADINGTIME = 37,
        EN_OVER_CLOSE_POSITION = 38,
        EN_DC_NO_USER = 39,
        EN_CLIENT_TYPE_ERROR = 40,
        EN_CLIENT_INNER_ERROR = 41,
        EN_NO_PERMISSION = 42,
        EN_REQ_DEPTHSBYRANGE_ERROR = 43,
        EN_SERIALIZE_ERROR = 44,
        EN_DESERIALIZE_ERROR = 45,
        EN_NOT_REACH_INTERVALTIME = 46,
        EN_TIME_EXPIRED = 47,
        EN_SIGNAL_IGNORE = 48,
        EN_AUTO_TRADE_DISABLE = 49,
        EN_DATA_QUERYING = 50,
        EN_FIRST_LOGIN = 51,
        EN_FLOW_CONTROL = 52,
        EN_BLACK_LIST = 53,
        EN_QUIT = 54,
        EN_TO_PAY = 55,
    }

    /// <summary>
    /// Each member is one bit, starting with ESID_NULL at 1 rather than 0. ESID_ALL is 255 = 1 + 2
    /// + 4 + ... + 128, the OR of all eight source bits; e.g. ESID_MANUAL_ORDER | ESID_ALGO_ORDER =
    /// 2 + 16 = 18.
    /// </summary>
    public enum NativeEventSourceId
    {
        ESID_NULL = 1,
        ESID_MANUAL_ORDER = 2,
        ESID_AUTOTRADE_ORDER = 4,
        ESID_TBPY_ORDER = 8,
        ESID_ALGO_ORDER = 16,
        ESID_TRADEHELPER_ORDER = 32,
        ESID_POSITIONMONTIOR_ORDER = 64,
        ESID_MODEL_ORDER = 128,
        ESID_ALL = 255,
    }

    /// <summary>
    /// UnknownExchange is -1, so default(NativeExchange) is SHFE (0), not unknown. Reserve members
    /// hold 35 to 46 so the later members keep 47 to 50; the members at 47 and 48 have non-ASCII
    /// identifiers, which C# allows and which must be written exactly as declared.
    /// </summary>
    public enum NativeExchange
    {
        UnknownExchange = -1,
        SHFE = 0,
        DCE = 1,
        ZCE = 2,
        CFFE = 3,
        INE = 4,
        SSE = 5,
        SZSE = 6,
        BOCE = 7,
        SGE = 8,
        CBOT = 9,
        CME = 10,
        NYBOT = 11,
        NYMEX = 12,
        HKEX = 13,
        SGX = 14,
        TOCOM = 15,
        KRX = 16,
        LME = 17,
        ICE = 18,
        EUREX = 19,
        LIFFE = 20,
        BMD = 21,
        SFE = 22,
        TFEX = 23,
        NYSE = 24,
        NASDAQ = 25,
        FOREX = 26,
        COMEX = 27,
        APEX = 28,
        DME = 29,
        JPX = 30,
        ECBOT = 31,
        IPE = 32,
        OSE = 33,
        WORLDINDEX = 34,
        ExchangeReserve35 = 35,
        ExchangeReserve36 = 36,
        ExchangeReserve37 = 37,
        ExchangeReserve38 = 38,
        ExchangeReserve39 = 39,
        ExchangeReserve40 = 40,
        ExchangeReserve41 = 41,
        ExchangeReserve42 = 42,
        ExchangeReserve43 = 43,
        ExchangeReserve44 = 44,
        ExchangeReserve45 = 45,
        ExchangeReserve46 = 46,
        // The client's own index and valuation quote sources.
        TB指数 = 47,
        TB评估 = 48,
        NConsolidated = 49,
        NCommodity = 50,
    }

    public enum NativeFutureCodeType
    {
        FCT000 = 0,
        FCT666 = 1,
        FCT777 = 2,
        FCT888 = 3,
        FCT999 = 4,
        FCTMain = 5,
        FCTNormal = 6,
        FCTIndex4Price = 7,
        FCTIndex4Rate = 8,
        FCTIndex4Mul = 9,
        FCTIndex4Custom = 10,
    }

    public enum NativeFutureType
    {
        FT_UNKNOWN = 0,
        FT_DOUBLE_OPEN = 1,
        FT_DOUBLE_CLOSE = 2,
        FT_LONG_CHANGE = 3,
        FT_SHORT_CHANGE = 4,
        FT_LONG_OPEN = 5,
        FT_SHORT_OPEN = 6,
        FT_LONG_CLOSE = 7,
        FT_SHORT_CLOSE = 8,
    }

    public enum NativeHedgeFlag
    {
        HEDGE_UNKNOWN = 0,
        HEDGE_SPECULATIO = 1,
        HEDGE_ARBITRAGE = 2,
        HEDGE_HEDGE = 3,
        HEDGE_MAREKTMAKER = 4,
    }

    /// <summary>
    /// Unknown is the last member (7), so default(NativeImplementRuleType) is OpponentPrice (0); an
    /// unset field reads as OpponentPrice unless Unknown is assigned.
    /// </summary>
    public enum NativeImplementRuleType
    {
        OpponentPrice = 0,
        LastPrice = 1,
        MarketPrice = 2,
        AppointPrice = 3,
        UpperLimitPrice = 4,
        LowerLimitPrice = 5,
        RestingOrderPrice = 6,
        Unknown = 7,
    }

    public enum NativeInsertTaskFlag
    {
        eUnCover = 0,
        eCover = 1,
    }

    /// <summary>
    /// LAYERFLAG_NONE is 0 and each other member is one bit from 1 to 128, including TRADING_LAYER,
    /// so all of them can share one mask.
    /// </summary>
    public enum NativeLayerFlagType
    {
        LAYERFLAG_NONE = 0,
        LAYERFLAG_USER_SET = 1,
        LAYERFLAG_STRATEGY_SET = 2,
        LAYERFLAG_NOT_REPORT = 4,
        LAYERFLAG_ROLLOVER_REALPRICE = 8,
        LAYERFLAG_IGNORE_SWAPSIGNAL = 16,
        LAYERFLAG_NO_QUOTEREUSE = 32,
        LAYERFLAG_SWAPPOSITIOM_SAMEVOL = 64,
        TRADING_LAYER = 128,
    }

    public enum NativeLayerMappingType
    {
        TO_NULL = 0,
        TO_SECOND_INSTRUMENT = 1,
        TO_INSTRUMENT = 2,
        TO_MAIN_INSTRUMENT = 3,
    }

    public enum NativeLineStyle
    {
        ELineStyle_Solid = 0,
        ELineStyle_Dash = 1,
        ELineStyle_Broken = 2,
        ELineStyle_Dash_Dot = 3,
        ELineStyle_Hollow = 4,
        ELineStyle_Fill = 5,
    }

    public enum NativeLineType
    {
        ELineType_Line = 0,
        ELineType_Dot = 1,
        ELineType_Bar = 2,
        ELineType_Cross = 3,
        ELineType_Hide = 4,
        Segmented = 5,
    }

    /// <summary>
    /// Values run 0 to 16 and LS_FLAG_MAX (17) counts them; the default value is LS_FLAG_TO_RUN.
    /// </summary>
    public enum NativeLoadStatus
    {
        LS_FLAG_TO_RUN = 0,
        LS_FLAG_LOCK_RUN = 1,
        LS_FLAG_ERROR = 2,
        LS_FLAG_ONINIT = 3,
        LS_FLAG_NO_GOODS = 4,
        LS_FLAG_GOODS_LOADING = 5,
        LS_FLAG_BASIC_DATA_LOADING = 6,
        LS_FLAG_FORMULAR_LOADING = 7,
        LS_FLAG_FORMULAR_LOADED = 8,
        LS_FLAG_NO_TRADE_FORMULAR = 9,
        LS_FLAG_NO_ACCOUNT = 10,
        LS_FLAG_NOT_AUTO_TRADE = 11,
        LS_FLAG_AUTO_TRADE = 12,
        LS_FLAG_TRADE_CONFIRM = 13,
        LS_FLAG_LOCK_TRADE = 14,
        LS_FLAG_FINISH = 15,
        LS_FLAG_DESTORY = 16,
        LS_FLAG_MAX = 17,
    }

    /// <summary>
    /// L_NULL is 2, not 0, so default(NativeLoginFlag) is L_ONLINE.
    /// </summary>
    public enum NativeLoginFlag
    {
        L_ONLINE = 0,
        L_OFFLINE = 1,
        L_NULL = 2,
    }

    /// <summary>
    /// MKTS_NOT_SUPPORT is -1 and MKTS_UNKNOWN is 0, so an unset status reads as unknown rather
    /// than unsupported.
    /// </summary>
    public enum NativeMarketStatus
    {
        MKTS_NOT_SUPPORT = -1,
        MKTS_UNKNOWN = 0,
        MKTS_START = 1,
        MKTS_OCALL = 2,
        MKTS_TRADE = 3,
        MKTS_FLUCTUATION_BREAK = 4,
        MKTS_REVOVERABLE_BREAK = 5,
        MKTS_UNREVOVERABLE_BREAK = 6,
        MKTS_BREAK = 7,
        MKTS_CLOSED = 8,
        MKTS_CLOSED_OCALL = 9,
        MKTS_CLOSED_TRADE = 10,
        MKTS_END = 11,
        MKTS_SUSP = 12,
        MKTS_STOPT = 13,
        MKTS_DELIST = 14,
    }

    /// <summary>
    /// UnknowMarket is 0 and the others are single bits 1 to 1024, so markets can be combined, e.g.
    /// CHNFutureMarket | CHNStockMarket = 3.
    /// </summary>
    public enum NativeMarketType
    {
        UnknowMarket = 0,
        CHNFutureMarket = 1,
        CHNStockMarket = 2,
        CHNOptionMarket = 4,
        GlobalMarket = 8,
        GlobalStockMarket = 16,
        CHNSpotMarket = 32,
        Forexs = 64,
        TBNewsMarket = 128,
        CHNStockSnap = 256,
        MobileMonitor = 512,
        MarketReserve10 = 1024,
    }

    public enum NativeModuleMode
    {
        MM_NORMEL = 0,
        MM_SYSTEM = 1,
    }

    /// <summary>
    /// unknowmoney (11) is not the last member: COCUSA follows at 12, so treating unknowmoney as
    /// the upper bound would exclude COCUSA.
    /// </summary>
    public enum NativeMoneyMark
    {
        CORMB = 0,
        COUSA = 1,
        COHK = 2,
        COGBP = 3,
        COJPY = 4,
        COCAD = 5,
        COAUD = 6,
        COEUR = 7,
        COCHF = 8,
        COKOR = 9,
        COMYR = 10,
        unknowmoney = 11,
        COCUSA = 12,
    }

    public enum NativeNetValueType
    {
        Bench = 0,
        Alpha = 1,
    }

    public enum NativeNightTradeType
    {
        NT_NIGHT_NONE = 0,
        NT_NIGHT_FRIDAY = 1,
        NT_NIGHT_SUNDAY = 2,
    }
    /// <summary>
    /// Flag bits of a K-line push (CNativeTradeSolutionObserver.OnKlineDataUpdate): OPT_HIST_FIRST marks
    /// the first batch of a layer's history.
    /// </summary>
    [System.Flags]
    public enum NativeKLineOption
    {
        /// <summary>
        /// With [Flags], other bits may share the value, so test this flag with a bitwise AND
        /// rather than equality.
        /// </summary>
        OPT_HIST_FIRST = 0x1,
    }

    /// <summary>
    /// Flag bits of a deal-list push: NIF_RESET replaces what the receiver holds, NIF_REQUEST_BACKHIS
    /// marks history asked for backwards.
    /// </summary>
    [System.Flags]
    public enum NativeImportFlag
    {
        NIF_RESET = 0x1,
        /// <summary>
        /// Both flags set at once gives 3.
        /// </summary>
        NIF_REQUEST_BACKHIS = 0x2,
    }

    /// <summary>
    /// The algorithm types of NativeAutoTradeAlgoSettingInfo.algoType (an int): none, or buy/sell first
    /// at the crossing price.
    /// </summary>
    public static class NativeAlgoType
    {
        /// <summary>
        /// 0 is also the default of an int, so an algoType never assigned reads as ALGO_TYPE_NONE.
        /// These are const, so their values are compiled into each using assembly, and changing
        /// them means rebuilding those assemblies.
        /// </summary>
        public const int ALGO_TYPE_NONE = 0;
        public const int ALGO_TYPE_PRIO_TO_BUY_AT_CROSS_PRICE = 1;
    }

    /// <summary>
    /// The use a trade unit's session is switched to (ChannelFactory.ChangeSession).
    /// </summary>
    public enum NativeSessionType
    {
        /// <summary>
        /// The only member, with the implicit value 0, so default(NativeSessionType) is Trade.
        /// </summary>
        Trade,
    }
}
