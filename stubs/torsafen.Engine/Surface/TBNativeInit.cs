// Stand-in for the native engine behind TBNativeInit (the C++ half of torsafen is not here): the members
// the client calls.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeInit
    {
        private static int lastUniqueID;

        public static int GenUniqueID()
        {
            return System.Threading.Interlocked.Increment(ref lastUniqueID);
        }

        // The native crash handler guards native code, and none runs here.
        public static void InitExceptionHandler()
        {
        }

        // No data-centre process runs beside the client here to take the value.
        public static void setDCEnvironment(string key, string value)
        {
        }

        public static void setEnvironment(string key, string value)
        {
            Environment.SetEnvironmentVariable(key, value);
        }
    }
}
