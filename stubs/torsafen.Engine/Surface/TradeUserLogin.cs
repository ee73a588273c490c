// Stand-in for the native engine behind TradeUserLogin (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TradeUserLogin
    {
        // The account for the log: its counter, login id and channel, without passwords.
        public string GetSimpleInfo()
        {
            return string.Format("[{0} {1} {2}]", comdid, accountIndex.id, channel == null ? "null" : channel.id);
        }
    }
}
