namespace torsafen
{
    // 参数优化状态
    public enum NativeOptimizeStatus
    {
        /// <summary>
        /// Values are fixed explicitly from 0 to 9, so the numbers passed across the native
        /// boundary never shift if members are reordered.
        /// </summary>
        ARG_OPT_WAIT = 0,             // 等待中
        ARG_OPT_RUN = 1,              // 运行中
        ARG_OPT_COPY = 2,             // 复制中
        ARG_OPT_OVER = 3,             // 优化完成
        ARG_OPT_CANCEL = 4,           // 已终止
        ARG_OPT_NODATA = 5,           // 数据不存在
        ARG_OPT_DATAERROR = 6,        // 数据错误
        ARG_OPT_BASICDATA = 7,        // 基础数据部分完成
        ARG_OPT_KLINEDATA = 8,        // K线数据部分完成
        ARG_OPT_RUNERROR = 9,         // 运行失败
    }

    // 优化目标
    public enum NativeOptimizeFlag
    {
        /// <summary>
        /// Only the first member is pinned to 0. The rest count up by one in declaration order, so
        /// eTradeDays is 25. Inserting or moving a member renumbers every target after it.
        /// </summary>
        eNetProfit = 0,                 // 净利润
        eGainLossRate,                  // 盈亏比
        eGainRiskRate,                  // 收益风险比
       
        eNetValue,                      // 净值
        eAnnualYieldRate,               // 年化收益率
        eMaxPositionLever,              // 平均仓位杠杆
        eMaxPositionValue,              // 平均仓位值
        eMaxRetracement,                // 最大回撤

        eNetValueMaxRetracementRate,    // 净值回撤
        eSharpRatio,                    // 夏普率
        eAdjustProfitRiskRate,          // 盈风比
        eTradeCount,                    // 交易次数
        eWinRate,                       // 胜率

        eAvgNetProfit,                  // 平均利润
        eAvgNetProfitRateByOpenValue,   // 利润率
        eTotalGain,                     // 总盈利
        eTotalLoss,                     // 总亏损资
        eProfitFactor,                  // 利润因子

        eGainRateFactorByOpenValue,     // 盈利率因子
        eGainLossRateRatioByOpenValue,  // 盈损率因子
        eOddsRateByOpenValue,           // 赔率
        eDayAvgYieldRate,               // 日平均收益率
        eDayMaxLossRate,                // 日最大亏损

        eWeekMaxLossRate,               // 周最大亏损
        eMonthMaxLossRate,              // 月最大亏损
        eTradeCost,                     // 总交易成本
        eTradeDays,                     // 交易日数
        eMaxTradingDaysRetracementRate_WinDays_LossDays_KRatio,         // 最大回撤天数_盈利天数_亏损天数_K比率
        eKRatio_MaxContinuousWin_MaxContinuousLoss,                     // K比率_最大连续盈利_最大连续亏损
        eWinDays_LossDays_MaxContinuousWinSeq_MaxContinuousLossSeq,     // 盈利天数_亏损天数_最大连续盈利次数_最大连续亏损次数
        eOddsRate_FlatDays,                                             // 胜率_持平天数
    }

    // 导出选项
    public enum NativeOptionExportType
    {
        /// <summary>
        /// These are single-bit flags, so options combine with bitwise OR. For example, Signed plus
        /// Invisible is 0x3. None (0) means no option is set and cannot be tested with a bitwise
        /// AND.
        /// </summary>
        EOption_None      = 0x00000000,   // 无
        EOption_Signed    = 0x00000001,   // 标记
        EOption_Invisible = 0x00000002,   // 隐藏
        EOption_NoContent = 0x00000004,   // 禁止查看其他内容
    }

    // 导入时的信息
    public enum NativeOptionImportInfo
    {
        /// <summary>
        /// These are bit flags, so one import can report several facts at once. For example, Signed
        /// plus NoEditing is 0x5.
        /// </summary>
        EImportInfo_Unknown       = 0x00000000, // 未知
        EImportInfo_Signed        = 0x00000001, // 被标记的用户生成的配置文件
        EImportInfo_SuperAuthority= 0x00000002, // 拥有超级权限
        EImportInfo_NoEditing     = 0x00000004, // 禁止编辑
        EImportInfo_LimitedAccount= 0x00000008, // 账户是权限受限的
    }

    // 期权类型
    public enum NativeOptionType
    {
        /// <summary>
        /// Unknown takes the implicit 0, so a default-initialised value reads as unknown rather
        /// than as Call.
        /// </summary>
        OT_Unknown,         // 未知
        OT_Call,            // 看涨
        OT_Put,             // 看跌
    }

    // 期权行权方式
    public enum NativeOptionStyle
    {
        OS_Unknown,         // 未知
        OS_European,        // 欧式
        OS_American,        // 美式
    }

    // 下单类型
    public enum NativeOrderChangeMode
    {
        /// <summary>
        /// The members are numbered implicitly from 0 (Buy = 0 through OptStock = 4), so this order
        /// is part of the native contract.
        /// </summary>
        PC_Buy,             // 买
        PC_SellShort,       // 卖出开仓
        PC_Sell,            // 卖出平仓
        PC_BuyToCover,      // 买入平仓
        PC_OptStock,        // 标的证券
        Unlock,             // 解锁（平仓一侧）
        AutoPos,            // 自动开平（开仓一侧）
    }

    // 报单动作
    public enum NativeOrderAction
    {
        /// <summary>
        /// Each message kind is a separate bit, so a mask can select several kinds. OAM_ORDER is
        /// its own bit and is not the union of the bits above it.
        /// </summary>
        OAM_UNKNOWN = 0x00000000, // 报单动作类型，未知
        OAM_NEW_REQUEST = 0x00000001, // 新建报单，发送委托请求报文
        OAM_NEW_REJECT = 0x00000002, // 新建报单，委托服务器拒绝报文
        OAM_NEW_DONE = 0x00000004, // 新建报单，委托服务器确认报文
        OAM_CANCEL_REQUEST = 0x00000008, // 撤单，发送撤单请求报文
        OAM_CANCEL_REJECT = 0x00000010, // 撤单，委托服务器拒绝报文
        OAM_CANCEL_DONE = 0x00000020, // 撤单，委托服务器确认报文
        OAM_FILL_REPORT = 0x00000040, // 成交回报
        OAM_ORDER = 0x00000080, // 订单更新，可以代表以上任意一种报文类型
    };

    // 订单结算来源
    public enum NativeOrderSourceType
    {
        /// <summary>
        /// These are single-bit flags from 0x1 up to 0x40000000. The top bit of the int marks an
        /// order that requests a local ID (NativeOrderSourceType_HasLocalID) and is ORed onto a source.
        /// </summary>
        Source_Unknown = 0x00000000,          // 未知
        Source_NotLocal = 0x00000001,          // 柜台订单
        Source_Parked = 0x00000002,          // 预埋单成交出发的订单
        Source_TreasureInPicture = 0x00000004,
        Source_ArbitrageTreasure = 0x00000008,          // 套利下单宝
        Source_PriceSpread = 0x00000010,          // 价差单成交的订单
        Source_StopLoss = 0x00000020,          // 止损止盈单成交的订单
        Source_DrawLine = 0x00000040,          // 线上下单
        Source_ManualCancelAll = 0x00000080,          // 手动全撤
        Source_ManualCancel = 0x00000100,          // 手动撤单
        Source_MarginTrading = 0x00000200,          // 融资融券柜台订单
        Source_ContractTransfer = 0x00000400,          // 合约划转
        Source_AccountTransfer = 0x00000800,          // 账户划转
        Source_ManualCloseAll = 0x00001000,          // 一键全平
        Source_ManualClose = 0x00002000,          // 手动平仓
        Source_Pos = 0x00004000,          // 单点下单
        Source_Send = 0x00008000,          // 单笔下单(公式化)
        Source_Manual = 0x00010000,          // 手动下单
        Source_Cond = 0x00020000,          // 条件单
        Source_SendBatch = 0x00040000,          // 批量下单(公式化)
        Source_FlashSend = 0x00080000,          // 闪电下单
        Source_Ordinary = 0x00100000,          // 常规
        Source_tbpy = 0x00200000,          // python
        Source_TradeHelper = 0x00400000,          // 小助手下单
        Source_TradeHelperCancel = 0x00800000,          // 小助手撤单
        Source_PositionMonitorManual = 0x01000000,          // 手动操作(持仓盯盘)
        Source_PositionMonitorAuto = 0x02000000,          // 自动操作(持仓盯盘)
        Source_PositionMonitorCancel = 0x04000000,          // 撤单操作(持仓盯盘)
        Source_Algo = 0x08000000,          // 算法交易
        Source_AlgoCancel = 0x10000000,          // 算法撤单
        Source_AutoTrade = 0x20000000,          // 自动触发交易
        Source_Model = 0x40000000,          // 模型交易
        NativeOrderSourceType_HasLocalID = unchecked((int)0x80000000),          // 请求本地ID
    }

    // 报单状态
    public enum NativeOrderStatus
    {
        /// <summary>
        /// The numbering is implicit from 0. OS_CANCELED_FILL (6) sits before OS_CANCELED (7), so
        /// the order does not follow a simple progression, and new states belong at the end.
        /// </summary>
        OS_NULL,            // 未知
        OS_NEW_REQUEST,     // 报单请求中
        OS_NEW_DONE,        // 已报单
        OS_NEW_REJECT,      // 被拒绝
        OS_PARTIAl_FILL,    // 部分成交
        OS_ALL_FILL,        // 全部成交
        OS_CANCELED_FILL,   // 部分成交已撤
        OS_CANCELED,        // 撤单成功
    }

    // 订单类型
    public enum NativeOrderType
    {
        ORDER_TYPE_NONE,            // 用户
        ORDER_TYPE_ALOG_TIME_SLICE, // 算法(时间分片)
        ORDER_TYPE_TRADE_RULE, // 条件
    }

    // 委托类型
    public enum NativeOrderOperatorType
    {
        /// <summary>
        /// EOrder_MIN takes the implicit 0. Every later member is pinned explicitly, so these
        /// numbers hold even if the declarations are reordered.
        /// </summary>
        EOrder_MIN,        // 最小操作值，防止溢出
        EOrder_MAX = 1,        // 最大操作值，防止溢出

        EOrder_System = 2,     // 系统操作

        EOrder_UnKnown = 3,    // 未知操作

        EOrder_LT = 4,    // 小于操作
        EOrder_LTE = 5,    // 小于等于操作
        EOrder_GT = 6,    // 大于操作
        EOrder_GTE = 7,    // 大于等于操作
        EOrder_EQ = 8,    // 等于操作
        EOrder_NE = 9,    // 不等于操作
        EOrder_Up = 10,   // 上涨操作
        EOrder_Down = 11,   // 下跌操作
    }

    // 下单原则
    public enum NativePriceType
    {
        /// <summary>
        /// The numbering is implicit from 0 through 13, with the futures codes before the stock
        /// codes. Inserting a member shifts every code after it.
        /// </summary>
        OT_UNKNOWN,                         //未知	
        OT_LIMIT,                           //限价单	
        OT_FUTR_MARKET,                     //市价委托	
        OT_FUTR_FIVELEVEL_TO_CANCEL,        //最优五档即时成交剩余撤销	
        OT_FUTR_FIVELEVEL_TO_LIMIT,         //最优五档即时成交剩余转限价	
        OT_FUTR_ONELEVEL_TO_CANCEL,         //对方价格档即时成交剩余撤销	
        OT_FUTR_ONELEVEL_TO_LIMIT,          //对方价格档即时成交剩余转限价	
        OT_STK_OWN_BEST,                    //本方最优	
        OT_STK_OPPONENT_BEST,               //对手方最优	
        OT_STK_BEST_TO_CANCEL,              //最优五档即时成交剩余撤单	
        OT_STK_BEST_TO_LIMIT,               //最优五档即时成交剩余转限价	
        OT_STK_TOTAL_FILLED_OR_CANCEL,      //全额成交或撤单	
        OT_STK_FIX_PRICE,                   //固定价格	
        OT_STK_INSTANT_FILLED_TO_CANCEL     //即时成交剩余撤单	
    }

    // 交易方向
    public enum NativeSide
    {
        /// <summary>
        /// Implicit numbering from 0. The margin and corporate-action sides follow the plain buy
        /// and sell values, so they must stay after S_SELL.
        /// </summary>
        S_UNKNOWN,              // 未知
        S_BUY,                  // 买
        S_SELL,                 // 卖
        S_MarginBuying,         // 融资买入
        S_ShortSelling,         // 融券卖出
        S_SecurityReimbursement,// 买券还券
        S_SellingReimbursement, // 卖券还款
        S_ReturnFund,           // 直接还款
        S_ReturnSec,            // 直接还券
        S_ScripIssue,           // 送股
        S_RationShare,          // 配股
    }

    // 信号向TB系统发送的次数标志
    public enum NativeSignalFlag
    {
        /// <summary>
        /// These are bit flags, so one signal can carry several at once. For example, HISTORY plus
        /// NOT_SEND is 0x22.
        /// </summary>
        SIGNAL_FLAG_NULL = 0x00000000,                    // 信号标识为空
        SIGNAL_FLAG_PRICE_UNCORRECT = 0x00000001,         // 随价格飘动信号标识
        SIGNAL_FLAG_NOT_SEND = 0x00000002,                // TB系统下单信号标识为不下单
        SIGNAL_FLAG_SHOWPRICE_CORRECT = 0x00000004,       // 展示点位偏移后的点位
        SIGNAL_FLAG_SWAP_POSITION = 0x00000008,           // 换月标识隐藏
        SIGNAL_FLAG_SLIDINGFORCE_SIGNAL = 0x00000010,     // 滑价信号
        SIGNAL_FLAG_HISTORY_SIGNAL = 0x00000020,          // 历史K线信号
        SIGNAL_FLAG_BLINK_SIGNAL = 0x00000040,            // 闪电爆破单信号
        SIGNAL_FLAG_ADDITIONAL_SIGNAL = 0x00000080,       // 系统补充的信号
        SIGNAL_FLAG_SCRIPISSUE = 0x00000100,              // 处理送股品种
    }

    // 策略类型
    public enum NativeStrategyType
    {
        /// <summary>
        /// The numbering is implicit, so EStrategyType_UNKNOWN is 7 and sits in the middle. Later
        /// members depend on it staying in place.
        /// </summary>
        EStrategyType_SysFunc,              // 系统函数
        EStrategyType_EmbedFunction,        // 系统自带公式化函数类型
        EStrategyType_EmbedFormula,         // 系统自带公式化交易类型
        EStrategyType_UserFunction,         // 用户编写的公式化函数类型
        EStrategyType_UserFormula,          // 用户编写的公式化交易类型
        EStrategyType_UserEventFormula,     // 用户编写的事件公式化交易类型
        EStrategyType_UserEventFunction,    // 用户编写的事件公式化函数类型
        EStrategyType_UNKNOWN,              // 未知函数,用于通用预算
        EStrategyType_EmbedEventFormula,    // 系统自带事件公式化交易类型
        EStrategyType_UserDefsFunction,     // 用户编写的公式化定价函数类型
        EStrategyType_MyLanguageStrategy,   // 用户编写的麦语言策略
        EStrategyType_MyLanguageFunction,   // 用户编写的麦语言函数
    }

    // 系统事件类型
    public enum NativeSystemEventType
    {
        /// <summary>
        /// Each event is one bit, so several can be raised together. SE_SoftReset and
        /// SE_SoftResetOther are distinct bits despite having the same description.
        /// </summary>
        SE_None = 0x00000000,  // 无
        SE_UpdFutrPropertyDelta = 0x00000001,  // 更新期货品种属性(智能更新)
        SE_UpdFutrPropertyForce = 0x00000002,  // 更新期货品种属性(强制更新)
        SE_UpdStkPropertyDelta = 0x00000004,  // 更新沪深A股品种属性(智能更新)
        SE_UpdStkPropertyForce = 0x00000008,  // 更新沪深A股品种属性(强制更新)
        SE_UpdOptPropertyDelta = 0x00000010,  // 更新期权品种属性(智能更新)
        SE_UpdOptPropertyForce = 0x00000020,  // 更新期权品种属性(强制更新)
        SE_UpdSpotPropertyDelta = 0x00000040,  // 更新现货品种属性(智能更新)
        SE_UpdSpotPropertyForce = 0x00000080,  // 更新现货品种属性(强制更新)
        SE_UpdGlobalFutrPropertyDelta = 0x00000100,  // 更新国际期货品种属性(智能更新)
        SE_UpdGlobalFutrPropertyForce = 0x00000200,  // 更新国际期货品种属性(强制更新)
        SE_UpdGlobalStkPropertyDelta = 0x00000400,  // 更新全球股票品种属性(智能更新)
        SE_UpdGlobalStkPropertyForce = 0x00000800,  // 更新全球股票品种属性(强制更新)
        SE_UpdForexsPropertyDelta = 0x00001000,  // 更新外汇品种属性(智能更新)
        SE_UpdForexsPropertyForce = 0x00002000,  // 更新外汇品种属性(强制更新)
        SE_UpdBasicDataInfo = 0x00004000,  // 更新基础信息
        SE_UpdHoliday = 0x00008000,  // 更新节假日
        SE_UpdRollover = 0x00010000,  // 更新换月
        SE_UpdXDXR = 0x00020000,  // 更新除权除息
        SE_UpdIndustry = 0x00040000,  // 更新板块
        SE_StartService = 0x00080000,  // 启动服务
        SE_GetFutrMarketData = 0x00100000,  // 获取数据
        SE_AfterSoftLogin = 0x00200000,  // 登录后消息调系统配置消息
        SE_SoftReset = 0x00400000,  // 重置策略终端
        SE_SoftResetOther = 0x00800000,  // 重置策略终端
        SE_UpdBasicData = 0x01000000,  // 更新基础数据
        SE_MsgNotify = 0x02000000,  // 更新通知
        SE_UpdBase = 0x04000000,  // 更新基础信息
        SE_StartBaseService = 0x08000000,  // 启动基础服务
        SE_UpdRate = 0x10000000,  // 更新汇率
    }
}
