/*
 * Provides overridable conflict callbacks that receive tip strings and return a
 * NativeRuleCoverType.
 */
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeRuleImportSpi : INativeBaseSpi
    {
	    /// <summary>
	    /// Both defaults return ECover_UnKnown.
	    /// </summary>
	    public virtual NativeRuleCoverType onConflict(List<string> tip){ return NativeRuleCoverType.ECover_UnKnown;}

	    public virtual NativeRuleCoverType onConflictNoSight(List<string> tip){ return NativeRuleCoverType.ECover_UnKnown;}

    }
}
