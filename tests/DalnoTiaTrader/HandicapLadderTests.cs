using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.View.Handicap;
using Xunit;

namespace Tests.DalnoTiaTrader
{
    public class HandicapLadderTests
    {
        // The ladder of 盘口下单 set to a contract before its first quote came (no limits yet) lays out its
        // rows when the quote comes and shows the last price's row.
        [Fact]
        public void AContractSetBeforeItsFirstQuoteGetsItsRowsWhenTheQuoteComes()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            SysGlobals.GlSysSettings.SysTradeSettings.IsScroll = true;
            using (var form = new Form { Height = 700 })
            {
                var view = new HandicapUC(true, false) { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                var codeID = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("m2509-P-3000.DCE");
                view.ViewModel.SetContractCode(codeID);
                SubscribeHelper.SubscribeMarketData(codeID.id);
                int[] rows = null;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Application.DoEvents();
                    rows = view.GetMaxMinRowIndex();
                    return view.ViewModel.HeRowIndex > 0 && rows[1] <= view.ViewModel.HeRowIndex && view.ViewModel.HeRowIndex <= rows[0];
                }, 20000), "last price row " + view.ViewModel.HeRowIndex + ", shown rows " + rows?[1] + ".." + rows?[0]);
                SubscribeHelper.UnSubscribeMarketData(codeID.id);
                view.ViewModel.Cleanup();
                form.Close();
            }
        }

        // 盘口下单's quote panel, built while the page the menu came from was current (its page builds its modules before
        // it is made the current page, 012 DefaultPageBase.ShowSysPage), follows the ladder to another contract.
        [Fact]
        public void QuotePanelBuiltBeforeItsPageIsCurrentFollowsTheLadder()
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            SysGlobals.CurrentPageCode = 5203;
            var panel = new BriviVik.Modules.KChart.Views.Chart.DealDetails(default(torsafen.NativeCodeID));
            using (var form = new Form())
            {
                SysGlobals.CurrentPageCode = form.GetHashCode();
                var ladder = new HandicapUC(true, false);
                form.Controls.Add(panel);
                form.Controls.Add(ladder);
                form.Show();
                Application.DoEvents();
                var rebar = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("rb2510.SHFE");
                ladder.ViewModel.SetContractCode(rebar, true);
                Assert.Equal("rb2510", panel.ViewModel.CurCodeID.code);
                ladder.ViewModel.Cleanup();
                panel.ViewModel.Cleanup();
                form.Close();
            }
        }
    }
}
