/*
 * Defines a progress record with a total count, an error count and a double progress value, plus
 * an overridable callback that receives it. A new record starts with all three values at zero.
 */
using System;
using System.Security;

namespace torsafen
{
    public class NativeTBProfileStringProgress
    {
        public Int64 totalNum;
        public Int64 errorNum;
        public double progress;
    }

    public class CNativeTBProfileStringSpi
    {
        public virtual void OnProgress(NativeTBProfileStringProgress progress)
        {
        }
    }
}
