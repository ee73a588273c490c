// Stand-in for the native engine behind CTBNativeFileProxy (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CTBNativeFileProxy
    {
        public bool checkFile(string arg0)
        {
            throw new NotSupportedException();
        }

        public void clear(string arg0)
        {
            throw new NotSupportedException();
        }

        public void clearFileCache(string arg0)
        {
            throw new NotSupportedException();
        }

        public int getLineSize(string arg0)
        {
            throw new NotSupportedException();
        }

        public void readPage(string arg0, uint arg1, uint arg2, bool arg3, System.Collections.Generic.List<System.Collections.Generic.List<string>> arg4)
        {
            throw new NotSupportedException();
        }
    }
}
