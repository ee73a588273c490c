/*
 * Levels: None 0, then Account, Category and Goods at 1 to 3.
 */
namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 持仓监控当前层级
    /// </summary>
    public enum EPositionMonitorCurrentLevel
    {
        None = 0,
        Account,
        Category,
        Goods
    }
}
