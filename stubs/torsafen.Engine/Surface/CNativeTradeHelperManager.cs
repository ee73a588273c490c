// Stand-in for the native engine behind CNativeTradeHelperManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeHelperManager
    {
        // 037_ZenleTecServices/src/TradeHelperService.cs:28
        public bool closeMonitor(torsafen.NativeTradeHelperSettingsType arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:39
        public bool setSettings(torsafen.NativeTradeHelperSettings arg0, torsafen.NativeTradeHelperSettingsType arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:23
        public bool startMonitor(torsafen.NativeTradeHelperSettingsType arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:34
        public void tradingDayReset()
        {
            throw new NotSupportedException();
        }
    }
}
