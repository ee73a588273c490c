// Stand-in for the native engine behind CNativeTradeHelperManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member. The trade helper keeps each order side's settings and
// whether its monitor runs; the simulated account fills every order as it is accepted, so the monitor finds no
// unfilled order to cancel or send again.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeHelperManager
    {
        private readonly Dictionary<NativeTradeHelperSettingsType, NativeTradeHelperSettings> settings = new Dictionary<NativeTradeHelperSettingsType, NativeTradeHelperSettings>();
        private readonly HashSet<NativeTradeHelperSettingsType> running = new HashSet<NativeTradeHelperSettingsType>();

        // 037_ZenleTecServices/src/TradeHelperService.cs:28
        public bool closeMonitor(torsafen.NativeTradeHelperSettingsType arg0)
        {
            lock (settings)
                running.Remove(arg0);
            return true;
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:39
        public bool setSettings(torsafen.NativeTradeHelperSettings arg0, torsafen.NativeTradeHelperSettingsType arg1)
        {
            if (arg0 == null)
                return false;
            lock (settings)
                settings[arg1] = arg0;
            return true;
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:23
        public bool startMonitor(torsafen.NativeTradeHelperSettingsType arg0)
        {
            // A side starts only once its settings were given.
            lock (settings)
            {
                if (!settings.ContainsKey(arg0))
                    return false;
                running.Add(arg0);
                return true;
            }
        }

        // 037_ZenleTecServices/src/TradeHelperService.cs:34
        public void tradingDayReset()
        {
        }
    }
}
