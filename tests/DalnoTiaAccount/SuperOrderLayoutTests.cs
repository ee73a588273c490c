using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.TradeUnit.Services;
using DalnoTia.Modules.Account.View.Group;
using DevExpress.XtraTabbedMdi;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Insert.Services;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Rpt.Services;
using ZenleTec.Modules.Sys.Services;
using ZenleTec.Modules.Tactic.Services;
using torsafen;
using Xunit;

namespace Tests.DalnoTiaAccount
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
            // The services its order pane and charts ask for, from the modules that export them (as the bootstrapper composes them).
            var container = new CompositionContainer(new AggregateCatalog(new[] { typeof(GoodsSettingService), typeof(InsertGoodsService), typeof(SysSettingService), typeof(NormalIndexOrder),
                typeof(InstanceService), typeof(TacticManagerService), typeof(QuantReadTapeManagerService), typeof(PatternCreatorService) }.Select(t => new AssemblyCatalog(t.Assembly))
                .Append<ComposablePartCatalog>(new TypeCatalog(typeof(BelriViaCore.LoginViewModelTests.NoFormsApp)))), true);
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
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
