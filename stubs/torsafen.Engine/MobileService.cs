// Stand-in for the native engine behind MobileServiceWrapper (the C++ half of torsafen is not here): the members
// of IMobileServiceClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
    public partial class MobileServiceWrapper
    {
        public void reset(string userName, string key, string email, string keyid)
        {
            throw new NotSupportedException();
        }

        public void pushMessage(AppMessageClr json)
        {
            throw new NotSupportedException();
        }

        public void getServerStatus(ref MobileServerStatusClr status)
        {
            throw new NotSupportedException();
        }

        // No connection to a mobile push server is ever made here, so there is none to stop.
        public void stop()
        {
        }

        public void mock(AppMessageClr appMsg)
        {
            throw new NotSupportedException();
        }
    }
}
