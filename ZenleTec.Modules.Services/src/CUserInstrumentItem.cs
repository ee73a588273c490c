/*
 * Plain data record for an instrument code with its date, use count and sequence number.
 */
using System;

namespace ZenleTec.Modules.Services
{
    public class CUserInstrumentItem
    {
        public string Code { get; set; }

        public DateTime Date { get; set; }

        public int Times { get; set; }

        public int Seq { get; set; }
    }
}
