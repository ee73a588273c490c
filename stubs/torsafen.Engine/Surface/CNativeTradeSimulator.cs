// Stand-in for the native engine behind CNativeTradeSimulator (the C++ half of torsafen is not here): the members
// the client calls (039 Service/TradeSimulatorService.cs). Simulated accounts live in memory: registering opens an
// account with no capital, deposits and withdrawals move its balance and are summed for the trading day, fills are
// kept per account and charge their commission, settling starts a new day from the balance; settle/reset/unregister/
// import/export answer at once with progress 100. Rates come from market.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace torsafen
{
    partial class CNativeTradeSimulator
    {
        private class SimAccount
        {
            public NativeTradeAccountID Id;
            public double Balance;
            /// <summary>The balance at the last settlement, and the deposits and withdrawals since.</summary>
            public double PreBalance, Deposit, Withdraw;
            public List<FutureBiz.Trade> Fills = new List<FutureBiz.Trade>();
        }

        private const string C_DATAFILE = "TradeSimulator.txt";
        private INativeTradeSimulatorSpi spi;
        private readonly Dictionary<string, SimAccount> accounts = new Dictionary<string, SimAccount>();

        public void registerDataSpi(INativeTradeSimulatorSpi dataSpi)
        {
            spi = dataSpi;
        }

        public void release()
        {
            spi = null;
        }

        private Capital capital(SimAccount acc)
        {
            double commission = acc.Fills.Sum(t => t.commissionCharge);
            return new Capital
            {
                tradeAcccount = acc.Id, balance = acc.Balance, available = acc.Balance, commission = commission, preBalance = acc.PreBalance, deposit = acc.Deposit, withdraw = acc.Withdraw,
                tradingDay = StandInEngine.TradingDay(),
            };
        }

        private NativeError find(NativeTradeAccountID account, out SimAccount acc)
        {
            if (account != null && accounts.TryGetValue(account.tradeId, out acc))
                return new NativeError();
            acc = null;
            return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT, "模拟账户不存在");
        }

        public NativeError registerAccount(string userCode, string pwd, string broker)
        {
            if (string.IsNullOrEmpty(userCode) || accounts.ContainsKey(userCode))
                return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT, "模拟账户已存在或账号为空");
            var acc = new SimAccount { Id = new NativeTradeAccountID(new NativeInterLoginId(userCode, userCode.GetHashCode()), userCode, broker, userCode.GetHashCode(), NativeMarketType.CHNFutureMarket) };
            accounts[userCode] = acc;
            spi?.onTradingAccount(capital(acc));
            return new NativeError();
        }

        public NativeError unregisterAccount(NativeTradeAccountID account, int requestId)
        {
            SimAccount acc;
            NativeError error = find(account, out acc);
            if (error.Succcess)
                accounts.Remove(account.tradeId);
            spi?.onRspUnregisterAccount(account, error, 100, requestId);
            return error;
        }

        public NativeError deposit(NativeTradeAccountID account, double amount)
        {
            return withdraw(account, -amount);
        }

        public NativeError withdraw(NativeTradeAccountID account, double amount)
        {
            SimAccount acc;
            NativeError error = find(account, out acc);
            if (!error.Succcess)
                return error;
            if (acc.Balance - amount < 0)
                return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT, "可用资金不足");
            acc.Balance -= amount;
            if (amount > 0)
                acc.Withdraw += amount;
            else
                acc.Deposit -= amount;
            spi?.onTradingAccount(capital(acc));
            return error;
        }

        /// <summary>The fill is kept on its account, its commission comes off the balance; fill and capital are reported.</summary>
        public NativeError fill(FutureBiz.Trade data)
        {
            SimAccount acc;
            NativeError error = find(data?.tradeAcc, out acc);
            if (!error.Succcess)
            {
                spi?.onRspFillError(error);
                return error;
            }
            acc.Fills.Add(data);
            acc.Balance -= data.commissionCharge;
            spi?.onFillUpdate(data);
            spi?.onTradingAccount(capital(acc));
            return error;
        }

        public NativeError settle(NativeTradeAccountID account, int beginDay, int requestId)
        {
            SimAccount acc;
            NativeError error = find(account, out acc);
            if (error.Succcess)
            {
                acc.PreBalance = acc.Balance;
                acc.Deposit = acc.Withdraw = 0;
                spi?.onSettleAccount(new List<NativeTradeAccountID> { acc.Id });
                spi?.onTradingAccount(capital(acc));
            }
            spi?.onRspSettle(account, error, 100, requestId);
            return error;
        }

        public NativeError reset(NativeTradeAccountID account, int requestId)
        {
            SimAccount acc;
            NativeError error = find(account, out acc);
            if (error.Succcess)
            {
                acc.Balance = acc.PreBalance = acc.Deposit = acc.Withdraw = 0;
                acc.Fills.Clear();
                spi?.onTradingAccount(capital(acc));
            }
            spi?.onRspReset(account, error, 100, requestId);
            return error;
        }

        /// <summary>Writes each account as a line: trade id, broker, balance.</summary>
        public NativeError exportData(string dir, int requestId)
        {
            NativeError error = new NativeError();
            try
            {
                File.WriteAllLines(Path.Combine(dir, C_DATAFILE), accounts.Values.Select(a => string.Join(",", a.Id.tradeId, a.Id.userName, a.Balance.ToString(CultureInfo.InvariantCulture))));
            }
            catch (Exception ex)
            {
                error = new NativeError(NativeErrCode.EN_UNKNOWN, ex.Message);
            }
            spi?.onExportData(error, 100, requestId);
            return error;
        }

        /// <summary>Reads the lines exportData wrote; accounts not yet registered are registered, balances are taken over.</summary>
        public NativeError importData(string dir, int requestId)
        {
            NativeError error = new NativeError();
            try
            {
                foreach (string[] row in File.ReadAllLines(Path.Combine(dir, C_DATAFILE)).Where(l => l.Length > 0).Select(l => l.Split(',')))
                {
                    if (!accounts.ContainsKey(row[0]))
                        registerAccount(row[0], string.Empty, row[1]);
                    accounts[row[0]].Balance = double.Parse(row[2], CultureInfo.InvariantCulture);
                    spi?.onTradingAccount(capital(accounts[row[0]]));
                }
            }
            catch (Exception ex)
            {
                error = new NativeError(NativeErrCode.EN_UNKNOWN, ex.Message);
            }
            spi?.onImportData(error, 100, requestId);
            return error;
        }

        /// <summary>The simulator charges no commission: every contract of market.xml with zero fees.</summary>
        public NativeError getCommissionRate(ref List<NativeCommissionRate> rates)
        {
            rates.AddRange(StandInEngine.Contracts.Select(c => new NativeCommissionRate { codeId = c.CodeId, detail = new NativeCommissionRateDetail() }));
            return new NativeError();
        }

        /// <summary>The margin rate of every contract of market.xml, the same long and short.</summary>
        public NativeError getMarginRate(ref List<NativeMarginRate> rates)
        {
            rates.AddRange(StandInEngine.Contracts.Select(c => new NativeMarginRate { codeId = c.CodeId, detail = new NativeMarginRateDetail { longMargin = c.Margin, shortMargin = c.Margin } }));
            return new NativeError();
        }
    }
}
