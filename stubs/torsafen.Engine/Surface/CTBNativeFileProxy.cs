// Stand-in for the native engine behind CTBNativeFileProxy (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CTBNativeFileProxy
    {
        // 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:35
        public bool checkFile(string arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:121
        public void clear(string arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:47, 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:126
        public void clearFileCache(string arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:51
        public int getLineSize(string arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/PatternLogService.cs:70
        public void readPage(string arg0, uint arg1, uint arg2, bool arg3, System.Collections.Generic.List<System.Collections.Generic.List<string>> arg4)
        {
            throw new NotSupportedException();
        }
    }
}
