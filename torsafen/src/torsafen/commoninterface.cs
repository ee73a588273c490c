/*
 * Declares the integer-valued enums used across the native-facing layer: platform, plot output,
 * price source, privilege use, quote source, query, quote and report flags, refresh and report
 * modes, signals, social calls, stage targets and system conditions. There are no types or methods
 * that depend on one another here; each enum stands alone. Most are plain codes where exactly one
 * value applies, while the quote flags, quote response flags, report settings and service types
 * are single-bit values meant to be ORed together and tested with AND. Every member has an
 * explicit value, so reordering members does not change the numbers stored or exchanged.
 */
using System;

namespace torsafen
{
    // 平台类型
    public enum NativePlatformType
    {
        /// <summary>
        /// Platform codes run 0 through 6 with no gaps, and 0 is also the default of an unset
        /// field.
        /// </summary>
        TBSmartFutr = 0,
        TBSmartStk = 1,
        DalnoTia = 2,
        TBTelraRel = 3,
        ZenleTec = 4,
        TBPY = 5,
        CydaVik = 6,
    }

    // 输出项数据类型
    public enum NativePlotItemType
    {
        /// <summary>
        /// None = 0 is what a field of this type holds before it is assigned.
        /// </summary>
        None = 0,
        Bool = 1,
        Numeric = 2,
        String = 3,
    }

    // 输出显示类型
    public enum NativePlotShowType
    {
        /// <summary>
        /// These values are 1, 2 and 4, so default(NativePlotShowType), which is 0, matches no
        /// named member.
        /// </summary>
        EPlotShowType_Default = 1,
        EPlotShowType_Specific = 2,
        EPlotShowType_None = 4,
    }

    // 输出类型
    public enum NativePlotType
    {
        /// <summary>
        /// The numbering differs from NativePlotItemType, so a numeric cast between the two mixes
        /// them up: EPlotType_Bool (2) cast to NativePlotItemType gives Numeric, not Bool. Convert
        /// between them by name.
        /// </summary>
        EPlotType_String = 0,
        EPlotType_Numeric = 1,
        EPlotType_Bool = 2,
    }

    // 计算方式
    public enum NativePosOptType
    {
        Arithmetic = 0,         // 算术
        Geometric = 1,          // 几何
    }

    // 价格来源
    public enum NativePriceMode
    {
        /// <summary>
        /// Price sources are consecutive codes from 0 to 7; exactly one applies at a time.
        /// </summary>
        FROM_OPENPRICE = 0,
        FROM_HIGHPRICE = 1,
        FROM_LOWPRICE = 2,
        FROM_LASTPRICE = 3,
        FROM_BIDASK = 4,
        FROM_MAX = 5,
        FROM_MIN = 6,
        FROM_PLOTFUNC = 7,
    }

    // 权限使用类型
    public enum NativePrivilegeUseType
    {
        /// <summary>
        /// PUT_Unknown = 0 is the default of an unset field.
        /// </summary>
        PUT_Unknown = 0,
        PUT_FREE = 1,
        PUT_DUETIME = 2,
        PUT_VOLUME = 3,
        PUT_FORPAY = 4,
        PUT_PREPAY = 5,
    }

    // 收益明细类型
    public enum NativeProfitDetailType
    {
        PDT_Bar = 0,
        PDT_Record = 1,
    }

    // 行情源服务类型
    public enum NativeQSrcSrvType
    {
        ST_TB = 0,
        ST_H5 = 1,
        ST_FAKE = 2,
        ST_TBCLoud = 3,
        ST_CTP = 4,
        ST_TBCLOUD2 = 5,
        /// <summary>
        /// These two sit at 1001 and 1002, far from the service codes 0 through 5, so a cast of any
        /// number from 6 to 1000 gives a value with no name.
        /// </summary>
        UnknownQSvrType = 1001,
        MAXSERVICE = 1002,
    }

    // 查询匹配方式
    public enum NativeQueryFlagType
    {
        /// <summary>
        /// EQuery_WholeIcase (3) equals EQuery_Whole (1) OR EQuery_Icase (2), so the two options
        /// also combine bitwise.
        /// </summary>
        EQuery_Nomal = 0,
        EQuery_Whole = 1,
        EQuery_Icase = 2,
        EQuery_WholeIcase = 3,
    }

    // 查询范围
    public enum NativeQuerySpaceType
    {
        ENone_File = 0,
        EAll_File = 1,
        EFunction_File = 2,
        EFormula_File = 3,
    }

    // 历史数据查询类型
    public enum NativeQueryType
    {
        Q_HISDATAS = 0,
        Q_HISDATAS_LOSEDATE = 1,
        Q_HISDATAS_THISTIME = 2,
    }

    // 数量单位
    public enum NativeQunantityUnitType
    {
        /// <summary>
        /// QU_MAX equals the count of units before it (three).
        /// </summary>
        QU_HAND = 0,            // 手
        QU_SHARE = 1,           // 股
        QU_SHEET = 2,           // 张
        QU_MAX = 3,
    }

    // 行情标志
    public enum NativeQuoteFlagType
    {
        /// <summary>
        /// Each flag after NONE is a single bit, from 0x1 up to 0x10000000, so flags combine with
        /// OR: QUOTEFLAG_ONLY_NIGHT | QUOTEFLAG_NO_HISTORY is 0x41. Without a Flags attribute,
        /// ToString on such a combination prints the number rather than names.
        /// </summary>
        QUOTEFLAG_NONE = 0x00000000,
        QUOTEFLAG_ONLY_NIGHT = 0x00000001,
        QUOTEFLAG_ONLY_DAY = 0x00000002,
        QUOTEFLAG_ONLY_LOCAL = 0x00000004,
        QUOTEFLAG_ONLY_SERVER = 0x00000008,
        QUOTEFLAG_NO_FILTER_ZCE = 0x00000010,
        QUOTEFLAG_NO_REALTIME = 0x00000020,
        QUOTEFLAG_NO_HISTORY = 0x00000040,
        QUOTEFLAG_KLINE_REQ = 0x00000080,
        QUOTEFLAG_IS_ROUTINETERM = 0x00000100,
        QUOTEFLAG_ROLLOVER_FORWARD = 0x00000200,
        QUOTEFLAG_ROLLOVER_BACKWARD = 0x00000400,
        QUOTEFLAG_AUTO_SWAPPOSITION = 0x00000800,
        QUOTEFLAG_DATA_STRATEGY = 0x00001000,
        QUOTEFLAG_CC_DATA = 0x00002000,
        QUOTEFLAG_KCUT_TRADETIME = 0x00004000,
        QUOTEFLAG_KCUT_SHOW_ENDTIME = 0x00008000,
        QUOTEFLAG_KCUT_TRADETIME_NORMAL = 0x00010000,
        QUOTEFLAG_KCUT_EQUIDISTANT = 0x00020000,
        QUOTEFLAG_NORMAL_CODE = 0x00040000,
        QUOTEFLAG_BUILD_USERINDEX = 0x00080000,
        QUOTEFLAG_SUPER_AUTHORITY = 0x00100000,
        QUOTEFLAG_NO_QUOTEDATA = 0x00200000,
        QUOTEFLAG_TRADE_SIMULATOR = 0x00400000,
        QUOTEFLAG_STARTFROM_DBTAIL = 0x00800000,
        QUOTEFLAG_TESTDATA_REQ = 0x01000000,
        QUOTEFLAG_RSP_SECTION = 0x02000000,
        QUOTEFLAG_NEED_AllTICK = 0x04000000,
        QUOTEFLAG_KCUT_EQUIDISTANT_TBZ = 0x08000000,
        QUOTEFLAG_QUANTITY_REQ = 0x10000000,
    }

    // 行情应答标志
    public enum NativeQuoteRspFlag
    {
        /// <summary>
        /// Response bits can arrive together; test one with (flag &amp; QR_Finish) != 0 rather than
        /// with equality, since QR_History | QR_Finish is 0x11 and is not equal to QR_Finish.
        /// </summary>
        QR_None = 0x00000000,
        QR_History = 0x00000001,
        QR_Supplement = 0x00000002,
        QR_Update = 0x00000004,
        QR_Snapshot = 0x00000008,
        QR_Finish = 0x00000010,
        QR_Error = 0x00000020,
        QR_NotSeries = 0x00000040,
    }

    // 状态变化原因
    public enum NativeReasonOfStatusChange
    {
        kAutoSet = 0,
        kmanualSet = 1,
        kAddInstrument = 2,
        kDelInstrument = 3,
        kChangeRange = 4,
        kReFreshData = 5,
        kAddStrategy = 6,
        kDelStrategy = 7,
        kInstrumentTradeSetting = 8,
        kPriceOffset = 9,
        kStrategyDeviation = 10,
        kHideStrategy = 11,
        kChangeParams = 12,
    }

    // 刷新方式
    public enum NativeRefreshType
    {
        eLatestBars = 0,
        eLatestDays = 1,
        eAllData = 2,
    }

    // 报告计算方式
    public enum NativeReportCalcType
    {
        eAriAnn = 0,
        eGeoAnn = 1,
        eFact = 2,
        eInvented = 3,
    }

    // 报告设置
    public enum NativeReportSettingType
    {
        /// <summary>
        /// RST_NONE = 0 means no setting bit is set; the others are single bits and combine with
        /// OR.
        /// </summary>
        RST_NONE = 0x00000000,
        RST_WEIGHTRETURN = 0x00000001,
        RST_COMBINEINITCAPITAL = 0x00000002,
        RST_LASTESTTIME = 0x00000004,
        RST_ACCOUNTCAPITAL = 0x00000008,
        RST_WEIGHTUNLINKCAPITAL = 0x00000010,
    }

    // 报告类型
    public enum NativeReportType
    {
        eLookBackReport = 0,
        eAccountReport = 1,
        eOutlineReport = 2,
    }

    // 报告工作类型
    public enum NativeReportWorkType
    {
        EReport_Strategy = 0,
        EReport_Analysis = 1,
    }

    // 追单价格设置
    public enum NativeResendPriceSettingType
    {
        RESEND_SETTING_CURRENT_PRICE = 0,
        RESEND_SETTING_CONSIGN_PRICE = 1,
        RESEND_SETTING_LIMIT_PRICE = 2,
        /// <summary>
        /// RESEND_PRICE_MAX equals the count of price settings before it (three).
        /// </summary>
        RESEND_PRICE_MAX = 3,
    }

    // 序列类型
    public enum NativeSequenceType
    {
        ARITHMETIC_PROGRESSION = 0,
        GEOMETRIC_PROGRESSION = 1,
        FIBONACCI_SEQUENCE = 2,
        CUSTOM_SEQUENCE = 3,
        PERCENT_PROGRESSION = 4,
    }

    // 服务器状态
    public enum NativeServerStatus
    {
        kInvalidStatus = 0,
        kDisConnect = 1,
        kConnect = 2,
    }

    // 服务类型
    public enum NativeServiceType
    {
        /// <summary>
        /// kNull = 0 means no service; asking for both real-time and history data is kRealTime |
        /// kHistory, which is 3.
        /// </summary>
        kNull = 0x00000000,
        kRealTime = 0x00000001,
        kHistory = 0x00000002,
        kNews = 0x00000004,
        kStockSnap = 0x00000008,
        kMobileMonitor = 0x00000010,
        kUniteHttp = 0x00000020,
    }

    // 结算单查询状态
    public enum NativeSettlementQueryStatus
    {
        NotQuery = 0,
        Enquery = 1,
        QueryCompleted = 2,
    }

    // 对话框返回值
    public enum NativeShowDialogRetType
    {
        /// <summary>
        /// Dlg_Result_Unknown = 0 is what an unassigned result holds.
        /// </summary>
        Dlg_Result_Unknown = 0,
        Dlg_Result_OK = 1,
        Dlg_Result_Cancel = 2,
    }

    // 信号显示方式
    public enum NativeSignalShowType
    {
        ESignalShowType_None = 0,
        ESignalShowType_Name = 1,
        ESignalShowType_Volume = 2,
        /// <summary>
        /// ESignalShowType_All (3) equals Name (1) OR Volume (2), so a bit test for either part
        /// also succeeds on All.
        /// </summary>
        ESignalShowType_All = 3,
    }

    // 信号类型
    public enum NativeSignalType
    {
        /// <summary>
        /// Signal codes 0 through 3 each name one direction; they are not bits and do not combine.
        /// </summary>
        Buy = 0,
        Sell = 1,
        SellShort = 2,
        BuyToCover = 3,
    }

    // 滑动单位
    public enum NativeSlidingUnitType
    {
        eBar = 0,
        eDay = 1,
        eWeek = 2,
        eMonth = 3,
        eYear = 4,
    }

    // 社交账户调用类型
    public enum NativeSocialInvokeType
    {
        /// <summary>
        /// Call codes run from 0 to 21 with no gaps; each names one call.
        /// </summary>
        SIT_GET_QR_CODE = 0,
        SIT_CHK_QR_STATUS = 1,
        SIT_BIND_THIRD = 2,
        SIT_BIND_CHG = 3,
        SIT_CHK_BIND_STATUS = 4,
        SIT_QRY_ALL_BIND_INFO = 5,
        SIT_SEND_SMS = 6,
        SIT_QRY_USER_MOBILE = 7,
        SIT_REGISTER_USER = 8,
        SIT_CHG_USER_PWD = 9,
        SIT_CHG_SOCIAL_PWD = 10,
        SIT_RST_USER_PWD = 11,
        SIT_BIND_MOBILE = 12,
        SIT_CHG_SOCIAL_MOBILE = 13,
        SIT_QRY_ASSET = 14,
        SIT_CHG_TRADE_MOBILE = 15,
        SIT_QRY_SOCIAL_SUBSCRIBE = 16,
        SIT_QRY_SOCIAL_CACHEDUSER = 17,
        SIT_QRY_PROMOTION_INFO = 18,
        SIT_FIRST_PROMOTION_INFO = 19,
        SIT_QRY_GUEST_ACCOUNT = 20,
        SIT_QRY_COND_SERVER = 21,
    }

    // 阶段设置类型
    public enum NativeStageSettingType
    {
        SST_BeginEndTime = 0,
        SST_LastestPeriod = 1,
    }

    // 阶段目标
    public enum NativeStageTargetType
    {
        /// <summary>
        /// Stage targets are consecutive codes from 0 to 12; one target applies at a time.
        /// </summary>
        STM_TotalProfit = 0,
        STM_NetValue = 1,
        STM_Profit = 2,
        STM_ProfitRate = 3,
        STM_MaxRetracement = 4,
        STM_MaxRetracementRate = 5,
        STM_MaxAvgPositionLever = 6,
        STM_MaxAvgPositionValue = 7,
        STM_RevenueRiskRatio = 8,
        STM_TradeCount = 9,
        STM_WinRate = 10,
        STM_GainLossRate = 11,
        STM_TradeCost = 12,
    }

    // 系统条件类型
    public enum NativeSystemConditionType
    {
        /// <summary>
        /// EType_Unknown = 0 is the default of an unset condition; real condition types start at 1.
        /// </summary>
        EType_Unknown = 0,
        EType_StopProfit = 1,
        EType_StopLoss = 2,
        EType_TrackExit = 3,
        EType_ProfitTrackExit = 4,
        EType_TargetPriceCompare = 5,
        EType_HighestPriceDown = 6,
        EType_LowestPriceUp = 7,
        EType_EquityCompare = 8,
        EType_HighestEquityDown = 9,
        EType_LowestEquityUp = 10,
        EType_TargetTimeCompare = 11,
        EType_PriceUpInTime = 12,
        EType_PriceDownInTime = 13,
        EType_DirectlyStopProfit = 14,
        EType_VirtualOpen = 15,
        EType_FirstOpenPriceCompare = 16,
        EType_FirstHighPriceCompare = 17,
        EType_FirstLowPriceCompare = 18,
    }
}
