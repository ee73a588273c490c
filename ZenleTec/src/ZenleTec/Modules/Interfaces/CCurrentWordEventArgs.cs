/*
 * Event data carrying one string, Word, which the raiser sets after construction.
 */
using System;

namespace ZenleTec.Modules.Interfaces
{
    public class CCurrentWordEventArgs : EventArgs
    {
        public string Word { get; set; }
    }
}
