/*
 * Forwards monitor start and stop, settings and trading-day reset for a helper setting type to the
 * native trade helper manager's shared instance, returning its success flags unchanged; the
 * service holds no state of its own.
 */
using torsafen;

namespace ZenleTec.Services
{
    public class TradeHelperService
    {
        public TradeHelperService()
        {
        }

        private static TradeHelperService m_Instance = new TradeHelperService();
        public static TradeHelperService Instance
        {
            get { return m_Instance; }
        }

        public bool StartMonitor(NativeTradeHelperSettingsType enType)
        {
            return CNativeTradeHelperManager.Instance.startMonitor(enType);
        }

        public bool CloseMonitor(NativeTradeHelperSettingsType enType)
        {
            return CNativeTradeHelperManager.Instance.closeMonitor(enType);
        }

        public void Reset()
        {
            // Unlike the other calls, the reset takes no setting type.
            CNativeTradeHelperManager.Instance.tradingDayReset();
        }

        public bool SetSettings(NativeTradeHelperSettings stSettings, NativeTradeHelperSettingsType enType)
        {
            return CNativeTradeHelperManager.Instance.setSettings(stSettings, enType);
        }
    }
}
