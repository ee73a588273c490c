// Stand-in for the native engine behind CNativeTradeSimulator (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeSimulator
    {
        // 039_DalnoTia/src/DalnoTia/Modules/Account/Service/TradeSimulatorService.cs:61
        public void registerDataSpi(object arg0)
        {
            throw new NotSupportedException();
        }

        // 039_DalnoTia/src/DalnoTia/Modules/Account/Service/TradeSimulatorService.cs:74
        public void release()
        {
            throw new NotSupportedException();
        }
    }
}
