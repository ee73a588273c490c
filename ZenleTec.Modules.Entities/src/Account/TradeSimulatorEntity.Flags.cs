using tbnative = torsafen;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Account
{
    /// <summary>
    /// The simulator settings map AccountByNum to native by_num and every other value to by_money.
    /// </summary>
    public enum ETradeSimulatorCommissionFlag
    {
        /// <summary>
        /// 按手计算
        /// </summary>
        [EnumDescriptionAttribute("元/手")]
        AccountByNum = 0,
        /// <summary>
        /// 按成交金额百分比
        /// </summary>
        [EnumDescriptionAttribute("成交金额万分比")]
        PercentOfTotalAccount = 1
    }

    public enum ETradeSimulatorMarginFlag
    {
        /// <summary>
        /// 按手计算
        /// </summary>
        [EnumDescriptionAttribute("元/手")]
        AccountByNum = 0,
        /// <summary>
        /// 按成交金额百分比
        /// </summary>
        [EnumDescriptionAttribute("成交金额百分比")]
        PercentOfTotalAccount = 1,
    }

    /// <summary>
    /// Members have implicit values, so only appending new ones keeps existing numbers;
    /// TradeSimulatorRspSettleStatu labels any value it has no case for as a reset.
    /// </summary>
    public enum ETradeSimulatorStatuFlag
    {
        /// <summary>
        /// 结算
        /// </summary>
        Settle,
        /// <summary>
        /// 重置
        /// </summary>
        Reset,
        /// <summary>
        /// 导入
        /// </summary>
        Import,
        /// <summary>
        /// 导出
        /// </summary>
        Export,
        /// <summary>
        /// 模拟账户注销
        /// </summary>
        Unregister
    }
}
