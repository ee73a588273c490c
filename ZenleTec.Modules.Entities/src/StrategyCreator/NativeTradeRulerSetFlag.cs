namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// 交易规则属性 ruleFlag 的标志位
    /// </summary>
    public enum NativeTradeRulerSetFlag : uint
    {
        ReportShared = 1,
        PositionMonitor = 2,
        MulTradeAccount = 4,
    }
}
