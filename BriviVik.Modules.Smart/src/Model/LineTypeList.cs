/*
 * Supplies a fixed set of five chart line types, in a set order, as an untyped Array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SELREREX.TradeChart;

namespace BriviVik.Modules.Smart.Model
{
    public class LineTypeList
    {
        public static Array GetValues()
        {
            // The array keeps the order listed here, and each call builds a new one.
            return new List<LineType>() { LineType.Slope, LineType.Segment, LineType.Plane, LineType.Parallel, LineType.Cycle }.ToArray();
        }
    }
}
