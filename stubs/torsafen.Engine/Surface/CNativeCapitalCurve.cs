// Stand-in for the native engine behind CNativeCapitalCurve (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeCapitalCurve
    {
        // 036_BriviVikModulesTradeUnit/src/Services/CapitalCurveService.cs:24
        public void addDataSource(System.Collections.Generic.List<int> arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/CapitalCurveService.cs:29
        public void delDataSource(System.Collections.Generic.List<int> arg0)
        {
            throw new NotSupportedException();
        }

        // 036_BriviVikModulesTradeUnit/src/Services/CapitalCurveService.cs:19
        public void RegisterSpi(object arg0)
        {
            throw new NotSupportedException();
        }
    }
}
