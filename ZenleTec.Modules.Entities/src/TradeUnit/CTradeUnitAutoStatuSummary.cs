/*
 * Keeps two counters, StartCount and StopCount, which both start at zero. Add sums another summary
 * into this one, GetDesc formats both counts into one display string, and IsHaveUnit reports
 * whether either count is positive.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class CTradeUnitAutoStatuSummary
    {
        public CTradeUnitAutoStatuSummary()
        {
            StartCount = 0;
            StopCount = 0;
        }
        public int StartCount { get; set; }
        public int StopCount { get; set; }

        public void Add(CTradeUnitAutoStatuSummary item)
        {
            StartCount += item.StartCount;
            StopCount += item.StopCount;
        }

        public string GetDesc()
        {
            return $"已启动:{StartCount} 未启动:{StopCount}";
        }

        public bool IsHaveUnit()
        {
            return StartCount > 0 || StopCount > 0;
        }
    }
}
