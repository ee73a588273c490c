using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Torsafen
{
    /// <summary>
    /// The client's own services over the engine stand-in's answers: the trade-account count a granted
    /// privilege carries, a signed workspace file read back, local bars imported from the client's export format,
    /// and a bank transfer reaching the account's capital.
    /// </summary>
    public partial class TradeServiceTests
    {
        [Fact]
        public void GrantedTradeAccountCountIsTheAccountsOfTheData()
        {
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PSA_TRADEACCOUNTMAXCOUNT);
            var result = ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_TRADEACCOUNTMAXCOUNT);
            Assert.True(result.Enable);
            Assert.Equal(1, (int)result.Value);
        }

        [Fact]
        public void SignedWorkspaceFileReadsBackItsInfoAndRemark()
        {
            var file = Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N") + ".sws");
            Assert.Equal(string.Empty, WorkspaceIOOperator.CreateSignedFile(file, new List<CNativeStrategyKey>(), "{\"Title\":\"W1\"}", NativeOptionExportType.EOption_None, "mine"));
            Assert.Equal(string.Empty, WorkspaceIOOperator.ExtractSignedFile(file, out var info));
            Assert.True(info.ReadFinished);
            Assert.Equal("{\"Title\":\"W1\"}", info.ExtInfo);
            Assert.Equal("mine", info.ImportSetting.desc);

            File.WriteAllText(file, File.ReadAllText(file).Replace("W1", "W2"));
            Assert.NotEqual(string.Empty, WorkspaceIOOperator.ExtractSignedFile(file, out info));
            File.Delete(file);
        }

        [Fact]
        public void ExportFormatFileIsImportedAndABadLineIsNamed()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bars-" + Guid.NewGuid().ToString("N"))).FullName;
            var good = Path.Combine(dir, "IF2507.CFFE_1M.csv");
            File.WriteAllLines(good, new[] { "#时间,开盘价,最高价,最低价,收盘价,成交金额,成交量,持仓量", "2025/05/02 14:59:00.0,3870,3875,3869,3874,0,77,100" });
            var bad = Path.Combine(dir, "m2509.DCE_1M.csv");
            File.WriteAllLines(bad, new[] { "2025/05/02 14:59:00.0,x" });
            var service = new ZenleTec.Modules.Sys.Services.SysDataManagerService();
            bool changed = false;
            var store = Path.Combine(StandInEngine.DataDir, "bars_IF2507.csv");
            var kept = File.ReadAllBytes(store);
            try
            {
                string msg = service.ImportDatas(new List<string> { good, bad }, ref changed);
                Assert.True(changed);
                Assert.Contains("m2509.DCE_1M.csv 第1行格式错误", msg);

                var solution = new CNativeTradeSolution();
                var range = new NativeDataRange { CodeID = new NativeCodeID("IF2507", NativeExchange.CFFE, 1003), Term = 60000 };
                Assert.True(solution.InsertInstrument(new List<NativeDataRange> { range }, new List<NativeInstrumentTradeSetting> { new NativeInstrumentTradeSetting() }, new List<int> { 1 }, null, null, null).Succcess);
                var bars = new List<NativeKLineData>();
                Assert.True(solution.GetLayerData(1, ref bars));
                Assert.Equal(3874, bars.First().ClosePrice);
            }
            finally
            {
                File.WriteAllBytes(store, kept);
                Directory.Delete(dir, true);
            }
        }

        // Two good files in one import: the page's buttons are refreshed once, when the last file is in.
        [Fact]
        public void ImportOfTwoFilesReportsCompletionOnce()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bars-" + Guid.NewGuid().ToString("N"))).FullName;
            var files = new List<string> { Path.Combine(dir, "IF2507.CFFE_1M.csv"), Path.Combine(dir, "IF2507.CFFE_5M.csv") };
            foreach (var file in files)
                File.WriteAllLines(file, new[] { "2025/05/02 14:55:00.0,3870,3875,3869,3874,0,77,100" });
            var service = new ZenleTec.Modules.Sys.Services.SysDataManagerService();
            int answers = 0, refreshes = 0;
            service.UIUpdate = a => { lock (service) a(); Interlocked.Increment(ref answers); };
            service.RefreshButtonStateAction = () => refreshes++;
            service.KLineDataDownloadModel.IsDownloading = true;
            bool changed = false;
            var store = Path.Combine(StandInEngine.DataDir, "bars_IF2507.csv");
            var kept = File.ReadAllBytes(store);
            try
            {
                Assert.Equal(string.Empty, service.ImportDatas(files, ref changed));
                Assert.True(SpinWait.SpinUntil(() => answers == 2, 20000));
                Assert.Equal(1, refreshes);
                Assert.False(service.KLineDataDownloadModel.IsDownloading);
            }
            finally
            {
                File.WriteAllBytes(store, kept);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BankTransferChangesTheCapital()
        {
            var dm = DataManager.Instance;
            ITradeCenterClr center = dm.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            var account = accounts.Single();
            center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = account.accountIndex, psw = "880001" } });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex) != null, 20000));
            var capital = dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex);
            double before = capital.balance;
            var tradeAccount = capital.tradeAcccount;

            center.ReqFromBankToFutureByFuture(tradeAccount, new TransferFieldClr { BankPassWord = "123456", Password = "880001", TradeAmount = 2500 });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex).balance == before + 2500, 20000));
            center.ReqFromFutureToBankByFuture(tradeAccount, new TransferFieldClr { BankPassWord = "123456", Password = "880001", TradeAmount = 2500 });
            Assert.True(SpinWait.SpinUntil(() => dm.DataCenter.CapitalData.GetCapitalEntity(account.accountIndex).balance == before, 20000));
        }
    }
}
