// Stand-in for the native engine behind CNativePerformReport (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace torsafen
{
    partial class CNativePerformReport
    {
        // The stand-in report: the fills of the simulated account (with the closed profit after each),
        // or, for a merged report, those of its child reports once calcReport has run. Its capital (net values,
        // profit rates) is the setting's maximum invested capital (最大投入资金, dMaxCash).
        private List<KeyValuePair<FutureBiz.Trade, double>> m_fills;
        private readonly List<CNativePerformReport> m_children;
        private readonly NativeCalcSetting m_setting;
        private NativeCodeID m_benchCodeId;

        internal CNativePerformReport(NativeCalcSetting setting)
        {
            lock (StandInEngine.Fills)
                m_fills = StandInEngine.Fills.ToList();
            m_setting = setting;
        }

        public CNativePerformReport(List<CNativePerformReport> reports, NativeCalcSetting setting)
        {
            m_fills = new List<KeyValuePair<FutureBiz.Trade, double>>();
            m_children = reports;
            m_setting = setting;
        }

        private static long Ms(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        public void calcReport()
        {
            if (m_children != null)
                m_fills = m_children.SelectMany(r => r.m_fills).OrderBy(f => f.Key.tradeTime).ToList();
        }

        public torsafen.BeginEndTime getBeginEndTime()
        {
            return m_fills.Count == 0 ? new BeginEndTime(0, 0) : new BeginEndTime(Ms(m_fills.First().Key.tradeTime), Ms(m_fills.Last().Key.tradeTime));
        }

        public torsafen.NativeCodeID getBenchCodeID()
        {
            return m_benchCodeId;
        }

        public System.Collections.Generic.List<torsafen.NativeSysSetting> getSysSetting()
        {
            return new List<NativeSysSetting> { new NativeSysSetting { strName = "模拟账户", stCalcSetting = m_setting } };
        }

        public bool isEquityStyle()
        {
            return false;
        }

        public System.Collections.Generic.List<torsafen.NativeMultiNetValue> reqNetValues()
        {
            double capital = m_setting.dMaxCash;
            return new List<NativeMultiNetValue>
            {
                new NativeMultiNetValue { type = NativeNetValueType.Alpha, values = m_fills.Select(f => new NativeNetValue { dTime = Ms(f.Key.tradeTime), dNetValue = (capital + f.Value) / capital }).ToList() }
            };
        }

        // Both callers give the folder the user chose: the fills go to trades.csv in it.
        public torsafen.NativeError saveCsv(string path)
        {
            path = Path.Combine(path, "trades.csv");
            var lines = new List<string> { "时间,合约,买卖,开平,成交价,数量,平仓盈亏" };
            lines.AddRange(m_fills.Select(f => string.Join(",", f.Key.tradeTime.ToString("yyyy-MM-dd HH:mm:ss"), f.Key.codeId.code, f.Key.direct, f.Key.psType,
                f.Key.tradePrice.ToString(CultureInfo.InvariantCulture), f.Key.tradeVolume, f.Value.ToString(CultureInfo.InvariantCulture))));
            File.WriteAllLines(path, lines, System.Text.Encoding.UTF8);
            return new NativeError();
        }

        public torsafen.NativeError saveTradeReview(string path)
        {
            return saveCsv(path);
        }

        public void setBenchCodeID(torsafen.NativeCodeID codeId)
        {
            m_benchCodeId = codeId;
        }

        // The closing fills (those that closed lots, as the account's positions went from the first fill on) with the
        // profit each made: the change of the account's closed profit at that fill.
        private List<KeyValuePair<FutureBiz.Trade, double>> ClosedTrades()
        {
            var trades = new List<KeyValuePair<FutureBiz.Trade, double>>();
            var held = new Dictionary<long, long[]>();
            double last = 0;
            foreach (var f in m_fills)
            {
                long[] side;
                if (!held.TryGetValue(f.Key.codeId.id, out side))
                    held[f.Key.codeId.id] = side = new long[2];
                // As the trade center fills: a buy covers short (side[1]) and opens long (side[0]), a sell the reverse.
                int opened = f.Key.direct == FutureBiz.Direct.Buy ? 0 : 1;
                long cover = f.Key.psType.IsOpen() ? 0 : Math.Min(side[1 - opened], f.Key.tradeVolume);
                side[1 - opened] -= cover;
                if (f.Key.psType.IsOpen() || f.Key.psType == FutureBiz.PositionType.CoverAutoOpenClose)
                    side[opened] += f.Key.tradeVolume - cover;
                if (cover > 0)
                    trades.Add(new KeyValuePair<FutureBiz.Trade, double>(f.Key, f.Value - last));
                last = f.Value;
            }
            return trades;
        }

        public torsafen.NativeSummary getSummary()
        {
            double capital = m_setting.dMaxCash;
            var trades = ClosedTrades();
            // A long trade is closed by a sell, a short one by a buy.
            var longs = trades.Where(t => t.Key.direct == FutureBiz.Direct.Sell).ToList();
            var shorts = trades.Where(t => t.Key.direct == FutureBiz.Direct.Buy).ToList();
            var summary = new NativeSummary();
            summary.nTradeCount = trades.Count;
            summary.nLongTradeCount = longs.Count;
            summary.nShortTradeCount = shorts.Count;
            summary.nGainTradeCount = trades.Count(t => t.Value > 0);
            summary.nLossTradeCount = trades.Count(t => t.Value < 0);
            // The longest runs of winning and of losing trades in a row (a trade that made nothing ends both).
            int gains = 0, losses = 0;
            foreach (var t in trades)
            {
                gains = t.Value > 0 ? gains + 1 : 0;
                losses = t.Value < 0 ? losses + 1 : 0;
                summary.nMaxConsGainCount = Math.Max(summary.nMaxConsGainCount, gains);
                summary.nMaxConsLossCount = Math.Max(summary.nMaxConsLossCount, losses);
            }
            summary.dTotalGain = trades.Where(t => t.Value > 0).Sum(t => t.Value);
            summary.dTotalLoss = trades.Where(t => t.Value < 0).Sum(t => t.Value);
            summary.dNetProfit = m_fills.Count == 0 ? 0 : m_fills.Last().Value;
            summary.dWinRate = trades.Count == 0 ? 0 : (double)summary.nGainTradeCount / trades.Count;
            summary.dLongWinRate = longs.Count == 0 ? 0 : (double)longs.Count(t => t.Value > 0) / longs.Count;
            summary.dShortWinRate = shorts.Count == 0 ? 0 : (double)shorts.Count(t => t.Value > 0) / shorts.Count;
            summary.dAvgProfit = trades.Count == 0 ? 0 : (summary.dTotalGain + summary.dTotalLoss) / trades.Count;
            summary.dNetValue = capital == 0 ? 0 : (capital + summary.dNetProfit) / capital;
            // Retracement of the closed profit curve: the largest fall from a peak.
            double peak = 0;
            foreach (var f in m_fills)
            {
                peak = Math.Max(peak, f.Value);
                if (peak - f.Value > summary.dMaxRetracement)
                {
                    summary.dMaxRetracement = peak - f.Value;
                    summary.nMaxRetracementTime = Ms(f.Key.tradeTime);
                }
            }
            summary.dRevenueRiskRatio = summary.dMaxRetracement == 0 ? 0 : summary.dNetProfit / summary.dMaxRetracement;
            return summary;
        }

        public System.Collections.Generic.List<torsafen.NativeProfitCurve> getProfitCurve()
        {
            double capital = m_setting.dMaxCash;
            return m_fills.Select((f, i) => new NativeProfitCurve
            {
                nBarIndex = i,
                nTime = Ms(f.Key.tradeTime),
                dNetValue = capital == 0 ? 0 : (capital + f.Value) / capital,
                dTotalProfit = f.Value,
                dTotalProfitRate = capital == 0 ? 0 : f.Value / capital,
            }).ToList();
        }

        // The closed profit curve's bars beginBar to endBar (-1: the first, the last), read from its first bar on:
        // the figures the caller shows (the annual ones stay 0).
        public torsafen.NativeRegionalReport getRegionalReport(int beginBar, int endBar)
        {
            int begin = Math.Max(beginBar, 0);
            var fills = m_fills.Skip(begin).Take((endBar < 0 ? m_fills.Count : endBar + 1) - begin).ToList();
            var report = new NativeRegionalReport
            {
                stOutLine = new NativePerformaceOutline(),
                stRelativePoint = new NativeRelativePoint(),
                stMaxDrawDown = new NativeMaxDrawDown(),
                stDayTermSummary = Terms(fills, t => t.Date),
                stWeekTermSummary = Terms(fills, t => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7))),
                stMonthTermSummary = Terms(fills, t => new DateTime(t.Year, t.Month, 1)),
            };
            if (fills.Count == 0)
                return report;
            var first = fills.First();
            var last = fills.Last();
            // The lowest and the highest closed profit, each at its latest bar.
            var low = fills.Aggregate((a, b) => b.Value <= a.Value ? b : a);
            var high = fills.Aggregate((a, b) => b.Value >= a.Value ? b : a);
            report.stOutLine.nBeginTime = Ms(first.Key.tradeTime);
            report.stOutLine.nEndTime = Ms(last.Key.tradeTime);
            report.stOutLine.dTotalYield = last.Value - first.Value;
            report.stOutLine.dCurrentDrawDown = high.Value - last.Value;
            report.stRelativePoint.dRelativeLowPoint = low.Value;
            report.stRelativePoint.dRelativeLowPointDiff = last.Value - low.Value;
            report.stRelativePoint.nLowTime = Ms(low.Key.tradeTime);
            report.stRelativePoint.dRelativeHighPoint = high.Value;
            report.stRelativePoint.dRelativeHighPointDiff = last.Value - high.Value;
            report.stRelativePoint.nHighTime = Ms(high.Key.tradeTime);
            // The largest fall from a peak (where it was first reached), with the peak and the bottom it fell to.
            var peak = first;
            var drawDown = report.stMaxDrawDown;
            foreach (var f in fills)
            {
                if (f.Value > peak.Value)
                    peak = f;
                else if (peak.Value - f.Value > drawDown.dMaxDrawDown)
                {
                    drawDown.dMaxDrawDown = peak.Value - f.Value;
                    drawDown.nMaxDrawDownTime = drawDown.nLowTime = Ms(f.Key.tradeTime);
                    drawDown.dMaxDrawDownHighPoint = peak.Value;
                    drawDown.nHighTime = Ms(peak.Key.tradeTime);
                    drawDown.dMaxDrawDownLowPoint = f.Value;
                }
            }
            return report;
        }

        // The terms (days, weeks or months, as term names each fill's) of the fills: a term's profit is the closed
        // profit's change from the previous term's last fill (the first term's: from the first fill) to its own last
        // fill, a term's time that fill's; a term under the high point ends below the highest end before it.
        private static NativeTermSummary Terms(List<KeyValuePair<FutureBiz.Trade, double>> fills, Func<DateTime, DateTime> term)
        {
            var ends = fills.GroupBy(f => term(f.Key.tradeTime)).Select(g => g.Last()).ToList();
            var summary = new NativeTermSummary { nTermCount = ends.Count };
            if (ends.Count == 0)
                return summary;
            var profits = new List<KeyValuePair<long, double>>();
            double before = fills[0].Value, high = before;
            foreach (var end in ends)
            {
                profits.Add(new KeyValuePair<long, double>(Ms(end.Key.tradeTime), end.Value - before));
                before = end.Value;
                summary.nLastUnderHighPointCount = end.Value < high ? summary.nLastUnderHighPointCount + 1 : 0;
                summary.nMaxUnderHighPointCount = Math.Max(summary.nMaxUnderHighPointCount, summary.nLastUnderHighPointCount);
                high = Math.Max(high, end.Value);
            }
            var wins = profits.Where(p => p.Value > 0).OrderBy(p => -p.Value).ToList();
            var losses = profits.Where(p => p.Value < 0).OrderBy(p => p.Value).ToList();
            summary.nWinTradingCount = wins.Count;
            summary.dWinRate = (double)wins.Count / ends.Count;
            summary.dAvgYield = profits.Average(p => p.Value);
            if (wins.Count > 0)
            {
                summary.dAvgProfit = wins.Average(p => p.Value);
                summary.dMaxProfit = wins[0].Value;
                summary.nMaxProfitTime = wins[0].Key;
            }
            if (losses.Count > 0)
            {
                summary.dAvgLoss = losses.Average(p => p.Value);
                summary.dMaxLoss = losses[0].Value;
                summary.nMaxLossTime = losses[0].Key;
            }
            return summary;
        }

        // The stand-in computes no stage targets: the caller gets empty target info and no snapshots.
        public void getStrategyStageTargetInfo(torsafen.NativeStageSetting setting, torsafen.NativeStageTargetType targetType,
            ref torsafen.NativeStageTargetInfo targetInfo, ref System.Collections.Generic.List<torsafen.NativeStrategyTargetSnapshot> snapshots)
        {
            targetInfo = new NativeStageTargetInfo { targetName = new NativeTargetName[0], strategyValues = new List<NativeStrategyTargetValue>() };
            snapshots = new List<NativeStrategyTargetSnapshot>();
        }
    }
}
