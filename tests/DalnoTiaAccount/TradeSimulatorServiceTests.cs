using System;
using System.IO;
using System.Linq;
using DalnoTia.Modules.Account.Service;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.DalnoTiaAccount
{
    public class TradeSimulatorServiceTests
    {
        private static NativeTradeAccountID Register(TradeSimulatorService service, string tradeId)
        {
            Assert.True(service.RegisterAccount(tradeId, "pwd", "9999").Succcess);
            service.Refresh();
            return service.BsCapitals.Single(c => c.TradeId == tradeId).GetTradeAccountID();
        }

        [Fact]
        public void RegisteredAccountShowsItsDeposit()
        {
            var service = new TradeSimulatorService();
            service.Init();
            var account = Register(service, "T039A");
            Assert.True(service.Deposit(account, 5000).Succcess);
            service.Refresh();
            Assert.Equal(5000, service.BsCapitals.Single(c => c.TradeId == "T039A").Balance);
        }

        [Fact]
        public void WithdrawBeyondBalanceIsRefused()
        {
            var service = new TradeSimulatorService();
            service.Init();
            var account = Register(service, "T039B");
            service.Deposit(account, 100);
            Assert.False(service.Withdraw(account, 101).Succcess);
        }

        [Fact]
        public void ExportedAccountsComeBackOnImport()
        {
            string dir = Path.Combine(Path.GetTempPath(), "t039_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var service = new TradeSimulatorService();
            service.Init();
            service.Deposit(Register(service, "T039C"), 777);
            Assert.True(service.ExportData(dir).Succcess);

            var other = new TradeSimulatorService();
            other.Init();
            Assert.True(other.ImportData(dir).Succcess);
            other.Refresh();
            Assert.Equal(777, other.BsCapitals.Single(c => c.TradeId == "T039C").Balance);
        }

        [Fact]
        public void FillOnUnknownAccountIsReportedAsMessage()
        {
            var service = new TradeSimulatorService();
            service.Init();
            var trade = new Trade { tradeAcc = new NativeTradeAccountID { tradeId = "NOPE" } };
            Assert.False(service.Fill(trade).Succcess);
            service.Refresh();
            Assert.Single(service.BsMsgs);
        }
    }
}
