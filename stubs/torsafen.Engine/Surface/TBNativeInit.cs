// Stand-in for the native engine behind TBNativeInit (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeInit
    {
        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:435, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:635
        public static int GenUniqueID()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:25
        public static void InitExceptionHandler()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:17
        public static void setDCEnvironment(string arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:12
        public static void setEnvironment(string arg0, string arg1)
        {
            throw new NotSupportedException();
        }
    }
}
