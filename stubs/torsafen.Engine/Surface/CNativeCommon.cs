// Stand-in for the native engine behind CNativeCommon (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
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
        public System.Collections.Generic.IEnumerable<torsafen.NativeCommissionRate> getClassifiedCommissionRates(torsafen.NativeCategory arg0)
        {
            return new List<NativeCommissionRate>();
        }

        public System.Collections.Generic.IEnumerable<torsafen.NativeMarginRate> getClassifiedMarginRates(torsafen.NativeCategory arg0)
        {
            return new List<NativeMarginRate>();
        }

        public System.Collections.Generic.IEnumerable<torsafen.NativeCommissionRate> getProductCommissionRates(torsafen.NativeCategory arg0)
        {
            return new List<NativeCommissionRate>();
        }

        // The futures of market.xml with their margin ratio, the same for long and short.
        public System.Collections.Generic.IEnumerable<torsafen.NativeMarginRate> getProductMarginRates(torsafen.NativeCategory arg0)
        {
            if (arg0 != NativeCategory.CategoryFutures)
                return new List<NativeMarginRate>();
            return StandInEngine.Contracts.Select(c => new NativeMarginRate { codeId = c.CodeId, detail = new NativeMarginRateDetail { modelType = FeeModelType.Ratio, longMargin = c.Margin, shortMargin = c.Margin } }).ToList();
        }

        public int getRequestID()
        {
            return Module1.GetRequestID();
        }

        public int OptionsComplex(double arg0, double arg1, double arg2, double arg3, double arg4, int arg5, int arg6, double arg7, torsafen.NativeOptionType arg8, torsafen.NativeOptionStyle arg9, ref double arg10, ref double arg11, ref double arg12, ref double arg13, ref double arg14, ref double arg15)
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
        public void reqSystemEvent(torsafen.NativeSystemEventType arg0, int arg1, int arg2, long arg3)
        {
            var spi = systemEventSpi;
            if (spi != null)
            {
                System.Threading.Tasks.Task.Run(() => spi.OnEvent(arg1, arg0, new NativeError()));
            }
        }

        // The stand-in raises no system events of its own (only answers requests), so there is nothing for
        // the market privilege or the mask to filter.
        public void setSystemEventMarketPrivilege(int arg0)
        {
        }

        public void setSystemEventMaskType(int arg0)
        {
        }

        public NativeError syncSystemTime(string arg0)
        {
            throw new NotSupportedException();
        }
    }
}
