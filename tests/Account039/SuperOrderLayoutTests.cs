using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.View.Group;
using DevExpress.XtraTabbedMdi;
using torsafen;
using Xunit;

namespace Tests.Account039
{
    [Collection("ServiceLocator")]
    public class SuperOrderLayoutTests
    {
        // 综合下单 expanded in a page of the main form's tabbed MDI: after a click on another page's tab and back, its
        // charts and quote panel are where they were, beside the board.
        [Fact]
        public void ExpandedPageKeepsItsLayoutThroughATabSwitch()
        {
            DataManager.Instance.Init(false);
            AccountListsTests.SignIn();
            // The services its order pane and charts ask for, from the modules the bootstrapper composes.
            TradeUnit.ProgramTradeServiceTests.StartProgramTradeService();
            // A paid user's privileges for its charts (a refused chart's views are replaced by a notice, undisposed).
            CAuthenticationWrapper.GrantedPrivileges.UnionWith(new[] { NativePrivilegeType.PSA_TIMESHARE, NativePrivilegeType.PSA_HYPERGRAPH });
            var super = (SuperOrder)FormHelper.CreateBaseUserControl(ModuleItemConstant.SuperOrderGroup).ModuleContent;
            using (var main = new Form { IsMdiContainer = true, Size = new Size(1400, 900) })
            using (var tabs = new XtraTabbedMdiManager { MdiParent = main })
            {
                var page = new Form { MdiParent = main };
                var other = new Form { MdiParent = main };
                super.Dock = DockStyle.Fill;
                page.Controls.Add(super);
                main.Show();
                page.Show();
                other.Show();
                tabs.SelectedPage = tabs.Pages[page];
                super.OnFormKeyDown(new KeyEventArgs(Keys.F2));
                Application.DoEvents();
                var charts = super.Controls["panelRight"];
                var bounds = charts.Bounds;

                tabs.SelectedPage = tabs.Pages[other];
                Application.DoEvents();
                tabs.SelectedPage = tabs.Pages[page];
                Application.DoEvents();
                Assert.Equal(bounds, charts.Bounds);
                Assert.Equal(super.ClientSize.Width, charts.Right);
                page.Close();
                other.Close();
                Application.DoEvents();
            }
        }
    }
}
