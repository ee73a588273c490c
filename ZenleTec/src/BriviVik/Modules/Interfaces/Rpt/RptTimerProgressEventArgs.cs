/*
 * Event data pairing a message with a percent value; nothing checks the percent's range.
 */
using System;

namespace BriviVik.Modules.Interfaces.Rpt
{
    public class RptTimerProgressEventArgs : EventArgs
    {
        public string Msg { get; set; }
        public int Percent { get; set; }
    }
}
