// Stand-in for the native engine behind CNativeGroup (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeGroup
    {
        // Every group is the user's own here (there are no third-party ones); the default group's name is
        // kept by RenameGroup and DeleteGroup.
        public bool CanModify()
        {
            return true;
        }

        public unsafe string GetName()
        {
            return StrategyGroups.Find(m_pGroup->id).Name;
        }
    }
}
