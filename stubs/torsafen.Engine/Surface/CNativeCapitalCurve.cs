// Stand-in for the native engine behind CNativeCapitalCurve (the C++ half of torsafen is not here): the members
// the client calls. The data sources (trade solutions, trade units)
// all trade the one simulated account, so the curve is that account's capital after each of its fills
// (starting capital plus closed profit; the starting capital now when it has none yet), sent again after
// every new fill while a source is held.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeCapitalCurve
    {
        private static readonly List<CNativeCapitalCurve> s_curves = new List<CNativeCapitalCurve>();
        private readonly HashSet<int> m_sources = new HashSet<int>();
        private CNativeCapitalCurveSpi m_spi;

        public void addDataSource(System.Collections.Generic.List<int> sourceIdList)
        {
            lock (s_curves)
            {
                m_sources.UnionWith(sourceIdList);
                if (!s_curves.Contains(this))
                    s_curves.Add(this);
            }
            Send();
        }

        public void delDataSource(System.Collections.Generic.List<int> sourceIdList)
        {
            lock (s_curves)
            {
                m_sources.ExceptWith(sourceIdList);
                if (m_sources.Count > 0 || !s_curves.Remove(this))
                    return;
            }
            // No source left: no account to draw.
            m_spi?.clear();
        }

        public void RegisterSpi(object spi)
        {
            m_spi = spi as CNativeCapitalCurveSpi;
        }

        /// <summary>A fill of the simulated account: every curve with a source gets the account's curve again.</summary>
        internal static void OnFill()
        {
            List<CNativeCapitalCurve> curves;
            lock (s_curves)
                curves = s_curves.ToList();
            curves.ForEach(c => c.Send());
        }

        private void wwk()
        {
            lock (s_curves)
                s_curves.Remove(this);
            m_spi = null;
        }

        private void Send()
        {
            var spi = m_spi;
            if (spi == null)
                return;
            double capital = StandInEngine.Num(StandInEngine.Account, "capital");
            List<NativeCapitalCurveData> points;
            lock (StandInEngine.Fills)
                points = StandInEngine.Fills.Select(f => new NativeCapitalCurveData { time = new DateTimeOffset(f.Key.tradeTime).ToUnixTimeMilliseconds(), capital = capital + f.Value }).ToList();
            if (points.Count == 0)
                points.Add(new NativeCapitalCurveData { time = DateTimeOffset.Now.ToUnixTimeMilliseconds(), capital = capital });
            var account = StandInEngine.InvestorAccount();
            // Highest and lowest capital, the largest fall from a high, and the fall from the last high to now.
            // The period statistics are not computed (left at zero).
            var target = new NativeCapitalCurveTarget { accountID = account, totalProfit = points.Last().capital - capital, periodDay = new NativePeriodStatData(), periodWeek = new NativePeriodStatData(), periodMonth = new NativePeriodStatData() };
            NativeCapitalCurveData high = points[0], low = points[0], curLow = points[0];
            foreach (var p in points)
            {
                if (p.capital > high.capital)
                    high = curLow = p;
                if (p.capital < low.capital)
                    low = p;
                if (p.capital < curLow.capital)
                    curLow = p;
                if (high.capital - p.capital > target.maxRetracement)
                {
                    target.maxRetracement = high.capital - p.capital;
                    target.maxRetracementTime = p.time;
                }
            }
            target.maxHighPoint = high.capital;
            target.maxHighPointTime = high.time;
            target.maxLowPoint = low.capital;
            target.maxLowPointTime = low.time;
            target.curHighPoint = high.capital;
            target.curHighPointTime = high.time;
            target.curLowPoint = curLow.capital;
            target.curLowPointTime = curLow.time;
            target.curRetracement = high.capital - points.Last().capital;
            spi.OnData(new Dictionary<NativeInvestorAccountID, List<NativeCapitalCurveData>> { { account, points } }, new List<NativeCapitalCurveTarget> { target });
        }
    }
}
