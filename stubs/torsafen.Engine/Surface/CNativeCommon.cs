// Stand-in for the native engine behind CNativeCommon (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeCommon
    {
        public string GetBase64Encode(string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        // The simulated account charges no commission and knows no stocks: no rates.
        public System.Collections.Generic.IEnumerable<torsafen.NativeCommissionRate> getClassifiedCommissionRates(torsafen.NativeCategory category)
        {
            return new List<NativeCommissionRate>();
        }

        public System.Collections.Generic.IEnumerable<torsafen.NativeMarginRate> getClassifiedMarginRates(torsafen.NativeCategory category)
        {
            return new List<NativeMarginRate>();
        }

        public System.Collections.Generic.IEnumerable<torsafen.NativeCommissionRate> getProductCommissionRates(torsafen.NativeCategory category)
        {
            return new List<NativeCommissionRate>();
        }

        // The futures of market.xml with their margin ratio, the same for long and short.
        public System.Collections.Generic.IEnumerable<torsafen.NativeMarginRate> getProductMarginRates(torsafen.NativeCategory category)
        {
            if (category != NativeCategory.CategoryFutures)
                return new List<NativeMarginRate>();
            return StandInEngine.Contracts.Select(c => new NativeMarginRate { codeId = c.CodeId, detail = new NativeMarginRateDetail { modelType = FeeModelType.Ratio, longMargin = c.Margin, shortMargin = c.Margin } }).ToList();
        }

        public int getRequestID()
        {
            return Module1.GetRequestID();
        }

        public int OptionsComplex(double assetType, double validDays, double strikePrice, double targetPrice, double volatility, int reserve, int reserve1, double innerVol, torsafen.NativeOptionType opType, torsafen.NativeOptionStyle opStyle, ref double averagePrice, ref double delta, ref double gamma, ref double vega, ref double theta, ref double rho)
        {
            throw new NotSupportedException();
        }

        public void registerSystemEventSpi(CNativeSystemEventSpi spi)
        {
            systemEventSpi = spi;
        }

        private CNativeSystemEventSpi systemEventSpi;

        // The stand-in has nothing to update or reset: every requested event succeeds at once, answered
        // after the call returns (as the engine's own thread would).
        public void reqSystemEvent(torsafen.NativeSystemEventType systemEventType, int id, int tryTimes, long intervalMillSecs)
        {
            var spi = systemEventSpi;
            if (spi != null)
            {
                System.Threading.Tasks.Task.Run(() => spi.OnEvent(id, systemEventType, new NativeError()));
            }
        }

        // The stand-in raises no system events of its own (only answers requests), so there is nothing for
        // the market privilege or the mask to filter.
        public void setSystemEventMarketPrivilege(int privilege)
        {
        }

        public void setSystemEventMaskType(int maskType)
        {
        }

        public NativeError syncSystemTime(string updateTimeServer)
        {
            throw new NotSupportedException();
        }
    }
}
