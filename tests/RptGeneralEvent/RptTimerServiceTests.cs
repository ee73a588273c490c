using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Interfaces.Rpt;
using BriviVik.Modules.Rpt.Services;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using NPOI.HSSF.UserModel;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.RptGeneralEvent
{
    /// <summary>
    /// 定时报告 (029 RptTimerViewModel) run now for the signed-in stand-in account: the report is the XLS template with
    /// the account's trading days from the range start filled in below it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class RptTimerServiceTests
    {
        [Fact]
        public void ManualRunFillsTheTemplateWithTheAccountsDays()
        {
            var dm = DataManager.Instance;
            dm.Init(false);
            List<TradeUser> users;
            dm.TradeCenterClr.GetAccountList(out users);
            Assert.True(dm.TradeCenterClr.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = users.Single().accountIndex, psw = "880001" } }).Succcess);
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.TradeAccountData.GetTradeAccountList().Any(), 20000));
            var tid = dm.DataCenter.TradeAccountData.GetTradeAccountIDs().Single();
            // One trading day of the account, as the data centre imports it from a settlement sheet.
            var day = new NativeTradingData1Day { tradingDay = 20250102, capital = new Capital { tradeAcccount = tid, balance = 100500, available = 90000 } };
            Assert.True(dm.TradeCenterClr.Import(new List<NativeTradingData> { new NativeTradingData { tid = tid, datas = new List<NativeTradingData1Day> { day } } }).Succcess);

            var dir = Path.Combine(Path.GetTempPath(), "RptTimer006");
            Directory.CreateDirectory(dir);
            var template = new HSSFWorkbook();
            template.CreateSheet("账户").CreateRow(0).CreateCell(0).SetCellValue("交易日");
            using (var fs = File.Create(Path.Combine(dir, "template.xls")))
                template.Write(fs);

            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(RptTimerService).Assembly)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var vm = new RptTimerViewModel();
            vm.OptionModel.XLSPath = Path.Combine(dir, "template.xls");
            vm.OptionModel.SavePath = Path.Combine(dir, "out");
            vm.OptionModel.RangeStart = new DateTime(2025, 1, 1);
            // The run reports from its own thread.
            var progress = new System.Collections.Concurrent.ConcurrentQueue<RptTimerProgressEventArgs>();
            vm.ProgressChanged += (s, e) => progress.Enqueue(e);
            vm.Run();
            Assert.True(SpinWait.SpinUntil(() => progress.Any(c => c.Percent == 100), 20000));
            Assert.Equal("报告生成完成", progress.Last().Msg);

            HSSFWorkbook report;
            using (var fs = File.OpenRead(Path.Combine(dir, "out", string.Format("{0}_{1:yyyyMMdd}.xls", tid.tradeId, DateTime.Today))))
                report = new HSSFWorkbook(fs);
            var sheet = report.GetSheetAt(0);
            Assert.Equal("交易日", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal(20250102, sheet.GetRow(1).GetCell(0).NumericCellValue);
            Assert.Equal(100500, sheet.GetRow(1).GetCell(1).NumericCellValue);
            ServiceLocator.Current.GetInstance<IRptTimerService>().Close();
        }
    }
}

namespace Tests.RptGeneralEvent
{
    /// <summary>
    /// The timed report's schedule: once a day after StartTime's time of day, every Term days from StartTime's date.
    /// </summary>
    public class RptTimerScheduleTests
    {
        [Fact]
        public void RunsOnceOnEveryTermthDayAfterTheStartTime()
        {
            var service = new RptTimerService();
            service.Option.EnableRptTime = true;
            service.Option.StartTime = new DateTime(2025, 1, 1, 9, 30, 0);
            service.Option.Term = 2;
            var runs = new List<DateTime>();
            service.ProgressChanged += (s, e) => { if (e.Percent == 100) lock (runs) runs.Add(DateTime.Now); };
            foreach (var now in new[] { "2025-01-03 09:00", "2025-01-03 09:31", "2025-01-03 15:00", "2025-01-04 09:31", "2025-01-05 09:31" })
            {
                service.OnTimer(DateTime.Parse(now));
                Assert.True(SpinWait.SpinUntil(() => !service.IsRunning, 20000));
            }
            Assert.Equal(2, runs.Count);
        }
    }
}
