// Stand-in for the native engine behind CNativeRtQuoteManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeRtQuoteManager
    {
        // 020_BriviVikCommon/src/StockUnit/StockUnitMapping.cs:969
        public object GetLastMarketData(torsafen.NativeCodeID arg0, ref torsafen.NativeDepthMarketData arg1)
        {
            throw new NotSupportedException();
        }
    }
}
