namespace torsafen
{
    // 条件单单数据类型
    public enum NativeRuleDataType
    {
        ERuleDT_SINGLE = 0,     // 单个数据
        ERuleDT_BATCH,          // 批量数据
    }

    // 条件单状态类型
    public enum NativeRuleStatusType
    {
        ERuleStatus_Await = 0,  // 等待生效
        ERuleStatus_Valid,      // 立即生效
        ERuleStatus_Expired,    // 失效
    }

    // 条件单属性类型
    public enum NativeRulePropertyType
    {
        /// <summary>
        /// The first two members are implicit, giving MobileCache 1 and PosMonitor 2. AccOverlap is
        /// pinned to 4, which puts all three on separate bits.
        /// </summary>
        ERuleProperty_None = 0,   // 0=>无
        ERuleProperty_MobileCache,// 1=>缓存到单独的文件
        ERuleProperty_PosMonitor, // 2=>持仓盯盘条件单
        ERuleProperty_AccOverlap = 4, // 4=>账户覆盖
    }

    // 条件单应用类型
    public enum NativeRuleStyleType
    {
        /// <summary>
        /// These are bit values declared out of numeric order, so Freq (8) appears before Stock
        /// (2). Combine them with bitwise OR and test them with AND.
        /// </summary>
        ERuleStyle_None = 0,     // 无
        ERuleStyle_Trade = 1,    // 交易
        ERuleStyle_Freq = 8,        // 行情
        ERuleStyle_Stock = 2,    // 选股
        ERuleStyle_Report = 4,   // 报告
        ERuleStyle_EntryOnly= 16,   // 开仓
        ERuleStyle_ExitOnly = 32,   // 平仓
        NRST_3THAPP = 64,   // 第三方应用
        RST_STOPPT_SKLINE_TERM_SINGLE = 128,
        RST_STOPPT_CURINTERVAL_TERM_SINGLE = 256,
        RST_STOPPT_OTHERINTERVAL_TERM_SINGLE = 512,
        AlgoOrderLine = 1024,
    }

    // 条件单手机端可见类型
    public enum NativeRuleVisualType
    {
        ERuleVisual_None = 0,       // 无
        ERuleVisual_List = 1,       // 列表
        ERuleVisual_BoardMenu = 2,  // 盘口菜单
        ERuleVisual_Mobile = 4,     // 监控可见
        ERuleVisual_Trade = 8,      // 交易菜单可见
        ERuleVisual_PosMenu = 16,    //持仓菜单
        ERuleVisual_MonitorMenu = 32,    //持仓监控
        ERuleVisual_Capital = 64,    //资金
        /// <summary>
        /// ERuleVisual_All is 0xFF, which covers bit 128 as well, beyond the seven flags declared
        /// above it.
        /// </summary>
        ERuleVisual_All = 0xFF,     // 标准监控菜单
        PVT_KCHART = 0x100,
    }

    // 下单量类型(下单原则)
    public enum NativeRuleVolumeModeType
    {
        /// <summary>
        /// The numbers here are offset by one from NativePlaceOrderRuleType. For example,
        /// UserDefVolume is 1 here but 0 there, so converting between the two enums by integer
        /// value gives the wrong mode.
        /// </summary>
        Unknown = 0,                    // 未知

        UserDefVolume = 1,              // 按合约固定手数
        FixedCapitalRatio = 2,          // 按账户资金比例
        FixedAmount = 3,                // 按账户资金量
        FixedOriginal = 4,              // 按交易账户当前持仓
        MarketValue = 5,                // 按合约市值量
        Lever = 6,                      // 按账户杠杆
        UserDefRatio = 7,               // 按合约固定比例
        UserPosRatio = 8,               // 按账户持仓比例
    }

    // 指令类型
    public enum NativeSyncDirectionType
    {
        /// <summary>
        /// Implicit numbering makes SD_BOTH 3. That equals SD_LONG | SD_SHORT numerically, but
        /// nothing here declares this enum as flags.
        /// </summary>
        SD_NONE = 0,            // 不同步
        SD_LONG,                // 多
        SD_SHORT,               // 空
        SD_BOTH,                // 多空
    }

    // 指令下单进度类型
    public enum NativeSyncModeType
    {
        SM_Signal,     // 信号产生即下单
        SM_Fill,       // 信号成交后下单
    }

    // 指令覆盖方式
    public enum NativeSyncRuleType
    {
        SR_NORMAL,              // 不共享
        SR_BALANCEPOS,          // 仓位平衡
        SR_NETPOS,              // 仓位对冲
        SR_ONLYNET,             // 仅对冲
    }

    // 指令合约类型
    public enum NativeSyncInstrumentType
    {
        SI_ALL = 0,         // 交易面板所有合约
        SI_INCLUDE,         // 交易面板的指定合约
        SI_EXCEPT,          // 交易面板的指定合约意外
    }

    // 覆盖粒度
    public enum NativeSyncFilterType
    {
        SF_CODE,               // 指定到合约
        SF_PRODUCT,            // 指定到品种
    }

    // 择时条件覆盖类型
    public enum NativeRuleCoverType
    {
        ECover_UnKnown,
        ECover_CoverAll,          // 每个账户执行完择时条件中触发的所有动作后继续监控
        ECover_NotCover,          // 每个账户执行完择时条件中触发的一个动作后，即停止监控
    }

    // 择时条件单特权类型
    public enum NativeRuleAuthorityType
    {
        ERuleAuthority_Unknown,     // 未知
        ERuleAuthority_Condition,   // 系统下单
        ERuleAuthority_AutoTrade,   // 自动交易
    }

    // 下单量规则类型
    public enum NativePlaceOrderRuleType
    {
        /// <summary>
        /// UserDefVolume is 0, which makes it the value of a default-initialised rule. Unknown is
        /// 7, not 0.
        /// </summary>
        UserDefVolume = 0,              // 按合约固定手数
        FixedCapitalRatio = 1,          // 按账户资金比例
        FixedAmount = 2,                // 按账户资金量
        FixedOriginal = 3,              // 按交易账户当前持仓
        MarketValue = 4,                // 按合约市值量
        Lever = 5,                      // 按账户杠杆
        Equity = 6,                     // 权益
        Unknown = 7,                    // 未知
        UserDefRatio = 8,               // 按合约固定比例
    }

    /// <summary>
    /// A mode paired with its amount. How value is read depends on type, for example as a lot count
    /// or as a capital ratio.
    /// </summary>
    public struct NativePlaceOrderRule
    {
        public NativePlaceOrderRuleType type;
        public double value;
    }
}
