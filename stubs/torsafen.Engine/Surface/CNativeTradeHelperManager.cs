// Stand-in for the native engine behind CNativeTradeHelperManager (the C++ half of torsafen is not here): the members
// the client calls. The trade helper keeps each order side's settings and
// whether its monitor runs; the simulated trade center asks it which of its resting orders a running side watches
// (Watching) and cancels and sends them again as the settings say.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeTradeHelperManager
    {
        private readonly Dictionary<NativeTradeHelperSettingsType, NativeTradeHelperSettings> settings = new Dictionary<NativeTradeHelperSettingsType, NativeTradeHelperSettings>();
        private readonly HashSet<NativeTradeHelperSettingsType> running = new HashSet<NativeTradeHelperSettingsType>();

        public bool closeMonitor(torsafen.NativeTradeHelperSettingsType settingsType)
        {
            lock (settings)
                running.Remove(settingsType);
            return true;
        }

        public bool setSettings(torsafen.NativeTradeHelperSettings helperSettings, torsafen.NativeTradeHelperSettingsType settingsType)
        {
            if (helperSettings == null)
                return false;
            lock (settings)
                settings[settingsType] = helperSettings;
            return true;
        }

        /// <summary>
        /// The settings of the running side (open or close, as the order opens) that watch the order: its source is a model's
        /// ("模式运行") or another's as the flags allow, its account is one of the side's, and, with the goods
        /// range on, its contract (or its variety, when filtered by category) is listed; null otherwise.
        /// </summary>
        internal NativeTradeHelperSettings Watching(FutureBiz.Order order, string variety, bool opens)
        {
            var type = opens ? NativeTradeHelperSettingsType.OPEN_ORDER : NativeTradeHelperSettingsType.CLOSE_ORDER;
            NativeTradeHelperSettings s;
            lock (settings)
                if (!running.Contains(type) || !settings.TryGetValue(type, out s))
                    return null;
            bool watched = (order.detail.orderSource == "模式运行" ? s.bMonitorModelFlag : s.bMonitorOtherFlag)
                && (s.vecTradeHelperAccount ?? new NativeTraderHelperAccount[0]).Any(a => a.InvestorAccountID?.UserCode == order.tradeAcc.tradeId)
                && (!s.bGoodsRangeFlag || (s.vecTradeHelperGoods ?? new NativeTraderHelperGoods[0]).Any(g => s.bProductFilterFlag
                    ? g.stICodeID.code.TrimEnd("0123456789".ToCharArray()) == variety : g.stICodeID.code == order.codeId.code));
            return watched ? s : null;
        }

        public bool startMonitor(torsafen.NativeTradeHelperSettingsType settingsType)
        {
            // A side starts only once its settings were given.
            lock (settings)
            {
                if (!settings.ContainsKey(settingsType))
                    return false;
                running.Add(settingsType);
                return true;
            }
        }

        public void tradingDayReset()
        {
        }
    }
}
