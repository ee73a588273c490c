/*
 * Monitor manager pages: Position (0) and Tactic (1).
 */
namespace ZenleTec.Modules.Entities.Trade
{
    public enum EMonitorManagerPageType
    {
        Position,
        Tactic,
    }
}
