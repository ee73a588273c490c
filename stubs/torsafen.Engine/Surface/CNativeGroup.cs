// Stand-in for the native engine behind CNativeGroup (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeGroup
    {
        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2209
        public bool CanModify()
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2211
        public string GetName()
        {
            throw new NotSupportedException();
        }
    }
}
