namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 跟商品相关属性设置变更类型
    /// </summary>
    public enum EGoodsSettingChangeType
    {
        /// <summary>
        /// Which goods setting changed. The values are explicit, from 0 to 8.
        /// </summary>
        DataRangeSetting = 0,       // 图表行情数据[历史、回测]
        DataRange = 1,              // 历史回测设置
        DataSetting = 2,            // 数据设置
        TradeSetting = 3,           // 交易设置
        AimSetting = 4,             // 交易目的
        DelegateSetting = 5,        // 委托设置
        MappingSetting = 6,         // D0映射
        GoodsLineSetting = 7,       // 图表线型
        AlgoTradeSetting = 8        // 策略专家
    }
}
