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

        public void stop()
        {
            throw new NotSupportedException();
        }

        public void mock(AppMessageClr appMsg)
        {
            throw new NotSupportedException();
        }
    }
}
