using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.Chart;
using torsafen;
using Xunit;

namespace Tests.Smart
{
    public class DealReportRestoreTests
    {
        // 成交明细 (ModuleItem DealReport) of a workspace saved on m2509, built on the page's contract (rb2510, the board's
        // first row) and then restored, shows m2509 in its caption and m2509's trades.
        [Fact]
        public void RestoredOnItsSavedContractItShowsThatContractsTrades()
        {
            var contracts = Contracts();
            var rebar = contracts.GetCodeID("rb2510.SHFE");
            var soymeal = contracts.GetCodeID("m2509.DCE");
            var source = new DealReport(soymeal);
            var saved = source.GetWorkspaceSetting("成交明细恢复");
            source.ViewModel.Cleanup();
            using (var form = new Form())
            {
                var view = new DealReport(rebar);
                form.Controls.Add(view);
                form.Show();
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return view.ViewModel.DealList.Count > 0; }, 20000));
                view.LoadWorkspaceSetting(saved);
                Assert.StartsWith("m2509", view.ViewModel.CodeIdtip);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return view.ViewModel.DealList.Count > 0; }, 20000));
                // m2509 trades near 2980, rb2510 near 3250.
                Assert.All(view.ViewModel.DealList, d => Assert.InRange(d.Price, 2800, 3100));
                form.Close();
            }
        }

        // A change of contract while the engine hands out a tick (held here by a slow quote callback, served before
        // the deal lists) leaves no trade of the old contract: the list shows m2509's trades, none of rb2510's.
        [Fact]
        public void ChangedWhileATickIsHandedOutItShowsOnlyTheNewContractsTrades()
        {
            var contracts = Contracts();
            var rebar = contracts.GetCodeID("rb2510.SHFE");
            var view = new DealReport(rebar);
            Assert.True(SpinWait.SpinUntil(() => view.ViewModel.DealList.Count > 0, 20000));
            var center = DataManager.Instance.MarketDataCenter;
            var slow = new SlowQuote();
            int handle = center.registerSpi(slow);
            center.subscribeQuote(handle, new List<NativeCodeID> { rebar });
            Assert.True(slow.Entered.Wait(5000));
            view.ViewModel.ChangeCodeIDExecute(contracts.GetCodeID("m2509.DCE"));
            Assert.True(SpinWait.SpinUntil(() => view.ViewModel.DealList.Count > 1, 20000));
            var deals = view.ViewModel.DealList;
            center.unregisterSpi(handle);
            view.ViewModel.Cleanup();
            Assert.All(deals, d => Assert.InRange(d.Price, 2800, 3100));
        }

        // The data centre and the settings as the program loads them at start.
        private static ContractPropertyData Contracts()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            return DataManager.Instance.DataCenter.ContractPropertyData;
        }

        private class SlowQuote : CNativeDepthSpi
        {
            public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
            public void onQuote(NativeTickDeepLevel level) { Entered.Set(); Thread.Sleep(300); }
            public void onSnapshot(List<NativeTickDeepLevel> levels) { }
            public void onHistoryPeriod(NativeDatePeriod period) { }
            public void onProgress(NativeSnapshotProgress progress) { }
        }
}
}
