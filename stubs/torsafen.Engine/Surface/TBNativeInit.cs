// Stand-in for the native engine behind TBNativeInit (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeInit
    {
        private static int lastUniqueID;

        // 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:435, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/OptimizeResultViewModel.cs:635
        public static int GenUniqueID()
        {
            return System.Threading.Interlocked.Increment(ref lastUniqueID);
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:25
        // The native crash handler guards native code, and none runs here.
        public static void InitExceptionHandler()
        {
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:17
        // No data-centre process runs beside the client here to take the value.
        public static void setDCEnvironment(string arg0, string arg1)
        {
        }

        // 025_ZenleTecModulesEntities/src/Sys/CCppExceptionHelper.cs:12
        public static void setEnvironment(string arg0, string arg1)
        {
            Environment.SetEnvironmentVariable(arg0, arg1);
        }
    }
}
