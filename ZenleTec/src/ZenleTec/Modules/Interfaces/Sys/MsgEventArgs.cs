/*
 * Event data whose message is fixed at construction and read-only after that.
 */
using System;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public class MsgEventArgs : EventArgs
    {
        public MsgEventArgs(string msg)
        {
            this.Msg = msg;
        }

        public string Msg { get; private set; }
    }
}
