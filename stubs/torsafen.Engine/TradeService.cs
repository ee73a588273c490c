// Stand-in for the native engine behind CTradeServiceClr (the C++ half of torsafen is not here): the members
// of ITradeServiceClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
     partial class CTradeServiceClr
    {
        public string GetAuthenPublicKeyFile()
        {
            throw new NotSupportedException();
        }

        // The engine ends its trade and market processes here; the stand-in runs none.
        public CallResult MTPExit()
        {
            return new CallResult(0, string.Empty);
        }
    }
}
