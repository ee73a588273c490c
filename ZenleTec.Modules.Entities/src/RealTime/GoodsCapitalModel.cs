/*
 * Holds one goods entry's identity, description and sequence number, together with its per-bar
 * capital records.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.RealTime
{
    public class GoodsCapitalModel
    {
        public string RefGoodsID { get; set; }
        public int CodeSeq { get; set; }
        public string Desc { get; set; }

        /// <summary>
        /// Starts as an empty list so callers can add records straight away, but the public setter
        /// can replace it.
        /// </summary>
        public List<GoodsBarCapitalModel> BarCapitalList { get; set; } = new List<GoodsBarCapitalModel>();

        public void PushHistoryTimeBarCapital(List<GoodsBarCapitalModel> goodsBarCapitalList)
        {
        }
        public void PushRealTimeBarCapital(GoodsBarCapitalModel goodsBarCapital)
        {
        }
    }
}
