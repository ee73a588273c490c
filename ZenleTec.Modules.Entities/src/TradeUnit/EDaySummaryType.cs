/*
 * Day summary scope: ALL (0) or Pointed (1).
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EDaySummaryType
    {
        ALL,
        Pointed
    }
}
