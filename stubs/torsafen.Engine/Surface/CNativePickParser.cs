// Stand-in for the native engine behind CNativePickParser (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativePickParser
    {
        // 030_ZenleTecModulesRpt/src/Views/StockSelectViewModel.cs:418
        public torsafen.NativeSelectResult Parse(string arg0)
        {
            throw new NotSupportedException();
        }

        // 030_ZenleTecModulesRpt/src/Views/StockSelectViewModel.cs:309
        public void SetConditionNos(System.Collections.Generic.List<string> arg0)
        {
            throw new NotSupportedException();
        }
    }
}
