/*
 * Mutable layer index with its bar trade signal list, which starts null.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class LayerTradeSignal
    {
        public long LayerIndex { get; set; }
        public List<BarTradeSignal> BarTradeSignalList { get; set; }
    }
}
