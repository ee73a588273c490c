/*
 * Groups the StrategyPrint entries for one bar's DateTime, keyed by string; the dictionary starts
 * empty and can be replaced through its public setter.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class BarPrint
    {
        public BarPrint(DateTime dealTime)
        {
            DealTime = dealTime;
            StrategyPrintList = new Dictionary<string, StrategyPrint>();
        }

        public DateTime DealTime { get; private set; }
        public Dictionary<string, StrategyPrint> StrategyPrintList { get; set; }      
    }
}
