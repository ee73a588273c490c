/*
 * Holds values only: a range description, a start date with a flag that enables it, and two
 * integers, Period and Repeat.
 */
using System;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class TradeUnitSplitInfo
    {
        public String OrignalRangeDesc { get; set; }
        public bool EnableStartDate { get; set; }
        public DateTime StartDate { get; set; }
        public int Period { get; set; }
        public int Repeat { get; set; }
    }
}
