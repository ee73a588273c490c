using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views;
using Xunit;

namespace Tests.Smart
{
    public class TickDetailsTests
    {
        // 分笔 (ModuleItem TickDetails) lists the contract's ticks as the engine pushes them, the newest first.
        [Fact]
        public void TheContractsTicksAreListedAsTheyArrive()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            var codeID = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("rb2510.SHFE");
            using (var form = new Form())
            {
                var view = new TickDetails(codeID);
                form.Controls.Add(view);
                form.Show();
                var ticks = view.ViewModel.Ticks;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return ticks.Count >= 2; }, 20000));
                // Prices of ticks.csv's rebar rows, stamped HH:mm:ss, the newest first.
                Assert.InRange(ticks[0].Price, 3000, 3500);
                Assert.True(string.CompareOrdinal(ticks[0].Time, ticks[1].Time) >= 0);
                form.Close();
            }
        }
    }
}
