/*
 * Carries no logic: a plain set of auto-properties holding a change flag, a sequence number, a
 * selected count, and profit and base-account long and short figures.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class PatternUnitSummaryModel
    {

        public bool IsChanged { get; set; }

        public int NewSeq { get; set; }

        public int SelectedCount { get; set; }

        public double TodayProfit { get; set; }

        public double PositionProfit { get; set; }

        public double TotalProfit { get; set; }

        public double DBaseAccountTotalLong { get; set; }

        public double DBaseAccountTotalShort { get; set; }
    }
}
