/*
 * Keeps a distinct, ordered collection of TradeCapitalUnitModel sources, along with a refresh
 * interval and a volume flag. A dictionary rejects duplicates while a list keeps insertion order,
 * and the add and remove methods always update both.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.RealTime
{
    public class RealTimeCapitalUnitModel
    {
        /// <summary>
        /// 刷新频率
        /// </summary>
        public int Internal { get; set; } = 5000;

        public bool IsShowVol { get; set; } = true;

        /// <summary>
        /// Used only as a membership set. TradeCapitalUnitModel does not override Equals, so two
        /// separate instances built from the same unit count as different sources.
        /// </summary>
        private Dictionary<TradeCapitalUnitModel, bool> htTradeCapitalUnit = new Dictionary<TradeCapitalUnitModel, bool>();

        private List<TradeCapitalUnitModel> listTradeCapitalUnit = new List<TradeCapitalUnitModel>();

        public void AddDataSource(TradeCapitalUnitModel tradeCapitalUnit)
        {
            // Adding a source that is already present does nothing, so the list never holds it
            // twice.
            if (htTradeCapitalUnit.ContainsKey(tradeCapitalUnit))
            {
                return;
            }

            htTradeCapitalUnit.Add(tradeCapitalUnit, true);
            listTradeCapitalUnit.Add(tradeCapitalUnit);
        }

        public void RemveDataSource(TradeCapitalUnitModel tradeCapitalUnit)
        {
            // Both Remove calls do nothing when the source is absent, so removing an unknown
            // source is harmless.
            htTradeCapitalUnit.Remove(tradeCapitalUnit);
            listTradeCapitalUnit.Remove(tradeCapitalUnit);
        }

        public List<TradeCapitalUnitModel> ReadTradeCapitalUnitList()
        {
            // Returns the live internal list, not a copy, so callers see later adds and removes.
            return listTradeCapitalUnit;
        }

        public RealTimeCapitalUnitModel()
        {
        }
    }
}
