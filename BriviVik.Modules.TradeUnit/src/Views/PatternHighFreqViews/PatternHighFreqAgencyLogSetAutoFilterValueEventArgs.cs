/*
 * Event data carrying one settable string, highFreqInfoSource, to handlers.
 */
using System;

namespace BriviVik.Modules.TradeUnit.Views.PatternHighFreqViews
{
    public class PatternHighFreqAgencyLogSetAutoFilterValueEventArgs : EventArgs
    {
        public string highFreqInfoSource { get; set; }
    }
}
