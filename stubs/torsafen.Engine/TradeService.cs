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

        public CallResult MTPExit()
        {
            throw new NotSupportedException();
        }
    }
}
