// Stand-in for the native engine behind CTBNativeFileProxy (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CTBNativeFileProxy
    {
        public bool checkFile(string fileName)
        {
            throw new NotSupportedException();
        }

        public void clear(string fileName)
        {
            throw new NotSupportedException();
        }

        public void clearFileCache(string fileName)
        {
            throw new NotSupportedException();
        }

        public int getLineSize(string fileName)
        {
            throw new NotSupportedException();
        }

        public void readPage(string fileName, uint lineIndex, uint lineCount, bool forward, System.Collections.Generic.List<System.Collections.Generic.List<string>> pages)
        {
            throw new NotSupportedException();
        }
    }
}
