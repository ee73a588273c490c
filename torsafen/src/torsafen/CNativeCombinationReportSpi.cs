/*
 * Holds one empty, overridable progress callback. Unlike most sibling classes, it declares no base
 * class.
 */
using System.Security;

namespace torsafen
{
    public class CNativeCombinationReportSpi
    {
        public virtual void onCombineOptProgress(NativeCombineOptProgress progress)
        {
        }
    }
}
