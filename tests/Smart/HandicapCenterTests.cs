using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.Trade.Future;
using Xunit;

namespace Tests.Smart
{
    public class HandicapCenterTests
    {
        /// <summary>虚拟盘口 (ModuleItem HandicapDetails: HandicapUC(true, true)) shown in the form, with the settings it reads.</summary>
        private static HandicapUC OpenLadder(Form form, bool centre)
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            SysGlobals.GlSysSettings.SysTradeSettings.IsScroll = centre;
            var view = new HandicapUC(true, true) { Dock = DockStyle.Fill };
            form.Controls.Add(view);
            form.Show();
            return view;
        }

        // 虚拟盘口 (ModuleItem HandicapDetails: HandicapUC(true, true)) with 居中 on shows the contract's last price
        // in the middle row of its ladder, which steps by the contract's tick (0.2 here).
        [Fact]
        public void TheLastPriceRowIsShownInTheMiddle()
        {
            using (var form = new Form { Height = 700 })
            {
                var view = OpenLadder(form, true);
                var codeID = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("IF2507.CFFE");
                SubscribeHelper.SubscribeMarketData(codeID.id);
                Assert.True(SpinWait.SpinUntil(() => codeID.GetTickDeepLevelEntity()?.UpperLimit > 0, 20000));
                view.ViewModel.SetContractCode(codeID);
                var grid = view.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Prepend(c)).OfType<DataGridView>().First();
                int middle = 0;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Application.DoEvents();
                    var hit = grid.HitTest(10, grid.ColumnHeadersHeight + (grid.Height - grid.ColumnHeadersHeight) / 2);
                    middle = hit.RowIndex;
                    return view.ViewModel.HeRowIndex > 0 && System.Math.Abs(middle - view.ViewModel.HeRowIndex) <= 1;
                }, 20000), "middle row " + middle + ", last price row " + view.ViewModel.HeRowIndex);
                form.Close();
            }
        }

        // 虚拟盘口 set to a contract before its first quote came (no limits yet, so no rows) lays out its ladder
        // when the quote comes.
        [Fact]
        public void AContractSetBeforeItsFirstQuoteGetsItsRowsWhenTheQuoteComes()
        {
            using (var form = new Form { Height = 700 })
            {
                var view = OpenLadder(form, false);
                var codeID = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("m2509-C-3000.DCE");
                view.ViewModel.SetContractCode(codeID);
                SubscribeHelper.SubscribeMarketData(codeID.id);
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Application.DoEvents();
                    return view.ViewModel.HandicapList.Count > 0;
                }, 20000));
                SubscribeHelper.UnSubscribeMarketData(codeID.id);
                view.ViewModel.Cleanup();
                form.Close();
            }
        }
    }
}
