// Stand-in for the native engine behind CNativeGroup (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeGroup
    {
        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2209
        // Every group is the user's own here (there are no third-party ones); the default group's name is
        // kept by RenameGroup and DeleteGroup.
        public bool CanModify()
        {
            return true;
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2211
        public unsafe string GetName()
        {
            return StrategyGroups.Find(m_pGroup->id).Name;
        }
    }
}
