/*
 * Mutable pairing of a bar's deal time with its ChartTradeSignal list, which starts null.
 */
using System.Collections.Generic;
using BriviVik.Entities;

namespace ZenleTec.Modules.Entities.KChart
{
    public class BarTradeSignal
    {
        public double DealTime { get; set; }
        public List<ChartTradeSignal> TradeSignals { get; set; }
    }
}
