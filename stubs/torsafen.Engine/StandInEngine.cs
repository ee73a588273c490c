// Stand-in for the native engine of torsafen (the C++ half is not here): the state the wrappers share.
// Settings and data are read from the torsafen.Engine folder beside torsafen.dll (copied there from
// stubs/torsafen.Engine/data): users.xml (the sign-in user and the one simulated trade account),
// market.xml (quote channel and contracts), ticks.csv and bars_<code>.csv. Every address in them is on
// this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torsafen
{
    internal static class StandInEngine
    {
        internal static readonly string DataDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInEngine).Assembly.CodeBase).LocalPath), "torsafen.Engine");

        private static XElement users;
        private static XElement market;
        private static List<Contract> contracts;

        internal static XElement Users { get { return users ?? (users = XElement.Load(Path.Combine(DataDir, "users.xml"))); } }
        internal static XElement Market { get { return market ?? (market = XElement.Load(Path.Combine(DataDir, "market.xml"))); } }
        internal static XElement Account { get { return Users.Element("account"); } }

        /// <summary>Every fill of the simulated account, with the account's closed profit after it.</summary>
        internal static readonly List<KeyValuePair<FutureBiz.Trade, double>> Fills = new List<KeyValuePair<FutureBiz.Trade, double>>();

        internal static double Num(XElement e, string name)
        {
            return double.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
        }

        /// <summary>A contract of market.xml with its tick rows; Last is the quote most recently pushed.</summary>
        internal class Contract
        {
            public NativeCodeID CodeId;
            public string Name;
            public double MinMove;
            public double Multiplier;
            public double Margin;
            public double UpperLimit;
            public double LowerLimit;
            /// <summary>An option's or index's underlying ("code.exchange"), an option's call/put, strike and expiry.</summary>
            public string Target;
            public NativeOptionType OptionType;
            public double Strike;
            public DateTime Expire;
            /// <summary>The variety's code and name: by default the code's letters and the name without its digits.</summary>
            public string Variety, VarietyName;
            /// <summary>Normal, or FCT888 for a main continuous contract, which quotes as its target (the main contract) does.</summary>
            public NativeFutureCodeType CodeType;
            public List<string[]> Ticks = new List<string[]>();
            public int Next;
            public NativeTickDeepLevel Last;
        }

        internal static List<Contract> Contracts
        {
            get
            {
                if (contracts == null)
                {
                    var rows = File.ReadAllLines(Path.Combine(DataDir, "ticks.csv")).Where(l => l.Length > 0).Select(l => l.Split(',')).ToList();
                    contracts = Market.Elements("contract").Select(e => new Contract
                    {
                        CodeId = new NativeCodeID((string)e.Attribute("code"), (NativeExchange)Enum.Parse(typeof(NativeExchange), (string)e.Attribute("exch")), (long)Num(e, "id"))
                        {
                            category = e.Attribute("category") == null ? NativeCategory.CategoryFutures : (NativeCategory)Enum.Parse(typeof(NativeCategory), (string)e.Attribute("category")),
                        },
                        Name = (string)e.Attribute("name"),
                        MinMove = Num(e, "minMove"),
                        Multiplier = Num(e, "multiplier"),
                        Margin = Num(e, "margin"),
                        UpperLimit = e.Attribute("upperLimit") == null ? double.NaN : Num(e, "upperLimit"),
                        LowerLimit = e.Attribute("lowerLimit") == null ? double.NaN : Num(e, "lowerLimit"),
                        Target = (string)e.Attribute("target"),
                        OptionType = e.Attribute("option") == null ? NativeOptionType.OT_Unknown : (NativeOptionType)Enum.Parse(typeof(NativeOptionType), "OT_" + (string)e.Attribute("option")),
                        Strike = e.Attribute("strike") == null ? 0 : Num(e, "strike"),
                        Expire = e.Attribute("expire") == null ? DateTime.MinValue : DateTime.ParseExact((string)e.Attribute("expire"), "yyyyMMdd", CultureInfo.InvariantCulture),
                        Variety = (string)e.Attribute("variety") ?? ((string)e.Attribute("code")).TrimEnd("0123456789".ToCharArray()),
                        VarietyName = (string)e.Attribute("varietyName") ?? ((string)e.Attribute("name")).TrimEnd("0123456789".ToCharArray()).Trim(),
                        CodeType = e.Attribute("codeType") == null ? NativeFutureCodeType.FCTNormal : (NativeFutureCodeType)Enum.Parse(typeof(NativeFutureCodeType), (string)e.Attribute("codeType")),
                    }).ToList();
                    foreach (var c in contracts)
                        c.Ticks = rows.Where(r => r[0] == QuotedAs(c)).ToList();
                }
                return contracts;
            }
        }

        /// <summary>The code whose ticks and bars a contract has: a main continuous contract's or a TB指数 index's target's, else its own.</summary>
        internal static string QuotedAs(Contract c)
        {
            return c.CodeType == NativeFutureCodeType.FCT888 || c.CodeId.exch == NativeExchange.TB指数 ? c.Target.Split('.')[0] : c.CodeId.code;
        }

        internal static Contract Find(NativeCodeID codeId)
        {
            return Contracts.FirstOrDefault(c => c.CodeId.id == codeId.id || (codeId.id == 0 && c.CodeId.code == codeId.code));
        }

        /// <summary>Raised with each contract's new price after a tick is pushed.</summary>
        internal static event Action<Contract, double> Ticked;

        /// <summary>
        /// Moves the contract to its next tick row (the rows repeat) and returns it as a quote; open, high,
        /// low, total volume, turnover and average price run over the ticks pushed so far.
        /// </summary>
        internal static NativeTickDeepLevel NextTick(Contract c)
        {
            NativeTickDeepLevel tick;
            lock (c)
            {
                string[] row = c.Ticks[c.Next++ % c.Ticks.Count];
                double last = double.Parse(row[1], CultureInfo.InvariantCulture);
                long vol = long.Parse(row[4]);
                var prev = c.Last;
                c.Last = new NativeTickDeepLevel
                {
                    id = c.CodeId.id,
                    status = 4,
                    last = last,
                    open = prev == null ? last : prev.open,
                    high = prev == null ? last : Math.Max(prev.high, last),
                    low = prev == null ? last : Math.Min(prev.low, last),
                    preClosePrice = prev == null ? last : prev.preClosePrice,
                    upperLimit = c.UpperLimit,
                    lowerLimit = c.LowerLimit,
                    tickVol = vol,
                    totalVol = (prev == null ? 0 : prev.totalVol) + vol,
                    totalTurnOver = (prev == null ? 0 : prev.totalTurnOver) + last * vol * c.Multiplier,
                    time = Module1.GetAuthenServerTime(),
                    bidAsks = new List<NativeBidAsk> { new NativeBidAsk { bid = double.Parse(row[2], CultureInfo.InvariantCulture), ask = double.Parse(row[3], CultureInfo.InvariantCulture), bidVol = 10, askVol = 10 } },
                };
                c.Last.tickChg = last - c.Last.preClosePrice;
                c.Last.avgPrice = c.Last.totalVol == 0 ? last : c.Last.totalTurnOver / c.Last.totalVol / c.Multiplier;
                tick = c.Last;
            }
            Ticked?.Invoke(c, tick.last);
            return tick;
        }

        /// <summary>The quote the contract stands at: the last one pushed, or its first tick row.</summary>
        internal static NativeTickDeepLevel Quote(Contract c)
        {
            return c.Last ?? NextTick(c);
        }

        /// <summary>
        /// One-minute bars of bars_&lt;code&gt;.csv (time yyyyMMddHHmm of this machine's clock, open, high, low, close,
        /// volume); a bar's Time is handed out as Unix milliseconds, as the client reads it.
        /// </summary>
        internal static List<NativeKLineData> Bars(NativeCodeID codeId)
        {
            string file = Path.Combine(DataDir, "bars_" + codeId.code + ".csv");
            var c = Find(codeId);
            if (!File.Exists(file) && c != null)
                file = Path.Combine(DataDir, "bars_" + QuotedAs(c) + ".csv");
            if (!File.Exists(file))
                return new List<NativeKLineData>();
            return File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => l.Split(',')).Select(r => new NativeKLineData
            {
                Time = new DateTimeOffset(DateTime.ParseExact(r[0], "yyyyMMddHHmm", CultureInfo.InvariantCulture)).ToUnixTimeMilliseconds(),
                OpenPrice = double.Parse(r[1], CultureInfo.InvariantCulture),
                HighPrice = double.Parse(r[2], CultureInfo.InvariantCulture),
                LowPrice = double.Parse(r[3], CultureInfo.InvariantCulture),
                ClosePrice = double.Parse(r[4], CultureInfo.InvariantCulture),
                Vol = long.Parse(r[5]),
            }).ToList();
        }

        /// <summary>Writes the contract's bars back to bars_&lt;code&gt;.csv, in time order, as Bars reads them.</summary>
        internal static void SaveBars(NativeCodeID codeId, IEnumerable<NativeKLineData> bars)
        {
            File.WriteAllLines(Path.Combine(DataDir, "bars_" + codeId.code + ".csv"), bars.OrderBy(b => b.Time).Select(b => string.Join(",",
                DateTimeOffset.FromUnixTimeMilliseconds(b.Time).LocalDateTime.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture),
                b.OpenPrice.ToString(CultureInfo.InvariantCulture), b.HighPrice.ToString(CultureInfo.InvariantCulture), b.LowPrice.ToString(CultureInfo.InvariantCulture),
                b.ClosePrice.ToString(CultureInfo.InvariantCulture), b.Vol.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>Today's trading day (yyyyMMdd), or the next one on a day without trading.</summary>
        internal static int TradingDay()
        {
            var periods = new List<NativeUtcTimePeriod>();
            using (var tradeTime = new CNativeTradeTime(Contracts[0].CodeId.id))
                tradeTime.GetCanTradePeriods(DateTimeOffset.Now.ToUnixTimeMilliseconds(), ref periods, NativeTrdDayDirction.DR_FORWARD);
            return int.Parse(DateTimeOffset.FromUnixTimeMilliseconds(periods[0].begin).LocalDateTime.ToString("yyyyMMdd"));
        }

        /// <summary>The simulated account's password and trade password as the client last saved them.</summary>
        internal static string SavedPassword, SavedPin;

        /// <summary>The simulated trade account of users.xml as the account lists report it.</summary>
        internal static List<TradeUser> TradeUsers(NativeAccountStatus status)
        {
            var a = Account;
            string tradeId = (string)a.Attribute("tradeId");
            return new List<TradeUser>
            {
                new TradeUser
                {
                    accountIndex = LoginId, logInUser = tradeId, investor = tradeId, broker = (string)a.Attribute("broker"),
                    ComdId = (string)a.Attribute("broker"), AccName = (string)a.Attribute("brokerName"), tradeChannelId = (string)a.Attribute("broker"),
                    tradeServerAddr = (string)a.Attribute("channel"), psw = SavedPassword, pin = SavedPin, enable = true, status = status, marketType = NativeMarketType.CHNFutureMarket,
                }
            };
        }

        /// <summary>The simulated account of users.xml as an investor account, as the trade center lists it.</summary>
        internal static NativeInvestorAccountID InvestorAccount()
        {
            var user = TradeUsers(NativeAccountStatus.AS_INIT)[0];
            return new NativeInvestorAccountID { index = 1, AccountIndex = user.accountIndex.hashCode, BrokerCode = new NativeBrokerCode { id = uint.Parse(user.broker), name = user.AccName }, UserName = user.investor, UserCode = user.investor, MarketType = user.marketType };
        }

        internal static NativeInterLoginId LoginId
        {
            get
            {
                string tradeId = (string)Account.Attribute("tradeId");
                return new NativeInterLoginId(tradeId, tradeId.GetHashCode());
            }
        }
    }
}
