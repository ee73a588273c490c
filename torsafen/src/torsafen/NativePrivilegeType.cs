namespace torsafen
{
    /// <summary>
    /// 权限类型枚举
    /// </summary>
    public enum NativePrivilegeType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 小助手权限
        /// </summary>
        PSA_TRADEHELPER = 106,
        /// <summary>
        /// 公式化交易权限
        /// </summary>
        PSA_FORMULA = 107,
        /// <summary>
        /// 分时图权限
        /// </summary>
        PSA_TIMESHARE = 108,
        /// <summary>
        /// 持仓盯盘权限
        /// </summary>
        PSA_POSITIONMONITOR = 109,
        /// <summary>
        /// 策略研究权限
        /// </summary>
        PSA_PERFORMTEST = 110,
        /// <summary>
        /// 批量优化权限
        /// </summary>
        PSA_BATCHOPTIMIZE = 111,
        /// <summary>
        /// 行情权限
        /// </summary>
        PSA_QUOTE = 112,
        /// <summary>
        /// 账户分析权限
        /// </summary>
        PSA_ACCOUNTANALYSIS = 113,
        /// <summary>
        /// 模型
        /// </summary>
        PSA_HYPERGRAPH = 114,
        /// <summary>
        /// 合约划转
        /// </summary>
        PTA_CONTRACTTRANSFER = 115,
        /// <summary>
        /// 快捷下单
        /// </summary>
        PTA_QUICKORDER = 116,
        /// <summary>
        /// 批量交易
        /// </summary>
        PTA_BATCHORDER = 117,
        /// <summary>
        /// 模型交易
        /// </summary>
        PTA_MODELORDER = 118,
        /// <summary>
        /// 单点下单
        /// </summary>
        PTA_POSORDER = 119,
        /// <summary>
        /// 程序化交易
        /// </summary>
        PTA_PROCEDURALORDER = 120,
        /// <summary>
        /// 算法交易
        /// </summary>
        PTA_ALGOTRADE = 121,
        /// <summary>
        /// 条件单
        /// </summary>
        PTA_CONDORDER = 122,
        /// <summary>
        /// 超级下单
        /// </summary>
        PTA_SUPERORDER = 123,
        /// <summary>
        /// 实时行情订阅
        /// </summary>
        PSA_REALSUBSCRIBE = 127,
        /// <summary>
        /// 历史行情订阅
        /// </summary>
        PSA_HISTORYSUBSCRIBE = 129,
        /// <summary>
        /// 绑定交易账户
        /// </summary>
        PSA_BINDTRADEACCOUNT = 137,
        /// <summary>
        /// 策略研究
        /// </summary>
        PSA_STRATEGYRESEARCH = 128,
        /// <summary>
        /// 闪电交易
        /// </summary>
        PSA_FLASHTRADE,
        /// <summary>
        /// python api
        /// </summary>
        PSA_PYTHONAPI = 142,
        /// <summary>
        /// python 合约数量
        /// </summary>
        PSA_PYQUERYSYMBOLCOUNT = 131,
        /// <summary>
        /// python 内置订阅
        /// </summary>
        PSA_PYQUERYINTERNAL = 132,
        /// <summary>
        /// 普通交易
        /// </summary>
        PTA_ORDINARYORDER = 134,
        /// <summary>
        /// 交易端
        /// </summary>
        PTA_TRADERS = 135,
        /// <summary>
        /// 账户划转
        /// </summary>
        PTA_ACCOUNTTRANSFER = 136,
        /// <summary>
        /// 手机端监控推送
        /// </summary>
        PTA_MOBILESMONITORSERVICE = 138,
        /// <summary>
        /// 策略选股
        /// </summary>
        PSA_STRATEGYSTOCKSELECTION = 133,
        /// <summary>
        /// python 期货日线盘后最大K线数
        /// </summary>
        PSA_PYQUERYGEDAYMAXDAY = 143,
        /// <summary>
        /// python 期货分钟盘后最大K线数
        /// </summary>
        PSA_PYQUERYGEMINUTEMAXDAY = 144,
        /// <summary>
        /// python 期货tick盘后最大天数
        /// </summary>
        PSA_PYQUERYGETICKMAXDAY = 145,
        /// <summary>
        /// python 订阅tick最大天数
        /// </summary>
        PSA_PYSUBSCRIBETICKMAX = 146,
        /// <summary>
        /// python 订阅kline最大天数
        /// </summary>
        PSA_PYSUBSCRIBEBARMAX = 147,
        /// <summary>
        /// python 基础数据查询
        /// </summary>
        PSA_PYQUERYBASICDATA = 148,
        /// <summary>
        /// python 基础数据查询-免费部分
        /// </summary>
        PSA_PYQUERYBASICDATAFREE = 149,
        /// <summary>
        /// python 下单
        /// </summary>
        PTA_PYORDER = 150,
        /// <summary>
        /// 持仓盯盘自动未完成订单同步
        /// </summary>
        PTA_POSITIONMONITORAUTOSYNC = 151,
        /// <summary>
        /// 合格投资者tbq tick最大天数
        /// </summary>
        PTA_TBQQUERYTICKMAXDAY = 152,
        /// <summary>
        /// 交易模拟盘权限
        /// </summary>
        PSA_QUANTPOSITION = 153,
        /// <summary>
        /// 智能滑价
        /// </summary>
        PSA_SLIDINGOPTIMIZE = 154,
        /// <summary>
        /// 指数发布
        /// </summary>
        PSA_INDEX_PUBLISH = 188,
        /// <summary>
        /// 行情中心权限
        /// </summary>
        PSA_MARKET = 157,
        /// <summary>
        /// 两融交易权限
        /// </summary>
        PTA_MARGINTRADING = 159,
        /// <summary>
        /// 交易账户数量
        /// </summary>
        PSA_TRADEACCOUNTMAXCOUNT = 160,
        /// <summary>
        /// 历史Tick天数
        /// </summary>
        PSA_HISTORYTICKCOUNT = 161,
        /// <summary>
        /// 历史K线天数
        /// </summary>
        PSA_HISTORYKLINECOUNT = 163,
        /// <summary>
        /// 存储覆盖
        /// </summary>
        PSA_FILEAPPEND_ENABLE = 165,
        /// <summary>
        /// 手机端内部服务器
        /// </summary>
        PSA_MOBILEINFOINTERNAL = 169,
        /// <summary>
        /// 策略投资研究报告
        /// </summary>
        PSA_STRATEGYINVESTORREPORT = 170,
        /// <summary>
        /// 柜台网关
        /// </summary>
        PTA_TRADEGATEWAY = 171,
        /// <summary>
        /// 微信推送时间
        /// </summary>
        PSA_WECHAT_INTERVAL = 172,
        /// <summary>
        /// 定时选股订阅数量
        /// </summary>
        PSA_PICK_STOCK = 173,
        /// <summary>
        /// 模拟盘账户数量
        /// </summary>
        PSA_SIMULATOR_ACCOUNT_NUM = 174,
        /// <summary>
        /// 模拟盘账户增删改
        /// </summary>
        PSA_SIMULATOR_EDIT = 175,
        /// <summary>
        /// 模拟盘账户持仓线上查看
        /// </summary>
        PSA_MEMBER_POSITION = 176,
        /// <summary>
        /// 模拟盘账户分析线上查看
        /// </summary>
        PSA_MEMBER_ANALYSIS = 177,
        /// <summary>
        /// 模拟盘交易权限下每日最大下单次数
        /// </summary>
        PTA_SIMULATOR_ORDER_COUNT = 178,
        /// <summary>
        /// 模拟盘账户同步频率
        /// </summary>
        PSA_SIMULATOR_SYNC_FREQ = 179,
        /// <summary>
        /// 模拟盘账户重置
        /// </summary>
        PSA_SIMULATOR_RESET = 180,
        /// <summary>
        /// K线数量权限
        /// </summary>
        PSA_KLINE_SUBCOUNT = 181,
        /// <summary>
        /// TradeReq账户数量
        /// </summary>
        PTA_TRADEREQ_ACCOUNT_COUNT = 182,
        /// <summary>
        /// TradeReq合约数量
        /// </summary>
        PTA_TRADEREQ_SYMBOL_COUNT = 183,
        /// <summary>
        /// 撤单次数
        /// </summary>
        PTA_CANCELORDER_INTERVAL = 184,
        /// <summary>
        /// 定时导出报告
        /// </summary>
        PSA_TIMING_REPORT = 185,
        /// <summary>
        /// 导出指标权限
        /// </summary>
        PSA_INDICATE = 186,
        /// <summary>
        /// 管理员信息更新
        /// </summary>
        PSA_ADMIN_INFO_UPDATE = 187,
        /// <summary>
        /// 账户交易登录个数
        /// </summary>
        PSA_BROKER_ACCOUNTLOGIN_NUM = 189,
        /// <summary>
        /// 终端账户登录数量
        /// </summary>
        PSA_ACCOUNTLOGIN_NUM = 190,
        /// <summary>
        /// 交易所账户连接数
        /// </summary>
        PSA_EXCHANGE = 191,

        /// <summary>
        /// PT_MAX is the upper bound, one above the largest code, PSA_EXCHANGE at 191. The codes
        /// are sparse and not in declaration order. PSA_FLASHTRADE has no explicit value and takes
        /// 129, one after PSA_STRATEGYRESEARCH at 128. That is the same value as
        /// PSA_HISTORYSUBSCRIBE, so the two compare equal and cannot be told apart.
        /// </summary>
        PT_MAX = 192,
        NPT_LIVETRADE_PROFIT = 100,
        incre_operatorTradeTask = 101,
        logic_TradeEvent = 102,
        nptPlusPatternTrading = 103,
        nptPlusSendTacticOrder = 104,
        CMD_RPT_SINGLE_PROFIT_ANALYSIS = 105,   // 单策略收益分析
        CMD_RPT_PORT_LINESET_ADD_EDIT = 124,    // 组合线设置添加/编辑
    }    
}
