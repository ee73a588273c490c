// Stand-in for the native engine behind TradeUser (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TradeUser
    {
        // The account for the log: its counter, broker and login user, without passwords.
        public string GetSimpleInfo()
        {
            return string.Format("[{0} {1} {2}]", ComdId, broker, logInUser);
        }
    }
}
