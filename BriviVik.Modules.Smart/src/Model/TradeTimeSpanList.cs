/*
 * Supplies a fixed list of trade time spans, such as for filling a selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.Smart.Model
{
    public class TradeTimeSpanList
    {
        public static Array GetValues()
        {
            // Each call builds a new array of five values in this order, starting with
            // UnknownTimeSpan, and returns it typed only as Array.
            List<torsafen.TradeTimeSpan> list = new List<torsafen.TradeTimeSpan> { torsafen.TradeTimeSpan.UnknownTimeSpan, torsafen.TradeTimeSpan.Day1, torsafen.TradeTimeSpan.Min1, torsafen.TradeTimeSpan.TimeSpan_FiveMINUTE, torsafen.TradeTimeSpan.TimeSpan_FifteenMINUTE };
            return list.ToArray();
        }
    }
}
